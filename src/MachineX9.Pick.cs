/*
 * Performs a gripper pick as one long, strictly ordered chain of axis moves and returns an
 * HxResult that starts as Fail and becomes Success only after the final in-hand check. Pick first
 * rejects the call on state, component and range checks. It then starts a background task that
 * drives the first axis set to zero while the foreground sequence aligns the tips. Next it takes
 * one of four approach paths, chosen from where the break axis is now and where
 * param.breakDistance would put it. Finally it closes the grip with param.force and lifts to
 * param.objectHeight; CheckAndResponseInterruptSignal runs after every move and can end the call,
 * and the finally block always cancels and waits for the background task.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// Returns on the first failed step, with AlarmInfo naming that step. Any exception thrown
        /// inside the try is returned as a Fail result rather than propagated.
        /// </summary>
        public override HxResult Pick(GripTransportMParam param)
        {
            // Runs before any GetLanguageInfo lookup in this method, including the default failure
            // text built on the next statement.
            SetLanguage();

            // Every early return below hands back this object with Result still Fail and only
            // AlarmInfo changed, except where a check helper replaces it through its out
            // parameter; only the success path near the end sets Success.
            HxResult result = new HxResult()
            {
                Information = GetLanguageInfo("GetInObjectFail"),
                Result = ResultType.Fail
            };

            // isOper holds the return value of the most recent device call and is overwritten by
            // each one, so it only ever describes the step just taken.
            bool isOper = false;
            // Filled by reference in CheckObjectInHand; both the entry check and the final check
            // require it to come back true.
            bool isObject = false;
            // Stays null when the method returns before the background move is started, which lets
            // the finally block skip waiting on it.
            Task taskOutHand = null;

            // The one token is handed both to Task.Factory.StartNew and to the MoveAbsAll call
            // inside OutHand, and is cancelled only in the finally block, so the background move
            // can be signalled however Pick ends.
            var cancellationTokenSource = new CancellationTokenSource();

            // Cleared at the start of every pick so an interrupt command set before this call does
            // not carry into this sequence.
            currentInterruptCammand = InterruptCammand.None;
            // Paired with the log write in the finally block, so each call records its parameters
            // on entry and its result on exit, even when it returns early.
            Log.Log_Write(WriteLog, $"{GetLanguageInfo("GripperGetInInvaildParam")}{FormatResult(param)}");

            //延迟偏移量 单位mm
            float normalOffset = 20;

            try
            {
                #region 本地函数

                // new float[4] is four zeros, so this drives every axis of AxisSets[0] to absolute
                // position zero. The cancellation token is passed as the move's interrupt signal,
                // so the Cancel call in the finally block reaches this move.
                Action OutHand = () =>
                {
                    _axesComp.MoveAbsAll(new float[4], AxisSets[0].Axes, movingInterruptSignal: cancellationTokenSource.Token);
                };
                #endregion
                // The state checks run in this order: connection, initialisation, homing,
                // emergency stop. The first one that fails alone decides the alarm text, and none
                // of them starts any motion.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = GetLanguageInfo("PlsInitAxis", "请初始所有化轴");
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = GetLanguageInfo("PlsHomeAxis", "请回零所有轴");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = GetLanguageInfo("EmgPlsCheck");
                    return result;
                }

                #region 获取设备
                // Every axis name used for the rest of the pick (grip, break, X, Y, Z and tip
                // axes) is taken from this axis set, so a set missing a name makes a later First
                // call throw into the catch block.
                var gripperAxisSet = (AxisSet)_axesComp.GetComponent(1);

                if (gripperAxisSet == null)
                {
                    result.AlarmInfo = GetLanguageInfo("AxisSetNotExist");
                    return result;
                }

                // Looked up and null-checked like the gripper set, so a missing component at index
                // 2 also stops the pick before anything moves.
                var tipsAxisSet = (AxisSet)_axesComp.GetComponent(2);
                if (tipsAxisSet == null)
                {
                    result.AlarmInfo = GetLanguageInfo("AxisSetNotExist");
                    return result;
                }

                // Equal heights pass this check. For example, objectHeight 120 with gripHeight 100
                // is rejected, while 100 and 100 is accepted.
                if (param.objectHeight > param.gripHeight)
                {
                    result.AlarmInfo = GetLanguageInfo("GripHeightLessObjectHeight");
                    return result;
                }

                // Collects the gripper-side targets for the range check: the grip axis feed
                // always, and the break distance only when the gripper can break.
                List<AxisPos> axisParameters = new List<AxisPos>();

                // The gripper is found by the axis set's name, so the gripper and the axis set
                // must share that name.
                HXGripper gripper = (HXGripper)_grippersComp.GetComponent(gripperAxisSet.Name);
                // feedD is the closing target for the grip axis. For example, MaxPositon 60,
                // MinPosition 10 and gripLength 5 with gripWidth below 3 gives 60 - 10 - 5*2 = 40.
                // For widths of 3 or more, getMinPosition() replaces MaxPositon as the starting
                // value. The same value is used for the closing move after the approach.
                float feedD = param.gripWidth < 3f ? gripper.MaxPositon - gripper.MinPosition - param.gripLength * 2 : gripper.getMinPosition() - gripper.MinPosition - param.gripLength * 2;
                axisParameters.Add(new AxisPos(gripperAxisSet.GripAxis, feedD));

                // Without CanBreak the break axis is left out of the range check, yet the approach
                // paths below still move it by name.
                if (gripper.CanBreak)
                {
                    axisParameters.Add(new AxisPos(gripperAxisSet.BreakAxis, param.breakDistance));
                }

                // The helper receives the current result and hands back a possibly updated one
                // through out; on false that returned object, carrying the helper's alarm, is what
                // Pick returns.
                if (!CheckGripperPosIsInRange(axisParameters, result, out result))
                    return result;

                List<AxisPos> armAxisParameters = new List<AxisPos>();
                // The arm targets checked here are the final Z and Y positions and two X
                // positions.
                armAxisParameters.Add(new AxisPos(gripperAxisSet.ZAxis, param.axisZpos));
                armAxisParameters.Add(new AxisPos(gripperAxisSet.YAxis, param.axisYpos));
                // XAxis is added twice on purpose so that both gripHeight, where the grip closes,
                // and objectHeight, where the object is carried, are checked against the X limits.
                armAxisParameters.Add(new AxisPos(gripperAxisSet.XAxis, param.gripHeight));
                armAxisParameters.Add(new AxisPos(gripperAxisSet.XAxis, param.objectHeight));
                if (!CheckAxisPosIsInRange(armAxisParameters, result, out result))
                    return result;

                // The background return-to-zero starts here, before the force check and the tip
                // moves. It runs at the same time as everything that follows until the finally
                // block cancels and waits for it.
                taskOutHand = Task.Factory.StartNew(OutHand, cancellationTokenSource.Token);

                // A zero force fails the pick before any foreground motion, with the message
                // followed by objectHeight. The background task has already been started, and the
                // finally block still cancels and waits for it.
                if (param.force == 0)
                {
                    result.AlarmInfo = $"{GetLanguageInfo("transHight")}{param.objectHeight}";
                    return result;
                }

                // This entry check passes false as its second argument. It must return true and
                // set isObject to true, or the pick stops with the occupied-gripper alarm.
                isOper = _grippersComp.CheckObjectInHand(gripperAxisSet.Name, false, ref isObject, true);
                if (!isOper || !isObject)
                {
                    result.AlarmInfo = GetLanguageInfo("GrppierOccupiedError");
                    return result;
                }

                // Each axis name of the gripper set is mapped to the axis object of the same name
                // in AxisSets[0]. First throws when a name has no match, and that exception ends
                // up in the catch block.
                var tipAxisArray = gripperAxisSet.Axes.Select(p => AxisSets[0].Axes.First(a => a.name == p)).ToList();

                // Collects the mapped axes whose bHas flag is false. If there are any, all tips of
                // the set go to Z zero before spacing is adjusted.
                var nullTipAxes = tipAxisArray.FindAll(p => p.bHas == false);

                if (nullTipAxes.Count() > 0)
                {
                    SetCurrentMoveTipNames(gripperAxisSet.TipNames, true);
                    // All of the set's TipNames are sent to Z 0.0 at velocity 100 in one call, one
                    // zero per tip name.
                    isOper = _tipsComp.MoveAbsZ(gripperAxisSet.TipNames, Enumerable.Repeat(0.0f, gripperAxisSet.TipNames.Length).ToArray(), 100);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("TipMoveError");
                        return result;
                    }
                    // Every device move below is followed by this same check. When it returns
                    // false, Pick returns the result it produced and the remaining moves are
                    // skipped.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Builds the target tip spacing: one entry of 9 per value it is compared with in
                // SeparationDistance, for example seven entries when TipsAll holds eight tips. An
                // empty TipsAll makes the count -1, and Enumerable.Repeat then throws into the
                // catch block.
                var aAxisArray = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count() - 1).ToArray();

                var tipSeps = _tipsComp.tips.SeparationDistance;
                // The tip height is read once here and reused by every later tip comparison in the
                // four branches. The spacing move below keeps Z at this same height, so the value
                // still holds after it.
                float curTipHeght = _tipsComp.GetAxis(gripperAxisSet.TipZNames[0]).position;

                bool isSeparation = false;

                // Stops at the first pair that differs by more than 0.1. For example, a spacing of
                // 9.05 counts as aligned, while 8.8 triggers the move. A SeparationDistance
                // shorter than aAxisArray throws an index exception into the catch block.
                for (int i = 0; i < aAxisArray.Length; i++)
                {
                    if (Math.Abs(aAxisArray[i] - tipSeps[i]) > 0.1)
                    {
                        isSeparation = true;

                        break;
                    }
                }

                if (isSeparation)
                {
                    SetCurrentMoveTipNames(gripperAxisSet.TipZNames, true);
                    // Passes the current height with the new spacings, so only the tip spacing
                    // changes here and the Z height stays as it was.
                    if (!(isOper = _tipsComp.MoveAbsZ(curTipHeght, aAxisArray, 100)))
                    {
                        result.AlarmInfo = GetLanguageInfo("TipMoveError");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion
                #region MyRegion

                // taskAxis is the break axis as the grippers component sees it; its live position
                // and SeparatePosition drive the branch choice and several moves below.
                var taskAxis = _grippersComp.Axes.First(p => p.name == gripperAxisSet.BreakAxis);
                // Resident recycling counts positions below the safety position as safe, and every
                // other model counts positions above it as safe. For example, with safety 50 and
                // Resident, a break axis at 30 is safe.
                bool isSafe = gripper.TipRecycleModel == RecycleType.Resident ? taskAxis.position < gripper.GetAxisSafetPosition() : taskAxis.position > gripper.GetAxisSafetPosition();
                // Applies the same side test to the requested breakDistance. Continuing the
                // example, a breakDistance of 70 fails it, so the pick takes the isSafe &&
                // !isCheckOk branch.
                bool isCheckOk = gripper.TipRecycleModel == RecycleType.Resident ? param.breakDistance < gripper.GetAxisSafetPosition() : param.breakDistance > gripper.GetAxisSafetPosition();
                // Break axis is now on the unsafe side but the target is on the safe side. Here
                // the tip height is set for the target Y, and the break axis goes to
                // SeparatePosition only when Z or Y first had to be pulled back.
                if (!isSafe && isCheckOk)
                {
                    var tipAxis = _tipsComp.Axes.First(p => p.name == gripperAxisSet.TipZNames[0]);
                    var axisY = _axesComp.Axes.First(p => p.name == gripperAxisSet.YAxis);
                    // This branch decides the tip height from the target param.axisYpos. For
                    // example, with IsReverseY false and EndTipYpos 200, a target of 250 gives 0,
                    // and a target of 150 gives the calibration position minus 20.
                    float zpos = (IsReverseY ? param.axisYpos < gripper.EndTipYpos : param.axisYpos > gripper.EndTipYpos) ? 0 : tipAxis.GetCalibrationPosition() - normalOffset;
                    var graxis = _grippersComp.Axes.First(p => p.name == gripperAxisSet.GripAxis);
                    var grPos = graxis.position;
                    // The grip opening before approach is wider than feedD by 2*(gripLength +
                    // releaseDistance). With MaxPositon 60, MinPosition 10 and releaseDistance 2,
                    // it is 60 - 10 + 4 = 54, against a feedD of 40.
                    var needPutTipPos = param.gripWidth < 3f ? gripper.MaxPositon - gripper.MinPosition + param.releaseDistance * 2 : gripper.getMinPosition() - gripper.MinPosition + param.releaseDistance * 2;
                    // Already within 0.1 of the opening counts as open, and no grip move is
                    // issued.
                    if (Math.Abs(grPos - needPutTipPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.GripAxis }, true);

                        // Opens with a fixed force argument of 100, unlike the closing move later,
                        // which uses param.force.
                        isOper = _grippersComp.MoveAbsToWantedPosition(gripperAxisSet.Name, needPutTipPos, param.moveVelocity, 100f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierPosAbnormal");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var currentP = _axesComp.Axes.First(p => p.name == gripperAxisSet.XAxis).position;
                    // X moves to objectHeight only when it is numerically greater by more than
                    // 0.01. An X at or below objectHeight is left where it is.
                    if (currentP > param.objectHeight && Math.Abs(currentP - param.objectHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);

                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.objectHeight, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var zAxis = _axesComp.GetAxis(gripperAxisSet.ZAxis);
                    var yAxis = _axesComp.GetAxis(gripperAxisSet.YAxis);
                    // Each of Z and Y counts as beyond its open position only when it exceeds that
                    // position by more than 0.01. For example, GripOpenPosition 30 with Z at 45 is
                    // beyond; TransportOpenPosition 20 with Y at 10 is not.
                    var isGripInOpenRange = zAxis.position - gripper.GripOpenPosition > 0.01f;

                    var isTxis0InOpenRange = yAxis.position - gripper.TransportOpenPosition > 0.01f;

                    if (isGripInOpenRange || isTxis0InOpenRange)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);

                        // Only the axis that is beyond is moved to its open position; the other is
                        // sent to its own current position, so with the numbers above Z goes to 30
                        // and Y stays at 10. The velocity here is a fixed 100, not
                        // param.moveVelocity.
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis,
                            isGripInOpenRange ? gripper.GripOpenPosition : zAxis.position,
                            isTxis0InOpenRange ? gripper.TransportOpenPosition : yAxis.position, 100, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // Nested in the open-position block, so in this branch the break axis is
                        // sent to SeparatePosition only after a Z/Y pull-back, and only when it is
                        // more than 0.1 away.
                        if (Math.Abs(taskAxis.position - taskAxis.SeparatePosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                            isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, taskAxis.SeparatePosition, param.moveVelocity, 0f, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("GrippierPosMoveAbnormal");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }

                    // Tips move only when the computed height differs from the height read at the
                    // start by more than 1.
                    if (Math.Abs(curTipHeght - zpos) > 1f)
                    {
                        SetCurrentMoveTipNames(gripperAxisSet.TipZNames, true);
                        isOper = _tipsComp.MoveAbsZ(zpos, aAxisArray, 100);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TipMoveError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // With any Z or Y offset, both axes go to the offset point, and the final Z/Y
                    // move below takes them to the exact target. Without offsets only Y moves now,
                    // and Z reaches axisZpos in that final move.
                    if (param.zOffset != 0 || param.yOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos + param.zOffset, param.axisYpos + param.yOffset, param.moveVelocity, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.YAxis }, true);
                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.YAxis, param.axisYpos, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // With a grip offset, the break axis first goes to breakDistance + gripOffset;
                    // the unconditional move further down then sets it to breakDistance exactly.
                    if (param.gripOffset != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                        isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance + param.gripOffset, param.moveVelocity, 0f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // With an X offset, X goes to gripHeight + xOffset before the final Z/Y move.
                    // The common phase after the branches then moves X to gripHeight itself.
                    if (param.xOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight + param.xOffset, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The break axis always ends this branch at breakDistance, the position that
                    // passed the safe-side check.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                    isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance, param.moveVelocity, 0f, 60);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Puts Z and Y on the exact grip target, removing any offset used above,
                    // before X descends in the common phase.
                    SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                    isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos, param.axisYpos, param.moveVelocity, true);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else if (isSafe && !isCheckOk)
                {
                    var tipAxis = _tipsComp.Axes.First(p => p.name == gripperAxisSet.TipZNames[0]);
                    var axisY = _axesComp.Axes.First(p => p.name == gripperAxisSet.YAxis);
                    // Unlike the branch above, the current axisY.position decides the tip height
                    // here, not the target Y.
                    float zpos = (IsReverseY ? axisY.position < gripper.EndTipYpos : axisY.position > gripper.EndTipYpos) ? 0 : tipAxis.GetCalibrationPosition() - normalOffset;
                    var graxis = _grippersComp.Axes.First(p => p.name == gripperAxisSet.GripAxis);
                    var grPos = graxis.position;
                    // Same opening width as in the other branches, wider than feedD by
                    // 2*(gripLength + releaseDistance).
                    var needPutTipPos = param.gripWidth < 3f ? gripper.MaxPositon - gripper.MinPosition + param.releaseDistance * 2 : gripper.getMinPosition() - gripper.MinPosition + param.releaseDistance * 2;
                    if (Math.Abs(grPos - needPutTipPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.GripAxis }, true);

                        isOper = _grippersComp.MoveAbsToWantedPosition(gripperAxisSet.Name, needPutTipPos, param.moveVelocity, 100f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierPosAbnormal");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Same rule as before: X moves down to objectHeight only when it is above it
                    // by more than 0.01.
                    var currentP = _axesComp.Axes.First(p => p.name == gripperAxisSet.XAxis).position;
                    if (currentP > param.objectHeight && Math.Abs(currentP - param.objectHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);

                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.objectHeight, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var zAxis = _axesComp.GetAxis(gripperAxisSet.ZAxis);
                    var yAxis = _axesComp.GetAxis(gripperAxisSet.YAxis);
                    // Same more-than-0.01 test on Z and Y against their open positions.
                    var isGripInOpenRange = zAxis.position - gripper.GripOpenPosition > 0.01f;

                    var isTxis0InOpenRange = yAxis.position - gripper.TransportOpenPosition > 0.01f;

                    if (isGripInOpenRange || isTxis0InOpenRange)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);

                        // Moves only the axis that is beyond its open position, at the fixed
                        // velocity 100. In this branch the pull-back is not followed by a break
                        // move.
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis,
                            isGripInOpenRange ? gripper.GripOpenPosition : zAxis.position,
                            isTxis0InOpenRange ? gripper.TransportOpenPosition : yAxis.position, 100, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (Math.Abs(curTipHeght - zpos) > 1f)
                    {
                        // Because && binds before ||, this is true only when the current tip
                        // height and zpos lie strictly on opposite sides of
                        // axisY.ReferencePosition + EndTipZpos. For example, with that sum at 50,
                        // a move from 10 to 80 crosses, a move from 10 to 40 does not, and a value
                        // exactly equal to 50 never counts as crossing.
                        if (
                            (curTipHeght < axisY.ReferencePosition + gripper.EndTipZpos)
                            &&
                            (zpos > axisY.ReferencePosition + gripper.EndTipZpos)
                            ||
                            (curTipHeght > axisY.ReferencePosition + gripper.EndTipZpos)
                            &&
                            (zpos < axisY.ReferencePosition + gripper.EndTipZpos)
                            )
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                            // The separation target comes from taskAxis, the break axis read
                            // before the branch choice, and is issued with no tolerance check.
                            isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, taskAxis.SeparatePosition, param.moveVelocity, 0f, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveTipNames(gripperAxisSet.TipZNames, true);
                        // The tip move happens after any separation move above, so the break axis
                        // is already at SeparatePosition when the tips cross the reference height.
                        isOper = _tipsComp.MoveAbsZ(zpos, aAxisArray, 100);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TipMoveError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // In this branch the grip-offset break move comes before the Z/Y offset move,
                    // the reverse of the first branch.
                    if (param.gripOffset != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                        isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance + param.gripOffset, param.moveVelocity, 0f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    if (param.zOffset != 0 || param.yOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos + param.zOffset, param.axisYpos + param.yOffset, param.moveVelocity, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // X offset move, at param.moveVelocity; the common phase later moves X to
                    // gripHeight and may repeat this offset at half speed.
                    if (param.xOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight + param.xOffset, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The break axis ends this branch at the unsafe-side breakDistance, after the
                    // tips already hold their height for the current Y.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                    isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance, param.moveVelocity, 0f, 60);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Final Z/Y placement on the exact target, after the break axis has reached
                    // breakDistance.
                    SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                    isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos, param.axisYpos, param.moveVelocity, true);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else if (isSafe && isCheckOk)
                {
                    var tipAxis = _tipsComp.Axes.First(p => p.name == gripperAxisSet.TipZNames[0]);
                    var axisY = _axesComp.Axes.First(p => p.name == gripperAxisSet.YAxis);
                    // As in the previous branch, the current Y decides this first tip height.
                    float zpos = (IsReverseY ? axisY.position < gripper.EndTipYpos : axisY.position > gripper.EndTipYpos) ? 0 : tipAxis.GetCalibrationPosition() - normalOffset;

                    // Since ^ binds more loosely than < and >, each side is a full comparison.
                    // isCrossing is true when the current and target Y lie on different sides of
                    // EndTipYpos; for example, with IsReverseY false and EndTipYpos 100, Y at 120
                    // and target 80 gives true ^ false = true.
                    var isCrossing = IsReverseY ? axisY.position < gripper.EndTipYpos ^ param.axisYpos < gripper.EndTipYpos : axisY.position > gripper.EndTipYpos ^ param.axisYpos > gripper.EndTipYpos;

                    var graxis = _grippersComp.Axes.First(p => p.name == gripperAxisSet.GripAxis);
                    var grPos = graxis.position;
                    // Grip opening before the approach, the same formula as in the other branches.
                    var needPutTipPos = param.gripWidth < 3f ? gripper.MaxPositon - gripper.MinPosition + param.releaseDistance * 2 : gripper.getMinPosition() - gripper.MinPosition + param.releaseDistance * 2;
                    if (Math.Abs(grPos - needPutTipPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.GripAxis }, true);

                        isOper = _grippersComp.MoveAbsToWantedPosition(gripperAxisSet.Name, needPutTipPos, param.moveVelocity, 100f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierPosAbnormal");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var currentP = _axesComp.Axes.First(p => p.name == gripperAxisSet.XAxis).position;
                    // X moves down to objectHeight only when it is more than 0.01 above it, before
                    // any tip or Y movement.
                    if (currentP > param.objectHeight && Math.Abs(currentP - param.objectHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);

                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.objectHeight, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // This tip adjustment happens before any Z/Y pull-back in this branch, using
                    // the same crossing test against the reference height.
                    if (Math.Abs(curTipHeght - zpos) > 1f)
                    {
                        if (
                            (curTipHeght < axisY.ReferencePosition + gripper.EndTipZpos)
                            &&
                            (zpos > axisY.ReferencePosition + gripper.EndTipZpos)
                            ||
                            (curTipHeght > axisY.ReferencePosition + gripper.EndTipZpos)
                            &&
                            (zpos < axisY.ReferencePosition + gripper.EndTipZpos)
                            )
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                            // Separation before the tips cross the reference height, with no
                            // tolerance check against the current break position.
                            isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, taskAxis.SeparatePosition, param.moveVelocity, 0f, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveTipNames(gripperAxisSet.TipZNames, true);
                        // Sets the tips for the current Y side; if Y later crosses EndTipYpos, the
                        // height is recomputed below.
                        isOper = _tipsComp.MoveAbsZ(zpos, aAxisArray, 100);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TipMoveError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Y will cross EndTipYpos. The sequence pulls Z/Y back if needed, separates
                    // the break axis, re-sets the tip height for the target side, and then
                    // approaches.
                    if (isCrossing)
                    {
                        var zAxis = _axesComp.GetAxis(gripperAxisSet.ZAxis);
                        var yAxis = _axesComp.GetAxis(gripperAxisSet.YAxis);
                        var isGripInOpenRange = zAxis.position - gripper.GripOpenPosition > 0.01f;

                        var isTxis0InOpenRange = yAxis.position - gripper.TransportOpenPosition > 0.01f;

                        // Same beyond-open test and pull-back as in the other branches, here only
                        // when Y is about to cross.
                        if (isGripInOpenRange || isTxis0InOpenRange)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);

                            isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis,
                                isGripInOpenRange ? gripper.GripOpenPosition : zAxis.position,
                                isTxis0InOpenRange ? gripper.TransportOpenPosition : yAxis.position, 100, true);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                        // Unlike the first branch, the separation move here is unconditional, with
                        // no 0.1 check against the break axis's current position.
                        isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, taskAxis.SeparatePosition, param.moveVelocity, 0f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // Recomputed from the target param.axisYpos and compared with the live
                        // tipAxis.position, because the tips may already have moved at the earlier
                        // tip move.
                        zpos = (IsReverseY ? param.axisYpos < gripper.EndTipYpos : param.axisYpos > gripper.EndTipYpos) ? 0 : tipAxis.GetCalibrationPosition() - normalOffset;
                        if (Math.Abs(tipAxis.position - zpos) > 1f)
                        {
                            SetCurrentMoveTipNames(gripperAxisSet.TipZNames, true);
                            isOper = _tipsComp.MoveAbsZ(zpos, aAxisArray, 100);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("TipMoveError");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        // Z/Y offset first in this crossing path, then the grip offset, matching
                        // the first branch's order.
                        if (param.zOffset != 0 || param.yOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                            isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos + param.zOffset, param.axisYpos + param.yOffset, param.moveVelocity, true);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        if (param.gripOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                            isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance + param.gripOffset, param.moveVelocity, 0f, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        // Optional X offset before the final Z/Y placement.
                        if (param.xOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                            isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight + param.xOffset, param.moveVelocity, true, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        // In this crossing path Z/Y reach the exact target before the break axis
                        // returns to breakDistance, the reverse of the order used in the other
                        // paths.
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos, param.axisYpos, param.moveVelocity, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                        // Moves the break axis back from SeparatePosition, or from breakDistance +
                        // gripOffset, to breakDistance, once Y is on the target side.
                        isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance, param.moveVelocity, 0f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        // Grip offset, Z/Y offset and X offset run in this order, and each only
                        // when nonzero.
                        if (param.gripOffset != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                            isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance + param.gripOffset, param.moveVelocity, 0f, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        if (param.zOffset != 0 || param.yOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                            isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos + param.zOffset, param.axisYpos + param.yOffset, param.moveVelocity, true);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        if (param.xOffset != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                            isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight + param.xOffset, param.moveVelocity, true, 60);
                            if (!isOper)
                            {
                                result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The break axis ends at breakDistance before Z/Y reach the exact target.
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                        isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance, param.moveVelocity, 0f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // Final Z/Y placement for the non-crossing safe path.
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos, param.axisYpos, param.moveVelocity, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                else
                {
                    var graxis = _grippersComp.Axes.First(p => p.name == gripperAxisSet.GripAxis);
                    var grPos = graxis.position;
                    // Same opening width as in the other branches.
                    var needPutTipPos = param.gripWidth < 3f ? gripper.MaxPositon - gripper.MinPosition + param.releaseDistance * 2 : gripper.getMinPosition() - gripper.MinPosition + param.releaseDistance * 2;
                    if (Math.Abs(grPos - needPutTipPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.GripAxis }, true);

                        isOper = _grippersComp.MoveAbsToWantedPosition(gripperAxisSet.Name, needPutTipPos, param.moveVelocity, 100f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierPosAbnormal");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var currentP = _axesComp.Axes.First(p => p.name == gripperAxisSet.XAxis).position;
                    // X moves down to objectHeight only when more than 0.01 above it.
                    if (currentP > param.objectHeight && Math.Abs(currentP - param.objectHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);

                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.objectHeight, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var zAxis = _axesComp.GetAxis(gripperAxisSet.ZAxis);
                    var yAxis = _axesComp.GetAxis(gripperAxisSet.YAxis);
                    var isGripInOpenRange = zAxis.position - gripper.GripOpenPosition > 0.01f;

                    var isTxis0InOpenRange = yAxis.position - gripper.TransportOpenPosition > 0.01f;

                    // Pull-back of whichever of Z or Y is beyond its open position, at velocity
                    // 100.
                    if (isGripInOpenRange || isTxis0InOpenRange)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);

                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis,
                            isGripInOpenRange ? gripper.GripOpenPosition : zAxis.position,
                            isTxis0InOpenRange ? gripper.TransportOpenPosition : yAxis.position, 100, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Grip offset comes before the Z/Y offset in this path, as in the second
                    // branch.
                    if (param.gripOffset != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                        isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance + param.gripOffset, param.moveVelocity, 0f, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    if (param.zOffset != 0 || param.yOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                        isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos + param.zOffset, param.axisYpos + param.yOffset, param.moveVelocity, true);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Optional X offset before the final break and Z/Y moves.
                    if (param.xOffset != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight + param.xOffset, param.moveVelocity, true, 60);
                        if (!isOper)
                        {
                            result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                    // The break axis is set to breakDistance before Z/Y go to the exact target.
                    isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance, param.moveVelocity, 0f, 60);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                    // Final approach placement; after this every branch continues with the same
                    // grip phase below.
                    isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos, param.axisYpos, param.moveVelocity, true);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                }
                #endregion
                #region 

                // The common grip phase starts here: X goes to gripHeight, which the earlier check
                // guarantees is at least objectHeight.
                SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);

                isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight, param.moveVelocity, true, 60);
                if (!isOper)
                {
                    result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.GripAxis }, true);

                // Closes the grip to feedD with param.force, the only move that uses the caller's
                // force. The approach opening was wider by 2*(gripLength + releaseDistance), for
                // example 54 opening to 40.
                isOper = _grippersComp.MoveAbsToWantedPosition(gripperAxisSet.Name, feedD, param.moveVelocity, param.force, 60);
                if (!isOper)
                {
                    result.AlarmInfo = GetLanguageInfo("GrippierActionAbnormal");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                if (param.xOffset != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                    // The offset move after closing runs at half the move velocity, truncated to
                    // int, so a velocity of 25 becomes 12.
                    isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight + param.xOffset, (int)(param.moveVelocity * 0.5f), true, 60);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Z/Y offset after gripping, at full move velocity.
                if (param.zOffset != 0 || param.yOffset != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { gripperAxisSet.ZAxis, gripperAxisSet.YAxis }, true);
                    isOper = _axesComp.MoveAbsToTarget(gripperAxisSet.ZAxis, gripperAxisSet.YAxis, param.axisZpos + param.zOffset, param.axisYpos + param.yOffset, param.moveVelocity, true);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("YZGroupTransing");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Grip offset on the break axis after gripping; it is not undone before the lift.
                if (param.gripOffset != 0)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxisSet.BreakAxis }, true);

                    isOper = _grippersComp.MoveBreakAbsToWantedPosition(gripperAxisSet.Name, param.breakDistance + param.gripOffset, param.moveVelocity, 0f, 60);
                    if (!isOper)
                    {
                        result.AlarmInfo = GetLanguageInfo("GrippierFollow");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }


                // An intermediate X step of 20 down from gripHeight happens only without an X
                // offset and only when gripHeight exceeds 40. For example, gripHeight 100 steps to
                // 80 at half velocity, while gripHeight 40 skips the step.
                if (param.xOffset == 0)
                {
                    if (param.gripHeight - normalOffset > normalOffset)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                        isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.gripHeight - normalOffset, (int)(param.moveVelocity * 0.5f), true, 60);
                        if (!isOper)
                        {
                            // This failure reports the YZGroupHaveinTipsError text even though the
                            // move is on X.
                            result.AlarmInfo = GetLanguageInfo("YZGroupHaveinTipsError");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                }

                SetCurrentMoveAxisNames(new string[] { gripperAxisSet.XAxis }, true);
                // Carries the gripped object to objectHeight at full move velocity, whichever
                // intermediate X moves happened before.
                isOper = _axesComp.MoveAbsToWantedPosition(gripperAxisSet.XAxis, param.objectHeight, param.moveVelocity, true, 60);
                if (!isOper)
                {
                    result.AlarmInfo = GetLanguageInfo("TransXAxisError");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The final check passes true, where the entry check passed false. It must again
                // return true and set isObject to true for the pick to succeed.
                isOper = _grippersComp.CheckObjectInHand(gripperAxisSet.Name, true, ref isObject, true);
                if (!isOper || !isObject)
                {
                    result.AlarmInfo = GetLanguageInfo("GrppierOccupiedError");
                    return result;
                }

                // Reached only after every move and check above has passed. isGriped is set only
                // on this path and is left untouched by every failure path.
                result.Result = ResultType.Success;
                isGriped = true;
                return result;
                #endregion
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the alarm, and
                // Result keeps the Fail value from the start.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancel runs first, so the token passed to MoveAbsAll is signalled before Wait
                // blocks on the task. This happens on success, on every early return and after an
                // exception.
                cancellationTokenSource.Cancel();
                try
                {
                    if (taskOutHand != null)
                    {
                        // Wait rethrows when the task faulted, or was cancelled before it ran
                        // because the token was already set. The empty catch absorbs that, so the
                        // result being returned is never replaced by the background task's
                        // outcome.
                        taskOutHand.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result, success or failure, after the background task has been
                // dealt with.
                Log.Log_Write(WriteLog, $"{GetLanguageInfo("GripperGetIn")}{FormatResult(result)}");
            }
        }
    }
}
