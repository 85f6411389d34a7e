/*
 * Unloads tips from one arm of a Choice_SH machine. It first validates the request, then turns the
 * requested tip IDs into one X/Y target and per-tip Z depths. It then raises any tips below the
 * destination height, parks the pipette Y and gripper axes, sets the tip-sensor Z, moves over the
 * unload point, lowers, drops, lifts and verifies the tips. After each motion,
 * CheckAndResponseInterruptSignal can end the sequence, while a background ExceptionHandling task
 * runs during the motion phase. The finally block always cancels that task's token and logs the
 * final result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {

        /// <summary>
        /// 卸载吸头
        /// </summary>
        public virtual HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            SetLanguage(); //设置语言
            // Result starts as Fail and is set to Success only at the end, so each early return
            // reports failure unless a helper's out parameter replaces result.
            HxResult result = new HxResult
            {
                Information = "上位机请求卸载吸头指令." + param.ArmNo,
                Result = ResultType.Fail
            };
            bool isSuccess = true;
            bool isExist = false;
            Task monitorTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Resetting the interrupt state here keeps an interrupt left over from an earlier
            // command from ending this one at its first interrupt check.
            currentInterruptCammand = InterruptCammand.None;

            string json = JsonConvert.SerializeObject(param);
            logger.Debug("======上位机请求卸载吸头指令:" + json);
            // The JSON round trip gives a new parameter object, so rewriting PipetteX, PipetteY
            // and TipFixDepth below does not touch the caller's instance.
            param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(json);

            bool isZAbsRst;
            List<int> unsafeTips;
            bool isYAbsRst;
            float[] destinationHeights;

            try
            {
                // Only Choice_SH passes this check, so every later model test sees Choice_SH.
                if (Model != ModelType.Choice_SH)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnSupportModel");
                    return result;
                }

                //检查是否连接
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                //是否初始化
                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnInitialize");
                    return result;
                }
                //紧急状态
                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_EmgStop");
                    return result;
                }

                // FindIndex returns -1 for an unknown arm number, which gives armIndex 0; arm
                // indexes passed to GetAxisSet are therefore 1-based.
                int armIndex = ArmIds.FindIndex(p => p == param.ArmNo) + 1;
                var armXY = _axesComp.GetAxisSet(armIndex);
                if (armXY == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_InvalidArm");
                    return result;
                }
                // Tip IDs must be non-empty, all listed in LoadPosition.TipIds and free of
                // duplicates; for example {1, 1} fails because Distinct gives one entry for two.
                if (param.TipIds.Length == 0 || param.TipIds.Any(p => LoadPosition.TipIds.Contains(p) == false)
                    || param.TipIds.Distinct().Count() != param.TipIds.Length)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_InValidTip");
                    return result;
                }
                // The destination (lift) height may not exceed the first fix depth. For example,
                // with TipFixDepth[0] = 120, 50 passes and 130 fails. An empty TipFixDepth throws
                // here and is reported by the catch block.
                if (param.DestinationPosition > param.TipFixDepth[0])
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_InValidY");
                    return result;
                }
                // Tip-sensor depths under 9 are rejected, and the alarm text carries the 9 mm
                // limit.
                if (param.TipSensorDepth < 9.0f)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_InValidZ") + "( < 9mm) ";
                    return result;
                }

                var doorPosition = new Point3D(param.PipetteX, param.PipetteY, param.TipFixDepth[0], 0f);
                // Each tip ID is resolved by GetTipPosition against the arm and the requested door
                // point, giving one Point3D per tip in TipIds order.
                var tipPositions = param.TipIds.Select(p => GetTipPosition(armXY, doorPosition, p)).ToArray();
                // Y becomes the mean of the tip Ys, while X comes from the first tip only. For
                // example, tip Ys of 10 and 19 give PipetteY 14.5.
                param.PipetteY = tipPositions.Select(p => p.Y).Average();
                param.PipetteX = tipPositions[0].X;
                // TipFixDepth is replaced by per-tip Zs in the same order as TipIds, so later
                // MoveAbsZ calls pair each tip axis with its own depth.
                param.TipFixDepth = tipPositions.Select(p => p.Z).ToArray();
                logger.Debug("修正后的卸载吸头参数:" + JsonConvert.SerializeObject(param));

                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(armXY.XAxis, param.PipetteX));
                axisPoses.Add(new AxisPos(armXY.YAxis, param.PipetteY));
                if (!this.CheckAxisPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }

                axisPoses.Clear();
                // Both Z limits are checked on the first requested tip's axis: the deepest fix
                // depth and the lift destination.
                axisPoses.Add(new AxisPos(armXY.TipAxes[param.TipIds[0] - 1], param.TipFixDepth.Max()));
                axisPoses.Add(new AxisPos(armXY.TipAxes[param.TipIds[0] - 1], param.DestinationPosition));
                if (!this.CheckTipPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }

                //设置运动信号捕获
                monitorTask = Task.Factory.StartNew(() => ExceptionHandling(), cts.Token);

                //吸头的轴名
                var tipAxes = param.TipIds.Select(p => armXY.TipAxes[p - 1]);
                // tipAxes above is a lazy LINQ query, so it is re-evaluated each time it is
                // enumerated or counted. Here every tip axis of the arm is read, not only the
                // requested ones.
                var tipAxisList = armXY.TipAxes.Select(p => _tipsComp.GetAxis(p)).ToList();
                // Any tip of this arm sitting past the destination height is raised before the XY
                // move, whether or not it was requested.
                var lowTipAxes = tipAxisList.FindAll(p => p.NowPosition > param.DestinationPosition);
                var lowTipAxisNames = lowTipAxes.Select(p => p.Name);
                if (lowTipAxes.Count > 0)
                {
                    // If CheckSafeMoveZ allows a direct Z move, only the low tips are raised.
                    // Otherwise every visual tip axis goes to the destination height. isYAbsRst is
                    // not consulted in this pre-raise.
                    _tipsComp.CheckSafeMoveZ(lowTipAxisNames, Enumerable.Repeat(param.DestinationPosition, lowTipAxes.Count()).ToArray(), out isZAbsRst,
                        out unsafeTips, out isYAbsRst, out destinationHeights);
                    if (isZAbsRst)
                    {
                        SetCurrentMoveTipNames(lowTipAxisNames, true);
                        isSuccess = _tipsComp.MoveAbsZ(lowTipAxisNames, Enumerable.Repeat(param.DestinationPosition, lowTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(armXY.VisualTipAxes, true);
                        isSuccess = _tipsComp.MoveAbsZ(armXY.VisualTipAxes, Enumerable.Repeat(param.DestinationPosition, armXY.VisualTipAxes.Count()).ToArray(), 100);
                    }

                    if (!isSuccess)
                    {
                        result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnFindTips");
                        return result;
                    }

                    // Each motion step is followed by this check, which returns the interrupt
                    // result and ends the command.
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // The condition holds for X1, Choice or Choice_SH, and only Choice_SH reaches
                // here, so this parking block always runs.
                if (!(Model != ModelType.X1 && Model != ModelType.Choice) || Model == ModelType.Choice_SH)
                {
                    HXAxis gripperZ = _grippersComp.Axes.First(p => p.Name == armXY.GripperZAxisName);
                    // gripperZNowPos is read once here, and the Z home comparison further down
                    // uses this reading, even if an intermediate Z move has run.
                    float gripperZNowPos = gripperZ.NowPosition;
                    float pipetteYNowPos = _axesComp.Axes.First(p => p.Name == armXY.PipetteYAxis).NowPosition;
                    // Pipette Y is sent to 0 only when it sits above 0.01. For example, 0.005 or
                    // any negative value is left as is.
                    if (pipetteYNowPos > 0 && Math.Abs(pipetteYNowPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { armXY.PipetteYAxis }, true);
                        isSuccess = _axesComp.MoveAbs(armXY.PipetteYAxis, 0f, 100,
                            wait: true, runningTimeout: 60);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnLoadY_Error");
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    float gripperYNowPos = _axesComp.Axes.First(p => p.Name == armXY.GripperYAxis).NowPosition;
                    HXGripper gripperSet = (HXGripper)_grippersComp.GetAxisSet(armXY.GripperSetName);

                    // Gripper parking happens only when the corrected PipetteX is greater than the
                    // gripper set's Z value.
                    if (param.PipetteX > gripperSet.Z)
                    {
                        if (!isGriped)
                        {
                            // When nothing is recorded as gripped, the hand is probed. If an
                            // object is found and gripper Z is more than 0.1 from 0, Z is driven
                            // towards 0 by StopToCoverByLimit.
                            isSuccess = _grippersComp.CheckObjectInHand(armXY.GripperSetName, false, out isExist, true);
                            if (isSuccess && isExist)
                            {
                                HXAxis gripperAxis = _grippersComp.Axes.First(p => p.Name == armXY.GripperZAxisName);
                                if (Math.Abs(gripperAxis.NowPosition) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new[] { armXY.GripperZAxisName }, true);
                                    isSuccess = _grippersComp.StopToCoverByLimit(armXY.GripperSetName, 0f,
                                        100, 30f, 10);
                                    if (!isSuccess)
                                    {
                                        result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_FindLevel_Error");
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                            }
                        }

                        // Gripper Y is moved to the set's Y only when it is off by more than 0.01.
                        if (Math.Abs(gripperYNowPos - gripperSet.Y) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { armXY.GripperYAxis }, true);
                            isSuccess = _axesComp.MoveAbs(armXY.GripperYAxis, gripperSet.Y, 100,
                                wait: true, runningTimeout: 60);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_GripperYHome");
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        // Gripper Z returns to HomeDistance when off by more than 0.1. Failure
                        // reports a Z homing alarm.
                        if (Math.Abs(gripperZNowPos - gripperSet.HomeDistance) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { armXY.GripperZAxisName }, true);
                            isSuccess = _grippersComp.StopToCoverByLimit(armXY.GripperSetName,
                                gripperSet.HomeDistance,
                                100, 0f, 60);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_GripperZHome");
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }

                float tipSensorZ = param.TipSensorDepth;
                float zTipSensorNowPosition = this._tipsComp.GetAxis(armXY.TipSensorAxis).NowPosition;
                // The tip-sensor Z is moved only when it differs from TipSensorDepth by more than
                // 0.01.
                if (Math.Abs(zTipSensorNowPosition - tipSensorZ) > 0.01)
                {
                    isSuccess = _tipsComp.MoveAbsZTipSensor(tipSensorZ, 100);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_PipetteSensorZ_Error");
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //移动到卸载指定位置
                SetCurrentMoveAxisNames(new[] { armXY.XAxis, armXY.YAxis }, true);
                // X and Y move in one call to the single target computed from all requested tips.
                isSuccess = _axesComp.MoveAbs(armXY.XAxis, armXY.YAxis, param.PipetteX,
                    param.PipetteY, 100, true);
                if (!isSuccess)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_MoveTip_Error");
                    return result;
                }

                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //Z轴下降
                _tipsComp.CheckSafeMoveZ(tipAxes, param.TipFixDepth, out isZAbsRst, out unsafeTips, out isYAbsRst,
                    out destinationHeights);
                // If direct Z motion is safe, each requested tip goes to its own fix depth. If
                // only the Y-style result is allowed, all visual tip axes go to the heights that
                // CheckSafeMoveZ returned. If neither is allowed, the command fails without
                // moving.
                if (isZAbsRst)
                {
                    SetCurrentMoveTipNames(tipAxes, true);
                    isSuccess = _tipsComp.MoveAbsZ(tipAxes, param.TipFixDepth, 100);
                }
                else if (isYAbsRst)
                {
                    SetCurrentMoveTipNames(armXY.VisualTipAxes, true);
                    isSuccess = _tipsComp.MoveAbsZ(armXY.VisualTipAxes, destinationHeights, 100);
                }
                else
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_MoveTip_Error") + "," +
                                       LanguageLoader.GetLanguage("LowApp_InValidZ");
                    return result;
                }

                if (!isSuccess)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_MoveTip_Error"); //移动到指定位置发生错误.
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Tip IDs are 1-based, so ID n maps to TipNames[n - 1], the same indexing used for
                // TipAxes.
                isSuccess = _tipsComp.DropTip(param.TipIds.Select(p => armXY.TipNames[p - 1]));
                if (!isSuccess)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnLoadTip_Error"); //卸枪发生错误.
                    return result;
                }

                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                //卸载吸头后 吸头往上拔起一段距离 防止吸头还和层板吸附 导致之后的移动层板误判Down失败 
                _tipsComp.CheckSafeMoveZ(tipAxes, Enumerable.Repeat(param.DestinationPosition, tipAxes.Count()).ToArray(), out isZAbsRst,
                    out unsafeTips, out isYAbsRst, out destinationHeights);
                // The lift uses the same three-way choice as the descent, but every axis targets
                // DestinationPosition. Both a refused and a failed move report the UnFindTips
                // alarm.
                if (isZAbsRst)
                {
                    SetCurrentMoveTipNames(tipAxes, true);
                    isSuccess = _tipsComp.MoveAbsZ(tipAxes, Enumerable.Repeat(param.DestinationPosition, tipAxes.Count()).ToArray(), 100);
                }
                else if (isYAbsRst)
                {
                    SetCurrentMoveTipNames(armXY.VisualTipAxes, true);
                    isSuccess = _tipsComp.MoveAbsZ(armXY.VisualTipAxes, Enumerable.Repeat(param.DestinationPosition, armXY.VisualTipAxes.Length).ToArray(), 100);
                }
                else
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnFindTips");
                    return result;
                }

                if (!isSuccess)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnFindTips");
                    return result;
                }

                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //检查吸头是否卸载
                SetCurrentMoveTipNames(null, true);
                // The final check passes false and requires isNotExist to be true. The tips it
                // reports are appended to the alarm after DefaultMessageSplitString.
                isSuccess = _tipsComp.CheckTipMound(param.TipIds.Select(p => armXY.TipNames[p - 1]),
                    false, out bool isNotExist, out List<string> notExistTips);
                if (!isSuccess || !isNotExist)
                {
                    result.AlarmInfo = LanguageLoader.GetLanguage("LowApp_UnLoadTipError") + DefaultMessageSplitString + string.Join(",", notExistTips); //请检查吸头是否卸载.
                    return result;
                }

                //成功
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including an out-of-range tip index, ends the command with the
                // full exception text as the alarm, and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // This runs on every exit. The token is cancelled first, and the monitor task,
                // which exists only when the run got past the range checks, is closed with its
                // returned task discarded. Any errors from closing are ignored.
                CancelToken(cts);
                try
                {
                    if (monitorTask != null)
                    {
                        _ = CloseTask(monitorTask);
                    }
                }
                catch (Exception)
                {
                }
                // The serialized result is logged whether the command succeeded, failed or threw.
                logger.Debug($"======上位机请求卸载吸头指令.完成.{JsonConvert.SerializeObject(result)}");
            }
        }
    }
}
