// Stand-in for the maker's robot arm view (AxesComp.Robot): the axes of one arm by role, taken from
// the arm's axis set in config/<ModelType>/Components.json.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class RobotArm
    {
        public global::DriverLibrary.AxisSet Set { get; set; }

        /// <summary>Axes of a role: _X, _Y, _Z1 (arm Z), _Z2 (the tip axes), _S, _GRIPPER (gripper axis).</summary>
        public IEnumerable<HXAxis> AxisSet(string role)
        {
            string[] names;
            switch (role)
            {
                case "_X": names = new[] { Set.X }; break;
                case "_Y": names = new[] { Set.Y }; break;
                case "_Z1": names = new[] { Set.Z }; break;
                case "_Z2": names = Set.Tips; break;
                case "_S": names = new[] { Set.S }; break;
                case "_GRIPPER": names = new[] { Set.GripperAxisName }; break;
                default: names = Set.Roles.TryGetValue(role, out string n) ? new[] { n } : new string[0]; break;
            }
            return names.Select(n => Set.GetAxis(n)).Where(a => a != null).ToList();
        }
    }
}
