/*
 * Drives a liquid-handling machine through PLC outputs and motion axes: it switches two digital
 * outputs, homes every arm, homes one arm's Z axis, and picks up a tip. Each public method starts
 * with an HxResult marked Fail and reloads language resources when the saved language has changed.
 * It logs the call, then refuses to act unless the component is connected, initialized and not in
 * emergency stop. Exceptions become AlarmInfo text, and a finally block logs the final result as
 * JSON. Home and LoadTip run MonitorArmMove on a background task while the axes move, then cancel
 * that task and wait for it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using DriverLibrary;
using System.Reflection;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineLite :MachineBase
    {


        /// <summary>
        /// Writes ExtraIO.Y29: false when status is 0 and true for any other value, so 2 or -1 also
        /// switch it on. The call fails when the axes component is missing, is not connected, or
        /// rejects the write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// FFU控制0-关，1-开
        /// </summary>
        public override HxResult FFU(int status)
        {
            // Result starts as Fail, so every early return below reports failure unless a step
            // explicitly sets Success.
            HxResult result = new HxResult { Information = Resources.FFU + status, Result = ResultType.Fail };

            // SetLanguage runs only when the saved program language differs from LanguageSet, so
            // repeated calls in the same language skip it.
            if (LanguageSet != Properties.Settings.Default.ProgramLanguage)
            {
                SetLanguage();
            }

            Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + $"status: " + status);

            try
            {
                // A null component reports GetConnectInfo text; a component that exists but is
                // disconnected reports the formatted DriverLibraryNotConnected message instead.
                if (_axesComp == null)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (_axesComp == null || !_axesComp.Connected)
                {
                    result.AlarmInfo = string.Format(Resources.DriverLibraryNotConnected, _axesComp);
                    return result;
                }

                bool outputSet = true;
                // Only 0 turns the output off; every other value turns it on.
                if (status == 0)
                {

                    outputSet = _axesComp.SetBOOLValue("ExtraIO.Y29", false);
                }
                else
                {
                    outputSet = _axesComp.SetBOOLValue("ExtraIO.Y29", true);
                }
                // A false return from the PLC write is reported as OperateBoolPLCFail rather than
                // thrown.
                if (!outputSet)
                {
                    result.AlarmInfo = Resources.OperateBoolPLCFail;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; its full text, including the stack trace, goes
                // into AlarmInfo and the method returns normally.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every return path, including the early validation returns, so each call
                // logs exactly one End line.
                Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + "  ----- End:" + GetJsonStr(result));
            }


        }

        /// <summary>
        /// 控制数字光源开关
        /// </summary>
        /// <param name="status">0-关，1-开</param>
        /// <param name="id">光源 ID（该设备 ID 为 1）</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Floodlight(int status, int id = 1)
        {
            // Same flow as FFU, but on output ExtraIO.Y21; id only appears in the Information text
            // and does not select which output is written.
            HxResult result = new HxResult { Information = Resources.Floodlight + status + ",ID = " + id, Result = ResultType.Fail };

            if (LanguageSet != Properties.Settings.Default.ProgramLanguage)
            {
                SetLanguage();
            }

            Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + $"status: " + status);

            try
            {

                if (_axesComp == null)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (_axesComp == null || !_axesComp.Connected)
                {
                    result.AlarmInfo = string.Format(Resources.DriverLibraryNotConnected, _axesComp);
                    return result;
                }

                bool outputSet = true;
                // As in FFU, only status 0 switches the light off.
                if (status == 0)
                {

                    outputSet = _axesComp.SetBOOLValue("ExtraIO.Y21", false);
                }
                else
                {
                    outputSet = _axesComp.SetBOOLValue("ExtraIO.Y21", true);
                }
                if (!outputSet)
                {
                    result.AlarmInfo = Resources.OperateBoolPLCFail;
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
                Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + "  ----- End:" + GetJsonStr(result));
            }
        }

        /// <summary>
        /// 模块复位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Home(HomeMParam param)
        {
      
            // One token source is shared by every arm's monitor task and is cancelled only in the
            // finally block.
            HxResult result = new HxResult { Information = Resources.Home, Result = ResultType.Fail };
            var cancelTokenSource = new CancellationTokenSource();


            if (LanguageSet != Properties.Settings.Default.ProgramLanguage)
            {
                SetLanguage();
            }

            Task armTask = null;

            // The culture distance map, the two three-element sampling arrays and all four
            // distances are reset before any check runs, so even a Home that fails on validation
            // discards previously measured values.
            globalCultureDistanceMap = new Dictionary<string, Dictionary<Point, float>>();

           
            globalCulturePlateDistanceSampling = new float[3];
            globalCultureDishDistanceSampling = new float[3];
            globalCultureDishDistance = 0;
            globalCulturePlateDistance = 0;
            localCultureDishDistance = 0;
            localCulturePlateDistance = 0;

            try
            {
     
                // Clears any pending interrupt request left over from an earlier operation before
                // homing starts.
                currentInterruptCammand = InterruptCammand.None;



                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                // A module that has not been initialized is refused with the Module_Initialized
                // alarm before any axis is touched.
                if (isInitialize == false)
                {
                    result.AlarmInfo = Resources.Module_Initialized;
                    return result;
                }

                //急停按钮被按下
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_ButtonPushed;
                    return result;
                }


                // Arms are homed one after another, using positions 1 to ArmNum. AxisSetList is
                // indexed by that 1-based position, as in HomeZ and LoadTip.
                for (int id = 1; id <= ArmNum; id++)
                {
                    // Reset to Fail at the start of each arm, so a failure on a later arm is not
                    // reported as the earlier arm's Success.
                    result.Result = ResultType.Fail;
                    InitArmMove(id, (cancelTokenSource));

                    var axisNames = iFunctionModule.GetArmAxisNames(_axesComp, id);
                    // AxisSetList is indexed by the 1-based loop position; a null entry stops
                    // homing with AxisSetParamNull, leaving arms already homed as they are.
                    AxisSet axisSetTmp = _axesComp.AxisSetList[id];

                    if (axisSetTmp == null)
                    {
                        result.AlarmInfo = Resources.AxisSetParamNull;
                        return result;
                    }

                    // armTask is overwritten for each arm; earlier arms' tasks are awaited inside
                    // the loop, and the finally block waits only for the last one.
                    armTask = Task.Factory.StartNew(() => MonitorArmMove(axisSetTmp, cancelTokenSource), cancelTokenSource.Token);

                    // Before homing, the component's Interrupt is called with fixed arguments and
                    // ResetInterruptSignal runs, then buffered commands are cleared.
                    _axesComp.Interrupt(3, true, 30);

                    ResetInterruptSignal();


                     iFunctionModule.ClearBufCommand(_axesComp);
                    _axesComp.SynchronizeSleep(100);//等待X、Y、Z。。。轴置入缓存

                    // All axis names of the current arm are homed in one HomeMove call; a false
                    // return ends the loop with the generic Fail alarm.
                    bool ret = _axesComp.HomeMove(axisNames);

          
                    if (!ret)
                    {
                        result.AlarmInfo = Resources.Fail;
                        return result;
                    }

                    result.Result = ResultType.Success;

                    // The token is not cancelled until the finally block, so this wait returns
                    // only when MonitorArmMove finishes by itself; any exception from the task is
                    // swallowed.
                    try
                    {
                        if (armTask != null)
                        {
                            armTask.Wait();
                        }
                    }
                    catch { }

                }

                // When ArmNum is 0 or less the loop never runs and the result stays Fail with no
                // AlarmInfo.
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancellation comes before the wait so the monitor task can end; exceptions from
                // the wait, such as a cancelled task, are ignored.
                cancelTokenSource.Cancel();
                try
                {
                    if (armTask != null)
                    {
                        armTask.Wait();
                    }
                }
                catch(Exception e)
                {

                }

                // isFirstRun is cleared after every Home call, even a failed one, while isHome
                // becomes true only on Success.
                isFirstRun = false;
                isHome = result.Result == ResultType.Success ? true : false;

                Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + "  ----- End:" + GetJsonStr(result));


            }
        }

        /// <summary>
        /// 复位单独的枪头
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            if (LanguageSet != Properties.Settings.Default.ProgramLanguage)
            {
                SetLanguage();
            }

            // No monitor task is started here, unlike Home and LoadTip.
            HxResult result = new HxResult { Information = Resources.Home, Result = ResultType.Fail };
            Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + $"armId: " + armId);
            currentInterruptCammand = InterruptCammand.None;

            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (isInitialize == false)
                {
                    result.AlarmInfo = Resources.Module_Initialized;
                    return result;
                }

                //急停按钮被按下
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_ButtonPushed;
                    return result;
                }

                // Maps the caller's arm id to its 1-based position in ArmIds; with ArmIds {3, 5},
                // armId 5 gives index 1 and position 2, and an unknown id gives -1 + 1 = 0.
                armId = ArmIds.FindIndex(x => x == armId) + 1;

                // AxisSetList is read at the mapped position before the range test; the test then
                // rejects a null set or a position outside 1..ArmNum.
                AxisSet axisSetTmp = _axesComp.AxisSetList[armId];

                if (axisSetTmp == null || armId < 1 || armId > ArmNum)
                {
                    result.AlarmInfo = Resources.AxisSetParamNull;
                    result.Result = ResultType.Fail;
                    return result;
                }



                // Same preparation as Home, but without ResetInterruptSignal.
                _axesComp.Interrupt(3, true, 30);
                iFunctionModule.ClearBufCommand(_axesComp);
                _axesComp.SynchronizeSleep(100);//等待X、Y、Z。。。轴置入缓存

                //添加Z轴复位 复位Z轴
                bool ret = _axesComp.HomeMove(iFunctionModule.GetZAxisName(axisSetTmp));


                // Only the Z axis of the selected arm was homed; a false return gives
                // OperateFailed, and isHome is left unchanged either way.
                if (!ret)
                {
                    result.AlarmInfo = Resources.OperateFailed;
                    result.Result = ResultType.Fail;
                }
                else
                {
                    result.Result = ResultType.Success;
                }
                return result;
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + "  ----- End:" + GetJsonStr(result));

            }
        }




        /// <summary>
        /// 摘取对应孔数量的枪头
        /// </summary>
        /// <param name="param">取枪头参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult LoadTip(LoadTipsMParam param)
        {
            // The token source belongs to this call's monitor task and is cancelled in the finally
            // block.
            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

            if (LanguageSet != Properties.Settings.Default.ProgramLanguage)
            {
                SetLanguage();
            }

            // param is dereferenced here, before the try block, so a null param throws to the
            // caller instead of becoming a failed result.
            HxResult result = new HxResult { Information = Resources.LoadTip + param.tipsMound, Result = ResultType.Fail };
            Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + "  ----- Begin:" + GetJsonStr(param));

            currentInterruptCammand = InterruptCammand.None;

            Task armTask = null;

            //枪头是否夹取成功
            bool isGriped = false;

            try
            {

                #region 初始化相关验证
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (isInitialize == false)
                {
                    result.AlarmInfo = Resources.Module_Initialized;
                    return result;
                }

                //急停按钮被按下
                if (isEMGStop)
                {
                    result.AlarmInfo = Resources.EMG_ButtonPushed;
                    return result;
                }
                #endregion



                // Same mapping as in HomeZ. A param.armID missing from ArmIds yields 0, which is
                // rejected below.
                int armId = ArmIds.FindIndex(x => x == param.armID) + 1;

                // As in HomeZ, the set is read before the range test rejects position 0 or
                // positions above ArmNum.
                AxisSet axisSetTmp = _axesComp.AxisSetList[armId];

               
                if (axisSetTmp == null || armId < 1 || armId > ArmNum)
                {
                    result.AlarmInfo = Resources.AxisSetParamNull;
                    return result;
                }

                #region 检查路径预运行
               

                //检查MP-Z轴路径
                List<AxisPos> pathPositions = new List<AxisPos>();

                //移动到目标枪头上方
                pathPositions.Add(new AxisPos(iFunctionModule.GetXAxisName(axisSetTmp), param.tipsX));
                pathPositions.Add(new AxisPos(iFunctionModule.GetYAxisName(axisSetTmp), param.tipsY));
                pathPositions.Add(new AxisPos(iFunctionModule.GetZAxisName(axisSetTmp), param.tipsHeighestH));

                //点动模拟向下取枪头
                pathPositions.Add(new AxisPos(iFunctionModule.GetZAxisName(axisSetTmp), param.tipsHeighestH - 10));

                //向上 退出插头
                pathPositions.Add(new AxisPos(iFunctionModule.GetZAxisName(axisSetTmp), param.tipsUnloadH));

                // The five planned targets (X, Y, Z at tipsHeighestH, Z at tipsHeighestH - 10, and
                // Z at tipsUnloadH) are range-checked before any motion; on false the result
                // produced by the check is returned unchanged.
                if(!CheckAxisPosIsInRange(pathPositions, result ,out result))return result;
                #endregion

                //枪头异常丢失检测 
                bool ret = _tipsComp.CheckTipMound(iFunctionModule.GetTipAxisName(axisSetTmp), true, out isGriped);
                // A tip must not already be mounted: a failed check, or one that reports a tip
                // present, stops the operation before the monitor task starts.
                if (!ret || isGriped == true)
                {
                    result.AlarmInfo = Resources.Operate_Check_Tips_Fail;
                    return result;
                }


                // The monitor starts only after all checks pass, so an early return above leaves
                // armTask null and the finally block skips the wait.
                armTask = Task.Factory.StartNew(() =>MonitorArmMove(axisSetTmp, cancelTokenSource), cancelTokenSource.Token);
                // First throws if no member has the real Z axis name; the catch turns that into
                // AlarmInfo text.
                float currZ = iFunctionModule.GetCurrentPosition(axisSetTmp.Members.First(w => w.Name == iFunctionModule.GetZAxisRealName(axisSetTmp)));
                // Z is lifted to tipsUnloadH first only when it is higher by more than 0.01 after
                // rounding to three decimals: with tipsUnloadH 50, currZ 50.012 gives 0.012 and
                // moves, while 50.008 gives 0.008 and does not; a Z at or below 50 is left where
                // it is.
                if (currZ > param.tipsUnloadH)
                {
                    if (Math.Round(currZ - param.tipsUnloadH, 3) > 0.01)
                    {
                        // SetCurrentMoveAxisNames is called before each MoveSync with exactly the
                        // axes about to move.
                        SetCurrentMoveAxisNames(new String[] { iFunctionModule.GetZAxisName(axisSetTmp) }, true);

                        ret = _axesComp.MoveSync(iFunctionModule.GetZAxisName(axisSetTmp), param.tipsUnloadH, 100, MoveMode.ABSOLUTE, false, true, 60);
                        if (!ret)
                        {
                            result.AlarmInfo = Resources.OperateFailed;
                            return result;
                        }

                        // An interrupt is checked after every completed move; a false return ends
                        // the operation with the result the check produced.
                        if (!CheckAndResponseInterruptSignal(result,out result)) return result;
                    }
                }

                // SetTipMoundPos is called on the tip axis before the arm descends; failure is
                // reported as SetTipMoundPosFail.
                ret = _tipsComp.SetTipMoundPos(iFunctionModule.GetTipAxisName(axisSetTmp));

                if (!ret)
                {
                    result.AlarmInfo = Resources.SetTipMoundPosFail;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // X, Y and Z move together over the tip, with Z stopping 10 short of
                // tipsHeighestH, for example 110 when tipsHeighestH is 120.
                SetCurrentMoveAxisNames(new String[] { iFunctionModule.GetXAxisName(axisSetTmp), iFunctionModule.GetYAxisName(axisSetTmp), iFunctionModule.GetZAxisName(axisSetTmp) }, true);

                ret = _axesComp.MoveSync(iFunctionModule.GetXAxisName(axisSetTmp), 
                                        iFunctionModule.GetYAxisName(axisSetTmp), 
                                        iFunctionModule.GetZAxisName(axisSetTmp),
                                         param.tipsX, param.tipsY, param.tipsHeighestH - 10, 
                                         100, MoveMode.ABSOLUTE, false, true, 60);

                if (!ret)
                {
                    result.AlarmInfo = Resources.OperateFailed;
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNames(new String[] { iFunctionModule.GetZAxisName(axisSetTmp) }, true);
                // The last 10 units to tipsHeighestH are covered by a separate Z-only move, passed
                // 20 where the other moves pass 100.
                ret = _axesComp.MoveSync(iFunctionModule.GetZAxisName(axisSetTmp), param.tipsHeighestH, 20, MoveMode.ABSOLUTE, false, true, 60);
                if (!ret)
                {
                    result.AlarmInfo = Resources.OperateFailed;
                    return result;
                }
                //检查 中断信号
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                SetCurrentMoveAxisNames(new String[] {  iFunctionModule.GetZAxisName(axisSetTmp) }, true);
                // Z returns to tipsUnloadH, the same height used for the optional lift at the
                // start.
                ret = _axesComp.MoveSync(iFunctionModule.GetZAxisName(axisSetTmp), param.tipsUnloadH, 100, MoveMode.ABSOLUTE, false, true, 60);
                if (!ret)
                {
                    result.AlarmInfo = Resources.OperateFailed;
                    return result;
                }
                //检查 中断信号
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                // The final check is the reverse of the first: the operation succeeds only if
                // CheckTipMound succeeds and reports a tip present.
                ret = _tipsComp.CheckTipMound(iFunctionModule.GetTipAxisName(axisSetTmp), true, out isGriped);
                if (!ret ||  isGriped == false)
                {
                    result.AlarmInfo = Resources.Operate_Check_Tips_Fail;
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

                // Runs even after early returns once the monitor has started; the task is
                // cancelled, awaited, and any exception from it is ignored.
                cancelTokenSource.Cancel();
                try
                {
                    if (armTask != null)
                    {
                        armTask.Wait();
                    }
                }
                catch (Exception e)
                {

                }

                // The End log records the final result, including failures from the range check
                // and interrupt checks, which return their own result objects.
                Logger.Info(actionLogTitle + MethodBase.GetCurrentMethod().Name + "  ----- End:" + GetJsonStr(result));
            }
        }
    }

}
