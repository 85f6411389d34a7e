/*
 * Runs the Pick action for one gripper transport. It moves the axes in a fixed order and returns
 * an HxResult that reports either success or the alarm that stopped the pick. First it checks the
 * machine state and the parameter ranges. It then starts a warning task in the background and
 * parks the motors. Next it takes one of two approach paths, chosen by whether the stacking
 * parameters are all zero, and closes the gripper. A final object-in-hand check decides success.
 * After each motion the code asks CheckAndResponseInterruptSignal whether to continue, and the
 * finally block stops the warning task and logs the result.
 */
using DriverLib.Engine;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Result stays Fail on every exit except the last success path. AlarmInfo holds the
        /// localized alarm text or the exception text. No axis moves unless the machine is
        /// connected, initialized, homed and not in emergency stop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // 指示不要为方法进行内联（MethodImplOptions.NoInlining）
        [ActionExcutionInfo(UI = "Pick")]
        public override HxResult Pick(GripTransportMParam param)
        {
            #region 抓取物料

            SetLanguage();
            // Information is the UI string of this method's ActionExcutionInfo attribute, found by
            // reflection on the current method name. Result starts as Fail, so an early return
            // only needs to set AlarmInfo.
            HxResult hxresult = new HxResult() { Information = this.GetType().GetMethod(MethodBase.GetCurrentMethod().Name).GetCustomAttributes(false).OfType<ActionExcutionInfoAttribute>().First().UI, Result = ResultType.Fail };
            // The finally block also uses this: cancelling it ends the warning task on every exit
            // path, including early returns.
            CancellationTokenSource cancelWhenException = null;
            Task warnTask = null;
            // Fixed lift of 20, used only on the straight path: the first motor rises to
            // PlateUpPostion minus this value, and only if that result is still above 20.
            float gripperOffset = 20;
            try
            {
                #region 屏蔽代码
                cancelWhenException = new CancellationTokenSource();
                // Clears any interrupt command left over from before, so the interrupt checks
                // after each move start from None.
                currentInterruptCammand = InterruptCammand.None;
                WriteLog("Pick param: " + JsonConvert.SerializeObject(param));

                #region 前置检查

                // The state checks run in this order and the first failure returns its localized
                // alarm.
                if (!Connected)
                {
                    hxresult.AlarmInfo = GetConnectInfo();
                    return hxresult;
                }

                if (!isInitialize)
                {
                    hxresult.AlarmInfo = ResManager.GetString("Initialized_error");
                    return hxresult;
                }

                if (!isHome)
                {
                    hxresult.AlarmInfo = ResManager.GetString("NotGoBack");
                    return hxresult;
                }

                if (isEMGStop)
                {
                    hxresult.AlarmInfo = ResManager.GetString("EMGStop");
                    return hxresult;
                }


                // Axis set 1 supplies every motor name used below (X, Y, first, second, TZ) and
                // the gripper's application name. Axis set 2 is only checked for presence and then
                // sent home.
                AxisSet txMotor = _axesComp.GetAxisSet(1);
                if (txMotor == null)
                {
                    hxresult.AlarmInfo = ResManager.GetString("Initialized_error");
                    return hxresult;
                }
                AxisSet tzMotor = _axesComp.GetAxisSet(2);
                if (tzMotor == null)
                {
                    hxresult.AlarmInfo = ResManager.GetString("Initialized_error");
                    return hxresult;
                }

                // Sends axis set 2 home and enables axis 6 before the parameter checks. The
                // results of these two calls are not used.
                _axesComp.MoveHomePosAsync(2);

                _axesComp.EnableAxis(6);

                // The sequence raises the first motor to PlateUpPostion and brings it back to
                // CatchZPosition, so CatchZPosition may not be greater.
                if (param.CatchZPosition > param.PlateUpPostion)
                {
                    hxresult.AlarmInfo = ResManager.GetString("NotAllowTest");
                    return hxresult;
                }

                #endregion

                List<AxisPos> checkPos = new List<AxisPos>();
                HXGripper grip = _grippersComp.FindGripper(txMotor.ApplicationName);
                // Closed-grip target. Example: SpitZ 80, GripOffset 5, PlateBottomOffset 3 gives
                // 80 − 5 − 6 = 69. Both approach paths close to this value.
                float gripCloseTarget = param.SpitZ - grip.GripOffset - param.PlateBottomOffset * 2;
                checkPos.Add(new AxisPos(txMotor.GetTZMotorName(), gripCloseTarget));


                // For a large-transport gripper, the second motor's FirstMotorLargeDownPosition is
                // also added to the gripper range check.
                if (grip.GetIsLargeTransport())
                    checkPos.Add(new AxisPos(txMotor.GetSecondMotorName(), param.FirstMotorLargeDownPosition));

                // On failure the check writes its alarm into hxresult through the out parameter,
                // and the method returns it as Fail.
                if (!this.CheckGripperPosIsInRange(checkPos, hxresult, out hxresult)) return hxresult;

                // The first motor is listed twice so that both PlateUpPostion and CatchZPosition
                // are checked against its range.
                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(txMotor.GetXMotorName(), param.CatchXPosition));
                axisPoses.Add(new AxisPos(txMotor.GetYMotorName(), param.CavityCenterToCenter));
                axisPoses.Add(new AxisPos(txMotor.GetFirstMotorName(), param.PlateUpPostion));
                axisPoses.Add(new AxisPos(txMotor.GetFirstMotorName(), param.CatchZPosition));

                if (!CheckAxisPosIsInRange(axisPoses, hxresult, out hxresult)) return hxresult;

                #endregion

                #region 外扩信号置位


                // The warning task runs from here until finally cancels the token and waits for
                // it. It starts before the DelayTime check, so the return at that check also stops
                // it through finally.
                warnTask = Task.Factory.StartNew(() => SendWarnThread(cancelWhenException.Token), cancelWhenException.Token);

                #endregion

                // DelayTime becomes the fourth argument of the gripper close move. Zero is
                // rejected, and the alarm text is this method's UI name followed by the localized
                // message.
                if (param.DelayTime == 0)
                {
                    hxresult.AlarmInfo = this.GetType().GetMethod(MethodBase.GetCurrentMethod().Name).GetCustomAttributes(false).OfType<ActionExcutionInfoAttribute>().First().UI + ResManager.GetString("SpeedLittleIsZreo");
                    return hxresult;
                }

                #region 

                bool ret = false;
                bool isObject = false;
                // 弹夹抓取：抓取 1- 下降一定距离	，2-夹紧	，3-上升指定位置

                // 检查夹爪内是否有物料
                ret = _grippersComp.CheckObjectInHand(txMotor.ApplicationName, false, ref isObject, true);
                // The check must succeed and report isObject true before the pick goes on. The
                // second argument is false here, while the check after the pick passes true.
                if (!ret || !isObject)
                {
                    hxresult.AlarmInfo = ResManager.GetString("GripperHaveObject");
                    return hxresult;
                }


                #region 有物料走这个

                #region 上升和轻推
                // Parking moves before the approach: the second motor goes back to 0, the gripper
                // opens, and the first motor comes down to CatchZPosition. Each move is skipped
                // when the axis is already close enough.
                HXAxis axisTysy = _axesComp.Axes.First(p => p.Name == txMotor.GetSecondMotorName());
                float currentTysy = axisTysy.GetAxisPosition();
                // Moves only when the position is positive and more than 0.01 from zero. For
                // example, 0.005 is left alone and 2.0 is driven to 0. A negative reading is never
                // moved here.
                if (currentTysy > 0 && Math.Abs(currentTysy) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { txMotor.GetSecondMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetSecondMotorName(), 0f, (int)param.TXArmXYSpeed, true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    // A false return from CheckAndResponseInterruptSignal ends the pick with the
                    // hxresult that call produced. The same pattern follows most moves below.
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }
                }
                HXAxis axGripper = _grippersComp.Axes.First(p => p.Name == txMotor.ApplicationName);
                currentTysy = axGripper.GetAxisPosition();

                // Open-grip target. Example: SpitZ 80, GripOffset 5, param.GripperOffset 4 gives
                // 80 − 5 + 8 = 83, against the close target of 69. param.GripperOffset is a
                // separate value from the local gripperOffset of 20.
                float gripOpenTarget = param.SpitZ - grip.GripOffset + param.GripperOffset * 2;
                // The gripper uses a tolerance of 0.1, while the first and second motors use 0.01.
                if ((Math.Abs(currentTysy - gripOpenTarget)) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { txMotor.GetTZMotorName() }, true);
                    // The fourth argument is 100f for this opening move; the close moves pass
                    // DelayTime in that place.
                    ret = _grippersComp.MoveAxisAsync(txMotor.ApplicationName, gripOpenTarget, (int)param.TXArmXYSpeed, 100f, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_GripAFailure");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }
                }
                // The first motor is lowered only when it is above CatchZPosition by more than
                // 0.01. A position below CatchZPosition is kept.
                currentTysy = _axesComp.Axes.First(p => p.Name == txMotor.GetFirstMotorName()).GetAxisPosition();
                if ((currentTysy > param.CatchZPosition) && ((Math.Abs(currentTysy - param.CatchZPosition)) > 0.01))
                {
                    SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.CatchZPosition, (int)param.TXArmXYSpeed, true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }
                }
                #endregion

                #region 轻推多次
                // If all four stacking parameters are zero, the straight path runs. If any one of
                // them is nonzero, the offset path runs instead, and StackingSpeed is not used
                // there as a value.
                if ((param.HangPlateDistance == 0 && param.StackingSpeed == 0 && param.StackingMaxDis == 0 && param.PlateDownDistance == 0))
                {
                    // Straight path: move XY to the catch position, raise the first motor to
                    // PlateUpPostion, close the gripper to gripCloseTarget, then come down to
                    // CatchZPosition.
                    SetCurrentMoveAxisNames(new string[] { txMotor.GetXMotorName(), txMotor.GetYMotorName() }, true);
                    ret = _axesComp.MoveTowAxisAsync(txMotor.GetXMotorName(), txMotor.GetYMotorName(), param.CatchXPosition, param.CavityCenterToCenter, (int)param.TXArmXYSpeed, true);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.PlateUpPostion, (int)param.TXArmXYSpeed, true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { txMotor.GetTZMotorName() }, true);
                    ret = _grippersComp.MoveAxisAsync(txMotor.ApplicationName, gripCloseTarget, (int)param.TXArmXYSpeed, param.DelayTime, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    // This holds when PlateUpPostion is greater than 40. With 100, the first motor
                    // moves at half speed to 80, then at full speed to CatchZPosition. With 35, 15
                    // is not above 20, so it makes a single half-speed move to CatchZPosition.
                    if (param.PlateUpPostion - gripperOffset > gripperOffset)
                    {
                        SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                        // Half speed is computed as a float and then truncated to int; for
                        // example, 75 becomes 37.
                        ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.PlateUpPostion - gripperOffset, (int)(param.TXArmXYSpeed * 0.5f), true, 60);
                        if (!ret)
                        {
                            hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                            return hxresult;
                        }
                        if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                        {
                            return hxresult;
                        }
                        // No interrupt check follows this move; the next step is the
                        // object-in-hand check.
                        ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.CatchZPosition, (int)param.TXArmXYSpeed, true, 60);
                        if (!ret)
                        {
                            hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                            return hxresult;
                        }
                    }
                    else
                    {
                        // Here the whole descent to CatchZPosition runs at half speed.
                        ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.CatchZPosition, (int)(param.TXArmXYSpeed * 0.5f), true, 60);
                        if (!ret)
                        {
                            hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                            return hxresult;
                        }
                        if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                        {
                            return hxresult;
                        }
                    }
                }
                else
                {
                    // Offset path, first half: XY moves to the catch position shifted by
                    // StackingMaxDis in X and HangPlateDistance in Y. The first motor then goes to
                    // PlateUpPostion + PlateDownDistance, XY moves to the unshifted catch
                    // position, and the first motor goes to PlateUpPostion before the close.
                    SetCurrentMoveAxisNames(new string[] { txMotor.GetXMotorName(), txMotor.GetYMotorName() }, true);
                    ret = _axesComp.MoveTowAxisAsync(txMotor.GetXMotorName(), txMotor.GetYMotorName(), param.CatchXPosition + param.StackingMaxDis, param.CavityCenterToCenter + param.HangPlateDistance, (int)param.TXArmXYSpeed, true);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.PlateUpPostion + param.PlateDownDistance, (int)param.TXArmXYSpeed, true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNames(new string[] { txMotor.GetXMotorName(), txMotor.GetYMotorName() }, true);
                    ret = _axesComp.MoveTowAxisAsync(txMotor.GetXMotorName(), txMotor.GetYMotorName(), param.CatchXPosition, param.CavityCenterToCenter, (int)param.TXArmXYSpeed, true);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.PlateUpPostion, (int)param.TXArmXYSpeed, true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { txMotor.GetTZMotorName() }, true);
                    // The gripper closes to gripCloseTarget, the same target checked for range earlier.
                    ret = _grippersComp.MoveAxisAsync(txMotor.ApplicationName, gripCloseTarget, (int)param.TXArmXYSpeed, param.DelayTime, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    // After the close, the approach is retraced: the first motor goes at half
                    // speed to PlateUpPostion + PlateDownDistance, XY returns to the shifted
                    // position, and the first motor goes to CatchZPosition.
                    SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.PlateUpPostion + param.PlateDownDistance, (int)(param.TXArmXYSpeed * 0.5f), true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNames(new string[] { txMotor.GetXMotorName(), txMotor.GetYMotorName() }, true);
                    ret = _axesComp.MoveTowAxisAsync(txMotor.GetXMotorName(), txMotor.GetYMotorName(), param.CatchXPosition + param.StackingMaxDis, param.CavityCenterToCenter + param.HangPlateDistance, (int)param.TXArmXYSpeed, true);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }

                    SetCurrentMoveAxisNames(new string[] { txMotor.GetFirstMotorName() }, true);
                    ret = _axesComp.MoveAxisAsync(txMotor.GetFirstMotorName(), param.CatchZPosition, (int)param.TXArmXYSpeed, true, 60);
                    if (!ret)
                    {
                        hxresult.AlarmInfo = ResManager.GetString("Pick_MoveToError");
                        return hxresult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    {
                        return hxresult;
                    }
                }
                #endregion

                // The second hand check passes true. A failed call or no object reported gives the
                // PickB alarm, and isGriped is not set.
                ret = _grippersComp.CheckObjectInHand(txMotor.ApplicationName, true, ref isObject, true);
                if (!ret || !isObject)
                {
                    hxresult.AlarmInfo = ResManager.GetString("PickB");
                    return hxresult;
                }

                #endregion

                // This is the only place Result becomes Success, and the only place isGriped is
                // set.
                hxresult.Result = ResultType.Success;
                this.isGriped = true;
                return hxresult;
            }
            catch (Exception ex)
            {
                // An exception from any step becomes the alarm text while Result stays Fail, and
                // the finally block still runs.
                hxresult.AlarmInfo = ex.ToString();
                return hxresult;
            }
            finally
            {
                // The token passed to SendWarnThread is cancelled before the wait on its task.
                cancelWhenException.Cancel();
                // Errors from the wait are ignored so the log line always runs. One example is the
                // cancellation of a task that had not started yet.
                try
                {
                    if (warnTask != null)
                    {
                        warnTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result on every exit, including early returns and exceptions,
                // pairing with the parameter log at the start.
                WriteLog("Pick result: " + JsonConvert.SerializeObject(hxresult));
            }

            #endregion
            #endregion
        }
    }
}
