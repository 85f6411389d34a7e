/*
 * Sends an interrupt command to the machine and waits for it to be acknowledged. The command goes
 * out through the shared static currentInterruptCammand, and the wait polls responsed_signal every
 * 100 ms until it is set or the timeout passes. When no run is active but long-running axis moves
 * are recorded, a Monitor task runs during the wait and is then cancelled and joined. The result
 * starts as Fail and is logged as JSON on every exit.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Interrupt(int interruptCammand, bool isImmediatelyPause = false, double timeoutSeconds = 30)
        {
            HxResult result = new HxResult();
            this.SetLanguage();
            result.Information = Lang.GetString("MachineSupplier.Abort.Interrupt") + interruptCammand.ToString();
            // Fail stays as the outcome only when an exception is caught, since every other path
            // overwrites it.
            result.Result = ResultType.Fail;
            this.WriteLine($"{Lang.GetString(LogCategoryINSTAN)}{interruptCammand}、 {isImmediatelyPause}、   {timeoutSeconds} ");
            try
            {
                if (this.isRunning)
                {
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    // The signal is reset before the command is published, so a signal left from
                    // an earlier command is not taken as this one's acknowledgement.
                    responsed_signal.Reset();
                    MachineBase.currentInterruptCammand = (InterruptCammand)interruptCammand;
                    // The immediate-pause flag is kept only for Puse and is cleared for every
                    // other command.
                    this.isImmediatelyPause = MachineBase.currentInterruptCammand == InterruptCammand.Puse ? isImmediatelyPause : false;
                    // The loop body is empty. It ends when the signal is set or the elapsed time
                    // reaches the timeout, so a 30-second timeout gives up after about 300 waits
                    // of 100 ms.
                    while (!responsed_signal.WaitOne(100) && stopwatch.Elapsed < TimeSpan.FromSeconds(timeoutSeconds))
                    {
                    }
                    stopwatch.Stop();
                    result.Result = stopwatch.Elapsed < TimeSpan.FromSeconds(timeoutSeconds) ? ResultType.Success : ResultType.Timeout;
                    return result;
                }
                else
                {

                    if (this.currentMoveAxisNamesForLongtime.Count > 0)
                    {
                        Task monitorTask = null;
                        var cts = new CancellationTokenSource();
                        try
                        {
                            monitorTask = Task.Factory.StartNew(Monitor, cts.Token);

                            Stopwatch stopwatch = Stopwatch.StartNew();
                            responsed_signal.Reset();
                            MachineBase.currentInterruptCammand = (InterruptCammand)interruptCammand;
                            this.isImmediatelyPause = MachineBase.currentInterruptCammand == InterruptCammand.Puse ? isImmediatelyPause : false;
                            while (!responsed_signal.WaitOne(100) && stopwatch.Elapsed < TimeSpan.FromSeconds(timeoutSeconds))
                            {
                            }
                            stopwatch.Stop();
                            result.Result = stopwatch.Elapsed < TimeSpan.FromSeconds(timeoutSeconds) ? ResultType.Success : ResultType.Timeout;
                            return result;
                        }
                        catch (Exception ex) { result.AlarmInfo = ex.ToString(); return result; }
                        finally
                        {
                            // The monitor is cancelled and awaited so it does not outlive this
                            // call. Any exception from the wait, such as one from cancellation, is
                            // discarded.
                            cts.Cancel();
                            try { if (monitorTask != null) { monitorTask.Wait(); } } catch (Exception) { }
                        }
                    }
                    result.Result = ResultType.Success;
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                this.WriteLine(Lang.GetString(LogCategoryIndex) + ResultJsonSerializer.Serialize(result));
            }
        }
    }
}
