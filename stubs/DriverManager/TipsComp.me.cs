// Stand-in piece for DriverManager.TipsComp (Elisa): homing every axis of the tip component.
using System.Linq;
namespace DriverManager
{
    public partial class TipsComp
    {
        public bool Home() => HomeAxes(Axes.Select(a => a.Name));
    }
}
namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>The named axis with its current state.</summary>
        public global::DriverLibrary.HXAxis CurrentAxisStatus(string name) => FindAxis(name);
    }
}
