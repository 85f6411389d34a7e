namespace DriverLib.Engine
{
    /// <summary>
    /// Common base of the parameter classes that the gripper-head jobs (LoadTipHead, MixTip,
    /// ResetGripPosition, Gripper_OutToHome) take; each job checks the concrete type itself.
    /// </summary>
    public abstract class MParam
    {
    }
}
