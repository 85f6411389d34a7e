/*
 * Switches the FFU and floodlight ports, sets the FFU speed, and homes either the whole machine or
 * a single arm. Each method builds an HxResult, returns at the first failed check or step with
 * only AlarmInfo set, and reports success only after every step has passed. Most methods log the
 * serialized result in a finally block. With EnableEmulation set, hardware is skipped; FFU,
 * FFUSpeed, Home and HomeZ report success, while Floodlight still checks its status. Home and
 * HomeZ require Connected, isInitialize and no soft emergency stop; they then hard-stop motion,
 * reset the interrupt signal and run homing steps in a fixed order, checking the interrupt signal
 * between steps.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// SH自动化流程
    /// </summary>
    public partial class MachineSH : MachineBase
    {
        #region 泛用函数
        /// <summary>
        /// Status 0 switches the FFU_DEVICE port off; any other value, including negatives,
        /// switches it on. Failure paths set only AlarmInfo and leave Result as constructed, so
        /// Success is reported only after SetPort returns true.
        /// </summary>
        public override HxResult FFU(int status)
        {
            HxResult re = new HxResult();
            bool result = true;
            // The emulation return comes before the first SaveLog, so emulated calls leave no log
            // line.
            if (EnableEmulation)
            {
                re.Result = ResultType.Success;
                return re;
            }
            SaveLog("[FFU]status = " + status);
            try
            {
                // A null component gets the not-exist alarm here, so the next check in practice
                // handles a component that exists but is disabled.
                if (_axesComp == null)
                {
                    re.AlarmInfo = Res.AlarmResource.XCSERIALPORT_NOTEXIST;
                    return re;
                }

                if (_axesComp == null || !_axesComp.Enabled)
                {
                    re.AlarmInfo = Res.AlarmResource.XCSERIALPORT_DISABLE + ExceptionKeys.XC_R3C_NAME + _axesComp.ToString();
                    return re;
                }
                // Example: status 2 takes the else branch and switches the port on.
                if (status == 0)
                    result=_axesComp.SetPort(ExceptionKeys.FFU_DEVICE, false);
                else
                {
                    result = _axesComp.SetPort(ExceptionKeys.FFU_DEVICE, true);
                }
                // A false return from SetPort becomes the generic operation-failed alarm.
                if (!result)
                {
                    re.AlarmInfo = Res.AlarmResource.SET_DEVICE_OP_FAILED;
                    return re;
                }
                    
                re.Result = ResultType.Success;
                return re;

            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm; the finally block still logs the
                // result.
                re.AlarmInfo = ex.ToString();
                return re;
            }
            finally
            {
                // Runs on every non-emulated return, including early alarms and exceptions, so
                // each such call writes exactly one result log line.
                SaveLog("FFU:" + Newtonsoft.Json.JsonConvert.SerializeObject(re));
            }
        }

        /// <summary>
        /// Works through _supportsComp rather than _axesComp and accepts speeds from 0 to 100
        /// inclusive.
        /// </summary>
        public override HxResult FFUSpeed(int speed)
        {
            HxResult re = new HxResult();
            if (EnableEmulation)
            {
                re.Result = ResultType.Success;
                return re;
            }
            SaveLog("[FFUSpeed]speed = " + speed.ToString());
            try
            {
                if (_supportsComp == null)
                {
                    re.AlarmInfo = Res.AlarmResource.XCSERIALPORT_NOTEXIST;
                    return re;
                }

                if (_supportsComp == null || !_supportsComp.Enabled)
                {
                    re.AlarmInfo = Res.AlarmResource.XCSERIALPORT_DISABLE + ExceptionKeys.XC_R3C_NAME + _supportsComp.ToString();
                    return re;
                }
                bool result = true;
                // Boundary example: 0 and 100 reach SetFFUSpeed, while -1 or 101 return the
                // invalid-parameter alarm without any device call.
                if(speed>=0&&speed<=100)
                    result = _supportsComp.SetFFUSpeed(ExceptionKeys.FFU_DEVICE, speed);
                else
                {
                    re.AlarmInfo = Res.AlarmResource.SET_DEVICE_INVALID_PARAM;
                    return re;
                }
                if (!result)
                {
                    re.AlarmInfo = Res.AlarmResource.SET_DEVICE_OP_FAILED;
                    return re;
                }
                re.Result = ResultType.Success;
                return re;

            }
            catch (Exception ex)
            {
                re.AlarmInfo = ex.ToString();
                return re;
            }
            finally
            {
                SaveLog("FFUSpeed:" + Newtonsoft.Json.JsonConvert.SerializeObject(re));
            }
        }

        /// <summary>
        /// Only the emulation message uses id. SetLanguage runs before the emulation branch here,
        /// unlike in FFU and FFUSpeed.
        /// </summary>
        public override HxResult Floodlight(int status, int id = 1)
        {
            HxResult re = new HxResult();
            SetLanguage();
            if (EnableEmulation)
            {
                // In emulation only 0 and 1 succeed. For example, status 2 gives Fail with a
                // message formatted from status, the ILLUMINANT key and id. The hardware path
                // below treats any non-zero value as on.
                switch (status)
                {
                    case 0:
                    case 1:
                        re.Result = ResultType.Success;
                        break;
                    default:
                        re.Result = ResultType.Fail;
                        re.Information = string.Format(Res.FunctionResource.IDS_STATUS_INVALID, status, ExceptionKeys.ILLUMINANT, id);
                        break;
                }
                return re;
            }
            SaveLog("[Floodlight]status = " + status);
            try
            {
                if (_axesComp == null)
                {
                    re.AlarmInfo = Res.AlarmResource.XCSERIALPORT_NOTEXIST;
                    return re;
                }

                if (_axesComp == null || !_axesComp.Enabled)
                {
                    re.AlarmInfo = Res.AlarmResource.XCSERIALPORT_DISABLE + ExceptionKeys.XC_R3C_NAME + _axesComp.ToString();
                    return re;
                }

                bool result = true;
                // As in FFU, 0 switches the ILLUMINANT port off and any other value switches it
                // on.
                if (status == 0)
                    result = _axesComp.SetPort(ExceptionKeys.ILLUMINANT, false);
                else
                {
                    result = _axesComp.SetPort(ExceptionKeys.ILLUMINANT, true);
                }

                if (!result)
                {
                    re.AlarmInfo = Res.AlarmResource.SET_DEVICE_OP_FAILED;
                    return re;
                }
                re.Result = ResultType.Success;
                return re;

            }
            catch (Exception ex)
            {
                re.AlarmInfo = ex.ToString();
                return re;
            }
            finally
            {
                SaveLog("Floodlight:" + Newtonsoft.Json.JsonConvert.SerializeObject(re));
            }
        }
        #endregion

        #region 仪器呼叫动作
        /// <summary>
        /// 仪器初始化归零
        /// </summary>
        /// <returns></returns>
        public override HxResult Home(HomeMParam param)
        {
            HxResult re = new HxResult();
            #region 前置检验
            SetLanguage();
            if (EnableEmulation)
            {
                // In emulation the machine is marked as homed and past its first run, without any
                // motion.
                isFirstRun = false;
                isHome = true;
                re.Result = ResultType.Success;
                return re;
            }

            // Preconditions are checked in this order: connection, initialization, soft emergency
            // stop. The first one that fails sets the alarm.
            if (!Connected)
            {
                re.AlarmInfo = GetConnectInfo();
                return re;
            }
            if (!isInitialize)
            {
                re.AlarmInfo = Res.FunctionResource.NOTINITIALIZE;
                return re;
            }
            if (isEMGStop)
            {
                re.AlarmInfo = Res.AlarmResource.SOFTEMGSTOP;
                return re;
            }
            // This point is reached only after all preconditions pass. Earlier returns leave
            // isHome and isFirstRun unchanged, because the finally block that sets them only
            // covers the try below.
            isHome = false;
            #endregion
            SaveLog("[Home]param = " + Newtonsoft.Json.JsonConvert.SerializeObject(param));
            try
            {
                // The X and Y axis sets must both be present before any motion. A missing one
                // stops homing with the run-error alarm.
                AxisSet axisSetX = (AxisSet)_axesComp.GetAxisSet(ExceptionKeys.XAXIS);
                if (axisSetX == null)
                {
                    re.AlarmInfo = Res.AlarmResource.SERIALPORT_RUN_ERROR;
                    return re;
                }

                AxisSet axisSetY = (AxisSet)_axesComp.GetAxisSet(ExceptionKeys.YAXIS);
                if (axisSetY == null)
                {
                    re.AlarmInfo = Res.AlarmResource.SERIALPORT_RUN_ERROR;
                    return re;
                }

                //异步中断
                var runTask = Task.Run(() => { this.RegisterInterrupt(new CancellationTokenSource()); });

                // RegisterInterrupt was started just above on a thread-pool task that is not
                // awaited; DeRegisterInterrupt in the finally block ends it. The hard stop is
                // issued before any homing motion.
                Interrupt(InterruptCammand.HardStop, true, 30);

                // The reset comes after the hard stop and before the first step, so the interrupt
                // checks below start from a cleared signal.
                ResetInterruptSignal();
                // Each step stores its outcome in stepOk. A failed motion step returns
                // MOTOR_HOME_FAILED followed by the axis or group name.
                bool stepOk = true;
                string axisNames_temp= string.Empty;
                string[] axisNames = new[] { "" };

                //Z归位
                stepOk = _axesComp.HomeMoveAll();
                // Every axis is homed once before the grippers move. A failure names ALLAXIS.
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + ExceptionKeys.ALLAXIS;
                    return re;
                }

                //检查中断信号
                if (!CheckAndResponseInterruptSignal(re,out re))
                    return re;

                //归磁珠夹爪与晶圆夹爪
                var gripperMF = _grippersComp.Axes.First(c => c.Name == ExceptionKeys.MAGNETH_GRIPPER);
                // If no gripper axis has the looked-up name, First throws, and the catch block
                // turns that into the alarm.
                var gripperW = _grippersComp.Axes.First(c => c.Name == ExceptionKeys.WAFER_GRIPPER);
                // Each target width is the gripper's origin plus a fixed offset converted from mm
                // into the gripper's own unit: 5 mm for the magnetic gripper and 6 mm for the
                // wafer gripper. Example: a gripper in mm with origin 2 gives a width of 7.
                float mWidth = gripperMF.Origin + UnitManager.Conversion(5, Unit.mm, gripperMF.Unit);
                float wWidth = gripperW.Origin + UnitManager.Conversion(6, Unit.mm, gripperW.Unit);

                // Widths are clamped to each gripper's Max. Example: a width of 7 with Max 6 moves
                // the gripper to 6.
                if (mWidth > gripperMF.Max) mWidth = gripperMF.Max;
                if (wWidth > gripperW.Max) wWidth = gripperW.Max;
                // The axis about to move is registered as the current gripper move before each
                // GripperMove.
                SetCurrentMoveAxisNamesOfGripper(new string[] { ExceptionKeys.MAGNETH_GRIPPER }, true);
                stepOk = _grippersComp.GripperMove(ExceptionKeys.MAGNETH_GRIPPER, mWidth, 100, 100);
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + ExceptionKeys.MAGNETH_GRIPPER;
                    return re;
                }

                //张开晶圆夹爪
                if (!CheckAndResponseInterruptSignal(re, out re))
                    return re;
                // The wafer gripper opens only after the magnetic gripper move succeeds and the
                // interrupt check passes.
                SetCurrentMoveAxisNamesOfGripper(new string[] { ExceptionKeys.WAFER_GRIPPER }, true);
                stepOk = _grippersComp.GripperMove(ExceptionKeys.WAFER_GRIPPER, wWidth, 100, 100);
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + ExceptionKeys.WAFER_GRIPPER;
                    return re;
                }

                // Y is homed on its own before the pump signal and the full home of all axes.
                axisNames_temp = ExceptionKeys.YAXIS;
                axisNames = new[] { axisNames_temp };
                stepOk = _axesComp.HomeMove(axisNames);
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + axisNames_temp;
                    return re;
                }

                if (!CheckAndResponseInterruptSignal(re,out re))
                    return re;

                // RunODPumpSignal sits between the Y home and the full home. Its failure reports a
                // port error, not a motor-home alarm.
                stepOk = RunODPumpSignal();
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.SETDEVICE_PORT_ERR;
                    return re;
                }

                if (!CheckAndResponseInterruptSignal(re, out re))
                    return re;

                // Homes every name in AxesName in one call. On failure the alarm lists them
                // comma-joined; for example, axes A and B give ":A,B".
                stepOk = _axesComp.HomeMove(_axesComp.AxesName.ToArray());
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + string.Join(",", _axesComp.AxesName.ToArray());
                    return re;
                }

                //归位之后，不允许使用滚珠丝杆坐标
                if (!CheckAndResponseInterruptSignal(re, out re))
                    return re;
                //为XY模组设置Slider Crank Axis Type
                _axesComp.SetModel(new int[] { 400376 }, Enum.GetName(typeof(SliderCrankAxisType), SliderCrankAxisType.LengthlDisable), 1, TimeSpan.FromSeconds(1), new string[2] { ExceptionKeys.XAXIS, ExceptionKeys.YAXIS });

                // The barcode reader is prepared only when IsSet is true. Its buffers are cleared
                // before the device is opened and triggering is enabled.
                if (_xBarCode.IsSet)
                {
                    //清除条码枪缓存
                    _xBarCode.ClearBarCodeTriggerPluseCount();
                    _xBarCode.ClearTriggerAndSensorBuffer();
                    //打开设备
                    _xBarCode.IsOpenDevice = true;
                    //非调试模式
                    _xBarCode.EnableDebug = false;
                    //启用触发
                    _xBarCode.EnableTrigger = true;
                }

                // Success is reached only after every homing step, the model setting and the
                // barcode setup have run.
                re.Result = ResultType.Success;
                return re;
            }
            catch (Exception ex)
            {
                re.AlarmInfo = ex.ToString();
                return re;
            }
            finally
            {
                // DeRegisterInterrupt runs in its own try, so an exception there cannot replace
                // the result or skip the state updates and log below.
                try
                {
                    this.DeRegisterInterrupt();
                }
                catch (Exception ex)
                {
                    //无异常
                }
                // isFirstRun is cleared whatever the outcome, and isHome becomes true only on
                // success. Together they record how the last homing attempt inside the try ended.
                isFirstRun = false;
                isHome = (re.Result == ResultType.Success);
                SaveLog("Home:" + Newtonsoft.Json.JsonConvert.SerializeObject(re));
            }
        }

        public override HxResult HomeZ(int armId)
        {
            HxResult re = new HxResult();
            
            #region 前置检验
            SetLanguage();
            if (EnableEmulation)
            {
                re.Result = ResultType.Success;
                return re;
            }

            if (!Connected)
            {
                re.AlarmInfo = GetConnectInfo();
                return re;
            }
            if (!isInitialize)
            {
                re.AlarmInfo = Res.FunctionResource.NOTINITIALIZE;
                return re;
            }
            if (isEMGStop)
            {
                re.AlarmInfo = Res.AlarmResource.SOFTEMGSTOP;
                return re;
            }
            #endregion

            SaveLog("[HomeZ]armId = " + armId);
            try
            {
                // Converts the external arm id into its 1-based position in ArmIds. Example:
                // ArmIds {3, 5} with armId 5 gives 2. An id not in the list gives -1 + 1 = 0.
                armId = ArmIds.FindIndex(c => c == armId) + 1;
                //得到ARM对应的AxisSet
                AxisSet axisSet = (AxisSet)_axesComp.GetAxisSet(armId);
                // Rejects a missing axis set or a position above ArmNum. Unlike other alarm paths,
                // this one also sets Fail explicitly.
                if (axisSet == null || armId > ArmNum)
                {
                    re.AlarmInfo = Res.AlarmResource.SERIALPORT_RUN_ERROR;
                    re.Result = ResultType.Fail;
                    return re;
                }
                //异步中断
                Interrupt(InterruptCammand.HardStop, true, 30);

                // Unlike Home, no interrupt listener is registered here. The hard stop and signal
                // reset still come before any motion.
                ResetInterruptSignal();
                bool stepOk = true;
                string[] axisNames = new[] { "" };

                // Every axis is homed first, whichever arm is requested.
                stepOk = _axesComp.HomeMoveAll();
                if (!stepOk)
                {
                    re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + ExceptionKeys.ALLAXIS;
                    return re;
                }

                //检查中断信号
                if (!CheckAndResponseInterruptSignal(re, out re))
                    return re;
               

                //如果是除了头枪外其他枪Z归位功能
                if (armId < 2)
                {
                    // Positions below 2 (including 0 from an unknown id) only home the arm's Z
                    // axes through TipsComp and then finish. The cast throws if _tipsComp is
                    // another type, and the catch block reports it.
                    stepOk = ((TipsComp)_tipsComp).HomeZ(axisSet.GetAxesName(ExceptionKeys.Z_AXIS));
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + ExceptionKeys.Z_AXIS;
                        return re;
                    }

                    //检查中断信号
                    if (!CheckAndResponseInterruptSignal(re, out re))
                        return re;


                }
                else
                {
                    //先TIPZ归位
                    stepOk = ((TipsComp)_tipsComp).HomeZ(axisSet.GetAxesName(ExceptionKeys.Z_AXIS));
                    // From position 2 upward, the Z home is followed by a tip check and drop, a
                    // gripper open, Y and X homes, a gripper home and a final gripper move, with
                    // an interrupt check after each step.
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + ExceptionKeys.Z_AXIS;
                        return re;
                    }

                    //检查中断信号
                    if (!CheckAndResponseInterruptSignal(re, out re))
                        return re;

                    //检查枪上是否有锥头，如果有则打开头夹爪放下
                    bool haveTip1 = false;
                    List<string> tipNames = null;

                    // CheckTipMound fills haveTip1 and tipNames by reference. tipNames starts as
                    // null.
                    stepOk = ((TipsComp)_tipsComp).CheckTipMound(axisSet.GetAxesName(ExceptionKeys.Z_AXIS), false, ref haveTip1, ref tipNames);

                    // DropTip runs when a tip was reported or when CheckTipMound itself returned
                    // false. It receives whatever tipNames the check left.
                    if (!stepOk || haveTip1)
                    {
                        stepOk = ((TipsComp)_tipsComp).DropTip(tipNames);

                        if (!stepOk)
                        {
                            // A failed drop reports SAMPLEINPUTINHAND_NAME instead of a motor-home
                            // alarm.
                            re.AlarmInfo = Res.AlarmResource.SAMPLEINPUTINHAND_NAME;
                            return re;
                        }

                        //检查中断信号
                        if (!CheckAndResponseInterruptSignal(re, out re))
                            return re;
                    }


                    //归位其他轴
                    //先夹爪下降至原点位置张开
                    var grippers = _grippersComp.Axes.First(c => c.Name == ExceptionKeys.WAFER_GRIPPER);
                    // The open width is the wafer gripper's origin plus 7 mm in its unit, and it
                    // is applied to the arm's first GRIPPER axis. No Max clamp is applied here,
                    // unlike in Home.
                    float openWidth = grippers.Origin + UnitManager.Conversion(7, Unit.mm, grippers.Unit);
                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GetAxesName(ExceptionKeys.GRIPPER).First() }, true);
                    stepOk = _grippersComp.GripperMove(axisSet.GetAxesName(ExceptionKeys.GRIPPER).First(), openWidth, 100, 100);
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + axisSet.GetAxesName(ExceptionKeys.GRIPPER).First();
                        return re;
                    }
                    
                    //检查中断信号
                    if (!CheckAndResponseInterruptSignal(re, out re))
                        return re;
                
                    // Y is homed, then X, each one separately and using only the first axis name
                    // of its kind on this arm.
                    axisNames = new[] { axisSet.GetAxesName(ExceptionKeys.Y_AXIS).First() };
                    stepOk = _axesComp.HomeMove(axisNames);
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + string.Join(",", axisNames);
                        return re;
                    }

                    //检查中断信号
                    if (!CheckAndResponseInterruptSignal(re, out re))
                        return re;

                    axisNames = new[] { axisSet.GetAxesName(ExceptionKeys.X_AXIS).First() };
                    stepOk = _axesComp.HomeMove(axisNames);
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + string.Join(",", axisNames);
                        return re;
                    }

                    //检查中断信号
                    if (!CheckAndResponseInterruptSignal(re, out re))
                        return re;

                    // This axis is only used to name the alarm if the final gripper move fails.
                    var waferGripperAxis = _grippersComp.Axes.First(c => c.Name == ExceptionKeys.WAFER_GRIPPER);
                    //归位整个夹手动作
                    stepOk = _grippersComp.Home(axisSet.GetAxesName(ExceptionKeys.GRIPPER).First(), 60);
                    // A failed gripper home reports the serial-port operation alarm with the
                    // gripper name, not MOTOR_HOME_FAILED.
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.SERIALPORT_OPERA_EXCEPTION + ":" + axisSet.GetAxesName(ExceptionKeys.GRIPPER).First();
                        return re;
                    }
                    //检查中断信号
                    if (!CheckAndResponseInterruptSignal(re, out re))
                        return re;

                    //最后设置grpper轴到高速 只设置一次
                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GetAxesName(ExceptionKeys.GRIPPER_HORIZONTAL_MOTOR).First() }, true);
                    // After the gripper home, the gripper returns to the same openWidth. The name
                    // registered just before is the GRIPPER_HORIZONTAL_MOTOR axis, while the move
                    // targets the GRIPPER axis.
                    stepOk = _grippersComp.GripperMove(axisSet.GetAxesName(ExceptionKeys.GRIPPER).First(), openWidth, 100, 0f, 60);
                    if (!stepOk)
                    {
                        re.AlarmInfo = Res.AlarmResource.MOTOR_HOME_FAILED + ":" + waferGripperAxis.Name;
                        return re;
                    }
                }

                // Reached after the short Z-only path or the full sequence, with every step having
                // succeeded.
                re.Result = ResultType.Success;
                return re;
            }
            catch (Exception ex)
            {
                re.AlarmInfo = ex.ToString();
                return re;
            }
            finally
            {
                // Logs the result on every return after the preconditions, including exceptions.
                // There is no interrupt deregistration here, because HomeZ never registers one.
                SaveLog("HomeZ:" + Newtonsoft.Json.JsonConvert.SerializeObject(re));
            }
        }
        #endregion
    }
}
