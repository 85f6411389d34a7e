/*
 * Part of the machine singleton's command surface: a presence check that reads digital inputs for
 * a calibrated holder, a gripper rotation run under a background pause watcher, and gum and press
 * operations that report themselves unsupported. Each working command builds an HxResult that
 * starts as a failure and becomes Success only after the connection and initialization checks and
 * the hardware calls pass. GripperRotate also refuses to run during an emergency stop,
 * range-checks its target, marks the gripper axis as moving and checks for interrupt signals after
 * the move. Both working methods log their inputs and log the final result as JSON in a finally
 * block.
 */
using Newtonsoft.Json;
using DataRWDalDrive;
using DriverLibrary;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        protected Dictionary<string, Dictionary<Point, float>> globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
        protected float globalCulturePlateDistance;
        protected float[] globalCulturePlateDistanceSampling;
        protected float localCulturePlateDistance;

        protected bool isMaintenanceMode;
        protected bool isGriped;
        protected float globalSpeedDefault;
        protected float globalSpeed;
        protected bool isEMGStop;
        protected bool isEMGStopFreeFirstRun;
        /// <summary>
        /// Concurrent bags let the axis-name list and the running-task list be added to from
        /// several threads without an explicit lock.
        /// </summary>
        protected ConcurrentBag<string> currentMoveAxisNamesOfTip2;
        protected ConcurrentBag<Task> currentRunActionMultiTasks;

        private object syncObject;
        protected const float VELOCITY_ROTE_MIX_LIQUID = 3f;
        protected float globalCultureDishDistance;
        protected float[] globalCultureDishDistanceSampling;
        protected float localCultureDishDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GetExistStatus(string name)
        {
            // The result starts as Fail and only the final step sets Success, so every early
            // return reports Fail with a reason in AlarmInfo.
            HxResult res = new HxResult();            

            bool readOk = true;
            bool exist = false;

            SetLanguage();

            res.Information = "GetExistStatus" + "_failed";
            res.Result = ResultType.Fail;
            NetLoggerHelper.LogInfo($"GetExistStatus:{name}");
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = "IsNotInitialized";
                    return res;
                }

                int id;
                // The first character of name is dropped and the rest must parse as an integer id.
                // For example, "X12" gives id 12. A null, empty, one-character or non-numeric name
                // ends here with ClampingTypeNotExist.
                if (!string.IsNullOrEmpty(name) && int.TryParse(name.Substring(1), out id))
                {
                    // An id with no calibration entry is not an error: Details gets a single False
                    // and the call still succeeds.
                    if (PlateCalibrationInfo.ContainsKey(id))
                    {
                        var plateInfo = PlateCalibrationInfo[id];
                        if (plateInfo != null && plateInfo.AxisNames != null && plateInfo.AxisNames.Length > 0)
                        {
                            readOk = true;
                            for (int i = 0; i < plateInfo.AxisNames.Length; i++)
                            {
                                // Each sensor read is ANDed into readOk, so one failed read fails
                                // the whole call, but the loop still reads every sensor and adds
                                // one presence entry per axis name to Details in the same order.
                                readOk &= _axesComp.GetDI(plateInfo.AxisNames[i], out exist);                                    
                                res.Details.Add(exist.ToString());
                            }
                            // When a read fails, Details already holds one entry per sensor, but
                            // the result stays Fail.
                            if (!readOk)
                            {
                                res.AlarmInfo = "GetDiFailed";
                                return res;
                            }
                        }
                        else
                        {
                            //不包含传感器描述
                            res.Details.Add(false.ToString()); 
                        }                            
                    }
                    else
                    {
                        //不包含校准参数
                        res.Details.Add(false.ToString());                            
                    }
                }
                else
                {
                    res.AlarmInfo = "ClampingTypeNotExist";
                    return res;
                }

                // Reaching this line means either every sensor was read or the id had no
                // calibration or sensor list. In both cases the result becomes Success and the
                // alarm code is cleared.
                res.Result = readOk ? ResultType.Success : ResultType.Fail;
                if (readOk)
                    res.AlarmCode = AlarmCodeType.None;              
                return res;               
            }
            catch (Exception exp)
            {
                // Any exception is returned as text in AlarmInfo with the result left as Fail,
                // rather than thrown to the caller.
                res.AlarmInfo = exp.ToString();
                return res;
            }
            finally
            {
                // Runs on every exit path, including early returns and exceptions.
                NetLoggerHelper.LogInfo($"GetExistStatus-{JsonConvert.SerializeObject(res)}");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult SpitGum(SpitGumMParam param)
        {
            // Ignores param and always reports Unsupport. Because the method is virtual, a
            // subclass can override it.
            return new HxResult { Information = "SpitGum" + "_failed", Result = ResultType.Fail, AlarmInfo = "Unsupport" };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult GripperRotate(float angle,int speed = 50)
        {
            HxResult res = new HxResult();
            bool rotateOk = true;
            Task taskPauseDetecter = null;
            CancellationTokenSource pauseDetecter = null;
            SetLanguage();

            res.Information = "GripperRotate" + "_failed" + string.Format(" (Height{0} Speed{1})", angle, speed);
            res.Result = ResultType.Fail;
            // The token source is created before the try so the finally block can always cancel
            // it.
            pauseDetecter = new CancellationTokenSource();
            // Resets the shared interrupt command to None before any check or movement of this
            // call.
            currentInterruptCammand = InterruptCammand.None;
            NetLoggerHelper.LogInfo(string.Format("GripperRotate (Angle{0} Speed{1})", angle, speed));
            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = "IsNotInitialized";
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = "IsEMGStopping";
                    return res;
                }
                #region 初始化
                // Axis set 1 supplies both the gripper axis name used for the range check and the
                // gripper index passed to the rotate call.
                var axisSet = _axesComp.GetAxisSet(1);
                if (axisSet == null)
                {
                    res.AlarmInfo = "AxisSetIsInvalid";
                    return res;
                }
                var geripper = _grippersComp.GetGripper(axisSet.GripperIndex);//夹爪
                List<AxisPos> moveActionList=  new List<AxisPos>();                
                #endregion

                moveActionList.Add(new AxisPos(axisSet.Gripper, angle));
                // The target angle is range-checked before the pause watcher starts, so an
                // out-of-range request returns without starting any background task.
                if (!CheckGripperPosIsInRange(moveActionList, res, out res))
                    return res;

                // The pause watcher runs on its own task with the same token, which the finally
                // block cancels when the command ends.
                taskPauseDetecter = Task.Factory.StartNew(() => TaskForPause(pauseDetecter.Token), pauseDetecter.Token);

                // Registers the gripper axis as currently moving before the rotation is issued.
                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.Gripper }, true);

                // A false return stops here with RotateFailed, before the interrupt check.
                rotateOk = _grippersComp.MoveRotate(axisSet.GripperIndex, angle, speed, 0f, 60);
                if (!rotateOk)
                {
                    res.AlarmInfo = "RotateFailed";
                    return res;
                }
                // Even after a successful move, the interrupt check can still turn the result into
                // a failure.
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception exp)
            {
                res.AlarmInfo = exp.ToString();
                return res;
            }
            finally
            {
                // Cancels the watcher and then blocks until its task finishes. Any exception the
                // task ends with, such as one from cancellation, is swallowed so the result is
                // still logged.
                pauseDetecter.Cancel();
                try
                {
                    if (taskPauseDetecter != null)
                    {
                        Task.WaitAny(taskPauseDetecter); //线程(异步操作)
                    }
                }
                catch (Exception)
                {
                }
                NetLoggerHelper.LogInfo($"GripperRotate-{JsonConvert.SerializeObject(res)}");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult CutGum(CutGumMParam param)
        {
            // Ignores param and always reports Unsupport unless a subclass overrides it.
            return new HxResult { Information = "CutGum" + "_failed", Result = ResultType.Fail, AlarmInfo = "Unsupport" };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult PullAndPress(PullAndPressMParam param)
        {
            // Ignores param and always reports Unsupport unless a subclass overrides it.
            return new HxResult { Information = "PullAndPress" + "_failed", Result = ResultType.Fail, AlarmInfo = "Unsupport" };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult PullAndPress(PullAndPressMParamSH param)
        {
            // The overload taking PullAndPressMParamSH behaves the same as the other overload and
            // is unsupported by default.
            return new HxResult { Information = "PullAndPress" + "_failed", Result = ResultType.Fail, AlarmInfo = "Unsupport" };
        }
    }
}
