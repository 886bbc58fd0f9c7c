/*
 * Static helpers for pipe-flow arithmetic: the area of a circle from its diameter, a Reynolds
 * number, fixed water property values, and a friction factor passed on to gEngineHelper. Callers
 * must use consistent units because no conversion is done here.
 */
namespace MathEngine
{
    public class gEngine
    {
        static readonly double[] WaterViscosityArr = { 1.794, 1.546, 1.31, 1.129, 0.982, 0.862, 0.764, 0.682, 0.559, 0.47, 0.401, 0.347, 0.305};

        public static double Calculate_Square(double zrDiameter)
        {
            // The area is PI times the diameter squared over 4. For example, a diameter of 2 gives
            // about 3.1416.
            return System.Math.PI * zrDiameter * zrDiameter / 4;
        }
        public static double getWaterDensity(double zT)
        {
            return 0.9995544000000001;
        }
        public static double getWaterDensityCbFt3(double zT)
        {
            return 62.427962000;
        }
        public static double getWaterViscosity(double zT)
        {
            return 1.41400708e-05;
        }
        public static double Calculate_Re(double rVelocity, double rDiam, double rViscosity)
        {
            // For example, velocity 4 times diameter 1 over viscosity 1e-5 gives 400000. A zero
            // viscosity gives infinity or NaN instead of throwing.
            return rVelocity * rDiam / rViscosity;
        }
        /// <summary>
        /// In ft-s units.
        /// By f - no units.
        /// </summary>
        public static double Calculate_FrictionFactor(double zRe, double zDiametr, double zAbsRoughness)// zAbsRoughnes == roughness.e
        {
            // The three arguments are passed on unchanged in the same order.
            return gEngineHelper.f(zRe, zDiametr, zAbsRoughness);
        }
    }
}
