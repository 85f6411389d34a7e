namespace DriverLib.Engine
{
    /// <summary>
    /// Ids of the MITAFEN tube-cap axis sets on the motion card (config/MITAFEN Components.tubecap.json):
    /// the gantry X, Z and Y sets, the tube (clip) set and the cap (grip) set.
    /// </summary>
    public static class AxisMemberID
    {
        public const int XAxisSet = 1;
        public const int ZAxisSet = 2;
        public const int YAxisSet = 3;
        public const int ClipAxisSet = 4;
        public const int GripAxisSet = 5;
    }
}
