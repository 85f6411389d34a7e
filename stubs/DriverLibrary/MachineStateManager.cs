// Stand-in for the maker's DriverLibrary.MachineStateManager: the machine state message; it gives back its
// own name, as the message tables do.
namespace DriverLibrary
{
    public partial class MachineStateManager
    {
        public static MachineStateManager Instance { get; } = new MachineStateManager();
        public string GetCurrentHxMachineStateMessage() => nameof(GetCurrentHxMachineStateMessage);
    }
}
