// Stand-in for the maker's DriverLibrary event callback delegate (event notifications to the host).
namespace DriverLibrary
{
    public delegate void OnEventLogCallBack(object e);
}
