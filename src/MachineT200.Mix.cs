/*
 * Runs one mix operation for one arm and returns an HxResult that stays Fail unless every step
 * completes. It first checks the connection, machine state and parameters, and range-checks every
 * target axis position before any motion. It then confirms that a tip is fitted, starts a
 * confirmation task, raises Z and the clean X axis, moves X/Y to the checking position and lowers
 * Z. Next it runs the aspirate/dispense mix cycles and raises Z again. Each motion or pump step is
 * followed by an interrupt check, and the finally block cancels the confirmation task and waits
 * for it on every exit path.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// Mix
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParam param)
        {
            SetLanguage();
            // The result starts as Fail with the arm id in Information. Every early return below
            // keeps Fail and only fills AlarmInfo.
            HxResult result = new HxResult();
            result.Information = GetParamDesc(HxString.ArmId.ToString()) + param.ArmId.ToString();
            result.Result = ResultType.Fail;
            // Holds the proportion volume last sent to the tip during this call. Because it starts
            // at 0, no SetProportionVolume call is made when the requested volume is also 0.
            double volume = 0D;
            bool tipMound = false;
            AlarmCodeType alarmCode = AlarmCodeType.NoAlarm;
            Task task = null;
            using (CancellationTokenSource tokenSource = new CancellationTokenSource())
            {
                currentInterruptCammand = InterruptCammand.None;
                // Logs the incoming parameters as JSON. The finally block logs the outgoing result
                // the same way.
                ShowLastPackageComment(Convert.ToString(2052, 10) + GetJsonFromObject(param));
                try
                {
                    // The state checks run in this order: connection, initialization, homing,
                    // emergency stop. The first one that fails decides the alarm message.
                    if (!Connected)
                    {
                        result.AlarmInfo = GetConnectInfo();
                        return result;
                    }
                    if (!isInitialize)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.MachinNotInit.ToString());
                        return result;
                    }
                    if (!isHome)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.MachinNotGoHome.ToString());
                        return result;
                    }
                    if (isEMGStop)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.NeedUnEMStop.ToString());
                        return result;
                    }
                    // FindIndex gives -1 when the arm id is not listed, so index becomes 0;
                    // otherwise the index is one-based. For example, ArmIds [5, 7] with ArmId 7
                    // gives index 2.
                    int index = ArmIds.FindIndex((x) => { return x == param.ArmId; }) + 1;
                    AxisSet ax = _axesComp.GetAxesSetByArmIndex(index);
                    // An index above ArmNum is rejected even if an axis set was found for it.
                    if (ax == null || index > ArmNum)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.CantFoundAxesSet.ToString());
                        return result;
                    }
                    // The manual tip height must not be greater than the mix tip height. For
                    // example, a manual height of 20 with a mix height of 15 is rejected.
                    if (param.MoveZZeroToManualTip > param.MoveZZeroToMixTip)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.CantGoToTipAirHeightMoreZeroPosition.ToString());
                        return result;
                    }
                    // Both the cycle count and the mix volume must be positive before anything
                    // moves.
                    if(param.MixCircleNumber <= 0 || param.MixViodCubageForVolume <= 0 )
                    {
                        result.AlarmInfo = GetParamDesc(HxString.MustSetCircleNumberAndCircleSpeed.ToString());
                        return result;
                    }
                    // First throws when no axis has the detect Z name, and the catch turns that
                    // into AlarmInfo. A detect Z position below -10 stops the call.
                    var detectZAxis = _axesComp.Axes.First(x => x.Name == ax.AxisDetectZName as string);
                    if(detectZAxis.CurrentAxisPosition() < -10)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.DetectAxisAtHome.ToString());
                        return result;
                    }
                    // Every position the call may drive to is collected here so that all of them
                    // are range-checked before the first move.
                    List<AxisPos> poses = new List<AxisPos>();
                    poses.Add(new AxisPos(ax.AxisCheckingYName as string, param.CheckingPositonY));
                    poses.Add(new AxisPos(ax.AxisCheckingXName as string, param.CheckingPositonX));
                    poses.Add(new AxisPos(ax.AxisCheckingZName as string, param.MoveZZeroToManualTip));
                    poses.Add(new AxisPos(ax.AxisCheckingZName as string, param.MoveZZeroToMixTip));
                    // The detect Z target is the mix volume plus the air gap, the most the plunger
                    // travels. For example, 50 + 10 gives 60.
                    poses.Add(new AxisPos(ax.AxisDetectZName as string, param.MixViodCubageForVolume + param.EmptyViodCubage));

                    if (param.MixViodCubageForVolume > 0 && param.MixCircleNumber > 0)
                    {
                        // OpenTip picks how the aspirate height is computed: 1 adds MixCircles to
                        // MoveZTipDistanceMixAxix, and 2 subtracts MixCircles from
                        // MoveZZeroToMixTip. Any other value adds no position here.
                        if (param.OpenTip == 1)
                            poses.Add(new AxisPos(ax.AxisCheckingZName as string, param.MoveZTipDistanceMixAxix + param.MixCircles));
                        else if (param.OpenTip == 2)
                            poses.Add(new AxisPos(ax.AxisCheckingZName as string, param.MoveZZeroToMixTip - param.MixCircles));

                        // CloseTip picks the dispense height in the same way, using TireCircles.
                        if (param.CloseTip == 1)
                            poses.Add(new AxisPos(ax.AxisCheckingZName as string, param.MoveZTipDistanceMixAxix + param.TireCircles));
                        else if (param.CloseTip == 2)
                            poses.Add(new AxisPos(ax.AxisCheckingZName as string, param.MoveZZeroToMixTip - param.TireCircles));
                    }

                    // When a position is out of range, CheckAxisPosIsInRange returns false and
                    // hands back a filled result, which is returned as is.
                    if (!(CheckAxisPosIsInRange(poses,result,out result)))
                        return result;
                    // The call fails if the tip check itself fails or if it reports that no tip is
                    // fitted.
                    bool ret = _tipsComp.CheckTipMound(ax.AxisDetectZName as string, true, ref tipMound);
                    if (!ret || !tipMound)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.NeedLoadTips.ToString());
                        return result;
                    }
                    // From this point the confirmation task is running. The finally block cancels
                    // it and waits for it, whatever way the method exits.
                    task = Task.Factory.StartNew(() => detectConfirmation(tokenSource), tokenSource.Token);
                    SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingZName as string }, true);
                    var detectZAxisStart = _axesComp.Axes.First(x => x.Name == ax.AxisCheckingZName as string);
                    double pos = detectZAxisStart.CurrentAxisPosition();
                    // Z is raised only when it sits more than 0.01 above the manual tip height.
                    // For example, 30.5 against 30 moves, while 30.005 or any position below 30
                    // does not.
                    if ((pos > param.MoveZZeroToManualTip) && Math.Abs(pos - param.MoveZZeroToManualTip) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingZName as string }, true);
                        ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZZeroToManualTip, 100, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetParamDesc(HxString.CantResetToTipMoundPosition.ToString());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The clean X axis is returned to 0 only when it is positive by more than
                    // 0.01. Zero and negative positions are left alone.
                    var axClandX = _axesComp.Axes.First(x => x.Name == ax.AxisCleanAcislX as string);
                    double xClandpos = axClandX.CurrentAxisPosition();
                    if (xClandpos > 0 && Math.Abs(xClandpos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { ax.AxisCleanAcislX as string }, true);
                        ret = SingleAxisMoveAbs(_axesComp, ax.AxisCleanAcislX as string, 0, 100, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = GetParamDesc(HxString.CantResetToCleanPosition.ToString());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Y and X are moved together to the checking position, only after Z and the
                    // clean axis are out of the way.
                    SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingYName as string, ax.AxisCheckingXName as string }, true);
                    ret = MultiAxisMoveAbs(_axesComp, ax.AxisCheckingYName as string, ax.AxisCheckingXName as string, param.CheckingPositonY, param.CheckingPositonX, 100, true);
                    if (!ret)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.CantToCheckingPosition.ToString());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // A positive EmptyViodCubage draws an air gap before Z is lowered. The
                    // proportion volume is set first when it differs from the last one sent.
                    if (param.EmptyViodCubage > 0)
                    {
                        if (volume != param.Volume)
                        {
                            ret = _tipsComp.SetProportionVolume(ax.AxisDetectZName as string, param.Volume, 0f, 0f);
                            if (!ret)
                            {
                                result.AlarmInfo = GetParamDesc(HxString.CantSetProportionVolume.ToString());
                                return result;
                            }
                            volume = param.Volume;
                        }
                        ret = _tipsComp.Aspirate(ref alarmCode, ax.AxisDetectZName as string, param.EmptyViodCubage, false, true);
                        if (!ret)
                        {
                            result.AlarmInfo = GetParamDesc(HxString.CantPreAspirate.ToString());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // An enabled mound check stops the call at this point, after any air gap has
                    // already been drawn.
                    if (param.IsOpenCheckMound())
                    {
                        result.AlarmInfo = GetParamDesc(HxString.NeedCloseCheckVolume.ToString());
                        return result;
                    }
                    SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingZName as string }, true);
                    // Z is lowered to the aspirate height chosen by OpenTip. An OpenTip other than
                    // 1 or 2 stops the call with the same alarm as the mound check.
                    if (param.OpenTip == 1)
                        ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZTipDistanceMixAxix + param.MixCircles, 100, true, 60);
                    else if (param.OpenTip == 2)
                        ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZZeroToMixTip - param.MixCircles, 100, true, 60);
                    else
                    {
                        result.AlarmInfo = GetParamDesc(HxString.NeedCloseCheckVolume.ToString());
                        return result;
                    }
                    if (!ret)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.NeedMoveAxis.ToString());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    if (param.MixViodCubageForVolume > 0 && param.MixCircleNumber > 0)
                    {
                        // Each cycle aspirates MixViodCubageForVolume at Volume, moves to the
                        // close height if it differs, then dispenses at Volume2.
                        for (int i = 0; i < param.MixCircleNumber; i++)
                        {
                            // On the first cycle Z is already at the open height from the move
                            // above. When the open and close settings match, Z never moves inside
                            // the loop.
                            if ((param.OpenTip != param.CloseTip || param.MixCircles != param.TireCircles) && i != 0)
                            {
                                SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingZName as string }, true);
                                if (param.OpenTip == 1)
                                    ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZTipDistanceMixAxix + param.MixCircles, 100, true, 60);
                                else if (param.OpenTip == 2)
                                    ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZZeroToMixTip - param.MixCircles, 100, true, 60);
                                if (!ret)
                                {
                                    result.AlarmInfo = GetParamDesc(HxString.NeedMoveAxis.ToString());
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            // Because the last sent volume is tracked, equal Volume and Volume2
                            // are sent only once for the whole loop. Different values are sent
                            // twice per cycle.
                            if (volume != param.Volume)
                            {
                                ret = _tipsComp.SetProportionVolume(ax.AxisDetectZName as string, param.Volume, 0f, 0f);
                                if (!ret)
                                {
                                    result.AlarmInfo = GetParamDesc(HxString.CantSetProportionVolume.ToString());
                                    return result;
                                }
                                volume = param.Volume;
                            }
                            // Aspirates the mix volume through the detect Z axis. Any alarm code
                            // from the pump is written to alarmCode.
                            ret = _tipsComp.Aspirate(ref alarmCode, ax.AxisDetectZName as string, param.MixViodCubageForVolume, false, true);
                            if (!ret)
                            {
                                result.AlarmInfo = GetParamDesc(HxString.CantMixViodCubageForVolume.ToString());
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            // Z moves to the dispense height only when that height differs from
                            // the aspirate height.
                            if (param.OpenTip != param.CloseTip || param.MixCircles != param.TireCircles)
                            {
                                SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingZName as string }, true);
                                if (param.CloseTip == 1)
                                    ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZTipDistanceMixAxix + param.TireCircles, 100, true, 60);
                                else if (param.CloseTip == 2)
                                    ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZZeroToMixTip - param.TireCircles, 100, true, 60);
                                if (!ret)
                                {
                                    result.AlarmInfo = GetParamDesc(HxString.CantMoveToTireCircles.ToString());
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            if (volume != param.Volume2)
                            {
                                ret = _tipsComp.SetProportionVolume(ax.AxisDetectZName as string, param.Volume2, 0f, 0f);
                                if (!ret)
                                {
                                    result.AlarmInfo = GetParamDesc(HxString.CantSetProportionVolume.ToString());
                                    return result;
                                }
                                volume = param.Volume2;
                            }
                            // Every cycle except the last dispenses the mix volume; the last one
                            // also pushes out the air gap. For example, 3 cycles with mix 50 and
                            // gap 10 dispense 50, 50 and 60.
                            ret = _tipsComp.Dispense(ref alarmCode, ax.AxisDetectZName as string, (i < param.MixCircleNumber - 1) ? param.MixViodCubageForVolume : (param.MixViodCubageForVolume + param.EmptyViodCubage), 0f, false);
                            if (!ret)
                            {
                                result.AlarmInfo = GetParamDesc(HxString.CantDispenseMixViodCubage.ToString());
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    // When the mix loop ran, the last cycle has already pushed the air out, so this
                    // dispense only runs when the loop did not run.
                    if (param.EmptyViodCubage > 0 && !(param.MixViodCubageForVolume > 0 && param.MixCircleNumber > 0))
                    {
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        // Dispenses the air gap drawn earlier, using whichever proportion volume
                        // was last sent.
                        ret = _tipsComp.Dispense(ref alarmCode, ax.AxisDetectZName as string, param.EmptyViodCubage, 0f, false);
                        if (!ret)
                        {
                            result.AlarmInfo = GetParamDesc(HxString.CantPreAspirateCache.ToString());
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    SetCurrentMoveAxisNames(new string[] { ax.AxisCheckingZName as string }, true);
                    // Z always returns to the manual tip height at the end, wherever the mix left
                    // it.
                    ret = SingleAxisMoveAbs(_axesComp, ax.AxisCheckingZName as string, param.MoveZZeroToManualTip, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = GetParamDesc(HxString.CantResetToTipMoundPosition.ToString());
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // ret is true on this path, so the result becomes Success with AlarmCode set
                    // to NoAlarm.
                    result.Result = ret ? ResultType.Success : ResultType.Fail;
                    if (ret) result.AlarmCode = AlarmCodeType.NoAlarm;
                    return result;
                }
                catch (Exception e)
                {
                    // Any exception text goes into AlarmInfo, and Result stays Fail.
                    result.AlarmInfo = e.ToString();
                    return result;
                }
                finally
                {
                    // Cancels and waits for the confirmation task on every exit path, including
                    // the early returns. A failure while waiting is swallowed, so the result is
                    // never replaced.
                    CancelDetectConfirm(tokenSource);
                    try
                    {
                        if(task != null)
                            task.Wait();
                    }
                    catch (Exception) { }
                    // Logs the final result as JSON after the confirmation task has been cancelled
                    // and waited on.
                    ShowLastPackageComment(Convert.ToString(2084, 10) + GetJsonFromObject(result));
                }
            }
        }
    }
}
