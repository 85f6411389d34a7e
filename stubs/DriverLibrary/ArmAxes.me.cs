// Stand-in piece for DriverLibrary.ArmAxes (Elisa): axis names of the arm's units, read from the arm's Roles in Components.json.
using System.Linq;
namespace DriverLibrary
{
    public partial class ArmAxes
    {
        private string Role(string key) => set.Roles != null && set.Roles.TryGetValue(key, out var n) ? n : null;
        /// <summary>Role "Sensors": comma-separated Z axes of the sensors.</summary>
        public string[] SensorNames => (Role("Sensors") ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        public string GripperZName => Role("GripperZ");
        public string ViewMoveName => Role("ViewMove");
        public string ViewZName => Role("ViewZ");
        public string GripperName => Role("Gripper") ?? set.Gripper;
        public string GripAxisName => Role("GripAxis");
        public string BlistXName => Role("BlistX");
        public string BlistZName => Role("BlistZ");
        public string StokeUnitName => Role("StokeUnit");
        public string StokePushName => Role("StokePush");
    }
}
