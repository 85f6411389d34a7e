/*
 * Runs one mix job on a single pipetting arm, from parameter checks through repeated
 * aspirate/dispense cycles. The method first checks machine state and the parameters, derives each
 * channel's Z heights from the per-row plane offsets and checks every target position against the
 * axis ranges. It then clears the arm's path by lifting raised tips, the arm Z and the gripper,
 * sets pitch and moves X/Y. When IsPickupTip is set, a liquid detection pass records each
 * channel's surface height, retries channels that fail, and handles those that still fail
 * according to Mode. Most motion steps are followed by CheckAndResponseInterruptSignal, and any
 * failure returns the HxResult built so far; a background task polls freezeEvent until the finally
 * block cancels and joins it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult whose Result is Success only when the whole sequence ends with the
        /// final tip lift succeeding and no retained alarm blocks it. Every early exit returns with
        /// AlarmInfo describing the step that stopped it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Mix(MixMParamSH param)
        {
            // Sets the language before any LogNet.GetLocStr call below builds an alarm text.
            SetLanguage();
            // The result starts as Fail with the serialized parameters in Information, so the
            // validation returns below only need to fill AlarmInfo.
            var result = new HxResult() { Information = $"Error:Invalid json pString:{param.ToString()}", Result = ResultType.Fail };
            // stepOk holds the outcome of the latest hardware call and is reused by every step;
            // the final Success decision at the end reads its last value.
            var stepOk = false;
            // tipMount is filled first by the tip mount check and later reused as the "object in
            // hand" output of the gripper check.
            var tipMount = false;
            // tipErrs is filled by Aspirate, Dispense and SOPALiqDet with one entry per tip passed
            // in, in the same order, so index j maps back to the j-th name of that call.
            AlarmCodeType[] tipErrs = null;
            // 0 means no speed has been set during this call. Each SetVelocity is skipped when the
            // requested speed equals this value, so a requested speed of 0 is never sent.
            float lastVelocity = 0f;
            Task freezeWaitTask = null;
            var threadCancel = new CancellationTokenSource();
            // These four values are outputs of each CheckSafeMoveZ call and are overwritten every
            // time it runs, so each decision below reads only the latest check.
            bool safeTipMove = false;
            List<int> unsafeTips = null;
            bool safeAxisTipMove = false;
            float[] safeZs = null;
            List<string> unmountedTips = null;

            // Resets the interrupt command so this run starts with no pending interrupt before any
            // CheckAndResponseInterruptSignal call.
            currentInterruptCammand = InterruptCammand.None;

            // The JSON round trip logs the input and replaces param with a new instance, so the
            // fields written later (CorrectionOffsetZ, POffsetFromAxesXorY, TubesZ) go to this
            // copy and not to the object the caller passed in.
            var paramJson = JsonConvert.SerializeObject(param);
            LogInfo("InStr:" + paramJson);
            param = JsonConvert.DeserializeObject<MixMParamSH>(paramJson);

            try
            {
                // State checks run in this order, so a disconnected machine reports the connection
                // info even if it is also uninitialized or not homed.
                if (!Connected)
                { result.AlarmInfo = GetConnectInfo(); return result; }

                if (!isInitialize)
                { result.AlarmInfo = LogNet.GetLocStr("no initialize"); return result; }

                if (!isHome)
                { result.AlarmInfo = LogNet.GetLocStr("no reset"); return result; }

                if (isEMGStop)
                { result.AlarmInfo = LogNet.GetLocStr("EMG"); return result; }

                if (param.IsArmIDsEmpty)
                { result.AlarmInfo = LogNet.GetLocStr("Param Error") + "ARM"; return result; }

                // FindIndex returns -1 for an unknown ArmID, which becomes arm index 0; arm
                // indexes are otherwise 1-based. Example: ArmIds [A, B] with ArmID B gives index
                // 2.
                int currArmIndex = ArmIds.FindIndex(a => a == param.ArmID) + 1;
                var currentAxes = _axesComp.GetAxisSet(currArmIndex);

                // Rejects an arm whose axis set is missing or whose index is beyond ArmNum.
                if (currentAxes == null || currArmIndex > ArmNum)
                { result.AlarmInfo = LogNet.GetLocStr("Find AxesSet fail"); return result; }

                // Rejects a TravelZ numerically larger than the first tube Z. In this method
                // TravelZ is the retreat height tips return to, and axes reading above it are
                // pulled back to it, so larger Z values are treated as lower.
                if (param.TravelZ > param.TubeZs[0])
                { result.AlarmInfo = LogNet.GetLocStr("check CorrectionOffsetX"); return result; }

                // After this check BaseVol is always positive, so the later "BaseVol > 0 &&
                // RepeatCycle > 0" tests come down to whether RepeatCycle is positive.
                if (param.BaseVol <= 0)
                { result.AlarmInfo = LogNet.GetLocStr("check VolumeDisMove"); return result; }

                // RowCols holds 1-based channel numbers. It is used everywhere as an index source
                // (row - 1), so an empty list would leave nothing to move and fail
                // correctedTubePoints.Average.
                if (param.RowCols == null || param.RowCols.Length == 0)
                { result.AlarmInfo = LogNet.GetLocStr("Param") + "RowCols"; return result; }

                // Pitch values below 9 are rejected before MovePitch is reached; a later branch
                // treats RowPitch up to 16 specially.
                if (param.RowPitch < 9)
                { result.AlarmInfo = LogNet.GetLocStr("Param") + "RowPitch"; return result; }

                // With pickup enabled, TipCornerOffsetX must be strictly below TipCornerOffsetY
                // and at most 22 below it. Example: X=10, Y=30 passes (gap 20), while X=10, Y=35
                // (gap 25) and X=30, Y=30 are rejected.
                if (param.IsPickupTip && ((param.TipCornerOffsetX >= param.TipCornerOffsetY) || (param.TipCornerOffsetY - param.TipCornerOffsetX > 22)))
                { result.AlarmInfo = LogNet.GetLocStr("Param") + "OffsetY"; return result; }

                // A looping pickup run may not also use the liquid or top based positions
                // (TipIteration modes 1 or 2); both must be 0.
                if (param.IsPickupTip && param.IsLoopPickuptip && (param.TipIterationByX != 0 || param.TipIterationByY != 0))
                { result.AlarmInfo = LogNet.GetLocStr("Param") + "LoopTip"; return result; }

                // Together with the check above, IsLoopPickuptip implies IsPickupTip with both
                // TipIteration values 0. The loop branch of the cycle relies on this, because it
                // reads originalTubeZs, which only the pickup pass fills.
                if (!param.IsPickupTip && param.IsLoopPickuptip)
                { result.AlarmInfo = LogNet.GetLocStr("Param") + "IST LoopTip"; return result; }

                // When LiquidVolume is given (non-zero) and cycles are requested, one cycle's
                // BaseVol may not exceed it.
                if (param.BaseVol > 0 && param.RepeatCycle > 0 && param.LiquidVolume != 0 && param.BaseVol > param.LiquidVolume)
                { result.AlarmInfo = LogNet.GetLocStr("Param Vol") + $"TipCount({param.BaseVol})>BaseVolume({param.LiquidVolume})"; return result; }

                // Maps a base point to a channel's point by adding that row's plane offset; rows
                // are 1-based, so row 3 uses TubePlaneOffsets[2]. A row beyond the offsets array
                // throws, and the catch block below reports it.
                Func<DriverLibrary.Point3D, int, DriverLibrary.Point3D> tubePoint = (basePoint, row) =>
                    new DriverLibrary.Point3D(basePoint.X + param.TubePlaneOffsets[row - 1].X,
                    basePoint.Y + param.TubePlaneOffsets[row - 1].Y,
                    basePoint.Z + param.TubePlaneOffsets[row - 1].Z, 0);

                // All tube points share one X/Y base and the first tube Z; only the per-row
                // offsets make them differ.
                var CorrectionOffset = new DriverLibrary.Point3D(param.CorrectionOffsetX, param.CorrectionOffsetY, param.TubeZs[0], 0);
                var correctedTubePoints = param.RowCols.Select(row => tubePoint(CorrectionOffset, row)).ToArray();

                // Example: TubeZs[0] = 50 with Z offsets +0.2 for row 1 and -0.4 for row 2 gives
                // Zs 50.2 and 49.6. CorrectionOffsetZ is their average 49.9, POffsetFromAxesXorY
                // is 50.2 (first selected row) and TubesZ is [50.2, 49.6].
                param.CorrectionOffsetZ = correctedTubePoints.Average(x => x.Z);

                param.POffsetFromAxesXorY = correctedTubePoints[0].Z;

                param.TubesZ = correctedTubePoints.Select(x => x.Z).ToArray();

                LogInfo("CorrectionOffset:" + JsonConvert.SerializeObject(param));

                // Liquid, top and bottom heights are built per selected channel in RowCols order
                // with the same offsets, so index i in liquidZs, topZs and bottomZs belongs to
                // RowCols[i]. topZs uses the same base as the corrected tube points, so it holds
                // the same values as TubesZ.
                var liquidBase = new DriverLibrary.Point3D(param.CorrectionOffsetX, param.CorrectionOffsetY, param.LiquidZ, 0);
                var liquidPoints = param.RowCols.Select(row => tubePoint(liquidBase, row)).ToArray();
                var liquidZs = liquidPoints.Select(x => x.Z).ToArray();

                var topBase = new DriverLibrary.Point3D(param.CorrectionOffsetX, param.CorrectionOffsetY, param.TubeZs[0], 0);
                var topPoints = param.RowCols.Select(row => tubePoint(topBase, row)).ToArray();
                var topZs = topPoints.Select(x => x.Z).ToArray();

                var bottomBase = new DriverLibrary.Point3D(param.CorrectionOffsetX, param.CorrectionOffsetY, param.BottomZ, 0);
                var bottomPoints = param.RowCols.Select(row => tubePoint(bottomBase, row)).ToArray();
                var bottomZs = bottomPoints.Select(x => x.Z).ToArray();

                // Stays null unless the pickup pass runs; the cycle code falls back to
                // param.TubesZ when it is null.
                float[] originalTubeZs = null;

                // Only the tip of the first selected channel is looked up, and its capacity is the
                // one the volume check uses.
                var firstTip = _tipsComp.GetTip(currentAxes.TipNames[param.RowCols[0] - 1]);

                // Example: BaseVol 150 and PostVol 20 give 170, which passes a TipVol of 200 and
                // fails a TipVol of 160.
                var totalVolume = param.BaseVol + param.PostVol;
                if (totalVolume > firstTip.TipVol)
                { result.AlarmInfo = $"{firstTip.Name}:Vol:{totalVolume}>TipVol" + LogNet.GetLocStr("should"); return result; }

                // The X/Y target is checked against the arm's axis ranges before anything moves; a
                // failure returns the result filled by CheckAxisPosIsInRange.
                List<AxisPos> axisPositions = new List<AxisPos>();

                axisPositions.Add(new AxisPos(currentAxes.AxisX, param.CorrectionOffsetX));
                axisPositions.Add(new AxisPos(currentAxes.AxisY, param.CorrectionOffsetY));

                if (!CheckAxisPosIsInRange(axisPositions, result, out result))
                    return result;

                // The same list is reused for every Z target the run may command on the selected
                // channels, so they can be range-checked in one call before any motion.
                axisPositions.Clear();

                // The first selected channel's axis is checked at TravelZ, which stands for the
                // retreat height of all channels.
                axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[0] - 1], param.TravelZ));

                for (int i = 0; i < param.RowCols.Length; i++)
                {
                    // Uses the raw TubeZs[i], so TubeZs needs at least one entry per RowCols
                    // entry; a shorter array throws here and is reported by the catch block.
                    axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[i] - 1], param.TubeZs[i]));

                    if (param.BaseVol > 0 && param.RepeatCycle > 0)
                    {
                        // TipIterationByX picks the aspirate height: mode 1 is the liquid Z plus
                        // PostOffsetVol, mode 2 is the tube Z minus PostOffsetVol. Other values
                        // add nothing here, because those heights come from liquid detection later
                        // and are checked then.
                        if (param.TipIterationByX == 1)
                            axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[i] - 1], liquidZs[i] + param.PostOffsetVol));
                        else if (param.TipIterationByX == 2)
                            axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[i] - 1], param.TubeZs[i] - param.PostOffsetVol));

                        // TipIterationByY picks the dispense height in the same way, using
                        // PostOffsetKvs.
                        if (param.TipIterationByY == 1)
                            axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[i] - 1], liquidZs[i] + param.PostOffsetKvs));
                        else if (param.TipIterationByY == 2)
                            axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[i] - 1], param.TubeZs[i] - param.PostOffsetKvs));
                    }
                }

                if (param.IsPickupTip)
                {
                    // The pickup search ends at TipCornerOffsetY. Only this end is checked, on the
                    // first channel; TipCornerOffsetX is below it by the rule enforced earlier.
                    axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[0] - 1], param.TipCornerOffsetY));
                }

                if (!CheckTipPosIsInRange(axisPositions, result, out result))
                    return result;

                // A deferred query that is re-evaluated at each use, in RowCols order, so position
                // j in tipNames, tipErrs and RowCols refers to the same channel.
                var tipNames = param.RowCols.Select(row => currentAxes.TipNames[row - 1]);
                // Both the call's result and the mounted flag must be true; otherwise the alarm
                // lists the names CheckTipMound returned in unmountedTips.
                stepOk = _tipsComp.CheckTipMound(tipNames, true, ref tipMount, ref unmountedTips);
                if (!stepOk || !tipMount)
                { result.AlarmInfo = LogNet.GetLocStr("Tips") + "few" + string.Join(",", unmountedTips); return result; }

                // Polls freezeEvent every 10 ms until threadCancel is cancelled in the finally
                // block, which then waits for this task to end.
                freezeWaitTask = Task.Factory.StartNew(() =>
                {
                    while (!threadCancel.IsCancellationRequested)
                        freezeEvent.WaitOne(10);
                }, threadCancel.Token);

                // Only the Count() of this query is used below, so it sets the length of the
                // volume arrays (one per selected channel).
                var tipAxisNames = param.RowCols.Select(row => _tipsComp.GetAxis(currentAxes.AllAxis[row - 1])).Select(axis => axis.Name);

                // Looks at every tip axis of the arm, selected or not, because any tip below
                // TravelZ can block the X/Y move.
                var currentTipAxes = currentAxes.AllAxis.Select(name => _tipsComp.GetAxis(name)).ToList();

                var raisedTipAxes = currentTipAxes.FindAll(axis => AxisVal(axis) > param.TravelZ);

                // Maps each raised axis back to its tip by its position in AllAxis, so AllAxis and
                // TipNames must list channels in the same order.
                var raisedTipNames = raisedTipAxes.Select(axis => currentAxes.TipNames[Array.IndexOf(currentAxes.AllAxis, axis.Name)]);

                if (raisedTipAxes.Count > 0)
                {
                    // When moving only the raised tips to TravelZ is safe, only they move;
                    // otherwise every tip of the arm is sent to TravelZ together.
                    _tipsComp.CheckSafeMoveZ(raisedTipNames, Enumerable.Repeat(param.TravelZ, raisedTipAxes.Count()).ToArray(), ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);

                    if (safeTipMove)
                    {
                        SetCurrentMoveTipNames(raisedTipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(raisedTipNames, Enumerable.Repeat(param.TravelZ, raisedTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(currentAxes.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(currentAxes.TipNames, Enumerable.Repeat(param.TravelZ, currentAxes.TipNames.Count()).ToArray(), 100);
                    }
                    // A failed lift stops the run before the arm travels.
                    if (!stepOk)
                    { result.AlarmInfo = LogNet.GetLocStr("Tips Arm ZOFF fail"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // First() throws when no axis matches the configured name; the catch block then
                // returns the exception text.
                var curGripper = _grippersComp.Axes.First(axis => axis.Name == currentAxes.GripperTransferAxis);
                float currentG_X = AxisVal(curGripper);
                float currentG_Z = AxisVal(_axesComp.Axes.First(axis => axis.Name == currentAxes.AxisZ));

                // The arm Z axis is sent to 0 only when it reads above 0.01, and is left alone for
                // values at or below 0.01.
                if (currentG_Z > 0 && Math.Abs(currentG_Z) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { currentAxes.AxisZ }, true);
                    stepOk = _axesComp.MoveAbsAxis(currentAxes.AxisZ, 0f, 100, true, 60);
                    if (!stepOk)
                    { result.AlarmInfo = LogNet.GetLocStr("Arm ZOFF fail"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The gripper is parked only when the X target lies beyond its AvoidPos.
                float currentG_P = AxisVal(_axesComp.Axes.First(axis => axis.Name == currentAxes.AxisGripperZ));
                var currentGripper = _grippersComp.GetGripper(currentAxes.Gripper);
                if (param.CorrectionOffsetX > currentGripper.AvoidPos)
                {
                    if (!isGriped)
                    {
                        // The single & evaluates both operands. tipMount here receives the "object
                        // in hand" result, and the correct axis is zeroed only when the gripper
                        // holds something and that axis is more than 0.1 away from 0.
                        stepOk = _grippersComp.CheckObjectInHand(currentAxes.Gripper, false, ref tipMount, true);
                        if (stepOk & tipMount)
                        {
                            var corAxis = _grippersComp.Axes.First(axis => axis.Name == currentAxes.GripperCorrectAxis);

                            if (Math.Abs(AxisVal(corAxis)) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { currentAxes.GripperCorrectAxis }, true);
                                stepOk = _grippersComp.MoveCorrectAbs(currentAxes.Gripper, 0f, 100, 30f, 10);
                                if (!stepOk)
                                { result.AlarmInfo = LogNet.GetLocStr("Gripper offset fail"); return result; }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }

                    // Gripper Z is moved only when it differs from ObjectCorrectTransferPos by
                    // more than 0.01.
                    if (Math.Abs(currentG_P - currentGripper.ObjectCorrectTransferPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { currentAxes.AxisGripperZ }, true);
                        stepOk = _axesComp.MoveAbsAxis(currentAxes.AxisGripperZ, currentGripper.ObjectCorrectTransferPos, 100, true, 60);
                        if (!stepOk)
                        { result.AlarmInfo = LogNet.GetLocStr("CorrectPos fail"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // The transfer axis uses a looser 0.1 tolerance against TransferPos than the
                    // 0.01 used for gripper Z above.
                    if (Math.Abs(currentG_X - currentGripper.TransferPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { currentAxes.GripperTransferAxis }, true);
                        stepOk = _grippersComp.MoveTransferAbs(currentAxes.Gripper, currentGripper.TransferPos, 100, 0f, 60);
                        if (!stepOk)
                        { result.AlarmInfo = LogNet.GetLocStr("Gripper trans"); return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                var pitch = param.RowPitch;
                var currentPitch = AxisVal(_tipsComp.GetAxis(currentAxes.PitchAxis));

                // Pitch is moved only when it differs from RowPitch by more than 0.01.
                if (Math.Abs(currentPitch - pitch) > 0.01)
                {
                    stepOk = _tipsComp.MovePitch(pitch, 100);
                    if (!stepOk)
                    { result.AlarmInfo = LogNet.GetLocStr("Tip Abs Move fail"); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                SetCurrentMoveAxisNames(new[] { currentAxes.AxisX, currentAxes.AxisY }, true);
                // X and Y move together to the corrected base point; the per-channel offsets only
                // affect Z.
                stepOk = _axesComp.MoveAbsAxis(currentAxes.AxisX, currentAxes.AxisY, param.CorrectionOffsetX, param.CorrectionOffsetY, 100, true);

                if (!stepOk)
                {
                    result.AlarmInfo = LogNet.GetLocStr("Tip Correction offset  fail");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // PostVol is aspirated once before any mixing and dispensed once after the cycles,
                // so the tips carry it through the whole run.
                if (param.PostVol > 0)
                {
                    // lastVelocity starts at 0 here, so the speed is sent unless AspirateSpeed is
                    // 0.
                    if (lastVelocity != param.AspirateSpeed)
                    {
                        SetCurrentMoveAxisNames(null, true);
                        stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateSpeed, 0f, 0f);
                        if (!stepOk)
                        {
                            result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                            return result;
                        }
                        lastVelocity = param.AspirateSpeed;
                    }

                    SetCurrentMoveAxisNames(tipNames, true);
                    stepOk = _tipsComp.Aspirate(ref tipErrs, tipNames, Enumerable.Repeat(param.PostVol, tipAxisNames.Count()).ToArray(), true, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LogNet.GetLocStr("Start Suck");
                        result.Details = new List<string>();
                        // Each tip with a non-zero error entry adds its parsed error code to
                        // Details; index j maps through tipNames to the failing tip.
                        for (int j = 0; j < tipErrs.Length; j++)
                        {
                            if (tipErrs[j] != 0)
                                result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(tipNames.ElementAt(j)).ErrorCode).ToString());
                        }
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // squeezeSPs and squeezeNames collect channel numbers and tip names that failed
                // liquid detection. The Pre lists receive the channels that passed, and they are
                // filled only when the first detection fails.
                var liquidDetected = false;

                List<string> squeezeNamesPre = new List<string>();
                List<int> squeezeSPsPre = new List<int>();
                List<string> squeezeNames = new List<string>();
                List<int> squeezeSPs = new List<int>();

                // These stay empty unless detection still fails after the retries and Mode lets
                // the run continue.
                var passedZs = new float[0];
                var failedZs = new float[0];
                var passedVols = new float[0];

                if (param.IsPickupTip)
                {
                    // Moves the selected tips to the search start TipCornerOffsetX. When that is
                    // not safe, the whole arm goes to the heights CheckSafeMoveZ returned, and
                    // when neither is safe the run stops.
                    _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.TipCornerOffsetX, tipNames.Count()).ToArray(), ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);

                    if (safeTipMove)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TipCornerOffsetX, tipNames.Count()).ToArray(), 100);
                    }
                    else if (safeAxisTipMove)
                    {
                        SetCurrentMoveTipNames(currentAxes.TipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(currentAxes.TipNames, safeZs, 100);
                    }
                    else
                    {
                        result.AlarmInfo = LogNet.GetLocStr("Tip Zero") + "," + LogNet.GetLocStr("Param");
                        return result;
                    }

                    if (!stepOk)
                    {
                        result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // Liquid detection searches between TipCornerOffsetX and TipCornerOffsetY for
                    // each selected channel. The totalVolume < 500 flag depends on the total tip
                    // load.
                    liquidDetected = stepOk = _tipsComp.SOPALiqDet(ref tipErrs, tipNames, param.AspirateSpeed, param.DetectSpeed, Enumerable.Repeat(param.TipCornerOffsetX, tipNames.Count()).ToArray(), Enumerable.Repeat(param.TipCornerOffsetY, tipNames.Count()).ToArray(), totalVolume < 500, 200, param.Radius, false, null);

                    // On a failed detection the failing channels are retried below. On success the
                    // run goes on with every channel's detected height.
                    if (!stepOk)
                    {
                        for (int j = 0; j < tipErrs.Length; j++)
                        {
                            if (tipErrs[j] != 0)
                            {
                                // tipErrs is ordered like tipNames here, so j maps to RowCols[j].
                                squeezeSPs.Add(param.RowCols[j]);
                                squeezeNames.Add(tipNames.ElementAt(j));
                            }
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        // Details lists the failing channel numbers even when no retry happens,
                        // for example when RetryCount is 0.
                        result.Details = new List<string>(squeezeSPs.Select(sp => sp.ToString()));
                        LogInfo("Retry " + string.Join(",", squeezeSPs) + " Pickup Tips");

                        // Each retry repeats the move and detection for the channels still failing
                        // only; with RetryCount 0 this loop is skipped and all first-pass failures
                        // remain.
                        for (int index = 0; index < param.RetryCount; index++)
                        {
                            SetCurrentMoveTipNames(squeezeNames, true);
                            stepOk = _tipsComp.MoveAbsZ(squeezeNames, Enumerable.Repeat(param.TipCornerOffsetX, squeezeNames.Count()).ToArray(), 100);

                            if (!stepOk)
                            {
                                result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            liquidDetected = stepOk = _tipsComp.SOPALiqDet(ref tipErrs, squeezeNames, param.AspirateSpeed, param.DetectSpeed, Enumerable.Repeat(param.TipCornerOffsetX, squeezeNames.Count()).ToArray(), Enumerable.Repeat(param.TipCornerOffsetY, squeezeNames.Count()).ToArray(), totalVolume < 500, 200, param.Radius, false, null);

                            // When all remaining channels pass, the failure lists are emptied,
                            // AlarmCode is set to 1 and the alarm details are cleared, so the run
                            // continues as if detection had passed.
                            if (stepOk)
                            {
                                squeezeSPs.Clear(); squeezeNames.Clear();
                                result.AlarmInfo = String.Empty;
                                result.AlarmCode = (AlarmCodeType)1;
                                result.Details.Clear(); result.AlarmCollection.Clear();
                                break;
                            }

                            // tipErrs now refers to the shorter squeezeNames list, so the failures
                            // are mapped through it. Example: failing channels [2, 5, 7] with
                            // errors only on the middle entry leave [5].
                            var newSqueezeSPs = new List<int>();
                            var newSqueezeTipNames = new List<string>();
                            for (int j = 0; j < tipErrs.Length; j++)
                            {
                                if (tipErrs[j] != 0)
                                {
                                    newSqueezeSPs.Add(squeezeSPs.ElementAt(j));
                                    newSqueezeTipNames.Add(squeezeNames.ElementAt(j));
                                }
                            }
                            squeezeSPs = newSqueezeSPs;
                            squeezeNames = newSqueezeTipNames;
                            result.AlarmInfo = LogNet.GetLocStr("Tip Lqiuid errors");
                            // The alarm code is taken from the first entry of tipErrs.
                            result.AlarmCode = tipErrs[0];
                            result.Details = new List<string>(squeezeSPs.Select(sp => sp.ToString()));

                            // AlarmCollection keeps a copy of this attempt's alarm, which the
                            // final check at the end of the run may read.
                            result.AlarmCollection = new List<AlarmSummarize>()
                            {
                                new AlarmSummarize()
                                {
                                    AlarmCode = result.AlarmCode,
                                    AlarmInfo = result.AlarmInfo,
                                    Details = new List<string>(result.Details),
                                }
                            };
                            LogInfo($"Retry {string.Join(",", squeezeSPs)} Pickup Tips {index + 1}");

                            // The interrupt check after the last retry is left to the check that
                            // follows the loop.
                            if (index < param.RetryCount - 1)
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                        }
                        // Except also drops duplicates, so the Pre lists hold each passing channel
                        // once.
                        squeezeSPsPre = param.RowCols.Except(squeezeSPs).ToList();
                        squeezeNamesPre = tipNames.Except(squeezeNames).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Reads each selected tip's DetectedZ in RowCols order; for failed channels
                    // some of these values are replaced below according to Mode.
                    originalTubeZs = tipNames.Select(name => _tipsComp.GetTip(name).DetectedZ).ToArray();

                    var zDeltas = new float[param.RowCols.Length];
                    var deltaVolumes = new float[param.RowCols.Length];
                    for (int index = 0; index < param.RowCols.Length; index++)
                    {
                        // Example: a bottom Z of 120 and a detected Z of 100 give zDelta 20. With
                        // TubeZDeltaRatio 10 that channel holds a delta volume of 200, which is
                        // compared with BaseVol below.
                        zDeltas[index] = bottomZs[index] - originalTubeZs[index];
                        deltaVolumes[index] = zDeltas[index] * param.TubeZDeltaRatio;
                    }

                    LogInfo($"SOP Z:{string.Join(",", originalTubeZs)}\nZDelta:{string.Join(",", zDeltas)}\nZHyper:{string.Join(",", deltaVolumes)}");

                    if (liquidDetected)
                    {
                        var restineTipDown = new List<int>();
                        // Lists channels whose delta volume is below BaseVol and stops the run,
                        // naming them. Example: delta volume 200 against BaseVol 250 lists that
                        // channel.
                        if (param.BaseVol > 0 && param.RepeatCycle > 0)
                        {
                            for (int index = 0; index < param.RowCols.Length; index++)
                                if (deltaVolumes[index] < param.BaseVol)
                                    restineTipDown.Add(param.RowCols[index]);

                            if (restineTipDown.Count > 0)
                            {
                                result.AlarmInfo = LogNet.GetLocStr("Tips have been immersed by reagents") + ":" + string.Join(",", restineTipDown);
                                return result;
                            }
                        }

                        // When a detected height is used for aspirate or dispense (mode 0) in a
                        // non-looping run, the detected Z plus the offset is range-checked. If
                        // both directions use mode 0, the larger offset is used: PostOffsetVol 2
                        // and PostOffsetKvs 5 give 5.
                        if (param.BaseVol > 0 && param.RepeatCycle > 0 && !param.IsLoopPickuptip && (param.TipIterationByX == 0 || param.TipIterationByY == 0))
                        {
                            float initPostOffsetZ = 0;
                            if (param.TipIterationByX == 0 && param.TipIterationByY == 0)
                                initPostOffsetZ = Math.Max(param.PostOffsetVol, param.PostOffsetKvs);
                            else if (param.TipIterationByX == 0)
                                initPostOffsetZ = param.PostOffsetVol;
                            else
                                initPostOffsetZ = param.PostOffsetKvs;

                            axisPositions.Clear();
                            for (int index = 0; index < param.RowCols.Length; index++)
                                axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[index] - 1], originalTubeZs[index] + initPostOffsetZ));

                            if (!CheckTipPosIsInRange(axisPositions, result, out result))
                                return result;
                        }

                        // From here on TubesZ holds the detected heights instead of the computed
                        // tube heights.
                        param.TubesZ = originalTubeZs;
                    }
                    else
                    {
                        // Reached when channels still fail after the retries; Mode decides whether
                        // the run stops or which height replaces the failed channels' detected Z.
                        switch (param.Mode)
                        {
                            // Lifts the selected tips to TravelZ and returns; the lift's outcome
                            // is not checked, and Result is still Fail from its initial value.
                            case MIXM.AbortStop:
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TravelZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = LogNet.GetLocStr("Tip Lqiuid errors");
                                return result;
                            case MIXM.ContinueWithOtherLiquid:
                                // Clears the detection alarm and places failed channels 1 below
                                // their bottom Z value.
                                result.AlarmCode = (AlarmCodeType)1;
                                result.Details.Clear();
                                result.AlarmCollection.Clear();
                                for (int index = 0; index < param.RowCols.Length; index++)
                                    if (squeezeSPs.Contains(param.RowCols[index]))
                                        originalTubeZs[index] = bottomZs[index] - 1;
                                break;
                            case MIXM.ContinueNormal:
                                // Clears the detection alarm and uses the computed liquid Z for
                                // failed channels.
                                result.AlarmCode = (AlarmCodeType)1;
                                result.Details.Clear();
                                result.AlarmCollection.Clear();
                                for (int index = 0; index < param.RowCols.Length; index++)
                                    if (squeezeSPs.Contains(param.RowCols[index]))
                                        originalTubeZs[index] = liquidZs[index];
                                break;
                            // Lifts the tips and stops like AbortStop, but with a "Param Error"
                            // alarm text.
                            case MIXM.Pause:
                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TravelZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = LogNet.GetLocStr("Param Error");
                                return result;
                            case MIXM.RertyTip:
                                // When no channel passed detection, the run lifts the tips and
                                // stops; otherwise failed channels use TipCornerOffsetY.
                                if (squeezeSPsPre.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TravelZ, tipNames.Count()).ToArray(), 100);
                                    result.AlarmInfo = LogNet.GetLocStr("Tip Lqiuid errors");
                                    return result;
                                }
                                for (int index = 0; index < param.RowCols.Length; index++)
                                    if (squeezeSPs.Contains(param.RowCols[index]))
                                        originalTubeZs[index] = param.TipCornerOffsetY;
                                break;
                            // Failed channels use TipCornerOffsetY; unlike the two Continue modes,
                            // this leaves the detection alarm and AlarmCollection in place.
                            case MIXM.ContinueAtBottom:
                                for (int index = 0; index < param.RowCols.Length; index++)
                                    if (squeezeSPs.Contains(param.RowCols[index]))
                                        originalTubeZs[index] = param.TipCornerOffsetY;
                                break;
                            default:
                                result.AlarmInfo = LogNet.GetLocStr("Param Error");
                                return result;
                        }

                        var passedZList = new List<float>();
                        var failedZList = new List<float>();
                        var passedVolList = new List<float>();

                        // Splits channels by detection outcome in RowCols order. Each passing
                        // channel gets BaseVol, so passedVols lines up with squeezeNamesPre for
                        // the aspirate that uses both.
                        for (int index = 0; index < param.RowCols.Length; index++)
                        {
                            if (squeezeSPs.Contains(param.RowCols[index]))
                            {
                                failedZList.Add(originalTubeZs[index]);
                            }
                            else
                            {
                                passedZList.Add(originalTubeZs[index]);
                                passedVolList.Add(param.BaseVol);
                            }
                        }

                        passedZs = passedZList.ToArray();
                        failedZs = failedZList.ToArray();
                        passedVols = passedVolList.ToArray();

                        // Same immersion check as the detected case, but failed channels are
                        // skipped because their heights were replaced.
                        var restineTipDown = new List<int>();
                        if (param.BaseVol > 0 && param.RepeatCycle > 0)
                        {
                            for (int index = 0; index < param.RowCols.Length; index++)
                                if (deltaVolumes[index] < param.BaseVol && !squeezeSPs.Contains(param.RowCols[index]))
                                    restineTipDown.Add(param.RowCols[index]);

                            if (restineTipDown.Count > 0)
                            {
                                result.AlarmInfo = LogNet.GetLocStr("Tips have been immersed by reagents") + ":" + string.Join(",", restineTipDown);
                                return result;
                            }
                        }

                        // Range-checks the heights after the Mode substitutions, using the same
                        // offset choice as the detected case.
                        if (param.BaseVol > 0 && param.RepeatCycle > 0 && !param.IsLoopPickuptip && (param.TipIterationByX == 0 || param.TipIterationByY == 0))
                        {
                            var maxRumbleOffset = 0f;
                            if (param.TipIterationByX == 0 && param.TipIterationByY == 0)
                                maxRumbleOffset = Math.Max(param.PostOffsetVol, param.PostOffsetKvs);
                            else if (param.TipIterationByX == 0)
                                maxRumbleOffset = param.PostOffsetVol;
                            else
                                maxRumbleOffset = param.PostOffsetKvs;

                            axisPositions.Clear();
                            for (int index = 0; index < param.RowCols.Length; index++)
                                axisPositions.Add(new AxisPos(currentAxes.AllAxis[param.RowCols[index] - 1], originalTubeZs[index] + maxRumbleOffset));

                            if (!CheckTipPosIsInRange(axisPositions, result, out result))
                                return result;
                        }

                        // TubesZ now holds the detected heights with the failed channels replaced.
                        param.TubesZ = originalTubeZs;
                    }
                }

                // Each cycle aspirates and dispenses BaseVol on the selected channels; RepeatCycle
                // 3 gives three aspirate/dispense pairs.
                if (param.BaseVol > 0 && param.RepeatCycle > 0)
                {
                    for (int cycle = 0; cycle < param.RepeatCycle; cycle++)
                    {
                        if (param.IsLoopPickuptip)
                        {
                            // The detected branch treats all selected channels alike. The else
                            // branch separates passing and failing channels, which happens only
                            // after the Mode switch let a partial detection continue.
                            if (liquidDetected)
                            {
                                // mixHeight converts BaseVol to a Z change through
                                // TubeZDeltaRatio; BaseVol 100 with ratio 10 gives 10, so the
                                // follow heights are the detected Z values plus 10.
                                var mixHeight = param.BaseVol / param.TubeZDeltaRatio;
                                var followZs = originalTubeZs.Select(z => z + mixHeight).ToArray();
                                _tipsComp.CheckSafeMoveZ(tipNames, followZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);
                                // When the follow heights are safe nothing moves here. When only
                                // an arm-wide move is safe, the arm's unselected tips go to the
                                // returned safe heights first.
                                if (safeTipMove)
                                {
                                }
                                else if (safeAxisTipMove)
                                {
                                    var otherTips = currentAxes.TipNames.Except(tipNames);
                                    if (otherTips != null && otherTips.Count() > 0)
                                    {
                                        SetCurrentMoveTipNames(otherTips, true);
                                        stepOk = _tipsComp.MoveAbsZ(otherTips, safeZs, 100);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                            return result;
                                        }
                                    }
                                }
                                else
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip safe") + "," + LogNet.GetLocStr("Param") + "check";
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                // Speeds are set only when they change, so across cycles
                                // SetVelocity alternates between AspirateSpeed and DispenseSpeed
                                // only if the two differ.
                                if (lastVelocity != param.AspirateSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateSpeed, 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                                        return result;
                                    }
                                    lastVelocity = param.AspirateSpeed;
                                }

                                SetCurrentMoveTipNames(tipNames, true);
                                stepOk = _tipsComp.Aspirate(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), true, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, false, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Aspirate fail");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                if (lastVelocity != param.DispenseSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.DispenseSpeed, 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                                        return result;
                                    }
                                    lastVelocity = param.DispenseSpeed;
                                }

                                SetCurrentMoveAxisNames(null, true);
                                // IsLoopPickuptip is true on this branch, and that value is passed
                                // to Dispense.
                                stepOk = _tipsComp.Dispense(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), param.IsLoopPickuptip, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, null, false);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Start Dispense");
                                    result.Details = new List<string>();
                                    for (int j = 0; j < tipErrs.Length; j++)
                                    {
                                        if (tipErrs[j] != 0)
                                            result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(tipNames.ElementAt(j)).ErrorCode).ToString());
                                    }
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            else
                            {
                                var mixHeight = param.BaseVol / param.TubeZDeltaRatio;
                                var passedFollowZs = passedZs.Select(z => z + mixHeight).ToArray();
                                // Checks only the passing channels at their follow heights;
                                // squeezeNamesPre and passedFollowZs are built in the same RowCols
                                // order.
                                _tipsComp.CheckSafeMoveZ(squeezeNamesPre, passedFollowZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);
                                if (safeTipMove)
                                {
                                }
                                else if (safeAxisTipMove)
                                {
                                    var otherTips = currentAxes.TipNames.Except(tipNames);
                                    if (otherTips != null && otherTips.Count() > 0)
                                    {
                                        SetCurrentMoveTipNames(otherTips, true);
                                        // All unselected tips are sent to the largest of the
                                        // returned safe heights.
                                        stepOk = _tipsComp.MoveAbsZ(otherTips, Enumerable.Repeat(safeZs.Max(), otherTips.Count()).ToArray(), 100);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                            return result;
                                        }
                                    }
                                }
                                else
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip safe") + "," + LogNet.GetLocStr("Param") + "check";
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;

                                if (lastVelocity != param.AspirateSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateSpeed, 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                                        return result;
                                    }
                                    lastVelocity = param.AspirateSpeed;
                                }

                                // ContinueWithOtherLiquid handles the two groups separately:
                                // passing channels aspirate first at their own heights, then
                                // failing channels are moved and aspirate.
                                if (param.Mode == MIXM.ContinueWithOtherLiquid)
                                {
                                    if (squeezeNamesPre != null && squeezeNamesPre.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(squeezeNamesPre, true);
                                        stepOk = _tipsComp.Aspirate(ref tipErrs, squeezeNamesPre, passedVols, true, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, false, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = LogNet.GetLocStr("Aspirate fail");
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                            return result;

                                        // When the failing channels cannot move to their heights
                                        // safely, the unselected tips are moved to the lowest
                                        // passing detected Z and the check is repeated.
                                        _tipsComp.CheckSafeMoveZ(squeezeNames, failedZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);
                                        if (!safeTipMove)
                                        {
                                            float minPassedZ = squeezeNamesPre.Select(name => _tipsComp.GetTip(name).DetectedZ).Min();
                                            var otherTips = currentAxes.TipNames.Except(tipNames);
                                            if (otherTips != null && otherTips.Count() > 0)
                                            {
                                                SetCurrentMoveTipNames(otherTips, true);
                                                stepOk = _tipsComp.MoveAbsZ(otherTips, Enumerable.Repeat(minPassedZ, otherTips.Count()).ToArray(), 100);
                                                if (!stepOk)
                                                {
                                                    result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                                    return result;
                                                }
                                            }
                                            _tipsComp.CheckSafeMoveZ(squeezeNames, failedZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);
                                            if (!safeTipMove)
                                            {
                                                // If it is still unsafe, every failing channel uses
                                                // 22 above the lowest passing detected Z. failedZs
                                                // keeps this value for later cycles and for the
                                                // dispense move.
                                                failedZs = Enumerable.Repeat(minPassedZ + 22f, squeezeNames.Count).ToArray();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no passing channel and a pitch of 16 or less, the
                                        // unselected tips are moved to TipCornerOffsetY before the
                                        // failing channels move.
                                        if (param.RowPitch <= 16)
                                        {
                                            var otherTips = currentAxes.TipNames.Except(tipNames);
                                            if (otherTips != null && otherTips.Count() > 0)
                                            {
                                                SetCurrentMoveTipNames(otherTips, true);
                                                stepOk = _tipsComp.MoveAbsZ(otherTips, Enumerable.Repeat(param.TipCornerOffsetY, otherTips.Count()).ToArray(), 100);
                                                if (!stepOk)
                                                {
                                                    result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                                    return result;
                                                }
                                            }
                                        }
                                    }
                                    SetCurrentMoveTipNames(squeezeNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(squeezeNames, failedZs, 100);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                    SetCurrentMoveAxisNames(squeezeNames, true);
                                    // The failing channels aspirate with the fourth argument
                                    // false, while the passing channels above used true.
                                    stepOk = _tipsComp.Aspirate(ref tipErrs, squeezeNames, Enumerable.Repeat(param.BaseVol, squeezeNames.Count()).ToArray(), false, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, false, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Aspirate fail");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                else if (param.Mode == MIXM.ContinueNormal)
                                {
                                    _tipsComp.CheckSafeMoveZ(tipNames, originalTubeZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);
                                    if (!safeTipMove)
                                    {
                                        // In ContinueNormal, if the recorded heights are unsafe,
                                        // the failed channels are set 22 above the highest passing
                                        // follow Z. originalTubeZs is updated so later cycles use
                                        // that height.
                                        if (passedFollowZs.Length == 0)
                                        {
                                            result.AlarmInfo = LogNet.GetLocStr("Tip safe") + "," + LogNet.GetLocStr("Param") + "check";
                                            return result;
                                        }
                                        float liftedZ = passedFollowZs.Max() - 22f;
                                        failedZs = Enumerable.Repeat(liftedZ, squeezeNames.Count).ToArray();
                                        for (int index = 0; index < param.RowCols.Length; index++)
                                            if (squeezeSPs.Contains(param.RowCols[index]))
                                                originalTubeZs[index] = liftedZ;
                                    }
                                    // Only the failing channels move to failedZs; all selected
                                    // channels then aspirate together.
                                    SetCurrentMoveTipNames(squeezeNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(squeezeNames, failedZs, 100);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                        return result;
                                    }
                                    SetCurrentMoveAxisNames(tipNames, true);
                                    stepOk = _tipsComp.Aspirate(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), true, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, false, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Aspirate fail");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                else
                                {
                                    // RertyTip and ContinueAtBottom reach this branch and aspirate
                                    // all selected channels together; AbortStop, Pause and unknown
                                    // modes have already returned.
                                    SetCurrentMoveAxisNames(tipNames, true);
                                    stepOk = _tipsComp.Aspirate(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), true, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, false, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Aspirate fail");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }

                                if (lastVelocity != param.DispenseSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.SetVelocity(tipNames, param.DispenseSpeed, 0f, 0f);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                                        return result;
                                    }
                                    lastVelocity = param.DispenseSpeed;
                                }

                                // Passing channels dispense first. Failing channels are then moved
                                // up by mixHeight above failedZs and dispense separately, with
                                // IsLoopPickuptip replaced by false.
                                if (param.Mode == MIXM.ContinueWithOtherLiquid)
                                {
                                    if (squeezeNamesPre != null && squeezeNamesPre.Count > 0)
                                    {
                                        SetCurrentMoveAxisNames(null, true);
                                        stepOk = _tipsComp.Dispense(ref tipErrs, squeezeNamesPre, Enumerable.Repeat(param.BaseVol, squeezeNamesPre.Count()).ToArray(), param.IsLoopPickuptip, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, null, false);
                                        if (!stepOk)
                                        {
                                            result.AlarmInfo = LogNet.GetLocStr("Start Dispense");
                                            result.Details = new List<string>();
                                            for (int j = 0; j < tipErrs.Length; j++)
                                            {
                                                if (tipErrs[j] != 0)
                                                    result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(squeezeNamesPre.ElementAt(j)).ErrorCode).ToString());
                                            }
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                            return result;
                                    }
                                    SetCurrentMoveTipNames(squeezeNames, true);
                                    // Example: failedZs 80 with mixHeight 10 sends those tips to
                                    // 90 before dispensing.
                                    stepOk = _tipsComp.MoveAbsZ(squeezeNames, failedZs.Select(z => z + mixHeight).ToArray(), 100);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                    SetCurrentMoveAxisNames(squeezeNames, true);
                                    stepOk = _tipsComp.Dispense(ref tipErrs, squeezeNames, Enumerable.Repeat(param.BaseVol, squeezeNames.Count()).ToArray(), false, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, null, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Start Dispense");
                                        result.Details = new List<string>();
                                        for (int j = 0; j < tipErrs.Length; j++)
                                        {
                                            if (tipErrs[j] != 0)
                                                result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(squeezeNames.ElementAt(j)).ErrorCode).ToString());
                                        }
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                                else
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    stepOk = _tipsComp.Dispense(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), param.IsLoopPickuptip, param.FollowLiquid, param.FollowSpeed, param.TubeZDeltaRatio, null, false);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = LogNet.GetLocStr("Start Dispense");
                                        result.Details = new List<string>();
                                        for (int j = 0; j < tipErrs.Length; j++)
                                        {
                                            if (tipErrs[j] != 0)
                                                result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(tipNames.ElementAt(j)).ErrorCode).ToString());
                                        }
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }
                        else
                        {
                            // The move to the aspirate height is skipped after the first cycle
                            // when aspirate and dispense use the same mode and offset. Example:
                            // both modes 1 with offset 3 move only in cycle 0; modes 1 and 2 move
                            // in every cycle.
                            if (!(param.TipIterationByX == param.TipIterationByY && param.PostOffsetVol == param.PostOffsetKvs) || cycle == 0)
                            {
                                var aspirateZs = param.TubeZs;
                                // Aspirate height per channel: mode 1 is liquid Z plus
                                // PostOffsetVol (80 + 3 = 83), and mode 2 is top Z minus
                                // PostOffsetVol.
                                if (param.TipIterationByX == 1)
                                    aspirateZs = liquidZs.Select(z => z + param.PostOffsetVol).ToArray();
                                else if (param.TipIterationByX == 2)
                                    aspirateZs = topZs.Select(z => z - param.PostOffsetVol).ToArray();
                                else
                                    aspirateZs = !liquidDetected ? (originalTubeZs ?? param.TubesZ) : originalTubeZs.Select(z => z + param.PostOffsetVol).ToArray();

                                _tipsComp.CheckSafeMoveZ(tipNames, aspirateZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);

                                // When moving only the selected tips is unsafe, the arm's tips all
                                // go to the heights CheckSafeMoveZ returned; when that is unsafe
                                // too, the run stops.
                                if (safeTipMove)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, aspirateZs, 100);
                                }
                                else if (safeAxisTipMove)
                                {
                                    SetCurrentMoveTipNames(currentAxes.TipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(currentAxes.TipNames, safeZs, 100);
                                }
                                else
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip Zero") + "," + LogNet.GetLocStr("Param");
                                    return result;
                                }

                                if (!stepOk)
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip Zero");
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            if (lastVelocity != param.AspirateSpeed)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.SetVelocity(tipNames, param.AspirateSpeed, 0f, 0f);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                                    return result;
                                }
                                lastVelocity = param.AspirateSpeed;
                            }
                            SetCurrentMoveAxisNames(tipNames, true);
                            // Aspirates BaseVol on every selected channel at its current height.
                            stepOk = _tipsComp.Aspirate(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), false, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = LogNet.GetLocStr("Aspirate fail");
                                result.Details = new List<string>();
                                for (int j = 0; j < tipErrs.Length; j++)
                                {
                                    if (tipErrs[j] != 0)
                                        result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(tipNames.ElementAt(j)).ErrorCode).ToString());
                                }
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            // The move to the dispense height happens only when the dispense
                            // position differs from the aspirate position; otherwise the tips
                            // dispense where they aspirated.
                            if (param.TipIterationByX != param.TipIterationByY || param.PostOffsetVol != param.PostOffsetKvs)
                            {
                                var dispenseZs = param.TubeZs;
                                // Dispense heights follow the same rules as the aspirate heights,
                                // using TipIterationByY and PostOffsetKvs.
                                if (param.TipIterationByY == 1)
                                    dispenseZs = liquidZs.Select(z => z + param.PostOffsetKvs).ToArray();
                                else if (param.TipIterationByY == 2)
                                    dispenseZs = topZs.Select(z => z - param.PostOffsetKvs).ToArray();
                                else
                                    dispenseZs = !liquidDetected ? (originalTubeZs ?? param.TubesZ) : originalTubeZs.Select(z => z + param.PostOffsetKvs).ToArray();

                                _tipsComp.CheckSafeMoveZ(tipNames, dispenseZs, ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);

                                if (safeTipMove)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(tipNames, dispenseZs, 100);
                                }
                                else if (safeAxisTipMove)
                                {
                                    SetCurrentMoveTipNames(currentAxes.TipNames, true);
                                    stepOk = _tipsComp.MoveAbsZ(currentAxes.TipNames, safeZs, 100);
                                }
                                else
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip Zero") + "," + LogNet.GetLocStr("Param");
                                    return result;
                                }

                                if (!stepOk)
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("g2 tip Abs Move  fail");
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }

                            if (lastVelocity != param.DispenseSpeed)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                stepOk = _tipsComp.SetVelocity(tipNames, param.DispenseSpeed, 0f, 0f);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = LogNet.GetLocStr("Tip set V");
                                    return result;
                                }
                                lastVelocity = param.DispenseSpeed;
                            }
                            SetCurrentMoveAxisNames(null, true);
                            // Each cycle ends with a dispense of BaseVol; its per-tip errors are
                            // reported the same way as for the aspirate.
                            stepOk = _tipsComp.Dispense(ref tipErrs, tipNames, Enumerable.Repeat(param.BaseVol, tipAxisNames.Count()).ToArray(), null, false);

                            if (!stepOk)
                            {
                                result.AlarmInfo = LogNet.GetLocStr("Start Dispense");
                                result.Details = new List<string>();
                                for (int j = 0; j < tipErrs.Length; j++)
                                {
                                    if (tipErrs[j] != 0)
                                        result.Details.Add(ErrorCodeParse(_tipsComp.GetTip(tipNames.ElementAt(j)).ErrorCode).ToString());
                                }
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }

                // Returns the PostVol aspirated before the cycles; unlike the earlier dispense
                // failures, this one adds no per-tip Details.
                if (param.PostVol > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    stepOk = _tipsComp.Dispense(ref tipErrs, tipNames, Enumerable.Repeat(param.PostVol, tipAxisNames.Count()).ToArray(), null, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = LogNet.GetLocStr("Start Dispense");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The final lift to TravelZ is not followed by an interrupt check; the outcome is
                // decided right after it.
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.TravelZ, tipNames.Count()).ToArray(), ref safeTipMove, ref unsafeTips, ref safeAxisTipMove, ref safeZs);

                if (safeTipMove)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.TravelZ, tipNames.Count()).ToArray(), 100);
                }
                else if (safeAxisTipMove)
                {
                    SetCurrentMoveTipNames(currentAxes.TipNames, true);
                    stepOk = _tipsComp.MoveAbsZ(currentAxes.TipNames, Enumerable.Repeat(param.TravelZ, currentAxes.TipNames.Length).ToArray(), 100);
                }
                else
                {
                    result.AlarmInfo = LogNet.GetLocStr("Tips Arm ZOFF fail");
                    return result;
                }

                if (!stepOk)
                {
                    result.AlarmInfo = LogNet.GetLocStr("Tips Arm ZOFF fail");
                    return result;
                }

                // Only alarms kept in AlarmCollection are examined. The retry and Continue paths
                // clear it when they recover, so it is non-empty only if a detection alarm
                // survived, as in ContinueAtBottom.
                if (result.AlarmCollection != null && result.AlarmCollection.Count() > 0)
                {
                    // In RertyTip mode with pickup, a kept alarm whose code equals the RertyTip
                    // enum value fails the run, and so does any kept alarm with code 1.
                    var hasRetry = param.IsPickupTip && param.Mode == MIXM.RertyTip && result.AlarmCollection.Exists(alarm => (int)alarm.AlarmCode == (int)MIXM.RertyTip);
                    if (hasRetry || result.AlarmCollection.Exists(alarm => (int)alarm.AlarmCode == 1))
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }

                // A successful run also resets AlarmCode to 0, overwriting the 1 set by the
                // recovery paths.
                result.Result = stepOk ? ResultType.Success : ResultType.Fail;
                if (stepOk) result.AlarmCode = 0;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text becomes AlarmInfo. Result is not touched here, and its
                // only Success assignment at the end of the try block is skipped by an exception.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling ends the polling loop, and Wait then joins the task, so no polling
                // outlives the call.
                threadCancel.Cancel();
                try
                {
                    // Wait can throw if the task ended by cancellation, for example when
                    // cancellation came before the task started; that exception is ignored here.
                    if (freezeWaitTask != null)
                    {
                        freezeWaitTask.Wait();
                    }
                }
                catch (Exception)
                { }
                // Logs the returned result on every exit path: success, early return or exception.
                LogInfo("Outt:" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
