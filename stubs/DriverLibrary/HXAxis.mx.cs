// Stand-in for the maker's DriverLibrary.HXAxis: the lower travel limit of an axis.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        public float Lower => MinPos;
        /// <summary>Force the axis last pressed with (a grip or press sets it; 0 when idle).</summary>
        public float CurForce { get; set; }
        /// <summary>False for a channel switched off in config; the jobs skip it.</summary>
        public bool Usable { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string id => Name;
        /// <summary>Moving direction of the axis (1: opens the gripper), from config.</summary>
        public int Direction { get; set; }
        /// <summary>A channel axis that must be lifted clear before the gripper travels.</summary>
        public bool IsTransparent { get; set; }
        /// <summary>Address of the drive the axis sits on (the part of its name before the index).</summary>
        public string Ip { get; set; }
        public float SoftwareLimitNegative => MinPos;
        /// <summary>"tip" for a pipetting channel's Z axis.</summary>
        public string AxisControlType { get; set; }
        public double PosActual => Position;
        public float GetPositionWithDirection() => Position;
    }
}
