/*
 * Controls the fan filter unit's power and speed, the fill light, and the machine's full homing
 * sequence. FFU, FFUSpeed and Floodlight share one pattern: build a result preset to failure,
 * check that the component they drive exists and is connected, write one output or variable, and
 * log the returned result in a finally block. Home clears cached distance and gripper state and
 * checks connection, initialization and emergency stop. It then starts a background interrupt
 * monitor and homes the axes one at a time, checking for an interrupt after each step. Its finally
 * block stops the monitor, clears isFirstRun and sets isHome from the outcome.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// FFU电源
        /// </summary>
        /// <param name="status">0：关闭,其他：打开</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            SetLanguage();
            // The result starts as Fail, so every early return reports failure. Only the last step
            // of the try block changes it to Success.
            HxResult result = new HxResult()
            {
                Information = GetLoadCommandInfo() + status.ToString(),
                Result = ResultType.Fail
            };
            Log.Debug($"FFU({status})");
            try
            {
                // A missing axes component is reported as an instance fault. A component that
                // exists but is not connected gets a different message that names the component.
                if (this._axesComp == null)
                {

                    result.AlarmInfo = GetInstanceAbnormalInfo();
                    return result;
                }
                if (this._axesComp == null || !this._axesComp.Connected)
                {
                    result.AlarmInfo = string.Format(GetDeviceDisconnectInfo(), "; ", GetMachineComponentInfo(this._axesComp));
                    return result;
                }
                bool isWrited = false;

                // Only 0 switches the power off. Any other value, such as 5 or -1, switches it on.
                if (status == 0)
                {
                    isWrited = this._axesComp.WriteOutput("FFUPower", false);
                }
                else
                {
                    isWrited = this._axesComp.WriteOutput("FFUPower", true);
                }

                // WriteOutput reports failure through its return value, not an exception, so a
                // false result becomes an SDK call failure alarm.
                if (!isWrited)
                {
                    result.AlarmInfo = GetSdkCallFailInfo();
                    return result;
                }

                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception ex)
            {

                // Exceptions are not rethrown. The full exception text goes into AlarmInfo and the
                // result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // This runs on every exit path, early returns included, so each call logs its
                // final result once.
                Log.Debug($"FFU返回：{result.ToJson()}");
            }
        }

        /// <summary>
        /// 风扇调速 【0--100】
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFUSpeed(int speed)
        {
            SetLanguage();
            // The Information text joins the load-command text with the requested speed. For speed
            // 40, the speed part is "40".
            HxResult result = new HxResult()
            {
                Information = GetLoadCommandInfo() + speed.ToString(),
                Result = ResultType.Fail
            };
            Log.Debug($"FFUSpeed" + $"(speed:{speed})");
            try
            {
                // Speed is written through the supports component, not the axes component that FFU
                // uses, so FFU can succeed while this method reports a disconnect.
                if (this._supportsComp == null)
                {

                    result.AlarmInfo = GetInstanceAbnormalInfo();
                    return result;
                }
                if (this._supportsComp == null || !this._supportsComp.Connected)
                {
                    result.AlarmInfo = string.Format(GetDeviceDisconnectInfo(), "; ", GetMachineComponentInfo(this._supportsComp));
                    return result;
                }

                bool isWrited = false;

                // The range is inclusive: 0 and 100 are written. A value such as 101 or -1 returns
                // a range error and writes nothing to the device.
                if (speed >= 0 && speed <= 100)
                {
                    isWrited = this._supportsComp.WriteVariableInt(1, speed);
                }
                else
                {
                    result.AlarmInfo = GetParameterNumberRangeerror();
                    return result;
                }

                if (!isWrited)
                {
                    result.AlarmInfo = GetSdkCallFailInfo();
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
                Log.Debug($"FFUSpeed返回：{result.ToJson()}");
            }
        }
        /// <summary>
        /// 补光灯
        /// </summary>
        /// <param name="status">0：关闭,1：打开</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            SetLanguage();
            // The Information text contains the status, the literal "Floodlight" and the id. For
            // status 1 and id 2 the tail is "1Floodlight2".
            HxResult result = new HxResult()
            {
                Information = GetLoadCommandIdInfo() + status.ToString() + "Floodlight" + id.ToString(),
                Result = ResultType.Fail
            };
            // Only the status is logged here. The id appears in the result's Information.
            Log.Debug($"Floodlight({status})");
            try
            {
                if (this._axesComp == null)
                {

                    result.AlarmInfo = GetInstanceAbnormalInfo();
                    return result;
                }
                if (this._axesComp == null || !this._axesComp.Connected)
                {
                    result.AlarmInfo = string.Format(GetDeviceDisconnectInfo(), "; ", GetMachineComponentInfo(this._axesComp));
                    return result;
                }
                bool isWrited = false;

                // As in FFU, only 0 turns the light off. Every other status turns it on.
                if (status == 0)
                {
                    isWrited = this._axesComp.WriteOutput("FloodlightController", false);
                }
                else
                {
                    isWrited = this._axesComp.WriteOutput("FloodlightController", true);
                }

                if (!isWrited)
                {
                    result.AlarmInfo = GetSdkCallFailInfo();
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
                Log.Debug($"Floodlight返回：{result.ToJson()}");
            }
        }
        /// <summary>
        /// 回零
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            SetLanguage();
            // Home also starts as Fail. The finally block reads the final Result to set isHome.
            HxResult result = new HxResult()
            {
                Information = GetHomeCommandInfo(),
                Result = ResultType.Fail
            };
            // isHomeTip is reused to hold the outcome of each homing step in turn.
            bool isHomeTip = false;
            Task task = null;
            // This token source stops the interrupt monitor task. It is cancelled in finally
            // whether or not the task was started.
            var cts1 = new CancellationTokenSource();
            // The interrupt command and isHome/isGriped are cleared before any checks. Even a Home
            // that fails its connection check leaves the machine marked as not homed and not
            // gripping.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Log.Debug($"Home({param.ToJson()})");
            this.isHome = false;
            this.isGriped = false;
            ResetInterruptSignal();
            // All cached culture plate and dish distances, their three-element sampling arrays,
            // and the distance map are discarded. Any values measured before this call must be
            // taken again after homing.
            globalCulturePlateDistance = 0f;
            globalCulturePlateDistanceSampling = new float[3];
            localCulturePlateDistance = 0f;
            globalCultureDishDistance = 0f;
            globalCultureDishDistanceSampling = new float[3];
            localCultureDishDistance = 0f;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();

            try
            {
                //1.检查组件是否初始化
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetInstanceAbnormalInfo();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GetEMGStopInfo();
                    return result;
                }

                // Homing needs both axis sets, 1 and 2. If either is missing, the method stops
                // before the monitor task starts.
                AxisSet axisSet = this._axesComp.GetAxisSet(1);
                if (axisSet == null)
                {
                    result.AlarmInfo = GetAxisSetNullInfo();
                    return result;
                }
                AxisSet secondAxisSet = this._axesComp.GetAxisSet(2);
                if (secondAxisSet == null)
                {
                    result.AlarmInfo = GetAxisSetNullInfo();
                    return result;
                }

                // The monitor is started before any motion so that interrupts raised during the
                // long moves can be seen by CheckAndResponseInterruptSignal.
                task = Task.Factory.StartNew(() => MonitorInterruptSignal(cts1.Token), cts1.Token);
                this.Interrupt(3, true, 30d);
                ResetInterruptSignal();
                // Component errors are cleared and all three components refresh their status
                // before the first move.
                this._axesComp.ClearError();

                string[] allAxisNames = new string[0];
                this._axesComp.UpdateStatus();
                this._grippersComp.UpdateStatus();
                this._tipsComp.UpdateStatus();

                //2.Z轴归零
                isHomeTip = this._tipsComp.HomeZ(axisSet.TipZAxes);
                if (!isHomeTip)
                {
                    result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", string.Join("; ", axisSet.TipZAxisNames));
                    return result;
                }
                // After each step, an interrupt that has been seen ends the sequence here, with
                // the result supplied by CheckAndResponseInterruptSignal, before the next axis
                // moves.
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                //3.吸头管归零
                isHomeTip = this._tipsComp.ClearTipInstallPlace();//清除安装位置
                if (!isHomeTip)
                {
                    // The alarm names the tip axes together with the tip Z axes. Union drops any
                    // name that appears in both lists.
                    result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", string.Join("; ", axisSet.TipAxisNames.Union(axisSet.TipZAxisNames)));
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // First throws if no gripper axis short name starts with "open"
                // (case-insensitive). The catch block then turns that into an alarm with the
                // exception text.
                var gripperAxis = this._grippersComp.Axes.First(w => w.ShortName.ToLower().StartsWith("open"));
                this.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                // The result is kept in gripperOpened and not checked here, so a failed open does
                // not abort homing. It only decides later whether the gripper re-home step runs.
                bool gripperOpened = isHomeTip = this._grippersComp.Move(axisSet.GripperName, gripperAxis.GetPositionMax(), 100, 100f, 10);
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;
                //轨道归零
                allAxisNames = new string[] { axisSet.RailZAxis };
                isHomeTip = this._axesComp.HomeMove(allAxisNames);
                if (!isHomeTip)
                {
                    result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", string.Join("; ", allAxisNames));
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //盖子电机归零
                allAxisNames = new string[] { axisSet.FlapAxis };
                isHomeTip = this._axesComp.HomeMove(allAxisNames);
                if (!isHomeTip)
                {
                    result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", string.Join("; ", allAxisNames));
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //移动抓手电机
                allAxisNames = new string[] { axisSet.TipSAxis };
                isHomeTip = this._axesComp.HomeMove(allAxisNames);
                if (!isHomeTip)
                {
                    result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", string.Join("; ", allAxisNames));
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //抓手归零
                var closeAxis = this._grippersComp.Axes.First(w => w.ShortName.ToLower().StartsWith("close"));
                HXGripper gripper = this._grippersComp.GetGripper(axisSet.GripperName);
                if (gripper.IsSupportForceMove)
                {
                    // The force move targets 10 units above the close axis minimum. For example, a
                    // minimum of 0 gives a target of 10. The move is made only when the gripper
                    // supports force moves.
                    isHomeTip = this._grippersComp.ForceMove(axisSet.GripperName, closeAxis.GetPositionMin() + 10f, 100, 0f, 60);
                    if (!isHomeTip)
                    {
                        result.AlarmInfo = GetGripperInstallTipFailInfo();
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // SetForce runs whether or not the force move was made.
                isHomeTip = this._grippersComp.SetForce(axisSet.GripperName, 60);
                if (!isHomeTip)
                {
                    result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", axisSet.GripperName);
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The second gripper opening is skipped only when the first open succeeded, this
                // is not the first run, and isEMGStopFreeFirstRun is false. With opened=true and
                // isFirstRun=false it is skipped. With opened=false, or on the first run, it runs.
                if (!(gripperOpened && !isFirstRun) || isEMGStopFreeFirstRun)
                {
                    //抓手归零
                    gripperAxis = this._grippersComp.Axes.First(w => w.ShortName.ToLower().StartsWith("open"));
                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                    isHomeTip = this._grippersComp.Move(axisSet.GripperName, gripperAxis.GetPositionMax(), 100, 100f, 10);
                    if (!isHomeTip)
                    {
                        result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", axisSet.GripperName);
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // This sets force on the gripper Z axis itself, unlike the earlier SetForce
                    // call on the gripper by name.
                    isHomeTip = this._grippersComp.SetAxisForce(axisSet.GripperZAxis, 60);
                    if (!isHomeTip)
                    {
                        result.AlarmInfo = string.Format(GetHomeMoveFailInfo(), "; ", axisSet.GripperName);
                        return result;
                    }
                }


                result.Result = ResultType.Success;
                return result;

            }
            catch (Exception ex)
            {
                // Exceptions, including those from First, become the alarm text. The finally block
                // still stops the monitor.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {

                // Cancelling the token and waiting ensures the monitor task has finished before
                // Home returns. Any exception from the wait, such as one caused by the
                // cancellation, is discarded.
                cts1.Cancel();
                try
                {
                    if (task != null)
                    {
                        task.Wait();
                    }
                }
                catch (Exception)
                {
                }

                // isFirstRun is cleared after every Home call, even a failed one. So the next Home
                // can skip the second gripper opening.
                isFirstRun = false;
                // isHome is true only when the whole sequence reached Success. Any early return or
                // exception leaves it false.
                this.isHome = result.Result == ResultType.Success;
                Log.Debug($"Home返回：{result.ToJson()}");
            }
        }
    }
}
