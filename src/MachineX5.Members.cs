using System.Linq;
namespace DriverLib.Engine
{
    /// <summary>
    /// Members the X5 jobs call that no part of the class declares: the texts of their failures
    /// (each returns its own name, as the message tables do).
    /// </summary>
    public partial class MachineX5
    {
        protected static string RuntimeErrorNotInit() => nameof(RuntimeErrorNotInit);
        protected static string InstructionErrorSterilizer() => nameof(InstructionErrorSterilizer);
        protected static string GetAxisSetErrInfo() => nameof(GetAxisSetErrInfo);
        protected static string GetSupportsSetErrInfo() => nameof(GetSupportsSetErrInfo);
        protected static string GetRequestInfoFromSocketFail() => nameof(GetRequestInfoFromSocketFail);

        // The job log: each job writes its request on entry and its result on exit.
        protected void LogInput(string message) => WriteLog("IN " + message);
        protected void LogOutput(string message) => WriteLog("OUT " + message);

        /// <summary>
        /// Runs beside the homing sequence (started as a task, cancelled at its end): answers a
        /// pause already pending, then ends.
        /// </summary>
        protected void Calibrate1000Escape() => WaitPause();
        /// <summary>
        /// Runs beside DistanceMeasure while the tips and axes clear the sensor's path (started as a
        /// task, cancelled at its end): resets the grippers unless the job already ended.
        /// </summary>
        protected void ThreadResetGripper(System.Threading.CancellationTokenSource source)
        {
            if (!source.IsCancellationRequested) _grippersComp.GripperResetAll();
        }

        /// <summary>
        /// Files the pictures of a measured rack under its class code. The machine here has no
        /// camera, so only the request is logged.
        /// </summary>
        protected HxResult AchieveMonitorPic(string classCode)
        {
            LogInput("AchieveMonitorPic:" + classCode);
            return new HxResult { Result = ResultType.Success, Information = classCode };
        }
        protected static string GetMachineNotInitializeInfo() => nameof(GetMachineNotInitializeInfo);
        protected static string GetMachineNotEmgstopInfo() => nameof(GetMachineNotEmgstopInfo);
        protected static string GetAxesNullInfo() => nameof(GetAxesNullInfo);
        protected static string GetMachineOperNoTackDataInfo() => nameof(GetMachineOperNoTackDataInfo);
        protected static string GetMachineOperFalure() => nameof(GetMachineOperFalure);
        protected static string GetMachineLimitPositionException() => nameof(GetMachineLimitPositionException);

        /// <summary>The log the ADP jobs write at once on entry and exit.</summary>
        protected DriverLibrary.LogWriter LogNotifyImmediately { get; } = new DriverLibrary.LogWriter();

        /// <summary>Ends what runs under the source's token, then frees the source.</summary>
        protected static void SafeDisposeCanceller(System.Threading.CancellationTokenSource source)
        {
            if (source == null) return;
            try { source.Cancel(); } catch (System.ObjectDisposedException) { }
            source.Dispose();
        }

