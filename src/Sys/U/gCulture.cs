/*
 * A static culture setting, English by default, picks one of two parallel name tables, and an
 * EUnit's integer value indexes into the chosen table.
 */
namespace Sys.U
{
    /// <summary>
    /// The unit system in force, and the name of each unit in it.
    /// </summary>
    public class gCulture
    {
        static ECulture s_eCulture = ECulture.eEnglish;
        public static ECulture eCulture { get { return s_eCulture; } set { s_eCulture = value; } }

        static readonly string[] s_asEnglish = { "", "ft", "sq ft", "gal", "lb", "sec", "min", "hour", "F", "psi", "ft", "ft", "ft/sec", "ft/sec2", "deg", "in/hour" };
        static readonly string[] s_asMetric = { "", "m", "sq m", "l", "kg", "sec", "min", "hour", "C", "kPa", "m", "m", "m/sec", "m/sec2", "deg", "mm/hour" };

        public static string sUnitName(EUnit zeUnit)
        {
            string[] asNames = (s_eCulture == ECulture.eMetric) ? s_asMetric : s_asEnglish;
            // Both tables have 16 entries, so an EUnit value outside 0–15 throws
            // IndexOutOfRangeException.
            return asNames[(int)zeUnit];
        }
    }
}
