/*
 * Runs one multi-channel dispense on a single arm. It copies and checks the parameters, turns the
 * source coordinates into per-channel positions and range-checks every target. It then clears the
 * arm Z, gripper and tip span out of the way and moves the tips over the source. After that it
 * optionally scans for the liquid surface, dispenses, mixes and touches off, and finally lifts the
 * tips. Each hardware call sets stepOk; a failure fills result.AlarmInfo and returns at once, and
 * CheckAndResponseInterruptSignal between steps lets a pending interrupt end the run. A background
 * monitor task runs from the start of motion until finally cancels and awaits it, and finally also
 * logs the result.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;

namespace DriverLib.Engine
{
    //<summary>
    // Elisa
    //</summary>
    public partial class MachineElisa : MachineBase
    {
        //<summary>
        // Dispense operation
        //</summary>
        //<param name="param">Dispense Position Parameter</param>
        //<returns>Dispense Result</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParamSH param)
        {
            SetLanguage();

            // result starts as Fail with a not-started message plus the arm type appended. The
            // only line in the method that assigns Success is the one near the end, so a run that
            // stops anywhere earlier still reports Fail unless a helper that returns a new result
            // through out changed it.
            HxResult result = new HxResult();
            result.Information = DispenseNotStarted() + param.Type.ToString();
            result.Result = ResultType.Fail;
            // stepOk holds the outcome of the latest hardware call and is read right after it.
            // tipMoveFlag and tipsName are filled by reference from the mounted-tip check.
            // tipMoveFlag is later reused as the output of the gripper object-in-hand check, so
            // its value after that point no longer describes the tips.
            bool stepOk = false;
            bool tipMoveFlag = false;
            List<string> tipsName = null;
            DriverLibrary.AlarmCodeType[] alarms = null;
            // These four are filled by reference on every CheckSafeMoveZ call and are overwritten
            // each time. The code moves to the requested Z when safeMove_Allow is true, moves to
            // safeMoveTipPosition when only safeMove_Sep is true, and raises an alarm when neither
            // is set.
            bool safeMove_Allow = false;
            List<int> safeMove_List = null;
            bool safeMove_Sep = false;
            float[] safeMoveTipPosition = null;
            float[] pressures = null;
            // moveTask and cts are created here, not inside try, so that finally can always cancel
            // the token and wait for the task, even when a check returns before the task is
            // started.
            Task moveTask = null;
            var cts = new CancellationTokenSource();
            // The interrupt command is a static field shared through MachineBase. It is reset here
            // so that an interrupt left over from an earlier operation does not end this run at
            // its first CheckAndResponseInterruptSignal call.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // Round-tripping the parameter through JSON gives an independent deep copy in paramD.
            // Later steps overwrite X, Y and SourceMaterialVolumeOffset on the copy, and the
            // caller's param object keeps the values it was given.
            string strParam = JsonConvert.SerializeObject(param);
            AddLog($"Dispense:{strParam}");
            var paramD = JsonConvert.DeserializeObject<DispenseMParamSH>(strParam);
            // Only the copy is marked with this state; the caller's object is not touched.
            paramD.ExecuteState = 2;

            try
            {
                // The machine-state preconditions are tested in this order: connected,
                // initialized, homed, not emergency-stopped. The first one that fails sets its
                // alarm text and returns before any motion or monitor task starts.
                if (!this.Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = GetNotInitalize();
                    return result;
                }
                if (!this.isHome)
                {
                    result.AlarmInfo = GetNotHome();
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = GetEMGStop();
                    return result;
                }
                if (paramD.SourceXYZIsNull)
                {
                    result.AlarmInfo = GetParameterIsIllegal() + "( SourceXYZ is null )";
                    return result;
                }

                // ArmIds is searched for the requested arm type and the position is shifted to
                // one-based. A match at position 0 selects axis set 1; no match gives -1 + 1 = 0.
                // An index past ArmNum, or an axis set that comes back null, is rejected as an
                // unspecified arm.
                var axesCompIndex = this.ArmIds.FindIndex(id => id == paramD.Type) + 1;
                AxisSet currentAxisSet = this._axesComp.GetAxisSet(axesCompIndex);
                if (currentAxisSet == null || axesCompIndex > this.ArmNum)
                {
                    result.AlarmInfo = ArmTypeNotSpecified();
                    return result;
                }
                // Only the first entry of SourceMaterialVolume is tested for a negative value
                // here. The other volume entries are not checked at this point.
                if (paramD.SourceMaterialVolume[0] < 0 || paramD.AirGapVolume < 0 || paramD.TrailingAirGapVolume < 0 || paramD.MixVolume < 0)
                {
                    result.AlarmInfo = SourceMaterialVolumeOffsetCannotBeLessThanZero();
                    return result;
                }

                float totalVolume = 0;
                float airVolume = 0;
                // AxesIndex holds one-based channel numbers, so the first used channel maps to
                // TipNames[AxesIndex[0] - 1]. That tip's current volume is the reference for the
                // fill-up mode and for the volume test below.
                float tipVolume = this._tipsComp.GetTip(currentAxisSet.TipNames[paramD.AxesIndex[0] - 1]).Status.CurrentVolume;

                // In fill-up mode the whole current tip volume is treated as both the total and
                // the air volume, and later the dispense empties each tip's own current volume.
                if (paramD.IsAsFillUp)
                {
                    totalVolume = airVolume = tipVolume;
                }
                else
                {
                    // Outside fill-up mode, airVolume adds up the enabled leading and trailing air
                    // gaps, and the total adds the first channel's source volume. For example, a
                    // source volume of 100 with air gaps 10 and 5 gives airVolume 15 and
                    // totalVolume 115.
                    if (paramD.IsUseAirGap)
                    {
                        airVolume += paramD.AirGapVolume;
                    }

                    if (paramD.IsUseTrailingAirGap)
                    {
                        airVolume += paramD.TrailingAirGapVolume;
                    }

                    totalVolume = airVolume + paramD.SourceMaterialVolume[0];
                }

                // A tolerance of one volume unit is allowed here. With totalVolume 115, a tip
                // holding 114 passes (difference 1), while a tip holding 113 is rejected
                // (difference 2) and both numbers are added to the alarm.
                if ((totalVolume - tipVolume) > 1)
                {
                    result.AlarmInfo = SourceHeightIsOutOfRangeNew() + string.Format("({0},{1})", totalVolume, tipVolume);
                    return result;
                }
                // The safe travel height SourceHeight must not lie past the first channel's
                // dispense Z. Equal values pass.
                if (paramD.SourceHeight > paramD.SourceMaterialVolumeOffset[0])
                {
                    result.AlarmInfo = SourceHeightMustGreaterThanTheOffset();
                    return result;
                }
                // A channel gap below 9 is rejected. The same value later becomes the tip span
                // target.
                if (paramD.yChannelGapVal < 9)
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(Technology.Length < 9)";
                    return result;
                }
                // AxesIndex, SourceMaterialVolume and SourceMaterialVolumeOffset are indexed in
                // parallel from here on, so their lengths must match exactly.
                if (paramD.AxesIndex.Length != paramD.SourceMaterialVolume.Length || !(paramD.AxesIndex.Length == paramD.SourceMaterialVolumeOffset.Length))
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(Volume.Length、Offset.Length、Technology.Length is inconsistency)";
                    return result;
                }

                // This is called only after the lengths are known to agree, and it receives the
                // channel count.
                ExsureTheGoodParameters(paramD, paramD.AxesIndex.Length);
                // With LLD enabled, the precision distance must be strictly less than the
                // sensitivity distance, and the two may be at most 22 apart. For example,
                // precision 10 with sensitivity 30 (gap 20) passes, while sensitivity 35 (gap 25)
                // or sensitivity 10 (equal) is rejected.
                if ((paramD.IsUseLLD == true) && ((paramD.SourceOffsetDistancePrecision >= paramD.SourceOffsetDistanceForSetSensitivity) || (paramD.SourceOffsetDistanceForSetSensitivity - paramD.SourceOffsetDistancePrecision > 22)))
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(SourceOffsetDistancePrecision Or SourceOffsetDistanceForSetSensitivity is illegal)";
                    return result;
                }
                // Combining LLD, mixing and the go-up step is refused whenever either step-height
                // selector is non-zero.
                if ((paramD.IsUseLLD == true) && (paramD.IsUseMix == true) && (paramD.EnabledGoUpStep == true) && (paramD.SourceGoUpStepHeight != 0 || paramD.PostDispenseGoUpStepHeight != 0))
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(Can not used LLD In tips step)";
                    return result;
                }

                // The go-up step mode is accepted only together with LLD. The LLD-plus-mix case
                // was already narrowed on the previous check.
                if ((paramD.IsUseLLD == false) && (paramD.EnabledGoUpStep == true))
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(Current labware not supported In tips step)";
                    return result;
                }

                // All three pump speeds must be strictly positive. A zero or negative speed is
                // rejected before any hardware is touched.
                if (paramD.SpeedOfAspirateMaterial <= 0 || paramD.SpeedOfDispenseMaterial <= 0 || paramD.SpeedOfPartialAspirateMaterial <= 0)
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(Volume value of Source is illegal)";
                    return result;
                }
                // The touch-tip speed must be positive only when touch-tip is enabled. The scan
                // and leave speeds must be positive in every case.
                if (paramD.SourceWellLiquidLevelScanningSpeed <= 0 || paramD.SourceWellLeaveSpeed <= 0 || (paramD.TouchTip && paramD.TouchTipSpeed <= 0))
                {
                    result.AlarmInfo = DispenseValueIsIllegal() + "(Volume value of Source is illegal)";
                    return result;
                }

                // When dynamic dispense uses a per-tip air gap or move-down array, a supplied
                // array must have one entry per channel. A null array is not rejected here and is
                // passed on to SetDispenseCheckParam as it is.
                if (paramD.IsUseDynamicDispense && (paramD.IsUseSourceTipAirGap || paramD.IsUseSourceTipMoveDown))
                {
                    if (paramD.IsUseSourceTipAirGap && paramD.SourceTipAirGap != null && paramD.SourceTipAirGap.Length != paramD.ChannelCount)
                    {
                        result.AlarmInfo = DispenseValueIsIllegal() + "(SourceTipAirGap.Length != Technology.Length)";
                        return result;
                    }
                    if (paramD.IsUseSourceTipMoveDown && paramD.SourceTipMoveDown != null && paramD.SourceTipMoveDown.Length != paramD.ChannelCount)
                    {
                        result.AlarmInfo = DispenseValueIsIllegal() + "(SourceTipMoveDown.Length != Technology.Length)";
                        return result;
                    }
                }

                // The source point is converted once per used channel by GetTipPoint3D. The arm X
                // is then the average of the channel X values, the arm Y is the first channel's Y,
                // and each channel gets its own Z in SourceMaterialVolumeOffset. These converted
                // values drive every later move.
                Point3D SourcePoint3D = new Point3D(paramD.X, paramD.Y, paramD.SourceMaterialVolumeOffset[0], 0f);
                Point3D[] sourcePoints = paramD.AxesIndex.Select(index => this.GetTipPoint3D(currentAxisSet, SourcePoint3D, index)).ToArray();
                paramD.X = sourcePoints.Average(point => point.X);
                paramD.Y = sourcePoints[0].Y;
                paramD.SourceMaterialVolumeOffset = sourcePoints.Select(point => point.Z).ToArray();
                AddLog("Dispense_Param:" + JsonConvert.SerializeObject(paramD));

                // Top, bottom and base Z values are converted the same way, one per used channel
                // in AxesIndex order. They are used for the mix heights relative to top or bottom,
                // and for the liquid-height calculation after detection.
                Point3D TopPoint3D = new Point3D(paramD.X, paramD.Y, paramD.SourceTopZ, 0f);
                Point3D[] topPoints = paramD.AxesIndex.Select(index => this.GetTipPoint3D(currentAxisSet, TopPoint3D, index)).ToArray();
                float[] topZs = topPoints.Select(point => point.Z).ToArray();

                Point3D BottomPoint3D = new Point3D(paramD.X, paramD.Y, paramD.SourceBottomZ, 0f);
                Point3D[] bottomPoints = paramD.AxesIndex.Select(index => this.GetTipPoint3D(currentAxisSet, BottomPoint3D, index)).ToArray();
                float[] bottomZs = bottomPoints.Select(point => point.Z).ToArray();

                Point3D BasePoint3D = new Point3D(paramD.X, paramD.Y, paramD.SourceBaseZ, 0f);
                Point3D[] basePoints = paramD.AxesIndex.Select(index => this.GetTipPoint3D(currentAxisSet, BasePoint3D, index)).ToArray();
                float[] baseZs = basePoints.Select(point => point.Z).ToArray();

                float[] liquidLevels = null;

                // errors is reused as a scratch list for three range checks in turn: arm X/Y
                // first, then tip Z targets, then the mix targets relative to the liquid. It is
                // cleared between these uses.
                var errors = new List<AxisPos>();
                errors.Add(new AxisPos(currentAxisSet.XAxisName, paramD.X));
                errors.Add(new AxisPos(currentAxisSet.YAxisName, paramD.Y));
                HXTip firstTip = this._tipsComp.GetTip(currentAxisSet.TipNames[paramD.AxesIndex[0] - 1]);

                // Tip capacity is checked against the first tip only, using the first channel's
                // volume plus any enabled air gaps. For example, 180 plus gaps 15 and 10 gives
                // 205, which fails against a 200 maximum. Fill-up mode skips this check because it
                // dispenses only what is already in the tip.
                if (!paramD.IsAsFillUp)
                {
                    float checkVolume = paramD.SourceMaterialVolume[0];
                    if (paramD.IsUseAirGap)
                        checkVolume += paramD.AirGapVolume;
                    if (paramD.IsUseTrailingAirGap)
                        checkVolume += paramD.TrailingAirGapVolume;
                    if (checkVolume > firstTip.MaxVolume)
                    {
                        result.AlarmInfo = string.Format("{0}:{1}", firstTip.Name, checkVolume) + VolumeExceedsTipCapacity();
                        return result;
                    }
                }
                if (paramD.MixVolume > firstTip.MaxVolume)
                {
                    result.AlarmInfo = string.Format("{0}:{1}", firstTip.Name, paramD.MixVolume) + VolumeExceedsTipCapacity();
                    return result;
                }
                // MixMaxVolume is applied only when mixing is actually enabled with a positive
                // volume and count, and only when the limit is non-zero. A zero limit means there
                // is no upper bound here.
                if (paramD.IsUseMix && paramD.MixVolume > 0 && paramD.MixTimes > 0 && paramD.MixMaxVolume != 0 && paramD.MixVolume > paramD.MixMaxVolume)
                {
                    result.AlarmInfo = MixVolumeIsOutOfRange() + string.Format("({0},{1})", paramD.MixVolume, paramD.MixMaxVolume);
                    return result;
                }

                // Positions 1 to 4 add the far end of the touch-tip stroke to the arm range check:
                // plus or minus the offset on X or Y. For example, position 2 with X 100 and
                // offset 3 checks X 97. Position 0 uses a diagonal move later that is not checked
                // here.
                if (paramD.TouchTip)
                {
                    float dValue = 0f;
                    switch (paramD.TouchTipPosition)
                    {
                        case 1:
                            dValue = paramD.X + paramD.SourceOffsetDistanceForTouchTip;
                            errors.Add(new AxisPos(currentAxisSet.XAxisName, dValue));
                            break;
                        case 2:
                            dValue = paramD.X - paramD.SourceOffsetDistanceForTouchTip;
                            errors.Add(new AxisPos(currentAxisSet.XAxisName, dValue));
                            break;
                        case 3:
                            dValue = paramD.Y + paramD.SourceOffsetDistanceForTouchTip;
                            errors.Add(new AxisPos(currentAxisSet.YAxisName, dValue));
                            break;
                        case 4:
                            dValue = paramD.Y - paramD.SourceOffsetDistanceForTouchTip;
                            errors.Add(new AxisPos(currentAxisSet.YAxisName, dValue));
                            break;
                    }
                }
                // CheckAxisPosIsInRange returns false when any listed arm position is out of
                // range, and the result it writes through out is returned as it stands.
                if (!this.CheckAxisPosIsInRange(errors, result, out result))
                {
                    return result;
                }

                errors.Clear();

                // All tip Z targets are checked on the first used channel's axis only. They are
                // the travel height, the dispense Z, and the mix and post-dispense Z when their
                // selector is 1 (top plus offset) or 2 (bottom minus offset). Selector 0 is
                // relative to the liquid and is checked after detection.
                string firstTipAxisName = currentAxisSet.TipAxisNames[paramD.AxesIndex[0] - 1];
                errors.Add(new AxisPos(firstTipAxisName, paramD.SourceHeight));
                errors.Add(new AxisPos(firstTipAxisName, paramD.SourceMaterialVolumeOffset[0]));
                if (paramD.SourceGoUpStepHeight == 1)
                    errors.Add(new AxisPos(firstTipAxisName, paramD.SourceTopZ + paramD.SourceMixOffsetDistance));
                else if (paramD.SourceGoUpStepHeight == 2)
                    errors.Add(new AxisPos(firstTipAxisName, paramD.SourceBottomZ - paramD.SourceMixOffsetDistance));

                if (paramD.PostDispenseGoUpStepHeight == 1)
                    errors.Add(new AxisPos(firstTipAxisName, paramD.SourceTopZ + paramD.PostDispenseGoUpSetp));
                else if (paramD.PostDispenseGoUpStepHeight == 2)
                    errors.Add(new AxisPos(firstTipAxisName, paramD.SourceBottomZ - paramD.PostDispenseGoUpSetp));

                if (!this.CheckTipPosIsInRange(errors, result, out result))
                {
                    return result;
                }

                // airTips is a deferred LINQ query over the used channels in AxesIndex order. It
                // is evaluated again at each Count, ElementAt or pass-through, and the alarm
                // arrays from the tip component are matched to it by position.
                var airTips = paramD.AxesIndex.Select(index => currentAxisSet.TipNames[index - 1]);
                // Every used tip must be reported mounted. A false return or a cleared tipMoveFlag
                // stops the run, and the alarm lists the tip names returned through tipsName.
                stepOk = _tipsComp.CheckTipMound(paramD.AxesIndex.Select(index => currentAxisSet.TipNames[index - 1]), true, ref tipMoveFlag, ref tipsName);
                if (!stepOk || !tipMoveFlag)
                {
                    result.AlarmInfo = TipIsNotMounted() + "(tips name:" + string.Join(",", tipsName);
                    return result;
                }

                // The monitor starts only after all parameter and range checks have passed, just
                // before the first move. It receives the parameter copy and the shared token, and
                // finally cancels it and waits for it on every exit path.
                moveTask = Task.Factory.StartNew(() => this.MonitorDispenseProcess(paramD, cts.Token), cts.Token);

                // axisNames is used below only for its count, which equals the number of used
                // channels, to size the repeated mix and second-air volume arrays.
                var axisNames = paramD.AxesIndex.Select(index => this._tipsComp.GetAxis(currentAxisSet.TipAxisNames[index - 1])).Select(axis => axis.Name);
                List<HXAxis> tipAxes = currentAxisSet.TipAxisNames.Select(name => this._tipsComp.GetAxis(name)).ToList();
                // This scans every tip axis of the arm, including unused ones. Any axis whose
                // position is greater than SourceHeight is lifted to SourceHeight before the arm
                // travels in X/Y.
                List<HXAxis> lowTipAxes = tipAxes.FindAll(axis => axis.CurrentPosition > paramD.SourceHeight);
                var lowTipNames = lowTipAxes.Select(axis => currentAxisSet.TipNames[Array.IndexOf(currentAxisSet.TipAxisNames, axis.Name)]);
                if (lowTipAxes.Count > 0)
                {
                    // If the safety check allows it, only the low tips move. Otherwise every tip
                    // of the arm is sent to SourceHeight together, at speed 100.
                    _tipsComp.CheckSafeMoveZ(lowTipNames, Enumerable.Repeat(paramD.SourceHeight, lowTipAxes.Count()).ToArray(), ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);
                    if (safeMove_Allow)
                    {
                        this.SetCurrentMoveTipNames(lowTipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(paramD.SourceHeight, lowTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(currentAxisSet.TipNames, Enumerable.Repeat(paramD.SourceHeight, currentAxisSet.TipNames.Count()).ToArray(), 100);
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = CaptureBlockSafeMov_ZFaild();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Gripper and arm positions are read before any gripper motion. The gripper Z
                // reading taken here is used later for the SafeZ decision, even after the claw or
                // XY moves.
                HXAxis gripperZAxis = _grippersComp.Axes.First(axis => axis.Name == currentAxisSet.GripperZAxisName);
                float gripperZ = gripperZAxis.CurrentPosition;
                float armZ = _axesComp.Axes.First(axis => axis.Name == currentAxisSet.ZAxisName).CurrentPosition;
                // The arm Z is returned to 0 only when it is positive and more than 0.01 away. A
                // zero or negative reading leaves the axis where it is.
                if (armZ > 0f && Math.Abs(armZ) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.ZAxisName }, true);
                    stepOk = _axesComp.MoveAbs(currentAxisSet.ZAxisName, 0f, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MoveArmZToSafeFail();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                HXGripper gripper = _grippersComp.GetGripper(currentAxisSet.GripperName);
                HXAxis rotateAxis = _grippersComp.Axes.First(axis => axis.Name == currentAxisSet.GripperRotateAxisName);
                // Whether the rotation is unsafe depends on the gripper's direction setting. With
                // RotateDirection 3, a position below SafeRotatePosition counts as unsafe; with
                // any other value, a position above it counts as unsafe.
                bool rotateUnsafe = gripper.RotateDirection == 3 ? rotateAxis.CurrentPosition < gripper.SafeRotatePosition : rotateAxis.CurrentPosition > gripper.SafeRotatePosition;
                HXAxis armXAxis = _axesComp.GetAxis(currentAxisSet.XAxisName);
                HXAxis armYAxis = _axesComp.GetAxis(currentAxisSet.GripperYAxisName);
                // The over flags need the value to exceed the max by more than 0.01. The under
                // flags fire when the value is less than min + 0.01. For example, with SafeMinX
                // 10, an arm X of 10.005 counts as under and is moved to exactly 10.
                bool targetXOver = paramD.X - gripper.SafeMaxX > 0.01f;
                bool xOver = armXAxis.CurrentPosition - gripper.SafeMaxX > 0.01f;
                bool yOver = armYAxis.CurrentPosition - gripper.SafeMaxY > 0.01f;
                bool targetXUnder = paramD.X - gripper.SafeMinX < 0.01f;
                bool xUnder = armXAxis.CurrentPosition - gripper.SafeMinX < 0.01f;
                bool yUnder = armYAxis.CurrentPosition - gripper.SafeMinY < 0.01f;
                // The gripper is cleared only when its rotation, the target X or the current X/Y
                // is out of its safe window. Under-limit positions alone do not enter this block,
                // but once inside they are corrected along with over-limit ones.
                if (rotateUnsafe || targetXOver || xOver || yOver)
                {
                    // When nothing is being gripped and the hand check reports the expected state,
                    // a claw more than 0.1 from 0 is driven to 0 before any XY or Z move of the
                    // gripper.
                    if (!this.isGriped)
                    {
                        stepOk = _grippersComp.CheckObjectInHand(currentAxisSet.GripperName, false, ref tipMoveFlag, true);
                        if (stepOk && tipMoveFlag)
                        {
                            HXAxis clawAxis = _grippersComp.Axes.First(axis => axis.Name == currentAxisSet.GripperClawAxisName);
                            if (Math.Abs(clawAxis.CurrentPosition) > 0.1)
                            {
                                this.SetCurrentMoveAxisNamesOfGripper(new string[] { currentAxisSet.GripperClawAxisName }, true);
                                stepOk = _grippersComp.MoveClaw(currentAxisSet.GripperName, 0f, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = GripperClawMoveFail();
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }
                    // The arm X and the gripper Y are clamped into the safe window: over moves to
                    // the max, under moves to the min, and a value already inside stays where it
                    // is.
                    if (xOver || yOver || xUnder || yUnder)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName, currentAxisSet.GripperYAxisName }, true);
                        stepOk = _axesComp.MoveAbsXY(currentAxisSet.XAxisName, currentAxisSet.GripperYAxisName,
                            xOver ? gripper.SafeMaxX : xUnder ? gripper.SafeMinX : armXAxis.CurrentPosition,
                            yOver ? gripper.SafeMaxY : yUnder ? gripper.SafeMinY : armYAxis.CurrentPosition, 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MoveArmToSafeAreaFail();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // The gripper Z is sent to SafeZ only for an unsafe rotation or an
                    // out-of-window target X, and only if the earlier reading is more than 0.1
                    // away from SafeZ.
                    if (rotateUnsafe || targetXOver || targetXUnder)
                    {
                        if (Math.Abs(gripperZ - gripper.SafeZ) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { currentAxisSet.GripperZAxisName }, true);
                            stepOk = _grippersComp.MoveZ(currentAxisSet.GripperName, gripper.SafeZ, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = GripperZMoveFail();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }

                // The channel span is adjusted only when it differs from the requested gap by more
                // than 0.01. For example, a current 9.005 against a target 9 causes no move.
                float tipSpacing = paramD.yChannelGapVal;
                float currentSpacing = _tipsComp.GetAxis(currentAxisSet.SpanAxisName).CurrentPosition;
                if (Math.Abs(currentSpacing - tipSpacing) > 0.01)
                {
                    stepOk = _tipsComp.MoveSpan(tipSpacing, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MoveTipSpanFail();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // This is the move over the source. From here the tips operate at the averaged X
                // and the first channel's Y computed earlier.
                this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName, currentAxisSet.YAxisName }, true);
                stepOk = _axesComp.MoveAbsXY(currentAxisSet.XAxisName, currentAxisSet.YAxisName, paramD.X, paramD.Y, 100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = MoveToSourceXYFail();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // raiseHeight is used only in the non-LLD split move. There the tips first go 20
                // above the safe positions (a lower Z value) and then descend to the positions
                // themselves.
                float raiseHeight = 20f;
                bool liquidDetected = false;
                List<string> airTipErrors = new List<string>();
                List<int> hxtipErrors = new List<int>();
                // With LLD, the used tips descend to the precision distance at the scanning speed
                // and then scan for the surface. After the scan, their axis positions become the
                // per-channel liquid levels that replace the configured dispense Z values.
                if (paramD.IsUseLLD)
                {
                    // In the split-move case, every tip goes to the safe positions at speed 100
                    // instead of the scan start. When neither a direct nor a split move is
                    // allowed, the run stops with a height alarm.
                    _tipsComp.CheckSafeMoveZ(airTips, Enumerable.Repeat(paramD.SourceOffsetDistancePrecision, airTips.Count()).ToArray(), ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);
                    if (safeMove_Allow)
                    {
                        this.SetCurrentMoveTipNames(airTips, true);
                        stepOk = _tipsComp.MoveAbsZ(airTips, Enumerable.Repeat(paramD.SourceOffsetDistancePrecision, airTips.Count()).ToArray(), (int)paramD.SourceWellLiquidLevelScanningSpeed);
                    }
                    else if (safeMove_Sep)
                    {
                        this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(currentAxisSet.TipNames, safeMoveTipPosition, 100);
                    }
                    else
                    {
                        result.AlarmInfo = SourceHeightIsOutOfRange() + "," + DispenseValueIsIllegal();
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = SourceHeightIsOutOfRange();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // If any channel's source volume is above 313, LldFifo is set. That flag is
                    // passed into the detection call and switches the count argument from 200 to
                    // 500. The boolean argument before it is true when the total volume is under
                    // 500.
                    bool LldFifo = paramD.SourceMaterialVolume.Any(x => x > 313f);
                    // The scan covers all used tips. alarms comes back with one entry per tip in
                    // airTips order, and any non-zero entry marks a channel whose scan failed.
                    liquidDetected = stepOk = _tipsComp.SOPALiqDet(ref alarms, airTips, paramD.SourceWellLiquidLevelScanningSpeed, paramD.LLDSensitivity, Enumerable.Repeat(paramD.SourceOffsetDistancePrecision, airTips.Count()).ToArray(), Enumerable.Repeat(paramD.SourceOffsetDistanceForSetSensitivity, airTips.Count()).ToArray(), totalVolume < 500f, LldFifo ? 500 : 200, paramD.LLDMode, LldFifo, null);
                    if (!stepOk)
                    {
                        // On failure, the first non-zero alarm becomes the result code, the
                        // failing one-based channel numbers become Details, and one summary is
                        // placed in AlarmCollection. The method does not return here; it retries
                        // and, if still failing, continues with these alarms recorded.
                        for (int i = 0; i < alarms.Length; i++)
                        {
                            if ((int)alarms[i] != 0)
                            {
                                hxtipErrors.Add(paramD.AxesIndex[i]);
                                airTipErrors.Add(airTips.ElementAt(i));
                            }
                        }
                        result.AlarmInfo = HaveTipSOPALiqDetError();
                        result.AlarmCode = alarms.FirstOrDefault(a => (int)a != 0);
                        result.Details = new List<string>(hxtipErrors.Select(errCode => errCode.ToString()));
                        result.AlarmCollection = new List<AlarmSummarize>() { new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) } };
                        AddLog("LLD error tips:" + string.Join(",", hxtipErrors) + " stop");

                        #region 外部TIPS重做
                        // Each retry brings back only the failed tips to the scan start height,
                        // then rescans all used tips. If ScanHeightFifoNum is 0 or less, no retry
                        // happens and the recorded failure stands.
                        for (int j = 0; j < paramD.ScanHeightFifoNum; j++)
                        {
                            this.SetCurrentMoveTipNames(airTipErrors, true);
                            stepOk = _tipsComp.MoveAbsZ(airTipErrors, Enumerable.Repeat(paramD.SourceOffsetDistancePrecision, airTipErrors.Count()).ToArray(), (int)paramD.SourceWellLiquidLevelScanningSpeed);
                            if (!stepOk)
                            {
                                result.AlarmInfo = SourceHeightIsOutOfRange();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            liquidDetected = stepOk = _tipsComp.SOPALiqDet(ref alarms, airTips, paramD.SourceWellLiquidLevelScanningSpeed, paramD.LLDSensitivity, Enumerable.Repeat(paramD.SourceOffsetDistancePrecision, airTips.Count()).ToArray(), Enumerable.Repeat(paramD.SourceOffsetDistanceForSetSensitivity, airTips.Count()).ToArray(), totalVolume < 500f, LldFifo ? 500 : 200, paramD.LLDMode, LldFifo, null);
                            // A successful rescan clears every recorded error, resets the alarm
                            // code to Normal and leaves the loop. Later steps then see an empty
                            // AlarmCollection.
                            if (stepOk)
                            {
                                hxtipErrors.Clear();
                                airTipErrors.Clear();
                                result.AlarmInfo = string.Empty;
                                result.AlarmCode = AlarmCodeType.Normal;
                                result.Details.Clear();
                                result.AlarmCollection.Clear();
                                break;
                            }

                            List<int> hxtipErrorxs = new List<int>();
                            List<string> airTipErrorxs = new List<string>();
                            // Failures are mapped to channels by position. The rescan covers all
                            // used tips, so alarms lines up with airTips.
                            for (int i = 0; i < alarms.Length; i++)
                            {
                                if ((int)alarms[i] != 0)
                                {
                                    hxtipErrorxs.Add(paramD.AxesIndex[i]);
                                    airTipErrorxs.Add(airTips.ElementAt(i));
                                }
                            }
                            hxtipErrors = hxtipErrorxs;
                            airTipErrors = airTipErrorxs;
                            result.AlarmInfo = HaveTipSOPALiqDetError();
                            result.AlarmCode = alarms.FirstOrDefault(a => (int)a != 0);
                            result.Details = new List<string>(hxtipErrors.Select(errCode => errCode.ToString()));
                            result.AlarmCollection = new List<AlarmSummarize>() { new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) } };
                            AddLog(string.Format("LLD error tips:{0}, retry {1}", string.Join(",", hxtipErrors), j + 1));
                            // The interrupt check runs between retries only; it is skipped after
                            // the last attempt. The check after the detection block covers that
                            // case.
                            if (j < paramD.ScanHeightFifoNum - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        #endregion
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // Levels are read from the current positions of the used tips' axes in airTips
                    // order, after a successful scan or after the retries are used up. A tip that
                    // never detected liquid therefore reports wherever it stopped.
                    liquidLevels = airTips.Select(tipName => this._tipsComp.GetAxis(currentAxisSet.TipAxisNames[Array.IndexOf(currentAxisSet.TipNames, tipName)]).CurrentPosition).ToArray();
                    float[] liquidHeights = new float[paramD.AxesIndex.Length];
                    float[] liquidVolumes = new float[paramD.AxesIndex.Length];
                    for (int i = 0; i < paramD.AxesIndex.Length; i++)
                    {
                        // The height is the base Z minus the detected level, and the logged volume
                        // is that height times LiquidFollowRatio. For example, base 120 and level
                        // 95 give a height of 25, which with a ratio of 2 logs 50. The volumes are
                        // only written to the log.
                        liquidHeights[i] = baseZs[i] - liquidLevels[i];
                        liquidVolumes[i] = liquidHeights[i] * paramD.LiquidFollowRatio;
                    }
                    AddLog(string.Concat(new string[] { "Liquid level:", string.Join(",", liquidLevels), ";Height:", string.Join(",", liquidHeights), ";Volume:", string.Join(",", liquidVolumes) }));

                    // This block runs only for a mix without the go-up step where at least one
                    // selector is 0 (relative to the liquid). Each used channel's level plus the
                    // offset must then be inside the tip range.
                    if (paramD.IsUseMix && paramD.MixVolume > 0 && paramD.MixTimes > 0 && !paramD.EnabledGoUpStep && (paramD.SourceGoUpStepHeight == 0 || paramD.PostDispenseGoUpStepHeight == 0))
                    {
                        float mixOffset = 0f;
                        // When both selectors are 0, the larger offset is checked. For example, a
                        // mix offset of 3 and a post-dispense offset of 5 check level + 5.
                        // Otherwise the offset of whichever selector is 0 is used.
                        if (paramD.SourceGoUpStepHeight == 0 && paramD.PostDispenseGoUpStepHeight == 0)
                            mixOffset = Math.Max(paramD.SourceMixOffsetDistance, paramD.PostDispenseGoUpSetp);
                        else if (paramD.SourceGoUpStepHeight == 0)
                            mixOffset = paramD.SourceMixOffsetDistance;
                        else
                            mixOffset = paramD.PostDispenseGoUpSetp;

                        errors.Clear();
                        for (int i = 0; i < paramD.AxesIndex.Length; i++)
                        {
                            errors.Add(new AxisPos(currentAxisSet.TipAxisNames[paramD.AxesIndex[i] - 1], liquidLevels[i] + mixOffset));
                        }
                        if (!this.CheckTipPosIsInRange(errors, result, out result))
                        {
                            return result;
                        }
                    }
                    // From here the detected levels serve as each channel's dispense Z. Mix
                    // heights relative to the liquid and any later use of
                    // SourceMaterialVolumeOffset refer to the surface that was found.
                    paramD.SourceMaterialVolumeOffset = liquidLevels;
                }
                else
                {
                    // Without LLD, the used tips go straight to their configured per-channel
                    // dispense Z at the scanning speed.
                    _tipsComp.CheckSafeMoveZ(airTips, paramD.SourceMaterialVolumeOffset, ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);
                    if (safeMove_Allow)
                    {
                        this.SetCurrentMoveTipNames(airTips, true);
                        stepOk = _tipsComp.MoveAbsZ(airTips, paramD.SourceMaterialVolumeOffset, (int)paramD.SourceWellLiquidLevelScanningSpeed);
                    }
                    else if (safeMove_Sep)
                    {
                        this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                        // The split move first sends every tip of the arm 20 above the safe
                        // positions at speed 100, then lowers only the used tips to those
                        // positions at the scanning speed.
                        stepOk = _tipsComp.MoveAbsZ(currentAxisSet.TipNames, safeMoveTipPosition.Select(z => z - raiseHeight).ToArray(), 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = DispenseHeightIsOutOfRange();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        this.SetCurrentMoveTipNames(airTips, true);
                        stepOk = _tipsComp.MoveAbsZ(airTips, safeMoveTipPosition, (int)paramD.SourceWellLiquidLevelScanningSpeed);
                    }
                    else
                    {
                        result.AlarmInfo = DispenseHeightIsOutOfRange() + "," + DispenseValueIsIllegal();
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = DispenseHeightIsOutOfRange();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // The dynamic-dispense settings are sent to the used tips only when that mode is
                // on. The length checks near the top already ran for any arrays supplied.
                if (paramD.IsUseDynamicDispense)
                {
                    stepOk = this._tipsComp.SetDispenseCheckParam(airTips, paramD.IsUseDynamicDispense, paramD.IsUseSourceTipAirGap, paramD.SourceTipAirGap, paramD.SourceTipMoveDown);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SetDispenseCheckParameterFailure();
                        return result;
                    }
                }

                this.SetCurrentMoveAxisNames(null, true);
                // The pump speeds for aspirate, dispense and partial aspirate are set on the used
                // tips before the main dispense. The mix steps later change the aspirate speed and
                // restore all three afterwards.
                stepOk = this._tipsComp.SetVelocity(airTips, paramD.SpeedOfAspirateMaterial, paramD.SpeedOfDispenseMaterial, paramD.SpeedOfPartialAspirateMaterial);
                if (!stepOk)
                {
                    result.AlarmInfo = DispenseVelocityofMaterialCannotBeLessThanZero();
                    return result;
                }
                // This pause happens after the tips are positioned and the speeds are set, and
                // before the dispense starts.
                Thread.Sleep(paramD.WaitTimeOnSOPALiqScan);

                this.SetCurrentMoveAxisNames(null, true);
                // Fill-up mode dispenses each tip's own current volume, looked up per tip. The
                // second air volume is sent only when mixing is off and it is enabled; otherwise
                // null is passed.
                if (paramD.IsAsFillUp)
                {
                    stepOk = this._tipsComp.Dispense(ref alarms, airTips, airTips.Select(tipName => this._tipsComp.GetTip(tipName).Status.CurrentVolume).ToArray(), paramD.IsUseLLD, paramD.LiquidFollowMode, paramD.LiquidFollowSpeed, paramD.LiquidFollowRatio,
                        (!paramD.IsUseMix && paramD.DispenseEnableSecondAir) ? Enumerable.Repeat(paramD.SecondAirVolume, axisNames.Count()).ToArray() : null, false);
                }
                else
                {
                    // Each channel dispenses its own source volume plus the shared airVolume. For
                    // example, volumes 100 and 80 with airVolume 15 send 115 and 95.
                    stepOk = this._tipsComp.Dispense(ref alarms, airTips, paramD.SourceMaterialVolume.Select(volume => volume + airVolume).ToArray(), paramD.IsUseLLD, paramD.LiquidFollowMode, paramD.LiquidFollowSpeed, paramD.LiquidFollowRatio,
                        (!paramD.IsUseMix && paramD.DispenseEnableSecondAir) ? Enumerable.Repeat(paramD.SecondAirVolume, axisNames.Count()).ToArray() : null, false);
                }

                // On failure, Details lists the hardware channel number of each tip whose alarm is
                // non-zero, matched to airTips by position, and the run stops with the dispense
                // error text.
                if (!stepOk)
                {
                    result.AlarmInfo = HaveTipDispenseError();
                    result.Details = new List<string>();
                    for (int i = 0; i < alarms.Length; i++)
                    {
                        if ((int)alarms[i] != 0)
                            result.Details.Add(this._tipsComp.GetTip(airTips.ElementAt(i)).Channel.ToString());
                    }
                    return result;
                }

                #region 检查压力
                // With pressure LLD enabled, the pressures are polled every 100 ms for up to 30
                // seconds until no channel reads -1. If a -1 is still present, the run fails with
                // a single pLLDDisable summary.
                if (paramD.IsUsepLLD)
                {
                    bool bPressureOk = false;
                    Stopwatch watch = Stopwatch.StartNew();
                    do
                    {
                        Thread.Sleep(100);
                        stepOk = this._tipsComp.GetAirPressureValue(airTips, ref pressures);
                        bPressureOk = pressures.ToList().TrueForAll(pressure => pressure != -1);
                    }
                    while (!bPressureOk && watch.ElapsedMilliseconds < 30000L);
                    if (!bPressureOk)
                    {
                        result.AlarmInfo = HaveTipDispenseError();
                        result.AlarmCollection = new List<AlarmSummarize>() { new AlarmSummarize { AlarmCode = AlarmCodeType.pLLDDisable, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) } };
                        return result;
                    }
                }
                #endregion

                // This wait happens after the dispense and before any mixing, touch-off or
                // retraction.
                Thread.Sleep(paramD.DispenseTipStandbyTimeoutMs);
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // lastMixAspirateSpeed remembers the last aspirate speed sent during mixing, so
                // SetVelocity is called only when the speed has to change. It starts at 0, so the
                // first mix aspirate always sets the speed unless SpeedOfMixAspirate is 0.
                float lastMixAspirateSpeed = 0f;
                if (paramD.IsUseMix && paramD.MixVolume > 0f && paramD.MixTimes > 0)
                {
                    for (int i = 0; i < paramD.MixTimes; i++)
                    {
                        if (paramD.EnabledGoUpStep)
                        {
                            // In go-up step mode, a cycle runs only if the liquid was detected.
                            // With no detection, the loop still counts through MixTimes but moves
                            // no liquid. Aspirate and dispense here follow the liquid, using the
                            // follow settings.
                            if (liquidDetected)
                            {
                                if (lastMixAspirateSpeed != paramD.SpeedOfMixAspirate)
                                {
                                    this.SetCurrentMoveAxisNames(null, true);
                                    stepOk = this._tipsComp.SetVelocity(airTips, paramD.SpeedOfMixAspirate, paramD.SpeedOfDispenseMaterial, paramD.SpeedOfPartialAspirateMaterial);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = DispenseVelocityofTheAirgapCannotBeLessThanZero();
                                        return result;
                                    }
                                    lastMixAspirateSpeed = paramD.SpeedOfMixAspirate;
                                }
                                this.SetCurrentMoveAxisNames(airTips, true);
                                stepOk = _tipsComp.Aspirate(ref alarms, airTips, Enumerable.Repeat(paramD.MixVolume, axisNames.Count()).ToArray(), true, paramD.LiquidFollowMode, paramD.LiquidFollowSpeed, paramD.LiquidFollowRatio, false, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = HaveTipAspirateError();
                                    result.Details = new List<string>();
                                    for (int k = 0; k < alarms.Length; k++)
                                    {
                                        if ((int)alarms[k] != 0)
                                            result.Details.Add(this._tipsComp.GetTip(airTips.ElementAt(k)).Channel.ToString());
                                    }
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                                // The comparison uses the same cached value, so with equal mix
                                // aspirate and mix dispense speeds, SetVelocity is skipped for the
                                // dispense half.
                                if (lastMixAspirateSpeed != paramD.SpeedOfMixDispense)
                                {
                                    this.SetCurrentMoveAxisNames(null, true);
                                    stepOk = this._tipsComp.SetVelocity(airTips, paramD.SpeedOfMixDispense, paramD.SpeedOfDispenseMaterial, paramD.SpeedOfPartialAspirateMaterial);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = DispenseVelocityofTheAirgapCannotBeLessThanZero();
                                        return result;
                                    }
                                    lastMixAspirateSpeed = paramD.SpeedOfMixDispense;
                                }
                                this.SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.Dispense(ref alarms, airTips, Enumerable.Repeat(paramD.MixVolume, axisNames.Count()).ToArray(), true, paramD.LiquidFollowMode, paramD.LiquidFollowSpeed, paramD.LiquidFollowRatio, null, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = ChannelDispenseError();
                                    result.Details = new List<string>();
                                    for (int k = 0; k < alarms.Length; k++)
                                    {
                                        if ((int)alarms[k] != 0)
                                            result.Details.Add(this._tipsComp.GetTip(airTips.ElementAt(k)).Channel.ToString());
                                    }
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        else
                        {
                            // A reposition before aspirate happens on the first cycle, and on
                            // every cycle when the aspirate and dispense heights differ. When the
                            // two selectors and offsets are equal, the tips stay at one height
                            // after the first cycle.
                            if (!(paramD.SourceGoUpStepHeight == paramD.PostDispenseGoUpStepHeight && paramD.SourceMixOffsetDistance == paramD.PostDispenseGoUpSetp) || i == 0)
                            {
                                // The selector chooses the aspirate Z per channel: 1 is top plus
                                // the offset, 2 is bottom minus the offset, and anything else is
                                // the detected level (or the configured dispense Z without LLD)
                                // plus the offset.
                                float[] aspirateZs = paramD.SourceMaterialVolumeOffset;
                                if (paramD.SourceGoUpStepHeight == 1)
                                {
                                    aspirateZs = topZs.Select(z => z + paramD.SourceMixOffsetDistance).ToArray();
                                }
                                else if (paramD.SourceGoUpStepHeight == 2)
                                {
                                    aspirateZs = bottomZs.Select(z => z - paramD.SourceMixOffsetDistance).ToArray();
                                }
                                else
                                {
                                    aspirateZs = (liquidLevels ?? paramD.SourceMaterialVolumeOffset).Select(z => z + paramD.SourceMixOffsetDistance).ToArray();
                                }
                                _tipsComp.CheckSafeMoveZ(airTips, aspirateZs, ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);
                                if (safeMove_Allow)
                                {
                                    this.SetCurrentMoveTipNames(airTips, true);
                                    stepOk = _tipsComp.MoveAbsZ(airTips, aspirateZs, 100);
                                }
                                else if (safeMove_Sep)
                                {
                                    this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(currentAxisSet.TipNames, safeMoveTipPosition, 100);
                                }
                                else
                                {
                                    result.AlarmInfo = SourceHeightIsOutOfRange() + "," + DispenseValueIsIllegal();
                                    return result;
                                }
                                if (!stepOk)
                                {
                                    result.AlarmInfo = SourceHeightIsOutOfRange();
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            if (lastMixAspirateSpeed != paramD.SpeedOfMixAspirate)
                            {
                                this.SetCurrentMoveAxisNames(null, true);
                                stepOk = this._tipsComp.SetVelocity(airTips, paramD.SpeedOfMixAspirate, paramD.SpeedOfDispenseMaterial, paramD.SpeedOfPartialAspirateMaterial);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = DispenseVelocityofTheAirgapCannotBeLessThanZero();
                                    return result;
                                }
                                lastMixAspirateSpeed = paramD.SpeedOfMixAspirate;
                            }
                            this.SetCurrentMoveAxisNames(airTips, true);
                            // In this mode the mix aspirate is called without the liquid-follow
                            // arguments, unlike the go-up step branch.
                            stepOk = _tipsComp.Aspirate(ref alarms, airTips, Enumerable.Repeat(paramD.MixVolume, axisNames.Count()).ToArray(), false, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = HaveTipAspirateError();
                                result.Details = new List<string>();
                                for (int k = 0; k < alarms.Length; k++)
                                {
                                    if ((int)alarms[k] != 0)
                                        result.Details.Add(this._tipsComp.GetTip(airTips.ElementAt(k)).Channel.ToString());
                                }
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            // The tips move to the dispense height only when it differs from the
                            // aspirate height. The dispense Z uses the same selector rule with
                            // PostDispenseGoUpSetp as the offset.
                            if (paramD.SourceGoUpStepHeight != paramD.PostDispenseGoUpStepHeight || paramD.SourceMixOffsetDistance != paramD.PostDispenseGoUpSetp)
                            {
                                float[] dispenseZs = paramD.SourceMaterialVolumeOffset;
                                if (paramD.PostDispenseGoUpStepHeight == 1)
                                {
                                    dispenseZs = topZs.Select(z => z + paramD.PostDispenseGoUpSetp).ToArray();
                                }
                                else if (paramD.PostDispenseGoUpStepHeight == 2)
                                {
                                    dispenseZs = bottomZs.Select(z => z - paramD.PostDispenseGoUpSetp).ToArray();
                                }
                                else
                                {
                                    dispenseZs = (liquidLevels ?? paramD.SourceMaterialVolumeOffset).Select(z => z + paramD.PostDispenseGoUpSetp).ToArray();
                                }
                                _tipsComp.CheckSafeMoveZ(airTips, dispenseZs, ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);
                                if (safeMove_Allow)
                                {
                                    this.SetCurrentMoveTipNames(airTips, true);
                                    stepOk = _tipsComp.MoveAbsZ(airTips, dispenseZs, 100);
                                }
                                else if (safeMove_Sep)
                                {
                                    this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(currentAxisSet.TipNames, safeMoveTipPosition, 100);
                                }
                                else
                                {
                                    result.AlarmInfo = SourceHeightIsOutOfRange() + "," + DispenseValueIsIllegal();
                                    return result;
                                }
                                if (!stepOk)
                                {
                                    result.AlarmInfo = DispenseHeightIsOutOfRange();
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            if (lastMixAspirateSpeed != paramD.SpeedOfMixDispense)
                            {
                                this.SetCurrentMoveAxisNames(null, true);
                                stepOk = this._tipsComp.SetVelocity(airTips, paramD.SpeedOfMixDispense, paramD.SpeedOfDispenseMaterial, paramD.SpeedOfPartialAspirateMaterial);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = DispenseVelocityofTheAirgapCannotBeLessThanZero();
                                    return result;
                                }
                                lastMixAspirateSpeed = paramD.SpeedOfMixDispense;
                            }
                            this.SetCurrentMoveAxisNames(null, true);
                            // The mix dispense is called without liquid following. A failure
                            // reports the channel numbers of the tips with a non-zero alarm.
                            stepOk = _tipsComp.Dispense(ref alarms, airTips, Enumerable.Repeat(paramD.MixVolume, axisNames.Count()).ToArray(), null, false);
                            if (!stepOk)
                            {
                                result.AlarmInfo = ChannelDispenseError();
                                result.Details = new List<string>();
                                for (int k = 0; k < alarms.Length; k++)
                                {
                                    if ((int)alarms[k] != 0)
                                        result.Details.Add(this._tipsComp.GetTip(airTips.ElementAt(k)).Channel.ToString());
                                }
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    // After mixing, the material speeds are restored on the used tips. This runs
                    // only when the mix block ran.
                    this.SetCurrentMoveAxisNames(null, true);
                    stepOk = this._tipsComp.SetVelocity(airTips, paramD.SpeedOfAspirateMaterial, paramD.SpeedOfDispenseMaterial, paramD.SpeedOfPartialAspirateMaterial);
                    if (!stepOk)
                    {
                        result.AlarmInfo = DispenseVelocityofMaterialCannotBeLessThanZero();
                        return result;
                    }
                }

                // Touch-off first brings the used tips up to the source top Z at the touch-tip
                // speed, then moves the arm sideways and back according to TouchTipPosition. A
                // value outside 0 to 4 moves the tips up but makes no sideways move.
                if (paramD.TouchTip)
                {
                    _tipsComp.CheckSafeMoveZ(airTips, Enumerable.Repeat(paramD.SourceTopZ, airTips.Count()).ToArray(), ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);
                    if (safeMove_Allow)
                    {
                        this.SetCurrentMoveTipNames(airTips, true);
                        stepOk = _tipsComp.MoveAbsZ(airTips, Enumerable.Repeat(paramD.SourceTopZ, airTips.Count()).ToArray(), (int)paramD.TouchTipSpeed);
                    }
                    else if (safeMove_Sep)
                    {
                        this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(currentAxisSet.TipNames, safeMoveTipPosition, (int)paramD.TouchTipSpeed);
                    }
                    else
                    {
                        result.AlarmInfo = TouchTipHeightIsOutOfRange() + "," + DispenseValueIsIllegal();
                        return result;
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = TouchTipHeightIsOutOfRange();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // Position 0 moves diagonally by half of PostDispenseSetpHeight scaled by
                    // percentage factors, at speed 30. For example, a height of 4 with a distance
                    // percentage of 50 shifts X by 4 / 2 * 50 * 0.01 = 1. It then waits and
                    // returns to the source X/Y.
                    switch (paramD.TouchTipPosition)
                    {
                        case 0:
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName, currentAxisSet.YAxisName }, true);
                            stepOk = _axesComp.MoveAbsXY(currentAxisSet.XAxisName, currentAxisSet.YAxisName, paramD.X + paramD.PostDispenseSetpHeight / 2f * paramD.SourceDistanceWithOffset * 0.01f,
                                paramD.Y + paramD.PostDispenseSetpHeight / 2f * paramD.SourceHeightWithOffset * 0.01f, 30, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = SetAndMoveAbsMultipleError();
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            Thread.Sleep(paramD.PostDispenseTimeOut);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName, currentAxisSet.YAxisName }, true);
                            stepOk = _axesComp.MoveAbsXY(currentAxisSet.XAxisName, currentAxisSet.YAxisName, paramD.X, paramD.Y, 30, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = SetAndMoveAbsMultipleError();
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        // Positions 1 to 4 are relative strokes of the touch offset along +X, -X,
                        // +Y and -Y. Each one waits PostDispenseTimeOut and moves back by the same
                        // distance, so the arm returns to its starting point.
                        case 1:
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.XAxisName, paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchTipMoveXFail();
                                return result;
                            }
                            Thread.Sleep(paramD.PostDispenseTimeOut);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.XAxisName, -paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = SetAndMoveRelFail();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 2:
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.XAxisName, -paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchTipMoveXFail();
                                return result;
                            }
                            Thread.Sleep(paramD.PostDispenseTimeOut);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.XAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.XAxisName, paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = SetAndMoveRelFail();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 3:
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.YAxisName, paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchTipMoveYFail();
                                return result;
                            }
                            Thread.Sleep(paramD.PostDispenseTimeOut);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.YAxisName, -paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchTipMoveYBackFail();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 4:
                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.YAxisName, -paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchTipMoveYFail();
                                return result;
                            }
                            Thread.Sleep(paramD.PostDispenseTimeOut);
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { currentAxisSet.YAxisName }, true);
                            stepOk = _axesComp.MoveRel(currentAxisSet.YAxisName, paramD.SourceOffsetDistanceForTouchTip, (int)paramD.TouchTipSpeed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = TouchTipMoveYBackFail();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                    }
                }

                // The used tips are lifted back to SourceHeight, or every tip of the arm in the
                // split-move case. If the safety check allows neither, the run fails with the same
                // alarm as a failed lift.
                this._tipsComp.CheckSafeMoveZ(airTips, Enumerable.Repeat(paramD.SourceHeight, airTips.Count()).ToArray(), ref safeMove_Allow, ref safeMove_List, ref safeMove_Sep, ref safeMoveTipPosition);

                if (safeMove_Allow)
                {
                    this.SetCurrentMoveTipNames(airTips, true);
                    stepOk = this._tipsComp.MoveAbsZ(airTips, Enumerable.Repeat(paramD.SourceHeight, airTips.Count()).ToArray(), 100);
                }
                else if (safeMove_Sep)
                {
                    this.SetCurrentMoveTipNames(currentAxisSet.TipNames, true);
                    stepOk = this._tipsComp.MoveAbsZ(currentAxisSet.TipNames, Enumerable.Repeat(paramD.SourceHeight, currentAxisSet.TipNames.Length).ToArray(), 100);
                }
                else
                {
                    result.AlarmInfo = CaptureBlockSafeMov_ZFaild();
                    return result;
                }

                if (!stepOk)
                {
                    result.AlarmInfo = CaptureBlockSafeMov_ZFaild();
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                // AlarmCollection can still be filled here only if the detection retries ran out,
                // because the run continued past that failure. Those recorded alarms decide
                // whether the finished run is reported as Fail.
                if (result.AlarmCollection != null && result.AlarmCollection.Count > 0)
                {
                    bool mustFail;
                    // Failure is forced when LLD is on, tipsNum is 4 and a TipDispenseError is
                    // recorded. Otherwise the run fails only if a SourceLiquidLevelDetectionError
                    // is recorded. Any other recorded code lets the run continue to the success
                    // block with its alarm info still attached.
                    if (!paramD.IsUseLLD || paramD.tipsNum != 4 || !result.AlarmCollection.Exists(x => x.AlarmCode == AlarmCodeType.TipDispenseError))
                    {
                        mustFail = result.AlarmCollection.Exists(x => x.AlarmCode == AlarmCodeType.SourceLiquidLevelDetectionError);
                    }
                    else
                    {
                        mustFail = true;
                    }
                    if (mustFail)
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }
                // stepOk here comes from the final lift, which already returned on failure, so
                // this sets Success and clears the alarm code.
                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk)
                    result.AlarmCode = AlarmCodeType.None;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text with its full stack. Result is left as it
                // is, and the finally block still stops the monitor.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The token is cancelled before waiting, so the monitor loop can see the
                // cancellation and end. Exceptions from the wait, including a cancellation fault,
                // are swallowed so they do not replace the result being returned.
                cts.Cancel();
                try
                {
                    if (moveTask != null)
                    {
                        moveTask.Wait();
                    }
                }
                catch (Exception) { }
                // This log runs on every exit path, including early parameter rejections and
                // exceptions, and records the exact result object that is returned.
                AddLog($"Dispense_Result:{JsonConvert.SerializeObject(result)}");
            }
        }

    }
}
