/*
 * Drives the MITAFEN gripper through a place sequence and moves the shaker axis to a requested
 * angle. Place rejects the call when the machine is not connected, initialized or homed, when
 * emergency stop is on, or when any position is out of range. It then homes the feed axes, sets
 * the vacuum outputs, moves to the target, lowers, opens the gripper and lifts again, checking for
 * interrupts after each motion. A background task runs during Place and reacts to interrupt
 * commands until the token is cancelled. ShakerMove sets isShakerInPickPos, which Place reads to
 * decide whether a low target is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DriverLibrary;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {

        /// <summary>
        /// Places the held part at the given position. Every failure returns early with the
        /// prefilled Fail result, and the finally block always cancels the monitor task and logs
        /// the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Place(GripTransportMParam param)
        {
            SetLanguage();
            // Result starts as Fail, so every early return reports failure; only the end of the
            // sequence sets Success.
            HxResult result = new HxResult { Information = GetConnectInfo(), Result = ResultType.Fail };

            // If param is not a GripTransportMParam_MITAFEN, gripParam is null and the first use
            // of it throws; the catch block then returns the exception text as the alarm.
            var gripParam = param as GripTransportMParam_MITAFEN;

            FdLogger.Info(TypeNameAlias.GetAlias(typeof(GripTransportMParam_MITAFEN)) + $"[{param.ToJson()}] moves.");

            CancellationTokenSource cts = new CancellationTokenSource();

            Task monitor = null;

            // Clears the shared static interrupt command so that a command left from an earlier
            // operation does not wake the monitor or stop this one.
            if (MachineBase.currentInterruptCammand != InterruptCammand.None)
            {
                MachineBase.currentInterruptCammand = InterruptCammand.None;
            }

            try
            {
                var axisTypes = new
                {
                    get_fd = AxisType.fd,
                    get_xTbm = AxisType.xTbm,
                    get_yg = AxisType.yg,
                    get_ModuleGrip = AxisType.ModuleGrip,
                    get_gm = AxisType.gm,
                };
                #region Check

                if (!Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = $"Machine has not initialized!";
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = $"Machine has not at home!";
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = $"Machine emergency stop is Enable!";
                    return result;
                }

                AxisSet fdAxisSet = _axesComp.GetAxisSet(axisTypes.get_fd.ToString());
                if (fdAxisSet == null)
                {
                    result.AlarmInfo = $"Dictionary: _axes_get_dic has not(null) ,wait moment!";
                    return result;
                }

                AxisSet xTbmAxisSet = _axesComp.GetAxisSet(axisTypes.get_xTbm.ToString());
                if (xTbmAxisSet == null)
                {
                    result.AlarmInfo = $"Dictionary: _axes_get_dic has not(null) ,wait moment!";
                    return result;
                }

                AxisSet ygAxisSet = _axesComp.GetAxisSet(axisTypes.get_yg.ToString());
                if (ygAxisSet == null)
                {
                    result.AlarmInfo = $"Dictionary: _axes_get_dic has not(null) ,wait moment!";
                    return result;
                }

                AxisSet moduleGripAxisSet = _axesComp.GetAxisSet(axisTypes.get_ModuleGrip.ToString());
                if (moduleGripAxisSet == null)
                {
                    result.AlarmInfo = $"Dictionary: _axes_get_dic has not(null) ,wait moment!";
                    return result;
                }

                AxisSet gmAxisSet = _axesComp.GetAxisSet(axisTypes.get_gm.ToString());
                if (gmAxisSet == null)
                {
                    result.AlarmInfo = $"Dictionary: _axes_get_dic has not(null) ,wait moment!";
                    return result;
                }

                HXGripper gmGripper = _grippersComp.GetGripper(gmAxisSet.Name);

                HXAxis gripperAxis = _grippersComp.Axes.First((o) => o.Type == AxisType.Grip_1);

                // The gripper target is measured from the home length when the requested position
                // is beyond it, and from the gripper maximum otherwise, plus twice eatVal.
                // Example: position_Gripper 50, home length 30, eatVal 2 gives 50 - 30 + 4 = 24.
                // With position_Gripper 20 and a maximum of 80, it gives 20 - 80 + 4 = -56, which
                // the next check rejects.
                float offset_gripper = gripParam.position_Gripper - gmGripper.GetHomeLength() > 0 ?
                                       gripParam.position_Gripper - gmGripper.GetHomeLength() + gripParam.eatVal * 2 :
                                       gripParam.position_Gripper - gmGripper.GetMax() + gripParam.eatVal * 2;

                // The offset must lie in 0..Max of the Grip_1 axis, since the gripper later moves
                // to exactly this value.
                if (offset_gripper < 0 || offset_gripper > gripperAxis.Max)
                {
                    result.AlarmInfo = $"Input position_Gripper [not] in range.";
                    return result;
                }

                // The lift height xPos_eat may not exceed the lowering height xPos. For example,
                // xPos 80 with xPos_eat 90 is refused.
                if (gripParam.xPos_eat > gripParam.xPos)
                {
                    result.AlarmInfo = $"Load's Z position is larger than get's,Load position must lower than get,please at first put load to lower then take or put);";
                    return result;
                }

                HXAxis drumAssemblyAxis = _axesComp.GetAxisById(fdAxisSet.AxisIDs.First());

                // A target inside both limits (yPos below 130 and zPos below 200) is allowed only
                // when the shaker is at the pick position and the fd axis command and encoder
                // positions agree within 0.1. For example, yPos 100, zPos 150 and
                // isShakerInPickPos false is refused.
                if (gripParam.yPos < 130 && gripParam.zPos < 200 && (!isShakerInPickPos || Math.Abs(drumAssemblyAxis.CmdPosition - drumAssemblyAxis.EncPosition) > 0.1f))
                {
                    result.AlarmInfo = $"The Py or Pz position must greater than 130 or 200 (AN-yg inside),or auto shaker at Get position(auto shaker will happen TORQUE LIMIT)";
                    return result;
                }

                List<AxisPos> gripScreenAxis = new List<AxisPos>();
                // The gm grip position is range-checked only when the gripper homes forward;
                // otherwise the list stays empty and the check has nothing to test.
                if (gmGripper.HomeDirection == GripperDirection.Forward)
                    gripScreenAxis.Add(new AxisPos(axisTypes.get_gm.ToString(), gripParam.gripPos));

                if (!CheckGripperPosIsInRange(gripScreenAxis, result, out result))
                    return result;

                // ModuleGrip is also checked for xPos and xPos_eat, so both heights must
                // lie within that axis range.
                List<AxisPos> axisScreenAxis = new List<AxisPos>();
                axisScreenAxis.Add(new AxisPos(axisTypes.get_xTbm.ToString(), gripParam.yPos));
                axisScreenAxis.Add(new AxisPos(axisTypes.get_ModuleGrip.ToString(), gripParam.zPos));
                axisScreenAxis.Add(new AxisPos(axisTypes.get_ModuleGrip.ToString(), gripParam.xPos));
                axisScreenAxis.Add(new AxisPos(axisTypes.get_ModuleGrip.ToString(), gripParam.xPos_eat));

                if (!CheckAxisPosIsInRange(axisScreenAxis, result, out result))
                    return result;

                #endregion

                #region 监控负压
                // The monitor blocks on monitector_diod until another thread pulses it, then acts
                // on the current interrupt command. Pause and any other command run
                // Gripper_EatTrash_MonitorAction; EmgStop ends the task. The cancellation flag is
                // rechecked only after a pulse wakes the wait.
                monitor = Task.Factory.StartNew(() =>
                {
                    while (!cts.Token.IsCancellationRequested)
                    {
                        lock (monitector_diod)
                        {
                            System.Threading.Monitor.Wait(monitector_diod);

                            switch (MachineBase.currentInterruptCammand)
                            {
                                case InterruptCammand.Pause:
                                    FdLogger.Info($"Monitored cammand [Pause] and take `Gripper_EatTrash_MonitorAction()`.");
                                    Gripper_EatTrash_MonitorAction(cts.Token);
                                    break;
                                case InterruptCammand.EmgStop:
                                    FdLogger.Info($"Sensing cammand emergency stop!");
                                    return;
                                default:
                                    FdLogger.Info($"The put action monitored command[{MachineBase.currentInterruptCammand}] take `Gripper_EatTrash_MonitorAction()`.");
                                    Gripper_EatTrash_MonitorAction(cts.Token);
                                    break;
                            }
                        }
                    }
                    return;
                }, cts.Token);
                #endregion

                #region Gripper_Get -> curr_GetPickUp =  xxx mm, 60 => Get
                // The gripper must report material in hand before anything moves; a failed check
                // and an empty gripper are treated the same.
                bool ret = _grippersComp.CheckObjectInHand(axisTypes.get_gm.ToString(), true, out bool val, true);
                if (!ret || !val)
                {
                    result.AlarmInfo = $"DON'T MOVE,GET GRIP CHECK NO MATERIAL OR CHECK ERROR!!!";
                    return result;
                }
                #endregion

                #region Get Shaker->HOME
                HXAxis shakerAxis = _grippersComp2.Axes.First((o) => o.Type == AxisType.shaker);
                // When the shaker axis of the second gripper component is more than 0.1 away from
                // zero, gm on that component is driven to 0 at speed 100 first.
                if (Math.Abs(shakerAxis.CmdPosition) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gmAxisSet.Name }, true);
                    ret = _grippersComp2.MoveTo(axisTypes.get_gm.ToString(), 0, 100, 0, 10);
                    if (!ret)
                    {
                        result.AlarmInfo = "Get Gripper Backup failed,OR do Operation is stop!";
                        return result;
                    }

                    // Every motion step is followed by this interrupt check; when it returns
                    // false, the method returns the result that the check filled in.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                #region get_fd toHOME
                float fdCmdPos = _axesComp.Axes.First((o) => o.Type == axisTypes.get_fd).CmdPosition;

                // fd is homed only when its command position is positive and above 0.01. A
                // negative position such as -5 is left where it is.
                if (fdCmdPos > 0 && Math.Abs(fdCmdPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { fdAxisSet.Name }, true);
                    ret = _axesComp.MoveTo(axisTypes.get_fd.ToString(), 0, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = $"{"Axis".lg(result)} {fdAxisSet.Name} {"来料取料电机归零失败。".lg(this)}OR 您的操作被停止，将退出！";
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                #region get_xTbm to HOME
                float xTbmCmdPos = (_axesComp.Axes.First((o) => o.Type == axisTypes.get_xTbm).CmdPosition);

                // Same rule as fd: xTbm returns to 0 only from a positive position above 0.01.
                if (xTbmCmdPos > 0 && Math.Abs(xTbmCmdPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { xTbmAxisSet.Name }, true);
                    ret = _axesComp.MoveTo(axisTypes.get_xTbm.ToString(), 0, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = $"{"Axis".lg(result)} {xTbmAxisSet.Name} {"来料取料左右电机归零失败。".lg(this)}OR 您的操作被停止，将退出！";
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                #region clafane oN/OFF - 2 VACC CLACK
                _axesComp.GetDO("yg-vacc_1_onoff", out bool current_status_1, true);
                _axesComp.GetDO("yg-vacc_2_onoff", out bool current_status_2, true);

                // The required state is channel 1 on and channel 2 off; both outputs are rewritten
                // if either differs. The &= makes a failure on either write fail the step.
                if (!current_status_1 || current_status_2)
                {
                    ret = _axesComp.SetDO("yg-vacc_1_onoff", true);
                    ret &= _axesComp.SetDO("yg-vacc_2_onoff", false);

                    if (!ret)
                    {
                        result.AlarmInfo = "Abnormal!Turn off the 2 vacuum channel failed.";
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                #region Park disk
                float currentZ = _axesComp.Axes.First(o => o.Type == axisTypes.get_ModuleGrip).CmdPosition;

                // Z goes to the lift height xPos_eat only when it is above it by more than 0.01.
                // For example, at 120 with xPos_eat 100 it moves to 100; at 100.005 it stays.
                // After this move the material check is repeated.
                if (currentZ > gripParam.xPos_eat && Math.Abs(currentZ - gripParam.xPos_eat) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { moduleGripAxisSet.Name }, true);

                    ret = _axesComp.MoveTo(axisTypes.get_ModuleGrip.ToString(), gripParam.xPos_eat, (int)gripParam.axisSpeed_Global, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = "Z axis to yPos failed.";
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    ret = _grippersComp.CheckObjectInHand(axisTypes.get_gm.ToString(), true, out val, true);
                    if (!ret || !val)
                    {
                        result.AlarmInfo = $"DON'T MOVE,GET GRIP CHECK NO MATERIAL OR CHECK ERROR!!!";
                        return result;
                    }
                }
                #endregion

                #region Grip -> pos


                HXAxis grip1Axis = _grippersComp.Axes.First((o) => o.Type == AxisType.Grip_1);

                float grip_offset = grip1Axis.CmdPosition;

                // The gripper is driven to gripPos at terrace speed only when the Grip_1 command
                // position is more than 0.1 from zero.
                if (Math.Abs(grip_offset) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gmAxisSet.Name }, true);
                    ret = _grippersComp.MoveTo(gmAxisSet.Name, gripParam.gripPos, (int)gripParam.speed_terrace, 0, 5);
                    if (!ret)
                    {
                        result.AlarmInfo = "Get Gripper Backup failed,OR do Operation is stop!";
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                #region Move X Y
                SetCurrentMoveAxisNames(new string[] { xTbmAxisSet.Name, moduleGripAxisSet.Name }, true);

                // xTbm goes to yPos and ModuleGrip goes to zPos in one combined move at speed 100.
                ret = _axesComp.MoveTo_XY(xTbmAxisSet.Name, moduleGripAxisSet.Name, gripParam.yPos, gripParam.zPos, 100, true);
                if (!ret)
                {
                    result.AlarmInfo = "move to x ,y failed.";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                #endregion
                #region Focus on PUT , whether or not has omaterial
                // Material is checked again after the travel, before lowering, so a part lost in
                // transit stops the sequence here.
                ret = _grippersComp.CheckObjectInHand(axisTypes.get_gm.ToString(), true, out val, true);
                if (!ret || !val)
                {
                    result.AlarmInfo = $"DON'T MOVE,GET GRIP CHECK NO MATERIAL OR CHECK ERROR!!!";
                    return result;
                }
                #endregion

                #region  Move Z To Get Postion
                SetCurrentMoveAxisNames(new string[] { moduleGripAxisSet.Name }, true);

                // The descent to xPos runs at half the global speed, truncated by the int cast.
                // For example, 41 gives 20.5, which becomes 20.
                ret = _axesComp.MoveTo(axisTypes.get_ModuleGrip.ToString().ToString(), gripParam.xPos, (int)(gripParam.axisSpeed_Global * 0.5f), true, 60);
                if (!ret)
                {
                    result.AlarmInfo = "Z axis to yPos failed.";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                SetCurrentMoveAxisNamesOfGripper(new string[] { moduleGripAxisSet.Name }, true);
                // Opens the gripper to the range-checked offset_gripper, which releases the part
                // at the place height.
                ret = _grippersComp.MoveTo(axisTypes.get_gm.ToString(), offset_gripper, (int)gripParam.axisSpeed_Global, 100, 60);
                if (!ret)
                {
                    result.AlarmInfo = "Z axis to yPos failed.";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                SetCurrentMoveAxisNames(new string[] { moduleGripAxisSet.Name }, true);

                // After release, Z rises back to xPos_eat at full global speed.
                ret = _axesComp.MoveTo(axisTypes.get_ModuleGrip.ToString().ToString(), gripParam.xPos_eat, (int)gripParam.axisSpeed_Global, true, 60);
                if (!ret)
                {
                    result.AlarmInfo = "Z axis to yPos failed.";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // This final check passes false where earlier checks passed true, and the step
                // still requires val to be true.
                ret = _grippersComp.CheckObjectInHand(axisTypes.get_gm.ToString(), false, out val, true);
                if (!ret || !val)
                {
                    result.AlarmInfo = $"DON'T MOVE,GET GRIP CHECK NO MATERIAL OR CHECK ERROR!!!";
                    return result;
                }

                #endregion

                result.Result = ResultType.Success;
                // A completed place leaves the gripper empty, so the grip flag is cleared.
                isGriped = false;
                return result;

            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;

            }
            finally
            {
                // Cancelling before disposing lets the monitor loop leave on its next wake.
                // Disposal errors are swallowed so the closing log line always runs.
                InterruptSingalSource_Cancel(cts);
                try
                {
                    if (monitor != null)
                        InterruptTask_Dispose(monitor);
                }
                catch (Exception) { }
                FdLogger.Info($"{TypeNameAlias.GetAlias(typeof(GripTransportMParam_MITAFEN))} return [{result.ToJson()}]");
            }
        }

        /// <summary>
        /// Rotates the shaker to angle at speed. shakerRunning_signal serves as a busy flag, so two
        /// shaker moves cannot overlap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ShakerMove(float angle, int speed)
        {
            // Cleared first so that any failure or exception leaves the shaker marked as not at
            // the pick position, which makes Place refuse low targets.
            isShakerInPickPos = false;
            FdLogger.Info($"shaker move(参数{angle},{speed});");
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = $"自动抖落构件，角度{angle}度，速度{speed},过程出错！",
                Result = ResultType.Fail
            };

            try
            {
                #region Check

                if (!Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = $"Machine has not initialized!";
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = $"Machine has not at home!";
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = $"Machine emergency stop is Enable!";
                    return result;
                }

                // The presence check uses the fd axis set, while the move below addresses the
                // shaker axis by name.
                AxisSet shakerAxisSet = _axesComp.GetAxisSet(AxisType.fd.ToString());
                if (shakerAxisSet == null)
                {
                    result.AlarmInfo = $"Dictionary: _axes_get_dic has not(null) ,wait moment!";
                    return result;
                }
                #endregion

                // Waits only 1 ms; if another call holds the signal reset, this call fails at once
                // instead of queueing.
                if (!shakerRunning_signal.WaitOne(1))
                {
                    result.AlarmInfo = $"Shaker was move ,please wait move'done!";
                    return result;
                }

                // The signal is reset for the duration of the move and set again on the failure,
                // success and exception paths.
                shakerRunning_signal.Reset();
                SetCurrentMoveAxisNames(new string[] { AxisType.shaker.ToString() }, true);
                bool ret_pauseShaker = _axesComp.MoveTo(AxisType.shaker.ToString(), angle, speed);
                if (!ret_pauseShaker)
                {
                    shakerRunning_signal.Set();
                    result.AlarmInfo = $"Shaker move to angle failed,Action have during!";
                    return result;
                }
                shakerRunning_signal.Set();
                // The pick-position flag is set only after a successful move, and only here.
                isShakerInPickPos = true;
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                shakerRunning_signal.Set();
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                FdLogger.Info($"ShakerMove：[{result.ToJson()}]。");
            }
        }
    }
}
