/*
 * Runs one pick on a multi-axis gripper machine. It validates the machine state and the
 * parameters, range-checks the targets, starts an air-pressure monitor on a background task,
 * confirms the hand is empty and sets the tip spacing. It then takes one of four approach
 * sequences, chosen by comparing the gripper's current position and the target ItemZ against
 * grip.SafePos; each sequence brings gripper Y to ItemZ and X and Y to ItemX, ItemY. A shared tail
 * lowers Z to ItemY2, closes the gripper, retreats Z to ItemY1 and confirms an object is held,
 * while the finally block stops the monitor and logs the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult whose Result becomes Success only after the final in-hand check;
        /// every earlier return hands back result as the failing check left it. NoInlining keeps
        /// the JIT from inlining this method into its callers. Each motion step follows one
        /// pattern: register the names of the moving axes, issue the move, return with a
        /// step-specific alarm if the move reports false, then call
        /// CheckAndResponseInterruptSignal, which can end the pick between steps by handing back
        /// its own result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult  Pick(GripTransportMParam param)
        {
            // Runs before the default result is built, so the ResultNone text on the next line and
            // every alarm string read later are read after this call.
            SetLanguage();
            // Created as Fail and set to Success only at the end, so any return before that
            // reports failure unless a helper replaced the object through its out parameter. A
            // failing step only assigns AlarmInfo before returning.
            HxResult result = new HxResult { Information = Lang.Resources.Localization.ResultNone, Result = ResultType.Fail };
            // Reused by every step that reports success as a bool; each value is tested right
            // after its call and never carried into a later step.
            bool stepOk = false;
            // Passed by ref to both CheckObjectInHand calls; a call can return true yet leave this
            // false, and the pick fails in either case.
            bool stateMatched = false;
            // Stays null when the method returns before the monitor is started, which is why the
            // finally block waits through the null-conditional operator.
            Task taskAirPressure = null;
            // Its token goes to the air-pressure monitor; the finally block cancels it on every
            // exit path, including early returns and exceptions.
            CancellationTokenSource cancelSource = new CancellationTokenSource();

            //若目前有中断指令，
            currentInterruptCammand = InterruptCammand.None;

            // Logged before any check, so even a call rejected by the state checks leaves its
            // parameters in the log, paired with the result that finally logs.
            LogHelper.Info("Pick: " + JsonConvert.SerializeObject(param));
            // Used only by the lift after gripping, both as the amount Z rises and as the minimum
            // height that must remain once it has risen.
            float liftDistance = 20f;

            // Any exception from a lookup, cast or move lands in the catch below and becomes the
            // alarm text; the finally block runs after every return inside this block as well.
            try
            {
                //硬件检测
                if (!Connected)
                {
                    // The state checks run in this fixed order, so a disconnected machine reports
                    // the connection alarm even when it is also uninitialised, not homed or in
                    // emergency stop.
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                else if (!isInitialize)
                {
                    // Reached only when connected; initialisation is required before homing is
                    // even considered.
                    result.AlarmInfo = Lang.Resources.Localization.ProgramOutErr;
                    return result;
                }
                else if (!isHome)
                {
                    // Homing is checked before the emergency-stop flag, so an unhomed machine in
                    // emergency stop reports the homing alarm.
                    result.AlarmInfo = Lang.Resources.Localization.MachineHomeFirst;
                    return result;
                }
                else if (isEMGStop)
                {
                    result.AlarmInfo = Lang.Resources.Localization.MsgMachineIsEMGStop;
                    return result;
                }

                // Axis set 1 supplies every axis, gripper and tip name used below; when it is
                // missing nothing can be addressed, so the call ends with the configuration alarm.
                AxisSet axisX = this._axesComp.GetItem(1);
                if (axisX == null)
                {
                    result.AlarmInfo = Lang.Resources.Localization.QuaralinErrConfigXml;
                    return result;
                }

                // Set 2 must be present as well; a missing set fails the call with the same
                // configuration alarm as set 1.
                AxisSet axisY = this._axesComp.GetItem(2);
                if (axisY == null)
                {
                    result.AlarmInfo = Lang.Resources.Localization.QuaralinErrConfigXml;
                    return result;
                }
                //检测码垛层参数
                if (param.ItemY1 > param.ItemY2)
                {
                    // Rejected because ItemY1 must not lie past ItemY2: later Z descends from
                    // ItemY1 to ItemY2, lifts back and ends at ItemY1. Example: ItemY1 10 and
                    // ItemY2 100 pass, while ItemY1 120 and ItemY2 100 fail here before any
                    // motion.
                    result.AlarmInfo = Lang.Resources.Localization.ItemOneOverTwo;
                    return result;
                }

                // Collects the gripper targets, the closing opening and, for an external grip,
                // ItemZ, so that they are range-checked before any axis moves.
                List<AxisPos> axesZ = new List<AxisPos>();

                // The gripper definition named by axis set 1; its opening limits, safe positions,
                // direction and length steer every branch below.
                var grip = _grippersComp.GetItem(axisX.GripName);
                // Final closing target for gripper X. Fewer than 3 items use GripOpenMini and 3 or
                // more use GripOpenMax; both subtract GripSafeDistance and twice ItemZDistance.
                // Example: GripOpenMini 100, GripSafeDistance 10, ItemZDistance 5 and ItemZNum 2
                // give 100 - 10 - 10 = 80.
                var gripOpening = param.ItemZNum < 3 ? (grip.GripOpenMini - grip.GripSafeDistance - param.ItemZDistance * 2) :
                    (grip.GripOpenMax - grip.GripSafeDistance - param.ItemZDistance * 2);

                // Gripper X is checked at the closing opening in every case; gripper Y is added
                // only for an external grip.
                axesZ.Add(new AxisPos(axisX.GripXName, gripOpening));
                if (grip.IsExternal)  //外抓
                    axesZ.Add(new AxisPos(axisX.GripYName, param.ItemZ));

                // The helper receives result and hands it back through out, so returning it keeps
                // whatever alarm the helper set.
                if (!CheckGripperPosIsInRange(axesZ, result, out result))
                    return result;

                // Z appears twice so that both the pick height ItemY2 and the retreat height
                // ItemY1 are checked against the same Z axis limits, along with X and Y.
                List<AxisPos> axisPos = new List<AxisPos>();
                axisPos.Add(new AxisPos(axisX.XName, param.ItemX));
                axisPos.Add(new AxisPos(axisX.YName, param.ItemY));
                axisPos.Add(new AxisPos(axisX.ZName, param.ItemY2));
                axisPos.Add(new AxisPos(axisX.ZName, param.ItemY1));

                // Runs before the air-pressure monitor starts, so a range failure returns with no
                // background task to stop.
                if (!CheckAxisPosIsInRange(axisPos, result,out result))
                    return result;

                //启动气压报警检测
                taskAirPressure = Task.Factory.StartNew(delegate { this._axesComp.CheckAxisGrippersAirPressure(cancelSource.Token, Lang.Resources.Localization.AirPressure); }, cancelSource.Token);

                // This check runs after the monitor has started, so a rejection here relies on the
                // finally block to cancel it and wait for it. The value becomes the fourth
                // argument of the closing move near the end.
                if (param.TransportSafeDistance == 0)
                {
                    result.AlarmInfo = Lang.Resources.Localization.GripDistanceErr;
                    return result;
                }

                // Called with false here and with true after the grip. The call must succeed and
                // report a matching state, or the pick stops before any tip or gripper moves.
                stepOk = this._grippersComp.CheckObjectInHand(axisX.GripName, false, ref stateMatched, true);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = Lang.Resources.Localization.AppearTipGripStateError;
                    return result;
                } 

                //开Tips z升到0
                var tips = axisX.TipAxisNames.Select((name) => (HXAxis)_tipsComp.FirstAxis(name)).ToList().FindAll((item) => item.HomeDir < 0);
                // The list holds the tip axes from TipAxisNames whose HomeDir is negative. If any
                // exists, every TipZNames axis is sent to 0, not only the matching ones, with one
                // target per name built by Enumerable.Repeat. With no such axis this step is
                // skipped.
                if (tips.Count > 0)
                {
                    // Registers the names of the axes about to move before the move is issued;
                    // every later move does the same with its own names.
                    SetCurrentMoveTipNames(axisX.TipZNames);
                    stepOk = this._tipsComp.MoveAbsZ(axisX.TipZNames, Enumerable.Repeat(0f, axisX.TipZNames.Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.TipsCloseFail;
                        return result;
                    }

                    // Interrupts are examined only between completed steps; if the helper reports
                    // one, the pick returns the result the helper produced and no later step
                    // starts.
                    if (!CheckAndResponseInterruptSignal(result,out result))
                        return result;
                }

                #region 1.打开tips
                // Spacing target: one 9 for each entry, with one fewer entry than TipsAll holds.
                // It is also the spacing argument of every later MoveTipsSafeDirZ call.
                float[] tipPosZ = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count() - 1).ToArray();
                // Read by index alongside tipPosZ, so it needs at least as many entries; a shorter
                // array throws, and the catch reports the exception.
                float[] tipDestance = _tipsComp.tips.SeparationDistance;
                // Position of the first tip, read once; the tip-target comparisons in the branches
                // below use this snapshot, not a fresh reading.
                float grippersZ = _tipsComp.GetTipByPosCond(axisX.TipNames[0]).GetPos();
                bool openTips = false;
                // Any entry more than 0.1 away from 9 makes the tips move, and the loop stops at
                // the first such entry. Example: SeparationDistance {9, 9.05, 8.5} passes the
                // first two and breaks on 8.5.
                for (int i = 0; i < tipPosZ.Length; i++)
                {
                    if (Math.Abs(tipPosZ[i] - tipDestance[i]) > 0.1)
                    {
                        openTips = true;
                        break;
                    }
                }
                if (openTips)
                {
                    SetCurrentMoveTipNames(axisX.TipNames);
                    // The first argument is the position grippersZ just read, paired with the
                    // spacing targets.
                    stepOk = this._tipsComp.MoveTipsSafeDirZ(grippersZ, tipPosZ, 100);
                    if (!stepOk)
                    {
                        // The tip-spacing failure reuses the TipsCloseFail alarm of the Z move
                        // above, so the alarm alone does not tell the two apart.
                        result.AlarmInfo = Lang.Resources.Localization.TipsCloseFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                // The first grip-type gripper axis; its live position decides gripperOverSafe, and
                // its Height is the target of the clear-height gripper moves below.
                HXAxis axisGripper = this._grippersComp.Axes.First((p) => p.AxisType == AxisType.Grip);

                // Direction 3 treats a position below SafePos as past it; every other direction
                // treats a position above it that way. Example: SafePos 50 and position 60 give
                // false for Direction 3 and true otherwise; at exactly 50 both give false.
                bool gripperOverSafe = grip.Direction == 3 ? axisGripper.GetPos() < grip.SafePos : axisGripper.GetPos() > grip.SafePos;

                // The same test applied to the target ItemZ, so the two flags compare where the
                // gripper is with where it must go.
                bool itemOverSafe = grip.Direction == 3 ? param.ItemZ < grip.SafePos : param.ItemZ > grip.SafePos;

                // Four cases: the gripper is not past SafePos but the target is (this block), the
                // gripper is past and the target is not, both are past, and neither is (final
                // else). The first three may move the tips; only the both-past case can skip the
                // X/Y retreat check.
                if (!gripperOverSafe && itemOverSafe)
                {
                    var tipClampYAxis = _tipsComp.Axes.First((p) => p.AxisType == AxisType.TipClapY);
                    var yAxis = _axesComp.Axes.First((p) => p.AxisType == AxisType.Y);
                    // In this case the tip target depends on the target ItemY: 0 when ItemY is
                    // past WorkSafeDistance (below it when IsReverseY), otherwise TipClapY's
                    // HomeDir minus 20. Example: IsReverseY false and WorkSafeDistance 200: ItemY
                    // 250 gives 0, and ItemY 150 with HomeDir 5 gives -15.
                    var movey = (IsReverseY ? param.ItemY < grip.WorkSafeDistance : param.ItemY > grip.WorkSafeDistance) ? 0f : tipClampYAxis.HomeDir - 20f;
                    var gripAxis = _grippersComp.Axes.First((p) => p.AxisType == AxisType.Grip);
                    var gripPos = gripAxis.GetPos();
                    // This is the pre-grip opening, wider than gripOpening by the item size rather than
                    // narrower by ItemZDistance. Example: GripOpenMini 100, GripSafeDistance 10,
                    // ItemSZ 3 gives 100 - 10 + 6 = 96. The move is skipped when the gripper is
                    // already within 0.1.
                    var beginX = param.ItemZNum < 3 ? grip.GripOpenMini - grip.GripSafeDistance + param.ItemSZ * 2 :
                                                      grip.GripOpenMax - grip.GripSafeDistance + param.ItemSZ * 2;
                    if (Math.Abs(gripPos - beginX) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripXName });
                        // Speed is cast to int for every move, truncating a fractional value, so
                        // Speed 12.7 moves at 12. This opening move passes a fixed 100 where the
                        // closing move passes TransportSafeDistance.
                        stepOk = this._grippersComp.MoveGripperAbsMsX(axisX.GripName, beginX, (int)param.Speed, 100, 60);
                        if (!stepOk)
                        {
                            // The pre-grip opening reports GripOpenFail, the same alarm as the
                            // final closing move.
                            result.AlarmInfo = Lang.Resources.Localization.GripOpenFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // 针箱Z轴
                    var zAxis = _axesComp.Axes.First((p) => p.AxisType == AxisType.Z);
                    var realAxisZ = zAxis.GetPos();
                    // Z goes to ItemY1 only when it reads more than ItemY1 by over 0.01; a Z
                    // already at or below ItemY1 is left alone. Example: Z at 80 with ItemY1 10
                    // moves to 10, while Z at 5 stays at 5.
                    if (realAxisZ > param.ItemY1 && Math.Abs(realAxisZ - param.ItemY1) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY1,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.MoveGrip2TargetFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Looked up by name and cast to HXAxis; a name that resolves to another axis
                    // type throws into the catch.
                    HXAxis clampX = (HXAxis)_axesComp.FirstAxis(axisX.XName);
                    HXAxis clampY = (HXAxis)_axesComp.FirstAxis(axisX.YName);

                    // Each axis counts as off-safe only when it is more than 0.01 above its safe
                    // position; a position below never triggers a move. Example: XSafePos 30 with
                    // X at 45 sends X to 30, while X at 20 stays put.
                    bool needMoveTip = clampX.GetPos() - grip.XSafePos > 0.01f;
                    bool needMoveGrip = clampY.GetPos() - grip.YSafePos > 0.01f;
                    if (needMoveTip || needMoveGrip)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        // Only an off-safe axis receives its safe position; the other is commanded
                        // to its current reading. This retreat uses a fixed 100 instead of
                        // param.Speed.
                        stepOk = _axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            needMoveTip ? grip.XSafePos : clampX.GetPos(),
                            needMoveGrip ? grip.YSafePos : clampY.GetPos(),
                            100, true);
                        if (!stepOk)
                        {
                            // GoHomeFail is reused for every X/Y move in this method, so the alarm
                            // does not identify which X/Y step failed.
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // Only inside the retreat, the gripper goes to its Height when it is more
                        // than 0.1 away; when no retreat was needed this step is skipped too.
                        if (Math.Abs(axisGripper.GetPos() - axisGripper.Height) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                            stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, axisGripper.Height, (int)param.Speed, 0f, 60); //针箱夹手
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }

                    // Tips move to movey, keeping the spacing targets, only when the grippersZ
                    // snapshot is more than 1 away. Example: a snapshot of -20.5 with movey -21
                    // skips the move.
                    if (Math.Abs(grippersZ - movey) > 1)
                    {
                        SetCurrentMoveTipNames(axisX.TipNames);
                        stepOk = this._tipsComp.MoveTipsSafeDirZ(movey, tipPosZ, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.TipsCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // A nonzero ItemZTop or ItemYTop sends X and Y to the offset approach point
                    // first; for example, ItemX 100 and ItemZTop 5 give X 105. With both zero,
                    // only the YName axis goes to ItemY here.
                    if (param.ItemZTop != 0f || param.ItemYTop != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            param.ItemX + param.ItemZTop, param.ItemY + param.ItemYTop,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.YName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.YName, param.ItemY,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            // HomeFail is shared by this Y move and by the Z moves to ItemY2 and
                            // its offset.
                            result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // A nonzero AngleZ puts gripper Y at ItemZ + AngleZ first; the move to ItemZ
                    // further down replaces it, and the angle is applied again after the grip.
                    // Example: ItemZ 40 and AngleZ 2 give 42, then 40.
                    if (param.AngleZ != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                        stepOk = this._grippersComp.MoveGripperAbsMsY(axisX.GripName, param.ItemZ + param.AngleZ, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // A nonzero ItemY2Offset parks Z at ItemY2 + offset. The common descent later
                    // takes Z on to ItemY2, and after closing Z returns to the offset height at
                    // half speed.
                    if (param.ItemY2Offset != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2 + param.ItemY2Offset,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                    // In this case gripper Y reaches ItemZ before X and Y move onto the item.
                    stepOk = this._grippersComp.MoveGripperAbsMsY(axisX.GripName, param.ItemZ, (int)param.Speed, 0f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Final X/Y approach of this case; the common descent to ItemY2 starts from
                    // here.
                    SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                    stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                        param.ItemX, param.ItemY,
                        (int)param.Speed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else if (gripperOverSafe && !itemOverSafe)
                {
                    HXAxis tipclampy = _tipsComp.Axes.First(p => p.AxisType == AxisType.TipClapY);

                    HXAxis realY = _axesComp.Axes.First(p => p.AxisType == AxisType.Y);

                    // In this case the tip target follows the current Y reading instead of ItemY,
                    // with the same choice between 0 and HomeDir - 20.
                    var movetipY = (IsReverseY ? realY.GetPos() < grip.WorkSafeDistance : realY.GetPos() > grip.WorkSafeDistance) ? 0f : tipclampy.HomeDir - 20f;

                    var gripAxis = _grippersComp.Axes.First((p) => p.AxisType == AxisType.Grip);
                    var gripPos = gripAxis.GetPos();
                    var beginX = param.ItemZNum < 3 ? grip.GripOpenMini - grip.GripSafeDistance + param.ItemSZ * 2 :
                                                      grip.GripOpenMax - grip.GripSafeDistance + param.ItemSZ * 2;
                    if (Math.Abs(gripPos - beginX) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripXName });
                        stepOk = this._grippersComp.MoveGripperAbsMsX(axisX.GripName, beginX, (int)param.Speed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripOpenFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var realAxisZ = _axesComp.Axes.First(p => p.AxisType == AxisType.Z).GetPos();
                    // Same rule as in the first case: Z is only ever raised toward ItemY1 here,
                    // never lowered.
                    if (realAxisZ > param.ItemY1 && Math.Abs(realAxisZ - param.ItemY1) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY1,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.MoveGrip2TargetFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    HXAxis clampX = (HXAxis)_axesComp.FirstAxis(axisX.XName);
                    HXAxis clampY = (HXAxis)_axesComp.FirstAxis(axisX.YName);

                    bool needMoveTip = clampX.GetPos() - grip.XSafePos > 0.01f;
                    bool needMoveGrip = clampY.GetPos() - grip.YSafePos > 0.01f;
                    if (needMoveTip || needMoveGrip)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = _axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            needMoveTip ? grip.XSafePos : clampX.GetPos(),
                            needMoveGrip ? grip.YSafePos : clampY.GetPos(),
                            100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (Math.Abs(grippersZ - movetipY) > 1)
                    {
                        // The gripper is first brought to its Height when the tip move would cross
                        // TipSafePos + Length, that is when grippersZ and movetipY lie strictly on
                        // opposite sides of it. Example: TipSafePos 40 and Length 10 give 50; 30
                        // to 60 crosses, 30 to 45 does not, and a value of exactly 50 never counts
                        // as crossing.
                        if ((grippersZ < realY.TipSafePos + grip.Length) &&
                            movetipY > realY.TipSafePos + grip.Length
                            || grippersZ > realY.TipSafePos + grip.Length &&
                            movetipY < realY.TipSafePos + grip.Length)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                            stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, axisGripper.Height, (int)param.Speed, 0f, 60); //针箱夹手
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveTipNames(axisX.TipNames);
                        // Runs whether or not the gripper was raised; the crossing test above only
                        // adds the gripper move in front of it.
                        stepOk = this._tipsComp.MoveTipsSafeDirZ(movetipY, tipPosZ, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.TipsCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // In this case the angle is applied before the approach offsets, while the
                    // first case moves to the offset point before applying the angle.
                    if (param.AngleZ != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                        stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName,
                            param.ItemZ + param.AngleZ, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // There is no else here, so with both top offsets zero the Y axis is not
                    // pre-positioned in this case.
                    if (param.ItemZTop != 0f || param.ItemYTop != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            param.ItemX + param.ItemZTop, param.ItemY + param.ItemYTop,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.ItemY2Offset != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2 + param.ItemY2Offset,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                    // Gripper Y reaches ItemZ before the X/Y approach, as in the first case.
                    stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, param.ItemZ, (int)param.Speed, 0f, 60); //针箱夹手
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                    stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                        param.ItemX, param.ItemY,
                        (int)param.Speed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else if (gripperOverSafe && itemOverSafe)
                {
                    HXAxis tipclampy = _tipsComp.Axes.First(p => p.AxisType == AxisType.TipClapY);

                    HXAxis realY = _axesComp.Axes.First(p => p.AxisType == AxisType.Y);

                    // Computed first from the current Y reading; it is recomputed from ItemY below
                    // when Y has to cross WorkSafeDistance.
                    var movetipY = (IsReverseY ? realY.GetPos() < grip.WorkSafeDistance : realY.GetPos() > grip.WorkSafeDistance) ? 0f : tipclampy.HomeDir - 20f;

                    // True when the current Y reading and the target ItemY lie on different sides
                    // of WorkSafeDistance; relational operators bind tighter than ^, so two bools
                    // are compared. Example: WorkSafeDistance 200 and IsReverseY false: Y 250 with
                    // ItemY 150 gives true, and Y 250 with ItemY 300 gives false.
                    var needMoveAxisYAndTipGripCy = IsReverseY ? realY.GetPos() < grip.WorkSafeDistance ^ param.ItemY < grip.WorkSafeDistance :
                        realY.GetPos() > grip.WorkSafeDistance ^ param.ItemY > grip.WorkSafeDistance;

                    var gripAxis = _grippersComp.Axes.First((p) => p.AxisType == AxisType.Grip);
                    var gripPos = gripAxis.GetPos();
                    var beginX = param.ItemZNum < 3 ? grip.GripOpenMini - grip.GripSafeDistance + param.ItemSZ * 2 :
                                                      grip.GripOpenMax - grip.GripSafeDistance + param.ItemSZ * 2;
                    if (Math.Abs(gripPos - beginX) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripXName });
                        stepOk = this._grippersComp.MoveGripperAbsMsX(axisX.GripName, beginX, (int)param.Speed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripOpenFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var realAxisZ = _axesComp.Axes.First(p => p.AxisType == AxisType.Z).GetPos();
                    if (realAxisZ > param.ItemY1 && Math.Abs(realAxisZ - param.ItemY1) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY1,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.MoveGrip2TargetFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Uses the grippersZ snapshot, as the other cases do, with the same crossing
                    // rule applied before the tip move.
                    if (Math.Abs(grippersZ - movetipY) > 1)
                    {
                        if ((grippersZ < realY.TipSafePos + grip.Length) &&
                            movetipY > realY.TipSafePos + grip.Length
                            || grippersZ > realY.TipSafePos + grip.Length &&
                            movetipY < realY.TipSafePos + grip.Length)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                            stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, axisGripper.Height, (int)param.Speed, 0f, 60); //针箱夹手
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveTipNames(axisX.TipNames);
                        stepOk = this._tipsComp.MoveTipsSafeDirZ(movetipY, tipPosZ, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.TipsCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Crossing WorkSafeDistance: retreat X/Y if off-safe, bring the gripper to
                    // Height, move the tips for the target side, apply offsets, move X/Y onto the
                    // item, and only then move gripper Y to ItemZ.
                    if (needMoveAxisYAndTipGripCy)
                    {
                        HXAxis clampX = (HXAxis)_axesComp.FirstAxis(axisX.XName);
                        HXAxis clampY = (HXAxis)_axesComp.FirstAxis(axisX.YName);

                        bool needMoveTip = clampX.GetPos() - grip.XSafePos > 0.01f;
                        bool needMoveGrip = clampY.GetPos() - grip.YSafePos > 0.01f;
                        if (needMoveTip || needMoveGrip)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                            stepOk = _axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                                needMoveTip ? grip.XSafePos : clampX.GetPos(),
                                needMoveGrip ? grip.YSafePos : clampY.GetPos(),
                                100, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                        // Unlike the first case, this move depends neither on a position check nor
                        // on the retreat having happened.
                        stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, axisGripper.Height, (int)param.Speed, 0f, 60); //针箱夹手
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // Recomputed from the target ItemY so that the tips end up set for the
                        // side Y is moving to. Example: WorkSafeDistance 200, ItemY 150 and
                        // HomeDir 5 give -15.
                        movetipY = (IsReverseY ? param.ItemY < grip.WorkSafeDistance : param.ItemY > grip.WorkSafeDistance) ? 0f : tipclampy.HomeDir - 20f;

                        // Compared with the live TipClapY reading, because the grippersZ snapshot
                        // may no longer hold after the tip move above.
                        if (Math.Abs(tipclampy.GetPos() - movetipY) > 1)
                        {
                            SetCurrentMoveTipNames(axisX.TipNames);
                            stepOk = this._tipsComp.MoveTipsSafeDirZ(movetipY, tipPosZ, 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.TipsCloseFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.ItemZTop != 0f || param.ItemYTop != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                            stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                                param.ItemX + param.ItemZTop, param.ItemY + param.ItemYTop,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.AngleZ != 0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                            stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName,
                                param.ItemZ + param.AngleZ, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.ItemY2Offset != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                            stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2 + param.ItemY2Offset,
                                (int)param.Speed, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            param.ItemX, param.ItemY,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                        // Here gripper Y reaches ItemZ after X and Y arrive, the reverse of the
                        // order used in the other sequences.
                        stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, param.ItemZ, (int)param.Speed, 0f, 60); //针箱夹手
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        // Both Y positions are on the same side: no retreat and no second tip
                        // move, just angle, offsets, gripper Y to ItemZ and then the X/Y approach.
                        if (param.AngleZ != 0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                            stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName,
                                param.ItemZ + param.AngleZ, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.ItemZTop != 0f || param.ItemYTop != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                            stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                                param.ItemX + param.ItemZTop, param.ItemY + param.ItemYTop,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.ItemY2Offset != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                            stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2 + param.ItemY2Offset,
                                (int)param.Speed, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                        stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, param.ItemZ, (int)param.Speed, 0f, 60); //针箱夹手
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            param.ItemX, param.ItemY,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                else
                {
                    // Neither position is past SafePos, so the tips are left where they are; the
                    // sequence opens the gripper, raises Z, retreats X/Y if needed and then
                    // approaches as the other cases do.
                    var gripAxis = _grippersComp.Axes.First((p) => p.AxisType == AxisType.Grip);
                    var gripPos = gripAxis.GetPos();
                    var beginX = param.ItemZNum < 3 ? grip.GripOpenMini - grip.GripSafeDistance + param.ItemSZ * 2 :
                                                      grip.GripOpenMax - grip.GripSafeDistance + param.ItemSZ * 2;
                    if (Math.Abs(gripPos - beginX) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripXName });
                        stepOk = this._grippersComp.MoveGripperAbsMsX(axisX.GripName, beginX, (int)param.Speed, 100, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripOpenFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var realAxisZ = _axesComp.Axes.First(p => p.AxisType == AxisType.Z).GetPos();
                    if (realAxisZ > param.ItemY1 && Math.Abs(realAxisZ - param.ItemY1) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY1,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.MoveGrip2TargetFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    HXAxis clampX = (HXAxis)_axesComp.FirstAxis(axisX.XName);
                    HXAxis clampY = (HXAxis)_axesComp.FirstAxis(axisX.YName);

                    bool needMoveTip = clampX.GetPos() - grip.XSafePos > 0.01f;
                    bool needMoveGrip = clampY.GetPos() - grip.YSafePos > 0.01f;
                    if (needMoveTip || needMoveGrip)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = _axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            needMoveTip ? grip.XSafePos : clampX.GetPos(),
                            needMoveGrip ? grip.YSafePos : clampY.GetPos(),
                            100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // As in the second case, the angle comes before the approach offsets.
                    if (param.AngleZ != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                        stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName,
                            param.ItemZ + param.AngleZ, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.ItemZTop != 0f || param.ItemYTop != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                        stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                            param.ItemX + param.ItemZTop, param.ItemY + param.ItemYTop,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.ItemY2Offset != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2 + param.ItemY2Offset,
                            (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                    stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName, param.ItemZ, (int)param.Speed, 0f, 60); //针箱夹手
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                    stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                        param.ItemX, param.ItemY,
                        (int)param.Speed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Common descent: Z moves to the pick height ItemY2 only after X, Y and gripper Y
                // are at the item.
                SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2, (int)param.Speed,
                    true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripXName });
                // Gripper X closes to the opening gripOpening computed at the start. TransportSafeDistance
                // is passed here, which is why a zero value was rejected earlier.
                stepOk = _grippersComp.MoveGripperAbsMsX(axisX.GripName, gripOpening, (int)param.Speed, param.TransportSafeDistance, 60); //针箱夹手
                if (!stepOk)
                {
                    // The closing failure reports GripOpenFail, the same alarm as the pre-grip
                    // opening.
                    result.AlarmInfo = Lang.Resources.Localization.GripOpenFail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // After closing, Z returns to the offset height at half speed; (int)(Speed * 0.5f)
                // turns Speed 15 into 7.
                if (param.ItemY2Offset != 0f)
                {
                    SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                    stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName, param.ItemY2 + param.ItemY2Offset,
                        (int)(param.Speed * 0.5f), true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // With the item held, X and Y go back to the offset approach point whenever either
                // top offset is set.
                if (param.ItemZTop != 0f || param.ItemYTop != 0f)
                {
                    SetCurrentMoveAxisNames(new string[] { axisX.XName, axisX.YName });
                    stepOk = this._axesComp.TryMoveAbsXYZ(axisX.XName, axisX.YName,
                        param.ItemX + param.ItemZTop, param.ItemY + param.ItemYTop,
                        (int)param.Speed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GoHomeFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The angle is applied again with the item held, after gripper Y was set to ItemZ
                // for the descent.
                if (param.AngleZ != 0f)   //有偏转角
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisX.GripYName });
                    stepOk = _grippersComp.MoveGripperAbsMsY(axisX.GripName,
                        param.ItemZ + param.AngleZ, (int)param.Speed, 0f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Lang.Resources.Localization.GripCloseFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Without an offset, Z lifts by liftDistance (20) at half speed before the full retreat.
                // This happens only when ItemY2 - 20 > 20, that is ItemY2 > 40. Example: ItemY2
                // 100 lifts to 80, while ItemY2 40 skips this step.
                if (param.ItemY2Offset == 0f)
                {
                    if (param.ItemY2 - liftDistance > liftDistance)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                        stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName,
                            param.ItemY2 - liftDistance, (int)(param.Speed * 0.5f), true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Lang.Resources.Localization.B2WELLErr;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                // Final retreat at full speed to ItemY1, which the early check keeps at or before
                // ItemY2.
                SetCurrentMoveAxisNames(new string[] { axisX.ZName });
                stepOk = this._axesComp.TryMoveAbsZ(axisX.ZName,
                    param.ItemY1, (int)param.Speed, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = Lang.Resources.Localization.HomeFail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Second in-hand check, now with true; if it fails, the call reports failure even
                // though every move completed.
                stepOk = this._grippersComp.CheckObjectInHand(axisX.GripName, true, ref stateMatched, true);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = Lang.Resources.Localization.AppearTipGripStateError;
                    return result;
                }

                result.Result = ResultType.Success;
                // isGriped is set only on this path; every failing return leaves it as it was.
                isGriped = true;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the alarm; Success
                // is assigned only after the last step, so an exception from any step arrives
                // before it.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelled on every exit; cancelling is harmless when the monitor was never
                // started.
                cancelSource.Cancel();
                try
                {
                    // Waits for the monitor to end. A cancelled or faulted task makes Wait throw,
                    // and the throw is swallowed so the finally block always reaches the log.
                    taskAirPressure?.Wait();
                }
                catch (Exception) { /*操作已经取消*/ }
                // Logs the final result on every path, including exceptions and early returns.
                LogHelper.Info("Pick result: " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
