/*
 * Runs one dispense cycle for a pipetting arm and returns an HxResult that stays Fail, with
 * AlarmInfo set, unless every step succeeds. Dispense first checks the machine state and every
 * parameter, converts the target into per-tip coordinates and range-checks all planned axis
 * positions, all before any motor moves. It then starts DispenseMonitor as a background task,
 * raises the arm's Z axes, parks the gripper if needed, moves over the well, lowers the tips and
 * dispenses, then optionally mixes and touches off before rising to ZSafe. Each motion step is
 * followed by CheckAndResponseInterruptSignal, and a false result ends the run with the result
 * that call outputs. The finally block cancels and awaits the monitor, then logs the final result.
 */
using DriverLibrary;
using DriverLib.Tools;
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
        /// <summary>
        /// 分液：移动到目标孔位按参数排液，可选混匀和碰壁，最后抬升至安全高度。
        /// </summary>
        /// <param name="param">分液参数</param>
        /// <returns></returns> 
        public virtual HxResult Dispense(DispenseMParamWH param)
        {
            DispenseMParamWH inParam = param;//获取输入参数

            SetLanguage();//设置语言

            HxResult hxresult = new HxResult();
            // The arm id is appended to the localized dispense text so every result, success or
            // failure, names the arm it came from.
            hxresult.Information = GetDispenseInfoText() + inParam.ArmId.ToString();
            // The result starts as Fail and only the success path near the end changes it, so
            // every early return below reports Fail with just AlarmInfo filled in.
            hxresult.Result = ResultType.Fail;

            bool stepOk = false;
            bool detected = false;
            AlarmCodeType[] alarmCodes = null;
            // Filled by the tip mount check and joined into the alarm text when some tips are not
            // mounted.
            List<string> unmountedTips = null;
            // Stays null until every check has passed; the finally block waits on it only when it
            // was started.
            Task monitorTask = null;
            // Shared with DispenseMonitor and cancelled in finally, which is what stops the
            // monitor on every exit path.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // Resets the shared interrupt field at the start of every call.
            currentInterruptCammand = InterruptCammand.None;

            string Jsonstr = JsonConvert.SerializeObject(inParam);
            //调用DLL Info接口输出相关Log
            LogInfo(GetLangTextByKey("load") + Jsonstr);

            // Serializing and deserializing gives a separate copy of the parameters, so the X, Y
            // and Z overwrites further down change only this copy and not the caller's object.
            inParam = JsonConvert.DeserializeObject<DispenseMParamWH>(Jsonstr);

            try
            {
                #region 检查设备状态
                // Only the Choice model passes this check; every other model returns here before
                // any hardware is touched.
                if (Model != ModelType.Choice)
                {
                    hxresult.AlarmInfo = GetUnSupportModelInfo();
                    return hxresult;
                }

                if (!Connected)
                {
                    hxresult.AlarmInfo = GetConnectInfo();
                    return hxresult;
                }

                if (!isInitialize)
                {
                    hxresult.AlarmInfo = GetInitInfo();
                    return hxresult;
                }

                if (!isHome)
                {
                    hxresult.AlarmInfo = GetHomeInfo();
                    return hxresult;
                }

                if (isEMGStop)
                {
                    hxresult.AlarmInfo = GetEmgInfo();
                    return hxresult;
                }
                #endregion

                //检查机械臂
                var armId = ArmIds.FindIndex(p => p == inParam.ArmId) + 1;
                // ArmIds maps the public ArmId to a 1-based arm number. Example: with ArmIds [3,
                // 5] and ArmId 5, FindIndex gives 1 and armId becomes 2; an ArmId not in the list
                // gives 0.
                var axesSet = _axesComp.GetAxisSet(armId);
                if (axesSet == null || armId > ArmNum)
                {
                    hxresult.AlarmInfo = GetArmIdNotValidInfo();
                    return hxresult;
                }

                //检查体积参数
                if (inParam.Volume[0] < 0 || inParam.LeadingAirGap < 0 || inParam.TrailingAirGap < 0 || inParam.MixVolume < 0)
                {
                    hxresult.AlarmInfo = GetVolumeInvalidInfo();
                    return hxresult;
                }

                float dispenseVolume = 0;
                float extraVolume = 0;
                // The volume now held in the tip is read from the first listed tip only and stands
                // for every tip in the checks below.
                float tipVolume = _tipsComp.GetTip(axesSet.TipNames[inParam.Tips[0] - 1]).TipState.CurrentVolume;
                if (inParam.EmptyTip)
                {
                    // Emptying the tip dispenses whatever that tip currently holds, so air gaps
                    // and the requested Volume are ignored.
                    dispenseVolume = extraVolume = tipVolume;
                }
                else
                {
                    if (inParam.UseLeadingAirGap)
                        extraVolume = extraVolume + inParam.LeadingAirGap;
                    if (inParam.UseTrailingAirGap)
                        extraVolume = extraVolume + inParam.TrailingAirGap;
                    // Example: Volume[0] = 50, both gaps enabled with LeadingAirGap 5 and
                    // TrailingAirGap 10, gives extraVolume 15 and dispenseVolume 65.
                    dispenseVolume = extraVolume + inParam.Volume[0];
                }

                //分液体积不能超过枪头内液体体积
                if (dispenseVolume - tipVolume > 1f)
                {
                    hxresult.AlarmInfo = GetTipVolumeNotEnoughInfo() + string.Format("({0}>{1})", dispenseVolume, tipVolume);
                    return hxresult;
                }

                //检查Z轴安全高度
                if (inParam.ZSafe > inParam.Z[0])
                {
                    hxresult.AlarmInfo = GetSafeZInvalidInfo();
                    return hxresult;
                }

                //检查速度参数
                if (inParam.DispenseSpeed <= 0 || inParam.DispenseStartSpeed <= 0 || inParam.DispenseStopSpeed <= 0)
                {
                    hxresult.AlarmInfo = GetParamErrorInfo() + "(DispenseSpeed)";
                    return hxresult;
                }
                // && binds tighter than ||, so TouchOffSpeed must be positive only when TouchOff
                // is set.
                if (inParam.ZDownSpeed <= 0 || inParam.ZUpSpeed <= 0 || inParam.TouchOff && inParam.TouchOffSpeed <= 0)
                {
                    hxresult.AlarmInfo = GetParamErrorInfo() + "(ZSpeed)";
                    return hxresult;
                }

                //换算各枪头坐标
                var dispensePoint = new Point3D(inParam.X, inParam.Y, inParam.Z[0], 0f);
                // GetTipPoint converts the one requested point into the coordinates of each listed
                // tip. The arm's X and Y are taken from the first tip, and Z becomes one value per
                // tip, so Z ends up the same length as Tips.
                Point3D[] dispensePoints = inParam.Tips.Select(p => GetTipPoint(axesSet, dispensePoint, p)).ToArray();
                inParam.X = dispensePoints[0].X;
                inParam.Y = dispensePoints[0].Y;
                inParam.Z = dispensePoints.Select(p => p.Z).ToArray();
                LogInfo("Param:" + JsonConvert.SerializeObject(inParam));

                var bottomPoint = new Point3D(inParam.X, inParam.Y, inParam.ContainerBottomZ, 0f);
                // Only the Z of each converted bottom point is kept; these per-tip heights are the
                // base for mix positions with MixAspiratePosition or MixDispensePosition 1.
                Point3D[] bottomPoints = inParam.Tips.Select(p => GetTipPoint(axesSet, bottomPoint, p)).ToArray();
                float[] bottomZs = bottomPoints.Select(p => p.Z).ToArray();

                var surfacePoint = new Point3D(inParam.X, inParam.Y, inParam.LiquidSurfaceZ, 0f);
                // The per-tip liquid surface heights serve as the base for mix positions with
                // value 2, with the offset subtracted instead of added.
                Point3D[] surfacePoints = inParam.Tips.Select(p => GetTipPoint(axesSet, surfacePoint, p)).ToArray();
                float[] surfaceZs = surfacePoints.Select(p => p.Z).ToArray();

                //检查各轴坐标范围
                List<AxisPos> axisPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(axesSet.XAxisName, inParam.X));
                axisPosList.Add(new AxisPos(axesSet.YAxisName, inParam.Y));
                // ZSafe is checked against the first tip's Z axis only.
                axisPosList.Add(new AxisPos(axesSet.ZAxisNames[inParam.Tips[0] - 1], inParam.ZSafe));
                for (int i = 0; i < inParam.Tips.Length; i++)
                {
                    axisPosList.Add(new AxisPos(axesSet.ZAxisNames[inParam.Tips[i] - 1], inParam.Z[i]));
                    // Mix heights are checked only when mixing will actually run; a position value
                    // other than 1 or 2 adds nothing here.
                    if (inParam.Mix && inParam.MixVolume > 0 && inParam.MixCycles > 0)
                    {
                        if (inParam.MixAspiratePosition == 1)
                            axisPosList.Add(new AxisPos(axesSet.ZAxisNames[inParam.Tips[i] - 1], bottomZs[i] + inParam.MixAspirateOffset));
                        else if (inParam.MixAspiratePosition == 2)
                            axisPosList.Add(new AxisPos(axesSet.ZAxisNames[inParam.Tips[i] - 1], surfaceZs[i] - inParam.MixAspirateOffset));

                        if (inParam.MixDispensePosition == 1)
                            axisPosList.Add(new AxisPos(axesSet.ZAxisNames[inParam.Tips[i] - 1], bottomZs[i] + inParam.MixDispenseOffset));
                        else if (inParam.MixDispensePosition == 2)
                            axisPosList.Add(new AxisPos(axesSet.ZAxisNames[inParam.Tips[i] - 1], surfaceZs[i] - inParam.MixDispenseOffset));
                    }
                }

                //检查枪头容量
                if (!inParam.EmptyTip)
                {
                    float totalVolume = inParam.Volume[0];
                    if (inParam.UseLeadingAirGap)
                        totalVolume += inParam.LeadingAirGap;
                    if (inParam.UseTrailingAirGap)
                        totalVolume += inParam.TrailingAirGap;
                    HXTip tip = _tipsComp.GetTip(axesSet.TipNames[inParam.Tips[0] - 1]);
                    if (totalVolume > tip.MaxVolume)
                    {
                        hxresult.AlarmInfo = string.Format("{0}:{1}", tip.Name, totalVolume) + GetExceedTipMaxVolumeInfo();
                        return hxresult;
                    }
                    if (inParam.MixVolume > tip.MaxVolume)
                    {
                        hxresult.AlarmInfo = string.Format("{0}:{1}", tip.Name, inParam.MixVolume) + GetExceedTipMaxVolumeInfo();
                        return hxresult;
                    }
                }

                //碰壁位置
                if (inParam.TouchOff)
                {
                    float touchOffPos = 0;
                    // Direction 1 and 2 touch off on X in the positive and negative sense, 3 and 4
                    // on Y. Any other value adds no position here and makes no side move later,
                    // though the touch-off Z move still runs.
                    switch (inParam.TouchOffDirection)
                    {
                        case 1:
                            touchOffPos = inParam.X + inParam.TouchOffDistance;
                            axisPosList.Add(new AxisPos(axesSet.XAxisName, touchOffPos));
                            break;
                        case 2:
                            touchOffPos = inParam.X - inParam.TouchOffDistance;
                            axisPosList.Add(new AxisPos(axesSet.XAxisName, touchOffPos));
                            break;
                        case 3:
                            touchOffPos = inParam.Y + inParam.TouchOffDistance;
                            axisPosList.Add(new AxisPos(axesSet.YAxisName, touchOffPos));
                            break;
                        case 4:
                            touchOffPos = inParam.Y - inParam.TouchOffDistance;
                            axisPosList.Add(new AxisPos(axesSet.YAxisName, touchOffPos));
                            break;
                    }
                }

                // On a position out of range the method returns the result produced by
                // CheckAxisPosIsInRange.
                if (!CheckAxisPosIsInRange(axisPosList, hxresult, out hxresult))
                    return hxresult;

                // 枪头安装检查
                IEnumerable<string> tipNames = inParam.Tips.Select(p => axesSet.TipNames[p - 1]);
                // Both the call's success and the detected flag must be true before the tips count
                // as mounted; unmountedTips lists the ones that failed.
                stepOk = _tipsComp.CheckTipMound(inParam.Tips.Select(p => axesSet.TipNames[p - 1]), true, ref detected, ref unmountedTips);
                if (!stepOk || !detected)
                {
                    hxresult.AlarmInfo = GetTipMountCheckInfo() + ":" + string.Join(",", unmountedTips);
                    return hxresult;
                }

                // The monitor starts only after every check has passed and runs alongside all
                // motion below until the finally block cancels it.
                monitorTask = Task.Factory.StartNew(() => DispenseMonitor(inParam, cancellationTokenSource.Token), cancellationTokenSource.Token);

                // This query is deferred and runs again at each use, including every Count() call.
                // First throws when a tip's Z axis name is missing from _axesComp.Axes, and the
                // catch block turns that into AlarmInfo.
                IEnumerable<string> zAxisNames = inParam.Tips
                    .Select(p => _axesComp.Axes.First(a => a.AxisName == axesSet.ZAxisNames[p - 1]))
                    .Select(s => s.AxisName);

                //抬升低于安全高度的Z轴
                List<HXAxis> armZAxes = axesSet.ZAxisNames.Select(n => _axesComp.Axes.First(a => a.AxisName == n)).ToList();
                List<HXAxis> filterAxes = armZAxes.FindAll(p => p.Position > inParam.ZSafe);
                if (filterAxes.Count > 0)
                {
                    SetCurrentMoveAxisNames(filterAxes.Select(s => s.AxisName), true);
                    // The lift runs at speed 100 rather than ZUpSpeed, and only the axes currently
                    // below ZSafe take part.
                    stepOk = _axesComp.MoveAbsSingleSync(filterAxes.Select(s => s.AxisName), Enumerable.Repeat(inParam.ZSafe, filterAxes.Count).ToArray(), 100, true, 60);
                    if (!stepOk)
                    {
                        hxresult.AlarmInfo = GetZRiseFailInfo();
                        return hxresult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                        return hxresult;
                }

                //夹爪避让
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis rotateAxis = _grippersComp.Axes.First(p => p.AxisName == axesSet.GripperRotateAxisName);
                    // The rotate position is read before any gripper move and is used later to
                    // decide whether rotation needs parking.
                    float rotatePos = rotateAxis.Position;
                    float gripperZPos = _axesComp.Axes.First(p => p.AxisName == axesSet.GripperZAxisName).Position;
                    // The gripper Z is sent to 0 only when it sits more than 0.01 above zero.
                    if (gripperZPos > 0 && Math.Abs(gripperZPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axesSet.GripperZAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(axesSet.GripperZAxisName, 0f, 100, true, 60);
                        if (!stepOk)
                        {
                            hxresult.AlarmInfo = GetGripperZHomeFailInfo();
                            return hxresult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                            return hxresult;
                    }

                    float gripperYPos = _axesComp.Axes.First(p => p.AxisName == axesSet.GripperYAxisName).Position;
                    HXGripper gripper = _grippersComp.GetGripper(axesSet.GripperName);
                    // The gripper is parked only when the target X lies beyond the gripper's
                    // SafeX.
                    if (inParam.X > gripper.SafeX)
                    {
                        if (!isGriped)
                        {
                            // When no grip is recorded, the hand is still probed. If the probe
                            // reports an object and the clamp axis is more than 0.1 from 0, the
                            // clamp is driven to 0 before parking.
                            stepOk = _grippersComp.CheckObjectInHand(axesSet.GripperName, false, ref detected, true);
                            if (stepOk & detected)
                            {
                                HXAxis clampAxis = _grippersComp.Axes.First(p => p.AxisName == axesSet.GripperClampAxisName);
                                if (Math.Abs(clampAxis.Position) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axesSet.GripperClampAxisName }, true);
                                    stepOk = _grippersComp.MoveClampSync(axesSet.GripperName, 0f, 100, 30f, 10);
                                    if (!stepOk)
                                    {
                                        hxresult.AlarmInfo = GetGripperClampFailInfo();
                                        return hxresult;
                                    }
                                    if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                        return hxresult;
                                }
                            }
                        }

                        // Y is parked only when it is more than 0.01 off ParkY. Rotation below
                        // uses a looser 0.1 tolerance against the position read earlier.
                        if (Math.Abs(gripperYPos - gripper.ParkY) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axesSet.GripperYAxisName }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(axesSet.GripperYAxisName, gripper.ParkY, 100, true, 60);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetGripperYMoveFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                        }
                        if (Math.Abs(rotatePos - gripper.ParkRotate) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axesSet.GripperRotateAxisName }, true);
                            stepOk = _grippersComp.MoveRotateSync(axesSet.GripperName, gripper.ParkRotate, 100, 0f, 60);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetGripperRotateFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                        }
                    }
                }

                //移动到分液位置
                SetCurrentMoveAxisNames(new string[] { axesSet.XAxisName, axesSet.YAxisName }, true);
                // X and Y move together at speed 100 while all Z axes are at ZSafe.
                stepOk = _axesComp.MoveAbsTwoAxesSync(axesSet.XAxisName, axesSet.YAxisName, inParam.X, inParam.Y, 100, true);
                if (!stepOk)
                {
                    hxresult.AlarmInfo = GetXYMoveFailInfo();
                    return hxresult;
                }
                if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    return hxresult;

                SetCurrentMoveAxisNames(zAxisNames, true);
                // The tips go down to their per-tip Z at ZDownSpeed. The cast to int drops any
                // fraction, for example 25.7 becomes 25.
                stepOk = _axesComp.MoveAbsSingleSync(zAxisNames, inParam.Z, (int)inParam.ZDownSpeed, true, 60);
                if (!stepOk)
                {
                    hxresult.AlarmInfo = GetZMoveFailInfo();
                    return hxresult;
                }
                if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    return hxresult;

                SetCurrentMoveAxisNames(null, true);
                // The plunger speed, start speed and stop speed are set once before dispensing.
                // Mixing changes the speed and sets it back to these values afterwards.
                stepOk = _tipsComp.SetVelocity(tipNames, inParam.DispenseSpeed, inParam.DispenseStartSpeed, inParam.DispenseStopSpeed);
                if (!stepOk)
                {
                    hxresult.AlarmInfo = GetSetSpeedFailInfo();
                    return hxresult;
                }

                //分液
                SetCurrentMoveAxisNames(null, true);
                // When emptying, each tip dispenses its own current volume rather than the first
                // tip's figure. Blow-out volumes are passed only when no mix follows, so a mix is
                // not followed by a blow-out from this call.
                if (inParam.EmptyTip)
                    stepOk = _tipsComp.Dispense(ref alarmCodes, tipNames,
                        tipNames.Select(n => _tipsComp.GetTip(n).TipState.CurrentVolume).ToArray(),
                        (!inParam.Mix && inParam.BlowOut) ? Enumerable.Repeat(inParam.BlowOutVolume, zAxisNames.Count()).ToArray() : null, false);
                else
                    stepOk = _tipsComp.Dispense(ref alarmCodes, tipNames,
                        inParam.Volume.Select(v => v + extraVolume).ToArray(),
                        (!inParam.Mix && inParam.BlowOut) ? Enumerable.Repeat(inParam.BlowOutVolume, zAxisNames.Count()).ToArray() : null, false);
                if (!stepOk)
                {
                    hxresult.AlarmInfo = GetDispenseFailInfo();
                    return hxresult;
                }
                // Thread.Sleep takes milliseconds and blocks this thread. The monitor task keeps
                // running during the wait.
                Thread.Sleep(inParam.DispenseDelay);
                if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    return hxresult;

                // Holds the last plunger speed set during mixing, so SetVelocity is called only
                // when the speed actually changes. The initial 0 makes the first cycle set
                // MixAspirateSpeed unless that speed is 0.
                float oldVelocity = 0;
                //混匀
                if (inParam.Mix && inParam.MixVolume > 0 && inParam.MixCycles > 0)
                {
                    for (int i = 0; i < inParam.MixCycles; i++)
                    {
                        // The tips move to the aspirate height only when MixAspirateOffset is
                        // non-zero, and then either on the first cycle or on every cycle when
                        // aspirate and dispense heights differ. Example: both at position 1 with
                        // offset 2 gives a move on cycle 0 only; the tips then stay there.
                        if (inParam.MixAspirateOffset != 0 && (!(inParam.MixAspiratePosition == inParam.MixDispensePosition && inParam.MixAspirateOffset == inParam.MixDispenseOffset) || i == 0))
                        {
                            SetCurrentMoveAxisNames(zAxisNames, true);
                            if (inParam.MixAspiratePosition == 1)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(zAxisNames,
                                    bottomZs.Select(p => p + inParam.MixAspirateOffset).ToArray(),
                                    (int)inParam.ZDownSpeed, true, 60);
                            }
                            else if (inParam.MixAspiratePosition == 2)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(zAxisNames,
                                    surfaceZs.Select(p => p - inParam.MixAspirateOffset).ToArray(),
                                    (int)inParam.ZDownSpeed, true, 60);
                            }
                            else
                            {
                                hxresult.AlarmInfo = GetUnSupportModelInfo();
                                return hxresult;
                            }

                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetZMoveFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                        }

                        // With equal aspirate and dispense speeds this runs only in the first
                        // cycle. With different speeds it alternates, costing two SetVelocity
                        // calls per cycle.
                        if (oldVelocity != inParam.MixAspirateSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.SetVelocity(tipNames, inParam.MixAspirateSpeed, inParam.DispenseStartSpeed, inParam.DispenseStopSpeed);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetSetMixSpeedFailInfo();
                                return hxresult;
                            }
                            oldVelocity = inParam.MixAspirateSpeed;
                        }
                        SetCurrentMoveAxisNames(null, true);
                        // Each listed tip draws MixVolume at the current mix aspirate height.
                        stepOk = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(inParam.MixVolume, zAxisNames.Count()).ToArray(), false, true);//混匀吸液
                        if (!stepOk)
                        {
                            hxresult.AlarmInfo = GetMixAspirateFailInfo();
                            return hxresult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                            return hxresult;

                        // The tips move to the dispense height only when MixDispenseOffset is
                        // non-zero and that height differs from the aspirate height; otherwise the
                        // mix dispense happens where the aspiration did.
                        if (inParam.MixDispenseOffset != 0 && (inParam.MixAspiratePosition != inParam.MixDispensePosition || inParam.MixAspirateOffset != inParam.MixDispenseOffset))
                        {
                            SetCurrentMoveAxisNames(zAxisNames, true);
                            if (inParam.MixDispensePosition == 1)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(zAxisNames,
                                    bottomZs.Select(p => p + inParam.MixDispenseOffset).ToArray(),
                                    (int)inParam.ZDownSpeed, true, 60);
                            }
                            else if (inParam.MixDispensePosition == 2)
                            {
                                stepOk = _axesComp.MoveAbsSingleSync(zAxisNames,
                                    surfaceZs.Select(p => p - inParam.MixDispenseOffset).ToArray(),
                                    (int)inParam.ZDownSpeed, true, 60);
                            }
                            else
                            {
                                hxresult.AlarmInfo = GetUnSupportModelInfo();
                                return hxresult;
                            }
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetMixMoveFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                        }

                        if (oldVelocity != inParam.MixDispenseSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.SetVelocity(tipNames, inParam.MixDispenseSpeed, inParam.DispenseStartSpeed, inParam.DispenseStopSpeed);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetSetMixSpeedFailInfo();
                                return hxresult;
                            }
                            oldVelocity = inParam.MixDispenseSpeed;
                        }
                        SetCurrentMoveAxisNames(null, true);
                        // No blow-out is passed during mix dispenses, so each cycle dispenses
                        // exactly MixVolume.
                        stepOk = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(inParam.MixVolume, zAxisNames.Count()).ToArray(), null, false);//混匀排液
                        if (!stepOk)
                        {
                            hxresult.AlarmInfo = GetMixDispenseFailInfo();
                            return hxresult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                            return hxresult;
                    }
                    SetCurrentMoveAxisNames(null, true);
                    // Mixing changed the plunger speed, so the dispense speeds are restored after
                    // the last cycle.
                    stepOk = _tipsComp.SetVelocity(tipNames, inParam.DispenseSpeed, inParam.DispenseStartSpeed, inParam.DispenseStopSpeed);
                    if (!stepOk)
                    {
                        hxresult.AlarmInfo = GetSetSpeedFailInfo();
                        return hxresult;
                    }
                }

                //碰壁
                if (inParam.TouchOff)
                {
                    SetCurrentMoveAxisNames(zAxisNames, true);
                    // The tips move from their dispense Z by TouchOffZOffset at TouchOffSpeed
                    // before the side move.
                    stepOk = _axesComp.MoveAbsSingleSync(zAxisNames, inParam.Z.Select(p => p + inParam.TouchOffZOffset).ToArray(), (int)inParam.TouchOffSpeed, true, 60);
                    if (!stepOk)
                    {
                        hxresult.AlarmInfo = GetTouchOffZMoveFailInfo();
                        return hxresult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                        return hxresult;

                    // Each direction makes a relative move of TouchOffDistance, waits
                    // TouchOffDelay milliseconds, then makes the opposite relative move. The arm
                    // therefore ends at the dispense X and Y, which the range check covered as the
                    // far point.
                    switch (inParam.TouchOffDirection)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axesSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.XAxisName, inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffXMoveFailInfo();
                                return hxresult;
                            }
                            Thread.Sleep(inParam.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;

                            SetCurrentMoveAxisNames(new string[] { axesSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.XAxisName, -inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffXReturnFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axesSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.XAxisName, -inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffXMoveFailInfo();
                                return hxresult;
                            }
                            Thread.Sleep(inParam.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;

                            SetCurrentMoveAxisNames(new string[] { axesSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.XAxisName, inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffXReturnFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { axesSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.YAxisName, inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffYMoveFailInfo();
                                return hxresult;
                            }
                            Thread.Sleep(inParam.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;

                            SetCurrentMoveAxisNames(new string[] { axesSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.YAxisName, -inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffYReturnFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { axesSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.YAxisName, -inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffYMoveFailInfo();
                                return hxresult;
                            }
                            Thread.Sleep(inParam.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;

                            SetCurrentMoveAxisNames(new string[] { axesSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRelSingleSync(axesSet.YAxisName, inParam.TouchOffDistance, (int)inParam.TouchOffSpeed, true);
                            if (!stepOk)
                            {
                                hxresult.AlarmInfo = GetTouchOffYReturnFailInfo();
                                return hxresult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                                return hxresult;
                            break;
                    }
                }

                //抬升至安全高度
                SetCurrentMoveAxisNames(zAxisNames, true);
                // Only the listed tips' Z axes rise here, at ZUpSpeed. The earlier lift used speed
                // 100 for every Z axis of the arm.
                stepOk = _axesComp.MoveAbsSingleSync(zAxisNames, Enumerable.Repeat(inParam.ZSafe, zAxisNames.Count()).ToArray(), (int)inParam.ZUpSpeed, true, 60);
                if (!stepOk)
                {
                    hxresult.AlarmInfo = GetZRiseFailInfo();
                    return hxresult;
                }
                if (!CheckAndResponseInterruptSignal(hxresult, out hxresult))
                    return hxresult;

                // Every failure above has already returned, so stepOk is true here.
                hxresult.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk) hxresult.AlarmCode = AlarmCodeType.None;

                return hxresult;
            }
            catch (Exception ex)
            {
                // The full exception text becomes AlarmInfo, and Result stays at its initial Fail.
                hxresult.AlarmInfo = ex.ToString();
                return hxresult;
            }
            finally
            {
                // Cancelling first and then waiting makes the monitor finish before the unload log
                // is written. Any exception from Wait, such as one raised by the cancellation, is
                // swallowed so it cannot replace the result being returned.
                cancellationTokenSource.Cancel();
                try
                {
                    if (monitorTask != null)
                        monitorTask.Wait();
                }
                catch (Exception)
                {
                }
                // The unload log is written on every exit path, including early returns and
                // exceptions, and carries the final result.
                LogInfo(GetLangTextByKey("unload") + hxresult.ToJson());
            }
        }
    }
}
