/*
 * Switches a sterilizing lamp on or off by writing a boolean M register through the axes
 * component. The HxResult starts as a failure and becomes Success only when that write reports
 * true. The result is logged as JSON on every exit path.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {
        /// <summary>
        /// 杀菌灯开关
        /// </summary>
        /// <param name="status">0为关，1为开</param>
        /// <param name="id">杀菌灯bank编号，默认1</param>
        /// <returns></returns>
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            SetLanguage();
            var retResult = new HxResult();
            retResult.Information = string.Format(LangCore.Inst.GetLang(3396), status.ToString(), 2.ToString(), id.ToString());
            // Fail is preset, so each early return reports failure without setting it again.
            retResult.Result = ResultType.Fail;
            DriverManager.Inst.Log("JuaraMachine", $"SterilizingLamp status：{status}");

            try
            {

                // The null check comes first so that GetName in the next message is not called on
                // a null component.
                if (_axesComp == null)
                {
                    retResult.AlarmInfo = LangCore.Inst.GetLang(3401);
                    return retResult;
                }
                if ((_axesComp == null) || (!_axesComp.IsConnected))
                {
                    retResult.AlarmInfo = string.Format(LangCore.Inst.GetLang(93), _axesComp.GetName());
                    return retResult;
                }
                bool registerWritten = false;
                // Only status 0 writes false; any other value, such as 1 or 5, writes true.
                if (status == 0)
                {
                    registerWritten = _axesComp.WriteMRegister(@"M2946", false);
                }
                else
                {
                    registerWritten = _axesComp.WriteMRegister(@"M2946", true);
                }
                if (!registerWritten)
                {
                    retResult.AlarmInfo = LangCore.Inst.GetLang(3402);
                    return retResult;
                }
                retResult.Result = ResultType.Success;
                return retResult;
            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm, and Result stays Fail.
                retResult.AlarmInfo = ex.ToString();
                return retResult;
            }
            finally
            {
                // The finally block logs after every return, including the exception path.
                DriverManager.Inst.Log("JuaraMachine", $"retResult：{retResult.ToJson()}");
            }
        }
    }
}
