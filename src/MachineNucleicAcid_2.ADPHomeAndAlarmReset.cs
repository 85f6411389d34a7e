/*
 * Implements the no-tip (ADP) homing and alarm-reset operations of MachineNucleicAcid_2. The two
 * homing methods follow one path: set the language, build a failing result carrying device
 * information, refuse to act when disconnected, uninitialized or emergency-stopped, map the
 * caller's arm id to a 1-based index, look up its axis set, then hand the move to _tipsComp. A
 * finally block logs the result as JSON on every exit. The three alarm-reset methods always report
 * "not supported" and do not touch the hardware.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        #region 无尖
        /// <summary>
        /// 无尖头复位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPYHome(int armId, int[] channelId = null)
        {
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure. Only the
            // final success path changes it.
            HxResult result = new HxResult() { Information = GetDeviceInformation(), Result = ResultType.Fail };
            LogHelper.Info($"建行--> ADP 枪头轴复位振镜复位,armId:{armId}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Engine.Properties.Resources.InfoNotInitialized;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Properties.Resources.InfoEMGStop;
                    return result;
                }
                // FindIndex gives the position in ArmIds, so with ArmIds [5, 7] an armId of 7
                // becomes 2. An id not in the list gives -1 + 1 = 0, which is passed on to
                // GetAxisSet unchanged.
                armId = ArmIds.FindIndex(x => x == armId) + 1;
                var axis = _axesComp.GetAxisSet(armId);
                // Besides the null check, this also rejects an index above ArmNum. The Z homing
                // method checks only for null.
                if (axis == null || armId > ArmNum)
                {
                    result.AlarmInfo = Properties.Resources.InfoParamsIDError;
                    return result;
                }
                // HomeY takes no arm or channel argument, so channelId plays no part in Y homing.
                bool success  = _tipsComp.HomeY();
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.InfoMethodFail;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. The caller gets a failed result holding the full
                // exception text.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Because this is a finally block, it also runs after each early return, so the
                // log records the final state of the result, failures included.
                LogHelper.Info("ADP 枪头轴复位振镜复位" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// 无尖头Z复位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPZHome(int armId, int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = GetDeviceInformation(), Result = ResultType.Fail };
            LogHelper.Info($"建行--> ADP 枪头轴Z复位,armId:{armId}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Engine.Properties.Resources.InfoNotInitialized;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Properties.Resources.InfoEMGStop;
                    return result;
                }
                armId = ArmIds.FindIndex(x => x == armId) + 1;
                AxisSet axis = _axesComp.GetAxisSet(armId);
                if (axis == null)
                {
                    result.AlarmInfo = Properties.Resources.InfoParamsIDError;
                    return result;
                }
                // Z homing needs at least one channel. A null or empty array fails here, before
                // any motion.
                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = Properties.Resources.InfoParamsError + "ADP";
                    return result;
                }
                // Each channel number is wrapped in an HXTip and mapped to its Z axis. The query
                // is deferred, so it runs when HomeZ enumerates it, and any error from the HXTip
                // constructor is still caught below.
                var tips = channelId.Select(x => new DriverLibrary.HXTip(x)).Select(x => x.AxisZ);
                bool success = _tipsComp.HomeZ(tips);
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.InfoMethodFail;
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
                LogHelper.Info("ADP 枪头Z轴复位" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// 无尖报警复位（不支持）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPSAlarmReset(int armId, int[] channelId = null) 
        {
            SetLanguage();
            // No connection or initialization checks and no logging happen here, and Information
            // is left unset. The call always returns Fail.
            return new HxResult() { Result = ResultType.Fail, AlarmInfo = Engine.Properties.Resources.InfoNotSupport };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPYAlarmReset(int armId, int[] channelId = null)
        {
            SetLanguage();
            // Same unconditional "not supported" failure as the other alarm resets.
            return new HxResult() { Result = ResultType.Fail, AlarmInfo = Engine.Properties.Resources.InfoNotSupport };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPZAlarmReset(int armId, int[] channelId = null)
        {
            SetLanguage();
            // Same unconditional "not supported" failure. The armId and channelId arguments are
            // ignored.
            return new HxResult() { Result = ResultType.Fail, AlarmInfo = Engine.Properties.Resources.InfoNotSupport };
        }
        #endregion 无尖
    }
}
