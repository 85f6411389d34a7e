/*
 * Switches the FFU and floodlight outputs, sets the FFU speed, and homes either the whole machine
 * (Home) or a single arm (HomeZ). Each method follows one pattern: call SetLanguage, log the call,
 * build an HxResult that is set to Fail, check component, connection, initialisation and
 * emergency-stop state, then command _axesComp, _supportsComp, _tipsComp or _grippersComp and
 * return at the first failed step with an AlarmInfo. Exceptions become AlarmInfo, and each finally
 * block logs the serialized result. Home clears shared culture-distance state and runs Main as a
 * background task while it homes. Its finally block sets isHome and clears isFirstRun, which
 * controls whether the gripper G axis is homed again on a later call.
 */
using DriverLibrary;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机器类X9
    /// </summary>
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// Switches the FFU: status 0 disables output "Ffu_001", and any
        /// other value enables it. The result starts as Fail.
        /// </summary>
        public override HxResult FFU(int status)
        {
            HxResult result = new HxResult();
            try
            {
                SetLanguage();
                // The call is logged and Information is filled with the Resource.NotSupport text
                // plus the status, whether or not the switch then succeeds.
                hlog.Fatal(Resource.NotSupport + "     status:" + status);
                result.Information = Resource.NotSupport + status;
                // Result is set to Fail before any check, so each early return below reports
                // failure without setting it again.
                result.Result = ResultType.Fail;
                if (_axesComp == null)
                {
                    result.AlarmInfo = Resource.NoInitInstrument;
                    return result;
                }
                // Null has already been ruled out above, so in practice this branch catches a
                // component that reports as disconnected. The alarm text appends the component's
                // ToString to NoConnectInstrument.
                if (_axesComp == null || !CheckDeviceIsConnect(_axesComp))
                {
                    result.AlarmInfo = NoConnectInstrument + ":" + _axesComp.ToString();
                    return result;
                }
                bool ret = true;
                if (status == 0)
                {
                    ret = _axesComp.SetEnabled("Ffu_001", false);
                }
                else
                {
                    ret = _axesComp.SetEnabled("Ffu_001", true);
                }
                // A false return from SetEnabled is reported as InstrumentalException, and the
                // result stays Fail.
                if (!ret)
                {
                    result.AlarmInfo = Resource.InstrumentalException;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes into AlarmInfo instead
                // of being rethrown, so callers only see failures through the returned result.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The finally block runs on every return path, early returns included, so each
                // outcome is logged as JSON.
                hlog.Fatal(Resource.Result + ":" + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Sets the FFU speed through _supportsComp instead of _axesComp, with the same checks and
        /// logging as FFU. The range check runs after the connection checks, so a disconnected
        /// component reports the connection alarm even for an out-of-range speed.
        /// </summary>
        public override HxResult FFUSpeed(int speed)
        {
            HxResult result = new HxResult();
            try
            {
                SetLanguage();
                hlog.Fatal(Resource.NotSupport + "     speed:" + speed);
                result.Information = Resource.NotSupport + speed;
                result.Result = ResultType.Fail;
                if (_supportsComp == null)
                {
                    result.AlarmInfo = Resource.NoInitInstrument;
                    return result;
                }
                if (_supportsComp == null || !CheckDeviceIsConnect(_supportsComp))
                {
                    result.AlarmInfo = NoConnectInstrument + ":" + _supportsComp.ToString();
                    return result;
                }
                bool ret = true;
                // Speed must lie in 0..100 inclusive. For example, 50 reaches set_Mode(1, 50),
                // while -1 or 101 returns ParameterError without touching the device.
                if (speed < 0 || speed > 100)
                {
                    result.AlarmInfo = Resource.ParameterError;
                    return result;
                }
                else
                {
                    ret = _supportsComp.set_Mode(1, speed);
                }
                if (!ret)
                {
                    result.AlarmInfo = Resource.InstrumentalException;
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
                hlog.Fatal(Resource.Result + ":" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// Works like FFU but switches the output named by FloodlightId. The id argument only
        /// appears in the Information text and does not choose which output is switched.
        /// </summary>
        public override HxResult Floodlight(int status, int id = 1)
        {
            HxResult result = new HxResult();
            try
            {
                SetLanguage();
                hlog.Fatal(Resource.NotSupport + "     status:" + status);
                result.Information = Resource.NotSupport + status + "     id:" + id;
                result.Result = ResultType.Fail;
                if (_axesComp == null)
                {
                    result.AlarmInfo = Resource.NoInitInstrument;
                    return result;
                }
                if (_axesComp == null || !CheckDeviceIsConnect(_axesComp))
                {
                    result.AlarmInfo = NoConnectInstrument + ":" + _axesComp.ToString();
                    return result;
                }

                bool ret = true;
                if (status == 0)
                {
                    ret = _axesComp.SetEnabled(FloodlightId, false);
                }
                else
                {
                    ret = _axesComp.SetEnabled(FloodlightId, true);
                }
                if (!ret)
                {
                    result.AlarmInfo = Resource.InstrumentalException;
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
                hlog.Fatal(Resource.Result + ":" + JsonConvert.SerializeObject(result));
            }
        }

        #region Reactor

        /// <summary>
        /// 机器复位
        /// </summary> 
        /// <returns></returns>
        public override HxResult Home(HomeMParam param)
        {
            // The culture plate and dish distances, the three-element sampling arrays and the
            // distance map are cleared before any state check. They are therefore reset even when
            // Home returns early because the device is disconnected or uninitialised.
            globalCulturePlateDistance = 0;
            localCulturePlateDistance = 0;
            globalCultureDishDistance = 0;
            localCultureDishDistance = 0;
            globalCulturePlateDistanceSampling = new float[] { 0, 0, 0 };
            globalCultureDishDistanceSampling = new float[] { 0, 0, 0 };
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
            isGriped = false;
            isHome = false;
            // Clearing the interrupt command and signal first stops a leftover interrupt from an
            // earlier operation from aborting homing at the first CheckAndResponseInterruptSignal.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            hlog.Fatal(Resource.Start + ":" + JsonConvert.SerializeObject(param));
            ResetInterruptSignal();
            HxResult result = new HxResult() { Result = ResultType.Fail };
            // The token source exists only so the finally block can cancel the background Main
            // task.
            CancellationTokenSource cts = new CancellationTokenSource();
            Task main = null;
            try
            {
                SetLanguage();
                MachineX9 device = this;
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resource.NoInitInstrument;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resource.EMGStopInfo;
                    return result;
                }
                // Both arm 1 and arm 2 axis sets must exist. Every motion below uses only
                // axisSet01, and axisSet02 is only checked for presence.
                DriverLibrary.AxisSet axisSet01 = (DriverLibrary.AxisSet)_axesComp.GetInfo(1);
                if (axisSet01 == null)
                {
                    result.AlarmInfo = Resource.NoExistAxis;
                    return result;
                }
                DriverLibrary.AxisSet axisSet02 = (DriverLibrary.AxisSet)_axesComp.GetInfo(2);
                if (axisSet02 == null)
                {
                    result.AlarmInfo = Resource.NoExistAxis;
                    return result;
                }
                // The token passed to Task.Run only decides whether the task starts at all; Main
                // itself is not given the token.
                main = Task.Run(device.Main, cts.Token);
                // ResetInterruptSignal runs again right after Interrupt, so the checks below start
                // from a cleared signal.
                Interrupt(3, true, 30);
                ResetInterruptSignal();

                // Axes are initialised and the gripper and tip are detected on arm 1 before any
                // motion. The tip Z axes are then homed first, so the tips are raised before the
                // R, T and Z axes move.
                _axesComp.Init();
                string[] axisNames = new string[] { };
                _grippersComp.GripperDetect(axisSet01.GripAxisName);
                _tipsComp.TipDetect(axisSet01.TipAxisName);
                bool isSuccess = _tipsComp.HomeZ(TipAxesNames(axisSet01));
                if (!isSuccess)
                {
                    result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", PipetteAxesNames(axisSet01))}";
                    return result;
                }
                // CheckAndResponseInterruptSignal returns false when an interrupt is pending and
                // replaces result through its out parameter. This check follows each motion step
                // so a user stop ends homing between moves.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                isSuccess = _tipsComp.IsPipettorTipless();
                if (!isSuccess)
                {
                    // Union removes axis names that appear both in the three-axis list and in the
                    // pipette list, so each name appears only once in the message.
                    result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", ThreeAxesNames(axisSet01).Union(PipetteAxesNames(axisSet01)))}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // First throws if no gripper axis matches, and the catch block turns that into an
                // AlarmInfo.
                DriverLibrary.HXAxis gripAxis = _grippersComp.Axes.First(t => t.id == GripAxesName(axisSet01));
                SetCurrentMoveAxisNamesOfGripper(new string[] { GAxisName(axisSet01) }, true);
                // The home-move outcome is not treated as a failure here. It is kept in gripHomed
                // and later decides whether the G axis is homed a second time.
                bool gripHomed = isSuccess = _grippersComp.GripHomeMove(axisSet01.GripperName, GripAxesPos(gripAxis), 100, 100, 10);
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                #region Axis HomeMove

                // The R, T and Z axes are homed one at a time, in that order. Each failure message
                // names only the axis that failed.
                axisNames = new string[] { RAxisName(axisSet01) };
                isSuccess = _axesComp.HomeMove(axisNames);
                if (!isSuccess)
                {
                    result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", axisNames)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                axisNames = new string[] { TAxisName(axisSet01) };
                isSuccess = _axesComp.HomeMove(axisNames);
                if (!isSuccess)
                {
                    result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", axisNames)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                axisNames = new string[] { ZAxisName(axisSet01) };
                isSuccess = _axesComp.HomeMove(axisNames);
                if (!isSuccess)
                {
                    result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", axisNames)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                #endregion

                #region Gripper

                DriverLibrary.HXAxis gripAxis2 = _grippersComp.Axes.First(t => t.id == GripAxesName(axisSet01));
                DriverLibrary.HXGripper gripper = (DriverLibrary.HXGripper)_grippersComp.GetInfo(GripperName(axisSet01));
                // When the gripper reports ready, it is first moved to its axis minimum position
                // plus 10.
                if (IsGripperReady(gripper))
                {
                    isSuccess = _grippersComp.GripperMove(axisSet01.GripperName, GripAxesMinPos(gripAxis2) + 10, 100, 0, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = Resource.GripperException;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // The motion monitor runs whether or not the move above was issued, and a failure
                // is reported against the gripper name.
                isSuccess = _grippersComp.GripperMotionMonitor(axisSet01.GripperName, 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = $"{Resource.HomeFailed}-{axisSet01.GripperName}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The G axis is homed again when the first home move failed, when isFirstRun is
                // still true, or when isEMGStopFreeFirstRun is set. For example, with gripHomed
                // true, isFirstRun false and the flag false, the condition is false and this block
                // is skipped.
                if (!(gripHomed && !isFirstRun) || isEMGStopFreeFirstRun)
                {
                    gripAxis2 = _grippersComp.Axes.First(t => t.id == GAxisName(axisSet01));
                    SetCurrentMoveAxisNamesOfGripper(new string[] { GAxisName(axisSet01) }, true);
                    // The value returned by the home move is replaced by the monitor result below,
                    // so a failure here is only detected through GripHomeMoveMonitor.
                    isSuccess = isSuccess = isSuccess = _grippersComp.GripHomeMove(axisSet01.GripperName, GripAxesPos(gripAxis2), 100, 100, 10);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    isSuccess = _grippersComp.GripHomeMoveMonitor(GAxisName(axisSet01), 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = $"{Resource.HomeFailed}-{axisSet01.GripperName}";
                        return result;
                    }
                }

                #endregion Gripper

                result.Result = ResultType.Success;//复位完毕
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Disposing a task that has not finished throws, and the empty catch absorbs this
                // so the flags and log below are still updated.
                cts.Cancel();
                try
                {
                    if (main != null)
                    {
                        main.Dispose();
                    }
                }
                catch (Exception)
                {
                }
                // These run on every exit, early returns included. A failed Home therefore still
                // clears isFirstRun and leaves isHome false.
                isFirstRun = false;
                isHome = result.Result == ResultType.Success;
                hlog.Fatal(Resource.Result + ":" + JsonConvert.SerializeObject(result));
            }
        }
        /// <summary>
        /// 指定机械臂复位
        /// </summary>
        /// <returns></returns>
        public override HxResult HomeZ(int armId)
        {
            // Homes a single arm chosen by armId. Unlike Home, it does not reset culture-distance
            // state, does not start Main and does not call ResetInterruptSignal.
            HxResult result = new HxResult() { Result = ResultType.Fail };
            try
            {
                SetLanguage();
                MachineBase.currentInterruptCammand = InterruptCammand.None;
                hlog.Fatal(Resource.Start + "     armId:" + armId);

                int armid = armId;

                bool isSuccess = false;

                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Resource.NoInitInstrument;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Resource.EMGStopInfo;
                    return result;
                }

                // armId is matched against the ArmIds list, and its zero-based index plus one
                // becomes the arm number. With ArmIds [5, 7] and armId 7, the index is 1 and ArmId
                // is 2. An unknown armId gives -1 + 1 = 0, which proceeds only if GetInfo(0)
                // returns an axis set. Any arm number above ArmNum is rejected.
                int ArmId = ArmIds.FindIndex(i => armid == i) + 1;
                DriverLibrary.AxisSet axisSet01 = (DriverLibrary.AxisSet)_axesComp.GetInfo(ArmId);
                if (ArmId > ArmNum || axisSet01 == null)
                {
                    result.AlarmInfo = Resource.NoExistAxis;
                    result.Result = ResultType.Fail;
                    return result;
                }

                Interrupt(3, true, 30);
                string[] axisNames = new string[] { };
                _axesComp.Init();

                #region TipDetect    

                // Arm numbers below 2 only home their pipette Z axes. Every other arm also checks
                // its tips, then homes the gripper, R and Z axes.
                if (ArmId < 2)
                {
                    isSuccess = _tipsComp.HomeZ(PipetteAxesNames(axisSet01));
                    if (!isSuccess)
                    {
                        result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", PipetteAxesNames(axisSet01))}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    isSuccess = _tipsComp.HomeZ(PipetteAxesNames(axisSet01));
                    if (!isSuccess)
                    {
                        result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", PipetteAxesNames(axisSet01))}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    bool istiped = false;
                    List<string> tiplate = null;
                    // CheckTipMound fills istiped and tiplate through ref. If the check fails or
                    // no tip is reported, DropTip is called with whatever tiplate was set to,
                    // which may still be null.
                    var dropTip = _tipsComp.CheckTipMound(TipAxesNames(axisSet01), false, ref istiped, ref tiplate);
                    if (!dropTip || istiped == false)
                    {
                        dropTip = _tipsComp.DropTip(tiplate);
                        if (!dropTip)
                        {
                            result.AlarmInfo = Resource.NoDropTipMon;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    DriverLibrary.HXAxis gripAxis0 = _grippersComp.Axes.First(t => t.id == GripAxesName(axisSet01));
                    // This gripper home target is the axis minimum plus 3, whereas Home uses
                    // GripAxesPos for its first gripper home move.
                    float gripAxisPos = GripAxesMinPos(gripAxis0) + 3;
                    SetCurrentMoveAxisNamesOfGripper(new string[] { GAxisName(axisSet01) }, true);
                    isSuccess = _grippersComp.GripHomeMove(axisSet01.GripperName, gripAxisPos, 100, 100, 10);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = $"{Resource.GripperException}-{GAxisName(axisSet01)}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // For this arm only R and then Z are homed; no T axis move is made.
                    axisNames = new string[] { RAxisName(axisSet01) };
                    isSuccess = _axesComp.HomeMove(axisNames);
                    if (!isSuccess)
                    {

                        result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", axisNames)}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    #region Axis HomeMove
                    axisNames = new string[] { ZAxisName(axisSet01) };
                    isSuccess = _axesComp.HomeMove(axisNames);
                    if (!isSuccess)
                    {

                        result.AlarmInfo = $"{Resource.HomeFailed}-{string.Join(",", axisNames)}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    #endregion

                    #region Gripper

                    DriverLibrary.HXAxis gripAxis2 = _grippersComp.Axes.First(t => t.id == GripAxesName(axisSet01));
                    DriverLibrary.HXGripper gripper = (DriverLibrary.HXGripper)_grippersComp.GetInfo(GripperName(axisSet01));
                    // The monitor waits on gripper motion before the final move to GripAxesPos. No
                    // interrupt check follows that last move, so an interrupt raised during it is
                    // not reported here.
                    isSuccess = _grippersComp.GripperMotionMonitor(axisSet01.GripperName, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = $"{Resource.HomeFailed}-{axisSet01.GripperName}";
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveAxisNamesOfGripper(new string[] { GripAxesName(axisSet01) }, true);
                    isSuccess = _grippersComp.GripperMove(axisSet01.GripperName, GripAxesPos(gripAxis2), 100, 0, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = Resource.GripperException;
                        return result;
                    }

                    #endregion Gripper
                }

                #endregion TipDetect

                // Success is set only after every step on the chosen branch has passed.
                result.Result = ResultType.Success;//复位完毕

                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                hlog.Fatal(Resource.Result + ":" + JsonConvert.SerializeObject(result));
            }
        }

        #endregion


    }
}
