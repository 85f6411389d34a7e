/*
 * Loads pipette tips on one arm of the X5 machine and returns an HxResult that starts as Fail and
 * is set to Success only at the end of the motion sequence. The request is logged, copied through
 * a JSON round trip and converted, then checked against machine state and parameter rules.
 * Per-channel target points are computed and range-checked, and the mounted-tip state is verified.
 * A background upload task is then started, while raised tip Z axes come down to zero and the
 * gripper is cleared out of the way. The arm then moves to X and tip spacing, synchronously or
 * not, and runs the pick-up step that PrewetMode selects; the finally block waits for the upload
 * task and logs the result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverLib.Engine.Machine.X5.CombinedFunction;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        #region Method          
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {            
            var clientParam = param;
            SetLanguage();
            // The result starts as Fail, so every early return below only has to set AlarmInfo;
            // Success is assigned in one place near the end.
            HxResult result = new HxResult() { Result = ResultType.Fail, Information = S_Str.Start_LoadTips_EX + clientParam.ArmId.ToString() };
            bool stepOk = true, stateMatched = false;
            List<string> tipNames = new List<string>();
            Task task_autoUpload = null;
            CancellationTokenSource _runCmdThreadTokenSource = new CancellationTokenSource();

            // Resets the interrupt command held on MachineBase before any motion, so the interrupt
            // checks between steps start from None.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string debugInfo = JsonConvert.SerializeObject(clientParam);
            Log.NLogHelper.writertc(string.Format(D_Str.zhcn_LoadTipsMParam_B_A, debugInfo));
            // Deserializing the logged JSON gives clientParam its own object graph, so the
            // conversions below change the copy and not the caller's param.
            clientParam = JsonConvert.DeserializeObject<LoadTipsMParamSH>(debugInfo);
            clientParam.Channels = ConvertChannels(clientParam.Channels);
            clientParam.Separations = ConvertSeparations(clientParam.Separations);
            // The array is passed by reference and no return value is used, so any conversion has
            // to land in clientParam.TargetZs itself.
            ConvertTargetZs(clientParam.TargetZs);
            Log.NLogHelper.writertc(string.Format(D_Str.zhcn_LoadTipsMParam_B_A, JsonConvert.SerializeObject(clientParam)));
            // Zero is the height that tip Z axes are lowered to before travel; any tip Z axis
            // whose current position is above it counts as extended.
            float tipSafeZ = 0f;
            try
            {
                #region Check status              
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = SD_Str.Machine_Not_Initialize;
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = SD_Str.Machine_Not_Home;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = SD_Str.Machine_EMG_Stop;
                    return result;
                }

                // FindIndex gives -1 when the id is missing, so armIndex is 1-based and 0 means
                // unknown. For example, ArmIds {5, 7} and ArmId 7 give armIndex 2.
                int armIndex = this.ArmIds.FindIndex(x => x == clientParam.ArmId) + 1;
                var axesComp = _axesComp.GetAxisSet(armIndex) as DriverLibrary.AxisSet;
                if (axesComp == null || armIndex > this.ArmNum)
                {
                    result.AlarmInfo = SD_Str.Param_Error;
                    return result;
                }

                // Channels are 1-based indexes into TargetZs and must be non-empty and unique.
                // With 4 TargetZs, {1, 3} passes, while {0}, {5} and {2, 2} are rejected.
                if (clientParam.Channels.Length == 0 || clientParam.Channels.Any(c => c <= 0 || c > clientParam.TargetZs.Length) || clientParam.Channels.Distinct().Count() != clientParam.Channels.Length)
                {
                    result.AlarmInfo = SD_Str.Param_Error;
                    return result;
                }

                // SafeZ may not exceed the smallest target. With TargetZs {80, 85}, a SafeZ of 90
                // is rejected and a SafeZ of 80 is accepted.
                if (clientParam.SafeZ > clientParam.TargetZs.Min())
                {
                    result.AlarmInfo = SD_Str.LoadTipSafeHeightError;
                    return result;
                }

                if (clientParam.TargetZs.Any(z => z > _tipsComp.SystemMaxZ))
                {
                    result.AlarmInfo = string.Format(SD_Str.TargetZs_MustSmallerThan, _tipsComp.SystemMaxZ);
                    return result;
                }

                // Pen mode needs a nonzero PrewetHeight, so a zero height is rejected before any
                // axis moves.
                if(clientParam.PrewetMode == (int)PrewetTipMode.Pen && clientParam.PrewetHeight == 0)
                {
                    result.AlarmInfo = string.Format(SD_Str.ShakeTipHeightNotCorret, _tipsComp.SystemMaxZ);
                    return result;
                }
                #endregion             
                // TargetY is shifted by a fixed 27 and then by the separation offset for the
                // selected channels before the per-channel points are derived.
                clientParam.TargetY = clientParam.TargetY - 27f + GetSeparationOffset(clientParam.Channels, clientParam.Separations);
                //compute all pipettes next position coordinate
                Point3D targetPoint = new Point3D(clientParam.TargetX, clientParam.TargetY, clientParam.TargetZs[0], 0f);
                // Produces one point per selected channel, in channel order, so index 0 always
                // belongs to Channels[0].
                Point3D[] alltipNeedLoad = clientParam.Channels.Select(c => GetChannelPosition(axesComp, targetPoint, c, clientParam.TargetZs)).ToArray();
                clientParam.TargetX = alltipNeedLoad.Average(c => c.X);
                clientParam.TargetY = alltipNeedLoad[0].Y;
                // From here on, TargetZs holds one entry per selected channel, not per channel
                // index. For example, Channels {2, 4} over 8 original targets leaves 2 entries.
                // The later MoveAbsZ calls pair these entries with channelTipZNames one to one.
                clientParam.TargetZs = alltipNeedLoad.Select(c => c.Z).ToArray();

                Log.NLogHelper.writertc(S_Str.LoadTips_Trace_A + JsonConvert.SerializeObject(clientParam));
                List<AxisPos> needMoveToPosAB = new List<AxisPos>();
                needMoveToPosAB.Add(new AxisPos(axesComp.TIP_X, clientParam.TargetX));
                // The range checks hand back the result through out, so a failed check returns
                // whatever alarm they wrote.
                if (!CheckAxisPosIsInRange(needMoveToPosAB, result, out result)) return result;

                needMoveToPosAB.Clear();
                needMoveToPosAB.Add(new AxisPos(axesComp.TIP_Y[0], alltipNeedLoad[0].X));
                needMoveToPosAB.Add(new AxisPos(axesComp.TIP_Y[_tipsComp.TipsAll.Count - 1], alltipNeedLoad[0].Z));
                // The first channel's tip Z axis is checked at the deepest target and at SafeZ,
                // which bracket every Z it is sent to later.
                needMoveToPosAB.Add(new AxisPos(axesComp.TIP_Z[clientParam.Channels[0] - 1], clientParam.TargetZs.Max()));
                needMoveToPosAB.Add(new AxisPos(axesComp.TIP_Z[clientParam.Channels[0] - 1], clientParam.SafeZ));
                if (!CheckTipPosIsInRange(needMoveToPosAB, result, out result)) return result;
                               
                // This is a deferred LINQ query, re-run by each later use such as Count() and
                // MoveAbsZ. That stays consistent because Channels is not reassigned after the
                // conversion.
                var channelTipZNames = clientParam.Channels.Select(c => axesComp.TIP_Z[c - 1]);
                // The call fails unless it succeeds and reports the expected state. tipNames
                // receives the tips that do not match and is shown in the alarm.
                stepOk = _tipsComp.CheckTipMound(channelTipZNames, false, out stateMatched, out tipNames);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = S_Str.Tip_Waste_On_Deck + string.Join("\n", tipNames);
                    return result;
                }


                #region start auto upload
                // The upload runs on the thread pool alongside the motions below. The token only
                // matters if it is cancelled before the task starts.
                task_autoUpload = Task.Factory.StartNew(() =>
                {
                    this._tipsComp.upLoadMachine.UpLoadData(this);
                }, _runCmdThreadTokenSource.Token);


                #endregion

                var tipZAxes = axesComp.TIP_Z.Select(name => _axesComp.GetAxis(name)).ToList();
                // Every tip Z axis of the arm is checked, not just the selected channels, so a tip
                // left extended on any channel is raised before X and Y travel.
                var tipZAxesInHand = tipZAxes.FindAll(t => t.PositionCurrent() > tipSafeZ);
                var tipZAxesInHandName = tipZAxesInHand.Select(x => x.Name);
                if (tipZAxesInHand.Count() > 0)
                {
                    SetCurrentMoveTipNames(tipZAxesInHandName, true);
                    // All extended axes move together to tipSafeZ, with one repeated target value
                    // per axis.
                    stepOk = _tipsComp.MoveAbsZ(tipZAxesInHandName, Enumerable.Repeat(tipSafeZ, tipZAxesInHand.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = S_Str.Move_Out_Fail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #region Check griper status
                var grip = _grippersComp.Axes.First(x => x.Name == axesComp.GRIPPER_Z);
                // The gripper Z position is read once here and reused by the later SafeZ
                // comparisons. Those comparisons therefore see the position from before any
                // gripper move in this method.
                var gripZPos = gripe_Value(grip);

                var bigAPos = gripe_Value(_axesComp.Axes.First(x => x.Name == axesComp.BIG_A));
                // The two conditions together mean bigAPos > 0.01. A reading of 0.005 is left
                // alone, while 0.5 drives BIG_A back to 0.
                if (bigAPos > 0 && Math.Abs(bigAPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { axesComp.BIG_A }, true);
                    stepOk = _axesComp.MoveAbs(axesComp.BIG_A, 0f, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = S_Str.Grippers_Move_Z_Error;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                var gripper = _grippersComp.GetGripper(axesComp.GRIPPER) as HXGripper;
                var clampAxis = _grippersComp.Axes.First(x => x.Name == axesComp.GRIPPER_CLAMP);
                // ClampDirection decides which side of ClampSafePosition is unsafe. When it is 3,
                // a reading below the position is unsafe; for any other value, a reading above it
                // is unsafe.
                bool clampNotSafe = gripper.ClampDirection == 3
                    ? gripe_Value(clampAxis) < gripper.ClampSafePosition
                    : gripe_Value(clampAxis) > gripper.ClampSafePosition;
                var xAxis = _axesComp.GetAxis(axesComp.TIP_X);
                var yAxis = _axesComp.GetAxis(axesComp.BIG_B);
                // All three flags use a 0.01 tolerance. For example, with SafeX 200, a target X of
                // 200.005 does not count as past it, but 200.02 does.
                bool targetOverSafeX = clientParam.TargetX - gripper.SafeX > 0.01f;
                bool xOverSafe = gripe_Value(xAxis) - gripper.SafeX > 0.01f;
                bool yOverSafe = gripe_Value(yAxis) - gripper.SafeY > 0.01f;
                // Any one of the four flags triggers the gripper clearing steps. When none is set,
                // the gripper is left exactly where it is.
                if (clampNotSafe | targetOverSafeX | xOverSafe | yOverSafe)
                {
                    // The clamp is only driven open when the gripper is not flagged as gripping
                    // and a check confirms the expected hand state. This avoids releasing an
                    // object it holds.
                    if (!isGriped)
                    {
                        stepOk = _grippersComp.CheckObjectInHand(axesComp.GRIPPER, false, out stateMatched, true);
                        if (stepOk & stateMatched)
                        {
                            var clamp = _grippersComp.Axes.First(x => x.Name == axesComp.GRIPPER_CLAMP);
                            // The open move is skipped when the clamp is already within 0.1 of 0.
                            if (Math.Abs(gripe_Value(clamp)) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new[] { axesComp.GRIPPER_CLAMP }, true);
                                stepOk = _grippersComp.MoveGripAbs(axesComp.GRIPPER, 0f, 100, 30f, 10);
                                if (!stepOk)
                                {
                                    result.AlarmInfo = SD_Str.Grip_Open;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }

                    // Because & binds tighter than &&, this reads as ((xOverSafe | yOverSafe) &
                    // targetOverSafeX) && gripper Z not at SafeZ. Only an axis that is past its
                    // safe limit is pulled back to it; the other keeps its current value.
                    if ((xOverSafe | yOverSafe) & targetOverSafeX && Math.Abs(gripZPos - gripper.SafeZ) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new[] { axesComp.TIP_X, axesComp.BIG_B }, true);
                        stepOk = _axesComp.MoveAbsXY(axesComp.TIP_X, axesComp.BIG_B,
                            xOverSafe ? gripper.SafeX : gripe_Value(xAxis),
                            yOverSafe ? gripper.SafeY : gripe_Value(yAxis), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = SD_Str.Move_XY_Error;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (clampNotSafe | targetOverSafeX)
                    {
                        // The gripper Z is raised to SafeZ only when it is more than 0.1 away,
                        // using the position read before these moves.
                        if (Math.Abs(gripZPos - gripper.SafeZ) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axesComp.GRIPPER_Z }, true);
                            stepOk = _grippersComp.MoveAbsZ(axesComp.GRIPPER, gripper.SafeZ, 100, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = SD_Str.Gripper_Move_Z_Error;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                #endregion

                #region LoadTip
                // In async mode, X starts moving first while the tip spacing is adjusted, and the
                // X stop is awaited afterward. In sync mode, spacing comes first and then a
                // blocking X move.
                if (isXYMoveAsync)
                #region Async
                {
                    SetCurrentMoveAxisNames(new[] { axesComp.TIP_X }, false);
                    stepOk = _axesComp.MoveAbsAsync(axesComp.TIP_X, clientParam.TargetX, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SD_Str.Move_Tip_X_Error;
                        return result;
                    }

                    float[] seps = clientParam.Separations;
                    float[] tipSeps = _tipsComp.tips.SeparationDistance;
                    float firstTipY = gripe_Value(_tipsComp.GetAxis(axesComp.TIP_Y[clientParam.Channels[0] - 1]));
                    bool spacingChanged = false;

                    // Each requested separation is compared with the stored tip spacing at the
                    // same index, so tipSeps must be at least as long as seps. For example, {9, 9}
                    // against {9, 9.2} differs by 0.2, which is over 0.1, so spacing is reapplied.
                    for (int i = 0; i < seps.Length; i++)
                    {
                        if (Math.Abs(seps[i] - tipSeps[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }
                    // The spacing move runs only when the first channel's position is off by more
                    // than 0.1 or the spacing differs. Otherwise no tip Y axis moves.
                    if (Math.Abs(firstTipY - alltipNeedLoad[0].X) > 0.1 || spacingChanged)
                    {
                        #region move tip - B
                        SetCurrentMoveTipNames(axesComp.TIP_Y, true);
                        stepOk = _tipsComp.MoveAbsZ(alltipNeedLoad[0].Z, seps, 100);

                        if (!stepOk)
                        {
                            result.AlarmInfo = SD_Str.Move_Tip_Z_Error;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        #endregion
                    }
                    // Waits for X to stop, with a limit of 60. A timeout and an axis error both
                    // report Out_Over_Time.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axesComp.TIP_X) }, out var axisError, 60, 0, true) | axisError)
                    {
                        result.AlarmInfo = S_Str.Out_Over_Time;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Clears the list of moving axes once X has stopped.
                    SetCurrentMoveAxisNames(new string[0], true);
                }
                #endregion
                else
                #region Sync
                {
                    float[] seps = clientParam.Separations;
                    float[] tipSeps = _tipsComp.tips.SeparationDistance;
                    float firstTipY = gripe_Value(_tipsComp.GetAxis(axesComp.TIP_Y[clientParam.Channels[0] - 1]));

                    bool spacingChanged = false;

                    for (int i = 0; i < seps.Length; i++)
                    {
                        if (Math.Abs(seps[i] - tipSeps[i]) > 0.1)
                        {
                            spacingChanged = true;
                            break;
                        }
                    }

                    if (Math.Abs(firstTipY - alltipNeedLoad[0].X) > 0.1 || spacingChanged)
                    {
                        #region move tip - B
                        SetCurrentMoveTipNames(axesComp.TIP_Y, true);
                        stepOk = _tipsComp.MoveAbsZ(alltipNeedLoad[0].Z, seps, 100);

                        if (!stepOk)
                        {
                            result.AlarmInfo = SD_Str.Move_Tip_Z_Error;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        #endregion
                    }
                    // Clears the moving-axis list after the spacing step, before the blocking X
                    // move registers TIP_X.
                    SetCurrentMoveAxisNames(new string[0], true);

                    SetCurrentMoveAxisNames(new[] { axesComp.TIP_X }, false);
                    stepOk = _axesComp.MoveAbs(axesComp.TIP_X, clientParam.TargetX, 100, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SD_Str.Move_Tip_X_Error;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion
                #endregion

                #region PrewetTip
                if (clientParam.PrewetMode == (int)PrewetTipMode.None)
                {
                    result.AlarmInfo = SD_Str.PreLoadTips_None;
                    return result;
                }
                else if (clientParam.PrewetMode == (int)PrewetTipMode.Pen)
                {
                    result.AlarmInfo = SD_Str.PreLoadTips_None;
                    return result;
                }
                else if (clientParam.PrewetMode == (int)PrewetTipMode.UpAndDown)
                {
                    // Lowers the selected tips to their per-channel targets, holds for 3 seconds,
                    // then raises them all to SafeZ.
                    SetCurrentMoveTipNames(channelTipZNames, true);
                    stepOk = _tipsComp.MoveAbsZ(channelTipZNames, clientParam.TargetZs, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SD_Str.Clips_Move_Z_Error;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    Thread.Sleep(3000);
                    SetCurrentMoveTipNames(channelTipZNames, true);
                    stepOk = _tipsComp.MoveAbsZ(channelTipZNames, Enumerable.Repeat(clientParam.SafeZ, channelTipZNames.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = S_Str.Move_Out_Fail;
                        return result;
                    }
                }
                else if (clientParam.PrewetMode == (int)PrewetTipMode.Shake)
                {
                    float clipsMoveTempHeight = 15f;
                    SetCurrentMoveTipNames(channelTipZNames, true);
                    // The first descent stops 15 short of each target. For example, TargetZs {100,
                    // 102} go to {85, 87}.
                    stepOk = _tipsComp.MoveAbsZ(channelTipZNames, clientParam.TargetZs.Select(z => z - clipsMoveTempHeight).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SD_Str.Clips_Move_Z_Error;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    clipsMoveTempHeight = 40f;
                    SetCurrentMoveTipNames(channelTipZNames, true);
                    // The pick-up itself receives the full targets plus a single reference height
                    // of TargetZs[0] minus 40. With a first target of 100, that height is 60.
                    stepOk = _tipsComp.LoadTip(channelTipZNames, clientParam.TargetZs, 0, 0, clientParam.TargetZs[0] - clipsMoveTempHeight);
                    if (!stepOk)
                    {
                        result.AlarmInfo = SD_Str.Clips_Move_Z_Error;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(channelTipZNames, true);
                    stepOk = _tipsComp.MoveAbsZ(channelTipZNames, Enumerable.Repeat(clientParam.SafeZ, channelTipZNames.Count()).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = S_Str.Move_Out_Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(null, true);
                    // Unlike the earlier check, this one passes true, verifying the state after
                    // pick-up. Any mismatch becomes a WrongTips alarm.
                    stepOk = _tipsComp.CheckTipMound(channelTipZNames, true, out stateMatched, out tipNames);
                    if (!stepOk || !stateMatched)
                    {
                        // The same channel-translated tip names fill AlarmInfo and Details. They
                        // are also recorded in AlarmCollection, with Details copied into a new
                        // list.
                        List<string> tipName = tipNames.Select(x => x).ToList();
                        result.AlarmInfo = S_Str.Tip_Waste_On_Deck + string.Join("\n", ChannelTranslation.ChannelTransStringForm(tipName));
                        result.AlarmCode= AlarmCodeType.WrongTips;
                        result.Details = ChannelTranslation.ChannelTransStringForm(tipName);
                        result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                       
                        return result;
                    }
                }
                #endregion

                // This is reached after the UpAndDown or Shake sequence finishes, or when
                // PrewetMode matches none of the listed modes.
                result.Result = ResultType.Success;                
                return result;
            }
            catch (Exception ex)
            {
                // An exception leaves Result at Fail and puts the full exception text in
                // AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                _runCmdThreadTokenSource.Dispose();
                try
                {
                    // The method does not return while the upload task is running. Any exception
                    // from the wait is caught here so the final log line still runs.
                    if (task_autoUpload != null)
                    {
                        task_autoUpload.Wait();
                    }
                }
                catch (Exception ex)
                {
                }
                // Runs on every exit path, early returns and exceptions included, so every call
                // logs its final result.
                Log.NLogHelper.writertc(string.Format(S_Str.End_Method_LoadTip_B_A, JsonConvert.SerializeObject(result)));
            }
        }
        #endregion
    }
}
