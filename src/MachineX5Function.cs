/*
 * Implements four single-arm commands for a tip and pump machine: dropping the tips of chosen
 * channels, a relative move of the arm's first tip axis, relative Z moves of chosen channels, and
 * aspirating or dispensing by a signed volume. Every command follows the same path. It logs its
 * entry and presets a failing result, then checks connection, initialization and emergency stop.
 * It resolves the arm to its axes component through its position in ArmIds plus one, optionally
 * starts a background monitor of the machine's operation state, and issues the work through the
 * shared _tipsComp. A finally block hands the token source to SafeDisposeCanceller, waits for the
 * monitor and logs the final result, whichever way the method exits.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// ADP单机械臂卸携带吸头
        /// </summary>
        /// <param name="armId">机械臂Id</param>
        /// <param name="channelId">通道Id</param>
        public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
        {
            // The entry log holds the method name and the serialized channel list, so a null list
            // shows as "null" in the log.
            this.LogNotifyImmediately.Info($"{Environment.NewLine}{Environment.NewLine}" +
                $"*****************************" + $"{MethodBase.GetCurrentMethod().Name}" + "*********************************" + JsonConvert.SerializeObject(channelId));
            // The result starts as Fail with an Information text. Each early return below only
            // adds AlarmInfo, and only the last success path switches Result to Success.
            HxResult hxResult = new HxResult() { Information = $"未知错误:{MethodBase.GetCurrentMethod().Name},channelId:{JsonConvert.SerializeObject(channelId)}", Result = ResultType.Fail };
            CancellationTokenSource TokenSource = new CancellationTokenSource();
            Task taskMonitorOperState = null;
            try
            {
                // This shared field is reset to None at the start of each command, so an interrupt
                // left from an earlier call does not carry into this one.
                currentInterruptCammand = InterruptCammand.None;
                // SetLanguage runs before any of the Get*Info alarm texts below are built.
                SetLanguage();
                {
                    // The guards run in a fixed order (connection, initialization, emergency
                    // stop), and the first one that fails decides the returned AlarmInfo.
                    if (!Connected)
                    {
                        hxResult.AlarmInfo = GetConnectInfo();
                        return hxResult;
                    }
                    if (!isInitialize)
                    {
                        hxResult.AlarmInfo = GetMachineNotInitializeInfo();
                        return hxResult;
                    }

                    if (isEMGStop)
                    {
                        hxResult.AlarmInfo = GetMachineNotEmgstopInfo();
                        return hxResult;
                    }

                    // The arm's position in ArmIds is shifted by one to index RootArray. For
                    // example, with ArmIds [3, 5] an armId of 5 gives 1 + 1 = 2. An armId missing
                    // from the list gives -1 + 1 = 0.
                    int armIndex = this.ArmIds.FindIndex(p => p == armId) + 1;
                    // ElementAtOrDefault returns null for an index past the end of RootArray, and
                    // the check below turns that null into an alarm instead of an exception.
                    var axesComp = this._axesComp.RootArray.ElementAtOrDefault(armIndex);
                    if (axesComp == null)
                    {
                        hxResult.AlarmInfo = GetAxesNullInfo();
                        return hxResult;
                    }

                    // The monitor task starts only when IsControlEnableInPause is set and receives
                    // TokenSource. Here it starts before the channel check, so a call with no
                    // channels still goes through the finally wait.
                    if (this.IsControlEnableInPause)
                        taskMonitorOperState = Task.Factory.StartNew(() => MonitorMachineOperState(TokenSource), TokenSource.Token);

                    // A null or empty channel list is refused with the no-data alarm, suffixed
                    // with ":channelId".
                    if (channelId == null || channelId.Length == 0)
                    {
                        hxResult.AlarmInfo = $"{GetMachineOperNoTackDataInfo()}:channelId";
                        return hxResult;
                    }
                    // Channel numbers are 1-based, so channel 1 maps to TipsNames[0]. An
                    // out-of-range channel yields a null name instead of throwing. The query is
                    // lazy and is evaluated only when DropTip enumerates it.
                    var tipNames = channelId.Select(p => axesComp.TipsNames.ElementAtOrDefault(p - 1));

                    bool dropOk = true;
                    // The boolean returned by DropTip alone decides success or failure. No alarm
                    // codes are collected here.
                    if (channelId != null && channelId.Length != 0) dropOk = this._tipsComp.DropTip(tipNames);
                    else dropOk = false;
                    if (!dropOk)
                    {
                        hxResult.AlarmInfo = GetMachineOperFalure();
                        return hxResult;
                    }

                    hxResult.Result = ResultType.Success;
                    return hxResult;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a component call, is reported as its full
                // ToString text, and Result stays Fail.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // The token source goes to SafeDisposeCanceller first, and only then is the
                // monitor awaited.
                SafeDisposeCanceller(TokenSource);
                try
                {
                    // Exceptions from waiting on the monitor are swallowed, so they cannot replace
                    // the result already chosen by the try or catch block.
                    taskMonitorOperState?.Wait();
                }
                catch (Exception)
                {

                }
                // The exit log serializes the whole result and is written on every path, including
                // the early guard returns.
                this.LogNotifyImmediately.Info($"*****************************" + $"{MethodBase.GetCurrentMethod().Name}:{JsonConvert.SerializeObject(hxResult)}");

            }

        }

        /// <summary>
        /// ADPY单机械臂临床Y方向移动(支持单个或者全体)(有通道）
        /// </summary>
        /// <param name="distance">Y方向移动距离</param>
        /// <param name="armId">机械臂ID</param>

        protected override HxResult ADPYMoveRelative(int armId, float distance)
        {
            this.LogNotifyImmediately.Info($"{Environment.NewLine}{Environment.NewLine}" +
                $"*****************************" + $"{MethodBase.GetCurrentMethod().Name},distance{distance}" + "*********************************");
            // The preset failure text carries the requested distance, so a log entry identifies
            // the call even when nothing moved.
            HxResult hxResult = new HxResult() { Information = $"未知错误:{MethodBase.GetCurrentMethod().Name},distance{distance}", Result = ResultType.Fail };
            CancellationTokenSource TokenSource = new CancellationTokenSource();
            Task taskMonitorOperState = null;
            try
            {
                currentInterruptCammand = InterruptCammand.None;
                SetLanguage();
                {
                    if (!Connected)
                    {
                        hxResult.AlarmInfo = GetConnectInfo();
                        return hxResult;
                    }
                    if (!isInitialize)
                    {
                        hxResult.AlarmInfo = GetMachineNotInitializeInfo();
                        return hxResult;
                    }

                    if (isEMGStop)
                    {
                        hxResult.AlarmInfo = GetMachineNotEmgstopInfo();
                        return hxResult;
                    }

                    // The arm is resolved the same way as in ADPUnloadTip: its position in ArmIds
                    // plus one indexes RootArray.
                    int armIndex = this.ArmIds.FindIndex(p => p == armId) + 1;
                    var axesComp = this._axesComp.RootArray.ElementAtOrDefault(armIndex);
                    if (axesComp == null)
                    {
                        hxResult.AlarmInfo = GetAxesNullInfo(); ;
                        return hxResult;
                    }
                    // Only the first entry of TipName is read. Its current target position plus
                    // distance becomes the single position that is range-checked.
                    var firstTipAxis = (HXAxis)this._tipsComp.GetComponent(axesComp.TipName[0]);
                    List<AxisPos> plist = new List<AxisPos>(){
                        new AxisPos(axesComp.TipName[0], firstTipAxis.GetTargetPos()+distance)
                    };
                    // CheckTipPosIsInRange takes the current result and writes one back through
                    // out. On false, that written result is returned as it stands, before any
                    // motion or monitor start.
                    if (!CheckTipPosIsInRange(plist, hxResult, out hxResult))
                        return hxResult;
                    // Unlike ADPUnloadTip, the monitor here starts only after validation has
                    // passed.
                    if (this.IsControlEnableInPause)
                        taskMonitorOperState = Task.Factory.StartNew(() => MonitorMachineOperState(TokenSource), TokenSource.Token);
                    // All of the arm's TipName entries are registered as the currently moving tips
                    // before the move is issued.
                    this.SetCurrentMoveTipNames(axesComp.TipName, true);
                    // The first argument is the first tip's target plus distance. The float array
                    // holds 9f once for every tip in TipsAll except one; for example, 8 tips give
                    // seven entries. The last argument is 30.
                    bool moveOk = _tipsComp.MoveRelZ(firstTipAxis.GetTargetPos() + distance, Enumerable.Repeat(9f, _tipsComp.TipsAll.Count() - 1).ToArray(), 30);
                    // A false return from the move becomes the generic operation-failure alarm.
                    if (!moveOk)
                    {
                        hxResult.AlarmInfo = GetMachineOperFalure();
                        return hxResult;
                    }

                    hxResult.Result = ResultType.Success;
                    return hxResult;
                }
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                SafeDisposeCanceller(TokenSource);
                try
                {
                    taskMonitorOperState?.Wait();
                }
                catch (Exception)
                {

                }
                this.LogNotifyImmediately.Info($"*****************************" + $"{MethodBase.GetCurrentMethod().Name}:{JsonConvert.SerializeObject(hxResult)}");

            }

        }

        /// <summary>
        /// Z方向移动(支持单个或者全体)(传感器)
        /// </summary>
        /// <param name="distance">Z方向移动的距离</param>
        /// <param name="armId">机械臂ID</param>
        /// <param name="channelId">通道号集合</param>
        protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
        {
            this.LogNotifyImmediately.Info($"{Environment.NewLine}{Environment.NewLine}" +
                $"*****************************" + $"{MethodBase.GetCurrentMethod().Name},distance{distance}" + "*********************************");
            HxResult hxResult = new HxResult() { Information = $"未知错误:{MethodBase.GetCurrentMethod().Name},distance{distance}", Result = ResultType.Fail };
            CancellationTokenSource TokenSource = new CancellationTokenSource();
            Task taskMonitorOperState = null;
            try
            {
                currentInterruptCammand = InterruptCammand.None;
                SetLanguage();
                {
                    if (!Connected)
                    {
                        hxResult.AlarmInfo = GetConnectInfo();
                        return hxResult;
                    }
                    if (!isInitialize)
                    {
                        hxResult.AlarmInfo = GetMachineNotInitializeInfo();
                        return hxResult;
                    }

                    if (isEMGStop)
                    {
                        hxResult.AlarmInfo = GetMachineNotEmgstopInfo();
                        return hxResult;
                    }

                    int armIndex = this.ArmIds.FindIndex(p => p == armId) + 1;
                    var axesComp = this._axesComp.RootArray.ElementAtOrDefault(armIndex);
                    if (axesComp == null)
                    {
                        hxResult.AlarmInfo = GetAxesNullInfo();
                        return hxResult;
                    }
                    // The channel check comes before any position is read, so a null list never
                    // reaches the loop below.
                    if (channelId == null || channelId.Length == 0)
                    {
                        hxResult.AlarmInfo = $"{GetMachineOperNoTackDataInfo()}:channelId";
                        return hxResult;
                    }

                    List<AxisPos> plist = new List<AxisPos>();
                    var targets = new float[channelId.Length];
                    // Each channel's target is its tip's current target position plus distance.
                    // For example, 12.0 with a distance of -2.5 gives 9.5. targets[i] stays paired
                    // with channelId[i].
                    for (int i = 0; i < channelId.Length; i++)
                    {
                        // This line indexes TipNames directly, so a channel number of 0 or above
                        // the count throws here, and the catch turns that into AlarmInfo.
                        var tip = (HXAxis)this._tipsComp.GetComponent(axesComp.TipNames[channelId[i] - 1]);
                        targets[i] = tip.GetTargetPos() + distance;
                        plist.Add(new AxisPos(axesComp.TipNames.ElementAtOrDefault(channelId[i] - 1), targets[i]));
                    }
                    // All targets are range-checked together before the monitor starts or anything
                    // moves.
                    if (!CheckTipPosIsInRange(plist, hxResult, out hxResult))
                        return hxResult;
                    if (this.IsControlEnableInPause)
                        taskMonitorOperState = Task.Factory.StartNew(() => MonitorMachineOperState(TokenSource), TokenSource.Token);

                    // tipNames lists the names in the same order as channelId, so MoveAbsZ
                    // receives each name beside its own entry in targets.
                    var tipNames = channelId.Select(p => axesComp.TipNames.ElementAtOrDefault(p - 1));
                    this.SetCurrentMoveTipNames(tipNames, true);
                    // The move uses the precomputed absolute targets instead of the raw distance,
                    // with 30 passed as the last argument.
                    bool moveOk = this._tipsComp.MoveAbsZ(tipNames, targets, 30);
                    if (!moveOk)
                    {
                        hxResult.AlarmInfo = GetMachineOperFalure();
                        return hxResult;
                    }

                    hxResult.Result = ResultType.Success;
                    return hxResult;
                }
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                SafeDisposeCanceller(TokenSource);
                try
                {
                    taskMonitorOperState?.Wait();
                }
                catch (Exception)
                {

                }
                this.LogNotifyImmediately.Info($"*****************************" + $"{MethodBase.GetCurrentMethod().Name}:{JsonConvert.SerializeObject(hxResult)}");
            }

        }

        /// <summary>
        /// S方向移动(吸液或噴液)
        /// </summary>
        /// <param name="distance">吸液为正数，喷液为负数，单位为uL</param>
        /// <param name="armId">机械臂ID</param>
        protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
        {
            this.LogNotifyImmediately.Info($"{Environment.NewLine}{Environment.NewLine}" +
                  $"*****************************" + $"{MethodBase.GetCurrentMethod().Name},distance{distance}" + "*********************************");

            // The summary gives distance in uL: positive aspirates and negative dispenses.
            HxResult hxResult = new HxResult() { Information = $"未知错误:{MethodBase.GetCurrentMethod().Name},distance{distance}", Result = ResultType.Fail };
            CancellationTokenSource TokenSource = new CancellationTokenSource();
            Task taskMonitorOperState = null;
            try
            {
                currentInterruptCammand = InterruptCammand.None;
                SetLanguage();
                {
                    if (!Connected)
                    {
                        hxResult.AlarmInfo = GetConnectInfo();
                        return hxResult;
                    }
                    if (!isInitialize)
                    {
                        hxResult.AlarmInfo = GetMachineNotInitializeInfo();
                        return hxResult;
                    }

                    if (isEMGStop)
                    {
                        hxResult.AlarmInfo = GetMachineNotEmgstopInfo();
                        return hxResult;
                    }

                    int armIndex = this.ArmIds.FindIndex(p => p == armId) + 1;
                    var axesComp = this._axesComp.RootArray.ElementAtOrDefault(armIndex);
                    if (axesComp == null)
                    {
                        hxResult.AlarmInfo = GetAxesNullInfo();
                        return hxResult;
                    }
                    // A null or empty channel list is refused before any tip is looked up.
                    if (channelId == null || channelId.Length == 0)
                    {
                        hxResult.AlarmInfo = $"{GetMachineOperNoTackDataInfo()}:channelId";
                        return hxResult;
                    }

                    List<AxisPos> plist = new List<AxisPos>();
                    var targets = new float[channelId.Length];
                    for (int i = 0; i < channelId.Length; i++)
                    {
                        // Each channel's tip is read as an HXTip. Its target volume is its current
                        // target plus distance.
                        HXTip tip = (HXTip)this._tipsComp.GetComponent(axesComp.TipsNames.ElementAtOrDefault(channelId[i] - 1));
                        targets[i] = tip.GetTargetPos() + distance;
                        plist.Add(new AxisPos(axesComp.TipsNames.ElementAtOrDefault(channelId[i] - 1), targets[i]));
                        // The limit check runs per channel inside the loop, so the first channel
                        // over its limit stops the call before any pumping. For example, a current
                        // value of 50 plus a distance of 30 gives 80, which is refused against a
                        // limit of 70.
                        if (targets[i] > tip.GetLimitdistance())
                        {
                            hxResult.AlarmInfo = $"{GetMachineLimitPositionException()}!";
                            return hxResult;
                        }
                    }


                    // The monitor starts only once every channel has passed its limit check.
                    if (this.IsControlEnableInPause)
                        taskMonitorOperState = Task.Factory.StartNew(() => MonitorMachineOperState(TokenSource), TokenSource.Token);

                    var tipNames = channelId.Select(p => axesComp.TipsNames.ElementAtOrDefault(p - 1));
                    // The chosen tip names are registered through SetCurrentMoveAxisNames before
                    // the pump call.
                    this.SetCurrentMoveAxisNames(tipNames, true);


                    // alarmCodes starts as null and is passed by ref, so the pump call can fill
                    // it. Its entries are joined with spaces into the failure alarm.
                    AlarmCodeType[] alarmCodes = null;
                    bool pumpOk = true;
                    // The sign of distance selects the action. A positive value aspirates that
                    // amount on every chosen channel. A negative value dispenses its absolute
                    // value, so -20 dispenses 20 on each channel. Zero is refused with the no-data
                    // alarm.
                    if (distance > 0)
                        pumpOk = this._tipsComp.Aspirate(ref alarmCodes, tipNames, channelId.Select(p => distance).ToArray(), false, true);
                    else if (distance < 0)
                        pumpOk = this._tipsComp.Dispense(ref alarmCodes, tipNames, channelId.Select(p => -distance).ToArray(), null, false);
                    else
                    {
                        hxResult.AlarmInfo = GetMachineOperNoTackDataInfo();
                        return hxResult;
                    }


                    // On failure, the alarm text combines the operation-failure message with the
                    // codes reported by Aspirate or Dispense.
                    if (!pumpOk)
                    {
                        hxResult.AlarmInfo = $"{GetMachineOperFalure()}:{string.Join(" ", alarmCodes)}";
                        return hxResult;
                    }

                    // Success is reached only after the limit checks have passed and the pump call
                    // has returned true.
                    hxResult.Result = ResultType.Success;
                    return hxResult;
                }
            }
            catch (Exception ex)
            {
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                SafeDisposeCanceller(TokenSource);
                try
                {
                    taskMonitorOperState?.Wait();
                }
                catch (Exception)
                {

                }
                // The exit log is written on every path, as in the other commands.
                this.LogNotifyImmediately.Info($"*****************************" + $"{MethodBase.GetCurrentMethod().Name}:{JsonConvert.SerializeObject(hxResult)}");
            }
        }
    }
}
