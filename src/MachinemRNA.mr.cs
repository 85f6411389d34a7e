using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverManager;
using DriverLib.Engine.Machine.X5.CombinedFunction;

namespace DriverLib.Engine
{
    /// <summary>
    /// The helpers the mRNA jobs call: logging, message lookups (every text is its key, as in the other
    /// message tables), the result flag of the step sequences and the background watch of a move.
    /// </summary>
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
    }

    public partial class MachinemRNA
    {
        /// <summary>Channel numbers as the caller counts them, turned into the head's numbering.</summary>
        private static int[] ConvertTipIDs(int[] ids) => ids == null ? new int[0] : ChannelTranslation.ChannelTransForm(ids);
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

}
