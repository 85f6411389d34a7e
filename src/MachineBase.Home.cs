/*
 * Homes the pipetting machine by driving the motion components in a fixed order chosen by the
 * machine model, and returns an HxResult that says whether every step succeeded. A background task
 * keeps refreshing axis positions, other data and actual axis velocities while the motion runs,
 * and it is cancelled and awaited before the outcome is reported. Each motion step is checked for
 * failure and then for a pending interrupt, and the first problem ends homing with a matching
 * alarm text. The shared flags isGriped, isHome and isFirstRun and the stored home configuration
 * are updated along the way, and the final state is sent out through the HomeState interrupt.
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
    /// 移液机单例模式的模板基类。
    /// </summary>
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Runs the homing sequence for the current Model and reports the result. A null param
        /// returns a failed result at once and changes no state. A non-null param that fails the
        /// connection check returns before the try block, so isFirstRun, isHome and the HomeState
        /// interrupt are left unchanged. Every path that enters the try block ends in the finally
        /// block.
        /// </summary>
        public virtual HxResult Home(HomeMParam param)
        {
            // The default result is a failure, so every early return below reports Fail unless a
            // later step replaces the result.
            HxResult result = new HxResult() { Result = ResultType.Fail, Information = HomeNullParam() };
            SetLanguage();
            if (param != null)
            {
                // The configuration is stored before any check runs, so it is kept even when
                // homing fails.
                this.globalHomeConfig = param;
                //再检查一次是否初始化了。
                if (!CheckConnected(out result)) return result;
                // The gripping and homed flags are cleared before any motion. isHome becomes true
                // again only in the finally block, and only on success.
                if (isGriped) isGriped = false;
                if (isHome) isHome = false;
                // Only a leftover PowerOff command is cleared here; any other pending interrupt
                // command is left as it is.
                if (currentInterruptCammand == InterruptCammand.PowerOff)
                    currentInterruptCammand = InterruptCammand.None;
                // task stays null if a check below returns before the polling task starts, so the
                // finally block only waits when a task exists.
                Task task = null;
                CancellationTokenSource source = new CancellationTokenSource();
                try
                {
                    // These returns are inside the try block, so the finally block still runs. It
                    // clears isFirstRun, sets isHome to false and reports the failed result
                    // through HomeState.
                    if (!this.Connected){ result.AlarmInfo = GetConnectInfo(); return result;}
                    if (!isInitialize) { result.AlarmInfo = NotInitializeOpt(); return result; }
                    if (isEMGStop) { result.AlarmInfo = InEMGStopInfo(); return result; }

                    // The loop has no delay and polls for as long as homing runs. It exits when
                    // the finally block cancels the source, and the token passed to Task.Run also
                    // stops the task from starting if cancellation has already been requested.
                    task = Task.Run(() =>
                    {
                        while (!source.IsCancellationRequested)
                        {
                            UpdateAxesPosSignal();
                            UpdateOtherData();
                            UpdateActualAxesVels();
                        }
                    }, source.Token);//开启一个新的线程来读写输入输出
                    Interrupt(InterruptBus.Powerdown, false, 30);
                    this.ResetInterruptSignal();
                    //这两种机型多了个连接过载保护
                    if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                        this._axesComp.ResetOverloadBit();//复位过载位
                    // axesNames is reused for each homing group, so each failure message names
                    // only the group that failed.
                    string[] axesNames = new string[] { };
                    switch (this.Model)
                    {
                        // Lite homes all four axes in one call and does not check for an interrupt
                        // before success is set.
                        case ModelType.Lite:
                            this._axesComp.ResetAxes();
                            // stepOk is declared in this case but is in scope for the whole switch
                            // block, so the other cases reuse it.
                            bool stepOk;
                            stepOk = this.HomeAxes(XSName(), YName(), ZName(), PName());
                            if (!stepOk) { result.AlarmInfo = HomeFail(); return result; }
                            break;
                        case ModelType.X1:
                            this._axesComp.ResetAxes();
                            this._gripperPlateComp.GripperResetAll();
                            axesNames = new string[] { XSName(), ZName() };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            // CheckAndResponseInterruptSignal replaces result through its out
                            // parameter, and a false return ends homing with that result.
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // First throws if no gripper axis has this name, and the catch block
                            // then reports the exception text.
                            HXAxis gAxisX = this._gripperPlateComp.Axes.First(x => x.Name.Equals(XSName()));
                            // The lift target is the current XS position plus the gripper's
                            // SafeHeight, for example 20 + 15 = 35, and is not clamped to the axis
                            // maximum.
                            float topP = gAxisX.GetRealPos() + this._gripperPlateComp.Gripper.SafeHeight;
                            SetCurrentMoveAxisNamesOfGripper(XSName());
                            stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), topP, 100, 100, 10);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripMove(); return result; }//返回高度失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // The rotation axis is homed only after the gripper has been raised,
                            // and the remaining axes are homed after it.
                            axesNames = new string[] { PName() };//归位旋转轴
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }//归位轴失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            axesNames = new string[] { XName(), YName(), ZName(), OtherZName(), ShakingName(), SSName() };

                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }//归位轴失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            HXAxis gAxisZ = this._gripperPlateComp.Axes.First(x => x.Name.Equals(ZName()));
                            HXGripper gGripper = (HXGripper)this._gripperPlateComp.GetGripper(GripperName());
                            // If a plate is still held after homing, Z first moves 10 past its
                            // current position so that the gripper can home with the plate
                            // lowered.
                            if (ExistsTakePlate(gGripper))
                            {
                                stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), gAxisZ.GetRealPos() + 10, 100, 0, 60);//归位后，如果夹爪上有板子，往下走。
                                if (!stepOk) { result.AlarmInfo = HomeFail_DownTakePlateFail(); return result; }//归位后，往下移动失败。
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            stepOk = this._gripperPlateComp.HomeGrip(GripperName(), 60);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripperHomeFail(GripperName()); return result; }//夹爪归位失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNamesOfGripper(ZName());
                            // Once the gripper is homed, Z moves to its HomeDist plus 10 to
                            // finish; a HomeDist of 0 gives a target of 10.
                            stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), (float)gAxisZ.HomeDist + 10, 100, 0, 60);//归位完成后，向上抬10MM归0
                            if (!stepOk) { result.AlarmInfo = HomeFail_ResetGripZPos(); return result; }//归位后，抬起来失败。
                            break;
                        case ModelType.Choice:
                            this._axesComp.ResetAxes();
                            this._gripperPlateComp.GripperResetAll();
                            this._tipsComp.TipResetAll();
                            // Choice homes the PW axis before checking tips or moving the gripper.
                            stepOk = this._axesComp.HomeMove(PWName());
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", PWName())); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // The initial false is overwritten by the out parameter of
                            // CheckTipMound.
                            bool hasTip = false;
                            stepOk = this._tipsComp.CheckTipMound(this._tipsComp.AxesName, false, out hasTip, out List<string> tipAxes);
                            // Tips are dropped when the mound check fails or reports tips still
                            // loaded; tipAxes holds the channels to drop.
                            if (!stepOk || !hasTip)
                            {
                                // tipAxes comes from the mound check, so the drop covers whatever
                                // channels that check returned, even when the check itself failed.
                                stepOk = this._tipsComp.DropTip(tipAxes);
                                if (!stepOk) { result.AlarmInfo = HBDropTipsFail() ; return result; }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            HXAxis tAxis = this._gripperPlateComp.Axes.First(x => x.Name.Equals(XSName()));
                            // The lift target is clamped to the axis maximum. For example, a
                            // position of 95 with a MaxDist of 100 gives 103, which is clamped to
                            // 100.
                            float safeP = tAxis.GetRealPos() + 8;
                            if (safeP > tAxis.MaxDist) safeP = tAxis.MaxDist;
                            this.SetCurrentMoveAxisNamesOfGripper(XSName());
                            // A failed lift stops homing before X, Y and P are homed.
                            stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), safeP, 100, 100, 10);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripMove(); return result; }//返回高度失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            axesNames = new string[] { XName(), YName(), PName() };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // The tip axes are homed through the tips component after X, Y and P,
                            // not through the axes component.
                            axesNames = this._tipsComp.AxesName.ToArray();
                            stepOk = this._tipsComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", this._tipsComp.AxesName)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            HXAxis zAxis = this._gripperPlateComp.Axes.First(x => x.Name.Equals(ZName()));
                            HXGripper gripper = (HXGripper)this._gripperPlateComp.GetGripper(GripperName());
                            if (ExistsTakePlate(gripper))
                            {
                                stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), zAxis.GetRealPos() + 10, 100, 0, 60);//归位后，如果夹爪上有板子，往下走。
                                if (!stepOk) { result.AlarmInfo = HomeFail_DownTakePlateFail(); return result; }//归位后，往下移动失败。
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            // As in X1, the gripper homes after the optional lowering, but Choice
                            // has no final Z lift after it.
                            stepOk = this._gripperPlateComp.HomeGrip(GripperName(), 60);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripperHomeFail(GripperName()); return result; }//夹爪归位失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case ModelType.Lite_Choice:
                            this._axesComp.ResetAxes();
                            this._gripperPlateComp.GripperResetAll();
                            this._tipsComp.TipResetAll();
                            // Lite_Choice homes only the first tip axis here, and it does so
                            // through the axes component.
                            axesNames = new string[] { this._tipsComp.AxesName[0] };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            HXGripper gripper1 = (HXGripper)this._gripperPlateComp.GetGripper(GripperName());
                            // There is no interrupt check after this first gripper homing; the
                            // next check comes after the Z lift.
                            stepOk = this._gripperPlateComp.HomeGrip(GripperName(), 60);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripperHomeFail(this._gripperPlateComp.AxesName[0]); return result; }//夹爪归位失败
                            HXAxis gAxisZ2 = this._gripperPlateComp.Axes.First(x => x.Name.Equals(ZName()));
                            // The Z lift uses the same +8 clamped to MaxDist rule as Choice, but
                            // here it is measured on the Z axis.
                            float topP2 = gAxisZ2.GetRealPos() + 8;
                            if (topP2 > gAxisZ2.MaxDist) topP2 = gAxisZ2.MaxDist;
                            SetCurrentMoveAxisNamesOfGripper(XSName());
                            stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), topP2, 100, 100, 10);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripMove(); return result; }//返回高度失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            axesNames = new string[] { XName(), YName(), PName() };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }//归位轴失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            gripper1 = (HXGripper)this._gripperPlateComp.GetGripper(GripperName());
                            // The gripper is homed a second time after X, Y and P, and this time
                            // it is addressed by the component's first axis name instead of
                            // GripperName().
                            stepOk = this._gripperPlateComp.HomeGrip(this._gripperPlateComp.AxesName[0], 60);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripperHomeFail(this._gripperPlateComp.AxesName[0]); return result; }//夹爪归位失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        case ModelType.T200:
                            this._axesComp.ResetAxes();
                            this._gripperPlateComp.GripperResetAll();
                            this._tipsComp.TipResetAll();
                            // T200 follows the same order as Lite_Choice up to the lift, then
                            // finishes by homing X, Y and Z, with no interrupt check after that
                            // last step.
                            axesNames = new string[] { this._tipsComp.AxesName[0] };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            HXGripper gripper2 = (HXGripper)this._gripperPlateComp.GetGripper(GripperName());
                            stepOk = this._gripperPlateComp.HomeGrip(this._gripperPlateComp.AxesName[0], 60);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripperHomeFail(this._gripperPlateComp.AxesName[0]); return result; }//夹爪归位失败
                            HXAxis gAxisZ3 = this._gripperPlateComp.Axes.First(x => x.Name.Equals(ZName()));
                            float topP3 = gAxisZ3.GetRealPos() + 8;
                            if (topP3 > gAxisZ3.MaxDist) topP3 = gAxisZ3.MaxDist;
                            SetCurrentMoveAxisNamesOfGripper(XSName());
                            stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), topP3, 100, 100, 10);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripMove(); return result; }//返回高度失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            axesNames = new string[] { XName(), YName(), ZName() };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            break;
                        case ModelType.Choice_SH:
                            this._axesComp.ResetAxes();
                            this._gripperPlateComp.GripperResetAll();
                            this._tipsComp.TipResetAll();
                            // Choice_SH first homes the Z of every tip channel, before the gripper
                            // lift and the X and Y moves.
                            stepOk = this._tipsComp.HomeZ(this._tipsComp.AxesName);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", this._tipsComp.AxesName)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // The lift axis is the one named by the gripper's ZAxisName, so it
                            // does not depend on ZName().
                            HXAxis findZ = this._gripperPlateComp.Axes.First(x => x.Name.Equals(this._gripperPlateComp.GetGripper(GripperName()).ZAxisName));
                            float topP4 = findZ.GetRealPos() + 8;
                            if (topP4 > findZ.MaxDist) topP4 = findZ.MaxDist;
                            SetCurrentMoveAxisNamesOfGripper(XSName());
                            stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), topP4, 100, 100, 10);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripMove(); return result; }//返回高度失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // XS and Z are homed before X and Y, in two separate groups, so a
                            // failure names the group that failed.
                            axesNames = new string[] { XSName() ,ZName()};
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            axesNames = new string[] { XName(), YName()};
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            if (this.Model == ModelType.Choice_SH)
                            {
                                // The machine mode is set to Default before the tip axes are fully
                                // homed, and a failure here has its own alarm text.
                                stepOk = this._tipsComp.SetMachineMode(MachineMode.Default);
                                if (!stepOk) { result.AlarmInfo = SetMachineModeFail(); return result; }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            stepOk = this._tipsComp.HomeMove(this._tipsComp.AxesName);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", this._tipsComp.AxesName)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // The shaking and SS axes are homed after the tip axes.
                            axesNames = new string[] { ShakingName(),SSName() };
                            stepOk = this._axesComp.HomeMove(axesNames);
                            if (!stepOk) { result.AlarmInfo = HomeFail() + OpsFail(NameOps.HomeMove, string.Join(",", axesNames)); return result; }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            HXAxis zAxis2 = this._gripperPlateComp.Axes.First(x => x.Name.Equals(ZName()));
                            // The plate check here looks up the gripper by the component's first
                            // axis name, and the lowering move is then addressed by GripperName().
                            HXGripper gripper3 = (HXGripper)this._gripperPlateComp.GetGripper(this._gripperPlateComp.AxesName[0]);
                            if (ExistsTakePlate(gripper3))
                            {
                                stepOk = this._gripperPlateComp.AbsoluteHubMove(GripperName(), zAxis2.GetRealPos() + 10, 100, 0, 60);//归位后，如果夹爪上有板子，往下走。
                                if (!stepOk) { result.AlarmInfo = HomeFail_DownTakePlateFail(); return result; }//归位后，往下移动失败。
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }

                            stepOk = this._gripperPlateComp.HomeGrip(this._gripperPlateComp.AxesName[0], 60);
                            if (!stepOk) { result.AlarmInfo = HomeFail_GripperHomeFail(this._gripperPlateComp.AxesName[0]); return result; }//夹爪归位失败
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                    // This line is reached only if the switch finishes without returning. A Model
                    // that matches no case skips all motion and is still reported as a success
                    // after the common resets.
                    result.Result = ResultType.Success;
                }
                catch (Exception ex)
                {
                    // An exception leaves Result unset to Success and puts the full exception text
                    // in AlarmInfo. The finally block still stops polling and reports the state.
                    result.AlarmInfo = ex.ToString();
                }
                finally
                {
                    //将全局标志设置True,表示第一次运行完成。
                    this.isFirstRun = false;
                    // The polling task is stopped and awaited before the state is published, so no
                    // refresh runs after HomeState is sent. Any exception from the wait is
                    // discarded.
                    source.Cancel();
                    try { if (task!=null) task.Wait(); } catch (Exception) { }
                    // isHome follows the final result, so any failure inside the try block,
                    // including an early return, leaves the machine marked as not homed.
                    this.isHome = (result.Result == ResultType.Success);
                    //底层将归位状态发送出去，供上层分析处理
                    Interrupt(InterruptBus.HomeState, result);     
                }
                // The returned object may not be the one created at the start, because
                // CheckConnected and CheckAndResponseInterruptSignal replace it through out
                // parameters.
                return result;
            }
            else
            {
                // The null branch builds its result after SetLanguage has run, so its message text
                // reflects the language that was just set.
                result = new HxResult() { 
                    Information = HomeNullParam(),
                    Result = ResultType.Fail };
            }
            return result;
        }
    }
}
