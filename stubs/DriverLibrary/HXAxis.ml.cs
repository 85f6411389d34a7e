// Stand-in for the maker's DriverLibrary.HXAxis: the Lite and Lite200 machines' axis settings and readings.
using System;
using Newtonsoft.Json;

namespace DriverLibrary
{
    // The Lite machine's view of an axis: its mode (WELL_X, WELL_Z, TIP_Z...), slot and limits come from
    // config; positions are the simulated position.
    public partial class HXAxis
    {
        public string Mode { get; set; }
        public int SlotId { get; set; }
        /// <summary>Lowest Z the level sensor may drive to.</summary>
        public float VoltageLimit { get; set; }
        public float Speed { get; set; } = 100;
        [JsonIgnore] public string NodeName => Name;
        [JsonIgnore] public float OriginalPos => OriginalPosition;
        [JsonIgnore] public float CurPostion => Position;
        [JsonIgnore] public HXAxis HXDevice => this;

        public float GetPosition() => Position;
        [JsonIgnore] public float AbsPos => Position;
        [JsonIgnore] public float CurCmdPosition => Position;
        /// <summary>Speed the axis is moving at: zero once a move has landed.</summary>
        [JsonIgnore] public float Velocity => IsRun ? Speed : 0f;
        /// <summary>The gripper's span (opening) axis.</summary>
        public bool IsSpan { get; set; }
        /// <summary>Highest position the axis may be sent to in normal work.</summary>
        public float SafeMaxPos { get; set; }
        public float GetSpeed() => Speed;
        public void ResetAxisAlarm() => IsAlarm = false;

        /// <summary>Moves to the position when it is inside the axis's range.</summary>
        public bool MoveToPositionAndWaitArrive(float position, float speed) => MoveTo(position);
    }
}
