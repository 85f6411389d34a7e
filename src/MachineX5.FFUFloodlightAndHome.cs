/*
 * Drives a machine's fan output, fan PWM speed and floodlight output, and runs the homing
 * sequences, all through the component objects _axesComp, _supportsComp, _grippersComp and
 * _tipsComp. Every public method takes the same path: it sets the language, refuses to run if not
 * initialized, logs the input, checks that the component exists and is connected, issues commands,
 * and logs the HxResult in finally. Result becomes Success only after every step has passed. Home
 * also runs Calibrate1000Escape on a background task, then cancels it and waits for it. Between
 * motion steps, CheckAndResponseInterruptSignal can end a sequence early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DriverLib;
using DriverLibrary;
using System.Runtime.CompilerServices;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// Writes the "NJYF" output on the axes component: 0 turns it off and any other value turns
        /// it on, so status 2 or -1 both give true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            // The result is created before any check so the finally block can log it whichever
            // path returns.
            HxResult result = new HxResult();
            SetLanguage();
            // This return happens before LogInput and outside the try, so no LogOutput is written
            // for an uninitialized call.
            if (!isInitialize)
            {
                result = new HxResult { Information = Resource.IsNotInitialized + $"{ Method.GetCurrentMethodName()}({status})", Result = ResultType.Fail };
                return result;
            }
            LogInput($"{Resource.FFU}status({status})");
            try
            {
                // A missing axes component returns with AlarmInfo set and Result never set to
                // Success.
                if (_axesComp == null)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    return result;
                }
                // Connection is tested apart from presence, so a disconnected component reports
                // connect failure with the component's ToString text appended.
                if (_axesComp == null || !this._axesComp.Connected)
                {
                    result.AlarmInfo = $"{Resource.Axes}{Resource.Connect}{Resource.Fail}:" + this._axesComp.ToString();
                    return result;
                }
                bool written = true;
                if (status == 0)
                    written = this._axesComp.IoWrite("NJYF", false);
                else
                {
                    written = this._axesComp.IoWrite("NJYF", true);
                }
                // A false return from the write is reported as a socket request failure rather
                // than as an exception.
                if (!written)
                {
                    result.AlarmInfo = GetRequestInfoFromSocketFail();
                    return result;
                }

                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; their full ToString text, stack included, becomes
                // the alarm info.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every return inside the try, including the early failure returns.
                LogOutput(Resource.FFU + "," + result.ToStringEx());
            }

        }

        /// <summary>
        /// Sets PWM channel 1 of the supports component to speed, which must lie in 0..100
        /// inclusive: 100 is sent, while 101 or -1 returns ParametersIllegal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFUSpeed(int speed)
        {

            HxResult result = new HxResult();
            SetLanguage();
            if (!isInitialize)
            {
                result = new HxResult { Information = Resource.IsNotInitialized + $"{ Method.GetCurrentMethodName()}({speed})", Result = ResultType.Fail };
                return result;
            }
            LogInput($"{Resource.FFUSpeed}speed({speed}");
            try
            {
                // Presence and connection of the supports component are checked before the range,
                // so a bad speed on a disconnected component reports the connection failure
                // instead.
                if (_supportsComp == null)
                {
                    result.AlarmInfo = GetSupportsSetErrInfo();
                    return result;
                }
                if (_supportsComp == null || !this._supportsComp.Connected)
                {
                    result.AlarmInfo = $"{Resource.Axes}{Resource.Connect}{Resource.Fail}:" + this._supportsComp.ToString();
                    return result;
                }
                bool written = true;
                // The range check returns before any PWM command, so nothing is written for an
                // illegal value.
                if (speed < 0 || speed > 100)
                {
                    result.AlarmInfo = Resource.ParametersIllegal;
                    return result;
                }
                else
                    written = this._supportsComp.SetPWMWidth(1, speed);
                // A false return from SetPWMWidth is reported as a socket request failure.
                if (!written)
                {
                    result.AlarmInfo = GetRequestInfoFromSocketFail();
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
                // Logged on every path inside the try, with the same shape as FFU.
                LogOutput(Resource.FFUSpeed + "," + result.ToStringEx());
            }
        }

        /// <summary>
        /// Writes the "NJYDG" output on the axes component, off for 0 and on otherwise; id appears
        /// only in the log texts, so every id writes the same output.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            HxResult result = new HxResult();
            SetLanguage();
            if (!isInitialize)
            {
                result = new HxResult { Information = Resource.IsNotInitialized + $"{ Method.GetCurrentMethodName()}({status},{id})", Result = ResultType.Fail };
                return result;
            }
            LogInput($"{Resource.Floodlight}({status},{id}");
            try
            {
                // Same presence-then-connection checks as FFU, against the axes component.
                if (_axesComp == null)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    return result;
                }
                if (_axesComp == null || !this._axesComp.Connected)
                {
                    result.AlarmInfo = $"{Resource.Axes}{Resource.Connect}{Resource.Fail}:" + this._axesComp.ToString();
                    return result;
                }
                bool written = true;
                if (status == 0)
                    written = this._axesComp.IoWrite("NJYDG", false);
                else
                {
                    written = this._axesComp.IoWrite("NJYDG", true);
                }
                // A failed write leaves Result unset and records a socket request failure.
                if (!written)
                {
                    result.AlarmInfo = GetRequestInfoFromSocketFail();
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
                LogOutput(Resource.Floodlight + "," + result.ToStringEx());
            }
        }

        /// <summary>
        /// Homes arm 1 in a fixed order: tip Z axes, tip X switch, gripper Z, then Y, X and Z
        /// homing, then gripper X moves, with an optional second gripper Z pass. The interrupt
        /// signal is checked after most steps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            // Declared outside the try so the finally block can wait on the calibration task
            // whatever path returns.
            Task task = null;
            HxResult result = new HxResult();
            bool stepOk = false;
            // The culture distance values, the distance map and the two three-element sampling
            // arrays are cleared before the initialization check, so even a refused call discards
            // them.
            globalCulturePlateDistance = 0;
            globalCultureDishDistance = 0;
            localCultureDishDistance = 0;
            localCulturePlateDistance = 0;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
            globalCulturePlateDistanceSampling = new float[3];
            globalCultureDishDistanceSampling = new float[3];
            SetLanguage();
            if (!isInitialize)
            {
                result = new HxResult { Information = Resource.IsNotInitialized + $"{ Method.GetCurrentMethodName()}", Result = ResultType.Fail };
                return result;
            }
            // The interrupt signal and command, isHome and isGriped are cleared before the
            // sequence; isHome is set again in finally from the outcome.
            ResetInterruptSignal();
            currentInterruptCammand = InterruptCammand.None;
            isHome = false;
            isGriped = false;
            LogInput($"{Resource.Home}{param}");
            // The token source is cancelled in finally so the background calibration task stops
            // when homing ends.
            var cts = new CancellationTokenSource();
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    return result;
                }

                // An emergency stop state refuses homing before any axis is moved.
                if (isEMGStop)
                {
                    result.AlarmInfo = Resource.IsEMGStopNotCanRunCammand;
                    return result;
                }

                // Axis set 1 supplies every axis name used below; axis set 2 must also exist, but
                // it is only checked for null.
                var xAxisSet = _axesComp.GetAxisSet((byte)1);
                if (xAxisSet == null)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    return result;
                }
                var zAxisSet = _axesComp.GetAxisSet((byte)2);
                if (zAxisSet == null)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    return result;
                }

                // Calibrate1000Escape runs in parallel with the whole homing sequence and is tied
                // to cts.Token.
                task = Task.Factory.StartNew(Calibrate1000Escape, cts.Token);

                // The signal is reset right after Interrupt, before the first
                // CheckAndResponseInterruptSignal, so that call's signal does not end the
                // sequence.
                Interrupt(3, true, 30);
                ResetInterruptSignal();

                this._axesComp.SwitchAxisSet(xAxisSet.ArmId);
                var prefixCammands = new string[] { };

                // The home light is set on the axes, grippers and tips components before motion
                // starts.
                this._axesComp.SetLightHome();

                this._grippersComp.SetLightHome();
                this._tipsComp.SetLightHome();

                // Tip Z homing is given arm 1's X and Y axis names and must succeed before any
                // other axis moves.
                stepOk = this._tipsComp.HomeZ(new List<string> { xAxisSet.XAxisName, xAxisSet.YAxisName });

                if (!stepOk)
                {
                    result.AlarmInfo = $"{Resource.Home}:" + string.Join<string>(",", new List<string> { xAxisSet.XAxisName, xAxisSet.YAxisName });
                    return result;
                }
                // Returns false when an interrupt is pending; result is passed in and replaced
                // through out, so the returned result is the one that function builds.
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                stepOk = this._tipsComp.SwitchX();
                if (!stepOk)
                {
                    result.AlarmInfo = $"{Resource.Home}:" +
                        string.Join<string>(",", new List<string> { xAxisSet.ZAxisName, xAxisSet.XAxisName, xAxisSet.YAxisName });
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Finds the gripper axis whose Ip equals the Z axis name up to one character
                // before the colon: for "abc5:2" IndexOf(':') is 4 and Substring(0, 3) gives
                // "abc". With no colon, Substring(0, -2) throws, and with no match First throws;
                // either exception ends up in the catch.
                var armCamAxis = _grippersComp.Axes.First(p => p.Ip == xAxisSet.ZAxisName.Substring(0, xAxisSet.ZAxisName.IndexOf(':') - 1));

                SetCurrentMoveAxisNamesOfGripper(new List<string>() { xAxisSet.ZAxisName }, true);
                // isZMoved keeps the result of this first Z move; a failure does not stop the
                // sequence here but decides the second Z pass further down.
                bool isZMoved = stepOk = _grippersComp.SetPos(xAxisSet.ZAxisName, armCamAxis.AxisIndex, 100, 100, 10);
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // Y, X and Z are homed one at a time in that order, each as its own HomeMove call,
                // with an interrupt check after each.
                prefixCammands = new string[] { xAxisSet.YAxisName, };
                if (!this._axesComp.HomeMove(prefixCammands))
                {
                    result.AlarmInfo = $"{Resource.Home}:" + string.Join(",", prefixCammands);
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                prefixCammands = new string[] { xAxisSet.XAxisName, };
                if (!this._axesComp.HomeMove(prefixCammands))
                {
                    result.AlarmInfo = $"{Resource.Home}:" + string.Join(",", prefixCammands);
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                prefixCammands = new string[] { xAxisSet.ZAxisName, };
                if (!this._axesComp.HomeMove(prefixCammands))
                {
                    result.AlarmInfo = $"{Resource.Home}:" + string.Join(",", prefixCammands);
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // The X gripper axis is found by the same cut-before-colon rule; a gripper bound
                // to that axis Ip triggers a move to 10 above its negative software limit first.
                DriverLibrary.HXAxis xArmCamAxis = this._grippersComp.Axes.First(p => p.Ip == xAxisSet.XAxisName.Substring(0, xAxisSet.XAxisName.IndexOf(':') - 1));
                var gripper = _grippersComp.Grippers.FirstOrDefault(p => p.AxisIp == xArmCamAxis.Ip.ToString());
                if (gripper!=null)
                {
                    if (!(stepOk = this._grippersComp.SetPos(xAxisSet.XAxisName, xArmCamAxis.SoftwareLimitNegative + 10, 100, 0, 60)))
                    {
                        result.AlarmInfo = $"{Resource.Move}{Resource.Fail}";
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // The X axis then goes to position 60, whether or not the limit move above ran.
                stepOk = this._grippersComp.SetPos(xAxisSet.XAxisName, 60);
                if (!(stepOk ))
                {
                    result.AlarmInfo = $"{Resource.Home}:" + xAxisSet.XAxisName;
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The second Z pass runs when the first Z move failed, when isFirstRun is true, or
                // when isEMGStopFreeFirstRun is set. Example: isZMoved true, isFirstRun false and
                // the flag false give !(true && true) || false, which is false, so the pass is
                // skipped.
                if (!(isZMoved && !isFirstRun) || isEMGStopFreeFirstRun)
                {
                    armCamAxis = this._grippersComp.Axes.First(p => p.Ip == xAxisSet.ZAxisName.Substring(0, xAxisSet.ZAxisName.IndexOf(':') - 1));
                    SetCurrentMoveAxisNamesOfGripper(new List<string>() { xAxisSet.ZAxisName }, true);
                    stepOk = this._grippersComp.SetPos(xAxisSet.ZAxisName, armCamAxis.AxisIndex, 100, 100, 10);
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Only this final Z move to 60 decides failure in the second pass.
                    stepOk = this._grippersComp.SetPos(xAxisSet.ZAxisName, 60);
                    if (!(stepOk ))
                    {
                        result.AlarmInfo = $"{Resource.Home}:" + xAxisSet.ZAxisName;
                        return result;
                    }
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
                // Cancellation is requested first and the task is then awaited; any exception from
                // Wait, including one from a cancelled task, is discarded so it cannot replace the
                // homing result.
                cts.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {

                }
                // Any call that reached the try clears isFirstRun, even a failed one, so the
                // second Z pass is forced only until then; isHome is true only on Success.
                isFirstRun = false;
                this.isHome = result.Result == ResultType.Success;
                LogOutput(Resource.Home + "," + result.ToStringEx());
            }
        }

        /// <summary>
        /// Homes the tip and Z axes of one arm; armId is an arm identifier that is turned into a
        /// 1-based position in ArmIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            HxResult result = new HxResult();
            bool stepOk = false;
            SetLanguage();
            if (!isInitialize)
            {
                result = new HxResult { Information = Resource.IsNotInitialized + $"{ Method.GetCurrentMethodName()}({armId})", Result = ResultType.Fail };
                return result;
            }

            // Only the interrupt command is cleared here; unlike Home, the signal is not reset and
            // no background task is started.
            currentInterruptCammand = InterruptCammand.None;
            LogInput($"{Resource.HomeZ}armId({armId}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resource.IsEMGStopNotCanRunCammand;
                    return result;
                }

                // FindIndex gives -1 for an unknown id, which becomes 0. Example: with ArmIds {3,
                // 7}, armId 7 becomes 2, and armId 5 becomes 0.
                armId = ArmIds.FindIndex(p => p == armId) + 1;
                var xAxisSet = _axesComp.GetAxisSet((byte)armId);
                // A null axis set or a position above ArmNum explicitly sets Fail before
                // returning.
                if (xAxisSet == null||armId>ArmNum)
                {
                    result.AlarmInfo = GetAxisSetErrInfo();
                    result.Result = ResultType.Fail;
                    return result;
                }

                // Interrupt is raised here without the reset that Home performs after it.
                Interrupt(3, true, 30);

                var prefixCammands = new string[] { };

                this._axesComp.SetLightHome();


                // Arm position 1 only homes the tip Z axes; higher positions also check tips, move
                // the gripper and home Y and Z.
                if (armId < 2)
                {
                    stepOk = this._tipsComp.HomeZ(new List<string> { xAxisSet.XAxisName, xAxisSet.YAxisName, });
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{Resource.Home}:" +
                            string.Join<string>(",", new List<string> { xAxisSet.XAxisName, xAxisSet.YAxisName });
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    stepOk = this._tipsComp.HomeZ(new List<string> { xAxisSet.XAxisName, xAxisSet.YAxisName, });
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{Resource.Home}:" +
                            string.Join<string>(",", new List<string> { xAxisSet.XAxisName, xAxisSet.YAxisName });
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // CheckTipMound fills isChecked and tipAxisNames through ref; if the call
                    // fails or the check is not confirmed, DropTip receives whatever names it
                    // returned, possibly null.
                    bool isChecked = false;
                    List<string> tipAxisNames = null;
                    stepOk = this._tipsComp.CheckTipMound(
                        new List<string> { xAxisSet.YAxisName }, false, ref isChecked,
                        ref tipAxisNames);
                    if (!stepOk || !isChecked)
                    {
                        stepOk = this._tipsComp.DropTip(tipAxisNames);
                        if (!stepOk)
                        {
                            result.AlarmInfo = Resource.UnknownDropTipFailAlarm;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    var xArmCamAxis = this._grippersComp.Axes.First(p => p.Ip == xAxisSet.XAxisName.Substring(0, xAxisSet.XAxisName.IndexOf(':') - 1));
                    // The target comes from the X gripper axis's negative software limit plus 3,
                    // but it is applied to the Z axis move below.
                    var pos = xArmCamAxis.SoftwareLimitNegative + 3;

                    SetCurrentMoveAxisNamesOfGripper(new List<string> { xAxisSet.ZAxisName }, true);
                    if (!(stepOk = _grippersComp.SetPos( xAxisSet.ZAxisName, pos, 100, 100, 10)))
                    {
                        result.AlarmInfo = $"{Resource.Move}:" + xAxisSet.ZAxisName;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Y is homed before Z, each in a separate HomeMove call with an interrupt
                    // check after it.
                    prefixCammands = new string[] { xAxisSet.YAxisName };
                    if (!this._axesComp.HomeMove(prefixCammands))
                    {
                        result.AlarmInfo = $"{Resource.Home}:" + string.Join(",", prefixCammands);
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    prefixCammands = new string[] { xAxisSet.ZAxisName, };
                    if (!this._axesComp.HomeMove(prefixCammands))
                    {
                        result.AlarmInfo = $"{Resource.Home}:" + string.Join(",", prefixCammands);
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // The Z axis record is looked up again after homing; its AxisIndex is passed
                    // as the second argument of the X move below.
                    var armCamAxis = this._grippersComp.Axes.First(p => p.Ip == xAxisSet.ZAxisName.Substring(0, xAxisSet.ZAxisName.IndexOf(':') - 1));

                    // After homing, Z is driven to position 60 before X moves.
                    stepOk = this._grippersComp.SetPos(xAxisSet.ZAxisName, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{Resource.Home}:" + xAxisSet.ZAxisName;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    SetCurrentMoveAxisNamesOfGripper(new List<string> { xAxisSet.XAxisName }, true);
                    // X moves last; a failure reports a generic move failure rather than the axis
                    // name.
                    stepOk = _grippersComp.SetPos(xAxisSet.XAxisName, armCamAxis.AxisIndex, 100, 0, 60);
                    if (!(stepOk ))
                    {
                        result.AlarmInfo = $"{Resource.Move}{Resource.Fail}";
                        return result;
                    }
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
                // HomeZ does not touch isHome or isFirstRun; it only logs the result on every path
                // inside the try.
                LogOutput(Resource.HomeZ + "," + result.ToStringEx());
            }
        }
    }
}
