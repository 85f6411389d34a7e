// Stand-in for the maker's DriverLibrary.Tools image helper: finds the tip in a camera picture (the
// offset the picture carries; negative when there is no tip box).
namespace DriverLibrary
{
    public static partial class Tools
    {
        public static int FuRongTip(CameraImage image, int top, int bottom, float width, float height, float y) => image?.TipOffset ?? -1;
    }
}
