/*
 * Runs one liquid-adding job on a MITAFEN machine and returns an HxResult that stays Fail unless
 * every step succeeds. It first checks the machine's state and the request, and starts an
 * emergency-stop monitor task. It then sets the DO_HOME_5/DO_HOME_6 outputs, returns the CLZ, CLX
 * and pump CLC axes to 0, and groups nearby target points. Each group gets one XY move and one
 * pump move. The outputs are restored at the end, and the finally block stops the monitor and logs
 * the result.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// 加液
        /// </summary>
        /// <param name="param">加液参数</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult AddLiquid(AddLiquidMParamSH param)
        {
            SetLanguage();

            // Clears any interrupt command left from an earlier operation, so the
            // CheckAndResponseInterruptSignal calls after each step only react to interrupts
            // raised during this run.
            currentInterruptCammand = InterruptCammand.None;

            FZlog.Cylog().QW(FZlog.FLKlmfKZv7Cd10MNXTb.A2XUIUGS34CI03SCJSlMXpi(3371) + param.ToJsonString());

            CancellationTokenSource cts = new CancellationTokenSource();
            // Result starts as Fail; each early return below only adds AlarmInfo, so a caller sees
            // Success only when the method reaches the end.
            HxResult hxResult = new HxResult() { Information = RE.GetInterpreter().GetText("xunifanyi.com|16579"), Result = ResultType.Fail };
            Task task = null;
            try
            {
                // Preconditions are checked in order (connected, initialized, homed, not
                // emergency-stopped), and only the first failing one is reported.
                if (!Connected) { hxResult.AlarmInfo = GetConnectInfo(); return hxResult; }
                if (!isInitialize) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|21956"); return hxResult; }
                if (!isHome) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|18053"); return hxResult; }
                if (isEMGStop) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|26180"); return hxResult; }

                // Arm index is 1-based. For example, with ArmIds [a, b] and PumpID b, FindIndex
                // gives 1, so armIndex is 2. An unknown PumpID gives -1 + 1 = 0.
                int armIndex = ArmIds.FindIndex(o => o == param.PumpID) + 1;
                AxisSet v_sPumpSet = _axesComp.GetPump(armIndex);
                if (v_sPumpSet == null || armIndex > ArmNum) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|15295"); return hxResult; }

                //加液点位数量要小于驱动点数
                if (param.ZmlPtList.Count > GetPumpLimit(param.PumpID)) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|25545"); return hxResult; }

                // Pamout, XPoins and YPoins are parallel arrays: entry i is the pump value at
                // point (XPoins[i], YPoins[i]), so all three must have the same non-zero length.
                if (param.Pamout == null || param.Pamout.Length == 0) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|23639") + this.ToText()._local("xunifanyi.com|16169"); return hxResult; }
                if (param.Pamout.Length != param.XPoins.Length || param.Pamout.Length != param.YPoins.Length) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|23639") + this.ToText()._local("xunifanyi.com|14309"); return hxResult; }

                List<AxisPos> axisPosList = new List<AxisPos>();
                // Only the largest X and largest Y are checked against the safe range, and they
                // are checked as separate axis positions.
                axisPosList.Add(new AxisPos(v_sPumpSet.GetX(), param.XPoins.Max()));
                axisPosList.Add(new AxisPos(v_sPumpSet.GetY(), param.YPoins.Max()));
                if (!this.CheckAxisPosIsInRange(axisPosList, hxResult, out hxResult))
                {
                    return hxResult;//不在加液安全区返回
                }


                // Monitor runs alongside the motion steps; it is cancelled and awaited in the
                // finally block on every exit path.
                task = PublicTaskScheduler.Factory.StartNew(() => { EMGMonitor(); }, cts.Token);

                bool home5On = false, home6On = false;  // DO_HOME_5  DO_HOME_6
                bool succ;
                _axesComp.GetDO(ArmMITAFEN.DO_HOME_5, ref home5On, true); _axesComp.GetDO(ArmMITAFEN.DO_HOME_6, ref home6On, true);
                // The motion steps need DO_HOME_5 on and DO_HOME_6 off; the outputs are written
                // only when the read state differs.
                if (!home5On || home6On)
                {
                    succ = _axesComp.SetDO(ArmMITAFEN.DO_HOME_5, true);
                    succ &= _axesComp.SetDO(ArmMITAFEN.DO_HOME_6, false);
                    if (!succ) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|8247") + this.ToText()._local("xunifanyi.com|15302"); return hxResult; }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }
                }

                // First throws if no CLZ axis exists; the catch below turns that into a Fail
                // result. A ZeroPos of 5.0 triggers a move to 0 at speed 100 with a 60 timeout,
                // while 0.005 or any negative value is skipped.
                float zeroPos = _axesComp.Axes.First(o => o.AxisType == AxisType.CLZ).ZeroPos;
                if (zeroPos > 0 && Math.Abs(zeroPos - 0) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { AxisType.CLZ.ToString() }, true);
                    succ = _axesComp.Move(AxisType.CLZ.ToString(), 0, 100, true, 60);
                    if (!succ) { hxResult.AlarmInfo = string.Concat(ToText()._local("xunifanyi.com|1709"), ToText()._local("xunifanyi.com|11872"), AxisType.CLZ); return hxResult; }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }
                }

                zeroPos = _axesComp.Axes.First(o => o.AxisType == AxisType.CLX).ZeroPos;
                if (zeroPos > 0 && Math.Abs(zeroPos - 0) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { AxisType.CLX.ToString() }, true);
                    succ = _axesComp.Move(AxisType.CLX.ToString(), 0, 100, true, 60);
                    if (!succ) { hxResult.AlarmInfo = string.Concat(ToText()._local("xunifanyi.com|1709"), ToText()._local("xunifanyi.com|11872"), AxisType.CLX); return hxResult; }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }
                }

                // The pump's own CLC axis is found by comparing the AxisType name with the pump's
                // CLC name, then returned to 0 the same way as CLZ and CLX.
                zeroPos = _axesComp.Axes.First(o => o.AxisType.ToString() == v_sPumpSet.GetCLC()).ZeroPos;
                if (zeroPos > 0 && Math.Abs(zeroPos - 0) > 0.01)
                {
                    this.SetCurrentMoveAxisNames(new string[] { v_sPumpSet.GetCLC() }, true);
                    succ = _axesComp.Move(v_sPumpSet.GetCLC(), 0, 100, true, 60);
                    if (!succ) { hxResult.AlarmInfo = string.Concat(ToText()._local("xunifanyi.com|1709"), ToText()._local("xunifanyi.com|11872"), v_sPumpSet.GetCLC()); return hxResult; }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }
                }

                // Groups targets whose X and Y are both within 1 unit of an existing key. For
                // example, (10,10) with pump 1 and then (10.5,9.8) with pump 2 give one key
                // (10,10) with list [1,2]. Each point is compared only with the stored keys, not
                // with the other members of a group.
                var pamCoord_dict = new Dictionary<Point, List<int>>();
                pamCoord_dict.Add(new Point() { X = param.XPoins[0], Y = param.YPoins[0] }, new List<int> { param.Pamout[0] });

                for (int i = 1; i < param.XPoins.Length; i++)
                {
                    Point coord_ckPoint = pamCoord_dict.Keys.FirstOrDefault(t => Math.Abs(Math.Abs(t.X - param.XPoins[i])) < 1 && Math.Abs(Math.Abs(t.Y - param.YPoins[i])) < 1);
                    if (coord_ckPoint == null)
                    {
                        pamCoord_dict.Add(new Point() { X = param.XPoins[i], Y = param.YPoins[i] }, new List<int> { param.Pamout[i] });
                    }
                    else
                    {
                        pamCoord_dict[coord_ckPoint].Add(param.Pamout[i]);
                    }
                }

                // Each group gets one XY move followed by one pump move.
                for (int i = 0; i < pamCoord_dict.Count; i++)
                {
                    Point coord = pamCoord_dict.Keys.ElementAt(i);
                    this.SetCurrentMoveAxisNames(new string[] { v_sPumpSet.GetX(), v_sPumpSet.GetY() }, true);
                    succ = _axesComp.MoveXY(v_sPumpSet.GetX(), v_sPumpSet.GetY(), coord.X, coord.Y, 100, true);
                    if (!succ) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|17043"); return hxResult; }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }


                    // The outputs are switched to DO_HOME_5 off and DO_HOME_6 on only after the
                    // first XY move succeeds. They stay that way for the later groups until the
                    // restore step after the loop.
                    if (i == 0)
                    {
                        succ = _axesComp.SetDO(ArmMITAFEN.DO_HOME_5, false);
                        succ &= _axesComp.SetDO(ArmMITAFEN.DO_HOME_6, true);
                        if (!succ) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|23727") + this.ToText()._local("xunifanyi.com|15302"); return hxResult; }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }
                    }

                    // Pamout values are passed as pump move identifiers, and each one gets the
                    // same param.Velocity, so the two sequences always have equal length.
                    var pamIds = pamCoord_dict[coord].Select(o => o.ToString());
                    var pamOuts = pamCoord_dict[coord].Select(o => param.Velocity);
                    this.SetCurrentMoveAxisNames(pamIds, true);
                    succ = _axesComp.MovePump(pamIds, pamOuts.ToArray(), param.PumpID);
                    if (!succ) { hxResult.AlarmInfo = string.Concat(this.ToText()._local("xunifanyi.com|16484"), " ", string.Join(",", pamIds)); return hxResult; }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }
                }


                // Puts the outputs back to DO_HOME_5 on and DO_HOME_6 off. Early returns inside
                // the loop skip this step.
                succ = _axesComp.SetDO(ArmMITAFEN.DO_HOME_5, true);
                succ &= _axesComp.SetDO(ArmMITAFEN.DO_HOME_6, false);
                if (!succ) { hxResult.AlarmInfo = this.ToText()._local("xunifanyi.com|8247") + this.ToText()._local("xunifanyi.com|15302"); return hxResult; }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult)) { return hxResult; }

                hxResult.Result = ResultType.Success;
                return hxResult;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing axis in First, becomes a Fail result with the
                // exception text instead of propagating.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // Cancels, then waits, so the monitor task has finished, or was never started,
                // before the result is logged. Exceptions from Wait are swallowed, including the
                // one thrown for a task cancelled before it ran.
                cts.SafeCancel();
                try
                {
                    if (task != null) { task.Wait(); }
                }
                catch (Exception) { }
                FZlog.Cylog().QW(FZlog.FLKlmfKZv7Cd10MNXTb.A2XUIUGS34CI03SCJSlMXpi(2241) + hxResult.ToString());
            }
        }
    }
}
