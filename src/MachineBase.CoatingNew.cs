/*
 * Runs one coating pass for a single arm and returns an HxResult that stays Fail, with AlarmInfo
 * set, unless every step succeeds. It first rejects unsupported models, a bad machine state and
 * bad parameters, then range-checks every planned target and confirms a tip is mounted. It then
 * starts a background tip-check task and parks the gripper or Yg axis according to the model. Next
 * it lowers Z to EtchOffsetZ and, when IsEtch is set, derives a dip depth from the nearest mapped
 * point. Finally it either dips in place or traces an XY path, and checks the tip again. Every
 * motion is followed by an interrupt check, and the finally block always stops the tip-check task
 * and logs the result.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 涂布
        /// </summary>
        /// <param name="param">涂布参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HxResult Coating_New(CoatingMParam param)
        {
            SetLanguage();
            // Every early return below keeps Result as Fail and only fills AlarmInfo. Information
            // carries coatingNum / 10 under integer division, so 13 gives 1.
            var ret = new HxResult()
            {
                Information = $"{"涂布参数错误,优先级别:可继续"}:{param.coatingNum / 10}",
                Result = ResultType.Fail,
            };

            Task tipCheckTask = null;
            var cancelTip = new CancellationTokenSource();
            string paramJson = "";
            // Clears the shared interrupt command before any motion starts;
            // CheckAndResponseInterruptSignal is consulted after every move below.
            currentInterruptCammand = InterruptCammand.None;
            //临时使用json转换的方法
            paramJson = JsonConvert.SerializeObject(param);

            WriteLog($"{Bing.Datas.LanguageHelper.GetText("以下参数在未匹配前为初始默认值", Properties.Resources.ResourceManager)}:" + paramJson);
            // The round trip through JSON makes param refer to a new instance, so the
            // TipOffsetZOffset written in the etch branch never changes the caller's object.
            param = JsonConvert.DeserializeObject<CoatingMParam>(paramJson);
            // coatingNum packs two values: the last digit selects the motion pattern, and any
            // value below 10 enables merged XY motion. For example, 13 gives pattern 3 without
            // merge, and 2 gives pattern 2 with merge.
            int coatingIdx = param.coatingNum % 10;
            bool isUseMerge = param.coatingNum < 10;

            try
            {
                bool isok = false;
                // Of the three admitted models, X1 takes the gripper-preparation branch below,
                // while Lite_Choice and T200 take the Yg-parking branch.
                if (Model != ModelType.Lite_Choice && Model != ModelType.T200 && Model != ModelType.X1)
                {
                    ret.AlarmInfo = "此流程仅支持T200、LiteChoice机型，当前机型暂不支持";
                    return ret;
                }

                if (!Connected)
                {
                    ret.AlarmInfo = (GetConnectInfo());
                    return ret;
                }
                if (!isInitialize)
                {
                    ret.AlarmInfo = ("设备未初始化!");
                    return ret;
                }

                if (!isHome)
                {
                    ret.AlarmInfo = ("设备未归零!");
                    return ret;
                }

                if (isEMGStop)
                {
                    ret.AlarmInfo = ("设备急停中!");
                    return ret;
                }

                // The arm index is 1-based. An ArmId missing from ArmIds makes FindIndex return
                // -1, so 0 is passed to GetAxisSet.
                var current_Idx = ArmIds.FindIndex(x => x == param.ArmId) + 1;
                var axisset = _axesComp.GetAxisSet(current_Idx);
                if (axisset == null || current_Idx > ArmNum)
                {
                    ret.AlarmInfo = ("设备轴配置错误!");
                    return ret;
                }

                // Requires a non-zero InkVolume and TipOffsetZ, and the order EtchOffsetZ <=
                // TipOffsetZ <= InkZ. With EtchOffsetZ 10, TipOffsetZ 15 and InkZ 20 the check
                // passes, while TipOffsetZ 25 fails it.
                if (param.InkVolume == 0f || param.TipOffsetZ == 0f || param.TipOffsetZ < param.EtchOffsetZ ||
                    param.TipOffsetZ > param.InkZ ||
                    param.EtchOffsetZ > param.InkZ)
                {
                    ret.AlarmInfo = ("设置参数错误!");
                    return ret;
                }

                // AspirateVacuum is also subtracted in the TipOffsetZOffset formula of the etch
                // branch.
                if (param.AspirateVacuum == 0)
                {
                    ret.AlarmInfo = $"{"喷嘴吸取参数错误"}" + "!";
                    return ret;
                }

                var isEtchByCoating = param.IsEtch;

                float offsetPositionX = param.ReleasePositionX;
                float offsetPositionY = param.ReleasePositionY;
                var releasePoint = new Point();
                releasePoint.SetX(param.ReleasePositionX);
                releasePoint.SetY(param.ReleasePositionY);

                var releasePointF = releasePoint;
                // Builds the XY path from the release point, the per-axis counts and intervals,
                // and the pattern digit. Only the first point of this list is used as an approach
                // point, in the non-pattern-3 branch.
                List<Point> etchPositions = GetMovePoint(coatingIdx, releasePointF, param.releaseCountX, param.releaseIntervalX, param.releaseCountY, param.releaseIntervalY);

                var allpos = new List<AxisPos> {
                       new AxisPos(axisset.Axis_X_Name, param.ReleasePositionX),
                    new AxisPos(axisset.Axis_Y_Name, param.ReleasePositionY),
                    new AxisPos(axisset.Axis_Z_Name_Tips, param.TipOffsetZ),
                    new AxisPos(axisset.Axis_Z_Name, param.InkZ)
                };

                // Adding only the per-axis max and min of the path is enough, because
                // CheckAxisPosIsInRange receives each value per axis. If every extreme is in
                // range, every intermediate point is too.
                if (etchPositions != null && etchPositions.Count() > 0)
                {
                    allpos.Add(new AxisPos(axisset.Axis_Y_Name, etchPositions.Max(q => q.Y)));
                    allpos.Add(new AxisPos(axisset.Axis_Y_Name, etchPositions.Min(q => q.Y)));
                    allpos.Add(new AxisPos(axisset.Axis_X_Name, etchPositions.Max(q => q.X)));
                    allpos.Add(new AxisPos(axisset.Axis_X_Name, etchPositions.Min(q => q.X)));
                }

                // The check receives ret and hands back a replacement through out ret, so any
                // alarm it sets is what gets returned.
                if (!CheckAxisPosIsInRange(allpos, ret, out ret))
                {
                    return ret;
                }
                bool isMound = false;
                bool inHand = false;
                // Both flags must be true: the tip is mounted and inHand is reported true.
                isMound = _tipsComp.CheckTipMound(axisset.Axis_Zt_Name, true, ref inHand);
                if (!isMound || !inHand)
                {
                    ret.AlarmInfo = "机械手抓取吸嘴失败，请重新抓取";
                    return ret;
                }
                // The task runs alongside the whole motion sequence. Its token is cancelled, and
                // the task awaited, only in the finally block, whatever the exit path.
                tipCheckTask = Task.Factory.StartNew(tipNotPickUpRunCancel, cancelTip.Token);

                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    //涂布机械手选择
                    var griperAxis = _grippersComp.Axes.First(r => r.Axis == Coating_Assist2Arm);
                    var gripperXPos = GetAxisPos(griperAxis);

                    var ztPos = GetAxisPos(_axesComp.Axes.First(r => r.Axis == axisset.Axis_Zt_Name));
                    // Because of the first condition, Zt is homed only when it sits above 0.01. A
                    // reading of 0.5 triggers the move, whereas 0.005 or any negative position
                    // leaves Zt alone.
                    if (ztPos > 0 && Math.Abs(ztPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisset.Axis_Zt_Name }, true);
                        isok = _axesComp.AbsMoveStop(axisset.Axis_Zt_Name, 0f, onlyWaitPosStop: true);
                        if (!isok)
                        {
                            ret.AlarmInfo = "移动Z轴回零时出现错误！";
                            return ret;
                        }

                        if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                    }

                    var ygPos = GetAxisPos(_axesComp.Axes.First(r => r.Axis == axisset.Axis_Yg_Name));
                    HXGripper hXGripper = (HXGripper)_grippersComp[Coating_Assist2Arm];
                    // The gripper is prepared only when the release X lies beyond the gripper's
                    // ready position; otherwise nothing is moved here.
                    if (param.ReleasePositionX > hXGripper.GriperReadyPosition)
                    {
                        // When isGriped is false and the gripper reports an object in hand, the
                        // rotation axis is turned back to 0 if it is more than 0.1 off.
                        if (!isGriped)
                        {
                            isok = _grippersComp.CheckObjectInHand(Coating_Assist2Arm, false, ref inHand, true);
                            if (isok && inHand)
                            {
                                var rotAxis = _grippersComp.Axes.First(r => r.Axis == Coating_Assist2ArmRot);
                                if (Math.Abs(GetAxisPos(rotAxis)) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { Coating_Assist2ArmRot }, true);
                                    isok = _grippersComp.AbsMoveStop(Coating_Assist2ArmRot, 0f, 100, 30f, 10);
                                    if (!isok)
                                    {
                                        ret.AlarmInfo = "AcaisAfterTipRot轴移动到0位失败";
                                        return ret;
                                    }

                                    if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                                }
                            }
                        }
                        // Yg is moved to CaisAfterDispensePosition only when it is more than 0.01
                        // away from it.
                        if (Math.Abs(ygPos - hXGripper.CaisAfterDispensePosition) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisset.Axis_Yg_Name }, true);
                            isok = _axesComp.AbsMoveStop(axisset.Axis_Yg_Name, hXGripper.CaisAfterDispensePosition);
                            if (!isok)
                            {
                                ret.AlarmInfo = "CaisAfterDispensePosition";
                                return ret;
                            }

                            if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                        }
                        // The gripper X axis uses a looser 0.1 tolerance against
                        // GriperReadyPosition.
                        if (Math.Abs(gripperXPos - hXGripper.GriperReadyPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { Coating_Assist2Arm }, true);
                            isok = _grippersComp.AbsMoveStop(Coating_Assist2Arm, hXGripper.GriperReadyPosition);
                            if (!isok)
                            {
                                ret.AlarmInfo = "AcaisAfterTipRot轴移动到0位失败";
                                return ret;
                            }

                            if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                        }

                    }
                    else
                    {
                        //不预备工具
                    }

                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    var ygPos = GetAxisPos(_axesComp.Axes.First(r => r.Axis == axisset.Axis_Yg_Name));
                    // As with Zt above, Yg is homed only from positions above 0.01.
                    if (ygPos > 0 && Math.Abs(ygPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisset.Axis_Yg_Name }, true);
                        isok = _axesComp.AbsMoveStop(axisset.Axis_Yg_Name, 0f, onlyWaitPosStop: true);
                        if (!isok)
                        {
                            ret.AlarmInfo = "移动Y轴回零时出现错误！";
                            return ret;
                        }

                        if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                    }
                }

                var zAxisPos = GetAxisPos(_axesComp.Axes.First(r => r.Axis == axisset.Axis_Z_Name));
                // Z is lowered to EtchOffsetZ only when it is currently higher by more than 0.01.
                // For example, with EtchOffsetZ 20, a Z of 30 moves down, while a Z of 15 is left
                // where it is.
                if (zAxisPos > param.EtchOffsetZ && Math.Abs(zAxisPos - param.EtchOffsetZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisset.Axis_Z_Name }, true);
                    isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ);
                    if (!isok)
                    {
                        ret.AlarmInfo = $"{"移动Z轴到蚀刻板预备位时出现错误！"}";
                        return ret;
                    }

                    if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                }

                // Only this branch writes TipOffsetZOffset. Without IsEtch, the dips in pattern 3
                // use whatever value arrived in the request.
                if (isEtchByCoating)
                {
                    var etchBox = new
                    {
                        w = 128,
                        h = 85
                    };

                    // globalCultureDistanceMap maps each code to a table of points and their
                    // distance values, and the nearest point's value drives the dip depth.
                    if (!globalCultureDistanceMap.ContainsKey(param.EtchBoxCoorCode))
                    {
                        ret.AlarmInfo = $"{Bing.Datas.LanguageHelper.GetText("没有找到Code值 ", Properties.Resources.ResourceManager)}:{param.EtchBoxCoorCode} {Bing.Datas.LanguageHelper.GetText("的真空吸附坐标组", Properties.Resources.ResourceManager)}";
                        return ret;
                    }

                    var distanceSensor = _distaneMeasuresComp.HXdistaneMeasures["DistanceMeasure0"];
                    if (distanceSensor == null)
                    {
                        ret.AlarmInfo = $"{Bing.Datas.LanguageHelper.GetText("找不到距离传感器", Properties.Resources.ResourceManager)}";
                        return ret;
                    }

                    Point3D etchpoint = null;
                    Point3D etchpoint1 = null;
                    // VacOriginPointOffset must hold two or three comma-separated numbers, and
                    // only the first two are used. Text that float.Parse rejects throws here, and
                    // the outer catch turns that into the returned alarm.
                    var offsetValues = param.VacOriginPointOffset.Split(',').Select(q => float.Parse(q)).ToArray();
                    if (offsetValues.Length == 2 ||
                        offsetValues.Length == 3)
                    {
                        // etchpoint is the raw offset, while etchpoint1 adds the distance sensor's
                        // model X and Y to it.
                        etchpoint = new Point3D(offsetValues[0], offsetValues[1], 0f, 0f);
                        etchpoint1 = new Point3D(offsetValues[0] + distanceSensor.Model.X, offsetValues[1] + distanceSensor.Model.Y, 0f, 0f);
                    }
                    else
                    {
                        ret.AlarmInfo = $"{Bing.Datas.LanguageHelper.GetText("真空吸坐标偏移量参数错误：", Properties.Resources.ResourceManager)}:{param.VacOriginPointOffset}";
                        return ret;
                    }
                    var shiftedPoint = new Point();
                    // Shifts the release point by the offset less half of w and h. For example,
                    // release X 100 with offset X 12.5 gives 100 - (12.5 - 64) = 151.5, and
                    // release Y 50 with offset Y 8 gives 50 - (8 - 42.5) = 84.5.
                    shiftedPoint.SetX(offsetPositionX - (etchpoint.X - etchBox.w / 2f));
                    shiftedPoint.SetY(offsetPositionY - (etchpoint.Y - etchBox.h / 2f));
                    var beforePoint = shiftedPoint;
                    float rowDistance = 0;
                    float minDistance = float.MaxValue;
                    float pointDistance = 0;
                    // An empty point table for this code makes mapPoints[0] throw, which the outer
                    // catch turns into the returned alarm.
                    var mapPoints = globalCultureDistanceMap[param.EtchBoxCoorCode].Keys.ToArray();
                    var nearestPoint = mapPoints[0];
                    Point mapPoint = null;
                    var mapDistances = new Dictionary<Point, float>();
                    var nearestIndex = 1;
                    for (int i = 0; i < mapPoints.Length; i++)
                    {
                        mapPoint = mapPoints[i];
                        // Uses the Euclidean distance rounded to three decimals by formatting and
                        // re-parsing. The strict less-than keeps the earliest point on ties, and
                        // nearestIndex is 1-based for the log only.
                        pointDistance = (float.Parse(Math.Pow(Math.Pow(((beforePoint.X) - (mapPoint.X)), 2) + Math.Pow(((beforePoint.Y) - (mapPoint.Y)), 2), 0.5000).ToString("#0.000")));
                        mapDistances.Add(mapPoint, pointDistance);
                        if (pointDistance < minDistance)
                        {
                            minDistance = pointDistance;
                            nearestPoint = mapPoint;
                            nearestIndex = i + 1;
                        }
                    }
                    rowDistance = globalCultureDistanceMap[param.EtchBoxCoorCode][nearestPoint];
                    WriteLog($"机台Code:{param.coatingNum},-->真空坐标第-{nearestIndex}-->真空坐标:{JsonConvert.SerializeObject(nearestPoint)},标准距离为：{rowDistance}");
                    // Dip depth is the mapped distance minus the sensor's model Z minus
                    // AspirateVacuum. For example, 40 - 25 - 5 gives 10, so pattern 3 dips to
                    // EtchOffsetZ + 10.
                    param.TipOffsetZOffset = (rowDistance - (float)distanceSensor.Model.Z - param.AspirateVacuum);
                    WriteLog($"机台Code:{param.coatingNum},-->计算得来Z轴偏移量为为:{JsonConvert.SerializeObject(param)}");
                }

                // Replaces the earlier target list, so this second range check covers only Z at
                // EtchOffsetZ.
                allpos = new List<AxisPos>()
                {
                         new AxisPos( axisset.Axis_Z_Name,   param.EtchOffsetZ),
                };


                if (!CheckAxisPosIsInRange(allpos, ret, out ret))
                {
                    return ret;
                }

                // Pattern 3 coats in place. It moves XY to the release point, brings Z to 10 below
                // EtchOffsetZ, then to EtchOffsetZ with the extra argument 30.
                if (coatingIdx == 3)
                {
                    SetCurrentMoveAxisNames(new string[] { axisset.Axis_X_Name, axisset.Axis_Y_Name }, true);
                    isok = _axesComp.LinearAbsMoveStop(axisset.Axis_X_Name, axisset.Axis_Y_Name, param.ReleasePositionX, param.ReleasePositionY, onlyWaitPosStop: true);
                    if (!isok)
                    {
                        ret.AlarmInfo = "移动到蚀刻板起始位置时出错！";
                        return ret;
                    }

                    if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                    SetCurrentMoveAxisNames(new string[] { axisset.Axis_Z_Name }, true);
                    isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ - 10, onlyWaitPosStop: true);
                    if (!isok)
                    {
                        ret.AlarmInfo = "移动Z轴时出现错误！";
                        return ret;
                    }

                    if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                    SetCurrentMoveAxisNames(new string[] { axisset.Axis_Z_Name }, true);
                    isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ, 30, onlyWaitPosStop: true);
                    if (!isok)
                    {
                        ret.AlarmInfo = "移动Z轴时出现错误！";
                        return ret;
                    }

                    if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                    // Each cycle goes to EtchOffsetZ + TipOffsetZOffset and back to EtchOffsetZ.
                    // With EtchOffsetZ 20, an offset of 10 and CoatingFrequency 2, Z visits 30,
                    // 20, 30, 20; a count of 0 or less skips dipping.
                    for (int i = 0; i < param.CoatingFrequency; i++)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisset.Axis_Z_Name }, true);
                        isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ + param.TipOffsetZOffset, 30, onlyWaitPosStop: true);
                        if (!isok)
                        {
                            ret.AlarmInfo = "移动Z轴时出现错误！";
                            return ret;
                        }

                        if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                        isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ, 30, onlyWaitPosStop: true);
                        if (!isok)
                        {
                            ret.AlarmInfo = "移动Z轴时出现错误！";
                            return ret;
                        }

                        if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                    }
                }
                else
                {
                    // The other patterns approach the first path point with X, Y and Z together,
                    // stopping Z at 10 below EtchOffsetZ. A null or empty path throws on
                    // etchPositions[0], and the catch returns that as the alarm.
                    SetCurrentMoveAxisNames(new string[] { axisset.Axis_X_Name, axisset.Axis_Y_Name, axisset.Axis_Z_Name }, true);
                    isok = _axesComp.Abs3AxisMove(axisset.Axis_X_Name, axisset.Axis_Y_Name, axisset.Axis_Z_Name,
                                                    etchPositions[0].X, etchPositions[0].Y, param.EtchOffsetZ - 10, onlyWaitPosStop: true);
                    if (!isok)
                    {
                        ret.AlarmInfo= "移动时出现错误！";
                        return ret;
                    }

                    if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                        SetCurrentMoveAxisNames(new string[] { axisset.Axis_Z_Name }, true);
                        isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ, 30, onlyWaitPosStop: true);
                        if (!isok)
                        {
                            ret.AlarmInfo = "移动时出现错误！";
                            return ret;
                        }

                        if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                        // The first point is dropped because the approach move already reached it,
                        // so only the remaining points are traced.
                        etchPositions.Remove(etchPositions[0]);
                        SetCurrentMoveAxisNames(new string[] { axisset.Axis_X_Name, axisset.Axis_Y_Name }, true);
                        // The float speed is truncated, and 0 falls back to 30. For example, 12.7
                        // gives 12, while 0.4 truncates to 0 and so becomes 30.
                        int speed1 = (int)param.coatingSpeed == 0 ? 30 : (int)param.coatingSpeed;
                        // In merged mode, merge and motion settings are applied to X and Y first.
                        // Any failure turns merge off again before returning.
                        if (isUseMerge)
                        {
                            string[] axnames = new string[] { axisset.Axis_X_Name, axisset.Axis_Y_Name };
                            isok = _axesComp.SetMerge(axnames, true);
                            isok &= _axesComp.SetPtpSCurveAcc_Dec_Times(axisset.Axis_X_Name, 2, speed1,15, 45, 0.5f, 0.5f);
                            foreach (var axisName in axnames)
                                isok &= _axesComp.SetPtpMotionVelocity(axisName, speed1);
                            if (!isok)
                            {
                                _axesComp.SetMerge(axnames, false);
                                ret.AlarmInfo = "移动时出现错误！";
                                return ret;
                            }
                            // Each point is issued with onlyWaitPosStop false, and no interrupt
                            // check runs per point. The single check comes after the whole path.
                            foreach (var etchPos in etchPositions)
                            {
                                isok = _axesComp.AbsMoveStop(axisset.Axis_X_Name, axisset.Axis_Y_Name, etchPos.X, etchPos.Y, onlyWaitPosStop: false);
                                if (!isok)
                                {
                                    _axesComp.SetMerge(axnames, false);
                                    ret.AlarmInfo = "移动时出现错误！";
                                    return ret;
                                }

                            }
                            Thread.Sleep(300);
                            var isMoveStop = false;
                            var axisArray = axnames.Select(x => _axesComp.FindAxis(x)).ToArray();
                            // Waits 300 ms, then polls both axes through IsMoveStop before turning
                            // merge off. The run fails if any call returned false or isMoveStop
                            // came back true.
                            isok &= _axesComp.IsMoveStop(axisArray, ref isMoveStop, handleCount: 100, sleepTime: 500);
                            isok &= _axesComp.SetMerge(new string[] { axisset.Axis_X_Name, axisset.Axis_Y_Name }, false);
                            if (!isok || isMoveStop)
                            {
                                ret.AlarmInfo = "移动时出现错误！";
                                return ret;
                            }

                            if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                        }
                        else
                        {
                            // Without merge, each point is a separate linear move at speed1, and
                            // the interrupt signal is checked after every point.
                            foreach (var etchPos in etchPositions)
                            {
                                isok = _axesComp.LinearAbsMoveStop(axisset.Axis_X_Name, axisset.Axis_Y_Name, etchPos.X, etchPos.Y, speed1, onlyWaitPosStop: true);
                                if (!isok)
                                {
                                    ret.AlarmInfo = "移动时出现错误！";
                                    return ret;
                                }

                                if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }
                            }
                        }
                    }

                SetCurrentMoveAxisNames(new string[] { axisset.Axis_Z_Name }, true);
                // Both patterns end with Z at EtchOffsetZ before the final tip check.
                isok = _axesComp.AbsMoveStop(axisset.Axis_Z_Name, param.EtchOffsetZ, onlyWaitPosStop: true);
                if (!isok)
                {
                    ret.AlarmInfo = "移动Z轴时出现错误！";
                    return ret;
                }

                if (!CheckAndResponseInterruptSignal(ret, out ret)) { return ret; }

                // Repeats the opening tip check, so the run can only succeed if the tip is still
                // mounted after coating.
                isMound = _tipsComp.CheckTipMound(axisset.Axis_Zt_Name, true, ref inHand);
                if (!isMound || !inHand)
                {
                    ret.AlarmInfo = "机械手抓取吸嘴失败，请重新抓取";
                    return ret;
                }

                // The only path that sets Success.
                ret.Result = ResultType.Success;
                return ret;

            }
            catch (Exception ex)
            {
                // Any exception, including parse and indexing errors above, ends the run with
                // Result still Fail and the exception text as AlarmInfo.
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // Runs on every return and on exceptions. It cancels the tip-check token and then
                // waits for the task, discarding any exception from the wait so the log line below
                // is still written.
                cancelTip.Cancel();
                try
                {
                    if (tipCheckTask != null)
                    {
                        try
                        {
                            tipCheckTask.Wait();
                        }
                        catch (Exception) { }
                    }
                }
                catch (Exception) { }
                // The log records the final ret, whichever path produced it.
                WriteLog("Coating 涂布返回值：" + JsonConvert.SerializeObject(ret));
            }
        }
    }
}
