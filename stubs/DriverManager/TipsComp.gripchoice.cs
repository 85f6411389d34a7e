// Stand-in for the maker's DriverManager.TipsComp: the members the base machine's gripper, Choice and
// Coating jobs call. Tip moves land at once inside the tip axis range.
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>The axis MoveAbsX drives (config).</summary>
        public string SpanAxisName { get; set; }

        public HXAxis Tip(string name) => FindAxis(name);
        /// <summary>Where the channel stands: arm 1's X and Y with the channel's Z; T is the channel's axis travel.</summary>
        public TipPosition GetCurrentPosition(string name)
        {
            AxisSet arm = AxesComp.CurrentInstance?.GetAxisSet(1);
            float z = FindAxis(name)?.Position ?? 0f;
            return new TipPosition { X = arm?.GetAxis(arm.X)?.Position ?? 0f, Y = arm?.GetAxis(arm.Y)?.Position ?? 0f, Z = z, T = z };
        }
        /// <summary>Deck points are given in the first channel's frame, the frame the channels share here.</summary>
        public object TransformCoordinates(int channel, Point3D point) => new Point3D(point.X, point.Y, point.Z, point.R);
        public Point3D GetCulturePlateWorkPos(int channel, Point3D point, float safeZ) => new Point3D(point.X, point.Y, point.Z, point.R);
        public Point3D GetAntiInterferenceSafetyPoint(int channel, Point3D point, float baseHeight) => new Point3D(point.X, point.Y, point.Z, point.R);
        /// <summary>Every tip axis goes to the height; none moves when one target is out of range.</summary>
        public bool MovePointZ(float height, int speed) => Connected && Axes.All(a => CheckPosIsInRange(a.Name, height)) && Axes.All(a => MoveAxis(a.Name, height));
        public bool StepDestToTipBasePos(float height, int speed) => MovePointZ(height, speed);
        public bool MoveAbsX(float position, int speed) => SpanAxisName != null && MoveAxis(SpanAxisName, position);
        public HXAxis GetHXTip(string name) => FindAxis(name);
        public bool MoveAbsTip(string name, float position, int speed) => MoveAxis(name, position);
        /// <summary>A single tip given with a list of targets goes to the first one.</summary>
        public bool MoveAbsZ(string name, float[] positions, int speed) => positions.Length > 0 && MoveAxis(name, positions[0]);
    }
}
