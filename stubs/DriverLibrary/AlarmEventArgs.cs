// Stand-in for the maker's DriverLibrary alarm event data.
namespace DriverLibrary
{
    public partial class AlarmEventArgs : System.EventArgs
    {
        public string Name { get; set; }
        public AlarmCodeType AlarmCode { get; set; }
        public string Message { get; set; }
    }
}
