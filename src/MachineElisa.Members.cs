using System.Collections.Generic;
using System.Threading;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>Elisa helpers its HomeZ/ADP jobs call: the axis names of an arm set and alarm text.</summary>
    public partial class MachineElisa
    {
        /// <summary>All axes of the in-memory components are enabled; nothing to switch on.</summary>
        private void DetermineAxisIsEnable() { }

        /// <summary>The tip Z axes of the arm (homed together).</summary>
        private string[] axisIndex(AxisSet ax) => ax.Tips;

        /// <summary>The tip channels checked for a mounted tip.</summary>
        private string[] TipAxisIndex(AxisSet ax) => ax.Tips;

        private string GripXIndex(AxisSet ax) => ax.GripperXAxisName;
        private string GripYIndex(AxisSet ax) => ax.GripperAxisName;
        private string GripperIndex(AxisSet ax) => ax.GripperAxisName;
        private string ZIndex(AxisSet ax) => ax.GripperZAxisName ?? ax.Z;

        /// <summary>The alarm text, followed by the source's own text when there is one.</summary>
        private string GetAlarmMessage(object source, string message) => source == null ? message : message + " " + source;

        /// <summary>Answers pauses while a move runs, every <paramref name="interval"/> ms, until cancelled.</summary>
        private void WaitPauseByInvoke(CancellationTokenSource cts, int interval)
        {
            while (!cts.IsCancellationRequested)
            {
                WaitPause();
                cts.Token.WaitHandle.WaitOne(interval);
            }
        }

        /// <summary>Log line of a job step.</summary>
        private void WriteInfo(string message) => System.Diagnostics.Trace.WriteLine(message);

        /// <summary>Blinks the reset indicator output while Home runs, until the token is cancelled; it ends switched off.</summary>
        private void IndicativeState(CancellationToken token)
        {
            bool on = false;
            while (!token.IsCancellationRequested)
            {
                on = !on;
                _axesComp?.WriteIOOutput("IndicatorLamp", on);
                token.WaitHandle.WaitOne(500);
            }
            _axesComp?.WriteIOOutput("IndicatorLamp", false);
        }

        private string GetNotInitializeInfo() => MessageLookup.Get(nameof(GetNotInitializeInfo));
        private string GetEMGStopInfo() => MessageLookup.Get(nameof(GetEMGStopInfo));
        private string GetNotFindAxisInfo() => MessageLookup.Get(nameof(GetNotFindAxisInfo));
        private string GetSensorHomeErrInfo() => MessageLookup.Get(nameof(GetSensorHomeErrInfo));
        private string InfoWithAlarmToInfo() => MessageLookup.Get(nameof(InfoWithAlarmToInfo));
    }
}
