/*
 * Runs single manual actions on one arm of the machine: dropping tips, and relative moves on X, Y,
 * Z and the S axis. The public direction methods only flip the sign of the distance and forward to
 * a shared relative-move method per axis. Each worker method follows the same steps. It first
 * checks connection, initialization and emergency stop. It then maps armId to an axis set,
 * range-checks the target and optionally starts a watcher task tied to a CancellationTokenSource.
 * Finally it moves, and always cleans up and logs in finally. Failures are reported through the
 * returned HxResult rather than thrown.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 运动控制方法

        /// <summary>
        /// 卸针
        /// </summary> 
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {

            // result starts as Fail with a parameter message in Information. Every early return
            // hands back this same object with only AlarmInfo filled in, and Result becomes
            // Success only after the drop reports success.
            HxResult result = null;
            CancellationTokenSource cts = null;
            Task semaphoreCheckTask = null;
            bool isOk = true;

            // Clears any interrupt command left from a previous call before this action starts.
            currentInterruptCammand = InterruptCammand.None;
            SetLanguage();
            result = new HxResult()
            {
                Information = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "channelId:", channelId),
                Result = ResultType.Fail
            };


            // cts is created before the try so that finally can always pass it to
            // ShutDownSemaphore, even when a guard returns early.
            cts = new CancellationTokenSource();
            ConsoleProcInf(StringExtension.ConcatStr("ADPUnloadTip channelId:", channelId));
            try
            {
                // The guards run in a fixed order: connection, then initialization, then emergency
                // stop. The first one that fails sets AlarmInfo, and no axis is touched.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = LangResource.Instance.NoReady;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LangResource.Instance.IsEMGStop;
                    return result;
                }

                AxisSet axis;
                int newArmId = armId;
                // armId is a value stored in ArmIds, not an index; its zero-based position plus
                // one selects the axis set. For example, ArmIds {3, 7} with armId 7 gives 2, while
                // an armId not in the list gives -1 + 1 = 0.
                newArmId = ArmIds.FindIndex(i => i == armId) + 1;
                axis = _axesComp.GetAxisSet(newArmId);
                if (axis == null)
                {
                    result.AlarmInfo = LangResource.Instance.AxisSetIsNull;
                    return result;
                }

                // When IsControlEnableInPause is set, a watcher task runs during the action and
                // calls SetDOUTSrvEStop(false) from WaitEStopOutFinish, bound to cts. Here it
                // starts before channelId is validated, so an empty channelId still starts it and
                // finally still shuts it down.
                if (IsControlEnableInPause)
                    semaphoreCheckTask = IOComp.Instance.WaitEStopOutFinish(new Action(delegate ()
                    {
                        SetDOUTSrvEStop(false);
                    }), cts.Token);

                // Both Choice models drop tips per channel on the regular axes; every other model
                // drops on the single gantry axis.
                if ((Model == ModelType.Choice) || (Model == ModelType.Choice_SH))
                {
                    if (channelId == null || channelId.Length == 0)
                    {
                        result.AlarmInfo = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "channelId:", "");
                        return result;
                    }

                    // Channel numbers are 1-based: channel 1 maps to _RegularAxes[0], so channelId
                    // {1, 3} drops on the first and third regular axes. A channel above the axis
                    // count throws, which the catch turns into a failed result.
                    if (channelId != null && channelId.Length != 0)
                        isOk = _tipsComp.DropTip(channelId.Select(i => axis._RegularAxes[i - 1]));
                    else
                        isOk = false;
                }
                else
                {
                    // Only this gantry path registers the moving axis before the drop; the Choice
                    // path calls DropTip without registering one.
                    SetCurrentMoveAxisNames(new string[] { axis._GantryAxis }, true);
                    isOk = _tipsComp.DropTip(axis._GantryAxis);
                }

                if (!isOk)
                {
                    result.AlarmInfo = LangResource.Instance.DeviceActionFail;
                    return result;
                }

                // Reached only when DropTip returned true.
                result.Result = ResultType.Success;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying the full exception text instead
                // of propagating to the caller.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The semaphore is shut down first and the watcher task disposed after it. Errors
                // from disposal are swallowed so that the log line below still runs.
                ShutDownSemaphore(cts);
                try
                {
                    if (semaphoreCheckTask != null)
                        DisposeTask(semaphoreCheckTask);
                }
                catch (Exception ex) { }

                // Logs the final result on every path, including early returns and exceptions.
                ConsoleProcInf(StringExtension.ConcatStr(LangResource.Instance.ADPUnloadTip, "=", result));
            }

        }



        /// <summary>
        /// X轴移动
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance">运动的距离</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult XMoveLeft(int armId, float distance)
        {
            // Left is negative X by default, and IsReverseX flips the sign. With distance 5,
            // XMoveRelative receives -5 normally and +5 when reversed. A negative distance is not
            // rejected and simply moves the other way.
            return XMoveRelative(armId, -distance * (IsReverseX ? -1 : 1));
        }

        /// <summary>
        /// X轴从左往右移动
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance">移动距离</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult XMoveRight(int armId, float distance)
        {
            // Mirror of XMoveLeft: distance 5 gives +5, or -5 when IsReverseX is set.
            return XMoveRelative(armId, distance * (IsReverseX ? -1 : 1));
        }

        /// <summary>
        /// Y移动
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult ADPYMoveForward(int armId, float distance)
        {
            // Forward is positive Y unless IsReverseY is set. For example, distance 3 becomes -3
            // on a reversed machine.
            return ADPYMoveRelative(armId, distance * (IsReverseY ? -1 : 1));
        }

        /// <summary>
        /// Y后移
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult ADPYMoveBackward(int armId, float distance)
        {
            // Backward negates the forward sign rule, so with IsReverseY set a distance of 3
            // becomes +3.
            return ADPYMoveRelative(armId, -distance * (IsReverseY ? -1 : 1));
        }

        /// <summary>
        /// Up is negative Z: ADPZUp with distance 10 asks ADPZMoveRelative for -10, while ADPZDown
        /// passes the distance unchanged. Channel selection and model handling all happen in
        /// ADPZMoveRelative.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult ADPZUp(int armId, float distance, int[] channelId = null)
        {
            return ADPZMoveRelative(armId, -distance, channelId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HxResult ADPZDown(int armId, float distance, int[] channelId = null)
        {
            return ADPZMoveRelative(armId, distance, channelId);
        }

        /// <summary>
        /// Aspirate is a positive relative move through ADPSMoveRelative; ADPDispense sends the
        /// same distance negated.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult ADPAspirate(int armId, float distance, int[] channelId = null)
        {
            return ADPSMoveRelative(armId, distance, channelId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult ADPDispense(int armId, float distance, int[] channelId = null)
        {
            return ADPSMoveRelative(armId, -distance, channelId);
        }
        #endregion


        /// <summary>
        /// X轴移动
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance">移动距离</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual HxResult XMoveRelative(int armId, float distance)
        {
            HxResult result = null;
            CancellationTokenSource cts = null;
            Task semaphoreCheckTask = null;

            currentInterruptCammand = InterruptCammand.None;
            SetLanguage();

            // As in ADPUnloadTip, Information holds the requested distance and Result stays Fail
            // unless the move returns true.
            result = new HxResult()
            {
                Information = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "distance:", distance),
                Result = ResultType.Fail
            };

            cts = new CancellationTokenSource();
            ConsoleProcInf(StringExtension.ConcatStr("XMoveRelative distance:", distance));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = LangResource.Instance.NoReady;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = LangResource.Instance.IsEMGStop;
                    return result;
                }

                int newArmId = armId;
                newArmId = ArmIds.FindIndex(i => i == armId) + 1;
                AxisSet axis = _axesComp.GetAxisSet(newArmId);
                if (axis == null)
                {
                    result.AlarmInfo = LangResource.Instance.AxisSetIsNull;
                    return result;
                }
                // The range check uses the axis's TargetPos plus distance rather than a measured
                // position. For example, TargetPos 120 with distance -20 checks 100.
                HXAxis xAxis = _axesComp.GetAxis(axis.XName);

                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(axis.XName, xAxis.TargetPos + distance));
                // CheckAxisPosIsInRange may replace result through its out parameter. When it
                // returns false, that object is returned as is and nothing moves.
                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                    return result;

                // The watcher starts only after the range check passes. An out-of-range request
                // therefore leaves semaphoreCheckTask null, and finally skips DisposeTask.
                if (IsControlEnableInPause)
                    semaphoreCheckTask = IOComp.Instance.WaitEStopOutFinish(new Action(delegate ()
                    {
                        SetDOUTSrvEStop(false);
                    }), cts.Token);

                // The X axis is registered as the moving axis before the synchronous relative
                // move. The move uses the same fixed arguments, 30 and true, as the Y and gantry Z
                // moves, and returns false on failure.
                SetCurrentMoveAxisNames(new string[] { axis.XName }, true);
                bool isOk = _axesComp.MoveRelativeSingleSync(axis.XName, distance, 30, true);

                if (!isOk)
                {
                    result.AlarmInfo = LangResource.Instance.DeviceActionFail;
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
                ShutDownSemaphore(cts);
                try
                {
                    if (semaphoreCheckTask != null)
                        DisposeTask(semaphoreCheckTask);
                }
                catch (Exception ex) { }

                // The log uses the XMoveLeft text even when the call came through XMoveRight.
                ConsoleProcInf(StringExtension.ConcatStr(LangResource.Instance.XMoveLeft, "=", result));
            }
        }

        /// <summary>
        /// Y运动
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual HxResult ADPYMoveRelative(int armId, float distance)
        {
            HxResult result = null;
            CancellationTokenSource cts = null;
            Task semaphoreCheckTask = null;

            currentInterruptCammand = InterruptCammand.None;
            SetLanguage();

            result = new HxResult()
            {
                Information = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "distance:", distance),
                Result = ResultType.Fail
            };
            cts = new CancellationTokenSource();
            ConsoleProcInf(StringExtension.ConcatStr("ADPYMoveRelative distance:", distance));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = LangResource.Instance.NoReady;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LangResource.Instance.IsEMGStop;
                    return result;
                }

                int newArmId = armId;
                newArmId = ArmIds.FindIndex(i => i == armId) + 1;
                AxisSet axis = _axesComp.GetAxisSet(newArmId);
                if (axis == null)
                {
                    result.AlarmInfo = LangResource.Instance.AxisSetIsNull;
                    return result;
                }
                // Same flow as XMoveRelative, applied to the arm's Y axis: TargetPos plus distance
                // is range-checked before the relative move.
                HXAxis yAxis = _axesComp.GetAxis(axis.YName);

                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(axis.YName, yAxis.TargetPos + distance));
                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                    return result;

                if (IsControlEnableInPause)
                    semaphoreCheckTask = IOComp.Instance.WaitEStopOutFinish(new Action(delegate ()
                    {
                        SetDOUTSrvEStop(false);
                    }), cts.Token);

                SetCurrentMoveAxisNames(new string[] { axis.YName }, true);
                bool isOk = _axesComp.MoveRelativeSingleSync(axis.YName, distance, 30, true);

                if (!isOk)
                {
                    result.AlarmInfo = LangResource.Instance.DeviceActionFail;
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
                ShutDownSemaphore(cts);
                try
                {
                    if (semaphoreCheckTask != null)
                        DisposeTask(semaphoreCheckTask);
                }
                catch (Exception ex) { }

                // The log uses the YMoveForward text for both forward and backward calls.
                ConsoleProcInf(StringExtension.ConcatStr(LangResource.Instance.YMoveForward, "=", result));
            }
        }


        /// <summary>
        /// Z向移动
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance"></param>
        /// <param name="channelId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            HxResult result = null;
            CancellationTokenSource cts = null;
            Task semaphoreCheckTask = null;

            currentInterruptCammand = InterruptCammand.None;
            SetLanguage();

            result = new HxResult()
            {
                Information = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "distance:", distance),
                Result = ResultType.Fail
            };

            cts = new CancellationTokenSource();
            ConsoleProcInf(StringExtension.ConcatStr("ADPZMoveRelative distance:", distance));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = LangResource.Instance.NoReady;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LangResource.Instance.IsEMGStop;
                    return result;
                }

                int newArmId = armId;
                bool isOk;
                newArmId = ArmIds.FindIndex(i => i == armId) + 1;
                AxisSet axis = _axesComp.GetAxisSet(newArmId);
                if (axis == null)
                {
                    result.AlarmInfo = LangResource.Instance.AxisSetIsNull;
                    return result;
                }

                // The branch depends on the model. Choice moves regular axes through _axesComp to
                // absolute targets. Choice_SH moves tip axes through _tipsComp after a safety
                // check. Every other model moves the gantry Z axis relatively.
                if (Model == ModelType.Choice)
                {
                    if (channelId == null || channelId.Length == 0)
                    {
                        result.AlarmInfo = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "channelId:", "");
                        return result;
                    }

                    // The relative distance is turned into one absolute target per channel, taken
                    // from each axis's TargetPos. For example, channels {2, 4}, distance 5 and
                    // TargetPos values 40 and 50 give calcPos {45, 55}, and exactly those
                    // positions are range-checked.
                    List<AxisPos> checkPositions = new List<AxisPos>();
                    float[] calcPos = new float[channelId.Length];
                    for (int i = 0; i < channelId.Length; i++)
                    {
                        HXAxis zAxis = _axesComp.GetAxis(axis._RegularAxes[channelId[i] - 1]);
                        calcPos[i] = zAxis.TargetPos + distance;
                        checkPositions.Add(new AxisPos(axis._RegularAxes[channelId[i] - 1], calcPos[i]));
                    }

                    if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                        return result;
                    if (IsControlEnableInPause)
                        semaphoreCheckTask = IOComp.Instance.WaitEStopOutFinish(new Action(delegate ()
                        {
                            SetDOUTSrvEStop(false);
                        }), cts.Token);

                    var axises = channelId.Select(i => axis._RegularAxes[i - 1]);
                    SetCurrentMoveAxisNames(axises, true);
                    // All chosen axes move in one absolute call, with calcPos in the same order as
                    // channelId. Any single failure reports DeviceActionFail for the whole
                    // request.
                    isOk = _axesComp.MoveAbsSingleSync(axises, calcPos, 30, true, 60);
                    if (!isOk)
                    {
                        result.AlarmInfo = LangResource.Instance.DeviceActionFail;
                        return result;
                    }
                }
                else if (Model == ModelType.Choice_SH)
                {
                    if (channelId == null || channelId.Length == 0)
                    {
                        result.AlarmInfo = StringExtension.ConcatStr(LangResource.Instance.BadParameterCount, "channelId:", "");
                        return result;
                    }

                    //移动针座
                    List<AxisPos> checkPositions = new List<AxisPos>();
                    float[] calcPos = new float[channelId.Length];
                    for (int i = 0; i < channelId.Length; i++)
                    {
                        // Choice_SH reads TargetPos from _tipsComp's axis rather than _axesComp's,
                        // and validates with CheckTipPosIsInRange instead of
                        // CheckAxisPosIsInRange.
                        HXAxis zTipAxis = _tipsComp.GetAxis(axis._RegularAxes[channelId[i] - 1]);
                        calcPos[i] = zTipAxis.TargetPos + distance;
                        checkPositions.Add(new AxisPos(axis._RegularAxes[channelId[i] - 1], calcPos[i]));
                    }
                    if (!CheckTipPosIsInRange(checkPositions, result, out result))
                        return result;
                    if (IsControlEnableInPause)
                        semaphoreCheckTask = IOComp.Instance.WaitEStopOutFinish(new Action(delegate ()
                        {
                            SetDOUTSrvEStop(false);
                        }), cts.Token);

                    // The flags start false and ys starts null, so the branch below is decided
                    // only by what CheckSafeMoveZ writes back.
                    var tips = channelId.Select(i => axis._RegularAxes[i - 1]);
                    bool isNotYanji = false;
                    List<int> leftIds = null;
                    bool isYanji = false;
                    float[] ys = null;
                    // CheckSafeMoveZ sorts the request into three outcomes. If isNotYanji is set,
                    // only the chosen tips move, to calcPos at speed 30. If isYanji is set, every
                    // regular axis of the arm moves to ys at speed 100, then the chosen tips move
                    // on to calcPos at speed 30 once that is safe. If neither flag is set, the
                    // request is rejected and nothing moves.
                    _tipsComp.CheckSafeMoveZ(tips, calcPos, ref isNotYanji, ref leftIds, ref isYanji, ref ys);
                    if (isNotYanji)
                    {
                        SetCurrentMoveTipNames(tips, true);
                        isOk = _tipsComp.MoveAbsZ(tips, calcPos, 30);
                    }
                    else if (isYanji)
                    {
                        // Every regular axis is registered here, not just the chosen ones, because
                        // this move sends all of them to ys.
                        SetCurrentMoveTipNames(axis._RegularAxes, true);
                        isOk = _tipsComp.MoveAbsZ(axis._RegularAxes, ys, 100);
                        if (isOk)
                        {
                            // The check runs again with the same targets after the first move.
                            // Only isNotYanji is accepted now; otherwise isOk becomes false and
                            // the call ends with DeviceActionFail, leaving the axes at ys.
                            _tipsComp.CheckSafeMoveZ(tips, calcPos, ref isNotYanji, ref leftIds, ref isYanji, ref ys);
                            if (isNotYanji)
                            {
                                SetCurrentMoveTipNames(tips, true);
                                isOk = _tipsComp.MoveAbsZ(tips, calcPos, 30);
                            }
                            else
                            {
                                isOk = false;
                            }
                        }
                    }
                    else
                    {
                        // Neither flag was set, so the request is refused before any tip moves,
                        // and the message names channelId as the bad parameter.
                        result.AlarmInfo = StringExtension.ConcatStr(LangResource.Instance.BadParameter, "channelId:", LangResource.Instance.BadParameterCount);
                        return result;
                    }

                    if (!isOk)
                    {
                        result.AlarmInfo = LangResource.Instance.DeviceActionFail;
                        return result;
                    }
                }
                else
                {
                    // For other models Z is the gantry axis, handled like X and Y: TargetPos plus
                    // distance is range-checked, then a relative move follows.
                    HXAxis zAxis = _axesComp.GetAxis(axis._GantryAxis);
                    List<AxisPos> checkPositions = new List<AxisPos>();
                    checkPositions.Add(new AxisPos(axis._GantryAxis, zAxis.TargetPos + distance));
                    if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                        return result;

                    if (IsControlEnableInPause)
                        semaphoreCheckTask = IOComp.Instance.WaitEStopOutFinish(new Action(delegate ()
                        {
                            SetDOUTSrvEStop(false);
                        }), cts.Token);

                    SetCurrentMoveAxisNames(new string[] { axis._GantryAxis }, true);
                    isOk = _axesComp.MoveRelativeSingleSync(axis._GantryAxis, distance, 30, true);
                    if (!isOk)
                    {
                        result.AlarmInfo = LangResource.Instance.DeviceActionFail;
                        return result;
                    }
                }

                // Reached only when the selected model branch finished without returning early.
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
                ShutDownSemaphore(cts);
                try
                {
                    if (semaphoreCheckTask != null)
                        DisposeTask(semaphoreCheckTask);
                }
                catch (Exception ex) { }

                // Logs the outcome for Z moves from ADPZUp and ADPZDown alike.
                ConsoleProcInf(StringExtension.ConcatStr(LangResource.Instance.ADPZMoveRelative, "=", result));
            }
        }
    }
}
