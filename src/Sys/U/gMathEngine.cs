namespace Sys.U
{
    /// <summary>
    /// Unit conversions and the flow velocity, in feet and seconds.
    /// </summary>
    public class gMathEngine
    {
        public static double FeetToInches(double zrFeet) { return zrFeet * 12.0; }
        public static double InchesToFeet(double zrInches) { return zrInches / 12.0; }

        /// <summary>
        /// Velocity (ft/s) of a flow zrQ (cu ft/s) through a full pipe of inner diameter zrDiameter (ft).
        /// </summary>
        public static double CalculateVelocity(double zrQ, double zrDiameter)
        {
            return zrQ / MathEngine.gEngine.Calculate_Square(zrDiameter);
        }
    }
}
