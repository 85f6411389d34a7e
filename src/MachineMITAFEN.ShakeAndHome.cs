/*
 * Runs the oscillating shaker for a given speed and time, and resets the whole machine to its home
 * state. Both methods start with a Fail result carrying an interruption message, return at the
 * first failed precondition or step with only AlarmInfo filled in, and switch to Success only
 * after the last step. They share shakerRunning_signal: Shake resets it while the shaker moves and
 * sets it again on exit, and Home sets it unconditionally. Home sets isHome only when it succeeds,
 * and Shake refuses to run unless isHome is true, so Home must succeed before Shake. Both log the
 * serialized result in finally on every exit path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DriverLibrary;
using System.Threading;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        public override HxResult Shake(float speed, float time)
        {
            HxResult result = new HxResult();
            SetLanguage();
            SimpleLogHelper.DebugInfo($"Call Shake({speed}, {time})");
            // The pick-position flag is cleared before any check, so even a call that is rejected
            // leaves the shaker marked as not in its pick position.
            isShakerInPickPos = false;
            // This replaces the object created above. Every early return keeps this Fail result
            // and Information and only sets AlarmInfo.
            result = new HxResult { Information = "Interrupted by emgStop or user press stop button.", Result = ResultType.Fail };
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = MachResult.NOT_INITIALIZED;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = MachResult.NOT_HOME;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = MachResult.ERROR_EMGSTOP_STATE;
                    return result;
                }
                if (_axesComp == null)
                {
                    result.AlarmInfo = MachResult.NOT_INITIALIZED;
                    return result;
                }
                else
                {
                    // The component is known to be non-null here, so this branch only catches a
                    // component that is not initialized, and it appends that component's own init
                    // info to the alarm.
                    if (_axesComp == null || !_axesComp.IsInitialized())
                    {
                        result.AlarmInfo = $"{MachResult.NEED_INIT},{_axesComp.GetInitInfo()}";
                        return result;
                    }
                }

                float shakeSpeed = speed;
                float shakeTime = time;
                // Only an exact zero is rejected. For example, speed 0.5 with time 0 fails here,
                // while any other non-zero pair goes on to the shaker.
                if (shakeSpeed == 0 || shakeTime == 0)
                {
                    result.AlarmInfo = $"Invalid args {nameof(speed)}, {nameof(time)}";
                    return result;
                }
                // WaitOne(1) waits at most 1 ms. If another Shake has reset the signal and not yet
                // set it again, this call returns Fail and does not wait for that shake to finish.
                if (!shakerRunning_signal.WaitOne(1))
                {
                    result.AlarmInfo = $"{nameof(Shake)} Interrupted, Shaker is already running.";
                    return result;
                }
                // From here the signal stays unset until the shaker finishes. The failure branch,
                // the success path and the catch block each set it again.
                shakerRunning_signal.Reset();
                string shakerAxisName = AxisType.OscillatingShaker.ToString();
                // Registers the shaker axis as the current long-running move for the duration of
                // the blocking Shake call, and clears that registration to null right after the
                // call returns.
                SetCurrentMoveAxisNamesForLongtime(new[] { shakerAxisName }, true);
                bool shakeOk = _axesComp.Shake(shakerAxisName, shakeSpeed, shakeTime);
                SetCurrentMoveAxisNamesForLongtime(null, true);
                if (!shakeOk)
                {
                    shakerRunning_signal.Set();
                    result.AlarmInfo = $"{nameof(Shake)} HomeMove Failed";
                    return result;
                }
                // The shaker stays marked as busy for another 100 ms after a successful shake
                // before the signal is released.
                Thread.Sleep(100);
                shakerRunning_signal.Set();
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Setting the signal here also covers exceptions thrown before it was reset; in
                // that case it simply stays signaled.
                shakerRunning_signal.Set();
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so each call logs
                // its final result as JSON.
                SimpleLogHelper.DebugInfo($"Shake()--output parameters={JsonConvert.SerializeObject(result)}");
            }
        }

        public override HxResult Home(HomeMParam param)
        {
            SetLanguage();
            SimpleLogHelper.DebugInfo($"Call Home({JsonConvert.SerializeObject(param)})");
            // Releases the shaker lock whatever state an earlier Shake left it in, so Shake can
            // run again after a successful home.
            shakerRunning_signal.Set();
            // The interrupt command, grip flag, isHome and the gripper2 tube position fields are
            // all cleared before any precondition check. A rejected Home therefore still leaves
            // the machine not homed.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // This token stops the protection task started below. It is cancelled in finally on
            // every exit path.
            var cts = new CancellationTokenSource();
            isGriped = false;
            isHome = false;
            ResetInterruptSignal();
            currentTubeRackNo_gripper2 = 0;
            currentSlotNo_gripper2 = 0;
            currentTubeRow_gripper2 = 0;
            currentTubeCol_gripper2 = 0;
            isShakerInPickPos = false;
            HxResult result = new HxResult { Information = "Interrupted by emgStop or user press stop button.", Result = ResultType.Fail };
            Task protectionTask = null;
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = MachResult.NOT_INITIALIZED;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = MachResult.ERROR_EMGSTOP_STATE;
                    return result;
                }
                // Both grippers, both tip slots and the "Axes" set are looked up before any
                // motion, and a missing one returns Fail with nothing moved. A missing "Axes" set
                // reports the same alarm as a missing tip slot.
                AxisSet gripper2Set = GrippersComp2.Grippers.Where(p => p.Name == DOMDefine.Grip_Name2).FirstOrDefault<Gripper>();
                if (gripper2Set == null)
                {
                    result.AlarmInfo = MachResult.NOT_F_GRIPPER_ARMS;
                    return result;
                }
                AxisSet gripper1Set = GrippersComp2.Grippers.Where(p => p.Name == DOMDefine.Grip_Name1).FirstOrDefault<Gripper>();
                if (gripper1Set == null)
                {
                    result.AlarmInfo = MachResult.NOT_F_GRIPPER_ARMS;
                    return result;
                }
                AxisSet tipSlot2Set = TipsComp2.TipsSlots.Where(p => p.Name == DOMDefine.Pos_SS2).FirstOrDefault();
                if (tipSlot2Set == null)
                {
                    result.AlarmInfo = MachResult.NOT_F_SLOT_STYPE;
                    return result;
                }
                AxisSet tipSlotSet = TipsComp.TipsSlots.Where(p => p.Name == DOMDefine.Pos_SS).FirstOrDefault();
                if (tipSlotSet == null)
                {
                    result.AlarmInfo = MachResult.NOT_F_SLOT_STYPE;
                    return result;
                }
                AxisSet axesSet = _axesComp.GetAxisSetByName("Axes");
                if (axesSet == null)
                {
                    result.AlarmInfo = MachResult.NOT_F_SLOT_STYPE;
                    return result;
                }
                // up_protection runs on a separate task alongside the whole homing sequence, until
                // finally cancels its token.
                protectionTask = Task.Factory.StartNew(() => up_protection(cts.Token), cts.Token);
                Interrupt(3, true,30);
                // Clears the interrupt signal again after the Interrupt call, so the
                // CheckAndResponseInterruptSignal checks below start from a reset state.
                ResetInterruptSignal();

                // The results of the axis home, valve, grab-open and eject calls are not checked,
                // and the sequence goes on regardless.
                _axesComp.Home();
                string[] axisget = new string[0];
                //复位Vacuum
                _axesComp.ValveOff();
                //复位Grippers
                _grippersComp.GrabOpen();
                _grippersComp2.GrabOpen();
                _tipsComp.EjectTip();
                _tipsComp2.EjectTip();
                bool stepOk = false;
                //复位Grip
                float gripHomePos = ((Gripper)GrippersComp.Axes.FirstOrDefault()).ZeroOffsetPos + 12;
                if (gripHomePos > ((Gripper)GrippersComp.Axes.FirstOrDefault()).Position) gripHomePos = ((Gripper)GrippersComp.Axes.FirstOrDefault()).Position;
                SetCurrentMoveAxisNamesOfGripper(new[] { gripper2Set.AxisNames[0] }, true);
                stepOk = GrippersComp.CloseGripperToPos(gripper2Set.AAxes[0], gripHomePos, speedrate: 100, gripspeed: 100);
                // When CheckAndResponseInterruptSignal returns false, it hands back the result it
                // has updated, and Home returns that result at once. This same pattern follows
                // most steps.
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // X, Z1 and Y are homed together as one move before the sensor outputs are
                // checked.
                axisget = new string[] { Definition.AxisType.X.ToString(), Definition.AxisType.Z1.ToString(), Definition.AxisType.Y.ToString() };
                stepOk = _axesComp.HomeMove(axisget);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{String.Join(",", axisget)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                bool slotStateOn = false, tipStateOn = false;
                _axesComp.GetDO(DOMDefine.DIO_InSlotState, ref slotStateOn, true);
                _axesComp.GetDO(DOMDefine.DIO_InTipState, ref tipStateOn, true);
                // The outputs are rewritten only when they differ from the wanted state of slot on
                // and tip off. For example, slot on with tip off skips this block.
                if (!slotStateOn || tipStateOn)
                {
                    stepOk = _axesComp.SetDO(DOMDefine.DIO_InSlotState, true);
                    stepOk &= _axesComp.SetDO(DOMDefine.DIO_InTipState, false);
                    if (!stepOk)
                    {
                        result.AlarmInfo = $"{MachResult.SET_AD_SENSOR_STATUS_ERROR}:{DOMDefine.DIO_InSlotState},{DOMDefine.DIO_InSlotState}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                //复位Z1,C2
               
                axisget = new string[] { Definition.AxisType.Z1.ToString(), axesSet.AxisNames[0] };
                stepOk = _axesComp.HomeMove(axisget);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{String.Join(",", axisget)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                XAxis z1Axis =_axesComp.GetAxesByType(Definition.AxisType.Z1);
                XAxis z2Axis = _axesComp.GetAxesByType(Definition.AxisType.Z2);
                axisget = new string[] { Definition.AxisType.Z1.ToString(), Definition.AxisType.Z2.ToString() };
                // Z1 and Z2 are then moved together to their own SafePos values.
                stepOk = _axesComp.SetXSPos(Definition.AxisType.Z1.ToString(), Definition.AxisType.Z2.ToString(), z1Axis.SafePos, z2Axis.SafePos, 60, true);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.SET_AXES_POS_FAIL}:{String.Join(",", axisget)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                //复位B9
                for (int im = 1; im <= 5; im++)
                {
                    stepOk &= _axesComp.SetDO($"{DOMDefine.DIO_TipsTorqueState}{im}", false);
                    stepOk &= _axesComp.SetDO($"{DOMDefine.DIO_TipsOpenState}{im}", true);
                }

                //复位Arm,NO_AXIS1
                axisget = _tipsComp2.TipsSlots.Where(p => p.Name == DOMDefine.Pos_SS2).FirstOrDefault().AAxes.Select(p => p.Name).Union(tipSlotSet.AAxes.Select(p => p.Name)).ToArray();
                stepOk = _axesComp.HomeMove(axisget);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{String.Join(",", axisget)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // After the slot axes are homed, the open and torque outputs for tips 1 to 5 are
                // both turned off.
                for (int im = 1; im <= 5; im++)
                {
                    stepOk &= _axesComp.SetDO($"{DOMDefine.DIO_TipsOpenState}{im}", false);
                    stepOk &= _axesComp.SetDO($"{DOMDefine.DIO_TipsTorqueState}{im}", false);
                }

                stepOk = _tipsComp2.EjectTip(DOMDefine.Pos_SS2);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{DOMDefine.Pos_SS2}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                //激活GripArm1
                stepOk = _axesComp.SetDO(DOMDefine.DIO_BoosterGripState, false);
                stepOk &= _axesComp.SetDO(DOMDefine.DIO_BoosterRelaxState, true);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{DOMDefine.DIO_BoosterRelaxState}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                Thread.Sleep(1000);
                stepOk = _axesComp.SetDO(DOMDefine.DIO_BoosterGripState, true);
                stepOk &= _axesComp.SetDO(DOMDefine.DIO_BoosterRelaxState, false);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{DOMDefine.DIO_BoosterRelaxState}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                //复位Gripper
                stepOk = _grippersComp.CheckCondition(gripper2Set.AAxes[0].Name, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{gripper2Set.AAxes[0].Name}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // Closes gripper2 to the first gripper axis's current Position. Only an interrupt
                // stops the sequence here; the returned stepOk is not checked.
                stepOk = _grippersComp.CloseGripperToPos(gripper2Set.AAxes[0], ((Gripper)GrippersComp.Axes.FirstOrDefault()).Position, speedrate: 100, gripspeed: 100);
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // gripper1Set's first axis must pass CheckCondition within 60 before its other axes are
                // homed.
                HXGripper gripper1 = (HXGripper)GrippersComp2.GetGripByName(gripper1Set.AAxes[0].Name);
                stepOk = _grippersComp2.CheckCondition(gripper1Set.AAxes[0].Name, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{gripper1Set.AAxes[0].Name}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                //复位两个Gripper在Pan,CanPan轴
                axisget = new string[] { gripper1Set.AAxes[1].Name };
                stepOk = _axesComp.HomeMove(axisget);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{String.Join(",", axisget)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                axisget = new string[] { gripper2Set.AAxes[1].Name };
                stepOk = _axesComp.HomeMove(axisget);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{String.Join(",", axisget)}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                axisget = new string[] { gripper1Set.AAxes[2].Name };
                stepOk = _axesComp.HomeMove(axisget);
                if (!stepOk)
                {
                    result.AlarmInfo = $"{MachResult.HOME_MOVE_FAILED}:{String.Join(",", axisget)}";
                    return result;
                }
                // Success is reached only after every step above has passed.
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
                // Cancelling only signals the token. If up_protection is still running,
                // Task.Dispose throws InvalidOperationException, and the empty catch swallows it.
                cts.Cancel();
                try
                {
                    if (protectionTask != null)
                        protectionTask.Dispose();
                }
                catch (System.Exception)
                {
                }
                isFirstRun = false;
                // isHome is derived only from the final result, so any failure, exception or
                // interrupt leaves the machine not homed, and Shake is then blocked.
                isHome = result.Result == ResultType.Success;
                SimpleLogHelper.DebugInfo($"Home()---output parameters={JsonConvert.SerializeObject(result)}");
            }
        }
    }
}
