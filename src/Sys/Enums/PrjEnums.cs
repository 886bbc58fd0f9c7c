/*
 * Defines enumerations for calculation status, colour exception handling, icon choice and pipe
 * orientation.
 */
namespace Sys.Enums
{
	public enum EPressure_Status
	{
		/// <summary>
		/// Numbering starts at 1, so eError is 2, eDone is 3 and a default value of 0 matches no
		/// member.
		/// </summary>
		eNeedToCalculate = 1,
		eError,
		eDone,
	}
	public enum EColorExceptioRule
	{
		eRaise,
		eIgnore,
	}
	public enum EIcon
	{
		/// <summary>
		/// eNone and eEmptyElem are both 2, so they compare equal and ToString may return either
		/// name.
		/// </summary>
		eNone = 2,
		eEmptyElem = 2,

		eElbow = 92,
		ePipe = 95,
		eReducer = 98,
		eRoofDrain = 101,
		eDisCharger = 104,
		eJunction = 107,
		eExpander = 128,
	}
	public enum EOrientation
	{
		eSlope,
		eVertical,
		eHorizontal,
	}
}
