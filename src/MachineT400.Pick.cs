/*
 * Runs a pick sequence for one gripper. It first checks machine state, axis sets and parameters,
 * range-checks every target, and only then starts a background interrupt monitor, which the
 * finally block cancels and waits for. It retracts the tips and the needle, then picks one of four
 * approach paths depending on whether the gripper Z axis and its target lie above SafeHeightZ. It
 * drives the arm Z to MaterialHeightEnd, closes the jaw to patchJaw with GripForce, raises Z back
 * to MaterialHeightBase and confirms the object is held. A CheckAndResponseInterruptSignal call
 * follows each completed move and can end the sequence early.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// 机械手取放并夹取物料，同时机械手夹爪张开
        /// </summary>
        public override HxResult Pick(GripTransportMParam param)
        {
            // Runs before any LangRes alarm text is assigned below.
            SetLanguage();
            // Starts as a failure. Only the success path near the end sets Success, so every early
            // return reports Fail, with AlarmInfo naming the step that stopped. Information stays
            // "OK" even on failure.
            HxResult enableMarkCheckResult = new HxResult() { Information = "OK", Result = ResultType.Fail };
            // isSucc is reused for the outcome of every move and check that follows.
            bool isSucc = false;
            // Filled by reference from both CheckObjectInHand calls. The method continues only
            // when it comes back true.
            bool hasObj = false;
            // Stays null until the monitor task starts. The finally block tests for null, so
            // returns made before the monitor starts skip the wait.
            Task task = null;
            // Its token is shared with the monitor task and cancelled in the finally block on
            // every exit path.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears the interrupt command kept as a static on MachineBase, so this operation
            // starts with no pending command.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // Logs the full parameter object as JSON before any check, so rejected calls also
            // leave their input in the log.
            LogHelper.WriteLog("Pick param: " + JsonConvert.SerializeObject(param));
            // Fixed distance for the half-speed first rise after gripping. It is used only in the
            // two-stage rise near the end.
            float checkSecondPosZ = 20f;
            try
            {
                // The four machine-state checks run in this order: connected, initialized, homed,
                // not emergency-stopped. The first one that fails returns at once. For the
                // connection case, GetConnectInfo supplies the alarm text.
                if (!this.Connected) 
                {
                    enableMarkCheckResult.AlarmInfo = GetConnectInfo(); 
                    return enableMarkCheckResult;
                }
                if (!this.isInitialize)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.NotInitialized;
                    return enableMarkCheckResult;
                }
                if (!this.isHome)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.NotHomed;
                    return enableMarkCheckResult;
                }
                if (this.isEMGStop) 
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.EmergencyStopped;
                    return enableMarkCheckResult;
                }
                // The axis sets are read by index 1 and 2, and a null entry returns
                // AxisSetNotFound. axisSetX supplies every axis, tip and gripper name used in the
                // rest of the method.
                AxisSet axisSetX = (AxisSet)this._axesComp[1];
                if (axisSetX == null)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.AxisSetNotFound; 
                    return enableMarkCheckResult;
                }
                AxisSet axisSetZ = (AxisSet)this._axesComp[2];
                if (axisSetZ == null)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.AxisSetNotFound; 
                    return enableMarkCheckResult;
                }
                // Equal heights pass. Base above End is rejected, because the grip happens at End,
                // the retreat returns to Base, and the two-stage rise works from End minus Base.
                if (param.MaterialHeightBase > param.MaterialHeightEnd)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.MaterialHeightError; 
                    return enableMarkCheckResult;
                }
                // Gripper jaw and gripper Z targets, checked separately from the arm axes.
                List<AxisPos> gripperPositions = new List<AxisPos>();
                // The gripper's open, close, grasp-max, safe-height and default X/Y values drive
                // every jaw target and safety decision below.
                HXGripper gripper = (HXGripper)this._grippersComp.GetGrip(axisSetX.GripperName);
                //安全高度大于等于3mm的张开平行指伸出，否则缩回一点
                float patchJaw = param.SafeOffsetZ < 3 ? gripper.PatchJawOpenPosition - gripper.PatchJawClosePosition - param.ClampOffset * 2 : gripper.PatchJawGraspMaxPosition - gripper.PatchJawClosePosition - param.ClampOffset * 2;
                // patchJaw is the final grip target. It is the open position (SafeOffsetZ below 3)
                // or the grasp-max position, minus the close position, minus ClampOffset on each
                // side. For example, open 40, close 10 and ClampOffset 1 give 40 - 10 - 2 = 28.
                // The value is range-checked here and used again for the closing move.
                gripperPositions.Add(new AxisPos(axisSetX.JawAxisName, patchJaw));   
                // The gripper Z target joins the range check only when the gripper reports a Z
                // axis.
                if (gripper.HasZAxis) gripperPositions.Add(new AxisPos(axisSetX.GripperZAxisName, param.TargetPositionZ));
                // The helper receives the current result object and hands back the one to return
                // when any position is out of range.
                if (!this.CheckGripperPosIsInRange(gripperPositions, enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;

                // Target Y and X and both material heights are checked against the arm axes before
                // any motion starts. MaterialHeightEnd and MaterialHeightBase are both checked on
                // the same arm Z axis.
                List<AxisPos> axesPositions = new List<AxisPos>();
                axesPositions.Add(new AxisPos(axisSetX.YAxisName, param.TargetPositionY));
                axesPositions.Add(new AxisPos(axisSetX.XAxisName, param.TargetPositionX));
                axesPositions.Add(new AxisPos(axisSetX.ZAxisName, param.MaterialHeightEnd));
                axesPositions.Add(new AxisPos(axisSetX.ZAxisName, param.MaterialHeightBase));
                if (!this.CheckAxisPosIsInRange(axesPositions, enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                // The monitor runs on its own task with the shared token. From this point the
                // finally block cancels it and waits for it, whichever way the method exits.
                task = Task.Factory.StartNew(() => this.MonitorInterruptSignal(cts.Token), cts.Token);
                // A GripForce of exactly 0 is rejected. The value is passed as the force of the
                // closing jaw move.
                if (param.GripForce == 0f)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.ParameterError + LangRes.GripForceName;
                    return enableMarkCheckResult;
                }
                // The first in-hand check passes false as its second argument. The sequence
                // continues only when the call succeeds and hasObj is set to true. The final check
                // near the end passes true instead.
                isSucc = this._grippersComp.CheckObjectInHand(axisSetX.GripperName, false, ref hasObj, true);
                if (!isSucc || !hasObj) 
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.ObjectInHandError; 
                    return enableMarkCheckResult; 
                }
                // Collects the tip axes whose HomeRank is above 0. If there is at least one, every
                // name in TipNames is sent to 0, not only those tips. One zero is built per tip
                // name; three tip names give {0, 0, 0}.
                List<HXAxis> checkAxis = axisSetX.TipAxisNames.Select(name => this._tipsComp.GetAxis(name)).ToList().FindAll(x => x.HomeRank > 0);
                if (checkAxis.Count > 0)
                {
                    // Registers the tips as the moving set before the move is issued. The same
                    // pattern, naming the axes before each move, repeats for every move below.
                    SetCurrentMoveTipNames(axisSetX.TipNames, true);
                    isSucc = this._tipsComp.MoveAbsZ(axisSetX.TipNames, Enumerable.Repeat(0.0f, axisSetX.TipNames.Length).ToArray(), 100);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.AxisMoveError;
                        return enableMarkCheckResult;
                    }
                    // The interrupt check runs only after the tip move has returned true. Every
                    // later move follows the same order: move, test isSucc, then interrupt check.
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                // The needle moves only when it is more than 0.01 from 9. At 8.995, for example,
                // no move is issued and no interrupt check runs.
                float targetPosTipAneedle = 9f;
                float curPosTipAneedle = this._tipsComp.GetAxis(axisSetX.NeedleTipName).CurrentPosition;
                if (Math.Abs(curPosTipAneedle - targetPosTipAneedle) > 0.01)
                {
                    isSucc = this._tipsComp.MoveAbsZ(targetPosTipAneedle, 100);//针后退到安全位置
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.NeedleMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                // First throws when no gripper axis has that name. The catch block turns that into
                // a failed result carrying the exception text. gripperAxisZ is read again later
                // for its SafePosition.
                HXAxis gripperAxisZ = this._grippersComp.Axes.First(e => e.Name == axisSetX.GripperZAxisName);
                // Both flags use a strict greater-than against SafeHeightZ, so a position exactly
                // at SafeHeightZ counts as not over. Together the two flags choose one of four
                // paths: gripper not over and target over; gripper over and target not over; both
                // over; neither over.
                bool isGripperZOverSafe = gripperAxisZ.CurrentPosition > gripper.SafeHeightZ;
                bool isTargetZOverSafe = param.TargetPositionZ > gripper.SafeHeightZ;
                // Gripper Z is not over and its target is. Steps, in order: lift, jaw pre-open,
                // arm Z back to MaterialHeightBase, Y/X to the gripper defaults, gripper Z to its
                // target, then Y/X to the target.
                if (!isGripperZOverSafe & isTargetZOverSafe)
                {
                    HXAxis axisLift = this._axesComp.Axes.First(e => e.Name == axisSetX.LiftAxisName);
                    // On this path the lift target comes from the target X. Above SafeHeight it is
                    // 0, otherwise MaxPosition minus 20; with MaxPosition 300, for example, that
                    // is 280. The next path uses the current X instead.
                    float liftTargetPos = param.TargetPositionX > gripper.SafeHeight ? 0f : axisLift.MaxPosition - 20f;
                    // The lift moves only when more than 0.01 away from that target.
                    if (Math.Abs(axisLift.CurrentPosition - liftTargetPos) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.LiftAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.LiftAxisName, liftTargetPos, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.AxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    HXAxis axisJaw = this._grippersComp.Axes.First(e => e.Name == axisSetX.JawAxisName);
                    // Pre-open width. It starts from the same open or grasp-max base as patchJaw
                    // but adds DisChecked on each side instead of subtracting ClampOffset. With
                    // open 40, close 10 and DisChecked 1.5 it is 33, which is 5 wider than the
                    // grip target of 28 from ClampOffset 1.
                    float checkStartPosJaw = param.SafeOffsetZ < 3 ? gripper.PatchJawOpenPosition - gripper.PatchJawClosePosition + param.DisChecked * 2 : gripper.PatchJawGraspMaxPosition - gripper.PatchJawClosePosition + param.DisChecked * 2;
                    // The jaw uses a 0.1 tolerance, where the axes use 0.01. The move passes 100
                    // as its force, not GripForce.
                    if (Math.Abs(axisJaw.CurrentPosition - checkStartPosJaw) > 0.1)
                    {
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.JawAxisName }, true);
                        isSucc = this._grippersComp.MoveAbs(axisSetX.GripperName, checkStartPosJaw, (int)param.Speed, 100f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.JawMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    float axisZCurPos = this._axesComp.Axes.First(e => e.Name == axisSetX.ZAxisName).CurrentPosition;
                    // Arm Z moves to MaterialHeightBase only when it is above Base by more than
                    // 0.01. At or below Base, it stays where it is.
                    if (axisZCurPos > param.MaterialHeightBase && Math.Abs(axisZCurPos - param.MaterialHeightBase) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.ZAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightBase, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    HXAxis axisY = this._axesComp.GetAxis(axisSetX.YAxisName);
                    HXAxis axisX = this._axesComp.GetAxis(axisSetX.XAxisName);
                    // These are signed differences. An axis goes to its default only when it
                    // exceeds that default by more than 0.01, and a position below the default
                    // leaves the axis in place. For example, Y at 150 with DefaultY 100 moves, but
                    // Y at 80 does not. An axis that is not moved is passed its own current
                    // position.
                    bool isMoveY = axisY.CurrentPosition - gripper.DefaultY > 0.01f;
                    bool isMoveX = axisX.CurrentPosition - gripper.DefaultX > 0.01f;
                    if (isMoveY | isMoveX)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                        // This move to the defaults uses a fixed speed of 100. The moves to the
                        // target use param.Speed.
                        isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName,
                            isMoveY ? gripper.DefaultY : axisY.CurrentPosition,
                            isMoveX ? gripper.DefaultX : axisX.CurrentPosition, 100, true);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.GripperZAxisName }, true);
                    // Gripper Z reaches its target only after Y/X have been sent to the defaults,
                    // and before Y/X move to the target.
                    isSucc = this._grippersComp.MoveAbsZ(axisSetX.GripperName, param.TargetPositionZ, (int)param.Speed, 0f, 60);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.GripperZMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                    // Y/X go to the target last on this path. A failure here reuses the same
                    // literal alarm text as the move to the defaults.
                    isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName, param.TargetPositionY, param.TargetPositionX, (int)param.Speed, true);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                else if (isGripperZOverSafe && !isTargetZOverSafe)
                {
                    // Gripper Z is over and its target is not. The steps match the first path,
                    // except that the lift target comes from the current arm X, not the target X.
                    HXAxis axisLift = this._axesComp.Axes.First(e => e.Name == axisSetX.LiftAxisName);
                    HXAxis armXAxis = this._axesComp.Axes.First(e => e.Name == axisSetX.XAxisName);
                    // For example, current X 120 with SafeHeight 100 gives a lift target of 0.
                    // Current X 80 gives MaxPosition minus 20.
                    float liftTargetPos = armXAxis.CurrentPosition > gripper.SafeHeight ? 0f : axisLift.MaxPosition - 20f;
                    if (Math.Abs(axisLift.CurrentPosition - liftTargetPos) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.LiftAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.LiftAxisName, liftTargetPos, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.AxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    HXAxis axisJaw = this._grippersComp.Axes.First(e => e.Name == axisSetX.JawAxisName);
                    // The same pre-open width as on the first path, so the jaw is wider than
                    // patchJaw by DisChecked plus ClampOffset on each side.
                    float checkStartPosJaw = param.SafeOffsetZ < 3 ? gripper.PatchJawOpenPosition - gripper.PatchJawClosePosition + param.DisChecked * 2 : gripper.PatchJawGraspMaxPosition - gripper.PatchJawClosePosition + param.DisChecked * 2;
                    if (Math.Abs(axisJaw.CurrentPosition - checkStartPosJaw) > 0.1)
                    {
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.JawAxisName }, true);
                        isSucc = this._grippersComp.MoveAbs(axisSetX.GripperName, checkStartPosJaw, (int)param.Speed, 100f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.JawMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    float axisZCurPos = this._axesComp.Axes.First(e => e.Name == axisSetX.ZAxisName).CurrentPosition;
                    if (axisZCurPos > param.MaterialHeightBase && Math.Abs(axisZCurPos - param.MaterialHeightBase) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.ZAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightBase, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    HXAxis axisY = this._axesComp.GetAxis(axisSetX.YAxisName);
                    HXAxis axisX = this._axesComp.GetAxis(axisSetX.XAxisName);
                    bool isMoveY = axisY.CurrentPosition - gripper.DefaultY > 0.01f;
                    bool isMoveX = axisX.CurrentPosition - gripper.DefaultX > 0.01f;
                    if (isMoveY | isMoveX)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                        isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName,
                            isMoveY ? gripper.DefaultY : axisY.CurrentPosition,
                            isMoveX ? gripper.DefaultX : axisX.CurrentPosition, 100, true);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.GripperZAxisName }, true);
                    // Gripper Z moves to its target only after any move to the defaults, and
                    // before the move to the target Y/X.
                    isSucc = this._grippersComp.MoveAbsZ(axisSetX.GripperName, param.TargetPositionZ, (int)param.Speed, 0f, 60);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.GripperZMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                    isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName, param.TargetPositionY, param.TargetPositionX, (int)param.Speed, true);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                else if (isGripperZOverSafe & isTargetZOverSafe)
                {
                    // Both gripper Z and its target are over. Whether Y/X go through the defaults
                    // depends on whether the X move crosses SafeHeight.
                    HXAxis axisLift = this._axesComp.Axes.First(e => e.Name == axisSetX.LiftAxisName);
                    HXAxis armXAxis = this._axesComp.Axes.First(e => e.Name == axisSetX.XAxisName);
                    float liftTargetPos = armXAxis.CurrentPosition > gripper.SafeHeight ? 0f : axisLift.MaxPosition - 20f;
                    // XOR of the two comparisons: true only when the current and target X lie on
                    // opposite sides of SafeHeight. For example, current 120, target 80 and
                    // SafeHeight 100 give true. Current 120 and target 110 give false.
                    bool isCrossSafeX = armXAxis.CurrentPosition > gripper.SafeHeight ^ param.TargetPositionX > gripper.SafeHeight;
                    // The first lift move still uses the current X. It is recomputed from the
                    // target X after the arm has moved.
                    if (Math.Abs(axisLift.CurrentPosition - liftTargetPos) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.LiftAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.LiftAxisName, liftTargetPos, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.AxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    HXAxis axisJaw = this._grippersComp.Axes.First(e => e.Name == axisSetX.JawAxisName);
                    float checkStartPosJaw = param.SafeOffsetZ < 3 ? gripper.PatchJawOpenPosition - gripper.PatchJawClosePosition + param.DisChecked * 2 : gripper.PatchJawGraspMaxPosition - gripper.PatchJawClosePosition + param.DisChecked * 2;
                    if (Math.Abs(axisJaw.CurrentPosition - checkStartPosJaw) > 0.1)
                    {
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.JawAxisName }, true);
                        isSucc = this._grippersComp.MoveAbs(axisSetX.GripperName, checkStartPosJaw, (int)param.Speed, 100f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.JawMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    float axisZCurPos = this._axesComp.Axes.First(e => e.Name == axisSetX.ZAxisName).CurrentPosition;
                    if (axisZCurPos > param.MaterialHeightBase && Math.Abs(axisZCurPos - param.MaterialHeightBase) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.ZAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightBase, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    // Crossing path, in order: Y/X to defaults, gripper Z to its SafePosition, Y/X
                    // to target, lift recomputed for the new X, then gripper Z to its target.
                    if (isCrossSafeX)
                    {
                        HXAxis axisY = this._axesComp.GetAxis(axisSetX.YAxisName);
                        HXAxis axisX = this._axesComp.GetAxis(axisSetX.XAxisName);
                        bool isMoveY = axisY.CurrentPosition - gripper.DefaultY > 0.01f;
                        bool isMoveX = axisX.CurrentPosition - gripper.DefaultX > 0.01f;
                        if (isMoveY | isMoveX)
                        {
                            base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                            isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName,
                                isMoveY ? gripper.DefaultY : axisY.CurrentPosition,
                                isMoveX ? gripper.DefaultX : axisX.CurrentPosition, 100, true);
                            if (!isSucc)
                            {
                                enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                                return enableMarkCheckResult;
                            }
                            if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                        }
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.GripperZAxisName }, true);
                        // Gripper Z goes to its SafePosition for the crossing, not to the
                        // requested target.
                        isSucc = this._grippersComp.MoveAbsZ(axisSetX.GripperName, gripperAxisZ.SafePosition, (int)param.Speed, 0f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.GripperZMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                        isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName, param.TargetPositionY, param.TargetPositionX, (int)param.Speed, true);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                        // Recomputed from the target X now that the arm is there. With current X
                        // 120, target X 80 and SafeHeight 100, the first lift move went to 0 and
                        // this one goes to MaxPosition minus 20.
                        liftTargetPos = param.TargetPositionX > gripper.SafeHeight ? 0f : axisLift.MaxPosition - 20f;
                        if (Math.Abs(axisLift.CurrentPosition - liftTargetPos) > 0.01)
                        {
                            base.SetCurrentMoveAxisNames(new string[] { axisSetX.LiftAxisName }, true);
                            isSucc = this._axesComp.MoveAbs(axisSetX.LiftAxisName, liftTargetPos, (int)param.Speed, true, 60);
                            if (!isSucc)
                            {
                                enableMarkCheckResult.AlarmInfo = LangRes.AxisMoveError;
                                return enableMarkCheckResult;
                            }
                            if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                        }
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.GripperZAxisName }, true);
                        // Gripper Z reaches the requested target only after the lift has been set
                        // for the new side.
                        isSucc = this._grippersComp.MoveAbsZ(axisSetX.GripperName, param.TargetPositionZ, (int)param.Speed, 0f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.GripperZMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    else
                    {
                        // No crossing: gripper Z goes straight to its target, then Y/X to the
                        // target. There is no lift recomputation and no move to the defaults.
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.GripperZAxisName }, true);
                        isSucc = this._grippersComp.MoveAbsZ(axisSetX.GripperName, param.TargetPositionZ, (int)param.Speed, 0f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.GripperZMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                        isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName, param.TargetPositionY, param.TargetPositionX, (int)param.Speed, true);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                }
                else
                {
                    // Neither is over. There is no lift move on this path; otherwise the steps
                    // match the first path.
                    HXAxis axisJaw = this._grippersComp.Axes.First(e => e.Name == axisSetX.JawAxisName);
                    // The same pre-open width as on the other paths.
                    float checkStartPosJaw = param.SafeOffsetZ < 3 ? gripper.PatchJawOpenPosition - gripper.PatchJawClosePosition + param.DisChecked * 2 : gripper.PatchJawGraspMaxPosition - gripper.PatchJawClosePosition + param.DisChecked * 2;
                    if (Math.Abs(axisJaw.CurrentPosition - checkStartPosJaw) > 0.1)
                    {
                        base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.JawAxisName }, true);
                        isSucc = this._grippersComp.MoveAbs(axisSetX.GripperName, checkStartPosJaw, (int)param.Speed, 100f, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.JawMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    float axisZCurPos = this._axesComp.Axes.First(e => e.Name == axisSetX.ZAxisName).CurrentPosition;
                    if (axisZCurPos > param.MaterialHeightBase && Math.Abs(axisZCurPos - param.MaterialHeightBase) > 0.01)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.ZAxisName }, true);
                        isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightBase, (int)param.Speed, true, 60);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    HXAxis axisY = this._axesComp.GetAxis(axisSetX.YAxisName);
                    HXAxis axisX = this._axesComp.GetAxis(axisSetX.XAxisName);
                    // The same signed comparison as on the first path: only positions above a
                    // default by more than 0.01 are sent to it.
                    bool isMoveY = axisY.CurrentPosition - gripper.DefaultY > 0.01f;
                    bool isMoveX = axisX.CurrentPosition - gripper.DefaultX > 0.01f;
                    if (isMoveY | isMoveX)
                    {
                        base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                        isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName,
                            isMoveY ? gripper.DefaultY : axisY.CurrentPosition,
                            isMoveX ? gripper.DefaultX : axisX.CurrentPosition, 100, true);
                        if (!isSucc)
                        {
                            enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                            return enableMarkCheckResult;
                        }
                        if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    }
                    base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.GripperZAxisName }, true);
                    // Gripper Z to its target, then Y/X to the target.
                    isSucc = this._grippersComp.MoveAbsZ(axisSetX.GripperName, param.TargetPositionZ, (int)param.Speed, 0f, 60);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.GripperZMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    base.SetCurrentMoveAxisNames(new string[] { axisSetX.YAxisName, axisSetX.XAxisName }, true);
                    isSucc = this._axesComp.MoveAbsMultiAxis(axisSetX.YAxisName, axisSetX.XAxisName, param.TargetPositionY, param.TargetPositionX, (int)param.Speed, true);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = "回取料安全位置错误";
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                // Shared by all four paths: arm Z goes to MaterialHeightEnd at param.Speed before
                // the jaw closes.
                base.SetCurrentMoveAxisNames(new string[] { axisSetX.ZAxisName }, true);
                isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightEnd, (int)param.Speed, true, 60);
                if (!isSucc)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.AxisMoveError;
                    return enableMarkCheckResult;
                }
                if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                // The jaw closes from the pre-open width to patchJaw using GripForce. A failure is
                // reported as GripError.
                base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSetX.JawAxisName }, true);
                isSucc = this._grippersComp.MoveAbs(axisSetX.GripperName, patchJaw, (int)param.Speed, param.GripForce, 60);
                if (!isSucc)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.GripError;
                    return enableMarkCheckResult;
                }
                if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                // The grip is confirmed in two stages when there is room. The Z axis first rises
                // at half speed by checkSecondPosZ, then continues to MaterialHeightBase at full
                // speed. For example, with MaterialHeightEnd 50 and MaterialHeightBase 10 the first
                // move goes to 30, because 50 - 10 = 40 is greater than 20. With MaterialHeightBase
                // 35 the distance is only 15, so the else branch runs instead.
                if (param.MaterialHeightEnd - param.MaterialHeightBase > checkSecondPosZ)
                {
                    // The cast truncates the halved speed. Speed 25, for example, gives 12.
                    base.SetCurrentMoveAxisNames(new string[] { axisSetX.ZAxisName }, true);
                    isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightEnd - checkSecondPosZ, (int)(param.Speed * 0.5f), true, 60);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                    // The second stage covers the remaining distance to MaterialHeightBase at full
                    // param.Speed.
                    isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightBase, (int)param.Speed, true, 60);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                else
                {
                    // With 20 or less between the heights, the whole rise to MaterialHeightBase
                    // runs at half speed.
                    isSucc = this._axesComp.MoveAbs(axisSetX.ZAxisName, param.MaterialHeightBase, (int)(param.Speed * 0.5f), true, 60);
                    if (!isSucc)
                    {
                        enableMarkCheckResult.AlarmInfo = LangRes.ZAxisMoveError;
                        return enableMarkCheckResult;
                    }
                    if (!base.CheckAndResponseInterruptSignal(enableMarkCheckResult, out enableMarkCheckResult)) return enableMarkCheckResult;
                }
                // The final in-hand check passes true as its second argument. As before, the call
                // must succeed and hasObj must be true.
                isSucc = this._grippersComp.CheckObjectInHand(axisSetX.GripperName, true, ref hasObj, true);
                if (!isSucc || !hasObj)
                {
                    enableMarkCheckResult.AlarmInfo = LangRes.ObjectInHandError; 
                    return enableMarkCheckResult; 
                }
                // This is the only place Result becomes Success. isGriped is set only on this
                // path.
                enableMarkCheckResult.Result = ResultType.Success;
                this.isGriped = true;
                return enableMarkCheckResult;
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, goes into AlarmInfo and Result stays
                // Fail. The finally block still runs before the caller gets the result.
                enableMarkCheckResult.AlarmInfo = ex.ToString();
                return enableMarkCheckResult;
            }
            finally
            {
                // Cancel comes before Wait, so the monitor loop is told to stop before this thread
                // blocks on it.
                cts.Cancel();
                try
                {
                    // Anything Wait throws, including a cancellation raised when the task never
                    // started, is ignored so that the log line still runs.
                    if (task != null) task.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the returned result on every exit path, after the monitor has stopped.
                LogHelper.WriteLog("Pick result: " + JsonConvert.SerializeObject(enableMarkCheckResult));
            }
        }
    }
}
