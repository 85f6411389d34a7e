// Stand-in for the maker's per-arm axis view: its conversion to the arm's AxisSet (Lite).
namespace DriverLibrary
{
    public partial class ArmAxes
    {
        /// <summary>The arm's axis set this view was taken from.</summary>
        public static implicit operator AxisSet(ArmAxes axes) => axes?.set;

        // The Elisa machine's view-mover arm: its axes by role in the arm's config (Roles).
        private string Role(string role) => set?.Roles != null && set.Roles.TryGetValue(role, out string name) ? name : null;
        public string GripperName => Role("Gripper") ?? set?.Gripper;
        public string GripAxisName => Role("GripAxis");
        public string GripperZName => Role("GripperZ");
        public string ViewMoveName => Role("ViewMove");
        public string ViewZName => Role("ViewZ");
        public string BlistXName => Role("BlistX");
        public string BlistZName => Role("BlistZ");
        public string StokeUnitName => Role("StokeUnit");
        public string StokePushName => Role("StokePush");
        public string[] SensorNames => set?.Tips ?? new string[0];
    }
}
