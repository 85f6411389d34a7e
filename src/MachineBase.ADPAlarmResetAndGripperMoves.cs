/*
 * Resets alarms on per-arm ADP axes and runs relative jog moves for the gripper: open and close,
 * rotate, X, Y and Z. Each alarm reset turns the caller's arm id into a 1-based position in
 * ArmIds, looks up that arm's axis set and hands the axis name to AxisAlarmReset. The gripper,
 * rotate and Z moves share one sequence. They clear the interrupt command, log, check connection,
 * initialization and emergency stop, and use axis set 1. They then range-check the target,
 * optionally start a pause-control task and record the moving axis before issuing the move. Their
 * finally blocks cancel the shared token, wait for the pause task and log the serialized result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

using System.Threading;

using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPSAlarmReset(int armId, int[] channelId = null)
        {
            HxResult result;
            // Converts the caller's arm id into a 1-based index: with ArmIds {3, 5}, id 5 is found
            // at index 1 and becomes 2, while an id not in the list gives -1 + 1 = 0.
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = GetAxisSet(_axesComp, armId);
            // GetAxisSet runs before the ArmNum check, so an index past ArmNum fails here even
            // when a set is returned.
            if (axisSet == null || armId > ArmNum)
            {
                result = new HxResult
                {
                    Information = GetAxisSetNotFoundInfo(),
                    Result = ResultType.Fail
                };
            }
            else
            {
                // Only the ADPS axis named by this arm's set is reset; the result of
                // AxisAlarmReset is returned unchanged.
                result = AxisAlarmReset(GetADPSAxisName(axisSet));
            }
            return result;
        }
            
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPXAlarmReset(int armId)
        {
            HxResult result;
            // Same id-to-index mapping as the other alarm resets; this one resets the ADPX axis.
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = GetAxisSet(_axesComp, armId);
            if (axisSet == null || armId > ArmNum)
            {
                result = new HxResult
                {
                    Information = GetAxisSetNotFoundInfo(),
                    Result = ResultType.Fail
                };
            }
            else
            {
                result = AxisAlarmReset(GetADPXAxisName(axisSet));
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPYAlarmReset(int armId, int[] channelId = null)
        {
            HxResult result;
            // Same mapping and failure rule as ADPSAlarmReset, applied to the ADPY axis.
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = GetAxisSet(_axesComp, armId);
            if (axisSet == null || armId > ArmNum)
            {
                result = new HxResult
                {
                    Information = GetAxisSetNotFoundInfo(),
                    Result = ResultType.Fail
                };
            }
            else
            {
                result = AxisAlarmReset(GetADPYAxisName(axisSet));
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ADPZAlarmReset(int armId, int[] channelId = null)
        {
            HxResult result;
            // Same mapping and failure rule as ADPSAlarmReset, applied to the ADPZ axis.
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = GetAxisSet(_axesComp, armId);
            if (axisSet == null || armId > ArmNum)
            {
                result = new HxResult
                {
                    Information = GetAxisSetNotFoundInfo(),
                    Result = ResultType.Fail
                };
            }
            else
            {
                result = AxisAlarmReset(GetADPZAxisName(axisSet));
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperOpen(float distance, int armId = 0)
        {
            // Opening passes the distance unchanged, so it moves the gripper axis in the positive
            // direction.
            return GripperMoveRelative(distance, armId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperClose(float distance, int armId = 0)
        {
            // Closing negates the distance, so a close of 5 becomes a relative move of -5.
            return GripperMoveRelative(-distance, armId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperRotateForward(float distance, int armId = 0)
        {
            return GripperRotateRelative(distance, armId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperRotateReverse(float distance, int armId = 0)
        {
            // Reverse rotation negates the angle before the shared relative rotate.
            return GripperRotateRelative(-distance, armId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual HxResult GripperMoveRelative(float distance, int armId = 0)
        {
            SetLanguage();

            // The result starts as Fail, so every early return reports failure with only AlarmInfo
            // set; Success is set only after the move succeeds.
            HxResult result = new HxResult
            {
                Information = GetGripperMoveInfo() + ReadString(7468) + distance,
                Result = ResultType.Fail
            };
            bool moveOk = true;
            Task pauseTask = null;
            CancellationTokenSource canceltoken = new CancellationTokenSource();

            // Clears any interrupt command left from an earlier call before this move begins.
            currentInterruptCammand = InterruptCammand.None;

            WriteLog(ReadString(8304) + distance);

            try
            {
                // Guards run in order (connection, initialization, emergency stop), and the first
                // one that fails decides the AlarmInfo.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetNotInitializedInfo();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GetEmergencyStopInfo();
                    return result;
                }

                // Axis set 1 is always used here, whatever armId is passed.
                AxisSet axisSet = GetAxisSet(_axesComp, 1);
                if (axisSet == null)
                {
                    result.AlarmInfo = GetAxisSetNotFoundInfo();
                    return result;
                }

                // First throws when no gripper axis has this name; the catch block then turns that
                // into a Fail result holding the exception text.
                HXAxis axis = _grippersComp.Axes.First(a => a.Name == GetGripperAxisName(axisSet));

                // The range check uses the absolute target: at position 10 with distance 5 it
                // checks 15.
                List<AxisPos> checkPositions = new List<AxisPos>
                {
                    new AxisPos(GetGripperAxisName(axisSet), GetAxisPosition(axis) + distance)
                };
                // The checker receives the current result and writes back through out, so on
                // failure the returned result is the one it produced.
                if (!CheckGripperPosIsInRange(checkPositions, result, out result))
                {
                    return result;
                }

                // The pause loop only runs when IsControlEnableInPause is set, and it shares
                // canceltoken with the finally block that stops it.
                if (IsControlEnableInPause) pauseTask = Task.Factory.StartNew(new Action(() => PauseControlLoop(canceltoken)), canceltoken.Token);

                SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxisName(axisSet) }, true);
                // The absolute target is recomputed from a fresh position read; the fifth argument
                // is 100 when distance is positive (opening) and 30 otherwise.
                moveOk = GripperMoveAbsolute(_grippersComp, GetGripperId(axisSet),
                    GetAxisPosition(axis) + distance, 30, distance > 0f ? 100f : 30f, 60);
                if (!moveOk)
                {
                    result.AlarmInfo = GetMoveFailedInfo();
                    return result;
                }

                result.Result = ResultType.Success;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed axis lookup, is stored as text and the result
                // stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancels the token shared with the pause loop, then waits for that task; errors
                // while waiting are swallowed so the final log always runs.
                CancelTokenSource(canceltoken);
                try
                {
                    if (pauseTask != null)
                        WaitTask(pauseTask);
                }
                catch (Exception)
                {
                }

                // Logs the serialized result on every exit path, including early guard returns and
                // exceptions.
                WriteLog(ReadString(7406) + SerializeResult(result));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual HxResult GripperRotateRelative(float distance, int armId = 0)
        {
            // Follows the same guard, range-check and cleanup sequence as GripperMoveRelative, but
            // targets the rotate axis.
            SetLanguage();

            HxResult result = new HxResult
            {
                Information = GetGripperRotateInfo() + ReadString(7468) + distance,
                Result = ResultType.Fail
            };
            bool moveOk = true;
            Task pauseTask = null;
            CancellationTokenSource canceltoken = new CancellationTokenSource();

            currentInterruptCammand = InterruptCammand.None;

            WriteLog(ReadString(8392) + distance);

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetNotInitializedInfo();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GetEmergencyStopInfo();
                    return result;
                }

                AxisSet axisSet = GetAxisSet(_axesComp, 1);
                if (axisSet == null)
                {
                    result.AlarmInfo = GetAxisSetNotFoundInfo();
                    return result;
                }

                // FirstOrDefault with a null check gives a missing rotate axis its own alarm
                // message instead of an exception.
                HXAxis axis = _grippersComp.Axes.FirstOrDefault(a => a.Name == GetRotateAxisName(axisSet));
                if (axis == null)
                {
                    result.AlarmInfo = GetGripperAxisNotFoundInfo();
                    return result;
                }

                List<AxisPos> checkPositions = new List<AxisPos>
                {
                    new AxisPos(GetRotateAxisName(axisSet), GetAxisPosition(axis) + distance)
                };
                if (!CheckGripperPosIsInRange(checkPositions, result, out result))
                {
                    return result;
                }

                if (IsControlEnableInPause) pauseTask = Task.Factory.StartNew(new Action(() => PauseControlLoop(canceltoken)), canceltoken.Token);

                SetCurrentMoveAxisNamesOfGripper(new string[] { GetRotateAxisName(axisSet) }, true);
                // Rotation issues an absolute move to current angle plus distance, with the fifth
                // argument fixed at 0.
                moveOk = GripperRotateAbsolute(_grippersComp, GetGripperId(axisSet),
                    GetAxisPosition(axis) + distance, 30, 0f, 60);
                if (!moveOk)
                {
                    result.AlarmInfo = GetMoveFailedInfo();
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
                CancelTokenSource(canceltoken);
                try
                {
                    if (pauseTask != null)
                        WaitTask(pauseTask);
                }
                catch (Exception)
                {
                }

                // Logs the serialized result on every exit path, under the rotate log prefix.
                WriteLog(ReadString(8484) + SerializeResult(result));
            }
        }

        /// <summary>
        /// X moves go through XMoveLeft and XMoveRight using the first entry of ArmIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperXMoveLeft(float distance, int armId = 0)
            => XMoveLeft(ArmIds[0], distance);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperXMoveRight(float distance, int armId = 0)
            => XMoveRight(ArmIds[0], distance);

        /// <summary>
        /// IsReverseY flips the sign: forward 5 becomes -5 when IsReverseY is true, and stays 5
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperYMoveForward(float distance, int armId = 0) => 
            GripperYMoveRelative(distance * (IsReverseY ? -1f : 1f), armId);

        /// <summary>
        /// Backward negates first, so with IsReverseY true, backward 5 becomes -5 * -1 = 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperYMoveBackward(float distance, int armId = 0) => 
            GripperYMoveRelative(-distance * (IsReverseY ? -1f : 1f), armId);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperZUp(float distance, int armId = 0) => 
            GripperZMoveRelative(-distance, armId);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperZDown(float distance, int armId = 0) => 
            GripperZMoveRelative(distance, armId);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual HxResult GripperZMoveRelative(float distance, int armId = 0)
        {
            // Shares the gripper moves' guard and cleanup sequence, but works on the Z axis in
            // _axesComp rather than the gripper component.
            SetLanguage();

            HxResult result = new HxResult
            {
                Information = GetZMoveInfo() + ReadString(7468) + distance,
                Result = ResultType.Fail
            };
            bool moveOk = true;
            Task pauseTask = null;
            CancellationTokenSource canceltoken = new CancellationTokenSource();

            currentInterruptCammand = InterruptCammand.None;

            WriteLog(ReadString(8550) + distance);

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetNotInitializedInfo();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GetEmergencyStopInfo();
                    return result;
                }

                AxisSet axisSet = GetAxisSet(_axesComp, 1);
                if (axisSet == null)
                {
                    result.AlarmInfo = GetAxisSetNotFoundInfo();
                    return result;
                }

                // The Z axis comes from _axesComp through GetAxis, not from _grippersComp.
                HXAxis axis = GetAxis(_axesComp, GetZAxisName(axisSet));

                List<AxisPos> checkPositions = new List<AxisPos>
                {
                    new AxisPos(GetZAxisName(axisSet), GetAxisPosition(axis) + distance)
                };
                // Uses the general axis range check instead of the gripper-specific one.
                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                {
                    return result;
                }

                if (IsControlEnableInPause) pauseTask = Task.Factory.StartNew(new Action(() => PauseControlLoop(canceltoken)), canceltoken.Token);

                // Records the moving axis through SetCurrentMoveAxisNames, not the gripper
                // variant.
                SetCurrentMoveAxisNames(new string[] { GetZAxisName(axisSet) }, true);
                // Unlike the gripper moves, Z moves relatively by distance; the current position
                // is read only for the range check.
                moveOk = AxisMoveRelative(_axesComp, GetZAxisName(axisSet), distance, 30, true);

                if (!moveOk)
                {
                    result.AlarmInfo = GetMoveFailedInfo();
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
                // Cancels the pause loop's token and waits for its task, ignoring any error,
                // before the final log.
                CancelTokenSource(canceltoken);
                try
                {
                    if (pauseTask != null)
                        WaitTask(pauseTask);
                }
                catch (Exception)
                {
                }

                WriteLog(ReadString(8640) + SerializeResult(result));
            }
        }
    }
}
