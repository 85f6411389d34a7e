using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineLite200 : DriverLib.Engine.MachineBase
    {
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            // Refreshes the language so the message getters below return text in the current
            // language.
            SetLanguage();
            // The result starts as Fail, so every early return reports failure, and only the final
            // success path changes it. Information records the requested status and lamp number
            // even when the call fails.
            HxResult result = new HxResult
            {
                Information = this.GetSterilizingLampInfo() + status.ToString() + " 编号:" + id.ToString(),
                Result = ResultType.Fail
            };
            bool ok = true;
            // This log has a matching result log in the finally block. Together they bracket every
            // call, including calls that throw.
            HelperLibrary.CommonLogHelper.Log("INFO", "[SterilizingLamp]-> 状态:" + status);
           
            try
            { 
                // If no axis component exists, the call stops here with the uninitialized alarm
                // and the output is never touched.
                if (this._axesComp == null)
                {
                    result.AlarmInfo = this.GetUnInitializeInfo();
                    return result;
                }
                // A component that exists but has not finished initializing is reported with its
                // own name put into the axis-specific message.
                if (this._axesComp == null || !this._axesComp.IsInitializeDone)
                {
                    result.AlarmInfo = string.Format(this.GetUnInitializeAxisInfo(), this._axesComp.Name);
                    return result;
                }

                // Only a status of exactly 0 writes false to the UV output bit. Any other value,
                // such as 1, 2 or -1, writes true.
                if (status == 0)
                    ok = this._axesComp.WriteOutputBit(this.UVCtrlOutPoint, false);
                else
                {
                    ok = this._axesComp.WriteOutputBit(this.UVCtrlOutPoint, true);
                }

                // WriteOutputBit reporting false is turned into the generic not-OK alarm, with no
                // retry.
                if (!ok)
                {
                    result.AlarmInfo = this.GetNotOKInfo();
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exp)
            {
                // Any exception becomes a failed result whose alarm text is the full exception
                // string, so callers always get a result instead of an exception.
                result.AlarmInfo = exp.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path, so the serialized final result is always logged,
                // whether it succeeded, failed a check or threw.
                HelperLibrary.CommonLogHelper.Log("INFO", "[SterilizingLamp]-> 结果:" + JsonConvert.SerializeObject(result));
            }
            
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult UnloadTip(UnloadTipsMParam param)
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = this.GetUnloadTipInfo() + param.Arm.ToString(),
                Result = ResultType.Fail
            };
            bool ok = true;
            // Filled in by CheckTipMound near the end. It stays false unless that call sets it.
            bool tipMounted = false;
            Task taskmon = null;
            // Created for each call and cancelled in finally. The token is only handed to
            // StartNew, so it can stop the monitor task from starting but cannot stop a task that
            // is already running.
            CancellationTokenSource pauseCts = new CancellationTokenSource();
            // Cleared before the monitor task starts, so the interrupt checks after each move
            // begin from None for this command.
            currentInterruptCammand = InterruptCammand.None;
            HelperLibrary.CommonLogHelper.Log("INFO", "[UnloadTip]-> 参数:" + JsonConvert.SerializeObject(param));
            
            try
            {
                // The preconditions run in a fixed order: connected, initialized, then not in
                // emergency stop. The first one that fails sets the alarm that is returned.
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = this.GetUnInitializeInfo();
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = this.GetEmgStopInfo();
                    return result;
                }
                // Turns the caller's arm number into a 1-based position in ArmIds. For example,
                // with ArmIds [3, 5] and Arm 5, FindIndex gives 1, so id is 2. An arm that is not
                // in the list gives -1 + 1 = 0.
                int id = this.ArmIds.FindIndex((int a) => a == param.Arm) + 1;
                AxisSet axes = this._axesComp.GetAxisSet(id);
                // A missing axis set, or a position past ArmNum, ends the call before any motion.
                if (axes == null || id > this.ArmNum)
                {
                    result.AlarmInfo = this.GetUnNewInfo();
                    return result;
                }                    
                // The drop height must not be greater than the mount height. For example, a drop
                // of 60 with a mount of 50 is rejected, while 50 with 60 passes.
                if (this.GetDropTipPos(param) > this.GetTipMountPos(param))
                {
                    result.AlarmInfo = this.GetTipUpMoreThanTipDown();
                    return result;
                }                    
                 
                // Builds the target positions of the three tip-mount axes so that all of them can
                // be range-checked before anything moves.
                List<AxisPos> nextTipPositions = new List<AxisPos>
                {
                    new AxisPos(this.GetTipMountXAxisName(axes), this.GetTipAxisPos(param)),
                    new AxisPos(this.GetTipMountYAxisName(axes), this.GetTipAxXPos(param)),
                    new AxisPos(this.GetTipMountZAxisName(axes), this.GetTipMountPos(param))
                };
                // On failure, the check writes its alarm into the result it returns, and that
                // result is passed straight back.
                if (!this.CheckTipPosIsInRange(nextTipPositions, result, out result))
                  return result;
                
                // The pause monitor is started only after every check has passed, so early returns
                // never create it.
                taskmon = Task.Factory.StartNew(() => TaskMonitorPauseStatus(), pauseCts.Token);

                // First throws when no tip axis has the expected Z name. The catch below turns
                // that into a failed result.
                float tipZ = this.GetAxisPos(this._tipsComp.Axes.First(x => x.Name == this.GetTipMountZAxisName(axes)));

                // Moves Z to the drop height first only when the current Z is above it by more
                // than 0.01. For example, at Z 50.5 with drop 50 it moves, at 50.005 it skips, and
                // at 49 it skips.
                if (tipZ > this.GetDropTipPos(param) && Math.Abs(tipZ - this.GetDropTipPos(param)) > 0.01)
                {
                    SetCurrentMoveTipNames(new[] { GetTipName(axes) }, true);
                    ok = _tipsComp.MoveSafeTipPos(GetTipName(axes), GetDropTipPos(param), 100);
                    if (!ok)
                    {
                        result.AlarmInfo = this.GetTipZMoveErrorInfo();
                        return result;
                    }
                    // After each hardware step, a pending interrupt can end the call. The result
                    // returned then is the one CheckAndResponseInterruptSignal produces.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                SetCurrentMoveTipNames(new[] { GetTipName(axes) }, true);
                // The XY move happens only after Z is at or below the drop height, using the same
                // values that were range-checked earlier.
                ok = _tipsComp.MoveTipXY(GetTipName(axes), GetTipAxisPos(param), GetTipAxXPos(param), 100);
                if (!ok)
                {
                    result.AlarmInfo = this.GetTipXYMoveErrorInfo();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) 
                    return result;
                // Lowers to the mount height at speed 100. The release that follows happens only
                // after this move succeeds.
                ok = _tipsComp.MoveSafeTipPos(GetTipName(axes), GetTipMountPos(param), 100);
                if (!ok)
                {
                    result.AlarmInfo = this.GetTipZMoveErrorInfo();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // Releases the tip at the mount height. A failed release is reported with the
                // mount-state alarm.
                ok = _tipsComp.ReleaseTipMound(GetTipName(axes));
                if (!ok)
                {
                    result.AlarmInfo = this.GetTipMountStateErrorInfo();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //如果站位都不相同则在z位置补齐工位的Y值相差距离,防止tip在公座抖动和插针时发生碰撞
                if (param.sameJzzpos)
                {
                    // Adds the two Jzz deltas to the base XY values and moves at the slower speed
                    // of 30. For example, a base of 10 with JzzDelt_y 0.5 moves to 10.5.
                    ok = _tipsComp.MoveTipXY(GetTipName(axes), GetTipAxisPos(param) + param.JzzDelt_y, GetTipAxXPos(param) + param.JzzDelt_z, 30);
                    if (!ok)
                    {
                        result.AlarmInfo = this.GetTipXYMoveErrorInfo();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                
                // Goes back to the drop height before the final mount-state check.
                ok = _tipsComp.MoveSafeTipPos(GetTipName(axes), GetDropTipPos(param), 100);
                if (!ok)
                {
                    result.AlarmInfo = this.GetTipZMoveErrorInfo();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                // The call succeeds only if CheckTipMound returns true and also leaves tipMounted
                // true. If either is false, the result is the mount-state alarm.
                ok = _tipsComp.CheckTipMound(GetTipName(axes), false, ref tipMounted);
                if (!ok || !tipMounted)
                { 
                    result.AlarmInfo = this.GetTipMountStateErrorInfo();
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exp)
            {
                result.AlarmInfo = exp.ToString();
                return result;
            }
            finally
            {
                // Cancels the token on every exit, including early returns that never started the
                // monitor.
                pauseCts.Cancel();

                try
                {
                    // Task.Dispose throws if the task has not completed. The empty catch discards
                    // that, so disposal never hides the result being returned.
                    taskmon?.Dispose();
                }
                catch (Exception)
                { }
                HelperLibrary.CommonLogHelper.Log("INFO", "[UnloadTip]-> 结果:" + JsonConvert.SerializeObject(result));
            }

        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)//Tip丢弃处理
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = this.GetADPUnloadTipInfo() + " 枪头:" + JsonConvert.SerializeObject(channelId),
                Result = ResultType.Fail
            };
            bool ok = true;
            Task taskmon = null;
            CancellationTokenSource pauseCts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            HelperLibrary.CommonLogHelper.Log("INFO", "[ADPUnloadTip]-> 枪头:" + JsonConvert.SerializeObject(channelId));

            try
            { 
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = this.GetUnInitializeInfo();
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = this.GetEmgStopInfo();
                    return result;
                }
                // Uses the same ArmIds lookup as UnloadTip, but overwrites armId and checks only
                // for a null axis set, not ArmNum.
                armId = ArmIds.FindIndex((int a) => a == armId) + 1;
                AxisSet axes = this._axesComp.GetAxisSet(armId); //还原Robot真实的工位号
                if (axes == null)
                {
                    result.AlarmInfo = this.GetUnNewInfo();
                    return result;
                }

                // The monitor task runs here only when IsControlEnableInPause is set. Otherwise
                // taskmon stays null and the dispose in finally does nothing.
                if (IsControlEnableInPause)
                    taskmon = Task.Factory.StartNew(() => TaskMonitorPauseStatus(), pauseCts.Token);
                this.SetCurrentMoveAxisNames(new[] { GetTipName(axes) }, true);
                // The unload is a single release of the arm's tip, with no axis motion and no
                // interrupt check afterwards.
                ok = _tipsComp.ReleaseTipMound(GetTipName(axes));
                if (!ok)
                {
                    result.AlarmInfo = this.GetTipMountStateErrorInfo();
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exp)
            {
                result.AlarmInfo = exp.ToString();
                return result;
            }
            finally
            {
                pauseCts.Cancel();

                try
                {
                    taskmon?.Dispose();
                }
                catch (Exception)
                { }
                HelperLibrary.CommonLogHelper.Log("INFO", "[ADPUnloadTip]-> 结果:" + JsonConvert.SerializeObject(result));
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = this.GetADPZMoveRelativeInfo() + ("距离:" + distance),
                Result = ResultType.Fail
            };
            bool ok = true;
            Task taskmon = null;
            CancellationTokenSource pauseCts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            HelperLibrary.CommonLogHelper.Log("INFO", "[ADPZMoveRelative]-> 移动距离:" + distance);

            try
            {
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = this.GetUnInitializeInfo();
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = this.GetEmgStopInfo();
                    return result;
                }
                armId = ArmIds.FindIndex((int a) => a == armId) + 1;
                AxisSet axes = this._axesComp.GetAxisSet(armId); //还原Robot真实的工位号
                if (axes == null)
                {
                    result.AlarmInfo = this.GetUnNewInfo();
                    return result;
                }

                // The relative move is checked as an absolute target.
                HXAxis axis = this._axesComp.FindAxisByName(GetTipMountZAxisName(axes));
                // The target is the current Z position plus distance. For example, at 40 with a
                // distance of -5, the value 35 is range-checked.
                List<AxisPos> nextTipPositions = new List<AxisPos>
                {
                    new AxisPos(GetTipMountZAxisName(axes), this.GetAxisPos(axis) + distance)
                };

                // This uses the axis range check, unlike the tip range check used by the other
                // moves in this class.
                if (!CheckAxisPosIsInRange(nextTipPositions, result , out result))
                    return result;

                if (IsControlEnableInPause)
                    taskmon = Task.Factory.StartNew(() => TaskMonitorPauseStatus(), pauseCts.Token);
                this.SetCurrentMoveAxisNames(new[] { GetTipMountZAxisName(axes) }, true);
                // Moves by the relative distance at speed 30 and waits for the move to finish
                // before returning.
                ok = this._axesComp.MoveAxisRelativeAndWait(GetTipMountZAxisName(axes), distance, 30, true);

                if (!ok)
                {
                    result.AlarmInfo = this.GetNotOKInfo();
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exp)
            {
                result.AlarmInfo = exp.ToString();
                return result;
            }
            finally
            {
                pauseCts.Cancel();

                try
                {
                    taskmon?.Dispose();
                }
                catch (Exception)
                { }
                HelperLibrary.CommonLogHelper.Log("INFO", "[ADPZMoveRelative]-> 结果:" + JsonConvert.SerializeObject(result));
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)//移液
        { 
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = this.GetADPSMoveRelativeInfo() + ("距离:" + distance),
                Result = ResultType.Fail
            };
            bool ok = true;
            Task taskmon = null;
            CancellationTokenSource pauseCts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            HelperLibrary.CommonLogHelper.Log("INFO", "[ADPSMoveRelative]-> 移动距离:" + distance);
            // Starts at the enum's default value and is updated by reference by Aspirate or
            // Dispense. On failure it is copied into the result.
            AlarmCodeType alarmCode = default(AlarmCodeType);
            try
            {
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = this.GetUnInitializeInfo();
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = this.GetEmgStopInfo();
                    return result;
                }
                armId = ArmIds.FindIndex((int a) => a == armId) + 1;
                AxisSet axes = this._axesComp.GetAxisSet(armId); //还原Robot真实的工位号
                if (axes == null)
                {
                    result.AlarmInfo = this.GetUnNewInfo();
                    return result;
                }
                 
                // Reads the current tip position and adds the signed distance. For example, at 100
                // with a distance of -20, 80 is range-checked.
                float tipZ = this.GetTipPos(_tipsComp.TipsAll.First(x => x.TipData.Name == GetTipName(axes)));
                List<AxisPos> nextTipPositions = new List<AxisPos>
                {
                    new AxisPos(GetTipName(axes), tipZ + distance)
                };
                if (!CheckTipPosIsInRange(nextTipPositions,result, out result))
                    return result;
                if (IsControlEnableInPause)
                    taskmon = Task.Factory.StartNew(() => TaskMonitorPauseStatus(), pauseCts.Token);

                // The sign chooses the action. A positive distance aspirates by that amount, while
                // zero or a negative distance dispenses its magnitude, so -20 dispenses 20 and 0
                // dispenses 0.
                if (distance > 0)  //吸液
                    ok = _tipsComp.Aspirate(ref alarmCode, GetTipName(axes), distance, false, true);
                else //排液
                    ok = _tipsComp.Dispense(ref alarmCode, GetTipName(axes), -distance, 0,false);
                if (!ok)
                {
                    // Unlike the other methods here, this failure also returns the alarm code set
                    // by the liquid call.
                    result.AlarmCode = alarmCode;
                    result.AlarmInfo = this.GetNotOKInfo();
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception exp)
            {
                result.AlarmInfo = exp.ToString();
                return result;
            }
            finally
            {
                pauseCts.Cancel();

                try
                {
                    taskmon?.Dispose();
                }
                catch (Exception)
                { }
                // Logged after the monitor cleanup. The logged result includes any alarm code set
                // above.
                HelperLibrary.CommonLogHelper.Log("INFO", "[ADPSMoveRelative]-> 结果:" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
