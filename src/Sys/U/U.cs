/*
 * Static helpers that format object names and validate physical values for the project and library
 * classes. Each Check method reports a failure through g.Error with the caller's EErrRule and
 * returns false; it returns true only when every test passes. The single-argument overloads at the
 * end run the same checks with eIgnore. NameOf and DisplayNameOf return the text "<null>" for a
 * null object instead of failing.
 */
using Lib;
using Sys.Enums;
using Sys.GUI;
using Sys.Base;
using Prj;
namespace Sys.U
{
    public class U
    {
        public static string NameOf ( AObj zObj )
        {
            if ( zObj == null ) return "<null>";
            return zObj.sName;
        }
        public static string DisplayNameOf ( AObj zObj )
        {
            if ( zObj == null ) return "<null>";
            return zObj.sDisplayName;
        }
        /// <summary>
        /// Accepts only finite values strictly between 31.99 and 215; for example, 32 passes, while
        /// 31.99 and 215 fail.
        /// </summary>
        public  static bool CheckTemperature ( EErrRule zeErrRule , double zrV)
        {
            if ( double.IsNaN ( zrV ) || double.IsNegativeInfinity(zrV) || double.IsPositiveInfinity ( zrV))
            {
                g.Error(zeErrRule ,  "Temperature has non valid value :" + zrV.ToString() );
                return false;
            }
            if ( zrV <= 31.99)
            {
                g.Error(zeErrRule ,  "Temperature is below the freezing point");
                return false;
            }
            if ( zrV >= 215 )
            {
                g.Error(zeErrRule ,  "Temperature is up the steam point");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zero fails under the same message as negative values. NaN compares false against 0, so
        /// it falls through to the second test.
        /// </summary>
        public  static bool CheckSpeed( EErrRule zeErrRule , double zrV)
        {
            if ( zrV <= 0)
            {
                g.Error(zeErrRule ,  "Speed is negative");
                return false;
            }
            if ( double.IsNaN ( zrV ) || double.IsNegativeInfinity(zrV) || double.IsPositiveInfinity ( zrV))
            {
                g.Error(zeErrRule ,  "Speed has non valid value :" + zrV.ToString() );
                return false;
            }
            return true;
        }
        /// <summary>
        /// Any value below 0.00001, negatives included, fails the first test. NaN fails both
        /// comparisons and is caught by the last test, while a value of 3 passes.
        /// </summary>
        public  static bool CheckDiameter(EErrRule zeErrRule , double zrV)
        {
            if (zrV < 0.00001  ) 
            {
                g.Error(zeErrRule , "diameter is too small: (" + zrV.ToString() +")" );
                return false;
                
            }
            if ( zrV <= 0 )
            {
                g.Error(zeErrRule , "negative diameter : (" + zrV.ToString() +")" );
                return false;
            }
            if ( double.IsNaN ( zrV ) || double.IsNegativeInfinity(zrV) || double.IsPositiveInfinity ( zrV ) )
            {
                g.Error(zeErrRule , "non valid value for diameter : (" + zrV.ToString() +")" );
                return false;
            }
            return true;

        }

        /// <summary>
        /// Same order as CheckSpeed: zero, negatives and negative infinity fail the first test, and
        /// NaN and positive infinity fail the second.
        /// </summary>
        public  static bool CheckLength(EErrRule zeErrRule , double zrV)
        {
            if ( zrV <= 0)
            {
                g.Error(zeErrRule , "Length is negative");
                return false;
            }
            if ( double.IsNaN ( zrV ) || double.IsNegativeInfinity(zrV) || double.IsPositiveInfinity ( zrV))
            {
                g.Error(zeErrRule , "Length has non valid value :" + zrV.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// A flow of exactly 0 fails, as do negative and non-finite values.
        /// </summary>
        public  static bool CheckQ(EErrRule zeErrRule , double zrV)
        {
            if ( zrV <= 0)
            {
                g.Error(zeErrRule , "Flow rate(Q) is negative");
                return false;
            }
            if ( double.IsNaN ( zrV ) || double.IsNegativeInfinity(zrV) || double.IsPositiveInfinity ( zrV))
            {
                g.Error(zeErrRule , "Flow rate(Q) has non valid value :" + zrV.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// cMaterial.oNull is treated the same as null; a real material is validated by its own
        /// CheckAll with the same rule.
        /// </summary>
        public  static bool CheckMaterial(EErrRule zeErrRule , cMaterial zMaterial)
        {
            if ( zMaterial == null ) 
            {
                g.Error(zeErrRule , "Material is not defined");
                return false;
            }
            if ( zMaterial == cMaterial.oNull)
            {
                g.Error(zeErrRule , "Material is not defined");
                return false;

            }
            return zMaterial.CheckAll (  zeErrRule );
        }
        /// <summary>
        /// Fails when either argument is null, or when the piping element's oLibElem is not the
        /// same reference as the given library element.
        /// </summary>
        public  static bool CheckLibElem ( EErrRule zeErrRule , ABasicPiping zoPrjEl , ALibElem zoLibEl )
        {
            if ( zoPrjEl == null )
            {
                g.Error(zeErrRule , "Basic Piping Element is not defined");
                return false;
            }
            if ( zoLibEl == null )
            {
                g.Error(zeErrRule , "Library Element is not defined");
                return false;
            }
            if ( zoPrjEl.oLibElem != zoLibEl )
            {
                g.Error ( zeErrRule , "Basic Piping Element has different Library Element \r\nBasic Piping Element Info : "
                    + zoPrjEl.GetInfo() + "\r\nLibrary Element Info : " + zoLibEl.GetInfo() + "\r\n");  
                return false;
            }
            return true;

        }
        //==========================================================

        public  static bool CheckSpeed(   double zrV)
        {
            // These overloads pass eIgnore, so failures go to g.Error under that rule and the
            // caller just gets the bool.
            return  CheckSpeed ( EErrRule.eIgnore , zrV );
        }

        public  static bool CheckDiameter(double zrV)
        {
            return  CheckDiameter ( EErrRule.eIgnore ,  zrV );
        }

        public  static bool CheckLength(double zrV)
        {
            return CheckLength ( EErrRule.eIgnore , zrV );
        }

        public  static bool CheckQ( double zrV)
        {
            return  CheckQ ( EErrRule.eIgnore , zrV );
        }

        public  static bool CheckMaterial(cMaterial zO)
        {
            return  CheckMaterial ( EErrRule.eIgnore , zO );
        }
        public  static bool CheckLibElem( ABasicPiping zoPrjEl , ALibElem zoLibEl )
        {
            return CheckLibElem ( EErrRule.eIgnore , zoPrjEl , zoLibEl );
        
        }


    }
}
