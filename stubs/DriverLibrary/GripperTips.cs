// Stand-in for the maker's gripper tip-holder settings (HXGripper.Tips): the buffer position of its finger.
namespace DriverLibrary
{
    public partial class GripperTips
    {
        public float BufferPos { get; set; }
        public float ReadyWidth { get; set; }
    }
}
