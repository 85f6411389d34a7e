// Stand-in for the maker's GrippersComp overload that hands the in-hand state back as out.
using DriverManager;
namespace DriverLibrary
{
    public static partial class GrippersCompExtensions
    {
        public static bool CheckObjectInHand(this GrippersComp comp, string name, bool state, out bool inHand, bool withWarning = false)
        {
            inHand = false;
            return comp.CheckObjectInHand(name, state, ref inHand, withWarning);
        }
    }
}
