/*
 * Unloads the tips held by the selected channels of one arm. It checks connection, initialisation
 * and emergency stop, then validates the request and derives Z targets from the tip locations.
 * Next it aligns the gripper with the arm, moves X and the tip Z/separation axes over the first
 * location, lowers the tips, drops them, optionally slides along X and lifts, and raises to the
 * immersion height. It then asks the tip component whether the tips are gone. A background gripper
 * homing task shares a cancellation source with the finally block, which calls
 * EmergencyStop_Anyway, waits briefly for the task and logs the result on every path.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using static DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation;


namespace DriverLib.Engine
{
    #region 核酸提取仪
    public partial class MachinemRNA : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 卸载枪头
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override HxResult UnloadTip(UnloadTipsMParamSH param)
        {
            // Called before the checks below, whose alarm texts all come from Res.
            SetLanguage();
            // Result starts as Fail and is set to Success only after the final tip check passes,
            // so each plain early return reports a failure with just AlarmInfo set.
            HxResult retResult = new HxResult() { Result = ResultType.Fail };
            // isMoveStop is reused as the success flag of every motion call; isTipsExist and
            // isTipsUnloaded are filled through ref by the stop and tip checks further down.
            bool isMoveStop = true, isInHand = false, isTipsExist = false, isTipsUnloaded = false;
            List<string> errorMessages = null;
            // The same source supplies the homing task's token and is handed to
            // EmergencyStop_Anyway in the finally block.
            CancellationTokenSource ctsGripperCheck = new CancellationTokenSource();

            Task taskGripIsEmpty = null, taskGripperHoming = null;
            // Resets the interrupt command shared through MachineBase before any motion, so the
            // interrupt checks after each step start from None.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            string paramStr = ToStr(param);
            MachineActionLog.SaveLog($"卸载枪头的原始参数：{paramStr}");
            // param is replaced by a newly deserialized object, so the edits made to Location and
            // Offset below act on that object rather than on the instance passed in.
            param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramStr);
            try
            {
                // The guards run in this order: connection, initialisation, emergency stop; each
                // returns before any axis moves, and the finally block still runs.
                if (!Connected)
                {
                    retResult.AlarmInfo = GetConnectInfo();
                    return retResult;
                }
                if (!isInitialize)
                {
                    retResult.AlarmInfo = Res("str_notInitialize");
                    return retResult;
                }
                if (isEMGStop)//急停
                {
                    retResult.AlarmInfo = Res("str_eMGStop");
                    return retResult;
                }
                #region 检查

                // FindIndex gives -1 when ArmId is absent, so the +1 yields 0; a match at index 1
                // yields axis index 2, which must also not exceed ArmNum.
                int axyPairId = ArmIds.FindIndex(m => m == param.ArmId) + 1;
                var axyPair = (AxisSet)_axesComp.Axes.ElementAtOrDefault(axyPairId);
                if (axyPair == null || axyPairId > ArmNum)
                {
                    retResult.AlarmInfo = Res("str_unloadTips_axesNotMatchTips");
                    return retResult;
                }
                // Rejects an empty ArmIds, any zero id, or duplicates; ids are 1-based because
                // later code indexes with id - 1. Example: [1, 1, 2] has 2 distinct values against
                // length 3 and is rejected.
                if (!(param.ArmIds.Length > 0 && param.ArmIds.Any(m => m == 0) == false) || param.ArmIds.Distinct().Count() != param.ArmIds.Length)
                {
                    retResult.AlarmInfo = Res("str_areYouWantToAddTipsOnTheDevice");
                    return retResult;
                }
                // Compared against the Offset values as received; an empty Offset makes Min throw,
                // which the catch turns into the alarm text.
                if (param.Immersion > param.Offset.Min())
                {
                    retResult.AlarmInfo = Res("str_chooseTipsAccordingPipetteVolumeHigherThanSampleVolume");
                    return retResult;
                }
                // The int cast truncates, so 1000.9 passes while 1001 is rejected.
                if (param.Volume.Any(m => (int)m > 1000))
                {
                    retResult.AlarmInfo = Res("str_chooseASmallPipetteAccordingTheSampleVolume");
                    return retResult;
                }
                // Example: ImmersionNum 50, Volume[0] 200, SafeVol 100 gives 50 - 27 + 200 = 223.
                param.ImmersionVolume[0] = param.ImmersionNum - 27 + Math.Max(param.Volume[0], param.SafeVol);


                // The point is built from the values as received; Offset is overwritten just
                // below, so immersionPoint.Z keeps the original Offset[0].
                Point3D immersionPoint = new Point3D(param.Immersion, param.ImmersionNum, param.Offset[0], 0);
                // Snapshot of the locations taken before Location[0].Z is averaged, so locationPoints still
                // holds each location's own Z.
                Point3D[] locationPoints = param.Location.Select(m => new Point3D(m.X, m.Y, m.Z, 0)).ToArray();
                // Example: Z values 10, 12, 14 give 12. This runs before Offset is rebuilt, so
                // Offset[0] gets the average while the other entries keep their own Z; the average
                // is also what targetZAbovePlace tests.
                param.Location[0].Z = param.Location.Average(m => m.Z);
                var firstLocationY = locationPoints[0].Y;
                // From here on, Offset holds the Z of each location and is used as the per-tip Z
                // target when lowering. The earlier Immersion check compared against the old
                // values.
                param.Offset = param.Location.Select(m => m.Z).ToArray();
                MachineActionLog.SaveLog($"卸载枪头接收到的参数：{ToStr(param)}");
                #endregion

                #region 取枪头
                // First list holds only the arm axis at the immersion X and goes through the axis
                // range check; X, Y and Z are appended afterwards for the tip range check.
                List<AxisPos> axisPos = new List<AxisPos>();
                axisPos.Add(new AxisPos(curAxes, immersionPoint.X));

                // Each check takes retResult and hands back a possibly updated copy through out;
                // on false that copy is returned as is.
                if (!CheckAxisPosIsInRange(axisPos, retResult, out retResult)) return retResult;

                CheckAxis(axisPos);

                axisPos.Add(new AxisPos(GetXName(), locationPoints[0].X));
                axisPos.Add(new AxisPos(GetYName(), firstLocationY));
                // Uses the highest original location Z, e.g. 14 for Z values 10, 12, 14.
                axisPos.Add(new AxisPos(GetZName(), locationPoints.Max(m => m.Z)));

                if (!CheckTipPosIsInRange(axisPos, retResult, out retResult)) return retResult;

                // Started before any gripper moves; the finally block waits up to five seconds for
                // it after the stop call.
                taskGripperHoming = Task.Run(new Action(() => { GripperHoming(taskGripIsEmpty, ctsGripperCheck.Token); }), ctsGripperCheck.Token);

                //张开爪子
                var pickTipGrippers = param.ArmIds.Select(m => _tipsComp.tips.grippers_ids[m - 1]).ToList();
                // Each 1-based arm id is mapped to a gripper name and then to its axis object; a
                // name with no matching axis makes First throw, which ends in the catch.
                var grippers = pickTipGrippers.Select(m => _grippersComp.Axes.First(m1 => m1.name == m)).ToList();
                // Only grippers of type Get are raised to the Immersion height before the X
                // alignment; others are left where they are.
                var getGrippers = grippers.FindAll(m => ((HXGripper)m).type == AxisGripperType.Get);
                var getGripperNames = getGrippers.Select(m => m.name);
                if (getGrippers.Count() > 0)
                {
                    SetCurrentMoveTipNames(getGripperNames, true);
                    isMoveStop = _tipsComp.MoveAbsZ(getGripperNames, Enumerable.Repeat(param.Immersion, getGrippers.Count()).ToArray(), 100);
                    if (!isMoveStop)
                    {
                        retResult.AlarmInfo = Res("str_unloadTips_getGrippersZAxisMoveAbsError");
                        return retResult;
                    }

                    if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                }

                //移动x坐标到第一个吸枪所在的正上方
                var gripperX = _grippersComp.Axes.First(m => ((HXGripper)m).isMainAxis);
                // Converts the main gripper axis position into the arm's X units. Example:
                // position 10 with LeadScrew 2 gives 10 * 3.14 / 2 * 19.846154 ≈ 311.58.
                var curXAxisPos = GetAxisPosition(gripperX) * 3.14f / ((HXGripper)gripperX).LeadScrew * 19.846154f;
                var armAxes = (AxisSet)GetAxisByName(curAxes);
                var curArmXAisPos = GetAxisPosition(armAxes.XAxis);
                // The arm moves only when the two X readings differ by more than 0.1, and then by
                // their difference as a relative move.
                if (Math.Abs(curXAxisPos - curArmXAisPos) > 0.1f)
                {
                    SetCurrentMoveAxisNames(new string[] { curAxes }, true);
                    isMoveStop = AxesMoveRelXWithOutLock(_axesComp, curAxes, curXAxisPos - curArmXAisPos, 100, true, 60);
                    if (!isMoveStop)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_gripXAxisMoveRelError");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                }
                //移动夹取电机到缩进枪头的距离
                var firstGrip = (HXGripper)_grippersComp.GetAxis(pickTipGrippers.First());
                // needMoveGap compares the first initialised gripper with the first selected one;
                // it is true when the initialised one sits lower.
                var noErrAxis = _grippersComp.Axes.First(m => ((HXGripper)m).workState == AxisGripperStateType.Initialized);
                bool needMoveGap = GetAxisPosition(noErrAxis) < GetAxisPosition(firstGrip) ? true : false;
                var curGripperPos = GetAxisPosition(gripperX);

                // Each flag is true when its value exceeds the gripper's place-tip position by
                // more than 0.01. Example: PositionPlaceTip 5 and averaged target Z 12 make
                // targetZAbovePlace true.
                var targetZAbovePlace = param.Location[0].Z - firstGrip.PositionPlaceTip > 0.01;
                var yAbovePlace = GetAxisPosition(armAxes.YAxis) - firstGrip.PositionPlaceTip > 0.01f;
                var zAbovePlace = GetAxisPosition(armAxes.ZAxis) - firstGrip.PositionPlaceTip > 0.01f;
                // The non-short-circuit | evaluates all four flags; any one of them enters the
                // alignment block.
                if (needMoveGap | targetZAbovePlace | yAbovePlace | zAbovePlace)
                {
                    // When isGriped is false and an object is sensed in the first gripper, that
                    // gripper is first sent back to 0 if it is more than 0.1 away.
                    if (!isGriped)
                    {
                        isMoveStop = _grippersComp.CheckObjectInHand(pickTipGrippers.First(), false, ref isInHand, true);
                        if (isMoveStop && isInHand)
                        {
                            var pickGripperAxis = _grippersComp.Axes.First(m => pickTipGrippers.Contains(m.name));
                            if (Math.Abs(GetAxisPosition(pickGripperAxis)) > 0.1)//先让枪复位
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { pickTipGrippers.First() }, true);
                                isMoveStop = _grippersComp.AxisMoveAbs(pickTipGrippers.First(), 0, 100, 30f, 10);
                                if (!isMoveStop)
                                {
                                    retResult.AlarmInfo = Res("str_unloadTip_gripperOriginMoveRelError");
                                    return retResult;
                                }
                                if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                            }
                        }
                    }

                    // Y and Z are moved only when one of them is above the place position, the
                    // target is above it too, and the gripper is not already there; an axis that
                    // is not above keeps its current position in the move.
                    if ((yAbovePlace | zAbovePlace) && targetZAbovePlace && Math.Abs(curGripperPos - firstGrip.PositionPlaceTip) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { GetZName(), GetYName() }, true);
                        isMoveStop = XYZAxesAbsMove(_axesComp, GetZName(), GetYName(), zAbovePlace ? firstGrip.PositionPlaceTip : GetAxisPosition(armAxes.ZAxis), yAbovePlace ? firstGrip.PositionPlaceTip : GetAxisPosition(armAxes.YAxis), 100, true);
                        if (!isMoveStop)
                        {
                            retResult.AlarmInfo = Res("str_unloadTip_axesMoveAbsYZError");
                            return retResult;
                        }
                        if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                    }

                    if (needMoveGap | targetZAbovePlace)
                    {
                        // Skipped when the gripper already sits within 0.1 of the place-tip
                        // position.
                        if (Math.Abs(curGripperPos - firstGrip.PositionPlaceTip) > 0.1)//让吸枪到缩进枪头的距离
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { curXName }, true);
                            isMoveStop = _grippersComp.AxisMoveAbs(
                               pickTipGrippers.First(), firstGrip.PositionPlaceTip,
                               100, 0,
                               60);
                            if (!isMoveStop)
                            {
                                retResult.AlarmInfo = Res("str_unloadTip_gripperPickTipMoveRelError");
                                return retResult;
                            }
                            if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                        }
                    }
                }

                // In this branch the X move is issued first and its completion is confirmed only
                // by the IsMoveStop check after the tip Z/separation move; the else branch moves
                // the tips first and then makes a separate X move.
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { GetXName() }, false);
                    isMoveStop = _axesComp.AxisMoveAbs(GetXName(), locationPoints[0].X, 100);
                    if (!isMoveStop)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_axesMoveAbsXError");
                        return retResult;
                    }

                    // Volume is compared index by index with the current separation distances, so
                    // SeparationDistance needs at least as many entries as Volume; one difference
                    // above 0.1 is enough to trigger the move.
                    var curChannelPos = _tipsComp.tips.SeparationDistance;
                    // Only the first selected channel's Z is read and compared with the first
                    // location's original Z.
                    var curTipsZ = GetAxisPosition(_tipsComp.GetTipMoveAxis(_tipsComp.TipsAll[param.ArmIds[0] - 1]));
                    bool needMoveTipZ = false;
                    for (int i = 0; i < param.Volume.Length; i++)
                    {
                        if (Math.Abs(param.Volume[i] - curChannelPos[i]) > 0.1)
                        {
                            needMoveTipZ = true; break;
                        }
                    }

                    if (Math.Abs(curTipsZ - locationPoints[0].Z) > 0.1 | needMoveTipZ)
                    {
                        SetCurrentMoveTipNames(_tipsComp.TipsAll, true);
                        var sepMoveOk = _tipsComp.MoveAbsZSEP(
                            locationPoints[0].Z,
                            param.Volume,
                            100
                            );
                        if (!sepMoveOk)
                        {
                            retResult.AlarmInfo = Res("str_unloadTip_tipsSEPMoveError");
                            return retResult;
                        }
                        if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                    }

                    // Fails when X does not stop within the wait or when isTipsExist comes back
                    // true.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)GetAxisByName(GetXName()) }, ref isTipsExist, 60, 0, true)
                        || isTipsExist)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_axesMoveAbsXTimeOut");
                        retResult.Result = ResultType.Fail;
                        return retResult;
                    }

                    if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                }
                else
                {
                    // Same Z and separation test as the branch above, done here before X moves.
                    var curChannelPos = _tipsComp.tips.SeparationDistance;
                    var curTipsZ = GetAxisPosition(_tipsComp.GetTipMoveAxis(_tipsComp.TipsAll[param.ArmIds[0] - 1]));
                    bool needMoveTipZ = false;
                    for (int i = 0; i < param.Volume.Length; i++)
                    {
                        if (Math.Abs(param.Volume[i] - curChannelPos[i]) > 0.1)
                        {
                            needMoveTipZ = true; break;
                        }
                    }

                    if (Math.Abs(curTipsZ - locationPoints[0].Z) > 0.1 | needMoveTipZ)
                    {
                        SetCurrentMoveTipNames(_tipsComp.TipsAll, true);
                        var sepMoveOk = _tipsComp.MoveAbsZSEP(
                            locationPoints[0].Z,
                            param.Volume,
                            100
                            );
                        if (!sepMoveOk)
                        {
                            retResult.AlarmInfo = Res("str_unloadTip_tipsSEPMoveError");
                            return retResult;
                        }
                        if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                    }

                    SetCurrentMoveAxisNames(new string[] { GetXName() }, false);
                    // Moves X to the first location and reports a failure through the same alarm
                    // text as the branch above.
                    isMoveStop = AxesMoveAbsXWithOutLock(_axesComp, GetXName(), locationPoints[0].X, 100, true, 60);
                    if (!isMoveStop)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_axesMoveAbsXError");
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                }
                #endregion

                #region 下降枪头
                SetCurrentMoveTipNames(pickTipGrippers, true);
                // Lowers each selected tip to its Offset entry; Offset[0] holds the averaged Z
                // from above.
                isMoveStop = _tipsComp.MoveAbsZ(pickTipGrippers, param.Offset, 100);
                if (!isMoveStop)
                {
                    retResult.AlarmInfo = Res("str_unloadTip_tipsZAxesMoveAbsError");
                    return retResult;
                }
                if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                // Uses the same id-to-gripper mapping as pickTipGrippers, so the drop acts on
                // exactly the channels that were lowered.
                isMoveStop = _tipsComp.DropTip(param.ArmIds.Select(m => _tipsComp.tips.grippers_ids[m - 1]));
                if (!isMoveStop)
                {
                    retResult.AlarmInfo = Res("str_unloadTip_tipsDropError");
                    return retResult;
                }
                if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                // With isCheck, X shifts by DistanceToSlot from the first location at speed 30
                // while the tips rise by 15 * 2 + 0.88 * 2 = 31.76; an Offset of 12 becomes 43.76.
                if (param.isCheck)
                {
                    SetCurrentMoveAxisNames(new string[] { GetXName() }, true);
                    isMoveStop = _axesComp.AxisMoveAbs(GetXName(), locationPoints[0].X + param.DistanceToSlot,
                        30);
                    if (!isMoveStop)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_axesMoveAbsXTimeOut");
                        retResult.Result = ResultType.Fail;
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;

                    SetCurrentMoveTipNames(pickTipGrippers, true);
                    isMoveStop = _tipsComp.MoveAbsZ(pickTipGrippers,
                        param.Offset.Select(m => m + 15f * 2 + 0.88f * 2).ToArray(),
                        30);
                    if (!isMoveStop)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_tipsZAxesMoveAbsError");
                        return retResult;
                    }
                    // Waits for the X shift started above; tips still detected also count as a
                    // failure.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)GetAxisByName(GetXName()) }, ref isTipsExist, 60, 0, true) || isTipsExist)
                    {
                        retResult.AlarmInfo = Res("str_unloadTip_axesMoveAbsXTimeOut");
                        retResult.Result = ResultType.Fail;
                        return retResult;
                    }
                    if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                }

                SetCurrentMoveTipNames(pickTipGrippers, true);
                // Returns every selected tip to the Immersion height before the unload check.
                isMoveStop = _tipsComp.MoveAbsZ(pickTipGrippers,
                    Enumerable.Repeat(param.Immersion, pickTipGrippers.Count()).ToArray(),
                    100);
                if (!isMoveStop)
                {
                    retResult.AlarmInfo = Res("str_unloadTips_getGrippersZAxisMoveAbsError");
                    return retResult;
                }
                if (!CheckAndResponseInterruptSignal(retResult, out retResult)) return retResult;
                #endregion

                #region 检查枪头卸载完成
                SetCurrentMoveTipNames(null, true);
                // Success needs both the call to succeed and isTipsUnloaded to be true;
                // errorMessages is filled through ref with the keys of the failing channels.
                isMoveStop = _tipsComp.CheckTipMound(
                    param.ArmIds.Select(m => _tipsComp.tips.grippers_ids[m - 1]),
                    false,
                    ref isTipsUnloaded,
                    ref errorMessages
                    );
                if (!isMoveStop || !isTipsUnloaded)
                {
                    // Each key is translated, then formatted by ChannelTransStringForm for both
                    // the alarm text and Details, and the code is set to TipOnHand.
                    var translatedMessages = errorMessages.Select(m => LanguageHelper.GetText(m)).ToList();
                    retResult.AlarmInfo = Res("str_handThereAreStillTips") + "\r\n" +
                         string.Join(",",
                        ChannelTransStringForm(translatedMessages)
                        );
                    retResult.AlarmCode = AlarmCodeType.TipOnHand;
                    retResult.Details = ChannelTransStringForm(translatedMessages);
                    // The summary receives its own copy of Details, so later edits to
                    // retResult.Details do not change the collected entry.
                    retResult.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = retResult.AlarmCode, AlarmInfo = retResult.AlarmInfo, Details = new List<string>(retResult.Details) });
                    return retResult;
                }
                #endregion
                // The only place Result becomes Success.
                retResult.Result = ResultType.Success;
                return retResult;
            }
            catch (Exception e)
            {
                // Any exception leaves Result at Fail and puts the full exception text into
                // AlarmInfo.
                retResult.AlarmInfo = e.ToString();
                return retResult;
            }
            finally
            {
                //模块退出时如果运动模块没有执行完必须手动发送停止信号，
                //否则可能导致运动模块挂起，对后续动作造成影响
                EmergencyStop_Anyway(ctsGripperCheck);
                // Wait can throw if the homing task faulted or was cancelled; that is swallowed so
                // the log below is still written.
                try
                {
                    if (null != taskGripperHoming) { taskGripperHoming.Wait(5000); }
                }
                catch (Exception) { }
                // Logs the final result on every path, including early returns and exceptions.
                MachineActionLog.SaveLog($"卸载枪头的返回结果：{ToStr(retResult)}");
            }
        }
    }
    #endregion
}
