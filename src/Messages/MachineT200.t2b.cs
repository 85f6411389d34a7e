// Message members the T200 machine's Aspirate reads; each returns its own name.
namespace DriverLib.Engine
{
    public partial class MachineT200
    {
        private string EMGStopKeyState => MessageLookup.Get(nameof(EMGStopKeyState));
        private string MoveAxisAspiratePosition => MessageLookup.Get(nameof(MoveAxisAspiratePosition));
    }
}
