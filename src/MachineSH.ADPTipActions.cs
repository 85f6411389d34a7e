/*
 * Runs tip operations on one arm of the machine: unloading tips, moving tips by a relative Z
 * distance, moving plungers by a relative distance through aspirate or dispense, and checking
 * whether tips are mounted. The three HxResult methods share one pattern: check the connection,
 * initialization and emergency-stop flags, map the caller's arm id to an axis set, and validate
 * the 1-based channel ids. Each then starts a background task that polls AlarmControl while the
 * arm's TipZAxis is on one side of a threshold, and drives the axes through _tipsComp. Every exit
 * of those three methods, including early returns, passes through a finally block that cancels and
 * joins the background task and logs the result as JSON. ADPCheckTip skips the status checks and
 * the background task, and reports its outcome as an integer code.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        /// <summary>
        /// Drops the tips on the listed channels of one arm. The result starts as Fail and becomes
        /// Success only when DropTip reports true.
        /// </summary>
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            SetLanguage();
            // Information is set once here and never cleared, so it still holds this parameter
            // text when the call succeeds. Only Result and AlarmInfo change on each path.
            HxResult hxResult = new HxResult
            {
                Information = LogHelper.GetLogText("URF_TIPUNLOAD_PARAMIS_NULL") + LogHelper.GetLogText("URF_ERROR_PARAM") + JsonConvert.SerializeObject(channelId),
                Result = ResultType.Fail,
            };
            bool dropOk = true;
            Task task = null;
            // The source is cancelled in the finally block on every exit path, so the watch task
            // started below never outlives this call.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears any pending interrupt request held in the shared MachineBase field before the
            // new action starts.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info(LogHelper.GetLogText("URF_ADP_START") + JsonConvert.SerializeObject(channelId));
            try
            {
                // These three guards run before the arm lookup and before any task starts, so an
                // early return here leaves no background work behind.
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!isInitialize)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_NOINITIALIZE");
                    return hxResult;
                }
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_INMEGSTOP_STATUS");
                    return hxResult;
                }
                // Converts the external arm id into a 1-based position in ArmIds. For example,
                // with ArmIds [3, 5] an armId of 5 becomes 2. An id not in the list gives
                // FindIndex -1 and so 0.
                armId = ArmIds.FindIndex((int t) => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_XNETSTORE_NULL");
                    return hxResult;
                }
                // The token is also passed to StartNew, so if it is already cancelled when the
                // task would be scheduled, the delegate never runs. Wait in the finally block then
                // throws, and the empty catch absorbs it.
                task = Task.Factory.StartNew(delegate
                {
                    // Loops only while TipZAxis is below tunloadStartPosZInit. If the axis is
                    // already at or past that position, the task logs completion and ends at once.
                    while (axisSet.GetCurPosition(TipZAxis) < UnloadMparam.tunloadStartPosZInit)
                    {
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            AlarmControl((AlarmCodeType[])null, false);
                            LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                            return;
                        }
                        bool[] values;
                        // While AlarmControl returns true the loop keeps polling and re-reads the
                        // Z position each pass. A false return is taken as a driver alarm and ends
                        // the task.
                        if (AlarmControl(out values))
                        {
                            if (cancellationTokenSource.Token.IsCancellationRequested)
                            {
                                AlarmControl((AlarmCodeType[])null, false);
                                LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                                return;
                            }
                            AlarmControl((AlarmCodeType[])null, false);
                            continue;
                        }
                        // Each exit path calls AlarmControl with a null code list and false before
                        // returning.
                        LogHelper.Error("driver Alarm appear");
                        AlarmControl((AlarmCodeType[])null, false);
                        LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                        return;
                    }
                    LogHelper.Info(LogHelper.GetLogText("URF_ADP_INITZPOS_DONE"));
                }, cancellationTokenSource.Token);
                // This check comes after the watch task has started, so even a missing channel
                // list makes the finally block cancel and join that task.
                if (channelId == null || channelId.Length == 0)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_UNLOAD_CHANNELID_NULL") + LogHelper.GetLogText("URF_ERROR_PARAM");
                    return hxResult;
                }
                if (channelId != null && channelId.Length != 0)
                {
                    // Channel ids are 1-based: channel 1 maps to AxisNameList[0]. The Select is
                    // lazy, so an id outside the list fails only when DropTip enumerates it, and
                    // the catch block then records the exception text.
                    dropOk = _tipsComp.DropTip(channelId.Select((int x) => axisSet.AxisNameList[x - 1]));
                }
                else
                {
                    dropOk = false;
                }
                if (!dropOk)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_TIPUNLOAD_FAIL");
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;
            }
            catch (Exception ex)
            {
                // Any exception leaves Result as Fail and puts the full exception text, stack
                // trace included, into AlarmInfo.
                hxResult.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancelling first lets the polling loop see the request on its next pass. Wait
                // then blocks until the task has returned, and any exception from Wait is
                // discarded.
                cancellationTokenSource.Cancel();
                if (task != null)
                {
                    try
                    {
                        task.Wait();
                    }
                    catch (Exception)
                    {
                    }
                }
                // Logs the final result, whichever path produced it.
                LogHelper.Info(LogHelper.GetLogText("URF_ADP_END") + JsonConvert.SerializeObject(hxResult));
            }
            return hxResult;
        }
        /// <summary>
        /// Moves the Z axes of the listed channels by the same signed distance from each tip's
        /// current position. The move can be replaced by a lift of every axis on the arm, or
        /// refused, depending on CheckSafeMoveZ.
        /// </summary>
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            SetLanguage();
            HxResult hxResult = new HxResult
            {
                Information = LogHelper.GetLogText("URF_TIPMOVEZREL_PARA_ERROR") + distance,
                Result = ResultType.Fail,
            };
            bool moveOk = true;
            Task task = null;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info(LogHelper.GetLogText("URF_ADP_START") + distance);
            List<int> unsafeIndexes = null;
            bool liftSafe = false;
            float[] liftHeights = null;
            try
            {
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!isInitialize)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_NOINITIALIZE");
                    return hxResult;
                }
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_INMEGSTOP_STATUS");
                    return hxResult;
                }
                armId = ArmIds.FindIndex((int t) => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_XNETSTORE_NULL");
                    return hxResult;
                }
                if (channelId == null || channelId.Length == 0)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_UNLOAD_CHANNELID_NULL") + LogHelper.GetLogText("URF_ERROR_PARAM");
                    return hxResult;
                }
                // Builds one absolute Z target per channel, in channel order. targetZs[i] is later
                // paired by index with the i-th name in channelAxisNames.
                List<AxisPos> targetPosList = new List<AxisPos>();
                float[] targetZs = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    HXAxis tipAxis = (HXAxis)_tipsComp.GetAxis(axisSet.AxisNameList[channelId[i] - 1]);
                    // The target is the axis's current position plus distance. For example, curPos
                    // 12.5 with distance -4 gives a target of 8.5.
                    targetZs[i] = tipAxis.curPos + distance;
                    targetPosList.Add(new AxisPos(axisSet.AxisNameList[channelId[i] - 1], targetZs[i]));
                }
                // CheckTipPosIsInRange receives hxResult and returns it through the out parameter.
                // On a false return, whatever result it supplied is returned as is, before the
                // watch task exists.
                if (!CheckTipPosIsInRange(targetPosList, hxResult, out hxResult))
                {
                    return hxResult;
                }
                // Starts the watch task only after the range check passes. This loop runs while
                // TipZAxis is above zMoveMparam.zSafePos, the reverse of the unload method's
                // condition.
                task = Task.Factory.StartNew(delegate
                {
                    while (axisSet.GetCurPosition(TipZAxis) > zMoveMparam.zSafePos)
                    {
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            AlarmControl((AlarmCodeType[])null, false);
                            LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                            return;
                        }
                        bool[] values;
                        if (AlarmControl(out values))
                        {
                            if (cancellationTokenSource.Token.IsCancellationRequested)
                            {
                                AlarmControl((AlarmCodeType[])null, false);
                                LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                                return;
                            }
                            AlarmControl((AlarmCodeType[])null, false);
                            continue;
                        }
                        LogHelper.Error("driver Alarm appear");
                        AlarmControl((AlarmCodeType[])null, false);
                        LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                        return;
                    }
                }, cancellationTokenSource.Token);
                IEnumerable<string> channelAxisNames = channelId.Select((int x) => axisSet.AxisNameList[x - 1]);
                // moveOk is reset to false so that only CheckSafeMoveZ can allow the direct move.
                moveOk = false;
                // CheckSafeMoveZ sets moveOk when only the requested tips can move to targetZs. It
                // sets liftSafe when every axis in the arm must move to the positions it writes into
                // liftHeights. If neither is set, the move is refused.
                _tipsComp.CheckSafeMoveZ(channelAxisNames, targetZs, ref moveOk, ref unsafeIndexes, ref liftSafe, ref liftHeights);
                // The direct move covers only the requested channels. The lift branch below covers
                // every axis in AxisNameList, so liftHeights must hold one height per axis in that
                // list.
                if (moveOk)
                {
                    SetCurrentMoveTipNames(channelAxisNames, true);
                    // The move result replaces the safety flag, so a failed move falls through to
                    // the failure message below.
                    moveOk = _tipsComp.MoveAbsZ(channelAxisNames, targetZs, 30);
                }
                else if (liftSafe)
                {
                    SetCurrentMoveTipNames(axisSet.AxisNameList, true);
                    moveOk = _tipsComp.MoveAbsZ(axisSet.AxisNameList, liftHeights, 100);
                }
                else
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_TIPMOVEZREL_CANNOT") + LogHelper.GetLogText("URF_TIPMOVEZREL_NOEXIST");
                    return hxResult;
                }
                if (!moveOk)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_TIPMOVEZREL_FALIE");
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
            }
            finally
            {
                cancellationTokenSource.Cancel();
                if (task != null)
                {
                    try
                    {
                        task.Wait();
                    }
                    catch (Exception)
                    {
                    }
                }
                LogHelper.Info(LogHelper.GetLogText("URF_ADP_END") + JsonConvert.SerializeObject(hxResult));
            }
            return hxResult;
        }
        /// <summary>
        /// Moves the plungers of the listed channels by a signed relative distance. A positive
        /// distance aspirates that amount and a negative one dispenses its absolute value.
        /// </summary>
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            // Passed by reference into Aspirate or Dispense. It is not read again in this method.
            AlarmCodeType[] onTrigerEvents = null;
            SetLanguage();
            HxResult hxResult = new HxResult
            {
                Information = LogHelper.GetLogText("URF_TIPMOVEZREL_PARA_ERROR") + distance,
                Result = ResultType.Fail,
            };
            bool moveOk = true;
            Task task = null;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info(LogHelper.GetLogText("URF_ADP_START") + distance);
            try
            {
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!isInitialize)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_NOINITIALIZE");
                    return hxResult;
                }
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_INMEGSTOP_STATUS");
                    return hxResult;
                }
                armId = ArmIds.FindIndex((int t) => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_XNETSTORE_NULL");
                    return hxResult;
                }
                if (channelId == null || channelId.Length == 0)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_UNLOAD_CHANNELID_NULL") + LogHelper.GetLogText("URF_ERROR_PARAM");
                    return hxResult;
                }
                List<AxisPos> targetPosList = new List<AxisPos>();
                // Each target is current position plus distance. Only the upper limit maxPos is
                // checked, and the loop returns at the first channel that exceeds it.
                float[] plungerTargets = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    HXTip hXTip = (HXTip)_tipsComp.GetAxis(axisSet.AxisNameList[channelId[i] - 1]);
                    plungerTargets[i] = hXTip.curPos + distance;
                    targetPosList.Add(new AxisPos(axisSet.AxisNameList[channelId[i] - 1], plungerTargets[i]));
                    // For example, curPos 100, distance 30 and maxPos 120 give 130, so the move is
                    // refused before any motion or watch task starts.
                    if (plungerTargets[i] > hXTip.maxPos)
                    {
                        hxResult.AlarmInfo = LogHelper.GetLogText("URF_TIPSMOVEZREL_CANNOT") + LogHelper.GetLogText("URF_TIPSMOVEZREL_OUTMAX");
                        return hxResult;
                    }
                }
                // Same watch loop as the Z move, started only after every channel has passed the
                // maxPos check.
                task = Task.Factory.StartNew(delegate
                {
                    while (axisSet.GetCurPosition(TipZAxis) > zMoveMparam.zSafePos)
                    {
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            AlarmControl((AlarmCodeType[])null, false);
                            LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                            return;
                        }
                        bool[] values;
                        if (AlarmControl(out values))
                        {
                            if (cancellationTokenSource.Token.IsCancellationRequested)
                            {
                                AlarmControl((AlarmCodeType[])null, false);
                                LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                                return;
                            }
                            AlarmControl((AlarmCodeType[])null, false);
                            continue;
                        }
                        LogHelper.Error("driver Alarm appear");
                        AlarmControl((AlarmCodeType[])null, false);
                        LogHelper.Info(LogHelper.GetLogText("URF_ADP_NOFINISH"));
                        return;
                    }
                }, cancellationTokenSource.Token);
                // The Select is lazy. Each enumeration re-reads the axes through GetAxis, and
                // channelTipNames is enumerated again by Count and by each call that takes it.
                IEnumerable<string> channelTipNames = channelId.Select((int x) => (HXTip)_tipsComp.GetAxis(axisSet.AxisNameList[x - 1]))
                                                      .Select((HXTip tip) => tip.name);
                SetCurrentMoveAxisNames(channelTipNames, true);
                // Each channel gets the same amount, built by repeating it once per tip name. For
                // example, distance -20 over three channels dispenses 20 on each. A distance of
                // exactly zero matches neither branch.
                if (distance > 0f) moveOk = _tipsComp.Aspirate(ref onTrigerEvents, channelTipNames, Enumerable.Repeat(distance, channelTipNames.Count()).ToArray(), false, true);
                else if (distance < 0f) moveOk = _tipsComp.Dispense(ref onTrigerEvents, channelTipNames, Enumerable.Repeat(0f - distance, channelTipNames.Count()).ToArray(), null, false);
                else
                {
                    // The zero case is refused only after the watch task is running, so the
                    // finally block still cancels and joins that task.
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_TIPSMOVEZREL_PARAERROR");
                    return hxResult;
                }
                if (!moveOk)
                {
                    hxResult.AlarmInfo = LogHelper.GetLogText("URF_TIPSMOVEZREL_FALIE");
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
            }
            finally
            {
                cancellationTokenSource.Cancel();
                if (task != null)
                {
                    try
                    {
                        task.Wait();
                    }
                    catch (Exception)
                    {
                    }
                }
                LogHelper.Info(LogHelper.GetLogText("URF_ADP_END") + JsonConvert.SerializeObject(hxResult));
            }
            return hxResult;
        }
        /// <summary>
        /// Checks tip presence on the listed channels and returns 0 when CheckTipMound succeeds and
        /// -1 otherwise. It does not check the connection, initialization or emergency-stop flags,
        /// and starts no watch task.
        /// </summary>
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            isExist = false;
            bool allMounted = false;
            List<string> unloadOkTipId = null;
            // Uses the same 1-based mapping as the other methods. An unknown arm id becomes 0
            // before the ArmNum bound is checked.
            armId = ArmIds.FindIndex((int t) => t == armId) + 1;
            AxisSet armAxis = _axesComp.GetAxisSet(armId);
            // Both this and the empty-channel case return -1 with isExist left false. The caller
            // cannot tell them apart from a failed check.
            if (armAxis == null || armId > ArmNum)
            {
                return -1;
            }
            if (channelId == null || channelId.Length == 0)
            {
                return -1;
            }
            // The lazy Select maps each 1-based channel id to its axis name as CheckTipMound
            // enumerates it. The true argument is passed through unchanged.
            bool checkOk = _tipsComp.CheckTipMound(channelId.Select((int t) => armAxis.AxisNameList[t - 1]), true, ref allMounted, ref unloadOkTipId);
            // Tips count as present if CheckTipMound sets allMounted, or if fewer channels than
            // requested were reported as unloaded. This assumes CheckTipMound leaves unloadOkTipId
            // non-null. If it stays null, Count() throws.
            isExist = allMounted || unloadOkTipId.Count() != channelId.Length;
            // isExist is set even when checkOk is false, so callers should read it only after a 0
            // return.
            return checkOk ? 0 : -1;
        }
    }
}
