// Stand-in for the maker's DriverLibrary.WorkCarrierType: the carrier kind a shuttle run works on.
namespace DriverLibrary
{
    public enum WorkCarrierType
    {
        Plate,
        Dish
    }
}
