/*
 * Runs one aspiration on a chosen arm and reports it as an HxResult instead of throwing.
 * Validation and range checks happen first. Motion then goes through _axesComp for the X, Y, Z,
 * ring and up-down axes, and through one of two tip components for tip speed, aspirate and
 * dispense. A background AttachTip task and every liquid-interface detection task share one
 * cancellation source, which the finally block cancels before waiting on the attach task. After
 * each motion the interrupt check may end the call, and the result is logged on every exit.
 */
namespace DriverLib.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using DriverLibrary;
    using Newtonsoft.Json;

    /// <summary>
    /// 机器类
    /// </summary>
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// 加样
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Aspirate(AspirateMParam param)
        {
            // Runs one aspiration on the arm named by param.MNum. The order is fixed: validate,
            // lift and retract, move over the sample, draw the leading air gap, optionally detect
            // the liquid interface, mix, draw the sample, spit back the release volume, shake,
            // lift to ZSafe, then draw the trailing air gap. Any failed step returns at once with
            // Result left as Fail.
            this.SetLanguage();
            // The result starts as Fail and carries the method description plus the serialized
            // parameters. Every early return therefore reports failure without setting Result
            // again.
            HxResult hxResult = new HxResult
            {
                Information = this.GetDescription(this, MethodBase.GetCurrentMethod().Name) + JsonConvert.SerializeObject(param),
                Result = ResultType.Fail,
            };

            // Holds the outcome of the latest hardware step. Each step checks it at once, and the
            // final Result is derived from its last value.
            bool aspirateMove = false;
            // Filled through ref by CheckTipMound. The call only continues when both this flag and
            // the call's own return value are true.
            bool tipMounted = false;
            // Stays null until all validation and the tip check have passed, so the finally block
            // waits on it only when it was actually started.
            Task aspirateTipTask = null;
            // Filled through ref by GetDO just before the needle-insertion step. It decides,
            // together with isContract, whether the outputs are rewritten.
            bool isExtend = false;
            bool isContract = false;
            // One token source for the attach task and every detection task. Releasing it in
            // finally stops all of them together.
            var enableTipTask = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier operation, so that a stale
            // interrupt cannot abort this call at its first CheckAndResponseInterruptSignal.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // Logged before any validation, so calls that are rejected at once still leave a
            // record of their parameters.
            this.Logger.LogInfo($"{this.GetDescription(this, MethodBase.GetCurrentMethod().Name)}{JsonConvert.SerializeObject(param)}");

            // The validation checks are inside the try as well, so their early returns still go
            // through the finally block and its result log.
            try
            {
                // State checks run in a fixed order: connected, initialized, homed, not in
                // emergency stop. Only the first one that fails is reported.
                if (!this.Connected)
                {
                    hxResult.AlarmInfo = this.GetConnectInfo();
                    return hxResult;
                }

                if (!this.isInitialize)
                {
                    hxResult.AlarmInfo = "设备未初始化！";
                    return hxResult;
                }

                if (!this.isHome)
                {
                    hxResult.AlarmInfo = "设备未回原点！";
                    return hxResult;
                }

                if (this.isEMGStop)
                {
                    hxResult.AlarmInfo = "设备处于急停状态！";
                    return hxResult;
                }

                // 查询机械臂
                int armid = this.ArmIds.FindIndex(x => x == param.MNum) + 1;
                // FindIndex returns -1 for an unknown MNum, which becomes arm 0. Arm 1 uses
                // _tipsComp, and every other number, 0 included, uses _tipsComp2.
                var tips = armid == 1 ? this._tipsComp : this._tipsComp2;
                // With an unknown MNum this is asked for arm 0. The null check below decides
                // whether that arm is usable.
                AxisSet comp = this._axesComp.GetAxisSet(armid);
                // Rejects the arm both when no axis set exists and when its index exceeds ArmNum.
                if (comp == null || armid > this.ArmNum)
                {
                    hxResult.AlarmInfo = "机械臂不存在！";
                    return hxResult;
                }

                // ZSafe may not exceed ZStart. The lift below treats a larger Z as lower, so the
                // safe height must sit at or above the start height.
                if (param.ZSafe > param.ZStart)
                {
                    hxResult.AlarmInfo = "Z轴安全位置设置不正确！";
                    return hxResult;
                }

                // Zero is allowed for each of these. A MixVolume of 0 simply skips the mixing
                // stage later.
                if (param.Volume < 0f || param.LeadingAirGap < 0f || param.TrailingAirGap < 0f || param.MixVolume < 0f)
                {
                    hxResult.AlarmInfo = "吸液参数不可小于0！";
                    return hxResult;
                }

                // Air gaps cannot be combined with the excess or release volume; either group
                // alone is allowed.
                if ((param.IsLeadingAirGap || param.IsTrailingAirGap) && (param.IsExcessVolume || param.IsReleaseVolume))
                {
                    hxResult.AlarmInfo = "空气间隔与余量、回吐不可同时开启！";
                    return hxResult;
                }

                // A positive ZAspRatio is required because it multiplies the detected depth into a
                // volume and divides the drawn volume into a follow depth.
                if (param.IsDetectLLI && param.ZAspRatio <= 0f)
                {
                    hxResult.AlarmInfo = "参数设置不正确！";
                    return hxResult;
                }

                // The interface search must run from a smaller start Z to a larger end Z.
                if (param.IsDetectLLI && param.LLIStartZ >= param.LLIEndZ)
                {
                    hxResult.AlarmInfo = this.GetDescription(this, MethodBase.GetCurrentMethod().Name) + "液面探测起始位置超出探测范围，请修改后重新设置采液参数！";
                    return hxResult;
                }

                // These speeds must be positive. They are also the divisors in the time check
                // below.
                if (param.TipSpeed <= 0f || param.TipAcc <= 0f || param.TipDec <= 0f)
                {
                    hxResult.AlarmInfo = this.GetDescription(this, MethodBase.GetCurrentMethod().Name) + "吸液速度参数设置不正确！";
                    return hxResult;
                }

                // ShakeSpeed is validated only when shaking is enabled, so a zero ShakeSpeed is
                // accepted for calls without a shake.
                if (param.ZSpeed <= 0f || param.ZFastSpeed <= 0f || (param.IsShake && param.ShakeSpeed <= 0f))
                {
                    hxResult.AlarmInfo = this.GetDescription(this, MethodBase.GetCurrentMethod().Name) + "Z轴速度参数设置不正确！";
                    return hxResult;
                }

                // Arm 1 only: each volume divided by TipSpeed must stay below 50. For example,
                // Volume 1000 at TipSpeed 20 gives 50 and is rejected, while TipSpeed 25 gives 40
                // and passes. TipSpeed is already known to be positive here, so the division
                // cannot be by zero.
                if (armid == 1 &&
                    (param.Volume / param.TipSpeed >= 50f ||
                    param.LeadingAirGap / param.TipSpeed >= 50f ||
                    param.TrailingAirGap / param.TipSpeed >= 50f ||
                    param.ExcessVolume / param.TipSpeed >= 50f ||
                    param.ReleaseVolume / param.TipSpeed >= 50f))
                {
                    hxResult.AlarmInfo = this.GetDescription(this, MethodBase.GetCurrentMethod().Name) + "吸液时间过长，请检查吸液速度设置！";
                    return hxResult;
                }

                // 设置XYZ轨迹
                List<AxisPos> axisChecks = new List<AxisPos>();
                // Collects tip-axis targets only: the mix volume, the total volume drawn, and the
                // leading air gap plus the mix volume.
                List<AxisPos> tipsmove = new List<AxisPos>();
                // X, Y and both Z heights go into the range check before any axis moves.
                axisChecks.Add(new AxisPos(comp.XName, param.PosX));
                axisChecks.Add(new AxisPos(comp.YName, param.PosY));
                axisChecks.Add(new AxisPos(comp.ZName, param.ZSafe));
                axisChecks.Add(new AxisPos(comp.ZName, param.ZStart));
                // Added even when mixing is disabled, so MixVolume is range-checked in every call.
                tipsmove.Add(new AxisPos(comp.TipName, param.MixVolume));

                // 混匀轨迹
                if (param.IsMix && param.MixVolume > 0f && param.MixCount > 0)
                {
                    // Direction 1 measures from LiquidLevel, and direction 2 counts back from
                    // MixReferenceZ. Direction 0 is relative to the detected level and is checked
                    // only after detection has run.
                    if (param.MixAspirateDirection == 1)
                    {
                        axisChecks.Add(new AxisPos(comp.ZName, param.LiquidLevel + param.MixAspirateOffset));
                    }
                    else if (param.MixAspirateDirection == 2)
                    {
                        axisChecks.Add(new AxisPos(comp.ZName, param.MixReferenceZ - param.MixAspirateOffset));
                    }

                    if (param.MixDispenseDirection == 1)
                    {
                        axisChecks.Add(new AxisPos(comp.ZName, param.LiquidLevel + param.MixDispenseOffset));
                    }
                    else if (param.MixDispenseDirection == 2)
                    {
                        axisChecks.Add(new AxisPos(comp.ZName, param.MixReferenceZ - param.MixDispenseOffset));
                    }
                }

                // 吸气轨迹
                float tipTotal = param.Volume;
                if (param.IsLeadingAirGap)
                {
                    tipTotal += param.LeadingAirGap;
                }

                if (param.IsTrailingAirGap)
                {
                    tipTotal += param.TrailingAirGap;
                }

                if (param.IsExcessVolume)
                {
                    tipTotal += param.ExcessVolume;
                }

                if (param.IsReleaseVolume)
                {
                    tipTotal += param.ReleaseVolume;
                }

                // The total is the fullest tip position the sequence can reach, so the check
                // covers the whole draw at once.
                tipsmove.Add(new AxisPos(comp.TipName, tipTotal));

                // 震荡轨迹
                if (param.IsShake)
                {
                    // Only directions 1 to 4 add a shake target here. Direction 0 moves by
                    // ShakeAmplitude further down, and that target is not range-checked in this
                    // block.
                    float shakePos = 0f;
                    // Any direction outside 1 to 4 adds no shake target to the range check.
                    switch (param.ShakeDirection)
                    {
                        case 1:
                            shakePos = param.PosX + param.ShakeDistance;
                            axisChecks.Add(new AxisPos(comp.XName, shakePos));
                            break;
                        case 2:
                            shakePos = param.PosX - param.ShakeDistance;
                            axisChecks.Add(new AxisPos(comp.XName, shakePos));
                            break;
                        case 3:
                            shakePos = param.PosY + param.ShakeDistance;
                            axisChecks.Add(new AxisPos(comp.YName, shakePos));
                            break;
                        case 4:
                            shakePos = param.PosY - param.ShakeDistance;
                            axisChecks.Add(new AxisPos(comp.YName, shakePos));
                            break;
                    }
                }

                // Matches the tip content after the leading air gap and one mix draw. For example,
                // a gap of 10 with MixVolume 50 checks 60.
                tipsmove.Add(new AxisPos(comp.TipName, param.IsLeadingAirGap ? param.LeadingAirGap + param.MixVolume : param.MixVolume));
                if (param.IsDetectLLI)
                {
                    // LLIEndZ is the deepest point the detection move travels to, so it is checked
                    // along with the other Z targets.
                    axisChecks.Add(new AxisPos(comp.ZName, param.LLIEndZ));
                }

                // Arm 1 checks its tip axis together with X, Y and Z through the axis range check.
                // Other arms check the tip positions against their own tip component. Union also
                // drops AxisPos entries that compare equal.
                if (armid == 1)
                {
                    // The out argument replaces hxResult, so the object returned afterwards is the
                    // one the range check hands back.
                    if (!this.CheckAxisPosIsInRange(axisChecks.Union(tipsmove).ToList(), hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }
                else
                {
                    if (!this.CheckAxisPosIsInRange(axisChecks, hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    // The tip component chosen above for this arm performs the check on the
                    // collected tip targets.
                    if (!this.CheckTipPosIsInRange(tipsmove, hxResult, out hxResult, tips))
                    {
                        return hxResult;
                    }
                }

                // Aborts unless the tip check itself succeeded and reports the tips as mounted.
                aspirateMove = tips.CheckTipMound(comp.TipName, true, ref tipMounted);
                if (!aspirateMove || !tipMounted)
                {
                    hxResult.AlarmInfo = "加样之前枪头未全部封装入枪头架";
                    return hxResult;
                }

                // AttachTip runs in the background under enableTipTask. The finally block cancels
                // it and waits for it on every exit path.
                aspirateTipTask = Task.Factory.StartNew(() => this.ArmComp.AttachTip(), enableTipTask.Token);

                // Z轴回到安全高度
                this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                // First throws when no axis has this name. The outer catch turns that into a
                // failed result holding the exception text.
                float posZ = this._axesComp.Axes.First(a => a.Name == comp.ZName).GetPosition();
                // Lifts Z only when it sits below ZSafe by more than 0.01, so tiny position noise
                // does not trigger a move.
                if (posZ > param.ZSafe && Math.Abs(posZ - param.ZSafe) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                    // Moves Z to ZSafe at speed 100 before any horizontal travel.
                    aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.ZSafe, 100, true, 60);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "Z轴到Tip初始位置失败";
                        return hxResult;
                    }

                    // Like every interrupt check here, the out argument replaces hxResult. A false
                    // return ends the call with that object.
                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // Raises the first ring axis to 0 whenever it is above 0 by more than 0.01.
                posZ = this._axesComp.Axes.First(a => a.Name == comp.RingNames[0]).GetPosition();
                // Same 0.01 tolerance as the Z lift. Here the target is 0 rather than ZSafe.
                if (posZ > 0f && Math.Abs(posZ) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.RingNames[0] }, true);
                    aspirateMove = this._axesComp.MoveSRelatively(comp.RingNames[0], 0f, 100, true, 60);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "电磁环回升位置失败：" + comp.RingNames[0];
                        return hxResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // The up-down axis is brought back to 0 under the same rule as the ring axis.
                float posUpDown = this._axesComp.Axes.First(a => a.Name == comp.UpDownName).GetPosition();
                if (posUpDown > 0f && Math.Abs(posUpDown) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.UpDownName }, true);
                    aspirateMove = this._axesComp.MoveSRelatively(comp.UpDownName, 0f, 100, true, 60);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "UP/DOWN回升位置失败";
                        return hxResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // 插针
                this._axesComp.GetDO(this.AxisTipOut, ref isExtend, true);
                // Both outputs are read with the third argument true before deciding whether to
                // write them.
                this._axesComp.GetDO(this.AxisTipContraction, ref isContract, true);
                // Uses a non-short-circuit OR. Both outputs are rewritten when the output is not
                // extended or when it is still contracted.
                if (!isExtend | isContract)
                {
                    // Sets extend on and contraction off. Both writes run, and a failure in either
                    // one fails the step.
                    aspirateMove = this._axesComp.SetDO(this.AxisTipOut, true);
                    aspirateMove &= this._axesComp.SetDO(this.AxisTipContraction, false);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = this.GetDescription(this, MethodBase.GetCurrentMethod().Name) + "插针失败！";
                        return hxResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // 动作组合XY两轴到达采液位置
                this.SetCurrentMoveAxisNames(new string[] { comp.XName, comp.YName }, true);
                // Travels horizontally only after Z, the ring axis and the up-down axis have been
                // brought up.
                aspirateMove = this._axesComp.MoveXOZAxis(comp.XName, comp.YName, param.PosX, param.PosY, 100, true);
                if (!aspirateMove)
                {
                    hxResult.AlarmInfo = "XOZ轴到达目标位置失败！";
                    return hxResult;
                }

                if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }

                this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                // TipSpeed applies to the leading air gap and to the main draw. Mixing replaces it
                // and restores it afterwards.
                aspirateMove = tips.SetSpeed(comp.TipName, param.TipSpeed, param.TipAcc, param.TipDec);
                if (!aspirateMove)
                {
                    hxResult.AlarmInfo = "枪头转动轴设置速度失败！";
                    return hxResult;
                }

                if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }

                // 吸前空气
                if (param.IsLeadingAirGap && param.LeadingAirGap > 0f)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                    // The recorder is passed by ref, so the tip component may replace the shared
                    // recorder. The leading air gap uses flags (true, false), and the main draw
                    // later uses (false, true).
                    aspirateMove = tips.Aspirate(ref this.recorder, comp.TipName, param.LeadingAirGap, true, false);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "吸前空气失败！";
                        return hxResult;
                    }

                    // Waits for LeadingAirGapDelay before the interrupt check, with Z still at its
                    // lifted height.
                    Thread.Sleep(param.LeadingAirGapDelay);
                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // aspirateVolume holds only the liquid part: the sample plus any excess and
                // release volume. The air gaps are drawn separately, before and after.
                float aspirateVolume = 0f;
                // For example, ExcessVolume 10, ReleaseVolume 5 and Volume 100 give 115.
                // Validation already forbids enabling air gaps together with these two volumes.
                if (param.IsExcessVolume)
                {
                    aspirateVolume += param.ExcessVolume;
                }

                if (param.IsReleaseVolume)
                {
                    aspirateVolume += param.ReleaseVolume;
                }

                aspirateVolume += param.Volume;
                // Stays false when detection is off. The mix and draw steps then use ZStart
                // without a detected offset.
                bool detected = false;
                // Set only by the detection branch to the Z position where the axis stopped.
                float aspirateZ = 0f;
                // Counts retries already made and is compared with LLIRetryCount before being
                // incremented.
                int times = 0;

                // 液液界面探测
                if (param.IsDetectLLI)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                    // ZSpeed is cast to int here and in every later Z move, so a value such as
                    // 12.7 runs as 12.
                    aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.LLIStartZ, (int)param.ZSpeed, true, 60);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "Z轴移动失败！";
                        return hxResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    HXAxis axis;
                    while (true)
                    {
                        // The detection pass runs at most LLIRetryCount + 1 times, because times
                        // is compared before it is incremented. A LLIRetryCount of 0 gives a
                        // single pass.
                        Task<bool> LLITask = null;
                        // Registers the configured detection tip names before each pass starts.
                        this.SetCurrentMoveTipNames(comp.LLITipNames, false);
                        // The detection task shares enableTipTask's token, so cancelling it in
                        // finally also affects any pass still pending.
                        LLITask = new Task<bool>(() => this.MachineLLT(), enableTipTask.Token);
                        LLITask.Start();
                        // The same axis object is used after the loop to turn detection off and to
                        // wait for motion to end.
                        axis = this._axesComp.GetAxis(comp.ZName);
                        // The divisor is the Z axis constant speed stored at index GlobalSpeed.
                        float speed = axis.ConstInfo.Speeds[(int)DriverLibrary.DeviceBase.GlobalSpeed];
                        // Scales LLISpeed by the Z axis global speed and truncates to int. For
                        // example, LLISpeed 40 over speed 20 gives 2, while LLISpeed 15 over speed
                        // 20 truncates to 0.
                        int lliMoveSpeed = (int)(param.LLISpeed / speed);
                        // The detection task runs while Z travels toward LLIEndZ. Wait below then
                        // blocks until the task itself ends.
                        aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.LLIEndZ, lliMoveSpeed, true, 60);
                        LLITask.Wait();
                        // Counts as detected only when the detection task finished and returned
                        // true. If the task was cancelled or faulted, Wait throws instead, and the
                        // outer catch reports the exception text.
                        detected = LLITask.IsCompleted && LLITask.Result;
                        if (detected || times >= param.LLIRetryCount)
                        {
                            break;
                        }

                        // A failed pass is logged and the whole pass repeats. Z is not moved back
                        // to LLIStartZ before the next pass.
                        times++;
                        this.AddLog("液液界面吸液失败,正在进行重新吸液尝试");
                    }

                    // Interrupts are checked only after the retry loop, not between passes.
                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    // Detection is switched off on the Z axis before waiting for its motion to
                    // settle.
                    axis.EnableLLI(false);
                    // Environment.TickCount is an int, and the unchecked subtraction below still
                    // gives the elapsed time across a wrap. The loop polls every 100 ms and gives
                    // up after 30 s.
                    int outTime = Environment.TickCount; // 记录当前时间
                    bool timedOut = false;
                    // Polls the axis until it reports the move done or 30 s have passed.
                    while (!axis.IsMoveDone() && !timedOut)
                    {
                        Thread.Sleep(100);
                        timedOut = Environment.TickCount - outTime >= 30000;
                    }

                    if (timedOut)
                    {
                        this.AddLog("液液界面吸液数据获取异常！");
                        hxResult.AlarmInfo = "Z轴移动失败！";
                        return hxResult;
                    }

                    // Read whether or not detection succeeded. It is used for the log and, when
                    // detected, as the base for the checks below.
                    aspirateZ = axis.GetPosition();
                    // Derives the aspiratable volume from the detected height. For example,
                    // BottomZ 80 and a detected Z of 60 give a depth of 20, and with ZAspRatio 5
                    // that is 100. This must be at least aspirateVolume, or the step fails.
                    float depth = param.BottomZ - aspirateZ;
                    float availableVolume = depth * param.ZAspRatio;
                    // Logs the detected position, the depth and the available volume on every pass
                    // through, including undetected ones.
                    this.AddLog(string.Format("液液界面吸液位置：{0}，液面深度：{1}，可吸液体积：{2}", aspirateZ, depth, availableVolume));
                    if (detected)
                    {
                        // For example, an available 100 against an aspirateVolume of 115 fails
                        // here before any liquid is drawn.
                        if (availableVolume < aspirateVolume)
                        {
                            hxResult.AlarmInfo = "液液检测吸液，体积太少无法吸液";
                            return hxResult;
                        }

                        // Runs only for mixing that does not follow the liquid and has a position
                        // relative to the detected level.
                        if (param.IsMix && param.MixVolume > 0f && param.MixCount > 0 &&
                            !param.IsMixFollow && (param.MixAspirateDirection == 0 || param.MixDispenseDirection == 0))
                        {
                            // When a mix position is relative to the detected level (direction 0),
                            // that offset is range-checked from the detected Z. If both positions
                            // are relative, the smaller offset is checked.
                            float reLLDis = 0f;
                            // For example, offsets 3 and 5 check aspirateZ + 3.
                            if (param.MixAspirateDirection == 0 && param.MixDispenseDirection == 0)
                            {
                                reLLDis = Math.Min(param.MixAspirateOffset, param.MixDispenseOffset);
                            }
                            else if (param.MixAspirateDirection == 0)
                            {
                                reLLDis = param.MixAspirateOffset;
                            }
                            else
                            {
                                reLLDis = param.MixDispenseOffset;
                            }

                            // Reuses the trajectory list for this single check only. The full
                            // trajectory was already validated above.
                            axisChecks.Clear();
                            axisChecks.Add(new AxisPos(comp.ZName, aspirateZ + reLLDis));
                            if (!this.CheckAxisPosIsInRange(axisChecks, hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }

                        // Writes the detected level back into param, so the caller sees it after
                        // return.
                        param.DetectedLiquidLevel = aspirateZ;
                    }
                    else
                    {
                        // Decides what happens when nothing was detected after all retries. 1
                        // takes 1 below BottomZ as the level, 2 falls back to the configured
                        // LiquidLevel, and every other value fails the call.
                        switch (param.LLIFailSelect)
                        {
                            // Cases 0 and 3 both fail with the same detection message.
                            case 0: // 吸液失败界面报警
                                hxResult.AlarmInfo = "液液界面探测失败！";
                                return hxResult;
                            case 1: // 持续下探
                                // For example, BottomZ 80 gives a level of 79.
                                param.DetectedLiquidLevel = param.BottomZ - 1f;
                                break;
                            case 2: // 直接吸液
                                param.DetectedLiquidLevel = param.LiquidLevel;
                                break;
                            case 3: // 停止运行
                                hxResult.AlarmInfo = "液液界面探测失败！";
                                return hxResult;
                            // Case 4 fails with the parameter message, the same as any value
                            // outside 0 to 4.
                            case 4: // 暂停运行
                                hxResult.AlarmInfo = "参数设置不正确！";
                                return hxResult;
                            default:
                                hxResult.AlarmInfo = "参数设置不正确！";
                                return hxResult;
                        }
                    }
                }

                // 混匀
                float have = 0f;
                // Same gate as the mix trajectory check, so the positions moved to here have
                // already been range-checked.
                if (param.IsMix && param.MixVolume > 0f && param.MixCount > 0)
                {
                    for (int count = 0; count < param.MixCount; count++)
                    {
                        // Checked inside the loop, so any mix with IsMixFollow set fails on the
                        // first cycle before any motion.
                        if (param.IsMixFollow)
                        {
                            hxResult.AlarmInfo = "参数设置不正确！";
                            return hxResult;
                        }

                        // Z is repositioned every cycle unless the aspirate and dispense positions
                        // are identical. In that case it moves only on the first cycle and stays
                        // put.
                        if (!(param.MixAspirateDirection == param.MixDispenseDirection && param.MixAspirateOffset == param.MixDispenseOffset) || count == 0)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                            // Same direction rule as the range check. Direction 0 uses ZStart plus
                            // the offset only after a successful detection, and ZStart alone
                            // otherwise.
                            if (param.MixAspirateDirection == 1)
                            {
                                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.LiquidLevel + param.MixAspirateOffset, (int)param.ZSpeed, true, 60);
                            }
                            else if (param.MixAspirateDirection == 2)
                            {
                                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.MixReferenceZ - param.MixAspirateOffset, (int)param.ZSpeed, true, 60);
                            }
                            else
                            {
                                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, detected ? param.ZStart + param.MixAspirateOffset : param.ZStart, (int)param.ZSpeed, true, 60);
                            }

                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "Z轴移动失败！";
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }

                        // For example, with both mix speeds at 20, SetSpeed runs once in total.
                        // With 20 and 30 it runs twice in every cycle.
                        if (have != param.MixAspirateSpeed)
                        {
                            aspirateMove = tips.SetSpeed(comp.TipName, param.MixAspirateSpeed, param.TipAcc, param.TipDec);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "枪头转动轴设置速度失败！";
                                return hxResult;
                            }

                            have = param.MixAspirateSpeed;
                        }

                        this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                        // Each cycle draws MixVolume with flags (false, false) and then dispenses
                        // the same amount.
                        aspirateMove = tips.Aspirate(ref this.recorder, comp.TipName, param.MixVolume, false, false);
                        if (!aspirateMove)
                        {
                            hxResult.AlarmInfo = "重吸:液体探测移动枪头轴位失败!";
                            return hxResult;
                        }

                        if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }

                        // No Z move before dispensing when the dispense offset is 0 or the
                        // dispense position equals the aspirate position.
                        if (param.MixDispenseOffset != 0f && (param.MixAspirateDirection != param.MixDispenseDirection || param.MixAspirateOffset != param.MixDispenseOffset))
                        {
                            this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                            // Mirrors the aspirate branch, but uses the dispense direction and
                            // offset.
                            if (param.MixDispenseDirection == 1)
                            {
                                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.LiquidLevel + param.MixDispenseOffset, (int)param.ZSpeed, true, 60);
                            }
                            else if (param.MixDispenseDirection == 2)
                            {
                                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.MixReferenceZ - param.MixDispenseOffset, (int)param.ZSpeed, true, 60);
                            }
                            else
                            {
                                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, detected ? param.ZStart + param.MixDispenseOffset : param.ZStart, (int)param.ZSpeed, true, 60);
                            }

                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "重吸:Z轴移动失败";
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }
                        }

                        if (have != param.MixDispenseSpeed)
                        {
                            aspirateMove = tips.SetSpeed(comp.TipName, param.MixDispenseSpeed, param.TipAcc, param.TipDec);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "枪头转动轴设置速度失败！";
                                return hxResult;
                            }

                            have = param.MixDispenseSpeed;
                        }

                        this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                        // Dispenses the mixed volume back, so the tip content returns to where it
                        // was before this cycle.
                        aspirateMove = tips.Dispense(ref this.recorder, comp.TipName, param.MixVolume, 0f, false);
                        if (!aspirateMove)
                        {
                            hxResult.AlarmInfo = "重吸:倒液移动枪头轴位置失败!";
                            return hxResult;
                        }

                        if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }

                    // Restores the normal aspiration speed that the mix speeds replaced.
                    aspirateMove = tips.SetSpeed(comp.TipName, param.TipSpeed, param.TipAcc, param.TipDec);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "枪头转动轴设置速度失败！";
                        return hxResult;
                    }
                }

                // Z轴到达吸液位置
                this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                // Every path reaches ZStart at ZSpeed before the draw, whether or not mixing ran.
                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.ZStart, (int)param.ZSpeed, true, 60);
                if (!aspirateMove)
                {
                    hxResult.AlarmInfo = "Z轴移动失败！";
                    return hxResult;
                }

                if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }

                // 枪头吸液过程
                if (aspirateVolume != 0f)
                {
                    if (param.IsDetectLLI)
                    {
                        // Follows the liquid down while drawing. For example, 100 at ZAspRatio 5
                        // is a depth of 20, so ZStart 40 becomes a target of 60. The target is
                        // clamped to BottomZ so the tip never goes below the bottom.
                        float validDepthZ = aspirateVolume / param.ZAspRatio;
                        // Depths are added because a larger Z is lower.
                        float calcAbsolutePosZ = param.ZStart + validDepthZ;
                        if (calcAbsolutePosZ > param.BottomZ)
                        {
                            calcAbsolutePosZ = param.BottomZ;
                        }

                        this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                        aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, calcAbsolutePosZ, (int)param.ZSpeed, true, 60);
                        if (!aspirateMove)
                        {
                            hxResult.AlarmInfo = "Z轴移动失败！";
                            return hxResult;
                        }

                        if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }

                        // Arm 1 registers its tip axis as an axis name. Other arms register it as
                        // a tip name, matching how their range check was done.
                        if (armid == 1)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                        }
                        else
                        {
                            this.SetCurrentMoveTipNames(new string[] { comp.TipName }, true);
                        }

                        // The main draw uses flags (false, true) and takes the whole liquid part
                        // in one call.
                        aspirateMove = tips.Aspirate(ref this.recorder, comp.TipName, aspirateVolume, false, true);
                        if (!aspirateMove)
                        {
                            hxResult.AlarmInfo = "液块体积跟随值设置失败！";
                            return hxResult;
                        }

                        if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }
                    else
                    {
                        this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                        // The non-following branch moves to ZStart again, then waits
                        // AspirateBeforeDelay before drawing.
                        aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.ZStart, (int)param.ZSpeed, true, 60);
                        if (!aspirateMove)
                        {
                            hxResult.AlarmInfo = "Z轴移动失败！";
                            return hxResult;
                        }

                        if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }

                        Thread.Sleep(param.AspirateBeforeDelay);
                        if (armid == 1)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                        }
                        else
                        {
                            this.SetCurrentMoveTipNames(new string[] { comp.TipName }, true);
                        }

                        aspirateMove = tips.Aspirate(ref this.recorder, comp.TipName, aspirateVolume, false, true);
                        if (!aspirateMove)
                        {
                            hxResult.AlarmInfo = "液块体积跟随值设置失败！";
                            return hxResult;
                        }

                        if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        {
                            return hxResult;
                        }
                    }
                }

                // The aspirate delay applies even when no liquid volume was drawn.
                Thread.Sleep(param.AspirateDelay);

                // 回吐
                if (param.IsReleaseVolume && param.ReleaseVolume != 0f)
                {
                    // The interrupt is checked both before and after the release, so a stop is
                    // honored before liquid is pushed back.
                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                    // For example, a draw of 115 with ReleaseVolume 5 leaves 110 in the tip: the
                    // volume plus the excess.
                    aspirateMove = tips.Dispense(ref this.recorder, comp.TipName, param.ReleaseVolume, 0f, false);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "回吐失败！";
                        return hxResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // 震荡
                if (param.IsShake)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                    // Shaking starts from LiquidLevel at ShakeSpeed, the same speed used for the
                    // directional shake moves.
                    aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.LiquidLevel, (int)param.ShakeSpeed, true, 60);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "震荡前Z轴移动失败！";
                        return hxResult;
                    }

                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }

                    switch (param.ShakeDirection)
                    {
                        case 0:
                            this.SetCurrentMoveAxisNames(new string[] { comp.XName, comp.YName }, true);
                            // Direction 0 moves by half the amplitude, weighted by percentage
                            // ratios. For example, amplitude 2 with ShakeXRatio 50 offsets X by 2
                            // / 2 * 50 * 0.01 = 0.5. The move then returns to PosX/PosY at speed
                            // 30.
                            aspirateMove = this._axesComp.MoveXOZAxis(comp.XName, comp.YName, param.PosX + param.ShakeAmplitude / 2f * param.ShakeXRatio * 0.01f, param.PosY + param.ShakeAmplitude / 2f * param.ShakeYRatio * 0.01f, 30, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "插针震荡失败！";
                                hxResult.Result = ResultType.Fail;
                                return hxResult;
                            }

                            // Waits ShakeDelay at the offset point before returning.
                            Thread.Sleep(param.ShakeDelay);
                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { comp.XName, comp.YName }, true);
                            aspirateMove = this._axesComp.MoveXOZAxis(comp.XName, comp.YName, param.PosX, param.PosY, 30, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "插针震荡失败！";
                                hxResult.Result = ResultType.Fail;
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            break;
                        case 1:
                            this.SetCurrentMoveAxisNames(new string[] { comp.XName }, true);
                            // Directions 1 to 4 are relative moves by ShakeDistance followed by
                            // the opposite move, so the arm ends back where it started.
                            aspirateMove = this._axesComp.MoveRelatively(comp.XName, param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "X轴震荡失败！";
                                return hxResult;
                            }

                            Thread.Sleep(param.ShakeDelay);
                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { comp.XName }, true);
                            aspirateMove = this._axesComp.MoveRelatively(comp.XName, -param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "X轴震荡回位失败！";
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            break;
                        case 2:
                            this.SetCurrentMoveAxisNames(new string[] { comp.XName }, true);
                            // Direction 2 is direction 1 mirrored: negative first, then positive.
                            aspirateMove = this._axesComp.MoveRelatively(comp.XName, -param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "X轴震荡失败！";
                                return hxResult;
                            }

                            Thread.Sleep(param.ShakeDelay);
                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { comp.XName }, true);
                            aspirateMove = this._axesComp.MoveRelatively(comp.XName, param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "X轴震荡回位失败！";
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            break;
                        case 3:
                            this.SetCurrentMoveAxisNames(new string[] { comp.YName }, true);
                            // Directions 3 and 4 repeat the X pattern on the Y axis.
                            aspirateMove = this._axesComp.MoveRelatively(comp.YName, param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "Y轴震荡失败！";
                                return hxResult;
                            }

                            Thread.Sleep(param.ShakeDelay);
                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { comp.YName }, true);
                            aspirateMove = this._axesComp.MoveRelatively(comp.YName, -param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "Y轴震荡回位失败！";
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            break;
                        case 4:
                            this.SetCurrentMoveAxisNames(new string[] { comp.YName }, true);
                            aspirateMove = this._axesComp.MoveRelatively(comp.YName, -param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "Y轴震荡失败！";
                                return hxResult;
                            }

                            Thread.Sleep(param.ShakeDelay);
                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            this.SetCurrentMoveAxisNames(new string[] { comp.YName }, true);
                            aspirateMove = this._axesComp.MoveRelatively(comp.YName, param.ShakeDistance, (int)param.ShakeSpeed, true);
                            if (!aspirateMove)
                            {
                                hxResult.AlarmInfo = "Y轴震荡回位失败！";
                                return hxResult;
                            }

                            if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            {
                                return hxResult;
                            }

                            break;
                    }
                }

                // Z轴抬起到安全高度
                this.SetCurrentMoveAxisNames(new string[] { comp.ZName }, true);
                // Lifts at ZFastSpeed, not ZSpeed, once the liquid has been drawn.
                aspirateMove = this._axesComp.MoveSRelatively(comp.ZName, param.ZSafe, (int)param.ZFastSpeed, true, 60);
                if (!aspirateMove)
                {
                    hxResult.AlarmInfo = "Z轴到Tip初始位置失败";
                    return hxResult;
                }

                if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                {
                    return hxResult;
                }

                // 吸后空气
                if (param.IsTrailingAirGap && param.TrailingAirGap > 0f)
                {
                    this.SetCurrentMoveAxisNames(new string[] { comp.TipName }, true);
                    // Drawn with the tip already at ZSafe, using the same flags as the leading air
                    // gap.
                    aspirateMove = tips.Aspirate(ref this.recorder, comp.TipName, param.TrailingAirGap, true, false);
                    if (!aspirateMove)
                    {
                        hxResult.AlarmInfo = "吸后空气失败！";
                        return hxResult;
                    }

                    // The trailing delay runs before the last interrupt check.
                    Thread.Sleep(param.TrailingAirGapDelay);
                    if (!this.CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    {
                        return hxResult;
                    }
                }

                // Success depends only on the last step result, since every earlier failure has
                // already returned.
                hxResult.Result = aspirateMove ? ResultType.Success : ResultType.Fail;
                if (aspirateMove)
                {
                    // AlarmCode is reset only on success. Failed paths leave whatever value the
                    // result already held.
                    hxResult.AlarmCode = AlarmCodeType.None;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying the full exception text, and it
                // is not rethrown.
                hxResult.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancels the attach task before waiting on it. Exceptions from that wait,
                // including cancellation, are swallowed so the result and log stay intact.
                this.ReleaseCancelToken(enableTipTask);
                try
                {
                    if (aspirateTipTask != null)
                    {
                        // Blocks until AttachTip ends after cancellation, so no attach work
                        // outlives the call.
                        aspirateTipTask.Wait();
                    }
                }
                catch (Exception)
                {
                }

                // Logs the final result on every path, including early returns and exceptions.
                this.Logger.LogInfo($"{this.GetDescription(this, MethodBase.GetCurrentMethod().Name)}{JsonConvert.SerializeObject(hxResult)}");
            }

            // Reached after the successful sequence and after the catch block, both of which fall
            // out of the try. Early returns leave from inside it.
            return hxResult;
        }
    }
}
