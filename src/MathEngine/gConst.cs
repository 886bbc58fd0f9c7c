namespace MathEngine
{
	public class gConst
	{
		/// <summary>
		/// Gas constant in imperial units.
		/// </summary>
		public const double R = 1545.33; // ft/R
		public const double g = 32.174; // ft/S2
		public const double Dw = 62.37; // lb/ft3 - weight density of water
		/// <summary>
		/// Air density, lb/ft3.
		/// </summary>
		public const double Da = .07635875;
	}
}
