/*
 * Runs the sample-surface distance measurement and switches two machine outputs. DistanceMeasure
 * checks that the machine is connected, initialized, homed and not emergency-stopped, and starts a
 * background drawing task. It drives the X and Y axes to 0 when their configured velocity is set,
 * then visits each measurement point and reads the distance sensor. Readings are stored per
 * culture name in globalCultureDistanceMap, and their spread is judged against the sensor's
 * limits. FFU and Floodlight each set one named output port on the axis component. Each method
 * starts with SetLanguage, begins with a failing HxResult, turns exceptions into alarm text and
 * logs the call and the JSON of the returned result.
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
    /// <summary>
    /// 控制当前机台，继承MachineBase
    /// </summary>
    public partial class MachineLite200 : MachineBase
    {
        #region Laser
        /// <summary>
        /// 距离测量。
        /// </summary>
        /// <param name="param">测量参数及工程参数</param>
        /// <returns></returns>
        public override HxResult DistanceMeasure(UltrasonicMParam param)
        {
            #region Main logic

            SetLanguage();
            // The result starts as a failure, so every early return below only needs to fill
            // AlarmInfo; Success is set only after all points pass.
            HxResult result = new HxResult() { Information = LanguageInfo.CD_DistanceMeasureError, Result = ResultType.Fail };
            bool moveInX = false;
            Task task = null;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the request and replaces the local param with a newly
            // deserialized object, so later reads use that object rather than the caller's
            // instance.
            string paramJson = JsonConvert.SerializeObject(param);
            Console.WriteLine(LanguageInfo.CD_CallMsg + paramJson);
            param = JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);
            // Read once, so the whole run uses one X direction even if IsReverseX changes while
            // moving.
            bool isReverseX = IsReverseX;
            try
            {
                // Guards run in this order, and the first failing one decides the alarm:
                // connection, card initialization, homing, then emergency stop.
                if (!Connected) { result.AlarmInfo = GetConnectInfo(); return result; }
                if (!isInitialize) { result.AlarmInfo = LanguageInfo.CD_ControlCardInitError; return result; }
                if (!isHome) { result.AlarmInfo = LanguageInfo.CD_NotHome; return result; }
                if (isEMGStop) { result.AlarmInfo = LanguageInfo.CD_EMGStop; return result; }

                int index = 1;
                var axes = _axesComp.GetAxisSet(index);
                // Only arm 1 is used; the run fails if that axis set is missing or the machine has
                // fewer arms than 1.
                if (axes == null || index > ArmNum) { result.AlarmInfo = LanguageInfo.CD_NoAxis; return result; }

                Point3D pointTaskEnd = default(Point3D);
                Point3D pointTaskNext = default(Point3D);
                var measureType = UDMDistaneMeasuresEnum.UDM;
                var distaneMeasure = _distaneMeasuresComp.GetDistaneMeasure(measureType.ToString());
                if (distaneMeasure == null) { result.AlarmInfo = LanguageInfo.CD_DistaneMeasureError; return result; }

                #region Move

                pointTaskEnd = new Point3D(param.StartXposition, param.StartYposition, 0, 0);
                // The start point shifted by the sensor's clearance is the first place the axes
                // will visit, so that shifted point, not the raw start, is range-checked.
                pointTaskNext = new Point3D(param.StartXposition + distaneMeasure.NextPointXClearance, param.StartYposition + distaneMeasure.NextPointYClearance, 0, 0);
                List<AxisPos> axisPais = new List<AxisPos>();
                axisPais.Add(new AxisPos(GetAxisName(axes), pointTaskNext.X));
                axisPais.Add(new AxisPos(GetAxisName1(axes), pointTaskNext.Y));
                // CheckAxisPosIsInRange writes its alarm into result and reports whether the
                // points are in range.
                if (!CheckAxisPosIsInRange(axisPais, result, out result)) return result;

                //Move
                task = Task.Factory.StartNew(() => { DrawingUtil.GraphicalPath(param); }, cancellationTokenSource.Token);

                #endregion Move

                #region Move in X axis

                // First throws if no axis carries the X-axis name; the exception is caught below
                // and its text becomes the alarm.
                float velocity = _axesComp.Axes.First(e => e.Name == GetAxisNameX(axes)).Velocity;
                // Together the two tests amount to velocity > 0.01, so a zero or negative
                // configured velocity skips this move.
                if (velocity > 0 && Math.Abs(velocity) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { GetAxisNameX(axes) }, true);
                    // Moves the X axis to position 0 with speed argument 100 and timeout argument
                    // 60, and returns false on failure or timeout.
                    moveInX = MoveAxisParallelWithTimeout(_axesComp, GetAxisNameX(axes), 0, 100, true, 60);
                    if (!moveInX) { result.AlarmInfo = LanguageInfo.CD_MoveXActionFaile; return result; }
                    // Called after each motion and each sensor read, so a pending interrupt stops
                    // the run before the next step; it fills result when it returns false.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion Move in X axis

                #region Move in Y axis

                velocity = _axesComp.Axes.First(e => e.Name == GetAxisNameY(axes)).Velocity;
                if (velocity > 0 && Math.Abs(velocity) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { GetAxisNameY(axes) }, true);
                    // Reuses the moveInX flag for the Y-axis move; the logic matches the X block
                    // above.
                    moveInX = MoveAxisParallelWithTimeout(_axesComp, GetAxisNameY(axes), 0, 100, true, 60);
                    if (!moveInX) { result.AlarmInfo = LanguageInfo.CD_MoveYActionFaile; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion Move in Y axis

                #region Check param

                // Mode 1 measures caller-supplied point offsets; any other mode builds a grid with
                // GetMeasurePoint.
                if (param.MeasurementMode == 1)
                {
                    // X and Y values are paired by index, so unequal lengths cannot form points.
                    if (param.XCoordinateArray.Length != param.YCoordinateArray.Length)
                    {
                        result.AlarmInfo = LanguageInfo.CD_CheckParamFail;
                        return result;
                    }

                    //执行测量
                    globalCultureDistanceMap[param.CultureName] = new Dictionary<Point, float>();
                    List<Point> measurePoints = new List<Point>();
                    for (int i = 0; i < param.XCoordinateArray.Length; i++)
                    {
                        measurePoints.Add(new Point() { X = param.XCoordinateArray[i], Y = param.YCoordinateArray[i] });
                    }
                    // Every point gets Y1 = 200 and the requested measuring speed before moving.
                    measurePoints.ForEach(e => { e.Y1 = 200; e.Velocity = param.MeasureMoveSpeed; });
                    // Offsets are relative to the clearance-shifted start: start (10, 20),
                    // clearance (1, 2) and point (5, 5) give a target of (16, 27).
                    float startX = pointTaskEnd.X + distaneMeasure.NextPointXClearance;
                    float startY = pointTaskEnd.Y + distaneMeasure.NextPointYClearance;
                    SetCurrentMoveAxisNames(new string[0], true);

                    for (int i = 0; i < measurePoints.Count; i++)
                    {
                        //移动到指定位置
                        SetCurrentMoveAxisNames(new string[] { GetAxisName(axes), GetAxisName1(axes) }, false);
                        moveInX = MoveToPointWithTimeout(_axesComp, GetAxisName(axes), GetAxisName1(axes),
                            measurePoints[i].X + startX,
                            measurePoints[i].Y + startY,
                            100, true);
                        if (!moveInX)
                        { result.AlarmInfo = LanguageInfo.CD_MoveActionFaile; return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (Model == ModelType.Choice_SH)
                        {
                            // On the Choice_SH model, a thickness task is queued through
                            // TMS_AppendTask at each point; the loop does not wait for it.
                            var thicknessTask = new Task<HxResult>(() => { return CompleataThickness(); });
                            TMS_AppendTask(thicknessTask);
                        }
                        // The pause before reading lets the sensor settle for the configured
                        // SleepTime in milliseconds.
                        System.Threading.Thread.Sleep(distaneMeasure.SleepTime);
                        float tempDis = default(float);
                        moveInX = _distaneMeasuresComp.GetDistance(measureType.ToString(), ref tempDis, 5);
                        if (!moveInX) { result.AlarmInfo = LanguageInfo.CD_GetDistanceError; return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // A single reading above MaxDistance aborts the run; readings already
                        // stored stay in the map.
                        if (tempDis > distaneMeasure.MaxDistance) { result.AlarmInfo = LanguageInfo.CD_DistanceBeyondRange; return result; }
                        // If two points compare equal as dictionary keys, the later reading
                        // replaces the earlier one, so fewer values than points can reach the
                        // statistics.
                        globalCultureDistanceMap[param.CultureName][measurePoints[i]] = tempDis;
                    }

                    // With no readings (for example empty coordinate arrays), Average throws; the
                    // catch block then returns the exception text as the alarm.
                    float average = globalCultureDistanceMap[param.CultureName].Values.Average();
                    float minDis = globalCultureDistanceMap[param.CultureName].Values.Min();
                    float maxDis = globalCultureDistanceMap[param.CultureName].Values.Max();
                    // The spread is max minus min: readings 10.1, 10.5 and 10.2 give 10.5 - 10.1 =
                    // 0.4.
                    float deviationDis = maxDis - minDis;
                    Console.WriteLine(string.Format(LanguageInfo.CD_DistanceSampling, JsonConvert.SerializeObject(globalCultureDistanceMap[param.CultureName].Values), average, minDis, maxDis, deviationDis));
                    // Details are filled before the spread check, so a failing result still
                    // carries every reading.
                    result.Details = globalCultureDistanceMap[param.CultureName].Values.Select(e => { return LanguageInfo.CD_DistanceMeasureValue + ":" + e; }).ToList();
                    if (deviationDis > distaneMeasure.MaxDeviationDis) { result.AlarmInfo = LanguageInfo.CD_DeviationDistanceBeyondRange; return result; }
                }
                else
                {
                    // Grid dimensions used to center the point grid on the start position.
                    float width = 128;
                    float height = 85;

                    // Each run replaces this culture's map, so it only holds readings from the
                    // latest run, even a failed one.
                    globalCultureDistanceMap[param.CultureName] = new Dictionary<Point, float>();
                    List<Point> measurePoints = GetMeasurePoint(param.GraduationQuantityXdirection, param.GraduationQuantityYdirection, param.GraduationSpacingXdirection, param.GraduationSpacingYdirection,
                        param.StartYposition, param.EndYposition, width, height);
                    // A null or empty grid means the graduation parameters produced no points.
                    if (measurePoints == null || measurePoints.Count == 0)
                    {
                        result.AlarmInfo = LanguageInfo.CD_CheckParamFail;
                        return result;
                    }
                    measurePoints.ForEach(e => e.Velocity = param.MeasureMoveSpeed);
                    // The grid is centered on the start point: start X 100 with clearance 1 gives
                    // 100 - 64 + 1 = 37, or 100 + 64 + 1 = 165 when X is reversed, and point X
                    // offsets are then negated.
                    float startX = pointTaskEnd.X - (isReverseX ? -1 : 1) * width / 2 + distaneMeasure.NextPointXClearance;
                    // Start Y 50 with clearance 2 gives 50 - 42.5 + 2 = 9.5.
                    float startY = pointTaskEnd.Y - height / 2 + distaneMeasure.NextPointYClearance;
                    for (int i = 0; i < measurePoints.Count; i++)
                    {
                        //移动到指定位置
                        SetCurrentMoveAxisNames(new string[] { GetAxisName(axes), GetAxisName1(axes) }, true);
                        moveInX = MoveToPointWithTimeout(_axesComp, GetAxisName(axes), GetAxisName1(axes),
                            (isReverseX ? -1 : 1) * measurePoints[i].X + startX,
                            measurePoints[i].Y + startY,
                            100, true);
                        if (!moveInX) { result.AlarmInfo = LanguageInfo.CD_MoveActionFaile; return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        System.Threading.Thread.Sleep(distaneMeasure.SleepTime);
                        float tempDis = default(float);
                        moveInX = _distaneMeasuresComp.GetDistance(measureType.ToString(), ref tempDis, 5);
                        if (!moveInX) { result.AlarmInfo = LanguageInfo.CD_GetDistanceError; return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (tempDis > distaneMeasure.MaxDistance) { result.AlarmInfo = LanguageInfo.CD_DistanceBeyondRange; return result; }
                        globalCultureDistanceMap[param.CultureName][measurePoints[i]] = tempDis;
                    }

                    float average = globalCultureDistanceMap[param.CultureName].Values.Average();
                    float minDis = globalCultureDistanceMap[param.CultureName].Values.Min();
                    float maxDis = globalCultureDistanceMap[param.CultureName].Values.Max();
                    float deviationDis = maxDis - minDis;
                    Console.WriteLine(string.Format(LanguageInfo.CD_DistanceSampling, JsonConvert.SerializeObject(globalCultureDistanceMap[param.CultureName].Values), average, minDis, maxDis, deviationDis));
                    result.Details = globalCultureDistanceMap[param.CultureName].Values.Select(e => { return LanguageInfo.CD_DistanceMeasureValue + ":" + e; }).ToList();
                    if (deviationDis > distaneMeasure.MaxDeviationDis) { result.AlarmInfo = LanguageInfo.CD_DeviationDistanceBeyondRange; return result; }
                }

                // Reached only when every point was read within MaxDistance and the spread is
                // within MaxDeviationDis.
                result.Result = ResultType.Success;
                return result;

                #endregion Check param

                //执行画图，不等完成，开启线程来执行，只需要判断机械运动完成即可，机械运动完成要继续往下执行。但是，要注意，总的测试结束完成了，要中断画图。
            }
            catch (Exception ex) { result.AlarmInfo = ex.ToString(); return result; }
            finally { cancellationTokenSource.Cancel(); try { if (task != null) task.Wait(); } catch (Exception) { } Console.WriteLine(LanguageInfo.CD_ReturnMsg + JsonConvert.SerializeObject(result)); }

            #endregion Main logic
        }

        /// <summary>
        /// FFU控制。
        /// </summary>
        /// <param name="status">1/开启,0/关闭</param>
        /// <returns></returns>
        public override HxResult FFU(int status)
        {
            #region Main logic
            SetLanguage();
            Console.WriteLine(LanguageInfo.CD_CallMsg + "status:" + status);
            // The failure message includes the requested status.
            HxResult result = new HxResult() { Information = LanguageInfo.CD_FFUError + status.ToString(), Result = ResultType.Fail };
            try
            {
                // With no axis component there is no port to write, so this reports a control-card
                // initialization error.
                if (_axesComp == null) { result.AlarmInfo = LanguageInfo.CD_ControlCardInitError; return result; }
                if (_axesComp == null || !HxFunctions.AxisComponentIsconnected(_axesComp)) { result.AlarmInfo = string.Format(LanguageInfo.CD_ComponentDisconnect, LanguageInfo.CD_ControlCard, _axesComp.Name); return result; }

                bool outputSet;
                // Only 0 turns the output off; any other status value, such as 2, turns it on.
                if (status == 0) outputSet = _axesComp.SetPortOutValue("YL_FFu_On", false);
                else
                {
                    outputSet = _axesComp.SetPortOutValue("YL_FFu_On", true);
                }
                // A false return from SetPortOutValue means the output write failed.
                if (!outputSet) { result.AlarmInfo = LanguageInfo.CD_WriteSignalError; return result; }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception excep) { result.AlarmInfo = excep.ToString(); return result; }
            finally { Console.WriteLine(LanguageInfo.CD_ReturnMsg + JsonConvert.SerializeObject(result)); }//记录返回参数
            #endregion Main logic
        }

        /// <summary>
        /// 照明灯控制。
        /// </summary>
        /// <param name="status">1/开启,0/关闭</param>
        /// <returns></returns>
        public override HxResult Floodlight(int status, int id = 1)
        {
            #region Main logic
            SetLanguage();
            Console.WriteLine(LanguageInfo.CD_CallMsg + "status:" + status);
            // The failure message includes both status and id.
            HxResult result = new HxResult() { Information = LanguageInfo.CD_FloodlightError + status.ToString() + ",id:" + id.ToString(), Result = ResultType.Fail };
            try
            {
                if (_axesComp == null) { result.AlarmInfo = LanguageInfo.CD_ControlCardInitError; return result; }
                if (_axesComp == null || !HxFunctions.AxisComponentIsconnected(_axesComp)) { result.AlarmInfo = string.Format(LanguageInfo.CD_ComponentDisconnect, LanguageInfo.CD_ControlCard, _axesComp.Name); return result; }

                bool outputSet;
                // Only 0 turns the light output off; every other status turns it on.
                if (status == 0) outputSet = _axesComp.SetPortOutValue("YL_PointLed_On", false);
                else
                {
                    outputSet = _axesComp.SetPortOutValue("YL_PointLed_On", true);
                }
                if (!outputSet) { result.AlarmInfo = LanguageInfo.CD_WriteSignalError; return result; }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception excep) { result.AlarmInfo = excep.ToString(); return result; }
            finally { Console.WriteLine(LanguageInfo.CD_ReturnMsg + JsonConvert.SerializeObject(result)); }//记录返回参数
            #endregion Main logic
        }
        #endregion Laser
    }
}
