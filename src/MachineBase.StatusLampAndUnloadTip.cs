/*
 * Switches the machine's status lamp through a GPIO output and unloads a tip from an arm, using
 * the axis, gripper and tip components. Each method builds an HxResult that starts as Fail and
 * returns early with an AlarmInfo on the first failed check or move; it is set to Success only
 * when every step passes, and a finally block logs the final result on every path. UnloadTip runs
 * its moves in a fixed order: clear Z2, park the gripper when needed, lift arm Z to the safe
 * height, blend-move X/Y/Z to the target, run the tip axis, lift again and verify. It checks for
 * an interrupt after each move. A monitoring task runs alongside the moves and is cancelled and
 * awaited before the method returns.
 */
using DriverLib.Tools;
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static DriverLib.Tools.Helper;
using static DriverLib.Tools.LogHelper;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 设置机器灯的状态
        /// </summary>
        public virtual HxResult StatusLamp(int status)
        {
            HxResult result;
            bool lampSet = true;
            SetLanguage();
            string resultTitle = GetHxResultString("HxXyMachineMain_ResultString_SetStatusLamp");
            // Result defaults to Fail so every early return and the catch path report failure;
            // only the last step of the try sets Success.
            result = new HxResult() { Information = resultTitle + status.ToString(), Result = ResultType.Fail };
            LogHelper.Info(resultTitle + status + " -- (Start)");
            try
            {
                // A missing axis component is reported as a device fault before the connection
                // check reads it.
                if (_axesComp == null)
                {
                    result.AlarmInfo = GetHxResultString("Server_ResultString_DeviceAbnormal");
                    return result;
                }

                if (_axesComp == null || !_axesComp.IsConnected)
                {
                    result.AlarmInfo = _axesComp.ShowErrorMessage("Depend_ResultString_ConnectedFail");
                    return result;
                }

                // The status value is written directly as the output level of a fixed GPIO channel
                // on the axis component; a false return means the write did not take effect.
                lampSet = AxisDriverHelper.SetGpioIoOutPut(_axesComp, "3-3-1-02-0002", status, 0);
                if (!lampSet)
                {
                    result.AlarmInfo = GetHxResultString("EquipmentCheckerChecker_SetGpioIoOutPut");
                    return result;
                }
                result.Result = ResultType.Success;
            }
            catch (Exception ex)
            {
                // Exceptions become the alarm text, so callers get a Fail result rather than a
                // thrown exception.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Runs on every return path, including the early returns inside try, so each Start
                // log line has a matching Stop line with the final JSON result.
                LogHelper.Info(resultTitle + status + " -- (Stop), Result:" + result.ToJson());
            }
            return result;
        }

        /// <summary>
        /// 卸枪头
        /// </summary>
        public virtual HxResult UnloadTip(UnloadTipsMParam param)
        {
            SetLanguage();
            string resultTitle = GetHxResultString("HxXyMachineMain_ResultString_UnloadTip");
            HxResult result = new HxResult() { Information = resultTitle + param.ArmId.ToString(), Result = ResultType.Fail };
            bool stepOk = false;
            bool isObjInHand = false;
            Task monitorTask = null;
            // Token shared by the monitor task and the finally block; cancelling it there ends the
            // monitor.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Cleared at the start so this call begins with no pending interrupt command.
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info(resultTitle + " -- (Start), " + param.ToJson());

            try
            {
                // Only these four models are handled; the branches below choose different
                // pre-moves for X1/Choice and for Lite_Choice/T200.
                ModelType[] modes = { ModelType.Choice, ModelType.X1, ModelType.Lite_Choice, ModelType.T200 };
                if (!modes.Contains(Model))
                {
                    result.AlarmInfo = GetHxResultString("Depend_ResultString_NotFindMachine");
                    return result;
                }

                // Checks run in order: model, connection, initialization, emergency stop, and each
                // one ends the call before any axis moves.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = GetHxResultString("Server_ResultString_DeviceAbnormal");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = GetHxResultString("Server_ResultString_EMGStop");
                    return result;
                }

                // Arm numbers are 1-based: an ArmId at list position 0 becomes arm 1, while an
                // ArmId not in ArmIds gives FindIndex -1 and so arm 0, which is then judged by
                // GetAxisSet and the ArmNum bound.
                int armIndex = ArmIds.FindIndex(id => id == param.ArmId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = GetHxResultString("HxXyGoMethod_ArmNumError");
                    return result;
                }

                // The safe Z must be no larger than the target Z; for example, SafeZPos 50 with
                // ZPos 30 is rejected, and SafeZPos 30 with ZPos 50 passes.
                if (param.SafeZPos > param.ZPos)
                {
                    result.AlarmInfo = GetHxResultString("Server_ResultString_SafeZPosError");
                    return result;
                }

                List<AxisPos> checkPositions = new List<AxisPos>() { new AxisPos(axisSet.XAxisName, param.XPos), new AxisPos(axisSet.YAxisName, param.YPos), new AxisPos(axisSet.ZAxisName, param.ZPos) };
                // Target X, Y and Z are range-checked together before anything moves; the helper
                // replaces result through its out parameter, so the returned object carries its
                // alarm.
                if (!CheckAxisPosIsInRange(checkPositions, result, out result)) return result;

                // The monitor starts only after all checks pass, so the early returns above leave
                // monitorTask null and the finally block skips the wait.
                monitorTask = Task.Factory.StartNew(() => MonitorUnloadTip(param, cts.Token), cts.Token);

                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis gripperXAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperXAxisName);
                    float gripperXCurPos = gripperXAxis.GetCurPos();

                    float z2CurPos = _axesComp.Axes.First(x => x.Name == axisSet.Z2AxisName).GetCurPos();
                    // Z2不在零位，先回到零位
                    if (z2CurPos > 0 && Math.Abs(z2CurPos) > 0.01)
                    {
                        // The axis about to move is registered before each motion; the same call
                        // precedes every move below.
                        SetCurrentMoveAxisNames(new string[] { axisSet.Z2AxisName }, true);
                        stepOk = AxisDriverHelper.CurAxePtp(_axesComp, axisSet.Z2AxisName, 0f, 100m, true, axisStopTime: 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                            return result;
                        }

                        // Checked after every completed move, so an interrupt raised during motion
                        // stops the sequence before the next axis starts.
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    float gripperArmZCurPos = _axesComp.Axes.First(x => x.Name == axisSet.GripperArmZAxisName).GetCurPos();
                    HXGripper hxGripper = (HXGripper)_grippersComp.GetGripperByAxisName(axisSet.GripperAxisName);
                    // Gripper parking happens only when the target X is beyond the gripper's limit
                    // position; otherwise the gripper axes are left as they are.
                    if (param.XPos > hxGripper.GetLimitPos())
                    {
                        // 判断手上是否有枪头，有枪头就先把抓取器Z回到零位
                        if (!isGriped)
                        {
                            // Read only when the gripper is not marked as gripping; if the sensor
                            // reports an object, gripper Z is brought to 0 (tolerance 0.1) before
                            // the other gripper axes move.
                            stepOk = _grippersComp.CheckObjectInHand(axisSet.GripperAxisName, false, ref isObjInHand, true);
                            if (stepOk && isObjInHand)
                            {
                                HXAxis gripperZAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperZAxisName);
                                if (Math.Abs(gripperZAxis.GetCurPos()) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                                    stepOk = _grippersComp.CurAxePtp(axisSet.GripperAxisName, 0f, 100m, 30f, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                            }
                        }

                        // Gripper arm Z goes to the gripper's own position when it differs by more
                        // than 0.01, using the position read before the gripper Z move above.
                        if (Math.Abs(gripperArmZCurPos - hxGripper.GetPosition()) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.GripperArmZAxisName }, true);
                            stepOk = AxisDriverHelper.CurAxePtp(_axesComp, axisSet.GripperArmZAxisName, hxGripper.GetPosition(), 100m, true, axisStopTime: 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Gripper X is compared with the position read at the start of this branch
                        // and moved to the wait position if it is off by more than 0.1.
                        if (Math.Abs(gripperXCurPos - hxGripper.GetWaitPos()) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperXAxisName }, true);
                            stepOk = _grippersComp.CurAxePtp(axisSet.GripperAxisName, hxGripper.GetWaitPos(), 100m, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    // Lite_Choice and T200 only clear Z2; they have no gripper parking step.
                    float z2CurPos = _axesComp.Axes.First(x => x.Name == axisSet.Z2AxisName).GetCurPos();
                    // Z2不在零位，先回到零位
                    if (z2CurPos > 0 && Math.Abs(z2CurPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.Z2AxisName }, true);
                        stepOk = AxisDriverHelper.CurAxePtp(_axesComp, axisSet.Z2AxisName, 0f, 100m, true, axisStopTime: 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                // 机械手Z低于安全高度，先回到安全高度
                float armZCurPos = _axesComp.Axes.First(x => x.Name == axisSet.ZAxisName).GetCurPos();
                // Lifts arm Z to SafeZPos only when it is more than 0.01 past it; for example,
                // with SafeZPos 10 a current 10.005 is skipped and a current 40 moves to 10.
                if (armZCurPos > param.SafeZPos && Math.Abs(armZCurPos - param.SafeZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    stepOk = AxisDriverHelper.CurAxePtp(_axesComp, axisSet.ZAxisName, param.SafeZPos, 100m, true, axisStopTime: 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName, axisSet.ZAxisName }, true);

                // X, Y and Z travel together in one blended move to the unload point.
                stepOk = AxisDriverHelper.CurAxesPtpBlend(_axesComp, axisSet.XAxisName, axisSet.YAxisName, axisSet.ZAxisName, param.XPos, param.YPos, param.ZPos, 100m, true);
                if (!stepOk)
                {
                    result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNames(new string[] { axisSet.TipAxisName }, true);

                // Tip axis move at the unload point; a false return gets its own alarm string
                // instead of the timeout text.
                stepOk = _tipsComp.CurTipPtp(axisSet.TipAxisName);
                if (!stepOk)
                {
                    result.AlarmInfo = GetHxResultString("HxXyAdjustBackDebugUnusePos");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);

                // Arm Z returns to the safe height before the tip state is checked.
                stepOk = AxisDriverHelper.CurAxePtp(_axesComp, axisSet.ZAxisName, param.SafeZPos, 100m, true, axisStopTime: 60);
                if (!stepOk)
                {
                    result.AlarmInfo = GetHxResultString("HxXyGoMethod_AxisResetTimeout");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // isObjInHand is passed by reference; the unload counts as successful only when
                // the call returns true and isObjInHand is true afterward.
                stepOk = _tipsComp.CheckTipMound(axisSet.TipAxisName, false, ref isObjInHand);

                if (!stepOk || !isObjInHand)
                {
                    result.AlarmInfo = GetHxResultString("Server_ResultString_UnloadTipFail");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the monitor's token, then waits for the task to end so no monitoring
                // outlives the call; exceptions from the wait, such as those from a cancelled
                // task, are discarded so the result and log are unaffected.
                AxisDriverHelper.SafeCancel(cts);
                try
                {
                    if (monitorTask != null) monitorTask.Wait();
                }
                catch (Exception)
                {
                }

                // Logged on every path, after the monitor has stopped.
                LogHelper.Info(resultTitle + " -- (Stop), Result:" + result.ToJson());
            }
        }
    }
}
