/*
 * Homes the vertical and gripper axes of one arm, with a sequence chosen by the machine Model.
 * HomeZ first refuses to run if the machine is disconnected, not initialized, emergency-stopped or
 * has an interrupt pending. It then turns the caller's arm id into a 1-based position in ArmIds
 * and drives the axes, tips and grippers components one step at a time. After most steps it calls
 * CheckAndResponseInterruptSignal so a pending interrupt can end the sequence. The first failing
 * step returns at once with a localized message, and the finally block then writes a homing
 * success or fail status to OrtmgrMsg.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region public members

        /// <summary>
        /// armId comes in as an id from ArmIds and is replaced below by its 1-based index, so every
        /// Get*Axis and GetGripperName call after that works on the index. The returned HxResult
        /// carries a localized message in Information. Only the guard failures and the Lite_Choice,
        /// T200 and fallback step failures set Result to Fail explicitly.
        /// </summary>
        public virtual HxResult HomeZ(int armId)
        {
            HxResult result = null;
            // The four guards below return before the try block, so the finally block does not run
            // for them and OrtmgrMsg keeps whatever it held before.
            if (!this.Connected)
            {
                result = new HxResult() { Information = this.GetConnectInfo(), Result = ResultType.Fail };
                return result;
            }
            // A homing request before initialization is rejected with a message instead of being
            // passed on to the drives.
            if (!this.isInitialize)
            {
                result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2001"), Result = ResultType.Fail };
                return result;
            }
            // An active emergency stop blocks all motion, including homing.
            if (this.isEMGStop)
            {
                result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2000"), Result = ResultType.Fail };
                return result;
            }
            // When an interrupt command is pending, the reason goes to OrtmgrMsg with the
            // command's name appended, and SetLanguage is called after it. Information is left
            // empty here, unlike the other guards.
            if (currentInterruptCammand != InterruptCammand.None)
            {
                OrtmgrMsg = Resource.PromptMessage.Instance().GetString("Db.Skat.2002") + currentInterruptCammand;
                SetLanguage();
                result = new HxResult() { Information = "", Result = ResultType.Fail };
                return result;
            }
            // stepOk holds the outcome of the most recent hardware call and is checked after each
            // one.
            bool stepOk = false;
            try
            {
                // Converts the id into a 1-based index within ArmIds. For example, if ArmIds is
                // {5, 7} and armId is 7, FindIndex gives 1 and armId becomes 2. An id not in the
                // list gives -1 + 1 = 0.
                armId = ArmIds.FindIndex(i => i == armId) + 1;
                var xAxis = _axesComp.GetArmXAxis(armId);
                // Rejects the call when the arm has no X axis or when the index is beyond ArmNum.
                // Either case fails before any motion starts.
                if (xAxis == null || armId > ArmNum)
                {
                    result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2009"), Result = ResultType.Fail };
                    return result;
                }
                // Called before any homing motion, with the gripper Up move type and true.
                Interrupt((int)DriverLib.GripperMoveType.Up, true);
                

                // Only these two models open the arms first. Each model branch below then calls
                // LockArms before it moves anything.
                if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                    _axesComp.OpenArms();

                // Starts empty. It is replaced with a one-element array before each HomeMove that
                // reports axis names in its failure message.
                string[] homeAxes = new string[] { };

                // For Choice, arm index 1 (and the unmatched index 0) only homes its X axis.
                // Higher arms run the full sequence: X home, tip check, gripper lift, Z home, P
                // home, gripper home.
                if (Model == ModelType.Choice)
                {
                    _axesComp.LockArms();
                    if (armId < 2)
                    {
                        stepOk = _axesComp.HomeMove(new string[] { xAxis });
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{DLL.Common.Instance().GetString("Db.Skat.15015")}:{xAxis}" };
                            return result;
                        }
                        // out result replaces result with the value
                        // CheckAndResponseInterruptSignal returns. On false that value is returned
                        // as it stands, which ends the sequence.
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        // The X axis is homed first on this arm as well, before any tip or gripper
                        // step.
                        stepOk = _axesComp.HomeMove(new string[] { xAxis });
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{DLL.Common.Instance().GetString("Db.Skat.15015")}:{xAxis}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        bool hasTip = false;
                        // CheckTipMound reports through its return value and through hasTip.
                        // DropTip runs when either the call fails or hasTip stays false.
                        stepOk = _tipsComp.CheckTipMound(new string[] { xAxis }, false, ref hasTip);
                        // A failed DropTip ends the sequence. If DropTip succeeds, the interrupt
                        // check runs and the sequence goes on to the gripper.
                        if (!stepOk || !hasTip)
                        {
                            stepOk = _tipsComp.DropTip();
                            if (!stepOk)
                            {
                                result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2003") };
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        // The gripper axis is read once here. Its ToolingPosition gives the lift
                        // target, and its OriginalPosition is used later as the WaitStop target.
                        var lockGripperAxis = GetGripperAxis(armId);
                        // The target sits 3 units above the tooling position. For example, a
                        // ToolingPosition of 12 gives a checkPos of 15.
                        float checkPos = lockGripperAxis.ToolingPosition + 3;
                        // The gripper axis name is registered with true before MoveGripper, and
                        // again later before WaitStop.
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.MoveGripper(GetGripperName(armId), checkPos, 100, 100, 10);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2011")}:{GetGripperAxis(armId).AxisName}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // The Z axis is homed only after the gripper has moved to checkPos. Each
                        // of the Z and P homes is checked separately, and a failure message names
                        // the axis involved.
                        homeAxes = new string[] { GetZAxis(armId) };
                        stepOk = _axesComp.HomeMove(homeAxes);
                        if (!stepOk)
                        {
                            // String.Join puts commas only between names, so a one-axis array
                            // gives the message text, a space, then that single axis name.
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2005")} {String.Join(",",homeAxes)}"};
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // The P axis is homed after Z, in a separate HomeMove call.
                        homeAxes = new string[] { GetPAxis(armId) };
                        stepOk =_axesComp.HomeMove(homeAxes);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information =$"{Resource.PromptMessage.Instance().GetString("Db.Skat.2005")} {String.Join(",", homeAxes)}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        var checkHomeAxis = lockGripperAxis;
                        // The gripper home here passes 60, and the WaitStop below also passes 60
                        // as its last argument. The Choice_SH branch uses 30 for both.
                        stepOk = _grippersComp.HomeGripper(GetGripperName(armId), 60);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2005")}:{GetGripperName(armId)}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        // Waits for the gripper to settle at the OriginalPosition read before the
                        // lift. A failure gives its own message, separate from the HomeGripper
                        // failure.
                        stepOk = _grippersComp.WaitStop(GetGripperName(armId),checkHomeAxis.OriginalPosition, 100, 0, 60);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2010") };
                            return result;
                        }
                    }
                }

                // The Choice block above is a separate if, so this chain is evaluated after it
                // too. A Choice model matches none of these tests and so also reaches the final
                // else.
                if (Model == ModelType.Choice_SH)
                {
                    _axesComp.LockArms();
                    if (armId < 2)
                    {
                        // Choice_SH homes the X axis through the tips component's HomeZ instead of
                        // through the axes component's HomeMove. The outcome is the same kind of
                        // pass or fail check.
                        stepOk = _tipsComp.HomeZ(new string[] { xAxis });
                        if (!stepOk) {
                            result = new HxResult() { Information = $"{DLL.Common.Instance().GetString("Db.Skat.15015")}:{xAxis}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        stepOk = _tipsComp.HomeZ(new string[] { xAxis });
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{DLL.Common.Instance().GetString("Db.Skat.15015")}:{xAxis}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        bool hasTip = false;
                        List<string> paxes = new List<string>();
                        // This overload also fills paxes, which is passed to DropTip below. A list
                        // that stays empty reaches DropTip empty.
                        stepOk = _tipsComp.CheckTipMound(new string[] { xAxis }, false, ref hasTip, ref paxes);
                        if (!stepOk || !hasTip)
                        {
                            // DropTip runs under the same rule as in the Choice branch: it is
                            // called when CheckTipMound fails or hasTip stays false.
                            stepOk = _tipsComp.DropTip(paxes);
                            if (!stepOk)
                            {
                                result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2003") };
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                        var lockGripperAxis = GetGripperAxis(armId);
                        float checkPos = lockGripperAxis.ToolingPosition + 3;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.MoveGripper(GetGripperName(armId), checkPos, 100, 100, 10);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2011")}:{GetGripperAxis(armId).AxisName}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        homeAxes = new string[] { GetZAxis(armId) };
                        stepOk = _axesComp.HomeMove(homeAxes);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2005")} {String.Join(",", homeAxes)}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        homeAxes = new string[] { GetPAxis(armId) };
                        stepOk = _axesComp.HomeMove(homeAxes);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2005")} {String.Join(",", homeAxes)}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        var checkHomeAxis = lockGripperAxis;
                        // The gripper home and WaitStop in this branch pass 30 (30f for WaitStop)
                        // where the Choice branch passes 60.
                        stepOk = _grippersComp.HomeGripper(GetGripperName(armId), 30);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = $"{Resource.PromptMessage.Instance().GetString("Db.Skat.2005")}:{GetGripperName(armId)}" };
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.WaitStop(GetGripperName(armId),checkHomeAxis.OriginalPosition, 100, 0, 30f);
                        if (!stepOk)
                        {
                            result = new HxResult() { Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2010") };
                            return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice)
                {
                    // Arm index 1 only homes its Z axis. Any other index goes through the gripper
                    // path, which homes the P axis instead.
                    if (armId == 1)
                    {
                        _axesComp.LockArms();
                        stepOk = _axesComp.HomeMove(new string[] { GetZAxis(armId) });
                        if (!stepOk) {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2005");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        else
                        {
                            // This Success result is replaced by the one created after the model
                            // branches, so only the failure returns from this branch matter to the
                            // caller.
                            result = new HxResult() { Result = ResultType.Success };
                        }
                    }
                    else
                    {
                        _axesComp.LockArms();
                        // The pneumatic controls are switched off before the gripper is moved. The
                        // same call appears in the T200 and fallback gripper paths.
                        _grippersComp.TurnOffPneumaticControls();
                        var lockGripperAxis = GetGripperAxis(armId);
                        float checkPos = lockGripperAxis.ToolingPosition + 3;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.MoveGripper(GetGripperName(armId), checkPos, 100, 100, 10);
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2002");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // This gripper path homes only the P axis. It does not home Z or the
                        // gripper itself, and it has no WaitStop.
                        stepOk = _axesComp.HomeMove(new string[] { GetPAxis(armId) });
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2005");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                }
                else if (Model == ModelType.T200)
                {
                    // T200 follows the Lite_Choice layout, with arm index 1 homing Z and other
                    // indexes lifting the gripper and homing P. Only some of the failure messages
                    // differ.
                    if (armId == 1)
                    {
                        _axesComp.LockArms();
                        stepOk = _axesComp.HomeMove(new string[] { GetZAxis(armId) });
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2006");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        else
                        {
                            result = new HxResult() { Result = ResultType.Success };
                        }
                    }
                    else
                    {
                        _axesComp.LockArms();
                        _grippersComp.TurnOffPneumaticControls();
                        var lockGripperAxis = GetGripperAxis(armId);
                        float checkPos = lockGripperAxis.ToolingPosition + 3;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.MoveGripper(GetGripperName(armId), checkPos, 100, 100, 10);
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2002");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        stepOk = _axesComp.HomeMove(new string[] { GetPAxis(armId) });
                        if (!stepOk)
                        {
                            result = new HxResult();
                            // A P-axis home failure in T200 uses a different message key from the
                            // matching step in Lite_Choice.
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2007");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                }
                else
                {
                    // The fallback is reached by any Model not matched in the chain above,
                    // including Choice. Indexes below 3, including 0, home only their Z axis.
                    if (armId<3)
                    {
                        _axesComp.LockArms();
                        stepOk = _axesComp.HomeMove(new string[] { GetZAxis(armId) });
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2007");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        else
                        {
                            result = new HxResult() { Result = ResultType.Success };
                        }
                    }
                    else
                    {
                        // Indexes 3 and above lift the gripper, home Z, then home the gripper and
                        // wait for it to stop. Only the gripper lift is followed by an interrupt
                        // check.
                        _axesComp.LockArms();
                        _grippersComp.TurnOffPneumaticControls();
                        var lockGripperAxis = GetGripperAxis(armId);
                        float checkPos = lockGripperAxis.ToolingPosition + 3;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.MoveGripper(GetGripperName(armId), checkPos, 100, 100, 10);
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2002");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        // A Z home failure here uses its own message key. The gripper home and
                        // WaitStop failures below reuse the message from the gripper lift failure.
                        stepOk = _axesComp.HomeMove(new string[] { GetZAxis(armId) });
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2008");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        // HomeGripper and WaitStop pass 60 here, the same values as in the Choice
                        // branch.
                        stepOk = _grippersComp.HomeGripper(GetGripperName(armId), 60);
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2002");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        var checkHomeAxis = lockGripperAxis;
                        SetCurrentMoveAxisNamesOfGripper(new string[] { GetGripperAxis(armId).AxisName }, true);
                        stepOk = _grippersComp.WaitStop(GetGripperName(armId), checkHomeAxis.OriginalPosition, 100, 0, 60);
                        if (!stepOk)
                        {
                            result = new HxResult();
                            result.Information = Resource.PromptMessage.Instance().GetString("Db.Skat.2002");
                            result.Result = ResultType.Fail;
                            return result;
                        }
                    }
                }
                // Reached only when every step of the selected branch has passed. It replaces any
                // result set inside the branches.
                result = new HxResult() { Result = ResultType.Success };
                return result;
            }
            catch (Exception ex)
            {
                // Any exception from the hardware calls becomes a result with the exception's full
                // text in Information. Result is not set to Fail here.
                result = new HxResult() { Information = ex.ToString() };
                return result;
            }
            finally
            {
                // Runs for every return inside the try, including the exception path. Each of
                // those paths assigns result before leaving, so result.Result can be read here.
                // The homing status is the homing text followed by the success text or the fail
                // text.
                OrtmgrMsg = Resource.PromptMessage.Instance().GetString("Db.HomingArm") + (result.Result == ResultType.Success ? Resource.PromptMessage.Instance().GetString("Db.Success") : Resource.PromptMessage.Instance().GetString("Db.Fail"));
            }
        }

        #endregion
    }
}
