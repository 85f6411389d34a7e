/*
 * Implements two T200 machine operations that each return an HxResult which starts as Fail and is
 * switched to Success only at the end of a full run. Place checks connection, initialization,
 * homing, emergency stop, axis lookups and target ranges. It then starts a background alarm
 * watcher and drives the chamber Y and Z axes, the arm Y and Z axes and the gripper through a
 * fixed order, checking the hand sensor and the interrupt signal between moves. Every early return
 * still passes through the finally block, which cancels and waits for the watcher and logs the
 * result. SterilizingLamp switches the UV1 output on the axes component.
 */
using DriverLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace DriverLib.Engine
{
    /// <summary>
    /// 机台t200配置类。
    /// </summary>
    public partial class MachineT200 : MachineBase
    {

        /// <summary>
        /// 将载板从夹具A取放至夹具B。
        /// </summary>
        /// <param name="param">取放参数。</param>
        /// <returns>结果。</returns>
        public override HxResult Place(GripTransportMParam param)
        {
            SetLanguage();
            // Each early return below only fills AlarmInfo, so callers get Fail with a reason;
            // Result becomes Success only after the last hand check.
            HxResult result = new HxResult() { Information = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_SslntOne)), Result = ResultType.Fail };

            bool isObject = false;
            bool hasObject = false;
            // Stays null until the alarm watcher starts, so a return from the pre-checks reaches
            // the finally block with nothing to wait on.
            Task task = null;
            // Cancelled in the finally block to end the watcher loop; its token is also passed to
            // StartNew.
            CancellationTokenSource cts = new CancellationTokenSource();//创建操作任务。
            // Static field on MachineBase, shared by every machine instance, reset here before any
            // move starts.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Driver.LogHelper.LogHelper.Info($"{LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_CWjOsmSV))}:{param.ToJson()}");
            // Margin for the chamber Z approach: a Receive above 40 (20 + 20) gets a fast move to
            // 20 short of it, then a slow finish.
            float threashold = 20f;

            try
            {
                #region 前置检测
                if (!this.Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_p8gjk7ZM));
                    return result;
                }
                if (!this.isHome)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_Us7vlJTT));
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_j8qbMhfw));
                    return result;
                }

                // Axis sets are looked up by motion ID 1 and 2 and both must exist; xAxis supplies
                // every axis name, the gripper name and the chamber axes used below.
                AxisSet xAxis = (AxisSet)_axesComp.GetAxisItemByMotionID(1);
                if (xAxis == null)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_dA2SQTFX));
                    return result;
                }
                AxisSet yAxis = (AxisSet)_axesComp.GetAxisItemByMotionID(2);
                if (yAxis == null)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_dA2SQTFX));
                    return result;
                }
                HXGripper leftGripper = (HXGripper)_grippersComp.GetGripperItemByGripperName(xAxis.GripperName);
                HXAxis zAxis = _grippersComp.Axes.First(t => t.Name == xAxis.ChamberAxisZ);//腔室Z轴
                // Stroke later passed to Turn; Position_Send below 3 picks GripTransferZOffset,
                // otherwise TransferStartPosZ, e.g. 10 - 2 + 5 * 2 = 18 with StartPosZ 2 and
                // ChamberHeight 5.
                float s = param.Position_Send < 3f ? leftGripper.GripTransferZOffset - leftGripper.StartPosZ + param.ChamberHeight * 2f : leftGripper.TransferStartPosZ - leftGripper.StartPosZ + param.ChamberHeight * 2f;
                // The stroke must lie between 0 and the chamber Z axis SoftwarePosLimitMinus, both
                // ends allowed.
                if (s < 0f || s > zAxis.SoftwarePosLimitMinus)//判断传取载板高度是否在腔室Z轴范围内。
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_xZkwiZQ3));
                    return result;
                }

                // Requires Position_SafeZ not above Position_Receive; equal values pass.
                if (param.Position_SafeZ > param.Position_Receive)//判断仿爪伸出高度和取件、放置普通位是否发生干涉。
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_BBXBWyUv));
                    return result;
                }

                List<AxisPos> axisPoses = new List<AxisPos>();//轴集合。
                // Without a gripper the list is passed empty; with one, a missing GripperAxis
                // gives a null axis name.
                if (leftGripper.HasGripper)
                    axisPoses.Add(new AxisPos(xAxis.GripperAxis?.Name, param.Position_GrippingArm_X));
                // The helper gets the current result and hands back through out the result
                // returned on failure.
                if (!CheckGripperPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }
                // A fresh list, so the gripper entry is not tested again against the axis ranges.
                axisPoses = new List<AxisPos>();

                axisPoses.Add(new AxisPos(xAxis.AxisY, param.Position_GrippingArm_Y));//设置腔室轴前置检测坐标。
                axisPoses.Add(new AxisPos(xAxis.AxisZ, param.Position_GrippingArm_Z));//设置腔室轴前置检测坐标。
                axisPoses.Add(new AxisPos(xAxis.ChamberAxisZ, param.Position_Receive));
                // ChamberAxisZ is listed twice so both the Receive and the SafeZ targets are
                // range-checked.
                axisPoses.Add(new AxisPos(xAxis.ChamberAxisZ, param.Position_SafeZ));//设置腔室轴前置检测坐标。
                if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }
                #endregion

                #region 抓取载板
                // Watcher runs beside the sequence: on any axis alarm it stops all axes if they
                // are moving, waits 500 ms and stops the grippers, repeating while the alarm
                // lasts.
                task = Task.Factory.StartNew(new Action(() =>
                {
                    DateTime waitStart = DateTime.Now;
                    while (!cts.IsCancellationRequested)//检测夹爪轴移动时是否有报警
                    {
                        // After _timeOut seconds the loop ends even without cancellation, and the
                        // rest of the sequence then runs without alarm monitoring.
                        if ((DateTime.Now - waitStart).TotalSeconds > _timeOut)
                        {
                            break;
                        }

                        bool isAlarm = _axesComp != null && _axesComp.Axes.Any(t => t.GetAlarmState());

                        if (isAlarm)
                        {
                            if (_axesComp != null && _axesComp.IsMoveStatus())
                            {
                                _axesComp.StopAll();
                                Thread.Sleep(500);
                            }
                            if (_grippersComp != null)
                                _grippersComp.MoveToStop();
                        }
                    }
                }), cts.Token);

                // Both the call result and hasObject must be true to continue; the same pair rule
                // holds for every later hand check.
                isObject = _grippersComp.CheckObjectInHand(xAxis.GripperName, true, ref hasObject, true);//在完成夹持之前先做一次检查。
                if (!isObject || !hasObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_ytjbtfpv));//夹具上有载板，不允许取件。
                    return result;
                }
                float chamberYPos = _axesComp.Axes.First(t => t.Name == xAxis.ChamberAxisY).CurrentPos;
                // Only positions above 0.01 are driven back to 0; zero or negative chamber Y
                // positions are left as they are.
                if (chamberYPos > 0 && Math.Abs(chamberYPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { xAxis.ChamberAxisY }, true);
                    // Acceleration is cast to int, so a fractional Speed_Acceleration is
                    // truncated.
                    isObject = _axesComp.AbsoluteMove(xAxis.ChamberAxisY, 0f, (int)param.Speed_Acceleration, true, 60);
                    if (!isObject)
                    {
                        result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_E8nFxEde));
                        return result;
                    }
                    // Called after each motion; a false return ends the sequence with the result
                    // it hands back.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                float value = _axesComp.Axes.First(t => t.Name == xAxis.ChamberAxisZ).CurrentPos;
                // Chamber Z is lowered to SafeZ only when it sits more than 0.01 above it; the
                // hand is rechecked only after that move.
                if (value > param.Position_SafeZ && Math.Abs(value - param.Position_SafeZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { xAxis.ChamberAxisZ }, true);
                    isObject = _axesComp.AbsoluteMove(xAxis.ChamberAxisZ, param.Position_SafeZ, (int)param.Speed_Acceleration, true, 60);
                    if (!isObject)
                    {
                        result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_78edkpfa));
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    isObject = _grippersComp.CheckObjectInHand(xAxis.GripperName, true, ref hasObject, true);//在完成夹持之前先做一次检查。
                    if (!isObject || !hasObject)
                    {
                        result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_ytjbtfpv));//夹具上有载板，不允许取件。
                        return result;
                    }
                }

                SetCurrentMoveAxisNames(new string[] { xAxis.AxisY, xAxis.AxisZ }, true);
                // Arm Y and Z are driven together in one call to the gripping-arm coordinates
                // checked earlier.
                isObject = _axesComp.AbsoluteMove(xAxis.AxisY, xAxis.AxisZ, param.Position_GrippingArm_Y, param.Position_GrippingArm_Z, (int)param.Speed_Acceleration, true);
                if (!isObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_lGBpDLJn));
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                isObject = _grippersComp.CheckObjectInHand(xAxis.GripperName, true, ref hasObject, true);//在完成夹持之前先做一次检查。
                if (!isObject || !hasObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_ytjbtfpv)); //夹具上有载板，不允许取件。
                    return result;
                }

                //触发伸出时的高度大于夹具下降高度值的话
                if (param.Position_Receive - threashold > threashold)
                {
                    // Two-stage approach, e.g. Receive 100: fast move to 80, then a
                    // half-acceleration move to 100; the axis names set here cover both moves.
                    SetCurrentMoveAxisNames(new string[] { xAxis.ChamberAxisZ }, true);
                    isObject = _axesComp.AbsoluteMove(xAxis.ChamberAxisZ, param.Position_Receive - threashold, (int)param.Speed_Acceleration, true, 60);
                    if (!isObject)
                    {
                        result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_konpybi6));//控制器报故障，无法继续执行命令。
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // Half acceleration with int truncation, e.g. 15 * 0.5 = 7.5 gives 7.
                    isObject = _axesComp.AbsoluteMove(xAxis.ChamberAxisZ, param.Position_Receive, (int)(param.Speed_Acceleration * 0.5f), true, 60);
                    if (!isObject)
                    {
                        result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_konpybi6));//控制器报故障，无法继续执行命令。
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                else//小于夹具下降高度，减速下移。
                {
                    SetCurrentMoveAxisNames(new string[] { xAxis.ChamberAxisZ }, true);
                    // Receive of 40 or less, e.g. 30, goes straight to Receive at half
                    // acceleration.
                    isObject = _axesComp.AbsoluteMove(xAxis.ChamberAxisZ, param.Position_Receive, (int)(param.Speed_Acceleration * 0.5f), true, 60);
                    if (!isObject)
                    {
                        result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_konpybi6));//控制器报故障，无法继续执行命令。
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                isObject = _grippersComp.CheckObjectInHand(xAxis.GripperName, true, ref hasObject, true);//在完成夹持之前先做一次检查。
                if (!isObject || !hasObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_ytjbtfpv));//夹具上有载板，不允许取件。
                    return result;
                }

                SetCurrentMoveAxisNamesOfGripper(new string[] { xAxis.GripperUpDownAxis }, true);
                // Gripper is turned by the stroke s computed in the pre-checks, at full
                // acceleration, with 100 and 60 as the remaining arguments.
                isObject = _grippersComp.Turn(xAxis.GripperName, s, (int)(param.Speed_Acceleration), 100f, 60);
                if (!isObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_konpybi6));//控制器报故障，无法继续执行命令。
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //取走时需要抬起
                SetCurrentMoveAxisNames(new string[] { xAxis.ChamberAxisZ }, true);
                // Chamber Z returns to SafeZ after the gripper move, before the final hand check.
                isObject = _axesComp.AbsoluteMove(xAxis.ChamberAxisZ, param.Position_SafeZ, (int)param.Speed_Acceleration, true, 60);
                if (!isObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_konpybi6));//控制器报故障，无法继续执行命令。
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Unlike the earlier checks, the second argument is false here; both returned
                // values must still be true.
                isObject = _grippersComp.CheckObjectInHand(xAxis.GripperName, false, ref hasObject, true);
                if (!isObject || !hasObject)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_ytjbtfpv));
                    return result;
                }

                result.Result = ResultType.Success;
                // isGriped is cleared only on this success path; failures and exceptions leave it
                // unchanged.
                this.isGriped = false;

                return result;
                #endregion
            }
            catch (Exception e)
            {
                // The full exception text goes into AlarmInfo while Result stays Fail.
                result.AlarmInfo = e.ToString();

                return result;
            }
            finally
            {
                // Cancel first so the watcher loop can exit, then wait; any exception from the
                // wait is swallowed so the log line below still runs.
                DriverLibHelper.TaskCancel(cts);
                try
                {
                    if (task != null)
                    {
                        DriverLibHelper.TaskWait(task);
                    }
                }
                catch (Exception e)
                { }
            
                // Logs the final result on every exit path, including the early returns.
                Driver.LogHelper.LogHelper.Info($"{LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_gtOq17nE))}:{result.ToJson()}");
            }
        }


        /// <summary>
        /// 开灯/关灯。
        /// </summary>
        /// <param name="status">0为关灯,1为开灯。</param>
        /// <param name="id">手臂id。</param>
        /// <returns>如果成功返回：ResultType = Success 并返回ok；如果失败则返回：ResultType=Fail。</returns>
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            SetLanguage();

            // id only appears in this text and in the log; it selects nothing.
            HxResult result = new HxResult() { Information = $"{GetAlarmInfo()}SterilizingLamp{status},{LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_MIenkQgw))}{id}", Result = ResultType.Fail };
         
            Driver.LogHelper.LogHelper.Info($"SterilizingLamp位置：{status}");

            try
            {
                // A null axes component is reported with the same message key as the uninitialized
                // check in Place.
                if (_axesComp == null)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_p8gjk7ZM));
                    return result;
                }

                if (_axesComp == null || !_axesComp.IsConnect)
                {
                    // Appends the axes component's own alarm text to the message.
                    result.AlarmInfo = LanguagesHelper.FindString(Lang,nameof(LanguagesString.DriverLib_MachineT200_EH2WfH3a)) +$"{_axesComp.GetAlarmInfo()}";// "_axesComp.isConnect()失败。"
                    return result;
                }

                bool isSuccess = true;
                // Only 0 switches UV1 off; any other value, such as 2 or -1, switches it on.
                if (status ==0)
                    isSuccess= _axesComp.SetIOOut("UV1", false);//关闭灯 UV1
                else
                {
                    isSuccess = _axesComp.SetIOOut("UV1", true);//打开灯 UV1
                }

                // A false return from SetIOOut in either branch fails the call.
                if (!isSuccess)
                {
                    result.AlarmInfo = LanguagesHelper.FindString(Lang, nameof(LanguagesString.DriverLib_MachineT200_PBI5lh0A));
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // Exceptions leave Result as Fail with the exception text in AlarmInfo.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // Logs status, id and the final result on every exit path.
                Driver.LogHelper.LogHelper.Info($"SterilizingLamp(status={status},id={id}),点灯/关灯:{result.ToJson()}");
            }
        }
    }

  
}
