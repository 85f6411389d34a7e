// Stand-in for the maker's DriverManager.GrippersComp: the lookups and moves the MITAFEN jobs make. A
// gripper is addressed by the Id of its jaw axis (the id of its arm's axis set).
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        public HXAxis GetAxisByType(string type) => FindAxis(type);

        private HXGripper GripperOfAxisId(int id)
        {
            HXAxis axis = Axes.FirstOrDefault(a => a.Id == id);
            return axis == null ? null : Grippers.FirstOrDefault(g => g.AxisName == axis.Name);
        }

        public bool MoveGripperAbsolute(int id, float position, int speed, float torque, int timeout) => MoveJaw(GripperOfAxisId(id), position);
        public bool RotateGripperAbsolute(int id, float angle, int speed, float torque, int timeout) => MoveRotate(GripperOfAxisId(id), angle);
    }
}
