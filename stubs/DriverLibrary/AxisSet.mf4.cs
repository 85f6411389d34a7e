// Stand-in for the maker's DriverLibrary.AxisSet (MITAFEN members): the card numbers (Id) of the set's axes, from config.
namespace DriverLibrary
{
    public partial class AxisSet
    {
        public int[] AxisIDs { get; set; } = new int[0];
        /// <summary>Names of the pump axes of a liquid-adding arm (config "Pumps"), by pump number.</summary>
        public string[] Pumps { get; set; } = new string[0];
        /// <summary>The key of the set's gripper in its component.</summary>
        [Newtonsoft.Json.JsonIgnore] public string GripperKey => Gripper;
        public string GetX() => X;
        public string GetY() => Y;
        /// <summary>The arm's C axis (config role "CLC").</summary>
        public string GetCLC() => Roles != null && Roles.TryGetValue("CLC", out string name) ? name : null;
    }
}
