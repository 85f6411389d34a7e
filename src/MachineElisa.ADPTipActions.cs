/*
 * Carries out tip commands for one arm of the ELISA machine: dropping tips, relative moves of the
 * tip Z axes, relative plunger moves turned into aspirate or dispense, and a tip-presence check.
 * The first three share one shape. Each starts with an HxResult set to Fail and checks connection,
 * initialization and emergency stop. It then maps the caller's arm id to a 1-based axis-set index
 * and validates the 1-based channel ids. It may start a background task that watches pause state,
 * runs the motion, and in finally cancels and awaits that task before logging the result.
 * ADPCheckTip skips the state checks and returns 0 or -1 instead of an HxResult.
 */
using Newtonsoft.Json;
using DriverLibrary;
using System.Linq;
using System;
using System.Threading;
using DriverLib.Engine.Properties;
using System.Collections.Generic;
using DriverManager;
using Linq = System.Linq.Enumerable;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MachineElisa()
        {
        }

        /// <summary>
        /// Drops the tips on the given channels through the tips component. Result becomes Success
        /// only when DropTip returns true. Every other path returns with Result still Fail and the
        /// reason in AlarmInfo. Exceptions, including a channel id outside the tip array, are
        /// caught and reported in AlarmInfo rather than thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = Resources.UnloadTipCommand + "，通道：" + JsonConvert.SerializeObject(channelId),
                Result = ResultType.Fail
            };
            bool stepOk = true;
            Task taskResume = null;
            var cts = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier call before this command begins.
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info("【指令开始执行】ADPUnloadTip:参数：" + JsonConvert.SerializeObject(channelId));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.NotInitialized;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EmergencyStop;
                    return result;
                }
                // FindIndex gives the position of armId in ArmIds, and adding 1 makes it a 1-based
                // index. For example, ArmIds {5, 7} with armId 7 gives 2, while an armId not in
                // the list gives -1 + 1 = 0.
                armId = ArmIds.FindIndex(armIdFilter => armIdFilter == armId) + 1;
                AxisSet axisSet = this._axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.AxisSetNotExist;
                    return result;
                }
                // The pause watcher starts before channelId is validated. An early return below
                // still passes through finally, which cancels and awaits the task.
                if (IsControlEnableInPause)
                    taskResume = Task.Factory.StartNew(
                            () =>
                                {
                                    this.WaitPauseByInvoke(cts, 200);
                                }, cts.Token);
                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = Resources.ParameterError + "：channelId";
                    return result;
                }
                // Channel ids are 1-based, so channel 1 maps to TipZAxes[0].
                stepOk = channelId != null && channelId.Length > 0
                             ? _tipsComp.DropTip(Linq.Select(channelId, cid => axisSet.TipZAxes[cid - 1]))
                             : false;
                if (!stepOk)
                {
                    result.AlarmInfo = Resources.DropTipFailed;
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
                // Cancels the token first so WaitPauseByInvoke can end, then waits for the task so
                // it does not outlive the command. Exceptions from Wait are swallowed so the
                // result is always logged.
                cts.Cancel();
                try
                {
                    if (taskResume != null)
                        taskResume.Wait();
                }
                catch (Exception)
                {
                }
                LogHelper.Info("【指令执行结束】ADPUnloadTip:结果：" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// Moves the selected tip axes by distance from where they stand now. Each target is the
        /// current position plus distance; for example, current 12.5 with distance -3 gives 9.5.
        /// The targets are range-checked before the pause watcher starts or anything moves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = Resources.ZMoveRelativeCommand + "，距离：" + distance,
                Result = ResultType.Fail
            };
            bool stepOk = true;
            Task taskResume = null;
            var cts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info("【指令开始执行】ADPZMoveRelative:参数：" + distance);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.NotInitialized;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EmergencyStop;
                    return result;
                }
                armId = ArmIds.FindIndex(armIdFilter => armIdFilter == armId) + 1;
                AxisSet axisSet = this._axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.AxisSetNotExist;
                    return result;
                }
                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = Resources.ParameterError + "：channelId";
                    return result;
                }
                List<AxisPos> axisPos = new List<AxisPos>();
                float[] distanceMove = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    // The position is read from TipAxes, the array also used for the range check
                    // and the absolute move below.
                    HXAxis hxAxis = this._tipsComp.GetAxis(axisSet.TipAxes[channelId[i] - 1]);
                    distanceMove[i] = hxAxis.CurrentPos + distance;
                    axisPos.Add(new AxisPos(axisSet.TipAxes[channelId[i] - 1], distanceMove[i]));
                }
                // On failure CheckTipPosIsInRange hands back a result carrying its alarm, which is
                // returned unchanged.
                if (!CheckTipPosIsInRange(axisPos, result, out result))
                    return result;
                if (IsControlEnableInPause)
                    taskResume = Task.Factory.StartNew(
                            () =>
                                {
                                    this.WaitPauseByInvoke(cts, 200);
                                }, cts.Token);
                var tips = Linq.Select(channelId, index => axisSet.TipAxes[index - 1]);
                // CheckSafeMoveZ picks the motion. With isAbsZ, only the selected tips move to
                // their own targets. With isZliege, every Z axis of the set moves to the
                // zAxisValues it supplies. If neither is set, the command fails with a parameter
                // error.
                this._tipsComp.CheckSafeMoveZ(tips, distanceMove, out bool isAbsZ, out List<int> upZndexes,
                                              out bool isZliege, out float[] zAxisValues);
                if (isAbsZ)
                {
                    // Registers the tips about to move before the motion starts.
                    SetCurrentMoveTipNames(tips, true);
                    stepOk = this._tipsComp.MoveAbsZ(tips, distanceMove, 30);
                }
                else if (isZliege)
                {
                    // This branch moves the whole TipZAxes set, so all of its names are
                    // registered, not only the selected channels.
                    SetCurrentMoveTipNames(axisSet.TipZAxes, true);
                    stepOk = this._tipsComp.MoveAbsZ(axisSet.TipZAxes, zAxisValues, 100);
                }
                else
                {
                    result.AlarmInfo = Resources.ZMoveFailed + "，" + Resources.ParameterError;
                    return result;
                }
                if (!stepOk)
                {
                    result.AlarmInfo = Resources.ZMoveFailed;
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
                cts.Cancel();
                try
                {
                    if (taskResume != null)
                        taskResume.Wait();
                }
                catch (Exception) { }
                LogHelper.Info("【指令执行结束】ADPZMoveRelative:结果：" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// Turns a relative plunger move into liquid handling. A positive distance aspirates that
        /// amount on each selected tip, a negative one dispenses its absolute value, and zero fails
        /// as a parameter error. For example, -20 dispenses 20 on each tip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            AlarmCodeType[] resultAlarmCodeTypes = null;
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = Resources.SMoveRelativeCommand + "，距离：" + distance,
                Result = ResultType.Fail
            };
            bool stepOk = true;
            Task taskResume = null;
            var cts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info("【指令开始执行】ADPSMoveRelative:参数：" + distance);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.NotInitialized;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EmergencyStop;
                    return result;
                }
                armId = ArmIds.FindIndex(armIdFilter => armIdFilter == armId) + 1;
                AxisSet axisSet = this._axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.AxisSetNotExist;
                    return result;
                }
                if (channelId == null || channelId.Length == 0)
                {
                    result.AlarmInfo = Resources.ParameterError + "：channelId";
                    return result;
                }
                List<AxisPos> axisPos = new List<AxisPos>();
                float[] distanceMove = new float[channelId.Length];
                for (int i = 0; i < channelId.Length; i++)
                {
                    HXTip hxTip = this._tipsComp.GetTip(axisSet.TipZAxes[channelId[i] - 1]);
                    // The target is the plunger position plus distance, and it must not exceed
                    // DropCurrentPos. For example, position 100, distance 50 and DropCurrentPos
                    // 140 gives 150, which is rejected. Every channel is checked before any
                    // motion, and the command stops at the first channel out of range.
                    distanceMove[i] = hxTip.PAxis.Position + distance;
                    axisPos.Add(new AxisPos(axisSet.TipZAxes[channelId[i] - 1], distanceMove[i]));
                    if (distanceMove[i] > hxTip.DropCurrentPos)
                    {
                        result.AlarmInfo = Resources.PositionOutOfRange + "：超出范围";
                        return result;
                    }
                }
                if (IsControlEnableInPause)
                    taskResume = Task.Factory.StartNew(
                            () =>
                                {
                                    this.WaitPauseByInvoke(cts, 200);
                                }, cts.Token);
                // Builds the tip names for the selected channels. Select is deferred, so GetTip
                // runs again each time tips is enumerated, including by Count below.
                var tips = Linq.Select(Linq.Select(channelId, index => this._tipsComp.GetTip(axisSet.TipZAxes[index - 1])),
                                       t => t.Name);
                SetCurrentMoveAxisNames(tips, true);
                // One amount per tip is passed, each equal to the absolute distance.
                if ((distance) > 0)
                    stepOk = this._tipsComp.Aspirate(out resultAlarmCodeTypes, tips, Enumerable.Repeat(distance, Enumerable.Count(tips)).ToArray(), false, true);
                else if ((distance) < 0)
                    stepOk = this._tipsComp.Dispense(out resultAlarmCodeTypes, tips, Enumerable.Repeat(-distance, Enumerable.Count(tips)).ToArray(), null, false);
                else
                {
                    result.AlarmInfo = Resources.ParameterError;
                    return result;
                }
                if (!stepOk)
                {
                    result.AlarmInfo = Resources.AspirateDispenseFailed;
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
                cts.Cancel();
                try
                {
                    if (taskResume != null)
                        taskResume.Wait();
                }
                catch (Exception) { }
                LogHelper.Info("【指令执行结束】ADPSMoveRelative:结果：" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// Checks tip presence on the given channels without the connection, initialization or
        /// emergency-stop checks. It returns 0 when CheckTipMound reports success, and -1 for an
        /// unknown arm, an arm index above ArmNum, null or empty channels, or a failed check.
        /// isExist is reported separately from the return code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            var result = -1;
            int currentArmId = -1;
            isExist = false;
            currentArmId = this.ArmIds.FindIndex(armIdFilter => armIdFilter == armId) + 1;
            var axisSet = this._axesComp.GetAxisSet(currentArmId);
            if (axisSet == null)
                return result;
            if (currentArmId > ArmNum)
                return result;
            if (channelId == null)
                return result;
            if (channelId.Length == 0)
                return result;
            bool isExistByMound = _tipsComp.CheckTipMound(channelId.Select(cid => axisSet.TipZAxes[cid - 1]), true, out isExist, out List<string> indexes);
            // The ternary wraps the whole OR, so isExist becomes true if the mound check found a
            // tip or if the returned index count differs from the channel count. For example, 4
            // channels with 3 indexes gives true.
            isExist = isExist || (indexes.Count != channelId.Length) ? true : false;
            if (isExistByMound)
                result = 0;
            else
            {
                result = -1;
            }
            return result;
        }
    }
}
