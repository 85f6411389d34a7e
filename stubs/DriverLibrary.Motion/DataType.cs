// Stand-in for the maker's DriverLibrary.Motion.DataType: the kind of an engine message.
namespace DriverLibrary.Motion
{
    public enum DataType
    {
        None,
        StateReport,
        Exception,
        ReachBottom
    }
}
