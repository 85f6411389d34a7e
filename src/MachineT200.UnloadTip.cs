/*
 * Unloads pipette tips and makes relative Z and S moves for one arm of the machine. Each method
 * resets the shared static interrupt command, then checks connection, initialization and emergency
 * stop. It resolves the arm's AxisSet from ArmIds and checks the targets. It then starts a
 * background CheckInterrupt task, drives the axes through _axesComp and the tip hardware through
 * _tipsComp, and returns an HxResult. The result stays Fail with AlarmInfo set until the last step
 * succeeds. In every finally block, RequestInterrupt(cts) is called and the watcher task is
 * awaited before the end log is written, so no watcher outlives its call.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace DriverLib.Engine
{
    /// <summary>
    /// 代表目前添加了轨道,从架塔台T200机械臂类型
    /// 通过此类可以操作轨道，塔台和从架塔台双机械臂
    /// </summary>
    public partial class MachineT200 : MachineBase
    {



        /// <summary>
        /// 枪头放回原位
        /// </summary>
        /// <param name="param">退枪头参数</param>
        /// <returns>运动结果</returns>
        public override HxResult UnloadTip(UnloadTipsMParam param)
        {
            SetLanguage();
            // The result starts as Fail; every early return keeps that state, and only the line
            // just before the final return of the try block sets Success.
            HxResult result = new HxResult { Information = Const_INTERRUPT_MOTION + param.ArmId.ToString(), Result = ResultType.Fail };
            bool success = true;
            bool tipChecked = false;
            Task mInterruptTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // This static field is shared by all MachineBase instances; it is cleared here so the
            // interrupt checks during this call start from None.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"TipsUnLoad Start:param= {param.ToStringEx()}");
            try
            {
                // The guards run in a fixed order: connection, then initialization, then emergency
                // stop. The first one that fails decides the AlarmInfo.
                if (this.Connected == false)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = Const_NOT_INITIALIZE;
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = Const_EMGStop;
                    return result;
                }
                // FindIndex returns -1 for an unknown ArmId, which makes armIndex 0. Known arms
                // map to 1-based slots; for example, ArmIds [5, 7] with ArmId 7 gives slot 2.
                int armIndex = ArmIds.FindIndex(t => t == param.ArmId) + 1;
                AxisSet axisSetObj = this._axesComp.AxisSetList[armIndex] as AxisSet;
                // The `as` cast yields null when the slot holds something other than an AxisSet.
                // An index above ArmNum is rejected even when the list has an entry there.
                if (axisSetObj == null || armIndex > this.ArmNum)
                {
                    result.AlarmInfo = Const_ArmAxisNotFound;
                    return result;
                }
                //安全高度不能低于目标位置
                if (param.SafeZ > param.AZ)
                {
                    // Reached when SafeZ is numerically greater than AZ, for example SafeZ 50 with
                    // AZ 30. A SafeZ equal to AZ passes.
                    result.AlarmInfo = Const_MAchinePosError;
                    return result;
                }
                //检查坐标是否超限
                List<AxisPos> axisPosInfo = new List<AxisPos> {
                    new AxisPos(X(axisSetObj),param.AX),
                    new AxisPos(Y(axisSetObj),param.AY),
                    new AxisPos(Z(axisSetObj),param.AZ)
                };
                // CheckAxisPosIsInRange receives result and hands a result back through out. On
                // false, the returned object already carries the range alarm.
                if (!this.CheckAxisPosIsInRange(axisPosInfo, result, out result))
                {
                    return result;
                }

                // The watcher starts only after all validation, so any early return before this
                // line leaves mInterruptTask null and the finally block skips the Wait.
                mInterruptTask = Task.Factory.StartNew(() => { this.CheckInterrupt(cts); }, cts.Token);



                #region X移动前准备

                // First throws when no axis equals Phys0. The catch block turns that exception
                // into AlarmInfo.
                HXAxis xAxisObj = _axesComp.Axes.First(t => t == axisSetObj.Phys0);
                double xPos = xAxisObj.ToptionalPosition();
                // X goes to 0 only when its position is positive and more than 0.01 away. For
                // example, 12.3 moves, 0.005 stays, and negative positions never move.
                if (xPos > 0.0f)
                {
                    if (Math.Abs(xPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { X(axisSetObj) });
                        success = _axesComp.AbsoluteMove(X(axisSetObj), 0.0, 100, true, 60);
                        if (!success)
                        {
                            result.AlarmInfo = Const_AxisMoveTimeout;
                            return result;
                        }
                        // CheckAndResponseInterruptSignal runs after every motion step. When it
                        // returns false, result is replaced by its out value and the sequence
                        // stops there.
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }

                #endregion

                #region 收Z

                HXAxis zAxisObj = _axesComp.Axes.First(t => t == axisSetObj.Phys2);
                double zPos = zAxisObj.ToptionalPosition();
                // Z retracts only when it is above SafeZ by more than 0.01. For example, zPos 80
                // with SafeZ 20 moves to 20, while 20.005 is left in place.
                if (zPos > param.SafeZ && Math.Abs(zPos - param.SafeZ) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { Z(axisSetObj) });
                    success = _axesComp.AbsoluteMove(Z(axisSetObj), param.SafeZ, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = Const_AxisMoveTimeout;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                #endregion

                // The combined XYZ move to the target comes only after X has been zeroed and Z
                // raised to SafeZ. This order keeps the approach from starting at a low Z.
                SetCurrentMoveAxisNames(new string[] { X(axisSetObj), Y(axisSetObj), Z(axisSetObj) });
                success = _axesComp.MultiAxesComp.AbsoluteMove(X(axisSetObj), Y(axisSetObj), Z(axisSetObj), param.AX, param.AY, param.AZ, 100, true);
                if (!success)
                {
                    result.AlarmInfo = Const_AxisMoveTimeout;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // ReleaseControl on the V axis runs at the target position. A false return ends
                // the call with Const_ReleaseControFailed before any retract.
                success = _tipsComp.ReleaseControl(V(axisSetObj));

                if (!success)
                {
                    result.AlarmInfo = Const_ReleaseControFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                #region 偏移移动

                // When IsInit is true, a linear move to the target plus offsets follows the
                // release. For example, AX 100 with offsetX 2 goes to 102. Its speed argument of
                // 30 is lower than the 100 used for the other moves.
                if (param.IsInit == true)
                {
                    SetCurrentMoveAxisNames(new string[] { X(axisSetObj), Y(axisSetObj), Z(axisSetObj) });
                    success = _axesComp.MultiAxesComp.LineAbsoluteMove(X(axisSetObj), Y(axisSetObj), Z(axisSetObj), param.AX + param.offsetX, param.AY + param.offsetY, param.AZ + param.offsetZ, 30, true);
                    if (!success)
                    {
                        result.AlarmInfo = Const_AxisMoveTimeout;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                #endregion

                // Z returns to SafeZ from wherever the last move ended, whether that was the
                // target point or the offset point.
                SetCurrentMoveAxisNames(new string[] { Z(axisSetObj) });
                success = _axesComp.AbsoluteMove(Z(axisSetObj), param.SafeZ, 100, true, 60);
                if (!success)
                {
                    result.AlarmInfo = Const_AxisMoveTimeout;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                //检查枪头状态
                success = _tipsComp.CheckTipMound(V(axisSetObj), false, ref tipChecked);
                if (!success || !tipChecked)
                {
                    result.AlarmInfo = Const_TakeTipsError;
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // Any exception, including one from First or from the axis calls, is stored as its
                // full text, and the result stays Fail.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // This runs on every exit path and tells the watcher to stop. Wait then blocks
                // until the watcher ends.
                this.RequestInterrupt(cts);
                // Wait can throw an AggregateException, for example when the task was cancelled
                // before it started. That exception is swallowed so the end log still runs.
                try
                {
                    if (mInterruptTask != null)
                    {
                        mInterruptTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // The end log records the final result, including any alarm set by an early return
                // or by the catch block.
                LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"TipsUnLoad End:{result.ToStringEx()}");
            }
        }

        /// <summary>
        /// 【抽象】枪头放回原位 for ADP
        /// </summary>
        /// <param name="armId">机械臂索引</param>
        /// <param name="channelId">通道索引</param>
        /// <returns>运动结果</returns>
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            //日志 
            LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"TipsUnLoad Start:channelId= {channelId.ToStringEx()}");
            // Unlike UnloadTip, this method writes the start log before the interrupt reset, and
            // it calls SetLanguage inside the try block.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            CancellationTokenSource cts = new CancellationTokenSource();
            HxResult result = new HxResult();
            Task mInterruptTask = null;
            try
            {
                SetLanguage();
                // channelId is used only to build this Information text; the rest of the method
                // never reads it.
                result.Information = Const_INTERRUPT_MOTION + channelId.ToStringEx();
                result.Result = ResultType.Fail;
                bool success = true;
                if (this.Connected == false)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Const_NOT_INITIALIZE;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Const_EMGStop;
                    return result;
                }
                // This uses the same 1-based slot lookup as UnloadTip, but it has no ArmNum check.
                int armIndex = this.ArmIds.FindIndex(c => c == armId) + 1;
                AxisSet axisSetObj = _axesComp.AxisSetList[armIndex] as AxisSet;
                if (axisSetObj == null)
                {
                    result.AlarmInfo = Const_ArmAxisNotFound;
                    return result;
                }
                // The watcher runs only when IsControlEnableInPause is true. Otherwise
                // mInterruptTask stays null and the finally block does not wait.
                if (this.IsControlEnableInPause)
                    mInterruptTask = Task.Factory.StartNew(() => { this.CheckInterrupt(cts); }, cts.Token);


                // Only the V axis is involved here: there are no XYZ moves, no interrupt checks
                // and no tip check after the release.
                SetCurrentMoveAxisNames(new string[] { V(axisSetObj) });
                success = _tipsComp.ReleaseControl(V(axisSetObj));
                if (!success)
                {
                    result.AlarmInfo = Const_ReleaseControFailed;
                    return result;
                }
                // Success means only that ReleaseControl returned true.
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
                this.RequestInterrupt(cts);
                try
                {
                    if (mInterruptTask != null)
                    {
                        mInterruptTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"TipsUnLoad End:{result.ToStringEx()}");
            }
        }

        /// <summary>
        /// 【抽象】Z轴移动距离 for ADP
        /// </summary>
        /// <param name="armId">机械臂索引(1起始)</param>
        /// <param name="distance">移动量(mm)</param>
        /// <returns>运动结果</returns>
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            //日志 
            LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"MoveRelativeZ Start:distance= {distance.ToStringEx()}");
            // The interrupt command is reset before SetLanguage and before the result object is
            // built.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            SetLanguage();
            HxResult result = new HxResult();
            Task mInterruptTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            try
            {
                result.Information = Const_INTERRUPT_MOTION + distance.ToStringEx();
                result.Result = ResultType.Fail;
                if (this.Connected == false)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Const_NOT_INITIALIZE;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Const_EMGStop;
                    return result;
                }
                int armIndex = this.ArmIds.FindIndex(c => c == armId) + 1;
                AxisSet axisSetObj = _axesComp.AxisSetList[armIndex] as AxisSet;
                if (axisSetObj == null)
                {
                    result.AlarmInfo = Const_ArmAxisNotFound;
                    return result;
                }
                // ByName looks up the arm's Z axis. Its current position plus distance is the
                // target checked against the range. For example, 40 with distance -15 checks 25.
                HXAxis armZAxis = this._axesComp.Axes.ByName(Z(axisSetObj));
                List<AxisPos> axisPosInfo = new List<AxisPos> {
                    new AxisPos(Z(axisSetObj),armZAxis.ToptionalPosition()+distance)
                };
                // The check covers the Z target only, and it runs before the watcher starts, so a
                // rejection leaves nothing to wait for.
                if (!CheckAxisPosIsInRange(axisPosInfo, result, out result)) return result;
                if (this.IsControlEnableInPause)
                    mInterruptTask = Task.Factory.StartNew(() => { this.CheckInterrupt(cts); }, cts.Token);
                SetCurrentMoveAxisNames(new string[] { Z(axisSetObj) });
                // This relative move uses a speed argument of 30. A false return maps to
                // Const_ArmMoveTimeOutDetails rather than Const_AxisMoveTimeout. channelId is not
                // read anywhere in this method.
                bool success = _axesComp.RelativeMove(Z(axisSetObj), distance, 30, true);
                if (!success)
                {
                    result.AlarmInfo = Const_ArmMoveTimeOutDetails;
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
                this.RequestInterrupt(cts);
                try
                {
                    if (mInterruptTask != null)
                    {
                        mInterruptTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"MoveRelativeZ End:{result.ToStringEx()}");
            }
        }
        /// <summary>
        /// 【抽象】S轴移动距离 for ADP
        /// </summary>
        /// <param name="armId">机械臂索引(1起始)</param>
        /// <param name="distance">移动量(mm)</param>
        /// <returns>运动结果</returns>
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            //日志 
            LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"MoveRelativeS Start:distance= {distance.ToStringEx()}");
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            HxResult result = new HxResult();
            Task mInterruptTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            SetLanguage();
            try
            {
                // Information here starts with Const_SAXISDISTANCE_NOT_SUPPORTED instead of the
                // interrupt text the other methods use. It is set before any check runs.
                result.Information = Const_SAXISDISTANCE_NOT_SUPPORTED + distance.ToStringEx();
                result.Result = ResultType.Fail;
                if (this.Connected == false)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = Const_NOT_INITIALIZE;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = Const_EMGStop;
                    return result;
                }
                int armIndex = this.ArmIds.FindIndex(c => c == armId) + 1;
                AxisSet axisSetObj = _axesComp.AxisSetList[armIndex] as AxisSet;
                if (axisSetObj == null)
                {
                    result.AlarmInfo = Const_ArmAxisNotFound;
                    return result;
                }

                // The S move operates on the axis named by V(axisSetObj), the same axis that
                // ReleaseControl uses. Its current position plus distance is range-checked first.
                HXAxis armSAxis = this._axesComp.Axes.ByName(V(axisSetObj));
                List<AxisPos> axisPosInfo = new List<AxisPos> {
                    new AxisPos(V(axisSetObj),armSAxis.ToptionalPosition()+distance)
                };
                if (!CheckAxisPosIsInRange(axisPosInfo, result, out result)) return result;
                if (this.IsControlEnableInPause)
                    mInterruptTask = Task.Factory.StartNew(() => { this.CheckInterrupt(cts); }, cts.Token);
                SetCurrentMoveAxisNames(new string[] { V(axisSetObj) });
                // This relative move uses a speed argument of 100, compared with 30 for the Z
                // relative move, and it reports failure with the same alarm.
                bool success = _axesComp.RelativeMove(V(axisSetObj), distance, 100, true);
                if (!success)
                {
                    result.AlarmInfo = Const_ArmMoveTimeOutDetails;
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
                // As in the other methods, this runs on every exit so the optional watcher ends
                // before the end log is written.
                this.RequestInterrupt(cts);
                try
                {
                    if (mInterruptTask != null)
                    {
                        mInterruptTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                LogCenter.Instance.WriteLog(EnumLogType.Debug, this.GetType().FullName, $"MoveRelativeS End:{result.ToStringEx()}");
            }
        }

    }
}
