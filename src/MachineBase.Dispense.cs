/*
 * Runs one dispense cycle for a single arm and returns an HxResult that starts as Fail and becomes
 * Success only if every step completes. It first rejects unsupported models, a disconnected,
 * uninitialized, unhomed or emergency-stopped machine, and bad parameters. It then gathers every
 * target position into one range check, so nothing moves until all targets are known to be in
 * range. Next it confirms a tip is mounted, starts FinishDisThreadFun on a background task, clears
 * the gripper, and runs the motion: position, descend, dispense, optional aspirate/dispense
 * cycles, optional retract wiggle, then lift. The finally block cancels and joins the background
 * task and logs the result on every exit path.
 */
using DriverLibrary;
using DriverManager;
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
        /// Every early return leaves Result as Fail and sets only AlarmInfo. Every motion step is
        /// followed by CheckAndResponseInterruptSignal, which can replace result and end the run
        /// between moves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Dispense(DispenseMParam param)
        {
            SetLanguage();

            // Result is Fail from the start, so each early return below only has to fill in
            // AlarmInfo.
            HxResult result = new HxResult();
            // Information holds the localized arm label plus the caller's armId, whatever the
            // outcome.
            result.Information = MachinePubResource.GetString("ArmIndex") + param.armId.ToString();
            result.Result = ResultType.Fail;

            bool stepOk = false;
            bool detected = false;
            AlarmCodeType alarmCode = default(AlarmCodeType);
            Task taskDis = null;
            // The token source is created before the try block so that finally can always cancel
            // it, even when the task was never started.
            CancellationTokenSource tokenSourceDis = new CancellationTokenSource();

            // Clears any interrupt request still stored on the instance before this run begins.
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info("Dispense param: " + JsonConvert.SerializeObject(param));

            try
            {
                // Only the four models listed here support Dispense; every other model fails here
                // before any hardware is checked.
                if (Model != ModelType.Choice && Model != ModelType.X1 && Model != ModelType.Lite_Choice && Model != ModelType.T200)
                {
                    result.AlarmInfo = MachinePubResource.GetString("UnSupportCmd");
                    return result;
                }

                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = MachinePubResource.GetString("Uninitialize");
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = MachinePubResource.GetString("Unhome");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = MachinePubResource.GetString("EStop");
                    return result;
                }

                // ArmIds holds arm ids, and armIndex is their 1-based position. For example,
                // ArmIds {7, 9} with armId 9 gives armIndex 2. An id that is not in the list gives
                // FindIndex −1, so armIndex becomes 0.
                int armIndex = ArmIds.FindIndex(m => m == param.armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);

                // The arm is rejected if no axis set exists for the index or if the index is above
                // the configured arm count.
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = MachinePubResource.GetString("ErrArmIdx");
                    return result;
                }

                float yAxisStartPos = 0f;
                float yAxisDistance = 0f;

                // Reads the commanded position of the tip axis, not a feedback position. If no
                // axis has that name, First throws, and the catch block turns the exception text
                // into AlarmInfo.
                float yAxisInitPos = base.GetPosition(_axesComp.Axes.First(m => m.Name.Equals(axisSet.AxisTip)), EnumPositionType.CmdPosition);

                // In Y-only mode the dispense target is the tip axis's current commanded position,
                // so the later Dispense call receives that value unchanged.
                if (HasMoveAxisYOnly(param))
                {
                    yAxisDistance = yAxisStartPos = yAxisInitPos;
                }
                else
                {
                    // yAxisStartPos starts at 0, so the dispense total is built only from the
                    // optional pre-travel and speed-up parts plus DispenseDistance.
                    if (NeedPreTravelCalc(param))
                        yAxisStartPos += PreTravel(param);

                    if (NeedSpeedUpCalc(param))
                        yAxisStartPos += PreSpeedup(param);

                    // Example: PreTravel 2, PreSpeedup 3 and DispenseDistance 46 give
                    // yAxisDistance 51.
                    yAxisDistance = yAxisStartPos + DispenseDistance(param);

                    // The computed total may exceed the current tip position by at most 1. With
                    // init 50, a total of 51 passes (51 − 50 = 1), but 52 fails, and the alarm
                    // shows both values.
                    if (yAxisDistance - yAxisInitPos > 1)
                    {
                        result.AlarmInfo = MachinePubResource.GetString("DisDirectionDisAbnormal") + string.Format("({0}, {1})", yAxisDistance, yAxisInitPos);
                        return result;
                    }
                }

                // Z goes to r_travel before and after the work and down to single_tip_travel for
                // dispensing. An r_travel larger than single_tip_travel is rejected.
                if (r_travel(param) > single_tip_travel(param))
                {
                    result.AlarmInfo = MachinePubResource.GetString("ErrTravel");
                    return result;
                }

                // All three MoveTip arguments must be strictly positive; 0 or a negative value
                // fails here.
                if (DisA(param) <= 0 || DisB(param) <= 0 || DisC(param) <= 0)
                {
                    result.AlarmInfo = string.Format("{0} {1}", MachinePubResource.GetString("VolumeInvalid"), MachinePubResource.GetString("VolumeInvalid2"));
                    return result;
                }
                // R_Tip_Speed is checked only when a retract move will use it, so it may be 0 when
                // there is no retract.
                if (DisSpeed(param) <= 0 || UpSpeed(param) <= 0 || (HasRetractTipDis(param) && R_Tip_Speed(param) <= 0))
                {
                    result.AlarmInfo = string.Format("{0} {1}", MachinePubResource.GetString("VolumeInvalid"), MachinePubResource.GetString("VolumeInvalid3"));
                    return result;

                }

                // Every position this run will command is collected here and checked in one call.
                // An out-of-range value in any later step therefore fails before any axis moves.
                List<AxisPos> lsAxisPosCheck = new List<AxisPos>();

                //检查分液
                lsAxisPosCheck.Add(new AxisPos(axisSet.AxisX, DispenseX(param)));
                lsAxisPosCheck.Add(new AxisPos(axisSet.AxisY, DispenseY(param)));

                //检查Travel
                lsAxisPosCheck.Add(new AxisPos(axisSet.AxisZ, single_tip_travel(param)));

                lsAxisPosCheck.Add(new AxisPos(axisSet.AxisZ, r_travel(param)));

                // SuckVolume is range-checked on the tip axis even when no aspirate cycle will
                // run.
                lsAxisPosCheck.Add(new AxisPos(axisSet.AxisTip, SuckVolume(param)));

                // These Z targets mirror the loop below. Type 1 is up_pos plus the distance, type
                // 2 is down_pos minus it. Any other type adds no check here, and the loop then
                // rejects it with UnSupportCmd.
                if (HasSuckTipAction(param) && SuckVolume(param) > 0 && SuckTimes(param) > 0)
                {
                    if (type_sc(param) == 1)
                        lsAxisPosCheck.Add(new AxisPos(axisSet.AxisZ, single_tip_up_pos(param) + sytd1_distance(param)));
                    else if (type_sc(param) == 2)
                        lsAxisPosCheck.Add(new AxisPos(axisSet.AxisZ, single_tip_down_pos(param) - sytd1_distance(param)));

                    if (type_sytd2(param) == 1) //排吸液气
                        lsAxisPosCheck.Add(new AxisPos(axisSet.AxisZ, single_tip_up_pos(param) + sytd2_distance(param)));
                    else if (type_sytd2(param) == 2)
                        lsAxisPosCheck.Add(new AxisPos(axisSet.AxisZ, single_tip_down_pos(param) - sytd2_distance(param)));
                }

                // On this branch step comes from the same sum as yAxisDistance above
                // (DispenseDistance plus the optional pre-travel and speed-up), so it range-checks
                // the tip travel that the dispense will use.
                if (!HasMoveAxisYOnly(param))
                {
                    float step = DispenseDistance(param);
                    if (NeedPreTravelCalc(param))
                        step += PreTravel(param);
                    if (NeedSpeedUpCalc(param))
                        step += PreSpeedup(param);
                    lsAxisPosCheck.Add(new AxisPos(axisSet.AxisTip, step));
                }

                // These are the far points of the later retract side move, which goes out by
                // R_Tip_Z_Dist from the dispense X or Y and comes back. Actions 1 and 2 use X plus
                // or minus the distance, 3 and 4 use Y. Any other action adds nothing and skips
                // the side move.
                if (HasRetractTipDis(param))
                {
                    float prePosition = 0f;
                    switch (R_Tip_Action(param))
                    {
                        case 1:
                            prePosition = DispenseX(param) + R_Tip_Z_Dist(param);
                            lsAxisPosCheck.Add(new AxisPos(axisSet.AxisX, prePosition));
                            break;
                        case 2:
                            prePosition = DispenseX(param) - R_Tip_Z_Dist(param);
                            lsAxisPosCheck.Add(new AxisPos(axisSet.AxisX, prePosition));
                            break;
                        case 3:
                            prePosition = DispenseY(param) + R_Tip_Z_Dist(param);
                            lsAxisPosCheck.Add(new AxisPos(axisSet.AxisY, prePosition));
                            break;
                        case 4:
                            prePosition = DispenseY(param) - R_Tip_Z_Dist(param);
                            lsAxisPosCheck.Add(new AxisPos(axisSet.AxisY, prePosition));
                            break;
                        default:
                            break;
                    }
                }

                // On failure CheckAxisPosIsInRange supplies the updated result through its out
                // parameter, and that result is returned as it is.
                if (!CheckAxisPosIsInRange(lsAxisPosCheck, result, out result))
                {
                    return result;
                }

                #region 获取吸头

                // The tip must be reported as mounted. Both a successful check and a positive
                // detection are required.
                stepOk = _tipsComp.CheckTipMound(axisSet.AxisTip, true, ref detected);

                if (!stepOk || !detected)
                {
                    result.AlarmInfo = MachinePubResource.GetString("ErrTip");
                    return result;
                }
                #endregion

                // The background task starts only after every check has passed. Returns before
                // this point leave taskDis null, so finally only cancels the token and does not
                // wait.
                taskDis = Task.Factory.StartNew(() => FinishDisThreadFun(param, tokenSourceDis.Token), tokenSourceDis.Token);

                SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);

                // Reads the commanded Z position to decide whether Z must first go to r_travel.
                float curZPos = base.GetPosition(_axesComp.Axes.First(m => m.Name.Equals(axisSet.AxisZ)), EnumPositionType.CmdPosition);

                // Z moves only when it is above r_travel by more than 0.01. Example: with r_travel
                // 10, a position of 30 moves to 10, while 5 or 10.005 stays where it is.
                if (curZPos > r_travel(param) && Math.Abs(curZPos - r_travel(param)) > 0.01d)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);
                    stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, r_travel(param), 100, true, 60);

                    if (!stepOk)
                    {
                        result.AlarmInfo = MachinePubResource.GetString("ErrMoveToUpFailed");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // On X1 and Choice the gripper is cleared first. Gripper Z goes to 0 if it is
                // positive. Then, when the dispense X is beyond RestoreDisA, the gripper is opened
                // if needed and the gripper X and gripper are moved to their restore positions.
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis gripperAXAxis = _grippersComp.Axes.First(m => m.Name.Equals(axisSet.GripperAxisA));

                    // Both positions are read once, before any gripper move. The later comparisons
                    // use these values even if a move runs in between.
                    float gripAcurPos = base.GetPosition(gripperAXAxis, EnumPositionType.CmdPosition);
                    float axisWcurPos = base.GetPosition(_axesComp.Axes.First(m => m.Name.Equals(axisSet.AxisGripperZ)), EnumPositionType.CmdPosition);

                    //如果有抓手就移动夹爪到0位
                    if (axisWcurPos > 0 && Math.Abs(axisWcurPos) > 0.01d)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisGripperZ }, true);
                        stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisGripperZ, 0f, 100, true, 60);

                        if (!stepOk)
                        {
                            result.AlarmInfo = MachinePubResource.GetString("ErrMovingToCoordinateWA");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    float gripXCurPos = base.GetPosition(_axesComp.Axes.First(m => m.Name.Equals(axisSet.AxisGripperX)), EnumPositionType.CmdPosition);
                    HXGripper hXgripper = (HXGripper)_grippersComp.GetAxes(axisSet.Gripper);

                    // RestoreDisA and GetRestoreDisA are separate calls. The first decides whether
                    // this block runs, and the second gives the gripper X target.
                    if (DispenseX(param) > RestoreDisA(hXgripper))
                    {
                        // When isGriped is false, the hand is checked for an object. If an object
                        // is detected and gripper axis B is more than 0.1 from 0, the gripper is
                        // moved to 0 before the gripper X moves.
                        if (!isGriped)
                        {
                            stepOk = _grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref detected, true);

                            // Both flags must be true. The non-short-circuit & has the same effect
                            // here because both operands are plain bools.
                            if (stepOk & detected)
                            {
                                HXAxis gripXAxis = _grippersComp.Axes.First(m => m.Name.Equals(axisSet.GripperAxisB));
                                float gripXBcurPos = base.GetPosition(gripXAxis, EnumPositionType.CmdPosition);

                                if (Math.Abs(gripXBcurPos) > 0.1d)
                                {
                                    //松开夹爪到0位
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisB }, true);
                                    stepOk = MoveOneGripperToTarget(_grippersComp, axisSet.Gripper, 0f, 100, 30f, 10);

                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = MachinePubResource.GetString("ErrOpenGripperFailed");
                                        return result;
                                    }

                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }

                        //移动Xa轴到目标位置
                        if (Math.Abs(gripXCurPos - GetRestoreDisA(hXgripper)) > 0.01d)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisGripperX }, true);
                            stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisGripperX, GetRestoreDisA(hXgripper), 100, true, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMovingToRestoreDisAToCurrent");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        //移动夹爪到目标位置
                        if (Math.Abs(gripAcurPos - GripperRestorePos(hXgripper)) > 0.1d)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisA }, true);
                            stepOk = MoveOneGripperToTarget(_grippersComp, axisSet.Gripper, GripperRestorePos(hXgripper), 100, 0f, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrClosedGripper");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    float gripAcurPos = base.GetPosition(_axesComp.Axes.First(m => m.Name.Equals(axisSet.AxisGripperZ)), EnumPositionType.CmdPosition);

                    if (gripAcurPos > 0 && Math.Abs(gripAcurPos) > 0.01d)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisGripperZ }, true);
                        stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisGripperZ, 0f, 100, true, 60);

                        if (!stepOk)
                        {
                            result.AlarmInfo = MachinePubResource.GetString("ErrMovingToCoordinateWA");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                // X and Y move together to the dispense point at speed 100. This happens only
                // after Z and the gripper are out of the way.
                SetCurrentMoveAxisNames(new string[] { axisSet.AxisX, axisSet.AxisY }, true);
                stepOk = MoveTwoAxisToTarget(_axesComp, axisSet.AxisX, axisSet.AxisY, DispenseX(param), DispenseY(param), 100, true);

                if (!stepOk)
                {
                    result.AlarmInfo = MachinePubResource.GetString("MoveXCharacterFailed");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);

                // The descent uses DisSpeed cast to int, which drops any fraction. For example,
                // 12.7 becomes 12.
                stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, single_tip_travel(param), (int)DisSpeed(param), true, 60);

                if (!stepOk)
                {
                    result.AlarmInfo = MachinePubResource.GetString("MoveUniversalFailed");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The tip is set up with DisA, DisB and DisC before the main dispense. The
                // aspirate loop changes this setup and sets it back afterwards.
                stepOk = _tipsComp.MoveTip(axisSet.AxisTip, DisA(param), DisB(param), DisC(param));

                if (!stepOk)
                {
                    result.AlarmInfo = MachinePubResource.GetString("MoveToolFailed");
                    return result;
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.AxisTip }, true);
                // The amount dispensed on the tip axis is yAxisDistance. In Y-only mode that is
                // the tip's starting position.
                stepOk = _tipsComp.Dispense(ref alarmCode, axisSet.AxisTip, yAxisDistance, 0f, false);

                if (!stepOk)
                {
                    result.AlarmInfo = MachinePubResource.GetString("ErrDistribution");
                    return result;
                }

                // Blocks this thread for DisDelay before the interrupt check and the next step.
                Thread.Sleep(DisDelay(param));

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Holds the first argument of the most recent MoveTip call inside the loop, so the
                // tip setup is re-sent only when it changes. It starts at 0, so the first cycle
                // sends nutationDisB unless that value is 0.
                float acurTipDisB = 0f;

                if (HasSuckTipAction(param) && SuckVolume(param) > 0 && SuckTimes(param) > 0)
                {
                    // Each cycle moves Z to the first position, aspirates SuckVolume, moves Z to
                    // the second position, and dispenses the same SuckVolume back.
                    for (int i = 0; i < SuckTimes(param); i++)
                    {
                        // The first Z move is skipped when sytd1_distance is 0. It is also skipped
                        // after the first cycle when both moves have the same type and distance,
                        // because Z is already there. Example: type 1 for both with 2.0 for both
                        // moves Z only in cycle 0.
                        if (sytd1_distance(param) != 0f && (!(type_sc(param) == type_sytd2(param) && sytd1_distance(param) == sytd2_distance(param)) || i == 0))
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);
                            if (type_sc(param) == 1)
                                stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, single_tip_up_pos(param) + sytd1_distance(param), (int)DisSpeed(param), true, 60);
                            else if (type_sc(param) == 2)
                                stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, single_tip_down_pos(param) - sytd1_distance(param), (int)DisSpeed(param), true, 60);
                            else
                            {
                                result.AlarmInfo = MachinePubResource.GetString("UnSupportCmd");
                                return result;
                            }

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMoveNutatingFailed");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Switches the tip to nutationDisB before aspirating, keeping DisB and
                        // DisC.
                        if (acurTipDisB != nutationDisB(param))
                        {
                            stepOk = _tipsComp.MoveTip(axisSet.AxisTip, nutationDisB(param), DisB(param), DisC(param));

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMoveTubeSupport");
                                return result;
                            }

                            acurTipDisB = nutationDisB(param);

                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisTip }, true);
                        // Aspirates SuckVolume on the tip axis. The alarm code from the driver
                        // goes into alarmCode, but the alarm text used here is fixed.
                        stepOk = _tipsComp.Aspirate(ref alarmCode, axisSet.AxisTip, SuckVolume(param), false, true);

                        if (!stepOk)
                        {
                            result.AlarmInfo = MachinePubResource.GetString("ErrSuck");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The second Z move is skipped when sytd2_distance is 0 or when it would
                        // target the same point as the first move.
                        if (sytd2_distance(param) != 0f && (type_sc(param) != type_sytd2(param) || sytd1_distance(param) != sytd2_distance(param)))
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);
                            if (type_sytd2(param) == 1)
                                stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, single_tip_up_pos(param) + sytd2_distance(param), (int)DisSpeed(param), true, 60);
                            else if (type_sytd2(param) == 2)
                                stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, single_tip_down_pos(param) - sytd2_distance(param), (int)DisSpeed(param), true, 60);
                            else
                            {
                                result.AlarmInfo = MachinePubResource.GetString("UnSupportCmd");
                                return result;
                            }

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("MoveUniversalFailed");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Switches the tip to DisBaseVolume before dispensing the aspirated volume
                        // back.
                        if (acurTipDisB != DisBaseVolume(param))
                        {
                            stepOk = _tipsComp.MoveTip(axisSet.AxisTip, DisBaseVolume(param), DisB(param), DisC(param));

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMoveTubeSupport");
                                return result;
                            }

                            acurTipDisB = DisBaseVolume(param);
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisTip }, true);
                        // Dispenses back exactly SuckVolume, the amount aspirated in this cycle.
                        stepOk = _tipsComp.Dispense(ref alarmCode, axisSet.AxisTip, SuckVolume(param), 0f, false);

                        if (!stepOk)
                        {
                            result.AlarmInfo = MachinePubResource.GetString("ErrDistribution");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Sets the tip back to DisA, DisB and DisC, because the loop left it at
                    // nutationDisB or DisBaseVolume.
                    stepOk = _tipsComp.MoveTip(axisSet.AxisTip, DisA(param), DisB(param), DisC(param));

                    if (!stepOk)
                    {
                        result.AlarmInfo = MachinePubResource.GetString("MoveToolFailed");
                        return result;
                    }
                }

                if (HasRetractTipDis(param))
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);
                    // Z moves to single_tip_travel minus R_Tip_Dis at R_Tip_Speed. This Z target
                    // was not in the range check above.
                    stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, single_tip_travel(param) - R_Tip_Dis(param), (int)R_Tip_Speed(param), true, 60);

                    if (!stepOk)
                    {
                        result.AlarmInfo = MachinePubResource.GetString("MoveAntiRejectionFailed");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Each retract action moves X or Y by R_Tip_Z_Dist relative to where it is,
                    // waits R_Tip_Delay, then moves back the same distance. X or Y therefore ends
                    // at the dispense point, and the far point is the one range-checked earlier.
                    switch (R_Tip_Action(param))
                    {
                        // Action 1 moves X by plus then minus the distance.
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisX }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisX, R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMoveUniversal");
                                return result;
                            }

                            Thread.Sleep(R_Tip_Delay(param));

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisX }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisX, -R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMobileOpening");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        // Action 2 moves X by minus then plus the distance.
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisX }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisX, -R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMoveUniversal");
                                return result;
                            }

                            Thread.Sleep(R_Tip_Delay(param));

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisX }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisX, R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMobileOpening");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        // Action 3 moves Y by plus then minus the distance.
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisY }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisY, R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMovingSyncYFailed");
                                return result;
                            }

                            Thread.Sleep(R_Tip_Delay(param));

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisY }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisY, -R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("MoveActionFailed");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        // Action 4 moves Y by minus then plus the distance.
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisY }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisY, -R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("ErrMovingSyncYFailed");
                                return result;
                            }

                            Thread.Sleep(R_Tip_Delay(param));

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisY }, true);
                            stepOk = MoveOneAxisSyncDistance(_axesComp, axisSet.AxisY, R_Tip_Z_Dist(param), (int)R_Tip_Speed(param), true);

                            if (!stepOk)
                            {
                                result.AlarmInfo = MachinePubResource.GetString("MoveActionFailed");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        // Any other action value still performs the Z retract above but moves no
                        // side axis.
                        default:
                            break;
                    }
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.AxisZ }, true);
                // Z rises back to r_travel at UpSpeed, which ends the motion sequence.
                stepOk = MoveOneAxisToTarget(_axesComp, axisSet.AxisZ, r_travel(param), (int)UpSpeed(param), true, 60);

                if (!stepOk)
                {
                    result.AlarmInfo = MachinePubResource.GetString("ErrMoveToUpFailed");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // stepOk is always true on this path, so the result is Success with no alarm code.
                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk) result.AlarmCode = AlarmCodeType.None;
                return result;
            }
            catch (Exception ex)
            {
                // An exception anywhere in the sequence leaves Result as Fail and puts the full
                // exception text into AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The background task is always signalled to stop and joined before the method
                // returns, so it never keeps running after Dispense ends.
                tokenSourceDis.Cancel();

                try
                {
                    if (taskDis != null)
                    {
                        // Wait can throw, for example an AggregateException when the task was
                        // cancelled before it started. Any such exception is discarded so it does
                        // not replace the result.
                        taskDis.Wait();
                    }
                }
                catch (Exception)
                {
                }

                // Logs the final result on every exit path, including early failures and
                // exceptions.
                LogHelper.Info("Dispense result: " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
