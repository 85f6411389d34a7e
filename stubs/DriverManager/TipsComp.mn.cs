// Stand-in for the maker's DriverManager.TipsComp: the members the NucleicAcid_1/NucleicAcid_2/mRNA
// machines call; they act on the simulated channels (tip held, plunger position, liquid).
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>All channels (Count and Length both give their number).</summary>
        public TipList TipsAll => new TipList(Tips);
        public void EnableMotor() { }
        public bool Home(string name) => HomeAxes(new[] { name });
        public bool HomeMove(string name) => HomeAxes(new[] { name });
        public bool DropTip(string name) => DropTip(new[] { name });

        /// <summary>Puts a tip on the named channel; fails for an unknown channel or one that holds a tip.</summary>
        public bool MountTip(string name)
        {
            var t = GetTip(name);
            if (t == null || !Connected || t.HasTip) return false;
            t.HasTip = true;
            return true;
        }
        public bool UnloadTips(string name) => DropTip(new[] { name });

        /// <summary>Drives the channel's plunger to a position; needs a known channel.</summary>
        public bool Re_WavePlate_MoveToPos(string name, float position, float speed, float acc)
        {
            var t = GetTip(name);
            if (t == null || !Connected) return false;
            t.Position = position;
            return true;
        }
        public bool AutoMatchTipPos(string name, float position, int speed, int acc) => Re_WavePlate_MoveToPos(name, position, speed, acc);
        /// <summary>Drives the channel's Z axis to the liquid height.</summary>
        public bool MoveTipsToLiquidLevel(string name, float height, float collision, float safeHeight) => MoveAxis(name, height);
        /// <summary>Liquid detection needs a channel that holds a tip.</summary>
        public bool DetectLiquidLevel(string name, bool detect, float speed, float distance, int detector)
        {
            var t = GetTip(name);
            return t != null && Connected && (!detect || t.HasTip);
        }
        public bool SetMeniscusDetectParam(string name, int sensitivity, float distance, float speed, float acc, int delay, int mode) => Connected && GetTip(name) != null;
        // ---- the multi-channel head (NucleicAcid_2 / mRNA): channel Y axes, channel Z axes, spacing ----
        /// <summary>The channels' Y and Z axes, in channel order (config).</summary>
        public List<string> TipYAxisNames { get; set; } = new List<string>();
        public List<string> TipZAxisNames { get; set; } = new List<string>();
        public List<HXAxis> TipsX => TipYAxisNames.Select(FindAxis).Where(a => a != null).ToList();
        public List<HXAxis> TipsZ => TipZAxisNames.Select(FindAxis).Where(a => a != null).ToList();
        /// <summary>Spacing between neighbouring channels, as last set.</summary>
        public TipHead tips { get; } = new TipHead();
        public HXAxis Find(string name) => FindAxis(name);
        /// <summary>Aspirate and dispense speeds of the named channels, as last set.</summary>
        public Dictionary<string, float[]> ChannelSpeeds { get; } = new Dictionary<string, float[]>();
        public bool SetVelocity(IEnumerable<string> names, float aspirateSpeed, float aspirateAcc, float aspirateDec, float dispenseSpeed, float dispenseAcc, float dispenseDec)
        {
            var list = names.ToList();
            if (!Connected || list.Any(n => GetTip(n) == null)) return false;
            foreach (var n in list) ChannelSpeeds[n] = new[] { aspirateSpeed, dispenseSpeed };
            return true;
        }
        public bool MoveTipsSpacing(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbsZ(float z, float[] offsets, int speed) => MoveTipAbsZ(z, offsets, speed);
        /// <summary>The Z axes of the given channels (1-based) go to z.</summary>
        public bool MoveAbsZ(float z, int[] channels, int speed)
        {
            var axes = channels.Select(c => c >= 1 && c <= TipZAxisNames.Count ? TipZAxisNames[c - 1] : null).ToList();
            return axes.All(a => a != null && CheckPosIsInRange(a, z)) && axes.All(a => MoveAxis(a, z));
        }
        public bool MoveAbsZ(IEnumerable<string> names, float[] positions, float speed) => MoveAbsZ(names, positions, (int)speed);
        public Point3D GetCorrectedChannelPos(int channel, Point3D first, float[] spacings, bool reverse) => GetTipPoint(channel, first, spacings, reverse);
        public HXAxis GetAxisWithName(string name) => FindAxis(name);
        public HXAxis GetTipAxisByName(string name) => FindAxis(name);
        public HXAxis GetTiplth(string name) => FindAxis(name);
        public float CurrPos(HXAxis axis) => axis.Position;
        public bool HomeY() => HomeAxes(TipYAxisNames);
        public bool ClearTipInstallPlace() { foreach (var t in Tips) t.HostAxisPlace = 0; return Connected; }
        public void UpdateStatus() { }

        /// <summary>Channel i stands at y plus the spacings before it; all targets are checked before any axis moves.</summary>
        public bool MoveAbsY(float y, float[] spacings, int speed) => MoveChannels(TipYAxisNames, y, spacings, true);
        public bool MoveY(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveTipsAbs(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool SetDistancesBetweenTips(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool SetTips(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbsLth(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbsZRowSpacing(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        /// <summary>Each channel Z goes to z plus its own offset.</summary>
        public bool MoveTipAbsZ(float z, float[] offsets, int speed) => MoveChannels(TipZAxisNames, z, offsets, false);

        private bool MoveChannels(List<string> axes, float first, float[] values, bool cumulative)
        {
            var targets = new float[axes.Count];
            float at = first;
            for (int i = 0; i < axes.Count; i++)
            {
                if (i > 0 && cumulative) at += values != null && values.Length >= i ? values[i - 1] : 0f;
                targets[i] = cumulative ? at : first + (values != null && values.Length > i ? values[i] : 0f);
                if (!CheckPosIsInRange(axes[i], targets[i])) return false;
            }
            for (int i = 0; i < axes.Count; i++) if (!MoveAxis(axes[i], targets[i])) return false;
            if (cumulative && values != null) tips.SeparationDistance = values.ToArray();
            return true;
        }

        /// <summary>The point of a channel (1-based): the first channel's point moved by the spacings before it in Y.</summary>
        public Point3D GetTipPoint(int channel, Point3D first, float[] spacings, bool reverse)
        {
            float dy = 0f;
            for (int i = 0; i < channel - 1 && spacings != null && i < spacings.Length; i++) dy += spacings[i];
            return new Point3D(first.X, first.Y + (reverse ? -dy : dy), first.Z, first.R);
        }
        public Point3D GetTipPos(int channel, Point3D first, float[] spacings, bool reverse) => GetTipPoint(channel, first, spacings, reverse);
        public Point3D CalcTipPosition(int channel, Point3D first, float[] spacings, bool reverse) => GetTipPoint(channel, first, spacings, reverse);
        public Point3D GetValueByTips(int channel, Point3D first, float[] spacings, bool reverse) => GetTipPoint(channel, first, spacings, reverse);
        public Point3D GetValueByTips(int channel, Point3D first, int surfaceType) => GetTipPoint(channel, first, tips.SeparationDistance, false);

        /// <summary>Liquid detection per channel: a channel without a tip reports a failure code.</summary>
        public bool SOPALiqDet(out AlarmCodeType[] codes, IEnumerable<string> names, float speed, float threshold, float[] startZ, float[] endZ,
            bool smallVolume, int volume, object liquidParam, bool largeVolume, object extra)
        {
            var list = names.ToList();
            codes = list.Select(n => GetTip(n)?.HasTip == true ? AlarmCodeType.None : AlarmCodeType.LiquidDetectFailed).ToArray();
            return Connected && codes.All(c => c == AlarmCodeType.None);
        }
        public bool SetAspirateCheckParam(IEnumerable<string> names, bool checkX, bool checkY, bool checkOffset, float[] x, float[] y, float[] offset) => Connected && names.All(n => GetTip(n) != null);
        public bool SetDispenseCheckParam(IEnumerable<string> names, bool checkDispense, bool checkBubble, float[] bubbleLevels, float[] clotLevels) => Connected && names.All(n => GetTip(n) != null);
        public bool SetDispenseCheckParam(string name, bool checkEmpty, bool checkBlock, int emptyThreshold, int blockThreshold) => Connected && GetTip(name) != null;
    }
}

namespace DriverManager
{
    /// <summary>The channels of a TipsComp as a list whose number is also read as Length or as the list itself.</summary>
    public partial class TipList : List<HXTip>
    {
        public TipList(IEnumerable<HXTip> tips) : base(tips) { }
        public int Length => Count;
        /// <summary>Read as a number, the list gives how many channels there are.</summary>
        public static implicit operator int(TipList list) => list.Count;
    }

    /// <summary>The spacing between neighbouring channels of the head.</summary>
    public partial class TipHead
    {
        public float[] SeparationDistance { get; set; } = new float[0];
    }

}
