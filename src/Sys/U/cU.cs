/*
 * Enums for unit categories, concrete units, angle units and systems of culture, plus a progress
 * status and the FProgressBar callback, which reports a sender, a count and that status.
 */
using System.Windows.Forms;
using Sys.Enums;
using Sys.Base;

namespace Sys.U 
{
//////////////////////////////////////////////////////////////////////
//
//
    public 
    enum EUnit
    {
        eNone, 
        eDistance,
        eArea,
        eVolume,
        eWeight,
        eTimeSec,
        eTimeMin,
        eTimeHour,
        eTemperature,
        eStressH,
        ePressureH,
        eEnergyH,
        eSpeed,
        eAcceleration,
        eAngle,
        eRainIntensity
    }


    /// <summary>
    /// EUnitType is grouped by numeric range: English units start at 1 (eInche up to eFahrenheit =
    /// 5), metric units at 100 (eSantimeter up to eCelc = 105) and time units at 200 (eSec,
    /// eMinute, eHour = 202), with eDefault = 0.
    /// </summary>
    public 
    enum EUnitType
    {
        eDefault, 
        // Distance
        eInche = 1,
        eFeet,
        eMile,
        // Weidht
        eLb,
        // Temperature
        eFahrenheit,
        
        eSantimeter = 100,
        eMeter,
        eKilometer,
        
        eGramm,
        eKg,
        
        eCelc,

        eSec = 200,
        eMinute,
        eHour
    }

    public 
    enum EAngleUnit
    {
        eGradus,
        eRadian
    }

    
    public 
    enum ECulture
    {
        eEnglish,     
        eMetric

    }

    /// <summary>
    /// Backed by a byte holding the values 0 to 2.
    /// </summary>
    public 
    enum EProgressStatus : byte {eStart=0,eInProgress=1,eFinished=2};

    public
    delegate void FProgressBar( object         oSender, 
                                int            ziCount,               
                                EProgressStatus zEProgressStatus);    
}
