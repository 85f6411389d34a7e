/*
 * Runs a multi-point dip sequence for one arm: each point in the X/Y/Z arrays is visited in turn,
 * the tip named by the matching TipIds entry is lowered to its Z, held, optionally nudged, and
 * lifted again. The method first checks the machine state and parameters, converts the points into
 * tip coordinates, and range-checks them. It then confirms the tips are mounted, clears the
 * gripper out of the way when needed, and optionally derives a shared Z from a stored dish
 * distance. HxRes starts as Fail and is returned from every early exit. A background tip monitor
 * runs for the whole sequence and is disposed in the finally block.
 */
using DriverLibrary;
using DriverManager;
namespace DriverLib.Engine
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    public partial class MachineNucleicAcid_2 : MachineBase
    {
        #region 任务
        
        /// <summary>
        /// 按一维数组千里走单行
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult MultiChoice(ChoiceByArrayMParamSH param)
        {
            // Information is filled in before any check, so even a rejected call reports which arm
            // it was meant for.
            SetLanguage();
            HxResult HxRes = new HxResult();
            HxRes.Information = Language.ArmNumber() + param.Id.ToString();
            // The result defaults to Fail, so every early return below reports failure without
            // setting it again; only the final success path changes it.
            HxRes.Result = ResultType.Fail;
            bool DosResult = false;
            bool DosBool = false;
            List<string> tipErrors = null;
            Task task = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The interrupt command is reset here, so a stale pause or stop from an earlier task
            // cannot end this run at its first interrupt check.
            currentInterruptCammand = InterruptCammand.None;

            //加载单排一维数组通道多次取放任务参数
            string pramStr = JsonConvert.SerializeObject(param);
            Logger.Debug("MultiChoice param: " + pramStr);
            // Round-tripping through JSON yields a separate object with its own arrays, so the
            // many in-place edits to ArrayX, ArrayY and ArrayZ below do not reach the caller's
            // parameter.
            param = JsonConvert.DeserializeObject<ChoiceByArrayMParamSH>(pramStr);
            try
            {
                //判断是否允许执行
                if (!Connected)
                {
                    HxRes.AlarmInfo = GetConnectInfo();
                    return HxRes;
                }
                if (!isInitialize)
                {
                    HxRes.AlarmInfo = Language.IsNotInitialize();
                    return HxRes;
                }
                if (!isHome)
                {
                    HxRes.AlarmInfo = Language.IsNotHome();
                    return HxRes;
                }
                if (isEMGStop)
                {
                    HxRes.AlarmInfo = Language.MachineEMGStopBlocked();
                    return HxRes;
                }
                //获取XYZ轴系设备信息
                int armId = ArmIds.FindIndex(m => m == param.Id) + 1;
                // The arm index is the 1-based position of param.Id in ArmIds; for example, ArmIds
                // {5, 7} with Id 7 gives armId 2, and an unknown Id gives 0.
                AxisSet axisSet = (AxisSet)_axesComp.GetAxisSet(armId);
                if (axisSet == null || armId > ArmNum)
                {
                    HxRes.AlarmInfo = Language.GetXYZSystemFail();
                    return HxRes;
                }

                // A zero InsertDepth is rejected even though the depth is only read in the
                // distance-measure branch.
                if (param.InsertDepth == 0f)
                {
                    HxRes.AlarmInfo = Language.ParamError() + "InsertDepth";
                    return HxRes;
                }
                // All four arrays must have the same length, because index i of each array
                // describes a single point and its tip.
                if (!(param.ArrayX.Length == param.ArrayY.Length && param.ArrayX.Length == param.ArrayZ.Length) || !(param.ArrayX.Length == param.TipIds.Length))
                {
                    HxRes.AlarmInfo = Language.ParamError() + "ArrayX/ArrayY/ArrayZ/TipIds";
                    return HxRes;
                }
                // Amount is overwritten from TipIds.Length, so whatever count the caller sent is
                // ignored.
                param.Amount = param.TipIds.Length;
                if (param.SeparationDistance.Any(m => m < 0f))
                {
                    HxRes.AlarmInfo = Language.ParamError() + "SeparationDistance";
                    return HxRes;
                }

                //当前取放坐标数组，通过一维坐标转化
                Point3D[] destpoints = new Point3D[param.Amount];
                Point3D[] tippoints = new Point3D[param.Amount];
                for (int i = 0; i < param.Amount; i++)
                {
                    destpoints[i] = new Point3D(param.ArrayX[i], param.ArrayY[i], param.ArrayZ[i], 0f);
                    // Each destination point is passed through GetValueByTips with the requested
                    // tip spacing, and the returned coordinates replace the array entries, so
                    // every later step works on the converted values rather than the caller's raw
                    // ones.
                    tippoints[i] = (Point3D)_tipsComp.GetValueByTips(param.TipIds[i], destpoints[i], param.SeparationDistance, false);
                    param.ArrayX[i] = tippoints[i].X;
                    param.ArrayY[i] = tippoints[i].Y;
                    param.ArrayZ[i] = tippoints[i].Z;
                }
                Logger.Debug("MultiChoice converted param: " + JsonConvert.SerializeObject(param));

                List<AxisPos> axisPos = new List<AxisPos>();
                for (int i = 0; i < param.Amount; i++)
                {
                    axisPos.Add(new AxisPos(axisSet.AxisXId, param.ArrayX[i]));
                }
                // Only the X value of every point is range-checked against the X axis here; Z is
                // checked separately below.
                if (!CheckAxisPosIsInRange(axisPos, HxRes, out HxRes)) { return HxRes; }
                axisPos.Clear();

                axisPos.Add(new AxisPos(axisSet.AxesID[0], tippoints[0].DriverZ));
                // Z ranges are checked for the first and last tip axes at the first point's driver
                // heights, for each used tip at the drop height and, unless distance measuring
                // replaces Z later, at its target Z. TipIds values are 1-based indexes into
                // TipZIds and tips.
                axisPos.Add(new AxisPos(axisSet.AxesID[_tipsComp.TipsAll.Count - 1], tippoints[0].DriverTipZ));
                for (int i = 0; i < param.Amount; i++)
                {
                    axisPos.Add(new AxisPos(axisSet.TipZIds[param.TipIds[i] - 1], param.DropOffsetZ));
                    if (!param.UseDistanceMeasure)
                        axisPos.Add(new AxisPos(axisSet.TipZIds[param.TipIds[i] - 1], param.ArrayZ[i]));
                }
                if (!CheckTipPosIsInRange(axisPos, HxRes, out HxRes)) { return HxRes; }

                // 判断点位前是否有枪头
                IEnumerable<string> tipNames = param.TipIds.Select(m => axisSet.tips[m - 1]);
                // The tips are confirmed as mounted before anything moves; tipErrors then names
                // the tips that failed, and that list is joined into the alarm.
                DosResult = _tipsComp.CheckTipMound(tipNames, true, ref DosBool, ref tipErrors);
                if (!DosResult || !DosBool)
                {
                    HxRes.AlarmInfo = Language.NotHaveTip() + ": " + string.Join(",", tipErrors);
                    return HxRes;
                }

                // The tip-state monitor gets cts.Token and runs alongside every move below until
                // the finally block tidies up.
                task = Task.Factory.StartNew(() => MonitorTipState(cts.Token), cts.Token);

                List<HXAxis> tipZAxes = axisSet.TipZIds.Select(m => _tipsComp.Find(m) as HXAxis).ToList();
                // Only tip Z axes more than 0.01 from the drop height are moved, so tips already
                // at that height are left alone.
                List<HXAxis> offHeightAxes = tipZAxes.FindAll(m => Math.Abs(m.Position - param.DropOffsetZ) > 0.01);
                IEnumerable<string> useAxesIds = offHeightAxes.Select(m => m.Name);
                if (offHeightAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(useAxesIds, true);
                    DosResult = _tipsComp.MoveAbsZ(useAxesIds, Enumerable.Repeat(param.DropOffsetZ, offHeightAxes.Count()).ToArray(), 100);
                    if (!DosResult)
                    {
                        HxRes.AlarmInfo = Language.MoveTipZFail();
                        return HxRes;
                    }
                    if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                        return HxRes;
                }

                HXAxis gripperXAxis = _grippersComp.Axes.First(m => m.Name == axisSet.GripperXId);
                float gripperX = gripperXAxis.Position;
                float currentY = _axesComp.Axes.First(m => m.Name == axisSet.AxisYId).Position;
                // Y is moved to 0 only when it is positive and more than 0.01 from zero; for
                // example, Y = 0.005 or Y = -3 leaves the axis where it is.
                if (currentY > 0f && Math.Abs(currentY) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { axisSet.AxisYId }, true);
                    DosResult = BaseMove(_axesComp, axisSet.AxisYId, 0f, 100, true, 60);

                    if (!DosResult)
                    {
                        HxRes.AlarmInfo = Language.MoveXYFail();
                        return HxRes;
                    }
                    if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                        return HxRes;
                }

                float currentZ = _axesComp.Axes.First(m => m.Name == axisSet.AxisZId).Position;
                HXGripper gripper = (HXGripper)this._grippersComp.Find(axisSet.gripperId);
                // The gripper only has to be cleared when some point lies beyond its AvoidX; with
                // every X at or below AvoidX, this whole block is skipped.
                if (param.ArrayX.Max() > gripper.AvoidX)
                {
                    if (!isGriped)//maybe manual  change State
                    {
                        // Even when the code does not record a grip, the hand sensor is queried,
                        // and a detected object gets the gripper Z lifted to 0 first if it sits
                        // more than 0.1 away.
                        DosResult = this._grippersComp.CheckObjectInHand(axisSet.gripperId, false, ref DosBool, true);
                        if (DosResult & DosBool)
                        {
                            HXAxis gripperZAxis = _grippersComp.Axes.First(m => m.Name == axisSet.GripperZId);
                            if (Math.Abs(gripperZAxis.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperZId }, true);
                                DosResult = MoveAbs(_grippersComp, axisSet.gripperId, 0, 100, 30, 10);
                                if (!DosResult)
                                {
                                    HxRes.AlarmInfo = Language.FixJawMoveZfail();
                                    return HxRes;
                                }
                                if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                                    return HxRes;
                            }
                        }
                    }
                    // Z moves to the gripper's DownOffset only when it is more than 0.01 away, and
                    // the jaw then opens to OpenDistance only when it is more than 0.1 away.
                    if (Math.Abs(currentZ - gripper.DownOffset) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.AxisZId }, true);
                        DosResult = BaseMove(_axesComp, axisSet.AxisZId, gripper.DownOffset, 100, true, 60);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.MoveZfail();
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;
                    }
                    if (Math.Abs(gripperX - gripper.OpenDistance) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperXId }, true);
                        DosResult = JawMoveAbs(_grippersComp, axisSet.gripperId, gripper.OpenDistance, 100, 0f, 60);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.OpenFixJawfail();
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;
                    }
                }

                //距离板计算
                if (param.UseDistanceMeasure)
                {
                    // Both dish distances are reset before the lookup, so a failed lookup below
                    // leaves them at zero and not at a previous run's values.
                    globalCultureDishDistance = 0f;
                    localCultureDishDistance = 0f;
                    if (!globalCultureDistanceMap.ContainsKey(param.CultureDishId))
                    {
                        HxRes.AlarmInfo = Language.DistanceGetFail() + param.CultureDishId;
                        return HxRes;
                    }
                    string distanceMeasureDeviceId = "DistanceMeasure";
                    HXDistaneMeasure distaneMeasure = (HXDistaneMeasure)_distaneMeasuresComp.Find(distanceMeasureDeviceId);
                    if (distaneMeasure == null)
                    {
                        HxRes.AlarmInfo = Language.UseDisMeasureFail();
                        return HxRes;
                    }

                    #region 测量载板贴边
                    // The largest stored distance for the dish is used. For example, values {48,
                    // 50} give 50; with OffsetZ 5 the probe point becomes Z 45, which is then
                    // converted for the first tip.
                    globalCultureDishDistance = globalCultureDistanceMap[param.CultureDishId].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    Logger.Debug(string.Format("Culture dish distance: {0}", globalCultureDishDistance));

                    destpoints[0] = new Point3D(0f, 0f, localCultureDishDistance - distaneMeasure.OffsetZ, 0f);
                    tippoints[0] = (Point3D)_tipsComp.GetValueByTips(param.TipIds[0], destpoints[0], param.TipDipSurfaceType);
                    // InsertDepth is taken off the converted Z, and every point gets the same
                    // value, so in this mode the caller's per-point Z is replaced by one shared
                    // depth.
                    param.ArrayZ[0] = tippoints[0].Z - param.InsertDepth;
                    for (int j = 1; j < param.Amount; j++)
                        param.ArrayZ[j] = param.ArrayZ[0];
                    Logger.Debug("Tip Z after distance: " + string.Join(",", param.ArrayZ));
                    #endregion
                }
                for (int j = 0; j < param.Amount; j++)
                    param.ArrayZ[j] += param.OffsetZ;
                Logger.Debug("Tip Z with offset: " + string.Join(",", param.ArrayZ));
                axisPos = new List<AxisPos>();

                // Only the lowest and highest final Z are checked, and both are checked against
                // the first tip's Z axis, which covers every value in between.
                axisPos.Add(new AxisPos(axisSet.TipZIds[0], param.ArrayZ.Min()));
                axisPos.Add(new AxisPos(axisSet.TipZIds[0], param.ArrayZ.Max()));
                if (!CheckTipPosIsInRange(axisPos, HxRes, out HxRes)) { return HxRes; }

                // downdistancesav refers to the same array as param.SeparationDistance and is not
                // a copy.
                float[] downdistancesav = param.SeparationDistance;
                float[] currentdistances = _tipsComp.tips.SeparationDistance;
                float firstTipPos = ((HXAxis)_tipsComp.Find(axisSet.AxesID[param.TipIds[0] - 1])).Position;
                bool hasoffset = false;
                // Spacing counts as changed when any requested gap differs from the current one by
                // more than 0.1. currentdistances must be at least as long as the requested array,
                // or indexing throws and the catch turns the exception into the alarm.
                for (int i = 0; i < downdistancesav.Length; i++)
                {
                    if (Math.Abs(downdistancesav[i] - currentdistances[i]) > 0.1)
                    {
                        hasoffset = true;
                        break;
                    }
                }

                // The non-short-circuit OR evaluates both sides. The whole tip head is respaced
                // and set to the first point's tip height when the first tip is more than 0.1 off
                // or the spacing changed.
                if (Math.Abs(firstTipPos - tippoints[0].DriverZ) > 0.1 | hasoffset)
                {
                    SetCurrentMoveTipNames(axisSet.AxesID, true);
                    DosResult = this._tipsComp.MoveTipAbsZ(tippoints[0].DriverTipZ, downdistancesav, 100);
                    if (!DosResult)
                    {
                        HxRes.AlarmInfo = Language.MoveTipsZfail();
                        return HxRes;
                    }
                    if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                        return HxRes;
                }
                SetCurrentMoveAxisNames(new[] { axisSet.AxisXId }, true);
                DosResult = BaseMove(_axesComp, axisSet.AxisXId, param.ArrayX[0], 100, true, 60);
                if (!DosResult)
                {
                    HxRes.AlarmInfo = Language.MoveTipYFail();
                    return HxRes;
                }
                if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                    return HxRes;

                float upDistance = 20f;
                SetCurrentMoveTipNames(tipNames, true);
                // Each used tip goes to its target Z minus 20; for example, a target of 39 gives
                // 19. The same 20 is subtracted again when each tip is lifted after its point.
                DosResult = this._tipsComp.MoveAbsZ(tipNames, param.ArrayZ.Select(m => m - upDistance).ToArray(), 100);
                if (!DosResult)
                {
                    HxRes.AlarmInfo = Language.MoveTipZfail();
                    return HxRes;
                }
                if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                    return HxRes;

                // Passing an empty name list clears the active axis names before the per-point
                // loop sets its own.
                SetCurrentMoveAxisNames(new string[] { }, true);

                // TaskType 2 selects overlapped lifting: each tip is raised in a background task
                // while the loop moves on to the next point, instead of being raised and checked
                // inline.
                bool multiIsNeedZDelayTime = param.TaskType == 2;
                Task<HxResult> task2 = null;

                for (int curIndex = 0; curIndex < param.Amount; curIndex++)
                {
                    if (curIndex != 0)
                    {
                        // In overlapped mode the flag passed with the X axis name is false, which
                        // differs from the other moves.
                        SetCurrentMoveAxisNames(new string[] { axisSet.AxisXId }, !multiIsNeedZDelayTime);

                        DosResult = BaseMove(_axesComp, axisSet.AxisXId, param.ArrayX[curIndex], 30, false, 60);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.MoveTipYFail();
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;

                        SetCurrentMoveTipNames(axisSet.AxesID, true);
                        // The head is respaced at this point's converted tip height before the tip
                        // plunges, because each point has its own DriverTipZ.
                        DosResult = this._tipsComp.MoveTipAbsZ(tippoints[curIndex].DriverTipZ, downdistancesav, 100);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.MoveTipsZfail();
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;
                    }
                    if (task2 != null)
                    {
                        // The previous point's lift must finish before the next tip plunges. On
                        // failure the task has already written the alarm and Fail into the shared
                        // HxRes, so that object is returned.
                        task2.Wait();
                        if (task2.Result.Result != ResultType.Success)
                        {
                            return HxRes;
                        }
                    }
                    SetCurrentMoveTipNames(new[] { axisSet.tips[param.TipIds[curIndex] - 1] }, true);
                    // The selected tip moves down to its final Z, and the tip then stays there for
                    // DelayTime milliseconds.
                    DosResult = this._tipsComp.MoveAbsZ(axisSet.tips[param.TipIds[curIndex] - 1], param.ArrayZ[curIndex], 100);
                    if (!DosResult)
                    {
                        HxRes.AlarmInfo = Language.MoveTipZfail();
                        HxRes.Result = ResultType.Fail;
                        return HxRes;
                    }
                    Thread.Sleep(param.DelayTime);
                    // A non-zero MoveOffsetX shifts X relative to this point while the tip is
                    // still down; zero skips the move.
                    if (param.MoveOffsetX != 0f)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.AxisXId }, true);
                        DosResult = BaseMove(_axesComp, axisSet.AxisXId, param.ArrayX[curIndex] + param.MoveOffsetX, 30, true, 60);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.MoveOffsetXFail();
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;
                    }
                    if (param.MoveOffsetZ != 0f)
                    {
                        SetCurrentMoveTipNames(axisSet.AxesID, true);
                        // MoveOffsetZ is added to this point's tip height and applied to the whole
                        // head at speed 30; zero skips it.
                        DosResult = this._tipsComp.MoveTipAbsZ(tippoints[curIndex].DriverTipZ + param.MoveOffsetZ, downdistancesav, 30);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.MoveTipsZfail();
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;
                    }
                    // The lambda reads a copy of curIndex taken for this point, so a task that
                    // starts late still lifts this point's tip.
                    if (multiIsNeedZDelayTime)
                    {
                        int liftIndex = curIndex;
                        // The task is created cold and only started after it is fully set up. On
                        // failure it writes into the method's shared HxRes, which the waits above
                        // and below then return.
                        task2 = new Task<HxResult>(() =>
                        {
                            string tipName = axisSet.tips[param.TipIds[liftIndex] - 1];
                            SetCurrentMoveTipNames(new[] { tipName }, true);
                            if (!this._tipsComp.MoveAbsZ(tipName, param.ArrayZ[liftIndex] - upDistance, 100))
                            {
                                HxRes.AlarmInfo = Language.MoveTipZfail();
                                HxRes.Result = ResultType.Fail;
                                return HxRes;
                            }
                            HxResult taskResult = new HxResult();
                            taskResult.Result = ResultType.Success;
                            return taskResult;
                        });
                        task2.Start();

                        // The pause scales with global speed: for example, MultiChoiceMoveXYDealy
                        // 200 with GlobalSpeed 50 gives 200 / 0.5 = 400 ms. A delay of zero or
                        // less falls back to a fixed 300 ms.
                        Thread.Sleep(MultiChoiceMoveXYDealy > 0 ? (int)(MultiChoiceMoveXYDealy / (DeviceBase.GlobalSpeed * 0.01f)) : 300);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(new[] { axisSet.tips[param.TipIds[curIndex] - 1] }, true);
                        DosResult = this._tipsComp.MoveAbsZ(axisSet.tips[param.TipIds[curIndex] - 1], param.ArrayZ[curIndex] - upDistance, 100);
                        if (!DosResult)
                        {
                            HxRes.AlarmInfo = Language.MoveTipZfail();
                            HxRes.Result = ResultType.Fail;
                            return HxRes;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                            return HxRes;
                        // In sequential mode the tip is checked as still mounted right after each
                        // lift, so a lost tip stops the run at that point.
                        DosResult = _tipsComp.CheckTipMound(axisSet.tips[param.TipIds[curIndex] - 1], true, ref DosBool);
                        if (!DosResult || !DosBool)
                        {
                            HxRes.AlarmInfo = Language.NotHaveTip();
                            HxRes.Result = ResultType.Fail;
                            return HxRes;
                        }
                    }
                }

                // The last point's lift task has no later loop pass to wait for it, so it is
                // awaited here before all tips return to the drop height.
                if (multiIsNeedZDelayTime && task2 != null)
                {
                    task2.Wait();
                    if (task2.Result.Result != ResultType.Success)
                    {
                        return HxRes;
                    }
                }

                SetCurrentMoveTipNames(axisSet.tips, true);
                // Every tip of the arm returns to the drop height, not only the tips this run
                // used.
                DosResult = this._tipsComp.MoveAbsZ(axisSet.tips, Enumerable.Repeat(param.DropOffsetZ, axisSet.tips.Length).ToArray(), 100);
                if (!DosResult)
                {
                    HxRes.AlarmInfo = Language.MoveTipZFail();
                    return HxRes;
                }
                if (!CheckAndResponseInterruptSignal(HxRes, out HxRes))
                    return HxRes;

                // A final mounted check on the used tips catches a tip lost during the last lift,
                // which is most relevant in overlapped mode because those lifts skip the per-point
                // check.
                DosResult = _tipsComp.CheckTipMound(tipNames, true, ref DosBool, ref tipErrors);
                if (!DosResult || !DosBool)
                {
                    HxRes.AlarmInfo = Language.NotHaveTip() + ": " + string.Join(",", tipErrors);
                    return HxRes;
                }

                //任务成功返回信息
                HxRes.Result = ResultType.Success;
                return HxRes;
            }
            catch (Exception ex)
            {
                // Any exception, including ones thrown by a lift task and surfaced through Wait or
                // Result, becomes the alarm text, and the result stays Fail.
                HxRes.AlarmInfo = ex.ToString();
                return HxRes;
            }
            finally
            {
                // The token source is handed back to DeviceBase whether the run succeeded, failed
                // or threw.
                DeviceBase.ClearCancellationTokenSource(cts);
                try
                {
                    // Task.Dispose throws when the task has not completed, so the empty catch
                    // stops that from escaping the finally block and replacing the method's
                    // result.
                    if (task != null)
                        task.Dispose();
                }
                catch (Exception) { }
                // The final result is logged on every exit path, early returns included, because
                // it runs in the finally block.
                Logger.Debug("MultiChoice result: " + JsonConvert.SerializeObject(HxRes));
            }
        }
        #endregion
    }
}
