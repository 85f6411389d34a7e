/*
 * Switches the "YL" output bit on or off through the axes component and returns the outcome as an
 * HxResult, logging both the call and the returned value.
 */
using System;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        ///  机台指示灯接口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            // The result starts as Fail, so every early return and caught exception reports
            // failure; only a successful write sets Success.
            HxResult hxResult = new HxResult() { Information = $"{TypeInfo()} {status} {Id} {id}", Result = ResultType.Fail };
            SetLanguage();
            LogExtensions.Debug($"调用状态灯[{status}]");
            try
            {
                if (_axesComp == null)
                {
                    hxResult.AlarmInfo = $"{nameof(_axesComp)} is Null";
                    return hxResult;
                }

                // If the component is disabled, the method fails before any write is attempted.
                if (_axesComp == null || !_axesComp.Enable)
                {
                    hxResult.AlarmInfo = $"{TypeInfo()}  {nameof(Enable)} 使能失败 {_axesComp.Enable}";
                    return hxResult;
                }
                bool bl = true;
                // Only status 0 clears the bit; any other value, such as 2 or -1, sets it.
                if (status == 0)
                    bl = _axesComp.WriteIOBit("YL", false);
                else
                {
                    bl = _axesComp.WriteIOBit("YL", true);
                }
                if (!bl)
                {
                    // The alarm text comes from the language chosen by SetLanguage.
                    hxResult.AlarmInfo = _language.CcLinkWriteIOErr();
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                // Exceptions become a failed result instead of being rethrown.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Runs on every return path, so each outcome is logged.
                LogExtensions.Debug($"方法{nameof(SterilizingLamp)}返回值{hxResult}");
            }
        }
    }
}
