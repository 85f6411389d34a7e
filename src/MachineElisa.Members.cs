
using DriverLibrary;
using System.Collections.Generic;
using System.Threading;

namespace DriverLib.Engine
{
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
    

        /// <summary>The interrupt poller beside a job: the interrupt handler loop, until cancelled.</summary>
        private void AskInterrupt(CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>Where channel <paramref name="index"/> (1-based, of the arm's tips) stands when the head is at
        /// <paramref name="point"/>: shifted by the channel's configured offset.</summary>
        private Point3D GetTipPoint3D(AxisSet axisSet, Point3D point, int index) => _tipsComp.GetTipPosition(axisSet.Tips[index - 1], point);
        private Point3D GetTipTargetPoint(AxisSet axisSet, Point3D point, int index) => GetTipPoint3D(axisSet, point, index);
        private Point3D CalcTipPoint(AxisSet axisSet, int index, Point3D point) => GetTipPoint3D(axisSet, point, index);

        /// <summary>Text of the job's messages: like the message tables it returns the key it is given.</summary>
        private static string _P(string text) => MessageLookup.Get(text);

        /// <summary>Log line of a job step.</summary>
        private void AddInfo(string message) => WriteInfo(message);
        private string GetResourceStr(string key) => MessageLookup.Get(key);
        /// <summary>The watcher beside the mix: the interrupt handler loop, until cancelled.</summary>
        private void WatchMixProcess(CancellationToken token) => HandleInterruptCammand(token);

        private void AddLog(string message) => WriteInfo(message);
        /// <summary>The watcher beside the dispense: the interrupt handler loop, until cancelled.</summary>
        private void MonitorDispenseProcess(DispenseMParamSH param, CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>Completes a checked request: the channel count is the number of selected channels.</summary>
        private void ExsureTheGoodParameters(DispenseMParamSH param, int channelCount)
        {
            param.ChannelCount = channelCount;
            param.tipsNum = channelCount;
        }

        // Alarm texts of the dispense: like the message tables each returns its own name.
        private string ArmTypeNotSpecified() => MessageLookup.Get(nameof(ArmTypeNotSpecified));
        private string CaptureBlockSafeMov_ZFaild() => MessageLookup.Get(nameof(CaptureBlockSafeMov_ZFaild));
        private string ChannelDispenseError() => MessageLookup.Get(nameof(ChannelDispenseError));
        private string DispenseHeightIsOutOfRange() => MessageLookup.Get(nameof(DispenseHeightIsOutOfRange));
        private string DispenseNotStarted() => MessageLookup.Get(nameof(DispenseNotStarted));
        private string DispenseValueIsIllegal() => MessageLookup.Get(nameof(DispenseValueIsIllegal));
        private string DispenseVelocityofMaterialCannotBeLessThanZero() => MessageLookup.Get(nameof(DispenseVelocityofMaterialCannotBeLessThanZero));
        private string DispenseVelocityofTheAirgapCannotBeLessThanZero() => MessageLookup.Get(nameof(DispenseVelocityofTheAirgapCannotBeLessThanZero));
        private string GetEMGStop() => MessageLookup.Get(nameof(GetEMGStop));
        private string GetNotHome() => MessageLookup.Get(nameof(GetNotHome));
        private string GetNotInitalize() => MessageLookup.Get(nameof(GetNotInitalize));
        private string GetParameterIsIllegal() => MessageLookup.Get(nameof(GetParameterIsIllegal));
        private string GripperClawMoveFail() => MessageLookup.Get(nameof(GripperClawMoveFail));
        private string GripperZMoveFail() => MessageLookup.Get(nameof(GripperZMoveFail));
        private string HaveTipAspirateError() => MessageLookup.Get(nameof(HaveTipAspirateError));
        private string HaveTipDispenseError() => MessageLookup.Get(nameof(HaveTipDispenseError));
        private string HaveTipSOPALiqDetError() => MessageLookup.Get(nameof(HaveTipSOPALiqDetError));
        private string MixVolumeIsOutOfRange() => MessageLookup.Get(nameof(MixVolumeIsOutOfRange));
        private string MoveArmToSafeAreaFail() => MessageLookup.Get(nameof(MoveArmToSafeAreaFail));
        private string MoveArmZToSafeFail() => MessageLookup.Get(nameof(MoveArmZToSafeFail));
        private string MoveTipSpanFail() => MessageLookup.Get(nameof(MoveTipSpanFail));
        private string MoveToSourceXYFail() => MessageLookup.Get(nameof(MoveToSourceXYFail));
        private string SetAndMoveAbsMultipleError() => MessageLookup.Get(nameof(SetAndMoveAbsMultipleError));
        private string SetAndMoveRelFail() => MessageLookup.Get(nameof(SetAndMoveRelFail));
        private string SetDispenseCheckParameterFailure() => MessageLookup.Get(nameof(SetDispenseCheckParameterFailure));
        private string SourceHeightIsOutOfRange() => MessageLookup.Get(nameof(SourceHeightIsOutOfRange));
        private string SourceHeightIsOutOfRangeNew() => MessageLookup.Get(nameof(SourceHeightIsOutOfRangeNew));
        private string SourceHeightMustGreaterThanTheOffset() => MessageLookup.Get(nameof(SourceHeightMustGreaterThanTheOffset));
        private string SourceMaterialVolumeOffsetCannotBeLessThanZero() => MessageLookup.Get(nameof(SourceMaterialVolumeOffsetCannotBeLessThanZero));
        private string TipIsNotMounted() => MessageLookup.Get(nameof(TipIsNotMounted));
        private string TouchTipHeightIsOutOfRange() => MessageLookup.Get(nameof(TouchTipHeightIsOutOfRange));
        private string TouchTipMoveXFail() => MessageLookup.Get(nameof(TouchTipMoveXFail));
        private string TouchTipMoveYBackFail() => MessageLookup.Get(nameof(TouchTipMoveYBackFail));
        private string TouchTipMoveYFail() => MessageLookup.Get(nameof(TouchTipMoveYFail));
        private string VolumeExceedsTipCapacity() => MessageLookup.Get(nameof(VolumeExceedsTipCapacity));

        // Moves of the place: an arm axis, a gripper, two arm axes together, and the release.
        private bool MoveAbsolute(DriverManager.AxesComp axes, string axis, float position, int speed, bool wait, int timeout) => axes.MoveAbs(axis, position, speed, wait, timeout);
        private bool MoveAbsolute(DriverManager.GrippersComp grippers, string gripper, float position, int speed, float torque, int timeout) => grippers.Move(gripper, position, speed, torque, timeout);
        private bool MoveAxis(DriverManager.AxesComp axes, string x, string y, float px, float py, int speed, bool wait) => axes.MoveAbsXY(x, y, px, py, speed, wait);
        private bool ReleaseGripper(DriverManager.GrippersComp grippers, string gripper, float width, int speed, float torque, int timeout) => grippers.Move(gripper, width, speed, torque, timeout);

        /// <summary>Waits until an interrupt command is raised (true) or the token is cancelled (false).</summary>
        private bool WaitForInterruptCommand(CancellationToken token, out InterruptCammand command)
        {
            while (!token.IsCancellationRequested)
            {
                if (currentInterruptCammand != InterruptCammand.None)
                {
                    command = currentInterruptCammand;
                    return true;
                }
                token.WaitHandle.WaitOne(50);
            }
            command = currentInterruptCammand;
            return false;
        }

        /// <summary>Lets a watcher task end on its own; a fault it ends with is observed, not thrown.</summary>
        private static void NoWaitTask(System.Threading.Tasks.Task task)
            => task.ContinueWith(t => t.Exception, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);

        private void WriteLog(LogType type, string message) => WriteLog(type + " " + message);

        /// <summary>The barcode watcher beside the pick; this machine has no reader set up, so it waits for the pick to end.</summary>
        private void ReadBarcodeAndShowInfo(CancellationToken token) => token.WaitHandle.WaitOne();

        /// <summary>The channel number (1-based) shown for a channel's name.</summary>
        private string ConvertTipName(string tip) => (_tipsComp.Tips.FindIndex(t => t.Name == tip) + 1).ToString();
    
    }

    /// <summary>Elisa helpers its HomeZ/ADP jobs call: the axis names of an arm set and alarm text.</summary>

    /// <summary>Elisa helpers its UnloadTip, Dispense and Mix jobs call.</summary>
}
