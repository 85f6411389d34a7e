/*
 * Runs one mixing operation for a set of pipetting tips on one arm: the tips are placed over a
 * well and repeatedly aspirate and dispense the same volume, with an optional liquid-surface
 * detection first. Mix copies and validates the parameters, checks the planned positions and that
 * the tips are mounted, and moves the gripper and arm Z clear. It then places X and tip Y and
 * runs, in order, an optional air gap, liquid detection with retries and failure modes, the
 * step-by-cycle mixing loop, air-gap release and a final lift to travel height. The local
 * functions share returnValue, t, alarm and alarmCodes with the method body, so a helper reports
 * failure by filling returnValue and returning false, and the caller then returns returnValue at
 * once. A background task started before the first motion is cancelled and awaited in the finally
 * block, however the method exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using DataRWDalDrive;

using DriverLibrary;
using AlarmCodeType = DriverLibrary.AlarmCodeType;

namespace DriverLib.Engine
{
    /// <summary>
    /// 核酸_常规混匀
    /// </summary>
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        public override HxResult Mix(MixMParamSH param)
        {
            // Language is set first so that every LanguageResources text placed into returnValue
            // below uses the current language.
            SetLanguage();
            var returnValue = new HxResult();
            bool detected = false;
            bool alarm = false;
            // The result starts as Fail with a generic message about the arm ID. Every early
            // return keeps Fail, and only the end of the try block can turn it into Success.
            returnValue.Information = "混匀" + Environment.NewLine + $"模块驱动有问题，请查看是不是ArmId传错了;ArmId:{param.ArmId}";
            returnValue.Result = ResultType.Fail;

            // t holds the result of the latest driver call. The local functions write to it as
            // well, and the last value decides Success or Fail at the end.
            bool t = false;
            // Filled by the aspirate, dispense and detection calls with one code per tip, in the
            // order of the tip list passed in. The failure handling below indexes it in that
            // order.
            AlarmCodeType[] alarmCodes = null;
            List<string> unmountedTips = null;
            Task task = null;
            // Cancels the background task started after the mount check. The finally block cancels
            // it whether Mix succeeds, fails or throws.
            CancellationTokenSource cancellationTokenSource_ = new CancellationTokenSource();
            // The shared interrupt command is reset before any motion. Otherwise a stop or pause
            // left over from an earlier operation would be picked up by the first
            // CheckAndResponseInterruptSignal call.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The parameters are logged as received and then deserialized again into a new object.
            // The later writes to ChannelCount, ZAverage, TipX, LiquidLevels and IsComplateMove
            // therefore change only this copy and not the caller's instance.
            string jsonMixMParamSH = JsonConvert.SerializeObject(param);
            Log.WriteInfor("混匀参数:" + jsonMixMParamSH);
            param = JsonConvert.DeserializeObject<MixMParamSH>(jsonMixMParamSH);
            param.IsComplateMove = 1;

            try
            {
                // The state checks run in a fixed order: connection, initialization, homing,
                // emergency stop. Each one returns Fail with its own message before any axis
                // moves.
                if (!Connected)
                {
                    returnValue.AlarmInfo = GetConnectInfo();
                    return returnValue;
                }
                if (!isInitialize)
                {
                    returnValue.AlarmInfo = LanguageResources.NotInitialized;
                    return returnValue;
                }
                if (!isHome)
                {
                    returnValue.AlarmInfo = LanguageResources.NotHomed;
                    return returnValue;
                }
                if (isEMGStop)
                {
                    returnValue.AlarmInfo = LanguageResources.EmergencyStop;
                    return returnValue;
                }

                // armIndex is 1-based, so an ArmId at list position 0 gives index 1. If ArmId is
                // not in ArmIds, FindIndex gives -1 and armIndex becomes 0. The call and the check
                // below then decide whether that is rejected.
                int armIndex = ArmIds.FindIndex(id => id == param.ArmId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    returnValue.AlarmInfo = LanguageResources.ArmIdError;
                    return returnValue;
                }
                // In these checks a larger Z is lower, toward the well bottom. Travel height must
                // therefore not exceed the smallest ZBottom. Example: bottoms {150, 148} with
                // travel height 149 fail, because 149 > 148.
                if (param.TravelHeight > param.ZBottoms.Min())
                {
                    returnValue.AlarmInfo = LanguageResources.TravelHeightError;
                    return returnValue;
                }
                if (param.AirVolume < 0f || param.MixVolume < 0f)
                {
                    returnValue.AlarmInfo = LanguageResources.VolumeError;
                    return returnValue;
                }
                if (param.Channels == null || param.Channels.Length == 0)
                {
                    returnValue.AlarmInfo = LanguageResources.ParamError + "通道不能为空";
                    return returnValue;
                }
                // Spacings is read without a null check here, so a null Spacings array throws and
                // ends in the catch block with the exception text as AlarmInfo.
                if (param.Spacings.Any(s => s < 0f))
                {
                    returnValue.AlarmInfo = LanguageResources.ParamError + "枪头间距不能小于0";
                    return returnValue;
                }
                // Each channel needs its own bottom Z. Later arrays are built per channel index
                // and rely on this length match.
                if (param.Channels.Length != param.ZBottoms.Length)
                {
                    returnValue.AlarmInfo = LanguageResources.ParamError + "通道数与Z坐标数不一致";
                    return returnValue;
                }
                param.ChannelCount = param.Channels.Length;
                // Detection searches from LiqDetStartZ down to LiqDetEndZ, so the start must be
                // strictly smaller, that is higher. Equal values are rejected too.
                if (param.IsLiquidDetect && param.LiqDetStartZ >= param.LiqDetEndZ)
                {
                    returnValue.AlarmInfo = LanguageResources.ParamError + "液面探测起始高度必须小于结束高度";
                    return returnValue;
                }
                if (param.IsLiquidDetect)
                {
                    // AspirateHeightModes and DispenseHeightModes must hold at least StepCount
                    // entries. A shorter array throws here and is reported through the catch
                    // block. With follow enabled, every step must use mode 0, which is relative to
                    // the detected level.
                    for (int i = 0; i < param.StepCount; i++)
                    {
                        if (param.IsFollow && (param.AspirateHeightModes[i] != 0 || param.DispenseHeightModes[i] != 0))
                        {
                            returnValue.AlarmInfo = LanguageResources.ParamError + "液面跟随时吸排液高度必须相对液面";
                            return returnValue;
                        }
                    }
                }
                // Following the surface needs a detected level, so follow without detection is
                // rejected. Together with the loop above this limits follow to detection with all
                // mode-0 steps.
                if (!param.IsLiquidDetect && param.IsFollow)
                {
                    returnValue.AlarmInfo = LanguageResources.ParamError + "液面跟随需要开启液面探测";
                    return returnValue;
                }

                // Each channel's bottom point is derived from the shared X and Y and that
                // channel's own ZBottom through GetChannelPoint. The first point's X, Y and R set
                // the tip start position, and the Z values seed LiquidLevels.
                Point3D[] bottomPoints = param.Channels.Select((channel, index) => GetChannelPoint(new Point3D(param.X, param.Y, param.ZBottoms[index], 0f), channel)).ToArray();
                // ZAverage is the plain mean of the corrected bottom Z values. Example: 150, 152
                // and 154 give 152.
                param.ZAverage = bottomPoints.Select(p => p.Z).Average();
                param.TipX = bottomPoints[0].X;
                param.LiquidLevels = bottomPoints.Select(p => p.Z).ToArray();
                Log.WriteInfor("混匀参数(转换后):" + JsonConvert.SerializeObject(param));

                // Top and limit points go through the same per-channel conversion, so topZs[i] and
                // limitZs[i] line up with bottomZs[i] and with param.Channels[i].
                Point3D topPoint = new Point3D(param.X, param.Y, param.ZTop, 0f);
                Point3D[] topPoints = param.Channels.Select(channel => GetChannelPoint(topPoint, channel)).ToArray();
                float[] topZs = topPoints.Select(p => p.Z).ToArray();
                // bottomZs is built from each channel's own corrected bottom. Mode-2 heights in the
                // non-follow loop are therefore measured from each channel's own bottom.
                float[] bottomZs = bottomPoints.Select(p => p.Z).ToArray();
                Point3D limitPoint = new Point3D(param.X, param.Y, param.ZLimit, 0f);
                Point3D[] limitPoints = param.Channels.Select(channel => GetChannelPoint(limitPoint, channel)).ToArray();
                float[] limitZs = limitPoints.Select(p => p.Z).ToArray();
                // Without liquid detection, mode-0 heights are taken from each channel's own corrected Z.
                float[] levels = param.LiquidLevels;

                // Only the tip of the first listed channel is checked for capacity. The mix volume
                // plus the air gap must fit in it. Example: MixVolume 180 and AirVolume 30 need
                // 210, which fails on a 200 tip.
                HXTip firstTip = _tipsComp.GetTip(axisSet.TipNames[param.Channels[0] - 1]);
                float totalVolume = param.MixVolume + param.AirVolume;
                if (totalVolume > firstTip.MaxVolume)
                {
                    returnValue.AlarmInfo = string.Format("枪头{0}容量不足，所需体积{1}", firstTip.Name, totalVolume) + LanguageResources.TipVolumeExceeded;
                    return returnValue;
                }

                // Range checks are built before any motion. X goes into axisPositions; tip Y and
                // the first channel's Z targets go into tipPositions.
                var axisPositions = new List<AxisPos>();
                var tipPositions = new List<AxisPos>();
                axisPositions.Add(new AxisPos(axisSet.XAxisName, param.X));
                tipPositions.Add(new AxisPos(axisSet.TipYAxisNames[0], bottomPoints[0].Y));
                tipPositions.Add(new AxisPos(axisSet.TipYAxisNames[_tipsComp.TipsAll.Count - 1], bottomPoints[0].R));
                if (!CheckAxisPosIsInRange(axisPositions, returnValue, out returnValue))
                {
                    return returnValue;
                }
                // Z targets are checked only for the first channel's axis and use the raw ZTop and
                // ZBottoms[0]. Example: ZTop 100 with aspirate depth 5 in mode 1 gives 105, and
                // ZBottoms[0] 150 with depth 5 in mode 2 gives 145. Mode-0 heights depend on the
                // liquid level that is not known yet, so they are not checked.
                string firstTipZAxis = axisSet.TipZAxisNames[param.Channels[0] - 1];
                tipPositions.Add(new AxisPos(firstTipZAxis, param.TravelHeight));
                tipPositions.Add(new AxisPos(firstTipZAxis, param.ZBottoms[0]));
                if (param.MixTimes > 0)
                {
                    for (int i = 0; i < param.StepCount; i++)
                    {
                        if (param.AspirateHeightModes[i] == 1)
                            tipPositions.Add(new AxisPos(firstTipZAxis, param.ZTop + param.AspirateDepths[i]));
                        else if (param.AspirateHeightModes[i] == 2)
                            tipPositions.Add(new AxisPos(firstTipZAxis, param.ZBottoms[0] - param.AspirateDepths[i]));
                        if (param.DispenseHeightModes[i] == 1)
                            tipPositions.Add(new AxisPos(firstTipZAxis, param.ZTop + param.DispenseDepths[i]));
                        else if (param.DispenseHeightModes[i] == 2)
                            tipPositions.Add(new AxisPos(firstTipZAxis, param.ZBottoms[0] - param.DispenseDepths[i]));
                    }
                }
                // With detection on, the deepest search point LiqDetEndZ must also be reachable.
                if (param.IsLiquidDetect)
                {
                    tipPositions.Add(new AxisPos(firstTipZAxis, param.LiqDetEndZ));
                }
                // CheckTipPosIsInRange writes its own message into returnValue through the out
                // parameter when a target is out of range.
                if (!CheckTipPosIsInRange(tipPositions, returnValue, out returnValue))
                {
                    return returnValue;
                }

                // tipNames is a lazy query, in channel order. It is evaluated again each time it
                // is enumerated, counted or indexed with ElementAt below.
                IEnumerable<string> tipNames = param.Channels.Select(channel => axisSet.TipNames[channel - 1]);
                // The call reports failure in two ways. The return value shows that the query
                // itself worked, and detected shows whether every listed tip is mounted.
                t = _tipsComp.CheckTipMound(tipNames, true, ref detected, ref unmountedTips);
                if (!t || !detected)
                {
                    returnValue.AlarmInfo = LanguageResources.TipNotMounted + "枪头：" + string.Join(",", unmountedTips);
                    return returnValue;
                }

                // The background task starts only after every parameter and mount check has
                // passed. Early returns above leave task null, which is why the finally block
                // tests for null before waiting.
                task = Task.Factory.StartNew(() => this.releaseCoreAxis(cancellationTokenSource_.Token), cancellationTokenSource_.Token);

                // tipAxisNames is used only for its count, which equals the number of selected
                // channels. It sizes the volume arrays passed to aspirate and dispense.
                IEnumerable<string> tipAxisNames = param.Channels.Select(channel => _tipsComp.GetAxis(axisSet.TipZAxisNames[channel - 1])).Select(a => a.Name);
                // Unlike the rest of the method, this looks at every tip Z axis of the arm, not
                // only the selected channels. Any tip below travel height is lifted first, so no
                // tip is dragged across the deck at a low height.
                List<HXAxis> tipZAxes = axisSet.TipZAxisNames.Select(name => _tipsComp.GetAxis(name)).ToList();
                List<HXAxis> lowTipZAxes = tipZAxes.FindAll(a => a.CurrentPos > param.TravelHeight);
                // Each low axis is mapped back to its tip through its index in TipZAxisNames. This
                // relies on TipNames and TipZAxisNames listing the tips in the same order.
                IEnumerable<string> lowTipNames = lowTipZAxes.Select(a => axisSet.TipNames[Array.IndexOf(axisSet.TipZAxisNames, a.Name)]);
                if (lowTipZAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    t = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.TravelHeight, lowTipZAxes.Count).ToArray(), 100);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.ZSafeMoveFailed;
                        return returnValue;
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                }

                // The gripper Z position is read once, before any move. Later decisions compare
                // this stored value with SafeZ, even after X or Y have moved.
                HXAxis gripperZAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperZAxisName);
                float gripperZPos = gripperZAxis.CurrentPos;
                HXAxis zAxis = _axesComp.Axes.First(a => a.Name == axisSet.ZAxisName);
                // Within 0.01 of SafePos the arm Z axis counts as already safe, and no move or
                // interrupt check is done.
                if (Math.Abs(zAxis.CurrentPos - zAxis.SafePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    t = _axesComp.MoveAbs(axisSet.ZAxisName, zAxis.SafePos, 100, true, 60);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.ZAxisMoveFailed;
                        return returnValue;
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                }

                HXGripper gripper = _grippersComp.GetGripper(axisSet.GripperName);
                HXAxis gripperAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperZAxisName);
                // When ZDirection equals 3, gripperTooLow means the gripper Z is below CollisionZ;
                // for any other value it means above CollisionZ.
                bool gripperTooLow = gripper.ZDirection == 3 ? gripperAxis.CurrentPos < gripper.CollisionZ : gripperAxis.CurrentPos > gripper.CollisionZ;
                HXAxis xAxis = _axesComp.GetAxis(axisSet.XAxisName);
                HXAxis yAxis = _axesComp.GetAxis(axisSet.YAxisName);
                // The gripper needs clearing when it is too low, when the target X lies beyond
                // SafeX, or when the current X or Y already lies beyond SafeX or SafeY. Each test
                // uses a 0.01 tolerance. Example: SafeX 300, target 300.005 is not over, but
                // 300.02 is.
                bool targetXOver = param.X - gripper.SafeX > 0.01f;
                bool xOver = xAxis.CurrentPos - gripper.SafeX > 0.01f;
                bool yOver = yAxis.CurrentPos - gripper.SafeY > 0.01f;
                if (gripperTooLow || targetXOver || xOver || yOver)
                {
                    // If the gripper is not gripping but the sensor reports an object in hand and
                    // the finger axis is more than 0.1 from zero, the finger is driven to 0 before
                    // the arm moves.
                    if (!isGriped)
                    {
                        t = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref detected, true);
                        if (t && detected)
                        {
                            HXAxis fingerAxis = _grippersComp.Axes.First(a => a.Name == axisSet.GripperAxisName);
                            if (Math.Abs(fingerAxis.CurrentPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                                t = _grippersComp.MoveGrip(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!t)
                                {
                                    returnValue.AlarmInfo = LanguageResources.GripperOpenFailed;
                                    return returnValue;
                                }
                                if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                                {
                                    return returnValue;
                                }
                            }
                        }
                    }
                    // The arm backs off in XY only when it is already beyond a safe limit, the
                    // target is beyond SafeX, and the stored gripper Z is more than 0.1 from
                    // SafeZ. Only the axis that is over goes to its safe value. The other is
                    // commanded to its current position.
                    if ((xOver || yOver) && targetXOver && Math.Abs(gripperZPos - gripper.SafeZ) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, true);
                        t = _axesComp.MoveAbsXY(axisSet.XAxisName, axisSet.YAxisName, xOver ? gripper.SafeX : xAxis.CurrentPos, yOver ? gripper.SafeY : yAxis.CurrentPos, 100, true);
                        if (!t)
                        {
                            returnValue.AlarmInfo = LanguageResources.XYMoveFailed;
                            return returnValue;
                        }
                        if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                        {
                            return returnValue;
                        }
                    }
                    // The gripper is raised to SafeZ when it was too low or the target lies beyond
                    // SafeX, unless its stored Z was already within 0.1 of SafeZ.
                    if ((gripperTooLow || targetXOver) && Math.Abs(gripperZPos - gripper.SafeZ) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                        t = _grippersComp.MoveZ(axisSet.GripperName, gripper.SafeZ, 100, 0f, 60);
                        if (!t)
                        {
                            returnValue.AlarmInfo = LanguageResources.GripperZMoveFailed;
                            return returnValue;
                        }
                        if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                        {
                            return returnValue;
                        }
                    }
                }

                // The requested spacings are captured once. Every tip Y move below passes them, so
                // the tip spread stays the same for the whole operation.
                float[] spacings = param.Spacings;

                float[] Fill(float value, int count) => Enumerable.Repeat(value, count).ToArray();
                // The offsets are percentages of the well radius. Example: WellDiameter 8 and
                // offset 50 give 8 / 2 * 50 * 0.01 = 2, so X becomes param.X + 2. Negative
                // percentages move the other way.
                float OffsetX(float percent) => param.X + param.WellDiameter / 2f * percent * 0.01f;
                // The Y offset is applied to the R value of the first bottom point, the same value
                // that places the tips at the start.
                float OffsetTipY(float percent) => bottomPoints[0].R + param.WellDiameter / 2f * percent * 0.01f;

                // Stores a snapshot of the current code, message and details in AlarmCollection.
                // Details is copied, so clearing or replacing Details later does not change the
                // stored entry. Details must not be null when this is called.
                void AddAlarmSummary()
                {
                    returnValue.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = returnValue.AlarmCode, AlarmInfo = returnValue.AlarmInfo, Details = new List<string>(returnValue.Details) });
                }

                // Moves all tip Y axes together to y with the captured spacings. A driver failure
                // sets TipYMoveFailed and returns false. Otherwise the result comes from the
                // interrupt check, which can replace returnValue.
                bool MoveTipsY(float y, int speed)
                {
                    SetCurrentMoveTipNames(axisSet.TipYAxisNames, true);
                    t = _tipsComp.MoveY(y, spacings, speed);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.TipYMoveFailed;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(returnValue, out returnValue);
                }

                // Moves tip Y only when needed: when the first channel's Y axis is more than 0.1
                // from the start Y, or any requested spacing differs by more than 0.1 from the
                // present separation. If neither holds, it returns true without moving.
                bool MoveTipsYToStart()
                {
                    float[] currentSpacings = _tipsComp.tips.SeparationDistance;
                    float currentY = _tipsComp.GetAxis(axisSet.TipYAxisNames[param.Channels[0] - 1]).CurrentPos;
                    bool spacingChanged = false;
                    // Indexes currentSpacings by the length of the requested spacings, so the
                    // present separation array must be at least that long.
                    for (int i = 0; i < spacings.Length; i++)
                    {
                        if (Math.Abs(spacings[i] - currentSpacings[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(currentY - bottomPoints[0].Y) > 0.1 || spacingChanged)
                    {
                        return MoveTipsY(bottomPoints[0].R, 100);
                    }
                    return true;
                }

                // Starts X at speed 30 without waiting for it to stop. Callers pair it with
                // WaitXStop after any tip Y move, so X and Y travel at the same time.
                bool MoveX(float x)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    t = _axesComp.MoveAbs(axisSet.XAxisName, x, 30);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.XOffsetMoveFailed;
                        returnValue.Result = ResultType.Fail;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(returnValue, out returnValue);
                }

                // Waits for X to stop, with a limit of 60. A timeout, or an alarm reported through
                // the shared alarm flag, sets XMoveTimeout and Fail.
                bool WaitXStop()
                {
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axisSet.XAxisName) }, ref alarm, 60, 0, true) || alarm)
                    {
                        returnValue.AlarmInfo = LanguageResources.XMoveTimeout;
                        returnValue.Result = ResultType.Fail;
                        return false;
                    }
                    return true;
                }

                // The caller passes the failure message, so the same helper can report either
                // TipZMoveFailed or DispenseZMoveFailed.
                bool MoveTipsZ(IEnumerable<string> names, float[] positions, string failInfo)
                {
                    SetCurrentMoveTipNames(names, true);
                    t = _tipsComp.MoveAbsZ(names, positions, 100);
                    if (!t)
                    {
                        returnValue.AlarmInfo = failInfo;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(returnValue, out returnValue);
                }

                // Searches each named tip from LiqDetStartZ toward LiqDetEndZ with the configured
                // sensitivity and threshold. The flag argument is true for tips under 500. Per-tip
                // results land in alarmCodes in the order of names.
                bool DetectLiquid(IEnumerable<string> names)
                {
                    return _tipsComp.SOPALiqDet(ref alarmCodes, names, param.LiqDetSensitivity, param.LiqDetSensitivity, Fill(param.LiqDetStartZ, names.Count()), Fill(param.LiqDetEndZ, names.Count()), param.TipVolume < 500f, 200, param.LiqDetThreshold, false, null);
                }

                // Loads the step's aspirate and dispense speeds into all selected tips before each
                // cycle's aspirate, so each step of the mix can run at its own speed.
                bool SetMixVelocity(int stepIndex)
                {
                    SetCurrentMoveAxisNames(null, true);
                    t = _tipsComp.SetVelocity(tipNames, param.AspirateSpeeds[stepIndex], 0f, 0f, param.DispenseSpeeds[stepIndex], 0f, 0f);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.SetVelocityFailed;
                        return false;
                    }
                    return true;
                }

                // count sizes the volume array, so it should match the number of names. Some
                // callers pass the full channel count for a subset of tips.
                bool AspirateMix(IEnumerable<string> names, int count, bool follow)
                {
                    SetCurrentMoveTipNames(names, true);
                    t = _tipsComp.Aspirate(ref alarmCodes, names, Fill(param.MixVolume, count), follow, param.FollowMode, param.FollowDistance, param.FollowRatio, false, false);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.AspirateFailed;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(returnValue, out returnValue);
                }

                bool DispenseMix(IEnumerable<string> names, int count, bool follow)
                {
                    SetCurrentMoveTipNames(names, true);
                    t = _tipsComp.Dispense(ref alarmCodes, names, Fill(param.MixVolume, count), follow, param.FollowMode, param.FollowDistance, param.FollowRatio, null, false);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.DispenseFailed;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(returnValue, out returnValue);
                }

                //高速XY移动到目的位置
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    t = _axesComp.MoveAbs(axisSet.XAxisName, param.X, 100);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.XMoveFailed;
                        return returnValue;
                    }
                    if (!MoveTipsYToStart())
                    {
                        return returnValue;
                    }
                    if (!WaitXStop())
                    {
                        return returnValue;
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                }
                else
                {
                    if (!MoveTipsYToStart())
                    {
                        return returnValue;
                    }
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                    t = _axesComp.MoveAbs(axisSet.XAxisName, param.X, 100, true, 60);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.XMoveFailed;
                        return returnValue;
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                }

                // An air gap is drawn before any liquid work and is released after mixing. If it
                // fails, the failing tip IDs go into Details and a summary is stored. The method
                // goes on if at least one tip succeeded and returns only when all failed.
                if (param.AirVolume > 0f)
                {
                    SetCurrentMoveAxisNames(null, true);
                    t = _tipsComp.Aspirate(ref alarmCodes, tipNames, Fill(param.AirVolume, tipAxisNames.Count()), true, false);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.AspirateFailed;
                        returnValue.Details = new List<string>();
                        bool anyOk = false;
                        // Relies on alarmCodes having one entry per tip in tipNames order, so
                        // index i maps back to the tip that failed.
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] == AlarmCodeType.None)
                            {
                                anyOk = true;
                            }
                            else
                            {
                                int tipId = Convert.ToInt32(_tipsComp.GetTip(tipNames.ElementAt(i)).Id);
                                returnValue.Details.Add(tipId.ToString());
                            }
                        }
                        AddAlarmSummary();
                        if (!anyOk)
                        {
                            return returnValue;
                        }
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                }

                // These lists hold the detection outcome by channel number and tip name.
                // okChannels and okTips are filled only when detection failed, so they stay empty
                // after a clean first detection.
                bool liquidDetected = false;
                List<string> okTips = new List<string>();
                List<int> okChannels = new List<int>();
                List<string> failedTips = new List<string>();
                List<int> failedChannels = new List<int>();
                float[] failedLevels = new float[0];
                if (param.IsLiquidDetect)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // Tips are lowered to the search start at the configured detection speed
                    // before the search begins.
                    t = _tipsComp.MoveAbsZ(tipNames, Fill(param.LiqDetStartZ, tipNames.Count()), (int)param.LiqDetMoveSpeed);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.TipZMoveFailed;
                        return returnValue;
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                    liquidDetected = t = DetectLiquid(tipNames);
                    if (!t)
                    {
                        // alarmCodes follows tipNames order, which is also channel order, so
                        // failures map to both param.Channels[i] and the matching tip name.
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] != AlarmCodeType.None)
                            {
                                failedChannels.Add(param.Channels[i]);
                                failedTips.Add(tipNames.ElementAt(i));
                            }
                        }
                        returnValue.AlarmInfo = LanguageResources.LiquidDetectFailed;
                        // The overall AlarmCode takes the code of the first tip in the list,
                        // whether or not that tip failed.
                        returnValue.AlarmCode = alarmCodes[0];
                        returnValue.Details = new List<string>(failedChannels.Select(channel => channel.ToString()));
                        AddAlarmSummary();
                        Log.WriteInfor("液面探测失败，通道：" + string.Join(",", failedChannels) + "。");
                        // With no retries configured, the failed tips are sent straight to
                        // LiqDetEndZ, the bottom of the search range.
                        if (param.LiqDetRetryTimes < 1)
                        {
                            if (!MoveTipsZ(failedTips, Fill(param.LiqDetEndZ, failedTips.Count), LanguageResources.TipZMoveFailed))
                            {
                                return returnValue;
                            }
                        }
                        // Each retry runs HomeMove on the failed tips, returns them to the search
                        // start, draws the air gap again when one is used and no plunger reset is
                        // set, and searches again with only those tips.
                        for (int retry = 0; retry < param.LiqDetRetryTimes; retry++)
                        {
                            t = _tipsComp.HomeMove(failedTips);
                            if (!MoveTipsZ(failedTips, Fill(param.LiqDetStartZ, failedTips.Count), LanguageResources.TipZMoveFailed))
                            {
                                return returnValue;
                            }
                            if (param.AirVolume > 0f && !param.IsPlungerReset)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                t = _tipsComp.Aspirate(ref alarmCodes, failedTips, Fill(param.AirVolume, failedTips.Count), true, false);
                                if (!t)
                                {
                                    returnValue.AlarmInfo = LanguageResources.AspirateFailed;
                                }
                                if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                                {
                                    return returnValue;
                                }
                            }
                            liquidDetected = t = DetectLiquid(failedTips);
                            // Success on a retry clears every failure record, leaves a Warning
                            // code with an empty message, and removes the stored detection
                            // summary, so the final check no longer counts it.
                            if (t)
                            {
                                failedChannels.Clear();
                                failedTips.Clear();
                                returnValue.AlarmInfo = string.Empty;
                                returnValue.AlarmCode = AlarmCodeType.Warning;
                                returnValue.Details.Clear();
                                AlarmSummarize detectAlarm = returnValue.AlarmCollection.FirstOrDefault(a => a.AlarmInfo == LanguageResources.LiquidDetectFailed);
                                if (detectAlarm != null)
                                {
                                    returnValue.AlarmCollection.Remove(detectAlarm);
                                }
                                break;
                            }
                            var stillFailedChannels = new List<int>();
                            var stillFailedTips = new List<string>();
                            // alarmCodes now follows the order of failedTips, not param.Channels,
                            // so the index is applied to the failed lists. Example: channels 1, 3
                            // and 5 retried with only index 1 failing leaves channel 3.
                            for (int i = 0; i < alarmCodes.Length; i++)
                            {
                                if (alarmCodes[i] != AlarmCodeType.None)
                                {
                                    stillFailedChannels.Add(failedChannels.ElementAt(i));
                                    stillFailedTips.Add(failedTips.ElementAt(i));
                                }
                            }
                            failedChannels = stillFailedChannels;
                            failedTips = stillFailedTips;
                            returnValue.AlarmInfo = LanguageResources.LiquidDetectFailed;
                            returnValue.AlarmCode = alarmCodes[0];
                            returnValue.Details = new List<string>(failedChannels.Select(channel => channel.ToString()));
                            AddAlarmSummary();
                            Log.WriteInfor(string.Format("液面探测重试失败，通道：{0}，第{1}次", string.Join(",", failedChannels), retry + 1));
                            // Between retries only the interrupt is checked. After the last failed
                            // retry the remaining tips are sent to LiqDetEndZ.
                            if (retry < param.LiqDetRetryTimes - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                                {
                                    return returnValue;
                                }
                            }
                            else
                            {
                                if (!MoveTipsZ(failedTips, Fill(param.LiqDetEndZ, failedTips.Count), LanguageResources.TipZMoveFailed))
                                {
                                    return returnValue;
                                }
                            }
                        }
                        // Except keeps the order of the first sequence, so okChannels and okTips
                        // stay in channel order.
                        okChannels = param.Channels.Except(failedChannels).ToList();
                        okTips = tipNames.Except(failedTips).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }

                    // Levels are read back from every selected tip, including those whose
                    // detection failed. The fail-mode switch below replaces the failed entries.
                    levels = tipNames.Select(name => _tipsComp.GetTip(name).LiquidLevel).ToArray();
                    float[] liquidHeights = new float[param.Channels.Length];
                    float[] liquidVolumes = new float[param.Channels.Length];
                    for (int i = 0; i < param.Channels.Length; i++)
                    {
                        // Liquid height is measured from the detected level down to the limit Z.
                        // Example: limitZ 150 and level 130 give 20, and with FollowRatio 0.5 the
                        // volume is 10. Both values are only logged.
                        liquidHeights[i] = limitZs[i] - levels[i];
                        liquidVolumes[i] = liquidHeights[i] * param.FollowRatio;
                    }
                    Log.WriteInfor("液面：" + string.Join(",", levels) + "；液高：" + string.Join(",", liquidHeights) + "；液量：" + string.Join(",", liquidVolumes));

                    // With plunger reset, tips rise 1 above the level and HomeMove runs. For fail
                    // modes 1, 2 and 5, and for mode 4 when some channel passed, the tips go back
                    // to the search start after a failed detection, take the air gap again and
                    // then return to the levels.
                    if (param.IsPlungerReset)
                    {
                        if (!MoveTipsZ(tipNames, levels.Select(z => z - 1f).ToArray(), LanguageResources.TipZMoveFailed))
                        {
                            return returnValue;
                        }
                        t = _tipsComp.HomeMove(tipNames);
                        int failMode = param.LiqDetFailMode;
                        if (!liquidDetected && (failMode == 1 || failMode == 2 || (failMode == 4 && okChannels.Count > 0) || failMode == 5))
                        {
                            if (!MoveTipsZ(tipNames, Fill(param.LiqDetStartZ, tipNames.Count()), LanguageResources.TipZMoveFailed))
                            {
                                return returnValue;
                            }
                            if (param.AirVolume > 0f)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                t = _tipsComp.Aspirate(ref alarmCodes, tipNames, Fill(param.AirVolume, tipNames.Count()), true, false);
                                if (!t)
                                {
                                    returnValue.AlarmInfo = LanguageResources.AspirateFailed;
                                }
                                if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                                {
                                    return returnValue;
                                }
                            }
                            t = _tipsComp.MoveAbsZ(tipNames, levels, 100);
                            if (!t)
                            {
                                returnValue.AlarmInfo = LanguageResources.TipZMoveFailed;
                                return returnValue;
                            }
                            if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                            {
                                return returnValue;
                            }
                        }
                    }

                    var insufficientChannels = new List<int>();
                    // Only steps with at least one mode-0 height are checked. The larger of the
                    // mode-0 depths is used, and a channel lacks liquid when level plus depth
                    // passes ZLimit. Example: level 130, depth 25, ZLimit 150 gives 155 > 150, so
                    // the channel is added.
                    if (param.MixVolume > 0f && param.MixTimes > 0)
                    {
                        for (int step = 0; step < param.StepCount; step++)
                        {
                            if (param.AspirateHeightModes[step] == 0 || param.DispenseHeightModes[step] == 0)
                            {
                                float depth = 0f;
                                if (param.AspirateHeightModes[step] == 0 && param.DispenseHeightModes[step] == 0)
                                    depth = Math.Max(param.AspirateDepths[step], param.DispenseDepths[step]);
                                else if (param.AspirateHeightModes[step] == 0)
                                    depth = param.AspirateDepths[step];
                                else
                                    depth = param.DispenseDepths[step];
                                for (int i = 0; i < param.Channels.Length; i++)
                                {
                                    // Channels that already failed detection and channels already
                                    // added are skipped, so each channel appears at most once.
                                    if (param.ZLimit < levels[i] + depth && !failedChannels.Contains(param.Channels[i]) && !insufficientChannels.Contains(param.Channels[i]))
                                    {
                                        insufficientChannels.Add(param.Channels[i]);
                                    }
                                }
                            }
                        }
                    }
                    // Insufficient channels are treated like detection failures: they join
                    // failedChannels in sorted order, the tip and ok lists are rebuilt from that,
                    // and liquidDetected becomes false so that the fail-mode switch below applies
                    // to them.
                    if (insufficientChannels.Count > 0)
                    {
                        liquidDetected = false;
                        failedChannels.AddRange(insufficientChannels);
                        failedChannels.Sort();
                        failedTips = failedChannels.Select(channel => axisSet.TipNames[channel - 1]).ToList();
                        okChannels = param.Channels.Except(failedChannels).ToList();
                        okTips = tipNames.Except(failedTips).ToList();
                        returnValue.AlarmInfo = LanguageResources.LiquidNotEnough + "通道：" + string.Join(",", insufficientChannels);
                        returnValue.AlarmCode = AlarmCodeType.LiquidNotEnough;
                        returnValue.Details = new List<string>(insufficientChannels.Select(channel => channel.ToString()));
                        AddAlarmSummary();
                    }

                    if (!liquidDetected)
                    {
                        // The fail mode decides what happens after any detection failure or lack
                        // of liquid. Modes 0 and 3 lift the tips and return Fail. Modes 1, 2, 4
                        // and 5 give failed channels a substitute level and go on mixing. Any
                        // other value returns Fail with no lift.
                        switch (param.LiqDetFailMode)
                        {
                            case 0:
                                // The lift result is not checked because the method returns Fail
                                // either way.
                                SetCurrentMoveTipNames(tipNames, true);
                                t = _tipsComp.MoveAbsZ(tipNames, Fill(param.TravelHeight, tipNames.Count()), 100);
                                returnValue.AlarmInfo = LanguageResources.LiquidDetectFailed;
                                return returnValue;
                            case 1:
                                {
                                    returnValue.AlarmCode = AlarmCodeType.Warning;
                                    returnValue.Details.Clear();
                                    AlarmSummarize detectAlarm = returnValue.AlarmCollection.FirstOrDefault(a => a.AlarmInfo == LanguageResources.LiquidDetectFailed);
                                    if (detectAlarm != null)
                                    {
                                        returnValue.AlarmCollection.Remove(detectAlarm);
                                    }
                                    for (int i = 0; i < param.Channels.Length; i++)
                                    {
                                        if (failedChannels.Contains(param.Channels[i]))
                                            levels[i] = limitZs[i] - 1f;
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    returnValue.AlarmCode = AlarmCodeType.Warning;
                                    returnValue.Details.Clear();
                                    AlarmSummarize detectAlarm = returnValue.AlarmCollection.FirstOrDefault(a => a.AlarmInfo == LanguageResources.LiquidDetectFailed);
                                    if (detectAlarm != null)
                                    {
                                        returnValue.AlarmCollection.Remove(detectAlarm);
                                    }
                                    for (int i = 0; i < param.Channels.Length; i++)
                                    {
                                        if (failedChannels.Contains(param.Channels[i]))
                                            levels[i] = topZs[i];
                                    }
                                    break;
                                }
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                t = _tipsComp.MoveAbsZ(tipNames, Fill(param.TravelHeight, tipNames.Count()), 100);
                                returnValue.AlarmInfo = LanguageResources.LiquidDetectAbort;
                                return returnValue;
                            case 4:
                                // Mode 4 fails only when no channel passed. Otherwise failed
                                // channels go to LiqDetEndZ with a Warning, and the stored
                                // summaries are kept, so the final check still sees them.
                                if (okChannels.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    t = _tipsComp.MoveAbsZ(tipNames, Fill(param.TravelHeight, tipNames.Count()), 100);
                                    returnValue.AlarmInfo = LanguageResources.LiquidDetectFailed;
                                    return returnValue;
                                }
                                returnValue.AlarmCode = AlarmCodeType.Warning;
                                returnValue.Details.Clear();
                                for (int i = 0; i < param.Channels.Length; i++)
                                {
                                    if (failedChannels.Contains(param.Channels[i]))
                                        levels[i] = param.LiqDetEndZ;
                                }
                                break;
                            case 5:
                                // Mode 5 also uses LiqDetEndZ for failed channels, but leaves the
                                // alarm code, details and summaries as they were.
                                for (int i = 0; i < param.Channels.Length; i++)
                                {
                                    if (failedChannels.Contains(param.Channels[i]))
                                        levels[i] = param.LiqDetEndZ;
                                }
                                break;
                            default:
                                returnValue.AlarmInfo = LanguageResources.LiquidDetectAbort;
                                return returnValue;
                        }
                        // failedLevels is built in param.Channels order. The non-detected follow
                        // branch passes it together with failedTips to the same Z move.
                        var failedLevelList = new List<float>();
                        for (int i = 0; i < param.Channels.Length; i++)
                        {
                            if (failedChannels.Contains(param.Channels[i]))
                            {
                                failedLevelList.Add(levels[i]);
                            }
                        }
                        failedLevels = failedLevelList.ToArray();
                    }
                    // The chosen levels, detected or substituted, are kept on the parameter copy
                    // and logged as part of the result later.
                    param.LiquidLevels = levels;
                }

                // The mix runs StepCount steps, each repeated MixTimes times. A zero volume or
                // zero count skips mixing, and the X and Y return below as well.
                if (param.MixVolume > 0f && param.MixTimes > 0)
                {
                    for (int step = 0; step < param.StepCount; step++)
                    {
                        for (int cycle = 0; cycle < param.MixTimes; cycle++)
                        {
                            // When a step's aspirate and dispense offsets differ, the tips move
                            // between aspirate and dispense in every cycle. When they match, they
                            // move only once per step.
                            bool xChanged = param.AspirateXOffsets[step] != param.DispenseXOffsets[step];
                            bool yChanged = param.AspirateYOffsets[step] != param.DispenseYOffsets[step];
                            if (param.IsFollow)
                            {
                                // In follow mode, "first" here depends on cycle. X and Y are
                                // therefore moved at the start of every step, and again only
                                // when the offsets change.
                                bool first = cycle == 0;
                                if ((xChanged || first) && !MoveX(OffsetX(param.AspirateXOffsets[step])))
                                {
                                    return returnValue;
                                }
                                if ((yChanged || first) && !MoveTipsY(OffsetTipY(param.AspirateYOffsets[step]), 30))
                                {
                                    return returnValue;
                                }
                                if ((xChanged || first) && !WaitXStop())
                                {
                                    return returnValue;
                                }
                                // No Z move is issued in this branch. The tips aspirate and
                                // dispense with follow from wherever the detection stage left
                                // them.
                                if (liquidDetected)
                                {
                                    if (!SetMixVelocity(step))
                                    {
                                        return returnValue;
                                    }
                                    if (!AspirateMix(tipNames, tipAxisNames.Count(), true))
                                    {
                                        return returnValue;
                                    }
                                    if (xChanged && !MoveX(OffsetX(param.DispenseXOffsets[step])))
                                    {
                                        return returnValue;
                                    }
                                    if (yChanged && !MoveTipsY(OffsetTipY(param.DispenseYOffsets[step]), 30))
                                    {
                                        return returnValue;
                                    }
                                    if (xChanged && !WaitXStop())
                                    {
                                        return returnValue;
                                    }
                                    if (!DispenseMix(tipNames, tipAxisNames.Count(), true))
                                    {
                                        return returnValue;
                                    }
                                }
                                else
                                {
                                    // Every cycle first sends the failed tips to their substitute
                                    // levels. The ok tips are not moved here.
                                    if (!MoveTipsZ(failedTips, failedLevels, LanguageResources.TipZMoveFailed))
                                    {
                                        return returnValue;
                                    }
                                    if (!SetMixVelocity(step))
                                    {
                                        return returnValue;
                                    }
                                    int failMode = param.LiqDetFailMode;
                                    // Modes 1 and 5 aspirate with follow on the ok tips and
                                    // without follow on the failed tips. Mode 2 follows with all
                                    // tips. Mode 4 mixes only the ok tips, and the failed tips
                                    // stay idle.
                                    if (failMode == 1 || failMode == 5)
                                    {
                                        if (!AspirateMix(okTips, tipAxisNames.Count(), true))
                                        {
                                            return returnValue;
                                        }
                                        if (!AspirateMix(failedTips, failedTips.Count, false))
                                        {
                                            return returnValue;
                                        }
                                    }
                                    else if (failMode == 2)
                                    {
                                        if (!AspirateMix(tipNames, tipAxisNames.Count(), true))
                                        {
                                            return returnValue;
                                        }
                                    }
                                    else if (failMode == 4)
                                    {
                                        if (!AspirateMix(okTips, tipAxisNames.Count(), true))
                                        {
                                            return returnValue;
                                        }
                                    }
                                    if (xChanged && !MoveX(OffsetX(param.DispenseXOffsets[step])))
                                    {
                                        return returnValue;
                                    }
                                    if (yChanged && !MoveTipsY(OffsetTipY(param.DispenseYOffsets[step]), 30))
                                    {
                                        return returnValue;
                                    }
                                    if (xChanged && !WaitXStop())
                                    {
                                        return returnValue;
                                    }
                                    // The dispense uses the same split as the aspirate, so every
                                    // tip that aspirated in this cycle also dispenses.
                                    if (failMode == 1 || failMode == 5)
                                    {
                                        if (!DispenseMix(okTips, okTips.Count, param.IsFollow))
                                        {
                                            return returnValue;
                                        }
                                        if (!DispenseMix(failedTips, failedTips.Count, false))
                                        {
                                            return returnValue;
                                        }
                                    }
                                    else if (failMode == 2)
                                    {
                                        if (!DispenseMix(tipNames, tipAxisNames.Count(), param.IsFollow))
                                        {
                                            return returnValue;
                                        }
                                    }
                                    else if (failMode == 4)
                                    {
                                        if (!DispenseMix(okTips, tipAxisNames.Count(), param.IsFollow))
                                        {
                                            return returnValue;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                bool first = cycle == 0;
                                if ((xChanged || first) && !MoveX(OffsetX(param.AspirateXOffsets[step])))
                                {
                                    return returnValue;
                                }
                                if ((yChanged || first) && !MoveTipsY(OffsetTipY(param.AspirateYOffsets[step]), 30))
                                {
                                    return returnValue;
                                }
                                if ((xChanged || first) && !WaitXStop())
                                {
                                    return returnValue;
                                }
                                // A step needs a Z move between aspirate and dispense only when
                                // its height mode or depth differs. Otherwise the tips keep the Z
                                // reached on the first cycle.
                                bool zChanged = param.AspirateHeightModes[step] != param.DispenseHeightModes[step] || param.AspirateDepths[step] != param.DispenseDepths[step];
                                if (zChanged || first)
                                {
                                    // Aspirate Z per channel: mode 1 is top plus depth, mode 2 is
                                    // bottom minus depth, and any other mode is level plus depth.
                                    // Example: level 130 and depth 3 give 133.
                                    float[] aspirateZ;
                                    if (param.AspirateHeightModes[step] == 1)
                                        aspirateZ = topZs.Select(z => z + param.AspirateDepths[step]).ToArray();
                                    else if (param.AspirateHeightModes[step] == 2)
                                        aspirateZ = bottomZs.Select(z => z - param.AspirateDepths[step]).ToArray();
                                    else
                                        aspirateZ = levels.Select(z => z + param.AspirateDepths[step]).ToArray();
                                    if (!MoveTipsZ(tipNames, aspirateZ, LanguageResources.TipZMoveFailed))
                                    {
                                        return returnValue;
                                    }
                                }
                                if (!SetMixVelocity(step))
                                {
                                    return returnValue;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                t = _tipsComp.Aspirate(ref alarmCodes, tipNames, Fill(param.MixVolume, tipAxisNames.Count()), false, false);
                                if (!t)
                                {
                                    returnValue.AlarmInfo = LanguageResources.AspirateFailed;
                                    return returnValue;
                                }
                                if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                                {
                                    return returnValue;
                                }
                                // When zChanged is false, the tips stay at the aspirate Z for the
                                // dispense.
                                if (zChanged)
                                {
                                    float[] dispenseZ;
                                    if (param.DispenseHeightModes[step] == 1)
                                        dispenseZ = topZs.Select(z => z + param.DispenseDepths[step]).ToArray();
                                    else if (param.DispenseHeightModes[step] == 2)
                                        dispenseZ = bottomZs.Select(z => z - param.DispenseDepths[step]).ToArray();
                                    else
                                        dispenseZ = liquidDetected ? levels.Select(z => z + param.DispenseDepths[step]).ToArray() : levels;
                                    if (!MoveTipsZ(tipNames, dispenseZ, LanguageResources.DispenseZMoveFailed))
                                    {
                                        return returnValue;
                                    }
                                }
                                if (xChanged && !MoveX(OffsetX(param.DispenseXOffsets[step])))
                                {
                                    return returnValue;
                                }
                                if (yChanged && !MoveTipsY(OffsetTipY(param.DispenseYOffsets[step]), 30))
                                {
                                    return returnValue;
                                }
                                if (xChanged && !WaitXStop())
                                {
                                    return returnValue;
                                }
                                SetCurrentMoveTipNames(null, true);
                                t = _tipsComp.Dispense(ref alarmCodes, tipNames, Fill(param.MixVolume, tipAxisNames.Count()), null, false);
                                if (!t)
                                {
                                    returnValue.AlarmInfo = LanguageResources.DispenseFailed;
                                    return returnValue;
                                }
                                if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                                {
                                    return returnValue;
                                }
                            }
                        }
                    }

                    // After mixing, X and tip Y go back to the start position. X and Y travel
                    // together, then the X stop is awaited.
                    if (!MoveX(param.X))
                    {
                        return returnValue;
                    }
                    if (!MoveTipsY(bottomPoints[0].R, 30))
                    {
                        return returnValue;
                    }
                    if (!WaitXStop())
                    {
                        return returnValue;
                    }
                }

                // The air gap drawn at the start is dispensed after mixing, with no Z move in
                // between.
                if (param.AirVolume > 0f)
                {
                    SetCurrentMoveAxisNames(null, true);
                    t = _tipsComp.Dispense(ref alarmCodes, tipNames, Fill(param.AirVolume, tipAxisNames.Count()), null, false);
                    if (!t)
                    {
                        returnValue.AlarmInfo = LanguageResources.DispenseFailed;
                        return returnValue;
                    }
                    if (!CheckAndResponseInterruptSignal(returnValue, out returnValue))
                    {
                        return returnValue;
                    }
                }

                // The final lift result stays in t, so a failed lift returns ZSafeMoveFailed, and
                // a good lift lets the outcome depend on the stored alarms.
                SetCurrentMoveTipNames(tipNames, true);
                t = _tipsComp.MoveAbsZ(tipNames, Fill(param.TravelHeight, tipNames.Count()), 100);
                if (!t)
                {
                    returnValue.AlarmInfo = LanguageResources.ZSafeMoveFailed;
                    return returnValue;
                }

                if (returnValue.AlarmCollection != null && returnValue.AlarmCollection.Count > 0)
                {
                    bool hasFault;
                    // Stored alarms decide the outcome. Usually only LiquidNotEnough entries are
                    // tolerated. With detection on, mode 4 and any LiquidNotEnough entry, the
                    // result is always Fail. Example: a single LiquidNotEnough in mode 1 still
                    // gives Success.
                    if (!param.IsLiquidDetect || param.LiqDetFailMode != 4 || !returnValue.AlarmCollection.Exists(a => a.AlarmCode == AlarmCodeType.LiquidNotEnough))
                        hasFault = returnValue.AlarmCollection.Exists(a => a.AlarmCode != AlarmCodeType.LiquidNotEnough);
                    else
                        hasFault = true;
                    if (hasFault)
                    {
                        returnValue.Result = ResultType.Fail;
                        return returnValue;
                    }
                }

                // On success the alarm code is reset to None, which replaces any Warning set
                // during detection handling.
                returnValue.Result = t ? ResultType.Success : ResultType.Fail;
                if (t)
                {
                    returnValue.AlarmCode = AlarmCodeType.None;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including index errors from short parameter arrays, ends here.
                // The result stays Fail, and AlarmInfo holds the full exception text.
                returnValue.AlarmInfo = ex.ToString();
            }
            finally
            {
                // The background task is cancelled and then awaited. Its exceptions, including the
                // one raised when it was cancelled, are swallowed so that they cannot replace the
                // result.
                cancellationTokenSource_.Cancel();

                try
                {
                    if (task != null)
                    {
                        task.Wait();
                    }
                }
                catch (Exception)
                {

                }

                // The final returnValue is logged as JSON in every case, including after an
                // exception.
                Log.WriteInfor($"传进来的参数:{JsonConvert.SerializeObject(returnValue)}");
            }
            return returnValue;
        }
    }
}
