// Stand-in for the maker's DriverLibrary.RecycleType: how a gripper recycles spent tips.
namespace DriverLibrary
{
    public enum RecycleType
    {
        Resident,
        Transfer
    }
}
