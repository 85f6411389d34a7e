// Stand-in for the maker's camera image: its row count and the tip offset the camera was set to see.
namespace DriverLibrary
{
    public partial class CameraImage
    {
        public int Rows { get; set; }
        public int TipOffset { get; set; }
    }
}
