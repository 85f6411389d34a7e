using System.Collections.Generic;
using System.Threading.Tasks;
using DriverLib.Engine;

namespace LIMS
{
    /// <summary>
    /// The link to the lab information system as the NucleicAcid_2 tip jobs use it while paused: the
    /// material (tip) names sent for scanning and the pause requests are kept in the order received.
    /// </summary>
    public sealed class LIMSManage
    {
        public static LIMSManage Instance { get; } = new LIMSManage();
        public List<string> Scanned { get; } = new List<string>();
        public List<string> Pauses { get; } = new List<string>();

        public Task AsyncScanMaterialToHelix(string[] materials)
        {
            lock (Scanned) Scanned.AddRange(materials);
            return Task.CompletedTask;
        }

        /// <summary>A pause is taken when the tip pause it follows succeeded.</summary>
        public ResultType PauseOperate(string info, HxResult pause)
        {
            lock (Pauses) Pauses.Add(info);
            return pause != null && pause.Result == ResultType.Success ? ResultType.Success : ResultType.Fail;
        }
    }
}
