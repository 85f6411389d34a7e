// Stand-in for the maker's DriverLibrary IO signal-changed event data.
namespace DriverLibrary
{
    public partial class SignalChangedEventArgs : System.EventArgs
    {
        public string Name { get; set; }
        public bool Value { get; set; }
    }
}
