/*
 * Static unit conversions, pipe-friction and head-loss formulas, and fitting loss coefficients for
 * a fluid-flow engine. The shared static fields hold one current fluid state (pressure,
 * temperature, density, kinematic viscosity). The flow and pressure conversions read that state,
 * so callers must set it first; until then the fields are NaN and any conversion case that uses
 * them returns NaN. Eloss builds a Reynolds number from AViscosity and passes it to f, which picks
 * a laminar formula, a Newton solve of the Colebrook residual in CW, or a high-Re roughness
 * formula. The expansion, contraction and junction coefficient functions depend only on their
 * arguments.
 */
using System;
using Sys;

namespace MathEngine
{
    /// <summary>
    /// Every member is static, so the class holds a single global fluid state, and callers working
    /// on different fluids share and overwrite the same fields.
    /// </summary>
    class gEngineHelper
    {
        
        public static int FluidIndex=0;
        /// <summary>
        /// Starts as NaN so that a conversion reading it before it is set yields NaN rather than a
        /// plausible number.
        /// </summary>
        public static double Pressure = double.NaN;//psia
        public static double Temperature = double.NaN;//R
        public static double Density = double.NaN;//lbm/ft3
        public static double VaporPressure = double.NaN;//psia
        public static double Viscosity = double.NaN;//cp
        /// <summary>
        /// Eloss divides velocity times diameter by this value to get the Reynolds number, so it
        /// must be set, and nonzero, before any loss calculation.
        /// </summary>
        public static double AViscosity = double.NaN;//ft2/s
        public static double Pc=double.NaN;// psia critical pressure
        public static double Tc=double.NaN;//R critical temperature

        public const double R = 1545.33;
        /// <summary>
        /// Froude and CulDisch use this constant, but Eloss writes the same value as a literal, so
        /// changing g here does not change Eloss.
        /// </summary>
        public const double g = 32.158; // ft/sec
        public const double Dw = 62.37; // lbm/ft3 standard water density
        public const double Da = 0.07635875; // lbm/ft3 standard air density
        public const double Tstd = 520;//R
        public const double Pstd = 14.696;//psia
        /// <summary>
        /// Used as the full-scale value in the INHG VAC cases, so a reading equal to Vabs converts
        /// to zero pressure.
        /// </summary>
        public const double Vabs = 29.92; // Barometric pressure 
        /// <summary>
        /// Patm adds this to a Fahrenheit temperature to get an absolute temperature.
        /// </summary>
        public const double Fabs = 459.7; // R
        public const double Cabs = 273.15; // K
        public const double Fice = 32.0183; // F
        public const int    Fboil = 212;// F
        public const double Pi = 3.141592654;
        public const int BaseFSF = 5;
        public const double f_default = 0.020;


        /// <summary>
        /// Linear interpolation through (x1,y1) and (x2,y2), anchored at y2. Example: x1=0, x2=10,
        /// y1=0, y2=100, x0=4 gives 100-100*6/10 = 40. Nothing checks the stated range, so x0
        /// outside it extrapolates, and x1 == x2 divides by zero.
        /// </summary>
        public static double Interpolate(double x1, double x2, double y1, double y2, double x0)
        {
            //x1<=x0<=x2 
            return y2-(y2-y1)*(x2-x0)/(x2-x1);
        }

        /// <summary>
        /// Converts flow f, given in the unit chosen by ziIndex, to the engine's internal flow
        /// unit; FlowAs converts back. Indices 2 and 9 have no case, so they and any unknown index
        /// return 0.
        /// </summary>
        public static double cfs(double f, int ziIndex) 
        {
            double retVal = 0.0;
            switch (ziIndex)
            {
                case 0://ACFM
                    // Scales by the ratio of 2116.224 to the current Pressure and by
                    // Temperature/Tstd, then per minute to per second. Example: f=600 with
                    // Pressure=2116.224 and Temperature=520 gives 600/60 = 10.
                    retVal = f * (2116.224/Pressure) * (Temperature / Tstd ) / 60.0;
                    break;
                case 1://AFPM
                    retVal = f / 60.0;
                    break;
                case 3://ACMH
                    retVal = f / (Density * 3600.0);
                    break;
                case 4://CFS
                    retVal = f;
                    break;
                case 5://ACFH
                    retVal = f * (2116.224 / Pressure) * (Temperature / Tstd ) / 3600.0;
                    break;
                case 6://ACFD
                    retVal = f * 35.3144754;
                    break;
                case 7: // PPH  lbm/h
                    retVal = f * 2.2046 / Density;
                    break;
                case 8://SCFM
                    retVal = f * (2116.224/Pressure) * (Temperature / Tstd ) * 0.0005885;
                    break;
                case 10://LPM
                    retVal = f / 28.32;
                    break;
                case 11://LPH
                    retVal = f / 448.86;
                    break;
                case 12://LPS
                    retVal = f / 60.0 * (Density / Dw) * 0.0002675;
                    break;
                case 13://m3/s
                    retVal = f;
                    break;
                case 14://m3/h
                    retVal = f / 0.028317;
                    break;
                case 15://m3/m
                    retVal = f * 2.2046 * 60.0 * (Density / Dw) * 0.002675;
                    break;
                default:
                    break;                    
            }
            return retVal;
        }

