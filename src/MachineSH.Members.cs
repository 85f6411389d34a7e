using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members MachineSH's pieces call that no piece declares: its log, its interrupt registration,
    // its background watchers and its small settings.
    public partial class MachineSH
    {
        private readonly LogWriter log = new LogWriter();
        private readonly XBarCode _xBarCode = new XBarCode();
        private CancellationTokenSource _registeredInterrupt;
        private readonly List<AlarmCodeType> _activeAlarms = new List<AlarmCodeType>();

        /// <summary>When set, the lamp, FFU and home jobs answer at once without touching hardware.</summary>
        public bool EnableEmulation { get; set; }
        /// <summary>Set while a background job (the mix liquid monitor) is running.</summary>
        public bool IsBusy { get; set; }

        /// <summary>The tip Z axis the ADP watchers poll.</summary>
        private string TipZAxis => ExceptionKeys.Z_AXIS;
        /// <summary>Heights the ADP watchers poll against: unload starts at its init height, moves end at the safe height.</summary>
        private readonly UnloadMoveSetting UnloadMparam = new UnloadMoveSetting();
        private readonly ZMoveSetting zMoveMparam = new ZMoveSetting();

        private void SaveLog(string message) => log.Info(message);
        private string GetLanguageInfo(string key) => MessageLookup.Get(key);
        private HxResult Interrupt(InterruptCammand command, bool isImmediatelyPause, double timeoutSeconds) => Interrupt((int)command, isImmediatelyPause, timeoutSeconds);
        /// <summary>Where tip tipId (1-based) of the arm sits when the head is at the given point.</summary>
        private Point3D GetTipPosition(AxisSet arm, int tipId, Point3D point) => _tipsComp.GetTipPosition(arm.TipNames[tipId - 1], point);
        private void _Log(string message) => log.Debug(message);
        private float GetCurrPos(HXAxis axis) => axis == null ? 0f : axis.Position;

        /// <summary>Registers the token source that an interrupt arriving during the job cancels.</summary>
        private void RegisterInterrupt(CancellationTokenSource source)
        {
            _registeredInterrupt = source;
            if (currentInterruptCammand != InterruptCammand.None) source.Cancel();
        }
        private void DeRegisterInterrupt() => _registeredInterrupt = null;

        /// <summary>Reads every axis's alarm state; true when none is in alarm.</summary>
        private bool AlarmControl(out bool[] values)
        {
            var axes = _axesComp == null ? new List<HXAxis>() : _axesComp.Axes;
            values = axes.Select(a => a.IsAlarm).ToArray();
            return !values.Any(v => v);
        }
        /// <summary>Raises the given alarm codes (set) or clears them; null with false clears all.</summary>
        private void AlarmControl(AlarmCodeType[] codes, bool set)
        {
            lock (_activeAlarms)
            {
                if (!set) { if (codes == null) _activeAlarms.Clear(); else _activeAlarms.RemoveAll(codes.Contains); }
                else if (codes != null) _activeAlarms.AddRange(codes.Except(_activeAlarms));
            }
        }

        /// <summary>Turns the OD pump signal on; fails when the output is not configured.</summary>
        private bool RunODPumpSignal() => _axesComp.SetPort("ODPump", true);

        /// <summary>Moves each listed axis to its position (the XY travel before a mix).</summary>
        private bool GoHallingPosition(List<AxisPos> positions) => positions.All(p => _axesComp.Move(p.AxisName, p.Pos));

        /// <summary>Resets the drive interlock (axis alarms) once while a tip load runs.</summary>
        private void UnInterruptableMove() => _axesComp?.ResetAxisAlarm();

        private static void ObjectDispose(IDisposable item)
        {
            try { item?.Dispose(); } catch (ObjectDisposedException) { }
        }

        /// <summary>Reads the emergency-stop input once for the pick: a raised input sets the machine in emergency stop.</summary>
        private void SetEMG(CancellationToken token)
        {
            if (token.IsCancellationRequested || _axesComp == null) return;
            if (_axesComp.GetIO("IO_EMGStop", out bool emg) && emg) isEMGStop = true;
        }

        /// <summary>Keeps the gripper jaws open while a place runs, until the token is cancelled.</summary>
        private void KeepJawOpen(CancellationToken token)
        {
            while (WaitOrStop(token))
                foreach (var g in _grippersComp.Grippers.Where(g => !g.IsOpen && !g.IsHolding)) g.IsOpen = true;
        }

        /// <summary>Watches for an interrupt while the job runs and cancels the registered token source when one arrives.</summary>
        private void WatchInterruptSignal(CancellationToken token)
        {
            while (WaitOrStop(token))
                if (currentInterruptCammand != InterruptCammand.None) { _registeredInterrupt?.Cancel(); return; }
        }

        /// <summary>Holds the aspirating tips where they are until the aspirate ends or an interrupt arrives.</summary>
        private void KeepUpOrDownTip(AspirateMParamSH param, CancellationTokenSource source)
        {
            while (WaitOrStop(source.Token))
                if (currentInterruptCammand != InterruptCammand.None) return;
        }

        /// <summary>Waits a poll interval; false once the token is cancelled or its source disposed.</summary>
        private static bool WaitOrStop(CancellationToken token)
        {
            try { return !token.WaitHandle.WaitOne(20); }
            catch (ObjectDisposedException) { return false; }
        }

        private class UnloadMoveSetting { public float tunloadStartPosZInit { get; set; } }
        private class ZMoveSetting { public float zSafePos { get; set; } }
    }

    /// <summary>JSON helper MachineSH's mix logs its parameters with.</summary>
    internal static class Utils
    {
        public static string ToJson(object value) => JsonConvert.SerializeObject(value);
    }

    /// <summary>The DO names MachineSH reads the lamp and FFU states from: the outputs its jobs switch.</summary>
    internal static class DOConfigHelper
    {
        public static string FloodlightDO => ExceptionKeys.ILLUMINANT;
        public static string FFUDO => ExceptionKeys.FFU_DEVICE;
        public static string SterilizingLampDO => "UVLamp";
        public static string SterilizingLamp2DO => "UVLamp2";
        public static string FfuAlarm => "FFUAlarm";
    }
}
