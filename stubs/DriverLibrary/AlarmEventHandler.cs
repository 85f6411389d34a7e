// Stand-in for the maker's DriverLibrary alarm event (device alarm raised or cancelled).
namespace DriverLibrary
{
    public delegate void AlarmEventHandler(object sender, AlarmEventArgs e);

    public partial class AlarmEventArgs : System.EventArgs
    {
        public string Name { get; set; }
        public AlarmCodeType AlarmCode { get; set; }
        public string Message { get; set; }
    }
}
