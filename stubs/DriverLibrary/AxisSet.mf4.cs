// Stand-in for the maker's DriverLibrary.AxisSet (MITAFEN members): the card numbers (Id) of the set's axes, from config.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        public int[] AxisIDs { get; set; } = new int[0];
        /// <summary>The set's axes (AxisNames, config "TipYAxisNames").</summary>
        [Newtonsoft.Json.JsonIgnore] public List<HXAxis> AAxes
        {
            get
            {
                List<HXAxis> all = Members.Count > 0 ? Members : DriverManager.AxesComp.CurrentInstance?.AxisSets.FirstOrDefault()?.Members ?? Members;
                return AxisNames.Select(n => all.FirstOrDefault(a => a.Name == n)).ToList();
            }
        }
        /// <summary>Names of the pump axes of a liquid-adding arm (config "Pumps"), by pump number.</summary>
        public string[] Pumps { get; set; } = new string[0];
        /// <summary>The key of the set's gripper in its component.</summary>
        [Newtonsoft.Json.JsonIgnore] public string GripperKey => Gripper;
        /// <summary>The set's rotate axis (config role "Rotate").</summary>
        [Newtonsoft.Json.JsonIgnore] public string Rotate => Roles != null && Roles.TryGetValue("Rotate", out string name) ? name : null;
        public string GetX() => X;
        public string GetY() => Y;
        /// <summary>The arm's C axis (config role "CLC").</summary>
        public string GetCLC() => Roles != null && Roles.TryGetValue("CLC", out string name) ? name : null;
    }
}
