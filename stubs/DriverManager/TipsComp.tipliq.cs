// Stand-in for the maker's DriverManager.TipsComp: the channel calls of the base machine's tip and
// liquid jobs. A channel is named by its tip name or by its plunger axis (HXTip.Plunger, config);
// drawing or giving back liquid changes the channel's volume and drives its plunger axis, when it has
// one, by the same amount. Z moves check every target against the axis range before any axis moves.
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Offset of each channel ("A1", "A2", ...) from the head's reference point (config).</summary>
        public Dictionary<string, Point3D> ChannelPosOffset { get; set; } = new Dictionary<string, Point3D>();
        /// <summary>Axis names of the tip base, the plate lift and the tip sensor, when the model has them (config).</summary>
        public string TipBaseAxis { get; set; }
        public string PlateAxis { get; set; }
        public string TipSensorAxis { get; set; }

        public static explicit operator AxisSet(TipsComp comp)
            => AxesComp.CurrentInstance?.AxisSets.FirstOrDefault(s => s.Tips.Any(t => comp.GetTip(t) != null));

        public HXTip Channel(string name) => name == null ? null : GetTip(name) ?? Tips.FirstOrDefault(t => t.Plunger == name);
        public HXAxis GetAxis(string name) => FindAxis(name);
        public HXTip GetAxisById(string name) => Channel(name);

        /// <summary>
        /// Whether the named channels may go to the targets: each target inside its axis range
        /// (allSafe, else the failing indexes). The fallback lifts every channel to the highest target
        /// (the smallest Z) or stays where it is when already higher (liftSafe, liftHeights).
        /// </summary>
        public bool CheckSafeMoveZ(IEnumerable<string> names, float[] targets, out bool allSafe, out List<int> unsafeIndexes, out bool liftSafe, out float[] liftHeights)
        {
            var list = names.ToList();
            unsafeIndexes = Enumerable.Range(0, list.Count).Where(i => i >= targets.Length || !CheckPosIsInRange(list[i], targets[i])).ToList();
            allSafe = list.Count > 0 && unsafeIndexes.Count == 0;
            float top = targets.Length > 0 ? targets.Min() : 0f;
            var channelAxes = Tips.Select(t => FindAxis(t.Name)).ToList();
            liftHeights = channelAxes.Select(a => a == null ? top : Math.Min(a.Position, top)).ToArray();
            float[] heights = liftHeights;
            liftSafe = channelAxes.All(a => a != null) && channelAxes.Select((a, i) => CheckPosIsInRange(a.Name, heights[i])).All(ok => ok);
            return Connected;
        }

        public bool MoveAbsZ(IEnumerable<string> names, float[] positions, int speed = 100)
        {
            var list = names.ToList();
            if (!Connected || list.Count != positions.Length) return false;
            for (int i = 0; i < list.Count; i++)
                if (!CheckPosIsInRange(list[i], positions[i])) return false;
            for (int i = 0; i < list.Count; i++)
                if (!MoveAxis(list[i], positions[i])) return false;
            return true;
        }
        /// <summary>Every channel's Z to one height.</summary>
        public bool MoveAbsZ(float position, int speed) => MoveAbsZ(Tips.Select(t => t.Name), Tips.Select(t => position).ToArray(), speed);
        public bool MoveAbsZCurrent(float position, int speed) => MoveAbsZ(position, speed);
        public bool LiftTipByZero(int mode, int timeout, bool wait) => MoveAbsZ(0f, 100);
        public bool MoveTipBaseAbs(float position, int speed) => TipBaseAxis != null && MoveAxis(TipBaseAxis, position);
        public bool MovePlateAbs(float position, int speed) => PlateAxis != null && MoveAxis(PlateAxis, position);
        public bool MoveAbsZTipSensor(float position, int speed) => TipSensorAxis != null && MoveAxis(TipSensorAxis, position);

        /// <summary>Speed settings of the plunger: accepted for known channels.</summary>
        public bool SetVelocity(IEnumerable<string> names, float speed, float acc, float dec) => Connected && names.All(n => Channel(n) != null);
        public bool SymbolSpeedAndSpecialBigSpeed(string name, float speed, float acc, float dec) => Connected && Channel(name) != null;
        public bool MoveTip(string name, float speed, float acc, float dec) => Connected && Channel(name) != null;
        public bool SetTipSpace(string name, float speed, float acc, float dec) => Connected && Channel(name) != null;

        /// <summary>Draws into each channel (it must hold a tip with room), then drives its plunger.</summary>
        private bool Draw(IList<string> names, IList<float> volumes, int sign)
        {
            if (!Connected || names.Count > volumes.Count) return false;
            var tips = names.Select(Channel).ToList();
            for (int i = 0; i < tips.Count; i++)
            {
                var t = tips[i];
                if (t == null || !t.HasTip) return false;
                if (sign > 0 && t.MaxVolume > 0 && t.Volume + volumes[i] > t.MaxVolume) return false;
                if (t.Plunger != null && FindAxis(t.Plunger) != null && !CheckPosIsInRange(t.Plunger, FindAxis(t.Plunger).Position + sign * volumes[i])) return false;
            }
            for (int i = 0; i < tips.Count; i++)
            {
                var t = tips[i];
                t.Volume = Math.Max(0, t.Volume + sign * volumes[i]);
                if (t.Plunger != null && FindAxis(t.Plunger) != null) MoveAxisRelative(t.Plunger, sign * volumes[i]);
            }
            return true;
        }

        public bool Aspirate(ref AlarmCodeType code, string name, float volume, bool isLiquidDetect, bool isWait)
        {
            bool ok = Draw(new[] { name }, new[] { volume }, 1);
            if (!ok) code = AlarmCodeType.Warning;
            return ok;
        }
        public bool Dispense(ref AlarmCodeType code, string name, float volume, float speed, bool isWait)
        {
            bool ok = Draw(new[] { name }, new[] { volume }, -1);
            if (!ok) code = AlarmCodeType.Warning;
            return ok;
        }
        public bool Aspirate(ref AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, bool isWait)
        {
            var list = names.ToList();
            bool ok = Draw(list, volumes, 1);
            codes = list.Select(n => ok ? AlarmCodeType.None : AlarmCodeType.Warning).ToArray();
            return ok;
        }
        public bool Dispense(ref AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, float[] blowOut, bool isWait)
        {
            var list = names.ToList();
            bool ok = Draw(list, volumes, -1);
            codes = list.Select(n => ok ? AlarmCodeType.None : AlarmCodeType.Warning).ToArray();
            return ok;
        }

        /// <summary>Pressure read in each channel: the liquid it holds.</summary>
        public bool GetAirPressureValue(IEnumerable<string> names, ref float[] values)
        {
            var tips = names.Select(Channel).ToList();
            values = tips.Select(t => t?.Volume ?? 0f).ToArray();
            return Connected && tips.All(t => t != null);
        }

        /// <summary>Presses the named channels onto tips at Z: each lands there and then holds a tip.</summary>
        public bool LoadTip(IEnumerable<string> names, int mode, int retries, int pressDepth, float z) => Mount(names.ToList(), z);
        public bool LoadTip(IEnumerable<string> names, float[] heights, int mode, int pressDepth, float z) => Mount(names.ToList(), z);
        private bool Mount(List<string> names, float z)
        {
            if (!MoveAbsZ(names, names.Select(n => z).ToArray())) return false;
            if (names.Any(n => Channel(n) == null || Channel(n).HasTip)) return false;
            foreach (var n in names) Channel(n).HasTip = true;
            return true;
        }

        /// <summary>Mechanical position of channel <paramref name="channel"/> for a calibrated tool position.</summary>
        public Point3D AbsToolCaliPosToAbsToolMechPos(Point3D point, int channel)
        {
            ChannelPosOffset.TryGetValue("A" + channel, out Point3D offset);
            return new Point3D(point.X + (offset?.X ?? 0), point.Y + (offset?.Y ?? 0), point.Z + (offset?.Z ?? 0), point.R);
        }
    }
}
