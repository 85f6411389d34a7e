/*
 * Runs one coating operation for one arm. It first checks the machine state and the parameters. It
 * maps the requested point into system coordinates for each selected tip and checks that the
 * resulting axis and tip targets are in range. It then drives the tips, gripper and X axis through
 * a fixed series of moves while a background task runs move_cany_points. When SiteType is set, the
 * Z targets in SpeedList are rebuilt from the nearest stored measurement in
 * globalCultureDistanceMap. The move path depends on coatingType (DilutionType mod 10), each move
 * is followed by an interrupt check, and the finally block stops and joins the background task
 * before writing the exit log.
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
    public partial class MachineT400
    {
        /// <summary>
        /// The result starts as Fail and becomes Success only after the final tip check. Every
        /// rejected condition returns with AlarmInfo set instead of throwing, and any exception is
        /// caught and reported the same way.
        /// </summary>
        public override HxResult Coating(CoatingMParamSH param)
        {
            SetLanguage();
            // Because Result is preset to Fail, every early return below reports failure without
            // having to set it again.
            var result = new HxResult { Information = language.StrRobotInfo + param.RobotID.ToString(), Result = ResultType.Fail };
            bool isSuccess = false;
            bool CheckResult = false;
            List<string> CheckResultMsg = null;
            // The task and its token source live outside the try block so that finally can cancel
            // and join the task on every exit path, including early returns and exceptions.
            Task moveCanyTask = null;
            var cts = new CancellationTokenSource();
            // 中断提示灯
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The caller's object is serialized for the entry log and then deserialized back into
            // param. The later writes to param.X, param.Y and param.SpeedList therefore change
            // this new object, not the instance the caller passed in.
            string paramJson = JsonConvert.SerializeObject(param);
            TypeHelper.WriteLogInFile(ResourceHelper.LogTipsFilenameCallFunctionIn.Loadstr(new object[] { "Coating", paramJson }));
            param = JsonConvert.DeserializeObject<CoatingMParamSH>(paramJson);
            // Takes the last decimal digit of DilutionType. For example, 13 gives 3, which selects
            // the repeated down/up path, and 20 gives 0, which descends once without stepping
            // through the pattern. A negative value such as -13 gives -3 under C# remainder rules,
            // which takes the else branch and skips the stepping.
            int coatingType = param.DilutionType % 10;
            try
            {
                // 检查执行条件
                if (!Connected)
                {
                    // The preconditions are checked in a fixed order: connection, initialization,
                    // homing, then emergency stop. Only the first one that fails is reported.
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = language.StrMachineNotInitialize;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = language.StrMachineNotHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = language.StrMachineHasEMGStop;
                    return result;
                }
                // 轴卡
                int cardIndex = ArmIds.FindIndex(a => a == param.RobotID) + 1;
                var cardAxis = (DriverLibrary.AxisSet)_axesComp.GetAxisSet(cardIndex);
                // The call is rejected when no axis set comes back or when the index is past
                // ArmNum.
                if (cardAxis == null || cardIndex > ArmNum)
                {
                    result.AlarmInfo = language.StrArmNotSioRegister;
                    return result;
                }
                // OuterArmIndexList must be non-empty, with every entry in 1..ArmNum and no
                // repeats. With ArmNum 8, {1,3,3} fails on the repeat and {0,2} fails on range.
                // These 1-based indexes are later turned into positions in Tips and TipZAxisNames
                // by subtracting 1.
                if (param.OuterArmIndexList.Length == 0 || param.OuterArmIndexList.Any(a => a < 1 || a > ArmNum) || param.OuterArmIndexList.Distinct().Count() != param.OuterArmIndexList.Length)
                {
                    result.AlarmInfo = language.StrParamArmIndexInvalid;
                    return result;
                }
                // V1 and V2 must be nonzero, with V1 >= V2 and both no larger than T1. For
                // example, V1=5, V2=3, T1=10 passes, while V1=3, V2=5 fails on ordering.
                if (param.V1 == 0 || param.V2 == 0 || param.V1 < param.V2 || param.V1 > param.T1 || param.V2 > param.T1)
                {
                    result.AlarmInfo = language.StrParamVAInvalid;
                    return result;
                }
                if (param.Speed == 0)
                {
                    // A zero Speed is rejected here. In the SiteType branch Speed is subtracted
                    // from each rebuilt Z target.
                    result.AlarmInfo = language.StrParamSpeedInvalid.Loadstr(new object[] { param.Speed });
                    return result;
                }
 
                // Any zero or negative entry is rejected. This list is passed as the spacing
                // argument to every MapToSystemCoordinate call, and it is also used as the tip
                // position targets in the spacing moves.
                if (param.DilutionThresholdList.Any(s => s <= 0))
                {
                    result.AlarmInfo = language.StrParamSpeedInvalid.Loadstr(new object[] { param.Speed });
                    return result;
                }

                var startx = param.X;
                var starty = param.Y;
  
                //入参包围盒
                DriverLibrary.Point3D boundingBox = new DriverLibrary.Point3D(param.X, param.Y, param.SpeedList[0], 0);

                // The point is mapped once per selected tip. param.X becomes the mean of the
                // mapped X values (for example, 100 and 102 give 101), and param.Y is taken from
                // the first mapping. SpeedList is replaced by the mapped Z values, so from here on
                // it has exactly one entry per selected tip.
                var BoundingBoxs = param.OuterArmIndexList.Select(a => (DriverLibrary.Point3D)_tipsComp.MapToSystemCoordinate(a, boundingBox, param.DilutionThresholdList, false)).ToArray();
                param.X = BoundingBoxs.Average(a => a.X);
                param.Y = BoundingBoxs[0].Y;
                param.SpeedList = BoundingBoxs.Select(i => i.Z).ToArray();

                TypeHelper.WriteLogInFile(ResourceHelper.LogTipsFilenameCallFunction.Loadstr(new object[] {"ToArray", JsonConvert.SerializeObject(param)}));

                // The pattern is built around the mapped center from coatingType, V1, V2 and T1,
                // with T1 passed twice. Its first point is used as the start in the non-3 branch,
                // and the remaining points are visited when coatingType is positive.
                Point midPoint = new Point { X = param.X, Y = param.Y };
                var movePoint = GetMovePoint(coatingType, midPoint, param.V1, param.V2, param.T1, param.T1);
                // Entries in the first list are checked by CheckAxisPosIsInRange and entries in
                // the second by CheckTipPosIsInRange.
                List<AxisPos> check_axisPos_list = new List<AxisPos>();
                List<AxisPos> check_tipPos_list = new List<AxisPos>();

                // detect x axis in range
                check_axisPos_list.Add(new AxisPos(cardAxis.X, param.X));

                // detect y axis in range
                check_tipPos_list.Add(new AxisPos(cardAxis.Y, param.Y));

                // detect z axis in range
                if (movePoint != null && movePoint.Count() > 0)
                {
                    // For the pattern's largest and smallest Y values, the point is mapped for the
                    // first selected tip. The mapped Z is checked against the first tip and the
                    // mapped W against the last tip in TipsAll.
                    check_axisPos_list.Add(new AxisPos(cardAxis.X, movePoint.Max(y => y.Y)));
                    check_axisPos_list.Add(new AxisPos(cardAxis.X, movePoint.Min(y => y.Y)));

                    //先算第一个点到机械手的Z
                    boundingBox = new DriverLibrary.Point3D(param.X, movePoint.Max(y => y.Y), param.SpeedList[0], 0);
                    var outerArm = (DriverLibrary.Point3D)_tipsComp.MapToSystemCoordinate(param.OuterArmIndexList[0], boundingBox, param.DilutionThresholdList, false);
                    check_tipPos_list.Add(new AxisPos(cardAxis.Tips[0], outerArm.Z));
                    check_tipPos_list.Add(new AxisPos(cardAxis.Tips[_tipsComp.TipsAll.Count() - 1], outerArm.W));
                    //再算最后一个点到最后一个点

                    boundingBox = new DriverLibrary.Point3D(param.X, movePoint.Min(y => y.Y), param.SpeedList[0], 0);
                    outerArm = (DriverLibrary.Point3D)_tipsComp.MapToSystemCoordinate(param.OuterArmIndexList[0], boundingBox, param.DilutionThresholdList, false);
                    check_tipPos_list.Add(new AxisPos(cardAxis.Tips[0], outerArm.Z));
                    check_tipPos_list.Add(new AxisPos(cardAxis.Tips[_tipsComp.TipsAll.Count() - 1], outerArm.W));
                }

                // The axis check runs before any tip targets are added. On failure, the check has
                // already filled result, which is returned unchanged.
                if (!CheckAxisPosIsInRange(check_axisPos_list, result, out result)) return result;
                check_tipPos_list.Add(new AxisPos(cardAxis.TipZAxisNames[param.OuterArmIndexList[0] - 1], param.GetBoundingBoxZ()));
                if (!param.SiteType) check_tipPos_list.Add(new AxisPos(cardAxis.TipZAxisNames[param.OuterArmIndexList[0] - 1], param.SpeedList.Max()));
                if (!CheckTipPosIsInRange(check_tipPos_list, result, out result)) return result;

                // 检测取针盒有无针头
                bool hastip = _tipsComp.CheckTipMound(param.OuterArmIndexList.Select(p => cardAxis.Tips[p - 1]), true, ref CheckResult, ref CheckResultMsg);
                if (!hastip || !CheckResult)
                {
                    result.AlarmInfo = ResourceHelper.StrCheckArmError.Loadstr(new object[] { LanguageHelper.Load(), string.Join(",", CheckResultMsg) });
                    return result;
                }

                #region 启动笛卡尔坐标系运动
                // move_cany_points runs on a separate task alongside all the moves below until
                // finally cancels it. It receives the same param instance whose SpeedList this
                // method may rewrite in the SiteType branch.
                moveCanyTask = Task.Factory.StartNew(() => { move_cany_points(param, cts.Token); }, cts.Token);
                #endregion

                // 抬针
                string[] tipNames = param.OuterArmIndexList.Select(i => cardAxis.Tips[i - 1]).ToArray();
                // All Z axes are looked up, and those reporting IsOrigin are raised to the travel
                // height. Each such axis is mapped back to a tip name by its position in
                // TipZAxisNames, so TipZAxisNames and Tips must be parallel arrays.
                var hxz_axes = cardAxis.TipZAxisNames.Select(i => (HXAxis)_axesComp[i]).ToList();
                var hxz_axes_free = hxz_axes.FindAll(a => a.IsOrigin);
                var hxz_axes_freeNames = hxz_axes_free.Select(a => cardAxis.Tips[Array.IndexOf(cardAxis.TipZAxisNames, a.Name)]);

                if (hxz_axes_free.Count() > 0)
                {
                    // Every move in this method follows the same pattern: register the moving
                    // names, move, return the alarm on failure, then call
                    // CheckAndResponseInterruptSignal, which can end the run early.
                    SetCurrentMoveTipNames(hxz_axes_freeNames, true);
                    isSuccess = _tipsComp.MoveAbsZ(hxz_axes_freeNames, Enumerable.Repeat(param.GetBoundingBoxZ(), hxz_axes_free.Count()).ToArray(), 100);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrArmMoveAbsZFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                HXAxis firstGrip = _grippersComp.Axes.First(a => a.Name == cardAxis.GripperZ);
                float firstCurrentPosition = firstGrip.CurrentPosition;
                float firstTipCurrentPosition = _axesComp.Axes.First(a => a.Name == cardAxis.TipBoxX).CurrentPosition;

                // 先出针头盒X方向
                if (firstTipCurrentPosition > 0 && Math.Abs(firstTipCurrentPosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { cardAxis.TipBoxX }, true);
                    isSuccess = _axesComp.MoveAbs(cardAxis.TipBoxX, 0, 100, true, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrMoveAxisAbsFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                var currPositionForX = _axesComp.Axes.First(a => a.Name == cardAxis.CameraX).CurrentPosition;

                var xtips = (HXGripper)_grippersComp[cardAxis.Gripper];

                // The gripper/camera moves happen only when the mapped X lies beyond CameraPosX.
                // The actual targets are the separate CameraPosiX and CameraPosiZ values.
                if (param.X > xtips.CameraPosX)
                {
                    if (!isGriped)
                    {
                        // The jaw is driven to 0 only when nothing is gripped, the in-hand check
                        // succeeds with CheckResult true, and the jaw is more than 0.1 from 0.
                        isSuccess = _grippersComp.CheckObjectInHand(cardAxis.Gripper, false, ref CheckResult, true);
                        if (isSuccess && CheckResult)
                        {
                            var jawAxis = _grippersComp.Axes.First(a => a.Name == cardAxis.GripperAxisName);
                            if (Math.Abs(jawAxis.CurrentPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { cardAxis.GripperAxisName }, true);
                                isSuccess = _grippersComp.MoveAbs(cardAxis.Gripper, 0, 100, 30, 10);
                                if (!isSuccess)
                                {
                                    result.AlarmInfo = language.StrGripperMoveAbsFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }
                    // The camera X axis moves only when it is more than 0.01 away from its target.
                    if (Math.Abs(currPositionForX - xtips.CameraPosiX) > 0.01)
                    {

                        SetCurrentMoveAxisNames(new string[] { cardAxis.CameraX }, true);

                        isSuccess = _axesComp.MoveAbs(cardAxis.CameraX, xtips.CameraPosiX, 100, true, 60);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = language.StrMoveAxisAbsFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    if (Math.Abs(firstCurrentPosition - xtips.CameraPosiZ) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { cardAxis.GripperZ }, true);

                        isSuccess = _grippersComp.MoveAbs(cardAxis.Gripper, xtips.CameraPosiZ, 100, 0, 60);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = language.StrGripperMoveAbsFail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                // This branch rebuilds each tip's Z target from the stored measurement nearest to
                // that tip's position.
                if (param.SiteType)
                {
                    #region 计算距离
                    // 移动距离 用于计算吸头
                    float x1 = 128;
                    float y1 = 85;
                    // An unknown MeasureDistinctKey is rejected before any parsing takes place.
                    if(!globalCultureDistanceMap.ContainsKey(param.MeasureDistinctKey))
                    {
                        result.AlarmInfo = language.StrInvalidMeasureCultureKey + param.MeasureDistinctKey;
                        return result;
                    }

                    HXDistaneMeasure disMeasComp = (HXDistaneMeasure)_distaneMeasuresComp["YPlate"];
                    if (disMeasComp == null)
                    {
                        result.AlarmInfo = language.StrDistanceMeasureInvalid;
                        return result;
                    }

                    DriverLibrary.Point3D LP = null;
                    // StrMeasureCultureKey is split on commas and each part is parsed as a float.
                    // A non-numeric part throws and ends in the catch block. Only two or three
                    // values are accepted; the first two become LP's X and Y, and a third is
                    // ignored.
                    var cultureInfoForMeasure = param.StrMeasureCultureKey.Split(new char[] { ',' }).Select(a => float.Parse(a)).ToArray();
                    if (cultureInfoForMeasure.Length == 2 || cultureInfoForMeasure.Length == 3)
                    {
                        LP = new Point3D(cultureInfoForMeasure[0], cultureInfoForMeasure[1], 0, 0);
                    } else
                    {
                        result.AlarmInfo = language.StrArmNotSioRegister;
                        return result;
                    }
                    
                    // Worked example with IsReverseX false, startx 200 and LP.X 150: 200 - (150 -
                    // 64) = 114. With starty 100 and LP.Y 60: 100 - (60 - 42.5) = 82.5. With
                    // IsReverseX true, X becomes -(200 - (150 + 64)) = 14.
                    Point midPoint2 = new Point { X = (IsReverseX ? -1 : 1) * (startx - (((float)LP.X) - (IsReverseX ? -1 : 1) * x1 / 2)), Y = starty - (((float)LP.Y) - y1 / 2) };

                    Point[] newTestCulturePoint = new Point[param.OuterArmIndexList.Length];
                    float[] cultureDistanceValue = new float[param.OuterArmIndexList.Length];
                    for (int i = 0; i < param.OuterArmIndexList.Length; i++)
                    {
                        // Each tip shares midPoint2.X, and its Y is offset by (index - first
                        // index) * RowDistance. For indexes {2,4} with RowDistance 9, the offsets
                        // are 0 and 18.
                        newTestCulturePoint[i] = new Point { X = midPoint2.X, Y = (param.OuterArmIndexList[i] - param.OuterArmIndexList[0]) * param.RowDistance + midPoint2.Y };

                        float tempValue = float.MaxValue;
                        float tempDistance = 0;

                        //点点比较
                        var alltempCultureDistance = globalCultureDistanceMap[param.MeasureDistinctKey].Keys.ToArray();
                        // An empty key set for this MeasureDistinctKey throws on index 0, and the
                        // catch block reports it.
                        Point minKey = alltempCultureDistance[0];
                        Point tempKey = null;
                        var cultureChooseCounter = 1;
                        for (var tempSite = 0; tempSite< alltempCultureDistance.Length; tempSite++)
                        {
                            tempKey = alltempCultureDistance[tempSite];
                            // Euclidean distance rounded to three decimals. Because the comparison
                            // below is strict, a tie keeps the key that came first in Keys order.
                            tempDistance = (float)Math.Round(Math.Sqrt(Math.Pow(newTestCulturePoint[i].X - tempKey.X, 2) + Math.Pow(newTestCulturePoint[i].Y - tempKey.Y, 2)), 3);

                            if (tempDistance < tempValue)
                            {
                                tempValue = tempDistance;
                                minKey = tempKey;
                                // cultureChooseCounter is the 1-based position of the chosen key
                                // and is used only in the log line.
                                cultureChooseCounter = tempSite + 1;
                            }
                        }
                        cultureDistanceValue[i] = globalCultureDistanceMap[param.MeasureDistinctKey][minKey];
                        TypeHelper.WriteLogInFile(ResourceHelper.LogTipsFilenameCallFunction.Loadstr(new object[] { "Coating Measured", param.OuterArmIndexList[i], cultureChooseCounter, JsonConvert.SerializeObject(minKey), cultureDistanceValue[i] }));
                    }

                    //新测出来的包围盒
                    boundingBox = new DriverLibrary.Point3D(0, 0, -disMeasComp.Length, 0);
                    BoundingBoxs = param.OuterArmIndexList.Select(
                        a => (DriverLibrary.Point3D)_tipsComp.MapToSystemCoordinate(a, boundingBox, param.DilutionThresholdList, false)).ToArray();


                    for (var i = 0; i < BoundingBoxs.Length; i++)
                    {
                        param.SpeedList[i] = cultureDistanceValue[i] + BoundingBoxs[i].Z - param.Speed;
                    }

                    TypeHelper.WriteLogInFile(ResourceHelper.LogTipsFilenameCallFunction.Loadstr(new object[] { "New Speed After Detect", JsonConvert.SerializeObject(param.SpeedList) }));
                    #endregion
                }
                #region 抬到最高位置
                // A fresh list rechecks only the highest Z target, against the first Z axis,
                // before any descent.
                check_tipPos_list = new List<AxisPos>();
                check_tipPos_list.Add(new AxisPos(cardAxis.TipZAxisNames[0], param.SpeedList.Max()));
                if (!CheckTipPosIsInRange(check_tipPos_list, result, out result)) return result;


                if (coatingType == 3)
                {

                    //提针
                    var currentTipPositions = param.DilutionThresholdList;
                    var separationDistance = _tipsComp.tips.SeparationDistance;
                    var firstTipZ = _tipsComp.GetAxis(cardAxis.Tips[param.OuterArmIndexList[0] - 1]).CurrentPosition;
                    bool spacingChanged = false;
                    for (int i = 0; i < currentTipPositions.Length; i++)
                    {
                        if (Math.Abs(currentTipPositions[i] - separationDistance[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(firstTipZ - BoundingBoxs[0].Z)>0.1 | spacingChanged)
                    {
                        SetCurrentMoveTipNames(cardAxis.Tips, true);
                        isSuccess = _tipsComp.MoveAbs(BoundingBoxs[0].W, currentTipPositions, 100);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = language.StrTipMovAbslFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //X移动微量移液器至载架之上
                    SetCurrentMoveAxisNames(new string[] { cardAxis.X }, true);
                    isSuccess = _axesComp.MoveAbs(cardAxis.X, param.X, 100, true, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrMoveAxisAbsFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    //下降Z轴
                    SetCurrentMoveTipNames(tipNames, true);
                    isSuccess = _tipsComp.MoveAbsZ(tipNames, param.SpeedList.Select(top => param.SpeedList[0] + (top - param.SpeedList[0]) * 0.35f).ToArray(), 100);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrTipMoveAbsZFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(tipNames, true);
                    isSuccess = _tipsComp.MoveAbsZ(tipNames, param.SpeedList, 30);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrTipMoveAbsZFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Each cycle moves the tips to target + boundardpoint_onetip.Z - 20 and then
                    // back to target. A ChongxiCounter of zero or less skips the loop entirely.
                    for(var i = 0; i < param.ChongxiCounter; i++)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        isSuccess = _tipsComp.MoveAbsZ(tipNames, param.SpeedList.Select(j => j + boundardpoint_onetip.Z - 20).ToArray(), 30);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = language.StrTipMoveAbsZFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        //上升Z轴
                        SetCurrentMoveTipNames(tipNames, true);
                        isSuccess = _tipsComp.MoveAbsZ(tipNames, param.SpeedList, 30);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = language.StrTipMoveAbsZFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else
                {
                    //P(x,y)的第一个点表示的是第一个枪头的包围盒，需要再计算出对应的枪头坐标,根据枪头和吸头的关系
                    DriverLibrary.Point3D _point3D = new DriverLibrary.Point3D(movePoint[0].X, movePoint[0].Y, param.SpeedList[0], 0);
                    var pointOfFirstTip = (DriverLibrary.Point3D)_tipsComp.MapToSystemCoordinate(param.OuterArmIndexList[0], _point3D, param.DilutionThresholdList, false);

                    var currentTipPositions = param.DilutionThresholdList;
                    var separationDistance = _tipsComp.tips.SeparationDistance;
                    var firstTipZ = _tipsComp.GetAxis(cardAxis.Tips[param.OuterArmIndexList[0] - 1]).CurrentPosition;
                    bool spacingChanged = false;
                    for (int i = 0; i < currentTipPositions.Length; i++)
                    {
                        if (Math.Abs(currentTipPositions[i] - separationDistance[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    // The same spacing and position test as in the type 3 branch, but compared
                    // against the first pattern point's mapped Z.
                    if (Math.Abs(firstTipZ - pointOfFirstTip.Z) > 0.1 | spacingChanged)
                    {
                        SetCurrentMoveTipNames(cardAxis.Tips, true);
                        isSuccess = _tipsComp.MoveAbs(pointOfFirstTip.W, currentTipPositions, 100);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = language.StrTipMovAbslFail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //X移动微量移液器至载架之上
                    SetCurrentMoveAxisNames(new string[] { cardAxis.X }, true);
                    isSuccess = _axesComp.MoveAbs(cardAxis.X, param.X, 100, true, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrMoveAxisAbsFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    //下降Z轴
                    SetCurrentMoveTipNames(tipNames, true);
                    isSuccess = _tipsComp.MoveAbsZ(tipNames, param.SpeedList.Select(top => param.SpeedList[0] + (top - param.SpeedList[0]) * 0.35f).ToArray(), 100);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrTipMoveAbsZFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                
                    SetCurrentMoveTipNames(tipNames, true);
                    isSuccess = _tipsComp.MoveAbsZ(tipNames, param.SpeedList, 30);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = language.StrTipMoveAbsZFail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Only a positive coatingType steps through the pattern. The first point is
                    // removed because the tips are already placed on it.
                    if (coatingType > 0)
                    {
                        movePoint.Remove(movePoint[0]);
                        // LiquidDistributionDelayTime is truncated to an int (12.7 becomes 12),
                        // and zero becomes 30. The value is passed as MoveAbs's third argument in
                        // place of the 100 used elsewhere.
                        int interval = (int)param.LiquidDistributionDelayTime == 0 ? 30 : (int)param.LiquidDistributionDelayTime;
                        foreach (var patternPoint in movePoint)
                        {
                            // Each remaining point is mapped for the first selected tip. The X
                            // axis moves to param.X, and the tips then move using the mapped W
                            // with the requested spacing.
                            _point3D = new DriverLibrary.Point3D(patternPoint.X, patternPoint.Y, param.SpeedList[0], 0);
                            pointOfFirstTip = (DriverLibrary.Point3D)_tipsComp.MapToSystemCoordinate(param.OuterArmIndexList[0], _point3D, param.DilutionThresholdList, false);

                            SetCurrentMoveAxisNames(new string[] { cardAxis.X }, true);
                            isSuccess = _axesComp.MoveAbs(cardAxis.X, param.X, interval, true, 60);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = language.StrMoveAxisAbsFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveTipNames(cardAxis.Tips, true);
                            isSuccess = _tipsComp.MoveAbs(pointOfFirstTip.W, currentTipPositions, 100);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = language.StrTipMovAbslFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                #endregion

                SetCurrentMoveTipNames(tipNames, true);
                isSuccess = _tipsComp.MoveAbsZ(tipNames, Enumerable.ToArray(Enumerable.Repeat(param.GetBoundingBoxZ(), tipNames.Count())), 100);
                if (!isSuccess)
                {
                    result.AlarmInfo = language.StrArmMoveAbsZFail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // 下针盒后确认有针的位置
                SetCurrentMoveTipNames(null, true);
                // The tips are checked again after the coating moves. Only passing this check sets
                // Success.
                hastip = _tipsComp.CheckTipMound(param.OuterArmIndexList.Select(p => cardAxis.Tips[p - 1]), true, ref CheckResult, ref CheckResultMsg);
                if (!hastip || !CheckResult)
                {
                    result.AlarmInfo = ResourceHelper.StrCheckArmError.Loadstr(new object[] { LanguageHelper.Load(), string.Join(",", CheckResultMsg) });
                    return result;
                }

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
                // Cancelling first signals the token held by move_cany_points, then Wait joins the
                // task. The exception Wait throws for a cancelled or faulted task is swallowed so
                // the exit log below is always written.
                cts.Cancel();
                try
                {
                    // 等待异步运动任务结束
                    if (moveCanyTask != null)
                    {
                        moveCanyTask.Wait();
                    }
                }
                catch (Exception)
                {

                }
                // The exit log records the final result whether the run succeeded, failed or
                // threw.
                TypeHelper.WriteLogInFile(ResourceHelper.LogTipsFilenameCallFunctionOut.Loadstr(new object[] { "Coating", JsonConvert.SerializeObject(result) }));
            }
        }

    }
}
