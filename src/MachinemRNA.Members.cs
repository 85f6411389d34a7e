
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace DriverLib.Engine
{
    public partial class MachinemRNA
    {
        /// <summary>The outcome of the last device step of HomeZ.</summary>
        protected bool setResult;
        /// <summary>The machine's number in its log lines.</summary>
        public int Id { get; set; } = 1;
        /// <summary>The message table of the status-lamp job.</summary>
        private readonly mRNALanguage _language = new mRNALanguage();
        /// <summary>The motion card, which also writes the job's start/end log.</summary>
        protected AxesComp _MotionComp => _axesComp;

        /// <summary>Whether the motion card is enabled (named in the lamp job's alarm).</summary>
        private bool Enable => _axesComp != null && _axesComp.Enable;
        private string TypeInfo() => GetType().Name;
        protected void LogTraceInfo(string message) => Trace.WriteLine($"[{TypeInfo()}] {message}");
        private void msg_Debug(string message) => Trace.WriteLine($"[{TypeInfo()}] {message}");
        private static string GetErrorInfo(string alarmInfo) => alarmInfo ?? string.Empty;

        /// <summary>Moves a gripper-unit axis (or gripper) to a position.</summary>
        private bool LRGripperMoveTo(string name, float position, int speedRatio, int acc, int timeout)
            => _grippersComp != null && _grippersComp.Move(name, position, speedRatio, 0, timeout);

        /// <summary>Watches for an emergency stop while Home runs: one halts the axes and ends the watch.</summary>
        private void CheckEMGTask(CancellationTokenSource source)
        {
            while (!source.Token.WaitHandle.WaitOne(50))
            {
                if (isEMGStop)
                {
                    _axesComp?.StopMoveAll();
                    return;
                }
            }
        }

        /// <summary>Watches for a Stop command while an X/Z move runs: it halts the axes.</summary>
        private void _SetAxisStateActionAsync()
        {
            if (currentInterruptCammand == InterruptCammand.Stop)
                _axesComp?.StopMoveAll();
        }
    

        /// <summary>The arm the head and its grabbers ride on: the machine's first arm.</summary>
        private AxisSet CurrentArm => _axesComp?.GetArmAxisSet(1);
        /// <summary>The arm's X axis, moved to line the head up with the main grabber.</summary>
        private string curAxes => CurrentArm?.X;
        /// <summary>The gripper-card X axis of the arm.</summary>
        private string curXName => CurrentArm?.GripperXAxisName;
        private string GetXName() => CurrentArm?.X;
        private string GetYName() => CurrentArm?.Y;
        private string GetZName() => CurrentArm?.Z;

        /// <summary>A value as the log shows it (JSON).</summary>
        private static string ToStr(object value) => JsonConvert.SerializeObject(value);

        /// <summary>The position of the named axis on the motion card, else on the tips card.</summary>
        private float GetAxisPosition(string axisName) => (_axesComp?.FindAxis(axisName) ?? _tipsComp?.FindAxis(axisName))?.Position ?? 0f;
        /// <summary>The position of a gripper's jaw axis.</summary>
        private float GetAxisPosition(HXGripper gripper) => _grippersComp?.FindAxis(gripper?.AxisName)?.Position ?? gripper?.Position ?? 0f;

        /// <summary>The channels of a tip list, by name, as the current moving tips.</summary>
        private void SetCurrentMoveTipNames(TipList tips, bool isClearOthers) => base.SetCurrentMoveTipNames(tips?.Select(t => t.Name).ToList(), isClearOthers);

        /// <summary>Whether every axis of the list is on the motion card and not in alarm.</summary>
        private bool CheckAxis(List<AxisPos> axisPos) => axisPos.All(p => _axesComp.FindAxis(p.AxisName) is HXAxis a && !a.IsAlarm);

        /// <summary>Moves Z and Y of the arm together to their absolute targets.</summary>
        private static bool XYZAxesAbsMove(AxesComp axesComp, string zName, string yName, float zPos, float yPos, int speed, bool wait)
            => axesComp.AbsMove(zName, yName, zPos, yPos, speed, wait);
        /// <summary>Moves an X axis to an absolute target without taking the move lock.</summary>
        private static bool AxesMoveAbsXWithOutLock(AxesComp axesComp, string xName, float position, int speed, bool wait, int timeout)
            => axesComp.AbsMove(xName, position, speed, wait, timeout);
        /// <summary>Moves an X axis by a distance from where it stands, without taking the move lock.</summary>
        private static bool AxesMoveRelXWithOutLock(AxesComp axesComp, string xName, float distance, int speed, bool wait, int timeout)
        {
            HXAxis axis = axesComp.FindAxis(xName);
            return axis != null && axesComp.AbsMove(xName, axis.Position + distance, speed, wait, timeout);
        }

        /// <summary>Homes the arm's gripper once the given task (if any) is done, unless the token is cancelled first.</summary>
        private void GripperHoming(Task before, CancellationToken token)
        {
            before?.Wait(token);
            if (token.IsCancellationRequested) return;
            string gripper = CurrentArm?.Gripper;
            if (gripper != null) _grippersComp.HomeGripper(gripper, 60);
        }

        /// <summary>Ends the background work of a job and stops every axis, whether or not a move is still running.</summary>
        private void EmergencyStop_Anyway(CancellationTokenSource source)
        {
            source?.Cancel();
            _axesComp?.StopMoveAll();
        }
    
    }

    /// <summary>
    /// The helpers the mRNA jobs call: logging, message lookups (every text is its key, as in the other
    /// message tables), the result flag of the step sequences and the background watch of a move.
    /// </summary>


    public partial class MachinemRNA
    {
        /// <summary>Channel numbers as the caller counts them, turned into the head's numbering; a list with a channel outside 1..4 stays as given, for LoadTip's range check to refuse.</summary>
        private static int[] ConvertTipIDs(int[] ids) => ids == null ? new int[0] : ids.All(id => id >= 1 && id <= 4) ? ChannelTranslation.ChannelTransForm(ids) : ids;
        /// <summary>The spacings between neighbouring channels, turned into the head's order (it counts channels the other way).</summary>
        private static float[] ConvertTipSpacings(float[] spacings) => spacings == null ? new float[0] : spacings.Reverse().ToArray();
        /// <summary>Logs the load heights the job was given.</summary>
        private void CheckTipHeights(float[] heights) => DriverLog.WriteLog("LoadTipHeights " + string.Join(",", heights ?? new float[0]));
        /// <summary>The span of the selected channels: the spacings between the first and the last of them.</summary>
        private static float GetCurrentTipsLength(int[] sources, float[] spacings)
        {
            if (sources == null || sources.Length == 0 || spacings == null) return 0f;
            int first = sources.Min(), last = sources.Max();
            float length = 0f;
            for (int i = first - 1; i < last - 1 && i < spacings.Length; i++) length += spacings[i];
            return length;
        }
        /// <summary>The target point of one channel: the shared entry point (the head moves its channels together).</summary>
        private static Point3D SelectNumber(Point3D entry, int channel) => new Point3D(entry.X, entry.Y, entry.Z, entry.R);
        private HXAxis SelectAxes(string name) => _tipsComp.FindAxis(name);
        private static string SelectAxisName(HXAxis axis) => axis.Name;
        /// <summary>Turns a channel name into the number the alarms report.</summary>
        private TipStringTranslator tipstrans => new TipStringTranslator(_tipsComp);
        /// <summary>Watches for a Stop command while a tip job runs: it halts the axes.</summary>
        private void ObjectIsInHandTest() => _SetAxisStateActionAsync();
    }

    public partial class MachinemRNA
    {
        /// <summary>The tip offset of the first channel used (channels are 1-based; none given counts as 0).</summary>
        private static float GetTipOffsetZ(int[] channels, float[] offsets)
            => channels != null && channels.Length > 0 && offsets != null && channels[0] >= 1 && channels[0] <= offsets.Length ? offsets[channels[0] - 1] : 0f;
        /// <summary>The point of one channel: the job's X plus the channel's offset, its Y, and the channel's Z (or the first Z).</summary>
        private static Point3D GetChannelPoint(MixMParamSH param, int channel)
        {
            float dx = param.TipOffsets != null && channel >= 1 && channel <= param.TipOffsets.Length ? param.TipOffsets[channel - 1] : 0f;
            int i = param.Channels == null ? -1 : System.Array.IndexOf(param.Channels, channel);
            float z = param.ZPositions == null || param.ZPositions.Length == 0 ? 0f : param.ZPositions[i >= 0 && i < param.ZPositions.Length ? i : 0];
            return new Point3D(param.PositionX + dx, param.PositionY, z, 0f);
        }
        /// <summary>The point of one channel at a shared point: the head moves its channels together.</summary>
        private static Point3D GetChannelPoint(Point3D point, int channel) => new Point3D(point.X, point.Y, point.Z, point.R);
        /// <summary>Watches for a Stop command while Mix runs: it halts the axes and ends the watch.</summary>
        private void MixMonitor(MixMParamSH param, CancellationTokenSource source)
        {
            while (!source.Token.WaitHandle.WaitOne(50))
            {
                if (currentInterruptCammand == InterruptCammand.Stop)
                {
                    _axesComp?.StopMoveAll();
                    return;
                }
            }
        }
    }

    public partial class MachinemRNA
    {
        /// <summary>Below this reading (kPa) a channel's air pressure counts as released after a dispense.</summary>
        private const float AirPressPressureMinValue = 1f;
        /// <summary>Alarm text for an arm id the machine does not have.</summary>
        private string CORAssemblytBlockParm => MessageLookup.Get(nameof(CORAssemblytBlockParm));
        /// <summary>Reports a step of a running job to the log.</summary>
        private void RunningStatusChanged(string status) => LogTraceInfo(status);
        /// <summary>Values to two decimals, as a new array.</summary>
        private static float[] RoundArray(float[] values) => values?.Select(v => (float)Math.Round(v, 2)).ToArray();
        /// <summary>Rounds the values to two decimals in place.</summary>
        private static void RoundValues(float[] values) { for (int i = 0; values != null && i < values.Length; i++) values[i] = (float)Math.Round(values[i], 2); }
        /// <summary>The span of the selected channels: the spacings between the first and the last of them.</summary>
        private static float GetSpacingOffset(int[] tipIds, float[] spacings) => GetCurrentTipsLength(tipIds, spacings);
    }

    public partial class MachinemRNA
    {
        /// <summary>Channel numbers as the caller counts them, each turned into the head's numbering in place, so Volumes and StartZ still pair with them.</summary>
        private static int[] NormalizeTipIds(int[] ids) => ids?.Select(id => ChannelTranslation.ChannelTransForm(new[] { id })[0]).ToArray();
        /// <summary>The spacings turned into the head's order (as LoadTip does).</summary>
        private static float[] NormalizeSpacing(float[] spacings) => ConvertTipSpacings(spacings);
        /// <summary>Rounds the values to two decimals in place (as Dispense does).</summary>
        private static void CheckArray(float[] values) => RoundValues(values);
        /// <summary>The span of the selected channels: the spacings between the first and the last of them.</summary>
        private static float GetTipsYOffset(int[] tipIds, float[] spacings) => GetCurrentTipsLength(tipIds, spacings);
        /// <summary>A channel's number as the alarm details list it.</summary>
        private static string ChannelLabel(string channel) => channel;
        /// <summary>A channel id as the alarm details list it.</summary>
        private static string TipName(int channel) => channel.ToString();
        /// <summary>Watches for a Stop command while Aspirate runs: it halts the axes and ends the watch.</summary>
        private void AimTip(CancellationToken token)
        {
            while (!token.WaitHandle.WaitOne(50))
            {
                if (currentInterruptCammand == InterruptCammand.Stop)
                {
                    _axesComp?.StopMoveAll();
                    return;
                }
            }
        }
    }

    public partial class MachinemRNA
    {
        /// <summary>Cancels the camera work a pick starts beside its moves.</summary>
        private CancellationTokenSource tokenSourceCommonCamera = new CancellationTokenSource();
        /// <summary>The camera work of a pick: the machine has no camera here, so it only logs.</summary>
        private void goRun() => LogTraceInfo("camera work");
    }

    public partial class MachinemRNA
    {
        /// <summary>The machine's model (the Place texts differ for Matrix32).</summary>
        private ModelType machineModel => Model;
        /// <summary>The log of the Place steps.</summary>
        private readonly StepLog rsLog = new StepLog();
        /// <summary>The gripper an arm's axis set places with: it carries the set's name, as Pick finds it.</summary>
        private static string GetAxisNameByGripperType(AxisSet axisSet) => axisSet.Name;
        /// <summary>Watches for a Stop command while Place runs: it halts the axes and ends the watch.</summary>
        private void AutoCheckPlateHaveObject(CancellationTokenSource source)
        {
            while (!source.Token.WaitHandle.WaitOne(50))
            {
                if (currentInterruptCammand == InterruptCammand.Stop)
                {
                    _axesComp?.StopMoveAll();
                    return;
                }
            }
        }
    }

    /// <summary>Log of the mRNA Place steps.</summary>
    internal sealed class StepLog
    {
        public string GetLogContent(string step, string detail) => step + " " + detail;
        public void WriteLogAsync(string content) => Trace.WriteLine(content);
    }

    internal static class FloatExtensions
    {
        /// <summary>The absolute value (the pick and place compare distances with it).</summary>
        public static float Abs(this float value) => Math.Abs(value);
    }

    /// <summary>Channel names as the alarms report them: the channel's number.</summary>
    internal sealed class TipStringTranslator
    {
        private readonly TipsComp tips;
        public TipStringTranslator(TipsComp tips) { this.tips = tips; }
        public string TipStringFormat(string name) => tips?.GetTip(name)?.Id.ToString() ?? name;
    }

    /// <summary>Log of the mRNA tip jobs.</summary>
    internal static class DriverLog
    {
        public static void WriteLog(string message) => Trace.WriteLine(message);
    }

    /// <summary>Texts of the mRNA status-lamp job; each returns its key.</summary>
    internal sealed class mRNALanguage
    {
        public string CcLinkWriteIOErr() => MessageLookup.Get(nameof(CcLinkWriteIOErr));
    }

    /// <summary>Log of the mRNA jobs.</summary>
    internal static class LogExtensions
    {
        public static void Debug(string message) => Trace.WriteLine(message);
    }

    /// <summary>Names of the motion card's inputs.</summary>
    internal static class PublicConfig
    {
        /// <summary>Prefix of the in-position inputs; the arm's index follows it.</summary>
        public const string INPOS_DI = "INPOS";
    }

    internal static class PointListExtensions
    {
        extension(List<Point> points)
        {
            /// <summary>The number of points (the machine reads the list as an array).</summary>
            public int Length => points.Count;
        }
    }

    /// <summary>
    /// The helpers UnloadTip (MachinemRNA.UnloadTip.cs) calls: the arm it works with (the machine's first arm), its axis names,
    /// the moves it makes without the move lock, the gripper homing it runs beside its moves and the stop at its end.
    /// </summary>
}
