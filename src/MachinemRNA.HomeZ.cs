/*
 * Homes the Z axis of one arm and reports the outcome as an HxResult that starts as a failure and
 * becomes a success only after every step passes. It refuses to run unless the machine is
 * connected, initialized and not in emergency stop, then turns the caller's arm id into a 1-based
 * position in ArmIds and looks up that arm's axis set. The first arm only homes Z. Any other arm
 * also checks for a tip and drops it when needed, lifts the gripper to a safe height, homes X and
 * R, homes the gripper and moves it back to its default position. After each motion step,
 * CheckAndResponseInterruptSignal may replace the result and end the sequence early.
 */
using DriverLib.Engine;
using DriverLibrary;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System;

namespace DriverLib.Engine
{
    /// <summary>
    /// mRNA系统
    /// </summary>
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// 【板块初始化】Z轴回零位
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            HxResult result = null;
            SetLanguage();
            // Starting as a failure means every early return below reports Fail without setting
            // Result again; only the line near the end of the try block switches it to Success.
            result = new HxResult() { Information = Resources.ExeFail, Result = ResultType.Fail };
            // Clears the static interrupt command shared through MachineBase before this sequence
            // starts, so the interrupt checks between steps begin from None.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            this._MotionComp.Log(string.Format(Resources.ExeStart, armId));
            try
            {
                // The checks run in this order, so a disconnected machine reports the connection
                // message even if it is also uninitialized or in emergency stop.
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                if (!this.isInitialize)
                {
                    result.AlarmInfo = Resources.MachineNotInit;
                    return result;
                }
                if (this.isEMGStop)
                {
                    result.AlarmInfo = Resources.EMGStop;
                    return result;
                }

                // Converts the id into a 1-based position. For example, with ArmIds {5, 7} and
                // armId 7, FindIndex gives 1 and the position is 2. An id absent from ArmIds
                // becomes 0.
                armId = this.ArmIds.FindIndex(i => i == armId) + 1; //取机械手需要回Z轴零位的序号

                AxisSet _axis = this._axesComp.GetAxis(armId); 
                // Rejects the call when no axis set exists for the position or when the position
                // exceeds ArmNum.
                if (_axis == null || armId > this.ArmNum)
                {
                    result.AlarmInfo = Resources.ArmIdErr;
                    result.Result = ResultType.Fail;
                    return result;
                }
                this.Interrupt(3, true, 30);

                //动作1：清除Abort标志位
                this._axesComp.ClearAbortFlag();

                //动作2：初始化待回零的轴名称
                string[] homeAxisNames = new string[] { };

                // Filled by CheckTipMound through its ref argument and then handed to DropTip.
                List<string> _needle = null;

                //动作3：进行Z轴回零位
                if (armId < 2) //1号机械手
                {
                    //执行Z轴回零位操作
                    this.setResult = this._tipsComp.HomeZ(_axis.Name);
                    // Only positions below 2 reach this branch, which homes Z and nothing else.
                    // Every other arm continues with the longer sequence in the else branch.
                    if (!this.setResult)
                    {
                        result.AlarmInfo = string.Format(Resources.MachineOperationFail, "取枪头Z轴归零", string.Join(",", _axis.Name));
                        return result;
                    }

                    //执行停顿,主要是判断是否有急停
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else //其余机械手
                {
                    //操作步骤1-Z轴回零位
                    this.setResult = this._tipsComp.HomeZ(_axis.Name);
                    if (!this.setResult)
                    {
                        result.AlarmInfo = string.Format(Resources.MachineOperationFail, "取枪头Z轴归零", string.Join(",", _axis.Name));
                        return result;
                    }

                    //执行停顿,主要是判断是否有急停
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    //操作步骤2-检查是否有枪头
                    bool _hasDocking = false;
                    // The tip is dropped when the check call itself fails or when it reports no
                    // docking through _hasDocking.
                    this.setResult = this._tipsComp.CheckTipMound(_axis.CarrierNeedles, false, ref _hasDocking, ref _needle);
                    if (!this.setResult || !_hasDocking)
                    {
                        //放枪头
                        this.setResult = this._tipsComp.DropTip(_needle);
                        if (!this.setResult)
                        {
                            result.AlarmInfo = Resources.DropTipFail;
                            return result;
                        }

                        //执行停顿,主要是判断是否有急停
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    //操作步骤3-取父轴安全位
                    HXAxis _armAxis = this._grippersComp.Axes.First(i => i.Name == _axis.ParentAxis);//父轴（就是Z轴的机械手轴）
                    // The lift target is the parent arm axis's SafeDefaultPos plus 3; a
                    // SafeDefaultPos of 50 gives 53. First throws if no axis matches ParentAxis,
                    // and the catch below turns that exception into AlarmInfo.
                    float _zSafeValue = _armAxis.SafeDefaultPos+3f;


                    //操作步骤4-夹爪抬升至安全位

                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { _axis.CarrierZ }, true);
                    // The preceding call registers CarrierZ as the moving gripper axis before the
                    // gripper is positioned.
                    this.setResult = this._grippersComp.SetPosition(_axis.CarrierGripper, _zSafeValue, 100, 100f, 10);
                    if (!this.setResult)
                    {
                        result.AlarmInfo = string.Format(Resources.MachineOperationFail, "取枪头Z轴归零", _axis.CarrierZ);
                        return result;
                    }

                    //执行停顿,主要是判断是否有急停
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;


                    //操作步骤5-让X轴回零位
                    homeAxisNames = new string[] { _axis.CarrierX };
                    // X is homed before R, each on its own with a separate failure message naming
                    // that axis.
                    this.setResult = this._axesComp.HomeMove(homeAxisNames);
                    if (!this.setResult)
                    {
                        result.AlarmInfo = string.Format(Resources.MachineOperationFail, "取枪头Z轴归零", string.Join(",", homeAxisNames));
                        return result;
                    }
                    //执行停顿,主要是判断是否有急停
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    //操作步骤6-让R轴回零位
                    homeAxisNames = new string[] { _axis.CarrierR };
                    this.setResult = this._axesComp.HomeMove(homeAxisNames);
                    if (!this.setResult)
                    {
                        result.AlarmInfo = string.Format(Resources.MachineOperationFail, "取枪头Z轴归零", string.Join(",", homeAxisNames));
                        return result;
                    }
                    //执行停顿,主要是判断是否有急停
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    //操作步骤7-夹爪回零位
                    HXAxis _gripperAxis = this._grippersComp.Axes.First(i => i.Name == _axis.CarrierGripper);//夹爪轴
                    HXGripper _gripper = (HXGripper)this._grippersComp.GetHxGripper(_axis.CarrierGripper);
                    // The gripper is homed first and then sent to its axis's DefaultPos, which is
                    // read from the same Axes list.
                    this.setResult = this._grippersComp.HomePosition(_axis.CarrierGripper, 60);
                    if (!this.setResult)
                    {
                        result.AlarmInfo = string.Format(Resources.MachineOperationFail, "取枪头Z轴归零", _axis.CarrierGripper);
                        return result;
                    }
                    //执行停顿,主要是判断是否有急停
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    //操作步骤8-夹爪回到默认位

                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { _axis.CarrierGripperZ }, true);
                    // CarrierGripperZ is registered as the moving axis just before this move. A
                    // failure here reports MachineControlZAxisRingErr instead of the formatted
                    // operation-failure message.
                    this.setResult = this._grippersComp.SetPosition(_axis.CarrierGripper,_gripperAxis.DefaultPos,100,0,60);
                    if (!this.setResult)
                    {
                        result.AlarmInfo = Resources.MachineControlZAxisRingErr;
                        return result;
                    }
                }
                // Reached by both branches only when every step and every interrupt check has
                // passed.
                result.Result =ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes AlarmInfo while
                // Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so each start log
                // line gets a matching end line.
                this._MotionComp.Log(string.Format(Resources.ExeEnd, result.Information));
            }
        }

    }
}
