// Stand-in for the maker's DriverManager.TipsComp (X5 members): a part of the card by name (an axis, else a channel) and the channels' Y move.
namespace DriverManager
{
    public partial class TipsComp
    {
        public object GetComponent(string name) => (object)FindAxis(name) ?? GetTip(name);
        /// <summary>The channels' Y axes go to y (first channel), the others spaced by spacings.</summary>
        public bool MoveRelZ(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        public bool MoveAbsEx(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }

    public partial class TipHead
    {
        /// <summary>The point of channel index (1-based): start moved in Y by the spacings of the channels before it.</summary>
        public global::DriverLibrary.Point3D GetPoint(int index, global::DriverLibrary.Point3D start)
        {
            float dy = 0f;
            for (int i = 0; i < index - 1 && i < SeparationDistance.Length; i++) dy += SeparationDistance[i];
            return new global::DriverLibrary.Point3D(start.X, start.Y + dy, start.Z, start.R);
        }
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Highest Z (and spacing) the head accepts (config).</summary>
        public float SystemMaxZ { get; set; }
        /// <summary>The uploader that hands the machine's run data to the host.</summary>
        [Newtonsoft.Json.JsonIgnore] public UpLoadMachine upLoadMachine { get; } = new UpLoadMachine();
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        public object FindChannel(string name) => FindAxis(name);
        public bool MoveSeparation(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>One channel's Z axis to z.</summary>
        public bool MoveAbsOne(string name, float z, int speed) => MoveAbsZ(name, z, speed);
        /// <summary>The channels' Y axes with the last one at lastY and the others spaced before it.</summary>
        public bool MoveAbsOne(float lastY, float[] spacings, int speed)
            => MoveAbsY(lastY - (spacings == null ? 0f : System.Linq.Enumerable.Sum(spacings)), spacings, speed);
        /// <summary>Where the head stands when channel (1-based) is at point: the point, with the Y of its first and last channel.</summary>
        public object GetTipInfoFromPos(int channel, global::DriverLibrary.Point3D point, float[] spacings, bool reverse = false)
        {
            float before = 0f, all = 0f;
            for (int i = 0; spacings != null && i < spacings.Length; i++) { if (i < channel - 1) before += spacings[i]; all += spacings[i]; }
            float first = reverse ? point.Y + before : point.Y - before;
            return new global::DriverLibrary.Point3D(point.X, point.Y, point.Z, point.R) { FirstTipPos = first, LastTipPos = reverse ? first - all : first + all };
        }
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>An axis of the card by name (the group name is not used here).</summary>
        public object GetItem(string group, string name) => FindAxis(name);
        /// <summary>The channels' claw (Y) axes: the first at position, the others spaced by spacings.</summary>
        public bool MoveToTargetXOrClaw(float position, float[] spacings, int speed) => MoveAbsY(position, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>How far the channels rise for each shield stroke while coating (config).</summary>
        public float ShieldDistanceOfOnce { get; set; }
        /// <summary>Where the head stands when channel (1-based) is over point: the point with the first channel's Y, D the last channel's Y.</summary>
        public object GetActualObjectHeight(int channel, global::DriverLibrary.Point3D point, float[] spacings, bool reverse)
        {
            var at = (global::DriverLibrary.Point3D)GetTipInfoFromPos(channel, point, spacings, reverse);
            return new global::DriverLibrary.Point3D(point.X, at.FirstTipPos, point.Z, point.R) { D = at.LastTipPos };
        }
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        public global::DriverLibrary.HXAxis FirstAxis(string name) => FindAxis(name);
        /// <summary>The channel by its name (or Z axis / plunger).</summary>
        public global::DriverLibrary.HXTip GetTipByPosCond(string name) => GetTip(name);
        /// <summary>The channels' Y axes: the first at y, the others spaced by spacings.</summary>
        public bool MoveTipsSafeDirZ(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>A channel by name, else an axis of the card.</summary>
        public object GetValue(string name) => (object)GetTip(name) ?? FindAxis(name);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Where channel (1-based) stands when the first channel is at point: moved in Y by the spacings before it.</summary>
        public global::DriverLibrary.Point3D Deviation(int channel, global::DriverLibrary.Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; spacings != null && i < spacings.Length && i < channel - 1; i++) before += spacings[i];
            return new global::DriverLibrary.Point3D(point.X, reverse ? point.Y - before : point.Y + before, point.Z, point.R);
        }
        /// <summary>The channels' Y axes: the first at y, the others spaced by spans.</summary>
        public bool MoveTipsPosInSpanPos(float y, float[] spans, int speed) => MoveAbsY(y, spans, speed);
        /// <summary>The position of the named axis (a channel's Z by its name).</summary>
        public float GetAxisPosition(string name) => FindAxis(name)?.Position ?? 0f;
    }
}
