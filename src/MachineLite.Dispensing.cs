/*
 * Runs one dispense cycle for one arm: it checks machine state and parameters, range-checks every
 * target position it may drive, confirms a tip is mounted, then drives Z, X/Y and the tip (T) axis
 * through a fixed sequence. The sequence is: lift Z to the drain position if needed, move XY to
 * the wash position, lower Z to the clear position, release, push the start volume, optionally
 * repeat aspirate/dispense swirl cycles, optionally shake along X or Y, and finally return Z to
 * the drain position. After every motion step the interrupt check can end the call early. A
 * background task keeps the cost-time display updated from the process timer while the cycle runs.
 * The finally block stops that task, waits for it and logs the result, whichever way the method
 * exits.
 */
using System;
using System.Linq;
using System.Threading;
using DriverLibrary;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
namespace DriverLib.Engine
{

    public partial class MachineLite : MachineBase
    {

        //分液体
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParam param)
        {
            SetLanguage();
            // Result starts as Fail, so any early return below reports failure with only AlarmInfo
            // filled in; Success is set in one place, at the very end.
            HxResult hxResult = new HxResult() { Information = "分液:" + param.ArmId.ToString(), Result = ResultType.Fail };
            Task task = null;
            // Owned by this call only; it is cancelled in the finally block to end the cost-time
            // loop started further down.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears the shared interrupt field before this run, so the
            // CheckAndResponseInterruptSignal calls below react only to commands raised during
            // this dispense.
            currentInterruptCammand = InterruptCammand.None;
            EventLogger.Instance.WriteMsg("Dispense param:" + JsonConvert.SerializeObject(param));

            try
            {
                AxisSet armAxisSet;

                // The state checks run in a fixed order: connection, initialisation, homing, then
                // emergency stop. Only the first failing one is reported.
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }

                if (!isInitialize)
                {
                    hxResult.AlarmInfo = $"未初始化";
                    return hxResult;
                }
                else if (!isHome)
                {
                    hxResult.AlarmInfo = $"未回原点";
                    return hxResult;
                }

                if (isEMGStop)
                {
                    hxResult.AlarmInfo = $"急停恢复后需要重新加电";
                    return hxResult;
                }
                // FindIndex is zero-based and AxesCollections is indexed from 1. For example, with
                // ArmIds [A, B] and ArmId B, FindIndex returns 1 and armId becomes 2. An ArmId not
                // in the list gives -1 + 1 = 0.
                int armId = ArmIds.FindIndex(t => t == param.ArmId) + 1;
                armAxisSet = _axesComp.AxesCollections[armId];
                // Rejects an arm with no axis set, or an index beyond the configured arm count.
                if (armAxisSet is null || armId > ArmNum)
                {
                    hxResult.AlarmInfo = $"AxisSet名称错误请检查";
                    return hxResult;
                }

                float zAxisHomeOffset = 0;
                float tipStartPos = 0;
                // Reads the arm's Z axis position as it is now. The value is compared with the tip
                // start volume below and is also used as the start volume in test mode.
                float zAxisHomePos = _axesComp.Axes.First(t => t.HXDevice.AxisName == armAxisSet.ZAxisName).Pos;
                // In test mode the start push equals the current Z position. Otherwise it is the
                // sum of the air volume and the liquid position volume (each only when its flag is
                // set) plus TipWashBackOffset.
                if (param.IsTest)
                {
                    tipStartPos = zAxisHomeOffset = zAxisHomePos;
                }
                else
                {
                    if (param.Volume.IsHasAirVolume)
                        zAxisHomeOffset += param.Volume.AirVolume;

                    if (param.Volume.IsHasLiquidPosVol)
                        zAxisHomeOffset += param.Volume.LiquidPosVol;

                    tipStartPos = zAxisHomeOffset + param.Operation.TipWashBackOffset;
                    // Example: air 2, liquid 3, offset 1 gives tipStartPos 6. With the Z position
                    // at 4.5, the difference of 1.5 exceeds the 1 mm margin and the call is
                    // rejected.
                    if (tipStartPos - zAxisHomePos > 1)
                    {
                        hxResult.AlarmInfo = $"抽液晶前进量:{tipStartPos}-z0:{zAxisHomePos}>1mm,请检查参数设置";
                        return hxResult;
                    }
                }

                // 排空位置比HOME位置大了。。。。。。
                if (param.Operation.TipDrainPos > param.Operation.TipClearPos)
                {
                    hxResult.AlarmInfo = $"排液位置设置错误：排空位置不能比挤液位置更大,请检查参数设置";
                    return hxResult;
                }

                // These three values feed every TipInterchangeHoleReleaseDetect call, so zero or
                // negative values are refused before any motion starts.
                if (param.Operation.TipReleaseCode <= 0 || param.Operation.TipReleaseDistance <= 0 || param.Operation.TipDetectSpeed <= 0)
                {
                    hxResult.AlarmInfo = $"请设置抽液体时的移动速度";
                    return hxResult;
                }
                // Operation.TipClearSpeed drives the final Z move, while Method.TipClearSpeed is
                // used only by the blow-out moves, so the second one is required only when
                // blow-out is on.
                if ((param.Method.AspSpeed <= 0 || param.Operation.TipClearSpeed <= 0)
                    || (param.Method.IsDispenseBlowOut && param.Method.TipClearSpeed <= 0))
                {
                    hxResult.AlarmInfo = $"请设置挤液体时的移动速度或挤液减震位置";
                    return hxResult;
                }

                // The list is only used for the range check below and does not drive any axis. It
                // collects every position the sequence may reach, so that an out-of-range value
                // fails before anything moves.
                List<AxisPos> axisPosList = new List<AxisPos>();
                // X轴移动
                axisPosList.Add(new AxisPos(armAxisSet.XAxisName, param.TipWashPos));
                // Y轴移动
                axisPosList.Add(new AxisPos(armAxisSet.YAxisName, param.TipWashBackPos));
                axisPosList.Add(new AxisPos(armAxisSet.ZAxisName, param.Operation.TipClearPos));
                axisPosList.Add(new AxisPos(armAxisSet.ZAxisName, param.Operation.TipDrainPos));
                // The T axis entries are volumes. Here it is the sample volume, and below the
                // start push volume.
                axisPosList.Add(new AxisPos(armAxisSet.TAxisName, param.Volume.SampleVolume));
                // Same enabling condition as the swirl loop further down. Direction 1 measures
                // from TipPickupTopPos upward by the offset, direction 2 from TipPickupPosEnd
                // downward. Any other direction value adds no entry here and is rejected inside
                // the loop.
                if (param.Operation.IsInjectSwirl && param.Volume.SampleVolume > 0 && param.Operation.InjectSwirlNum > 0)
                {
                    if (param.Operation.InjectSwirlAspDire == 1)
                        axisPosList.Add(new AxisPos(armAxisSet.ZAxisName, param.Operation.TipPickupTopPos + param.Operation.InjectSwirlOffset));
                    else if (param.Operation.InjectSwirlAspDire == 2)
                        axisPosList.Add(new AxisPos(armAxisSet.ZAxisName, param.Operation.TipPickupPosEnd - param.Operation.InjectSwirlOffset));

                    if (param.Operation.InjectSwirlDisDire == 1)
                        axisPosList.Add(new AxisPos(armAxisSet.ZAxisName, param.Operation.TipPickupTopPos + param.Operation.InjectSwirlDis));
                    else if (param.Operation.InjectSwirlDisDire == 2)
                        axisPosList.Add(new AxisPos(armAxisSet.ZAxisName, param.Operation.TipPickupPosEnd - param.Operation.InjectSwirlDis));
                }
                if (!param.IsTest)
                {
                    // Rebuilds the same total as tipStartPos in non-test mode, so the start push
                    // volume is range-checked on the T axis.
                    float volume = param.Operation.TipWashBackOffset;
                    if (param.Volume.IsHasAirVolume)
                        volume += param.Volume.AirVolume;
                    if (param.Volume.IsHasLiquidPosVol)
                        volume += param.Volume.LiquidPosVol;
                    axisPosList.Add(new AxisPos(armAxisSet.TAxisName, volume));
                }

                // Directions 1 and 2 check the wash X position plus or minus the blow-out
                // distance, and directions 3 and 4 do the same on the wash Y position. Any other
                // value adds nothing, and the shake later is skipped as well.
                if (param.Method.IsDispenseBlowOut)
                {
                    float tipDispenseBlowOut = 0;
                    switch (param.Method.TipDispenseDirect)
                    {
                        case 1:
                            tipDispenseBlowOut = param.TipWashPos + param.Method.TipDispenseBlowOut;
                            axisPosList.Add(new AxisPos(armAxisSet.XAxisName, tipDispenseBlowOut));
                            break;
                        case 2:
                            tipDispenseBlowOut = param.TipWashPos - param.Method.TipDispenseBlowOut;
                            axisPosList.Add(new AxisPos(armAxisSet.XAxisName, tipDispenseBlowOut));
                            break;
                        case 3:
                            tipDispenseBlowOut = param.TipWashBackPos + param.Method.TipDispenseBlowOut;
                            axisPosList.Add(new AxisPos(armAxisSet.YAxisName, tipDispenseBlowOut));
                            break;
                        case 4:
                            tipDispenseBlowOut = param.TipWashBackPos - param.Method.TipDispenseBlowOut;
                            axisPosList.Add(new AxisPos(armAxisSet.YAxisName, tipDispenseBlowOut));
                            break;
                    }
                }
                // The helper may replace hxResult through the out parameter, and that replacement
                // is what gets returned.
                if (!CheckAxisPosIsInRange(axisPosList, hxResult, out hxResult)) return hxResult;

                bool isSimu = false;
                AlarmCodeType alarmCode = default(AlarmCodeType);
                // Both the return value and the flag set through ref must be true; otherwise no
                // motion is started.
                bool isSuccess = _tipsComp.CheckTipMound(armAxisSet.TAxisName, true, ref isSimu);
                if (!isSuccess || !isSimu)
                {
                    hxResult.AlarmInfo = $"没有检测到吸头!";
                    return hxResult;
                }

                // The loop wakes every 200 ms to push the elapsed machine time to SetCostTime. It
                // stops when the token is cancelled, or, when IsTestTarget is set, after timeCount
                // passes 300 (about 300 × 200 ms = 60 s). It then resets the display to 0.
                task = Task.Factory.StartNew(() =>
                {
                    int timeout = 300;
                    int timeCount = 0;
                    bool isShowInfo = true;
                    while (isShowInfo)
                    {
                        Thread.Sleep(200);
                        // Formatting with "F0" rounds to whole seconds before parsing; for
                        // example, 12.6 s becomes "13" and then 13.
                        if (double.TryParse(TimerMachine.GetProcessStatusInfo().McTotalTime.TotalSeconds.ToString("F0"), out double time))
                        {
                            SetCostTime((int)time);
                        }
                        if (cancellationTokenSource.IsCancellationRequested || (IsTestTarget && timeCount > timeout))
                        {
                            isShowInfo = false;
                        }
                        timeCount++;
                    }
                    SetCostTime(0);
                }, cancellationTokenSource.Token);

                // Each motion step below is preceded by a call naming the axes it is about to
                // move.
                SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);
                var startZPos = _axesComp.Axes.First(t => t.HXDevice.AxisName == armAxisSet.ZAxisName).Pos;
                // Z is moved up to the drain position only when it is more than 0.01 above it. A Z
                // already at or below the drain position is left where it is.
                if ((startZPos > param.Operation.TipDrainPos) && Math.Abs(startZPos - param.Operation.TipDrainPos) > 0.01)
                {
                    
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);
                    // Uses a fixed speed of 100; the configured speeds are used only for the
                    // working moves.
                    isSuccess = AxisMoveAndCheckAxesState(_axesComp, armAxisSet.ZAxisName, param.Operation.TipDrainPos, 100, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = $"Z轴Z0位置失败";
                        return hxResult;
                    }

