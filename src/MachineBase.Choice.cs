/*
 * Runs one tip-pick sequence for a chosen arm. It checks the machine state and the parameters,
 * clears the way with the B axis and, on some models, the gripper, then moves X/Y over the pick
 * point, lowers Z to the tip and then to the pick depth, and confirms the tip with a check. The
 * work is done on a JSON copy of the parameters, so the optional depth adjustment never changes
 * the caller's object. A background emergency-stop watcher runs only during the motion phase and
 * is cancelled in finally. After each move, CheckAndResponseInterruptSignal may end the sequence
 * early, and the result becomes Success only at the very end.
 */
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
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// The attribute stops the JIT from inlining this method. Being virtual, the whole sequence
        /// can be overridden by a derived class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Choice(ChoiceMParam param)
        {
            // Called before any text is read from the language tables below.
            SetLanguage();
            // The result starts as Fail, so every early return that sets only AlarmInfo still
            // reports failure. Only the last step sets Success.
            HxResult result = new HxResult()
            {
                Information = string.Format(MachineLanguage.MachineLanguageType.types0, param.ArmId.ToString()),
                Result = ResultType.Fail
            };
            // Stays null if validation returns before the watcher starts, which is why finally
            // checks it for null.
            Task CheckEMGStopTask = null;
            // Cancelled in finally on every exit path, so the watcher never outlives this call.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // Cleared before any motion, so the interrupt checks after each move start from no
            // pending command.
            currentInterruptCammand = InterruptCammand.None;
            // Serializing and then deserializing gives a separate object p. Later steps rewrite
            // p.PickSupplies_MoveRelVal_mm and never touch param. The same JSON is also logged.
            string paramJson = JsonConvert.SerializeObject(param);
            Log.Instance.Debug("The Start Parameters Is : {0}", paramJson);
            ChoiceMParam p = JsonConvert.DeserializeObject<ChoiceMParam>(paramJson);
            try
            {
                #region initialize

                // Only these four models are accepted. Later branches split the B-axis and gripper
                // handling by model.
                if (this.Model != ModelType.Choice && Model != ModelType.X1 && Model != ModelType.Lite_Choice && Model != ModelType.T200)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types5;
                    return result;
                }
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = CamStackLanguage.CamStackLanguageType.types1;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = CamStackLanguage.CamStackLanguageType.types3;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = CamStackLanguage.CamStackLanguageType.types4;
                    return result;
                }
                #endregion
                #region 确定取枪编号
                // Maps the external arm id to a 1-based index. For example, with ArmIds = [3, 7]
                // and p.ArmId = 7, FindIndex gives 1, so armId is 2. An unknown id gives -1 + 1 =
                // 0, and rejecting it relies on the selector returning null.
                int armId = ArmIds.FindIndex((int id) => id == p.ArmId) + 1;
                var axis = _axesComp.ArmAxesSelector(armId);
                // Also rejects an index beyond the configured ArmNum.
                if (axis == null || armId > ArmNum)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types2;
                    return result;
                }
                #endregion
                // SpotNum is accepted only in the range 1 to 8 inclusive.
                if (p.SpotNum < 1 || p.SpotNum > 8)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types4;
                    return result;
                }
                // The pick depth must not exceed the tip Z. A depth of 40 with a tip Z of 35 fails
                // here, while a depth of 30 passes.
                float BeepLoc = p.PickSupplies_MoveRelVal_mm;
                float TipMoundLoc = p.TipPos_Z;
                if (BeepLoc > TipMoundLoc)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types5;
                    return result;
                }

                // SupportZ is subtracted during the depth adjustment, so zero is rejected before
                // any motion.
                if (p.SupportZ == 0)
                {
                    result.AlarmInfo = string.Format(MachineLanguage.MachineLanguageType.types3, "SupportZ");
                    return result;
                }

                // Range-checks the pick X on the C axis, the pick Y on the S axis, and both Z
                // targets, all before any axis moves. The depth checked here is the value before
                // adjustment.
                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(axis.CAxes, p.PickPosX));
                checkPositions.Add(new AxisPos(axis.SAxes, p.PickPosY));
                checkPositions.Add(new AxisPos(axis.ZAxes, p.TipPos_Z));
                checkPositions.Add(new AxisPos(axis.ZAxes, p.PickSupplies_MoveRelVal_mm));
                //检查坐标是否超限
                if (!CheckAxisPosIsInRange(checkPositions, result, out result)) return result;

                //检查枪头位置
                bool stepOk = false, isValid = false;
                // The tip check runs before any motion. Both the call's return value and isValid
                // must be true.
                stepOk = _tipsComp.CheckTipMound(axis.ZAxes, true, ref isValid);
                if (!stepOk || !isValid)
                {
                    result.AlarmInfo = CamStackLanguage.CamStackLanguageType.types2;
                    result.Result = ResultType.Fail;
                    return result;
                }

                // Started only after every validation has passed, so the earlier returns have no
                // task to stop.
                CheckEMGStopTask = Task.Factory.StartNew(() => CheckEMGStop(cancellationTokenSource.Token), cancellationTokenSource.Token);


                #region Go Tip Mound
                //Go Z
                SetCurrentMoveAxisNames(new string[] { axis.ZAxes }, true);
                // First throws if no axis has this name. The catch turns that into AlarmInfo.
                HXAxis ZAxis = _axesComp.Axes.First(a => a.AxisDef.Name == axis.ZAxes);
                var zCurPos = ZAxis.GetCurrentPosition();
                // Z moves to the pick depth only when it sits above that depth by more than 0.01.
                // For example, current 50 with depth 30 moves to 30, while current 20 stays put.
                if (zCurPos > p.PickSupplies_MoveRelVal_mm && Math.Abs(zCurPos - p.PickSupplies_MoveRelVal_mm) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.ZAxes }, true);
                    stepOk = _axesComp.AbsMoveAndWaitStop(axis.ZAxes, p.PickSupplies_MoveRelVal_mm, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineLanguage.MachineLanguageType.types6;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #region Go Gripper
                //Go Jaw
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    // The jaw is looked up among the gripper axes, and its position is read now
                    // for the ToZero comparison further down.
                    var jaw = _grippersComp.Axes.First(a => a.AxisDef.Name == axis.Jaw);
                    var jawCurPos = jaw.GetCurrentPosition();
                    var bStartPos = _axesComp.Axes.First(a => a.AxisDef.Name == axis.BAxes).GetCurrentPosition();
                    // B is driven back to 0 only when it is positive by more than 0.01. A zero or
                    // negative B is left as it is.
                    if (bStartPos > 0)
                    {
                        if (bStartPos > 0 && Math.Abs(bStartPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axis.BAxes }, true);
                            stepOk = _axesComp.AbsMoveAndWaitStop(axis.BAxes, 0f, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineLanguage.MachineLanguageType.types7;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                    // Read again, because the B-to-zero move above may have changed it.
                    var bCurPos = _axesComp.Axes.First(a => a.AxisDef.Name == axis.BAxes).GetCurrentPosition();
                    var gripper = _grippersComp.GetGripper(axis.GAxes);
                    // The gripper steps run only when the pick X lies beyond the gripper's retract
                    // space position.
                    if (p.PickPosX > gripper.GripperRetractSpacePos)
                    {
                        //Checkhand
                        if (!isGriped)
                        {
                            // Done only when nothing is already gripped. If the hand check
                            // succeeds and is valid, and the gripper's C axis is more than 0.1
                            // from 0, the gripper is driven to 0.
                            stepOk = _grippersComp.CheckObjectInHand(axis.GAxes, false, ref isValid, true);
                            if (stepOk && isValid)
                            {
                                var cAxis = _grippersComp.Axes.First(a => a.AxisDef.Name == axis.CAxes);
                                if (Math.Abs(cAxis.GetCurrentPosition()) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axis.CAxes }, true);
                                    stepOk = _grippersComp.GripperGoTargetPos(axis.GAxes, 0f, 100, 30f, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = MachineLanguage.MachineLanguageType.types8;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    jawCurPos = jaw.GetCurrentPosition();
                                }
                            }
                        }

                        // B goes to the gripper's ReleaseTipPos when it is more than 0.01 away
                        // from it.
                        if (Math.Abs(bCurPos - gripper.ReleaseTipPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axis.BAxes }, true);
                            stepOk = _axesComp.AbsMoveAndWaitStop(axis.BAxes, gripper.ReleaseTipPos, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineLanguage.MachineLanguageType.MachineLanguageType9;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // jawCurPos holds the jaw's position, read again after the jaw was closed to 0
                        // above, and is compared with ToZero using a 0.1 tolerance.
                        if (Math.Abs(jawCurPos - gripper.ToZero) > 0.1)
                        {
                            // Moves the jaw to ToZero, and only the gripper axes are registered as
                            // moving for this step.
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GAxes }, true);
                            stepOk = _grippersComp.GripperGoTargetPos(axis.GAxes, gripper.ToZero, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineLanguage.MachineLanguageType.MachineLanguageType10;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    // These models perform only the B-to-zero step and have no jaw or gripper
                    // handling.
                    var bStartPos = _axesComp.Axes.First(a => a.AxisDef.Name == axis.BAxes).GetCurrentPosition();
                    if (bStartPos > 0)
                    {
                        if (bStartPos > 0 && Math.Abs(bStartPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axis.BAxes }, true);
                            stepOk = _axesComp.AbsMoveAndWaitStop(axis.BAxes, 0f, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineLanguage.MachineLanguageType.types7;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }


                #endregion
                #endregion
                #region 计算吸枪头量
                // When enabled, the pick depth is recomputed from measured dish distances and
                // replaces the depth that was validated earlier.
                if (p.AdjustTipPickVolume_Enable)
                {
                    // Reset first, so a return from the checks below leaves no distance from an
                    // earlier call.
                    this.globalCultureDishDistance = 0f;
                    this.localCultureDishDistance = 0f;

                    // The camera must have an entry in the distance map; otherwise the call fails
                    // and names the camera.
                    if (!this.globalCultureDistanceMap.ContainsKey(p.Camera))
                    {
                        result.AlarmInfo = string.Format(MachineLanguage.MachineLanguageType.types1, p.Camera);
                        return result;
                    }
                    string distanceMeasureName = "DistanceMeasure";
                    // The measurer is looked up by the fixed name above, and its LaserToTipOffset
                    // is used in the depth formula.
                    var distanceMeasure = _distaneMeasuresComp.DistaneMeasures(distanceMeasureName);
                    if (distanceMeasure == null)
                    {
                        result.AlarmInfo = MachineLanguage.MachineLanguageType.types2;
                        return result;
                    }
                    // The largest recorded distance for this camera becomes both the global and
                    // the local distance.
                    this.globalCultureDishDistance = this.globalCultureDistanceMap[p.Camera].Values.Max();//得到全局的最大值
                    this.localCultureDishDistance = this.globalCultureDishDistance;
                    Log.Instance.Debug("Current choice DistanceMax Value : {0}", this.globalCultureDishDistance);

                    #region adjust volume
                    // For example, a max distance of 120, a LaserToTipOffset of 15 and a SupportZ
                    // of 5 give a depth of 120 - 15 - 5 = 100.
                    p.PickSupplies_MoveRelVal_mm = this.localCultureDishDistance - distanceMeasure.LaserToTipOffset - p.SupportZ;
                    Log.Instance.Debug("Adjust  TipPick volume: {0}", JsonConvert.SerializeObject(p));
                    #endregion
                }

                #endregion

                // Details reports the tip Z as text, including when a later step fails.
                result.Details = new List<string>() { p.TipPos_Z.ToString() };
                //Check Pick Data
                checkPositions = new List<AxisPos>();
                // The tip Z and the current pick depth are range-checked again before the approach moves.
                checkPositions.Add(new AxisPos(axis.ZAxes, p.TipPos_Z));
                // Together with the tip Z, this re-validates the possibly adjusted depth before
                // the approach moves.
                checkPositions.Add(new AxisPos(axis.ZAxes, p.PickSupplies_MoveRelVal_mm));
                // If a position is out of range, the out result carries the failure and is
                // returned before any X/Y motion.
                if (!CheckAxisPosIsInRange(checkPositions, result, out result)) return result;
                // This repeats the depth-versus-tip rule, because the adjustment can break it. In
                // the earlier example, a depth of 100 with a tip Z of 90 fails here.
                if (p.PickSupplies_MoveRelVal_mm > p.TipPos_Z)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types5;
                    return result;
                }
                //Go XY -------To pick pos-------
                SetCurrentMoveAxisNames(new string[] { axis.CAxes, axis.SAxes }, true);
                // Moves C and S together to the pick point at speed argument 100.
                stepOk = _axesComp.TwoAxisAbsMoveAndWaitStop(axis.CAxes, axis.SAxes, p.PickPosX, p.PickPosY, 100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types9;
                    result.Result = ResultType.Fail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //Go Z  to Tip
                SetCurrentMoveAxisNames(new string[] { axis.ZAxes }, true);
                // Lowers Z to the tip position before any offset or pick move.
                stepOk = _axesComp.AbsMoveAndWaitStop(axis.ZAxes, p.TipPos_Z, 100, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = MachineLanguage.MachineLanguageType.types10;
                    result.Result = ResultType.Fail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The offset move happens when either offset is non-zero, in either direction.
                // Zero offsets leave the head at the pick point. In both branches the pick velocity is
                // set from the current pick depth before the final Z move.
                if (p.TipOffsetPickPos_x != 0 || p.TipOffsetPickPos_y != 0)
                {
                    // The pick velocity is derived from the current depth, so it must be set after
                    // the adjustment and before the final Z move.
                    SetCultureDishPickVel(p.PickSupplies_MoveRelVal_mm);
                    SetCurrentMoveAxisNames(new string[] { axis.CAxes, axis.SAxes }, true);
                    // Offsets are added to the pick point, and the move uses the slower speed
                    // argument 30. For example, PickPosX 10 with an X offset of 2 moves C to 12.
                    stepOk = _axesComp.TwoAxisAbsMoveAndWaitStop(axis.CAxes, axis.SAxes, p.PickPosX + p.TipOffsetPickPos_x, p.PickPosY + p.TipOffsetPickPos_y, 30, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineLanguage.MachineLanguageType.types11;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    SetCultureDishPickVel(p.PickSupplies_MoveRelVal_mm);
                }

                //Go Z 到指定位置
                {
                    SetCurrentMoveAxisNames(new string[] { axis.ZAxes }, true);
                    // The final Z move goes to the pick depth, which may be the adjusted value.
                    stepOk = _axesComp.AbsMoveAndWaitStop(axis.ZAxes, p.PickSupplies_MoveRelVal_mm, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineLanguage.MachineLanguageType.types6;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }



                // The tip is checked again after the pick. A failure here reports the same message
                // as the check done before motion.
                stepOk = _tipsComp.CheckTipMound(axis.ZAxes, true, ref isValid);
                if (!stepOk || !isValid)
                {
                    result.AlarmInfo = CamStackLanguage.CamStackLanguageType.types2;
                    result.Result = ResultType.Fail;
                    return result;
                }
                #region return success
                // This is the only place where Success is set.
                result.Result = ResultType.Success;
                return result;
                #endregion

            }
            catch (Exception ex)
            {

                // Any exception, including First finding no matching axis, is reported as its full
                // text in AlarmInfo, with the result still Fail.
                result.AlarmInfo = ex.ToString();
                return result;

            }
            finally
            {
                // Signals the watcher to stop. Disposing a task that has not yet completed throws,
                // and the empty catch below absorbs that.
                cancellationTokenSource.Cancel();
                try
                {
                    if (CheckEMGStopTask != null)
                        CheckEMGStopTask.Dispose();
                }
                catch (Exception)
                {
                }
                // The final result is logged on every exit path, including early returns and
                // exceptions.
                Log.Instance.Debug("{0}", JsonConvert.SerializeObject(result));
            }
        }
    }
}
