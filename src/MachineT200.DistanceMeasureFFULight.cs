/*
 * Implements three T200 machine commands. The first is a distance survey that drives the two
 * interlocking axes over a set of points and reads a named distance sensor at each point. The
 * other two write the axes component's "FFU" and "Perspective" parameters. Each command creates
 * its HxResult as Fail, sets AlarmInfo and returns at the first failed check or step, and sets
 * Success only at the end. A finally block logs the serialized result. DistanceMeasure also runs
 * an interrupt watcher task, which it cancels and waits for in finally. It stores each reading in
 * globalCultureDistanceMap under PositionName, replacing any earlier map for that name.
 */
using DataRWDalDrive;
using System;
using DriverLibrary;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static DriverLib.Engine.MachineBase;

namespace DriverLib.Engine
{
    /// <summary>
    /// Mahcine_T200上位机软件
    /// </summary>
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// Checks machine state, parks X and then Y at zero, and visits each point: it moves,
        /// waits, reads a distance and records it. The run fails if a reading exceeds _maxDistance
        /// or if the largest reading minus the smallest exceeds the sensor's DistanceDifference.
        /// Otherwise it succeeds, and Details lists every reading in mm.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult DistanceMeasure(UltrasonicMParam param)
        {
            HxResult result = new HxResult();//设置返回值
            Task task = null;
            // The token is cancelled in finally, so the watcher started below is stopped on every
            // exit path, including early returns and exceptions.
            CancellationTokenSource cancellationToken = new CancellationTokenSource();
            bool currentResult = false;
            // IsReverseX is read once here, and every X target computed later uses this captured
            // value.
            bool isReverseX = IsReverseX;
            currentInterruptCammand = InterruptCammand.None;//初始化
            // A JSON round trip replaces param with a new object built from the logged text, so
            // the rest of the method reads that copy and never the caller's instance.
            string paramJson = JsonConvert.SerializeObject(param);
            ProductResponse.LogHandler(LogLevel.Trace, GlobalConfig.GlobalTable("Message.DistanceMeasureParam"), paramJson);
            param = JsonConvert.DeserializeObject<UltrasonicMParam>(paramJson);
            SetLanguage();
            // Each early return below keeps this Fail state; only the last step in the try block
            // sets Success.
            result = new HxResult() { Information = GlobalConfig.GlobalTable("Message.DistanceMeasure"), Result = ResultType.Fail, };
            try
            {
                #region 初始化返回值和检测
                // The checks run in a fixed order: connection, initialization, homing, emergency
                // stop. A failure here returns before the watcher exists, so task stays null and
                // finally skips the wait.
                if (!Connected)//未连接
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)//未初始化
                {
                    result.AlarmInfo = AlarmManager.Get(90026);
                    return result;
                }
                if (!isHome)//未回原点
                {
                    result.AlarmInfo = AlarmManager.Get(90027);
                    return result;
                }
                if (isEMGStop)//急停
                {
                    result.AlarmInfo = AlarmManager.Get(90080); ;
                    return result;
                }
                #endregion

                // Interlocking_Axes[0] is used as the X axis and [1] as the Y axis throughout the
                // method.
                var xAxis = (HXAxis)_axesComp.GetAxis(Interlocking_Axes[0]);
                var yAxis = (HXAxis)_axesComp.GetAxis(Interlocking_Axes[1]);
                if (xAxis == null || yAxis == null)
                {
                    // The same pair of alarms is reported for a missing axis and for a missing
                    // sensor.
                    result.AlarmInfo = $"{AlarmManager.Get(90048)};{AlarmManager.Get(90049)}";
                    return result;
                }
                Point3D origin = null;
                Point3D current = null;
                HXDistaneMeasure distaneMeasure = (HXDistaneMeasure)_distaneMeasuresComp.GetDistaneMeasure($"{param.PositionName}");
                if (distaneMeasure == null)
                {
                    result.AlarmInfo = $"{AlarmManager.Get(90048)};{AlarmManager.Get(90049)}";
                    return result;
                }
                // origin is the scan corner taken from InspectionRangeScope[0] and [1]. current
                // adds the sensor's mounting offsets: a scope of (100, 50) with offsets (-20, 5)
                // gives the axis target (80, 55).
                origin = new Point3D(param.InspectionRangeScope[0], param.InspectionRangeScope[1], 0f, 0f);
                current = new Point3D(param.InspectionRangeScope[0] + distaneMeasure.X_Offset, param.InspectionRangeScope[1] + distaneMeasure.Y_Offset, 0f, 0f);

                List<AxisPos> axisPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(Interlocking_Axes[0], current.X));
                axisPosList.Add(new AxisPos(Interlocking_Axes[1], current.Y));
                // Only the offset corner is range-checked before any motion; the helper may
                // replace result with an alarm-filled one.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result)) return result;
                // The watcher runs on its own task until finally cancels the token.
                task = Task.Factory.StartNew(() => WatchInterruptSignal(cancellationToken.Token), cancellationToken.Token);
                var xAxisPos = _axesComp.Axes.First(c => c.Name == Interlocking_Axes[0]).Position;
                // X is parked only when its position is above zero and more than 0.01 away from
                // it. For example, 12.3 moves to 0, while 0.005 and -3 are left where they are.
                if (xAxisPos > 0 && Math.Abs(xAxisPos - 0) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { Interlocking_Axes[0] });
                    currentResult = XYZAxesMoveToPostion(_axesComp, Interlocking_Axes[0], 0f, tipRange: true);
                    if (!currentResult)
                    {
                        result.AlarmInfo = AlarmManager.Get(90072);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Y uses the same rule and is parked only after X has reached zero or was skipped.
                var yAxisPos = _axesComp.Axes.First(c => c.Name == Interlocking_Axes[1]).Position;
                if (yAxisPos > 0 && Math.Abs(yAxisPos - 0) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { Interlocking_Axes[1] });
                    currentResult = XYZAxesMoveToPostion(_axesComp, Interlocking_Axes[1], 0f, tipRange: true);
                    if (!currentResult)
                    {
                        result.AlarmInfo = AlarmManager.Get(90072);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #region 获取斜探头曲面模拟数据
                // InspectionType 1 takes point offsets from the caller's Row/Column pairs; any
                // other value generates the points from the angle parameters.
                if (param.InspectionType == 1)
                {
                    //检查配置数据是否正确
                    if (param.Row.Length != param.Column.Length)
                    {
                        result.AlarmInfo = AlarmManager.Get(90088);
                        return result;
                    }
                    //初始化
                    globalCultureDistanceMap[param.PositionName] = new Dictionary<Point, float>();
                    // Row[i] and Column[i] form one point, given relative to the offset scan
                    // corner.
                    List<Point> points = new List<Point>();
                    for (int i = 0; i < param.Row.Length; i++)
                    {
                        points.Add(new Point() { X = param.Row[i], Y = param.Column[i] });
                    }

                    //计算模拟采点近点(大致位置点)、远点(大致位置点)
                    points.ForEach(c => c.Distance = (float)Math.Sqrt(Math.Pow(c.X, 2f) + Math.Pow(c.Y, 2f)));
                    // minX/minY equal the offset corner. A point (10, 20) with a corner of (80,
                    // 55) sends the axes to (90, 75). Each point's Distance is its length from the
                    // corner, so (3, 4) gives 5.
                    float minX = origin.X + distaneMeasure.X_Offset;
                    float minY = origin.Y + distaneMeasure.Y_Offset;
                    SetCurrentMoveAxisNames(new string[0]);
                    //移动到点位采集数据
                    for (var i = 0; i < points.Count; i++)
                    {
                        SetCurrentMoveAxisNames(new string[] { Interlocking_Axes[0], Interlocking_Axes[1] }, false);
                        currentResult = XYZAxesMoveToPostion(_axesComp, Interlocking_Axes[0], Interlocking_Axes[1], points[i].X + minX, points[i].Y + minY, tipRange: true);
                        if (!currentResult)
                        {
                            result.AlarmInfo = AlarmManager.Get(90019);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // On the Choice_SH model, US_Initialize runs synchronously on this thread
                        // before every reading, and its result is not inspected.
                        if (Model == ModelType.Choice_SH)
                        {
                            Task<HxResult> uStask = new Task<HxResult>(US_Initialize);
                            uStask.RunSynchronously();
                        }
                        // Blocks the calling thread for the sensor's DelayTime in milliseconds
                        // before each reading.
                        Thread.Sleep(distaneMeasure.DelayTime);

                        float distance = 0;
                        // GetDistance writes the reading through the ref argument. A false return
                        // ends the whole run, and readings already stored stay in the shared map.
                        currentResult = _distaneMeasuresComp.GetDistance(param.PositionName, ref distance, 5);
                        if (!currentResult)
                        {
                            result.AlarmInfo = AlarmManager.Get(90011);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // A single reading above _maxDistance fails the run at once, before that
                        // reading is stored.
                        if (distance > _maxDistance)
                        {
                            result.AlarmInfo = AlarmManager.Get(90013);
                            return result;
                        }
                        // The map entry for PositionName outlives this call and keeps whatever
                        // readings were stored, including after a failed run.
                        globalCultureDistanceMap[param.PositionName][points[i]] = distance;
                    }
                    //计算平均值，最大，最小
                    var averageV = globalCultureDistanceMap[param.PositionName].Values.Average();
                    // The spread is max minus min. Readings 10.2, 10.5 and 10.1 give min 10.1, max
                    // 10.5 and a difference of about 0.4. If Row is empty, Average throws on the
                    // empty set, and the catch block turns that into the alarm text.
                    var minV = globalCultureDistanceMap[param.PositionName].Values.Min();
                    var maxV = globalCultureDistanceMap[param.PositionName].Values.Max();
                    var differenceV = maxV - minV;
                    //结果赋值
                    ProductResponse.LogHandler(LogLevel.Trace, GlobalConfig.GlobalTable("Message.CommandY01"),
                        JsonConvert.SerializeObject(globalCultureDistanceMap[param.PositionName].Values), averageV, minV, maxV, differenceV);
                    // Details is filled before the spread check, so a spread failure still reports
                    // every reading.
                    result.Details = globalCultureDistanceMap[param.PositionName].Values.Select(c => $"{c}mm").ToList();
                    if (differenceV > distaneMeasure.DistanceDifference)
                    {
                        result.AlarmInfo = AlarmManager.Get(90068);
                        return result;
                    }
                }
                else
                {
                    // These two sizes are passed to GetMeasurePoint and also used below to centre
                    // the point pattern on the scan corner.
                    float Interval = 128f;
                    float Span = 85f;
                    globalCultureDistanceMap[param.PositionName] = new Dictionary<Point, float>();
                    List<Point> points = GetMeasurePoint((int)param.AngleRange, (int)param.FixedAngle,
                        param.AngleInterval, param.AngleDeviation, param.DeviationDirection, param.RulerDirection,
                        Interval, Span);
                    // A null or empty point list fails with 90088, the same alarm used for
                    // mismatched Row/Column lengths.
                    if (points == null || points.Count == 0)
                    {
                        result.AlarmInfo = AlarmManager.Get(90088);
                        return result;
                    }
                    points.ForEach(c => c.Distance = (float)Math.Sqrt(Math.Pow(c.X, 2f) + Math.Pow(c.Y, 2f)));
                    //模拟采点近点(大致位置点)、远点(大致位置点)
                    float minX = origin.X - (isReverseX ? -1f : 1f) * Interval / 2f + distaneMeasure.X_Offset;
                    float minY = origin.Y - Span / 2f + distaneMeasure.Y_Offset;
                    for (var i = 0; i < points.Count; i++)
                    {
                        SetCurrentMoveAxisNames(new string[] { Interlocking_Axes[0], Interlocking_Axes[1] }, true);
                        // When reversed, each point's X is negated, so the target is minX - X and
                        // the scan runs toward smaller X from 264.
                        currentResult =
                            XYZAxesMoveToPostion(_axesComp, Interlocking_Axes[0], Interlocking_Axes[1], (isReverseX ? -1f : 1f) * points[i].X + minX,
                            points[i].Y + minY, tipRange: true);
                        if (!currentResult)
                        {
                            result.AlarmInfo = AlarmManager.Get(90019);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // Unlike the Row/Column branch, no US_Initialize call is made before the
                        // wait and the reading.
                        Thread.Sleep(distaneMeasure.DelayTime);
                        float distance = 0;
                        currentResult = _distaneMeasuresComp.GetDistance(param.PositionName, ref distance, 5);
                        if (!currentResult)
                        {
                            result.AlarmInfo = AlarmManager.Get(90011);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        if (distance > _maxDistance)
                        {
                            result.AlarmInfo = AlarmManager.Get(90013);
                            return result;
                        }
                        globalCultureDistanceMap[param.PositionName][points[i]] = distance;
                    }
                    //平均值，最大，最小
                    var averageV = globalCultureDistanceMap[param.PositionName].Values.Average();
                    var minV = globalCultureDistanceMap[param.PositionName].Values.Min();
                    var maxV = globalCultureDistanceMap[param.PositionName].Values.Max();
                    var differenceV = maxV - minV;
                    ProductResponse.LogHandler(LogLevel.Trace, GlobalConfig.GlobalTable("Message.CommandY01"),
                        JsonConvert.SerializeObject(globalCultureDistanceMap[param.PositionName].Values), averageV, minV, maxV, differenceV);
                    result.Details = globalCultureDistanceMap[param.PositionName].Values.Select(c => $"{c}mm").ToList();
                    if (differenceV > distaneMeasure.DistanceDifference)
                    {
                        result.AlarmInfo = AlarmManager.Get(90068);
                        return result;
                    }
                }
                #endregion
                // Reached only when every point was measured within _maxDistance and the spread
                // stayed within DistanceDifference.
                result.Result = ResultType.Success;//测试通过
                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text, and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The watcher is cancelled and then awaited. Any exception from Wait, such as a
                // cancellation, is swallowed so that the final log always runs.
                cancellationToken.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the final result, success or failure, on every exit path.
                ProductResponse.LogHandler(LogLevel.Info, GlobalConfig.GlobalTable("Message.FinallyMsg"), JsonConvert.SerializeObject(result));
            }
        }


        /// <summary>
        /// Writes the axes component's "FFU" parameter. A status of 0 writes false, and any other
        /// value, such as 1, 2 or -1, writes true. The call fails with 90020 if there is no
        /// component, 90036 if it is disconnected, and 90021 if the write returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            HxResult result = new HxResult();//设置返回值
            SetLanguage();
            result = new HxResult() { Information = string.Format(GlobalConfig.GlobalTable("Message.FFU"), status), Result = ResultType.Fail, };
            ProductResponse.LogHandler(LogLevel.Trace, GlobalConfig.GlobalTable("Message.CommandF01"), status);
            try
            {
                if (_axesComp == null)
                {
                    result.AlarmInfo = AlarmManager.Get(90020);
                    return result;
                }
                // By this point the component is non-null, so only its connection state decides
                // this branch, and its ToString text goes into the alarm.
                if (_axesComp == null || !_axesComp.IsConnected)
                {
                    result.AlarmInfo = AlarmManager.Get(90036, _axesComp.ToString());
                    return result;
                }
                bool ret;
                // Only exactly 0 switches the parameter off.
                if (status == 0)
                    ret = _axesComp.SetParameterValue("FFU", false);
                else
                {
                    ret = _axesComp.SetParameterValue("FFU", true);
                }
                if (!ret)
                {
                    result.AlarmInfo = AlarmManager.Get(90021);
                    return result;
                }

                // Success means only that the parameter write returned true.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                ProductResponse.LogHandler(LogLevel.Info, GlobalConfig.GlobalTable("Message.FinallyMsg"), JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Works the same way as FFU but writes the "Perspective" parameter. id is only formatted
        /// into the Information text; the parameter written is "Perspective" for every id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            HxResult result = new HxResult();//设置返回值
            SetLanguage();
            result = new HxResult() { Information = string.Format(GlobalConfig.GlobalTable("Message.Floodlight"),
                status, GlobalConfig.GlobalTable("Message.Floodlight_Perspective").ToString(), id.ToString()), Result = ResultType.Fail, };
            // The trace log records only status, not id.
            ProductResponse.LogHandler(LogLevel.Trace, GlobalConfig.GlobalTable("Message.CommandF02"), status);
            try
            {
                if (_axesComp == null)
                {
                    result.AlarmInfo = AlarmManager.Get(90020);
                    return result;
                }
                if (_axesComp == null || !_axesComp.IsConnected)
                {
                    result.AlarmInfo = AlarmManager.Get(90036, _axesComp.ToString());
                    return result;
                }
                bool ret;
                // Only exactly 0 writes false; every other status writes true.
                if (status == 0)
                    ret = _axesComp.SetParameterValue("Perspective", false);
                else
                {
                    ret = _axesComp.SetParameterValue("Perspective", true);
                }
                if (!ret)
                {
                    result.AlarmInfo = AlarmManager.Get(90021);
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // An exception from the component becomes the alarm text, and the finally block
                // still logs the Fail result.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                ProductResponse.LogHandler(LogLevel.Info, GlobalConfig.GlobalTable("Message.FinallyMsg"), JsonConvert.SerializeObject(result));
            }
        }
    }
}
