// Stand-in for the maker's DriverLibrary.DistaneMeasureType: where a distance sensor looks (its number names the sensor).
namespace DriverLibrary
{
    public enum DistaneMeasureType
    {
        Tip_BottomUp = 1,
    }
}
