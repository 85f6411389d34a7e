// Stand-in for the maker's DriverLibrary IO signal-changed event.
namespace DriverLibrary
{
    public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

    public partial class SignalChangedEventArgs : System.EventArgs
    {
        public string Name { get; set; }
        public bool Value { get; set; }
    }
}
