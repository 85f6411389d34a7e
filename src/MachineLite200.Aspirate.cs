/*
 * Runs one aspirate cycle on a selected arm. It checks machine state and parameters and confirms a
 * tip is mounted, then raises Z to SafeZ and Z2 to zero and moves XY over the well. After that it
 * can draw a leading air gap and mix, then lowers to LiqTransZ and aspirates the liquid together
 * with any excess and return volume. It can then dispense the return volume, touch the wall, lift
 * to SafeZ and draw a trailing air bubble. A MonitorAspirate task runs beside the motion until the
 * finally block cancels it and waits for it, and CheckAndResponseInterruptSignal is consulted
 * after each motion step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;


namespace DriverLib.Engine
{
    public partial class MachineLite200 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult whose Result stays Fail unless the last step is reached. Every exit,
        /// early or late, passes through the finally block, which stops the monitor task and logs
        /// the result.
        /// </summary>
        public override HxResult Aspirate(AspirateMParam param)
        {
            SetLanguage();
            HxResult result = new HxResult();
            // The arm id is written into Information before any check, so even the earliest
            // failure result names the arm it was meant for.
            result.Information = CurrentArmInfo + param.ArmId.ToString();
            // Result starts as Fail so that each early return below needs to set only AlarmInfo.
            // Only the closing lines of the try block set Success.
            result.Result = ResultType.Fail;
            bool isOk = false;
            bool hasTip = false;
            // Receives the alarm code from each tip aspirate or dispense call by ref. It is copied
            // into the result only when the main liquid aspirate fails.
            AlarmCodeType tip_AlarmCode = default(AlarmCodeType);
            // Stays null until the monitor task is started after all checks, so returns before
            // that point give the finally block nothing to wait for.
            Task task = null;
            var cts = new CancellationTokenSource();
            // Reset to None before any checks, so a value left over from an earlier command is not
            // carried into this call's interrupt checks.
            currentInterruptCammand = InterruptCammand.None;
            // Paired with the result log in the finally block, so each call leaves both its input
            // and its outcome in the log.
            LogHelper.Info("Aspirate param: " + JsonHelper.ToJson(param));
            try
            {
                #region CheckMachineStateAndParaVal
                // The state checks run in a fixed order: connection, initialization, homing, then
                // emergency stop. Only the first one that fails sets the alarm.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = CN0048;
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = HomeCheckStatus;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = EMG_isDetectedInfo;
                    return result;
                }

                #region 通过参数传入的臂ID解析臂的轴对象
                // FindIndex is zero-based and returns -1 when the id is absent, so armId is
                // 1-based and is 0 for an unknown id. Example: with ArmIds [A, B] and ArmId B, the
                // index is 1 and armId is 2.
                var armId = ArmIds.FindIndex(q => q == param.ArmId) + 1;
                AxisSet armAxisSet = null;
                armAxisSet = _axesComp.GetAxisSet(armId);
                // A null axis set or an armId above ArmNum is rejected before any axis name is
                // read from the set.
                if (armAxisSet == null || armId > ArmNum)
                {
                    result.AlarmInfo = CN0051;
                    return result;
                }
                #endregion

                #region 选择并锁定臂
                // The arm is selected and locked before the parameter checks, so a check that
                // fails below returns after this selection has already been made.
                _axesComp.SelectArm(armId);
                _axesComp.LockArm(3);
                #endregion

                #region ParaValCheck

                #region ValidHeight
                // The code treats a larger Z as deeper: it lifts to SafeZ when Z is above it, and
                // it lifts by subtracting LiftHeightZ. The safe height therefore must not lie
                // below the transfer height.
                if (param.SafeZ > param.LiqTransZ)
                {
                    result.AlarmInfo = CN1295;
                    return result;
                }
                #endregion

                #region 吸取数据合法性检查
                // Negative volumes are rejected. Zero is allowed, and a zero volume simply skips
                // its step later.
                if (param.AspirateVol < 0
                    || param.AspAirGapVol < 0
                    || param.AspAirbubbleVol < 0
                    || param.MixVol < 0)
                {
                    result.AlarmInfo = CN1296;
                    return result;
                }

                // A leading air gap or trailing bubble cannot be combined with excess or return
                // volume. Either pair is rejected even when its volume is zero.
                if ((param.IsAspAirGap || param.IsAspAirbubble)
                    && (param.IsExcessVol || param.IsReturnVol))
                {
                    result.AlarmInfo = CN1316;
                    return result;
                }
                #endregion

                #region 速度数据合法性检查
                // Aspirate speed, acceleration and deceleration must all be strictly positive.
                // Touch-wall speed is checked only when touch-wall is on, because it is used only
                // then or in its place.
                if (param.AspSpeed <= 0
                    || param.AspAcc <= 0
                    || param.AspDec <= 0)
                {
                    result.AlarmInfo = CN1294 + ": aspirate speed";
                    return result;
                }

                if (param.MoveDownSpeed <= 0
                    || param.MoveUpSpeed <= 0
                    || (param.IsTouchWall && param.TouchWallSpeed <= 0))
                {
                    result.AlarmInfo = CN1294 + ": move speed";
                    return result;
                }
                #endregion

                #region 运动范围检查
                // Every position the XYZ axes will visit goes into axisPosList, and every plunger
                // position goes into tipPosList. Both lists are range-checked together before
                // anything moves.
                var axisPosList = new List<AxisPos>();
                var tipPosList = new List<AxisPos>();
                axisPosList.Add(new AxisPos(armAxisSet.X_AxisName, param.PosX));
                axisPosList.Add(new AxisPos(armAxisSet.Y_AxisName, param.PosY));
                axisPosList.Add(new AxisPos(armAxisSet.Z_AxisName, param.SafeZ));
                axisPosList.Add(new AxisPos(armAxisSet.Z_AxisName, param.LiqTransZ));
                // MixVol is range-checked on the tip axis even when mixing is off.
                tipPosList.Add(new AxisPos(armAxisSet.Tip_AxisName, param.MixVol));
                // The mix heights are checked only under the same condition that later runs the
                // mix. Reference type 1 means an offset deeper than LiqSurfaceZ, and type 2 means
                // an offset above TubeBottomZ. Any other type adds no height to the list.
                if (param.IsMix && param.MixVol > 0 && param.MixCycles > 0)
                {
                    if (param.MixAspRefType == 1)
                        axisPosList.Add(new AxisPos(armAxisSet.Z_AxisName, param.LiqSurfaceZ + param.MixAspOffset));
                    else if (param.MixAspRefType == 2)
                        axisPosList.Add(new AxisPos(armAxisSet.Z_AxisName, param.TubeBottomZ - param.MixAspOffset));

                    if (param.MixDispRefType == 1)
                        axisPosList.Add(new AxisPos(armAxisSet.Z_AxisName, param.LiqSurfaceZ + param.MixDispOffset));
                    else if (param.MixDispRefType == 2)
                        axisPosList.Add(new AxisPos(armAxisSet.Z_AxisName, param.TubeBottomZ - param.MixDispOffset));
                }

                // The total is the largest plunger volume the tip will hold. Example: AspirateVol
                // 100 with ExcessVol 5 and ReturnVol 8 both on gives 113. AspirateVol 100 with a
                // 10 air gap and a 5 bubble gives 115.
                var totalVol = param.AspirateVol;
                if (param.IsAspAirGap)
                    totalVol += param.AspAirGapVol;
                if (param.IsAspAirbubble)
                    totalVol += param.AspAirbubbleVol;
                if (param.IsExcessVol)
                    totalVol += param.ExcessVol;
                if (param.IsReturnVol)
                    totalVol += param.ReturnVol;
                tipPosList.Add(new AxisPos(armAxisSet.Tip_AxisName, totalVol));

                // A TipMaxVol of 0 turns this check off. Example: a total of 113 against a maximum
                // of 100 fails with the text "113, max: 100".
                if (param.TipMaxVol != 0 && totalVol > param.TipMaxVol)
                {
                    result.AlarmInfo = TipVolumeOverRangeFail + string.Format("{0}, max: {1}", totalVol, param.TipMaxVol);
                    return result;
                }

                // The directions are 1 for +X, 2 for -X, 3 for +Y and 4 for -Y, and the touch-wall
                // switch further down uses the same mapping. Any other direction adds no position
                // here and makes no wall move later.
                if (param.IsTouchWall)
                {
                    float touchPos = 0f;
                    switch (param.TouchWallDir)
                    {
                        case 1:
                            touchPos = param.PosX + param.TouchWallDist;
                            axisPosList.Add(new AxisPos(armAxisSet.X_AxisName, touchPos));
                            break;
                        case 2:
                            touchPos = param.PosX - param.TouchWallDist;
                            axisPosList.Add(new AxisPos(armAxisSet.X_AxisName, touchPos));
                            break;
                        case 3:
                            touchPos = param.PosY + param.TouchWallDist;
                            axisPosList.Add(new AxisPos(armAxisSet.Y_AxisName, touchPos));
                            break;
                        case 4:
                            touchPos = param.PosY - param.TouchWallDist;
                            axisPosList.Add(new AxisPos(armAxisSet.Y_AxisName, touchPos));
                            break;
                    }
                }

                // During mixing the plunger already holds the leading air gap, so the peak reached
                // while mixing is the air gap plus MixVol when the air gap is on.
                tipPosList.Add(new AxisPos(armAxisSet.Tip_AxisName, param.IsAspAirGap ? param.AspAirGapVol + param.MixVol : param.MixVol));

                // The helpers hand back the result through out and may replace it. A false return
                // sends that returned result straight to the caller.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result)) return result;
                if (!CheckTipPosIsInRange(tipPosList, result, out result)) return result;
                #endregion

                #endregion

                #region Tip检查
                // The tip check must both succeed and report a tip. Either a failed query or an
                // absent tip gives NoTipInfo.
                isOk = _tipsComp.CheckTipMound(armAxisSet.Tip_AxisName, true, ref hasTip);
                if (!isOk || !hasTip)
                {
                    result.AlarmInfo = NoTipInfo;
                    return result;
                }
                #endregion

                #endregion

                // The monitor starts only after every check has passed and runs on the same token
                // that the finally block cancels. If that token is cancelled before the task
                // begins, the task does not run.
                task = Task.Factory.StartNew(() => MonitorAspirate(param, cts.Token), cts.Token);

                #region 吸取准备操作

                // Each motion from here on is preceded by SetCurrentMoveAxisNames with the axes
                // about to move.
                SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);

                #region 吸取位置
                var zAxis = _axesComp.Axes.First(q => q.Name == armAxisSet.Z_AxisName);
                var zAbsPos = zAxis.AbsPos;
                // Z is lifted only when it sits deeper than SafeZ by more than 0.01. Example: Z
                // 50.005 with SafeZ 50 makes no move, while Z 60 moves up to 50.
                if (zAbsPos > param.SafeZ && Math.Abs(zAbsPos - param.SafeZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.SafeZ, 100, true, 60);
                    if (!isOk)
                    {
                        result.AlarmInfo = CN1080;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                var z2Axis = _axesComp.Axes.First(q => q.Name == armAxisSet.Z2_AxisName);
                var z2AbsPos = z2Axis.AbsPos;
                // Z2 is driven to 0 only when it is above 0.01. Zero or negative positions are
                // left as they are.
                if (z2AbsPos > 0 && Math.Abs(z2AbsPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Z2_AxisName }, true);
                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z2_AxisName, 0f, 100, true, 60);
                    if (!isOk)
                    {
                        result.AlarmInfo = CN1064;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName, armAxisSet.Y_AxisName }, true);
                // The XY move comes after both Z axes are raised, so the arm travels to PosX/PosY
                // at safe height.
                isOk = _axesComp.SetMoveAxesAbsPos(armAxisSet.X_AxisName, armAxisSet.Y_AxisName, param.PosX, param.PosY, 100, true);
                if (!isOk)
                {
                    result.AlarmInfo = CN1063;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region 液面探测参数
                // Liquid detection parameters are loaded before any descent. The main aspirate
                // later turns detection on with IsLiqDetect.
                if (param.IsLiqDetect)
                {
                    isOk = _tipsComp.SetLiqDetectParam(armAxisSet.Tip_AxisName, param.LiqDetectSpeed, param.LiqDetectThreshold, param.LiqDetectDepth, param.LiqDetectSensitivity, param.LiqDetectFollowSpeed, param.LiqDetectTimeout);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipMoveToLiqOutPositionFail;
                        return result;
                    }
                }
                #endregion

                #region 吸取速度
                SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                // The aspirate speed and ramps are set before the leading air gap. Mixing
                // overwrites them, and they are restored once mixing ends.
                isOk = _tipsComp.SetTipSpeed(armAxisSet.Tip_AxisName, param.AspSpeed, param.AspAcc, param.AspDec);
                if (!isOk)
                {
                    result.AlarmInfo = TipSetSpeedFail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region 吸前空气
                // The leading air gap is drawn while still above the well at safe height, with the
                // air flag true. A gap volume of zero skips this step and its delay.
                if (param.IsAspAirGap && param.AspAirGapVol > 0)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                    isOk = _tipsComp.Aspirate(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.AspAirGapVol, true, false);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipAspirateAirFail;
                        return result;
                    }

                    Thread.Sleep(param.AspAirGapDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion
                #endregion

                // With IsAspirateAir set, the call ends here with TipAspirateQuiverFail, after any
                // leading air gap has already been drawn.
                if (param.IsAspirateAir)
                {
                    result.AlarmInfo = TipAspirateQuiverFail;
                    return result;
                }

                #region 混匀
                // Holds the last mix speed sent to the tip, so SetTipSpeed is called only when the
                // next phase needs a different speed. Its start value of 0 forces the first set
                // unless that speed is also 0.
                var tipSpeed = 0.0f;
                if (param.IsMix && param.MixVol > 0 && param.MixCycles > 0)
                {
                    // Multi-mix runs MixCycles for each of MltMixCount positions j. Every MltMix
                    // array must have at least MltMixCount entries.
                    if (param.IsMltMix)
                    {
                        for (int j = 0; j < param.MltMixCount; j++)
                        {
                            for (int i = 0; i < param.MixCycles; i++)
                            {
                                #region 移动到吸取位置
                                SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName, armAxisSet.Y_AxisName }, true);
                                // The XY offset is MixSpan/2 times a direction value scaled by
                                // 0.01, so the direction is a percentage of half the span.
                                // Example: MixSpan 4 with a direction of 50 gives 4/2*50*0.01 =
                                // 1.0.
                                isOk = _axesComp.SetMoveAxesAbsPos(armAxisSet.X_AxisName
                                    , armAxisSet.Y_AxisName
                                    , param.PosX + param.MixSpan / 2f * param.MltMixAspDirXs[j] * 0.01f
                                    , param.PosY + param.MixSpan / 2f * param.MltMixAspDirYs[j] * 0.01f
                                    , 30
                                    , true);

                                if (!isOk)
                                {
                                    result.AlarmInfo = MixMoveXYFail;
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                // On cycles after the first, the Z move to the aspirate height is
                                // skipped when the aspirate and dispense heights match, because Z
                                // never left that height.
                                if (!(param.MltMixAspRefTypes[j] == param.MltMixDispRefTypes[j]
                                    && param.MltMixAspOffsets[j] == param.MltMixDispOffsets[j])
                                    || i == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                                    // A reference type other than 1 or 2 ends the call with
                                    // TipAspirateQuiverFail before any Z move.
                                    if (param.MltMixAspRefTypes[j] == 1)
                                        isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqSurfaceZ + param.MltMixAspOffsets[j], 100, true, 60);
                                    else if (param.MltMixAspRefTypes[j] == 2)
                                        isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.TubeBottomZ - param.MltMixAspOffsets[j], 100, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = TipAspirateQuiverFail;
                                        return result;
                                    }

                                    if (!isOk)
                                    {
                                        result.AlarmInfo = TipMoveFail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                #endregion

                                #region 混匀吸取
                                if (!(tipSpeed == param.MltMixAspSpeeds[j]))
                                {
                                    // Mix speeds are set with zero acceleration and deceleration.
                                    // The full aspirate ramps come back only when speed is
                                    // restored after mixing.
                                    isOk = _tipsComp.SetTipSpeed(armAxisSet.Tip_AxisName, param.MltMixAspSpeeds[j], 0f, 0f);
                                    if (!isOk)
                                    {
                                        result.AlarmInfo = CN1308;
                                        return result;
                                    }
                                    tipSpeed = param.MltMixAspSpeeds[j];
                                }

                                SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                                isOk = _tipsComp.Aspirate(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.MixVol, false, false);
                                if (!isOk)
                                {
                                    result.AlarmInfo = TipAspirateLiqFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                #endregion

                                #region 移动到打出位置
                                // The Z move is needed only when the dispense height differs from
                                // the aspirate height. Otherwise Z stays where the aspirate left
                                // it.
                                if (param.MltMixAspRefTypes[j] != param.MltMixDispRefTypes[j]
                                    || !(param.MltMixAspOffsets[j] == param.MltMixDispOffsets[j]))
                                {
                                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                                    if (param.MltMixDispRefTypes[j] == 1)
                                        isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqSurfaceZ + param.MltMixDispOffsets[j], 100, true, 60);
                                    else if (param.MltMixDispRefTypes[j] == 2)
                                        isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.TubeBottomZ - param.MltMixDispOffsets[j], 100, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = TipAspirateQuiverFail;
                                        return result;
                                    }

                                    if (!isOk)
                                    {
                                        result.AlarmInfo = MixMoveDispensePosFail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }

                                SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName, armAxisSet.Y_AxisName }, true);
                                // The XY move to the dispense offset runs every cycle, even when
                                // it equals the aspirate offset.
                                isOk = _axesComp.SetMoveAxesAbsPos(armAxisSet.X_AxisName
                                    , armAxisSet.Y_AxisName
                                    , param.PosX + param.MixSpan / 2f * param.MltMixDispDirXs[j] * 0.01f
                                    , param.PosY + param.MixSpan / 2f * param.MltMixDispDirYs[j] * 0.01f
                                    , 30
                                    , true);

                                if (!isOk)
                                {
                                    result.AlarmInfo = MixMoveXYFail;
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                #endregion

                                #region 混匀打出
                                if (!(tipSpeed == param.MltMixDispSpeeds[j]))
                                {
                                    isOk = _tipsComp.SetTipSpeed(armAxisSet.Tip_AxisName, param.MltMixDispSpeeds[j], 0f, 0f);
                                    if (!isOk)
                                    {
                                        result.AlarmInfo = CN1308;
                                        return result;
                                    }
                                    tipSpeed = param.MltMixDispSpeeds[j];
                                }

                                SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                                // The same MixVol that was just drawn is dispensed, so each cycle
                                // leaves the tip's volume unchanged.
                                isOk = _tipsComp.Dispense(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.MixVol, 0f, false);
                                if (!isOk)
                                {
                                    result.AlarmInfo = TipDispenseLiqFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                #endregion
                            }
                        }

                        // After all positions, XY goes back to the well centre so that the descent
                        // to LiqTransZ happens at PosX/PosY.
                        if (param.IsMltMix)
                        {
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName, armAxisSet.Y_AxisName }, true);
                            isOk = _axesComp.SetMoveAxesAbsPos(armAxisSet.X_AxisName, armAxisSet.Y_AxisName
                                , param.PosX, param.PosY, 30, true);

                            if (!isOk)
                            {
                                result.AlarmInfo = MixMoveXYFail;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // Single-position mixing moves Z at MoveDownSpeed, while multi-mix moves Z
                        // at a fixed value of 100.
                        for (int i = 0; i < param.MixCycles; i++)
                        {
                            #region 移动到吸取位置
                            // The first cycle always moves Z to the aspirate height. Later cycles
                            // move Z only when the aspirate and dispense heights differ.
                            if (!(param.MixAspRefType == param.MixDispRefType && param.MixAspOffset == param.MixDispOffset) || i == 0)
                            {
                                SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                                // For a reference type other than 1 or 2, no Z move is made and
                                // isOk keeps the value from the previous step.
                                if (param.MixAspRefType == 1)
                                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqSurfaceZ + param.MixAspOffset, (int)param.MoveDownSpeed, true, 60);
                                else if (param.MixAspRefType == 2)
                                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.TubeBottomZ - param.MixAspOffset, (int)param.MoveDownSpeed, true, 60);
                                if (!isOk)
                                {
                                    result.AlarmInfo = TipMoveFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            if (!(tipSpeed == param.MixAspSpeed))
                            {
                                isOk = _tipsComp.SetTipSpeed(armAxisSet.Tip_AxisName, param.MixAspSpeed, 0f, 0f);
                                if (!isOk)
                                {
                                    result.AlarmInfo = CN1308;
                                    return result;
                                }
                                tipSpeed = param.MixAspSpeed;
                            }
                            #endregion

                            #region 混匀吸取
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                            isOk = _tipsComp.Aspirate(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.MixVol, false, false);
                            if (!isOk)
                            {
                                result.AlarmInfo = TipAspirateLiqFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            #endregion

                            #region 移动到打出位置
                            if (param.MixAspRefType != param.MixDispRefType
                                || !(param.MixAspOffset == param.MixDispOffset))
                            {
                                SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                                if (param.MixDispRefType == 1)
                                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqSurfaceZ + param.MixDispOffset, (int)param.MoveDownSpeed, true, 60);
                                else if (param.MixDispRefType == 2)
                                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.TubeBottomZ - param.MixDispOffset, (int)param.MoveDownSpeed, true, 60);
                                if (!isOk)
                                {
                                    result.AlarmInfo = MixMoveDispensePosFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            if (!(tipSpeed == param.MixDispSpeed))
                            {
                                isOk = _tipsComp.SetTipSpeed(armAxisSet.Tip_AxisName, param.MixDispSpeed, 0f, 0f);
                                if (!isOk)
                                {
                                    result.AlarmInfo = CN1308;
                                    return result;
                                }
                                tipSpeed = param.MixDispSpeed;
                            }
                            #endregion

                            #region 混匀打出
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                            isOk = _tipsComp.Dispense(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.MixVol, 0f, false);
                            if (!isOk)
                            {
                                result.AlarmInfo = TipDispenseLiqFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            #endregion
                        }
                    }

                    #region 恢复吸取速度
                    // Restores the aspirate speed and ramps that mixing replaced, so the main
                    // aspirate runs at AspSpeed. Without mixing the speed was never changed, so
                    // this step sits inside the mix block.
                    isOk = _tipsComp.SetTipSpeed(armAxisSet.Tip_AxisName, param.AspSpeed, param.AspAcc, param.AspDec);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipSetSpeedFail;
                        return result;
                    }
                    #endregion
                }
                #endregion

                #region Z轴下降到移液位
                // MoveDownDelay comes before the descent. LiqDelay comes after it and again after
                // the aspirate.
                Thread.Sleep(param.MoveDownDelay);
                SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqTransZ, (int)param.MoveDownSpeed, true, 60);
                if (!isOk)
                {
                    result.AlarmInfo = TipMoveFail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                Thread.Sleep(param.LiqDelay);
                #endregion

                #region 吸取液体
                // The excess and return volumes are drawn in the same stroke as the main volume,
                // while the air gap and bubble are drawn in their own steps. Example: 100 + 5 + 8
                // = 113. A sum of 0 skips the aspirate.
                var aspVol = 0f;
                if (param.IsExcessVol)
                    aspVol += param.ExcessVol;
                if (param.IsReturnVol)
                    aspVol += param.ReturnVol;
                aspVol += param.AspirateVol;
                if (!(aspVol == 0f))
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                    isOk = _tipsComp.Aspirate(ref tip_AlarmCode, armAxisSet.Tip_AxisName, aspVol, false, param.IsLiqDetect);
                    if (!isOk)
                    {
                        // Only this failure copies the tip's alarm code into the result and adds
                        // an AlarmCollection entry.
                        result.AlarmCode = tip_AlarmCode;
                        result.AlarmInfo = AspirateLiqFail;
                        result.AlarmCollection = new List<AlarmSummarize>()
                        {
                            new AlarmSummarize()
                            {
                                AlarmCode = tip_AlarmCode,
                                AlarmInfo = result.AlarmInfo,
                                Details = new List<string>() { "Aspirate liquid failed" }
                            }
                        };
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                Thread.Sleep(param.LiqDelay);
                #endregion

                #region 回打多吸的液体
                // Before the return volume is dispensed the tip is lifted by LiftHeightZ, at the
                // touch-wall speed when touch-wall is on and at MoveUpSpeed otherwise, since the
                // checks above require touch-wall speed to be positive only when touch-wall is on.
                if (param.IsReturnVol && !(param.ReturnVol == 0f))
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqTransZ - param.LiftHeightZ, param.IsTouchWall ? (int)param.TouchWallSpeed : (int)param.MoveUpSpeed, true, 60);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipMoveUpFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                    // Only ReturnVol is dispensed back, so any ExcessVol stays in the tip.
                    isOk = _tipsComp.Dispense(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.ReturnVol, 0f, false);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipDispenseBackFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                #region 贴壁
                // Touch-wall first lifts to LiqTransZ - LiftHeightZ, the same height the return
                // step uses. When the return step has already run, this lift therefore makes no
                // distance.
                if (param.IsTouchWall)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                    isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.LiqTransZ - param.LiftHeightZ, (int)param.TouchWallSpeed, true, 60);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipMoveUpFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Each case moves by TouchWallDist toward the wall, waits TouchWallDelay, then
                    // moves back by the same amount, so XY ends at PosX/PosY. Any other direction
                    // makes no move.
                    switch (param.TouchWallDir)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.X_AxisName, param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallXFail;
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.X_AxisName, -param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallXBackFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.X_AxisName, -param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallXFail;
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.X_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.X_AxisName, param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallXBackFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.Y_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.Y_AxisName, param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallYFail;
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.Y_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.Y_AxisName, -param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallYBackFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { armAxisSet.Y_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.Y_AxisName, -param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallYFail;
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { armAxisSet.Y_AxisName }, true);
                            isOk = _axesComp.DetSingleAxisRelPos(armAxisSet.Y_AxisName, param.TouchWallDist, (int)param.TouchWallSpeed, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = TouchWallYBackFail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }
                #endregion

                #region Z轴回到安全高度
                // Z rises at MoveUpSpeed back to SafeZ, the height checked at the start against
                // LiqTransZ.
                SetCurrentMoveAxisNames(new string[] { armAxisSet.Z_AxisName }, true);
                isOk = _axesComp.DetSingleAxisTargetPos(armAxisSet.Z_AxisName, param.SafeZ, (int)param.MoveUpSpeed, true, 60);
                if (!isOk)
                {
                    result.AlarmInfo = CN1080;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region 吸后空气
                // The trailing bubble is drawn at safe height, after the tip has left the liquid,
                // with the air flag true. A volume of zero skips this step and its delay.
                if (param.IsAspAirbubble && param.AspAirbubbleVol > 0)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.Tip_AxisName }, true);
                    isOk = _tipsComp.Aspirate(ref tip_AlarmCode, armAxisSet.Tip_AxisName, param.AspAirbubbleVol, true, false);
                    if (!isOk)
                    {
                        result.AlarmInfo = TipAspirateTailAirFail;
                        return result;
                    }

                    Thread.Sleep(param.AspAirbubbleDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                // Reaching this point means each checked step returned true. AlarmCode is cleared
                // to Undefined only on success.
                result.Result = isOk ? ResultType.Success : ResultType.Fail;
                if (isOk) result.AlarmCode = AlarmCodeType.Undefined;
                return result;
            }
            catch (Exception e)
            {
                // An exception stores its full text in AlarmInfo and leaves Result unchanged.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // The monitor is cancelled and then waited for, so it does not outlive the call.
                // Wait throws when the task was cancelled or faulted, and that exception is
                // discarded.
                cts.Cancel();
                try
                {
                    if (task != null) task.Wait();
                }
                catch (Exception)
                {
                }
                // Logged on every exit path, including the early returns and the exception path.
                LogHelper.Info("Aspirate result: " + JsonHelper.ToJson(result));
            }
        }
    }
}