        /// <summary>
        /// Reverse of cfs: converts internal flow Q to the unit chosen by ziIndex. Unknown indices
        /// return -1 rather than 0.
        /// </summary>
        public static double FlowAs(double Q, int ziIndex)
        {
            double retVal = -1;
            switch (ziIndex)
            {
                case 0://ACFM
                    // Uses the reciprocal of each factor in cfs case 0, so FlowAs(cfs(x,0),0)
                    // returns x.
                    retVal = Q * (Pressure/ 2116.224) * (Tstd / Temperature) * 60.0;
                    break;
                case 1://AFPM
                    retVal = Q * 60.0;
                    break;
                case 3://ACMH
                    retVal = Q * 3600.0 * Density;
                    break;
                case 4://CFS
                    retVal = Q;
                    break;
                case 5://ACFH
                    retVal = Q * (Pressure / 2116.224) *(Tstd / Temperature ) * 3600.0;
                    break;
                case 6://ACFD
                    retVal = Q * 0.028317;
                    break;
                case 7://PPH
                    retVal = Q * Density / 2.2046;
                    break;
                case 8://SCFM
                    retVal = Q * (Pressure / 2116.224) * (Tstd / Temperature) * 1699.2;
                    break;
                case 10://LPM
                    retVal = Q * 28.32;
                    break;
                case 11://LPH
                    retVal = Q * 448.86;
                    break;
                case 12://LPS
                    retVal = Q * 60.0 * (Dw / Density) / 0.0002675;
                    break;
                case 13://m3/s
                    retVal = Q;
                    break;
                case 14://m3/h
                    retVal = Q * 0.028317;
                    break;
                case 15://m3/m
                    retVal = Q / 132.276 * (Dw / Density) / 0.002675 ;
                    break;
               // Case 16 uses the same factor as case 11, then accepts only results from 0 to
               // 1000. Outside that range it reports through Sys.g.RaiseError.
               case 16: //uk Gal/min
                    retVal = Q * 448.86;
                    if (retVal<0 || retVal>1000)
                    {
                        Sys.g.RaiseError("Error: Flow out of range");
                    }
                    break;
                default:
                    break;
            }
            return retVal;
            
        }
        
