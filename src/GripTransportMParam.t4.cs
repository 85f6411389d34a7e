// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class GripTransportMParam
    {
        public float CaLoad1Position { get; set; }
        public float CaLoad2Position { get; set; }
        public float ClampOffset { get; set; }
        public float DisChecked { get; set; }
        public float GripForce { get; set; }
        public float MaterialHeightBase { get; set; }
        public float MaterialHeightEnd { get; set; }
        public float SafeOffsetZ { get; set; }
        public float SkBtmToTopHeight { get; set; }
        public float SkCzHeight { get; set; }
        public float SkGripMotorSpeedPercent { get; set; }
        public float SkMasterTBHeight { get; set; }
        public float SkReadyPosition { get; set; }
        public float SkTopCropBtmHeight { get; set; }
        public float TargetPositionX { get; set; }
        public float TargetPositionY { get; set; }
        public float TargetPositionZ { get; set; }
    }
}
