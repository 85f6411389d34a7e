// Stand-in for the maker's DriverManager.TipsComp: homing set-up of the tip channels.
using System.Linq;
using DriverLibrary;
namespace DriverManager
{
    public partial class TipsComp
    {
        public void SetRackArr() { }
        public bool HomeInit() => Connected;
        public int Id { get; set; } = 1;
        public HXTip GetTipValue(string name) => GetTip(name);
        public HXAxis GetAxisByName(HXAxis axis) => FindAxis(axis?.Name);
        /// <summary>The lowest current Z of the given channel axes.</summary>
        public float GetMinZHomePosOfGripper(System.Collections.Generic.List<HXAxis> axes) => axes.Count == 0 ? 0f : axes.Min(a => a.Position);
        /// <summary>Moves every channel to the given height.</summary>
        public bool HomeRun(float height, int speed) => MoveAbsZ(height, speed);

        /// <summary>The channel axes of the tips component are T-value axes (they may carry a magnet).</summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void MakeChannelAxes(System.Runtime.Serialization.StreamingContext context)
        {
            Axes = Axes.Select(a => a as AxisTValue ?? Newtonsoft.Json.Linq.JObject.FromObject(a).ToObject<AxisTValue>()).Cast<HXAxis>().ToList();
        }
        /// <summary>Switches the channel X drive to the arm after homing.</summary>
        public bool SwitchX() => Connected;
        /// <summary>Reads the tip sensor of the channels; the state is kept on each tip.</summary>
        public void TipDetect(string axisName) { }
        /// <summary>True when no channel holds a tip.</summary>
        public bool IsPipettorTipless() => Connected && Tips.All(t => !t.HasTip);
        /// <summary>The channel axis names of an arm.</summary>
        public string[] GetAxisNames(global::DriverLibrary.AxisSet set) => set?.Tips ?? new string[0];
        /// <summary>The Z axis the tips of the arm work at (config), and its move.</summary>
        public string WorkAxisZ { get; set; }
        public bool MoveWorkAxisZ(float position, int speed) => WorkAxisZ != null && CheckPosIsInRange(WorkAxisZ, position) && MoveAxis(WorkAxisZ, position);
        /// <summary>The axis that sets the channel pitch (config), and its move.</summary>
        public string PitchAxis { get; set; }
        public bool MovePitch(float pitch, int speed) => PitchAxis != null && CheckPosIsInRange(PitchAxis, pitch) && MoveAxis(PitchAxis, pitch);
        /// <summary>Sets the channel separation; the per-channel distances are not kept apart.</summary>
        public bool MoveSeparationDistance(float distance, float[] distances, int timeout) => MoveSeparationDistance(distance, timeout);
    }
}
