/*
 * Performs a gripper pick at a destination position for the arm whose axis set is the second entry
 * of _axesComp.AxisSets. It first checks machine state and target ranges and requires
 * _grippersComp.CheckObjectInHand to report inHand. It then parks the tip axes and picks one of
 * four approach sequences by comparing the gripper Y axis's current position and SourceTubeZSafe
 * against gripper.CurChuck. Every sequence ends at the destination X/Y with the jaws at their open
 * position. A shared tail then lowers Z, closes the jaws, applies the optional collet offsets,
 * raises Z to its safe height and rechecks the sensor. A barcode-reading task runs alongside; the
 * finally block cancels it, waits for it and logs the result.
 */
using System;
using DriverLibrary;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {
        #region 接口函数
        /// <summary>
        /// Moves the configured arm to the destination and closes its gripper there. It returns
        /// Success only when every motion and both sensor checks pass. Any other exit returns the
        /// initial Fail result with AlarmInfo set, including an exception, which is caught below.
        /// </summary>
        public override HxResult Pick(GripTransportMParam param)
        {
            // Called before any Tips.Get lookup in this method, so the messages built from here on
            // come after it.
            SetLanguage();
            // The result starts as Fail with a generic message. Every early return below keeps
            // Result at Fail and only changes AlarmInfo; only the final success path sets
            // ResultType.Success.
            HxResult result = new HxResult()
            {
                Information = Tips.Get("指令执行失败！"),
                Result = ResultType.Fail
            };
            // Reused to hold the outcome of each sensor check and motion call in turn. Each failed
            // motion turns into an early return with the generic failure message.
            bool tipResult = false;
            bool inHand = false;
            Task scanTask = null;
            // The token is handed to the barcode task started below. The finally block cancels it
            // on every exit path, including returns that happen before the task exists.
            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

            // Clears the shared interrupt field before any motion. The
            // CheckAndResponseInterruptSignal calls after each move then run against this cleared
            // state rather than one left by an earlier command.
            currentInterruptCammand = InterruptCammand.None;

            // Logs the full parameter set as JSON on entry, so a failed run can be matched to its
            // inputs.
            WriteLog(LogType.Infomation, "MachineName:MachineBase03 MethodInfo:Pick " + JsonConvert.SerializeObject(param));
            // Used only in the tail: when ColletPickHeight is 0 and the target Z is above 40, Z
            // backs off by this amount at half speed before returning to its safe height.
            float dropOffset = 20f;
            try
            {
                // State checks run in a fixed order: connection, initialization, homing, then the
                // emergency-stop flag. The first one that fails decides the AlarmInfo.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,请先初始化！");
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,请先回原点！");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,运动轴已停止，请先清除错误！");
                    return result;
                }

                // ElementAt(1) throws ArgumentOutOfRangeException when fewer than two axis sets
                // exist. That exception lands in the catch block; the null check only covers a
                // null entry.
                var axisSet = _axesComp.AxisSets.ElementAt(1);
                if (axisSet == null)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,轴系参数配置错误，活动轴不存在！");
                    return result;
                }
                // Requires a third axis set in the same way, with the same alarm text. Fewer than
                // three sets throws and is caught below.
                var axisSetZatom = _axesComp.AxisSets.ElementAt(2);
                if (axisSetZatom == null)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,轴系参数配置错误，活动轴不存在！");
                    return result;
                }
                // Rejects the call when the safe Z exceeds the target Z, so later moves assume
                // DestinationTubeZSafe ≤ DestinationTubeZ. For example, safe 50 with target 120
                // passes, while safe 130 with target 120 returns here.
                if (param.DestinationTubeZSafe > param.DestinationTubeZ)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,参数配置错误，吸头下降速度值应小于夹爪爪三轴升降速度值！");
                    return result;
                }

                var checkPoses = new List<AxisPos>();
                // The gripper is chosen by an index derived from the axis set's name. ElementAt
                // throws when that index is past the end of the collection, which the catch block
                // handles.
                HXGripper gripper = _grippersComp.Grippers.ElementAt(ElisaHelper.ToGripperIndex(axisSet.Name));//夹爪
                // Closing target for the jaw axis. A jaw distance below 3 uses MinPos and anything
                // else uses MaxPos; from that, Offset and twice TipGripperDistance are subtracted.
                // Example: MinPos 10, Offset 2, TipGripperDistance 3 gives 10 − 2 − 6 = 2.
                float destGripperZ =
                    (param.DestinationTubeGripperJawsDistance < 3) ?
                    gripper.MinPos - gripper.Offset - param.TipGripperDistance * 2
                    : gripper.MaxPos - gripper.Offset - param.TipGripperDistance * 2;
                checkPoses.Add(new AxisPos(ElisaHelper.ToGripperAxisName(axisSet.Name), destGripperZ));
                // The gripper Y target is range-checked only when this gripper has a Y axis. It is
                // checked against SourceTubeZSafe, the value the branches below send that axis to.
                if (ElisaHelper.HasYAxis(gripper))
                    checkPoses.Add(new AxisPos(ElisaHelper.ToGripperYAxisName(axisSet.Name), param.SourceTubeZSafe));

                // The helper receives the current result and hands back the one to return. On
                // false, the early return carries whatever alarm it set.
                if (!CheckGripperPosIsInRange(checkPoses, result, out result))
                    return result;

                // The destination X, Y and both Z targets (working and safe) are checked before
                // anything moves, so an out-of-range request fails with no motion.
                var checkAxesPoses = new List<AxisPos>();
                checkAxesPoses.Add(new AxisPos(ElisaHelper.ToXAxisName(axisSet.Name), param.DestinationTubeX));
                checkAxesPoses.Add(new AxisPos(ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeY));
                checkAxesPoses.Add(new AxisPos(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ));
                checkAxesPoses.Add(new AxisPos(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZSafe));
                if (!CheckAxisPosIsInRange(checkAxesPoses, result, out result))
                    return result;

                // The reader runs on a separate task with the shared token. Because it starts
                // here, every later exit reaches the finally block with a task to cancel and wait
                // on.
                scanTask = Task.Factory.StartNew(() => ReadBarcodeAndShowInfo(cancelTokenSource.Token), cancelTokenSource.Token);

                // A zero range is refused. The value is passed later as the fourth argument of the
                // jaw-closing MoveAbs, where the open moves pass 100f instead.
                if (param.RandomOffsetRangeX == 0)
                {
                    result.AlarmInfo = Tips.Get("指令执行失败,此设备必须要求RandomOffsetRangeX不为0！");
                    return result;
                }

                // Called with false as the second argument here and with true in the final check.
                // The call must succeed and inHand must be true, or the method returns with the
                // pick-failure alarm.
                tipResult = _grippersComp.CheckObjectInHand(ElisaHelper.ToGripperAxisName(axisSet.Name), false, ref inHand, true);
                if (!tipResult || !inHand)
                {
                    result.AlarmInfo = Tips.Get("抓取失败，取放点未检测到夹爪小棒！");
                    return result;
                }
                var tipAxises = axisSet.Axes.Select(n => _axesComp[n]).ToList();
                // Selects tip axes whose position is above 10 below their zero offset. Example:
                // ZeroPosOffset 50 flags any axis above 40. If any are flagged, all axes in the
                // set are sent to 0 together.
                var isTipAtTop = tipAxises.FindAll(n => n.GetCurPos() > n.AxisParam.ZeroPosOffset - 10);
                if (isTipAtTop.Count > 0)
                {
                    SetCurrentMoveTipNames(axisSet.Axes, true);
                    // Sends every axis in the set to 0 at speed 100. After this move only the
                    // interrupt signal is checked.
                    tipResult = _tipsComp.MoveAbsZ(axisSet.Axes, Enumerable.Repeat(0.0f, axisSet.Axes.Length).ToArray(), 100);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Target position for the tip axes before the gripper moves. Only the first axis
                // of the set is read to decide whether a move is needed.
                float zMargin = 9;
                float tipPos = _tipsComp.GetAxis(axisSet.Axes[0]).GetCurPos();
                // With a 0.01 tolerance, a first axis at 9.005 is left alone, while one at 0 (for
                // example after the move above) is sent to 9.
                if (Math.Abs(tipPos - zMargin) > 0.01)
                {
                    tipResult = _tipsComp.MoveAbsZ(zMargin, 100);
                    if (!tipResult)
                    {
                        result.AlarmInfo = Tips.Get("指令执行失败！");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The gripper Y axis is looked up by name. First throws InvalidOperationException
                // if no axis matches, and the catch block turns that into AlarmInfo.
                var firstAxis = _grippersComp.Axes.First(n => n.AxisName == ElisaHelper.ToGripperYAxisName(axisSet.Name));
                // hasPick reports which side of CurChuck the gripper Y axis is on now; needPick
                // reports the same for SourceTubeZSafe. DirectToPosDirection 3 flips the
                // comparison from greater-than to less-than. Example with direction 1 and CurChuck
                // 50: a current 60 gives hasPick true, and a SourceTubeZSafe of 40 gives needPick
                // false, which selects the second branch.
                bool hasPick = gripper.DirectToPosDirection == 3 ? firstAxis.GetCurPos() < gripper.CurChuck : firstAxis.GetCurPos() > gripper.CurChuck;
                bool needPick = gripper.DirectToPosDirection == 3 ? param.SourceTubeZSafe < gripper.CurChuck : param.SourceTubeZSafe > gripper.CurChuck;

                // Branch for a gripper Y axis not yet past CurChuck whose target will be past it.
                // This branch always moves the drop axis, and its target is chosen from the
                // destination Y rather than the current Y.
                if (!hasPick && needPick)
                {
                    var dropAxis = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToDropAxisName(axisSet.Name));
                    // The drop axis goes to 0 when the destination Y is past DropdownPos (below it
                    // when IsReverseY, above it otherwise), and to 20 short of its MaxPos
                    // otherwise. Example: MaxPos 120 gives 100.
                    float dropPos = (IsReverseY ? param.DestinationTubeY < gripper.DropdownPos : param.DestinationTubeY > gripper.DropdownPos) ? 0f : dropAxis.MaxPos - 20f;
                    var gripperAxis = _grippersComp.Axes.First(n => n.AxisName == ElisaHelper.ToGripperAxisName(axisSet.Name));
                    float gripperPos = gripperAxis.GetCurPos();
                    // Open position for the jaws. It uses the same Min/Max choice as destGripperZ
                    // but adds twice GripperOpenDistance instead of subtracting. Example: MinPos
                    // 10, Offset 2, GripperOpenDistance 5 gives 18.
                    float gripperOpenPos = param.DestinationTubeGripperJawsDistance < 3 ? gripper.MinPos - gripper.Offset + param.GripperOpenDistance * 2 : gripper.MaxPos - gripper.Offset + param.GripperOpenDistance * 2;
                    // Jaws within 0.1 of the open position are not moved. The open move passes
                    // 100f as its fourth argument.
                    if (Math.Abs(gripperPos - gripperOpenPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbs(ElisaHelper.ToGripperIndex(axisSet.Name), gripperOpenPos, (int)param.GripperV, 100f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    float zPos = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToZAxisName(axisSet.Name)).GetCurPos();
                    // Z moves to its safe value only when it is currently greater than that value
                    // by more than 0.01. A Z already at or below the safe value is left where it
                    // is.
                    if (zPos > param.DestinationTubeZSafe && Math.Abs(zPos - param.DestinationTubeZSafe) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZSafe, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    DriverLibrary.HXAxis axis = _axesComp.GetAxis(ElisaHelper.ToXAxisName(axisSet.Name));
                    DriverLibrary.HXAxis armYAxis = _axesComp.GetAxis(ElisaHelper.ToYAxisName(axisSet.Name));
                    // Band test for the current X and Y. Above TzSafe/TySafe means the axis is
                    // sent to that value; within 0.01 of TzStart/TyStart or below means it is sent
                    // to that value; otherwise it keeps its position. Example: TzStart 100, TzSafe
                    // 300 and X at 350 gives 300; X at 200 stays at 200.
                    bool xNeedDown = axis.GetCurPos() - gripper.TzSafe > 0.01f;
                    bool dNeedDown = armYAxis.GetCurPos() - gripper.TySafe > 0.01f;
                    bool xNeedUp = axis.GetCurPos() - gripper.TzStart < 0.01f;
                    bool dNeedUp = armYAxis.GetCurPos() - gripper.TyStart < 0.01f;
                    if (xNeedDown || dNeedDown || xNeedUp || dNeedUp)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        // The down case wins over the up case for each axis. The combined X/Y move
                        // runs at a fixed speed of 100, not GripperV.
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), xNeedDown ? gripper.TzSafe : xNeedUp ? gripper.TzStart : axis.GetCurPos(), dNeedDown ? gripper.TySafe : dNeedUp ? gripper.TyStart : armYAxis.GetCurPos(), 100, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // Only after such a band move, the gripper Y axis is returned to its
                        // HomePos if it is more than 0.1 away.
                        if (Math.Abs(firstAxis.GetCurPos() - firstAxis.HomePos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), firstAxis.HomePos, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    // The drop axis moves only when it is more than 0.01 from the target chosen
                    // above.
                    if (Math.Abs(dropAxis.GetCurPos() - dropPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToDropAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToDropAxisName(axisSet.Name), dropPos, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The same band test is applied to the destination including the collet drop
                    // offsets. Note that the move reuses the current positions through axis/armYAxis,
                    // not the destination.
                    xNeedDown = param.DestinationTubeX + param.ColletDropXDistance - gripper.TzSafe > 0.01f;
                    // Example: destination Y 200 plus a drop offset of 10, minus TySafe 180, gives
                    // 30, which is more than 0.01, so dNeedDown is true.
                    dNeedDown = param.DestinationTubeY + param.ColletDropYDistance - gripper.TySafe > 0.01f;
                    xNeedUp = param.DestinationTubeX + param.ColletDropXDistance - gripper.TzStart < 0.01f;
                    dNeedUp = param.DestinationTubeY + param.ColletDropYDistance - gripper.TyStart < 0.01f;
                    if (xNeedDown || dNeedDown || xNeedUp || dNeedUp)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), xNeedDown ? gripper.TzSafe : xNeedUp ? gripper.TzStart : axis.GetCurPos(), dNeedDown ? gripper.TySafe : dNeedUp ? gripper.TyStart : armYAxis.GetCurPos(), 100, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // A non-zero ColletDropHeight raises the gripper Y target above
                        // SourceTubeZSafe by that height; zero uses SourceTubeZSafe alone.
                        if (param.ColletDropHeight != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    // Any non-zero collet drop distance makes X/Y go to the offset point first.
                    // Otherwise they go straight to the destination.
                    if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The gripper Y target is applied again here, now after the X/Y move, when a
                    // drop height is set.
                    if (param.ColletDropHeight != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // With a pick height set, Z moves to the target Z plus that height before the
                    // gripper Y axis settles at SourceTubeZSafe.
                    if (param.ColletPickHeight != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // Leaves the gripper Y axis at SourceTubeZSafe, the position needPick was
                    // computed from.
                    SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                    tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                    if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // When an offset point was used, X/Y return to the exact destination, so the
                    // tail lowers Z over the target itself.
                    if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else if (hasPick && !needPick)
                {
                    var dropAxis = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToDropAxisName(axisSet.Name));
                    var yAxis = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToYAxisName(axisSet.Name));
                    // Same 0 versus MaxPos − 20 rule as in the first branch, but it tests the
                    // current Y position instead of the destination Y.
                    float dropPos = (IsReverseY ? yAxis.GetCurPos() < gripper.DropdownPos : yAxis.GetCurPos() > gripper.DropdownPos) ? 0f : dropAxis.MaxPos - 20f;
                    var gripperAxis = _grippersComp.Axes.First(n => n.AxisName == ElisaHelper.ToGripperAxisName(axisSet.Name));
                    float gripperPos = gripperAxis.GetCurPos();
                    float gripperOpenPos = param.DestinationTubeGripperJawsDistance < 3 ? gripper.MinPos - gripper.Offset + param.GripperOpenDistance * 2 : gripper.MaxPos - gripper.Offset + param.GripperOpenDistance * 2;
                    if (Math.Abs(gripperPos - gripperOpenPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbs(ElisaHelper.ToGripperIndex(axisSet.Name), gripperOpenPos, (int)param.GripperV, 100f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    float zPos = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToZAxisName(axisSet.Name)).GetCurPos();
                    if (zPos > param.DestinationTubeZSafe && Math.Abs(zPos - param.DestinationTubeZSafe) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZSafe, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    DriverLibrary.HXAxis axis = _axesComp.GetAxis(ElisaHelper.ToXAxisName(axisSet.Name));
                    DriverLibrary.HXAxis armYAxis = _axesComp.GetAxis(ElisaHelper.ToYAxisName(axisSet.Name));
                    bool xNeedDown = axis.GetCurPos() - gripper.TzSafe > 0.01f;
                    bool dNeedDown = armYAxis.GetCurPos() - gripper.TySafe > 0.01f;
                    bool xNeedUp = axis.GetCurPos() - gripper.TzStart < 0.01f;
                    bool dNeedUp = armYAxis.GetCurPos() - gripper.TyStart < 0.01f;
                    // X and Y are pulled into the Tz/Ty band before the drop axis moves.
                    if (xNeedDown || dNeedDown || xNeedUp || dNeedUp)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), xNeedDown ? gripper.TzSafe : xNeedUp ? gripper.TzStart : axis.GetCurPos(), dNeedDown ? gripper.TySafe : dNeedUp ? gripper.TyStart : armYAxis.GetCurPos(), 100, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    if (Math.Abs(dropAxis.GetCurPos() - dropPos) > 0.01)
                    {
                        // Threshold for the drop-axis move: the Y axis SafePos plus the gripper's
                        // CurToPreOffset. Example: SafePos 50 and offset 10 give 60.
                        float crossPos = yAxis.SafePos + gripper.CurToPreOffset;
                        // When the drop axis would pass the threshold in either direction, the
                        // gripper Y axis is homed first. Example: threshold 60, drop axis at 10
                        // and target 100 crosses, so it is homed. A move from 70 to 100 does not
                        // cross and skips homing.
                        if ((dropAxis.GetCurPos() < crossPos && dropPos > crossPos) || (dropAxis.GetCurPos() > crossPos && dropPos < crossPos))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), firstAxis.HomePos, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToDropAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToDropAxisName(axisSet.Name), dropPos, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Unlike the first branch, the gripper Y axis moves to its drop-height target
                    // before X/Y go to the destination.
                    if (param.ColletDropHeight != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // X/Y go to the offset point when either collet drop distance is non-zero,
                    // otherwise straight to the destination.
                    if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The pick height move happens while X/Y may still be at the offset point.
                    if (param.ColletPickHeight != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // Returns X/Y from the offset point to the exact destination.
                    if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // If a drop height raised the gripper Y axis earlier, it is brought back to
                    // SourceTubeZSafe. With height 0 it is already there from the else case above.
                    if (param.ColletDropHeight != 0)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else if (hasPick && needPick)
                {
                    var dropAxis = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToDropAxisName(axisSet.Name));
                    var yAxis = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToYAxisName(axisSet.Name));
                    // The initial drop-axis target is taken from the current Y. When a crossing is
                    // needed it is recomputed from the destination Y further down.
                    float dropPos = (IsReverseY ? yAxis.GetCurPos() < gripper.DropdownPos : yAxis.GetCurPos() > gripper.DropdownPos) ? 0f : dropAxis.MaxPos - 20f;
                    // `<` and `>` bind tighter than `^`, so this is true when the current and
                    // destination Y lie on opposite sides of DropdownPos. Example (IsReverseY
                    // false, DropdownPos 150): current 200 and destination 100 give true ^ false =
                    // true; current 200 and destination 180 give false.
                    bool crossesDropdown = IsReverseY ? yAxis.GetCurPos() < gripper.DropdownPos ^ param.DestinationTubeY < gripper.DropdownPos
                        : yAxis.GetCurPos() > gripper.DropdownPos ^ param.DestinationTubeY > gripper.DropdownPos;
                    var gripperAxis = _grippersComp.Axes.First(n => n.AxisName == ElisaHelper.ToGripperAxisName(axisSet.Name));
                    float gripperPos = gripperAxis.GetCurPos();
                    float gripperOpenPos = param.DestinationTubeGripperJawsDistance < 3 ? gripper.MinPos - gripper.Offset + param.GripperOpenDistance * 2 : gripper.MaxPos - gripper.Offset + param.GripperOpenDistance * 2;
                    if (Math.Abs(gripperPos - gripperOpenPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbs(ElisaHelper.ToGripperIndex(axisSet.Name), gripperOpenPos, (int)param.GripperV, 100f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    float zPos = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToZAxisName(axisSet.Name)).GetCurPos();
                    if (zPos > param.DestinationTubeZSafe && Math.Abs(zPos - param.DestinationTubeZSafe) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZSafe, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // Same crossing rule as the second branch: the gripper Y axis is homed before
                    // the drop axis passes SafePos plus CurToPreOffset.
                    if (Math.Abs(dropAxis.GetCurPos() - dropPos) > 0.01)
                    {
                        float crossPos = yAxis.SafePos + gripper.CurToPreOffset;
                        if ((dropAxis.GetCurPos() < crossPos && dropPos > crossPos) || (dropAxis.GetCurPos() > crossPos && dropPos < crossPos))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), firstAxis.HomePos, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToDropAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToDropAxisName(axisSet.Name), dropPos, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // On a crossing, X/Y are pulled into the band and the gripper Y axis is homed
                    // before the drop axis is aimed at the destination side.
                    if (crossesDropdown)
                    {
                        DriverLibrary.HXAxis axis = _axesComp.GetAxis(ElisaHelper.ToXAxisName(axisSet.Name));
                        DriverLibrary.HXAxis armYAxis = _axesComp.GetAxis(ElisaHelper.ToYAxisName(axisSet.Name));
                        bool xNeedDown = axis.GetCurPos() - gripper.TzSafe > 0.01f;
                        bool dNeedDown = armYAxis.GetCurPos() - gripper.TySafe > 0.01f;
                        bool xNeedUp = axis.GetCurPos() - gripper.TzStart < 0.01f;
                        bool dNeedUp = armYAxis.GetCurPos() - gripper.TyStart < 0.01f;
                        if (xNeedDown || dNeedDown || xNeedUp || dNeedUp)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), xNeedDown ? gripper.TzSafe : xNeedUp ? gripper.TzStart : axis.GetCurPos(), dNeedDown ? gripper.TySafe : dNeedUp ? gripper.TyStart : armYAxis.GetCurPos(), 100, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        // The homing move runs on a crossing even if no band move was needed just
                        // before.
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), firstAxis.HomePos, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // The target now comes from the destination Y. The drop axis therefore
                        // ends on the destination side of DropdownPos, possibly moving a second
                        // time after the move above.
                        dropPos = (IsReverseY ? param.DestinationTubeY < gripper.DropdownPos : param.DestinationTubeY > gripper.DropdownPos) ? 0f : dropAxis.MaxPos - 20f;
                        if (Math.Abs(dropAxis.GetCurPos() - dropPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToDropAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToDropAxisName(axisSet.Name), dropPos, (int)param.GripperV, true, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // The height step runs after the X/Y move here, matching the first
                        // branch's ordering.
                        if (param.ColletDropHeight != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletPickHeight != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)param.GripperV, true, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // X/Y return from the offset point to the exact destination before the
                        // gripper Y axis settles at SourceTubeZSafe.
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        if (param.ColletDropHeight != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletPickHeight != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)param.GripperV, true, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // Last step of this path: X/Y leave the offset point for the exact
                        // destination so the tail lowers Z over the target.
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else
                {
                    var gripperAxis = _grippersComp.Axes.First(n => n.AxisName == ElisaHelper.ToGripperAxisName(axisSet.Name));
                    float gripperPos = gripperAxis.GetCurPos();
                    float gripperOpenPos = param.DestinationTubeGripperJawsDistance < 3 ? gripper.MinPos - gripper.Offset + param.GripperOpenDistance * 2 : gripper.MaxPos - gripper.Offset + param.GripperOpenDistance * 2;
                    if (Math.Abs(gripperPos - gripperOpenPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbs(ElisaHelper.ToGripperIndex(axisSet.Name), gripperOpenPos, (int)param.GripperV, 100f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    float zPos = _axesComp.Axes.First(n => n.AxisName == ElisaHelper.ToZAxisName(axisSet.Name)).GetCurPos();
                    if (zPos > param.DestinationTubeZSafe && Math.Abs(zPos - param.DestinationTubeZSafe) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZSafe, (int)param.GripperV, true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    DriverLibrary.HXAxis axis = _axesComp.GetAxis(ElisaHelper.ToXAxisName(axisSet.Name));
                    DriverLibrary.HXAxis armYAxis = _axesComp.GetAxis(ElisaHelper.ToYAxisName(axisSet.Name));
                    bool xNeedDown = axis.GetCurPos() - gripper.TzSafe > 0.01f;
                    bool dNeedDown = armYAxis.GetCurPos() - gripper.TySafe > 0.01f;
                    bool xNeedUp = axis.GetCurPos() - gripper.TzStart < 0.01f;
                    bool dNeedUp = armYAxis.GetCurPos() - gripper.TyStart < 0.01f;
                    // As in the other branches, X/Y are pulled into the band before any gripper Y
                    // or destination move.
                    if (xNeedDown || dNeedDown || xNeedUp || dNeedUp)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), xNeedDown ? gripper.TzSafe : xNeedUp ? gripper.TzStart : axis.GetCurPos(), dNeedDown ? gripper.TySafe : dNeedUp ? gripper.TyStart : armYAxis.GetCurPos(), 100, true);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // IsGripperFirst is read only in this branch. True moves the gripper Y axis
                    // before X/Y; false moves X/Y first and applies the gripper Y height
                    // afterwards.
                    if (param.IsGripperFirst)
                    {
                        if (param.ColletDropHeight != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletPickHeight != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)param.GripperV, true, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // The gripper Y axis returns to SourceTubeZSafe only if the drop height
                        // moved it away; with height 0 it is already there.
                        if (param.ColletDropHeight != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // X/Y travel happens before any gripper Y motion in this ordering.
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletDropHeight != 0)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                            tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (param.ColletPickHeight != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)param.GripperV, true, 60);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // This unconditional move sets the gripper Y axis to SourceTubeZSafe
                        // whatever the drop height did before it.
                        SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                        tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe, (int)param.GripperV, 0f, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                        {
                            SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                            tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX, param.DestinationTubeY, (int)param.GripperV, true);
                            if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                // Shared tail: every branch has left X/Y at the destination and the jaws open, so
                // Z descends to the target first.
                SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ, (int)param.GripperV, true, 60);
                if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                //夹子
                SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperAxisName(axisSet.Name) }, true);
                // Closes the jaws to destGripperZ, the value range-checked at the start.
                // RandomOffsetRangeX is passed where the open moves pass 100f.
                tipResult = _grippersComp.MoveAbs(ElisaHelper.ToGripperIndex(axisSet.Name), destGripperZ, (int)param.GripperV, param.RandomOffsetRangeX, 60);
                if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // A set pick height lifts Z above the target at half speed. Example: GripperV 25
                // gives (int)12.5 = 12, because the cast truncates.
                if (param.ColletPickHeight != 0)
                {
                    SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                    tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ + param.ColletPickHeight, (int)(param.GripperV * 0.5f), true, 60);
                    if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Moves X/Y to the offset point while gripping. This tail has no return to the
                // exact destination afterwards.
                if (param.ColletDropXDistance != 0 || param.ColletDropYDistance != 0)
                {
                    SetCurrentMoveAxisNames(new[] { ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name) }, true);
                    tipResult = _axesComp.MoveAbs(ElisaHelper.ToXAxisName(axisSet.Name), ElisaHelper.ToYAxisName(axisSet.Name), param.DestinationTubeX + param.ColletDropXDistance, param.DestinationTubeY + param.ColletDropYDistance, (int)param.GripperV, true);
                    if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // A non-zero drop height raises the gripper Y axis while holding. It is not
                // returned to SourceTubeZSafe in this tail.
                if (param.ColletDropHeight != 0)
                {
                    SetCurrentMoveAxisNamesOfGripper(new[] { ElisaHelper.ToGripperYAxisName(axisSet.Name) }, true);
                    tipResult = _grippersComp.MoveAbsY(ElisaHelper.ToGripperIndex(axisSet.Name), param.SourceTubeZSafe + param.ColletDropHeight, (int)param.GripperV, 0f, 60);
                    if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Without a pick height, Z backs off by dropOffset at half speed, but only when
                // the target is above 40. Example: target 100 backs off to 80; target 35 gives 15,
                // which is not above 20, so the step is skipped.
                if (param.ColletPickHeight == 0)
                {
                    if (param.DestinationTubeZ - dropOffset > dropOffset)
                    {
                        SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                        tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZ - dropOffset, (int)(param.GripperV * 0.5f), true, 60);
                        if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                // Z always ends at its safe value before the final sensor check, whatever the
                // optional steps did.
                SetCurrentMoveAxisNames(new[] { ElisaHelper.ToZAxisName(axisSet.Name) }, true);
                tipResult = _axesComp.MoveAbs(ElisaHelper.ToZAxisName(axisSet.Name), param.DestinationTubeZSafe, (int)param.GripperV, true, 60);
                if (!tipResult) { result.AlarmInfo = Tips.Get("指令执行失败！"); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The second check passes true as the second argument. It must succeed with inHand
                // true for the pick to count; otherwise the pick-failure alarm is returned.
                tipResult = _grippersComp.CheckObjectInHand(ElisaHelper.ToGripperAxisName(axisSet.Name), true, ref inHand, true);
                if (!tipResult || !inHand)
                {
                    result.AlarmInfo = Tips.Get("抓取失败，取放点未检测到夹爪小棒！");
                    return result;
                }

                result.Result = ResultType.Success;
                // Set only on this success path; no other exit changes it.
                isGriped = true;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including the LINQ lookups and ElementAt calls above, becomes the
                // alarm text while Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling requests the reader loop to stop. The wait then blocks until the task
                // ends, so no scan continues past this call.
                cancelTokenSource.Cancel();
                try
                {
                    // Task.Wait throws AggregateException when the task was cancelled or faulted;
                    // the empty catch absorbs that so logging still runs.
                    if (scanTask != null)
                        scanTask.Wait();
                }
                catch (Exception)
                {
                }
                // Runs on every exit, success or failure, and formats the final result object into
                // the log line.
                WriteLog(LogType.Infomation, string.Format("{0}:{1}", Tips.Get("MachineName"), string.Format(Tips.Get("机械手-取爪成功!\r\n{0}"), result)));
            }
        }
        #endregion 接口函数
    }
}
