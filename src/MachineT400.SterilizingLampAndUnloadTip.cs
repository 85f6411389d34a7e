/*
 * Drives two machine operations through the axis, tip and gripper components that the partial
 * class holds. SterilizingLamp sets one axis digital output on or off. UnloadTip checks that the
 * machine is ready, then runs a fixed sequence of moves before dropping the tips and confirming
 * they are gone. Every step returns the same HxResult, which starts as a failure and becomes
 * Success only at the end. While UnloadTip runs, a background UnloadTipMonitor task shares the
 * request and a cancellation token; the finally block cancels that token and waits for the task.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineT400: MachineBase
    {
        #region override method

        /// <summary>
        /// 紫外灯控制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            // Language is switched before any message is built, so the Information text and alarms
            // use the current language.
            SetLanguage();//switch language
            // The result starts as a failure; only a completed output write below turns it into
            // Success, and early returns keep this failure text.
            HxResult retObj = new HxResult()
            {
                Information = "SterilizingLamp(" + status + "," + id + ") " + GlobalLanguage.GetContent(_tipID_operation_fail),
                Result = ResultType.Fail
            };
            bool isSuccess = true;
            // The id argument appears only in the Information text; it does not select which
            // output is driven.
            LogHelper.StateInfo("SterilizingLamp status:" + status);
            try
            {
                #region Pararmeters Check 前置检查
                // A missing axis component is reported as not found, separately from the
                // uninitialized case below.
                if (_axesComp == null)
                {
                    retObj.AlarmInfo = GlobalLanguage.GetContent(_tipAxisModule_notfound);
                    return retObj;
                }
                // When this check runs, _axesComp is already known to be non-null, so
                // _axesComp.Name in the alarm can be read.
                if (_axesComp == null || !_axesComp.isinitialize)
                {
                    retObj.AlarmInfo = GlobalLanguage.GetContent(_tipAxis_uninit) + " " + _axesComp.Name;
                    return retObj;

                }
                #endregion

                // Only status 0 switches the lamp off; any other value, including negatives such
                // as -1, switches it on.
                if (status == 0)   //关灯
                    isSuccess = _axesComp.SetAxesDO(_axXUVLightLeft, false);
                else   //开灯
                {
                    isSuccess = _axesComp.SetAxesDO(_axXUVLightLeft, true);
                }
                // A false return from SetAxesDO is reported as a generic operation failure, with
                // no exception text.
                if (!isSuccess)
                {
                    retObj.AlarmInfo = GlobalLanguage.GetContent(_tipOperationFail);
                    return retObj;
                }
                else
                {
                    retObj.Result = ResultType.Success;
                    return retObj;
                }
            }
            catch (Exception e)
            {
                // An exception is caught, and its full text is returned in AlarmInfo, so the
                // caller gets a failed HxResult rather than an exception.
                retObj.AlarmInfo = e.ToString();
                return retObj;
            }
            finally
            {
                // The finally block logs the final result on every path, including the early
                // returns above.
                LogHelper.StateInfo(GlobalLanguage.GetContent(_tipSterilizeLampControl) + " " + "result:" + retObj.ToJson());
            }
        }


        /// <summary>
        /// 弹出Tip
        ///1.check parameter 参数检查
        ///2.lower all of z to ref point 
        ///3.transport y to needle unload postion in safe height
        ///4.transport x to needle unload position
        ///5.transport z to needle unload position
        ///6.transport x to needle unload position
        ///7.eject or pop Tip
        ///8.lower z to safe height
        ///9.check tip off
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            UnloadTipsMParamSH RequestObj = default(UnloadTipsMParamSH);
            HxResult ret = default(HxResult);
            bool isSuccess = false;
            Task joinMoveToTipLoadTask = null;
            String sReguestParam = null;
            List<String> emptyTipNoList = default(List<string>);
            CancellationTokenSource unloadCancelToken = null;

            #region init input parameter 
            //copy input data from argument 
            RequestObj = param;
            SetLanguage();//switch language
            // This reads SHTipNo before the validity checks, so an empty array gives a null first
            // element in the text and does not throw here.
            ret = new HxResult()
            {
                Information = "UnloadTip(" + RequestObj.SHTipNo.FirstOrDefault() + ") " + GlobalLanguage.GetContent(_tipID_operation_fail),
                Result = ResultType.Fail
            };//ret init

            // The token source is created before the try block, so the finally block can always
            // cancel it, even after an early return.
            unloadCancelToken = new CancellationTokenSource();

            //Init to set global cancel flag to none(for resolve into a state-no-interrupt but can receive signal if this method set another value to it.)
            currentInterruptCammand = InterruptCammand.None;

            //serialize to json
            sReguestParam = RequestObj.ToJson();
            LogHelper.StateInfo("UnloadTip (" + sReguestParam + ") " + GlobalLanguage.GetContent(_tipID_Start));
            // Deserializing the JSON gives a separate object, so the later assignments to Z, R and
            // EffectiveMaximumZ do not change the caller's param.
            RequestObj = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(sReguestParam);

            #endregion

            try
            {
                #region pre-check whether this system was ready or not
                // The readiness checks run in a fixed order: connection, then initialization, then
                // emergency stop. The first one that fails sets the alarm.
                if (!Connected) { ret.AlarmInfo = GetConnectInfo(); return ret; }
                if (!isInitialize) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipSystemNotInit); return ret; }
                if (isEMGStop) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipEMGStop); return ret; }

                //check parameters array length correctness
                if (!(RequestObj.SHTipNo.Length != 0 && RequestObj.SHTipNo.All((tipIndex) => tipIndex != 0) && RequestObj.SHTipNo.Distinct().Count() == RequestObj.SHTipNo.Length))
                { ret.AlarmInfo = GlobalLanguage.GetContent(_tipTipArrayIsInvalied); return ret; }

                //map tip array index to ArmIds
                int iArmno = ArmIds.FindIndex((id) => id == RequestObj.SHTipNo[0]) + 1;
                // The tip numbers have already been checked to be non-empty, non-zero and
                // distinct. The first one is looked up in ArmIds; FindIndex returns -1 when it is
                // absent, which makes iArmno 0.
                AxisSet axeSet = GetAxesByArm(_axesComp, iArmno);
                // Along with the null check, an arm number above ArmNum is rejected. The SafeZ and
                // EffectiveZero checks that follow mean any non-zero EffectiveZero entry fails, so
                // later code sees all zeros.
                if (axeSet == null || iArmno > ArmNum) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipArmNoIdNotFound); return ret; }

                //check whether the destination Z position is near to the effective 
                if (RequestObj.SafeZ > RequestObj.EffectiveMaximumZ.Min()) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipUnloadTipInvalidPos); return ret; }

                //check effective zero is zero or not 
                if (RequestObj.EffectiveZero.Any(val => val != 0)) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipID_effectivezero_error) + "(effectivezero no need ,run in safepos)"; return ret; }

                #endregion

                #region detail method 具体流程
                Point3D firstitem = new Point3D(RequestObj.X, RequestObj.Y, RequestObj.EffectiveMaximumZ[0], 0);
                // Tip numbers are 1-based: SHTipNo {2,3} reads clones of _tipPos[1] and
                // _tipPos[2].
                Point3D[] recordtippos = (from ele in RequestObj.SHTipNo select _tipPos[ele - 1].Clone()).ToArray();
                // The request's Z becomes the mean of the recorded tip Z values; for example, 10
                // and 12 give 11.
                RequestObj.Z = recordtippos.Average(ele => ele.Z);
                RequestObj.R = recordtippos[0].R;
                // The caller's EffectiveMaximumZ is replaced here by each recorded tip's MaxZ, in
                // SHTipNo order, after it was used in the SafeZ check.
                RequestObj.EffectiveMaximumZ = (from ele in recordtippos select ele.MaxZ).ToArray();

                //1. 先移动Z轴到卸针的初始化安全位置
                LogHelper.StateInfo("UnloadTip " + RequestObj.ToJson());
                #region step 1 move z to safe height 
                List<AxisPos> paramsSafeZ = new List<AxisPos>();
                paramsSafeZ.Add(new AxisPos(ArmIdToZAxisName(axeSet), RequestObj.X));   //move z to initialize position
                // The first entry is range-checked and backed up on its own, before the tip-axis
                // entries are added.
                if (!CheckAxisPosIsInRange(paramsSafeZ, ret, out ret)) return ret;
                AxisPosBackup(paramsSafeZ);
                paramsSafeZ.Add(new AxisPos(ArmIdToTipRAxisNames(axeSet)[0], recordtippos[0].X));
                paramsSafeZ.Add(new AxisPos(ArmIdToTipRAxisNames(axeSet)[_tipsComp.TipsAll.Count - 1], recordtippos[0].Y));
                paramsSafeZ.Add(new AxisPos(ArmIdToTipZAxisNames(axeSet)[RequestObj.SHTipNo[0] - 1], RequestObj.EffectiveMaximumZ.Max()));
                paramsSafeZ.Add(new AxisPos(ArmIdToTipZAxisNames(axeSet)[RequestObj.SHTipNo[0] - 1], RequestObj.SafeZ));
                // The whole list, including the first entry, is checked again against the tip
                // ranges before any motion starts.
                if (!CheckTipPosIsInRange(paramsSafeZ, ret, out ret)) return ret;
                #endregion

                //2. 建立连接Tips取针线程
                joinMoveToTipLoadTask = Task.Factory.StartNew(() => UnloadTipMonitor(RequestObj, unloadCancelToken.Token), unloadCancelToken.Token);

                // These LINQ queries are deferred, so they run again each time they are used, for
                // example by MoveAbsZ and by Count().
                var validtipname = from tipindex in RequestObj.SHTipNo select _tipsComp.TipName(tipindex);
                var tipList = (from axisName in ArmIdToTipZAxisNames(axeSet) select (HXAxis)_tipsComp.GetComponentById(axisName)).ToList();
                // Only tips whose ZmoveRequired flag is set are raised to SafeZ at this step.
                var moveTipList = tipList.FindAll((tipcomp) => tipcomp.ZmoveRequired);
                var invalidZtipnames = from tipcomp in moveTipList select tipcomp.Name;

                //3. 移动卸针台安全高度
                if (moveTipList.Count() > 0)
                {
                    SetCurrentMoveTipNames(invalidZtipnames, true);
                    // Each selected tip gets the same target: SafeZ repeated once per tip.
                    isSuccess = _tipsComp.MoveAbsZ(invalidZtipnames, Enumerable.Repeat(RequestObj.SafeZ, moveTipList.Count()).ToArray(), 100);
                    if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipMoveFailed); return ret; }
                    // Each motion step follows the same pattern: on failure it returns at once;
                    // otherwise it polls the interrupt signal, which can also end the call with
                    // its own result.
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理
                }

                // First throws when no gripper axis name contains "Z"; the catch block turns that
                // into a failed result.
                HXAxis gclaxis = _grippersComp.Axes.First(axe => axe.Name.Contains("Z"));
                // The gripper Z position is read once here, and that stored value is compared
                // later at the claw-open check.
                float gcl_pos = gclaxis.GetAxisPos;
                float transportAxis_pos = _axesComp.Axes.First(axe => axe.Name == ArmIdToTransportAxisName(axeSet)).GetAxisPos;
                // The transport axis moves back to 0 only from a positive position more than 0.01
                // away: 5.0 moves, 0.005 does not, and negative positions do not.
                if (transportAxis_pos > 0 && Math.Abs(transportAxis_pos - 0.0f) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { ArmIdToTransportAxisName(axeSet) }, true);
                    isSuccess = _axesComp.MoveAxesPosNoAliveCheck(ArmIdToTransportAxisName(axeSet), 0.0f, 100, true, 60);
                    if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipMoveFailed); return ret; }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理
                }

                // The piston Z position is read before any gripper moves and is compared below
                // against CatchPosition.
                float pistonPos = _axesComp.Axes.First(axe => axe.Name == ArmIdToPistonZAxisName(axeSet)).GetAxisPos;     //打开气缸到位

                HXGripper gripper = (HXGripper)_grippersComp.GetComponentById(ArmIdToGripperName(axeSet));
                // The gripper is prepared only when the unload X lies beyond the gripper length.
                if (RequestObj.X > gripper.Length)
                {
                    #region step 5.2 move zqh to catch tip 
                    if (!isGriped)
                    {
                        // This checks whether the gripper holds an object, but only when the
                        // isGriped field is false.
                        isSuccess = _grippersComp.CheckObjectInHand(ArmIdToGripperName(axeSet), false, out bool ispickuped, true);
                        if (isSuccess && ispickuped)
                        {
                            HXAxis gripperGAxis = _grippersComp.Axes.First((axis) => axis.Name.Contains("G"));
                            // The G axis moves back to 0 only when it sits more than 0.1 from
                            // zero.
                            if (Math.Abs(gripperGAxis.GetAxisPos - 0.0f) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { ArmIdToGripperAxisName(axeSet) }, true);
                                isSuccess = _grippersComp.MoveAxesPosNoAliveCheck(ArmIdToGripperName(axeSet), 0.0f, 100, 30.0f, 10);
                                if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipmovefail); return ret; }
                                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理
                            }
                        }
                    }
                    // The piston moves to CatchPosition only when it is more than 0.01 away.
                    if (Math.Abs(pistonPos - gripper.CatchPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { ArmIdToPistonZAxisName(axeSet) }, true);
                        isSuccess = _axesComp.MoveAxesPosNoAliveCheck(ArmIdToPistonZAxisName(axeSet), gripper.CatchPosition, 100, true, 60);
                        if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipFailedMoveZqhTo); return ret; }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理
                    }
                    // The claw opens to GliperPosition only when the stored Z reading differs from
                    // it by more than 0.1.
                    if (Math.Abs(gcl_pos - gripper.GliperPosition) > 0.1)//打开卡抓
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { ArmIdToGripperZAxisName(axeSet) }, true);
                        isSuccess = _grippersComp.MoveAxesPosNoAliveCheck(ArmIdToGripperName(axeSet), gripper.GliperPosition, 100, 0.0f, 60);
                        if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipFailedMoveZqhTo); return ret; }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理
                    }

                    #endregion
                }
                var currentSepDis = _tipsComp.tips.SeparationDistance;
                var targetSepDis = RequestObj.EffectiveZero;
                var currentMoveTipZPos = ((HXAxis)_tipsComp.GetComponentById(ArmIdToTipRAxisNames(axeSet)[RequestObj.SHTipNo[0] - 1])).GetAxisPos;

                bool sepDistanceChanged = false;
                // The current separation is compared entry by entry with the target, up to the
                // target's length. Since the target is all zeros, any current value above 0.1
                // counts as a change.
                for (int i = 0; i < targetSepDis.Length; i++)
                {
                    if (Math.Abs(currentSepDis[i] - targetSepDis[i]) > 0.1)
                    {
                        sepDistanceChanged = true;
                        break;
                    }

                }

                // Either a tip R position more than 0.1 from the recorded X or a changed
                // separation triggers the move; for example, 5.05 against 5.0 alone does not.
                if (Math.Abs(currentMoveTipZPos - recordtippos[0].X) > 0.1 | sepDistanceChanged)
                {
                    SetCurrentMoveTipNames(ArmIdToTipRAxisNames(axeSet), true);
                    isSuccess = _tipsComp.MoveAbsR(recordtippos[0].Y, targetSepDis, 100);
                    if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipmovefail); return ret; }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理
                }


                //7. 移动x轴000位置
                SetCurrentMoveAxisNames(new string[] { ArmIdToZAxisName(axeSet) }, false);

                // The arm moves to the unload X only after the tips, transport axis and gripper
                // have been placed.
                isSuccess = _axesComp.MoveAxesPosNoAliveCheck(ArmIdToZAxisName(axeSet), RequestObj.X, 100, true, 60);
                if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipFailedMoveXTo); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理;//

                //8. 移动tip位置到unloadtip高度，真空吸住tip
                SetCurrentMoveTipNames(validtipname, true);
                // Each tip goes down to its own recorded MaxZ; the names and heights are paired by
                // their order in SHTipNo.
                isSuccess = _tipsComp.MoveAbsZ(validtipname, RequestObj.EffectiveMaximumZ, 100);
                if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipID_Failmovetipz); return ret; };
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理;//

                //10. unload tip（卸针）
                isSuccess = _tipsComp.DropTip(from tipindex in RequestObj.SHTipNo select _tipsComp.TipName(tipindex));
                // A failure to drop the tips is reported with the general move-failure text.
                if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipmovefail); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理;//

                //11. 重新移动z轴安全位置
                SetCurrentMoveTipNames(validtipname, true);
                // The tips that were unloaded go back to SafeZ before the check for tips left on
                // them.
                isSuccess = _tipsComp.MoveAbsZ(validtipname, Enumerable.Repeat(RequestObj.SafeZ, validtipname.Count()).ToArray(), 100);
                if (!isSuccess) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipMoveFailed); return ret; }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret; //中断处理

                //12. check tip off from mold 
                SetCurrentMoveTipNames(null, true);
                isSuccess = _tipsComp.CheckTipMound(from tipindex in RequestObj.SHTipNo select _tipsComp.TipName(tipindex), false, out bool isEmpty, out emptyTipNoList);
                // The call fails if the check itself fails or if it does not report every tip as
                // empty; the tip names it returns are added to the alarm.
                if (!isSuccess || !isEmpty) { ret.AlarmInfo = GlobalLanguage.GetContent(_tipsyringepushfailure) + ":[" + string.Join(" ", emptyTipNoList); return ret; }

                #endregion

                // Success is set only after every step and the tip-off check have passed.
                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception e)
            {
                ret.AlarmInfo = e.ToString();
                return ret;
            }
            finally
            {
                // Cancelling the token stops the monitor task. Any exception raised by Wait,
                // including one from cancellation, is caught and ignored.
                unloadCancelToken.Cancel();
                try
                {
                    if (joinMoveToTipLoadTask != null)
                    {
                        joinMoveToTipLoadTask.Wait();
                    }
                }
                catch (Exception)
                {
                }

                // The final result is logged on every path after the monitor has stopped.
                LogHelper.StateInfo(GlobalLanguage.GetContent(_tipTipIn) + " " + GlobalLanguage.GetContent(_tipID_End) + "result:" + ret.ToJson());
            }
        }

        #endregion
    }
}
