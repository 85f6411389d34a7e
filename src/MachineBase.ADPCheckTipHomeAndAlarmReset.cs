/*
 * Provides the arm-level operations of MachineBase: a relative move of an arm's S axis or of
 * selected tip channels, tip-presence checks, homing of a single axis, and clearing the alarm on a
 * single axis. Each public entry point turns the caller's arm ID into a 1-based position in ArmIds
 * and reads that arm's AxisSet from _axesComp. The move, home and alarm-reset paths then check
 * connection, initialization and emergency stop, in that order. They build an HxResult that stays
 * Fail until the last step, catch exceptions into AlarmInfo, and log both the call and its
 * outcome.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region X轴位移

        /// <summary>
        /// Moves the arm's aspirating axis by a signed distance and returns the outcome instead of
        /// throwing. On Choice models each listed channel moves through the tips component; on
        /// other models the single S axis moves through the axes component. The move can run beside
        /// a pause-watching task, which the finally block cancels and waits for.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = GetConnectInfo(), Result = ResultType.Fail };
            bool stepOk = true;
            Task pauseTask = null;
            var token = new CancellationTokenSource();
            // Clears any interrupt command left in this shared field by an earlier operation
            // before the new move starts.
            currentInterruptCammand = InterruptCammand.None;
            LogInformation($"ADPSMoveRelative={distance}");

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Language.Msg("未初始化");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Language.Msg("紧急停止状态");
                    return result;
                }

                // FindIndex gives the zero-based position of the ID and -1 when the ID is absent,
                // so +1 makes the position 1-based and turns an unknown ID into 0. For example,
                // with ArmIds {3, 5}, arm 5 becomes 2. This method has no ArmNum bound check,
                // unlike the check methods below.
                armId = ArmIds.FindIndex(id => id == armId) + 1;
                AxisSet axisSet = _axesComp[armId];
                if (axisSet == null)
                {
                    result.AlarmInfo = Language.Msg("该轴不支持");
                    return result;
                }

                // Both Choice variants address individual channels, so at least one channel ID is
                // required here; other models ignore channelId.
                if (Model == ModelType.Choice || Model == ModelType.Choice_SH)
                {
                    if (channelId == null || channelId.Length == 0)
                    {
                        result.AlarmInfo = Language.Msg("移液头ID不能为空");
                        return result;
                    }

                    List<AxisPos> axisPoses = new List<AxisPos>();
                    float[] targetPos = new float[channelId.Length];
                    for (int i = 0; i < channelId.Length; i++)
                    {
                        // Channel IDs are 1-based: channel 1 maps to axisSet.Tips[0]. An ID
                        // outside the Tips range throws, and the catch block reports that
                        // exception.
                        HXTip tip = _tipsComp[axisSet.Tips[channelId[i] - 1]];
                        targetPos[i] = tip.Position + distance;
                        axisPoses.Add(new AxisPos(axisSet.Tips[channelId[i] - 1], targetPos[i]));
                        // Each channel's target is its current position plus distance. Position
                        // 100, distance 50 and HostAxisPlace 120 give 150 > 120, so the call
                        // fails. The first channel over its limit stops the call before any motion
                        // starts.
                        if (targetPos[i] > tip.HostAxisPlace)
                        {
                            result.AlarmInfo = Language.Msg("超过最大限定距离");
                            return result;
                        }
                    }

                    // The pause watcher starts only when pausing is enabled, and it shares the
                    // token that the finally block cancels.
                    if (IsControlEnableInPause)
                        pauseTask = Task.Factory.StartNew(Pause, token.Token);
                    // This is a deferred LINQ query, so each enumeration below
                    // (SetCurrentMoveAxisNames, Count, Aspirate or Dispense) re-reads _tipsComp.
                    var names = channelId.Select(i => _tipsComp[axisSet.Tips[i - 1]]).Select(tip => tip.TipName);
                    SetCurrentMoveAxisNames(names, true);
                    // The sign picks the operation: a positive distance aspirates by that amount
                    // per channel, and a negative one dispenses its magnitude, so -20 dispenses
                    // 20. Zero is rejected here, after the pause task and axis names are already
                    // set, and the finally block still cleans up.
                    if (distance > 0)
                        stepOk = _tipsComp.Aspirate(out _, names, Enumerable.Repeat(distance, names.Count()).ToArray(), false, true);
                    else if (distance < 0)
                        stepOk = _tipsComp.Dispense(out _, names, Enumerable.Repeat(-distance, names.Count()).ToArray(), null, false);
                    else
                    {
                        result.AlarmInfo = Language.Msg("距离不能等于0");
                        return result;
                    }

                    // A false result from aspirate or dispense is reported with the motion-timeout
                    // message.
                    if (!stepOk)
                    {
                        result.AlarmInfo = Language.Msg("运动超时");
                        return result;
                    }
                }
                else
                {
                    HXAxis axis = _axesComp[axisSet.S];
                    List<AxisPos> axisPoses = new List<AxisPos>();
                    axisPoses.Add(new AxisPos(axisSet.S, axis.Position + distance));
                    // CheckAxisPosIsInRange fills the alarm into result itself, so on false the
                    // method returns that result unchanged.
                    if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                        return result;

                    if (IsControlEnableInPause)
                        pauseTask = Task.Factory.StartNew(() => WaitPause(), token.Token);
                    SetCurrentMoveAxisNames(new[] { axisSet.S }, true);
                    // A false result from the axis move is reported below as a motion timeout.
                    stepOk = _axesComp.Pline(axisSet.S, distance, 100, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = Language.Msg("运动超时");
                        return result;
                    }
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including a bad channel index, comes back as its full text in
                // AlarmInfo with Result still Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling first lets the pause task end. Waiting on a task that was cancelled
                // or faulted throws, and that exception is swallowed so the result is still logged
                // and returned.
                token.Cancel();
                try
                {
                    pauseTask?.Wait();
                }
                catch (Exception)
                {
                }

                LogInformation($"ADPSMoveRelative={result.Result}");
            }
        }

        /// <summary>
        /// Checks tip presence for the whole arm. It returns 0 when the check ran and -1 when the
        /// arm is unsupported, the channel list is missing on Choice models, or the check did not
        /// run. isExist holds the finding and defaults to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            isExist = false;
            bool mounted = false;
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp[armId];
            // Besides a null AxisSet, a mapped position above ArmNum is also rejected.
            if (axisSet == null || armId > ArmNum)
                return -1;

            bool checkRan;
            if (Model == ModelType.Choice || Model == ModelType.Choice_SH)
            {
                if (channelId == null || channelId.Length == 0)
                    return -1;

                checkRan = _tipsComp.CheckTipMound(channelId.Select(id => axisSet.Tips[id - 1]), true, out mounted, out List<string> tipNames);
                // isExist is true if a tip reads as mounted, or if the number of returned tip
                // names differs from the number of requested channels. With 4 channels and 3 names
                // it is true even when mounted is false.
                isExist = mounted || tipNames.Count != channelId.Length;
            }
            else
            {
                // Non-Choice models check the S axis alone and ignore channelId.
                checkRan = _tipsComp.CheckTipMound(axisSet.S, true, out mounted);
                isExist = mounted;
            }

            return checkRan ? 0 : -1;
        }

        /// <summary>
        /// Per-channel variant: isExist gets one flag per requested channel from CheckTipMound. It
        /// stays null when the arm or channel list is rejected, and the return codes match the
        /// single-flag overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int ADPCheckTip(int armId, out bool[] isExist, int[] channelId = null)
        {
            isExist = null;
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp[armId];
            if (axisSet == null || armId > ArmNum)
                return -1;

            if (channelId == null || channelId.Length == 0)
                return -1;

            bool checkRan = _tipsComp.CheckTipMound(channelId.Select(id => axisSet.Tips[id - 1]), out isExist);
            return checkRan ? 0 : -1;
        }
        #endregion X轴
        /// <summary>
        /// 移动单轴回机械原点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual HxResult AxisHome(string axisName)
        {
            // Uses the same connection, initialization and emergency-stop guards as the relative
            // move, then homes the one named axis. A false result from HomeMove is reported as a
            // motion timeout.
            SetLanguage();
            HxResult result = new HxResult() { Information = GetConnectInfo(), Result = ResultType.Fail };
            bool homeOk = true;
            LogInformation($"AxisHome({axisName})");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Language.Msg("未初始化");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Language.Msg("紧急停止状态");
                    return result;
                }

                homeOk = _axesComp.HomeMove(new[] { axisName });
                if (!homeOk)
                {
                    result.AlarmInfo = Language.Msg("运动超时");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                LogInformation($"AxisHome={result.Result}");
            }
        }

        #region 回原点

        /// <summary>
        /// channelId is ignored; homing always targets the arm's S axis. An unsupported arm puts
        /// its message in Information rather than AlarmInfo and never reaches the connection checks
        /// in AxisHome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPSHome(int armId, int[] channelId = null)
        {
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp[armId];
            if (axisSet == null || armId > ArmNum)
                return new HxResult() { Information = Language.Msg("该轴不支持"), Result = ResultType.Fail };
            return AxisHome(axisSet.S);
        }

        /// <summary>
        /// Same arm mapping and rejection as ADPSHome, but homes the X axis.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPXHome(int armId)
        {
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp[armId];
            if (axisSet == null || armId > ArmNum)
                return new HxResult() { Information = Language.Msg("该轴不支持"), Result = ResultType.Fail };
            return AxisHome(axisSet.X);
        }

        /// <summary>
        /// Homes the arm's Y axis; channelId is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPYHome(int armId, int[] channelId = null)
        {
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp[armId];
            if (axisSet == null || armId > ArmNum)
                return new HxResult() { Information = Language.Msg("该轴不支持"), Result = ResultType.Fail };
            return AxisHome(axisSet.Y);
        }

        /// <summary>
        /// Homes the arm's Z axis; channelId is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPZHome(int armId, int[] channelId = null)
        {
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp[armId];
            if (axisSet == null || armId > ArmNum)
                return new HxResult() { Information = Language.Msg("该轴不支持"), Result = ResultType.Fail };
            return AxisHome(axisSet.Z);
        }

        #endregion

        #region 解除

        /// <summary>
        /// 单轴警报解除
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual HxResult AxisAlarmReset(string axisName)
        {
            // Runs the shared connection, initialization and emergency-stop guards, then clears
            // the alarm on one named axis and returns the outcome without throwing.
            SetLanguage();
            HxResult result = new HxResult() { Information = GetConnectInfo(), Result = ResultType.Fail };
            LogInformation($"AxisAlarmReset({axisName})");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Language.Msg("未初始化");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Language.Msg("紧急停止状态");
                    return result;
                }

                // A false result from the reset is reported with the same motion-timeout message
                // key used by the move and home paths.
                bool resetOk = _axesComp.AxisAlarmReset(axisName);
                if (!resetOk)
                {
                    result.AlarmInfo = Language.Msg("运动超时");
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                LogInformation($"AxisAlarmReset={result.Result}");
            }
        }
        #endregion
    }
}
