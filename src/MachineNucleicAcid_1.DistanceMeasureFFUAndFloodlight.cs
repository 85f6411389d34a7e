/*
 * Moves the machine's first arm so a distance sensor can be read at a set of plate positions, and
 * switches two digital outputs on the axes component. DistanceMeasure checks the machine state,
 * resolves arm 1 and the sensor, and parks the first and second move axes at zero. It then visits
 * either explicit sample points (mode 1) or a computed grid, reading the sensor at each point. The
 * readings are accepted only when each one is under the sensor's limit and their max−min spread is
 * within tolerance; they are then stored in globalCultureDistanceMap under the culture id. FFU and
 * Floodlight each drive one named output: off for status 0 and on otherwise. All three methods
 * build an HxResult that starts as Fail, log the request and the final result, and turn any
 * exception into AlarmInfo.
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
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Returns Fail with an AlarmInfo at the first failed check, move, read, interrupt or
        /// tolerance test. Only a run that visits every point and passes the spread check returns
        /// Success and updates the stored map.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult DistanceMeasure(UltrasonicMParam param)
        {
            SetLanguage();
            // The same JSON text is written to the log and deserialized into measureParam, so
            // every later parameter read uses measureParam rather than the caller's param object.
            string paramJson = (string)ToJson(param);
            WriteLog(ConcatText(LoadString(1284), paramJson));
            UltrasonicMParam measureParam = Newtonsoft.Json.JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);
            // Resets the interrupt command held statically on MachineBase before any motion, so
            // the interrupt checks made after each step start from None.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Task cancelTask = null;
            /* 任务取消结果集 */
            HxResult result = new HxResult { Information = (string)DistanceMeasureInfoText(), Result = ResultType.Fail };
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            /* 找正扫描曲线是否往X轴反方向走 */
            bool reverseX = IsReverseX;

            try
            {
                bool success;
                // The checks run in order: connection, initialization, homing, then emergency
                // stop. Only the first failing one is reported.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo(); return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = (string)NotInitializedText(); return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = (string)NotHomedText(); return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = (string)EmergencyStopText(); return result;
                }

                // The arm index is fixed at 1, so the check against ArmNum fails only when the
                // machine reports no arms.
                int nIndex = 1;
                AxisSet axisSet = GetAxisSet(_axesComp, nIndex);
                if (axisSet == null || nIndex > ArmNum)
                {
                    result.AlarmInfo = (string)ArmNotFoundText(); return result;
                }

                Point3D startPoint = null;
                Point3D targetPoint = null;
                string sensorName = (string)LoadString(808);
                // The sensor is looked up by a name loaded from the string table. A missing sensor
                // ends the call before any axis moves.
                HXDistaneMeasure distanceMeasure = (HXDistaneMeasure)GetDistanceMeasure(_distaneMeasuresComp, sensorName);
                if (distanceMeasure == null)
                {
                    result.AlarmInfo = (string)DistanceMeasureNotFoundText(); return result;
                }

                // startPoint is the requested X,Y; targetPoint adds the sensor's offset from the
                // arm. For example, X=100, Y=50 with offset (10,−5) gives a target of (110,45).
                startPoint = new Point3D((float)GetParamX(measureParam), (float)GetParamY(measureParam), 0f, 0f);
                targetPoint = new Point3D((float)GetParamX(measureParam) + GetOffsetX(distanceMeasure), (float)GetParamY(measureParam) + GetOffsetY(distanceMeasure), 0f, 0f);

                List<AxisPos> axisPosList = new List<AxisPos> {
            new AxisPos((string)GetAxisXName(axisSet),GetPoint3DX(targetPoint)),
            new AxisPos((string)GetAxisYName(axisSet),GetPoint3DY(targetPoint))
        };

                // Only this single target position is range-checked. The out argument replaces
                // result with whatever CheckAxisPosIsInRange produced.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result))
                {
                    return result;
                }


                /* 调用cancel，则停止该设备的全部运动 */
                cancelTask = Task.Factory.StartNew(
                    new Action(() => cancelSource.Token.Register(() =>
                    {
                        // If the token is cancelled, this registered callback aborts all axes
                        // without waiting. An exception from the abort is logged and swallowed so
                        // it does not escape the cancellation callback.
                        try
                        {
                            AbortAxesNoWait();
                        }
                        catch (Exception ex)
                        {
                            WriteLog(ConcatText(AbortFailText(), ex.ToString()));
                        }
                    })),
                    cancelSource.Token
                );

                /* 先运动x轴 */
                float firstAxisPos = GetAxisPosition(_axesComp.Axes.First(td => td.AxisName == (string)GetAxisXName(axisSet)));
                // The position is read from the X axis, and the first move axis is sent to 0 only
                // when that reading is above 0.01. For example, 25.0 triggers a move, while 0.005
                // or any negative value leaves the axis where it is.
                if (firstAxisPos > 0f && AbsValue(firstAxisPos) > 1.0E-2)
                {
                    SetCurrentMoveAxisNames(new string[] { (string)GetFirstMoveAxisName(axisSet) }, true);
                    success = MoveAxisAbsolute(_axesComp, GetFirstMoveAxisName(axisSet), 0.0f, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = (string)FirstAxisMoveFailText();
                        return result;
                    }
                    // An interrupt check follows each motion. When it returns false, the result it
                    // produced through out is returned at once.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                /* 再运动y轴 */
                float secondAxisPos = GetAxisPosition(_axesComp.Axes.First(td => td.AxisName == (string)GetSecondMoveAxisName(axisSet)));
                // Same rule for the second move axis: it is parked at 0 only when its current
                // position is above 0.01.
                if (secondAxisPos > 0f && AbsValue(secondAxisPos) > 1.0E-2)
                {
                    SetCurrentMoveAxisNames(new string[] { (string)GetSecondMoveAxisName(axisSet) }, true);
                    success = MoveAxisAbsolute(_axesComp, GetSecondMoveAxisName(axisSet), 0.0f, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = (string)SecondAxisMoveFailText();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Mode 1 uses the caller's explicit sample lists. Any other mode value builds a
                // grid with GetMeasurePoint.
                if (GetMeasureMode(measureParam) == 1)
                {
                    /* 判断采样点X与Y的数量是否一致 */
                    if (!(((float[])GetSampleXs(measureParam)).Length == ((float[])GetSampleYs(measureParam)).Length))
                    {
                        result.AlarmInfo = (string)SamplePointErrorText();
                        return result;
                    }

                    // The readings are collected in a new map, which replaces any earlier map for the
                    // same culture id only after every read and the tolerance check have passed.
                    Dictionary<Point, float> measuredMap = new Dictionary<Point, float>();

                    // X and Y values are paired by index. For example, Xs {0,10} and Ys {0,5} give
                    // the points (0,0) and (10,5).
                    List<Point> samplePoints = new List<Point>();

                    for (int i = 0; i < ((float[])GetSampleXs(measureParam)).Length; i++)
                    {
                        samplePoints.Add(new Point { x = ((float[])GetSampleXs(measureParam))[i], y = ((float[])GetSampleYs(measureParam))[i] });
                    }
                    samplePoints.ForEach(p => WriteLog(ToJson(p)));


                    // The base equals the target point (start plus sensor offset), and the sample
                    // coordinates are added to it directly, without the reverseX sign used in grid
                    // mode. With a target of (110,45), the sample (10,5) moves the arm to
                    // (120,50).
                    float baseX = (float)GetPoint3DX(startPoint) + GetOffsetX(distanceMeasure);
                    float baseY = (float)GetPoint3DY(startPoint) + GetOffsetY(distanceMeasure);

                    SetCurrentMoveAxisNames(new string[0] { }, true);

                    for (int i = 0; i < CountOf(samplePoints); i++)
                    {
                        SetCurrentMoveAxisNames(new string[2] { (string)GetAxisXName(axisSet), (string)GetAxisYName(axisSet) }, false);

                        success = MoveAxesAbsolute(_axesComp, GetAxisXName(axisSet), GetAxisYName(axisSet), GetPointX(samplePoints[i]) + (float)baseX, GetPointY(samplePoints[i]) + (float)baseY, 100, true);
                        if (!success)
                        {
                            result.AlarmInfo = (string)MoveFailText();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        // On the Choice_SH model, each point also starts an
                        // EmergencyPositionDedection task. Its HxResult is not examined here.
                        if (Model == ModelType.Choice_SH)
                        {
                            Task<HxResult> emergencyTask = new Task<HxResult>(() => EmergencyPositionDedection());
                            StartTask(emergencyTask);
                        }

                        WaitFor(GetMeasureDelay(distanceMeasure));
                        float distance = 0.0f;
                        // The reading is written into distance through the ref argument. A false
                        // return ends the run with GetDistanceFailText.
                        success = _distaneMeasuresComp.GetDistance(sensorName, ref distance, 5);
                        if (!success)
                        {
                            result.AlarmInfo = (string)GetDistanceFailText();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // A single reading above the sensor's maximum distance stops the whole
                        // run. Grid mode compares against GetDistanceLimit instead.
                        if (distance > GetMaxDistance(distanceMeasure))
                        {
                            result.AlarmInfo = (string)DistanceOutOfRangeText();
                            return result;
                        }
                        measuredMap[samplePoints[i]] = distance;
                    }

                    // The statistics cover every stored reading; an empty sample list leaves the
                    // map empty, and Average then throws, which the catch below reports as the
                    // alarm text. Readings 10.2, 10.5 and 10.1 give min 10.1, max 10.5 and a
                    // difference of 0.4.
                    float average = measuredMap.Values.Average();
                    float min = measuredMap.Values.Min();
                    float max = measuredMap.Values.Max();
                    float difference = max - min;
                    WriteLog(FormatText((string)LoadString(1340), new object[5]
                    {
                ToJson(measuredMap.Values),
                average,
                min,
                max,
                difference
                    }));

                    // Details are filled before the tolerance test, so an out-of-tolerance result
                    // still carries each reading as a two-decimal string.
                    result.Details = (from d in measuredMap.Values
                                      select d.ToString("0.00")).ToList();

                    /* 判断距离差值是否在容差值范围内 */
                    if (difference > GetTolerance(distanceMeasure))
                    {
                        result.AlarmInfo = (string)OutOfToleranceText();
                        return result;
                    }
                    globalCultureDistanceMap[(string)GetCultureId(measureParam)] = measuredMap;

                }
                else
                {
                    // A fixed plate size of 128 by 85 in axis units is passed to GetMeasurePoint
                    // and used below to center the grid on the start point.
                    float plateWidth = 128f;
                    float plateHeight = 85f;
                    Dictionary<Point, float> measuredMap = new Dictionary<Point, float>();

                    List<Point> measurePoints = GetMeasurePoint((int)GetGridRows(measureParam),
                                                                                (int)GetGridColumns(measureParam),
                                                                                GetGridMarginX(measureParam),
                                                                                GetGridMarginY(measureParam),
                                                                                GetGridPitchX(measureParam),
                                                                                GetGridPitchY(measureParam),
                                                                                plateWidth,
                                                                                plateHeight
                                                                                );
                    // A null or empty grid is reported as a sample point error before any grid
                    // motion.
                    if (measurePoints == null || CountOf(measurePoints) == 0)
                    {
                        result.AlarmInfo = (string)SamplePointErrorText();
                        return result;
                    }
                    measurePoints.ForEach(p => WriteLog(ToJson(p)));

                    // The origin is the plate corner: the start point minus half the plate (the X
                    // half is added instead when reverseX is set), plus the sensor offset. For
                    // start X=100 and offset 10, this gives 100−64+10=46, or 100+64+10=174 when
                    // reversed. For Y with start 50 and offset −5, it gives 50−42.5−5=2.5.
                    float originX = (float)GetPoint3DX(startPoint) - (reverseX ? -1f : 1f) * plateWidth / 2 + GetOffsetX(distanceMeasure);
                    float originY = (float)GetPoint3DY(startPoint) - plateHeight / 2 + GetOffsetY(distanceMeasure);
                    for (int i = 0; i < CountOf(measurePoints); i++)
                    {
                        /* 根据采样点的坐标进行平移，注意坐标x需要根据方向进行加减（加代表增加距离，减代表减小距离） */
                        SetCurrentMoveAxisNames(new string[2] { (string)GetAxisXName(axisSet), (string)GetAxisYName(axisSet) }, true);
                        // With reverseX set, grid X is subtracted from the origin. Grid point x=20
                        // with origin 174 moves to 154; without reversal and origin 46, it moves
                        // to 66.
                        success = MoveAxesAbsolute(_axesComp, GetAxisXName(axisSet), GetAxisYName(axisSet), (reverseX ? -1f : 1f) * GetPointX(measurePoints[i]) + originX, GetPointY(measurePoints[i]) + originY, 100, true);
                        if (!success)
                        {
                            result.AlarmInfo = (string)MoveFailText();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        WaitFor(GetMeasureDelay(distanceMeasure));
                        float distance = 0f;
                        success = _distaneMeasuresComp.GetDistance(sensorName, ref distance, 5);
                        if (!success)
                        {
                            result.AlarmInfo = (string)GetDistanceFailText();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        /* 将当前点（坐标，距离值）加入map中 */
                        if (distance > GetDistanceLimit(distanceMeasure))
                        {
                            result.AlarmInfo = (string)DistanceOutOfRangeText();
                            return result;
                        }


                        // Each reading is stored only after passing the limit check, so the spread
                        // below is computed over accepted readings.
                        measuredMap[measurePoints[i]] = distance;
                    }

                    float average = measuredMap.Values.Average();
                    float min = measuredMap.Values.Min();
                    float max = measuredMap.Values.Max();
                    float difference = max - min;
                    WriteLog(FormatText((string)LoadString(1340), new object[5]
                    {
                ToJson(measuredMap.Values),
                average,
                min,
                max,
                difference
                    }));

                    result.Details = (from d in measuredMap.Values
                                      select d.ToString("0.00")).ToList();

                    /* 判断距离差值是否在容差值范围内 */
                    if (difference > GetTolerance(distanceMeasure))
                    {
                        result.AlarmInfo = (string)OutOfToleranceText();
                        return result;
                    }
                    globalCultureDistanceMap[(string)GetCultureId(measureParam)] = measuredMap;
                }
                // Reached only after every point was read and the spread passed.
                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm, and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Disposes cancelSource, then waits for cancelTask so the registration task
                // finishes before the method returns. Any exception from the wait is ignored.
                using (cancelSource) { }
                try
                {
                    if (cancelTask != null)
                    {
                        cancelTask.Wait();
                    }
                }
                catch (Exception) { }
                // Runs on every exit path, including early returns and exceptions, so each call
                // logs its final result as JSON.
                WriteLog((string)ConcatText((string)LoadString(1226), ToJson(result)));
            }
        }

        /// <summary>
        /// Drives the output named by string 2980 on the axes component. Status 0 turns it off and
        /// any other value, such as 1 or −1, turns it on. The call fails when the component is
        /// null, not connected, or when SetOutput returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            SetLanguage();
            WriteLog(ConcatValue(LoadString(4890), status));
            HxResult hxResult = new HxResult
            {
                Information = (string)ConcatText(FfuInfoText(), status.ToString()),
                Result = ResultType.Fail
            };
            try
            {
                bool result;
                if (_axesComp == null)
                {
                    hxResult.AlarmInfo = (string)NotInitializedText(); return hxResult;
                }

                if (_axesComp == null || !IsAxesConnected(_axesComp))
                {
                    // The alarm combines the not-connected text with the axes component's name so
                    // the log shows which controller is offline.
                    hxResult.AlarmInfo = (string)ConcatThree(NotConnectedText(), LoadString(802), GetAxesCompName(_axesComp));
                    return hxResult;
                }
                if (status == 0)
                    result = SetOutput(_axesComp, LoadString(2980), false);
                else
                    result = SetOutput(_axesComp, LoadString(2980), true);

                // A false from SetOutput is reported as a failure. The Information text already
                // carries the requested status.
                if (!result)
                {
                    hxResult.AlarmInfo = (string)SetOutputFailText(); return hxResult;
                }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Logs the final result on every exit path, including exceptions.
                WriteLog((string)ConcatText((string)LoadString(4930), (string)ToJson(hxResult)));
            }
        }

        /// <summary>
        /// Same pattern as FFU, using the output named by string 2922. The id argument appears only
        /// in the Information text and does not choose which output is switched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            SetLanguage();
            HxResult hxResult = new HxResult
            {
                Information = (string)ConcatFour(FloodlightInfoText(), status.ToString(), LoadString(4802), id.ToString()),
                Result = ResultType.Fail
            };
            WriteLog(ConcatValue(LoadString(6366), status));
            try
            {
                bool result;
                if (_axesComp == null)
                {
                    hxResult.AlarmInfo = (string)NotInitializedText(); return hxResult;
                }

                if (_axesComp == null || !IsAxesConnected(_axesComp))
                {
                    hxResult.AlarmInfo = (string)ConcatThree(NotConnectedText(), LoadString(802), GetAxesCompName(_axesComp));
                    return hxResult;
                }
                // Status 0 switches the output off, and any nonzero status, such as 2, switches it
                // on.
                if (status == 0)
                    result = SetOutput(_axesComp, LoadString(2922), false);
                else
                    result = SetOutput(_axesComp, LoadString(2922), true);

                if (!result)
                {
                    hxResult.AlarmInfo = (string)SetOutputFailText(); return hxResult;
                }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Logs the final result on every exit path, including the early returns and the
                // catch.
                WriteLog((string)ConcatText((string)LoadString(6420), (string)ToJson(hxResult)));
            }
        }
    }
}
