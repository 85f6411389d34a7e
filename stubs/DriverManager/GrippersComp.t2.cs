// Stand-in for the maker's DriverManager.GrippersComp: members the T200 machine calls (clipper enable, gripper init).
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool ClipperEnabled { get; private set; } = true;
        public bool EnableClipper(bool enable) { ClipperEnabled = enable; return Connected; }
        public bool GripperInitialization(string name, int timeout) => HomeMove(name, timeout);
    }
}
