// Stand-in for the maker's GrippersComp overload that hands the in-hand state back as out.
namespace DriverManager
{
    public static partial class GrippersCompExtensions
    {
        public static bool CheckObjectInHand(this GrippersComp comp, string name, bool state, out bool inHand, bool isDetectGripperPE2 = false)
        {
            inHand = false;
            return comp.CheckObjectInHand(name, state, ref inHand, isDetectGripperPE2);
        }
    }
}
