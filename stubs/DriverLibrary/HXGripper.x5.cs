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

namespace DriverLibrary
{
    // X5 Pick (config): the gripper's Y axis, the jaw's open widths (small and large item), the gap it keeps, whether it grips
    // from outside, the Y beyond which it works over the rack, and the arm Y it parks at.
    public partial class HXGripper
    {
        public string YAxisName { get; set; }
        public float GripOpenMini { get; set; }
        public float GripOpenMax { get; set; }
        public float GripSafeDistance { get; set; }
        public bool IsExternal { get; set; }
        public float WorkSafeDistance { get; set; }
        public float YSafePos { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Mix (config): the second X (X2) the gripper parks at.
    public partial class HXGripper
    {
        public float SafeX2 { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Dispense (config): the jaw's park position, the position beyond which it is out (direction 3: below it),
    // and the arm X/Y the gripper parks at when the jaw is out.
    public partial class HXGripper
    {
        public float JawParkPosition { get; set; }
        public float JawPositionRetracted { get; set; }
        public int JawOpenDirection { get; set; }
        public float JawDeviationLimit { get; set; }
        public float JawDeviationZLimit { get; set; }
    }
}
