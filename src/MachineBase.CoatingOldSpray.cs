/*
 * Runs one coating pass with a single arm. It first checks machine state and parameters and checks
 * every target coordinate against the axis ranges. It then sets the angle and height axes, may
 * measure the plate height with the range finder, lowers the head onto the first pattern point,
 * runs the rest of the pattern and lifts the head again. A background task running
 * CheckTipIsPickup is started once the tool check passes, and the finally block cancels it, waits
 * for it and logs the result on every exit. After each move, CheckAndResponseInterruptSignal lets
 * a pending interrupt end the sequence, and the plate distances are kept in shared fields so later
 * calls can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 涂布动作
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HxResult Coating_Old(CoatingMParam param)
        {
            SetLanguage();
            // The result starts as Fail and is only switched to Success after the last tool check.
            // Every return before that point reports failure, with AlarmInfo set by the failing
            // step.
            HxResult result = new HxResult()
            {
                Information = $"Error to excuete {MethodInfo.GetCurrentMethod().Name}, parameters:{param?.ToString()}",
                Result = ResultType.Fail,
            };

            // Reused as the ref output of both CheckTipMound calls and CheckObjectInHand, so each
            // check overwrites the previous answer.
            bool check = false;
            Task checkTask=null;
            // The token is handed to the background check task and cancelled in the finally block,
            // whichever way the method exits.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            // Clears any interrupt command left over from an earlier action before the motion
            // steps start polling it.
            currentInterruptCammand = InterruptCammand.None;
            var json = JsonConvert.SerializeObject(param);
            AddLogWriteLine($"Coating parameters:{json}");
            // The JSON round trip replaces param with a new object, so writing DropOffsetZ further
            // down leaves the caller's instance unchanged.
            param = JsonConvert.DeserializeObject<CoatingMParam>(json);
            // The last digit of Counts decides whether the pattern points are run, and Counts
            // below 10 picks the single merged move. For example, Counts 5 gives moveShape 5 and one
            // merged move, Counts 23 gives moveShape 3 and point-by-point moves, and Counts 20 gives moveShape 0,
            // so no pattern points are run.
            int moveShape = param.Counts % 10;
            bool isOneMove = param.Counts < 10;
            try
            {
                // The state checks run in this order: model, connection, homing, emergency stop.
                // The first one that fails returns at once, before any axis moves.
                if (Model == ModelType.Choice)
                {
                    result.AlarmInfo = "??????????????????,???????????????!";
                    return result;
                }
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = "设备原点丢失,请先复位!";
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = "设备在急停状态!";
                    return result;
                }
                // arm_id is the one-based position of param.Arm in ArmIds. An arm that is not in
                // the list gives 0, because FindIndex returns -1. That arm is then rejected only
                // if GetAxisSet returns null for it or the id exceeds ArmNum.
                var arm_id = ArmIds.FindIndex(arm => arm == param.Arm) + 1;
                var _arm = _axesComp.GetAxisSet(arm_id);
                if (_arm == null || arm_id > ArmNum)
                {
                    result.AlarmInfo = "薄膜涂布机械手不存在!";
                    return result;
                }

                // Width and Pitch must be non-zero, Pitch must not exceed Width, and neither may
                // exceed Height. For example, Width 10, Pitch 5 and Height 20 pass, while Width 4
                // with Pitch 5 fails.
                if (param.Width == 0 ||
                    param.Pitch == 0 ||
                    param.Width < param.Pitch ||
                    param.Width > param.Height ||
                    param.Pitch > param.Height)
                {
                    result.AlarmInfo = "涂布花样和喷涂头参数设置不正确!";
                    return result;
                }

                // Gap is subtracted when DropOffsetZ is computed, so a zero gap is rejected here.
                if (param.Gap == 0)
                {
                    result.AlarmInfo = "涂布花样行间距设置不正确!";
                    return result;
                }

                // The head travels from CenterHeightOffsetZ down to ApplyPresureOffsetZ and back,
                // so the first value may not be larger than the second.
                if (param.CenterHeightOffsetZ > param.ApplyPresureOffsetZ)
                {
                    result.AlarmInfo = "涂布z轴超出限位!";
                    return result;
                }
                Point3D drop_offset = null;    //降b喷涂traget点偏移

                // The same sensor name is used both to fetch the sensor's offsets and range and to
                // read distances in the calibration loop.
                const string DISTANCESENSOR_NAME = "RangeFinder1";
                var distanceSensor = (HXDistaneMeasure)_distaneMeasuresComp.GetAxisSet(DISTANCESENSOR_NAME);
                if (distanceSensor == null)
                {
                    result.AlarmInfo = "距离测量模块不存在!";
                    return result;
                }

                // Uses the same condition as the calibration block below, so the drop offset is
                // only parsed when a new plate measurement will run. float.Parse throws on text
                // that is not a number, and the outer catch reports it. Only a string with exactly
                // three values sets drop_offset: X and Y get the sensor offsets added and the
                // third value is not used. For example, "10,20,5" with sensor offsets 2 and -1
                // gives (12, 19).
                if (param.UseGlobalCulturePlateDistance || globalCulturePlateDistance == 0)
                {
                    var dropOffsetValues = param.DropOffset.Split(new char[] { ',' }).Select(i => float.Parse(i)).ToArray();
                    if (dropOffsetValues.Length == 3)
                        drop_offset = new Point3D(
                            dropOffsetValues[0] + distanceSensor.OffsetX,
                            dropOffsetValues[1] + distanceSensor.OffsetY);
                }

                Point base_point = new Point();
                base_point.X = param.FetchOffsetX;
                base_point.Y = param.FetchOffsetY;
                // The pattern is built around the fetch offset point. points[0] is the first spot
                // the head is lowered onto, and the remaining points are the path run afterwards.
                var points = GetMovePoint(moveShape, base_point, param.Width, param.Pitch, param.Height, param.Height);
                // Collects one target value per axis entry: the fetch X and Y, both Z heights and
                // the pattern's X and Y extremes. All of them are checked before any motion. Max
                // and Min throw on an empty point list, and the catch block reports that.
                var checkAxisPoints = new List<AxisPos>();  //存放所有的点位坐标，方便后续检测X1,Y1
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis1], param.FetchOffsetX));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis2], param.FetchOffsetY));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis3], param.ApplyPresureOffsetZ));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis3], param.CenterHeightOffsetZ));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis1], points.Max(i => i.X)));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis1], points.Min(i => i.X)));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis2], points.Max(i => i.Y)));
                checkAxisPoints.Add(new AxisPos(_arm.AxisNameMap[Constants.AxisEnum.Axis2], points.Min(i => i.Y)));

                // On failure the checker supplies the result to return through its out parameter.
                if (!CheckAxisPosIsInRange(checkAxisPoints, result, out result))
                    return result;

                // The tool must be mounted on Axis4 before coating starts. The same check is
                // repeated after the head is lifted.
                var stepOk = _tipsComp.CheckTipMound(_arm.AxisNameMap[Constants.AxisEnum.Axis4], true, ref check);
                if ((!stepOk) || (!check))
                {
                    result.AlarmInfo = "薄膜涂布机械手放置棒子任务不存在,不能执行喷涂作业!";
                    return result;
                }

                //开启一个线程，检测涂布棒
                checkTask = Task.Factory.StartNew(() => CheckTipIsPickup(param, base_point), tokenSource.Token);


                //准备开始喷涂 喷涂头角度置0
                if (Model == ModelType.X1|| Model == ModelType.Choice)
                {
                    var gripper = _grippersComp.Axes.First(ax => ax.Index == _arm.Index);
                    var gripper_aix4_pos = gripper.CurrentPos;                //喷涂器角度
                    var apply_pos = _axesComp.Axes.First(ax => ax.Index == _arm.Index).CurrentPos;  //喷涂器行走


                    #region       移动Aix3之前先移动 Aix4  防止撞击
                    // Axis3 is retracted to 0 first when it sits more than 0.01 above zero, so the
                    // later rotations cannot collide. Zero or negative positions skip this move.
                    if (apply_pos > 0 && Math.Abs(apply_pos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                        stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis3], 0, 100);       //Aix3

                        if (!stepOk)
                        {
                            result.AlarmInfo = $"{_arm.AxisNameMap[Constants.AxisEnum.Axis3]}:轴至感应位失败！";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    #endregion
                    // Read after the possible retract, so this reflects the axis position at that
                    // point and not the earlier reading.
                    var pressureAngle = _axesComp.Axes.First(ax => ax.Index == _arm.Index).CurrentPos;  //喷涂角度
                    var gripper_model = (HXGripper)_grippersComp.GetAxisSet(_arm.AxisNameMap[Constants.AxisEnum.Axis4]);

                    // All rotation steps in this branch run only when the fetch X lies beyond the
                    // gripper's ActionPos. Otherwise the angles are left as they are.
                    if (param.FetchOffsetX > gripper_model.ActionPos)  //手指不开动作
                    {
                        //旋转角度要大于最小取棒角度，防止棒子刮花
                        if (!isGriped)
                        {
                            // Applies only when isGriped is false. If an object is reported in the
                            // gripper and its angle is more than 0.1 away from 0, the gripper is
                            // first turned back to 0.
                            stepOk = _grippersComp.CheckObjectInHand(_arm.AxisNameMap[Constants.AxisEnum.Axis4], false, ref check, true);
                            if (stepOk && check)
                            {
                                var supplier_ax3 = _grippersComp.Axes.First(ax => ax.Index == _arm.Index);
                                if (Math.Abs(supplier_ax3.CurrentPos) > 0.1) //当角度不为0时，先让3轴运动至磁性开关附近
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis4] });
                                    stepOk = _grippersComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis4], 0, 100, 30, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = $"{_arm.AxisNameMap[Constants.AxisEnum.Axis4]}:轴至0度失败";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }
                        // Brings the Axis4 axis to CatchBarPos when it differs by more than 0.01.
                        // A position within that tolerance skips the move.
                        if (Math.Abs(pressureAngle - gripper_model.CatchBarPos) > 0.01)   //判断定位角度误差范围
                        {
                            SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis4] });
                            stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis4], gripper_model.CatchBarPos, 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"{_arm.AxisNameMap[Constants.AxisEnum.Axis4]}:涂布前轴角度定位异常!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        //旋转使喷涂器喷口前后匹配准备喷涂
                        if (Math.Abs(gripper_aix4_pos - gripper_model.ApplyPresureAngle) > 0.1)
                        {
                            // Compares the gripper angle read before any move in this branch with
                            // ApplyPresureAngle, and rotates only when they differ by more than
                            // 0.1.
                            SetCurrentMoveAxisNamesOfGripper(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                            stepOk = _grippersComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis4],
                                gripper_model.ApplyPresureAngle,
                                100,
                                0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = $"{_arm.AxisNameMap[Constants.AxisEnum.Axis3]}:至预设喷涂角度异常!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    // For these models the only preparation is the same Axis3 retract to 0 when
                    // its position is above zero.
                    var suppler_ax3 = _axesComp.Axes.First(ax => ax.Index == _arm.Index);
                    if (suppler_ax3.CurrentPos > 0 && Math.Abs(suppler_ax3.CurrentPos) > 0.01)     //当角度不为0时，先让3轴运动至磁性开关附近
                    {
                        SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                        stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis3], 0, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = $"{_arm.AxisNameMap[Constants.AxisEnum.Axis3]}:轴至0度失败";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                // Raises the head to the approach height only when it is currently lower, that is,
                // larger than CenterHeightOffsetZ by more than 0.01. For example, 50 against 30
                // moves the head, while 20 against 30 leaves it where it is.
                var positionZ = _axesComp.Axes.First(ax => ax.Index == _arm.Index).CurrentPos;
                if (positionZ > param.CenterHeightOffsetZ && Math.Abs(positionZ - param.CenterHeightOffsetZ) > 0.01)   //判断定位高度误差范围
                {
                    SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                    stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis3], param.CenterHeightOffsetZ, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{_arm.AxisNameMap[Constants.AxisEnum.Axis3]}:z轴高度定位异常!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                #region 校正培养皿高度

                if (param.UseGlobalCulturePlateDistance || globalCulturePlateDistance == 0)
                {
                    // Both stored distances are zeroed before measuring. If a later step aborts,
                    // globalCulturePlateDistance stays 0 and the next call measures again.
                    globalCulturePlateDistance = 0;
                    localCulturePlateDistance = 0;
                    // Sampling steps default to 35 and 20 unless the parameters give positive
                    // values.
                    float calibrationX = 35.0f;
                    float calibrationY = 20.0f;
                    if (param.CalibrationX > 0)
                        calibrationX = param.CalibrationX;
                    if (param.CalibrationY > 0)
                        calibrationY = param.CalibrationY;

                    //从培养皿-的左上角开始检测高度
                    int halfLen = (globalCulturePlateDistanceSampling.Length / 2);
                    // Samples lie on a diagonal centred on drop_offset, so drop_offset must have
                    // been set from three DropOffset values. For example, with 5 samples (halfLen
                    // 2), steps 35/20 and a drop offset of (100, 50), the points are (30,10),
                    // (65,30), (100,50), (135,70) and (170,90).
                    float startX = drop_offset.X - halfLen * calibrationX;
                    float startY = drop_offset.Y - halfLen * calibrationY;
                    for (int i = 0; i < globalCulturePlateDistanceSampling.Length; i++)
                    {
                        //先移动至检测位置
                        SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis1], _arm.AxisNameMap[Constants.AxisEnum.Axis2] });
                        stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis1],
                            _arm.AxisNameMap[Constants.AxisEnum.Axis2],
                            startX + i * calibrationX,
                            startY + i * calibrationY);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "移动到标定位置失败!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        //readpos Z轴
                        float height = 0.0f;
                        // Any read failure, or any reading above the sensor's MaxRange, aborts the
                        // measurement with the stored distances still zero.
                        stepOk = _distaneMeasuresComp.GetDistance(DISTANCESENSOR_NAME, ref height);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "距离传感器读取异常!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        if (height > distanceSensor.MaxRange)
                        {
                            result.AlarmInfo = "距离传感器数值超出量程!";
                            return result;
                        }
                        globalCulturePlateDistanceSampling[i] = height;
                    }

                    //取最大值作为培养皿高度
                    globalCulturePlateDistance = globalCulturePlateDistanceSampling.Max();
                    // When measurement is skipped, localCulturePlateDistance keeps whatever value
                    // it already held, and DropOffsetZ is computed from that.
                    localCulturePlateDistance = globalCulturePlateDistance;

                    // Logs every sample together with the spread between the largest and smallest
                    // reading.
                    AddLogWriteLine($"globalCulturePlateDistanceSampling:{JsonConvert.SerializeObject(globalCulturePlateDistanceSampling)} --> {globalCulturePlateDistanceSampling.Max() - globalCulturePlateDistanceSampling.Min()}");
                    AddLogWriteLine($"current height:{globalCulturePlateDistance}");
                }

                #endregion

                //计算下降高度
                param.DropOffsetZ = localCulturePlateDistance - distanceSensor.OffsetZ - param.Gap;

                // By this point DropOffsetZ holds the plate distance minus the sensor's OffsetZ
                // minus Gap. For example, 60 − 5 − 2 gives 53. The value is only written to the
                // local copy and logged here.
                AddLogWriteLine($"LocalCulturePlateDistance:{JsonConvert.SerializeObject(param)}");
                //移动XY轴至l滴喷点上方
                SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis1],
                    _arm.AxisNameMap[Constants.AxisEnum.Axis2],
                    _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                // Moves X, Y and Z together to the first pattern point, with Z stopping 10 short
                // of the working height at speed 100. The head is then lowered the last stretch at
                // the slower speed 30.
                stepOk = _axesComp.MoveToPoint(_arm.AxisNameMap[Constants.AxisEnum.Axis1],
                                                   _arm.AxisNameMap[Constants.AxisEnum.Axis2],
                                                   _arm.AxisNameMap[Constants.AxisEnum.Axis3],
                                                   points[0].X,
                                                   points[0].Y,
                                                   param.ApplyPresureOffsetZ - 10,
                                                   100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = "涂布机械手至涂布区域失败！";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // 移动Z轴至l滴喷点
                SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis3], param.ApplyPresureOffsetZ, 30);
                if (!stepOk)
                {
                    result.AlarmInfo = "旋涂头下降至涂布区域失败！";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // When moveShape is 0, no pattern points are run and the tool is lifted straight away.
                if (moveShape > 0)
                {
                    //moveShape>0 from 1
                    points.Remove(points[0]);
                    // The first point is removed just before this, because the head is already on
                    // it and only the remaining points are run.
                    SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis1], _arm.AxisNameMap[Constants.AxisEnum.Axis2] });
                    // TagetSpace is truncated to an int and used as the pattern speed, with 0
                    // falling back to 30. For example, 12.7 gives 12.
                    int speed = (int)param.TagetSpace == 0 ? 30 : (int)param.TagetSpace;

                    if (isOneMove)
                    {
                        // In merged mode, X and Y are merged, interpolation is set up on Axis1 and
                        // both axes are started. Each point is then queued with a MoveTo that
                        // takes no speed. If any step fails, the merge is switched off again
                        // before returning.
                        var axis = new[] { _arm.AxisNameMap[Constants.AxisEnum.Axis1], _arm.AxisNameMap[Constants.AxisEnum.Axis2] };
                        stepOk = _axesComp.SetMerge(axis, true);
                        stepOk &= _axesComp.SetAxisIntpr(_arm.AxisNameMap[Constants.AxisEnum.Axis1], 2, speed, 15, 45, 0.5f, 0.5f);
                        foreach (var axi in axis)
                            stepOk &= _axesComp.MoveStart(axi, speed);
                        if (!stepOk)
                        {
                            _axesComp.SetMerge(axis, false);
                            result.AlarmInfo = "机械手运动至目标点失败！";
                            return result;
                        }
                        bool moveFault = false;
                        #region 非阻塞移动法
                        foreach (var point in points)
                        {
                            stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis1], _arm.AxisNameMap[Constants.AxisEnum.Axis2], point.X, point.Y);
                            if (!stepOk)
                            {
                                _axesComp.SetMerge(axis, false);
                                result.AlarmInfo = "机械手运动至目标点失败！";
                                return result;
                            }
                        }

                        #endregion
                        // Waits 300 ms after queueing the last point before polling whether both
                        // axes have stopped.
                        Thread.Sleep(300);
                        var _axes = axis.Select(i => _axesComp.GetAxis(i)).ToArray();
                        // moveFault is set by IsMoveStop and counts as a failure even when the call
                        // itself succeeds.
                        stepOk &= _axesComp.IsMoveStop(_axes, ref moveFault, 100, 500, true);
                        // The merge is switched off whether or not the stop check succeeded, and
                        // only then is the combined outcome tested.
                        stepOk &= _axesComp.SetMerge(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis1], _arm.AxisNameMap[Constants.AxisEnum.Axis2] }, false);
                        if (!stepOk || moveFault)
                        {
                            result.AlarmInfo = "机械手运动至目标点失败！";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        #region  阻塞移动法
                        // In point-by-point mode, each MoveTo carries the speed and an interrupt
                        // check runs between points, so the pattern can stop part way.
                        foreach (var point in points)
                        {
                            stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis1], _arm.AxisNameMap[Constants.AxisEnum.Axis2], point.X, point.Y, speed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "机械手运动至目标点失败！";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        #endregion
                    }
                }
                // The head is lifted back to the approach height in every case, including
                // moveShape 0, where no pattern points were run.
                SetCurrentMoveAxisNames(new string[] { _arm.AxisNameMap[Constants.AxisEnum.Axis3] });
                stepOk = _axesComp.MoveTo(_arm.AxisNameMap[Constants.AxisEnum.Axis3], param.CenterHeightOffsetZ, 100);
                if (!stepOk)
                {
                    result.AlarmInfo = "喷涂头上升失败！";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;


                // The tool must still be mounted after coating; otherwise the call fails even
                // though the motion finished.
                stepOk = _tipsComp.CheckTipMound(_arm.AxisNameMap[Constants.AxisEnum.Axis4], true, ref check);
                if ((!stepOk) || (!check))
                {
                    result.AlarmInfo = "任务中的棒子确已放回！";
                    return result;
                }

                // Reached only when every check and move above has passed.
                result.Result = ResultType.Success;
            }
            catch (Exception ex)
            {
                // Any exception, such as a parse error, a First call with no match or a null
                // offset, becomes the alarm text, and the result stays Fail.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Signals the background check's token, then waits for the task so it does not
                // outlive this call. Exceptions from Wait, including those caused by cancellation,
                // are swallowed.
                tokenSource.Cancel();   //结束当前线程
                try
                {
                    if (checkTask != null)
                        checkTask.Wait();
                }
                catch { }
                // Logs the final result on every exit path, whether it is a success, an early
                // return or an exception.
                AddLogWriteLine($"Coating result:{JsonConvert.SerializeObject(result)}");
            }
            return result;
        }       
    }
}
