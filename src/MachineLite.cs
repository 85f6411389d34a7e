/*
 * Runs one aspiration cycle for a single arm. It first checks machine state and the parameters,
 * checks every planned axis target against the axis limits, and confirms that a tip is present. It
 * then drives a fixed chain of Z, X and Y moves and pump aspirate and dispense calls. Each
 * hardware call returns a bool, and a false value ends the run with a localized AlarmInfo in the
 * shared HxResult. After most steps CheckAndResponseInterruptSignal may replace that result and
 * stop the run. A beep/light task starts after the tip check and is cancelled in finally, which
 * also logs the outcome.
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
    public partial class MachineLite : MachineBase
    {
        /// <summary>
        /// 打液
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Aspirate(AspirateMParam param)
        {
            // Called before anything else, so every GetLanguageInfo lookup that builds an alarm
            // text below runs after the language has been set.
            SetLanguage();
            // The result starts as Fail. Every early return keeps Fail and sets only AlarmInfo,
            // and the one place that sets Success is the end of the try block.
            HxResult result = new HxResult() { Result = ResultType.Fail };

            // Filled through ref by CheckTipMound. The run goes on only if both that call and this
            // flag report true.
            bool enableTips = false;
            // Passed by ref to every pump Aspirate and Dispense call in the sequence, so all of
            // those calls share this one variable.
            AlarmCodeType alarmCode = default(AlarmCodeType);
            // Stays null until the tip check passes. The finally block cancels it only when it is
            // non-null, so returns before that point have no task to stop.
            Task beepLightTask = null;
            // Its token is handed to the beep/light task, and the same source is passed to
            // EnableBeeplight and CancelCts in finally.
            CancellationTokenSource cts = new CancellationTokenSource();
            // This static field on MachineBase is set to None before any step runs. The interrupt
            // checks later in this run therefore react only to commands issued after this point,
            // and not to one left over from an earlier call.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            try
            {
                // The state guards run in a fixed order: connection, initialization, homing, then
                // emergency stop. Only the first one that fails is reported.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = "NoInitialize".GetLanguageInfo();
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = "NoHoming".GetLanguageInfo();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = "EMGStop".GetLanguageInfo();
                    return result;
                }
                // FindIndex returns -1 for an unknown arm id, so armIndex is 1-based and becomes 0
                // in that case. Entry 0 is empty, and that is rejected below only through
                // the null or ArmNum check.
                int armIndex = ArmIds.FindIndex(x => x == param.ArmId) + 1;
                // axisSet holds the names of this arm's X, Y and Z axes. Every move, pump call and
                // range check below refers to axes through these names.
                var axisSet = _axesComp.AxesCollections[armIndex];
                // An index is accepted only if its entry exists and it does not exceed ArmNum. For
                // example, with ArmIds [a, b] and ArmId b the index is 2, which passes when ArmNum
                // is at least 2.
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = "AxisSetNotExists".GetLanguageInfo();
                    return result;
                }
                // StartZ may equal EndZ but may not be larger. StartZ 5 with EndZ 20 passes, while
                // StartZ 25 with EndZ 20 is rejected.
                if (param.StartZ > param.EndZ)
                {
                    result.AlarmInfo = "让液位高度不能小于吸液液位高度";//"让液位高度不能小于吸液液位高度"
                    return result;
                }
                // All four waste offsets must be non-negative, whether or not their enable flags
                // are set. ZBefSuckQuit is not part of this check.
                if (param.XBefSuckWaste < 0 || param.YBefSuckWaste < 0 || param.ZBefSuckWaste < 0 || param.ZAfterSuckWaste < 0)
                {
                    result.AlarmInfo = "SuckWasteNeg".GetLanguageInfo();
                    return result;
                }
                // The enable flags form two groups: X-before or Z-before, and Y-before or Z-quit.
                // Turning on any flag from each group rejects the call; for example,
                // EnableXBefSuckWaste together with EnableZBefSuckQuit fails here.
                if ((param.EnableXBefSuckWaste || param.EnableZBefSuckWaste) && (param.EnableYBefSuckWaste || param.EnableZBefSuckQuit))
                {
                    result.AlarmInfo = "NotEmptySuckWasteAxis[X or Z]And[Y or Z]".GetLanguageInfo();
                    return result;
                }
                // LINQ First throws when no axis has this name, and the catch block reports that
                // exception as text. firstAxis is this arm's Z axis, and its speed is reused by
                // many moves below.
                var firstAxis = _axesComp.Axes.First(x => x.Name == axisSet.Z);
                var curZ = firstAxis.GetPosition();
                // Only a position below -10 is rejected. A reading of -5 passes, and -10.5 fails.
                if (curZ < -10)
                {
                    result.AlarmInfo = "吸液前Z轴当前规划位置为负值(Z<-10)!";//吸液前Z轴当前规划位置为负值(Z<-10)!
                    return result;
                }

                // At least one of the two volumes must be positive. For example, SuckVolume 0 with
                // SuckZDownVolume 3 passes.
                if (param.SuckVolume <= 0 && param.SuckZDownVolume <= 0)
                {
                    result.AlarmInfo = "SuckVolume".GetLanguageInfo() + " ".GetLanguageInfo() + "LessThanOr=0".GetLanguageInfo();
                    return result;
                }
                // Both air volumes at zero or below is rejected. One positive air volume is enough
                // to continue.
                if (param.PreAirSuckVolume <= 0 && param.PostAirSuckVolume <= 0)
                {
                    result.AlarmInfo = "Pre".GetLanguageInfo() + "AirSuckVolume".GetLanguageInfo() + "And".GetLanguageInfo() + "Paste".GetLanguageInfo() + "AirSuckVolume".GetLanguageInfo() + "至少一个大于0".GetLanguageInfo();
                    return result;
                }
                // The level-down and LeuveOutFactor options cannot be combined with either axis
                // switch. Because of this, the Z axis-switch block further down runs only when
                // both of those offsets are off.
                if ((param.EnableLiquidLevelDown || param.EnableLeuveOutFactor) && (param.EnableYAxisSwitch || param.EnableZAxisSwitch))
                {
                    result.AlarmInfo = "LiquidLevelTrDownOrLeuveOutFactor".GetLanguageInfo();
                    return result;
                }

                //查询站位信息
                var preWasteOffset = 0f;
                // Adds up only the enabled offsets. For example, enabled X-before 2 and Z-quit 3
                // with the others off gives 5.
                if (param.EnableXBefSuckWaste) preWasteOffset += param.XBefSuckWaste;
                if (param.EnableZBefSuckWaste) preWasteOffset += param.ZBefSuckWaste;
                if (param.EnableYBefSuckWaste) preWasteOffset += param.YBefSuckWaste;
                if (param.EnableZBefSuckQuit) preWasteOffset += param.ZBefSuckQuit;

                // Every target the run may move to is gathered here before any motion starts, so a
                // single out-of-range value rejects the whole run up front. The Z axis appears
                // many times, and each entry is checked separately.
                List<AxisPos> axisPosList = new List<AxisPos>();
                //插入枪头站位信息
                axisPosList.Add(new AxisPos(axisSet.X, param.XAxis));
                axisPosList.Add(new AxisPos(axisSet.Y, param.YAxis));
                axisPosList.Add(new AxisPos(axisSet.Z, param.ZAxis));
                // StartZ and EndZ are both Z targets. The sequence below moves between them, so
                // both must be inside the limits.
                axisPosList.Add(new AxisPos(axisSet.Z, param.StartZ));
                axisPosList.Add(new AxisPos(axisSet.Z, param.EndZ));


                // This uses the same condition as the trace loop further down, so trace heights
                // are range-checked exactly when that loop will run.
                if (param.EnableTraceBack && param.EndZ > 0 && param.TraceCount > 0)
                {
                    // Direction 1 adds the distance to StartZ and direction 2 subtracts it from
                    // EndZ. For example, StartZ 5 or EndZ 20 with distance 2 gives 7 or 18. Any
                    // other direction value adds no entry.
                    if (param.TraceBackDir == 1) axisPosList.Add(new AxisPos(axisSet.Z, param.StartZ + param.TraceDistance));
                    else if (param.TraceBackDir == 2) axisPosList.Add(new AxisPos(axisSet.Z, param.EndZ - param.TraceDistance));

                    if (param.LiquidfaceTraceBackDir == 1) axisPosList.Add(new AxisPos(axisSet.Z, param.StartZ + param.LiquidfaceTraceDis));
                    else if (param.LiquidfaceTraceBackDir == 2) axisPosList.Add(new AxisPos(axisSet.Z, param.EndZ - param.LiquidfaceTraceDis));
                }

                // The height is EndZ plus the enabled offsets. For example, EndZ 20 with
                // LiquidLevelDown 2 and LeuveOutFactor 1 gives 23. The trace loop also takes a
                // camera snap at this height.
                var loweredLevelZ = param.EndZ;//其他下降液位
                //备液
                if (param.EnableLiquidLevelDown) loweredLevelZ += param.LiquidLevelDown;
                if (param.EnableLeuveOutFactor) loweredLevelZ += param.LeuveOutFactor;
                axisPosList.Add(new AxisPos(axisSet.Z, loweredLevelZ));

                // Only one sideways target is added, on X for types 1 and 2 and on Y for types 3
                // and 4. Any other ZupType adds nothing.
                if (param.ZupAfterSuckWaste)
                {
                    var zupTargetPos = 0f;
                    switch (param.ZupType)
                    {
                        case 1: //X+
                            // For example, XAxis 100 with ZupDistance 3 gives 103. The other cases
                            // mirror this, subtracting for the minus directions or using YAxis.
                            zupTargetPos = param.XAxis + param.ZupDistance;
                            axisPosList.Add(new AxisPos(axisSet.X, zupTargetPos));
                            break;
                        case 2: //X-
                            zupTargetPos = param.XAxis - param.ZupDistance;
                            axisPosList.Add(new AxisPos(axisSet.X, zupTargetPos));
                            break;
                        case 3: //Y+
                            zupTargetPos = param.YAxis + param.ZupDistance;
                            axisPosList.Add(new AxisPos(axisSet.Y, zupTargetPos));
                            break;
                        case 4: //Y-
                            zupTargetPos = param.YAxis - param.ZupDistance;
                            axisPosList.Add(new AxisPos(axisSet.Y, zupTargetPos));
                            break;
                    }
                }


                //退枪头
                axisPosList.Add(new AxisPos(axisSet.Z, param.EnableZBefSuckQuit ? param.ZBefSuckQuit + param.ZAfterSuckWaste : param.ZAfterSuckWaste));

                //检查站位
                if (!CheckAxisPosIsInRange(axisPosList, result, out result)) return result;

                //检查枪头
                var checkTipRet = _tipsComp.CheckTipMound(axisSet.Z, true, ref enableTips);
                // The run fails here if either the call or enableTips reports false. From here on
                // checkTipRet is reused as the success flag of each hardware step.
                if (!checkTipRet || !enableTips)
                {
                    result.AlarmInfo = "NoTargetTips".GetLanguageInfo();//没检测到待用枪头,请检查原材料有没有准备齐套
                    return result;
                }

                //开蜂鸣报警
                beepLightTask = Task.Run(ActionBeepLightAction, cts.Token);

                // Each motion is preceded by SetCurrentMoveAxisNames, which names the axes about
                // to move. After most steps CheckAndResponseInterruptSignal takes the result and
                // hands back a possibly replaced one, and a false return ends the run with it.
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                //回零
                var curX = _axesComp.Axes.First(o => o.Name == axisSet.Z).GetPosition();
                // The value read is the Z axis position. Z is lowered to EndZ only when it sits
                // above EndZ by more than 0.01. For example, 25 against 20 moves, while 20.005
                // against 20 does not.
                if (curX > param.EndZ && Math.Abs(curX - param.EndZ) > 0.01)//只有在下降液位大于0时候回零,其他情况下直接移动到X位置
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    // The outcome replaces the tip-check flag in checkTipRet, and a failed move
                    // returns a generic failure text.
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ, 100, true, 60);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "Failed".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // X and Y are moved together only after the Z step above has finished.
                SetCurrentMoveAxisNames(new string[] { axisSet.X, axisSet.Y }, true);
                //移动到XY
                checkTipRet = _axesComp.MoveAxisTogether(axisSet.X, axisSet.Y, param.XAxis, param.YAxis, 100, true);
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动到XY失败".GetLanguageInfo();//移动到XY失败
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //移动前预打air
                checkTipRet = _tipsComp.Aspirate(ref alarmCode, firstAxis.Name, param.PostAirSuckVolume, false, true);
                // firstAxis.Name is the same axis as axisSet.Z. This pump call draws
                // PostAirSuckVolume before the arm moves down into the liquid area.
                if (!checkTipRet)
                {
                    result.AlarmInfo = "后吸气失败".GetLanguageInfo();//后吸气失败
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // When S605 is set the run ends here. In every later expression that tests
                // param.S605 the flag is therefore false, so the Z target chosen for XBefSuckWaste
                // 1 or 2 is EndZ.
                if (param.S605)
                {
                    result.AlarmInfo = "SuckWasteInvalid".GetLanguageInfo();
                    return result;
                }

                // XBefSuckWaste picks the Z move: values 1 and 2 each move Z, and any other value
                // makes no move. With no move, checkTipRet keeps the true value from the earlier
                // air aspiration.
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                //移动到吸液区
                if (param.XBefSuckWaste == 1)
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EnableXBefSuckWaste && param.S605 && param.XBefSuckWaste > 0 && param.Dir > 0 ? (param.StartZ + param.Bais) : param.EndZ, (int)firstAxis.GetSpeed());
                else if (param.XBefSuckWaste == 2)
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EnableXBefSuckWaste && param.S605 && param.XBefSuckWaste > 0 && param.Dir > 0 ? (param.EndZ - param.Bais) : param.EndZ, (int)firstAxis.GetSpeed());
                else
                {
                    if (param.EnableXBefSuckWaste && param.S605 && param.XBefSuckWaste > 0 && param.Dir > 0)
                    {
                        result.AlarmInfo = "SuckWasteInvalid".GetLanguageInfo();
                        return result;
                    }
                }

                // This tests the move that ran, or the true value carried over when no move was
                // made.
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动到吸液区失败".GetLanguageInfo();//移动到吸液区失败
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Holds the last height used for a camera snap, so passes that stay at the same
                // height skip the snap. EndZ is above 0 whenever the loop runs, so the first pass
                // always snaps at EndZ.
                var cur_z = 0f;
                //v2.7吸液等液功能增加
                if (param.EnableTraceBack && param.EndZ > 0 && param.TraceCount > 0)
                {
                    // Each pass can raise Z (except the first pass), snaps at EndZ if needed, and
                    // aspirates SuckVolume. It then may move Z to the return height, snaps at
                    // loweredLevelZ if needed, and dispenses the same SuckVolume.
                    for (int i = 0; i < param.TraceCount; i++)
                    {
                        // This is skipped on the first pass, when TraceDistance is 0, and when
                        // both trace settings match in direction and distance. For example,
                        // direction 1 and distance 2 on both settings never raise here.
                        if (param.TraceDistance != 0 && (param.TraceBackDir != param.LiquidfaceTraceBackDir || param.TraceDistance != param.LiquidfaceTraceDis) && i != 0)
                        {
                            //升高往返运动距离
                            SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                            // A TraceBackDir other than 1 or 2 makes no move, and checkTipRet
                            // keeps its earlier true value.
                            if (param.TraceBackDir == 1)
                                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.StartZ + param.TraceDistance, (int)firstAxis.GetSpeed());
                            else if (param.TraceBackDir == 2)
                                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ - param.TraceDistance, (int)firstAxis.GetSpeed());

                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "移动到吸液区失败".GetLanguageInfo();
                                return result;
                            }

                            //响应暂停
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //启动吸液 
                        if (cur_z != param.EndZ)
                        {
                            // cur_z alternates between EndZ and loweredLevelZ. With EndZ 20 and a
                            // lowered height of 23, every pass snaps twice, at 20 then 23. If the
                            // two heights are equal, only the first pass snaps.
                            checkTipRet = _tipsComp.CameraSnapLight(axisSet.X, param.EndZ, param.XAxis, param.YAxis);
                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "视觉拍照失败".GetLanguageInfo();
                                return result;
                            }

                            cur_z = param.EndZ;
                        }

                        // Each pass aspirates SuckVolume here and dispenses the same amount below,
                        // so every pass draws and returns an equal volume.
                        checkTipRet = _tipsComp.Aspirate(ref alarmCode, axisSet.Z, param.SuckVolume, false, true);
                        if (!checkTipRet)
                        {
                            result.AlarmInfo = "吸液失败".GetLanguageInfo();
                            return result;
                        }

                        //响应暂停
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        //返回原始高度
                        if (param.LiquidfaceTraceDis != 0 && (param.TraceBackDir != param.LiquidfaceTraceBackDir || param.TraceDistance != param.LiquidfaceTraceDis))
                        {
                            // Unlike the raise step, this return move can also run on the first
                            // pass. It needs LiquidfaceTraceDis to be non-zero and the two trace
                            // settings to differ.
                            SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                            if (param.LiquidfaceTraceBackDir == 1)
                                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.StartZ + param.LiquidfaceTraceDis, (int)firstAxis.GetSpeed());
                            else if (param.LiquidfaceTraceBackDir == 2)
                                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ - param.LiquidfaceTraceDis, (int)firstAxis.GetSpeed());

                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "移动到吸液区失败".GetLanguageInfo();
                                return result;
                            }

                            //响应暂停
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //移动到下降液位 
                        if (cur_z != loweredLevelZ)
                        {
                            checkTipRet = _tipsComp.CameraSnapLight(axisSet.X, loweredLevelZ, param.XAxis, param.YAxis);
                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "视觉拍照失败".GetLanguageInfo();
                                return result;
                            }

                            // Recording the lowered height makes the next pass snap again at EndZ
                            // whenever the two heights differ.
                            cur_z = loweredLevelZ;
                        }

                        //排液
                        checkTipRet = _tipsComp.Dispense(ref alarmCode, axisSet.Z, param.SuckVolume, 0, false);
                        if (!checkTipRet)
                        {
                            result.AlarmInfo = "排液失败".GetLanguageInfo();
                            return result;
                        }

                        //响应暂停
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // After the loop, one more snap is taken at the lowered level loweredLevelZ, whether or
                    // not the last pass already snapped there.
                    checkTipRet = _tipsComp.CameraSnapLight(axisSet.X, loweredLevelZ, param.XAxis, param.YAxis);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "视觉拍照失败".GetLanguageInfo();
                        return result;
                    }
                }

                // This runs whether or not the trace loop ran, and starts the main aspiration from
                // StartZ.
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                //启动吸液 移动到等动作
                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.StartZ, (int)firstAxis.GetSpeed());
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动到吸液区失败".GetLanguageInfo();
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // This is the same sum as loweredLevelZ above (EndZ plus the enabled offsets), used here as
                // an aspiration volume rather than a height. Example: 20 + 2 + 1 = 23.
                var cur_Z = 0f;
                if (param.EnableLiquidLevelDown) cur_Z += param.LiquidLevelDown;
                if (param.EnableLeuveOutFactor) cur_Z += param.LeuveOutFactor;
                cur_Z += param.EndZ; //其他下降液位

                // Nothing is aspirated when the sum is zero or negative, for example with EndZ 0
                // and both offsets off.
                if (cur_Z > 0)
                {
                    checkTipRet = _tipsComp.Aspirate(ref alarmCode, axisSet.Z, cur_Z, false, true);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "吸液失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Waits for the aspiration to finish before the next move or pump step starts.
                WaitMotionComplete(WaitType.Aspirating);

                //先预打air
                if (param.EnableLiquidLevelDown && param.LiquidLevelDown != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    // Z goes to EndZ minus LiquidLevelDown at FinalSpeed. For example, 20 - 2 =
                    // 18. Then the same LiquidLevelDown volume is dispensed.
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ - param.LiquidLevelDown, (int)param.FinalSpeed, true, 60);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "移动失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    checkTipRet = _tipsComp.Dispense(ref alarmCode, axisSet.Z, param.LiquidLevelDown, 0, false);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "排液失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                if (param.ZupAfterSuckWaste)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    // For example, EndZ 20 with ZupDistance 3 moves Z to 17 before the sideways
                    // motion.
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ - param.ZupDistance, (int)param.FinalSpeed, true, 60);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "移动失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Each case makes two MoveAxisReturn calls with opposite signs of ZupDistance:
                    // types 1 and 3 go plus then minus, types 2 and 4 minus then plus. These X or
                    // Y moves use the Z axis speed, and any other type does nothing.
                    switch (param.ZupType)
                    {
                        case 1:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.X, param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.X, -param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                        case 2:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.X, -param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.X, param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                        case 3:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.Y, param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.Y, -param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                        case 4:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.Y, -param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxisReturn(axisSet.Y, param.ZupDistance, (int)firstAxis.GetSpeed(), true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                    }
                }

                // The tip goes to ZAxis when EnableZBefSuckQuit is set, and otherwise to
                // ZAfterSuckWaste. This is a different choice from the sum added to the range list
                // for the same step.
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                //枪头退出
                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EnableZBefSuckQuit ? param.ZAxis : param.ZAfterSuckWaste, (int)param.FinalSpeed, true, 60);
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // This is the sum of the enabled offsets. For example, LeuveOutFactor 1 and
                // LiquidLevelDown 2 give 3. A sum of zero or less skips the aspiration.
                var quitAirZ = 0f;
                if (param.EnableLeuveOutFactor) quitAirZ += param.LeuveOutFactor;
                if (param.EnableLiquidLevelDown) quitAirZ += param.LiquidLevelDown;
                if (!(quitAirZ <= 0))
                {
                    //退出打air
                    checkTipRet = _tipsComp.Aspirate(ref alarmCode, axisSet.Z, quitAirZ, false, true);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "吸气失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Waits for the exit-air aspiration to finish before the optional LeuveOutFactor
                // draw and the return to EndZ.
                WaitMotionComplete(WaitType.Aspirating);

                //边吸边排
                if (param.EnableLeuveOutFactor && param.LeuveOutFactor > 0)
                {
                    // LeuveOutFactor is already part of quitAirZ above, so with this flag on that
                    // volume is drawn in both steps.
                    checkTipRet = _tipsComp.Aspirate(ref alarmCode, axisSet.Z, param.LeuveOutFactor, false, true);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "吸液失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    WaitMotionComplete(WaitType.Aspirating);
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                // Returns Z to EndZ at FinalSpeed before the dispense that follows.
                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ, (int)param.FinalSpeed, true, 60);
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //打air
                WaitMotionComplete(WaitType.Aspirating);
                // The argument order differs from the other Dispense calls: this one passes volume
                // 0 and puts FinalSpeed in the fourth argument.
                checkTipRet = _tipsComp.Dispense(ref alarmCode, axisSet.Z, 0, param.FinalSpeed, false);
                if (!checkTipRet)
                {
                    result.AlarmInfo = "排液".GetLanguageInfo();
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Moves X or Y back to the absolute XAxis or YAxis coordinate. Types 1 and 2 do
                // the same X move, types 3 and 4 the same Y move, and other values do nothing.
                switch (param.ZupType)
                {
                    case 1:
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                            checkTipRet = _axesComp.MoveAxis(axisSet.X, param.XAxis, (int)param.FinalSpeed, true, 60);
                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "移动到XY失败".GetLanguageInfo();
                                return result;
                            }

                            //响应暂停
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        }

                    case 2:
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                            checkTipRet = _axesComp.MoveAxis(axisSet.X, param.XAxis, (int)param.FinalSpeed, true, 60);
                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "移动到XY失败".GetLanguageInfo();
                                return result;
                            }

                            //响应暂停
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        }

                    case 3:
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                            checkTipRet = _axesComp.MoveAxis(axisSet.Y, param.YAxis, (int)param.FinalSpeed, true, 60);
                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "移动到XY失败".GetLanguageInfo();
                                return result;
                            }

                            //响应暂停
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        }

                    case 4:
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                            checkTipRet = _axesComp.MoveAxis(axisSet.Y, param.YAxis, (int)param.FinalSpeed, true, 60);
                            if (!checkTipRet)
                            {
                                result.AlarmInfo = "移动到XY失败".GetLanguageInfo();
                                return result;
                            }

                            //响应暂停
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        }
                }

                //启动吸液
                var preAirVolume = 0f;
                // This is the offsets plus PreAirSuckVolume. For example, 2 + 1 + 5 = 8. The
                // aspiration is skipped only when the sum is exactly 0, so a negative sum still
                // reaches the pump.
                if (param.EnableLiquidLevelDown) preAirVolume += param.LiquidLevelDown;
                if (param.EnableLeuveOutFactor) preAirVolume += param.LeuveOutFactor;
                preAirVolume += param.PreAirSuckVolume;//先预打air
                if (preAirVolume != 0)
                {
                    checkTipRet = _tipsComp.Aspirate(ref alarmCode, axisSet.Z, preAirVolume, false, true);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "吸气".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                WaitMotionComplete(WaitType.Aspirating);

                // This repeats the level-down move and dispense done earlier, now after the
                // pre-air draw.
                if (param.EnableLiquidLevelDown && param.LiquidLevelDown != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ - param.LiquidLevelDown, (int)param.FinalSpeed, true, 60);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "移动失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    checkTipRet = _tipsComp.Dispense(ref alarmCode, axisSet.Z, param.LiquidLevelDown, 0, false);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "排液失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                // Z goes to ZAxis at FinalSpeed, which is the height the axis-switch offsets below
                // are measured from.
                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.ZAxis, (int)param.FinalSpeed, true, 60);
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Runs only when EnableZAxisSwitch is set and the value is non-zero. For example,
                // ZAxis 50 with switch value 5 lowers the target to 45. EnableYAxisSwitch is not
                // tested here.
                if (param.EnableZAxisSwitch && param.ZAxisSwitchVal != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.ZAxis - param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true, 60);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "移动失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    switch (param.ZupType)
                    {
                        case 1:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                // Unlike the MoveAxisReturn pairs earlier, these use MoveAxis with
                                // plus or minus ZAxisSwitchVal as the target argument and
                                // ZAxisSwitchSpeed as the speed. The run waits for completion
                                // between the two moves of each pair.
                                checkTipRet = _axesComp.MoveAxis(axisSet.X, param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                WaitMotionComplete(WaitType.Aspirating);

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.X, -param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                        case 2:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.X, -param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                WaitMotionComplete(WaitType.Aspirating);

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.X }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.X, param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                        case 3:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.Y, param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                WaitMotionComplete(WaitType.Aspirating);

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.Y, -param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                        case 4:
                            {
                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.Y, -param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                WaitMotionComplete(WaitType.Aspirating);

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                                checkTipRet = _axesComp.MoveAxis(axisSet.Y, param.ZAxisSwitchVal, (int)param.ZAxisSwitchSpeed, true);
                                if (!checkTipRet)
                                {
                                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                                    return result;
                                }

                                //响应暂停
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                break;
                            }
                    }
                }

                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                // The speed for this move comes from param.Reserve cast to int, not from
                // FinalSpeed.
                checkTipRet = _axesComp.MoveAxis(axisSet.Z, param.EndZ, (int)param.Reserve, true, 60);
                if (!checkTipRet)
                {
                    result.AlarmInfo = "移动失败".GetLanguageInfo();
                    return result;
                }

                //响应暂停
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //吸液结束
                if (param.EnableZBefSuckQuit && param.ZBefSuckQuit > 0)
                {
                    // The final extra aspiration uses ZBefSuckQuit as the volume, and it runs only
                    // when that value is positive and enabled.
                    checkTipRet = _tipsComp.Aspirate(ref alarmCode, axisSet.Z, param.ZBefSuckQuit, false, true);
                    if (!checkTipRet)
                    {
                        result.AlarmInfo = "吸液失败".GetLanguageInfo();
                        return result;
                    }

                    //响应暂停
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    WaitMotionComplete(WaitType.Aspirating);
                }

                // Every false checkTipRet has already returned, so reaching this line sets
                // Success.
                result.Result = checkTipRet ? ResultType.Success : ResultType.Fail;

                // On success the alarm code is reset to its default value.
                if (checkTipRet) result.AlarmCode = default(AlarmCodeType);
                return result;
            }
            catch (Exception ex)
            {
                // Stores the full exception text. Result stays Fail, so callers see a failure.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs for every return path, including the early guards, so EnableBeeplight gets
                // the source even when no task was started.
                EnableBeeplight(cts);
                // Cancellation has its own try, and any exception from it is swallowed, so the log
                // line below still runs.
                try
                {
                    //停止报警
                    if (beepLightTask != null) cts.CancelCts(beepLightTask);
                }
                catch (Exception) { }

                // Every outcome, success or failure, is logged through GetErrInfo using the final
                // result.
                Log.Log_info(AlarmCodeList.GetErrInfo(result));
            }
        }
    }
}
