// Stand-in for the maker's DriverManager.GrippersComp: lookup of a gripper by its name or axis (Lite200).
using System.Linq;

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>The gripper driven by the named axis (or named so).</summary>
        public global::DriverLibrary.HXGripper GetHXGripper(string name) => Grippers.FirstOrDefault(g => g.Name == name || g.AxisName == name);
    }
}
