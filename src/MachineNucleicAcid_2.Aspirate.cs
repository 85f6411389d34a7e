/*
 * Runs one aspiration command for a pipetting arm. It validates the request, works out per-tip
 * target heights from the arm position and tip spacing, and moves the arm clear of the gripper. It
 * can then find the liquid surface, mix, draw the volume in one or more rounds, and finish with
 * bubbling and an air gap. The caller's parameters are copied once, and every per-tip array after
 * that follows TipsIndex order, so tipNames, topZ, liquidZ and the volume lists line up position
 * by position. One HxResult is passed through every step, CheckAndResponseInterruptSignal may
 * replace it, and each tip call refills the shared codes array by ref, so every failure loop reads
 * the codes of the call just made. A failed liquid detection is not fatal in itself:
 * LiquidErrorHandle chooses substitute heights and splits the tips into ok and failed groups, and
 * the later steps treat the two groups separately.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// 吸液
        /// </summary>
        public override HxResult Aspirate(AspirateMParamSH param)
        {
            // Runs one full aspiration on the arm whose id is CollectionId. The order is fixed:
            // check the state and parameters, raise low tips, home the arm Z, move the gripper
            // clear, position X and the tip Y axes, back-aspirate, detect the liquid, mix,
            // aspirate, dispense the excess, bubble, return to travel height and take the air gap.
            // Each early return leaves Result as Fail, with AlarmInfo saying which step stopped
            // the run.
            AspirateMParamSH paramTemp = param;

            SetLanguage();

            HxResult result = new HxResult();
            // Information records which arm was addressed and is not changed again in this method.
            // It therefore appears in the final log line even when the run stops at the very first
            // state check, and also when an exception ends the run.
            result.Information = Resources.Resources_zh_CN.MELRETIX_Information + paramTemp.CollectionId.ToString();
            result.Result = ResultType.Fail;
            // success holds the outcome of the most recent device call that was assigned to it.
            // The final Result is read from whatever value it has when the end of the try block is
            // reached, so the last step that ran decides between Success and Fail.
            bool success = false;
            // isTipMound is an out flag shared by two queries: the tip-mount check reads it first,
            // and the gripper's object-in-hand check overwrites it later. Its value after the
            // gripper step no longer says anything about the tips.
            bool isTipMound = false;
            // isMoveAlarm is passed by ref to every IsMoveStop wait and read right after that
            // wait, with the non-short-circuit |. Each wait is therefore judged by the value its
            // own call left behind.
            bool isMoveAlarm = false;
            // taskBackHome stays null whenever validation returns early. The finally block only
            // disposes it when it was actually started, so early rejections never touch a task.
            Task taskBackHome = null;
            // Created before the try block so that the finally block can dispose it on every exit
            // path, including the state checks that return before any motion and the catch block.
            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
            // Clears any interrupt left from an earlier command, so
            // CheckAndResponseInterruptSignal only reacts to signals raised during this call.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The caller's object is logged exactly as it was received, before any field is
            // changed.
            string paramTempJson = JsonConvert.SerializeObject(paramTemp);
            LogInfo(Resources.Resources_zh_CN.MELRETIX_Log001 + paramTempJson);
            // The JSON round trip builds a separate object, so setting State, TipNum,
            // AverageSubLiquidZ, TipXPosition and LiquidZPositions below does not write into the
            // caller's param.
            paramTemp = JsonConvert.DeserializeObject<AspirateMParamSH>(paramTempJson);
            // State is set only on the working copy. The caller's object keeps whatever State it
            // had, because the deserialized copy shares no reference with it.
            paramTemp.State = 1;
            // codes is filled by each tip call that takes it by ref. Its entries follow the order
            // of the tip list given to that call. This is how each failure loop maps a position in
            // codes back to a tip name with ElementAt on the same list.
            AlarmCodeType[] codes = null;
            // Filled by CheckTipMound and joined into the alarm text when a selected tip is not
            // reported as mounted, so the text can name the tips concerned.
            List<string> tipMoundDetails = null;

            // The try block spans all validation and motion. An exception anywhere becomes a
            // failed result with its text in AlarmInfo, and the finally block still releases the
            // monitor and writes the final log.
            try
            {

                #region 记录参数及越界判断
                // The state checks run in order: connection, initialization, homed, emergency
                // stop. The first one that fails sets the alarm text and returns before any axis
                // moves.
                if (!Connected)
                {
                    // Result is still Fail from its initialization, so a rejection only needs to
                    // set AlarmInfo and return. The same holds for every validation step that
                    // follows.
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    // Initialization is tested only after the connection check has passed, so a
                    // machine that is not connected always reports the connection text, whatever
                    // its other state.
                    result.AlarmInfo = GetInitInfo();
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = GetBackInfo();
                    return result;
                }

                if (isEMGStop)
                {
                    // The emergency stop is the last of the four state checks. When several of
                    // them apply at once, the earliest failing check decides which text is
                    // returned.
                    result.AlarmInfo = GetEMGInfo();
                    return result;
                }

                // ArmIds is searched for CollectionId and the position is made 1-based. An unknown
                // id gives FindIndex -1, so armID becomes 0 and the axis-set name becomes "S0".
                int armID = ArmIds.FindIndex(m => m == paramTemp.CollectionId) + 1;

                // Example: when CollectionId is the second entry of ArmIds, armID is 2 and the set
                // named S2 is looked up. A null from Find passes through the cast unchanged, so a
                // missing set reaches the null check below instead of throwing here.
                AxisSet _axesSet = (AxisSet)_axesComp.AxisSets.Find(m => m.Name == $"S{armID}");

                // A missing axis set and an arm number above ArmNum are rejected together.
                // Everything below assumes _axesSet is not null.
                if (_axesSet == null || armID > ArmNum)
                {
                    // GetParamInfo supplies the text for both a missing axis set and an arm number
                    // above ArmNum. The two cases give the same alarm and cannot be told apart
                    // from it.
                    result.AlarmInfo = GetParamInfo();
                    return result;
                }

                // Z grows downward: tips with CurrentPos greater than ZPosition are treated as
                // below travel height further on. The travel height ZPosition must therefore not
                // be below the shallowest submerge position of any tip. An empty
                // SubLiquidZPosition array makes Min() throw, and the catch block reports it.
                if (paramTemp.ZPosition > paramTemp.SubLiquidZPosition.Min())
                {

                    // Example: ZPosition 50 with SubLiquidZPosition {60, 55} passes, because the
                    // minimum 55 is not above 50. ZPosition 58 with the same array returns here,
                    // since the travel height would be below a submerge height.
                    result.AlarmInfo = GetSubLiquidZPositionInfo();
                    return result;
                }

                // Only Volume[0] is tested for a negative value here. The other per-tip volumes
                // are not checked one by one.
                if (paramTemp.Volume[0] < 0 || paramTemp.BackVol < 0 || paramTemp.AirgapVol < 0 || paramTemp.MixVolume < 0)
                {

                    // The flags are not consulted in this check. BackVol -1 is rejected even when
                    // IsBack is off, and the same holds for AirgapVol without IsAirgap and
                    // MixVolume without IsMix.
                    result.AlarmInfo = GetSubSpeedInfo();
                    return result;
                }

                // Back or air-gap volumes cannot be combined with lead or excess volumes. Either
                // combination is rejected before any motion.
                if ((paramTemp.IsBack || paramTemp.IsAirgap) && (paramTemp.IsLeadVol || paramTemp.IsExcessVol))
                {

                    // Example: IsAirgap with IsExcessVol returns here, and so does IsBack with
                    // IsLeadVol. IsBack together with IsAirgap is allowed, as is IsLeadVol
                    // together with IsExcessVol, because neither pair mixes the two groups.
                    result.AlarmInfo = GetRecordAndRecoveryInfo();
                    return result;
                }

                // At least one tip index is required. TipsIndex values are 1-based throughout and
                // are used as "index - 1" into _axesSet.Tips and TipZAxes.
                if (paramTemp.TipsIndex == null || paramTemp.TipsIndex.Length == 0)
                {
                    // GetParamName prefixes the text, so every parameter error from here on starts
                    // with the parameter-set name and then gives the specific message.
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error001}";
                    return result;

                }

                // A null TipSpacing throws on Any() and ends in the catch block. An empty one
                // passes.
                if (paramTemp.TipSpacing.Any(m => m < 0))
                {
                    // Example: TipSpacing {9, -1} returns here, while {0, 9} passes because zero
                    // is allowed. The spacing length is not compared with the tip count in this
                    // check.
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error002}";
                    return result;
                }

                // Volume and SubLiquidZPosition must have exactly one entry per selected tip. The
                // per-tip loops below index all three arrays with the same i.
                if (paramTemp.TipsIndex.Length != paramTemp.Volume.Length || paramTemp.TipsIndex.Length != paramTemp.SubLiquidZPosition.Length)
                {
                    // Example: three tip indices with only two volumes return here, before any
                    // loop below can index Volume or SubLiquidZPosition past its end.
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error003}";
                    return result;
                }
                // TipNum is fixed here. The tip-check arrays below are compared against it.
                paramTemp.TipNum = paramTemp.TipsIndex.Length;


                // When detecting, the search must run downward: DetectStartZ must be strictly less
                // than DetectEndZ, because Z grows downward.
                if (paramTemp.IsDetect && paramTemp.DetectStartZ >= paramTemp.DetectEndZ)
                {
                    // Example: DetectStartZ 40 with DetectEndZ 40 is rejected, and 40 with 60
                    // passes. With IsDetect off, the two values are not compared at all and may be
                    // in any order.
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error004}";
                    return result;
                }

                // When detection is combined with follow mixing, every mix step must use dispense
                // height mode 0, which is relative to the detected liquid. Only MixStepCount
                // entries are read, so the mode arrays must be at least that long.
                if (paramTemp.IsDetect && paramTemp.IsMix)
                {
                    // Only MixDispenseHeightMode is tested in this loop, so aspirate height modes
                    // 1 and 2 remain allowed while following. The loop runs whenever detection and
                    // mixing are both on, but it can only return when IsMixFollow is set.
                    for (int i = 0; i < paramTemp.MixStepCount; i++)
                    {
                        if (paramTemp.IsMixFollow && paramTemp.MixDispenseHeightMode[i] != 0)
                        {
                            result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error005}";
                            return result;
                        }
                    }
                }

                // Follow mixing needs a detected surface, so IsMixFollow without IsDetect is
                // rejected.
                if (!paramTemp.IsDetect && paramTemp.IsMixFollow)
                {
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error006}";
                    return result;
                }

                // All three travel Z speed values must be strictly positive. Zero counts as
                // invalid.
                if (paramTemp.TravelZAccSpeed <= 0 || paramTemp.TravelZDecSpeed <= 0 || paramTemp.TravelZMoveSpeed <= 0)
                {
                    // Example: TravelZMoveSpeed 0 returns here even when no travel move turns out
                    // to be needed later, because all three values are also set on the tips as
                    // velocities.
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error007}";
                    return result;
                }

                // The && binds tighter than ||. BubbleChistSpeed is only required to be positive
                // when IsBubbleChist is set, while ZInSpeed and ZOutSpeed are always required.
                if (paramTemp.ZInSpeed <= 0 || paramTemp.ZOutSpeed <= 0 || paramTemp.IsBubbleChist && paramTemp.BubbleChistSpeed <= 0)
                {
                    // Example: ZInSpeed 10, ZOutSpeed 10, IsBubbleChist off and BubbleChistSpeed 0
                    // pass this check. The same values with IsBubbleChist on return here.
                    result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error008}";
                    return result;
                }

                // Each tip-check array is only compared with TipNum when its flag is on and the
                // array is not null. A null array with its flag on passes this check.
                if (paramTemp.IsCheckTip && (paramTemp.IsCheckTipX || paramTemp.IsCheckTipY || paramTemp.IsCheckTipOffSet))
                {
                    // Example: TipNum 4 with IsCheckTipX and a two-entry CheckTipXSubPosition
                    // returns here. A null array passes and is later handed to
                    // SetAspirateCheckParam unchanged.
                    if (paramTemp.IsCheckTipX && paramTemp.CheckTipXSubPosition != null && paramTemp.CheckTipXSubPosition.Length != paramTemp.TipNum)
                    {
                        result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error009}";
                        return result;
                    }

                    if (paramTemp.IsCheckTipY && paramTemp.CheckTipYSubPosition != null && paramTemp.CheckTipYSubPosition.Length != paramTemp.TipNum)
                    {
                        result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error010}";
                        return result;
                    }
                    if (paramTemp.IsCheckTipOffSet && paramTemp.CheckTipOffSet != null && paramTemp.CheckTipOffSet.Length != paramTemp.TipNum)
                    {
                        result.AlarmInfo = $"{GetParamName()}{Resources.Resources_zh_CN.MELRETIX_Error011}";
                        return result;
                    }
                }

                // The arm target uses the first tip's submerge Z. GetTipPoint then shifts it to
                // each selected tip using TipSpacing.
                Point3D axesSubPoint = new Point3D(paramTemp.XPosition, paramTemp.YPosition, paramTemp.SubLiquidZPosition[0], 0);

                // GetTipPoint takes the 1-based tip index itself, not a position in TipsIndex, so
                // tipSubPoints[i] is the target of tip TipsIndex[i]. The code below reads X, Y, Z
                // and R from these points, and R of the first point is the base of every later Y
                // move.
                Point3D[] tipSubPoints = paramTemp.TipsIndex
                   .Select(m => _tipsComp.GetTipPoint(m, axesSubPoint, paramTemp.TipSpacing, false))
                   .ToArray();
                // The average and the per-tip Z values are stored on the copy only for the log
                // line that follows. LiquidZPositions is overwritten with the detected levels
                // later when detecting.
                paramTemp.AverageSubLiquidZ = tipSubPoints.Select(m => m.Z).Average();
                // TipXPosition comes from the first selected tip only. In this method it is only
                // carried into the logged JSON and not used to move anything.
                paramTemp.TipXPosition = tipSubPoints[0].X;
                paramTemp.LiquidZPositions = tipSubPoints.Select(m => m.Z).ToArray();

                // This second log line shows the computed per-tip heights and their average next
                // to the caller's values, which the first log line does not have.
                LogInfo(Resources.Resources_zh_CN.MELRETIX_Log002 + JsonConvert.SerializeObject(paramTemp));

                // Container top, bottom and max depth are converted to per-tip Z in the same way
                // as the submerge point. The arrays follow TipsIndex order, so topZ[i] belongs to
                // TipsIndex[i].
                Point3D topPoint = new Point3D(paramTemp.XPosition, paramTemp.YPosition, paramTemp.ContainerTopZ, 0);
                // The container top is passed through GetTipPoint in place of the submerge height,
                // so topZ[i] is the top as seen by tip TipsIndex[i]. Mix height mode 1 and error
                // handling 2 read these values.
                float[] topZ = paramTemp.TipsIndex.Select(m => _tipsComp.GetTipPoint(m, topPoint, paramTemp.TipSpacing, false)).Select(m => m.Z).ToArray();
                Point3D bottomPoint = new Point3D(paramTemp.XPosition, paramTemp.YPosition, paramTemp.ContainerBottomZ, 0);
                // bottomZ feeds mix height mode 2, where the step's offset is subtracted from it
                // to get a height above the bottom, because Z grows downward.
                float[] bottomZ = paramTemp.TipsIndex.Select(m => _tipsComp.GetTipPoint(m, bottomPoint, paramTemp.TipSpacing, false)).Select(m => m.Z).ToArray();
                Point3D maxPoint = new Point3D(paramTemp.XPosition, paramTemp.YPosition, paramTemp.MaxZPosition, 0);
                // maxZ is used for the logged liquid depth and volume, and as the substitute
                // surface under error handling 1, where one unit is taken off.
                float[] maxZ = paramTemp.TipsIndex.Select(m => _tipsComp.GetTipPoint(m, maxPoint, paramTemp.TipSpacing, false)).Select(m => m.Z).ToArray();
                // Without liquid detection, mode-0 mix heights are taken from the per-tip submerge heights.
                float[] liquidZ = paramTemp.LiquidZPositions;

                // Worst-case fill of one tip. Example: Volume[0] 100, back 10 and air gap 20 give
                // 130, which must not exceed the first tip's MaxVolume. Lead and excess cannot be
                // added to back or air gap, because that combination was rejected above.
                float totalVol = paramTemp.Volume[0];
                if (paramTemp.IsBack) totalVol += paramTemp.BackVol;
                if (paramTemp.IsAirgap) totalVol += paramTemp.AirgapVol;
                if (paramTemp.IsLeadVol) totalVol += paramTemp.LeadVol;
                if (paramTemp.IsExcessVol) totalVol += paramTemp.ExcessVol;
                // Only the first selected tip's capacity is checked. All tips are assumed to be of
                // the same type.
                HXTip firstTip = _tipsComp.GetTip(_axesSet.Tips[paramTemp.TipsIndex[0] - 1]);
                // Example: a MaxVolume of 200 and the total of 130 pass. Volume[0] 190 with
                // AirgapVol 20 gives 210 and returns here, with the tip name and that total in the
                // text.
                if (totalVol > firstTip.MaxVolume)
                {
                    result.AlarmInfo = string.Format(Resources.Resources_zh_CN.MELRETIX_Error012, firstTip.Name, totalVol) + Resources.Resources_zh_CN.MELRETIX_Error014;
                    return result;
                }
                // totalVol is reused here for the mix load: MixVolume plus BackVol when
                // back-aspiration is on. This value, not the aspiration total, is also what
                // selects the "totalVol < 500f" argument of both SOPALiqDet calls later.
                totalVol = paramTemp.IsBack ? paramTemp.BackVol + paramTemp.MixVolume : paramTemp.MixVolume;
                // Example: MixVolume 180 with BackVol 30 gives 210 and fails against a MaxVolume
                // of 200. The alarm text is formatted with MixVolume alone, not with the 210.
                if (totalVol > firstTip.MaxVolume)
                {
                    result.AlarmInfo = string.Format(Resources.Resources_zh_CN.MELRETIX_Error013, firstTip.Name, paramTemp.MixVolume) + Resources.Resources_zh_CN.MELRETIX_Error014;
                    return result;
                }

                // The two lists collect every target position, so range errors are reported before
                // anything moves. axisPosList holds the arm X targets; tipPosList holds tip Y and
                // Z targets.
                List<AxisPos> axisPosList = new List<AxisPos>();
                List<AxisPos> tipPosList = new List<AxisPos>();
                // The arm X target is range-checked at the container center. Bubbling adds its own
                // X targets to the same list below, so one call checks all of them.
                axisPosList.Add(new AxisPos(_axesSet.XAxis, paramTemp.XPosition));
                // The first tip Y axis is checked against the first tip's Y at the container
                // center. Mixing and multi-aspirate offsets are not added to this list.
                tipPosList.Add(new AxisPos(_axesSet.TipYAxes[0], tipSubPoints[0].Y));
                // The last tip Y axis is checked against the R component of the first tip point,
                // while the first Y axis is checked against Y. The later MoveAbsY calls are all
                // given R as their target.
                tipPosList.Add(new AxisPos(_axesSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], tipSubPoints[0].R));
                if (paramTemp.IsBubbleChist)
                {
                    // bubblePos holds one offset coordinate at a time. In mode 0 it is used first
                    // for X and then reused for Y.
                    float bubblePos = 0;
                    Point3D bubblePoint = null;
                    // The bubbling targets are range-checked before any motion. Mode 0 offsets are
                    // a percentage of the container radius. Example: diameter 8 and offset 50 give
                    // 8 / 2 * 50 * 0.01 = 2 from the center. Modes 1 and 2 move X by plus or minus
                    // BubbleChistDistance. Modes 3 and 4 move Y by plus or minus
                    // BubbleChistDistance. Any other value adds no target here, and no bubbling
                    // motion is made later.
                    switch (paramTemp.ChistDir)
                    {
                        case 0:
                            // Example: XPosition 100, diameter 8 and BubbleChistOffsetX 25 give
                            // 100 + 8 / 2 * 25 * 0.01 = 101 as the checked X target.
                            bubblePos = paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.BubbleChistOffsetX * 0.01f;
                            axisPosList.Add(new AxisPos(_axesSet.XAxis, bubblePos));
                            bubblePos = paramTemp.YPosition + paramTemp.ContainerDiameter / 2f * paramTemp.BubbleChistOffsetY * 0.01f;
                            // For Y, the offset point is passed through GetTipPoint, so the
                            // checked Y and R include the first tip's spacing shift, in the same
                            // way as the center point.
                            axesSubPoint = new Point3D(paramTemp.XPosition, bubblePos, paramTemp.SubLiquidZPosition[0], 0);
                            bubblePoint = _tipsComp.GetTipPoint(paramTemp.TipsIndex[0], axesSubPoint, paramTemp.TipSpacing, false);
                            tipPosList.Add(new AxisPos(_axesSet.TipYAxes[0], bubblePoint.Y));
                            tipPosList.Add(new AxisPos(_axesSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], bubblePoint.R));
                            break;
                        case 1:
                            // Example: XPosition 100 with BubbleChistDistance 3 checks an X of
                            // 103. Mode 2 with the same values checks 97.
                            bubblePos = paramTemp.XPosition + paramTemp.BubbleChistDistance;
                            axisPosList.Add(new AxisPos(_axesSet.XAxis, bubblePos));
                            break;
                        case 2:
                            bubblePos = paramTemp.XPosition - paramTemp.BubbleChistDistance;
                            axisPosList.Add(new AxisPos(_axesSet.XAxis, bubblePos));
                            break;
                        case 3:
                            bubblePos = paramTemp.YPosition + paramTemp.BubbleChistDistance;
                            // Example: YPosition 50 with BubbleChistDistance 2 gives 52 before the
                            // tip shift. Mode 4 with the same values gives 48.
                            axesSubPoint = new Point3D(paramTemp.XPosition, bubblePos, paramTemp.SubLiquidZPosition[0], 0);
                            bubblePoint = _tipsComp.GetTipPoint(paramTemp.TipsIndex[0], axesSubPoint, paramTemp.TipSpacing, false);
                            tipPosList.Add(new AxisPos(_axesSet.TipYAxes[0], bubblePoint.Y));
                            tipPosList.Add(new AxisPos(_axesSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], bubblePoint.R));
                            break;
                        case 4:
                            bubblePos = paramTemp.YPosition - paramTemp.BubbleChistDistance;
                            axesSubPoint = new Point3D(paramTemp.XPosition, bubblePos, paramTemp.SubLiquidZPosition[0], 0);
                            bubblePoint = _tipsComp.GetTipPoint(paramTemp.TipsIndex[0], axesSubPoint, paramTemp.TipSpacing, false);
                            tipPosList.Add(new AxisPos(_axesSet.TipYAxes[0], bubblePoint.Y));
                            tipPosList.Add(new AxisPos(_axesSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], bubblePoint.R));
                            break;
                    }
                }
                // On failure the helper replaces result with its own alarm text and the method
                // returns at once.
                if (!CheckAxisPosIsInRange(axisPosList, result, out result)) return result;

                // The Z range check uses only the first selected tip's Z axis, for the travel
                // height and for its submerge height.
                tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.ZPosition));
                // Example: with TipsIndex {3, 4}, only tip 3's Z axis is checked, against
                // ZPosition and against SubLiquidZPosition[0]. Tip 4's own submerge height is not
                // checked here.
                tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.SubLiquidZPosition[0]));
                // Mix heights for mode 1 are measured from ContainerTopZ plus the offset. Mode 2
                // uses ContainerBottomZ minus the offset. Mode 0 is relative to the detected
                // liquid and cannot be checked before detection.
                if (paramTemp.IsMix && paramTemp.MixTimes > 0)
                {
                    for (int i = 0; i < paramTemp.MixStepCount; i++)
                    {
                        // Example: mode 1 with ContainerTopZ 30 and offset 5 checks Z 35, five
                        // below the top because Z grows downward. Mode 2 with ContainerBottomZ 120
                        // and offset 5 checks 115.
                        if (paramTemp.MixAspirateHeightMode[i] == 1)
                            tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.ContainerTopZ + paramTemp.MixAspirateHeightOffset[i]));
                        else if (paramTemp.MixAspirateHeightMode[i] == 2)
                            tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.ContainerBottomZ - paramTemp.MixAspirateHeightOffset[i]));
                        // Dispense heights of each step are checked in the same way as its
                        // aspirate heights. A mode-0 entry adds nothing to the list.
                        if (paramTemp.MixDispenseHeightMode[i] == 1)
                            tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.ContainerTopZ + paramTemp.MixDispenseHeightOffset[i]));
                        else if (paramTemp.MixDispenseHeightMode[i] == 2)
                            tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.ContainerBottomZ - paramTemp.MixDispenseHeightOffset[i]));
                    }
                }
                // The lowest point the detection search can reach is checked as well.
                if (paramTemp.IsDetect)
                {
                    // Only the end of the search range is added. DetectStartZ lies above
                    // DetectEndZ, as the earlier check requires, and is not listed on its own.
                    tipPosList.Add(new AxisPos(_axesSet.TipZAxes[paramTemp.TipsIndex[0] - 1], paramTemp.DetectEndZ));
                }
                // The tip-mount query and every motion after it run only when all collected tip
                // targets are within range.
                if (!CheckTipPosIsInRange(tipPosList, result, out result)) return result;

                // tipNames is a deferred LINQ query, so each Count, ElementAt or Except runs the
                // lookup in _axesSet.Tips again. Its order is TipsIndex order, which every per-tip
                // array and every position in codes relies on.
                IEnumerable<string> tipNames = paramTemp.TipsIndex.Select(m => _axesSet.Tips[m - 1]);
                // Every selected tip must be reported as mounted. A failed query and an unmounted
                // tip give the same alarm, with tipMoundDetails appended.
                success = _tipsComp.CheckTipMound(tipNames, true, ref isTipMound, ref tipMoundDetails);
                if (!success || !isTipMound)
                {
                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error015 + Resources.Resources_zh_CN.MELRETIX_Error016 + string.Join(",", tipMoundDetails);
                    return result;
                }

                // The home-watch task starts only after all validation has passed. It is given the
                // token of cancelTokenSource, which the finally block disposes.
                taskBackHome = Task.Factory.StartNew(() => RunBackHomeMonitor(cancelTokenSource.Token), cancelTokenSource.Token);

                // The Z-axis names follow TipsIndex order. Their count gives the length of most
                // per-tip volume arrays built below.
                IEnumerable<string> tipAxisNames = paramTemp.TipsIndex.Select(m => _tipsComp.GetAxis(_axesSet.TipZAxes[m - 1])).Select(m => m.Name);
                // tipZAxes covers every tip Z axis of the arm, not only the selected ones, so the
                // raise below can also lift unselected tips that hang low.
                List<HXAxis> tipZAxes = _axesSet.TipZAxes.Select(m => _tipsComp.GetAxis(m)).ToList();
                // Every tip Z axis on the arm, selected or not, that sits below travel height is
                // raised first. This keeps any tip from being dragged sideways through labware
                // during the XY moves.
                List<HXAxis> lowTipZAxes = tipZAxes.FindAll(m => m.CurrentPos > paramTemp.ZPosition);
                // The axis name is mapped back to its tip name by its position in TipZAxes.
                IEnumerable<string> lowTipNames = lowTipZAxes.Select(m => _axesSet.Tips[Array.IndexOf(_axesSet.TipZAxes, m.Name)]);
                if (lowTipZAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    // Each low tip gets the same target, ZPosition, with speed value 100. Example:
                    // two tips at 80 and 90 with ZPosition 50 are both driven up to 50.
                    success = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(paramTemp.ZPosition, lowTipZAxes.Count()).ToArray(), 100);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                        return result;
                    }
                    // CheckAndResponseInterruptSignal gets the current result and hands a result
                    // back through out. When it returns false, that result is returned as is, and
                    // the same pattern follows every motion below.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // First throws when no gripper axis has the configured name. The catch block then
                // reports the exception text as the alarm.
                HXAxis gripperYAxis = _grippersComp.Axes.First(m => m.Name == _axesSet.GripperYAxis);
                float gripperYPos = gripperYAxis.CurrentPos;
                // zAxis is the arm's own Z axis, separate from the per-tip Z axes raised above. It
                // must be at home before the arm travels.
                HXAxis zAxis = _axesComp.Axes.First(m => m.Name == _axesSet.ZAxis);
                // The arm's own Z axis must be at its home position within 0.01 before the arm
                // travels. It is driven to 0 with a 60 s wait.
                if (Math.Abs(zAxis.CurrentPos - zAxis.HomePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { _axesSet.ZAxis }, true);
                    success = _axesComp.APosMove(_axesSet.ZAxis, 0f, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error018;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The gripper record supplies Direction, SafePos, SafeY, AvoidX and AvoidY for the
                // zone tests that follow.
                HXGripper gripper = _grippersComp.GetGripper(_axesSet.GripperName);
                HXAxis gripperClawAxis = _grippersComp.Axes.First(m => m.Name == _axesSet.GripperClawAxis);
                // Gripper Direction 3 reverses the safe side of the claw. For that direction, a
                // claw position below SafePos is unsafe; for all others, a position above it is.
                bool clawUnsafe = gripper.Direction == 3 ? gripperClawAxis.CurrentPos < gripper.SafePos : gripperClawAxis.CurrentPos > gripper.SafePos;
                HXAxis xAxis = _axesComp.GetAxis(_axesSet.XAxis);
                HXAxis yAxis = _axesComp.GetAxis(_axesSet.YAxis);
                // Positions beyond AvoidX or AvoidY by more than 0.01 count as inside the
                // gripper's zone. This applies to the target X as well as to the current X and Y.
                bool targetXUnsafe = paramTemp.XPosition - gripper.AvoidX > 0.01f;
                bool curXUnsafe = xAxis.CurrentPos - gripper.AvoidX > 0.01f;
                bool curYUnsafe = yAxis.CurrentPos - gripper.AvoidY > 0.01f;
                // The non-short-circuit | evaluates all four flags. The gripper is handled only
                // when one of them is true.
                if (clawUnsafe | targetXUnsafe | curXUnsafe | curYUnsafe)
                {
                    // When nothing is recorded as gripped but the gripper reports an object in
                    // hand, the gripper Z is raised to 0 before any sideways move. This reuses
                    // isTipMound as the out flag.
                    if (!isGriped)
                    {
                        // The last argument and the out flag are passed as given. Only a query
                        // that succeeds and reports an object leads on to the Z check.
                        success = _grippersComp.CheckObjectInHand(_axesSet.GripperName, false, ref isTipMound, true);
                        if (success & isTipMound)
                        {
                            HXAxis gripperZAxis = _grippersComp.Axes.First(m => m.Name == _axesSet.GripperZAxisName);
                            // A gripper Z within 0.1 of 0 counts as already raised and is not
                            // moved.
                            if (Math.Abs(gripperZAxis.CurrentPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { _axesSet.GripperZAxisName }, true);
                                // The gripper Z goes to 0, and its result is checked before any
                                // sideways motion of the arm or the gripper starts.
                                success = _grippersComp.MoveZ(_axesSet.GripperName, 0f, 100, 30f, 10);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error019;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }
                    // The arm first steps out of the zone only when it is currently inside and the
                    // target is also inside, and the gripper Y is not yet at SafeY. Only the axis
                    // that is out of bounds is moved to its avoid value; the other keeps its
                    // current position.
                    if ((curXUnsafe | curYUnsafe) & targetXUnsafe && Math.Abs(gripperYPos - gripper.SafeY) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis, _axesSet.YAxis }, true);
                        // Example: curX unsafe and curY safe send X to AvoidX and keep Y at its
                        // current position. With both unsafe, both axes go to their avoid values.
                        success = _axesComp.APosMove(_axesSet.XAxis, _axesSet.YAxis, curXUnsafe ? gripper.AvoidX : xAxis.CurrentPos, curYUnsafe ? gripper.AvoidY : yAxis.CurrentPos, 100, true);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error020;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    // The gripper Y is parked at SafeY when the claw is unsafe or the target lies
                    // in the zone. Its position is the one read before any of these moves.
                    if (clawUnsafe | targetXUnsafe)
                    {
                        if (Math.Abs(gripperYPos - gripper.SafeY) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { _axesSet.GripperYAxis }, true);
                            // The gripper Y goes to SafeY. The other numbers are passed as given,
                            // and the result is checked before the arm moves to its target.
                            success = _grippersComp.MoveY(_axesSet.GripperName, gripper.SafeY, 100, 0f, 60);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error021;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                // tipSpacing refers to the same array as paramTemp.TipSpacing, so every later Y
                // move uses the spacing the caller asked for.
                float[] tipSpacing = paramTemp.TipSpacing;
                // In asynchronous mode the X move is started without waiting and the Y axes are
                // set while X travels. IsMoveStop then waits up to 60 s for X. The synchronous
                // branch sets Y first and then moves X with a blocking wait.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                    success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition, 100);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error022;
                        return result;
                    }

                    // Each requested spacing entry is compared with the SeparationDistance entry
                    // at the same position, and the loop stops at the first difference.
                    float[] separationDistance = _tipsComp.tips.SeparationDistance;
                    float firstTipY = _tipsComp.GetAxis(_axesSet.TipYAxes[paramTemp.TipsIndex[0] - 1]).CurrentPos;
                    bool spacingChanged = false;
                    // The spacing is compared over the length of TipSpacing. SeparationDistance
                    // must be at least that long. A difference above 0.1 on any entry forces a Y
                    // move even when the first tip's Y already matches.
                    for (int i = 0; i < tipSpacing.Length; i++)
                    {
                        // Example: tipSpacing {9, 9} against {9, 9.2} differs by 0.2 on the second
                        // entry, so spacingChanged becomes true and the loop ends.
                        if (Math.Abs(tipSpacing[i] - separationDistance[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    // Example: a first-tip Y of 40.05 with a target of 40 and unchanged spacing
                    // skips the Y move, because 0.05 is within 0.1.
                    if (Math.Abs(firstTipY - tipSubPoints[0].Y) > 0.1 | spacingChanged)
                    {
                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                        // MoveAbsY is given one base coordinate, R of the first tip point, plus
                        // the spacing array, rather than one target per Y axis.
                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 100);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The non-short-circuit | makes sure isMoveAlarm is read after IsMoveStop has
                    // set it, so a stop with an alarm also fails.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    // The spacing and first-tip Y comparison is the same as in the asynchronous
                    // branch. Only the order of the Y and X moves and the wait differ.
                    float[] separationDistance = _tipsComp.tips.SeparationDistance;
                    float firstTipY = _tipsComp.GetAxis(_axesSet.TipYAxes[paramTemp.TipsIndex[0] - 1]).CurrentPos;
                    bool spacingChanged = false;
                    for (int i = 0; i < tipSpacing.Length; i++)
                    {
                        if (Math.Abs(tipSpacing[i] - separationDistance[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(firstTipY - tipSubPoints[0].Y) > 0.1 | spacingChanged)
                    {
                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 100);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                    // Here X only starts after the Y axes are done, and APosMove itself waits for
                    // X before returning.
                    success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error022;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                if (paramTemp.IsCheckTip)
                {
                    // Tip-check limits are loaded before any aspiration. The Aspirate calls that
                    // pass IsCheckTip rely on them.
                    success = _tipsComp.SetAspirateCheckParam(tipNames, paramTemp.IsCheckTipX, paramTemp.IsCheckTipY, paramTemp.IsCheckTipOffSet, paramTemp.CheckTipXSubPosition, paramTemp.CheckTipYSubPosition, paramTemp.CheckTipOffSet);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error025;
                        return result;
                    }
                }

                // A null axis list appears to clear the set of moving axes for steps that only
                // move plungers or set parameters.
                SetCurrentMoveAxisNames(null, true);
                // The travel Z acceleration, deceleration and speed apply to all selected tips
                // from here until mixing changes them.
                success = _tipsComp.SetVelocity(tipNames, paramTemp.TravelZAccSpeed, paramTemp.TravelZDecSpeed, paramTemp.TravelZMoveSpeed, 0f, 0f, 0f);
                if (!success)
                {
                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error026;
                    return result;
                }
                // An interrupt raised while the speeds were being set is handled before any
                // plunger moves.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                #endregion

                #region 回吸

                // The back volume is taken here only when it will not be taken again after
                // detection. With both IsDetect and IsReDetect set, it is taken after the surface
                // has been found instead.
                if (paramTemp.IsBack && paramTemp.BackVol > 0 && (!paramTemp.IsReDetect || !paramTemp.IsDetect))
                {
                    SetCurrentMoveAxisNames(null, true);
                    // One BackVol entry per selected tip. codes comes back in tipNames order,
                    // which the loop below relies on when it reads ReasonCode.
                    success = _tipsComp.Aspirate(ref codes, tipNames, Enumerable.Repeat(paramTemp.BackVol, tipAxisNames.Count()).ToArray(), true, false);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                        result.Details = new List<string>();
                        bool pass = false;
                        // A partial failure is recorded per alarm code, with each tip's ReasonCode
                        // in Details. The run goes on as long as at least one tip returned Ok;
                        // only an all-failed result returns.
                        for (int i = 0; i < codes.Length; i++)
                        {
                            if (codes[i] == AlarmCodeType.Ok)
                                pass = true;
                            else
                            {
                                // ReasonCode is converted to an int and then to text, so Details
                                // holds numeric reason codes and not names.
                                string error = Convert.ToInt32(_tipsComp.GetTip(tipNames.ElementAt(i)).ReasonCode).ToString();
                                result.Details.Add(error);
                                // Summaries are grouped by alarm code. Example: codes {Ok, X, X}
                                // give one summary for X holding two reason codes, and pass is
                                // true because the first tip succeeded.
                                AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                if (summarize == null)
                                    result.AlarmCollection.Add(new AlarmSummarize
                                    {
                                        AlarmCode = codes[i],
                                        AlarmInfo = result.AlarmInfo,
                                        Details = new List<string> { error }
                                    });
                                else
                                    summarize.Details.Add(error);
                            }
                        }
                        if (!pass)
                        {
                            return result;
                        }
                    }

                    // The back delay runs after a partial failure as well, since only an
                    // all-failed result returned above.
                    Thread.Sleep(paramTemp.BackDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                // Planned per-tip volume. Example: Volume 50, three rounds, lead 5 and excess 10
                // give 50 * 3 + 15 = 165. Without multi-aspirate the same tip gets 65. This list
                // drives the single-call aspiration with handling 2 and the failed/ok split below.
                List<string> aspirateTipNames = new List<string>();
                List<float> aspirateVolumes = new List<float>();
                // Lead and excess count toward the planned volume only when their flag is on and
                // their value is above 0.
                float extraVol = 0;
                if (paramTemp.IsLeadVol && paramTemp.LeadVol > 0) extraVol += paramTemp.LeadVol;
                if (paramTemp.IsExcessVol && paramTemp.ExcessVol > 0) extraVol += paramTemp.ExcessVol;
                for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                {
                    if (paramTemp.IsMultiAspirate && paramTemp.MultiAspirateTimes > 0)
                    {
                        aspirateTipNames.Add(_axesSet.Tips[paramTemp.TipsIndex[i] - 1]);
                        aspirateVolumes.Add(paramTemp.Volume[i] * paramTemp.MultiAspirateTimes + extraVol);
                    }
                    else
                    {
                        aspirateTipNames.Add(_axesSet.Tips[paramTemp.TipsIndex[i] - 1]);
                        aspirateVolumes.Add(paramTemp.Volume[i] + extraVol);
                    }
                }
                // The planned volumes are logged in TipsIndex order before any detection or
                // mixing.
                LogInfo(Resources.Resources_zh_CN.MELRETIX_Log003 + string.Join(",", aspirateVolumes));

                // detectOk is true only when detection succeeded for every tip, possibly after
                // retries. The ok and fail lists stay empty when nothing failed.
                bool detectOk = false;
                List<string> okTipNames = new List<string>();
                List<int> okTipIndexs = new List<int>();
                List<string> failTipNames = new List<string>();
                List<int> failTipIndexs = new List<int>();
                // failLiquidZ, okVolumes and failVolumes are filled only by the error-handling
                // step. Only the failed-detection paths of mixing and aspiration read them.
                float[] failLiquidZ = new float[0];
                float[] okVolumes = new float[0];
                float[] failVolumes = new float[0];

                #region 液面探测
                if (paramTemp.IsDetect)
                {
                    // Tips go down to the search start at ZInSpeed before detection begins.
                    SetCurrentMoveTipNames(tipNames, true);
                    // The (int) cast truncates the speed. Example: ZInSpeed 12.7 moves at 12,
                    // while SOPALiqDet below receives the unrounded 12.7.
                    success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.DetectStartZ, tipNames.Count()).ToArray(), (int)paramTemp.ZInSpeed);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Start and end heights are repeated once per tip. The remaining constants are
                    // passed as given, and detectOk and success both take the call's result.
                    detectOk = success = _tipsComp.SOPALiqDet(ref codes, tipNames, paramTemp.ZInSpeed, paramTemp.DetectSpeed, Enumerable.Repeat(paramTemp.DetectStartZ, tipNames.Count()).ToArray(), Enumerable.Repeat(paramTemp.DetectEndZ, tipNames.Count()).ToArray(), totalVol < 500f, 200, paramTemp.DetectThreshold, false, null);
                    if (!success)
                    {
                        // codes is indexed in tipNames order, so a failed position maps to the
                        // same position in TipsIndex.
                        for (int i = 0; i < codes.Length; i++)
                        {
                            if (codes[i] != AlarmCodeType.Ok)
                            {
                                // TipsIndex[i] gives the 1-based tip index of the failed position.
                                // Example: codes {Ok, Fail, Ok} with TipsIndex {1, 2, 3} records
                                // tip 2 and its name.
                                failTipIndexs.Add(paramTemp.TipsIndex[i]);
                                failTipNames.Add(tipNames.ElementAt(i));
                            }
                        }
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error029;
                        // The first entry of codes is taken as the summary code, even when only a
                        // later tip failed.
                        result.AlarmCode = codes[0];
                        // Details lists the failed tip indices as text. The summary gets its own
                        // copy, so later changes to Details leave the summary as it was.
                        result.Details = new List<string>(failTipIndexs.Select(m => m.ToString()));
                        result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                        // The log names the failed indices from the first pass, before any retry
                        // runs.
                        LogInfo(Resources.Resources_zh_CN.MELRETIX_Log004 + string.Join(",", failTipIndexs) + Resources.Resources_zh_CN.MELRETIX_Log005);

                        // With no retries allowed, the failed tips are driven to the bottom of the
                        // search range instead.
                        if (paramTemp.ReDetectTimes < 1)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            // Example: with DetectEndZ 110, each failed tip is sent to 110, so the
                            // later steps start from the bottom of the search range.
                            success = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramTemp.DetectEndZ, failTipNames.Count()).ToArray(), (int)paramTemp.ZInSpeed);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Each retry homes only the still-failing tips, lowers them to the start
                        // again and repeats detection on them alone. From here on, codes is
                        // indexed in failTipNames order.
                        for (int retry = 0; retry < paramTemp.ReDetectTimes; retry++)
                        {
                            // Only the tips that are still failing are homed and searched again.
                            // Tips that already succeeded are left out of the home and the new
                            // search.
                            success = _tipsComp.HomeMove(failTipNames);
                            SetCurrentMoveTipNames(failTipNames, true);
                            success = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramTemp.DetectStartZ, failTipNames.Count()).ToArray(), (int)paramTemp.ZInSpeed);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // When back-aspiration happens before detection, a homed tip takes its
                            // back volume again before the new search. A failure here only changes
                            // the alarm text and does not stop the retry.
                            if (paramTemp.IsBack && paramTemp.BackVol > 0 && !paramTemp.IsReDetect)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                // codes is overwritten here and then again by the detection call
                                // below, so the shrinking step reads the detection codes and not
                                // these.
                                success = _tipsComp.Aspirate(ref codes, failTipNames, Enumerable.Repeat(paramTemp.BackVol, failTipNames.Count()).ToArray(), true, false);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                }
                                Thread.Sleep(paramTemp.BackDelay);
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            detectOk = success = _tipsComp.SOPALiqDet(ref codes, failTipNames, paramTemp.ZInSpeed, paramTemp.DetectSpeed, Enumerable.Repeat(paramTemp.DetectStartZ, failTipNames.Count()).ToArray(), Enumerable.Repeat(paramTemp.DetectEndZ, failTipNames.Count()).ToArray(), totalVol < 500f, 200, paramTemp.DetectThreshold, false, null);
                            // Success on a retry clears the failure lists and the detection alarm,
                            // and leaves the code as Warning so the recovery remains visible.
                            if (success)
                            {
                                // With the failure lists cleared, the Except calls after the loop
                                // give every selected tip as ok.
                                failTipIndexs.Clear();
                                failTipNames.Clear();
                                result.AlarmInfo = string.Empty;
                                result.AlarmCode = AlarmCodeType.Warning;
                                result.Details.Clear();
                                // Only a summary whose code is LiquidDetectFailed is removed.
                                // Other summaries recorded so far stay in the collection.
                                AlarmSummarize detectSummarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == AlarmCodeType.LiquidDetectFailed);
                                if (detectSummarize != null)
                                    result.AlarmCollection.Remove(detectSummarize);
                                break;
                            }

                            // The failing set shrinks to the tips that failed again. Example: tips
                            // 2 and 5 retried with only position 1 failing leaves just tip 5.
                            List<int> retryFailIndexs = new List<int>();
                            List<string> retryFailNames = new List<string>();
                            for (int i = 0; i < codes.Length; i++)
                            {
                                if (codes[i] != AlarmCodeType.Ok)
                                {
                                    // A position in codes is mapped through the current
                                    // failTipIndexs and failTipNames, which are the lists passed
                                    // to this detection call.
                                    retryFailIndexs.Add(failTipIndexs.ElementAt(i));
                                    retryFailNames.Add(failTipNames.ElementAt(i));
                                }
                            }
                            failTipIndexs = retryFailIndexs;
                            failTipNames = retryFailNames;
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error029;
                            // The summary code is again taken from the first entry of the retry's
                            // codes.
                            result.AlarmCode = codes[0];
                            result.Details = new List<string>(failTipIndexs.Select(m => m.ToString()));
                            AlarmSummarize oldSummarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == AlarmCodeType.LiquidDetectFailed);
                            if (oldSummarize != null)
                                result.AlarmCollection.Remove(oldSummarize);
                            result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });

                            // retry + 1 makes the logged count start at 1. Example: the second
                            // retry logs 2.
                            LogInfo(string.Format(Resources.Resources_zh_CN.MELRETIX_Log006, string.Join(",", failTipIndexs), retry + 1));
                            // After the last failed retry, the remaining tips are driven to
                            // DetectEndZ. This matches the no-retry case.
                            if (retry < paramTemp.ReDetectTimes - 1)
                            {
                                // Between retries only the interrupt check runs before the next
                                // home and search.
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            else
                            {
                                SetCurrentMoveTipNames(failTipNames, true);
                                success = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramTemp.DetectEndZ, failTipNames.Count()).ToArray(), (int)paramTemp.ZInSpeed);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                        // Except keeps TipsIndex order and drops duplicate entries.
                        okTipIndexs = paramTemp.TipsIndex.Except(failTipIndexs).ToList();
                        okTipNames = tipNames.Except(failTipNames).ToList();
                    }
                    // This check is reached after the retry loop, or straight after a first pass
                    // in which every tip succeeded.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Surface heights are read from every selected tip, failed ones included. The
                    // failed entries are replaced by the chosen error handling below.
                    liquidZ = tipNames.Select(m => _tipsComp.GetTip(m).LiquidZ).ToArray();
                    float[] liquidDepth = new float[paramTemp.TipsIndex.Length];
                    float[] liquidVolume = new float[paramTemp.TipsIndex.Length];
                    for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                    {
                        // Depth is measured up from the deepest allowed point. Example: maxZ 120
                        // and liquidZ 100 give depth 20; with ContainerArea 30 this logs a volume
                        // of 600.
                        liquidDepth[i] = maxZ[i] - liquidZ[i];
                        liquidVolume[i] = liquidDepth[i] * paramTemp.ContainerArea;
                    }
                    // The log lists heights, depths and volumes per tip in TipsIndex order, before
                    // any substitute height is applied.
                    LogInfo(Resources.Resources_zh_CN.MELRETIX_Log007 + string.Join(",", liquidZ) + Resources.Resources_zh_CN.MELRETIX_Log008 + string.Join(",", liquidDepth) + Resources.Resources_zh_CN.MELRETIX_Log009 + string.Join(",", liquidVolume));

                    // Re-detect mode lifts each tip to 1 above its surface, homes the tips, and
                    // comes back down from DetectStartZ. When allowed, the back volume is taken
                    // there, and then the tips return to the detected surface.
                    if (paramTemp.IsReDetect)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        // Example: a surface at 100 sends the tip to 99, one unit above the liquid
                        // because Z grows downward.
                        success = _tipsComp.MoveAbsZ(tipNames, liquidZ.Select(m => m - 1f).ToArray(), (int)paramTemp.ZInSpeed);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // All selected tips are homed here, including those whose detection
                        // failed.
                        success = _tipsComp.HomeMove(tipNames);
                        // The && binds tighter than ||, so handling 4 only re-enters when at least
                        // one tip succeeded. Handling 0 and 3 skip the re-entry and reach their
                        // failure branch below.
                        if (detectOk || paramTemp.LiquidErrorHandle == 1 || paramTemp.LiquidErrorHandle == 2 || paramTemp.LiquidErrorHandle == 4 && okTipIndexs.Count > 0 || paramTemp.LiquidErrorHandle == 5)
                        {
                            SetCurrentMoveTipNames(tipNames, true);
                            // The move back down to DetectStartZ uses ZOutSpeed, not ZInSpeed.
                            success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.DetectStartZ, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // With IsReDetect on, the earlier back step was skipped, so in this
                            // mode the back volume is only taken here. A failure only changes the
                            // alarm text and does not end the run.
                            if (paramTemp.IsBack && paramTemp.BackVol > 0)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                success = _tipsComp.Aspirate(ref codes, tipNames, Enumerable.Repeat(paramTemp.BackVol, tipNames.Count()).ToArray(), true, false);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                }
                                Thread.Sleep(paramTemp.BackDelay);
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            // liquidZ still holds the detector's readings at this point, failed
                            // tips included. The substitute heights are set later by the error
                            // handling.
                            success = _tipsComp.MoveAbsZ(tipNames, liquidZ, (int)paramTemp.ZInSpeed);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                    // lackTipIndexs collects the 1-based indices of tips whose surface is too low
                    // for the planned immersion or mix depth.
                    List<int> lackTipIndexs = new List<int>();
                    // A tip lacks liquid when dipping ImmersionDepth below its surface would pass
                    // MaxZPosition. Example: surface 110 and depth 15 give 125, which is beyond a
                    // max of 120. Tips that already failed detection are not counted again.
                    for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                        if (paramTemp.MaxZPosition < liquidZ[i] + paramTemp.ImmersionDepth && !failTipIndexs.Contains(paramTemp.TipsIndex[i]))
                            lackTipIndexs.Add(paramTemp.TipsIndex[i]);

                    // For each mix step that is relative to the liquid, the deeper of its aspirate
                    // and dispense offsets must also fit above MaxZPosition.
                    if (paramTemp.IsMix && paramTemp.MixVolume > 0 && paramTemp.MixTimes > 0)
                    {
                        for (int i = 0; i < paramTemp.MixStepCount; i++)
                        {
                            // Example: aspirate mode 0 with offset 3 and dispense mode 1 give a
                            // mixDepth of 3. Both modes 0 with offsets 3 and 6 give 6.
                            if (paramTemp.MixAspirateHeightMode[i] == 0 || paramTemp.MixDispenseHeightMode[i] == 0)
                            {
                                float mixDepth = 0;
                                if (paramTemp.MixAspirateHeightMode[i] == 0 && paramTemp.MixDispenseHeightMode[i] == 0)
                                    mixDepth = Math.Max(paramTemp.MixAspirateHeightOffset[i], paramTemp.MixDispenseHeightOffset[i]);
                                else if (paramTemp.MixAspirateHeightMode[i] == 0)
                                    mixDepth = paramTemp.MixAspirateHeightOffset[i];
                                else
                                    mixDepth = paramTemp.MixDispenseHeightOffset[i];

                                // Example: liquidZ 115 with mixDepth 6 and MaxZPosition 120
                                // reaches 121 and marks the tip, unless it is already failed or
                                // already lacking.
                                for (int j = 0; j < paramTemp.TipsIndex.Length; j++)
                                    if (paramTemp.MaxZPosition < liquidZ[j] + mixDepth && !failTipIndexs.Contains(paramTemp.TipsIndex[j]) && !lackTipIndexs.Contains(paramTemp.TipsIndex[j]))
                                        lackTipIndexs.Add(paramTemp.TipsIndex[j]);
                            }
                        }
                    }

                    // Tips short of liquid join the failed set and the run is marked as not
                    // detected. The failed list is re-sorted so the names are rebuilt in ascending
                    // index order.
                    if (lackTipIndexs.Count > 0)
                    {
                        detectOk = false;
                        failTipIndexs.AddRange(lackTipIndexs);
                        // Example: failed {5} with lacking {2} becomes {2, 5}, and failTipNames is
                        // rebuilt in that order.
                        failTipIndexs.Sort();
                        failTipNames = failTipIndexs.Select(m => _axesSet.Tips[m - 1]).ToList();
                        okTipIndexs = paramTemp.TipsIndex.Except(failTipIndexs).ToList();
                        okTipNames = tipNames.Except(failTipNames).ToList();
                        // AlarmInfo now names the lacking tips. The earlier detection text is
                        // replaced, while its summary stays in AlarmCollection.
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error030 + Resources.Resources_zh_CN.MELRETIX_Error031 + string.Join(",", lackTipIndexs);
                        result.AlarmCode = AlarmCodeType.LiquidNotEnough;
                        result.Details = new List<string>(lackTipIndexs.Select(m => m.ToString()));
                        result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
                    }

                    // LiquidErrorHandle decides what happens when detection failed. 0 and 3 raise
                    // the tips and fail. 1 uses maxZ - 1 for the failed tips. 2 uses the container
                    // top. 4 uses DetectEndZ but fails when no tip succeeded. 5 uses DetectEndZ
                    // and keeps the alarm code. Any other value fails.
                    if (!detectOk)
                    {
                        switch (paramTemp.LiquidErrorHandle)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipNames, true);
                                success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error029;
                                return result;
                            case 1:
                                // Handling 1 lowers the code to Warning and clears the failed-tip
                                // details.
                                result.AlarmCode = AlarmCodeType.Warning;
                                result.Details.Clear();
                                // Handling 1 and 2 drop the detection-failure summary, so the
                                // final check does not fail the run for it. A LiquidNotEnough
                                // summary stays and still fails the run at the end.
                                AlarmSummarize maxZSummarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == AlarmCodeType.LiquidDetectFailed);
                                if (maxZSummarize != null)
                                    result.AlarmCollection.Remove(maxZSummarize);
                                for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                                    if (failTipIndexs.Contains(paramTemp.TipsIndex[i]))
                                        liquidZ[i] = maxZ[i] - 1f;
                                break;
                            case 2:
                                result.AlarmCode = AlarmCodeType.Warning;
                                result.Details.Clear();
                                AlarmSummarize topZSummarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == AlarmCodeType.LiquidDetectFailed);
                                if (topZSummarize != null)
                                    result.AlarmCollection.Remove(topZSummarize);
                                for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                                    if (failTipIndexs.Contains(paramTemp.TipsIndex[i]))
                                        liquidZ[i] = topZ[i];
                                break;
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                // Handling 3 moves the tips in the same way as handling 0. Only
                                // the alarm text differs.
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error032;
                                return result;
                            case 4:
                                if (okTipIndexs.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error029;
                                    return result;
                                }
                                // Details are cleared, but the LiquidDetectFailed summary stays
                                // for the final check.
                                result.AlarmCode = AlarmCodeType.Warning;
                                result.Details.Clear();
                                // Handling 4 keeps the LiquidDetectFailed summary. The final check
                                // turns it into a failed result after the liquid has been moved.
                                for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                                    if (failTipIndexs.Contains(paramTemp.TipsIndex[i]))
                                        liquidZ[i] = paramTemp.DetectEndZ;
                                break;
                            case 5:
                                for (int i = 0; i < paramTemp.TipsIndex.Length; i++)
                                    if (failTipIndexs.Contains(paramTemp.TipsIndex[i]))
                                        liquidZ[i] = paramTemp.DetectEndZ;
                                break;
                            default:
                                // Any LiquidErrorHandle outside 0 to 5 returns here without
                                // raising the tips.
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error032;
                                return result;
                        }

                        // The lists are rebuilt on every pass of this loop, so only the last
                        // round's values remain in failLiquidZ, okVolumes and failVolumes. For one
                        // round the first-round branch wins, so only LeadVol is added. The
                        // aspiration below sets each round's own volumes again.
                        if (paramTemp.IsMultiAspirate && paramTemp.MultiAspirateTimes > 0)
                        {
                            for (int i = 0; i < paramTemp.MultiAspirateTimes; i++)
                            {
                                List<float> failZList = new List<float>();
                                List<float> okVolList = new List<float>();
                                List<float> failVolList = new List<float>();
                                // Example: three rounds with Volume 50, lead 5 and excess 10 give
                                // 55 in round 0, 50 in round 1 and 60 in round 2. Only the 60
                                // values remain in the arrays.
                                for (int j = 0; j < paramTemp.TipsIndex.Length; j++)
                                {
                                    if (failTipIndexs.Contains(paramTemp.TipsIndex[j]))
                                    {
                                        // failLiquidZ collects the substitute heights of the
                                        // failed tips in TipsIndex order.
                                        failZList.Add(liquidZ[j]);
                                        if (i == 0 && paramTemp.IsLeadVol)
                                            failVolList.Add(paramTemp.Volume[j] + paramTemp.LeadVol);
                                        else if (i == paramTemp.MultiAspirateTimes - 1 && paramTemp.IsExcessVol)
                                            failVolList.Add(paramTemp.Volume[j] + paramTemp.ExcessVol);
                                        else
                                            failVolList.Add(paramTemp.Volume[j]);
                                    }
                                    else
                                    {
                                        if (i == 0 && paramTemp.IsLeadVol)
                                            okVolList.Add(paramTemp.Volume[j] + paramTemp.LeadVol);
                                        else if (i == paramTemp.MultiAspirateTimes - 1 && paramTemp.IsExcessVol)
                                            okVolList.Add(paramTemp.Volume[j] + paramTemp.ExcessVol);
                                        else
                                            okVolList.Add(paramTemp.Volume[j]);
                                    }
                                }
                                failLiquidZ = failZList.ToArray();
                                okVolumes = okVolList.ToArray();
                                failVolumes = failVolList.ToArray();
                            }
                        }
                        else
                        {
                            // Single round: the volumes come from aspirateVolumes, so lead and
                            // excess are both included.
                            List<float> failZList = new List<float>();
                            List<float> okVolList = new List<float>();
                            List<float> failVolList = new List<float>();
                            for (int j = 0; j < paramTemp.TipsIndex.Length; j++)
                            {
                                if (failTipIndexs.Contains(paramTemp.TipsIndex[j]))
                                {
                                    failZList.Add(liquidZ[j]);
                                    // Example: aspirateVolumes {65, 65, 65} with tip 2 failed give
                                    // ok {65, 65} and fail {65}.
                                    failVolList.Add(aspirateVolumes[j]);
                                }
                                else
                                {
                                    okVolList.Add(aspirateVolumes[j]);
                                }
                            }
                            failLiquidZ = failZList.ToArray();
                            okVolumes = okVolList.ToArray();
                            failVolumes = failVolList.ToArray();
                        }
                    }
                    // The final surface heights, including substitutes, are kept on the copy and
                    // appear in the final log.
                    paramTemp.LiquidZPositions = liquidZ;
                }
                #endregion

                #region 混匀
                // Mixing runs MixTimes cycles for each of MixStepCount steps. Offsets are
                // percentages of the container radius, in the same way as for bubbling.
                if (paramTemp.IsMix && paramTemp.MixVolume > 0 && paramTemp.MixTimes > 0)
                {
                    // Example: MixStepCount 2 with MixTimes 3 runs six aspirate and dispense
                    // cycles, three per step.
                    for (int i = 0; i < paramTemp.MixStepCount; i++)
                    {
                        for (int j = 0; j < paramTemp.MixTimes; j++)
                        {
                            if (paramTemp.IsMixFollow)
                            {
                                // With a successful detection, follow mode moves all tips
                                // together. The split paths below apply when detection failed.
                                if (detectOk)
                                {
                                    // Follow mode repositions X and Y on the first cycle of every
                                    // step and whenever the aspirate and dispense offsets differ. Z is left
                                    // to the follow-along Aspirate and Dispense calls.
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i] || j == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                                        // Example: XPosition 100, diameter 8 and
                                        // MixAspirateOffsetX 25 move X to 101 with speed value 30.
                                        success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MixAspirateOffsetX[i] * 0.01f, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetY[i] != paramTemp.MixDispenseOffsetY[i] || j == 0)
                                    {
                                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                                        // The Y offset is added to R of the first tip point, the
                                        // same base that the first Y move used.
                                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MixAspirateOffsetY[i] * 0.01f, tipSpacing, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i] || j == 0)
                                    {
                                        // X is waited on only when it was moved, so an unmoved
                                        // axis does not cost a 60 s wait.
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }

                                    // SetVelocity takes the mix aspirate speed and the mix
                                    // dispense speed for this step. They replace the travel values
                                    // until these are restored after mixing.
                                    SetCurrentMoveAxisNames(null, true);
                                    // The mix aspirate speed goes in the first slot and the mix
                                    // dispense speed in the fourth. The zeros are passed as given.
                                    success = _tipsComp.SetVelocity(tipNames, paramTemp.MixAspirateSpeed[i], 0f, 0f, paramTemp.MixDispenseSpeed[i], 0f, 0f);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error034;
                                        return result;
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    // One MixVolume entry per selected tip. ImmersionDepth and
                                    // ContainerArea are passed with the call.
                                    success = _tipsComp.Aspirate(ref codes, tipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                    // The dispense side is only reached with a move when the
                                    // offsets differ. Otherwise X and Y stay where they are.
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i])
                                    {
                                        SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                                        success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MixDispenseOffsetX[i] * 0.01f, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetY[i] != paramTemp.MixDispenseOffsetY[i])
                                    {
                                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MixDispenseOffsetY[i] * 0.01f, tipSpacing, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i])
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }

                                    SetCurrentMoveTipNames(tipNames, true);
                                    // The same MixVolume that was aspirated in this cycle is
                                    // dispensed.
                                    success = _tipsComp.Dispense(ref codes, tipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else
                                {
                                    // With detection failed, the failed tips are first driven to
                                    // their substitute heights. The ok tips and the failed tips
                                    // then aspirate separately, with the detect-follow flag true
                                    // and false.
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i] || j == 0)
                                    {
                                        SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                                        success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MixAspirateOffsetX[i] * 0.01f, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetY[i] != paramTemp.MixDispenseOffsetY[i] || j == 0)
                                    {
                                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MixAspirateOffsetY[i] * 0.01f, tipSpacing, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i] || j == 0)
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }

                                    SetCurrentMoveTipNames(failTipNames, true);
                                    // failLiquidZ holds the substitute heights from the error
                                    // handling, one per failed tip.
                                    success = _tipsComp.MoveAbsZ(failTipNames, failLiquidZ, (int)paramTemp.ZInSpeed);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                    SetCurrentMoveAxisNames(null, true);
                                    // Speeds are set for all selected tips, failed ones included.
                                    success = _tipsComp.SetVelocity(tipNames, paramTemp.MixAspirateSpeed[i], 0f, 0f, paramTemp.MixDispenseSpeed[i], 0f, 0f);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error034;
                                        return result;
                                    }

                                    // Handling 1 and 5 split ok and failed tips. Handling 2 treats
                                    // all tips as ok. Handling 4 moves only the ok tips, so failed
                                    // tips take no mix volume.
                                    if (paramTemp.LiquidErrorHandle == 1)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        // The ok tips get a true detect-follow flag.
                                        success = _tipsComp.Aspirate(ref codes, okTipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        // The failed tips get false, and one MixVolume entry per
                                        // failed tip.
                                        success = _tipsComp.Aspirate(ref codes, failTipNames, Enumerable.Repeat(paramTemp.MixVolume, failTipNames.Count()).ToArray(), false, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (paramTemp.LiquidErrorHandle == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        // Handling 2 passes all selected tips with the true flag
                                        // in one call.
                                        success = _tipsComp.Aspirate(ref codes, tipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (paramTemp.LiquidErrorHandle == 4)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        // Under handling 4, no mix aspiration is made for the
                                        // failed tips.
                                        success = _tipsComp.Aspirate(ref codes, okTipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (paramTemp.LiquidErrorHandle == 5)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        // Handling 5 uses the same order as handling 1: the ok
                                        // tips first, then the failed tips.
                                        success = _tipsComp.Aspirate(ref codes, okTipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        success = _tipsComp.Aspirate(ref codes, failTipNames, Enumerable.Repeat(paramTemp.MixVolume, failTipNames.Count()).ToArray(), false, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }

                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i])
                                    {
                                        SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                                        success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MixDispenseOffsetX[i] * 0.01f, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetY[i] != paramTemp.MixDispenseOffsetY[i])
                                    {
                                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MixDispenseOffsetY[i] * 0.01f, tipSpacing, 30);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i])
                                    {
                                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                            result.Result = ResultType.Fail;
                                            return result;
                                        }
                                    }

                                    // The dispense side follows the same split as the aspirate
                                    // side for each handling.
                                    if (paramTemp.LiquidErrorHandle == 1)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        // The ok tips dispense with IsMixFollow as their flag,
                                        // while the failed tips get false.
                                        success = _tipsComp.Dispense(ref codes, okTipNames, Enumerable.Repeat(paramTemp.MixVolume, okTipNames.Count()).ToArray(), paramTemp.IsMixFollow, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        success = _tipsComp.Dispense(ref codes, failTipNames, Enumerable.Repeat(paramTemp.MixVolume, failTipNames.Count()).ToArray(), false, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (paramTemp.LiquidErrorHandle == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        success = _tipsComp.Dispense(ref codes, tipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), paramTemp.IsMixFollow, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (paramTemp.LiquidErrorHandle == 4)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        success = _tipsComp.Dispense(ref codes, okTipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), paramTemp.IsMixFollow, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else if (paramTemp.LiquidErrorHandle == 5)
                                    {
                                        SetCurrentMoveTipNames(okTipNames, true);
                                        success = _tipsComp.Dispense(ref codes, okTipNames, Enumerable.Repeat(paramTemp.MixVolume, okTipNames.Count()).ToArray(), paramTemp.IsMixFollow, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        success = _tipsComp.Dispense(ref codes, failTipNames, Enumerable.Repeat(paramTemp.MixVolume, failTipNames.Count()).ToArray(), false, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, null, false);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }
                            }
                            else
                            {
                                // The non-follow path positions on the first cycle of every step,
                                // and on every cycle whose offsets differ.
                                if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i] || j == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                                    success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MixAspirateOffsetX[i] * 0.01f, 30);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (paramTemp.MixAspirateOffsetY[i] != paramTemp.MixDispenseOffsetY[i] || j == 0)
                                {
                                    SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                                    success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MixAspirateOffsetY[i] * 0.01f, tipSpacing, 30);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i] || j == 0)
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }

                                // Z is only driven when the aspirate and dispense heights differ,
                                // or on the first cycle. Otherwise the tip is still at the height
                                // left by the previous cycle.
                                if (!(paramTemp.MixAspirateHeightMode[i] == paramTemp.MixDispenseHeightMode[i] && paramTemp.MixAspirateHeightOffset[i] == paramTemp.MixDispenseHeightOffset[i]) || j == 0)
                                {
                                    // Mode 1 uses topZ plus the offset, mode 2 uses bottomZ minus
                                    // the offset, and any other mode uses liquidZ plus the offset.
                                    float[] mixZ = paramTemp.SubLiquidZPosition;
                                    // Example: mode 1 with topZ 30 and offset 5 gives 35. Mode 2
                                    // with bottomZ 120 and offset 5 gives 115. Mode 0 with liquidZ
                                    // 100 and offset 3 gives 103.
                                    if (paramTemp.MixAspirateHeightMode[i] == 1)
                                        mixZ = topZ.Select(m => m + paramTemp.MixAspirateHeightOffset[i]).ToArray();
                                    else if (paramTemp.MixAspirateHeightMode[i] == 2)
                                        mixZ = bottomZ.Select(m => m - paramTemp.MixAspirateHeightOffset[i]).ToArray();
                                    else
                                        mixZ = liquidZ.Select(m => m + paramTemp.MixAspirateHeightOffset[i]).ToArray();

                                    SetCurrentMoveTipNames(tipNames, true);
                                    // The aspirate height is reached at ZInSpeed.
                                    success = _tipsComp.MoveAbsZ(tipNames, mixZ, (int)paramTemp.ZInSpeed);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }

                                SetCurrentMoveAxisNames(null, true);
                                success = _tipsComp.SetVelocity(tipNames, paramTemp.MixAspirateSpeed[i], 0f, 0f, paramTemp.MixDispenseSpeed[i], 0f, 0f);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error034;
                                    return result;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                // This overload is called with false and IsCheckTip, at the height
                                // reached above.
                                success = _tipsComp.Aspirate(ref codes, tipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), false, paramTemp.IsCheckTip);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                                // Example: both modes 0 with offsets 3 and 3 keep the tip at the
                                // aspirate height. An offset of 3 against 6 moves it.
                                if (paramTemp.MixAspirateHeightMode[i] != paramTemp.MixDispenseHeightMode[i] || paramTemp.MixAspirateHeightOffset[i] != paramTemp.MixDispenseHeightOffset[i])
                                {
                                    float[] dispenseZ = paramTemp.SubLiquidZPosition;
                                    if (paramTemp.MixDispenseHeightMode[i] == 1)
                                        dispenseZ = topZ.Select(m => m + paramTemp.MixDispenseHeightOffset[i]).ToArray();
                                    else if (paramTemp.MixDispenseHeightMode[i] == 2)
                                        dispenseZ = bottomZ.Select(m => m - paramTemp.MixDispenseHeightOffset[i]).ToArray();
                                    else
                                        dispenseZ = !detectOk ? liquidZ : liquidZ.Select(m => m + paramTemp.MixDispenseHeightOffset[i]).ToArray();

                                    SetCurrentMoveTipNames(tipNames, true);
                                    // The dispense height is reached at ZOutSpeed.
                                    success = _tipsComp.MoveAbsZ(tipNames, dispenseZ, (int)paramTemp.ZOutSpeed);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error036;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }

                                if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i])
                                {
                                    SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                                    success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MixDispenseOffsetX[i] * 0.01f, 30);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (paramTemp.MixAspirateOffsetY[i] != paramTemp.MixDispenseOffsetY[i])
                                {
                                    SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                                    success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MixDispenseOffsetY[i] * 0.01f, tipSpacing, 30);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                if (paramTemp.MixAspirateOffsetX[i] != paramTemp.MixDispenseOffsetX[i])
                                {
                                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                        result.Result = ResultType.Fail;
                                        return result;
                                    }
                                }

                                SetCurrentMoveTipNames(null, true);
                                // This shorter Dispense overload is given null and false.
                                success = _tipsComp.Dispense(ref codes, tipNames, Enumerable.Repeat(paramTemp.MixVolume, tipAxisNames.Count()).ToArray(), null, false);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }

                    // After mixing, X and Y return to the container center and the travel Z
                    // acceleration and deceleration are restored. The move speed is passed as 0
                    // here.
                    SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                    // X returns to the container center after the last mixing cycle.
                    success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition, 30);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                    success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 30);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                        result.Result = ResultType.Fail;
                        return result;
                    }

                    SetCurrentMoveAxisNames(null, true);
                    success = _tipsComp.SetVelocity(tipNames, paramTemp.TravelZAccSpeed, paramTemp.TravelZDecSpeed, 0f, 0f, 0f, 0f);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error026;
                        return result;
                    }
                }
                #endregion

                #region 吸液
                // The count of the aspirate list equals the count of TipsIndex, so this block runs
                // whenever any tip was selected.
                if (aspirateTipNames != null && aspirateTipNames.Count > 0)
                {
                    // The pre-aspirate delay runs once, before the first round.
                    Thread.Sleep(paramTemp.PreAspirateDelay);
                    // One round unless multi-aspirate is on. MultiAspirateOffsetX and
                    // MultiAspirateOffsetY need one entry per round.
                    for (int aspirateCount = paramTemp.IsMultiAspirate ? paramTemp.MultiAspirateTimes : 1, round = 0; round < aspirateCount; round++)
                    {
                        if (paramTemp.IsMultiAspirate)
                        {
                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            // Example: MultiAspirateOffsetX 50 with diameter 8 moves X to
                            // XPosition + 2 in that round.
                            success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.MultiAspirateOffsetX[round] * 0.01f, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.MultiAspirateOffsetY[round] * 0.01f, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            // The X move was started without a wait, so the round waits for it
                            // here before aspirating.
                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                        }

                        // Three paths follow: detection succeeded, detection failed, or no
                        // detection at all.
                        if (paramTemp.IsDetect)
                        {
                            if (detectOk)
                            {
                                if (round == 0)
                                {
                                    // After mixing, the tips are brought back to their submerge
                                    // heights before the first aspiration round.
                                    if (paramTemp.IsMix && paramTemp.MixVolume > 0 && paramTemp.MixTimes > 0)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        // Without mixing, the tips are not moved here before the
                                        // first round.
                                        success = _tipsComp.MoveAbsZ(tipNames, paramTemp.SubLiquidZPosition, (int)paramTemp.ZInSpeed);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }

                                // The lead volume is added in the first round and the excess in
                                // the last. Example: one round with Volume 50, lead 5 and excess
                                // 10 draws 65.
                                float[] volumes = paramTemp.Volume;
                                if (round == 0 && paramTemp.IsLeadVol)
                                    volumes = volumes.Select(m => m + paramTemp.LeadVol).ToArray();
                                if (round == aspirateCount - 1 && paramTemp.IsExcessVol)
                                    volumes = volumes.Select(m => m + paramTemp.ExcessVol).ToArray();

                                SetCurrentMoveAxisNames(null, true);
                                // IsDetect, which is true on this path, is passed together with
                                // IsFollow, ImmersionDepth and ContainerArea.
                                success = _tipsComp.Aspirate(ref codes, aspirateTipNames, volumes, paramTemp.IsDetect, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, paramTemp.IsCheckTip);
                                // The post-aspirate delay runs after the last round only.
                                if (round == aspirateCount - 1) Thread.Sleep(paramTemp.AspirateDelay);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                    result.Details = new List<string>();
                                    bool passed = false;
                                    for (int i = 0; i < codes.Length; i++)
                                    {
                                        if (codes[i] == AlarmCodeType.Ok)
                                            passed = true;
                                        else
                                        {
                                            string error = Convert.ToInt32(_tipsComp.GetTip(aspirateTipNames.ElementAt(i)).ReasonCode).ToString();
                                            result.Details.Add(error);
                                            AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                            if (summarize == null)
                                                result.AlarmCollection.Add(new AlarmSummarize
                                                {
                                                    AlarmCode = codes[i],
                                                    AlarmInfo = result.AlarmInfo,
                                                    Details = new List<string> { error }
                                                });
                                            else
                                                summarize.Details.Add(error);
                                        }
                                    }
                                    // An all-failed round raises every selected tip to ZPosition
                                    // and returns, with Result still Fail.
                                    if (!passed)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                                            return result;
                                        }
                                        // The run ends after the raise whether or not the raise
                                        // succeeded. Only the alarm text differs.
                                        return result;
                                    }
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            else
                            {
                                // With detection failed, the tips first go to their fixed submerge
                                // heights. The split aspirations below then use the volumes
                                // prepared in the error-handling step, or with multi-aspirate the
                                // volumes of the current round.
                                if (paramTemp.IsMultiAspirate)
                                {
                                    float[] roundVolumes = paramTemp.Volume;
                                    if (round == 0 && paramTemp.IsLeadVol)
                                        roundVolumes = roundVolumes.Select(m => m + paramTemp.LeadVol).ToArray();
                                    if (round == aspirateCount - 1 && paramTemp.IsExcessVol)
                                        roundVolumes = roundVolumes.Select(m => m + paramTemp.ExcessVol).ToArray();
                                    // Example: TipsIndex {1, 2, 3} with tip 2 failed and
                                    // roundVolumes {55, 55, 55} give ok {55, 55} and fail {55}.
                                    // The index j is the position in TipsIndex.
                                    okVolumes = roundVolumes.Where((m, j) => !failTipIndexs.Contains(paramTemp.TipsIndex[j])).ToArray();
                                    failVolumes = roundVolumes.Where((m, j) => failTipIndexs.Contains(paramTemp.TipsIndex[j])).ToArray();
                                }
                                if (round == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    success = _tipsComp.MoveAbsZ(tipNames, paramTemp.SubLiquidZPosition, (int)paramTemp.ZInSpeed);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }

                                // Handling 1 and 5 aspirate the ok tips with detect-follow, then
                                // the failed tips without it. Handling 2 aspirates all tips in one
                                // call with aspirateVolumes. Handling 4 aspirates only the ok
                                // tips, so failed tips take nothing.
                                if (paramTemp.LiquidErrorHandle == 1)
                                {
                                    bool passed = false;
                                    // With no ok tips the ok call is skipped and counted as
                                    // passed, so only the failed tips' result can end the run.
                                    if (okTipNames != null ? okTipNames.Count > 0 : false)
                                    {
                                        SetCurrentMoveAxisNames(okTipNames, true);
                                        // The ok tips aspirate okVolumes with the detect flag true
                                        // and tip checking as requested.
                                        success = _tipsComp.Aspirate(ref codes, okTipNames, okVolumes, true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, paramTemp.IsCheckTip);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            result.Details = new List<string>();
                                            for (int i = 0; i < codes.Length; i++)
                                            {
                                                if (codes[i] == AlarmCodeType.Ok)
                                                    passed = true;
                                                else
                                                {
                                                    string error = Convert.ToInt32(_tipsComp.GetTip(okTipNames.ElementAt(i)).ReasonCode).ToString();
                                                    result.Details.Add(error);
                                                    AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                                    if (summarize == null)
                                                        result.AlarmCollection.Add(new AlarmSummarize
                                                        {
                                                            AlarmCode = codes[i],
                                                            AlarmInfo = result.AlarmInfo,
                                                            Details = new List<string> { error }
                                                        });
                                                    else
                                                        summarize.Details.Add(error);
                                                }
                                            }
                                        }
                                        else
                                            passed = true;
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                    else
                                        passed = true;

                                    SetCurrentMoveAxisNames(failTipNames, true);
                                    // On the last round, the aspirate delay runs between the
                                    // ok-tip and failed-tip aspirations.
                                    if (round == aspirateCount - 1) Thread.Sleep(paramTemp.AspirateDelay);
                                    // The failed tips aspirate failVolumes with the detect flag
                                    // false.
                                    success = _tipsComp.Aspirate(ref codes, failTipNames, failVolumes, false, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, paramTemp.IsCheckTip);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                        result.Details = new List<string>();
                                        for (int i = 0; i < codes.Length; i++)
                                        {
                                            // passed may already be true from the ok-tip call. A
                                            // fully failed second call then does not end the run.
                                            if (codes[i] == AlarmCodeType.Ok)
                                                passed = true;
                                            else
                                            {
                                                string error = Convert.ToInt32(_tipsComp.GetTip(failTipNames.ElementAt(i)).ReasonCode).ToString();
                                                result.Details.Add(error);
                                                AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                                if (summarize == null)
                                                    result.AlarmCollection.Add(new AlarmSummarize
                                                    {
                                                        AlarmCode = codes[i],
                                                        AlarmInfo = result.AlarmInfo,
                                                        Details = new List<string> { error }
                                                    });
                                                else
                                                    summarize.Details.Add(error);
                                            }
                                        }
                                        if (!passed)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                            if (!success)
                                            {
                                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                                                return result;
                                            }
                                            return result;
                                        }
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else if (paramTemp.LiquidErrorHandle == 2)
                                {
                                    SetCurrentMoveAxisNames(aspirateTipNames, true);
                                    success = _tipsComp.Aspirate(ref codes, aspirateTipNames, aspirateVolumes.ToArray(), paramTemp.IsDetect, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                    if (round == aspirateCount - 1) Thread.Sleep(paramTemp.AspirateDelay);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                        result.Details = new List<string>();
                                        bool passed = false;
                                        for (int i = 0; i < codes.Length; i++)
                                        {
                                            if (codes[i] == AlarmCodeType.Ok)
                                                passed = true;
                                            else
                                            {
                                                string error = Convert.ToInt32(_tipsComp.GetTip(aspirateTipNames.ElementAt(i)).ReasonCode).ToString();
                                                result.Details.Add(error);
                                                AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                                if (summarize == null)
                                                    result.AlarmCollection.Add(new AlarmSummarize
                                                    {
                                                        AlarmCode = codes[i],
                                                        AlarmInfo = result.AlarmInfo,
                                                        Details = new List<string> { error }
                                                    });
                                                else
                                                    summarize.Details.Add(error);
                                            }
                                        }
                                        if (!passed)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                            if (!success)
                                            {
                                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                                                return result;
                                            }
                                            return result;
                                        }
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                else if (paramTemp.LiquidErrorHandle == 4)
                                {
                                    // Under handling 4 with no ok tips, a round makes no
                                    // aspiration.
                                    if (okTipNames != null ? okTipNames.Count > 0 : false)
                                    {
                                        SetCurrentMoveAxisNames(okTipNames, true);
                                        success = _tipsComp.Aspirate(ref codes, okTipNames, okVolumes, true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, paramTemp.IsCheckTip);
                                        if (round == aspirateCount - 1) Thread.Sleep(paramTemp.AspirateDelay);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            result.Details = new List<string>();
                                            bool passed = false;
                                            for (int i = 0; i < codes.Length; i++)
                                            {
                                                if (codes[i] == AlarmCodeType.Ok)
                                                    passed = true;
                                                else
                                                {
                                                    string error = Convert.ToInt32(_tipsComp.GetTip(okTipNames.ElementAt(i)).ReasonCode).ToString();
                                                    result.Details.Add(error);
                                                    AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                                    if (summarize == null)
                                                        result.AlarmCollection.Add(new AlarmSummarize
                                                        {
                                                            AlarmCode = codes[i],
                                                            AlarmInfo = result.AlarmInfo,
                                                            Details = new List<string> { error }
                                                        });
                                                    else
                                                        summarize.Details.Add(error);
                                                }
                                            }
                                            if (!passed)
                                            {
                                                SetCurrentMoveTipNames(tipNames, true);
                                                success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                                if (!success)
                                                {
                                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                                                    return result;
                                                }
                                                return result;
                                            }
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }
                                }
                                else if (paramTemp.LiquidErrorHandle == 5)
                                {
                                    bool passed = false;
                                    if (okTipNames != null ? okTipNames.Count > 0 : false)
                                    {
                                        SetCurrentMoveAxisNames(okTipNames, true);
                                        success = _tipsComp.Aspirate(ref codes, okTipNames, okVolumes, true, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, paramTemp.IsCheckTip);
                                        if (!success)
                                        {
                                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                            result.Details = new List<string>();
                                            for (int i = 0; i < codes.Length; i++)
                                            {
                                                if (codes[i] == AlarmCodeType.Ok)
                                                    passed = true;
                                                else
                                                {
                                                    string error = Convert.ToInt32(_tipsComp.GetTip(okTipNames.ElementAt(i)).ReasonCode).ToString();
                                                    result.Details.Add(error);
                                                    AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                                    if (summarize == null)
                                                        result.AlarmCollection.Add(new AlarmSummarize
                                                        {
                                                            AlarmCode = codes[i],
                                                            AlarmInfo = result.AlarmInfo,
                                                            Details = new List<string> { error }
                                                        });
                                                    else
                                                        summarize.Details.Add(error);
                                                }
                                            }
                                        }
                                        else
                                            passed = true;
                                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                    }

                                    SetCurrentMoveAxisNames(failTipNames, true);
                                    // Under handling 5, the failed tips aspirate with tip checking
                                    // off, whatever IsCheckTip says.
                                    success = _tipsComp.Aspirate(ref codes, failTipNames, failVolumes, false, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, false);
                                    if (round == aspirateCount - 1) Thread.Sleep(paramTemp.AspirateDelay);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                        result.Details = new List<string>();
                                        // This loop records a reason code for every failed-tip
                                        // position without testing for Ok, and passed only comes
                                        // from the ok-tip call.
                                        for (int i = 0; i < codes.Length; i++)
                                        {
                                            string error = Convert.ToInt32(_tipsComp.GetTip(failTipNames.ElementAt(i)).ReasonCode).ToString();
                                            result.Details.Add(error);
                                            AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                            if (summarize == null)
                                                result.AlarmCollection.Add(new AlarmSummarize
                                                {
                                                    AlarmCode = codes[i],
                                                    AlarmInfo = result.AlarmInfo,
                                                    Details = new List<string> { error }
                                                });
                                            else
                                                summarize.Details.Add(error);
                                        }
                                        // Example: all ok tips succeeded and the failed-tip call
                                        // failed. passed is true, and the run goes on with the
                                        // failure recorded.
                                        if (!passed)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                            if (!success)
                                            {
                                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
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
                            // Without detection the tips go to SubLiquidZPosition and aspirate
                            // from there.
                            if (round == 0)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                // The submerge heights are reached on the first round only. Later
                                // rounds aspirate at the same Z.
                                success = _tipsComp.MoveAbsZ(tipNames, paramTemp.SubLiquidZPosition, (int)paramTemp.ZInSpeed);
                                if (!success)
                                {
                                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error028;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            float[] volumes = paramTemp.Volume;
                            if (round == 0 && paramTemp.IsLeadVol)
                                volumes = volumes.Select(m => m + paramTemp.LeadVol).ToArray();
                            if (round == aspirateCount - 1 && paramTemp.IsExcessVol)
                                volumes = volumes.Select(m => m + paramTemp.ExcessVol).ToArray();

                            SetCurrentMoveAxisNames(null, true);
                            // IsDetect is false on this path and is passed as the detect flag.
                            success = _tipsComp.Aspirate(ref codes, tipNames, volumes, paramTemp.IsDetect, paramTemp.IsFollow, paramTemp.ImmersionDepth, paramTemp.ContainerArea, false, paramTemp.IsCheckTip);
                            if (round == aspirateCount - 1) Thread.Sleep(paramTemp.AspirateDelay);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                                result.Details = new List<string>();
                                bool passed = false;
                                for (int i = 0; i < codes.Length; i++)
                                {
                                    if (codes[i] == AlarmCodeType.Ok)
                                        passed = true;
                                    else
                                    {
                                        string error = Convert.ToInt32(_tipsComp.GetTip(tipNames.ElementAt(i)).ReasonCode).ToString();
                                        result.Details.Add(error);
                                        AlarmSummarize summarize = result.AlarmCollection.FirstOrDefault(m => m.AlarmCode == codes[i]);
                                        if (summarize == null)
                                            result.AlarmCollection.Add(new AlarmSummarize
                                            {
                                                AlarmCode = codes[i],
                                                AlarmInfo = result.AlarmInfo,
                                                Details = new List<string> { error }
                                            });
                                        else
                                            summarize.Details.Add(error);
                                    }
                                }
                                if (!passed)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                                    if (!success)
                                    {
                                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                                        return result;
                                    }
                                    return result;
                                }
                            }
                        }
                        // Each round ends with an interrupt check before the next round's X move.
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // After multi-aspirate, X and Y return to the container center.
                    if (paramTemp.IsMultiAspirate)
                    {
                        SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                        // X and Y return to the container center after the last round.
                        success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition, 30);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                        success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 30);
                        if (!success)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                        {
                            result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                }
                #endregion

                // The excess volume is taken so it can be returned: the tips rise to the container
                // top at BubbleChistSpeed, and only ExcessVol is dispensed there.
                if (paramTemp.IsExcessVol && paramTemp.ExcessVol > 0)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // The rise to the container top uses BubbleChistSpeed whether or not bubbling
                    // is enabled.
                    success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ContainerTopZ, tipNames.Count()).ToArray(), paramTemp.BubbleChistSpeed);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error037;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNames(null, true);
                    // Only ExcessVol is dispensed per tip, once, after all rounds.
                    success = _tipsComp.Dispense(ref codes, tipNames, Enumerable.Repeat(paramTemp.ExcessVol, tipAxisNames.Count()).ToArray(), null, false);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error035;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #region 气泡吸
                // Bubbling happens at the container top after aspiration. The directions match the
                // modes checked earlier, and each move returns to the center after
                // BubbleChistDelay.
                if (paramTemp.IsBubbleChist)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // With excess volume on, the tips are already at the top, and this move has
                    // the same target.
                    success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ContainerTopZ, tipNames.Count()).ToArray(), paramTemp.BubbleChistSpeed);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error037;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    switch (paramTemp.ChistDir)
                    {
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            // Mode 0 moves X and Y to the offset point, waits for X, holds for
                            // BubbleChistDelay and then returns the same way.
                            success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition + paramTemp.ContainerDiameter / 2f * paramTemp.BubbleChistOffsetX * 0.01f, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            // Example: diameter 8 and BubbleChistOffsetY 50 move Y to R + 2.
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R + paramTemp.ContainerDiameter / 2f * paramTemp.BubbleChistOffsetY * 0.01f, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            Thread.Sleep(paramTemp.BubbleChistDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            // X returns to the container center after the delay.
                            success = _axesComp.APosMove(_axesSet.XAxis, paramTemp.XPosition, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error033;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(_axesSet.XAxis) }, ref isMoveAlarm, 60, 0, true) | isMoveAlarm)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error024;
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            break;
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            // Modes 1 and 2 move relative to the current X, so X returns by the
                            // opposite distance.
                            success = _axesComp.RPosMove(_axesSet.XAxis, paramTemp.BubbleChistDistance, paramTemp.BubbleChistSpeed, true);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error038;
                                return result;
                            }
                            Thread.Sleep(paramTemp.BubbleChistDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            success = _axesComp.RPosMove(_axesSet.XAxis, -paramTemp.BubbleChistDistance, paramTemp.BubbleChistSpeed, true);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error039;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            // Mode 2 starts with -distance and returns with +distance.
                            success = _axesComp.RPosMove(_axesSet.XAxis, -paramTemp.BubbleChistDistance, paramTemp.BubbleChistSpeed, true);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error038;
                                return result;
                            }
                            Thread.Sleep(paramTemp.BubbleChistDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveAxisNames(new string[] { _axesSet.XAxis }, true);
                            success = _axesComp.RPosMove(_axesSet.XAxis, paramTemp.BubbleChistDistance, paramTemp.BubbleChistSpeed, true);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error039;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 3:
                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            // IsReverseY flips the sign of the Y offset, so mode 3 is plus
                            // distance unless the axis is reversed. Mode 4 is the mirror image.
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R + (IsReverseY ? -1f : 1f) * paramTemp.BubbleChistDistance, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            Thread.Sleep(paramTemp.BubbleChistDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            // Y returns to R of the first tip point, the container center.
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case 4:
                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            // Example: distance 2 with IsReverseY off moves Y to R - 2, and with
                            // it on to R + 2.
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R + (IsReverseY ? 1f : -1f) * paramTemp.BubbleChistDistance, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            Thread.Sleep(paramTemp.BubbleChistDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                            SetCurrentMoveTipNames(_axesSet.TipYAxes, true);
                            success = _tipsComp.MoveAbsY(tipSubPoints[0].R, tipSpacing, 30);
                            if (!success)
                            {
                                result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error023;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }
                #endregion

                // All tips return to travel height before the air gap is drawn, so the air gap is
                // taken above the liquid.
                SetCurrentMoveTipNames(tipNames, true);
                // Every selected tip rises to ZPosition at ZOutSpeed.
                success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramTemp.ZPosition, tipNames.Count()).ToArray(), (int)paramTemp.ZOutSpeed);
                if (!success)
                {
                    result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error017;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                #region 空气吸
                // Tip failures are recorded, but only an all-failed result returns early. The
                // summary takes the code result holds at this point, not the per-tip codes.
                if (paramTemp.IsAirgap && paramTemp.AirgapVol > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    // The air gap is taken per selected tip with the same short overload as the
                    // back volume.
                    success = _tipsComp.Aspirate(ref codes, tipNames, Enumerable.Repeat(paramTemp.AirgapVol, tipAxisNames.Count()).ToArray(), true, false);
                    if (!success)
                    {
                        result.AlarmInfo = Resources.Resources_zh_CN.MELRETIX_Error027;
                        result.Details = new List<string>();
                        bool passed = false;
                        for (int i = 0; i < codes.Length; i++)
                        {
                            if (codes[i] == AlarmCodeType.Ok)
                                passed = true;
                            else
                                result.Details.Add(Convert.ToInt32(_tipsComp.GetTip(tipNames.ElementAt(i)).ReasonCode).ToString());
                        }
                        result.AlarmCollection.Add(new AlarmSummarize
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                        if (!passed)
                        {
                            return result;
                        }

                    }

                    // The air-gap delay runs after a partial failure as well.
                    Thread.Sleep(paramTemp.AirgapDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                // A LiquidNotEnough summary always fails the run. A LiquidDetectFailed summary
                // fails it only with detection on and handling 4.
                if (result.AlarmCollection != null && result.AlarmCollection.Count > 0)
                {
                    // Example: handling 5 with only a LiquidDetectFailed summary gives hadFail
                    // false, and the run goes on. The same summary with handling 4 fails the run.
                    // Any LiquidNotEnough summary fails it.
                    bool hadFail = paramTemp.IsDetect && paramTemp.LiquidErrorHandle == 4 && result.AlarmCollection.Exists(m => m.AlarmCode == AlarmCodeType.LiquidDetectFailed)
                        || result.AlarmCollection.Exists(m => m.AlarmCode == AlarmCodeType.LiquidNotEnough);

                    if (hadFail)
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }

                }
                // success reflects the last step that ran.
                result.Result = success ? ResultType.Success : ResultType.Fail;

                // AlarmCode becomes Ok here and replaces a Warning left by the detection recovery.
                // Example: an air gap with one tip Ok and one failed gets past its check, but
                // success stays false, so Result ends as Fail.
                if (success)
                    result.AlarmCode = AlarmCodeType.Ok;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including index and null errors from short parameter arrays, is
                // returned as its full text with Result left as Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The home monitor's token source and task are released on every exit path. Errors
                // while disposing the task are ignored so that the final log line is always
                // written.
                cancelTokenSource.Dispose();
                try
                {
                    // Task.Dispose throws when the task has not completed, and the empty catch
                    // absorbs that.
                    if (taskBackHome != null)
                        taskBackHome.Dispose();
                }
                catch (Exception)
                {
                }

                // The final log line shows the returned result, including AlarmCollection, on
                // every exit path.
                LogInfo(Resources.Resources_zh_CN.MELRETIX_Log010 + JsonConvert.SerializeObject(result));
            }
        }
    }
}
