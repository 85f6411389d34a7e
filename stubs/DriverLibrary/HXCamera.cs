// Stand-in for the maker's gripper camera: its light, channel and picture; the picture carries the tip
// offset the camera is configured to see (-1: no tip box in view).
namespace DriverLibrary
{
    public partial class HXCamera
    {
        public string Name { get; set; } = "Camera";
        public bool IsOpenCoaxialLight { get; set; }
        public int DefaultChanel { get; set; }
        public int ImageRows { get; set; } = 480;
        public int TipOffset { get; set; } = -1;
        public void SetDefaultChanelFromFile() { }
        public CameraPicture TakePictrue(string path, int channel) => new CameraPicture { Image = new CameraImage { Rows = ImageRows, TipOffset = TipOffset } };
    }
}
