// Stand-in for the maker's DriverManager.TipsComp: the Lite and Lite200 machines' tip-channel calls, in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    // The Lite machine's single-channel tip calls: they act on the tip of the arm last selected by
    // StartMoveToWellzZero (its AxisSet's first tip); volumes are in uL, plunger positions in mm.
    public partial class TipsComp
    {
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
        private void Give(double volume)
        {
            var tip = MountedTip();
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
        public bool SingelDispense(float volume, float speed, bool wait = true) { Give(volume); return true; }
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
    }
}
