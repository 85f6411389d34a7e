// Stand-in for the maker's DriverManager.TipsComp: the pipetting channels (tip Z axes, tips, liquid),
// simulated in memory from config/<ModelType>/Components.json.
using DriverLibrary;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;

namespace DriverManager
{
    public partial class TipsComp : global::DriverLibrary.ComponentBase
    {
        public static TipsComp CurrentInstance { get; set; }

        public List<HXTip> Tips { get; set; } = new List<HXTip>();
        public MachineMode Mode { get; private set; }
        public float SeparationDistance { get; private set; }
        public bool LaserOn { get; private set; }

        /// <summary>A channel by name; an axis of the card that is no channel (the span axis) is read as one at its position.</summary>
        public new HXTip this[string name] => GetTip(name) ?? (FindAxis(name) is HXAxis axis ? new HXTip { Name = name, Position = axis.Position } : null);
        /// <summary>A channel by its name, its Z axis, its plunger or its number (TipId), else the channel of the arm whose X, Y or Z axis that is.</summary>
        public HXTip GetTip(string name) => ChannelNamed(name) ?? ChannelNamed(Axes_?.AxisSets.FirstOrDefault(s => name != null && new[] { s.X, s.Y, s.Z }.Contains(name))?.Tips.FirstOrDefault());
        private HXTip ChannelNamed(string name) => Tips.FirstOrDefault(t => t.Name == name) ?? Tips.FirstOrDefault(t => name != null && (t.ZAxis == name || t.Plunger == name || t.TipId > 0 && t.TipId.ToString() == name));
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
        /// <summary>Gives back volume (a negative value draws air back in) from each named channel, no more than it holds.</summary>
        public bool Dispense(out string message, IEnumerable<string> names, float[] volumes, float[] speeds, bool isWait)
        {
            message = string.Empty;
            var list = names.ToList();
            for (int i = 0; i < list.Count; i++)
            {
                var t = GetTip(list[i]);
                if (t == null || !t.HasTip || volumes[i] > t.Volume + Resolution) { message = list[i]; return false; }
            }
            for (int i = 0; i < list.Count; i++) GetTip(list[i]).Volume = System.Math.Max(0, GetTip(list[i]).Volume - volumes[i]);
            return true;
        }
        /// <summary>The least volume a channel tells apart: a give-back within it of what the channel holds empties it.</summary>
        private const float Resolution = 0.001f;
    

        /// <summary>The axis MoveAbsX drives (config).</summary>
        public string SpanAxisName { get; set; }

        public HXAxis Tip(string name) => FindAxis(name);
        /// <summary>Where the channel stands: arm 1's X and Y with the channel's Z; T is the channel's axis travel.</summary>
        public TipPosition GetCurrentPosition(string name)
        {
            AxisSet arm = AxesComp.CurrentInstance?.GetAxisSet(1);
            float z = FindAxis(name)?.Position ?? 0f;
            return new TipPosition { X = arm?.GetAxis(arm.X)?.Position ?? 0f, Y = arm?.GetAxis(arm.Y)?.Position ?? 0f, Z = z, T = z };
        }
        /// <summary>Deck points are given in the first channel's frame, the frame the channels share here.</summary>
        public object TransformCoordinates(int channel, Point3D point) => new Point3D(point.X, point.Y, point.Z, point.R);
        public Point3D GetCulturePlateWorkPos(int channel, Point3D point, float safeZ) => new Point3D(point.X, point.Y, point.Z, point.R);
        public Point3D GetAntiInterferenceSafetyPoint(int channel, Point3D point, float baseHeight) => new Point3D(point.X, point.Y, point.Z, point.R);
        /// <summary>Every tip axis goes to the height; none moves when one target is out of range.</summary>
        public bool MovePointZ(float height, int speed) => Connected && Axes.All(a => CheckPosIsInRange(a.Name, height)) && Axes.All(a => MoveAxis(a.Name, height));
        public bool StepDestToTipBasePos(float height, int speed) => MovePointZ(height, speed);
        public bool MoveAbsX(float position, int speed) => SpanAxisName != null && MoveAxis(SpanAxisName, position);
        public HXAxis GetHXTip(string name) => FindAxis(name);
        public bool MoveAbsTip(string name, float position, int speed) => MoveAxis(name, position);
        /// <summary>A single tip given with a list of targets goes to the first one.</summary>
        public bool MoveAbsZ(string name, float[] positions, int speed) => positions.Length > 0 && MoveAxis(name, positions[0]);
    

