/*
 * Drives a MachineX3's fan, fan speed, floodlight and homing sequence. Each method returns an
 * HxResult that starts as Fail with localized Information text and becomes Success only after
 * every check and hardware step passes. FFU and Floodlight switch a digital output on _axesComp,
 * while FFUSpeed writes an analog value through _supportsComp; all three refuse to act when their
 * component is null or reports a bad status. Home clears motion and distance state, checks
 * connection, initialization and the emergency-stop flag, then homes robot 1's axes one group at a
 * time, checking the interrupt signal between steps. Every method calls SetLanguage before
 * building localized text and logs its final result in a finally block.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Resources;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        /// <summary>
        /// 控制风机
        /// </summary>
        /// <param name="status">1打开，0关闭</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            // SetLanguage runs first so the localized Information and alarm texts built below use
            // the current language.
            SetLanguage();
            // Result defaults to Fail, so every early return below reports failure and only the
            // last step in the try sets Success.
            var result = new HxResult()
            {
                Information = $"{this.GetLanguageInfo("_machineX3.info17")}{status}",
                Result = ResultType.Fail
            };
            this.Debug($"FFU status:{status}");
            try
            {
                // A null _axesComp is reported as uninitialized instead of reaching the calls
                // below, where it would throw and end up in the catch with raw exception text.
                if(_axesComp == null)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.UNINTIALIZE);
                    return result;
                }
                // IsStatusOk also yields a message, which is appended after the localized hardware
                // text so the alarm shows the component's own reason.
                if (!this._axesComp.IsStatusOk(out var msg))
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.HARDWARE)},{msg}";
                    return result;
                }
                bool written = true;
                // Only status 0 switches the output off; any other value switches it on, so status
                // 2 behaves like 1. The output is addressed by the text GetLanguageInfo returns
                // for the info2 key.
                if (status == 0) written = _axesComp.IO_Do(this.GetLanguageInfo("_machineX3.info2"), false);
                else { written = _axesComp.IO_Do(this.GetLanguageInfo("_machineX3.info2"), true); }
                
                // IO_Do returning false means the output was not set, and the call fails with the
                // generic operation alarm.
                if (!written)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.OPERATION);
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions become a Fail result carrying the full exception text, so callers
                // always get an HxResult rather than an exception.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path, including early returns and the catch, so each call's
                // final result is logged as JSON.
                this.Debug($"{this.GetLanguageInfo("_machineX3.info13")}{result.ToJsonString()}");
            }
        }

        /// <summary>
        /// 设置风机速度
        /// </summary>
        /// <param name="speed">范围 0~100</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFUSpeed(int speed)
        {
            SetLanguage();
            var result = new HxResult()
            {
                Information = $"{this.GetLanguageInfo("_machineX3.info15")}{speed}",
                Result = ResultType.Fail
            };
            this.Debug($"FFUSpeed speed:{speed}");
            try
            {
                // Fan speed goes through _supportsComp, not _axesComp, so the null and status
                // checks apply to that component instead.
                if (_supportsComp == null)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.UNINTIALIZE);
                    return result;
                }
                if (!this._supportsComp.IsStatusOk(out var msg))
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.HARDWARE)},{msg}";
                    return result;
                }
                bool written = true;
                // Only 0 through 100 inclusive is written, to analog channel 1. For example, 100
                // is written, while 101 or -1 fails before any hardware write. Return carries
                // whether the write succeeded.
                if (speed >= 0 && speed <= 100) written = _supportsComp.WriteAnalog()
                        .Write(1, speed)
                        .Return;
                else
                {
                    // An out-of-range speed fails with the alarm text from the LayTipsMoveSpeed
                    // key, without touching hardware.
                    result.AlarmInfo = this.GetLanguageInfo("LayTipsMoveSpeed");
                    return result;
                }
                if (!written)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.OPERATION);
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
                this.Debug($"{this.GetLanguageInfo("_machineX3.info16")}{result.ToJsonString()}");
            }
        }

        /// <summary>
        /// 灯光控制
        /// </summary>
        /// <param name="status">1打开，0关闭</param>
        /// <param name="id">灯光编号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            SetLanguage();
            // Information carries both status and id, but id appears only in this text. The output
            // switched below is the same one whatever id is passed.
            var result = new HxResult()
            {
                Information = $"{this.GetLanguageInfo("_machineX3.info50")}{status}{this.GetLanguageInfo("_machineX3.info51")}{id}",
                Result = ResultType.Fail
            };
            this.Debug($"Floodlight status:{status}");
            try
            {
                if (_axesComp == null)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.UNINTIALIZE);
                    return result;
                }
                if (!this._axesComp.IsStatusOk(out var msg))
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.HARDWARE)},{msg}";
                    return result;
                }
                bool written = true;
                // Same on/off rule as FFU: 0 turns the output off and any other status turns it
                // on, here on the output named by the info46 text.
                if (status == 0) written = _axesComp.IO_Do(this.GetLanguageInfo("_machineX3.info46"), false);
                else { written = _axesComp.IO_Do(this.GetLanguageInfo("_machineX3.info46"), true); }

                if (!written)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.OPERATION);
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
                this.Debug($"{this.GetLanguageInfo("_machineX3.info52")}{result.ToJsonString()}");
            }
        }

        /// <summary>
        /// 机器人复位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            SetLanguage();
            this.Debug($"{this.GetLanguageInfo("_machineX3.info14")}{param.ToJsonString()}");
            // Information uses the connection-required text, and Result stays Fail until the whole
            // sequence completes.
            var result = new HxResult() { Information = this.LoadLanguageByKey("MibeNix.COMM.X3.REQUIRE_CONNECTED"), Result = ResultType.Fail };
            var stepOk = false;
            // task stays null when a check fails before the watcher starts, which is why the
            // finally block uses task?.
            var task = default(Task);
            // The anonymous object bundles the cancellation source and this instance, so the
            // watcher lambda reaches both through one captured variable.
            var arg = new
            {
                cts = new CancellationTokenSource(),
                _this = this,
            };
            // The reset happens before the connection checks, so even a Home that fails at once
            // leaves isGriped cleared and the distance caches emptied. isHome stays false until
            // the finally block sets it from the outcome.
            isGriped = false;
            isHome = false; //复位之前锁住复位和归零,复位失败就一直锁住复位和归零按钮
            // The global and local culture dish and plate distances go back to zero, and the
            // distance map and three-element sampling buffers are replaced, so earlier
            // measurements are not reused after homing.
            globalCultureDishDistance = 0;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
            globalCulturePlateDistanceSampling = new float[3];
            globalCultureDishDistanceSampling = new float[3];
            globalCulturePlateDistance = 0;
            localCultureDishDistance = 0;
            localCulturePlateDistance = 0;
            // Clearing the shared interrupt command keeps a leftover command from making the
            // watcher started below cancel on its first poll.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            ResetInterruptSignal();
            try
            {
                // Connection, initialization and emergency stop are checked in that order, and the
                // first failing one decides the alarm text.
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.UNINTIALIZE);
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = this.GetLanguageInfo("EMGstop");
                    return result;
                }

                // If either robot is missing, Home fails with the generic other-error text before
                // any motion starts.
                var axis1 = this._axesComp.Robot(1);
                if (axis1 == null)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.OTHER);
                    return result;
                }
                var axis2 = this._axesComp.Robot(2);
                if (axis2 == null)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.OTHER);
                    return result;
                }

                //启动监控急停信号
                task = Task.Factory.StartNew(() =>
                {
                    //有个急停信号，联动启动机械臂的时候需要判断急停信号
                    while (!arg.cts.IsCancellationRequested)
                    {
                        // The watcher polls about every 100 ms and cancels its own token source on
                        // the first emergency stop or non-None interrupt command, then exits.
                        if (arg._this.isEMGStop)
                        {
                            arg.cts.Cancel();
                            break;
                        }
                        else if (currentInterruptCammand != InterruptCammand.None)
                        {
                            arg.cts.Cancel();
                            break;
                        }
                        Task.Delay(100).Wait();
                    }
                }, arg.cts.Token);

                // An immediate-pause Interrupt on the alarm source, with a 30-second timeout, is
                // issued first, and ResetInterruptSignal clears the signal right after, before any
                // axis moves.
                this.Interrupt(InterruptSource.IN_ALARM, true, 30);
                ResetInterruptSignal();
                // The robot reset and the home initialization of axes, gripper and tip rack all
                // run before the first homing move.
                this._axesComp.RobotReset();
                var homeAxis = new string[] { };
                this._axesComp.HomeAxesInit();
                this._grippersComp.HomeInit();
                this._tipsComp.SetRackArr();
                // The first motion homes robot 1's Z2 tip-rod axes. On failure, the alarm lists
                // every Z2 axis name joined by commas.
                stepOk = this._tipsComp.HomeZ(axis1.AxisSet(SHLH_AxisType._Z2.ToString()).Select(item => item.Name));
                if (!stepOk)
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{string.Join(",", axis1.AxisSet(SHLH_AxisType._Z2.ToString()).Select(item => item.Name))}";
                    return result;
                }
                // CheckAndResponseInterruptSignal can replace result through its out parameter,
                // and a false return ends Home with that result. The same check follows each later
                // step.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //移动机械爪使其移出Z轴丝杆，桶体的位置，如果机械爪张开，会导致整体复位的时候夹爪碰到Z丝杆，导致报错
                var gripAxis = this._grippersComp.Axes.First(item => item.Name == axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name);
                // The gripper is marked as the moving axis, then driven toward its Lower limit.
                // The outcome is kept in released and is not treated as a failure here; it is used
                // at the end to decide whether to release the gripper a second time.
                SetCurrentMoveAxisNamesOfGripper(new string[] { axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name }, true);
                var released = stepOk = this._grippersComp.MoveHome(axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name, gripAxis.Lower, 100, 100f, 10);
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Only the first Z1 axis of robot 1 is homed, and this happens before X and Y
                // move.
                homeAxis = new string[] { axis1.AxisSet(SHLH_AxisType._Z1.ToString()).First().Name };
                stepOk = this._axesComp.HomeMove(homeAxis);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{string.Join(",", homeAxis)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //移动X/Y使其回原点
                homeAxis = new string[] { axis1.AxisSet(SHLH_AxisType._X.ToString()).First().Name, axis1.AxisSet(SHLH_AxisType._Y.ToString()).First().Name };
                // X and Y home together in a single HomeMove call.
                stepOk = this._axesComp.HomeMove(homeAxis);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{string.Join(",", homeAxis)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //获取枪头杆初始原点归零时的电机圈数信号
                stepOk = this._tipsComp.HomeInit();
                // A failed tip-rod initialization gets only the generic operation alarm, with no
                // axis names.
                if (!stepOk)
                {
                    result.AlarmInfo = this.LoadLanguageByKey(Program.OPERATION);
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //枪头杆归零
                stepOk = this._tipsComp.HomeMove(axis1.AxisSet(SHLH_AxisType._Z2.ToString()).Select(item => item.Name));
                if (!stepOk)
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{string.Join(",", axis1.AxisSet(SHLH_AxisType._Z2.ToString()).Select(item => item.Name))}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The S axis homes next; First takes only the first S axis name even if several
                // exist.
                homeAxis = new string[] { axis1.AxisSet(SHLH_AxisType._S.ToString()).Select(item => item.Name).First() };
                stepOk = _axesComp.HomeMove(homeAxis);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{string.Join(",", homeAxis)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // gripAxis is read again, and the gripper object is fetched to check its
                // IsTightenAllowed flag.
                gripAxis = this._grippersComp.Axes.First(item => item.Name == axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name);
                var gripper = _grippersComp.GetGripper(axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name);
                // When tightening is allowed, the gripper first opens to 10 above its Lower limit,
                // and a failure here has its own alarm text.
                if (gripper.IsTightenAllowed)
                {
                    //放开机械爪
                    stepOk = this._grippersComp.MoveHome(axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name, gripAxis.Lower + 10, 100, 0, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = GetLanguageInfo("_axesOperateComp.info15aa");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // The gripper then homes with MoveHomeSpec and 60, whether or not the branch above
                // ran.
                stepOk = this._grippersComp.MoveHomeSpec(axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name,60);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // A second release and home runs when the first release failed, or when isFirstRun
                // or isEMGStopFreeFirstRun is set. Because isFirstRun is cleared in finally, later
                // calls repeat this only if the release fails or the other flag is set.
                if (!released || isFirstRun || isEMGStopFreeFirstRun)
                {
                    //归零时再松开一次防止异常卡爪
                    gripAxis = this._grippersComp.Axes.First(item => item.Name == axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name);
                    SetCurrentMoveAxisNamesOfGripper(new string[] { axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name }, true);
                    // Only the MoveHomeSpec result that follows decides failure in this branch;
                    // this release result is overwritten.
                    stepOk = this._grippersComp.MoveHome(axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name, gripAxis.Lower, 100, 100f, 10);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    stepOk = this._grippersComp.MoveHomeSpec(axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{this.LoadLanguageByKey(Program.OPERATION)}{this.GetLanguageInfo("_machineX2.info35")}{axis1.AxisSet(SHLH_AxisType._GRIPPER.ToString()).First().Name}";
                        return result;
                    }
                }
                // Success is set only after the last gripper step has passed.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception during homing ends as Fail with the exception text. The finally
                // block still stops the watcher and updates isHome.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The watcher is cancelled and awaited, then it and the cancellation source are
                // disposed on every exit; a cancelled task can throw on Wait, so that is swallowed.
                arg.cts.Cancel();
                try
                {
                    task?.Wait();
                    task?.Dispose(); ;
                }
                catch (Exception)
                {
                }
                // The source is disposed only after the watcher has been waited on, so the lambda
                // no longer reads it.
                arg.cts.Dispose();
                // isFirstRun is cleared after every Home attempt, whether it succeeded or failed.
                isFirstRun = false;
                // isHome turns true only for a successful Home. A failed one leaves homing locked,
                // as set before the checks.
                isHome = result.Result == ResultType.Success;
                // The final result is logged as JSON whichever path ended the sequence.
                this.Debug($"{this.GetLanguageInfo("_machineX2.info39")}{result.ToJsonString()}");
            }
        }
    }
}
