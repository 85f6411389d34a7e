/*
 * Runs one coating pass for a single arm. It checks the machine state and the request, maps each
 * plate's mound point into tip coordinates and range-checks every target. It then drives the tips,
 * the arm axes and the gripper through a fixed sequence of absolute moves, raises the tips and
 * checks them again. All work goes through the shared components _axesComp, _tipsComp,
 * _grippersComp and _distaneMeasuresComp and the machine's state flags, and every move follows the
 * same order: announce the moving names, move, return on a false result, then stop if
 * CheckAndResponseInterruptSignal returns false. In scan mode the plunge depths are replaced by
 * values looked up in globalCultureDistanceMap for the requested device. The last digit of Mode
 * chooses either a repeated plunge at the mound start or a plunge followed by steps along the
 * points from GetMovePoint, and Result becomes Success only after the final tip check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// The method returns a new HxResult whose Result starts as Fail. Every early return and
        /// every caught exception leaves it that way, so a caller sees Success only when the whole
        /// move sequence and the closing mound check have completed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Coating(CoatingMParamSH param)
        {
            SetLanguage();
            HxResult result = new HxResult();
            // Information holds the operation text and the caller's ArmId exactly as given, before
            // that id is turned into a 1-based position further down.
            result.Information = GetCoatingInfo() + param.ArmId.ToString();
            result.Result = ResultType.Fail;
            bool isOk = false;
            List<string> errTips = null;
            // taskDL stays null unless execution gets past the first tip mound check, and the
            // finally block waits on it only when it was created.
            Task taskDL = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The static interrupt command shared through MachineBase is cleared to None before
            // any check or motion of this run.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The serialized request is written to the start log and then deserialized into data.
            // data is therefore a separate object, and the depths and positions rewritten below
            // change data while leaving the caller's param as it was.
            string paramJson = JsonConvert.SerializeObject(param);
            LogGlobalClass.Instance?.Trace(GetCoatingStartLogs() + paramJson);
            var data = JsonConvert.DeserializeObject<CoatingMParamSH>(paramJson);
            // Only the last decimal digit of Mode is used, so Mode 13 gives 3 and takes the
            // repeated-plunge branch. C# keeps the sign of the remainder, so a negative Mode gives
            // zero or a negative mode, which takes the other branch without path steps.
            int mode = data.Mode % 10;
            try
            {
                // The four state checks run in this order, so the first failing condition decides
                // which alarm text is returned.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Convert.ToString(GetDriveErrText());
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Convert.ToString(GetHomeErrText());
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Convert.ToString(GetEMGErrText());
                    return result;
                }
                // FindIndex gives -1 when the id is absent, which makes ArmId 0. Otherwise ArmId
                // is the 1-based position in ArmIds: with ArmIds {5,7} and a requested id of 7 it
                // is 2. The same number indexes _axesComp and is compared with ArmNum.
                int ArmId = ArmIds.FindIndex(id => id == data.ArmId) + 1;
                AxisSet armAxes = _axesComp[ArmId];
                if (armAxes == null || ArmId > ArmNum)
                {
                    result.AlarmInfo = Convert.ToString(GetArmNoExistInfo());
                    return result;
                }
                #region 判断序列是否可实现
                // Plates must be non-empty and contain no 0 and no repeats. {1,3} passes, while
                // {1,0} and {2,2} fail; for {2,2} the HashSet holds one element for two entries.
                // Plate values are used later as 1-based indexes into TipNames.
                if (data.Plates.Length == 0 || data.Plates.Any(plate => plate == 0) || ((new HashSet<int>(data.Plates)).Count() != data.Plates.Length))
                {
                    result.AlarmInfo = Convert.ToString(GetParamInfo());
                    return result;
                }
                // This passes only when XIn and YIn are non-zero, XIn is not below YIn, XIn is not
                // above XOut and YIn is not above XOut. For example XIn 20, YIn 10, XOut 30
                // passes, while XIn 20 with YIn 25 fails.
                if (!(data.CoatingAreaXIn != 0 && data.CoatingAreaYIn != 0 && !(data.CoatingAreaXIn < data.CoatingAreaYIn) && !(data.CoatingAreaXIn > data.CoatingAreaXOut)) || (data.CoatingAreaYIn > data.CoatingAreaXOut))
                {
                    result.AlarmInfo = Convert.ToString(GetParamInfo());
                    return result;
                }
                // A zero PlateTopZ is rejected with the product-name text plus the tag shown,
                // although PlateTopZ is overwritten below by the mean of the mapped Z values.
                if (data.PlateTopZ == 0)
                {
                    result.AlarmInfo = Convert.ToString(GetProductNameEmptyInfo() + "AtlasOneWay");
                    return result;
                }
                // A zero in any spread distance rejects the request. MoundSpreadDistance is passed
                // to every Point3D2TipPosXYZ call and is compared with the tips' separation
                // distances before the spread moves.
                if (data.MoundSpreadDistance.Any(it => it == 0.0f))
                {
                    result.AlarmInfo = Convert.ToString(GetProductNameEmptyInfo() + "MoundSpreadDistance");
                    return result;
                }
                #endregion

                float MoundXFirstX = data.MoundXFirstX;
                float MoundXFirstY = data.MoundXFirstY;
                // PipettingZs must hold at least one value at this point; an empty array throws,
                // and the catch returns the exception text as AlarmInfo.
                Point3D moundPoint = new Point3D(data.MoundXFirstX, data.MoundXFirstY, data.PipettingZs[0], 0);

                // The mound start point is mapped once per plate in plate order, so pointArray[i]
                // belongs to data.Plates[i].
                Point3D[] pointArray = data.Plates.Select(id => _tipsComp.Point3D2TipPosXYZ(id, moundPoint, data.MoundSpreadDistance, false)).ToArray();
                {
                    // The mapped results overwrite the request. PlateTopZ becomes the mean of the
                    // mapped Z values (10 and 12 give 11), PipettingZ takes the first plate's
                    // mapped Y, and PipettingZs gets one mapped Z per plate, so its length now
                    // equals the plate count.
                    data.PlateTopZ = pointArray.Select(p3D => p3D.Z).Average();
                    data.PipettingZ = pointArray[0].Y;
                    data.PipettingZs = pointArray.Select(p3D => p3D.Z).ToArray();
                }
                LogGlobalClass.Instance?.Trace(GetPlateLocationZInfo() + JsonConvert.SerializeObject(data));
                Point startPoint = new Point();
                startPoint.X = data.MoundXFirstX;
                startPoint.Y = data.MoundXFirstY;
                // The path points for the chosen mode start at the mound's first X and Y. The list
                // may be null or empty; the range block below allows that, but the branch for
                // modes other than 3 reads its first element.
                List<Point> points = GetMovePoint(mode, startPoint, data.CoatingAreaXIn, data.CoatingAreaYIn, data.CoatingAreaXOut, data.CoatingAreaXOut);
                // axisPosInfo collects the X axis targets for CheckAxisPosIsInRange, and listTip
                // collects the Y axis and tip targets for CheckTipPosIsInRange.
                List<AxisPos> axisPosInfo = new List<AxisPos>();
                List<AxisPos> listTip = new List<AxisPos>();
                axisPosInfo.Add(new AxisPos(armAxes.XAxisName, data.MoundXFirstX));
                listTip.Add(new AxisPos(armAxes.YAxisName, data.MoundXFirstY));
                // When there are path points, the X axis is checked at both extremes of the path.
                // The first plate's mapping at each extreme is checked on the first tip with the
                // mapped X and on the tip indexed by the length of TipsAll minus one with the
                // mapped Y.
                if (points != null && points.Count() > 0)
                {
                    axisPosInfo.Add(new AxisPos(armAxes.XAxisName, points.Max(p => p.X)));
                    axisPosInfo.Add(new AxisPos(armAxes.XAxisName, points.Min(p => p.X)));

                    moundPoint = new Point3D(data.MoundXFirstX, points.Max(p => p.X), data.PipettingZs[0], 0);
                    var tipPos = _tipsComp.Point3D2TipPosXYZ(data.Plates[0], moundPoint, data.MoundSpreadDistance, false);
                    listTip.Add(new AxisPos(armAxes.TipNames[0], tipPos.X));
                    listTip.Add(new AxisPos(armAxes.TipNames[_tipsComp.TipsAll.Length - 1], tipPos.Y));

                    moundPoint = new Point3D(data.MoundXFirstX, points.Min(p => p.X), data.PipettingZs[0], 0);
                    tipPos = _tipsComp.Point3D2TipPosXYZ(data.Plates[0], moundPoint, data.MoundSpreadDistance, false);
                    listTip.Add(new AxisPos(armAxes.TipNames[0], tipPos.X));
                    listTip.Add(new AxisPos(armAxes.TipNames[_tipsComp.TipsAll.Length - 1], tipPos.Y));
                }

                // CheckAxisPosIsInRange can replace result through its out parameter, and on false
                // that returned result is passed straight back to the caller.
                if (!CheckAxisPosIsInRange(axisPosInfo, result, out result))
                {
                    return result;
                }
                // The first plate's tip is also checked at the raised height PipettingZ. Outside
                // scan mode it is also checked at the deepest plunge target; scan mode checks
                // depth again after recomputing the depths.
                listTip.Add(new AxisPos(armAxes.TipNames[data.Plates[0] - 1], data.PipettingZ));

                if (!data.ScanMode)
                    listTip.Add(new AxisPos(armAxes.TipNames[data.Plates[0] - 1], data.PipettingZs.Max()));//避免堆体浸入

                if (!CheckTipPosIsInRange(listTip, result, out result))
                {
                    return result;
                }
                // Before anything moves, the tips of all requested plates must pass CheckTipMound;
                // on failure errTips supplies the tip names that are joined into the alarm text.
                bool ret = _tipsComp.CheckTipMound(data.Plates.Select(plate => armAxes.TipNames[plate - 1]), true, ref isOk, ref errTips);
                if (!ret || !isOk)
                {
                    result.AlarmInfo = GetTipMoundError() + ", 需要移除的枪头: " + string.Join(",", errTips);
                    return result;
                }
                // An empty task is started and tied to cts. The finally block cancels cts and
                // waits on it, ignoring any exception from the wait.
                taskDL = Task.Factory.StartNew(() => { }, cts.Token);

                // needMoveTipNames is a deferred query, so each move that uses it evaluates it
                // again over TipNames. It names only the requested plates' tips, in plate order,
                // which matches the order of PipettingZs.
                var needMoveTipNames = data.Plates.Select(plate => armAxes.TipNames[plate - 1]);
                // Every tip of the arm, not only the requested ones, whose gripper reports
                // ArmZEnabled is first sent to PipettingZ at speed 100, so those tips start the
                // sequence from one common height.
                var allAxes = armAxes.TipNames.Select(name => _tipsComp.GetGripper(name)).ToList();
                var needMoveArms = allAxes.FindAll(a => a.ArmZEnabled);
                var needMoveArmNames = needMoveArms.Select(a => a.Name);
                if (needMoveArms.Count > 0)
                {
                    SetCurrentMoveTipNames(needMoveArmNames, true);

                    ret = _tipsComp.MoveAbsZ(needMoveArmNames, Enumerable.Repeat(data.PipettingZ, needMoveArms.Count).ToArray(),
                        100);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetHomeErrInfo());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // gripperZPos is read once here, before the gripper moves below, and it is the
                // value the later width comparison uses.
                HXAxis gripperAxis = _grippersComp.Axes.First(a => a.Name == armAxes.GripperAxisName);
                double gripperZPos = gripperAxis.ArmZPos;
                double armZPos = _axesComp.Axes.First(a => a.Name == armAxes.ZAxisName).ArmZPos;
                // The arm Z axis is sent to 0 only when its reading is positive and above 0.01;
                // zero or negative readings leave it where it is.
                if (armZPos > 0 && Math.Abs(armZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new String[] { armAxes.ZAxisName }, true);
                    ret = _axesComp.MoveAbsZ(armAxes.ZAxisName, 0.0f, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetZMoveError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                double rightArmPos = _axesComp.Axes.First(a => a.Name == armAxes.RLRWAxisName).ArmZPos; //右臂当前位置
                var currGripper = _grippersComp.GetGripper(armAxes.GripperName);
                // The gripper preparation runs only when the mound start X is greater than the
                // gripper's MinDistance.
                if (data.MoundXFirstX > currGripper.MinDistance)
                {
                    // When isGriped is false and CheckObjectInHand succeeds with isOk set, the
                    // gripper Z axis is returned to 0 if it is more than 0.1 away. The
                    // non-short-circuit & only combines two values that are already set.
                    if (!isGriped)
                    {
                        ret = _grippersComp.CheckObjectInHand(armAxes.GripperName, false, ref isOk, true);
                        if (ret & isOk)
                        {
                            var griper = _grippersComp.Axes.First(g => g.Name == armAxes.GripperZAxisName);
                            if (Math.Abs(griper.ArmZPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new String[] { armAxes.GripperZAxisName }, true);
                                ret = _grippersComp.MoveAbs(armAxes.GripperName, 0.0f, 100, 30.0f, 10);
                                if (!ret)
                                {
                                    result.AlarmInfo = Convert.ToString(GetOtherErrInfo());
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }

                    }
                    // The RLRW axis moves to the gripper's DistanceToArm only when the reading
                    // taken before this block is more than 0.01 away from it.
                    if (Math.Abs(rightArmPos - currGripper.DistanceToArm) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new String[] { armAxes.RLRWAxisName }, true);
                        ret = _axesComp.MoveAbsZ(armAxes.RLRWAxisName, currGripper.DistanceToArm, 100, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Convert.ToString(GetRLRWMoveError());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                    }
                    // The gripper is moved to its Width only when the reading taken before the
                    // gripper moves is more than 0.1 away.
                    if (Math.Abs(gripperZPos - currGripper.Width) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new String[] { armAxes.GripperAxisName }, true);
                        ret = _grippersComp.MoveAbs(armAxes.GripperName, currGripper.Width, 100, 0, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Convert.ToString(GetGripperZMoveError());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                if (data.ScanMode)
                {
                    // Half of each offset is applied when the camera corner is computed below, and
                    // the X half takes its sign from IsReverseX.
                    float tinyXOffset = 128; //2*64
                    float tinyYOffset = 85;
                    // Scan mode needs an entry for BaseDeviceID in globalCultureDistanceMap. That
                    // entry maps 2D points to the values used as zFocs.
                    if (!globalCultureDistanceMap.ContainsKey(data.BaseDeviceID))
                    {
                        result.AlarmInfo = Convert.ToString(GetBaseDeviceIdException()) + data.BaseDeviceID;
                        return result;
                    }
                    string distaneMeasureName = "PiezoSensor01";
                    var micro = _distaneMeasuresComp.GetUnit(distaneMeasureName);
                    if (micro == null)
                    {
                        result.AlarmInfo = Convert.ToString(GetDistaneMeasureError());
                        return result;
                    }
                    Point3D baseDevicePoint = null;
                    // BaseDevicePos is comma-separated text. Two or three numbers are accepted and
                    // only the first two are used, so "120,80" and "120,80,5" give the same point.
                    // Any other count returns the arm-not-exist text, and a non-numeric part makes
                    // float.Parse throw, which the catch reports.
                    float[] p = data.BaseDevicePos.Split(',').Select(x => float.Parse(x)).ToArray();
                    if (p.Length == 2 || p.Length == 3)
                    {
                        baseDevicePoint = new Point3D(p[0], p[1], 0, 0);
                    }
                    else
                    {
                        result.AlarmInfo = Convert.ToString(GetArmNoExistInfo());
                        return result;
                    }
                    Point cameraLefTop = new Point();
                    // With s = -1 when IsReverseX is set and 1 otherwise, X = s * (MoundXFirstX -
                    // (base.X - s * 64)) and Y = MoundXFirstY - (base.Y - 42.5). For example,
                    // MoundXFirstX 200, base.X 100 and s = 1 give 164, and MoundXFirstY 50 with
                    // base.Y 30 gives 62.5.
                    cameraLefTop.X = (this.IsReverseX ? -1.0f : 1.0f) * (MoundXFirstX - (baseDevicePoint.X - (this.IsReverseX ? -1.0f : 1.0f) * tinyXOffset / 2));
                    cameraLefTop.Y = MoundXFirstY - (baseDevicePoint.Y - tinyYOffset / 2);
                    Point cleftop = cameraLefTop;
                    Point[] clefts = new Point[data.Plates.Length];
                    float[] zFocs = new float[data.Plates.Length];
                    for (int i = 0; i < data.Plates.Length; i++)
                    {
                        clefts[i] = new Point();
                        clefts[i].X = cleftop.X;
                        // Each plate keeps the corner's X and shifts Y by its plate-number
                        // distance from the first plate times PlateLength: plates {2,4} with
                        // PlateLength 9 give Y offsets of 0 and 18.
                        clefts[i].Y = (data.Plates[i] - data.Plates[0]) * data.PlateLength + cleftop.Y;
                        float dMin = float.MaxValue;
                        var mapPoints = globalCultureDistanceMap[data.BaseDeviceID].Keys.ToArray();
                        Point point2D = mapPoints[0];
                        double d;
                        Point p2d = null;
                        int dInx = 1;
                        // A linear nearest-neighbour search over all map points. On equal
                        // distances the earlier point is kept. dInx is 1-based and only appears in
                        // the log. An empty map throws at mapPoints[0] above.
                        for (int j = 0; j < mapPoints.Length; j++)
                        {
                            p2d = mapPoints[j];
                            // The Euclidean distance is rounded to three decimals before it is
                            // compared, so distances that round to the same value count as equal.
                            d = Math.Round(Math.Pow(Math.Pow(clefts[i].X - p2d.X, 2) + Math.Pow(clefts[i].Y - p2d.Y, 2), 0.5), 3);
                            if (d < dMin)
                            {
                                dMin = (float)d;
                                point2D = p2d;
                                dInx = j + 1;
                            }
                        }
                        // The value stored for the nearest map point becomes this plate's zFocs
                        // entry.
                        zFocs[i] = globalCultureDistanceMap[data.BaseDeviceID][point2D];
                        LogGlobalClass.Instance?.Trace(string.Format(GetProductLogTest(), data.Plates[i], dInx, JsonConvert.SerializeObject(point2D), zFocs[i]));
                    }
                    // A point at the origin, offset in Z by the negated ObjectiveOffsetsZ of the
                    // measuring unit, is mapped through each plate's tip mapping; only the Z of
                    // each result is used.
                    moundPoint = new Point3D(0.0f, 0.0f, -micro.ObjectiveOffsetsZ, 0);
                    Point3D[] focusArray = data.Plates.Select(id => _tipsComp.Point3D2TipPosXYZ(id, moundPoint, data.MoundSpreadDistance, false)).ToArray();
                    for (int i = 0; i < focusArray.Length; i++)
                    {
                        // Each new depth is the looked-up value plus the mapped Z minus PlateTopZ,
                        // the mean computed earlier. For example 5 + 20 - 11 gives 14.
                        data.PipettingZs[i] = zFocs[i] + focusArray[i].Z - data.PlateTopZ;
                    }
                    LogGlobalClass.Instance?.Trace(GetProductPipettingZs() + JsonConvert.SerializeObject(data.PipettingZs));
                }
                {
                    // In both modes the deepest target is checked again on the first tip, so
                    // depths recomputed in scan mode are range-checked before any plunge.
                    listTip = new List<AxisPos>();
                    listTip.Add(new AxisPos(armAxes.TipNames[0], data.PipettingZs.Max()));
                    if (!CheckTipPosIsInRange(listTip, result, out result))
                    {
                        return result;
                    }
                }
                // Mode 3 plunges at the mound start and repeats the plunge. Other modes spread the
                // tips for the first path point, plunge, and for a positive mode step through the
                // remaining points.
                if (mode == 3)
                {
                    // The tips need re-spreading when any spread distance differs by more than 0.1
                    // from the tips' SeparationDistance at the same index; the loop stops at the
                    // first such difference.
                    float[] _SpreadDistanceOfArm = data.MoundSpreadDistance;
                    float[] _SeparationDistanceOfArm = _tipsComp.tips.SeparationDistance;
                    float _zTip1OfArm = _tipsComp.GetGripper(armAxes.TipNames[data.Plates[0] - 1]).ArmZPos;
                    bool isSeparationArm = false;
                    for (int i = 0; i < _SpreadDistanceOfArm.Length; i++)
                    {
                        if (Math.Abs(_SpreadDistanceOfArm[i] - _SeparationDistanceOfArm[i]) > 0.1)
                        {
                            isSeparationArm = true;
                            break;
                        }
                    }
                    // The spread move also runs when the first plate tip's ArmZPos is more than
                    // 0.1 from pointArray[0].X. Here | only combines two values that are already
                    // computed.
                    if (Math.Abs(_zTip1OfArm - pointArray[0].X) > 0.1 | isSeparationArm)
                    {
                        SetCurrentMoveTipNames(armAxes.TipNames, true);
                        // All tips of the arm go to the first plate's mapped Y with the requested
                        // spread, at speed 100.
                        ret = _tipsComp.MoveAbsZ(pointArray[0].Y, _SpreadDistanceOfArm, 100);
                        if (!ret)
                        {
                            result.AlarmInfo = Convert.ToString(GetTipMovUPError());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    SetCurrentMoveAxisNames(new String[] { armAxes.XAxisName }, true);
                    // The arm X axis goes to the mound start X at speed 100 before the tips
                    // descend.
                    ret = _axesComp.MoveAbsZ(armAxes.XAxisName, data.MoundXFirstX, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetMovError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveTipNames(needMoveTipNames, true);
                    // The plunge has two stages: first to each target minus 1 at speed 100, then
                    // to the exact targets at speed 30.
                    ret = _tipsComp.MoveAbsZ(needMoveTipNames, data.PipettingZs.Select(pz => pz - 1).ToArray(), 100);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetTipMovError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveTipNames(needMoveTipNames, true);
                    ret = _tipsComp.MoveAbsZ(needMoveTipNames, data.PipettingZs, 30);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetTipMovError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // Each of the AtlasTwoTimes repeats backs off to target minus 1 and returns to
                    // the target at speed 30. A value of 2 adds four tip moves, and zero or less
                    // adds none.
                    for (int i = 0; i < data.AtlasTwoTimes; i++)
                    {
                        SetCurrentMoveTipNames(needMoveTipNames, true);
                        ret = _tipsComp.MoveAbsZ(needMoveTipNames, data.PipettingZs.Select(pz => pz - 1).ToArray(),
                            30);
                        if (!ret)
                        {
                            result.AlarmInfo = Convert.ToString(GetTipMovError());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        SetCurrentMoveTipNames(needMoveTipNames, true);
                        ret = _tipsComp.MoveAbsZ(needMoveTipNames, data.PipettingZs,
                            30);
                        if (!ret)
                        {
                            result.AlarmInfo = Convert.ToString(GetTipMovError());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                else
                {
                    // points[0] needs GetMovePoint to have returned at least one point; a null or
                    // empty list throws here, and the catch reports the exception.
                    Point3D p3D = new Point3D(points[0].X, points[0].Y, data.PipettingZs[0], 0);
                    Point3D pos = _tipsComp.Point3D2TipPosXYZ(data.Plates[0], p3D, data.MoundSpreadDistance, false);
                    float[] _SpreadDistanceOfArm = data.MoundSpreadDistance;
                    float[] _SeparationDistanceOfArm = _tipsComp.tips.SeparationDistance;
                    float _zTip1OfArm = _tipsComp.GetGripper(armAxes.TipNames[data.Plates[0] - 1]).ArmZPos;
                    bool isSeparationArm = false;
                    for (int i = 0; i < _SpreadDistanceOfArm.Length; i++)
                    {
                        if (Math.Abs(_SpreadDistanceOfArm[i] - _SeparationDistanceOfArm[i]) > 0.1)
                        {
                            isSeparationArm = true;
                            break;
                        }
                    }
                    // This is the same re-spread test as in mode 3, but measured against the first
                    // path point's mapping instead of the mound start mapping.
                    if (Math.Abs(_zTip1OfArm - pos.X) > 0.1 | isSeparationArm)
                    {
                        SetCurrentMoveTipNames(armAxes.TipNames, true);
                        ret = _tipsComp.MoveAbsZ(pos.Y, _SpreadDistanceOfArm, 100);
                        if (!ret)
                        {
                            result.AlarmInfo = Convert.ToString(GetTipMovUPError());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    SetCurrentMoveAxisNames(new String[] { armAxes.XAxisName }, true);
                    // X still goes to the mound start X; the first path point only affects the
                    // spread move above.
                    ret = _axesComp.MoveAbsZ(armAxes.XAxisName, data.MoundXFirstX, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetMovError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveTipNames(needMoveTipNames, true);
                    ret = _tipsComp.MoveAbsZ(needMoveTipNames, data.PipettingZs.Select(pz => pz - 1).ToArray(), 100);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetTipMovError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveTipNames(needMoveTipNames, true);
                    ret = _tipsComp.MoveAbsZ(needMoveTipNames, data.PipettingZs, 30);
                    if (!ret)
                    {
                        result.AlarmInfo = Convert.ToString(GetTipMovError());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // The first point was used for the plunge, so it is removed. Remove deletes
                    // the first equal element, and points[0] is itself that match. Four points
                    // therefore give three steps of two moves each.
                    if (mode > 0)
                    {
                        points.Remove(points[0]);
                        // A SlowSpeedOfZ of 0 falls back to 30; any other value is used as given
                        // for the X steps along the path.
                        int zSpeed1 = data.SlowSpeedOfZ == 0 ? 30 : data.SlowSpeedOfZ;

                        foreach (Point pathPoint in points)
                        {
                            p3D = new Point3D(pathPoint.X, pathPoint.Y, data.PipettingZs[0], 0);
                            pos = _tipsComp.Point3D2TipPosXYZ(data.Plates[0], p3D, data.MoundSpreadDistance, false);

                            SetCurrentMoveAxisNames(new String[] { armAxes.XAxisName }, true);
                            // Each step sends the arm X to the point's X at the slow speed and
                            // then re-spreads the tips at the point's mapped Y.
                            ret = _axesComp.MoveAbsZ(armAxes.XAxisName, pathPoint.X, zSpeed1, true, 60);
                            if (!ret)
                            {
                                result.AlarmInfo = Convert.ToString(GetMovError());
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            SetCurrentMoveTipNames(armAxes.TipNames, true);
                            ret = _tipsComp.MoveAbsZ(pos.Y, _SpreadDistanceOfArm, 100);
                            if (!ret)
                            {
                                result.AlarmInfo = Convert.ToString(GetTipMovUPError());
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }

                // After either branch, the requested tips go back to PipettingZ, the first plate's
                // mapped Y, at speed 100.
                SetCurrentMoveTipNames(needMoveTipNames, true);
                ret = _tipsComp.MoveAbsZ(needMoveTipNames, Enumerable.Repeat(data.PipettingZ, needMoveTipNames.Count()).ToArray(),
                    100);
                if (!ret)
                {
                    result.AlarmInfo = Convert.ToString(GetHomeErrInfo());
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                SetCurrentMoveTipNames(null, true);
                // The closing mound check repeats the first check on the same tips, and only when
                // it passes does Result become Success.
                ret = _tipsComp.CheckTipMound(data.Plates.Select(plate => armAxes.TipNames[plate - 1]), true, ref isOk, ref errTips);
                if (!ret || !isOk)
                {
                    result.AlarmInfo = GetTipMoundError() + ", 需要移除的枪头: " + string.Join(",", errTips);
                    return result;
                }
                result.Result = ResultType.Success;
            }
            catch (Exception e)
            {
                // An exception keeps Result at Fail, and AlarmInfo holds the exception's ToString
                // text, which includes the stack trace.
                result.AlarmInfo = e.ToString();
            }
            finally
            {
                // This runs on every exit, including the early returns. It cancels cts, waits on
                // taskDL if it was created while ignoring wait errors, and logs the final result
                // as JSON.
                cts.Cancel();
                try
                {
                    if (taskDL != null)
                    {
                        taskDL.Wait();
                    }
                }
                catch (Exception)
                {
                }
                LogGlobalClass.Instance?.Trace(GetCoatingLogs() + JsonConvert.SerializeObject(result));
            }
            return result;

        }
    }
}
