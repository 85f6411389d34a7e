/*
 * Unloads tips from the selected channels of one arm: it copies and reorders the request, checks
 * machine state and parameters, derives per-channel target points and range-checks them. It then
 * raises any low Z axis to SafeZ, parks Z2, brings the gripper to its safe pose when needed, and
 * sets tip spacing and X. After that it lowers the selected tips, drops the tips, optionally
 * scrapes, lifts back to SafeZ and verifies the tips. After every motion step
 * CheckAndResponseInterruptSignal may end the call early. A monitor task started after validation
 * shares a cancellation token that the finally block cancels and then awaits.
 */
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLib.Engine.Properties;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {

        /// <summary>
        /// NoInlining keeps this method as its own frame instead of letting the JIT fold it into
        /// callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            SetLanguage();
            // The result starts as Fail, so every early return reports failure with only AlarmInfo
            // set; Success is assigned solely at the very end.
            var result = new HxResult()
            {
                Information = Resources.ChannelNumber + param.ChannelCount.ToString(),
                Result = ResultType.Fail
            };
            bool stepOk = true;
            Task monitorTask = null;
            // The token is shared with MonitorUnloadTip; the finally block cancels it so the
            // monitor stops before the method returns.
            var cancelSource = new CancellationTokenSource();

            // Resets the shared static interrupt command at the start, so the interrupt checks
            // below only react to requests made during this call.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string paramJson = JsonConvert.SerializeObject(param);
            OutputLog("begin UnloadTip(UnloadTipsM param){ param=" + paramJson);
            // Deserializing yields a new object with new arrays, so the reordering, reversal and Y
            // changes below leave the caller's parameter untouched.
            param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramJson);
            param.SeplistFixingArmCollect = ToArmOrder(param.SeplistFixingArmCollect);
            param.tipChannels = ToArmOrder(param.tipChannels);
            // Zs is reversed in place; later Zs[i] is paired with the i-th selected channel in
            // MoveAbsZ and Zs[0] becomes the base point's height.
            Array.Reverse(param.Zs);
            OutputLog("UnloadTip : param.channels=" + JsonConvert.SerializeObject(param));

            try
            {
                #region check status

                // State checks run in order connected, initialized, not emergency-stopped; the
                // first failing one is reported.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.NotInitialized;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EmergencyStopped;
                    return result;
                }

                // FindIndex returns -1 for an unknown ArmId, giving armIndex 0; otherwise the
                // index is 1-based, e.g. ArmIds {5,7} with ArmId 7 gives 2.
                int armIndex = ArmIds.FindIndex(new Predicate<int>(id => id == param.ArmId)) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Resources.ArmNotFound;
                    return result;
                }

                // Channels must be non-empty, each within 1..TipsAll count, and distinct; with 8
                // tips, {0,2} fails the range test and {1,3,3} the duplicate test.
                if (!(param.tipChannels.Length != 0 && !param.tipChannels.Any(new Func<int, bool>(channel => channel < 1 || channel > _tipsComp.TipsAll.Count())))
                    || param.tipChannels.Distinct().Count() != param.tipChannels.Length)
                {
                    result.AlarmInfo = Resources.ChannelInvalid;
                    return result;
                }

                // SafeZ may not exceed the smallest target Z; larger Z values are treated as lower
                // positions (see the MachinePos > SafeZ test below), so Zs {120,118} with SafeZ
                // 125 is rejected.
                if (param.SafeZ > param.Zs.Min())
                {
                    result.AlarmInfo = Resources.ZOutOfRange;
                    return result;
                }

                // Any negative spacing entry is rejected before motion starts.
                if (param.SeplistFixingArmCollect.Any(distance => distance < 0f))
                {
                    result.AlarmInfo = Resources.SeparationInvalid + " separation distance is out of range";
                    return result;
                }

                #endregion

                // param.Y is replaced again below by the first channel's computed Y.
                param.Y = param.Y - 27f + GetArmOffsetY(param.tipChannels, param.SeplistFixingArmCollect);
                var basePoint = new Point3D(param.X, param.Y, param.Zs[0], 0f);
                // Each selected channel gets a point derived from one base point; later steps use
                // the first point's X as the first tip axis target and its Z component as the last
                // tip axis target and the MoveSeparation argument, which is also what TipYs
                // collects.
                Point3D[] axisPoses = param.tipChannels.Select(channel => GetChannelPoint(basePoint, channel)).ToArray();
                param.AverageY = axisPoses.Select(p => p.Y).Average();
                param.Y = axisPoses[0].Y;
                param.TipYs = axisPoses.Select(p => p.Z).ToArray();
                OutputLog("UnloadTip : target param=" + JsonConvert.SerializeObject(param));

                var iniPositions = new List<AxisPos>
                {
                    new AxisPos(axisSet.XAxisName, param.X),
                };
                // X is range-checked on its own first; the tip targets are checked next with a
                // separate helper.
                if (!CheckAxisPosIsInRange(iniPositions, result, out result)) return result;

                iniPositions.Clear();
                iniPositions.Add(new AxisPos(axisSet.TipAxisNames[0], axisPoses[0].X));
                iniPositions.Add(new AxisPos(axisSet.TipAxisNames[_tipsComp.TipsAll.Count() - 1], axisPoses[0].Z));
                // The first selected channel's Z axis stands in for the others, checked at both
                // the deepest target (Zs.Max) and SafeZ.
                iniPositions.Add(new AxisPos(axisSet.ZAxisNames[param.tipChannels[0] - 1], param.Zs.Max()));
                iniPositions.Add(new AxisPos(axisSet.ZAxisNames[param.tipChannels[0] - 1], param.SafeZ));

                if (!CheckTipPosIsInRange(iniPositions, result, out result)) return result;

                // Started only after validation, so early returns above leave monitorTask null and
                // the finally block skips the wait.
                monitorTask = Task.Factory.StartNew(new Action(() => MonitorUnloadTip(param, cancelSource.Token)), cancelSource.Token);

                // Lazy sequence, re-evaluated each time it is used, including the Count() call at
                // the final lift.
                IEnumerable<string> validTipChannels = param.tipChannels.Select(channel => axisSet.ZAxisNames[channel - 1]);

                // Every Z axis of the arm, not only the selected ones, is checked; those below
                // SafeZ are raised first so no tip is low during the X and gripper moves.
                List<HXAxis> tipZAxes = axisSet.ZAxisNames.Select(name => (HXAxis)_tipsComp.FindChannel(name)).ToList();
                List<HXAxis> lowAxes = tipZAxes.FindAll(axis => axis.MachinePos > param.SafeZ);
                IEnumerable<string> lowAxisNames = lowAxes.Select(axis => axis.Name);
                if (lowAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowAxisNames, true);
                    stepOk = _tipsComp.MoveAbsZ(
                        lowAxisNames,
                        Enumerable.Repeat<float>(param.SafeZ, lowAxes.Count).ToArray<float>(),
                        100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Resources.MoveZToSafeFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // angleNowPos is read once here and reused by both gripper-angle decisions further
                // down.
                HXAxis firstAngleAxis = _grippersComp.Axes.First(axis => axis.Name == axisSet.GripperAngleAxisName);
                float angleNowPos = firstAngleAxis.MachinePos;
                float z2CurPos = _axesComp.Axes.First(axis => axis.Name == axisSet.Z2AxisName).MachinePos;
                // Z2 is parked at 0 only when it is above 0.01; zero or negative positions are
                // left as they are.
                if (z2CurPos > 0f && Math.Abs(z2CurPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z2AxisName }, true);
                    stepOk = _axesComp.MoveAbs(axisSet.Z2AxisName, 0f, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Resources.MoveZ2Failed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                HXGripper valGripper = (HXGripper)_grippersComp.FindChannel(axisSet.GripperName);
                HXAxis angleAxis = _grippersComp.Axes.First(axis => axis.Name == axisSet.GripperAngleAxisName);
                // The angle test flips with Direction: for 3, an angle below AngleLimit needs a
                // move, otherwise one above it; e.g. Direction 3, limit 90, angle 45 needs a move.
                bool needToAngleMove = (valGripper.Direction == 3) ? angleAxis.MachinePos < valGripper.AngleLimit : angleAxis.MachinePos > valGripper.AngleLimit;

                HXAxis xAxis = (HXAxis)_axesComp.FindChannel(axisSet.XAxisName);
                HXAxis yAxis = (HXAxis)_axesComp.FindChannel(axisSet.YAxisName);
                // Each flag is one-sided: only positions greater than SafeX or SafeY by more than
                // 0.01 count, e.g. param.X 300 with SafeX 250 sets needXYMove.
                bool needXYMove = param.X - valGripper.SafeX > 0.01f;
                bool needXMove = xAxis.MachinePos - valGripper.SafeX > 0.01f;
                bool needYMove = yAxis.MachinePos - valGripper.SafeY > 0.01f;
                if (needToAngleMove | needXYMove | needXMove | needYMove)
                {
                    // When no object is marked as gripped and the hand check succeeds with isValid
                    // set, the hold axis is returned to 0 if it is more than 0.1 away.
                    if (!isGriped)
                    {
                        stepOk = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, out var isValid, true);
                        if (stepOk & isValid)
                        {
                            HXAxis holdAxis = _grippersComp.Axes.First(axis => axis.Name == axisSet.GripperHoldAxisName);
                            if (Math.Abs(holdAxis.MachinePos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperHoldAxisName }, true);
                                stepOk = _grippersComp.MoveHoldAbs(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = Resources.MoveHoldFailed;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }

                    // XY goes to the safe point only when the arm is past it on some axis, the
                    // target X is past SafeX, and the angle is not yet at SafeAngle; an axis not
                    // past safe keeps its current position.
                    if ((needXMove | needYMove) & needXYMove && Math.Abs(angleNowPos - valGripper.SafeAngle) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[]
                        {
                            axisSet.XAxisName,
                            axisSet.YAxisName
                        }, true);

                        stepOk = _axesComp.MoveAbsXY(
                            axisSet.XAxisName,
                            axisSet.YAxisName,
                            needXMove ? valGripper.SafeX : xAxis.MachinePos,
                            needYMove ? valGripper.SafeY : yAxis.MachinePos,
                            100,
                            true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Resources.MoveXYFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    // The angle is moved to SafeAngle unless it already lies within 0.1 of it.
                    if (needToAngleMove | needXYMove)
                    {
                        if (Math.Abs(angleNowPos - valGripper.SafeAngle) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAngleAxisName }, true);

                            stepOk = _grippersComp.MoveAngleAbs(axisSet.GripperName, valGripper.SafeAngle, 100, 0f, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = Resources.MoveAngleFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }

                // Both branches do the same work in a different order: here X starts moving
                // without waiting, spacing is set meanwhile, then X is awaited; the else branch
                // sets spacing first and then moves X to completion.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, false);
                    stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.X, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Resources.MoveXFailed;
                        return result;
                    }

                    float[] targetDelta = param.SeplistFixingArmCollect;
                    float[] seplist = _tipsComp.tips.SeparationDistance;
                    float firstTipPos = ((HXAxis)_tipsComp.FindChannel(axisSet.TipAxisNames[param.tipChannels[0] - 1])).MachinePos;
                    bool isSeparationChanged = false;
                    // Spacing counts as changed when any target entry differs from the current
                    // SeparationDistance by more than 0.1; seplist must have at least as many
                    // entries as targetDelta.
                    for (int i = 0; i < targetDelta.Length; i++)
                    {
                        if (Math.Abs(targetDelta[i] - seplist[i]) > 0.1)
                        {
                            isSeparationChanged = true;
                            break;
                        }
                    }
                    // The non-short-circuit | evaluates both tests; e.g. first tip at 10.00 with
                    // target 10.05 and unchanged spacing skips the move.
                    if (Math.Abs(firstTipPos - axisPoses[0].X) > 0.1 | isSeparationChanged)
                    {
                        SetCurrentMoveTipNames(axisSet.TipAxisNames, true);
                        stepOk = _tipsComp.MoveSeparation(axisPoses[0].Z, targetDelta, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Resources.MoveSeparationFailed;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Fails when X does not report stopped or when hasError is set.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.FindChannel(axisSet.XAxisName) }, out var hasError, 60, 0, true) | hasError)
                    {
                        result.AlarmInfo = Resources.XAxisMoveStopFailed;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                else
                {
                    float[] targetDelta = param.SeplistFixingArmCollect;
                    float[] seplist = _tipsComp.tips.SeparationDistance;
                    float firstTipPos = ((HXAxis)_tipsComp.FindChannel(axisSet.TipAxisNames[param.tipChannels[0] - 1])).MachinePos;
                    bool isSeparationChanged = false;
                    for (int i = 0; i < targetDelta.Length; i++)
                    {
                        if (Math.Abs(targetDelta[i] - seplist[i]) > 0.1)
                        {
                            isSeparationChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(firstTipPos - axisPoses[0].X) > 0.1 | isSeparationChanged)
                    {
                        SetCurrentMoveTipNames(axisSet.TipAxisNames, true);
                        stepOk = _tipsComp.MoveSeparation(axisPoses[0].Z, targetDelta, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Resources.MoveSeparationFailed;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, false);

                    stepOk = _axesComp.MoveAbs(axisSet.XAxisName, param.X, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Resources.MoveXFailed;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                SetCurrentMoveTipNames(validTipChannels, true);
                // Each selected Z axis descends to its own entry of the reversed Zs, in channel
                // order.
                stepOk = _tipsComp.MoveAbsZ(validTipChannels, param.Zs, 100);
                if (!stepOk)
                {
                    result.AlarmInfo = Resources.MoveZDownFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Tip names are built as channel plus "_0", e.g. 3 becomes "3_0"; the same form is
                // used for the tip check and split apart again on failure.
                stepOk = _tipsComp.DropTip(param.tipChannels.Select(q => q.ToString() + "_0"));
                if (!stepOk)
                {
                    result.AlarmInfo = Resources.DropTipFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Scraping starts X toward X + ScrapeOffsetX at speed 30 without waiting, lifts
                // the tips by ScrapeLiftZ meanwhile, then waits for X; e.g. Zs {120} with
                // ScrapeLiftZ 5 lifts to 115.
                if (param.NeedScrape)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.X + param.ScrapeOffsetX, 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Resources.XAxisMoveStopFailed;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(validTipChannels, true);
                    stepOk = _tipsComp.MoveAbsZ(validTipChannels, param.Zs.Select(z => z - param.ScrapeLiftZ).ToArray(), 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Resources.ScrapeLiftFailed;
                        return result;
                    }
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.FindChannel(axisSet.XAxisName) }, out var hasError, 60, 0, true) | hasError)
                    {
                        result.AlarmInfo = Resources.XAxisMoveStopFailed;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveTipNames(validTipChannels, true);
                // Only the selected channels are lifted back, all to the same SafeZ.
                stepOk = _tipsComp.MoveAbsZ(validTipChannels, Enumerable.Repeat<float>(param.SafeZ, validTipChannels.Count()).ToArray<float>(), 100);
                if (!stepOk)
                {
                    result.AlarmInfo = Resources.MoveZToSafeFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveTipNames(null, true);
                // The check fails the call when it returns false or anytips is false.
                stepOk = _tipsComp.CheckTipMound(param.tipChannels.Select(q => q.ToString() + "_0"), false, out var anytips, out var failedTipNames);

                if (!stepOk || !anytips)
                {
                    // Failed names are cut at '_' back to channel numbers, e.g. "3_0" gives "3",
                    // before translation for display.
                    List<string> failedChannels = failedTipNames.Select(q => q.Split('_')[0]).ToList();
                    result.AlarmInfo = Resources.TipCheckFailed + ": " + string.Join(",", ChannelTranslation.ChannelTransStringForm(failedChannels));
                    result.AlarmCode = AlarmCodeType.VacuumError;
                    result.Details = ChannelTranslation.ChannelTransStringForm(failedChannels);
                    // Details is copied into a new list for the summary entry, so later changes to
                    // result.Details do not alter it.
                    result.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The exception text becomes AlarmInfo while Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path: the token is cancelled first, then the monitor is
                // awaited so it is not left running after the method returns; any exception from
                // the wait, such as one from a cancelled task, is ignored.
                cancelSource.Cancel();
                try
                {
                    if (monitorTask != null)
                    {
                        monitorTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // The final result is logged on every path, early returns and exceptions included.
                OutputLog("Exit UnloadTip, result=" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
