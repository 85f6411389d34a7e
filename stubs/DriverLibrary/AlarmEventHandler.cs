// Stand-in for the maker's DriverLibrary alarm event delegate (device alarm raised or cancelled).
namespace DriverLibrary
{
    public delegate void AlarmEventHandler(object sender, AlarmEventArgs e);
}
