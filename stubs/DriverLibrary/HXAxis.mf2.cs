// Stand-in for the maker's DriverLibrary.HXAxis: what the MITAFEN Aspirate's interface search reads
// (speed table, the detection switch, move-done state).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>Speed table of the axis by speed step (config "ConstInfo": {"Speeds": [...]}).</summary>
        public HXAxisConstInfo ConstInfo { get; set; } = new HXAxisConstInfo();
        [JsonIgnore] public bool LLIEnabled { get; private set; }
        public bool EnableLLI(bool enable) { LLIEnabled = enable; return true; }
        /// <summary>Moves land at once: done unless the axis is in alarm.</summary>
        public bool IsMoveDone() => !IsAlarm;
    }

    public partial class HXAxisConstInfo
    {
        public float[] Speeds { get; set; } = new float[0];
    }
}
