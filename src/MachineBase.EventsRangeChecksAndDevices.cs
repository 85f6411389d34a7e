/*
 * Part of the MachineBase singleton. It relays hardware alarm and signal-change events to
 * subscribers and reacts to the emergency-stop input by updating the shared isEMGStop, isHome and
 * isEMGStopFreeFirstRun state and resetting the axes of each present component. A set of helpers
 * checks target positions against the limits of the axes, tips or gripper components and writes a
 * failure message into an HxResult. The device commands for the anemometer, FFU and sterilizing
 * lamp all follow one pattern: start with a failing HxResult, check that the component is present
 * and alive, call it, mark success, and log the serialized result in a finally block. Several
 * further virtual operations do nothing here and report failure unless a derived class overrides
 * them.
 */
using DataRWDalDrive;
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// 报警事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AlarmEventHandler(object sender, AlarmEventArgs e)
        {
            // Any exception thrown by a subscriber to the forwarded alarm is caught and traced, so
            // a failing handler does not propagate back into the component that raised the alarm.
            try
            {
                // Forwards the alarm unchanged to the delegate stored in cyWA6Ckgm; the
                // null-conditional call does nothing when no handler is attached.
                cyWA6Ckgm?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Trace.TraceError("获取报警事件时发生错误：" + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// 信号改变事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SignalChangedEventHandle(object sender, SignalChangedEventArgs e)
        {
            string typeName = default;
            try
            {
                // Every signal change is logged with its name and value before dispatch, so names
                // without a case below are still recorded.
                Output($"{Resources.q5yd89qCj5()}{e.Name}:{e.Value}");
                typeName = e.Name;
                switch (typeName)
                {
                    case Constant.IO_EMGStop:
                        {
                            // The input is active-low: e.Value false means the emergency stop is
                            // engaged, so isEMGStop becomes true. The flag is written to both the
                            // DeviceBase type and this instance, so code reading either one sees
                            // the same state.
                            DeviceBase.IsEMGStop = this.isEMGStop = !e.Value;
                            if (isEMGStop)
                            {
                                // Engaging the stop clears isHome, so the machine no longer counts
                                // as homed. isEMGStopFreeFirstRun is false until the stop is
                                // released again.
                                isHome = false;
                                isEMGStopFreeFirstRun = false;
                            }
                            else
                            {
                                isEMGStopFreeFirstRun = true;
                                // Polls stop_signal with a 1 ms timeout. If it is set, it is reset
                                // so that a stop signalled before the release does not satisfy
                                // later waits.
                                var stopSignaled = stop_signal.WaitOne(1);

                                if (stopSignaled)
                                {
                                    stop_signal.Reset();
                                }

                                // On the very first run the card has not been initialised yet, so
                                // the axis reset is skipped; on any later release the card's axes
                                // are reset when the axis module is present.
                                if (!isFirstRun && _axesComp != null)
                                {
                                    _axesComp.card.ResetInsAxis();
                                }
                            }

                            // Each component that exists receives the new flag. ResetInitAxis is
                            // called only when the stop is engaged; on release only the flag is
                            // cleared. Null components are skipped.
                            if (_axesComp != null)
                            {
                                _axesComp.IsEMGStop = this.isEMGStop;
                                if (isEMGStop)
                                {
                                    _axesComp.ResetInitAxis();
                                }
                            }
                            if (_tipsComp != null)
                            {
                                _tipsComp.IsEMGStop = this.isEMGStop;
                                if (isEMGStop)
                                {
                                    _tipsComp.ResetInitAxis();
                                }
                            }
                            if (_grippersComp != null)
                            {
                                _grippersComp.IsEMGStop = this.isEMGStop;
                                if (isEMGStop)
                                {
                                    _grippersComp.ResetInitAxis();
                                }
                            }
                            if (_grippersComp2 != null)
                            {
                                _grippersComp2.IsEMGStop = this.isEMGStop;
                                if (isEMGStop)
                                {
                                    _grippersComp2.ResetInitAxis();
                                }
                            }
                        }
                        break;
                    // A true laser-sensor input halts all axis motion through StopAll, but only
                    // while no emergency stop is active and the axes component exists; a false
                    // value does nothing here.
                    case Constant.DI_GrippersComp_雷射传感器输入E:
                        if (!isEMGStop && _axesComp != null && e.Value)
                        {
                            _axesComp.StopAll();
                        }
                        break;
                }
                // Subscribers are notified after the built-in handling, for every signal name
                // including those without a case.
                HsnnWKtAg?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                // If an exception occurs before the subscriber call, it is logged, and subscribers
                // are not notified of that change.
                Trace.TraceError($"{Resources.q5yd89qCj5()}" + ex.ToString());
            }
        }

        /// <summary>
        /// 检查轴更改之后是否在正常范围内
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckAxisPosIsInRange(List<AxisPos> axisPos, HxResult hxResult, out HxResult hxResultNew)
        {
            // The loop stops at the first target outside the limits of _axesComp, so only one
            // failure is reported. For example, if an axis "X" at 500 is rejected, Result becomes
            // Fail and AlarmInfo reads "“X”为500，…" followed by the resource suffix. An empty list
            // returns true and leaves hxResult as it was.
            var allInRange = true;
            foreach (var axisTarget in axisPos)
            {
                if (!_axesComp.CheckPosIsInRange(axisTarget.AxisName, axisTarget.Pos))
                {
                    allInRange = false;
                    hxResult.Result = ResultType.Fail;
                    hxResult.AlarmInfo = string.Format("“{0}”为{1}，超出或者位于安全位置，禁止操作", axisTarget.AxisName, axisTarget.Pos) + Resources.q5yd89qCj5();
                    break;
                }
            }
            // hxResultNew carries the result after the checks: it is marked as failed when a
            // target was rejected and otherwise holds the result as passed in.
            hxResultNew = hxResult;
            return allInRange;
        }

        /// <summary>
        /// 检查轴更改之后是否在正常范围内
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckGripperPosIsInRange(List<AxisPos> axisPos, HxResult hxResult, out HxResult hxResultNew)
        {
            // Same early-exit check as for the axes, but the positions are validated against the
            // limits of _grippersComp.
            var allInRange = true;
            foreach (var axisTarget in axisPos)
            {
                if (!_grippersComp.CheckPosIsInRange(axisTarget.AxisName, axisTarget.Pos))
                {
                    allInRange = false;
                    hxResult.Result = ResultType.Fail;
                    hxResult.AlarmInfo = string.Format("“{0}”为{1}，超出或者位于安全位置，禁止操作", axisTarget.AxisName, axisTarget.Pos) + Resources.q5yd89qCj5();
                    break;
                }
            }
            hxResultNew = hxResult;
            return allInRange;
        }

        /// <summary>
        /// 检查轴更改之后是否在正常范围内
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckGripperPosIsInRange(List<AxisPos> axisPos, HxResult hxResult, out HxResult hxResultNew, GrippersComp grippersComp)
        {
            // This overload lets the caller choose which gripper component validates the
            // positions, for example one other than _grippersComp. Otherwise it behaves like the
            // overload without that parameter.
            var allInRange = true;
            foreach (var axisTarget in axisPos)
            {
                if (!grippersComp.CheckPosIsInRange(axisTarget.AxisName, axisTarget.Pos))
                {
                    allInRange = false;
                    hxResult.Result = ResultType.Fail;
                    hxResult.AlarmInfo = string.Format("“{0}”为{1}，超出或者位于安全位置，禁止操作", axisTarget.AxisName, axisTarget.Pos) + Resources.q5yd89qCj5();
                    break;
                }
            }
            hxResultNew = hxResult;
            return allInRange;
        }

        /// <summary>
        /// 检查轴更改之后是否在正常范围内
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckTipPosIsInRange(List<AxisPos> axisPos, HxResult hxResult, out HxResult hxResultNew)
        {
            // Delegates to the overload that takes a TipsComp and passes _tipsComp.
            return CheckTipPosIsInRange(axisPos, hxResult, out hxResultNew, _tipsComp);
        }

        /// <summary>
        /// 检查轴更改之后是否在正常范围内
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool CheckTipPosIsInRange(List<AxisPos> axisPos, HxResult hxResult, out HxResult hxResultNew, TipsComp tipsComp)
        {
            // The first position rejected by tipsComp sets Result to Fail, fills AlarmInfo and
            // ends the loop; positions after it are not checked.
            var allInRange = true;
            foreach (var axisTarget in axisPos)
            {
                if (!tipsComp.CheckPosIsInRange(axisTarget.AxisName, axisTarget.Pos))
                {
                    allInRange = false;
                    hxResult.Result = ResultType.Fail;
                    hxResult.AlarmInfo = string.Format("“{0}”为{1}，超出或者位于安全位置，禁止操作", axisTarget.AxisName, axisTarget.Pos) + Resources.q5yd89qCj5();
                    break;
                }
            }
            hxResultNew = hxResult;
            return allInRange;
        }

        /// <summary>
        /// 读取风速值
        /// </summary>
        /// <param name="id">风速计ID</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Anemograph(int id = 1)
        {
            HxResult hxResult = default;
            float speed = default;
            bool callOk = default;

            {
                // SetLanguage is called before any resource strings are read below.
                SetLanguage();

                Output($"读取风速值");
                // The result starts as Fail, so every early return reports failure; only the full
                // successful path sets Success.
                hxResult = new HxResult { Information = string.Format(Resources.o8G8l6r4tf94NoBJ7J4(), id), Result = ResultType.Fail };


                try
                {
                    // Without a supports component no reading is possible, so the method returns
                    // at once with the corresponding alarm text.
                    if (_supportsComp == null)
                    {
                        hxResult.AlarmInfo = Resources.r2kgCGMKNumC0mKTgf();
                        return hxResult;
                    }

                    if (_supportsComp == null || _supportsComp.IsDead)
                    {
                        hxResult.AlarmInfo = string.Format(Resources.QC38HErVbyuoSRcRxxN(), _supportsComp.ToString());
                        return hxResult;
                    }

                    // The reading is written into speed through ref. A false return means the read
                    // failed, and no speed is reported.
                    callOk = _supportsComp.GetAnemograph(1, ref speed);
                    if (!callOk)
                    {
                        hxResult.AlarmInfo = Resources.bXiV8br1qjkjRAJLuhi();
                        return hxResult;
                    }

                    hxResult.Result = ResultType.Success;
                    // On success the speed is returned as a single string in Details; for example,
                    // 0.35f becomes "0.35".
                    hxResult.Details = new List<string> { speed.ToString() };
                    return hxResult;
                }
                catch (Exception ex)
                {
                    // Exceptions are turned into a failed result that carries the full exception
                    // text instead of being rethrown.
                    hxResult.AlarmInfo = ex.ToString();
                    return hxResult;
                }
                finally
                {
                    // The finally block logs the serialized result on every exit path, including
                    // early returns and caught exceptions.
                    Output(Resources.x0l2LbH5yd9E03iPkr() + Newtonsoft.Json.JsonConvert.SerializeObject(hxResult));
                }
            }

        }

        /// <summary>
        /// 控制FFU
        /// </summary>
        /// <param name="status">0:关闭，1:打开 </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult FFU(int status)
        {
            HxResult hxResult = default;


            {
                SetLanguage();

                Output($"执行：DEMAND_SPECIAL Src %d,%d FFU设备状态：{status}");

                // Starts as Fail with the requested status in Information; only the successful
                // path below changes Result.
                hxResult = new HxResult { Information = Resources.Sxoun8r8Na2ixdalm5A() + status.ToString(), Result = ResultType.Fail };

                bool callOk = default;
                try
                {
                    // Lite_Choice and T200 switch the fan through a digital output on the axes
                    // component. All other models use fan unit 1 on the supports component.
                    if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                    {
                        if (_axesComp == null)
                        {
                            hxResult.AlarmInfo = Resources.r2kgCGMKNumC0mKTgf();
                            return hxResult;
                        }

                        if (_axesComp == null || _axesComp.IsDead)
                        {
                            hxResult.AlarmInfo = string.Format(Resources.QC38HErVbyuoSRcRxxN(), _axesComp.ToString());
                            return hxResult;
                        }

                        // Status 0 switches the fan off; any other value, not only 1, switches it
                        // on.
                        if (status == 0)
                            callOk = _axesComp.SetSensorBug(Constant.DO_X轴单元_FFU风机开关, false);
                        else
                            callOk = _axesComp.SetSensorBug(Constant.DO_X轴单元_FFU风机开关, true);

                        // A false return from the output call is reported as a failed command with
                        // the matching alarm text.
                        if (!callOk)
                        {
                            hxResult.AlarmInfo = Resources.bXiV8br1qjkjRAJLuhi();
                            return hxResult;
                        }

                    }
                    else
                    {
                        if (_supportsComp == null)
                        {
                            hxResult.AlarmInfo = Resources.r2kgCGMKNumC0mKTgf();
                            return hxResult;
                        }

                        if (_supportsComp == null || _supportsComp.IsDead)
                        {
                            hxResult.AlarmInfo = string.Format(Resources.QC38HErVbyuoSRcRxxN(), _supportsComp.ToString());
                            return hxResult;
                        }

                        // Same rule on the supports path: 0 calls SetFfuOff, any other value calls
                        // SetFfuOn, both for unit 1.
                        if (status == 0)
                            callOk = _supportsComp.SetFfuOff(1);
                        else
                            callOk = _supportsComp.SetFfuOn(1);

                        if (!callOk)
                        {
                            hxResult.AlarmInfo = Resources.bXiV8br1qjkjRAJLuhi();
                            return hxResult;
                        }

                    }


                    // Success is reached only after the command on the chosen component returned
                    // true.
                    hxResult.Result = ResultType.Success;
                    return hxResult;
                }
                catch (Exception ex)
                {
                    hxResult.AlarmInfo = ex.ToString();
                    return hxResult;
                }
                finally
                {
                    // Logs the serialized result whatever the outcome, as in Anemograph.
                    Output(Resources.x0l2LbH5yd9E03iPkr() + Newtonsoft.Json.JsonConvert.SerializeObject(hxResult));
                }
            }
        }

        /// <summary>
        /// 加液
        /// </summary>
        /// <param name="param">加液参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult AddLiquid(AddLiquidMParamSH param)
        {
            // Does nothing and returns Fail with a fixed alarm text; a derived class can override
            // this virtual method to supply the operation.
            return new HxResult { Information = Resources.eDblwyAWB20dUmesAZn(), Result = ResultType.Fail, AlarmInfo = Resources.PaDPwl0yWbINCEPk67() };
        }

        /// <summary>
        /// 关闭试管盖
        /// </summary>
        /// <param name="param">试管盖参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult CloseTubeCap(ScrewTubeCapMParam param)
        {
            // Does nothing and reports failure unless overridden.
            return new HxResult { Information = Resources.E9Ku0WALrngSAXDOeq5(), Result = ResultType.Fail, AlarmInfo = Resources.PaDPwl0yWbINCEPk67() };
        }

        /// <summary>
        /// 开启试管盖
        /// </summary>
        /// <param name="param">试管盖参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult OpenTubeCap(ScrewTubeCapMParam param)
        {
            // Shares its Information text with CloseTubeCap and, like it, reports failure unless
            // overridden.
            return new HxResult { Information = Resources.E9Ku0WALrngSAXDOeq5(), Result = ResultType.Fail, AlarmInfo = Resources.PaDPwl0yWbINCEPk67() };
        }

        /// <summary>
        /// 设置摇床移动
        /// </summary>
        /// <param name="angle">角度</param>
        /// <param name="speed">速度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult ShakerMove(float angle, int speed)
        {
            // The angle and speed are ignored here; the method reports failure unless a derived
            // class overrides it.
            return new HxResult { Information = Resources.gllIpHAyj7VTeR3Olfu(), Result = ResultType.Fail, AlarmInfo = Resources.PaDPwl0yWbINCEPk67() };
        }

        /// <summary>
        /// 摇动
        /// </summary>
        /// <param name="speed">摇动速度</param>
        /// <param name="time">时长</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Shake(float speed, float time)
        {
            // The speed and duration are ignored; the method reports failure unless overridden.
            return new HxResult { Information = Resources.GU7UHjzV1vxcMYrwpk(), Result = ResultType.Fail, AlarmInfo = Resources.PaDPwl0yWbINCEPk67() };
        }

        /// <summary>
        /// 控制杀菌灯
        /// </summary>
        /// <param name="status">0:关闭，1:打开 </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult SterilizingLamp(int status, int id = 1)
        {
            HxResult hxResult = default;

            SetLanguage();

            // Information is formatted from both status and id, and Result stays Fail until the
            // lamp command succeeds.
            hxResult = new HxResult { Information = string.Format(Resources.o8G8l6r4tf94NoBJ7J4(), status, id), Result = ResultType.Fail };

            Output($"执行：DEMAND_SPECIAL Src %d,%d 杀菌灯设备状态：{status}");

            bool callOk = default;
            try
            {
                // Lite_Choice and T200 drive the lamp through a digital output on the axes
                // component, where id is not used. Other models pass id to the supports component.
                if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    if (_axesComp == null)
                    {
                        hxResult.AlarmInfo = Resources.r2kgCGMKNumC0mKTgf();
                        return hxResult;
                    }

                    if (_axesComp == null || _axesComp.IsDead)
                    {
                        hxResult.AlarmInfo = string.Format(Resources.QC38HErVbyuoSRcRxxN(), _axesComp.ToString());
                        return hxResult;
                    }

                    // Status 0 switches the lamp off; any other value switches it on.
                    if (status == 0)
                        callOk = _axesComp.SetSensorBug(Constant.DO_X轴单元_杀菌灯开关, false);
                    else
                        callOk = _axesComp.SetSensorBug(Constant.DO_X轴单元_杀菌灯开关, true);

                    if (!callOk)
                    {
                        hxResult.AlarmInfo = Resources.bXiV8br1qjkjRAJLuhi();
                        return hxResult;
                    }

                }
                else
                {
                    if (_supportsComp == null)
                    {
                        hxResult.AlarmInfo = Resources.r2kgCGMKNumC0mKTgf();
                        return hxResult;
                    }

                    if (_supportsComp == null || _supportsComp.IsDead)
                    {
                        hxResult.AlarmInfo = string.Format(Resources.QC38HErVbyuoSRcRxxN(), _supportsComp.ToString());
                        return hxResult;
                    }

                    // On the supports path id selects which lamp to switch; the default is 1.
                    if (status == 0)
                        callOk = _supportsComp.SetSterilizingLampOff(id);
                    else
                        callOk = _supportsComp.SetSterilizingLampOn(id);

                    // A false return from the supports component becomes a failed result with the
                    // matching alarm text.
                    if (!callOk)
                    {
                        hxResult.AlarmInfo = Resources.bXiV8br1qjkjRAJLuhi();
                        return hxResult;
                    }

                }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                // Exceptions from either path become a failed result holding the exception text,
                // and the finally block still logs it.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                Output(Resources.x0l2LbH5yd9E03iPkr() + Newtonsoft.Json.JsonConvert.SerializeObject(hxResult));
            }
        }
    }
}
