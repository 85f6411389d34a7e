// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>
    /// No values are given, so members count from 0 in declaration order: AlarmArmToMTToolPickFail
    /// is 0, GripFail is 2, and YAxisTouchFail is 29. Inserting or reordering members renumbers
    /// every later one. Calling ToString on a member yields its name.
    /// </summary>
    internal enum ErrorCodeTableConst
    {
        AlarmArmToMTToolPickFail,
        DoNotSupportThisCode,
        GripFail,
        GripXAlarm,
        GripYAlarm,
        MTToolAspirateFail,
        MTToolAspirateLiquidFail,
        MTToolDetectAspirateFail,
        MTToolGiveUpFail,
        MTToolMoveFail,
        MTToolSetFail,
        MTToolSetVelocityFail,
        MachineActionError,
        MachineEMGStopEV,
        MachineUnInitialize,
        MachineUnReset,
        MoveToTipFail,
        ParameterError,
        SetGripParamError,
        SetMixMethodError,
        TipEpmpty,
        TipMoveFail,
        TipMoveOutOfRangeZHX,
        TipMoveToMTHomeFail,
        XAxisAlarm,
        XAxisBackFail,
        XAxisTouchFail,
        YAxisAlarm,
        YAxisBackFail,
        YAxisTouchFail,
    }
}
