// Stand-in for the maker's DriverLibrary.HXGripper: the Elisa machine's gripper settings, read from config.
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public int ClampStatus { get; set; }
        public int CloseMethod { get; set; }
        public float CurChuck { get; set; }
        public float CurToPreOffset { get; set; }
        public float DefaultPos { get; set; }
        public int DirectToPosDirection { get; set; }
        public float DropdownPos { get; set; }
        public bool Enable { get; set; }
        public float EuphonPosX { get; set; }
        public float EuphonPosY { get; set; }
        public float FfirstOpenW { get; set; }
        public float FsecondOpenW { get; set; }
        public bool HasMaterial { get; set; }
        public float HorizontalDistance { get; set; }
        public float MaxPos { get; set; }
        public float Min { get; set; }
        public float MinPos { get; set; }
        public float MinY { get; set; }
        public float MinZ { get; set; }
        public float Offset { get; set; }
        public Enums.ParkingAxisType ParkingAxesType { get; set; }
        public float PosX { get; set; }
        public float PosY { get; set; }
        public float PosZ { get; set; }
        public float RotaryBypass { get; set; }
        public int RotateDirection { get; set; }
        public float SafeAngle { get; set; }
        public float SafeRotatePosition { get; set; }
        public float SafeWidth { get; set; }
        public float SafeXMax { get; set; }
        public float SafeXMin { get; set; }
        public float SafeYMax { get; set; }
        public float SafeYMin { get; set; }
        public float StagingPos { get; set; }
        public float SwitchPos { get; set; }
        public float TipsEuphonPos { get; set; }
        public float TySafe { get; set; }
        public float TyStart { get; set; }
        public float TzSafe { get; set; }
        public float TzStart { get; set; }
        public float XLeftGripServoOffset { get; set; }
        public float Z0P0 { get; set; }
    }

    /// <summary>Stand-in for the maker's enum holder: where a gripper parks.</summary>
    public static partial class Enums
    {
        public enum ParkingAxisType { HorizontalAxis, VerticalAxis }
    }
}
