// Stand-in for the maker's support-unit device inside SupportsComp: its alarm events.
using DriverLibrary;

namespace DriverManager
{
    public partial class HXSupport
    {
        public event AlarmEventHandler AlarmEvent;
        public event AlarmEventHandler AlarmCanceleEvent;
    }
}
