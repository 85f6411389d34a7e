/*
 * Serves the T400 machine's commands for the fan filter unit, the floodlight and homing, by
 * driving the axes, supports, grippers and tips components. Each command starts with an HxResult
 * set to Fail and carrying a message. It checks preconditions, then calls the hardware step by
 * step, returning at the first failure with AlarmInfo filled in. Only the last step sets Success,
 * and the finally block logs the serialized result on every path. Home homes arm 1 while a
 * background task watches for interrupt signals. HomeZ homes a single arm without starting that
 * task, checking the interrupt signal after each step.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// FFU开关
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            SetLanguage();
            // The parameter is echoed into Information up front, so every early return below
            // reports failure with the offending value attached.
            HxResult ret = new HxResult() { Information = "FFU Failed:" + CurrentLanguageInfo.CommandParameterError + status, Result = ResultType.Fail };
            Log.WriteLine("FFU param：status = " + status);
            try
            {
                if (_axesComp == null)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.Initialize;
                    return ret;
                }
                // _axesComp is already known to be non-null here, so this branch is taken when the
                // component reports it is not connected; the alarm appends its ConfigName
                // formatted through the mode text.
                if (_axesComp == null || !_axesComp.IsConnected)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.notConnect + string.Format(CurrentLanguageInfo.mode, _axesComp.ConfigName);
                    return ret;
                }
                bool bRes = true;
                // Only 0 switches the FFU output off; any other value, for example 2 or -1,
                // switches it on.
                if (status == 0)
                    bRes = _axesComp.SetOutput(OutConfig.FFUOut, false); //IO输出H0
                else
                    bRes = _axesComp.SetOutput(OutConfig.FFUOut, true); //IO输出H1
                // SetOutput signals failure by returning false, which is reported as a port error
                // rather than thrown.
                if (!bRes)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.PortError;
                    return ret;
                }
                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; the full exception text, stack trace included, goes
                // into AlarmInfo and the result stays Fail.
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // Runs after every return above, so each call logs its final result exactly once.
                Log.WriteLine("FFU 输出：status = " + Tool.ToJson(ret));
            }
        }
        /// <summary>
        /// 设置FFU速度
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFUSpeed(int speed)
        {
            SetLanguage();
            HxResult ret = new HxResult() { Information = "FFUSpeed Failed:" + CurrentLanguageInfo.CommandParameterError + speed, Result = ResultType.Fail };
            Log.WriteLine("FFUSpeed param：speed = " + speed);
            try
            {
                // Unlike FFU, the speed goes through _supportsComp, so this command depends on a
                // different connection than the on/off switch.
                if (_supportsComp == null)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.Initialize;
                    return ret;
                }
                if (_supportsComp == null || !_supportsComp.IsConnected)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.notConnect + string.Format(CurrentLanguageInfo.mode, _supportsComp.ConfigName);
                    return ret;
                }
                bool bRes = true;
                // The accepted range is 0 to 100 inclusive: 0 and 100 pass, while -1 or 101 fail
                // with SpeedOutOfRange before any hardware call. The value is passed unchanged
                // with a fixed first argument of 1.
                if (speed >= 0 && speed <= 100)
                {
                    bRes = _supportsComp.SetAxisFFUHZ(1, speed);
                }
                else
                {
                    ret.AlarmInfo = CurrentLanguageInfo.SpeedOutOfRange;
                    return ret;
                }

                if (!bRes)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.PortError;
                    return ret;
                }
                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception ex)
            {
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                Log.WriteLine("FFUSpeed 输出：" + Tool.ToJson(ret));
            }
        }
        /// <summary>
        /// 指示灯亮灭
        /// </summary>
        /// <param name="status">0：不亮 1：亮</param>
        /// <param name="id">灯索引</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            SetLanguage();
            // Both status and id are echoed into the failure message.
            HxResult ret = new HxResult() { Information = "Floodlight Failed:" + CurrentLanguageInfo.CommandParameterError + status + "," + CurrentLanguageInfo.id + id, Result = ResultType.Fail };
            Log.WriteLine("灯开关：status = " + status);
            try
            {
                if (_axesComp == null)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.Initialize;
                    return ret;
                }
                if (_axesComp == null || !_axesComp.IsConnected)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.notConnect + string.Format(CurrentLanguageInfo.mode, _axesComp.ConfigName);
                    return ret;
                }
                bool bRes = true;
                // id appears only in the messages; the output written is always
                // OutConfig.LightOut. Any non-zero status turns it on.
                if (status == 0)
                    bRes = _axesComp.SetOutput(OutConfig.LightOut, false);
                else
                    bRes = _axesComp.SetOutput(OutConfig.LightOut, true);
                if (!bRes)
                {
                    ret.AlarmInfo = CurrentLanguageInfo.PortError;
                    return ret;
                }
                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception ex)
            {
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                Log.WriteLine("灯开关：" + Tool.ToJson(ret));
            }
        }
        /// <summary>
        /// 回零
        /// </summary>
        /// <param name="param">回零参数</param>
        /// <returns>回零结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            SetLanguage();
            HxResult ret = new HxResult() { Information = CurrentLanguageInfo.CommandExecuteFailed, Result = ResultType.Fail };
            bool bRes = false;
            Task task = null;
            // This token source stops the interrupt monitor task; it is cancelled in the finally
            // block on every exit path, including the precondition returns.
            var interruptSource = new System.Threading.CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Log.WriteLine("Home param：" + Tool.ToJson(param));
            // The machine is marked unhomed before any check, so a failed, interrupted or rejected
            // homing leaves isHome false. The finally block sets it true only on Success.
            isHome = false;
            isGriped = false;
            ResetInterruptSignal();
            // Every cached culture plate and dish distance is discarded: the scalars go to 0, the
            // sampling arrays become three zeros, and the distance map is emptied. This happens
            // even if the preconditions below fail.
            globalCulturePlateDistance = 0f;
            globalCulturePlateDistanceSampling = new float[3];
            localCulturePlateDistance = 0f;
            globalCultureDishDistance = 0f;
            globalCultureDishDistanceSampling = new float[3];
            localCultureDishDistance = 0f;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
            try
            {
                // Preconditions are checked in order: connection, then initialization, then
                // emergency stop. The first that fails supplies the alarm text.
                if (!Connected) { ret.AlarmInfo = GetConnectInfo(); return ret; }
                if (!isInitialize) { ret.AlarmInfo = CurrentLanguageInfo.Initialize; return ret; }
                if (isEMGStop) { ret.AlarmInfo = CurrentLanguageInfo.EMGStop; return ret; }

                // The first axis set is arm 1 and the second is arm 2; homing needs both, and a
                // missing one fails with ParseArgsFailed.
                AxisSet Arm1Set = _axesComp.Sets.ElementAtOrDefault(0);
                if (Arm1Set == null) { ret.AlarmInfo = CurrentLanguageInfo.ParseArgsFailed; return ret; }
                AxisSet Arm2Set = _axesComp.Sets.ElementAtOrDefault(1);
                if (Arm2Set == null) { ret.AlarmInfo = CurrentLanguageInfo.ParseArgsFailed; return ret; }

                //开启中断检测线程
                task = Task.Factory.StartNew(() => MonitorInterruptSignal(interruptSource.Token), interruptSource.Token);
                // Interrupt is called after the monitor task has started.
                Interrupt(3, true, 30);

                // The signal is cleared again after the monitor starts, so the checks below begin
                // from a reset state.
                ResetInterruptSignal();

                //打开所有轴并复位错误
                _axesComp.OpenAllAxes();
                string[] coordinates = new string[] { };
                // Errors are cleared on all three components before the first move, so stale
                // faults do not block homing.
                _axesComp.ClearAxesErrors();
                _grippersComp.ClearAxesErrors();
                _tipsComp.ClearAxesErrors();
                //每次回零先回Z轴
                bRes = _tipsComp.HomeZ(Arm1Set.TipZAxesNames);
                // Tip Z axes are homed first, arm 1 then arm 2. If arm 2 fails, the alarm lists
                // the union of both arms' tip Z names.
                if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", Arm1Set.TipZAxesNames); return ret; }
                // After every step CheckAndResponseInterruptSignal decides whether to continue;
                // when it returns false, the result it produced is returned at once.
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                bRes = _tipsComp.HomeZ(Arm2Set.TipZAxesNames);
                if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", Arm1Set.TipZAxesNames.Union(Arm2Set.TipZAxesNames)); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                //夹爪先抬起否则回零的时候可能会碰撞
                var gripperFirstAxis = _grippersComp.Axes.First(p => p.AxesName.Equals(Arm1Set.GripperZAxisName));
                // The gripper lift target is 8 above the Z axis minimum, clamped to its maximum.
                // With Min 0 and Max 100 the target is 8; with Min 0 and Max 5 it is 5.
                var aboveZero = gripperFirstAxis.MinPosition + 8;
                if (aboveZero > gripperFirstAxis.MaxPosition) aboveZero = gripperFirstAxis.MaxPosition;
                // The gripper is registered as the moving gripper before GotoSpeed is issued.
                SetCurrentMoveAxisNamesOfGripper(new string[] { Arm1Set.GripperNames[0] }, true);
                bRes = _grippersComp.GotoSpeed(Arm1Set.GripperNames.First(), aboveZero, 100, 100, 10);
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                //X轴回零
                coordinates = new string[] { Arm1Set.XAxisName };
                // Only arm 1's X, Y and first Z axis are homed, one at a time in that order. Each
                // is followed by an interrupt check, and a failure names the axis in the alarm.
                bRes = _axesComp.HomeMove(coordinates);
                if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", coordinates); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                //Y轴回零
                coordinates = new string[] { Arm1Set.YAxisName };
                bRes = _axesComp.HomeMove(coordinates);
                if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", coordinates); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                //Z轴回零
                coordinates = new string[] { Arm1Set.ZAxesNames[0] };
                bRes = _axesComp.HomeMove(coordinates);
                if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", coordinates); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                // The claw axis and the gripper name are both taken from the first set; both
                // lookups throw if no axis or component matches, and the catch turns
                // that into the alarm text.
                var rightGripperAxis = _grippersComp.Axes.First(p => p.AxesName.Equals(Arm1Set.GripperClawAxisName));
                var rightTransport = _grippersComp.GetComponent(Arm1Set.GripperNames.First());
                //夹爪回到目标位置
                if (rightTransport.HasSensor)
                {
                    // When the gripper reports a sensor, the claw is first driven to 3 above its
                    // minimum, and failure gives GripperHomeFailed. Without a sensor, the claw
                    // goes straight to Home.
                    bRes = _grippersComp.GotoSpeed(Arm1Set.GripperNames.First(), rightGripperAxis.MinPosition + 3f, 100, 0, 60);
                    if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.GripperHomeFailed; return ret; }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }
                //夹爪回零
                bRes = _grippersComp.Home(Arm1Set.GripperNames.First(), 60);
                // The gripper Home call is the last motion; a failure appends the gripper name
                // directly after the port error text.
                if (!bRes) { ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + Arm1Set.GripperNames.First(); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                // Success is set only after the final interrupt check has passed.
                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception ex)
            {
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // Cancelling stops the monitor, and waiting on it keeps the monitor from running
                // past this call. Any exception from the wait is ignored so the log and flags
                // below still run.
                interruptSource.Cancel();
                try
                {
                    if (task != null) Task.WaitAny(task);
                }
                catch (Exception)
                {
                }
                // isFirstRun is cleared whatever the outcome, and isHome mirrors the final result.
                isFirstRun = false;
                isHome = ret.Result == ResultType.Success;
                Log.WriteLine("回零：" + Tool.ToJson(ret));
            }
        }
        /// <summary>
        /// 单臂回零
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            SetLanguage();
            HxResult ret = new HxResult() { Information = CurrentLanguageInfo.CommandExecuteFailed, Result = ResultType.Fail };
            bool bRes = false;
            // Unlike Home, this method starts no monitor task, leaves isHome and the distance
            // caches untouched, and only clears the interrupt command.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Log.WriteLine("HomeZ param：" + armId);
            try
            {
                if (!Connected) { ret.AlarmInfo = GetConnectInfo(); return ret; }
                if (!isInitialize) { ret.AlarmInfo = CurrentLanguageInfo.Initialize; return ret; }
                if (isEMGStop) { ret.AlarmInfo = CurrentLanguageInfo.EMGStop; return ret; }
                // The caller's arm number is mirrored through ArmIds to a one-based index. With
                // ArmIds [1, 2], armId 1 finds 2 at index 1 and becomes 2, while armId 2 becomes
                // 1. An unmatched value gives index -1, hence 0, and the lookup below returns
                // null.
                armId = ArmIds.FindIndex(p => p == 3 - armId) + 1;
                AxisSet ArmSet = _axesComp.Sets.ElementAtOrDefault(armId - 1);
                // A missing set or an index above ArmNum fails with ParseArgsFailed before any
                // motion.
                if (ArmSet == null || armId > ArmNum) { ret.AlarmInfo = CurrentLanguageInfo.ParseArgsFailed; ret.Result = ResultType.Fail; return ret; }
                Interrupt(3, true, 30);
                //复位轴错误
                #region 动器列表
                string[] coordinates = new string[] { };
                // Only _axesComp errors are cleared here; the gripper and tip components are not
                // reset as they are in Home.
                _axesComp.ClearAxesErrors();
                // After the mapping, index 1 only homes its tip Z axes. Any other index runs the
                // full sequence below.
                if (armId < 2)
                {
                    bRes = _tipsComp.HomeZ(ArmSet.TipZAxesNames);
                    if (!bRes) //动器回家失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", ArmSet.TipZAxesNames);
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }
                else
                {
                    bRes = _tipsComp.HomeZ(ArmSet.TipZAxesNames);
                    if (!bRes) //动器回家失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", ArmSet.TipZAxesNames);
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    //2号臂若有管，则释放管
                    bool haveTips = false;
                    List<string> dropZAxesName = new List<string>();
                    // The tip drop runs when tips are reported and also when the check itself
                    // returns false. It acts on whatever Z axis names the check returned in
                    // dropZAxesName.
                    bRes = _tipsComp.CheckTipMound(ArmSet.TipZAxesNames, false, out haveTips, out dropZAxesName);
                    if (!bRes || haveTips)
                    {
                        bRes = _tipsComp.DropTip(dropZAxesName);
                        if (!bRes)//动器回家失败
                        {
                            ret.AlarmInfo = CurrentLanguageInfo.ReleasePipeFailed;
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }
                    //夹爪先抬起，否则回零的时候可能会碰撞
                    var gripperFirstAxis = _grippersComp.Axes.First(p => p.AxesName.Equals(ArmSet.GripperZAxisName));
                    // This lift target is 3 above the Z minimum and is not clamped to MaxPosition,
                    // while Home uses 8 with a clamp.
                    var aboveZero = gripperFirstAxis.MinPosition + 3;
                    SetCurrentMoveAxisNamesOfGripper(new string[] { ArmSet.GripperNames[0] }, true);
                    bRes = _grippersComp.GotoSpeed(ArmSet.GripperNames.First(), aboveZero, 100, 100, 10);
                    // A failed lift stops the sequence with GripperMoveError plus the gripper
                    // name.
                    if (!bRes)//动器Z轴回到初始位置失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.GripperMoveError + ArmSet.GripperNames.First();
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                    //X轴回零
                    coordinates = new string[] { ArmSet.XAxisName };
                    // X, Y and the first Z axis of the chosen set are homed in turn, each followed
                    // by an interrupt check.
                    bRes = _axesComp.HomeMove(coordinates);
                    if (!bRes)//动器回家失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", coordinates);
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                    //Y轴回零
                    coordinates = new string[] { ArmSet.YAxisName };
                    bRes = _axesComp.HomeMove(coordinates);
                    if (!bRes)//动器回家失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", coordinates);
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                    //Z轴回零
                    coordinates = new string[] { ArmSet.ZAxesNames[0] };
                    bRes = _axesComp.HomeMove(coordinates);
                    if (!bRes)//动器回家失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ',' + string.Join(",", coordinates);
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                    var rightGripperAxis = _grippersComp.Axes.First(p => p.AxesName.Equals(ArmSet.GripperClawAxisName));
                    var rightTransport = _grippersComp.GetComponent(ArmSet.GripperNames.First());
                    //判断sensor，爪子在非零位才回零
                    if (rightTransport.HasSensor)
                    {
                        bRes = _grippersComp.GotoSpeed(ArmSet.GripperNames.First(), rightGripperAxis.MinPosition + 3f, 100, 0, 60);
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }
                    //夹爪动器回零
                    bRes = _grippersComp.Home(ArmSet.GripperNames.First(), 60);
                    if (!bRes)//动器回家失败
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.Home + CurrentLanguageInfo.PortError + ArmSet.GripperNames.First();
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    // After homing, the claw axis is marked as moving and sent to its
                    // DefaultPosition. This final step happens only here, not in Home, and its
                    // failure gives GripperHomeFailed.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { ArmSet.GripperClawAxisName }, true);
                    bRes = _grippersComp.GotoSpeed(ArmSet.GripperNames.First(), rightGripperAxis.DefaultPosition, 100, 0, 60);
                    if (!bRes)
                    {
                        ret.AlarmInfo = CurrentLanguageInfo.GripperHomeFailed;
                        return ret;
                    }
                }
                #endregion
                // Index 1 reaches this line straight after its tip Z homing.
                ret.Result = ResultType.Success;
                return ret;
            }

            catch (Exception ex)
            {
                // Exceptions are caught here and returned as a failed result. This includes First
                // throwing when no gripper axis matches the configured name.
                ret.AlarmInfo = ex.ToString();
                return ret;

            }
            finally
            {
                // The finally block logs the serialized result for every exit, including
                // precondition failures.
                Log.WriteLine("HomeZ：" + Tool.ToJson(ret));
            }
        }
    }
}
