/*
 * Measures the distance from a distance sensor to a surface at a series of points and checks that
 * the readings are flat enough. DistanceMeasure first checks connection, initialization, homing
 * and emergency stop. It then clears the work area by raising the tips' Z, the Z axis and, when
 * needed, parking the gripper, while a background gripper task runs under a cancellation token.
 * Next it steps the X axis and the tips' Y over either caller-given points (mode 1) or a generated
 * grid, reading one distance per point into globalCultureDistanceMap. It fails when the spread of
 * the readings exceeds the sensor's tolerance, and the finally block always stops the background
 * task and logs the result.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
namespace DriverLib.Engine
{
    public partial class MachineX5:MachineBase
    {
        /// <summary>
        /// Keeps the JIT from inlining DistanceMeasure into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        #region 测高
        public override HxResult DistanceMeasure(UltrasonicMParam param)
        {
            // Called before any Lang text is read, including the default message set on the result
            // just below.
            SetLanguage();
            // The result starts as Fail, and every early return only adds AlarmInfo to it. Only
            // the line near the end of the try block switches it to Success.
            HxResult result = new HxResult()
            {
                Information = Lang.MachineRan_DistanceMeasureParamError,
                Result = ResultType.Fail
            };
            bool success = false;
            Task cTask = null;
            // The finally block cancels this token and then waits for the gripper task, on every
            // exit path.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            // Resets the shared interrupt command to None at the start of each run, before the
            // first interrupt check.
            currentInterruptCammand = InterruptCammand.None;
            string paramJson = JsonConvert.SerializeObject(param);
            LogHelper.info("DistanceMeasure:" + paramJson);
            // Replaces param with an instance rebuilt from the JSON that was just logged, so the
            // rest of the method works from what the log shows.
            param = JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                #region 参数检查
                if (!isInitialize)
                {
                    result.AlarmInfo = Lang.MachineBase_NotInit;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Lang.MachineBase_NeedHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Lang.MachineBase_EmgStop;
                    return result;
                }
                // The arm is fixed at 1. The check below also fails when ArmNum is 0, or when no
                // AxisSet exists for that arm.
                var armIndex = 1;
                var workAxesAllName = _axesComp.GetAxisSet(armIndex) as AxisSet;
                if (workAxesAllName is null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Lang.MachineX5_DistanceMeasureParamNull;
                    return result;
                }
                #endregion
                #region 轴组
                Point3D fromPoint = null;
                Point3D toPoint = null;
                string distanceMeasureAnthorName = DistanceMeasureSensor.PointAuthor;
                var distanceMeasure = _distaneMeasuresComp.GetAnchorByName(distanceMeasureAnthorName) as HXDistaneMeasure;
                if (distanceMeasure is null)
                {
                    result.AlarmInfo = Lang.MachineX5_DistanceMeasureParamNull;
                    return result;
                }
                fromPoint = new Point3D(param.ScanPointXStart, param.ScanPointYStart, 0f, 0f);
                // toPoint is the scan start shifted by the sensor offset, so that the sensor, not
                // the tool head, lands on the start. For example, a start X of 100 with OffsetX 20
                // gives an X axis target of 120.
                toPoint = new Point3D(param.ScanPointXStart + distanceMeasure.OffsetX, param.ScanPointYStart + distanceMeasure.OffsetY, 0f, 0f);
                List<AxisPos> axisPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(workAxesAllName.AxisX, toPoint.X));
                // Each range helper returns false and hands back the result it has filled in. The
                // method then returns that result without moving anything.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result))
                    return result;
                axisPosList.Clear();
                axisPosList.Add(new AxisPos(workAxesAllName.TipsY[0], toPoint.Y));
                if (!CheckTipPosIsInRange(axisPosList, result, out result))
                    return result;
                // Runs ThreadResetGripper in parallel with the moves below.
                cTask = Task.Factory.StartNew(() => ThreadResetGripper(tokenSource), tokenSource.Token);

                var stateMatched = false;
                float safeZ = 0f;
                var zTips = workAxesAllName.ZTipNames.Select(name => _tipsComp.GetTip(name)).ToList();
                // Any tip whose Z is above 0 counts as lowered. If at least one is lowered, every
                // tip Z is sent to 0 at speed 100.
                var loweredTips = zTips.FindAll(tip => tip.Position > safeZ);
                if (loweredTips.Count > 0)
                {
                    //吸嘴Z轴抬到抗碰位置
                    SetCurrentMoveTipNames(workAxesAllName.TipsZ, true);
                    success = _tipsComp.MoveAbsZ(workAxesAllName.TipsZ, Enumerable.Repeat(0f, workAxesAllName.TipsZ.Length).ToArray(), 100);
                    if (!success)
                    {
                        result.AlarmInfo = Lang.MachineBase_TipsZResetError;
                        return result;
                    }
                    // After each move, an interrupt check decides whether the run goes on or
                    // returns the result the check supplies.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                var gripperR = _grippersComp.Axes.Cast<HXAxis>().First(c => c.Name == workAxesAllName.GripperR);
                // zPos holds the gripper R position, which is compared with ParkPosR further down.
                var zPos = gripperR.Position;
                var stepZPos = _axesComp.Axes.Cast<HXAxis>().First(c => c.Name == workAxesAllName.AxisZ).Position;
                // The Z axis is reset only when it sits above 0.01. A zero or negative position is
                // left where it is.
                if (stepZPos > 0 && Math.Abs(stepZPos) > 0.01)
                {
                    //Z轴复位
                    SetCurrentMoveAxisNames(new[] { workAxesAllName.AxisZ }, true);
                    success = _axesComp.MoveAbs(workAxesAllName.AxisZ, 0f, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = Lang.MachineBase_TipsZResetError;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                var xPos = _axesComp.Axes.Cast<HXAxis>().First(c => c.Name == workAxesAllName.GripperAxisX).Position;
                var gripper = _grippersComp.GetGripper(workAxesAllName.Gripper) as HXGripper;
                // The gripper is handled only when the scan start X lies past the gripper's
                // SafePosX. Otherwise it is left where it is.
                if (param.ScanPointXStart > gripper.SafePosX)
                {
                    if (!isGriped)
                    {
                        success = _grippersComp.CheckObjectInHand(workAxesAllName.Gripper, false, ref stateMatched, true);
                        // The non-short-circuit & evaluates both flags, and both must be true
                        // before the gripper Z is raised.
                        if (success & stateMatched)
                        {
                            var gripperZ = _grippersComp.Axes.Cast<HXAxis>().First(c => c.Name == workAxesAllName.GripperZ);
                            if (Math.Abs(gripperZ.Position) > 0.1)
                            {
                                //Z轴复位
                                SetCurrentMoveAxisNamesOfGripper(new[] { workAxesAllName.GripperZ }, true);
                                success = _grippersComp.MoveAbsZ(workAxesAllName.Gripper, 0f, 100, 30f, 10);
                                if (!success)
                                {
                                    result.AlarmInfo = Lang.MachineX5_GripperZResetFailed;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                    // The gripper X is moved to ParkPosX only when it is more than 0.01 away from
                    // it.
                    if (Math.Abs(xPos - gripper.ParkPosX) > 0.01)
                    {
                        //移动X轴
                        SetCurrentMoveAxisNames(new[] { workAxesAllName.GripperAxisX }, true);
                        success = _axesComp.MoveAbs(workAxesAllName.GripperAxisX, gripper.ParkPosX, 100, true, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Lang.MachineX5_XAxisResetFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The same is done for rotation, with a wider 0.1 tolerance toward ParkPosR.
                    if (Math.Abs(zPos - gripper.ParkPosR) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { workAxesAllName.GripperR }, true);
                        success = _grippersComp.MoveAbsR(workAxesAllName.Gripper, gripper.ParkPosR, 100, 0f, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Lang.MachineX5_GripperRResetFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                #endregion
                #region 扫描边沿
                // Gives a spacing of 9 between each pair of adjacent tips, so 8 tips give 7
                // entries. With no tips the count is -1, Enumerable.Repeat throws, and the catch
                // block reports the exception.
                var tipSpacings = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count - 1).ToArray();
                // Mode 1 uses the caller's explicit points. Any other value builds a grid in the
                // else branch.
                if (param.UltrasonicMeasureMode == 1)//有板
                {
                    // The two arrays are paired by index into points, so their lengths must match.
                    if (param.RackChangeScanPoint.Length != param.ScanPointHeight.Length)
                    {
                        result.AlarmInfo = Lang.MachineBase_MeasurementPointError;
                        return result;
                    }
                    // Replaces any earlier readings stored for this ClassCode, so the statistics
                    // below cover only this run.
                    globalCultureDistanceMap[param.ClassCode] = new Dictionary<Point, float>();
                    List<Point> points = new List<Point>();
                    for (int i = 0; i < param.RackChangeScanPoint.Length; i++)
                    {
                        points.Add(new Point { X = param.RackChangeScanPoint[i], Y = param.ScanPointHeight[i] });
                    }
                    points.ForEach(p => LogHelper.info(p.ToString()));
                    // Point coordinates are offsets from the sensor-adjusted scan start, which
                    // equals toPoint.
                    float xref = fromPoint.X + distanceMeasure.OffsetX;
                    float yref = fromPoint.Y + distanceMeasure.OffsetY;
                    Task<HxResult> movYTask = null;
                    for (int i = 0; i < points.Count; i++)
                    {
                        float tipsPosY = _tipsComp.GetTip(workAxesAllName.TipsY[0]).Position;
                        // The tips' Y moves only when it is more than 0.01 off the target. For
                        // example, with yref 40 and a point Y of 10, a tip already at 50.005 is
                        // not moved.
                        if (Math.Abs(tipsPosY - (points[i].Y + yref)) > 0.01)
                        {
                            SetCurrentMoveTipNames(workAxesAllName.TipsY, true);
                            success = _tipsComp.MoveAbsY(points[i].Y + yref, tipSpacings, 100);
                            if (!success)
                            {
                                result.AlarmInfo = Lang.MachineX5_TipsYMoveFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        SetCurrentMoveAxisNames(new[] { workAxesAllName.AxisX }, true);
                        success = _axesComp.MoveAbs(workAxesAllName.AxisX, points[i].X + xref, 100, true, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Lang.MachineX5_XAxisMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        // On the first point, image capture starts on its own task and runs while
                        // the remaining points are measured. It is joined after the loop.
                        if (i == 0)
                        {
                            Func<HxResult> funcAchive = () =>
                            {
                                // Capture happens only when IsAchieveAllPic is 1. A failing
                                // AchieveMonitorPic result is passed on unchanged, and anything
                                // else yields Success.
                                if (param.IsAchieveAllPic == 1)
                                {
                                    HxResult bMeasureResult = AchieveMonitorPic(param.ClassCode);
                                    if (!(bMeasureResult.Result == ResultType.Success))
                                        return bMeasureResult;
                                }
                                return new HxResult { Result = ResultType.Success };
                            };
                            movYTask = new Task<HxResult>(funcAchive);
                            movYTask.Start();
                        }

                        // Clears the sensor's result before each reading at the new position.
                        distanceMeasure.Sensor.ResetResult();
                        float distance = 0f;
                        success = _distaneMeasuresComp.GetDistance(distanceMeasureAnthorName, ref distance, 5);
                        if (!success)
                        {
                            result.AlarmInfo = Lang.MachineX5_GetDistanceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        // A reading equal to MaxDistance is accepted. Only a larger one stops the
                        // run.
                        if (distance > distanceMeasure.MaxDistance)
                        {
                            result.AlarmInfo = Lang.MachineX5_DistanceOutOfRange;
                            return result;
                        }
                        // Readings are keyed by the relative point, not by the absolute axis
                        // position.
                        globalCultureDistanceMap[param.ClassCode][points[i]] = distance;
                    }
                    if (!(movYTask is null))
                    {
                        // The capture result is checked before the flatness test, and a capture
                        // failure is returned in place of the measurement result.
                        movYTask.Wait();
                        if (!(movYTask.Result.Result == ResultType.Success))
                        {
                            return movYTask.Result;
                        }
                    }
                    // If both input arrays are empty, no readings exist, Average throws, and the
                    // catch block turns the exception into AlarmInfo.
                    var tipsPosAve = globalCultureDistanceMap[param.ClassCode].Values.Average();
                    var tipsPosMin = globalCultureDistanceMap[param.ClassCode].Values.Min();
                    var tipsPosMax = globalCultureDistanceMap[param.ClassCode].Values.Max();
                    // Flatness is max minus min. For example, readings 10.2, 10.5 and 10.4 give a
                    // delta of 0.3, which fails against a tolerance of 0.2.
                    var tipsPosDelta = tipsPosMax - tipsPosMin;
                    LogHelper.info(string.Format(Lang.MachineRan_MeasurementSummary, JsonConvert.SerializeObject(globalCultureDistanceMap[param.ClassCode].Values), tipsPosAve, tipsPosMin, tipsPosMax, tipsPosDelta));
                    // Details are filled in before the tolerance test, so a failed result still
                    // carries every reading, here at one decimal.
                    result.Details = globalCultureDistanceMap[param.ClassCode].Values.Select<float, string>(k => k.ToString("0.0")).ToList();
                    // A delta exactly equal to the tolerance passes.
                    if (tipsPosDelta > distanceMeasure.Tolerance)
                    {
                        result.AlarmInfo = Lang.MachineRan_MeasurementError;
                        return result;
                    }
                }
                else
                {
                    //无板
                    var totalCount = param.MeasurementPointNum;
                    // These grid settings go to GetMeasurePoint together with the fixed 128 by 85
                    // scan area.
                    var rowCount = param.MeasurementRowNum;
                    var rowDis = param.MeasureRowDis;
                    var colCount = param.MeasureMentColNum;
                    var colDis = param.MeasureColDis;
                    var pointDeltaList = param.MeasurementPointDistance;

                    //扫描宽度
                    float xScanW = 128f;
                    //扫描高度
                    float yScanH = 85f;
                    globalCultureDistanceMap[param.ClassCode] = new Dictionary<Point, float>();
                    // Point and row counts are cast to int for GetMeasurePoint. A null or empty
                    // list fails with the measurement point error.
                    List<Point> points = GetMeasurePoint((int)totalCount, (int)rowCount, rowDis, colCount, colDis, pointDeltaList, xScanW, yScanH);
                    if (points == null || points.Count == 0)
                    {
                        result.AlarmInfo = Lang.MachineBase_MeasurementPointError;
                        return result;
                    }
                    points.ForEach(p => LogHelper.info(p.ToString()));
                    //扫描X初始位置
                    float xref = fromPoint.X - (IsReverseX ? -1f : 1f) * xScanW / 2f + distanceMeasure.OffsetX;
                    //扫描Y初始位置
                    float yref = fromPoint.Y - yScanH / 2f + distanceMeasure.OffsetY;
                    for (int i = 0; i < points.Count; i++)
                    {
                        float tipsPosY = _tipsComp.GetTip(workAxesAllName.TipsY[0]).Position;
                        // The comparison uses the same sign-flipped target as the move below, so
                        // an axis already in place is not moved.
                        if (Math.Abs(tipsPosY - ((IsReverseY ? -1f : 1f) * points[i].Y + yref)) > 0.01)
                        {
                            SetCurrentMoveTipNames(workAxesAllName.TipsY, true);
                            //移动吸嘴
                            success = _tipsComp.MoveAbsY((IsReverseY ? -1f : 1f) * points[i].Y + yref, tipSpacings, 100);
                            if (!success)
                            {
                                result.AlarmInfo = Lang.MachineX5_TipsYMoveFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        SetCurrentMoveAxisNames(new[] { workAxesAllName.AxisX }, true);
                        //移动X轴
                        success = _axesComp.MoveAbs(workAxesAllName.AxisX, (IsReverseX ? -1f : 1f) * points[i].X + xref, 100, true, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Lang.MachineX5_XAxisMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        distanceMeasure.Sensor.ResetResult();
                        float distance = 0f;
                        success = _distaneMeasuresComp.GetDistance(distanceMeasureAnthorName, ref distance, 5);
                        if (!success)
                        {
                            result.AlarmInfo = Lang.MachineX5_GetDistanceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        // The grid branch checks against MaxDistanceNoRack instead of MaxDistance.
                        // This branch starts no image capture task.
                        if (distance > distanceMeasure.MaxDistanceNoRack)
                        {
                            result.AlarmInfo = Lang.MachineX5_DistanceOutOfRange;
                            return result;
                        }
                        globalCultureDistanceMap[param.ClassCode][points[i]] = distance;
                    }
                    #region 根据偏移得到薄板的垂直度
                    var tipsPosAve = globalCultureDistanceMap[param.ClassCode].Values.Average();
                    var tipsPosMin = globalCultureDistanceMap[param.ClassCode].Values.Min();
                    var tipsPosMax = globalCultureDistanceMap[param.ClassCode].Values.Max();
                    var tipsPosDelta = tipsPosMax - tipsPosMin;
                    LogHelper.info(string.Format(Lang.MachineRan_MeasurementSummary, JsonConvert.SerializeObject(globalCultureDistanceMap[param.ClassCode].Values), tipsPosAve, tipsPosMin, tipsPosMax, tipsPosDelta));
                    // Unlike the mode 1 branch, Details here use the default float formatting.
                    result.Details = globalCultureDistanceMap[param.ClassCode].Values.Select<float, string>(k => k.ToString()).ToList();
                    if (tipsPosDelta > distanceMeasure.Tolerance)
                    {
                        result.AlarmInfo = Lang.MachineRan_MeasurementError;
                        return result;
                    }
                    #endregion
                }
                #endregion
                // Success is set only after every move, reading and tolerance check has passed.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception thrown in the try block is reported as its full text, and the
                // result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the gripper task on every exit, including early returns and exceptions.
                tokenSource.Cancel();
                try
                {
                    if (!(cTask is null))
                    {
                        // Waiting ensures the background task has ended before the method returns.
                        // Exceptions from the wait, such as a cancellation, are swallowed.
                        cTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // The final result is logged on every exit, after the background task has been
                // handled.
                LogHelper.info("DistanceMeasureResult:" + JsonConvert.SerializeObject(result));
            }
        }
        #endregion
    }
}
