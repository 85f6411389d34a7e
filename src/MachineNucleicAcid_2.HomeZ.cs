/*
 * Homes one arm's Z axes and, for arms past the first, brings the rest of that arm to its home
 * state. HomeZ first checks the connection, initialization and emergency stop, then maps the
 * caller's arm id to a 1-based index through ArmIds. It homes the tip Z axes, and for higher arms
 * it also drops any mounted tips, raises the gripper Z, homes X and then Y, homes the gripper and
 * rotates it home. CheckAndResponseInterruptSignal runs after most steps and can end the call
 * early, and the finally block logs the serialized result on every exit.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DriverLib.Engine
{
	/// <summary>
	/// 水法机
	/// </summary>
	public partial class MachineNucleicAcid_2 : MachineBase
	{
        #region 机械臂归零


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            var arm = armId;
            List<string> dropTipNames = null;
            SetLanguage();
            // The result starts as a failure, so every early return reports Fail with a specific
            // AlarmInfo, and only the end of the try block sets Success.
            HxResult res = new HxResult { Information = paramsMouldError, Result = ResultType.Fail };

            bool ok = false;
            // A pending interrupt command is reset to None at entry, so this homing run does not
            // start with a leftover interrupt.
            if (IsInterruptRequested())
            {
                MachineBase.currentInterruptCammand = InterruptCammand.None;
            }
            WriteLog(string.Format("HomeZ start, arm: {0}", arm));

            try
            {
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = notInitializeError;
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = emgStopError;
                    return res;
                }

                // FindIndex returns -1 for an unknown id, which gives arm 0. With ArmIds {5, 7}
                // and armId 7, arm becomes 2. Arm 0 passes the arm > ArmNum test, so it is
                // rejected only if GetAxisSet(0) returns null.
                arm = ArmIds.FindIndex(p => p == armId) + 1;
                AxisSet axisSet = _axesComp.GetAxisSet(arm);
                if (axisSet == null || arm > ArmNum)
                {
                    res.AlarmInfo = armIdError;
                    res.Result = ResultType.Fail;
                    return res;
                }

                Interrupt(3, true, 30d);
                string[] axisNames = new string[0];
                _axesComp.ClearStop();

                // Arm 1 only homes its tip Z axes, while higher arms run the full sequence below.
                if (arm < 2)
                {
                    ok = _tipsComp.HomeZ(axisSet.TipZAxisNames);
                    if (!ok)
                    {
                        res.AlarmInfo = homeFailError.Replace("{0}", string.Join(",", axisSet.TipZAxisNames));
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                }
                else
                {
                    ok = _tipsComp.HomeZ(axisSet.TipZAxisNames);
                    if (!ok)
                    {
                        res.AlarmInfo = homeFailError.Replace("{0}", string.Join(",", axisSet.TipZAxisNames));
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;

                    bool noTip = false;
                    // CheckTipMound sets noTip and fills dropTipNames. Tips are dropped when the
                    // check fails or when noTip stays false.
                    ok = _tipsComp.CheckTipMound(axisSet.TipAxisNames, false, ref noTip, ref dropTipNames);
                    if (!ok || !noTip)
                    {
                        ok = _tipsComp.DropTip(dropTipNames);
                        if (!ok)
                        {
                            res.AlarmInfo = dropTipError;
                            return res;
                        }
                        if (!CheckAndResponseInterruptSignal(res, out res)) return res;
                    }

                    HXAxis gripperZ = _grippersComp.Axes.First(a => a.Name == axisSet.GripperZAxisName);
                    // The gripper Z target is 3 above its configured safe position, so a
                    // SafePosition of 10 gives 13.
                    float safeZ = gripperZ.SafePosition + 3f;
                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperZAxisName }, true);
                    ok = _grippersComp.MoveGripperZ(axisSet.GripperName, safeZ, 100, 100f, 10);
                    if (!ok)
                    {
                        res.AlarmInfo = moveFailError.Replace("{0}", axisSet.GripperZAxisName);
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;

                    // X and Y are homed only after the tips are dropped and the gripper Z is
                    // raised, and X is homed before Y.
                    axisNames = new string[] { axisSet.XAxis };
                    ok = _axesComp.HomeMove(axisNames);
                    if (!ok)
                    {
                        res.AlarmInfo = homeFailError.Replace("{0}", string.Join(",", axisNames));
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;

                    axisNames = new string[] { axisSet.YAxis };
                    ok = _axesComp.HomeMove(axisNames);
                    if (!ok)
                    {
                        res.AlarmInfo = homeFailError.Replace("{0}", string.Join(",", axisNames));
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;

                    // The rotate axis is looked up before the gripper is homed, because its
                    // HomePosition is the target of the final rotate move. First throws if no axis
                    // has that name, and the catch block turns the exception into the alarm text.
                    HXAxis gripperRotate = _grippersComp.Axes.First(a => a.Name == axisSet.GripperRotateAxis);
                    ok = _grippersComp.HomeGripper(axisSet.GripperName, 60);
                    if (!ok)
                    {
                        res.AlarmInfo = homeFailError.Replace("{0}", axisSet.GripperName);
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res)) return res;

                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperRotateAxis }, true);
                    // There is no interrupt check after this last move, so a successful rotate
                    // leads straight to Success.
                    ok = _grippersComp.MoveGripperRotate(axisSet.GripperName, gripperRotate.HomePosition, 100, 0f, 60);
                    if (!ok)
                    {
                        res.AlarmInfo = gripperRotateError;
                        return res;
                    }
                }

                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed axis lookup, is reported as alarm text while the
                // result stays Fail.
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // This runs for every return, including the early precondition failures.
                WriteLog("HomeZ end, result: " + JsonConvert.SerializeObject(res));
            }
        }
        #endregion
    }
}
