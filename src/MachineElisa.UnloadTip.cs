/*
 * Unloads one or more pipette tips from an arm by dropping them at a target position and checking
 * afterwards that they are gone. The arm's axis set supplies every axis and tip name that later
 * steps use. The method checks the input, then clears the way before the descent: raised tips go
 * to SafeZ, the arm Z goes to zero, the gripper is parked, and the span is set. After that it
 * moves X/Y, lowers the tips, drops them, optionally shakes, and retracts to SafeZ. A background
 * task polls for interrupts, and every motion step is followed by CheckAndResponseInterruptSignal.
 * The finally block always stops that task and logs the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
namespace DriverLib.Engine
{
    public partial class MachineElisa
    {
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            SetLanguage();
            HxResult result = new HxResult { Information = Lang.UnloadTip + param.Id.ToString(), Result = ResultType.Fail };
            bool ok = true;
            bool detected = false;
            Task askInterruptTask = null;
            CancellationTokenSource askInterruptCts = new CancellationTokenSource();
            // Clears any leftover interrupt request so that a stale command from an earlier
            // operation cannot abort this one.
            currentInterruptCammand = InterruptCammand.None;
            string json = JsonConvert.SerializeObject(param);
            Log.Info("[str7164]" + json);
            // The JSON round trip logs the input and also builds a fresh parameter object, so the
            // rewrites of X, Y and zAxisVal further down do not reach the caller's instance.
            param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(json);

            bool isSafe = false;
            List<int> unsafeIndexes = null;
            bool canMoveAllTips = false;
            float[] allTipsZ = null;
            List<string> failedTips = null;
            bool hasError = false;
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Lang.NotInitialized;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Lang.EmergencyStopped;
                    return result;
                }
                // FindIndex returns -1 for an unknown arm id, which gives index 0. For example,
                // ArmIds [5,7] and ArmId 7 give armIndex 2.
                int armIndex = ArmIds.FindIndex(id => id == param.ArmId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                // The arm is rejected when no axis set exists for the index or when the index
                // exceeds ArmNum.
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Lang.ArmIdError;
                    return result;
                }
                // The tip list must be non-empty, must hold only ids of 1 or more, and must have
                // no repeats. For example, [1,1] fails the Distinct count.
                if (param.TipIds.Length == 0 || param.TipIds.Any(id => id < 1) || param.TipIds.Distinct().Count() != param.TipIds.Length)
                {
                    result.AlarmInfo = Lang.TipIdsError;
                    return result;
                }
                // SafeZ must not exceed the first target Z, because later steps compare axis
                // positions against SafeZ as the retract height.
                if (param.SafeZ > param.zAxisVal[0])
                {
                    result.AlarmInfo = Lang.SafeZError;
                    return result;
                }
                // Spans below 9 are rejected before any motion happens.
                if (param.Span < 9f)
                {
                    result.AlarmInfo = Lang.ParamError + "[str700]";
                    return result;
                }
                Point3D basePoint = new Point3D(param.X, param.Y, param.zAxisVal[0], 0f);
                // Each tip id is turned into its own target point from the common base point. X
                // becomes their mean, Y comes from the first tip, and each tip keeps its own Z.
                // For example, tips at X 10 and 19 give X 14.5.
                Point3D[] tipPoints = param.TipIds.Select(id => GetTipTargetPoint(axisSet, basePoint, id)).ToArray();
                param.X = tipPoints.Select(p => p.X).Average();
                param.Y = tipPoints[0].Y;
                param.zAxisVal = tipPoints.Select(p => p.Z).ToArray();
                Log.Info("[str7254]" + JsonConvert.SerializeObject(param));

                List<AxisPos> axisPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(axisSet.XAxis, param.X));
                axisPosList.Add(new AxisPos(axisSet.YAxis, param.Y));
                // The X/Y range is checked before any motor moves; an out-of-range position
                // returns the result filled in by the check.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result))
                {
                    return result;
                }
                axisPosList.Clear();
                // Both the deepest target Z and SafeZ are range-checked on the Z axis of the first
                // listed tip.
                axisPosList.Add(new AxisPos(axisSet.ZAxisNames[param.TipIds[0] - 1], param.zAxisVal.Max()));
                axisPosList.Add(new AxisPos(axisSet.ZAxisNames[param.TipIds[0] - 1], param.SafeZ));
                if (!CheckTipPosIsInRange(axisPosList, result, out result))
                {
                    return result;
                }

                // Starts the interrupt poller. It shares askInterruptCts with the finally block,
                // which cancels it and waits for it.
                askInterruptTask = Task.Factory.StartNew(() => AskInterrupt(askInterruptCts.Token), askInterruptCts.Token);

                // tipNames and lowTipNames are lazy queries, so they are re-evaluated each time
                // they are used below.
                IEnumerable<string> tipNames = param.TipIds.Select(id => axisSet.Tips[id - 1]);
                List<HXAxis> tipZAxes = axisSet.ZAxisNames.Select(name => _tipsComp.GetAxis(name)).ToList();
                // Tip axes whose position is greater than SafeZ must be raised before any
                // horizontal move.
                List<HXAxis> lowTipAxes = tipZAxes.FindAll(axis => axis.Position > param.SafeZ);
                IEnumerable<string> lowTipNames = lowTipAxes.Select(axis => axisSet.Tips[Array.IndexOf(axisSet.ZAxisNames, axis.Name)]);
                if (lowTipAxes.Count > 0)
                {
                    // When the raised tips alone can safely move to SafeZ, only they move.
                    // Otherwise every tip on the arm is sent to SafeZ.
                    _tipsComp.CheckSafeMoveZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowTipAxes.Count).ToArray(), ref isSafe, ref unsafeIndexes, ref canMoveAllTips, ref allTipsZ);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(lowTipNames, true);
                        ok = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowTipAxes.Count).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axisSet.Tips, true);
                        ok = _tipsComp.MoveAbsZ(axisSet.Tips, Enumerable.Repeat(param.SafeZ, axisSet.Tips.Length).ToArray(), 100);
                    }
                    if (!ok)
                    {
                        result.AlarmInfo = Lang.MoveToSafeZFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                HXAxis gripperRotateAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperRotateAxis);
                float rotatePos = gripperRotateAxis.Position;
                float armZPos = _axesComp.Axes.First(a => a.Name == axisSet.ZAxis).Position;
                // The arm Z moves to zero only when it sits above zero by more than 0.01.
                if (armZPos > 0f && Math.Abs(armZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                    ok = _axesComp.MoveAbs(axisSet.ZAxis, 0f, 100, true, 60);
                    if (!ok)
                    {
                        result.AlarmInfo = Lang.MoveArmZFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                HXGripper gripper = _grippersComp.GetGripper(axisSet.GripperName);
                HXAxis gripperWidthAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperWidthAxis);
                // For gripper type value 3, a width below SafeWidth counts as unsafe. For every
                // other type, a width above SafeWidth counts as unsafe.
                bool gripperNotSafe = (int)gripper.Type == 3 ? gripperWidthAxis.Position < gripper.SafeWidth : gripperWidthAxis.Position > gripper.SafeWidth;
                HXAxis xAxis = _axesComp.GetAxis(axisSet.XAxis);
                HXAxis gripperYAxis = _axesComp.GetAxis(axisSet.GripperYAxis);
                // Each flag compares a position with a gripper safe limit using a 0.01 tolerance.
                // For example, with SafeXMin 100 an X of 100.005 is not over the minimum.
                bool targetXOverMin = param.X - gripper.SafeXMin > 0.01f;
                bool xOverMin = xAxis.Position - gripper.SafeXMin > 0.01f;
                bool yOverMin = gripperYAxis.Position - gripper.SafeYMin > 0.01f;
                bool targetXUnderMax = param.X - gripper.SafeXMax < 0.01f;
                bool xUnderMax = xAxis.Position - gripper.SafeXMax < 0.01f;
                bool yUnderMax = gripperYAxis.Position - gripper.SafeYMax < 0.01f;
                if (gripperNotSafe | targetXOverMin | xOverMin | yOverMin)
                {
                    // When the gripper is not marked as holding anything, a sensor check runs. If
                    // an object is still detected and gripper Z is more than 0.1 away from zero,
                    // gripper Z is raised to zero first.
                    if (!isGriped)
                    {
                        ok = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref detected, true);
                        if (ok & detected)
                        {
                            HXAxis gripperZAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperZAxisName);
                            if (Math.Abs(gripperZAxis.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                                ok = _grippersComp.MoveZ(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!ok)
                                {
                                    result.AlarmInfo = Lang.MoveGripperZFailed;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }
                    // The min checks take priority over the max checks for each axis. For example,
                    // X at 150 with SafeXMin 100 moves to 100, and an axis with no flag set keeps
                    // its current position.
                    if (xOverMin | yOverMin | xUnderMax | yUnderMax)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxis, axisSet.GripperYAxis }, true);
                        ok = _axesComp.MoveAbsXY(axisSet.XAxis, axisSet.GripperYAxis,
                            xOverMin ? gripper.SafeXMin : xUnderMax ? gripper.SafeXMax : xAxis.Position,
                            yOverMin ? gripper.SafeYMin : yUnderMax ? gripper.SafeYMax : gripperYAxis.Position,
                            100, true);
                        if (!ok)
                        {
                            result.AlarmInfo = Lang.MoveToGripperSafeAreaFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    if (gripperNotSafe | targetXOverMin | targetXUnderMax)
                    {
                        // rotatePos was read before any motion in this method. The rotation
                        // happens only when that reading is more than 0.1 away from SafeAngle.
                        if (Math.Abs(rotatePos - gripper.SafeAngle) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperRotateAxis }, true);
                            ok = _grippersComp.MoveRotate(axisSet.GripperName, gripper.SafeAngle, 100, 0f, 60);
                            if (!ok)
                            {
                                result.AlarmInfo = Lang.RotateGripperFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }

                float span = param.Span;
                float currentSpan = _tipsComp.GetAxis(axisSet.SpanAxis).Position;
                // The span axis moves only when it differs from the requested span by more than
                // 0.01.
                if (Math.Abs(currentSpan - span) > 0.01)
                {
                    ok = _tipsComp.MoveSpan(span, 100);
                    if (!ok)
                    {
                        result.AlarmInfo = Lang.MoveSpanFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.XAxis, axisSet.YAxis }, true);
                // All preparatory moves are finished at this point, so the arm can travel over the
                // averaged tip position.
                ok = _axesComp.MoveAbsXY(axisSet.XAxis, axisSet.YAxis, param.X, param.Y, 100, true);
                if (!ok)
                {
                    result.AlarmInfo = Lang.MoveXYFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // When the selected tips cannot descend on their own, the whole tip set may go
                // down to the Z values that CheckSafeMoveZ returns in allTipsZ. If neither option
                // is possible, the unload is aborted before any tip moves.
                _tipsComp.CheckSafeMoveZ(tipNames, param.zAxisVal, ref isSafe, ref unsafeIndexes, ref canMoveAllTips, ref allTipsZ);
                if (isSafe)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    ok = _tipsComp.MoveAbsZ(tipNames, param.zAxisVal, 100);
                }
                else if (canMoveAllTips)
                {
                    SetCurrentMoveTipNames(axisSet.Tips, true);
                    ok = _tipsComp.MoveAbsZ(axisSet.Tips, allTipsZ, 100);
                }
                else
                {
                    result.AlarmInfo = Lang.MoveZFailed + "[str802]" + Lang.ParamError;
                    return result;
                }
                if (!ok)
                {
                    result.AlarmInfo = Lang.MoveZFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // The drop uses the same tip names as tipNames, mapping id n to Tips[n-1].
                ok = _tipsComp.DropTip(param.TipIds.Select(id => axisSet.Tips[id - 1]));
                if (!ok)
                {
                    result.AlarmInfo = Lang.DropTipFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                if (param.IsShake)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxis, axisSet.YAxis }, true);
                    // The shake offsets X/Y from the drop position at speed 30 instead of 100.
                    // When ShakeZ is nonzero, each tip Z is also offset by that amount.
                    ok = _axesComp.MoveAbsXY(axisSet.XAxis, axisSet.YAxis, param.X + param.ShakeX, param.Y + param.ShakeY, 30, true);
                    if (!ok)
                    {
                        result.AlarmInfo = Lang.ShakeFailed;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    if (param.ShakeZ != 0f)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        ok = _tipsComp.MoveAbsZ(tipNames, param.zAxisVal.Select(z => z + param.ShakeZ).ToArray(), 30);
                        if (!ok)
                        {
                            result.AlarmInfo = Lang.ShakeZFailed;
                            return result;
                        }
                    }
                    // hasError is filled in by IsMoveStop and then read. Either a timeout or an
                    // axis error fails the shake.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axisSet.XAxis), _axesComp.GetAxis(axisSet.YAxis) }, ref hasError, 60, 0, true) | hasError)
                    {
                        result.AlarmInfo = Lang.ShakeFailed;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Retracts to SafeZ with the same fallback order as the descent, so the tips are
                // clear before the mount check.
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), ref isSafe, ref unsafeIndexes, ref canMoveAllTips, ref allTipsZ);
                if (isSafe)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                }
                else if (canMoveAllTips)
                {
                    SetCurrentMoveTipNames(axisSet.Tips, true);
                    ok = _tipsComp.MoveAbsZ(axisSet.Tips, Enumerable.Repeat(param.SafeZ, axisSet.Tips.Length).ToArray(), 100);
                }
                else
                {
                    result.AlarmInfo = Lang.MoveToSafeZFailed;
                    return result;
                }
                if (!ok)
                {
                    result.AlarmInfo = Lang.MoveToSafeZFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Passing null clears the recorded moving tips before the sensor check.
                SetCurrentMoveTipNames(null, true);
                // The check runs with false, and detected must come back true. Otherwise each tip
                // in failedTips is converted to its display name and reported in the message,
                // Details and AlarmCollection.
                ok = _tipsComp.CheckTipMound(param.TipIds.Select(id => axisSet.Tips[id - 1]), false, ref detected, ref failedTips);
                if (!ok || !detected)
                {
                    List<string> details = failedTips.Select(tip => ConvertTipName(tip)).ToList();
                    result.AlarmInfo = Lang.TipNotUnloaded + "[str10632]" + string.Join("[str802]", details);
                    result.AlarmCode = (AlarmCodeType)8;
                    result.Details = details;
                    result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // An exception leaves Result as Fail and puts the full exception text into
                // AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancellation comes first so that Wait can return. The empty catch absorbs the
                // exception the cancelled or faulted poller raises from Wait, so the finally block
                // still logs the result.
                askInterruptCts.Cancel();
                try
                {
                    if (askInterruptTask != null)
                    {
                        askInterruptTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                Log.Info("[str7208]" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
