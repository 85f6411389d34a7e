// Stand-in for the maker's DriverLibrary.AxisSet: the X5 arm's tip Z axes and gripper rotation axis under their X5 names.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string[] ZTipNames => Tips;
        [JsonIgnore] public string GripperR => AxisGrabRotate;
    }
}

namespace DriverLibrary
{
    // X5 Choice: the gripper's jaw (travel), its forward/back (away) axis, the powered Z on the arm and the gripper's Z.
    public partial class AxisSet
    {
        [JsonIgnore] public string GripperTravelAxis => AxisGrab;
        [JsonIgnore] public string GripperAwayAxis => AxisGrabFB;
        [JsonIgnore] public string PowerZAxis => AxisGrabUD;
        [JsonIgnore] public string GripperPowerAxis => GripperZAxisName;
    }
}

namespace DriverLibrary
{
    // X5 LoadTip: the arm X, the channels' Y and Z names, the gripper, its Z and clamp, the gripper Z on the arm (A) and the arm Y (B).
    public partial class AxisSet
    {
        [JsonIgnore] public string TIP_X => X;
        [JsonIgnore] public string[] TIP_Y => TipsY;
        [JsonIgnore] public string[] TIP_Z => Tips;
        [JsonIgnore] public string GRIPPER => Gripper;
        [JsonIgnore] public string GRIPPER_Z => GripperZAxisName;
        [JsonIgnore] public string GRIPPER_CLAMP => AxisGrab;
        [JsonIgnore] public string BIG_A => AxisGrabUD;
        [JsonIgnore] public string BIG_B => Y;
    }
}

namespace DriverLibrary
{
    // X5 UnloadTip: the gripper's hold (jaw) axis.
    public partial class AxisSet
    {
        [JsonIgnore] public string GripperHoldAxisName => AxisGrab;
    }
}

namespace DriverLibrary
{
    // X5 Place: the channels' claw (Y spacing) axes.
    public partial class AxisSet
    {
        [JsonIgnore] public string[] TipXClawNames => TipsY;
    }
}

namespace DriverLibrary
{
    // X5 Coating: the gripper's forward/back (transpose) axis and the arm's Z (push) axis; the gripper's own Z (timer, Y height).
    public partial class AxisSet
    {
        [JsonIgnore] public string TransposeAxisName => AxisGrabFB;
        [JsonIgnore] public string PushAxis => AxisGrabUD;
        [JsonIgnore] public string TimerAxisName => GripperZAxisName;
        [JsonIgnore] public string GripperAxisYName => GripperZAxisName;
    }
}

namespace DriverLibrary
{
    // X5 Pick: the gripper, its jaw (X) and its Y axis.
    public partial class AxisSet
    {
        [JsonIgnore] public string GripName => Gripper;
        [JsonIgnore] public string GripXName => AxisGrab;
        [JsonIgnore] public string GripYName => AxisGrabFB;
    }
}

namespace DriverLibrary
{
    // X5 Mix: the channels' Y and Z names, the second X (role "X2"), the arm's rotation axis (role "Rotate") and the gripper jaw.
    public partial class AxisSet
    {
        [JsonIgnore] public string[] TipYAxisAll => TipsY;
        [JsonIgnore] public string[] ZAxisAll => Tips;
        [JsonIgnore] public string X2Axis => RoleAxis("X2");
        [JsonIgnore] public string RotateAxis => RoleAxis("Rotate");
        [JsonIgnore] public string GripperJawAxis => AxisGrab;
    }
}
