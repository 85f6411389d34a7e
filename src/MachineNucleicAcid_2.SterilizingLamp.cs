/*
 * Switches the lamp output of the axes component off or on for the requested status and reports
 * the outcome as an HxResult. A navigation dialog announces the call first. The component must
 * exist and be connected before SetLamp is tried. Each failure path fills AlarmInfo and leaves the
 * result marked Fail, which the finally block turns into a second dialog.
 */
using DriverLibrary;
using System;
using System.Linq;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// 消毒灯
        /// </summary>
        /// <param name="status">0 关闭1开启</param>
        public override HxResult SterilizingLamp(int status, int id = 1)
        {
            SetLanguage();
            // The result starts as Fail, with the status and id in its Information. Only the
            // success branch changes it, so every other path returns a failure.
            HxResult result = new HxResult()
            {
                Information = string.Concat(Language.Resources.Global_SetStatusFailed, status.ToString(), Language.Resources.Global_Id, id.ToString()),
                Result = ResultType.Fail
            };
            bool lampSet = true;
            DialogHelper.ShowNavigationDialog(string.Format("SterilizingLamp {0}", status));
            HxResult finalResult;
            try
            {
                if (this._axesComp == null)
                {
                    result.AlarmInfo = (Language.Resources.Global_InstrumentComponentNotInitialized);
                    finalResult = result;
                }
                else if ((this._axesComp == null) || !this._axesComp.Connected)
                {
                    // The alarm names the port held in ComeX, so the operator can see which
                    // connection is down.
                    result.AlarmInfo = string.Concat(Language.Resources.Global_Ports, " ", this._axesComp.ComeX);
                    finalResult = result;
                }
                else
                {
                    // Only 0 switches the lamp off; any other value, such as 2 or -1, switches it
                    // on.
                    if (status == 0)
                        lampSet = this._axesComp.SetLamp("zwd", false);
                    else
                    {
                        lampSet = this._axesComp.SetLamp("zwd", true);
                    }
                    if (!lampSet)
                    {
                        result.AlarmInfo = (Language.Resources.Global_DeviceControlFailed);
                        finalResult = result;
                    }
                    else
                    {
                        result.Result = (ResultType.Success);
                        finalResult = result;
                    }
                }
            }
            catch (Exception exception1)
            {
                Exception ex = exception1;
                // The full exception text becomes the alarm, so the finally dialog shows it.
                result.AlarmInfo = (ex.ToString());
                finalResult = result;
            }
            finally
            {
                // This runs on every path, but the command-failed prompt is shown only when the
                // result is not a success.
                if (result.Result != ResultType.Success)
                    DialogHelper.ShowNavigationDialog(string.Concat(Language.Resources.Gobal_CommandFailedPleaseHangUpAndResetInstrument, result.AlarmInfo));
            }
            // The id appears only in the message text; it is never passed to SetLamp.
            return finalResult;
        }
    }
}
