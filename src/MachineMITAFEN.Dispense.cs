/*
 * Runs one dispense cycle on a multi-arm liquid handler and reports the outcome as an HxResult.
 * Dispense first checks connection, initialisation, homing and emergency-stop state. It then picks
 * the arm's axis set and tips component, works out the liquid level and validates the parameters.
 * Every planned target position is range-checked before any axis moves. The motion sequence runs
 * in a fixed order: raise Z, MZ[0] and M1, set the package outputs, move XY, lower Z, dispense,
 * then the optional wash loop and pre-aspirate moves, and finally lift Z. A background StopAction
 * task runs alongside and is cancelled and awaited in the finally block.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// 滴液
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParam param)
        {
            // Sets the language before any message text is built, so the title and every alarm
            // string below come out in that language.
            SetLanguage();

            // Result starts as Fail, so each early return below reports failure with only
            // AlarmInfo filled in. It becomes Success only at the end of a full run.
            HxResult result = new HxResult()
            {
                Information = DispenseTitle() + param?.ToString()
                ,
                Result = ResultType.Fail,
            };

            // Holds the outcome of the most recent hardware step. The sequence stops at the first
            // false value.
            bool isComplete = false;

            // Passed by reference to the tips component's Aspirate and Dispense calls, which can
            // write into it.
            AlarmCodeType alarmCode = AlarmCodeType.None;

            // Stays null until the tip checks pass. The finally block tests it for null, because
            // an early return can happen before the task is started.
            Task cancelActionThread = null;

            // Cancelled in the finally block on every exit path so that the StopAction task can be
            // awaited.
            CancellationTokenSource cts = new CancellationTokenSource();

            // Clears any interrupt left from an earlier call before the first
            // CheckAndResponseInterruptSignal check, so an old request cannot abort this run.
            currentInterruptCammand = InterruptCammand.None;

            Log(GetString(5236) + param);

            try
            {
                // The machine-state gates run in this order: connection, initialisation, homing,
                // then emergency stop. The first one that fails supplies the alarm text.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = NotInitializedMessage();
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = NotHomedMessage();
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = EmergencyStopMessage();
                    return result;
                }

                // ArmIds lists the arm ids in order, and the position of the match plus one gives
                // a 1-based arm number. When nothing matches, FindIndex returns -1, which gives 0.
                int armIndex = ArmIds.FindIndex(armId => armId == param.ArmIndex) + 1;

                // Only arm number 1 uses _tipsComp. Every other number, including 0, uses
                // _tipsComp2.
                TipsComp tipsComp = armIndex == 1 ? _tipsComp : _tipsComp2;

                AxisSet axesSet = _axesComp.Axes<AxisSet>(armIndex);

                // The tips component is picked before this check, but nothing uses it until the
                // check has passed.
                if (axesSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = ArmNotFoundMessage();
                    return result;
                }

                // startLiquidLevel adds up the extra volumes loaded ahead of the dispense volume.
                // currentLiquidLevel is the level handed to the tips component's Dispense call.
                float startLiquidLevel = 0;
                float currentLiquidLevel = 0;

                // This is the reference level the planned liquid level is checked against. Arm 1
                // takes the current position of its pump axis MZ, the axis the dispense draws from;
                // other arms ask the tips component for the highest liquid level on MZ.
                float tempCurrentLevel = armIndex == 1 ? (float)_axesComp.Axes.First(axis => axis.Name == axesSet.MZ.NoEmpty()).CurrentPos : Convert.ToSingle(tipsComp.GetHihtestLiquidLevelInMicroPlates(axesSet.MZ.NoEmpty()));

                // In dilution mode, both levels are set to the measured reference level. That is
                // why this branch skips the out-of-range check.
                if (param.Dilution)
                {
                    // 稀释模式，后续在稀释液面基础上做滴液或者加样

                    currentLiquidLevel = startLiquidLevel = tempCurrentLevel;
                }
                else
                {
                    // 正常滴液模式

                    if (param.DilutionDispense)
                    {
                        // Example: DilutionVolume 20 and DilutionAirVolume 5 give startLiquidLevel
                        // 25. A DispenseVolume of 50 then makes currentLiquidLevel 75.
                        startLiquidLevel += param.DilutionVolume;
                    }

                    if (param.DilutionAir)
                    {
                        startLiquidLevel += param.DilutionAirVolume;
                    }

                    currentLiquidLevel = startLiquidLevel + param.DispenseVolume;

                    // 如果液高越限则报错
                    if (currentLiquidLevel - tempCurrentLevel > 1)
                    {
                        result.AlarmInfo = LiquidLevelOutOfRangeMessage() + string.Format(GetString(5278), currentLiquidLevel, tempCurrentLevel);

                        return result;
                    }
                }

                // Applies to arm 1 only. The planned level divided by the dispense speed must stay
                // below 50. For example, 75 / 1.5 = 50 is rejected, while 75 / 2 = 37.5 passes.
                if (armIndex == 1 && currentLiquidLevel / param.DispenseSpeed >= 50)
                {
                    result.AlarmInfo = ParamErrorMessage() + GetString(10882);

                    return result;
                }

                // ZPos2 must not be greater than ZPos1. Z moves to ZPos2 before XY travel and
                // after the dispense, and to ZPos1 for the dispense itself.
                if (param.ZPos2 > param.ZPos1)
                {
                    result.AlarmInfo = ZPosErrorMessage();

                    return result;
                }

                // Check mode is refused outright, before any motion.
                if (param.CheckMode)
                {
                    result.AlarmInfo = UnsupportedModeMessage();

                    return result;
                }

                // These speeds and pitch-off values are sent to the tips component through the
                // Dispense overload. Zero or negative values are rejected here, before any motion.
                if (param.DispenseSpeed <= 0 || param.PitchOffVolume <= 0 || param.PitchOffSpeed <= 0)
                {
                    result.AlarmInfo = ParamErrorMessage() + GetString(5312);
                    return result;
                }

                // && binds tighter than ||, so PreAspirateZSpeed is only required to be positive
                // when TracePlateMode is on.
                if (param.ZSpeed <= 0 || param.CleanZSpeed <= 0 || param.TracePlateMode && param.PreAspirateZSpeed <= 0)
                {
                    result.AlarmInfo = ParamErrorMessage() + GetString(5428);

                    return result;
                }

                // Every X, X2 and Z target the run can reach is collected first, so the whole plan
                // is range-checked before anything moves. Both Z targets go into the list, even
                // though they are on the same axis.
                List<AxisPos> xandYAndZAxisPos = new List<AxisPos>();

                List<AxisPos> tipPos = new List<AxisPos>();

                xandYAndZAxisPos.Add(new AxisPos(axesSet.X1.NoEmpty(), param.XPos1));
                xandYAndZAxisPos.Add(new AxisPos(axesSet.X2.NoEmpty(), param.XPos2));

                xandYAndZAxisPos.Add(new AxisPos(axesSet.Z.NoEmpty(), param.ZPos1));
                xandYAndZAxisPos.Add(new AxisPos(axesSet.Z.NoEmpty(), param.ZPos2));

                // The MZ entry for WasherDispenseVolume is added whether or not wash mode is on.
                tipPos.Add(new AxisPos(axesSet.MZ.NoEmpty(), param.WasherDispenseVolume));


                // 吸吐洗移动量
                if (param.WashDispenseMode && param.WasherDispenseVolume > 0 && param.WasherDispenseTimes > 0)
                {
                    // These mirror the Z targets used in the wash loop. Source or target 1 means
                    // WasherPos1 plus the offset, and 2 means WasherPos3 minus the offset. Any
                    // other value adds no entry here.
                    if (param.WashSource == 1)
                        xandYAndZAxisPos.Add(new AxisPos(axesSet.Z.NoEmpty(), param.WasherPos1 + param.WasherPosOffset));
                    else if (param.WashSource == 2)
                        xandYAndZAxisPos.Add(new AxisPos(axesSet.Z.NoEmpty(), param.WasherPos3 - param.WasherPosOffset));

                    if (param.WashTarget == 1)
                        xandYAndZAxisPos.Add(new AxisPos(axesSet.Z.NoEmpty(), param.WasherPos1 + param.WasherPos2Offset));
                    else if (param.WashTarget == 2)
                        xandYAndZAxisPos.Add(new AxisPos(axesSet.Z.NoEmpty(), param.WasherPos3 - param.WasherPos2Offset));
                }

                // In normal mode, zpos comes out equal to currentLiquidLevel, because
                // startLiquidLevel starts from 0. For example, 50 + 20 + 5 = 75. Dilution mode
                // adds no second MZ target.
                if (!param.Dilution)
                {
                    float zpos = param.DispenseVolume;
                    if (param.DilutionDispense)
                        zpos += param.DilutionVolume;
                    if (param.DilutionAir)
                        zpos += param.DilutionAirVolume;
                    tipPos.Add(new AxisPos(axesSet.MZ.NoEmpty(), zpos));
                }

                // These are the far points of the pre-aspirate moves further down. Positions 1 and
                // 2 shift X1 by plus or minus PlatePosOffset, and positions 3 and 4 shift X2 the
                // same way. Example: XPos1 100 with offset 3 checks 103 for position 1.
                if (param.TracePlateMode)
                {
                    float offset = 0;
                    switch (param.PlatePosition)
                    {
                        case 1:
                            offset = param.XPos1 + param.PlatePosOffset;
                            xandYAndZAxisPos.Add(new AxisPos(axesSet.X1.NoEmpty(), offset));
                            break;
                        case 2:
                            offset = param.XPos1 - param.PlatePosOffset;
                            xandYAndZAxisPos.Add(new AxisPos(axesSet.X1.NoEmpty(), offset));
                            break;
                        case 3:
                            offset = param.XPos2 + param.PlatePosOffset;
                            xandYAndZAxisPos.Add(new AxisPos(axesSet.X2.NoEmpty(), offset));
                            break;
                        case 4:
                            offset = param.XPos2 - param.PlatePosOffset;
                            xandYAndZAxisPos.Add(new AxisPos(axesSet.X2.NoEmpty(), offset));
                            break;
                        default:
                            break;
                    }
                }

                // Arm 1 checks the axis and MZ targets together as one list. Other arms check the
                // axis targets first, then check the MZ targets against their own tips component.
                if (armIndex == 1)
                {
                    if (!CheckAxisPosIsInRange(xandYAndZAxisPos.Union(tipPos).ToList(), result,out result))
                    {
                        return result;
                    }
                }
                else
                {        
                    if (!CheckAxisPosIsInRange(xandYAndZAxisPos, result, out result)) 
                    {
                        return result;
                    }


                    if (!CheckTipPosIsInRange(tipPos, result, out result, tipsComp)) 
                    {
                        return result;
                    }
                }

                // Both must hold: the query itself must succeed, and it must report a tip on the
                // MZ channel. Otherwise no motion starts.
                isComplete = tipsComp.CheckTipMound(axesSet.MZ.NoEmpty(), true, out var isTipOn);

                if (!isComplete || !isTipOn)
                {
                    result.AlarmInfo = TipNotMountedMessage();

                    return result;
                }

                // 启动转针线程
                cancelActionThread = Task.Factory.StartNew(StopAction, cts.Token);
                // The StopAction task started just above runs for as long as the motion sequence
                // below. Before each move, the names of the axes about to move are recorded.
                SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                // Z is only raised when its current value is numerically above ZPos2 by more than
                // 0.01. For example, 30.5 against 10 moves, while 10.005 against 10 does not.
                float currentPosInMicroPlates = (float)_axesComp.Axes.First(axis => axis.Name == axesSet.Z.NoEmpty()).CurrentPos;
                // 移动Z安全高度
                if (currentPosInMicroPlates > param.ZPos2 && Math.Abs(currentPosInMicroPlates - param.ZPos2) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                    isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.ZPos2, 100, true, 60);
                    if (!isComplete)
                    {
                        result.AlarmInfo = MoveToSafeHeightFailedMessage();
                        return result;
                    }

                    // After each completed step, a pending interrupt can end the call. The
                    // interrupt handler replaces result through the out parameter, and that result
                    // is returned as it is.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // This reads the first entry of MZs, not the MZ name used elsewhere. It is driven
                // back to 0 only when its position is above 0.
                currentPosInMicroPlates = (float)_axesComp.Axes.First(axis => axis.Name == axesSet.MZs[0]).CurrentPos;
                // 移动槽中Z安全高度
                if (currentPosInMicroPlates > 0 && Math.Abs(currentPosInMicroPlates) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axesSet.MZs[0] }, true);
                    isComplete = MoveAbs(_axesComp, axesSet.MZs[0], 0f, 100, true, 60);
                    if (!isComplete)
                    {
                        result.AlarmInfo = MoveToSafeHeightFailedMessage() + GetString(796) + axesSet.MZs[0];
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //2020/05/08移动泵气压安全高度
                currentPosInMicroPlates = (float)_axesComp.Axes.First(axis => axis.Name == axesSet.M1.NoEmpty()).CurrentPos;

                if (currentPosInMicroPlates > 0 && Math.Abs(currentPosInMicroPlates) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axesSet.M1.NoEmpty() }, true);
                    isComplete = MoveAbs(_axesComp, axesSet.M1.NoEmpty(), 0f, 100, true, 60);
                    if (!isComplete)
                    {
                        result.AlarmInfo = PumpSafeMoveFailedMessage();
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //2020/05/08移动打包高度
                bool packageUp, packageDown;
                _axesComp.GetDO(GetString(10948), out packageUp, true);
                _axesComp.GetDO(GetString(10974), out packageDown, true);

                // The non-short-circuit | gives the same result as || here. The outputs are
                // rewritten when the first one is off or the second one is on.
                if (!packageUp | packageDown)
                {
                    isComplete = SetDO(_axesComp, GetString(10948), true);
                    // &= still performs the second write when the first one failed, so both
                    // outputs are always written. Failure of either one fails the step.
                    isComplete &= SetDO(_axesComp, GetString(10974), false);
                    if (!isComplete)
                    {
                        result.AlarmInfo = MoveToSafeHeightFailedMessage() + GetString(11004);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // 移动XY到目标位置
                SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty(), axesSet.X2.NoEmpty() }, true);
                // XY travel only happens after Z, MZ[0] and M1 have been handled above.
                isComplete = MoveXY(_axesComp, axesSet.X1.NoEmpty(), axesSet.X2.NoEmpty(), param.XPos1, param.XPos2, 100, true);
                if (!isComplete)
                {
                    result.AlarmInfo = MoveXYFailedMessage();
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // 移动Z到目标位置
                SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                // The (int) cast truncates the speed, so a ZSpeed of 12.7 is sent as 12. The same
                // truncation applies to every speed cast below.
                isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.ZPos1, (int)param.ZSpeed, true, 60);
                if (!isComplete)
                {
                    result.AlarmInfo = MoveZFailedMessage();
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // 按需吐液
                isComplete = Dispense(tipsComp, axesSet.MZ.NoEmpty(), param.DispenseSpeed, param.PitchOffVolume, param.PitchOffSpeed);
                // The five-argument Dispense overload called just above sends the speed and
                // pitch-off settings to the tips component. A failure there is reported as a
                // speed-setting failure.
                if (!isComplete)
                {
                    result.AlarmInfo = SetDispenseSpeedFailedMessage();

                    return result;
                }

                // DispensingState is set before the dispense and DispensedState after it. An
                // interrupt is only checked once the second state has been set.
                ChangeState(param.DispensingState);
                SetCurrentMoveAxisNames(new string[] { axesSet.MZ.NoEmpty() }, true);
                // The target passed here is currentLiquidLevel. In dilution mode that is the
                // measured reference level; otherwise it is the planned sum computed earlier.
                isComplete = tipsComp.Dispense(ref alarmCode, axesSet.MZ.NoEmpty(), currentLiquidLevel, 0f, false);
                if (!isComplete)
                {
                    result.AlarmInfo = DispenseFailedMessage();

                    return result;
                }
                ChangeState(param.DispensedState);
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Caches the last speed sent to the tips component, so the speed is only re-sent
                // when it changes. With equal aspirate and wash speeds, it is sent once for the
                // whole loop. With different speeds, it is sent twice per pass.
                float currentSpeed = 0;

                // 吸吐洗
                if (param.WashDispenseMode && param.WasherDispenseVolume > 0 && param.WasherDispenseTimes > 0)
                {
                    for (int i = 0; i < param.WasherDispenseTimes; i++)
                    {
                        // The move to the source height is skipped after the first pass only when
                        // source, target and both offsets all match, because Z is then already at
                        // that height. A zero offset never moves here.
                        if (param.WasherPosOffset != 0 && (param.WashSource != param.WashTarget || param.WasherPosOffset != param.WasherPos2Offset || i == 0))
                        {
                            SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                            if (param.WashSource == 1)
                                isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.WasherPos1 + param.WasherPosOffset, (int)param.ZSpeed, true, 60);
                            else if (param.WashSource == 2)
                                isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.WasherPos3 - param.WasherPosOffset, (int)param.ZSpeed, true, 60);
                            else
                            {
                                // A source other than 1 or 2 ends the call here, after the main
                                // dispense has already happened.
                                result.AlarmInfo = UnsupportedModeMessage();
                                return result;
                            }

                            if (!isComplete)
                            {
                                result.AlarmInfo = MoveToWasherFailedMessage();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        if (currentSpeed != param.WasherAspirateSpeed)
                        {

                            isComplete = Dispense(tipsComp, axesSet.MZ.NoEmpty(), param.WasherAspirateSpeed, param.PitchOffVolume, param.PitchOffSpeed);

                            if (!isComplete)
                            {
                                result.AlarmInfo = SetWasherSpeedFailedMessage();

                                return result;
                            }

                            currentSpeed = param.WasherAspirateSpeed;
                        }

                        SetCurrentMoveAxisNames(new string[] { axesSet.MZ.NoEmpty() }, true);
                        // Draws WasherDispenseVolume back into the tip at the source height. The
                        // dispense that follows pushes the same volume out at the target height.
                        isComplete = tipsComp.Aspirate(ref alarmCode, axesSet.MZ.NoEmpty(), param.WasherDispenseVolume, true, false);
                        if (!isComplete)
                        {
                            // 洗针液吸液失败
                            result.AlarmInfo = WasherAspirateFailedMessage();

                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        // Unlike the source move, this one has no first-pass exception. When
                        // source and target match with equal offsets, Z simply stays where the
                        // source move left it.
                        if (param.WasherPos2Offset != 0 && (param.WashSource != param.WashTarget || param.WasherPosOffset != param.WasherPos2Offset))
                        {
                            SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                            if (param.WashTarget == 1)
                                isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.WasherPos1 + param.WasherPos2Offset, (int)param.ZSpeed, true, 60);
                            else if (param.WashTarget == 2)
                                isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.WasherPos3 - param.WasherPos2Offset, (int)param.ZSpeed, true, 60);
                            else
                            {
                                result.AlarmInfo = UnsupportedModeMessage();
                                return result;
                            }
                            if (!isComplete)
                            {
                                result.AlarmInfo = MoveZFailedMessage();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        if (currentSpeed != param.WasherDispenseSpeed)
                        {
                            isComplete = Dispense(tipsComp, axesSet.MZ.NoEmpty(), param.WasherDispenseSpeed, param.PitchOffVolume, param.PitchOffSpeed);

                            if (!isComplete)
                            {
                                result.AlarmInfo = SetWasherSpeedFailedMessage();

                                return result;
                            }

                            currentSpeed = param.WasherDispenseSpeed;
                        }

                        SetCurrentMoveAxisNames(new string[] { axesSet.MZ.NoEmpty() }, true);
                        // Dispenses the wash volume that was just aspirated, so each pass
                        // aspirates and dispenses the same amount.
                        isComplete = tipsComp.Dispense(ref alarmCode, axesSet.MZ.NoEmpty(), param.WasherDispenseVolume, 0f, false);

                        if (!isComplete)
                        {
                            result.AlarmInfo = WasherDispenseFailedMessage();

                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    // The wash loop left the tips component at a wash speed, so the main dispense
                    // speed is restored here before the rest of the sequence.
                    isComplete = Dispense(tipsComp, axesSet.MZ.NoEmpty(), param.DispenseSpeed, param.PitchOffVolume, param.PitchOffSpeed);

                    if (!isComplete)
                    {
                        result.AlarmInfo = SetDispenseSpeedFailedMessage();

                        return result;
                    }
                }

                // 预吸液
                if (param.TracePlateMode)
                {

                    SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                    // Pre-aspiration starts by moving Z to WasherPos1 at the pre-aspirate Z speed.
                    isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.WasherPos1, (int)param.PreAspirateZSpeed, true, 60);

                    if (!isComplete)
                    {
                        result.AlarmInfo = PreAspirateMoveZFailedMessage();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }


                    // Each position moves out and back again, so X1 and X2 finish where the XY
                    // move left them. PreAspirateState is set after the outward move.
                    switch (param.PlatePosition)
                    {
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty(), axesSet.X2.NoEmpty() }, true);

                            // Position 0 moves to the plate centre scaled by the distance
                            // percentages. Example: PlateWidth 10 and XDistance 50 give 10 / 2 ×
                            // 50 × 0.01 = 2.5 added to XPos1.
                            isComplete = MoveXY(_axesComp, axesSet.X1.NoEmpty(), axesSet.X2.NoEmpty()
                                , param.XPos1 + param.PlateWidth / 2f * param.XDistance * 0.01f
                                , param.XPos2 + param.PlateWidth / 2f * param.YDistance * 0.01f, 30, true);

                            if (!isComplete)
                            {
                                //预吸移动失败
                                result.AlarmInfo = PreAspirateMoveFailedMessage();
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            ChangeState(param.PreAspirateState);

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty(), axesSet.X2.NoEmpty() }, true);

                            // Returns to the original XY target, so later steps see the same XY
                            // position as when pre-aspiration started.
                            isComplete = MoveXY(_axesComp, axesSet.X1.NoEmpty(), axesSet.X2.NoEmpty()
                                , param.XPos1, param.XPos2, 30, true);

                            if (!isComplete)
                            {
                                //预吸移动失败
                                result.AlarmInfo = PreAspirateMoveFailedMessage();
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty() }, true);

                            // Positions 1 and 2 step X1 by +PlatePosOffset and back, or by
                            // −PlatePosOffset and back. Both directions were range-checked
                            // earlier. The pre-aspirate speed is used for these X moves as well.
                            isComplete = MoveRel(_axesComp, axesSet.X1.NoEmpty(), param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveXFirstFailedMessage();

                                return result;
                            }

                            ChangeState(param.PreAspirateState);

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            //移动第二次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty() }, true);

                            isComplete = MoveRel(_axesComp, axesSet.X1.NoEmpty(), -param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveXSecondFailedMessage();
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            break;
                        case 2:
                            //移动第一次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty() }, true);

                            isComplete = MoveRel(_axesComp, axesSet.X1.NoEmpty(), -param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveXFirstFailedMessage();

                                return result;
                            }

                            ChangeState(param.PreAspirateState);

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            //移动第二次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X1.NoEmpty() }, true);

                            isComplete = MoveRel(_axesComp, axesSet.X1.NoEmpty(), param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveXSecondFailedMessage();
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 3:
                            // 移动第一次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X2.NoEmpty() }, true);

                            // Positions 3 and 4 do the same on X2. Each runs the plus-then-minus
                            // or minus-then-plus relative pair, leaving a net movement of zero.
                            isComplete = MoveRel(_axesComp, axesSet.X2.NoEmpty(), param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveYFirstFailedMessage();

                                return result;
                            }

                            ChangeState(param.PreAspirateState);

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            //移动第二次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X2.NoEmpty() }, true);

                            isComplete = MoveRel(_axesComp, axesSet.X2.NoEmpty(), -param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveYSecondFailedMessage();
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            break;
                        case 4:
                            //移动第一次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X2.NoEmpty() }, true);

                            isComplete = MoveRel(_axesComp, axesSet.X2.NoEmpty(), -param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveYFirstFailedMessage();
                                return result;
                            }

                            ChangeState(param.PreAspirateState);

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            //移动第二次
                            SetCurrentMoveAxisNames(new string[] { axesSet.X2.NoEmpty() }, true);

                            isComplete = MoveRel(_axesComp, axesSet.X2.NoEmpty(), param.PlatePosOffset, (int)param.PreAspirateZSpeed, true);

                            if (!isComplete)
                            {
                                result.AlarmInfo = PreAspirateMoveYSecondFailedMessage();
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            break;
                        // Any other position value skips the XY moves. After the Z move, the state
                        // is left unchanged.
                        default:
                            break;
                    }

                }

                // 移动Z到目标位置
                SetCurrentMoveAxisNames(new string[] { axesSet.Z.NoEmpty() }, true);
                // The final lift back to ZPos2 uses CleanZSpeed rather than ZSpeed.
                isComplete = MoveAbs(_axesComp, axesSet.Z.NoEmpty(), param.ZPos2, (int)param.CleanZSpeed, true, 60);

                if (!isComplete)
                {
                    result.AlarmInfo = MoveToSafeHeightFailedMessage();

                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Every failed step has already returned by this point, so isComplete holds the
                // outcome of the final Z lift.
                result.Result = isComplete ? ResultType.Success : ResultType.Fail;
                if (isComplete) result.AlarmCode = AlarmCodeType.None;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception inside the sequence is reported as its full text. Result stays
                // Fail from the initialisation.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including the early returns made before the task was
                // created. The task is cancelled first, then waited on if it was ever started.
                cts.Cancel();
                try
                {
                    if (cancelActionThread != null)
                    {
                        // Wait rethrows a fault or cancellation of the task as an exception. The
                        // empty catch below drops it, so cleanup never replaces the result being
                        // returned.
                        cancelActionThread.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result, whether it is success, failure or an exception, after the
                // background task has ended.
                Log(GetString(5526) + result);
            }
        }
    }
}
