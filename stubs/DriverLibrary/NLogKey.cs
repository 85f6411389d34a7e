// Stand-in for the maker's DriverLibrary.NLogKey: the log categories.
namespace DriverLibrary
{
    public enum NLogKey
    {
        CommonUtil
    }
}
