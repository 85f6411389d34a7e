/*
 * Runs one arm through a tip pickup on the tip box, with a UV lamp kept switched on by a
 * background task for as long as the method runs. It rejects the call unless the machine is
 * connected, initialised, homed and not emergency-stopped, and it checks the plate geometry and
 * every planned axis target against the axis ranges before anything moves. It then lowers Z onto
 * the tips, either at the given TipSafeHeigth or at one derived from a per-culture distance table.
 * Next it either shakes in place or sweeps X/Y through the plate points, lifts Z and confirms that
 * tips are present. Every failure returns the shared HxResult with AlarmInfo set, and the finally
 * block always stops the lamp task and logs the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;



using DriverLibrary;

using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// 喷涂
        /// </summary>

        public override HxResult Coating(CoatingMParam param)
        {
            // Serialising and then deserialising the parameter gives a separate copy. The later
            // rewrite of TipSafeHeigth in the scan branch therefore changes only this copy and not
            // the caller's object.
            string paramJsonStr = JsonConvert.SerializeObject(param);

            TraceLogInfo("---Coating:param.json:\n" + paramJsonStr);
            param = JsonConvert.DeserializeObject<CoatingMParam>(paramJsonStr);
            SetLanguage();
            // The result starts out as a failure, and only the final success path changes Result.
            // Each early return just fills in AlarmInfo on this object.
            HxResult retResult = new HxResult() { Information = Language.Resource("ArgsError") + param.Arm.ToString(), Result = ResultType.Fail };

            // The shared interrupt flag is cleared before any motion. A stop request left over
            // from an earlier command therefore does not abort this run at its first
            // CheckAndResponseInterruptSignal.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // This token ends the UV lamp loop. The finally block cancels it on every exit path,
            // including the early returns that happen before the lamp task exists.
            CancellationTokenSource cts = new CancellationTokenSource();
            Task uvLampTask = null;

            try
            {

                // The state checks run in a fixed order (connection, initialisation, home,
                // emergency stop), and only the first failing one is reported.
                if (!Connected)
                {
                    retResult.AlarmInfo = GetConnectInfo();
                    return retResult;
                }
                if (!isInitialize)
                {
                    retResult.AlarmInfo = Language.Resource("MachineIsNotInitialize");
                    return retResult;
                }
                if (!isHome)
                {
                    retResult.AlarmInfo = Language.Resource("MachineIsNotHome");
                    return retResult;
                }
                if (isEMGStop)
                {
                    retResult.AlarmInfo = Language.Resource("MachineIsEmgStop");
                    return retResult;
                }
                // Arm encodes two values: the last digit selects the arm, and a value below 10
                // turns on merged scanning in the multi-point branch. For example, Arm 3 gives p 3
                // with scanning, and Arm 13 gives p 3 without it.
                int p = (param.Arm % 10);
                bool isDoScan = param.Arm < 10;
                bool isReverseX = IsReverseX;
                // FindIndex returns -1 when p is not in ArmIds, which makes armIndex 0. Otherwise
                // armIndex is the 1-based position of p.
                int armIndex = ArmIds.FindIndex(item => item == p) + 1;
                AxisSet axis = _axesComp.GetAxisSet(armIndex);
                // The call is rejected when no axis set is found or when the index is beyond
                // ArmNum.
                if (axis == null || armIndex > ArmNum)
                {
                    retResult.AlarmInfo = Language.Resource("ArgsError");
                    return retResult;
                }

                // PlatePosX and HoleStepX must both be non-zero, with HoleStepX ≤ PlatePosX ≤
                // PlateWight. For example, PlatePosX 90, HoleStepX 9 and PlateWight 100 pass,
                // while PlatePosX 5 with HoleStepX 9 fails.
                if (!(param.PlatePosX != 0 && param.HoleStepX != 0 && param.PlatePosX >= param.HoleStepX &&
                    param.PlatePosX <= param.PlateWight) ||
                    param.HoleStepX > param.PlateWight)
                {
                    retResult.AlarmInfo = Language.Resource("ArgsError");
                    return retResult;
                }

                // ShakeSpeed is subtracted when the tip height is derived in the scan branch, and
                // zero is rejected here.
                if (param.ShakeSpeed == 0)
                {
                    retResult.AlarmInfo = Language.Resource("ArgsError") + nameof(param.ShakeSpeed);
                    return retResult;
                }

                float tipPlateFirstPosX = param.TipPlateFirstPosX;
                float tipPlateFirstPosY = param.TipPlateFirstPosY;

                // PlateWight is passed for both of the last two arguments. The points returned
                // drive the multi-point branch, where the first point is the descent position and
                // the remaining points are the X/Y sweep.
                List<Point> movepoint = GetMovePoint(p, new Point() { X = param.TipPlateFirstPosX, Y = param.TipPlateFirstPosY }, param.PlatePosX, param.HoleStepX,
                    param.PlateWight, param.PlateWight);
                List<AxisPos> axisposs = new List<AxisPos>() {
                    new AxisPos(axis.AxisNameX,param.TipPlateFirstPosX),
                    new AxisPos(axis.AxisNameY,param.TipPlateFirstPosY),
                    new AxisPos(axis.AxisNameZ,param.TipSafeHeigth),
                    new AxisPos(axis.AxisNameZ,param.TipBoxHeigth)
                };
                // Only the extreme X and Y of the planned points are added to the range check,
                // since every point lies within those bounds.
                if (movepoint != null && movepoint.Count() > 0)
                {
                    axisposs.Add(new AxisPos(axis.AxisNameX, movepoint.Max(p1 => p1.X)));
                    axisposs.Add(new AxisPos(axis.AxisNameX, movepoint.Min(p1 => p1.X)));
                    axisposs.Add(new AxisPos(axis.AxisNameY, movepoint.Max(p1 => p1.Y)));
                    axisposs.Add(new AxisPos(axis.AxisNameY, movepoint.Min(p1 => p1.Y)));
                }

                // The range check runs before any motion, so an out-of-range plan fails without
                // moving an axis.
                if (!CheckAxisPosIsInRange(axisposs, retResult, out retResult))
                {
                    return retResult;
                }

                bool result = false;
                bool ishastip = false;
                #region 取枪头动作

                #region 扫描枪头
                // Tips must already be detected before the pickup motion starts, and the same
                // check is repeated at the end.
                result = _tipsComp.CheckTipMound(axis.AxisNameX, true, ref ishastip);
                if (!result || !ishastip)
                {
                    retResult.AlarmInfo = Language.Resource("TipCanNotGetFilled");
                    return retResult;
                }
                #endregion

                #region 紫外灯照射
                // The lamp task is created with the cancellation token. If the token is cancelled
                // before the task starts, the task never runs its body.
                uvLampTask = Task.Factory.StartNew(() =>
             {
                 // First throws when there is no UVLamp board or no available lamp. That exception
                 // surfaces only at the Wait in finally, where it is swallowed, so the motion
                 // carries on without the lamp.
                 IOUVLamp uvLamp = _ioBoards.First(board => board.Type == "UVLamp").IOUVLamps.First(uv => uv.Available);
                 while (1 == 1)
                 {
                     uvLamp.Open(60, 60, 60, 0, 0, 60);
                     // Open is called again every 500 ms until cancellation. The cancellation
                     // check comes after each call, so at least one Open happens once the task
                     // body starts.
                     if (cts.IsCancellationRequested)
                     {
                         return;
                     }
                     Thread.Sleep(500);
                 }
             }, cts.Token);
                #endregion

                //XY平移车先转到座标上
                float precentX = _axesComp.Axes.First(item => item.AxisName == axis.AxisNameX).CurrentPrecent;
                // X is returned to 0 only when its current value is above 0.01. A reading of 0.005
                // or any negative value leaves X where it is.
                if (precentX > 0 && Math.Abs(precentX) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameX });
                    result = _axesComp.SetAxisToPoint(axis.AxisNameX, 0, 100);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }
                }


                float precentZ = _axesComp.Axes.First(item => item.AxisName == axis.AxisNameZ).CurrentPrecent;
                // Z is brought to TipBoxHeigth only when it sits more than 0.01 above it.
                // Positions at or below TipBoxHeigth are left unchanged.
                if (precentZ > param.TipBoxHeigth && Math.Abs(precentZ - param.TipBoxHeigth) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameZ });
                    result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipBoxHeigth, 100);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }
                }
                #region 如果是异常枪头盒，需要扫描枪头盒,并根据具体的厂家查表
                if (param.IsScanTip)
                {
                    float diffX = 128;//单个枪支的透传IO的检测灯片左右距离
                    float diffY = 85;//单个枪支透传IO的检测等片上下距离
                    if (!globalCultureDistanceMap.ContainsKey(param.Culture))
                    {
                        retResult.AlarmInfo = Language.Resource("NotFoundCulture") + param.Culture;
                        return retResult;
                    }
                    const string testDistanceMeasure = "XZDT_CLXP";
                    // The distance sensor is looked up by a fixed key, and a missing sensor ends
                    // the call.
                    DriverLibrary.HXDistaneMeasure distanceMeasure = _distaneMeasuresComp[testDistanceMeasure];
                    if (distanceMeasure == null)
                    {
                        retResult.AlarmInfo = $"Not found DistanceMeasure :(testDistanceMeasure)";
                        return retResult;
                    }
                    Point3D left = null, right = null;
                    // The physical first position is a comma-separated string of floats. A value
                    // that does not parse throws, and the outer catch turns that into a failed
                    // result. Two or three values are accepted, and a third value is ignored.
                    float[] scanTipBoxFirstPosPhyArr = param.ScanTipBoxFirstPosPhy.Split(',').Select(float.Parse).ToArray();
                    if (scanTipBoxFirstPosPhyArr.Length == 2 || scanTipBoxFirstPosPhyArr.Length == 3)
                    {
                        left = new Point3D(scanTipBoxFirstPosPhyArr[0], scanTipBoxFirstPosPhyArr[1], 0);
                        right = new Point3D(scanTipBoxFirstPosPhyArr[0] + distanceMeasure.Range, scanTipBoxFirstPosPhyArr[1] + distanceMeasure.SafeRange, 0);
                    }
                    else
                    {
                        retResult.AlarmInfo = Language.Resource("ArgsError");
                        return retResult;
                    }



                    Point firstPointPhy = new Point();
                    // The plate's first X is converted into the culture table's frame, relative to
                    // the sensor's left edge shifted by half of diffX. For example, tip X 200 and
                    // left X 150 give 200 − (150 − 64) = 114, and the same inputs with reversed X
                    // give −(200 − 214) = 14.
                    firstPointPhy.X = ((isReverseX ? -1 : 1) * (tipPlateFirstPosX - (left.X - (isReverseX ? -1 : 1) * diffX / 2)));
                    // Y uses the same shift with half of diffY but no reversal. For example, tip Y
                    // 100 and left Y 80 give 100 − (80 − 42.5) = 62.5.
                    firstPointPhy.Y = (tipPlateFirstPosY - (left.Y - diffY / 2));

                    Point target = firstPointPhy;
                    float offset = 0;
                    float minDistance = float.MaxValue;
                    float distance = 0;
                    // Each culture table entry is searched for the key point nearest the computed
                    // position. On a tie the earlier point is kept, and nearestNo is the 1-based
                    // position used only for the log. An empty table throws at points[0].
                    Point[] points = globalCultureDistanceMap[param.Culture].Keys.ToArray();
                    Point nearestPoint = points[0];
                    Point current = null;
                    int nearestNo = 1;
                    for (int i = 0; i < points.Length; i++)
                    {
                        current = points[i];
                        // The Euclidean distance is rounded to three decimals before comparing.
                        // Distances that differ only beyond that precision count as ties, and the
                        // earlier point wins.
                        distance = float.Parse(Math.Round(Math.Sqrt(Math.Pow(target.X - current.X, 2) + Math.Pow(target.Y - current.Y, 2)), 3).ToString());
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearestPoint = current;
                            nearestNo = i + 1;
                        }
                    }
                    offset = globalCultureDistanceMap[param.Culture][nearestPoint];
                    TraceLogInfo(string.Format(Language.Resource("FindIndex"), param.Culture, nearestNo, JsonConvert.SerializeObject(nearestPoint), offset));


                    // The derived height replaces TipSafeHeigth on the copied parameter. For
                    // example, offset 120, OriginOffset 5 and ShakeSpeed 2 give 113.
                    param.TipSafeHeigth = offset - distanceMeasure.OriginOffset - param.ShakeSpeed;
                    TraceLogInfo(Language.Resource("TipHeigth") + JsonConvert.SerializeObject(param));
                }
                #endregion



                // Z is range-checked again because TipSafeHeigth may have been recomputed after
                // the first check.
                axisposs = new List<AxisPos>() {
                new AxisPos(axis.AxisNameZ,param.TipSafeHeigth)
            };
                if (!CheckAxisPosIsInRange(axisposs, retResult, out retResult))
                {
                    return retResult;
                }
                // For arm 3, X/Y go to the tip plate's first position and the arm shakes in place.
                // Other arms descend at the first planned point and then sweep through the rest.
                if (p == 3)//双枪
                {
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameX, axis.AxisNameY });
                    result = _axesComp.SetAxisToMulti(axis.AxisNameX, axis.AxisNameY, param.TipPlateFirstPosX, param.TipPlateFirstPosY, 100);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToMultiFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }


                    //z轴向下到安全高度
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameZ });
                    // The descent is split in two: a fast move at speed 100 to 10 below
                    // TipSafeHeigth, then the last 10 at speed 30.
                    result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipSafeHeigth - 10, 100);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }

                    //z轴向下走最后10mm
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameZ });
                    result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipSafeHeigth, 30);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }

                    //Z轴振动台摆动GetTipTimes次，将枪头震实
                    for (int i = 0; i < param.GetTipShakeTimes; i++)
                    {
                        // Each round trips Z up by ShakeDistance and back to TipSafeHeigth. A
                        // GetTipShakeTimes of zero or less skips shaking.
                        SetCurrentMoveAxisNames(new string[] { axis.AxisNameZ });
                        result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipSafeHeigth + param.ShakeDistance, 30);
                        if (!result)
                        {
                            retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                            return retResult;
                        }
                        if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                        {
                            return retResult;
                        }

                        result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipSafeHeigth, 30);
                        if (!result)
                        {
                            retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                            return retResult;
                        }
                        if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                        {
                            return retResult;
                        }
                    }
                }
                else
                {
                    //Z轴轴下降到安全高度
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameX, axis.AxisNameY, axis.AxisNameZ });
                    // X, Y and Z move together to the first planned point, with Z 10 short of
                    // TipSafeHeigth. An empty or null point list throws here, and the catch turns
                    // that into a failure.
                    result = _axesComp.SetAxisToMulti(axis.AxisNameX, axis.AxisNameY, axis.AxisNameZ, movepoint[0].X, movepoint[0].Y, param.TipSafeHeigth - 10, 100);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToMultiFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }

                    //Z轴轴下降到安全高度
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameZ });
                    result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipSafeHeigth, 30);
                    if (!result)
                    {
                        retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                    {
                        return retResult;
                    }
                    // The first point has now been visited, so only the remaining points are swept
                    // below.
                    movepoint.Remove(movepoint[0]);


                    //3.XY平移车移动到枪头盒孔位
                    SetCurrentMoveAxisNames(new string[] { axis.AxisNameX, axis.AxisNameY });
                    // A RunSpeed of 0 falls back to 30, and other values are truncated to int.
                    int speed = param.RunSpeed == 0 ? 30 : (int)param.RunSpeed;
                    if (isDoScan)
                    {
                        //同步工作起来，扫描枪头盒
                        string[] scanAxisNames = new string[] { axis.AxisNameX, axis.AxisNameY };
                        // In scan mode, X and Y are merged and given a velocity. The points are
                        // then issued without a per-call speed, and a failed point unmerges the
                        // axes before returning.
                        result = _axesComp.SetMerge(scanAxisNames, true);
                        result &= _axesComp.SetAxisScanMoveToMOdel(axis.AxisNameX, 2, speed, 15, 45, 0.5f, 0.5f);

                        foreach (var str in scanAxisNames)
                            result &= _axesComp.SetMotionVel(str, speed);
                        foreach (var p1 in movepoint)
                        {
                            result = _axesComp.SetAxisToMulti(axis.AxisNameX, axis.AxisNameY, p1.X, p1.Y);
                            if (!result)
                            {
                                retResult.AlarmInfo = Language.Resource("SetAxisToMultiFail");
                                _axesComp.SetMerge(scanAxisNames, false);
                                return retResult;
                            }
                        }
                        // After 300 ms the merged axes are polled and unmerged. If the poll
                        // reports them already stopped, the check below treats that as a failure,
                        // just like a false result.
                        Thread.Sleep(300);
                        bool isAxisStop = false;
                        HXAxis[] axisItems = scanAxisNames.Select(item => GetAxis(item)).ToArray();
                        result &= _axesComp.IsMoveStop(axisItems, ref isAxisStop);
                        result &= _axesComp.SetMerge(new string[] { axis.AxisNameX, axis.AxisNameY }, false);
                        if (!result || (result && isAxisStop))
                        {
                            retResult.AlarmInfo = Language.Resource("SetAxisToMultiFail");
                            return retResult;
                        }
                        // In scan mode the interrupt signal is checked once after the whole sweep.
                        // The non-scan path below checks it after every point.
                        if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                        {
                            return retResult;
                        }
                    }
                    else
                    {
                        foreach (var p1 in movepoint)
                        {
                            result = _axesComp.SetAxisToMulti(axis.AxisNameX, axis.AxisNameY, p1.X, p1.Y, speed);
                            if (!result)
                            {
                                retResult.AlarmInfo = Language.Resource("SetAxisToMultiFail");
                                return retResult;
                            }
                            if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                            {
                                return retResult;
                            }
                        }
                    }

                }

                SetCurrentMoveAxisNames(new string[] { axis.AxisNameZ });
                // Z rises back to TipBoxHeigth at speed 100 before tip presence is confirmed
                // again.
                result = _axesComp.SetAxisToPoint(axis.AxisNameZ, param.TipBoxHeigth, 100);
                if (!result)
                {
                    retResult.AlarmInfo = Language.Resource("SetAxisToPointFail");
                    return retResult;
                }
                if (!CheckAndResponseInterruptSignal(retResult, out retResult))
                {
                    return retResult;
                }
                result = _tipsComp.CheckTipMound(axis.AxisNameX, true, ref ishastip);
                if (!result || !ishastip)
                {
                    retResult.AlarmInfo = Language.Resource("TipCanNotGetFilled");
                    return retResult;
                }

                #endregion
                retResult.Result = ResultType.Success;
                return retResult;
            }
            catch (Exception ex)
            {
                // Any exception, including parse errors and empty-list access, is reported as its
                // full text, and Result stays Fail.
                retResult.AlarmInfo = ex.ToString();
                return retResult;
            }
            finally
            {
                // The lamp is always stopped on exit. Exceptions from the lamp task, such as a
                // missing lamp, are ignored so they cannot replace the result.
                cts.Cancel();
                try
                {
                    if (uvLampTask != null)
                    {
                        uvLampTask.Wait();
                    }
                }
                catch (Exception) { }
                // This logs the final result, success or failure, after the lamp task has ended.
                TraceLogInfo(Language.Resource("CoatingEnd") + JsonConvert.SerializeObject(retResult));
            }

        }

    }
}
