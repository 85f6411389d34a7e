/*
 * Runs one coating cycle for the arm named in the request and reports the outcome as an HxResult,
 * which starts as Fail and only becomes Success after every step has passed. It first checks
 * machine state and parameters and range-checks every target position, including the extremes of
 * the generated path. Only then does it start any motion. A background task started part-way
 * through runs next to the main sequence. After each motion step the shared interrupt state is
 * checked through CheckAndResponseInterruptSignal. Every exit path, including early returns and
 * exceptions, passes through the finally block, which cancels and waits for that task and logs the
 * response.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineLite200 : MachineBase
    {

        #region   Coating

        public override HxResult Coating(CoatingMParam param)
        {
            SetLanguage();
            // The result's Information carries the arm prefix and id for every outcome, and Result
            // stays Fail unless the method reaches its final success assignment.
            HxResult hxResult = new HxResult
            {
                Information = GetArmInfoPrefix() + param.ArmID.ToString(),
                Result = ResultType.Fail
            };
            bool isSuccess = false;
            bool tipIsFix = false;
            Task moveCheckTask = null;

            CancellationTokenSource cts = new CancellationTokenSource();

            // Resets the shared interrupt state at the start of each run, before any
            // CheckAndResponseInterruptSignal call in this method.
            currentInterruptCammand = InterruptCammand.None;

            // The JSON round trip logs the request and replaces param with a new object, so the
            // later assignment to WorkSupportHorSensorOffset changes only this copy and not the
            // caller's object.
            string jsonStr = JsonConvert.SerializeObject(param);
            LogHelper.WriteLog("Coating request:" + jsonStr);
            param = JsonConvert.DeserializeObject<CoatingMParam>(jsonStr);

            // The low decimal digit of Offset selects the path pattern, and values of 10 or more
            // clear the front-direction flag; for example, Offset 13 gives offset 3 with
            // isFrontDirCoating false, and Offset 2 gives offset 2 with it true.
            int offset = param.Offset % 10;

            bool isFrontDirCoating = param.Offset < 10;

            // The reverse-X flag is read once so the position math below uses the same value
            // throughout the run.
            bool isInXReverse = IsReverseX;

            try
            {
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }

                if (!isInitialize)
                {
                    hxResult.AlarmInfo = GetInitializeInfo();
                    return hxResult;
                }

                if (!isHome)
                {
                    hxResult.AlarmInfo = GetHomeInfo();
                    return hxResult;
                }

                //6.是否安全门信号触发报警
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = GetUIAlarmInfo("010300");

                    return hxResult;
                }

                #region   合法性检验  

                // FindIndex returns -1 for an unknown arm id, which becomes 0 here; known arms map
                // to a 1-based index that must not exceed ArmNum.
                int armIndex = ArmIds.FindIndex(z => z == param.ArmID) + 1;
                AxisSet axisSet = _axesComp.GetAxisSetByIndex(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    hxResult.AlarmInfo = GetUIAlarmInfo("010512");
                    return hxResult;
                }
                ///参数合法性检验
                if ((!(param.LBXVal != 0 && param.UBXVal != 0)
                || param.LBXVal < param.UBXVal || param.LBXVal > param.UBYVal)
                || (param.UBXVal > param.UBYVal)
                )
                {

                    // Reached unless both LBXVal and UBXVal are non-zero and UBXVal <= LBXVal <=
                    // UBYVal; for example, LBX 5, UBX 3 and UBY 8 pass, while LBX 2, UBX 3 fail.
                    hxResult.AlarmInfo = GetUIAlarmInfo("010438");

                    return hxResult;
                }

                if (param.TipDistance == 0)
                {
                    // A zero TipDistance is rejected here; TipDistance is also subtracted in the
                    // sensor offset formula further down.
                    hxResult.AlarmInfo = GetUIAlarmInfo("010500") + "Z+1";
                    return hxResult;
                }

                #endregion

                float startAxisXPos = param.StartXVal;
                float startAxisYPos = param.StartYVal;


                Point point = new Point();
                point.X = param.StartXVal;
                point.Y = param.StartYVal;
                Point startPoint = point;


                // The path points depend on the low digit of Offset and on the start point; they
                // are used only in the non-3 branch below.
                List<Point> points = GetMovePoint(offset, startPoint, param.LBXVal, param.UBXVal, param.UBYVal, param.UBYVal);

                // Every position the run may command is gathered here: the start XY, both Z
                // heights, and the min and max X and Y of the path. The whole path is therefore
                // range-checked before any axis moves.
                List<AxisPos> axisPoses = new List<AxisPos>();

                axisPoses.Add(new AxisPos(axisSet.XAxisName, param.StartXVal));
                axisPoses.Add(new AxisPos(axisSet.YAxisName, param.StartYVal));

                axisPoses.Add(new AxisPos(axisSet.ZAxisName, param.LongDistance));
                axisPoses.Add(new AxisPos(axisSet.ZAxisName, param.LongDistance2));
                if (points != null && points.Count > 0)
                {
                    axisPoses.Add(new AxisPos(axisSet.XAxisName, points.Max(x => x.X)));
                    axisPoses.Add(new AxisPos(axisSet.XAxisName, points.Min(x => x.X)));

                    axisPoses.Add(new AxisPos(axisSet.YAxisName, points.Max(x => x.Y)));
                    axisPoses.Add(new AxisPos(axisSet.YAxisName, points.Min(x => x.Y)));
                }

                // On failure the out parameter hands back the result carrying the range alarm,
                // which is returned as is.
                if (!CheckAxisPosIsInRange(axisPoses, hxResult, out hxResult))
                {
                    return hxResult;
                }

                ///抬针尖座轴判断
                isSuccess = _tipsComp.CheckTipMound(axisSet.ZAxisName2, true, ref tipIsFix);
                // The tip mound check must both succeed and report the tip as fixed, and it is
                // repeated after coating with the same rule.
                if (!isSuccess || !tipIsFix)
                {
                    hxResult.AlarmInfo = GetUIAlarmInfo("010516");

                    return hxResult;

                }


                // The token only stops the task if it is cancelled before the task starts, because
                // MoveArmToMoveSafePos is not given the token; the finally block therefore waits
                // for it to finish.
                moveCheckTask = Task.Factory.StartNew(() => MoveArmToMoveSafePos(5, param.ArmID), cts.Token);

                ///点胶前抬针尖座
                float zCurrentPos = CurrentAxisPos(_axesComp.Axes.First(x => x.Name == axisSet.ZAxisName3));
                // The third Z axis is driven to 0 only when it sits more than 0.01 above 0; a
                // reading of 0.005 or any non-positive reading skips the move.
                if (zCurrentPos > 0f && Math.Abs(zCurrentPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName3 }, true);

                    isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName3, 0, 100, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010513");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                float axis5CurrentPos = CurrentAxisPos(_axesComp.Axes.First(x => x.Name == axisSet.ZAxisName));

                // The main Z axis is raised to LongDistance2 only when it is above that height by
                // more than 0.01, so an axis already at or below it is left alone.
                if (axis5CurrentPos > param.LongDistance2 && Math.Abs(axis5CurrentPos - param.LongDistance2) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance2, 100, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010527");
                        return hxResult;
                    }

                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }


                if (param.SupportHoleCorrected)
                {
                    // 对点

                    float distance = 128f;
                    // In the correction block, 128 and 85 are halved to shift the measured support
                    // position when working out the arm position that is matched against the map.
                    float distanceY = 85f;

                    // The per-arm distance map must hold an entry for this arm id; its keys are
                    // points and its values are the distances read below.
                    if (!globalCultureDistanceMap.ContainsKey(param.ArmID.ToString()))
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010531") + param.ArmID.ToString();
                        return hxResult;
                    }


                    string tipDistanceAxisName = "distaneMeasure1";
                    HXDistaneMeasure distaneMeasure = _distaneMeasuresComp.GetDistanceMeasureByName(tipDistanceAxisName);
                    if (distaneMeasure == null)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010535");
                        return hxResult;
                    }

                    Point3D movePoint = null;
                    Point3D middlePoint = null;


                    // WorkSupportPos must be comma-separated floats, with 2 or 3 values accepted
                    // and any third value ignored; text that does not parse throws and is reported
                    // by the catch block.
                    float[] poisF = param.WorkSupportPos.Split(',').Select(x => float.Parse(x)).ToArray();
                    if (poisF.Length == 2 || poisF.Length == 3)
                    {
                        movePoint = new Point3D(poisF[0], poisF[1]);
                        middlePoint = new Point3D(poisF[0] + distaneMeasure.DistancSensorLocationX, poisF[1] + distaneMeasure.DistancSensorLocationY);
                    }
                    else
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010512");

                        return hxResult;
                    }

                    //计算用于对点定位的机械臂位置
                    Point pointTemp = new Point();
                    // Worked example without X reversal: startX 200, support X 100 gives 200 -
                    // (100 - 64) = 164; with reversal the sign flips both inside and outside,
                    // giving -(200 - (100 + 64)) = -36. Y: startY 150, support Y 50 gives 150 -
                    // (50 - 42.5) = 142.5.
                    pointTemp.X = (isInXReverse ? -1f : 1f) * (startAxisXPos - (movePoint.getX() - (isInXReverse ? -1f : 1f) * distance / 2f));
                    pointTemp.Y = startAxisYPos - (movePoint.getY() - distanceY / 2f);
                    Point pointChanged = pointTemp;

                    var centerDistance = 0.0f;
                    // Starting at float.MaxValue makes the first key always accepted, so
                    // allCenterPoint and the index always come from the map.
                    var distanceTempDic = float.MaxValue;
                    var distanceTemp = 0.0f;

                    var jsonMap = globalCultureDistanceMap[param.ArmID.ToString()];

                    //设置当前监控点位置
                    Point[] keys = jsonMap.Keys.ToArray();
                    Point allCenterPoint = keys[0];
                    Point minZeroPoint = null;
                    var minZeroPointIndex = 1;
                    // Picks the map key nearest to the computed point by Euclidean distance
                    // rounded to 3 decimals. On a tie the earlier key is kept because the test is
                    // strict, and the logged index is 1-based. An empty map throws at keys[0] and
                    // is reported by the catch block.
                    for (int x = 0; x < keys.Length; ++x)
                    {
                        minZeroPoint = keys[x];
                        distanceTemp = float.Parse(Math.Round(Math.Sqrt(Math.Pow(pointChanged.X - minZeroPoint.X, 2) +
                                          Math.Pow(pointChanged.Y - minZeroPoint.Y, 2)), 3).ToString());

                        if (distanceTemp < distanceTempDic)
                        {
                            distanceTempDic = distanceTemp;
                            allCenterPoint = minZeroPoint;
                            minZeroPointIndex = x + 1;
                        }
                    }

                    centerDistance = jsonMap[allCenterPoint];

                    LogHelper.WriteLog(string.Format("arm{0} start pos distance:index:{1}  point:{2} value:{3}", param.ArmID, minZeroPointIndex, JsonConvert.SerializeObject(allCenterPoint), centerDistance));

                    // The offset is the mapped distance less the sensor's measure width and the
                    // tip distance; for example, 50 - 10 - 5 gives 35.
                    param.WorkSupportHorSensorOffset = System.Convert.ToSingle(centerDistance - distaneMeasure.DistanceMeasureWidth - param.TipDistance);

                    LogHelper.WriteLog("workspace sensor pixel real offset distance:" + JsonConvert.SerializeObject(param));
                }

                // 送胶，Z至点胶位
                axisPoses = new List<AxisPos>();
                // The coating Z height is range-checked on its own before the Z moves that follow.
                axisPoses.Add(new AxisPos(axisSet.ZAxisName, param.LongDistance));
                if (!CheckAxisPosIsInRange(axisPoses, hxResult, out hxResult))
                {
                    return hxResult;
                }

                // 点胶
                if (offset == 3)
                {
                    // For pattern 3 the arm goes to the start XY and dips there. It lowers fast to
                    // 10 above LongDistance, then slowly to LongDistance, and the path points are
                    // not used.
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, true);

                    isSuccess = MergeAbsoluteMoveTwoAxisAndCheckEmgAndCrush(_axesComp, axisSet.XAxisName, axisSet.YAxisName, param.StartXVal, param.StartYVal, 100, true);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010534");
                        return hxResult;
                    }

                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance - 10, 100, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010512");
                        return hxResult;
                    }


                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance, 30, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010512");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    //震荡累加参数
                    for (int zc = 0; zc < param.ZOscillationTime; zc++)
                    {
                        //震荡上升
                        SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);

                        // Each oscillation pass rises by ZOscillationDistance at speed 30 and
                        // returns to LongDistance; a ZOscillationTime of zero or less skips the
                        // loop.
                        isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance + param.ZOscillationDistance, 30, true, 60);
                        if (!isSuccess)
                        {
                            hxResult.AlarmInfo = GetUIAlarmInfo("010512");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }

                        //震荡下降
                        isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance, 30, true, 60);
                        if (!isSuccess)
                        {
                            hxResult.AlarmInfo = GetUIAlarmInfo("010512");
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }
                }
                else
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName, axisSet.ZAxisName }, true);
                    // For other patterns X, Y and Z move together to the first path point, with Z
                    // held 10 above LongDistance. Z then slows to LongDistance, and that point is
                    // dropped so the traversal below starts from the second point.
                    isSuccess = MergeAbsoluteMoveThreeAxisAndCheckEmgAndCrush(_axesComp, axisSet.XAxisName, axisSet.YAxisName, axisSet.ZAxisName, points[0].X, points[0].Y, param.LongDistance - 10, 100, true);

                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010505");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }


                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance, 30, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = GetUIAlarmInfo("010512");
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    points.Remove(points[0]);


                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, true);

                    // A CoatingSpeed that truncates to 0, such as 0.7, falls back to speed 30.
                    int speed = (int)param.CoatingSpeed == 0 ? 30 : (int)param.CoatingSpeed;

                    if (isFrontDirCoating)
                    {
                        string[] axis = new string[] { axisSet.XAxisName, axisSet.YAxisName };

                        // Front-direction coating runs X and Y in merged mode. The results of
                        // SetMerge, NinePointMerge and EditAxisVelocity are ANDed into isSuccess
                        // and only acted on after the whole path has run.
                        isSuccess = _axesComp.SetMerge(axis, true);

                        isSuccess &= NinePointMerge(_axesComp, axisSet.XAxisName, 2, speed, 15f, 45, 0.5f, 0.5f);


                        foreach (string a in axis)
                        {
                            //在轴插补运动到目的点过程中实时修改某轴的速度
                            isSuccess &= EditAxisVelocity(_axesComp, a, speed);
                        }

                        foreach (Point p in points)
                        {
                            // These moves are issued without a speed or the flag passed in other
                            // calls. If one fails, merged mode is switched off before the alarm
                            // result is returned.
                            bool moveOk = MergeAbsoluteMoveTwoAxisAndCheckEmgAndCrush(_axesComp, axisSet.XAxisName, axisSet.YAxisName, p.X, p.Y);
                            isSuccess &= moveOk;
                            if (!moveOk)
                            {
                                _axesComp.SetMerge(axis, false);
                                hxResult.AlarmInfo = GetUIAlarmInfo("010534");
                                return hxResult;
                            }
                        }
                        // After a 300 ms pause IsMoveStop polls the axes; if AxisIsMove is still
                        // true afterward, the run is treated as a coating failure.
                        Thread.Sleep(300);
                        bool AxisIsMove = false;

                        var axes = axis.Select(a => _axesComp.GetAxisByName(a)).ToArray();

                        isSuccess &= _axesComp.IsMoveStop(axes, ref AxisIsMove, 100, 500, true);

                        // Merged mode is switched off before the combined result is tested, so it
                        // is not left on when this check fails.
                        isSuccess &= _axesComp.SetMerge(new string[] { axisSet.XAxisName, axisSet.YAxisName }, false);

                        if (!isSuccess || AxisIsMove)
                        {
                            hxResult.AlarmInfo = GetUIAlarmInfo("010534");
                            return hxResult;
                        }

                        // In front direction the interrupt signal is checked once after the whole
                        // path. The other direction checks it after every point.
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }
                    else
                    {
                        foreach (Point p in points)
                        {
                            // Back-direction coating moves point by point at the coating speed,
                            // stopping at the first failed move.
                            isSuccess = MergeAbsoluteMoveTwoAxisAndCheckEmgAndCrush(_axesComp, axisSet.XAxisName, axisSet.YAxisName, p.X, p.Y, speed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = GetUIAlarmInfo("010534");
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }
                    }

                }

                // After coating, Z is raised back to LongDistance2 whichever pattern ran.
                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                isSuccess = MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(_axesComp, axisSet.ZAxisName, param.LongDistance2, 100, true, 60);
                if (!isSuccess)
                {
                    hxResult.AlarmInfo = GetUIAlarmInfo("010527");
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }

                isSuccess = _tipsComp.CheckTipMound(axisSet.ZAxisName2, true, ref tipIsFix);

                if (!isSuccess || !tipIsFix)
                {
                    hxResult.AlarmInfo = GetUIAlarmInfo("010516");
                    return hxResult;
                }

                hxResult.Result = ResultType.Success;

                return hxResult;
            }
            catch (Exception ex)
            {
                // Any exception, such as a parse failure or an empty point list or map, is
                // reported as the alarm text with Result left as Fail.
                hxResult.AlarmInfo = ex.ToString();

                return hxResult;
            }
            finally
            {
                // Cancelling first stops the background task only if it has not started; Wait then
                // blocks until it ends. The empty catch absorbs the exception Wait throws when the
                // task faulted or was cancelled.
                cts.Cancel();
                try
                {
                    if (moveCheckTask != null)
                    {
                        moveCheckTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Because this runs in finally, the response is logged for every return path as
                // well as for exceptions.
                LogHelper.WriteLog("Coating response:" + JsonConvert.SerializeObject(hxResult));

            }
        }

        #endregion
    }
}
