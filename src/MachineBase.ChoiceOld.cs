/*
 * Runs one tip-pickup cycle for one arm at a tip mound and reports the outcome in an HxResult. It
 * first checks the model, connection, initialization, homing, emergency stop, arm and mound ids, Z
 * ordering, axis ranges and mound occupancy, and returns a Fail result with an alarm at the first
 * failure. Once these checks pass, it starts a background interrupt and emergency-stop monitor
 * tied to a cancellation source. It then moves Z to the safe height, resets R and the gripper,
 * aligns X/Y, lowers Z, nudges X/Y, lifts Z and rechecks the mound. Each move registers its axes
 * first and checks for interrupts after. The finally block cancels the monitor, waits for it and
 * logs the result on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// NoInlining keeps this method in its own stack frame rather than letting the JIT merge it
        /// into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HxResult Choice_old(ChoiceMParam param)
        {
            var self = this;

            SetLanguage();

            // The result starts as Fail with information formatted from the parameter. Each early
            // return below only fills AlarmInfo, so any path that never reaches the success line
            // still reports Fail.
            HxResult result = new HxResult
            {
                Information = string.Format(DataRwConfigManager.Config.GetLanguage(EngineLanguage._分料机构取料数据异常_), param.ToString()),
                Result = ResultType.Fail
            };

            // This stays null until all precondition checks pass, which lets the finally block
            // tell whether there is a monitor task to wait for.
            Task checkTask = null;

            var cts = new CancellationTokenSource();

            // Clears any interrupt command left from an earlier call so the interrupt checks in
            // this run start from None.
            currentInterruptCammand = InterruptCammand.None;
            LogLine("M4--开始取料  枪头ID:" + param.Id);

            bool hasObject = false;

            try
            {
                // Only Choice and X1 pass this gate. Every other model returns here before any
                // axis moves.
                if (Model != ModelType.Choice && Model != ModelType.X1)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._设备类型非栓接设备];
                    return result;
                }
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._请先设备初始化_];
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._请先设备回零];
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._急停状态异常];
                    return result;
                }

                // FindIndex returns a zero-based index, or -1 when the Id is absent, so the arm id
                // is one-based. For example, an Id at index 1 gives arm 2, and an unknown Id gives
                // 0. That 0 is still passed to GetAxisSet, and the check below rejects only a null
                // set or an id above ArmNum.
                int armId = ArmIds.FindIndex(p => p == param.Id) + 1;
                var axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null || armId > ArmNum)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._机械臂ID不正确_已取消接枪操作无法执行];
                    return result;
                }

                // Mound ids are accepted only in the inclusive range 1 to 8.
                if (param.TipMoundId < 1 || param.TipMoundId > 8)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._枪架ID不正确_已取消接枪操作无法执行];
                    return result;
                }

                // TipHighAtTipMound must not exceed TipPosAtTipMound, because Z first goes to the
                // high value and then to the pick value.
                if (param.TipHighAtTipMound > param.TipPosAtTipMound)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._枪头取放实时Z坐标高于夹取Z坐标_已取消接枪操作无法执行];
                    return result;
                }

                // Z appears twice so that both the pick height and the safe height are
                // range-checked before anything moves.
                List<AxisPos> checkPositions = new List<AxisPos>
                {
                    new AxisPos(axisSet.x, param.X),
                    new AxisPos(axisSet.y, param.Y),
                    new AxisPos(axisSet.z, param.TipPosAtTipMound),
                    new AxisPos(axisSet.z, param.TipHighAtTipMound),
                    
                };

                // The out argument replaces result, so on failure the returned object is the one
                // the range check filled in.
                if (!CheckAxisPosIsInRange(checkPositions, result, out result))
                    return result;

                // Both conditions must hold: the mound check must succeed and must also report an
                // object present through the ref flag.
                if (!_tipsComp.CheckTipMound(axisSet.tipMoundName, true, ref hasObject) || !hasObject)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._接枪头时检查枪架有枪穴的状态异常];
                    result.Result = ResultType.Fail;
                    return result;
                }

                // The monitor runs only after validation, using a token derived from cts.
                // Cancelling cts in the finally block is what ends it.
                checkTask = Task.Run(CheckInterruptAndEmergencyStopThread, self.GetAxisStopingToken(cts));

                SetCurrentMoveAxisNames(new[] { axisSet.z }, true);

                var firstAxis = _axesComp.Axes.First(p => p.Name == axisSet.z);
                var z2PosBeforeMove = (float)firstAxis.CurrentPosition;
                // Z is lowered to TipHighAtTipMound before any X/Y travel only when it exceeds
                // that height by more than 0.010. For example, 30.005 against 30.0 is left alone,
                // while 31.0 is moved.
                if ((z2PosBeforeMove > param.TipHighAtTipMound) && ((z2PosBeforeMove - param.TipHighAtTipMound) > 0.010f))
                {
                    SetCurrentMoveAxisNames(new[] { axisSet.z }, true);
                    if (!self.M4AxisMoveToPos(axisSet.z, param.TipHighAtTipMound, 100, true))
                    {
                        result.AlarmInfo = _语言资略Lang[EngineLanguage._移动到枪架时枪架取放枪实时Z坐标过高_尝试降低该坐标异常];
                        result.Result = ResultType.Fail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                if (self.Model == ModelType.X1 || self.Model == ModelType.Choice)
                {
                    var gripperAxis = _grippersComp.Axes.First(p => p.IsGripperEqualWidth);
                    var equalPosBefore = (float)gripperAxis.CurrentPosition;

                    var rPos = (float)_axesComp.Axes.First(p => p.Name == axisSet.r).CurrentPosition;
                    // Only positive R positions beyond 0.010 are reset to 0. For example, 0.5 is
                    // moved, while 0.005 and -0.5 are left as they are.
                    if (rPos > 0.0f && rPos.GetAbs() > 0.010f)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.r }, true);
                        if (!self.M4AxisMoveToPos(axisSet.r, 0.0f, 100, true))
                        {
                            result.AlarmInfo = _语言资略Lang[EngineLanguage._R轴复位失败];
                            result.Result = ResultType.Fail;
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    var fingerAxis = _axesComp?.Axes.First(p => p.IsGripperWidth);
                    var fingerPosBefore = (float)fingerAxis.CurrentPosition;
                    var choiceGripper = _grippersComp.GetGripper(axisSet.GripperName);


                    // Gripper preparation happens only when param.X is greater than the gripper's
                    // MaxInnerRedius. Otherwise the fingers and equal-width axis stay where they
                    // are.
                    if (param.X > choiceGripper.MaxInnerRedius)
                    {
                        if (!self.isGriped)
                        {
                            // The non-short-circuit & always runs CheckObjectInHand, and hasObject
                            // is read only after that call has updated it through ref.
                            if (_grippersComp.CheckObjectInHand(axisSet.GripperName, false, ref hasObject, true) & hasObject)
                            {
                                var equalAxis = _grippersComp.Axes.First(p => p.IsGripperEqualWidth);
                                // The equal-width axis is driven back to 0 only when it is more
                                // than 0.100 away from it, and only when the machine is not
                                // griping but an object is detected.
                                if (((float)equalAxis.CurrentPosition).GetAbs() > 0.100f)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperName }, true);
                                    if (!self.M4GripperEqualWidthAndFingerMoveToPosition(axisSet.GripperName, 0.0f, 100))
                                    {
                                        result.AlarmInfo = _语言资略Lang[EngineLanguage._机台正常未夹持状态复位]; //机台正常未夹持状态复位
                                        return result;
                                    }

                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;

                                    // The starting width is re-read after the reset so the
                                    // ReadyWidth comparison below uses the position after the
                                    // move.
                                    equalPosBefore = (float)gripperAxis.CurrentPosition;
                                }
                            }
                        }

                        // The finger axis is moved to the tip BufferPos only when it is more than
                        // 0.010 away from it.
                        if ((fingerPosBefore - choiceGripper.Tips.BufferPos).GetAbs() > 0.010f)
                        {
                            SetCurrentMoveAxisNames(new[] { axisSet.FingerAxisName }, true);
                            if (!self.M4AxisMoveToPos(axisSet.FingerAxisName, choiceGripper.Tips.BufferPos, 100, true))
                            {
                                result.AlarmInfo = _语言资略Lang[EngineLanguage._执行到夹爪开合轴到取放枪指定位置失败_轴名_坐标_速度];
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // This tolerance is 0.1, wider than the 0.010 used for the finger axis.
                        if ((equalPosBefore - choiceGripper.Tips.ReadyWidth).GetAbs() > 0.1f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperName }, true);

                            if (!self.M4GripperEqualWidthAndFingerMoveToPosition(axisSet.GripperName, choiceGripper.Tips.ReadyWidth, 100, 0.0f))
                            {
                                result.AlarmInfo = _语言资略Lang[EngineLanguage._执行到枪头接取前夹爪张开指定位置失败];
                                result.Result = ResultType.Fail;
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                        }
                    }
                }
                else if (self.Model == ModelType.Lite_Choice || self.Model == ModelType.T200)
                {
                    var rPos = (float)_axesComp.Axes.First(p => p.Name == axisSet.r).CurrentPosition;
                    if (rPos > 0.0f && rPos.GetAbs() > 0.010f)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.r }, true);
                        if (!self.M4AxisMoveToPos(axisSet.r, 0.0f, 100, true))
                        {
                            result.AlarmInfo = _语言资略Lang[EngineLanguage._R轴复位失败];
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                SetCurrentMoveAxisNames(new[] { axisSet.x, axisSet.y }, true);
                // X and Y move together to the mound alignment point at speed 100.
                if (!M4AxisMoveToPos(axisSet.x, axisSet.y, param.X, param.Y, 100, true))
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._执行到枪架X_Y轴到枪架对准时指定坐标失败_取枪操作失败];
                    result.Result = ResultType.Fail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                SetCurrentMoveAxisNames(new[] { axisSet.z }, true);

                // Z descends from the safe height to the pick height.
                if (!M4AxisMoveToPos(axisSet.z, param.TipPosAtTipMound, 100, true))
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._机台气压异常或枪架卡住_Z轴枪架取放实时坐标执行指定坐标失败];
                    result.Result = ResultType.Fail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The X/Y nudge runs only when either offset is positive. IncreaseZ is added to X
                // and IncreaseBufferPos to Y, at the slower speed 30. For example, with IncreaseZ
                // 0.5 and IncreaseBufferPos 0, the target is X+0.5, Y. Zero or negative offsets
                // skip the move and are only logged.
                if (param.IncreaseZ > 0.0f || param.IncreaseBufferPos > 0.0f)
                {
                    LogLine("M4--z++ : "+param.IncreaseZ+" , bufferPos++ : "+ param.IncreaseBufferPos);
                    SetCurrentMoveAxisNames(new[] { axisSet.x, axisSet.y }, true);
                    if (!M4AxisMoveToPos(axisSet.x, axisSet.y, param.X + param.IncreaseZ, param.Y + param.IncreaseBufferPos, 30, true))
                    {
                        result.AlarmInfo = _语言资略Lang[EngineLanguage._枪架卡住_枪头接取过程X_Y轴执行到枪架坐标_需要增加的坐标过大];
                        result.Result = ResultType.Fail;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    LogLine("M4--z++ : "+param.IncreaseZ+" , bufferPos++ : "+ param.IncreaseBufferPos);
                }

                SetCurrentMoveAxisNames(new[] { axisSet.z }, true); //拔枪头需要注册拔枪头轴
                // Z returns to TipHighAtTipMound, which lifts the arm away from the mound.
                if (!M4AxisMoveToPos(axisSet.z, param.TipHighAtTipMound, 100, true))
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._移动到枪架时枪架取放枪实时Z坐标过高_尝试降低该坐标异常];
                    result.Result = ResultType.Fail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The mound is checked again after lifting, with the same rule as the pre-check.
                if (!_tipsComp.CheckTipMound(axisSet.tipMoundName, true, ref hasObject) || !hasObject)
                {
                    result.AlarmInfo = _语言资略Lang[EngineLanguage._接枪头时检查枪架有枪穴的状态异常];
                    result.Result = ResultType.Fail;
                    return result;
                }

                result.Result = ResultType.Success;

                // Returning here still runs the finally block before control leaves the method.
                return result;
            }
            catch (Exception e)
            {
                // The exception text replaces AlarmInfo. Result is not changed in this handler.
                result.AlarmInfo = e.ToString();
            }
            finally
            {
                // The token is cancelled before waiting so the monitor task gets its stop signal
                // before WaitThreadExit is called.
                CancelAxisMoveAndEmergencyStopToken(cts);

                try
                {
                    // checkTask is null when the method returned during the precondition checks,
                    // so there is nothing to wait for.
                    if (checkTask != null)
                        WaitThreadExit(checkTask);
                }
                catch (Exception) { }

                LogLine("M4--结束取料:" + result);
            }

            // Reached only after the catch block, because every path through the try block returns
            // from inside it.
            return result;
        }
    }
}
