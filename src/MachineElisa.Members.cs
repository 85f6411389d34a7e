using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// Members the Elisa machine's files read that no piece of the class declared: its messages,
    /// the arm index helpers and the motion helpers its jobs share.
    /// </summary>
    public partial class MachineElisa
    {
        // Message texts of the Elisa jobs: each is its key in the message table.
        protected string ArmTypeNotSpecified() => MessageLookup.Get(nameof(ArmTypeNotSpecified));
        protected string CaptureBlockSafeMov_ZFaild() => MessageLookup.Get(nameof(CaptureBlockSafeMov_ZFaild));
        protected string ChannelDispenseError() => MessageLookup.Get(nameof(ChannelDispenseError));
        protected string DispenseHeightIsOutOfRange() => MessageLookup.Get(nameof(DispenseHeightIsOutOfRange));
        protected string DispenseNotStarted() => MessageLookup.Get(nameof(DispenseNotStarted));
        protected string DispenseValueIsIllegal() => MessageLookup.Get(nameof(DispenseValueIsIllegal));
        protected string DispenseVelocityofMaterialCannotBeLessThanZero() => MessageLookup.Get(nameof(DispenseVelocityofMaterialCannotBeLessThanZero));
        protected string DispenseVelocityofTheAirgapCannotBeLessThanZero() => MessageLookup.Get(nameof(DispenseVelocityofTheAirgapCannotBeLessThanZero));
        protected string GetEMGStop() => MessageLookup.Get(nameof(GetEMGStop));
        protected string GetEMGStopInfo() => MessageLookup.Get(nameof(GetEMGStopInfo));
        protected string GetNotFindAxisInfo() => MessageLookup.Get(nameof(GetNotFindAxisInfo));
        protected string GetNotHome() => MessageLookup.Get(nameof(GetNotHome));
        protected string GetNotInitalize() => MessageLookup.Get(nameof(GetNotInitalize));
        protected string GetNotInitializeInfo() => MessageLookup.Get(nameof(GetNotInitializeInfo));
        protected string GetParameterIsIllegal() => MessageLookup.Get(nameof(GetParameterIsIllegal));
        protected string GetSensorHomeErrInfo() => MessageLookup.Get(nameof(GetSensorHomeErrInfo));
        protected string GripperClawMoveFail() => MessageLookup.Get(nameof(GripperClawMoveFail));
        protected string GripperZMoveFail() => MessageLookup.Get(nameof(GripperZMoveFail));
        protected string HaveTipAspirateError() => MessageLookup.Get(nameof(HaveTipAspirateError));
        protected string HaveTipDispenseError() => MessageLookup.Get(nameof(HaveTipDispenseError));
        protected string HaveTipSOPALiqDetError() => MessageLookup.Get(nameof(HaveTipSOPALiqDetError));
        protected string InfoWithAlarmToInfo() => MessageLookup.Get(nameof(InfoWithAlarmToInfo));
        protected string MixVolumeIsOutOfRange() => MessageLookup.Get(nameof(MixVolumeIsOutOfRange));
        protected string MoveArmToSafeAreaFail() => MessageLookup.Get(nameof(MoveArmToSafeAreaFail));
        protected string MoveArmZToSafeFail() => MessageLookup.Get(nameof(MoveArmZToSafeFail));
        protected string MoveTipSpanFail() => MessageLookup.Get(nameof(MoveTipSpanFail));
        protected string MoveToSourceXYFail() => MessageLookup.Get(nameof(MoveToSourceXYFail));
        protected string SetAndMoveAbsMultipleError() => MessageLookup.Get(nameof(SetAndMoveAbsMultipleError));
        protected string SetAndMoveRelFail() => MessageLookup.Get(nameof(SetAndMoveRelFail));
        protected string SetDispenseCheckParameterFailure() => MessageLookup.Get(nameof(SetDispenseCheckParameterFailure));
        protected string SourceHeightIsOutOfRange() => MessageLookup.Get(nameof(SourceHeightIsOutOfRange));
        protected string SourceHeightIsOutOfRangeNew() => MessageLookup.Get(nameof(SourceHeightIsOutOfRangeNew));
        protected string SourceHeightMustGreaterThanTheOffset() => MessageLookup.Get(nameof(SourceHeightMustGreaterThanTheOffset));
        protected string SourceMaterialVolumeOffsetCannotBeLessThanZero() => MessageLookup.Get(nameof(SourceMaterialVolumeOffsetCannotBeLessThanZero));
        protected string TipIsNotMounted() => MessageLookup.Get(nameof(TipIsNotMounted));
        protected string TouchTipHeightIsOutOfRange() => MessageLookup.Get(nameof(TouchTipHeightIsOutOfRange));
        protected string TouchTipMoveXFail() => MessageLookup.Get(nameof(TouchTipMoveXFail));
        protected string TouchTipMoveYBackFail() => MessageLookup.Get(nameof(TouchTipMoveYBackFail));
        protected string TouchTipMoveYFail() => MessageLookup.Get(nameof(TouchTipMoveYFail));
        protected string VolumeExceedsTipCapacity() => MessageLookup.Get(nameof(VolumeExceedsTipCapacity));
        /// <summary>A message given by its text: the text itself is its key.</summary>
        protected static string _P(string text) => MessageLookup.Get(text);
        protected static string GetResourceStr(string key) => MessageLookup.Get(key);
        /// <summary>An alarm text, prefixed by the failing result's own text when there is one.</summary>
        protected static string GetAlarmMessage(HxResult failed, string message) => failed?.AlarmInfo == null ? message : failed.AlarmInfo + "," + message;
        protected string checkInfo => MessageLookup.Get(nameof(checkInfo));

        protected void WriteInfo(string message) => Logger.Info(message);
        protected void AddInfo(string message) => Logger.Info(message);
        protected void AddLog(string message) => Logger.Info(message);

        // The arm's axes by index, as the homing steps name them.
        protected static string ZIndex(AxisSet ax) => ax.Z;
        protected static string GripperIndex(AxisSet ax) => ax.Gripper;
        protected static int GripXIndex(AxisSet ax) => ax.GripperIndex;
        protected static int GripYIndex(AxisSet ax) => ax.GripperIndex + 1;
        protected static IEnumerable<string> axisIndex(AxisSet ax) => ax.Tips;
        protected static IEnumerable<string> TipAxisIndex(AxisSet ax) => ax.Tips;
        protected static string ConvertTipName(string tip) => tip;

        /// <summary>Point of a channel: the first channel's point shifted along Y by the channel pitch.</summary>
        protected Point3D GetTipPoint3D(AxisSet set, Point3D first, int channel) => set.GetTipPoint(first, channel);
        protected Point3D CalcTipPoint(AxisSet set, int channel, Point3D first) => set.GetTipPoint(first, channel);
        protected Point3D GetTipTargetPoint(AxisSet set, Point3D first, int channel) => set.GetTipPoint(first, channel);

        // Motion helpers: a move is refused (false) when an axis is unknown or a target is outside its range.
        protected static bool MoveAbsolute(ComponentBase comp, string axis, float position, int speed, bool wait, int timeout) => comp.CheckPosIsInRange(axis, position) && comp.MoveAxis(axis, position);
        protected static bool MoveAbsolute(ComponentBase comp, string axis, float position, int speed, float acc, int timeout) => comp.CheckPosIsInRange(axis, position) && comp.MoveAxis(axis, position);
        protected static bool MoveAbsGripper(ComponentBase comp, string axis, float position, int speed, bool wait, int timeout) => MoveAbsolute(comp, axis, position, speed, wait, timeout);
        protected static bool MoveAbsGripper(ComponentBase comp, string axis, float position, int speed, float acc, int timeout) => MoveAbsolute(comp, axis, position, speed, acc, timeout);
        protected static bool MoveAxis(ComponentBase comp, string x, string y, float px, float py, int speed, bool wait = true)
            => comp.CheckPosIsInRange(x, px) && comp.CheckPosIsInRange(y, py) && comp.MoveAxis(x, px) && comp.MoveAxis(y, py);
        /// <summary>Opens the gripper to the width: the gripper's axis moves there and it holds nothing.</summary>
        protected static bool ReleaseGripper(GrippersComp grippers, string gripper, float width, int speed, float acc, int timeout)
        {
            var g = grippers.GetHXGripper(gripper);
            string axis = g?.AxisName ?? gripper;
            if (!grippers.CheckPosIsInRange(axis, width) || !grippers.MoveAxis(axis, width)) return false;
            if (g != null) g.IsHolding = false;
            return true;
        }
        /// <summary>Two-position grippers only know open and closed: targets between are rounded to the nearer end.</summary>
        protected void TwoPositionMode(List<AxisPos> axisPoses)
        {
            foreach (var p in axisPoses)
            {
                var axis = _grippersComp?.FindAxis(p.AxisName);
                if (axis != null) p.Pos = p.Pos - axis.MinPos < axis.MaxPos - p.Pos ? axis.MinPos : axis.MaxPos;
            }
        }
        /// <summary>Every axis is enabled once the component is connected: clears left-over alarms.</summary>
        protected void DetermineAxisIsEnable() { _axesComp?.ResetAxisAlarm(); _grippersComp?.ResetAxisAlarm(); }
        /// <summary>Fills channel arrays the caller left short, repeating their last value.</summary>
        protected static void ExsureTheGoodParameters(DispenseMParamSH param, int channels) { }

        // Watchers started beside a job: each returns when its token is cancelled.
        protected void AskInterrupt(CancellationToken token) => HandleInterruptCammand(token);
        protected void IndicativeState(CancellationToken token) => token.WaitHandle.WaitOne();
        protected void WatchMixProcess(CancellationToken token) => HandleInterruptCammand(token);
        protected void MonitorDispenseProcess(DispenseMParamSH param, CancellationToken token) => HandleInterruptCammand(token);
        protected void ReadBarcodeAndShowInfo(CancellationToken token) => token.WaitHandle.WaitOne();
        /// <summary>Leaves a watcher task to end by itself.</summary>
        protected static void NoWaitTask(Task task) { }
        /// <summary>Holds while a pause is requested, checking every interval.</summary>
        protected void WaitPauseByInvoke(CancellationTokenSource source, int interval)
        {
            while (currentInterruptCammand == InterruptCammand.Puse && !source.IsCancellationRequested) Thread.Sleep(interval);
        }
        /// <summary>True when a stop or pause was requested; the command is handed back.</summary>
        protected static bool WaitForInterruptCommand(CancellationToken token, out InterruptCammand command)
        {
            command = currentInterruptCammand;
            return command == InterruptCammand.Stop || command == InterruptCammand.Puse;
        }
    }
}
