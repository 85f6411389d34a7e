/*
 * Gripper motion entry points on the machine singleton: a relative Y move, homing of the grab,
 * rotate and X, Y and Z axes, and alarm resets for the X, Y and Z axes. Each full method runs the
 * same guard chain: connection, initialization, emergency stop, then axis set. It then picks an
 * axis name from the set by a flag on its HXAxis, hands that name to the axes or grippers
 * component, and turns the boolean answer into an HxResult. Results start as Fail and become
 * Success only after the driver call returns true, and any exception becomes Fail with the
 * exception text as AlarmInfo. The X, Y and Z homes and resets delegate to shared helpers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using System.Runtime.CompilerServices;
using DataRWDalDrive;
using DriverLib.Engine.Properties;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Moves the gripper Y axis of axis set 1 by distance from its current position; armId is
        /// not read. The target is range-checked first, then the move is issued as a relative move.
        /// When IsControlEnableInPause is set, a background loop polls until every gripper in
        /// _grippersComp2 reports IsControlEnable, StopSignal.IsWaiting() returns something other
        /// than -1, or the token is cancelled. The finally block cancels that loop and joins it, so
        /// it never outlives the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual  HxResult GripperYMoveRelative(float distance,int armId=0)
        {
            SetLanguage();

            HxResult result = new HxResult() { Information = $"{Resources.GripperYMoveRelative}  distance= {distance}", Result = ResultType.Fail };
            bool moveOk = true;
            Task waitControlEnableTask = null;
            CancellationTokenSource token = new CancellationTokenSource();
            // Resets the shared interrupt command field to None at the start of every call, even
            // when a guard below then fails.
            currentInterruptCammand = InterruptCammand.None;
            WriteLog($"GripperYMoveRelative distance= {distance}");
            try
            {
                // Guards run in this order and the first failing one decides AlarmInfo. For
                // example, a disconnected machine that is also in emergency stop reports the
                // connection info, not the EMS error.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.GripperNotInitialize;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.GripperEMSError;
                    return result;
                }
                AxisSet axisSet = _axesComp.GetAxisSet(1);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.GripperAxisNotExist;
                    return result;
                }
                // The axis is found by its IsGripperYAxis flag. If the `as` cast yields null,
                // reading ActualPosition below throws, and the catch turns that into a Fail
                // result.
                HXAxis axis = _axesComp.GetAxis(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperYAxis)) as HXAxis;
                List<AxisPos> axisPoses = new List<AxisPos>();
                // The range check uses the absolute target, so an axis at 12.5 moved by -2.5 is
                // checked at 10. On failure, whatever the check hands back through out is returned
                // as is.
                axisPoses.Add(new AxisPos(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperYAxis),  axis.ActualPosition + distance));

                if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                    return result;

                if (IsControlEnableInPause)
                {
                    // The task is started with the token. If the token is already cancelled before
                    // the task runs, the task ends as cancelled and Wait in finally throws, which
                    // the empty catch absorbs.
                    waitControlEnableTask = Task.Factory.StartNew(new Action(delegate
                    {
                        bool waiting = true;
                        while (waiting)
                        {
                            if (token.IsCancellationRequested)
                                return;

                            // Any value other than -1 from IsWaiting ends the wait loop.
                            if (StopSignal.IsWaiting() != -1)
                                break;

                            // All grippers are assumed enabled until one is found without
                            // IsControlEnable, so an empty gripper list ends the loop at once.
                            waiting = false;
                            foreach (var gripperAxis in _grippersComp2.GetList())
                            {
                                if (!gripperAxis.IsControlEnable)
                                {
                                    waiting = true;
                                    break;
                                }
                            }
                        }
                    }), token.Token);
                }
                SetCurrentMoveAxisNames(new string[1] { axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperYAxis) }, true);
                // Passes the relative distance, not the absolute target checked above. A false
                // return maps to the move API error.
                moveOk = _axesComp.MoveRelative(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperYAxis), distance, 30, true);


                if (!moveOk)
                {
                    result.AlarmInfo = Resources.GripperMoveApiError;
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
                // Cancel must come before Wait. Without it, the polling loop keeps spinning while
                // any gripper lacks control enable and no stop signal is waiting, and Wait would
                // block the caller. Exceptions from Wait are discarded.
                token.Cancel();
                try
                {
                    if (waitControlEnableTask != null)
                        waitControlEnableTask.Wait();
                }
                catch (Exception)
                {
                }
                // Runs on every path, including guard returns and exceptions, so each call logs
                // one result line.
                WriteLog("GripperYMoveRelative result: " + result.ToString());
            }
        }

        /// <summary>
        /// Homes the grab axis of the arm chosen by armId through _grippersComp.RunHome. The axis
        /// is the one whose AxisType is GripperGrab, and the guard chain matches the relative move.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperHome(int armId=0)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = $"{Resources.GripperGrabHome} armId={ armId}", Result = ResultType.Fail };
            bool homeOk = true;
            WriteLog($"GripperHome armId={armId}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }


                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.GripperNotInitialize;
                    return result;
                }



                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.GripperEMSError;
                    return result;
                }

                // armId is a value looked up in ArmIds, not an index, and its position plus one
                // becomes the axis set number. With ArmIds holding 5 and 7, armId 7 gives set 2.
                // An armId not in the list gives FindIndex -1 and so set 0.
                armId = ArmIds.FindIndex(a => a == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.GripperAxisNotExist;
                    return result;
                }



                // Homing goes through RunHome here, while GripperGrabHome picks the axis by
                // IsGripperGrabAxis and uses GoHome.
                homeOk = _grippersComp.RunHome(axisSet.GetAxisName(a => axisSet.GetAxis(a).AxisType == AxisType.GripperGrab), 60);
                if (!homeOk)
                {
                    result.AlarmInfo = Resources.GripperRunHomeError;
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
                WriteLog("GripperHome result: " + result.ToString());
            }
        }

        /// <summary>
        /// Same flow as GripperHome, but the grab axis is chosen by the IsGripperGrabAxis flag and
        /// homed with _grippersComp.GoHome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperGrabHome(int armId=0)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = $"{Resources.GripperGrabHome} armId={ armId}", Result = ResultType.Fail };
            bool homeOk = true;
            WriteLog($"GripperGrabHome armId={armId}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }


                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.GripperNotInitialize;
                    return result;
                }



                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.GripperEMSError;
                    return result;
                }

                // Same value-to-set mapping as in GripperHome.
                armId = ArmIds.FindIndex(a => a == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.GripperAxisNotExist;
                    return result;
                }



                homeOk = _grippersComp.GoHome(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperGrabAxis), 60);
                if (!homeOk)
                {
                    result.AlarmInfo = Resources.GripperRunHomeError;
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
                WriteLog("GripperGrabHome result: " + result.ToString());
            }
        }

        /// <summary>
        /// Homes the rotate axis, chosen by IsGripperRotateAxis, through GoHome. Guards and armId
        /// mapping match GripperGrabHome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperRotateHome(int armId=0)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = $"{Resources.GripperGrabHome} armId={ armId}", Result = ResultType.Fail };
            bool homeOk = true;
            WriteLog($"GripperRotateHome armId={armId}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }


                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.GripperNotInitialize;
                    return result;
                }



                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.GripperEMSError;
                    return result;
                }

                armId = ArmIds.FindIndex(a => a == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null)
                {
                    result.AlarmInfo = Resources.GripperAxisNotExist;
                    return result;
                }



                homeOk = _grippersComp.GoHome(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperRotateAxis), 60);
                if (!homeOk)
                {
                    result.AlarmInfo = Resources.GripperRunHomeError;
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
                WriteLog("GripperRotateHome result: " + result.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperXHome(int armId=0)
        {
            // The X, Y and Z home and alarm-reset methods all read axis set 1, fail when it is
            // missing, and pass only the matching axis name on to the shared helper. Connection
            // and state checks are left to that helper.
            AxisSet axisSet = _axesComp.GetAxisSet(1);
            if (axisSet == null) return AxisSetNotExistResult();
            // The helper receives only a name, so the axis set and the flag that selects the axis
            // are fixed here.
            return GripperAxisHome(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperXAxis));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperYHome(int armId = 0)
        {
            AxisSet axisSet = _axesComp.GetAxisSet(1);
            if (axisSet == null) return AxisSetNotExistResult();
            return GripperAxisHome(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperYAxis));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperZHome(int armId = 0)
        {
            AxisSet axisSet = _axesComp.GetAxisSet(1);
            if (axisSet == null) return AxisSetNotExistResult();
            return GripperAxisHome(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperZAxis));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperXAlarmReset(int armId = 0)
        {
            AxisSet axisSet = _axesComp.GetAxisSet(1);
            if (axisSet == null) return AxisSetNotExistResult();
            return GripperAxisAlarmReset(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperXAxis));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperYAlarmReset(int armId = 0)
        {
            AxisSet axisSet = _axesComp.GetAxisSet(1);
            if (axisSet == null) return AxisSetNotExistResult();
            return GripperAxisAlarmReset(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperYAxis));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperZAlarmReset(int armId = 0)
        {
            AxisSet axisSet = _axesComp.GetAxisSet(1);
            if (axisSet == null) return AxisSetNotExistResult();
            return GripperAxisAlarmReset(axisSet.GetAxisName(a => ((HXAxis)axisSet.GetAxis(a)).IsGripperZAxis));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperGrabAlarmReset(int armId = 0)
        {
            SetLanguage();
            return new HxResult() { AlarmInfo = Resources.FunctionNotImplemented, Result = ResultType.Fail };
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperRotateAlarmReset(int armId = 0)
        {
            SetLanguage();

            return new HxResult() { AlarmInfo = Resources.FunctionNotImplemented, Result = ResultType.Fail };
        }

        /// <summary>
        /// Shared failure for a missing axis set 1, with the same AlarmInfo text the full methods
        /// use when the set is null.
        /// </summary>
        private HxResult AxisSetNotExistResult()
        {
            SetLanguage();
            return new HxResult() { AlarmInfo = Resources.GripperAxisNotExist, Result = ResultType.Fail };
        }
    }
}