        /// <summary>Opens the channel's tip holder: the channel must exist.</summary>
        public bool OpenTipLeftAxles(string name) => Connected && GetTip(name) != null;
        /// <summary>The liquid volume last set for each channel's well (kept for liquid following).</summary>
        [JsonIgnore] public System.Collections.Generic.Dictionary<string, float> CurLiquidVolumes { get; } = new System.Collections.Generic.Dictionary<string, float>();
        public bool SetCurLiquidVolume(string name, float volume, float a, float b)
        {
            if (!Connected || GetTip(name) == null) return false;
            CurLiquidVolumes[name] = volume;
            return true;
        }
        [JsonIgnore] public AxesComp AxesComp => new AxesComp { Name = Name, Connected = Connected, Axes = Axes };
            /// <summary>The highest liquid level on the named channel's plate: the level last set for it, else 0.</summary>
        public float GetHihtestLiquidLevelInMicroPlates(string name) => CurLiquidVolumes.TryGetValue(name, out float v) ? v : 0f;
    

        private int liteArmId = 1;
        private readonly HashSet<int> loadedTipBoxes = new HashSet<int>();

        /// <summary>Slots whose tip box is loaded.</summary>
        public IReadOnlyCollection<int> LoadedTipBoxes => loadedTipBoxes;
        /// <summary>External vessel the tip was last sent to.</summary>
        public int CurrentVessel { get; private set; }
        /// <summary>Survey files run so far, with their labels.</summary>
        public List<string> Surveys { get; } = new List<string>();

        private AxesComp Axes_ => AxesComp.CurrentInstance;
        private HXTip LiteTip()
        {
            var set = GetArmAxisById(liteArmId);
            return (set != null ? GetTip(set.Tips.FirstOrDefault()) : null) ?? Tips.FirstOrDefault();
        }
        private HXTip MountedTip()
        {
            var tip = LiteTip();
            if (tip == null || !tip.HasTip) throw new InvalidOperationException("NoTip arm" + liteArmId);
            return tip;
        }
        private void Draw(double volume)
        {
            var tip = MountedTip();
            if (tip.MaxVolume > 0 && tip.Volume + volume > tip.MaxVolume) throw new InvalidOperationException("TipOverflow " + tip.Name);
            tip.Volume += (float)volume;
        }
        private void Give(double volume, bool refuseBeyondHeld = true)
        {
            var tip = MountedTip();
            if (refuseBeyondHeld && volume > tip.Volume + Resolution) throw new InvalidOperationException("TipUnderflow " + tip.Name);
            tip.Volume = Math.Max(0, tip.Volume - (float)volume);
        }
        private bool MoveZ(string axis, float position)
        {
            if (Axes_ == null || !Axes_.MoveAxis(axis, position)) throw new InvalidOperationException($"MoveFail {axis} {position}");
            return true;
        }

        public AxisSet GetArmAxisById(int armId) => Axes_?.GetAxisSet(armId);

        /// <summary>Selects the arm and raises its well Z to zero.</summary>
        public bool StartMoveToWellzZero(int armId)
        {
            liteArmId = armId;
            var set = GetArmAxisById(armId);
            return set == null || MoveZ(set.PipeLine, 0f);
        }

        public bool UnloadTip(string name) { var tip = GetTip(name) ?? LiteTip(); if (tip == null) return false; tip.HasTip = false; tip.Volume = 0; return true; }
        private readonly HashSet<string> armedTips = new HashSet<string>();
        /// <summary>Arms an empty channel for pick-up: its arm's next downward Z move presses a tip on.</summary>
        public bool SetTipMoundPos(string name)
        {
            var tip = GetTip(name);
            if (tip == null || tip.HasTip || !Connected) return false;
            armedTips.Add(name);
            return true;
        }
        /// <summary>Called when an arm's Z axis moves: an armed channel on that arm takes a tip when Z goes down.</summary>
        public void OnArmZMoved(string zAxis, float from, float to)
        {
            var set = Axes_?.AxisSets.FirstOrDefault(a => a.Z == zAxis);
            var tip = set == null ? null : GetTip(set.Tips.FirstOrDefault());
            if (tip != null && to > from && armedTips.Remove(tip.Name)) { tip.HasTip = true; tip.Volume = 0; }
        }

