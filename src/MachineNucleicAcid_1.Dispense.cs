/*
 * Runs one complete dispense cycle on a single pipetting arm and reports the outcome in an
 * HxResult. The method first checks the machine state and validates the parameters. It then
 * range-checks every target coordinate it can compute in advance, confirms a tip is mounted and
 * starts a background task. After that it moves Z, the tip-opening axis and XY into place,
 * optionally detects the liquid level, descends to the liquid and dispenses. An optional back-seek
 * phase follows, along with an optional tip-drop shake, and the cycle ends with a Z retreat. Every
 * failure returns early with a localized message, and the finally block always stops the
 * background task and traces the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Returns a result whose Result stays Fail unless every step succeeds. Each early return
        /// carries a localized AlarmInfo, and exceptions are turned into a failed result rather
        /// than rethrown.
        /// </summary>
        public override HxResult Dispense(DispenseMParam param)
        {
            // Must run before any Get call, because every alarm message below is looked up through
            // Get in the language set here.
            SetLanguage();
            // The result starts as Fail, so every early return reports failure without setting
            // Result again. Information is a localized prefix joined with the channel number, for
            // example the prefix followed by "2" for Param_CH = 2.
            HxResult result = new HxResult() { Information = String.Concat(Get("吸取"), param.Param_CH.ToString()), Result = ResultType.Fail };
            // Filled by CheckTipMound through ref; the cycle only proceeds when both this flag and
            // the call's return value are true.
            bool tipMounted = false;
            bool isValid = false;
            // Receives the alarm code from Dispense and Aspirate through ref. Only the main
            // dispense failure copies it into the result.
            AlarmCodeType alarmCode = default(AlarmCodeType);
            // Stays null until the background task is started after validation, so returns taken
            // before that point leave nothing for the finally block to wait on.
            Task task = null;

            #region Establish thread context
            // The token source is local and is cancelled in the finally block on every exit path,
            // including exceptions.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears the shared static interrupt command before any motion starts, so an interrupt
            // left over from an earlier operation is not acted on by the
            // CheckAndResponseInterruptSignal calls in this cycle.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // Logs the full parameter set as JSON. Together with the result trace in the finally
            // block, each call leaves an input/output pair in the trace.
            System.Diagnostics.Trace.WriteLine(String.Concat("Dispense param: ", JsonConvert.SerializeObject(param)));
            #endregion
            try
            {
                #region Check whether the connection is ok
                // Four machine-state preconditions are tested in order: connected, initialized,
                // homed, and not in emergency stop. The first one that fails decides the message,
                // and no axis has moved yet.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Get("设备没有初始化");
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = Get("设备没有回前位");
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Get("伺服异常");
                    return result;
                }
                #endregion
                #region Determine firing arm and move it to the foreground
                // Maps the channel number to a 1-based arm index through its position in ArmIds.
                // For example, ArmIds = [3, 5] with Param_CH = 5 gives index 1 and armIdInChs = 2.
                // A channel missing from ArmIds gives FindIndex = -1, so armIdInChs = 0.
                int armIdInChs = this.ArmIds.FindIndex(m => m == param.Param_CH) + 1;
                AxisSet armAxes = _axesComp.GetAxesSetByName(armIdInChs);
                // Rejects the call when no axis set exists for the index or the index exceeds
                // ArmNum. Nothing has moved yet.
                if (armAxes == null || armIdInChs > ArmNum)
                {
                    result.AlarmInfo = Get("找不到分液臂");
                    return result;
                }
                // Selects the arm and the coding-wheel position on the axes component before any
                // motion command for this cycle is issued.
                _axesComp.SetArmByChannel(armIdInChs);
                _axesComp.SetCodingWheelPosByIndex(4);
                #endregion
                #region Calculation suction and emission
                float startPos = 0;
                float startSafePos = 0;

                // Takes the first loaded tip as the reference for the lowest allowed tip position.
                // If no tip has Tag.IsLoaded, First throws InvalidOperationException, and the
                // catch block turns that into a failed result carrying the exception text.
                float tipAxisMinPos = ParamUtility.GetTipMinOrMaxLocation(_tipsComp.TipsAll.First(p => p.Tag.IsLoaded));

                // In strong mode both start positions are pinned to the tip axis minimum and the
                // safety-height check below is skipped.
                if (param.Param_Strong)
                {
                    startSafePos = startPos = tipAxisMinPos;
                }
                else
                {
                    // Only the enabled heights are summed. For example, a start safe height of 5
                    // (enabled) and a mix aspirate height of 3 (enabled) give startPos = 8. With a
                    // start liquid safe height of 2, startSafePos becomes 10.
                    if (param.Param_StartSafeHeight_IsEnabled) { startPos += param.Param_StartSafeHeight; }
                    if (param.Param_MixAspirateHeight_IsEnabled)
                        startPos += param.Param_MixAspirateHeight;
                    startSafePos = startPos + param.Param_StartLiquidSafeHeight;

                    // Up to 1 mm above the tip axis minimum is tolerated. Continuing the example,
                    // startSafePos = 10 against a minimum of 8.5 gives a difference of 1.5, which
                    // is over the limit and returns an error. A minimum of 9.5 gives 0.5 and
                    // passes.
                    if (startSafePos - tipAxisMinPos > 1)
                    {
                        result.AlarmInfo = String.Concat(Get("枪头无料位探测设置的起始液面安全高度超过枪头Z轴最小允许设备。"), String.Format("\r\n 设置值={0}(mm)，Z轴最小允许值={1}(mm)", startSafePos, tipAxisMinPos));
                        return result;
                    }
                }
                #endregion

                #region Parameter validity check
                // The dispense Z coordinate is where Z is parked before and after the cycle, and
                // Param_DispenseMaxZcoordinate is where the tip goes down to. The parked position
                // must not lie beyond the lowest one.
                if (param.Param_DispenseZcoordinate > param.Param_DispenseMaxZcoordinate)
                {
                    result.AlarmInfo = Get("液面上的吸液Z轴坐标不能超过液面上吸液Z轴允许的最大坐标");
                    return result;
                }
                // This check applies only when back-seek is enabled with a positive step and count
                // and a non-zero interval. For example, a step of 2 with an interval of 1.5 is
                // rejected, while an interval of 0 skips the check.
                if (param.Param_BackSeek_IsEnabled && param.Param_BackSeek_SeekStep > 0 && param.Param_BackSeek_SeekNum > 0 && param.Param_BackSeek_IntervalCoordinate != 0
                    && param.Param_BackSeek_SeekStep > param.Param_BackSeek_IntervalCoordinate)
                {
                    result.AlarmInfo = String.Concat(Get("回退步长不能大于回退间隔坐标。"), String.Format("\r\n 回退步长={0},回退间隔坐标={1}。", param.Param_BackSeek_SeekStep, param.Param_BackSeek_IntervalCoordinate));
                    return result;
                }

                // These three values are passed to MoveTipsToLiquidLevel both before the dispense
                // and again after back-seek, so each must be strictly positive.
                if (param.Param_LiquidHeight <= 0 || param.Param_DistanceOfCollision <= 0 || param.Param_LiquidSafeHeight <= 0
                    )
                {
                    result.AlarmInfo = String.Format(Get("起始安全高度不成立，以下参数都需要大于0\r\n起始安全高度值={0},起始混样位置高度值={1}，起始液面安全高度值={2}。"),
                         param.Param_LiquidHeight, param.Param_DistanceOfCollision, param.Param_LiquidSafeHeight);
                    return result;
                }

                // BackOffSpeed is only required when tip drop is enabled, because it is used only
                // in the tip-drop motion further down.
                if (param.Param_ZMoveSpeed <= 0 || param.Param_ZBackSpeed <= 0
                    || (param.Param_DropTip_IsEnabled && param.Param_BackOffSpeed <= 0))
                {
                    result.AlarmInfo = Get("喷射参数设置不成立。");
                    return result;
                }

                #endregion


                #region Axis location check
                // Collection 1 holds absolute machine-axis targets checked by
                // CheckAxisPosIsInRange. Collection 2 holds tip H-axis values checked by
                // CheckTipPosIsInRange. Filling both before any motion lets a bad coordinate fail
                // the call while the arm is still idle.
                List<AxisPos> aimAxisPosCollection1 = new List<AxisPos>();
                List<AxisPos> aimAxisPosCollection2 = new List<AxisPos>();
                aimAxisPosCollection1.Add(new AxisPos(GetTipRate_X_AxisName(armAxes), param.ParamX));
                aimAxisPosCollection1.Add(new AxisPos(GetTipY_AxisName(armAxes), param.ParamY));
                aimAxisPosCollection1.Add(new AxisPos(GetTipZAxisName(armAxes), param.Param_DispenseZcoordinate));
                // Both Z endpoints of the descent go into the check: the parked coordinate and the
                // lowest coordinate.
                aimAxisPosCollection1.Add(new AxisPos(GetTipZAxisName(armAxes), param.Param_DispenseMaxZcoordinate));

                aimAxisPosCollection2.Add(new AxisPos(GetTipHAxisName(armAxes), param.Param_BackSeek_SeekStep));

                // Adds the Z targets that the non-SLAD back-seek loop below moves to. Direction 1
                // uses an offset above HDropIntervalZcoordinate and direction 2 an offset below
                // HAspirationIntervalZcoordinate, matching the formulas in that loop. Any other
                // direction adds nothing here.
                if (param.Param_BackSeek_IsEnabled && param.Param_BackSeek_SeekStep > 0 && param.Param_BackSeek_SeekNum > 0)
                {
                    if (param.Param_BackSeek_Direction == 1)
                        aimAxisPosCollection1.Add(new AxisPos(GetTipZAxisName(armAxes), param.Param_BackSeek_HDropIntervalZcoordinate + param.Param_BackSeek_SeekIntervalTime));
                    else if (param.Param_BackSeek_Direction == 2)
                        aimAxisPosCollection1.Add(new AxisPos(GetTipZAxisName(armAxes), param.Param_BackSeek_HAspirationIntervalZcoordinate - param.Param_BackSeek_SeekIntervalTime));
                    if (param.Param_BackSeek_SeekAfterDispenseDirection == 1)
                        aimAxisPosCollection1.Add(new AxisPos(GetTipZAxisName(armAxes), param.Param_BackSeek_HDropIntervalZcoordinate + param.Param_BackSeek_SeekNum_AfterDispense));
                    else if (param.Param_BackSeek_SeekAfterDispenseDirection == 2)
                        aimAxisPosCollection1.Add(new AxisPos(GetTipZAxisName(armAxes), param.Param_BackSeek_HAspirationIntervalZcoordinate - param.Param_BackSeek_SeekNum_AfterDispense));
                }
                // In non-strong mode this sum equals startSafePos computed above (enabled start
                // safe height plus enabled mix height plus start liquid safe height), and it is
                // checked against the tip range because it is the value later passed to Dispense.
                if (!param.Param_Strong)
                {
                    float startSafePos2 = param.Param_StartLiquidSafeHeight;
                    if (param.Param_StartSafeHeight_IsEnabled)
                        startSafePos2 += param.Param_StartSafeHeight;
                    if (param.Param_MixAspirateHeight_IsEnabled)
                        startSafePos2 += param.Param_MixAspirateHeight;
                    aimAxisPosCollection2.Add(new AxisPos(GetTipHAxisName(armAxes), startSafePos2));
                }
                // Adds the outward position of the tip-drop shake so it is range-checked up front.
                // Direction 1 adds to X, 2 subtracts from X, 3 adds to Y and 4 subtracts from Y.
                // For example, ParamX = 100 with a drop distance of 6 in direction 2 checks X =
                // 94. Any other direction adds no target, and the drop switch below likewise does
                // nothing for it.
                if (param.Param_DropTip_IsEnabled == true)
                {
                    float aimAxisPos = 0;
                    switch (param.Param_DropTip_Direction)
                    {
                        case 1:
                            aimAxisPos = param.ParamX + param.Param_DropTipDistance;
                            aimAxisPosCollection1.Add(new AxisPos(GetTipRate_X_AxisName(armAxes), aimAxisPos));
                            break;
                        case 2:
                            aimAxisPos = param.ParamX - param.Param_DropTipDistance;
                            aimAxisPosCollection1.Add(new AxisPos(GetTipRate_X_AxisName(armAxes), aimAxisPos));
                            break;
                        case 3:
                            aimAxisPos = param.ParamY + param.Param_DropTipDistance;
                            aimAxisPosCollection1.Add(new AxisPos(GetTipY_AxisName(armAxes), aimAxisPos));
                            break;
                        case 4:
                            aimAxisPos = param.ParamY - param.Param_DropTipDistance;
                            aimAxisPosCollection1.Add(new AxisPos(GetTipY_AxisName(armAxes), aimAxisPos));
                            break;
                    }
                }
                // Each check receives the current result and hands back a result through out. A
                // false return means it has already filled in the alarm, so the method just
                // returns it.
                if (!CheckAxisPosIsInRange(aimAxisPosCollection1, result, out result))
                    return result;
                if (!CheckTipPosIsInRange(aimAxisPosCollection2, result, out result))
                    return result;

                // The mounted-tip check runs on the H axis. A call that fails and a call that
                // reports no tip both end the cycle with the same message.
                isValid = _tipsComp.CheckTipMound(GetTipHAxisName(armAxes), true, ref tipMounted);
                if (!isValid || !tipMounted)
                {
                    result.AlarmInfo = Get("不能获取设备电流状态");
                    return result;
                }
                #endregion
                // Started only after all validation passed, with the local token. The finally
                // block cancels and then waits for it on every exit path from here on.
                task = Task.Run(new System.Action(this.task_Callback), cancellationTokenSource.Token);
                #region Move to the initial position of the liquid absorption
                // Every motion below is preceded by SetCurrentMoveAxisNames with the axes about to
                // move, so the current-move axis list always matches the command that follows.
                this.SetCurrentMoveAxisNames(new string[1]
                {
        GetTipZAxisName(armAxes)
                }, true);
                // Reads the live position of the first axis in the collection tagged as a Z axis.
                // Z is raised to the parked coordinate only if it is above that coordinate by more
                // than 0.01. For example, 50.005 against 50 is within tolerance and causes no
                // move, and 40 against 50 causes no move either.
                float axisZPosInMachineRuntimeCoordinateSystem = _axesComp.Axes.First(p => p.Tag.IsZAxis).ActualLocation;
                if ((axisZPosInMachineRuntimeCoordinateSystem > param.Param_DispenseZcoordinate) && (Math.Abs(axisZPosInMachineRuntimeCoordinateSystem - param.Param_DispenseZcoordinate) > 0.01))
                {
                    this.SetCurrentMoveAxisNames(new string[1]
                    {
            GetTipZAxisName(armAxes)
                    }, true);
                    // This pre-positioning move uses a fixed speed of 100 rather than the
                    // configured Z speeds.
                    isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_DispenseZcoordinate, 100, true, 60);
                    if (!isValid)
                    {
                        result.AlarmInfo = Get("3#分液行程错误。\r\n Z轴指定坐标不在Z轴行程之内。");
                        return result;

                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // If the tip-opening axis is above 0 it is driven back to 0 before the arm travels
                // in XY. A value at or below 0 is left as it is.
                float curAxisPos_DTOpening = this._axesComp.Axes.First(p => p.Tag.IsDToepeningAxis).ActualLocation;
                if (curAxisPos_DTOpening > 0 && Math.Abs(curAxisPos_DTOpening) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { GetTipTOpeningAxisName(armAxes) }, true);
                    isValid = _axesComp.MoveAbsolute(GetTipTOpeningAxisName(armAxes), 0f, 100, true, 60);
                    if (!isValid)
                    {
                        result.AlarmInfo = Get("移动到枪头开口宽度位置失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion

                #region Move the pipette to the specified location
                this.SetCurrentMoveAxisNames(new string[] {
                    GetTipRate_X_AxisName(armAxes),
                    GetTipY_AxisName(armAxes)
                }, true);
                // Both axes are moved together in one absolute call to the target well at speed
                // 100. An interrupt check follows, as after every successful motion.
                isValid = _axesComp.Move2AxesAbsolute(GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes), param.ParamX, param.ParamY, 100, true);

                if (!isValid)
                {
                    result.AlarmInfo = Get("XY移动到指定位置失败。");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // The flag is checked after the XY move and before any Z descent, so a rejected
                // call leaves Z at its parked height.
                if (param.Param_IsInvalidPosition)
                {
                    result.AlarmInfo = Get("回退位置选项错误。");
                    return result;
                }

                this.SetCurrentMoveAxisNames(new string[1]
                {
       GetTipZAxisName(armAxes)
                }, true);
                // Lowers the tip to the lowest configured Z. The float speed is cast to int, which
                // truncates the fraction, so 12.7 becomes 12.
                isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_DispenseMaxZcoordinate, (int)param.Param_ZMoveSpeed, true, 60);
                if (!isValid)
                {
                    result.AlarmInfo = Get("回退结束点移动出错");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                #endregion
                #region Identify liquid level
                // Liquid-level detection is optional. When enabled, it runs on the H axis with the
                // configured speed, distance and detector capacity before the tip is positioned
                // relative to the liquid.
                if (param.Param_DetectionOfLiquidLevel)
                {
                    isValid = _tipsComp.DetectLiquidLevel(GetTipHAxisName(armAxes), param.Param_DetectionOfLiquidLevel, param.Param_DetectionLiquidLevelSpeed, param.Param_DetectionDistance, param.Param_WhichCapacityOfDetectionLiquidLevelDetector);
                    if (!isValid)
                    {
                        result.AlarmInfo = Get("进行液面探测失败。");
                        return result;
                    }
                }
                #endregion
                #region Move pipette to liquid level position
                // Positions the tip relative to the liquid using the three values validated as
                // positive earlier.
                isValid = _tipsComp.MoveTipsToLiquidLevel(GetTipHAxisName(armAxes), param.Param_LiquidHeight, param.Param_DistanceOfCollision, param.Param_LiquidSafeHeight);
                if (!isValid)
                {
                    result.AlarmInfo = Get("移动到液面位置失败。");
                    return result;
                }

                #endregion
                #region Preparation before sampling：
                // A pre-dispense wait. No interrupt check follows it; the next check comes after
                // the dispense.
                DelayBusiness(param.Param_BeforeAbsorbOrDelayTime);
                #endregion
                #region Dispense sample
                this.SetCurrentMoveAxisNames(new string[1] { GetTipHAxisName(armAxes) }, true);
                // Passes startSafePos, the strong-mode minimum or the summed safety height
                // computed earlier, as the amount argument. This failure is the only one that
                // fills AlarmCode and AlarmCollection, so callers get a structured alarm only for
                // it.
                isValid = _tipsComp.Dispense(ref alarmCode, GetTipHAxisName(armAxes), startSafePos, 0f, false);
                if (!isValid)
                {
                    result.AlarmCode = alarmCode;
                    result.AlarmInfo = Get("吸取后的排出过程失败。");
                    result.AlarmCollection = new List<AlarmSummarize>()
                    {
                        new AlarmSummarize() { AlarmCode = alarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>() { "Dispense failed." } }
                    };
                    return result;
                }
                // The post-dispense delay runs before the interrupt check, so an interrupt raised
                // during the delay is acted on right after it.
                DelayBusiness(param.Param_AfterDispenseDelayTime);
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                #endregion
                // absorbHeight holds the last liquid-relative height the tip was moved to.
                // Repeated MoveTipsToLiquidLevel calls for an unchanged height are skipped. It
                // starts at 0, so a configured height of exactly 0 is treated as already reached.
                float absorbHeight = 0f;
                #region   Move the pipette to the initial position of the backoff (initial position of the back feed)
                // The same enabling condition as the range check above. When it is false, the tip
                // stays at the liquid position from the main dispense until the tip-drop or
                // retreat step.
                if (param.Param_BackSeek_IsEnabled && param.Param_BackSeek_SeekStep > 0 && param.Param_BackSeek_SeekNum > 0)
                {
                    // SLAD mode runs Param_BackSeek_Step outer steps, each repeated SeekNum times,
                    // and reads per-step arrays by the outer index i. Each of those arrays needs
                    // at least Step entries. An array that is too short throws, and the catch
                    // block turns that into a failed result.
                    if (param.Param_BackSeek_IsSLAD)
                    {
                        for (int i = 0; i < param.Param_BackSeek_Step; i++)
                        {
                            for (int j = 0; j < param.Param_BackSeek_SeekNum; j++)
                            {

                                /// Move the pipette to the backoff (feed back) start xy position
                                this.SetCurrentMoveAxisNames(new string[2] { GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes) }, true);
                                // The XY offset is a percentage of half the aspiration distance.
                                // For example, a distance of 4 with IndentationValues[i] = 50
                                // gives 4 / 2 * 50 * 0.01 = 1, so X = ParamX + 1. Y uses
                                // MovementOffsets[i] in the same way. The speed is fixed at 30.
                                isValid = _axesComp.Move2AxesAbsolute(GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes),
                                    param.ParamX + param.Param_BackSeek_AspirationDistance / 2f * param.Param_BackSeek_IndentationValues[i] * 0.01f, param.ParamY + param.Param_BackSeek_AspirationDistance / 2f * param.Param_BackSeek_MovementOffsets[i] * 0.01f, 30, true);
                                if (!isValid)
                                {
                                    result.AlarmInfo = Get("XY轴移动到指定位置失败");
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                /// Move the pipette forward/backward to feed the starting position
                                if (!(param.Param_BackSeek_BeginPoints[i] == param.Param_BackSeek_EndPoints[i] && param.Param_BackSeek_SeekIntervals[i] == param.Param_BackSeek_EndIntervals[i]) || j == 0)
                                {
                                    this.SetCurrentMoveAxisNames(new string[1] { GetTipZAxisName(armAxes) }, true);
                                    // Point type 1 means an offset above HDropIntervalZcoordinate
                                    // and type 2 an offset below HAspirationIntervalZcoordinate.
                                    // Any other value aborts the cycle.
                                    if (param.Param_BackSeek_BeginPoints[i] == 1)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HDropIntervalZcoordinate + param.Param_BackSeek_SeekIntervals[i], (int)param.Param_ZMoveSpeed, true, 60);
                                    else if (param.Param_BackSeek_BeginPoints[i] == 2)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HAspirationIntervalZcoordinate - param.Param_BackSeek_SeekIntervals[i], (int)param.Param_ZMoveSpeed, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = Get("回退位置选项错误。");
                                        return result;
                                    }
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退出发点移动出错");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }

                                /// Probe the pipette head height to fire height
                                if (absorbHeight != param.Param_BackSeek_SeekHeights[i])
                                {
                                    // Collision distance and safe height are both passed as 0
                                    // here, unlike the main liquid-level moves.
                                    isValid = _tipsComp.MoveTipsToLiquidLevel(GetTipHAxisName(armAxes), param.Param_BackSeek_SeekHeights[i], 0f, 0f);
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退过程中探测失败");
                                        return result;
                                    }
                                    absorbHeight = param.Param_BackSeek_SeekHeights[i];
                                }

                                /// Hit the pipette at the height of the pipette head
                                this.SetCurrentMoveAxisNames(new string[1] { GetTipHAxisName(armAxes) }, true);
                                // Draws back by SeekStep on the H axis. The same SeekStep is
                                // passed to Dispense later in this iteration.
                                isValid = _tipsComp.Aspirate(ref alarmCode, GetTipHAxisName(armAxes), param.Param_BackSeek_SeekStep, false, false);
                                if (!isValid)
                                {
                                    result.AlarmInfo = Get("回退过程中吸取失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                /// Move the pipette to end the return position
                                if (param.Param_BackSeek_BeginPoints[i] != param.Param_BackSeek_EndPoints[i] || param.Param_BackSeek_SeekIntervals[i] != param.Param_BackSeek_EndIntervals[i])
                                {
                                    this.SetCurrentMoveAxisNames(new string[] { GetTipZAxisName(armAxes) }, true);
                                    if (param.Param_BackSeek_EndPoints[i] == 1)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HDropIntervalZcoordinate + param.Param_BackSeek_EndIntervals[i], (int)param.Param_ZMoveSpeed, true, 60);
                                    else if (param.Param_BackSeek_EndPoints[i] == 2)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HAspirationIntervalZcoordinate - param.Param_BackSeek_EndIntervals[i], (int)param.Param_ZMoveSpeed, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = Get("回退位置选项错误。");
                                        return result;
                                    }
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退结束点移动出错");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }

                                /// Move the pipette to the starting position of the backfeed
                                this.SetCurrentMoveAxisNames(new string[2] { GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes) }, true);
                                // The dispense XY uses the Dispense-prefixed arrays with the same
                                // percentage-of-half-distance formula. The pick-up and return
                                // spots within one step can therefore differ.
                                isValid = _axesComp.Move2AxesAbsolute(GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes),
                                    param.ParamX + param.Param_BackSeek_AspirationDistance / 2f * param.Param_BackSeek_DispenseIndentationValues[i] * 0.01f, param.ParamY + param.Param_BackSeek_AspirationDistance / 2f * param.Param_BackSeek_DispenseMovementOffsets[i] * 0.01f, 30, true);
                                if (!isValid)
                                {
                                    result.AlarmInfo = Get("XY轴移动到指定位置失败");
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                /// Probing the liquid level to the pipette head backfeed height
                                if (absorbHeight != param.Param_BackSeek_HAspirationIntervals[i])
                                {
                                    isValid = _tipsComp.MoveTipsToLiquidLevel(GetTipHAxisName(armAxes), param.Param_BackSeek_HAspirationIntervals[i], 0f, 0f);
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退过程中探测失败");
                                        return result;
                                    }
                                    absorbHeight = param.Param_BackSeek_HAspirationIntervals[i];
                                }

                                /// backfeed pipette and mouth height backfeed
                                this.SetCurrentMoveAxisNames(new string[1]
                                {
                    GetTipHAxisName(armAxes)
                                }, true);
                                // Dispense failures inside back-seek set only AlarmInfo. alarmCode
                                // is filled by the call but not copied into the result.
                                isValid = _tipsComp.Dispense(ref alarmCode, GetTipHAxisName(armAxes), param.Param_BackSeek_SeekStep, 0f, false);
                                if (!isValid)
                                {
                                    result.AlarmInfo = Get("回退过程中排出失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                        // Runs once after all SLAD steps and brings XY back to the well centre at
                        // speed 30, so the final liquid-level move and the tip drop start from
                        // ParamX, ParamY.
                        if (param.Param_BackSeek_IsSLAD)
                        {
                            this.SetCurrentMoveAxisNames(new string[2] { GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes) }, true);
                            isValid = _axesComp.Move2AxesAbsolute(GetTipRate_X_AxisName(armAxes), GetTipY_AxisName(armAxes), param.ParamX, param.ParamY, 30, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("XY轴移动到指定位置失败");
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else
                    {
                        // Non-SLAD mode repeats SeekNum times at the well centre using scalar
                        // parameters. Direction and SeekIntervalTime define the start Z, while
                        // SeekAfterDispenseDirection and SeekNum_AfterDispense define the end Z.
                        for (int i = 0; i < param.Param_BackSeek_SeekNum; i++)
                        {
                            {
                                // The same skip rule as in SLAD mode. When the start and end
                                // definitions match, Z is moved only on the first iteration (i ==
                                // 0) and then stays there.
                                if (!(param.Param_BackSeek_Direction == param.Param_BackSeek_SeekAfterDispenseDirection && param.Param_BackSeek_SeekIntervalTime == param.Param_BackSeek_SeekNum_AfterDispense) || i == 0)
                                {
                                    /// Pipette to return to the initial position
                                    this.SetCurrentMoveAxisNames(new string[1] { GetTipZAxisName(armAxes) }, true);
                                    // These are the same Z formulas that were range-checked before
                                    // motion, so these targets have already passed
                                    // CheckAxisPosIsInRange.
                                    if (param.Param_BackSeek_Direction == 1)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HDropIntervalZcoordinate + param.Param_BackSeek_SeekIntervalTime, (int)param.Param_ZMoveSpeed, true, 60);
                                    else if (param.Param_BackSeek_Direction == 2)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HAspirationIntervalZcoordinate - param.Param_BackSeek_SeekIntervalTime, (int)param.Param_ZMoveSpeed, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = Get("回退位置选项错误。");
                                        return result;
                                    }
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退出发点移动出错");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }

                                /// Probe the pipette head height to fire height
                                if (absorbHeight != param.Param_BackSeek_SeekHeight)
                                {
                                    isValid = _tipsComp.MoveTipsToLiquidLevel(GetTipHAxisName(armAxes), param.Param_BackSeek_SeekHeight, 0f, 0f);
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退过程中探测失败");
                                        return result;
                                    }
                                    absorbHeight = param.Param_BackSeek_SeekHeight;
                                }
                                /// Hit the pipette at the height of the pipette head
                                this.SetCurrentMoveAxisNames(new string[1] { GetTipHAxisName(armAxes) }, true);
                                // Draws back SeekStep on the H axis at the current Z.
                                isValid = _tipsComp.Aspirate(ref alarmCode, GetTipHAxisName(armAxes), param.Param_BackSeek_SeekStep, false, false);
                                if (!isValid)
                                {
                                    result.AlarmInfo = Get("回退过程中吸取失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                /// Move the pipette to end the return position
                                if (param.Param_BackSeek_Direction != param.Param_BackSeek_SeekAfterDispenseDirection || param.Param_BackSeek_SeekIntervalTime != param.Param_BackSeek_SeekNum_AfterDispense)
                                {
                                    this.SetCurrentMoveAxisNames(new string[] { GetTipZAxisName(armAxes) }, true);
                                    if (param.Param_BackSeek_SeekAfterDispenseDirection == 1)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HDropIntervalZcoordinate + param.Param_BackSeek_SeekNum_AfterDispense, (int)param.Param_ZMoveSpeed, true, 60);
                                    else if (param.Param_BackSeek_SeekAfterDispenseDirection == 2)
                                        isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_BackSeek_HAspirationIntervalZcoordinate - param.Param_BackSeek_SeekNum_AfterDispense, (int)param.Param_ZMoveSpeed, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = Get("回退位置选项错误。");
                                        return result;
                                    }
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退结束点移动出错");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }

                                /// Probing the liquid level to the pipette head backfeed height
                                if (absorbHeight != param.Param_BackSeek_HAspirationInterval)
                                {
                                    isValid = _tipsComp.MoveTipsToLiquidLevel(GetTipHAxisName(armAxes), param.Param_BackSeek_HAspirationInterval, 0f, 0f);
                                    if (!isValid)
                                    {
                                        result.AlarmInfo = Get("回退过程中探测失败");
                                        return result;
                                    }
                                    absorbHeight = param.Param_BackSeek_HAspirationInterval;
                                }

                                /// backfeed pipette and mouth height backfeed
                                this.SetCurrentMoveAxisNames(new string[1]
                                {
                            GetTipHAxisName(armAxes)
                                }, true);
                                // Returns the same SeekStep just aspirated in this iteration.
                                isValid = _tipsComp.Dispense(ref alarmCode, GetTipHAxisName(armAxes), param.Param_BackSeek_SeekStep, 0f, false);
                                if (!isValid)
                                {
                                    result.AlarmInfo = Get("回退过程中排出失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }

                    }
                    // After the back-seek passes, the tip is returned to the main liquid position
                    // with the original parameters before the tip drop or retreat.
                    isValid = _tipsComp.MoveTipsToLiquidLevel(GetTipHAxisName(armAxes), param.Param_LiquidHeight, param.Param_DistanceOfCollision, param.Param_LiquidSafeHeight);
                    if (!isValid)
                    {
                        result.AlarmInfo = Get("移动到液面位置失败。");
                        return result;
                    }
                }
                #endregion
                #region Make pipette drop
                // The tip drop first lowers Z by BackOffValue from the lowest coordinate, then
                // shakes the tip out and back by DropTipDistance along the configured axis. Each
                // shake pauses for the configured delay before returning.
                if (param.Param_DropTip_IsEnabled == true)
                {
                    this.SetCurrentMoveAxisNames(new string[1]
                    {
                  GetTipZAxisName(armAxes)
                    }, true);
                    // For example, a max Z of 80 with BackOffValue = 5 moves Z to 75 at
                    // BackOffSpeed. This target is not part of the earlier range check.
                    isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_DispenseMaxZcoordinate - param.Param_BackOffValue, (int)param.Param_BackOffSpeed, true, 60);
                    if (!isValid)
                    {
                        result.AlarmInfo = Get("移动枪头脱落出错");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    switch (param.Param_DropTip_Direction)
                    {
                        case 1:
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipRate_X_AxisName(armAxes)
                            }, true);
                            // A relative move. Its outward position ParamX + DropTipDistance was
                            // the one range-checked for direction 1, which assumes X is still at
                            // ParamX at this point.
                            isValid = _axesComp.Move1AxisRelative(GetTipRate_X_AxisName(armAxes), param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落出错");
                                return result;
                            }
                            DelayBusiness(param.Param_DropTipDelayAfterPipetteDrops);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipRate_X_AxisName(armAxes)
                            }, true);
                            // The return move reverses the outward move exactly, so X ends where
                            // it started.
                            isValid = _axesComp.Move1AxisRelative(GetTipRate_X_AxisName(armAxes), -param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落后出错");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        case 2:
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipRate_X_AxisName(armAxes)
                            }, true);
                            // Direction 2 moves X toward negative first and then back, mirroring
                            // case 1.
                            isValid = _axesComp.Move1AxisRelative(GetTipRate_X_AxisName(armAxes), -param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落出错");
                                return result;
                            }
                            DelayBusiness(param.Param_DropTipDelayAfterPipetteDrops);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipRate_X_AxisName(armAxes)
                            }, true);
                            isValid = _axesComp.Move1AxisRelative(GetTipRate_X_AxisName(armAxes), param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落后出错");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        case 3:
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipRate_X_AxisName(armAxes)
                            }, true);
                            // Direction 3 shakes the Y axis toward positive first and then back.
                            isValid = _axesComp.Move1AxisRelative(GetTipY_AxisName(armAxes), param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落有错");
                                return result;
                            }
                            DelayBusiness(param.Param_DropTipDelayAfterPipetteDrops);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipRate_X_AxisName(armAxes)
                            }, true);
                            isValid = _axesComp.Move1AxisRelative(GetTipY_AxisName(armAxes), -param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落后有错");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                        case 4:
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipY_AxisName(armAxes)
                            }, true);
                            // Direction 4 shakes Y toward negative first and then back.
                            isValid = _axesComp.Move1AxisRelative(GetTipY_AxisName(armAxes), -param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落有错");
                                return result;
                            }
                            DelayBusiness(param.Param_DropTipDelayAfterPipetteDrops);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            this.SetCurrentMoveAxisNames(new string[1]
                            {
                      GetTipY_AxisName(armAxes)
                            }, true);
                            isValid = _axesComp.Move1AxisRelative(GetTipY_AxisName(armAxes), param.Param_DropTipDistance, (int)param.Param_BackOffSpeed, true);
                            if (!isValid)
                            {
                                result.AlarmInfo = Get("移动枪头脱落后有错");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                            break;
                    }
                }
                #endregion
                #region Move the pipette back to the start position
                this.SetCurrentMoveAxisNames(new string[1]
                {
      GetTipZAxisName(armAxes)
                }, true);
                // Raises Z back to the parked coordinate at ZBackSpeed, the only motion that uses
                // that speed.
                isValid = _axesComp.MoveAbsolute(GetTipZAxisName(armAxes), param.Param_DispenseZcoordinate, (int)param.Param_ZBackSpeed, true, 60);
                if (!isValid)
                {
                    result.AlarmInfo = Get("3#分液行程错误。\r\n Z轴指定坐标不在Z轴行程之内。");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                #endregion
                // Reaching this line means every step succeeded. Success also clears AlarmCode to
                // 0.
                result.Result = isValid ? ResultType.Success : ResultType.Fail;
                if (isValid)
                    result.AlarmCode = 0;
                return result;
            }
            catch (Exception exc)
            {
                // The full exception text becomes the alarm. Result keeps the Fail value set at
                // construction.
                result.AlarmInfo = exc.ToString();
                return result;
            }
            finally
            {
                #region End thread
                // Cancelling the token only prevents the task from starting if it has not started
                // yet. The token is not passed into task_Callback, so Wait blocks until
                // task_Callback returns. Any exception Wait raises, such as from a cancelled task,
                // is swallowed so it cannot replace the method's result.
                cancellationTokenSource.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception) { }
                #endregion
                // Runs after every return and after the catch, so the traced result is the one the
                // caller receives.
                System.Diagnostics.Trace.WriteLine(String.Concat("Dispense result: ", JsonConvert.SerializeObject(result)));
            }
        }

    }
}
