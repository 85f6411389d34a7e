/*
 * Runs a multi-point pick with one robot arm. MultiChoice checks machine state and parameters,
 * converts each target well into per-tip mechanical coordinates and range-checks them. It then
 * moves the tips, arm Y and gripper out of the way before each selected tip descends to its well
 * in turn. Most motion steps are preceded by a SetCurrentMove... call and followed by
 * CheckAndResponseInterruptSignal, and a failed move returns early with an alarm text. When
 * MoveMode is 2, the lift and check of one tip runs as a task while the arm goes on to the next
 * point, and a finally block cancels the helper task and logs the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DriverLibrary;


namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// Result starts as Fail and is set to Success in only one place, after every point is
        /// visited and the final tip check passes. Exceptions are caught and their text goes into
        /// AlarmInfo instead of being thrown to the caller.
        /// </summary>
        public override HxResult MultiChoice(ChoiceByArrayMParamSH param)
        {
            // success is reused for each motion call, and hasTipSuck is set by ref by the tip and
            // gripper checks. monitorTask stays null until it is started, so the finally block can
            // skip waiting on it.
            bool success = false;
            bool hasTipSuck = false;
            Task monitorTask = null;

            SetLanguage();
            HxResult result = new HxResult() { Information = Resources.MultiChoice + param.HandType.ToString(), Result = ResultType.Fail };
            System.Threading.CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource();
            // Clears any interrupt command left from an earlier call before this run starts.
            currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the request and produces a separate object. Later rewrites
            // of the well arrays therefore change this copy, not the caller's instance.
            var json = JsonConvert.SerializeObject(param);
            LogConsole("MultiChoice: " + json);
            param = JsonConvert.DeserializeObject<ChoiceByArrayMParamSH>(json);

            try
            {
                // Precondition checks run in this order: connected, initialized, homed, not in
                // emergency stop. The first one that fails sets the alarm and returns.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.NeedInitializeFirst;
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = Resources.NeedHomingFirst;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.CurrentStateIsEMGStop;
                    return result;
                }

                // FindIndex returns -1 for a hand type not in ArmIds, so armIndex becomes 0; a
                // match at list position 1 gives armIndex 2. The check below rejects a null axis
                // set or an index above ArmNum.
                int armIndex = this.ArmIds.FindIndex(x => x == param.HandType) + 1;
                AxisSet arm = this._axesComp.GetAxisSetByIndex(armIndex);
                if (arm == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Resources.HandTypeIsError;
                    return result;
                }

                // A zero value is rejected here; on the alwaysBack path this value is subtracted
                // from the culture-dish Z.
                if (param.delivery_volumeWellNum == 0)
                {
                    result.AlarmInfo = Resources.ParameterCheckFail + ": DeliveryWellVolumeNum cannot be 0";
                    return result;
                }

                // The X, Y and Z well arrays and TipsIndexs must have equal length, because the
                // loops below index all of them with the same point number.
                if (!(param.DeliveryWellX.Length == param.DeliveryWellY.Length
                    && param.DeliveryWellX.Length == param.DeliveryWellZ.Length)
                    || param.DeliveryWellX.Length != param.TipsIndexs.Length)
                {
                    result.AlarmInfo = Resources.ParameterCheckFail + ": DeliveryWell parameter array length needs to be equal";
                    return result;
                }
                param.modDeliveryWellIndex(param.TipsIndexs.Length);

                // Every tip spacing must be positive before it is used to transform points and
                // change the mechanical phase.
                if (param.tipMode_tipSpace.Any(space => space <= 0))
                {
                    result.AlarmInfo = Resources.ParameterCheckFail + ": DeliveryWellVolume cannot be <= 0";
                    return result;
                }

                // points holds the raw well coordinates and deliveryPoints their transform for
                // each point's tip at the requested spacing. The param arrays are overwritten with
                // the transformed values, so all later checks and moves use mechanical
                // coordinates.
                DriverLibrary.Point3D[] points = new DriverLibrary.Point3D[param.PointCount];
                DriverLibrary.Point3D[] deliveryPoints = new DriverLibrary.Point3D[param.PointCount];
                for (int i = 0; i < param.PointCount; i++)
                {
                    points[i] = new DriverLibrary.Point3D(param.DeliveryWellX[i], param.DeliveryWellY[i], param.DeliveryWellZ[i], 0f);
                    deliveryPoints[i] = this._tipsComp.GetTransformPointAtMechPhase(param.TipsIndexs[i], points[i], param.tipMode_tipSpace, false);
                    param.DeliveryWellX[i] = deliveryPoints[i].X;
                    param.DeliveryWellY[i] = deliveryPoints[i].Y;
                    param.DeliveryWellZ[i] = deliveryPoints[i].Z;
                }

                LogConsole("Transformed param: " + JsonConvert.SerializeObject(param));

                // The first range check covers the arm X target of every point.
                List<AxisPos> checkPosList = new List<AxisPos>();
                for (int i = 0; i < param.PointCount; i++)
                {
                    checkPosList.Add(new AxisPos(arm.X, param.DeliveryWellX[i]));
                }

                if (!CheckAxisPosIsInRange(checkPosList, result, out result)) return result;
                // The second check covers the first tip at StartZ and the last tip at EndZ of
                // point 0, and each point's tip at delivery_Z. Unless alwaysBack is set, it also
                // checks each well Z; with alwaysBack the Z targets are recomputed and checked
                // further down.
                checkPosList.Clear();
                checkPosList.Add(new AxisPos(arm.Tips[0], deliveryPoints[0].StartZ));
                checkPosList.Add(new AxisPos(arm.Tips[_tipsComp.TipsAll.Count() - 1], deliveryPoints[0].EndZ));
                for (int i = 0; i < param.PointCount; i++)
                {
                    checkPosList.Add(new AxisPos(arm.TipsAll[i], param.delivery_Z));
                    if (!param.alwaysBack) checkPosList.Add(new AxisPos(arm.TipsAll[i], param.DeliveryWellZ[i]));
                }

                if (!CheckTipPosIsInRange(checkPosList, result, out result)) return result;

                // Maps each 1-based tip index to its Z axis name, so index 1 gives TipsZ[0]. The
                // query is lazy and is re-evaluated each time it is enumerated.
                IEnumerable<string> tipNames = param.TipsIndexs.Select(x => arm.TipsZ[x - 1]);
                List<string> approachingTipNames = null;
                // Before any motion, the selected tips are checked: both success and hasTipSuck
                // must be true. approachingTipNames is filled for the alarm text.
                success = _tipsComp.CheckTipMound(tipNames, true, ref hasTipSuck, ref approachingTipNames);
                if (!success || !hasTipSuck)
                {
                    result.AlarmInfo = Resources.MayTipsIsEmpty + ". " + string.Join(",", approachingTipNames);
                    return result;
                }

                // This task only sleeps in 10 ms steps until the token is cancelled, which the
                // finally block does.
                monitorTask = Task.Factory.StartNew(() =>
                {
                    while (!cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        Thread.Sleep(10);
                    }
                }, cancellationTokenSource.Token);

                // Any tip axis whose position is greater than delivery_Z is first moved to
                // delivery_Z at speed 100, all together. Tips already at or below that value stay
                // where they are.
                List<HXAxis> tipAxes = arm.TipsAll.Select(name => _tipsComp.GetAxisByName(name)).ToList();
                List<HXAxis> lowTipAxes = tipAxes.FindAll(a => a.Position > param.delivery_Z);
                IEnumerable<string> lowTipNames = lowTipAxes.Select(a => a.Name);
                if (lowTipAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    success = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.delivery_Z, lowTipAxes.Count()).ToArray(), 100);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.MoveTimeoutPleaseCheckMachine;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The gripper Z position is sampled here and compared with SafeZPos later; a
                // sample taken after the moves below could differ.
                HXAxis gripperZAxis = _grippersComp.Axes.First(a => a.Name == arm.GripperZ);
                float gripperZPos = gripperZAxis.Position;
                float armYPos = _axesComp.Axes.First(a => a.Name == arm.Y).Position;
                // Arm Y is sent to 0 only when its position is positive and more than 0.01 from
                // zero; a negative Y is left unchanged.
                if (armYPos > 0f && Math.Abs(armYPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { arm.Y }, true);
                    success = this._axesComp.MoveAbsByAxisName(arm.Y, 0f, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.ArmYMoveFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                float gripperXPos = _axesComp.Axes.First(a => a.Name == arm.GripperX).Position;
                HXGripper gripper = _grippersComp.GetGripperByName(arm.GripperName);
                // The gripper is parked only when the farthest target X is beyond its SafeXLimit.
                // If nothing is marked as gripped but the hand check reports an object, the clamp
                // is moved to 0 when it is more than 0.1 away. This check overwrites hasTipSuck.
                if (param.DeliveryWellX.Max() > gripper.SafeXLimit)
                {
                    if (!isGriped)
                    {
                        success = _grippersComp.CheckObjectInHand(arm.GripperName, false, ref hasTipSuck, true);
                        if (success & hasTipSuck)
                        {
                            HXAxis clampAxis = _grippersComp.Axes.First(a => a.Name == arm.GripperClamp);
                            if (Math.Abs(clampAxis.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { arm.GripperClamp }, true);
                                success = _grippersComp.MoveGripAbs(arm.GripperName, 0f, 100, 30f, 10);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.GripperClampMoveFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }

                    // Gripper X uses a 0.01 tolerance to SafeXPos, and gripper Z a 0.1 tolerance
                    // to SafeZPos based on the earlier sample.
                    if (Math.Abs(gripperXPos - gripper.SafeXPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { arm.GripperX }, true);
                        success = this._axesComp.MoveAbsByAxisName(arm.GripperX, gripper.SafeXPos, 100, true, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.GripperXMoveFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (Math.Abs(gripperZPos - gripper.SafeZPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { arm.GripperZ }, true);
                        success = _grippersComp.MoveAbsByGripperName(arm.GripperName, gripper.SafeZPos, 100, 0f, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.GripperZMoveFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                // With alwaysBack, one Z target for all points is derived from the stored
                // distances for this dish. Both distance fields are reset to 0 first, so they stay
                // 0 if the lookup fails.
                if (param.alwaysBack)
                {
                    globalCultureDishDistance = 0f;
                    localCultureDishDistance = 0f;
                    if (!globalCultureDistanceMap.ContainsKey(param.CultureDishName))
                    {
                        result.AlarmInfo = Resources.CultureDishNotFound + param.CultureDishName;
                        return result;
                    }

                    string measureName = "DistaneMeasure_Tips";
                    HXDistaneMeasure distanceMeasure = _distaneMeasuresComp.GetAxisByName(measureName);
                    if (distanceMeasure == null)
                    {
                        result.AlarmInfo = Resources.DistanceMeasureNotFound;
                        return result;
                    }

                    // Takes the largest stored distance. For example, with distances 12.0 and 12.4
                    // and ZeroDistance 2.0, the point Z is 10.4; it is then transformed for the
                    // first tip and reduced by delivery_volumeWellNum.
                    globalCultureDishDistance = globalCultureDistanceMap[param.CultureDishName].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    LogConsole("Culture dish distance: " + globalCultureDishDistance);
                    // This replaces points[0] and deliveryPoints[0], so the StartZ and EndZ used
                    // below for point 0's mechanical phase come from this transform.
                    points[0] = new DriverLibrary.Point3D(0f, 0f, localCultureDishDistance - distanceMeasure.ZeroDistance, 0f);
                    deliveryPoints[0] = _tipsComp.GetTransformPointByTip(param.TipsIndexs[0], points[0], param.delivery_speed);
                    param.DeliveryWellZ[0] = deliveryPoints[0].Z - param.delivery_volumeWellNum;
                    for (int i = 1; i < param.PointCount; i++) param.DeliveryWellZ[i] = param.DeliveryWellZ[0];
                    LogConsole("Culture dish Z: " + string.Join(",", param.DeliveryWellZ));
                }

                // ZOffset is added to every target Z, whichever path produced it; for example, 50
                // with an offset of -2 gives 48.
                for (int i = 0; i < param.PointCount; i++) param.DeliveryWellZ[i] += param.ZOffset;
                LogConsole("Target Z: " + string.Join(",", param.DeliveryWellZ));

                checkPosList = new List<AxisPos>();
                // The final Z targets are checked only by their minimum and maximum, against the
                // first tip axis.
                checkPosList.Add(new AxisPos(arm.TipsAll[0], param.DeliveryWellZ.Min()));
                checkPosList.Add(new AxisPos(arm.TipsAll[0], param.DeliveryWellZ.Max()));
                if (!CheckTipPosIsInRange(checkPosList, result, out result)) return result;

                // A phase change is needed if any requested spacing differs from the current
                // SeparationDistance by more than 0.1, or if the first selected tip is more than
                // 0.1 from StartZ. The rates array is indexed by the position in tipSpaces.
                float[] tipSpaces = param.tipMode_tipSpace;
                float[] rates = this._tipsComp.tips.SeparationDistance;
                float firstTipPos = _tipsComp.GetAxisByName(arm.Tips[param.TipsIndexs[0] - 1]).Position;
                bool change_tip_Z_flag = false;
                for (int i = 0; i < tipSpaces.Length; i++)
                {
                    if (Math.Abs(tipSpaces[i] - rates[i]) > 0.1)
                    {
                        change_tip_Z_flag = true;
                        break;
                    }
                }
                if (Math.Abs(firstTipPos - deliveryPoints[0].StartZ) > 0.1 || change_tip_Z_flag)
                {
                    SetCurrentMoveTipNames(arm.Tips, true);
                    success = _tipsComp.ChangeMechPhaseZ(deliveryPoints[0].EndZ, tipSpaces, 100);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.MechPhaseMoveFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The arm moves to the first point's X at speed 100 before any tip descends.
                SetCurrentMoveAxisNames(new string[] { arm.X }, true);
                success = this._axesComp.MoveAbsByAxisName(arm.X, param.DeliveryWellX[0], 100, true, 60);
                if (!success)
                {
                    result.AlarmInfo = Resources.ArmXMoveFail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // All selected tips are moved together to 20 below their target Z, for example 120
                // to 100. Each tip later returns to this height after its pick.
                float approachOffset = 20f;
                SetCurrentMoveTipNames(tipNames, true);
                success = _tipsComp.MoveAbsZ(tipNames, param.DeliveryWellZ.Select(z => z - approachOffset).ToArray(), 100);
                if (!success)
                {
                    result.AlarmInfo = Resources.TipZMoveFail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNames(new string[0], true);
                // Only MoveMode 2 overlaps each tip's lift and check with the next arm move; any
                // other value runs every step in sequence.
                bool moveInParallel = param.MoveMode == 2;
                Task<HxResult> pickTask = null;
                for (int i = 0; i < param.PointCount; i++)
                {
                    // For every point after the first, the arm moves to that point's X at speed 30
                    // and the mechanical phase is set to that point's EndZ.
                    // SetCurrentMoveAxisNames gets false here in parallel mode.
                    if (i != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { arm.X }, !moveInParallel);
                        success = this._axesComp.MoveAbsByAxisName(arm.X, param.DeliveryWellX[i], 30, false, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.ArmXMoveFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        SetCurrentMoveTipNames(arm.Tips, true);
                        success = _tipsComp.ChangeMechPhaseZ(deliveryPoints[i].EndZ, tipSpaces, 100);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.MechPhaseMoveFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Before the next tip descends, the previous point's lift task must finish. If
                    // it failed, the method returns with the alarm text the task wrote.
                    if (pickTask != null)
                    {
                        pickTask.Wait();
                        if (pickTask.Result.Result != ResultType.Success)
                        {
                            return result;
                        }
                    }

                    // The point's tip descends to its full target Z, then waits DelayTime
                    // milliseconds.
                    SetCurrentMoveTipNames(new string[] { arm.TipsZ[param.TipsIndexs[i] - 1] }, true);
                    success = _tipsComp.MoveAbsZ(arm.TipsZ[param.TipsIndexs[i] - 1], param.DeliveryWellZ[i], 100);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.TipZMoveFail;
                        result.Result = ResultType.Fail;
                        return result;
                    }

                    Thread.Sleep(param.DelayTime);

                    // An optional X move to the well X plus OffsetX at speed 30; zero skips it.
                    if (param.OffsetX != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { arm.X }, true);
                        success = this._axesComp.MoveAbsByAxisName(arm.X, param.DeliveryWellX[i] + param.OffsetX, 30, true, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.ArmXOffsetMoveFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // An optional Z move that shifts the mechanical phase to EndZ plus OffsetZ at
                    // speed 30; zero skips it.
                    if (param.OffsetZ != 0f)
                    {
                        SetCurrentMoveTipNames(arm.Tips, true);
                        success = _tipsComp.ChangeMechPhaseZ(deliveryPoints[i].EndZ + param.OffsetZ, tipSpaces, 30);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.MechPhaseMoveFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (moveInParallel)
                    {
                        // The for loop variable i is shared across iterations. Capturing a
                        // per-iteration copy keeps the task on this point's index after the loop
                        // advances.
                        int pickIndex = i;
                        // The task lifts the tip to its target Z minus approachOffset and checks
                        // it, returning Success only if both steps pass. On failure it writes the
                        // alarm to the outer result.
                        pickTask = new Task<HxResult>(() =>
                        {
                            HxResult pickResult = new HxResult() { Result = ResultType.Fail };
                            string tipName = arm.TipsZ[param.TipsIndexs[pickIndex] - 1];
                            SetCurrentMoveTipNames(new string[] { tipName }, true);
                            if (!_tipsComp.MoveAbsZ(tipName, param.DeliveryWellZ[pickIndex] - approachOffset, 100))
                            {
                                result.AlarmInfo = Resources.TipZMoveFail;
                                return pickResult;
                            }
                            bool tipFound = false;
                            if (!_tipsComp.CheckTipMound(tipName, true, ref tipFound) || !tipFound)
                            {
                                result.AlarmInfo = Resources.MayTipsIsEmpty;
                                return pickResult;
                            }
                            pickResult.Result = ResultType.Success;
                            return pickResult;
                        });
                        pickTask.Start();
                        // Gives the task a head start before the arm moves on. The delay is
                        // MultiChoiceMoveXYDealy divided by GlobalSpeed as a fraction; for
                        // example, 300 at GlobalSpeed 50 gives 600 ms. If the delay is not
                        // positive, a fixed 300 ms is used.
                        Thread.Sleep(MultiChoiceMoveXYDealy > 0 ? (int)(MultiChoiceMoveXYDealy / (DriverLibrary.DeviceBase.GlobalSpeed * 0.01f)) : 300);
                    }
                    else
                    {
                        // In serial mode each tip is lifted by approachOffset, the interrupt is
                        // checked, and the tip is checked before the next point.
                        SetCurrentMoveTipNames(new string[] { arm.TipsZ[param.TipsIndexs[i] - 1] }, true);
                        success = _tipsComp.MoveAbsZ(arm.TipsZ[param.TipsIndexs[i] - 1], param.DeliveryWellZ[i] - approachOffset, 100);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.TipZMoveFail;
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        success = _tipsComp.CheckTipMound(arm.TipsZ[param.TipsIndexs[i] - 1], true, ref hasTipSuck);
                        if (!success || !hasTipSuck)
                        {
                            result.AlarmInfo = Resources.MayTipsIsEmpty;
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                }

                // Waits for the lift task of the last point, which no later iteration waited for.
                if (moveInParallel && pickTask != null)
                {
                    pickTask.Wait();
                    if (pickTask.Result.Result != ResultType.Success)
                    {
                        return result;
                    }
                }

                // All tip Z axes of the arm return to delivery_Z. The selected tips are then
                // checked again as the last condition for success.
                SetCurrentMoveTipNames(arm.TipsZ, true);
                success = _tipsComp.MoveAbsZ(arm.TipsZ, Enumerable.Repeat(param.delivery_Z, arm.TipsZ.Length).ToArray(), 100);
                if (!success)
                {
                    result.AlarmInfo = Resources.MoveTimeoutPleaseCheckMachine;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                success = _tipsComp.CheckTipMound(tipNames, true, ref hasTipSuck, ref approachingTipNames);
                if (!success || !hasTipSuck)
                {
                    result.AlarmInfo = Resources.MayTipsIsEmpty + ". " + string.Join(",", approachingTipNames);
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The exception text becomes the alarm, and Result keeps the value it had when the
                // exception was thrown.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling ends the monitor loop. Waiting can throw if the task was cancelled
                // before it ran, so any exception from the wait is ignored before the result is
                // logged.
                cancellationTokenSource.Cancel();
                try
                {
                    if (monitorTask != null) monitorTask.Wait();
                }
                catch (Exception)
                {
                }
                LogConsole("MultiChoice end: " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
