// Stand-in for the maker's DriverLibrary.Motors: names of the motor groups (axis sets) of a machine.
namespace DriverLibrary
{
    public enum Motors { PlacePlate, TransportGrip }
}
