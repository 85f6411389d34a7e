// Stand-in for the maker's DriverLibrary.MachineMode: the working mode of the tip head.
namespace DriverLibrary
{
    public enum MachineMode
    {
        Default,
        Debug
    }
}
