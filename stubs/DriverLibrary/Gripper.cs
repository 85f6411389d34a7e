// Stand-in for the maker's DriverLibrary.Gripper: a gripper unit (a name and its axes, from config), seen as an axis set; an axis seen as a gripper.
using System.Linq;

namespace DriverLibrary
{
    public partial class Gripper
    {
        public string Name { get; set; }
        public string[] AxisNames { get; set; } = new string[0];
        /// <summary>Zero offset and position of the axis the gripper was taken from.</summary>
        public float ZeroOffsetPos { get; set; }
        public float Position { get; set; }

        public static explicit operator Gripper(HXAxis axis)
            => axis == null ? null : new Gripper { Name = axis.Name, AxisNames = new[] { axis.Name }, ZeroOffsetPos = axis.ZeroOffsetPos, Position = axis.Position };

        /// <summary>The unit as an axis set of its axes.</summary>
        public static implicit operator AxisSet(Gripper gripper)
            => gripper == null ? null : new AxisSet { name = gripper.Name, TipYAxisNames = gripper.AxisNames.ToArray() };
    }
}
