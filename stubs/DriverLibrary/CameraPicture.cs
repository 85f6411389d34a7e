// Stand-in for the maker's camera picture: the image the gripper camera took.
namespace DriverLibrary
{
    public partial class CameraPicture
    {
        public CameraImage Image { get; set; }
    }
}
