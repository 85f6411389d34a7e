namespace DriverLib.Engine
{
    /// <summary>IO names of the MITAFEN liquid-adding arm (config/MITAFEN Components.pump.json IO): its two home-state outputs.</summary>
    public static class ArmMITAFEN
    {
        public const string DO_HOME_5 = "DO_HOME_5";
        public const string DO_HOME_6 = "DO_HOME_6";
    }
}
