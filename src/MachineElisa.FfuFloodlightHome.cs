/*
 * Switches the fan and the floodlight through named IO outputs, sets the fan speed, and runs the
 * full homing sequence of the machine. Every public method follows the same pattern. It calls
 * SetLanguage, presets a failing HxResult, and logs the start. It then checks the components it
 * needs, makes the hardware call, and marks success only at the end. Exceptions are turned into
 * AlarmInfo text instead of being rethrown, and a finally block logs completion. Home drives the
 * axes, gripper and tips components in a fixed order and checks the interrupt signal between
 * steps. Through its finally block it also updates the shared isHome and isFirstRun flags.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// 酶标仪
    /// </summary>
    public partial class MachineElisa : MachineBase
    {
        #region FFU
        /// <summary>
        /// FFU开关
        /// </summary>
        /// <param name="status">关闭/打开 0 1</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFU(int status)
        {
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure without
            // setting Result again; only the last step of the try marks success.
            HxResult result = new HxResult
            {
                Information = checkInfo + status,
                Result = ResultType.Fail
            };

            bool isSucceed = true;
            WriteInfo(machinePointAndError.对象.FFU + status);

            try
            {
                // A null component is reported as not initialized and a disconnected one as a lost
                // connection; either way no output is written.
                if (_axesComp == null)
                {
                    result.AlarmInfo = GetNotInitializeInfo();
                    return result;
                }
                if (_axesComp == null || !_axesComp.Connected)
                {
                    result.AlarmInfo = $"{machinePointAndError.系统上位机连接丢失Error} {nameof(_axesComp)}:{_axesComp?.Connected}";
                    return result;
                }

                // Only 0 turns the fan off; any other value, such as 2 or -1, turns it on.
                if (status == 0)
                {
                    isSucceed = _axesComp.WriteIOOutput("OutputFanPin", false);
                }
                else
                {
                    isSucceed = _axesComp.WriteIOOutput("OutputFanPin", true);
                }
                // A false return from WriteIOOutput ends the call with the collected alarm text
                // rather than throwing.
                if (!isSucceed)
                {
                    result.AlarmInfo = InfoWithAlarmToInfo();
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // Any exception from the checks or the IO write, including one from a missing key
                // inside the component, is converted to its full text here, so the caller always
                // receives an HxResult.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path, including early returns and exceptions, so each start
                // entry in the log gets a matching completion entry with the final result.
                WriteInfo(machinePointAndError.对象.FFU + machinePointAndError.完成_ + result.ResultToString());
            }
        }
        /// <summary>
        /// FFU风扇速度调节
        /// </summary>
        /// <param name="speed">速度 0-100</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult FFUSpeed(int speed)
        {
            SetLanguage();
            HxResult result = new HxResult
            {
                Information = checkInfo + speed,
                Result = ResultType.Fail
            };

            bool isSucceed = true;
            WriteInfo(machinePointAndError.对象.FFU风扇速度 + speed);

            try
            {
                if (_supportsComp == null)
                {
                    result.AlarmInfo = GetNotInitializeInfo();
                    return result;
                }
                if (_supportsComp == null || !_supportsComp.Connected)
                {
                    result.AlarmInfo = $"{machinePointAndError.系统上位机连接丢失Error} {nameof(_supportsComp)}:{_supportsComp?.Connected}";
                    return result;
                }
                // Both bounds are inclusive: 0 and 100 are sent to the hardware, while -1 or 101
                // return the alarm below without any hardware call.
                if (speed >=0 && speed <=100)
                {
                    // The cast throws InvalidCastException if the component is of another type;
                    // the catch block then reports it as the alarm.
                    isSucceed = ((InstrumentSupportsComponent)_supportsComp).Scan(1, speed);
                }
                else
                {
                    result.AlarmInfo = IOOutPutMap.Key项还未设置;
                    return result;
                }
               
                if (!isSucceed)
                {
                    result.AlarmInfo = InfoWithAlarmToInfo();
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
                WriteInfo(machinePointAndError.对象.FFU风扇速度 + machinePointAndError.完成_ + result.ResultToString());
            }
        }
        #endregion
        #region Floodlight
        /// <summary>
        /// 灯
        /// </summary>
        /// <param name="status">开关 打开 0 1</param>
        /// <param name="id">灯的id 1上面  2下面</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            SetLanguage();
            // The id only goes into the Information text; the output written below is the same for
            // every id.
            HxResult result = new HxResult
            {
                Information = MachineBase.checkInfo + status + "id：" + id,
                Result = ResultType.Fail
            };

            bool isSucceed = true;
            WriteInfo(machinePointAndError.对象.照明灯 + status);

            try
            {
                if (_axesComp == null)
                {
                    result.AlarmInfo = GetNotInitializeInfo();
                    return result;
                }
                if (_axesComp == null || !_axesComp.Connected)
                {
                    result.AlarmInfo = $"{machinePointAndError.系统上位机连接丢失Error} {nameof(_axesComp)}:{_axesComp?.Connected}";
                    return result;
                }

                // As with the fan, 0 switches the light off and any other status switches it on.
                if (status == 0)
                {
                    isSucceed = _axesComp.WriteIOOutput("OutputFloodlightPin", false);
                }
                else
                {
                    isSucceed = _axesComp.WriteIOOutput("OutputFloodlightPin", true);
                }
                if (!isSucceed)
                {
                    result.AlarmInfo = InfoWithAlarmToInfo();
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
                WriteInfo(machinePointAndError.对象.照明灯 + machinePointAndError.完成_ + result.ResultToString());
            }
        }
        #endregion

        #region Home 复位化1
        /// <summary>
        /// 复位化1
        /// </summary>
        /// <param name="param">化1异常单孔复位原点（孔号）</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            SetLanguage();
            // As in the other methods, the result stays Fail unless the whole sequence finishes,
            // so any step that stops early reports failure.
            HxResult result = new HxResult
            {
                Information = checkInfo,
                Result = ResultType.Fail
            };
            bool isSucceed = false;
            Task mTask = null;
            CancellationTokenSource source = new CancellationTokenSource();
            // Accessed through the type name, this command is static and shared by every
            // MachineBase instance, so clearing it here affects all of them.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            WriteInfo(machinePointAndError.对象.复位按钮 + param.ResultToString());
            // Both flags are cleared before any check, so the machine counts as not homed from
            // this point until the finally block sets isHome again.
            isHome = false;
            isGriped = false;

            ResetInterruptSignal();
            // All culture distance state is discarded here, with fresh three-element sampling
            // arrays and an empty map, so no earlier measurement survives the homing. This runs
            // before the connection checks, so it happens even when Home returns early.
            globalCulturePlateDistance = 0f;
            globalCulturePlateDistanceSampling = new float[3];
            localCulturePlateDistance = 0;
            globalCultureDishDistance = 0f;
            globalCultureDishDistanceSampling = new float[3];
            localCultureDishDistance = 0;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();

            try
            {
                // The guards run in this order: connection, initialization, emergency stop, then
                // the lookups of axes 1 and 2. All later axis and gripper names come from axis 1;
                // axis 2 is only required to exist.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = GetNotInitializeInfo();
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = GetEMGStopInfo();
                    return result;
                }

                var viewMoveAxis = _axesComp.GetAxis(1);
                if (viewMoveAxis == null)
                {
                    result.AlarmInfo = GetNotFindAxisInfo();
                    return result;
                }

                var blistXMoveAxis = _axesComp.GetAxis(2);
                if (blistXMoveAxis == null)
                {
                    result.AlarmInfo = GetNotFindAxisInfo();
                    return result;
                }

                // The background task gets the token that the finally block cancels, so it stops
                // being asked to run on every exit path.
                mTask = Task.Factory.StartNew(() => IndicativeState(source.Token), source.Token);
                Interrupt(3, true, 30);

                // ResetInterruptSignal is called a second time, after the Interrupt call, before
                // the first homing step starts.
                ResetInterruptSignal();

                #region REM_驱动器归零
                // Drive errors and sensor errors on all three components are cleared before any
                // homing move is issued.
                _axesComp.ClearAxErr();
                #endregion
                string[] axesList = new string[] { };
                #region REM_传感器归零
                _axesComp.ClearSensorErr();
                _grippersComp.ClearSensorErr();
                _tipsComp.ClearSensorErr();
                // The sensor Z homing through the tips component is the first motion; failure
                // stops the sequence and names the sensors, joined with commas.
                isSucceed = _tipsComp.HomeZ(viewMoveAxis.SensorNames);
                if (!isSucceed)
                {
                    result.AlarmInfo = $"{machinePointAndError.轴归零Error} {string.Join(",", viewMoveAxis.SensorNames)}";
                    return result;
                }

                // When an interrupt is pending, CheckAndResponseInterruptSignal supplies the
                // result to return, so every step below is skipped. The same check follows each
                // motion step.
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                #endregion

                // First throws if no gripper axis has this name; the catch block then turns that
                // into the alarm.
                var viewMoveHome = _grippersComp.Axes.First(s =>
                {
                    return s.Name.Equals(viewMoveAxis.GripperZName);
                });

                SetCurrentMoveAxisNamesOfGripper(new string[] { viewMoveAxis.ViewMoveName }, true);

                // A failure here does not stop the sequence. The return value is kept in
                // isGripperHomed and later decides whether the second gripper pass runs.
                bool isGripperHomed = isSucceed = _grippersComp.MoveToMaxLocation(viewMoveAxis.GripperName, viewMoveHome.Name, 100, 100f, 10);
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                #region REM_轴
                // Axes are homed in a fixed order. BlistX goes alone first, then BlistZ and
                // StokeUnit together, then the tips home and sensor moves, and StokePush last.
                // Each group starts only after the previous one succeeded and no interrupt was
                // raised.
                axesList = new string[] { viewMoveAxis.BlistXName };
                isSucceed = _axesComp.HomeMove(axesList);
                if (!isSucceed)
                {
                    result.AlarmInfo = $"{machinePointAndError.轴归零Error} {string.Join(",", axesList)}";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                axesList = new string[] { viewMoveAxis.BlistZName, viewMoveAxis.StokeUnitName };
                isSucceed = _axesComp.HomeMove(axesList);
                if (!isSucceed)
                {
                    result.AlarmInfo = $"{machinePointAndError.轴归零Error} {string.Join(",", axesList)}";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // Failure of the tips home has no axis names to list, so only the general homing
                // error is reported.
                isSucceed = _tipsComp.Home();
                if (!isSucceed)
                {
                    result.AlarmInfo = machinePointAndError.轴归零Error;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // The same sensor names homed with HomeZ at the start are moved home again here,
                // after the tips component's own Home.
                isSucceed = _tipsComp.HomeMove(viewMoveAxis.SensorNames);
                if (!isSucceed)
                {
                    result.AlarmInfo = $"{machinePointAndError.轴归零Error} {string.Join(",", viewMoveAxis.SensorNames)}";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                axesList = new string[] { viewMoveAxis.StokePushName };
                isSucceed = _axesComp.HomeMove(axesList);
                if (!isSucceed)
                {
                    result.AlarmInfo = $"{machinePointAndError.轴归零Error} {string.Join(",", axesList)}";
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                #endregion

                #region Rem_夹爪回退到最高处
                // The grip axis is looked up for its JYGRIP value, which the grab below uses only
                // when material is detected.
                var mGripper1Axis = _grippersComp.Axes.First(s =>
                {
                    return s.Name.Equals(viewMoveAxis.GripAxisName);
                });

                var disGripper1Sensor = _grippersComp.GetGripper(viewMoveAxis.GripperName);
                // The grab runs only when the gripper reports material. It moves to the axis's
                // JYGRIP value plus 10 before the gripper is opened.
                if (disGripper1Sensor.HasMaterial)
                {
                    // Failure of this grab is reported with the sensor home error text instead of
                    // the axis homing error used elsewhere.
                    isSucceed = _grippersComp.MoveGrab(viewMoveAxis.GripperName, mGripper1Axis.JYGRIP + 10f, 100, 0f, 60);
                    if (!isSucceed)
                    {
                        result.AlarmInfo = GetSensorHomeErrInfo();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                // The gripper is opened in every case, whether or not material was detected.
                isSucceed = _grippersComp.OpenToLocation(viewMoveAxis.GripperName, 60);
                if (!isSucceed)
                {
                    result.AlarmInfo = $"{machinePointAndError.轴归零Error} {viewMoveAxis.GripperName}";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                #endregion

                // On the first Home call, isFirstRun is true, so the condition is true and the
                // second pass runs. On later calls it runs only when the first gripper move
                // returned false or isEMGStopFreeFirstRun is set. For example, a later call whose
                // first move succeeded skips this block.
                if (!(isGripperHomed && !isFirstRun) || isEMGStopFreeFirstRun)
                {
                    viewMoveHome = _grippersComp.Axes.First(s =>
                    {
                        return s.Name.Equals(viewMoveAxis.ViewZName);
                    });
                    SetCurrentMoveAxisNamesOfGripper(new string[] { viewMoveAxis.ViewMoveName }, true);
                    // Unlike the first gripper move, a failure in this second pass stops the
                    // sequence and names the axis.
                    isSucceed = _grippersComp.MoveToMaxLocation(viewMoveAxis.GripperName, viewMoveHome.Name, 100, 100f, 10);
                    if (!isSucceed)
                    {
                        result.AlarmInfo = $"{machinePointAndError.轴归零Error} {viewMoveHome.Name}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    isSucceed = _grippersComp.OpenToLocation(viewMoveAxis.GripperName, 60);
                    if (!isSucceed)
                    {
                        result.AlarmInfo = $"{machinePointAndError.轴归零Error} {viewMoveAxis.GripperName}";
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
                // Cancellation always happens here, so the task started above is told to stop
                // whatever way Home ends.
                source.Cancel();//取消线程
                // Task.Dispose throws if the task has not finished yet, which the cancel just
                // issued does not guarantee. The empty catch keeps that from skipping the flag
                // updates and log below.
                try
                {
                    if (mTask != null)
                    {
                        mTask.Dispose();
                    }
                }
                catch (Exception)
                {
                }
                // isFirstRun is cleared after any Home call, even a failed one, so the second
                // gripper pass is only forced on the very first call.
                isFirstRun = false;
                // The machine counts as homed only when every step succeeded. Early returns,
                // interrupts and exceptions all leave isHome false.
                isHome = result.Result == ResultType.Success;
                WriteInfo(machinePointAndError.对象.复位按钮 + machinePointAndError.完成_ + result.ResultToString());
            }
        }

        #endregion
    }
}
