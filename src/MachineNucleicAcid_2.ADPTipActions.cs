/*
 * Implements the tip-arm actions: dropping tips, relative moves of the Y, Z and S axes, and a tip
 * presence check. The first four methods share one shape. Each resets the shared
 * currentInterruptCammand field, checks connection, initialization and emergency stop, and maps
 * the caller's arm id to a 1-based axis set. It then validates channels and targets and issues one
 * _tipsComp call, returning an HxResult that stays Fail unless that call succeeds. When
 * IsControlEnableInPause is set, each starts a watcher task that polls the interrupt field every
 * 100 ms, pausing tips and running a LIMS scan on Pause and leaving on Stop or cancellation, and
 * each finally block disposes the cancellation source and hands the watcher to Tools.TaskHandle.
 */
using DriverLibrary;
using DataRWDalDrive;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// Drops the tips on the given 1-based channels of one arm: channelId[k] selects
        /// axisSet[channelId[k] - 1], so channel 1 is the first axis-set entry. Failed guards, a
        /// false DropTip and caught exceptions all return the result with Result left as Fail and a
        /// message in AlarmInfo, so the method itself does not throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            SetLanguage();
            // Result starts as Fail so every early return below reports failure without setting it
            // again; only the success path changes it.
            HxResult res = new HxResult()
            {
                Information = LangResource.Instance.ADPUnloadTip() + ":" + JsonConvert.SerializeObject(channelId),
                Result = ResultType.Fail
            };
            Task moveTip = null;
            bool ret = true;

            // The token source and event are locals captured by the watcher task; nothing sets the
            // event, so WaitOne(100) below only serves as a 100 ms timed wait.
            CancellationTokenSource moveTipCts = new CancellationTokenSource();
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            // Clearing the shared interrupt field first means a Pause or Stop left over from an
            // earlier command is not acted on by this call's watcher.
            currentInterruptCammand = InterruptCammand.None;
            Tools.LogTools.Debug($"{LangResource.Instance.ADPUnloadTip()}:{JsonConvert.SerializeObject(channelId)}", DebgLogFile);
            try
            {
                // Guards run in the order connection, initialization, emergency stop; the first
                // that fails decides AlarmInfo.
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = LangResource.Instance.DeviceNotInitialize();
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = LangResource.Instance.EMGStopAlarmInfo();
                    return res;
                }

                // Turns the caller's arm id into its 1-based position in ArmIds, e.g. ArmIds {5,
                // 7} and armId 7 give 2; an id not in the list gives -1 + 1 = 0, which GetAxisSet
                // is then asked for, and a null axis set is reported as an abnormal arm.
                armId = ArmIds.FindIndex(t => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId) as AxisSet;
                if (axisSet == null)
                {
                    res.AlarmInfo = LangResource.Instance.AbnormalArmRegisteredAxis();
                    return res;
                }

                if (IsControlEnableInPause)
                {
                    // The watcher runs beside the drop. On Pause it pauses the tips, collects
                    // every tip name, blocks until the LIMS scan finishes and then waits out the
                    // pause; on Stop or cancellation it leaves the loop.
                    // ThrowIfCancellationRequested throws only when the token was cancelled, so a
                    // plain Stop ends through break, and either outcome surfaces through
                    // Tools.TaskHandle rather than here.
                    moveTip = Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            if (currentInterruptCammand == InterruptCammand.Pause)
                            {
                                Tools.LogTools.Info("ADPUnloadTip pause", DebgLogFile);
                                _tipsComp.Pause();
                                // The array is sized from one enumeration of TipsAll and filled
                                // from a second, so the tip collection must not change between the
                                // two.
                                string[] tipNames = new string[_tipsComp.TipsAll.Count()];
                                int i = 0;
                                foreach (HXTip tip in _tipsComp.TipsAll)
                                    tipNames[i++] = tip.Name;

                                Task scan = LIMS.LIMSManage.Instance.AsyncScanMaterialToHelix(tipNames);
                                // The scan is polled every 100 ms instead of awaited because the
                                // loop runs on a plain thread and must see the scan finish before
                                // it enters the pause wait.
                                while (!scan.IsCompleted)
                                    Thread.Sleep(100);
                                scan.Dispose();
                                scan = null;

                                // The watcher stays here while the pause lasts or until
                                // cancellation is requested. Then it goes back to polling.
                                while (currentInterruptCammand == InterruptCammand.Pause && !moveTipCts.IsCancellationRequested)
                                    autoResetEvent.WaitOne(100);
                                Tools.LogTools.Info("ADPUnloadTip pause end", DebgLogFile);
                            }
                            else if (currentInterruptCammand == InterruptCammand.Stop || moveTipCts.IsCancellationRequested)
                            {
                                Tools.LogTools.Info("ADPUnloadTip stop", DebgLogFile);
                                moveTipCts.Token.ThrowIfCancellationRequested();
                                break;
                            }
                            Thread.Sleep(100);
                        }
                    }, moveTipCts.Token);
                }

                // This check comes after the watcher is started, so an empty channel list still
                // goes through finally, which cleans the watcher up.
                if (channelId == null || channelId.Length == 0)
                {
                    res.AlarmInfo = LangResource.Instance.ParameterError() +
                                    LangResource.Instance.ChannelNumberParameterError();
                    return res;
                }

                // Channel numbers are mapped lazily to axis-set entries (channel 3 to axisSet[2])
                // and DropTip receives them as one sequence; a false return becomes a drop-failure
                // alarm.
                if (channelId != null && channelId.Length > 0)
                    ret = _tipsComp.DropTip(channelId.Select(t => axisSet[t - 1]));
                else
                    ret = false;

                if (ret == false)
                {
                    res.AlarmInfo = LangResource.Instance.DropTipFail();
                    return res;
                }
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, becomes the alarm, and the method
                // returns normally.
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // Cleanup runs on every path, early returns included: the cancellation source goes
                // to its helper before the watcher task is handed to Tools.TaskHandle, and
                // anything TaskHandle throws is discarded so it cannot replace the result being
                // returned.
                Tools.DisposeCancellationTokenSource(moveTipCts);
                try
                {
                    if (moveTip != null)
                        Tools.TaskHandle(moveTip);
                }
                catch (Exception)
                {
                }
                // ret is still true when the method left through a guard, so the logged value
                // reflects DropTip only when that call was reached.
                Tools.LogTools.Info($"{LangResource.Instance.ADPUnloadTip()}:{ret.ToString()}");
            }
        }

        /// <summary>
        /// Moves the arm's Y axis, the first entry of its axis set, by distance from its current
        /// position. The target is range-checked before the watcher starts, so an out-of-range move
        /// returns without any background task.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override HxResult ADPYMoveRelative(int armId, float distance)
        {
            SetLanguage();

            HxResult res = new HxResult()
            {
                Information = LangResource.Instance.ADPYMoveRelative() + $"{distance}",
                Result = ResultType.Fail
            };
            Task moveTip = null;
            bool ret = true;

            CancellationTokenSource moveTipCts = new CancellationTokenSource();
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            currentInterruptCammand = InterruptCammand.None;
            Tools.LogTools.Debug($"{LangResource.Instance.ADPYMoveRelative()}:{distance}", DebgLogFile);
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = LangResource.Instance.DeviceNotInitialize();
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = LangResource.Instance.EMGStopAlarmInfo();
                    return res;
                }
                armId = ArmIds.FindIndex(t => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId) as AxisSet;
                if (axisSet == null)
                {
                    res.AlarmInfo = LangResource.Instance.AbnormalArmRegisteredAxis();
                    return res;
                }
                // The target is axisY.Pos + distance, e.g. Pos 120 and distance -20 give 100; the
                // same sum is computed again at MoveAbsY from the Pos value read at that moment.
                var axisY = _tipsComp.FindAxis(axisSet[0]) as HXAxis;

                List<AxisPos> tipPos = new List<AxisPos>();
                tipPos.Add(new AxisPos(axisSet[0], axisY.Pos + distance));
                // CheckTipPosIsInRange takes res and hands back a result through out res; when it
                // returns false, that returned result with its alarm is what the caller gets.
                if (!CheckTipPosIsInRange(tipPos, res, out res))
                    return res;

                if (IsControlEnableInPause)
                {
                    moveTip = Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            if (currentInterruptCammand == InterruptCammand.Pause)
                            {
                                Tools.LogTools.Info("ADPYMoveRelative pause", DebgLogFile);
                                // Unlike the ADPUnloadTip watcher, this one reports the pause to
                                // LIMS with the arm id and distance, but only after pausing the
                                // tips succeeded; the captured armId is the remapped 1-based
                                // position, since the lambda captures the variable after it was
                                // reassigned.
                                HxResult pauseResult = _tipsComp.Pause();
                                if (pauseResult.Result == ResultType.Success)
                                    pauseResult.Result = LIMS.LIMSManage.Instance.PauseOperate(Tools.GetVarInfo(new { armId, distance }), res);

                                string[] tipNames = new string[_tipsComp.TipsAll.Count()];
                                int i = 0;
                                foreach (HXTip tip in _tipsComp.TipsAll)
                                    tipNames[i++] = tip.Name;

                                Task scan = LIMS.LIMSManage.Instance.AsyncScanMaterialToHelix(tipNames);
                                while (!scan.IsCompleted)
                                    Thread.Sleep(100);
                                scan.Dispose();
                                scan = null;

                                while (currentInterruptCammand == InterruptCammand.Pause && !moveTipCts.IsCancellationRequested)
                                    autoResetEvent.WaitOne(100);
                                Tools.LogTools.Info("ADPYMoveRelative pause end", DebgLogFile);
                            }
                            else if (currentInterruptCammand == InterruptCammand.Stop || moveTipCts.IsCancellationRequested)
                            {
                                Tools.LogTools.Info("ADPYMoveRelative stop", DebgLogFile);
                                moveTipCts.Token.ThrowIfCancellationRequested();
                                break;
                            }
                            Thread.Sleep(100);
                        }
                    }, moveTipCts.Token);
                }

                SetCurrentMoveTipNames(axisSet.Tips, true);
                // MoveAbsY receives the absolute target, an array of 9.0 values with one fewer
                // entry than TipsAll (8 tips give 7 entries) and 30; a false return is reported as
                // a move failure.
                ret = _tipsComp.MoveAbsY(axisY.Pos + distance,
                                         Enumerable.Repeat(9.0f, _tipsComp.TipsAll.Count() - 1).ToArray(), 30);
                if (!ret)
                {
                    res.AlarmInfo = LangResource.Instance.MoveTipFail();
                    return res;
                }
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                Tools.DisposeCancellationTokenSource(moveTipCts);
                try
                {
                    if (moveTip != null)
                        Tools.TaskHandle(moveTip);
                }
                catch (Exception)
                {
                }
                Tools.LogTools.Debug($"{LangResource.Instance.ADPYMoveRelative()} {LangResource.Instance.End()}:{ret.ToString()}", DebgLogFile);
            }
        }

        /// <summary>
        /// Moves the Z axes of the chosen 1-based channels by the same distance, each from its own
        /// current position. All targets are computed and range-checked together before anything
        /// moves, so one out-of-range channel cancels the whole move.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            SetLanguage();

            HxResult res = new HxResult()
            {
                Information = LangResource.Instance.ADPZMoveRelative() + $"{distance}",
                Result = ResultType.Fail
            };
            Task moveTip = null;
            bool ret = true;

            CancellationTokenSource moveTipCts = new CancellationTokenSource();
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            currentInterruptCammand = InterruptCammand.None;
            Tools.LogTools.Debug($"{LangResource.Instance.ADPZMoveRelative()}:{distance}", DebgLogFile);
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = LangResource.Instance.DeviceNotInitialize();
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = LangResource.Instance.EMGStopAlarmInfo();
                    return res;
                }

                armId = ArmIds.FindIndex(t => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId) as AxisSet;
                if (axisSet == null)
                {
                    res.AlarmInfo = LangResource.Instance.AbnormalArmRegisteredAxis();
                    return res;
                }

                if (channelId == null || channelId.Length == 0)
                {
                    res.AlarmInfo = LangResource.Instance.ParameterError() +
                                    LangResource.Instance.ChannelNumberParameterError();
                    return res;
                }
                // axisZ is kept index-aligned with channelId so MoveAbsZ pairs each tip with its
                // target; e.g. channels {1, 3} at positions 40 and 55 with distance 10 give axisZ
                // {50, 65} for axisSet[0] and axisSet[2].
                List<AxisPos> tipPos = new List<AxisPos>();
                float[] axisZ = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    HXAxis axis = _tipsComp.FindAxis(axisSet[channelId[i] - 1]) as HXAxis;
                    axisZ[i] = axis.Pos + distance;
                    tipPos.Add(new AxisPos(axisSet[channelId[i] - 1],axisZ[i]));
                }
                if (!CheckTipPosIsInRange(tipPos, res, out res))
                    return res;

                if (IsControlEnableInPause)
                {
                    moveTip = Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            if (currentInterruptCammand == InterruptCammand.Pause)
                            {
                                Tools.LogTools.Info("ADPZMoveRelative pause", DebgLogFile);
                                // This watcher behaves as the one in ADPYMoveRelative, including
                                // the LIMS pause report after a successful tip pause.
                                HxResult pauseResult = _tipsComp.Pause();
                                if (pauseResult.Result == ResultType.Success)
                                    pauseResult.Result = LIMS.LIMSManage.Instance.PauseOperate(Tools.GetVarInfo(new { armId, distance }), res);

                                string[] tipNames = new string[_tipsComp.TipsAll.Count()];
                                int i = 0;
                                foreach (HXTip tip in _tipsComp.TipsAll)
                                    tipNames[i++] = tip.Name;

                                Task scan = LIMS.LIMSManage.Instance.AsyncScanMaterialToHelix(tipNames);
                                while (!scan.IsCompleted)
                                    Thread.Sleep(100);
                                scan.Dispose();
                                scan = null;

                                while (currentInterruptCammand == InterruptCammand.Pause && !moveTipCts.IsCancellationRequested)
                                    autoResetEvent.WaitOne(100);

                                Tools.LogTools.Info("ADPZMoveRelative pause end", DebgLogFile);
                            }
                            else if (currentInterruptCammand == InterruptCammand.Stop || moveTipCts.IsCancellationRequested)
                            {
                                Tools.LogTools.Info("ADPZMoveRelative stop", DebgLogFile);
                                moveTipCts.Token.ThrowIfCancellationRequested();
                                break;
                            }
                            Thread.Sleep(100);
                        }
                    }, moveTipCts.Token);
                }

                // tipList is a deferred query, enumerated by SetCurrentMoveTipNames and again by
                // MoveAbsZ; each pass maps channels to axis-set entries in channelId order, which
                // keeps it aligned with axisZ.
                var tipList = channelId.Select(t => axisSet[t - 1]);
                SetCurrentMoveTipNames(tipList,true);

                // 30 is passed as in the Y move; a false result becomes a move-failure alarm.
                ret = _tipsComp.MoveAbsZ(tipList, axisZ, 30);
                if (!ret)
                {
                    res.AlarmInfo = LangResource.Instance.MoveTipFail();
                    return res;
                }
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                Tools.DisposeCancellationTokenSource(moveTipCts);
                try
                {
                    if (moveTip != null)
                        Tools.TaskHandle(moveTip);
                }
                catch (Exception)
                {
                }
                Tools.LogTools.Debug($"{LangResource.Instance.ADPZMoveRelative()} {LangResource.Instance.End()}:{ret.ToString()}", DebgLogFile);
            }
        }

        /// <summary>
        /// Changes the volume on the chosen channels by distance: a positive value aspirates that
        /// amount, a negative one dispenses its magnitude, and zero is rejected as a parameter
        /// error. Volume limits are checked before the watcher starts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            SetLanguage();

            HxResult res = new HxResult()
            {
                Information = LangResource.Instance.ADPSMoveRelative() + $"{distance}",
                Result = ResultType.Fail
            };
            Task moveTip = null;
            bool ret = true;

            CancellationTokenSource moveTipCts = new CancellationTokenSource();
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            currentInterruptCammand = InterruptCammand.None;
            Tools.LogTools.Debug($"{LangResource.Instance.ADPSMoveRelative()}:{distance}", DebgLogFile);
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = LangResource.Instance.DeviceNotInitialize();
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = LangResource.Instance.EMGStopAlarmInfo();
                    return res;
                }

                armId = ArmIds.FindIndex(t => t == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId) as AxisSet;
                if (axisSet == null)
                {
                    res.AlarmInfo = LangResource.Instance.AbnormalArmRegisteredAxis();
                    return res;
                }

                if (channelId == null || channelId.Length == 0)
                {
                    res.AlarmInfo = LangResource.Instance.ParameterError() +
                                    LangResource.Instance.ChannelNumberParameterError();
                    return res;
                }
                List<AxisPos> tipPos = new List<AxisPos>();
                float[] axisS = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    // Each channel's new volume is its tip's current Volume plus distance; e.g.
                    // Volume 100, distance 50 and MaxVolume 200 give 150, which passes. The check
                    // is against MaxVolume alone, and the first channel over it returns at once
                    // without moving anything.
                    HXTip tip = _tipsComp.GetTip(axisSet[channelId[i] - 1]) as HXTip;
                    axisS[i] = tip.Volume + distance;
                    tipPos.Add(new AxisPos(axisSet[channelId[i] - 1], axisS[i]));
                    if (axisS[i] > tip.MaxVolume)
                    {
                        res.AlarmInfo = LangResource.Instance.OutMAxPosAlarmInfo();
                        return res;
                    }
                }

                if (IsControlEnableInPause)
                {
                    moveTip = Task.Factory.StartNew(() =>
                    {
                        while (true)
                        {
                            if (currentInterruptCammand == InterruptCammand.Pause)
                            {
                                Tools.LogTools.Info("ADPSMoveRelative pause", DebgLogFile);
                                HxResult pauseResult = _tipsComp.Pause();
                                if (pauseResult.Result == ResultType.Success)
                                    pauseResult.Result = LIMS.LIMSManage.Instance.PauseOperate(Tools.GetVarInfo(new { armId, distance }), res);

                                string[] tipNames = new string[_tipsComp.TipsAll.Count()];
                                int i = 0;
                                foreach (HXTip tip in _tipsComp.TipsAll)
                                    tipNames[i++] = tip.Name;

                                Task scan = LIMS.LIMSManage.Instance.AsyncScanMaterialToHelix(tipNames);
                                while (!scan.IsCompleted)
                                    Thread.Sleep(100);
                                scan.Dispose();
                                scan = null;

                                while (currentInterruptCammand == InterruptCammand.Pause && !moveTipCts.IsCancellationRequested)
                                    autoResetEvent.WaitOne(100);

                                Tools.LogTools.Info("ADPSMoveRelative pause end", DebgLogFile);
                            }
                            else if (currentInterruptCammand == InterruptCammand.Stop || moveTipCts.IsCancellationRequested)
                            {
                                Tools.LogTools.Info("ADPSMoveRelative stop", DebgLogFile);
                                moveTipCts.Token.ThrowIfCancellationRequested();
                                break;
                            }
                            Thread.Sleep(100);
                        }
                    }, moveTipCts.Token);
                }

                // axisList is deferred, so GetTip runs again on each enumeration: for the names
                // given to SetCurrentMoveAxisNames, and for the names and the Count used by
                // Aspirate or Dispense.
                var axisList = channelId.Select(t => _tipsComp.GetTip(axisSet[t - 1]));
                SetCurrentMoveAxisNames(axisList.Select(t => t.Name), true);
                // alarmCodeType is passed by ref so Aspirate or Dispense can fill it; its entries
                // are joined into the failure message.
                DriverLibrary.AlarmCodeType[] alarmCodeType = null;
                // The sign of distance picks the operation and the amount passed is always
                // positive, one value per chosen channel: distance 30 aspirates 30, distance -30
                // dispenses 30.
                if (distance > 0)
                    ret = _tipsComp.Aspirate(ref alarmCodeType, axisList.Select(t => t.Name), Enumerable.Repeat(distance, axisList.Count()).ToArray(), false, true);
                else if (distance < 0)
                    ret = _tipsComp.Dispense(ref alarmCodeType, axisList.Select(t => t.Name), Enumerable.Repeat(-distance, axisList.Count()).ToArray(), null, false);
                else
                {
                    // Zero is rejected only here, after the volume check and the watcher start, so
                    // finally still runs the watcher cleanup.
                    res.AlarmInfo = LangResource.Instance.ParameterError();
                    return res;
                }

                if (!ret)
                {
                    res.AlarmInfo = LangResource.Instance.MoveTipFail() + ",AlarmCodeType:" + string.Join(",", alarmCodeType);
                    return res;
                }
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                Tools.DisposeCancellationTokenSource(moveTipCts);
                try
                {
                    if (moveTip != null)
                        Tools.TaskHandle(moveTip);
                }
                catch (Exception)
                {
                }
                Tools.LogTools.Info($"{LangResource.Instance.ADPSMoveRelative()}:{ret.ToString()}", DebgLogFile);
            }
        }

        /// <summary>
        /// Checks tips on the chosen channels and returns 0 when CheckTipMound succeeds and -1
        /// otherwise, with isExist as the out flag. Unlike the methods above, it does not reset the
        /// interrupt field, check connection state or start a watcher.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            bool isAllExist = false;
            List<string> tips = new List<string>();
            int ret = -1;
            armId = ArmIds.FindIndex(t => t == armId) + 1;
            AxisSet axisSet = _axesComp.GetAxisSet(armId) as AxisSet;
            // Besides a null axis set, a mapped position above ArmNum is rejected; this and an
            // empty channel list both return -1 with isExist false, without calling _tipsComp.
            if (axisSet == null || armId > ArmNum)
            {
                isExist = false;
                return ret;
            }
            if (channelId == null || channelId.Length == 0)
            {
                isExist = false;
                return ret;
            }

            // CheckTipMound fills isAllExist and tips through ref; tips starts empty, and its
            // count is then compared with the number of channels asked about.
            bool checkResult = _tipsComp.CheckTipMound(
                channelId.Select(t => axisSet[t - 1]),
                true,
                ref isAllExist,
                ref tips);
            // isExist is true when isAllExist is true or when the tips count differs from
            // channelId.Length; e.g. 4 channels with isAllExist false give true for 2 entries and
            // false for 4.
            isExist = isAllExist || !(tips.Count() == channelId.Length);

            // The return code follows CheckTipMound's result alone, independent of isExist.
            ret = checkResult ? 0 : -1;

            return ret;
        }
    }
}
