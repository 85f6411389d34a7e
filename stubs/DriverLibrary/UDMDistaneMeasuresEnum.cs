// Stand-in for the maker's DriverLibrary.UDMDistaneMeasuresEnum: names of the distance sensors.
namespace DriverLibrary
{
    public enum UDMDistaneMeasuresEnum { UDM }
}
