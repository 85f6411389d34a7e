/*
 * Unscrews and lifts a tube cap with two grippers, one on the tube-side axis set and one on the
 * cap-side axis set. It first checks machine state and that every target lies within gripper and
 * axis limits. It then parks the grippers and axes, positions both sides, and closes the cap
 * gripper. The tube gripper then closes and turns in steps while the tube Z axis moves in time
 * with each turn. Each motion is followed by an interrupt check that can end the run early. The
 * cap gripper's last slot, rack and column are kept in fields, so the next call can skip
 * re-parking the cap Y axis. A background innerBeginTransfer task runs for the whole call and is
 * cancelled and awaited in the finally block.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        #region 移液器
        /// <summary>
        /// Returns an HxResult whose Result is Success only if every step completes. Any failed
        /// check, failed move, interrupt or exception returns early with Result still Fail and
        /// AlarmInfo set.
        /// </summary>
        public override HxResult OpenTubeCap(ScrewTubeCapMParam param)
        {
            SetLanguage();
            // Result starts as Fail and only the last line of the try block sets it to Success, so
            // every early return reports failure without touching Result again.
            HxResult executeResult = new HxResult()
            {
                Information = CultureInfo.GetText("成功"),
                Result = ResultType.Fail
            };
            bool isSucceed = false;
            bool isMoveDone = false;
            bool isAlarm = false;
            Task task = null;
            // The token is passed to the background transfer task and to each per-step rotation
            // task, and it is cancelled in the finally block on every exit path.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears the interrupt command before any motion, so this run starts with
            // InterruptCammand.None.
            currentInterruptCammand = InterruptCammand.None;
            NavigatorDevice.Trace(string.Format("开盖参数：{0}", JsonConvert.SerializeObject(param)));

            // A calibration entry whose PlateName matches supplies PlateOffsetZ. With no match the
            // value passed in is kept.
            var plateInfo = PlateCalibrationInfo.Values.FirstOrDefault(p => p.PlateName == param.PlateName);
            if (plateInfo != null)
                param.PlateOffsetZ = plateInfo.OffsetZ;
            // The TubeZ2 gripper offsets from the second gripper component are added to X and Y
            // before any range check, so the checks and moves below use the shifted coordinates.
            var offsetGripper = this._grippersComp2.Find(AxisType.TubeZ2.ToString());
            param.X += offsetGripper.OffsetX;
            param.Y += offsetGripper.OffsetY;

            try
            {
                // Connection, initialisation, homing and emergency-stop state are checked before
                // any axis is looked up or moved.
                if (!this.Connected)
                {
                    executeResult.AlarmInfo = GetConnectInfo();
                    return executeResult;
                }
                if (!this.isInitialize)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("机械初始化未完成！");
                    return executeResult;
                }
                if (!this.isHome)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("机械归零未完成！");
                    return executeResult;
                }
                if (this.isEMGStop)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("机械处于急停状态！");
                    return executeResult;
                }

                // Axes 1 to 5 are looked up by number. Axes 4 and 5 are axis sets that name the
                // tube-side and cap-side X, Y, Z and gripper axes used below, and a missing entry
                // stops the run.
                var xAxis = _axesComp.Find(1);
                if (xAxis == null)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("轴对象获取失败，机械配置可能不正确！");
                    return executeResult;
                }
                var xAxis2 = _axesComp.Find(2);
                if (xAxis2 == null)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("轴对象获取失败，机械配置可能不正确！");
                    return executeResult;
                }
                var yAxis = _axesComp.Find(3);
                if (yAxis == null)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("轴对象获取失败，机械配置可能不正确！");
                    return executeResult;
                }
                var tubeAxisSet = _axesComp.Find(4);
                if (tubeAxisSet == null)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("轴对象获取失败，机械配置可能不正确！");
                    return executeResult;
                }
                var capAxisSet = _axesComp.Find(5);
                if (capAxisSet == null)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("轴对象获取失败，机械配置可能不正确！");
                    return executeResult;
                }
                // The safe height may not exceed the working Z. The Z axis is parked at 0 before
                // travel and ends at SafeZ, so SafeZ must lie between 0 and Z.
                if (param.SafeZ > param.Z)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("Z轴安全高度设置错误！");
                    return executeResult;
                }

                List<AxisPos> axisPosList = new List<AxisPos>();
                var gripper = this._grippersComp.Find(tubeAxisSet.GripperKey);
                // The gripper's X value decides which gripper dimension is subtracted. Example:
                // TubeDiameter 16, gripper.X 10, TubeGripOffset 1 and TubeOpenOffset 2 give xmin =
                // 16 - 10 - 2 = 4 for gripping and xmax = 6 + 4 = 10 for the open position.
                var xmin = param.TubeDiameter > gripper.X ? param.TubeDiameter - gripper.X - param.TubeGripOffset * 2f : param.TubeDiameter - gripper.XL - param.TubeGripOffset * 2f;
                var xmax = param.TubeDiameter > gripper.X ? param.TubeDiameter - gripper.X + param.TubeOpenOffset * 2f : param.TubeDiameter - gripper.XL + param.TubeOpenOffset * 2f;
                axisPosList.Add(new AxisPos(tubeAxisSet.GripperName, xmin));
                axisPosList.Add(new AxisPos(tubeAxisSet.GripperName, xmax));
                // Both tube-gripper targets are checked against the first gripper component's
                // limits before anything moves. The method overwrites executeResult through its
                // out argument.
                if (!CheckGripperPosIsInRange(axisPosList, executeResult, out executeResult))
                    return executeResult;

                axisPosList.Clear();

                // Example: gripper2.X 30, CapDiameter 20, CapGripOffset 1 and CapOpenOffset 2 give
                // ymin = 30 - 20 + 2 = 12, the position the cap gripper closes to, and ymax = 30 -
                // 20 - 4 = 6.
                var gripper2 = this._grippersComp2.Find(capAxisSet.GripperKey);
                var ymin = gripper2.X - param.CapDiameter + param.CapGripOffset * 2f;
                var ymax = gripper2.X - param.CapDiameter - param.CapOpenOffset * 2f;
                axisPosList.Add(new AxisPos(capAxisSet.GripperName, ymin));
                axisPosList.Add(new AxisPos(capAxisSet.GripperName, ymax));
                // Unlike the tube-side check above, this range check is given the second gripper
                // component, because the cap gripper belongs to it.
                if (!CheckGripperPosIsInRange(axisPosList, executeResult, out executeResult, this._grippersComp2))
                    return executeResult;

                // Both Z targets (Z and SafeZ) and the tube XY and cap X2/Y2 targets are checked
                // together, so an out-of-range target fails before the first motion.
                List<AxisPos> axisPosList2 = new List<AxisPos>();
                axisPosList2.Add(new AxisPos(tubeAxisSet.XAxisName, param.X));
                axisPosList2.Add(new AxisPos(tubeAxisSet.YAxisName, param.Y));
                axisPosList2.Add(new AxisPos(tubeAxisSet.ZAxisName, param.Z));
                axisPosList2.Add(new AxisPos(tubeAxisSet.ZAxisName, param.SafeZ));
                axisPosList2.Add(new AxisPos(capAxisSet.XAxisName, param.X2));
                axisPosList2.Add(new AxisPos(capAxisSet.YAxisName, param.Y2));
                if (!CheckAxisPosIsInRange(axisPosList2, executeResult, out executeResult))
                    return executeResult;

                //初始化
                task = Task.Factory.StartNew(() => innerBeginTransfer(param), cancellationTokenSource.Token);

                // The pre-check expects the tube gripper to be empty (false). Both the returned
                // flag and isMoveDone must be true to continue.
                isSucceed = _grippersComp.CheckObjectInHand(tubeAxisSet.GripperKey, false, ref isMoveDone, true);
                if (!isSucceed || !isMoveDone)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("备夹爪异物预检失败", "机械轴", tubeAxisSet.GripperKey);
                    return executeResult;
                }
                isSucceed = _grippersComp2.CheckObjectInHand(capAxisSet.GripperKey, false, ref isMoveDone, true);
                if (!isSucceed || !isMoveDone)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("备夹爪异物预检失败", "机械轴", capAxisSet.GripperKey);
                    return executeResult;
                }

                // The tube gripper is homed with a 60 timeout argument before being opened to
                // xmax.
                isSucceed = _grippersComp.GoHome(tubeAxisSet.GripperKey, 60);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("机械抓手初始化失败", "机械轴", tubeAxisSet.GripperAxis);
                    return executeResult;
                }

                var grippAxis = _grippersComp.Axes.First(a => a.AxisName == tubeAxisSet.GripperAxis);
                //确认左抓夹手不在预抓位
                if (Math.Abs(GetAbsPos(grippAxis) - xmax) > 0.1)
                {
                    // The move runs only when the gripper is more than 0.1 away from xmax, so an
                    // already-open gripper is left alone.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { tubeAxisSet.GripperName }, true);
                    isSucceed = this._grippersComp.Move(tubeAxisSet.GripperKey, xmax, 100, 100f, 10);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", tubeAxisSet.GripperName);
                        return executeResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult)) return executeResult;
                }

                var grippAxis2 = _grippersComp2.Axes.First(a => a.AxisName == capAxisSet.GripperAxis);
                // The cap gripper must start at 0. A TubeZ2 axis is re-homed instead of moved
                // there, as the existing note explains, and other axis types are moved to 0.
                if (Math.Abs(GetAbsPos(grippAxis2)) > 0.1)
                {
                    if (ValueConvertHelper.StringToEnum<AxisType>(grippAxis2.AxisName) == AxisType.TubeZ2)
                    {
                        //这家伙一直到顶之后会脱机切换驱动，导致状态混乱，需要重新归零
                        isSucceed = this._grippersComp2.GoHome(capAxisSet.GripperKey, 60);
                        if (!isSucceed)
                        {
                            executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", capAxisSet.GripperName);
                            return executeResult;
                        }
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { capAxisSet.GripperName }, true);
                        isSucceed = this._grippersComp2.Move(capAxisSet.GripperKey, 0f, 100, 0f, 10);
                        if (!isSucceed)
                        {
                            executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", GetModuleStatus(_grippersComp2));
                            return executeResult;
                        }
                    }

                    if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult)) return executeResult;
                }

                //X, X2回归归零位
                var x1Pos = GetAbsPos(_axesComp.Axes.First(a => a.AxisName == xAxis.Name));
                // Only a positive position beyond 0.01 triggers the move to 0. A zero or negative
                // reading leaves the axis where it is.
                if (x1Pos > 0f && Math.Abs(x1Pos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { xAxis.Name }, true);
                    isSucceed = this._axesComp.Move(xAxis.Name, 0f, 100, true, 60);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Moving axis fail", "机械轴", xAxis.Name);
                        return executeResult;
                    }
                    if (!CheckAndResponseInterruptSignal(executeResult, out executeResult)) return executeResult;
                }

                // The second X axis gets the same positive-only parking rule as the first, so both
                // X carriages are back at 0 before XY travel.
                var x2Pos = GetAbsPos(_axesComp.Axes.First(a => a.AxisName == xAxis2.Name));
                if (x2Pos > 0f && Math.Abs(x2Pos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { xAxis2.Name }, true);
                    isSucceed = this._axesComp.Move(xAxis2.Name, 0f, 100, true, 60);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Moving axis fail", "机械轴", xAxis2.Name);
                        return executeResult;
                    }

                    if (!CheckAndResponseInterruptSignal(executeResult, out executeResult))
                        return executeResult;
                }

                // The required output state is FixSpin on and SpinLock off. Both outputs are
                // written if either differs, and the &= makes a failure of either write fail the
                // run.
                bool fixSpinOn = false, spinLockOn = false;
                _axesComp.GetDO("FixSpin", ref fixSpinOn, true);
                _axesComp.GetDO("SpinLock", ref spinLockOn, true);
                if (!fixSpinOn || spinLockOn)
                {
                    isSucceed = _axesComp.SetOutput("FixSpin", true);
                    isSucceed &= _axesComp.SetOutput("SpinLock", false);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Moving axis fail", "FixSpin");
                        return executeResult;
                    }

                    if (!CheckAndResponseInterruptSignal(executeResult, out executeResult)) return executeResult;
                }

                // The tube Z axis is parked at 0 before the XY travel, using the same
                // positive-only rule as the X axes.
                var zPos = GetAbsPos(_axesComp.Axes.First(a => a.AxisName == tubeAxisSet.ZAxisName));
                if (zPos > 0f && Math.Abs(zPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { tubeAxisSet.ZAxisName }, true);
                    isSucceed = this._axesComp.Move(tubeAxisSet.ZAxisName, 0f, 100, true, 60);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Moving axis fail", "机械轴", tubeAxisSet.ZAxisName);
                        return executeResult;
                    }
                    if (!CheckAndResponseInterruptSignal(executeResult, out executeResult))
                        return executeResult;
                }

                SetCurrentMoveAxisNames(new string[] { tubeAxisSet.XAxisName, tubeAxisSet.YAxisName }, true);
                // The end of this XY move is confirmed later by IsMoveStop, after the cap-side
                // axes and gripper have been positioned.
                isSucceed = _axesComp.MoveXY(tubeAxisSet.XAxisName, tubeAxisSet.YAxisName, param.X, param.Y, 100);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("XYZ轴联合运动失败");
                    return executeResult;
                }

                // A change of slot or tube column from the remembered values sends cap Y back to 0
                // first. For the same slot and column, cap X must already be within half a cap
                // diameter of X2. Example: CapDiameter 20 and X2 100 accept 108 and reject 112.
                if (param.SlotNo != currentSlotNo_gripper2 || param.TubeCol != currentTubeCol_gripper2)
                {
                    var capYPos = GetAbsPos(_axesComp.Axes.First(a => a.AxisName == capAxisSet.YAxisName));
                    if (Math.Abs(capYPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { capAxisSet.YAxisName }, false);
                        isSucceed = this._axesComp.Move(capAxisSet.YAxisName, 0f, 100, true, 60);
                        if (!isSucceed)
                        {
                            executeResult.AlarmInfo = CultureInfo.GetText("XYZ轴联合运动失败");
                            return executeResult;
                        }
                        if (!CheckAndResponseInterruptSignal(executeResult, out executeResult))
                            return executeResult;
                    }
                }
                else
                {
                    var capXAxis = (HXAxis)_axesComp.Find(capAxisSet.XAxisName);
                    if (Math.Abs(GetAbsPos(capXAxis) - param.X2) > param.CapDiameter / 2f)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("夹爪位置异常", "X2");
                        return executeResult;
                    }
                }

                // Cap X is moved to X2 before cap Y moves to Y2, so Y travel starts only after X
                // is in place.
                SetCurrentMoveAxisNames(new string[] { capAxisSet.XAxisName }, false);
                isSucceed = this._axesComp.Move(capAxisSet.XAxisName, param.X2, 100, true, 60);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("XYZ轴联合运动失败");
                    return executeResult;
                }
                if (!CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                SetCurrentMoveAxisNames(new string[] { capAxisSet.YAxisName }, false);
                isSucceed = this._axesComp.Move(capAxisSet.YAxisName, param.Y2, 100, true, 60);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("XYZ轴联合运动失败");
                    return executeResult;
                }
                if (!CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                // Remembered after positioning, so the next call can compare against this slot and
                // column at the branch above.
                currentSlotNo_gripper2 = param.SlotNo;
                currentTubeRackNo_gripper2 = param.TubeRackNo;
                currentTubeCol_gripper2 = param.TubeCol;

                // A TubeZ2 cap axis is re-homed again right before gripping, even if it was
                // already at 0.
                if (ValueConvertHelper.StringToEnum<AxisType>(grippAxis2.AxisName) == AxisType.TubeZ2)
                {
                    isSucceed = this._grippersComp2.GoHome(capAxisSet.GripperKey, 60);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", capAxisSet.GripperName);
                        return executeResult;
                    }
                }

                SetCurrentMoveAxisNamesOfGripper(new string[] { capAxisSet.GripperName }, false);
                // Closes the cap gripper to ymin with CapGripForce.
                isSucceed = this._grippersComp2.Move(capAxisSet.GripperKey, ymin, 100, param.CapGripForce, 10);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", capAxisSet.GripperName);
                    return executeResult;
                }
                if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                // Waits 200 ms before the presence check, which this time expects an object (true)
                // in the cap gripper.
                Thread.Sleep(200);
                isSucceed = _grippersComp2.CheckObjectInHand(capAxisSet.GripperKey, true, ref isMoveDone, true);
                if (!isSucceed || !isMoveDone)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("备夹爪异物预检失败", "机械轴", capAxisSet.GripperKey);
                    return executeResult;
                }

                // Waits up to 60 for the tube X and Y axes to stop. A raised isAlarm fails the run
                // even if the axes stopped.
                if (!_axesComp.IsMoveStop(new HXAxis[]
                    {
                        (HXAxis)_axesComp.Find(tubeAxisSet.XAxisName),
                        (HXAxis)_axesComp.Find(tubeAxisSet.YAxisName)
                    }, ref isAlarm, 60, 0, true) || isAlarm)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("轴运动未完成！");
                    executeResult.Result = ResultType.Fail;
                    return executeResult;
                }
                if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                SetCurrentMoveAxisNames(new string[] { tubeAxisSet.ZAxisName }, true);
                // The tube Z axis descends to the working height only after XY has stopped and the
                // cap is held.
                isSucceed = this._axesComp.Move(tubeAxisSet.ZAxisName, param.Z, 100, true, 60);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("Z轴运动失败");
                    return executeResult;
                }
                if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                SetCurrentMoveAxisNamesOfGripper(new string[] { tubeAxisSet.GripperName }, true);
                // The tube gripper closes to xmin with TubeGripForce before any rotation starts.
                isSucceed = this._grippersComp.Move(tubeAxisSet.GripperKey, xmin, 100, param.TubeGripForce, 10);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("抓手运动失败", "机械轴", tubeAxisSet.GripperName);
                    return executeResult;
                }
                if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                var tubeGripperAxis = _grippersComp.Axes.First(a => a.AxisName == tubeAxisSet.GripperAxis);

                // Caps UnitInterval at the gripper axis's MovingCurrent. A smaller value is kept.
                if (param.UnitInterval > tubeGripperAxis.CurStatus.MovingCurrent)
                    param.UnitInterval = tubeGripperAxis.CurStatus.MovingCurrent;

                // targetPos starts at the gripper's current absolute position and grows by each
                // step, so rotation targets are cumulative. grippRange starts at Z and shrinks by
                // each step's travel.
                var targetPos = GetAbsPos(_grippersComp.GetAxis(tubeAxisSet.GripperAxis));
                var grippRange = param.Z;
                for (int i = 0; i < param.Steps.Length; i++)
                {
                    // Each step's rotation is scaled to a Z travel of turns times TubeInteval.
                    // Example: Steps[i] 720 and TubeInteval 0.5 give 2 turns and grippStep 1.0, so
                    // Z targets Z - 1.
                    var stepsPos = param.Steps[i] / 360f;
                    var grippStep = stepsPos * param.TubeInteval;

                    var rotatePos = targetPos + param.Steps[i];
                    targetPos += param.Steps[i];

                    var currentGrippRange = grippRange - grippStep;
                    grippRange = grippRange - grippStep;

                    // The rotation time is estimated from the step angle, UnitInterval and the
                    // global speed percentage. Example: 720 degrees, UnitInterval 50 and
                    // GlobalSpeed 100 give 720 / 1080 ≈ 0.667, and speed = 1.0 / 0.667 / 1 = 1.5,
                    // with acceleration and deceleration set to 15.
                    var totalTime = param.Steps[i] / (2160f * param.UnitInterval * 0.01f * DeviceBase.GlobalSpeed * 0.01f);
                    var speed = grippStep / totalTime / (DeviceBase.GlobalSpeed * 0.01f);

                    // The rotation runs on its own task so it can overlap the Z move below. It is
                    // waited on only after the Z move and interrupt check return.
                    var task2 = new Task<bool>(() =>
                    {
                        return _grippersComp.Rotate(tubeAxisSet.GripperAxis, rotatePos, param.UnitInterval);
                    }, cancellationTokenSource.Token);

                    task2.Start();

                    // Sets the Z speed for this step so the Z travel is timed to the estimated
                    // rotation time.
                    isSucceed = this._axesComp.SetSpeed(tubeAxisSet.ZAxisName, speed, speed * 10f, speed * 10f);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Z轴运动失败");
                        return executeResult;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new string[] { tubeAxisSet.ZAxisName }, true);

                    isSucceed = this._axesComp.Move(tubeAxisSet.ZAxisName, currentGrippRange, 0, true, 60);
                    if (!isSucceed)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Z轴运动失败");
                        return executeResult;
                    }
                    if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                        return executeResult;
                    // Blocks until this step's rotation finishes. A false result from Rotate fails
                    // the run before the next step starts.
                    task2.Wait();
                    if (!task2.Result)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("Move axis fail");
                        return executeResult;
                    }
                }

                SetCurrentMoveAxisNames(new string[] { tubeAxisSet.ZAxisName }, true);
                // After the last step the tube Z axis returns to SafeZ at speed argument 100.
                isSucceed = this._axesComp.Move(tubeAxisSet.ZAxisName, param.SafeZ, 100, true, 60);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("Z轴回安全位失败");
                    return executeResult;
                }

                // Without KeepCap the cap gripper opens: a TubeZ2 axis is homed, any other is
                // moved to 0. With KeepCap the X2/Y2 position is stored in fields while the cap
                // stays held.
                if (!param.KeepCap)
                {
                    if (ValueConvertHelper.StringToEnum<AxisType>(grippAxis2.AxisName) == AxisType.TubeZ2)
                    {
                        isSucceed = this._grippersComp2.GoHome(capAxisSet.GripperKey, 60);
                        if (!isSucceed)
                        {
                            executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", capAxisSet.GripperName);
                            return executeResult;
                        }
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { capAxisSet.GripperName }, true);
                        isSucceed = this._grippersComp2.Move(capAxisSet.GripperKey, 0f, 100, 0f, 10);
                        if (!isSucceed)
                        {
                            executeResult.AlarmInfo = CultureInfo.GetText("机械抓手至绝对位置失败", "机械轴", capAxisSet.GripperKey);
                            return executeResult;
                        }
                    }
                    if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                        return executeResult;
                }
                else
                {
                    currentX2_gripper2 = param.X2;
                    currentY2_gripper2 = param.Y2;
                }

                SetCurrentMoveAxisNamesOfGripper(new string[] { tubeAxisSet.GripperName }, true);
                // The tube gripper is driven again to xmin with TubeGripForce, then checked to be
                // holding an object.
                isSucceed = this._grippersComp.Move(tubeAxisSet.GripperKey, xmin, 100, param.TubeGripForce, 10);
                if (!isSucceed)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("抓手运动失败", "机械轴", tubeAxisSet.GripperName);
                    return executeResult;
                }
                if (!this.CheckAndResponseInterruptSignal(executeResult, out executeResult))
                    return executeResult;

                isSucceed = _grippersComp.CheckObjectInHand(tubeAxisSet.GripperKey, true, ref isMoveDone, true);
                if (!isSucceed || !isMoveDone)
                {
                    executeResult.AlarmInfo = CultureInfo.GetText("备夹爪异物预检失败", "机械轴", tubeAxisSet.GripperKey);
                    return executeResult;
                }

                if (!param.KeepCap)
                {
                    // Only when the cap was released is the cap gripper expected to be empty.
                    isSucceed = _grippersComp2.CheckObjectInHand(capAxisSet.GripperKey, false, ref isMoveDone, true);
                    if (!isSucceed || !isMoveDone)
                    {
                        executeResult.AlarmInfo = CultureInfo.GetText("备夹爪异物预检失败", "机械轴", capAxisSet.GripperKey);
                        return executeResult;
                    }
                }

                executeResult.Result = ResultType.Success;
                // Success sets isGriped, so later operations see that the tube gripper now holds a
                // tube.
                isGriped = true;
                return executeResult;
            }
            catch (Exception ex)
            {
                // Any exception puts its full text in AlarmInfo while Result stays Fail. The
                // finally block still runs.
                executeResult.AlarmInfo = ex.ToString();
                return executeResult;
            }
            finally
            {
                // Cancels the shared token first, then waits for the background task. Any
                // exception from that wait, including one caused by the cancellation, is
                // swallowed.
                cancellationTokenSource.Cancel();

                //等待初始化完成
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }

                // Logs the serialized result on every exit path, after the background task has
                // been waited on.
                NavigatorDevice.Trace(string.Format("移液器拔枪头执行完成！{0}", JsonConvert.SerializeObject(executeResult)));
            }
        }
        #endregion
    }
}
