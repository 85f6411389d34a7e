/*
 * Loads pipette tips onto selected channels of one arm. It validates machine state and parameters,
 * then shifts the target to the first selected channel's position and range-checks every axis
 * target. Next it confirms the chosen channels hold no tips and raises any Z channel sitting below
 * Zstop, clearing the gripper's Z axes if the target X is past its safe X. It then moves X/Y,
 * lowers the chosen channels onto the tips, retracts them and checks that tips are now present. A
 * background task watches for interrupts while each move is followed by an interrupt check; the
 * finally block stops that task and logs the result.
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
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        public virtual HxResult LoadTip(LoadTipsMParamWH param)
        {
            SetLanguage();
            // Result starts as Fail and only becomes Success at the very end, so every early
            // return reports failure with AlarmInfo set.
            HxResult result = new HxResult()
            {
                Information = ErrorInfo.THE_ARMID_IS + param.ArmId.ToString(),
                Result = ResultType.Fail
            };
            bool isValid = false;
            List<string> hasTipNames = null;
            Task bgTask = null;
            // Token shared with the background interrupt watcher started after the tip checks; it
            // is cancelled in the finally block.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears any interrupt left from a previous command so the checks after each move
            // start clean.
            currentInterruptCammand = InterruptCammand.None;
            string json = JsonConvert.SerializeObject(param);
            Log.Info(ErrorInfo.RECEVICE_A_COMMAND_THS_COMMAND_IS + json);
            // The JSON round trip gives a separate copy of the parameters, so the coordinate
            // adjustments below do not change the caller's object.
            param = JsonConvert.DeserializeObject<LoadTipsMParamWH>(json);
            try
            {
                // Only the Choice model passes this check, so every later step runs under that
                // model.
                if (Model != ModelType.Choice)
                {
                    result.AlarmInfo = ErrorInfo.MODEL_IS_ERROR;
                    return result;
                }

                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!this.isInitialize)
                {
                    result.AlarmInfo = ErrorInfo.MACHINE_NOT_INITILIZAED;
                    return result;
                }

                if (!this.isHome)
                {
                    result.AlarmInfo = ErrorInfo.NOT_HOME;
                    return result;
                }

                if (this.isEMGStop)
                {
                    result.AlarmInfo = ErrorInfo.MACHINE_EMGSTOP;
                    return result;
                }

                // ArmId is mapped to a 1-based arm number by its position in ArmIds; an unknown id
                // gives FindIndex -1, so armno is 0.
                int armno = ArmIds.FindIndex(i => i == param.ArmId)+1;

                var arm = _axesComp.ArmSets.FirstOrDefault(i => i.ArmNo == armno);

                if (arm == null || armno > ArmNum)
                {
                    result.AlarmInfo = ErrorInfo.AXIS_NOT_FOUND;
                    return result;
                }

                // Channel indexes must be non-empty, each in 1..15 and without duplicates, e.g.
                // {3,5} passes but {3,3} or {0} fails.
                if (param.ChannelIndexes.Length == 0 || param.ChannelIndexes.Any(i => i < 1 || i > 15) || param.ChannelIndexes.Distinct().Count() != param.ChannelIndexes.Length)
                {
                    result.AlarmInfo = ErrorInfo.PARAMETER_IS_ERROR;
                    return result;
                }
                // Zstop is the retract height and must not be past the shallowest emergence Z,
                // because the channels are moved to Zstop after reaching those depths.
                if (param.Zstop > param.ChannelemergenceZs.Min())
                {
                    result.AlarmInfo = ErrorInfo.PARAMETER_IS_ERROR;
                    return result;
                }
                Point3D endPoint = new Point3D(param.EndPointX, param.EndPointY, param.ChannelemergenceZs[0], 0f);

                // Each channel's target is the requested point plus that channel's offset from
                // _tipsComp.ChannelPosOffset, keyed "A" plus the index. For example, EndPointX 100
                // with A3.X = 9 gives 109 for channel 3.
                Point3D[] channelEndPoints = param.ChannelIndexes.Select(i => new Point3D(endPoint.X + _tipsComp.ChannelPosOffset[$"A{i}"].X, endPoint.Y + _tipsComp.ChannelPosOffset[$"A{i}"].Y, endPoint.Z)).ToArray();
                // The arm is driven to the first selected channel's offset position rather than
                // the raw requested point.
                param.EndPointX = channelEndPoints[0].X;
                param.EndPointY = channelEndPoints[0].Y;
                param.ChannelemergenceZs = channelEndPoints.Select(i => i.Z).ToArray();
                Log.Info("The adjusted command is: " + JsonConvert.SerializeObject(param));

                // The X/Y range checks use the smallest and largest offset over all channels, not
                // just the selected ones, so the whole head must fit inside the travel limits at
                // this position.
                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(arm.X, _tipsComp.ChannelPosOffset.Values.Min(i => i.X) + param.EndPointX));
                checkPositions.Add(new AxisPos(arm.X, _tipsComp.ChannelPosOffset.Values.Max(i => i.X) + param.EndPointX));
                checkPositions.Add(new AxisPos(arm.Y, _tipsComp.ChannelPosOffset.Values.Min(i => i.Y) + param.EndPointY));
                checkPositions.Add(new AxisPos(arm.Y, _tipsComp.ChannelPosOffset.Values.Max(i => i.Y) + param.EndPointY));

                // Checks the retract height and each selected channel's depth against that
                // channel's Z axis limits.
                checkPositions.Add(new AxisPos(arm.ChannelZs[param.ChannelIndexes[0] - 1], param.Zstop));
                for (int j = 0; j < param.ChannelIndexes.Length; j++)
                    checkPositions.Add(new AxisPos(arm.ChannelZs[param.ChannelIndexes[j] - 1], channelEndPoints[j].Z));

                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                    return result;
                // With false, the check must find no tip on the selected channels; hasTipNames
                // lists the channels that already carry one.
                bool stepOk = _tipsComp.CheckTipMound(param.ChannelIndexes.Select(i => arm.ChannelZs[i - 1]), false, ref isValid, ref hasTipNames);
                if (!stepOk || !isValid)
                {
                    result.AlarmInfo = ErrorInfo.CHANNEL_HAS_TIP + string.Join(",", hasTipNames);
                    return result;
                }
                // Starts the interrupt watcher only after every parameter and precondition check
                // has passed, so early returns leave no task to cancel.
                bgTask = Task.Factory.StartNew(() => CheckInterruptSignal(cancellationTokenSource.Token), cancellationTokenSource.Token);

                // Selected channel Z axis names, in the same order as ChannelIndexes and
                // ChannelemergenceZs; this order matters for the paired arrays passed to the moves
                // below.
                IEnumerable<string> csAxes = param.ChannelIndexes.Select(i => _axesComp.Axes.First(a => a.Name == arm.ChannelZs[i - 1])).Select(i => i.Name);

                List<HXAxis> axes = arm.ChannelZs.Select(name => _axesComp.Axes.First(a => a.Name == name)).ToList();

                // A larger Z value is deeper here, so every channel of the arm below Zstop,
                // selected or not, is raised to Zstop before X/Y travel.
                List<HXAxis> lowAxes = axes.FindAll(i => i.CurrentPos > param.Zstop);

                if (lowAxes.Count() > 0)
                {
                    SetCurrentMoveAxisNames(lowAxes.Select(i => i.Name), true);
                    stepOk = _axesComp.MoveAbsSingleSync(lowAxes.Select(i => i.Name).ToArray(), Enumerable.Repeat(param.Zstop, lowAxes.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    HXAxis axis_GripperZ = _grippersComp.Axes.First(i => i.Name == arm.GripperZ);
                    float gripperZCurrentPos = axis_GripperZ.CurrentPos;
                    float z1CurrentPos = _axesComp.Axes.First(i => i.Name == arm.Z1).CurrentPos;
                    // Z1 is raised to 0 only when it sits more than 0.01 below zero.
                    if (z1CurrentPos > 0 && Math.Abs(z1CurrentPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { arm.Z1 }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(arm.Z1, 0, 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    float z2CurrentPos = _axesComp.Axes.First(i => i.Name == arm.Z2).CurrentPos;
                    HXGripper gripper = _grippersComp[arm.Gripper];
                    // The gripper is cleared only when the target X is beyond the gripper's safe
                    // X.
                    if (param.EndPointX > gripper.SafePosX)
                    {
                        if (!isGriped)
                        {
                            // When nothing is gripped and this check sets isValid, gripper Y is returned
                            // to 0 if it sits more than 0.1 away.
                            stepOk = _grippersComp.CheckObjectInHand(arm.Gripper, false, ref isValid, true);
                            if (stepOk && isValid)
                            {
                                var axis_GripperY = _grippersComp.Axes.First(i => i.Name == arm.GripperY);
                                if (Math.Abs(axis_GripperY.CurrentPos) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new[] { arm.GripperY }, true);
                                    stepOk = _grippersComp.Move(arm.Gripper, 0, 100, 30f, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }

                        // Z2 is moved to the gripper's Y-safe height when it differs from it by
                        // more than 0.01.
                        if (Math.Abs(z2CurrentPos - gripper.YSafePosZ) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { arm.Z2 }, true);
                            stepOk = _axesComp.MoveAbsSingleSync(arm.Z2, gripper.YSafePosZ, 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Gripper Z uses the position read before any move in this block and a
                        // looser 0.1 tolerance.
                        if (Math.Abs(gripperZCurrentPos - gripper.CurrentSafePosZ) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { arm.GripperZ }, true);
                            stepOk = _grippersComp.Move(arm.Gripper, gripper.CurrentSafePosZ, 100);
                            if (!stepOk)
                            {
                                result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                SetCurrentMoveAxisNames(new[] { arm.X, arm.Y }, true);
                // X and Y move together to the first selected channel's adjusted target.
                stepOk = _axesComp.MoveZsynMove(arm.X, arm.Y, param.EndPointX, param.EndPointY, 100); //move x,y
                if (!stepOk)
                {
                    result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Despite their names, these values are Z distances in the same units as the
                // emergence heights.
                int downSpeedForAxes = 15;
                int downSpeedForChannel = 20;
                SetCurrentMoveAxisNames(csAxes, true);
                // A fast approach at speed 100 stops 15 short of each emergence Z, e.g. 80 becomes
                // 65.
                stepOk = _axesComp.MoveAbsSingleSync(csAxes, param.ChannelemergenceZs.Select(i => i - downSpeedForAxes).ToArray(), 100);
                if (!stepOk)
                {
                    result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Without seat search, the channels press down to the emergence Z at the slower
                // speed 50 and then retract to Zstop at 100.
                if (param.TipSeatSearchEnabled == 0)
                {
                    stepOk = _axesComp.MoveAbsSingleSync(csAxes, param.ChannelemergenceZs, 50);
                    if (!stepOk)
                    {
                        result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveAxisNames(csAxes, true);
                    stepOk = _axesComp.MoveAbsSingleSync(csAxes, Enumerable.Repeat(param.Zstop, csAxes.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    // The seat-search move receives the raw channel offsets, not the absolute
                    // targets computed earlier.
                    Point3D[] endPoints = param.ChannelIndexes.Select(i => _tipsComp.ChannelPosOffset[$"A{i}"]).ToArray();
                    SetCurrentMoveAxisNames(csAxes.Concat(new[] { arm.X, arm.Y }), true);
                    // Seat search hands the arm's X/Y axes, the channel axes, depths of emergence
                    // +15 and +20, the emergence Z, the Zstop targets, speeds 50 and 100, and the
                    // channel offsets to a single combined motion call.
                    stepOk = _axesComp.MoveASynmoveSync(arm.X, arm.Y, csAxes.ToArray(), param.ChannelemergenceZs.Select(i => i + downSpeedForAxes).ToArray(), param.ChannelemergenceZs.Select(i => i + downSpeedForChannel).ToArray(), param.ChannelemergenceZs, Enumerable.Repeat(param.Zstop, csAxes.Count()).ToArray(), new int[] { 50, 100 }, endPoints);
                    if (!stepOk)
                    {
                        result.AlarmInfo = ErrorInfo.MOVE_MOTION_ERROR;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // With true, the check now requires a tip on every selected channel; hasTipNames
                // feeds the load-failure message.
                stepOk = _tipsComp.CheckTipMound(param.ChannelIndexes.Select(i => arm.ChannelZs[i - 1]), true, ref isValid, ref hasTipNames);
                if (!stepOk || !isValid)//装吸头
                {
                    result.AlarmInfo = ErrorInfo.LOAD_TIP_FAIL + string.Join(",", hasTipNames);
                    return result;
                }

                result.Result = ResultType.Success;
            }
            catch (Exception ex)
            {
                // Any exception is reported through AlarmInfo while Result stays Fail.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancels the watcher and waits for it to end before logging, so it cannot outlive
                // this command; exceptions from the wait are ignored.
                cancellationTokenSource.Cancel(false);
                try
                {
                    if(bgTask!=null)
                       bgTask.Wait();
                }
                catch (Exception)
                {
                }

                // The final result is logged on every path, including early returns and
                // exceptions.
                Log.Info(ErrorInfo.THE_FINAL_RESULT_OF_THE_TIP_EXECUTING_INSTRUCTION_IS + JsonConvert.SerializeObject(result));
            }
            return result;
        }
    }
}
