/*
 * Runs one pick cycle and reports the outcome as an HxResult. It first checks the connection,
 * initialization, homing, emergency stop, the axis sets and the requested coordinates. It then
 * drives the axes and grippers step by step: open and center the grippers, move the shaker and Z
 * axes to zero when their targets are positive, switch two outputs, travel in XY, descend to TopZ,
 * close, and retract to RetractZ. Each step checks its own success and the interrupt signal, and
 * any failure returns early with a Fail result and an alarm message. A background task runs the
 * right gripper's sensor check during the motion, and the finally block cancels and awaits it,
 * disposes its token source and logs the result.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {

        /// <summary>
        /// Each call is one synchronous pick. Every exit path returns the same result object, and
        /// the finally block runs its cleanup and logging even when a precondition fails before any
        /// motion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Pick(GripTransportMParam param)
        {
            #region local variable

            CancellationTokenSource cancelSource = null;

            SetLanguage();
            // The result starts as Fail and becomes Success only after the final in-hand check, so
            // every early return reports failure with an AlarmInfo message.
            HxResult results = new HxResult() { Information = "Pick", Result = ResultType.Fail };
            bool stepOk = false;
            bool pickResult = false;
            Task moveGripper = null;
            bool shakeOUpPos = false;
            bool shakeCUpPos = false;
            // Allocated before the try so that the finally block always has a token source to
            // cancel and dispose. The background sensor task started later is bound to its token.
            cancelSource = new CancellationTokenSource();
            // Clears the static interrupt command at the start of each pick; the field is static,
            // so every MachineBase instance shares it.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            #endregion

            CommonUtils.Diagnostic.Logger.Log($"update result! input param : {param.ToJsonString()}");

            try
            {
                #region check condition
                // Preconditions run in order and stop at the first failure: connection,
                // initialization, homing, then emergency stop. None of them moves an axis.
                if (!Connected)
                {
                    results.AlarmInfo = GetConnectInfo();
                    return results;
                }

                if (!isInitialize)
                {
                    results.AlarmInfo = "Please Initialize !";
                    return results;
                }
                if (!isHome)
                {
                    results.AlarmInfo = "Please return to origin !";
                    return results;
                }
                if (isEMGStop)
                {
                    results.AlarmInfo = "EMG : on !";
                    return results;
                }

                // Each required axis set must resolve from _axesComp. A missing one ends the pick
                // with mConnectInfo as the alarm, still before any motion is commanded.
                AxisSet posAxes = _axesComp.GetAxisSet((int)FfuCollectionName.PrePosZ);
                if (posAxes == null)
                {
                    results.AlarmInfo = mConnectInfo;
                    return results;
                }
                AxisSet posShaKeTop = _axesComp.GetAxisSet((int)FfuCollectionName.ShakerTop);

                if (posShaKeTop == null)
                {
                    results.AlarmInfo = mConnectInfo;
                    return results;
                }

                AxisSet posShaKeCenter = _axesComp.GetAxisSet((int)FfuCollectionName.ShakerCenter);

                if (posShaKeCenter == null)
                {
                    results.AlarmInfo = mConnectInfo;
                    return results;
                }

                AxisSet posShaKeLeft = _axesComp.GetAxisSet((int)FfuCollectionName.ShakerLeft);
                if (posShaKeLeft == null)
                {
                    results.AlarmInfo = mConnectInfo;
                    return results;
                }

                AxisSet posShaKeRight = _axesComp.GetAxisSet((int)FfuCollectionName.ShakerRight);
                if (posShaKeRight == null)
                {
                    results.AlarmInfo = mConnectInfo;
                    return results;
                }
                // RetractZ may equal TopZ but not exceed it; for example, RetractZ 10 with TopZ 5
                // is rejected here.
                if (GetRetractZ(param) > GetTopZ(param))
                {
                    results.AlarmInfo = "RetractZ must be less than TopZ";
                    return results;
                }

                HXAxis shakerLeftAxis = (HXAxis)_axesComp.GetAxis((int)FfuCollectionName.ShakerLeft);
                HXAxis shakerRightAxis = (HXAxis)_axesComp.GetAxis((int)FfuCollectionName.ShakerRight);
                // When X is under 130 and Y is under 200, the pick also requires isShakerInPickPos
                // and left and right shaker targets within 0.1 of each other. For example, X 100
                // and Y 150 with targets 12.3 and 12.0 differ by 0.3 and are refused. Outside that
                // region this check is skipped.
                if (GetPickX(param) < 130 && GetPickY(param) < 200 && (!isShakerInPickPos || Math.Abs(shakerRightAxis.TargetPos - shakerLeftAxis.TargetPos) > 0.1f))
                {
                    results.AlarmInfo = "Can't pick because position relative to back Gripper !";
                    return results;
                }
                var posGrippers = new List<AxisPos>();
                HXGripper gripper = _grippersComp.GetGripper(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight));
                var showkerHeight = GetShakeHeight(param);
                // The close target is the shake height minus the gripper height minus twice the
                // pick offset, e.g. 50 - 30 - 2*2 = 16. When the shake height is not above the
                // gripper height, the gripper's pick height is subtracted instead.
                float gripCloseTarget = showkerHeight > GetGripperHeight(gripper) ? showkerHeight - GetGripperHeight(gripper) - GetPickOffsetZ(param) * 2: showkerHeight - GetGripperPickHeight(gripper) - GetPickOffsetZ(param) * 2;
                posGrippers.Add(new AxisPos(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight), gripCloseTarget));
                // The center gripper width is range-checked only when GetGripperCount returns more
                // than 1; otherwise only the close target is validated.
                if (GetGripperCount(gripper) > 1) posGrippers.Add(new AxisPos(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerCenter), GetGripperWidth(param)));
                // results is passed in and received back through the out parameter; on false, that
                // returned object goes straight back to the caller.
                if (!CheckGripperPosIsInRange(posGrippers, results, out results)) return results;

                #endregion

                #region move axis z to prepickpos

                var posAxis = new List<AxisPos>();

                posAxis.Add(new AxisPos(_axesComp.GetAxisName((int)FfuCollectionName.PrePosX), GetPickX(param)));
                posAxis.Add(new AxisPos(_axesComp.GetAxisName((int)FfuCollectionName.PrePosY), GetPickY(param)));
                // TopZ and RetractZ are both entered under the PrePosZ name, so each value is
                // checked against the same Z axis range, alongside the pick X and Y.
                posAxis.Add(new AxisPos(_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ), GetTopZ(param)));
                posAxis.Add(new AxisPos(_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ), GetRetractZ(param)));

                if (!CheckAxisPosIsInRange(posAxis, results, out results)) return results;

                // This background task, bound to cancelSource.Token, runs the right gripper's
                // in-gripping sensor check while the motion steps proceed. The finally block
                // cancels and waits for it, so the method does not return until the task has
                // ended.
                moveGripper = Task.Factory.StartNew(() =>
                {
                    bool inGripping = false;
                    _grippersComp.CheckGripperSensorInGripping(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight), true, ref inGripping, true, cancelSource.Token);
                }, cancelSource.Token);
                // Pre-motion hand check, called with the second argument false; both the return
                // value and pickResult must be true to continue. The same method is called with
                // true after the retract to confirm the pick.
                stepOk = _grippersComp.CheckObjectInHand(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight), false, ref pickResult, true);
                if (!stepOk || !pickResult)
                {
                    results.AlarmInfo = "operation is interrupt";
                    return results;
                }

                // The left axis TargetPos serves as the gripper's current opening for the
                // comparison below.
                var leftAxis = _grippersComp.Axes.First(v => v.AxisId == (int)AXISID.LEFT);
                float leftPos = leftAxis.TargetPos;
                showkerHeight = GetShakeHeight(param);
                // Open target before the pick. It mirrors gripCloseTarget but adds twice the offset instead of
                // subtracting it, e.g. 50 - 30 + 2*2 = 24. The gripper therefore starts 4*offset
                // wider than where it closes.
                float gripOpenTarget = showkerHeight > GetGripperHeight(gripper) ? showkerHeight - GetGripperHeight(gripper) + GetPickOffsetZ(param) * 2 : showkerHeight - GetGripperPickHeight(gripper) + GetPickOffsetZ(param) * 2;
                // The gripper is opened only when its current target differs from gripOpenTarget by more than
                // 0.1, which avoids a redundant move.
                if (Math.Abs(leftPos - gripOpenTarget) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight) }, true);
                    stepOk = _grippersComp.MoveTo(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight), gripOpenTarget, (int)GetPickZSpeed(param), 100, 60);

                    if (!stepOk)
                    {
                        results.AlarmInfo = "operation is failed.";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }

                // The center axis is read from _grippersComp2, and the center gripper is moved to
                // 0 through _grippersComp2 whenever its target is more than 0.1 away from 0.
                var centerAxis = _grippersComp2.Axes.First(v => v.AxisId == (int)AXISID.CENTER);
                float centerPos = centerAxis.TargetPos;
                if (Math.Abs(centerPos) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp.GetGripperName((int)FfuCollectionName.ShakerCenter) }, true);
                    stepOk = _grippersComp2.MoveTo(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerCenter), 0, 100, 0, 10);

                    if (!stepOk)
                    {
                        results.AlarmInfo = "operation is failed.";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }

                // The shaker top is moved to 0 only when its target is positive and beyond 0.01; a
                // zero or negative target skips the move. The shaker center block (SOLT7) and the
                // PrePosZ block (via SOLT5) below use the same test.
                float shakerTopPos = _axesComp.Axes.First(v => v.AxisId == (int)AXISID.SOLT1).TargetPos;

                if (shakerTopPos > 0 && Math.Abs(shakerTopPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { _axesComp.GetAxisName((int)FfuCollectionName.ShakerTop) }, true);

                    stepOk = _axesComp.MoveTo(_axesComp.GetAxisName((int)FfuCollectionName.ShakerTop), 0, 100, true, 60);
                    if (!stepOk)
                    {
                        results.AlarmInfo = $"{AlarmPrefix}operation is failed.{_axesComp.GetAxisName((int)FfuCollectionName.ShakerTop)}";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }

                float shakerCenterPos = _axesComp.Axes.First(v => v.AxisId == (int)AXISID.SOLT7).TargetPos;
                if (shakerCenterPos > 0 && Math.Abs(shakerCenterPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { _axesComp.GetAxisName((int)FfuCollectionName.ShakerCenter) }, true);
                    stepOk = _axesComp.MoveTo(_axesComp.GetAxisName((int)FfuCollectionName.ShakerCenter), 0, 100, true, 60);
                    if (!stepOk)
                    {
                        results.AlarmInfo = $"{AlarmPrefix}operation is failed.{_axesComp.GetAxisName((int)FfuCollectionName.ShakerCenter)}";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }
                // Reads both outputs into local flags. The write below runs when the first is off
                // or the second is on, and it switches the first on and the second off.
                _axesComp.GetDO("DO192099", ref shakeOUpPos, true);
                _axesComp.GetDO("DO192125", ref shakeCUpPos, true);
                if (!shakeOUpPos || shakeCUpPos)
                {
                    stepOk = _axesComp.ChangeDO("DO192099", true);
                    // Both writes are issued even if the first fails, because &= does not
                    // short-circuit; a failure of either one aborts the pick.
                    stepOk &= _axesComp.ChangeDO("DO192125", false);

                    if (!stepOk)
                    {
                        results.AlarmInfo = $"{AlarmPrefix}EFEM is stop, and has no permissions to operate !";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }


                // PrePosZ is taken to 0 based on the target of the SOLT5 axis, which runs before
                // the XY travel that follows.
                float tyupDownPos = _axesComp.Axes.First(v => v.AxisId == (int)AXISID.SOLT5).TargetPos;
                if (tyupDownPos > 0 && Math.Abs(tyupDownPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { _axesComp.GetAxisName((int)FfuCollectionName.PrePosZ) }, true);

                    stepOk = _axesComp.MoveTo(_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ), 0, 100, true, 60);
                    if (!stepOk)
                    {
                        results.AlarmInfo = $"{AlarmPrefix}operation is failed.{_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ)}";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }


               // When the HEIGTH axis target is more than 0.1 from zero, the ShakerCenter gripper
               // is driven to GetGripperWidth(param) through _grippersComp at the pick speed.
               var  heightAxis = _grippersComp.Axes.First(v => v.AxisId == (int)AXISID.HEIGTH);
                float heightPos = heightAxis.TargetPos;
                if (Math.Abs(heightPos) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp.GetGripperName((int)FfuCollectionName.ShakerCenter) }, true);
                    stepOk = _grippersComp.MoveTo(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerCenter), GetGripperWidth(param), (int)GetPickZSpeed(param), 0, 5);

                    if (!stepOk)
                    {
                        results.AlarmInfo = "operation is failed.";
                        return results;
                    }
                    if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                }

             
                // X and Y move together in one call to the pick position. This comes after the Z
                // step above and before the descent to TopZ.
                SetCurrentMoveAxisNames(new string[] { _axesComp.GetAxisName((int)FfuCollectionName.PrePosX), _axesComp.GetAxisName((int)FfuCollectionName.PrePosY) }, true);
                stepOk = _axesComp.MoveTo(_axesComp.GetAxisName((int)FfuCollectionName.PrePosX), _axesComp.GetAxisName((int)FfuCollectionName.PrePosY), GetPickX(param), GetPickY(param), 100, true);
                if (!stepOk)
                {
                    results.AlarmInfo = "operation is failed.";
                    return results;
                }
                if (!CheckAndResponseInterruptSignal(results, out results)) return results;

                SetCurrentMoveAxisNames(new string[] {_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ)}, true);
                // Lowers to TopZ at pick speed, then closes the gripper to gripCloseTarget with the configured
                // force.
                stepOk = _axesComp.MoveTo(_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ).ToString(), GetTopZ(param), (int)GetPickZSpeed(param), true, 60);
                if (!stepOk)
                {
                    results.AlarmInfo = "operation is failed.";
                    return results;
                }
                if (!CheckAndResponseInterruptSignal(results, out results)) return results;

                // Closing uses the gripCloseTarget computed and range-checked during the
                // preconditions, so the value that was checked is the value that is commanded.
                SetCurrentMoveAxisNamesOfGripper(new string[] { _grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight) }, true);
                stepOk = _grippersComp.MoveTo(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight), gripCloseTarget, (int)GetPickZSpeed(param), GetPickAndPlaceForce(param), 60);

                if (!stepOk)
                {
                    results.AlarmInfo = "operation is failed.";
                    return results;
                }
                if (!CheckAndResponseInterruptSignal(results, out results)) return results;

                SetCurrentMoveAxisNames(new string[] { _axesComp.GetAxisName((int)FfuCollectionName.PrePosZ) }, true);
                // Retracts to RetractZ at half the pick speed, truncated by the int cast: a pick
                // speed of 45 gives 22.
                stepOk = _axesComp.MoveTo(_axesComp.GetAxisName((int)FfuCollectionName.PrePosZ).ToString(), GetRetractZ(param), (int)(GetPickZSpeed(param) * 0.5f), true, 60);
                if (!stepOk)
                {
                    results.AlarmInfo = "operation is failed.";
                    return results;
                }
                if (!CheckAndResponseInterruptSignal(results, out results)) return results;
                #endregion

                // Final confirmation that the object is held. Only after it passes does the result
                // become Success and isGriped get set.
                stepOk = _grippersComp.CheckObjectInHand(_grippersComp.GetGripperName((int)FfuCollectionName.ShakerRight), true, ref pickResult, true);
                if (!stepOk || !pickResult)
                {
                    results.AlarmInfo = "operation is interrupt";
                    return results;
                }
                results.Result = ResultType.Success;
                isGriped = true;
                return results;
            }
            catch (Exception e)
            {
                // Any exception becomes a Fail result with the full exception text as the alarm,
                // instead of propagating to the caller.
                results.AlarmInfo = e.ToString();
                return results;
            }
            finally
            {
                // Cancels the sensor task before waiting on it. Waiting on a cancelled task
                // throws, and the empty catch absorbs that so cleanup still reaches Dispose and
                // the log.
                cancelSource?.Cancel();
                try
                {
                    if (moveGripper != null)
                    {
                        moveGripper.Wait();
                    }
                }
                catch (Exception) { }
                cancelSource?.Dispose();

                // Logs the final result as JSON on every exit path, including early precondition
                // returns.
                CommonUtils.Diagnostic.Logger.Log($"状态参数设置，update result : {results.ToJsonString()}");
            }
        }
    }

}
