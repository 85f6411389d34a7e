/*
 * Runs a distance-sensor survey for arm 1 and stores one reading per point in
 * globalCultureDistanceMap under param.Name. The caller gets Success only if every reading is
 * within a per-reading limit and the spread between them is small enough. The method first checks
 * machine state and the sensor, and range-checks the offset start point. It then starts a
 * background task and moves the tips and gripper clear. Next it visits each point, either from
 * explicit lists (BoardType 1) or from a grid built by GetMeasurePoint. At each point it moves,
 * waits, and reads the sensor. Every exit path, including exceptions, runs the finally block,
 * which stops the interrupt thread, waits for the background task and logs the result.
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
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult that starts as Fail; each early exit only fills AlarmInfo or
        /// replaces the result, and only the final step sets Success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult DistanceMeasure(UltrasonicMParam param)
        {
            // Resets the shared interrupt command to None at the start of each measurement.
            currentInterruptCammand = InterruptCammand.None;
            SetLanguage();
            HxResult result = new HxResult()
            {
                Result = ResultType.Fail,
                Information = Lang.DistanceMeasurement
            };
            bool ret = false;
            Task updateTipDynamicDistTask = null;
            CancellationTokenSource cancellationTokenSourceInterrupt = new CancellationTokenSource();
            // The parameters are logged as JSON, and the same JSON is read back below, so the rest
            // of the method works on a new object and not on the caller's instance.
            string paramJson = JsonConvert.SerializeObject(param);
            WriteLog(nameof(DistanceMeasure), paramJson);
            try
            {
                param = JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);

                // Guards run in order: connection, initialization, homing, then emergency stop;
                // the first one that fails decides the AlarmInfo.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = InitialInfo;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = HomeInfo;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = EmergInfo;
                    return result;
                }

                // Only arm 1 is used; a missing axis set or an arm index above ArmNum stops the
                // run before anything moves.
                uint iLeftRight = 1;
                var axisSet = _axesComp.GetAxisSet(iLeftRight);
                if (axisSet == null || iLeftRight > ArmNum)
                {
                    result.AlarmInfo = Lang.AxisSetNotExist;
                    return result;
                }

                Point3D pointMarkLeft = null;  //标记位置
                Point3D pointMarkRight = null;
                string distaneMeasureName = "DistanceMeasureShakeSensor";
                // The sensor is looked up under a fixed name, and the same name is passed to every
                // GetDistance call below.
                var distaneMeasure = _distaneMeasuresComp.GetHXDistaneMeasure(distaneMeasureName);
                if (distaneMeasure == null)
                {
                    result.AlarmInfo = Lang.NoDistanceMeasure;
                    return result;
                }
                pointMarkLeft = new Point3D(param.StartX, param.StartY, 0, 0);
                // The right mark is the start point shifted by the sensor's mounting offset, e.g.
                // StartX 100 with MeasurePosOffsetX 5 gives 105.
                pointMarkRight = new Point3D(param.StartX + distaneMeasure.MeasurePosOffsetX, param.StartY + distaneMeasure.MeasurePosOffsetY, 0, 0);
                List<AxisPos> axisPoss = new List<AxisPos>();
                // Only this offset start point is range-checked: its X against the axis set and
                // its Y against Axes[0]; the individual measuring points are not checked here.
                axisPoss.Add(new AxisPos(axisSet.Name, pointMarkRight.X));
                // The helper may replace result through its out argument, and on false that
                // replaced result is returned as is.
                if (!CheckAxisPosIsInRange(axisPoss, result, out result))
                    return result;
                axisPoss.Clear();
                axisPoss.Add(new AxisPos(axisSet.Axes[0], pointMarkRight.Y));
                if (!CheckTipPosIsInRange(axisPoss, result, out result))
                    return result;

                // The background task takes the interrupt token; finally terminates it through
                // TerminateInterruptThread and then waits for it.
                updateTipDynamicDistTask =
                    Task.Factory.StartNew(_updateTipDynamicDistTask, cancellationTokenSourceInterrupt.Token);


                //所有轴到移动到设置的位置
                bool objectInHand = false;
                float fTipMoveToStartHeight = 0;
                // If any tip reports HasInterbedInterferenceWithTip equal to 0, the TipsABC group
                // is raised to height 0 before the other axes move; only TipsABC is commanded,
                // even though the filter looks at TipsAll.
                var tipWithoutInterferences = axisSet.TipsAll.Select(name => _tipsComp.GetTip(name)).ToList().FindAll(tip => tip.HasInterbedInterferenceWithTip == 0);
                if (tipWithoutInterferences.Count() > 0)
                {
                    SetCurrentMoveTipNames(axisSet.TipsABC, true);
                    ret = _tipsComp.MoveAbsZ(axisSet.TipsABC, Enumerable.Repeat(fTipMoveToStartHeight, axisSet.TipsABC.Length).ToArray(), 100);
                    if (!ret)
                    {
                        result.AlarmInfo = Lang.TipBCMoveToXMMFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // First throws if no axis has the GripperLeft type; the catch below turns that
                // exception into a Fail result. The gripper position is read once here, before any
                // move, and reused at the platform check.
                var gripperLeft = _grippersComp.Axes.First(axis => axis.AxisType == EnumAxisType.GripperLeft);
                var axisLeftActPos = gripperLeft.ActualPosition;
                var tipLeftAxis = _axesComp.Axes.First(axis => axis.AxisType == EnumAxisType.TipLeft);
                var axisTipLeftActPos = tipLeftAxis.ActualPosition;
                // Only positions above 0.01 trigger the move to 0; zero and negative positions are
                // left as they are.
                if (axisTipLeftActPos > 0 && Math.Abs(axisTipLeftActPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { tipLeftAxis.Name }, true);
                    ret = _axesComp.AbsMove(tipLeftAxis.Name, 0, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = Lang.TipLeftCannotMoveToUp;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Re-read after the possible move to 0, so the safe-height comparison below uses
                // the current position.
                var tipLeftActPos = tipLeftAxis.ActualPosition;
                var gripper = _grippersComp.GetGripper(axisSet.Name);
                // The gripper is prepared only when StartX exceeds the gripper's Height value;
                // otherwise the survey starts straight away.
                if (param.StartX > (float)(gripper.Height))
                {
                    // When nothing is recorded as gripped but the sensor check finds an object,
                    // the gripper axis is opened back to 0 unless it is already within 0.1 of it.
                    if (!isGriped)
                    {
                        ret = _grippersComp.CheckObjectInHand(axisSet.Name, false, ref objectInHand, true);
                        if (ret && objectInHand)
                        {
                            var gripperGripper = _grippersComp.Axes.First(axis => axis.AxisType == EnumAxisType.Gripper);
                            if (Math.Abs(gripperGripper.ActualPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { gripperGripper.Name }, true);
                                ret = _grippersComp.AbsMove(axisSet.Name, 0, 100, 30, 10);
                                if (!ret)
                                {
                                    result.AlarmInfo = Lang.GripperGripMoveToInitialFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                    if (Math.Abs(tipLeftActPos - gripper.HeightTipGrippered) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { tipLeftAxis.Name }, true);
                        ret = _axesComp.AbsMove(tipLeftAxis.Name, gripper.HeightTipGrippered, 100, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Lang.TipLeftMoveToSafeHeigthFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                    }
                    // Compares the platform height with the left gripper position captured before
                    // the moves above.
                    if (Math.Abs(axisLeftActPos - gripper.HeightOfPlatform) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { gripper.gripAxis.Name }, true);
                        ret = _grippersComp.AbsMove(axisSet.Name, gripper.HeightOfPlatform, 100, 0, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Lang.GripperGripMoveToPlatform;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                // Builds one height of 9 for every tip except one, e.g. 4 tips give [9, 9, 9];
                // both point loops pass it to MoveAbsZ.
                float[] moveHeights = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count() - 1).ToArray();

                if (param.BoardType == 1)
                {

                    // Each X value in MeasuringGroups needs a matching Y in MeasuringYs at the
                    // same index.
                    if (param.MeasuringGroups.Length != param.MeasuringYs.Length)
                    {
                        result.AlarmInfo = Lang.NumberNotEqual;
                        return result;
                    }

                    // Replaces any earlier map for this name, so readings from a run that fails
                    // partway stay in the map until the next call.
                    globalCultureDistanceMap[param.Name] = new Dictionary<Point, float>();
                    List<Point> points = new List<Point>();
                    for (int i = 0; i < param.MeasuringGroups.Length; i++)
                    {
                        points.Add(new Point() { X = (float)param.MeasuringGroups[i], Y = (float)param.MeasuringYs[i] });
                    }
                    points.ForEach(p => p.X = p.X + 0.11772f);
                    // Here the centre is the start plus the sensor offset, the same as the right
                    // mark; e.g. start X 100, offset 5 and point X 10 give a target X of 115.
                    float centerMarkLeftX = (float)pointMarkLeft.X + distaneMeasure.MeasurePosOffsetX;
                    float centerMarkLeftY = (float)pointMarkLeft.Y + distaneMeasure.MeasurePosOffsetY;
                    Task<HxResult> measureOrthBeforTask = null;
                    for (int i = 0; i < points.Count; i++)
                    {
                        // The Y move is skipped when Axes[0] is already within 0.01 of the target.
                        var tipActPos = _tipsComp.GetTip(axisSet.Axes[0]).ActualPosition;
                        if (Math.Abs(tipActPos - (points[i].Y + centerMarkLeftY)) > 0.01)
                        {
                            SetCurrentMoveTipNames(axisSet.Axes, true);
                            ret = _tipsComp.MoveAbsZ(points[i].Y + centerMarkLeftY, moveHeights, 100);
                            if (!ret)
                            {
                                result.AlarmInfo = Lang.TipBCMoveToXMMFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        SetCurrentMoveAxisNames(new string[] { tipLeftAxis.Name }, true);
                        ret = _axesComp.AbsMove(tipLeftAxis.Name, points[i].X + centerMarkLeftX, 100, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Lang.TipLeftMoveToMarkPointFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The orthogonal pre-measurement task starts once, after the first X move,
                        // and runs alongside the rest of the loop; it is joined only after all
                        // points are read.
                        if(i == 0 )
                        {
                            measureOrthBeforTask = new Task<HxResult>(() => measureOrthBefor());
                            measureOrthBeforTask.Start();
                        }

                        // Waits the sensor's stabilization time after each move; the cast to int
                        // drops any fraction.
                        Thread.Sleep((int)distaneMeasure.SensorStabilizationTime);
                        float distance = 0;
                        ret = _distaneMeasuresComp.GetDistance(distaneMeasureName, ref distance, 5);
                        if (!ret)
                        {
                            result.AlarmInfo = Lang.MeasureDist_Fail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // One reading above AllowMaximumMeasureInterval fails the whole run at
                        // once; the readings already stored stay in the map.
                        if (distance > distaneMeasure.AllowMaximumMeasureInterval)
                        {
                            result.AlarmInfo = Lang.DiffBetweenTips;
                            return result;
                        }
                        // A later point that is equal as a dictionary key to an earlier one
                        // overwrites that point's reading.
                        globalCultureDistanceMap[param.Name][points[i]] = distance;
                    }

                    if (measureOrthBeforTask != null)
                    {
                        // A non-Success result from the background task replaces the method's own
                        // result, including its AlarmInfo.
                        measureOrthBeforTask.Wait();
                        if (!(measureOrthBeforTask.Result.Result == ResultType.Success))
                        {
                            result = measureOrthBeforTask.Result;
                            return result;
                        }
                    }

                    // Spread check example: readings 3.2, 3.5 and 3.3 give min 3.2, max 3.5 and
                    // absDiff 0.3. With no points at all, Average throws on the empty sequence and
                    // the catch returns Fail.
                    float average = globalCultureDistanceMap[param.Name].Values.Average();
                    float minMin = globalCultureDistanceMap[param.Name].Values.Min();
                    float maxMax = globalCultureDistanceMap[param.Name].Values.Max();
                    float absDiff = maxMax - minMin;
                    WriteLog(nameof(DistanceMeasure), string.Format(Lang.DistanceMeasurementValues, JsonConvert.SerializeObject(globalCultureDistanceMap[param.Name].Values), average, minMin, maxMax, absDiff));
                    // Details is filled before the spread check, so a DiffBetweenFixs failure
                    // still carries every reading.
                    result.Details = globalCultureDistanceMap[param.Name].Values.Select(d => d.ToString()).ToList();

                    if (absDiff > distaneMeasure.AllowMeasurementDifferenceMax)
                    {
                        result.AlarmInfo = Lang.DiffBetweenFixs;
                        return result;
                    }
                }
                else
                {
                    globalCultureDistanceMap[param.Name] = new Dictionary<Point, float>();
                    float width = 128.0f;
                    float height = 85f;
                    // MeasuringGroups[0] and [1] are truncated to int and passed with the area
                    // bounds and the fixed 128 by 85 size; fewer than two entries throw, and the
                    // catch returns Fail.
                    List<Point> points = GetMeasurePoint((int)param.MeasuringGroups[0], (int)param.MeasuringGroups[1], param.Y, param.X, param.Length, param.Width, width, height);
                    if (points == null || points.Count == 0)
                    {
                        result.AlarmInfo = Lang.NumberNotEqual;
                        return result;
                    }
                    // The grid origin is the start minus half the width, with the sign flipped by
                    // IsReverseX, plus the offset. For example, StartX 200 and offset 5 give 141
                    // normally and 269 when reversed. A point at X 10 then maps to 151 or 259.
                    float centerMarkLeftX = (float)pointMarkLeft.X - (IsReverseX ? -1 : 1) * width / 2f + distaneMeasure.MeasurePosOffsetX;
                    // Same for Y with half of 85: StartY 50 and no offset give 7.5, or 92.5 when
                    // IsReverseY is set.
                    float centerMarkLeftY = (float)pointMarkLeft.Y - (IsReverseY ? -1 : 1) * height / 2f + distaneMeasure.MeasurePosOffsetY;
                    for (int i = 0; i < points.Count; i++)
                    {
                        var tipActPos = _tipsComp.GetTip(axisSet.Axes[0]).ActualPosition;
                        // IsReverseY flips each point's Y, as it flips the half-height offset.
                        if (Math.Abs(tipActPos - ((IsReverseY ? -1 : 1) * points[i].Y + centerMarkLeftY)) > 0.01)
                        {
                            SetCurrentMoveTipNames(axisSet.Axes, true);
                            ret = _tipsComp.MoveAbsZ((IsReverseY ? -1 : 1) * points[i].Y + centerMarkLeftY, moveHeights, 100);
                            if (!ret)
                            {
                                result.AlarmInfo = Lang.TipBCMoveToXMMFail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        SetCurrentMoveAxisNames(new string[] { tipLeftAxis.Name }, true);
                        // X is mirrored by IsReverseX, just as Y is by IsReverseY above.
                        ret = _axesComp.AbsMove(tipLeftAxis.Name, (IsReverseX ? -1 : 1) * points[i].X + centerMarkLeftX, 100, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Lang.TipLeftMoveToMarkPointFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // This branch has no orthogonal pre-measurement; otherwise the settle,
                        // read, limit and store steps match the BoardType 1 loop.
                        Thread.Sleep((int)distaneMeasure.SensorStabilizationTime);
                        float distance = 0;
                        ret = _distaneMeasuresComp.GetDistance(distaneMeasureName, ref distance, 5);
                        if (!ret)
                        {
                            result.AlarmInfo = Lang.MeasureDist_Fail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        if (distance > distaneMeasure.AllowMaximumMeasureInterval)
                        {
                            result.AlarmInfo = Lang.DiffBetweenTips;
                            return result;
                        }
                        globalCultureDistanceMap[param.Name][points[i]] = distance;
                    }

                    // Same statistics and spread limit as the BoardType 1 branch, applied to the
                    // generated grid.
                    float average = globalCultureDistanceMap[param.Name].Values.Average();
                    float minMin = globalCultureDistanceMap[param.Name].Values.Min();
                    float maxMax = globalCultureDistanceMap[param.Name].Values.Max();
                    float absDiff = maxMax - minMin;
                    WriteLog(nameof(DistanceMeasure), string.Format(Lang.DistanceMeasurementValues, JsonConvert.SerializeObject(globalCultureDistanceMap[param.Name].Values), average, minMin, maxMax, absDiff));
                    result.Details = globalCultureDistanceMap[param.Name].Values.Select(d => d.ToString()).ToList();

                    if (absDiff > distaneMeasure.AllowMeasurementDifferenceMax)
                    {
                        result.AlarmInfo = Lang.DiffBetweenFixs;
                        return result;
                    }
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception inside the try, including LINQ First or index failures, ends as
                // Fail with the full exception text as AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path, so the interrupt thread is always stopped before the
                // method returns.
                TerminateInterruptThread(cancellationTokenSourceInterrupt);
                try
                {
                    // The task is null when the method returned before starting it. Any exception
                    // from Wait, such as the one thrown for a cancelled task, is ignored so that
                    // it cannot replace the result.
                    if (updateTipDynamicDistTask != null)
                    {
                        updateTipDynamicDistTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result, whether it is Success, an early Fail or an exception
                // result.
                WriteLog(nameof(DistanceMeasure), JsonConvert.SerializeObject(result));
            }
        }
    }
}
