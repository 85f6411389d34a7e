// Stand-in for the maker's DriverLibrary.MoveMode: whether a synchronous move's target is absolute or relative.
namespace DriverLibrary
{
    public enum MoveMode { ABSOLUTE, RELATIVE }
}
