/*
 * Measures the distance from one arm's sensor to a bed or tray surface at a grid of points and
 * fails when the readings spread too far apart. DistanceMeasure checks the machine state, the axis
 * set and the start position, then lifts the tips and parks the arm and gripper axes. It then
 * visits each point, reads the sensor and stores the value in globalCultureDistanceMap under the
 * tray type. A background task runs InitAllGripper while the moves go on, and it is always
 * cancelled and waited on before the method returns.
 */
using DataRWDalDrive;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        #region Distance Measure

        /// <summary>
        /// Returns an HxResult that stays Fail with an AlarmInfo text on every early exit and
        /// becomes Success only when all points are measured within range and within MaxVar of each
        /// other. On success or on a spread failure, Details holds each reading as text. Any
        /// exception is caught and its text is returned as AlarmInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult DistanceMeasure(UltrasonicMParam param)
{
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = "Distance Measure",
                Result = ResultType.Fail
            };
            bool isOk = false;
            bool isWithGripperMove = true;
            Task gripperInitTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears any earlier interrupt request, so that the CheckAndResponseInterruptSignal
            // calls after each move in this run react only to new ones.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the input and then replaces param with a new instance built
            // from that JSON.
            string paramJson = JsonConvert.SerializeObject(param);
            Logger.SaveLog("-->" + paramJson);
            param = JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);

            try
            {
                // The guards run in a fixed order: connection, initialization, homing, then
                // emergency stop. The first one that fails sets the alarm text.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = NoIni;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = NoHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Stop;
                    return result;
                }
                // Only arm set 1 is used. The call fails if that set is missing or if 1 exceeds
                // ArmNum.
                int idx = 1;
                AxisSet axisSet = _axesComp[idx];
                if (axisSet == null || idx > ArmNum)
                {
                    result.AlarmInfo = "No Axis Set.";
                    return result;
                }
                Point3D bedMinPoint = null;
                Point3D bedMaxPoint = null;
                string name = "RRCenter";
                // Every move and reading in this method uses the sensor component named RRCenter.
                HXDistaneMeasure hxDistaneMeasure = (HXDistaneMeasure)_distaneMeasuresComp.GetComponent(name);
                if (hxDistaneMeasure == null)
                {
                    result.AlarmInfo = NoDistanceMeasureTab;
                    return result;
                }
                // The start point is param.PosX and PosY. The sensor's DistanceX and DistanceY
                // offsets are added to it to get where the arm and the first tip must be to bring
                // the sensor there.
                bedMinPoint = new Point3D(param.PosX, param.PosY, 0f, 0f);
                bedMaxPoint = new Point3D(param.PosX + hxDistaneMeasure.DistanceX, param.PosY + hxDistaneMeasure.DistanceY, 0f, 0f);
                List<AxisPos> axisPosInfo = new List<AxisPos>();
                axisPosInfo.Add(new AxisPos(axisSet.ArmName, bedMaxPoint.X));
                // Only the start point plus the sensor offset is range-checked here: the arm by
                // its X and the first tip by its Y.
                if (!CheckAxisPosIsInRange(axisPosInfo, result, out result))
                {
                    return result;
                }
                axisPosInfo.Clear();
                axisPosInfo.Add(new AxisPos(axisSet.TipsName[0], bedMaxPoint.Y));
                if (!CheckTipPosIsInRange(axisPosInfo, result, out result))
                {
                    return result;
                }
                // Gripper initialization starts in the background with the shared token, so it
                // overlaps the moves below. The finally block cancels it and waits for it.
                gripperInitTask = Task.Factory.StartNew(() => InitAllGripper(cts), cts.Token);
                bool objectInHand = false;
                List<HXAxis> setAxes = axisSet.Axis.Select((string p) => AxisDict[p]).ToList();
                // When any axis of the set carries a gripper, all Z tips are raised to 0 before
                // anything moves sideways.
                if (setAxes.FindAll((HXAxis p) => p.GripperID != 0).Count > 0)
                {
                    SetCurrentMoveTipNames(axisSet.TipsZName, isWithGripperMove);
                    isOk = _tipsComp.MoveAbsZ(axisSet.TipsZName, Enumerable.Repeat(0f, axisSet.TipsZName.Length).ToArray(), 100);
                    if (!isOk)
                    {
                        result.AlarmInfo = "Move Error.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                HXAxis gripperAxis = _grippersComp.Axes.First((HXAxis a) => a.ID == axisSet.Grippers[0]);
                float gripperStartPos = gripperAxis.CurrentPos;
                float firstAxisPos = _axesComp.Axes.First((HXAxis x) => x.ID == axisSet.Axis[0]).CurrentPos;
                // The first axis is sent to 0 only when it sits above 0 by more than 0.01. A
                // position of 0.005 or any negative value is left alone.
                if (firstAxisPos > 0f && Math.Abs(firstAxisPos - 0f) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Axis[0] }, isWithGripperMove);
                    isOk = _axesComp.MoveAbs(axisSet.Axis[0], 0f, 100, true, 60);
                    if (!isOk)
                    {
                        result.AlarmInfo = "Move Error.";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                float gripperXPos = _axesComp.Axes.First((HXAxis a) => a.ID == axisSet.Grippers[2]).CurrentPos;
                HXGripper gripper = _grippersComp.GetComponent(axisSet.Grippers[3]);
                // When the start X lies beyond MaxGripperCloseDistance, the gripper is cleared out
                // of the way first. It opens if it holds an object, then its X axis moves to XLen
                // and the gripper moves back to InitPos. Each step is skipped if the axis is
                // already within tolerance.
                if (param.PosX > gripper.MaxGripperCloseDistance)
                {
                    // The object check runs only when no grip is flagged. The gripper is moved to
                    // 0 only when an object is found and the W axis is more than 0.1 from 0.
                    if (!isGriped)
                    {
                        isOk = _grippersComp.CheckObjectInHand(axisSet.Grippers[3], false, ref objectInHand, true);
                        if (isOk && objectInHand)
                        {
                            HXAxis gripperW = _grippersComp.Axes.First((HXAxis a) => a.ID == axisSet.Grippers[1]);
                            if (Math.Abs(gripperW.CurrentPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.Grippers[1] }, isWithGripperMove);
                                isOk = _grippersComp.Move(axisSet.Grippers[3], 0f, 100, 30f, 10);
                                if (!isOk)
                                {
                                    result.AlarmInfo = "Gripper IniError.";
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }
                    if (Math.Abs(gripperXPos - gripper.XLen) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.Axis[1] }, isWithGripperMove);
                        isOk = _axesComp.MoveAbs(axisSet.Axis[1], gripper.XLen, 100, true, 60);
                        if (!isOk)
                        {
                            result.AlarmInfo = "Move Error.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    if (Math.Abs(gripperStartPos - gripper.InitPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.Grippers[0] }, isWithGripperMove);
                        isOk = _grippersComp.MoveAbs(axisSet.Grippers[3], gripper.InitPos, 100, 0f, 60);
                        if (!isOk)
                        {
                            result.AlarmInfo = "Gripper IniError.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                // Sets a 9 spacing between each neighbouring pair of tips. With 8 tips this gives
                // seven values of 9.
                float[] tipSeparations = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count - 1).ToArray();
                // A culture value of 1 takes the calibration points from the WidthRows and
                // LengthCouloms arrays. Any other value builds a plate grid through
                // GetMeasurePoint.
                if (param.culture == 1)
                {
                    // The two arrays are paired by index, so their lengths must match. If both are
                    // empty, no points are measured and the Average call below throws; the catch
                    // then returns the exception text.
                    if (param.WidthRows.Length != param.LengthCouloms.Length)
                    {
                        result.AlarmInfo = "Calibration Points Not Match Rows And Colouns.";
                        return result;
                    }
                    // Replaces this tray type's map, so readings left from an earlier run are
                    // discarded.
                    globalCultureDistanceMap[param.TrayType] = new Dictionary<Point, float>();
                    List<Point> culturePoints = new List<Point>();
                    for (int i = 0; i < param.WidthRows.Length; i++)
                    {
                        culturePoints.Add(new Point
                        {
                            X = param.WidthRows[i],
                            Y = param.LengthCouloms[i]
                        });
                    }
                    // Halves each coordinate. A width entry of 100 becomes an X offset of 50 from
                    // baseX.
                    culturePoints.ForEach(delegate (Point p)
                    {
                        p.X /= 2f;
                        p.Y /= 2f;
                    });
                    float baseX = bedMinPoint.X + hxDistaneMeasure.DistanceX;
                    float baseY = bedMinPoint.Y + hxDistaneMeasure.DistanceY;
                    Task<HxResult> task = null;
                    for (int j = 0; j < culturePoints.Count; j++)
                    {
                        float tipRowPos = _tipsComp.GetComponent(axisSet.TipsName[0]).CurrentPos;
                        // The tips move only when the first tip is more than 0.01 away from the
                        // target Y. Consecutive points in the same row then skip the tip move.
                        if (Math.Abs(tipRowPos - (culturePoints[j].Y + baseY)) > 0.01)
                        {
                            SetCurrentMoveTipNames(axisSet.TipsName, isWithGripperMove);
                            isOk = _tipsComp.MoveAbsZ(culturePoints[j].Y + baseY, tipSeparations, 100);
                            if (!isOk)
                            {
                                result.AlarmInfo = "Move Error.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.ArmName }, isWithGripperMove);
                        isOk = _axesComp.MoveAbs(axisSet.ArmName, culturePoints[j].X + baseX, 100, true, 60);
                        if (!isOk)
                        {
                            result.AlarmInfo = "Move Error.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // At the first point, the first gripper task is awaited and its exceptions
                        // are swallowed. A second InitAllGripper task is then started, and its
                        // result is checked after the loop.
                        if (j == 0)
                        {
                            try
                            {
                                gripperInitTask?.Wait();
                            }
                            catch (Exception)
                            {
                            }
                            task = new Task<HxResult>(() => InitAllGripper(cts));
                            task.Start();
                            gripperInitTask = task;
                        }
                        // Waits MeasureDelay after the move before reading the sensor.
                        Thread.Sleep(hxDistaneMeasure.MeasureDelay);
                        float measuredDistance = 0f;
                        isOk = _distaneMeasuresComp.GetDistance(name, ref measuredDistance, 5);
                        if (!isOk)
                        {
                            result.AlarmInfo = "Distance Measure Error.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // A reading above Range fails the whole run. Readings kept before it stay
                        // in the global map.
                        if (measuredDistance > hxDistaneMeasure.Range)
                        {
                            result.AlarmInfo = "Measure Result Out of Range.";
                            return result;
                        }
                        globalCultureDistanceMap[param.TrayType][culturePoints[j]] = measuredDistance;
                    }
                    // A gripper initialization that did not succeed replaces the result, even
                    // though all points were measured.
                    if (task != null)
                    {
                        task.Wait();
                        if (task.Result.Result != ResultType.Success)
                        {
                            return task.Result;
                        }
                    }
                    // Min, max and spread are computed over all stored readings. For example,
                    // readings 10.2, 10.5 and 10.3 give a spread of 0.3, which fails if MaxVar is
                    // below 0.3.
                    float averageDistance = globalCultureDistanceMap[param.TrayType].Values.Average();
                    float min = globalCultureDistanceMap[param.TrayType].Values.Min();
                    float max = globalCultureDistanceMap[param.TrayType].Values.Max();
                    float spread = max - min;
                    Logger.SaveLog(string.Format("1Set:{0};Cwl:{1};minCwl:{2};maxCwl:{3};Dcwl:{4}", JsonConvert.SerializeObject(globalCultureDistanceMap[param.TrayType].Values), averageDistance, min, max, spread));
                    // Details is filled before the spread check, so a variance failure still
                    // reports every reading.
                    result.Details = (from m in globalCultureDistanceMap[param.TrayType].Values
                                      select m.ToString()).ToList();
                    if (spread > hxDistaneMeasure.MaxVar)
                    {
                        result.AlarmInfo = "Measure Result Variance Out of Control.";
                        return result;
                    }
                }
                else
                {
                    // Fixed plate footprint of 128 by 85, used to center the grid on the start
                    // point.
                    float footprintX = 128f;
                    float footprintY = 85f;
                    globalCultureDistanceMap[param.TrayType] = new Dictionary<Point, float>();
                    List<Point> measurePoint = GetMeasurePoint((int)param.Rows, (int)param.Columns, param.RowSpace, param.ColumnSpace, param.RowMargin, param.ColumnMargin, footprintX, footprintY);
                    // GetMeasurePoint returning null or no points is reported as a row and column
                    // mismatch.
                    if (measurePoint == null || measurePoint.Count == 0)
                    {
                        result.AlarmInfo = "Calibration Points Not Match Rows And Colouns.";
                        return result;
                    }
                    // Negates both coordinates. The IsReverseX and IsReverseY signs below can flip
                    // them again.
                    measurePoint.ForEach(delegate (Point p)
                    {
                        p.X *= -1f;
                        p.Y *= -1f;
                    });
                    // The plate origin is the start point minus half the footprint, with the X
                    // sign set by IsReverseX, plus the sensor offset. Example: PosX 200, DistanceX
                    // 10, not reversed gives 200 - 64 + 10 = 146. A grid point at X 20 then
                    // becomes -20 and targets 126.
                    float baseX = bedMinPoint.X - ((!IsReverseX) ? 1 : (-1)) * footprintX / 2f + hxDistaneMeasure.DistanceX;
                    // The same for Y, which is never flipped here: PosY 100 with DistanceY 5 gives
                    // 100 - 42.5 + 5 = 62.5.
                    float baseY = bedMinPoint.Y - footprintY / 2f + hxDistaneMeasure.DistanceY;
                    for (int k = 0; k < measurePoint.Count; k++)
                    {
                        float tipRowPos = _tipsComp.GetComponent(axisSet.TipsName[0]).CurrentPos;
                        // The same reverse sign is applied in the tolerance test and in the move,
                        // so the skip decision matches the target actually sent.
                        if (Math.Abs(tipRowPos - ((IsReverseY ? (-1) : 1) * measurePoint[k].Y + baseY)) > 0.01)
                        {
                            SetCurrentMoveTipNames(axisSet.TipsName, isWithGripperMove);
                            isOk = _tipsComp.MoveAbsZ((IsReverseY ? (-1) : 1) * measurePoint[k].Y + baseY, tipSeparations, 100);
                            if (!isOk)
                            {
                                result.AlarmInfo = "Move Error.";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.ArmName }, isWithGripperMove);
                        isOk = _axesComp.MoveAbs(axisSet.ArmName, ((IsReverseX ? (-1) : 1) * measurePoint[k].X + baseX), 100, true, 60);
                        if (!isOk)
                        {
                            result.AlarmInfo = "Move Error.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // In this branch the gripper task is not awaited inside the loop; the
                        // finally block waits for it.
                        Thread.Sleep(hxDistaneMeasure.MeasureDelay);
                        float measuredDistance = 0f;
                        isOk = _distaneMeasuresComp.GetDistance(name, ref measuredDistance, 5);
                        if (!isOk)
                        {
                            result.AlarmInfo = "Distance Measure Error.";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // Plate readings are checked against PlateRange instead of the Range used
                        // in the calibration branch.
                        if (measuredDistance > hxDistaneMeasure.PlateRange)
                        {
                            result.AlarmInfo = "Measure Result Out of Range.";
                            return result;
                        }
                        globalCultureDistanceMap[param.TrayType][measurePoint[k]] = measuredDistance;
                    }
                    // The same statistics and MaxVar check as the calibration branch, applied to
                    // the grid readings.
                    float averageDistance = globalCultureDistanceMap[param.TrayType].Values.Average();
                    float min = globalCultureDistanceMap[param.TrayType].Values.Min();
                    float max = globalCultureDistanceMap[param.TrayType].Values.Max();
                    float spread = max - min;
                    Logger.SaveLog(string.Format("1Set:{0};Cwl:{1};minCwl:{2};maxCwl:{3};Dcwl:{4}", JsonConvert.SerializeObject(globalCultureDistanceMap[param.TrayType].Values), averageDistance, min, max, spread));
                    result.Details = (from m in globalCultureDistanceMap[param.TrayType].Values
                                      select m.ToString()).ToList();
                    if (spread > hxDistaneMeasure.MaxVar)
                    {
                        result.AlarmInfo = "Measure Result Variance Out of Control.";
                        return result;
                    }
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the gripper task and waits for it on every exit path, including early
                // returns and exceptions. Its own exceptions are ignored, so the final log line
                // always runs.
                cts.Cancel();
                try
                {
                    gripperInitTask?.Wait();
                }
                catch (Exception)
                {
                }
                Logger.SaveLog("<--" + JsonConvert.SerializeObject(result));
            }
        }
        #endregion
    }
}
