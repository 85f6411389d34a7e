using System.Collections.Generic;
using System.Linq;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// The channel-head steps the NucleicAcid_2 jobs call on TipsComp that take or give the engine's
    /// own types (AxisPos, HxResult).
    /// </summary>
    public static class TipsCompEngineExtensions
    {
        /// <summary>Stops the channels; the result says whether the stop was taken.</summary>
        public static HxResult Pause(this TipsComp comp)
            => new HxResult { Result = comp.StopMoveAll() ? ResultType.Success : ResultType.Fail, Information = nameof(Pause) };

        /// <summary>Moves the listed channel axes to their targets; all are checked before any moves.</summary>
        public static bool MoveTipsSpacing(this TipsComp comp, float y, List<AxisPos> positions, int speed)
            => positions.All(p => comp.CheckPosIsInRange(p.AxisName, p.Pos)) && positions.All(p => comp.MoveAxis(p.AxisName, p.Pos));
    }
}
