/*
 * Runs one dispense cycle on a single arm of the MachineLite200. It checks machine state and the
 * parameters, moves the arm to the start point and lowers Z, can run a pressure test, then
 * dispenses a computed volume. It can then mix by repeated aspirate and dispense, either in place
 * or across swing positions, can touch the well wall, and finally raises Z again. Every motion
 * goes through _axesComp and every liquid step through _tipsComp, each preceded by
 * SetCurrentMoveAxisNames naming what is about to move. After most steps
 * CheckAndResponseInterruptSignal is consulted, and a false answer ends the method with the result
 * it hands back. A background task runs MonitorEMGStop while the hardware works, and finally
 * cancels it and logs the outcome as JSON.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineLite200 : MachineBase
    {
        /// <summary>
        /// Kept out of line by the JIT. The returned HxResult starts as Fail and only becomes
        /// Success after every step, through the final Z return, has reported true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParam param)
        {
            var curParam = param;
            SetLanguage();
            HxResult result = new HxResult();
            // Information carries the action id of this request, so it is present on failed
            // results as well as successful ones.
            result.Information = InstrumentMessageStr.ActionIdStr + GetActionId(curParam).ToString();
            // Every early return below leaves Result at Fail and sets only AlarmInfo, and
            // sometimes AlarmCode.
            result.Result = ResultType.Fail;
            // needSwitch is reused as the success flag of each hardware call in turn; it is also
            // passed by ref to CheckTipMound, which writes it.
            bool needSwitch = false;
            // Filled by ref from _tipsComp.Dispense and Aspirate; only the main dispense failure
            // copies it into the result.
            AlarmCodeType alarmCode = AlarmCodeType.NONE;
            Task tskMonitorEMG = null;
            // Its token is handed to the EMG monitor task, and it is cancelled in finally on every
            // exit path.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Resets the static interrupt command shared through MachineBase to None at the start
            // of this action.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The whole parameter object is logged before any check, so even rejected requests
            // leave their input in the log.
            ReportWords("Dispense param: " + JsonConvert.SerializeObject(curParam));
            try
            {
                #region 参数初始化、检查
                // The state checks run in this order: connection, initialisation, homing,
                // emergency stop. The first one that fails decides AlarmInfo.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = InstrumentMessageStr.NotInitializedStr;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = InstrumentMessageStr.NotHomedStr;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = InstrumentMessageStr.IsEMGStoped;
                    return result;
                }
                // ArmIds is searched for the requested arm and the position is made 1-based. For
                // example, with ArmIds [A, B] and ArmId B, armIndex is 2. An unknown id gives
                // FindIndex -1, so armIndex becomes 0.
                int armIndex = ArmIds.FindIndex(t => t == curParam.ArmId) + 1;
                AxisSet curAxisSet = _axesComp.AxesSets.FirstOrDefault(t => t.Index == armIndex);
                // Fails when no axis set has this index or when the index is beyond ArmNum, so an
                // unknown arm (index 0) passes only if some axis set carries Index 0.
                if (curAxisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = InstrumentMessageStr.NotExistArmStr;
                    return result;
                }
                // The arm is selected in the axes component before any range check or motion that
                // uses it.
                _axesComp.SetCurrentArm(armIndex);
                _axesComp.SetArmPos(4);
                // The volume the tip mounted on this arm holds is what it can give. First throws if no
                // tip has that name, and the catch turns that into a failed result.
                float minVol = 0, maxVol = 0, allTipPlusVol = GetDepositVolByRowCol(_tipsComp.TipsAll.First(x => x.Name == curAxisSet.TipName));
                // When this option is on, both the minimum and the maximum equal all the tip
                // holds, and the over-range check is skipped.
                if (isDisableOutofKongfu(curParam))
                    minVol = maxVol = allTipPlusVol;
                else
                {
                    // minVol starts at 0 and gains each enabled container offset. For example,
                    // offsets 5 and 3 with both containers enabled give 8.
                    if (isEnableFirstContainer(curParam))
                        minVol += GetFirstContainerOffsetVol(curParam);
                    if (isEnableSecondContainer(curParam))
                        minVol += GetSecondContainerOffsetVol(curParam);
                    // The maximum is the container offsets plus the mix deposit volume. It may
                    // exceed what the tip holds by at most 1.0, for example max 201 against
                    // 200 held passes and 201.5 fails.
                    maxVol = minVol + GetMixDepositVol(curParam);
                    if (maxVol - allTipPlusVol > 1.0f)
                    {
                        result.AlarmInfo = InstrumentMessageStr.SuckAndDispVolOverRangeStr + String.Format("{0}(max) {1}(allPlus)", maxVol, allTipPlusVol);
                        return result;
                    }
                }
                // The start Z must not exceed the end Z. The arm descends from start Z to end Z to
                // dispense and returns to start Z at the end.
                if (GetSXStartZAxisPos(curParam) > GetSXEndZAxisPos(curParam))
                {
                    result.AlarmInfo = InstrumentMessageStr.SXStartHightOverSXEndHightStr;
                    return result;
                }
                // The mix volume limit is enforced only when mixing is on with a positive volume
                // and count. A MixMaxVol of 0 disables the limit. For example, MixVol 150 with
                // MixMaxVol 100 fails, while MixMaxVol 0 lets it pass.
                if (isEnableMix(curParam) && GetMixVol(curParam) > 0 && GetMixCount(curParam) > 0 && GetMixMaxVol(curParam) != 0 && GetMixVol(curParam) > GetMixMaxVol(curParam))
                {
                    result.AlarmInfo = InstrumentMessageStr.MixVolOverRangeStr + String.Format("{0}:{1}", GetMixVol(curParam), GetMixMaxVol(curParam));
                    return result;
                }
                // These three LLD values must all be positive. They are the same three later sent
                // to SetLLD before the dispense and again after mixing.
                if ((GetCommonAspStepWithoutAirDepth(curParam) <= 0 || GetComplexAspStepWithoutAirDepth(curParam) <= 0) || GetLldAspratePosMaxOffSetZ(curParam) <= 0)
                {
                    // The message here ends in an ASCII exclamation mark, and the speed check
                    // below uses a full-width one, so the two failures can be told apart.
                    result.AlarmInfo = InstrumentMessageStr.IncorrectParamFormat + " " + "!";
                    return result;
                }
                // The dispense and Z return speeds must be positive. The touch wall speed is
                // checked only when touch wall is enabled. All three are cast to int when passed
                // to AxesMove.
                if ((GetDispensetSpeed(curParam) <= 0 || GetZBackSpeed(curParam) <= 0) || (isEnableTouchWall(curParam) && GetTouchWallSpeed(curParam) <= 0))
                {
                    result.AlarmInfo = InstrumentMessageStr.IncorrectParamFormat + " " + "！";
                    return result;
                }
                // All absolute targets the run may reach are collected first, so range checking
                // happens before any axis moves.
                List<AxisPos> listAxisPos = new List<AxisPos>();
                List<AxisPos> listTipPos = new List<AxisPos>();
                listAxisPos.Add(new AxisPos(curAxisSet.XAxisName, GetSXStartXAxisPos(curParam)));
                listAxisPos.Add(new AxisPos(curAxisSet.YAxisName, GetSXStartYAxisPos(curParam)));
                listAxisPos.Add(new AxisPos(curAxisSet.ZAxisName, GetSXEndZAxisPos(curParam)));
                listAxisPos.Add(new AxisPos(curAxisSet.ZAxisName, GetSXStartZAxisPos(curParam)));
                // The mix volume is always added to the tip list for the range check, whether
                // mixing is enabled or not.
                listTipPos.Add(new AxisPos(curAxisSet.TipName, GetMixVol(curParam)));
                // The single-level mix heights join the range check. Level 1 is the liquid surface
                // plus the move distance, level 2 is the well bottom minus it, and any other level
                // adds no target here.
                if (isEnableMix(curParam) && GetMixVol(curParam) > 0 && GetMixCount(curParam) > 0)
                {
                    if (GetAspMoveLevel(curParam) == 1)
                        listAxisPos.Add(new AxisPos(curAxisSet.ZAxisName, GetLiquidSurfaceZAxisPos(curParam) + GetAspMoveDist(curParam)));
                    else if (GetAspMoveLevel(curParam) == 2)
                        listAxisPos.Add(new AxisPos(curAxisSet.ZAxisName, GetWellBottomZAxisPos(curParam) - GetAspMoveDist(curParam)));
                    if (GetDispMoveLevel(curParam) == 1)
                        listAxisPos.Add(new AxisPos(curAxisSet.ZAxisName, GetLiquidSurfaceZAxisPos(curParam) + GetDispMoveDist(curParam)));
                    else if (GetDispMoveLevel(curParam) == 2)
                        listAxisPos.Add(new AxisPos(curAxisSet.ZAxisName, GetWellBottomZAxisPos(curParam) - GetDispMoveDist(curParam)));
                }
                // tipTotalVol repeats the maxVol sum from above, the mix deposit plus the enabled
                // container offsets, and is only range checked when that option is off.
                if (!isDisableOutofKongfu(curParam))
                {
                    float tipTotalVol = GetMixDepositVol(curParam);
                    if (isEnableFirstContainer(curParam))
                        tipTotalVol += GetFirstContainerOffsetVol(curParam);
                    if (isEnableSecondContainer(curParam))
                        tipTotalVol += GetSecondContainerOffsetVol(curParam);
                    listTipPos.Add(new AxisPos(curAxisSet.TipName, tipTotalVol));
                }
                // The touch target is the start X or Y shifted by TouchWallDist. Direction 1 is
                // +X, 2 is −X, 3 is +Y and 4 is −Y. For example, start X 50 with distance 2 and
                // direction 2 checks X 48. Other directions add nothing.
                if (isEnableTouchWall(curParam))
                {
                    float touchPos = 0;
                    switch (GetTouchWallDirection(curParam))
                    {
                        case 1:
                            touchPos = GetSXStartXAxisPos(curParam) + GetTouchWallDist(curParam);
                            listAxisPos.Add(new AxisPos(curAxisSet.XAxisName, touchPos));
                            break;
                        case 2:
                            touchPos = GetSXStartXAxisPos(curParam) - GetTouchWallDist(curParam);
                            listAxisPos.Add(new AxisPos(curAxisSet.XAxisName, touchPos));
                            break;
                        case 3:
                            touchPos = GetSXStartYAxisPos(curParam) + GetTouchWallDist(curParam);
                            listAxisPos.Add(new AxisPos(curAxisSet.YAxisName, touchPos));
                            break;
                        case 4:
                            touchPos = GetSXStartYAxisPos(curParam) - GetTouchWallDist(curParam);
                            listAxisPos.Add(new AxisPos(curAxisSet.YAxisName, touchPos));
                            break;
                    }
                }
                // Both range checks hand back the result through the out parameter; on false the
                // method returns that result with its alarm text.
                if (!CheckAxisPosIsInRange(listAxisPos, result, out result)) return result;
                if (!CheckTipPosIsInRange(listTipPos, result, out result)) return result;
                // A tip counts as mounted only when CheckTipMound returns true and also sets
                // needSwitch true through its ref argument.
                var isTipMount = _tipsComp.CheckTipMound(curAxisSet.TipName, true, ref needSwitch);
                if (!isTipMount || !needSwitch)
                {
                    result.AlarmInfo = InstrumentMessageStr.TipNotMoundStr;
                    return result;
                }
                // The EMG monitor starts only after every check has passed, so early returns above
                // leave tskMonitorEMG null, which finally allows for.
                tskMonitorEMG = Task.Factory.StartNew(() => MonitorEMGStop(cts.Token), cts.Token);
                #endregion 参数初始化、检查
                #region 排枪XY复位到安全点
                // Each motion below is preceded by SetCurrentMoveAxisNames naming the axes or tip
                // about to move.
                SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                HXAxis zAxis = _axesComp.Axes.First(a => a.Name == curAxisSet.ZAxisName);
                var zCurPos = zAxis.CurCmdPosition;
                // Z goes up to the start height at speed 100 only when its commanded position is
                // greater than start Z by more than 0.01. For example, with start 10, a position
                // of 10.005 stays put while 25 moves. The comparison uses the commanded position,
                // not a measured one.
                if (zCurPos > GetSXStartZAxisPos(curParam) && Math.Abs(zCurPos - GetSXStartZAxisPos(curParam)) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                    needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetSXStartZAxisPos(curParam), 100, true, 60);
                    if (!needSwitch)
                    {
                        result.AlarmInfo = InstrumentMessageStr.MachineZResetFailedStr;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                HXAxis yAxis = _axesComp.Axes.First(a => a.Name == curAxisSet.YAxisName);
                var yCurPos = yAxis.CurCmdPosition;
                // Y is sent to 0 only when its commanded position is greater than 0.01; a zero or
                // negative Y is left where it is.
                if (yCurPos > 0 && Math.Abs(yCurPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { curAxisSet.YAxisName }, true);
                    needSwitch = _axesComp.AxesMove(curAxisSet.YAxisName, 0, 100, true, 60);
                    if (!needSwitch)
                    {
                        result.AlarmInfo = InstrumentMessageStr.MachineYResetFailedStr;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // X and Y then move together to the start point at speed 100, after Z and Y have
                // been handled above.
                SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName, curAxisSet.YAxisName }, true);
                needSwitch = _axesComp.AxesMove(curAxisSet.XAxisName, curAxisSet.YAxisName, GetSXStartXAxisPos(curParam), GetSXStartYAxisPos(curParam), 100, true);
                if (!needSwitch)
                {
                    result.AlarmInfo = InstrumentMessageStr.MachineXZResetFailedStr;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion 排枪XY复位到安全点
                // With row and column processing set, the method fails here after the arm has
                // already reached the start XY.
                if (isProcessRowCol(curParam))
                {
                    result.AlarmInfo = InstrumentMessageStr.DisabledAxisMoveWithColRow;
                    return result;
                }
                SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                // Z descends to the end Z at the dispense speed. The int cast drops any fraction,
                // so 12.7 becomes 12.
                needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetSXEndZAxisPos(curParam), (int)GetDispensetSpeed(curParam), true, 60);
                if (!needSwitch)
                {
                    result.AlarmInfo = InstrumentMessageStr.MachineZMoveFailedStr;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // The pressure test runs only when enabled and uses the leak volume and the two
                // delays from the parameters; a false answer fails the run.
                if (isPickUpPressureTest(curParam))
                {
                    needSwitch = _tipsComp.TipDownPressureTest(curAxisSet.TipName, isPickUpPressureTest(curParam), GetPickUpPressureTestLeakVol(curParam), GetPickUpPressureTestPrepareDelay(curParam), GetPickUpPressureTestDelay(curParam));
                    if (!needSwitch)
                    {
                        result.AlarmInfo = InstrumentMessageStr.TprFailedStr;
                        return result;
                    }
                }
                // The LLD settings are sent before the main dispense, using the three values
                // validated as positive above.
                needSwitch = _tipsComp.SetLLD(curAxisSet.TipName, GetCommonAspStepWithoutAirDepth(curParam), GetComplexAspStepWithoutAirDepth(curParam), GetLldAspratePosMaxOffSetZ(curParam));
                if (!needSwitch)
                {
                    result.AlarmInfo = InstrumentMessageStr.TipUpDownFailedStr;
                    return result;
                }
                // Thread.Sleep takes milliseconds and blocks this calling thread for the
                // pre-dispense delay.
                Thread.Sleep(GetDispensePreDelay(curParam));
                SetCurrentMoveAxisNames(new string[] { curAxisSet.TipName }, true);
                // The volume dispensed is maxVol, which is either all the tip holds or the
                // container offsets plus the mix deposit volume.
                needSwitch = _tipsComp.Dispense(ref alarmCode, curAxisSet.TipName, maxVol, 0, false);
                // This is the only failure here that copies alarmCode into AlarmCode and fills
                // AlarmCollection, with a single summary entry.
                if (!needSwitch)
                {
                    result.AlarmCode = alarmCode;
                    result.AlarmInfo = InstrumentMessageStr.AspirateDynamicLiquidStr;
                    result.AlarmCollection = new List<AlarmSummarize>() {
                        new AlarmSummarize{ AlarmCode = alarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>() { InstrumentMessageStr.AspirateFailedStr } }
                    };
                    return result;
                }
                // The post delay runs before the interrupt check, so an interrupt is only seen
                // once it has elapsed.
                Thread.Sleep(GetDispensePostDelay(curParam));
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // tipCurOffsetVol remembers the last LLD depth sent, so SetLLD is sent again only
                // when the depth changes. It starts at 0, so a depth of 0 is never sent. For
                // example, aspirate and dispense depths of 2 and 2 send one SetLLD per run, while
                // 2 and 3 send two per cycle.
                float tipCurOffsetVol = 0;
                if (isEnableMix(curParam) && GetMixVol(curParam) > 0 && GetMixCount(curParam) > 0)
                {
                    // In swing mode every swing position gets MixCount aspirate and dispense
                    // cycles, each at its own XY offset, heights and LLD depths.
                    if (isMixSwing(curParam))
                    {
                        // Each per-position array must have at least GetSwingPosCount entries. A
                        // shorter array throws IndexOutOfRangeException, which the catch turns
                        // into a failed result.
                        for (int pos = 0; pos < GetSwingPosCount(curParam); pos++)
                        {
                            for (int count = 0; count < GetMixCount(curParam); count++)
                            {
                                SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName, curAxisSet.YAxisName }, true);
                                // The aspirate point is the start plus half the well diameter
                                // times the percent over 100. For example, diameter 6 with X
                                // percent 50 gives start X + 1.5. XY moves at speed 30.
                                needSwitch = _axesComp.AxesMove(curAxisSet.XAxisName, curAxisSet.YAxisName, GetSXStartXAxisPos(curParam) + GetWellDiameter(curParam) / 2f * GetAspSwingXPercents(curParam)[pos] * 0.01f, GetSXStartYAxisPos(curParam) + GetWellDiameter(curParam) / 2f * GetAspSwingYPercents(curParam)[pos] * 0.01f, 30, true);
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MachineXYMoveFailedStr;
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // Z goes to the aspirate height on the first cycle, and on every
                                // cycle when the aspirate and dispense heights differ. When they
                                // match, Z stays put after the first cycle.
                                if (GetAspMoveLevels(curParam)[pos] != GetDispMoveLevels(curParam)[pos] || GetAspMoveDists(curParam)[pos] != GetDispMoveDists(curParam)[pos] || count == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                                    // Level 1 is relative to the liquid surface (plus the
                                    // distance), level 2 to the well bottom (minus the distance).
                                    // Any other level ends the run with the
                                    // DisabledAxisMoveWithColRow message.
                                    if (GetAspMoveLevels(curParam)[pos] == 1)
                                        needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetLiquidSurfaceZAxisPos(curParam) + GetAspMoveDists(curParam)[pos], (int)GetDispensetSpeed(curParam), true, 60);
                                    else if (GetAspMoveLevels(curParam)[pos] == 2)
                                        needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetWellBottomZAxisPos(curParam) - GetAspMoveDists(curParam)[pos], (int)GetDispensetSpeed(curParam), true, 60);
                                    else
                                    {
                                        result.AlarmInfo = InstrumentMessageStr.DisabledAxisMoveWithColRow;
                                        return result;
                                    }
                                    if (!needSwitch)
                                    {
                                        result.AlarmInfo = InstrumentMessageStr.MachineZMoveToAspPosFailedStr;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (tipCurOffsetVol != GetAspLldDepths(curParam)[pos])
                                {
                                    needSwitch = _tipsComp.SetLLD(curAxisSet.TipName, GetAspLldDepths(curParam)[pos], 0, 0);
                                    if (!needSwitch)
                                    {
                                        result.AlarmInfo = InstrumentMessageStr.MachineLLDFailedStr;
                                        return result;
                                    }
                                    tipCurOffsetVol = GetAspLldDepths(curParam)[pos];
                                }
                                SetCurrentMoveAxisNames(new string[] { curAxisSet.TipName }, true);
                                // Each cycle aspirates the mix volume; the alarm code from this
                                // call is not copied into the result on failure.
                                needSwitch = _tipsComp.Aspirate(ref alarmCode, curAxisSet.TipName, GetMixVol(curParam), false, false);
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MixAspirateFailedStr;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // Z moves to the dispense height only when it differs from the
                                // aspirate height at this position.
                                if (GetAspMoveLevels(curParam)[pos] != GetDispMoveLevels(curParam)[pos] || GetAspMoveDists(curParam)[pos] != GetDispMoveDists(curParam)[pos])
                                {
                                    SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                                    if (GetDispMoveLevels(curParam)[pos] == 1)
                                        needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetLiquidSurfaceZAxisPos(curParam) + GetDispMoveDists(curParam)[pos], (int)GetDispensetSpeed(curParam), true, 60);
                                    else if (GetDispMoveLevels(curParam)[pos] == 2)
                                        needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetWellBottomZAxisPos(curParam) - GetDispMoveDists(curParam)[pos], (int)GetDispensetSpeed(curParam), true, 60);
                                    else
                                    {
                                        result.AlarmInfo = InstrumentMessageStr.DisabledAxisMoveWithColRow;
                                        return result;
                                    }
                                    if (!needSwitch)
                                    {
                                        result.AlarmInfo = InstrumentMessageStr.MachineZMoveFailedStr;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName, curAxisSet.YAxisName }, true);
                                // The dispense point uses the same formula with the dispense
                                // percents, so aspirate and dispense points can differ within one
                                // cycle.
                                needSwitch = _axesComp.AxesMove(curAxisSet.XAxisName, curAxisSet.YAxisName, GetSXStartXAxisPos(curParam) + GetWellDiameter(curParam) / 2f * GetDispSwingXPercents(curParam)[pos] * 0.01f, GetSXStartYAxisPos(curParam) + GetWellDiameter(curParam) / 2f * GetDispSwingYPercents(curParam)[pos] * 0.01f, 30, true);
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MachineXYMoveFailedStr;
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // The dispense depth is sent only if it differs from the depth
                                // last sent, which is usually the aspirate depth of this cycle.
                                if (tipCurOffsetVol != GetDispLldDepths(curParam)[pos])
                                {
                                    needSwitch = _tipsComp.SetLLD(curAxisSet.TipName, GetDispLldDepths(curParam)[pos], 0, 0);
                                    if (!needSwitch)
                                    {
                                        result.AlarmInfo = InstrumentMessageStr.MachineLLDFailedStr;
                                        return result;
                                    }
                                    tipCurOffsetVol = GetDispLldDepths(curParam)[pos];
                                }
                                SetCurrentMoveAxisNames(new string[] { curAxisSet.TipName }, true);
                                needSwitch = _tipsComp.Dispense(ref alarmCode, curAxisSet.TipName, GetMixVol(curParam), 0, false);
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MixDispenseFailedStr;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                        // After all swing positions, XY returns to the start point at speed 30, so
                        // later steps start from the well centre.
                        if (isMixSwing(curParam))
                        {
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName, curAxisSet.YAxisName }, true);
                            needSwitch = _axesComp.AxesMove(curAxisSet.XAxisName, curAxisSet.YAxisName, GetSXStartXAxisPos(curParam), GetSXStartYAxisPos(curParam), 30, true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineXYMoveFailedStr;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // Without swing, the same cycle runs MixCount times at the current XY,
                        // using the single level, distance and depth values.
                        for (int count = 0; count < GetMixCount(curParam); count++)
                        {
                            if ((GetAspMoveLevel(curParam) != GetDispMoveLevel(curParam) || GetAspMoveDist(curParam) != GetDispMoveDist(curParam)) || count == 0)
                            {
                                SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                                if (GetAspMoveLevel(curParam) == 1)
                                    needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetLiquidSurfaceZAxisPos(curParam) + GetAspMoveDist(curParam), (int)GetDispensetSpeed(curParam), true, 60);
                                else if (GetAspMoveLevel(curParam) == 2)
                                    needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetWellBottomZAxisPos(curParam) - GetAspMoveDist(curParam), (int)GetDispensetSpeed(curParam), true, 60);
                                else
                                {
                                    result.AlarmInfo = InstrumentMessageStr.DisabledAxisMoveWithColRow;
                                    return result;
                                }
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MachineZMoveToAspPosFailedStr;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            // As in swing mode, the aspirate depth is sent only on change, so with
                            // equal depths it goes out once for the whole loop.
                            if (tipCurOffsetVol != GetAspLldDepth(curParam))
                            {
                                needSwitch = _tipsComp.SetLLD(curAxisSet.TipName, GetAspLldDepth(curParam), 0, 0);
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MachineLLDFailedStr;
                                    return result;
                                }
                                tipCurOffsetVol = GetAspLldDepth(curParam);
                            }
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.TipName }, true);
                            needSwitch = _tipsComp.Aspirate(ref alarmCode, curAxisSet.TipName, GetMixVol(curParam), false, false);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MixAspirateFailedStr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // When the aspirate and dispense heights are equal, Z stays at the
                            // aspirate height for the dispense as well.
                            if (GetAspMoveLevel(curParam) != GetDispMoveLevel(curParam) || GetAspMoveDist(curParam) != GetDispMoveDist(curParam))
                            {
                                SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                                if (GetDispMoveLevel(curParam) == 1)
                                    needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetLiquidSurfaceZAxisPos(curParam) + GetDispMoveDist(curParam), (int)GetDispensetSpeed(curParam), true, 60);
                                else if (GetDispMoveLevel(curParam) == 2)
                                    needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetWellBottomZAxisPos(curParam) - GetDispMoveDist(curParam), (int)GetDispensetSpeed(curParam), true, 60);
                                else
                                {
                                    result.AlarmInfo = InstrumentMessageStr.DisabledAxisMoveWithColRow;
                                    return result;
                                }
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MachineZMoveFailedStr;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            if (tipCurOffsetVol != GetDispLldDepth(curParam))
                            {
                                needSwitch = _tipsComp.SetLLD(curAxisSet.TipName, GetDispLldDepth(curParam), 0, 0);
                                if (!needSwitch)
                                {
                                    result.AlarmInfo = InstrumentMessageStr.MachineLLDFailedStr;
                                    return result;
                                }
                                tipCurOffsetVol = GetDispLldDepth(curParam);
                            }
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.TipName }, true);
                            needSwitch = _tipsComp.Dispense(ref alarmCode, curAxisSet.TipName, GetMixVol(curParam), 0, false);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MixDispenseFailedStr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    // Mixing changed the LLD settings, so the three values sent before the main
                    // dispense are restored before the arm leaves.
                    needSwitch = _tipsComp.SetLLD(curAxisSet.TipName, GetCommonAspStepWithoutAirDepth(curParam), GetComplexAspStepWithoutAirDepth(curParam), GetLldAspratePosMaxOffSetZ(curParam));
                    if (!needSwitch)
                    {
                        result.AlarmInfo = InstrumentMessageStr.TipUpDownFailedStr;
                        return result;
                    }
                }
                // Touch wall first lowers Z to end Z minus TouchWallZOffset at the touch speed,
                // then makes a relative move out and back on one axis.
                if (isEnableTouchWall(curParam))
                {
                    SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                    needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetSXEndZAxisPos(curParam) - GetTouchWallZOffset(curParam), (int)GetTouchWallSpeed(curParam), true, 60);
                    if (!needSwitch)
                    {
                        result.AlarmInfo = InstrumentMessageStr.MachineZMoveToTouchPosFailedStr;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    switch (GetTouchWallDirection(curParam))
                    {
                        // Direction 1 moves +TouchWallDist on X, waits TouchWallDelay
                        // milliseconds, then moves back by the same amount, so X ends where it
                        // began.
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.XAxisName, GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineXMoveFailedStr;
                                return result;
                            }
                            Thread.Sleep(GetTouchWallDelay(curParam));
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.XAxisName, -GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineXBackFailedStr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Direction 2 mirrors direction 1: −X first, then +X back.
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.XAxisName, -GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineXMoveFailedStr;
                                return result;
                            }
                            Thread.Sleep(GetTouchWallDelay(curParam));
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.XAxisName, GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineXBackFailedStr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Direction 3 moves +Y out and −Y back, with the same delay and interrupt
                        // checks between.
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.YAxisName, GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineYMoveFailedStr;
                                return result;
                            }
                            Thread.Sleep(GetTouchWallDelay(curParam));
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.XAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.YAxisName, -GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineYBackFailedStr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Direction 4 moves −Y out and +Y back.
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.YAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.YAxisName, -GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineYMoveFailedStr;
                                return result;
                            }
                            Thread.Sleep(GetTouchWallDelay(curParam));
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { curAxisSet.YAxisName }, true);
                            needSwitch = _axesComp.AxesMoveRelative(curAxisSet.YAxisName, GetTouchWallDist(curParam), (int)GetTouchWallSpeed(curParam), true);
                            if (!needSwitch)
                            {
                                result.AlarmInfo = InstrumentMessageStr.MachineYBackFailedStr;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Any other direction skips the touch after Z has already been lowered.
                        default: break;
                    }
                }
                // Z returns to the start height at the Z return speed, which ends the motion
                // sequence.
                SetCurrentMoveAxisNames(new string[] { curAxisSet.ZAxisName }, true);
                needSwitch = _axesComp.AxesMove(curAxisSet.ZAxisName, GetSXStartZAxisPos(curParam), (int)GetZBackSpeed(curParam), true, 60);
                if (!needSwitch)
                {
                    result.AlarmInfo = InstrumentMessageStr.MachineZResetFailedStr;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // needSwitch is true whenever this line is reached, since each false answer
                // returned earlier, so Result becomes Success and AlarmCode is reset.
                result.Result = needSwitch == true ? ResultType.Success : ResultType.Fail;
                if (needSwitch)
                    result.AlarmCode = AlarmCodeType.NONE;
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying ex.ToString(). This covers a
                // missing tip or axis name in First and an index past a swing array.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancelling the token signals the EMG monitor to stop on every exit path,
                // including early returns and exceptions.
                cts.Cancel();
                // Task.Dispose throws if the task has not completed yet, so that error is
                // swallowed here.
                try { if (tskMonitorEMG != null) tskMonitorEMG.Dispose(); } catch { }
                // The final result is logged as JSON on every path, because finally also runs
                // after the early returns.
                ReportWords(InstrumentMessageStr.PositionStr + JsonConvert.SerializeObject(result));
            }
            // Reached only after the catch, returning the failed result with the exception text.
            return result;
        }
    }
}
