/*
 * Runs one multi-channel dispense step on an X5 arm. It works on a copy of the request, reorders
 * its per-channel arrays, and validates volumes, heights, speeds and options. It then range-checks
 * the targets it can plan in advance before any motion. After that it parks all tip Z axes and the
 * arm Z, clears the gripper, positions X and the tip Y span, and optionally detects the liquid
 * surface with retries and a configurable fallback. It then lowers to the dispense heights,
 * dispenses at one or several points, optionally waits for pressure, mixes and touches off, and
 * retreats to SafeZ. Interrupt checks between motions can end the run early, and result stays Fail
 * unless the final step sets Success.
 */
using DataRWDalDrive;
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {

        /// <summary>
        /// Returns a fresh HxResult describing the step. Validation failures, motion failures and
        /// interruptions all return it with Result left at Fail and AlarmInfo set, so callers must
        /// inspect Result rather than expect exceptions. Exceptions thrown inside the try body are
        /// caught and turned into a Fail result. The caller's param object is never written to: all
        /// reordering and derived coordinates go into a deserialised copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParamSH param)
        {
            HxResult result;
            bool stepOk;
            bool stateMatched;
            bool isStop;
            // Per-channel alarm codes, filled through ref by the detection, dispense and aspirate
            // calls. An entry other than AlarmCodeType.NONE marks the channel at the same position
            // in tipNames as failed.
            AlarmCodeType[] alarmCodeTypes = null;
            Task task;
            // Filled by CheckTipMound with the names of tips whose mount state did not match, and
            // used only to build that alarm message.
            List<string> unmountedTips = null;
            // Filled by GetAirPressureValue while waiting for pressure to settle, one reading per
            // selected tip.
            float[] pressures = null;

            // Called before the first resource lookup so that every message text built below, the
            // step label included, is looked up after it runs.
            SetLanguage();
            result = new HxResult();
            // Information is the localised step label followed by the step index, so StepIndex 3
            // gives the label text with 3 appended. It is set before validation, so even early
            // failures carry it.
            result.Information = GlobalMsgManager.GetResourceValue(OemKey.DispenseStep.ToString()) + param.StepIndex.ToString();
            // Fail is the default outcome. Every early return below leaves it untouched, and only
            // the end of the try block can set Success.
            result.Result = ResultType.Fail;
            stepOk = false;
            stateMatched = false;
            isStop = false;
            task = null;
            // Cancelled in the finally block on every exit path. Its token is handed to StartNew
            // when the monitor task is started.
            var cancellation = new CancellationTokenSource();
            // Clears the shared interrupt command before any motion, so this run starts with no
            // pending interrupt for the checks made after each move.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The request is serialised for the log and immediately deserialised back into param,
            // giving a separate object. The array reversals and coordinate rewrites below
            // therefore act on that copy, and the caller's arrays and fields keep their values.
            string json = JsonConvert.SerializeObject(param);
            LogSimple(GlobalMsgManager.GetResourceValue(OemKey.DispenseParam_Received.ToString()) + json);
            param = JsonConvert.DeserializeObject<DispenseMParamSH>(json);
            // Per-channel data is reordered together so that index i of GroupIndex, TipSpacings,
            // Volumes, DispenseZ and the two detection arrays keeps referring to the same channel.
            // GroupIndex and TipSpacings go through ReverseIndexes and ReverseArray; the rest are
            // reversed in place with Array.Reverse.
            param.GroupIndex = ReverseIndexes(param.GroupIndex);
            param.TipSpacings = ReverseArray(param.TipSpacings);
            if (param.Volumes != null)
                Array.Reverse(param.Volumes);
            // DispenseZ is reversed without a null check, unlike the optional arrays around it, so
            // the request must carry it. These lines run before the try block, so an exception
            // here reaches the caller instead of the catch below.
            Array.Reverse(param.DispenseZ);
            if (param.DispenseDetVolumeArrary != null)
                Array.Reverse(param.DispenseDetVolumeArrary);
            if (param.AirDetQuantityInDispense != null)
                Array.Reverse(param.AirDetQuantityInDispense);
            // ChannelOrder is forced to 1 once the per-channel arrays have been reordered,
            // whatever the caller sent.
            param.ChannelOrder = 1;
            // Logging the converted request after the received one lets the log show both
            // orderings of the same step.
            LogSimple(GlobalMsgManager.GetResourceValue(OemKey.DispenseParam_Converted.ToString()) + JsonConvert.SerializeObject(param));

            try
            {
                // Machine state is checked in a fixed order: connection, initialisation, homing,
                // then emergency stop. The first unmet condition decides the message. No motion
                // has been issued yet, so returning here leaves the machine untouched.
                if (Connected == false)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (isInitialize == false)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Operate_InitializeBeforeUse.ToString());
                    return result;
                }
                if (isHome == false)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Operate_HomeBeforeUse.ToString());
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Operate_EmergencyStopBeforeUse.ToString());
                    return result;
                }
                //获取轴位置
                int armNum = ArmIds.FindIndex(t => t == param.DispenseTipRearm) + 1;
                // armNum, computed just above, is the 1-based position of DispenseTipRearm in
                // ArmIds. With two ids and the second one requested, FindIndex gives 1 and armNum
                // is 2. An id not in the list gives -1 and armNum 0, which is still passed to
                // GetAxisSet.
                AxisSet axisSet = _axesComp.GetAxisSet(armNum);
                // The request is refused when no axis set comes back or when armNum exceeds
                // ArmNum. axisSet supplies every axis and tip name used from here on.
                if (axisSet == null || armNum > ArmNum)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Argument_Arm_Not_Exist.ToString());
                    return result;
                }
                // Rejects a negative first volume, leading air, trailing air or mix volume before
                // any volume arithmetic.
                if (param.Volumes[0] < 0 || param.LeadingAirVolume < 0 || param.TrailingAirVolume < 0 || param.MixVolume < 0)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Vol_Vol_Can_Not_Low_Than_Zero.ToString());
                    return result;
                }
                // Both arrays are sized by TipCount and indexed like GroupIndex. The LINQ rebuilds
                // below keep that length and read Volumes[i] for each index, so Volumes needs at
                // least TipCount entries.
                float[] totalVolumes = new float[param.TipCount];
                float[] airVolumes = new float[param.TipCount];
                // tipVolumes holds the volume each selected tip currently contains. GroupIndex
                // values are 1-based, so channel 1 reads axisSet.TipNames[0].
                float[] tipVolumes = param.GroupIndex.Select((t, i) => _tipsComp.GetTip(axisSet.TipNames[t - 1]).CurrentVolume).ToArray();
                // With IsDDrPUM the step dispenses whatever each tip holds, so the required total
                // and the air term both equal the current content. The conflict test below
                // compares with a strict greater-than and therefore cannot trigger on this path.
                if (param.IsDDrPUM)
                {
                    Array.Copy(tipVolumes, totalVolumes, param.TipCount);
                    Array.Copy(tipVolumes, airVolumes, param.TipCount);
                }
                else
                {
                    // Without IsDDrPUM each tip needs its liquid plus the enabled air gaps.
                    // Leading air 10, trailing air 5 and a volume of 50 give airVolumes 15 and
                    // totalVolumes 65 for that channel. The air part is kept separately because
                    // the main dispense later pushes out volume plus air.
                    if (param.IsLeadingAir)
                        airVolumes = airVolumes.Select(t => t + param.LeadingAirVolume).ToArray();
                    if (param.IsTrailingAir)
                        airVolumes = airVolumes.Select(t => t + param.TrailingAirVolume).ToArray();
                    totalVolumes = airVolumes.Select((t, i) => t + param.Volumes[i]).ToArray();
                }
                // Collects the channels whose required total exceeds what their tip currently
                // holds; a total of 65 against 60 contained is a conflict. Any entry stops the
                // step before motion.
                var conflictTip = totalVolumes
                    .Where((t, i) => t > tipVolumes[i])
                    .Select((t, i) => new { Volume = t, Contained = tipVolumes[i], Channel = param.GroupIndex[i] }).ToList();
                if (conflictTip.Any())
                {
                    // The conflict list is reversed and each entry is written as
                    // channel(required>contained) followed by a space, for example "3(65>60) ".
                    // The text is placed between two resource strings looked up by key.
                    conflictTip.Reverse();
                    var sb = new StringBuilder();
                    conflictTip.ForEach(t => sb.Append($"{t.Channel}({t.Volume}>{t.Contained}) "));
                    result.AlarmInfo = $"{GlobalMsgManager.GetResourceValue("X4083")}:{sb}. {GlobalMsgManager.GetResourceValue("X4084")}";
                    return result;
                }
                // No dispense height may be numerically smaller than SafeZ. SafeZ 10 with heights
                // 40 and 42 passes, while SafeZ 45 with the same heights is refused.
                if (param.SafeZ > param.DispenseZ.Min())
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Hand_AirDisEnd.ToString());
                    return result;
                }
                // Any negative tip spacing rejects the request. Spacings are later passed to
                // MoveTipsPosInSpanPos and compared with the current separation.
                if (param.TipSpacings.Any(t => t < 0))
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseZ_Can_not_Low_than_Aspirate.ToString());
                    return result;
                }
                // GroupIndex, Volumes and DispenseZ must have equal lengths because they are
                // indexed together channel by channel. ChannelCount is then taken from GroupIndex.
                if (param.GroupIndex.Length != param.Volumes.Length || !(param.GroupIndex.Length == param.DispenseZ.Length))
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Lengh_Must_Consistency.ToString());
                    return result;
                }
                param.ChannelCount = param.GroupIndex.Length;
                // When detection is enabled, the search must run from a smaller DetectStartZ to a
                // larger DetectEndZ, for example 10 to 40. Equal or inverted limits stop the
                // request.
                if (param.AirDetReTry && param.DetectStartZ >= param.DetectEndZ)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Argument_RetryNumberLtCyclecount.ToString());
                    return result;
                }
                // With detection, mixing and follow mixing all enabled, any non-zero MixMoveX or
                // MixMoveY is refused.
                if (param.AirDetReTry && param.IsMix && param.IsMixFollow && (param.MixMoveX != 0 || param.MixMoveY != 0))
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Argument_Detect_Back_Transfer.ToString());
                    return result;
                }
                // Follow mixing and liquid-relative mix positions require detection, because both
                // work relative to the detected surface.
                if (!param.AirDetReTry && (param.IsMixFollow || param.IsMix && param.MixVolume > 0 && param.MixTimes > 0 && (param.MixAspiratePositionTypes.Take(param.MixStepCount).Any(t => t == 0) || param.MixDispensePositionTypes.Take(param.MixStepCount).Any(t => t == 0))))
                {
                    // Only the first MixStepCount entries of the position-type arrays are
                    // inspected. Type 0 is the liquid-relative type that later reads liquidLevels.
                    // This rule guarantees liquidLevels has been measured whenever follow mixing
                    // or a type-0 mix position will be used.
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Argument_Detect_With_No_Cycle.ToString());
                    return result;
                }
                // All three speed ratios must be strictly positive. They are applied together
                // through SetVelocity before dispensing and restored after mixing.
                if (param.AspirSpeedRatio <= 0 || param.OutSpeedRatio <= 0 || param.InsertSpeedRatio <= 0)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Argument_Jog_Speed_Gt_0.ToString());
                    return result;
                }
                // Descent and back-off speeds must be positive. TipTouchSpeed is checked only when
                // tip touching is enabled. These speeds are cast to int when passed to the Z and
                // relative moves.
                if (param.DescendSpeed <= 0 || param.BackoffSpeed <= 0 || param.TipTouchEnable && param.TipTouchSpeed <= 0)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Argument_Move_Speed_Gt_0.ToString());
                    return result;
                }
                // The per-channel dispense-check arrays are optional: null is accepted, but a
                // supplied array must have exactly TipCount entries. The length checks apply only
                // when dispense checking and the matching liquid or air check are both enabled.
                if (param.DispenseCheckEnable && (param.LiquidCheckEnable || param.AirCheckEnable))
                {
                    if (param.LiquidCheckEnable && param.DispenseDetVolumeArrary != null && param.DispenseDetVolumeArrary.Length != param.TipCount)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquidDetVolumeNumberError.ToString());
                        return result;
                    }
                    if (param.AirCheckEnable && param.AirDetQuantityInDispense != null && param.AirDetQuantityInDispense.Length != param.TipCount)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseAirDetVolumeNumberError.ToString());
                        return result;
                    }
                }
                // The target Y is shifted by a fixed 27 and by GetGroupYOffset for the selected
                // channels and spacings. With Current_Y 100 and a group offset of 9, the value
                // becomes 82 before per-tip deviations are applied.
                param.Current_Y = param.Current_Y - 27f + GetGroupYOffset(param.GroupIndex, param.TipSpacings);
                var dispensePos = new Point3D(param.Current_X, param.Current_Y, param.DispenseZ[0], 0f);
                // dispensePositions holds the deviation-corrected target of each selected channel
                // at the first dispense height. dispensePos is only a starting value here; the
                // tip-touch modes below may replace it for range checking.
                var dispensePositions = param.GroupIndex.Select(t => _tipsComp.Deviation(t, new Point3D(param.Current_X, param.Current_Y, param.DispenseZ[0], 0f), param.TipSpacings, false)).ToArray();
                // OutCoordinateX reports the mean corrected X of the channels, and Current_Y is
                // replaced by the first channel's corrected Y. Every position computed after this
                // line, including the bottom, top and expected-liquid ones, starts from that
                // replaced Y.
                param.OutCoordinateX = dispensePositions.Average(t => t.X);
                param.Current_Y = dispensePositions[0].Y;
                param.OutCoordinateZ = dispensePositions.Select(t => t.Z).ToArray();
                LogSimple(GlobalMsgManager.GetResourceValue(OemKey.AspirateLocation.ToString()) + JsonConvert.SerializeObject(param));
                // Bottom, top and expected-liquid heights are corrected per channel through the
                // same Deviation call, and only their Z parts are kept. bottomZ feeds mix type 1
                // and fail action 2, topZ feeds mix type 2, and expectZ feeds the follow-distance
                // log and fail action 1.
                var bottomPos = new Point3D(param.Current_X, param.Current_Y, param.BottomZ, 0f);
                var bottomPositions = param.GroupIndex.Select(t => _tipsComp.Deviation(t, bottomPos, param.TipSpacings, false)).ToArray();
                var bottomZ = bottomPositions.Select(t => t.Z).ToArray();
                var topPos = new Point3D(param.Current_X, param.Current_Y, param.TopZ, 0f);
                var topPositions = param.GroupIndex.Select(t => _tipsComp.Deviation(t, topPos, param.TipSpacings, false)).ToArray();
                var topZ = topPositions.Select(t => t.Z).ToArray();
                var expectPos = new Point3D(param.Current_X, param.Current_Y, param.ExpectLiquidZ, 0f);
                var expectPositions = param.GroupIndex.Select(t => _tipsComp.Deviation(t, expectPos, param.TipSpacings, false)).ToArray();
                var expectZ = expectPositions.Select(t => t.Z).ToArray();
                // Stays null unless detection runs. Every later read of it is reachable only with
                // AirDetReTry set, as the validation above enforces.
                float[] liquidLevels = null;
                // posSpan gathers arm X targets and tipSpan gathers tip-axis targets. Both are
                // range-checked before the first motion, so a plan with any listed target outside
                // its axis range fails without moving anything.
                var posSpan = new List<AxisPos>();
                var tipSpan = new List<AxisPos>();
                posSpan.Add(new AxisPos(axisSet.XAxisName, param.Current_X));
                tipSpan.Add(new AxisPos(axisSet.TipYAxes[0], dispensePositions[0].X));
                tipSpan.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], dispensePositions[0].Y));

                // Volume limits are compared against the first selected tip's MaxVolume. With
                // volume 900 and leading and trailing air of 50 each, a 1000 MaxVolume tip passes
                // at 1000, while a total of 1001 would be refused. Mix volume is compared with the
                // same MaxVolume.
                if (!param.IsDDrPUM)
                {
                    var requiredVolume = param.Volumes[0];
                    if (param.IsLeadingAir)
                        requiredVolume += param.LeadingAirVolume;
                    if (param.IsTrailingAir)
                        requiredVolume += param.TrailingAirVolume;
                    var tip = _tipsComp.GetTip(axisSet.TipNames[param.GroupIndex[0] - 1]);
                    if (requiredVolume > tip.MaxVolume)
                    {
                        result.AlarmInfo = $"{GlobalMsgManager.GetResourceValue(OemKey.Argument_AspirationLocation_LessThan_UpperLimitAltitude.ToString())}: {tip.Name}, {requiredVolume}" + GlobalMsgManager.GetResourceValue(OemKey.Argument_Volume_Exceed_Tip.ToString());
                        return result;
                    }
                    if (param.MixVolume > tip.MaxVolume)
                    {
                        result.AlarmInfo = $"{GlobalMsgManager.GetResourceValue(OemKey.Argument_DispenseZ_BiggerThan_UpperLimitAltitude.ToString())}: {tip.Name}, {param.MixVolume}" + GlobalMsgManager.GetResourceValue(OemKey.Argument_Volume_Exceed_Tip.ToString());
                        return result;
                    }
                }

                // Each touch mode adds the sideways target it will later reach, so the range check
                // covers it. Modes 0, 3 and 4 move Y and therefore also add corrected tip-Y
                // targets; modes 1 and 2 only move X.
                if (param.TipTouchEnable)
                {
                    var volOffTmp = 0f;
                    Point3D touchDeviation = null;

                    switch (param.TipTouchMode)
                    {
                        case 0:
                            // Mode 0 offsets X and Y by half the well diameter scaled by a
                            // percentage. Diameter 8 and TipTouchXRatio 50 give Current_X + 8 / 2
                            // × 50 × 0.01 = Current_X + 2.
                            volOffTmp = param.Current_X + param.WellDiameter / 2f * param.TipTouchXRatio * 0.01f;
                            posSpan.Add(new AxisPos(axisSet.XAxisName, volOffTmp));
                            volOffTmp = param.Current_Y + param.WellDiameter / 2f * param.TipTouchYRatio * 0.01f;
                            dispensePos = new Point3D(param.Current_X, volOffTmp, param.DispenseZ[0], 0f);
                            touchDeviation = _tipsComp.Deviation(param.GroupIndex[0], dispensePos, param.TipSpacings, false);
                            tipSpan.Add(new AxisPos(axisSet.TipYAxes[0], touchDeviation.X));
                            tipSpan.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], touchDeviation.Y));
                            break;
                        case 1:
                            // Modes 1 and 2 offset X by TipTouchOffset in the positive and the
                            // negative direction respectively.
                            volOffTmp = param.Current_X + param.TipTouchOffset;
                            posSpan.Add(new AxisPos(axisSet.XAxisName, volOffTmp));
                            break;
                        case 2:
                            volOffTmp = param.Current_X - param.TipTouchOffset;
                            posSpan.Add(new AxisPos(axisSet.XAxisName, volOffTmp));
                            break;
                        case 3:
                            // Modes 3 and 4 offset Y by plus or minus TipTouchOffset. The shifted
                            // point goes through Deviation for the first channel to get the tip-Y
                            // targets.
                            volOffTmp = param.Current_Y + param.TipTouchOffset;
                            dispensePos = new Point3D(param.Current_X, volOffTmp, param.DispenseZ[0], 0f);
                            touchDeviation = _tipsComp.Deviation(param.GroupIndex[0], dispensePos, param.TipSpacings, false);
                            tipSpan.Add(new AxisPos(axisSet.TipYAxes[0], touchDeviation.X));
                            tipSpan.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], touchDeviation.Y));
                            break;
                        case 4:
                            volOffTmp = param.Current_Y - param.TipTouchOffset;
                            dispensePos = new Point3D(param.Current_X, volOffTmp, param.DispenseZ[0], 0f);
                            touchDeviation = _tipsComp.Deviation(param.GroupIndex[0], dispensePos, param.TipSpacings, false);
                            tipSpan.Add(new AxisPos(axisSet.TipYAxes[0], touchDeviation.X));
                            tipSpan.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], touchDeviation.Y));
                            break;
                    }
                }
                // CheckAxisPosIsInRange fills result through out and returns false when a target
                // is outside its range. That result is returned as is.
                if (CheckAxisPosIsInRange(posSpan, result, out result) == false)
                    return result;

                // Z range checks use only the first selected channel's Z axis. They cover SafeZ,
                // the first dispense height, every bottom- or top-relative mix height and, with
                // detection, DetectEndZ. Liquid-relative mix heights are checked later, once
                // liquid levels are known.
                tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.SafeZ));
                tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.DispenseZ[0]));
                if (param.IsMix && param.MixTimes > 0)
                {
                    for (int k = 0; k < param.MixStepCount; k++)
                    {
                        // Type 1 adds the offset to BottomZ and type 2 subtracts it from TopZ.
                        // BottomZ 80 with offset 2 gives 82, and TopZ 10 with offset 2 gives 8.
                        if (param.MixAspiratePositionTypes[k] == 1)
                            tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.BottomZ + param.MixAspirateOffsets[k]));
                        else if (param.MixAspiratePositionTypes[k] == 2)
                            tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.TopZ - param.MixAspirateOffsets[k]));
                        if (param.MixDispensePositionTypes[k] == 1)
                            tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.BottomZ + param.MixDispenseOffsets[k]));
                        else if (param.MixDispensePositionTypes[k] == 2)
                            tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.TopZ - param.MixDispenseOffsets[k]));
                    }
                }
                if (param.AirDetReTry)
                {
                    tipSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[0] - 1], param.DetectEndZ));
                }
                if (CheckTipPosIsInRange(tipSpan, result, out result) == false)
                    return result;
                // tipNames is a deferred LINQ query over GroupIndex, so each use, including
                // Count() and ElementAt, enumerates it again. The results stay consistent because
                // GroupIndex is not changed after this point.
                IEnumerable<string> tipNames = param.GroupIndex.Select(t => axisSet.TipNames[t - 1]);
                // CheckTipMound reports success and whether every selected tip matches the
                // expected mounted state. Either a failure or a mismatch stops the step, and the
                // mismatched tips are listed in channel form.
                stepOk = _tipsComp.CheckTipMound(tipNames, true, ref stateMatched, ref unmountedTips);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = $"{GlobalMsgManager.GetResourceValue("X4076")}: {string.Join(",", ChannelTranslation.ChannelTransStringForm(unmountedTips))}";
                    return result;
                }
                // The monitor task starts only after all checks have passed and before the first
                // motion. It captures the copied param, and it is cancelled and disposed in the
                // finally block.
                task = Task.Factory.StartNew(() => MonitorKeyMutiRoda(param), cancellation.Token);
                // groupAxisNames is only used for its Count(), which equals the number of selected
                // channels, when sizing repeated volume and threshold arrays.
                var groupAxisNames = param.GroupIndex.Select(t => _tipsComp.GetAxis(axisSet.TipZAxes[t - 1])).Select(a => a.Name);
                // Every tip Z axis of the arm is checked, not only the selected ones. Any axis
                // more than 0.1 from SafeZ is moved there, so all tips are at SafeZ before the
                // arm, gripper and span moves below.
                var zAxes = axisSet.TipZAxes.Select(name => _tipsComp.GetAxis(name)).ToList();
                var notSafeAxes = zAxes.FindAll(a => Math.Abs(a.CurrentPosition - param.SafeZ) > 0.1f);
                var notSafeAxisNames = notSafeAxes.Select(a => a.Name);
                if (notSafeAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(notSafeAxisNames, true);
                    stepOk = _tipsComp.MoveAbsZ(notSafeAxisNames, Enumerable.Repeat(param.SafeZ, notSafeAxes.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DropTip_Tip_MoveFront_Failed.ToString());
                        return result;
                    }
                    // After a motion, this call inspects the shared interrupt command. When it
                    // returns false, result has been filled for the interruption and the method
                    // returns it without further moves. The same pattern follows many of the
                    // motions below.
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                }
                // Gripper Y and arm Z positions are read once here. gripperYPos is reused below to
                // decide whether the gripper needs parking, even after other axes have moved.
                var gripperYAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperYAxisName);
                float gripperYPos = gripperYAxis.CurrentPosition;
                float armZPos = _axesComp.Axes.First(a => a.Name == axisSet.ZAxisName).CurrentPosition;
                // The arm Z axis is returned to 0 only when it is above 0.01. A negative or
                // near-zero position is left where it is.
                if (armZPos > 0f && Math.Abs(armZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    stepOk = _axesComp.MoveAbs(axisSet.ZAxisName, 0f, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Arm_Z_MoveToSafe_Failed.ToString());
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                }
                HXGripper gripper = _grippersComp.GetGripper(axisSet.GripperName);
                var jawAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperJawAxisName);
                // jawOut compares the jaw position with JawPositionRetracted in a direction chosen
                // by JawOpenDirection. For direction 3, a position below the retracted value
                // counts as out; for any other direction, a position above it does.
                var jawOut = gripper.JawOpenDirection == 3 ? jawAxis.CurrentPosition < gripper.JawPositionRetracted : jawAxis.CurrentPosition > gripper.JawPositionRetracted;
                HXAxis xAxis = _axesComp.GetHXAxis(axisSet.XAxisName);
                HXAxis yAxis = _axesComp.GetHXAxis(axisSet.YAxisName);
                // There are three clearance tests, each with a 0.01 tolerance: target X beyond
                // JawDeviationLimit, current X beyond JawDeviationLimit, and current Y beyond
                // JawDeviationZLimit. A limit of 300 with a target X of 300.5 sets
                // targetXOverLimit.
                var targetXOverLimit = param.Current_X - gripper.JawDeviationLimit > 0.01f;
                var xOverLimit = xAxis.CurrentPosition - gripper.JawDeviationLimit > 0.01f;
                var yOverLimit = yAxis.CurrentPosition - gripper.JawDeviationZLimit > 0.01f;
                // The non-short-circuit | evaluates all four flags, which are plain values, so it
                // acts like || here. The gripper clearance block runs when any flag is set.
                if (jawOut | targetXOverLimit | xOverLimit | yOverLimit)
                {
                    // When isGriped is false and CheckObjectInHand reports a matching state, the
                    // gripper Z axis is raised to 0 unless it is already within 0.1 of it.
                    if (!isGriped)
                    {
                        stepOk = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref stateMatched, true);
                        if (stepOk & stateMatched)
                        {
                            var gripperZAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperZAxisName);
                            if (Math.Abs(gripperZAxis.CurrentPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                                stepOk = _grippersComp.MoveGripperZ(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = MachineMsgManager.GetResourceValue("001603");
                                    return result;
                                }
                                if (CheckAndResponseInterruptSignal(result, out result) == false)
                                    return result;
                            }
                        }
                    }

                    // X and Y are pulled back only when the target X is also beyond the limit and
                    // the snapshot shows the gripper away from its park position. Each axis over
                    // its limit goes to the limit and the other keeps its position: X at 350 with
                    // limit 300 moves to 300 while Y stays.
                    if ((xOverLimit | yOverLimit) & targetXOverLimit && Math.Abs(gripperYPos - gripper.JawParkPosition) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, true);
                        stepOk = _axesComp.Move2D(axisSet.XAxisName, axisSet.YAxisName, xOverLimit ? gripper.JawDeviationLimit : xAxis.CurrentPosition, yOverLimit ? gripper.JawDeviationZLimit : yAxis.CurrentPosition, 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineMsgManager.GetResourceValue("001023");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                    }

                    // The gripper Y is driven to JawParkPosition when the jaw is out or the target
                    // is beyond the limit. The move is skipped if the earlier snapshot is already
                    // within 0.1 of the park position.
                    if (jawOut | targetXOverLimit)
                    {
                        if (Math.Abs(gripperYPos - gripper.JawParkPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperYAxisName }, true);
                            stepOk = _grippersComp.MoveGripper(axisSet.GripperName, gripper.JawParkPosition, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("001629");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                        }
                    }
                }

                // spans refers to the same array object as param.TipSpacings, so both names see
                // the reversed spacings.
                float[] spans = param.TipSpacings;
                // With isXYMoveAsync, the X move starts without waiting, the tip span is adjusted
                // meanwhile, and IsMoveStop then waits for X. Without it, the span moves first and
                // X moves afterwards. Both paths aim X at Current_X and the span at the first
                // channel's corrected Y with the requested spacings.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_InitialPos_Failed.ToString());
                        return result;
                    }
                    // wasRunning becomes true when any requested spacing differs from the current
                    // SeparationDistance by more than 0.1. The loop runs over spans.Length, so
                    // SeparationDistance must have at least as many entries.
                    var seperation = _tipsComp.tips.SeparationDistance;
                    var yApp = _tipsComp.GetAxis(axisSet.TipYAxes[param.GroupIndex[0] - 1]).CurrentPosition;
                    var wasRunning = false;
                    for (int i = 0; i < spans.Length; i++)
                    {
                        if (Math.Abs(spans[i] - seperation[i]) > 0.1)
                        {
                            wasRunning = true;
                            break;
                        }
                    }
                    // The span move is skipped only when the first channel's tip Y axis is within
                    // 0.1 of the compared coordinate and every spacing already matches. Otherwise
                    // all tip Y axes are moved.
                    if (Math.Abs(yApp - dispensePositions[0].X) > 0.1 | wasRunning)
                    {
                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y, spans, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                    }
                    // IsMoveStop must succeed and also leave isStop false. Either a failure to
                    // report the stop or a raised stop flag ends the step with Fail.
                    if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                    {
                        result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                }
                else
                {
                    // This is the same span test as the asynchronous branch, but here the span
                    // move completes before X starts moving.
                    var seperation = _tipsComp.tips.SeparationDistance;
                    var yApp = _tipsComp.GetAxis(axisSet.TipYAxes[param.GroupIndex[0] - 1]).CurrentPosition;
                    var wasRunning = false;
                    for (int i = 0; i < spans.Length; i++)
                    {
                        if (Math.Abs(spans[i] - seperation[i]) > 0.1)
                        {
                            wasRunning = true;
                            break;
                        }
                    }
                    if (Math.Abs(yApp - dispensePositions[0].X) > 0.1 | wasRunning)
                    {
                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y, spans, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    stepOk = _axesComp.MoveAbs(axisSet.XAxisName, param.Current_X, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_InitialPos_Failed.ToString());
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                }
                // These lists track failed and good channels both by GroupIndex value and by tip
                // name, and each pair stays in the same order. They stay empty when the first
                // detection succeeds and no mix conflict is found. failLevels stays empty unless
                // the fallback below fills it.
                bool IsLiquidDet = false;
                List<string> goodTips = new List<string>();
                List<int> goodIndexes = new List<int>();
                List<string> failTips = new List<string>();
                List<int> failIndexes = new List<int>();
                float[] failLevels = new float[0];
                // Detection first lowers the selected tips to DetectStartZ at the descent speed.
                // It then asks SOPALiqDet to search between DetectStartZ and DetectEndZ for every
                // selected tip at once.
                if (param.AirDetReTry)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), (int)param.DescendSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.MoveToBackOffZPos_Failed.ToString());
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    // hasVolume is true when any volume is non-zero. It picks 500 or 200 for one
                    // argument and is also passed on directly. Another argument is true when the
                    // largest required total is below 500. IsLiquidDet keeps the call's success
                    // for the branches below.
                    bool hasVolume = param.Volumes.Any(t => t != 0);
                    IsLiquidDet = stepOk = _tipsComp.SOPALiqDet(ref alarmCodeTypes, tipNames, param.DescendSpeed,
                        param.DetectMode, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(param.DetectEndZ, tipNames.Count()).ToArray(),
                        (totalVolumes.Max() < 500f), hasVolume ? 500 : 200,
                        param.DetectSensitivity, hasVolume, null);
                    if (!stepOk)
                    {
                        // alarmCodeTypes lines up with tipNames. Each entry other than NONE adds
                        // that channel's GroupIndex value and tip name to the failure lists.
                        for (int i = 0; i < alarmCodeTypes.Length; i++)
                        {
                            if (alarmCodeTypes[i] != AlarmCodeType.NONE)
                            {
                                failIndexes.Add(param.GroupIndex[i]);
                                failTips.Add(tipNames.ElementAt(i));
                            }
                        }
                        // The failure is set as the current alarm and also appended to
                        // AlarmCollection with its own copy of the sorted details. Later clearing
                        // of Details therefore leaves the summary intact.
                        result.AlarmInfo = MachineMsgManager.GetResourceValue("004201");
                        result.AlarmCode = alarmCodeTypes[0];
                        result.Details = ChannelTranslation.ChannelTransStringForm(
                                new List<string>(failIndexes.Select(t => t.ToString())));
                        result.Details = result.Details.OrderBy(t => t).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                        LogSimple($"{GlobalMsgManager.GetResourceValue(OemKey.TipNoLiquid_Index.ToString())}: {string.Join(",", ChannelTranslation.ChannelTransForm(failIndexes))}({GlobalMsgManager.GetResourceValue(OemKey.DispenseTimeNumber.ToString())})");
                        // With no retries configured, only the failed tips are sent on to
                        // DetectEndZ; the other tips are not moved here.
                        if (param.DetectRetryTimes < 1)
                        {
                            SetCurrentMoveTipNames(failTips, true);
                            stepOk = _tipsComp.MoveAbsZ(failTips, Enumerable.Repeat(param.DetectEndZ, failTips.Count()).ToArray(), (int)param.DescendSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.MoveToBackOffZPos_Failed.ToString());
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                        }
                        // Each retry lifts only the failed tips back to DetectStartZ. It then runs
                        // detection again for all selected tips with the same arguments as the
                        // first attempt.
                        for (int retry = 0; retry < param.DetectRetryTimes; retry++)
                        {
                            SetCurrentMoveTipNames(failTips, true);
                            stepOk = _tipsComp.MoveAbsZ(failTips, Enumerable.Repeat(param.DetectStartZ, failTips.Count()).ToArray(), (int)param.DescendSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.MoveToBackOffZPos_Failed.ToString());
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            IsLiquidDet = stepOk = _tipsComp.SOPALiqDet(ref alarmCodeTypes, tipNames, param.DescendSpeed,
                                param.DetectMode, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(),
                                Enumerable.Repeat(param.DetectEndZ, tipNames.Count()).ToArray(),
                                (totalVolumes.Max() < 500f), hasVolume ? 500 : 200,
                                param.DetectSensitivity, hasVolume, null);
                            // A successful retry wipes the failure state: the lists and Details
                            // are cleared, AlarmCode becomes Handled, and the first No_Water
                            // summary is removed from AlarmCollection before the loop is left.
                            if (stepOk)
                            {
                                failIndexes.Clear();
                                failTips.Clear();
                                result.AlarmInfo = string.Empty;
                                result.AlarmCode = AlarmCodeType.Handled;
                                result.Details.Clear();
                                var summary = result.AlarmCollection.FirstOrDefault(t => t.AlarmCode == AlarmCodeType.No_Water);
                                if (summary != null)
                                    result.AlarmCollection.Remove(summary);
                                break;
                            }
                            // On another failure, the failure lists are rebuilt from this
                            // attempt's codes alone. A channel found on this attempt therefore no
                            // longer counts as failed.
                            List<int> stillFailIndexes = new List<int>();
                            List<string> stillFailTips = new List<string>();
                            for (int k = 0; k < alarmCodeTypes.Length; k++)
                            {
                                if (alarmCodeTypes[k] != AlarmCodeType.NONE)
                                {
                                    stillFailIndexes.Add(param.GroupIndex[k]);
                                    stillFailTips.Add(tipNames.ElementAt(k));
                                }
                            }
                            failIndexes = stillFailIndexes;
                            failTips = stillFailTips;
                            result.AlarmInfo = MachineMsgManager.GetResourceValue("004201");
                            result.AlarmCode = alarmCodeTypes[0];
                            result.Details = ChannelTranslation.ChannelTransStringForm(
                                    new List<string>(failIndexes.Select(t => t.ToString())));
                            result.Details = result.Details.OrderBy(t => t).ToList();
                            result.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                            LogSimple($"{GlobalMsgManager.GetResourceValue(OemKey.TipNoLiquid_Index.ToString())}: {string.Join(",", ChannelTranslation.ChannelTransForm(failIndexes))}({GlobalMsgManager.GetResourceValue(OemKey.DispenseTimeNumber.ToString())}={retry + 1})");
                            // Between attempts only an interrupt check is made; after the last
                            // attempt the still-failed tips go to DetectEndZ. With
                            // DetectRetryTimes 2, a failed attempt 0 leads straight to attempt 1,
                            // and a failed attempt 1 sends the failed tips to DetectEndZ.
                            if (retry < param.DetectRetryTimes - 1)
                            {
                                if (CheckAndResponseInterruptSignal(result, out result) == false)
                                    return result;
                            }
                            else
                            {
                                SetCurrentMoveTipNames(failTips, true);
                                stepOk = _tipsComp.MoveAbsZ(failTips, Enumerable.Repeat(param.DetectEndZ, failTips.Count()).ToArray(), (int)param.DescendSpeed);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.MoveToBackOffZPos_Failed.ToString());
                                    return result;
                                }
                                if (CheckAndResponseInterruptSignal(result, out result) == false)
                                    return result;
                            }
                        }
                        // The good lists are the selected channels minus the failed ones, computed
                        // only after a failed first detection. Except keeps the order of the first
                        // sequence, so GroupIndex order is preserved.
                        goodIndexes = param.GroupIndex.Except(failIndexes).ToList();
                        goodTips = tipNames.Except(failTips).ToList();
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    // Each tip's current Z position becomes its liquid level. For detected tips
                    // this is where detection left them; for failed ones it is wherever they were
                    // last moved. The fallback below may overwrite the failed entries.
                    liquidLevels = tipNames.Select(name => _tipsComp.GetAxisPosition(name)).ToArray();
                    var moveLength = new float[param.GroupIndex.Length];
                    var moveCount = new float[param.GroupIndex.Length];
                    for (int i = 0; i < param.GroupIndex.Length; i++)
                    {
                        // These distances are only logged. With expected Z 50, measured level 45
                        // and FollowRatio 0.5, moveLength is 5 and moveCount is 2.5. The three
                        // arrays are logged in reversed order.
                        moveLength[i] = expectZ[i] - liquidLevels[i];
                        moveCount[i] = moveLength[i] * param.FollowRatio;
                    }
                    LogSimple(GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_Detect_MovingStep.ToString()) + string.Join(",", ReverseArray(liquidLevels)) + $"({GlobalMsgManager.GetResourceValue(OemKey.PositionStep_Has_Moved.ToString())})" + string.Join(",", ReverseArray(moveLength)) + $"({GlobalMsgManager.GetResourceValue(OemKey.PositionStep_After_Move.ToString())})" + string.Join(",", ReverseArray(moveCount)));
                    List<int> mixConflicts = new List<int>();
                    // For each mix step with a liquid-relative aspirate or dispense position, the
                    // relevant offset is added to each channel's level and compared with
                    // ExpectLiquidZ. Channels that already failed detection are skipped, and each
                    // channel is listed at most once.
                    if (param.IsMix && param.MixVolume > 0 && param.MixTimes > 0)
                    {
                        for (int k = 0; k < param.MixStepCount; k++)
                        {
                            if (param.MixAspiratePositionTypes[k] == 0 || param.MixDispensePositionTypes[k] == 0)
                            {
                                float value = 0;
                                // When both positions are liquid-relative the larger offset is
                                // used, so offsets 3 and 5 give 5.
                                if (param.MixAspiratePositionTypes[k] == 0 && param.MixDispensePositionTypes[k] == 0)
                                    value = Math.Max(param.MixAspirateOffsets[k], param.MixDispenseOffsets[k]);
                                else if (param.MixAspiratePositionTypes[k] == 0)
                                    value = param.MixAspirateOffsets[k];
                                else
                                    value = param.MixDispenseOffsets[k];
                                // A channel conflicts when ExpectLiquidZ is smaller than its level
                                // plus the offset. ExpectLiquidZ 60, level 55 and offset 8 give
                                // 63, so that channel is listed.
                                for (int i = 0; i < param.GroupIndex.Length; i++)
                                    if (param.ExpectLiquidZ < liquidLevels[i] + value && !failIndexes.Contains(param.GroupIndex[i]) && !mixConflicts.Contains(param.GroupIndex[i]))
                                        mixConflicts.Add(param.GroupIndex[i]);
                            }
                        }
                    }
                    // Conflicting channels are treated like detection failures. IsLiquidDet is
                    // forced false so the fallback runs for them, the failure lists are merged and
                    // sorted, and tip names are rebuilt from the sorted indexes. The good lists
                    // are recomputed and a Mix_Position_Error summary is recorded.
                    if (mixConflicts.Count > 0)
                    {
                        IsLiquidDet = false;
                        failIndexes.AddRange(mixConflicts);
                        failIndexes.Sort();
                        failTips = failIndexes.Select(t => axisSet.TipNames[t - 1]).ToList();
                        goodIndexes = param.GroupIndex.Except(failIndexes).ToList();
                        goodTips = tipNames.Except(failTips).ToList();
                        result.AlarmInfo = $"{GlobalMsgManager.GetResourceValue(OemKey.Mix_Position_Above_Liquid.ToString())}: {string.Join(",", ChannelTranslation.ChannelTransForm(mixConflicts))}";
                        result.AlarmCode = AlarmCodeType.Mix_Position_Error;
                        result.Details = ChannelTranslation.ChannelTransStringForm(
                                new List<string>(mixConflicts.Select(t => t.ToString())));
                        result.Details = result.Details.OrderBy(t => t).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                    }
                    // DetectFailAction decides what happens to failed channels. Actions 0 and 3
                    // raise every selected tip to SafeZ, at speed 100 and at BackoffSpeed
                    // respectively, and return Fail. Actions 1, 2, 4 and 5 give each failed
                    // channel a substitute level and continue. Any other value fails.
                    if (!IsLiquidDet)
                    {
                        switch (param.DetectFailAction)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("004201");
                                return result;
                            // Action 1 marks the alarm Handled and drops the first No_Water
                            // summary. Failed channels get a level 1 below their expected liquid
                            // Z, so expected 50 gives level 49.
                            case 1:
                                {
                                    result.AlarmCode = AlarmCodeType.Handled;
                                    result.Details.Clear();
                                    var summary = result.AlarmCollection.FirstOrDefault(t => t.AlarmCode == AlarmCodeType.No_Water);
                                    if (summary != null)
                                        result.AlarmCollection.Remove(summary);
                                    for (int i = 0; i < param.GroupIndex.Length; i++)
                                        if (failIndexes.Contains(param.GroupIndex[i]))
                                            liquidLevels[i] = expectZ[i] - 1f;
                                    break;
                                }
                            // Action 2 handles the alarm the same way as action 1 but uses the
                            // channel's bottom height as its level.
                            case 2:
                                {
                                    result.AlarmCode = AlarmCodeType.Handled;
                                    result.Details.Clear();
                                    var summary = result.AlarmCollection.FirstOrDefault(t => t.AlarmCode == AlarmCodeType.No_Water);
                                    if (summary != null)
                                        result.AlarmCollection.Remove(summary);
                                    for (int i = 0; i < param.GroupIndex.Length; i++)
                                        if (failIndexes.Contains(param.GroupIndex[i]))
                                            liquidLevels[i] = bottomZ[i];
                                    break;
                                }
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.BackoffSpeed);
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_Detect_Failed.ToString());
                                return result;
                            // Action 4 fails when no channel is left in the good list. Otherwise
                            // it marks the alarm Handled and sets failed levels to DetectEndZ. It
                            // does not remove a No_Water summary; if one is present, the final
                            // check at the end of the method reports Fail after the dispense has
                            // run.
                            case 4:
                                if (goodIndexes.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.BackoffSpeed);
                                    result.AlarmInfo = MachineMsgManager.GetResourceValue("004201");
                                    return result;
                                }
                                result.AlarmCode = AlarmCodeType.Handled;
                                result.Details.Clear();
                                for (int i = 0; i < param.GroupIndex.Length; i++)
                                    if (failIndexes.Contains(param.GroupIndex[i]))
                                        liquidLevels[i] = param.DetectEndZ;
                                break;
                            // Action 5 only sets failed levels to DetectEndZ. AlarmCode, Details
                            // and AlarmCollection stay as detection left them.
                            case 5:
                                for (int i = 0; i < param.GroupIndex.Length; i++)
                                    if (failIndexes.Contains(param.GroupIndex[i]))
                                        liquidLevels[i] = param.DetectEndZ;
                                break;
                            // Any unlisted action value ends the step as a detection failure
                            // without moving the tips.
                            default:
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_Detect_Failed.ToString());
                                return result;
                        }
                        // failLevels is built in failIndexes order by locating each failed channel
                        // in GroupIndex. It therefore lines up with failTips for the later move of
                        // failed tips during follow mixing.
                        List<float> failLevelList = new List<float>();
                        foreach (int failIndex in failIndexes)
                        {
                            failLevelList.Add(liquidLevels[Array.IndexOf(param.GroupIndex, failIndex)]);
                        }
                        failLevels = failLevelList.ToArray();
                    }
                    // OutCoordinateZ, first set to the dispense-height Z values, now reports the
                    // measured or substituted liquid levels.
                    param.OutCoordinateZ = liquidLevels;
                }
                SetCurrentMoveTipNames(tipNames, true);
                // All selected tips descend to their own dispense heights at DescendSpeed, whether
                // or not detection ran.
                stepOk = _tipsComp.MoveAbsZ(tipNames, param.DispenseZ, (int)param.DescendSpeed);
                if (!stepOk)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Dispense_MoveSafeToLiquidSurface_Failed.ToString());
                    return result;
                }
                if (CheckAndResponseInterruptSignal(result, out result) == false)
                    return result;
                // Liquid-relative mix heights are range-checked here, now that levels exist.
                // posSpan is cleared and reused. With follow mixing nothing is added, so the check
                // runs on an empty list.
                if (param.IsMix && param.MixVolume > 0 && param.MixTimes > 0)
                {
                    posSpan.Clear();
                    for (int k = 0; k < param.MixStepCount; k++)
                    {
                        if (!param.IsMixFollow && (param.MixAspiratePositionTypes[k] == 0 || param.MixDispensePositionTypes[k] == 0))
                        {
                            float value = 0;
                            if (param.MixAspiratePositionTypes[k] == 0 && param.MixDispensePositionTypes[k] == 0)
                                value = Math.Max(param.MixAspirateOffsets[k], param.MixDispenseOffsets[k]);
                            else if (param.MixAspiratePositionTypes[k] == 0)
                                value = param.MixAspirateOffsets[k];
                            else
                                value = param.MixDispenseOffsets[k];
                            // Each selected channel contributes its own Z axis at level plus
                            // offset, so level 45 and offset 5 give 50.
                            for (int i = 0; i < param.GroupIndex.Length; i++)
                                posSpan.Add(new AxisPos(axisSet.TipZAxes[param.GroupIndex[i] - 1], liquidLevels[i] + value));
                        }
                    }
                    if (CheckTipPosIsInRange(posSpan, result, out result) == false)
                        return result;
                }
                // Dispense checking is configured on the selected tips just before dispensing. The
                // arrays may be null, as the validation allows.
                if (param.DispenseCheckEnable)
                {
                    stepOk = _tipsComp.SetDispenseCheckParam(tipNames, param.DispenseCheckEnable, param.LiquidCheckEnable, param.DispenseDetVolumeArrary, param.AirDetQuantityInDispense);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.SetDispenseCheckParam_Failed.ToString());
                        return result;
                    }
                }
                SetCurrentMoveAxisNames(null, true);
                // Applies the three speed ratios to the selected tips before dispensing. A failure
                // returns a fixed, non-localised message.
                stepOk = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, param.AspirSpeedRatio, param.OutSpeedRatio, param.InsertSpeedRatio);
                if (!stepOk)
                {
                    result.AlarmInfo = "吸液吸液轴有运动超时或者故障，请检查!";
                    return result;
                }
                // PreDispenseDelay is passed to Thread.Sleep, so it is in milliseconds and blocks
                // the calling thread.
                Thread.Sleep(param.PreDispenseDelay);
                // Without multi-point dispensing the loop runs once. With it, the loop runs
                // DispensePointCount times, so DispenseXRatios and DispenseYRatios need at least
                // that many entries.
                int dispenseCount = param.IsMultiPointDispense ? param.DispensePointCount : 1;
                for (int jn = 0; jn < dispenseCount; jn++)
                {
                    if (param.IsMultiPointDispense)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                        // Each point offsets X and Y by half the well diameter times a percentage;
                        // diameter 6 and ratio -50 give Current_X - 1.5. X starts asynchronously,
                        // the tip span follows, and then X is waited for.
                        stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.DispenseXRatios[jn] * 0.01f, 30);
                        if (!stepOk)
                        {
                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.DispenseYRatios[jn] * 0.01f, spans, 30);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                            return result;
                        }
                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                            return result;
                        if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                        {
                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                    SetCurrentMoveAxisNames(null, true);
                    // In IsDDrPUM mode each tip dispenses its current content, read again on every
                    // pass, and the last argument is true only for single-point dispensing. In
                    // both modes the threshold array is built only when mixing is off and
                    // UseDispenseThreshold is set.
                    if (param.IsDDrPUM)
                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, tipNames, tipNames.Select(name => _tipsComp.GetTip(name).CurrentVolume).ToArray(), param.AirDetReTry, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (!param.IsMix && param.UseDispenseThreshold) ? Enumerable.Repeat(param.LiquidDetThreshold, groupAxisNames.Count()).ToArray() : null, !param.IsMultiPointDispense);
                    else
                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, tipNames, param.Volumes.Select((t, i) => (t + airVolumes[i]) / dispenseCount).ToArray(), param.AirDetReTry, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (!param.IsMix && param.UseDispenseThreshold) ? Enumerable.Repeat(param.LiquidDetThreshold, groupAxisNames.Count()).ToArray() : null, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_Cmd_Excute_Failed.ToString());
                        result.Details = new List<string>();
                        // Details lists the translated channel number of every tip whose code is
                        // not NONE, sorted again after each addition.
                        for (int k = 0; k < alarmCodeTypes.Length; k++)
                        {
                            if (alarmCodeTypes[k] != AlarmCodeType.NONE)
                            {
                                int channel = GetChannelNumber(_tipsComp.GetTip(tipNames.ElementAt(k)).Name);
                                result.Details.Add(TranslateChannel(channel.ToString()));
                                result.Details = result.Details.OrderBy(t => t).ToList();
                            }
                        }
                        return result;
                    }
                }
                // After detection-based IsDDrPUM dispensing, the selected tips are homed. The
                // outcome goes into stepOk, which later moves overwrite.
                if (param.AirDetReTry && param.IsDDrPUM)
                {
                    stepOk = _tipsComp.HomeMove(tipNames);
                }
                // Pressure is polled every 100 ms until every reading's magnitude is within
                // PressureStableRange or 30 s have passed. With range 5, readings 3 and -4 count
                // as stable, while a reading of 6 does not.
                if (param.WaitPressureStable)
                {
                    bool isStable = false;
                    Stopwatch watch = Stopwatch.StartNew();
                    do
                    {
                        Thread.Sleep(100);
                        stepOk = _tipsComp.GetAirPressureValue(tipNames, ref pressures);
                        isStable = pressures.ToList().TrueForAll(t => Math.Abs(t) <= param.PressureStableRange);
                    } while (!isStable && watch.ElapsedMilliseconds < 30000L);
                    // Timing out records a Pressure_Abnormal summary and fails the step, with the
                    // tips still at their dispense heights.
                    if (!isStable)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DispenseLiquid_Cmd_Excute_Failed.ToString());
                        result.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = AlarmCodeType.Pressure_Abnormal, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details).OrderBy(t => t).ToList() });
                        return result;
                    }
                }
                // The post-dispense delay is also in milliseconds. It runs after any pressure wait
                // and before the interrupt check and mixing.
                Thread.Sleep(param.PostDispenseDelay);
                if (CheckAndResponseInterruptSignal(result, out result) == false)
                    return result;
                //排液混匀
                if (param.IsMix && param.MixVolume > 0 && param.MixTimes > 0)
                {
                    // Mixing runs each of the MixStepCount steps MixTimes times. There are three
                    // variants: follow mixing after a successful detection, follow mixing after a
                    // handled detection failure, and plain mixing at bottom-, top- or
                    // liquid-relative heights.
                    for (int mixIndex = 0; mixIndex < param.MixStepCount; mixIndex++)
                    {
                        for (int mixTime = 0; mixTime < param.MixTimes; mixTime++)
                        {
                            // Follow mixing is reachable only with AirDetReTry set, per the
                            // validation, so IsLiquidDet here reflects the detection above.
                            if (param.IsMixFollow)
                            {
                                if (IsLiquidDet)
                                {
                                    // X moves to the aspirate ratio position on the first mix
                                    // step, or whenever the aspirate and dispense X ratios differ.
                                    // The same test decides whether to wait for X below, and Y
                                    // uses its own ratio test.
                                    if (param.MixAspirateXRatios[mixIndex] != param.MixDispenseXRatios[mixIndex] || mixIndex == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                                        stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.MixAspirateXRatios[mixIndex] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (param.MixAspirateYRatios[mixIndex] != param.MixDispenseYRatios[mixIndex] || mixIndex == 0)
                                    {
                                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.MixAspirateYRatios[mixIndex] * 0.01f, spans, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (param.MixAspirateXRatios[mixIndex] != param.MixDispenseXRatios[mixIndex] || mixIndex == 0)
                                    {
                                        if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    SetCurrentMoveAxisNames(null, true);
                                    // Sets the mix aspirate and dispense speeds for this step
                                    // before every aspirate-dispense pair.
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.MixAspirateSpeeds[mixIndex], 0f, 0f, param.MixDispenseSpeeds[mixIndex], 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.SetVelocity_Failed_AspirateSetVelocityError.ToString());
                                        return result;
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    // Aspirates the mix volume on every selected channel. The
                                    // fourth argument is true here, the slot that later dispense
                                    // calls fill from IsMixFollow.
                                    stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, tipNames, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), true, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                    // The move to the dispense ratio position happens only when it
                                    // differs from the aspirate one. With equal ratios the tips
                                    // stay at one lateral point for both halves of the pair.
                                    if (!(param.MixAspirateXRatios[mixIndex] == param.MixDispenseXRatios[mixIndex]))
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                                        stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.MixDispenseXRatios[mixIndex] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (!(param.MixAspirateYRatios[mixIndex] == param.MixDispenseYRatios[mixIndex]))
                                    {
                                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.MixDispenseYRatios[mixIndex] * 0.01f, spans, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (!(param.MixAspirateXRatios[mixIndex] == param.MixDispenseXRatios[mixIndex]))
                                    {
                                        if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    // Dispenses the same mix volume back, so each
                                    // aspirate-dispense pair returns what it took.
                                    stepOk = _tipsComp.Dispense(ref alarmCodeTypes, tipNames, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), true, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                else
                                {
                                    // After a handled detection failure, the lateral moves match
                                    // the branch above, and then failed tips go to their
                                    // substituted levels before each pass. DetectFailAction can
                                    // only be 1, 2, 4 or 5 here, because every other value
                                    // returned earlier.
                                    if (param.MixAspirateXRatios[mixIndex] != param.MixDispenseXRatios[mixIndex] || mixIndex == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                                        stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.MixAspirateXRatios[mixIndex] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (param.MixAspirateYRatios[mixIndex] != param.MixDispenseYRatios[mixIndex] || mixIndex == 0)
                                    {
                                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.MixAspirateYRatios[mixIndex] * 0.01f, spans, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (param.MixAspirateXRatios[mixIndex] != param.MixDispenseXRatios[mixIndex] || mixIndex == 0)
                                    {
                                        if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    // failTips and failLevels come from the same fallback and
                                    // share order, so each failed tip goes to its own substituted
                                    // level.
                                    SetCurrentMoveTipNames(failTips, true);
                                    stepOk = _tipsComp.MoveAbsZ(failTips, failLevels, (int)param.DescendSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.MoveToBackOffZPos_Failed.ToString());
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.MixAspirateSpeeds[mixIndex], 0f, 0f, param.MixDispenseSpeeds[mixIndex], 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.SetVelocity_Failed_AspirateSetVelocityError.ToString());
                                        return result;
                                    }
                                    // The aspirate depends on the fallback. Actions 1 and 5
                                    // aspirate on good tips with true, then on failed tips with
                                    // false in that slot. Action 2 aspirates on all selected tips
                                    // with true. Action 4 aspirates on good tips only, leaving
                                    // failed ones idle.
                                    if (param.DetectFailAction == 1)
                                    {
                                        SetCurrentMoveTipNames(goodTips, true);
                                        stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, goodTips, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), true, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                        SetCurrentMoveTipNames(failTips, true);
                                        stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, failTips, Enumerable.Repeat(param.MixVolume, failTips.Count()).ToArray(), false, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    else if (param.DetectFailAction == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, tipNames, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), true, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    else if (param.DetectFailAction == 4)
                                    {
                                        SetCurrentMoveTipNames(goodTips, true);
                                        stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, goodTips, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), true, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    else if (param.DetectFailAction == 5)
                                    {
                                        SetCurrentMoveTipNames(goodTips, true);
                                        stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, goodTips, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), true, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                        SetCurrentMoveTipNames(failTips, true);
                                        stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, failTips, Enumerable.Repeat(param.MixVolume, failTips.Count()).ToArray(), false, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    // Lateral moves to the dispense ratio position follow the same
                                    // rule as in the detected branch.
                                    if (!(param.MixAspirateXRatios[mixIndex] == param.MixDispenseXRatios[mixIndex]))
                                    {
                                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                                        stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.MixDispenseXRatios[mixIndex] * 0.01f, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (!(param.MixAspirateYRatios[mixIndex] == param.MixDispenseYRatios[mixIndex]))
                                    {
                                        SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                                        stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.MixDispenseYRatios[mixIndex] * 0.01f, spans, 30);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    if (!(param.MixAspirateXRatios[mixIndex] == param.MixDispenseXRatios[mixIndex]))
                                    {
                                        if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                                        {
                                            result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }
                                    // The dispense mirrors the aspirate grouping of each action.
                                    // Tips aspirated with true are dispensed with IsMixFollow, and
                                    // failed tips with false.
                                    if (param.DetectFailAction == 1)
                                    {
                                        SetCurrentMoveTipNames(goodTips, true);
                                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, goodTips, Enumerable.Repeat(param.MixVolume, goodTips.Count()).ToArray(), param.IsMixFollow, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                        SetCurrentMoveTipNames(failTips, true);
                                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, failTips, Enumerable.Repeat(param.MixVolume, failTips.Count()).ToArray(), false, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    else if (param.DetectFailAction == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, tipNames, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), param.IsMixFollow, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    else if (param.DetectFailAction == 4)
                                    {
                                        SetCurrentMoveTipNames(goodTips, true);
                                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, goodTips, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), param.IsMixFollow, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                    else if (param.DetectFailAction == 5)
                                    {
                                        SetCurrentMoveTipNames(goodTips, true);
                                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, goodTips, Enumerable.Repeat(param.MixVolume, goodTips.Count()).ToArray(), param.IsMixFollow, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                        SetCurrentMoveTipNames(failTips, true);
                                        stepOk = _tipsComp.Dispense(ref alarmCodeTypes, failTips, Enumerable.Repeat(param.MixVolume, failTips.Count()).ToArray(), false, param.DispenseSpeed, param.BreakOffSpeed, param.FollowRatio, (float[])null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                            return result;
                                        }
                                        if (CheckAndResponseInterruptSignal(result, out result) == false)
                                            return result;
                                    }
                                }
                            }
                            else
                            {
                                // Without follow mixing, the lateral move to the aspirate position
                                // is made on the first repetition of each step, or whenever the
                                // aspirate and dispense ratios differ.
                                if (param.MixAspirateXRatios[mixIndex] != param.MixDispenseXRatios[mixIndex] || mixTime == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                                    stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.MixAspirateXRatios[mixIndex] * 0.01f, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                if (param.MixAspirateYRatios[mixIndex] != param.MixDispenseYRatios[mixIndex] || mixTime == 0)
                                {
                                    SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                                    stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.MixAspirateYRatios[mixIndex] * 0.01f, spans, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                if (param.MixAspirateXRatios[mixIndex] != param.MixDispenseXRatios[mixIndex] || mixTime == 0)
                                {
                                    if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                                    {
                                        result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }
                                // On later repetitions, the Z move to the aspirate height is
                                // skipped when aspirate and dispense share type and offset. The
                                // previous dispense left the tips at that same height.
                                if (!(param.MixAspiratePositionTypes[mixIndex] == param.MixDispensePositionTypes[mixIndex] && param.MixAspirateOffsets[mixIndex] == param.MixDispenseOffsets[mixIndex]) || mixTime == 0)
                                {
                                    // Type 1 is bottom plus offset, type 2 is top minus offset,
                                    // and any other type is level plus offset. Bottom 80 with
                                    // offset 2 gives 82, and top 10 with offset 2 gives 8. The
                                    // DispenseZ starting value is replaced in every case.
                                    float[] aspirateZ = param.DispenseZ;
                                    if (param.MixAspiratePositionTypes[mixIndex] == 1)
                                        aspirateZ = bottomZ.Select(t => t + param.MixAspirateOffsets[mixIndex]).ToArray();
                                    else if (param.MixAspiratePositionTypes[mixIndex] == 2)
                                        aspirateZ = topZ.Select(t => t - param.MixAspirateOffsets[mixIndex]).ToArray();
                                    else
                                        aspirateZ = liquidLevels.Select(t => t + param.MixAspirateOffsets[mixIndex]).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, aspirateZ, (int)param.DescendSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.MoveToBackOffZPos_Failed.ToString());
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.SetVelocity(tipNames, param.MixAspirateSpeeds[mixIndex], 0f, 0f, param.MixDispenseSpeeds[mixIndex], 0f, 0f);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.SetVelocity_Failed_AspirateSetVelocityError.ToString());
                                    return result;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                // This aspirate overload takes no speed or follow arguments,
                                // unlike the calls in the follow branches.
                                stepOk = _tipsComp.Aspirate(ref alarmCodeTypes, tipNames, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), false, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.JogTip_Pos_MoveFront_Timeout_Or_Error.ToString());
                                    return result;
                                }
                                if (CheckAndResponseInterruptSignal(result, out result) == false)
                                    return result;
                                // The move to the dispense height happens only when aspirate and
                                // dispense positions differ, and it uses BackoffSpeed. For the
                                // liquid-relative type without a successful detection, the plain
                                // levels are used without the offset.
                                if (param.MixAspiratePositionTypes[mixIndex] != param.MixDispensePositionTypes[mixIndex] || !(param.MixAspirateOffsets[mixIndex] == param.MixDispenseOffsets[mixIndex]))
                                {
                                    float[] dispenseZ = param.DispenseZ;
                                    if (param.MixDispensePositionTypes[mixIndex] == 1)
                                        dispenseZ = bottomZ.Select(t => t + param.MixDispenseOffsets[mixIndex]).ToArray();
                                    else if (param.MixDispensePositionTypes[mixIndex] == 2)
                                        dispenseZ = topZ.Select(t => t - param.MixDispenseOffsets[mixIndex]).ToArray();
                                    else
                                        dispenseZ = !IsLiquidDet ? liquidLevels : liquidLevels.Select(t => t + param.MixDispenseOffsets[mixIndex]).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, dispenseZ, (int)param.BackoffSpeed);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Dispense_MoveSafeToLiquidSurface_Failed.ToString());
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                // X and Y then move to the dispense ratio position only when it
                                // differs from the aspirate one.
                                if (!(param.MixAspirateXRatios[mixIndex] == param.MixDispenseXRatios[mixIndex]))
                                {
                                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                                    stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.MixDispenseXRatios[mixIndex] * 0.01f, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                if (!(param.MixAspirateYRatios[mixIndex] == param.MixDispenseYRatios[mixIndex]))
                                {
                                    SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                                    stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.MixDispenseYRatios[mixIndex] * 0.01f, spans, 30);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                        return result;
                                    }
                                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                                        return result;
                                }
                                if (!(param.MixAspirateXRatios[mixIndex] == param.MixDispenseXRatios[mixIndex]))
                                {
                                    if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                                    {
                                        result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }
                                SetCurrentMoveTipNames(null, true);
                                // Returns the mix volume on every selected channel with no
                                // threshold. The next repetition starts from wherever this pass
                                // left the tips.
                                stepOk = _tipsComp.Dispense(ref alarmCodeTypes, tipNames, Enumerable.Repeat(param.MixVolume, groupAxisNames.Count()).ToArray(), (float[])null, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.BlowTips_Cmd_Excute_Failed.ToString());
                                    return result;
                                }
                                if (CheckAndResponseInterruptSignal(result, out result) == false)
                                    return result;
                            }
                        }
                    }
                    // After mixing, X and the tip span return to the original dispense position
                    // and X is waited for. The dispense speed ratios are then restored, because
                    // SetVelocity was last given mix speeds.
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X, 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                    stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y, spans, 30);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                    {
                        result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, param.AspirSpeedRatio, param.OutSpeedRatio, param.InsertSpeedRatio);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "吸液吸液轴有运动超时或者故障，请检查!";
                        return result;
                    }
                }
                //排液靠壁
                if (param.TipTouchEnable)
                {
                    // Tip touching first sends the selected tips to BottomZ at TipTouchSpeed. It
                    // then moves sideways and back according to TipTouchMode, sleeping
                    // TipTouchDelay milliseconds at the touch point.
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.BottomZ, tipNames.Count()).ToArray(), (int)param.TipTouchSpeed);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Dispense_DecelerateFromSafeToLiquidSurface_Failed.ToString());
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) == false)
                        return result;
                    switch (param.TipTouchMode)
                    {
                        // Mode 0 goes to the same ratio-based X and Y point that was range-checked
                        // earlier. After the delay it returns X and the tip span to the dispense
                        // position and waits for X again.
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X + param.WellDiameter / 2f * param.TipTouchXRatio * 0.01f, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + param.WellDiameter / 2f * param.TipTouchYRatio * 0.01f, spans, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                return result;
                            }
                            if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            Thread.Sleep(param.TipTouchDelay);
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveAbsAsync(axisSet.XAxisName, param.Current_X, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.Jog_MoveSync_Failed.ToString());
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y, spans, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            if (_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetHXAxis(axisSet.XAxisName) }, ref isStop, 60, 0, true) == false | isStop)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("002101");
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            break;
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            // Mode 1 moves X by +TipTouchOffset relative to its current position
                            // and back by the same amount. Mode 2 below does the reverse, so both
                            // end where they started.
                            stepOk = _axesComp.MoveRelative(axisSet.XAxisName, param.TipTouchOffset, (int)param.TipTouchSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DDR_MidToLeft_Failed.ToString());
                                return result;
                            }
                            Thread.Sleep(param.TipTouchDelay);
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelative(axisSet.XAxisName, -param.TipTouchOffset, (int)param.TipTouchSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DDR_LeftToMid_Failed.ToString());
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelative(axisSet.XAxisName, -param.TipTouchOffset, (int)param.TipTouchSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DDR_MidToLeft_Failed.ToString());
                                return result;
                            }
                            Thread.Sleep(param.TipTouchDelay);
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRelative(axisSet.XAxisName, param.TipTouchOffset, (int)param.TipTouchSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DDR_LeftToMid_Failed.ToString());
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            break;
                        case 3:
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            // Mode 3 shifts the span by TipTouchOffset, with the sign flipped when
                            // IsReverseY is set, then returns to the dispense Y. Offset 1.5
                            // therefore moves by -1.5 under IsReverseY. Mode 4 uses the opposite
                            // sign.
                            stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + (IsReverseY ? -1f : 1f) * param.TipTouchOffset, spans, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                return result;
                            }
                            Thread.Sleep(param.TipTouchDelay);
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y, spans, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            break;
                        case 4:
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y + (IsReverseY ? 1f : -1f) * param.TipTouchOffset, spans, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                return result;
                            }
                            Thread.Sleep(param.TipTouchDelay);
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            stepOk = _tipsComp.MoveTipsPosInSpanPos(dispensePositions[0].Y, spans, 30);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineMsgManager.GetResourceValue("003527");
                                return result;
                            }
                            if (CheckAndResponseInterruptSignal(result, out result) == false)
                                return result;
                            break;
                    }
                }
                //排液回退
                SetCurrentMoveTipNames(tipNames, true);
                // Every path that reaches here retreats the selected tips to SafeZ at BackoffSpeed
                // before the result is judged. A failed retreat returns Fail.
                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), (int)param.BackoffSpeed);
                if (!stepOk)
                {
                    result.AlarmInfo = GlobalMsgManager.GetResourceValue(OemKey.DropTip_Tip_MoveFront_Failed.ToString());
                    return result;
                }
                if (CheckAndResponseInterruptSignal(result, out result) == false)
                    return result;

                // AlarmCollection may hold summaries from detection, mix conflicts or the pressure
                // wait. With AirDetReTry, action 4 and a No_Water summary present, the step fails.
                // Otherwise it fails only when some summary has a code other than No_Water, so a
                // Mix_Position_Error summary always makes it fail.
                if (result.AlarmCollection != null && result.AlarmCollection.Count > 0)
                {
                    bool isFail;
                    if (!param.AirDetReTry || param.DetectFailAction != 4 || !result.AlarmCollection.Exists(t => t.AlarmCode == AlarmCodeType.No_Water))
                        isFail = result.AlarmCollection.Exists(t => t.AlarmCode != AlarmCodeType.No_Water);
                    else
                        isFail = true;
                    if (isFail)
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }
                // Success depends on the last motion succeeding. AlarmCode is reset only then.
                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk) result.AlarmCode = AlarmCodeType.NONE;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception in the try body becomes a result carrying the full exception text.
                // Result is still Fail from the start.
                result.AlarmInfo = ex.ToString();
                return result;

            }
            finally
            {
                // Runs on every exit from the try block, including the early validation returns.
                // The token is cancelled, and the monitor task is disposed if it was started.
                cancellation.Cancel();
                // Task.Dispose throws when the task has not completed. The call is therefore
                // wrapped, and any exception from it is swallowed so the finally block still
                // reaches the log line.
                try
                {
                    if (task != null)
                    {
                        task.Dispose();
                    }
                }
                catch (Exception) { }

                // The final result, whatever the outcome, is serialised into the log after the
                // SpendTime text.
                LogSimple($"{GlobalMsgManager.GetResourceValue(OemKey.SpendTime.ToString())}{JsonConvert.SerializeObject(result)}");
            }
        }
    }
}
