// Stand-in for the maker's DriverLibrary.LogInfoType: the log categories of Log.AddLog.
namespace DriverLibrary
{
    public enum LogInfoType
    {
        SYS
    }
}
