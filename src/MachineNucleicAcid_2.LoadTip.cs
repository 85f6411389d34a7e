/*
 * Loads pipette tips onto the arm's tip channels in one long sequence. It first rejects the call
 * unless the machine is connected, initialized, homed and not in emergency stop, then checks the
 * tip indexes and spacings. It replaces the spacing, interval and per-tip depths with values taken
 * from the configured tip centers, and range-checks the targets and tip presence. It then sends
 * the selected tip Z axes to 0, clears the arm and gripper away from the tray, sets tip spacing
 * and moves Y to StartX, and runs the mount motion chosen by TipMountMode. Every failed check or
 * move returns the shared result with an AlarmInfo, and interrupt checks sit between moves. A
 * background ParamsRefresh task runs alongside and is cancelled and awaited in the finally block
 * before the result is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {
            SetLanguage();
            // Result starts as Fail, so every early return reports failure without setting it
            // again. Information holds the method name plus the runtime type name of the
            // parameter.
            HxResult result = new HxResult() { Information = nameof(LoadTip) + ":" + param.GetType().ToString(), Result = ResultType.Fail };
            // The token only affects whether the ParamsRefresh task starts. The finally block
            // cancels it and then waits for that task.
            CancellationTokenSource _cts = new CancellationTokenSource();
            Task task = null;
            bool isBadTipAvailable, checkRes;
            List<string> outMsgList;

            // Clears any pending interrupt command so that one left over from an earlier operation
            // does not stop this call at its first CheckAndResponseInterruptSignal.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the caller's parameters and swaps param for a freshly
            // deserialized copy. The Set… calls below therefore change the copy, not the caller's
            // object.
            string paramJson = JsonConvert.SerializeObject(param);
            Log4net.Log("LoadTip param: " + paramJson);
            param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(paramJson);
            // Depth that every selected tip Z axis is sent to before any sideways motion.
            float tipSafeZ = 0f;

            try
            {
                #region check
                // State checks run in this order: connection, initialization, homing, emergency
                // stop. The first one that fails decides the alarm.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = ReadInfoFromResource("NotInitialize");
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = ReadInfoFromResource("NotHome");
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = ReadInfoFromResource("IsEMGStop");
                    return result;
                }
                #endregion

                #region Init
                // armId is one more than the position of the first ArmIds entry equal to 1, so
                // {2,1} gives 2. With no such entry FindIndex returns -1 and armId becomes 0.
                int armId = ArmIds.FindIndex((m) => m == 1) + 1;
                AxisSet _axes = (AxisSet)GetComponent(ComponentNameType.AxisSet, armId);
                if (_axes == null || armId > ArmNum)
                {
                    result.AlarmInfo = ReadInfoFromResource("InvalidArmId");
                    return result;
                }
                // TipIndexs must be non-empty, each value in 1..4, and without duplicates. For
                // example {1,3} passes, while {2,2} or {0,1} fails with InvalidParameter.
                if (param.TipIndexs.Length == 0 || param.TipIndexs.Any((m) => m > 4 || m < 1) || (param.TipIndexs.Distinct().Count<int>() != param.TipIndexs.Length))
                {
                    result.AlarmInfo = ReadInfoFromResource("InvalidParameter");
                    return result;
                }
                // The SafePosError alarm carries code 0 here for any caller separation distance
                // that is zero or negative.
                if (param.TipSeparationDistances.Any<float>(s => s <= 0)) {
                    result.AlarmInfo = string.Format(ReadInfoFromResource("SafePosError"), 0);
                    return result;
                }
                // Code 1 is used when the indexes give mount mode 1 and DirectAndSpacing gives
                // direction 0.
                if (MachineLoadTipParam.TipMountMode(param.TipIndexs) == 1 && MachineLoadTipParam.TipMountDirection(param.DirectAndSpacing) == 0) {
                    result.AlarmInfo = string.Format(ReadInfoFromResource("SafePosError"), 1);
                    return result;
                }
                // Each 1-based tip index is made zero-based and passed through ConvertIndex to
                // pick its configured tip center. The fourth coordinate is always 0.
                Point3D[] point3Ds = param.TipIndexs.Select<int, Point3D>((n) =>
                {
                    int i = n - 1;
                    return new Point3D(this.TipCenterPos[this.ConvertIndex(i)].X, this.TipCenterPos[this.ConvertIndex(i)].Y, this.TipCenterPos[this.ConvertIndex(i)].Z, 0f);
                }).ToArray<Point3D>();
                // The caller's spacing, interval and depths are overwritten from these centers.
                // Separation is the average X, the interval is the first center's Y, and the Z
                // targets are each center's Z in TipIndexs order. For example, centers at X 9 and
                // 11 give a separation of 10.
                param.SetTipSeparationDistances(point3Ds.Select<Point3D, float>((p) => p.X).Average());
                param.SetCurrentPipsIntervalDistances(point3Ds[0].Y);
                param.SetsTipZMoveTo(point3Ds.Select<Point3D, float>((p) => p.Z).ToArray<float>());
                Log4net.Log("LoadTip adjusted param: " + JsonConvert.SerializeObject(param));
                // TarZ must not be above the lowest mount depth, because every mode finishes by
                // retracting the mounted tips to TarZ. The depths checked are the rack depths set
                // above, not the ones the caller sent.
                if (param.TarZ > param.TipZMoveTo.Min())
                {
                    result.AlarmInfo = ReadInfoFromResource("InvalidConst");
                    return result;
                }
                List<AxisPos> pts = new List<AxisPos>();
                pts.Add(new AxisPos(_axes.AxisYName, param.StartX));
                // The out parameter replaces result, so when StartX is outside the Y axis range
                // the alarm filled in by CheckAxisPosIsInRange is the one returned.
                if (!CheckAxisPosIsInRange(pts, result, out result))
                    return result;
                pts.Clear();
                // The tip range check covers the first and last group Z axes at the first center's
                // depth, plus the first selected tip's axis at both the deepest mount depth and
                // TarZ.
                pts.Add(new AxisPos(_axes.TipsGroupZNames[0], point3Ds[0].Z));
                pts.Add(new AxisPos(_axes.TipsGroupZNames[_tipsComp.TipsAll.Length - 1], (float)(point3Ds[0].Z)));
                pts.Add(new AxisPos(_axes.TipsGroupZNames[param.TipIndexs[0] - 1], param.TipZMoveTo.Max()));
                pts.Add(new AxisPos(_axes.TipsGroupZNames[param.TipIndexs[0] - 1], param.TarZ));
                if (!CheckTipPosIsInRange(pts, result, out result))
                    return result;
                // Maps each tip index through TipDriverSNMapping. The query is lazy and is
                // re-evaluated each time it is used for a move or check below.
                IEnumerable<string> enumerable = param.TipIndexs.Select<int, string>((m) => TipDriverSNMapping[m]);
                // Pre-mount check with the flag false. The call fails if the check itself fails or
                // isBadTipAvailable comes back false, and the alarm lists every outMsgList entry.
                checkRes = _tipsComp.CheckTipMound(enumerable, false, out isBadTipAvailable, out outMsgList);
                if (!checkRes || !isBadTipAvailable)
                {
                    result.AlarmInfo = string.Format(ReadInfoFromResource("CheckTipMound"), string.Join(",", (IEnumerable<string>)outMsgList));
                    return result;
                }
                // ParamsRefresh runs in parallel with all the motion below. Only the finally block
                // waits for it.
                task = Task.Factory.StartNew(() => param.ParamsRefresh(), _cts.Token);
                #endregion
                #region Check Initial Positions
                // Resolves each TipsGroupZNames entry to its HXAxis and keeps those whose
                // GetTipIndexFromZName plus 1 appears in TipIndexs. First throws if a name has no
                // axis, which ends in the catch block.
                IEnumerable<HXAxis> tipGroupZs = _axes.TipsGroupZNames.Select<string, HXAxis>((n) => this._axesComp.Axes.First<HXAxis>((m) => m.Name == n)).ToList().FindAll((n) => param.TipIndexs.Contains<int>(GetTipIndexFromZName(n.Name) + 1));
                IEnumerable<string> names = tipGroupZs.Select<HXAxis, string>((n) => n.Name);
                if (tipGroupZs.Count<HXAxis>() > 0)
                {
                    SetCurrentMoveTipNames(names, true);
                    // The selected tips are driven to tipSafeZ (0) before the arm moves in X or Y.
                    checkRes = _tipsComp.MoveAbsZ(names, Enumerable.Repeat(tipSafeZ, tipGroupZs.Count<HXAxis>()).ToArray<float>(), 100);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailMove");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                #endregion
                #region Move to Camera Solt
                HXAxis _gripperZ = _grippersComp.Axes.First<HXAxis>((n) => n.Name == "Z");
                // The gripper Z reading is captured once here. The comparisons further down reuse
                // this value even after the gripper has moved.
                float _gripperMeasuredZ = _gripperZ.MeasuredPos;
                HXAxis _armZ = _axesComp.Axes.First<HXAxis>((n) => n.Name == param.TipsComponents[0].TipGroupZName);
                // The tip group Z axis of the first TipsComponents entry goes to its SafePos only
                // when it is more than 0.01 away.
                if (Math.Abs(_armZ.MeasuredPos - _armZ.SafePos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[1] { param.TipsComponents[0].TipGroupZName }, true);
                    checkRes = _axesComp.MovePos(param.TipsComponents[0].TipGroupZName, _armZ.SafePos, 100, true, 60);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailMove");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                HXGripper gripper = (HXGripper)_grippersComp.GetRealGripperDevice(param.TipsComponents[0].TipRGripperName);
                HXAxis _gripAxis = _grippersComp.Axes.First<HXAxis>((n) => n.Name == "GRIP");
                // The gripper counts as open when GRIP is past LoosenBeforePck in its gripping
                // direction: below it when AxisGrippingObjectDirection is 3, above it otherwise.
                bool _gripOpening = gripper.AxisGrippingObjectDirection == 3 ? _gripAxis.MeasuredPos < gripper.LoosenBeforePck : _gripAxis.MeasuredPos > gripper.LoosenBeforePck;//夹爪张开状态
                HXAxis _tipsarmX = (HXAxis)_axesComp.GetAxisWithName(param.TipsComponents[0].TipGroupYName);
                HXAxis _tipsarmZ = (HXAxis)_axesComp.GetAxisWithName(param.TipsComponents[0].TipGroupZName);
                // Three flags compare StartX, the arm's current Y-axis position and its Z position
                // against the gripper's tray pick distances, with a 0.01 margin. For example,
                // StartX 120 against DistancePckXFromTray 100 sets the first flag.
                bool _tipsGreateThanOuttips = param.StartX - gripper.DistancePckXFromTray > 0.01f;
                bool _tipsArmXGreateThanOuttips = _tipsarmX.MeasuredPos - gripper.DistancePckXFromTray > 0.01f;
                bool _tipsArmZGreateThanOuttips = _tipsarmZ.MeasuredPos - gripper.DistancePckZFromTray > 0.01f;
                // The gripper-clearing steps run only if the gripper is open or at least one flag
                // is set.
                if (_gripOpening || _tipsGreateThanOuttips || _tipsArmXGreateThanOuttips || _tipsArmZGreateThanOuttips)
                {
                    if (!isGriped)
                    {
                        // When not already gripping, and the gripper reports an object in hand
                        // with its Z more than 0.1 from 0, the gripper Z is first raised to 0.
                        checkRes = _grippersComp.CheckObjectInHand(param.TipsComponents[0].TipRGripperName, false, out var check, true);
                        if (checkRes && check)
                        {
                            HXAxis _gripZAxis = _grippersComp.Axes.First<HXAxis>((n) => n.Name == "Z");
                            if (Math.Abs(_gripZAxis.MeasuredPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[1] { "Z" }, true);
                                checkRes = _grippersComp.MovePos(param.TipsComponents[0].TipRGripperName, 0, 100, 30, 10);
                                if (!checkRes)
                                {
                                    result.AlarmInfo = ReadInfoFromResource("FailMove");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                    // Runs only when StartX is beyond the tray distance, the arm is beyond it in Y
                    // or Z, and the captured gripper Z differs from LoosenBeforePck by more than
                    // 0.1. Each arm axis that is beyond its limit moves back to that limit, and
                    // the other keeps its current position.
                    if ((_tipsArmXGreateThanOuttips || _tipsArmZGreateThanOuttips) && _tipsGreateThanOuttips && Math.Abs(_gripperMeasuredZ - gripper.LoosenBeforePck) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[2] { param.TipsComponents[0].TipGroupYName, param.TipsComponents[0].TipGroupZName }, true);
                        checkRes = _axesComp.MovePosXZ(param.TipsComponents[0].TipGroupYName, param.TipsComponents[0].TipGroupZName, _tipsArmXGreateThanOuttips ? gripper.DistancePckXFromTray : _tipsarmX.MeasuredPos, _tipsArmZGreateThanOuttips ? gripper.DistancePckZFromTray : _tipsarmZ.MeasuredPos, 100, true);
                        if (!checkRes)
                        {
                            result.AlarmInfo = ReadInfoFromResource("FailMove");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }//z轴移到堆盘上方
                    // The gripper is moved to LoosenBeforePck when it is open or StartX is beyond
                    // the tray. The test uses the Z reading captured before any gripper move.
                    if ((_gripOpening || _tipsGreateThanOuttips))
                    {
                        if (Math.Abs(_gripperMeasuredZ - gripper.LoosenBeforePck) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[1] { "GRIP" }, true);
                            checkRes = _grippersComp.MovePos(param.TipsComponents[0].TipRGripperName, gripper.LoosenBeforePck, 100, 0, 60);
                            if (!checkRes)
                            {
                                result.AlarmInfo = ReadInfoFromResource("FailMove");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                #endregion
                #region Move to Safe Position
                // When isXYMoveAsync is set, the Y move starts without waiting and the spacing
                // change runs during it, followed by a wait of up to 60 for Y to stop. Otherwise
                // the spacing is set first and Y then moves with a blocking call.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[1] { param.TipsComponents[0].TipGroupYName }, false);
                    checkRes = _axesComp.MovePosAsync(param.TipsComponents[0].TipGroupYName, param.StartX, 100);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailAxisY");
                        return result;
                    }
                    float[] checkSpacings = param.TipSeparationDistances;
                    float[] currentSpacings = _tipsComp.tips.SeparationDistance;
                    float currentZ = _tipsComp.GetAxisWithName(_axes.TipsGroupZNames[param.TipIndexs[0] - 1]).MeasuredPos;
                    bool checkspacingNotEqual = false;
                    // Walks checkSpacings and reads currentSpacings at the same index. Any
                    // difference above 0.1 sets the flag and ends the loop.
                    for (int i = 0; i < checkSpacings.Length; i++)
                    {
                        if (Math.Abs(checkSpacings[i] - currentSpacings[i]) > 0.1)
                        {
                            checkspacingNotEqual = true;
                            break;
                        }
                    }//从SH需要改变间距
                    // SetTips moves all group Z axes to the first center's depth and applies the
                    // spacings. It is skipped only when Z is within 0.1 of that depth and every
                    // spacing matches.
                    if (Math.Abs(currentZ - point3Ds[0].Z) > 0.1 | checkspacingNotEqual)
                    {
                        SetCurrentMoveTipNames(_axes.TipsGroupZNames, true);
                        checkRes = _tipsComp.SetTips(point3Ds[0].Z, checkSpacings, 100);
                        if (!checkRes)
                        {
                            result.AlarmInfo = ReadInfoFromResource("FailSetTips");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Fails when the wait reports the Y axis as not stopped, or when it stops with
                    // moveError set.
                    if (!_axesComp.IsMoveStop(new HXAxis[1] { (HXAxis)_axesComp.GetAxisWithName(param.TipsComponents[0].TipGroupYName) }, out var moveError, 60, 0, true) || moveError)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailWaitNMoveDone");
                        result.Result = ResultType.Fail;
                        return result;
                    }//轴运动完成
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Empties the moving-axis list now that the asynchronous Y move has finished.
                    SetCurrentMoveAxisNames(new string[0], true);
                    #endregion
                    #region MoveToProcessingPosition
                } else
                {
                    float[] checkSpacings = param.TipSeparationDistances;
                    float[] currentSpacings = _tipsComp.tips.SeparationDistance;
                    float currentZ = _tipsComp.GetAxisWithName(_axes.TipsGroupZNames[param.TipIndexs[0] - 1]).MeasuredPos;
                    bool checkspacingNotEqual = false;
                    for (int i = 0; i < checkSpacings.Length; i++)
                    {
                        if (Math.Abs(checkSpacings[i] - currentSpacings[i]) > 0.1)
                        {
                            checkspacingNotEqual = true;
                            break;
                        }
                    }//从SH需要改变间距
                    if (Math.Abs(currentZ - point3Ds[0].Z) > 0.1 | checkspacingNotEqual)
                    {
                        SetCurrentMoveTipNames(_axes.TipsGroupZNames, true);
                        checkRes = _tipsComp.SetTips(point3Ds[0].Z, checkSpacings, 100);
                        if (!checkRes)
                        {
                            result.AlarmInfo = ReadInfoFromResource("FailSetTips");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    // Clears the list and then registers only the Y axis, with the flag false,
                    // before the blocking Y move.
                    SetCurrentMoveAxisNames(new string[0], true);
                    SetCurrentMoveAxisNames(new string[1] { param.TipsComponents[0].TipGroupYName }, false);

                    checkRes = _axesComp.MovePos(param.TipsComponents[0].TipGroupYName, param.StartX, 100, true, 60);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailAxisY");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                #endregion

                #region Process
                // Modes 0 and 1 end here with the 2SolutionHM alarm, and the tips do not move.
                // Modes 2 and 3 mount. Any other mode value skips these branches and reaches
                // Success with no mount motion.
                if (MachineLoadTipParam.TipMountMode(param.TipIndexs) == 0)
                {
                    result.AlarmInfo = ReadInfoFromResource("2SolutionHM"); result.Result = ResultType.Fail; return result;
                }
                if (MachineLoadTipParam.TipMountMode(param.TipIndexs) == 1)//对CH或盘错位TIP安装
                {
                    result.AlarmInfo = ReadInfoFromResource("2SolutionHM"); result.Result = ResultType.Fail; return result;
                }
                else if (MachineLoadTipParam.TipMountMode(param.TipIndexs) == 2)//对SHtip安装
                {
                    // Mode 2 drives the selected tips to their depths, holds there for 3 seconds,
                    // then retracts them to TarZ. No mount check follows the retract.
                    SetCurrentMoveTipNames(enumerable, true);
                    checkRes = _tipsComp.MoveAbsZ(enumerable, param.TipZMoveTo, 100);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailSetTips");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    Thread.Sleep(3000);
                    SetCurrentMoveTipNames(enumerable, true);
                    checkRes = _tipsComp.MoveAbsZ(enumerable, Enumerable.Repeat(param.TarZ, enumerable.Count<string>()).ToArray<float>(), 100);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailMove");
                        return result;
                    }
                }
                else if (MachineLoadTipParam.TipMountMode(param.TipIndexs) == 3)//270对TIP相邻安装模式
                {
                    const float m1_LoadTipMountDistance = 15;
                    SetCurrentMoveTipNames(enumerable, true);
                    // Mode 3 first stops 15 short of each depth. Since TarZ may not exceed the
                    // smallest depth and the tips retract to TarZ, smaller Z is higher, so depths
                    // 80 and 82 give stops at 65 and 67.
                    checkRes = _tipsComp.MoveAbsZ(enumerable, param.TipZMoveTo.Select<float, float>((n) => n - m1_LoadTipMountDistance).ToArray<float>(), 100);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailSetTips");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    const float m1_LoadTipMountDistanceSafe = 40;
                    SetCurrentMoveTipNames(enumerable, true);
                    // The mount call gets the full depths, two zero arguments, and a final value
                    // of the first depth minus 40. A first depth of 80 gives 40.
                    checkRes = _tipsComp.LoadTip(enumerable, param.TipZMoveTo, 0, 0, param.TipZMoveTo[0] - m1_LoadTipMountDistanceSafe);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailSetTips");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    SetCurrentMoveTipNames(enumerable, true);
                    checkRes = _tipsComp.MoveAbsZ(enumerable, Enumerable.Repeat(param.TarZ, enumerable.Count<string>()).ToArray<float>(), 100);
                    if (!checkRes)
                    {
                        result.AlarmInfo = ReadInfoFromResource("FailMove");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Clears the moving tip list before the post-mount check.
                    SetCurrentMoveTipNames(null, true);

                    // The post-mount check runs with the flag true. On failure it sets AlarmCode
                    // TipMount, puts the outMsgList entries in Details, and adds an AlarmSummarize
                    // holding its own copy of Details to AlarmCollection.
                    checkRes = _tipsComp.CheckTipMound(enumerable, true, out isBadTipAvailable, out outMsgList);
                    if (!checkRes || !isBadTipAvailable)
                    {
                        var _names = (from m in outMsgList select m).ToList<string>(); //需返回是哪些TIP有取不到的现象
                        result.AlarmInfo = string.Format(ReadInfoFromResource("CheckTipMound"), string.Join(",", _names));
                        result.AlarmCode = AlarmCodeType.TipMount;
                        result.Details = _names;
                        result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                        return result;
                    }
                }
                #endregion

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including a First lookup that finds no axis, returns Fail with
                // the full exception text as AlarmInfo.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling before the wait means ParamsRefresh has either finished or never
                // started by the time the method returns. The empty catch swallows whatever Wait
                // throws, including a cancellation of the unstarted task.
                _cts.Cancel();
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
                // Logs the result on every exit path, including early returns and caught
                // exceptions.
                Log4net.Log("LoadTip result: " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
