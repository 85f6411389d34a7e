namespace DriverLib.Engine
{
    /// <summary>
    /// What the X3 mix does with channels that found no liquid after the detection retries
    /// (MixMParamSH.Mode, stored as surveyFailHandleType).
    /// </summary>
    public enum MIXM
    {
        AbortStop = 0,
        ContinueWithOtherLiquid = 1,
        ContinueNormal = 2,
        Pause = 3,
        RertyTip = 4,
        ContinueAtBottom = 5
    }
}
