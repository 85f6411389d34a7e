// Stand-in for the maker's DriverLibrary.HXGripper: the settings the T400 machine (MachineT400) reads
// (positions in mm, from config).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float AvoidArmPosition { get; set; }
        public float AvoidArmY { get; set; }
        public float AvoidGripperY { get; set; }
        public float AvoidRotatePosition { get; set; }
        public float CameraPosX { get; set; }
        public float CameraPosiX { get; set; }
        public float CameraPosiZ { get; set; }
        public bool CanPreparePos { get; set; }
        public float CatchPosition { get; set; }
        public float CurrentHight { get; set; }
        public float DefaultX { get; set; }
        public float DefaultY { get; set; }
        public float FBPos { get; set; }
        public float LengthSeparation { get; set; }
        /// <summary>The gripper's own length below its mount (mm).</summary>
        public float Length { get; set; }
        public float GliperPosition { get; set; }
        public bool HasZAxis { get; set; }
        public bool HasSensor { get; set; }
        public float OrgPos { get; set; }
        public float PatchJawClosePosition { get; set; }
        public float PatchJawGraspMaxPosition { get; set; }
        public float PatchJawOpenPosition { get; set; }
        public float RefAxisX { get; set; }
        public float RotatePos { get; set; }
        public float SafeDistance { get; set; }
        public float SafeHeightZ { get; set; }
        public float SafeXLimit { get; set; }
        public float SafeXPos { get; set; }
        public float SafeZPos { get; set; }
        public float SkEmptyPlaceXPosition { get; set; }
        public float SkEmptyPlaceYPosition { get; set; }
        public float SkOffsetZ { get; set; }
        public float SkPlaceBtmZHeight { get; set; }
        public float SkPlaceTopZHeight { get; set; }
        public float SkReleaseZHeight { get; set; }
        public float SkSafeYPosition { get; set; }
        public float GetLengthSeparation() => LengthSeparation;
        /// <summary>The Z axis that carries a plate when moving one, else the gripper itself.</summary>
        public string GetName(bool movingPlate) => movingPlate && ZAxisName != null ? ZAxisName : Name;
    }
}
