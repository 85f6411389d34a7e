/*
 * Runs one coating operation on a single arm. It checks machine state and parameters, moves the
 * other heads clear, maps the surface height with the distance sensor, works out the coating
 * height, then traces or dabs at that height before lifting back to safe Z. Measured height maps
 * are kept in globalCultureDistanceMap keyed by CultureName, so later calls with the same name
 * reuse them unless ForceMeasure is set. Each motion is preceded by SetCurrentMoveAxisNames and
 * followed by CheckAndResponseInterruptSignal, which can end the run early with its own result. A
 * background indicator task runs from the tip check until the finally block cancels it and waits
 * for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLib.Tools;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// X1机台流程控制
    /// </summary>
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        ///  X1机台点胶
        /// </summary>
        /// <param name="param">{"ArmId":2,"Name":"涂胶",
        /// "Data":[{"Type":1,"SubstanceName":"BPhase","Speed":20,"Height":280,"Diameter":1000,"BeginX":180,"EndX":200,"BeginY":380, "EndY":400},]}"</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HxResult Coating_old2(CoatingMParam param)
        {
            // SetLanguage runs first because every alarm text below, and the Information text set
            // next, is taken from Lang.
            SetLanguage();
            // The result starts as Fail and is switched to Success only at the very end, so each
            // early return needs only to set AlarmInfo.
            HxResult result = new HxResult()
            {
                Information = Lang.CoatingInformation + param.Type.ToString(),
                Result = ResultType.Fail,
            };
            bool operateSuccessed = false;
            bool isTipExist = false;
            Task runIndicatorTask = null;
            // Created up front so the finally block can always cancel it, even when the method
            // returns before the indicator task is started.
            CancellationTokenSource indicatorTokenSource = new CancellationTokenSource();
            // Clears any interrupt left over from an earlier operation, so the
            // CheckAndResponseInterruptSignal calls in this run react only to new ones.
            currentInterruptCammand = InterruptCammand.None;
            string param_json = param.ToJson();
            Logger.Info("Param=" + param_json);
            // The JSON round trip makes param a new instance, so the CoatingZ written further down
            // changes this copy and not the object the caller passed in.
            param = JsonConvert.DeserializeObject<CoatingMParam>(param_json);
            // The last digit of ArmId selects the motion pattern, and values below 10 select
            // merged XY motion; for example ArmId 2 gives rowIndex 2 with merging, while ArmId 12
            // gives rowIndex 2 with separate point-to-point moves.
            int rowIndex = param.ArmId % 10;
            bool isMergeMove = param.ArmId < 10;
            // Stays false throughout this method, so every (reverseX ? -1f : 1f) factor below
            // evaluates to 1.
            bool reverseX = false;

            try
            {
                // The guards run in a fixed order (model, connection, initialization, homing,
                // emergency stop), and the first one that trips decides the alarm text.
                if (Model == ModelType.Choice)
                {
                    result.AlarmInfo = Lang.ModelNotSupported;
                    return result;
                }
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Lang.NotInitialized;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Lang.NotHomed;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Lang.EmergencyStopped;
                    return result;
                }
                // armIndex is the 1-based position of ArmId in ArmIds; it must pass both the null
                // axis-set test and the ArmNum bound.
                int armIndex = ArmIds.FindIndex(id => id == param.ArmId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Lang.ParameterInvalid;
                    return result;
                }
                // Rejects a zero Diameter or Interval, a Diameter smaller than Interval, and a
                // Diameter or Interval above MaxDiameter; for example Diameter 10, Interval 2 and
                // MaxDiameter 20 pass, while Diameter 1 with Interval 2 fails.
                if (!(param.Diameter != 0f && param.Interval != 0f
                    && !(param.Diameter < param.Interval)
                    && !(param.Diameter > param.MaxDiameter))
                    || param.Interval > param.MaxDiameter)
                {
                    result.AlarmInfo = Lang.DiameterRangeInvalid;
                    return result;
                }
                // MaterialDiameter is subtracted when CoatingZ is derived from the sensor reading,
                // so a zero value is refused before anything moves.
                if (param.MaterialDiameter == 0f)
                {
                    result.AlarmInfo = Lang.ParameterError + "材料直径不能为0";
                    return result;
                }
                Point3D point = null;
                Point3D measureStartPoint = null;
                //获取起始坐标
                string measureAxises = "DistanceMeasure";
                HXDistaneMeasure measure = _distaneMeasuresComp.GetDistaneMeasure(measureAxises);
                if (measure == null)
                {
                    result.AlarmInfo = Lang.DistanceMeasureNotFound;
                    return result;
                }
                // StartPosition is a comma-separated string; a token that float.Parse cannot read
                // throws, and the catch block then returns Fail with the exception text.
                float[] coordinates = param.StartPosition.Split(new char[] { ',' }).Select(s => float.Parse(s)).ToArray();
                // Only X and Y are used, and a third value is accepted but ignored;
                // measureStartPoint is the same point shifted by the sensor offsets.
                if (coordinates.Length == 2 || coordinates.Length == 3)
                {
                    point = new Point3D(coordinates[0], coordinates[1], 0f, 0f);
                    measureStartPoint = new Point3D(coordinates[0] + measure.OffsetX, coordinates[1] + measure.OffsetY, 0f, 0f);
                }
                else
                {
                    result.AlarmInfo = Lang.ParameterInvalid;
                    return result;
                }
                float centerX = param.CenterX;
                float centerY = param.CenterY;
                Point expandArea = new Point();
                expandArea.X = param.CenterX;
                expandArea.Y = param.CenterY;
                // Path points for the pattern chosen by rowIndex around the center; points[0] is
                // the approach point, and the minimum and maximum of all points feed the range
                // check below.
                List<Point> points = GetMovePoint(rowIndex, expandArea, param.Diameter, param.Interval, param.MaxDiameter, param.MaxDiameter);
                List<AxisPos> axisPoses;

                #region 是否位置在范围内
                // Before anything moves, each target this run may reach is checked against the
                // axis limits: the center, the incoming CoatingZ, SafeZ, the path extents, and the
                // measuring start only when a new measurement will be taken. The derived CoatingZ
                // is checked again later.
                axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(axisSet.XAxisName, param.CenterX));
                axisPoses.Add(new AxisPos(axisSet.YAxisName, param.CenterY));
                axisPoses.Add(new AxisPos(axisSet.ZAxisName, param.CoatingZ));
                axisPoses.Add(new AxisPos(axisSet.ZAxisName, param.SafeZ));
                if (param.ForceMeasure || !globalCultureDistanceMap.ContainsKey(param.CultureName))
                {
                    axisPoses.Add(new AxisPos(axisSet.XAxisName, measureStartPoint.X));
                    axisPoses.Add(new AxisPos(axisSet.YAxisName, measureStartPoint.Y));
                }
                axisPoses.Add(new AxisPos(axisSet.XAxisName, points.Max(p => p.X)));
                axisPoses.Add(new AxisPos(axisSet.XAxisName, points.Min(p => p.X)));
                axisPoses.Add(new AxisPos(axisSet.YAxisName, points.Max(p => p.Y)));
                axisPoses.Add(new AxisPos(axisSet.YAxisName, points.Min(p => p.Y)));
                // When a position is out of range, CheckAxisPosIsInRange supplies the result to
                // return, including its alarm text.
                if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }
                #endregion

                //[1]检查TIP是否装载
                operateSuccessed = _tipsComp.CheckTipMound(axisSet.TipName, true, ref isTipExist);
                if (!operateSuccessed || !isTipExist)
                {
                    result.AlarmInfo = Lang.TipNotMounted;
                    return result;
                }
                // Runs RunIndicator in the background until the token is cancelled; every return
                // after this point passes through that cancellation and the wait in the finally
                // block.
                runIndicatorTask = Task.Factory.StartNew(() => RunIndicator(indicatorTokenSource.Token), indicatorTokenSource.Token);

                // Before the coating head moves, other heads on the arm are moved clear, and which
                // axes are moved depends on the model.
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    // First throws when no axis carries the configured name, which ends the run
                    // through the catch block. The jaw position is read once here and compared
                    // with SafePosition further down.
                    HXAxis gripper = _grippersComp.Axes.First(a => a.Name == axisSet.GripperJawAxisName);
                    float gripperPosition = gripper.CurrentPosition;
                    float pipetteZPosition = _axesComp.Axes.First(a => a.Name == axisSet.PipetteZAxisName).CurrentPosition;

                    // The pipette Z axis is sent to 0 only when it reads above 0.01; at or below
                    // that value it is left where it is.
                    if (pipetteZPosition > 0f && Math.Abs(pipetteZPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.PipetteZAxisName }, true);
                        operateSuccessed = _axesComp.AbsMove(axisSet.PipetteZAxisName, 0f, 100, true, 60);
                        if (!operateSuccessed)
                        {
                            result.AlarmInfo = Lang.PipetteZMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    float gripperZPosition = _axesComp.Axes.First(a => a.Name == axisSet.GripperZAxisName).CurrentPosition;
                    HXGripper hXGripper = _grippersComp.GetGripper(axisSet.GripperName);
                    // The gripper axes are parked only when the coating center lies beyond the
                    // gripper's SafeAreaX; otherwise they stay as they are.
                    if (param.CenterX > hXGripper.SafeAreaX)
                    {
                        // When the isGriped flag is not set, the hand is checked for an object,
                        // with isTipExist reused to receive the answer. If an object is reported
                        // and the gripper axis is more than 0.1 from 0, the gripper is first
                        // driven to 0.
                        if (!isGriped)
                        {
                            operateSuccessed = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref isTipExist, true);
                            if (operateSuccessed & isTipExist)
                            {
                                HXAxis gripperAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperAxisName);
                                if (Math.Abs(gripperAxis.CurrentPosition) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                                    operateSuccessed = _grippersComp.AbsMove(axisSet.GripperName, 0f, 100, 30f, 10);
                                    if (!operateSuccessed)
                                    {
                                        result.AlarmInfo = Lang.GripperResetFailed;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                            }
                        }

                        // Gripper Z goes to SafeHeight when it is more than 0.01 off, and the jaw
                        // goes to SafePosition when the position read earlier is more than 0.1
                        // off.
                        if (Math.Abs(gripperZPosition - hXGripper.SafeHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.GripperZAxisName }, true);
                            operateSuccessed = _axesComp.AbsMove(axisSet.GripperZAxisName, hXGripper.SafeHeight, 100, true, 60);
                            if (!operateSuccessed)
                            {
                                result.AlarmInfo = Lang.GripperZMoveFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        if (Math.Abs(gripperPosition - hXGripper.SafePosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperJawAxisName }, true);
                            operateSuccessed = _grippersComp.AbsMove(axisSet.GripperName, hXGripper.SafePosition, 100, 0f, 60);
                            if (!operateSuccessed)
                            {
                                result.AlarmInfo = Lang.GripperMoveFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    // For Lite_Choice and T200, only the pipette Z axis is cleared, by the same
                    // rule as above; other models go straight to the Z check.
                    float pipetteZPosition = _axesComp.Axes.First(a => a.Name == axisSet.PipetteZAxisName).CurrentPosition;
                    if (pipetteZPosition > 0f && Math.Abs(pipetteZPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.PipetteZAxisName }, true);
                        operateSuccessed = _axesComp.AbsMove(axisSet.PipetteZAxisName, 0f, 100, true, 60);
                        if (!operateSuccessed)
                        {
                            result.AlarmInfo = Lang.PipetteZMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                float zPosition = _axesComp.Axes.First(a => a.Name == axisSet.ZAxisName).CurrentPosition;
                // The coating Z axis is moved to SafeZ only when its current value is greater than
                // SafeZ by more than 0.01; a lower value is left unchanged.
                if (zPosition > param.SafeZ && Math.Abs(zPosition - param.SafeZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    operateSuccessed = _axesComp.AbsMove(axisSet.ZAxisName, param.SafeZ, 100, true, 60);
                    if (!operateSuccessed)
                    {
                        result.AlarmInfo = Lang.ZSafeMoveFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // These fixed extents define the measuring area. Its origin is the start position
                // minus half of each extent, and both the measurement moves and coatPosistion
                // below use that origin.
                float coatingPositionX = 124f;
                float coatingPositionY = 82f;
                //获取馒头形高度曲面
                if (param.ForceMeasure || !globalCultureDistanceMap.ContainsKey(param.CultureName))
                {
                    // The readings are collected in a new map, which replaces the one for this
                    // culture only after every read and the flatness check have passed.
                    Dictionary<Point, float> measuredMap = new Dictionary<Point, float>();
                    // GetMeasurePoint returns points relative to that origin. They become the keys
                    // of the height map, so they must stay in the same frame as coatPosistion.
                    List<Point> measurePoints = GetMeasurePoint(measure.MeasurePointType, measure.MeasureStepX, measure.MeasureStepY,
                        measure.MeasurePointCount, coatingPositionX, coatingPositionY);
                    measurePoints.ForEach(LogMeasurePoint);
                    // With OffsetX 0, a point.X of 200 gives an origin X of 200 - 124 / 2 = 138,
                    // so a measure point at X 10 is read at axis X 148.
                    float measureOriginX = point.X - (reverseX ? -1f : 1f) * coatingPositionX / 2f + measure.OffsetX;
                    float measureOriginY = point.Y - coatingPositionY / 2f + measure.OffsetY;

                    //[2]移动到最好测量点
                    for (int i = 0; i < measurePoints.Count; i++)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, true);
                        // The sensor offsets are already part of the origin, so each axis target
                        // is the relative measure point plus that offset origin.
                        operateSuccessed = _axesComp.AbsMove(axisSet.XAxisName, axisSet.YAxisName,
                            (reverseX ? -1f : 1f) * measurePoints[i].X + measureOriginX, measurePoints[i].Y + measureOriginY, 100, true);
                        if (!operateSuccessed)
                        {
                            result.AlarmInfo = Lang.MeasureMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        //获取距离
                        float distance = 0f;
                        operateSuccessed = _distaneMeasuresComp.GetDistance(measureAxises, ref distance, 5);
                        if (!operateSuccessed)
                        {
                            result.AlarmInfo = Lang.GetDistanceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        //判断距离是否大于Z轴最大距离
                        if (distance > measure.MaxDistance)
                        {
                            result.AlarmInfo = Lang.DistanceOutOfRange;
                            return result;
                        }
                        // Readings are keyed by the relative measure point, so a duplicate point
                        // returned by GetMeasurePoint would overwrite the earlier reading.
                        measuredMap[measurePoints[i]] = distance;
                    }

                    // Only the spread decides pass or fail, and the average is computed just for
                    // the log. For example, readings of 10.2, 10.5 and 10.9 give a range of 0.7,
                    // which fails when MaxFlatnessDeviation is 0.5.
                    float distanceAv = measuredMap.Values.Average();
                    float distanceMin = measuredMap.Values.Min();
                    float distanceMax = measuredMap.Values.Max();
                    float flatnessRange = distanceMax - distanceMin;
                    Logger.Info(string.Format("最大值最小值=== {0}，Average:{1}，最小值：{2}，最大值：{3}， 最大最小差:{4}",
                        measuredMap.Values.ToJson(), distanceAv, distanceMin, distanceMax, flatnessRange));

                    if (flatnessRange > measure.MaxFlatnessDeviation)
                    {
                        result.AlarmInfo = Lang.FlatnessOutOfRange;
                        return result;
                    }
                    // The key is CultureName alone, so a later call with the same name but a
                    // different StartPosition takes its heights from this map.
                    globalCultureDistanceMap[param.CultureName] = measuredMap;
                }

                Point coatPosistion = new Point();
                // Converts the coating center into the measuring frame by subtracting the
                // measuring origin without the sensor offset. For example, CenterX 220 with
                // point.X 200 gives 220 - (200 - 62) = 82, and CenterY 390 with point.Y 380 gives
                // 390 - (380 - 41) = 51.
                coatPosistion.X = (reverseX ? -1f : 1f) * (centerX - (point.X - (reverseX ? -1f : 1f) * coatingPositionX / 2f));
                coatPosistion.Y = centerY - (point.Y - coatingPositionY / 2f);

                float bestDistance = 0f;
                float minDistance = float.MaxValue;
                float distanceWithPoint = 0f;
                // The keys come from this run's measurement or from an earlier call with the same
                // CultureName. With an empty map, mapPoints[0] throws and the catch returns Fail.
                Point[] mapPoints = globalCultureDistanceMap[param.CultureName].Keys.ToArray();
                Point bestCandidatePoint = mapPoints[0];
                // The index is 1-based and is used only in the log line below.
                int bestCandidateIndex = 1;
                for (int i = 0; i < mapPoints.Length; i++)
                {
                    Point candidate = mapPoints[i];
                    // This is the plain Euclidean distance in the measuring frame, rounded to
                    // three decimals. The strict less-than keeps the first point on a tie, so
                    // among equally near points the earlier key wins.
                    distanceWithPoint = float.Parse(Math.Round(Math.Sqrt(
                        Math.Pow(coatPosistion.X - candidate.X, 2d) + Math.Pow(coatPosistion.Y - candidate.Y, 2d)), 3).ToString());
                    if (distanceWithPoint < minDistance)
                    {
                        minDistance = distanceWithPoint;
                        bestCandidatePoint = candidate;
                        bestCandidateIndex = i + 1;
                    }
                }
                bestDistance = globalCultureDistanceMap[param.CultureName][bestCandidatePoint];
                Logger.Info(string.Format("Nearest measure point index={0}, point={1}, distance={2}",
                    bestCandidateIndex, bestCandidatePoint.ToJson(), bestDistance));
                // The height comes from the single nearest reading, not from an average. For
                // example, a reading of 50 with ReferenceDistance 30 and MaterialDiameter 1.5
                // gives CoatingZ 18.5, and any CoatingZ passed in is overwritten.
                param.CoatingZ = bestDistance - measure.ReferenceDistance - param.MaterialDiameter;
                Logger.Info("CoatingParam=" + param.ToJson());

                #region 是否位置在范围内
                // Only the derived CoatingZ needs checking now, because the XY positions were
                // checked before any motion.
                axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(axisSet.ZAxisName, param.CoatingZ));
                if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }
                #endregion

                SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName, axisSet.ZAxisName }, true);
                // Moves X, Y and Z together to the first path point but stops 10 short of
                // CoatingZ; the next step covers the rest at speed 30 instead of 100.
                operateSuccessed = _axesComp.myMove(axisSet.XAxisName, axisSet.YAxisName, axisSet.ZAxisName,
                    points[0].X, points[0].Y, param.CoatingZ - 10f, 100, true);
                if (!operateSuccessed)
                {
                    result.AlarmInfo = Lang.CoatingStartMoveFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                operateSuccessed = _axesComp.AbsMove(axisSet.ZAxisName, param.CoatingZ, 30, true, 60);
                if (!operateSuccessed)
                {
                    result.AlarmInfo = Lang.CoatingZMoveFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // rowIndex 1 and 2 trace the path, and the first point is removed because the head
                // already stands on it.
                if (rowIndex == 1 || rowIndex == 2)
                {
                    points.Remove(points[0]);
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, true);

                    // The speed is truncated to an int, and 0 falls back to 30; for example 20.7
                    // becomes 20, while 0.4 becomes 0 and then 30.
                    int coatSpeed = (int)param.Speed == 0 ? 30 : (int)param.Speed;

                    // In merged mode, X and Y are linked and given a speed template and jog rate,
                    // and all points are sent with myMove without an interrupt check between them.
                    // If setup or any move fails, merging is switched off before returning.
                    if (isMergeMove)
                    {
                        string[] axisNames = new string[] { axisSet.XAxisName, axisSet.YAxisName };
                        operateSuccessed = _axesComp.SetMerge(axisNames, true);
                        operateSuccessed &= _axesComp.SetSpeedTemplate(axisSet.XAxisName, 2, coatSpeed, 15f, 45, 0.5f, 0.5f);
                        foreach (string axisName in axisNames)
                            operateSuccessed &= _axesComp.SetJograte(axisName, coatSpeed);
                        if (!operateSuccessed)
                        {
                            _axesComp.SetMerge(axisNames, false);
                            result.AlarmInfo = Lang.CoatingMoveFailed;
                            return result;
                        }
                        foreach (Point movePoint in points)
                        {
                            operateSuccessed = _axesComp.myMove(axisSet.XAxisName, axisSet.YAxisName, movePoint.X, movePoint.Y);
                            if (!operateSuccessed)
                            {
                                _axesComp.SetMerge(axisNames, false);
                                result.AlarmInfo = Lang.CoatingMoveFailed;
                                return result;
                            }
                        }
                        // After the last point is sent, the method sleeps 300 ms, waits on
                        // IsMoveStop for both axes and switches merging off. The run fails when
                        // any of these steps returns false or moveStopResult comes back true, and
                        // interrupts are checked only once, after the whole path.
                        Thread.Sleep(300);
                        bool moveStopResult = false;
                        HXAxis[] mergeAxes = axisNames.Select(an => _axesComp.Axes.First(a => a.Name == an)).ToArray();
                        operateSuccessed &= _axesComp.IsMoveStop(mergeAxes, ref moveStopResult, 100, 500, true);
                        operateSuccessed &= _axesComp.SetMerge(new string[] { axisSet.XAxisName, axisSet.YAxisName }, false);
                        if (!operateSuccessed | moveStopResult)
                        {
                            result.AlarmInfo = Lang.CoatingMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // Without merging, each point is a separate blocking XY move at coatSpeed,
                        // with an interrupt check after every move.
                        foreach (Point movePoint in points)
                        {
                            operateSuccessed = _axesComp.AbsMove(axisSet.XAxisName, axisSet.YAxisName, movePoint.X, movePoint.Y, coatSpeed, true);
                            if (!operateSuccessed)
                            {
                                result.AlarmInfo = Lang.CoatingMoveFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }
                else if (rowIndex == 3)
                {
                    // rowIndex 3 makes no XY moves: it lifts Z by JogHeight and lowers it back to
                    // CoatingZ JogCount times at speed 30, and with JogCount 0 or less nothing is
                    // repeated. Other rowIndex values take neither branch and go straight to the
                    // lift below.
                    for (int i = 0; i < param.JogCount; i++)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                        operateSuccessed = _axesComp.AbsMove(axisSet.ZAxisName, param.CoatingZ + param.JogHeight, 30, true, 60);
                        if (!operateSuccessed)
                        {
                            result.AlarmInfo = Lang.JogMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                        operateSuccessed = _axesComp.AbsMove(axisSet.ZAxisName, param.CoatingZ, 30, true, 60);
                        if (!operateSuccessed)
                        {
                            result.AlarmInfo = Lang.JogMoveFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                // Every pattern that gets this far ends by lifting Z to SafeZ at full speed.
                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                operateSuccessed = _axesComp.AbsMove(axisSet.ZAxisName, param.SafeZ, 100, true, 60);
                if (!operateSuccessed)
                {
                    result.AlarmInfo = Lang.ZSafeMoveFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                // The tip check is repeated after coating, and only when the tip is still reported
                // mounted is the result switched to Success.
                operateSuccessed = _tipsComp.CheckTipMound(axisSet.TipName, true, ref isTipExist);
                if (!operateSuccessed || !isTipExist)
                {
                    result.AlarmInfo = Lang.TipNotMounted;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, such as a parse failure, a missing axis name in First or an empty
                // map, leaves Result as Fail with the exception text as the alarm.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the indicator on every exit. If the token was cancelled before the task
                // started, Wait throws, and the empty catch absorbs that so the result is still
                // logged and returned.
                indicatorTokenSource.Cancel();
                try
                {
                    if (runIndicatorTask != null)
                    {
                        runIndicatorTask.Wait();
                    }
                }
                catch { }
                // Logs the result as it stands when the method returns, including after early
                // returns and exceptions.
                Logger.Info("Result=" + result.ToJson());
            }
        }
    }
}
