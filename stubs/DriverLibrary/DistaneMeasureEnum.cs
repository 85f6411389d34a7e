// Stand-in for the maker's DriverLibrary.DistaneMeasureEnum: the settings of a distance sensor that can be read with their unit.
namespace DriverLibrary
{
    public enum DistaneMeasureEnum
    {
        DelayForReadingMillisecond,
    }
}
