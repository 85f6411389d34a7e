/*
 * Runs one coating pass for one arm. It validates the machine state and the parameters, works out
 * the centre and the path points, and checks that their extremes are within axis range and that
 * the tips are mounted. It then clears the gripper and tube Z axes and, when needed, resamples the
 * culture plate distance. Next it lowers the selected tip columns, traces the path in XY and lifts
 * the tips again. A background motion-report task covers the whole motion phase and is cancelled
 * and awaited in the finally block. The fields globalCulturePlateDistance and
 * localCulturePlateDistance persist between calls, so a zero global value forces resampling on the
 * next run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region ------Coating------
        /// <summary>
        /// Failures never surface as exceptions: validation, motion and interrupt failures, and any
        /// thrown exception, all return the HxResult with Result still Fail and AlarmInfo filled
        /// in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Coating_Old(CoatingMParamWH param)
        {
            #region var & initial
            SetLanguage();
            // Result starts as Fail and is switched to Success only after the final tip check, so
            // every early return reports failure.
            HxResult hxResult = new HxResult() { Information = Engine_RM.Coating + param.armId.ToString(), Result = ResultType.Fail };
            bool allTipsOff = false;
            Task task_ReportMotion = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Resets the shared interrupt command to None before any motion, ahead of the
            // CheckAndResponseInterruptSignal calls that follow each move.
            currentInterruptCammand = InterruptCammand.None;
            #endregion

            // Serializing and deserializing gives a separate copy of the parameters, so the later
            // rewrites of prodX, prodY and tipsZ do not change the caller's object.
            string paramJson = JsonConvert.SerializeObject(param);
            Logger.Info("【Coating_Old】准备涂片，参数为：" + paramJson);
            param = JsonConvert.DeserializeObject<CoatingMParamWH>(paramJson);
            // tipsNum packs two settings: the units digit is the path width and values below 10
            // select the speed-restricted path. For example, 13 gives width 3 unrestricted, 3
            // gives width 3 restricted, and 10 gives width 0, which skips the path.
            int width = param.tipsNum % 10;
            bool isRestricted = param.tipsNum < 10;
            try
            {
                #region checking
                // Only ModelType.Choice passes this check.
                if (Model != ModelType.Choice)
                {
                    hxResult.AlarmInfo = Engine_RM.DriverNotSelected;
                    return hxResult;
                }
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!isInitialize)
                {
                    hxResult.AlarmInfo = Engine_RM.UnInitialized;
                    return hxResult;
                }
                if (!isHome)
                {
                    hxResult.AlarmInfo = Engine_RM.UnHomed;
                    return hxResult;
                }
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = Engine_RM.EmergencyStop;
                    return hxResult;
                }
                #endregion

                // FindIndex returns -1 when armId is absent, so armIndex is 1-based and 0 means
                // not found. For example, ArmIds [5, 7] with armId 7 gives 2.
                int armIndex = this.ArmIds.FindIndex(id => id == param.armId) + 1;//List<>.FindIndex,支持偏函数用法
                AxisSet axisSet = (AxisSet)_axesComp.GetTag(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    hxResult.AlarmInfo = Engine_RM.ParamInvalid;
                    return hxResult;
                }
                // Columns must be non-empty, each in 1..12, and unique. tipsCol[0] - 1 is later
                // used as an index into ZNames.
                if (param.tipsCol.Length == 0 || param.tipsCol.Any(c => c < 1 || c > 12) || param.tipsCol.Distinct().Count() != param.tipsCol.Length)
                {
                    hxResult.AlarmInfo = Engine_RM.ParamInvalid;
                    return hxResult;
                }
                // Requires nonzero values with interval <= topOfCrops <= mediumThickness. For
                // example, interval 2, topOfCrops 5 and mediumThickness 8 pass, while topOfCrops 1
                // with interval 2 fails.
                if ((param.topOfCrops == 0 || param.interval == 0 || param.topOfCrops < param.interval || param.topOfCrops > param.mediumThickness) ||
                    param.interval > param.mediumThickness)
                {
                    hxResult.AlarmInfo = Engine_RM.ParamInvalid;
                    return hxResult;
                }
                if (param.prodId == 0)
                {
                    hxResult.AlarmInfo = string.Concat(Engine_RM.ParamInvalid, "prodId=0");
                    return hxResult;
                }
                Point3D culturePlatePosition = null;
                Point3D slidePosition = null;
                string distaneMeasure = Engine_BV.CultureplateDM;
                HXDistaneMeasure hxDistaneMeasure = (HXDistaneMeasure)_distaneMeasuresComp.GetTag(distaneMeasure);
                if (hxDistaneMeasure == null)
                {
                    hxResult.AlarmInfo = Engine_RM.CM_DistanceMeasureIsNull;
                    return hxResult;
                }
                //全局距离（培养皿顶点到三轴平台Home标准位置）是否修正，如果未修正，则重新采样
                if (param.isCorrectionCD == true || globalCulturePlateDistance == 0)
                {
                    // tprobX is parsed as comma-separated floats. A token that is not a number
                    // throws, and the catch turns this into a failed result. A position is built
                    // only when there are exactly three values.
                    var probeOffsets = param.tprobX.Split(',').Select(p => float.Parse(p.Trim())).ToArray();
                    if (probeOffsets.Length == 3)
                        culturePlatePosition = new Point3D(
                            probeOffsets[0] + hxDistaneMeasure.DeltaX,
                            probeOffsets[1] + hxDistaneMeasure.DeltaY,
                            0, 0);
                }
                // Set when a slide distance is requested, when the local distance is unset, or
                // when it has drifted from the global one by more than the dead zone.
                if (param.isSlidePlateDistance == true || localCulturePlateDistance == 0 ||
                    Math.Abs(globalCulturePlateDistance - localCulturePlateDistance) > hxDistaneMeasure.DeadzoneDistance)
                {
                    slidePosition = new Point3D(
                        param.prodX + hxDistaneMeasure.DeltaX,
                        param.prodY + hxDistaneMeasure.DeltaY,
                        0, 0);
                }

                Point3D location = new Point3D(param.prodX, param.prodY, param.tipsZ[0], 0);
                // Each element is the same point, so every column starts with tipsZ[0] as its Z.
                var locations = param.tipsCol.Select(col => location).ToArray();
                float deltaX = 0;
                float deltaY = 0;
                // Sums each column's taught X/Y offset from the first column. Dividing by the
                // count moves prodX/prodY to the mean position of the selected columns. For
                // example, columns whose X offsets are 0, 9 and 18 give deltaX 27, and prodX grows
                // by 27 / 3 = 9.
                param.tipsCol.ToList().ForEach(col => //计算株距
                {
                    deltaX += OLocation.GetArmLocation(axisSet.Id, col).X - OLocation.GetArmLocation(axisSet.Id, param.tipsCol[0]).X;
                    deltaY += OLocation.GetArmLocation(axisSet.Id, col).Y - OLocation.GetArmLocation(axisSet.Id, param.tipsCol[0]).Y;
                });
                param.prodX = locations[0].X + deltaX / param.tipsCol.Length;
                param.prodY = locations[0].Y + deltaY / param.tipsCol.Length;
                param.tipsZ = locations.Select(p => p.Z).ToArray();
                Logger.Info("【Coating_Old】重写配置坐标点：" + JsonConvert.SerializeObject(param));

                //核查三个坐标点是否都在安全区域
                Point curLocation = new Point { X = param.prodX, Y = param.prodY };
                // The path is built around the averaged centre. Its maximum and minimum X and Y
                // are added below so that only the extremes need a range check.
                List<Point> movePoints = GetMovePoint(width, curLocation, param.topOfCrops, param.interval,
                    param.mediumThickness, param.mediumThickness);
                // Collects every position this run will command on X, Y and the first column's Z,
                // so that nothing moves if one of them is out of range.
                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(axisSet.XName, param.prodX));
                axisPoses.Add(new AxisPos(axisSet.YName, param.prodY));
                axisPoses.Add(new AxisPos(axisSet.ZNames[param.tipsCol[0] - 1], param.prodTprobZ));
                if (param.isCorrectionCD == true || globalCulturePlateDistance == 0)
                {
                    axisPoses.Add(new AxisPos(axisSet.XName, culturePlatePosition.X));
                    axisPoses.Add(new AxisPos(axisSet.YName, culturePlatePosition.Y));
                }
                axisPoses.Add(new AxisPos(axisSet.XName, movePoints.Max(pos => pos.X)));
                axisPoses.Add(new AxisPos(axisSet.XName, movePoints.Min(pos => pos.X)));
                axisPoses.Add(new AxisPos(axisSet.YName, movePoints.Max(pos => pos.Y)));
                axisPoses.Add(new AxisPos(axisSet.YName, movePoints.Min(pos => pos.Y)));
                if (!CheckAxisPosIsInRange(axisPoses, hxResult, out hxResult))
                {
                    return hxResult;
                }

                // Both the call result and allTipsOff must be true. Otherwise the names returned
                // in tipsName are listed in the alarm.
                bool checkResult = _tipsComp.CheckTipMound(param.tipsCol.Select(col => col.ToString()), true, out allTipsOff, out List<string> tipsName);
                if (checkResult == false || allTipsOff == false)
                {
                    hxResult.AlarmInfo = $"{Engine_RM.TipsIsNotAllHere}{Environment.NewLine}Name：" + string.Join(Environment.NewLine, tipsName);
                    return hxResult;
                }

                // Started only after all checks pass, so a validation return leaves
                // task_ReportMotion null and the finally block skips waiting for it.
                task_ReportMotion = Task.Factory.StartNew(() => ReportMotion(cts.Token), cts.Token);

                //初始运动
                IEnumerable<string> axisNames = param.tipsCol.Select(col => _axesComp.Axes[col]).Select(a => a.Name); //需要动作的Z轴
                // Z axes of this arm tagged XY are first moved to prodTprobZ at speed 100, before
                // any XY travel.
                List<HXAxis> usedAxis = axisSet.ZNames.Select(name => (HXAxis)_axesComp.GetTag(name)).ToList();
                var xyAxis = usedAxis.FindAll(a => a.HasTag(AxisType.XY));
                if (xyAxis.Count() > 0)
                {
                    SetCurrentMoveAxisNames(xyAxis.Select(a => a.Name), true);//写入需要运动的轴（单体轴，需要写到具体轴）
                    checkResult = _axesComp.MoveAbsSingleSync(xyAxis.Select(a => a.Name), Enumerable.Repeat(param.prodTprobZ, xyAxis.Count()).ToArray(), 100, true,
                        60);
                    if (!checkResult)
                    {
                        hxResult.AlarmInfo = Engine_RM.PickupTips_OriginFail;
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                //选Tip对应Z轴运动到目标位置
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    var gripperAxis = _grippersComp.Axes.First(a => a.HasTag(AxisType.GripperZ));
                    var gripperHomePos = GetAxisCmdPos(gripperAxis);
                    var currentZAxis = _axesComp.Axes.First(a => a.HasTag(AxisType.CultTubeZ));

                    // Only a commanded position above 0.01 is driven back to 0; zero and negative
                    // positions are left as they are.
                    var currentZHomePos = GetAxisCmdPos(currentZAxis);
                    if (currentZHomePos > 0 && Math.Abs(currentZHomePos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { currentZAxis.Name }, true);//写入需要运动的轴（单体轴，需要写到具体轴）
                        checkResult = _axesComp.MoveAbsSingleSync(currentZAxis.Name, 0, 100, true, 60);
                        if (!checkResult)
                        {
                            hxResult.AlarmInfo = Engine_RM.PickupTips_OriginFail;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                    // The gripper is looked up by the culture-tube Z axis name. The steps below
                    // run only when the target X lies beyond GripperSafePos.
                    var gripper = (HXGripper)_grippersComp.GetTag(currentZAxis.Name);
                    if (param.prodX > gripper.GripperSafePos)
                    {
                        if (!isGriped)
                        {
                            // The release move below runs only when nothing is gripped yet, the
                            // hand check succeeds, an object is reported in hand and the
                            // compensation Z is more than 0.1 from zero.
                            checkResult = _grippersComp.CheckObjectInHand(currentZAxis.Name, false, out bool isGrip, true);
                            if (checkResult & isGrip)
                            {
                                var cpZAxis = _grippersComp.Axes.First(a => a.HasTag(AxisType.CompensationZ));
                                if (Math.Abs(GetAxisCmdPos(cpZAxis)) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxis.Name }, true);//写入需要运动的轴（单体轴，需要写到具体轴）
                                    checkResult = _grippersComp.MoveAbsSync(currentZAxis.Name, 0, 100, 30, 10);//释放夹爪
                                    if (!checkResult)
                                    {
                                        hxResult.AlarmInfo = Engine_RM.PickupTips_OriginFail;
                                        return hxResult;
                                    }
                                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                        return hxResult;
                                }
                            }
                        }
                        // Positions read again after the earlier move; the tube Z is sent to the
                        // gripper's LowLimit unless it is already within 0.01 of it.
                        var currentZPtPos = GetAxisCmdPos(currentZAxis);
                        if (Math.Abs(currentZPtPos - gripper.LowLimit) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { currentZAxis.Name }, true);
                            checkResult = _axesComp.MoveAbsSingleSync(currentZAxis.Name, gripper.LowLimit, 100, true, 60);
                            if (!checkResult)
                            {
                                hxResult.AlarmInfo = Engine_RM.InterruptPickupTips_MoveFail;
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }
                        // gripperHomePos was read before these moves. The gripper Z is driven to
                        // its pickup height only when that reading differs from it by more than
                        // 0.1.
                        if (Math.Abs(gripperHomePos - gripper.GripperPickupZPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { gripperAxis.Name }, true);
                            checkResult = _grippersComp.MoveAbsSingleSync(gripperAxis.Name, gripper.GripperPickupZPosition, 100, 0, 60);
                            if (!checkResult)
                            {
                                hxResult.AlarmInfo = Engine_RM.InterruptPickupTips_MoveFail;
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }
                    }
                }

                //挂片前采样距离
                if (param.isCorrectionCD == true || globalCulturePlateDistance == 0)
                {
                    // Both distances are zeroed first, so if any sample below fails the global
                    // value stays 0 and the next call samples again.
                    globalCulturePlateDistance = 0;
                    localCulturePlateDistance = 0;

                    // Default sample spacing is 35 in X and 20 in Y; a positive parameter
                    // overrides each one.
                    float stepX = 35;
                    float stepY = 20;
                    if (param.xAxisDeltaDistance > 0)
                        stepX = param.xAxisDeltaDistance;
                    if (param.yAxisDeltaDistance > 0)
                        stepY = param.yAxisDeltaDistance;
                    // Samples lie on a diagonal through the plate point. With 3 samples, middle is
                    // 1 and the points are (x+35, y-20), (x, y) and (x-35, y+20) with the default
                    // steps.
                    int middle = globalCulturePlateDistanceSampling.Length / 2;
                    float startX = culturePlatePosition.X + (middle) * stepX;
                    float startY = culturePlatePosition.Y - (middle) * stepY;

                    for (int i = 0; i < globalCulturePlateDistanceSampling.Length; i++)
                    {
                        //全局距离（培养皿顶点到三轴平台Home标准位置）
                        //隔着培养皿的中心点采样
                        SetCurrentMoveAxisNames(new string[] { axisSet.XName, axisSet.YName }, true);
                        checkResult = _axesComp.MoveAbsSingleSync(axisSet.XName, axisSet.YName, startX - i * stepX, startY + i * stepY, 100, true);//移动到顶部自动更新
                        if (!checkResult)
                        {
                            hxResult.AlarmInfo = Engine_RM.PickupTips_MoveFail;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                        float distance = 0;
                        checkResult = _distaneMeasuresComp.GetDistance(distaneMeasure, ref distance, 5);
                        if (!checkResult)
                        {
                            hxResult.AlarmInfo = Engine_RM.GetDistanceFail;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                        // Any single reading above the sensor's RangeDistance aborts the run with
                        // both distances still zero.
                        if (distance > hxDistaneMeasure.RangeDistance)
                        {
                            hxResult.AlarmInfo = Engine_RM.SIMO_Error_MoreCDRangeDistance;
                            return hxResult;
                        }
                        globalCulturePlateDistanceSampling[i] = distance;
                    }
                    // The largest sample becomes the global distance, and the local distance is
                    // reset to it.
                    globalCulturePlateDistance = globalCulturePlateDistanceSampling.Max();
                    localCulturePlateDistance = globalCulturePlateDistance;

                    Logger.Info($"采样的距离：{JsonConvert.SerializeObject(globalCulturePlateDistanceSampling)}，采样距离的变化量：" +
                        $"{globalCulturePlateDistanceSampling.Max() - globalCulturePlateDistanceSampling.Min()}");
                    Logger.Info($"取最大值作为全局的距离： {globalCulturePlateDistance}");
                }
                //全局距离（培养皿顶点到挂片时Z位置）
                location = new Point3D(0, 0, localCulturePlateDistance - hxDistaneMeasure.DetectDistanceOffset, 0);

                // tipsZ is replaced by each column's own taught Z, and those values are the
                // targets of the descent below.
                locations = param.tipsCol.Select(col => OLocation.GetArmLocation(axisSet.Id, col)).ToArray();//现针点
                param.tipsZ = locations.Select(p => p.Z).ToArray();
                Logger.Info("【Coating_Old】现针坐标点：" + JsonConvert.SerializeObject(param));
                SetCurrentMoveAxisNames(new string[] { axisSet.XName, axisSet.YName }, true);
                // XY goes to the first path point before any Z move, so the tips come straight
                // down onto the start of the path.
                checkResult = _axesComp.MoveAbsSingleSync(axisSet.XName, axisSet.YName, movePoints[0].X, movePoints[0].Y, 100, true);
                if (!checkResult)
                {
                    hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }

                #region 将旧的运动方式合并到新的运动方式中
                // Lowers only the selected columns' Z axes. The fast move stops 10 short of each
                // target.
                SetCurrentMoveAxisNames(axisNames, true);
                checkResult = _axesComp.MoveAbsSingleSync(axisNames, param.tipsZ.Select(z => z - 10f).ToArray(), 100, true, 60);

                if (!checkResult)
                {
                    hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }
                // The speed-100 move stops 10 above the Z targets; the last 10 run at speed 30.
                checkResult = _axesComp.MoveAbsSingleSync(axisNames, param.tipsZ, 30, true, 60);

                if (!checkResult)
                {
                    hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }
                #endregion

                #region ManualPickUpTip
                // With width 0 the tips are lowered and lifted in place and no path is traced.
                if (width > 0)
                {
                    //手动选吸
                    movePoints.Remove(movePoints[0]);//去除第一个点，上个运动已经到第一个点
                    SetCurrentMoveAxisNames(new string[] { axisSet.XName, axisSet.YName }, true);

                    // A TipSpeed of 0 falls back to 30.
                    int tipSpeed = (int)param.TipSpeed == 0 ? 30 : (int)param.TipSpeed;
                    if (isRestricted)
                    {
                        string[] speedOfAxis = new string[] { axisSet.XName, axisSet.YName };
                        //设置 组合轴时 会删除其运动配置  导致之后轴运动速度不对 修改轴运动SpeedCfg
                        checkResult = _axesComp.SetMerge(speedOfAxis, true);
                        checkResult &= LAInitTipPickUpSpeedCfg_ssmo(_axesComp, axisSet.XName, 2, tipSpeed, 15f, 45, 0.5f, 0.5f);
                        foreach (var axis in speedOfAxis)
                        {
                            checkResult &= ChangeAxisSpeedTest(_axesComp, axis, tipSpeed);//限制的X Y轴速度
                        }
                        if (!checkResult)
                        {
                            _axesComp.SetMerge(speedOfAxis, false);
                            hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                            return hxResult;
                        }

                        // Point moves here take no speed argument and rely on the merged X/Y
                        // configuration set above. An interrupt is checked only once, after the
                        // whole path, not after each point.
                        foreach (Point point in movePoints)
                        {
                            checkResult = _axesComp.MoveAbsSingleSync(axisSet.XName, axisSet.YName, point.X, point.Y);//移动到pick点
                            if (!checkResult)
                            {
                                _axesComp.SetMerge(speedOfAxis, false);
                                hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                                return hxResult;
                            }
                        }
                        // After a 300 ms pause the code asks the merged axes whether motion has
                        // stopped, then always unmerges X/Y. It raises an alarm when either call
                        // fails or isStop comes back true.
                        Thread.Sleep(300);
                        bool isStop = false;
                        var moveAxis = speedOfAxis.Select(a => (HXAxis)_axesComp.GetTag(a)).ToArray();

                        checkResult &= _axesComp.IsMoveStop(moveAxis, out isStop, 100, 500, true);
                        checkResult &= _axesComp.SetMerge(new string[] { axisSet.XName, axisSet.YName }, false);
                        if (!checkResult | isStop)
                        {
                            hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                    else
                    {
                        //不限制速度时直接走
                        foreach (Point point in movePoints)
                        {
                            checkResult = _axesComp.MoveAbsSingleSync(axisSet.XName, axisSet.YName, point.X, point.Y, tipSpeed, true);//移动到pick点
                            if (!checkResult)
                            {
                                hxResult.AlarmInfo = Engine_RM.TeachingPoints_MoveFail;
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }
                    }
                }
                #endregion

                // All selected Z axes are lifted together to prodTprobZ, the same height used
                // before XY travel.
                SetCurrentMoveAxisNames(axisNames, true);
                checkResult = _axesComp.MoveAbsSingleSync(axisNames,
                    (Enumerable.Repeat(param.prodTprobZ, axisNames.Count())).ToArray(), 100, true, 60);//集体脱针

                if (!checkResult)
                {
                    hxResult.AlarmInfo = Engine_RM.PickupTips_OriginFail;
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }
                //针管
                checkResult = _tipsComp.CheckTipMound(param.tipsCol.Select(col => col.ToString()), true, out allTipsOff, out tipsName);
                if (!checkResult || allTipsOff == false)
                {
                    hxResult.AlarmInfo = $"{Engine_RM.TipsIsNotAllHere}{Environment.NewLine}Name：" + string.Join(Environment.NewLine, tipsName);
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception e)
            {
                // The full exception text, stack included, becomes the alarm, and Result stays
                // Fail.
                hxResult.AlarmInfo = e.ToString();
                return hxResult;
            }
            finally
            {
                // Runs on every exit path: it cancels the report task's token and waits for the
                // task. Errors from the wait are ignored so the final result log still runs.
                cts.Cancel();

                try
                {
                    if (task_ReportMotion != null)
                    {
                        TaskWait(task_ReportMotion);
                    }
                }
                catch (Exception)
                {
                }
                Logger.Info("【Coating_Old】运行结束，涂片返回结果：" + JsonConvert.SerializeObject(hxResult));
            }
        }
        #endregion
    }
}
