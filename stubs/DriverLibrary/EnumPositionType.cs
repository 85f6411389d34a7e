// Stand-in for the maker's DriverLibrary.EnumPositionType: which position of an axis is read.
namespace DriverLibrary
{
    public enum EnumPositionType
    {
        CmdPosition,
        ActualPosition
    }
}
