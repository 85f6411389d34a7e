using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using DriverManager;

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
