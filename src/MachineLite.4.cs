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
            HxResult jl = new HxResult
            {
                Information = "Mix,ImplementID:" + param.ImplementID.ToString(),
                Result = ResultType.Fail
            };
            bool check = false;
            bool tipMounted = false;
            // Holds the last value sent to SetSpeed, so SetSpeed is sent again only when the
            // wanted value changes. Starting at 0 means the first call always sends it unless
            // AspirateActual is 0.
            float lastAspirateVol = 0;
            AlarmCodeType atype = new AlarmCodeType();
            Task task = null;
            var cancelSource = new CancellationTokenSource();
            // Clears any interrupt left from an earlier call, so it is not acted on during this
            // mix.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            MethodEnd("Mix" + JsonConvert.SerializeObject(param));
            try
            {
                if (!Connected) //连接失败
                {
                    jl.AlarmInfo = GetConnectInfo();
                    return jl;
                }
                if (!isInitialize) //未初始化
                {
                    jl.AlarmInfo = MultiLanguageConvert.DeviceNotInitialize; //未初始化
                    return jl;
                }
                if (!isHome) //未复位
                {
                    jl.AlarmInfo = MultiLanguageConvert.DeviceUnZero; //未复位
                    return jl;
                }
                if (isEMGStop) //急停
                {
                    jl.AlarmInfo = MultiLanguageConvert.DeviceEMGStop; //急停
                    return jl;
                }
                // FindIndex gives -1 for an ID not in ArmIds, so after the +1 the first listed ID
                // selects AxisSets[1] and an unlisted ID selects AxisSets[0].
                int armIndex = ArmIds.FindIndex(id => id == param.ImplementID) + 1;//识别机械臂
                var mountedItems = _axesComp.AxisSetList[armIndex];//识别挂载轴
                if (mountedItems == null || armIndex > ArmNum)
                {
                    jl.AlarmInfo = MultiLanguageConvert.SetUpUfailed; //加样机构名称错误
                    return jl;
                }

                // The safe height must not be numerically greater than MixEnd.
                if (param.AppendSafePosTopZ > param.MixEnd)
                {
                    jl.AlarmInfo = MultiLanguageConvert.EXCEEDING_LIQUID_SUCTION_UPPER_LIMIT;
                    return jl;
                }
                // 检查混匀体积和混匀次数是否超出范围
                if (param.MixCount <= 0 || param.MixVol <= 0 )
                {
                    jl.AlarmInfo = MultiLanguageConvert.MixParamsOutOfRange; //混匀体积或混匀次数超出范围
                    return jl;
                }

                // First throws when no axis has this name; the catch block turns that into the
                // alarm text.
                var Axes = _axesComp.Axes.First(s => s.Name.Equals(mountedItems.MainAxisName));
                float AxisZStartPos = (float)Axes.CurrentPos;
                // Refuses to start when the Z reading is below -10.
                if (AxisZStartPos < -10)
                {
                    jl.AlarmInfo = MultiLanguageConvert.ArmTooLow; //加样机构Z轴过低 无法运动
                    return jl;
                }

                // Every target position is collected and range-checked together, so a bad
                // parameter fails before any axis moves.
                var list = new List<AxisPos>();
                list.Add(new AxisPos(mountedItems.VariableRatioXName, (float)param.AppendStartX));
                list.Add(new AxisPos(mountedItems.VariableRatioYName, (float)param.AppendStartY));
                list.Add(new AxisPos(mountedItems.MainAxisName, (float)param.AppendSafePosTopZ));
                list.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixEnd));
                // The plunger target is the most the tip holds during mixing, e.g. MixVol 100 plus
                // AppendVol 20 gives 120.
                list.Add(new AxisPos(mountedItems.ContinuousVariationAxisName, (float)param.MixVol + (float)param.AppendVol));
                if (param.MixVol > 0 && param.MixCount > 0)
                {
                    // Type 1 measures the offset from MixStart by adding it. Type 2 measures it
                    // back from MixEnd by subtracting, e.g. MixEnd 50 with offset 5 gives 45.
                    if (param.MixAxisType == 1) list.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSupPosOffset));
                    else if (param.MixAxisType  == 2) list.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSupPosOffset));
                    if (param.MixSepAxisType == 1) list.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSepPosOffset));
                    else if (param.MixSepAxisType == 2) list.Add(new AxisPos(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSepPosOffset));
                }

                if (!CheckAxisPosIsInRange(list, jl, out jl))
                {
                    return jl;
                }
                check = _tipsComp.CheckTipMound(mountedItems.ContinuousVariationAxisName, true, ref tipMounted);
                // Both the query and a mounted tip are required; a failed query fails the same way
                // as a missing tip.
                if (!check || !tipMounted)
                {
                    jl.AlarmInfo = MultiLanguageConvert.ExistDirtyTip;
                    return jl;
                }
                // The watcher task runs until cancelSource is cancelled in the finally block, on
                // every exit path.
                task = Task.Factory.StartNew(() => Wait_Cancel_Task(cancelSource), cancelSource.Token);
                SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true);
                float axis4Z = (float)_axesComp.Axes.First(s => s.Name.Equals(mountedItems.MainAxisName)).CurrentPos;
                // Z is lifted only when it reads more than 0.01 past the safe height. Smaller
                // values are higher here, so an arm already at or above the safe height is left
                // alone.
                if (axis4Z > param.AppendSafePosTopZ && Math.Abs(axis4Z - param.AppendSafePosTopZ) > 0.01) //先上升Z到安全高度
                {
                    SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true);
                    check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.AppendSafePosTopZ, 100, true, 60);
                    if (!check)
                    {
                        jl.AlarmInfo = MultiLanguageConvert.ZAxixMoveUnknownErr;
                        return jl; //Z轴 不能回到安全位置
                    }
                    // A stop request is acted on only between steps; jl is replaced through the
                    // out value when the routine has to end.
                    if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                }

                SetCurrentMoveAxisNames(new[] { mountedItems.VariableRatioXName, mountedItems.VariableRatioYName }, true);
                check = _axesComp.MoveXY(mountedItems.VariableRatioXName, mountedItems.VariableRatioYName, (float)param.AppendStartX, (float)param.AppendStartY, 100, true);
                if (!check)
                {
                    jl.AlarmInfo = MultiLanguageConvert.XXYAxixMoveUnknownErr; //XY轴 不能回到安全位置
                    return jl;
                }

                if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                if (param.AppendVol > 0)
                {
                    if (lastAspirateVol != param.AspirateActual)
                    {
                        check = _tipsComp.SetSpeed(mountedItems.ContinuousVariationAxisName, (float)param.AspirateActual, 0f, 0f);
                        if (!check)
                        {
                            jl.AlarmInfo = MultiLanguageConvert.HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE; //吸头液量设置失败
                            return jl;
                        }
                        lastAspirateVol = (float)param.AspirateActual;
                    }

                    check = _tipsComp.Aspirate(ref atype, mountedItems.ContinuousVariationAxisName, (float)param.AppendVol, false, true);
                    if (!check)
                    {
                        jl.AlarmInfo = MultiLanguageConvert.ChannelInsufficientLiquid; //通道中没有足够的液体
                        return jl;
                    }
                    if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                }

                // Repeat suction is refused here. The XY move and any AppendVol aspiration have
                // already run by this point.
                if (param.IsRepeatSuction)
                {
                    jl.AlarmInfo = MultiLanguageConvert.DispenseVolumeSetWrong; //分液液量设置不正确
                    return jl;
                }
                SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                // Only types 1 and 2 are accepted; any other value fails before mixing starts.
                if (param.MixAxisType == 1) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSupPosOffset, 100, true, 60);
                else if (param.MixAxisType == 2) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSupPosOffset, 100, true, 60);
                else
                {
                    jl.AlarmInfo = MultiLanguageConvert.DispenseVolumeSetWrong;
                    return jl;
                }

                if (!check)
                {
                    jl.AlarmInfo = MultiLanguageConvert.ZAxixMoveToMixPosErr; //Z轴 不能到达混匀位置
                    return jl;
                }
                 
                if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;

                if (param.MixVol > 0 && param.MixCount > 0)
                {
                    for (int i = 0; i < param.MixCount; i++)
                    {
                        // No move on the first cycle, because Z was already placed at the aspirate
                        // height before the loop. Later cycles move only when the aspirate and
                        // dispense positions differ in type or offset; otherwise Z never left the
                        // aspirate height.
                        if ((param.MixAxisType != param.MixSepAxisType || param.MixSupPosOffset != param.MixSepPosOffset) && i != 0) //与第一次的吸液位置重合时不移动
                        {
                            SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                            if (param.MixAxisType == 1) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSupPosOffset, 100, true, 60);
                            else if (param.MixAxisType == 2) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSupPosOffset, 100, true, 60);
                            if (!check)
                            {
                                jl.AlarmInfo = MultiLanguageConvert.ZAxixMoveToMixPosErr;
                                return jl;
                            }
                            if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                        }

                        // After a dispense this holds DispenseVol, so the aspirate setting is sent
                        // again on every cycle whenever AspirateActual and DispenseVol differ.
                        if (lastAspirateVol != param.AspirateActual)
                        {
                            check = _tipsComp.SetSpeed(mountedItems.ContinuousVariationAxisName, (float)param.AspirateActual, 0f, 0f);
                            if (!check)
                            {
                                jl.AlarmInfo = MultiLanguageConvert.HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE;
                                return jl;
                            }
                            lastAspirateVol = (float)param.AspirateActual;
                        }

                        check = _tipsComp.Aspirate(ref atype, mountedItems.ContinuousVariationAxisName, (float)param.MixVol, false, true);
                        if (!check)
                        {
                            jl.AlarmInfo = MultiLanguageConvert.MixAspirateFailed;
                            return jl;
                        }
                        if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;

                        // Move to the dispense height only when it differs from the aspirate
                        // height; with equal type and offset both strokes happen at one depth.
                        if (param.MixAxisType != param.MixSepAxisType || param.MixSupPosOffset != param.MixSepPosOffset) //吸排位置不一致需要移动
                        {
                            SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                            if (param.MixSepAxisType == 1) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixStart + (float)param.MixSepPosOffset, 100, true, 60);
                            else if (param.MixSepAxisType == 2) check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.MixEnd - (float)param.MixSepPosOffset, 100, true, 60);
                            if (!check)
                            {
                                jl.AlarmInfo = MultiLanguageConvert.IncorrectDispenseConfiguration;
                                return jl;
                            }
                            if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                        }

                        if (lastAspirateVol != param.DispenseVol)
                        {
                            check = _tipsComp.SetSpeed(mountedItems.ContinuousVariationAxisName, (float)param.DispenseVol, 0f, 0f);
                            if (!check)
                            {
                                jl.AlarmInfo = MultiLanguageConvert.HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE;
                                return jl;
                            }
                            lastAspirateVol = (float)param.DispenseVol;
                        }

                        // Every cycle dispenses MixVol; the volume aspirated before mixing is
                        // dispensed once after the loop.
                        check = _tipsComp.Dispense(ref atype, mountedItems.ContinuousVariationAxisName, (float)param.MixVol, 0f, false);
                        if (!check)
                        {
                            jl.AlarmInfo = MultiLanguageConvert.MixDispenseFailed;
                            return jl;
                        }
                        if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                    }
                }
            
                if (param.AppendVol > 0)
                {
                    if (!CheckAndResponseInterruptSignal(jl, out jl))
                        return jl;
                    check = _tipsComp.Dispense(ref atype, mountedItems.ContinuousVariationAxisName, (float)param.AppendVol, 0f, false);
                    if (!check)
                    {
                        jl.AlarmInfo = MultiLanguageConvert.ReturnMediaWrong;
                        return jl;
                    }

                    if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                }

                SetCurrentMoveAxisNames(new[] { mountedItems.MainAxisName }, true); //移动Z轴
                check = _axesComp.MoveTo(mountedItems.MainAxisName, (float)param.AppendSafePosTopZ, 100, true, 60);
                if (!check)
                {
                    jl.AlarmInfo = MultiLanguageConvert.ZAxixMoveUnknownErr;
                    return jl;
                }

                if (!CheckAndResponseInterruptSignal(jl, out jl)) return jl;
                // check is true on this path, so the result is Success.
                jl.Result = check ? ResultType.Success : ResultType.Fail;
                if (check) jl.AlarmCode = AlarmCodeType.NoneCode;

                return jl;
            }
            catch (Exception ex)
            {
                // Exceptions are returned as alarm text instead of propagating to the caller.
                jl.AlarmInfo = ex.ToString();
                return jl;
            }
            finally
            {
                // Cancel first so the watcher can end; Wait then blocks until it has. Exceptions
                // from Wait, such as a cancelled task, are ignored so they cannot replace the
                // result.
                cancelSource.Cancel();
                try
                {
                    task?.Wait();
                }
                catch (Exception)
                {
                }
                // The result is logged on every exit path, including early returns and exceptions.
                MethodEnd("Mix" + JsonConvert.SerializeObject(jl));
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
            var jl = new HxResult
            {
                Information = "SetSterilizingSote(" + status + ",id:" + id,
                Result = ResultType.Fail
            };
            bool check = true;
            MethodEnd("SterilizingLamp" + status);
            try
            {
                // A null axes component is reported as not initialized.
                if (_axesComp == null)
                {
                    jl.AlarmInfo = MultiLanguageConvert.DeviceNotInitialize;
                    return jl;
                }

                // The output is written only when the axes component is enabled; otherwise its
                // return code is appended to the alarm.
                if (_axesComp == null || !_axesComp.IsEnabled())
                {
                    jl.AlarmInfo = MultiLanguageConvert.RT_DEVICE_STATE_IDLE + ",ErrCode:" + _axesComp.ReturnCode;
                    return jl;
                }
                // Only 0 switches the lamp off; any other status, e.g. 2, switches it on.
                if (status == 0) check = _axesComp.SetOutPut("UvOn", false);
                else check = _axesComp.SetOutPut("UvOn", true);
                if (!check)
                {
                    jl.AlarmInfo = MultiLanguageConvert.SterilizingModuleFault;
                    return jl;
                }

                jl.Result = ResultType.Success;
                return jl;
            }
            catch (Exception e)
            {
                jl.AlarmInfo = e.ToString();
                return jl;
            }
            finally
            {
                MethodEnd("SterilizingLamp" + JsonConvert.SerializeObject(jl));
            }
        }
    }
}
