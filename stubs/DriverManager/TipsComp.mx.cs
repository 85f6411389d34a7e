// Stand-in for the maker's DriverManager.TipsComp: homing set-up of the tip channels.
namespace DriverManager
{
    public partial class TipsComp
    {
        public void SetRackArr() { }
        public bool HomeInit() => Connected;
        /// <summary>Sets the channel separation; the per-channel distances are not kept apart.</summary>
        public bool MoveSeparationDistance(float distance, float[] distances, int timeout) => MoveSeparationDistance(distance, timeout);
    }
}
