/*
 * Runs a liquid mix sequence for one arm and reports the outcome in an HxResult. It first checks
 * the machine state and the parameters and validates every target axis position before anything
 * moves. It then checks the tip, raises Z, parks the W head and, on some models, the gripper axes,
 * and moves XY. Next it optionally pre-aspirates, lowers Z and repeats aspirate/dispense cycles
 * before returning Z to param.Z. After each motion, CheckAndResponseInterruptSignal can end the
 * sequence with the result it writes back, and the finally block always cancels the timing task
 * and logs the result.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region Methods
        #region Mix

        public virtual HxResult Mix(MixMParam param)
        {
            SetLanguage();
            // Every early return leaves Result as Fail with only AlarmInfo set; Success is
            // assigned only at the very end of the try block.
            HxResult result = new HxResult { Information = "Mix" + param.ToString(), Result = ResultType.Fail };
            bool stepOk = false;
            bool isInRange = false;
            AlarmCodeType errinfo = AlarmCodeType.OK;
            // w_now remembers the tip space last applied by SetTipSpace during this call, so
            // repeated SetTipSpace calls are skipped. Starting at 0, the first comparison triggers
            // SetTipSpace unless TipSpace is itself 0.
            float w_now = 0f;

            // Stays null when the call returns before the task is started, which is why the
            // finally block checks it before waiting.
            Task timeCostTask = null;

            // The token is given to the timing task and cancelled through CancelActionTask in the
            // finally block on every exit path.
            CancellationTokenSource cts = new CancellationTokenSource();

            // The interrupt field is shared instance state and is reset at the start of each call.
            currentInterruptCammand = InterruptCammand.None;

            _log.Info($"{NLogKey.CommonUtil}, {Information(param)}");

            try
            {
                // Only these five model types may mix; any other model returns at once with
                // MixMachineModelIlleagl.
                if (Model != ModelType.virl && Model != ModelType.Choice && Model != ModelType.X1 && Model != ModelType.Lite_Choice && Model != ModelType.T200)
                {
                    result.AlarmInfo = MixMachineModelIlleagl;
                    return result;
                }
                // The preconditions are checked in the order connection, initialization, homing,
                // emergency stop, and the first one that fails decides the alarm.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = NotInitialzed;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = MixNotPerfomedHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = MixGlobalEMControlActive;
                    return result;
                }
                // FindIndex is zero-based and returns -1 when ArmID is not listed, so the arm
                // number is one-based and becomes 0 for an unknown arm. Example: ArmIds = [a, b]
                // and ArmID = b gives index 1 and armID 2. The check below rejects only a null
                // axis set or a number above ArmNum.
                int armID = ArmIds.FindIndex(f => f == param.ArmID) + 1;
                AxisSet axisSet = _axesComp[armID];
                if (axisSet == null || armID > ArmNum)
                {
                    result.AlarmInfo = MixNotDefineTheArmAxisSetFromXmlFile;
                    return result;
                }
                // param.Z is the height Z is raised to before XY travel and returned to at the
                // end, so it may not lie beyond the vial bottom offset. Example: Z = 5 with
                // VialBottomOffset = 40 passes, while Z = 50 is rejected.
                if (param.Z > param.VialBottomOffset)
                {
                    result.AlarmInfo = MixCurveMixStartDepthIlleagal;
                    return result;
                }

                // Zero or negative cycle counts or volumes are rejected here, before any range
                // check or motion.
                if (param.MixCycles <= 0 || param.MixVolume <= 0f)
                {
                    result.AlarmInfo = MixMixCyclesVolumeIlleagal;
                    return result;
                }
                // First throws if no axis has the W name; the catch block turns that into the
                // exception text in AlarmInfo.
                float w_current = _axesComp.Axes.First(f => f.Name == axisSet.W).Position;
                if (w_current < -10)
                {
                    result.AlarmInfo = MixWAxisPositionIlleagal;
                    return result;
                }

                // All targets are gathered and range-checked together, so an out-of-range value
                // fails the call before any axis moves.
                List<AxisPos> axisPoss = new List<AxisPos>();
                axisPoss.Add(new AxisPos(axisSet.X, param.X));
                axisPoss.Add(new AxisPos(axisSet.Y, param.Y));
                axisPoss.Add(new AxisPos(axisSet.Z, param.Z));
                axisPoss.Add(new AxisPos(axisSet.Z, param.VialBottomOffset));
                // The W target is the largest volume held at once: the pre-aspirated depth offset
                // plus one mix volume. Example: MixVolume 100 and MixDepthOffset 20 give 120.
                axisPoss.Add(new AxisPos(axisSet.W, param.MixVolume + param.MixDepthOffset));

                if (param.MixVolume > 0 && param.MixCycles > 0)
                {
                    // Mark 1 measures the depth down from the vial top (VialTopOffset + duration),
                    // and mark 2 measures it up from the bottom (VialBottomOffset - duration).
                    // Example: top 10, bottom 60 and duration 5 give 15 or 55. Any other mark adds
                    // nothing to the range list.
                    if (param.VialTopMixDepthOffsetMark == 1)
                        axisPoss.Add(new AxisPos(axisSet.Z, param.VialTopOffset + param.VialTopMixDepthOffsetDuration));
                    else if (param.VialTopMixDepthOffsetMark == 2)
                        axisPoss.Add(new AxisPos(axisSet.Z, param.VialBottomOffset - param.VialTopMixDepthOffsetDuration));
                    if (param.CurveMixStartDepthOffsetMark == 1)
                        axisPoss.Add(new AxisPos(axisSet.Z, param.VialTopOffset + param.CurveMixStartDepthOffsetDuration));
                    else if (param.CurveMixStartDepthOffsetMark == 2)
                        axisPoss.Add(new AxisPos(axisSet.Z, param.VialBottomOffset - param.CurveMixStartDepthOffsetDuration));
                }

                // CheckAxisPosIsInRange fills in result with the alarm when a position is out of range.
                if (!CheckAxisPosIsInRange(axisPoss, result, out result))
                    return result;

                // Both the call's return value and isInRange must be true; either one false ends
                // the call with MixCheckWAxisTipFailed.
                stepOk = _tipsComp.CheckTipMound(axisSet.W, true, ref isInRange);
                if (!stepOk || !isInRange)
                {
                    result.AlarmInfo = MixCheckWAxisTipFailed;
                    return result;
                }
                // The task only constructs a TimeCost and is bound to cts; the finally block waits
                // for it.
                timeCostTask = Task.Factory.StartNew(() =>
                {
                    TimeCost timeCost = new TimeCost();
                }, cts.Token);

                // Each motion below is preceded by SetCurrentMoveAxisNames with the axes about to
                // move.
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                float z_now = _axesComp.Axes.First(f => f.Name == axisSet.Z).Position;
                // Z moves only when it is above param.Z by more than 0.01. Example: z_now 30 and Z
                // 5 move it to 5, while z_now 4 is left as it is.
                if (z_now > param.Z && Math.Abs(z_now - param.Z) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    if (!_axesComp.AxisPosMove(axisSet.Z, param.Z, 100, true, 60))
                    {
                        result.AlarmInfo = $"{MixZAxetGotoZeroFailed}";
                        return result;
                    }
                    else if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // On X1 and Choice the arm also carries a gripper, which is parked at its action
                // heights before XY travel.
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis wAxis_gripper = _grippersComp.Axes.First(p => p.Name == axisSet.MainHand);
                    // These positions are read once, before any of the moves below, so the later
                    // tolerance checks compare against these snapshots.
                    float w_gripper_current = wAxis_gripper.Position;
                    float w_head_current = _axesComp.Axes.First(f => f.Name == axisSet.W).Position;

                    // Because the value must be positive, this is effectively a test for W above
                    // 0.01; W is then driven to 0 before travel.
                    if (w_head_current > 0 && Math.Abs(w_head_current) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.W }, true);
                        if (!_axesComp.AxisPosMove(axisSet.W, 0, 100, true, 60))
                        {
                            result.AlarmInfo = $"{MixMoveWAxetToTipThrowInNull}";
                            return result;
                        }
                        else if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    float w_hand_current = _axesComp.Axes.First(f => f.Name == _grippersComp[axisSet.MainHand].WName).Position;
                    HXGripper hxGripperLoad = _grippersComp[axisSet.MainHand];
                    // The gripper is parked only when param.X exceeds the gripper's current Z
                    // action height; otherwise this block does nothing.
                    if (param.X > _grippersComp.GetCurrentZActionHeight(hxGripperLoad))
                    {
                        // Only when nothing is marked as gripped is the hand probed. If the probe
                        // call fails or finds nothing in hand, the X move is skipped without an
                        // alarm.
                        if (!isGriped)
                        {
                            bool isInHand = false;
                            if (_grippersComp.CheckObjectInHand(axisSet.MainHand, false, ref isInHand, true))
                            {
                                if (isInHand)
                                {
                                    HXAxis xAxis = _grippersComp.Axes.First(p => p.Name == _grippersComp[axisSet.MainHand].XName);
                                    // A held object's gripper X axis is moved back to 0 only if it
                                    // is more than 0.1 away from 0.
                                    if (Math.Abs(xAxis.Position) > 0.1)
                                    {

                                        SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp[axisSet.MainHand].XName }, true);
                                        if (!_grippersComp.GrpSyncMove(axisSet.MainHand, 0, moveSpeed: 100, timeOut: 30, releaseForce: 10))
                                        {
                                            result.AlarmInfo = $"{MixMoveMainHandXAxetToZeroFailed}";
                                            return result;
                                        }
                                        else if (!CheckAndResponseInterruptSignal(result, out result))
                                            return result;
                                    }
                                }
                            }
                        }
                        //main hand w axis move to its action height
                        if (Math.Abs(w_hand_current - _grippersComp.GetCurrentWActionHeight(hxGripperLoad)) > 0.01)
                        {
                            // The hand's W axis is driven through _axesComp, not the gripper
                            // component, to its action height when the difference exceeds 0.01.
                            SetCurrentMoveAxisNames(new string[] { _grippersComp[axisSet.MainHand].WName }, true);
                            if (!_axesComp.AxisPosMove(hxGripperLoad.WName, _grippersComp.GetCurrentWActionHeight(hxGripperLoad), 100, true, 60))
                            {
                                result.AlarmInfo = $"{MixMoveWAxetToPlateTemperatureHeightHasProblem}";
                                return result;
                            }
                            else if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // This uses a looser 0.1 tolerance than the W check and compares against
                        // the snapshot taken before the moves above.
                        if (Math.Abs(w_gripper_current - _grippersComp.GetCurrentGActionHeight(hxGripperLoad)) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp[axisSet.MainHand].GName }, true);
                            if (!_grippersComp.GrpSyncMove(axisSet.MainHand,
                                                                _grippersComp.GetCurrentGActionHeight(hxGripperLoad),
                                                                100,
                                                                0f,
                                                                60))
                            {
                                result.AlarmInfo = $"{MixMoveMainHandGAxetToPlateScateHeightFailed}";
                                return result;
                            }
                            else if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    // Lite_Choice and T200 have no gripper step and only park the W head at 0.
                    // virl matches neither branch and skips parking.
                    float w_now_head = _axesComp.Axes.First(f => f.Name == axisSet.W).Position;
                    //w axis move to 0
                    if (w_now_head > 0 && Math.Abs(w_now_head) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.W }, true);
                        if (!_axesComp.AxisPosMove(axisSet.W, 0, 100, true, 60))
                        {
                            result.AlarmInfo = $"{MixMoveWAxetToTipThrowInNull}";
                            return result;
                        }
                        else if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                // XY travel comes only after Z is raised and the other axes are parked.
                SetCurrentMoveAxisNames(new string[] { axisSet.X, axisSet.Y }, true);
                //2, Move xy axis
                if (!_axesComp.AxisXYMove(axisSet.X, axisSet.Y, param.X, param.Y, 100, true))
                {
                    result.AlarmInfo = $"{MixMoveXYMotorFailed}";
                    return result;
                }
                else if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //3, pre-aspirate the depth offset volume
                if (param.MixDepthOffset > 0f)
                {
                    // The pre-aspirated offset volume is held through the cycles and returned with
                    // the final dispense.
                    if (w_now != param.TipSpace)
                    {
                        if (!_tipsComp.SetTipSpace(axisSet.W, param.TipSpace, 0f, 0f))
                        {
                            result.AlarmInfo = $"{MixSetTipSpaceError}";
                            return result;
                        }
                        w_now = param.TipSpace;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.W }, true);
                    if (!_tipsComp.Aspirate(ref errinfo, axisSet.W, param.MixDepthOffset, false, true))
                    {
                        result.AlarmInfo = $"{MixAspiratePreSuckingMixFailed}";
                        return result;
                    }
                    else if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // This check is reached only after XY travel and any pre-aspirate have already
                // happened.
                if (param.IsCzero)
                {
                    result.AlarmInfo = MixMachineModelIlleagl;
                    return result;
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                //3.5 move z to the pre-sucking position
                if (param.VialTopMixDepthOffsetMark == 1)
                    stepOk = _axesComp.AxisPosMove(axisSet.Z, param.VialTopOffset + param.VialTopMixDepthOffsetDuration, 100, true, 60);
                else if (param.VialTopMixDepthOffsetMark == 2)
                    stepOk = _axesComp.AxisPosMove(axisSet.Z, param.VialBottomOffset - param.VialTopMixDepthOffsetDuration, 100, true, 60);
                else
                {
                    result.AlarmInfo = MixMachineModelIlleagl;
                    return result;
                }
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MixMoveZMotorToPreSuckingPositionFailed}";
                    return result;
                }
                else if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //4, dip mix process
                if (param.MixVolume > 0 && param.MixCycles > 0)
                {
                    // Each cycle optionally repositions Z to the aspirate depth, applies TipSpace,
                    // aspirates MixVolume, optionally moves Z to the curve depth, applies
                    // BlowoutAspiratePositionZ and dispenses.
                    for (int i = 0; i < param.MixCycles; i++)
                    {
                        // The re-move happens only when the top duration is non-zero and the two
                        // depths differ in mark or duration. It is skipped on cycle 0 because Z
                        // was already placed there above. Example: both marks 1 with duration 5
                        // means Z never moves between cycles.
                        if (param.VialTopMixDepthOffsetDuration != 0f &&
                            (param.VialTopMixDepthOffsetMark != param.CurveMixStartDepthOffsetMark ||
                            param.VialTopMixDepthOffsetDuration != param.CurveMixStartDepthOffsetDuration) &&
                            i != 0)     //To avoid it will repeat on the first time
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                            if (param.VialTopMixDepthOffsetMark == 1)
                                stepOk = _axesComp.AxisPosMove(axisSet.Z, param.VialTopOffset + param.VialTopMixDepthOffsetDuration, 100, true, 60);
                            else if (param.VialTopMixDepthOffsetMark == 2)
                                stepOk = _axesComp.AxisPosMove(axisSet.Z, param.VialBottomOffset - param.VialTopMixDepthOffsetDuration, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"{MixMoveZMotorToPreSuckingPositionFailed}";
                                return result;
                            }
                            else if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // w_now alternates between TipSpace and BlowoutAspiratePositionZ. When
                        // they differ, SetTipSpace runs twice per cycle; when they are equal, it
                        // runs once for the whole call.
                        if (w_now != param.TipSpace)
                        {
                            if (!_tipsComp.SetTipSpace(axisSet.W, param.TipSpace, 0f, 0f))
                            {
                                result.AlarmInfo = $"{MixSetTipSpaceError}";
                                return result;
                            }
                            w_now = param.TipSpace;
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.W }, true);
                        if (!_tipsComp.Aspirate(ref errinfo, axisSet.W, param.MixVolume, false, true))
                        {
                            result.AlarmInfo = $"{MixAspirateMoreSuckingMixFailed}";
                            return result;
                        }
                        else if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // This uses the same "depths differ" test as above but without the
                        // first-cycle skip, so Z goes to the curve depth on every cycle. If
                        // CurveMixStartDepthOffsetMark is neither 1 nor 2, neither branch runs and
                        // stepOk keeps its earlier true value, so Z stays where it is.
                        if (param.CurveMixStartDepthOffsetDuration != 0f &&
                            (param.VialTopMixDepthOffsetMark != param.CurveMixStartDepthOffsetMark ||
                            param.VialTopMixDepthOffsetDuration != param.CurveMixStartDepthOffsetDuration))
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                            if (param.CurveMixStartDepthOffsetMark == 1)
                                stepOk = _axesComp.AxisPosMove(axisSet.Z, param.VialTopOffset + param.CurveMixStartDepthOffsetDuration, 100, true, 60);
                            else if (param.CurveMixStartDepthOffsetMark == 2)
                                stepOk = _axesComp.AxisPosMove(axisSet.Z, param.VialBottomOffset - param.CurveMixStartDepthOffsetDuration, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"{MixMoveZMotorToPressBottomPositionFailed}";
                                return result;
                            }
                            else if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Dispensing uses the BlowoutAspiratePositionZ tip space instead of the
                        // TipSpace used for aspirating.
                        if (w_now != param.BlowoutAspiratePositionZ)
                        {
                            if (!_tipsComp.SetTipSpace(axisSet.W, param.BlowoutAspiratePositionZ, 0f, 0f))
                            {
                                result.AlarmInfo = $"{MixSetTipSpaceError}";
                                return result;
                            }
                            w_now = param.BlowoutAspiratePositionZ;
                        }

                        SetCurrentMoveAxisNames(new string[] { axisSet.W }, true);
                        // Every cycle but the last dispenses MixVolume, and the last adds back the
                        // pre-aspirated offset. Example: 3 cycles, volume 100 and offset 20
                        // dispense 100, 100 and 120.
                        if (!_tipsComp.Dispense(ref errinfo, axisSet.W, i < (param.MixCycles - 1) ? param.MixVolume : param.MixVolume + param.MixDepthOffset, 0, false))
                        {
                            result.AlarmInfo = $"{MixWithdrawMoveToEjectTipPositionFailed}";
                            return result;
                        }
                        else if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                // Z returns to the same height it was raised to before XY travel.
                stepOk = _axesComp.AxisPosMove(axisSet.Z, param.Z, 100, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MixZAxetGotoZeroFailed}";
                    return result;
                }
                else if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Any failed step has already returned, so stepOk is true at this point and the
                // result becomes Success with AlarmCode OK.
                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk)
                    result.AlarmCode = AlarmCodeType.OK;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing axis name in a First lookup, ends the call as
                // Fail with the exception text as the alarm.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // This runs after every return path, early ones included. If the token is
                // cancelled before the task starts, Wait throws, and the empty catch below absorbs
                // that.
                CancelActionTask(cts);
                try
                {
                    if (timeCostTask != null)
                    {
                        timeCostTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // This log entry is paired with the entry log at the start, so each call records
                // its parameters and its final result.
                _log.Info($"{NLogKey.CommonUtil}, {Information(result)}");
            }
        }
        #endregion
        #endregion
    }
}
