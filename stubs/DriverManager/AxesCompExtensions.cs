// Stand-in for the maker's AxesComp overloads that hand values back by ref.
using DriverLibrary;

namespace DriverManager
{
    public static partial class AxesCompExtensions
    {
        /// <summary>GetDI in its ref form (the instance one hands the value back as out).</summary>
        public static bool GetDI(this AxesComp comp, string name, ref bool value) { bool ok = comp.GetDI(name, out bool v); value = v; return ok; }
    

        public static T Axes<T>(this AxesComp comp, int index) where T : AxisSet => comp.GetAxisSet(index) as T;
    
    }
}
