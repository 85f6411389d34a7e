/*
 * Picks a plate with one arm. The request is copied and logged, the machine state is checked, and
 * the requested pose is converted through the tip transform into machine coordinates. All Z axes
 * are then raised to a safe height and the arm Y and gripper axes are staged. The arm moves over
 * the target in XY, lowers the chosen Z axis, optionally shifts in XY, and raises Z back.
 * Light-curtain checks run before and after the motion, and a background RefreshPosition task runs
 * from the first check until the finally block cancels it. After each motion step,
 * CheckAndResponseInterruptSignal can end the call with the result it hands back.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 捡板子
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>请求事件执行是否成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Choice(ChoiceMParamWH param)
        {
            // 该函数的返回值
            HxResult result;
            // The result starts as a failure that carries the arm id, so each early return only
            // has to add AlarmInfo. Result becomes Success only at the very end.
            result = new HxResult { Information = $@"ChoiceEvent请求事件执行失败/机械臂编号：{param.ArmId}", Result = ResultType.Fail };
            SetLanguage();

            // pickPlateParam keeps the caller's object. The JSON round trip below makes param a
            // new instance, so the pose fields rewritten later do not change the caller's request.
            ChoiceMParamWH pickPlateParam = param;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The serialized request is logged as it arrived, before any coordinate conversion.
            string str_pickPlateParam = JsonConvert.SerializeObject(pickPlateParam);
            LogHelper.WriteMachineLog($"Choice请求事件：" + str_pickPlateParam);
            param = JsonConvert.DeserializeObject<ChoiceMParamWH>(str_pickPlateParam);

            // Resets the shared interrupt command to None before any check or motion of this call.
            currentInterruptCammand = InterruptCammand.None;
            // exists is shared through ref by both light-curtain checks and by the in-hand check,
            // and each of those calls sets it again.
            bool exists = false, stepOk;
            // task stays null unless RefreshPosition is started, so the finally block disposes it
            // only when it exists.
            Task task = null;
            try
            {
                // 判断安装类型
                if (Model != ModelType.Choice)
                {
                    // The state checks run in this order, and the first one that fails returns its
                    // own message.
                    result.AlarmInfo = $"方案类型不符合";
                    return result;
                }

                // 判断机械臂是否已经偶连接
                if (Connected == false)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                // 判断机械臂是否已经初始化
                if (isInitialize == false)
                {
                    result.AlarmInfo = $"挑拣机未初始化";
                    return result;
                }

                // 判断机械臂是否已经回零
                if (isHome == false)
                {
                    result.AlarmInfo = $"挑拣机未回零";
                    return result;
                }

                // 判断是否处于急停模式
                if (isEMGStop == true)
                {
                    result.AlarmInfo = $"请先解除急停并且重新初始化后再执行此功能";
                    return result;
                }

                // 获取机械臂编号
                // 获取编号的轴组
                int armIndex = ArmIds.FindIndex(aimId => aimId == param.ArmId) + 1;
                // armIndex is 1-based. If ArmIds is [A, B] and ArmId is B, FindIndex gives 1 and
                // armIndex is 2. An id that is not in the list gives -1 + 1 = 0. The check below
                // rejects a null axis set or an index above ArmNum.
                AxisSet aimAxis = _axesComp.GetAxisSet(armIndex);
                // 判断机械臂编号是正确
                if ((aimAxis == null) || (armIndex > ArmNum))
                {
                    result.AlarmInfo = $"机械臂编号异常";
                    return result;
                }

                // 判断机械臂编号是否添加了夹爪
                if (param.LDZ_POS_CAN_STRETCHING == 0f)
                {
                    // A stretch value of exactly 0 is taken to mean that no gripper is fitted. The
                    // same value is subtracted from Z in the whole-plate branch.
                    result.AlarmInfo = $"机械臂轴未添加夹爪，取板子失败";
                    return result;
                }

                Point3D delta = new Point3D(param.PARA_CHOICE_POSE_X, param.PARA_CHOICE_POSE_Y, param.PARA_CHOICE_POSE_Z);
                // The requested pose is passed as an offset with the tip series to
                // TransformCoordinates. The converted point overwrites the pose in param, so every
                // later step uses machine coordinates.
                Point3D center = (Point3D)_tipsComp.TransformCoordinates(param.PARA_CHOICE_TIP_SERIES, delta);
                param.PARA_CHOICE_POSE_X = center.X;
                param.PARA_CHOICE_POSE_Y = center.Y;
                param.PARA_CHOICE_POSE_Z = center.Z;
                LogHelper.WriteMachineLog($@"Choice拾取虚拟坐标：" + JsonConvert.SerializeObject(param));

                // This list is only used for the range check that follows, not for motion. It
                // holds X, Y and the safe Z height, plus the target Z on the same axis when a
                // single plate is picked.
                List<AxisPos> list_targetAxisCoordinate = new List<AxisPos>();
                list_targetAxisCoordinate.Add(new AxisPos(aimAxis.XAxisName, param.PARA_CHOICE_POSE_X));
                list_targetAxisCoordinate.Add(new AxisPos(aimAxis.YAxisName, param.PARA_CHOICE_POSE_Y));
                // PARA_CHOICE_TIP_SERIES is 1-based, so series 1 selects ZAxisNames[0] and
                // TipAxisNames[0].
                list_targetAxisCoordinate.Add(new AxisPos(aimAxis.ZAxisNames[param.PARA_CHOICE_TIP_SERIES - 1], param.MAX_SY_POSITION));
                if (!param.PARA_CHOICE_GRAB_TARGET) list_targetAxisCoordinate.Add(new AxisPos(aimAxis.ZAxisNames[param.PARA_CHOICE_TIP_SERIES - 1], param.PARA_CHOICE_POSE_Z));
                // 移动到绝对坐标
                if (!CheckAxisPosIsInRange(list_targetAxisCoordinate, result, out result)) return result;

                // Before anything moves, the light curtain for the chosen tip must both answer and
                // report presence.
                stepOk = _tipsComp.CheckTipMound(aimAxis.TipAxisNames[param.PARA_CHOICE_TIP_SERIES - 1], true, ref exists);
                if (!stepOk || !exists)
                {
                    result.AlarmInfo = "光幕异常，请检查光幕后重新执行！";
                    result.Result = ResultType.Fail;
                    return result;
                }
                // The position refresh runs in the background, from here until CancelTask in the
                // finally block.
                task = Task.Run(RefreshPosition, cts.Token);

                // Each Z axis name is resolved to an HXAxis, and names that do not resolve are
                // dropped. All the axes that remain are raised together to MAX_SY_POSITION.
                List<HXAxis> scaleAxes = aimAxis.ZAxisNames.Select(_ => (HXAxis)_axesComp.SelectedObject(_)).ToList();
                List<HXAxis> hxAxes1 = scaleAxes.FindAll(_ => _ != null);
                if (hxAxes1.Count() > 0)
                {
                    // SetCurrentMoveAxisNames is called before every motion to name the axes about
                    // to move.
                    SetCurrentMoveAxisNames(
                        hxAxes1.Select(_ => _.Name), true);
                    stepOk = _axesComp.MoveAbsSingleSync(
                        hxAxes1.Select(_ => _.Name),
                        Enumerable.Repeat(param.MAX_SY_POSITION, hxAxes1.Count()).ToArray());

                    if (stepOk == false)
                    {
                        result.AlarmInfo = $"机械臂轴运动到安全位置异常，请检查";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                if (Model == ModelType.X1
                    || Model == ModelType.Choice
                    )
                {
                    // 如果偏移量大于一定值，就先移动到安全位置
                    HXAxis gripperZAxis = _grippersComp.Axes.First(_ => _.Name == aimAxis.GripperZAxisName);
                    // The gripper Z position is read once here. The later comparison against the
                    // dish-gripper position uses this snapshot.
                    float gripperZPosition = gripperZAxis.Position;
                    float armYPosition = _axesComp.Axes.First(_ => _.Name == aimAxis.ArmYAxisName).Position;

                    // Arm Y is driven back to 0 only when it sits above 0.01. For example, 0.005
                    // is left in place and 0.5 moves to 0, while negative positions are never
                    // moved here.
                    if (armYPosition > 0 && Math.Abs(armYPosition) > 0.01d)
                    {
                        SetCurrentMoveAxisNames(
                            new[] { aimAxis.ArmYAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(aimAxis.ArmYAxisName, 0);

                        if (stepOk == false)
                        {
                            result.AlarmInfo = $"机械臂轴运动到安全位置异常，请检查";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The position is read once here and compared against the dish-ready position
                    // further down.
                    float _armMachingSelAsix
                        = _axesComp.Axes.First(_ => _.Name == aimAxis.ArmMachingSelAsixName).Position;
                    // 夹持机械臂运动到指定的位置
                    HXGripper gripper = (HXGripper)_grippersComp.SelectedObject(aimAxis.GripperName);

                    // 夹持机械臂取板子在取板子这个流程里面运动到安全位置
                    // 夹持机械手做运动
                    if (param.PARA_CHOICE_POSE_X > gripper.PARA_LDZ_POS_DISHHEIGHT())
                    {
                        // When nothing is marked as gripped but the in-hand check reports an
                        // object, the gripper is driven to 0 if its Z axis is more than 0.1 away
                        // from 0.
                        if (!isGriped)
                        {

                            stepOk = _grippersComp.CheckObjectInHand(aimAxis.GripperName, false, ref exists, true);
                            if (stepOk && exists)
                            {

                                HXAxis z_axis_temp = _grippersComp.Axes.First(_ => _.Name == aimAxis.GripperZAxisName);
                                if (Math.Abs(z_axis_temp.Position) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(
                                        new string[] { aimAxis.GripperZAxisName }, true);
                                    stepOk = _grippersComp.MoveOpenCloseSync(
                                        aimAxis.GripperName, 0, 100, 30f, 10);

                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = $"夹爪收回异常";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }

                        // 如果偏移量大于一定值，则先移动到该点位，以防撞针。
                        if (Math.Abs(_armMachingSelAsix - gripper.PARA_LDZ_POS_DISHREADY()) > 0.01d)
                        {
                            SetCurrentMoveAxisNames(
                                new[] { aimAxis.ArmMachingSelAsixName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(
                                aimAxis.ArmMachingSelAsixName
                                , gripper.PARA_LDZ_POS_DISHREADY()
                                , 100, true, 60);

                            if (stepOk == false)
                            {
                                result.AlarmInfo = $"机械臂轴X轴运动前到夹持位置异常";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // 夹爪伸出的距离不足时。夹持机械臂不能直接做全程运动
                        if (Math.Abs(gripperZPosition - gripper.PARA_LDZ_POS_DISHGRYPPER()) > 0.1d)
                        {
                            SetCurrentMoveAxisNamesOfGripper(
                            new string[] { aimAxis.ArmXAxisNames }, true);
                            stepOk = _grippersComp.MoveOpenCloseSync(
                                aimAxis.GripperName
                                , gripper.PARA_LDZ_POS_DISHGRYPPER()
                                , 100, 0f, 60);

                            if (!stepOk)
                            {
                                result.AlarmInfo = $"夹爪移动异常";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }

                // 如果需要夹持全局培养盘，则取板子流程不一样
                if (param.PARA_CHOICE_GRAB_TARGET)
                {
                    // 设置变量赋初值
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    if (!globalCultureDistanceMap.ContainsKey(param.PARA_PICK_PLATECLASS))
                    {
                        result.AlarmInfo = $"不支持整板{param.PARA_PICK_PLATECLASS}";
                        return result;
                    }

                    // 取距离传感器测量的数据
                    string measureDishName = "chuangkou01";
                    // The distance-measure module is looked up by a fixed name. Its ADDITEMTRACK
                    // value is used in the compensation below.
                    HXDistaneMeasure distaneMeasure
                        = (HXDistaneMeasure)_distaneMeasuresComp.SelectedObject(measureDishName);
                    if (distaneMeasure == null)
                    {
                        result.AlarmInfo = $"未发现超声传感器模块";
                        return result;
                    }
                    // No live reading is taken here. The largest stored value for this plate class
                    // is used as the reference distance.
                    float distance = globalCultureDistanceMap[param.PARA_PICK_PLATECLASS].Values.Max();
                    LogHelper.WriteMachineLog(
                     $"取整板不再判断材料库位置变化与否,取参考值{distance}mm");

                    // 补偿距离为：距离培养盘的距离-取板子时到培养盘的距离
                    delta = new Point3D(0, 0, distance - distaneMeasure.ADDITEMTRACK);
                    center = (Point3D)_tipsComp.TransformCoordinates(param.PARA_CHOICE_TIP_SERIES, delta);

                    // In whole-plate mode, the converted request Z is replaced by the transformed
                    // offset minus the gripper stretch.
                    param.PARA_CHOICE_POSE_Z = center.Z - param.LDZ_POS_CAN_STRETCHING;
                    LogHelper.WriteMachineLog($@"取整板Z轴向下偏移量为:{param.PARA_CHOICE_POSE_Z}");
                }

                // 补偿培养盘到夹爪吸盘的偏移量
                param.PARA_CHOICE_POSE_Z = param.PARA_CHOICE_POSE_Z + param.CAN_TO_CAE_OFFSET_Z;
                LogHelper.WriteMachineLog($@"单板Z轴向下偏移量为:{param.PARA_CHOICE_POSE_Z}");
                // Details carries the final Z, so the caller receives it even when a later step
                // fails.
                result.Details = new List<string>() { param.PARA_CHOICE_POSE_Z.ToString() };

                list_targetAxisCoordinate = new List<AxisPos>();
                list_targetAxisCoordinate.Add(new AxisPos(aimAxis.ZAxisNames[0], param.PARA_CHOICE_POSE_Z));
                // 移动到绝对坐标
                if (!CheckAxisPosIsInRange(list_targetAxisCoordinate, result, out result)) return result;
                // 同时移动-同步-阻塞
                SetCurrentMoveAxisNames(
                        new[] { aimAxis.XAxisName, aimAxis.YAxisName },
                        true);
                // X and Y move together and block until done, before Z is lowered, so the descent
                // is a pure Z move.
                stepOk = _axesComp.MoveAbsSyncBlock(
                     aimAxis.XAxisName, aimAxis.YAxisName,
                     param.PARA_CHOICE_POSE_X, param.PARA_CHOICE_POSE_Y,
                    100, true);

                if (stepOk == false)
                {
                    result.AlarmInfo = $"机械臂轴XY轴运动异常";
                    result.Result = ResultType.Fail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                if (Model == ModelType.Choice)
                {
                    // 单轴移动
                    SetCurrentMoveAxisNames(new[] { aimAxis.ZAxisNames[param.PARA_CHOICE_TIP_SERIES - 1] }, true);
                    // Only the Z axis of the chosen tip series is lowered to the computed pick
                    // height.
                    stepOk = _axesComp.MoveAbsSingleSync(
                            aimAxis.ZAxisNames[param.PARA_CHOICE_TIP_SERIES - 1],
                            param.PARA_CHOICE_POSE_Z);

                    // 判断结果
                    if (stepOk == false)
                    {
                        result.AlarmInfo = $"机械臂轴运动下降阶段异常";
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    // 单轴移动
                    SetCurrentMoveAxisNames(new[] { aimAxis.ZAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(aimAxis.ZAxisName, param.PARA_CHOICE_POSE_Z);

                    // 判断结果
                    if (stepOk == false)
                    {
                        result.AlarmInfo = $"机械臂轴运动下降阶段异常";
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The XY shift runs only if at least one start offset is positive. Offsets such as
                // GX = -2 and GY = 0 skip the move. When it runs, it goes at speed 30 while Z is
                // still down.
                if ((param.PARA_PICK_GXSTART > 0) || (param.PARA_PICK_GYSTART > 0))
                {
                    // 取消中断
                    CleanInterruptSingle(param.ARM_NEEDLE_TIP_INDEXES);

                    // X/Y
                    SetCurrentMoveAxisNames(
                        new[] { aimAxis.XAxisName, aimAxis.YAxisName },
                        true);
                    // The shift targets the pick pose plus the start offsets. For example, a pose
                    // X of 100 with GX = 2 moves to 102.
                    stepOk = _axesComp.MoveAbsSyncBlock(
                        aimAxis.XAxisName, aimAxis.YAxisName,
                        param.PARA_CHOICE_POSE_X + param.PARA_PICK_GXSTART, param.PARA_CHOICE_POSE_Y + param.PARA_PICK_GYSTART,
                        30, true);
                    

                    if (stepOk == false)
                    {
                        result.AlarmInfo = $"机械臂轴运动到XY轴下降异常";
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    // 取消中断
                    CleanInterruptSingle(param.ARM_NEEDLE_TIP_INDEXES);
                }

                if (Model == ModelType.Choice)
                {
                    SetCurrentMoveAxisNames(new[] { aimAxis.ZAxisNames[param.PARA_CHOICE_TIP_SERIES - 1] }, true);
                    // After the pick, the tip's Z axis is raised back to the safe height before
                    // the final check.
                    stepOk = _axesComp.MoveAbsSingleSync(
                        aimAxis.ZAxisNames[param.PARA_CHOICE_TIP_SERIES - 1],
                        param.MAX_SY_POSITION,
                        100, true, 60);

                    if (stepOk == false)
                    {
                        result.AlarmInfo = $"机械臂轴运动到安全位置异常，请检查";
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    // 单轴移动
                    SetCurrentMoveAxisNames(new[] { aimAxis.ZAxisName }, true);
                    stepOk = _axesComp.MoveAbsSingleSync(aimAxis.ZAxisName, param.MAX_SY_POSITION, 100, true, 60);

                    // 判断结果
                    if (stepOk == false)
                    {
                        result.AlarmInfo = $"机械臂轴运动到安全位置异常，请检查";
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // 检测是否成功
                stepOk = _tipsComp.CheckTipMound(aimAxis.TipAxisNames[param.PARA_CHOICE_TIP_SERIES - 1], true, ref exists);
                // The second light-curtain check confirms the pick. It fails the call with the
                // same message as the first check.
                if (!stepOk || !exists)
                {
                    result.AlarmInfo = "光幕异常，请检查光幕后重新执行！";
                    result.Result = ResultType.Fail;
                    return result;
                }

                // This is the only place where Success is set.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text becomes AlarmInfo, and Result keeps the value it held
                // when the exception occurred.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // 取消任务
                CancelTask(cts);

                // Task.Dispose throws if the task has not finished. That exception is swallowed so
                // the final log line still runs.
                try
                {
                    // 停止定时任务
                    if (task != null)
                        task.Dispose();
                }
                catch (Exception) { }
                // Because this line is in finally, the outcome is logged on every return from
                // inside the try block, including exceptions.
                LogHelper.WriteMachineLog($"Choice请求事件结果：" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
