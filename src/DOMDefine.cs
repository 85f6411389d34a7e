namespace DriverLib.Engine
{
    /// <summary>
    /// Names the MITAFEN Home works with (config/MITAFEN Components.home.json): its two gripper units, its two tip
    /// slots and its IO (the slot and tip sensors, the per-channel torque/open outputs 1 to 5, the booster outputs).
    /// </summary>
    public static class DOMDefine
    {
        public const string Grip_Name1 = "Grip1";
        public const string Grip_Name2 = "Grip2";
        public const string Pos_SS = "SS";
        public const string Pos_SS2 = "SS2";
        public const string DIO_InSlotState = "DIO_InSlotState";
        public const string DIO_InTipState = "DIO_InTipState";
        public const string DIO_TipsTorqueState = "DIO_TipsTorque";
        public const string DIO_TipsOpenState = "DIO_TipsOpen";
        public const string DIO_BoosterGripState = "DIO_BoosterGrip";
        public const string DIO_BoosterRelaxState = "DIO_BoosterRelax";
    }
}
