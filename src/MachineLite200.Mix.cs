/*
 * Runs a mixing routine on one pipetting arm. It checks machine state and parameters, range-checks
 * every target, and confirms the tip ring is down. It then starts a background tip check, parks Z
 * and R, and centres X/Y over the mix position. Next it can aspirate a dead volume and repeats
 * aspirate/dispense cycles, either at one spot or at points offset around a circle, before lifting
 * Z back to MixPos.Z. After every motion or pump step it stops on failure or on an interrupt; the
 * finally block cancels and waits for the background task and logs the outcome.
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
    public partial class MachineLite200 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParam param)
        {
            SetLanguage();
            // Result starts as Fail, so every early return below reports failure; only the path at
            // the end sets Success.
            HxResult result = new HxResult { Information = nameof(Mix) + param.ToString(), Result = ResultType.Fail };
            // Holds the outcome of the latest hardware step and is reused for every move, SetTH,
            // Aspirate and Dispense call.
            bool checkRingResult = false;
            bool isDown = false;
            // Tracks the last threshold sent to the P axis so SetTH is only called on a change. It
            // starts at 0, so the first SetTH is skipped when the requested threshold is also 0.
            float currentTH = 0f;
            AlarmCodeType alarmCode = AlarmCodeType.NoAlarm;
            // Stays null until the tip-ring check passes; the finally block only waits for it when
            // it was started.
            Task takeRingTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The interrupt flag is cleared on each call, so CheckAndResponseInterruptSignal only
            // reacts to interrupts raised after this point.
            currentInterruptCammand = InterruptCammand.None;
            // Logs the incoming parameters as JSON; the finally block logs the resulting HxResult
            // under the same prefix.
            SaveOprationExcutLog(Language.CommonInfo_Manager.Mix + JsonConvert.SerializeObject(param));
            try
            {
                #region 参数检查
                AxisSet arm;
                // The state checks run in order: connection, initialisation, homing, then
                // emergency stop. The first one that fails decides the alarm text.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = CommonInfo_Manager.MachineNoInitialize;
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = CommonInfo_Manager.MachineNoHome;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = CommonInfo_Manager.MachineInEMGStop;
                    return result;
                }

                // Maps the caller's arm id to a 1-based index. An id missing from ArmIds makes
                // FindIndex return -1, which gives 0 here.
                var armId = ArmIds.FindIndex(x => x == param.ArmId) + 1;
                arm = _axesComp.GetAxisSet(armId);
                if (arm == null || armId > ArmNum)
                {
                    result.AlarmInfo = CommonInfo_Manager.MachineAxisNoExist;
                    return result;
                }
                // Clears stale error info on the arm and tip axes before any move, so errors
                // reported later come from this run.
                _axesComp.ResetAxisErrorInfo(armId);
                _axesComp.ResetTipAxisErrorInfo(5);
                // MixPos.Z must not exceed WashTipZPos. For example, MixPos.Z 120 with WashTipZPos
                // 100 is rejected.
                if (param.MixPos.Z > param.WashTipZPos)
                {
                    result.AlarmInfo = CommonInfo_Manager.MixManager_SafeHeightLowerThanAspirateOrDispenseHeight;
                    return result;
                }

                // A zero or negative mix count or volume is rejected before any motion.
                if (param.MixTime <= 0 || param.MixLiquidVolume<=0)
                {
                    result.AlarmInfo = CommonInfo_Manager.MixManager_MixTimeOrLiquidVolumeIncorrect;
                    return result;
                }

                // A MixLiquidInterval of 0 turns this limit off. Otherwise the per-cycle volume
                // may not exceed it: volume 50 with interval 40 fails, volume 40 with interval 40
                // passes.
                if (param.MixLiquidVolume > 0 && param.MixTime > 0 && param.MixLiquidInterval != 0 && param.MixLiquidVolume > param.MixLiquidInterval)
                {
                    result.AlarmInfo = string.Format(Language.CommonInfo_Manager.MixManager_MixLiquidVolumeLowerThanInterval, param.MixLiquidVolume, param.MixLiquidInterval);
                    return result;
                }

                // Collects every X/Y/Z target the run can reach, so an out-of-range value fails
                // before anything moves. Per-point circle heights are not added here.
                List<AxisPos> axisPosList = new List<AxisPos>();
                List<AxisPos> tipPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(arm.X, param.MixPos.X));
                axisPosList.Add(new AxisPos(arm.Y, param.MixPos.Y));
                axisPosList.Add(new AxisPos(arm.Z, param.MixPos.Z));
                // WashTipZPos is range-checked as a Z target because the flag-2 heights are
                // measured down from it.
                axisPosList.Add(new AxisPos(arm.Z, param.WashTipZPos));

                // The P axis must hold one mix volume plus the dead volume at once. For example,
                // 100 plus 10 is checked as a tip position of 110.
                tipPosList.Add(new AxisPos(arm.Axis_P, param.MixLiquidVolume + param.TipDeadVolume));
                if (param.MixLiquidVolume > 0 && param.MixTime > 0)
                {
                    // Flag 1 measures the start height up from MixLiquidZPos and flag 2 measures
                    // it down from WashTipZPos. Any other flag adds no target here and is rejected
                    // later in the single-position loop.
                    if (param.MixStartAspPosFlag == 1)
                        axisPosList.Add(new AxisPos(arm.Z, param.MixLiquidZPos + param.MixStartAspHeight));
                    else if (param.MixStartAspPosFlag == 2)
                        axisPosList.Add(new AxisPos(arm.Z, param.WashTipZPos - param.MixStartAspHeight));

                    if (param.MixEndDspPosFlag == 1)
                        axisPosList.Add(new AxisPos(arm.Z, param.MixLiquidZPos + param.MixEndDspHeight));
                    else if (param.MixEndDspPosFlag == 2)
                        axisPosList.Add(new AxisPos(arm.Z, param.WashTipZPos - param.MixEndDspHeight));
                }

                // When a range check fails, it hands back its own result through the out
                // parameter, and that result is returned unchanged.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result))
                    return result;                
                if (!CheckTipPosIsInRange(tipPosList, result, out result))
                    return result;

                // Both the call itself and the isDown flag it fills must be true; a ring that is
                // present but not down is also rejected.
                checkRingResult = _tipsComp.CheckTipMound(arm.Axis_P, true, ref isDown);
                if (!checkRingResult || !isDown)
                {
                    result.AlarmInfo = CommonInfo_Manager.MachineTipRingNoOrNotDown;
                    return result;
                }

                // Starts the tip-into-ring check alongside the motion. The finally block cancels
                // this token and then blocks on Wait until the task ends, so Mix never returns
                // while the task runs.
                takeRingTask = Task.Factory.StartNew(_tipsComp.CheckTipAndWaitIntoRing, cts.Token);

                SetCurrentMoveAxisNames(new string[] { arm.Z }, true);

                // First throws if no axis carries arm.Z's name, and the catch block reports that.
                // Z moves only when it is above MixPos.Z by more than 0.01: at 120.5 against 100
                // it moves, at 100.005 it stays.
                var zpos = _axesComp.Axes.First(x => x.Name == arm.Z).GetCurrentPos();
                if (zpos > param.MixPos.Z && Math.Abs(zpos - param.MixPos.Z) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { arm.Z }, true);
                    // This argument pattern (speed 100, true, 60) is used for every single-axis Z
                    // move in this method.
                    checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.MixPos.Z, 100, true, 60);
                    if (!checkRingResult)
                    {
                        result.AlarmInfo = CommonInfo_Manager.AxisMoveFailed;
                        return result;
                    }

                    // After each completed step, an interrupt ends the run with the result that
                    // CheckAndResponseInterruptSignal returns.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                var rpos = _axesComp.Axes.First(x => x.Name == arm.Axis_R).GetCurrentPos();

                // R is driven to 0 only from a positive position beyond 0.01. For example, 5 moves
                // to 0, while -3 or 0.005 is left alone.
                if (rpos > 0 && Math.Abs(rpos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { arm.Axis_R }, true);
                    checkRingResult = _axesComp.MoveToPosValue(arm.Axis_R, 0, 100, true, 60);
                    if (!checkRingResult)
                    {
                        result.AlarmInfo = CommonInfo_Manager.Mix_MoveToOriginFailed;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // X and Y move together to the mix centre; the circle offsets used later are taken
                // from this point.
                SetCurrentMoveAxisNames(new string[] { arm.X, arm.Y }, true);
                checkRingResult = _axesComp.MoveToPosValue(arm.X, arm.Y, param.MixPos.X, param.MixPos.Y, 100, true);
                if (!checkRingResult)
                {
                    result.AlarmInfo = CommonInfo_Manager.Mix_MoveToMixPosFailed;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The dead volume is drawn first, using the aspirate threshold. With MixLiquidTH 0
                // and currentTH still 0, SetTH is skipped.
                if (param.TipDeadVolume > 0)
                {
                    if (currentTH != param.MixLiquidTH)
                    {
                        checkRingResult = _tipsComp.SetTH(arm.Axis_P, param.MixLiquidTH, 0, 0);
                        if (!checkRingResult)
                        {
                            result.AlarmInfo = CommonInfo_Manager.Mix_SetTHFailed;
                            return result;
                        }
                        currentTH = param.MixLiquidTH;
                    }
                    SetCurrentMoveAxisNames(new string[] { arm.Axis_P }, true);
                    // This Aspirate passes true as its last argument, while the mixing aspirates
                    // below pass false.
                    checkRingResult = _tipsComp.Aspirate(ref alarmCode, arm.Axis_P, param.TipDeadVolume, false, true);
                    if (!checkRingResult)
                    {
                        result.AlarmInfo = CommonInfo_Manager.Mix_DeadTipAspriateFailed;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Wash mixing is refused here, after the dead volume has already been drawn, so
                // the tip may still hold that volume when this returns.
                if (param.MixIsWash)
                {
                    result.AlarmInfo = CommonInfo_Manager.MachineModelNotSupport;
                    return result;
                }

                if (param.MixLiquidVolume > 0 && param.MixTime > 0)
                {
                    if (param.IsOuterWall)
                    {
                        // Each circle point runs MixTime cycles, so 4 points with MixTime 3 give
                        // 12 aspirate/dispense pairs. Every per-point array must have at least
                        // CirclePointNum entries, or indexing throws into the catch block.
                        for (int i = 0; i < param.MixPos.CirclePointNum; i++)
                        {
                            for (int j = 0; j < param.MixTime; j++)
                            {
                                SetCurrentMoveAxisNames(new string[] { arm.X, arm.Y }, true);
                                // The aspirate offset is half of CircleR scaled by a percentage.
                                // For example, with CircleR 8 and CirclePointSet[i] 50, the move
                                // goes to X + 8/2*50*0.01 = X + 2, and Y uses CircleHeight[i] the
                                // same way. These moves run at speed 30.
                                checkRingResult = _axesComp.MoveToPosValue(arm.X, arm.Y, param.MixPos.X + param.MixPos.CircleR / 2 * param.MixPos.CirclePointSet[i] * 0.01F, param.MixPos.Y + param.MixPos.CircleR / 2 * param.MixPos.CircleHeight[i] * 0.01F, 30, true);
                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_MoveToCirclePosFailed;
                                    result.Result = ResultType.Fail;
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                // Z goes to the start height on each point's first cycle (j == 0).
                                // After that it moves only if the start and end settings differ,
                                // because when they match the tip is already at that height after
                                // dispensing.
                                if (param.MixPos.StartAspPosFlag[i] != param.MixPos.EndDspPosFlag[i] || param.MixPos.StartAspHeight[i] != param.MixPos.EndDspHeight[i] || j == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { arm.Z }, true);
                                    if (param.MixPos.StartAspPosFlag[i] == 1)
                                        checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.MixLiquidZPos + param.MixPos.StartAspHeight[i], 100, true, 60);
                                    else if (param.MixPos.StartAspPosFlag[i] == 2)
                                        checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.WashTipZPos - param.MixPos.StartAspHeight[i], 100, true, 60);
                                    else
                                    {
                                        // A start flag other than 1 or 2 ends the run here with
                                        // the unsupported-model alarm.
                                        result.AlarmInfo = CommonInfo_Manager.MachineModelNotSupport;
                                        return result;
                                    }

                                    if (!checkRingResult)
                                    {
                                        result.AlarmInfo = CommonInfo_Manager.Mix_MoveToStartAspPosFailed;
                                        return result;
                                    }

                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }

                                // Each point can use its own aspirate threshold; SetTH is sent
                                // only when that threshold differs from the one last set.
                                if (currentTH != param.MixPos.MixLiquidTH[i])
                                {
                                    checkRingResult = _tipsComp.SetTH(arm.Axis_P, param.MixPos.MixLiquidTH[i], 0, 0);
                                    if (!checkRingResult)
                                    {
                                        result.AlarmInfo = CommonInfo_Manager.Mix_SetTHFailed;
                                        return result;
                                    }

                                    currentTH = param.MixPos.MixLiquidTH[i];
                                }

                                SetCurrentMoveAxisNames(new string[] { arm.Axis_P }, true);
                                // Each cycle aspirates exactly MixLiquidVolume on top of whatever
                                // the tip already holds.
                                checkRingResult = _tipsComp.Aspirate(ref alarmCode, arm.Axis_P, param.MixLiquidVolume, false, false);
                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_StartAspriateFaild;
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                // Z moves to the dispense height only when it differs from the
                                // aspirate height, in flag or in value.
                                if (param.MixPos.StartAspPosFlag[i] != param.MixPos.EndDspPosFlag[i] || param.MixPos.StartAspHeight[i] != param.MixPos.EndDspHeight[i])
                                {
                                    SetCurrentMoveAxisNames(new string[] { arm.Z }, true);

                                    if (param.MixPos.EndDspPosFlag[i] == 1)
                                        checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.MixLiquidZPos + param.MixPos.EndDspHeight[i], 100, true, 60);
                                    else if (param.MixPos.EndDspPosFlag[i] == 2)
                                        checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.WashTipZPos - param.MixPos.EndDspHeight[i], 100, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = CommonInfo_Manager.MachineModelNotSupport;
                                        return result;
                                    }

                                    if (!checkRingResult)
                                    {
                                        result.AlarmInfo = CommonInfo_Manager.Mix_MoveToEndDspPosFailed;
                                        return result;
                                    }

                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;

                                }
                                
                                SetCurrentMoveAxisNames(new string[] { arm.X, arm.Y }, true);
                                // The dispense offset uses its own percentage arrays, so the tip
                                // can dispense at a different spot on the circle than where it
                                // aspirated.
                                checkRingResult = _axesComp.MoveToPosValue(arm.X, arm.Y, param.MixPos.X + param.MixPos.CircleR / 2 * param.MixPos.DspCirclePointSet[i] * 0.01F, param.MixPos.Y + param.MixPos.CircleR / 2 * param.MixPos.DspCircleHeight[i] * 0.01F, 30, true);
                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_MoveToCirclePosFailed;
                                    result.Result = ResultType.Fail;
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                // The dispense threshold for this point replaces the aspirate
                                // threshold only when the two differ.
                                if (currentTH != param.MixPos.DspLiquidTH[i])
                                {
                                    checkRingResult = _tipsComp.SetTH(arm.Axis_P, param.MixPos.DspLiquidTH[i], 0, 0);
                                    if (!checkRingResult)
                                    {
                                        result.AlarmInfo = CommonInfo_Manager.Mix_SetTHFailed;
                                        return result;
                                    }

                                    currentTH = param.MixPos.DspLiquidTH[i];
                                }

                                SetCurrentMoveAxisNames(new string[] { arm.Axis_P }, true);
                                // In this branch every dispense is exactly MixLiquidVolume. The
                                // dead volume drawn earlier is not added, unlike the last cycle of
                                // the single-position branch.
                                checkRingResult = _tipsComp.Dispense(ref alarmCode, arm.Axis_P, param.MixLiquidVolume, 0, false);
                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_StartDispenseFailed;
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }

                        if (param.IsOuterWall)
                        {
                            // After all circle points, X/Y returns to the mix centre before the
                            // final Z move.
                            SetCurrentMoveAxisNames(new string[] { arm.X, arm.Y }, true);
                            checkRingResult = _axesComp.MoveToPosValue(arm.X, arm.Y, param.MixPos.X, param.MixPos.Y, 30, true);
                            if (!checkRingResult)
                            {
                                result.AlarmInfo = CommonInfo_Manager.Mix_MoveToCirclePosFailed;
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < param.MixTime; i++)
                        {
                            // The same height rule applies without circle points: on the first
                            // cycle, and whenever start and end differ, Z moves to the start
                            // height.
                            if (param.MixStartAspPosFlag != param.MixEndDspPosFlag || param.MixStartAspHeight != param.MixEndDspHeight || i == 0)
                            {
                                SetCurrentMoveAxisNames(new string[] { arm.Z }, true);
                                if (param.MixStartAspPosFlag == 1)
                                    checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.MixLiquidZPos + param.MixStartAspHeight, 100, true, 60);
                                else if (param.MixStartAspPosFlag == 2)
                                    checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.WashTipZPos - param.MixStartAspHeight, 100, true, 60);
                                else
                                {
                                    // A MixStartAspPosFlag other than 1 or 2 stops the run here,
                                    // after the arm is already over the mix position.
                                    result.AlarmInfo = CommonInfo_Manager.MachineModelNotSupport;
                                    return result;
                                }

                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_MoveToStartAspPosFailed;
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            // currentTH carries over from the dead-volume step, so SetTH is
                            // skipped when MixLiquidTH was already set there.
                            if (currentTH != param.MixLiquidTH)
                            {
                                checkRingResult = _tipsComp.SetTH(arm.Axis_P, param.MixLiquidTH, 0, 0);
                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_SetTHFailed;
                                    return result;
                                }

                                currentTH = param.MixLiquidTH;
                            }

                            SetCurrentMoveAxisNames(new string[] { arm.Axis_P }, true);
                            checkRingResult = _tipsComp.Aspirate(ref alarmCode, arm.Axis_P, param.MixLiquidVolume, false, false);
                            if (!checkRingResult)
                            {
                                result.AlarmInfo = CommonInfo_Manager.Mix_StartAspriateFaild;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            // When the start and end settings match, Z stays put and the dispense
                            // happens at the aspirate height.
                            if (param.MixStartAspPosFlag != param.MixEndDspPosFlag || param.MixStartAspHeight != param.MixEndDspHeight)
                            {
                                SetCurrentMoveAxisNames(new string[] { arm.Z }, true);

                                if (param.MixEndDspPosFlag == 1)
                                    checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.MixLiquidZPos + param.MixEndDspHeight, 100, true, 60);
                                else if (param.MixEndDspPosFlag == 2)
                                    checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.WashTipZPos - param.MixEndDspHeight, 100, true, 60);
                                else
                                {
                                    result.AlarmInfo = CommonInfo_Manager.MachineModelNotSupport;
                                    return result;
                                }

                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_MoveToEndDspPosFailed;
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            // Switching between MixLiquidTH and DspLiquidTH triggers a SetTH on
                            // each cycle when the two differ.
                            if (currentTH != param.DspLiquidTH)
                            {
                                checkRingResult = _tipsComp.SetTH(arm.Axis_P, param.DspLiquidTH, 0, 0);
                                if (!checkRingResult)
                                {
                                    result.AlarmInfo = CommonInfo_Manager.Mix_SetTHFailed;
                                    return result;
                                }

                                currentTH = param.DspLiquidTH;
                            }

                            SetCurrentMoveAxisNames(new string[] { arm.Axis_P }, true);
                            // Only the last cycle adds the dead volume. With MixTime 3, volume 100
                            // and dead volume 10, the tip draws 10 + 3×100 = 310 in total and
                            // dispenses 100 + 100 + 110 = 310.
                            checkRingResult = _tipsComp.Dispense(ref alarmCode, arm.Axis_P, i < param.MixTime - 1 ? param.MixLiquidVolume : param.MixLiquidVolume + param.TipDeadVolume, 0, false);
                            if (!checkRingResult)
                            {
                                result.AlarmInfo = CommonInfo_Manager.Mix_StartDispenseFailed;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }

                //回到初始安全位置。
                SetCurrentMoveAxisNames(new string[] { arm.Z }, true);
                // The final move puts Z back at MixPos.Z, whichever branch ran.
                checkRingResult = _axesComp.MoveToPosValue(arm.Z, param.MixPos.Z, 100, true, 60);
                if (!checkRingResult)
                {
                    result.AlarmInfo = CommonInfo_Manager.AxisMoveFailed;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // This is the only place Success and NoAlarm are set.
                result.Result = checkRingResult ? ResultType.Success : ResultType.Fail;
                if (checkRingResult)
                    result.AlarmCode = AlarmCodeType.NoAlarm;
                return result;
                #endregion 参数检查
            }
            catch (Exception ex)
            {
                // An exception keeps Result at Fail and puts the full exception text into
                // AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs for every exit, including early returns and exceptions: it cancels the
                // token, waits for the background task, and ignores whatever Wait throws.
                cts.Cancel();
                try
                {
                    if (takeRingTask != null)
                        takeRingTask.Wait();
                }
                catch (Exception)
                { }

                // Logs the final HxResult as JSON, so every outcome is recorded with the same
                // prefix as the parameter log.
                SaveOprationExcutLog(Language.CommonInfo_Manager.Mix + JsonConvert.SerializeObject(result));
            }
        }
    }
}
