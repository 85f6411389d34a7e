// Stand-in for the maker's DriverLibrary.HXAxis: the members the tip and liquid jobs read or call.
// An axis lands at once, so its target, commanded and current positions are all its position.
using System;
using System.Threading;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>Axis number on its card (config).</summary>
        public int Id { get; set; }
        [JsonIgnore] public int AxisId => Id;
        [JsonIgnore] public float TargetPos => Position;
        [JsonIgnore] public float NowPosition => Position;
        public float GetCmdPos() => Position;
        /// <summary>False only when the config marks the axis as not fitted.</summary>
        public bool IsAvailbleInDevice { get; set; } = true;
        /// <summary>The move sensor pin reads on while the axis is out of its home position.</summary>
        [JsonIgnore] public PinState.State MoveSensorPinState => Position == 0 ? PinState.State.Off : PinState.State.On;

        public bool GoAbs(float position, float speed = 100) => MoveTo(position);
        public bool GoAbs(float position, Action done, CancellationToken token)
        {
            if (token.IsCancellationRequested || !MoveTo(position)) return false;
            done?.Invoke();
            return true;
        }
        /// <summary>A channel's XY target: the axis takes the first coordinate it is given.</summary>
        public bool GoAbs(float[] positions, Action done, CancellationToken token)
            => positions != null && positions.Length > 0 && GoAbs(positions[0], done, token);
        public bool Initial(CancellationToken token)
        {
            if (token.IsCancellationRequested || IsAlarm) return false;
            Home();
            return true;
        }
    }
}
