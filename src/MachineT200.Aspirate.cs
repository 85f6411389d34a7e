/*
 * Performs one aspirate cycle on a pipetting arm. It first checks the machine state and the
 * parameters, then checks every target position with CheckAxisPosIsInRange and confirms that a tip
 * is mounted. Next it runs a fixed sequence: raise Z and Z1, move XY, draw optional leading air,
 * descend, run optional mix cycles, aspirate the main volume, return optional excess volume, touch
 * off sideways if set, retract, and draw optional trailing air. A background InterruptDetec task
 * runs during the motion, and after each step a false return from CheckAndResponseInterruptSignal
 * ends the call with the current result. Any failure returns with Result still Fail and AlarmInfo
 * set. The finally block stops and awaits the interrupt task and logs the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriverLibrary;
using System.Threading;

namespace DriverLib.Engine
{
    //开放API接口 吸液接口 
    public partial class MachineT200 : MachineBase
    {
        public override HxResult Aspirate(AspirateMParam param) 
        {
            // Runs before the result is built, so that the Language.GetString call in its
            // Information text comes after it.
            SetLanguage();
            // The result starts as Fail, and every early return below hands it back that way with
            // only AlarmInfo changed.
            HxResult result = new HxResult()
            {
                Information = Language.GetString(4, param.ToString()),
                Result = ResultType.Fail,
            };
            // bResult is reused for the return value of each hardware step, and the final Success
            // flag comes from its last value.
            bool bResult = false;
            bool isSuccess = false;
            // The task stays null until interrupt detection starts, so the finally block can tell
            // whether there is a task to wait for.
            Task task = null;
            // Passed by ref into every pipette Aspirate and Dispense call, but this method never
            // reads it back.
            AlarmCodeType LiquidErrorInfo = default(AlarmCodeType);
            // Shared between the interrupt task started below and the StopWait call in the finally
            // block.
            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier operation, so that it cannot
            // affect this one.
            currentInterruptCammand = InterruptCammand.None;
            Console.WriteLine(string.Format("驱动Aspirate {0}", param.ToString()));
            try
            {
                // The prerequisites are checked in this order: connection, initialization, homing,
                // then the emergency stop. The first one that fails sets the alarm.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = NotInitialize;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = NotHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = EMGStopKeyState;
                    return result;
                }
                // FindIndex gives -1 for an unknown ArmId, which makes armIndex 0. For example,
                // with ArmIds [A, B] and ArmId B, armIndex is 2 and the axis set looked up is
                // "Arm2Tips".
                int armIndex = ArmIds.FindIndex((p) => p == param.ArmId) + 1;
                AxisSet tipsAxisSet = _axesComp.AxisSet("Arm" + armIndex + "Tips");
                // The call is rejected when no axis set exists under that name or when the index
                // is beyond the configured ArmNum.
                if (tipsAxisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = ArmIdNotConfig;
                    return result;
                }
                // Z values grow toward the liquid: the tip descends to AspirateZ at ZDownSpeed and
                // rises back to StartTipUpDownZ at ZUpSpeed. So the start height must not be
                // greater than AspirateZ (for example, start 20 and aspirate 80 passes).
                if (param.StartTipUpDownZ > param.AspirateZ)
                {
                    result.AlarmInfo = Liquid1AspirateExceedLiquid1Volume;
                    return result;
                }
                // Negative volumes are rejected. A zero volume is allowed and just skips the
                // matching step later.
                if (param.AspirateVolume < 0 || param.LeadingAirVolume < 0 || param.TrailingAirVolume < 0 || param.MixVolume < 0)
                {
                    result.AlarmInfo = AspirateZValueError;
                    return result;
                }
                // Leading or trailing air gaps cannot be combined with extra or excess volume in
                // the same call.
                if ((param.OpenLeadingAir || param.OpenTrailingAir) && (param.OpenExtraVolume || param.OpenExcessVolume))
                {
                    result.AlarmInfo = LiquidCantAspirateWhenMixAndSeparation;
                    return result;
                }
                #region Aspirate
                // First throws when no axis has this name. The catch block below turns that into
                // the alarm text.
                var zAxis = _axesComp.Axes.First((p) => p.AxisName == zAxisName(tipsAxisSet));
                // The current Z position is checked before any motion. A value below -10 stops the
                // call.
                if (zAxis.AxisPosition < -10)
                {
                    result.AlarmInfo = StartTipUpDownZValueError;
                    return result;
                }
                // The pipette speed, acceleration and deceleration must all be strictly positive.
                if (param.AspirateSpeed <= 0 || param.AspirateAcceleration <= 0 || param.AspirateDeceleration <= 0)
                {
                    result.AlarmInfo = Language.GetString(24, Language.GetString(37));
                    return result;
                }
                // AfterLiquidSpeed must be positive when the touch-off or the excess-volume lift
                // is enabled, since both use it.
                if (param.ZDownSpeed <= 0 || param.ZUpSpeed <= 0 || ((param.OpenAfterLiquidIdle || (param.OpenExcessVolume && param.ExcessVolume != 0)) && param.AfterLiquidSpeed <= 0))
                {
                    result.AlarmInfo = Language.GetString(24, Language.GetString(36));
                    return result;
                }
                // Gathers every Z, XY and pipette target the sequence can reach. The list is never
                // executed; it is only passed to CheckAxisPosIsInRange, so one out-of-range value
                // rejects the call before any axis moves.
                var runThread = new List<AxisPos>();
                runThread.Add(new AxisPos(xAxisName(tipsAxisSet), param.ArmX));
                runThread.Add(new AxisPos(yAxisName(tipsAxisSet), param.ArmY));
                runThread.Add(new AxisPos(zAxisName(tipsAxisSet), param.StartTipUpDownZ));
                runThread.Add(new AxisPos(zAxisName(tipsAxisSet), param.AspirateZ));
                runThread.Add(new AxisPos(pipetteAxisName(tipsAxisSet), param.MixVolume));
                // The mix heights are added only when mixing is really enabled. Direction 1 is
                // measured from the liquid level and direction 2 from the bottom: for example,
                // LiquidLevelZ 50 with distance 5 gives 55, and BottomZ 90 with distance 5 gives
                // 85.
                if (param.OpenMix && param.MixVolume > 0 && param.MixIndex > 0)
                {
                    if (param.MixAspirateDirection == 1)
                        runThread.Add(new AxisPos(zAxisName(tipsAxisSet), param.LiquidLevelZ + param.MixAspirateDistance));
                    else if (param.MixAspirateDirection == 2)
                        runThread.Add(new AxisPos(zAxisName(tipsAxisSet), param.BottomZ - param.MixAspirateDistance));

                    if (param.MixDispenseDirection == 1)
                        runThread.Add(new AxisPos(zAxisName(tipsAxisSet), param.LiquidLevelZ + param.MixDispenseDistance));
                    else if (param.MixDispenseDirection == 2)
                        runThread.Add(new AxisPos(zAxisName(tipsAxisSet), param.BottomZ - param.MixDispenseDistance));
                }
                // max is the largest volume the pipette could hold after the main aspirate. For
                // example, AspirateVolume 100 with leading air 10 and trailing air 5 gives 115.
                // Air gaps and extra or excess volume never add up together, because of the check
                // above.
                float max = param.AspirateVolume;
                if (param.OpenLeadingAir) max += param.LeadingAirVolume;
                if (param.OpenTrailingAir) max += param.TrailingAirVolume;
                if (param.OpenExtraVolume) max += param.ExtraVolume;
                if (param.OpenExcessVolume) max += param.ExcessVolume;
                runThread.Add(new AxisPos(pipetteAxisName(tipsAxisSet), max));
                // The touch-off target is checked on X or Y, even though the variable name says Z.
                // Direction 1 is +X, 2 is -X, 3 is +Y and 4 is -Y; any other value adds no target
                // and later makes no sideways move.
                if (param.OpenAfterLiquidIdle)
                {
                    float tempMixZ = 0;
                    switch (param.AfterLiquidDirection)
                    {
                        case 1:
                            tempMixZ = param.ArmX + param.AfterLiquidDistance;
                            runThread.Add(new AxisPos(xAxisName(tipsAxisSet), tempMixZ));
                            break;
                        case 2:
                            tempMixZ = param.ArmX - param.AfterLiquidDistance;
                            runThread.Add(new AxisPos(xAxisName(tipsAxisSet), tempMixZ));
                            break;
                        case 3:
                            tempMixZ = param.ArmY + param.AfterLiquidDistance;
                            runThread.Add(new AxisPos(yAxisName(tipsAxisSet), tempMixZ));
                            break;
                        case 4:
                            tempMixZ = param.ArmY - param.AfterLiquidDistance;
                            runThread.Add(new AxisPos(yAxisName(tipsAxisSet), tempMixZ));
                            break;
                    }
                }
                // This is the volume held after leading air plus one mix aspirate.
                runThread.Add(new AxisPos(pipetteAxisName(tipsAxisSet), param.OpenLeadingAir ? (param.LeadingAirVolume + param.MixVolume) : param.MixVolume));
                // On failure, CheckAxisPosIsInRange writes the alarm into result through the out
                // parameter, and that result is returned.
                if (!CheckAxisPosIsInRange(runThread, result, out result)) return result;
                //判断Tips是否装载
                bResult = _tipsComp.CheckTipMound(pipetteAxisName(tipsAxisSet), true, ref isSuccess);
                if (!bResult || !isSuccess)
                {
                    result.AlarmInfo = TipsIsNotMount;
                    return result;
                }
                // Interrupt detection starts only after all the checks, so every return before
                // this point leaves task null. From here on, the finally block is what stops the
                // task.
                task = Task.Factory.StartNew(() => InterruptDetec(cancelTokenSource), cancelTokenSource.Token);
                SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                var curZPosition = _axesComp.Axes.First((p) => p.AxisName == zAxisName(tipsAxisSet)).AxisPosition;
                // Z is raised only when it is deeper than the start height by more than 0.01. A
                // tip at or above the start height is left where it is. The fixed 100 sits in the
                // argument slot where later moves pass their Z speed.
                if (curZPosition > param.StartTipUpDownZ && Math.Abs(curZPosition - param.StartTipUpDownZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                    bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.StartTipUpDownZ, 100, true, 60);
                    if (!bResult)
                    {
                        result.AlarmInfo = MoveAxisZFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Z1 is driven to 0 only when it is positive beyond the 0.01 tolerance. Negative
                // positions are left alone.
                var curIndexZPosition = _axesComp.Axes.First((p) => p.AxisName == z1AxisName(tipsAxisSet)).AxisPosition;
                if (curIndexZPosition > 0 && Math.Abs(curIndexZPosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { z1AxisName(tipsAxisSet) }, true);
                    bResult = _axesComp.AbsMov(z1AxisName(tipsAxisSet), 0, 100, true, 60);
                    if (!bResult)
                    {
                        result.AlarmInfo = MoveAxisZ1Failed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                //先移动臂到吸液位置 
                SetCurrentMoveAxisNames(new string[] { xAxisName(tipsAxisSet), yAxisName(tipsAxisSet) }, true);
                // XY moves only after Z and Z1 have been raised, so the tip travels at the start
                // height.
                bResult = _axesComp.AbsMov(xAxisName(tipsAxisSet), yAxisName(tipsAxisSet), param.ArmX, param.ArmY, 100, true);
                if (!bResult)
                {
                    result.AlarmInfo = MoveAxisXYFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // The pipette speed is set here so that the leading air is drawn at the aspirate
                // speed.
                bResult = _tipsComp.SetSpeed(pipetteAxisName(tipsAxisSet), param.AspirateSpeed, param.AspirateAcceleration, param.AspirateDeceleration);
                if (!bResult)
                {
                    result.AlarmInfo = SetAspirateSpeedFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // Leading air is drawn while the tip is still above the liquid, and is followed by
                // its wait time.
                if (param.OpenLeadingAir && param.LeadingAirVolume > 0)
                {
                    bResult = _tipsComp.Aspirate(ref LiquidErrorInfo, pipetteAxisName(tipsAxisSet), param.LeadingAirVolume, false, true);
                    if (!bResult)
                    {
                        result.AlarmInfo = Liquid2SeparationAirFailed;
                        return result;
                    }
                    Thread.Sleep(param.LeadingAirWaitTime);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // At this point the arm has already moved and any leading air has already been
                // drawn.
                if (param.InvalidDirection)
                {
                    result.AlarmInfo = AspirateDirectionError;
                    return result;
                }
                // The same condition that decided above whether the mix heights were
                // range-checked.
                bool openMix = param.OpenMix && param.MixVolume > 0 && param.MixIndex > 0;
                SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                // When mixing, the first descent goes to the first mix aspirate height; otherwise
                // it goes straight to AspirateZ. With a direction other than 1 or 2 and no mixing,
                // no move happens here, bResult keeps its earlier value, and the descent to
                // AspirateZ below does the work.
                if (param.MixAspirateDirection == 1) bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), openMix ? (param.LiquidLevelZ + param.MixAspirateDistance) : param.AspirateZ, (int)param.ZDownSpeed, true, 60);
                else if (param.MixAspirateDirection == 2) bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), openMix ? (param.BottomZ - param.MixAspirateDistance) : param.AspirateZ, (int)param.ZDownSpeed, true, 60);
                else
                {
                    if (openMix)
                    {
                        result.AlarmInfo = AspirateDirectionError;
                        return result;
                    }
                }
                if (!bResult)
                {
                    result.AlarmInfo = MoveAxisAspiratePosition;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // lastSpeed starts at 0, so the first mix cycle sets the pipette speed unless the
                // mix speed is itself 0.
                float lastSpeed = 0;
                if (openMix)
                {
                    // Each cycle aspirates and then dispenses MixVolume, so the net volume in the
                    // tip is unchanged after the loop.
                    for (int i = 0; i < param.MixIndex; i++)
                    {
                        // The tip goes back to the aspirate height only from the second cycle on,
                        // because the first descent already put it there. It also moves only when
                        // the aspirate and dispense positions differ and the distance is non-zero.
                        if (param.MixAspirateDistance != 0 && (param.MixAspirateDirection != param.MixDispenseDirection || param.MixAspirateDistance != param.MixDispenseDistance) && i != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                            if (param.MixAspirateDirection == 1) bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.LiquidLevelZ + param.MixAspirateDistance, (int)param.ZDownSpeed, true, 60);
                            else if (param.MixAspirateDirection == 2) bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.BottomZ - param.MixAspirateDistance, (int)param.ZDownSpeed, true, 60);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveAxisAspiratePosition;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // SetSpeed is skipped when the speed has not changed. Different mix speeds
                        // cost two calls per cycle; equal speeds cost one call in total.
                        if (lastSpeed != param.MixAspirateSpeed)
                        {
                            bResult = _tipsComp.SetSpeed(pipetteAxisName(tipsAxisSet), param.MixAspirateSpeed, param.AspirateAcceleration, param.AspirateDeceleration);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveAxisLiquidPositionFailed;
                                return result;
                            }
                            lastSpeed = param.MixAspirateSpeed;
                        }
                        bResult = _tipsComp.Aspirate(ref LiquidErrorInfo, pipetteAxisName(tipsAxisSet), param.MixVolume, false, true);
                        if (!bResult)
                        {
                            result.AlarmInfo = Liquid1AspirateFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // The tip moves to the dispense height only when that position differs
                        // from the aspirate position and the distance is non-zero.
                        if (param.MixDispenseDistance != 0 && (param.MixAspirateDirection != param.MixDispenseDirection || param.MixAspirateDistance != param.MixDispenseDistance))
                        {
                            SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                            if (param.MixDispenseDirection == 1) bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.LiquidLevelZ + param.MixDispenseDistance, (int)param.ZDownSpeed, true, 60);
                            else if (param.MixDispenseDirection == 2) bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.BottomZ - param.MixDispenseDistance, (int)param.ZDownSpeed, true, 60);
                            if (!bResult)
                            {
                                result.AlarmInfo = BackDispensePositionFialed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (lastSpeed != param.MixDispenseSpeed)
                        {
                            bResult = _tipsComp.SetSpeed(pipetteAxisName(tipsAxisSet), param.MixDispenseSpeed, param.AspirateAcceleration, param.AspirateDeceleration);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveAxisLiquidPositionFailed;
                                return result;
                            }
                            lastSpeed = param.MixDispenseSpeed;
                        }
                        // Returns the mixed volume to the source.
                        bResult = _tipsComp.Dispense(ref LiquidErrorInfo, pipetteAxisName(tipsAxisSet), param.MixVolume, 0, false);
                        if (!bResult)
                        {
                            result.AlarmInfo = Liquid1DispenseFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // Restores AspirateSpeed, because the last mix SetSpeed left the pipette at a
                    // mix speed.
                    bResult = _tipsComp.SetSpeed(pipetteAxisName(tipsAxisSet), param.AspirateSpeed, param.AspirateAcceleration, param.AspirateDeceleration);
                    if (!bResult)
                    {
                        result.AlarmInfo = SetAspirateSpeedFailed;
                        return result;
                    }
                }
                SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                // Whether or not mixing ran, the tip ends at AspirateZ before the main draw.
                bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.AspirateZ, (int)param.ZDownSpeed, true, 60);
                if (!bResult)
                {
                    result.AlarmInfo = MoveAxisAspiratePosition;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // Waits at depth before aspirating.
                Thread.Sleep(param.AspirateWaitTime);
                // Leading and trailing air are drawn separately, so only extra, excess and the
                // main volume are summed here. For example, 100 + 5 extra + 8 excess gives 113. A
                // total of 0 skips the aspirate.
                float totalVolume = 0;
                if (param.OpenExtraVolume) totalVolume += param.ExtraVolume;
                if (param.OpenExcessVolume) totalVolume += param.ExcessVolume;
                totalVolume += param.AspirateVolume;
                if (totalVolume != 0)
                {
                    bResult = _tipsComp.Aspirate(ref LiquidErrorInfo, pipetteAxisName(tipsAxisSet), totalVolume, false, true);
                    if (!bResult)
                    {
                        result.AlarmInfo = LiquidOffSet2AspirateFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Waits after the draw, before any lift.
                Thread.Sleep(param.AfterAspirateWaitTime);
                // Excess volume is drawn and then returned to the source after lifting by
                // AfterLiquidZ. Its speed uses AfterLiquidSpeed, which was checked to be
                // positive above.
                if (param.OpenExcessVolume && param.ExcessVolume != 0)
                {
                    // Lifts to AspirateZ minus AfterLiquidZ, for example 80 - 3 = 77, and then
                    // dispenses the excess volume back into the source.
                    SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                    bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.AspirateZ - param.AfterLiquidZ, (int)param.AfterLiquidSpeed, true, 60);
                    if (!bResult)
                    {
                        result.AlarmInfo = BackInitMixPositionFialed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    bResult = _tipsComp.Dispense(ref LiquidErrorInfo, pipetteAxisName(tipsAxisSet), param.ExcessVolume, 0, false);
                    if (!bResult)
                    {
                        result.AlarmInfo = Dispense2FialedThenQuit;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // The touch-off lifts to the same height as the excess step, so if that step ran,
                // the move ends where the tip already is. It then moves sideways by
                // AfterLiquidDistance, waits, and moves back by the same amount, so XY returns to
                // ArmX/ArmY.
                if (param.OpenAfterLiquidIdle)
                {
                    SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                    bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.AspirateZ - param.AfterLiquidZ, (int)param.AfterLiquidSpeed, true, 60);
                    if (!bResult)
                    {
                        result.AlarmInfo = BackInitMixPositionFialed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    switch (param.AfterLiquidDirection)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { xAxisName(tipsAxisSet) }, true);
                            bResult = _axesComp.RelMov(xAxisName(tipsAxisSet), param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveX1PositionFailed;
                                return result;
                            }
                            // Pauses at the side position before returning.
                            Thread.Sleep(param.AfterLiquidWaitTime);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { xAxisName(tipsAxisSet) }, true);
                            bResult = _axesComp.RelMov(xAxisName(tipsAxisSet), -param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveX2PositionFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { xAxisName(tipsAxisSet) }, true);
                            // Direction 2 is the mirror of 1: -X out, then +X back.
                            bResult = _axesComp.RelMov(xAxisName(tipsAxisSet), -param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveX1PositionFailed;
                                return result;
                            }
                            Thread.Sleep(param.AfterLiquidWaitTime);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { xAxisName(tipsAxisSet) }, true);
                            bResult = _axesComp.RelMov(xAxisName(tipsAxisSet), param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveX2PositionFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { yAxisName(tipsAxisSet) }, true);
                            // Directions 3 and 4 repeat the pattern on the Y axis: +Y then -Y, and
                            // -Y then +Y.
                            bResult = _axesComp.RelMov(yAxisName(tipsAxisSet), param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveY1PositionFailed;
                                return result;
                            }
                            Thread.Sleep(param.AfterLiquidWaitTime);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { yAxisName(tipsAxisSet) }, true);
                            bResult = _axesComp.RelMov(yAxisName(tipsAxisSet), -param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveY2PositionFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { yAxisName(tipsAxisSet) }, true);
                            bResult = _axesComp.RelMov(yAxisName(tipsAxisSet), -param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveY1PositionFailed;
                                return result;
                            }
                            Thread.Sleep(param.AfterLiquidWaitTime);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { yAxisName(tipsAxisSet) }, true);
                            bResult = _axesComp.RelMov(yAxisName(tipsAxisSet), param.AfterLiquidDistance, (int)param.AfterLiquidSpeed, true);
                            if (!bResult)
                            {
                                result.AlarmInfo = MoveY2PositionFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }
                SetCurrentMoveAxisNames(new string[] { zAxisName(tipsAxisSet) }, true);
                // Retracts to the start height at ZUpSpeed, which the checks above proved
                // positive.
                bResult = _axesComp.AbsMov(zAxisName(tipsAxisSet), param.StartTipUpDownZ, (int)param.ZUpSpeed, true, 60);
                if (!bResult)
                {
                    result.AlarmInfo = MoveAxisZFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // Trailing air is drawn after the tip has left the liquid, and is followed by its
                // wait time.
                if (param.OpenTrailingAir && param.TrailingAirVolume > 0)
                {
                    bResult = _tipsComp.Aspirate(ref LiquidErrorInfo, pipetteAxisName(tipsAxisSet), param.TrailingAirVolume, false, true);
                    if (!bResult)
                    {
                        result.AlarmInfo = Liquid1TipIdleAsipirateErrorAndQuit;
                        return result;
                    }
                    Thread.Sleep(param.TrailingAirWaitTime);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // This is the only place Result can become Success. Every earlier failure has
                // already returned.
                result.Result = bResult ? ResultType.Success : ResultType.Fail;
                if (bResult) result.AlarmCode = AlarmCodeType.ALARM_CODE_OK;
            }
            catch (Exception ex)
            {
                // An exception from any step is reported as text in AlarmInfo, and Result stays
                // Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every path after the checks began. When the call returned before the
                // interrupt task started, StopWait still gets the token source but task is null,
                // so there is nothing to wait for.
                StopWait(cancelTokenSource);
                try
                {
                    // Waiting for the task makes sure interrupt detection has ended before the
                    // call returns. Any exception from the wait is discarded, so it cannot replace
                    // the result being returned.
                    if (task != null)
                        task.Wait();
                }
                catch (Exception) { }

                // Logs the final result on every path, including early returns.
                Console.WriteLine(string.Format("驱动AspirateResult {0}", result.ToString()));
                #endregion
            }
            // Reached only when the try block finishes without returning, after the sequence has
            // run to its end.
            return result;
        }
    }
}
