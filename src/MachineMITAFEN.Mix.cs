/*
 * Runs one pipette mix cycle on a selected arm and returns an HxResult that starts as Fail with a
 * localized message. It first checks machine state and parameters, range-checks every target
 * position and confirms a tip is mounted. Motion then follows a fixed order: raise Z to safeZ,
 * bring ArmAxis and XAxis back to 0, move slider and Y to the mix point, optionally draw air,
 * descend to the mix layer, repeat aspirate/dispense mixCircles times, blow the air out and return
 * to safeZ. A background TaskMethodUpdate task runs alongside, and CheckAndResponseInterruptSignal
 * after each step can end the cycle early.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// 非标机的类实现
    /// </summary>
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// 混匀
        /// </summary>
        public override HxResult Mix(MixMParam param)
        {
            SetLanguage();
            // Every early return below sends this object back with only AlarmInfo changed, so the
            // caller sees Fail; only the block at the end switches it to Success.
            HxResult result = new HxResult() { Information = string.Format(_langDict[2051], param.armId.ToString()), Result = ResultType.Fail };
            bool bRet = false;
            bool tipMounted = false;
            AlarmCodeType alarmCode = default(AlarmCodeType);
            // Caches the last height passed to SetCurLiquidVolume so the call is only repeated
            // when the value changes. With mixHeight 5 and blowHeight 3, each cycle sets 5 before
            // aspirating and 3 before dispensing. With equal heights it is set once. Because it
            // starts at 0, a mixHeight of 0 skips the first call.
            float curVolTemp = 0;
            Task monitorTask = null;
            var tokenSource = new CancellationTokenSource();
            // Clears the shared static interrupt command so the interrupt checks below start from
            // None for this operation.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            LogHelper.WriteLog(string.Format(_langDict[2052], JsonConvert.SerializeObject(param)));
            try
            {
                // Machine-state checks run in this order and each returns its own alarm text:
                // connection, initialization, homing, emergency stop.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = _langDict[7];
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = _langDict[2081];
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = _langDict[2053];
                    return result;
                }
                // FindIndex returns -1 for an unknown id, so armIndex is 1-based with 0 meaning
                // not found. For example, ArmIds {A, B} with armId B gives 2.
                var armIndex = ArmIds.FindIndex(Id => param.armId == Id) + 1;
                // Index 1 uses _tipsComp; any other index, including 0, uses _tipsComp2.
                DriverManager.TipsComp tipsComp = armIndex == 1 ? _tipsComp : _tipsComp2;
                var axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = _langDict[3001];
                    return result;
                }
                // Z grows downward here: later code lifts by moving to safeZ when the current Z is
                // greater. So safeZ must not exceed mixPosDisLimit.
                if (param.safeZ > param.mixPosDisLimit)
                {
                    result.AlarmInfo = _langDict[3280];
                    return result;
                }
                // Rejects zero or negative circles and volume. This makes the later mixVolume > 0
                // && mixCircles > 0 tests always true.
                if (param.mixCircles <= 0 || param.mixVolume <= 0)
                {
                    result.AlarmInfo = _langDict[3448];
                    return result;
                }
                float tipMaterial = _axesComp.Axes.First(_ => _.Name == axisSet.TipAxis).Position;
                if (tipMaterial < -10)
                {
                    result.AlarmInfo = _langDict[5061073];
                    return result;
                }
                // IsLayerError is checked here and again just before the descent at the mix
                // position.
                if (param.IsLayerError)
                {
                    result.AlarmInfo = _langDict[3449];
                    return result;
                }
                // Collects every target for the range checks. The pump target is mixVolume +
                // airVolume because air is drawn first and then the mix volume on top. For
                // example, 100 mix and 20 air gives 120.
                List<AxisPos> axisPosAspLst = new List<AxisPos>();
                List<AxisPos> tipPosAspLst = new List<AxisPos>();
                axisPosAspLst.Add(new AxisPos(axisSet.SliderAxis, param.mixPos));
                axisPosAspLst.Add(new AxisPos(axisSet.YAxis, param.mixPosY));
                axisPosAspLst.Add(new AxisPos(axisSet.ZAxis, param.safeZ));
                axisPosAspLst.Add(new AxisPos(axisSet.ZAxis, param.mixPosDisLimit));
                tipPosAspLst.Add(new AxisPos(axisSet.DigitalPumpAxis, param.mixVolume + param.airVolume));
                if (param.mixVolume > 0 && param.mixCircles > 0)
                {
                    // Layer 1 offsets up from mixPosAspLimit by adding the interval, and layer 2
                    // offsets from mixPosDisLimit by subtracting it. Other layer values add no
                    // target here.
                    if (param.mixLayer == 1)
                        axisPosAspLst.Add(new AxisPos(axisSet.ZAxis, param.mixPosAspLimit + param.mixPosInterval));
                    else if (param.mixLayer == 2)
                        axisPosAspLst.Add(new AxisPos(axisSet.ZAxis, param.mixPosDisLimit - param.mixPosInterval));
                    if (param.blowLayer == 1)
                        axisPosAspLst.Add(new AxisPos(axisSet.ZAxis, param.mixPosAspLimit + param.blowPosInterval));
                    else if (param.blowLayer == 2)
                        axisPosAspLst.Add(new AxisPos(axisSet.ZAxis, param.mixPosDisLimit - param.blowPosInterval));
                }
                // For arm 1, axis and pump targets go through CheckAxisPosIsInRange together.
                // Union also drops duplicate entries. Other arms check the pump target with
                // CheckTipPosIsInRange.
                if (armIndex == 1)
                {
                    if (!CheckAxisPosIsInRange(axisPosAspLst.Union(tipPosAspLst).ToList(), result, out result))
                        return result;
                }
                else
                {
                    if (!CheckAxisPosIsInRange(axisPosAspLst, result, out result))
                        return result;
                    if (!CheckTipPosIsInRange(tipPosAspLst, result, out result))
                        return result;
                }
                // A failed query and a missing tip give the same alarm.
                bRet = tipsComp.CheckTipMound(axisSet.DigitalPumpAxis, true, ref tipMounted);
                if (!bRet || !tipMounted)
                {
                    result.AlarmInfo = _langDict[7068];
                    return result;
                }
                // Runs for the whole operation; the finally block cancels the token and waits, so
                // the task does not outlive this call.
                monitorTask = Task.Factory.StartNew(() => TaskMethodUpdate(tokenSource.Token), tokenSource.Token);
                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                var zPos = _axesComp.Axes.First(_ => _.Name == axisSet.ZAxis).Position;
                // Lifts only when Z is deeper than safeZ by more than 0.01; at or above safe
                // height, Z is left alone.
                if (zPos > param.safeZ
                    && (Math.Abs(zPos - param.safeZ) > 0.01))
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                    bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.safeZ, 100, true, 60);
                    if (!bRet)
                    {
                        result.AlarmInfo = _langDict[1059];
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // The slider axis position decides whether ArmAxis is driven to 0.
                var mixPosPos = _axesComp.Axes.First(_ => _.Name == axisSet.SliderAxis).Position;
                if (mixPosPos > 0
                    && (Math.Abs(mixPosPos) > 0.01))
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ArmAxis }, true);
                    bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ArmAxis, 0, 100, true, 60);
                    if (!bRet)
                    {
                        result.AlarmInfo = _langDict[1060];
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // X is returned to 0 only if it is positive by more than 0.01.
                var xArmPos = _axesComp.Axes.First(_ => _.Name == axisSet.XAxis).Position;
                if (xArmPos > 0
                    && (Math.Abs(xArmPos) > 0.01))
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                    bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.XAxis, 0, 100, true, 60);
                    if (!bRet)
                    {
                        result.AlarmInfo = _langDict[1060];
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // Slider and Y move together while Z is at or above safeZ.
                SetCurrentMoveAxisNames(new string[] { axisSet.SliderAxis, axisSet.YAxis }, true);
                bRet = _axesComp.SliderYMoveToAbsoluteLocation(axisSet.SliderAxis, axisSet.YAxis,
                        param.mixPos, param.mixPosY, 100, true);
                if (!bRet)
                {
                    result.AlarmInfo = _langDict[11058];
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // Air is drawn before the tip enters the liquid, at the mixHeight volume setting.
                if (param.airVolume > 0)
                {
                    if (curVolTemp != param.mixHeight)
                    {
                        var volumeSetOk = tipsComp.SetCurLiquidVolume(axisSet.DigitalPumpAxis, param.mixHeight, 0, 0);
                        if (!volumeSetOk)
                        {
                            result.AlarmInfo = _langDict[3323];
                            return result;
                        }
                        curVolTemp = param.mixHeight;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.DigitalPumpAxis }, true);
                    bRet = tipsComp.Aspirate(ref alarmCode, axisSet.DigitalPumpAxis, param.airVolume, false, true);
                    if (!bRet)
                    {
                        result.AlarmInfo = _langDict[11064];
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                if (param.IsLayerError)
                {
                    result.AlarmInfo = _langDict[3449];
                    return result;
                }
                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                // Descends to the mix height. Any mixLayer other than 1 or 2 fails here, so inside
                // the loop mixLayer is always 1 or 2.
                if (param.mixLayer == 1)
                    bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.mixPosAspLimit + param.mixPosInterval, 100, true, 60);
                else if (param.mixLayer == 2)
                    bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.mixPosDisLimit - param.mixPosInterval, 100, true, 60);
                else
                {
                    result.AlarmInfo = _langDict[3449];
                    return result;
                }
                if (!bRet)
                {
                    result.AlarmInfo = _langDict[2055];
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                //吸打混
                if (param.mixVolume > 0 && param.mixCircles > 0)
                {
                    for (int i = 0; i < param.mixCircles; i++)
                    {
                        // The first cycle is already at the mix height from the descent above.
                        // Later cycles return to it only when the dispense height differs (another
                        // layer or interval) and at least one interval is nonzero. With both
                        // intervals 0, Z stays put for every cycle even if the layers differ.
                        if ((param.mixPosInterval != 0 || param.blowPosInterval != 0) && (param.mixLayer != param.blowLayer || param.mixPosInterval != param.blowPosInterval)
                            && i != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                            if (param.mixLayer == 1)
                                bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.mixPosAspLimit + param.mixPosInterval, 100, true, 60);
                            else if (param.mixLayer == 2)
                                bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.mixPosDisLimit - param.mixPosInterval, 100, true, 60);
                            if (!bRet)
                            {
                                result.AlarmInfo = _langDict[2055];
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Switches the pump's liquid setting back to mixHeight before each
                        // aspirate, after a dispense may have set blowHeight.
                        if (curVolTemp != param.mixHeight)
                        {
                            var volumeSetOk = tipsComp.SetCurLiquidVolume(axisSet.DigitalPumpAxis, param.mixHeight, 0, 0);
                            if (!volumeSetOk)
                            {
                                result.AlarmInfo = _langDict[3323];
                                return result;
                            }

                            curVolTemp = param.mixHeight;
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.DigitalPumpAxis }, true);
                        bRet = tipsComp.Aspirate(ref alarmCode, axisSet.DigitalPumpAxis, param.mixVolume, false, true);
                        if (!bRet)
                        {
                            result.AlarmInfo = _langDict[3483];
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        // Moves to the dispense height only when blowPosInterval is nonzero and
                        // the dispense height differs from the mix height. For example, mixLayer 1
                        // with interval 2 and blowLayer 2 with interval 3 make every cycle
                        // aspirate at mixPosAspLimit+2 and dispense at mixPosDisLimit-3.
                        if (param.blowPosInterval != 0
                        && (param.mixLayer != param.blowLayer || param.mixPosInterval != param.blowPosInterval))
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                            // If blowLayer is neither 1 nor 2, no move is made and bRet keeps its
                            // earlier true value.
                            if (param.blowLayer == 1)
                                bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.mixPosAspLimit + param.blowPosInterval, 100, true, 60);
                            else if (param.blowLayer == 2)
                                bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.mixPosDisLimit - param.blowPosInterval, 100, true, 60);
                            if (!bRet)
                            {
                                result.AlarmInfo = _langDict[2056];
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        if (curVolTemp != param.blowHeight)
                        {
                            var volumeSetOk = tipsComp.SetCurLiquidVolume(axisSet.DigitalPumpAxis, param.blowHeight, 0, 0);
                            if (!volumeSetOk)
                            {
                                result.AlarmInfo = _langDict[3323];
                                return result;
                            }
                            curVolTemp = param.blowHeight;
                        }
                        SetCurrentMoveAxisNames(new string[] { axisSet.DigitalPumpAxis }, true);
                        // Returns only mixVolume, so the air drawn earlier stays in the tip until
                        // the blowout below.
                        bRet = tipsComp.Dispense(ref alarmCode, axisSet.DigitalPumpAxis,
                            param.mixVolume
                            , 0, false);
                        if (!bRet)
                        {
                            result.AlarmInfo = _langDict[2074];
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                //吹气，防止液体残余
                if (param.airVolume > 0)
                {

                    // A pending interrupt is honoured before the blowout, so the air may remain in
                    // the tip.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    SetCurrentMoveAxisNames(new string[] { axisSet.DigitalPumpAxis }, true);
                    // This stroke pushes out the air volume drawn before the descent, after the
                    // loop has returned the mixed liquid.
                    bRet = tipsComp.Dispense(ref alarmCode, axisSet.DigitalPumpAxis, param.airVolume, 0, false);
                    if (!bRet)
                    {
                        result.AlarmInfo = _langDict[3194];
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // Lifts back to safeZ after mixing.
                SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                bRet = _axesComp.MoveAxisAbsoluteDecelerate(axisSet.ZAxis, param.safeZ, 100, true, 60);
                if (!bRet)
                {
                    result.AlarmInfo = _langDict[1059];
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // bRet is true here, since every failed step has already returned; AlarmCode is
                // only set on success.
                result.Result = bRet ? ResultType.Success : ResultType.Fail;
                if (bRet)
                    result.AlarmCode = AlarmCodeType.NO_Alarm;
                return result;
            }
            catch (Exception ex)
            {
                // Result stays Fail and the full exception text becomes the alarm information.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the monitor task and waits for it. Exceptions from Wait, such as the one
                // raised for a cancelled task, are ignored so the final log is still written.
                tokenSource.Cancel();
                try
                {
                    if (monitorTask != null)
                        monitorTask.Wait();
                }
                catch (Exception)
                {
                }
                // Runs on every exit path, early returns included, and logs the serialized result.
                LogHelper.WriteLog(string.Format(_langDict[2084], JsonConvert.SerializeObject(result)));
            }
        }
    }
}