        public bool AspirateEx(float distance, string compensation, string liquidVolume, int timeout) { Draw(distance); return true; }
        public bool AspirateEx_Merge(float distance, float position, double speed, int timeout) { Draw(distance); return true; }
        public bool DispenseEx(double distance, string compensation, float remain, double speed, int delay) { Give(distance); return true; }
        public bool Dispense(float distance, float speed, int delay) { Give(distance); return true; }
        public bool Dispense(ref AlarmCodeType code, string name, float volume, float speed) => Dispense(ref code, name, volume, speed, true);
        public bool DispenseTipKnockWall(float distance, float speed, int delay) { Give(distance); return true; }
        public bool SingelAspirate(float volume, float speed) { Draw(volume); return true; }
        public bool SingelDispense(float volume, float speed, bool wait = true) { Give(volume, false); return true; }
        public bool DispensePosZero() { var tip = MountedTip(); tip.Volume = 0; tip.Position = 0; return true; }
        public bool AspiratePos(float position) { MountedTip().Position = position; return true; }
        public bool AspiratePosZero() { MountedTip().Position = 0; return true; }
        public bool MixAIarByMoveToZ(float airPosition, bool wait) { MountedTip().Position = airPosition; return true; }

        public bool MoveToWellzAspirateMix(float z, int positionValue, float speed, float y, float x, string xAxisName, string zAxisName)
        {
            var set = GetArmAxisById(liteArmId);
            if (set != null && (Axes_ == null || !Axes_.MoveAxis(set.Y, y) || !Axes_.MoveAxis(xAxisName, x))) throw new InvalidOperationException("MoveFail XY");
            return MoveZ(zAxisName, z);
        }
        public bool MoveToWellzDispenseMix(float z, int positionValue, float speed) => MoveZ(GetArmAxisById(liteArmId)?.PipeLine, z);
        public bool MoveToWellzSpit(float z, int positionValue, float speed) => MoveZ(GetArmAxisById(liteArmId)?.PipeLine, z);
        public bool MoveToWellzDispenseQuick() => MoveZ(GetArmAxisById(liteArmId)?.PipeLine, 0f);
        public bool MoveToExternalVessel(int vesselId, bool wait = true, string surveyFile = null) { CurrentVessel = vesselId; return Connected; }
        public bool PCHeightSurvey(string xAxisName, string file, int timeout, string label) { Surveys.Add(label + ":" + file); return Connected; }
        public bool PositionConsistencyVerification() => Axes_ != null && Axes_.Axes.All(a => !a.IsAlarm);
        public bool SetSpeed(string name, float speed, float acc, float dec) => FindAxis(name) != null || (Axes_?.FindAxis(name) != null);
        public bool CameraSnapLight(string xAxisName, float z, float x, float y) => Connected;

