/*
 * Runs three motion routines on the machine: a full home of one arm, a Z home for a chosen arm,
 * and a tip pickup. Each builds an HxResult that starts as Fail, clears the static
 * MachineBase.currentInterruptCammand, logs its parameters as JSON, then refuses to run unless the
 * machine is connected, initialized and not in emergency stop. After each motion step it calls
 * CheckAndResponseInterruptSignal, which may end the run early with the result it hands back. Home
 * and LoadTip also run Watching_Monitor on a background task for the length of the motion and
 * cancel it in their finally block.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// 设备复位
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
            #region Variable and Functions

            SetLanguage();
            // The result stays Fail unless the run reaches its final success line, so every early
            // return and every caught exception reports failure.
            var res = new HxResult() { Information = this.RuningInfo, Result = ResultType.Fail };
            bool result = false;
            Task watchTask = null;
            // This token is passed to the monitor task and cancelled by FinishWacth in the finally
            // block, so the monitor stops however Home exits.
            var cancellationTokenSource = new System.Threading.CancellationTokenSource();

            #endregion

            // The field is static on MachineBase and so is shared by all machines. Clearing it
            // here keeps an interrupt command left by an earlier operation from cutting this home
            // short.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Logger.DebugFormat("[Home] 开始复位,复位参数[{0}]", JsonConvert.SerializeObject(param));
            // isHome is cleared before any work and set again only in the finally block, so a
            // failed or throwing home leaves it false.
            isHome = false;
            isGriped = false;
            ResetInterruptSignal();
            // Every stored culture plate and dish distance, its three-slot sampling array and the
            // distance map are reset. Measurements taken before a home do not survive it.
            globalCulturePlateDistance = 0f;
            globalCulturePlateDistanceSampling = new float[3];
            localCulturePlateDistance = 0f;
            globalCultureDishDistance = 0f;
            globalCultureDishDistanceSampling = new float[3];
            localCultureDishDistance = 0f;
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();
            try
            {
                #region Daliy

                // The checks run in this order: connection, initialization, emergency stop. Each
                // one returns before the monitor task starts, so watchTask is still null and the
                // finally block skips CheckWatchTask.
                if (!this.Connected)
                {
                    res.AlarmInfo = this.GetConnectInfo();
                    return res;
                }
                if (!this.isInitialize)
                {
                    res.AlarmInfo = Language.T("机器未初始化.");
                    return res;
                }
                if (this.isEMGStop)
                {
                    res.AlarmInfo = Language.T("急停,等待解锁...");
                    return res;
                }

                #endregion

                // Home always moves axis set 1, but it also requires axis set 2 to be configured.
                // If either set is missing, it returns a configuration alarm before any motion.
                var armId = 1;
                var mcAxis = _axesComp.FindAxisSet(armId);
                if (mcAxis == null)
                {
                    res.AlarmInfo = Language.T("机器上位机配置异常.");
                    return res;
                }
                var gAxisId = 2;
                var mcGAxis = _axesComp.FindAxisSet(gAxisId);
                if (mcGAxis == null)
                {
                    res.AlarmInfo = Language.T("机器上位机配置异常.");
                    return res;
                }
                // The monitor starts only after validation succeeds, so it runs only while motion
                // is actually possible.
                watchTask = Task.Factory.StartNew(() => { this.Watching_Monitor(cancellationTokenSource.Token); }, cancellationTokenSource.Token);

                #region Zero Default Setting

                //中断Z轴都抬升停止在15mm的高度.初始化机械手Z轴归零
                Interrupt((int)AxesCompt.RenleBex_Axe_Name.Gantry_U, true, 30);
                // ResetInterruptSignal runs straight after Interrupt, so any signal that call
                // leaves behind is cleared before the interrupt checks between the home steps.
                ResetInterruptSignal();
                // The drives are switched off and back on before the clipper and tip mound are
                // enabled.
                _axesComp.EnableDrive(false);
                var axisNames = new string[] { };
                _axesComp.EnableDrive(true);
                _grippersComp.EnableClipper(true);
                _tipsComp.EnableTipMound(true);

                #endregion

                #region Reset Pos

                //初始化Z轴归零
                axisNames = new string[] { mcAxis.AxisZCtrlNm };
                // The Z axis is homed before any other axis of the arm. If HomeMove fails, the
                // alarm lists the names of the axes that failed, joined by commas, under the
                // message.
                result = _axesComp.HomeMove(axisNames);
                if (!result)
                {
                    res.AlarmInfo = Language.T("设备复位失败,请检查.") + "\n" + string.Join(",", axisNames);
                    return res;
                }
                // When an interrupt is pending, this returns false and replaces res through its
                // out parameter. Home then returns that result instead of its own.
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                //初始化机械手分度器
                var mgAxis = _grippersComp.Axes.First(g => g.Name == mcAxis.GripperCtrlNm);
                result = _grippersComp.GripperInitialization(mcAxis.GripperCtrlNm, 60);
                if (!result)
                {
                    res.AlarmInfo = Language.T("设备复位失败,请检查.") + "\n" + mcAxis.GripperCtrlNm;
                    return res;
                }
                SetCurrentMoveAxisNamesOfGripper(new string[] { mcAxis.GripperCtrlNm }, true);
                //将机械手分度器旋转到水平方向的指定位置
                result = _grippersComp.SetPosition(mcAxis.GripperCtrlNm, mgAxis.FindPosByName(this.globalGripFlag), 100, 100f, 10);
                if (!result)
                {
                    res.AlarmInfo = Language.T("设备复位失败,请检查.") + "\n" + mcAxis.GripperCtrlNm;
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                //初始化Tip控制器归零
                axisNames = new string[] { mcAxis.TipCtrlNm };
                // The tip controller is homed only after the gripper has reached its set position.
                result = _axesComp.HomeMove(axisNames);
                if (!result)
                {
                    res.AlarmInfo = Language.T("设备复位失败,请检查.") + "\n" + string.Join(",", axisNames);
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                //初始化Tip分度器
                result = _grippersComp.GripperInitialization(mcAxis.GripperCtrlNm, 60);
                if (!result)
                {
                    res.AlarmInfo = Language.T("设备复位失败,请检查.") + "\n" + mcAxis.GripperCtrlNm;
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;
                //初始化机械手X,Y及Tip座归零
                axisNames = new string[] { mcAxis.AxisXCtrlNm, mcAxis.AxisYCtrlNm, mcAxis.ActiveTipMoundNm };
                // X, Y and the tip mound are homed in a single call as the last step. There is no
                // interrupt check after it, so success follows directly.
                result = _axesComp.HomeMove(axisNames);
                if (!result)
                {
                    res.AlarmInfo = Language.T("设备复位失败,请检查.") + "\n" + string.Join(",", axisNames);
                    return res;
                }
                #endregion
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                // The alarm gets the full exception text, including the stack trace, and the
                // result stays Fail.
                res.AlarmInfo = ex.ToString(); return res;
            }
            finally
            {
                // The monitor is cancelled first, and then its task is checked. Any exception from
                // CheckWatchTask is swallowed so it cannot replace the result Home returns.
                this.FinishWacth(cancellationTokenSource);
                try
                {
                    if (watchTask != null)
                    {
                        this.CheckWatchTask(watchTask);
                    }
                }
                catch (Exception)
                {
                }
                // isFirstRun is cleared whether the home succeeded or not.
                isFirstRun = false;
                // isHome becomes true only when the final result is Success.
                isHome = res.Result == ResultType.Success;
                Logger.DebugFormat("[Home] 复位完成,复位结果[{0}]", Newtonsoft.Json.JsonConvert.SerializeObject(res));
            }
        }

        /// <summary>
        /// 机械手Z轴复位
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            SetLanguage();
            HxResult result = new HxResult() { Information = this.RuningInfo, Result = ResultType.Fail };
            bool homeOk = false;
            // HomeZ starts no monitor task, so only the explicit interrupt checks below can stop
            // it early.
            currentInterruptCammand = InterruptCammand.None;
            Logger.DebugFormat("[HomeZ] {0} 机械手Z轴开始复位...", armId);
            try
            {
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = Language.T("机器未初始化.");
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = Language.T("急停,等待解锁...");
                    return result;
                }
                // The arm id is mapped to an axis set through its index in ArmIds plus one. For
                // example, with ArmIds [5, 7], arm 7 gives index 1 and set 2. An id not in the
                // list gives index -1 and set 0.
                int gAxisId = ArmIds.FindIndex(a => a == armId) + 1;
                var mcAxis = _axesComp.FindAxisSet(gAxisId);
                // Any set number above ArmNum is rejected, as is a set with no configuration.
                if (mcAxis == null || gAxisId > this.ArmNum)
                {
                    result.AlarmInfo = Language.T("机器上位机配置异常.");
                    result.Result = ResultType.Fail;
                    return result;
                }
                Interrupt((int)AxesCompt.RenleBex_Axe_Name.Gantry_U, true, 30);
                // The drives are switched off here and switched on again in both branches below
                // before anything moves.
                _axesComp.EnableDrive(false);
                var axisNames = new string[] { };
                // For axis set 1, only the Z axis is homed. The method returns at once with no
                // interrupt check.
                if (gAxisId == 1)
                {
                    _axesComp.EnableDrive(true);
                    homeOk = _axesComp.HomeMove(new string[] { mcAxis.AxisZCtrlNm });
                    if (!homeOk)
                    {
                        result.AlarmInfo = Language.T("设备复位失败,请检查.");
                        result.Result = ResultType.Fail;
                    }
                    else
                    {
                        result.Result = ResultType.Success;
                    }
                    return result;
                }
                else
                {
                    _axesComp.EnableDrive(true);
                    _grippersComp.EnableClipper(true);
                    var mgAxis = _grippersComp.Axes.First(g => g.Name == mcAxis.GripperCtrlNm);
                    // Other axis sets first move the gripper 3 units past its current position.
                    // For example, a position of 12.5 gets a target of 15.5. The tip controller is
                    // homed after that.
                    var gripperZPos = mgAxis.PosNow + 3f;
                    SetCurrentMoveAxisNamesOfGripper(new string[] { mcAxis.GripperCtrlNm }, true);
                    var ret = _grippersComp.SetPosition(mcAxis.GripperCtrlNm, gripperZPos, 100, 100f, 10);
                    if (!ret)
                    {
                        result.AlarmInfo = Language.T("机械夹爪分度器归零失败,请检查.");
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    // An interrupt raised during the gripper move stops the run before the tip
                    // controller is homed.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    homeOk = _axesComp.HomeMove(new string[] { mcAxis.TipCtrlNm });
                    if (!homeOk)
                    {
                        result.AlarmInfo = Language.T("设备复位失败,请检查.");
                        result.Result = ResultType.Fail;
                        return result;
                    }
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
                Logger.DebugFormat("[HomeZ] 机械手Z轴复位完成,复位结果[{0}]", Newtonsoft.Json.JsonConvert.SerializeObject(result));
            }
        }

        /// <summary>
        /// 取针
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParam param)
        {
            SetLanguage();
            // The arm id is formatted into RuningInfo to build the information text.
            HxResult result = new HxResult() { Information = string.Format(this.RuningInfo, param.ArmId.ToString()), Result = ResultType.Fail };
            bool ret = true;
            bool hasTip = false;
            Task watch = null;
            var token = new System.Threading.CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Logger.DebugFormat("[LoadTip] 开始取针操作,操作参数[{0}]", JsonConvert.SerializeObject(param));
            try
            {
                #region Daliy

                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = Language.T("机器未初始化.");
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = Language.T("急停,等待解锁...");
                    return result;
                }

                #endregion Daliy

                #region Get current arm move to pos

                // This uses the same arm-to-axis-set mapping and limits as HomeZ.
                int gAxisId = ArmIds.FindIndex(a => a == param.ArmId) + 1;
                var mcAxis = _axesComp.FindAxisSet(gAxisId);
                if (mcAxis == null || gAxisId > this.ArmNum)
                {
                    result.AlarmInfo = Language.T("机器上位机配置异常.");
                    return result;
                }

                #endregion

                #region 判断是否已超出了DownOFfset的轨迹运行

                // DownOffset may not exceed NzzOffset. For example, NzzOffset 80 with DownOffset
                // 20 passes, while DownOffset 90 fails.
                if (param.DownOffset > param.NzzOffset)
                {
                    result.AlarmInfo = Language.T("取针高度设置异常,请检查.");
                    return result;
                }
                // These are the X and Y targets plus the three Z heights the pickup will visit:
                // NzzOffset, NzzOffset minus 10 and DownOffset. All of them are range-checked
                // before anything moves.
                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(mcAxis.AxisXCtrlNm, param.x));
                axisPoses.Add(new AxisPos(mcAxis.AxisYCtrlNm, param.y));
                axisPoses.Add(new AxisPos(mcAxis.AxisZCtrlNm, param.NzzOffset));
                axisPoses.Add(new AxisPos(mcAxis.AxisZCtrlNm, param.NzzOffset - 10));
                axisPoses.Add(new AxisPos(mcAxis.AxisZCtrlNm, param.DownOffset));
                if (this.CheckAxisPosIsInRange(axisPoses, result, out result) == false) return result;

                #endregion 判断手动移动的位置是否在安全范围内

                // This first mound check must succeed and set hasTip to true. Otherwise the pickup
                // stops before the monitor task starts.
                ret = this._tipsComp.CheckTipMound(mcAxis.ActiveTipMoundNm, false, ref hasTip);
                if (!ret || !hasTip)
                {
                    result.AlarmInfo = Language.T("当前吸嘴已丢失,无法取针.");
                    return result;
                }
                watch = Task.Factory.StartNew(() => { this.Watching_Monitor(token.Token); }, token.Token);
                // The Z axis moves to DownOffset only if it is above it by more than 0.01. For
                // example, Z at 50 with DownOffset 20 moves, while Z at 20.005 stays where it is.
                // A Z value below DownOffset is left alone.
                var zPosNow = this._axesComp.Axes.First(a => a.Name == mcAxis.AxisZCtrlNm).PosNow;
                if (zPosNow > param.DownOffset && Math.Abs(zPosNow - param.DownOffset) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { mcAxis.AxisZCtrlNm }, true);
                    ret = this._axesComp.AxisMove(mcAxis.AxisZCtrlNm, param.DownOffset, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = Language.T("z轴复位失败,请检查.");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                var tipPosNow = this._axesComp.Axes.First(a => a.Name == mcAxis.TipCtrlNm).PosNow;
                // The tip axis is driven back to 0 only when its position is positive and more
                // than 0.01.
                if (tipPosNow > 0.0f && Math.Abs(tipPosNow) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { mcAxis.TipCtrlNm }, true);
                    ret = this._axesComp.AxisMove(mcAxis.TipCtrlNm, 0f, 100, true, 60);
                    if (!ret)
                    {
                        result.AlarmInfo = Language.T("初始化机械夹爪失败,无法取针.");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Rinserx2 on the active tip mound must succeed before the arm moves over the
                // pickup position.
                ret = this._tipsComp.Rinserx2(mcAxis.ActiveTipMoundNm);
                if (!ret)
                {
                    result.AlarmInfo = Language.T("设备控制异常,请检查.");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                SetCurrentMoveAxisNames(new string[] { mcAxis.AxisXCtrlNm, mcAxis.AxisYCtrlNm, mcAxis.AxisZCtrlNm }, true);
                // X, Y and Z move together to the target X and Y at NzzOffset minus 10. With
                // NzzOffset 80, that means Z 70.
                ret = this._axesComp.AxisMove(mcAxis.AxisXCtrlNm, mcAxis.AxisYCtrlNm, mcAxis.AxisZCtrlNm, param.x, param.y, param.NzzOffset - 10, 100, true);
                if (!ret)
                {
                    result.AlarmInfo = Language.T("移动机械手到Z轴指定位置失败,请检查.");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                //移动到指定z轴尖头高度
                SetCurrentMoveAxisNames(new string[] { mcAxis.AxisZCtrlNm }, true);
                // The last 10 units to NzzOffset run at speed 20 instead of the 100 used for the
                // other moves.
                ret = this._axesComp.AxisMove(mcAxis.AxisZCtrlNm, param.NzzOffset, 20, true, 60);
                if (!ret)
                {
                    result.AlarmInfo = Language.T("移动机械手到Z轴指定位置失败,请检查.");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                SetCurrentMoveAxisNames(new string[] { mcAxis.AxisZCtrlNm }, true);
                // Z then goes back to DownOffset at speed 100 before the mound is checked again.
                ret = this._axesComp.AxisMove(mcAxis.AxisZCtrlNm, param.DownOffset, 100, true, 60);
                if (!ret)
                {
                    result.AlarmInfo = Language.T("z轴复位失败,请检查.");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // The second mound check passes true instead of false. The pickup counts as
                // successful only if it succeeds and reports hasTip.
                ret = this._tipsComp.CheckTipMound(mcAxis.ActiveTipMoundNm, true, ref hasTip);
                if (!ret || !hasTip)
                {
                    result.AlarmInfo = Language.T("当前吸嘴已丢失,无法取针.");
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
                // Cleanup matches Home: the monitor is cancelled and its task is checked with
                // exceptions swallowed. No home or first-run flags are changed here.
                this.FinishWacth(token);
                try
                {
                    if (watch != null)
                    {
                        this.CheckWatchTask(watch);
                    }
                }
                catch (Exception)
                {
                }
                Logger.DebugFormat("[LoadTip] 完成机械臂取针操作,操作结果[{0}]", JsonConvert.SerializeObject(result));
            }
        }
    }
}
