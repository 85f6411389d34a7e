
using DriverLibrary.Device.ZMotionIO;
using DriverLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System;

namespace DriverLib.Engine
{
    public partial class MachineX3
    {
        /// <summary>Message keys of the X3 jobs' failures.</summary>
        internal static class Program
        {
            public const string UNINTIALIZE = nameof(UNINTIALIZE);
            public const string HARDWARE = nameof(HARDWARE);
            public const string OPERATION = nameof(OPERATION);
            public const string OTHER = nameof(OTHER);
        }

        /// <summary>Digital IO group and bit names; a signal is addressed as "Group.Bit".</summary>
        protected enum Output { X0 }
        protected enum OutIndex { Bit00, Bit23, Bit26 }
        protected enum InputIndex { Bit10 }

        /// <summary>Roles of the axes of an X3 arm (AxisSet keys).</summary>
        protected enum SHLH_AxisType { _X, _Y, _Z1, _Z2, _S, _GRIPPER }

        /// <summary>Interrupt sources; IN_ALARM is the alarm interrupt (3) the jobs send before homing.</summary>
        protected enum InterruptSource { IN_ALARM = 3 }

        /// <summary>Signal lights the jobs flash while they run.</summary>
        public enum SignalNames { MoveStop }

        /// <summary>The X3 has the IO board that the status getters read (floodlight, lamps, FFU).</summary>
        protected bool isGrating = true;

        /// <summary>Position accuracy the gripper moves of the scan sequence ask for.</summary>
        protected float targetAccuracy = 0.1f;

        /// <summary>Set to let a frozen mix continue (the mix waits on it between its steps).</summary>
        protected readonly ManualResetEvent freezeEvent = new ManualResetEvent(true);

        protected string GetLanguageInfo(string key) => MessageLookup.Get(key);

        // Helpers of SterilizingLamp: its texts, the IO write and the log lines.
        private bool IsLanguageSet() => !string.IsNullOrEmpty(Language);
        private static string GetString(int id) => MessageLookup.Get(id.ToString());
        private static string GetSterilizingLampText() => nameof(GetSterilizingLampText);
        private static string GetAxesNotInitializedText() => nameof(GetAxesNotInitializedText);
        private static string GetAxesNotConnectedText() => nameof(GetAxesNotConnectedText);
        private static string GetSetOutputFailedText() => nameof(GetSetOutputFailedText);
        private static string ConcatStrings(params string[] parts) => string.Concat(parts);
        private static string ConcatObjects(object first, object second) => string.Concat(first, second);
        private static object FormatAlarm(string text, string separator, string name) => string.Concat(text, separator, name);
        private static bool IsAxesConnected(DriverManager.AxesComp axes) => axes.Connected;
        private static string GetAxesName(DriverManager.AxesComp axes) => axes.Name;
        private static bool SetOutput(DriverManager.AxesComp axes, string name, bool value) => axes.SetDO(name, value);
        private static string SerializeResult(HxResult result) => Newtonsoft.Json.JsonConvert.SerializeObject(result);
        private void WriteLog(object message) => base.WriteLog((string)message);

        // Helpers of the ADP jobs: the channel names of an arm, its tips and their plunger range.
        internal static object FormatText(object format, object arg0) => string.Format((string)format, arg0);
        internal static object GetTipNames(object axisSet) => ((AxisSet)axisSet).Tips;
        internal static object GetZAxisNames(object axisSet) => ((AxisSet)axisSet).Tips;
        internal static object GetTipAxis(object tips, object name) => ((DriverManager.TipsComp)tips).FindAxis((string)name);
        internal static object GetTip(object tips, object name) => ((DriverManager.TipsComp)tips).GetTip((string)name);
        /// <summary>The plunger (S) of a channel is the tip itself: its position is the volume it holds.</summary>
        internal static object GetTipSAxis(object tip) => tip;
        internal static float GetTipMaxPosition(object tip) => ((HXTip)tip).MaxVolume;
        internal static float GetPosition(object tipSAxis) => ((HXTip)tipSAxis).Volume;

        /// <summary>
        /// Runs beside an ADP move while pause control is on: answers a pause already pending, then
        /// ends (the job waits for it in its finally block).
        /// </summary>
        private void WatchControlPause(int armIndex, CancellationToken token)
        {
            if (!token.IsCancellationRequested)
                WaitPause();
        }

        // Nothing in the tree says what the X3 sets up at construction beyond the base machine.
        private void InitializeMachine() { }
        private static void InitializeStatic() { }

        /// <summary>
        /// Drop point of channel <paramref name="index"/> (1-based) of an arm: the start point
        /// shifted by the arm's channel gap for each channel before it.
        /// </summary>
        protected Point3D GetPosByIndex(AxisSet axisSet, Point3D start, int index)
            => new Point3D(start.X, start.Y + (index - 1) * axisSet.ChannelGap, start.Z);

        /// <summary>
        /// Flashes the signal light <paramref name="signal"/> (an output of that name) every
        /// <paramref name="tick"/> ms until the token is cancelled, then leaves it off.
        /// </summary>
        protected void FlickerLightsByTick(int tick, SignalNames signal, CancellationToken token)
        {
            string output = signal.ToString();
            bool on = false;
            while (!token.IsCancellationRequested)
            {
                on = !on;
                _axesComp?.SetDO(output, on);
                token.WaitHandle.WaitOne(tick);
            }
            _axesComp?.SetDO(output, false);
        }

        // Helpers of Mix: an axis position and a channel fault code.
        private static float AxisVal(HXAxis axis) => axis.Position;
        private static AlarmCodeType ErrorCodeParse(int code) => (AlarmCodeType)code;

