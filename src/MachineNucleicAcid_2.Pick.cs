/*
 * Runs the tip-loading sequence for this machine. Pick first validates machine state and the
 * requested positions. It then drives the tip axes, the gripper, the gripper Z axis and the X, Y
 * and Z axes of axis group 1 through a fixed order of moves, ending with the gripper closing on a
 * computed position and an object-in-hand check. Before the first move, a background task runs
 * RespondInterruptSignal with a cancellation token, and CheckAndResponseInterruptSignal after
 * every move decides whether to stop early. The approach path is one of four branches, chosen by
 * comparing the current and requested gripper Z positions with the gripper's DangerPosition. Only
 * a complete run sets Success and isGriped; on every exit the finally block cancels and waits for
 * the interrupt task and logs the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// 没有光学头的一种机台
    /// </summary>
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// 取枪头的方法
        /// </summary>
        /// <param name="param">取枪头的参数表</param>
        /// <returns>成功或报错</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Pick(GripTransportMParam param)
        {
            // SetLanguage is called before any log line or alarm text below is built.
            SetLanguage();

            // result starts as Fail with empty Information, and every early return hands it back
            // with only AlarmInfo filled in. Callers therefore see Fail unless execution reaches
            // the end of the sequence near the bottom of the try block.
            HxResult result = new HxResult() { Information = "", Result = ResultType.Fail };

            // ret holds the boolean outcome of each hardware call and is overwritten step by step;
            // a false value after any call ends the method with that step's alarm.
            bool ret = false;

            // Filled by both CheckObjectInHand calls; the call result and this flag must both be
            // true at the start and at the end for the method to continue or succeed.
            bool ret_hasGripped = false;

            // Stays null when validation fails before the responder task starts; the finally block
            // only waits on it when it is not null.
            Task respTask = null;

            // Cancelled in finally on every exit path, including returns that happen before the
            // task exists, so the token handed to RespondInterruptSignal is always signalled when
            // Pick leaves.
            CancellationTokenSource cts = new CancellationTokenSource();

            // currentInterruptCammand is a static member of MachineBase, so the value is shared by
            // all machine instances; it is cleared here, before the responder task starts, so this
            // call begins from None.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // The full parameter set is logged as JSON on entry; the finally block logs the result
            // the same way, so each call produces an entry/exit pair.
            Log(I18N.Translate(6468) + Functions.ToJSON(param));

            // A fixed 20-unit lift used only in the ZUpOffset == 0 step near the end, where Z is
            // raised to SafetyUpZPosition minus 20 when that target is still above 20;
            // SafetyUpZPosition 100 gives 80.
            float fingerMoveCounter = 20f;
            try
            {
                #region 检查机台状态是否可以执行动作
                // State checks run in the order connection, initialization, homing, emergency
                // stop; the first failing one sets the alarm, and all of them return before any
                // motion or the responder task starts.
                if (Connected == false)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }


                if (isInitialize == false)
                {
                    result.AlarmInfo = I18N.Translate(3476);
                    return result;
                }

                if (isHome == false)
                {
                    result.AlarmInfo = I18N.Translate(3475);
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = I18N.Translate(3474);
                    return result;
                }
                #endregion

                // Axis groups are found by id. Group 1 supplies the X, Y and Z axes, the gripper
                // name, the gripper axis names and the tip axis names used throughout. Group 2
                // must also exist, and a missing group in either lookup returns the same alarm.
                AxisSet axis_trans = _axesComp.axesGruoups.axesGroup.FirstOrDefault(x => x.id == 1);
                if (axis_trans == null)
                {
                    result.AlarmInfo = I18N.Translate(3473);
                    return result;
                }
                AxisSet axis_ptp = _axesComp.axesGruoups.axesGroup.FirstOrDefault(x => x.id == 2);
                if (axis_ptp == null)
                {
                    result.AlarmInfo = I18N.Translate(3473);
                    return result;
                }
                //最后重启的时候要检查Z轴当前位置是否在安全高度之上
                if (param.SafetyDownZPos > param.SafetyUpZPosition)
                {
                    // Reached only when SafetyDownZPos is strictly greater than SafetyUpZPosition;
                    // equal values pass. Later steps use both heights as separate Z targets,
                    // ending with a move to SafetyDownZPos.
                    result.AlarmInfo = I18N.Translate(3472);
                    return result;
                }
                // axisPoses is reused for two range checks. The first covers the gripper opening
                // and gripper Z; the second covers X, Y and both Z safety heights. The list is
                // cleared between the two checks.
                List<AxisPos> axisPoses = new List<AxisPos>();
                // The gripper found by the group 1 gripper name supplies MinSize, MaxSize,
                // MotorActiveHeight, DangerPosition, Direction, the safe X/Y window and
                // AvoidOffset, which drive most of the geometry below.
                HXGripper gripper = _grippersComp.GetGripperByName(axis_trans.GripperName);


                #region 检查当前位置+2倍的行程+卡爪位置是否在机台各轴配置的限位内
                //假设先要下压二倍行程再放枪头 检查当前位置是否合理
                float tempPosX = param.TipType < 3 ? gripper.MinSize - gripper.MotorActiveHeight - param.FingerPressOffset * 2 :
                    gripper.MaxSize - gripper.MotorActiveHeight - param.FingerPressOffset * 2;
                //假设先要下压二倍行程在放枪头 检查当前位置是否合理
                axisPoses.Add(new AxisPos(axis_trans.GripperAxisName, tempPosX));
                //需要Z走到指定的位置取枪头 判断指定的Z轴取枪是否在合理的位置
                if (gripper.HasAxisZ)
                    axisPoses.Add(new AxisPos(axis_trans.GripperZAxisName, param.ZInlet));
                // tempPosX is the clamping position: MinSize when TipType is below 3, otherwise
                // MaxSize, minus MotorActiveHeight and minus twice FingerPressOffset. With MinSize
                // 10, MotorActiveHeight 4 and FingerPressOffset 1 it is 4. The same value is the
                // target of the final clamping move, so it is range-checked here before anything
                // moves. ZInlet joins the check only when the gripper has a Z axis.
                if (!CheckGripperPosIsInRange(axisPoses, result, out result)) return result;
                #endregion

                #region 检查指定位置取枪头是否在机台各轴配置的限位内
                // The list now receives the unshifted TargetPos X and Y. Both Z safety heights
                // follow under the same Z axis name as two separate entries, so each height is
                // checked on its own.
                axisPoses.Clear();

                //检查TipsX和TipsY轴
                axisPoses.Add(new AxisPos(axis_trans.GetAxisX().name, param.TargetPos.X));
                axisPoses.Add(new AxisPos(axis_trans.GetAxisY().name, param.TargetPos.Y));


                axisPoses.Add(new AxisPos(axis_trans.GetAxisZ().name, param.SafetyUpZPosition));
                axisPoses.Add(new AxisPos(axis_trans.GetAxisZ().name, param.SafetyDownZPos));


                // The range check receives result and hands it back through out; on false, the
                // alarm it wrote is returned unchanged.
                if (!CheckAxisPosIsInRange(axisPoses, result, out result)) return result;
                #endregion


                // The responder task starts only after every validation above has passed. It
                // receives cts.Token, which finally cancels before waiting on the task, so every
                // later early return also goes through that cancel-and-wait.
                respTask = Task.Factory.StartNew(new Action(() => RespondInterruptSignal(cts.Token)), cts.Token);

                // loadFingerWaitTime is passed to the clamping MoveAbsolute in the argument slot
                // where the other gripper moves pass 100. A value of exactly 0 is refused here,
                // before any axis moves.
                if (param.loadFingerWaitTime == 0)
                {
                    result.AlarmInfo = I18N.Translate(3501) + I18N.Translate(6502);
                    return result;
                }

                //检查是否有枪头
                {
                    // This opening CheckObjectInHand call passes false as its second argument,
                    // while the final call passes true. The call must succeed and report
                    // ret_hasGripped as true, or the method stops with an alarm.
                    ret = _grippersComp.CheckObjectInHand(axis_trans.GripperName, false, out ret_hasGripped, true);
                    if (!ret || !ret_hasGripped)
                    {
                        result.AlarmInfo = I18N.Translate(3497);
                        return result;
                    }
                }

                //检查安装枪头的轴当前位置是否可以往下走
                {
                    // Each group 1 tip axis name is resolved through the tips component. If any
                    // resolved axis has an empty name, all tip Z axes of the group are sent to
                    // position 0 before going on.
                    var tips_trans_axes = axis_trans.TipsAxisNames.Select(n => _tipsComp.GetTipAxisByName(n)).ToList();

                    var idledAxises = tips_trans_axes.FindAll(n => n.name == "");

                    if (idledAxises.Count > 0)
                    {
                        // SetCurrentMoveTipNames records the tip axes about to move. Every motion
                        // call in this method is preceded by the matching SetCurrentMove... call
                        // for the axes it drives.
                        SetCurrentMoveTipNames(axis_trans.TipsZAxisNames, true);
                        // Enumerable.Repeat builds one 0 per tip Z axis name, so the target array
                        // length matches the name array; the last argument is 100.
                        ret = _tipsComp.MoveAbsZ(axis_trans.TipsZAxisNames, Enumerable.Repeat(0f, axis_trans.TipsZAxisNames.Length).ToArray(), 100);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3496);
                            return result;
                        }
                        // CheckAndResponseInterruptSignal follows every motion. A false return
                        // ends the method with the result that the check wrote.
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                //装载枪头之前先调整枪头的间距
                float[] disBetweenTips = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count() - 1).ToArray();

                // disBetweenTips requests a 9-unit gap between each neighbouring pair, so eight
                // tips give seven entries of 9. tips_diff is the current SeparationDistance array,
                // compared entry by entry. posZ is the first tip axis position, read once here and
                // reused by the branches below when deciding whether tip height must change.
                float[] tips_diff = _tipsComp.tips.SeparationDistance;
                float posZ = _tipsComp.GetTipAxisByName(axis_trans.TipsNames[0]).GetCurrentPos();

                bool needCange = false;

                // One mismatch is enough, and the loop breaks at the first one. Example: a current
                // gap of 9.05 stays within tolerance, while 9.2 sets needCange and triggers a
                // spacing move.
                for (int i = 0; i < disBetweenTips.Length; i++)
                {
                    if (Math.Abs(disBetweenTips[i] - tips_diff[i]) > 0.1)//避免枪头间距之间存在小的误差，导致要换算不必要的位置
                    {
                        needCange = true;

                        break;
                    }
                }
                if (needCange)
                {
                    SetCurrentMoveTipNames(axis_trans.TipsNames, true);
                    // The spacing move is called with the current first-tip position posZ, whereas
                    // the branch code later calls the same method with zSafePos.
                    ret = _tipsComp.SetDistancesBetweenTips(posZ, disBetweenTips, 100);
                    if (!ret)
                    {
                        result.AlarmInfo = I18N.Translate(3496);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }


                // griperAxis is the gripper Z axis. tryToPutTips compares its current position
                // with DangerPosition: with Direction 3 it is true below DangerPosition, otherwise
                // above it, so the test flips with the gripper direction.
                var griperAxis = _grippersComp.Axes.First(n => n.name == axis_trans.GripperZAxisName);

                //特别小心 要放枪头的时候 卡爪在不同的方向 移动是反着来的
                bool tryToPutTips = gripper.Direction == 3 ? griperAxis.GetCurrentPos() < gripper.DangerPosition :
                    griperAxis.GetCurrentPos() > gripper.DangerPosition;

                // reachZPosition applies the same Direction-dependent test to the requested
                // ZInlet. With Direction not 3 and DangerPosition 50: current 30 with ZInlet 60
                // selects the first branch, current 60 with ZInlet 30 the second, both above 50
                // the third, and both at or below 50 the last.
                bool reachZPosition = gripper.Direction == 3 ? param.ZInlet < gripper.DangerPosition :
                    param.ZInlet > gripper.DangerPosition;

                // First branch: gripper Z is currently on the safe side of DangerPosition, but the
                // requested ZInlet is past it.
                if (!tryToPutTips && reachZPosition)
                {
                    // These lookups use First, which throws when no axis has the name; the catch
                    // block turns that exception into the alarm text.
                    var tipZAxis = _tipsComp.Axes.First(x => x.name == axis_trans.TipsNames[0]);
                    var axisY = _axesComp.Axes.First(x => x.name == axis_trans.GetAxisY().name);
                    // zSafePos is 0 when TargetPos.Y lies beyond ReferencePosition (below it when
                    // IsReverseY is set). Otherwise it is the first tip axis MaxPosition minus 20,
                    // so MaxPosition 100 gives 80.
                    float zSafePos = (IsReverseY ? param.TargetPos.Y < gripper.ReferencePosition : param.TargetPos.Y > gripper.ReferencePosition) ? 0 :
                                     tipZAxis.MaxPosition - 20;

                    var gripperAxis = _grippersComp.Axes.First(x => x.name == axis_trans.GripperAxisName);

                    float gripperPos = gripperAxis.GetCurrentPos();

                    // gripperSafePos uses the same MinSize or MaxSize choice as tempPosX but adds
                    // twice FingerReleaseOffset instead of subtracting a press offset. With 10, 4
                    // and 1.5 it is 9.
                    float gripperSafePos = param.TipType < 3 ? gripper.MinSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2 :
                        gripper.MaxSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2;

                    // The gripper moves only when it is more than 0.1 away from gripperSafePos.
                    // param.Velocity is truncated to int, so 12.7 becomes 12.
                    if (Math.Abs(gripperPos - gripperSafePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbsolute(axis_trans.GripperName, gripperSafePos,
                            ((int)param.Velocity), 100, 60);
                        if (!ret)
                        {

                            result.AlarmInfo = I18N.Translate(3491);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }

                    // Z goes to SafetyDownZPos only when its current reading is greater by more
                    // than 0.01; a Z already at or below SafetyDownZPos stays where it is.
                    float tempAxisZPos = _axesComp.Axes.First(n => n.name == axis_trans.GetAxisZ().name).GetCurrentPos();

                    if (tempAxisZPos > param.SafetyDownZPos && Math.Abs(tempAxisZPos - param.SafetyDownZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyDownZPos, ((int)param.Velocity), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3469);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The safe window is SafeMinX..SafeMaxX by SafeMinY..SafeMaxY. A coordinate
                    // more than 0.01 past its maximum is pulled to the maximum. One less than 0.01
                    // above its minimum, which includes sitting exactly on it, is pulled to the
                    // minimum. The other coordinate keeps its current value. Example: window
                    // 10..200, X 250, Y 120 moves to (200, 120).
                    HXAxis xAxis = _axesComp.GetAxisByName(axis_trans.GetAxisX().name);
                    HXAxis yAxis = _axesComp.GetAxisByName(axis_trans.GetAxisY().name);


                    //补充一点为了水平移动安全 先移动到第二危险点再水平移动 然后再走到危险点 

                    bool xNeedAdjust = xAxis.GetCurrentPos() - gripper.SafeMaxX > 0.01f;
                    bool yNeedAdjust = yAxis.GetCurrentPos() - gripper.SafeMaxY > 0.01f;

                    bool xAlmostAdjust = xAxis.GetCurrentPos() - gripper.SafeMinX < 0.01f;
                    bool yAlmostAdjust = yAxis.GetCurrentPos() - gripper.SafeMinY < 0.01f;

                    // This move passes 100 where the later X/Y moves pass param.Velocity; the same
                    // clamp pattern repeats in the other branches.
                    if (xNeedAdjust || yNeedAdjust || xAlmostAdjust || yAlmostAdjust)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name,
                            xNeedAdjust ? gripper.SafeMaxX : xAlmostAdjust ? gripper.SafeMinX : xAxis.GetCurrentPos(), yNeedAdjust ? gripper.SafeMaxY : yAlmostAdjust ? gripper.SafeMinY : yAxis.GetCurrentPos(),
                                100, true);


                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                        // Only when the window move above ran: gripper Z is parked at its own
                        // SafePosition if more than 0.1 away, before tip height and X/Y travel
                        // change.
                        if (Math.Abs(griperAxis.GetCurrentPos() - griperAxis.SafePosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, griperAxis.SafePosition, ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3486);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }


                    }



                    // Tip spacing is reapplied at zSafePos when posZ, the first-tip height read
                    // before the branches, differs by more than 1. Example: 80 against 79.5 is
                    // skipped, while 80 against 0 moves.
                    if (Math.Abs(posZ - zSafePos) > 1)
                    {
                        SetCurrentMoveTipNames(axis_trans.TipsNames, true);
                        ret = _tipsComp.SetDistancesBetweenTips(zSafePos, disBetweenTips, 100);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3496);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The window test is repeated for TargetPos plus XOffset and YOffset. When it
                    // trips, the move uses the bound for the out-of-window coordinate and the
                    // current position for the other, so it only brings the axes into the window.
                    // Gripper Z then goes to ZInlet plus ZOffset, or to plain ZInlet when ZOffset
                    // is 0.
                    xNeedAdjust = param.TargetPos.X + param.XOffset - gripper.SafeMaxX > 0.01f;
                    yNeedAdjust = param.TargetPos.Y + param.YOffset - gripper.SafeMaxY > 0.01f;

                    xAlmostAdjust = param.TargetPos.X + param.XOffset - gripper.SafeMinX < 0.01f;
                    yAlmostAdjust = param.TargetPos.Y + param.YOffset - gripper.SafeMinY < 0.01f;

                    if (xNeedAdjust || yNeedAdjust || xAlmostAdjust || yAlmostAdjust)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name,
                            xNeedAdjust ? gripper.SafeMaxX : xAlmostAdjust ? gripper.SafeMinX : xAxis.GetCurrentPos(), yNeedAdjust ? gripper.SafeMaxY : yAlmostAdjust ? gripper.SafeMinY : yAxis.GetCurrentPos(),
                                100, true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.ZOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            // The ZOffset and plain variants differ only in target; both use the
                            // 0f and 60 arguments that every MoveAbsoluteZ call here passes.
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                    // X/Y travel to the target shifted by XOffset and YOffset at param.Velocity,
                    // or straight to TargetPos when both offsets are 0.
                    if (param.XOffset != 0 || param.YOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                        param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                        param.TargetPos.Y, ((int)param.Velocity), true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // With a non-zero ZOffset, gripper Z sits at ZInlet plus ZOffset before the
                    // main Z axis moves.
                    if (param.ZOffset != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                            ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.ZUpOffset != 0)
                    {
                        // A non-zero ZUpOffset moves only the Z axis, on its own, to
                        // SafetyUpZPosition plus ZUpOffset; the alarm joins two translated texts.
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset, ((int)param.Velocity), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Gripper Z then settles on plain ZInlet, dropping any ZOffset used above.
                    SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                    ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                        ((int)param.Velocity), 0f, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = I18N.Translate(3488);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // When an X/Y offset was used, the axes return to the exact TargetPos, so this
                    // branch leaves X/Y aligned on the target.
                    if (param.XOffset != 0 || param.YOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                        param.TargetPos.Y, ((int)param.Velocity), true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }


                }
                else if (tryToPutTips && !reachZPosition)
                {
                    // Second branch: gripper Z is currently past DangerPosition, but ZInlet is
                    // not. Here zSafePos is computed from the current Y position rather than the
                    // target, using the same 0 or MaxPosition minus 20 rule.
                    var tipZAxis = _tipsComp.Axes.First(x => x.name == axis_trans.TipsNames[0]);
                    var axisY = _axesComp.Axes.First(x => x.name == axis_trans.GetAxisY().name);
                    float zSafePos = (IsReverseY ? axisY.GetCurrentPos() < gripper.ReferencePosition : axisY.GetCurrentPos() > gripper.ReferencePosition) ? 0 :
                                     tipZAxis.MaxPosition - 20;

                    var gripperAxis = _grippersComp.Axes.First(x => x.name == axis_trans.GripperAxisName);

                    float gripperPos = gripperAxis.GetCurrentPos();

                    float gripperSafePos = param.TipType < 3 ? gripper.MinSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2 :
                        gripper.MaxSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2;

                    // Gripper release uses the same 0.1 tolerance and gripperSafePos formula as
                    // the first branch.
                    if (Math.Abs(gripperPos - gripperSafePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbsolute(axis_trans.GripperName, gripperSafePos,
                            ((int)param.Velocity), 100, 60);
                        if (!ret)
                        {

                            result.AlarmInfo = I18N.Translate(3491);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }


                    // Same Z-lowering rule as the first branch: only a reading above
                    // SafetyDownZPos by more than 0.01 triggers the move.
                    float tempAxisZPos = _axesComp.Axes.First(n => n.name == axis_trans.GetAxisZ().name).GetCurrentPos();

                    if (tempAxisZPos > param.SafetyDownZPos && Math.Abs(tempAxisZPos - param.SafetyDownZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyDownZPos, ((int)param.Velocity), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3469);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    HXAxis xAxis = _axesComp.GetAxisByName(axis_trans.GetAxisX().name);
                    HXAxis yAxis = _axesComp.GetAxisByName(axis_trans.GetAxisY().name);

                    //补充一点为了水平移动安全 先移动到第二危险点再水平移动 然后再走到危险点 

                    bool xNeedAdjust = xAxis.GetCurrentPos() - gripper.SafeMaxX > 0.01f;
                    bool yNeedAdjust = yAxis.GetCurrentPos() - gripper.SafeMaxY > 0.01f;

                    bool xAlmostAdjust = xAxis.GetCurrentPos() - gripper.SafeMinX < 0.01f;
                    bool yAlmostAdjust = yAxis.GetCurrentPos() - gripper.SafeMinY < 0.01f;

                    // Unlike the first branch, this branch clamps X/Y only once, and the clamp
                    // block does not park gripper Z.
                    if (xNeedAdjust || yNeedAdjust || xAlmostAdjust || yAlmostAdjust)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name,
                            xNeedAdjust ? gripper.SafeMaxX : xAlmostAdjust ? gripper.SafeMinX : xAxis.GetCurrentPos(), yNeedAdjust ? gripper.SafeMaxY : yAlmostAdjust ? gripper.SafeMinY : yAxis.GetCurrentPos(),
                                100, true);


                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }

                    if (Math.Abs(posZ - zSafePos) > 1)
                    {
                        // avoidPos is the Y axis TipAvoidHeight plus the gripper AvoidOffset.
                        // Gripper Z is parked at SafePosition first only when posZ and zSafePos
                        // lie strictly on opposite sides of it. Example: avoidPos 40, posZ 80,
                        // zSafePos 0 crosses and parks; posZ 80 with zSafePos 60 does not.
                        float avoidPos = axisY.TipAvoidHeight + gripper.AvoidOffset;

                        if ((posZ < avoidPos && zSafePos > avoidPos) || (posZ > avoidPos && zSafePos < avoidPos))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, griperAxis.SafePosition,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveTipNames(axis_trans.TipsNames, true);
                        // Tip height and the 9-unit spacing are then set together at zSafePos.
                        ret = _tipsComp.SetDistancesBetweenTips(zSafePos, disBetweenTips, 100);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3496);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //考虑到有些机台卡爪的电机的有效部分是Y轴的中轴线向上一定距离 涉及到电机下压一定距离之后位置就轴线之下的部分
                    //为了保证卡爪的参考位置是上压的过程中才经过轴线的 卡爪上压一定距离 然后Y轴在移动 确保下压的过程中卡爪电机的有效部分能通过轴线
                    if (param.ZOffset != 0)
                    {
                        // In this branch gripper Z reaches ZInlet plus ZOffset, or ZInlet, before
                        // X/Y travel. This reverses the first branch, where X/Y reach the target
                        // before the ZOffset step.
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                            ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                            ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // X/Y go to the shifted or exact target at param.Velocity after gripper Z is
                    // in place.
                    if (param.XOffset != 0 || param.YOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                        param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                        param.TargetPos.Y, ((int)param.Velocity), true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.ZUpOffset != 0)
                    {
                        // The ZUpOffset lift again moves only the Z axis.
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset, ((int)param.Velocity), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.XOffset != 0 || param.YOffset != 0)
                    {
                        // With an offset in use, X/Y return to the exact TargetPos after the lift.
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                        param.TargetPos.Y, ((int)param.Velocity), true);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.ZOffset != 0)
                    {
                        // When ZOffset was used, gripper Z finishes at plain ZInlet; with ZOffset
                        // 0 it already sits there from the earlier step.
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                        ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                }
                else if (tryToPutTips && reachZPosition)
                {
                    // Third branch: both the current gripper Z and ZInlet are past DangerPosition.
                    // zSafePos starts from the current Y position.
                    var tipZAxis = _tipsComp.Axes.First(x => x.name == axis_trans.TipsNames[0]);
                    var axisY = _axesComp.Axes.First(x => x.name == axis_trans.GetAxisY().name);
                    float zSafePos = (IsReverseY ? axisY.GetCurrentPos() < gripper.ReferencePosition : axisY.GetCurrentPos() > gripper.ReferencePosition) ? 0 :
                                     tipZAxis.MaxPosition - 20;

                    // crossReference is the XOR of which side of ReferencePosition the current Y
                    // and the target Y lie on. Without IsReverseY and with ReferencePosition 100,
                    // current 150 and target 50 give true; 150 and 120 give false.
                    bool crossReference = IsReverseY ?
                        (axisY.GetCurrentPos() < gripper.ReferencePosition) ^ (param.TargetPos.Y < gripper.ReferencePosition) :
                        (axisY.GetCurrentPos() > gripper.ReferencePosition) ^ (param.TargetPos.Y > gripper.ReferencePosition);

                    var gripperAxis = _grippersComp.Axes.First(x => x.name == axis_trans.GripperAxisName);

                    float gripperPos = gripperAxis.GetCurrentPos();

                    float gripperSafePos = param.TipType < 3 ? gripper.MinSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2 :
                        gripper.MaxSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2;

                    if (Math.Abs(gripperPos - gripperSafePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbsolute(axis_trans.GripperName, gripperSafePos,
                            ((int)param.Velocity), 100, 60);
                        if (!ret)
                        {

                            result.AlarmInfo = I18N.Translate(3491);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }


                    float tempAxisZPos = _axesComp.Axes.First(n => n.name == axis_trans.GetAxisZ().name).GetCurrentPos();

                    // Z lowering and the avoidPos-guarded tip height change below follow the
                    // second branch exactly.
                    if (tempAxisZPos > param.SafetyDownZPos && Math.Abs(tempAxisZPos - param.SafetyDownZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyDownZPos, ((int)param.Velocity), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3469);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (Math.Abs(posZ - zSafePos) > 1)
                    {
                        float avoidPos = axisY.TipAvoidHeight + gripper.AvoidOffset;

                        if ((posZ < avoidPos && zSafePos > avoidPos) || (posZ > avoidPos && zSafePos < avoidPos))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, griperAxis.SafePosition,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveTipNames(axis_trans.TipsNames, true);
                        ret = _tipsComp.SetDistancesBetweenTips(zSafePos, disBetweenTips, 100);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3496);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // When the reference is crossed, X/Y are clamped to the window and gripper Z
                    // is parked unconditionally. zSafePos is then recomputed from the target Y,
                    // and tip height is corrected against the live tip position.
                    if (crossReference)
                    {
                        //补充一点为了水平移动安全 先移动到第二危险点再水平移动 然后再走到危险点 

                        HXAxis xAxis = _axesComp.GetAxisByName(axis_trans.GetAxisX().name);
                        HXAxis yAxis = _axesComp.GetAxisByName(axis_trans.GetAxisY().name);

                        bool xNeedAdjust = xAxis.GetCurrentPos() - gripper.SafeMaxX > 0.01f;
                        bool yNeedAdjust = yAxis.GetCurrentPos() - gripper.SafeMaxY > 0.01f;

                        bool xAlmostAdjust = xAxis.GetCurrentPos() - gripper.SafeMinX < 0.01f;
                        bool yAlmostAdjust = yAxis.GetCurrentPos() - gripper.SafeMinY < 0.01f;

                        // The window test uses the current X/Y, as in the other branches, and
                        // again passes 100 instead of param.Velocity.
                        if (xNeedAdjust || yNeedAdjust || xAlmostAdjust || yAlmostAdjust)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name,
                                xNeedAdjust ? gripper.SafeMaxX : xAlmostAdjust ? gripper.SafeMinX : xAxis.GetCurrentPos(), yNeedAdjust ? gripper.SafeMaxY : yAlmostAdjust ? gripper.SafeMinY : yAxis.GetCurrentPos(),
                                    100, true);

                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Unlike the first branch, this park does not test the 0.1 tolerance;
                        // gripper Z is sent to SafePosition even when it is already there.
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, griperAxis.SafePosition, ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // The recomputation uses TargetPos.Y, so Y travel that crosses
                        // ReferencePosition ends with the tip height belonging to the destination
                        // side.
                        zSafePos = (IsReverseY ? param.TargetPos.Y < gripper.ReferencePosition : param.TargetPos.Y > gripper.ReferencePosition) ? 0 :
                                   tipZAxis.MaxPosition - 20;

                        // The live tipZAxis position is compared here instead of posZ, because the
                        // spacing step above may already have moved the tips to the earlier
                        // zSafePos.
                        if (Math.Abs(tipZAxis.GetCurrentPos() - zSafePos) > 1)
                        {
                            SetCurrentMoveTipNames(axis_trans.TipsNames, true);
                            ret = _tipsComp.SetDistancesBetweenTips(zSafePos, disBetweenTips, 100);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3496);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // After the crossing preparation, the order matches the first branch: X/Y
                        // first, then ZOffset, ZUpOffset, a return to the exact target, and
                        // finally gripper Z to ZInlet.
                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                            param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.ZOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.ZUpOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                            //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset, ((int)param.Velocity), true, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // The crossing path always ends with gripper Z at plain ZInlet, whatever
                        // ZOffset was.
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                            ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        // Same side of the reference: there is no window clamp and no forced
                        // gripper parking. Gripper Z takes ZOffset first, then X/Y move, Z lifts
                        // by ZUpOffset, gripper Z returns to ZInlet, and X/Y drop the offset.
                        if (param.ZOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                            param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.ZUpOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                            //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset, ((int)param.Velocity), true, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Gripper Z settles on ZInlet before the final offset correction of X/Y.
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                            ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else
                {
                    // Last branch: neither the current gripper Z nor ZInlet is past
                    // DangerPosition. No tip height or avoidPos logic runs. The gripper is
                    // released, Z is lowered and X/Y are clamped as in the first branch, and
                    // GripperAboveAxis then decides the order of gripper Z and X/Y travel.
                    var gripperAxis = _grippersComp.Axes.First(x => x.name == axis_trans.GripperAxisName);


                    float gripperPos = gripperAxis.GetCurrentPos();

                    float gripperSafePos = param.TipType < 3 ? gripper.MinSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2 :
                        gripper.MaxSize - gripper.MotorActiveHeight + param.FingerReleaseOffset * 2;

                    if (Math.Abs(gripperPos - gripperSafePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbsolute(axis_trans.GripperName, gripperSafePos,
                            ((int)param.Velocity), 100, 60);
                        if (!ret)
                        {

                            result.AlarmInfo = I18N.Translate(3491);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }


                    float tempAxisZPos = _axesComp.Axes.First(n => n.name == axis_trans.GetAxisZ().name).GetCurrentPos();

                    // Only a Z reading above SafetyDownZPos by more than 0.01 is lowered.
                    if (tempAxisZPos > param.SafetyDownZPos && Math.Abs(tempAxisZPos - param.SafetyDownZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyDownZPos, ((int)param.Velocity), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3469);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //补充一点为了水平移动安全 先移动到第二危险点再水平移动 然后再走到危险点 

                    HXAxis xAxis = _axesComp.GetAxisByName(axis_trans.GetAxisX().name);
                    HXAxis yAxis = _axesComp.GetAxisByName(axis_trans.GetAxisY().name);

                    bool xNeedAdjust = xAxis.GetCurrentPos() - gripper.SafeMaxX > 0.01f;
                    bool yNeedAdjust = yAxis.GetCurrentPos() - gripper.SafeMaxY > 0.01f;

                    bool xAlmostAdjust = xAxis.GetCurrentPos() - gripper.SafeMinX < 0.01f;
                    bool yAlmostAdjust = yAxis.GetCurrentPos() - gripper.SafeMinY < 0.01f;



                    // The window clamp passes 100 where the targeted X/Y moves pass
                    // param.Velocity.
                    if (xNeedAdjust || yNeedAdjust || xAlmostAdjust || yAlmostAdjust)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name,
                            xNeedAdjust ? gripper.SafeMaxX : xAlmostAdjust ? gripper.SafeMinX : xAxis.GetCurrentPos(), yNeedAdjust ? gripper.SafeMaxY : yAlmostAdjust ? gripper.SafeMinY : yAxis.GetCurrentPos(),
                                100, true);


                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3489);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    }

                    //考虑到有些机台卡爪的电机的有效部分是Y轴的中轴线向上一定距离 涉及到电机下压一定距离之后位置就轴线之下的部分
                    if (param.GripperAboveAxis)
                    {
                        //为了保证卡爪的参考位置是上压的过程中才经过轴线的 卡爪上压一定距离 然后Y轴在移动 确保下压的过程中卡爪电机的有效部分能通过轴线
                        if (param.ZOffset != 0)
                        {
                            // With GripperAboveAxis set, gripper Z is positioned at ZInlet plus
                            // ZOffset, or at ZInlet, before any X/Y move, then the sequence
                            // continues like the second branch.
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                            param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // The ZUpOffset lift moves only the Z axis; when both offsets are 0, no
                        // X/Y correction follows.
                        if (param.ZUpOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                            //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset, ((int)param.Velocity), true, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // When ZOffset was used, gripper Z drops back to plain ZInlet as the last
                        // step of this path.
                        if (param.ZOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // Without GripperAboveAxis the order reverses: X/Y go to the shifted or
                        // exact target first, then gripper Z takes ZOffset, Z lifts by ZUpOffset,
                        // gripper Z settles on ZInlet, and X/Y drop the offset.
                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                            param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.ZOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                            ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                                ((int)param.Velocity), 0f, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3488);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.ZUpOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                            //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset, ((int)param.Velocity), true, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // In this path gripper Z reaches ZInlet unconditionally, even when ZOffset
                        // is 0.
                        SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                        ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet,
                            ((int)param.Velocity), 0f, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3488);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.XOffset != 0 || param.YOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                            ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X,
                            param.TargetPos.Y, ((int)param.Velocity), true);
                            if (!ret)
                            {
                                result.AlarmInfo = I18N.Translate(3489);
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                }


                //先让枪头垂直上升到安全高度
                {
                    // Every path that gets here moves only the Z axis to SafetyUpZPosition at
                    // param.Velocity; this is the height at which the gripper clamps.
                    SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                    //要求取枪头时候一定要绝对的垂直运动就这写代码 别改
                    ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition, ((int)param.Velocity), true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #region 卡枪头

                // The gripper moves to tempPosX, the clamping position range-checked at the start.
                // It passes loadFingerWaitTime where the other gripper moves pass 100.
                SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperAxisName }, true);
                ret = _grippersComp.MoveAbsolute(axis_trans.GripperName, tempPosX, ((int)param.Velocity),
                    param.loadFingerWaitTime, 60);
                if (!ret)
                {
                    result.AlarmInfo = I18N.Translate(3470);
                    return result;
                }

                // An interrupt after clamping still returns Fail, and isGriped stays unchanged.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region 垂直运动卡紧之后抬高再运动是为了防止安装枪头的过程中 卡爪和枪头帽子之间相互干涉  
                // A non-zero ZUpOffset lifts Z to SafetyUpZPosition plus ZUpOffset at half speed,
                // truncated to int: Velocity 50 gives 25, and 15 gives 7.
                if (param.ZUpOffset != 0)
                {
                    SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                    ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition + param.ZUpOffset,
                    ((int)(param.Velocity * 0.5f)), true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // X/Y shift by the offsets and gripper Z returns to ZInlet plus ZOffset, each only
                // when the matching offset is non-zero; both moves use full param.Velocity.
                if (param.XOffset != 0 || param.YOffset != 0)
                {
                    SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisX().name, axis_trans.GetAxisY().name }, true);
                    ret = _axesComp.MoveAbsolute(axis_trans.GetAxisX().name, axis_trans.GetAxisY().name, param.TargetPos.X + param.XOffset,
                    param.TargetPos.Y + param.YOffset, ((int)param.Velocity), true);
                    if (!ret)
                    {
                        result.AlarmInfo = I18N.Translate(3489);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                if (param.ZOffset != 0)
                {
                    SetCurrentMoveAxisNamesOfGripper(new[] { axis_trans.GripperZAxisName }, true);
                    ret = _grippersComp.MoveAbsoluteZ(axis_trans.GripperName, param.ZInlet + param.ZOffset,
                            ((int)param.Velocity), 0f, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = I18N.Translate(3488);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Only when ZUpOffset is 0, Z first moves to SafetyUpZPosition minus
                // fingerMoveCounter at half speed, and only if that target stays above 20.
                // SafetyUpZPosition 100 moves to 80; 35 is skipped because 15 is not above 20.
                if (param.ZUpOffset == 0)
                {
                    //先上到一定高度再平移
                    if (param.SafetyUpZPosition - fingerMoveCounter > fingerMoveCounter)
                    {
                        SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                        ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyUpZPosition - fingerMoveCounter,
                        ((int)(param.Velocity * 0.5f)), true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = I18N.Translate(3485);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                #endregion

                #region 上升到再指定位置处垂直运动脱离枪头
                // Z finally goes to SafetyDownZPos at full speed; this is the last axis move of
                // the sequence.
                SetCurrentMoveAxisNames(new[] { axis_trans.GetAxisZ().name }, true);
                ret = _axesComp.MoveAbsolute(axis_trans.GetAxisZ().name, param.SafetyDownZPos, ((int)param.Velocity), true, 60);
                if (!ret)
                {
                    result.AlarmInfo = I18N.Translate(3487) + I18N.Translate(6512);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // This closing check passes true as its second argument. A failed call or a false
                // ret_hasGripped returns the same alarm text as the opening check.
                ret = _grippersComp.CheckObjectInHand(axis_trans.GripperName, true, out ret_hasGripped, true);
                #endregion


                if (!ret || !ret_hasGripped)
                {
                    result.AlarmInfo = I18N.Translate(3497);
                    return result;
                }

                //汇总反应 更新结果
                result.Result = ResultType.Success;
                // isGriped is set only here, together with Success, after the final check has
                // passed.
                isGriped = true;

                return result;
            }
            catch (Exception error)
            {
                // Any exception, including First finding no matching axis, puts the full exception
                // text in AlarmInfo while Result stays Fail.
                result.AlarmInfo = error.ToString();
                return result;
            }
            finally
            {
                // Cancellation is signalled before waiting; when the task never started, respTask
                // is null and the wait is skipped.
                cts.Cancel();

                try
                {
                    if (respTask != null)
                    {
                        // Wait rethrows a cancelled or faulted task as an exception; the empty
                        // catch keeps that from replacing the result being returned.
                        respTask.Wait();
                    }
                }
                catch (Exception) { }

                // The exit log writes the final result as JSON, whichever path produced it.
                Log(I18N.Translate(6538) + Functions.ToJSON(result));
            }


        }


    }
}
