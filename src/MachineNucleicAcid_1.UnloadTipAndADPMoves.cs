/*
 * Runs four arm operations for this machine: a full tip unload with a robot arm, an in-place tip
 * unload on the Z arm, and relative moves of the Z axis and of the tip axis. Each method follows
 * the same frame. It sets the language, builds an HxResult that starts as Fail, clears the static
 * MachineBase.currentInterruptCammand, and refuses to act unless the machine is connected,
 * initialized and out of emergency stop. It then maps the caller's arm ID to a 1-based index and
 * may start a background order task, which the finally block cancels and waits on before logging
 * the result as JSON.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// 卸载枪头(机器人)
        /// </summary>
        /// <returns></returns>
        public override HxResult UnloadTip(UnloadTipsMParam param)
        {
            // Information records the call and its parameters up front, so both early returns and
            // the catch block report which request failed.
            this.SetLanguage();
            HxResult result = new HxResult()
            {
                Information = StringResource.Localize_Tag + "UnloadTip() " + (param.ToString()),
                Result = ResultType.Fail
            };

            bool isSuccess = true;
            Task waitCommandTask = null;

            CancellationTokenSource cancelSource = new CancellationTokenSource();
            // Clearing the shared interrupt command here means that
            // CheckAndResponseInterruptSignal only reacts to interrupts raised after this call
            // began.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Log.Write($"\r\n=======UnloadTip INTO======== \r\n{JsonConvert.SerializeObject(param)}");
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedInitialize;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedExitEMGStop;
                    return result;
                }

                // ArmIDs are looked up by position in ArmIds and shifted to 1-based; for example,
                // with ArmIds [3, 7] an ArmID of 7 gives index 1 and armId 2, while an ID missing
                // from the list gives 0.
                int armId = ArmIds.FindIndex(p => p == param.ArmID) + 1;

                var axisStr = _axesComp.GetAxis(armId);
                // This method checks the index against ArmNum as well as against a null axis set;
                // the other methods here only check for null.
                if (axisStr == null || armId > ArmNum)
                {
                    result.AlarmInfo = StringResource.Localize_ArmIDError;
                    return result;
                }

                // Runs before the A/Z and range checks, so it also happens on requests that are
                // rejected just after.
                MoveArmCoordSync(_axesComp, armId);//按轴同步

                // Rejected before any motion; param.A is used later both as the A axis target and
                // as the final Z height.
                if (param.A > param.Z)
                {
                    result.AlarmInfo = StringResource.Localize_FailWellNumberMore;
                    return result;
                }
                List<AxisPos> posSafes = new List<AxisPos>();
                posSafes.Add(new AxisPos(axisStr.GetAxisName(AxisType.X), param.X));
                posSafes.Add(new AxisPos(axisStr.GetAxisName(AxisType.Y), param.Y));
                posSafes.Add(new AxisPos(axisStr.GetAxisName(AxisType.Z), param.Z));
                // Only the X, Y and Z targets are range-checked here; A is not. On failure the
                // returned result carries whatever alarm the check wrote.
                if (!CheckAxisPosIsInRange(posSafes, result, out result)) return result;

                // Started only after all validation passes, and, unlike the other methods, without
                // checking IsControlEnableInPause. The token passed to StartNew only prevents the
                // action from starting if it is cancelled first; once running, GetControllerOrders
                // decides for itself when to return.
                waitCommandTask = Task.Factory.StartNew(new Action(GetControllerOrders), cancelSource.Token);

                //如果有Z轴则先移动Z轴至安全位置
                double currentZ = _axesComp.Axes.First(p => p.AxisName == axisStr.AxisZ.Name).CurrentPos;
                // Math.Round uses banker's rounding to a whole number, so Z is lifted only when it
                // is above 0.5; for example, 0.4 and 0.5 both round to 0 and are skipped, while
                // 0.6 rounds to 1 and triggers the move to 0.
                if (currentZ > 0 && Math.Round(currentZ) > 0.01f)
                {
                    SetCurrentMoveAxisNames(new string[] { axisStr.AxisZ.Name });
                    // Z goes to 0 first so that the later XY travel starts from that position
                    // instead of the current depth.
                    isSuccess = _axesComp.Move(axisStr.AxisZ.Name, 0, 100, true, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = StringResource.Localize_AxisRespond_Z_NoRespond;
                        return result;
                    }
                    // An interrupt check follows every motion step, so a pause or stop takes
                    // effect between steps rather than in the middle of one.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Despite its name, axisPosZ holds the current position of the A axis.
                double axisPosZ = _axesComp.Axes.First(p => p.AxisName == axisStr.AxisA.Name).CurrentPos;
                //先移动旋转轴至安全位置
                if (axisPosZ > param.A && Math.Round(axisPosZ - param.A) > 0.01f)
                {
                    SetCurrentMoveAxisNames(new string[] { axisStr.AxisA.Name });
                    isSuccess = _axesComp.Move(axisStr.AxisA.Name, param.A, 100, true, 60);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = StringResource.Localize_AxisRespond_Z_NoRespond;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //再移动XY轴
                SetCurrentMoveAxisNames(new string[] { axisStr.AxisX.Name, axisStr.AxisY.Name, axisStr.AxisZ.Name });
                // X, Y and Z move together to the target, after Z and A have already been brought
                // to their starting positions above.
                isSuccess = _axesComp.MoveToPostion(axisStr.AxisX.Name, axisStr.AxisY.Name, axisStr.AxisZ.Name,
                    param.X, param.Y, param.Z, 100, true);
                if (!isSuccess)
                {
                    result.AlarmInfo = StringResource.Localize_AxisRespond_XYZ_NoRespond;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // The tip axis is registered as the moving axis before the eject, just as each
                // axis group is registered before its own move.
                SetCurrentMoveAxisNames(new string[] { axisStr.AxisTips.Name });
                isSuccess = _tipsComp.UnloadTips(axisStr.AxisTips.Name);
                if (!isSuccess)
                {
                    result.AlarmInfo = StringResource.Localize_FailDropTip;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;


                // With HasPushTip, the head moves to the target plus the Setting pre-offsets on
                // each axis, using a speed argument of 30 instead of the 100 used elsewhere.
                if (param.HasPushTip)
                {
                    //卸载完枪头后Z往上移动
                    SetCurrentMoveAxisNames(new string[] { axisStr.AxisX.Name, axisStr.AxisY.Name, axisStr.AxisZ.Name });
                    isSuccess = _axesComp.MoveToPostion(axisStr.AxisX.Name, axisStr.AxisY.Name, axisStr.AxisZ.Name,
                        param.X + Setting.X_Pre_Offset, param.Y + Setting.Y_Pre_Offset, param.Z + Setting.Z_Pre_Offset, 30, true);
                    if (!isSuccess)
                    {
                        result.AlarmInfo = StringResource.Localize_AxisRespond_XYZ_NoRespond;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // 移动到安全高度
                SetCurrentMoveAxisNames(new string[] { axisStr.AxisZ.Name });
                // The closing Z move targets param.A, which the earlier check keeps at or below
                // param.Z.
                isSuccess = _axesComp.Move(axisStr.AxisZ.Name, param.A, 100, true, 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = StringResource.Localize_AxisRespond_Z_NoRespond;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                //检测枪头有无脱出
                bool isCheckPassed;
                // Passing false asks for the tip check to confirm the state after ejection. Both
                // the call and its out flag must succeed, and either failure is reported with the
                // same drop-tip message used when the eject itself fails.
                isSuccess = _tipsComp.CheckTipMound(axisStr.AxisTips.Name, false, out isCheckPassed);
                if (!isSuccess || !isCheckPassed)
                {
                    result.AlarmInfo = StringResource.Localize_FailDropTip;
                    return result;
                }
                // Success is set only here, after every motion, interrupt check and tip check has
                // passed; every other path leaves Result as Fail.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions, including from First when no axis name matches, become the full
                // exception text in AlarmInfo, and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every return path. Cancelling before Wait keeps a task that has not yet
                // started from running, and swallowing Wait's exception ensures the end-of-call
                // log line is always written.
                cancelSource.Cancel();
                try
                {
                    waitCommandTask?.Wait();
                }
                catch (Exception ex)
                {

                }
                Log.Write($"\r\n=======UnloadTip END======== result= \r\n{JsonConvert.SerializeObject(result)}");
            }
        }

        /// <summary>
        /// 卸载枪头(Z臂)
        /// </summary>
        /// <param name="channelId">通道索引</param>
        /// <returns></returns>
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            this.SetLanguage();
            // channelId is only logged; the unload below acts on the arm's single tip axis
            // whatever channels are passed.
            Log.Write($"\r\n=======ADPUnloadTip INTO======== ArmId= {armId},ChannelIds= \r\n{JsonConvert.SerializeObject(channelId)}");
            HxResult result = new HxResult()
            {
                Information = StringResource.Localize_Tag + $"ADPUnloadTip({StringResource.Localize_Arm}{armId})",
                Result = ResultType.Fail
            };
            Task waitCommandTask = null;
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedInitialize;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedExitEMGStop;
                    return result;
                }

                // The parameter is reused to hold the 1-based index; unlike UnloadTip, there is no
                // ArmNum bound check, only the null check that follows.
                armId = ArmIds.FindIndex(p => p == armId) + 1;
                var axisStr = _axesComp.GetAxis(armId);
                if (axisStr == null)
                {
                    result.AlarmInfo = StringResource.Localize_ArmIDError;
                    return result;
                }
                // The background order task runs only when IsControlEnableInPause is set;
                // otherwise waitCommandTask stays null and the finally block skips the wait.
                if (IsControlEnableInPause)
                    waitCommandTask = Task.Factory.StartNew( new Action( GetControllerOrders), cancelSource.Token);
                SetCurrentMoveAxisNames(new string[] { axisStr.AxisTips.Name });
                // Ejects the tips where the arm currently stands, with no positioning, no
                // interrupt check and no tip-presence check afterwards.
                bool isSuccess = _tipsComp.UnloadTips(axisStr.AxisTips.Name);
                if (!isSuccess)
                {
                    result.AlarmInfo = StringResource.Localize_FailDropTip;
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
                cancelSource.Cancel();
                try
                {
                    waitCommandTask?.Wait();
                }
                catch (Exception ex)
                {

                }
                Log.Write($"\r\n=======ADPUnloadTip END======== result= \r\n{JsonConvert.SerializeObject(result)}");
            }
        }

        /// <summary>
        /// 升降臂移动指定距离(Z臂)
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance"></param>
        /// <param name="channelId"></param>
        /// <returns></returns>
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            this.SetLanguage();
            Log.Write($"\r\n=======ADPZMoveRelative INTO======== ArmId= {armId},distance={distance}");
            HxResult result = new HxResult()
            {
                Information = StringResource.Localize_Tag + $"ADPZMoveRelative({StringResource.Localize_Arm}{armId})",
                Result = ResultType.Fail
            };
            Task waitCommandTask = null;
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedInitialize;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedExitEMGStop;
                    return result;
                }
                armId = ArmIds.FindIndex(p => p == armId) + 1;
                var axisSetZ  = _axesComp.GetAxis(armId);
                if (axisSetZ == null)
                {
                    result.AlarmInfo = StringResource.Localize_ArmIDError;
                    return result;
                }
                // First throws if no axis carries the arm's Z name, and the catch block then
                // reports the exception text.
                var axisZ = _axesComp.Axes.First(p => p.AxisName == axisSetZ.AxisZ.Name);
                List<AxisPos> posSafes = new List<AxisPos>();
                // The target is absolute, built from the current position: for example, Z at 20
                // with distance -5 gives 15.
                float targetZ = (float)(axisZ.CurrentPos + distance);
                posSafes.Add(new AxisPos(axisSetZ.AxisZ.Name, targetZ));

                // The computed absolute target, not the distance, is what is range-checked, so an
                // out-of-range result is rejected before any motion.
                if (!CheckAxisPosIsInRange(posSafes, result, out result))
                    return result;
                if (IsControlEnableInPause)
                    waitCommandTask = Task.Factory.StartNew( new Action( GetControllerOrders), cancelSource.Token);

                SetCurrentMoveAxisNames(new string[] { axisSetZ.AxisZ.Name });
                // A single Z move with a speed argument of 30 and no timeout argument; no
                // interrupt check follows it.
                bool isSuccess = _axesComp.Move(axisSetZ.AxisZ.Name, targetZ,30,true);
                if (!isSuccess)
                {
                    result.AlarmInfo = StringResource.Localize_FailZMove;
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
                cancelSource.Cancel();
                try
                {
                    waitCommandTask?.Wait();
                }
                catch (Exception ex)
                {

                }
                Log.Write($"\r\n=======ADPZMoveRelative END======== result= \r\n{JsonConvert.SerializeObject(result)}");
            }
        }
       
        /// <summary>
        /// 升降臂移动指定距离(枪头臂)
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="distance"></param>
        /// <param name="channelId"></param>
        /// <returns></returns>
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            this.SetLanguage();
            Log.Write($"\r\n=======ADPSMoveRelative INTO======== ArmId= {armId},distance={distance}");
            HxResult result = new HxResult()
            {
                Information = StringResource.Localize_Tag + $"ADPSMoveRelative({StringResource.Localize_Arm}{armId})",
                Result = ResultType.Fail
            };
            Task waitOrdersTask = null;
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedInitialize;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = StringResource.Localize_FailNeedExitEMGStop;
                    return result;
                }
                armId = ArmIds.FindIndex(p => p == armId) + 1;
                var axisSetZ = _axesComp.GetAxis(armId);
                if (axisSetZ == null)
                {
                    result.AlarmInfo = StringResource.Localize_ArmIDError;
                    return result;
                }
                // The tip axis is found by matching the tip name from the arm's axis set, and
                // First throws, which is caught below, if none matches.
                var tip = _tipsComp.TipsAll.First(p => p.TipName == axisSetZ.AxisTips.Name);
                float axisPosA = GetRealTipPos(tip);
                List<AxisPos> posSafes = new List<AxisPos>();
                // The absolute tip target is the current position plus distance, range-checked
                // through the tip-specific check instead of CheckAxisPosIsInRange.
                posSafes.Add(new AxisPos(axisSetZ.AxisTips.Name, axisPosA + distance));
                if (!CheckTipPosIsInRange(posSafes, result, out result))
                    return result;
                if (IsControlEnableInPause)
                    waitOrdersTask = Task.Factory.StartNew(new Action(WaitMachineStatus),cancelSource.Token);
                AlarmCodeType errCode = AlarmCodeType.None; ;
                bool isSuccess=false;
                // The sign of distance chooses the direction: a positive value aspirates by
                // distance, while zero or a negative value dispenses by its magnitude; for
                // example, -3 dispenses 3, and 0 dispenses 0.
                if (distance > 0)
                    isSuccess = _tipsComp.Aspirate(out errCode, axisSetZ.AxisTips.Name, distance, false, true);
                else
                    isSuccess = _tipsComp.Dispense(out errCode, axisSetZ.AxisTips.Name, -distance, 0, false);
                if (!isSuccess)
                {
                    // The error code returned by Aspirate or Dispense is passed on in AlarmCode
                    // alongside the generic move-failure text.
                    result.AlarmCode = errCode;
                    result.AlarmInfo = StringResource.Localize_FailSMove;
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
                cancelSource.Cancel();
                try
                {
                    waitOrdersTask?.Wait();
                }
                catch (Exception ex)
                {

                }
                Log.Write($"\r\n=======ADPSMoveRelative END======== result= \r\n{JsonConvert.SerializeObject(result)}");
            }
        }
    }
}
