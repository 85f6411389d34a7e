/*
 * Runs machine motion commands and lets a caller interrupt them. Interrupt writes the shared
 * interrupt command and pause flag, then blocks on responsed_signal until something acknowledges
 * it or the timeout passes. LoadTip clears that same shared command at its start. It then checks
 * its preconditions and runs a fixed sequence of axis, gripper and laser steps, calling
 * CheckAndResponseInterruptSignal after every motion so that a pending command can end the run. A
 * background LoadTipFallback task runs alongside the motion part and is always cancelled and
 * awaited before LoadTip returns. TestLanguage only applies the language setting and returns a
 * fixed failure result.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;
using DriverManager;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Returns Success at once when isRunning is false. Otherwise it publishes the command and
        /// polls responsed_signal every 100 ms until the signal is set or timeoutSeconds has
        /// passed. For example, with a timeout of 30 and an acknowledgement after 2.3 s, the call
        /// returns Success after about 2.3 s. With no acknowledgement it returns Fail after about
        /// 30 s.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Interrupt(int interruptCammand, bool isImmediatelyPause = false, double timeoutSeconds = 30)
        {
            Action setLanguage = SetLanguage;
            setLanguage?.Invoke();
            HxResult hxResult = new HxResult();
            // The message is English when CurrentLanguage is "1" and Chinese for any other value;
            // it is left in Information even when the result later becomes Success.
            hxResult.Information = $"{((LanguageManager.Instance.CurrentLanguage == "1") ? "Error:Algorithm dll is null" : "错误：Algorithm dll为null")}{interruptCammand}";
            hxResult.Result = ResultType.Fail;
            HXDebug.WriteLine($"Interrupt {interruptCammand}  {isImmediatelyPause}  {timeoutSeconds}");
            try
            {
                if (!isRunning)
                {
                    hxResult.Result = ResultType.Success;
                    return hxResult;
                }
                Stopwatch stopwatch = Stopwatch.StartNew();

                // The signal is reset before the new command is stored, so a set left over from an
                // earlier acknowledgement cannot end the wait below at once.
                responsed_signal.Reset();
                currentInterruptCammand = (InterruptCammand)interruptCammand;
                // The pause-immediately flag is kept only for the Puse command; every other
                // command forces it to false.
                this.isImmediatelyPause = currentInterruptCammand == InterruptCammand.Puse ? isImmediatelyPause : false;
                //等待中断执行完成
                while (!responsed_signal.WaitOne(100) && stopwatch.Elapsed < TimeSpan.FromSeconds(timeoutSeconds))
                {
                }
                stopwatch.Stop();
                // The outcome comes from the elapsed time rather than from WaitOne's return value,
                // so an acknowledgement that lands just before the limit still counts as Success.
                hxResult.Result = stopwatch.Elapsed < TimeSpan.FromSeconds(timeoutSeconds) ? ResultType.Success : ResultType.Fail;

                return hxResult;
            }
            catch (Exception e)
            {
                // Result stays Fail here, and the exception text goes to AlarmInfo instead of
                // Information.
                hxResult.AlarmInfo = e.ToString();
                return hxResult;
            }
            finally
            {
                HXDebug.WriteLine($"Interrupt end -->:{hxResult.ToString()}");
            }
        }


        /// <summary>
        /// Touches no hardware: it applies the language setting and always returns Fail with the
        /// localized message and the arm-ID alarm code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HxResult TestLanguage()
        {
            Action setLanguage = SetLanguage;
            setLanguage?.Invoke();
            HxResult hxResult = new HxResult();
            hxResult.Information = $"{((LanguageManager.Instance.CurrentLanguage == "1") ? "Error:Algorithm dll is null" : "错误：Algorithm dll为null")}";
            hxResult.Result = ResultType.Fail;
            hxResult.AlarmInfo = HXErrorCodeID.机械臂ID不正确;
            return hxResult;
        }

        /// <summary>
        /// Every failed step returns at once with Result Fail and an alarm code. Only a run that
        /// passes every check and move, and finds the tip present at the end, reaches Success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult LoadTip(LoadTipsMParam param)
        {
            Action setLanguage = SetLanguage;
            setLanguage?.Invoke();
            HxResult hxResult = new HxResult();
            // The Information prefix comes from LoadTipInfo, followed by the requested arm ID, so
            // failure logs show which arm was used.
            hxResult.Information = $"{LoadTipInfo}{param.Position_id_MTHT}";
            hxResult.Result = ResultType.Fail;
            bool stepOk = true;
            bool ishavetip = false;
            Task fallback_task = null;
            CancellationTokenSource fallback_token = new CancellationTokenSource();
            // The shared command that Interrupt writes is cleared, so the checks in this run begin
            // from None.
            currentInterruptCammand = InterruptCammand.None;
            HXDebug.WriteLine($@"--------------LoadTip {param.ToString()}");
            try
            {
                AxisSet z_Axes;
                // Only the Choice, X1, Lite_Choice and T200 models are accepted; the later
                // branches split these into two groups.
                if (Model != ModelType.Choice && Model != ModelType.X1 && Model != ModelType.Lite_Choice && Model != ModelType.T200)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.机型和方法不匹配;
                    return hxResult;
                }
                // Guards run in order: connection, then initialization, then emergency stop. The
                // first one that fails decides the alarm code.
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!isInitialize)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.设备未初始化报警;
                    return hxResult;
                }
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.急停报警;
                    return hxResult;
                }
                // FindIndex gives -1 for an unknown ID, so the index here is 1-based and a missing
                // ID becomes 0. For example, ArmIds [A, B] with ID B gives 2.
                int z_axes_id_index = ArmIds.FindIndex(slot_id => slot_id == param.Position_id_MTHT) + 1;
                z_Axes = _axesComp.GetZAxes(z_axes_id_index);
                if (z_Axes == null || z_axes_id_index > ArmNum)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.机械臂ID不正确;
                    return hxResult;
                }
                // The pickup value must not be numerically greater than the eject-down value. For
                // example, pickup 50 with eject 120 passes, while pickup 130 with eject 120 is
                // rejected.
                if (param.Z1_TipsPostionPickUp > param.Z1_Eject_TipsPostionDown)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.放枪头位置参数错误;
                    return hxResult;
                }
                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(z_Axes.SpinnerXAxis.Axis, param.Spinner_TargetPosition));
                checkPositions.Add(new AxisPos(z_Axes.GripperAxis.Axis, param.Gripper_X_TargetPosition));
                checkPositions.Add(new AxisPos(z_Axes.ZDriveAxis.Axis, param.Z1_Eject_TipsPostionDown));
                // Eject-down minus 10 is the Z target of the combined three-axis move further
                // down, so it must also be inside the axis range.
                checkPositions.Add(new AxisPos(z_Axes.ZDriveAxis.Axis, param.Z1_Eject_TipsPostionDown - 10));//防止回0位 Z轴卡住
                checkPositions.Add(new AxisPos(z_Axes.ZDriveAxis.Axis, param.Z1_TipsPostionPickUp));


                // The range check writes its own alarm into hxResult through the out parameter,
                // and that result is returned as is.
                if (!CheckAxisPosIsInRange(checkPositions, hxResult, out hxResult))
                {
                    return hxResult;
                }
                // Before anything moves, the state-false tip check must succeed and report
                // ishavetip true; otherwise the run aborts with the laser communication alarm.
                stepOk = _tipsComp.CheckTipMound(z_Axes.SpinnerXAxis.Axis, state: false, ref ishavetip);
                if (!stepOk || !ishavetip)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.激光传感器通讯状态异常;
                    return hxResult;
                }

                // The fallback task shares fallback_token with the finally block, which cancels
                // and awaits it. It is started only after every precheck has passed, so early
                // returns above leave fallback_task null.
                fallback_task = Task.Factory.StartNew(() =>
                {
                    LoadTipFallback(param, fallback_token);
                }, fallback_token.Token);
                float z1CurPos = _axesComp.Axes.First(x => x.Axis == z_Axes.ZDriveAxis.Axis).Position;
                // Z is raised only when it is more than 0.01 above the pickup value. For example,
                // a position of 80 with pickup 50 moves, while 50.005 is skipped.
                if (z1CurPos > param.Z1_TipsPostionPickUp && Math.Abs(z1CurPos - param.Z1_TipsPostionPickUp) > 0.01)
                {
                    //将z轴平滑抬升高pickup高度，避免横向偏移后架子卡住枪头
                    SetCurrentMoveAxisNames(new string[] { z_Axes.ZDriveAxis.Axis }, true);
                    stepOk = _axesComp.Move(z_Axes.ZDriveAxis.Axis, param.Z1_TipsPostionPickUp, speedRatio: 100, isAbs: true, timeoutSeconds: 60);
                    if (!stepOk)
                    {
                        hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                        return hxResult;
                    }

                    // Each move is followed by this check; when it returns false, the result it
                    // produced is returned and no further steps run.
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }
                //夹爪打开

                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    float z2CurPos = _grippersComp.Axes.First(x => x.Axis == z_Axes.GripperZAxis.Axis).Position;
                    float yCurPos = _axesComp.Axes.First(x => x.Axis == z_Axes.YDriveAxis.Axis).Position;
                    // Y is sent back to 0 only when it is above 0.01; a zero or negative Y is left
                    // where it is.
                    if (yCurPos > 0 && Math.Abs(yCurPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { z_Axes.YDriveAxis.Axis }, true);
                        stepOk = _axesComp.Move(z_Axes.YDriveAxis.Axis, 0, speedRatio: 100, isAbs: true, timeoutSeconds: 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }
                    //先下z1 到夹爪夹取高度


                    float z1_tip_pickup = _axesComp.Axes.First(x => x.Axis == z_Axes.ZDriveAxis.Axis).Position;
                    HXGripper hxGripper = (HXGripper)_grippersComp.GetAxis(AXIS_NAME_GRIPPER);
                    // The gripper preparation runs only when the spinner target is beyond the safe
                    // position that GetZ1SafePos derives from the gripper.
                    if (param.Spinner_TargetPosition > GetZ1SafePos(hxGripper))
                    {
                        // When isGriped is false and the hand sensors report an object, the
                        // gripper is first moved to 0, but only if its Z axis is more than 0.1
                        // away from 0.
                        if (!isGriped)
                        {
                            //移动到夹爪位置，获取第三个挡光传感器状态，PE3如果挡住了，说明夹到了，就把z1往上拉到合适位置
                            //夹爪闭合后，一定是夹到枪头，则把z1往上移动到PE3 OFF（传感器格挡枪头）
                            stepOk = _grippersComp.CheckObjectInHand(AXIS_NAME_GRIPPER, state: false, ref ishavetip, isDetectGripperPE2: true);
                            if (stepOk && ishavetip)
                            {
                                HXAxis gripperZaxis = _grippersComp.Axes.First(x => x.Axis == z_Axes.GripperZAxis.Axis);
                                if (Math.Abs(gripperZaxis.Position) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { z_Axes.GripperZAxis.Axis }, true);
                                    //避免夹爪夹枪头不牢，将夹爪Z夹爪下降到0后再上升到最高，然后重新夹取
                                    stepOk = _grippersComp.Move(AXIS_NAME_GRIPPER, 0, 100, 30, 10);

                                    if (!stepOk)
                                    {
                                        hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                                        return hxResult;
                                    }

                                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                    {
                                        return hxResult;
                                    }
                                }
                            }
                        }
                        // The gripper Z position is read now, after any gripper moves above, and
                        // compared with MoveRange[1] before moving the gripper Z axis there.
                        if (Math.Abs(_grippersComp.Axes.First(x => x.Axis == z_Axes.GripperZAxis.Axis).Position - hxGripper.MoveRange[1]) > 0.01)
                        {
                            // This move goes through _axesComp with the gripper Z axis name, while
                            // the gripper open and close moves go through _grippersComp.
                            SetCurrentMoveAxisNames(new string[] { z_Axes.GripperZAxis.Axis }, true);
                            stepOk = _axesComp.Move(z_Axes.GripperZAxis.Axis, hxGripper.MoveRange[1], speedRatio: 100, isAbs: true, timeoutSeconds: 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }
                        //关闭夹爪夹枪
                        if (Math.Abs(hxGripper.Position - hxGripper.MoveRange[0]) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { z_Axes.GripperAxis.Axis }, true);
                            stepOk = _grippersComp.Move(AXIS_NAME_GRIPPER, hxGripper.MoveRange[0], speedRatio: 100, index: 0, timeoutSeconds: 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    // Lite_Choice and T200 have no gripper steps; they only bring Y back to 0
                    // under the same rule as the other models.
                    float yCurPos = _axesComp.Axes.First(x => x.Axis == z_Axes.YDriveAxis.Axis).Position;
                    if (yCurPos > 0 && Math.Abs(yCurPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { z_Axes.YDriveAxis.Axis }, true);
                        stepOk = _axesComp.Move(z_Axes.YDriveAxis.Axis, 0, speedRatio: 100, isAbs: true, timeoutSeconds: 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }
                }
                //超精度传感器打开
                SetCurrentMoveAxisNames(new string[] { z_Axes.SpinnerXAxis.Axis }, true);
                // The high-accuracy laser is turned on before the spinner, gripper X and Z axes
                // move together.
                stepOk = _tipsComp.ActivateHighAccuracyLaser(z_Axes.SpinnerXAxis.Axis);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.激光传感器打开失败;
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }
                ////电机转动
                SetCurrentMoveAxisNames(new string[] { z_Axes.SpinnerXAxis.Axis, z_Axes.GripperAxis.Axis, z_Axes.ZDriveAxis.Axis }, true);
                // All three axes move at full speed to their targets, but Z stops 10 short of the
                // eject-down position. For example, with eject-down 120, Z stops at 110.
                stepOk = _axesComp.MoveAbsTo(z_Axes.SpinnerXAxis.Axis, z_Axes.GripperAxis.Axis, z_Axes.ZDriveAxis.Axis, param.Spinner_TargetPosition, param.Gripper_X_TargetPosition, param.Z1_Eject_TipsPostionDown - 10,
                    speedRatio: 100, adsorbtionState: true);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }
                ////z压下
                SetCurrentMoveAxisNames(new string[] { z_Axes.ZDriveAxis.Axis }, true);
                // The last stretch is covered at speed ratio 20. For example, with eject-down 120,
                // Z goes from 110 to 120 slowly.
                stepOk = _axesComp.Move(z_Axes.ZDriveAxis.Axis, param.Z1_Eject_TipsPostionDown, speedRatio: 20, isAbs: true, timeoutSeconds: 60);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }
                ////z抬升
                SetCurrentMoveAxisNames(new string[] { z_Axes.ZDriveAxis.Axis }, true);

                // Z returns to the pickup height at full speed before the tip is checked.
                stepOk = _axesComp.Move(z_Axes.ZDriveAxis.Axis, param.Z1_TipsPostionPickUp, speedRatio: 100, isAbs: true, timeoutSeconds: 60);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.电机通讯异常;
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }


                //检查枪头是否吸到
                stepOk = _tipsComp.CheckTipMound(z_Axes.SpinnerXAxis.Axis, state: true, ref ishavetip);
                // The closing check runs with state true and must report a tip; if not, the run
                // fails with the same laser alarm as the initial check.
                if (!stepOk || !ishavetip)
                {
                    hxResult.AlarmInfo = HXErrorCodeID.激光传感器通讯状态异常;
                    return hxResult;
                }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception e)
            {
                hxResult.AlarmInfo = e.ToString();
                return hxResult;
            }
            finally
            {
                // The fallback task is cancelled first and then awaited, so LoadTip does not
                // return while it is still running. Any exception from Wait, including the one
                // raised when the task was cancelled before it started, is swallowed.
                fallback_token.Cancel();
                try
                {
                    fallback_task?.Wait();
                }
                catch (Exception)
                {
                    //忽略异常
                }
                // The log entry is written on every exit path, including early returns and caught
                // exceptions.
                HXDebug.WriteLine($@"LoadTip {hxResult.ToString()}");
            }
        }
    }
}
