/*
 * Runs tip-unload and Z-relative-move operations on a multi-arm motion machine. Each method first
 * resets the interrupt command and checks connection, initialization and emergency-stop state. It
 * then resolves the arm id to an axis set and runs its motion or output steps. Every method
 * returns an HxResult that starts as Fail with AlarmInfo filled on each early exit, and becomes
 * Success only after the last step. Between motion steps, CheckAndResponseInterruptSignal can
 * replace the result and end the operation. An errStopMonitor task may run on a shared
 * cancellation token, and each finally block cancels it, waits for it and logs the result as JSON.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// Unloads a tip in a fixed order. It checks state, validates heights and target positions,
        /// and clears the Z axes. It moves XY and Z-negative to the pickup spot and runs the unload
        /// search on the tip Z axis. If IsHeightError reports a problem, it also makes an offset
        /// move. Finally it moves the tip Z axis to its mount height and requires CheckTipMound to
        /// both succeed and report tipMounted true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult UnloadTip(UnloadTipsMParam param)
        {
            // Starts as Fail, so every early return below only needs to set AlarmInfo; Success is
            // assigned in one place, at the end of the try block.
            HxResult result = new HxResult { Information = DateTime.Now + ":" + "加载" + param.ToString() + "吸嘴失败", Result = ResultType.Fail };
            SetLanguage();
            Task task = null;
            // The token is shared with errStopMonitor and cancelled in the finally block, so the
            // monitor never outlives this call.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier operation before this one begins.
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.WriteLog("UnloadTip start:" + JsonConvert.SerializeObject(param));
            try
            {
                // The state checks run in this order, so when several conditions fail, the first
                // one decides the AlarmInfo text.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (isInitialize is false)
                {
                    result.AlarmInfo = plcConnInfo.TipNotInitialized.GetValue();
                    return result;
                }
                if (isHome is false)
                {
                    result.AlarmInfo = plcConnInfo.TipNotHomed.GetValue();
                    return result;
                }
                if (isEMGStop is true)
                {
                    result.AlarmInfo = plcConnInfo.EMGStopForAxes.GetValue();
                    return result;
                }
                // FindIndex returns -1 for an unknown arm, so armIndex becomes 0; arm numbering is
                // 1-based from here on. armIndex 1 selects the first tip component and every other
                // index the second.
                int armIndex = ArmIds.FindIndex(id => id == param.ArmId) + 1;
                TipsComp tips = armIndex == 1 ? _tipsComp : _tipsComp2;
                AxisSet axes = _axesComp[armIndex];
                // An unknown arm gives armIndex 0, which is only rejected here if no axis set sits at
                // index 0; the ArmNum check rejects indices past the configured arm count.
                if (axes is null || armIndex > ArmNum)
                {
                    result.AlarmInfo = plcConnInfo.ArmNotFound.GetValue();
                    return result;
                }

                // Rejected before any motion when the channel mount value exceeds the attach
                // relative height; for example 12 against 10 fails, while equal values pass.
                if (ADPTipsMountChannel(param) > AttachRelativeHeight(param))
                {
                    result.AlarmInfo = plcConnInfo.ADPTipMountHightLarger.GetValue();
                    return result;
                }

                // All four targets are range-checked up front, so an out-of-range pickup position
                // or height stops the operation before any axis moves; the out parameter replaces
                // result with the checker's version.
                List<AxisPos> poslist = new List<AxisPos>();
                poslist.Add(new AxisPos(axes.XNegtive, ADPPickupPosX(param)));
                poslist.Add(new AxisPos(axes.YNegtive, ADPPickupPosY(param)));
                poslist.Add(new AxisPos(axes.ZTip, TipMountHeight(param)));
                poslist.Add(new AxisPos(axes.ZNegtive, AttachRelativeHeight(param)));
                if (!CheckAxisPosIsInRange(poslist, result, out result))
                    return result;

                #region 连接急停按钮
                // The monitor starts only after every precondition has passed; on earlier returns
                // task stays null and the finally block skips the Wait.
                task = Task.Run(() => errStopMonitor(cts.Token), cts.Token);
                #endregion
                // 判断上下传感器状态
                bool upOutputOn = false;
                bool unOutputOn = false;
                // The block below drives the pair to YK4Output6 = 1 and YK7Output6 = 0 whenever it
                // is not already in that state. Because &= does not short-circuit, the second DO
                // call runs even when the first fails.
                _axesComp.GetDO("YK4Output6", ref upOutputOn, true);
                _axesComp.GetDO("YK7Output6", ref unOutputOn, true);
                if (upOutputOn is false || unOutputOn)
                {
                    bool doSetOk = _axesComp.DO("YK4Output6", 1, true);
                    doSetOk &= _axesComp.DO("YK7Output6", 0, false);
                    if (!doSetOk)
                    {
                        result.AlarmInfo = DateTime.Now + ":" + "Tip轴Up失败";
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) is false) return result;
                }
                // Z-negative is moved to 0 only when it is more than 0.01 above 0; for example,
                // 0.005 or -3 is left where it is, while 4.2 is moved to 0.
                float zNegPos = (float)_axesComp[axes.ZNegtive].Status.ActualPosition;
                if ((zNegPos > 0) && Math.Abs(zNegPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.ZNegtive });
                    var moveOk = axes.Z_MTo(0, 100, true, 60);
                    if (!moveOk)
                    {
                        result.AlarmInfo = DateTime.Now + "移动负z轴:" + _axesComp[axes.ZNegtive].AxisName + "到0失败";
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) is false) return result;
                }
                // Same rule for the Z-positive axis, using its own move call.
                float zPosPos = (float)_axesComp[axes.ZPositive].Status.ActualPosition;
                if ((zPosPos > 0) && Math.Abs(zPosPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.ZPositive });
                    var moveOk = axes.ZP_MTo(0, 100, true, 60);
                    if (!moveOk)
                    {
                        result.AlarmInfo = DateTime.Now + "移动正z轴:" + _axesComp[axes.ZPositive].AxisName + "到0失败";
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) is false) return result;
                }
                float zTipPos = (float)_axesComp[axes.ZTip].Status.ActualPosition;
                // The tip Z axis is moved to AttachRelativeHeight only when it is more than 0.01
                // above it; with a height of 20, a position of 25 moves to 20, and a position of
                // 15 or 20.005 stays.
                if ((zTipPos > AttachRelativeHeight(param)) && Math.Abs(zTipPos - AttachRelativeHeight(param)) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.ZTip });
                    var moveOk = axes.ZT_MTo(AttachRelativeHeight(param), 100, true, 60);
                    if (!moveOk)
                    {
                        result.AlarmInfo = DateTime.Now + "移动Z Tip轴" + axes.ZTip + "到" + AttachRelativeHeight(param) + "失败";
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) is false) return result;
                }

                // The Z-negative target here is the same AttachRelativeHeight value that was
                // range-checked at the start, so this move cannot leave the checked range.
                SetCurrentMoveAxisNames(new string[] { axes.XNegtive, axes.YNegtive, axes.ZNegtive });
                bool stepOk = axes.XYZ_MTo(axes.XNegtive, axes.YNegtive, axes.ZNegtive, ADPPickupPosX(param), ADPPickupPosY(param),
                    AttachRelativeHeight(param), 100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = DateTime.Now + "move failed";
                    return result;
                }
                if (CheckAndResponseInterruptSignal(result, out result) is false) return result;

                // Arm 1 registers the tip Z axis through SetCurrentMoveAxisNames, and every other
                // arm through SetCurrentMoveTipNames.
                if (armIndex == 1)
                    SetCurrentMoveAxisNames(new string[] { axes.ZTip });
                else
                    SetCurrentMoveTipNames(new string[] { axes.ZTip });
                // The search uses the tip component chosen from armIndex, so arm 1 and the other
                // arms report through different TipsComp instances.
                stepOk = axes.UnloadTipZ_Search(tips, axes.ZTip);
                if (!stepOk)
                {
                    result.AlarmInfo = plcConnInfo.UnloadTipSearchMountError.GetValue();
                    return result;
                }
                if (CheckAndResponseInterruptSignal(result, out result) is false) return result;

                // Only when IsHeightError reports a problem is this offset move added. X gets
                // TipAttchXPosX, Y gets TipAttchYPosZ and Z gets TipAttchXPosZ, at speed 30
                // instead of 100. For example, a pickup X of 100 with an offset of 2 targets 102.
                if (IsHeightError(param)) //ADP尝试卸一次针
                {
                    SetCurrentMoveAxisNames(new string[] { axes.XNegtive, axes.YNegtive, axes.ZNegtive });
                    stepOk = axes.XYZ_MTo(axes.XNegtive, axes.YNegtive, axes.ZNegtive, ADPPickupPosX(param) + TipAttchXPosX(param), ADPPickupPosY(param) + TipAttchYPosZ(param),
                        AttachRelativeHeight(param) + TipAttchXPosZ(param), 30, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = DateTime.Now + "move failed";
                        return result;
                    }
                    if (CheckAndResponseInterruptSignal(result, out result) is false) return result;
                }

                // The final tip Z move goes to TipMountHeight, the fourth value range-checked at
                // the start.
                SetCurrentMoveAxisNames(new string[] { axes.ZTip });
                stepOk = axes.ZT_MTo(TipMountHeight(param), 100, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = DateTime.Now + "移动Z Tip轴" + axes.ZTip + "到" + TipMountHeight(param) + "失败";
                    return result;
                }
                if (CheckAndResponseInterruptSignal(result, out result) is false) return result;

                // A failed sensor call and a false tipMounted both produce the same sensor-state
                // alarm, so the alarm alone does not tell them apart.
                bool tipMounted = false;
                stepOk = tips.CheckTipMound(axes.ZTip, false, ref tipMounted);
                if (!stepOk || !tipMounted)
                {
                    result.AlarmInfo = plcConnInfo.TipSensorBoxStateWrong.GetValue();
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // An exception leaves Result at Fail and puts the full exception text into
                // AlarmInfo instead of propagating.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancel comes before Wait so that the monitor loop can end. Exceptions from Wait,
                // such as a cancellation surfacing from the task, are swallowed so that the result
                // is still logged.
                cts.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }
                // Runs on every exit path, early returns included, so the log always shows the
                // returned result.
                LogHelper.WriteLog("UnloadTip result:" + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// Runs only the unload search on the tip Z axis of the resolved arm, with no positioning
        /// moves and no homing check. channelId appears only in the failure message and the start
        /// log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            HxResult result = new HxResult { Information = DateTime.Now + ":" + "卸载针位" + JsonConvert.SerializeObject(channelId) + "失败", Result = ResultType.Fail };
            SetLanguage();
            Task task = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.WriteLog("ADPUnloadTip start:" + JsonConvert.SerializeObject(channelId));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (isInitialize is false)
                {
                    result.AlarmInfo = plcConnInfo.TipNotInitialized.GetValue();
                    return result;
                }
                if (isEMGStop is true)
                {
                    result.AlarmInfo = plcConnInfo.EMGStopForAxes.GetValue();
                    return result;
                }
                int armIndex = ArmIds.FindIndex(id => id == armId) + 1;
                TipsComp tips = armIndex == 1 ? _tipsComp : _tipsComp2;
                AxisSet axes = _axesComp[armIndex];
                if (axes is null || armIndex > ArmNum)
                {
                    result.AlarmInfo = plcConnInfo.ArmNotFound.GetValue();
                    return result;
                }

                #region 连接急停按钮
                // Unlike UnloadTip, the monitor here starts only when IsControlEnableInPause is
                // set; otherwise task stays null and the finally block skips the Wait.
                if (IsControlEnableInPause)
                    task = Task.Run(() => errStopMonitor(cts.Token), cts.Token);
                #endregion

                // The tip Z axis is registered through SetCurrentMoveAxisNames for every arm,
                // rather than being split by arm index as in UnloadTip.
                SetCurrentMoveAxisNames(new string[] { axes.ZTip });
                var stepOk = axes.UnloadTipZ_Search(tips, axes.ZTip);
                if (!stepOk)
                {
                    result.AlarmInfo = plcConnInfo.UnloadTipSearchMountError.GetValue();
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
                cts.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }
                LogHelper.WriteLog("ADPUnloadTip result:" + JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// The arm index decides what happens: arms 1 and 2 move their Z-negative axis by distance,
        /// and arm 3 switches the two outputs by the sign of distance. Any other index with a
        /// non-null axis set performs no action and returns Success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            HxResult result = new HxResult { Information = DateTime.Now + ":" + "Z轴相对移动" + distance + "失败", Result = ResultType.Fail };
            SetLanguage();
            Task task = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;
            LogHelper.WriteLog(string.Format("ADPZMoveRelative distance:{0}", distance));
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (isInitialize is false)
                {
                    result.AlarmInfo = plcConnInfo.TipNotInitialized.GetValue();
                    return result;
                }
                if (isEMGStop is true)
                {
                    result.AlarmInfo = plcConnInfo.EMGStopForAxes.GetValue();
                    return result;
                }
                int armIndex = ArmIds.FindIndex(id => id == armId) + 1;
                AxisSet axes = _axesComp[armIndex];
                // Only a null axis set is rejected here; there is no comparison with ArmNum.
                if (axes is null)
                {
                    result.AlarmInfo = plcConnInfo.ArmNotFound.GetValue();
                    return result;
                }

                bool stepOk = true;
                if (armIndex == 1 || armIndex == 2)
                {
                    #region 传Z轴当前位置用于判断水平扫描Z轴方向是否发生碰撞
                    // The checked target is the current position plus distance; for example, a
                    // position of 40 with a distance of -5 checks 35. The check runs before the
                    // monitor starts and before anything moves.
                    var zAxis = _axesComp[axes.ZNegtive];
                    var zPostion = new AxisPos(axes.ZNegtive, (float)zAxis.Status.ActualPosition + distance);
                    var checkPositions = new List<AxisPos> { zPostion };
                    if (CheckAxisPosIsInRange(checkPositions, result, out result) is false)
                        return result;
                    #endregion

                    #region 连接急停按钮
                    if (IsControlEnableInPause)
                        task = Task.Run(() => errStopMonitor(cts.Token), cts.Token);
                    #endregion

                    SetCurrentMoveAxisNames(new string[] { axes.ZNegtive });
                    // The relative move runs at speed 30, the same speed UnloadTip uses for its
                    // offset move.
                    stepOk = axes.Z_MRelTo(axes.ZNegtive, distance, 30, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = DateTime.Now + "移动轴" + ":" + "相对移动" + distance + "失败";
                        return result;
                    }
                }
                else if (armIndex == 3) //主页面控制轴清针/接针
                {
                    // Only the sign of distance matters here; its size is ignored. A positive
                    // value sets YK4Output6 = 0 and YK7Output6 = 1, and zero or a negative value
                    // sets the reverse pair that UnloadTip establishes. Both DO calls always run.
                    if (distance > 0)
                    {
                        stepOk = _axesComp.DO("YK4Output6", 0, false);
                        stepOk &= _axesComp.DO("YK7Output6", 1, true);
                    }
                    else
                    {
                        stepOk = _axesComp.DO("YK4Output6", 1, true);
                        stepOk &= _axesComp.DO("YK7Output6", 0, false);
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = DateTime.Now + "移动轴" + ":" + "相对移动" + distance + "失败";
                        return result;
                    }
                }
                // This is reached after arms 1 and 2 move, after arm 3 switches the outputs, and
                // for any other resolved index that took neither branch.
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
                cts.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }
                LogHelper.WriteLog("ADPZMoveRelative result:" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
