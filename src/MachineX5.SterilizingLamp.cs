/*
 * Switches the axes component's sterilizing lamp and reports the outcome as an HxResult. The
 * result starts as a failure and becomes Success only after the component is initialized, its
 * terminal port is open and SetSterilize accepts the command. Exceptions are caught into
 * AlarmInfo.
 */
using System;
using DriverLibrary;
using System.Runtime.CompilerServices;

#pragma warning disable IDE0060, IDE0066, CA1822

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            SetLanguage();
            // Defaults to Fail so each early return reports failure; id appears only in this
            // message.
            HxResult result = new HxResult()
            {
                Information = CommunicationMethod.prefix + "杀菌灯参数错误:" + status + "#" + id,
                Result = ResultType.Fail
            };

            HLogger.Info("SterilizingLamp " + status);

            try
            {
                if (_axesComp == null)
                {
                    result.AlarmInfo = RuntimeErrorNotInit();
                    return result;
                }

                if (_axesComp == null || !_axesComp.terminal.IsOpen())
                {
                    result.AlarmInfo = CommunicationMethod.prefix + "端口未开启:" + _axesComp?.terminal?.TerminalName;
                    return result;
                }

                var sterilizeSet = false;
                // Zero turns the lamp off; any other status, negatives included, turns it on.
                if (status == 0) sterilizeSet = _axesComp.SetSterilize(false);
                else
                {
                    sterilizeSet = _axesComp.SetSterilize(true);
                }

                if (!sterilizeSet)
                {
                    result.AlarmInfo = InstructionErrorSterilizer();
                    return result;
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {

                // The full exception text, stack trace included, is returned instead of rethrown.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Logs the result on every exit from the try, the caught-exception path included.
                HLogger.Info("SterilizingLamp Result" + result.ToJsonString());
            }
        }

    }
}
