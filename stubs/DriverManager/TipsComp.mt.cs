// Stand-in for the maker's DriverManager.TipsComp: the tip-head members MachineSH calls, in memory.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Tip pitch along X and Y in mm, from config.</summary>
        public float TipSpacingX { get; set; }
        public float TipSpacingY { get; set; }
        /// <summary>Current channel spacing (span) and stripping-plate step, in mm.</summary>
        public float Spacing { get; private set; }
        public float Step { get; private set; }
        public float TipContainerZ { get; private set; }
        public bool LiquidMonitorOn { get; private set; }
        public object LastInterrupt { get; private set; }

        public HXAxis FindByName(string name) => FindAxis(name);
        public HXTip GetTipByZName(string zName) => GetTip(zName);
        public string[] GetTipNameByAxisTipNames(string zName) => Tips.Where(t => t.Name == zName).Select(t => t.Name).ToArray();
        public bool IfTipHasChip(string name) => GetTip(name)?.HasTip ?? false;
        /// <summary>Where a tip sits when the head is at the given point: shifted by the tip's configured offset.</summary>
        public Point3D GetTipPosition(string name, Point3D point)
        {
            var tip = GetTip(name);
            return new Point3D(point.X + (tip?.OffsetX ?? 0f), point.Y + (tip?.OffsetY ?? 0f), point.Z, 0f);
        }
        public bool MoveSpacing(float spacing, int speed) { if (!Connected || spacing < 0) return false; Spacing = spacing; return true; }
        public bool MoveSpan(float span, int speed) => MoveSpacing(span, speed);
        public bool MoveStep(float step, int speed) { if (!Connected || step < 0) return false; Step = step; return true; }
        public bool MoveTipContainerZ(float z, int speed) { if (!Connected || z < 0) return false; TipContainerZ = z; return true; }
        public void ResponseInterruptCommand(object command) { LastInterrupt = command; }
        public bool StartupLiquidMonitor(IEnumerable<string> names) { LiquidMonitorOn = Connected && names != null && names.All(n => GetTip(n) != null); return LiquidMonitorOn; }
        /// <summary>Moves every tip Z axis to one height; nothing moves when a tip axis would leave its range.</summary>
        public bool MoveAbsZ(float position)
        {
            var names = Tips.Select(t => t.Name).Where(n => FindAxis(n) != null).ToList();
            return MoveAbsZ(names, names.Select(n => position).ToArray());
        }
        public bool Aspirate(out AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isAsyncReturn = false, bool isWaitCapaFeedback = true, bool isShareTravelProcess = false, bool isEnabledPlunger = true)
        {
            codes = new AlarmCodeType[0];
            return Aspirate(ref codes, names, volumes, false, !isAsyncReturn);
        }
        public bool Dispense(out AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, float[] blowOut, bool isWait = true, bool isAsyncReturn = false)
        {
            codes = new AlarmCodeType[0];
            return Dispense(ref codes, names, volumes, blowOut, isWait && !isAsyncReturn);
        }
    }
}
