/*
 * Runs one coating operation on an arm. It checks the machine state and the parameters, checks the
 * motion targets against the axis and tip ranges, and sets up the transpose, push and gripper
 * axes. It then drives the tips down onto the object and lifts them back. Parameters pass through
 * a JSON copy that the method rewrites: tip heights and spacings come from the tip configuration,
 * and when MXJC is set, Z0 is recomputed for each tip from a culture distance map and the CCD
 * offset. The last digit of rowAndColumn picks the motion: 3 dabs repeatedly at X0, while any
 * other value touches down once and, for values above 0, steps X through the points from
 * GetMovePoint. Each motion step records the moving axes, checks the move result and the interrupt
 * signal, and returns an alarm text on failure, while a power monitor runs in the background until
 * the finally block cancels it.
 */
using DriverLib.Engine;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// NoInlining keeps Coating as its own stack frame, so it shows by name in stack traces,
        /// including the text the catch block writes into AlarmInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Coating(CoatingMParamSH param)
        {
            SetLanguage();

            // hs is the single result object. Every early return hands it back with AlarmInfo set.
            HxResult hs = new HxResult();
            hs.Information = param.rowAndColumn.ToString();
            // Result starts as Fail and is set to Success only on the last line of the try block,
            // so each early return and the catch block report failure without setting it again.
            hs.Result = ResultType.Fail;

            bool stepOk = false;
            bool stateMatched = false;
            Task monitorTask = null;
            List<string> retTipNames = null;
            // The token from this source is passed to the power monitor. The finally block cancels
            // it on every exit path, both success and failure.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // The pending interrupt command is cleared at the start, so a command left over from
            // an earlier operation cannot stop this run at its first interrupt check.
            currentInterruptCammand = InterruptCammand.None;

            // The serialize/deserialize round trip makes param a new instance. The later writes to
            // HandingZ, HandingY, HandingSpeed and Z0 therefore change this copy and not the
            // object the caller passed in.
            string paramJson = JsonConvert.SerializeObject(param);
            Debug.WriteLine($"jsonString2={paramJson}");
            param = JsonConvert.DeserializeObject<CoatingMParamSH>(paramJson);

            // Only the last decimal digit selects the motion branch. For example, rowAndColumn 23
            // gives Column 3 (the repeated dab at X0), 20 gives 0 (a single touch with no sweep),
            // and 21 gives 1 (a touch followed by a sweep).
            int Column = param.rowAndColumn % 10;

            try
            {
                // The four state checks run in this order, so the first unmet condition decides
                // the alarm text: connection, then initialization, then homing, then emergency
                // stop.
                if (!Connected)
                {
                    hs.AlarmInfo = GetConnectInfo();
                    return hs;
                }

                if (!isInitialize)
                {
                    hs.AlarmInfo = GetLanguageResource("NotInitialized");
                    return hs;
                }

                if (!isHome)
                {
                    hs.AlarmInfo = GetLanguageResource("NotHomed");
                    return hs;
                }

                if (isEMGStop)
                {
                    hs.AlarmInfo = GetLanguageResource("EMGStop");
                    return hs;
                }

                // ArmIds is searched for the requested id, and the zero-based position is turned
                // into a one-based arm number. An id that is not found gives FindIndex −1, so
                // armIndex becomes 0, and the check below relies on GetAxisSetByArmId returning
                // null for that case.
                int armIndex = ArmIds.FindIndex(id => id == param.ArmId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSetByArmId(armIndex);
                //准备、检查、添加安全处理
                if (axisSet == null || armIndex > ArmNum)
                {
                    hs.AlarmInfo = GetLanguageResource("ParameterError");
                    return hs;
                }

                // Tip locations are one-based. The list must be non-empty, each entry must lie in
                // 1..tipsMaxNum, and no entry may repeat. For example, {1, 3, 3} is rejected
                // because Distinct leaves two values for three entries.
                if (param.TipsLocation.Length == 0 ||
                    param.TipsLocation.Any(t => t < 1 || t > tipsMaxNum) ||
                    param.TipsLocation.Distinct().Count() !=
                    param.TipsLocation.Length)
                {
                    hs.AlarmInfo = GetLanguageResource("TipsError");
                    return hs;
                }

                // The check passes only when both values are non-zero and F_Speed ≤ F_Area ≤
                // Accmut. For example, F_Area 5, F_Speed 2, Accmut 10 passes, while F_Area 12
                // fails because it exceeds Accmut.
                if (!(param.F_Area != 0 && param.F_Speed != 0 &&
                    param.F_Area >= param.F_Speed &&
                    param.F_Area <= param.Accmut)
                    || param.F_Speed > param.Accmut)
                {
                    hs.AlarmInfo = GetLanguageResource("FSpeedError");
                    return hs;
                }

                if (param.Diameters == 0)
                {
                    hs.AlarmInfo = GetLanguageResource("ZeroError");
                    return hs;
                }

                // This limit of 200 applies to the HandingSpeed values as the caller sent them,
                // because the lines below replace the array with values read from the tip
                // configuration.
                if (param.HandingSpeed.Any(t => t > 200))
                {
                    hs.AlarmInfo = GetLanguageResource("SpeedError");
                    return hs;
                }

                float x0 = param.X0;
                float y0 = param.Y0;

                Point3D checkPoint = new Point3D(param.X0,
                param.Y0,
                param.Z0[0], 0);

                // Tipsdtp is indexed with t − 1 because tip locations are one-based. The result
                // holds one point per requested tip, in the order the caller gave.
                Point3D[] ppp = param.TipsLocation.Select(t =>
                {
                    Point p = _ConfigComp.Tipsdtp[t - 1];
                    return new Point3D(p.X, p.Y);
                }).ToArray();

                // HandingZ, HandingY and HandingSpeed are taken from these configuration points.
                // HandingZ is the average Z over the selected tips, HandingY is the Y of the first
                // tip, and HandingSpeed is each tip's D value. The HandingSpeed array is later
                // used as the tip spacing target.
                param.HandingZ = ppp.Average(t => t.Z);

                param.HandingY = ppp[0].Y;
                param.HandingSpeed = ppp.Select(t => t.D).ToArray();

                Debug.WriteLine($"Z0={JsonConvert.SerializeObject(param)}");
                Point cccpp = new Point();
                cccpp.X = param.X0;
                cccpp.Y = param.Y0;
                Point originP = cccpp;
                // The sweep points are built from X0/Y0, the column digit, F_Area, F_Speed and
                // Accmut, where Accmut is passed for both of the last two arguments. The else
                // motion branch further down reads moveP[0] and the remaining points.
                List<Point> moveP = GetMovePoint(Column, originP,
                param.F_Area, param.F_Speed,
                param.Accmut, param.Accmut);

                List<AxisPos> listAx = new List<AxisPos>();
                List<AxisPos> listTp = new List<AxisPos>();

                // listAx gathers X axis targets and listTp gathers tip targets, so that both range
                // checks can run before anything moves. X0 is always checked.
                listAx.Add(new AxisPos(axisSet.XAxisName, param.X0));//X0

                listTp.Add(new AxisPos(axisSet.YAxisName, param.Y0));//Y0

                if (moveP != null && moveP.Count > 0)
                {
                    listAx.Add(new AxisPos(axisSet.XAxisName, moveP.Max(t => t.X)));//Xmax
                    listAx.Add(new AxisPos(axisSet.XAxisName, moveP.Min(t => t.X)));//Xmin

                    // The object height is looked up for the first tip at the largest and the
                    // smallest Y of the sweep. Each lookup adds two checks: its Z against the
                    // first tip name and its D against the tip name at index TipsAll.Count − 1.
                    checkPoint = new Point3D(param.X0, moveP.Max(t => t.Y), param.Z0[0], 0);

                    Point3D cmaxP = (Point3D)_tipsComp.GetActualObjectHeight(param.TipsLocation[0],
                    checkPoint, param.HandingSpeed, false);

                    listTp.Add(new AxisPos(axisSet.TipNames[0], cmaxP.Z));
                    listTp.Add(new AxisPos(axisSet.TipNames[_tipsComp.TipsAll.Count - 1], cmaxP.D));


                    checkPoint = new Point3D(param.X0, moveP.Min(t => t.Y), param.Z0[0], 0);

                    Point3D cminP = (Point3D)_tipsComp.GetActualObjectHeight(param.TipsLocation[0],
                    checkPoint, param.HandingSpeed, false);

                    listTp.Add(new AxisPos(axisSet.TipNames[0], cminP.Z));
                    listTp.Add(new AxisPos(axisSet.TipNames[_tipsComp.TipsAll.Count - 1], cminP.D));

                }
                // If the range helper returns false, it has written its alarm into hs through the
                // out argument, and that result is returned unchanged. The same pattern is used by
                // every range and interrupt check in this method.
                if (!CheckAxisPosIsInRange(listAx, hs, out hs))
                {
                    return hs;
                }

                // The handling height is checked on the first selected tip's axis. Z0.Max() is
                // checked here only when MXJC is off, because with MXJC the Z0 values are
                // recomputed below and then checked on their own.
                listTp.Add(new AxisPos(axisSet.TipAxisNames[param.TipsLocation[0] - 1], param.HandingZ));

                if (!param.MXJC)
                    listTp.Add(new AxisPos(axisSet.TipAxisNames[param.TipsLocation[0] - 1],
                    param.Z0.Max()));

                if (!CheckTipPosIsInRange(listTp, hs, out hs))
                {
                    return hs;
                }

                // Before any motion, the selected tips are checked for mounting, using their
                // one-based numbers as strings. A failure or a state mismatch lists the reported
                // tip names, joined by ':'.
                stepOk = _tipsComp.CheckTipMound(param.TipsLocation.Select(t => t.ToString()), true, ref stateMatched, ref retTipNames);
                if (!(stepOk && stateMatched))
                {
                    hs.AlarmInfo = GetLanguageResource("TCheckError") + string.Join(":", retTipNames);
                    return hs;
                }

                // The power monitor starts only after all checks have passed, so the early returns
                // above never create a task. The finally block cancels it through the shared
                // token.
                monitorTask = Task.Factory.StartNew(() => MonitorPowerStatus(cancellationTokenSource.Token), cancellationTokenSource.Token);

                IEnumerable<string> tips = param.TipsLocation.Select(t => _tipsComp.TipsAll[t - 1].Name);

                // The tip axes that are of CCD, OA or Distance type are raised to HandingZ at
                // speed 100 before any horizontal axis moves. When there are none, this step is
                // skipped.
                List<HXAxis> axis = axisSet.TipAxisNames.Select(t => _axesComp.GetAxis(t)).ToList();//all axs

                List<HXAxis> matchedAxis = axis.FindAll(t => t.TypeEnt == HXAxisType.CCD ||
                t.TypeEnt == HXAxisType.OA || t.TypeEnt == HXAxisType.Distance); //matched axs

                var moveaxs = matchedAxis.Select(t => t.Name);

                if (matchedAxis.Count > 0)
                {
                    SetCurrentMoveTipNames(moveaxs, true);
                    stepOk = _tipsComp.MoveAbsZ(moveaxs, Enumerable.Repeat(param.HandingZ, matchedAxis.Count()).ToArray(),
                    100);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("TipAxisMoveFailed");
                        return hs;
                    }
                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }
                }


                // First throws if no axis has the configured name. That exception ends up in the
                // catch block and becomes the alarm text.
                HXAxis gripperYAxis = _grippersComp.Axes.First(t => t.Name == axisSet.GripperAxisYName);

                float gripperYPos = gripperYAxis.ActualCoordinate;

                float transposePos =
                _axesComp.Axes.First(t => t.Name == axisSet.TransposeAxisName).ActualCoordinate;

                // The transpose axis is driven back to 0 only when it stands above 0.01. Positive
                // readings at or below 0.01, and all negative readings, leave it where it is.
                if (transposePos > 0 && Math.Abs(transposePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.TransposeAxisName }, true);
                    stepOk = _axesComp.MoveAbsZ(axisSet.TransposeAxisName,
                    0f, 100, true, 60);
                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("NoZeroError_X");
                        return hs;
                    }
                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }
                }

                float pushPos = _axesComp.Axes.First(t => t.Name == axisSet.PushAxis).ActualCoordinate;

                HXGripper gripper = (HXGripper)_grippersComp.GetGripperByID(axisSet.GripperName);

                // Gripper preparation runs only when the start X lies beyond the gripper's
                // WorkingDistance. Closer starts skip the timer, push and Y adjustments entirely.
                if (param.X0 > gripper.WorkingDistance)
                {
                    if (!isGriped)
                    {
                        // When no grip is recorded, the gripper is checked for an object in hand.
                        // If the check succeeds and the state matches, the timer axis is reset to
                        // 0 whenever it is more than 0.1 away from 0.
                        stepOk = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref stateMatched, true);
                        if (stepOk & stateMatched)
                        {
                            var timerAxis = _grippersComp.Axes.First(t => t.Name == axisSet.TimerAxisName);
                            if (Math.Abs(timerAxis.ActualCoordinate) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.TimerAxisName }, true);
                                stepOk = _grippersComp.MoveAbsZ(axisSet.GripperName,
                                0f, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    hs.AlarmInfo = GetLanguageResource("ShizhenResetFailed");
                                    return hs;
                                }
                                if (!CheckAndResponseInterruptSignal(hs, out hs))
                                {
                                    return hs;
                                }
                            }
                        }
                    }

                    // The push axis is moved to PushDistance when it is off by more than 0.01. The
                    // gripper Y axis below uses a looser tolerance of 0.1 against HeightY.
                    if (Math.Abs(pushPos - gripper.PushDistance) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.PushAxis }, true);
                        stepOk = _axesComp.MoveAbsZ(axisSet.PushAxis,
                        gripper.PushDistance, 100, true, 60);
                        if (!stepOk)
                        {
                            hs.AlarmInfo = GetLanguageResource("NoZeroError_Q");
                            return hs;
                        }
                        if (!CheckAndResponseInterruptSignal(hs, out hs))
                        {
                            return hs;
                        }
                    }

                    if (Math.Abs(gripperYPos - gripper.HeightY) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisYName }, true);
                        stepOk = _grippersComp.MoveAbsZ(axisSet.GripperName,
                        gripper.HeightY, 100, 0f, 60);
                        if (!stepOk)
                        {
                            hs.AlarmInfo = GetLanguageResource("NoZeroError_Y");
                            return hs;
                        }
                        if (!CheckAndResponseInterruptSignal(hs, out hs))
                        {
                            return hs;
                        }
                    }

                }
                //CCD
                if (param.MXJC)
                {
                    // These image dimensions are used only to shift the plate origin by half an
                    // image: 64 in X and 42.5 in Y.
                    float imageWidth = 128;
                    float imageHeight = 85;
                    {
                        // With MXJC set, the FileName must be a key in globalCultureDistanceMap.
                        // The point-to-value map stored under that key supplies the value for each
                        // tip.
                        if (!globalCultureDistanceMap.ContainsKey(param.FileName))
                        {
                            hs.AlarmInfo = GetLanguageResource("PlateLoadError") + param.FileName;
                            return hs;
                        }

                        string ccdOAName = "CCD";
                        HXDistaneMeasure ccdMeasure = (HXDistaneMeasure)_distaneMeasuresComp.GetAll(ccdOAName);
                        if (ccdMeasure == null)
                        {
                            hs.AlarmInfo = GetLanguageResource("CCDNameParamError");
                            return hs;
                        }

                        Point3D origin = null;
                        Point3D target = null;
                        float[] points;
                        // plateLocations is comma-separated text, and only its first two numbers
                        // are used as the origin. Two or three values are accepted. Text that
                        // float.Parse cannot read throws, and the catch block reports it.
                        points = param.plateLocations.Split(new char[] { ',' }).Select(float.Parse).ToArray();
                        if (points.Length == 2 || points.Length == 3)
                        {
                            origin = new Point3D(points[0], points[1], 0, 0);
                            target = new Point3D(points[0] + ccdMeasure.AreaLenth, points[1] + ccdMeasure.AreaWidth, 0, 0);
                        }
                        else
                        {
                            hs.AlarmInfo = GetLanguageResource("ParameterError");
                            return hs;
                        }

                        Point originOffsetCCD = new Point();
                        // The start position is converted into CCD image coordinates, with the X
                        // sign flipped when IsReverseX is set. Worked example, not reversed: x0 =
                        // 100 and origin.X = 50 give 100 − (50 − 64) = 114; y0 = 40 and origin.Y =
                        // 30 give 40 − (30 − 42.5) = 52.5.
                        originOffsetCCD.X = (IsReverseX ? -1f : 1f) * (x0 - (origin.X - (IsReverseX ? -1f : 1f) * imageWidth / 2));
                        originOffsetCCD.Y = y0 - (origin.Y - imageHeight / 2);

                        Point point = originOffsetCCD;

                        Point[] ObjectInCCD_OriginOffsetABS_X = new Point[param.TipsLocation.Length];

                        float[] ObjectInCCD_Diameter = new float[param.TipsLocation.Length];
                        // 计算每个 ObjectInCCD 中 OriginOffsetABS 的 X 值
                        for (int ii = 0; ii < param.TipsLocation.Length; ii++)
                        {
                            Point OriginOffsetABS = new Point();
                            OriginOffsetABS.X = point.X;
                            // Each tip keeps the shared X and is offset in Y by its distance from
                            // the first tip. For example, with tips {2, 4} and Distance 9, the
                            // second tip sits 18 above point.Y.
                            OriginOffsetABS.Y = (param.TipsLocation[ii] - param.TipsLocation[0]) * param.Distance + point.Y;
                            ObjectInCCD_OriginOffsetABS_X[ii] = OriginOffsetABS;

                            // 寻找最近的点并计算其直径
                            float minDistance = float.MaxValue;
                            float pointDistance = 0;
                            // Every key of the map is a candidate, and the search keeps the
                            // closest one. An empty map throws at candidatePoints[0], which the
                            // catch block reports.
                            Point[] candidatePoints = globalCultureDistanceMap[param.FileName].Keys.ToArray();
                            Point nearestPoint = candidatePoints[0];
                            Point nextnearestPoint = null;
                            int nearestIndex = 1;
                            for (int k = 0; k < candidatePoints.Length; k++)
                            {
                                nextnearestPoint = candidatePoints[k];
                                // Distances are rounded to 3 decimals, and the strict < keeps the
                                // first of equal candidates. nearestIndex is the one-based index used only
                                // in the log.
                                pointDistance = float.Parse(Math.Round(Math.Sqrt(
                                  Math.Pow(ObjectInCCD_OriginOffsetABS_X[ii].X - nextnearestPoint.X, 2) +
                                  Math.Pow(ObjectInCCD_OriginOffsetABS_X[ii].Y - nextnearestPoint.Y, 2)
                                ), 3).ToString());

                                if (pointDistance < minDistance)
                                {
                                    minDistance = pointDistance;
                                    nearestPoint = nextnearestPoint;
                                    nearestIndex = k + 1;
                                }
                            }

                            // The value stored for the nearest map point becomes this tip's value
                            // in ObjectInCCD_Diameter.
                            ObjectInCCD_Diameter[ii] = globalCultureDistanceMap[param.FileName][nearestPoint];

                            Debug.WriteLine($"distanceMap 离散点{param.TipsLocation[ii]} 使用第{nearestIndex}个点数据 {JsonConvert.SerializeObject(nearestPoint)} =>直径的值是{ObjectInCCD_Diameter[ii]}");

                        }
                        // 创建 Point 对象
                        checkPoint = new Point3D(0, 0, -ccdMeasure.Zoffset, 0);
                        // ppp is rebuilt from the CCD offsets, with Z set to −Zoffset for every
                        // tip. The Column 3 branch later reads ppp[0].Z and ppp[0].D from this
                        // rebuilt array.
                        ppp = param.TipsLocation.Select((t, idx) => new Point3D(ObjectInCCD_OriginOffsetABS_X[idx].X, ObjectInCCD_OriginOffsetABS_X[idx].Y,
                        checkPoint.Z, 0)).ToArray();

                        for (int tkk = 0; tkk < ppp.Length; tkk++)
                        {
                            // Each tip's Z0 becomes the map value minus Zoffset minus Diameters.
                            // For example, 12.5 − 2 − 10 = 0.5. Z0 must hold at least one entry
                            // per selected tip.
                            param.Z0[tkk] = ObjectInCCD_Diameter[tkk] + ppp[tkk].Z - param.Diameters;
                        }

                        Debug.WriteLine($"CCD Operated Z0 value > {JsonConvert.SerializeObject(param.Z0)}");

                    }

                }
                // The largest Z0, which may have been changed by the CCD step, is checked on the
                // first tip axis before any tip descends.
                listAx = new List<AxisPos>();
                listAx.Add(new AxisPos(axisSet.TipAxisNames[0], param.Z0.Max()));
                if (!CheckTipPosIsInRange(listAx, hs, out hs))
                {
                    return hs;
                }


                // Column 3 dabs repeatedly at X0 without sweeping. Every other column touches down
                // once and then, if Column is above 0, steps through the remaining sweep points.
                if (Column == 3)
                {
                    float[] handlingSpacings = param.HandingSpeed;
                    float[] currentSpacings = _tipsComp.tips.SeparationDistance;
                    float firstTipZ = _tipsComp.GetAxis(axisSet.TipNames[param.TipsLocation[0] - 1]).ActualCoordinate;

                    bool spacingChanged = false;
                    // Each target spacing is compared with the current spacing at the same index,
                    // so currentSpacings must be at least as long as HandingSpeed. A single
                    // difference above 0.1 is enough to force the spacing move.
                    for (int ii = 0; ii < handlingSpacings.Length; ii++)
                    {
                        if (Math.Abs(handlingSpacings[ii] - currentSpacings[ii]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }

                    // The tips are re-spaced when the first selected tip is more than 0.1 away
                    // from ppp[0].Z or when any spacing differs. The non-short-circuit | evaluates
                    // both sides.
                    if (Math.Abs(firstTipZ - ppp[0].Z) > 0.1 | spacingChanged)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(ppp[0].D, handlingSpacings, 100);
                        if (!stepOk)
                        {
                            hs.AlarmInfo = GetLanguageResource("DSafeMoveFailed");
                            return hs;
                        }
                        if (!CheckAndResponseInterruptSignal(hs, out hs))
                        {
                            return hs;
                        }
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    stepOk = _axesComp.MoveAbsZ(axisSet.XAxisName,
                    param.X0, 100, true, 60);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("P1MoveFailed");
                        return hs;
                    }

                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }

                    SetCurrentMoveTipNames(tips, true);

                    // The tips go to Z0 at speed 100, and the next step repeats the same target at
                    // speed 30, before the dab cycles start.
                    stepOk = _tipsComp.MoveAbsZ(tips, param.Z0.Select(t => t).ToArray(), 100);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("D1MoveFailed");
                        return hs;
                    }

                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }

                    //先下落再上升
                    SetCurrentMoveTipNames(tips, true);

                    stepOk = _tipsComp.MoveAbsZ(tips, param.Z0, 30);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("D1MoveFailed");
                        return hs;
                    }

                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }

                    // Each cycle lifts the tips by ShieldDistanceOfOnce and lowers them back to
                    // Z0, both at speed 30. For example, F = 3 gives three lift-and-lower pairs,
                    // and F ≤ 0 gives none.
                    for (int i = 0; i < param.F; i++)
                    {
                        SetCurrentMoveTipNames(tips, true);

                        stepOk = _tipsComp.MoveAbsZ(tips, param.Z0.Select(t => t + ShieldDistanceOfOnce).ToArray(), 30);

                        if (!stepOk)
                        {
                            hs.AlarmInfo = GetLanguageResource("D1MoveFailed");
                            return hs;
                        }

                        if (!CheckAndResponseInterruptSignal(hs, out hs))
                        {
                            return hs;
                        }

                        SetCurrentMoveTipNames(tips, true);

                        stepOk = _tipsComp.MoveAbsZ(tips, param.Z0, 30);

                        if (!stepOk)
                        {
                            hs.AlarmInfo = GetLanguageResource("D1MoveFailed");
                            return hs;
                        }

                        if (!CheckAndResponseInterruptSignal(hs, out hs))
                        {
                            return hs;
                        }
                    }

                }
                else
                {

                    // The height at the first sweep point sets the target for this branch: sec.Z
                    // is compared with the first tip's position, and sec.D is the target of the
                    // spacing move.
                    Point3D fst = new Point3D(moveP[0].X, moveP[0].Y, param.Z0[0], 0);

                    Point3D sec = (Point3D)_tipsComp.GetActualObjectHeight(param.TipsLocation[0],
                    fst, param.HandingSpeed, false);

                    float[] handlingSpacings = param.HandingSpeed;
                    float[] currentSpacings = _tipsComp.tips.SeparationDistance;
                    float firstTipZ = _tipsComp.GetAxis(axisSet.TipNames[param.TipsLocation[0] - 1]).ActualCoordinate;

                    bool spacingChanged = false;
                    for (int ii = 0; ii < handlingSpacings.Length; ii++)
                    {
                        if (Math.Abs(handlingSpacings[ii] - currentSpacings[ii]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(firstTipZ - sec.Z) > 0.1 | spacingChanged)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);

                        stepOk = _tipsComp.MoveAbsZ(sec.D, handlingSpacings, 100);

                        if (!stepOk)
                        {
                            hs.AlarmInfo = GetLanguageResource("DSafeMoveFailed");
                            return hs;
                        }

                        if (!CheckAndResponseInterruptSignal(hs, out hs))
                        {
                            return hs;
                        }

                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    stepOk = _axesComp.MoveAbsZ(axisSet.XAxisName,
                    param.X0, 100, true, 60);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("P2MoveFailed");
                        return hs;
                    }

                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }

                    SetCurrentMoveTipNames(tips, true);

                    // The tips approach from above. They move fast to Z0 plus
                    // ShieldDistanceOfOnce, then slow, at speed 30, down onto Z0.
                    stepOk = _tipsComp.MoveAbsZ(tips, param.Z0.Select(t => t + ShieldDistanceOfOnce).ToArray(), 100);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("D1MoveFailed");
                        return hs;
                    }

                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }

                    SetCurrentMoveTipNames(tips, true);

                    stepOk = _tipsComp.MoveAbsZ(tips, param.Z0, 30);

                    if (!stepOk)
                    {
                        hs.AlarmInfo = GetLanguageResource("D1MoveFailed");
                        return hs;
                    }

                    if (!CheckAndResponseInterruptSignal(hs, out hs))
                    {
                        return hs;
                    }

                    // The first point is removed because the machine is already there. Each
                    // remaining point moves X at the coating speed and then repeats the spacing
                    // move at that point's height. Ccgz is truncated to an int, and 0 falls back
                    // to 30; for example, Ccgz 0.6 gives 30.
                    if (Column > 0)
                    {
                        moveP.Remove(moveP[0]);
                        int coatingms = (int)param.Ccgz == 0 ? 30 : (int)param.Ccgz;

                        foreach (var p1 in moveP)
                        {
                            fst = new Point3D(p1.X, p1.Y, param.Z0[0], 0);

                            sec = (Point3D)_tipsComp.GetActualObjectHeight(param.TipsLocation[0],
                            fst, param.HandingSpeed, false);

                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);

                            // Only the X axis is driven along the sweep. Each point's Y serves
                            // only to look up the height for the following tip move.
                            stepOk = _axesComp.MoveAbsZ(axisSet.XAxisName,
                            p1.X, coatingms, true, 60);

                            if (!stepOk)
                            {
                                hs.AlarmInfo = GetLanguageResource("P2MoveFailed");
                                return hs;
                            }

                            if (!CheckAndResponseInterruptSignal(hs, out hs))
                            {
                                return hs;
                            }

                            SetCurrentMoveTipNames(axisSet.TipNames, true);

                            stepOk = _tipsComp.MoveAbsZ(sec.D, handlingSpacings, 100);

                            if (!stepOk)
                            {
                                hs.AlarmInfo = GetLanguageResource("DSafeMoveFailed");
                                return hs;
                            }

                            if (!CheckAndResponseInterruptSignal(hs, out hs))
                            {
                                return hs;
                            }
                        }

                    }

                }

                // After either branch, all selected tips are lifted back to HandingZ at speed 100.
                SetCurrentMoveTipNames(tips, true);

                stepOk = _tipsComp.MoveAbsZ(tips, Enumerable.Repeat(param.HandingZ, tips.Count()).ToArray(), 100);

                if (!stepOk)
                {
                    hs.AlarmInfo = GetLanguageResource("TipAxisMoveFailed");
                    return hs;
                }

                if (!CheckAndResponseInterruptSignal(hs, out hs))
                {
                    return hs;
                }

                // The current tip motion record is cleared with null before the final mount check.
                SetCurrentMoveTipNames(null, true);

                // Mounting is checked again after the motion. Only if this check passes does the
                // method report Success.
                stepOk = _tipsComp.CheckTipMound(param.TipsLocation.Select(t => t.ToString()), true, ref stateMatched, ref retTipNames);
                if (!(stepOk && stateMatched))
                {
                    hs.AlarmInfo = GetLanguageResource("TCheckError") + string.Join(":", retTipNames);
                    return hs;
                }

                hs.Result = ResultType.Success;
                return hs;
            }
            catch (Exception e)
            {
                // Any exception leaves Result at Fail and puts the exception text into AlarmInfo.
                hs.AlarmInfo = e.ToString();
                return hs;
            }
            finally
            {
                // Cancelling the token tells the power monitor to stop, on every exit path.
                cancellationTokenSource.Cancel();

                try
                {
                    if (monitorTask != null)
                    {
                        // Task.Dispose throws when the task has not yet finished. The empty catch
                        // absorbs that, so the result is still returned.
                        monitorTask.Dispose();
                    }
                }
                catch (Exception)
                {
                }

                Debug.WriteLine($"参数重置为,{JsonConvert.SerializeObject(hs)}");
            }
        }
    }
}
