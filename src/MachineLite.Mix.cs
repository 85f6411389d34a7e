/*
 * Runs two operations of a liquid-handling machine: a mix routine for one arm and a switch for the
 * "UvOn" output. Mix checks the device state and its parameters, then moves Z to a safe height and
 * XY to the start point. It can aspirate an extra volume, repeats aspirate and dispense cycles
 * between two Z positions, returns the extra volume and lifts Z again. Both methods build an
 * HxResult that starts as Fail and return at the first failed step with AlarmInfo set, and both
 * log through MethodEnd. Mix runs Wait_Cancel_Task beside the motion and checks for a stop request
 * after each step.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

#endregion

namespace DriverLib.Engine
{
    public partial class MachineLite : MachineBase
    {
        /// <summary>
        /// 混匀
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override HxResult Mix(MixMParam param)
        {
            SetLanguage();
            // Result starts as Fail, so every early return reports failure; Success is set in only
            // one place, at the end of the full sequence.
            HxResult result = new HxResult
            {
                Information = "Mix,ImplementID:" + param.ImplementID.ToString(),
                Result = ResultType.Fail
            };
            bool check = false;
            bool tipMounted = false;
            // Caches the value last passed to SetSpeed so SetSpeed is called only when the wanted
            // value changes. With AspirateActual 50 and DispenseVol 40, each mix cycle switches
            // between 50 and 40, so SetSpeed runs twice per cycle.
            float lastAspirateVol = 0;
            AlarmCodeType alarmCode = new AlarmCodeType();
            Task task = null;
            var cancelSource = new CancellationTokenSource();
            // Clears the shared static stop request before motion starts, so a request left over
            // from an earlier call does not end this run.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            MethodEnd("Mix" + JsonConvert.SerializeObject(param));
            try
            {
                if (!Connected) //连接失败
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize) //未初始化
                {
                    result.AlarmInfo = MultiLanguageConvert.DeviceNotInitialize; //未初始化
                    return result;
                }
                if (!isHome) //未复位
                {
                    result.AlarmInfo = MultiLanguageConvert.DeviceUnZero; //未复位
                    return result;
                }
                if (isEMGStop) //急停
                {
                    result.AlarmInfo = MultiLanguageConvert.DeviceEMGStop; //急停
                    return result;
                }
                // FindIndex gives -1 for an unknown ImplementID, so armIndex becomes 0; known arms
                // map to 1-based positions in AxisSetList.
                int armIndex = ArmIds.FindIndex(id => id == param.ImplementID) + 1;//识别机械臂
                var mountedItems = _axesComp.AxisSetList[armIndex];//识别挂载轴
                // Rejects an arm with no axis set or an index past ArmNum before any axis is
                // looked up by name.
                if (mountedItems == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = MultiLanguageConvert.SetUpUfailed; //加样机构名称错误
                    return result;
                }

                // Larger Z values are lower here (see the lift to safe height below), so a safe
                // height greater than MixEnd would sit below the mix end and is refused.
                if (param.AppendSafePosTopZ > param.MixEnd)
                {
                    result.AlarmInfo = MultiLanguageConvert.EXCEEDING_LIQUID_SUCTION_UPPER_LIMIT;
                    return result;
                }
                // 检查混匀体积和混匀次数是否超出范围
                if (param.MixCount <= 0 || param.MixVol <= 0 )
                {
                    result.AlarmInfo = MultiLanguageConvert.MixParamsOutOfRange; //混匀体积或混匀次数超出范围
                    return result;
                }

                // First throws when no axis carries the name; the catch turns that exception into
                // AlarmInfo.
                var mainAxis = _axesComp.Axes.First(s => s.Name.Equals(mountedItems.MainAxisName));
                float AxisZStartPos = (float)mainAxis.CurrentPos;
                // Refuses to start when the Z axis reads below -10.
                if (AxisZStartPos < -10)
                {
                    result.AlarmInfo = MultiLanguageConvert.ArmTooLow; //加样机构Z轴过低 无法运动
                    return result;
                }

                // Collects every position the routine will command, so an out-of-range target is
                // rejected before anything moves. The plunger target is the most the tip holds at
                // once, e.g. MixVol 100 plus AppendVol 20 gives 120.
                var targetPositions = new List<AxisPos>();
                targetPositions.Add(new AxisPos(mountedItems.VariableRatioXName, (float)param.AppendStartX));
                targetPositions.Add(new AxisPos(mountedItems.VariableRatioYName, (float)param.AppendStartY));
                targetPositions.Add(new AxisPos(mountedItems.MainAxisName, (float)param.AppendSafePosTopZ));
                targetPositions.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixEnd));
                targetPositions.Add(new AxisPos(mountedItems.ContinuousVariationAxisName, (float)param.MixVol + (float)param.AppendVol));
                // Mix positions come from MixStart plus the offset (type 1) or MixEnd minus the
                // offset (type 2). With MixStart 30, MixEnd 80 and offset 5, type 1 gives 35 and
                // type 2 gives 75; any other type adds no entry.
                if (param.MixVol > 0 && param.MixCount > 0)
                {
                    if (param.MixAxisType == 1) targetPositions.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSupPosOffset));
                    else if (param.MixAxisType  == 2) targetPositions.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSupPosOffset));
                    if (param.MixSepAxisType == 1) targetPositions.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSepPosOffset));
                    else if (param.MixSepAxisType == 2) targetPositions.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSepPosOffset));
                }

                // On failure the helper returns false and passes back a result carrying the alarm
                // through the out value.
                if (!CheckAxisPosIsInRange(targetPositions, result, out result))
                {
                    return result;
                }
                // Both the call's success and the mounted flag set by reference must be true to
                // continue.
                check = _tipsComp.CheckTipMound(mountedItems.ContinuousVariationAxisName, true, ref tipMounted);
                if (!check || !tipMounted)
                {
                    result.AlarmInfo = MultiLanguageConvert.ExistDirtyTip;
                    return result;
                }
                // The token also goes to StartNew; the finally block cancels this task and waits
                // for it on every exit path.
                task = Task.Factory.StartNew(() => Wait_Cancel_Task(cancelSource), cancelSource.Token);
                SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true);
                float axis4Z = (float)_axesComp.Axes.First(s => s.Name.Equals(mountedItems.MainAxisName)).CurrentPos;
                // Z moves up only when it sits lower than the safe height by more than 0.01; when
                // it is already at or above that height, no Z move is made.
                if (axis4Z > param.AppendSafePosTopZ && Math.Abs(axis4Z - param.AppendSafePosTopZ) > 0.01) //先上升Z到安全高度
                {
                    SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true);
                    check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.AppendSafePosTopZ, 100, true, 60);
                    if (!check)
                    {
                        result.AlarmInfo = MultiLanguageConvert.ZAxixMoveUnknownErr;
                        return result; //Z轴 不能回到安全位置
                    }
                    // A stop request is acted on only between steps; result is replaced through the
                    // out value when the routine has to end.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveAxisNames(new[] { mountedItems.VariableRatioXName, mountedItems.VariableRatioYName }, true);
                check = _axesComp.MoveXY(mountedItems.VariableRatioXName, mountedItems.VariableRatioYName, (float)param.AppendStartX, (float)param.AppendStartY, 100, true);
                if (!check)
                {
                    result.AlarmInfo = MultiLanguageConvert.XXYAxixMoveUnknownErr; //XY轴 不能回到安全位置
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                if (param.AppendVol > 0)
                {
                    // lastAspirateVol is still 0 here, so any nonzero AspirateActual triggers
                    // SetSpeed.
                    if (lastAspirateVol != param.AspirateActual)
                    {
                        check = _tipsComp.SetSpeed(mountedItems.ContinuousVariationAxisName, (float)param.AspirateActual, 0f, 0f);
                        if (!check)
                        {
                            result.AlarmInfo = MultiLanguageConvert.HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE; //吸头液量设置失败
                            return result;
                        }
                        lastAspirateVol = (float)param.AspirateActual;
                    }

                    // The extra volume is taken in first and stays in the tip through the mix
                    // cycles.
                    check = _tipsComp.Aspirate(ref alarmCode, mountedItems.ContinuousVariationAxisName, (float)param.AppendVol, false, true);
                    if (!check)
                    {
                        result.AlarmInfo = MultiLanguageConvert.ChannelInsufficientLiquid; //通道中没有足够的液体
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // A true IsRepeatSuction ends the routine here, after any AppendVol has already
                // been aspirated.
                if (param.IsRepeatSuction)
                {
                    result.AlarmInfo = MultiLanguageConvert.DispenseVolumeSetWrong; //分液液量设置不正确
                    return result;
                }
                // MixAxisType must be 1 or 2; any other value ends the routine before the first
                // mix move.
                SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                if (param.MixAxisType == 1) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSupPosOffset, 100, true, 60);
                else if (param.MixAxisType == 2) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSupPosOffset, 100, true, 60);
                else
                {
                    result.AlarmInfo = MultiLanguageConvert.DispenseVolumeSetWrong;
                    return result;
                }

                if (!check)
                {
                    result.AlarmInfo = MultiLanguageConvert.ZAxixMoveToMixPosErr; //Z轴 不能到达混匀位置
                    return result;
                }
                 
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                if (param.MixVol > 0 && param.MixCount > 0)
                {
                    // Each cycle aspirates MixVol at the aspirate position and dispenses MixVol at
                    // the dispense position.
                    for (int i = 0; i < param.MixCount; i++)
                    {
                        // On cycle 0, Z is already at the aspirate position. Later cycles return
                        // there only when the dispense position differs, e.g. type 1 with offset 5
                        // for both gives 35 twice, so Z never moves inside the loop.
                        if ((param.MixAxisType != param.MixSepAxisType || param.MixSupPosOffset != param.MixSepPosOffset) && i != 0) //与第一次的吸液位置重合时不移动
                        {
                            SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                            if (param.MixAxisType == 1) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSupPosOffset, 100, true, 60);
                            else if (param.MixAxisType == 2) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSupPosOffset, 100, true, 60);
                            if (!check)
                            {
                                result.AlarmInfo = MultiLanguageConvert.ZAxixMoveToMixPosErr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // This re-applies AspirateActual after the previous cycle switched the
                        // value to DispenseVol.
                        if (lastAspirateVol != param.AspirateActual)
                        {
                            check = _tipsComp.SetSpeed(mountedItems.ContinuousVariationAxisName, (float)param.AspirateActual, 0f, 0f);
                            if (!check)
                            {
                                result.AlarmInfo = MultiLanguageConvert.HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE;
                                return result;
                            }
                            lastAspirateVol = (float)param.AspirateActual;
                        }

                        // A failed aspirate ends the routine with the mix alarm; any liquid
                        // already in the tip stays there.
                        check = _tipsComp.Aspirate(ref alarmCode, mountedItems.ContinuousVariationAxisName, (float)param.MixVol, false, true);
                        if (!check)
                        {
                            result.AlarmInfo = MultiLanguageConvert.MixAspirateFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // Moves to the dispense position only when its type or offset differs from
                        // the aspirate side.
                        if (param.MixAxisType != param.MixSepAxisType || param.MixSupPosOffset != param.MixSepPosOffset) //吸排位置不一致需要移动
                        {
                            SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                            if (param.MixSepAxisType == 1) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSepPosOffset, 100, true, 60);
                            else if (param.MixSepAxisType == 2) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSepPosOffset, 100, true, 60);
                            if (!check)
                            {
                                result.AlarmInfo = MultiLanguageConvert.IncorrectDispenseConfiguration;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // DispenseVol is used only as the SetSpeed value; the amount dispensed
                        // each cycle is still MixVol.
                        if (lastAspirateVol != param.DispenseVol)
                        {
                            check = _tipsComp.SetSpeed(mountedItems.ContinuousVariationAxisName, (float)param.DispenseVol, 0f, 0f);
                            if (!check)
                            {
                                result.AlarmInfo = MultiLanguageConvert.HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE;
                                return result;
                            }
                            lastAspirateVol = (float)param.DispenseVol;
                        }

                        // Every cycle dispenses MixVol; the volume aspirated before mixing is
                        // dispensed once after the loop.
                        check = _tipsComp.Dispense(ref alarmCode, mountedItems.ContinuousVariationAxisName, (float)param.MixVol, 0f, false);
                        if (!check)
                        {
                            result.AlarmInfo = MultiLanguageConvert.MixDispenseFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
            
                // A stop request is checked again before the extra volume is returned.
                if (param.AppendVol > 0)
                {
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Dispenses exactly the AppendVol taken in before mixing, at the last Z
                    // position the loop reached.
                    check = _tipsComp.Dispense(ref alarmCode, mountedItems.ContinuousVariationAxisName, (float)param.AppendVol, 0f, false);
                    if (!check)
                    {
                        result.AlarmInfo = MultiLanguageConvert.ReturnMediaWrong;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                // Lifts Z to the safe height after every completed mix, whether or not it was
                // lifted at the start.
                check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.AppendSafePosTopZ, 100, true, 60);
                if (!check)
                {
                    result.AlarmInfo = MultiLanguageConvert.ZAxixMoveUnknownErr;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // check is always true here because each failed move has already returned, so this
                // sets Success and NoneCode.
                result.Result = check ? ResultType.Success : ResultType.Fail;
                if (check) result.AlarmCode = AlarmCodeType.NoneCode;

                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the alarm info.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancel first so Wait_Cancel_Task can finish. Wait may throw when the token was
                // cancelled before the task ran, and that exception is swallowed so the result is
                // still logged.
                cancelSource.Cancel();
                try
                {
                    task?.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the final result for early returns as well, since this runs on every exit.
                MethodEnd("Mix" + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// 紫外灯
        /// </summary>
        /// <param name="status">1开灯 0关灯</param>
        /// <param name="id">仪器数量</param>
        /// <returns></returns>
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            SetLanguage();
            var result = new HxResult
            {
                Information = "SetSterilizingSote(" + status + ",id:" + id,
                Result = ResultType.Fail
            };
            // Starts true but is always overwritten by the SetOutPut call before it is checked.
            bool check = true;
            MethodEnd("SterilizingLamp" + status);
            try
            {
                // A null axis component means the device was never initialized.
                if (_axesComp == null)
                {
                    result.AlarmInfo = MultiLanguageConvert.DeviceNotInitialize;
                    return result;
                }

                // A disabled component reports the idle-state message together with its
                // ReturnCode.
                if (_axesComp == null || !_axesComp.IsEnabled())
                {
                    result.AlarmInfo = MultiLanguageConvert.RT_DEVICE_STATE_IDLE + ",ErrCode:" + _axesComp.ReturnCode;
                    return result;
                }
                // Only 0 turns the output off; any other status value turns it on, not just 1.
                if (status == 0) check = _axesComp.SetOutPut("UvOn", false);
                else check = _axesComp.SetOutPut("UvOn", true);
                if (!check)
                {
                    result.AlarmInfo = MultiLanguageConvert.SterilizingModuleFault;
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // Logs the result on every exit, including the early returns and the exception
                // path.
                MethodEnd("SterilizingLamp" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