                    // Checked after each motion step. A false result returns the result produced
                    // by the helper and skips all remaining moves.
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                }

                SetCurrentMoveAxisNames(new string[] { armAxisSet.XAxisName, armAxisSet.YAxisName }, true);
                // X and Y are driven together to the wash position, at the same fixed speed of
                // 100.
                isSuccess = DualAxisMoveAndCheckAxesState(_axesComp, armAxisSet.XAxisName, armAxisSet.YAxisName, param.TipWashPos, param.TipWashBackPos, 100, true);

                if (!isSuccess)
                {
                    hxResult.AlarmInfo = $"移动XY到清洗盘失败";
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                //实际需要到达目标清扫时移动轴
                SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);

                // 移动到需要到达的Z轴吸液体位置--快速运行
                isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                    armAxisSet.ZAxisName,
                    param.Operation.TipClearPos, (int)param.Method.AspSpeed,
                    true, 60);
                if (!isSuccess)
                {
                    hxResult.AlarmInfo = $"Z轴起始位置失败";
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                // 拔吸头前先松开
                isSuccess = TipInterchangeHoleReleaseDetect(_tipsComp,
                    armAxisSet.TAxisName,
                    param.Operation.TipReleaseCode, param.Operation.TipReleaseDistance,
                    param.Operation.TipDetectSpeed);
                if (!isSuccess)
                {
                    hxResult.AlarmInfo = $"拔吸头前松开防止被夹坏";
                    return hxResult;
                }

                // Pushes the start volume worked out above on the T axis: the current Z position
                // in test mode, or the air plus liquid plus offset total otherwise.
                isSuccess = _tipsComp.Dispense(ref alarmCode,
                    armAxisSet.TAxisName,
                    tipStartPos, 0.0f);
                if (!isSuccess)
                {
                    hxResult.AlarmInfo = $"挤气体失败";
                    return hxResult;
                }

                // 吸头结束前先等前面的运动执行完
                WaitTipOrFanAxisMoveDone(param.ArmId);
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                // Remembers the last value passed to TipInterchangeHoleReleaseDetect inside the
                // loop, so the call is repeated only when the value changes. Example: with
                // AspSpeedStage 5 and DisSpeed 8, both calls run in every cycle. With both set to
                // 5, only the first aspirate makes the call. Starting at 0 makes the first
                // aspirate call it unless AspSpeedStage is 0.
                float zCurrentSpeed = 0;
                //inject swirl enble
                if (param.Operation.IsInjectSwirl && param.Volume.SampleVolume > 0 && param.Operation.InjectSwirlNum > 0)
                {
                    for (int i = 0; i < param.Operation.InjectSwirlNum; i++)
                    {
                        // The pre-aspirate Z move is skipped when the offset is 0. If the aspirate
                        // and dispense positions are the same (same direction and
                        // InjectSwirlOffset equal to InjectSwirlDis), it runs only on the first
                        // cycle, because Z is already there afterwards. Example: both directions
                        // 1, offset 2 and distance 2 move Z only when i is 0.
                        if (param.Operation.InjectSwirlOffset != 0 &&
                            (!(param.Operation.InjectSwirlAspDire == param.Operation.InjectSwirlDisDire && param.Operation.InjectSwirlOffset == param.Operation.InjectSwirlDis)
                            || i == 0))
                        {
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);
                            if (param.Operation.InjectSwirlAspDire == 1)
                                isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                                                   armAxisSet.ZAxisName,
                                                   param.Operation.TipPickupTopPos + param.Operation.InjectSwirlOffset,
                                                   (int)param.Method.AspSpeed, true, 60);
                            else if (param.Operation.InjectSwirlAspDire == 2)
                                isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                                                   armAxisSet.ZAxisName,
                                                   param.Operation.TipPickupPosEnd - param.Operation.InjectSwirlOffset,
                                                   (int)param.Method.AspSpeed, true, 60);
                            else
                            {
                                // A direction other than 1 or 2 ends the whole dispense, even
                                // partway through the cycles.
                                hxResult.AlarmInfo = $"特殊位置上下注液方向设置错误，请检查设置方向";
                                return hxResult;
                            }
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "Z轴位置移动失败";
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if(zCurrentSpeed != param.Operation.AspSpeedStage)
                        {
                            isSuccess = TipInterchangeHoleReleaseDetect(_tipsComp,
                                armAxisSet.TAxisName,
                                param.Operation.AspSpeedStage, param.Operation.TipReleaseDistance,
                                param.Operation.TipDetectSpeed);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "抽液体前防止吸头被刮坏";
                                return hxResult;
                            }
                            zCurrentSpeed = param.Operation.AspSpeedStage;
                        }

                        // Draws in the full sample volume each cycle. The matching Dispense below
                        // pushes the same volume back out.
                        isSuccess = _tipsComp.Aspirate(ref alarmCode,
                            armAxisSet.TAxisName,
                            param.Volume.SampleVolume,
                            false, true);
                        if (!isSuccess)
                        {
                            hxResult.AlarmInfo = $"吸入样品体积失败";
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                        //inject swirl
                        if (param.Operation.InjectSwirlDis != 0 &&
                            (!(param.Operation.InjectSwirlAspDire == param.Operation.InjectSwirlDisDire && param.Operation.InjectSwirlOffset == param.Operation.InjectSwirlDis)))
                        {

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);
                            if (param.Operation.InjectSwirlDisDire == 1)
                                isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                                                                    armAxisSet.ZAxisName,
                                            param.Operation.TipPickupTopPos + param.Operation.InjectSwirlDis,
                                            (int)param.Method.AspSpeed, true, 60);
                            else if (param.Operation.InjectSwirlDisDire == 2)
                                isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                                                                    armAxisSet.ZAxisName,
                                        param.Operation.TipPickupPosEnd - param.Operation.InjectSwirlDis,
                                        (int)param.Method.AspSpeed, true, 60);
                            else
                            {
                                hxResult.AlarmInfo = $"特殊位置上下注液方向设置错误，请检查设置方向";
                                return hxResult;
                            }
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = $"Z轴起始位置失败";
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                        }

                        if (zCurrentSpeed != param.Method.DisSpeed)
                        {
                            isSuccess = TipInterchangeHoleReleaseDetect(_tipsComp,
                                armAxisSet.TAxisName,
                                param.Method.DisSpeed, param.Operation.TipReleaseDistance,
                                param.Operation.TipDetectSpeed);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "抽液体前防止吸头被刮坏";
                                return hxResult;
                            }
                            zCurrentSpeed = param.Method.DisSpeed;
                        }

                        // Pushes out the sample volume drawn in by this cycle's aspirate.
                        isSuccess = _tipsComp.Dispense(ref alarmCode,
                            armAxisSet.TAxisName,
                            param.Volume.SampleVolume, 0.0f);
                        if (!isSuccess)
                        {
                            hxResult.AlarmInfo = $"挤液体失败";
                            return hxResult;
                        }

                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                    }

                    // Runs once after the last cycle, passing TipReleaseCode again in place of the
                    // AspSpeedStage or DisSpeed value the loop last set.
                    isSuccess = TipInterchangeHoleReleaseDetect(_tipsComp,
                        armAxisSet.TAxisName,
                        param.Operation.TipReleaseCode, param.Operation.TipReleaseDistance,
                        param.Operation.TipDetectSpeed);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = $"拔吸头前松开防止被夹坏";
                        return hxResult;
                    }
                }
                if (param.Method.IsDispenseBlowOut)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);
                    // Before the shake, Z goes to TipClearOffset below TipClearPos using the
                    // blow-out speed from Method.
                    isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                       armAxisSet.ZAxisName,
                       param.Operation.TipClearPos - param.Operation.TipClearOffset,
                       (int)param.Method.TipClearSpeed, true, 60);
                    if (!isSuccess)
                    {
                        hxResult.AlarmInfo = $"清空位置加速度快速移动失败";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                    // Directions 1 and 3 move plus then minus the blow-out distance on X or Y, and
                    // directions 2 and 4 move minus then plus. Between the two moves it waits for
                    // this arm's tip or fan axis to finish. Any other direction value skips the
                    // shake, but the Z move above has already run.
                    switch (param.Method.TipDispenseDirect)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.XAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.XAxisName, param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(左)";
                                return hxResult;
                            }

                            // 吸头结束前先等前面的运动执行完
                            WaitTipOrFanAxisMoveDone(param.ArmId);

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.XAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.XAxisName, -param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(右)";
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.XAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.XAxisName, -param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(左)";
                                return hxResult;
                            }

                            // 吸头结束前先等前面的运动执行完
                            WaitTipOrFanAxisMoveDone(param.ArmId);

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.XAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.XAxisName, param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(右)";
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.YAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.YAxisName, param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(左)";
                                return hxResult;
                            }

                            // 吸头结束前先等前面的运动执行完
                            WaitTipOrFanAxisMoveDone(param.ArmId);

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.YAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.YAxisName, -param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(右)";
                                return hxResult;
                            }

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.YAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.YAxisName, -param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(左)";
                                return hxResult;
                            }

                            // 吸头结束前先等前面的运动执行完
                            WaitTipOrFanAxisMoveDone(param.ArmId);

                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.YAxisName }, true);
                            isSuccess = SingleMoveAndCheckAxesState(_axesComp,
                            armAxisSet.YAxisName, param.Method.TipDispenseBlowOut/*试剂盘摇动范围*/,
                            (int)param.Method.TipClearSpeed, true);
                            if (!isSuccess)
                            {
                                hxResult.AlarmInfo = "试剂盘左右摇动挤液体失败(右)";
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;
                            break;
                    }
                }
                // 移动到需要到达的Z轴的挤空吸头的位置
                SetCurrentMoveAxisNames(new string[] { armAxisSet.ZAxisName }, true);
                // The last move returns Z to the drain position at Operation.TipClearSpeed,
                // whether or not swirl or blow-out ran.
                isSuccess = AxisMoveAndCheckAxesState(_axesComp,
                    armAxisSet.ZAxisName,
                    param.Operation.TipDrainPos,
                    (int)param.Operation.TipClearSpeed, true, 60);
                if (!isSuccess)
                {
                    hxResult.AlarmInfo = $"Z轴Z0位置失败";
                    return hxResult;
                }

                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) return hxResult;

                // Every earlier false isSuccess has returned already, so here it is true. Result
                // becomes Success and the alarm code is cleared.
                hxResult.Result = isSuccess ? ResultType.Success : ResultType.Fail;
                if (isSuccess)
                    hxResult.AlarmCode = AlarmCodeType.NoAlarm;

                return hxResult;
            }
            catch (Exception e)
            {
                // The full exception text goes into AlarmInfo, and Result keeps the value it
                // already had.
                hxResult.AlarmInfo = e.ToString();
                return hxResult;
            }
            finally
            {
                // Runs on every exit path. Cancelling makes the timer loop leave within about one
                // 200 ms sleep, and waiting ensures its final SetCostTime(0) happens before the
                // method returns.
                cancellationTokenSource.Cancel();
                // Wait can throw, for example when the token was cancelled before the task
                // started. Such exceptions are discarded so they cannot replace the result being
                // returned.
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception _) { ; }

                // Logs the serialised result, including results from early returns and from the
                // catch block.
                EventLogger.Instance.WriteMsg("Dispense result:" + JsonConvert.SerializeObject(hxResult));
            }
        }
    }
}
