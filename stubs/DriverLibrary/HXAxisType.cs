// Stand-in for the maker's DriverLibrary.HXAxisType: what an axis carries (a plain drive, a camera, an optical or a distance sensor).
namespace DriverLibrary
{
    public enum HXAxisType
    {
        Normal,
        CCD,
        OA,
        Distance,
    }
}
