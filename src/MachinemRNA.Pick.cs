/*
 * Runs one pick cycle on the machine and reports the outcome in an HxResult. It first checks the
 * connection, reset, homing and emergency-stop state, then checks the target coordinates against
 * axis ranges. It then drives the tip axes, the Y and Z axis groups and the gripper through a
 * fixed order of absolute moves. The panel branch is chosen by comparing the current Y position
 * and the requested Y tilt with the gripper's no-penetrate threshold. Each move registers its axes
 * first and is followed by an interrupt check, and any failure returns early with an alarm. A
 * background camera task runs during the motion and is cancelled and stopped in the finally block.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// Pick gives its result through one HxResult object that starts as a failure. Every early
        /// exit fills AlarmInfo and returns that object with Result still Fail. Only a run that
        /// reaches the end of the try block sets Success. Helper checks receive the result and hand
        /// it back through an out parameter, so the variable is reassigned many times but still
        /// holds the single object being returned. NoInlining keeps the JIT from inlining this
        /// method into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Pick(GripTransportMParam param)
        {
            // The default is a failure with a generic message. A guard clause, a failed move or an
            // exception therefore needs to set only AlarmInfo, and the caller still sees Fail.
            var result = new HxResult { Information = "Fail_未知错误!", Result = ResultType.Fail };
            // The interrupt command is a static field on MachineBase, so every machine instance
            // shares the value. Resetting it here clears any command left over from an earlier
            // operation before the first interrupt check in this run reads it.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The task is declared outside the try block so that finally can see it. It stays null
            // when the method returns before the camera is started, and finally then skips Stop.
            Task cameraTask = null;

            // All motion runs inside this try block. Any exception, including those thrown by
            // First() when no axis name matches, or by Substring on a short PlateType, ends in the
            // catch block with Fail. The camera cleanup in finally runs on every exit path.
            try
            {
                // The guards run in a fixed order: connection, reset, homing, then emergency stop.
                // Only the first one that fails is reported. The connection case takes its text
                // from GetConnectInfo instead of a fixed string.
                if (!Connected) { result.AlarmInfo = GetConnectInfo(); return result; }

                if (!isInitialize) { result.AlarmInfo = "Fail_机械臂还未进行复位!"; return result; }

                if (!isHome) { result.AlarmInfo = "Fail_机械臂还未进行找零!"; return result; }

                if (isEMGStop) { result.AlarmInfo = "Fail_急停开关被按下!请 %ELI% !"; return result; }

                // Group index 1 is read as the Y group and index 2 as the Z group. The `as` cast
                // yields null when the entry is absent or of another type, and the method then
                // returns with an alarm before any motion.
                var Y_AxisSet = _axesComp.GetSingleAxesInfo(1) as AxisSet;
                if (Y_AxisSet == null) { result.AlarmInfo = "Fail_缺少Y轴组!"; return result; }
                var Z_AxisSet = _axesComp.GetSingleAxesInfo(2) as AxisSet;
                if (Z_AxisSet == null) { result.AlarmInfo = "Fail_缺少Z轴组!"; return result; }

                // ZUpPos may equal ZDownPos but may not exceed it. With ZUpPos 10 and ZDownPos 50
                // the check passes. With ZUpPos 60 and ZDownPos 50 it fails. Later steps go to
                // ZDownPos to take the tip and come back to ZUpPos.
                if (param.ZUpPos > param.ZDownPos) { result.AlarmInfo = "Fail_抓取Z轴提升坐标大于放下坐标!"; return result; }

                List<AxisPos> axpositions = new List<AxisPos>();
                var gripper = _grippersComp.GetSingleGripper(Y_AxisSet.Name) as HXGripper;
                // yPos is the gripper's final closing target. It starts from GripperTakeTipLength
                // when NoPenetrateType is below 3, otherwise from GripperRelativeBarcodeDistance.
                // The gripper offset and twice the nozzle head height are then subtracted.
                // Example: length 30, offset 5, head height 4 gives 30 - 5 - 8 = 17. Each panel
                // branch recomputes the same formula as tempNotPierceTipStopRealPos.
                float yPos = param.NoPenetrateType < 3 ? (gripper.GripperTakeTipLength - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2) : (gripper.GripperRelativeBarcodeDistance - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2);
                axpositions.Add(new AxisPos(gripper.GripperAxis.Name, yPos));
                // The guanidine axis target is only checked for range when the gripper reports
                // that axis is fitted. Otherwise only the gripper axis position is checked.
                if (gripper.GripperIsGuanidineArip)
                    axpositions.Add(new AxisPos(gripper.GuanidineAxis.Name, param.GuanidinePos));
                // The range helper gets the current result and returns it through out. On failure
                // it is expected to have filled the alarm, and this method just returns it.
                if (!CheckGripperPosIsInRange(axpositions, result, out result)) return result;

                //检查位置
                List<AxisPos> axePositions = new List<AxisPos>();
                // Both tilt values are paired with the Y group name, and both Z targets with the Z
                // group name. All four are checked in one call before anything moves.
                axePositions.Add(new AxisPos(Y_AxisSet.Name, param.YTiltingAngle));
                axePositions.Add(new AxisPos(Y_AxisSet.Name, param.RTiltingAngle));
                axePositions.Add(new AxisPos(Z_AxisSet.Name, param.ZDownPos));
                axePositions.Add(new AxisPos(Z_AxisSet.Name, param.ZUpPos));
                if (!CheckAxisPosIsInRange(axePositions, result, out result)) return result;


                // The camera task starts only after every static check has passed, so the earlier
                // returns never start it. From here on, every return path goes through finally,
                // which cancels the token and stops this task.
                cameraTask = WorkHandle.Run(new Action(goRun), tokenSourceCommonCamera.Token);

                // The volume check uses exact float equality. Only a value of exactly 0 is
                // rejected, and a tiny value such as 0.0001 passes. Because it comes after the
                // camera start, this return still runs the camera cleanup.
                if (param.GuanidineVolume == 0f)
                {
                    result.AlarmInfo = "Fail_抓取胍离容积不能为0";
                    return result;
                }

                // The pre-pick calibration check applies only when calibration is requested and
                // PlateType is not "AUTO" in any letter case. The plate id is the single character
                // at index 1. For example, "P3" gives id 3. A non-digit there makes TryParse fail
                // and skips the check. An id with no entry in PlateCalibrationInfo also skips it.
                if (param._IsCalibration && !param.PlateType.ToUpper().Equals("AUTO"))
                {
                    int out_id;
                    if (int.TryParse(param.PlateType.Substring(1, 1), out out_id))
                    {
                        if (PlateCalibrationInfo.ContainsKey(out_id))
                        {
                            var ptinfo = PlateCalibrationInfo[out_id];
                            if (ptinfo != null && ptinfo.CorrectDO != null && ptinfo.CorrectDO.Length > 0)
                            {
                                // sensorsOk combines two things for each listed input: whether the
                                // read succeeded and whether the input is on. The loop stops at
                                // the first input that fails either test. Before the pick, every
                                // listed input must read as on.
                                bool sensorsOk = true;
                                for (int i = 0; i < ptinfo.CorrectDO.Length; i++)
                                {
                                    sensorsOk &= _axesComp.GetDI(ptinfo.CorrectDO[i], out bool sensorOn);
                                    sensorsOk &= sensorOn;
                                    if (!sensorsOk) { break; }
                                }

                                // Any failing calibration input stops the pick before the tip
                                // check and before any axis moves.
                                if (!sensorsOk)
                                {
                                    result.AlarmInfo = "Fail_未检测到校准传感器信号!";
                                    return result;
                                }
                            }
                        }
                    }
                }


                bool moveOk = false;
                // Both the call's return value and the out flag must be true. A failed call and a
                // reported empty hand give the same alarm, and both stop the pick before motion
                // starts.
                if (!_grippersComp.CheckObjectInHand(Y_AxisSet.Name, false, out bool tipInHand, true) || !tipInHand)
                {
                    result.AlarmInfo = "Fail_未检测到枪头!";
                    return result;
                }


                #region z轴抬升
                //获取是否有z轴,z轴是张开的
                var tips = _tipsComp.GetValidAxes.ToList();
                // Tip axis names are upper-cased and searched for "Z_". The search is
                // case-insensitive because both sides are upper-cased. If at least one tip axis
                // matches, all valid tip axes are sent to absolute 0 together.
                var zTipAxes = tips.FindAll(i => i.Name.ToUpper().Contains("z_".ToUpper()));
                if (zTipAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(_tipsComp.GetValidAxes.Select(i => i.Name), true);
                    // Enumerable.Repeat builds one zero per valid tip axis, so the target array
                    // always matches the count of names passed in.
                    moveOk = _tipsComp.MoveAbsZ(_tipsComp.GetValidAxes.Select(i => i.Name), Enumerable.Repeat<float>(0, _tipsComp.GetValidAxes.Count()).ToArray());
                    if (!moveOk)
                    {
                        result.AlarmInfo = "Fail_枪头Z轴抬升失败!";
                        return result;
                    }
                    // This pattern repeats after every move: CheckAndResponseInterruptSignal gets
                    // the result and returns it through out. When it reports false, the method
                    // returns that result immediately, so an interrupt stops the sequence between
                    // moves rather than during one.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // With N tips there are N - 1 gaps, and each wanted gap is 9.0. With 8 tips,
                // zDistances holds seven values of 9.0 that are compared with the current
                // separation distances.
                var spaceTips = _tipsComp.TipsAll.Count() - 1;
                var zDistances = Enumerable.Repeat<float>(9.0f, spaceTips).ToArray();
                var tempSpaceDis = _tipsComp.tips.SeparationDistance;
                // The first axis of the gripper's group is looked up among the tips. Its current
                // position is captured once, before any later tip moves. That captured value is
                // reused both as the spacing-move target here and, in the panel branches, as the
                // reference for the 1.0 tolerance against tempY.
                var gripperTip = _tipsComp.TipByName(_grippersComp.GetAxes(Y_AxisSet.Name).Select(i => i.Name).ToArray()[0]);
                var ztipnowpos = _tipsComp.GetAxisPos(gripperTip);
                bool bzdistance = false;
                // One gap differing by more than 0.1 is enough to trigger the spacing move. For
                // example, a current gap of 9.05 passes, while 8.8 triggers MoveZ on all gaps.
                for (int i = 0; i < zDistances.Length; i++)
                {
                    if ((zDistances[i] - tempSpaceDis[i]).Abs() > 0.1f)
                    {
                        bzdistance = true;
                        break;
                    }
                }

                if (bzdistance)
                {
                    SetCurrentMoveTipNames(_grippersComp.GetAxes(Y_AxisSet.Name).Select(i => i.Name), true);
                    // MoveZ is given the captured tip position as its target, so the tips are
                    // re-spaced to 9.0 while that reference tip keeps its place.
                    moveOk = _tipsComp.MoveZ(ztipnowpos, zDistances);
                    if (!moveOk)
                    {
                        result.AlarmInfo = "Fail_Z轴移动到安全距离失败!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion


                var yAxis = _grippersComp.Axes.First(n => n.Name.Contains("Y_"));
                // yPierced tests which side of YNoPenetratePos the live gripper Y position is on.
                // For pierce type 3, a smaller value counts as past the panel; for other types, a
                // larger value does. Example with a threshold of 50: type 3 at 40 is pierced, and
                // another type at 60 is pierced.
                bool yPierced = (gripper.GripperPierceType == 3) ? (yAxis.Position < gripper.YNoPenetratePos) : (yAxis.Position > gripper.YNoPenetratePos);//当前的位置不是扎穿门板的时候
                // targetPierced uses the same comparison as yPierced but on the target angle. The four
                // combinations choose the branches below: pierce now, withdraw through the panel,
                // stay pierced, or stay clear of the panel.
                bool targetPierced = gripper.GripperPierceType == 3 ? (param.YTiltingAngle < gripper.YNoPenetratePos) : (param.YTiltingAngle > gripper.YNoPenetratePos);//参数范围是扎穿门板
                // This branch handles going from the clear side to the pierced side. The gripper
                // goes to its safe stop, Z is lifted if needed, Y and Z are clamped into the
                // wait/down band or offset to the safe distance, then the tips and the gripper set
                // up the penetrating pass.
                if (!yPierced && targetPierced)
                {
                    var axisR = _tipsComp.Axes.First(n => n.Name.Contains("R_"));
                    var axisY = _axesComp.Axes.First(n => n.Name.Contains("Y_"));
                    // tempY is the tip Z target used for the panel crossing. When RTiltingAngle
                    // exceeds RNoPenetratePos, it is 20 below the tip R axis position; otherwise
                    // it is 0. Example: R at 100 with RTiltingAngle 30 above a threshold of 20
                    // gives 80. The next two lines reset it to 0 when the Y tilt is on the clear
                    // side for the current IsReverseY setting.
                    var tempY = param.RTiltingAngle > gripper.RNoPenetratePos ? (axisR.Position - 20f) : 0;
                    if (!IsReverseY && param.YTiltingAngle < gripper.YNoPenetratePos) tempY = 0;//y轴反转时的判断需要特殊处理
                    if (IsReverseY && param.YTiltingAngle > gripper.YNoPenetratePos) tempY = 0;//y轴反转时的判断需要特殊处理

                    var axisRgpr = _grippersComp.Axes.First(n => n.Name.Contains("R_"));//R轴
                    var tempRpos = axisRgpr.Position;
                    float tempNotPierceTipStopRealPos = param.NoPenetrateType < 3 ? (gripper.GripperTakeTipLength - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2) : (gripper.GripperRelativeBarcodeDistance - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2);
                    // The gripper moves to the safe stop only when it is more than 0.1 away from
                    // it. Example: at 17.05 with a stop of 17, it stays; at 20, it moves.
                    if ((tempRpos - tempNotPierceTipStopRealPos).Abs() > 0.1f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 100);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }


                    //还需要判断Z轴现在和要扎穿的位置，不然会导致里面撞到
                    float tempzpos = _axesComp.Axes.First(n => n.Name.Contains("Z_")).Position;//Z轴
                    // Z is brought back to ZUpPos only when it is currently greater than ZUpPos by
                    // more than 0.01. Example with ZUpPos 10: Z at 80 moves, Z at 10.005 stays,
                    // and Z at 5 stays.
                    if ((tempzpos) > param.ZUpPos && (tempzpos - param.ZUpPos).Abs() > 0.01f)//只有提升的时候需要判断
                    {
                        SetCurrentMoveAxisNames(new string[] { Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Z_AxisSet.Name, param.ZUpPos, param.MoveSpeed, true, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_枪头扎穿Z轴找零失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var tempYAxis = (_axesComp.GetSingleAxesInfo(Y_AxisSet.Name) as HXAxis);
                    // The variable named tempRAxis is fetched with the Z group name. Every "R"
                    // comparison against the pierce wait and down positions in this block
                    // therefore reads the Z group position.
                    var tempRAxis = (_axesComp.GetSingleAxesInfo(Z_AxisSet.Name) as HXAxis);

                    bool yAboveWait = (tempYAxis.Position - gripper.PierceTipYWaitPos) > 0.01f;//如果在等待扎穿的高位
                    bool rAboveWait = (tempRAxis.Position - gripper.PierceTipRWaitPos) > 0.01f;
                    bool yBelowDown = (tempYAxis.Position - gripper.PierceTipYDownPos) < 0.01f;//如果在扎穿的低位
                    bool rBelowDown = (tempRAxis.Position - gripper.PierceTipRDownPos) < 0.01f;
                    // Each axis is clamped into its band: above the wait position it goes to the
                    // wait position, below the down position it goes to the down position,
                    // otherwise it keeps its place. Example with wait 100 and down 20: Y at 120
                    // goes to 100, Y at 10 goes to 20, and Y at 50 stays. The joint move runs if
                    // any one of the four flags is set, at a fixed speed of 100.
                    if (yAboveWait || rAboveWait || yBelowDown || rBelowDown)
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                            (yAboveWait ? gripper.PierceTipYWaitPos : (yBelowDown ? gripper.PierceTipYDownPos : tempYAxis.Position)),
                            (rAboveWait ? gripper.PierceTipRWaitPos : (rBelowDown ? gripper.PierceTipRDownPos : tempRAxis.Position)),
                            100, true);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_枪头扎穿Y/R轴找零失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                        // Inside the clamp path only, the gripper then goes to TakeTipPositionStop
                        // when the Y position read after the clamp differs from it by more than
                        // 0.1.
                        if ((tempYAxis.Position - param.TakeTipPositionStop).Abs() > 0.1f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.TakeTipPositionStop, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_枪头扎穿门前R夹爪移动安全位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // The above and below tests for each axis share the 0.01 threshold, so one
                        // of each pair holds unless the difference is exactly 0.01. Above-safe
                        // targets are the current position plus the tilt minus the safe distance.
                        // Below-safe targets use the safe distance itself for Y and the R tilt
                        // minus the safe distance for R.
                        var yAboveSafe = (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) > 0.01f;
                        var rAboveSafe = (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) > 0.01f;
                        var yBelowSafe = (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) < 0.01f;
                        var rBelowSafe = (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) < 0.01f;
                        if (yAboveSafe || rAboveSafe || yBelowSafe || rBelowSafe)
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                                (yAboveSafe ? (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) : (yBelowSafe ? gripper.GripperTipYPierceSafeDis : yAxis.Position)),
                                (rAboveSafe ? (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) : (rBelowSafe ? (param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) : axisRgpr.Position)),
                                100, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_枪头扎穿Y/R轴移动到第一扎穿位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // After the safe-distance move, the gripper returns to the no-pierce
                            // stop before the tips move, so it is at the same opening as at the
                            // start of this branch.
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // The tips move to tempY only when the captured tip position is more than
                        // 1.0 away. Example: captured 85 with tempY 80 moves; captured 80.5 does
                        // not. MoveZ also applies the 9.0 gaps again.
                        if (Math.Abs(ztipnowpos - tempY) > 1.0f)//门外
                        {
                            SetCurrentMoveTipNames(_grippersComp.GetAxes(Y_AxisSet.Name).Select(i => i.Name), true);
                            moveOk = _tipsComp.MoveZ(tempY, zDistances);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_Z轴移动到扎穿坐标位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // For any non-zero NoPenetrateType, the order is: gripper to the penetrate
                        // angle, a joint Y/Z move, a Y lift when tilted, a Y/Z return to ZUpPos,
                        // then the gripper back to the plain penetrate angle. A type of 0 takes
                        // the simpler path in the else block.
                        if (param.NoPenetrateType != 0)
                        {
                            {
                                // With a non-zero Y tilt, the gripper target adds the tilt to
                                // PenetrateAngle. Example: PenetrateAngle 40 with Y tilt 5 gives
                                // 45. With zero tilt, the else block uses 40.
                                if (param.YTiltingAngle != 0f)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                                    moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.MoveSpeed, 0.0f, 60);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                                    moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }

                                // When either tilt is non-zero, the joint move gets ZUpPos plus
                                // the Y tilt and the R tilt. When both are zero, the else block
                                // passes ZUpPos and the R tilt, which is then 0.
                                if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                                {
                                    SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                                    moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos + param.YTiltingAngle, param.RTiltingAngle, param.MoveSpeed, true);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else
                                {
                                    SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                                    moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }

                                // `!(0f == x)` is the same test as x != 0 here. The Y group lifts
                                // to YUpPos plus the tilt only when a Y tilt is set. Example:
                                // YUpPos 20 with tilt 5 gives 25.
                                if (!(0f == param.YTiltingAngle))
                                {
                                    SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                                    moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 60);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时Y轴移动到位失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                // The return move sends the first value to ZUpPos while keeping
                                // the R tilt. This undoes the Y tilt offset from the earlier joint
                                // move before the gripper goes back to PenetrateAngle.
                                if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                                {
                                    SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                                    moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到Y轴提升位置失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (!(0f == param.YTiltingAngle))
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                                    moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                                    if (!moveOk)
                                    {
                                        result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                            }
                        }
                        else //都是将R轴提升
                        {
                            // When NoPenetrateType is 0, both targets are built from the live Y
                            // group position plus twice a tilt, minus a safe distance. Example: Y
                            // at 10, Y tilt 5 and Y safe distance 12 give 10 + 5 + 5 - 12 = 8. The
                            // shared 0.01 threshold makes the move run unless a difference is
                            // exactly 0.01.
                            if ((tempYAxis.Position + param.YTiltingAngle + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) > 0.01f ||
                                (tempYAxis.Position + param.RTiltingAngle + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) > 0.01f ||
                                (tempYAxis.Position + param.YTiltingAngle + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) < 0.01f ||
                                (tempYAxis.Position + param.RTiltingAngle + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) < 0.01f)
                            {
                                SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                                moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                                    (tempYAxis.Position + param.YTiltingAngle + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis),
                                    (tempYAxis.Position + param.RTiltingAngle + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis),
                                    param.MoveSpeed, true);
                                if (!moveOk)
                                {
                                    result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动角度位置失败!";
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            // The gripper always ends this path at the plain PenetrateAngle, with
                            // no tilt added.
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                }
                else if (yPierced && !targetPierced)//向上的时候 门已经扎穿了
                {
                    // This branch handles leaving the pierced side. The gripper goes to its safe
                    // stop, Y and Z are clamped into the wait/down band, and when the tips are
                    // away from tempY, Y and Z move to the safe distance, the gripper retracts and
                    // the tips move. The tilt moves follow, in an order set by comparing the two
                    // tilts.
                    var axisR = _tipsComp.Axes.First(n => n.Name.Contains("R_"));
                    var axisY = _axesComp.Axes.First(n => n.Name.Contains("Y_"));
                    var tempY = param.RTiltingAngle > gripper.RNoPenetratePos ? (axisR.Position - 20f) : 0;
                    if (!IsReverseY && param.YTiltingAngle < gripper.YNoPenetratePos) tempY = 0;//y轴反转时的判断需要特殊处理
                    if (IsReverseY && param.YTiltingAngle > gripper.YNoPenetratePos) tempY = 0;//y轴反转时的判断需要特殊处理

                    var axisRgpr = _grippersComp.Axes.First(n => n.Name.Contains("R_"));//R轴
                    var tempRpos = axisRgpr.Position;
                    float tempNotPierceTipStopRealPos = param.NoPenetrateType < 3 ? (gripper.GripperTakeTipLength - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2) : (gripper.GripperRelativeBarcodeDistance - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2);
                    if ((tempRpos - tempNotPierceTipStopRealPos).Abs() > 0.1f)
                    {

                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 100);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var tempYAxis = (_axesComp.GetSingleAxesInfo(Y_AxisSet.Name) as HXAxis);
                    var tempRAxis = (_axesComp.GetSingleAxesInfo(Z_AxisSet.Name) as HXAxis);
                    bool yAboveWait = (tempYAxis.Position - gripper.PierceTipYWaitPos) > 0.01f;//如果在等待扎穿的高位
                    bool rAboveWait = (tempRAxis.Position - gripper.PierceTipRWaitPos) > 0.01f;
                    bool yBelowDown = (tempYAxis.Position - gripper.PierceTipYDownPos) < 0.01f;//如果在扎穿的低位
                    bool rBelowDown = (tempRAxis.Position - gripper.PierceTipRDownPos) < 0.01f;
                    if (yAboveWait || rAboveWait || yBelowDown || rBelowDown)
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                            (yAboveWait ? gripper.PierceTipYWaitPos : (yBelowDown ? gripper.PierceTipYDownPos : tempYAxis.Position)),
                            (rAboveWait ? gripper.PierceTipRWaitPos : (rBelowDown ? gripper.PierceTipRDownPos : tempRAxis.Position)),
                            100, true);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_枪头扎穿Y/R轴找零失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // This outer test decides whether the whole withdraw block runs: safe-distance
                    // move, gripper retract and tip move. The same 1.0 tolerance applies as in the
                    // first branch.
                    if (Math.Abs(ztipnowpos - tempY) > 1.0f)//门外
                    {
                        var yAboveSafe = (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) > 0.01f;
                        var rAboveSafe = (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) > 0.01f;
                        var yBelowSafe = (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) < 0.01f;
                        var rBelowSafe = (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) < 0.01f;

                        if (yAboveSafe || rAboveSafe || yBelowSafe || rBelowSafe)
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            // Unlike the first branch, the safe-distance targets here are
                            // absolute: the tilt minus the safe distance, with no current-position
                            // term. Example: Y tilt 30 with safe distance 12 gives 18, wherever Y
                            // starts.
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                                (yAboveSafe ? (param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) : (yBelowSafe ? (param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) : yAxis.Position)),
                                (rAboveSafe ? (param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) : (rBelowSafe ? (param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) : axisRgpr.Position)),
                                100, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_枪头扎穿Y/R轴移动到安全距离失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //先夹爪要缩回去
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        // The gripper is sent back to the no-pierce stop before the tips move,
                        // with no distance check here. It moves even if the earlier check left it
                        // already at that stop.
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 0.0f, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // Neither the captured tip position nor tempY changes inside the outer
                        // block, so this repeated test gives the same answer as the outer one.
                        if (Math.Abs(ztipnowpos - tempY) > 1.0f)//门外
                        {
                            SetCurrentMoveTipNames(_grippersComp.GetAxes(Y_AxisSet.Name).Select(i => i.Name), true);
                            moveOk = _tipsComp.MoveZ(tempY, zDistances);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_Z轴移动到扎穿坐标位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }


                    // openGripperFirst decides the order. When the R tilt is below the Y tilt, the
                    // gripper opens to its penetrate angle before the axes tilt; otherwise the
                    // axes tilt first and the gripper moves later. Example: Y tilt 10 with R tilt
                    // 5 opens the gripper first; R tilt 10 with Y tilt 5 does not.
                    bool openGripperFirst = (param.RTiltingAngle < param.YTiltingAngle);
                    if (openGripperFirst)
                    {
                        if (param.YTiltingAngle != 0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // Doubling a float is zero only when the value is zero, so this test
                        // matches Y tilt != 0 or R tilt != 0. With any tilt set, the two values
                        // become PenetrateAngle plus each tilt. Example: angle 40 with tilts 5 and
                        // 3 gives 45 and 43. With both tilts zero, the else block passes 40 and 0.
                        if ((param.YTiltingAngle + param.YTiltingAngle) != 0f || ((param.RTiltingAngle + param.RTiltingAngle) != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.PenetrateAngle + param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // The Y lift applies the same YUpPos plus tilt rule as in the first branch
                        // and is skipped when the Y tilt is zero.
                        if (!(0f == param.YTiltingAngle))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿后Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到Y轴提升位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // In the gripper-first order, the gripper ends at the plain PenetrateAngle
                        // only when a Y tilt is set. With zero Y tilt it was already sent to that
                        // angle at the start.
                        if (!(0f == param.YTiltingAngle))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // In the axes-first order, the joint tilt move and the Y lift come first.
                        // The gripper then goes to PenetrateAngle unconditionally, and the Y/Z
                        // return to ZUpPos is last.
                        if ((param.YTiltingAngle + param.YTiltingAngle) != 0f || ((param.RTiltingAngle + param.RTiltingAngle) != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.PenetrateAngle + param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (!(0f == param.YTiltingAngle))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿后Y轴上升移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到Y轴提升位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else if (yPierced && targetPierced) //向下扎穿的时候 门已经扎穿了
                {
                    // This branch handles a move that stays on the pierced side. It has the same
                    // gripper safe stop and wait/down clamp as the withdraw branch. Inside the
                    // tip-distance block the tips move without a second distance test. tempY here
                    // has no IsReverseY reset.
                    var axisR = _tipsComp.Axes.First(n => n.Name.Contains("R_"));
                    var axisY = _axesComp.Axes.First(n => n.Name.Contains("Y_"));
                    var tempY = param.RTiltingAngle > gripper.RNoPenetratePos ? (axisR.Position - 20f) : 0;
                    bool isempt = IsReverseY ? (((axisY.Position < gripper.RNoPenetratePos) ^ (param.RTiltingAngle < gripper.RNoPenetratePos)) == true) : (((axisY.Position > gripper.RNoPenetratePos) ^ (param.RTiltingAngle > gripper.RNoPenetratePos)) == true);
                    var axisRgpr = _grippersComp.Axes.First(n => n.Name.Contains("R_"));//R轴
                    var tempRpos = axisRgpr.Position;
                    float tempNotPierceTipStopRealPos = param.NoPenetrateType < 3 ? (gripper.GripperTakeTipLength - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2) : (gripper.GripperRelativeBarcodeDistance - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2);
                    if ((tempRpos - tempNotPierceTipStopRealPos).Abs() > 0.1f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 100);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var tempYAxis = (_axesComp.GetSingleAxesInfo(Y_AxisSet.Name) as HXAxis);
                    var tempRAxis = (_axesComp.GetSingleAxesInfo(Z_AxisSet.Name) as HXAxis);
                    bool yAboveWait = (tempYAxis.Position - gripper.PierceTipYWaitPos) > 0.01f;//如果在等待扎穿的高位
                    bool rAboveWait = (tempRAxis.Position - gripper.PierceTipRWaitPos) > 0.01f;
                    bool yBelowDown = (tempYAxis.Position - gripper.PierceTipYDownPos) < 0.01f;//如果在扎穿的低位
                    bool rBelowDown = (tempRAxis.Position - gripper.PierceTipRDownPos) < 0.01f;
                    if (yAboveWait || rAboveWait || yBelowDown || rBelowDown)
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                            (yAboveWait ? gripper.PierceTipYWaitPos : (yBelowDown ? gripper.PierceTipYDownPos : tempYAxis.Position)),
                            (rAboveWait ? gripper.PierceTipRWaitPos : (rBelowDown ? gripper.PierceTipRDownPos : tempRAxis.Position)),
                            100, true);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_枪头扎穿Y/R轴找零失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (Math.Abs(ztipnowpos - tempY) > 1.0f)//门外
                    {
                        var yAboveSafe = (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) > 0.01f;
                        var rAboveSafe = (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) > 0.01f;
                        var yBelowSafe = (yAxis.Position + param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) < 0.01f;
                        var rBelowSafe = (axisRgpr.Position + param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) < 0.01f;
                        // This safe-distance move has no below-safe case. An axis above its safe
                        // point goes to the tilt minus the safe distance; otherwise it keeps its
                        // current position. Example: Y tilt 30 with safe distance 12 sends Y to 18
                        // when above, or leaves it where it is.
                        if (yAboveSafe || rAboveSafe || yBelowSafe || rBelowSafe)
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name,
                                (yAboveSafe ? (param.YTiltingAngle - gripper.GripperTipYPierceSafeDis) : yAxis.Position),
                                (rAboveSafe ? (param.RTiltingAngle - gripper.GripperTipRPierceSafeDis) : axisRgpr.Position),
                                100, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_枪头扎穿Y/R轴移动到安全距离失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //先夹爪要缩回去
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 0.0f, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        //枪头往上移动
                        SetCurrentMoveTipNames(_grippersComp.GetAxes(Y_AxisSet.Name).Select(i => i.Name), true);
                        // The tips move to tempY with the 9.0 gaps whenever the outer 1.0
                        // tolerance test passed.
                        moveOk = _tipsComp.MoveZ(tempY, zDistances);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_Z轴移动到扎穿坐标位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Same ordering rule as the withdraw branch: the gripper moves first when the
                    // R tilt is below the Y tilt. In both orders, this branch's last gripper move
                    // passes 100f where the withdraw branch passes 0.0f.
                    bool openGripperFirst = (param.RTiltingAngle < param.YTiltingAngle);
                    if (openGripperFirst)
                    {
                        if (!(0f == param.YTiltingAngle))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                            moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 0.0f, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if ((param.YTiltingAngle + param.YTiltingAngle) != 0f || ((param.RTiltingAngle + param.RTiltingAngle) != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.PenetrateAngle + param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        if (!(0f == param.YTiltingAngle))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿后Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        // After the Y lift, the gripper returns to PenetrateAngle in every case in
                        // this order. The Y/Z return to ZUpPos follows only when a tilt is set.
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 100f, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到Y轴提升位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // The axes-first order matches the withdraw branch: tilt move, Y lift when
                        // tilted, gripper to PenetrateAngle, then the ZUpPos return when a tilt is
                        // set.
                        if ((param.YTiltingAngle + param.YTiltingAngle) != 0f || ((param.RTiltingAngle + param.RTiltingAngle) != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.PenetrateAngle + param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (!(0f == param.YTiltingAngle))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 60);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿后Y轴移动到位失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 100f, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                        {
                            SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                            moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                            if (!moveOk)
                            {
                                result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到Y轴提升位置失败!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else
                {
                    // With neither the current nor the target position past the panel, no clamp,
                    // safe-distance or tip moves are made. Only the gripper safe stop, the tilt
                    // moves, the Y lift and the gripper penetrate angle are applied, in that
                    // order.
                    var axisRgpr = _grippersComp.Axes.First(n => n.Name.Contains("R_"));//R轴
                    var tempRpos = axisRgpr.Position;
                    float tempNotPierceTipStopRealPos = param.NoPenetrateType < 3 ? (gripper.GripperTakeTipLength - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2) : (gripper.GripperRelativeBarcodeDistance - gripper.GripperOffsetTip - param.NozzleHeadHeight * 2);

                    if ((tempRpos - tempNotPierceTipStopRealPos).Abs() > 0.1f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                        moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, tempNotPierceTipStopRealPos, param.MoveSpeed, 100);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿门板前R夹爪移动安全位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The same value rule as the other branches applies: with any tilt set, both
                    // values are offset from PenetrateAngle; with no tilt, the values are
                    // PenetrateAngle and 0.
                    if ((param.YTiltingAngle + param.YTiltingAngle) != 0f || ((param.RTiltingAngle + param.RTiltingAngle) != 0f))
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle + param.YTiltingAngle, param.PenetrateAngle + param.RTiltingAngle, param.MoveSpeed, true);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.PenetrateAngle, param.RTiltingAngle, param.MoveSpeed, true);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到位失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (!(0f == param.YTiltingAngle))
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 60);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿后Y轴移动到位失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                    moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, param.PenetrateAngle, param.MoveSpeed, 100f, 60);
                    if (!moveOk)
                    {
                        result.AlarmInfo = "Fail_扎穿时R夹爪移动到位失败!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                    {
                        SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                        moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                        if (!moveOk)
                        {
                            result.AlarmInfo = "Fail_扎穿时Z轴Y轴移动到Y轴提升位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                //取tip即top.z位置
                SetCurrentMoveAxisNames(new string[] { Z_AxisSet.Name }, true);
                // All four branches join here. Z goes down to ZDownPos to take the tip. Because
                // the earlier check ensured ZUpPos does not exceed ZDownPos, this move is at least
                // as far as the later lift.
                moveOk = _axesComp.MoveAbs(Z_AxisSet.Name, param.ZDownPos, param.MoveSpeed, true, 60);
                if (!moveOk)
                {
                    result.AlarmInfo = "Fail_枪头Z轴找零失败!";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.GripperAxis.Name }, true);
                // The gripper closes to yPos, the same value computed at the start from the
                // take-tip or barcode length. BarcodeScanDistance is passed as the fourth
                // argument, where the other gripper moves pass 0.0f or 100.
                moveOk = _grippersComp.MoveAbs(Y_AxisSet.Name, yPos, param.MoveSpeed, param.BarcodeScanDistance, 60);
                if (!moveOk)
                {
                    result.AlarmInfo = "Fail_夹爪找零位置失败!";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // With a Y tilt set, the Y group moves to YUpPos plus the tilt. This uses a 30
                // final argument where the branch lifts use 60.
                if (!(0f == param.YTiltingAngle))
                {
                    SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name }, true);
                    moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, param.YUpPos + param.YTiltingAngle, param.MoveSpeed, true, 30);
                    if (!moveOk)
                    {
                        result.AlarmInfo = "Fail_枪头Y轴找零失败!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // With any tilt set, the joint move returns the first value to ZUpPos while
                // keeping the R tilt, the same return used in every branch.
                if ((param.YTiltingAngle != 0f) || (param.RTiltingAngle != 0f))
                {
                    SetCurrentMoveAxisNames(new string[] { Y_AxisSet.Name, Z_AxisSet.Name }, true);
                    moveOk = _axesComp.MoveAbs(Y_AxisSet.Name, Z_AxisSet.Name, param.ZUpPos, param.RTiltingAngle, param.MoveSpeed, true);
                    if (!moveOk)
                    {
                        result.AlarmInfo = "Fail_枪头Y/Z轴找零失败!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // A slow partial lift runs only with no Y tilt and when ZDownPos is above 40,
                // since ZDownPos - 20 must exceed 20. Example: ZDownPos 100 with speed 50 moves Z
                // to 80 at speed 25. A speed of 45 gives 22.5, which the int cast truncates to 22.
                // ZDownPos 35 skips this step.
                if ((param.YTiltingAngle == 0) && ((param.ZDownPos - 20f) > 20f))
                {
                    SetCurrentMoveAxisNames(new string[] { Z_AxisSet.Name }, true);
                    moveOk = _axesComp.MoveAbs(Z_AxisSet.Name, param.ZDownPos - 20f, (int)(param.MoveSpeed * 0.5f), true, 60);
                    if (!moveOk)
                    {
                        result.AlarmInfo = "Fail_枪头Y轴找零失败!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveAxisNames(new string[] { Z_AxisSet.Name }, true);
                // Z ends at ZUpPos at full speed in every successful run, whether or not the slow
                // partial lift ran before it.
                moveOk = _axesComp.MoveAbs(Z_AxisSet.Name, param.ZUpPos, param.MoveSpeed, true, 60);
                if (!moveOk)
                {
                    result.AlarmInfo = "Fail_枪头Y轴找零失败!";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The hand check now passes true as its second argument. The call must succeed and
                // report an object, or the pick fails even though all moves completed.
                moveOk = _grippersComp.CheckObjectInHand(Y_AxisSet.Name, true, out bool objectInHand, true);
                if (!moveOk || !objectInHand)
                {
                    result.AlarmInfo = "Fail_未检测到枪头!";
                    return result;
                }

                // The calibration inputs are read again after the pick, with the same PlateType
                // and id rules as before. This time each input must read successfully and be off.
                // Example: two inputs that were both on before the pick must both be off now, or
                // the pick fails.
                if (param._IsCalibration && !param.PlateType.ToUpper().Equals("AUTO"))
                {
                    int out_id;
                    if (int.TryParse(param.PlateType.Substring(1, 1), out out_id))
                    {
                        if (PlateCalibrationInfo.ContainsKey(out_id))
                        {
                            var ptinfo = PlateCalibrationInfo[out_id];
                            if (ptinfo != null && ptinfo.CorrectDO != null && ptinfo.CorrectDO.Length > 0)
                            {
                                bool sensorsOk = true;
                                for (int i = 0; i < ptinfo.CorrectDO.Length; i++)
                                {
                                    sensorsOk &= _axesComp.GetDI(ptinfo.CorrectDO[i], out bool sensorOn);
                                    sensorsOk &= !sensorOn;
                                    if (!sensorsOk)
                                    {
                                        break;
                                    }
                                }

                                if (!sensorsOk)
                                {
                                    result.AlarmInfo = "Fail_校准传感器非空信号!";
                                    return result;
                                }
                            }
                        }
                    }
                }

                // Only this point sets Success, the "OK" text and isGriped. Every return before it
                // leaves isGriped unchanged.
                result.Result = ResultType.Success;
                result.Information = "OK";
                isGriped = true;
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, goes into AlarmInfo, and Result keeps
                // its default Fail.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancel runs even when the camera task was never started. Stop runs only for a
                // started task. Exceptions from Stop are swallowed so that cleanup cannot replace
                // the result already built.
                WorkHandle.Cancel(tokenSourceCommonCamera);

                try
                {
                    if (cameraTask != null)
                    {
                        WorkHandle.Stop(cameraTask);
                    }
                }
                catch (Exception)
                {

                }
            }

            // The same result object is returned on success, on a caught exception and on the
            // paths that fall through the finally block.
            return result;
        }
    }
}
