// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.XMotionConfig: constants of the scan card.
namespace DriverLibrary.Device.ZMotionIO
{
    public static partial class XMotionConfig
    {
        /// <summary>tipState value meaning "scan all tips at once" (beyond the four channel bits).</summary>
        public const int HDIsTip_all = 0xFF;
    }
}
