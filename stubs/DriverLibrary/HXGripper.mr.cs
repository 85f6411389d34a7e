// Stand-in for the maker's DriverLibrary.HXGripper: the settings the mRNA machine reads, from config.
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public bool IsEnableInfrared { get; set; }
        public float YieldEndAxisxPos { get; set; }
        public float YieldEndAxisyPos { get; set; }
        /// <summary>The kind of gripper (see GripType).</summary>
        public int GripType { get; set; }
        public float OpenPos { get; set; }
        public float ZOnGripperAxis { get; set; }
        public float YOnGripperAxis { get; set; }
        public float BottomZWithTip { get; set; }
        public float GetZOnGripperAxis() => ZOnGripperAxis;
        public float GetYOnGripperAxis() => YOnGripperAxis;
        public float GetBottomZWithTip() => BottomZWithTip;
        public float GripZero { get; set; }
        public float FixGripPosX { get; set; }
        public float FixGripPosY { get; set; }
        public float FixGripPosZ { get; set; }
        /// <summary>The gripper's parked position.</summary>
        public float HomePosition { get; set; }
    }
}