        /// <summary>Loads the tip box of a slot; a slot already loaded refuses.</summary>
        public bool TipBlineLoad(int slotId, string tipZAxis)
        {
            if (!loadedTipBoxes.Add(slotId)) throw new InvalidOperationException("TipBoxAlreadyLoaded slot" + slotId);
            return true;
        }
        public bool TipBlineLoadByInput(int slotId, string tipZAxis, int input) => TipBlineLoad(slotId, tipZAxis);
        /// <summary>Unloads the tip box of a slot; an empty slot refuses.</summary>
        public bool TipBlineUnLoad(int slotId, string tipZAxis)
        {
            if (!loadedTipBoxes.Remove(slotId)) throw new InvalidOperationException("NoTipBox slot" + slotId);
            return true;
        }
        public bool TipBlineUnLoadByInput(int slotId, string tipZAxis, int input) => TipBlineUnLoad(slotId, tipZAxis);
            // The Lite200 machine's tip calls: the named channel's settings are kept, moves check range.
        public Dictionary<string, float[]> ChannelSettings { get; } = new Dictionary<string, float[]>();
        private bool Keep(string name, params float[] values) { if (GetTip(name) == null && FindAxis(name) == null && Axes_?.FindAxis(name) == null) return false; ChannelSettings[name] = values; return true; }
        public bool SetTipSpeed(string name, float speed, float acc, float dec) => Keep(name, speed, acc, dec);
        public bool SetTH(string name, float threshold, float a, float b) => Keep(name, threshold, a, b);
        public bool SetLLD(string name, float commonStep, float complexStep, float maxOffsetZ) => Keep(name, commonStep, complexStep, maxOffsetZ);
        public bool SetLiqDetectParam(string name, float speed, float threshold, float depth, float sensitivity, float followSpeed, float timeout) => Keep(name, speed, threshold, depth, sensitivity, followSpeed, timeout);
        public bool SetAspirateCheckParam(string name, bool check, bool checkEmpty, bool checkBlock, int emptyThreshold, int blockThreshold, int foamThreshold) => Keep(name, emptyThreshold, blockThreshold, foamThreshold);
        /// <summary>A leak test after pick-up: passes when the channel holds a tip and the allowed leak is not negative.</summary>
        public bool TipDownPressureTest(string name, bool enabled, float leakVolume, int prepareDelay, int delay) => !enabled || ((GetTip(name)?.HasTip ?? false) && leakVolume >= 0);
        public bool CheckTipMoundDelicate(string name) => FindAxis(name) != null || Axes_?.FindAxis(name) != null;
        /// <summary>Waits for a tip to enter the ring sensor: returns whether the current channel holds a tip.</summary>
        public bool CheckTipAndWaitIntoRing() => LiteTip()?.HasTip ?? false;
        public bool ReleaseTipMound(string name) { var tip = GetTip(name); if (tip == null) return false; tip.HasTip = false; tip.Volume = 0; return true; }
        public bool MoveSafeTipPos(string name, float position, int speed) => MoveTipAxis(name, position);
        private readonly HashSet<string> atStockDish = new HashSet<string>();
        /// <summary>Moves the channel's axis; pressing down over the stock dish picks a tip up.</summary>
        public bool MoveTransporterTip(string name, float position, int speed)
        {
            float from = (FindAxis(name) ?? Axes_?.FindAxis(name))?.Position ?? 0;
            if (!MoveTipAxis(name, position)) return false;
            var tip = GetTip(name);
            if (tip != null && position > from && atStockDish.Remove(name) && !tip.HasTip) { tip.HasTip = true; tip.Volume = 0; }
            return true;
        }
        /// <summary>Moves the transporter arm (named by any of its axes) to Y and Z.</summary>
        public bool MoveTransporterTip(string name, float y, float z, int speed)
        {
            var set = Axes_?.AxisSets.FirstOrDefault(s => s.X == name || s.Y == name || s.Z == name || s.name == name);
            bool ok = set != null && Axes_.CheckPosIsInRange(set.Y, y) && Axes_.CheckPosIsInRange(set.Z, z) && Axes_.MoveAxis(set.Y, y) && Axes_.MoveAxis(set.Z, z);
            if (ok) atStockDish.Add(name);
            return ok;
        }
        public bool MoveTipXY(string name, float x, float y, int speed)
        {
            var set = Axes_?.AxisSets.FirstOrDefault(s => s.Tips.Contains(name));
            return set != null && Axes_.CheckPosIsInRange(set.X, x) && Axes_.CheckPosIsInRange(set.Y, y) && Axes_.MoveAxis(set.X, x) && Axes_.MoveAxis(set.Y, y);
        }
        public bool MoveAbsXY(string name, float x, float y, int speed) => MoveTipXY(name, x, y, speed);
        private bool MoveTipAxis(string name, float position) => (FindAxis(name) != null ? MoveAxis(name, position) : Axes_ != null && Axes_.MoveAxis(name, position));
    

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
        /// <summary>Every channel Z to z, the channels spaced by the given gaps.</summary>
        public bool MoveAbsZ(float z, float[] spacings, int speed)
        {
            if (!MoveChannels(TipZAxisNames, z, null, false)) return false;
            tips.SeparationDistance = spacings.ToArray();
            return true;
        }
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
            // The head keeps its count of spacings: a gap the move does not give is 0, as the channels stand.
            if (cumulative && values != null) tips.SeparationDistance = values.Concat(Enumerable.Repeat(0f, System.Math.Max(0, tips.SeparationDistance.Length - values.Length))).ToArray();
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
    

