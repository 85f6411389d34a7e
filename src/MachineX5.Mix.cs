/*
 * Runs one liquid-mixing operation on a single arm of MachineX5. It starts by copying and
 * normalizing the request, rejecting bad input and checking every target position and the tip
 * mounts before anything moves. It then moves other Z axes, the rotate axis and the gripper out of
 * the way and puts X and the tip Y axes over the well. Optionally it takes in an air gap and runs
 * liquid detection, with retries and an error-handling mode for channels that fail. It then
 * repeats aspirate and dispense for each step and cycle, pushes the air gap back out and lifts the
 * tips to SafeZ. A background interrupt monitor runs from after the mount check until the finally
 * block cancels it and waits for it, and every hardware call is followed by an interrupt check
 * that can end the method early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// Mix never lets an exception escape: the catch turns any exception into AlarmInfo text.
        /// Every return before the final block leaves Result as Fail, so a caller can rely on
        /// Result alone to tell success. The finally block always stops the monitor task and logs
        /// the final result, whichever return path was taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParamSH param)
        {
            SetLanguage();
            // Result starts as Fail and Information carries the sequence id for logs. Only the
            // last lines of the try block set Success, so each early return reports failure with
            // whatever AlarmInfo was set just before it.
            HxResult result = new HxResult() { Information = $"Mix:{param.SequenceId}", Result = ResultType.Fail };
            bool ok = false;
            bool stateMatched = false;
            bool moveTimeout = false;
            // err is filled by Aspirate, Dispense and SOPALiqDet through ref, with one
            // AlarmCodeType per tip in the order of the tip list passed to that call.
            AlarmCodeType[] err = null;
            Task task = null;
            List<string> mounterr = null;
            // This token source is shared with the background monitor task started later. The
            // finally block cancels it and waits for the task, so the monitor never outlives this
            // call.
            var cts = new CancellationTokenSource();
            // currentInterruptCammand is static on MachineBase, so it is shared by every machine
            // instance. Setting it to None here means the interrupt checks below only see commands
            // raised during this operation.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            var paramJson = param.JsonSerializer();
            LogInfo("MixParam:" + paramJson);
            // DeserializeObject builds a new MixMParamSH from the logged JSON. All the
            // normalization and the later writes to param (ChannelCount, TargetZ, LiquidLevel and
            // the rest) therefore go to that new object and not to the instance the caller passed
            // in.
            param = JsonConvert.DeserializeObject<MixMParamSH>(paramJson);
            param.TipsNO = SortChannels(param.TipsNO);
            param.TipSpacing = RoundValues(param.TipSpacing);
            NormalizeValues(param.TipPosZ);
            // ExecuteCount is forced to 1 on the working copy, whatever value the caller sent.
            param.ExecuteCount = 1;
            // This is logged a second time after sorting, rounding and normalizing, so the log
            // holds both the request as received and the values actually used.
            LogInfo("MixParamCheck:" + param.JsonSerializer());
            try
            {
                #region 参数检查
                // The four machine-state checks run in this order: connection, initialization,
                // homing, emergency stop. Each returns before any axis moves or the monitor task
                // starts.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = KitMsgRes.M0000.NoInit;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = KitMsgRes.M0000.NoHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = KitMsgRes.M0000.EMGStop;
                    return result;
                }
                // FindIndex returns -1 for an unknown ArmId, so armIndex becomes 0; the null/ArmNum
                // check below relies on slot 0 of _axesComp giving null or an out-of-range arm.
                var armIndex = ArmIds.FindIndex(i => i == param.ArmId) + 1;
                // _axesComp.GetValue is given the 1-based arm position, and the result is cast to
                // AxisSet. Every later axis and tip name for this operation comes from this set.
                var axes = (AxisSet)_axesComp.GetValue(armIndex);

                if (axes == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = KitMsgRes.M5000.NoArmId;
                    return result;
                }
                // SafeZ may not be greater than the smallest TipPosZ. For example, SafeZ 10 with
                // TipPosZ {50, 48} passes, and SafeZ 60 fails. Min() runs before the TipsNO
                // checks, so an empty TipPosZ throws here, and the catch block reports that
                // exception.
                if (param.SafeZ > param.TipPosZ.Min())
                {
                    result.AlarmInfo = KitMsgRes.M5000.MixVToBig;
                    return result;
                }
                // Zero is allowed for both values. A zero Volume skips the mixing loops later, and
                // a zero PreAspVol skips the air-gap aspirate and its matching dispense.
                if (param.PreAspVol < 0 || param.Volume < 0)
                {
                    result.AlarmInfo = KitMsgRes.M5000.MixVPreToBig;
                    return result;
                }
                // This check and the next two share one message. Together they require at least
                // one channel, no negative spacing and exactly one TipPosZ entry per channel,
                // because later code reads TipPosZ by each channel's index in TipsNO.
                if (param.TipsNO == null || param.TipsNO.Length == 0)
                {
                    result.AlarmInfo = $"{KitMsgRes.M5000.MixChannelSum}";
                    return result;
                }
                if (param.TipSpacing.Any(x => x < 0f))
                {
                    result.AlarmInfo = $"{KitMsgRes.M5000.MixChannelSum}";
                    return result;
                }
                if (param.TipsNO.Length != param.TipPosZ.Length)
                {
                    result.AlarmInfo = $"{KitMsgRes.M5000.MixChannelSum}";
                    return result;
                }
                // ChannelCount is set only after the length checks, so it always equals both
                // TipsNO.Length and TipPosZ.Length.
                param.ChannelCount = param.TipsNO.Length;

                // Detection needs a window whose start is strictly smaller than its end. For
                // example, DetectStartZ 30 with DetectEndZ 80 passes, and 80 with 80 fails.
                if (param.IsLiquidDetection && param.DetectStartZ >= param.DetectEndZ)
                {
                    result.AlarmInfo = KitMsgRes.M5000.MixChannelSum + "0084";
                    return result;
                }
                if (param.IsLiquidDetection)
                {
                    // With detection and liquid following both on, every step must have
                    // SnakeOrOddNumber 0. The loop runs MixStepCount times, so SnakeOrOddNumber
                    // needs at least that many entries, or the catch block reports the index
                    // error.
                    for (int i = 0; i < param.MixStepCount; i++)
                    {
                        if (param.IsLiquidFollow && param.SnakeOrOddNumber[i] != 0)
                        {
                            result.AlarmInfo = $"{KitMsgRes.M5000.MixChannelSum}";
                            return result;
                        }
                    }
                }
                // Following is refused without detection. Together with the loop above, this means
                // following only runs with detection on and a SnakeOrOddNumber of 0 for every
                // step.
                if (!param.IsLiquidDetection && param.IsLiquidFollow)
                {
                    result.AlarmInfo = KitMsgRes.M5000.MixChannelSum + "0085";
                    return result;
                }
                #endregion

                #region 组装动作数据
                // This TargetZ value is captured as the W component of every packCurrentTip point.
                // The W of the first point is later the Y target passed to _tipsComp.MoveAbsY,
                // both for the base position and for the percentage offsets in the mix loop.
                param.TargetZ = param.TipPosY - 27f + GetChannelOffset(param.TipsNO, param.TipSpacing);
                // Array.IndexOf finds each channel's position in TipsNO, so TipPosZ is matched by
                // list position, not by channel number. If a channel number appears twice, IndexOf
                // returns the first match and both entries get the first Z.
                var packCurrentTip = param.TipsNO.Select(i => new Point3D(param.TipPosX, param.TipPosY, param.TipPosZ[Array.IndexOf(param.TipsNO, i)], param.TargetZ)).ToArray();
                // OffsetZ is the mean channel Z. For example, Z values {40, 42, 44} give 42.
                // TargetZ is then replaced by the first channel's Z, while the points keep the
                // earlier value in W.
                param.OffsetZ = packCurrentTip.Select(x => x.Z).Average();
                param.TargetZ = packCurrentTip[0].Z;
                // LiquidLevel starts as the per-channel TipPosZ values. Without detection these
                // stay the liquid levels used for type-0 Z targets. With detection they are
                // replaced by the measured positions.
                param.LiquidLevel = packCurrentTip.Select(x => x.Z).ToArray();
                LogInfo("MixParamCalc:" + param.JsonSerializer());
                // Three per-channel Z arrays are built in TipsNO order. Top uses WasteTipPosZ for
                // every channel, bottom uses each channel's own TipPosZ, and limit uses LimitZ for
                // every channel. Type-1 and type-2 step offsets are measured from top and bottom,
                // and liquid height is measured against limit.
                var targetTop = new Point3D(param.TipPosX, param.TipPosY, param.WasteTipPosZ, 0f);
                var packTopTip = param.TipsNO.Select(i => new Point3D(targetTop.X, targetTop.Y, targetTop.Z, targetTop.W)).ToArray();
                var packTopZ = packTopTip.Select(x => x.Z).ToArray();
                var targetBottom = new Point3D(param.TipPosX, param.TipPosY, param.TipPosZ[0], 0f);
                var packBottomTip = param.TipsNO.Select(i => new Point3D(targetBottom.X, targetBottom.Y, param.TipPosZ[Array.IndexOf(param.TipsNO, i)], targetBottom.W)).ToArray();
                var packBottomZ = packBottomTip.Select(x => x.Z).ToArray();
                var targetLimit = new Point3D(param.TipPosX, param.TipPosY, param.LimitZ, 0f);
                var packLimitTip = param.TipsNO.Select(i => new Point3D(targetLimit.X, targetLimit.Y, targetLimit.Z, targetLimit.W)).ToArray();
                var packLimitZ = packLimitTip.Select(x => x.Z).ToArray();
                // Arrays are reference types, so liquidLevels and param.LiquidLevel are the same
                // array until liquidLevels is reassigned after detection. The result is stored
                // back into param at the end of the detection block.
                float[] liquidLevels = param.LiquidLevel;
                // TipsNO holds 1-based channel numbers, so the first channel maps to TipsAll[n -
                // 1]. Only this first channel's tip is used for the length check below.
                HXTip tip = (HXTip)_tipsComp.GetValue(axes.TipsAll[param.TipsNO[0] - 1]);
                // The sum of mix volume and air-gap volume is compared directly with TipLength.
                // For example, Volume 180 plus PreAspVol 20 gives 200, which fails against a
                // TipLength of 190.
                float suckWaterHeigh = param.Volume + param.PreAspVol;
                if (suckWaterHeigh > tip.TipLength)
                {
                    result.AlarmInfo = string.Format("{0}:{1}", tip.Name, suckWaterHeigh) + KitMsgRes.M5000.SuckWaterHeigh;
                    return result;
                }

                // gotargetsp1 holds the X target and is checked as an axis range. gotargetsp2
                // collects the tip Y targets and every Z the first channel may visit, and is
                // checked as a tip range. Both checks run before any hardware motion.
                List<AxisPos> gotargetsp1 = new List<AxisPos>();
                List<AxisPos> gotargetsp2 = new List<AxisPos>();
                gotargetsp1.Add(new AxisPos(axes.XAxis, param.TipPosX));
                gotargetsp2.Add(new AxisPos(axes.TipYAxisAll[0], packCurrentTip[0].Y));
                // The last tip Y axis is picked with _tipsComp.TipsAll.Count - 1 and is given the
                // W value of the first point, while the first tip Y axis is given its Y.
                gotargetsp2.Add(new AxisPos(axes.TipYAxisAll[_tipsComp.TipsAll.Count - 1], packCurrentTip[0].W));
                // The X check returns early, so a bad X fails before the Z targets are even
                // gathered.
                if (!CheckAxisPosIsInRange(gotargetsp1, result, out result)) return result;
                gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.SafeZ));
                gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.TipPosZ[0]));
                // For each step, the aspirate Z (ChannelType) and dispense Z (SnakeOrOddNumber)
                // are added when their type is 1 or 2. Type 1 is WasteTipPosZ plus the offset, and
                // type 2 is TipPosZ[0] minus the offset. For example, WasteTipPosZ 20 with
                // TipSpaceZ 5 gives 25. Type 0 depends on the liquid level, which is only known
                // after detection, so it is not checked here.
                if (param.MixCycles > 0)
                {
                    for (int i = 0; i < param.MixStepCount; i++)
                    {
                        if (param.ChannelType[i] == 1)
                            gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.WasteTipPosZ + param.TipSpaceZ[i]));
                        else if (param.ChannelType[i] == 2)
                            gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.TipPosZ[0] - param.TipSpaceZ[i]));
                        if (param.SnakeOrOddNumber[i] == 1)
                            gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.WasteTipPosZ + param.TipSpaceZP[i]));
                        else if (param.SnakeOrOddNumber[i] == 2)
                            gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.TipPosZ[0] - param.TipSpaceZP[i]));
                    }
                }
                if (param.IsLiquidDetection)
                {
                    // With detection on, the deepest detection target is also range-checked on the
                    // first channel's Z axis.
                    gotargetsp2.Add(new AxisPos(axes.ZAxisAll[param.TipsNO[0] - 1], param.DetectEndZ));
                }
                if (!CheckTipPosIsInRange(gotargetsp2, result, out result)) return result;
                #endregion

                // tipNames is a deferred LINQ query. Count(), ElementAt() and Except() run it
                // again on each use, in TipsNO order, and err arrays from calls on tipNames line
                // up with that order.
                var tipNames = param.TipsNO.Select(i => axes.TipsAll[i - 1]);
                // Both the call result and stateMatched must be true. Otherwise mounterr is turned
                // into channel text for the alarm, and the method returns before the monitor task
                // exists.
                ok = _tipsComp.CheckTipMound(tipNames, true, ref stateMatched, ref mounterr);
                if (!ok || !stateMatched)
                {
                    result.AlarmInfo = string.Concat(KitMsgRes.M0000.Mount, ":", string.Join(",", ChannelTranslation.ChannelTransStringForm(mounterr)));
                    return result;
                }
                // The monitor is started only after every check has passed, so the earlier returns
                // leave task null and the finally block has nothing to wait for.
                task = Task.Factory.StartNew(() => BackgroundMonitoringInterrupt(cts.Token), cts.Token);

                #region 动作逻辑
                // channelZAxisNames is used only for its Count(), which equals the channel count,
                // to size the per-tip volume arrays.
                var channelZAxisNames = param.TipsNO.Select(i => (HXAxis)_axesComp.GetValue(axes.ZAxisAll[i - 1])).Select(a => a.Name);
                var zAxes = axes.ZAxisAll.Select(name => (HXAxis)_axesComp.GetValue(name)).ToList();
                // Every Z axis of the arm whose current position is greater than SafeZ is lifted
                // to SafeZ, including channels not used in this mix. For example, SafeZ 10 with
                // positions {5, 30, 12} lifts two tips. Tip names are found by each axis's index
                // in ZAxisAll.
                var lowZAxes = zAxes.FindAll(a => a != null && GetCurrentPos(a) > param.SafeZ);
                var lowTipNames = lowZAxes.Select(a => axes.TipsAll[Array.IndexOf(axes.ZAxisAll, a.Name)]);
                if (lowZAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    ok = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowZAxes.Count()).ToArray(), 100);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.SuccMove;
                        return result;
                    }
                    // CheckAndResponseInterruptSignal returns false when the operation must stop,
                    // and its out value replaces result. This same pattern follows nearly every
                    // successful motion below.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                var gripperYAxis = _grippersComp.Axes.First(axis => axis.Name == axes.GripperYAxis);
                // The gripper Y position is read once here. The later SafeY comparisons use this
                // snapshot even after X has moved.
                var gripperYPos = GetCurrentPos(gripperYAxis);
                var rotatePos = GetCurrentPos(_axesComp.Axes.First(axis => axis.Name == axes.RotateAxis));
                // Since the first condition already needs a positive value, the rotate axis is
                // sent to 0 only when its position is above 0.01. Zero, tiny and negative
                // positions are left alone.
                if (rotatePos > 0 && Math.Abs(rotatePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.RotateAxis }, true);
                    ok = _axesComp.MoveAbsZ(axes.RotateAxis, 0f, 100, true, 60);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.MoveReversalFail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                var grip = (HXGripper)_grippersComp.GetValue(axes.Gripper);
                var gripZAxis = _grippersComp.Axes.First(axis => axis.Name == axes.GripperZAxis?.Name);
                // The direction of the gripper Z comparison flips when grip.Direction is 3. With
                // Direction 3 the gripper counts as in the way below its SafeZ, and with any other
                // value it counts as in the way above it.
                var gripIsRange = grip.Direction == 3 ? GetCurrentPos(gripZAxis) < grip.SafeZ : GetCurrentPos(gripZAxis) > grip.SafeZ;
                var xAxis = (HXAxis)_axesComp.GetValue(axes.XAxis);
                var x2Axis = (HXAxis)_axesComp.GetValue(axes.X2Axis);
                // The three X flags compare the target X, the current X and the current X2 with
                // the gripper's safe limits. A value more than 0.01 past its limit sets the flag.
                var mIsRange = param.TipPosX - grip.SafeX > 0.01f; // 夹爪1 是否存在碰撞风险
                var xxIsRange = GetCurrentPos(xAxis) - grip.SafeX > 0.01f; // 和 夹爪1 有碰撞风险
                var dxIsRange = GetCurrentPos(x2Axis) - grip.SafeX2 > 0.01f; // 和 夹爪1 有碰撞风险
                // The clearing steps below run only when the gripper Z or one of the X positions
                // is flagged. Otherwise the gripper and X2 are not touched.
                if (gripIsRange || (mIsRange || xxIsRange || dxIsRange))
                {
                    // When nothing is gripped and CheckObjectInHand succeeds with a matching
                    // state, the jaw is driven to 0 if it is more than 0.1 from 0.
                    if (!isGriped)
                    {
                        ok = _grippersComp.CheckObjectInHand(axes.Gripper, false, ref stateMatched, true);
                        if (ok && stateMatched)
                        {
                            var gripJawAxis = _grippersComp.Axes.First(axis => axis.Name == axes.GripperJawAxis);
                            if (Math.Abs(GetCurrentPos(gripJawAxis)) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axes.GripperJawAxis }, true);
                                ok = _grippersComp.MoveAbsZ(axes.Gripper, 0f, 100, 30f, 10);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.MixFail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }
                    // X and X2 are pulled back only when one of them is past its limit, the target
                    // X is also past its limit and the gripper Y is more than 0.1 from SafeY. Each
                    // axis moves to its safe value only if it is flagged and otherwise keeps its
                    // current position. For example, with only X2 flagged, X stays where it is and
                    // X2 goes to SafeX2.
                    if ((xxIsRange || dxIsRange) && mIsRange && Math.Abs(gripperYPos - grip.SafeY) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { axes.XAxis, axes.X2Axis }, true);
                        ok = _axesComp.MoveAbsZxy(axes.XAxis, axes.X2Axis, xxIsRange ? grip.SafeX : GetCurrentPos(xAxis), dxIsRange ? grip.SafeX2 : GetCurrentPos(x2Axis), 100, true);
                        if (!ok)
                        {
                            result.AlarmInfo = KitMsgRes.M5000.XRangePass;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The gripper Y goes to SafeY when the gripper Z or the target X is flagged
                    // and the snapshot Y is more than 0.1 away from SafeY.
                    if (gripIsRange || mIsRange)
                    {
                        if (Math.Abs(gripperYPos - grip.SafeY) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axes.GripperYAxis }, true);
                            ok = _grippersComp.MoveAbsY(axes.Gripper, grip.SafeY, 100, 0f, 60);
                            if (!ok)
                            {
                                result.AlarmInfo = KitMsgRes.M5000.XRangePassGrip;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                // tipSpacing is the same array as param.TipSpacing and is passed to every MoveAbsY
                // call, so the tip spacing stays the same through all the Y moves of the mix.
                var tipSpacing = param.TipSpacing;
                // There are two orderings. With isXYMoveAsync, X starts without waiting, the tip Y
                // axes adjust meanwhile, and then IsMoveStop waits for X. Otherwise Y adjusts
                // first and X then makes a blocking move.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                    ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX, 100);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.TPA1;
                        return result;
                    }
                    var separation = _tipsComp.tips.SeparationDistance;
                    var firstTipY = GetCurrentPos(_tipsComp.GetAxis(axes.TipYAxisAll[param.TipsNO[0] - 1]));
                    bool spacingChanged = false;
                    // The spacing counts as changed if any entry differs from the current
                    // SeparationDistance by more than 0.1. For example, 9.0 against 9.05 is
                    // unchanged, and 9.0 against 9.2 is changed. SeparationDistance is indexed by
                    // the length of tipSpacing.
                    for (int j = 0; j < tipSpacing.Length; j++)
                    {
                        if (Math.Abs(tipSpacing[j] - separation[j]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    // The Y axes move when the first channel's Y is more than 0.1 away from the Y
                    // of the first point, or when the spacing changed. The move target passed is
                    // the W of that point.
                    if (Math.Abs(firstTipY - packCurrentTip[0].Y) > 0.1 || spacingChanged)
                    {
                        SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                        ok = _tipsComp.MoveAbsY(packCurrentTip[0].W, tipSpacing, 100);
                        if (!ok)
                        {
                            result.AlarmInfo = KitMsgRes.M5000.TPA5;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The wait fails either when IsMoveStop returns false or when it reports
                    // moveTimeout. Both cases set the same message and return Fail.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    var separation = _tipsComp.tips.SeparationDistance;
                    var firstTipY = GetCurrentPos(_tipsComp.GetAxis(axes.TipYAxisAll[param.TipsNO[0] - 1]));
                    bool spacingChanged = false;
                    for (int j = 0; j < tipSpacing.Length; j++)
                    {
                        if (Math.Abs(tipSpacing[j] - separation[j]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(firstTipY - packCurrentTip[0].Y) > 0.1 || spacingChanged)
                    {
                        SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                        ok = _tipsComp.MoveAbsY(packCurrentTip[0].W, tipSpacing, 100);
                        if (!ok)
                        {
                            result.AlarmInfo = KitMsgRes.M5000.TPA5;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                    ok = _axesComp.MoveAbsZ(axes.XAxis, param.TipPosX, 100, true, 60);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.TPA1;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #region 吸取空气，避免进入液体
                // The air gap is taken in before any Z descent, so the tips carry it into the
                // detection and mixing moves. It is pushed back out after mixing by the dispense
                // near the end.
                if (param.PreAspVol > 0f)
                {
                    SetCurrentMoveAxisNames(null, true);
                    ok = _tipsComp.Aspirate(ref err, tipNames, Enumerable.Repeat(param.PreAspVol, channelZAxisNames.Count()).ToArray(), true, false);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                        result.Details = new List<string>();
                        // allOk becomes true as soon as any one channel reports Ok. The method
                        // therefore returns here only when every channel failed the air gap.
                        // Otherwise it goes on with the alarm kept in AlarmCollection and the
                        // failed channels' messages in Details.
                        bool allOk = false;
                        for (var i1 = 0; i1 < err.Length; i1++)
                        {
                            if (err[i1] == AlarmCodeType.Ok)
                                allOk = true;
                            else
                                result.Details.Add(KitMsgRes.CodeToMsg(Convert.ToInt32(((HXTip)_tipsComp.GetValue(tipNames.ElementAt(i1))).ErrorCode).ToString()));
                        }
                        // Details are sorted as strings, so "10" sorts before "2".
                        result.Details = result.Details.OrderBy(x => x).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                        if (!allOk)
                            return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                // These hold the detection outcome. warnAlarm is true when every channel found
                // liquid, at once or after a retry. The ok lists and the err lists split the
                // channels into those that found liquid and those that did not, and
                // writeOnTargetWaterHeigh holds the Z targets used for the failed tips in the
                // follow branch of the mix.
                var warnAlarm = false;
                var okTipNames = new List<string>();
                var okChannelIndex = new List<int>();
                var channelAlarmMsg = new List<string>();
                var errChannelIndex = new List<int>();
                var writeOnTargetWaterHeigh = new float[0];
                if (param.IsLiquidDetection)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // The descent to the detection start uses TipDownloadSpeed, truncated to an
                    // int, instead of the fixed speed of 100 used for most Z moves.
                    ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), (int)param.TipDownloadSpeed);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // The detection result is stored in both ok and warnAlarm. The flag passed
                    // after the Z arrays is true when SpeedOfApproach is below 500.
                    warnAlarm = ok = _tipsComp.SOPALiqDet(ref err, tipNames, param.SopaCol, param.SopaCol, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), Enumerable.Repeat(param.DetectEndZ, tipNames.Count()).ToArray(), param.SpeedOfApproach < 500f, 200, param.ErrTipMoveUp, false, (List<Func<object>>)null);
                    if (!ok)
                    {
                        // err lines up with tipNames, so each nonzero entry adds that channel
                        // number and tip name to the two parallel failure lists.
                        for (var i = 0; i < err.Length; i++)
                        {
                            if (err[i] != 0)
                            {
                                errChannelIndex.Add(param.TipsNO[i]);
                                channelAlarmMsg.Add(tipNames.ElementAt(i));
                            }
                        }
                        result.AlarmInfo = KitMsgRes.M5000.ErrTipInSolu;
                        // AlarmCode is taken from err[0], and Details lists the failed channels in
                        // ChannelTranslation form.
                        result.AlarmCode = err[0];
                        result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(errChannelIndex.Select(i => $"{i}")));
                        result.Details = result.Details.OrderBy(x => x).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                        LogInfo(string.Concat("Liquid detection failed, channels: ", string.Join(",", ChannelTranslation.ChannelTransForm(errChannelIndex)), "."));

                        // ErrTipStatus is the retry count. With a value below 1 there are no
                        // retries, and the failed tips are sent straight to DetectEndZ.
                        if (param.ErrTipStatus < 1)
                        {
                            SetCurrentMoveTipNames(channelAlarmMsg, true);
                            ok = _tipsComp.MoveAbsZ(channelAlarmMsg, Enumerable.Repeat(param.DetectEndZ, channelAlarmMsg.Count()).ToArray(), 100);
                            if (!ok)
                            {
                                result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // Each retry homes the failed tips, lowers them to DetectStartZ, takes the
                        // air gap in again when PreAspVol is set and ResetPlunger is off, and runs
                        // detection again on the failed tips only. The ok value from HomeMove is
                        // overwritten by the next move.
                        for (var times = 0; times < param.ErrTipStatus; times++)
                        {
                            ok = _tipsComp.HomeMove(channelAlarmMsg);
                            SetCurrentMoveTipNames(channelAlarmMsg, true);
                            ok = _tipsComp.MoveAbsZ(channelAlarmMsg, Enumerable.Repeat(param.DetectStartZ, channelAlarmMsg.Count()).ToArray(), 100);
                            if (!ok)
                            {
                                result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            if (param.PreAspVol > 0f && !param.ResetPlunger)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                ok = _tipsComp.Aspirate(ref err, channelAlarmMsg, Enumerable.Repeat(param.PreAspVol, channelAlarmMsg.Count()).ToArray(), true, false);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            warnAlarm = ok = _tipsComp.SOPALiqDet(ref err, channelAlarmMsg, param.SopaCol, param.SopaCol, Enumerable.Repeat(param.DetectStartZ, channelAlarmMsg.Count()).ToArray(), Enumerable.Repeat(param.DetectEndZ, channelAlarmMsg.Count()).ToArray(), param.SpeedOfApproach < 500f, 200, param.ErrTipMoveUp, false, (List<Func<object>>)null);
                            // If a retry succeeds on every remaining tip, the failure lists are
                            // cleared, the ErrTipInSolu entry is removed from AlarmCollection and
                            // AlarmCode becomes Warning. Since warnAlarm is now true, the
                            // error-handling switch is skipped.
                            if (ok)
                            {
                                errChannelIndex.Clear();
                                channelAlarmMsg.Clear();
                                result.AlarmInfo = string.Empty;
                                result.AlarmCode = AlarmCodeType.Warning;
                                result.Details.Clear();
                                var existAlarmInfo = result.AlarmCollection.FirstOrDefault(x => x.AlarmInfo == KitMsgRes.M5000.ErrTipInSolu);
                                if (existAlarmInfo != null)
                                    result.AlarmCollection.Remove(existAlarmInfo);
                                break;
                            }
                            // err now lines up with channelAlarmMsg, not tipNames, so the failure
                            // lists shrink to the still-failing entries. For example, failed {2,
                            // 5} with a retry err of {Ok, error} leaves {5}.
                            var curChannelIndex = new List<int>();
                            var curMsg = new List<string>();
                            for (var i = 0; i < err.Length; i++)
                            {
                                if (err[i] != 0)
                                {
                                    curChannelIndex.Add(errChannelIndex.ElementAt(i));
                                    curMsg.Add(channelAlarmMsg.ElementAt(i));
                                }
                            }
                            errChannelIndex = curChannelIndex;
                            channelAlarmMsg = curMsg;
                            result.AlarmInfo = KitMsgRes.M5000.ErrTipInSolu;
                            result.AlarmCode = err[0];
                            result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(errChannelIndex.Select(i => $"{i}")));
                            result.Details = result.Details.OrderBy(x => x).ToList();
                            // Each failed retry adds another ErrTipInSolu entry to
                            // AlarmCollection, so the collection can hold several of them.
                            result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                            LogInfo(string.Format("Liquid detection failed, channels: {0}, 当前第{1}次处理", string.Join(",", ChannelTranslation.ChannelTransForm(errChannelIndex)), times + 1));

                            // Attempts before the last only check for an interrupt. After the last
                            // attempt, the tips that still fail are parked at DetectEndZ.
                            if (times < param.ErrTipStatus - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            else
                            {
                                SetCurrentMoveTipNames(channelAlarmMsg, true);
                                ok = _tipsComp.MoveAbsZ(channelAlarmMsg, Enumerable.Repeat(param.DetectEndZ, channelAlarmMsg.Count()).ToArray(), 100);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                        // The ok lists are filled only inside this failure branch. When the first
                        // detection passes on every channel, both stay empty and warnAlarm is
                        // true.
                        okChannelIndex = param.TipsNO.Except(errChannelIndex).ToList();
                        okTipNames = tipNames.Except(channelAlarmMsg).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // The measured liquid level of each channel is its tip's Z position after
                    // detection, in tipNames order. This is a new array, so from here on
                    // liquidLevels no longer shares storage with param.LiquidLevel.
                    liquidLevels = tipNames.Select(name => GetCurrentPos(_tipsComp.GetAxis(name))).ToArray();
                    var liquidHeights = new float[param.TipsNO.Length];
                    var liquidVolumes = new float[param.TipsNO.Length];
                    // Height is LimitZ minus the level, and volume is height times ContainerArea.
                    // For example, LimitZ 100 with level 80 gives height 20, and with area 2 gives
                    // 40. These values are only logged.
                    for (int j = 0; j < param.TipsNO.Length; j++)
                    {
                        liquidHeights[j] = packLimitZ[j] - liquidLevels[j];
                        liquidVolumes[j] = liquidHeights[j] * param.ContainerArea;
                    }
                    LogInfo(string.Concat(new string[] { "LiquidLevel:", string.Join(",", RoundValues(liquidLevels)), " LiquidHeight:", string.Join(",", RoundValues(liquidHeights)), " LiquidVolume:", string.Join(",", RoundValues(liquidVolumes)) }));
                    // With ResetPlunger, every tip moves to 5 below its level value and HomeMove
                    // runs. The tips are then brought back to DetectStartZ, given the air gap
                    // again and returned to their levels, but only when detection fully passed or
                    // the error handling will go on mixing. That is mode 1, 2 or 5, or mode 4 with
                    // at least one good channel.
                    if (param.ResetPlunger)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        ok = _tipsComp.MoveAbsZ(tipNames, liquidLevels.Select(z => z - 5f).ToArray(), 100);
                        if (!ok)
                        {
                            result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        ok = _tipsComp.HomeMove(tipNames);
                        if (warnAlarm || param.ErrorHandling == 1 || param.ErrorHandling == 2 || (param.ErrorHandling == 4 && okChannelIndex.Count > 0) || param.ErrorHandling == 5)
                        {
                            SetCurrentMoveTipNames(tipNames, true);
                            ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), 100);
                            if (!ok)
                            {
                                result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            if (param.PreAspVol > 0f)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                ok = _tipsComp.Aspirate(ref err, tipNames, Enumerable.Repeat(param.PreAspVol, tipNames.Count()).ToArray(), true, false);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            ok = _tipsComp.MoveAbsZ(tipNames, liquidLevels, 100);
                            if (!ok)
                            {
                                result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    var shortChannels = new List<int>();
                    // Shortage is checked only for steps whose aspirate or dispense Z is measured
                    // from the liquid level (type 0). The depth is that step's offset, or the
                    // larger of the two offsets when both are type 0.
                    if (param.Volume > 0f && param.MixCycles > 0)
                    {
                        for (int i = 0; i < param.MixStepCount; i++)
                        {
                            if (param.ChannelType[i] == 0 || param.SnakeOrOddNumber[i] == 0)
                            {
                                float depth = 0f;
                                if (param.ChannelType[i] == 0 && param.SnakeOrOddNumber[i] == 0)
                                    depth = Math.Max(param.TipSpaceZ[i], param.TipSpaceZP[i]);
                                else if (param.ChannelType[i] == 0)
                                    depth = param.TipSpaceZ[i];
                                else
                                    depth = param.TipSpaceZP[i];
                                // A channel is short when its level plus the depth passes LimitZ.
                                // For example, level 80 with depth 25 gives 105, which is past
                                // LimitZ 100. Channels that already failed detection, or are
                                // already in the list, are skipped.
                                for (int j = 0; j < param.TipsNO.Length; j++)
                                    if (param.LimitZ < liquidLevels[j] + depth && !errChannelIndex.Contains(param.TipsNO[j]) && !shortChannels.Contains(param.TipsNO[j]))
                                        shortChannels.Add(param.TipsNO[j]);
                            }
                        }
                    }
                    // Short channels join the failed list, which is then sorted so the names
                    // rebuilt from it follow channel order. warnAlarm is set to false so the
                    // error-handling switch below runs even if detection itself passed.
                    if (shortChannels.Count > 0)
                    {
                        warnAlarm = false;
                        errChannelIndex.AddRange(shortChannels);
                        errChannelIndex.Sort();
                        channelAlarmMsg = errChannelIndex.Select(i => axes.TipsAll[i - 1]).ToList();
                        okChannelIndex = param.TipsNO.Except(errChannelIndex).ToList();
                        okTipNames = tipNames.Except(channelAlarmMsg).ToList();
                        result.AlarmInfo = string.Concat(KitMsgRes.M5000.LiquidNotEnough, ":", string.Join(",", ChannelTranslation.ChannelTransForm(shortChannels)));
                        result.AlarmCode = AlarmCodeType.LiquidShortage;
                        result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(shortChannels.Select(i => $"{i}")));
                        result.Details = result.Details.OrderBy(x => x).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                    }
                    if (!warnAlarm)
                    {
                        switch (param.ErrorHandling)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipNames, true);
                                ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = KitMsgRes.M5000.ErrTipInSolu;
                                return result;
                            case 1:
                                {
                                    // Mode 1 downgrades the alarm to Warning, removes the
                                    // ErrTipInSolu entry and puts each failed channel's level 1
                                    // unit short of LimitZ.
                                    result.AlarmCode = AlarmCodeType.Warning;
                                    result.Details.Clear();
                                    var existAlarmInfo = result.AlarmCollection.FirstOrDefault(x => x.AlarmInfo == KitMsgRes.M5000.ErrTipInSolu);
                                    if (existAlarmInfo != null)
                                        result.AlarmCollection.Remove(existAlarmInfo);
                                    for (int j = 0; j < param.TipsNO.Length; j++)
                                        if (errChannelIndex.Contains(param.TipsNO[j]))
                                            liquidLevels[j] = packLimitZ[j] - 1f;
                                    break;
                                }
                            case 2:
                                {
                                    // Mode 2 downgrades the alarm the same way as mode 1, but uses
                                    // the top Z (WasteTipPosZ) as the failed channels' level.
                                    result.AlarmCode = AlarmCodeType.Warning;
                                    result.Details.Clear();
                                    var existAlarmInfo = result.AlarmCollection.FirstOrDefault(x => x.AlarmInfo == KitMsgRes.M5000.ErrTipInSolu);
                                    if (existAlarmInfo != null)
                                        result.AlarmCollection.Remove(existAlarmInfo);
                                    for (int j = 0; j < param.TipsNO.Length; j++)
                                        if (errChannelIndex.Contains(param.TipsNO[j]))
                                            liquidLevels[j] = packTopZ[j];
                                    break;
                                }
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = KitMsgRes.M5000.SuccTest;
                                return result;
                            case 4:
                                if (okChannelIndex.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                    result.AlarmInfo = KitMsgRes.M5000.ErrTipInSolu;
                                    return result;
                                }
                                // Mode 4 sets Warning and clears Details but leaves the
                                // ErrTipInSolu entry in AlarmCollection. That entry feeds the
                                // final pass/fail decision. Failed channels use DetectEndZ as
                                // their level.
                                result.AlarmCode = AlarmCodeType.Warning;
                                result.Details.Clear();
                                for (int j = 0; j < param.TipsNO.Length; j++)
                                    if (errChannelIndex.Contains(param.TipsNO[j]))
                                        liquidLevels[j] = param.DetectEndZ;
                                break;
                            case 5:
                                // Mode 5 changes no alarm fields and only uses DetectEndZ as the
                                // failed channels' level.
                                for (int j = 0; j < param.TipsNO.Length; j++)
                                    if (errChannelIndex.Contains(param.TipsNO[j]))
                                        liquidLevels[j] = param.DetectEndZ;
                                break;
                            default:
                                result.AlarmInfo = KitMsgRes.M5000.SuccTest;
                                return result;
                        }
                        // Failed channels' levels are gathered in TipsNO order, which matches the
                        // sorted channelAlarmMsg in the usual case. In the follow branch of the
                        // mix they are the per-tip Z targets for those tips.
                        var errLevels = new List<float>();
                        for (int j = 0; j < param.TipsNO.Length; j++)
                        {
                            if (errChannelIndex.Contains(param.TipsNO[j]))
                                errLevels.Add(liquidLevels[j]);
                        }
                        writeOnTargetWaterHeigh = errLevels.ToArray();
                    }
                    param.LiquidLevel = liquidLevels;
                }

                #region 混匀
                // Mixing runs only when both Volume and MixCycles are positive. For each step,
                // every cycle aspirates and dispenses Volume at that step's positions, speeds and
                // heights.
                if (param.Volume > 0f && param.MixCycles > 0)
                {
                    for (int step = 0; step < param.MixStepCount; step++)
                    {
                        for (int cycle = 0; cycle < param.MixCycles; cycle++)
                        {
                            if (param.IsLiquidFollow)
                            {
                                // Following with all channels detected moves to the aspirate spot,
                                // aspirates with following, moves to the dispense spot and
                                // dispenses. X/Y move again only when the positions differ, or on
                                // the first cycle of a step.
                                if (warnAlarm)
                                {
                                    // X targets are TipPosX plus half of PreConfig scaled by a
                                    // percentage. For example, PreConfig 8 with AspXPercent 50
                                    // gives TipPosX + 2. Y works the same way, offset from the W
                                    // of the first point.
                                    if (param.AspXPercent[step] != param.DispXPercent[step] || cycle == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                                        ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX + param.PreConfig / 2f * param.AspXPercent[step] * 0.01f, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.XYMove;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspYPercent[step] != param.DispYPercent[step] || cycle == 0)
                                    {
                                        SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                                        ok = _tipsComp.MoveAbsY(packCurrentTip[0].W + param.PreConfig / 2f * param.AspYPercent[step] * 0.01f, tipSpacing, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.TPA5;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspXPercent[step] != param.DispXPercent[step] || cycle == 0)
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    SetCurrentMoveAxisNames(null, true);
                                    // SetVelocity takes this step's CephalicPuncture and
                                    // DivertPuncture values with zeros for the other four
                                    // arguments, and it is set again before every aspirate.
                                    ok = _tipsComp.SetVelocity(tipNames, param.CephalicPuncture[step], 0f, 0f, param.DivertPuncture[step], 0f, 0f);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccTakeTipSpeed;
                                        return result;
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    // In follow mode, aspirate and dispense get FollowMode,
                                    // FollowSpeed and ContainerArea so the tips can track the
                                    // liquid surface. No separate Z move comes before them in this
                                    // branch.
                                    ok = _tipsComp.Aspirate(ref err, tipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    if (param.AspXPercent[step] != param.DispXPercent[step])
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                                        ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX + param.PreConfig / 2f * param.DispXPercent[step] * 0.01f, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.XYMove;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspYPercent[step] != param.DispYPercent[step])
                                    {
                                        SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                                        ok = _tipsComp.MoveAbsY(packCurrentTip[0].W + param.PreConfig / 2f * param.DispYPercent[step] * 0.01f, tipSpacing, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.TPA5;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspXPercent[step] != param.DispXPercent[step])
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    ok = _tipsComp.Dispense(ref err, tipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else
                                {
                                    // Following while some channels failed detection can only
                                    // reach this branch with ErrorHandling 1, 2, 4 or 5, because
                                    // every other mode returned earlier.
                                    if (param.AspXPercent[step] != param.DispXPercent[step] || cycle == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                                        ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX + param.PreConfig / 2f * param.AspXPercent[step] * 0.01f, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.XYMove;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspYPercent[step] != param.DispYPercent[step] || cycle == 0)
                                    {
                                        SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                                        ok = _tipsComp.MoveAbsY(packCurrentTip[0].W + param.PreConfig / 2f * param.AspYPercent[step] * 0.01f, tipSpacing, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.TPA5;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspXPercent[step] != param.DispXPercent[step] || cycle == 0)
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    // The failed tips are moved to their assigned levels before
                                    // aspirating. The good tips stay at their detected levels from
                                    // the detection step.
                                    SetCurrentMoveTipNames(channelAlarmMsg, true);
                                    ok = _tipsComp.MoveAbsZ(channelAlarmMsg, writeOnTargetWaterHeigh, 100);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    SetCurrentMoveAxisNames(null, true);
                                    ok = _tipsComp.SetVelocity(tipNames, param.CephalicPuncture[step], 0f, 0f, param.DivertPuncture[step], 0f, 0f);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccTakeTipSpeed;
                                        return result;
                                    }
                                    // Modes 1 and 5 aspirate the good tips with following and then
                                    // the failed tips without it. Mode 2 aspirates every tip with
                                    // following. Mode 4 aspirates only the good tips, so the
                                    // failed tips stay idle.
                                    if (param.ErrorHandling == 1)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        ok = _tipsComp.Aspirate(ref err, okTipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(channelAlarmMsg, true);
                                        ok = _tipsComp.Aspirate(ref err, channelAlarmMsg, Enumerable.Repeat(param.Volume, channelAlarmMsg.Count()).ToArray(), false, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.ErrorHandling == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        ok = _tipsComp.Aspirate(ref err, tipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.ErrorHandling == 4)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        ok = _tipsComp.Aspirate(ref err, okTipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.ErrorHandling == 5)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        ok = _tipsComp.Aspirate(ref err, okTipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(channelAlarmMsg, true);
                                        ok = _tipsComp.Aspirate(ref err, channelAlarmMsg, Enumerable.Repeat(param.Volume, channelAlarmMsg.Count()).ToArray(), false, param.FollowMode, param.FollowSpeed, param.ContainerArea, false, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspXPercent[step] != param.DispXPercent[step])
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                                        ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX + param.PreConfig / 2f * param.DispXPercent[step] * 0.01f, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.XYMove;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspYPercent[step] != param.DispYPercent[step])
                                    {
                                        SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                                        ok = _tipsComp.MoveAbsY(packCurrentTip[0].W + param.PreConfig / 2f * param.DispYPercent[step] * 0.01f, tipSpacing, 30);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.TPA5;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.AspXPercent[step] != param.DispXPercent[step])
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    // The dispense mirrors the aspirate split above for each mode.
                                    // Following is passed as IsLiquidFollow for the good tips, or
                                    // for every tip in mode 2, and as false for the failed tips.
                                    if (param.ErrorHandling == 1)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        ok = _tipsComp.Dispense(ref err, okTipNames, Enumerable.Repeat(param.Volume, okTipNames.Count()).ToArray(), param.IsLiquidFollow, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(channelAlarmMsg, true);
                                        ok = _tipsComp.Dispense(ref err, channelAlarmMsg, Enumerable.Repeat(param.Volume, channelAlarmMsg.Count()).ToArray(), false, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.ErrorHandling == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        ok = _tipsComp.Dispense(ref err, tipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), param.IsLiquidFollow, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.ErrorHandling == 4)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        ok = _tipsComp.Dispense(ref err, okTipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), param.IsLiquidFollow, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.ErrorHandling == 5)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        ok = _tipsComp.Dispense(ref err, okTipNames, Enumerable.Repeat(param.Volume, okTipNames.Count()).ToArray(), param.IsLiquidFollow, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(channelAlarmMsg, true);
                                        ok = _tipsComp.Dispense(ref err, channelAlarmMsg, Enumerable.Repeat(param.Volume, channelAlarmMsg.Count()).ToArray(), false, param.FollowMode, param.FollowSpeed, param.ContainerArea, (float[])null, false);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }
                            }
                            else
                            {
                                if (param.AspXPercent[step] != param.DispXPercent[step] || cycle == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                                    ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX + param.PreConfig / 2f * param.AspXPercent[step] * 0.01f, 30);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.XYMove;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.AspYPercent[step] != param.DispYPercent[step] || cycle == 0)
                                {
                                    SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                                    ok = _tipsComp.MoveAbsY(packCurrentTip[0].W + param.PreConfig / 2f * param.AspYPercent[step] * 0.01f, tipSpacing, 30);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.TPA5;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.AspXPercent[step] != param.DispXPercent[step] || cycle == 0)
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }
                                // Before aspirating, Z moves on the first cycle of a step and on
                                // every cycle where the aspirate and dispense Z settings differ.
                                // When they are the same, the tips stay at the height the previous
                                // dispense left them.
                                if (!(param.ChannelType[step] == param.SnakeOrOddNumber[step] && param.TipSpaceZ[step] == param.TipSpaceZP[step]) || cycle == 0)
                                {
                                    var suckTargetz = param.TipPosZ;
                                    // Aspirate heights by ChannelType: type 1 is the top Z plus
                                    // the offset, type 2 is the channel's bottom Z minus the
                                    // offset, and anything else is the liquid level plus the
                                    // offset. For example, with bottom 50 and offset 3, type 2
                                    // gives 47.
                                    if (param.ChannelType[step] == 1)
                                        suckTargetz = packTopZ.Select(z => z + param.TipSpaceZ[step]).ToArray();
                                    else if (param.ChannelType[step] == 2)
                                        suckTargetz = packBottomZ.Select(z => z - param.TipSpaceZ[step]).ToArray();
                                    else
                                        suckTargetz = liquidLevels.Select(z => z + param.TipSpaceZ[step]).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    ok = _tipsComp.MoveAbsZ(tipNames, suckTargetz, 100);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveToZAsync;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                SetCurrentMoveAxisNames(null, true);
                                ok = _tipsComp.SetVelocity(tipNames, param.CephalicPuncture[step], 0f, 0f, param.DivertPuncture[step], 0f, 0f);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.SuccTakeTipSpeed;
                                    return result;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                // Without following, aspirate and dispense are called without the
                                // follow arguments, so the tips stay at the Z set by the moves
                                // before them.
                                ok = _tipsComp.Aspirate(ref err, tipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), false, false);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.SuccInhale;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // The move to the dispense height is skipped when type and offset
                                // match those of the aspirate. With type 0, the dispense goes to
                                // the raw liquid level when not every channel was detected, and to
                                // the level plus TipSpaceZP when all were.
                                if (param.ChannelType[step] != param.SnakeOrOddNumber[step] || param.TipSpaceZ[step] != param.TipSpaceZP[step])
                                {
                                    var writeOnTargetz = param.TipPosZ;
                                    if (param.SnakeOrOddNumber[step] == 1)
                                        writeOnTargetz = packTopZ.Select(z => z + param.TipSpaceZP[step]).ToArray();
                                    else if (param.SnakeOrOddNumber[step] == 2)
                                        writeOnTargetz = packBottomZ.Select(z => z - param.TipSpaceZP[step]).ToArray();
                                    else
                                        writeOnTargetz = !warnAlarm ? liquidLevels : liquidLevels.Select(z => z + param.TipSpaceZP[step]).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    ok = _tipsComp.MoveAbsZ(tipNames, writeOnTargetz, 100);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.HighSuckWaterHeigh;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.AspXPercent[step] != param.DispXPercent[step])
                                {
                                    SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                                    ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX + param.PreConfig / 2f * param.DispXPercent[step] * 0.01f, 30);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.XYMove;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.AspYPercent[step] != param.DispYPercent[step])
                                {
                                    SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                                    ok = _tipsComp.MoveAbsY(packCurrentTip[0].W + param.PreConfig / 2f * param.DispYPercent[step] * 0.01f, tipSpacing, 30);
                                    if (!ok)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.TPA5;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.AspXPercent[step] != param.DispXPercent[step])
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                                    {
                                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }
                                // The dispense is preceded by SetCurrentMoveTipNames(null), while
                                // the aspirate above named tipNames.
                                SetCurrentMoveTipNames(null, true);
                                ok = _tipsComp.Dispense(ref err, tipNames, Enumerable.Repeat(param.Volume, channelZAxisNames.Count()).ToArray(), (float[])null, false);
                                if (!ok)
                                {
                                    result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }
                    //恢复X轴及Y轴
                    SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                    ok = _axesComp.MoveAbsAsync(axes.XAxis, param.TipPosX, 30);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.XYMove;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveTipNames(axes.TipYAxisAll, true);
                    ok = _tipsComp.MoveAbsY(packCurrentTip[0].W, tipSpacing, 30);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.TPA5;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetValue(axes.XAxis) }, ref moveTimeout, 60, 0, true) || moveTimeout)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.SuccMoveProcess;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }
                #endregion

                // The air gap taken in before detection is pushed out once, after mixing, at the
                // current Z.
                if (param.PreAspVol > 0f)
                {
                    SetCurrentMoveAxisNames(null, true);
                    ok = _tipsComp.Dispense(ref err, tipNames, Enumerable.Repeat(param.PreAspVol, channelZAxisNames.Count()).ToArray(), (float[])null, false);
                    if (!ok)
                    {
                        result.AlarmInfo = KitMsgRes.M5000.SuccWrite;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The final lift to SafeZ is the last motion, and its ok value is the one used to
                // decide Success below.
                SetCurrentMoveTipNames(tipNames, true);
                ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                if (!ok)
                {
                    result.AlarmInfo = KitMsgRes.M5000.SuccMove;
                    return result;
                }
                #endregion

                // Any recorded alarm can still fail an operation whose motions all worked. With
                // detection on, mode 4 and an entry whose first detail is "1403", the result is
                // Fail. Otherwise the result fails only when some entry has no "1403" detail at
                // all.
                if (result.AlarmCollection != null && result.AlarmCollection.Count > 0)
                {
                    bool isFail;
                    if (!param.IsLiquidDetection || param.ErrorHandling != 4 || !result.AlarmCollection.Exists(x => x.Details[0] == "1403"))
                        isFail = result.AlarmCollection.Exists(x => !x.Details.Any(y => y == "1403"));
                    else
                        isFail = true;
                    if (isFail)
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }

                // Success also sets AlarmCode to Ok, which replaces any Warning set during
                // detection.
                result.Result = ok ? ResultType.Success : ResultType.Fail;
                if (ok)
                    result.AlarmCode = AlarmCodeType.Ok;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, becomes AlarmInfo, and
                // Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The token is cancelled before the wait, so the monitor can end. Any exception
                // from Wait, including the one from a cancelled task, is swallowed so that it
                // cannot replace the result being returned.
                cts.Cancel();
                #region 关闭监控线程
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception) { }
                #endregion
                // The final result is logged on every path, including the early validation returns
                // and the exception path, because this runs in finally.
                LogInfo($"MixResult:{result.JsonSerializer()}");
            }
        }
    }
}
