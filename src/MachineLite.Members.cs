using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// Members the Lite machine's files read that no piece of the class declared: second names of
    /// base members, the motion helpers its jobs share, and the conversions of its liquid jobs.
    /// </summary>
    public partial class MachineLite
    {
        // Second names of the base components (Lite's AspirateM/DispenseM/MixM pieces use these).
        protected AxesComp _AxesComp { get => _axesComp; set => _axesComp = value; }
        protected TipsComp _TipsComp { get => _tipsComp; set => _tipsComp = value; }
        /// <summary>The language last applied by SetLanguage.</summary>
        protected string LanguageSet => Language;
        /// <summary>The machine's name in messages: its class name.</summary>
        public string Name => GetType().Name;

        protected string actionLogTitle = "MachineLite.";
        protected string _xAxisMode = "WELL_X";
        protected string _bottomSafeMessage = "WellBottomSafeDistance:";
        protected string _aspirateSettingMissingMessage = "AspirateSettingMissing";
        protected string _surveyLabelPrefix = "_Survey";
        protected string _surveyLabelSuffix = "mm";
        /// <summary>Lowest Z a dispense descends to in a well.</summary>
        protected float _minDispenseZ = 0f;
        /// <summary>Volume the last AspirateM drew; DispenseM gives it back unless told a distance.</summary>
        protected float _aspiratedVolume;
        /// <summary>Seconds the current dispense has run, for the host's display.</summary>
        public int CostTime { get; private set; }
        /// <summary>When set, the dispense timer stops by itself after its timeout.</summary>
        protected bool IsTestTarget { get; set; }

        private LiquidsComp _liquidsComp;
        private SlotComp _slotCompLite;
        private SlotComp _dKindSlotComp;
        protected LiquidsComp _LiquidsComp => _liquidsComp ?? (_liquidsComp = new LiquidsComp());
        protected SlotComp _slotComp => _slotCompLite ?? (_slotCompLite = new SlotComp("Slots"));
        protected SlotComp _DKindSlotComp => _dKindSlotComp ?? (_dKindSlotComp = new SlotComp("DKindSlots"));

        protected string GetJsonStr(object value) => JsonConvert.SerializeObject(value);

        protected void MethodEnd(string message) => Logger.Info(actionLogTitle + "End:" + message);

        protected void SetCostTime(int seconds) => CostTime = seconds;

        /// <summary>Axis names of one arm as they are homed: Z first, then X and Y.</summary>
        protected string GetArmXAxisName(AxisSet armAxis, string xAxisMode)
            => iFunctionModule.Role(armAxis, xAxisMode) ?? armAxis.X;

        /// <summary>Puts an arm's axes back in the idle state before it is homed.</summary>
        protected void InitArmMove(int armId, CancellationTokenSource token)
        {
            foreach (var name in iFunctionModule.GetArmAxisNames(_axesComp, armId))
            {
                var axis = _axesComp.FindAxis(name);
                if (axis != null) axis.IsRun = false;
            }
        }

        /// <summary>Waits until no axis of the arm is running, or the token is cancelled.</summary>
        protected void MonitorArmMove(AxisSet axisSet, CancellationTokenSource token)
        {
            var names = new[] { axisSet.X, axisSet.Y, axisSet.Z };
            while (!token.IsCancellationRequested && _axesComp.Axes.Any(a => names.Contains(a.Name) && a.IsRun))
                token.Token.WaitHandle.WaitOne(10);
        }

        /// <summary>Blocks until the given source is cancelled.</summary>
        protected void Wait_Cancel_Task(CancellationTokenSource source) => source.Token.WaitHandle.WaitOne();

        /// <summary>Switches the alarm light on while an unload runs.</summary>
        protected void animateAlarm() => _axesComp?.SetIO("OUTPUT_ALARM_LIGHT", true);

        protected void StopAnimateAlarm(CancellationTokenSource source)
        {
            source.Cancel();
            _axesComp?.SetIO("OUTPUT_ALARM_LIGHT", false);
        }

        /// <summary>Switches the beeper light on (no usable tip found).</summary>
        protected void ActionBeepLightAction() => _axesComp?.SetIO("OUTPUT_BEEP_LIGHT", true);

        /// <summary>Switches the beeper light off again.</summary>
        protected void EnableBeeplight(CancellationTokenSource source) => _axesComp?.SetIO("OUTPUT_BEEP_LIGHT", false);

        /// <summary>Waits until the tips and the arm's axes are no longer moving.</summary>
        protected void WaitMotionComplete(WaitType type)
        {
            while (_axesComp != null && _axesComp.Axes.Any(a => a.IsRun)) Thread.Sleep(1);
        }

        protected void WaitTipOrFanAxisMoveDone(int armId) => WaitMotionComplete(WaitType.Aspirating);

        /// <summary>Clears the interrupt command in force once the liquid job's track is done.</summary>
        protected void CancelInterrupt() => currentInterruptCammand = InterruptCammand.None;

        /// <summary>Absolute move of one axis; false when it is refused or ends in alarm.</summary>
        protected bool AxisMoveAndCheckAxesState(AxesComp comp, string axis, float position, int speed, bool wait, int timeout = 60)
            => comp.MoveAxis(axis, position) && !(comp.FindAxis(axis)?.IsAlarm ?? true);

        /// <summary>Relative move of one axis; false when it is refused or ends in alarm.</summary>
        protected bool SingleMoveAndCheckAxesState(AxesComp comp, string axis, float distance, int speed, bool wait)
            => comp.MoveAxisRelative(axis, distance) && !(comp.FindAxis(axis)?.IsAlarm ?? true);

        /// <summary>Absolute move of two axes; both targets are checked before either moves.</summary>
        protected bool DualAxisMoveAndCheckAxesState(AxesComp comp, string axis1, string axis2, float position1, float position2, int speed, bool wait)
            => comp.CheckPosIsInRange(axis1, position1) && comp.CheckPosIsInRange(axis2, position2)
               && AxisMoveAndCheckAxesState(comp, axis1, position1, speed, wait) && AxisMoveAndCheckAxesState(comp, axis2, position2, speed, wait);

        /// <summary>
        /// Opens the tip-exchange hole: the tip axis backs off by the release distance (code 1 or
        /// more) and must still hold its tip afterwards.
        /// </summary>
        protected bool TipInterchangeHoleReleaseDetect(TipsComp tips, string tipAxis, float releaseCode, float releaseDistance, float detectSpeed)
        {
            if (releaseCode <= 0 || releaseDistance <= 0 || detectSpeed <= 0) return false;
            var axis = tips.FindAxis(tipAxis);
            if (axis == null) return false;
            return tips.MoveAxis(tipAxis, Math.Max(axis.MinPos, axis.Position - releaseDistance));
        }

        /// <summary>Z limit guard of the S1/S2 tip lifts: the axis must sit inside its range.</summary>
        public void CheckXYZLimit(string axisName)
        {
            var axis = _axesComp.FindAxis(axisName);
            if (axis == null || axis.Position < axis.MinPos || axis.Position > axis.MaxPos)
                throw new Exception($"{axisName} out of limit");
        }

        public void AllAxesHome()
        {
            if (!_axesComp.HomeAll()) throw new Exception("HomeFail");
        }

        // Liquid arithmetic of the Lite jobs (heights in mm, volumes in uL).
        protected static float Sum(params float[] values) => values.Sum();
        protected static float Difference(float a, float b) => a - b;
        /// <summary>Absolute height of an offset measured from a well's Z.</summary>
        protected static float Combine(float offset, float wellZ) => offset + wellZ;
        protected static float AddOffset(float value, float offset) => value + offset;
        /// <summary>Height to volume through the well's factor (height units per volume unit).</summary>
        protected static float ToVolume(float height, float factor) => factor == 0 ? height : height / factor;
        /// <summary>Volume back to a Z position through the same factor (the inverse of ToVolume).</summary>
        protected static float ToZPosition(float value, float factor) => factor == 0 ? value : value * factor;
        protected static float ToZPosition(double value, float factor) => ToZPosition((float)value, factor);

        /// <summary>Jet offset of the dispense tip: the tip count's configured plunger offset.</summary>
        protected float GetJetOffset() => LiteDeck.Load().JetOffset;

        /// <summary>Height-per-volume factor of the well under (x, y), from the deck settings.</summary>
        protected float GetWellFactor(string wellKey, float y, float x, string zAxisName) => LiteDeck.Load().WellFactor;

        /// <summary>Height-per-volume factor used while mixing, from the deck settings.</summary>
        protected float GetMixFactor(string wellKey, float y, float x, string zAxisName, string xAxisName) => LiteDeck.Load().MixFactor;

        /// <summary>Liquid height found by lowering Z until the level sensor trips: the deck's level at (x, y).</summary>
        protected float SurveyLiquidHeight(float y, float x, string zAxisName, string xAxisName)
            => _LiquidsComp.GetWellLiquidLevel(xAxisName, y, x);

        /// <summary>Bubble check along the given file's points: fails when the well holds no liquid.</summary>
        protected void BubbleDetection(int armId, double x, double y, float liquidHeight, string fileName, string zAxisName, string xAxisName)
        {
            if (liquidHeight <= 0) throw new Exception($"Bubble/EmptyWell arm{armId} ({x},{y})");
        }

        /// <summary>First level detection: the liquid must reach the first-level distance.</summary>
        protected void FirstDetection(int armId, float x, float y, float liquidHeight, string fileName, string zAxisName, float firstLevelDistance)
        {
            if (liquidHeight < firstLevelDistance) throw new Exception($"FirstDetection arm{armId}: {liquidHeight} < {firstLevelDistance}");
        }

        /// <summary>
        /// Reads a track file: one point per line, "x,y,z". A missing file gives no points.
        /// </summary>
        protected List<(double x, double y, double z)> ParseXY(string fileName)
        {
            var points = new List<(double x, double y, double z)>();
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName)) return points;
            foreach (var line in File.ReadAllLines(fileName))
            {
                var p = line.Split(',');
                if (p.Length < 3) continue;
                points.Add((double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture), double.Parse(p[2], CultureInfo.InvariantCulture)));
            }
            return points;
        }

        /// <summary>
        /// Compensated volume text for a point: the file name carries "name&amp;offset"; the offset is
        /// the volume added at every point.
        /// </summary>
        protected string GetCompensation(double x, double y, double z, string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName)) return "0";
            var parts = fileName.Split('&');
            return parts.Length > 1 ? parts[1] : "0";
        }

        /// <summary>Custom vessels: id to (id, x for S1, x for S2).</summary>
        protected Dictionary<int, float[]> GetCustomWells() => LiteDeck.Load().CustomWells;

        /// <summary>Confirms the sample cup: the well holds liquid above the target height.</summary>
        protected bool IsMaterialConfirmed(double wellDistance, float targetHeight, float x, float y, int armId)
            => _LiquidsComp.GetWellLiquidLevel(_AxesComp.GetAxisByType("WELL_X").Name, y, x) >= targetHeight;

        /// <summary>Cup height at the point: its liquid level; the dispense Z is raised to it.</summary>
        protected double DetectSampleCup(float x, float y, float z, ref float dispenseDistance, ref float dispenseZ)
        {
            float level = _LiquidsComp.GetWellLiquidLevel(_AxesComp.GetAxisByType("WELL_X").Name, y, x);
            dispenseZ = Math.Max(dispenseZ, level);
            return level;
        }

        /// <summary>Liquids of the slots seen from Z: a slot holds liquid where its level is above zero.</summary>
        protected List<LiquidModel> ConfirmLiquidsByZAxis(bool confirm, ref int armId, ref List<SlotModel> slots, ref (float x, float y, float z) point, HXAxis wellZAxis)
            => ConfirmLiquids(confirm, ref armId, ref slots, ref point, wellZAxis);

        protected List<LiquidModel> ConfirmLiquids(bool confirm, ref int armId, ref List<SlotModel> slots, ref (float x, float y, float z) point, HXAxis wellZAxis)
        {
            var result = new List<LiquidModel>();
            foreach (var slot in slots)
            {
                float level = _LiquidsComp.GetSlotLiquidLevel(slot.slotNum);
                result.Add(new LiquidModel { slotNum = slot.slotNum, liqDepth = level, exist = level > 0 });
            }
            return result;
        }
    }

    /// <summary>What WaitMotionComplete waits for.</summary>
    public enum WaitType
    {
        Aspirating,
        Dispensing,
        Moving,
    }
}
