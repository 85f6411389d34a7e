/*
 * Runs one dispense command on one arm. It validates the request, works out per-tip target points,
 * clears the arm's path by raising tips, homing the arm Z axis and parking the gripper, then moves
 * over the well. From there it can detect liquid, dispenses, and then can mix, touch off and raise
 * the tips to safe height. The local functions declared inside Dispense share the outer Result, t,
 * Alarms and stopError variables, so any helper that fails writes AlarmInfo into the same Result
 * the caller returns. A monitor task runs alongside the motion; the finally block cancels it,
 * waits for it and logs the final Result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DataRWDalDrive;
using Newtonsoft.Json;
using DriverLib.Engine.Machine.X5.CombinedFunction;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// Result.Result is set to Success only in the last lines of the try block, so every early
        /// return in between reports Fail with an AlarmInfo that says which step stopped the run.
        /// </summary>
        public override HxResult Dispense(DispenseMParamSH param)
        {
            DispenseMParamSH inParm = param;
            SetLanguage();
            var Result = new HxResult();
            Result.Information = armInfo + inParm.armId.ToString();
            // Fail is the default from here on: each check and motion step below only has to fill
            // in AlarmInfo and return.
            Result.Result = ResultType.Fail;
            bool t = false;
            bool detected = false;
            bool stopError = false;
            AlarmCodeType[] Alarms = null;
            Task task = null;
            List<string> unmountedTips = null;
            float[] tipsPressure = null;
            var cts = new CancellationTokenSource();
            // Resets the interrupt command held statically on MachineBase before any step of this
            // run is taken.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // Serializing and deserializing gives a separate copy of the request. The rounding and
            // the later rewriting of tipCount, yPosition and dispenseHeights then change only this
            // copy and not the caller's object.
            string json = JsonConvert.SerializeObject(inParm);
            RunningStatusChanged("Dispense request->" + json);
            inParm = JsonConvert.DeserializeObject<DispenseMParamSH>(json);
            // These lines run before the try block. An exception here, for example from a null
            // tipIDs or dispenseHeights array, reaches the caller instead of being turned into
            // AlarmInfo, and the finally block does not run.
            inParm.tipCount = inParm.tipIDs.Length;
            // RoundArray's return value replaces tipSpacing, while RoundValues is called only for
            // its effect on the array it is given. Only dispenseHeights is rounded without a null
            // check.
            inParm.tipSpacing = RoundArray(inParm.tipSpacing);
            if (inParm.dispenseVolume != null) RoundValues(inParm.dispenseVolume);
            RoundValues(inParm.dispenseHeights);
            if (inParm.checkStartPoints != null) RoundValues(inParm.checkStartPoints);
            if (inParm.checkEndPoints != null) RoundValues(inParm.checkEndPoints);
            inParm.runState = 1;
            RunningStatusChanged("Dispense param->" + JsonConvert.SerializeObject(inParm));
            try
            {
                #region all test
                // Machine state checks run in a fixed order: connected, initialized, homed, then
                // emergency stop not pressed. The first one that fails decides the alarm text.
                if (!Connected)
                {
                    Result.AlarmInfo = GetConnectInfo();
                    return Result;
                }
                if (!isInitialize)
                {
                    Result.AlarmInfo = machineIsnotInX;
                    return Result;
                }
                if (!isHome)
                {
                    Result.AlarmInfo = machineIsnotIn0;
                    return Result;
                }
                if (isEMGStop)
                {
                    Result.AlarmInfo = emergencyStopIsPressed;
                    return Result;
                }

                // ArmIds holds arm ids, and _axesComp is indexed one higher than that list. For
                // example, with ArmIds {3, 5} and armId 5, FindIndex gives 1 and armIndex is 2. An
                // id that is not in the list gives -1 + 1 = 0.
                int armIndex = ArmIds.FindIndex(x => x == inParm.armId) + 1;
                var axisSet = (AxisSet)_axesComp[armIndex];
                // The arm is rejected when the component lookup yields null or the 1-based index
                // is beyond ArmNum.
                if (axisSet == null || armIndex > ArmNum)
                {
                    Result.AlarmInfo = CORAssemblytBlockParm;
                    return Result;
                }
                // Checks the sign of the first requested volume and of the shared air gap, excess
                // and mix volumes. Per-tip totals are checked separately once they are built
                // below.
                if (inParm.dispenseVolume[0] < 0f || inParm.airGapVolume < 0f || inParm.excessVolume < 0f || inParm.mixVolume < 0f)
                {
                    Result.AlarmInfo = volumeParameterValueIsError;
                    return Result;
                }

                float[] volumes = new float[inParm.tipCount];
                float[] extraVolumes = new float[inParm.tipCount];
                // Tip ids are 1-based positions in axisSet.Tips. Each selected tip's current
                // content is read so that dispense-all can empty exactly what it holds.
                float[] tipVolumes = inParm.tipIDs.Select((id, index) => _tipsComp.GetTip(axisSet.Tips[id - 1]).CurrentVolume).ToArray();
                // In dispense-all mode both the total and the extra volume equal what each tip
                // currently holds. The actual dispense call in that mode reads CurrentVolume again
                // instead of using these arrays.
                if (inParm.dispenseAll)
                {
                    Array.Copy(tipVolumes, volumes, inParm.tipCount);
                    Array.Copy(tipVolumes, extraVolumes, inParm.tipCount);
                }
                else
                {
                    // extraVolumes starts as zeros and gains the air gap and excess volume for
                    // each enabled option. volumes is the extra plus the requested amount per tip.
                    // For example, air gap 5 and excess 10 with dispenseVolume {50, 20} give
                    // extraVolumes {15, 15} and volumes {65, 35}.
                    if (inParm.useAirGap) extraVolumes = extraVolumes.Select(v => v + inParm.airGapVolume).ToArray();
                    if (inParm.useExcessVolume) extraVolumes = extraVolumes.Select(v => v + inParm.excessVolume).ToArray();
                    volumes = extraVolumes.Select((v, index) => v + inParm.dispenseVolume[index]).ToArray();
                }
                // Negative totals are rounded to two decimals for the message. A total of -1.234
                // becomes the alarm text volumeError + ":-1.23 !", with one trailing space after
                // each listed value.
                var invalidVolumes = volumes.Where((v, index) => v < 0f).Select((v, index) => new { Volume = v, Rounded = (float)Math.Round(v, 2), Index = index }).ToList();
                if (invalidVolumes.Any())
                {
                    var errstr = new StringBuilder();
                    invalidVolumes.ForEach(x => errstr.Append(x.Rounded + " "));
                    Result.AlarmInfo = string.Concat(volumeError, ":", errstr.ToString(), "!");
                    return Result;
                }
                // The height comparisons in this method treat larger Z values as deeper; the
                // safe-height tip filter further down, for example, treats positions greater than
                // safeHeight as below it. So safeHeight may not be deeper than the shallowest
                // requested dispense height.
                if (inParm.safeHeight > inParm.dispenseHeights.Min())
                {
                    Result.AlarmInfo = safeHeightError;
                    return Result;
                }
                // Every spacing value has to be positive, because it feeds the per-tip point
                // calculation and the Y moves.
                if (inParm.tipSpacing.Any(x => x <= 0f))
                {
                    Result.AlarmInfo = parameterError + "tipSpacing";
                    return Result;
                }
                // The per-tip arrays have to line up with tipIDs, since index i in each of them
                // refers to tipIDs[i] everywhere below.
                if (inParm.tipIDs.Length != inParm.dispenseVolume.Length || inParm.tipIDs.Length != inParm.dispenseHeights.Length)
                {
                    Result.AlarmInfo = parameterError + "length";
                    return Result;
                }
                inParm.channelCount = inParm.tipIDs.Length;
                // Detection searches from detectStartHeight down to detectEndHeight, so the start
                // must be the smaller (shallower) value.
                if (inParm.liquidDetect && inParm.detectStartHeight >= inParm.detectEndHeight)
                {
                    Result.AlarmInfo = parameterError + "detectHeight";
                    return Result;
                }
                // A mix that follows the liquid level cannot be combined with any X or Y offset
                // mode.
                if (inParm.liquidDetect && inParm.mixEnabled && inParm.mixFollowLiquid && (inParm.mixOffsetModeX != 0 || inParm.mixOffsetModeY != 0))
                {
                    Result.AlarmInfo = parameterError + "mixFollowLiquid";
                    return Result;
                }
                // Following the liquid during mixing needs a detected liquid level, so it is
                // refused when detection is off.
                if (!inParm.liquidDetect && inParm.mixFollowLiquid)
                {
                    Result.AlarmInfo = parameterError + "liquidDetect";
                    return Result;
                }
                if (inParm.dispenseVelocity <= 0f || inParm.dispenseAcceleration <= 0f || inParm.dispenseDeceleration <= 0f)
                {
                    Result.AlarmInfo = parameterError + "dispenseVelocity";
                    return Result;
                }
                // && binds tighter than ||, so touchVelocity is only required to be positive when
                // touch is enabled.
                if (inParm.zDownVelocity <= 0f || inParm.zUpVelocity <= 0f || inParm.touchEnabled && inParm.touchVelocity <= 0f)
                {
                    Result.AlarmInfo = parameterError + "zVelocity";
                    return Result;
                }
                // Check point arrays are only validated when they are supplied. A null array
                // passes, and a supplied one must have one entry per tip.
                if (inParm.dispenseCheck && (inParm.checkStart || inParm.checkEnd))
                {
                    if (inParm.checkStart && inParm.checkStartPoints != null && inParm.checkStartPoints.Length != inParm.tipCount)
                    {
                        Result.AlarmInfo = parameterError + "checkStartPoints";
                        return Result;
                    }
                    if (inParm.checkEnd && inParm.checkEndPoints != null && inParm.checkEndPoints.Length != inParm.tipCount)
                    {
                        Result.AlarmInfo = parameterError + "checkEndPoints";
                        return Result;
                    }
                }
                #endregion

                #region position calculation
                // The base Y is shifted by a fixed -27 plus the offset GetSpacingOffset returns
                // for these tips and spacings. It is then replaced at once by the first tip's
                // computed Y.
                inParm.yPosition = inParm.yPosition - 27f + GetSpacingOffset(inParm.tipIDs, inParm.tipSpacing);
                Point3D homePoint = new Point3D(inParm.xPosition, inParm.yPosition, inParm.dispenseHeights[0], 0f);
                // Every tip point is computed from the same base point whose Z is
                // dispenseHeights[0]. The dispenseHeights array that replaces the request values
                // therefore comes from CalcTipPoint, not from each tip's own requested height.
                Point3D[] tipPoints = inParm.tipIDs.Select(id => _tipsComp.CalcTipPoint(id, new Point3D(inParm.xPosition, inParm.yPosition, inParm.dispenseHeights[0], 0f), inParm.tipSpacing, true)).ToArray();
                inParm.averageZ = tipPoints.Select(point => point.Z).Average();
                inParm.yPosition = tipPoints[0].Y;
                inParm.dispenseHeights = tipPoints.Select(point => point.Z).ToArray();
                RunningStatusChanged("Dispense points->" + JsonConvert.SerializeObject(inParm));

                // The well top, well bottom and limit heights are projected the same way. This
                // gives per-tip arrays in tipIDs order, which the mix heights, no-liquid fallbacks
                // and depth logging use later.
                Point3D topPoint = new Point3D(inParm.xPosition, inParm.yPosition, inParm.wellTopHeight, 0f);
                Point3D[] topPoints = inParm.tipIDs.Select(id => _tipsComp.CalcTipPoint(id, topPoint, inParm.tipSpacing, true)).ToArray();
                float[] topHeights = topPoints.Select(point => point.Z).ToArray();
                Point3D bottomPoint = new Point3D(inParm.xPosition, inParm.yPosition, inParm.wellBottomHeight, 0f);
                Point3D[] bottomPoints = inParm.tipIDs.Select(id => _tipsComp.CalcTipPoint(id, bottomPoint, inParm.tipSpacing, true)).ToArray();
                float[] bottomHeights = bottomPoints.Select(point => point.Z).ToArray();
                Point3D limitPoint = new Point3D(inParm.xPosition, inParm.yPosition, inParm.limitHeight, 0f);
                Point3D[] limitPoints = inParm.tipIDs.Select(id => _tipsComp.CalcTipPoint(id, limitPoint, inParm.tipSpacing, true)).ToArray();
                float[] limitHeights = limitPoints.Select(point => point.Z).ToArray();
                // Without detection the requested dispense heights stand for the liquid level, so
                // liquid-relative mix heights are taken from them.
                float[] liquidHeights = inParm.dispenseHeights;

                // These lists are used only for the range checks below and are not motion
                // commands. The Y targets cover the first and the last Y axis of the arm, both at
                // the first selected tip's Y.
                var axisPositions = new List<AxisPos>();
                var tipPositions = new List<AxisPos>();
                axisPositions.Add(new AxisPos(axisSet.XAxis, inParm.xPosition));
                tipPositions.Add(new AxisPos(axisSet.TipYAxes[0], tipPoints[0].Y));
                tipPositions.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], tipPoints[0].Y));
                // Only the first tip's total is compared with its MaxVolume; dispense-all is
                // skipped because that volume is already in the tip. For example, 180 requested
                // plus air gap 10 and excess 20 is 210, which exceeds a 200 maximum and reports
                // "name:210" followed by tipVolumeExceeded.
                if (!inParm.dispenseAll)
                {
                    float totalVolume = inParm.dispenseVolume[0];
                    if (inParm.useAirGap) totalVolume += inParm.airGapVolume;
                    if (inParm.useExcessVolume) totalVolume += inParm.excessVolume;
                    HXTip tip = _tipsComp.GetTip(axisSet.Tips[inParm.tipIDs[0] - 1]);
                    if (totalVolume > tip.MaxVolume)
                    {
                        Result.AlarmInfo = string.Format("{0}:{1}", tip.Name, totalVolume) + tipVolumeExceeded;
                        return Result;
                    }
                    if (inParm.mixVolume > tip.MaxVolume)
                    {
                        Result.AlarmInfo = string.Format("{0}:{1}", tip.Name, inParm.mixVolume) + tipVolumeExceeded;
                        return Result;
                    }
                }
                // The touch target is added to the range checks here, before anything moves, so an
                // out-of-range touch fails the whole command up front. The actual touch motion
                // happens after dispensing and mixing.
                if (inParm.touchEnabled)
                {
                    float touchPosition = 0f;
                    Point3D touchPoint = null;
                    switch (inParm.touchMode)
                    {
                        case 0:
                            // Percent offsets are fractions of the well radius. With diameter 6
                            // and touchXPercent 50, the target is xPosition + 3 * 0.5 = xPosition
                            // + 1.5.
                            touchPosition = inParm.xPosition + inParm.wellDiameter / 2f * inParm.touchXPercent * 0.01f;
                            axisPositions.Add(new AxisPos(axisSet.XAxis, touchPosition));
                            touchPosition = inParm.yPosition + inParm.wellDiameter / 2f * inParm.touchYPercent * 0.01f;
                            homePoint = new Point3D(inParm.xPosition, touchPosition, inParm.dispenseHeights[0], 0f);
                            touchPoint = _tipsComp.CalcTipPoint(inParm.tipIDs[0], homePoint, inParm.tipSpacing, false);
                            tipPositions.Add(new AxisPos(axisSet.TipYAxes[0], touchPoint.Y));
                            tipPositions.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], touchPoint.Y));
                            break;
                        case 1:
                            touchPosition = inParm.xPosition + inParm.touchDistance;
                            axisPositions.Add(new AxisPos(axisSet.XAxis, touchPosition));
                            break;
                        case 2:
                            touchPosition = inParm.xPosition - inParm.touchDistance;
                            axisPositions.Add(new AxisPos(axisSet.XAxis, touchPosition));
                            break;
                        case 3:
                            // Y touch targets go through CalcTipPoint with the last argument
                            // false, unlike the dispense points, and only the first tip's
                            // resulting Y is range-checked on both end Y axes.
                            touchPosition = inParm.yPosition + inParm.touchDistance;
                            homePoint = new Point3D(inParm.xPosition, touchPosition, inParm.dispenseHeights[0], 0f);
                            touchPoint = _tipsComp.CalcTipPoint(inParm.tipIDs[0], homePoint, inParm.tipSpacing, false);
                            tipPositions.Add(new AxisPos(axisSet.TipYAxes[0], touchPoint.Y));
                            tipPositions.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], touchPoint.Y));
                            break;
                        case 4:
                            touchPosition = inParm.yPosition - inParm.touchDistance;
                            homePoint = new Point3D(inParm.xPosition, touchPosition, inParm.dispenseHeights[0], 0f);
                            touchPoint = _tipsComp.CalcTipPoint(inParm.tipIDs[0], homePoint, inParm.tipSpacing, false);
                            tipPositions.Add(new AxisPos(axisSet.TipYAxes[0], touchPoint.Y));
                            tipPositions.Add(new AxisPos(axisSet.TipYAxes[_tipsComp.TipsAll.Count() - 1], touchPoint.Y));
                            break;
                    }
                }
                // The helper receives Result and hands it back through out, so a failure returns
                // with the alarm it set.
                if (!CheckAxisPosIsInRange(axisPositions, Result, out Result))
                {
                    return Result;
                }
                // Z targets are checked on the first selected tip's Z axis only: safe height,
                // dispense height, top- and bottom-relative mix heights, and detection end height.
                string firstTipZAxis = axisSet.TipZAxes[inParm.tipIDs[0] - 1];
                tipPositions.Add(new AxisPos(firstTipZAxis, inParm.safeHeight));
                tipPositions.Add(new AxisPos(firstTipZAxis, inParm.dispenseHeights[0]));
                // Mode 1 adds the offset to the well top and mode 2 subtracts it from the well
                // bottom, matching how the mix heights are built later. Mode 0 is liquid-relative
                // and can only be checked once liquid heights are known, after the tips reach
                // dispense height.
                if (inParm.mixEnabled && inParm.mixCount > 0)
                {
                    for (int step = 0; step < inParm.mixStepCount; step++)
                    {
                        if (inParm.mixAspirateModes[step] == 1) tipPositions.Add(new AxisPos(firstTipZAxis, inParm.wellTopHeight + inParm.mixAspirateOffsets[step]));
                        else if (inParm.mixAspirateModes[step] == 2) tipPositions.Add(new AxisPos(firstTipZAxis, inParm.wellBottomHeight - inParm.mixAspirateOffsets[step]));
                        if (inParm.mixDispenseModes[step] == 1) tipPositions.Add(new AxisPos(firstTipZAxis, inParm.wellTopHeight + inParm.mixDispenseOffsets[step]));
                        else if (inParm.mixDispenseModes[step] == 2) tipPositions.Add(new AxisPos(firstTipZAxis, inParm.wellBottomHeight - inParm.mixDispenseOffsets[step]));
                    }
                }
                if (inParm.liquidDetect)
                {
                    tipPositions.Add(new AxisPos(firstTipZAxis, inParm.detectEndHeight));
                }
                if (!CheckTipPosIsInRange(tipPositions, Result, out Result))
                {
                    return Result;
                }
                #endregion

                // The name sequence is a lazy LINQ query, so each Count or ElementAt call
                // enumerates it again. ElementAt(i) matches tipIDs[i] and Alarms[i].
                IEnumerable<string> tipNames = inParm.tipIDs.Select(id => axisSet.Tips[id - 1]);
                // Both the call result and the detected flag must be true. Otherwise the unmounted
                // tips are translated into channel labels for the alarm.
                t = _tipsComp.CheckTipMound(tipNames, true, out detected, out unmountedTips);
                if (!t || !detected)
                {
                    Result.AlarmInfo = string.Concat(tipNotMounted, ":", string.Join(",", ChannelTranslation.ChannelTransStringForm(unmountedTips)));
                    return Result;
                }
                // The monitor starts only after every validation has passed. Earlier returns leave
                // task null, which the finally block's task?.Wait() skips.
                task = Task.Factory.StartNew(() => DispenseMonitor(inParm, cts.Token), cts.Token);

                #region move to safe position
                // Only the count of this sequence is used below; it equals the number of selected
                // tips.
                IEnumerable<string> tipAxisNames = inParm.tipIDs.Select(id => _tipsComp.GetAxis(axisSet.TipZAxes[id - 1])).Select(x => x.Name);
                List<HXAxis> tipZAxes = axisSet.TipZAxes.Select(name => _tipsComp.GetAxis(name)).ToList();
                // Every Z axis of the arm is checked, not only the selected tips. Any tip below
                // safeHeight is raised at speed 100 before X or Y moves. Each axis is mapped back
                // to its tip name by its position in TipZAxes.
                List<HXAxis> lowTipAxes = tipZAxes.FindAll(x => x.Position > inParm.safeHeight);
                IEnumerable<string> lowTipNames = lowTipAxes.Select(x => axisSet.Tips[Array.IndexOf(axisSet.TipZAxes, x.Name)]);
                if (lowTipAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    t = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(inParm.safeHeight, lowTipAxes.Count()).ToArray(), 100);
                    if (!t)
                    {
                        Result.AlarmInfo = gotoSafeHeightFailed;
                        return Result;
                    }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                }

                HXAxis gripperAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperAxisName);
                // The gripper position is read once here. The later home-position comparisons use
                // this snapshot, even after the gripper or the arm has moved.
                float gripperPosition = gripperAxis.Position;
                HXAxis armZAxis = _axesComp.Axes.First(x => x.Name == axisSet.ZAxis);
                // The arm Z axis is driven to 0 only when it is more than 0.01 away from its home
                // position.
                if (Math.Abs(armZAxis.Position - armZAxis.HomePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxis }, true);
                    t = _axesComp.MoveAbs(axisSet.ZAxis, 0f, 100, true, 60);
                    if (!t)
                    {
                        Result.AlarmInfo = armZAxisHomeFailed;
                        return Result;
                    }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                }
                HXGripper gripper = _grippersComp.GetGripper(axisSet.Gripper);
                HXAxis gripperCheckAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperAxisName);
                // The direction setting decides which side of SafePosition counts as unsafe: below
                // it when Direction is 3, above it otherwise.
                bool gripperOutOfSafe = gripper.Direction == 3 ? gripperCheckAxis.Position < gripper.SafePosition : gripperCheckAxis.Position > gripper.SafePosition;
                HXAxis xAxis = _axesComp.GetAxis(axisSet.XAxis);
                HXAxis yAxis = _axesComp.GetAxis(axisSet.YAxis);
                // Each flag means a coordinate, either the target X or the current X or Y, is more
                // than 0.01 past the gripper's avoid coordinate.
                bool targetInGripperArea = inParm.xPosition - gripper.AvoidX > 0.01f;
                bool xInGripperArea = xAxis.Position - gripper.AvoidX > 0.01f;
                bool yInGripperArea = yAxis.Position - gripper.AvoidY > 0.01f;
                if (gripperOutOfSafe | targetInGripperArea | xInGripperArea | yInGripperArea)
                {
                    // When no grip is flagged but the in-hand sensor reports an object, the
                    // gripper Z axis is lifted to 0 if it is more than 0.1 away, before any X or Y
                    // avoidance move.
                    if (!isGriped)
                    {
                        t = _grippersComp.CheckObjectInHand(axisSet.Gripper, false, out detected, true);
                        if (t & detected)
                        {
                            HXAxis gripperZAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperZAxisName);
                            if (Math.Abs(gripperZAxis.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                                t = _grippersComp.MoveAbsZ(axisSet.Gripper, 0f, 100, 30f, 10);
                                if (!t)
                                {
                                    Result.AlarmInfo = gripperZUpFailed;
                                    return Result;
                                }
                                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            }
                        }
                    }
                    // & binds tighter than &&, so this reads ((x or y in area) and target in area)
                    // and gripper away from home. Only the coordinates that are in the area are
                    // pulled back to the avoid values; the other one keeps its current position.
                    if ((xInGripperArea | yInGripperArea) & targetInGripperArea && Math.Abs(gripperPosition - gripper.HomePosition) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxis, axisSet.YAxis }, true);
                        t = _axesComp.MoveAbs(axisSet.XAxis, axisSet.YAxis, xInGripperArea ? gripper.AvoidX : xAxis.Position, yInGripperArea ? gripper.AvoidY : yAxis.Position, 100, true);
                        if (!t)
                        {
                            Result.AlarmInfo = avoidGripperFailed;
                            return Result;
                        }
                        if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                    }
                    // The gripper is parked at its home position when it is outside its safe side
                    // or the target lies in its area, judged by the earlier snapshot.
                    if (gripperOutOfSafe | targetInGripperArea)
                    {
                        if (Math.Abs(gripperPosition - gripper.HomePosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                            t = _grippersComp.MoveAbs(axisSet.Gripper, gripper.HomePosition, 100, 0f, 60);
                            if (!t)
                            {
                                Result.AlarmInfo = gripperMoveFailed;
                                return Result;
                            }
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                        }
                    }
                }
                #endregion

                // Held in a local so the local functions below use the rounded spacing from the
                // copied request.
                float[] tipSpacing = inParm.tipSpacing;

                // Starts an X move at speed 30 without waiting. Callers pair it with WaitXStop so
                // that a Y move can run while X travels. Returns the interrupt-check result when
                // the start succeeds.
                bool MoveXAsync(float position)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                    t = _axesComp.MoveAbsAsync(axisSet.XAxis, position, 30);
                    if (!t)
                    {
                        Result.AlarmInfo = xAxisMoveFailed;
                        Result.Result = ResultType.Fail;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(Result, out Result);
                }

                // Moves every Y axis of the arm so the first tip lands at position with the given
                // spacings. The interrupt check decides the return value after a successful move.
                bool MoveTipsY(float position, int speed)
                {
                    SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                    t = _tipsComp.MoveAbsY(position, tipSpacing, speed);
                    if (!t)
                    {
                        Result.AlarmInfo = yAxisFailed;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(Result, out Result);
                }

                // Succeeds only if the stop wait reports success and sets no stop error. The
                // caller chooses the alarm text, because the same wait closes several different
                // moves.
                bool WaitXStop(string error)
                {
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axisSet.XAxis) }, out stopError, 60, 0, true) | stopError)
                    {
                        Result.AlarmInfo = error;
                        Result.Result = ResultType.Fail;
                        return false;
                    }
                    return true;
                }

                // The Y move is skipped when the first selected tip is within 0.1 of its target
                // and every requested spacing is within 0.1 of the current separation. For
                // example, a current separation of {9, 9, 9} and a request of {9, 9, 9.2} differ
                // by 0.2, so the tips move.
                bool MoveTipsToStart()
                {
                    float[] separation = _tipsComp.tips.SeparationDistance;
                    float firstTipY = _tipsComp.GetAxis(axisSet.TipYAxes[inParm.tipIDs[0] - 1]).Position;
                    bool spacingChanged = false;
                    for (int i = 0; i < tipSpacing.Length; i++)
                    {
                        if (Math.Abs(tipSpacing[i] - separation[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    if (Math.Abs(firstTipY - tipPoints[0].Y) > 0.1 | spacingChanged)
                    {
                        return MoveTipsY(tipPoints[0].Y, 100);
                    }
                    return true;
                }

                // Returns the liquid-relative offset used for range checks. If both sides are
                // liquid-relative, the larger (deeper) offset is used; aspirate 2 and dispense 3
                // give 3. If only one side is mode 0, that side's offset is used. Callers only ask
                // when at least one side is mode 0.
                float MixLiquidOffset(int step)
                {
                    float offset = 0f;
                    if (inParm.mixAspirateModes[step] == 0 && inParm.mixDispenseModes[step] == 0) offset = Math.Max(inParm.mixAspirateOffsets[step], inParm.mixDispenseOffsets[step]);
                    else if (inParm.mixAspirateModes[step] == 0) offset = inParm.mixAspirateOffsets[step];
                    else offset = inParm.mixDispenseOffsets[step];
                    return offset;
                }

                // Moves X and Y only on axes where the aspirate and dispense positions differ,
                // unless force is set. X starts asynchronously, Y moves, then X is awaited, so
                // with no differing axis and no force nothing moves.
                bool MoveToMixPoint(int step, bool aspirateSide, bool force)
                {
                    bool sameX = inParm.mixAspirateXPercents[step] == inParm.mixDispenseXPercents[step];
                    bool sameY = inParm.mixAspirateYPercents[step] == inParm.mixDispenseYPercents[step];
                    float xPercent = aspirateSide ? inParm.mixAspirateXPercents[step] : inParm.mixDispenseXPercents[step];
                    float yPercent = aspirateSide ? inParm.mixAspirateYPercents[step] : inParm.mixDispenseYPercents[step];
                    if (!sameX || force)
                    {
                        if (!MoveXAsync(inParm.xPosition + inParm.wellDiameter / 2f * xPercent * 0.01f)) return false;
                    }
                    if (!sameY || force)
                    {
                        if (!MoveTipsY(tipPoints[0].Y + inParm.wellDiameter / 2f * yPercent * 0.01f, 30)) return false;
                    }
                    if (!sameX || force)
                    {
                        if (!WaitXStop(xyAxisAbnormalStop)) return false;
                    }
                    return true;
                }

                // Sets the mix aspirate and dispense velocities for the step, passing 0 for the
                // other profile values.
                bool SetMixVelocity(int step)
                {
                    SetCurrentMoveAxisNames(null, true);
                    t = _tipsComp.SetVelocity(tipNames, inParm.mixAspirateVelocity[step], 0f, 0f, inParm.mixDispenseVelocity[step], 0f, 0f);
                    if (!t)
                    {
                        Result.AlarmInfo = setMixVelocityFailed;
                        return false;
                    }
                    return true;
                }

                // Aspirates mixVolume once per count entry. follow turns liquid following on or
                // off; the tracking settings come from the request.
                bool MixAspirate(IEnumerable<string> names, int count, bool follow)
                {
                    SetCurrentMoveTipNames(names, true);
                    t = _tipsComp.Aspirate(out Alarms, names, Enumerable.Repeat(inParm.mixVolume, count).ToArray(), follow, inParm.trackingEnabled, inParm.trackingSpeed, inParm.trackingRatio, false, false);
                    if (!t)
                    {
                        Result.AlarmInfo = AspirateFailed;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(Result, out Result);
                }

                // Mirror of MixAspirate that dispenses mixVolume without blow-out.
                bool MixDispense(IEnumerable<string> names, int count, bool follow)
                {
                    SetCurrentMoveTipNames(names, true);
                    t = _tipsComp.Dispense(out Alarms, names, Enumerable.Repeat(inParm.mixVolume, count).ToArray(), follow, inParm.trackingEnabled, inParm.trackingSpeed, inParm.trackingRatio, null, false);
                    if (!t)
                    {
                        Result.AlarmInfo = mixDispenseFailed;
                        return false;
                    }
                    return CheckAndResponseInterruptSignal(Result, out Result);
                }

                // In async mode X starts, the tips move in Y during X travel, and then X is
                // awaited. Otherwise Y is positioned first and X is moved with a blocking call.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                    t = _axesComp.MoveAbsAsync(axisSet.XAxis, inParm.xPosition, 100);
                    if (!t)
                    {
                        Result.AlarmInfo = xAxisFailed;
                        return Result;
                    }
                    if (!MoveTipsToStart()) { return Result; }
                    if (!WaitXStop(xyAxisAbnormalStop)) { return Result; }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                }
                else
                {
                    if (!MoveTipsToStart()) { return Result; }
                    SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                    t = _axesComp.MoveAbs(axisSet.XAxis, inParm.xPosition, 100, true, 60);
                    if (!t)
                    {
                        Result.AlarmInfo = xAxisFailed;
                        return Result;
                    }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                }

                // detectSucceeded stays false when detection is off. The non-following mix then
                // uses the liquid heights without the dispense offset for liquid-relative dispense
                // heights.
                bool detectSucceeded = false;
                var passedTipNames = new List<string>();
                var passedTips = new List<int>();
                var failedTipNames = new List<string>();
                var failedTips = new List<int>();
                // Holds the fallback heights of failed tips in tipIDs order. Follow-mode mixing
                // lowers those tips to these heights before aspirating.
                float[] failedTipHeights = new float[0];

                #region liquid detect
                if (inParm.liquidDetect)
                {
                    // All selected tips first descend to the detection start height at the Z-down
                    // velocity.
                    SetCurrentMoveTipNames(tipNames, true);
                    t = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(inParm.detectStartHeight, tipNames.Count()).ToArray(), (int)inParm.zDownVelocity);
                    if (!t)
                    {
                        Result.AlarmInfo = zAxisFailed;
                        return Result;
                    }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                    // The flag is true when any requested volume is below 2.0. It selects 500
                    // instead of 200 for one detection argument and is also passed on. The volume
                    // flag is true when the largest total is under 500.
                    bool selectedVal = inParm.dispenseVolume.Any(x => x < 2.0f);
                    detectSucceeded = t = _tipsComp.SOPALiqDet(out Alarms, tipNames, inParm.zDownVelocity, inParm.detectSensitivity,
                        Enumerable.Repeat(inParm.detectStartHeight, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(inParm.detectEndHeight, tipNames.Count()).ToArray(),
                        volumes.Max() < 500f, selectedVal ? 500 : 200, inParm.detectThreshold, selectedVal, null);
                    // Alarms is indexed like tipIDs. Every non-NoError entry marks that tip as
                    // failed, and the first such code becomes Result.AlarmCode.
                    if (!t)
                    {
                        for (int i = 0; i < Alarms.Length; i++)
                        {
                            if (Alarms[i] == AlarmCodeType.NoError) continue;
                            failedTips.Add(inParm.tipIDs[i]);
                            failedTipNames.Add(tipNames.ElementAt(i));
                        }
                        Result.AlarmInfo = useSOPDetectionNoLiquid;
                        Result.AlarmCode = Alarms.FirstOrDefault(x => x != AlarmCodeType.NoError);
                        Result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(failedTips.Select(x => x.ToString())));
                        Result.Details = Result.Details.OrderBy(x => x).ToList();
                        // Each failed detection attempt adds its own summary entry, so
                        // AlarmCollection can hold several SOPTipDetect records after retries.
                        Result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = Result.AlarmCode,
                            AlarmInfo = Result.AlarmInfo,
                            Details = new List<string>(Result.Details)
                        });
                        RunningStatusChanged("find clog<->" + string.Join(",", ChannelTranslation.ChannelTransForm(failedTips)));
                        // With no retries, the failed tips are driven straight down to the
                        // detection end height.
                        if (inParm.redetectCount < 1)
                        {
                            SetCurrentMoveTipNames(failedTipNames, true);
                            t = _tipsComp.MoveAbsZ(failedTipNames, Enumerable.Repeat(inParm.detectEndHeight, failedTipNames.Count()).ToArray(), (int)inParm.zDownVelocity);
                            if (!t)
                            {
                                Result.AlarmInfo = zAxisFailed;
                                return Result;
                            }
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                        }
                        // Each retry raises the failed tips back to the start height but runs
                        // detection again on all selected tips. If a retry succeeds, the failure
                        // lists are cleared, AlarmCode becomes Warning, the first SOPTipDetect
                        // summary is removed and the loop ends.
                        for (int i = 0; i < inParm.redetectCount; i++)
                        {
                            SetCurrentMoveTipNames(failedTipNames, true);
                            t = _tipsComp.MoveAbsZ(failedTipNames, Enumerable.Repeat(inParm.detectStartHeight, failedTipNames.Count()).ToArray(), (int)inParm.zDownVelocity);
                            if (!t)
                            {
                                Result.AlarmInfo = zAxisFailed;
                                return Result;
                            }
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            detectSucceeded = t = _tipsComp.SOPALiqDet(out Alarms, tipNames, inParm.zDownVelocity, inParm.detectSensitivity,
                                Enumerable.Repeat(inParm.detectStartHeight, tipNames.Count()).ToArray(),
                                Enumerable.Repeat(inParm.detectEndHeight, tipNames.Count()).ToArray(),
                                volumes.Max() < 500f, selectedVal ? 500 : 200, inParm.detectThreshold, selectedVal, null);
                            if (t)
                            {
                                failedTips.Clear();
                                failedTipNames.Clear();
                                Result.AlarmInfo = string.Empty;
                                Result.AlarmCode = AlarmCodeType.Warning;
                                Result.Details.Clear();
                                var firstAlarm = Result.AlarmCollection.FirstOrDefault(x => x.AlarmCode == AlarmCodeType.SOPTipDetect);
                                if (firstAlarm != null) Result.AlarmCollection.Remove(firstAlarm);
                                break;
                            }
                            // The failure lists are rebuilt from the latest attempt only, so a tip
                            // that failed before and passed now is no longer counted as failed.
                            var failedStepTips = new List<int>();
                            var failedStepNames = new List<string>();
                            for (int j = 0; j < Alarms.Length; j++)
                            {
                                if (Alarms[j] == AlarmCodeType.NoError) continue;
                                failedStepTips.Add(inParm.tipIDs[j]);
                                failedStepNames.Add(tipNames.ElementAt(j));
                            }
                            failedTips = failedStepTips;
                            failedTipNames = failedStepNames;
                            Result.AlarmInfo = useSOPDetectionNoLiquid;
                            Result.AlarmCode = Alarms.FirstOrDefault(x => x != AlarmCodeType.NoError);
                            Result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(failedTips.Select(x => x.ToString())));
                            Result.Details = Result.Details.OrderBy(x => x).ToList();
                            Result.AlarmCollection.Add(new AlarmSummarize()
                            {
                                AlarmCode = Result.AlarmCode,
                                AlarmInfo = Result.AlarmInfo,
                                Details = new List<string>(Result.Details)
                            });
                            RunningStatusChanged(string.Format("find clog:{1}<->{0}", string.Join(",", ChannelTranslation.ChannelTransForm(failedTips)), i + 1));
                            // Between retries only the interrupt signal is checked. After the last
                            // failed retry, for example the second of two, the failed tips are
                            // driven to the detection end height.
                            if (i < inParm.redetectCount - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            }
                            else
                            {
                                SetCurrentMoveTipNames(failedTipNames, true);
                                t = _tipsComp.MoveAbsZ(failedTipNames, Enumerable.Repeat(inParm.detectEndHeight, failedTipNames.Count()).ToArray(), (int)inParm.zDownVelocity);
                                if (!t)
                                {
                                    Result.AlarmInfo = zAxisFailed;
                                    return Result;
                                }
                                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            }
                        }
                        // Passed tips are the set difference, computed separately for ids and
                        // names.
                        passedTips = inParm.tipIDs.Except(failedTips).ToList();
                        passedTipNames = tipNames.Except(failedTipNames).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }

                    // Detected heights are read for every selected tip, failed ones included. They
                    // replace the requested heights that liquidHeights pointed to until now.
                    liquidHeights = tipNames.Select(name => _tipsComp.GetTip(name).DetectedHeight).ToArray();
                    float[] liquidDepths = new float[inParm.tipIDs.Length];
                    float[] followDepths = new float[inParm.tipIDs.Length];
                    // These values are only logged. Depth is the limit height minus the liquid
                    // height, and follow depth scales it by trackingRatio; limit 120, liquid 100
                    // and ratio 0.5 give a depth of 20 and a follow depth of 10.
                    for (int i = 0; i < inParm.tipIDs.Length; i++)
                    {
                        liquidDepths[i] = limitHeights[i] - liquidHeights[i];
                        followDepths[i] = liquidDepths[i] * inParm.trackingRatio;
                    }
                    RunningStatusChanged(string.Concat(new string[]
                    {
                        "liquid heights:", string.Join(",", RoundArray(liquidHeights)),
                        ",depths:", string.Join(",", RoundArray(liquidDepths)),
                        ",follow:", string.Join(",", RoundArray(followDepths))
                    }));

                    // For liquid-relative steps, a tip is out of liquid when its liquid height
                    // plus the step offset is deeper than the request's limitHeight. With limit
                    // 120, liquid 118 and offset 3, 121 > 120, so the tip fails. Tips that already
                    // failed detection are skipped, and each tip is added once.
                    var outOfLiquidTips = new List<int>();
                    if (inParm.mixEnabled && inParm.mixVolume > 0f && inParm.mixCount > 0)
                    {
                        for (int step = 0; step < inParm.mixStepCount; step++)
                        {
                            if (inParm.mixAspirateModes[step] == 0 || inParm.mixDispenseModes[step] == 0)
                            {
                                float offset = MixLiquidOffset(step);
                                for (int i = 0; i < inParm.tipIDs.Length; i++)
                                {
                                    if (inParm.limitHeight < liquidHeights[i] + offset && !failedTips.Contains(inParm.tipIDs[i]) && !outOfLiquidTips.Contains(inParm.tipIDs[i]))
                                        outOfLiquidTips.Add(inParm.tipIDs[i]);
                                }
                            }
                        }
                    }
                    // Out-of-liquid tips join the failed set even when detection itself succeeded,
                    // so detectSucceeded is forced false and the no-liquid action below applies to
                    // them.
                    if (outOfLiquidTips.Count > 0)
                    {
                        detectSucceeded = false;
                        failedTips.AddRange(outOfLiquidTips);
                        failedTips.Sort();
                        failedTipNames = failedTips.Select(id => axisSet.Tips[id - 1]).ToList();
                        passedTips = inParm.tipIDs.Except(failedTips).ToList();
                        passedTipNames = tipNames.Except(failedTipNames).ToList();
                        Result.AlarmInfo = string.Concat(mixHeightOutOfLiquid, ":", string.Join(",", ChannelTranslation.ChannelTransForm(outOfLiquidTips)));
                        Result.AlarmCode = AlarmCodeType.MixHeightOutOfRange;
                        Result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(outOfLiquidTips.Select(x => x.ToString())));
                        Result.Details = Result.Details.OrderBy(x => x).ToList();
                        Result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = Result.AlarmCode,
                            AlarmInfo = Result.AlarmInfo,
                            Details = new List<string>(Result.Details)
                        });
                    }
                    if (!detectSucceeded)
                    {
                        // 0 and 3 raise all tips and stop with different alarms, and any unknown
                        // value stops without moving. 1 and 2 replace failed heights with limit -
                        // 1 or the well top. 4 stops only when no tip passed, otherwise failed
                        // tips use the detection end height. 5 does the same without changing
                        // AlarmCode or Details.
                        switch (inParm.noLiquidAction)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipNames, true);
                                t = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(inParm.safeHeight, tipNames.Count()).ToArray(), 100);
                                Result.AlarmInfo = useSOPDetectionNoLiquid;
                                return Result;
                            case 1:
                                {
                                    Result.AlarmCode = AlarmCodeType.Warning;
                                    Result.Details.Clear();
                                    var firstAlarm = Result.AlarmCollection.FirstOrDefault(x => x.AlarmCode == AlarmCodeType.SOPTipDetect);
                                    if (firstAlarm != null) Result.AlarmCollection.Remove(firstAlarm);
                                    for (int i = 0; i < inParm.tipIDs.Length; i++)
                                        if (failedTips.Contains(inParm.tipIDs[i])) liquidHeights[i] = limitHeights[i] - 1f;
                                    break;
                                }
                            case 2:
                                {
                                    Result.AlarmCode = AlarmCodeType.Warning;
                                    Result.Details.Clear();
                                    var firstAlarm = Result.AlarmCollection.FirstOrDefault(x => x.AlarmCode == AlarmCodeType.SOPTipDetect);
                                    if (firstAlarm != null) Result.AlarmCollection.Remove(firstAlarm);
                                    for (int i = 0; i < inParm.tipIDs.Length; i++)
                                        if (failedTips.Contains(inParm.tipIDs[i])) liquidHeights[i] = topHeights[i];
                                    break;
                                }
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                t = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(inParm.safeHeight, tipNames.Count()).ToArray(), (int)inParm.zUpVelocity);
                                Result.AlarmInfo = noLiquidDetectedStop;
                                return Result;
                            case 4:
                                if (passedTips.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    t = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(inParm.safeHeight, tipNames.Count()).ToArray(), (int)inParm.zUpVelocity);
                                    Result.AlarmInfo = useSOPDetectionNoLiquid;
                                    return Result;
                                }
                                Result.AlarmCode = AlarmCodeType.Warning;
                                Result.Details.Clear();
                                for (int i = 0; i < inParm.tipIDs.Length; i++)
                                    if (failedTips.Contains(inParm.tipIDs[i])) liquidHeights[i] = inParm.detectEndHeight;
                                break;
                            case 5:
                                for (int i = 0; i < inParm.tipIDs.Length; i++)
                                    if (failedTips.Contains(inParm.tipIDs[i])) liquidHeights[i] = inParm.detectEndHeight;
                                break;
                            default:
                                Result.AlarmInfo = noLiquidDetectedStop;
                                return Result;
                        }
                        // Collects the substituted heights of failed tips in tipIDs order for the
                        // follow-mode mix.
                        var failedHeights = new List<float>();
                        for (int i = 0; i < inParm.tipIDs.Length; i++)
                        {
                            if (failedTips.Contains(inParm.tipIDs[i])) failedHeights.Add(liquidHeights[i]);
                        }
                        failedTipHeights = failedHeights.ToArray();
                    }
                    // The tips now dispense at the detected level for passed tips and at the
                    // fallback height for failed ones. The array is shared, not copied.
                    inParm.dispenseHeights = liquidHeights;
                }
                #endregion

                #region dispense
                SetCurrentMoveTipNames(tipNames, true);
                // Tips descend to their per-tip dispense heights at the Z-down velocity before any
                // volume moves.
                t = _tipsComp.MoveAbsZ(tipNames, inParm.dispenseHeights, (int)inParm.zDownVelocity);
                if (!t)
                {
                    Result.AlarmInfo = gotoDispenseHeightFailed;
                    return Result;
                }
                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                // Liquid-relative mix heights are range-checked here, now that liquid heights are
                // known. Each tip is checked on its own Z axis, and follow-liquid mixing is
                // excluded because its height changes as it tracks.
                if (inParm.mixEnabled && inParm.mixVolume > 0f && inParm.mixCount > 0)
                {
                    axisPositions.Clear();
                    for (int step = 0; step < inParm.mixStepCount; step++)
                    {
                        if (!inParm.mixFollowLiquid && (inParm.mixAspirateModes[step] == 0 || inParm.mixDispenseModes[step] == 0))
                        {
                            float offset = MixLiquidOffset(step);
                            for (int i = 0; i < inParm.tipIDs.Length; i++)
                                axisPositions.Add(new AxisPos(axisSet.TipZAxes[inParm.tipIDs[i] - 1], liquidHeights[i] + offset));
                        }
                    }
                    if (!CheckTipPosIsInRange(axisPositions, Result, out Result))
                    {
                        return Result;
                    }
                }
                if (inParm.dispenseCheck)
                {
                    t = _tipsComp.SetDispenseCheckParam(tipNames, inParm.dispenseCheck, inParm.checkStart, inParm.checkStartPoints, inParm.checkEndPoints);
                    if (!t)
                    {
                        Result.AlarmInfo = setDispenseCheckFailed;
                        return Result;
                    }
                }
                // Only the dispense profile is set; the aspirate values are passed as 0.
                SetCurrentMoveAxisNames(null, true);
                t = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, inParm.dispenseVelocity, inParm.dispenseAcceleration, inParm.dispenseDeceleration);
                if (!t)
                {
                    Result.AlarmInfo = setVelFailed;
                    return Result;
                }
                Thread.Sleep(inParm.delayBeforeDispense);
                // In multi-point mode the volume is split evenly: requested 90 plus 10 extra over
                // 4 points is 25 per point. In dispense-all mode each point dispenses whatever the
                // tip holds at that moment, and the final flag is true only for a single point.
                int dispenseTimes = inParm.multiPointDispense ? inParm.multiPointCount : 1;
                for (int i = 0; i < dispenseTimes; i++)
                {
                    if (inParm.multiPointDispense)
                    {
                        // Each point is offset from the well centre by percentages of the radius.
                        // X and Y move together, and X is awaited before dispensing.
                        if (!MoveXAsync(inParm.xPosition + inParm.wellDiameter / 2f * inParm.multiPointXPercents[i] * 0.01f)) { return Result; }
                        if (!MoveTipsY(tipPoints[0].Y + inParm.wellDiameter / 2f * inParm.multiPointYPercents[i] * 0.01f, 30)) { return Result; }
                        if (!WaitXStop(xAxisMoveFailed)) { return Result; }
                    }
                    SetCurrentMoveAxisNames(null, true);
                    // Blow-out volumes are passed only when mixing is off and blow-out is on;
                    // otherwise null is passed.
                    float[] blowOutVolumes = !(inParm.mixEnabled || !inParm.blowOutEnabled) ? Enumerable.Repeat(inParm.blowOutVolume, tipAxisNames.Count()).ToArray() : null;
                    if (inParm.dispenseAll)
                        t = _tipsComp.Dispense(out Alarms, tipNames, tipNames.Select(name => _tipsComp.GetTip(name).CurrentVolume).ToArray(), inParm.liquidDetect, inParm.trackingEnabled, inParm.trackingSpeed, inParm.trackingRatio, blowOutVolumes, !inParm.multiPointDispense);
                    else
                        t = _tipsComp.Dispense(out Alarms, tipNames, inParm.dispenseVolume.Select((volume, index) => (volume + extraVolumes[index]) / dispenseTimes).ToArray(), inParm.liquidDetect, inParm.trackingEnabled, inParm.trackingSpeed, inParm.trackingRatio, blowOutVolumes, false);
                    if (!t)
                    {
                        Result.AlarmInfo = DispenseFailed;
                        Result.Details = new List<string>();
                        // Details lists the index of each tip that reported an alarm, sorted as
                        // strings, so "10" comes before "2".
                        for (int j = 0; j < Alarms.Length; j++)
                        {
                            if (Alarms[j] != AlarmCodeType.NoError)
                            {
                                Result.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(j)).Index.ToString());
                                Result.Details = Result.Details.OrderBy(x => x).ToList();
                            }
                        }
                        return Result;
                    }
                }
                // After a detecting dispense-all, the selected tips are sent to HomeMove.
                if (inParm.liquidDetect && inParm.dispenseAll)
                {
                    t = _tipsComp.HomeMove(tipNames);
                }
                if (inParm.airPressureCheck)
                {
                    bool pressureOk = false;
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    // Polls every 100 ms for up to 30 s until every tip reads below
                    // AirPressPressureMinValue. A timeout fails the run with an
                    // AirPressureCheckError summary.
                    do
                    {
                        Thread.Sleep(100);
                        t = _tipsComp.GetAirPressureValue(tipNames, out tipsPressure);
                        pressureOk = tipsPressure.ToList().TrueForAll(x => x < AirPressPressureMinValue);
                    } while (!pressureOk && stopwatch.ElapsedMilliseconds < 30000L);
                    if (!pressureOk)
                    {
                        Result.AlarmInfo = DispenseFailed;
                        Result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = AlarmCodeType.AirPressureCheckError,
                            AlarmInfo = Result.AlarmInfo,
                            Details = new List<string>(Result.Details).OrderBy(x => x).ToList()
                        });
                        return Result;
                    }
                }
                Thread.Sleep(inParm.delayAfterDispense);
                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                #endregion

                #region mix
                if (inParm.mixEnabled && inParm.mixVolume > 0f && inParm.mixCount > 0)
                {
                    // Each step runs mixCount aspirate-dispense cycles. Cycles go step by step,
                    // and every step ends with the tips still in the well.
                    for (int step = 0; step < inParm.mixStepCount; step++)
                    {
                        for (int cycle = 0; cycle < inParm.mixCount; cycle++)
                        {
                            if (inParm.mixFollowLiquid)
                            {
                                // The aspirate-side X/Y move is forced on every cycle of step 0.
                                // Later steps move only on axes where the two sides differ.
                                if (!MoveToMixPoint(step, true, step == 0)) { return Result; }
                                if (detectSucceeded)
                                {
                                    if (!SetMixVelocity(step)) { return Result; }
                                    if (!MixAspirate(tipNames, tipAxisNames.Count(), true)) { return Result; }
                                }
                                else
                                {
                                    // With partial detection failure, failed tips are first
                                    // lowered to their substituted heights. The no-liquid action
                                    // then picks which tips aspirate with following and which
                                    // without; case 4 aspirates only passed tips.
                                    SetCurrentMoveTipNames(failedTipNames, true);
                                    t = _tipsComp.MoveAbsZ(failedTipNames, failedTipHeights, (int)inParm.zDownVelocity);
                                    if (!t)
                                    {
                                        Result.AlarmInfo = zAxisFailed;
                                        return Result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                                    if (!SetMixVelocity(step)) { return Result; }
                                    if (inParm.noLiquidAction == 1)
                                    {
                                        if (!MixAspirate(passedTipNames, tipAxisNames.Count(), true)) { return Result; }
                                        if (!MixAspirate(failedTipNames, failedTipNames.Count(), false)) { return Result; }
                                    }
                                    else if (inParm.noLiquidAction == 2)
                                    {
                                        if (!MixAspirate(tipNames, tipAxisNames.Count(), true)) { return Result; }
                                    }
                                    else if (inParm.noLiquidAction == 4)
                                    {
                                        if (!MixAspirate(passedTipNames, tipAxisNames.Count(), true)) { return Result; }
                                    }
                                    else if (inParm.noLiquidAction == 5)
                                    {
                                        if (!MixAspirate(passedTipNames, tipAxisNames.Count(), true)) { return Result; }
                                        if (!MixAspirate(failedTipNames, failedTipNames.Count(), false)) { return Result; }
                                    }
                                }
                                if (!MoveToMixPoint(step, false, false)) { return Result; }
                                if (detectSucceeded)
                                {
                                    if (!MixDispense(tipNames, tipAxisNames.Count(), true)) { return Result; }
                                }
                                else
                                {
                                    // The dispense side mirrors the aspirate choice of tips for
                                    // each no-liquid action. Following here uses mixFollowLiquid,
                                    // which is always true inside this branch.
                                    if (inParm.noLiquidAction == 1)
                                    {
                                        if (!MixDispense(passedTipNames, passedTipNames.Count(), inParm.mixFollowLiquid)) { return Result; }
                                        if (!MixDispense(failedTipNames, failedTipNames.Count(), false)) { return Result; }
                                    }
                                    else if (inParm.noLiquidAction == 2)
                                    {
                                        if (!MixDispense(tipNames, tipAxisNames.Count(), inParm.mixFollowLiquid)) { return Result; }
                                    }
                                    else if (inParm.noLiquidAction == 4)
                                    {
                                        if (!MixDispense(passedTipNames, tipAxisNames.Count(), inParm.mixFollowLiquid)) { return Result; }
                                    }
                                    else if (inParm.noLiquidAction == 5)
                                    {
                                        if (!MixDispense(passedTipNames, passedTipNames.Count(), inParm.mixFollowLiquid)) { return Result; }
                                        if (!MixDispense(failedTipNames, failedTipNames.Count(), false)) { return Result; }
                                    }
                                }
                            }
                            else
                            {
                                // Outside follow mode, the X/Y move is forced on the first cycle
                                // of each step. When aspirate and dispense share mode and offset,
                                // the tips stay at one Z height, and Z is only positioned on that
                                // first cycle.
                                if (!MoveToMixPoint(step, true, cycle == 0)) { return Result; }
                                bool sameHeight = inParm.mixAspirateModes[step] == inParm.mixDispenseModes[step] && inParm.mixAspirateOffsets[step] == inParm.mixDispenseOffsets[step];
                                if (!sameHeight || cycle == 0)
                                {
                                    float[] aspirateHeights;
                                    // Mode 1 goes deeper than the well top by the offset, mode 2
                                    // rises above the well bottom by it, and otherwise the offset
                                    // is added to the liquid height. A bottom height of 100 with
                                    // offset 2 gives 98.
                                    if (inParm.mixAspirateModes[step] == 1)
                                        aspirateHeights = topHeights.Select(h => h + inParm.mixAspirateOffsets[step]).ToArray();
                                    else if (inParm.mixAspirateModes[step] == 2)
                                        aspirateHeights = bottomHeights.Select(h => h - inParm.mixAspirateOffsets[step]).ToArray();
                                    else
                                        aspirateHeights = liquidHeights.Select(h => h + inParm.mixAspirateOffsets[step]).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    t = _tipsComp.MoveAbsZ(tipNames, aspirateHeights, (int)inParm.zDownVelocity);
                                    if (!t)
                                    {
                                        Result.AlarmInfo = zAxisFailed;
                                        return Result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                                }
                                if (!SetMixVelocity(step)) { return Result; }
                                SetCurrentMoveTipNames(tipNames, true);
                                t = _tipsComp.Aspirate(out Alarms, tipNames, Enumerable.Repeat(inParm.mixVolume, tipAxisNames.Count()).ToArray(), false, false);
                                if (!t)
                                {
                                    Result.AlarmInfo = AspirateFailed;
                                    return Result;
                                }
                                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                                // The dispense height is built the same way. When detection did
                                // not fully succeed, liquid-relative dispensing uses the liquid
                                // heights without an offset, and the tips move at the Z-up
                                // velocity.
                                if (!sameHeight)
                                {
                                    float[] dispenseHeights;
                                    if (inParm.mixDispenseModes[step] == 1)
                                        dispenseHeights = topHeights.Select(h => h + inParm.mixDispenseOffsets[step]).ToArray();
                                    else if (inParm.mixDispenseModes[step] == 2)
                                        dispenseHeights = bottomHeights.Select(h => h - inParm.mixDispenseOffsets[step]).ToArray();
                                    else
                                        dispenseHeights = !detectSucceeded ? liquidHeights : liquidHeights.Select(h => h + inParm.mixDispenseOffsets[step]).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    t = _tipsComp.MoveAbsZ(tipNames, dispenseHeights, (int)inParm.zUpVelocity);
                                    if (!t)
                                    {
                                        Result.AlarmInfo = gotoDispenseHeightFailed;
                                        return Result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                                }
                                if (!MoveToMixPoint(step, false, false)) { return Result; }
                                SetCurrentMoveTipNames(null, true);
                                t = _tipsComp.Dispense(out Alarms, tipNames, Enumerable.Repeat(inParm.mixVolume, tipAxisNames.Count()).ToArray(), null, false);
                                if (!t)
                                {
                                    Result.AlarmInfo = mixDispenseFailed;
                                    return Result;
                                }
                                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            }
                        }
                    }
                    // After mixing, X and Y return to the well centre and the dispense velocity
                    // profile is restored.
                    if (!MoveXAsync(inParm.xPosition)) { return Result; }
                    if (!MoveTipsY(tipPoints[0].Y, 30)) { return Result; }
                    if (!WaitXStop(xyAxisAbnormalStop)) { return Result; }
                    SetCurrentMoveAxisNames(null, true);
                    t = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, inParm.dispenseVelocity, inParm.dispenseAcceleration, inParm.dispenseDeceleration);
                    if (!t)
                    {
                        Result.AlarmInfo = setVelFailed;
                        return Result;
                    }
                }
                #endregion

                #region touch
                if (inParm.touchEnabled)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // Tips rise to the well top at the touch velocity before the side touch, so
                    // the touch happens at the well rim.
                    t = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(inParm.wellTopHeight, tipNames.Count()).ToArray(), (int)inParm.touchVelocity);
                    if (!t)
                    {
                        Result.AlarmInfo = gotoTouchHeightFailed;
                        return Result;
                    }
                    if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                    switch (inParm.touchMode)
                    {
                        case 0:
                            // Mode 0 moves to absolute offsets built from radius percentages,
                            // waits touchWaitTime, and then returns X and Y to the well centre.
                            if (!MoveXAsync(inParm.xPosition + inParm.wellDiameter / 2f * inParm.touchXPercent * 0.01f)) { return Result; }
                            SetCurrentMoveTipNames(axisSet.TipYAxes, true);
                            t = _tipsComp.MoveAbsY(tipPoints[0].Y + inParm.wellDiameter / 2f * inParm.touchYPercent * 0.01f, tipSpacing, 30);
                            if (!t)
                            {
                                Result.AlarmInfo = yAxisFailed;
                                return Result;
                            }
                            if (!WaitXStop(xyAxisAbnormalStop)) { return Result; }
                            Thread.Sleep(inParm.touchWaitTime);
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            if (!MoveXAsync(inParm.xPosition)) { return Result; }
                            if (!MoveTipsY(tipPoints[0].Y, 30)) { return Result; }
                            if (!WaitXStop(xyAxisAbnormalStop)) { return Result; }
                            break;
                        case 1:
                        case 2:
                            // Modes 1 and 2 make a relative X move of +distance or -distance,
                            // wait, and then move back by the opposite amount.
                            float distance = inParm.touchMode == 1 ? inParm.touchDistance : -inParm.touchDistance;
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                            t = _axesComp.MoveRel(axisSet.XAxis, distance, (int)inParm.touchVelocity, true);
                            if (!t)
                            {
                                Result.AlarmInfo = touchMoveFailed;
                                return Result;
                            }
                            Thread.Sleep(inParm.touchWaitTime);
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxis }, true);
                            t = _axesComp.MoveRel(axisSet.XAxis, -distance, (int)inParm.touchVelocity, true);
                            if (!t)
                            {
                                Result.AlarmInfo = xWaitConstantFailed;
                                return Result;
                            }
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            break;
                        case 3:
                            // Modes 3 and 4 shift Y by touchDistance. The sign flips when
                            // IsReverseY is set, and the tips then return to the start Y.
                            if (!MoveTipsY(tipPoints[0].Y + (IsReverseY ? -1f : 1f) * inParm.touchDistance, 30)) { return Result; }
                            Thread.Sleep(inParm.touchWaitTime);
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            if (!MoveTipsY(tipPoints[0].Y, 30)) { return Result; }
                            break;
                        case 4:
                            if (!MoveTipsY(tipPoints[0].Y + (IsReverseY ? 1f : -1f) * inParm.touchDistance, 30)) { return Result; }
                            Thread.Sleep(inParm.touchWaitTime);
                            if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                            if (!MoveTipsY(tipPoints[0].Y, 30)) { return Result; }
                            break;
                    }
                }
                #endregion

                SetCurrentMoveTipNames(tipNames, true);
                // Every selected tip ends at safe height at the Z-up velocity before the final
                // verdict.
                t = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(inParm.safeHeight, tipNames.Count()).ToArray(), (int)inParm.zUpVelocity);
                if (!t)
                {
                    Result.AlarmInfo = gotoSafeHeightFailed;
                    return Result;
                }
                if (!CheckAndResponseInterruptSignal(Result, out Result)) { return Result; }
                if (Result.AlarmCollection != null && Result.AlarmCollection.Count > 0)
                {
                    bool failed;
                    // Any recorded alarm other than SOPTipDetect fails the run. With detection on,
                    // action 4 and an SOPTipDetect entry present, the run fails regardless.
                    // Otherwise the run goes on to success even with SOPTipDetect entries.
                    if (!inParm.liquidDetect || inParm.noLiquidAction != 4 || !Result.AlarmCollection.Exists(x => x.AlarmCode == AlarmCodeType.SOPTipDetect))
                        failed = Result.AlarmCollection.Exists(x => x.AlarmCode != AlarmCodeType.SOPTipDetect);
                    else
                        failed = true;
                    if (failed)
                    {
                        Result.Result = ResultType.Fail;
                        return Result;
                    }
                }
                // A successful last move sets Success and replaces any Warning code with NoError.
                Result.Result = t ? ResultType.Success : ResultType.Fail;
                if (t)
                    Result.AlarmCode = AlarmCodeType.NoError;
                return Result;
            }
            catch (Exception ex)
            {
                // The exception text becomes AlarmInfo, and Result.Result is not changed here.
                Result.AlarmInfo = ex.ToString();
                return Result;
            }
            finally
            {
                // Cancelling first lets the monitor finish, and any exception from Wait, such as
                // one from the cancellation, is swallowed so the completion log is always written.
                cts.Cancel();
                try
                {
                    task?.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the final Result as JSON for every path inside the try block, whether it
                // returned normally, early or through the catch.
                RunningStatusChanged("Dispense done->" + JsonConvert.SerializeObject(Result));
            }
        }
    }
}