        /// <summary>
        /// Converts pressure P, given in the unit chosen by ziIndex, to the engine's internal
        /// pressure unit; PressureAs converts back. Unknown indices return 0, and case 8 passes P
        /// through unchanged.
        /// </summary>
        public static double psf(double P, int ziIndex)
        {
            double retVal = 0.0;
            switch (ziIndex)
            {
                case 0://PSIG
                    // Gauge pressure is made absolute before scaling. Example: P=0 gives
                    // 14.696*144 = 2116.224, the same value used as the reference pressure in the
                    // flow conversions.
                    retVal = (P + Pstd) * 144;
                    break;
                case 1://PSIA
                    retVal = P * 144;
                    break;
                case 2://PHA
                    // Multiplies by the shared Density field, so this case is NaN until Density is
                    // set.
                    retVal = P * Density;
                    break;                   
                case 3://MMHG
                    retVal = 2116.224*P/760;
                    break;
                case 4://MMVAC
                    retVal = 2116.224*(760-P)/760;
                    break;
                case 5://INHG VAC
                    retVal = 2116.224*(Vabs-P)/Vabs;
                    break;
                case 6://FT H2O
                    retVal = 2116.224 + P * 5.1975;
                    break;
                case 7://IN H2O
                    retVal = P * 70.72941176470589;
                    break;
                case 8://Kg/cm2
                    retVal = P ;
                    break;
                case 9://AT
                    retVal = P * 2116.224;
                    break;
                case 10://2.088Lb/ft2
                    retVal = P * 20.88;
                    break;
                case 11://Lbf/cm2
                    retVal = P * 0.02088;
                    break;
                case 12://2088Lb/ft2
                    retVal = P * 2088.576;
                    break;
                case 13://mH2O
                    retVal = P * 3.2808 * Dw;
                    break;
                case 14://cmH2O
                    retVal = P * 0.0032808 * Dw;
                    break;
                case 15://mH2O
                    retVal = P * Dw;
                    break;
                default:
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Converts internal pressure P back to the unit chosen by ziIndex. An unknown index
        /// records an error through Sys.g.AddError and returns NaN.
        /// </summary>
        public static double PressureAs(double P, int ziIndex)
        {
            double retVal=double.NaN;
            switch (ziIndex)
            {
                case 0://PSIG
                    // Inverse of psf case 0. Example: P=2116.224 gives 14.696-14.696 = 0 psig.
                    retVal = P / 144.0 - Pstd;
                    break;
                case 1://PSIA
                    retVal = P / 144.0;
                    break;
                case 2://PHA
                    retVal = P / Density;
                    break;
                case 3://MMHG
                    retVal = 0.359130224399685*P;
                    break;
                case 4://MMVAC
                    retVal = 760 - 0.359130224399685*P;
                    break;
                case 5://INHG VAC
                    retVal = Vabs - P * Vabs / 2116.224;
                    break;
                case 6://FT H2O
                    retVal = (P - 2116.224) * 12 / Dw;
                    break;
                case 7://IN H2O
                    retVal = P/70.73;
                    break;
                case 8://Kg/cm2
                    retVal = P ;
                    break;
                case 9://AT
                    retVal = P / 2116.224;
                    break;
                case 10://2.088Lb/ft2
                    retVal = P / 20.88;
                    break;
                case 11://Lbf/cm2
                    retVal = P / 0.02088;
                    break;
                case 12://2088Lb/ft2
                    retVal = P / 2088.576;
                    break;
                case 13://mH2O
                    retVal = P / 204.623496;
                    break;
                case 14://cmH2O
                    retVal = P / 0.204623496;
                    break;
                case 15://mH2O
                    retVal = P / Dw;
                    break;
                default:
                    Sys.g.AddError("Error...");
                    break;
            }            
            return retVal;
        }

        /// <summary>
        /// Returns the cross-section area of flow in a partly full circular pipe. Full is the
        /// filled fraction of the diameter, and h = 1-2*Full runs from 1 (empty) to -1 (full).
        /// </summary>
        public static double WetArea(double Full, double Dia)
        {
            double Theta;
            double h = 1 - 2*Full;
            // atan(-h/sqrt(1-h^2)) equals asin(-h), and 2*Atan(1) is pi/2, so Theta is 2*acos(h),
            // the wetted central angle. At Full=0.5, Theta=pi and the area is half the circle. At
            // Full 0 or 1 the division by zero gives an infinite argument, which Atan maps to
            // -pi/2 or pi/2, so Theta becomes 0 or 2*pi and the area is 0 or the full circle. Full
            // outside [0,1] gives NaN.
            Theta = 2 * (Math.Atan(-h / Math.Sqrt(-h*h + 1)) + 2 * Math.Atan(1));
            //cross-sectional area or wetted area
            return 0.125 * Dia * Dia *(Theta- Math.Sin(Theta));
        }
        
        /// <summary>
        /// Darcy friction factor from Reynolds number Re, inner diameter ID and absolute roughness
        /// E.
        /// </summary>
        public static double f(double Re, double ID, double E )
        {
            double retVal;
            if (Re <= 4000.0)
            {
                // Laminar formula, applied up to Re 4000. Example: Re=2000 gives 0.032.
                retVal = (64.0) / Re;
                return retVal;
            }
            else if (Re < 100000000 && E / ID >=0 && E/ID<0.05)
            {
                retVal = double.NaN;
                double JCurr = double.NaN;
                // Limiting accuracy: 0.00001
                bool flag = false;
                int nStep=0;
                retVal = 0.015;
                for (int i = 0; i <100000; i++)
                {
                    nStep++;
                    JCurr = CW(Re, ID, E, retVal);
                    if (Math.Abs(JCurr) <= 1e-5)
                    {
                        flag = true;
                    }
                    else
                    {
                        retVal = retVal - JCurr / ((CW(Re, ID, E, retVal + 1e-7) - CW(Re, ID, E, retVal - 1e-7)) / 2e-7);
                    }
                    if (flag)
                    {
                        break;
                    }
                }
                return retVal; 
            }
            else if (E / ID >= 0 && E / ID < 0.05)
            {
                // For Re of 1e8 and above, the friction factor depends only on relative roughness.
                // Math.Log is the natural logarithm.
                retVal = Math.Pow(1.14-0.869*Math.Log(E/ID), -2);
                return retVal;
            }
            else
            {
                // Reached only when relative roughness is negative or at least 0.05. The error is
                // reported, and the method returns NaN.
                Sys.g.RaiseError("Cannot calculte friction factor...\r\n Re   : "+Re+"\r\n E/ID : "+(E/ID)+"\r\n");
                return double.NaN;
            }
        }

        public static double Log10(double x)
        {
            return Math.Log10(x);
        }

        /// <summary>
        /// Colebrook residual for a trial friction factor x: zero at the solution, and x must be
        /// positive for the square roots.
        /// </summary>
        public static double CW(double Re, double ID, double E, double x)
        {
            return 1 / Math.Sqrt(x) + 2 * Log10(E / (3.71 * ID) + 2.51 / (Re * Math.Sqrt(x)));
        }

        public static double Eloss(
            double V,           //Flow velocity ft/s
            double ID,          //inner diameter of a pipe in ft
            double L,           //total length of a pipe in ft
            double E,           //Absolute roughness in ft
            double Ktot         //total K value of a pipe
            )
        {
            // Abs(V) makes reverse flow give the same Re. The kinematic viscosity in ft2/s is the
            // shared static field AViscosity, so it must be set before this call.
            double Re = Math.Abs(V) * ID / AViscosity;
            // P is the velocity head V^2/(2g). The loss is (Ktot + f*L/ID) times that head.
            // Example: V=10 gives a head of 100/64.316 = 1.555.
            double P = Math.Pow(V, 2) / (2 * 32.158);
            return Ktot * P + f(Re, ID, E) * (L / ID) * P;
        }
        
        /// <summary>
        /// Junction loss coefficient for the straight-through leg. Any ratio above 1 returns -1000
        /// instead of a coefficient. Example: Rflow=0.5, Rcsa=0.5, A=90 makes the cosine term
        /// vanish, giving (1-0.25)/0.25 = 3.
        /// </summary>
        public static double JLeg(
            double Rflow,   //ratio of ex-flow to in-flow        {0<=Rflow<=1}
            double Rcsa,    //ratio of ex-area to in-area        {0<=Rcsa<=1}
            double A        //in-flow angle from main-pipe to ex-pipe   deg
            )
        {
            double retVal;
            if (Rcsa > 1 || Rflow > 1 )
            {
                return -1000;
            }
            else
            {
                retVal = (1 - Math.Pow(1 - Rflow, 2) - 2 * Math.Cos(A * Pi / 180) * Rcsa * Rflow * Rflow) / ((1 - Rflow) * (1 - Rflow));
                return retVal;
            }
        }

        public static double JBranch(
            double Rflow,   //ratio of branch-flow to in-flow        {0<=Rflow<=1}
            double Rcsa,    //ratio of branch-area to in-area       {0<=Rcsa<=1}
            double A        //branch-flow angle from main-pipe to ex-pipe   deg
            )
        {
            double retVal=double.NaN;
            // For positive Rcsa, 1/Rcsa < 1 means Rcsa > 1, so branch area larger than inlet area,
            // or branch flow larger than inlet flow, returns NaN.
            if (1/Rcsa < 1 || Rflow > 1)
            {
                return double.NaN;
            }
            else
            {
                // Multiplier chosen by area and flow ratio. The final else is reached only when
                // Rcsa or Rflow is NaN, since every comparison with NaN is false.
                if (Rcsa <= 0.35)
                {
                    retVal=1.0;
                }
                else if (Rcsa > 0.35 && Rflow <= 0.4)
                {
                    retVal = 0.9 * (1 - Rflow);
                }
                else if (Rcsa > 0.35 && Rflow > 0.4)
                {
                    retVal = 0.55;
                }
                else
                {
                    return double.NaN;
                }
                // Example: Rflow=0.5, Rcsa=0.5, A=90 gives (1+0.0625-0.5)/0.0625 = 9, times the
                // 0.55 multiplier = 4.95.
                retVal *= (1 + Math.Pow(Rflow * Rcsa, 2) - 2 * Math.Pow(1 - Rflow, 2) - 2 * Math.Cos(A * Pi / 180) * Rcsa * Rflow * Rflow) / (Math.Pow(Rflow * Rcsa, 2));
                return retVal;
            }
        }

        public static double Kinc1(double B, double Th)
        {
            double retVal=double.NaN;
            // Th is the total included angle in degrees, and B is the diameter ratio. Up to 45
            // degrees the loss grows with sin(Th/2); above that it is the sudden-expansion value
            // (1 - B^2)^2.
            if (Th <= 45)
            {
                // At Th=45, 2.6*sin(22.5 deg) is about 0.995, so the two branches nearly meet at
                // the switch angle.
                retVal = 2.6 * Math.Sin(Pi * Th / 360) * (1 - B * B) * (1 - B * B);
            }
            else
            {
                retVal = (1 - B * B) * (1 - B * B);
            }
	        return retVal;
        }

        public static double Kinc2(double B, double Th)//incr. ratio : D/d  , angle 
        {
            // Dividing by B^4 refers K to the velocity in the other pipe. Example: B = 0.5, Th =
            // 30 gives 2.6*0.2588*0.5625 = 0.379 from Kinc1, then 0.379/0.0625 = 6.06.
            return Kinc1(B, Th) / Math.Pow(B, 4);
        }

        public static double Kred1(double B, double Th)
        {
            // Same angle split as Kinc1, but for contractions. Above 45 degrees the loss grows
            // with sqrt(sin Th/2).
            if (Th <= 45)
                return 0.8 * Math.Sin(Pi * Th / 360) * (1 - B * B);
            else
                return .5 * Math.Sqrt(Math.Sin(Pi * Th / 360)) * (1 - B * B);
        }

        /// <summary>
        /// Applies the same B^4 scaling as Kinc2. Example: B=0.5, Th=30 gives 0.8*0.2588*0.75 =
        /// 0.155, then 0.155/0.0625 = 2.48.
        /// </summary>
        public static double Kred2(double B, double Th)
        {
            return Kred1(B, Th) / Math.Pow(B, 4);
        }
        
        /// <summary>
        /// Atmospheric pressure at elevation h. Air temperature falls linearly from 59 F at h=0. At
        /// h=0 the ratio (59+459.7)/518.7 is exactly 1, so the result is 33.94.
        /// </summary>
        public static double Patm(double h)
        {
            double Tair = 59 - 0.00356 * h;
            return 33.94 * Math.Pow((Tair + Fabs) / 518.7, 5.256);
        }
        
        public static double Froude(double V, double L) //L=4A/P (hydraulic mean depth)
        {            
            // Froude number from velocity and hydraulic depth L. An L of zero gives infinity, and
            // a negative L gives NaN.
            return V / Math.Sqrt(g * L);
        }

        public static double CulDisch(double ID)
        {
            // KK must stay between 0 and 2 so that 2*KK-KK^2 is positive. With this value it is
            // about 0.943, and 1-KK is about -0.323, which keeps Acos defined.
            double KK = 1.3227513227513228;//KK = h/r critical depth = r_ex - r_in
            // Discharge grows with (ID/2)^2.5, so doubling ID multiplies the result by about 5.66.
            double Retval = 0.25 * Math.Sqrt(g) * (Math.Pow(ID / 2.0, 2.5) / Math.Pow(2 * KK - KK * KK, 0.25));
            // TB depends only on KK, so it is the same for every ID. It is the angle-based area
            // term raised to the 1.5 power.
            double TB = Math.Pow(2 * Math.Acos(1 - KK) - 2 * (1 - KK) * Math.Sqrt(2 * KK - KK * KK), 0.5 * 3);
            return Retval * TB;
        }

    }
}