        /// <summary>Offsets are not simulated: nothing to reset.</summary>
        public void ResetOffset() { }
        public bool HomeZ(string name) => HomeAxes(new[] { name });
        /// <summary>Homes every channel's Z axis (config TipZAxisNames).</summary>
        public bool HomeZ() => HomeAxes(TipZAxisNames);
        /// <summary>Drives every channel's Z axis to one position; all targets are checked first.</summary>
        public bool MoveZOne(float position, float[] speeds, int speedRatio)
        {
            if (TipZAxisNames.Any(n => !CheckPosIsInRange(n, position))) return false;
            return TipZAxisNames.All(n => MoveAxis(n, position));
        }
        /// <summary>Moves the channels' Y axes: the first to y, the others by the spacings.</summary>
        public bool MoveTip(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public object GetCompItem(string name) => GetTip(name);
        /// <summary>Moves the channels' Y axes: the first to y, the others by the spacings.</summary>
        public bool MoveAbsXY(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public global::DriverLibrary.Point3D CalcTipPoint(int channel, global::DriverLibrary.Point3D first, float[] spacings, bool reverse) => GetTipPoint(channel, first, spacings, reverse);
    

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
    

        public void SetRackArr() { }
        public bool HomeInit() => Connected;
        public int Id { get; set; } = 1;
        public HXTip GetTipValue(string name) => GetTip(name);
        public HXAxis GetAxisByName(HXAxis axis) => FindAxis(axis?.Name);
        /// <summary>The lowest current Z of the given channel axes.</summary>
        public float GetMinZHomePosOfGripper(System.Collections.Generic.List<HXAxis> axes) => axes.Count == 0 ? 0f : axes.Min(a => a.Position);
        /// <summary>Moves every channel to the given height.</summary>
        public bool HomeRun(float height, int speed) => MoveAbsZ(height, speed);

        /// <summary>The channel axes of the tips component are T-value axes (they may carry a magnet).</summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void MakeChannelAxes(System.Runtime.Serialization.StreamingContext context)
        {
            Axes = Axes.Select(a => a as AxisTValue ?? Newtonsoft.Json.Linq.JObject.FromObject(a).ToObject<AxisTValue>()).Cast<HXAxis>().ToList();
        }
        /// <summary>Switches the channel X drive to the arm after homing.</summary>
        public bool SwitchX() => Connected;
        /// <summary>Reads the tip sensor of the channels; the state is kept on each tip.</summary>
        public void TipDetect(string axisName) { }
        /// <summary>True when no channel holds a tip.</summary>
        public bool IsPipettorTipless() => Connected && Tips.All(t => !t.HasTip);
        /// <summary>The channel axis names of an arm.</summary>
        public string[] GetAxisNames(global::DriverLibrary.AxisSet set) => set?.Tips ?? new string[0];
        /// <summary>The Z axis the tips of the arm work at (config), and its move.</summary>
        public string WorkAxisZ { get; set; }
        public bool MoveWorkAxisZ(float position, int speed) => WorkAxisZ != null && CheckPosIsInRange(WorkAxisZ, position) && MoveAxis(WorkAxisZ, position);
        /// <summary>The axis that sets the channel pitch (config), and its move.</summary>
        public string PitchAxis { get; set; }
        public bool MovePitch(float pitch, int speed) => PitchAxis != null && CheckPosIsInRange(PitchAxis, pitch) && MoveAxis(PitchAxis, pitch);
        /// <summary>Sets the channel separation; the per-channel distances are not kept apart.</summary>
        public bool MoveSeparationDistance(float distance, float[] distances, int timeout) => MoveSeparationDistance(distance, timeout);
    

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

        /// <summary>Draws into (sign 1) or gives back from (sign -1) each channel: it must hold a tip, with room to draw or (unless told to empty it) enough to give; then drives its plunger.</summary>
        private bool Draw(IList<string> names, IList<float> volumes, int sign, bool refuseBeyondHeld = true)
        {
            if (!Connected || names.Count > volumes.Count) return false;
            var tips = names.Select(Channel).ToList();
            for (int i = 0; i < tips.Count; i++)
            {
                var t = tips[i];
                if (t == null || !t.HasTip) return false;
                if (sign > 0 && t.MaxVolume > 0 && t.Volume + volumes[i] > t.MaxVolume) return false;
                if (sign < 0 && refuseBeyondHeld && volumes[i] > t.Volume + Resolution) return false;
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
            bool ok = Draw(new[] { name }, new[] { volume }, -1, false);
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
    
    

        public bool Home() => HomeAxes(Axes.Select(a => a.Name));
    

        public bool TipMoundEnabled { get; private set; } = true;
        public bool EnableTipMound(bool enable) { TipMoundEnabled = enable; return Connected; }
        /// <summary>Rinses the named tip mound channel: it succeeds when that channel exists.</summary>
        public bool Rinserx2(string name) => GetTip(name) != null;
    

        public void ClearAxesErrors() => ResetAxisAlarm();
        public HXAxis GetAxisByName(string name) => FindAxis(name);
        public object GetComponentById(string name) => FindAxis(name);
        /// <summary>A channel by its name, else an axis, else the channel whose Z axis has this name.</summary>
        public object GetCompAxis(string name) => (object)Tips.FirstOrDefault(t => t.Name == name) ?? (object)FindAxis(name) ?? GetTip(name);
        public string TipName(int index) => index >= 1 && index <= Tips.Count ? Tips[index - 1].Name : null;
        /// <summary>The point of channel tipId; its Extend holds the first channel's Y (the head's Y move target).</summary>
        public Point3D GetAxisPose(int tipId, Point3D first, float[] spacings, bool reverse)
        {
            var p = GetTipPoint(tipId, first, spacings, reverse);
            p.R = first.Y;
            return p;
        }
        public object MapToSystemCoordinate(int tipId, Point3D first, float[] spacings, bool reverse) => GetTipPoint(tipId, first, spacings, reverse);
        public Point3D GetTransformPointAtMechPhase(int tipId, Point3D point, float[] spacings, bool reverse)
        {
            var p = GetTipPoint(tipId, point, spacings, reverse);
            p.StartZ = p.Z;
            p.EndZ = p.Z;
            return p;
        }
        public Point3D GetTransformPointByTip(int tipId, Point3D point, float speed) => GetTransformPointAtMechPhase(tipId, point, tips.SeparationDistance, false);
        /// <summary>The Z positions of the given channels (1-based).</summary>
        public float[] GetAxisPosesForTips(int[] tipIds) => tipIds.Select(i => i >= 1 && i <= TipZAxisNames.Count ? FindAxis(TipZAxisNames[i - 1])?.Position ?? 0f : 0f).ToArray();
        public Point3D GetTipPosition(int tipId, Point3D first, float[] spacings, bool reverse) => GetTipPoint(tipId, first, spacings, reverse);
        /// <summary>Aspirate with liquid following: the channels take in the volumes (TipsComp.tipliq).</summary>
        public bool Aspirate(ref AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, float submergeDepth, float followDistance, float followFactor, bool isWait, bool isAsync)
            => Aspirate(ref codes, names, volumes, isLiquidDetect, isWait);
        public bool Dispense(ref AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, float submergeDepth, float followDistance, float followFactor, float[] blowOut, bool isWait)
            => Dispense(ref codes, names, volumes, blowOut, isWait);
        public bool MoveYWithSeparation(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbs(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveAbsR(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public bool MoveVelocityZ(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        /// <summary>Each channel Z goes to z plus its own distance.</summary>
        public bool MoveAbsZRelativeDistance(float z, float[] distances, int speed) => MoveTipAbsZ(z, distances, speed);
        /// <summary>All channel Z axes go to z; the spacings stay as set.</summary>
        public bool ChangeMechPhaseZ(float z, float[] spacings, int speed) => MoveTipAbsZ(z, new float[0], speed);
    
    

        /// <summary>Moves the plate lift (config PlateAxis) to the position.</summary>
        public bool Move(float position, int speed) => MovePlateAbs(position, speed);
    

        /// <summary>The tip slots: named axis sets whose Tips name their channels.</summary>
        public List<AxisSet> TipsSlots { get; set; } = new List<AxisSet>();

        /// <summary>Ejects the tips of every channel.</summary>
        public bool EjectTip()
        {
            if (!Connected) return false;
            foreach (var tip in Tips) { tip.HasTip = false; tip.Volume = 0; }
            return true;
        }

        /// <summary>Ejects the tips of the slot's channels.</summary>
        public bool EjectTip(string slot)
        {
            AxisSet set = TipsSlots.FirstOrDefault(s => s.Name == slot);
            if (!Connected || set == null) return false;
            foreach (var tip in Tips.Where(t => set.Tips.Contains(t.Name))) { tip.HasTip = false; tip.Volume = 0; }
            return true;
        }
    

        public HXTip GetUseTip(string name) => GetTip(name);
        public HXTip TipByName(string name) => GetTip(name);
        /// <summary>The position of a channel's Z axis.</summary>
        public float GetAxisPos(HXTip tip) => tip == null ? 0f : FindAxis(tip.Name)?.Position ?? 0f;
        public IEnumerable<HXAxis> GetValidAxes => Axes;
        /// <summary>The channels' Z axes to z (first channel), the others offset by the spacings.</summary>
        public bool MoveZ(float z, float[] spacings) => MoveChannels(TipZAxisNames, z, spacings, true);
        /// <summary>Where channel id stands when it is at point: its own Y (TipY) and the first channel's Y (BaseY), the head spaced by spacings.</summary>
        public Point3D GetCurrentTipsPoints(int id, Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; i < id - 1 && spacings != null && i < spacings.Length; i++) before += spacings[i];
            return new Point3D(point.X, point.Y, point.Z, point.R) { TipY = point.Y, BaseY = point.Y - before };
        }
    

        /// <summary>Releases (ejects) the tip held by the channel.</summary>
        public bool ReleaseControl(string name) => Connected && UnloadTip(name);
        /// <summary>Volume the channel's proportional (plunger) drive is set to, per channel.</summary>
        public System.Collections.Generic.Dictionary<string, double> ProportionVolumes { get; } = new System.Collections.Generic.Dictionary<string, double>();
        public bool SetProportionVolume(string name, double volume, float a, float b)
        {
            if (!Connected || GetTip(name) == null || volume < 0) return false;
            ProportionVolumes[name] = volume;
            return true;
        }
        /// <summary>Needle check at a height: the channel must hold its tip.</summary>
        public bool CheckATip(string name, float etalonZ, float velocity, float pressure) => Connected && (GetTip(name)?.HasTip ?? false);
    

        public global::DriverLibrary.HXTip GetTipByType(int type) => Tips.FirstOrDefault(t => t.TipType == type);
    

        public object GetComponent(string name) => (object)FindAxis(name) ?? GetTip(name);
        /// <summary>The channels' Y axes go to y (first channel), the others spaced by spacings.</summary>
        public bool MoveRelZ(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    

        /// <summary>The head to y with the given gaps; gaps not given keep their current value (the head always has one gap fewer than channels).</summary>
        public bool MoveSeperationTips(float y, float[] spacings, int speed)
        {
            int gaps = System.Math.Max(spacings.Length, TipYAxisNames.Count - 1);
            var all = new float[gaps];
            for (int i = 0; i < gaps; i++)
                all[i] = i < spacings.Length ? spacings[i] : i < tips.SeparationDistance.Length ? tips.SeparationDistance[i] : 0f;
            return MoveAbsY(y, all, speed);
        }
        public object FetchDevice(string name) => FindAxis(name);
        /// <summary>The channel name behind a tip, Z axis or plunger name (the channel itself when none matches).</summary>
        public string NameStringTransZ(string name, int mode) => GetTip(name)?.Name ?? name;
        /// <summary>
        /// Head coordinates of a deck point for channel tipId (1-based): X, Y, Z of the point, and in w the
        /// head's base Y (the first channel's) that puts this channel at the point's Y with the given gaps.
        /// </summary>
        public object TransferFromOP(int tipId, global::DriverLibrary.Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; i < tipId - 1 && spacings != null && i < spacings.Length; i++) before += spacings[i];
            return new global::DriverLibrary.Point3D(point.X, point.Y, point.Z, point.Y + (reverse ? before : -before));
        }
        /// <summary>As above with the head's current gaps (the culture dish does not change the geometry).</summary>
        public object TransferFromOP(int tipId, global::DriverLibrary.Point3D point, string cultureDish) => TransferFromOP(tipId, point, tips.SeparationDistance, false);
        /// <summary>The channel head's Y (spacing) axis of that name.</summary>
        public global::DriverLibrary.HXAxis UTC(string name) => FindAxis(name);
        public bool MoveAbsTEC(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        /// <summary>The channel's Z goes down to z; a channel that reaches its rack's depth takes a tip.</summary>
        public bool PickTip(string name, float z, int speed) => GetTip(name) != null && MoveAxis(GetTip(name).ZAxis ?? name, z);
        public bool CheckTipMound(string name) => GetTip(name)?.HasTip ?? false;
        /// <summary>The point of channel id (1-based) when the first channel is at the given point (TipsComp.GetTipPoint).</summary>
        public global::DriverLibrary.Point3D Point3D2TipPosXYZ(int id, global::DriverLibrary.Point3D first, float[] spacings, bool reverse) => GetTipPoint(id, first, spacings, reverse);
        /// <summary>The channel's axis by name.</summary>
        public global::DriverLibrary.HXAxis GetGripper(string name) => FindAxis(name);
        public string[] GetTipNames(global::DriverLibrary.AxisSet set) => set.Tips;
        public bool MoveAbsPitch(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        /// <summary>The point of channel tipNo (1-based) when the first channel is at the given point (GetTipPoint).</summary>
        public object TipCoord(int tipNo, global::DriverLibrary.Point3D first, float[] spacings, bool reverse) => GetTipPoint(tipNo, first, spacings, reverse);
    
    

        /// <summary>The Z axis of the channel (config TipZAxisNames, in channel order).</summary>
        public HXAxis GetTipMoveAxis(HXTip tip)
        {
            int i = Tips.IndexOf(tip);
            return i >= 0 && i < TipZAxisNames.Count ? FindAxis(TipZAxisNames[i]) : null;
        }

        /// <summary>Every channel's Z goes to z, then the channels spread by the spacings from the first channel's Y.</summary>
        public bool MoveAbsZSEP(float z, float[] spacings, int speed)
        {
            float y = TipYAxisNames.Count > 0 ? FindAxis(TipYAxisNames[0])?.Position ?? 0f : 0f;
            return MoveTipAbsZ(z, null, speed) && MoveAbsY(y, spacings, speed);
        }
    
    }

    // The Lite machine's single-channel tip calls: they act on the tip of the arm last selected by
    // StartMoveToWellzZero (its AxisSet's first tip); volumes are in uL, plunger positions in mm.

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
namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>The named axis with its current state.</summary>
        public global::DriverLibrary.HXAxis CurrentAxisStatus(string name) => FindAxis(name);
    }

}

namespace DriverManager
{
    public partial class TipsComp
    {
        public bool MoveAbsEx(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }

    public partial class TipHead
    {
        /// <summary>The point of channel index (1-based): start moved in Y by the spacings of the channels before it.</summary>
        public global::DriverLibrary.Point3D GetPoint(int index, global::DriverLibrary.Point3D start)
        {
            float dy = 0f;
            for (int i = 0; i < index - 1 && i < SeparationDistance.Length; i++) dy += SeparationDistance[i];
            return new global::DriverLibrary.Point3D(start.X, start.Y + dy, start.Z, start.R);
        }
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Highest Z (and spacing) the head accepts (config).</summary>
        public float SystemMaxZ { get; set; }
        /// <summary>The uploader that hands the machine's run data to the host.</summary>
        [Newtonsoft.Json.JsonIgnore] public UpLoadMachine upLoadMachine { get; } = new UpLoadMachine();
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        public object FindChannel(string name) => FindAxis(name);
        public bool MoveSeparation(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>One channel's Z axis to z.</summary>
        public bool MoveAbsOne(string name, float z, int speed) => MoveAbsZ(name, z, speed);
        /// <summary>The channels' Y axes with the last one at lastY and the others spaced before it.</summary>
        public bool MoveAbsOne(float lastY, float[] spacings, int speed)
            => MoveAbsY(lastY - (spacings == null ? 0f : System.Linq.Enumerable.Sum(spacings)), spacings, speed);
        /// <summary>Where the head stands when channel (1-based) is at point: the point, with the Y of its first and last channel.</summary>
        public object GetTipInfoFromPos(int channel, global::DriverLibrary.Point3D point, float[] spacings, bool reverse = false)
        {
            float before = 0f, all = 0f;
            for (int i = 0; spacings != null && i < spacings.Length; i++) { if (i < channel - 1) before += spacings[i]; all += spacings[i]; }
            float first = reverse ? point.Y + before : point.Y - before;
            return new global::DriverLibrary.Point3D(point.X, point.Y, point.Z, point.R) { FirstTipPos = first, LastTipPos = reverse ? first - all : first + all };
        }
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>An axis of the card by name (the group name is not used here).</summary>
        public object GetItem(string group, string name) => FindAxis(name);
        /// <summary>The channels' claw (Y) axes: the first at position, the others spaced by spacings.</summary>
        public bool MoveToTargetXOrClaw(float position, float[] spacings, int speed) => MoveAbsY(position, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>How far the channels rise for each shield stroke while coating (config).</summary>
        public float ShieldDistanceOfOnce { get; set; }
        /// <summary>Where the head stands when channel (1-based) is over point: the point with the first channel's Y, D the last channel's Y.</summary>
        public object GetActualObjectHeight(int channel, global::DriverLibrary.Point3D point, float[] spacings, bool reverse)
        {
            var at = (global::DriverLibrary.Point3D)GetTipInfoFromPos(channel, point, spacings, reverse);
            return new global::DriverLibrary.Point3D(point.X, at.FirstTipPos, point.Z, point.R) { D = at.LastTipPos };
        }
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        public global::DriverLibrary.HXAxis FirstAxis(string name) => FindAxis(name);
        /// <summary>The channel by its name (or Z axis / plunger).</summary>
        public global::DriverLibrary.HXTip GetTipByPosCond(string name) => GetTip(name);
        /// <summary>The channels' Y axes: the first at y, the others spaced by spacings.</summary>
        public bool MoveTipsSafeDirZ(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>A channel by name, else an axis of the card.</summary>
        public object GetValue(string name) => (object)GetTip(name) ?? FindAxis(name);
    }
}

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Where channel (1-based) stands when the first channel is at point: moved in Y by the spacings before it.</summary>
        public global::DriverLibrary.Point3D Deviation(int channel, global::DriverLibrary.Point3D point, float[] spacings, bool reverse)
        {
            float before = 0f;
            for (int i = 0; spacings != null && i < spacings.Length && i < channel - 1; i++) before += spacings[i];
            return new global::DriverLibrary.Point3D(point.X, reverse ? point.Y - before : point.Y + before, point.Z, point.R);
        }
        /// <summary>The channels' Y axes: the first at y, the others spaced by spans.</summary>
        public bool MoveTipsPosInSpanPos(float y, float[] spans, int speed) => MoveAbsY(y, spans, speed);
        /// <summary>The position of the named axis (a channel's Z by its name).</summary>
        public float GetAxisPosition(string name) => FindAxis(name)?.Position ?? 0f;
    }

    public partial class TipHead
    {
        /// <summary>The gripper-card grabber of each channel (1-based channel i uses entry i-1).</summary>
        public string[] grippers_ids { get; set; } = new string[0];
    }
}
