// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>
    /// No values are given, so members are numbered 0 upward in declaration order:
    /// AxisAbnormal_EMGStopAxes is 0, Comm_ResourceSeparator is 2, and Mechanism_PipeTipsZHomeFail
    /// is 19. Inserting, removing or reordering a member shifts every later number.
    /// </summary>
    internal enum AppResKey
    {
        AxisAbnormal_EMGStopAxes,
        Comm_ExceptionExecutingHomeMove,
        Comm_ResourceSeparator,
        Init_CanNotFindAxisSet,
        Init_NotYetInit,
        MachineInformation_ArmCanNotLoadTip,
        MachineInformation_CanNotExecute,
        Machine_ExecuteMethodReturnCommand,
        Machine_ExecuteMethodScheduleCommand,
        Machine_FirstTipsZZthanTipsZMaxValue,
        Machine_HomeFail,
        Machine_HomeFinishedThenOutputResult,
        Machine_HomeStartThenInputParam,
        Machine_HomeZStartThenInputArmId,
        Machine_TipsFinish,
        Mechanism_GripperMoveToWorkingPosCorrectFail,
        Mechanism_MoveToSafeHeightFail,
        Mechanism_MoveToTipPosFail,
        Mechanism_MoveToWorkPosFail,
        Mechanism_PipeTipsZHomeFail,
    }
}
