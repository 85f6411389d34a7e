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
            // The result starts as a failure with the connect-fail text, so every early return
            // reports failure. Only the last step of the try block sets Success.
            HxResult rlt = new HxResult() { Information = Languages.Instance.MachineConnectFail, Result = ResultType.Fail };
            bool result = false;
            #region 参数判断
            // The stored interrupt command is cleared before any motion so that a stale request
            // cannot stop this run.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Log.InfoFormat("{0}开始执行回零", armId);
            #endregion
            try
            {
                if (!this.Connected) { rlt.AlarmInfo = GetConnectInfo(); return rlt; }//连接状态
                //验证初始化状态 
                if (!this.isInitialize) { rlt.AlarmInfo = Languages.Instance.MachineNoInitialized; return rlt; }
                if (isEMGStop) { rlt.AlarmInfo = Languages.Instance.EMGStop; return rlt; }


                //设置当前控制的机器人
                armId = ArmIds.FindIndex(w => w == armId) + 1;
                // From here on, armId is the 1-based position in ArmIds rather than the caller's
                // id. An id missing from ArmIds becomes 0.
                var ax = _axesComp[armId];
                if (ax == null || armId > ArmNum)
                {
                    rlt.AlarmInfo = Languages.Instance.HomeArmPara;
                    rlt.Result = ResultType.Fail;
                    return rlt;
                }
                //重置中断
                Interrupt(3, true, 30.0);
                //取上Z轴所有Tip轴数组
                string[] upAxisNames = { };
                // Old tip check results are cleared so that the later tip check does not read
                // state from an earlier operation.
                _axesComp.ClearTipCheckState();
                //判断组件类型
                if (armId < 2)
                {
                    //tip轴移到Home位
                    result = _tipsComp.HomeZ(axisIndex(ax));
                    if (!result) { rlt.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.HomeZError, ax.Key)); return rlt; }
                    // After each motion step the interrupt signal is checked. When it reports an
                    // interrupt, the check supplies the result to return and the remaining steps
                    // are skipped.
                    if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                }
                else
                {
                    //tip轴移到Home位
                    result = _tipsComp.HomeZ(axisIndex(ax));
                    if (!result) { rlt.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.HomeZError, ax.Key)); return rlt; }
                    if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                    //防止Z轴回零时候吸头没有丢
                    bool IsTip = false;
                    result = _tipsComp.CheckTipMound(TipAxisIndex(ax), false, out IsTip, out List<string> TipAxisNames);
                    // Tips are dropped when the check call itself fails or reports IsTip as false.
                    // This way, after a failed check, the arm still tries the drop instead of
                    // homing with tips on.
                    if (!result || !IsTip)
                    {
                        result = _tipsComp.DropTip(TipAxisNames);
                        if (!result) { rlt.AlarmInfo = Languages.Instance.DropTipFail; return rlt; }
                        else if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                    }
                    //避免软件没有找到抓手原点
                    HXAxis gripA = _grippersComp.Axes.ToList().First(w => w.IndexInDriver == GripXIndex(ax));
                    // The safe target is 3.0 past the axis reference index distance, so a distance
                    // of 12.0 gives 15.0. This keeps the move clear of the home switch before
                    // homing starts.
                    float safe_position = gripA.ReferIndexDistance + 3.0f;
                    // The gripper axis is registered as the current moving axis before each
                    // gripper move that follows.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { GripperIndex(ax) }, true);
                    result = _grippersComp.LocatMove(GripXIndex(ax), safe_position, 100, 100, 10);
                    if (!result) { rlt.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.GripLocMoveError, GripXIndex(ax))); return rlt; }
                    else if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                    //抓手X轴移到Home位置
                    upAxisNames = new string[] { ZIndex(ax) };
                    result = _axesComp.HomeMove(upAxisNames);
                    if (!result) { rlt.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.ZHomeMoveError, upAxisNames[0])); return rlt; }
                    else if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                    //抓手Y轴移到Home位置
                    upAxisNames = new string[] { GripperIndex(ax) };
                    result = _axesComp.HomeMove(upAxisNames);
                    if (!result) { rlt.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.ZHomeMoveError, upAxisNames[0])); return rlt; }
                    else if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                    //gripX归零
                    HXAxis gripInx = _grippersComp.Axes.ToList().First(w => w.IndexInDriver == GripXIndex(ax));
                    result = _grippersComp.ExecHomeMove(GripXIndex(ax),60);
                    if (!result) { rlt.AlarmInfo = GetAlarmMessage(null, string.Format(Languages.Instance.HomeGripError, GripXIndex(ax))); return rlt; }
                    else if (!CheckAndResponseInterruptSignal(rlt, out rlt)) { return rlt; }
                    //GripY回到安全位置（0） 
                    SetCurrentMoveAxisNamesOfGripper(new string[] { GripperIndex(ax)}, true);
                    result = _grippersComp.ExecLocMove(GripXIndex(ax), gripInx.SafePosition, 100, 0, 60);
                    if (!result) { rlt.AlarmInfo = Languages.Instance.GripLocMoveErrorReMove; return rlt; }
                }
                rlt.Result = ResultType.Success;
                return rlt;
            }
            catch (Exception e)
            {
                // Exceptions are returned as alarm text, not rethrown. Result stays Fail from its
                // initial value.
                rlt.AlarmInfo = e.ToString();
                return rlt;
            }
            finally
            {
                // The finally block runs on every return and after exceptions, so each call logs
                // its final result as JSON.
                Log.InfoFormat("回原点执行完成,参数:{0}", JsonHelper.ConvertObj2Json(rlt));
            }
        }
    }
}
