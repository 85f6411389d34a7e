// Stand-in for the maker's DriverLibrary.Enums: the parking kinds of a gripper axis.
namespace DriverLibrary
{
    public static partial class Enums
    {
        public enum ParkingAxisType { HorizontalAxis, VerticalAxis }
    }
}
