// Stand-in for the maker's DriverLibrary.Unit: the length units an axis can count in.
namespace DriverLibrary
{
    public enum Unit
    {
        mm,
        um,
        cm,
    }
}
