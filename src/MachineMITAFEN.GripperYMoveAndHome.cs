/*
 * Implements a relative move of an arm's Y axis and three homing commands for the same arm's
 * manipulator, grip and rotate axes. Every method follows one sequence: it builds a result that
 * defaults to failure and clears the pending interrupt command. It then rejects the call when the
 * machine is disconnected, uninitialized or in emergency stop, and maps the caller's arm id to a
 * position-based id used to fetch the arm's AxisSet. It may run SetControlEnabled on a background
 * task while the motion runs. Finally it cancels and awaits that task and logs the result as JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DriverLibrary;
using DriverManager;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN
    {
        /// <summary>
        /// y-移动增量
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override HxResult GripperYMoveRelative(float distance, int armId = 0)
        {
            SetLanguage();
            // Starting as Fail means every early return below reports failure without further
            // setup; only the final step flips it to Success.
            HxResult hxResult = new HxResult { Information = DriverLib.Engine.Properties.Resources.YMoveR + ("GripperYMoveRelative" + distance), Result = ResultType.Fail };
            // Cleared before any checks so an interrupt left over from a previous command does not
            // carry into this one.
            currentInterruptCammand = InterruptCammand.None;
            // Its token is handed to the background task and cancelled in finally.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            Task task = null;
            DriverManager.LogHelper.Info("GripperYMoveRelative distance:" + distance);
            try
            {
                // The guards run in this order, so a disconnected machine reports the connection
                // info even if it is also uninitialized or in emergency stop.
                if (!Connected) { hxResult.AlarmInfo = GetConnectInfo(); return hxResult; }
                if (!isInitialize) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.InitializeFirst; return hxResult; }
                if (isEMGStop) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.EMGAlarmInfo; return hxResult; }

                // The id becomes its position in ArmIds plus one, so the first entry maps to 1 and
                // the third to 3. An id absent from ArmIds gives FindIndex -1 and therefore 0.
                armId = ArmIds.FindIndex(aid => aid == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                // A null set means the mapped id has no configured axes, which is reported as a
                // missing instrument.
                if (axisSet == null) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.NoFoundInstrument; return hxResult; }
                HXAxis yAxis = _axesComp.GetAxis(axisSet.Y);

                List<AxisPos> axesPos = new List<AxisPos>();
                // The absolute target is the current position plus the increment, for example 100
                // + (-20) = 80, and only that target is range-checked.
                axesPos.Add(new AxisPos(axisSet.Y, yAxis.dPosition + distance));
                // The check writes its own result into hxResult through the out parameter, so on
                // failure the returned object carries its alarm text.
                if (!CheckAxisPosIsInRange(axesPos, hxResult, out hxResult)) return hxResult;

                // The token only stops the task if cancellation happens before it starts. A
                // SetControlEnabled call already running is not interrupted, which is why finally
                // waits for it.
                if (IsControlEnableInPause)
                    task = Task.Factory.StartNew(() => SetControlEnabled(), cancellationTokenSource.Token);
                // The Y axis is registered as the moving axis before RMove is issued.
                SetCurrentMoveAxisNames(new string[] { axisSet.Y }, true);
                bool moveOk = _axesComp.RMove(axisSet.Y, distance, 30, true);
                // A false return from RMove is turned into the Y-move failure alarm rather than an
                // exception.
                if (!moveOk) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.YMoveRFail; return hxResult; }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes into AlarmInfo while
                // Result stays Fail.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Cancel runs on every exit path, including the early returns, so a task that has
                // not started yet never runs.
                cancellationTokenSource.Cancel();
                try
                {
                    // Waiting keeps the method from returning while SetControlEnabled is still
                    // running on another thread.
                    if (task != null)
                        task.Wait();
                }
                catch (Exception ex) { }
                // Because finally runs after the return value is chosen but shares the same
                // object, the logged JSON shows the final Result and AlarmInfo.
                DriverManager.LogHelper.Info("GripperYMoveRelative:" + JsonConvert.SerializeObject(hxResult));
            }
        }

        /// <summary>
        /// ManipulatorHome
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperHome(int armId = 0)
        {
            SetLanguage();
            HxResult hxResult = new HxResult { Information = DriverLib.Engine.Properties.Resources.ManipulatorHome + ("GripperHome" + armId), Result = ResultType.Fail };
            currentInterruptCammand = InterruptCammand.None;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            Task task = null;
            DriverManager.LogHelper.Info("GripperHome armId:" + armId);
            try
            {
                if (!Connected) { hxResult.AlarmInfo = GetConnectInfo(); return hxResult; }
                if (!isInitialize) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.InitializeFirst; return hxResult; }
                if (isEMGStop) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.EMGAlarmInfo; return hxResult; }

                armId = ArmIds.FindIndex(aid => aid == armId) + 1;

                // The mapped id, not the caller's id, selects the component: id 4 uses
                // _grippersComp and every other value, including 0 for an unknown arm, uses
                // _grippersComp2.
                GrippersComp grippersComp = armId == 4 ? _grippersComp : _grippersComp2;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.NoFoundInstrument; return hxResult; }

                if (IsControlEnableInPause)
                    task = Task.Factory.StartNew(() => SetControlEnabled(), cancellationTokenSource.Token);
                // Homes only the manipulator axis of the arm's AxisSet; a false return becomes the
                // manipulator-home failure alarm.
                bool homeOk = grippersComp.GoHome(axisSet.Manipulator, 60);
                if (!homeOk) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.ManipulatorHomeFail; return hxResult; }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                cancellationTokenSource.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception ex) { }
                DriverManager.LogHelper.Info("GripperHome:" + JsonConvert.SerializeObject(hxResult));
            }
        }

        /// <summary>
        /// GripperGrabHome
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperGrabHome(int armId = 0)
        {
            SetLanguage();
            // The description text is the same as in GripperHome, so log entries for both commands
            // carry the same Information.
            HxResult hxResult = new HxResult { Information = DriverLib.Engine.Properties.Resources.ManipulatorHome + ("GripperHome" + armId), Result = ResultType.Fail };
            currentInterruptCammand = InterruptCammand.None;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            Task task = null;
            DriverManager.LogHelper.Info("GripperGrabHome armId:" + armId);
            try
            {
                if (!Connected) { hxResult.AlarmInfo = GetConnectInfo(); return hxResult; }
                if (!isInitialize) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.InitializeFirst; return hxResult; }
                if (isEMGStop) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.EMGAlarmInfo; return hxResult; }

                armId = ArmIds.FindIndex(aid => aid == armId) + 1;
                // Same component choice as GripperHome: mapped id 4 selects _grippersComp,
                // anything else _grippersComp2.
                GrippersComp grippersComp = armId == 4 ? _grippersComp : _grippersComp2;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.NoFoundInstrument; return hxResult; }

                if (IsControlEnableInPause)
                    task = Task.Factory.StartNew(() => SetControlEnabled(), cancellationTokenSource.Token);
                // Differs from GripperHome only in homing the GripperGrip axis instead of the
                // manipulator axis, and it reports failure with the same alarm.
                bool homeOk = grippersComp.GoHome(axisSet.GripperGrip, 60);
                if (!homeOk) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.ManipulatorHomeFail; return hxResult; }

                hxResult.Result = ResultType.Success;
                return hxResult; ;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                cancellationTokenSource.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception ex) { }
                DriverManager.LogHelper.Info("GripperGrabHome:" + JsonConvert.SerializeObject(hxResult));
            }
        }

        /// <summary>
        /// GripperRotateHome
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperRotateHome(int armId = 0)
        {
            SetLanguage();
            HxResult hxResult = new HxResult { Information = DriverLib.Engine.Properties.Resources.ManipulatorHome + ("GripperHome" + armId), Result = ResultType.Fail };
            currentInterruptCammand = InterruptCammand.None;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            Task task = null;
            DriverManager.LogHelper.Info("GripperHome armId:" + armId);
            try
            {
                if (!Connected) { hxResult.AlarmInfo = GetConnectInfo(); return hxResult; }
                if (!isInitialize) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.InitializeFirst; return hxResult; }
                if (isEMGStop) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.EMGAlarmInfo; return hxResult; }

                armId = ArmIds.FindIndex(aid => aid == armId) + 1;
                // Mapped id 4 selects _grippersComp and any other value selects _grippersComp2.
                GrippersComp grippersComp = armId == 4 ? _grippersComp : _grippersComp2;
                AxisSet axisSet = _axesComp.GetAxisSet(armId);
                if (axisSet == null) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.NoFoundInstrument; return hxResult; }

                if (IsControlEnableInPause)
                    task = Task.Factory.StartNew(() => SetControlEnabled(), cancellationTokenSource.Token);
                // Homes the GripperRotate axis. Success and failure are reported exactly as for
                // the other two homing commands, including the same failure alarm.
                bool homeOk = grippersComp.GoHome(axisSet.GripperRotate, 60);
                if (!homeOk) { hxResult.AlarmInfo = DriverLib.Engine.Properties.Resources.ManipulatorHomeFail; return hxResult; }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // As in the other methods, cancelling and then waiting guarantees no
                // SetControlEnabled task outlives the call.
                cancellationTokenSource.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception ex) { }
                DriverManager.LogHelper.Info("GripperHome:" + JsonConvert.SerializeObject(hxResult));
            }
        }
    }
}
