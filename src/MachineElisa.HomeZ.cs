/*
 * Homes the Z axes of one arm of the Elisa machine and reports the outcome as an HxResult. After
 * checking connection, initialization and emergency-stop state, it maps the caller's arm id to a
 * component index and always homes the tip axis. For indexes of 2 and above it then clears mounted
 * tips, parks the gripper and homes the Z, gripper and gripper-X axes in a fixed order. Each step
 * that fails or hits an interrupt ends the run early with a failure message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
namespace DriverLib.Engine
{
    public partial class MachineElisa : DriverLib.Engine.MachineBase
    {
        /// <summary>
        /// 回原点
        /// </summary>
        public override HxResult HomeZ(int armId)
        {            
            SetLanguage();
            DetermineAxisIsEnable();
            // The result starts as a failure, and only the final success line changes Result, so
            // every early return and the exception path report Fail.
            HxResult result = new HxResult() { Information = Languages.Instance.MachineConnectFail, Result = ResultType.Fail };
            bool stepOk = false;
            #region 参数判断
            // Clears the shared interrupt command before starting, so a command left over from an
            // earlier operation cannot stop this homing run.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Log.InfoFormat("{0}开始执行回零", armId);
            #endregion
            try
            {
                if (!this.Connected) { result.AlarmInfo = GetConnectInfo(); return result; }//连接状态
                //验证初始化状态 
                if (!this.isInitialize) { result.AlarmInfo = Languages.Instance.MachineNoInitialized; return result; }
                if (isEMGStop) { result.AlarmInfo = Languages.Instance.EMGStop; return result; }


                //设置当前控制的机器人
                armId = ArmIds.FindIndex(w => w == armId) + 1;
                // The line above maps the caller's id to its one-based position in ArmIds, for
                // example ArmIds {5,7} with 7 gives 2; an id not in the list gives 0.
                var ax = _axesComp[armId];
                if (ax == null || armId > ArmNum)
                {
                    result.AlarmInfo = Languages.Instance.HomeArmPara;
                    result.Result = ResultType.Fail;
                    return result;
                }
                //重置中断
                Interrupt(3, true, 30.0);
                //取上Z轴所有Tip轴数组
                string[] upAxisNames = { };
                // Tip-check state is cleared once here, before either branch runs.
                _axesComp.ClearTipCheckState();
                //判断组件类型
                if (armId < 2)
                {
                    //tip轴移到Home位
                    stepOk = _tipsComp.HomeZ(axisIndex(ax));
                    // Only indexes 0 and 1 take this branch, which homes only the tip axis.
                    if (!stepOk) { result.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.HomeZError, ax.Key)); return result; }
                    // A false return ends the homing with the result that the check passed back.
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                }
                else
                {
                    //tip轴移到Home位
                    stepOk = _tipsComp.HomeZ(axisIndex(ax));
                    if (!stepOk) { result.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.HomeZError, ax.Key)); return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                    //防止Z轴回零时候吸头没有丢
                    bool tipMounted = false;
                    stepOk = _tipsComp.CheckTipMound(TipAxisIndex(ax), false, out tipMounted, out List<string> tipAxisNames);
                    // Tips are dropped when the check call itself fails or reports tipMounted as false.
                    // This way, after a failed check, the arm still tries the drop instead of
                    // homing with tips on.
                    if (!stepOk || !tipMounted)
                    {
                        stepOk = _tipsComp.DropTip(tipAxisNames);
                        if (!stepOk) { result.AlarmInfo = Languages.Instance.DropTipFail; return result; }
                        else if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                    }
                    //避免软件没有找到抓手原点
                    HXAxis gripXAxis = _grippersComp.Axes.ToList().First(w => w.IndexInDriver == GripXIndex(ax));
                    // Targets a point just past the gripper X reference distance, for example a
                    // reference of 12.0 gives 15.0.
                    float safe_position = gripXAxis.ReferIndexDistance + 3.0f;
                    SetCurrentMoveAxisNamesOfGripper(new string[] { GripperIndex(ax) }, true);
                    stepOk = _grippersComp.LocatMove(GripXIndex(ax), safe_position, 100, 100, 10);
                    if (!stepOk) { result.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.GripLocMoveError, GripXIndex(ax))); return result; }
                    else if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                    //抓手X轴移到Home位置
                    upAxisNames = new string[] { ZIndex(ax) };
                    // The upAxisNames array is reused for each single-axis home move, so error
                    // messages name the axis that failed.
                    stepOk = _axesComp.HomeMove(upAxisNames);
                    if (!stepOk) { result.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.ZHomeMoveError, upAxisNames[0])); return result; }
                    else if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                    //抓手Y轴移到Home位置
                    upAxisNames = new string[] { GripperIndex(ax) };
                    // Homes the gripper axis only after the Z axis has been homed.
                    stepOk = _axesComp.HomeMove(upAxisNames);
                    if (!stepOk) { result.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.ZHomeMoveError, upAxisNames[0])); return result; }
                    else if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                    //gripX归零
                    HXAxis gripInx = _grippersComp.Axes.ToList().First(w => w.IndexInDriver == GripXIndex(ax));
                    // Homes gripper X after the gripper has been homed, using the axis that was
                    // looked up just before this call.
                    stepOk = _grippersComp.ExecHomeMove(GripXIndex(ax),60);
                    if (!stepOk) { result.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.HomeGripError, GripXIndex(ax))); return result; }
                    else if (!CheckAndResponseInterruptSignal(result, out result)) { return result; }
                    //GripY回到安全位置（0） 
                    SetCurrentMoveAxisNamesOfGripper(new string[] { GripperIndex(ax)}, true);
                    // The final move sends gripper X to the SafePosition of that axis; no
                    // interrupt check follows, so success comes right after it.
                    stepOk = _grippersComp.ExecLocMove(GripXIndex(ax), gripInx.SafePosition, 100, 0, 60);
                    if (!stepOk) { result.AlarmInfo = Languages.Instance.GripLocMoveErrorReMove; return result; }
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, becomes the alarm text,
                // while Result stays Fail.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path, early returns included, so each call logs its final
                // result as JSON.
                Log.InfoFormat("回原点执行完成,参数:{0}", JsonHelper.ConvertObj2Json(result));
            }
        }
    }
}
