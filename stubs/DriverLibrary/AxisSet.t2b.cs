// Stand-in for the maker's DriverLibrary.AxisSet: the physical axes of an arm (the T200 machine's names).
using Newtonsoft.Json;
using System.Linq;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        /// <summary>Physical axis 0 (X) and 2 (Z) of the arm, as the axes card holds them.</summary>
        [JsonIgnore] public HXAxis Phys0 => GetAxis(X);
        [JsonIgnore] public HXAxis Phys2 => GetAxis(Z);
        /// <summary>The Mix axes: checking X/Y/Z (the arm's), the detecting Z (the tip channel) and the clean X (role CleanX).</summary>
        [JsonIgnore] public string AxisCheckingXName => X;
        [JsonIgnore] public string AxisCheckingYName => Y;
        [JsonIgnore] public string AxisCheckingZName => Z;
        [JsonIgnore] public string AxisDetectZName => ActiveTipMoundNm;
        [JsonIgnore] public string AxisCleanAcislX => RoleAxis("CleanX");
        [JsonIgnore] public string m_name => name;
        /// <summary>The arm's X, Y, Z and second Z axes.</summary>
        [JsonIgnore] public HXAxis[] Axises => new[] { X, Y, Z, Z2AxisName }.Select(GetAxis).ToArray();
        /// <summary>Dispense's B (Y-side) axis and the second Z (Zb); A is the X-side axis.</summary>
        public string B { get; set; }
        public string Zb { get; set; }
    }
}
