// Stand-in for the maker's DriverManager.TipsComp: the pipetting channels (tip Z axes, tips, liquid),
// simulated in memory from config/<ModelType>/Components.json.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp : global::DriverLibrary.ComponentBase
    {
        public static TipsComp CurrentInstance { get; set; }

        public List<HXTip> Tips { get; set; } = new List<HXTip>();
        public MachineMode Mode { get; private set; }
        public float SeparationDistance { get; private set; }
        public bool LaserOn { get; private set; }

        public new HXTip this[string name] => GetTip(name);
        /// <summary>A channel by its name, its Z axis or its plunger.</summary>
        public HXTip GetTip(string name) => Tips.FirstOrDefault(t => t.Name == name) ?? Tips.FirstOrDefault(t => name != null && (t.ZAxis == name || t.Plunger == name));
        public HXTip GetTipByType(string type) => Tips.FirstOrDefault(t => t.TipType.ToString() == type);
        public HXAxis GetAxisByType(string type) => FindAxis(type);

        /// <summary>True when every named channel is known and its tip presence equals state; the others are listed.</summary>
        public bool CheckTipMound(IEnumerable<string> names, bool state, out bool isAll, out List<string> others)
        {
            var list = (names ?? Enumerable.Empty<string>()).ToList();
            others = list.Where(n => GetTip(n) == null || GetTip(n).HasTip != state).ToList();
            isAll = others.Count == 0;
            return Connected && list.All(n => GetTip(n) != null);
        }
        public bool CheckTipMound(IEnumerable<string> names, bool state, out bool isAll) => CheckTipMound(names, state, out isAll, out _);
        public bool CheckTipMound(string name, bool state, out bool isAll) => CheckTipMound(new[] { name }, state, out isAll, out _);
        /// <summary>One mounted flag per named channel.</summary>
        public bool CheckTipMound(IEnumerable<string> names, out bool[] isExist)
        {
            var list = (names ?? Enumerable.Empty<string>()).ToList();
            isExist = list.Select(n => GetTip(n)?.HasTip ?? false).ToArray();
            return Connected && list.All(n => GetTip(n) != null);
        }

        public bool DropTip() => DropTip(Tips.Select(t => t.Name));
        public bool DropTip(IEnumerable<string> names)
        {
            if (!Connected || names == null || names.Any(n => GetTip(n) == null)) return false;
            foreach (var n in names) { var t = GetTip(n); t.HasTip = false; t.Volume = 0; }
            return true;
        }
        public bool TipResetAll() { foreach (var t in Tips) t.Position = 0; return Connected; }
        public bool HomeMove(IEnumerable<string> names) => HomeAxes(names);
        public bool HomeZ(IEnumerable<string> names) => HomeAxes(names);
        public bool SetMachineMode(MachineMode mode) { Mode = mode; return Connected; }
        public bool MoveAbsZ(string name, float position, int speed) => MoveAxis(name, position);
        /// <summary>Runs the ejector of the channel with that name (or Z axis or plunger): its tip drops.</summary>
        public bool CurTipPtp(string name)
        {
            var tip = GetTip(name);
            if (!Connected || tip == null) return false;
            tip.HasTip = false;
            tip.Volume = 0;
            return true;
        }
        public bool ActivateHighAccuracyLaser(string name) { LaserOn = FindAxis(name) != null; return LaserOn; }
        public Point3D GetCorrectedChannelPos(int channel, Point3D point, float tipLength) => new Point3D(point.X, point.Y, point.Z - tipLength);
        public bool MoveSeparationDistance(float distance, int timeout) { SeparationDistance = distance; return Connected; }
        public bool HomeSeparationDistance() { SeparationDistance = 0; return Connected; }
        public bool Stop() => StopMoveAll();
        public bool StopGroupMove() => StopMoveAll();
        public bool SetVelocity(string name, float a1, float a2, float a3) => FindAxis(name) != null;

        /// <summary>Draws volume into each named channel that holds a tip, up to its maximum.</summary>
        public bool Aspirate(out string message, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, bool isWait)
        {
            message = string.Empty;
            var list = names.ToList();
            for (int i = 0; i < list.Count; i++)
            {
                var t = GetTip(list[i]);
                if (t == null || !t.HasTip || (t.MaxVolume > 0 && t.Volume + volumes[i] > t.MaxVolume)) { message = list[i]; return false; }
            }
            for (int i = 0; i < list.Count; i++) GetTip(list[i]).Volume += volumes[i];
            return true;
        }
        /// <summary>Gives back volume (a negative value draws air back in) from each named channel.</summary>
        public bool Dispense(out string message, IEnumerable<string> names, float[] volumes, float[] speeds, bool isWait)
        {
            message = string.Empty;
            var list = names.ToList();
            for (int i = 0; i < list.Count; i++)
            {
                var t = GetTip(list[i]);
                if (t == null || !t.HasTip) { message = list[i]; return false; }
                t.Volume = System.Math.Max(0, t.Volume - volumes[i]);
            }
            return true;
        }
    }
}
