/*
 * Moves a tube held by the transport gripper to a place position and moves its jaw there; this is
 * the Place override of MachineX5. Place first refuses the call when the machine is not connected,
 * initialised or homed, or is in emergency stop. It then checks the configured axes and the
 * requested targets, and confirms that a tube is in the gripper. Next it clears the tips, then
 * picks one of four approach sequences from which side of XTubeBulksideDistance the gripper axis
 * is on now and must be on at the target. It ends with a shared descend, jaw move, in-hand check
 * and retreat. Each motion is followed by an interrupt check, and a background door-wait task runs
 * until the finally block cancels it and waits for it.
 */
using System.Collections.Generic;
using System;
using DriverLibrary;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineX5: MachineBase
    {
        /// <summary>
        /// 放入的运动方法。
        /// </summary>
        /// <param name="param">放入传送的输入项。</param>
        /// <returns></returns>
        public override HxResult Place(GripTransportMParam param)
        {
            SetLanguage();
            // Result starts as Fail, and the only place this method sets Success is at the very
            // end. Each early return below that sends this object back therefore reports failure,
            // with the AlarmInfo set just before it.
            HxResult result = new HxResult()
            {
                Information = "Place",
                Result = ResultType.Fail
            };
            // stepOk starts as the in-hand check result, then stores the bool from each
            // motion call. It means "the last step succeeded", not only that something is held.
            bool stepOk = false;
            // Filled by reference from CheckObjectInHand. It is tested twice: after the first
            // in-hand check before any motion, and again after the jaw move near the end.
            bool hasTube = false;
            // Stays null when Place returns during the validation checks, before the task is
            // started, which is why the finally block tests it before waiting on it.
            Task isfinishedTask = null;
            // Its token is handed to the door-wait task and cancelled in the finally block on
            // every exit path, so that task is told to stop whether Place succeeds, fails or
            // throws.
            var cancelTokenSource = new CancellationTokenSource();
            // Clears the shared static interrupt command before any motion, so a command still
            // recorded in that field is not seen by the interrupt checks that follow each move in
            // this run.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The begin entry records the whole parameter object as JSON; the matching end entry
            // in finally records the result object instead.
            WriteLog($"MachineX5.Place begin. Parameter :{JsonConvert.SerializeObject(param)}");
            // Clearance used only in the common descend step. With no Z offset, the Z-named axis
            // first stops at GetFeedbackForceMax minus this value, and only when that point is
            // itself greater than this value.
            float safeDistance = 20F;

            // Every return, including the early validation failures, is inside this try, so the
            // finally block always cancels the door-wait token and writes the end log.
            try
            {
                #region 异常判断
                // The four state checks run in this order and stop at the first failure, so only
                // one reason is reported even when several apply at once.
                if (!Connected)
                {
                    // The connection message comes from GetConnectInfo, unlike the fixed strings
                    // used by the other checks.
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = "Machine does not Initialize!";
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = "Machine does not Home!";
                    return result;
                }

                // An emergency stop is refused even when the machine is initialised and homed,
                // since this check runs after those two.
                if (isEMGStop)
                {
                    result.AlarmInfo = "Machine has already stopped in EMG state!";
                    return result;
                }

                // The axis set at index 1 supplies every axis, gripper and tip name used below.
                // The cast throws InvalidCastException if the item is some other type, and the
                // catch block turns that into an AlarmInfo.
                var transportAxis = (AxisSet)this._axesComp.GetItemByIndex(1);
                if (transportAxis == null)
                {
                    result.AlarmInfo = "The transport module lower do not configure axis Y!";
                    return result;
                }

                // The item at index 2 must also be present; otherwise Place stops here, before any
                // motion and before the door-wait task starts.
                var transportAxisZ = (AxisSet)this._axesComp.GetItemByIndex(2);
                if (transportAxisZ == null)
                {
                    result.AlarmInfo = "The transport module lower do not configure axis Y!";
                    return result;
                }

                // The gripper is looked up by the name stored in the axis set. Its thicknesses,
                // place infos, limits, direction and bulk-side distances feed the jaw travel, the
                // range checks and the branch choice below.
                var gripper = (HXGripper)this._grippersComp.GetItem(transportAxis.GripperName);

                // First throws InvalidOperationException when no gripper axis carries
                // GripperAxisName, and the catch block then reports the exception text. This
                // axis's UpperLimit bounds the jaw travel computed next.
                var currentZAxis = _grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                // Jaw travel for the final force move. Aliases below 3 use BottomPlaceInfo and all
                // others use TopPlaceInfo; JawThickness is subtracted and twice GSFromBulkBottom
                // is added. Example: alias 1, BottomPlaceInfo 30, JawThickness 4 and
                // GSFromBulkBottom 2.5 give 30 - 4 + 5 = 31.
                var moveLength = param.PlaceAndGripAlias < 3 ?
                                gripper.BottomPlaceInfo - gripper.JawThickness
                                + param.GSFromBulkBottom * 2 :
                                gripper.TopPlaceInfo - gripper.JawThickness
                                     + param.GSFromBulkBottom * 2;
                // The travel must lie between 0 and the gripper axis UpperLimit, both ends
                // included. With UpperLimit 40, the value 31 passes, while 41 or -1 is rejected
                // before anything moves.
                if (moveLength < 0 ||
                    moveLength > currentZAxis.UpperLimit)
                {
                    result.AlarmInfo = "The grip distance error!";
                    return result;
                }

                // GetFeedbackForceMin is the Z position used before and after placing, and
                // GetFeedbackForceMax is the Z position of the place itself. A minimum above the
                // maximum is refused; equal values are allowed.
                if (param.GetFeedbackForceMin > param.GetFeedbackForceMax)
                {
                    result.AlarmInfo = "The parameter of GetFeedbackForceMin is bigger than GetFeedbackForceMax!";
                    return result;
                }

                // Only a gripper with hasTop gets its HighBulkPlacePos range-checked; otherwise
                // the list handed to the check stays empty.
                List<AxisPos> gripperPoss = new List<AxisPos>();
                if (gripper.hasTop)
                    gripperPoss.Add(new AxisPos(transportAxis.GripperAxisName,
                                                    param.HighBulkPlacePos));
                // The check takes the current result and hands one back through out. When it
                // fails, that returned object is sent back as is, so its AlarmInfo comes from the
                // check rather than from this method.
                if (!CheckGripperPosIsInRange(gripperPoss, result, out result))
                    return result;

                // All four transport targets are range-checked together before any motion. They
                // are the place position on the X-named axis, the grip Y position, and both the
                // maximum and minimum feedback-force values on the Z-named axis.
                List<AxisPos> xaxisPoss = new List<AxisPos>();
                xaxisPoss.Add(new AxisPos(transportAxis.XAxisName, param.TransferPlacePositionZ));
                xaxisPoss.Add(new AxisPos(transportAxis.YAxisName, param.TransferGripPositionY));
                xaxisPoss.Add(new AxisPos(transportAxis.ZAxisName, param.GetFeedbackForceMax));
                // The Z-named axis appears twice in the list, once for each of the two Z targets
                // used later.
                xaxisPoss.Add(new AxisPos(transportAxis.ZAxisName, param.GetFeedbackForceMin));

                if (!CheckAxisPosIsInRange(xaxisPoss,
                                    result,
                                    out result))
                    return result;
                #endregion

                // The door wait starts only after validation passes and then runs beside all the
                // moves below. The same token is used for starting it and for its work, so a
                // cancel that comes before it starts leaves the task cancelled; the Wait in
                // finally then throws, and the empty catch absorbs that.
                isfinishedTask = Task.Factory.StartNew(() => WaitForLoadDoorOpening(cancelTokenSource.Token), cancelTokenSource.Token);

                // The in-hand call with second argument true must succeed and set hasTube; a
                // failed call and an empty gripper give the same alarm. This runs before any axis
                // moves, so an empty gripper leaves the machine where it is.
                stepOk = _grippersComp.CheckObjectInHand(transportAxis.GripperName, true, ref hasTube, true);
                if (!stepOk || !hasTube)
                {
                    result.AlarmInfo = "There is no tube in transport lower grippers!";
                    return result;
                }

                // Each name in TipNames is looked up in the tips component and cast to HXAxis.
                // Names that resolve to null are dropped, and the tip Z axes are moved only if at
                // least one name resolves.
                var tipJawAxes = transportAxis.TipNames
                    .Select(a => (DriverLibrary.HXAxis)this._tipsComp.GetItem("", a)).ToList();
                var moveJawAxes = tipJawAxes.FindAll(a => a != null);
                if (moveJawAxes.Count > 0)
                {
                    // All TipZNames are moved to 0 at 100, with one zero per name, so the target
                    // array always has the same length as the name list even when it differs from
                    // TipNames.
                    SetCurrentMoveTipNames(transportAxis.TipZNames, true);
                    stepOk = this._tipsComp.MoveAbsZ(transportAxis.TipZNames,
                                                    Enumerable.Repeat(0F, transportAxis.TipZNames.Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move tips Z to zero is failed.";
                        return result;
                    }
                    // This is the first interrupt check after motion; every later move is followed
                    // by the same check, and a false result ends Place with the result the check
                    // hands back.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The reference spacing is 9 for each gap between neighbouring tips, so there is
                // one entry fewer than the tip count: 8 tips give 7 entries. With no tips the
                // count is -1, Enumerable.Repeat throws ArgumentOutOfRangeException, and Place
                // ends in the catch block.
                float[] defaultSeparations
                    = Enumerable.Repeat(9F, this._tipsComp.TipsAll.Count() - 1).ToArray();
                // Compared index by index with the reference spacing, so it must hold at least as
                // many entries as there are gaps.
                float[] tipSeparations
                    = this._tipsComp.tips.SeparationDistance;

                // Read once before any claw motion. The later claw comparisons in the branches use
                // this stored value, not a fresh reading, except the live check in the
                // opposite-side sub-path further down.
                var tipJawPostionInRealworld = _tipsComp.GetAxis(transportAxis.TipXClawNames[0]).GetCurrentDeviceValue();
                var currentNeedSeperations = false;
                // Any gap more than 0.1 away from 9 triggers respacing: 9.05 is accepted, while
                // 9.2 or 8.8 is not. The loop stops at the first gap that is out.
                for (int i1 = 0; i1 < defaultSeparations.Length; i1++)
                {
                    if (Math.Abs(defaultSeparations[i1] - tipSeparations[i1]) > 0.1)
                    {
                        currentNeedSeperations = true;
                        break;
                    }
                }
                if (currentNeedSeperations)
                {
                    SetCurrentMoveTipNames(transportAxis.TipXClawNames, true);
                    // The stored current claw position is passed as the target together with the
                    // reference gaps, so this move respaces the tips at their present claw
                    // position.
                    stepOk = this._tipsComp.MoveToTargetXOrClaw(tipJawPostionInRealworld, defaultSeparations, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move tips XClaw to current opened gripper tips XClaw is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Same lookup as currentZAxis above. This reference supplies the current gripper
                // position for the side tests and the LowerLimit used as a parking target in the
                // branches.
                DriverLibrary.HXAxis gripperZAxis = _grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                // Side test on the current gripper position. With Direction 3 the bulk side is
                // below XTubeBulksideDistance; for any other value it is above. Example: Direction
                // 1, distance 100 and current 50 give false.
                bool xAxisIsInTubeBulkSide = gripper.Direction == 3 ?
                    gripperZAxis.GetCurrentDeviceValue() < gripper.XTubeBulksideDistance :
                    gripperZAxis.GetCurrentDeviceValue() > gripper.XTubeBulksideDistance;

                // Same side test on the target HighBulkPlacePos. The pair chooses the branch:
                // current off and target on the bulk side; current on and target off; both on; or,
                // in the final else, both off. Continuing the example, a target of 150 gives true
                // and selects the first branch.
                bool axis2NeedMoveOut = gripper.Direction == 3 ?
                                        param.HighBulkPlacePos < gripper.XTubeBulksideDistance :
                                        param.HighBulkPlacePos > gripper.XTubeBulksideDistance;
                #region ax1.5 check xclaw pos and tips
                if (!xAxisIsInTubeBulkSide && axis2NeedMoveOut)
                {
                    var zAxis = this._tipsComp.Axes.First(a => a.Config.AxisName == transportAxis.TipXClawNames[0]);
                    var yAxis = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.YAxisName);
                    // Current position off the bulk side and target on it. The claw target is
                    // chosen from the target grip Y: 0 on one side of YTubeBulksideDistance, and
                    // the tips axis UpperLimit minus 20 on the other, with IsReverseY swapping the
                    // comparison. Example: IsReverseY false, distance 200, target Y 250 gives 0,
                    // and target Y 150 with UpperLimit 120 gives 100.
                    var clawTargetPos = IsReverseY ?
                         param.TransferGripPositionY < gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F :
                         param.TransferGripPositionY > gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F;

                    var servoCurrentPosY
                        = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.ZAxisName).GetCurrentDeviceValue();

                    // The Z-named axis is pulled back to GetFeedbackForceMin only when it sits
                    // above that value by more than 0.01; at or below it, the axis is left where
                    // it is. Example: current 50 and minimum 10 move it to 10, while 10.005 causes
                    // no move.
                    if (servoCurrentPosY > param.GetFeedbackForceMin && Math.Abs(servoCurrentPosY - param.GetFeedbackForceMin) > 0.01)
                    {
                        // Each motion first announces the names of the axes about to move, then
                        // issues the move, then runs the interrupt check. That three-step order
                        // repeats for every motion in this method.
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName }, true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName, param.GetFeedbackForceMin, (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var transportXAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.XAxisName);
                    var transportYAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.YAxisName);
                    // Only a position above the gripper's X or Y lower limit by more than 0.01
                    // counts as needing a move; a position at or below the limit does not.
                    bool needMoveX = (transportXAxis.GetCurrentDeviceValue() - gripper.XAxisLowerLimit) > 0.01F;
                    bool needMoveY = (transportYAxis.GetCurrentDeviceValue() - gripper.YAxisLowerLimit) > 0.01F;
                    // Both axes travel in one xyMoveAbs call, and the axis that does not need
                    // moving is sent to its own current value so it stays put. This parking move
                    // passes 100, where later XY moves pass the cast Pressure.
                    if (needMoveX || needMoveY)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                               transportAxis.YAxisName,
                                                               needMoveX ? gripper.XAxisLowerLimit : transportXAxis.GetCurrentDeviceValue(),
                                                               needMoveY ? gripper.YAxisLowerLimit : transportYAxis.GetCurrentDeviceValue(),
                                                               100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // In this branch the gripper axis is also parked at its LowerLimit, but
                        // only inside the XY parking block and only when it is more than 0.1 away
                        // from that limit.
                        if (Math.Abs(gripperZAxis.GetCurrentDeviceValue() - gripperZAxis.LowerLimit) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, gripperZAxis.LowerLimit, (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Y to lower limit is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }

                    // The claw is moved only when the stored reading is more than 1 away from the
                    // chosen target; a difference of 0.5 is accepted without a move.
                    if (Math.Abs(tipJawPostionInRealworld - clawTargetPos) > 1F)
                    {
                        SetCurrentMoveTipNames(transportAxis.TipXClawNames, true);
                        stepOk = this._tipsComp.MoveToTargetXOrClaw(clawTargetPos, defaultSeparations, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move tips XClaw to current opened gripper tips XClaw is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Approach with offsets. When OffsetX or OffsetY is non-zero, the XY pair goes
                    // to the place target plus the offsets; otherwise only Y moves, to the grip Y.
                    // Example: TransferPlacePositionZ 300, TransferGripPositionY 250 and OffsetX 5
                    // give 305 and 250.
                    if (param.OffsetX != 0
                        || param.OffsetY != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                                transportAxis.YAxisName,
                                                               param.TransferPlacePositionZ + param.OffsetX,
                                                                param.TransferGripPositionY + param.OffsetY,
                                                               (int)param.Pressure, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.YAxisName.ToString()
                                                               , param.TransferGripPositionY
                                                               , (int)param.Pressure
                                                               , true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                    }
                    // A non-zero OffsetGripper first sends the gripper to HighBulkPlacePos plus
                    // that offset; the exact position is reached a few steps later.
                    if (param.OffsetGripper != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName,
                                                                      param.HighBulkPlacePos + param.OffsetGripper,
                                                                      (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // A non-zero OffsetZ puts Z at GetFeedbackForceMax plus the offset here. The
                    // common step then skips its two-stage approach and goes straight to the
                    // maximum.
                    if (param.OffsetZ != 0F)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                                 true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString(),
                                                              param.GetFeedbackForceMax + param.OffsetZ,
                                                              (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The gripper is sent to HighBulkPlacePos exactly unless it is already within
                    // 0.1 of it. After an OffsetGripper move larger than 0.1, this move always
                    // runs.
                    var gripperYAxis = this._grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                    if (Math.Abs(gripperYAxis.GetCurrentDeviceValue() - param.HighBulkPlacePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, param.HighBulkPlacePos, (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The last XY move of the branch drops any offsets and leaves the transport at
                    // the exact place target before the common descend.
                    SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                    stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                           transportAxis.YAxisName,
                                                           param.TransferPlacePositionZ,
                                                           param.TransferGripPositionY,
                                                           (int)param.Pressure, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport lower axis XY is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion
                #region ax2.1 check xclaw pos and tips
                else if (xAxisIsInTubeBulkSide && !axis2NeedMoveOut)
                {
                    // Gripper currently on the bulk side and target off it.
                    var zAxis = this._tipsComp.Axes.First(a => a.Config.AxisName == transportAxis.TipXClawNames[0]);
                    var yAxis = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.YAxisName);
                    // Unlike the first branch, the claw target here comes from the current Y
                    // reading, not from the target grip Y; the same 0 or UpperLimit minus 20
                    // choice applies.
                    var clawTargetPos = IsReverseY ?
                              yAxis.GetCurrentDeviceValue() < gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F :
                              yAxis.GetCurrentDeviceValue() > gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F;

                    var servoCurrentPosY
                        = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.ZAxisName).GetCurrentDeviceValue();
                    // Same Z pullback rule as in the other branches: Z moves only when it is above
                    // GetFeedbackForceMin by more than 0.01.
                    if (servoCurrentPosY > param.GetFeedbackForceMin && Math.Abs(servoCurrentPosY - param.GetFeedbackForceMin) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName }, true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName, param.GetFeedbackForceMin, (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var transportXAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.XAxisName);
                    var transportYAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.YAxisName);
                    bool needMoveX = (transportXAxis.GetCurrentDeviceValue() - gripper.XAxisLowerLimit) > 0.01F;
                    bool needMoveY = (transportYAxis.GetCurrentDeviceValue() - gripper.YAxisLowerLimit) > 0.01F;
                    // XY are parked at the gripper lower limits when needed, but unlike the first
                    // branch the gripper axis is not parked inside this block.
                    if (needMoveX || needMoveY)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                               transportAxis.YAxisName,
                                                               needMoveX ? gripper.XAxisLowerLimit : transportXAxis.GetCurrentDeviceValue(),
                                                               needMoveY ? gripper.YAxisLowerLimit : transportYAxis.GetCurrentDeviceValue(),
                                                               100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (Math.Abs(tipJawPostionInRealworld - clawTargetPos) > 1F)
                    {
                        // The avoid position is the Y axis OriginOffset plus TipAvoidDistance. If
                        // the claw move would cross it, the gripper is first sent to its
                        // LowerLimit. Example: avoid 60, claw at 20 and target 100 cross it and
                        // park the gripper, while a claw exactly at 60 never counts as crossing
                        // because both tests are strict.
                        var avoidPosition = yAxis.OriginOffset + gripper.TipAvoidDistance;
                        if ((tipJawPostionInRealworld < avoidPosition && clawTargetPos > avoidPosition)
                            || (tipJawPostionInRealworld > avoidPosition && clawTargetPos < avoidPosition))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, gripperZAxis.LowerLimit, (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Z to lower limit is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        SetCurrentMoveTipNames(transportAxis.TipXClawNames, true);
                        stepOk = this._tipsComp.MoveToTargetXOrClaw(clawTargetPos, defaultSeparations, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move tips XClaw to current opened gripper tips XClaw is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The order here differs from the first branch: the gripper offset comes
                    // before the XY offset, and there is no Y-only move when both XY offsets are
                    // zero.
                    if (param.OffsetGripper != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName,
                                                                      param.HighBulkPlacePos + param.OffsetGripper,
                                                                      (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.OffsetX != 0
                        || param.OffsetY != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                                transportAxis.YAxisName,
                                                               param.TransferPlacePositionZ + param.OffsetX,
                                                                param.TransferGripPositionY + param.OffsetY,
                                                               (int)param.Pressure, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Z goes to GetFeedbackForceMax plus OffsetZ only when that offset is
                    // non-zero, with the same effect on the common step as in the first branch.
                    if (param.OffsetZ != 0F)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                                 true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString()
                                                              , param.GetFeedbackForceMax + param.OffsetZ
                                                              , (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The gripper is then sent to its exact position, followed by XY, with the
                    // same 0.1 tolerance as the first branch.
                    var gripperYAxis = this._grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                    if (Math.Abs(gripperYAxis.GetCurrentDeviceValue() - param.HighBulkPlacePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, param.HighBulkPlacePos, (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Ends the branch at the exact XY place target, with the offsets removed.
                    SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                    stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                           transportAxis.YAxisName,
                                                           param.TransferPlacePositionZ,
                                                           param.TransferGripPositionY,
                                                           (int)param.Pressure, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport lower axis XY is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion
                #region ax1.2、1.3 check xclaw pos and tips
                else if (xAxisIsInTubeBulkSide && axis2NeedMoveOut)
                {
                    // Gripper on the bulk side both now and at the target.
                    var zAxis = this._tipsComp.Axes.First(a => a.Config.AxisName == transportAxis.TipXClawNames[0]);
                    var yAxis = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.YAxisName);
                    var clawTargetPos = IsReverseY ?
                                            yAxis.GetCurrentDeviceValue() < gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F :
                                            yAxis.GetCurrentDeviceValue() > gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F;
                    // XOR of the two side tests: true when the current Y and the target Y lie on
                    // opposite sides of YTubeBulksideDistance. Example: IsReverseY false, distance
                    // 200, current 250 and target 150 give true XOR false, which is true; 250 and
                    // 260 give false.
                    bool isSameDirection = IsReverseY ? (yAxis.GetCurrentDeviceValue() < gripper.YTubeBulksideDistance) ^ (param.TransferGripPositionY < gripper.YTubeBulksideDistance)
                                                    : (yAxis.GetCurrentDeviceValue() > gripper.YTubeBulksideDistance) ^ (param.TransferGripPositionY > gripper.YTubeBulksideDistance);
                    // There is no XY parking before the claw moves here; XY is parked only later,
                    // inside the opposite-side sub-path.
                    var servoCurrentPosY
                        = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.ZAxisName).GetCurrentDeviceValue();
                    if (servoCurrentPosY > param.GetFeedbackForceMin && Math.Abs(servoCurrentPosY - param.GetFeedbackForceMin) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName }, true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName, param.GetFeedbackForceMin, (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The first claw move uses the target from the current Y side and the same
                    // avoid-crossing rule as the previous branch.
                    if (Math.Abs(tipJawPostionInRealworld - clawTargetPos) > 1F)
                    {
                        var avoidPosition = yAxis.OriginOffset + gripper.TipAvoidDistance;
                        if ((tipJawPostionInRealworld < avoidPosition && clawTargetPos > avoidPosition)
                            || (tipJawPostionInRealworld > avoidPosition && clawTargetPos < avoidPosition))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, gripperZAxis.LowerLimit, (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Z to lower limit is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        SetCurrentMoveTipNames(transportAxis.TipXClawNames, true);
                        stepOk = this._tipsComp.MoveToTargetXOrClaw(clawTargetPos, defaultSeparations, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move tips XClaw to current opened gripper tips XClaw is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // When the Y sides differ, the transport is parked, the gripper goes to
                    // LowerLimit without a tolerance check, and the claw target is recomputed from
                    // the target Y before the approach.
                    if (isSameDirection)
                    {
                        var transportXAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.XAxisName);
                        var transportYAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.YAxisName);
                        bool needMoveX = (transportXAxis.GetCurrentDeviceValue() - gripper.XAxisLowerLimit) > 0.01F;
                        bool needMoveY = (transportYAxis.GetCurrentDeviceValue() - gripper.YAxisLowerLimit) > 0.01F;
                        if (needMoveX || needMoveY)
                        {
                            SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                            stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                                   transportAxis.YAxisName,
                                                                   needMoveX ? gripper.XAxisLowerLimit : transportXAxis.GetCurrentDeviceValue(),
                                                                   needMoveY ? gripper.YAxisLowerLimit : transportYAxis.GetCurrentDeviceValue(),
                                                                   100, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport lower axis XY is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        // This park has no tolerance check, so it is issued even when the gripper
                        // already sits at LowerLimit.
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, gripperZAxis.LowerLimit, (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // Recomputed from TransferGripPositionY, so the claw ends on the side that
                        // matches the destination rather than the start.
                        clawTargetPos = IsReverseY ?
                                            param.TransferGripPositionY < gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F :
                                            param.TransferGripPositionY > gripper.YTubeBulksideDistance ? 0F : zAxis.UpperLimit - 20F;
                        // This comparison reads the claw axis live, with a 0.01 tolerance, unlike
                        // the earlier checks against the stored reading, which use a tolerance of
                        // 1.
                        if (Math.Abs(zAxis.GetCurrentDeviceValue() - clawTargetPos) > 0.01)
                        {
                            SetCurrentMoveTipNames(transportAxis.TipXClawNames, true);
                            stepOk = this._tipsComp.MoveToTargetXOrClaw(clawTargetPos, defaultSeparations, 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move tips XClaw to current opened gripper tips XClaw is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.OffsetX != 0
                            || param.OffsetY != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                            stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                                    transportAxis.YAxisName,
                                                                   param.TransferPlacePositionZ + param.OffsetX,
                                                                    param.TransferGripPositionY + param.OffsetY,
                                                                   (int)param.Pressure, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport lower axis XY is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.OffsetGripper != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName,
                                                                          param.HighBulkPlacePos + param.OffsetGripper,
                                                                          (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Z is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.OffsetZ != 0F)
                        {
                            SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                                     true);
                            stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString()
                                                                  , param.GetFeedbackForceMax + param.OffsetZ
                                                                  , (int)param.Pressure, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Y is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // In this sub-path XY reach the exact target before the gripper moves to
                        // HighBulkPlacePos, the reverse of the order in the other paths.
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                               transportAxis.YAxisName,
                                                               param.TransferPlacePositionZ,
                                                               param.TransferGripPositionY,
                                                               (int)param.Pressure, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        var gripperYAxis = this._grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                        if (Math.Abs(gripperYAxis.GetCurrentDeviceValue() - param.HighBulkPlacePos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, param.HighBulkPlacePos, (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Z is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else
                    {
                        // Same Y side: no parking and no second claw move. Only the offset
                        // approach, the exact gripper move and the exact XY move follow.
                        if (param.OffsetGripper != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName,
                                                                          param.HighBulkPlacePos + param.OffsetGripper,
                                                                          (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Z is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.OffsetX != 0
                            || param.OffsetY != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                            stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                                    transportAxis.YAxisName,
                                                                   param.TransferPlacePositionZ + param.OffsetX,
                                                                    param.TransferGripPositionY + param.OffsetY,
                                                                   (int)param.Pressure, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport lower axis XY is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.OffsetZ != 0F)
                        {
                            SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                                     true);
                            stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString()
                                                                  , param.GetFeedbackForceMax + param.OffsetZ
                                                                  , (int)param.Pressure, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Y is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        var gripperYAxis = this._grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                        if (Math.Abs(gripperYAxis.GetCurrentDeviceValue() - param.HighBulkPlacePos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                            stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, param.HighBulkPlacePos, (int)param.Pressure, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Move transport upper axis Z is failed.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                               transportAxis.YAxisName,
                                                               param.TransferPlacePositionZ,
                                                               param.TransferGripPositionY,
                                                               (int)param.Pressure, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                #endregion
                #region ax3.2、3.3 check xclaw pos and tips
                else
                {
                    // Gripper off the bulk side both now and at the target. This branch has no
                    // claw moves; it does only the Z pullback, the XY park and the approach.
                    float servoCurrentValue = this._axesComp.Axes.First(a => a.Config.AxisName == transportAxis.ZAxisName).GetCurrentDeviceValue();
                    if (servoCurrentValue > param.GetFeedbackForceMin && Math.Abs(servoCurrentValue - param.GetFeedbackForceMin) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName }, true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName, param.GetFeedbackForceMin, (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var transportXAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.XAxisName);
                    var transportYAxis = (DriverLibrary.HXAxis)this._axesComp.GetItem(transportAxis.YAxisName);
                    // Same strict above-limit test as the other branches, so an axis already below
                    // its lower limit is not raised to it.
                    bool needMoveX = (transportXAxis.GetCurrentDeviceValue() - gripper.XAxisLowerLimit) > 0.01F;
                    bool needMoveY = (transportYAxis.GetCurrentDeviceValue() - gripper.YAxisLowerLimit) > 0.01F;
                    if (needMoveX || needMoveY)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                               transportAxis.YAxisName,
                                                               needMoveX ? gripper.XAxisLowerLimit : transportXAxis.GetCurrentDeviceValue(),
                                                               needMoveY ? gripper.YAxisLowerLimit : transportYAxis.GetCurrentDeviceValue(),
                                                               100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.OffsetGripper != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName,
                                                                      param.HighBulkPlacePos + param.OffsetGripper,
                                                                      (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Here the XY offset move is skipped entirely when both offsets are zero,
                    // unlike the Y-only move of the first branch.
                    if (param.OffsetX != 0
                        || param.OffsetY != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                        stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                                transportAxis.YAxisName,
                                                               param.TransferPlacePositionZ + param.OffsetX,
                                                                param.TransferGripPositionY + param.OffsetY,
                                                               (int)param.Pressure, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport lower axis XY is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.OffsetZ != 0F)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                                 true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString()
                                                              , param.GetFeedbackForceMax + param.OffsetZ
                                                              , (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Exact gripper position with the same 0.1 tolerance, before the exact XY move
                    // that ends the branch.
                    var gripperYAxis = this._grippersComp.Axes.First(a => a.Config.AxisName == transportAxis.GripperAxisName);
                    if (Math.Abs(gripperYAxis.GetCurrentDeviceValue() - param.HighBulkPlacePos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                        stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName, param.HighBulkPlacePos, (int)param.Pressure, 0, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Z is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                    stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                           transportAxis.YAxisName,
                                                           param.TransferPlacePositionZ,
                                                           param.TransferGripPositionY,
                                                           (int)param.Pressure, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport lower axis XY is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion
                #region common step:upper gripper move to high bulk place pos
                // Common descend. With no Z offset, Z first goes to GetFeedbackForceMax minus 20
                // at full pressure, but only when that point is above 20, that is, when the
                // maximum exceeds 40. Example: a maximum of 100 stops at 80 first, while a maximum
                // of 35 would give 15 and skips this stage.
                if (param.OffsetZ == 0F)
                {
                    if (param.GetFeedbackForceMax - safeDistance > safeDistance)
                    {
                        SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName }, true);
                        stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString(), param.GetFeedbackForceMax - safeDistance
                                                              , (int)param.Pressure, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Move transport upper axis Y is failed.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName }, true);
                // Final approach to GetFeedbackForceMax at half the pressure, truncated to int: 25
                // becomes 12. With a Z offset the branch has already put Z at the maximum plus the
                // offset, so this is the only descent stage.
                stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString(), param.GetFeedbackForceMax,
                                                          (int)(param.Pressure * 0.5F), true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = "Move transport upper axis Y is failed.";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Only the jaw axis is announced for this move. The gripper is then driven with
                // force control to moveLength, the travel checked at the start.
                SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperJawAxisName }, true);
                stepOk = this._grippersComp.MoveForceAbsolute(transportAxis.GripperName,
                                                                   moveLength, (int)param.Pressure,
                                                                   100,
                                                                   60);
                if (!stepOk)
                {
                    result.AlarmInfo = "Move transport upper axis Y is failed.";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Second in-hand check, now with second argument false. A failed call or hasTube
                // false stops Place with the same alarm as the first check, after the jaw has
                // already moved.
                stepOk = this._grippersComp.CheckObjectInHand(transportAxis.GripperName, false, ref hasTube, true);
                if (!stepOk || !hasTube)
                {
                    result.AlarmInfo = "There is no tube in transport lower grippers!";
                    return result;
                }

                // After the jaw move, Z returns to GetFeedbackForceMax plus OffsetZ at half
                // pressure, repeating the offset approach in reverse.
                if (param.OffsetZ != 0F)
                {
                    SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                             true);
                    stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString()
                                                          , param.GetFeedbackForceMax + param.OffsetZ
                                                          , (int)(param.Pressure * 0.5F), true, 60);

                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport upper axis Y is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The XY offsets are applied again after the jaw move; when both are zero the
                // transport stays at the exact target.
                if (param.OffsetX != 0 || param.OffsetY != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { transportAxis.XAxisName, transportAxis.YAxisName }, true);
                    stepOk = this._axesComp.xyMoveAbs(transportAxis.XAxisName,
                                                           transportAxis.YAxisName,
                                                           param.TransferPlacePositionZ + param.OffsetX,
                                                           param.TransferGripPositionY + param.OffsetY,
                                                           (int)param.Pressure, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport lower axis XY is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The gripper goes back to HighBulkPlacePos plus OffsetGripper when that offset is
                // non-zero, again reversing the approach.
                if (param.OffsetGripper != 0F)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { transportAxis.GripperAxisName }, true);
                    stepOk = this._grippersComp.MoveAbsolute(transportAxis.GripperName,
                                                                  param.HighBulkPlacePos + param.OffsetGripper,
                                                                  (int)param.Pressure, 0, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport upper axis Z is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                {
                    // Unconditional final retreat of Z to GetFeedbackForceMin at full pressure;
                    // this is the last motion of every successful run.
                    SetCurrentMoveAxisNames(new string[] { transportAxis.ZAxisName },
                                                   true);
                    stepOk = this._axesComp.MoveAbsolute(transportAxis.ZAxisName.ToString()
                                                               , param.GetFeedbackForceMin, (int)param.Pressure, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Move transport upper axis Y is failed.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                #endregion

                // Success is set only after the retreat passes its interrupt check.
                result.Result
                       = ResultType.Success;
                // isGriped is cleared only here, so any earlier return or exception leaves it
                // unchanged.
                this.isGriped = false;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed First lookup, an invalid cast or a bad Repeat
                // count, becomes the full exception text in AlarmInfo, and the result is returned
                // instead of the exception being rethrown.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the door-wait token on every exit path, then waits for the task, so the
                // background work does not outlive Place.
                cancelTokenSource.Cancel();
                try
                {
                    if (isfinishedTask != null)
                    {
                        // Wait rethrows a cancelled or faulted task as AggregateException; the
                        // empty catch absorbs it, so cleanup always reaches the end log.
                        isfinishedTask.Wait();
                    }
                }
                catch (Exception)
                {

                }
                // Written after the wait, so the end entry appears only once the background task
                // has finished. It serialises the same result object that is returned, including
                // its AlarmInfo.
                WriteLog($"MachineX5.Place end. Parameter :{JsonConvert.SerializeObject(result)}");
            }

        }
    }
}
