/*
 * Shared enums for error-handling rules, modes for deleting a node, parameter directions, a status
 * value and the choice of icon.
 */
namespace Sys.Enums
{
    public 
    enum EErrRule
    {
        eRaiseError,
        eAddError,
        eIgnore
    }

    public 
    enum ENodeDeleteMode
    {
        eDelteAllChildren,
        eMoveChildrenUp
    }

    public 
    enum EParDir
    {
        eNone,
        eIn,
        eOut,
        eInOut,
        eRet
    }

    public 
    enum EStatus
    {
        eOK,
        eError
    }

    /// <summary>
    /// Members count up from the previous value unless they are given one, so some names share a
    /// number: eActG = 31 equals ePasteCopy, eEvent = 46 equals eEventG, eTriggerList = 13 equals
    /// eTrigger, and eCompRunning, eCompError and eCompStoped equal eGreenCircle, eRedCircle and
    /// eYellowCircle. Enum.ToString on a shared number may return either name.
    /// </summary>
    public 
    enum EnumIcon
    {
        eGreenCircle,
        eRedCircle,
        eYellowCircle,
        eExit,
        eSchedule,
        eEdit,
        eNew,
        eDelete,
        eRunning,
        /// <summary>
        /// The values 9 and 10 are skipped here, and eParam and eTag later both take 10; eTimer =
        /// 16 skips 15.
        /// </summary>
        eCompList = 11,
        eParamList,
        eTrigger,
        eEventList,
        eTimer = 16,
        eBRASATEC,
        eRefresh,
        eUnknown,
        eSave,
        eCheckBoxOFF,
        eCheckBoxON,
        eMoveUp,
        eMoveDown,
        eMoveLeft,
        eMoveRight,
        eSaveAll,
        eHelp,
        eLoadAll,
        eCheckAll,
        ePasteCopy,
        eActG = 31,
        eActY,
        eActR,
        eAsynActLstG,
        eAsynActLstY,
        eAsynActLstR,
        eSynActLstG,
        eSynActLstY,
        eSynActLstR,
        eTriggerG,
        eTriggerY,
        eTriggerR,
        eActLstG,
        eActLstY,
        eActLstR,
        eEventG,
        eEventY,
        eEventR,
        eParamG,
        eParamY,
        eParamR,
        eActionOnCompleteG,
        eActionOnCompleteY,
        eActionOnCompleteR,
        eActionOnErrorG,
        eActionOnErrorY,
        eActionOnErrorR,
        eFAOrg,
        eFAPlant,
        eFAAreaG,
        eFAAreaY,
        eFAAreaR,
        eFALineG,
        eFALineY,
        eFALineR,
        eFAMachG,
        eFAMachY,
        eFAMachR,
        eFAMachW,
        eFAMachB,
        eFAMachQ,
        eRun,
        eStop,
        eWait,
        eNewTab,
        eBreakPast,
        eBreakNow,
        eBreakFuture,
        eSetupPast,
        eSetupNow,
        eSetupFuture,
        eStopG,
        eStopY,
        eStopR,
        eRunG,
        eRunY,
        eRunR,
        ePauseG,
        ePauseY,
        ePuseR,
        eEvent = 46,
        eTriggerList = 13,
        eParam = 10,
        eComp = 1,
        eMakeCopy = 19,
        eLoadDLL = 20,
        eRename = 5,
        eTag = 10,
        eTagList = 12,
        eCompRunning = 0,
        eCompStoped = 2,
        eCompError = 1
    }
}
