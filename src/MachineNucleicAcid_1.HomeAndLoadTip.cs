/*
 * Implements homing and tip loading for this machine by driving three motion components in fixed
 * order: the arm axes (`_axesComp`), the grippers (`_grippersComp`) and the tip axes
 * (`_tipsComp`). Each public method builds a result marked Fail, clears `currentInterruptCammand`,
 * checks connection, initialization and emergency stop, then resolves the arm's `AxisSet`. It then
 * runs a chain of moves in which any failed move returns at once, and most moves are followed by
 * `CheckAndResponseInterruptSignal`. `Home` and `LoadTip` also run a background loop that calls
 * `Interrupt` until their `finally` block cancels it and waits for it to end. Every method reports
 * its final result through `SendMessage` in `finally`.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Homes only arm 1, in this order: its Z axis, the gripper on Z, an 8-unit gripper lift,
        /// the R axis, the gripper again, X and W together, and last the tip axis OD. Arm 2's axis
        /// set is only checked to exist. The method also clears the stored culture distances and
        /// leaves `isHome` true only after a full success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            SetLanguage();
            // The result starts as Fail, so every early return and the catch block report failure
            // without changing it; Success is set only after the last homing step.
            HxResult result = new HxResult
            {
                Information = Resources.AppResource.Get(AppResKey.MachineInformation_CanNotExecute),
                Result = ResultType.Fail
            };

            CancellationTokenSource cts = new CancellationTokenSource();
            Task errorInfoTask = null;

            // Clears any interrupt command left by an earlier run, so a stale request cannot stop
            // this homing.
            currentInterruptCammand = InterruptCammand.None;
            SendMessage(Resources.AppResource.Get(AppResKey.Machine_HomeStartThenInputParam, param.ToString()));

            // The machine counts as not homed while this runs; `finally` sets `isHome` again from
            // the result, so a failed or interrupted run leaves it false.
            isHome = false;
            isGriped = false;
            ResetInterruptSignal();

            // These resets run before the connection checks, so the stored distances and sampling
            // arrays are cleared even when homing fails at once; each sampling array is recreated
            // with three zeros.
            globalCulturePlateDistance = 0;
            globalCulturePlateDistanceSampling = new float[3];
            localCulturePlateDistance = 0;
            globalCultureDishDistance = 0;//每次复位都归零
            globalCultureDishDistanceSampling = new float[3];
            localCultureDishDistance = 0;//每次复位都归零

            // A new empty map replaces the old one rather than clearing it in place, so any
            // reference held elsewhere still sees the old entries.
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();//清除重新匹配

            try
            {
                // The precondition checks sit inside `try`, so an early return still goes through
                // `finally`, which reports the result and leaves `isHome` false.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_NotYetInit);
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.AxisAbnormal_EMGStopAxes);
                    return result;
                }

                // Only arm 1's axes are moved below; arm 2's axis set is fetched just so that a
                // missing set fails the call.
                AxisSet arm1AxisSet = _axesComp.GetAxisSet(1);
                if (arm1AxisSet == null)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_CanNotFindAxisSet);
                    return result;
                }

                AxisSet arm2AxisSet = _axesComp.GetAxisSet(2);
                if (arm2AxisSet == null)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_CanNotFindAxisSet);
                    return result;
                }

                // The background loop calls `Interrupt` with the configured error count, then
                // `ResetInterruptSignal`, and sleeps for the configured poll interval. It runs
                // until `cts` is cancelled in `finally`. Passing `cts.Token` only stops the task
                // from starting if the token is already cancelled, so the loop checks
                // `IsCancellationRequested` itself.
                errorInfoTask = Task.Factory.StartNew(
                    () =>
                    {
                        while (!cts.IsCancellationRequested)
                        {
                            Interrupt(DriverCFGHelper.CntrOfBd.ConnectionErrorCount, true, 30);//通信异常时中断
                            ResetInterruptSignal();
                            Thread.Sleep(DriverCFGHelper.CntrOfBd.ConnectionErrorPoll);
                        }
                    },
                    cts.Token
                    );

                // One immediate check with a count of 3, followed by a reset, before any motor is
                // enabled or moved.
                Interrupt(3, true, 30);//通信异常时中断
                ResetInterruptSignal();

                _axesComp.ClearAlarm();

                // `n` holds the axis names of the current homing step, and they are joined into
                // the alarm text on failure; for the X/W step the text holds both names separated
                // by the resource separator.
                IEnumerable<string> n = new string[0];
                _axesComp.EnableMotor();
                _grippersComp.EnableMotor();
                _tipsComp.EnableMotor();

                //复位1号模组Z
                n = new string[] { arm1AxisSet.Z };
                // Arm 1's Z axis is homed before the gripper and before the R, X and W axes.
                if (!_axesComp.HomeMove(n))
                {
                    result.AlarmInfo = Resources.AppResource.Get(
                        AppResKey.Comm_ExceptionExecutingHomeMove,
                        string.Join(Resources.AppResource.Get(AppResKey.Comm_ResourceSeparator), from x in n select x)
                        );
                    return result;
                }

                // `CheckAndResponseInterruptSignal` returns false when an interrupt is pending and
                // hands back through `out` the result to return, which replaces `result`.
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //获取1号模组夹爪
                var arm1Gripper = _grippersComp.GetGripper(arm1AxisSet.Z);

                //复位夹爪
                if (!_grippersComp.Home(arm1AxisSet.Z, 60))
                {
                    result.AlarmInfo = Resources.AppResource.Get(
                        AppResKey.Comm_ExceptionExecutingHomeMove,
                        arm1AxisSet.Z
                        );
                    return result;
                }

                // `First` throws if no gripper axis matches the gripper's name; the catch block
                // then returns Fail with the exception text.
                var gripperZ = _grippersComp.Axes.First(a => a.IsForGripper && a.Name == arm1Gripper.Name);
                // The gripper is lifted 8 units from its homed position and capped at the forward
                // limit; for example, a current value of 12.5 gives 20.5, but with a forward limit
                // of 18 the target becomes 18.
                float moveZ = gripperZ.CurrentValue() + 8;
                if (moveZ > gripperZ.Limit.Forward)
                    moveZ = gripperZ.Limit.Forward;//防止超出正限位

                // Registers the gripper axis as the one being moved before the absolute move is
                // issued.
                SetCurrentMoveAxisNamesOfGripper(new string[] { arm1AxisSet.Z }, true);
                if (!_grippersComp.AbsMove(arm1AxisSet.Z, moveZ, 100, 100f, 10))
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_GripperMoveToWorkingPosCorrectFail);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //复位1号模组其他轴
                n = new string[] { arm1AxisSet.R };
                if (!_axesComp.HomeMove(n))
                {
                    result.AlarmInfo = Resources.AppResource.Get(
                        AppResKey.Comm_ExceptionExecutingHomeMove,
                        string.Join(Resources.AppResource.Get(AppResKey.Comm_ResourceSeparator), from x in n select x)
                        );
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //复位夹爪
                arm1Gripper = _grippersComp.GetGripper(arm1AxisSet.Z);
                // The gripper is homed a second time after R has been homed, and this second
                // homing is followed by its own interrupt check.
                if (!_grippersComp.Home(arm1AxisSet.Z, 60))
                {
                    result.AlarmInfo = Resources.AppResource.Get(
                        AppResKey.Comm_ExceptionExecutingHomeMove,
                        arm1AxisSet.Z
                        );
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                //复位X/W轴
                n = new string[] { arm1AxisSet.X, arm1AxisSet.W };
                // X and W are homed in a single call. No interrupt check follows this step or the
                // OD homing, so the method goes straight on to OD and then to success.
                if (!_axesComp.HomeMove(n))
                {
                    result.AlarmInfo = Resources.AppResource.Get(
                        AppResKey.Comm_ExceptionExecutingHomeMove,
                        string.Join(Resources.AppResource.Get(AppResKey.Comm_ResourceSeparator), from x in n select x)
                        );
                    return result;
                }

                if (!_tipsComp.Home(arm1AxisSet.OD))
                {
                    result.AlarmInfo = Resources.AppResource.Get(
                        AppResKey.Comm_ExceptionExecutingHomeMove,
                        arm1AxisSet.OD
                        );
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // The full exception text becomes the alarm, and `Result` stays Fail.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // The loop is cancelled first and then awaited. Any exception from the wait is
                // swallowed, so the flag updates and the final message below always run.
                cts.Cancel();
                try
                {
                    if (errorInfoTask != null)
                        CyclicExecutionDeviceHelper.WaitTaskEnd(errorInfoTask);
                }
                catch (Exception) { }

                // `isFirstRun` is cleared whatever the outcome, including the early precondition
                // failures.
                this.isFirstRun = false;
                isHome = result.Result == ResultType.Success;
                this.SendMessage(Resources.AppResource.Get(AppResKey.Machine_HomeFinishedThenOutputResult, result.ToString()));
            }
        }

        /// <summary>
        /// Homes the Z axis of the arm whose id is given. Arm index 1 gets a plain Z homing. Any
        /// other arm treats Z as a gripper: it homes it, lifts it 8 units clamped to the forward
        /// limit, then homes R. No background interrupt loop runs here, and `isHome` is not
        /// touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = Resources.AppResource.Get(AppResKey.MachineInformation_CanNotExecute),
                Result = ResultType.Fail
            };
            currentInterruptCammand = InterruptCammand.None;
            SendMessage(Resources.AppResource.Get(AppResKey.Machine_HomeZStartThenInputArmId, armId));

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_NotYetInit);
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.AxisAbnormal_EMGStopAxes);
                    return result;
                }

                // `FindIndex` gives a 0-based position, so adding 1 gives the 1-based axis-set
                // index; for `ArmIds` of [5, 7] and `armId` 7, `armIndex` is 2. An unknown id
                // gives -1 + 1 = 0, which is passed to `GetAxisSet` and fails if that returns
                // null. An index above `ArmNum` also fails.
                int armIndex = this.ArmIds.FindIndex(a => a == armId) + 1;
                AxisSet armAxisSet = _axesComp.GetAxisSet(armIndex);
                if (armAxisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_CanNotFindAxisSet);
                    result.Result = ResultType.Fail;
                    return result;
                }

                // A single interrupt check and reset happen before any motor is enabled.
                Interrupt(3, true, 30);//通信异常时中断
                ResetInterruptSignal();

                _axesComp.ClearAlarm();

                IEnumerable<string> n = new string[0];
                // Arm 1 only enables the axis motors and homes Z. Other arms also enable the
                // gripper motors, because their Z is homed through the gripper component.
                if (armIndex == 1)
                {
                    //使能轴电机
                    _axesComp.EnableMotor();
                    if (!_axesComp.HomeMove(new string[] { armAxisSet.Z, }))
                    {
                        result.AlarmInfo = Resources.AppResource.Get(AppResKey.Machine_HomeFail);
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    else
                    {
                        // This Success assignment is repeated after the branch, so both paths end
                        // in the same return.
                        result.Result = ResultType.Success;
                    }
                }
                else
                {
                    _axesComp.EnableMotor();
                    _grippersComp.EnableMotor();

                    //获取模组夹爪
                    var armGripper = _grippersComp.GetGripper(armAxisSet.Z);

                    //复位夹爪
                    if (!_grippersComp.Home(armAxisSet.Z, 60))
                    {
                        result.AlarmInfo = Resources.AppResource.Get(
                            AppResKey.Comm_ExceptionExecutingHomeMove,
                            armAxisSet.Z
                            );
                        return result;
                    }

                    // The same 8-unit lift as in `Home`, capped at the gripper's forward limit; a
                    // missing gripper axis makes `First` throw, and the catch returns Fail.
                    var gripperZ = _grippersComp.Axes.First(a => a.IsForGripper && a.Name == armGripper.Name);
                    float moveZ = gripperZ.CurrentValue() + 8;
                    if (moveZ > gripperZ.Limit.Forward)
                        moveZ = gripperZ.Limit.Forward;//防止超出正限位

                    SetCurrentMoveAxisNamesOfGripper(new string[] { armAxisSet.Z }, true);
                    if (!_grippersComp.AbsMove(armAxisSet.Z, moveZ, 100, 100f, 10))
                    {
                        result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_GripperMoveToWorkingPosCorrectFail);
                        result.Result = ResultType.Fail;
                        return result;
                    }

                    // The interrupt check runs only after the gripper lift, not after the gripper
                    // homing or the R homing.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    n = new string[] { armAxisSet.R };
                    if (!_axesComp.HomeMove(n))
                    {
                        result.AlarmInfo = Resources.AppResource.Get(AppResKey.Comm_ExceptionExecutingHomeMove);
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // Only reports the outcome; unlike `Home`, there is no task to stop and no homing
                // flag to set.
                SendMessage(Resources.AppResource.Get(AppResKey.Machine_HomeFinishedThenOutputResult, result.ToString()));
            }
        }

        /// <summary>
        /// Mounts a tip on the given arm. After validating the target positions and running a
        /// pre-check on the tip axis, it moves Z to the safe height `FirstTipsZ` if needed and
        /// brings W to 0. It then homes the tip axis, moves R, D and Z together to 10 units short
        /// of `TipsZ`, covers the last 10 units at speed 20 and raises back to `FirstTipsZ`. A
        /// second tip check must then report success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParam param)
        {
            SetLanguage();

            HxResult result = new HxResult
            {
                Information = Resources.AppResource.Get(AppResKey.MachineInformation_ArmCanNotLoadTip, param.ArmId.ToString()),
                Result = ResultType.Fail
            };

            // `CheckTipMound` fills `ableLoad` through `ref`, and both tip checks read it.
            bool ableLoad = false;
            CancellationTokenSource cts = new CancellationTokenSource();
            Task errorInfoTask = null;
            currentInterruptCammand = InterruptCammand.None;
            // This start message is sent before the checks, so a failed precondition still
            // produces a start and a return message.
            SendMessage(Resources.AppResource.Get(AppResKey.Machine_ExecuteMethodScheduleCommand, param.ToString()));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_NotYetInit);
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.AxisAbnormal_EMGStopAxes);
                    return result;
                }
                // Uses the same id-to-index mapping as `HomeZ`, so an unknown arm id becomes index
                // 0.
                int armIndex = this.ArmIds.FindIndex(a => a == param.ArmId) + 1;

                AxisSet axisSet = _axesComp.GetAxisSet(armIndex);
                if (axisSet == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Init_CanNotFindAxisSet);
                    return result;
                }

                //设置机构模块工作执行状态
                _axesComp.SetAxisWorkParam(armIndex);
                _axesComp.SetZAxisWorkParam(1);//Z轴配置为1

                // `FirstTipsZ` is the safe height and `TipsZ` the pick depth, and Z grows toward
                // the tip in the moves below, so the safe height must not exceed the depth; for
                // example, 20 and 150 pass, while 150 and 20 fail.
                if (param.FirstTipsZ > param.TipsZ)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Machine_FirstTipsZZthanTipsZMaxValue);
                    return result;
                }

                // Every target is range-checked before any motion, including the approach height
                // `TipsZ - 10`; Z appears three times so that all three heights are checked.
                List<AxisPos> poses = new List<AxisPos>();
                poses.Add(new AxisPos(axisSet.R, param.TipsR));
                poses.Add(new AxisPos(axisSet.D, param.TipsD));
                poses.Add(new AxisPos(axisSet.Z, param.TipsZ));
                poses.Add(new AxisPos(axisSet.Z, param.TipsZ - 10));
                poses.Add(new AxisPos(axisSet.Z, param.FirstTipsZ));
                //坐标检查
                if (!CheckAxisPosIsInRange(poses, result, out result))
                    return result;
                //检查吸头是否取完
                var tipCheckOk = _tipsComp.CheckTipMound(axisSet.OD, false, ref ableLoad);
                // A pre-check runs before any motion. Either a failed check or `ableLoad` left
                // false returns the same "tips finished" alarm.
                if (!tipCheckOk || !ableLoad)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Machine_TipsFinish);
                    return result;
                }

                //启动中断
                errorInfoTask = Task.Factory.StartNew(
                    () =>
                    {
                        // Unlike the loop in `Home`, this loop does not reset the interrupt signal
                        // and passes the configured wait time. It starts only after validation, so
                        // returns before this point leave `errorInfoTask` null, and `finally` then
                        // skips the wait.
                        while (!cts.IsCancellationRequested)
                        {
                            Interrupt(DriverCFGHelper.CntrOfBd.ConnectionErrorCount, true, DriverCFGHelper.CntrOfBd.ConnectionErrorWaitTime);//通信异常时中断
                            Thread.Sleep(DriverCFGHelper.CntrOfBd.ConnectionErrorPoll);
                        }
                    },
                    cts.Token
                    );

                //如果Z不在安全高度,先移动到安全高度
                float currentZ = _axesComp.Axes.First(a => a.Name == axisSet.Z).CurrentValue();
                // Z moves up only if it is deeper than the safe height by more than 0.01; for
                // example, with a safe height of 20, Z at 80 moves to 20, while Z at 20.005 or at
                // 10 stays where it is.
                if (currentZ > param.FirstTipsZ && Math.Abs(currentZ - param.FirstTipsZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                    if (!_axesComp.LinkMove(axisSet.Z, param.FirstTipsZ, 100))
                    {
                        result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_MoveToSafeHeightFail);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //W轴移动到工作位置
                float currentW = _axesComp.Axes.First(a => a.Name == axisSet.W).CurrentValue();
                // W is returned to 0 only when it is positive and more than 0.01 from 0, which
                // together means W > 0.01; zero and negative positions are left unchanged.
                if (currentW > 0 && Math.Abs(currentW) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.W }, true);
                    if (!_axesComp.LinkMove(axisSet.W, 0, 100))
                    {
                        result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_MoveToWorkPosFail);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //复位吸头Z轴
                SetCurrentMoveAxisNames(new string[] { axisSet.OD }, true);
                // The tip axis OD is homed after Z is safe and before the arm travels over the
                // tip.
                if (!_tipsComp.Home(axisSet.OD))
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_PipeTipsZHomeFail);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;


                //R/D/Z联动移动到吸头上方位置
                SetCurrentMoveAxisNames(new string[] { axisSet.R, axisSet.D, axisSet.Z }, true);
                // R, D and Z move together to a point 10 units short of the tip depth; for
                // example, with `TipsZ` at 150 the arm stops at Z 140.
                if (!_axesComp.LinkMove(axisSet.R, axisSet.D, axisSet.Z, param.TipsR, param.TipsD, param.TipsZ - 10, 100, true))
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_MoveToTipPosFail);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //低速移动到吸头位置
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                // The last 10 units are covered at speed 20 instead of 100.
                if (!_axesComp.LinkMove(axisSet.Z, param.TipsZ, 20))
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_MoveToTipPosFail);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //抬升到安全高度
                SetCurrentMoveAxisNames(new string[] { axisSet.Z }, true);
                // Rises back to the safe height before the second tip check.
                if (!_axesComp.LinkMove(axisSet.Z, param.FirstTipsZ, 100))
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Mechanism_MoveToSafeHeightFail);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                //查看是否装载到吸头
                tipCheckOk = _tipsComp.CheckTipMound(axisSet.OD, true, ref ableLoad);
                // The second check passes `true` and uses the same "tips finished" alarm when it
                // fails or leaves `ableLoad` false.
                if (!tipCheckOk || !ableLoad)
                {
                    result.AlarmInfo = Resources.AppResource.Get(AppResKey.Machine_TipsFinish);
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // The loop is cancelled on every exit path; the wait runs only if the task was
                // started, and any exception from it is swallowed so the return message is still
                // sent.
                cts.Cancel();
                try
                {
                    if (errorInfoTask != null)
                        CyclicExecutionDeviceHelper.WaitTaskEnd(errorInfoTask);
                }
                catch (Exception) { }

                SendMessage(Resources.AppResource.Get(AppResKey.Machine_ExecuteMethodReturnCommand, result.ToString()));
            }
        }
    }
}
