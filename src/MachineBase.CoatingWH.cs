/*
 * Runs one glue-coating task on the platform: it checks the machine state and the request, turns
 * the request into axis targets for the selected arms, moves the gripper out of the way, and
 * lowers the tips to their coating heights. It then either dabs the tips up and down in place or
 * traces the path built by GetMovePoint, raises the tips again and confirms they are still
 * mounted. When calibration is enabled, each arm's coating height comes from the nearest point of
 * a stored distance map for the recipe instead of from the request. A background MonitorCoating
 * task runs for the whole motion phase and is joined in the finally block. Every failure returns
 * early with AlarmInfo set and Result left at Fail.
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
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 涂胶
        /// <summary>
        /// Returns a result whose Result is Success only when every move and both tip checks pass;
        /// any other path, including exceptions, leaves Fail with AlarmInfo explaining the stop.
        /// </summary>
        public virtual HxResult Coating(CoatingMParamWH param)
        {
            SetLanguage();
            HxResult result = new HxResult();
            result.Information = GetMessageByLanguage("normal_start", "Start！") + param.TaskId.ToString();
            // Fail is the default because only the final success step changes it, so each early
            // return reports failure without setting Result again.
            result.Result = ResultType.Fail;
            bool checkStatus = false;
            bool isAllGriped = false;
            List<string> tipNames = null;
            Task taskMonitor = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The interrupt command is reset at the start of every call, before any motion begins.
            currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip gives a separate copy of the request, so the later rewrites of
            // StartRadius, StartHeight and CoatingHeights act on that copy and not on the caller's
            // object.
            string paramJson = JsonConvert.SerializeObject(param);
            MonitorMessage("Coating [In] " + paramJson);
            param = JsonConvert.DeserializeObject<CoatingMParamWH>(paramJson);
            // GluingWayType packs two settings: the last digit is the gluing mode and values below
            // 10 select merged (interpolated) XY motion, e.g. 2 gives mode 2 merged while 12 gives
            // mode 2 with point-by-point moves.
            int gluingMode = param.GluingWayType % 10;
            bool isMergeMove = param.GluingWayType < 10;
            bool isReverseX = IsReverseX;

            try
            {
                if (Model != ModelType.Choice)
                {
                    result.AlarmInfo = GetMessageByLanguage("error_psn_not_support", "PSN mode is not supported currently!");
                    return result;
                }
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_please_connect_first", "Please connect firstly!");
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_please_home_first", "Please home firstly!");
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_platform_emgStop", "Platform is in emergency stop mode! Please release firstly!");
                    return result;
                }

                // FindIndex is zero-based, so adding one gives the arm-set index used by
                // GetAxisSet; an id not in ArmIds yields 0.
                int armIndex = ArmIds.FindIndex(i => i == param.ArmIds[0]) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_platform_none_valid_arms", "Platform has no any valid arm is selected!");
                    return result;
                }
                // Arm ids must be non-empty, each between 1 and 10, and free of duplicates.
                if (!(param.ArmIds.Length != 0 && !param.ArmIds.Any(i => !(i >= 1 && i <= 10))
                    && param.ArmIds.Distinct().Count() == param.ArmIds.Length))
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_paramInvalid", "参数不合法！");
                    return result;
                }
                // Accepted ranges: both points non-zero, StartPoint not below EndPoint, and
                // neither above MaxPoint.
                if (!(param.StartPoint != 0 && param.EndPoint != 0 && !(param.StartPoint < param.EndPoint) && !(param.StartPoint > param.MaxPoint))
                    || param.EndPoint > param.MaxPoint)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_paramInvalid", "参数不合法！");
                    return result;
                }
                if (param.CoatingThickness == 0)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_paramInvalid", "参数不合法！") + "CoatingThickness";
                    return result;
                }

                // The raw start position is kept here because the calibration block below measures
                // from it, not from the arm-adjusted position written into param.
                float xStart = param.StartRadius;
                float yStart = param.StartHeight;
                Point3D basePoint = new Point3D(param.StartRadius, param.StartHeight, param.CoatingHeights[0], 0f);
                Point3D[] armPoints = param.ArmIds.Select(armId => GetArmPoint(armId, basePoint)).ToArray();
                float sumOffsetX = 0f;
                float sumOffsetY = 0f;
                param.ArmIds.ToList().ForEach(armId =>
                {
                    Point3D offset = GetArmOffset(armId);
                    sumOffsetX += offset.X;
                    sumOffsetY += offset.Y;
                });
                // The XY start becomes the first arm's point shifted by the mean of the selected
                // arms' offsets, e.g. two arms with X offsets 0 and 18 add 9 to the first arm's X.
                param.StartRadius = armPoints[0].X + sumOffsetX / param.ArmIds.Length;
                param.StartHeight = armPoints[0].Y + sumOffsetY / param.ArmIds.Length;
                // CoatingHeights is replaced with one Z per selected arm, taken from GetArmPoint
                // with the first requested height as the base Z.
                param.CoatingHeights = armPoints.Select(p => p.Z).ToArray();
                MonitorMessage("Coating param: " + JsonConvert.SerializeObject(param));

                Point startPoint = new Point { X = param.StartRadius, Y = param.StartHeight };
                List<Point> movePoints = GetMovePoint(gluingMode, startPoint, param.StartPoint, param.EndPoint, param.MaxPoint, param.MaxPoint);

                // Before anything moves, the start XY, the first arm's Z at SafeHeight and the
                // bounding box of the whole path are checked against the axis limits.
                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(axisSet.XName, param.StartRadius));
                checkPositions.Add(new AxisPos(axisSet.YName, param.StartHeight));
                checkPositions.Add(new AxisPos(axisSet.ZNames[param.ArmIds[0] - 1], param.SafeHeight));
                if (movePoints != null && movePoints.Count > 0)
                {
                    checkPositions.Add(new AxisPos(axisSet.XName, movePoints.Max(t => t.X)));
                    checkPositions.Add(new AxisPos(axisSet.XName, movePoints.Min(t => t.X)));
                    checkPositions.Add(new AxisPos(axisSet.YName, movePoints.Max(t => t.Y)));
                    checkPositions.Add(new AxisPos(axisSet.YName, movePoints.Min(t => t.Y)));
                }
                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                {
                    return result;
                }

                // All selected arms must report a mounted tip before coating; the names of the
                // failing tips go into the alarm.
                checkStatus = _tipsComp.CheckTipMound(param.ArmIds.Select(armId => axisSet.TipNames[armId - 1]), true, ref isAllGriped, ref tipNames);
                if (!checkStatus || !isAllGriped)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_adsorbTip", "取Tip失败！") + ": " + string.Join(";", tipNames);
                    return result;
                }

                // The monitor task gets cts.Token; the finally block passes cts to DisposeToken
                // and then waits for this task, so it is always joined before the call returns.
                taskMonitor = Task.Factory.StartNew(() => MonitorCoating(param, cts.Token), cts.Token);

                // startAxisNames holds only the Z axes of the selected arms and is lazily
                // evaluated, so each later use runs the lookup again.
                IEnumerable<string> startAxisNames = param.ArmIds.Select(armId => _axesComp.Axes.First(a => a.Name == axisSet.ZNames[armId - 1])).Select(a => a.Name);
                // Unlike startAxisNames, this covers every Z axis in the set, so unselected arms
                // sitting past SafeHeight are brought back to it as well.
                List<HXAxis> startAxis = axisSet.ZNames.Select(name => _axesComp.Axes.First(a => a.Name == name)).ToList();
                List<HXAxis> needRaisAxes = startAxis.FindAll(a => GetAxisCurrentPosition(a) > param.SafeHeight);
                if (needRaisAxes.Count > 0)
                {
                    SetCurrentMoveAxisNames(needRaisAxes.Select(a => a.Name), true);
                    checkStatus = _axesComp.MoveAbsSingleSync(needRaisAxes.Select(a => a.Name), Enumerable.Repeat(param.SafeHeight, needRaisAxes.Count).ToArray(), 100, true, 60);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                }

                // Because of the Model guard at the top, only Choice reaches this block.
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis rotateAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperRotateAxisName);
                    float rotatePos = GetAxisCurrentPosition(rotateAxis);
                    float liftPos = GetAxisCurrentPosition(_axesComp.Axes.First(a => a.Name == axisSet.LiftAxisName));
                    // The lift axis is driven to 0 only when it is positive by more than 0.01.
                    if (liftPos > 0f && Math.Abs(liftPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.LiftAxisName }, true);
                        checkStatus = _axesComp.MoveAbsSingleSync(axisSet.LiftAxisName, 0f, 100, true, 60);
                        if (!checkStatus)
                        {
                            result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                    }
                    // The gripper Z and rotation positions are read before the moves below, and
                    // each is compared with its target using its own tolerance.
                    float gripperZPos = GetAxisCurrentPosition(_axesComp.Axes.First(a => a.Name == axisSet.GripperZAxisName));
                    HXGripper hXGripper1 = (HXGripper)_grippersComp.gripperDic[axisSet.GripperName];
                    // The gripper is only cleared away when the coating start radius lies beyond
                    // the gripper's SafeRadius.
                    if (param.StartRadius > hXGripper1.SafeRadius)
                    {
                        if (!isGriped)
                        {
                            // isAllGriped is passed by ref and overwritten here, so its earlier
                            // value from the tip check no longer applies after this call.
                            checkStatus = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref isAllGriped, true);
                            if (checkStatus & isAllGriped)
                            {
                                HXAxis gripperAxis1 = _grippersComp.Axes.First(a => a.Name == axisSet.GripperOpenAxisName);
                                // The open axis is driven to 0 only when it is more than 0.1 away
                                // from 0.
                                if (Math.Abs(GetAxisCurrentPosition(gripperAxis1)) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperOpenAxisName }, true);
                                    checkStatus = _grippersComp.MoveGripperAbsSync(axisSet.GripperName, 0f, 100, 30f, 10);
                                    if (!checkStatus)
                                    {
                                        result.AlarmInfo = GetMessageByLanguage("", "Move is failure!");
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                            }
                        }
                        // The gripper Z is sent to AvoidHeight when it is more than 0.01 away,
                        // then the rotation is sent to AvoidAngle when it is more than 0.1 away.
                        if (Math.Abs(gripperZPos - hXGripper1.AvoidHeight) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.GripperZAxisName }, true);
                            checkStatus = _axesComp.MoveAbsSingleSync(axisSet.GripperZAxisName, hXGripper1.AvoidHeight, 100, true, 60);
                            if (!checkStatus)
                            {
                                result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                        }
                        if (Math.Abs(rotatePos - hXGripper1.AvoidAngle) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperRotateAxisName }, true);
                            checkStatus = _grippersComp.MoveRotateAbsSync(axisSet.GripperName, hXGripper1.AvoidAngle, 100, 0f, 60);
                            if (!checkStatus)
                            {
                                result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                        }
                    }
                }

                // Calibration replaces the arm-derived heights with measured ones: each tip's XY
                // is located in the recipe's distance map, and the stored distance at the nearest
                // map point sets that arm's height.
                if (param.IsCalibrationEnabled)
                {
                    float sensorWidth = 128f;
                    float sensorHeight = 85f;
                    if (!globalCultureDistanceMap.ContainsKey(param.RecipeName))
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_recipeNotFound", "Recipe is not found: ") + param.RecipeName;
                        return result;
                    }
                    string measureName = "DistanceMeasure1";
                    HXDistaneMeasure distaneMeasure = (HXDistaneMeasure)_distaneMeasuresComp.GetDevice(measureName);
                    if (distaneMeasure == null)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_distanceMeasureNotFound", "Distance measure is not found!");
                        return result;
                    }
                    Point3D refPoint = null;
                    // CalibrationPoint is a comma-separated list; only two or three values are
                    // accepted and any third value is ignored, and a non-numeric entry throws into
                    // the catch below.
                    float[] refValues = param.CalibrationPoint.Split(new char[] { ',' }).Select(s => float.Parse(s)).ToArray();
                    if (refValues.Length == 2 || refValues.Length == 3)
                    {
                        refPoint = new Point3D(refValues[0], refValues[1], 0f, 0f);
                    }
                    else
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_platform_none_valid_arms", "Platform has no any valid arm is selected!");
                        return result;
                    }
                    // The start is expressed relative to a corner placed half a sensor size from
                    // the reference point. For example, without X reversal, xStart 150 and
                    // reference X 200 give 150 - (200 - 64) = 14; with reversal, -(150 - (200 +
                    // 64)) = 114. In Y, yStart 100 and reference Y 80 give 100 - (80 - 42.5) =
                    // 62.5.
                    float direction = isReverseX ? -1f : 1f;
                    Point startOffset = new Point
                    {
                        X = direction * (xStart - (refPoint.X - direction * sensorWidth / 2f)),
                        Y = yStart - (refPoint.Y - sensorHeight / 2f)
                    };
                    Point[] tipPoints = new Point[param.ArmIds.Length];
                    float[] distances = new float[param.ArmIds.Length];
                    for (int i = 0; i < param.ArmIds.Length; i++)
                    {
                        // Each arm's tip sits 18 units further along X for each step its id is
                        // above the first selected arm's id.
                        tipPoints[i] = new Point
                        {
                            X = (param.ArmIds[i] - param.ArmIds[0]) * 18f + startOffset.X,
                            Y = startOffset.Y
                        };
                        float minDistance = float.MaxValue;
                        float distance = 0f;
                        Point[] mapPoints = globalCultureDistanceMap[param.RecipeName].Keys.ToArray();
                        Point nearestPoint = mapPoints[0];
                        // nearestIndex is one-based and only used in the log line.
                        int nearestIndex = 1;
                        for (int j = 0; j < mapPoints.Length; j++)
                        {
                            Point mapPoint = mapPoints[j];
                            // The Euclidean distance is rounded to three decimals, and the strict
                            // comparison keeps the earliest map point when two distances round to
                            // the same value.
                            distance = float.Parse(Math.Round(Math.Sqrt(Math.Pow(tipPoints[i].X - mapPoint.X, 2d) + Math.Pow(tipPoints[i].Y - mapPoint.Y, 2d)), 3).ToString());
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                nearestPoint = mapPoint;
                                nearestIndex = j + 1;
                            }
                        }
                        distances[i] = globalCultureDistanceMap[param.RecipeName][nearestPoint];
                        MonitorMessage(string.Format("Arm {0}: nearest point {1} {2}, distance {3}", param.ArmIds[i], nearestIndex, JsonConvert.SerializeObject(nearestPoint), distances[i]));
                    }
                    // Arm Z offsets are taken relative to the distance sensor's Z offset, so the
                    // measured distance and the arm's Z can be added directly.
                    basePoint = new Point3D(0f, 0f, -distaneMeasure.OffsetZ, 0f);
                    armPoints = param.ArmIds.Select(armId => GetArmPoint(armId, basePoint)).ToArray();
                    for (int i = 0; i < armPoints.Length; i++)
                    {
                        // Height = measured distance + arm Z - thickness, e.g. distance 30, arm Z
                        // 50 and thickness 2 give 78.
                        param.CoatingHeights[i] = distances[i] + armPoints[i].Z - param.CoatingThickness;
                    }
                    MonitorMessage("Coating heights: " + JsonConvert.SerializeObject(param.CoatingHeights));
                }

                // The final per-arm heights are returned in Details as strings, whether they came
                // from calibration or from the arm points.
                result.Details = param.CoatingHeights.Select(h => h.ToString()).ToList();
                checkPositions = new List<AxisPos>();
                // Only the largest coating height is range-checked, and only against the first Z
                // axis in the set.
                checkPositions.Add(new AxisPos(axisSet.ZNames[0], param.CoatingHeights.Max()));
                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                {
                    return result;
                }

                // Mode 3 coats in place at the start XY and does not use movePoints.
                if (gluingMode == 3)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XName, axisSet.YName }, true);
                    checkStatus = _axesComp.MoveAbsSync(axisSet.XName, axisSet.YName, param.StartRadius, param.StartHeight, 100, true);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    SetCurrentMoveAxisNames(startAxisNames, true);
                    // Each tip first moves at speed 100 to 5 units short of its coating height,
                    // then approaches the height itself at speed 30.
                    checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, param.CoatingHeights.Select(p => p - 5).ToArray(), 100, true, 60);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, param.CoatingHeights, 30, true, 60);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    // Each cycle lifts the tips by UpDownDistance and returns them to the coating
                    // height; a TipUpDownTimes of 0 skips the cycles.
                    for (int zz = 0; zz < param.TipUpDownTimes; zz++)
                    {
                        SetCurrentMoveAxisNames(startAxisNames, true);
                        checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, param.CoatingHeights.Select(p => p - param.UpDownDistance).ToArray(), 30, true, 60);
                        if (!checkStatus)
                        {
                            result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                        checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, param.CoatingHeights, 30, true, 60);
                        if (!checkStatus)
                        {
                            result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                    }
                }
                else
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XName, axisSet.YName }, true);
                    // The other modes begin at the path's first point; mode 0 stops after lowering
                    // the tips, with no XY travel.
                    checkStatus = _axesComp.MoveAbsSync(axisSet.XName, axisSet.YName, movePoints[0].X, movePoints[0].Y, 100, true);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    SetCurrentMoveAxisNames(startAxisNames, true);
                    checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, param.CoatingHeights.Select(p => p - 5).ToArray(), 100, true, 60);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, param.CoatingHeights, 30, true, 60);
                    if (!checkStatus)
                    {
                        result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    if (gluingMode > 0)
                    {
                        // The first point is dropped because the axes already stand on it, and the
                        // path then continues from the second point.
                        movePoints.Remove(movePoints[0]);
                        SetCurrentMoveAxisNames(new string[] { axisSet.XName, axisSet.YName }, true);
                        // A ValveActionSpeed that truncates to 0 falls back to a speed of 30.
                        int valveActionSpeed = (int)param.ValveActionSpeed == 0 ? 30 : (int)param.ValveActionSpeed;
                        if (isMergeMove)
                        {
                            string[] axesName = new string[] { axisSet.XName, axisSet.YName };
                            // Merged motion needs the merge flag, the triggered move mode on X and
                            // the speed on both axes. If any of these fail, the merge is turned
                            // off again before returning.
                            checkStatus = _axesComp.SetMerge(axesName, true);
                            checkStatus &= _axesComp.SetMoveMode(axisSet.XName, AxisMoveMode.RoughHpsTriggerNoReset, valveActionSpeed, 15f, 45, 0.5f, 0.5f);
                            foreach (string axisName in axesName)
                                checkStatus &= _axesComp.SetSpeed(axisName, valveActionSpeed);
                            if (!checkStatus)
                            {
                                _axesComp.SetMerge(axesName, false);
                                result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                                return result;
                            }
                            // The merged moves are queued back to back without waiting, so the
                            // path runs as one continuous motion.
                            foreach (Point p in movePoints)
                            {
                                checkStatus = _axesComp.MoveMergeAbs(axisSet.XName, axisSet.YName, p.X, p.Y);
                                if (!checkStatus)
                                {
                                    _axesComp.SetMerge(axesName, false);
                                    result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                                    return result;
                                }
                            }
                            // After the short pause, IsMoveStop waits for both axes to stop. The
                            // merge is then switched off even if that wait failed, because &=
                            // evaluates both sides.
                            Thread.Sleep(300);
                            bool isMoving = false;
                            HXAxis[] xAndYAxes = axesName.Select(a => _axesComp.Axes.First(o => o.Name == a)).ToArray();
                            checkStatus &= _axesComp.IsMoveStop(xAndYAxes, ref isMoving, 100, 500, true);
                            checkStatus &= _axesComp.SetMerge(new string[] { axisSet.XName, axisSet.YName }, false);
                            if (!checkStatus | isMoving)
                            {
                                result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                        }
                        else
                        {
                            // Without merging, each point is a separate synchronous move at the
                            // valve speed, followed by an interrupt check.
                            foreach (Point p in movePoints)
                            {
                                checkStatus = _axesComp.MoveAbsSync(axisSet.XName, axisSet.YName, p.X, p.Y, valveActionSpeed, true);
                                if (!checkStatus)
                                {
                                    result.AlarmInfo = GetMessageByLanguage("alarm_moveAxisFail", "移动轴失败！");
                                    return result;
                                }
                                if (CheckAndResponseInterruptSignal(result, out result) == false)
                                    return result;
                            }
                        }
                    }
                }

                SetCurrentMoveAxisNames(startAxisNames, true);
                // Only the selected arms' Z axes are raised back to SafeHeight after coating.
                checkStatus = _axesComp.MoveAbsSingleSync(startAxisNames, Enumerable.Repeat(param.SafeHeight, startAxisNames.Count()).ToArray(), 100, true, 60);
                if (!checkStatus)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_moveFailed", "移动失败！");
                    return result;
                }
                if (CheckAndResponseInterruptSignal(result, out result) == false)
                    return result;
                // The tips are checked again after coating, and success requires every selected
                // arm to still have its tip mounted.
                checkStatus = _tipsComp.CheckTipMound(param.ArmIds.Select(armId => axisSet.TipNames[armId - 1]), true, ref isAllGriped, ref tipNames);
                if (!checkStatus || !isAllGriped)
                {
                    result.AlarmInfo = GetMessageByLanguage("alarm_adsorbTip", "取Tip失败！") + ": " + string.Join(";", tipNames);
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text is kept in AlarmInfo and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // This runs on every return path, including the early validation returns where no
                // monitor task was started.
                DisposeToken(cts);
                try
                {
                    if (taskMonitor != null)
                        taskMonitor.Wait();
                }
                catch (Exception) { }
                // The returned result is always logged, mirroring the input log at the start of
                // the call.
                MonitorMessage("Coating [Out] " + JsonConvert.SerializeObject(result));
            }
        }
        #endregion
    }
}
