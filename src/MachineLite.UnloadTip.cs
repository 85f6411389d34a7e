/*
 * Implements the arm operations for unloading tips and for relative moves on a single axis. The
 * four HxResult methods share one wrapper: they build a result that starts as Fail, clear the
 * shared interrupt command, and check the connection, initialisation and emergency-stop flags.
 * They then map the caller's arm id to a 1-based arm number through ArmIds, fetch that arm's
 * AxisSet and do the work through _axesComp and _tipsComp. A finally block stops the animateAlarm
 * task, waits for it and logs the result. ADPCheckTip has none of this wrapper and returns a plain
 * integer code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineLite: MachineBase
    {
        /// <summary>
        /// 卸头
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override HxResult UnloadTip(UnloadTipsMParam param)
        {
            SetLanguage();
            // The result is Fail from the start, so each early return below only has to fill
            // AlarmInfo; Success is set in just one place, after the last step has passed.
            HxResult result = new HxResult() { Information = Resources.STANDARD_MACHINE_PARAM_ERROR + param.armId.ToString(), Result = ResultType.Fail };
            bool isSuccess = true;
            bool hasTip = false;
            Task animateAlarmTask = null;
            CancellationTokenSource cancellationTokenSourceForAnimateAlarm = new CancellationTokenSource();
            // Clears the shared interrupt command before any check or motion in this call.
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info("UnloadTip param:" + JsonConvert.SerializeObject(param));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.MACHINE_NOT_INITIALIZE;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_PRESS;
                    return result;
                }
                // FindIndex returns -1 when the id is absent, so an unknown id becomes 0. For
                // example, with ArmIds [5, 7], armId 7 gives index 1 and armNo 2.
                int armNo = ArmIds.FindIndex(c => c == param.armId) + 1;
                AxisSet axisSet = _axesComp.GetAxis(armNo);

                // An id past the configured ArmNum is rejected here even if GetAxis returned an
                // AxisSet for it.
                if (axisSet == null || armNo > ArmNum)
                {
                    result.AlarmInfo = Resources.ARM_OR_AXIS_NOT_FIND;
                    return result;
                }

                // Requires disTransY <= disLoadFromTipY. Step 1 and step 4 park the axis at
                // disTransY, and step 2 takes it to disLoadFromTipY.
                if (param.disTransY > param.disLoadFromTipY)
                {
                    result.AlarmInfo = Resources.DIS_TRANS_Y_BIGGER_LOAD_FROM_TIP_Y;
                    return result;
                }
                //判断目标点是否在有效行程内
                List<AxisPos> axis = new List<AxisPos>();
                axis.Add(new AxisPos(axisSet.SXAxis, param.transXPos));
                axis.Add(new AxisPos(axisSet.SYAxis, param.transYPos));
                axis.Add(new AxisPos(axisSet.SZAxis, param.disLoadFromTipY));
                // The out argument replaces result. On failure, the method returns whatever the
                // range check wrote into it.
                if (!CheckAxisPosIsInRange(axis, result, out result))
                {
                    return result;
                }

                // In this method the alarm animation starts without the IsControlEnableInPause
                // condition the ADP methods use, and only after every check has passed.
                animateAlarmTask = Task.Factory.StartNew(animateAlarm, cancellationTokenSourceForAnimateAlarm.Token);

                //1、移动FB轴到轨道
                HXAxis fbAxis = _axesComp.Axes.First(f => f.Name == axisSet.SZAxis);
                float curFbAxisPos = fbAxis.CurPostion;
                // The axis is moved only when it is above disTransY by more than 0.01. For
                // example, at 50 with disTransY 20 it moves, at 20.005 it stays, and at 10 it
                // stays.
                if (curFbAxisPos > param.disTransY && Math.Abs(curFbAxisPos - param.disTransY) > 0.01)
                {
                    // Each motion step names its axes just before moving. Here that is only the
                    // axis that SoftMove below drives.
                    SetCurrentMoveAxisNames(new string[] { axisSet.SZAxis }, true);
                    isSuccess = _axesComp.SoftMove(axisSet.SZAxis, param.disTransY, 100, true, timeout: 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = Resources.MOVE_ERROR;
                        return result;
                    }

                    // The interrupt state is checked after each completed step, so a pending
                    // interrupt ends the sequence between steps. The returned result is the one
                    // the helper produced.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //2、移动X和Y轴到小枪头上方
                SetCurrentMoveAxisNames(new string[] { axisSet.SXAxis, axisSet.SYAxis, axisSet.SZAxis }, true);
                // One SoftMove call drives X, Y and the axis to the transfer position, with the
                // axis going to disLoadFromTipY.
                isSuccess = _axesComp.SoftMove(axisSet.SXAxis, axisSet.SYAxis, axisSet.SZAxis,param.transXPos, param.transYPos, param.disLoadFromTipY, 100, true);
                if (!isSuccess)
                {
                    result.AlarmInfo = Resources.MOVE_XYZ_ERROR;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //3、卸枪头
                isSuccess = _tipsComp.UnloadTip(axisSet.name);
                // The tip is released by the tips component, which is keyed by the arm name; no
                // axis move is involved in this step.
                if (!isSuccess)
                {
                    result.AlarmInfo = Resources.UNLOAD_TIP_ERROR;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //4、移动FB轴到缓存高度
                SetCurrentMoveAxisNames(new string[] { axisSet.SZAxis }, true);
                // Unlike step 1, this move runs whatever the current position is, so the axis ends
                // at disTransY.
                isSuccess = _axesComp.SoftMove(axisSet.SZAxis, param.disTransY, 100, true, timeout: 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = Resources.MOVE_ERROR;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //5、检查枪头
                isSuccess = _tipsComp.CheckTipMound(axisSet.name, false, ref hasTip);
                // hasTip starts false, so success needs both the call to succeed and the call to
                // set hasTip to true; anything else is reported as CHECK_TIP_ERROR.
                if (!isSuccess || !hasTip)
                {
                    result.AlarmInfo = Resources.CHECK_TIP_ERROR;
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including one from First when no axis has the SZAxis name,
                // becomes a failed result carrying the full exception text.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every return path, early ones included. It cancels the alarm first and
                // then waits for the task, so the animation has stopped before the method returns.
                StopAnimateAlarm(cancellationTokenSourceForAnimateAlarm);
                try
                {
                    // An exception while waiting is swallowed, so the result below is still logged
                    // and returned unchanged.
                    if (animateAlarmTask != null) IAsyncResultExtensions.WaitAsyncResultFinish(animateAlarmTask);
                }
                catch (Exception e)
                {

                }
                LogHelper.Info(Resources.UNLOAD_TIP_RESULT + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// 机械臂卸热切枪头
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        public override HxResult ADPUnloadTip(int armId,int[] channelId = null)
        {
            SetLanguage();
            // channelId is used only in this text and in the log line; the unload below does not
            // take it.
            HxResult result = new HxResult() { Information = Resources.ADP_UNLOAD_TIP_PARAM + ";channelId=" + JsonConvert.SerializeObject(channelId), Result = ResultType.Fail };
            Task animateAlarmTask = null;
            CancellationTokenSource cancellationTokenSourceForAnimateAlarm = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info("ADPUnloadTip channelId:" + JsonConvert.SerializeObject(channelId));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.MACHINE_NOT_INITIALIZE;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_PRESS;
                    return result;
                }
                // armId is overwritten with the 1-based arm number. Unlike UnloadTip, there is no
                // ArmNum bound check here.
                armId = ArmIds.FindIndex(c => c == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxis(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.ARM_OR_AXIS_NOT_FIND;
                    return result;
                }
                // The alarm task exists only when IsControlEnableInPause is set; otherwise the
                // null check in finally skips the wait.
                if (IsControlEnableInPause) animateAlarmTask = Task.Factory.StartNew(animateAlarm, cancellationTokenSourceForAnimateAlarm.Token);

                // The arm name is registered as the moving name here, not an axis name from the
                // set.
                SetCurrentMoveAxisNames(new string[] { axisSet.name }, true);
                // There are no range checks, motions or interrupt checks: the whole operation is
                // this single unload call.
                bool isSuccesss = _tipsComp.UnloadTip(axisSet.name);
                if (!isSuccesss)
                {
                    result.AlarmInfo = Resources.UNLOAD_TIP_ERROR;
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
                StopAnimateAlarm(cancellationTokenSourceForAnimateAlarm);
                try
                {
                    if (animateAlarmTask != null) IAsyncResultExtensions.WaitAsyncResultFinish(animateAlarmTask);
                }
                catch (Exception e)
                {

                }
                LogHelper.Info(Resources.UNLOAD_TIP_RESULT + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Moves the arm's SZAxis by a signed distance from its current position, after checking
        /// the resulting target against the axis range. The wrapper is the same as in ADPUnloadTip,
        /// and channelId is unused.
        /// </summary>
        protected override HxResult ADPZMoveRelative(int armId, float distance,int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = Resources.ZMOVERELATIVE_PARAM + String.Format(", distance = {0}", distance), Result = ResultType.Fail };
            Task animateAlarmTask = null;
            CancellationTokenSource cancellationTokenSourceForAnimateAlarm = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info(String.Format(Resources.START_ZMOVERELATIVE, distance));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.MACHINE_NOT_INITIALIZE;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_PRESS;
                    return result;
                }
                armId = ArmIds.FindIndex(c => c == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxis(armId);

                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.ARM_OR_AXIS_NOT_FIND;
                    return result;
                }
                // If GetAxisOrNull returns null, reading CurPostion throws, and the catch turns
                // that into a failed result.
                HXAxis axis = _axesComp.GetAxisOrNull(axisSet.SZAxis);
                List<AxisPos> axisPositions = new List<AxisPos>();
                // The absolute target is current + distance. For example, at 12.5 with distance
                // -3, the range check sees 9.5.
                axisPositions.Add(new AxisPos(axisSet.SZAxis, axis.CurPostion + distance));
                //判断目标点是否在有效行程内
                if (!CheckAxisPosIsInRange(axisPositions, result, out result)) return result;

                if (IsControlEnableInPause) animateAlarmTask = Task.Factory.StartNew(animateAlarm, cancellationTokenSourceForAnimateAlarm.Token);

                SetCurrentMoveAxisNames(new string[] { axisSet.SZAxis }, true);
                // RelativeMove is passed the offset, not the checked target. Speed is 30 here
                // against 100 in ADPSMoveRelative.
                bool isSuccess = _axesComp.RelativeMove(axisSet.SZAxis, distance, 30, true);
                if (!isSuccess)
                {
                    result.AlarmInfo = Resources.RELATIVE_MOVE_ERROR;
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
                StopAnimateAlarm(cancellationTokenSourceForAnimateAlarm);
                try
                {
                    if (animateAlarmTask != null) IAsyncResultExtensions.WaitAsyncResultFinish(animateAlarmTask);
                }
                catch (Exception e)
                {

                }
                LogHelper.Info(Resources.ZMOVERELATIVE_RESULT + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Same flow as ADPZMoveRelative, but it moves the axis whose name is the AxisSet's own
        /// name rather than SZAxis.
        /// </summary>
        protected override HxResult ADPSMoveRelative(int armId, float distance,int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = Resources.SMOVERELATIVE_PARAM + String.Format(", distance = {0}", distance), Result = ResultType.Fail };
            Task animateAlarmTask = null;
            CancellationTokenSource cancellationTokenSourceForAnimateAlarm = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.Info(String.Format(Resources.START_SMOVERELATIVE,distance));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.MACHINE_NOT_INITIALIZE;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_PRESS;
                    return result;
                }
                armId = ArmIds.FindIndex(c => c == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxis(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.ARM_OR_AXIS_NOT_FIND;
                    return result;
                }
                var currentAxis = _axesComp.GetAxisOrNull(axisSet.name);
                List<AxisPos> axisPositions = new List<AxisPos>();
                // The target is the current position plus distance. For example, at 40 with
                // distance 5, the value checked is 45.
                axisPositions.Add(new AxisPos(axisSet.name, currentAxis.CurPostion + distance));
                //判断目标点是否在有效行程内
                if (!CheckAxisPosIsInRange(axisPositions, result, out result)) return result;

                if (IsControlEnableInPause) animateAlarmTask = Task.Factory.StartNew(animateAlarm, cancellationTokenSourceForAnimateAlarm.Token);

                SetCurrentMoveAxisNames(new string[] { axisSet.name }, true);
                // The axis may have moved between reading CurPostion and this call; the range
                // check covered only the position read above.
                bool isSuccess = _axesComp.RelativeMove(axisSet.name, distance, 100, true);
                if (!isSuccess)
                {
                    result.AlarmInfo = Resources.RELATIVE_MOVE_ERROR;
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
                StopAnimateAlarm(cancellationTokenSourceForAnimateAlarm);
                try
                {
                    if (animateAlarmTask != null) IAsyncResultExtensions.WaitAsyncResultFinish(animateAlarmTask);
                }
                catch (Exception e)
                {

                }
                LogHelper.Info(Resources.SMOVERELATIVE_RESULT + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        ///  检查卸针器中枪头是否存在
        /// </summary>
        /// <returns></returns>
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            int returnResult;
            isExist = false;
            bool isLoadTip = false;
            // The same 1-based mapping as the other methods; an unknown id becomes 0 and is left
            // to GetAxis and the ArmNum bound.
            armId = ArmIds.FindIndex(c => c == armId) + 1;
            AxisSet axisSet = _axesComp.GetAxis(armId);
            if (axisSet == null || armId > ArmNum)
            {
                returnResult = -1;
            }
            else
            {
                // Passes true as the flag argument, where UnloadTip passes false.
                bool isLoad = _tipsComp.CheckTipMound(axisSet.name, true, ref isLoadTip);
                // isExist is copied even when the call fails, so callers should read it only when
                // the return value is 0.
                isExist = isLoadTip;
                returnResult = isLoad ? 0 : -1;
            }

            return returnResult;
        }
    }
}
