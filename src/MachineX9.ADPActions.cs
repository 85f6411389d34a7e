/*
 * Runs four arm-level jobs on MachineX9: unloading tips, a relative move of the arm's first axis,
 * a relative Z move of chosen channels, and a signed relative S move that aspirates or dispenses.
 * All four share one pattern. Each builds a Fail HxResult first, clears currentInterruptCammand,
 * checks the connection, initialization and emergency-stop flags in that order, and resolves the
 * arm's AxisSet from ArmIds. It may start CheckEStopActionTask while the command runs on
 * _tipsComp, and marks the result Success only at the end. In each finally block the token is
 * cancelled, the watcher task is awaited and the serialized result is logged.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;

using static System.Math;
using static System.Diagnostics.Trace;
using DriverLibrary;

using static System.Linq.Enumerable;
using System.Diagnostics;
using System.Runtime.CompilerServices;

#pragma warning disable IDE0059
// ReSharper disable once CheckNamespace
namespace DriverLib.Engine
{
    // ReSharper disable once UnusedMember.Global
    public partial class MachineX9 : MachineBase
    {
        #region Job Api
        /// <summary>
        /// Drops the tips on the given 1-based channels of the arm. Failures come back as a Fail
        /// HxResult with AlarmInfo set, and any exception thrown inside the body is caught and
        /// reported the same way, so the body itself never throws to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            HxResult result;
            CancellationTokenSource cstscAction;
            Task eStopTask = null;
            bool stepOk;

            SetLanguage();

            if (channelId != null)
            {
                // Copying the int array means that if the caller edits its own array later, the
                // channels already logged and used here stay unchanged.
                channelId = (int[])channelId.Clone();
                LogInfo("---ADP UnloadTip Channels: " + string.Join(",", channelId));
            }

            // The result starts as Fail and every early return relies on that; only the final step
            // sets Success. A null channel array serializes as "null" in Information.
            result = new HxResult
            {
                Information = L("AdpUnloadTip() Invalid parameter.","AdpUnloadTip() 参数错误。") + ".Channels:" + JsonConvert.SerializeObject(channelId),
                Result = ResultType.Fail
            };

            stepOk = true;
            cstscAction = new CancellationTokenSource();

            // Clears the shared interrupt state before the job starts.
            currentInterruptCammand = InterruptCammand.None;

            LogInfo("---===Starting ADP UnloadTip task===---" +
                    Environment.NewLine + "---Channels: " + JsonConvert.SerializeObject(channelId));

            try
            {
                // The connection, initialization and emergency-stop checks run in this order, and
                // each one returns at once with its own AlarmInfo.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = L("[Fail: Machine not initialized.]", "[失败:机器未初始化.]");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = L("[Fail: Machine stopped, please reinitialize machine before executing tasks.]", "[失败:机器急停，请重新初始化.]");
                    return result;
                }

                // FindIndex gives -1 when armId is absent, so an unknown arm maps to index 0
                // rather than raising an error; with ArmIds [5,7] and armId 7 the index is 2.
                int currentArmId = ArmIds.FindIndex(j => j == armId) + 1;

               AxisSet axisSet = _axesComp[currentArmId];

               // A null entry in _axesComp ends the job here; an exception from the indexer would
               // instead reach the catch block.
               if (axisSet == null)
                {
                    result.AlarmInfo = L("[Fail: Syringe axis not found...]", "[失败: syringe侧轴没找到..]");
                    return result;
                }


                // Here the watcher starts before the channel check, so a return at the check below
                // still passes through finally, which cancels and awaits it.
                if (IsControlEnableInPause)
                {
                    eStopTask = Task.Factory.StartNew(() => CheckEStopActionTask(cstscAction), cstscAction.Token);
                }

                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = L("[Fail: ", "[失败: ") + "Channels is null...";
                    return result;
                }

                if (channelId != null && channelId.Length > 0)
                {
                    // Channel k selects axisSet[k-1], so channel 1 is axisSet[0]; the Select is
                    // lazy and is enumerated inside DropTip.
                    stepOk = _tipsComp.DropTip(channelId.Select(k => axisSet[k - 1]));

                }
                else
                {
                    stepOk = false;
                }

                
                // A false return from DropTip leaves the result as Fail.
                if (!stepOk)
                {
                    result.AlarmInfo = L("[Fail: unloadtip command Failure]", "[Fail: unloadtip 命令失败");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exception)
            {
                // The full exception text goes into AlarmInfo while Result stays Fail.
                result.AlarmInfo = exception.ToString();
                return result;
            }
            finally
            {
                // Cancels the watcher's token, then waits for the task so it has ended before the
                // method returns. Any exception from Wait, such as one for a cancelled or faulted
                // task, is swallowed so the log below still runs.
                CancelTask(cstscAction);
                try
                {
                    if (eStopTask != null)
                    {
                        eStopTask.Wait();
                    }
                }
                catch (Exception)
                {
                    ;
                }

               // Logs on every exit path, including early returns, with the final result
               // serialized.
               LogInfo("---===ADP UnloadTip Finished.===---" +
                        Environment.NewLine + "[Result]:" + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Moves the arm's first axis by distance from its current position: Pos 100 and distance
        /// -20 give a target of 80. The range check runs before the watcher starts, so an
        /// out-of-range target returns without starting it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override HxResult ADPYMoveRelative(int armId, float distance)
        {
            HxResult result;
            CancellationTokenSource cstscAction;
            Task eStopTask = null;
            bool stepOk;

            SetLanguage();

            result = new HxResult
            {
                Information = L("ADPYMoveRelative() Invalid parameter.","ADPYMoveRelative() 参数错误。") + string.Format(", Distance:{0}", distance),
                Result = ResultType.Fail
            };

            stepOk = true;
            cstscAction = new CancellationTokenSource();

            currentInterruptCammand = InterruptCammand.None;

            LogInfo(string.Format("---===Starting ADP YMoveRelative task.[Distance:{0}]===---", distance));

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = L("[Fail: Machine not initialized.]", "[失败:机器未初始化.]");
                    return result;
                }

               if (isEMGStop)
                {
                    result.AlarmInfo = L("[Fail: Machine stopped, please reinitialize machine before executing tasks.]", "[失败:机器急停，请重新初始化.]");
                    return result;
                }


                int currentArmId = ArmIds.FindIndex(j => j == armId) + 1;

                AxisSet axisSet = _axesComp[currentArmId];

                 if (axisSet == null)
                {
                    result.AlarmInfo = L("[Fail: Syringe axis not found...]", "[失败: syringe侧轴没找到..]");
                    return result;
                }

               // _tipsComp is indexed by the arm's first axis entry and cast to HXAxis; a wrong
               // runtime type throws InvalidCastException, which the catch block reports.
               HXAxis ax = (HXAxis)_tipsComp[axisSet[0]];

               List<AxisPos> axisPosInfo = new List<AxisPos>();
               axisPosInfo.Add(new AxisPos(axisSet[0], ax.Pos + distance));

               // CheckTipPosIsInRange hands back its own result through the out parameter,
               // replacing the local one, and that result is returned when the target is rejected.
               if (!CheckTipPosIsInRange(axisPosInfo, result, out result))
                {
                    return result;

                }

                if (IsControlEnableInPause)
                {
                    eStopTask = Task.Factory.StartNew(() => CheckEStopActionTask(cstscAction), cstscAction.Token);
                }
 

                // Registers every tip of the arm as moving before the move command is sent.
                SetCurrentMoveTipNames(axisSet.Tips, true);

                // Sends the absolute target for the first axis plus an array holding 9.0f once for
                // each remaining tip in TipsAll, so 8 tips give 7 entries; 30 is passed unchanged.
                stepOk = _tipsComp.MoveAbsZ(ax.Pos + distance, Repeat(9.0f, _tipsComp.TipsAll.Count() - 1).ToArray(), 30);


                // A false return from MoveAbsZ gives a Fail result with the command-failure text.
                if (!stepOk)
                {
                    result.AlarmInfo = L("[Fail: Python.MoveAbsZ command Failure]", "[Fail: Python.MoveAbsZ 命令失败");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exception)
            {
                result.AlarmInfo = exception.ToString();
                return result;
            }
            finally
            {
                CancelTask(cstscAction);
                try
                {
                    if (eStopTask != null)
                    {
                        eStopTask.Wait();
                    }
                }
                catch (Exception)
                {
                    ;
                }

               LogInfo("---===ADP YMoveRelative Finished.===---" +
                        Environment.NewLine + "[Result]:" + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Moves each listed channel by distance from its own current position. Channels [1,3] at
        /// 50 and 60 with distance 5 give targets [55,65]. All targets are range-checked together
        /// before any motion starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            HxResult result;
            CancellationTokenSource cstscAction;
            Task eStopTask = null;
            bool stepOk;

            SetLanguage();

            if (channelId != null)
            {
                channelId = (int[])channelId.Clone();
                LogInfo("---ADP ZMoveRelative Channels: " + string.Join(",", channelId));
            }

            result = new HxResult
            {
                Information = L("ADPZMoveRelative() Invalid parameter.","ADPZMoveRelative() 参数错误。") + string.Format(", Distance:{0}", distance),
                Result = ResultType.Fail
            };

            stepOk = true;
            cstscAction = new CancellationTokenSource();

            currentInterruptCammand = InterruptCammand.None;

            LogInfo(string.Format("---===Starting ADP ZMoveRelative task.[Distance:{0}]===---", distance));

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = L("[Fail: Machine not initialized.]", "[失败:机器未初始化.]");
                    return result;
                }

               if (isEMGStop)
                {
                    result.AlarmInfo = L("[Fail: Machine stopped, please reinitialize machine before executing tasks.]", "[失败:机器急停，请重新初始化.]");
                    return result;
                }


                int currentArmId = ArmIds.FindIndex(j => j == armId) + 1;

                AxisSet axisSet = _axesComp[currentArmId];

                 if (axisSet == null)
                {
                    result.AlarmInfo = L("[Fail: Syringe axis not found...]", "[失败: syringe侧轴没找到..]");
                    return result;
                }

               // Null or empty channel arrays are rejected before any lookup, so the loop below
               // always has at least one channel.
               if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = L("[Fail: ", "[失败: ") + "Channels is null...";
                    return result;
                }

               List<AxisPos> axisPosInfo = new List<AxisPos>();
               // pos runs parallel to channelId; names below is built in the same order, so
               // MoveAbsZ pairs each axis with its own target.
               float[] pos = new float[channelId.Length];
               for (int i = 0; i < channelId.Length; i++)
                {
                   // Reads the current position of the channel's axis; a channel number of 0 or
                   // above the AxisSet size fails at the indexer and reaches the catch block.
                   HXAxis ax = (HXAxis)_tipsComp[axisSet[channelId[i] - 1]];

                    pos[i] = ax.Pos + distance;
                    axisPosInfo.Add(new AxisPos(axisSet[channelId[i] -1 ], pos[i]));
                }


               // One out-of-range channel rejects the whole move, and the result from the check
               // replaces the local one.
               if (!CheckTipPosIsInRange(axisPosInfo, result, out result))
                {
                    return result;

                }

                if (IsControlEnableInPause)
                {
                    eStopTask = Task.Factory.StartNew(() => CheckEStopActionTask(cstscAction), cstscAction.Token);
                }

                // names is a lazy query that is evaluated again by each of its two consumers
                // below.
                var names = channelId.Select(j => axisSet[j - 1]);

                SetCurrentMoveTipNames(names, true);

                // Moves the selected axes to their absolute targets in one call.
                stepOk = _tipsComp.MoveAbsZ(names,pos,30);


                if (!stepOk)
                {
                    result.AlarmInfo = L("[Fail: Python.MoveAbsZ command Failure]", "[Fail: Python.MoveAbsZ 命令失败");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exception)
            {
                result.AlarmInfo = exception.ToString();
                return result;
            }
            finally
            {
                CancelTask(cstscAction);
                try
                {
                    if (eStopTask != null)
                    {
                        eStopTask.Wait();
                    }
                }
                catch (Exception)
                {
                    ;
                }

               LogInfo("---===ADP ZMoveRelative Finished.===---" +
                        Environment.NewLine + "[Result]:" + JsonConvert.SerializeObject(result));
            }
        }


        /// <summary>
        /// Applies a signed move on the S axis of each channel. A positive distance aspirates that
        /// amount, a negative one dispenses its magnitude, and zero is rejected. Only the upper
        /// limit MaxZPos is checked here; CheckTipPosIsInRange is not used. failureCodes is filled
        /// by reference from the tip component and joined into AlarmInfo when the step fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            HxResult result;
            // Left null here; it is passed by ref so Aspirate or Dispense can report alarm codes.
            AlarmCodeType[] failureCodes = null;
            CancellationTokenSource cstscAction;
            Task eStopTask = null;
            bool stepOk;

            SetLanguage();

            if (channelId != null)
            {
                channelId = (int[])channelId.Clone();
                LogInfo("---ADP SMoveRelative Channels: " + string.Join(",", channelId));
            }

            result = new HxResult
            {
                Information = L("ADPSMoveRelative() Invalid parameter.","ADPSMoveRelative() 参数错误。") + string.Format(", Distance:{0}", distance),
                Result = ResultType.Fail
            };

            stepOk = true;
            cstscAction = new CancellationTokenSource();

            currentInterruptCammand = InterruptCammand.None;

            LogInfo(string.Format("---===Starting ADP SMoveRelative task.[Distance:{0}]===---", distance));

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = L("[Fail: Machine not initialized.]", "[失败:机器未初始化.]");
                    return result;
                }

               if (isEMGStop)
                {
                    result.AlarmInfo = L("[Fail: Machine stopped, please reinitialize machine before executing tasks.]", "[失败:机器急停，请重新初始化.]");
                    return result;
                }


                int currentArmId = ArmIds.FindIndex(j => j == armId) + 1;

                AxisSet axisSet = _axesComp[currentArmId];

                 if (axisSet == null)
                {
                    result.AlarmInfo = L("[Fail: Syringe axis not found...]", "[失败: syringe侧轴没找到..]");
                    return result;
                }

                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = L("[Fail: ", "[失败: ") + "Channels is null...";
                    return result;
                }

               List<AxisPos> axisPosInfo = new List<AxisPos>();
               float[] pos = new float[channelId.Length];
               for (int i = 0; i < channelId.Length; i++)
                {
                    // Each channel's entry is cast to HXTip to read both Pos and MaxZPos.
                    HXTip atip = (HXTip)_tipsComp[axisSet[channelId[i] - 1]];

                    pos[i] = atip.Pos + distance;

                      axisPosInfo.Add(new AxisPos(axisSet[channelId[i] -1 ], pos[i]));

                  // Returns on the first channel whose target exceeds its limit: Pos 90, distance
                  // 20 and MaxZPos 100 give 110, which fails before any motion.
                  if (pos[i] > atip.MaxZPos)
                   {
                        result.AlarmInfo = L("[Fail: ", "[失败: ") + "Target pos > tip max_zpos";
                        return result;
                    }


                }

                // The watcher starts only after all targets pass, so a limit failure returns
                // without starting it.
                if (IsControlEnableInPause)
                {
                    eStopTask = Task.Factory.StartNew(() => CheckEStopActionTask(cstscAction), cstscAction.Token);
                }

                // Unlike the Z move, channel j here selects the j-th entry of TipsAll rather than
                // the arm's AxisSet, and its TipName is used.
                var names = channelId.Select(j => _tipsComp.TipsAll.ToArray()[j - 1]).Select(i=>i.TipName);

                // Registers the selected names as moving axes before aspirating or dispensing.
                SetCurrentMoveAxisNames(names, true);

                // Every channel gets the same amount: distance -3 across two channels calls
                // Dispense with [3,3], and distance 4 calls Aspirate with [4,4].
                if (distance > 0)
                    stepOk = _tipsComp.Aspirate(ref failureCodes, names, Repeat(distance, names.Count()).ToArray(), false, true);
                else if(distance < 0)
                    stepOk = _tipsComp.Dispense(ref failureCodes, names, Repeat(-distance, names.Count()).ToArray(), null, false);
                else
                {
                    // A zero distance returns after the watcher may already be running; finally
                    // still cancels and awaits it.
                    result.AlarmInfo = L("[Fail: Distance can not be zero]", "[Fail: Distance can not be zero");
                    return result;

                }

                if (!stepOk)
                {
                    // Reports the alarm codes returned through failureCodes, joined with commas.
                    result.AlarmInfo = L("[Fail: ", "[失败: ") + string.Join(",", failureCodes);
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exception)
            {
                result.AlarmInfo = exception.ToString();
                return result;
            }
            finally
            {
                // Cancels and awaits the watcher in the same way as the other jobs, so no watcher
                // outlives the call.
                CancelTask(cstscAction);
                try
                {
                    if (eStopTask != null)
                    {
                        eStopTask.Wait();
                    }
                }
                catch (Exception)
                {
                    ;
                }

               LogInfo("---===ADP SMoveRelative Finished.===---" +
                        Environment.NewLine + "[Result]:" + JsonConvert.SerializeObject(result));
            }
        }
        #endregion
    }
}
