namespace Sys.U
{
    /// <summary>
    /// A length (a diameter or a run of pipe), held in feet.
    /// </summary>
    public class cSize : IUnitName
    {
        double m_rValue;
        public cSize(double zrValue) { m_rValue = zrValue; }
        public double rValue { get { return m_rValue; } set { m_rValue = value; } }
        public string sUnitName { get { return gCulture.sUnitName(EUnit.eDistance); } }
    }

    /// <summary>
    /// An angle in degrees.
    /// </summary>
    public class cAngle
    {
        double m_rValue;
        public cAngle(double zrValue) { m_rValue = zrValue; }
        public double rValue { get { return m_rValue; } set { m_rValue = value; } }
    }

    /// <summary>
    /// A temperature in degrees Fahrenheit.
    /// </summary>
    public class cTemperature
    {
        double m_rValue;
        public cTemperature(double zrValue) { m_rValue = zrValue; }
        public double rValue { get { return m_rValue; } set { m_rValue = value; } }
    }

    /// <summary>
    /// The extent of a piping element: the heights of its inlet and outlet and its horizontal run;
    /// its length is the straight line between the two ends.
    /// </summary>
    public class cRange
    {
        double m_rHeight_In;
        double m_rHeight_Out;
        double m_rDX;
        public double rHeight_In { get { return m_rHeight_In; } set { m_rHeight_In = value; } }
        public double rHeight_Out { get { return m_rHeight_Out; } set { m_rHeight_Out = value; } }
        public double rDX { get { return m_rDX; } set { m_rDX = value; } }
        public double rHeight_Diff { get { return m_rHeight_In - m_rHeight_Out; } }
        public double rLength { get { return System.Math.Sqrt(m_rDX * m_rDX + rHeight_Diff * rHeight_Diff); } }

        /// <summary>
        /// The heights and the run must be numbers, and the run can't be negative.
        /// </summary>
        public bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            if (double.IsNaN(rLength) || double.IsInfinity(rLength) || m_rDX < 0)
            {
                g.Error(zeErrRule, "Bad range: height in " + m_rHeight_In + ", height out " + m_rHeight_Out + ", horizontal length " + m_rDX);
                return false;
            }
            return true;
        }
    }
}
