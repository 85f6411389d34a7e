// Stand-in for the maker's DriverLibrary number helpers: absolute values.
namespace DriverLibrary
{
    public static partial class TypeExtensions
    {
        public static float DAbs(this float value) => System.Math.Abs(value);
        public static float GetAbs(this float value) => System.Math.Abs(value);
    }
}
