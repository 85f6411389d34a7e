/*
 * Places a held tip. The method first checks connection, initialization, homing, emergency stop,
 * axis names and that every requested target is in range. It then starts an interrupt watcher and
 * confirms a tip is held. Next it resets the tip spacing to 9.00 and picks one of four approach
 * routes by comparing the claw Z position and the requested claw height Value4 with
 * progressiveTipTopHeigh. Each route lifts Z and parks XY before reaching the target. A shared
 * tail lowers Z to ZPos, moves the gripper to a computed displacement, checks the hand again and
 * lifts Z to SafeZPos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        #region 放吸头

        /// <summary>
        /// Returns the single HxResult created below. Every early exit returns it with Result still
        /// Fail and an AlarmInfo filled in, and only the last step of the complete sequence changes
        /// it to Success. Exceptions anywhere in the body are turned into a failed result instead
        /// of being thrown to the caller.
        /// </summary>
        public override HxResult Place(GripTransportMParam param)
        {
            Log($"【{User}】开始放吸头");
            SetLanguage();
            // This token source is handed to the WatchInterruptSignal task started after
            // validation. The finally block disposes it on every exit, whether or not that task
            // was ever created.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            // Clears the shared static interrupt command before anything else. Without this, a
            // command left over from an earlier operation could end this one at its first
            // interrupt check.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Task task = null;
            // Starts as a failure carrying a localized prefix message. Later steps only fill in
            // AlarmInfo, so any path that returns before the final success assignment reports
            // Fail.
            HxResult hxResult = new HxResult { Information = GetResourceStr("放吸头失败:"), Result = ResultType.Fail };

            // A fixed 20.00 clearance used in two places. Tips are raised to LimitPostive minus
            // this value, and before the slow final descent Z first moves at full speed to ZPos
            // minus this value.
            float zSafePos = 20.00f;
            try
            {
                // The four machine-state checks run in this order and stop at the first one that
                // fails. Only one alarm is reported even when several conditions are bad at once.
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }

                if (!this.isInitialize)
                {
                    hxResult.AlarmInfo = GetResourceStr("机器未初始化，请先初始化机器");
                    return hxResult;
                }

                if (!isHome)
                {
                    hxResult.AlarmInfo = GetResourceStr("机器未归零，请先归零机器");
                    return hxResult;
                }

                if (isEMGStop)
                {
                    hxResult.AlarmInfo = GetResourceStr("机器急停状态，请先复位急停按钮");
                    return hxResult;
                }

                // The X axis name is only checked for existence. Later X moves use the gripper's
                // own displacement axis name instead.
                string xAxisName = _axesComp.GetAxisNameByIndex(1);
                if (xAxisName == null)
                {
                    hxResult.AlarmInfo = GetResourceStr("Gripper所属轴不存在");
                    return hxResult;
                }

                // The Y axis name found here is used on three approach routes to look up the Y
                // axis. On two of them, that axis's RealPos decides how high the tips are raised.
                string yAxisName = _axesComp.GetAxisNameByIndex(2);
                if (yAxisName == null)
                {
                    hxResult.AlarmInfo = GetResourceStr("Gripper所属轴不存在");
                    return hxResult;
                }

                // The device name from the parameter is the key for the gripper lookup. It is also
                // passed, via gripperName, to every claw move and to both hand checks.
                string gripperName = param.DeviceName;

                // If the lookup returns an object of another type, the cast throws. Any exception
                // from these lookups is caught below and reported with its full text as AlarmInfo.
                var gripper = (HXGripper)_grippersComp.GetGripper(gripperName);
                // First throws when no gripper axis carries the gripper's Z displacement name.
                // This axis's UpperLimitValue bounds the release displacement checked just below.
                var tipZAxis = _grippersComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);

                double tipDisplacementZ;
                // Direction values below 3 measure from the gripper's Z upper limit, all others
                // from its lower limit. Two separation distances are then added. Example:
                // zUpperLimit 50, firstTipZDisplacement 10 and SeparationDistance 9 give 50 − 10 +
                // 18 = 58.
                if (param.Direction < 3)
                {
                    tipDisplacementZ = gripper.zUpperLimit - gripper.firstTipZDisplacement + param.SeparationDistance * 2;
                }
                else
                {
                    tipDisplacementZ = gripper.zLowerLimit - gripper.firstTipZDisplacement + param.SeparationDistance * 2;
                }

                // This displacement becomes the gripper target near the end of the sequence, so it
                // must lie between 0 and the Z axis upper limit. With an upper limit of 50, the
                // example value 58 is rejected before any motion. This alarm text is not passed
                // through GetResourceStr.
                if (tipDisplacementZ < 0 || tipDisplacementZ > tipZAxis.UpperLimitValue)
                {
                    hxResult.AlarmInfo = $"所有吸头Z方向上的位移不能小于0，且不能大于吸头Z轴上限值";
                    return hxResult;
                }

                // SafeZPos is the height Z is lifted to while travelling and returned to at the
                // end, so it may not exceed ZPos. Equal values pass.
                if (param.SafeZPos > param.ZPos)
                {
                    hxResult.AlarmInfo = "吸头的Z轴坐标应小于等于Y轴坐标，请检查输入参数";
                    return hxResult;
                }

                // Claw targets go through a separate gripper range check, while XYZ targets use
                // the axis check below.
                List<AxisPos> axisPos = new List<AxisPos>();
                // The claw Z target Value4 is validated only when the gripper already reports its
                // claws as grabbed. Otherwise an empty list is handed to the range check.
                if (gripper.isClawsGrabbed)
                    axisPos.Add(new AxisPos(gripper.axesClampClosed["Z"], param.Value4));

                // The check writes its outcome back into hxResult through the out parameter. A
                // failing check therefore returns the result carrying whatever alarm it set.
                if (!this.CheckGripperPosIsInRange(axisPos, hxResult, out hxResult))
                    return hxResult;

                // ZPos and SafeZPos are both checked against the same Z displacement axis. XPos
                // and YPos are checked without Offset1, Offset2 or any other offset, all of which
                // are added to targets later.
                List<AxisPos> axisPoss = new List<AxisPos>();
                axisPoss.Add(new AxisPos(gripper.axesDisplacement["X"], param.XPos));
                axisPoss.Add(new AxisPos(gripper.axesDisplacement["Y"], param.YPos));
                axisPoss.Add(new AxisPos(gripper.axesDisplacement["Z"], param.ZPos));
                axisPoss.Add(new AxisPos(gripper.axesDisplacement["Z"], param.SafeZPos));
                if (!this.CheckAxisPosIsInRange(axisPoss, hxResult, out hxResult))
                    return hxResult;

                // The watcher starts only after all validation has passed. Earlier returns leave
                // task null, and the finally block then skips waiting. Its signals are consumed by
                // CheckAndResponseInterruptSignal after each motion step.
                task = Task.Factory.StartNew(() => WatchInterruptSignal(tokenSource), tokenSource.Token);

                // stepOk is reused for the outcome of every motion and check that follows. Each
                // assignment is tested immediately, so a value never carries over from one step to
                // the next.
                bool stepOk = false;
                bool objectInHand = false;
                //检查吸头与夹爪是否有吸头
                stepOk = _grippersComp.CheckObjectInHand(gripper.gripperName, true, ref objectInHand, true);
                // A tip must be detected before anything moves. A failed query and a negative
                // answer both produce the same alarm.
                if (!stepOk || !objectInHand)
                {
                    hxResult.AlarmInfo = GetResourceStr("吸头与夹爪没有吸头, 确认吸头是否安装正常");
                    return hxResult;
                }

                // Each axis named in the gripper's displacement map is resolved. Only those whose
                // isSend flag is false trigger the standby move.
                List<HXAxis> gripperTipZAxis = gripper.axesDisplacement.Values.Select(a => _grippersComp.FindAxis(a)).ToList();
                List<HXAxis> remainingAxes = gripperTipZAxis.FindAll(y => y.isSend == false);
                //回到吸头待机位置
                if (remainingAxes.Count() > 0)
                {
                    // When any axis is flagged, every displacement axis is driven to 0 at speed
                    // 100, not only the flagged ones. One zero is built per axis name, so the two
                    // arrays always match in length.
                    SetCurrentMoveTipNames(gripper.axesDisplacement.Values, true);
                    stepOk = _tipsComp.MoveAbsZ(gripper.axesDisplacement.Values, Enumerable.Repeat<float>(0.0f, gripper.axesDisplacement.Values.Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        hxResult.AlarmInfo = GetResourceStr("吸头Z轴回到待机位置失败");
                        return hxResult;
                    }
                    // Each motion here is followed by CheckAndResponseInterruptSignal. When it
                    // returns false, the method returns at once with the result it produced, so no
                    // further axis moves.
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                //提到指定高度
                float[] separationDistance = Enumerable.Repeat<float>(9.00f, _tipsComp.TipsAll.Count() - 1).ToArray();
                // The reported spacing is compared gap by gap with the 9.00 targets built just
                // above. That target array has one entry per pair of neighbouring tips, so eight
                // tips give seven entries.
                float[] currentSeparationDistance = _tipsComp.tips.SeparationDistance;
                // The Z of the first displacement axis is read before any spacing change. It keeps
                // Z unchanged while respacing and, on the first route, decides whether the tips
                // still need raising.
                float currentTipZ = _tipsComp.GetAxis(gripper.axesDisplacement.Values[0]).RealPos;
                bool isSeparationDistanceEqual = false;
                // The flag is set to true as soon as any gap differs from 9.00 by more than 0.1;
                // for example, a gap of 8.85 differs by 0.15. True means the tips are respaced
                // below. If the reported array is shorter than the target array, indexing throws
                // and the call fails through the catch block.
                for (int i = 0; i < separationDistance.Length; i++)
                {
                    if (Math.Abs(separationDistance[i] - currentSeparationDistance[i]) > 0.1f)
                    {
                        isSeparationDistanceEqual = true;
                        break;
                    }
                }

                //不相等的时候
                if (isSeparationDistanceEqual)
                {
                    // Respacing keeps the tips at the Z captured above and changes only the gaps
                    // between them.
                    SetCurrentMoveTipNames(gripper.axesDisplacement.Values, true);
                    stepOk = _tipsComp.MoveAbsZ(currentTipZ, separationDistance,  100);
                    if (!stepOk)
                    {
                        hxResult.AlarmInfo = GetResourceStr("孔距调整失败");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                // The claw Z axis is the one named in the clamp map, not the displacement map. Its
                // current RealPos drives the choice of route.
                HXAxis gripperClawZAxis = _grippersComp.Axes.First(x => x.AxisName == gripper.axesClampClosed["Z"]);
                // When directionOfGrabbingClawDown is 3, being past the threshold means being
                // below progressiveTipTopHeigh; for any other value it means being above it.
                // isGoingDown applies this test to the claw's current position, and
                // isReachTargetDown applies it to the requested height Value4.
                bool isGoingDown = gripper.directionOfGrabbingClawDown == 3 ? gripperClawZAxis.RealPos < gripper.progressiveTipTopHeigh : gripperClawZAxis.RealPos > gripper.progressiveTipTopHeigh;
                bool isReachTargetDown = gripper.directionOfGrabbingClawDown == 3 ? param.Value4 < gripper.progressiveTipTopHeigh : param.Value4 > gripper.progressiveTipTopHeigh;
                // The four routes cover these cases: claw not past the threshold but target past
                // it; claw past but target not; both past; neither past. Example with direction 3
                // and threshold 40: RealPos 50 and Value4 30 give isGoingDown false and
                // isReachTargetDown true, so this first route runs.
                if (!isGoingDown && isReachTargetDown)
                {
                    // tipYZAxis is the tip-side axis that shares the Z displacement name. Its
                    // LimitPostive sets the raised height used below.
                    HXAxis tipYZAxis = _tipsComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);
                    HXAxis yAxis = _axesComp.Axes.First(x => x.AxisName == yAxisName);
                    // On this route the raise target depends on the requested YPos. On one side of
                    // safePosY (below it when IsReverseY is set, above it otherwise) the tips go
                    // to 0; on the other side they go to LimitPostive − 20. A LimitPostive of 120
                    // gives 100.
                    float tipYTarget = (IsReverseY ? param.YPos < safePosY : param.YPos > safePosY) ? 0.0f : tipYZAxis.LimitPostive - zSafePos;
                    // currentY is read from the Z displacement axis, so this step only lifts Z. Z
                    // moves to SafeZPos when it is more than 0.01 above it, and a lower Z is left
                    // where it is.
                    float currentY = _axesComp.GetRealDist(_axesComp.Axes.First(a => a.AxisName == gripper.axesDisplacement["Z"]).AxisIndex);
                    if (currentY > param.SafeZPos && Math.Abs(currentY - param.SafeZPos) > 0.01f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        // Z travels at the caller's velocity. A failure returns with the Z-related
                        // alarm, and the route ends there.
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.SafeZPos, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Y轴移动到吸头放置位置失败");
                            return hxResult;
                        }

                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    HXAxis XAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["X"]);
                    HXAxis YAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["Y"]);
                    // Positions are converted from pulses to distance before being compared with
                    // SafePos and UpperLimitValue. offsetFromLeft and offsetFromTop are true when
                    // the axis is more than 0.01 past its safe position. The limit flags are true
                    // whenever the axis is below its upper limit plus 0.01.
                    bool offsetFromLeft = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.SafePos > 0.01f;
                    bool offsetFromTop = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.SafePos > 0.01f;
                    bool reachRightLimit = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.UpperLimitValue < 0.01f;
                    bool reachBottomLimit = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.UpperLimitValue < 0.01f;
                    // Each axis's park target is SafePos when it is past it, otherwise
                    // UpperLimitValue when its limit flag holds, otherwise its current position.
                    // Example with SafePos 10 and UpperLimitValue 300: X at 50 goes to 10, and X
                    // at 5 goes to 300. This park move always runs at speed 100, not the caller's
                    // velocity.
                    if (offsetFromLeft || offsetFromTop || reachRightLimit || reachBottomLimit)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"]
                            , offsetFromLeft ? XAxis.SafePos : reachRightLimit ? XAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos)
                            , offsetFromTop ? YAxis.SafePos : reachBottomLimit ? YAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos)
                            , 100, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }

                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        // After parking, the claw is moved to its last commanded position
                        // (RealSend) when its real position differs from that command by more than
                        // 0.1 in distance units.
                        if (Math.Abs(_grippersComp.MotorPulseToDistance(gripperClawZAxis.AxisIndex, gripperClawZAxis.RealPos)
                            - _grippersComp.MotorPulseToDistance(gripperClawZAxis.AxisIndex, gripperClawZAxis.RealSend)) > 0.1f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, _grippersComp.MotorPulseToDistance(gripperClawZAxis.AxisIndex, gripperClawZAxis.RealSend), param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪释放吸头失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                    }

                    // The tips move to the raise target only when the Z captured before respacing
                    // differs from it by more than 1.00. They move together with the 9.00 spacing.
                    if (Math.Abs(currentTipZ - tipYTarget) > 1.00f)
                    {
                        SetCurrentMoveTipNames(gripper.axesDisplacement.Values, true);
                        stepOk = _tipsComp.MoveAbsZ(tipYTarget, separationDistance,  100);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("孔距调整失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // The same four flags are recomputed from the target with Offset1 and Offset2
                    // added. The park move they trigger still uses SafePos, UpperLimitValue or the
                    // current position, not the target itself.
                    offsetFromLeft = param.XPos + param.Offset1 - XAxis.SafePos > 0.01f;
                    offsetFromTop = param.YPos + param.Offset2 - YAxis.SafePos > 0.01f;
                    reachRightLimit = param.XPos + param.Offset1 - XAxis.UpperLimitValue < 0.01f;
                    reachBottomLimit = param.YPos + param.Offset2 - YAxis.UpperLimitValue < 0.01f;
                    if (offsetFromLeft || offsetFromTop || reachRightLimit || reachBottomLimit)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"]
                        , offsetFromLeft ? XAxis.SafePos : reachRightLimit ? XAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos)
                        , offsetFromTop ? YAxis.SafePos : reachBottomLimit ? YAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos)
                        , 100, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("XY轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                        // Inside that park branch the claw then goes to Value4, raised by XOffset2
                        // when that value is non-zero. When no park move is needed, this height is
                        // not set here.
                        if (param.XOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到1放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到1放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                    }

                    // When either offset is non-zero, XY approaches the offset point first. The
                    // slide onto the exact XPos and YPos then happens only after the heights are
                    // set.
                    if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // A non-zero XOffset2 puts the claw at the raised height again before any Z
                    // descent. With XOffset2 at zero, the claw is left as it is.
                    if (param.XOffset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // A non-zero ZOffset2 stops Z at ZPos plus that offset. With ZOffset2 at zero,
                    // the descent toward ZPos is handled after the routes.
                    if (param.ZOffset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"].ToString(), param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // Compares the distance of the gripper axis named by the Z displacement entry
                    // with Value4. On a difference over 0.1, the claw is driven to exactly Value4,
                    // which removes any XOffset2 raise.
                    HXAxis gripperZAxis = _grippersComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);
                    if (Math.Abs(_grippersComp.MotorPulseToDistance(gripperZAxis.AxisIndex, gripperZAxis.RealPos) - param.Value4) > 0.1f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // Only when offsets were applied does XY finish with a move from the offset
                    // point onto the exact XPos and YPos.
                    if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                }
                else if (!isReachTargetDown && isGoingDown)
                {
                    // Route for a claw that is past the threshold while its target is not.
                    HXAxis tipYZAxis = _tipsComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);
                    HXAxis yAxis = _axesComp.Axes.First(x => x.AxisName == yAxisName);
                    // On this route the raise target follows where the Y axis is now
                    // (yAxis.RealPos against safePosY), not the requested YPos.
                    float tipYTarget = (IsReverseY ? yAxis.RealPos < safePosY : yAxis.RealPos > safePosY) ? 0.0f : tipYZAxis.LimitPostive - zSafePos;
                    float currentY = _axesComp.GetRealDist(_axesComp.Axes.First(a => a.AxisName == gripper.axesDisplacement["Z"]).AxisIndex);
                    // Same Z lift as on the other routes: Z goes to SafeZPos only when it is above
                    // it by more than 0.01.
                    if (currentY > param.SafeZPos && Math.Abs(currentY - param.SafeZPos) > 0.01f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.SafeZPos, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Y轴移动到吸头放置位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                    HXAxis XAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["X"]);
                    HXAxis YAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["Y"]);
                    bool offsetFromLeft = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.SafePos > 0.01f;
                    bool offsetFromTop = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.SafePos > 0.01f;
                    bool reachRightLimit = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.UpperLimitValue < 0.01f;
                    bool reachBottomLimit = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.UpperLimitValue < 0.01f;
                    // The flags are combined with non-short-circuit operators. They are already
                    // computed booleans, so the outcome equals the || form used on the other
                    // routes.
                    if (offsetFromLeft | offsetFromTop | reachRightLimit | reachBottomLimit)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"]
                            , offsetFromLeft ? XAxis.SafePos : reachRightLimit ? XAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos)
                            , offsetFromTop ? YAxis.SafePos : reachBottomLimit ? YAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos)
                            , 100, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                    // The tips move only when they are more than 0.01 from their target. The sum
                    // progressiveZ1 + upperUpSafeZOfyAxis acts as a boundary: if the tip move
                    // crosses it in either direction, the claw is first sent to releaseOpenZ.
                    // Example with boundary 60: moving from 40 to 100 crosses it, while moving
                    // from 70 to 100 does not.
                    if (Math.Abs(tipYZAxis.RealPos - tipYTarget) > 0.01f)
                    {
                        if ((tipYZAxis.RealPos < gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis && tipYTarget > gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis)
                     || (tipYZAxis.RealPos > gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis && tipYTarget < gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, gripper.releaseOpenZ, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪释放吸头失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        SetCurrentMoveTipNames(gripper.axesDisplacement.Values, true);
                        // The tips go to the raise target while the 9.00 spacing is kept.
                        stepOk = _tipsComp.MoveAbsZ(tipYTarget, separationDistance,  100);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("孔距调整失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // After the tips are placed, the claw goes to Value4, plus XOffset2 when that
                    // is set, before XY approaches the target.
                    if (param.XOffset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // XY moves to the offset point when any offset is set, otherwise straight to
                    // XPos and YPos.
                    if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // Z stops short at ZPos + ZOffset2 only when that offset is non-zero.
                    if (param.ZOffset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // The final lateral slide removes Offset1 and Offset2, and runs only when one
                    // of them was used.
                    if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // Once XY is on target, the claw drops from the XOffset2 clearance to Value4.
                    // This step runs only when XOffset2 raised it.
                    if (param.XOffset2 != 0.0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                }
                else if (isReachTargetDown && isGoingDown)
                {
                    // Route where both the claw and its target are past the threshold.
                    HXAxis tipYZAxis = _tipsComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);
                    HXAxis yAxis = _axesComp.Axes.First(x => x.AxisName == yAxisName);
                    // As on the previous route, tipYTarget starts from the current Y position. It
                    // is recomputed from YPos later if Y has to cross safePosY.
                    float tipYTarget = (IsReverseY ? yAxis.RealPos < safePosY : yAxis.RealPos > safePosY) ? 0.0f : tipYZAxis.LimitPostive - zSafePos;
                    // Relational operators bind tighter than !=, so isCurrentYLower is true
                    // exactly when the current Y and the requested YPos lie on opposite sides of
                    // safePosY. Example without IsReverseY and safePosY 100: current 150 and
                    // target 80 give true, while 150 and 120 give false.
                    bool isCurrentYLower = IsReverseY ? yAxis.RealPos < safePosY != param.YPos < safePosY : yAxis.RealPos > safePosY != param.YPos > safePosY;
                    float currentY = _axesComp.GetRealDist(_axesComp.Axes.First(a => a.AxisName == gripper.axesDisplacement["Z"]).AxisIndex);
                    // Z is lifted to SafeZPos first, so the tip and XY moves that follow start
                    // from the travel height.
                    if (currentY > param.SafeZPos && Math.Abs(currentY - param.SafeZPos) > 0.01f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.SafeZPos, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Y轴移动到吸头放置位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                    // Same boundary rule as the previous route: crossing progressiveZ1 +
                    // upperUpSafeZOfyAxis opens the claw to releaseOpenZ before the tips move.
                    if (Math.Abs(tipYZAxis.RealPos - tipYTarget) > 0.01f)
                    {
                        if ((tipYZAxis.RealPos < gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis && tipYTarget > gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis)
                     || (tipYZAxis.RealPos > gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis && tipYTarget < gripper.progressiveZ1 + gripper.upperUpSafeZOfyAxis))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, gripper.releaseOpenZ, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        SetCurrentMoveTipNames(gripper.axesDisplacement.Values, true);
                        stepOk = _tipsComp.MoveAbsZ(tipYTarget, separationDistance, 100);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("孔距调整失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // When Y must cross safePosY, this branch parks XY, opens the claw to
                    // releaseOpenZ, and raises the tips again for the target side before
                    // approaching.
                    if (isCurrentYLower)
                    {
                        HXAxis XAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["X"]);
                        HXAxis YAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["Y"]);
                        bool offsetFromLeft = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.SafePos > 0.01f;
                        bool offsetFromTop = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.SafePos > 0.01f;
                        bool reachRightLimit = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.UpperLimitValue < 0.01f;
                        bool reachBottomLimit = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.UpperLimitValue < 0.01f;
                        if (offsetFromLeft || offsetFromTop || reachRightLimit || reachBottomLimit)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"]
                                , offsetFromLeft ? XAxis.SafePos : reachRightLimit ? XAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos)
                                , offsetFromTop ? YAxis.SafePos : reachBottomLimit ? YAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos)
                                , 100, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // On this branch the claw goes to releaseOpenZ without any boundary test.
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, gripper.releaseOpenZ, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪释放吸头失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                        // Now that XY is parked, the raise target is recomputed from the requested
                        // YPos instead of the current Y. The tips then move only if they are more
                        // than 0.01 away from it.
                        tipYTarget = (IsReverseY ? param.YPos < safePosY : param.YPos > safePosY) ? 0.0f : tipYZAxis.LimitPostive - zSafePos;
                        if (Math.Abs(tipYZAxis.RealPos - tipYTarget) > 0.01f)
                        {
                            SetCurrentMoveTipNames(gripper.axesDisplacement.Values, true);
                            stepOk = _tipsComp.MoveAbsZ(tipYTarget, separationDistance, 100);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("孔距调整失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // The approach runs in this order: XY to the offset point, claw raised by
                        // XOffset2, Z stopped at ZPos + ZOffset2, then the exact XY slide.
                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.XOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.ZOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                            stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // The gripper Z displacement axis is compared with Value4, and on a
                        // difference over 0.1 the claw is set to exactly Value4.
                        HXAxis gripperZAxis = _grippersComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);
                        if (Math.Abs(_grippersComp.MotorPulseToDistance(gripperZAxis.AxisIndex, gripperZAxis.RealPos) - param.Value4) > 0.1f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                    }
                    else
                    {
                        // With Y staying on the same side of safePosY, no XY park is done. The
                        // claw height is set first when XOffset2 is non-zero, then XY goes
                        // straight to the approach point.
                        if (param.XOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // Z is held short of ZPos by ZOffset2 when that offset is set.
                        if (param.ZOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                            stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // The claw is brought back to exactly Value4 before the final XY slide, so
                        // an XOffset2 raise does not remain.
                        HXAxis gripperZAxis = _grippersComp.Axes.First(x => x.AxisName == gripper.axesDisplacement["Z"]);
                        if (Math.Abs(_grippersComp.MotorPulseToDistance(gripperZAxis.AxisIndex, gripperZAxis.RealPos) - param.Value4) > 0.1f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // The final slide onto XPos and YPos happens only when offsets were
                        // applied.
                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                    }
                }
                else
                {
                    // Route when neither the claw nor its target is past the threshold. No tip
                    // raise or claw release happens here, only the Z lift and the XY park.
                    float currentY = _axesComp.GetRealDist(_axesComp.Axes.First(a => a.AxisName == gripper.axesDisplacement["Z"]).AxisIndex);
                    if (currentY > param.SafeZPos && Math.Abs(currentY - param.SafeZPos) > 0.01f)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.SafeZPos, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Y轴移动到吸头放置位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // Park flags and targets follow the same rule as on the first route.
                    HXAxis XAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["X"]);
                    HXAxis YAxis = (HXAxis)_axesComp.GetAxis(gripper.axesDisplacement["Y"]);
                    bool offsetFromLeft = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.SafePos > 0.01f;
                    bool offsetFromTop = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.SafePos > 0.01f;
                    bool reachRightLimit = _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos) - XAxis.UpperLimitValue < 0.01f;
                    bool reachBottomLimit = _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos) - YAxis.UpperLimitValue < 0.01f;
                    if (offsetFromLeft || offsetFromTop || reachRightLimit || reachBottomLimit)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                        stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"]
                            , offsetFromLeft ? XAxis.SafePos : reachRightLimit ? XAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(XAxis.AxisIndex, XAxis.RealPos)
                            , offsetFromTop ? YAxis.SafePos : reachBottomLimit ? YAxis.UpperLimitValue : _axesComp.MotorPulseToDistance(YAxis.AxisIndex, YAxis.RealPos)
                            , 100, true);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }


                    // SwitchModeFromRailless2RailForGrippingOneTip chooses the order of steps.
                    // When it is true, the claw height is set before the XY approach and the
                    // XOffset2 raise is removed at the end. When it is false, XY moves first and
                    // the claw always ends at Value4 before the final slide.
                    if (param.SwitchModeFromRailless2RailForGrippingOneTip)
                    {
                        if (param.XOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            // XY goes to the offset point when offsets are set, otherwise directly
                            // to XPos and YPos.
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.ZOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                            stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        // With XOffset2 set, the claw is lowered from the clearance height to
                        // Value4 after XY is in place.
                        if (param.XOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                    }
                    else
                    {
                        // Here XY moves before any claw height is set.
                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.XOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                            stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (param.ZOffset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                            stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"], param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                        
                        // On this sub-route the claw is always driven to Value4, whether or not it
                        // is already there.
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                        stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4, param.Velocity, 0, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                        // The exact XY slide runs only when Offset1 or Offset2 is non-zero.
                        if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                            stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos, param.YPos, param.Velocity, true);
                            if (!stepOk)
                            {
                                hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }
                    }
                }

                // 计算释放位置
                if (param.ZOffset2 == 0)
                {
                    // With no ZOffset2, Z first moves at full speed to ZPos − 20 when that value
                    // is above 20, that is, when ZPos is over 40. Example: ZPos 100 moves to 80
                    // first, while ZPos 35 goes straight to the slow descent.
                    if (param.ZPos - zSafePos > zSafePos)
                    {
                        SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                        stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"].ToString(), param.ZPos - zSafePos, param.Velocity, true, 60);
                        if (!stepOk)
                        {
                            hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }
                }

                // 松开夹爪
                SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                // The last stretch to ZPos runs at half the requested velocity, cast to int. A
                // velocity of 55 becomes 27 because the cast truncates.
                stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"].ToString(), param.ZPos, (int)(param.Velocity * 0.5f), true, 60);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                // This registers the gripper itself rather than a clamp axis, then moves the
                // gripper to the displacement computed and range-checked at the start. The fourth
                // argument here is 100, where the claw moves pass 0.
                SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.gripperName }, true);
                stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, (float)tipDisplacementZ, param.Velocity, 100, 60);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                // 检查状态
                stepOk = _grippersComp.CheckObjectInHand(gripper.gripperName, false, ref objectInHand, true);
                // The hand check is repeated with false as its second argument. It must succeed
                // and report objectInHand true; otherwise the same alarm as at the start is
                // returned while Z is still at ZPos.
                if (!stepOk || !objectInHand)
                {
                    hxResult.AlarmInfo = GetResourceStr("吸头与夹爪没有吸头, 确认吸头是否安装正常");
                    return hxResult;
                }

                // Z轴安全位置
                if (param.ZOffset2 != 0.0f)
                {
                    // The retreat reverses the approach: Z rises to ZPos + ZOffset2, XY returns to
                    // the offset point, the claw is raised by XOffset2, and Z finally goes to
                    // SafeZPos.
                    SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                    stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"].ToString(), param.ZPos + param.ZOffset2, param.Velocity, true, 60);
                    if (!stepOk)
                    {
                        hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                        return hxResult;
                    }

                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                // The move back to the offset point runs only when Offset1 or Offset2 is non-zero.
                if (param.Offset1 != 0.0f || param.Offset2 != 0.0f)
                {
                    SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"] }, true);
                    stepOk = _axesComp.MoveAbsDistXY(gripper.axesDisplacement["X"], gripper.axesDisplacement["Y"], param.XPos + param.Offset1, param.YPos + param.Offset2, param.Velocity, true);
                    if (!stepOk)
                    {
                        hxResult.AlarmInfo = GetResourceStr("X/Y轴移动到安全位置失败");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                // The claw rises to Value4 + XOffset2 only when that offset is set.
                if (param.XOffset2 != 0.0f)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.axesClampClosed["Z"] }, true);
                    stepOk = _grippersComp.MoveAbsDist(gripper.gripperName, param.Value4 + param.XOffset2, param.Velocity, 0, 60);
                    if (!stepOk)
                    {
                        hxResult.AlarmInfo = GetResourceStr("夹爪Z轴移动到2放置高度失败");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                //Z轴复位置
                SetCurrentMoveAxisNames(new string[] { gripper.axesDisplacement["Z"] }, true);
                // Z ends at SafeZPos, the height validated earlier not to exceed ZPos.
                stepOk = _axesComp.MoveAbsDist(gripper.axesDisplacement["Z"].ToString(), param.SafeZPos, param.Velocity, true, 60);
                if (!stepOk)
                {
                    hxResult.AlarmInfo = GetResourceStr("Z轴移动到吸头安装高度失败");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                // Success is set only after the final interrupt check passes. The shared isGriped
                // flag is then cleared.
                hxResult.Result = ResultType.Success;
                isGriped = false;
                return hxResult;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the alarm, and
                // Result stays Fail.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Runs on every exit, including the early validation returns, where the watcher
                // task was never started.
                tokenSource.Dispose();
                // Waits for the watcher task if one was started. Any exception from the wait is
                // swallowed so it cannot replace the result being returned.
                try { task?.Wait(); } catch (Exception) { }

                // Logs the final result, success or failure, together with the User value.
                Log($"【{User}】结束放吸头,{hxResult}");
            }
        }
        #endregion
    }
}
