// Stand-in for the maker's DriverLibrary.PinState: the states of a sensor pin.
namespace DriverLibrary
{
    public partial class PinState
    {
        public enum State { Off, On }
    }
}