        /// <summary>Runs beside an ADP move while pause is enabled: answers interrupts until the move ends.</summary>
        protected void MonitorMachineOperState(System.Threading.CancellationTokenSource source) => TaskWorking(source.Token);
        /// <summary>Runs beside Choice (its state is the job's cancellation token): answers interrupts until the job ends.</summary>
        private void MonitorEMGStop(object state) => TaskWorking((System.Threading.CancellationToken)state);
        // LoadTip: the host counts channels and lists per-channel values in its own order; the head's
        // order is the reverse (ChannelTranslation).
        protected static int[] ConvertChannels(int[] channels) => Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransForm(channels);
        protected static float[] ConvertSeparations(float[] separations) => Machine.X5.CombinedFunction.ChannelTranslation.ArrayReversal(separations);
        /// <summary>Per-channel heights reordered in place to the head's channel order.</summary>
        protected static void ConvertTargetZs(float[] targetZs) { if (targetZs != null) System.Array.Reverse(targetZs); }
        /// <summary>Y distance from the first chosen channel to the last, by the given spacings.</summary>
        protected static float GetSeparationOffset(int[] channels, float[] separations)
            => Machine.X5.CombinedFunction.ChannelTranslation.GetSelectedChannelDistance(channels, separations);
        /// <summary>Where channel (1-based) stands when the first channel is at target: moved in Y by the head's spacings,
        /// at its own Z (targetZs, one per channel in the head's order).</summary>
        protected DriverLibrary.Point3D GetChannelPosition(DriverLibrary.AxisSet axisSet, DriverLibrary.Point3D target, int channel, float[] targetZs)
            => _tipsComp.tips.GetPoint(channel, new DriverLibrary.Point3D(target.X, target.Y, targetZs[channel - 1], target.R));
        /// <summary>An axis' current position.</summary>
        protected static float gripe_Value(DriverLibrary.HXAxis axis) => axis.Position;
        // UnloadTip: the host's channel order and spacings turned to the arm's (ChannelTranslation).
        protected static int[] ToArmOrder(int[] channels) => Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransForm(channels);
        protected static float[] ToArmOrder(float[] separations) => Machine.X5.CombinedFunction.ChannelTranslation.ArrayReversal(separations);
        protected static float GetArmOffsetY(int[] channels, float[] separations) => GetSeparationOffset(channels, separations);
        protected DriverLibrary.Point3D GetChannelPoint(DriverLibrary.Point3D basePoint, int channel) => _tipsComp.tips.GetPoint(channel, basePoint);
        protected void OutputLog(string message) => WriteLog(message);
        /// <summary>Runs beside UnloadTip until the call ends; it waits for the cancel UnloadTip sends in finally.</summary>
        protected void MonitorUnloadTip(UnloadTipsMParamSH param, System.Threading.CancellationToken token) => token.WaitHandle.WaitOne();
        // MultiChoice
        protected void LogToFile(string message) => WriteLog(message);
        protected static void WaitTaskDone(System.Threading.Tasks.Task task) => task?.Wait();
        /// <summary>Runs beside MultiChoice until the job ends: answers interrupts.</summary>
        protected void ERRRelease(System.Threading.CancellationToken token) => TaskWorking(token);
        /// <summary>Raises the arm's channel index (0-based) by dz from where it stands.</summary>
        protected HxResult MoveZToP0(DriverLibrary.AxisSet axis, int index, float dz)
        {
            string name = axis.TipNames.ElementAtOrDefault(index);
            var z = name == null ? null : _tipsComp.GetAxis(name);
            bool ok = z != null && _tipsComp.MoveAbsOne(name, z.Position - dz, 100);
            return new HxResult { Result = ok ? ResultType.Success : ResultType.Fail, AlarmInfo = ok ? null : nameof(MoveZToP0) };
        }
        /// <summary>Runs beside Place until the job ends: answers interrupts (the load door is watched by the host).</summary>
        protected void WaitForLoadDoorOpening(System.Threading.CancellationToken token) => TaskWorking(token);
        // Coating
        /// <summary>Text lookup: like the message tables it returns the key it is given.</summary>
        protected static string GetLanguageResource(string key) => key;
        /// <summary>Number of channels of the head.</summary>
        protected int tipsMaxNum => _tipsComp.TipsAll.Count;
        protected float ShieldDistanceOfOnce => _tipsComp.ShieldDistanceOfOnce;
        /// <summary>Each channel's point: its X/Y offset on the head (config).</summary>
        protected ConfigComp _ConfigComp => new ConfigComp(_tipsComp.Tips.Select(t => new Point(t.OffsetX, t.OffsetY)));
        /// <summary>Runs beside Coating until the job ends: answers interrupts.</summary>
        protected void MonitorPowerStatus(System.Threading.CancellationToken token) => TaskWorking(token);
        // Mix: channels and per-channel heights turned to the head's order (as LoadTip), values rounded for the log.
        protected static int[] SortChannels(int[] channels) => ConvertChannels(channels);
        protected static void NormalizeValues(float[] values) => ConvertTargetZs(values);
        protected static float[] RoundValues(float[] values) => values?.Select(v => (float)System.Math.Round(v, 2)).ToArray();
        protected static float GetChannelOffset(int[] channels, float[] separations) => GetSeparationOffset(channels, separations);
        protected static float GetCurrentPos(DriverLibrary.HXAxis axis) => axis.Position;
        /// <summary>Runs beside Mix until the job ends: answers interrupts.</summary>
        protected void BackgroundMonitoringInterrupt(System.Threading.CancellationToken token) => TaskWorking(token);
        // Dispense
        protected void LogSimple(string message) => WriteLog(message);
        protected static int[] ReverseIndexes(int[] channels) => ConvertChannels(channels);
        /// <summary>The values in reverse order (a new array).</summary>
        protected static float[] ReverseArray(float[] values) => values?.Reverse().ToArray();
        protected static float GetGroupYOffset(int[] channels, float[] separations) => GetSeparationOffset(channels, separations);
        /// <summary>Channel number (1-based) of the named tip, 0 when unknown.</summary>
        protected int GetChannelNumber(string tipName) => _tipsComp.Tips.FindIndex(t => t.Name == tipName) + 1;
        /// <summary>A head channel number given back as the host's number.</summary>
        protected static string TranslateChannel(string channel)
            => int.TryParse(channel, out int n) ? Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransForm(new[] { n })[0].ToString() : channel;
        /// <summary>Started beside Dispense with no token of its own: answers a pause already pending, then ends.</summary>
        protected void MonitorKeyMutiRoda(DispenseMParamSH param) => WaitPause();
    }
}
