/*
 * Mix runs one liquid-mixing operation on a single pipetting arm. It checks machine state and
 * parameters, range-checks every target position and confirms a tip is mounted, all before any
 * axis moves. It then settles Z and STip, travels XY to the well, optionally pre-aspirates, and
 * repeats aspirate/dispense cycles between a bottom and a top height. After that it returns any
 * pre-aspirated volume and retracts Z. There are two mixing modes: a WIP mode driven by per-index
 * arrays repeated wipTimes times, and a plain mode driven by scalar settings. Each motion step is
 * followed by CheckAndResponseInterruptSignal, and a background LightFlash task runs until the
 * finally block cancels it.
 */
using DriverLibrary;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// 混合
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override HxResult Mix(MixMParam param)
        {
            // The result starts as Fail, so every early return below reports failure with only
            // AlarmInfo set; only the end of a full run sets Success.
            SetLanguage();
            // rst is handed to CheckAxisPosIsInRange, CheckTipPosIsInRange and
            // CheckAndResponseInterruptSignal as an out argument, so after any of those calls it
            // may be a different object from the one created here.
            HxResult rst = new HxResult();
            rst.Result = ResultType.Fail;
            // stepOk holds the outcome of the most recent motion or tip command; each step
            // overwrites it, and a false value ends the run with a step-specific alarm.
            bool stepOk = false;
            // Filled by ref from CheckTipMound below; it stays false if that call does not set it.
            bool isMounded = false;
            // Shared by the pre-aspiration step and both mixing branches, so a tip index matched
            // in one step carries over and is not re-matched in the next.
            float prevTipInx = 0f;
            //建立取消移动的CancellationTokenSource
            CancellationTokenSource AbortWaitCancellationTokenSource = new CancellationTokenSource();
            //初始化任务
            Task task = null;
            // Resets the interrupt command held statically on MachineBase to None before any step
            // runs, so the interrupt checks below start from no pending command.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The full parameter set is written to the debug output before any validation, which
            // shows what was requested even when the call is rejected.
            Debug.WriteLine($"Mix param:{param.ToJsonString()}");
            try
            {
                // The four state checks run in this fixed order, so the first failing one decides
                // the alarm text; for example, a machine that is both not homed and in emergency
                // stop reports NotGoHome.
                if (!Connected)
                {
                    rst.AlarmInfo = GetConnectInfo();
                    return rst;
                }
                if (!isInitialize)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.NotInitMachine;
                    return rst;
                }
                if (!isHome)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.NotGoHome;
                    return rst;
                }
                if (isEMGStop)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.EMGStop;
                    return rst;
                }
                // Passed by ref to every Aspirate and Dispense call; its value is never copied
                // into rst.AlarmCode.
                DriverLibrary.AlarmCodeType alarmCode = default(DriverLibrary.AlarmCodeType);

                //初始化移液轴
                int armID = ArmIds.FindIndex(ids => param.ArmId == ids) + 1;
                // armID is the 1-based position of param.ArmId in ArmIds, for example ArmIds [a,
                // b] with ArmId b gives FindIndex 1 and armID 2. An id not in the list makes
                // FindIndex return -1, so armID becomes 0.
                DriverLibrary.AxisSet armAxes = _axesComp.GetAxisSet(armID);
                if (armAxes == null || armID > ArmNum)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.ArmIDError;
                    return rst;
                }
                // The arm and velocity ratio are applied here, before the parameter checks that
                // follow, so a later parameter error still leaves these settings in place.
                _axesComp.SetCurrentAxisSetIndex(armID);
                _axesComp.SetMoveVelRatio(5);
                // Offsets are measured inward from both ends of the range SrcTipPos to
                // SrcTipLimitPos, so SrcTipPos may not be greater than SrcTipLimitPos.
                if (param.SrcTipPos > param.SrcTipLimitPos)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.SourceTipPosOutList;
                    return rst;
                }
                // After this check MixVolume and MixCycles are both positive, so the later tests
                // for MixVolume > 0 and MixCycles > 0 hold on every path that gets past it.
                if (param.MixVolume <= 0 || param.MixCycles <= 0)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.WIPvolumeOrCyclesErr;
                    return rst;
                }
                // The mix volume may not exceed TransSpeed when TransSpeed is non-zero. A
                // TransSpeed of 0 disables this check.
                if (param.MixVolume > 0 && param.MixCycles > 0 && param.TransSpeed != 0 && param.MixVolume > param.TransSpeed)
                {
                    // The alarm text is followed by the actual volume and the limit, for example a
                    // MixVolume of 120 against a TransSpeed of 100 appends "120, Limit:100".
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.WIPflowVolumeErr + string.Format("{0}, Limit:{1}", param.MixVolume, param.TransSpeed);
                    return rst;
                }
                // Every target Z height is collected up front, including both well limits and the
                // offset heights, so a range error is reported before anything moves.
                List<AxisPos> axisPoss = new List<AxisPos>();
                // Plunger targets go in a list separate from the axis targets because
                // CheckTipPosIsInRange checks them instead of CheckAxisPosIsInRange.
                List<AxisPos> tipPoss = new List<AxisPos>();
                axisPoss.Add(new AxisPos(armAxes.X, param.X));
                axisPoss.Add(new AxisPos(armAxes.Y, param.Y));
                axisPoss.Add(new AxisPos(armAxes.Z, param.SrcTipPos));
                axisPoss.Add(new AxisPos(armAxes.Z, param.SrcTipLimitPos));
                // The plunger has to hold the mix volume plus the pre-aspirated volume at once, so
                // their sum is the value range-checked.
                tipPoss.Add(new AxisPos(armAxes.Aspirate, param.MixVolume + param.PreSuckVolume));
                // Option 1 measures the offset down from SrcTipPos and option 2 up from
                // SrcTipLimitPos. For example, with SrcTipPos 10, SrcTipLimitPos 50 and an offset
                // of 5, option 1 gives 15 and option 2 gives 45. Any other option adds no height
                // to check here.
                if (param.MixVolume > 0 && param.MixCycles > 0)
                {
                    if (param.MixBottomOption == 1)
                        axisPoss.Add(new AxisPos(armAxes.Z, param.SrcTipPos + param.MixBottom_bottomOffset));
                    else if (param.MixBottomOption == 2)
                        axisPoss.Add(new AxisPos(armAxes.Z, param.SrcTipLimitPos - param.MixBottom_bottomOffset));
                    if (param.MixTopOption == 1)
                        axisPoss.Add(new AxisPos(armAxes.Z, param.SrcTipPos + param.MixTop_topOffset));
                    else if (param.MixTopOption == 2)
                        axisPoss.Add(new AxisPos(armAxes.Z, param.SrcTipLimitPos - param.MixTop_topOffset));

                }
                // Axis positions are checked before plunger volumes, so when both are out of range
                // only the axis error is reported.
                if (!CheckAxisPosIsInRange(axisPoss, rst, out rst))
                    return rst;
                if (!CheckTipPosIsInRange(tipPoss, rst, out rst))
                    return rst;

                // Both the call result and the out flag must be true; either one false means there
                // is no usable tip mounted.
                bool tipCheckOk = _tipsComp.CheckTipMound(armAxes.Aspirate, true, ref isMounded);

                if (!tipCheckOk || !isMounded)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.StandardNotMounded;
                    return rst;
                }

                // The light flash task runs until the finally block cancels its token, so every
                // exit path, including exceptions, stops it.
                task = Task.Factory.StartNew(() => LightFlash(AbortWaitCancellationTokenSource.Token), AbortWaitCancellationTokenSource.Token);

                // Each motion step first records the axes it is about to move through
                // SetCurrentMoveAxisNames.
                SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);
                //Z轴运动到Z0
                var armZ = _axesComp.Axes.First(x => x.Name == armAxes.Z);
                // Z is only lowered-to, never raised, when above SrcTipPos. A position within 0.01
                // counts as already there.
                if (armZ.Pos > param.SrcTipPos && Math.Abs(armZ.Pos - param.SrcTipPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);

                    // A failed Z move reports ZretuntToMixPosErr and returns at once, before any
                    // interrupt check.
                    stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipPos, 100, true, 60);
                    if (!stepOk)
                    {
                        rst.AlarmInfo = LangPack.CurrentLanguageContent.ZretuntToMixPosErr;
                        return rst;
                    }
                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                        return rst;
                }
                // Like the Z lookup above, First throws when no axis has this name; the catch then
                // turns the exception text into the alarm.
                var armSTip = _axesComp.Axes.First(x => x.Name == armAxes.STip);
                // The STip axis is returned to 0 only when it is positive by more than 0.01.
                if (armSTip.Pos > 0 && Math.Abs(armSTip.Pos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxes.STip }, true);
                    // Only a positive STip position is driven back; a zero or negative position is
                    // left as it is.
                    stepOk = _axesComp.RunToPos_Old(armAxes.STip, 0f, 100, true, 60);
                    if (!stepOk)
                    {
                        rst.AlarmInfo = LangPack.CurrentLanguageContent.STipretuntToZeroErr;
                        return rst;
                    }
                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                        return rst;
                }

                SetCurrentMoveAxisNames(new string[] { armAxes.X, armAxes.Y }, true);
                // XY travel to the well centre happens only after the Z and STip adjustments, so
                // those axes are settled before the arm moves sideways.
                stepOk = _axesComp.RunToPos_Old(armAxes.X, armAxes.Y, param.X, param.Y, 100, true);
                if (!stepOk)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.XYmixPositionErr;
                    return rst;
                }
                if (!CheckAndResponseInterruptSignal(rst, out rst))
                    return rst;
                //Tip 轴预吸取
                if (param.PreSuckVolume > 0)
                {
                    // prevTipInx starts at 0, so a SelectedTipInx of 0 is never explicitly matched
                    // here.
                    if (prevTipInx != param.SelectedTipInx)
                    {
                        // AutoMatchTipPos is called with the selected tip index before the plunger
                        // moves; a failure here reports TipInitErr rather than an aspirate error.
                        stepOk = _tipsComp.AutoMatchTipPos(armAxes.Aspirate, param.SelectedTipInx, 0, 0);
                        if (!stepOk)
                        {
                            rst.AlarmInfo = LangPack.CurrentLanguageContent.TipInitErr;
                            return rst;
                        }
                        prevTipInx = param.SelectedTipInx;
                    }
                    SetCurrentMoveAxisNames(new string[] { armAxes.Aspirate }, true);
                    // The pre-aspirated volume stays in the tip for the whole mixing phase and is
                    // only dispensed by the separate step after mixing.
                    stepOk = _tipsComp.Aspirate(ref alarmCode, armAxes.Aspirate, param.PreSuckVolume, false, true);
                    if (!stepOk)
                    {
                        rst.AlarmInfo = LangPack.CurrentLanguageContent.TipPreAspirateErr;
                        return rst;
                    }
                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                        return rst;
                }
                // This flag aborts after the pre-aspiration, so the tip may still hold
                // PreSuckVolume when it returns.
                if (param.NoMotionParamSet)
                {
                    // NoMotionParamSet is also reported when a per-cycle bottom or top option is
                    // neither 1 nor 2.
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.NoMotionParamSet;
                    return rst;
                }
                //重复混匀
                if (param.MixVolume > 0 && param.MixCycles > 0)
                {
                    if (param.isEnbaleWIP)
                    {
                        // The outer loop picks the per-index settings and the inner loop repeats
                        // the cycle, so there are wipTimes × MixCycles aspirate/dispense pairs in
                        // all, for example 3 × 2 = 6. With wipTimes 0 no mixing happens and the
                        // arm only returns to the well centre.
                        for (int i = 0; i < param.wipTimes; i++)
                        {
                            for (int time = 0; time < param.MixCycles; time++)
                            {
                                SetCurrentMoveAxisNames(new string[] { armAxes.X, armAxes.Y }, true);
                                // The offsets are percentages of half the hole spacing. For
                                // example, with spacing 9 and an offset of 50, the result is 9 / 2
                                // * 50 * 0.01 = 2.25 from the well centre. The Y offset also uses
                                // NormalHoleSpacing_X. Every per-index array must hold at least
                                // wipTimes entries, or the index throws and the catch reports the
                                // exception text.
                                stepOk = _axesComp.RunToPos_Old(armAxes.X, armAxes.Y, param.X + param.NormalHoleSpacing_X / 2 * param.ManualXPosOffset_X[i] * 0.01f, param.Y + param.NormalHoleSpacing_X / 2 * param.ManualYPosOffset_Y[i] * 0.01f, 30, true);
                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.XYmixPositionErr;
                                    rst.Result = ResultType.Fail;
                                    return rst;
                                }
                                if (!CheckAndResponseInterruptSignal(rst, out rst))
                                    return rst;

                                // The Z move to the bottom height is skipped after the first cycle
                                // when the bottom and top settings are equal, because Z is already
                                // there. The first cycle always moves.
                                if (!(param.MixBottomOptions[i] == param.MixTopOptions[i] && param.MixBottom_bottomOffsets[i] == param.MixTop_topOffsets[i]) || time == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);
                                    // The bottom height for index i follows the same option rule
                                    // as the range check, but uses MixBottomOptions[i] and
                                    // MixBottom_bottomOffsets[i] instead of the scalar values
                                    // checked earlier.
                                    if (param.MixBottomOptions[i] == 1)
                                        stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipPos + param.MixBottom_bottomOffsets[i], 100, true, 60);
                                    else if (param.MixBottomOptions[i] == 2)
                                        stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipLimitPos - param.MixBottom_bottomOffsets[i], 100, true, 60);
                                    else
                                    {
                                        rst.AlarmInfo = LangPack.CurrentLanguageContent.NoMotionParamSet;
                                        return rst;
                                    }
                                    if (!stepOk)
                                    {
                                        rst.AlarmInfo = LangPack.CurrentLanguageContent.ZmixCmdErr;
                                        return rst;
                                    }
                                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                                        return rst;
                                }
                                // The tip profile index is switched only when it differs from the
                                // last one applied, so prevTipInx caches the current match across
                                // cycles.
                                if (prevTipInx != param.PerOpenNoMixVolume[i])
                                {
                                    // In the WIP branch, the value from PerOpenNoMixVolume[i] is
                                    // passed as the tip index for the aspirate, while
                                    // PerClosedNoMixVolume[i] is used for the dispense below.
                                    stepOk = _tipsComp.AutoMatchTipPos(armAxes.Aspirate, param.PerOpenNoMixVolume[i], 0, 0);
                                    if (!stepOk)
                                    {
                                        rst.AlarmInfo = LangPack.CurrentLanguageContent.TipInitErr;
                                        return rst;
                                    }
                                    prevTipInx = param.PerOpenNoMixVolume[i];
                                }
                                SetCurrentMoveAxisNames(new string[] { armAxes.Aspirate }, true);
                                // Aspirates only MixVolume, so the plunger holds MixVolume plus
                                // PreSuckVolume at this point, which is the sum range-checked
                                // earlier.
                                stepOk = _tipsComp.Aspirate(ref alarmCode, armAxes.Aspirate, param.MixVolume, false, false);
                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.TipAspirateErr;
                                    return rst;
                                }
                                if (!CheckAndResponseInterruptSignal(rst, out rst))
                                    return rst;

                                // The top Z move runs only when the bottom and top settings
                                // differ. When they are equal, aspirate and dispense happen at the
                                // same height.
                                if (param.MixBottomOptions[i] != param.MixTopOptions[i] || !(param.MixBottom_bottomOffsets[i] == param.MixTop_topOffsets[i]))
                                {
                                    SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);
                                    if (param.MixTopOptions[i] == 1)
                                        stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipPos + param.MixTop_topOffsets[i], 100, true, 60);
                                    else if (param.MixTopOptions[i] == 2)
                                        stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipLimitPos - param.MixTop_topOffsets[i], 100, true, 60);
                                    else
                                    {
                                        rst.AlarmInfo = LangPack.CurrentLanguageContent.NoMotionParamSet;
                                        return rst;
                                    }
                                    if (!stepOk)
                                    {
                                        rst.AlarmInfo = LangPack.CurrentLanguageContent.ZmixCmdErr;
                                        return rst;
                                    }
                                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                                        return rst;
                                }
                                SetCurrentMoveAxisNames(new string[] { armAxes.X, armAxes.Y }, true);
                                // The dispense point uses PerOpenYPosOffset_X and DisYPosOffset_Y,
                                // so aspirate and dispense can happen at different points in the
                                // well. For example, with spacing 8, aspirate offsets 0/0 and
                                // dispense offsets 25/-25, the tip moves from the centre to X+1,
                                // Y-1.
                                stepOk = _axesComp.RunToPos_Old(armAxes.X, armAxes.Y, param.X + param.NormalHoleSpacing_X / 2 * param.PerOpenYPosOffset_X[i] * 0.01f, param.Y + param.NormalHoleSpacing_X / 2 * param.DisYPosOffset_Y[i] * 0.01f, 30, true);
                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.XYmixPositionErr;
                                    rst.Result = ResultType.Fail;
                                    return rst;
                                }
                                if (!CheckAndResponseInterruptSignal(rst, out rst))
                                    return rst;
                                // When PerOpenNoMixVolume[i] and PerClosedNoMixVolume[i] differ,
                                // AutoMatchTipPos runs twice in every cycle; when they are equal
                                // it runs only once, on the first cycle of that index.
                                if (prevTipInx != param.PerClosedNoMixVolume[i])
                                {
                                    stepOk = _tipsComp.AutoMatchTipPos(armAxes.Aspirate, param.PerClosedNoMixVolume[i], 0, 0);
                                    if (!stepOk)
                                    {
                                        rst.AlarmInfo = LangPack.CurrentLanguageContent.TipInitErr;
                                        return rst;
                                    }
                                    prevTipInx = param.PerClosedNoMixVolume[i];
                                }
                                SetCurrentMoveAxisNames(new string[] { armAxes.Aspirate }, true);
                                // Dispenses exactly MixVolume at the top height, so after each
                                // cycle only PreSuckVolume remains in the tip.
                                stepOk = _tipsComp.Dispense(ref alarmCode, armAxes.Aspirate, param.MixVolume, 0, false);
                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.TipDispenseErr;
                                    return rst;
                                }
                                if (!CheckAndResponseInterruptSignal(rst, out rst))
                                    return rst;
                            }
                        }

                        // Always true here, since this block is inside the same condition. The arm
                        // returns to the well centre after the WIP offsets.
                        if (param.isEnbaleWIP)
                        {
                            SetCurrentMoveAxisNames(new string[] { armAxes.X, armAxes.Y }, true);
                            // After all offset cycles the arm goes back to param.X, param.Y, where
                            // the final dispense and Z retract then take place.
                            stepOk = _axesComp.RunToPos_Old(armAxes.X, armAxes.Y, param.X, param.Y, 30, true);
                            if (!stepOk)
                            {
                                rst.AlarmInfo = LangPack.CurrentLanguageContent.XYmixPositionErr;
                                rst.Result = ResultType.Fail;
                                return rst;
                            }
                            if (!CheckAndResponseInterruptSignal(rst, out rst))
                                return rst;
                        }
                    }
                    else
                    {

                        // The plain branch uses the scalar bottom and top settings and the
                        // offset-free well position for every cycle, so XY does not move between
                        // cycles.
                        for (int i = 0; i < param.MixCycles; i++)
                        {
                            // Same rule as in the WIP branch: the bottom Z move runs on cycle 0
                            // and on every cycle where bottom and top differ. A MixBottomOption
                            // that is neither 1 nor 2 fails with NoMotionParamSet.
                            if (!(param.MixBottomOption == param.MixTopOption && param.MixBottom_bottomOffset == param.MixTop_topOffset && i != 0))
                            {
                                SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);
                                if (param.MixBottomOption == 1)
                                    stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipPos + param.MixBottom_bottomOffset, 100, true, 60);
                                else if (param.MixBottomOption == 2)
                                    stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipLimitPos - param.MixBottom_bottomOffset, 100, true, 60);
                                else
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.NoMotionParamSet;
                                    return rst;
                                }

                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.ZmixCmdErr;
                                    return rst;
                                }
                                if (!CheckAndResponseInterruptSignal(rst, out rst))
                                    return rst;
                            }
                            if (prevTipInx != param.SelectedTipInx)
                            {
                                // SelectedTipInx is matched for the aspirate and
                                // SelectedDispenseTipInx for the dispense. When the two differ,
                                // each cycle switches the tip profile twice; when they are equal,
                                // only the first cycle switches it.
                                stepOk = _tipsComp.AutoMatchTipPos(armAxes.Aspirate, param.SelectedTipInx, 0, 0);
                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.TipInitErr;
                                    return rst;
                                }
                                prevTipInx = param.SelectedTipInx;
                            }
                            SetCurrentMoveAxisNames(new string[] { armAxes.Aspirate }, true);
                            stepOk = _tipsComp.Aspirate(ref alarmCode, armAxes.Aspirate, param.MixVolume, false, false);
                            if (!stepOk)
                            {
                                rst.AlarmInfo = LangPack.CurrentLanguageContent.TipAspirateErr;
                                return rst;
                            }
                            if (!CheckAndResponseInterruptSignal(rst, out rst))
                                return rst;

                            // When the bottom and top settings are equal, this Z move is skipped
                            // and the dispense happens at the bottom height. For example, with
                            // both set to option 1 and offset 5, every cycle aspirates and
                            // dispenses at SrcTipPos + 5.
                            if (!(param.MixBottomOption == param.MixTopOption && param.MixBottom_bottomOffset == param.MixTop_topOffset))
                            {
                                SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);
                                if (param.MixTopOption == 1)
                                    stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipPos + param.MixTop_topOffset, 100, true, 60);
                                else if (param.MixTopOption == 2)
                                    stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipLimitPos - param.MixTop_topOffset, 100, true, 60);
                                else
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.NoMotionParamSet;
                                    return rst;
                                }

                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.ZmixCmdErr;
                                    return rst;
                                }
                                if (!CheckAndResponseInterruptSignal(rst, out rst))
                                    return rst;
                            }
                            // As in the aspirate step, the index is compared with prevTipInx,
                            // which may already hold this value from the pre-aspiration or from an
                            // earlier cycle.
                            if (prevTipInx != param.SelectedDispenseTipInx)
                            {
                                stepOk = _tipsComp.AutoMatchTipPos(armAxes.Aspirate, param.SelectedDispenseTipInx, 0, 0);
                                if (!stepOk)
                                {
                                    rst.AlarmInfo = LangPack.CurrentLanguageContent.TipInitErr;
                                    return rst;
                                }
                                prevTipInx = param.SelectedDispenseTipInx;
                            }
                            SetCurrentMoveAxisNames(new string[] { armAxes.Aspirate }, true);
                            // Each cycle dispenses only the mix volume; the pre-aspirated volume
                            // is returned by the separate step after mixing. For example, with
                            // MixVolume 100 and PreSuckVolume 20, every cycle dispenses 100.
                            stepOk = _tipsComp.Dispense(ref alarmCode, armAxes.Aspirate, param.MixVolume, 0, false);
                            if (!stepOk)
                            {
                                rst.AlarmInfo = LangPack.CurrentLanguageContent.TipDispenseErr;
                                return rst;
                            }
                            if (!CheckAndResponseInterruptSignal(rst, out rst))
                                return rst;
                        }
                    }
                }
                //Tip 轴分液
                if (param.PreSuckVolume > 0)
                {

                    // The interrupt is checked before the final dispense so an operator stop is
                    // honoured before more liquid moves.
                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                        return rst;
                    SetCurrentMoveAxisNames(new string[] { armAxes.Aspirate }, true);
                    // No AutoMatchTipPos precedes this dispense, so it uses whichever tip index
                    // was matched last, which in both mixing modes is the dispense index of the
                    // final cycle.
                    stepOk = _tipsComp.Dispense(ref alarmCode, armAxes.Aspirate, param.PreSuckVolume, 0, false);
                    if (!stepOk)
                    {
                        // This step has its own alarm, TipDispenseErrWhenDispense, so a failed
                        // return of the pre-aspirated volume can be told apart from a failed mix
                        // dispense.
                        rst.AlarmInfo = LangPack.CurrentLanguageContent.TipDispenseErrWhenDispense;
                        return rst;
                    }
                    if (!CheckAndResponseInterruptSignal(rst, out rst))
                        return rst;
                }

                //Z轴移开
                SetCurrentMoveAxisNames(new string[] { armAxes.Z }, true);
                // Z is retracted to SrcTipPos so the arm leaves the well before reporting Success.
                stepOk = _axesComp.RunToPos_Old(armAxes.Z, param.SrcTipPos, 100, true, 60);
                // Z goes back to SrcTipPos even if it was never lowered from there, because the
                // mixing loops moved it to the offset heights.
                if (!stepOk)
                {
                    rst.AlarmInfo = LangPack.CurrentLanguageContent.ZretuntToMixPosErr;
                    return rst;
                }
                if (!CheckAndResponseInterruptSignal(rst, out rst))
                    return rst;

                // rbStop is always true at this point, since every earlier false returned.
                rst.Result = stepOk ? ResultType.Success : ResultType.Fail;

                // AlarmCode is set to None only here; failure paths leave whatever value rst
                // already held.
                if (stepOk) rst.AlarmCode = DriverLibrary.AlarmCodeType.None;
            }
            catch (Exception ex)
            {
                // On an exception the result stays Fail and the full exception text becomes the
                // alarm.
                rst.AlarmInfo = ex.ToString();
            }
            finally
            {
                // The cancel runs before Dispose. Dispose can throw when the task has not
                // finished, so that error is ignored.
                AbortWaitCancellationTokenSource.Cancel();
                // The inner try keeps a Dispose failure from escaping the finally block and
                // replacing the result already built.
                try
                {
                    if (task != null)
                    {
                        // Dispose is called right after Cancel without waiting for the task, which
                        // is why the surrounding catch is needed.
                        task.Dispose();
                    }
                }
                catch (Exception)
                { }
                // Placed in the finally block so the final result is logged on every exit, whether
                // an early return, the full run or an exception.
                Debug.WriteLine($"Mix:{rst.ToJsonString()}");
            }
            // Reached only when the catch has run; every other path returns from inside the try,
            // after the finally block has run.
            return rst;
        }
    }
}
