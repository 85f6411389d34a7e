/*
 * Switches the sterilizing_lamp state on the axes component and reports the outcome as an
 * HxResult. Every call, including failed and thrown ones, is logged through _Dialogs in the
 * finally block.
 */
using DriverLib;
using Newtonsoft.Json;
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Windows;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            HxResult res = new HxResult();
            try
            {
                SetLanguage();
                res.Information = Language.Value.賦能指令異常.Replace("{$配置内容}", status.ToString()).Replace("{$管材组件" + "}", "sterilizing_lamp"
                    ).Replace("{$状态}", id.ToString());
                // Result starts as Fail, so every early return reports failure unless the success
                // line is reached.
                res.Result = ResultType.Fail;
                bool blreturn = true;
                // The loop body runs once; continue on an error status leaves it and falls through
                // to return the Fail result.
                for (int i = 0; i < 1; i++)
                {
                    if (IsErrorStatus()) continue;
                    if (_axesComp == null)
                    {
                        res.AlarmInfo = Language.Value.组件未实例化;
                        return res;
                    }
                    else if (_axesComp == null || !IsInitState(_axesComp))
                    {
                        res.AlarmInfo = Language.Value.初始化.组件报错.Replace("{$error}", "sterilizing_lamp"
                    ).Replace("{$content}", GetState(_axesComp));
                        return res;
                    }
                    else
                    {
                        // Status 0 passes false, and any other value, such as 1 or -1, passes
                        // true; id only feeds the message text.
                        if (status == 0) blreturn = go_state(_axesComp, "sterilizing_lamp", false);
                        else
                        {
                            blreturn = go_state(_axesComp, "sterilizing_lamp", true);
                        }
                        if (!blreturn) { res.AlarmInfo = Language.Value.动作指令错误; return res; }
                        res.Result = ResultType.Success;
                        return res;
                    }
                }
            }
            catch (Exception ex) { res.AlarmInfo = ex.ToString(); return res; }
            finally { _Dialogs.AddLog(Language.Value.控制紫外灯 + "-" + res.ToString()); }
            return res;
        }
    }
}
