/*
 * Loads the requested tips onto one arm of the Choice model in a single blocking call and returns
 * an HxResult that stays Fail unless every step succeeds. The call first checks the device state,
 * the arm and the tip list, then works out each tip's position and checks all target positions
 * against the axis travel range. Next it lifts the arm's Z axes, parks the height and gripper axes
 * when needed, moves over the first tip and lowers the chosen tip axes in two stages before
 * lifting them again. A background task watches for interrupts during the motion, and it is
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
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region  翼方法

        /// <summary>
        /// 将指定个数吸头装载上机械臂
        /// </summary>
        /// <param name="param">加载吸头传入参数</param>
        /// <returns></returns>	
        public HxResult LoadTip_Old(LoadTipsMParamWH param)
        {
            string paramJson = string.Empty;
            SetLanguage();
            // The result starts as Fail, and only the last step sets Success, so every early
            // return and the catch report a failure without resetting it.
            HxResult result = new HxResult()
            {
                Information = Language.FindKeyPath("LOADTIPFAL2", param.Arm_id.ToString()),
                Result = ResultType.Fail
            };
            bool stepOk = true;
            bool isValid = false;
            List<string> checkIdList = null;
            Task monitorTask = null;
            //取消运动标志
            CancellationTokenSource cancelToken = new CancellationTokenSource();

            // Clears the shared interrupt field before the monitor task starts, so an interrupt
            // left over from an earlier call does not abort this one.
            currentInterruptCammand = InterruptCammand.None;

            paramJson = JsonConvert.SerializeObject(param);
            WriteLog(Language.FindKeyPath("LOADTIPFAL4", paramJson));
            // The JSON round trip makes a new parameter object, so the later changes to x, y and z
            // do not reach the caller's instance.
            param = JsonConvert.DeserializeObject<LoadTipsMParamWH>(paramJson);

            try
            {
                if (Model != ModelType.Choice)  //注意下兼容性的问题
                {
                    result.AlarmInfo = Language.FindKeyPath("LOADTIPFAL5"); //"+MachineStatus.LoadTips+" 方法仅对 Gilson 移液工作站有效！
                    return result;
                }

                if (!Connected)  //设备连接状态
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!(isInitialize))  //设备初始化状态
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC501");
                    return result;
                }

                if (!(isHome))  //设备回零状态
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC502");
                    return result;
                }


                if (isEMGStop)  //急停
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC503");
                    return result;
                }

                //获取 Tips 对应的机械臂
                int cur_arm_id = ArmIds.FindIndex(c => c == param.Arm_id) + 1;
                // FindIndex gives -1 for an unknown Arm_id, which becomes 0 here; a match is
                // 1-based, so with ArmIds [5, 7] and Arm_id 7 the index is 1 and cur_arm_id is 2.
                AxisSet current_as = _axesComp[cur_arm_id];
                if (current_as == null || (cur_arm_id > ArmNum))
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC504");
                    return result;
                }

                //---------------------参数验证---------------------

                //枪头序号不存在或重复挑选时报错
                if (param.TipIndexs.Length == 0 || param.TipIndexs.Any(rcd => rcd <= 0) || param.TipIndexs.Distinct().Count() != param.TipIndexs.Length)
                {
                    // Tip numbers are 1-based, so [0, 1] fails on the zero, and [1, 2, 2] fails
                    // because it has 2 distinct values against a length of 3.
                    result.AlarmInfo = Language.FindKeyPath("SVC505");
                    return result;
                }

                // armSpace may equal the first Z value but must not exceed it; it is the height
                // that every tip axis returns to before and after picking.
                if ((param.armSpace) > param.z[0])
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC507");
                    return result;
                }


                //-------------------------------------------------
                Point3D firstPoint = new Point3D(param.x, param.y, param.z[0], 0f);
                // Each tip number is mapped from the first point, so tipArray keeps the same order
                // as TipIndexs, and entry i belongs to tip TipIndexs[i].
                Point3D[] tipArray = param.TipIndexs.Select(index =>
                    {
                        return tipsMLocationDict(firstPoint, index);
                    }
                ).ToArray();
                param.x = tipArray[0].X;
                param.y = tipArray[0].Y;
                // After this line param.z has one value per tip in TipIndexs order, which the
                // later pick moves need so they can pair each Z with its axis.
                param.z = tipArray.Select(grdcf => grdcf.Z).ToArray();

                WriteLog(Language.FindKeyPath("SVC508", JsonConvert.SerializeObject(param)));

                //检查枪头安装位是否都在行程范围内
                var checkPositions = new List<AxisPos>();
                // Only the extreme X and Y values are checked, since positions between the minimum
                // and maximum lie inside the range if both ends do.
                checkPositions.Add(new AxisPos(current_as.XAxisName, tipArray.Min(item => item.X)));
                checkPositions.Add(new AxisPos(current_as.XAxisName, tipArray.Max(item => item.X)));
                checkPositions.Add(new AxisPos(current_as.YAxisName, tipArray.Min(item => item.Y)));
                checkPositions.Add(new AxisPos(current_as.YAxisName, tipArray.Max(item => item.Y)));
                // The lift height is checked on the first tip's axis only; tip number n uses
                // ZAxisNames[n - 1], so tips [2, 4] use entries 1 and 3.
                checkPositions.Add(new AxisPos(current_as.ZAxisNames[param.TipIndexs[0] - 1], param.armSpace));

                for (int i = 0; i < param.TipIndexs.Length; i++)
                {
                    checkPositions.Add(new AxisPos(current_as.ZAxisNames[param.TipIndexs[i] - 1], tipArray[i].Z));
                }

                // On failure, the range check returns false and passes back a result that already
                // holds the alarm.
                if (!this.CheckAxisPosIsInRange(checkPositions, result, out result)) return result;

                //tip座检测
                stepOk = _tipsComp.CheckTipMound(param.TipIndexs.Select(index => current_as.ZAxisNames[index - 1]), false, out isValid, out checkIdList);
                // A pre-check that runs before any motion. It fails both when the check itself
                // reports false and when the out flag isValid is false, and the listed IDs
                // go into the alarm.
                if (!stepOk || !isValid)
                {
                    // Uses the same alarm key as the check after pickup; the list of IDs shows
                    // which tip seats failed.
                    result.AlarmInfo = Language.FindKeyPath("SVC511", "LOADTIPS", string.Join(",", checkIdList));
                    return result;
                }

                //实例化并启动 MachineStatus.LoadTips
                monitorTask = Task.Factory.StartNew(() => MonitorInterruptSignal(cancelToken.Token), cancelToken.Token);

                //执行操作
                IEnumerable<string> tipAxisNames = param.TipIndexs.Select(index => _axesComp.GetAxis(current_as.ZAxisNames[index - 1])).Select(axis => axis.Name);

                // The list covers every Z axis of the arm, not only the chosen tips, so all of
                // them clear to armSpace before any XY travel.
                List<HXAxis> allArmHxAxis = current_as.ZAxisNames.Select(name => _axesComp.GetAxis(name)).ToList();
                // Uses exact float equality, so an axis that is off by any amount is moved, and
                // the move is skipped only when all axes already sit exactly at armSpace.
                List<HXAxis> axesToLift = allArmHxAxis.FindAll(item => item.Position != param.armSpace);
                if (axesToLift.Count() > 0)
                {
                    SetCurrentMoveAxisNames(axesToLift.Select(xwp => xwp.Name), true); // 设置当前正在移动的轴
                    stepOk = _axesComp.MoveAbsSingleSync(axesToLift.Select(item => item.Name),
                        Enumerable.Repeat(param.armSpace, axesToLift.Count()).ToArray(),
                        100, true, 60);  // 使用最高速度
                    if (!(stepOk))
                    {
                        result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("ARMZ"));
                        return result;
                    }
                    // After each move the interrupt signal is checked; a false return means the
                    // operation stops and the result it passes back is returned as is.
                    if (!(CheckAndResponseInterruptSignal(result, out result))) return result;
                }


                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis gripperhxAxis = _grippersComp.Axes.First(item => item.Name == current_as.GripperOpenAxisName);
                    // The gripper open position is read here, before any of the moves below, and
                    // is compared with the gripper end Y value later.
                    float gripperPos = gripperhxAxis.Position;
                    float armHeightPos = _axesComp.Axes.First(item => item.Name == current_as.HeightAxisName).Position;

                    // Only a positive height above 0.01 is driven back to 0; for example, 0.005
                    // and -3 are left alone, while 2.0 is moved.
                    if (armHeightPos > 0 && Math.Abs(armHeightPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { current_as.HeightAxisName }, true); // 设置当前正在移动的轴
                        stepOk = _axesComp.MoveAbsSingleSync(current_as.HeightAxisName, 0.0f, 100, true, 60);
                        if (!(stepOk))
                        {
                            result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("ARMZ"));
                            return result;
                        }
                        if (!(CheckAndResponseInterruptSignal(result, out result))) return result;
                    }

                    float gripperZPos = _axesComp.Axes.First(item => item.Name == current_as.GripperZAxisName).Position;
                    HXGripper gripperEndCof = _grippersComp[current_as.GripperName];
                    // The gripper is parked only when the target X lies beyond the gripper end X.
                    if (param.x > gripperEndCof.X)
                    {
                        if (!isGriped)  //未夹 吸头
                        {
                            // The clamp is closed to 0 only when no tip is gripped, the hand check
                            // succeeds and it reports valid, and the clamp sits more than 0.1 from
                            // 0.
                            stepOk = _grippersComp.CheckObjectInHand(current_as.GripperName, false, out isValid, true);
                            if (stepOk && isValid)
                            {
                                HXAxis clampAxis = _grippersComp.Axes.First(item => item.Name == current_as.GripperAxisName);
                                float clampAxisPos = clampAxis.Position;
                                if (Math.Abs(clampAxisPos) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { current_as.GripperAxisName }, true); // 设置当前正在移动的轴
                                    stepOk = _grippersComp.MoveAbsSingleSync(current_as.GripperName,
                                        0.0f, 100, 30.0f, 10);
                                    if (!(stepOk))
                                    {
                                        result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("GRIP") + "1");
                                        return result;
                                    }
                                    if (!(CheckAndResponseInterruptSignal(result, out result))) return result;
                                }
                            }
                        }
                        // gripperZPos was read before the height move, so this compares the
                        // starting gripper Z position with the end value within 0.01.
                        if (Math.Abs(gripperZPos - gripperEndCof.Z) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { current_as.GripperZAxisName }, true); // 设置当前正在移动的轴
                            stepOk = _axesComp.MoveAbsSingleSync(current_as.GripperZAxisName, gripperEndCof.Z, 100, true, 60);
                            if (!(stepOk))
                            {
                                result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("GRIPZ"));
                                return result;
                            }
                            if (!(CheckAndResponseInterruptSignal(result, out result))) return result;
                        }
                        // Tolerance is 0.1, so an open position of 12.05 against an end Y of 12.0
                        // needs no move.
                        if (Math.Abs(gripperPos - gripperEndCof.Y) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { current_as.GripperOpenAxisName }, true); // 设置当前正在移动的轴
                            stepOk = _grippersComp.MoveAbsSingleSync(current_as.GripperName, gripperEndCof.Y, 100, 0.0f, 60);
                            if (!(stepOk))
                            {
                                result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("ENDOSCOPE"));
                                return result;
                            }
                            if (!(CheckAndResponseInterruptSignal(result, out result))) return result;
                        }
                    }
                }

                //首先运动到目的位置
                SetCurrentMoveAxisNames(new string[] { current_as.XAxisName, current_as.YAxisName }, true); // 设置当前正在移动的轴
                // Moves to the first tip's X and Y, which were copied into param at the top, and
                // not to the raw input point.
                stepOk = _axesComp.MoveAbsChanMultiSync(current_as.XAxisName, current_as.YAxisName, param.x, param.y,
                    100, true);   // 使用最高速度
                if (!(stepOk))
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("ARMXY"));
                    return result;
                }
                if (!(CheckAndResponseInterruptSignal(result, out result))) return result;

                //挑取吸头时首先移动枪座，然后下移
                SetCurrentMoveAxisNames(tipAxisNames, true); // 设置当前正在移动的轴
                // The first stage stops TipPicZTransitValue away from each tip's target Z at full
                // speed; the second stage below finishes the travel at speed 50.
                stepOk = _axesComp.MoveAbsSingleSync(tipAxisNames,
                    param.z.Select(item => item + TipPicZTransitValue).ToArray(), 100, true, 60);
                if (!(stepOk))
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("TIPSZT"));
                    return result;
                }
                if (!(CheckAndResponseInterruptSignal(result, out result))) return result;

                stepOk = _axesComp.MoveAbsSingleSync(tipAxisNames,
               param.z, 50, true, 60);//以速度50运动到此高度
                if (!(stepOk))
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("TIPSZT"));
                    return result;
                }
                if (!(CheckAndResponseInterruptSignal(result, out result))) return result;

                //等待挑取枪头完毕
                SetCurrentMoveAxisNames(tipAxisNames, true); // 设置当前正在移动的轴
                // tipAxisNames is a lazy LINQ query, so Count and each move enumerate it again and
                // look up the axes each time.
                stepOk = _axesComp.MoveAbsSingleSync(tipAxisNames,
                    Enumerable.Repeat(param.armSpace, tipAxisNames.Count()).ToArray(), 100, true, 60);
                if (!(stepOk))
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC512", Language.FindKeyPath("ARMZ"));
                    return result;
                }
                if (!(CheckAndResponseInterruptSignal(result, out result))) return result;

                // Runs after the axes have returned to armSpace, with true passed in place of the
                // false used before pickup; a failure reports the listed IDs.
                stepOk = _tipsComp.CheckTipMound(param.TipIndexs.Select(index => current_as.ZAxisNames[index - 1]), true, out isValid, out checkIdList);
                if (!stepOk || !isValid)
                {
                    result.AlarmInfo = Language.FindKeyPath("SVC511", "LOADTIPS", string.Join(",", checkIdList));
                    return result;
                }

                // Success is set only after the final tip seat check passes.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // Any exception becomes the alarm text in full, and the result stays Fail.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                //取消监控任务
                cancelToken.Cancel();
                // An early return before the monitor started leaves monitorTask null, so the wait
                // is skipped.
                try
                {
                    if (monitorTask != null)
                    {
                        // The token was cancelled above, so Wait can throw if the task ended
                        // cancelled; the empty catch discards that and any other fault from the
                        // task.
                        monitorTask.Wait();
                    }
                }
                catch (Exception)
                {
                }

                // Logs the final result on every path, including early returns and exceptions.
                WriteLog(Language.FindKeyPath("SVC513", JsonConvert.SerializeObject(result)));
            }
        }

        #endregion
    }
}
