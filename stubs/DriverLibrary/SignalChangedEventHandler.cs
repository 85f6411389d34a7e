// Stand-in for the maker's DriverLibrary IO signal-changed event delegate.
namespace DriverLibrary
{
    public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);
}
