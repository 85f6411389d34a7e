/*
 * Loads a tip on one arm of the machine and reports the outcome as an HxResult that starts as Fail
 * and becomes Success only after every step passes. It first checks the machine state and the
 * parameters, confirms the tip mount state, and then starts a background vacuum watch that shares
 * a cancellation source and the interrupt field with the main sequence. The moves run in a fixed
 * order: lift Z, set the release outputs, zero the tip and pullup-down axes, open the left axles
 * on arm 1, approach, descend, and rise. A final mount check ends the sequence, and the finally
 * block always cancels the watch and logs the result.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN
    {
        public override HxResult LoadTip(LoadTipsMParam param)
        {
            SetLanguage();
            // Result stays Fail, with this head-type text, on every early return. Each guard
            // replaces only AlarmInfo.
            var result = new HxResult { Information = $"{(GetLanguage() == ELanguage.English ? "Not found head type" : "未找到吸头类型")}={param.HeadType}", Result = ResultType.Fail }; ;

            Task cptest = null;

            var cts = new CancellationTokenSource();
            // The shared interrupt field is reset here, so an Alarm set by an earlier call's
            // vacuum watch does not carry into this run.
            currentInterruptCammand = InterruptCammand.None;

            LogInfo($"Start \nparam={param.ToJson()}");

            try
            {
                // Guards run in this order, so only the first unmet condition is reported.
                if (!Connected) { result.AlarmInfo = GetConnectInfo(); return result; }
                if (!isInitialize) { result.AlarmInfo = GetNotInitializeAlarmInfo(); return result; }
                if (!isHome) { result.AlarmInfo = GetNotGoHomeAlarmInfo(); return result; }
                if (isEMGStop) { result.AlarmInfo = GetIsEMGStopAlarmInfo(); return result; }

                // FindIndex gives -1 when SerialNo is not listed, so armIndex becomes 0 and an
                // unknown serial reaches the null/range check below instead of picking a real arm.
                int armIndex = ArmIds.FindIndex(j => j == param.SerialNo) + 1;
                // Any armIndex other than 1 uses the second tips component, including 0, so the arm
                // check on the next lines must reject bad ids before tipsComp is used.
                var tipsComp = armIndex == 1 ? _tipsComp : _tipsComp2;

                var cAxis = _axesComp.GetAxisSet(armIndex);
                // armIndex 0 from an unknown serial is not caught by the range test alone. It
                // relies on GetAxisSet(0) returning null.
                if (cAxis == null || armIndex > ArmNum) { result.AlarmInfo = GetParamErrorInfo(); return result; }

                // The start height must not exceed the load height. For example, StartLocalZ 20
                // with LoadZMm 50 passes, and 60 with 50 fails.
                if (param.StartLocalZ > param.LoadZMm) { result.AlarmInfo = GetParamErrorLZInfo("PullUpHeight", "ContactInTipMemHeight"); return result; }

                var axisPos = new List<AxisPos>
                {
                    new AxisPos($"{cAxis.ArmID}", param.StartLocalX),
                    new AxisPos($"{cAxis.PullupClamp}", param.StartLocalY),
                    new AxisPos($"{cAxis.Pitch}", param.LoadZMm),
                    new AxisPos($"{cAxis.Pitch}", param.LoadZMm - 10),
                    new AxisPos($"{cAxis.Pitch}", param.StartLocalZ)
                };
                // Every Z the sequence visits is range-checked before any motion, including the
                // approach height LoadZMm - 10.
                if (!CheckAxisPosIsInRange(axisPos, result, out result)) { return result; }

                bool error = false;
                //check tip mount
                bool stepOk = tipsComp.CheckTipMound(cAxis.Yaw, false, ref error);
                // Proceeds only when the call succeeds and also sets the ref flag to true. This
                // pre-load check passes false as the second argument.
                if (!stepOk || !error) { result.AlarmInfo = GetCheckTipStateErrorInfo(); return result; }

                // The vacuum watch starts only after all checks pass, so a failed precheck never
                // raises its alarm.
                cptest = Task.Factory.StartNew(cpTest, cts.Token);

                //Lift Z to start height
                var loadTipSite = _axesComp.Axes.First(j => j == _axesComp.GetAxisByName(cAxis.Pitch)).GetPos();
                // Z is lifted only when it sits more than 0.01 above StartLocalZ in axis units. A
                // position of 20.005 against a start of 20 skips the move.
                if (loadTipSite > param.StartLocalZ && Math.Abs(loadTipSite - param.StartLocalZ) > 1e-2)
                {
                    SetCurrentMoveAxisNames(new string[] { cAxis.Pitch });
                    // Arguments are axis, target, speed, a bool and a final 60. The final descent
                    // passes 20 in the speed slot instead of 100.
                    stepOk = _axesComp.CombZMove(cAxis.Pitch, param.StartLocalZ, 100, true, 60);
                    if (!stepOk) { result.AlarmInfo = GetMoveToErrorInfo(); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                }

                //Set pullup down release signals
                bool pullupDown1State = false;
                bool pullupDown2State = false;
                _axesComp.GetDO(AbsComp.DoSSigPullupDownRelease1, ref pullupDown1State, true);
                _axesComp.GetDO(AbsComp.DoSSigPullupDownRelease2, ref pullupDown2State, true);
                // Outputs are written only when they differ from the wanted state, release 1 on
                // and release 2 off.
                if (!pullupDown1State || pullupDown2State)
                {
                    stepOk = _axesComp.SetDO(AbsComp.DoSSigPullupDownRelease1, true);
                    stepOk &= _axesComp.SetDO(AbsComp.DoSSigPullupDownRelease2, false);
                    if (!stepOk) { result.AlarmInfo = $"{GetMoveToErrorInfo()} to {AbsComp.DoSSigPullupDownRelease1}=true and {AbsComp.DoSSigPullupDownRelease2}=false"; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                }

                //Return tip axis to zero
                loadTipSite = _axesComp.Axes.First(j => j == _axesComp.GetAxisByName(cAxis.PickupYaw)).GetPos();
                // The zeroing move runs only for positions above 0.01. Zero or negative positions
                // are left as they are.
                if (loadTipSite > 0 && Math.Abs(loadTipSite) > 1e-2)
                {
                    SetCurrentMoveAxisNames(new string[] { cAxis.Tips[0] });
                    stepOk = _axesComp.CombZMove(cAxis.Tips[0], 0, 100, true, 60);
                    if (!stepOk) { result.AlarmInfo = $"{GetMoveToErrorInfo()} {cAxis.Tips[0]}"; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                }

                //Return pullup down axis to zero
                loadTipSite = _axesComp.Axes.First(j => j == _axesComp.GetAxisByName(cAxis.PullupDown1)).GetPos();
                if (loadTipSite > 0 && Math.Abs(loadTipSite) > 1e-2)
                {
                    SetCurrentMoveAxisNames(new string[] { cAxis.PullupDown1 });
                    stepOk = _axesComp.CombZMove(cAxis.PullupDown1, 0, 100, true, 60);
                    if (!stepOk) { result.AlarmInfo = $"{GetMoveToErrorInfo()} {cAxis.PullupDown1}:{ParseResult()}"; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                }

                //Open tip left axles
                if (armIndex == 1)
                {
                    SetCurrentMoveAxisNames(new string[] { cAxis.Yaw });
                    stepOk = tipsComp.OpenTipLeftAxles(cAxis.Yaw);
                    if (!stepOk) { result.AlarmInfo = $"Failed to OpenTipLeftAxles {cAxis.Yaw}:{ParseResult()}"; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                }
                //Move above the load height
                SetCurrentMoveAxisNames(new string[] { cAxis.ArmID, cAxis.PullupClamp, cAxis.Pitch });
                // The arm first moves to StartLocalX/StartLocalY at 10 below the load height. For
                // example, with LoadZMm 50 it stops at 40.
                stepOk = _axesComp.CombAxisMove(cAxis.ArmID, cAxis.PullupClamp, cAxis.Pitch, param.StartLocalX, param.StartLocalY, param.LoadZMm - 10, 100, true);
                if (!stepOk) { result.AlarmInfo = GetCombAxisMoveError(); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                //Descend slowly to the load height
                SetCurrentMoveAxisNames(new string[] { cAxis.Pitch });
                // The last 10 to the load height are covered at speed 20, against 100 for the
                // other moves.
                stepOk = _axesComp.CombZMove(cAxis.Pitch, param.LoadZMm, 20, true, 60);
                if (!stepOk) { result.AlarmInfo = GetCombAxisMoveError(); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                //Upper
                SetCurrentMoveAxisNames(new string[] { cAxis.Pitch });
                // The arm rises back to the start height before the mount is checked again.
                stepOk = _axesComp.CombZMove(cAxis.Pitch, param.StartLocalZ, 100, true, 60);
                if (!stepOk) { result.AlarmInfo = GetMoveToErrorInfo(); return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                //check tip
                stepOk = tipsComp.CheckTipMound(cAxis.Yaw, true, ref error);
                if (!stepOk || !error) { result.AlarmInfo = GetCheckTipStateErrorInfo(); return result; }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // An exception becomes the alarm text, and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling the token stops the vacuum watch from being started if it has not run
                // yet; a task already running is not stopped by it, but no longer raises the alarm.
                lock (cts)
                {
                    // The lock pairs with the one in cpTest, so the watch's check-and-alarm cannot
                    // interleave with this cancel.
                    cts.Cancel();
                }
                try
                {
                    // Task.Dispose throws if the task has not completed. The empty catch keeps a
                    // still-running watch from failing the call.
                    if (cptest != null)
                        cptest.Dispose();
                }
                catch (Exception)
                {
                }

                // Logged on every exit path, including the early returns and the exception case.
                LogInfo($"LoadTips {result.ToJson()}");
            }
            #region inner methods
            void cpTest()
            {
                Hlog.Info(nameof(cpTest), "current task start");

                // Waits for the vacuum-on response on the vacuum sensor input. The outcome is
                // acted on only under the lock.
                bool vacuumOk = _axesComp.ResponseSG(new string[] { AbsComp.DiSSigVacuumSensor }, AbsComp.DiSSigVacuumOn);
                lock (cts)
                {
                    // An alarm is raised only if vacuum failed while LoadTip is still running.
                    // After the finally block has cancelled the token, a late failure is ignored.
                    if (!vacuumOk && !cts.IsCancellationRequested)
                    {
                        currentInterruptCammand = InterruptCammand.Alarm;
                        // Cancelling here marks the token, so the check above cannot raise the
                        // alarm a second time.
                        cts.Cancel();
                    }
                }

                Hlog.Info(nameof(cpTest), "current task end");
            }
            #endregion
        }

    }
}
