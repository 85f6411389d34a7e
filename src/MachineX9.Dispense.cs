/*
 * Runs one dispense cycle on an X9 pipetting arm and reports the outcome in an HxResult. Dispense
 * copies and reverses the per-tip request, rejects it on machine state or bad parameters, and
 * range-checks the X and tip positions it will visit before anything moves. It then clears low
 * tips, the lift axis and the gripper, positions X and the tip Y axes, optionally detects the
 * liquid surface with retries and a fail mode, and dispenses at one or more points. A pressure
 * wait, stepped mixing and touch tip follow before the tips return to SafeZ. A MonitorDispense
 * task runs alongside, and its token is cancelled in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using Newtonsoft.Json;

namespace DriverLib.Engine {
    public partial class MachineX9 : MachineBase {
        /// <summary>
        /// Builds its result in res, which starts as Fail; in this method only the closing step
        /// sets Success. Each rejection or failed move returns at once with a message in AlarmInfo.
        /// Any exception thrown in the body is caught and its text becomes AlarmInfo, so callers
        /// get an HxResult back rather than an exception from this block.
        /// </summary>
        public override HxResult Dispense(DispenseMParamSH param) {
            HxResult res;
            bool result = false;
            bool isInstalled = false;
            bool isTimeOut = false;
            // Filled by reference from SOPALiqDet and the tip Dispense calls, one entry per
            // channel in the order of the names passed; a non-zero entry marks that channel as
            // failed.
            AlarmCodeType[] channelErrors = null;
            Task taskdisp = null;
            List<string> wrongTips = null;
            // Filled by reference from GetAirPressureValue in the pressure-recovery wait near the
            // end.
            float[] airPressures = null;
            // Runs before any Get...Info message text is fetched below.
            SetLanguage();
            res = new HxResult();
            // The Information text is the dispense label followed by the caller's TaskId.
            res.Information = GetDispenseInformation() + param.TaskId.ToString();
            res.Result = ResultType.Fail;
            // The token is handed to the MonitorDispense task when it starts and is cancelled in
            // finally on every exit path.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            // Resets the interrupt command held statically on MachineBase before this run begins.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the raw input and replaces param with a fresh deserialized
            // copy, so the in-place Array.Reverse calls below work on that copy and not on the
            // caller's arrays.
            string paramJson = JsonConvert.SerializeObject(param);
            Log4NetHelper.GetInstance().Debug("TaskDispense input: " + paramJson);
            param = JsonConvert.DeserializeObject<DispenseMParamSH>(paramJson);
            // All per-tip arrays are reversed together so their indexes stay paired: Tips [1,2,3]
            // with Volumes [10,20,30] become Tips [3,2,1] with Volumes [30,20,10]. From here on,
            // index 0 means the caller's last tip, and "first tip" in later checks refers to that
            // one.
            param.Tips = param.Tips.Reverse().ToArray();
            param.TipSpacings = param.TipSpacings.Reverse().ToArray();
            // Volumes, ClotThresholds and EmptyThresholds are reversed only when present;
            // DispenseHeights is reversed unconditionally.
            if (param.Volumes != null) Array.Reverse(param.Volumes);
            Array.Reverse(param.DispenseHeights);
            if (param.ClotThresholds != null) Array.Reverse(param.ClotThresholds);
            if (param.EmptyThresholds != null) Array.Reverse(param.EmptyThresholds);
            // TipOrder is always overwritten with 1, whatever the caller sent.
            param.TipOrder = 1;
            Log4NetHelper.GetInstance().Debug("TaskDispense param: " + JsonConvert.SerializeObject(param));
            try
            {
                // The machine-state gates run in this order: connected, initialized, homed, then
                // not in emergency stop. The first one that fails supplies AlarmInfo.
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!this.isInitialize)
                {
                    res.AlarmInfo = this.GetNotInitializeInfo();
                    return res;
                }
                if (!this.isHome)
                {
                    res.AlarmInfo = this.GetNotHomeInfo();
                    return res;
                }
                if (this.isEMGStop)
                {
                    res.AlarmInfo = this.GetEMGStopInfo();
                    return res;
                }
                // Arm numbers are one-based. With ArmIds [5,7] and ArmId 7, FindIndex gives 1, so
                // iArmID is 2 and the component "XYZ2" is looked up. An arm that is not found, or
                // whose number exceeds ArmNum, is rejected.
                int iArmID = this.ArmIds.FindIndex(p => p == param.ArmId) + 1;
                AxisSet arm = (AxisSet)this._axesComp.GetComponent("XYZ" + iArmID);
                if (arm == null || iArmID > this.ArmNum) //检查是否启用机械臂
                {
                    res.AlarmInfo = this.GetNotDefineInfo();
                    return res;
                }
                // At this point only the first entry of Volumes is checked for a negative value,
                // together with both air gaps and the mix volume.
                if (param.Volumes[0] < 0 || param.LeadingAirGap < 0 || param.TrailingAirGap < 0 || param.MixVolume < 0)
                {
                    res.AlarmInfo = this.GetDispenseParamWrongInfo();
                    return res;
                }
                // checkVolumes holds the total each tip must deliver and airVolumes the air part
                // of it. Both arrays are sized from the caller's TipCount, before TipCount is
                // reset from Tips.Length further down.
                float[] checkVolumes = new float[param.TipCount];
                float[] airVolumes = new float[param.TipCount];
                // Reads how much each selected tip currently holds, in reversed tip order.
                float[] tipVolumes = param.Tips.Select((tipNo, index) => GetTipCurrentVolume(arm, tipNo)).ToArray();
                // In DispenseAll mode the required amount and the air amount both equal what the
                // tip already holds. A tip can therefore never be reported as overflowing in this
                // mode.
                if (param.DispenseAll)
                {
                    Array.Copy(tipVolumes, checkVolumes, param.TipCount);
                    Array.Copy(tipVolumes, airVolumes, param.TipCount);
                }
                else
                {
                    // Otherwise each enabled gap is added to the air amount and then the liquid
                    // volume on top of it. Example: LeadingAirGap 5, TrailingAirGap 10, both
                    // enabled, Volume 50 gives airVolumes 15 and checkVolumes 65.
                    if (param.AddLeadingAirGap) airVolumes = airVolumes.Select(x => x + param.LeadingAirGap).ToArray();
                    if (param.AddTrailingAirGap) airVolumes = airVolumes.Select(x => x + param.TrailingAirGap).ToArray();
                    checkVolumes = airVolumes.Select((x, index) => x + param.Volumes[index]).ToArray();
                }
                // Pairs each tip's requirement with what it holds and keeps only the tips that
                // need more. Example: tip 3 needing 65 but holding 60 produces the alarm text
                // "3:65/60;".
                var pointOverFlows = checkVolumes.Select((v, index) => new { Required = v, Available = tipVolumes[index], TipNo = param.Tips[index] }).Where(item => item.Required > item.Available).ToList();
                if (pointOverFlows.Any())
                {
                    // The overflow list goes to RunOnUI before the alarm text is built from the
                    // same list.
                    RunOnUI(pointOverFlows);
                    StringBuilder overflowText = new StringBuilder();
                    pointOverFlows.ForEach(item => overflowText.Append(item.TipNo + ":" + item.Required + "/" + item.Available + ";"));
                    res.AlarmInfo = GetIndexPoisitionIsNotInRangeInfo() + "[" + overflowText.ToString() + "]\n";
                    return res;
                }
                // Larger Z values sit lower in this code; the low-axis test below treats a
                // position above SafeZ as below the safe height. SafeZ must therefore not exceed
                // the smallest dispense height; for example, SafeZ 30 with heights [40, 25] is
                // rejected.
                if (param.SafeZ > param.DispenseHeights.Min())
                {
                    res.AlarmInfo = this.GetDispenseZAxisHeightErrorInfo();
                    return res;
                }
                if (param.TipSpacings.Any(x => x < 0))
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": tipSpacing";
                    return res;
                }
                // Tips, Volumes and DispenseHeights must all have the same length. Once they
                // match, TipCount is reset from Tips.Length, so every later loop uses the real tip
                // count.
                if (param.Tips.Length != param.Volumes.Length || param.Tips.Length != param.DispenseHeights.Length) //检查参数结果是否匹配
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": length";
                    return res;
                }
                param.TipCount = param.Tips.Length;
                // With detection on, the start Z must be strictly smaller (higher) than the limit
                // Z, because detection searches from the start toward the limit.
                if (param.EnableLiquidDetect && param.LiquidDetectStartZ >= param.LiquidDetectLimitZ)
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": sopaHeight";
                    return res;
                }
                // A liquid-following mix cannot be combined with a non-zero follow X or Y offset,
                // and a liquid-following mix needs detection enabled. The alarm suffixes are fixed
                // tags chosen by the code.
                if (param.EnableLiquidDetect && param.EnableMix && param.MixFollowLiquid && (param.FollowXOffset != 0 || param.FollowYOffset != 0))
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": vacuumCompareHeight";
                    return res;
                }
                if (!param.EnableLiquidDetect && param.MixFollowLiquid)
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": enableHomeMove";
                    return res;
                }
                // Every dispense speed must be positive. TouchTipSpeed is only checked when touch
                // tip is enabled.
                if (param.DispenseFlowRate <= 0 || param.DispenseStopSpeed <= 0 || param.DispenseBreakOffSpeed <= 0)
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": velocity";
                    return res;
                }
                if (param.ZMoveSpeed <= 0 || param.ZRetractSpeed <= 0 || (param.EnableTouchTip && param.TouchTipSpeed <= 0))
                {
                    res.AlarmInfo = this.GetCheckParamInfo() + ": acce";
                    return res;
                }
                // Threshold arrays are only checked when the dispense check and the matching
                // detection are both on. A null array passes; a non-null array must have exactly
                // one entry per tip.
                if (param.EnableDispenseCheck && (param.EnableClotDetect || param.EnableEmptyDetect))
                {
                    if (param.EnableClotDetect && param.ClotThresholds != null && param.ClotThresholds.Length != param.TipCount)
                    {
                        res.AlarmInfo = this.GetCheckParamInfo() + ": sopaFreeAllowHeightZero";
                        return res;
                    }
                    if (param.EnableEmptyDetect && param.EmptyThresholds != null && param.EmptyThresholds.Length != param.TipCount)
                    {
                        res.AlarmInfo = this.GetCheckParamInfo() + ": sopaFeeOutHeight";
                        return res;
                    }
                }
                // SafeReferenceZ is first set from Y and the tip span, then set again to the first
                // tip's safe-point z; the second value is the one kept. AverageTipZ averages the
                // safe-point heights, so z values 10, 12 and 14 give 12. TipZs keeps the full
                // per-tip list.
                param.SafeReferenceZ = param.Y - 63f + GetTipsSpan(param.Tips, param.TipSpacings);
                Point3D dispensePoint = new Point3D(param.X, param.Y, param.DispenseHeights[0], 0f);
                Point3D[] tipSafePoints = param.Tips.Select(tipNo => GetTipSafePoint(param, tipNo)).ToArray();
                param.AverageTipZ = tipSafePoints.Select(item => item.z).Average();
                param.SafeReferenceZ = tipSafePoints[0].z;
                param.TipZs = tipSafePoints.Select(item => item.z).ToArray();
                Log4NetHelper.GetInstance().Debug("各机构安全高度：" + JsonConvert.SerializeObject(param));
                // The container top, bottom and maximum-depth planes are turned into per-tip
                // coordinates through TipCoord with the current spacings, and only z is kept. Mix
                // modes 1 and 2 later use topZs and bottomZs, and the detected liquid height is
                // measured from maxDepthZs.
                Point3D topPoint = new Point3D(param.X, param.Y, param.ContainerTopZ, 0f);
                Point3D[] topTips = param.Tips.Select(tipNo => (Point3D)this._tipsComp.TipCoord(tipNo, topPoint, param.TipSpacings, false)).ToArray();
                float[] topZs = topTips.Select(item => item.z).ToArray();
                Point3D bottomPoint = new Point3D(param.X, param.Y, param.ContainerBottomZ, 0f);
                Point3D[] bottomTips = param.Tips.Select(tipNo => (Point3D)this._tipsComp.TipCoord(tipNo, bottomPoint, param.TipSpacings, false)).ToArray();
                float[] bottomZs = bottomTips.Select(item => item.z).ToArray();
                Point3D maxDepthPoint = new Point3D(param.X, param.Y, param.MaxDepthZ, 0f);
                Point3D[] maxDepthTips = param.Tips.Select(tipNo => (Point3D)this._tipsComp.TipCoord(tipNo, maxDepthPoint, param.TipSpacings, false)).ToArray();
                float[] maxDepthZs = maxDepthTips.Select(item => item.z).ToArray();
                // Without liquid detection, mode-0 mix heights are taken from the dispense heights.
                float[] liquidZs = param.DispenseHeights;
                // Here liquidZs is the DispenseHeights array itself, not a copy. It only becomes a
                // separate array when liquid detection reads the tip Z positions back.
                List<AxisPos> xyzPosList = new List<AxisPos>();
                // xyzPosList collects X targets for CheckAxisPosIsInRange, and tipPosList collects
                // tip-axis targets for CheckTipPosIsInRange. Both are checked before any axis
                // moves.
                List<AxisPos> tipPosList = new List<AxisPos>();
                // lastTipIndex counts every tip on the tip component, not just the selected ones,
                // so the last Y axis of the head is always included.
                int lastTipIndex = this._tipsComp.TipsAll.Count() - 1;
                xyzPosList.Add(new AxisPos(arm.XAxisName, param.X));
                tipPosList.Add(new AxisPos(arm.TipYAxisNames[0], tipSafePoints[0].y));
                tipPosList.Add(new AxisPos(arm.TipYAxisNames[lastTipIndex], tipSafePoints[0].x));
                // Only the first tip after reversal is checked against its MaxVolume here.
                // Example: Volume 180 plus gaps 5 and 10 gives 195, which fails when MaxVolume is
                // 190. The mix volume is checked against the same tip.
                if (!param.DispenseAll)
                {
                    float firstTipVolume = param.Volumes[0];
                    if (param.AddLeadingAirGap) firstTipVolume += param.LeadingAirGap;
                    if (param.AddTrailingAirGap) firstTipVolume += param.TrailingAirGap;
                    HXTip firstTip = (HXTip)this._tipsComp.GetTip(arm.TipNames[param.Tips[0] - 1]);
                    if (firstTipVolume > firstTip.MaxVolume)
                    {
                        res.AlarmInfo = string.Format("{0}: volume {1} exceeds the tip capacity. ", firstTip.Name, firstTipVolume) + this.GetDispenseVolumeOutOfRangeInfo();
                        return res;
                    }
                    if (param.MixVolume > firstTip.MaxVolume)
                    {
                        res.AlarmInfo = string.Format("{0}: mix volume {1} exceeds the tip capacity. ", firstTip.Name, param.MixVolume) + this.GetDispenseVolumeOutOfRangeInfo();
                        return res;
                    }
                }
                // The touch-tip target is added to the range lists in advance, so an out-of-range
                // touch fails before any motion starts. Mode 0 offsets X and Y by a percentage of
                // the radius: X 100, diameter 8 and TouchXPercent 50 give 100 + 4 × 0.5 = 102.
                // Modes 1 and 2 shift X by ±TouchTipDistance, and modes 3 and 4 shift Y.
                if (param.EnableTouchTip)
                {
                    float moveZs = 0;
                    Point3D tip2SafePos = null;
                    switch (param.TouchTipMode)
                    {
                        case 0:
                            moveZs = param.X + param.ContainerDiameter / 2f * param.TouchXPercent * 0.01f;
                            xyzPosList.Add(new AxisPos(arm.XAxisName, moveZs));
                            moveZs = param.Y + param.ContainerDiameter / 2f * param.TouchYPercent * 0.01f;
                            dispensePoint = new Point3D(param.X, moveZs, param.DispenseHeights[0], 0f);
                            // For Y targets, the shifted point is converted through TipCoord for
                            // the first tip, and the result's y and x feed the first and last Y
                            // axes.
                            tip2SafePos = (Point3D)this._tipsComp.TipCoord(param.Tips[0], dispensePoint, param.TipSpacings, false);
                            tipPosList.Add(new AxisPos(arm.TipYAxisNames[0], tip2SafePos.y));
                            tipPosList.Add(new AxisPos(arm.TipYAxisNames[lastTipIndex], tip2SafePos.x));
                            break;
                        case 1:
                            moveZs = param.X + param.TouchTipDistance;
                            xyzPosList.Add(new AxisPos(arm.XAxisName, moveZs));
                            break;
                        case 2:
                            moveZs = param.X - param.TouchTipDistance;
                            xyzPosList.Add(new AxisPos(arm.XAxisName, moveZs));
                            break;
                        case 3:
                            moveZs = param.Y + param.TouchTipDistance;
                            dispensePoint = new Point3D(param.X, moveZs, param.DispenseHeights[0], 0f);
                            tip2SafePos = (Point3D)this._tipsComp.TipCoord(param.Tips[0], dispensePoint, param.TipSpacings, false);
                            tipPosList.Add(new AxisPos(arm.TipYAxisNames[0], tip2SafePos.y));
                            tipPosList.Add(new AxisPos(arm.TipYAxisNames[lastTipIndex], tip2SafePos.x));
                            break;
                        case 4:
                            moveZs = param.Y - param.TouchTipDistance;
                            dispensePoint = new Point3D(param.X, moveZs, param.DispenseHeights[0], 0f);
                            tip2SafePos = (Point3D)this._tipsComp.TipCoord(param.Tips[0], dispensePoint, param.TipSpacings, false);
                            tipPosList.Add(new AxisPos(arm.TipYAxisNames[0], tip2SafePos.y));
                            tipPosList.Add(new AxisPos(arm.TipYAxisNames[lastTipIndex], tip2SafePos.x));
                            break;
                    }
                }
                // When CheckAxisPosIsInRange reports false, the res it hands back through out is
                // returned unchanged.
                if (!CheckAxisPosIsInRange(xyzPosList, res, out res))
                {
                    return res;
                }
                // All Z targets are checked on the first selected tip's Z axis: SafeZ, the first
                // dispense height, mix heights for modes 1 and 2, and the detection limit.
                // Example: ContainerBottomZ 80 with a mode-2 offset of 2 adds 78. Mode-0 mix
                // heights depend on the detected surface and are checked after detection.
                string firstTipZAxis = arm.TipZAxisNames[param.Tips[0] - 1];
                tipPosList.Add(new AxisPos(firstTipZAxis, param.SafeZ));
                tipPosList.Add(new AxisPos(firstTipZAxis, param.DispenseHeights[0]));
                if (param.EnableMix && param.MixCount > 0)
                {
                    for (int i = 0; i < param.MixStepCount; i++)
                    {
                        if (param.MixAspiratePositionModes[i] == 1) tipPosList.Add(new AxisPos(firstTipZAxis, param.ContainerTopZ + param.MixAspirateOffsets[i]));
                        else if (param.MixAspiratePositionModes[i] == 2) tipPosList.Add(new AxisPos(firstTipZAxis, param.ContainerBottomZ - param.MixAspirateOffsets[i]));
                        if (param.MixDispensePositionModes[i] == 1) tipPosList.Add(new AxisPos(firstTipZAxis, param.ContainerTopZ + param.MixDispenseOffsets[i]));
                        else if (param.MixDispensePositionModes[i] == 2) tipPosList.Add(new AxisPos(firstTipZAxis, param.ContainerBottomZ - param.MixDispenseOffsets[i]));
                    }
                }
                if (param.EnableLiquidDetect)
                {
                    tipPosList.Add(new AxisPos(firstTipZAxis, param.LiquidDetectLimitZ));
                }
                if (!CheckTipPosIsInRange(tipPosList, res, out res))
                {
                    return res;
                }
                // names is a lazy sequence of tip names in reversed tip order. It is evaluated
                // again at each use and is the tip list passed to nearly every later tip call.
                IEnumerable<string> names = param.Tips.Select(tipNo => arm.TipNames[tipNo - 1]);
                // The mount check must succeed and report the tips installed. Otherwise the
                // channels in wrongTips are listed in the alarm.
                result = this._tipsComp.CheckTipMound(names, true, ref isInstalled, ref wrongTips);
                if (!result || !isInstalled) //失能不安装
                {
                    res.AlarmInfo = this.GetShouldNotInstallTipInfo() + ": " + string.Join("/", ChannelTranslation.ChannelTransStringForm(wrongTips));
                    return res;
                }
                // Monitoring starts only after every check has passed. MonitorDispense is given
                // param but not the token; the token only reaches StartNew.
                taskdisp = Task.Factory.StartNew(() => MonitorDispense(param), cancellation.Token);
                // tipZAxisNames is used only for its count, which sizes the repeated mix and
                // follow arrays.
                IEnumerable<string> tipZAxisNames = param.Tips.Select(tipNo => (HXAxis)this._tipsComp.GetComponent(arm.TipZAxisNames[tipNo - 1])).Select(axis => axis.HxAxisName);
                //移动至注液头到安全位置Z轴
                List<HXAxis> currentZAxes = arm.TipZAxisNames.Select(name => (HXAxis)this._tipsComp.GetComponent(name)).ToList();
                // Every Z axis on the arm, not only the selected tips, is checked. Axes lower than
                // SafeZ (greater value) are raised to SafeZ at speed 100 before any horizontal
                // move. Each axis is mapped back to its tip name through its index in
                // TipZAxisNames.
                List<HXAxis> lowZAxes = currentZAxes.FindAll(axis => GetAxisPosition(axis) > param.SafeZ);
                IEnumerable<string> lowTipNames = lowZAxes.Select(axis => arm.TipNames[Array.IndexOf(arm.TipZAxisNames, axis.HxAxisName)]);
                if (lowZAxes.Count > 0)
                {
                    // Each move is preceded by SetCurrentMove... naming the parts about to move,
                    // and is followed by CheckAndResponseInterruptSignal; when that returns false,
                    // its res is returned at once.
                    SetCurrentMoveTipNames(lowTipNames, true);
                    result = this._tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowZAxes.Count()).ToArray(), 100);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetTipMoveToSafePosInfo();
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                }
                // The gripper Z position is read here, before any gripper move, and is reused
                // below in the safe-height comparisons.
                HXAxis gripperZ = this._grippersComp.Axes.First(axis => axis.HxAxisName == arm.GripperZAxisName);
                float gripperZPos = GetAxisPosition(gripperZ);
                float liftPos = GetAxisPosition(this._axesComp.Axes.First(axis => axis.HxAxisName == arm.LiftAxisName));
                // The lift axis is driven to 0 only when it is above 0 by more than 0.01. For
                // example, 0.005 is left alone and 2.0 is moved.
                if (liftPos > 0f && Math.Abs(liftPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { arm.LiftAxisName }, true);
                    result = this._axesComp.SyncMoveAbs(arm.LiftAxisName, 0f, 100, true, 60);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetAxisMoveToSafePosInfo();
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                }
                //检查夹爪是否抓住板
                var gripper = this._grippersComp.GetComponent(arm.GripperName);
                var grippperZAxis = this._grippersComp.Axes.First(axis => axis.HxAxisName == arm.GripperZAxisName);
                // For gripper type 3 the maxPos comparison is inverted: the gripper Z counts as
                // past maxPos when it is below it. For other types it counts when it is above it.
                bool gripObjInPosAndSafeHeight = gripper.hxGripperGetType() == 3 ? GetAxisPosition(grippperZAxis) < gripper.maxPos : GetAxisPosition(grippperZAxis) > gripper.maxPos;
                var x_axis = (HXAxis)this._axesComp.GetComponent(arm.XAxisName);
                var y_axis = (HXAxis)this._axesComp.GetComponent(arm.YAxisName);
                // Three checks compare positions with the gripper's stored limits, each needing
                // more than 0.01 beyond the limit. The first uses the target X against PosInHand,
                // the second the current X against PosInHand, and the third the current Y against
                // currentOffset.
                bool isHaveMathLimit = param.X - gripper.PosInHand > 0.01f;
                bool isXHaveMathLimit = GetAxisPosition(x_axis) - gripper.PosInHand > 0.01f;
                bool isYHaveMathLimit = GetAxisPosition(y_axis) - gripper.currentOffset > 0.01f;
                // If any gripper condition holds, the gripper is cleared in three stages: jaw,
                // then XY, then Z.
                if (gripObjInPosAndSafeHeight | isHaveMathLimit | isXHaveMathLimit | isYHaveMathLimit)
                {
                    // When nothing is recorded as gripped but an object is still detected in hand,
                    // the jaw is driven to 0 if it is more than 0.1 away.
                    if (!this.isGriped)
                    {
                        result = this._grippersComp.CheckObjectInHand(arm.GripperName, false, ref isInstalled, true);
                        if (result & isInstalled)
                        {
                            var gripperJaw = this._grippersComp.Axes.First(axis => axis.HxAxisName == arm.GripperJawAxisName);
                            if (Math.Abs(GetAxisPosition(gripperJaw)) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { arm.GripperJawAxisName }, true);
                                result = this._grippersComp.MoveJaw(arm.GripperName, 0f, 100, 30f, 10);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetGripperObjmoveErrorInfo();
                                    return res;
                                }
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            }
                        }
                    }
                    //平行置备夹爪到安全高度
                    if ((isXHaveMathLimit | isYHaveMathLimit) & isHaveMathLimit && Math.Abs(gripperZPos - gripper.SafeHeight) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { arm.XAxisName, arm.YAxisName }, true);
                        result = this._axesComp.SyncMoveAbsXY(arm.XAxisName, arm.YAxisName, isXHaveMathLimit ? gripper.PosInHand : GetAxisPosition(x_axis), isYHaveMathLimit ? gripper.currentOffset : GetAxisPosition(y_axis), 100, true);
                        if (!result)
                        {
                            res.AlarmInfo = this.GetParallelObjJudgeInMaxLengthInfo();
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    }
                    //垂直移动到安全机构位置
                    if (gripObjInPosAndSafeHeight | isHaveMathLimit)
                    {
                        if (Math.Abs(gripperZPos - gripper.SafeHeight) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { arm.GripperZAxisName }, true);
                            result = this._grippersComp.MoveZ(arm.GripperName, gripper.SafeHeight, 100, 0f, 60);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetObjMove2SafeHeightErrorInfo();
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                        }
                    }
                }
                float[] tipSpacings = param.TipSpacings;
                //XY到点胶起始点
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                    result = this._axesComp.AsyncMoveAbs(arm.XAxisName, param.X, 100);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetXMoveToDstFailInfo();
                        return res;
                    }
                    // The Y head is skipped when the first selected tip's Y axis is within 0.1 of
                    // the safe-point y and every requested spacing is within 0.1 of the current
                    // SeparationDistance. Example: 9.0 requested against 9.05 present causes no
                    // move; against 9.2 it does.
                    var tips_distance = this._tipsComp.tips.SeparationDistance;
                    var offset_dis = GetAxisPosition(this._tipsComp.GetAxis(arm.TipYAxisNames[param.Tips[0] - 1]));
                    var targetMoveDis = false;
                    for (int i = 0; i < tipSpacings.Length; i++)
                    {
                        if (Math.Abs(tipSpacings[i] - tips_distance[i]) > 0.1)
                        {
                            targetMoveDis = true;
                            break;
                        }
                    }
                    if (Math.Abs(offset_dis - tipSafePoints[0].y) > 0.1 | targetMoveDis)
                    {
                        SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                        // MoveY takes the first tip's safe-point x as the head's Y target together
                        // with the spacings.
                        result = this._tipsComp.MoveY(tipSafePoints[0].x, tipSpacings, 100);
                        if (!result)
                        {
                            res.AlarmInfo = this.GetYBCXmoveFailInfo();
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    }
                    // Fails if IsMoveStop returns false or if it sets isTimeOut. The
                    // non-short-circuit | tests both.
                    if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                    {
                        res.AlarmInfo = this.GetXmoveTimeoutInfo();
                        res.Result = ResultType.Fail;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                }
                else
                {
                    var tips_distance = this._tipsComp.tips.SeparationDistance;
                    var offset_dis = GetAxisPosition(this._tipsComp.GetAxis(arm.TipYAxisNames[param.Tips[0] - 1]));
                    var targetMoveDis = false;
                    for (int i = 0; i < tipSpacings.Length; i++)
                    {
                        if (Math.Abs(tipSpacings[i] - tips_distance[i]) > 0.1)
                        {
                            targetMoveDis = true;
                            break;
                        }
                    }
                    if (Math.Abs(offset_dis - tipSafePoints[0].y) > 0.1 | targetMoveDis)
                    {
                        SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                        result = this._tipsComp.MoveY(tipSafePoints[0].x, tipSpacings, 100);
                        if (!result)
                        {
                            res.AlarmInfo = this.GetYBCXmoveFailInfo();
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    }
                    SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                    result = this._axesComp.SyncMoveAbs(arm.XAxisName, param.X, 100, true, 60);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetXMoveToDstFailInfo();
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                }
                // dispenseHeights shares its array with param.DispenseHeights. sopaEn records
                // whether detection counts as successful. The ok and fail lists split tips by
                // detection outcome. okTipZs and failTipZs are only filled when detection fails
                // and the fail mode lets the run continue; the liquid-following mix uses them.
                float[] dispenseHeights = param.DispenseHeights;
                bool sopaEn = false;
                List<string> okTipNames = new List<string>();
                List<int> okTipNos = new List<int>();
                List<string> failTipNames = new List<string>();
                List<int> failTipNos = new List<int>();
                float[] okTipZs = new float[0];
                float[] failTipZs = new float[0];
                float[] unusedZs1 = new float[0];
                float[] unusedZs2 = new float[0];
                //液面探测
                if (param.EnableLiquidDetect)
                {
                    // All selected tips go to the detection start height at ZMoveSpeed before the
                    // search begins.
                    SetCurrentMoveTipNames(names, true);
                    result = this._tipsComp.MoveAbsZ(names, Enumerable.Repeat(param.LiquidDetectStartZ, names.Count()).ToArray(), (int)param.ZMoveSpeed);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetZMoveToStopPointFailInfo();
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    // If any volume reaches 200, largeVolume selects 500 instead of 200 and is
                    // passed on as a flag. A further flag is true when the largest required volume
                    // is under 500. Example: volumes [150, 250] set largeVolume and pass 500.
                    bool largeVolume = param.Volumes.Any(v => v >= 200f);
                    sopaEn = result = this._tipsComp.SOPALiqDet(ref channelErrors, names, param.ZMoveSpeed, param.LiquidDetectSensitivity, Enumerable.Repeat(param.LiquidDetectStartZ, names.Count()).ToArray(), Enumerable.Repeat(param.LiquidDetectLimitZ, names.Count()).ToArray(), checkVolumes.Max() < 500f, largeVolume ? 500 : 200, param.LiquidDetectMode, largeVolume, null);
                    // On failure, every channel with a non-zero error is recorded by tip number
                    // and name in names order. The alarm code comes from channelErrors[0], and
                    // sorted channel names become Details; one AlarmSummarize is added per failed
                    // attempt.
                    if (!result)
                    {
                        for (int i = 0; i < channelErrors.Length; i++)
                        {
                            if (channelErrors[i] != 0)
                            {
                                failTipNos.Add(param.Tips[i]);
                                failTipNames.Add(names.ElementAt(i));
                            }
                        }
                        res.AlarmInfo = this.GetSOPALiquidDetErrorInfo();
                        res.AlarmCode = channelErrors[0];
                        res.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(failTipNos.Select(item => item.ToString())));
                        res.Details = res.Details.OrderBy(item => item).ToList();
                        res.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = res.AlarmCode, AlarmInfo = res.AlarmInfo, Details = new List<string>(res.Details) });
                        Log4NetHelper.GetInstance().Debug("Liquid detect failed, channels: " + string.Join<int>("/", ChannelTranslation.ChannelTransForm(failTipNos)) + ", moving to the detect limit");
                        //发生异常后,每次异常的通道只执行一次,直到正常
                        if (param.LiquidDetectRetryTimes < 1)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            result = this._tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.LiquidDetectLimitZ, failTipNames.Count()).ToArray(), (int)param.ZMoveSpeed);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetZMoveToStopPointFailInfo();
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                        }
                        // Each retry moves only the still-failing tips back to the start height
                        // and runs detection again on them alone. Success clears the fail lists,
                        // alarm text, code and details, drops the SopaCapacity entry and leaves
                        // sopaEn true.
                        for (int i = 0; i < param.LiquidDetectRetryTimes; i++)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            result = this._tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.LiquidDetectStartZ, failTipNames.Count()).ToArray(), (int)param.ZMoveSpeed);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetZMoveToStopPointFailInfo();
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            sopaEn = result = this._tipsComp.SOPALiqDet(ref channelErrors, failTipNames, param.ZMoveSpeed, param.LiquidDetectSensitivity, Enumerable.Repeat(param.LiquidDetectStartZ, failTipNames.Count()).ToArray(), Enumerable.Repeat(param.LiquidDetectLimitZ, failTipNames.Count()).ToArray(), checkVolumes.Max() < 500f, largeVolume ? 500 : 200, param.LiquidDetectMode, largeVolume, null);
                            if (result)
                            {
                                failTipNos.Clear();
                                failTipNames.Clear();
                                res.AlarmInfo = string.Empty;
                                res.AlarmCode = AlarmCodeType.Normal;
                                res.Details.Clear();
                                AlarmSummarize detectAlarm = res.AlarmCollection.FirstOrDefault(item => item.AlarmCode == AlarmCodeType.SopaCapacity);
                                if (detectAlarm != null) res.AlarmCollection.Remove(detectAlarm);
                                break;
                            }
                            // On a failed retry the fail lists shrink to the channels that still
                            // report errors, indexed in the order of the names just passed.
                            // Example: retrying tips [4,2] with errors [0,5] leaves only tip 2.
                            List<int> retryTipNos = new List<int>();
                            List<string> retryTipNames = new List<string>();
                            for (int j = 0; j < channelErrors.Length; j++)
                            {
                                if (channelErrors[j] != 0)
                                {
                                    retryTipNos.Add(failTipNos.ElementAt(j));
                                    retryTipNames.Add(failTipNames.ElementAt(j));
                                }
                            }
                            failTipNos = retryTipNos;
                            failTipNames = retryTipNames;
                            res.AlarmInfo = this.GetSOPALiquidDetErrorInfo();
                            res.AlarmCode = channelErrors[0];
                            res.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(failTipNos.Select(item => item.ToString())));
                            res.Details = res.Details.OrderBy(item => item).ToList();
                            res.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = res.AlarmCode, AlarmInfo = res.AlarmInfo, Details = new List<string>(res.Details) });
                            Log4NetHelper.GetInstance().Debug(string.Format("Liquid detect retry, channels not normal: {0}, reset times: {1}", string.Join<int>("/", ChannelTranslation.ChannelTransForm(failTipNos)), i + 1));
                            // Between retries only the interrupt check runs. After the last failed
                            // retry the remaining tips are driven to the limit height.
                            if (i < param.LiquidDetectRetryTimes - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            }
                            else
                            {
                                SetCurrentMoveTipNames(failTipNames, true);
                                result = this._tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.LiquidDetectLimitZ, failTipNames.Count()).ToArray(), (int)param.ZMoveSpeed);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetZMoveToStopPointFailInfo();
                                    return res;
                                }
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            }
                        }
                        // The ok lists are rebuilt only inside this failure branch. If the first
                        // detection succeeds they stay empty until a height conflict rebuilds them
                        // below.
                        okTipNos = param.Tips.Except(failTipNos).ToList();
                        okTipNames = names.Except(failTipNames).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    // The detected surface is each selected tip's Z position after detection;
                    // failing tips read back wherever they were last driven.
                    liquidZs = names.Select(name => GetAxisPosition(this._tipsComp.GetAxis(name))).ToArray();
                    // Liquid depth is max depth minus surface Z, and volume is depth times
                    // VolumePerMillimeter. Example: max depth 90 and surface 75 give 15 mm, which
                    // at 2 per mm is 30. The log reverses the arrays back to the caller's tip
                    // order.
                    float[] liquidHeights = new float[param.Tips.Length];
                    float[] liquidVolumes = new float[param.Tips.Length];
                    for (int i = 0; i < param.Tips.Length; i++)
                    {
                        liquidHeights[i] = maxDepthZs[i] - liquidZs[i];
                        liquidVolumes[i] = liquidHeights[i] * param.VolumePerMillimeter;
                    }
                    Log4NetHelper.GetInstance().Debug(string.Concat(new string[] { "Liquid detect Z: ", string.Join<float>("/", liquidZs.Reverse()), "; liquid height: ", string.Join<float>("/", liquidHeights.Reverse()), "; liquid volume: ", string.Join<float>("/", liquidVolumes.Reverse()) }));
                    // For each mix step that places aspirate or dispense relative to the surface
                    // (mode 0), the offset is added to the detected Z. If both use mode 0 the
                    // larger offset is taken. A tip whose result passes the scalar MaxDepthZ is
                    // recorded once as a conflict unless it already failed. Example: surface 88
                    // plus offset 3 is 91, above a MaxDepthZ of 90.
                    List<int> conflictTipNos = new List<int>();
                    if (param.EnableMix && param.MixVolume > 0f && param.MixCount > 0)
                    {
                        for (int i = 0; i < param.MixStepCount; i++)
                        {
                            if (param.MixAspiratePositionModes[i] == 0 || param.MixDispensePositionModes[i] == 0)
                            {
                                float mixOffset = 0f;
                                if (param.MixAspiratePositionModes[i] == 0 && param.MixDispensePositionModes[i] == 0) mixOffset = Math.Max(param.MixAspirateOffsets[i], param.MixDispenseOffsets[i]);
                                else if (param.MixAspiratePositionModes[i] == 0) mixOffset = param.MixAspirateOffsets[i];
                                else mixOffset = param.MixDispenseOffsets[i];
                                for (int j = 0; j < param.Tips.Length; j++)
                                {
                                    if (param.MaxDepthZ < liquidZs[j] + mixOffset && !failTipNos.Contains(param.Tips[j]) && !conflictTipNos.Contains(param.Tips[j]))
                                        conflictTipNos.Add(param.Tips[j]);
                                }
                            }
                        }
                    }
                    // Conflicting tips join the failed ones and sopaEn is cleared. The fail lists
                    // are rebuilt in Tips order, which keeps failTipNames and the later failTipZs
                    // paired. A SafeHeightConflict alarm is recorded.
                    if (conflictTipNos.Count > 0)
                    {
                        sopaEn = false;
                        failTipNos.AddRange(conflictTipNos);
                        failTipNos = param.Tips.Where(tipNo => failTipNos.Contains(tipNo)).ToList();
                        failTipNames = failTipNos.Select(tipNo => arm.TipNames[tipNo - 1]).ToList();
                        okTipNos = param.Tips.Except(failTipNos).ToList();
                        okTipNames = names.Except(failTipNames).ToList();
                        res.AlarmInfo = this.GetTipsPosIsLimitErrorInfo() + ": " + string.Join<int>("/", ChannelTranslation.ChannelTransForm(conflictTipNos));
                        res.AlarmCode = AlarmCodeType.SafeHeightConflict;
                        res.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(conflictTipNos.Select(item => item.ToString())));
                        res.Details = res.Details.OrderBy(item => item).ToList();
                        res.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = res.AlarmCode, AlarmInfo = res.AlarmInfo, Details = new List<string>(res.Details) });
                    }
                    // LiquidFailMode selects how detection failures and conflicts are handled.
                    // Modes 0 and 3 raise every tip to SafeZ and return without checking that
                    // move. Modes 1 and 2 clear the code and details, drop the SafeHeightConflict
                    // entry and give failed tips a substitute surface. Mode 4 aborts only when no
                    // tip succeeded. Mode 5 only substitutes heights. Any other value returns an
                    // error.
                    if (!sopaEn)
                    {
                        switch (param.LiquidFailMode)
                        {
                            case 0:
                                SetCurrentMoveTipNames(names, true);
                                result = this._tipsComp.MoveAbsZ(names, Enumerable.Repeat(param.SafeZ, names.Count()).ToArray(), 100);
                                res.AlarmInfo = this.GetSOPALiquidDetErrorInfo();
                                return res;
                            case 1:
                                res.AlarmCode = AlarmCodeType.Normal;
                                res.Details.Clear();
                                AlarmSummarize conflictAlarm = res.AlarmCollection.FirstOrDefault(item => item.AlarmCode == AlarmCodeType.SafeHeightConflict);
                                if (conflictAlarm != null) res.AlarmCollection.Remove(conflictAlarm);
                                for (int i = 0; i < param.Tips.Length; i++)
                                {
                                    // In mode 1 a failed tip's surface becomes one unit above its
                                    // max depth; in mode 2 it becomes its container top.
                                    if (failTipNos.Contains(param.Tips[i])) liquidZs[i] = maxDepthZs[i] - 1f;
                                }
                                break;
                            case 2:
                                res.AlarmCode = AlarmCodeType.Normal;
                                res.Details.Clear();
                                AlarmSummarize heightAlarm = res.AlarmCollection.FirstOrDefault(item => item.AlarmCode == AlarmCodeType.SafeHeightConflict);
                                if (heightAlarm != null) res.AlarmCollection.Remove(heightAlarm);
                                for (int i = 0; i < param.Tips.Length; i++)
                                {
                                    if (failTipNos.Contains(param.Tips[i])) liquidZs[i] = topZs[i];
                                }
                                break;
                            case 3:
                                SetCurrentMoveTipNames(names, true);
                                result = this._tipsComp.MoveAbsZ(names, Enumerable.Repeat(param.SafeZ, names.Count()).ToArray(), (int)param.ZRetractSpeed);
                                res.AlarmInfo = this.GetSopaHeightConflictDetectInfo();
                                return res;
                            case 4:
                                if (okTipNos.Count == 0)
                                {
                                    SetCurrentMoveTipNames(names, true);
                                    result = this._tipsComp.MoveAbsZ(names, Enumerable.Repeat(param.SafeZ, names.Count()).ToArray(), (int)param.ZRetractSpeed);
                                    res.AlarmInfo = this.GetSOPALiquidDetErrorInfo();
                                    return res;
                                }
                                // Mode 4 clears the code and details but keeps AlarmCollection, so
                                // a SopaCapacity entry left there makes the closing check report
                                // Fail even though dispensing continues.
                                res.AlarmCode = AlarmCodeType.Normal;
                                res.Details.Clear();
                                for (int i = 0; i < param.Tips.Length; i++)
                                {
                                    if (failTipNos.Contains(param.Tips[i])) liquidZs[i] = param.LiquidDetectLimitZ;
                                }
                                break;
                            // Mode 5 leaves the alarm code, details and collection as they are; a
                            // remaining SafeHeightConflict entry makes the run end as Fail.
                            case 5:
                                for (int i = 0; i < param.Tips.Length; i++)
                                {
                                    if (failTipNos.Contains(param.Tips[i])) liquidZs[i] = param.LiquidDetectLimitZ;
                                }
                                break;
                            default:
                                res.AlarmInfo = this.GetSopaHeightConflictDetectInfo();
                                return res;
                        }
                        List<float> okZList = new List<float>();
                        List<float> failZList = new List<float>();
                        List<float> unusedList1 = new List<float>();
                        List<float> unusedList2 = new List<float>();
                        // Splits the surface heights into ok and failed arrays in Tips order, so
                        // failTipZs lines up entry for entry with failTipNames.
                        for (int i = 0; i < param.Tips.Length; i++)
                        {
                            if (failTipNos.Contains(param.Tips[i]))
                            {
                                failZList.Add(liquidZs[i]);
                            }
                            else
                            {
                                okZList.Add(liquidZs[i]);
                            }
                        }
                        okTipZs = okZList.ToArray();
                        failTipZs = failZList.ToArray();
                        unusedZs1 = unusedList1.ToArray();
                        unusedZs2 = unusedList2.ToArray();
                    }
                    // With detection, TipZs now holds the detected or substituted surfaces instead
                    // of the safe-point heights.
                    param.TipZs = liquidZs;
                }
                //2.x 点胶头到点胶位置
                SetCurrentMoveTipNames(names, true);
                // The tips go to their per-tip dispense heights, not to the detected surface.
                result = this._tipsComp.MoveAbsZ(names, dispenseHeights, (int)param.ZMoveSpeed);
                if (!result)
                {
                    res.AlarmInfo = this.GetZMoveToDispensePosFailInfo();
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                // Mode-0 mix heights for a non-following mix are range-checked only now, as
                // surface plus offset on each tip's own Z axis, because they depend on liquidZs.
                // Example: surface 70 plus offset 5 checks 75. xyzPosList is cleared and reused
                // for this check.
                if (param.EnableMix && param.MixVolume > 0f && param.MixCount > 0)
                {
                    xyzPosList.Clear();
                    for (int i = 0; i < param.MixStepCount; i++)
                    {
                        if (!param.MixFollowLiquid && (param.MixAspiratePositionModes[i] == 0 || param.MixDispensePositionModes[i] == 0))
                        {
                            float mixOffset = 0f;
                            if (param.MixAspiratePositionModes[i] == 0 && param.MixDispensePositionModes[i] == 0) mixOffset = Math.Max(param.MixAspirateOffsets[i], param.MixDispenseOffsets[i]);
                            else if (param.MixAspiratePositionModes[i] == 0) mixOffset = param.MixAspirateOffsets[i];
                            else mixOffset = param.MixDispenseOffsets[i];
                            for (int j = 0; j < param.Tips.Length; j++)
                                xyzPosList.Add(new AxisPos(arm.TipZAxisNames[param.Tips[j] - 1], liquidZs[j] + mixOffset));
                        }
                    }
                    if (!CheckTipPosIsInRange(xyzPosList, res, out res))
                    {
                        return res;
                    }
                }
                //2.3 判断是否开启压力检测
                if (param.EnableDispenseCheck)
                {
                    // The dispense check is configured before dispensing, passing the clot flag
                    // and both threshold arrays as reversed above.
                    result = this._tipsComp.SetDispenseCheckParam(names, param.EnableDispenseCheck, param.EnableClotDetect, param.ClotThresholds, param.EmptyThresholds);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetStopDispenseOscErrorInfo();
                        return res;
                    }
                }
                //#2.4 设置点胶速度
                SetCurrentMoveAxisNames(null, true);
                // The dispense flow, stop and break-off speeds must be set before Dispense runs.
                // The aspirate-side slots are passed as 0.
                result = this._tipsComp.SetVelocity(names, 0f, 0f, 0f, param.DispenseFlowRate, param.DispenseStopSpeed, param.DispenseBreakOffSpeed);
                if (!result)
                {
                    res.AlarmInfo = this.GetTipDispenseVelocityFailInfo();
                    return res;
                }
                // Thread.Sleep takes milliseconds here, as it does for every delay in this method.
                Thread.Sleep(param.DelayBeforeDispense);
                // Without multi-point the loop runs once at the current position. With it, each
                // point moves X asynchronously and the Y head to radius × percent. Example:
                // diameter 6 with X percents [-50, 50] visits X − 1.5 and X + 1.5.
                int pointCount = param.EnableMultiPoint ? param.MultiPointCount : 1;
                for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
                {
                    if (param.EnableMultiPoint)
                    {
                        SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                        result = this._axesComp.AsyncMoveAbs(arm.XAxisName, param.X + param.ContainerDiameter / 2f * param.MultiPointXPercents[pointIndex] * 0.01f, 30);
                        if (!result)
                        {
                            res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                            res.Result = ResultType.Fail;
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                        SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                        result = this._tipsComp.MoveY(tipSafePoints[0].x + param.ContainerDiameter / 2f * param.MultiPointYPercents[pointIndex] * 0.01f, tipSpacings, 30);
                        if (!result)
                        {
                            res.AlarmInfo = this.GetYBCXmoveFailInfo();
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                        if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                        {
                            res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                            res.Result = ResultType.Fail;
                            return res;
                        }
                    }
                    SetCurrentMoveAxisNames(null, true);
                    // Follow distances are passed only when liquid follow is on and mixing is off;
                    // otherwise null is passed.
                    float[] followDistances = !(param.EnableMix || !param.EnableLiquidFollow) ? Enumerable.Repeat(param.LiquidFollowDistance, tipZAxisNames.Count()).ToArray() : null;
                    // DispenseAll re-reads each tip's current volume at every point and passes
                    // !EnableMultiPoint as the last flag. Otherwise each pass dispenses Volumes[i]
                    // plus airVolumes[i].
                    if (param.DispenseAll)
                        result = this._tipsComp.Dispense(ref channelErrors, names, param.Tips.Select(tipNo => GetTipCurrentVolume(arm, tipNo)).ToArray(), param.EnableLiquidDetect, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, followDistances, !param.EnableMultiPoint);
                    else
                        result = this._tipsComp.Dispense(ref channelErrors, names, param.Volumes.Select((v, index) => v + airVolumes[index]).ToArray(), param.EnableLiquidDetect, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, followDistances, false);
                    //2.5 注液
                    if (!result)
                    {
                        res.AlarmInfo = this.GetTipDispenseFailInfo();
                        res.Details = new List<string>();
                        // Each failing channel is turned into a channel name through its tip
                        // number, and Details is re-sorted after every addition.
                        for (int i = 0; i < channelErrors.Length; i++)
                        {
                            if (channelErrors[i] != 0)
                            {
                                int tipNumber = GetTipNumber(GetTipName(this._tipsComp.GetTip(names.ElementAt(i))));
                                res.Details.Add(GetChannelName(tipNumber.ToString()));
                                res.Details = res.Details.OrderBy(item => item).ToList();
                            }
                        }
                        return res;
                    }
                }
                // After a DispenseAll with detection, HomeMove is called on the selected tips; its
                // result is overwritten by later calls.
                if (param.EnableLiquidDetect && param.DispenseAll)
                {
                    result = this._tipsComp.HomeMove(names);
                }
                // Polls every 100 ms for up to 30000 ms until every channel's pressure is strictly
                // above PressureRecoverValue. Example: readings [-2, 0.5] with a recover value of
                // 0 keep the loop polling. On timeout a PressureDetection alarm is added and the
                // run fails.
                if (param.WaitPressureRecover)
                {
                    bool pressureRecovered = false;
                    Stopwatch pressureWatch = Stopwatch.StartNew();
                    do
                    {
                        Thread.Sleep(100);
                        result = this._tipsComp.GetAirPressureValue(names, ref airPressures);
                        pressureRecovered = airPressures.ToList().TrueForAll(p => p > param.PressureRecoverValue);
                    } while (!pressureRecovered && pressureWatch.ElapsedMilliseconds < 30000L);
                    if (!pressureRecovered)
                    {
                        res.AlarmInfo = this.GetTipDispenseFailInfo();
                        res.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = AlarmCodeType.PressureDetection, AlarmInfo = res.AlarmInfo, Details = new List<string>(res.Details).OrderBy(p => p).ToList() });
                        return res;
                    }
                }
                Thread.Sleep(param.DelayAfterDispense);
                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                //混匀
                if (param.EnableMix && param.MixVolume > 0f && param.MixCount > 0)
                {
                    for (int step = 0; step < param.MixStepCount; step++)
                    {
                        bool xChanged = param.MixAspirateXPercents[step] != param.MixDispenseXPercents[step];
                        bool yChanged = param.MixAspirateYPercents[step] != param.MixDispenseYPercents[step];
                        // X is measured from param.X and Y from the first tip's safe-point x, each
                        // offset by radius × percent. Example: diameter 10 with aspirate X percent
                        // 0 and dispense X percent 40 gives aspirateX = X and dispenseX = X + 2.
                        float aspirateX = param.X + param.ContainerDiameter / 2f * param.MixAspirateXPercents[step] * 0.01f;
                        float dispenseX = param.X + param.ContainerDiameter / 2f * param.MixDispenseXPercents[step] * 0.01f;
                        float aspirateY = tipSafePoints[0].x + param.ContainerDiameter / 2f * param.MixAspirateYPercents[step] * 0.01f;
                        float dispenseY = tipSafePoints[0].x + param.ContainerDiameter / 2f * param.MixDispenseYPercents[step] * 0.01f;
                        float aspirateOffset = param.MixAspirateOffsets[step];
                        float dispenseOffset = param.MixDispenseOffsets[step];
                        for (int times = 0; times < param.MixCount; times++)
                        {
                            // In a following mix the aspirate position is re-approached on every
                            // repetition of step 0 only. Otherwise it is approached on the first
                            // repetition of each step, and on every repetition when the axis
                            // changes.
                            bool firstMove = param.MixFollowLiquid ? step == 0 : times == 0;
                            if (xChanged || firstMove)
                            {
                                SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                                result = this._axesComp.AsyncMoveAbs(arm.XAxisName, aspirateX, 30);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                                    res.Result = ResultType.Fail;
                                    return res;
                                }
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            }
                            if (yChanged || firstMove)
                            {
                                SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                                result = this._tipsComp.MoveY(aspirateY, tipSpacings, 30);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                    return res;
                                }
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            }
                            if (xChanged || firstMove)
                            {
                                if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                                {
                                    res.AlarmInfo = this.GetXmoveTimeoutInfo();
                                    res.Result = ResultType.Fail;
                                    return res;
                                }
                            }
                            // The following mix leaves Z to the aspirate and dispense calls, which
                            // get a follow flag. When detection did not fully succeed, the failed
                            // tips are first sent to their substitute heights.
                            if (param.MixFollowLiquid)
                            {
                                if (!sopaEn)
                                {
                                    SetCurrentMoveTipNames(failTipNames, true);
                                    result = this._tipsComp.MoveAbsZ(failTipNames, failTipZs, (int)param.ZMoveSpeed);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetZMoveToStopPointFailInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                SetCurrentMoveAxisNames(null, true);
                                result = this._tipsComp.SetVelocity(names, param.MixAspirateSpeeds[step], 0f, 0f, param.MixDispenseSpeeds[step], 0f, 0f);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetMixVelocityFailInfo();
                                    return res;
                                }
                                // With full detection, or in fail mode 2, all tips aspirate with
                                // following on. In modes 1, 4 and 5 the ok tips aspirate with
                                // following; the failed tips aspirate separately without it,
                                // except in mode 4, where they do not aspirate. Modes 0 and 3
                                // never reach this point.
                                if (sopaEn || param.LiquidFailMode == 2)
                                {
                                    SetCurrentMoveTipNames(names, true);
                                    result = this._tipsComp.Aspirate(ref channelErrors, names, Enumerable.Repeat(param.MixVolume, tipZAxisNames.Count()).ToArray(), true, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, false, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetAspirateAirPressureErrorInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                else if (param.LiquidFailMode == 1 || param.LiquidFailMode == 4 || param.LiquidFailMode == 5)
                                {
                                    SetCurrentMoveTipNames(okTipNames, true);
                                    result = this._tipsComp.Aspirate(ref channelErrors, okTipNames, Enumerable.Repeat(param.MixVolume, tipZAxisNames.Count()).ToArray(), true, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, false, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetAspirateAirPressureErrorInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                    if (param.LiquidFailMode != 4)
                                    {
                                        SetCurrentMoveTipNames(failTipNames, true);
                                        result = this._tipsComp.Aspirate(ref channelErrors, failTipNames, Enumerable.Repeat(param.MixVolume, failTipNames.Count()).ToArray(), false, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, false, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = this.GetAspirateAirPressureErrorInfo();
                                            return res;
                                        }
                                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                    }
                                }
                                if (xChanged)
                                {
                                    SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                                    result = this._axesComp.AsyncMoveAbs(arm.XAxisName, dispenseX, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                if (yChanged)
                                {
                                    SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                                    result = this._tipsComp.MoveY(dispenseY, tipSpacings, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                if (xChanged)
                                {
                                    if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                                    {
                                        res.AlarmInfo = this.GetXmoveTimeoutInfo();
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                }
                                // The dispense half mirrors the aspirate split: all tips together
                                // when detection succeeded or in mode 2, otherwise ok tips with
                                // following and, except in mode 4, the failed tips without it.
                                if (sopaEn)
                                {
                                    SetCurrentMoveTipNames(names, true);
                                    result = this._tipsComp.Dispense(ref channelErrors, names, Enumerable.Repeat(param.MixVolume, tipZAxisNames.Count()).ToArray(), true, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetTipDispenseErrorInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                else if (param.LiquidFailMode == 2)
                                {
                                    SetCurrentMoveTipNames(names, true);
                                    result = this._tipsComp.Dispense(ref channelErrors, names, Enumerable.Repeat(param.MixVolume, tipZAxisNames.Count()).ToArray(), param.MixFollowLiquid, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetTipDispenseErrorInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                else if (param.LiquidFailMode == 1 || param.LiquidFailMode == 4 || param.LiquidFailMode == 5)
                                {
                                    int okCount = param.LiquidFailMode == 4 ? tipZAxisNames.Count() : okTipNames.Count();
                                    SetCurrentMoveTipNames(okTipNames, true);
                                    result = this._tipsComp.Dispense(ref channelErrors, okTipNames, Enumerable.Repeat(param.MixVolume, okCount).ToArray(), param.MixFollowLiquid, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, null, false);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetTipDispenseErrorInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                    if (param.LiquidFailMode != 4)
                                    {
                                        SetCurrentMoveTipNames(failTipNames, true);
                                        result = this._tipsComp.Dispense(ref channelErrors, failTipNames, Enumerable.Repeat(param.MixVolume, failTipNames.Count()).ToArray(), false, param.DispenseDelay, param.BlowOutVolume, param.VolumePerMillimeter, null, false);
                                        if (!result)
                                        {
                                            res.AlarmInfo = this.GetTipDispenseErrorInfo();
                                            return res;
                                        }
                                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                    }
                                }
                            }
                            else
                            {
                                // A fixed-height step has the same position when aspirate and
                                // dispense modes and offsets match. In that case Z moves only on
                                // the first repetition and the tips stay put afterwards.
                                int aspirateMode = param.MixAspiratePositionModes[step];
                                int dispenseMode = param.MixDispensePositionModes[step];
                                bool samePosition = aspirateMode == dispenseMode && aspirateOffset == dispenseOffset;
                                if (!samePosition || times == 0)
                                {
                                    float[] aspirateZs;
                                    // Aspirate Z is top + offset in mode 1, bottom − offset in
                                    // mode 2, and surface + offset otherwise. Example: top 20 with
                                    // offset 3 gives 23; bottom 80 with offset 3 gives 77.
                                    if (aspirateMode == 1) aspirateZs = topZs.Select(z => z + aspirateOffset).ToArray();
                                    else if (aspirateMode == 2) aspirateZs = bottomZs.Select(z => z - aspirateOffset).ToArray();
                                    else aspirateZs = liquidZs.Select(z => z + aspirateOffset).ToArray();
                                    SetCurrentMoveTipNames(names, true);
                                    result = this._tipsComp.MoveAbsZ(names, aspirateZs, (int)param.ZMoveSpeed);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetZMoveToStopPointFailInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                SetCurrentMoveAxisNames(null, true);
                                result = this._tipsComp.SetVelocity(names, param.MixAspirateSpeeds[step], 0f, 0f, param.MixDispenseSpeeds[step], 0f, 0f);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetMixVelocityFailInfo();
                                    return res;
                                }
                                SetCurrentMoveTipNames(names, true);
                                result = this._tipsComp.Aspirate(ref channelErrors, names, Enumerable.Repeat(param.MixVolume, tipZAxisNames.Count()).ToArray(), false, false);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetAspirateAirPressureErrorInfo();
                                    return res;
                                }
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                // Dispense Z follows the same mode rules at ZRetractSpeed, except
                                // that a surface-relative dispense ignores the offset when
                                // detection did not fully succeed.
                                if (!samePosition)
                                {
                                    float[] mixDispenseZs;
                                    if (dispenseMode == 1) mixDispenseZs = topZs.Select(z => z + dispenseOffset).ToArray();
                                    else if (dispenseMode == 2) mixDispenseZs = bottomZs.Select(z => z - dispenseOffset).ToArray();
                                    else mixDispenseZs = !sopaEn ? liquidZs : liquidZs.Select(z => z + dispenseOffset).ToArray();
                                    SetCurrentMoveTipNames(names, true);
                                    result = this._tipsComp.MoveAbsZ(names, mixDispenseZs, (int)param.ZRetractSpeed);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetZMoveToDispensePosFailInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                if (xChanged)
                                {
                                    SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                                    result = this._axesComp.AsyncMoveAbs(arm.XAxisName, dispenseX, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                if (yChanged)
                                {
                                    SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                                    result = this._tipsComp.MoveY(dispenseY, tipSpacings, 30);
                                    if (!result)
                                    {
                                        res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                        return res;
                                    }
                                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                                }
                                if (xChanged)
                                {
                                    if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                                    {
                                        res.AlarmInfo = this.GetXmoveTimeoutInfo();
                                        res.Result = ResultType.Fail;
                                        return res;
                                    }
                                }
                                // Both fixed-height calls use the short Aspirate and Dispense
                                // overloads without delay, blow-out or follow arguments.
                                SetCurrentMoveTipNames(null, true);
                                result = this._tipsComp.Dispense(ref channelErrors, names, Enumerable.Repeat(param.MixVolume, tipZAxisNames.Count()).ToArray(), null, false);
                                if (!result)
                                {
                                    res.AlarmInfo = this.GetTipDispenseErrorInfo();
                                    return res;
                                }
                                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            }
                        }
                    }
                    // After mixing, X returns to param.X and the Y head to the first tip's
                    // safe-point x. The dispense speeds replace the mix speeds again, because the
                    // mix steps overwrite them.
                    SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                    result = this._axesComp.AsyncMoveAbs(arm.XAxisName, param.X, 30);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                        res.Result = ResultType.Fail;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                    result = this._tipsComp.MoveY(tipSafePoints[0].x, tipSpacings, 30);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetYBCXmoveFailInfo();
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                    {
                        res.AlarmInfo = this.GetXmoveTimeoutInfo();
                        res.Result = ResultType.Fail;
                        return res;
                    }
                    SetCurrentMoveAxisNames(null, true);
                    result = this._tipsComp.SetVelocity(names, 0f, 0f, 0f, param.DispenseFlowRate, param.DispenseStopSpeed, param.DispenseBreakOffSpeed);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetTipDispenseVelocityFailInfo();
                        return res;
                    }
                }
                //碰壁
                if (param.EnableTouchTip)
                {
                    // Touch tip raises every selected tip to the container top at TouchTipSpeed,
                    // moves against the wall, waits TouchTipDelay and moves back to the dispense
                    // position.
                    SetCurrentMoveTipNames(names, true);
                    result = this._tipsComp.MoveAbsZ(names, Enumerable.Repeat(param.ContainerTopZ, names.Count()).ToArray(), (int)param.TouchTipSpeed);
                    if (!result)
                    {
                        res.AlarmInfo = this.GetTouchTipMoveFailInfo();
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    switch (param.TouchTipMode)
                    {
                        // Mode 0 goes to the radius-percentage point in both X and Y and then back
                        // to param.X and the safe-point Y, waiting for X to stop each time.
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                            result = this._axesComp.AsyncMoveAbs(arm.XAxisName, param.X + param.ContainerDiameter / 2f * param.TouchXPercent * 0.01f, 30);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                                res.Result = ResultType.Fail;
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                            result = this._tipsComp.MoveY(tipSafePoints[0].x + param.ContainerDiameter / 2f * param.TouchYPercent * 0.01f, tipSpacings, 30);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                return res;
                            }
                            if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                            {
                                res.AlarmInfo = this.GetXmoveTimeoutInfo();
                                res.Result = ResultType.Fail;
                                return res;
                            }
                            Thread.Sleep(param.TouchTipDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                            result = this._axesComp.AsyncMoveAbs(arm.XAxisName, param.X, 30);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetTipQuickCheckMoveInfo();
                                res.Result = ResultType.Fail;
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                            result = this._tipsComp.MoveY(tipSafePoints[0].x, tipSpacings, 30);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            if (!this._axesComp.IsMoveStop(new HXAxis[] { (HXAxis)this._axesComp.GetComponent(arm.XAxisName) }, ref isTimeOut, 60, 0, true) | isTimeOut)
                            {
                                res.AlarmInfo = this.GetXmoveTimeoutInfo();
                                res.Result = ResultType.Fail;
                                return res;
                            }
                            break;
                        case 1:
                        case 2:
                            // Modes 1 and 2 make a relative X move of +TouchTipDistance or
                            // -TouchTipDistance and then reverse exactly that distance.
                            float touchDistance = param.TouchTipMode == 1 ? param.TouchTipDistance : -param.TouchTipDistance;
                            SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                            result = this._axesComp.MoveRel(arm.XAxisName, touchDistance, (int)param.TouchTipSpeed, true);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetTouchTipMoveOutFailInfo();
                                return res;
                            }
                            Thread.Sleep(param.TouchTipDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            SetCurrentMoveAxisNames(new string[] { arm.XAxisName }, true);
                            result = this._axesComp.MoveRel(arm.XAxisName, -touchDistance, (int)param.TouchTipSpeed, true);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetTouchTipMoveBackFailInfo();
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            break;
                        case 3:
                        case 4:
                            // The Y direction depends on IsReverseY: mode 3 moves +1 unless
                            // reversed, and mode 4 moves -1 unless reversed. Example: mode 4 with
                            // IsReverseY false moves to safe-point x − TouchTipDistance.
                            float direction = param.TouchTipMode == 3 ? (IsReverseY ? -1f : 1f) : (IsReverseY ? 1f : -1f);
                            SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                            result = this._tipsComp.MoveY(tipSafePoints[0].x + direction * param.TouchTipDistance, tipSpacings, 30);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                return res;
                            }
                            Thread.Sleep(param.TouchTipDelay);
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            SetCurrentMoveTipNames(arm.TipYAxisNames, true);
                            result = this._tipsComp.MoveY(tipSafePoints[0].x, tipSpacings, 30);
                            if (!result)
                            {
                                res.AlarmInfo = this.GetYBCXmoveFailInfo();
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                            break;
                    }
                }
                //回到安全高度
                SetCurrentMoveTipNames(names, true);
                // Every selected tip returns to SafeZ at ZRetractSpeed before the outcome is
                // decided.
                result = this._tipsComp.MoveAbsZ(names, Enumerable.Repeat(param.SafeZ, names.Count()).ToArray(), (int)param.ZRetractSpeed);
                if (!result)
                {
                    res.AlarmInfo = this.GetTipMoveToSafePosInfo();
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                // Collected alarms decide whether the run still fails after completing. With
                // detection in mode 4, any SopaCapacity entry blocks. Otherwise only a
                // SafeHeightConflict entry blocks; modes 1 and 2 removed those, while mode 5 keeps
                // them.
                if (res.AlarmCollection != null && res.AlarmCollection.Count > 0)
                {
                    bool hasBlockingAlarm;
                    if (!param.EnableLiquidDetect || param.LiquidFailMode != 4 || !res.AlarmCollection.Exists(item => item.AlarmCode == AlarmCodeType.SopaCapacity))
                        hasBlockingAlarm = res.AlarmCollection.Exists(item => item.AlarmCode == AlarmCodeType.SafeHeightConflict);
                    else
                        hasBlockingAlarm = true;
                    if (hasBlockingAlarm)
                    {
                        res.Result = ResultType.Fail;
                        return res;
                    }
                }
                // result holds the last call's outcome here. Success also resets AlarmCode to
                // None, clearing any code left by earlier steps.
                res.Result = result ? ResultType.Success : ResultType.Fail;
                if (result) res.AlarmCode = AlarmCodeType.None;
                return res;
            } catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes AlarmInfo.
                res.AlarmInfo = ex.ToString();
                return res;
            } finally
            {
                // Runs on every exit, including early returns. Task.Dispose throws while the task
                // has not completed, which the empty catch absorbs. The final result is logged
                // last.
                cancellation.Cancel();
                try
                {
                    if (taskdisp != null) taskdisp.Dispose();
                }
                catch (Exception) { }
                Log4NetHelper.GetInstance().Debug("TaskDispense End: result==" + JsonConvert.SerializeObject(res));
            }
        }
    }
}
