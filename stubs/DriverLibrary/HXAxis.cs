// Stand-in for the maker's DriverLibrary.HXAxis: one motor axis kept in memory (position, range, state).
namespace DriverLibrary
{
    public partial class HXAxis
    {
        public string Name { get; set; }
        public string Axis => Name;
        public string AxisName => Name;
        public AxisType AxisType { get; set; }
        public float Position { get; set; }
        public float MinPos { get; set; }
        public float MaxPos { get; set; }
        public float SafePos { get; set; }
        public float HomeDist { get; set; }
        public float ToolingPosition { get; set; }
        public float OriginalPosition { get; set; }
        public bool IsHomed { get; set; }
        public bool IsAlarm { get; set; }
        public bool IsRun { get; set; }
        public bool IsGripperXAxis { get; set; }
        public bool IsGripperYAxis { get; set; }
        public bool IsGripperZAxis { get; set; }
        public bool IsGripperGrabAxis { get; set; }
        public bool IsGripperRotateAxis { get; set; }

        public float CurPos => Position;
        public float ActualPosition => Position;
        public float MaxDist => MaxPos;
        public float FsLimit => MaxPos;
        public float GetRealPos() => Position;
        public float GetCurPos() => Position;

        /// <summary>Raised with the new position after each move (the tips on this axis listen).</summary>
        public event System.Action<float> Moved;

        /// <summary>Lands at the target at once when it lies inside the configured range.</summary>
        public bool MoveTo(float position)
        {
            if (IsAlarm || position < MinPos || position > MaxPos) return false;
            Position = position;
            Moved?.Invoke(position);
            return true;
        }
        public void Home()
        {
            Position = 0;
            IsHomed = true;
        }
    }
}
