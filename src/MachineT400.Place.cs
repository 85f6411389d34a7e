/*
 * Places the object held by the gripper on axis set 1 at the load position given in a
 * GripTransportMParam, and returns an HxResult that is Fail unless every step succeeds. Place
 * first runs guard checks: connection, initialize, home and emergency stop state, the two axis
 * sets, a computed release height and the range of every target. It then confirms an object is in
 * hand and brings the tips, U, Z, X/Y and gripper axes into a start pose. The route to that pose
 * is picked by comparing the current Z position and the requested ready position with the
 * gripper's release height. The move ends with a two-speed descent on Z, a gripper Z release, a
 * second object check and a return to SkCzHeight, while a background task started before the first
 * move runs until the finally block cancels and awaits it.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Place(GripTransportMParam param)
        {
            // userResult starts as Fail and only becomes Success on the last successful step, so
            // every early return below reports Fail with AlarmInfo set to the reason.
            SetLanguage();
            HxResult userResult = new HxResult() { Information = Strings.Current.Strings_Info_ContinueSuccess, Result = ResultType.Fail };
            bool moveRes = false;
            bool objState = false;
            Task ignoreTask = null;
            var cts = new CancellationTokenSource();
            // This static command is shared through MachineBase, so clearing it here means the
            // interrupt checks in this run start from None rather than from a value set by an
            // earlier command.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // Both this entry log and the exit log in finally use the same tag, so a request and
            // its result can be paired in the log.
            Log.WriteLog("GetCassette", "{0}", new object[] { param });
            // Distance above SkMasterTBHeight where the Z descent switches to half speed; see the
            // slow-down step near the end.
            var slowDownHeight = 20f;

            try
            {
                // The four state guards run in this order, so when several conditions fail only
                // the first one's message is reported.
                if (!Connected)
                {
                    userResult.AlarmInfo = GetConnectInfo();
                    return userResult;
                }
                if (!isInitialize)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_ServiceNotInitialize;
                    return userResult;
                }
                if (!isHome)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_ServiceNotHome;
                    return userResult;
                }
                if (isEMGStop)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_ServiceEmergencyStop;
                    return userResult;
                }

                // Both axis sets must resolve before any motion; only set 1 is used for moves
                // below, but a missing set 2 still aborts with the same alarm.
                var axisSet = (AxisSet)_axesComp.GetAxesByID(1); //No1 AxisSet
                if (axisSet == null)
                {
                    userResult.AlarmInfo = Properties.Resources.GetAxesByIDFailed;
                    return userResult;
                }
                var secondAxisSet = (AxisSet)_axesComp.GetAxesByID(2); //No2 AxisSet
                if (secondAxisSet == null)
                {
                    userResult.AlarmInfo = Properties.Resources.GetAxesByIDFailed;
                    return userResult;
                }

                // A null gripper or an axis name with no match makes the following lines throw;
                // the catch block turns that exception into AlarmInfo.
                var gripper = (HXGripper)_grippersComp.GetGripperByName(axisSet.GripperName);
                var gripperZAxis = _grippersComp.Axes.First(ax => ax.Name == axisSet.GripperZAxisName);
                // Release height is a Z target for the gripper: the top-based base height is used
                // when SkTopCropBtmHeight is under 3, otherwise the bottom-based one, minus
                // SkOffsetZ plus twice SkBtmToTopHeight. Example: SkTopCropBtmHeight 2,
                // SkPlaceTopZHeight 50, SkOffsetZ 5, SkBtmToTopHeight 10 gives 50 - 5 + 20 = 65.
                var releaseAbsZHeight = param.SkTopCropBtmHeight < 3 ? gripper.SkPlaceTopZHeight - gripper.SkOffsetZ + param.SkBtmToTopHeight * 2 : gripper.SkPlaceBtmZHeight - gripper.SkOffsetZ + param.SkBtmToTopHeight * 2;
                // The computed height must lie within 0 and the gripper Z axis Limit, inclusive;
                // with Limit 60 the example value 65 is rejected before anything moves.
                if (releaseAbsZHeight < 0 || releaseAbsZHeight > gripperZAxis.Limit)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_GripperPlaceOverRange;
                    return userResult;
                }

                // SkCzHeight may equal SkMasterTBHeight but not exceed it, because the sequence
                // moves Z down to SkCzHeight, descends to SkMasterTBHeight and returns to
                // SkCzHeight.
                if (param.SkCzHeight > param.SkMasterTBHeight)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_ServicePrepareParamIllegal;
                    return userResult;
                }

                // The ready position is range-checked only when the gripper reports CanPreparePos;
                // otherwise an empty list goes to CheckGripperPosIsInRange.
                var gripperPosList = new List<AxisPos>();
                if (gripper.CanPreparePos) gripperPosList.Add(new AxisPos(axisSet.GripperAxisName, param.SkReadyPosition));
                if (!CheckGripperPosIsInRange(gripperPosList, userResult, out userResult)) return userResult;
                // Both Z targets are checked against the same Z axis, and every X, Y and Z target
                // is validated before the first motion command.
                var axisPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(axisSet.AxisXName, param.CaLoad1Position));
                axisPosList.Add(new AxisPos(axisSet.AxisYName, param.CaLoad2Position));
                axisPosList.Add(new AxisPos(axisSet.AxisZName, param.SkMasterTBHeight));
                axisPosList.Add(new AxisPos(axisSet.AxisZName, param.SkCzHeight));
                if (!CheckAxisPosIsInRange(axisPosList, userResult, out userResult)) return userResult;

                // The task is started after validation, so the early returns above leave
                // ignoreTask null and finally skips the wait.
                ignoreTask = Task.Factory.StartNew(() => IgnoreMFromInterrupt(), cts.Token);

                // Passing true as the second argument and requiring objState to come back true
                // makes the place abort before any motion if the check fails or reports no object.
                moveRes = _grippersComp.CheckObjectInHand(axisSet.GripperName, true, ref objState, true);
                if (!moveRes || !objState)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_GripperCheckObjectFailed;
                    return userResult;
                }

                // Every axis name in the set is resolved; if any of them is beltless, all tips are
                // sent to Z 0 before the other axes move.
                var skEles = axisSet.AxisNames.Select((i) => { return _axesComp.GetAxisByName(i); }).ToList();
                var skBelts = skEles.FindAll((e) => (e.IsBeltless));
                if (skBelts.Count() > 0)
                {
                    SetCurrentMoveTipNames(axisSet.TipNames, true);
                    // One target of 0 is built per tip name, so the array length always matches
                    // TipNames.
                    moveRes = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(0f, axisSet.TipNames.Length).ToArray(), 100);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_TipMoveFailed; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                }

                // The tip axis is only commanded when it is more than 0.01 away from
                // preReleaseZHeight, which avoids a redundant move when it is already there.
                var preReleaseZHeight = 9f;
                var curReqZHeight = _tipsComp.GetAxisByName(axisSet.TipAxisName).CurMPosition;
                if (Math.Abs(curReqZHeight - preReleaseZHeight) > 0.01)
                {
                    moveRes = _tipsComp.MoveAbsZ(preReleaseZHeight, 100);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_GripperMovePosError; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                }

                // Two comparisons against SkReleaseZHeight choose one of four routes to the start
                // pose: current Z position above it, and requested ready position above it. Each
                // combination of the two flags selects exactly one branch.
                var mAxis = _grippersComp.Axes.First((ax) => { return ax.Name == axisSet.AxisZName; });
                var isGTreleaseAbsZHeight = mAxis.CurMPosition > gripper.SkReleaseZHeight;
                var isGTreleaseZHeight = param.SkReadyPosition > gripper.SkReleaseZHeight;
                // Route 1, Z at or below release height while the ready position is above it: U,
                // then Z, then X/Y to the load position, then the gripper to ready.
                if (!isGTreleaseAbsZHeight & isGTreleaseZHeight)
                {
                    var ukAxis = _axesComp.Axes.First((ax) => { return ax.Name == axisSet.AxisUName; });//unknown-axes
                    var tpAxis = _axesComp.Axes.First((ax) => { return ax.Name == axisSet.AxisYName; });//taper-axes
                    // The U target follows the target Y: 0 when CaLoad2Position is beyond
                    // SkSafeYPosition, otherwise 20 short of the U Limit. Example: Limit 300 and
                    // CaLoad2Position not beyond the safe Y gives 280.
                    var ukPos = param.CaLoad2Position > gripper.SkSafeYPosition ? 0 : ukAxis.Limit - 20f;
                    if (Math.Abs(ukAxis.CurMPosition - ukPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisUName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisUName.ToString(), ukPos, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var zAxisCPos = _axesComp.Axes.First((a) => { return a.Name == axisSet.AxisZName; }).CurMPosition;
                    // Z is only commanded when it is currently above SkCzHeight by more than 0.01;
                    // at or below SkCzHeight it is left where it is.
                    if (zAxisCPos > param.SkCzHeight && Math.Abs(zAxisCPos - param.SkCzHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName, param.SkCzHeight, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                    moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, param.CaLoad1Position, param.CaLoad2Position, (int)param.SkGripMotorSpeedPercent, true);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;

                    var targetGripperAxis = _grippersComp.Axes.First((i) => { return i.Name == axisSet.GripperAxisName; });
                    // The gripper uses a wider tolerance of 0.1 than the 0.01 used for the other
                    // axes before it skips its ready move.
                    if (Math.Abs(targetGripperAxis.CurMPosition - param.SkReadyPosition) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                        moveRes = _grippersComp.MoveAbsNoWait(axisSet.GripperName, param.SkReadyPosition, (int)param.SkGripMotorSpeedPercent, 0f, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                }
                else if (isGTreleaseAbsZHeight && !isGTreleaseZHeight)
                {
                    var ukAxis = _axesComp.Axes.First((ax) => { return ax.Name == axisSet.AxisUName; });
                    var tpAxis = _axesComp.Axes.First((ax) => { return ax.Name == axisSet.AxisYName; });
                    // Unlike route 1, the U target here depends on the current Y position, not on
                    // the target Y.
                    var toPos = tpAxis.CurMPosition > gripper.SkSafeYPosition ? 0 : ukAxis.Limit - 20f;
                    if (Math.Abs(ukAxis.CurMPosition - toPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisUName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisUName.ToString(), toPos, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var zAxisCPos = _axesComp.Axes.First((a) => { return a.Name == axisSet.AxisZName; }).CurMPosition;
                    if (zAxisCPos > param.SkCzHeight && Math.Abs(zAxisCPos - param.SkCzHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName, param.SkCzHeight, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var planarAxisX = (HXAxis)_axesComp.GetAxisByName(axisSet.AxisXName);
                    var planarAxisY = (HXAxis)_axesComp.GetAxisByName(axisSet.AxisYName);
                    // Each flag is true only when the current position exceeds the empty-place
                    // position by more than 0.01. Example: X 150 with empty-place X 120 sets
                    // isDiffX; Y 90 with empty-place Y 100 does not, so Y is sent to its current
                    // 90.
                    var isDiffX = planarAxisX.CurMPosition - gripper.SkEmptyPlaceXPosition > 0.01f;
                    var isDiffY = planarAxisY.CurMPosition - gripper.SkEmptyPlaceYPosition > 0.01f;
                    if (isDiffX | isDiffY)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                        // This move uses a fixed 100 instead of SkGripMotorSpeedPercent; an axis
                        // whose flag is false is given its own current position as target.
                        moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, isDiffX ? gripper.SkEmptyPlaceXPosition : planarAxisX.CurMPosition, isDiffY ? gripper.SkEmptyPlaceYPosition : planarAxisY.CurMPosition, 100, true);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var targetGripperAxis = _grippersComp.Axes.First((i) => { return i.Name == axisSet.GripperAxisName; });
                    if (Math.Abs(targetGripperAxis.CurMPosition - param.SkReadyPosition) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                        moveRes = _grippersComp.MoveAbsNoWait(axisSet.GripperName, param.SkReadyPosition, (int)param.SkGripMotorSpeedPercent, 0f, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    // The final X/Y move to the load position runs after the gripper has reached
                    // ready in this route.
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                    moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, param.CaLoad1Position, param.CaLoad2Position, (int)param.SkGripMotorSpeedPercent, true);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                }
                else if (isGTreleaseAbsZHeight & isGTreleaseZHeight)
                {
                    var ukAxis = _axesComp.Axes.First((ax) => { return ax.Name == axisSet.AxisUName; });
                    var tpAxis = _axesComp.Axes.First((ax) => { return ax.Name == axisSet.AxisYName; });
                    var toPos = tpAxis.CurMPosition > gripper.SkSafeYPosition ? 0 : ukAxis.Limit - 20f;
                    // Despite its name, this XOR is true when the current Y and the target
                    // CaLoad2Position lie on opposite sides of SkSafeYPosition. Example: safe Y
                    // 100, current Y 120, target 80 gives true ^ false = true.
                    var isCzHeightGrtThanReleaseZHeight = tpAxis.CurMPosition > gripper.SkSafeYPosition ^ param.CaLoad2Position > gripper.SkSafeYPosition;
                    if (Math.Abs(ukAxis.CurMPosition - toPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisUName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisUName.ToString(), toPos, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var zAxisCPos = _axesComp.Axes.First((a) => { return a.Name == axisSet.AxisZName; }).CurMPosition;
                    if (zAxisCPos > param.SkCzHeight && Math.Abs(zAxisCPos - param.SkCzHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName, param.SkCzHeight, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    // When X/Y must cross the safe Y line, the gripper is first moved to the Z
                    // axis SafePosition, then X/Y go to load, U is recomputed for the target Y,
                    // and only then does the gripper go to ready.
                    if (isCzHeightGrtThanReleaseZHeight)
                    {
                        var planarAxisX = (HXAxis)_axesComp.GetAxisByName(axisSet.AxisXName);
                        var planarAxisY = (HXAxis)_axesComp.GetAxisByName(axisSet.AxisYName);
                        var isDiffX = planarAxisX.CurMPosition - gripper.SkEmptyPlaceXPosition > 0.01f;
                        var isDiffY = planarAxisY.CurMPosition - gripper.SkEmptyPlaceYPosition > 0.01f;
                        if (isDiffX | isDiffY)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                            moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, isDiffX ? gripper.SkEmptyPlaceXPosition : planarAxisX.CurMPosition, isDiffY ? gripper.SkEmptyPlaceYPosition : planarAxisY.CurMPosition, 100, true);
                            if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                            if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                        // The target is SafePosition of mAxis, the axis found by AxisZName in the
                        // gripper component, but the command is sent to the gripper by
                        // GripperName.
                        moveRes = _grippersComp.MoveAbsNoWait(axisSet.GripperName, mAxis.SafePosition, (int)param.SkGripMotorSpeedPercent, 0f, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                        moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, param.CaLoad1Position, param.CaLoad2Position, (int)param.SkGripMotorSpeedPercent, true);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                        // toPos is recalculated from the target Y because Y has now moved, so the
                        // U position chosen from the old Y may no longer apply.
                        toPos = param.CaLoad2Position > gripper.SkSafeYPosition ? 0 : ukAxis.Limit - 20f;
                        if (Math.Abs(ukAxis.CurMPosition - toPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.AxisUName }, true);
                            moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisUName.ToString(), toPos, (int)param.SkGripMotorSpeedPercent, true, 60);
                            if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                            if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                        }
                        var targetGripperAxis = _grippersComp.Axes.First((i) => { return i.Name == axisSet.GripperAxisName; });
                        if (Math.Abs(targetGripperAxis.CurMPosition - param.SkReadyPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                            moveRes = _grippersComp.MoveAbsNoWait(axisSet.GripperName, param.SkReadyPosition, (int)param.SkGripMotorSpeedPercent, 0f, 60);
                            if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                            if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                        }
                    }
                    else
                    {
                        var targetGripperAxis = _grippersComp.Axes.First((i) => { return i.Name == axisSet.GripperAxisName; });
                        if (Math.Abs(targetGripperAxis.CurMPosition - param.SkReadyPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                            moveRes = _grippersComp.MoveAbsNoWait(axisSet.GripperName, param.SkReadyPosition, (int)param.SkGripMotorSpeedPercent, 0f, 60);
                            if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                            if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                        moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, param.CaLoad1Position, param.CaLoad2Position, (int)param.SkGripMotorSpeedPercent, true);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                }
                else
                {
                    var zAxisCPos = _axesComp.Axes.First((a) => { return a.Name == axisSet.AxisZName; }).CurMPosition;
                    if (zAxisCPos > param.SkCzHeight && Math.Abs(zAxisCPos - param.SkCzHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                        moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName, param.SkCzHeight, (int)param.SkGripMotorSpeedPercent, true, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var planarAxisX = (HXAxis)_axesComp.GetAxisByName(axisSet.AxisXName);
                    var planarAxisY = (HXAxis)_axesComp.GetAxisByName(axisSet.AxisYName);
                    var isDiffX = planarAxisX.CurMPosition - gripper.SkEmptyPlaceXPosition > 0.01f;
                    var isDiffY = planarAxisY.CurMPosition - gripper.SkEmptyPlaceYPosition > 0.01f;
                    if (isDiffX | isDiffY)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                        moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, isDiffX ? gripper.SkEmptyPlaceXPosition : planarAxisX.CurMPosition, isDiffY ? gripper.SkEmptyPlaceYPosition : planarAxisY.CurMPosition, 100, true);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    var targetGripperAxis = _grippersComp.Axes.First((i) => { return i.Name == axisSet.GripperAxisName; });
                    if (Math.Abs(targetGripperAxis.CurMPosition - param.SkReadyPosition) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                        moveRes = _grippersComp.MoveAbsNoWait(axisSet.GripperName, param.SkReadyPosition, (int)param.SkGripMotorSpeedPercent, 0f, 60);
                        if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                        if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisXName, axisSet.AxisYName }, true);
                    moveRes = _axesComp.MoveAbsXYNoWait(axisSet.AxisXName, axisSet.AxisYName, param.CaLoad1Position, param.CaLoad2Position, (int)param.SkGripMotorSpeedPercent, true);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_AxisMovesError; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                }

                //speed down for the last part of the descent.
                if ((param.SkMasterTBHeight - slowDownHeight) > slowDownHeight)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                    moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName.ToString(), param.SkMasterTBHeight - slowDownHeight, (int)param.SkGripMotorSpeedPercent, true, 60);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_TipMoveFailed; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                    // Half speed is truncated to int. Example: SkGripMotorSpeedPercent 75 gives
                    // 37.
                    moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName.ToString(), param.SkMasterTBHeight, (int)(param.SkGripMotorSpeedPercent * 0.5f), true, 60);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_TipMoveFailed; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                }
                else
                {
                    // Unlike the split path, no SetCurrentMoveAxisNames call precedes this move.
                    moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName.ToString(), param.SkMasterTBHeight, (int)(param.SkGripMotorSpeedPercent * 0.5f), true, 60);
                    if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_TipMoveFailed; return userResult; }
                    if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                }
                // The gripper Z goes to the release height validated at the start, so it is known
                // to lie within 0 and the Limit here.
                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                moveRes = _grippersComp.MoveAbsZnoWait(axisSet.GripperName, releaseAbsZHeight, (int)param.SkGripMotorSpeedPercent, 100f, 60);
                if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_TipMoveFailed; return userResult; }
                if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                // This check passes false as the second argument, and success again requires both
                // a true return and objState true.
                moveRes = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref objState, true);
                if (!moveRes || !objState)
                {
                    userResult.AlarmInfo = Strings.Current.Strings_Message_GripperCheckObjectFailed;
                    return userResult;
                }
                // Z returns to SkCzHeight after release, the same height that was used for the
                // approach.
                SetCurrentMoveAxisNames(new string[] { axisSet.AxisZName }, true);
                moveRes = _axesComp.MoveAbsNoWait(axisSet.AxisZName.ToString(), param.SkCzHeight, (int)param.SkGripMotorSpeedPercent, true, 60);
                if (!moveRes) { userResult.AlarmInfo = Strings.Current.Strings_Message_TipMoveFailed; return userResult; }
                if (!CheckAndResponseInterruptSignal(userResult, out userResult)) return userResult;
                userResult.Result = ResultType.Success;
                // isGriped is cleared only on this success path; every failure return leaves it
                // unchanged.
                isGriped = false;
                return userResult;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed First lookup or a bad cast, becomes the full
                // exception text with stack trace in AlarmInfo, and the result stays Fail.
                userResult.AlarmInfo = ex.ToString();
                return userResult;
            }
            finally
            {
                // Cancel runs on every exit path once try is entered. If the token is cancelled
                // before the task starts, Wait throws, and the empty catch absorbs that along with
                // any fault from the task.
                cts.Cancel();
                try
                {
                    if (ignoreTask != null)
                    {
                        ignoreTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // The logged result reflects the final state after any success, failure or
                // exception handling.
                Log.WriteLog("GetCassette", "{0}", new object[] { userResult });
            }
        }
    }
}
