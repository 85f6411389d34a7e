// Stand-in for the maker's DriverManager.TipsComp: homing set-up of the tip channels.
namespace DriverManager
{
    public partial class TipsComp
    {
        public void SetRackArr() { }
        public bool HomeInit() => Connected;
        /// <summary>The Z axis the tips of the arm work at (config), and its move.</summary>
        public string WorkAxisZ { get; set; }
        public bool MoveWorkAxisZ(float position, int speed) => WorkAxisZ != null && CheckPosIsInRange(WorkAxisZ, position) && MoveAxis(WorkAxisZ, position);
        /// <summary>Sets the channel separation; the per-channel distances are not kept apart.</summary>
        public bool MoveSeparationDistance(float distance, float[] distances, int timeout) => MoveSeparationDistance(distance, timeout);
    }
}
