// Stand-in for the maker's DriverLibrary.HXGripper: the X5 gripper's park position on X and R (config).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float ParkPosX { get; set; }
        public float ParkPosR { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Choice (config): arm X beyond which the gripper is in the tips' way, the powered Z's parked height, the jaw's release position.
    public partial class HXGripper
    {
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }
        public float ReleasePosition { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 LoadTip (config): the clamp position that keeps it clear of the tips, and its direction (3: closing lowers the position).
    public partial class HXGripper
    {
        public float ClampSafePosition { get; set; }
        public int ClampDirection { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 UnloadTip (config): the rotation beyond which the gripper is in the tips' way (Direction 3: below it).
    public partial class HXGripper
    {
        public float AngleLimit { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 MultiChoice (config): arm X beyond which the gripper is in the way, the arm Z it is then raised to, the jaw's clamp position.
    public partial class HXGripper
    {
        public float Range { get; set; }
        public float SpaceHeight { get; set; }
        public float ClampPos { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Place (config): where the tube rack side begins on the gripper axis and on Y, the arm X/Y the gripper parks at,
    // the jaw's distance that keeps clear of the tips, the jaw thickness, and the release widths of the bottom and top rack.
    public partial class HXGripper
    {
        public float XTubeBulksideDistance { get; set; }
        public float YTubeBulksideDistance { get; set; }
        public float XAxisLowerLimit { get; set; }
        public float YAxisLowerLimit { get; set; }
        public float TipAvoidDistance { get; set; }
        public float JawThickness { get; set; }
        public bool hasTop { get; set; }
        public float BottomPlaceInfo { get; set; }
        public float TopPlaceInfo { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Coating (config): arm X beyond which the gripper is in the way, the arm Z it is pushed to, the gripper Z it is raised to.
    public partial class HXGripper
    {
        public float WorkingDistance { get; set; }
        public float PushDistance { get; set; }
        public float HeightY { get; set; }
    }
}