        /// <summary>Runs beside a pick: writes the arm and gripper positions to the log once.</summary>
        private void logTask()
        {
            if (_axesComp != null)
                this.Debug(string.Join(",", _axesComp.Axes.Select(a => a.Name + "=" + a.Position)));
        }

        // Helpers of Place: the request text, the interrupt listener and its handler.
        private static string KeyValuePairToString(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);

        /// <summary>Handler of an interrupt during a place: stops the gripper unit.</summary>
        private void a_GrippingInterrupt() => _grippersComp?.StopMoveAll();

        /// <summary>
        /// Starts the interrupt listener of a job: when an interrupt command is pending it runs the
        /// handler once; the job cancels the token and waits for it.
        /// </summary>
        protected static System.Threading.Tasks.Task AcceptInterruptSignal(Type machineType, Action handler, CancellationToken token)
            => System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (!token.IsCancellationRequested && currentInterruptCammand != InterruptCammand.None)
                    handler();
            }, token);

        protected string LoadLanguageByKey(string key) => key;

        protected void WriteLineToLog(string message) => base.WriteLog(message);

        protected string TakeAxisNameMappingAsChinese(string[] names) => string.Join(",", names);

        protected HxResult Interrupt(InterruptSource source, bool isImmediatelyPause, double timeoutSeconds) => Interrupt((int)source, isImmediatelyPause, timeoutSeconds);


        // Message texts of the ADP jobs.
        internal static object UnloadTipText() => nameof(UnloadTipText);
        internal static object ZMoveText() => nameof(ZMoveText);
        internal static object SMoveText() => nameof(SMoveText);
        internal static object ParameterText() => nameof(ParameterText);
        internal static object DropTipFailedText() => nameof(DropTipFailedText);
        internal static object MoveZFailedText() => nameof(MoveZFailedText);
        internal static object MoveSFailedText() => nameof(MoveSFailedText);
        internal static object OutOfRangeText() => nameof(OutOfRangeText);

        // Message texts of Pick.
        protected const string hx000043 = nameof(hx000043);
        protected const string hx000044 = nameof(hx000044);
        protected const string hx000045 = nameof(hx000045);
        protected const string hx000046 = nameof(hx000046);
        protected const string hx000050 = nameof(hx000050);
        protected const string hx000053 = nameof(hx000053);
        protected const string hx000054 = nameof(hx000054);
        protected const string hx000055 = nameof(hx000055);
        protected const string hx000056 = nameof(hx000056);
        protected const string hx000058 = nameof(hx000058);
        protected const string hx000063 = nameof(hx000063);
        protected const string hx000067 = nameof(hx000067);
        protected const string hx000068 = nameof(hx000068);
        protected const string hx000069 = nameof(hx000069);
        protected const string str000002 = nameof(str000002);
        protected const string str000003 = nameof(str000003);

        /// <summary>
        /// Focus point of channel <paramref name="channel"/> (1-based) for a pick-up on arm
        /// <paramref name="armId"/>: the rack XY, shifted along Y by the channel gap, and the Z
        /// that the request gives for that channel (its place in Index1_6; the last one when
        /// fewer Positions are given).
        /// </summary>
        private Point3D getFoc(int channel, int armId, RobotPickupBTParam bt)
        {
            LoadTipsMParamSH p = bt.Param;
            int i = Math.Min(Array.IndexOf(p.Index1_6, channel), p.Positions.Length - 1);
            return new Point3D(p.Pos[0], p.Pos[1] + (channel - 1) * p.yChannelGapVal, p.Positions[Math.Max(i, 0)]);
        }
    

        /// <summary>The parameter of the scan sequence; the host sets it before ExcuteActions.</summary>
        public DispenseMParamSH Ph3Param { get; set; }

        /// <summary>Axis set of the scan: arm 1, which names the channel axes and the grab axes.</summary>
        protected AxisSet _hotelAxisSet => _axesComp?.GetComponentValue<AxisSet>(1);

        /// <summary>The card whose soft digital inputs trigger the camera: the motion card.</summary>
        protected DriverManager.AxesComp _dipcomp => _axesComp;

        /// <summary>Distance a channel Z is lifted back by before a scan (nothing in the tree gives another value).</summary>
        protected float Z_Rest_Pos = 10f;

        private readonly object _mtx = new object();
        protected CancellationTokenSource _cancellationScanTipSource = new CancellationTokenSource();
        protected CancellationTokenSource _cancellationScanSource = new CancellationTokenSource();

        /// <summary>Set when an interrupt must be handled at the next cancel check of a scan.</summary>
        public bool IsInterrupting { get; set; }

        /// <summary>
        /// Runs the steps of an action list in order; the first step that does not succeed ends the
        /// list, and its code is returned.
        /// </summary>
        protected ErrCode ExecuteActionList(List<ActionBase> actionList)
        {
            for (int i = 0; i < actionList.Count; i++)
            {
                ErrCode code = actionList[i].Execute();
                if (code != ErrCode.Success)
                {
                    WriteLog("ExecuteActionList: step " + (i + 1) + " (" + actionList[i].GetType().Name + ") " + code);
                    return code;
                }
            }
            return ErrCode.Success;
        }
    
    }

    /// <summary>
    /// Members the X3 jobs call that no part of the class declares: its message keys (each
    /// returns its own name, as the message tables do), the IO names of its status bits, its
    /// axis roles and the small helpers its jobs share.
    /// </summary>


    /// <summary>
    /// The X3 jobs' debug log line (called as this.Debug, so inside the class the name Debug still
    /// means System.Diagnostics.Debug).
    /// </summary>
    internal static class MachineX3Log
    {
        public static void Debug(this MachineX3 machine, string message) => machine.WriteLog(message);
    }

    /// <summary>Members the X3 scan sequence (ExcuteActions) calls that no part of the class declares.</summary>
}
