/*
 * Runs one tip sequence on a chosen arm. It validates the machine state and parameters, turns the
 * reference point into per-tip positions through _tipsComp.GetTipPos, checks axis and tip ranges,
 * and confirms the tips are mounted. It then raises flagged tip Z axes, moves the lift and gripper
 * out of the way, and can replace the Z targets with heights from a stored distance map. Next it
 * either runs a mixing cycle (mode digit 3) or steps the tips through the points from
 * GetMovePoint, then lifts the tips to ZHeight and rechecks them. Each motion is announced with
 * SetCurrentMove…, followed by an interrupt check, and any failure returns the shared result with
 * AlarmInfo set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using DriverLibrary;
using Newtonsoft.Json;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2:MachineBase
    {
        /// <summary>
        /// 提取板->样本盘
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override HxResult Coating(CoatingMParamSH param)
        {
            
            #region 定义参数
            var CommandParam = param;
            //读配置
            SetLanguage();
            // The result starts as Fail and only the final success step changes Result, so every
            // early return and the exception path report failure with whatever AlarmInfo was set.
            var result = new HxResult { Information = "指令参数未接收到!" + CommandParam.TriggerModeWord.ToString(), Result = ResultType.Fail };
            Task task=null;
            var cts = new CancellationTokenSource();
            // Resets the shared interrupt state to None at the start of each run; later interrupt
            // checks run against this state.
            currentInterruptCammand = InterruptCammand.None;
            #endregion

            #region 参数拷贝
            // Serializing and then deserializing gives a new parameter object, so the later
            // rewrites of InitZ, InitY and AbsAxisZ change only this copy and not the object the
            // caller passed in.
            var paramJson = Extend.JSON.Serialize(CommandParam);
            Log("接收参数:" + paramJson);
            CommandParam = JsonConvert.DeserializeObject<CoatingMParamSH>(paramJson);
            // The last decimal digit of TriggerModeWord picks the mode: 23 gives 3 (the mixing
            // branch), 21 gives 1 (step through the remaining points), 20 gives 0 (first point
            // only). A negative word gives a negative remainder in C#, for example -13 gives -3,
            // which is neither 3 nor greater than 0.
            int ClampCommandThTip_Num = CommandParam.TriggerModeWord % 10;
            #endregion

            #region 流程代码
            try
            {
                #region 检测
                // Machine state is checked in a fixed order: connection, initialization, homing,
                // emergency stop; the first failing check decides the alarm text.
                if (Connected == false)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (isInitialize == false)
                {
                    result.AlarmInfo = ("请先初始化!");
                    return result;
                }
                if (isHome == false)
                {
                    result.AlarmInfo = ("请先归零!");
                    return result;
                }
                if (isEMGStop == true)
                {
                    result.AlarmInfo = ("急停已按下，请恢复后初始化!");
                    return result;
                }
                // FindIndex returns -1 when ArmIndex is not in ArmIds, so _armIndex becomes 0;
                // otherwise it is 1-based, for example ArmIds [5,7] with ArmIndex 7 gives 2.
                var _armIndex = ArmIds.FindIndex(p => p == CommandParam.ArmIndex) + 1;
                var _axisSet = _axesComp.GetAxisSet(_armIndex);
                // Rejects the arm when no axis set comes back or the 1-based index exceeds ArmNum.
                if (_axisSet == null || _armIndex > ArmNum)
                {
                    result.AlarmInfo = ("机械手臂参数配置错误!");
                    return result;
                }
                // Tip numbers must be a non-empty list with no negative values and no duplicates;
                // they are used later as 1-based indexes (p - 1) into the T and TZ axis arrays.
                if (!(CommandParam.ClampCommandInit.Length > 0
                        && CommandParam.ClampCommandInit.Any(p => p < 0) == false
                        && CommandParam.ClampCommandInit.Distinct().Count() == CommandParam.ClampCommandInit.Length))
                {
                    result.AlarmInfo = ("指定枪头序号无效!");
                    return result;
                }
                // Spacing rule: both spacings nonzero and SepSepDistance ≤ InitYDistance ≤
                // MaxYDistance; for example 4.5, 9 and 18 pass, while 9, 4.5 and 18 fail.
                if (!(CommandParam.InitYDistance != 0
                    && CommandParam.SepSepDistance != 0
                    && CommandParam.InitYDistance >= CommandParam.SepSepDistance
                    && CommandParam.InitYDistance <= CommandParam.MaxYDistance
                    && CommandParam.SepSepDistance <= CommandParam.MaxYDistance))
                {
                    result.AlarmInfo = ("针头Y间距参数有误!");
                    return result;
                }
                // InitZ must be nonzero here even though it is overwritten below with the average
                // tip Z.
                if (CommandParam.InitZ == 0)
                {
                    result.AlarmInfo = ("初始参考位置无效!");
                    return result;
                }
                // Any negative separation distance is rejected before it reaches GetTipPos.
                if (CommandParam.SeparationDistance.Any(p => p < 0))
                {
                    result.AlarmInfo = ("移液点X轴小于初始参考位置!");
                    return result;
                }
                #endregion

                //初始化变量
                float initX = CommandParam.InitX;
                // initX and initY keep the caller's reference point because CommandParam.InitY is
                // overwritten below; the auto-height block measures from these original values.
                float initY = CommandParam.InitY;
                var initPos = new Point3D(CommandParam.InitX, CommandParam.InitY, CommandParam.AbsAxisZ[0], 0);
                // Converts the reference point into one position per selected tip, using
                // AbsAxisZ[0] as the starting Z.
                var initPosA = CommandParam.ClampCommandInit.Select(p => (Point3D)_tipsComp.GetTipPos(p, initPos, CommandParam.SeparationDistance, false)).ToArray();
                // InitZ becomes the mean tip Z (tips at 50 and 52 give 51), InitY becomes the
                // first tip's y, and AbsAxisZ is rebuilt with one entry per selected tip. The
                // auto-height loop indexes AbsAxisZ by tip position, so its length must match
                // ClampCommandInit.
                CommandParam.InitZ = initPosA.Average(p => p.z);
                CommandParam.InitY = initPosA[0].y;
                CommandParam.AbsAxisZ = initPosA.Select(p => p.z).ToArray();
                Log("参数转换:" + Extend.JSON.Serialize(CommandParam));

                var point = new Point();
                point.x = CommandParam.InitX;
                point.y = CommandParam.InitY;
                var pointP0 = point;
                // Builds the list of points the tips will visit, starting from the converted
                // InitX/InitY, with the mode digit and the spacing limits as inputs.
                var pointPs = GetMovePoint(ClampCommandThTip_Num, pointP0, CommandParam.InitYDistance, CommandParam.SepSepDistance, CommandParam.MaxYDistance, CommandParam.MaxYDistance);
                List<AxisPos> axPoss = new List<AxisPos>();
                List<AxisPos> tipPoss = new List<AxisPos>();
                // X positions go into axPoss and tip positions go into tipPoss because the two
                // lists are checked by different range checks.
                axPoss.Add(new AxisPos(_axisSet.X, CommandParam.InitX));
                tipPoss.Add(new AxisPos(_axisSet.Y, CommandParam.InitY));
                // When there are points, the X range covers their largest and smallest x. For the
                // largest and smallest y, the first tip's position is computed, and the first T
                // axis is checked against its z while the last T axis is checked against its th.
                if (pointPs != null && pointPs.Count > 0)
                {
                    //检测针头X移动范围
                    axPoss.Add(new AxisPos(_axisSet.X, pointPs.Max(p => p.x)));
                    axPoss.Add(new AxisPos(_axisSet.X, pointPs.Min(p => p.x)));

                    //检测针头移动范围
                    initPos = new Point3D(CommandParam.InitX, pointPs.Max(p => p.y), CommandParam.AbsAxisZ[0], 0);
                    Point3D rangeTip = (Point3D)_tipsComp.GetTipPos(CommandParam.ClampCommandInit[0], initPos, CommandParam.SeparationDistance, false);
                    tipPoss.Add(new AxisPos(_axisSet.T[0], rangeTip.z));
                    tipPoss.Add(new AxisPos(_axisSet.T[_tipsComp.TipsAll.Length - 1], rangeTip.th));
                    initPos = new Point3D(CommandParam.InitX, pointPs.Min(p => p.y), CommandParam.AbsAxisZ[0], 0);
                    rangeTip = (Point3D)_tipsComp.GetTipPos(CommandParam.ClampCommandInit[0], initPos, CommandParam.SeparationDistance, false);
                    tipPoss.Add(new AxisPos(_axisSet.T[0], rangeTip.z));
                    tipPoss.Add(new AxisPos(_axisSet.T[_tipsComp.TipsAll.Length - 1], rangeTip.th));
                }

                // The X range is checked before any tip check or motion; the check returns false
                // and hands back the updated result on failure.
                if (!CheckAxisPosIsInRange(axPoss, result, out result))
                {
                    return result;
                }

                //计算最低高度值
                tipPoss.Add(new AxisPos(_axisSet.TZ[CommandParam.ClampCommandInit[0] - 1], (float)CommandParam.ZHeight));
                if (!CommandParam.IsAutoHeight)
                {
                    tipPoss.Add(new AxisPos(_axisSet.TZ[CommandParam.ClampCommandInit[0] - 1], CommandParam.AbsAxisZ.Max()));
                }
                if (!CheckTipPosIsInRange(tipPoss, result, out result))
                {
                    return result;
                }

                //是否存在耗材
                bool cmResult = _tipsComp.CheckTipMound(CommandParam.ClampCommandInit.Select(p => _axisSet.T[p - 1]).ToArray(), true, out bool checkTipResult, out List<string> strs);
                if (!(cmResult && checkTipResult))
                {
                    result.AlarmInfo = String.Format("{0}{1}", "测试线测试", String.Join("_", strs));
                    return result;
                }

                //后台任务
                task = Task.Factory.StartNew(() =>
                {
                    if (RunInTestLine)
                        NotifyTestLine(CommandParam);
                }, cts.Token);

                //轴是否异常
                var tipNames = CommandParam.ClampCommandInit.Select(p => _axisSet.TZ[p - 1]).ToArray();
                var hxAxes = _axisSet.TZ.Select(p => _axesComp[p]).ToList();
                // Every TZ axis of the arm whose TestOrigin is true is raised to ZHeight, selected
                // or not, before any XY motion.
                var tipAxes = hxAxes.FindAll((axis) => { return axis.TestOrigin == true; });
                var tipAxesNames = tipAxes.Select(p => p.Name).ToList();
                if (tipAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(tipAxesNames, true);
                    cmResult = _tipsComp.MoveAbsZ(tipAxesNames, Enumerable.Repeat((float)CommandParam.ZHeight, tipAxes.Count()).ToArray(), 100);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动轴Z失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                //夹爪是否异常
                var gripper = _grippersComp.Axes.First((axis) => { return axis.Name == _axisSet.GripperAxisName; });
                // The gripper position is read before any gripper motion and compared later
                // against AvoidPos.
                var gripperHL = gripper.PosNow;
                var liftPos = _axesComp.Axes.First(p => p.Name == _axisSet.Lift).PosNow;
                // The lift is driven to 0 only when its position is positive and more than 0.01
                // away from zero; negative positions are left as they are.
                if (liftPos > 0 && Math.Abs(liftPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { _axisSet.Lift }, true);
                    cmResult = _axesComp.MoveAbs(_axisSet.Lift, 0, 100, true, 60);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动升降轴失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                // The Z position is read after the lift move and compared later against AvoidY.
                var gripperZ = _axesComp.Axes.First(p => p.Name == _axisSet.Z).PosNow;
                var hxGripper = (HXGripper)_grippersComp.GetGripper(_axisSet.Gripper);
                // Gripper avoidance runs only when InitX lies beyond the gripper's AvoidX. Three
                // steps run in order: the gripper Z axis is moved to 0 when an object is reported
                // in hand while not gripped and the axis is off zero by more than 0.1; then Z
                // moves to AvoidY; then the gripper moves to AvoidPos.
                if (CommandParam.InitX > hxGripper.AvoidX)
                {
                    //回夹爪Z轴
                    if (!isGriped)
                    {
                        cmResult = _grippersComp.CheckObjectInHand(_axisSet.Gripper, false, out bool isInhand, true);
                        if (cmResult & isInhand)
                        {
                            var zaxis = _grippersComp.Axes.First(p => p.Name == _axisSet.GripperZ);
                            if (Math.Abs(zaxis.PosNow) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { _axisSet.GripperZ }, true);
                                cmResult = _grippersComp.MoveAbsTest(_axisSet.Gripper, 0, 100, 30.0f, 10);
                                if (!cmResult)
                                {
                                    result.AlarmInfo = "移动轴C2失败!";
                                    return result;
                                }
                                //检测中断
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }
                    if (Math.Abs(gripperZ - hxGripper.AvoidY) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { _axisSet.Z }, true);
                        cmResult = _axesComp.MoveAbs(_axisSet.Z, hxGripper.AvoidY, 100, true, 60);
                        if (!cmResult)
                        {
                            result.AlarmInfo = "移动轴Z失败!";
                            return result;
                        }
                        //检测中断
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    if (Math.Abs(gripperHL - hxGripper.AvoidPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { _axisSet.GripperAxisName }, true);
                        cmResult = _grippersComp.MoveAbs(_axisSet.Gripper, hxGripper.AvoidPos, 100, 0, 60);
                        if (!cmResult)
                        {
                            result.AlarmInfo = "移动轴C1失败!";
                            return result;
                        }
                        //检测中断
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                #region 测距修正高度
                // Auto-height replaces the Z targets with heights measured on the plate. Plate
                // length runs along X and width along Y, and half of each is subtracted from
                // CulturePosition to get the reference corner.
                if (CommandParam.IsAutoHeight)
                {
                    float plateLength = 128f;
                    float plateWidth = 85f;
                    // The culture name must have an entry in the distance map; the sensor named D1
                    // is used only for its OffsetZ.
                    if (!globalCultureDistanceMap.ContainsKey(CommandParam.CultureName))
                    {
                        result.AlarmInfo = "未找到测距数据:" + CommandParam.CultureName;
                        return result;
                    }
                    string measureName = "D1";
                    var measure = (HXDistaneMeasure)_distaneMeasuresComp.GetDistaneMeasure(measureName);
                    if (measure == null)
                    {
                        result.AlarmInfo = "测距传感器未配置!";
                        return result;
                    }
                    Point3D plateOrigin = null;
                    // CulturePosition must hold two or three comma-separated numbers; a third
                    // value is ignored. float.Parse throws on text that is not a number, and that
                    // exception ends in the catch block below.
                    float[] coords = CommandParam.CulturePosition.Split(new char[] { ',' }).Select(p => float.Parse(p)).ToArray();
                    if (coords.Length == 2 || coords.Length == 3)
                    {
                        plateOrigin = new Point3D(coords[0], coords[1], 0, 0);
                    }
                    else
                    {
                        result.AlarmInfo = ("机械手臂参数配置错误!");
                        return result;
                    }
                    var firstPoint = new Point();
                    // Tip offset from the plate corner, using the caller's initX/initY. With the
                    // origin at (200,100), initX 150 and initY 80, the result is x = 150 - (200 -
                    // 64) = 14 and y = 80 - (100 - 42.5) = 22.5. With IsReverseX, x = -(150 - (200
                    // + 64)) = 114.
                    firstPoint.x = (IsReverseX ? -1f : 1f) * (initX - (plateOrigin.x - (IsReverseX ? -1f : 1f) * plateLength / 2f));
                    firstPoint.y = initY - (plateOrigin.y - plateWidth / 2f);
                    var tipPoints = new Point[CommandParam.ClampCommandInit.Length];
                    var heights = new float[CommandParam.ClampCommandInit.Length];
                    for (int i = 0; i < CommandParam.ClampCommandInit.Length; i++)
                    {
                        var tipPoint = new Point();
                        tipPoint.x = firstPoint.x;
                        // Each tip's y is shifted by its tip number's distance from the first
                        // selected tip; tips [1,3] with TipSpacing 9 put the second tip 18 further
                        // along.
                        tipPoint.y = (CommandParam.ClampCommandInit[i] - CommandParam.ClampCommandInit[0]) * CommandParam.TipSpacing + firstPoint.y;
                        tipPoints[i] = tipPoint;
                        float minDistance = float.MaxValue;
                        float distance = 0f;
                        var keys = globalCultureDistanceMap[CommandParam.CultureName].Keys.ToArray();
                        // keys[0] throws when the culture's map is empty, and the exception text
                        // becomes the alarm through the catch block.
                        var nearest = keys[0];
                        int nearestIndex = 1;
                        // Nearest-neighbour search over the map keys by Euclidean distance rounded
                        // to three decimals. Strict less-than keeps the earliest key on a tie, and
                        // nearestIndex is 1-based for the log.
                        for (int j = 0; j < keys.Length; j++)
                        {
                            var key = keys[j];
                            distance = float.Parse(Math.Round(Math.Sqrt(Math.Pow(tipPoints[i].x - key.x, 2d) + Math.Pow(tipPoints[i].y - key.y, 2d)), 3).ToString());
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                nearest = key;
                                nearestIndex = j + 1;
                            }
                        }
                        heights[i] = globalCultureDistanceMap[CommandParam.CultureName][nearest];
                        Log(String.Format("枪头{0}匹配测距点{1}:{2},高度:{3}", CommandParam.ClampCommandInit[i], nearestIndex, Extend.JSON.Serialize(nearest), heights[i]));
                    }
                    // Tip positions are computed for a point offset by the sensor's -OffsetZ. Each
                    // target is measured height plus that tip's z minus InitZ, so height 60,
                    // offset z -10 and InitZ 20 give 30.
                    initPos = new Point3D(0, 0, -measure.OffsetZ, 0);
                    var offsetPosA = CommandParam.ClampCommandInit.Select(p => (Point3D)_tipsComp.GetTipPos(p, initPos, CommandParam.SeparationDistance, false)).ToArray();
                    for (int i = 0; i < offsetPosA.Length; i++)
                    {
                        CommandParam.AbsAxisZ[i] = heights[i] + offsetPosA[i].z - CommandParam.InitZ;
                    }
                    Log("修正后高度:" + Extend.JSON.Serialize(CommandParam.AbsAxisZ));
                }
                #endregion

                // The deepest Z target is checked again here so that auto-height results also pass
                // a range check before any tip descends.
                axPoss = new List<AxisPos>();
                axPoss.Add(new AxisPos(_axisSet.TZ[0], CommandParam.AbsAxisZ.Max()));
                if (!CheckTipPosIsInRange(axPoss, result, out result))
                {
                    return result;
                }

                #region 枪头升级方案需选择最短的耗材
                // Mode 3 runs a mixing sequence in this order: align tip Y and spacing, move X to
                // InitX, descend, then cycle INumber times between AbsAxisZ minus MixHeight and
                // AbsAxisZ. An INumber of 0 or less runs no cycles.
                if (ClampCommandThTip_Num == 3)
                {
                    var separationDistance = CommandParam.SeparationDistance;
                    var TipsSeparationDistance = _tipsComp.tips.SeparationDistance;
                    // Reads the current position of the first selected tip's Y axis and compares
                    // it with the first tip's computed z.
                    var yPos = _tipsComp.GetTiplth(_axisSet.T[CommandParam.ClampCommandInit[0] - 1]).PosNow;
                    bool yres = false;
                    // Any configured separation that differs from the current one by more than 0.1
                    // forces a re-spacing move; the loop runs over the parameter array's length.
                    for (int i = 0; i < separationDistance.Length; i++)
                    {
                        if (Math.Abs(separationDistance[i] - TipsSeparationDistance[i]) > 0.1)
                        {
                            yres = true;
                            break;
                        }
                    }
                    // The non-short-circuit | evaluates both tests; either a Y error above 0.1 or
                    // a spacing mismatch triggers the MoveAbsLth call.
                    if (Math.Abs(yPos - initPosA[0].z) > 0.1 | yres == true)
                    {
                        SetCurrentMoveTipNames(_axisSet.T, true);
                        cmResult = _tipsComp.MoveAbsLth(initPosA[0].th, separationDistance, 100);
                        if (!cmResult)
                        {
                            result.AlarmInfo = "移动枪头Y失败!";
                            return result;
                        }
                        //检测中断
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    SetCurrentMoveAxisNames(new string[] { _axisSet.X }, true);
                    cmResult = _axesComp.MoveAbs(_axisSet.X, CommandParam.InitX, 100, true, 60);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动轴X失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    SetCurrentMoveTipNames(tipNames, true);
                    // The tips descend in two stages: fast (speed 100) to 8 short of the target,
                    // then slow (speed 30) the rest of the way.
                    cmResult = _tipsComp.MoveAbsZ(tipNames, CommandParam.AbsAxisZ.Select(d => d - 8.0f).ToArray(), 100);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动枪头Z失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    SetCurrentMoveTipNames(tipNames, true);
                    cmResult = _tipsComp.MoveAbsZ(tipNames, CommandParam.AbsAxisZ, 30);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动枪头Z失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    for (int i = 0; i < CommandParam.INumber; i++)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        // Each cycle moves to AbsAxisZ minus MixHeight and back to AbsAxisZ at
                        // speed 30.
                        cmResult = _tipsComp.MoveAbsZ(tipNames, CommandParam.AbsAxisZ.Select(d => d - CommandParam.MixHeight).ToArray(), 30);
                        if (!cmResult)
                        {
                            result.AlarmInfo = "移动枪头Z失败!";
                            return result;
                        }
                        //检测中断
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        SetCurrentMoveTipNames(tipNames, true);
                        cmResult = _tipsComp.MoveAbsZ(tipNames, CommandParam.AbsAxisZ, 30);
                        if (!cmResult)
                        {
                            result.AlarmInfo = "移动枪头Z失败!";
                            return result;
                        }
                        //检测中断
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                #endregion
                #region 先开始第一个针头进入样本扎带
                else
                {
                    //把针头设置到合适的位置
                    Point3D ftPoint = new Point3D(pointPs[0].x, pointPs[0].y, CommandParam.AbsAxisZ[0], 0);
                    // The first point of pointPs sets the tip Y; a null or empty list throws here,
                    // and that exception ends in the catch block.
                    Point3D th = (Point3D)_tipsComp.GetTipPos(CommandParam.ClampCommandInit[0], ftPoint, CommandParam.SeparationDistance, false);

                    #region 检测枪头间距
                    var ClampCommandInitLthArr = CommandParam.SeparationDistance;
                    var ClampCommandInitSepDistance = _tipsComp.tips.SeparationDistance;

                    //获取枪头当前位置信息
                    var ClampCommandInitHeight = _tipsComp.GetTiplth(_axisSet.T[CommandParam.ClampCommandInit[0] - 1]).PosNow;

                    //检测枪头间距
                    bool clampxy = false;
                    for (int i = 0; i < ClampCommandInitLthArr.Length; i++)
                    {
                        if (Math.Abs(ClampCommandInitLthArr[i] - ClampCommandInitSepDistance[i]) > 0.1)
                        { clampxy = true;
                            break;
                        }
                    }

                    //Y轴不在合适的位置调整枪头Y轴
                    if (Math.Abs(ClampCommandInitHeight - th.z) > 0.1 | clampxy == true)
                    {
                        SetCurrentMoveTipNames(_axisSet.T, true);
                        cmResult = _tipsComp.MoveAbsLth(th.th, ClampCommandInitLthArr, 100);
                        if (!cmResult)
                        {
                            result.AlarmInfo = "移动枪头Y失败!";
                            return result;
                        }
                        //检测中断
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    #endregion

                    //移动X轴
                    SetCurrentMoveAxisNames(new string[] { _axisSet.X }, true);
                    cmResult = _axesComp.MoveAbs(_axisSet.X, CommandParam.InitX, 100, true, 60);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动轴X失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //移动枪头Z轴
                    SetCurrentMoveTipNames(tipNames, true);
                    // Same two-stage descent as the mixing branch, but the fast leg stops 7.5
                    // short of the target.
                    cmResult = _tipsComp.MoveAbsZ(tipNames, CommandParam.AbsAxisZ.Select(d => d - 7.5f).ToArray(), 100);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动枪头Z失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //调整枪头到安全位置
                    SetCurrentMoveTipNames(tipNames, true);
                    cmResult = _tipsComp.MoveAbsZ(tipNames, CommandParam.AbsAxisZ, 30);
                    if (!cmResult)
                    {
                        result.AlarmInfo = "移动枪头Z失败!";
                        return result;
                    }
                    //检测中断
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // For mode digits above 0, the first point is removed because the tips are
                    // already there. Each remaining point then moves X to InitX and the tips' Y to
                    // that point, with the tips held at AbsAxisZ.
                    if (ClampCommandThTip_Num > 0)
                    {
                        pointPs.Remove(pointPs[0]);//移除已经插入的孔位

                        // An InsertZSpeed of 0 falls back to 30; other values are truncated by the
                        // int cast, so 12.7 gives 12.
                        int insertZspeed = ((int)CommandParam.InsertZSpeed == 0) ? 30 : (int)CommandParam.InsertZSpeed;

                        foreach (var item in pointPs)
                        {
                            var pointP1 = item;
                            ftPoint = new Point3D(pointP1.x, pointP1.y, CommandParam.AbsAxisZ[0], 0);
                            th = (Point3D)_tipsComp.GetTipPos(CommandParam.ClampCommandInit[0], ftPoint, CommandParam.SeparationDistance, false);

                            //移动X轴
                            SetCurrentMoveAxisNames(new string[] { _axisSet.X }, true);
                            // X stays at InitX for every point, so only the tip Y changes between
                            // points.
                            cmResult = _axesComp.MoveAbs(_axisSet.X, CommandParam.InitX, insertZspeed, true, 60);
                            if (!cmResult)
                            {
                                result.AlarmInfo = "移动轴X失败!";
                                return result;
                            }
                            //检测中断
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            //调整枪头Y轴
                            SetCurrentMoveTipNames(_axisSet.T, true);
                            cmResult = _tipsComp.MoveAbsLth(th.th, ClampCommandInitLthArr, 100);
                            if (!cmResult)
                            {
                                result.AlarmInfo = "移动枪头Y失败!";
                                return result;
                            }
                            //检测中断
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }
                #endregion

                // Both branches finish by raising the selected tips to ZHeight at speed 100.
                SetCurrentMoveTipNames(tipNames, true);
                cmResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat((float)CommandParam.ZHeight, tipNames.Count()).ToArray(), 100);
                if (!cmResult)
                {
                    result.AlarmInfo = "移动轴Z失败!";
                    return result;
                }
                //检测中断
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //是否存在耗材
                SetCurrentMoveTipNames(null, true);
                // The tip check is repeated after the motion, so tips lost during the sequence
                // produce the same kind of alarm as at the start.
                cmResult = _tipsComp.CheckTipMound(CommandParam.ClampCommandInit.Select(p => _axisSet.T[p - 1]).ToArray(), true, out checkTipResult, out strs);
                if (!(cmResult && checkTipResult))
                {
                    result.AlarmInfo = String.Format("{0}{1}", "测试线测试", String.Join("_", strs));
                    return result;
                }

                // This is the only place the result becomes Success.
                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception ex)
            {
                // The exception text replaces AlarmInfo while Result stays Fail; the method then
                // falls through to the final return.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // This block runs on every exit, including early returns: it cancels the token,
                // waits for the background task, ignores any exception from the wait, and logs the
                // final result.
                cts.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {

                }
                Log("声明结果:" + Extend.JSON.Serialize(result));
            }

            #endregion

            return result;
        }
    }
}
