/*
 * Fan, fan-speed, light and homing commands are implemented here; each builds an HxResult that
 * starts as Fail, logs the request, checks its preconditions, issues hardware calls and marks
 * Success only after every call passes. Exceptions raised inside the try become the alarm text,
 * and the finally block logs the final result on every return path. Home also clears homing, grip
 * and distance state, starts a background CheckEMGTask watcher, and runs an ordered homing
 * sequence with an interrupt check after each move. Its finally block cancels the watcher, clears
 * isFirstRun and sets isHome from the outcome.
 */
#region using
using DataRWDalDrive;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

#endregion

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        #region 方法
        /// <summary>
        /// 风机操作
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            // Declared before the try so the finally block can log whichever result the method
            // ends with.
            HxResult result;
            #region 起始
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure unless the
            // success line is reached.
            result = new HxResult() { Information = String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3915), status), Result = ResultType.Fail };
            this.LogTraceInfo(String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3915), status));
            #endregion

            bool isSuccess = true;
            try
            {
                #region 前置判断
                // A missing component aborts before any hardware access, and the alarm text is
                // returned to the caller.
                if (_axesComp == null)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3234);
                    return result;
                }
                if (_axesComp == null || !_axesComp.IsConnect)
                {
                    result.AlarmInfo = string.Format("{0}:{1}",Core.LangCS.iFindString( Core.LangCS.str_Is_Not_Connect), _axesComp.IsConnect.ToString());
                    return result;
                }
                #endregion

                // Only 0 drives the output false; every other value, including negatives, drives
                // it true, so status 2 switches it on.
                if (status == 0)
                    isSuccess = _axesComp.SetDigitalValue(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8681), false);
                else
                    isSuccess = _axesComp.SetDigitalValue(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8681),true);

                // A false return from SetDigitalValue becomes the instrument-failed alarm while
                // the result stays Fail.
                if (!isSuccess)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Instrument_Failed);
                    return result;
                }
                result.Result = ResultType.Success;
                return result;


            }
            catch (System.Exception ex)
            {
                // The alarm receives the exception's full text, including its stack trace, and the
                // error is returned rather than thrown.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                #region 日志打点
                // Runs on every return path inside the try, appending the result's string form to
                // the fixed prefix.
                this.LogTraceInfo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8381) + result);
                #endregion
            }
        }
        /// <summary>
        /// 风机转速
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFUSpeed(int speed)
        {
            HxResult result;
            #region 起始
            SetLanguage();
            result = new HxResult() { Information = String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8926), speed), Result = ResultType.Fail };
            this.LogTraceInfo(String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8926), speed));
            #endregion

            bool isSuccess = true;
            try
            {
                #region 前置判断
                // Speed goes through _supportsComp, while the fan on/off switch in FFU goes
                // through _axesComp.
                if (_supportsComp == null)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3234);
                    return result;
                }
                if (_supportsComp == null || !_supportsComp.IsConnect)
                {
                    result.AlarmInfo = string.Format("{0}:{1}", Core.LangCS.iFindString(Core.LangCS.str_Is_Not_Connect), _supportsComp.IsConnect.ToString());
                    return result;
                }
                #endregion

                    // The range is inclusive: 0 and 100 are sent to SetSpeed with the fixed first
                    // argument 1, while -1 or 101 return an alarm without touching hardware.
                    if (speed >= 0 && speed <= 100)
                        isSuccess = _supportsComp.SetSpeed(1, speed);
                    else
                    {
                        result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9110);
                        return result;
                    }

                // isSuccess can only be false here when SetSpeed returned false.
                if (!isSuccess)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Instrument_Failed);
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (System.Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                #region 日志打点
                this.LogTraceInfo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4428) + result);
                #endregion
            }
        }

        /// <summary>
        /// 光源操作
        /// </summary>
        /// <param name="status"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            HxResult result;
            #region 起始
            SetLanguage();
            // id appears only in the logged Information text; the hardware call below does not use
            // it.
            result = new HxResult() { Information = String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7643), status, id), Result = ResultType.Fail };
            this.LogTraceInfo(String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7643), status, id));
            #endregion
            // status 光源开关状态 (0=OFF)
            bool isSuccess = true;
            try
            {
                #region 前置判断
                if (_axesComp == null)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3234);
                    return result;
                }
                if (_axesComp == null || !_axesComp.IsConnect)
                {
                    result.AlarmInfo = string.Format("{0}:{1}", Core.LangCS.iFindString(Core.LangCS.str_Is_Not_Connect), _axesComp.IsConnect.ToString());
                    return result;
                }
                #endregion

                // Uses the same mapping as FFU: 0 switches the output off and any other value
                // switches it on.
                isSuccess = _axesComp.SetDigitalValue(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7342), status != 0);

                if (!isSuccess)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Instrument_Failed);
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (System.Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                #region 日志打点
                this.LogTraceInfo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9325) + result);
                #endregion
            }
        }

        /// <summary>
        /// 基座复位
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            #region 起始
            SetLanguage();
            HxResult result = new HxResult() { Information = String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9425), param), Result = ResultType.Fail };
            bool isSuccess = false;
            // Stays null if a precondition fails before the watcher starts, which is why the
            // finally block tests it.
            Task task = null;
            CancellationTokenSource cancellationSource = new CancellationTokenSource();
            // The interrupt command is reset on the MachineBase type itself, so the reset is not
            // limited to this instance.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            this.LogTraceInfo(String.Format(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9425), param));
            // Cleared at entry so that a failure or exception leaves isHome false; the finally
            // block sets it again from the result.
            isHome = false;
            isGriped = false;
            this.ResetInterruptSignal();
            // Cached plate and dish distances and the distance map are discarded, and each
            // sampling array is replaced with three zeros.
            globalCulturePlateDistance = 0f;
            globalCulturePlateDistanceSampling = new float[3];
            localCulturePlateDistance = 0f;
            globalCultureDishDistance = 0f;
            globalCultureDishDistanceSampling = new float[3];
            localCultureDishDistance = 0f;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
            #endregion
            try
            {
                #region 前置判断
                // Checks run in this order: connection, initialization, then emergency stop, and
                // the first failure sets the alarm.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3889);
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9308);
                    return result;
                }
                #endregion

                #region 自定义参数和方法
                // Axis set 1 supplies the Keys and TrkList used by the homing steps below.
                AxisSet axesSet = _axesComp.GetAxes(1);
                if (axesSet == null)
                {
                    result.AlarmInfo = IxroriaStringResDataHelper.Current.FindIdString("GetAxesError", "获取轴系错误");
                    return result;
                }

                // Set 2 is fetched here, and a null result aborts with the same alarm as set 1.
                AxisSet grippersSet = _axesComp.GetAxes(2);
                if (grippersSet == null)
                {
                    result.AlarmInfo = IxroriaStringResDataHelper.Current.FindIdString("GetAxesError", "获取轴系错误");
                    return result;
                }
                // Starts only after every precondition passes; the same CancellationTokenSource is
                // cancelled in the finally block to end the watcher.
                task = Task.Factory.StartNew(() => this.CheckEMGTask(cancellationSource), cancellationSource.Token);
                #endregion

                // ResetInterruptSignal runs again right after Interrupt, so the checks below start
                // from a cleared signal.
                this.Interrupt(3, true, 30);
                this.ResetInterruptSignal();

                _axesComp.Stop();

                //1 步骤
                IEnumerable<string> axesList = new List<string>();
                // Offsets on all three components are reset before any homing move.
                _axesComp.ResetOffset();
                _grippersComp.ResetOffset();
                _tipsComp.ResetOffset();

                // Homing runs in two passes: first for axesSet.Keys only, then HomeZ with no
                // arguments, whose failure alarm lists Keys together with TrkList.
                isSuccess = _tipsComp.HomeZ(axesSet.Keys);
                if (!isSuccess)
                {
                    result.AlarmInfo = string.Format("{0}.{1}:{2}.{3}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8289), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4581), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3234), string.Join(IxroriaStringResDataHelper.Current.FindIdString("Symbol", ";"), axesSet.Keys));
                    return result;
                }
                // When CheckAndResponseInterruptSignal returns false, it hands back a result
                // through the out parameter, and homing stops with that result.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                isSuccess = _tipsComp.HomeZ();
                if (!isSuccess)
                {
                    result.AlarmInfo = string.Format("{0}.{1}:{2}.{3}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8138), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7149), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7093), string.Join(IxroriaStringResDataHelper.Current.FindIdString("Symbol", ";"), axesSet.Keys.Union(axesSet.TrkList)));
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //2 步骤
                HXAxis yAxis = _grippersComp.Axes.First(t => t.Name.Contains(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588)));

                SetCurrentMoveAxisNamesOfGripper(new[] { Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588) }, true);
                // A failed move does not abort here; lastIsSuccess records the outcome and later
                // decides whether this move is repeated.
                bool lastIsSuccess = isSuccess = this.LRGripperMoveTo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4007), yAxis.SafePosition, 100, 100, 10);
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //3 步骤
                axesList = new[] { Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7494) };
                // A single named axis is homed before the two track axes.
                isSuccess = _axesComp.HomeMove(axesList);
                if (!isSuccess)
                {
                    result.AlarmInfo = string.Format("{0}.{1}:{2}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2850), string.Join(IxroriaStringResDataHelper.Current.FindIdString("Symbol", ";"), axesList));
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //4 步骤
                List<string> trkFindList = axesSet.TrkList.ToList();
                //顺序重要
                trkFindList.Sort();

                // Indexing needs at least two entries; a shorter list throws, which the catch
                // turns into an alarm, and entries past index 1 are not homed here.
                axesList = new[] { trkFindList[0] };
                isSuccess = _axesComp.HomeMove(axesList);
                if (!isSuccess)
                {
                    result.AlarmInfo = string.Format("{0}.{1}:{2}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2850), string.Join(IxroriaStringResDataHelper.Current.FindIdString("Symbol", ";"), axesList));
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                axesList = new[] { trkFindList[1] };
                isSuccess = _axesComp.HomeMove(axesList);
                if (!isSuccess)
                {
                    result.AlarmInfo = string.Format("{0}.{1}:{2}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2850), string.Join(IxroriaStringResDataHelper.Current.FindIdString("Symbol", ";"), axesList));
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //5 步骤
                HXAxis rAxis = _grippersComp.Axes.First(t => t.Name.Contains(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2128)));
                // The direct cast throws if the returned gripper is not an HXGripper, and that
                // exception is also caught as an alarm.
                var gripper = (HXGripper)_grippersComp.GetGripper(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588));
                // With infrared enabled, the rotation axis first moves to 10 above its minimum, so
                // a MinPosition of 0 becomes a target of 10.
                if (gripper.IsEnableInfrared) //红外
                {
                    isSuccess = this.LRGripperMoveTo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3296), rAxis.MinPosition + 10, 100, 0, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9804);
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // This gripper homing runs whether or not the infrared move took place.
                isSuccess = _grippersComp.GrMoveHome(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588), 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = string.Format("{0}.{1}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588));
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The move-and-home pair is repeated when the first safe-position move failed, on
                // the first run, or when isEMGStopFreeFirstRun is set; a successful first move on
                // a later run without that flag skips it.
                if (!(lastIsSuccess && !isFirstRun) || isEMGStopFreeFirstRun)
                {
                    // The axis is looked up again by name and then moved to its safe position,
                    // just as in the earlier step.
                    yAxis = _grippersComp.Axes.First(t => t.Name.Contains(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588)));
                    SetCurrentMoveAxisNamesOfGripper(new[] { Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588) }, true);
                    isSuccess = this.LRGripperMoveTo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4007), yAxis.SafePosition, 100, 100, 10);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = string.Format("{0}.{1}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588));
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Unlike the earlier steps, no interrupt check follows this final gripper
                    // homing.
                    isSuccess = _grippersComp.GrMoveHome(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588), 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = string.Format("{0}.{1}", Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673), Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588));
                        return result;
                    }

                }


                // Reached only after every required step passed; the finally block then sets
                // isHome from this value.
                result.Result = ResultType.Success;
                return result;
            }
            catch (System.Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling on every exit path stops the CheckEMGTask watcher, including after
                // early returns and exceptions.
                cancellationSource.Cancel();

                try
                {
                    // Disposing a task that has not finished throws, and the empty catch absorbs
                    // that exception so cleanup and logging still run.
                    if (task != null)
                        task.Dispose();
                }
                catch (Exception)
                {

                }

                // Cleared whatever the outcome, so on later calls the repeat step at the end
                // depends only on lastIsSuccess and isEMGStopFreeFirstRun.
                isFirstRun = false;
                // isHome becomes true only when the whole sequence reached Success.
                isHome = result.Result == ResultType.Success;
                #region 日志打点
                this.LogTraceInfo(Core.LangCS.iFindString(Core.LangCS.str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2986) + result);
                #endregion
            }
        }
        #endregion
    }
}
