// Stand-in for the maker's DriverLibrary.eEtcCode: the end code a manual axis command returns.
namespace DriverLibrary
{
    public enum eEtcCode
    {
        NormalOver = 0,
        ErrorOver = 1,
        Busy = 2,
        TimeOut = 3
    }
}
