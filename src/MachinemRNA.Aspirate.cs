using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using DriverLibrary;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// Returns an HxResult whose Result is preset to Fail. The only assignment of Success in
        /// this method is in the closing lines, after the last phase, when the last stepOk is true
        /// and the alarm collection holds nothing that forces failure. Validation and motion
        /// failures return early with an AlarmInfo text. Exceptions raised inside the try are
        /// caught and reported as text, so errors come back through the result.
        /// </summary>
        public override HxResult Aspirate(AspirateMParamSH param)
        {
            SetLanguage();
            HxResult result = new HxResult();
            // Information carries the step id with a fixed prefix, so a returned result, early or
            // final, can be matched to its step.
            result.Information = StepInfoPrefix + param.StepID.ToString();
            // Starting from Fail means each early return below only has to set AlarmInfo to report
            // a failed step.
            result.Result = ResultType.Fail;
            // stepOk holds the outcome of the most recent device call and is overwritten by the
            // next one. Its last value decides between Success and Fail at the end.
            bool stepOk = false;
            bool allMounted = false;
            // timeout is passed by ref to each IsMoveStop wait and tested together with that
            // call's return value.
            bool timeout = false;
            // The task and its cancellation source are declared outside the try so the finally
            // block can cancel and wait for the task on every exit. When the step returns before
            // the task is started, the task stays null and the wait is skipped.
            Task aimTipAsyncTask = null;
            CancellationTokenSource aimTipCancelToken = new CancellationTokenSource();
            // Filled by ref by the tip component calls, with one entry per tip in the list given
            // to that call, in the same order. The code treats ALARM_NULL as a channel without
            // error and any other code as a failed channel.
            AlarmCodeType[] tipsErr = null;
            // Filled by CheckTipMound with the channels that have no tip; it feeds the not-mounted
            // message.
            List<string> unloadChannels = null;
            // The interrupt command is a static on MachineBase, so this reset clears it for the
            // whole class at the start of the step, before any interrupt check runs.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string jsonParamSH = JsonConvert.SerializeObject(param);
            logger.Info(GetText(5706) + jsonParamSH);
            // Deserializing the logged JSON replaces the caller's object with a new copy. The
            // normalizations and field writes below, such as TipIDs, PositionY, RunCount,
            // ChannelCount and ZMAntAdvanceValue, therefore stay local to this call.
            param = JsonConvert.DeserializeObject<AspirateMParamSH>(jsonParamSH);
            // TipIDs and TipsSpacing are normalized before validation. The empty-tip check and the
            // negative-spacing check below run on these normalized arrays and rely on TipsSpacing
            // being non-null afterwards.
            param.TipIDs = NormalizeTipIds(param.TipIDs);
            param.TipsSpacing = NormalizeSpacing(param.TipsSpacing);
            // Volumes and StartZ are required and checked unconditionally. The three threshold
            // arrays are optional, so they are checked only when present, which matches the length
            // checks further down that also let null threshold arrays through.
            CheckArray(param.Volumes);
            CheckArray(param.StartZ);
            if (param.CheckAirThresholds != null) CheckArray(param.CheckAirThresholds);
            if (param.CheckClotThresholds != null) CheckArray(param.CheckClotThresholds);
            if (param.CheckEmptyThresholds != null) CheckArray(param.CheckEmptyThresholds);
            // RunCount is forced to 1 whatever the caller sent. The second log records the
            // parameters after normalization, so both states can be compared.
            param.RunCount = 1;
            logger.Info(GetText(12446) + JsonConvert.SerializeObject(param));
            try
            {
                // Machine-state preconditions are tested in a fixed order: connection,
                // initialization, homing, then emergency stop. The first one that fails decides
                // the message, and none of these paths moves an axis.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = NotInitializedInfo;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = NotHomedInfo;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = EmergencyStopInfo;
                    return result;
                }
                AxisSet TipsAxes;
                // FindIndex gives a zero-based index into ArmIds, and the +1 turns it into a
                // one-based arm number. With ArmIds [5, 7] and ArmID 7 the index is 1, so armId is
                // 2. An unknown ArmID gives -1 and so armId 0, which is rejected here only if
                // GetAxisSet returns null for it, because the range test checks just the upper
                // bound ArmNum.
                int armId = ArmIds.FindIndex(a => a == param.ArmID) + 1;
                TipsAxes = _axesComp.GetAxisSet(armId);
                if (TipsAxes == null || armId > ArmNum)
                {
                    result.AlarmInfo = ArmNotExistInfo;
                    return result;
                }
                // Larger Z values are lower positions, as the clearance step below shows, so ZMax
                // is the safe height and must not be numerically greater than the smallest StartZ.
                // With StartZ [50, 48] and ZMax 49 the minimum is 48 and 49 > 48 rejects the step.
                // ZMax 40 passes.
                if (param.ZMax > Enumerable.Min(param.StartZ))
                {
                    result.AlarmInfo = ZMaxBelowStartInfo;
                    return result;
                }
                // The sign test covers Volumes[0] and the leading air, trailing air and mix
                // volumes.
                if (param.Volumes[0] < 0 || param.LeadingAirVolume < 0 || param.TrailingAirVolume < 0 || param.MixVolume < 0)
                {
                    result.AlarmInfo = NegativeVolumeInfo;
                    return result;
                }
                // Either air gap excludes both pre-excess and conditioning, and the step is
                // rejected before anything moves. As a result, the volume sums below never hold an
                // air gap together with one of those two extras.
                if ((param.LeadingAirEnabled || param.TrailingAirEnabled) && (param.PreExcessEnabled || param.ConditioningEnabled))
                {
                    result.AlarmInfo = AirGapConflictInfo;
                    return result;
                }
                // From here on TipIDs[0] is indexed directly, and TipIDs entries are used as
                // one-based indexes into the arm's TipNames, ZAxisNames and YAxisNames.
                if (param.TipIDs == null || param.TipIDs.Length == 0)
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(5908);
                    return result;
                }
                if (param.TipsSpacing.Any(c => c < 0f))
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(12464);
                    return result;
                }
                // Volumes and StartZ need one entry per tip, because later loops index them in
                // step with TipIDs. ChannelCount is set from the tip count only after this check,
                // and it is the length the threshold arrays are compared against.
                if (param.TipIDs.Length != param.Volumes.Length ||
                    param.TipIDs.Length != param.StartZ.Length)
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(670);
                    return result;
                }
                param.ChannelCount = param.TipIDs.Length;
                // With detection on, DetectStartZ must be strictly less than DetectEndZ. Equal
                // values such as 10 and 10 are rejected, so the start is always the higher of the
                // two heights.
                if (param.LiquidDetectEnabled && param.DetectStartZ >= param.DetectEndZ)
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(9350);
                    return result;
                }
                // When MixTrackLiquid is set together with detection and mixing, each mix position
                // must use reference 0, the detected level, for both aspirate and dispense. A
                // position with aspirate reference 0 and dispense reference 1 rejects the step.
                // MixAspirateRefs and MixDispenseRefs must hold at least MixPositionCount entries.
                if (param.LiquidDetectEnabled && param.MixEnabled)
                {
                    for (int i = 0; i < param.MixPositionCount; i++)
                    {
                        if (param.MixTrackLiquid && (param.MixAspirateRefs[i] != 0 || param.MixDispenseRefs[i] != 0))
                        {
                            result.AlarmInfo = AspirateParamPrefix + GetText(12512);
                            return result;
                        }
                    }
                }
                // Tracking the liquid while mixing needs a detected level, so MixTrackLiquid
                // without LiquidDetectEnabled is rejected.
                if (!param.LiquidDetectEnabled && param.MixTrackLiquid)
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(9652);
                    return result;
                }
                // The three flow rates must be strictly positive, so zero is rejected as well as
                // negative values.
                if (param.AspirateFlowRate <= 0 || param.DispenseFlowRate <= 0 || param.StopFlowRate <= 0)
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(5748);
                    return result;
                }
                // ZSpeed and ZRetractSpeed must be positive. SpecialSpeed is required only when
                // touch-off is enabled, and the negated greater-than test also rejects NaN, which
                // a plain <= 0 test would let pass.
                if (param.ZSpeed <= 0 || param.ZRetractSpeed <= 0 || (param.TouchOffEnabled && !(param.SpecialSpeed > 0)))
                {
                    result.AlarmInfo = AspirateParamPrefix + GetText(5428);
                    return result;
                }
                // Threshold lengths are tested only for a check that is enabled and has an array;
                // a null array passes. With three tips, an air threshold array of length 2 rejects
                // the step.
                if (param.AspirateCheckEnabled && (param.CheckAirEnabled || param.CheckClotEnabled || param.CheckEmptyEnabled))
                {
                    if (param.CheckAirEnabled && param.CheckAirThresholds != null && param.CheckAirThresholds.Length != param.ChannelCount)
                    {
                        result.AlarmInfo = AspirateParamPrefix + GetText(9702);
                        return result;
                    }
                    if (param.CheckClotEnabled && param.CheckClotThresholds != null && param.CheckClotThresholds.Length != param.ChannelCount)
                    {
                        result.AlarmInfo = AspirateParamPrefix + GetText(9754);
                        return result;
                    }
                    if (param.CheckEmptyEnabled && param.CheckEmptyThresholds != null && param.CheckEmptyThresholds.Length != param.ChannelCount)
                    {
                        result.AlarmInfo = AspirateParamPrefix + GetText(9806);
                        return result;
                    }
                }

                // PositionY is shifted by the fixed -27 and by GetTipsYOffset for the chosen tips
                // and spacing before any tip point is computed. A few lines down, the first tip's
                // resulting Y overwrites PositionY, so later uses of PositionY, including the
                // touch-off targets, work from that tip's Y.
                param.PositionY = param.PositionY - 27f + GetTipsYOffset(param.TipIDs, param.TipsSpacing);
                Point3D InitialSlot = new Point3D(param.PositionX, param.PositionY, param.StartZ[0], 0f);
                // Each tip ID is projected from one reference point at PositionX, PositionY and
                // StartZ[0], giving an array parallel to TipIDs. TipPosition[0] supplies the TipY
                // and BaseY used for the later Y moves. Only StartZ[0] feeds the projection, not
                // the per-tip StartZ entries.
                Point3D[] TipPosition = param.TipIDs.Select(id => (Point3D)_tipsComp.GetCurrentTipsPoints(id, new Point3D(param.PositionX, param.PositionY, param.StartZ[0], 0f), param.TipsSpacing, false)).ToArray();
                // AverageZ is the mean of the projected tip Z values; for two tips at 50 and 52 it
                // is 51.
                param.AverageZ = TipPosition.Select(p => p.Z).Average();
                param.PositionY = TipPosition[0].Y;
                // ZMAntAdvanceValue starts as the projected tip Z values and is replaced by the
                // detected levels when detection runs.
                param.ZMAntAdvanceValue = TipPosition.Select(p => p.Z).ToArray();
                logger.Info(GetText(5932) + JsonConvert.SerializeObject(param));

                // The same projection is repeated at TopZ, BottomZ and LimitZ, giving per-tip
                // arrays parallel to TipIDs. zAspirate serves mix reference 1 and the mode 2
                // substitute level, zMixing serves mix reference 2, and zAspirateVel feeds the
                // logged Z shift and the mode 1 substitute level.
                Point3D posInAspirate = new Point3D(param.PositionX, param.PositionY, param.TopZ, 0f);
                Point3D[] TipPositionInAspirate = param.TipIDs.Select(id => (Point3D)_tipsComp.GetCurrentTipsPoints(id, posInAspirate, param.TipsSpacing, false)).ToArray();
                float[] zAspirate = TipPositionInAspirate.Select(p => p.Z).ToArray();

                Point3D posInMixing = new Point3D(param.PositionX, param.PositionY, param.BottomZ, 0f);
                Point3D[] TipPositionInMixing = param.TipIDs.Select(id => (Point3D)_tipsComp.GetCurrentTipsPoints(id, posInMixing, param.TipsSpacing, false)).ToArray();
                float[] zMixing = TipPositionInMixing.Select(p => p.Z).ToArray();

                Point3D AspirateVelpos = new Point3D(param.PositionX, param.PositionY, param.LimitZ, 0f);
                Point3D[] TipPositionAspirateVel = param.TipIDs.Select(id => (Point3D)_tipsComp.GetCurrentTipsPoints(id, AspirateVelpos, param.TipsSpacing, false)).ToArray();
                float[] zAspirateVel = TipPositionAspirateVel.Select(p => p.Z).ToArray();

                float[] detectedZ = null;
                // The first sum tests the whole volume drawn by the first tip against its axis
                // length: Volumes[0] plus each enabled extra. With volume 100, pre-excess 5 and
                // conditioning 10 the sum is 115, so a tip with AxisLength 110 rejects the step.
                // Only the first tip and Volumes[0] are considered.
                float zRampupStart = param.Volumes[0];
                if (param.LeadingAirEnabled) zRampupStart += param.LeadingAirVolume;
                if (param.TrailingAirEnabled) zRampupStart += param.TrailingAirVolume;
                if (param.PreExcessEnabled) zRampupStart += param.PreExcessVolume;
                if (param.ConditioningEnabled) zRampupStart += param.ConditioningVolume;

                // TipIDs are one-based, so TipIDs[0] - 1 indexes TipNames. The same offset is used
                // for ZAxisNames and YAxisNames throughout.
                HXTip tip = _tipsComp.GetUseTip(TipsAxes.TipNames[param.TipIDs[0] - 1]);
                if (zRampupStart > tip.AxisLength)
                {
                    result.AlarmInfo = GetText(5626) + tip.Name + zRampupStart + OverAxisLengthSuffix;
                    return result;
                }
                // zRampupStart is reused for the mix volume, plus leading air when that is
                // enabled, and keeps this value afterwards. The detection calls below pass
                // zRampupStart < 500 as a flag. With leading air 20 and mix volume 300 the value
                // is 320: the axis check passes for AxisLength 320 or more, and the flag is true.
                zRampupStart = param.LeadingAirEnabled
                  ? param.LeadingAirVolume + param.MixVolume
                  : param.MixVolume;
                if (zRampupStart > tip.AxisLength)
                {
                    result.AlarmInfo = GetText(5668) + tip.Name + param.MixVolume + OverAxisLengthSuffix;
                    return result;
                }
                // taskAxisPoses collects X targets and tipAxisPoses collects Y and Z targets, so
                // both sets can be range-checked before anything moves. The Y targets pair the
                // first Y axis with TipY and the last Y axis, indexed by the total tip count, with
                // BaseY.
                List<AxisPos> taskAxisPoses = new List<AxisPos>();
                List<AxisPos> tipAxisPoses = new List<AxisPos>();
                taskAxisPoses.Add(new AxisPos(TipsAxes.XAxisName, param.PositionX));

                tipAxisPoses.Add(new AxisPos(TipsAxes.YAxisNames[0], TipPosition[0].TipY));
                tipAxisPoses.Add(new AxisPos(TipsAxes.YAxisNames[_tipsComp.TipsAll.Count - 1], TipPosition[0].BaseY));
                // Touch-off targets are added so the range check covers the excursion made later.
                // Mode 0 offsets X and Y by a percentage of the well radius: diameter 8 and X
                // percent 50 give 8 / 2 * 50 * 0.01 = 2, so X becomes PositionX + 2. Modes 1 and 2
                // shift X by plus or minus TouchOffDistance, modes 3 and 4 shift Y, and other
                // modes add nothing.
                if (param.TouchOffEnabled)
                {
                    float relativX, relativY;
                    Point3D curPosition;

                    switch (param.TouchOffMode)
                    {
                        case 0:
                            relativX = param.PositionX + param.WellDiameter / 2f * param.TouchOffXPercent * 0.01f;
                            taskAxisPoses.Add(new AxisPos(TipsAxes.XAxisName, relativX));
                            relativY = param.PositionY + param.WellDiameter / 2f * param.TouchOffYPercent * 0.01f;
                            InitialSlot = new Point3D(param.PositionX, relativY, param.StartZ[0], 0f);
                            // The shifted Y is converted into tip and base Y values through the
                            // same projection as the initial targets, so both Y axes are checked
                            // at the touch-off point.
                            curPosition = (Point3D)_tipsComp.GetCurrentTipsPoints(param.TipIDs[0], InitialSlot, param.TipsSpacing, false);
                            AxisPos tempPos = new AxisPos(TipsAxes.YAxisNames[0], curPosition.TipY);
                            tipAxisPoses.Add(tempPos);
                            AxisPos tempPos1 = new AxisPos(TipsAxes.YAxisNames[_tipsComp.TipsAll.Count - 1], curPosition.BaseY);
                            tipAxisPoses.Add(tempPos1);
                            break;
                        case 1:
                            relativX = param.PositionX + param.TouchOffDistance;
                            taskAxisPoses.Add(new AxisPos(TipsAxes.XAxisName, relativX));
                            break;
                        case 2:
                            relativX = param.PositionX - param.TouchOffDistance;
                            taskAxisPoses.Add(new AxisPos(TipsAxes.XAxisName, relativX));
                            break;
                        case 3:
                            relativY = param.PositionY + param.TouchOffDistance;
                            InitialSlot = new Point3D(param.PositionX, relativY, param.StartZ[0], 0f);
                            curPosition = (Point3D)_tipsComp.GetCurrentTipsPoints(param.TipIDs[0], InitialSlot, param.TipsSpacing, false);
                            AxisPos tempPos2 = new AxisPos(TipsAxes.YAxisNames[0], curPosition.TipY);
                            tipAxisPoses.Add(tempPos2);
                            AxisPos tempPos3 = new AxisPos(TipsAxes.YAxisNames[_tipsComp.TipsAll.Count - 1], curPosition.BaseY);
                            tipAxisPoses.Add(tempPos3);
                            break;
                        case 4:
                            relativY = param.PositionY - param.TouchOffDistance;
                            InitialSlot = new Point3D(param.PositionX, relativY, param.StartZ[0], 0f);
                            curPosition = (Point3D)_tipsComp.GetCurrentTipsPoints(param.TipIDs[0], InitialSlot, param.TipsSpacing, false);
                            tipAxisPoses.Add(new AxisPos(TipsAxes.YAxisNames[0], curPosition.TipY));
                            tipAxisPoses.Add(new AxisPos(TipsAxes.YAxisNames[_tipsComp.TipsAll.Count - 1], curPosition.BaseY));
                            break;
                        default:
                            break;
                    }
                }

                // X targets are range-checked first. On failure the helper supplies the result to
                // return through its out parameter, and no axis has moved yet.
                if (!CheckAxisPosIsInRange(taskAxisPoses, result, out result)) return result;

                //添加Z和ZRampup轴的值
                tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.ZMax));
                // The Z targets are ZMax, StartZ[0], the mix heights with fixed references and
                // DetectEndZ, and all of them are checked on the first tip's Z axis only.
                tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.StartZ[0]));
                // Mix heights with reference 1 are TopZ plus the offset, and those with reference
                // 2 are BottomZ minus the offset. Reference 0 depends on the detected level, which
                // is not known yet, so it is not range-checked here.
                if (param.MixEnabled && param.MixCycles > 0)
                {
                    for (int i = 0; i < param.MixPositionCount; i++)
                    {
                        if (param.MixAspirateRefs[i] == 1) tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.TopZ + param.MixAspirateOffsets[i]));
                        else if (param.MixAspirateRefs[i] == 2) tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.BottomZ - param.MixAspirateOffsets[i]));
                        if (param.MixDispenseRefs[i] == 1) tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.TopZ + param.MixDispenseOffsets[i]));
                        else if (param.MixDispenseRefs[i] == 2) tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.BottomZ - param.MixDispenseOffsets[i]));
                    }
                }
                if (param.LiquidDetectEnabled)
                {
                    tipAxisPoses.Add(new AxisPos(TipsAxes.ZAxisNames[param.TipIDs[0] - 1], param.DetectEndZ));
                }
                // Y and Z targets are checked together before the tip mount check; as with X, the
                // helper supplies the failing result.
                if (!CheckTipPosIsInRange(tipAxisPoses, result, out result)) return result;

                // tipNames is a deferred query over TipIDs that is re-evaluated on each use and
                // keeps TipIDs order. This is what lets tipsErr entries and ElementAt(i) line up
                // with TipIDs.
                IEnumerable<string> tipNames = param.TipIDs.Select(id => TipsAxes.TipNames[id - 1]);

                // The mount check returns the call status and fills allMounted and unloadChannels.
                // A failed call or an unmounted tip stops the step, and the message lists the
                // unloaded channels joined by a separator text.
                stepOk = _tipsComp.CheckTipMound(tipNames, true, ref allMounted, ref unloadChannels);
                if (!stepOk || !allMounted)
                {
                    result.AlarmInfo = TipNotMountedInfo + GetText(796) + string.Join(GetText(802), DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransStringForm(unloadChannels));
                    return result;
                }

                // AimTip runs on a separate task for the rest of the step. It is started only
                // after validation and the mount check pass, and the finally block cancels the
                // token and waits for it.
                aimTipAsyncTask = Task.Factory.StartNew(() => AimTip(aimTipCancelToken.Token), aimTipCancelToken.Token);

                // tipAxisNames is used only for its count, which equals the number of tips, to
                // size the repeated volume arrays.
                IEnumerable<string> tipAxisNames = param.TipIDs.Select(id => _tipsComp.GetAxis(TipsAxes.ZAxisNames[id - 1])).Select(axis => axis.AxisName);
                List<HXAxis> allAxes = TipsAxes.ZAxisNames.Select(name => _tipsComp.GetAxis(name)).ToList();
                // This covers all Z axes of the arm, not only the requested ones. Any axis
                // positioned beyond the value ZMax, that is below the safe height, is raised to
                // ZMax before X, Y or the gripper move.
                List<HXAxis> zDAxes = allAxes.FindAll(a => a.AxisPosition > param.ZMax);
                // Each raised axis is mapped back to its tip name through its position in
                // ZAxisNames, which relies on ZAxisNames and TipNames being parallel arrays.
                IEnumerable<string> zDNames = zDAxes.Select(axis => TipsAxes.TipNames[Array.IndexOf(TipsAxes.ZAxisNames, axis.AxisName)]);
                if (zDAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(zDNames, true);
                    // Only the axes found below ZMax are moved, and all of them go to ZMax; with
                    // three of eight axes low, three names and three ZMax values are sent.
                    stepOk = _tipsComp.MoveAbsZ(zDNames, Enumerable.Repeat(param.ZMax, zDAxes.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipZUpErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The gripper width is read once here, before any gripper move, and that reading
                // drives both width tests below.
                HXAxis gripperWidthAxis = _grippersComp.Axes.First(axis => axis.AxisName == TipsAxes.GripperWidthAxisName);
                float gripperWidth = gripperWidthAxis.AxisPosition;
                HXAxis rotateAxis = _axesComp.Axes.First(axis => axis.AxisName == TipsAxes.RotateAxisName);
                // The rotate axis is driven to 0 when it is more than 0.01 away from its home
                // position; within that tolerance no move is made.
                if (Math.Abs(rotateAxis.AxisPosition - rotateAxis.HomePosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { TipsAxes.RotateAxisName }, true);
                    stepOk = _axesComp.MoveAbs(TipsAxes.RotateAxisName, 0f, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = RotateMoveErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                HXGripper gripper = _grippersComp.GetGripper(TipsAxes.GripperName);
                HXAxis gripperTipAxis = _grippersComp.Axes.First(axis => axis.AxisName == TipsAxes.GripperZAxisName);
                // avoidCollision compares the gripper Z with its fixed position, and the
                // comparison flips for grip type 3: below FixedPos counts for type 3, above it for
                // the others. The three needAvoid flags mark a target X, current X or current Y
                // that lies more than 0.01 beyond the gripper's safe X or Y.
                bool avoidCollision = gripper.GripType == 3 ? gripperTipAxis.AxisPosition < gripper.FixedPos : gripperTipAxis.AxisPosition > gripper.FixedPos;
                HXAxis axisX = _axesComp.GetAxis(TipsAxes.XAxisName);
                HXAxis axisY = _axesComp.GetAxis(TipsAxes.YAxisName);
                bool needAvoidX = param.PositionX - gripper.SafeX > 0.01f;
                bool needAvoidTipX = axisX.AxisPosition - gripper.SafeX > 0.01f;
                bool needAvoidTipY = axisY.AxisPosition - gripper.SafeY > 0.01f;

                if (avoidCollision || needAvoidX || needAvoidTipX || needAvoidTipY)
                {
                    // When isGriped is false the object sensor is read. If an object is in hand
                    // and the gripper rotation is more than 0.1 from zero, the gripper is rotated
                    // back to 0 before any XY move.
                    if (!isGriped)
                    {
                        bool objectInHand = false;
                        stepOk = _grippersComp.CheckObjectInHand(TipsAxes.GripperName, false, ref objectInHand, true);
                        if (stepOk && objectInHand)
                        {
                            HXAxis axisGripper = _grippersComp.Axes.First(axis => axis.AxisName == TipsAxes.GripperAxisName);
                            if (Math.Abs(axisGripper.AxisPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { TipsAxes.GripperAxisName }, true);
                                stepOk = _grippersComp.MoveAbsRotate(TipsAxes.GripperName, 0f, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = GripperMoveErrorInfo;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }
                    // The & and | operators evaluate both sides, and & binds tighter than &&, so
                    // this reads ((needAvoidTipX or needAvoidTipY) and needAvoidX) and the width
                    // differs. Only the axes currently beyond their safe limit move to SafeX or
                    // SafeY. With X beyond its limit and Y within, X goes to SafeX and Y keeps its
                    // position.
                    if ((needAvoidTipX | needAvoidTipY) & needAvoidX && Math.Abs(gripperWidth - gripper.GripWidth) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName, TipsAxes.YAxisName }, true);
                        stepOk = _axesComp.MoveAbsXY(TipsAxes.XAxisName, TipsAxes.YAxisName, needAvoidTipX ? gripper.SafeX : axisX.AxisPosition, needAvoidTipY ? gripper.SafeY : axisY.AxisPosition, 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = XYMoveErrorInfo;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The gripper width is then set to GripWidth when the collision test or the X
                    // target calls for it and the recorded width differs from GripWidth by more
                    // than 0.1.
                    if (avoidCollision || needAvoidX)
                    {
                        if (Math.Abs(gripperWidth - gripper.GripWidth) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { TipsAxes.GripperWidthAxisName }, true);
                            stepOk = _grippersComp.MoveAbsWidth(TipsAxes.GripperName, gripper.GripWidth, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GripperOpenErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                float[] spacing = param.TipsSpacing;
                float[] noMoveTipVel;
                float moveTipVel;
                // With isXYMoveAsync the X move is only started, the Y axes are adjusted while X
                // travels, and the code then waits for X to stop. Otherwise Y is adjusted first
                // and X is moved with a blocking call. Both paths leave X at PositionX and the
                // tips at TipPosition[0].BaseY with the requested spacing.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                    stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipXMoveErrorInfo;
                        return result;
                    }

                    // noMoveTipVel holds the current tip separations and moveTipVel the current Y
                    // of the first requested tip axis. Both are compared with a 0.1 tolerance, so
                    // the Y move is skipped when the position and every spacing already match. The
                    // loop runs over spacing, so SeparationDistance must be at least that long.
                    noMoveTipVel = _tipsComp.tips.SeparationDistance;
                    moveTipVel = _tipsComp.GetAxis(TipsAxes.YAxisNames[param.TipIDs[0] - 1]).AxisPosition;
                    bool notEqual = false;
                    for (int i = 0; i < spacing.Length; i++)
                    {
                        if (Math.Abs(spacing[i] - noMoveTipVel[i]) > 0.1)
                        {
                            notEqual = true;
                            break;
                        }
                    }
                    if (Math.Abs(moveTipVel - TipPosition[0].TipY) > 0.1 || notEqual)
                    {
                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                        // MoveAbsY takes the first tip's base Y and the spacing array and places
                        // the whole Y group in one call.
                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = TipsMoveErrorInfo;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The X wait fails the step when IsMoveStop returns false or when it reports a
                    // timeout through the ref flag.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                    {
                        result.AlarmInfo = TipXTimeoutInfo;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    noMoveTipVel = _tipsComp.tips.SeparationDistance;
                    moveTipVel = _tipsComp.GetAxis(TipsAxes.YAxisNames[param.TipIDs[0] - 1]).AxisPosition;
                    bool notEqual = false;
                    for (int i = 0; i < spacing.Length; i++)
                    {
                        if (Math.Abs(spacing[i] - noMoveTipVel[i]) > 0.1)
                        {
                            notEqual = true;
                            break;
                        }
                    }
                    if (Math.Abs(moveTipVel - TipPosition[0].TipY) > 0.1 || notEqual)
                    {
                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = TipsMoveErrorInfo;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                    stepOk = _axesComp.MoveAbs(TipsAxes.XAxisName, param.PositionX, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipXMoveErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Aspirate check thresholds are sent before the velocities, and null threshold
                // arrays are passed through as they are.
                if (param.AspirateCheckEnabled)
                {
                    stepOk = _tipsComp.SetAspirateCheckParam(tipNames, param.CheckAirEnabled, param.CheckClotEnabled, param.CheckEmptyEnabled, param.CheckAirThresholds, param.CheckClotThresholds, param.CheckEmptyThresholds);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SetCheckParamErrorInfo;
                        return result;
                    }
                }
                SetCurrentMoveAxisNames(null, true);
                // The first three velocity slots get the aspirate, dispense and stop flow rates,
                // and the rest are zero. The mixing calls later use the first and fourth slots
                // instead, and velocities are set again after mixing.
                stepOk = _tipsComp.SetVelocity(tipNames,
                    param.AspirateFlowRate, param.DispenseFlowRate, param.StopFlowRate, 0f, 0f, 0f);
                if (!stepOk)
                {
                    result.AlarmInfo = SetVelocityErrorInfo;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Leading air is drawn here unless it is meant to follow detection. With
                // AirAfterDetect and detection both on, it is drawn after the level is found
                // instead.
                if (param.LeadingAirEnabled && param.LeadingAirVolume > 0 && (!param.AirAfterDetect || !param.LiquidDetectEnabled))
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames,
                        Enumerable.Repeat(param.LeadingAirVolume, tipAxisNames.Count()).ToArray(), true, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = AspirateErrorInfo;
                        result.Details = new List<string>();
                        bool haveError = false;
                        // haveError becomes true as soon as one entry is ALARM_NULL, and the step
                        // returns only when no entry is ALARM_NULL; otherwise it continues. Each
                        // failed channel is added to Details and to the AlarmCollection entry for
                        // its code, and that entry is created on first use. With entries [NULL, A,
                        // A] for channels 1 to 3, channels 2 and 3 land in one A summary and the
                        // step goes on.
                        for (int i = 0; i < tipsErr.Length; i++)
                        {
                            if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveError = true;
                            else
                            {
                                int errId = Convert.ToInt32(_tipsComp.GetUseTip(tipNames.ElementAt(i)).Channel);
                                var errTip = errId.ToString();
                                result.Details.Add(ChannelLabel(errTip));
                                // Details are re-sorted after each insertion. The ordering
                                // compares the labels as strings, not as channel numbers.
                                result.Details = result.Details.OrderBy(x => x).ToList();
                                var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                if (existAlarm == null)
                                {
                                    result.AlarmCollection.Add(new AlarmSummarize
                                    {
                                        AlarmCode = tipsErr[i],
                                        AlarmInfo = result.AlarmInfo,
                                        Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                    });
                                }
                                else
                                {
                                    existAlarm.Details.Add(ChannelLabel(errTip));
                                    existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                }
                            }
                        }
                        if (!haveError)
                        {
                            return result;
                        }
                    }
                    // The delay runs even when some tips reported alarms, and any pending
                    // interrupt is handled afterwards.
                    Thread.Sleep(param.LeadingAirDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                List<string> moveAverageBubbleTips = new List<string>();
                List<float> moveVelocityList = new List<float>();
                float moveAverageBubbleDistance = 0;
                // Pre-excess and conditioning volumes are added once per tip, not once per
                // position.
                if (param.PreExcessEnabled && param.PreExcessVolume > 0)
                    moveAverageBubbleDistance += param.PreExcessVolume;
                if (param.ConditioningEnabled && param.ConditioningVolume > 0)
                    moveAverageBubbleDistance += param.ConditioningVolume;

                // Both branches add every tip to moveAverageBubbleTips, so the main aspiration
                // below runs whenever there is at least one tip. moveVelocityList holds each tip's
                // total. With multiple positions it is the volume times PositionCount plus the
                // extras, so 50 over 3 positions with pre-excess 5 gives 155; otherwise it is 50 +
                // 5 = 55.
                for (int i = 0; i < param.TipIDs.Length; i++)
                {
                    if (param.MultiPositionEnabled && param.PositionCount > 0)
                    {
                        moveAverageBubbleTips.Add(TipsAxes.TipNames[param.TipIDs[i] - 1]);
                        moveVelocityList.Add(param.Volumes[i] * param.PositionCount + moveAverageBubbleDistance);
                    }
                    else
                    {
                        moveAverageBubbleTips.Add(TipsAxes.TipNames[param.TipIDs[i] - 1]);
                        moveVelocityList.Add(param.Volumes[i] + moveAverageBubbleDistance);
                    }
                }
                logger.Info(GetText(9896) + string.Join(GetText(802), moveVelocityList));
                float[] moveAverageBubbleVel = param.StartZ;
                // This is the detection state shared by the later phases. The pass and error
                // arrays start empty, so paths without a detection failure see zero-length arrays.
                bool liquidDetected = false;
                List<string> passTips = new List<string>();
                List<int> passChannelIds = new List<int>();
                List<string> warning070Tips = new List<string>();
                List<int> channel070Id = new List<int>();
                float[] passZ = new float[0];
                float[] errorZ = new float[0];
                float[] passVolumes = new float[0];
                float[] errorVolumes = new float[0];
                if (param.LiquidDetectEnabled)
                {
                    // The tips are first lowered to DetectStartZ at ZSpeed. SOPALiqDet then runs
                    // for each tip between DetectStartZ and DetectEndZ, and its outcome sets both
                    // liquidDetected and stepOk.
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), (int)param.ZSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipZMoveErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    liquidDetected = stepOk = _tipsComp.SOPALiqDet(ref tipsErr, tipNames, param.ZSpeed, param.DetectSensitivity,
                        Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(param.DetectEndZ, tipNames.Count()).ToArray(),
                        zRampupStart < 500f, 200, param.DetectMethod, false, null);
                    if (!stepOk)
                    {
                        // tipsErr follows tipNames order, so entry i maps to TipIDs[i]. Each
                        // non-NULL entry adds that channel and its tip to the failure lists.
                        for (int i = 0; i < tipsErr.Length; i++)
                        {
                            if (tipsErr[i] != AlarmCodeType.ALARM_NULL)
                            {
                                channel070Id.Add(param.TipIDs[i]);
                                warning070Tips.Add(tipNames.ElementAt(i));
                            }
                        }

                        // The failure is recorded with AlarmCode taken from the first tipsErr
                        // entry, sorted channel labels as Details, and a matching summary in
                        // AlarmCollection. The retry loop below may clear or replace this record.
                        result.AlarmInfo = LiquidDetectErrorInfo;
                        result.AlarmCode = tipsErr[0];
                        result.Details = DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransStringForm(new List<string>(channel070Id.Select(c => TipName(c))));
                        result.Details = result.Details.OrderBy(r => r).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                        logger.Info(GetText(9938) + string.Join(GetText(802), DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransForm(channel070Id)) + GetText(9986));

                        // Without retries, the failed tips are driven to DetectEndZ, the lower end
                        // of the search range, and stay there.
                        if (param.DetectRetryTimes < 1)
                        {
                            SetCurrentMoveTipNames(warning070Tips, true);
                            stepOk = _tipsComp.MoveAbsZ(warning070Tips, Enumerable.Repeat(param.DetectEndZ, warning070Tips.Count()).ToArray(),
                                (int)param.ZSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipZMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Each retry homes the failed tips, lowers them to DetectStartZ, redraws
                        // leading air when it is not meant to follow detection, and runs detection
                        // again on the failed tips only. Full success clears the failure lists and
                        // the detection alarm and leaves the loop; otherwise the failure set
                        // shrinks to the tips that failed again.
                        for (int i = 0; i < param.DetectRetryTimes; i++)
                        {
                            stepOk = _tipsComp.HomeMove(warning070Tips);
                            SetCurrentMoveTipNames(warning070Tips, true);
                            stepOk = _tipsComp.MoveAbsZ(warning070Tips, Enumerable.Repeat(param.DetectStartZ, warning070Tips.Count()).ToArray(), (int)param.ZSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipZMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // During a retry, an aspirate failure only sets AlarmInfo, and the
                            // retry goes on to detection.
                            if (param.LeadingAirEnabled && param.LeadingAirVolume > 0 && !param.AirAfterDetect)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.Aspirate(ref tipsErr, warning070Tips,
                                    Enumerable.Repeat(param.LeadingAirVolume, warning070Tips.Count()).ToArray(), true, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = AspirateErrorInfo;
                                }

                                Thread.Sleep(param.LeadingAirDelay);
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            liquidDetected = stepOk = _tipsComp.SOPALiqDet(ref tipsErr, warning070Tips, param.ZSpeed, param.DetectSensitivity,
                                Enumerable.Repeat(param.DetectStartZ, warning070Tips.Count()).ToArray(),
                                Enumerable.Repeat(param.DetectEndZ, warning070Tips.Count()).ToArray(),
                                zRampupStart < 500f, 200, param.DetectMethod, false, null);
                            // On success the result is reset to ALARM_IGNORE with no details, and
                            // the ALARM_LIQ_LEVEL_ERROR_WPOS summary, if present, is removed so
                            // the final check does not fail the step for it.
                            if (stepOk)
                            {
                                channel070Id.Clear();
                                warning070Tips.Clear();

                                result.AlarmInfo = string.Empty;
                                result.AlarmCode = AlarmCodeType.ALARM_IGNORE;
                                result.Details.Clear();
                                var needDel = result.AlarmCollection.FirstOrDefault(r => r.AlarmCode == AlarmCodeType.ALARM_LIQ_LEVEL_ERROR_WPOS);
                                if (needDel != null) result.AlarmCollection.Remove(needDel);

                                break;
                            }

                            // tipsErr now follows warning070Tips order, so entry j maps to the
                            // j-th remaining failed channel. With failed channels [2, 5, 7] and
                            // retry entries [NULL, error, NULL], only channel 5 stays failed.
                            var newChannelId = new List<int>();
                            var newWarning070Tips = new List<string>();
                            for (int j = 0; j < tipsErr.Length; j++)
                            {
                                if (tipsErr[j] != AlarmCodeType.ALARM_NULL)
                                {
                                    newChannelId.Add(channel070Id.ElementAt(j));
                                    newWarning070Tips.Add(warning070Tips.ElementAt(j));
                                }
                            }
                            channel070Id = newChannelId;
                            warning070Tips = newWarning070Tips;

                            result.AlarmInfo = LiquidDetectErrorInfo;
                            result.AlarmCode = tipsErr[0];
                            result.Details = DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransStringForm(new List<string>(channel070Id.Select(c => TipName(c))));
                            result.Details = result.Details.OrderBy(r => r).ToList();
                            // An ALARM_LIQ_LEVEL_ERROR_WPOS summary from an earlier attempt is
                            // removed before the new one is added, so the collection describes the
                            // current set of failed channels.
                            var existAlarm = result.AlarmCollection.FirstOrDefault(r => r.AlarmCode == AlarmCodeType.ALARM_LIQ_LEVEL_ERROR_WPOS);
                            if (existAlarm != null) result.AlarmCollection.Remove(existAlarm);
                            result.AlarmCollection.Add(new AlarmSummarize
                            {
                                AlarmCode = result.AlarmCode,
                                AlarmInfo = result.AlarmInfo,
                                Details = new List<string>(result.Details)
                            });
                            logger.Info(GetText(10000) + string.Join(GetText(802), DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransForm(channel070Id)) + (i + 1));

                            // Between retries only an interrupt check runs. After the last retry,
                            // the tips still failing are driven to DetectEndZ.
                            if (i < param.DetectRetryTimes - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            else
                            {
                                SetCurrentMoveTipNames(warning070Tips, true);
                                stepOk = _tipsComp.MoveAbsZ(warning070Tips, Enumerable.Repeat(param.DetectEndZ, warning070Tips.Count()).ToArray(),
                                    (int)param.ZSpeed);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = TipZMoveErrorInfo;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }

                        // The pass lists are the tips left after removing the failed ones, in
                        // TipIDs order. They are set only on this failure path, so when detection
                        // succeeds at the first attempt, passChannelIds and passTips stay empty
                        // unless the unsafe-space check below rebuilds them.
                        passChannelIds = param.TipIDs.Except(channel070Id).ToList();
                        passTips = tipNames.Except(warning070Tips).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // detectedZ is read from each tip's Z axis position after detection, in TipIDs
                    // order. For failed tips driven to DetectEndZ it holds that height until an
                    // error-handling mode below replaces it.
                    detectedZ = tipNames.Select(name => _tipsComp.GetAxis(TipsAxes.ZAxisNames[Array.IndexOf(TipsAxes.TipNames, name)]).AxisPosition).ToArray();

                    // ZShiftValue is the projected LimitZ height minus the detected level, and
                    // ZShiftTotalValue scales it by TrackingRatio. With 80, 60 and ratio 0.5 they
                    // are 20 and 10. Both are only logged.
                    var ZShiftValue = new float[param.TipIDs.Length];
                    var ZShiftTotalValue = new float[param.TipIDs.Length];
                    for (int i = 0; i < param.TipIDs.Length; i++)
                    {
                        ZShiftValue[i] = zAspirateVel[i] - detectedZ[i];
                        ZShiftTotalValue[i] = ZShiftValue[i] * param.TrackingRatio;
                    }

                    logger.Info(GetText(10074) + string.Join(GetText(802), detectedZ) +
                        GetText(10114) + string.Join(GetText(802), ZShiftValue) +
                        GetText(10130) + string.Join(GetText(802), ZShiftTotalValue));
                    // With AirAfterDetect the tips go to the detected levels and are homed. When
                    // detection passed, the mode is 1, 2 or 5, or the mode is 4 with a passing
                    // channel, they then go down to DetectStartZ, draw the leading air and return
                    // to detectedZ. Otherwise they stay where homing left them.
                    if (param.AirAfterDetect)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, detectedZ.Select(P => P).ToArray(), (int)param.ZSpeed);
                        if (!stepOk)
                        {
                            result.AlarmInfo = TipZMoveErrorInfo;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        stepOk = _tipsComp.HomeMove(tipNames);
                        if (liquidDetected || param.DetectErrorHandling == 1 || param.DetectErrorHandling == 2 ||
                            (param.DetectErrorHandling == 4 && passChannelIds.Count > 0) || param.DetectErrorHandling == 5)
                        {
                            SetCurrentMoveTipNames(tipNames, true);
                            stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(),
                                (int)param.ZRetractSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipZMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            if (param.LeadingAirEnabled && param.LeadingAirVolume > 0)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames,
                                   Enumerable.Repeat(param.LeadingAirVolume, tipNames.Count()).ToArray(),
                                    true, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = AspirateErrorInfo;
                                }
                                Thread.Sleep(param.LeadingAirDelay);
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            stepOk = _tipsComp.MoveAbsZ(tipNames, detectedZ, (int)param.ZSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipZMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    // A channel is unsafe when its detected level plus SubmergeDepth lies
                    // numerically beyond LimitZ. With LimitZ 90, a level of 85 and a depth of 6,
                    // 91 > 90 flags the channel. Channels that already failed detection are
                    // skipped.
                    List<int> unSafeSpaceChannel = new List<int>();
                    for (int i = 0; i < param.TipIDs.Length; i++)
                    {
                        if (param.LimitZ < detectedZ[i] + param.SubmergeDepth && !channel070Id.Contains(param.TipIDs[i]))
                            unSafeSpaceChannel.Add(param.TipIDs[i]);
                    }
                    // Mix positions referenced to the detected level get the same test with their
                    // offset. When both aspirate and dispense use reference 0 the larger offset
                    // counts; otherwise the one with reference 0 counts, so offsets 3 and 7 on
                    // both give 7. A channel is listed at most once.
                    if (param.MixEnabled && param.MixVolume > 0 && param.MixCycles > 0)
                    {
                        for (int i = 0; i < param.MixPositionCount; i++)
                        {
                            if (param.MixAspirateRefs[i] == 0 || param.MixDispenseRefs[i] == 0)
                            {
                                var spaceChange = 0f;
                                if (param.MixAspirateRefs[i] == 0 && param.MixDispenseRefs[i] == 0) spaceChange = Math.Max(param.MixAspirateOffsets[i], param.MixDispenseOffsets[i]);
                                else if (param.MixAspirateRefs[i] == 0) spaceChange = param.MixAspirateOffsets[i];
                                else spaceChange = param.MixDispenseOffsets[i];
                                for (int j = 0; j < param.TipIDs.Length; j++)
                                {
                                    if (param.LimitZ < detectedZ[j] + spaceChange
                                        && !channel070Id.Contains(param.TipIDs[j])
                                        && !unSafeSpaceChannel.Contains(param.TipIDs[j]))
                                        unSafeSpaceChannel.Add(param.TipIDs[j]);
                                }
                            }
                        }
                    }
                    // Unsafe channels join the failure set. liquidDetected is forced false so the
                    // error-handling switch below runs for them, the ids are sorted, the tip names
                    // and pass lists are rebuilt from the ids, and an ALARM_MIXING_OFFSET_ERROR
                    // summary is added.
                    if (unSafeSpaceChannel.Count > 0)
                    {
                        liquidDetected = false;
                        channel070Id.AddRange(unSafeSpaceChannel);
                        channel070Id.Sort();
                        warning070Tips = channel070Id.Select(id => TipsAxes.TipNames[id - 1]).ToList();
                        passChannelIds = param.TipIDs.Except(channel070Id).ToList();
                        passTips = tipNames.Except(warning070Tips).ToList();

                        result.AlarmInfo = UnsafeSpaceInfo + GetText(10150) + string.Join(GetText(802), unSafeSpaceChannel);
                        result.AlarmCode = AlarmCodeType.ALARM_MIXING_OFFSET_ERROR;
                        result.Details = new List<string>(unSafeSpaceChannel.Select(c => TipName(c)));
                        result.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                    }

                    // Error handling by DetectErrorHandling: 0 and 3 retract to ZMax and fail with
                    // different texts; 1 and 2 downgrade to ALARM_IGNORE and give failed channels
                    // a substitute level; 4 fails when no channel passed and otherwise uses
                    // DetectEndZ for failed channels; 5 uses DetectEndZ without touching the
                    // alarm. Other values fail.
                    if (!liquidDetected)
                    {
                        switch (param.DetectErrorHandling)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(),
                                    (int)param.ZRetractSpeed);
                                result.AlarmInfo = LiquidDetectErrorInfo;
                                return result;
                            // Mode 1 gives failed channels zAspirateVel minus 1 as their level, so
                            // a projected 80 becomes 79.
                            case 1:
                                result.AlarmCode = AlarmCodeType.ALARM_IGNORE;
                                result.Details.Clear();
                                var ignoredAlarm = result.AlarmCollection.FirstOrDefault(r => r.AlarmCode == AlarmCodeType.ALARM_LIQ_LEVEL_ERROR_WPOS);
                                if (ignoredAlarm != null) result.AlarmCollection.Remove(ignoredAlarm);
                                for (int i = 0; i < param.TipIDs.Length; i++)
                                {
                                    if (channel070Id.Contains(param.TipIDs[i]))
                                        detectedZ[i] = zAspirateVel[i] - 1f;
                                }
                                break;
                            // Mode 2 gives failed channels the TopZ projection as their level.
                            case 2:
                                result.AlarmCode = AlarmCodeType.ALARM_IGNORE;
                                result.Details.Clear();
                                var ignoredAlarm2 = result.AlarmCollection.FirstOrDefault(r => r.AlarmCode == AlarmCodeType.ALARM_LIQ_LEVEL_ERROR_WPOS);
                                if (ignoredAlarm2 != null) result.AlarmCollection.Remove(ignoredAlarm2);
                                for (int i = 0; i < param.TipIDs.Length; i++)
                                {
                                    if (channel070Id.Contains(param.TipIDs[i]))
                                        detectedZ[i] = zAspirate[i];
                                }
                                break;
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(),
                                    (int)param.ZRetractSpeed);
                                result.AlarmInfo = LiquidDetectMaxHeightInfo;
                                return result;
                            // Mode 4 leaves AlarmCollection as it is, so the summaries recorded
                            // for the failed channels remain for the final alarm check even though
                            // the passing channels go on to aspirate.
                            case 4:
                                if (passChannelIds.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(),
                                        (int)param.ZRetractSpeed);
                                    result.AlarmInfo = LiquidDetectErrorInfo;
                                    return result;
                                }

                                result.AlarmCode = AlarmCodeType.ALARM_IGNORE;
                                result.Details.Clear();
                                for (int i = 0; i < param.TipIDs.Length; i++)
                                {
                                    if (channel070Id.Contains(param.TipIDs[i]))
                                        detectedZ[i] = param.DetectEndZ;
                                }
                                break;
                            // Mode 5 changes only the levels; AlarmCode, Details and the summaries
                            // stay as recorded.
                            case 5:
                                for (int i = 0; i < param.TipIDs.Length; i++)
                                {
                                    if (channel070Id.Contains(param.TipIDs[i]))
                                        detectedZ[i] = param.DetectEndZ;
                                }
                                break;
                            default:
                                result.AlarmInfo = LiquidDetectMaxHeightInfo;
                                return result;
                        }
                        // Levels and volumes are split into passing and failed groups in TipIDs
                        // order. In the multi-position case the arrays are rebuilt for every
                        // position, so after the loop they hold the last position's values: the
                        // volume plus conditioning when enabled, or plus pre-excess when there is
                        // a single position. With three positions, volume 50 and conditioning 10,
                        // each error volume is 60.
                        if (param.MultiPositionEnabled && param.PositionCount > 0)
                        {
                            for (int j = 0; j < param.PositionCount; j++)
                            {
                                List<float> passZList = new List<float>();
                                List<float> errorZList = new List<float>();
                                List<float> passVolumeList = new List<float>();
                                List<float> errorVolumeList = new List<float>();
                                for (int i = 0; i < param.TipIDs.Length; i++)
                                {
                                    if (channel070Id.Contains(param.TipIDs[i]))
                                    {
                                        errorZList.Add(detectedZ[i]);
                                        if (j == 0 && param.PreExcessEnabled) errorVolumeList.Add(param.Volumes[i] + param.PreExcessVolume);
                                        else if (j == param.PositionCount - 1 && param.ConditioningEnabled) errorVolumeList.Add(param.Volumes[i] + param.ConditioningVolume);
                                        else errorVolumeList.Add(param.Volumes[i]);
                                    }
                                    else
                                    {
                                        passZList.Add(detectedZ[i]);
                                        if (j == 0 && param.PreExcessEnabled) passVolumeList.Add(param.Volumes[i] + param.PreExcessVolume);
                                        else if (j == param.PositionCount - 1 && param.ConditioningEnabled) passVolumeList.Add(param.Volumes[i] + param.ConditioningVolume);
                                        else passVolumeList.Add(param.Volumes[i]);
                                    }
                                }
                                passZ = passZList.ToArray();
                                errorZ = errorZList.ToArray();
                                passVolumes = passVolumeList.ToArray();
                                errorVolumes = errorVolumeList.ToArray();
                            }
                        }
                        else
                        {
                            // Single-position volumes come from moveVelocityList, which already
                            // includes pre-excess and conditioning: 50 + 5 + 10 = 65.
                            List<float> passZList = new List<float>();
                            List<float> errorZList = new List<float>();
                            List<float> passVolumeList = new List<float>();
                            List<float> errorVolumeList = new List<float>();
                            for (int i = 0; i < param.TipIDs.Length; i++)
                            {
                                if (channel070Id.Contains(param.TipIDs[i]))
                                {
                                    errorZList.Add(detectedZ[i]);
                                    errorVolumeList.Add(moveVelocityList[i]);
                                }
                                else
                                {
                                    passZList.Add(detectedZ[i]);
                                    passVolumeList.Add(moveVelocityList[i]);
                                }
                            }
                            passZ = passZList.ToArray();
                            errorZ = errorZList.ToArray();
                            passVolumes = passVolumeList.ToArray();
                            errorVolumes = errorVolumeList.ToArray();
                        }
                    }
                    // The detected levels, with any substitutes applied, become ZMAntAdvanceValue.
                    // Because detectedZ is the same array, later changes to one show in the other.
                    param.ZMAntAdvanceValue = detectedZ;
                }

                // Mixing runs MixCycles cycles at each of MixPositionCount positions. Each cycle
                // moves to the aspirate spot, aspirates MixVolume, moves to the dispense spot and
                // dispenses the same volume. With MixTrackLiquid, the pump calls get the tracking
                // parameters and only the failed tips get an explicit Z move; without it, all tips
                // are driven to heights computed from the references.
                if (param.MixEnabled && param.MixVolume > 0 && param.MixCycles > 0)
                {
                    for (int pos = 0; pos < param.MixPositionCount; pos++)
                    {
                        for (int cycle = 0; cycle < param.MixCycles; cycle++)
                        {
                            if (param.MixTrackLiquid)
                            {
                                if (liquidDetected)
                                {
                                    // X and Y offsets are percentages of the well radius, so
                                    // diameter 6 and -50 percent give 6 / 2 * -50 * 0.01 = -1.5.
                                    // In this branch the move is made on the first position in
                                    // every cycle, and elsewhere only when the aspirate and
                                    // dispense spots differ.
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos] || pos == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                                        stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.MixAspirateXPercents[pos] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = XMoveErrorInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateYPercents[pos] != param.MixDispenseYPercents[pos] || pos == 0)
                                    {
                                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.MixAspirateYPercents[pos] * 0.01f, spacing, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = TipsMoveErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    // X is only started, so the Y move overlaps it. The wait
                                    // afterwards uses the same condition as the start, so it runs
                                    // exactly when X was moved.
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos] || pos == 0)
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                                        {
                                            result.AlarmInfo = TipXTimeoutInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    SetCurrentMoveAxisNames(null, true);
                                    // Mix velocities put the aspirate rate in the first slot and
                                    // the dispense rate in the fourth, with the other slots zero.
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.MixAspirateFlowRates[pos], 0f, 0f, param.MixDispenseFlowRates[pos], 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = SetMixVelocityErrorInfo;
                                        return result;
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = AspirateErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos])
                                    {
                                        SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                                        stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.MixDispenseXPercents[pos] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = XMoveErrorInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateYPercents[pos] != param.MixDispenseYPercents[pos])
                                    {
                                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.MixDispenseYPercents[pos] * 0.01f, spacing, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = TipsMoveErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos])
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                                        {
                                            result.AlarmInfo = TipXTimeoutInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.Dispense(ref tipsErr, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = DispenseErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else
                                {
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos] || pos == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                                        stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.MixAspirateXPercents[pos] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = XMoveErrorInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateYPercents[pos] != param.MixDispenseYPercents[pos] || pos == 0)
                                    {
                                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.MixAspirateYPercents[pos] * 0.01f, spacing, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = TipsMoveErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos] || pos == 0)
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                                        {
                                            result.AlarmInfo = TipXTimeoutInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    // The failed tips are lowered to errorZ, the levels the
                                    // error-handling mode chose for them, before the pump calls.
                                    SetCurrentMoveTipNames(warning070Tips, true);
                                    stepOk = _tipsComp.MoveAbsZ(warning070Tips, errorZ, (int)param.ZSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipZMoveErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.MixAspirateFlowRates[pos], 0f, 0f, param.MixDispenseFlowRates[pos], 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = SetMixVelocityErrorInfo;
                                        return result;
                                    }
                                    // By mode: 1 and 5 pump the passing tips with the flag after
                                    // the volumes set to true and the failed tips with it set to
                                    // false; 2 pumps all tips together; 4 pumps only the passing
                                    // tips. Modes 0 and 3 have already returned.
                                    if (param.DetectErrorHandling == 1)
                                    {
                                        SetCurrentMoveTipNames(passTips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, passTips, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(warning070Tips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, warning070Tips, Enumerable.Repeat(param.MixVolume, warning070Tips.Count()).ToArray(), false, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.DetectErrorHandling == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.DetectErrorHandling == 4)
                                    {
                                        SetCurrentMoveTipNames(passTips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, passTips, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.DetectErrorHandling == 5)
                                    {
                                        SetCurrentMoveTipNames(passTips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, passTips, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(warning070Tips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, warning070Tips, Enumerable.Repeat(param.MixVolume, warning070Tips.Count()).ToArray(), false, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos])
                                    {
                                        SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                                        stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.MixDispenseXPercents[pos] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = XMoveErrorInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateYPercents[pos] != param.MixDispenseYPercents[pos])
                                    {
                                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.MixDispenseYPercents[pos] * 0.01f, spacing, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = TipsMoveErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos])
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                                        {
                                            result.AlarmInfo = TipXTimeoutInfo;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    // Dispensing follows the same split by mode. The passing tips
                                    // pass MixTrackLiquid in the flag position where the failed
                                    // tips pass false.
                                    if (param.DetectErrorHandling == 1)
                                    {
                                        SetCurrentMoveTipNames(passTips, true);
                                        stepOk = _tipsComp.Dispense(ref tipsErr, passTips, Enumerable.Repeat(param.MixVolume, passTips.Count()).ToArray(), param.MixTrackLiquid, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = DispenseErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(warning070Tips, true);
                                        stepOk = _tipsComp.Dispense(ref tipsErr, warning070Tips, Enumerable.Repeat(param.MixVolume, warning070Tips.Count()).ToArray(), false, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = DispenseErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.DetectErrorHandling == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        stepOk = _tipsComp.Dispense(ref tipsErr, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), param.MixTrackLiquid, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = DispenseErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.DetectErrorHandling == 4)
                                    {
                                        SetCurrentMoveTipNames(passTips, true);
                                        stepOk = _tipsComp.Dispense(ref tipsErr, passTips, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), param.MixTrackLiquid, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = DispenseErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (param.DetectErrorHandling == 5)
                                    {
                                        SetCurrentMoveTipNames(passTips, true);
                                        stepOk = _tipsComp.Dispense(ref tipsErr, passTips, Enumerable.Repeat(param.MixVolume, passTips.Count()).ToArray(), param.MixTrackLiquid, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = DispenseErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                        SetCurrentMoveTipNames(warning070Tips, true);
                                        stepOk = _tipsComp.Dispense(ref tipsErr, warning070Tips, Enumerable.Repeat(param.MixVolume, warning070Tips.Count()).ToArray(), false, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = DispenseErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }
                            }
                            else
                            {
                                // Without MixTrackLiquid, the XY moves happen on the first cycle
                                // of each position or when the spots differ. The Z move to the
                                // aspirate height happens on the first cycle or when the aspirate
                                // and dispense heights differ.
                                if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos] || cycle == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                                    stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.MixAspirateXPercents[pos] * 0.01f, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = XMoveErrorInfo;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.MixAspirateYPercents[pos] != param.MixDispenseYPercents[pos] || cycle == 0)
                                {
                                    SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                                    stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.MixAspirateYPercents[pos] * 0.01f, spacing, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipsMoveErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos] || cycle == 0)
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                                    {
                                        result.AlarmInfo = TipXTimeoutInfo;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }
                                if (!(param.MixAspirateRefs[pos] == param.MixDispenseRefs[pos] && param.MixAspirateOffsets[pos] == param.MixDispenseOffsets[pos]) || cycle == 0)
                                {
                                    // Aspirate height: reference 1 is the TopZ projection plus the
                                    // offset, reference 2 is the BottomZ projection minus the
                                    // offset, and other references use the detected level plus the
                                    // offset. With offset 2, a TopZ projection of 30 gives 32.
                                    // Reference 0 needs detectedZ, which is filled only when
                                    // detection is enabled.
                                    float[] mixAspirateZ = param.StartZ;
                                    float aspirateOffset = param.MixAspirateOffsets[pos];
                                    if (param.MixAspirateRefs[pos] == 1)
                                        mixAspirateZ = zAspirate.Select(z => z + aspirateOffset).ToArray();
                                    else if (param.MixAspirateRefs[pos] == 2)
                                        mixAspirateZ = zMixing.Select(z => z - aspirateOffset).ToArray();
                                    else
                                        mixAspirateZ = detectedZ.Select(z => z + aspirateOffset).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    // Descent to the aspirate height uses ZSpeed, and the later
                                    // move to the dispense height uses ZRetractSpeed.
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, mixAspirateZ, (int)param.ZSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipZMoveErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.SetVelocity(tipNames, param.MixAspirateFlowRates[pos], 0f, 0f, param.MixDispenseFlowRates[pos], 0f, 0f);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = SetMixVelocityErrorInfo;
                                    return result;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                // This call passes false after the volumes and
                                // AspirateCheckEnabled as its last flag.
                                stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), false, param.AspirateCheckEnabled);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = AspirateErrorInfo;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // The tips move to a dispense height only when it differs from the
                                // aspirate height. For reference 0 without a detected level, the
                                // substituted level is used without the offset.
                                if (param.MixAspirateRefs[pos] != param.MixDispenseRefs[pos] || param.MixAspirateOffsets[pos] != param.MixDispenseOffsets[pos])
                                {
                                    float[] mixDispenseZ = param.StartZ;
                                    float dispenseOffset = param.MixDispenseOffsets[pos];
                                    if (param.MixDispenseRefs[pos] == 1)
                                        mixDispenseZ = zAspirate.Select(z => z + dispenseOffset).ToArray();
                                    else if (param.MixDispenseRefs[pos] == 2)
                                        mixDispenseZ = zMixing.Select(z => z - dispenseOffset).ToArray();
                                    else
                                        mixDispenseZ = !liquidDetected ? detectedZ : detectedZ.Select(z => z + dispenseOffset).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, mixDispenseZ, (int)param.ZRetractSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipZMoveBackErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos])
                                {
                                    SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                                    stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.MixDispenseXPercents[pos] * 0.01f, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = XMoveErrorInfo;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.MixAspirateYPercents[pos] != param.MixDispenseYPercents[pos])
                                {
                                    SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                                    stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.MixDispenseYPercents[pos] * 0.01f, spacing, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipsMoveErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (param.MixAspirateXPercents[pos] != param.MixDispenseXPercents[pos])
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                                    {
                                        result.AlarmInfo = TipXTimeoutInfo;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }
                                SetCurrentMoveTipNames(null, true);
                                stepOk = _tipsComp.Dispense(ref tipsErr, tipNames, Enumerable.Repeat(param.MixVolume, tipAxisNames.Count()).ToArray(), null, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = DispenseErrorInfo;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }
                    // After mixing, X and Y return to the well center, with X started first and
                    // awaited after the Y move. The main velocities are then set again with the
                    // stop-rate slot at zero.
                    SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                    stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX, 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = XMoveErrorInfo;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                    stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipsMoveErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                    {
                        result.AlarmInfo = TipXTimeoutInfo;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateFlowRate, param.DispenseFlowRate, 0f, 0f, 0f, 0f);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SetVelocityErrorInfo;
                        return result;
                    }
                }

                // The main aspiration runs over positionCount positions. PreAspirateDelay runs
                // once before the first position, and AspirateDelay after the last position's
                // aspirate.
                if (moveAverageBubbleTips != null && moveAverageBubbleTips.Count > 0)
                {
                    Thread.Sleep(param.PreAspirateDelay);
                    // positionCount is PositionCount only when multi-position is enabled with a
                    // positive count, otherwise 1, so a single pass carries both pre-excess and
                    // conditioning.
                    int positionCount = param.MultiPositionEnabled && param.PositionCount > 0 ? param.PositionCount : 1;
                    for (int pos = 0; pos < positionCount; pos++)
                    {
                        // In multi-position mode, each spot is PositionX and BaseY shifted by the
                        // given percentages of the well radius.
                        if (param.MultiPositionEnabled && param.PositionCount > 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.PositionXPercents[pos] * 0.01f, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = XMoveErrorInfo;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.PositionYPercents[pos] * 0.01f, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                            {
                                result.AlarmInfo = TipXTimeoutInfo;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                        }
                        if (param.LiquidDetectEnabled)
                        {
                            if (liquidDetected)
                            {
                                // On the first position, the tips are lowered back to StartZ only
                                // if mixing ran; otherwise they start from where detection left
                                // them.
                                if (pos == 0)
                                {
                                    if (param.MixEnabled && param.MixVolume > 0 && param.MixCycles > 0)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        stepOk = _tipsComp.MoveAbsZ(tipNames, param.StartZ, (int)param.ZSpeed);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = TipZMoveErrorInfo;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }
                                // Pre-excess goes on the first position and conditioning on the
                                // last. For volumes [50, 40] over three positions with pre-excess
                                // 5 and conditioning 10, position 0 uses [55, 45], position 1 [50,
                                // 40] and position 2 [60, 50]. A single position gets both extras,
                                // giving [65, 55].
                                float[] volumes = param.Volumes;
                                if (pos == 0 && param.PreExcessEnabled)
                                    volumes = volumes.Select(v => v + param.PreExcessVolume).ToArray();
                                if (pos == positionCount - 1 && param.ConditioningEnabled)
                                    volumes = volumes.Select(v => v + param.ConditioningVolume).ToArray();
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.Aspirate(ref tipsErr, moveAverageBubbleTips, volumes, param.LiquidDetectEnabled, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, param.AspirateCheckEnabled);
                                // The delay follows the call and runs before the call's status is
                                // checked.
                                if (pos == positionCount - 1) Thread.Sleep(param.AspirateDelay);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = AspirateErrorInfo;
                                    result.Details = new List<string>();
                                    // As with leading air, the step returns only when no entry is
                                    // ALARM_NULL, after retracting to ZMax. Partial failures are
                                    // recorded, and the final check decides the outcome.
                                    bool haveOk = false;
                                    for (int i = 0; i < tipsErr.Length; i++)
                                    {
                                        if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                        else
                                        {
                                            int errId = Convert.ToInt32(_tipsComp.GetUseTip(moveAverageBubbleTips.ElementAt(i)).Channel);
                                            string errTip = errId.ToString();
                                            result.Details.Add(ChannelLabel(errTip));
                                            result.Details = result.Details.OrderBy(x => x).ToList();
                                            var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                            if (existAlarm == null)
                                            {
                                                result.AlarmCollection.Add(new AlarmSummarize
                                                {
                                                    AlarmCode = tipsErr[i],
                                                    AlarmInfo = result.AlarmInfo,
                                                    Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                });
                                            }
                                            else
                                            {
                                                existAlarm.Details.Add(ChannelLabel(errTip));
                                                existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                            }
                                        }
                                    }
                                    if (!haveOk)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = TipZUpErrorInfo;
                                            return result;
                                        }
                                        return result;
                                    }
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            else
                            {
                                // Without a detected level, the tips are lowered to StartZ on the
                                // first position.
                                if (pos == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, param.StartZ, (int)param.ZSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipZMoveErrorInfo;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                // Mode 1 aspirates the passing tips with passVolumes and the flag
                                // set, then the failed tips with errorVolumes and the flag
                                // cleared. haveOk is true when the passing call succeeded, an
                                // entry was ALARM_NULL, or there were no passing tips. The step
                                // returns only when haveOk is still false and the failed-tip call
                                // has no ALARM_NULL entry either.
                                if (param.DetectErrorHandling == 1)
                                {
                                    bool haveOk = false;
                                    if (passTips != null && passTips.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(passTips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, passTips, passVolumes, true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, param.AspirateCheckEnabled);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            result.Details = new List<string>();
                                            for (int i = 0; i < tipsErr.Length; i++)
                                            {
                                                if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                                else
                                                {
                                                    int errId = Convert.ToInt32(_tipsComp.GetUseTip(passTips.ElementAt(i)).Channel);
                                                    string errTip = errId.ToString();
                                                    result.Details.Add(ChannelLabel(errTip));
                                                    result.Details = result.Details.OrderBy(x => x).ToList();
                                                    var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                                    if (existAlarm == null)
                                                    {
                                                        result.AlarmCollection.Add(new AlarmSummarize
                                                        {
                                                            AlarmCode = tipsErr[i],
                                                            AlarmInfo = result.AlarmInfo,
                                                            Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                        });
                                                    }
                                                    else
                                                    {
                                                        existAlarm.Details.Add(ChannelLabel(errTip));
                                                        existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                                    }
                                                }
                                            }
                                        }
                                        else haveOk = true;
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else haveOk = true;
                                    SetCurrentMoveAxisNames(warning070Tips, true);
                                    // In mode 1 the AspirateDelay on the last position runs before
                                    // the failed-tip aspirate.
                                    if (pos == positionCount - 1) Thread.Sleep(param.AspirateDelay);
                                    stepOk = _tipsComp.Aspirate(ref tipsErr, warning070Tips, errorVolumes, false, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, param.AspirateCheckEnabled);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = AspirateErrorInfo;
                                        result.Details = new List<string>();
                                        for (int i = 0; i < tipsErr.Length; i++)
                                        {
                                            if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                            else
                                            {
                                                int errId = Convert.ToInt32(_tipsComp.GetUseTip(warning070Tips.ElementAt(i)).Channel);
                                                string errTip = errId.ToString();
                                                result.Details.Add(ChannelLabel(errTip));
                                                result.Details = result.Details.OrderBy(x => x).ToList();
                                                var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                                if (existAlarm == null)
                                                {
                                                    result.AlarmCollection.Add(new AlarmSummarize
                                                    {
                                                        AlarmCode = tipsErr[i],
                                                        AlarmInfo = result.AlarmInfo,
                                                        Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                    });
                                                }
                                                else
                                                {
                                                    existAlarm.Details.Add(ChannelLabel(errTip));
                                                    existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                                }
                                            }
                                        }
                                        if (!haveOk)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                                            if (!stepOk)
                                            {
                                                result.AlarmInfo = TipZUpErrorInfo;
                                                return result;
                                            }
                                            return result;
                                        }
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else if (param.DetectErrorHandling == 2)
                                {
                                    SetCurrentMoveAxisNames(moveAverageBubbleTips, true);
                                    // Mode 2 aspirates all tips together with this position's
                                    // volumes, including for channels whose level was substituted.
                                    stepOk = _tipsComp.Aspirate(ref tipsErr, moveAverageBubbleTips, param.Volumes.Select(v => v + (pos == 0 && param.PreExcessEnabled ? param.PreExcessVolume : 0f) + (pos == positionCount - 1 && param.ConditioningEnabled ? param.ConditioningVolume : 0f)).ToArray(), param.LiquidDetectEnabled, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                    if (pos == positionCount - 1) Thread.Sleep(param.AspirateDelay);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = AspirateErrorInfo;
                                        result.Details = new List<string>();
                                        bool haveOk = false;
                                        for (int i = 0; i < tipsErr.Length; i++)
                                        {
                                            if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                            else
                                            {
                                                int errId = Convert.ToInt32(_tipsComp.GetUseTip(moveAverageBubbleTips.ElementAt(i)).Channel);
                                                string errTip = errId.ToString();
                                                result.Details.Add(ChannelLabel(errTip));
                                                result.Details = result.Details.OrderBy(x => x).ToList();
                                                var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                                if (existAlarm == null)
                                                {
                                                    result.AlarmCollection.Add(new AlarmSummarize
                                                    {
                                                        AlarmCode = tipsErr[i],
                                                        AlarmInfo = result.AlarmInfo,
                                                        Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                    });
                                                }
                                                else
                                                {
                                                    existAlarm.Details.Add(ChannelLabel(errTip));
                                                    existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                                }
                                            }
                                        }
                                        if (!haveOk)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                                            if (!stepOk)
                                            {
                                                result.AlarmInfo = TipZUpErrorInfo;
                                                return result;
                                            }
                                            return result;
                                        }
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else if (param.DetectErrorHandling == 4)
                                {
                                    // Mode 4 aspirates only the passing tips, which its
                                    // error-handling branch above has already required to exist;
                                    // failed channels draw nothing.
                                    if (passTips != null && passTips.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(passTips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, passTips, passVolumes, true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, param.AspirateCheckEnabled);
                                        if (pos == positionCount - 1) Thread.Sleep(param.AspirateDelay);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            result.Details = new List<string>();
                                            bool haveOk = false;
                                            for (int i = 0; i < tipsErr.Length; i++)
                                            {
                                                if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                                else
                                                {
                                                    int errId = Convert.ToInt32(_tipsComp.GetUseTip(passTips.ElementAt(i)).Channel);
                                                    string errTip = errId.ToString();
                                                    result.Details.Add(ChannelLabel(errTip));
                                                    result.Details = result.Details.OrderBy(x => x).ToList();
                                                    var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                                    if (existAlarm == null)
                                                    {
                                                        result.AlarmCollection.Add(new AlarmSummarize
                                                        {
                                                            AlarmCode = tipsErr[i],
                                                            AlarmInfo = result.AlarmInfo,
                                                            Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                        });
                                                    }
                                                    else
                                                    {
                                                        existAlarm.Details.Add(ChannelLabel(errTip));
                                                        existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                                    }
                                                }
                                            }
                                            if (!haveOk)
                                            {
                                                SetCurrentMoveTipNames(tipNames, true);
                                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                                                if (!stepOk)
                                                {
                                                    result.AlarmInfo = TipZUpErrorInfo;
                                                    return result;
                                                }
                                                return result;
                                            }
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }
                                else if (param.DetectErrorHandling == 5)
                                {
                                    // Mode 5 follows mode 1, except that its failed-tip call
                                    // passes false as the check flag, the delay follows that call,
                                    // and haveOk stays false when there are no passing tips.
                                    bool haveOk = false;
                                    if (passTips != null && passTips.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(passTips, true);
                                        stepOk = _tipsComp.Aspirate(ref tipsErr, passTips, passVolumes, true, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, param.AspirateCheckEnabled);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = AspirateErrorInfo;
                                            result.Details = new List<string>();
                                            for (int i = 0; i < tipsErr.Length; i++)
                                            {
                                                if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                                else
                                                {
                                                    int errId = Convert.ToInt32(_tipsComp.GetUseTip(passTips.ElementAt(i)).Channel);
                                                    string errTip = errId.ToString();
                                                    result.Details.Add(ChannelLabel(errTip));
                                                    result.Details = result.Details.OrderBy(x => x).ToList();
                                                    var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                                    if (existAlarm == null)
                                                    {
                                                        result.AlarmCollection.Add(new AlarmSummarize
                                                        {
                                                            AlarmCode = tipsErr[i],
                                                            AlarmInfo = result.AlarmInfo,
                                                            Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                        });
                                                    }
                                                    else
                                                    {
                                                        existAlarm.Details.Add(ChannelLabel(errTip));
                                                        existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                                    }
                                                }
                                            }
                                        }
                                        else haveOk = true;
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    SetCurrentMoveAxisNames(warning070Tips, true);
                                    stepOk = _tipsComp.Aspirate(ref tipsErr, warning070Tips, errorVolumes, false, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, false);
                                    if (pos == positionCount - 1) Thread.Sleep(param.AspirateDelay);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = AspirateErrorInfo;
                                        result.Details = new List<string>();
                                        for (int i = 0; i < tipsErr.Length; i++)
                                        {
                                            // Entries with ALARM_NULL count as passed channels, the
                                            // others are recorded as failed channels.
                                            if (tipsErr[i] == AlarmCodeType.ALARM_NULL) { haveOk = true; continue; }
                                            int errId = Convert.ToInt32(_tipsComp.GetUseTip(warning070Tips.ElementAt(i)).Channel);
                                            string errTip = errId.ToString();
                                            result.Details.Add(ChannelLabel(errTip));
                                            result.Details = result.Details.OrderBy(x => x).ToList();
                                            var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                            if (existAlarm == null)
                                            {
                                                result.AlarmCollection.Add(new AlarmSummarize
                                                {
                                                    AlarmCode = tipsErr[i],
                                                    AlarmInfo = result.AlarmInfo,
                                                    Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                                });
                                            }
                                            else
                                            {
                                                existAlarm.Details.Add(ChannelLabel(errTip));
                                                existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                            }
                                        }
                                        if (!haveOk)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                                            if (!stepOk)
                                            {
                                                result.AlarmInfo = TipZUpErrorInfo;
                                                return result;
                                            }
                                            return result;
                                        }
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                            }
                        }
                        else
                        {
                            // Without detection, the tips go to StartZ on the first position, and
                            // all tips aspirate with the detection flag false.
                            if (pos == 0)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, param.StartZ, (int)param.ZSpeed);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = TipZMoveErrorInfo;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            float[] volumes = param.Volumes;
                            if (pos == 0 && param.PreExcessEnabled)
                                volumes = volumes.Select(v => v + param.PreExcessVolume).ToArray();
                            if (pos == positionCount - 1 && param.ConditioningEnabled)
                                volumes = volumes.Select(v => v + param.ConditioningVolume).ToArray();
                            SetCurrentMoveAxisNames(null, true);
                            stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames, volumes, param.LiquidDetectEnabled, param.TrackLiquid, param.SubmergeDepth, param.TrackingRatio, false, param.AspirateCheckEnabled);
                            if (pos == positionCount - 1) Thread.Sleep(param.AspirateDelay);
                            if (!stepOk)
                            {
                                result.AlarmInfo = AspirateErrorInfo;
                                result.Details = new List<string>();
                                bool haveOk = false;
                                for (int i = 0; i < tipsErr.Length; i++)
                                {
                                    if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveOk = true;
                                    else
                                    {
                                        int errId = Convert.ToInt32(_tipsComp.GetUseTip(tipNames.ElementAt(i)).Channel);
                                        string errTip = errId.ToString();
                                        result.Details.Add(ChannelLabel(errTip));
                                        result.Details = result.Details.OrderBy(x => x).ToList();
                                        var existAlarm = result.AlarmCollection.FirstOrDefault(k => k.AlarmCode == tipsErr[i]);
                                        if (existAlarm == null)
                                        {
                                            result.AlarmCollection.Add(new AlarmSummarize
                                            {
                                                AlarmCode = tipsErr[i],
                                                AlarmInfo = result.AlarmInfo,
                                                Details = new List<string> { ChannelLabel(errTip) }.OrderBy(x => x).ToList()
                                            });
                                        }
                                        else
                                        {
                                            existAlarm.Details.Add(ChannelLabel(errTip));
                                            existAlarm.Details = existAlarm.Details.OrderBy(x => x).ToList();
                                        }
                                    }
                                }
                                if (!haveOk)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = TipZUpErrorInfo;
                                        return result;
                                    }
                                    return result;
                                }
                            }
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The return to the well center runs whenever MultiPositionEnabled is set,
                    // including when PositionCount is 0 and no offset move was made.
                    if (param.MultiPositionEnabled)
                    {
                        SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                        stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX, 30);
                        if (!stepOk)
                        {
                            result.AlarmInfo = XMoveErrorInfo;
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                        stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 30);
                        if (!stepOk)
                        {
                            result.AlarmInfo = TipsMoveErrorInfo;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                        {
                            result.AlarmInfo = TipXTimeoutInfo;
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                }

                // The conditioning volume was added on the last position, and here it is dispensed
                // at the TopZ height at SpecialSpeed.
                if (param.ConditioningEnabled && param.ConditioningVolume > 0)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TopZ, tipNames.Count()).ToArray(), param.SpecialSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipZMoveToTopErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Dispense(ref tipsErr, tipNames, Enumerable.Repeat(param.ConditioningVolume, tipAxisNames.Count()).ToArray(), null, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = DispenseErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Touch-off is done at TopZ. Mode 0 moves to the percentage offsets and back;
                // modes 1 and 2 step X by plus or minus TouchOffDistance and back; modes 3 and 4
                // move Y to an offset from BaseY and back. Each mode pauses for TouchOffDelay at
                // the touch point.
                if (param.TouchOffEnabled)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TopZ, tipNames.Count()).ToArray(), param.SpecialSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = TipZMoveToTopErrorInfo;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    switch (param.TouchOffMode)
                    {
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX + param.WellDiameter / 2f * param.TouchOffXPercent * 0.01f, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = XMoveErrorInfo;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + param.WellDiameter / 2f * param.TouchOffYPercent * 0.01f, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                            {
                                result.AlarmInfo = TipXTimeoutInfo;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            stepOk = _axesComp.StartMoveAbs(TipsAxes.XAxisName, param.PositionX, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = XMoveErrorInfo;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(TipsAxes.XAxisName) }, ref timeout, 60, 0, true) || timeout)
                            {
                                result.AlarmInfo = TipXTimeoutInfo;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            break;
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            // Modes 1 and 2 use relative X moves at SpecialSpeed, so the return
                            // step reverses the outward step by the same distance.
                            stepOk = _axesComp.MoveRel(TipsAxes.XAxisName, param.TouchOffDistance, param.SpecialSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchOffMoveErrorInfo;
                                return result;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(TipsAxes.XAxisName, -param.TouchOffDistance, param.SpecialSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchOffBackErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(TipsAxes.XAxisName, -param.TouchOffDistance, param.SpecialSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchOffMoveErrorInfo;
                                return result;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { TipsAxes.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(TipsAxes.XAxisName, param.TouchOffDistance, param.SpecialSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchOffBackErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 3:
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            // IsReverseY flips the Y direction. With BaseY 100 and distance 2,
                            // mode 3 goes to 102 normally and to 98 when reversed, then back to
                            // 100.
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + (IsReverseY ? -1f : 1f) * param.TouchOffDistance, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 4:
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            // Mode 4 uses the opposite sign to mode 3 for the same IsReverseY
                            // value.
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY + (IsReverseY ? 1f : -1f) * param.TouchOffDistance, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            Thread.Sleep(param.TouchOffDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveTipNames(TipsAxes.YAxisNames, true);
                            stepOk = _tipsComp.MoveAbsY(TipPosition[0].BaseY, spacing, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TipsMoveErrorInfo;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }

                // All tips retract to ZMax before the trailing air is drawn.
                SetCurrentMoveTipNames(tipNames, true);
                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.ZMax, tipNames.Count()).ToArray(), (int)param.ZRetractSpeed);
                if (!stepOk)
                {
                    result.AlarmInfo = TipZUpErrorInfo;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Trailing air failures are gathered into one summary under the current
                // result.AlarmCode, not one per code. The step returns only when no entry is
                // ALARM_NULL.
                if (param.TrailingAirEnabled && param.TrailingAirVolume > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Aspirate(ref tipsErr, tipNames,
                        Enumerable.Repeat(param.TrailingAirVolume, tipAxisNames.Count()).ToArray(),
                        true, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = AspirateErrorInfo;
                        result.Details = new List<string>();
                        bool haveError = false;
                        for (int i = 0; i < tipsErr.Length; i++)
                        {
                            if (tipsErr[i] == AlarmCodeType.ALARM_NULL) haveError = true;
                            else result.Details.Add(ChannelLabel(Convert.ToInt32(_tipsComp.GetUseTip(tipNames.ElementAt(i)).Channel).ToString()));
                        }
                        result.Details = result.Details.OrderBy(x => x).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                        if (!haveError)
                        {
                            return result;
                        }
                    }
                    Thread.Sleep(param.TrailingAirDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Final check: when detection is off, the mode is not 4, or no
                // ALARM_LIQ_LEVEL_ERROR_WPOS summary exists, a summary with a code other than
                // ALARM_NULL fails the step; in mode 4 with such a summary, the step fails
                // directly. A mode 1 run whose only summary was removed reaches the success path
                // with an empty collection.
                if (result.AlarmCollection != null && result.AlarmCollection.Count > 0)
                {
                    bool needAlarm;
                    if (!param.LiquidDetectEnabled || param.DetectErrorHandling != 4
                        || !result.AlarmCollection.Exists(con => con.AlarmCode == AlarmCodeType.ALARM_LIQ_LEVEL_ERROR_WPOS))
                        needAlarm = result.AlarmCollection.Exists(con => con.AlarmCode != AlarmCodeType.ALARM_NULL);
                    else needAlarm = true;
                    if (needAlarm)
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }

                // Success depends on the last operation's stepOk. A passing step clears AlarmCode.
                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk) result.AlarmCode = AlarmCodeType.ALARM_NULL;
                return result;
            }
            catch (Exception ex)
            {
                // An exception inside the try, such as from a null or short parameter array, ends
                // the step with the exception text; Result keeps its current value.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancellation and waiting run on every exit. An exception from the wait, such as
                // the aggregate exception a cancelled task raises, is swallowed so it cannot
                // replace the returned result.
                aimTipCancelToken.Cancel();
                try
                {
                    if (aimTipAsyncTask != null) aimTipAsyncTask.Wait();
                }
                catch (Exception) { }
                // The result is logged after the AimTip task has finished, and the logged object
                // is the same instance that is returned.
                logger.Info(GetText(5864) + JsonConvert.SerializeObject(result));
            }
        }
    }
}
