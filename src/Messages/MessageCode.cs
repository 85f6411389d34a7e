// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>
    /// Members carry no explicit values, so each takes its declared position counting from zero,
    /// and inserting or reordering a member renumbers every member after it. Passed to
    /// TextManager.GetAlarmTypeString, a member comes back as its own name.
    /// </summary>
    internal enum MessageCode
    {
        Base_CanNotFindPlateInGripper,
        Base_CheckParamFail,
        Base_DropHeightTooHigh,
        Base_GripHeightHigtherThanDropHeight,
        Base_GripperClampOpenFail,
        Base_LiteNotSupport,
        Base_MachineIsGoToEmgSate,
        Base_MachineIsNotInHome,
        Base_MachineIsNotInRoot,
        Base_MoveGripperAxisNAFail,
        Base_MoveHigerOpentZToSafePosi,
        Base_MoveHigherOpenHeightTooHigh1,
        Base_NotMoveToLocation,
        Base_PlacePlateArg,
        Base_PlacePlateFail,
        Base_PlacePlateMoveMotorFail,
        Base_PlacePlateResult,
        Base_PlateY2MoveMotorFail,
        Base_PlateZMoveMotorFail2,
        Base_RequestWidthInvalid,
        /// <summary>
        /// As the last of 21 members, this one has the value 20.
        /// </summary>
        DrugLib_GripperParamErr_GrapHeight_0,
    }
}
