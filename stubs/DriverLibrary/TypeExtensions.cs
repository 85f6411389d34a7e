// Stand-in for the maker's DriverLibrary type helpers: the display name of a component type.
using System;

namespace DriverLibrary
{
    public static partial class TypeExtensions
    {
        public static string GetRatedName(this Type type) => type.Name;
    

        public static float DAbs(this float value) => System.Math.Abs(value);
        public static float GetAbs(this float value) => System.Math.Abs(value);
    
    }
}
