/*
 * Mixes liquid in one well with the selected arm's tips. It first checks the machine state and the
 * parameters. Then it parks any low tips, the arm Z and, when needed, the gripper, sets the tip
 * span, moves XY over the well and can pre-aspirate tipVol. Next it lowers to the pre-shake height
 * and repeats aspirate and dispense mixTimes times, with optional Z moves in between, and finally
 * lifts to airGap. After almost every motion it calls CheckAndResponseInterruptSignal, which works
 * with the shared MachineBase.currentInterruptCammand that this method resets at its start. A
 * background task retries starting the liquid monitor on the mixing tips while this runs. Any
 * failure returns the result still marked Fail, with AlarmInfo set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriverLibrary;
using DriverLib.Tools;
using Newtonsoft.Json;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParamSH param)
        {
            // paramJson is used twice: it is logged, and it is parsed back into a separate working
            // copy.
            var paramJson = string.Empty;
            var p = param;
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure with only
            // AlarmInfo filled in. Only the end of the try block can set it to Success.
            var result = new HxResult() { Information = Resource1.arm_info + p.curArmId.ToString(), Result = ResultType.Fail };
            var res = false;
            var isAllCleared = false;
            // This holds the last tip velocity sent, so SetVelocity is skipped when the speed has
            // not changed. Because it starts at 0, a speed of 0 is never sent.
            float prePipetingRate = 0f;
            // This is filled by each CheckSafeMoveZ call and used by the move that follows that
            // call.
            float[] safeZs = null;
            AlarmCodeType[] alarmCodes = null;

            // The token of ct only goes to StartNew. Nothing in this method cancels it.
            System.Threading.Tasks.Task beforeShakeTask = null;
            CancellationTokenSource ct;
            ct = new CancellationTokenSource();
            // Clears any interrupt left over from an earlier command, so only interrupts raised
            // during this call take effect.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            paramJson = Utils.ToJson(p);
            this._Log("param:" + paramJson);
            // JsonConvert builds a new object, so later writes to p (fvStarPosX, fvStarPosY,
            // fvStarPosesZ) leave the caller's param unchanged.
            p = JsonConvert.DeserializeObject<MixMParamSH>(paramJson);
            try
            {
                //检查连接初始化状态
                if (!this.Connected)
                {
                    // The checks run in this order: connection, initialization, homing, emergency
                    // stop. The first one that fails ends the call with its message.
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = Resource1.device_no_init;
                    return result;
                }
                if (!this.isHome)
                {
                    result.AlarmInfo = Resource1.device_no_home;
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = Resource1.device_emgstop;
                    return result;
                }
                // arm is the 1-based position of curArmId in ArmIds. An id that is not in the list
                // gives FindIndex -1, so arm becomes 0.
                var arm = this.ArmIds.FindIndex((t) => t == p.curArmId) + 1;
                var curAxes = this._axesComp[arm];
                if (curAxes == null || arm > this.ArmNum)
                {
                    result.AlarmInfo = Resource1.axes_no_select;
                    return result;
                }
                // airGap may not be larger than the first tip's end Z. An empty endZs throws here,
                // and the outer catch turns that into AlarmInfo.
                if (p.airGap > p.endZs[0])
                {
                    result.AlarmInfo = Resource1.airGap_over_max;
                    return result;
                }
                if (p.Aspirating <= 0)
                {
                    // A positive Aspirating is required, which also makes the Aspirating > 0 parts
                    // of the later mix conditions always true.
                    result.AlarmInfo = Resource1.AspiratingVol_less_0;
                    return result;
                }
                if (p.tipSpacing < 9)
                {
                    // Tip spacings below 9 are rejected before any motion.
                    result.AlarmInfo = Resource1.WellInfo + Resource1.tipVol_less_9;
                    return result;
                }
                // Each mixing tip gets the same point: the well's XY at the first tip's end Z. For
                // example, three tips with endZs[0] = 120 give fvStarPosesZ = [120, 120, 120] on
                // the copy, which is then logged.
                Point3D fvPos = new Point3D(p.xPosFv, p.yPosFv, p.endZs[0], 0f);
                Point3D[] fvStarPoses = p.fvMixTipIndexList.Select(t => fvPos).ToArray();
                p.fvStarPosX = fvStarPoses[0].X;
                p.fvStarPosY = fvStarPoses[0].Y;
                p.fvStarPosesZ = fvStarPoses.Select(t => t.Z).ToArray();
                this._Log("fvParam:" + Utils.ToJson(p));

                // This local fvStarPosesZ is not p.fvStarPosesZ. It holds fvStartZ once per tip
                // and is the base for the direction-1 offsets later. endPosesZ holds endZs[0] once
                // per tip and is the base for direction 2 inside the mix loop.
                Point3D startPos = new Point3D(p.xPosFv, p.yPosFv, p.fvStartZ, 0f);
                Point3D[] startPoses = p.fvMixTipIndexList.Select(t => startPos).ToArray();
                float[] fvStarPosesZ = startPoses.Select(t => t.Z).ToArray();
                Point3D endPos = new Point3D(p.xPosFv, p.yPosFv, p.endZs[0], 0f);
                Point3D[] endPoses = p.fvMixTipIndexList.Select(t => endPos).ToArray();
                float[] endPosesZ = endPoses.Select(t => t.Z).ToArray();

                // Tip indices in fvMixTipIndexList are 1-based, hence the - 1. Only the first
                // mixing tip's capacity is checked: Aspirating 150 plus tipVol 20 against
                // MaxVolume 200 gives 170 and passes.
                var tip = this._tipsComp.GetTip(curAxes.tipNames[p.fvMixTipIndexList[0] - 1]);
                if (p.Aspirating + p.tipVol > tip.MaxVolume)
                {
                    result.AlarmInfo = string.Format("{0}:{1}", tip.Name, (p.Aspirating + p.tipVol)) + Resource1.MixVol_over_tip;
                    return result;
                }
                //-----------X,Y和偏移搅动
                var beforeAxsPoses = new List<AxisPos>();
                // The XY range is checked alone first, because GoHallingPosition gets only these
                // two entries. The Z entries are added afterwards for the tip range check.
                beforeAxsPoses.Add(new AxisPos(curAxes.xAxisName, p.xPosFv));
                beforeAxsPoses.Add(new AxisPos(curAxes.yAxisName, p.yPosFv));
                if (!this.CheckAxisPosIsInRange(beforeAxsPoses, result, out result))
                    return result;

                GoHallingPosition(beforeAxsPoses);
                // For each mixing tip the list collects every Z it may visit: airGap (first tip
                // only), its end Z and, when mixing, the pre-shake and sifting targets. Direction
                // 1 is fvStartZ plus the offset and direction 2 is the tip's end Z minus the
                // offset. Any other direction adds no entry. endZs must have at least one entry
                // per mixing tip.
                beforeAxsPoses.Add(new AxisPos(curAxes.axisNames[p.fvMixTipIndexList[0] - 1], p.airGap));
                for (int fvI = 0; fvI < p.fvMixTipIndexList.Length; fvI++)
                {
                    beforeAxsPoses.Add(new AxisPos(curAxes.axisNames[p.fvMixTipIndexList[fvI] - 1], p.endZs[fvI]));
                    if (p.Aspirating > 0 && p.mixTimes > 0)
                    {
                        if (p.preShakeDir == 1)
                            beforeAxsPoses.Add(new AxisPos(curAxes.axisNames[p.fvMixTipIndexList[fvI] - 1], fvStarPosesZ[fvI] + p.shakeOffset));
                        else if (p.preShakeDir == 2)
                            beforeAxsPoses.Add(new AxisPos(curAxes.axisNames[p.fvMixTipIndexList[fvI] - 1], p.endZs[fvI] - p.shakeOffset));

                        if (p.siftingDir == 1)
                            beforeAxsPoses.Add(new AxisPos(curAxes.axisNames[p.fvMixTipIndexList[fvI] - 1], fvStarPosesZ[fvI] + p.siftingOffset));
                        else if (p.siftingDir == 2)
                            beforeAxsPoses.Add(new AxisPos(curAxes.axisNames[p.fvMixTipIndexList[fvI] - 1], p.endZs[fvI] - p.siftingOffset));
                    }
                }
                //检查Tip坐标
                if (!this.CheckTipPosIsInRange(beforeAxsPoses, result, out result))
                    return result;

                // mixTipNames is a deferred LINQ query, so it is re-evaluated each time it is
                // passed on. It yields the tip names matching the 1-based indices.
                var mixTipNames = p.fvMixTipIndexList.Select(m => curAxes.tipNames[m - 1]);
                List<string> errorTipNames = null;
                // The call fails unless the check succeeds and every mixing tip is reported
                // cleared. The failing tip names are put into the message.
                res = this._tipsComp.CheckTipMound(mixTipNames, true, out isAllCleared, out errorTipNames);
                if (!res || !isAllCleared)
                {
                    result.AlarmInfo = Resource1.tip_heightSave_checkErrNames + ":" + string.Join(",", errorTipNames);
                    return result;
                }
                // This runs in the background: it retries starting the liquid monitor on the
                // mixing tips every 100 ms until it starts or an Abort interrupt arrives. It marks
                // the machine busy while it runs. It reads the interrupt command from the caller's
                // param, not from the copy p, and only reads the shared interrupt command. Any
                // exception is swallowed, and the finally always sets IsBusy back to false.
                beforeShakeTask = Task.Factory.StartNew(new Action(() =>
                {
                    // Local copy of the interrupt command for this task's own loop.
                    var taskInterruptCammand = InterruptCammand.None;
                    try
                    {
                        this.IsBusy = true;
                        taskInterruptCammand = param.interruptCammand;
                        while (true)
                        {
                            if (this._tipsComp.StartupLiquidMonitor(mixTipNames))
                                break;
                            else
                            {
                                // A non-None global interrupt replaces the value from param and
                                // stays in force for later attempts, because taskInterruptCammand
                                // is only reset in finally.
                                if (MachineBase.currentInterruptCammand != InterruptCammand.None)
                                    taskInterruptCammand = MachineBase.currentInterruptCammand;
                                // This is called after every failed start attempt, even when the
                                // command is None.
                                this._tipsComp.ResponseInterruptCommand(taskInterruptCammand);
                                if (taskInterruptCammand == InterruptCammand.Abort)
                                {
                                    break;
                                }
                            }
                            // The 100 ms pause between start attempts.
                            Thread.Sleep(100);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        taskInterruptCammand = InterruptCammand.None;
                        this.IsBusy = false;
                    }
                }), ct.Token);
                // First throws if a mixing tip's axis is missing from the tip component. Later
                // code uses axNames only for its count, one volume per mixing tip.
                var axNames = p.fvMixTipIndexList.Select(t => this._tipsComp.Axes.First(f => f.Name == curAxes.axisNames[t - 1])).Select(f => f.Name);
                // This covers all tip axes of the arm, not only the mixing tips. A tip counts as
                // low when its current position is greater than airGap.
                var tipAxes = curAxes.axisNames.Select(n => this._tipsComp.Axes.First(f => f.Name == n)).ToList();
                var lowTipAxes = tipAxes.FindAll(f => this.GetCurrPos(f) > p.airGap);
                // axisNames and tipNames are matched by index, so each low axis maps to its tip
                // name.
                var lowTipNames = lowTipAxes.Select(f => curAxes.tipNames[Array.IndexOf(curAxes.axisNames, f.Name)]);
                if (lowTipAxes.Count > 0)
                {
                    // If raising only the low tips to airGap is reported safe, only those tips
                    // move. Otherwise every tip on the arm moves to airGap.
                    this._tipsComp.CheckSafeMoveZ(lowTipNames, Enumerable.Repeat(p.airGap, lowTipAxes.Count()).ToArray(),
                        out var isCurZHeightSafe,
                        out var isCurZHeightNotEnough,
                        out var isNeedMoveUpAxes,
                        out safeZs);
                    if (isCurZHeightSafe)
                    {
                        SetCurrentMoveTipNames(lowTipNames, true);
                        res = this._tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(p.airGap, lowTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(curAxes.tipNames, true);
                        res = this._tipsComp.MoveAbsZ(curAxes.tipNames, Enumerable.Repeat(p.airGap, curAxes.tipNames.Count()).ToArray(), 100);
                    }
                    if (!res)
                    {
                        result.AlarmInfo = Resource1.tip_moveZ_timeOut;
                        return result;
                    }
                    // Each motion is followed by an interrupt check. A false return ends Mix with
                    // the result that the check fills in.
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Gripper Z and arm Z are read once here, before any of the moves below. The
                // gripper Z check later compares against this earlier reading.
                var gripperZAxis = this._grippersComp.Axes.First(f => f.Name == curAxes.gripperZAxisName);
                var gripperZPos = this.GetCurrPos(gripperZAxis);
                var armZPos = this.GetCurrPos(this._axesComp.Axes.First(f => f.Name == curAxes.zAxisName));
                // Only a positive arm Z moves, and it goes to 0. For example, 5.0 moves, while
                // -3.0 and 0.005 stay where they are.
                if (armZPos > 0 && Math.Abs(armZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { curAxes.zAxisName }, true);
                    res = this._axesComp.MoveAbs(curAxes.zAxisName, 0f, 100, true, 60);
                    if (!res)
                    {
                        result.AlarmInfo = Resource1.axis_moveZ_fail;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                var armRPos = this.GetCurrPos(this._axesComp.Axes.First(f => f.Name == curAxes.rAxisName));
                var gripper = this._grippersComp.GetGripper(curAxes.gripperName);
                // The gripper is put in its safe pose only when the target X is beyond the
                // gripper's SafeX.
                if (p.xPosFv > gripper.SafeX)
                {
                    // When the machine is not marked as gripping but the sensor still reports an
                    // object, the clamp is opened to 0. This is skipped if the clamp is already
                    // within 0.1 of 0.
                    if (!this.isGriped)
                    {
                        res = this._grippersComp.CheckObjectInHand(curAxes.gripperName, false, out var hasObject, true);
                        if (res & hasObject)
                        {
                            var clampAxis = this._grippersComp.Axes.First(f => f.Name == curAxes.clampAxisName);
                            if (Math.Abs(this.GetCurrPos(clampAxis)) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { curAxes.clampAxisName }, true);
                                res = this._grippersComp.MoveClamp(curAxes.gripperName, 0f, 100, 30f, 10);
                                if (!res)
                                {
                                    result.AlarmInfo = Resource1.gripper_open_fail;
                                    return result;
                                }
                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                    // R goes to SafeR only if it is more than 0.01 away, using the reading taken
                    // before the clamp move.
                    if (Math.Abs(armRPos - gripper.SafeR) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { curAxes.rAxisName }, true);
                        res = this._axesComp.MoveAbs(curAxes.rAxisName, gripper.SafeR, 100, true, 60);
                        if (!res)
                        {
                            result.AlarmInfo = Resource1.axis_moveR_fail;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Gripper Z goes to SafeZ only if the reading from before the arm Z move is
                    // more than 0.1 away.
                    if (Math.Abs(gripperZPos - gripper.SafeZ) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { curAxes.gripperZAxisName }, true);
                        res = this._grippersComp.MoveZ(curAxes.gripperName, gripper.SafeZ, 100, 0f, 60);
                        if (!res)
                        {
                            result.AlarmInfo = Resource1.gripper_moveZ_fail;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                // The span moves only when the current spacing differs from the requested one by
                // more than 0.01.
                var tipSpacing = p.tipSpacing;
                var curTipSpacing = this.GetCurrPos(this._tipsComp.GetAxis(curAxes.spanAxisName));
                if (Math.Abs(curTipSpacing - tipSpacing) > 0.01)
                {
                    res = this._tipsComp.MoveSpan(tipSpacing, 100);
                    if (!res)
                    {
                        result.AlarmInfo = Resource1.tip_moveSpan_fail;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // XY moves last, after the tips, arm Z, gripper and span have been placed.
                SetCurrentMoveAxisNames(new string[] { curAxes.xAxisName, curAxes.yAxisName }, true);
                res = this._axesComp.MoveAbsXY(curAxes.xAxisName, curAxes.yAxisName, p.xPosFv, p.yPosFv, 100, true);
                if (!res)
                {
                    result.AlarmInfo = Resource1.axis_moveXY_fail;
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The pre-aspirated tipVol is taken before lowering into the well. It is pushed
                // out again with the last dispense of the mix loop.
                if (p.tipVol > 0)
                {
                    // Sets the aspirate speed only if it is not already the last speed sent.
                    if (prePipetingRate != p.highSpeedFirstStepSpeed)
                    {
                        SetCurrentMoveAxisNames(null, true);
                        res = this._tipsComp.SetVelocity(mixTipNames, p.highSpeedFirstStepSpeed, 0, 0);

                        if (!res)
                        {
                            result.AlarmInfo = Resource1.tip_set_velocity_fail;
                            return result;
                        }
                        prePipetingRate = p.highSpeedFirstStepSpeed;
                    }
                    SetCurrentMoveAxisNames(mixTipNames, true);
                    // One volume entry per mixing tip. The call waits for capacitive feedback
                    // before returning.
                    res = this._tipsComp.Aspirate(out alarmCodes, mixTipNames, Enumerable.Repeat(p.tipVol, axNames.Count()).ToArray(),
                        isAsyncReturn: false, isWaitCapaFeedback: true);
                    if (!res)
                    {
                        result.AlarmInfo = Resource1.tip_Aspirate_error;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // This lift height is used only when the first descent needs the other tips raised
                // first.
                var safeHeight = 20f;
                // Matrix mode is always rejected at this point.
                if (p.isMatrix)
                {
                    result.AlarmInfo = Resource1.tip_moveZ_errParam;
                    return result;
                }
                {
                    // The first descent goes to the pre-shake height. preShakeDir must be 1 or 2
                    // even when mixTimes is 0. For example, fvStartZ 80 with shakeOffset 5 gives
                    // 85 for direction 1, and endZ 120 gives 115 for direction 2.
                    var _curTipZs = p.endZs;
                    if (p.preShakeDir == 1)
                        _curTipZs = fvStarPosesZ.Select(t => t + p.shakeOffset).ToArray();
                    else if (p.preShakeDir == 2)
                        _curTipZs = p.endZs.Select(t => t - p.shakeOffset).ToArray();
                    else
                    {
                        result.AlarmInfo = Resource1.tip_moveZ_errParam;
                        return result;
                    }

                    // CheckSafeMoveZ has three outcomes. If the move is safe, the tips go straight
                    // to the target. If others need moving up, all arm tips are raised to 20 and
                    // then the mixing tips go to safeZs, not to _curTipZs. Otherwise the call
                    // fails.
                    this._tipsComp.CheckSafeMoveZ(mixTipNames, _curTipZs,
                        out var isCurZHeightSafe,
                        out var isCurZHeightNotEnough,
                        out var isNeedMoveUpAxes,
                        out safeZs);
                    if (isCurZHeightSafe)
                    {
                        SetCurrentMoveTipNames(mixTipNames, true);
                        res = this._tipsComp.MoveAbsZ(mixTipNames, _curTipZs, 100);
                    }
                    else if (isNeedMoveUpAxes)
                    {
                        SetCurrentMoveTipNames(curAxes.tipNames, true);
                        res = this._tipsComp.MoveAbsZ(curAxes.tipNames, safeZs.Select(t => safeHeight).ToArray(), 100);
                        if (!res)
                        {
                            result.AlarmInfo = Resource1.tip_moveZ_errParamFail;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        SetCurrentMoveTipNames(mixTipNames, true);
                        res = this._tipsComp.MoveAbsZ(mixTipNames, safeZs, 100);
                    }
                    else
                    {
                        result.AlarmInfo = Resource1.tip_moveZ_errParamFail + "," + Resource1.WellInfo;
                        return result;
                    }
                    if (!res)
                    {
                        result.AlarmInfo = Resource1.tip_moveZ_errParamFail;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // Since Aspirating is already known to be positive, mixTimes decides whether the
                // loop runs.
                if (p.Aspirating > 0 && p.mixTimes > 0)
                {
                    for (int i = 0; i < p.mixTimes; i++)
                    {
                        //---安全操作距离
                        if (p.shakeOffset != 0 && (p.preShakeDir != p.siftingDir || p.shakeOffset != p.siftingOffset) && i != 0)
                        {
                            // From the second pass on, the tips go back to the pre-shake height,
                            // but only if the sifting step moved them elsewhere (different
                            // direction or offset). Example: pre-shake direction 1 with offset 5
                            // gives 85, and sifting direction 2 with offset 3 gives 117, so pass 0
                            // aspirates at 85 and dispenses at 117, and pass 1 first returns to
                            // 85.
                            var curTipZs = p.endZs;
                            if (p.preShakeDir == 1)
                                curTipZs = fvStarPosesZ.Select(t => t + p.shakeOffset).ToArray();
                            else if (p.preShakeDir == 2)
                                curTipZs = endPosesZ.Select(t => t - p.shakeOffset).ToArray();
                            else
                            {
                                result.AlarmInfo = Resource1.tip_moveZ_errParam;
                                return result;
                            }
                            this._tipsComp.CheckSafeMoveZ(mixTipNames, curTipZs,
                                out var isCurZHeightSafe,
                                out var isCurZHeightNotEnough,
                                out var isNeedMoveUpAxes,
                                out safeZs);
                            if (isCurZHeightSafe)
                            {
                                SetCurrentMoveTipNames(mixTipNames, true);
                                res = this._tipsComp.MoveAbsZ(mixTipNames, curTipZs, 100);
                            }
                            else if (isNeedMoveUpAxes)
                            {
                                // Unlike the first descent, this branch moves all arm tips
                                // straight to safeZs, without the 20 lift.
                                SetCurrentMoveTipNames(curAxes.tipNames, true);
                                res = this._tipsComp.MoveAbsZ(curAxes.tipNames, safeZs, 100);
                            }
                            else
                            {
                                result.AlarmInfo = Resource1.tip_moveZ_errParamFail + "," + Resource1.WellInfo;
                                return result;
                            }
                            if (!res)
                            {
                                result.AlarmInfo = Resource1.tip_moveZ_errParamFail;
                                return result;
                            }
                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        //---设置速度
                        if (prePipetingRate != p.highSpeedFirstStepSpeed)
                        {
                            // The speed alternates within each pass. With highSpeedFirstStepSpeed
                            // 50 and preHighSpeedFirstStepSpeed 30, speed 50 is sent before each
                            // aspirate and 30 before each dispense. When the two are equal, the
                            // speed is sent only once.
                            SetCurrentMoveAxisNames(null, true);
                            res = this._tipsComp.SetVelocity(mixTipNames, p.highSpeedFirstStepSpeed, 0, 0);
                            if (!res)
                            {
                                result.AlarmInfo = Resource1.tip_set_velocity_fail;
                                return result;
                            }
                            prePipetingRate = p.highSpeedFirstStepSpeed;
                        }
                        SetCurrentMoveAxisNames(mixTipNames, true);
                        // Each pass aspirates Aspirating per mixing tip at the current height.
                        res = this._tipsComp.Aspirate(out alarmCodes, mixTipNames, Enumerable.Repeat(p.Aspirating, axNames.Count()).ToArray(),
                            isAsyncReturn: false, isWaitCapaFeedback: true);
                        if (!res)
                        {
                            result.AlarmInfo = Resource1.tip_Aspirate_fail;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The sifting move runs on every pass, including the first, when
                        // siftingOffset is non-zero and the sifting position differs from the
                        // pre-shake position. siftingDir must then be 1 or 2.
                        if (p.siftingOffset != 0 && (p.preShakeDir != p.siftingDir || !(p.shakeOffset == p.siftingOffset)))
                        {
                            var curTipZs = p.endZs;
                            if (p.siftingDir == 1)
                                curTipZs = fvStarPosesZ.Select(t => t + p.siftingOffset).ToArray();
                            else if (p.siftingDir == 2)
                                curTipZs = endPosesZ.Select(t => t - p.siftingOffset).ToArray();
                            else
                            {
                                result.AlarmInfo = Resource1.tip_moveZ_errParam;
                                return result;
                            }
                            this._tipsComp.CheckSafeMoveZ(mixTipNames, curTipZs,
                                out var isCurZHeightSafe,
                                out var isCurZHeightNotEnough,
                                out var isNeedMoveUpAxes,
                                out safeZs);
                            if (isCurZHeightSafe)
                            {
                                SetCurrentMoveTipNames(mixTipNames, true);
                                res = this._tipsComp.MoveAbsZ(mixTipNames, curTipZs, 100);
                            }
                            else if (isNeedMoveUpAxes)
                            {
                                SetCurrentMoveTipNames(curAxes.tipNames, true);
                                res = this._tipsComp.MoveAbsZ(curAxes.tipNames, safeZs, 100);
                            }
                            else
                            {
                                result.AlarmInfo = Resource1.tip_moveZ_errParamFail + "," + Resource1.WellInfo;
                                return result;
                            }
                            if (!res)
                            {
                                result.AlarmInfo = Resource1.tip_moveZ_fail;
                                return result;
                            }
                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        // Sets the dispense speed only if it is not already the last speed sent.
                        if (prePipetingRate != p.preHighSpeedFirstStepSpeed)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            res = this._tipsComp.SetVelocity(mixTipNames, p.preHighSpeedFirstStepSpeed, 0, 0);
                            if (!res)
                            {
                                result.AlarmInfo = Resource1.tip_set_velocity_fail;
                                return result;
                            }
                            prePipetingRate = p.preHighSpeedFirstStepSpeed;
                        }
                        SetCurrentMoveAxisNames(mixTipNames, true);
                        // Every pass except the last dispenses Aspirating. The last pass adds
                        // tipVol. For example, Aspirating 100, tipVol 20 and mixTimes 3 dispense
                        // 100, 100 and 120.
                        res = this._tipsComp.Dispense(out alarmCodes, mixTipNames, Enumerable.Repeat(i < p.mixTimes - 1 ? p.Aspirating : p.Aspirating + p.tipVol, axNames.Count()).ToArray(),
                            null, isAsyncReturn: false);
                        if (!res)
                        {
                            result.AlarmInfo = Resource1.tip_Dispense_fail;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                {
                    // The final lift to airGap uses the same three outcomes as before, but the
                    // raise branch moves every arm tip to airGap. No interrupt check follows this
                    // move.
                    this._tipsComp.CheckSafeMoveZ(mixTipNames, Enumerable.Repeat(p.airGap, mixTipNames.Count()).ToArray(),
                        out var isCurZHeightSafe,
                        out var isCurZHeightNotEnough,
                        out var isNeedMoveUpAxes,
                        out safeZs);
                    if (isCurZHeightSafe)
                    {
                        SetCurrentMoveTipNames(mixTipNames, true);
                        res = this._tipsComp.MoveAbsZ(mixTipNames, Enumerable.Repeat(p.airGap, mixTipNames.Count()).ToArray(), 100);
                    }
                    else if (isNeedMoveUpAxes)
                    {
                        SetCurrentMoveTipNames(curAxes.tipNames, true);
                        res = this._tipsComp.MoveAbsZ(curAxes.tipNames, Enumerable.Repeat(p.airGap, curAxes.tipNames.Length).ToArray(), 100);
                    }
                    else
                    {
                        result.AlarmInfo = Resource1.tip_moveZ_timeOut;
                        return result;
                    }
                    if (!res)
                    {
                        result.AlarmInfo = Resource1.tip_moveZ_timeOut;
                        return result;
                    }
                }
                // res here is the result of the final lift. Only on success is the alarm code set
                // to Default.
                result.Result = res ? ResultType.Success : ResultType.Fail;
                if (res)
                    result.AlarmCode = AlarmCodeType.Default;
            }
            catch (Exception ex)
            {
                // Any exception ends the call with its full text in AlarmInfo and the result still
                // Fail. The finally block below still runs.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The background task is not cancelled here, so it ends only when its loop exits.
                // Task.Dispose throws for a task that has not finished, and the empty catch
                // absorbs that.
                ObjectDispose(ct);
                try
                {
                    if (beforeShakeTask != null)
                        beforeShakeTask.Dispose();
                }
                catch (Exception)
                {

                }
                // This runs on every exit path, including the early returns, so each call logs its
                // result.
                this._Log("result:" + result.ToJson());
            }
            // Reached only when the try block finishes without returning early.
            return result;
        }
    }
}
