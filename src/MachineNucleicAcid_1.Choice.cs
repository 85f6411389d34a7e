/*
 * Runs one arm through a tip insert-and-retract sequence and reports the outcome as an HxResult.
 * It checks the machine state and the parameters, confirms a tip with _tipsComp, and range-checks
 * target positions before any motion. It then raises Z, returns X to 0, optionally recomputes the
 * hole depth from the culture-dish distance map, moves XY, lowers Z, optionally shifts XY by the
 * suck offsets, raises Z again, and rechecks the tip. A background WaitTask runs from just before
 * the first motion until the finally block cancels and joins it.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Each failure path returns early with a localized AlarmInfo and Result left at Fail;
        /// after each completed move, CheckAndResponseInterruptSignal can also end the call early.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Choice(ChoiceMParam param)
        {
            HxResult returnresult = default;
            bool hasTip = false;
            Task task = null;
            string jsonArgs = default;
            bool checkTpResult = false;
            // Called before any engineLan lookup, so every message below uses the current
            // language.
            SetLanguage();
            // The result starts as Fail and only the last step sets Success, so every early return
            // and the catch block report failure without setting it again.
            returnresult = new HxResult() { Information = engineLan["Arm"] + param.armId.ToString(), Result = ResultType.Fail };
            var cts = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier call before this sequence begins.
            currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the input and replaces param with a new instance, so the
            // later change to holeDepth does not reach the caller's object.
            jsonArgs = JsonConvert.SerializeObject(param);
            dwIn("Choice param: " + jsonArgs);
            param = JsonConvert.DeserializeObject<ChoiceMParam>(jsonArgs);
            try
            {
                // Preconditions are tested in this order: connected, initialized, at home, no
                // emergency stop; the first one that fails decides the alarm.
                if (!Connected)
                {
                    returnresult.AlarmInfo = GetConnectInfo();
                    return returnresult;
                }
                if (!isInitialize)
                {
                    returnresult.AlarmInfo = engineLan["Machine is not initialized"];
                    return returnresult;
                }
                if (!isHome)
                {
                    returnresult.AlarmInfo = engineLan["Machine is not at the home location"];
                    return returnresult;
                }
                if (isEMGStop)
                {
                    returnresult.AlarmInfo = engineLan["EMG signal"];
                    return returnresult;
                }
                // FindIndex is zero-based, so the +1 makes armId one-based: with ArmIds [3, 5] and
                // param.armId 5, armId is 2; an id that is not found gives 0.
                int armId = ArmIds.FindIndex((int index) => { return index == param.armId; }) + 1;
                AxisSet axisSet = _axesComp.getObj(armId);
                if (axisSet == null || armId > ArmNum)
                {
                    returnresult.AlarmInfo = engineLan["Qpcr machine 0A1 outside the measurement range"];
                    return returnresult;
                }
                // Accepted sample rows are 1 through 8 inclusive.
                if (param.sampleRow < 1 || param.sampleRow > 8)
                {
                    returnresult.AlarmInfo = engineLan["SampleRow Outside the range"];
                    return returnresult;
                }
                if (param.pipetteInsertDepth > param.holeDepth)
                {
                    returnresult.AlarmInfo = engineLan["Insert depth can not > hole depth"];
                    return returnresult;
                }
                if (param.tipHeight == 0)
                {
                    returnresult.AlarmInfo = engineLan["Consumable height"] + " not found";
                    return returnresult;
                }
                // Both Z targets are range-checked with X and Y before anything moves; holeDepth
                // may be recomputed later, so it is checked again afterwards.
                var axisPosLst = new List<AxisPos>();
                axisPosLst.Add(new AxisPos(axisSet.x, param.x));
                axisPosLst.Add(new AxisPos(axisSet.y, param.y));
                axisPosLst.Add(new AxisPos(axisSet.z, param.holeDepth));
                axisPosLst.Add(new AxisPos(axisSet.z, param.pipetteInsertDepth));
                //检查轴是否超出此机器移动工作范围？超出工作范围停止当前指令，返回。
                if (!this.CheckAxisPosIsInRange(axisPosLst, returnresult, out returnresult))
                    return returnresult;
                // Motion only starts once the tip check succeeds and reports a tip present.
                checkTpResult = _tipsComp.CheckTipMound(axisSet.name, true, ref hasTip);
                if (!checkTpResult || !hasTip)
                {
                    returnresult.AlarmInfo = engineLan["No tip detected"];
                    returnresult.Result = ResultType.Fail;
                    return returnresult;
                }
                // Started on the same token that the finally block cancels, so it runs only while
                // this call is in progress.
                task = Task.Factory.StartNew(delegate
                {
                    WaitTask(cts.Token);
                }, cts.Token);
                SetCurrentMoveAxisNames(new string[] { axisSet.z }, true);
                var pzAxis = _axesComp.Axes.First(a => { return a.Name == axisSet.z; });
                float zLocation = _axesComp.getLocation(pzAxis);
                // Z is raised only when it sits above the insert depth by more than 0.01: at 12.5
                // with depth 10 it moves to 10, at 10.005 it stays put.
                if (zLocation > param.pipetteInsertDepth && Math.Abs(zLocation - param.pipetteInsertDepth) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.z }, true);
                    checkTpResult = axisMove(_axesComp, axisSet.z, param.pipetteInsertDepth, 100, true, 60);
                    if (!checkTpResult)
                    {
                        returnresult.AlarmInfo = engineLan["Machine moving timeout"];
                        returnresult.Result = ResultType.Fail;
                        return returnresult;
                    }
                    if (!CheckAndResponseInterruptSignal(returnresult, out returnresult)) return returnresult;
                }
                var pxAxis = _axesComp.Axes.First(a => { return a.Name == axisSet.x; });
                float xLocation = _axesComp.getLocation(pxAxis);
                // X returns to 0 only when its position is positive and more than 0.01 from zero;
                // a position of 0 or below is left as it is.
                if (xLocation > 0 && Math.Abs(xLocation) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axisSet.x }, true);
                    checkTpResult = axisMove(_axesComp, axisSet.x, 0, 100, true, 60);
                    if (!checkTpResult)
                    {
                        returnresult.AlarmInfo = engineLan["Machine moving timeout"];
                        return returnresult;
                    }
                    if (!CheckAndResponseInterruptSignal(returnresult, out returnresult)) return returnresult;
                }
                // Both distance fields are reset first, so a missing template or module leaves
                // them at 0.
                if (param.useCultureDistance)
                {
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    if (!globalCultureDistanceMap.ContainsKey(param.templateName))
                    {
                        returnresult.AlarmInfo = engineLan["Board Type"] + param.templateName;
                        return returnresult;
                    }
                    var testTipInPutMDName = "TestTipInPut";
                    var qPCrDistaneMeasureModule = _distaneMeasuresComp.getObj(testTipInPutMDName);
                    if (qPCrDistaneMeasureModule == null)
                    {
                        returnresult.AlarmInfo = engineLan["testing tip input not found"];
                        return returnresult;
                    }
                    globalCultureDishDistance = globalCultureDistanceMap[param.templateName].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    dwIn(string.Format("Use main distance: {0}", globalCultureDishDistance));
                    // Hole depth becomes the template's largest distance minus the module's Y
                    // minus tip height, for example 120 − 30 − 50 = 40, replacing the value passed
                    // in.
                    param.holeDepth = localCultureDishDistance - qPCrDistaneMeasureModule.Y - param.tipHeight;
                    dwIn("Start decrease: " + JsonConvert.SerializeObject(param));
                }
                // Only the Z hole depth is checked again here, since it is the only target that
                // step 140 can change.
                axisPosLst = new List<AxisPos>();
                axisPosLst.Add(new AxisPos(axisSet.z, param.holeDepth));
                //检查轴是否超出此机器移动工作范围？超出工作范围停止当前指令，返回。
                if (!this.CheckAxisPosIsInRange(axisPosLst, returnresult, out returnresult))
                    return returnresult;
                // XY reaches the target while Z is still raised, before the descent.
                SetCurrentMoveAxisNames(new string[] { axisSet.x, axisSet.y }, true);
                checkTpResult = axisMove(_axesComp, axisSet.x, axisSet.y, param.x, param.y, 100, true);
                if (!checkTpResult)
                {
                    returnresult.AlarmInfo = engineLan["Machine moving timeout"];
                    returnresult.Result = ResultType.Fail;
                    return returnresult;
                }
                if (!CheckAndResponseInterruptSignal(returnresult, out returnresult)) return returnresult;

                SetCurrentMoveAxisNames(new string[] { axisSet.z }, true);

                checkTpResult = axisMove(_axesComp, axisSet.z, param.holeDepth, 100, true, 60);
                if (!checkTpResult)
                {
                    returnresult.AlarmInfo = engineLan["Machine moving timeout"];
                    returnresult.Result = ResultType.Fail;
                    return returnresult;
                }
                if (!CheckAndResponseInterruptSignal(returnresult, out returnresult)) return returnresult;
                // The offset move runs when either offset is positive; for example, x 100 with
                // suckInDepth 2 targets x 102. It passes 30 where the other moves pass 100. The
                // reserve setting is applied on both branches.
                if (param.suckInDepth > 0 || param.suckInLen > 0)
                {
                    _suckerComp.YasukiehowiReserveSet(param.YasukiehowiReserve);
                    SetCurrentMoveAxisNames(new string[] { axisSet.x, axisSet.y }, true);
                    checkTpResult = axisMove(_axesComp, axisSet.x, axisSet.y, param.x + param.suckInDepth, param.y + param.suckInLen, 30, true);
                    if (!checkTpResult)
                    {
                        returnresult.AlarmInfo = engineLan["suck machine moving timeout"];
                        returnresult.Result = ResultType.Fail;
                        return returnresult;
                    }
                    if (!CheckAndResponseInterruptSignal(returnresult, out returnresult)) return returnresult;
                }
                else
                {
                    _suckerComp.YasukiehowiReserveSet(param.YasukiehowiReserve);
                }
                SetCurrentMoveAxisNames(new string[] { axisSet.z }, true);
                // Raises Z back to the insert depth before the tip is checked again.
                checkTpResult = axisMove(_axesComp, axisSet.z, param.pipetteInsertDepth, 100, true, 60);
                if (!checkTpResult)
                {
                    returnresult.AlarmInfo = engineLan["Machine moving timeout"];
                    returnresult.Result = ResultType.Fail;
                    return returnresult;
                }
                if (!CheckAndResponseInterruptSignal(returnresult, out returnresult)) return returnresult;
                // The second tip check, after the retract, decides whether the whole call
                // succeeds.
                checkTpResult = _tipsComp.CheckTipMound(axisSet.name, true, ref hasTip);
                if (!checkTpResult || !hasTip)
                {
                    returnresult.AlarmInfo = engineLan["No tip detected"];
                    returnresult.Result = ResultType.Fail;
                    return returnresult;
                }
                returnresult.Result = ResultType.Success;
                return returnresult;
            }
            catch (Exception ee)
            {
                // Any exception text becomes the alarm, and Result stays Fail.
                returnresult.AlarmInfo = ee.ToString();
                return returnresult;
            }
            finally
            {
                // The background task is cancelled, then awaited, and any exception from that wait
                // is ignored, so cleanup cannot replace the result being returned.
                cts.Cancel();
                try
                {
                    if (task != null)
                    {
                        task.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Runs on every exit path, early returns included, so each call logs its final
                // result.
                dwIn("Finish choice: " + JsonConvert.SerializeObject(returnresult));
            }
        }
    }
}
