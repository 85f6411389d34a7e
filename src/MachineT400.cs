/*
 * Runs one aspirate operation on one arm as a single blocking call that returns an HxResult.
 * Aspirate validates a JSON-copied parameter set and swaps the requested surface coordinates for
 * taught per-tip points. It range-checks the targets and then drives the hardware in a fixed
 * order: lift, gripper avoid pose, Y/separation and X positioning, optional liquid level detection
 * with retries, mixing, the main aspiration, return dispense, hop and air gaps. Most steps are
 * followed by an interrupt check that can end the call early. A background task reports tip axis
 * positions every 100 ms until the finally block cancels it, and CollectAlarmDetails and
 * AddAlarmSummary turn per-tip alarm codes into tip IDs and recorded summaries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// 抽液
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>HxResult</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Aspirate(AspirateMParamSH param)
        {
            var paramInput = param;

            SetLanguage();

            // The result starts as Fail with the arm ID in Information. Every early return below
            // therefore reports failure, and only the final block can switch it to Success.
            HxResult result = new HxResult();
            result.Information = "Arm: " + paramInput.ArmID.ToString();
            result.Result = ResultType.Fail;
            // checkResult carries the outcome of the most recent hardware call and decides the
            // final Result. isExistTip is reused as the out flag of both the tip presence check
            // and the gripper object check.
            bool checkResult = false;
            bool isExistTip = false;
            // The tip component's aspirate, dispense and detection calls fill alarmCodes. The
            // failure handling reads it index by index against the tip names passed to the same
            // call.
            AlarmCodeType[] alarmCodes = null;
            List<string> noTipNames = null;
            // The polling task and its cancellation source are created before the try block. This
            // lets the finally block cancel and wait for the task on every exit path, including
            // the early returns.
            Task task = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears the shared static interrupt command at the start, so a value left there by an
            // earlier operation is not acted upon during this call.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // Serializes the caller's parameters for the debug log and deserializes them into a
            // new instance. RunMode and the coordinates rewritten below then change this copy, not
            // the object the caller holds.
            var objectAspirateMethod = JsonConvert.SerializeObject(paramInput);
            _log.Debug("Aspirate param: " + objectAspirateMethod);
            paramInput = JsonConvert.DeserializeObject<AspirateMParamSH>(objectAspirateMethod);
            // RunMode is set to 1 on the copy, whatever value the caller sent.
            paramInput.RunMode = 1;

            try
            {
                // Machine-state preconditions checked in order: connected, initialized, homed and
                // isEMGStop not set. Each failure returns the localized message for its own
                // resource key.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166011");
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166012");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166013");
                    return result;
                }

                // FindIndex is zero-based and yields -1 when ArmID is absent, so adding one gives
                // a one-based arm index, or 0. For example, ArmIds [3, 5] with ArmID 5 gives 2.
                int armIndex = this.ArmIds.FindIndex(x => x == paramInput.ArmID) + 1;
                AxisSet axisSet = _axesComp.GetSet(armIndex);

                // Rejects a missing axis set or an index beyond ArmNum. GetSet is called just
                // before this check, so it receives the unchecked index.
                if (axisSet == null || armIndex > this.ArmNum)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166019");
                    return result;
                }

                // This code treats larger Z as further down: liquid height is later computed as
                // limit Z minus detected Z. So StartZBeforeAspirator, the travel height, must be
                // at or above every requested surface, meaning not greater than the smallest
                // SucceedSurfaceZs entry.
                if (paramInput.StartZBeforeAspirator > paramInput.SucceedSurfaceZs.Min())
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166026");
                    return result;
                }

                // Rejects a negative first aspirate volume, a negative leading or trailing gap, or
                // a negative mix volume.
                if (paramInput.AspVolumes[0] < 0 ||
                    paramInput.LeadingAirGap < 0 ||
                    paramInput.TrailingAirGap < 0 ||
                    paramInput.MixVolume < 0)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166050");
                    return result;
                }

                // Air gaps and excess/return volumes are mutually exclusive. Any enabled leading
                // or trailing gap combined with any enabled excess or return volume is refused.
                if ((paramInput.HasLeadingAirGap || paramInput.HasTrailingAirGap) &&
                    (paramInput.HasExcessVolume || paramInput.HasReturnVolume))
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166048");
                    return result;
                }

                // An empty or null tip selection is refused before the per-tip arrays are indexed
                // by tip ID below.
                if (paramInput.TipIDs == null || paramInput.TipIDs.Length == 0)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166063"));
                    return result;
                }

                // Every separation distance must be non-negative. The whole array is passed to
                // each pose and Y-separation call below.
                if (paramInput.SeparationDistances.Any(x => x < 0))
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166055"));
                    return result;
                }

                // TipIDs, AspVolumes and SucceedSurfaceZs are indexed together by position
                // throughout the method, so all three lengths must match.
                if (paramInput.TipIDs.Length != paramInput.AspVolumes.Length ||
                    paramInput.TipIDs.Length != paramInput.SucceedSurfaceZs.Length)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166001"));
                    return result;
                }

                // TipCount is derived from the validated selection rather than taken from the
                // caller.
                paramInput.TipCount = paramInput.TipIDs.Length;

                // With detection on, DetectStartZ must be smaller than DetectEndZ, so the search
                // range is neither empty nor reversed.
                if (paramInput.IsSOPAL && paramInput.DetectStartZ >= paramInput.DetectEndZ)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166058"));
                    return result;
                }

                // A following mix is accepted only with detection on and with both mix Z modes at
                // 0. Mode 0 positions relative to the detected surface.
                if (paramInput.IsSOPAL && paramInput.IsMix && paramInput.IsMixFollow && (paramInput.MixAspZMode != 0 || paramInput.MixDispZMode != 0))
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166062"));
                    return result;
                }

                // Without detection there is no detected surface to follow, so IsMixFollow is
                // refused.
                if (!paramInput.IsSOPAL && paramInput.IsMixFollow)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166064"));
                    return result;
                }

                // Aspirate velocity, acceleration and deceleration must be positive, because
                // SetVelocity writes them to the tips before aspiration.
                if (paramInput.AspV <= 0 ||
                    paramInput.AspA <= 0 ||
                    paramInput.AspD <= 0)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166047"));
                    return result;
                }

                // DetectSpeed and DetectAcc must be positive even when IsSOPAL is off, because
                // DetectSpeed is also the speed of the plain Z moves to the surface. HopSpeed is
                // checked only when HasDownHop is set.
                if (paramInput.DetectSpeed <= 0 || paramInput.DetectAcc <= 0 ||
                    (paramInput.HasDownHop && paramInput.HopSpeed <= 0))
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166822", ResourceCulture.GetContent("166046"));
                    return result;
                }

                // Starting XY point built from the caller's surface values. The Y-direction hop
                // modes rebuild it with a shifted Y to compute the first tip's pose at the hop
                // target.
                Point3D aspirateXYSucceedPoint = new Point3D(paramInput.SucceedSurfaceX, paramInput.SucceedSurfaceY, paramInput.SucceedSurfaceZs[0], 0f);

                // Replaces the requested surface with taught points, indexing PointFs by tip ID
                // minus one. X becomes the mean X of the selected tips, the scalar Z comes from
                // the first tip, and SucceedSurfaceZs comes from each tip. Example: tips 1 and 2
                // taught at X 100 and 102 give X 101. SucceedSurfaceY keeps the caller's value.
                Point3D[] aspTipsSurfacePoints = paramInput.TipIDs.Select(x => this.PointFs[x - 1]).ToArray();
                paramInput.SucceedSurfaceX = aspTipsSurfacePoints.Average(p => p.X);
                paramInput.SucceedSurfaceZ = aspTipsSurfacePoints[0].Z;
                paramInput.SucceedSurfaceZs = aspTipsSurfacePoints.Select(p => p.Z).ToArray();

                _log.Debug("Aspirate param after positioning: " + JsonConvert.SerializeObject(paramInput));

                // Per-tip surface Z: one base point at the first tip's taught Z is converted to
                // each tip's axis pose with the requested separations, and only Z is kept. The
                // same pattern gives the bottom and MaxZ arrays below. These feed mix heights,
                // detection-failure fallbacks and liquid height.
                Point3D surfaceBasePoint = new Point3D(paramInput.SucceedSurfaceX, paramInput.SucceedSurfaceY, paramInput.SucceedSurfaceZ, 0f);
                Point3D[] surfaceTipPoints = paramInput.TipIDs.Select(x => _tipsComp.GetAxisPose(x, surfaceBasePoint, paramInput.SeparationDistances, false)).ToArray();
                float[] surfaceTipZs = surfaceTipPoints.Select(p => p.Z).ToArray();

                Point3D bottomBasePoint = new Point3D(paramInput.SucceedSurfaceX, paramInput.SucceedSurfaceY, paramInput.BottomZ, 0f);
                Point3D[] bottomTipPoints = paramInput.TipIDs.Select(x => _tipsComp.GetAxisPose(x, bottomBasePoint, paramInput.SeparationDistances, false)).ToArray();
                float[] bottomTipZs = bottomTipPoints.Select(p => p.Z).ToArray();

                // limitTipZs is each tip's pose at MaxZ. Liquid height is measured from this value
                // to the detected surface.
                Point3D limitBasePoint = new Point3D(paramInput.SucceedSurfaceX, paramInput.SucceedSurfaceY, paramInput.MaxZ, 0f);
                Point3D[] limitTipPoints = paramInput.TipIDs.Select(x => _tipsComp.GetAxisPose(x, limitBasePoint, paramInput.SeparationDistances, false)).ToArray();
                float[] limitTipZs = limitTipPoints.Select(p => p.Z).ToArray();

                // detectedZs stays null unless detection runs. The non-follow mix heights then
                // fall back to SucceedSurfaceZs.
                float[] detectedZs = null;

                // Largest load a tip carries in one draw: the first aspirate volume plus every
                // enabled gap and extra, checked against the first selected tip's MaxVolume only.
                // Example: 100 with a 10 leading and 5 trailing gap gives 115.
                float checkVolume = paramInput.AspVolumes[0];
                if (paramInput.HasLeadingAirGap) checkVolume += paramInput.LeadingAirGap;
                if (paramInput.HasTrailingAirGap) checkVolume += paramInput.TrailingAirGap;
                if (paramInput.HasExcessVolume) checkVolume += paramInput.ExcessVolume;
                if (paramInput.HasReturnVolume) checkVolume += paramInput.ReturnVolume;

                // TipNames is indexed by tip ID minus one, the same one-based convention used for
                // PointFs and ZAxisNames.
                HXTip firstTip = _tipsComp.GetTip(axisSet.TipNames[paramInput.TipIDs[0] - 1]);
                if (checkVolume > firstTip.MaxVolume)
                {
                    result.AlarmInfo = string.Format("Tip {0}: aspirate volume {1} ", firstTip.Name, checkVolume) + "exceeds the maximum volume of the tip.";
                    return result;
                }

                // During mixing the tip holds the mix volume plus any leading gap already drawn,
                // so that sum must also fit the tip. checkVolume keeps this value for the rest of
                // the method.
                checkVolume = paramInput.HasLeadingAirGap ? paramInput.LeadingAirGap + paramInput.MixVolume : paramInput.MixVolume;
                if (checkVolume > firstTip.MaxVolume)
                {
                    result.AlarmInfo = string.Format("Tip {0}: mix volume {1} ", firstTip.Name, paramInput.MixVolume) + "exceeds the maximum volume of the tip.";
                    return result;
                }

                // Targets collected for range checks before anything moves: axisMaxPoses for the
                // arm's X axis and tipMaxPoses for tip axes. One axis may appear several times,
                // once per position the run will reach.
                List<AxisPos> axisMaxPoses = new List<AxisPos>();
                List<AxisPos> tipMaxPoses = new List<AxisPos>();

                axisMaxPoses.Add(new AxisPos(axisSet.XAxisName, paramInput.SucceedSurfaceX));

                // The first AxisNames entry receives a Y value from the first selected tip's
                // taught point. The entry at index TipsAll count minus one receives that point's
                // Extend.
                tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[0], aspTipsSurfacePoints[0].Y));
                tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[_tipsComp.TipsAll.Count() - 1], aspTipsSurfacePoints[0].Extend));

                // Adds hop targets to the range checks. Mode 0 shifts X and Y by a percentage of
                // the well radius. Modes 1 and 2 shift X by plus or minus HopHeight, and modes 3
                // and 4 shift Y by plus or minus HopHeight. Other mode values add no target.
                if (paramInput.HasDownHop)
                {
                    float hopValue = 0;
                    Point3D aspSucPoint = null;
                    switch (paramInput.HopMode)
                    {
                        case 0:
                            // Example: X 100, WellDiameter 8 and HopXPercent 50 give 100 + 4 × 50
                            // × 0.01 = 102.
                            hopValue = paramInput.SucceedSurfaceX + paramInput.WellDiameter / 2f * paramInput.HopXPercent * 0.01f;
                            axisMaxPoses.Add(new AxisPos(axisSet.XAxisName, hopValue));
                            hopValue = paramInput.SucceedSurfaceY + paramInput.WellDiameter / 2f * paramInput.HopYPercent * 0.01f;
                            // The Y shift is checked through the first tip's pose at the shifted
                            // point, because Y is driven on the tip axes rather than on the arm's
                            // X axis.
                            aspirateXYSucceedPoint = new Point3D(paramInput.SucceedSurfaceX, hopValue, paramInput.SucceedSurfaceZs[0], 0f);
                            aspSucPoint = _tipsComp.GetAxisPose(paramInput.TipIDs[0], aspirateXYSucceedPoint, paramInput.SeparationDistances, false);
                            tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[0], aspSucPoint.Y));
                            tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[_tipsComp.TipsAll.Count() - 1], aspSucPoint.Extend));
                            break;
                        case 1:
                            hopValue = paramInput.SucceedSurfaceX + paramInput.HopHeight;
                            axisMaxPoses.Add(new AxisPos(axisSet.XAxisName, hopValue));
                            break;
                        case 2:
                            hopValue = paramInput.SucceedSurfaceX - paramInput.HopHeight;
                            axisMaxPoses.Add(new AxisPos(axisSet.XAxisName, hopValue));
                            break;
                        case 3:
                            hopValue = paramInput.SucceedSurfaceY + paramInput.HopHeight;
                            aspirateXYSucceedPoint = new Point3D(paramInput.SucceedSurfaceX, hopValue, paramInput.SucceedSurfaceZs[0], 0f);
                            aspSucPoint = _tipsComp.GetAxisPose(paramInput.TipIDs[0], aspirateXYSucceedPoint, paramInput.SeparationDistances, false);
                            tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[0], aspSucPoint.Y));
                            tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[_tipsComp.TipsAll.Count() - 1], aspSucPoint.Extend));
                            break;
                        case 4:
                            hopValue = paramInput.SucceedSurfaceY - paramInput.HopHeight;
                            aspirateXYSucceedPoint = new Point3D(paramInput.SucceedSurfaceX, hopValue, paramInput.SucceedSurfaceZs[0], 0f);
                            aspSucPoint = _tipsComp.GetAxisPose(paramInput.TipIDs[0], aspirateXYSucceedPoint, paramInput.SeparationDistances, false);
                            tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[0], aspSucPoint.Y));
                            tipMaxPoses.Add(new AxisPos(axisSet.AxisNames[_tipsComp.TipsAll.Count() - 1], aspSucPoint.Extend));
                            break;
                    }
                }

                // When the helper reports false, the alarm is already written into the result it
                // hands back, and that result is returned as is.
                if (!CheckAxisPosIsInRange(axisMaxPoses, result, out result))
                {
                    return result;
                }

                string[] axisNames = axisSet.ZAxisNames;

                // Z targets are checked on the first selected tip's Z axis only: travel height,
                // surface, mix heights for modes 1 and 2, and, with detection, DetectEndZ.
                tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.StartZBeforeAspirator));

                tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.SucceedSurfaceZs[0]));

                // Mix mode 1 means surface plus offset and mode 2 means bottom minus offset. Mode
                // 0 depends on the detected surface, so it is range-checked after detection
                // instead.
                if (paramInput.IsMix && paramInput.MixTimes > 0)
                {
                    if (paramInput.MixAspZMode == 1)
                        tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.SucceedSurfaceZ + paramInput.MixAspZOffset));
                    else if (paramInput.MixAspZMode == 2)
                        tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.BottomZ - paramInput.MixAspZOffset));

                    if (paramInput.MixDispZMode == 1)
                        tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.SucceedSurfaceZ + paramInput.MixDispZOffset));
                    else if (paramInput.MixDispZMode == 2)
                        tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.BottomZ - paramInput.MixDispZOffset));
                }

                if (paramInput.IsSOPAL)
                {
                    tipMaxPoses.Add(new AxisPos(axisNames[paramInput.TipIDs[0] - 1], paramInput.DetectEndZ));
                }

                if (!this.CheckTipPosIsInRange(tipMaxPoses, result, out result))
                {
                    return result;
                }

                // Tip names for the selection in TipIDs order. This is a deferred LINQ query,
                // re-evaluated at each use. Alarm codes returned for calls on it are matched
                // against this order.
                IEnumerable<string> tipNames = paramInput.TipIDs.Select(x => axisSet.TipNames[x - 1]);
                // Confirms that the selected tips are present. A false result, or no tip found,
                // returns with the missing names from noTipNames in the message.
                checkResult = this._tipsComp.CheckTipMound(tipNames, true, ref isExistTip, ref noTipNames);
                if (!checkResult || !isExistTip)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166006", string.Join(",", noTipNames));
                    return result;
                }

                // Background reporter: until cancelled, it reads the selected tips' axis positions
                // every 100 ms and passes them to TipAxisPosChanged when a handler is set. It runs
                // alongside all the motions below, and the finally block stops it.
                task = Task.Factory.StartNew(() =>
                {
                    while (!cts.IsCancellationRequested)
                    {
                        if (paramInput.TipAxisPosChanged != null)
                        {
                            float[] axisPoses = this._tipsComp.GetAxisPosesForTips(paramInput.TipIDs);
                            paramInput.TipAxisPosChanged(axisPoses, null);
                        }
                        Thread.Sleep(100);
                    }
                }, cts.Token);

                // Used only through Count(), which equals the number of selected tips, to size the
                // repeated volume arrays passed to aspirate and dispense.
                IEnumerable<string> tipZAxisNames = paramInput.TipIDs.Select(x => _tipsComp.GetAxis(axisSet.ZAxisNames[x - 1])).Select(a => a.Name);
                // Considers every Z axis in the arm set, not only the selected tips, and lifts any
                // whose commanded position is greater than the travel height. Example: StartZ 50
                // with axes at 20 and 80 lifts only the second.
                List<HXAxis> axes = axisSet.ZAxisNames.Select(n => _tipsComp.GetAxis(n)).ToList();

                List<HXAxis> zAxes = axes.FindAll(a => a.CommandPosition > paramInput.StartZBeforeAspirator);

                // Maps each such axis back to its tip name through its position in ZAxisNames,
                // because MoveAbsZ takes tip names.
                IEnumerable<string> zAxesNames = zAxes.Select(a => axisSet.TipNames[Array.IndexOf(axisSet.ZAxisNames, a.Name)]);

                if (zAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(zAxesNames, true);
                    checkResult = this._tipsComp.MoveAbsZ(zAxesNames, Enumerable.Repeat(paramInput.StartZBeforeAspirator, zAxes.Count()).ToArray(), 100);
                    if (!checkResult)
                    {
                        result.AlarmInfo = ResourceCulture.GetContent("166009");
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Reads the gripper rotation before anything moves. It is compared with
                // AvoidRotate when the gripper is parked below.
                HXAxis rotateAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperRotateAxisName);
                float rotatePos = rotateAxis.CommandPosition;
                float zAxisPos = _axesComp.Axes.First(x => x.Name == axisSet.ZAxisName).CommandPosition;
                // Retracts the arm Z axis to 0 when its commanded value is greater than 0.01. The
                // two conditions together amount to that single test.
                if (zAxisPos > 0f && Math.Abs(zAxisPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.ZAxisName }, true);
                    checkResult = _axesComp.MoveAbs(axisSet.ZAxisName, 0f, 100, true, 60);
                    if (!checkResult)
                    {
                        result.AlarmInfo = ResourceCulture.GetContent("166004");
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // When the target X lies beyond the gripper's AvoidX, the gripper goes to its
                // avoid pose first. If isGriped is false and an object is detected, the clamp
                // moves to 0. Then Y moves to AvoidY and rotation to AvoidRotate. Each move runs
                // only when the axis is off by more than its tolerance.
                float yAxisPos = _axesComp.Axes.First(x => x.Name == axisSet.YAxisName).CommandPosition;
                HXGripper gripper = _grippersComp.GetGripper(axisSet.GripperName);
                if (paramInput.SucceedSurfaceX > gripper.AvoidX)
                {
                    if (!isGriped)
                    {
                        checkResult = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref isExistTip, true);
                        if (checkResult & isExistTip)
                        {
                            HXAxis clampAxis = _grippersComp.Axes.First(x => x.Name == axisSet.GripperClampAxisName);
                            if (Math.Abs(clampAxis.CommandPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperClampAxisName }, true);
                                checkResult = _grippersComp.MoveClampAbs(axisSet.GripperName, 0f, 100, 30f, 10);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Gripper clamp move failed.";
                                    return result;
                                }

                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }

                    if (Math.Abs(yAxisPos - gripper.AvoidY) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.YAxisName }, true);
                        checkResult = _axesComp.MoveAbs(axisSet.YAxisName, gripper.AvoidY, 100, true, 60);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Y axis move failed.";
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    if (Math.Abs(rotatePos - gripper.AvoidRotate) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperRotateAxisName }, true);
                        checkResult = _grippersComp.MoveRotateAbs(axisSet.GripperName, gripper.AvoidRotate, 100, 0f, 60);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Gripper rotate move failed.";
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                // The Y/separation move is skipped when the first selected tip's Y is within 0.1
                // of its taught Y and every requested separation is within 0.1 of the current one.
                // The loop walks the requested array and reads the current array at the same
                // index.
                float[] separations = paramInput.SeparationDistances;
                float[] currentSeparations = _tipsComp.tips.SeparationDistance;
                float firstTipYPos = _tipsComp.GetAxis(axisSet.AxisNames[paramInput.TipIDs[0] - 1]).CommandPosition;
                bool separationChanged = false;
                for (int i = 0; i < separations.Length; i++)
                {
                    if (Math.Abs(separations[i] - currentSeparations[i]) > 0.1)
                    {
                        separationChanged = true;
                        break;
                    }
                }

                // Either condition triggers a MoveYWithSeparation of all tip axes to the first
                // tip's Extend value with the requested separations.
                if (Math.Abs(firstTipYPos - aspTipsSurfacePoints[0].Y) > 0.1 | separationChanged)
                {
                    SetCurrentMoveTipNames(axisSet.AxisNames, true);
                    checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend, separations, 100);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Tip Y move failed.";
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // X moves to the averaged surface X with no tolerance test.
                SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX, 100, true, 60);
                if (!checkResult)
                {
                    result.AlarmInfo = "X axis move failed.";
                    return result;
                }

                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Writes aspirate velocity, acceleration and deceleration to the selected tips.
                // The leading gap below is drawn with these settings at travel height.
                SetCurrentMoveAxisNames(null, true);
                checkResult = _tipsComp.SetVelocity(tipNames, paramInput.AspV, paramInput.AspA, paramInput.AspD, 0f, 0f, 0f);
                if (!checkResult)
                {
                    result.AlarmInfo = "Set aspirate velocity failed.";
                    return result;
                }

                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // The leading gap is drawn before descending. A failed aspirate ends the call only
                // when no tip reported AL00000; with partial success the failing tip IDs are
                // recorded and the run goes on.
                if (paramInput.HasLeadingAirGap && paramInput.LeadingAirGap > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    checkResult = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.LeadingAirGap, tipZAxisNames.Count()).ToArray(), true, false);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Aspirate failed.";
                        if (!CollectAlarmDetails(result, tipNames, alarmCodes))
                        {
                            return result;
                        }
                    }

                    // Waits LeadingAirGapDelay milliseconds before checking for an interrupt.
                    Thread.Sleep(paramInput.LeadingAirGapDelay);
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Per-tip totals for the liquid checks: aspirate volume, multiplied by
                // AspirateTimes in multi-aspirate mode, plus enabled positive excess and return
                // volumes. Example: 50 × 3 + excess 10 + return 5 = 165. aspTipNames follows the
                // same TipIDs order as tipNames.
                List<string> aspTipNames = new List<string>();
                List<float> aspVolumes = new List<float>();
                float extraVolume = 0f;
                if (paramInput.HasExcessVolume && paramInput.ExcessVolume > 0) extraVolume += paramInput.ExcessVolume;
                if (paramInput.HasReturnVolume && paramInput.ReturnVolume > 0) extraVolume += paramInput.ReturnVolume;
                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                {
                    aspTipNames.Add(axisSet.TipNames[paramInput.TipIDs[i] - 1]);
                    if (paramInput.IsMultiAspirate && paramInput.AspirateTimes > 0)
                    {
                        aspVolumes.Add(paramInput.AspVolumes[i] * paramInput.AspirateTimes + extraVolume);
                    }
                    else
                    {
                        aspVolumes.Add(paramInput.AspVolumes[i] + extraVolume);
                    }
                }

                _log.Debug("Aspirate volumes: " + string.Join(",", aspVolumes));

                // State shared by detection, mixing and aspiration. detectSuccess chooses the
                // later path, and the fail lists hold tips whose detection failed. The three
                // arrays hold split positions and volumes used by the failed-detection paths.
                bool detectSuccess = false;
                List<string> successTipNames = new List<string>();
                List<string> failTipNames = new List<string>();
                List<int> failTipIDs = new List<int>();
                float[] failDetectedZs = new float[0];
                float[] successVolumes = new float[0];
                float[] failVolumes = new float[0];

                // Detection first lowers the selected tips to DetectStartZ at DetectSpeed, then
                // searches each tip between DetectStartZ and DetectEndZ.
                if (paramInput.IsSOPAL)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.DetectStartZ, tipNames.Count()).ToArray(), (int)paramInput.DetectSpeed);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Tip Z move failed.";
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    detectSuccess = checkResult = _tipsComp.SOPALiqDet(ref alarmCodes, tipNames, paramInput.DetectSpeed, paramInput.DetectSensitivity,
                        Enumerable.Repeat(paramInput.DetectStartZ, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(paramInput.DetectEndZ, tipNames.Count()).ToArray(),
                        checkVolume < 500f, 200, paramInput.DetectType, false, null);
                    // On failure, tips whose code is not AL00000 go to the fail lists. Codes are
                    // matched to TipIDs and tipNames by position.
                    if (!checkResult)
                    {
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] != AlarmCodeType.AL00000)
                            {
                                failTipIDs.Add(paramInput.TipIDs[i]);
                                failTipNames.Add(tipNames.ElementAt(i));
                            }
                        }

                        // This interrupt check runs before the detection failure text is written,
                        // so an interrupt here returns without that message.
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        // Details lists the failing tip IDs as strings.
                        result.AlarmInfo = "Liquid level detection failed.";
                        result.Details = new List<string>(failTipIDs.Select(x => x.ToString()));
                        _log.Debug("Liquid level detection failed, tips: " + string.Join(",", failTipIDs) + ".");

                        // Failed tips are homed and lowered again to DetectStartZ before any
                        // retry, so each search restarts from the top of the range.
                        checkResult = _tipsComp.HomeMove(failTipNames);
                        SetCurrentMoveTipNames(failTipNames, true);
                        checkResult = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramInput.DetectStartZ, failTipNames.Count()).ToArray(), (int)paramInput.DetectSpeed);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Tip Z move failed.";
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        // After homing, the leading gap is drawn again for the failed tips only. A
                        // failure here changes the message but does not stop the run.
                        if (paramInput.HasLeadingAirGap && paramInput.LeadingAirGap > 0)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            checkResult = _tipsComp.Aspirate(ref alarmCodes, failTipNames, Enumerable.Repeat(paramInput.LeadingAirGap, tipZAxisNames.Count()).ToArray(), true, false);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Aspirate failed.";
                            }

                            Thread.Sleep(paramInput.LeadingAirGapDelay);
                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        // With no retries configured, failed tips are sent straight to DetectEndZ,
                        // the far end of the search range, and stay there.
                        if (paramInput.RetryTimes < 1)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            checkResult = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramInput.DetectEndZ, failTipNames.Count()).ToArray(), (int)paramInput.DetectSpeed);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Z move failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        // Each retry searches only the still-failing tips. On success it clears
                        // the fail lists, alarm code and details and leaves the loop. Otherwise
                        // the codes, now aligned with failTipNames, narrow the lists. Example:
                        // failing tips 2 and 5 with codes [AL00000, other] leave only tip 5.
                        for (int retry = 0; retry < paramInput.RetryTimes; retry++)
                        {
                            detectSuccess = checkResult = _tipsComp.SOPALiqDet(ref alarmCodes, failTipNames, paramInput.DetectSpeed, paramInput.DetectSensitivity,
                                Enumerable.Repeat(paramInput.DetectStartZ, failTipNames.Count()).ToArray(),
                                Enumerable.Repeat(paramInput.DetectEndZ, failTipNames.Count()).ToArray(),
                                checkVolume < 500f, 200, paramInput.DetectType, false, null);
                            if (checkResult)
                            {
                                failTipIDs.Clear();
                                failTipNames.Clear();
                                // Resetting the alarm code to AL00000 also skips the summary that
                                // is added after the loop.
                                result.AlarmCode = AlarmCodeType.AL00000;
                                result.Details.Clear();
                                break;
                            }

                            List<int> stillFailTipIDs = new List<int>();
                            List<string> stillFailTipNames = new List<string>();
                            for (int i = 0; i < alarmCodes.Length; i++)
                            {
                                if (alarmCodes[i] != AlarmCodeType.AL00000)
                                {
                                    stillFailTipIDs.Add(failTipIDs.ElementAt(i));
                                    stillFailTipNames.Add(failTipNames.ElementAt(i));
                                }
                            }

                            failTipIDs = stillFailTipIDs;
                            failTipNames = stillFailTipNames;
                            result.AlarmInfo = "Liquid level detection failed.";
                            result.Details = new List<string>(failTipIDs.Select(x => x.ToString()));
                            _log.Debug(string.Format("Liquid level detection retry {1} failed, tips: {0}", string.Join(",", failTipIDs), retry + 1));

                            // Interrupts are honoured here only between retries. The last retry
                            // skips this check and goes on to re-home and park the remaining tips.
                            if (retry < paramInput.RetryTimes - 1)
                            {
                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }

                            // Failing tips are re-homed and lowered to DetectStartZ after every
                            // unsuccessful retry, as after the first search.
                            checkResult = _tipsComp.HomeMove(failTipNames);
                            SetCurrentMoveTipNames(failTipNames, true);
                            checkResult = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramInput.DetectStartZ, failTipNames.Count()).ToArray(), (int)paramInput.DetectSpeed);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Z move failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            if (paramInput.HasLeadingAirGap && paramInput.LeadingAirGap > 0)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                checkResult = _tipsComp.Aspirate(ref alarmCodes, failTipNames, Enumerable.Repeat(paramInput.LeadingAirGap, tipZAxisNames.Count()).ToArray(), true, false);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Aspirate failed.";
                                }

                                Thread.Sleep(paramInput.LeadingAirGapDelay);
                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }

                            // After the last unsuccessful retry the remaining failed tips are left
                            // at DetectEndZ. Their Z read below then has a defined value for the
                            // failure strategy.
                            if (retry == paramInput.RetryTimes - 1)
                            {
                                SetCurrentMoveTipNames(failTipNames, true);
                                checkResult = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(paramInput.DetectEndZ, failTipNames.Count()).ToArray(), (int)paramInput.DetectSpeed);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Tip Z move failed.";
                                    return result;
                                }

                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }

                        // Records a summary of the final detection failure unless a retry
                        // succeeded and reset the code.
                        if (result.AlarmCode != AlarmCodeType.AL00000)
                        {
                            AddAlarmSummary(result);
                        }

                        // Tips not in the remaining fail list. Except keeps tipNames order and
                        // drops duplicates.
                        successTipNames = tipNames.Except(failTipNames).ToList();
                    }

                    // Covers both branches: the failure path above and a first search that
                    // succeeded.
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // Reads each selected tip's Z command position after detection, finding its Z
                    // axis through the tip's index in TipNames. This is the found surface for
                    // passing tips and DetectEndZ for tips that still failed.
                    detectedZs = tipNames.Select(x => _tipsComp.GetAxis(axisSet.ZAxisNames[Array.IndexOf(axisSet.TipNames, x)]).CommandPosition).ToArray();
                    float[] liquidHeights = new float[paramInput.TipIDs.Length];
                    float[] liquidVolumes = new float[paramInput.TipIDs.Length];
                    for (int i = 0; i < paramInput.TipIDs.Length; i++)
                    {
                        // Liquid height is limit Z minus detected Z, and volume is height times
                        // CrossArea. Example: limit 120, detected 100 and CrossArea 5 give height
                        // 20 and volume 100.
                        liquidHeights[i] = limitTipZs[i] - detectedZs[i];
                        liquidVolumes[i] = liquidHeights[i] * paramInput.CrossArea;
                    }

                    _log.Debug("Detected Z: " + string.Join(",", detectedZs) + " height: " + string.Join(",", liquidHeights) + " volume: " + string.Join(",", liquidVolumes));

                    if (detectSuccess)
                    {
                        List<int> lackTipIDs = new List<int>();
                        // LiquidCheckMode 1 checks depth: a tip lacks liquid when detected Z plus
                        // FollowDepth exceeds MaxZ. Example: MaxZ 120, detected 115 and
                        // FollowDepth 10 give 125, so the tip is reported. Any other mode compares
                        // the computed volume with the per-tip total.
                        if (paramInput.LiquidCheckMode == 1)
                        {
                            for (int i = 0; i < paramInput.TipIDs.Length; i++)
                            {
                                if (paramInput.MaxZ < detectedZs[i] + paramInput.FollowDepth)
                                {
                                    lackTipIDs.Add(paramInput.TipIDs[i]);
                                }
                            }

                            if (lackTipIDs.Count > 0)
                            {
                                result.AlarmInfo = "Insufficient liquid depth" + ", tips: " + string.Join(",", lackTipIDs);
                                return result;
                            }

                            // For non-follow mixing with a mode 0 height, the mix target is
                            // range-checked per tip now that the surface is known. With both modes
                            // 0 the larger offset is used; offsets 2 and 3 check detected Z + 3.
                            // axisMaxPoses is reused for these Z entries.
                            if (paramInput.IsMix && paramInput.MixVolume > 0 && paramInput.MixTimes > 0 && !paramInput.IsMixFollow &&
                                (paramInput.MixAspZMode == 0 || paramInput.MixDispZMode == 0))
                            {
                                float mixOffset = 0f;
                                if (paramInput.MixAspZMode == 0 && paramInput.MixDispZMode == 0)
                                    mixOffset = Math.Max(paramInput.MixAspZOffset, paramInput.MixDispZOffset);
                                else if (paramInput.MixAspZMode == 0)
                                    mixOffset = paramInput.MixAspZOffset;
                                else
                                    mixOffset = paramInput.MixDispZOffset;

                                axisMaxPoses.Clear();
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    axisMaxPoses.Add(new AxisPos(axisSet.ZAxisNames[paramInput.TipIDs[i] - 1], detectedZs[i] + mixOffset));
                                }

                                if (!this.CheckTipPosIsInRange(axisMaxPoses, result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < paramInput.TipIDs.Length; i++)
                            {
                                if (liquidVolumes[i] < aspVolumes[i])
                                {
                                    lackTipIDs.Add(paramInput.TipIDs[i]);
                                }
                            }

                            if (lackTipIDs.Count > 0)
                            {
                                result.AlarmInfo = "Insufficient liquid volume" + ", tips: " + string.Join(",", lackTipIDs);
                                return result;
                            }

                            // The mix volume must also be present in every well.
                            if (paramInput.IsMix && paramInput.MixVolume > 0 && paramInput.MixTimes > 0)
                            {
                                lackTipIDs.Clear();
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    if (liquidVolumes[i] < paramInput.MixVolume)
                                    {
                                        lackTipIDs.Add(paramInput.TipIDs[i]);
                                    }
                                }

                                if (lackTipIDs.Count > 0)
                                {
                                    result.AlarmInfo = "Insufficient liquid volume for mixing" + ", tips: " + string.Join(",", lackTipIDs);
                                    return result;
                                }
                            }
                        }

                        // From here on SucceedSurfaceZs holds each tip's detected surface. Mixing
                        // and the first aspirate pass use it as their start height.
                        paramInput.SucceedSurfaceZs = detectedZs;
                    }
                    else
                    {
                        // The failure strategy sets the failed tips' Z. Strategy 0 aborts, 1 uses
                        // limit Z minus 1, 2 uses the taught surface Z, and 5 keeps the DetectEndZ
                        // value read above. Any other value aborts.
                        switch (paramInput.DetectFailStrategy)
                        {
                            case 0:
                                result.AlarmInfo = "Liquid level detection failed.";
                                return result;
                            case 1:
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    if (failTipIDs.Contains(paramInput.TipIDs[i]))
                                    {
                                        detectedZs[i] = limitTipZs[i] - 1f;
                                    }
                                }
                                break;
                            case 2:
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    if (failTipIDs.Contains(paramInput.TipIDs[i]))
                                    {
                                        detectedZs[i] = surfaceTipZs[i];
                                    }
                                }
                                break;
                            case 5:
                                break;
                            default:
                                result.AlarmInfo = "Unsupported liquid detection failure strategy.";
                                return result;
                        }

                        // Splits positions and volumes into success and fail arrays in tip order.
                        // In multi-aspirate mode each pass reassigns the arrays, so afterwards
                        // they hold the last pass's values. That is the base volume plus
                        // ReturnVolume when enabled, or plus ExcessVolume when there is a single
                        // pass with excess.
                        if (paramInput.IsMultiAspirate && paramInput.AspirateTimes > 0)
                        {
                            for (int times = 0; times < paramInput.AspirateTimes; times++)
                            {
                                List<float> failZs = new List<float>();
                                List<float> successVolumeList = new List<float>();
                                List<float> failVolumeList = new List<float>();
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    float volume;
                                    if (times == 0 && paramInput.HasExcessVolume)
                                        volume = paramInput.AspVolumes[i] + paramInput.ExcessVolume;
                                    else if (times == paramInput.AspirateTimes - 1 && paramInput.HasReturnVolume)
                                        volume = paramInput.AspVolumes[i] + paramInput.ReturnVolume;
                                    else
                                        volume = paramInput.AspVolumes[i];

                                    if (failTipIDs.Contains(paramInput.TipIDs[i]))
                                    {
                                        failZs.Add(detectedZs[i]);
                                        failVolumeList.Add(volume);
                                    }
                                    else
                                    {
                                        successVolumeList.Add(volume);
                                    }
                                }

                                failDetectedZs = failZs.ToArray();
                                successVolumes = successVolumeList.ToArray();
                                failVolumes = failVolumeList.ToArray();
                            }
                        }
                        else
                        {
                            // A single aspiration uses the full per-tip totals from aspVolumes.
                            List<float> failZs = new List<float>();
                            List<float> successVolumeList = new List<float>();
                            List<float> failVolumeList = new List<float>();
                            for (int i = 0; i < paramInput.TipIDs.Length; i++)
                            {
                                if (failTipIDs.Contains(paramInput.TipIDs[i]))
                                {
                                    failZs.Add(detectedZs[i]);
                                    failVolumeList.Add(aspVolumes[i]);
                                }
                                else
                                {
                                    successVolumeList.Add(aspVolumes[i]);
                                }
                            }

                            failDetectedZs = failZs.ToArray();
                            successVolumes = successVolumeList.ToArray();
                            failVolumes = failVolumeList.ToArray();
                        }

                        // Same depth and volume checks as on success. Tips whose detection failed
                        // are exempt, because their Z is a fallback rather than a measured
                        // surface.
                        List<int> lackTipIDs = new List<int>();
                        if (paramInput.LiquidCheckMode == 1)
                        {
                            for (int i = 0; i < paramInput.TipIDs.Length; i++)
                            {
                                if (paramInput.MaxZ < detectedZs[i] + paramInput.FollowDepth && !failTipIDs.Contains(paramInput.TipIDs[i]))
                                {
                                    lackTipIDs.Add(paramInput.TipIDs[i]);
                                }
                            }

                            if (lackTipIDs.Count > 0)
                            {
                                result.AlarmInfo = "Insufficient liquid depth" + ", tips: " + string.Join(",", lackTipIDs);
                                return result;
                            }

                            if (paramInput.IsMix && paramInput.MixVolume > 0 && paramInput.MixTimes > 0 && !paramInput.IsMixFollow &&
                                (paramInput.MixAspZMode == 0 || paramInput.MixDispZMode == 0))
                            {
                                float mixOffset = 0f;
                                if (paramInput.MixAspZMode == 0 && paramInput.MixDispZMode == 0)
                                    mixOffset = Math.Max(paramInput.MixAspZOffset, paramInput.MixDispZOffset);
                                else if (paramInput.MixAspZMode == 0)
                                    mixOffset = paramInput.MixAspZOffset;
                                else
                                    mixOffset = paramInput.MixDispZOffset;

                                axisMaxPoses.Clear();
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    axisMaxPoses.Add(new AxisPos(axisSet.ZAxisNames[paramInput.TipIDs[i] - 1], detectedZs[i] + mixOffset));
                                }

                                if (!this.CheckTipPosIsInRange(axisMaxPoses, result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < paramInput.TipIDs.Length; i++)
                            {
                                if (liquidVolumes[i] < aspVolumes[i] && !failTipIDs.Contains(paramInput.TipIDs[i]))
                                {
                                    lackTipIDs.Add(paramInput.TipIDs[i]);
                                }
                            }

                            if (lackTipIDs.Count > 0)
                            {
                                result.AlarmInfo = "Insufficient liquid volume" + ", tips: " + string.Join(",", lackTipIDs);
                                return result;
                            }

                            if (paramInput.IsMix && paramInput.MixVolume > 0 && paramInput.MixTimes > 0)
                            {
                                lackTipIDs.Clear();
                                for (int i = 0; i < paramInput.TipIDs.Length; i++)
                                {
                                    if (liquidVolumes[i] < paramInput.MixVolume && !failTipIDs.Contains(paramInput.TipIDs[i]))
                                    {
                                        lackTipIDs.Add(paramInput.TipIDs[i]);
                                    }
                                }

                                if (lackTipIDs.Count > 0)
                                {
                                    result.AlarmInfo = "Insufficient liquid volume for mixing" + ", tips: " + string.Join(",", lackTipIDs);
                                    return result;
                                }
                            }
                        }

                        // The failed tips' fallback heights now sit in SucceedSurfaceZs, so they
                        // descend to these positions for aspiration.
                        paramInput.SucceedSurfaceZs = detectedZs;
                    }
                }

                // mixSpeedSet remembers the mix velocity already written, so SetVelocity is not
                // repeated on every stroke once it matches MixSpeed.
                float mixSpeedSet = 0f;
                if (paramInput.IsMix && paramInput.MixVolume > 0 && paramInput.MixTimes > 0)
                {
                    // Mixing repeats at each aspirate position in multi-aspirate mode and runs
                    // once otherwise. XPercents and YPercents are read per position and offset
                    // from the well centre by a percentage of the radius.
                    int moveTimes = paramInput.IsMultiAspirate ? paramInput.AspirateTimes : 1;
                    for (int m = 0; m < moveTimes; m++)
                    {
                        if (paramInput.IsMixMove)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            // Example: X 100, WellDiameter 8 and XPercents[m] -25 give 100 + 4 ×
                            // -25 × 0.01 = 99.
                            checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX + paramInput.WellDiameter / 2f * paramInput.XPercents[m] * 0.01f, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Arm X move failed.";
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveTipNames(axisSet.AxisNames, true);
                            checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend + paramInput.WellDiameter / 2f * paramInput.YPercents[m] * 0.01f, separations, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Y move failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        for (int n = 0; n < paramInput.MixTimes; n++)
                        {
                            // In a following mix after a successful detection, all tips draw and
                            // return MixVolume with the follow settings. They start from the
                            // detected surface, where the search left them.
                            if (paramInput.IsMixFollow)
                            {
                                if (detectSuccess)
                                {
                                    if (mixSpeedSet != paramInput.MixSpeed)
                                    {
                                        SetCurrentMoveAxisNames(null, true);
                                        checkResult = _tipsComp.SetVelocity(tipNames, paramInput.MixSpeed, 0f, 0f, paramInput.MixBreakoffSpeed, 0f, 0f);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Set mix velocity failed.";
                                            return result;
                                        }
                                        mixSpeedSet = paramInput.MixSpeed;
                                    }

                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), true, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, false);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Aspirate failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }

                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), true, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, null, false);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Dispense failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                                else
                                {
                                    // After a failed detection the failed tips first move to their
                                    // fallback heights. failDetectedZs is in failTipNames order.
                                    SetCurrentMoveTipNames(failTipNames, true);
                                    checkResult = _tipsComp.MoveAbsZ(failTipNames, failDetectedZs, (int)paramInput.DetectSpeed);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Tip Z move failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }

                                    if (mixSpeedSet != paramInput.MixSpeed)
                                    {
                                        SetCurrentMoveAxisNames(null, true);
                                        checkResult = _tipsComp.SetVelocity(tipNames, paramInput.MixSpeed, 0f, 0f, paramInput.MixBreakoffSpeed, 0f, 0f);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Set mix velocity failed.";
                                            return result;
                                        }
                                        mixSpeedSet = paramInput.MixSpeed;
                                    }

                                    // With strategy 1, the successful tips aspirate with the
                                    // fourth argument true and the failed tips with it false; the
                                    // calls differ only in that argument and the tip list. Other
                                    // strategies mix all tips in one call.
                                    if (paramInput.DetectFailStrategy == 1)
                                    {
                                        SetCurrentMoveTipNames(successTipNames, true);
                                        checkResult = _tipsComp.Aspirate(ref alarmCodes, successTipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), true, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Aspirate failed.";
                                            return result;
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        checkResult = _tipsComp.Aspirate(ref alarmCodes, failTipNames, Enumerable.Repeat(paramInput.MixVolume, failTipNames.Count()).ToArray(), false, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Aspirate failed.";
                                            return result;
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    else
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        checkResult = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), true, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Aspirate failed.";
                                            return result;
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }

                                    // Dispense mirrors the split above. Successful tips pass
                                    // IsMixFollow as the fourth argument and failed tips pass
                                    // false.
                                    if (paramInput.DetectFailStrategy == 1)
                                    {
                                        SetCurrentMoveTipNames(successTipNames, true);
                                        checkResult = _tipsComp.Dispense(ref alarmCodes, successTipNames, Enumerable.Repeat(paramInput.MixVolume, successTipNames.Count()).ToArray(), paramInput.IsMixFollow, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, null, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Dispense failed.";
                                            return result;
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }

                                        SetCurrentMoveTipNames(failTipNames, true);
                                        checkResult = _tipsComp.Dispense(ref alarmCodes, failTipNames, Enumerable.Repeat(paramInput.MixVolume, failTipNames.Count()).ToArray(), false, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, null, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Dispense failed.";
                                            return result;
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    else
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        checkResult = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), paramInput.IsMixFollow, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, null, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Dispense failed.";
                                            return result;
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Non-follow mixing moves to the aspirate height, aspirates
                                // MixVolume, moves to the dispense height and dispenses. When both
                                // modes and offsets match, the two heights coincide, so the tips
                                // move only on the first cycle.
                                bool samePosition = paramInput.MixAspZMode == paramInput.MixDispZMode && paramInput.MixAspZOffset == paramInput.MixDispZOffset;
                                if (!samePosition || n == 0)
                                {
                                    // Aspirate height: mode 1 is surface plus offset, mode 2 is
                                    // bottom minus offset, and otherwise it is the detected
                                    // surface (or SucceedSurfaceZs without detection) plus offset.
                                    // Example: mode 2 with bottom 130 and offset 2 gives 128.
                                    float[] mixAspZs = paramInput.SucceedSurfaceZs;
                                    if (paramInput.MixAspZMode == 1)
                                        mixAspZs = surfaceTipZs.Select(x => x + paramInput.MixAspZOffset).ToArray();
                                    else if (paramInput.MixAspZMode == 2)
                                        mixAspZs = bottomTipZs.Select(x => x - paramInput.MixAspZOffset).ToArray();
                                    else
                                        mixAspZs = (detectedZs ?? paramInput.SucceedSurfaceZs).Select(x => x + paramInput.MixAspZOffset).ToArray();

                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.MoveAbsZ(tipNames, mixAspZs, 100);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Tip Z move failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }

                                if (mixSpeedSet != paramInput.MixSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    checkResult = _tipsComp.SetVelocity(tipNames, paramInput.MixSpeed, 0f, 0f, paramInput.MixBreakoffSpeed, 0f, 0f);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Set mix velocity failed.";
                                        return result;
                                    }
                                    mixSpeedSet = paramInput.MixSpeed;
                                }

                                SetCurrentMoveTipNames(tipNames, true);
                                // Aspirates MixVolume at the height just reached, using the mix
                                // velocity.
                                checkResult = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), false, true);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Aspirate failed.";
                                    return result;
                                }

                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }

                                if (!samePosition)
                                {
                                    // Dispense height follows the same modes. In mode 0 after a
                                    // failed detection, the fallback heights in detectedZs are
                                    // used without the offset.
                                    float[] mixDispZs = paramInput.SucceedSurfaceZs;
                                    if (paramInput.MixDispZMode == 1)
                                        mixDispZs = surfaceTipZs.Select(x => x + paramInput.MixDispZOffset).ToArray();
                                    else if (paramInput.MixDispZMode == 2)
                                        mixDispZs = bottomTipZs.Select(x => x - paramInput.MixDispZOffset).ToArray();
                                    else if (detectedZs == null)
                                        mixDispZs = paramInput.SucceedSurfaceZs.Select(x => x + paramInput.MixDispZOffset).ToArray();
                                    else
                                        mixDispZs = !detectSuccess ? detectedZs : detectedZs.Select(x => x + paramInput.MixDispZOffset).ToArray();

                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.MoveAbsZ(tipNames, mixDispZs, 100);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Tip Z move to dispense position failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }

                                SetCurrentMoveTipNames(null, true);
                                // Dispenses MixVolume at the current height to finish the stroke
                                // before the next cycle.
                                checkResult = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.MixVolume, tipZAxisNames.Count()).ToArray(), null, false);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Dispense failed.";
                                    return result;
                                }

                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }

                    // Returns X and tip Y to the well centre after off-centre mixing.
                    if (paramInput.IsMixMove)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                        checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX, 30);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Arm X move failed.";
                            result.Result = ResultType.Fail;
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        SetCurrentMoveTipNames(axisSet.AxisNames, true);
                        checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend, separations, 30);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Tip Y move failed.";
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    // Restores aspirate velocity and acceleration for the main aspiration,
                    // replacing the mix speed.
                    SetCurrentMoveAxisNames(null, true);
                    checkResult = _tipsComp.SetVelocity(tipNames, paramInput.AspV, paramInput.AspA, 0f, 0f, 0f, 0f);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Set aspirate velocity failed.";
                        return result;
                    }
                }

                // Main aspiration, run once or AspirateTimes times. aspTimes is declared in the
                // loop header and compared with a to spot the last pass.
                if (aspTipNames != null && aspTipNames.Count > 0)
                {
                    for (int aspTimes = paramInput.IsMultiAspirate ? paramInput.AspirateTimes : 1, a = 0; a < aspTimes; a++)
                    {
                        // Each multi-aspirate pass moves to its own XY offset inside the well,
                        // using the same percent arrays as mixing.
                        if (paramInput.IsMultiAspirate)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX + paramInput.WellDiameter / 2f * paramInput.XPercents[a] * 0.01f, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Arm X move failed.";
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveTipNames(axisSet.AxisNames, true);
                            checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend + paramInput.WellDiameter / 2f * paramInput.YPercents[a] * 0.01f, separations, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Y move failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }

                        if (paramInput.IsSOPAL)
                        {
                            // After mixing the tips are at mix heights, so the first pass moves
                            // them back to the detected surface before aspirating.
                            if (detectSuccess)
                            {
                                if (a == 0 && paramInput.IsMix && paramInput.MixVolume > 0 && paramInput.MixTimes > 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.MoveAbsZ(tipNames, paramInput.SucceedSurfaceZs, (int)paramInput.DetectSpeed);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Tip Z move failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }

                                // Per-pass volumes get ExcessVolume on the first pass and
                                // ReturnVolume on the last, or both when there is one pass.
                                // Example: AspVolumes [50, 60] over three passes with excess 5 and
                                // return 3 give [55, 65], [50, 60], [53, 63].
                                float[] volumes = paramInput.AspVolumes;
                                if (a == 0 && paramInput.HasExcessVolume)
                                {
                                    volumes = volumes.Select(x => x + paramInput.ExcessVolume).ToArray();
                                }
                                if (a == aspTimes - 1 && paramInput.HasReturnVolume)
                                {
                                    volumes = volumes.Select(x => x + paramInput.ReturnVolume).ToArray();
                                }

                                SetCurrentMoveAxisNames(null, true);
                                // On partial failure the run continues. When no tip succeeded, the
                                // selected tips are lifted to the travel height and the result is
                                // returned; the aspiration alarm is kept unless the lift also
                                // fails.
                                checkResult = _tipsComp.Aspirate(ref alarmCodes, aspTipNames, volumes, paramInput.IsSOPAL, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, true);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Aspirate failed.";
                                    if (!CollectAlarmDetails(result, aspTipNames, alarmCodes))
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.StartZBeforeAspirator, tipNames.Count()).ToArray(), 100);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = ResourceCulture.GetContent("166009");
                                        }
                                        return result;
                                    }
                                }

                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            else
                            {
                                // After a failed detection, every tip moves on the first pass to
                                // its SucceedSurfaceZs entry, which holds a detected or fallback
                                // height.
                                if (a == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.MoveAbsZ(tipNames, paramInput.SucceedSurfaceZs, (int)paramInput.DetectSpeed);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Tip Z move failed.";
                                        return result;
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }

                                // Strategy 1 aspirates successful and failed tips in two calls
                                // with the split volumes. hasSuccess records whether any tip in
                                // either call reported AL00000; only when none did does the run
                                // lift and stop.
                                if (paramInput.DetectFailStrategy == 1)
                                {
                                    bool hasSuccess = false;
                                    if (successTipNames != null && successTipNames.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(successTipNames, true);
                                        checkResult = _tipsComp.Aspirate(ref alarmCodes, successTipNames, successVolumes, true, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, false);
                                        if (!checkResult)
                                        {
                                            result.AlarmInfo = "Aspirate failed.";
                                            hasSuccess |= CollectAlarmDetails(result, aspTipNames, alarmCodes);
                                        }

                                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }

                                    SetCurrentMoveAxisNames(failTipNames, true);
                                    checkResult = _tipsComp.Aspirate(ref alarmCodes, failTipNames, failVolumes, false, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, false);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Aspirate failed.";
                                        hasSuccess |= CollectAlarmDetails(result, aspTipNames, alarmCodes);
                                        if (!hasSuccess)
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.StartZBeforeAspirator, tipNames.Count()).ToArray(), 100);
                                            if (!checkResult)
                                            {
                                                result.AlarmInfo = ResourceCulture.GetContent("166009");
                                            }
                                            return result;
                                        }
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                                else if (paramInput.DetectFailStrategy == 2 || paramInput.DetectFailStrategy == 5)
                                {
                                    // Strategies 2 and 5 aspirate all tips together. A single pass
                                    // uses the full totals, and multi-aspirate mode uses per-pass
                                    // volumes built like the success path.
                                    float[] passVolumes = aspVolumes.ToArray();
                                    if (paramInput.IsMultiAspirate)
                                    {
                                        passVolumes = paramInput.AspVolumes;
                                        if (a == 0 && paramInput.HasExcessVolume)
                                        {
                                            passVolumes = passVolumes.Select(x => x + paramInput.ExcessVolume).ToArray();
                                        }
                                        if (a == aspTimes - 1 && paramInput.HasReturnVolume)
                                        {
                                            passVolumes = passVolumes.Select(x => x + paramInput.ReturnVolume).ToArray();
                                        }
                                    }

                                    SetCurrentMoveAxisNames(aspTipNames, true);
                                    checkResult = _tipsComp.Aspirate(ref alarmCodes, aspTipNames, passVolumes, paramInput.IsSOPAL, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, true);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = "Aspirate failed.";
                                        if (!CollectAlarmDetails(result, aspTipNames, alarmCodes))
                                        {
                                            SetCurrentMoveTipNames(tipNames, true);
                                            checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.StartZBeforeAspirator, tipNames.Count()).ToArray(), 100);
                                            if (!checkResult)
                                            {
                                                result.AlarmInfo = ResourceCulture.GetContent("166009");
                                            }
                                            return result;
                                        }
                                    }

                                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without detection, the tips descend on the first pass at DetectSpeed
                            // to their taught surface Z.
                            if (a == 0)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                checkResult = _tipsComp.MoveAbsZ(tipNames, paramInput.SucceedSurfaceZs, (int)paramInput.DetectSpeed);
                                if (!checkResult)
                                {
                                    result.AlarmInfo = "Tip Z move failed.";
                                    return result;
                                }

                                if (!this.CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }

                            float[] volumes = paramInput.AspVolumes;
                            if (a == 0 && paramInput.HasExcessVolume)
                            {
                                volumes = volumes.Select(x => x + paramInput.ExcessVolume).ToArray();
                            }
                            if (a == aspTimes - 1 && paramInput.HasReturnVolume)
                            {
                                volumes = volumes.Select(x => x + paramInput.ReturnVolume).ToArray();
                            }

                            SetCurrentMoveAxisNames(aspTipNames, true);
                            checkResult = _tipsComp.Aspirate(ref alarmCodes, aspTipNames, volumes, paramInput.IsSOPAL, paramInput.IsFollow, paramInput.FollowDepth, paramInput.CrossArea, false, true);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Aspirate failed.";
                                if (!CollectAlarmDetails(result, aspTipNames, alarmCodes))
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.StartZBeforeAspirator, tipNames.Count()).ToArray(), 100);
                                    if (!checkResult)
                                    {
                                        result.AlarmInfo = ResourceCulture.GetContent("166009");
                                    }
                                    return result;
                                }
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }

                    // After a multi-aspirate run, X and tip Y return to the well centre before the
                    // return dispense and hop.
                    if (paramInput.IsMultiAspirate)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                        checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX, 30);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Arm X move failed.";
                            result.Result = ResultType.Fail;
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        SetCurrentMoveTipNames(axisSet.AxisNames, true);
                        checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend, separations, 30);
                        if (!checkResult)
                        {
                            result.AlarmInfo = "Tip Y move failed.";
                            return result;
                        }

                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                // The return volume is dispensed from all tips at the first tip's taught surface
                // Z, the scalar SucceedSurfaceZ, after moving there at HopSpeed.
                if (paramInput.HasReturnVolume && paramInput.ReturnVolume > 0)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.SucceedSurfaceZ, tipNames.Count()).ToArray(), paramInput.HopSpeed);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Tip Z move to surface failed.";
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    SetCurrentMoveAxisNames(null, true);
                    checkResult = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.ReturnVolume, tipZAxisNames.Count()).ToArray(), null, false);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Dispense failed.";
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Hop: the tips move to the surface height, step away from the centre, wait
                // HopDelay milliseconds and step back.
                if (paramInput.HasDownHop)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.SucceedSurfaceZ, tipNames.Count()).ToArray(), paramInput.HopSpeed);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Tip Z move to surface failed.";
                        return result;
                    }

                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    switch (paramInput.HopMode)
                    {
                        case 0:
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            // Mode 0 moves absolutely to the same percent offsets used in the
                            // range check, then returns to the centre.
                            checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX + paramInput.WellDiameter / 2f * paramInput.HopXPercent * 0.01f, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Arm X move failed.";
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveTipNames(axisSet.AxisNames, true);
                            checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend + paramInput.WellDiameter / 2f * paramInput.HopYPercent * 0.01f, separations, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Y move failed.";
                                return result;
                            }

                            Thread.Sleep(paramInput.HopDelay);
                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            checkResult = _axesComp.MoveAbs(axisSet.XAxisName, paramInput.SucceedSurfaceX, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Arm X move failed.";
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveTipNames(axisSet.AxisNames, true);
                            checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend, separations, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Y move failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 1:
                        case 2:
                            // Modes 1 and 2 are relative X moves: plus HopHeight for mode 1, minus
                            // HopHeight for mode 2, followed by the opposite move. HopHeight 3 in
                            // mode 2 goes -3, then +3.
                            float hopDistance = paramInput.HopMode == 1 ? paramInput.HopHeight : -paramInput.HopHeight;
                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            checkResult = _axesComp.MoveRel(axisSet.XAxisName, hopDistance, paramInput.HopSpeed, true);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Hop move failed.";
                                return result;
                            }

                            Thread.Sleep(paramInput.HopDelay);
                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName }, true);
                            checkResult = _axesComp.MoveRel(axisSet.XAxisName, -hopDistance, paramInput.HopSpeed, true);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Hop move back failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                        case 3:
                        case 4:
                            // Modes 3 and 4 shift tip Y by HopHeight, with the sign set by
                            // IsReverseY. Mode 3 gives +1 normally and -1 when reversed; mode 4 is
                            // the opposite. Example: mode 3 with IsReverseY true moves to Extend
                            // minus HopHeight.
                            float hopSign = paramInput.HopMode == 3 ? (IsReverseY ? -1f : 1f) : (IsReverseY ? 1f : -1f);
                            SetCurrentMoveTipNames(axisSet.AxisNames, true);
                            checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend + hopSign * paramInput.HopHeight, separations, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Y move failed.";
                                return result;
                            }

                            Thread.Sleep(paramInput.HopDelay);
                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }

                            SetCurrentMoveTipNames(axisSet.AxisNames, true);
                            checkResult = _tipsComp.MoveYWithSeparation(aspTipsSurfacePoints[0].Extend, separations, 30);
                            if (!checkResult)
                            {
                                result.AlarmInfo = "Tip Y move failed.";
                                return result;
                            }

                            if (!this.CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            break;
                    }
                }

                // Lifts the tips to the travel height before the trailing air gap.
                SetCurrentMoveTipNames(tipNames, true);
                checkResult = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(paramInput.StartZBeforeAspirator, tipNames.Count()).ToArray(), 100);
                if (!checkResult)
                {
                    result.AlarmInfo = ResourceCulture.GetContent("166009");
                    return result;
                }

                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // The trailing gap is drawn at travel height. A partial failure is recorded
                // through CollectAlarmDetails and the run continues.
                if (paramInput.HasTrailingAirGap && paramInput.TrailingAirGap > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    checkResult = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(paramInput.TrailingAirGap, tipZAxisNames.Count()).ToArray(), true, false);
                    if (!checkResult)
                    {
                        result.AlarmInfo = "Aspirate failed.";
                        if (!CollectAlarmDetails(result, aspTipNames, alarmCodes))
                        {
                            return result;
                        }
                    }

                    Thread.Sleep(paramInput.TrailingAirGapDelay);
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // Success depends on the last checkResult. After the lift it is true unless the
                // trailing gap aspirate failed with partial success; in that case the result stays
                // Fail with the failing tip IDs in Details.
                result.Result = checkResult ? ResultType.Success : ResultType.Fail;
                if (checkResult)
                {
                    result.AlarmCode = AlarmCodeType.AL00000;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes the alarm text, and Result is still Fail from the start.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Stops the reporter on every exit path and waits for it. Exceptions from Wait are
                // swallowed, such as a cancellation before the task started or a failure in the
                // callback, so they cannot replace the result.
                cts.Cancel();
                try
                {
                    task?.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the final result as JSON through a localized message.
                _log.Debug(ResourceCulture.GetContent("166007", JsonConvert.SerializeObject(result)));
            }
        }

        /// <summary>
        /// Rebuilds result.Details with the IDs of tips whose code is not AL00000, matching codes
        /// to tipNames by position, then appends a summary. It returns whether any tip succeeded.
        /// Example: codes [AL00000, other] for tips A and B give Details [ID of B] and true. An
        /// empty code array gives empty details and false.
        /// </summary>
        private bool CollectAlarmDetails(HxResult result, IEnumerable<string> tipNames, AlarmCodeType[] alarmCodes)
        {
            bool hasSuccess = false;
            result.Details = new List<string>();
            for (int i = 0; i < alarmCodes.Length; i++)
            {
                if (alarmCodes[i] == AlarmCodeType.AL00000)
                {
                    hasSuccess = true;
                }
                else
                {
                    // The tip's ID goes through Convert.ToInt32, so the detail is its integer
                    // text.
                    result.Details.Add(Convert.ToInt32(_tipsComp.GetTip(tipNames.ElementAt(i)).ID).ToString());
                }
            }

            AddAlarmSummary(result);
            return hasSuccess;
        }

        /// <summary>
        /// Appends a snapshot of the current code, text and details to AlarmCollection. Details is
        /// copied into a new list, so later changes to result.Details do not alter entries already
        /// recorded.
        /// </summary>
        private void AddAlarmSummary(HxResult result)
        {
            AlarmSummarize summarize = new AlarmSummarize();
            summarize.AlarmCode = result.AlarmCode;
            summarize.AlarmInfo = result.AlarmInfo;
            summarize.Details = new List<string>(result.Details);
            result.AlarmCollection.Add(summarize);
        }
    }
}
