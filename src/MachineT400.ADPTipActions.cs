/*
 * Implements tip-level actions for one arm of the T400 machine: dropping tips, moving channel Z
 * axes by a relative distance, moving tip axes through aspirate or dispense, and checking for
 * mounted tips. The three HxResult actions share one pattern. They reset the interrupt command,
 * start from a Fail result and reject a disconnected, uninitialized or emergency-stopped machine.
 * They then map the caller's arm id to a one-based position in ArmIds and fetch that axis set.
 * When IsControlEnableInPause is set, a background loop refreshes Z positions every 2 ms until the
 * finally block hands its token source to ShutDownToken and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机台实例  
    /// </summary>
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// Drops the tips of the listed one-based channels through _tipsComp.DropTip and reports
        /// Success only when DropTip returns true.
        /// </summary>
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            currentInterruptCammand = InterruptCammand.None;//暂停取消

            // Created before the try so the finally block always has a source to hand to
            // ShutDownToken, even on an early return.
            var tipPipettingCancelTokenSource = new CancellationTokenSource();
            SetLanguage();
            // Starts as Fail and only the final success path flips it, so every early return
            // reports failure with the AlarmInfo it set.
            HxResult result = new HxResult
            {
                Information = LanguageStrRes.PipetNoArm + "：" + JsonConvert.SerializeObject(channelId),
                Result = ResultType.Fail
            };
            // Stays null unless polling is enabled, so the later task?.Wait() does nothing in that
            // case.
            Task task = null;
            LogHelper.Info("ADPUnloadTip" + JsonConvert.SerializeObject(channelId));

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoInit;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageStrRes.PipetAlarm;
                    return result;
                }

                // Converts the caller's id into a one-based position in ArmIds: with ArmIds = [5,
                // 7], id 7 gives index 1 and armId 2, while an unknown id gives -1 + 1 = 0.
                armId = ArmIds.FindIndex(id => id == armId) + 1;
                var arm = _axesComp.GetAxisSet(armId);
                if (arm == null)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoArmInit;
                    return result;
                }

                // The loop only checks the token source between passes, so it keeps refreshing the
                // arm's Z position until cancellation is requested in the finally block.
                if (IsControlEnableInPause)
                {
                    task = Task.Factory.StartNew(() =>
                    {
                        while (!tipPipettingCancelTokenSource.IsCancellationRequested)
                        {
                            PipettingUpdateCurZPos(arm);
                            Thread.Sleep(2);
                        }

                    }, tipPipettingCancelTokenSource.Token);
                }
                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoArg;
                    return result;
                }

                bool ret;

                if (channelId != null && channelId.Length != 0)
                    ret = _tipsComp.DropTip(channelId.Select(t => (string)arm.TipNames[t - 1]));
                else
                    ret = false;
                if (!ret)
                {
                    result.AlarmInfo = LanguageStrRes.ArmErrorUnload;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception e)
            {
                // The whole exception text becomes the alarm, so callers receive an HxResult
                // instead of an exception.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // Cancellation is requested before waiting; waiting first would block on a polling
                // loop that never ends on its own.
                ShutDownToken(tipPipettingCancelTokenSource);
                try
                {
                    // Exceptions from the polling task are discarded so they cannot replace the
                    // result being returned.
                    task?.Wait();
                }
                catch (Exception)
                {
                    // ignored
                }
                // Runs on every exit path, including early returns and caught exceptions, so each
                // call logs its final result.
                LogHelper.Info(LanguageStrRes.PipetNoEnd + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Moves the listed channels' Z axes by distance from their current positions, checking
        /// range first. When a direct move is not safe, it retreats the arm's tips to airsaver
        /// positions first.
        /// </summary>
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            var tipPipettingCancelTokenSource = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;//暂停取消
            SetLanguage();
            LogHelper.Info(LanguageStrRes.Info12 + distance);
            HxResult result = new HxResult
            {
                Information = LanguageStrRes.V1ZMove + distance,
                Result = ResultType.Fail
            };
            Task task = null;
            bool ret = true;
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoInit;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageStrRes.PipetAlarm;
                    return result;
                }
                armId = ArmIds.FindIndex(p => p == armId) + 1;
                var arm = _axesComp.GetAxisSet(armId);
                if (arm == null)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoArmInit;
                    return result;
                }
                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoArg;
                    return result;
                }

                // Targets are absolute: a channel at CurPos 12.5 with distance -3 gets 9.5. Both
                // arrays keep channelId order, which later calls pair with channelNames.
                var axisPoses = new List<AxisPos>();
                float[] targetPos = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    var tipZAxis = ((HXAxis)_tipsComp.GetCompAxis((string)arm.ZAxisNames[channelId[i] - 1]));
                    targetPos[i] = tipZAxis.CurPos + distance;
                    axisPoses.Add(new AxisPos((string)arm.ZAxisNames[channelId[i] - 1], targetPos[i]));
                }

                // The out parameter replaces result, so whatever CheckTipPosIsInRange sets there
                // is what a range failure returns.
                if (!CheckTipPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }

                // Polling starts only after all checks pass, so rejected calls never launch the
                // task.
                if (IsControlEnableInPause)
                {
                    task = Task.Factory.StartNew(() =>
                    {
                        while (!tipPipettingCancelTokenSource.IsCancellationRequested)
                        {
                            PipettingUpdateCurZPos(arm);
                            Thread.Sleep(2);
                        }

                    }, tipPipettingCancelTokenSource.Token);
                }
                // A deferred LINQ query; each later use enumerates it again against
                // arm.ZAxisNames.
                var channelNames = channelId.Select(i => (string)arm.ZAxisNames[i - 1]);

                bool makeSafe = false;
                List<int> unsafeIndexes = null;
                bool haveAirstate = false;
                float[] airsaverPos = null;
                // Reports through its ref arguments whether the targets can be reached directly
                // (makeSafe) or whether a retreat is possible (haveAirstate). In the retreat case
                // it also fills airsaverPos, which the retreat branch uses as targets for all of
                // arm.TipNames.
                _tipsComp.CheckSafeMoveZ(channelNames, targetPos,
                     ref makeSafe, ref unsafeIndexes,
                     ref haveAirstate, ref airsaverPos);
                if (makeSafe)//当前所有吸头可直接下一步
                {
                    SetCurrentMoveTipNames(channelNames, true);
                    ret = _tipsComp.MoveAbsZ(channelNames, targetPos, 30);
                }
                else if (haveAirstate)//先返回空气位在下一步
                {
                    // Every tip on the arm moves to its airsaver position with speed argument 100,
                    // then the chosen channels move on to their targets once that is safe.
                    SetCurrentMoveTipNames(arm.TipNames, true);
                    ret = _tipsComp.MoveAbsZ(arm.TipNames, airsaverPos, 100);
                    if (ret)
                    {
                        // Safety is evaluated again after the retreat because tip positions have
                        // changed; if the targets are still not reachable, ret becomes false and
                        // the move fails.
                        _tipsComp.CheckSafeMoveZ(channelNames, targetPos,
                             ref makeSafe, ref unsafeIndexes,
                             ref haveAirstate, ref airsaverPos);
                        if (makeSafe)
                        {
                            SetCurrentMoveTipNames(channelNames, true);
                            ret = _tipsComp.MoveAbsZ(channelNames, targetPos, 30);
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }
                else
                {
                    // Neither a direct move nor a retreat is possible, so no axis is moved before
                    // returning.
                    result.AlarmInfo = LanguageStrRes.ArmErrorZMove + ":" + LanguageStrRes.PipetNoError;
                    return result;
                }
                if (!ret)
                {
                    result.AlarmInfo = LanguageStrRes.ArmErrorZMove;
                    return result;
                }
                result.Result = ResultType.Success;//移动
                return result;

            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                ShutDownToken(tipPipettingCancelTokenSource);
                try
                {
                    task?.Wait();
                }
                catch (Exception)
                {
                    // ignored
                }
                LogHelper.Info(LanguageStrRes.PipetNoEnd + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Moves the tip axes of the listed channels by distance: a positive value aspirates it,
        /// and a negative value dispenses its absolute value. Before that, it checks that no target
        /// exceeds the tip's MaxPos.
        /// </summary>
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            currentInterruptCammand = InterruptCammand.None;//暂停取消
            SetLanguage();
            var tipPipettingCancelTokenSource = new CancellationTokenSource();
            LogHelper.Info(LanguageStrRes.Info12 + distance);
            HxResult result = new HxResult
            {
                Information = LanguageStrRes.V1PipetS + distance,
                Result = ResultType.Fail
            };
            Task task = null;
            bool ret = true;
            DriverLibrary.AlarmCodeType[] alarmCodes = null;

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoInit;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageStrRes.PipetAlarm;
                    return result;
                }
                armId = ArmIds.FindIndex(p => p == armId) + 1;
                var arm = _axesComp.GetAxisSet(armId);
                if (arm == null)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoArmInit;
                    return result;
                }

                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = LanguageStrRes.PipetNoArg;
                    return result;
                }

                var axisPoses = new List<AxisPos>();
                float[] targetPos = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    var tip = ((HXTip)_tipsComp.GetCompAxis((string)arm.TipNames[channelId[i] - 1]));
                    targetPos[i] = tip.CurPos + distance;
                    axisPoses.Add(new AxisPos((string)arm.TipNames[channelId[i] - 1], targetPos[i]));
                    // Only the upper bound is checked. For example, CurPos 180, distance 30 and
                    // MaxPos 200 give 210, which fails before polling or any motion starts.
                    if (targetPos[i] > tip.MaxPos)
                    {
                        result.AlarmInfo = LanguageStrRes.PipetSRange;
                        return result;
                    }
                }


                if (IsControlEnableInPause)
                {
                    task = Task.Factory.StartNew(() =>
                    {
                        while (!tipPipettingCancelTokenSource.IsCancellationRequested)
                        {
                            PipettingUpdateCurZPos(arm);
                            Thread.Sleep(2);
                        }

                    }, tipPipettingCancelTokenSource.Token);
                }
                // Each channel is resolved to its HXTip and the tip object's own Name is passed
                // on; the query is deferred and is enumerated again by Count() and by each call.
                var channelNames = channelId.Select(i => (HXTip)_tipsComp.GetCompAxis((string)arm.TipNames[i - 1])).Select(t => t.Name);
                SetCurrentMoveAxisNames(channelNames, true);
                if (distance > 0)
                {
                    // Every channel gets the same amount: three channels with distance 5 give [5,
                    // 5, 5].
                    ret = _tipsComp.Aspirate(
                        ref alarmCodes, channelNames,
                        Enumerable.Repeat(distance, channelNames.Count()).ToArray(), false, true);
                }
                else if (distance < 0)
                {
                    // Dispense receives a positive amount, so distance -4 becomes 4 per channel.
                    ret = _tipsComp.Dispense(
                        ref alarmCodes, channelNames,
                        Enumerable.Repeat(-distance, channelNames.Count()).ToArray(), null, false);
                }
                else
                {
                    // A zero distance is reported as failure without calling the tip component.
                    result.AlarmInfo = LanguageStrRes.PipetNoError;
                    return result;
                }

                if (!ret)
                {
                    result.AlarmInfo = LanguageStrRes.ArmErrorSMove;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                ShutDownToken(tipPipettingCancelTokenSource);
                try
                {
                    task?.Wait();
                }
                catch (Exception)
                {
                    // ignored
                }
                LogHelper.Info(LanguageStrRes.PipetNoEnd + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Returns 0 when CheckTipMound succeeds and -1 otherwise, including for an unknown arm or
        /// no channels. On those early returns isExist stays false.
        /// </summary>
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            int errCode = -1;
            isExist = false;
            bool allExist = false;
            List<string> existChannel = null;

            armId = ArmIds.FindIndex(p => p == armId) + 1;
            var arm = _axesComp.GetAxisSet(armId);
            // armId is now the one-based index, so it is compared with ArmNum only after the
            // lookup.
            if (arm == null || armId > ArmNum)
                return errCode;

            if (channelId == null || channelId.Length == 0)
                return errCode;

            bool ret = _tipsComp.CheckTipMound(channelId.Select(i => (string)arm.TipNames[i - 1]), true,
                ref allExist, ref existChannel);
            // isExist is true when CheckTipMound reports all tips present, or when the count of
            // reported channels differs from the count requested; for example, 3 requested with 2
            // listed makes it true.
            isExist = allExist || (existChannel.Count != channelId.Length);
            if (!ret)
            {
                return -1;
            }
            return 0;
        }
    }
}
