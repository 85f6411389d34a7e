// Stand-in for the maker's DriverLibrary.AxisSet: the Lite and Lite200 arms' axis roles, read from config.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    // Axis names of the Lite machine's arm: each is the arm's axis of that role in config (Roles).
    public partial class AxisSet
    {
        private string LiteRole(string role) => Roles != null && Roles.TryGetValue(role, out string name) ? name : null;
        private void SetLiteRole(string role, string name) { (Roles ?? (Roles = new Dictionary<string, string>()))[role] = name; }

        /// <summary>"well" for a well-pipetting arm, otherwise the tip arm.</summary>
        public string Type { get; set; }
        [JsonIgnore] public string PipeLine { get => LiteRole("PipeLine") ?? Z; set => SetLiteRole("PipeLine", value); }
        [JsonIgnore] public string MainAxisName { get => LiteRole("Main") ?? Z; set => SetLiteRole("Main", value); }
        [JsonIgnore] public string TAxisName { get => LiteRole("T"); set => SetLiteRole("T", value); }
        [JsonIgnore] public string ContinuousVariationAxisName { get => LiteRole("ContinuousVariation"); set => SetLiteRole("ContinuousVariation", value); }
        [JsonIgnore] public string VariableRatioXName { get => LiteRole("VariableRatioX") ?? X; set => SetLiteRole("VariableRatioX", value); }
        [JsonIgnore] public string VariableRatioYName { get => LiteRole("VariableRatioY") ?? Y; set => SetLiteRole("VariableRatioY", value); }
        [JsonIgnore] public string SXAxis { get => LiteRole("SX"); set => SetLiteRole("SX", value); }
        [JsonIgnore] public string SYAxis { get => LiteRole("SY"); set => SetLiteRole("SY", value); }
        [JsonIgnore] public string SZAxis { get => LiteRole("SZ"); set => SetLiteRole("SZ", value); }

        // The Lite200 machine's arm: its tip, plunger (P), rotation (R) and second/third Z axes.
        [JsonIgnore] public string Tip_AxisName { get => LiteRole("Tip") ?? Tips.FirstOrDefault(); set => SetLiteRole("Tip", value); }
        [JsonIgnore] public string Axis_P { get => LiteRole("P"); set => SetLiteRole("P", value); }
        [JsonIgnore] public string R1AxisName { get => LiteRole("R1"); set => SetLiteRole("R1", value); }
        [JsonIgnore] public string Axis_R { get => LiteRole("R"); set => SetLiteRole("R", value); }
        [JsonIgnore] public string ZAxisName2 { get => LiteRole("Z2") ?? Z; set => SetLiteRole("Z2", value); }
        [JsonIgnore] public string ZAxisName3 { get => LiteRole("Z3") ?? Z; set => SetLiteRole("Z3", value); }
        /// <summary>Robot brand names an arm's settings carry (Lite200 GetAxisSet).</summary>
        public string BigKawasaki { get; set; }
        public string Denso { get; set; }
        public string Epson { get; set; }
        public string Yamaha { get; set; }
    }
}
