/*
 * Runs one pick step on this transfer machine, returning an HxResult that stays Fail, with an
 * AlarmInfo, at the first check or motion that does not succeed. The caller's parameters are
 * copied and then reworked into per-tip well positions: tip Z targets, average Y and first Y. The
 * sequence raises the enabled tip Z axes and, when needed, lowers the arm Z axis and clears the
 * gripper. For a dish, it takes tip depth from the distance table. It then sets tip spacing,
 * positions the arm X axis over the column, presses the tips down, waits, applies optional
 * offsets, lifts and checks the tips. A background MonitorTips task runs from the first tip check
 * until the finally block cancels it. After every motion, CheckAndResponseInterruptSignal may end
 * the run early, which is why currentInterruptCammand is reset at the start.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{

    //转板机S
    public partial class MachineT400 : MachineBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Choice(ChoiceMParamSH param)
        {
            SetLanguage();
            // Result starts as Fail and is set to Success only after the last tip check, so every
            // early return reports failure.
            HxResult hxrTmp = new HxResult
            {
                Information = "Choice.Param:" + JsonConvert.SerializeObject(param),
                Result = ResultType.Fail
            };
            bool ret = false;
            bool isOk = false;
            List<string> holeLostItemIds = null;
            Task task = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears any interrupt left from an earlier command; otherwise the first
            // CheckAndResponseInterruptSignal after a move could stop this run at once.
            currentInterruptCammand = InterruptCammand.None;
            string paramText = JsonConvert.SerializeObject(param);
            logger.Info("工位6-选料 " + paramText);
            // The JSON round trip yields a separate object, so the AverageY, FirstY and TipZs
            // values written below do not change the caller's instance.
            param = JsonConvert.DeserializeObject<ChoiceMParamSH>(paramText);
            try
            {
                if (!Connected)
                {
                    hxrTmp.AlarmInfo = GetConnectInfo();
                    return hxrTmp;
                }
                if (!isInitialize)
                {
                    hxrTmp.AlarmInfo = "NotInitialize";
                    return hxrTmp;
                }
                if (!isHome)
                {
                    hxrTmp.AlarmInfo = "NotHome";
                    return hxrTmp;
                }
                if (isEMGStop)
                {
                    hxrTmp.AlarmInfo = "EMGStop";
                    return hxrTmp;
                }

                #region //参数整理
                // FindIndex gives a zero-based position, or -1 when ArmId is not listed, so armId
                // is 1-based and becomes 0 for an unknown arm.
                int armId = ArmIds.FindIndex(armIdTmp => armIdTmp == param.ArmId) + 1;
                AxisSet armAxisSet = _axesComp[armId];
                if (armAxisSet == null || armId > ArmNum)
                {
                    hxrTmp.AlarmInfo = "Param error";
                    return hxrTmp;
                }

                // Exact float comparison: only a Distance of exactly 0 is rejected.
                if (param.Distance == 0f)
                {
                    hxrTmp.AlarmInfo = "Param error:" + "Distance=0";
                    return hxrTmp;
                }
                // An empty TipDistances array passes this check.
                if (param.TipDistances.Any(distanceTmp => distanceTmp == 0f))
                {
                    hxrTmp.AlarmInfo = "Param error:" + "TipDistances contains 0";
                    return hxrTmp;
                }

                float xTmp = (float)param.Col;
                float yTmp = (float)param.Row;
                Point3D p1 = new Point3D((float)param.Col, (float)param.Row, param.TipZs[0], 0f);
                // Each selected tip number maps to a well point on the requested column; X, Y, Z
                // and T of these points drive all later moves.
                Point3D[] wellPoints = param.Tips.Select(tipNo => GetWellPosition(param.Col, tipNo)).ToArray();
                param.AverageY = wellPoints.Select(p3dTmp => p3dTmp.Y).Average();
                param.FirstY = wellPoints[0].Y;
                // Replaces the caller's TipZs with the Z of each computed well point, one per
                // entry of Tips, in the same order.
                param.TipZs = wellPoints.Select(p3dTmp => p3dTmp.Z).ToArray();
                logger.Info("参数整理:" + JsonConvert.SerializeObject(param));
                #endregion

                List<AxisPos> axisPoses = new List<AxisPos>();

                #region //开始选料
                //手臂到达目标列正上方
                axisPoses.Add(new AxisPos(armAxisSet.ArmXName, (float)param.Col));
                // Only the arm X target is range-checked here; on failure the helper supplies the
                // returned result.
                if (!CheckAxisPosIsInRange(axisPoses, hxrTmp, out hxrTmp))
                {
                    return hxrTmp;
                }
                AllArmToSafeZ(axisPoses);//手臂到达各自安全高度

                //取液移动
                axisPoses.Add(new AxisPos(armAxisSet.TipYNames[0], wellPoints[0].Z));
                // Tip Y targets come from the first well point: Z for the first tip Y axis and T
                // for the last one, the same T later passed to MoveAbsZRelativeDistance.
                axisPoses.Add(new AxisPos(armAxisSet.TipYNames[_tipsComp.TipsAll.Count - 1], wellPoints[0].T));
                axisPoses.Add(new AxisPos(armAxisSet.TipZNames[param.Tips[0] - 1], param.StartZ));
                if (!param.IsDish)
                    axisPoses.Add(new AxisPos(armAxisSet.TipZNames[param.Tips[0] - 1], param.TipZs[0]));
                if (!CheckTipPosIsInRange(axisPoses, hxrTmp, out hxrTmp))
                {
                    return hxrTmp;
                }

                IEnumerable<string> tipZNames = param.Tips.Select(tipNo => armAxisSet.TipZNames[tipNo - 1]);
                // First mount check on the selected tips; on failure holeLostItemIds lists the
                // affected items.
                ret = _tipsComp.CheckTipMound(tipZNames, true, ref isOk, ref holeLostItemIds);
                if (!ret || !isOk)
                {
                    hxrTmp.AlarmInfo = "CheckTipMound fail" + ",holeLost:" + string.Join(",", holeLostItemIds);
                    return hxrTmp;
                }
                // MonitorTips runs alongside the motions below with the shared token; the finally
                // block cancels it and waits for it on every exit path.
                task = Task.Factory.StartNew(() => MonitorTips(cts.Token), cts.Token);

                List<HXAxis> pressFaceAxes = armAxisSet.TipZNames.Select(name => _axesComp[name]).ToList();
                List<HXAxis> enableFaceAxes = pressFaceAxes.FindAll(axis => axis.IsEnable);
                IEnumerable<string> enableFaceNames = enableFaceAxes.Select(axis => axis.Name);
                // Only enabled tip Z axes are raised to StartZ here, not just the selected ones,
                // so no tip hangs low while the arm moves.
                if (enableFaceAxes.Count() > 0)
                {
                    SetCurrentMoveTipNames(enableFaceNames, true);
                    ret = _tipsComp.MoveAbsZ(enableFaceNames, Enumerable.Repeat(param.StartZ, enableFaceAxes.Count()).ToArray(), 100);
                    if (!ret)
                    {
                        hxrTmp.AlarmInfo = "MoveAbsZ fail";
                        return hxrTmp;
                    }
                    if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                    {
                        return hxrTmp;
                    }
                }

                HXAxis gripperZAxis = _grippersComp.Axes.First(axis => axis.Name == armAxisSet.GripperZName);
                float gripperZPos = gripperZAxis.GetAxisCurrentPosition();
                float armZPos = _axesComp.Axes.First(axis => axis.Name == armAxisSet.ArmZName).GetAxisCurrentPosition();
                // Arm Z is sent to 0 only when it reads positive and above 0.01; for example 0.005
                // or -2 leaves it in place.
                if (armZPos > 0 && Math.Abs(armZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.ArmZName }, true);
                    ret = _axesComp.MoveAbs(armAxisSet.ArmZName, 0, 100, true, 60);
                    if (!ret)
                    {
                        hxrTmp.AlarmInfo = "MoveAbsZeroMoveZ";
                        return hxrTmp;
                    }
                    if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                    {
                        return hxrTmp;
                    }
                }
                // Read again so the comparison below uses the position after any move to 0.
                float cur_zPos_zero = _axesComp.Axes.First(axis => axis.Name == armAxisSet.ArmZName).GetAxisCurrentPosition();
                HXGripper gripperTmp = _grippersComp[armAxisSet.GripperName];
                // The gripper and arm Z adjustments below run only when the column value exceeds
                // the gripper's SafeDistance; smaller columns skip straight to the dish step.
                if ((float)param.Col > gripperTmp.SafeDistance)  // 目标位置是否防撞到皿
                {
                    // When nothing is recorded as gripped and the hand check reports OK, the
                    // gripper Z is returned to 0 if it is more than 0.1 away.
                    if (!isGriped)
                    {
                        ret = _grippersComp.CheckObjectInHand(armAxisSet.GripperName, false, ref isOk, true);
                        if (ret & isOk)
                        {
                            HXAxis gripperAxis = _grippersComp.Axes.First(axis => axis.Name == armAxisSet.GripperZName);
                            if (Math.Abs(gripperAxis.GetAxisCurrentPosition()) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { armAxisSet.GripperZName }, true);
                                ret = _grippersComp.MoveAbs(armAxisSet.GripperName, 0, 100, 30f, 10);
                                if (!ret)
                                {
                                    hxrTmp.AlarmInfo = "MoveAbsZero";
                                    return hxrTmp;
                                }
                                if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                                {
                                    return hxrTmp;
                                }
                            }
                        }
                    }
                    // Arm Z is brought to the gripper's separation length whenever it differs by
                    // more than 0.01.
                    if (Math.Abs(cur_zPos_zero - gripperTmp.GetLengthSeparation()) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { armAxisSet.ArmZName }, true);
                        ret = _axesComp.MoveAbs(armAxisSet.ArmZName, gripperTmp.GetLengthSeparation(), 100, true, 60);
                        if (!ret)
                        {
                            hxrTmp.AlarmInfo = "MoveAbsZMoveZ";
                            return hxrTmp;
                        }
                        if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                        {
                            return hxrTmp;
                        }
                    }
                    // The gripper position is read again here, so this comparison sees any zeroing
                    // done above.
                    gripperZPos = gripperZAxis.GetAxisCurrentPosition();
                    // The gripper Z is moved to SafeZ only when it is more than 0.1 away from it.
                    if (Math.Abs(gripperZPos - gripperTmp.SafeZ) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armAxisSet.GripperZName }, true);
                        ret = _grippersComp.MoveAbs(armAxisSet.GripperName, gripperTmp.SafeZ, 100, 0f, 60);
                        if (!ret)
                        {
                            hxrTmp.AlarmInfo = "MoveAbsGripperZ";
                            return hxrTmp;
                        }
                        if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                        {
                            return hxrTmp;
                        }
                    }
                }

                if (param.IsDish)
                {
                    // Both distances are reset before the lookup, so a missing dish type or sensor
                    // leaves them at 0.
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    if (!globalCultureDistanceMap.ContainsKey(param.HXCultureDishTypeName))
                    {
                        hxrTmp.AlarmInfo = "Not exist HXCultureDishTypeName! name=" + param.HXCultureDishTypeName;
                        return hxrTmp;
                    }
                    // 目前就1个距离测量仪
                    string name = "距离测量仪";
                    HXDistaneMeasure distanceSensor = (HXDistaneMeasure)_distaneMeasuresComp[name];
                    if (distanceSensor == null)
                    {
                        hxrTmp.AlarmInfo = "Not exitst DistaneMeasure";
                        return hxrTmp;
                    }

                    // The largest value stored for this dish type is used. For example, values
                    // 11.8 and 12.5 give 12.5; with a sensor Delta of 2.0 the base Z below is 10.5
                    // before per-tip offsets.
                    globalCultureDishDistance = globalCultureDistanceMap[param.HXCultureDishTypeName].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    logger.Info("globalCultureDishDistance=" + globalCultureDishDistance);

                    // 孔直接 移到距离测量仪
                    p1 = new Point3D(0f, 0f, localCultureDishDistance - distanceSensor.Delta, 0f);
                    // Tip targets are rebuilt from the origin point rather than the column, so in
                    // dish mode wellPoints, including the T used for spacing, come from
                    // GetTipPosition.
                    wellPoints = param.Tips.Select(tipNo => GetTipPosition(p1, tipNo)).ToArray();
                    param.TipZs = wellPoints.Select(p3dTmp => p3dTmp.Z).ToArray();
                    logger.Info("param pzTmps2:" + string.Join(",", param.TipZs));
                }
                // DeepCorrect is added to every tip depth; TipZs [10, 11] with DeepCorrect 0.5
                // become [10.5, 11.5].
                param.TipZs = param.TipZs.Select(pzTmp => pzTmp + param.DeepCorrect).ToArray();
                logger.Info("param pzTmps3:" + string.Join(",", param.TipZs));
                axisPoses = new List<AxisPos>();
                // Only the deepest target, checked against the first tip Z axis, is range-checked,
                // as one value covering all tips.
                axisPoses.Add(new AxisPos(armAxisSet.TipZNames[0], param.TipZs.Max()));
                //按压h
                if (!CheckTipPosIsInRange(axisPoses, hxrTmp, out hxrTmp))
                {
                    return hxrTmp;
                }
                float[] moveDistanceTmps = param.TipDistances;
                float[] separationDistances = _tipsComp.tips.SeparationDistance;
                float firstTipYPos = _tipsComp.GetAxis(armAxisSet.TipYNames[param.Tips[0] - 1]).GetAxisCurrentPosition();
                bool isDistanceChanged = false;
                // Compares each requested spacing with the current separation by index, so
                // separationDistances needs at least as many entries as TipDistances; any
                // difference above 0.1 marks a change.
                for (int i = 0; i < moveDistanceTmps.Length; i++)
                {
                    if (Math.Abs(moveDistanceTmps[i] - separationDistances[i]) > 0.1)
                    {
                        isDistanceChanged = true;
                        break;
                    }
                }
                // The non-short-circuit OR evaluates both tests; tips are re-spaced when the first
                // selected tip's Y is over 0.1 from the target or the spacing changed.
                if (Math.Abs(firstTipYPos - wellPoints[0].Z) > 0.1 | isDistanceChanged)
                {
                    SetCurrentMoveTipNames(armAxisSet.TipYNames, true);
                    ret = _tipsComp.MoveAbsZRelativeDistance(wellPoints[0].T, moveDistanceTmps, 100);
                    if (!ret)
                    {
                        hxrTmp.AlarmInfo = "tip move fail.";
                        return hxrTmp;
                    }
                    if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                    {
                        return hxrTmp;
                    }
                }
                //移动Y
                SetCurrentMoveAxisNames(new string[] { armAxisSet.ArmXName }, true);
                // The arm X axis goes to the column value at speed 100; this places the tips over
                // the wells before pressing.
                ret = _axesComp.MoveAbs(armAxisSet.ArmXName, (float)param.Col, 100, true, 60);
                if (!ret)
                {
                    hxrTmp.AlarmInfo = "TransY move fail";
                    return hxrTmp;
                }
                if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                {
                    return hxrTmp;
                }
                SetCurrentMoveTipNames(tipZNames, true);
                // Presses each selected tip to its own corrected depth, matched by order between
                // tipZNames and TipZs.
                ret = _tipsComp.MoveAbsZ(tipZNames, param.TipZs, 100);
                if (!ret)
                {
                    hxrTmp.AlarmInfo = "TipPressFail";
                    return hxrTmp;
                }
                if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                {
                    return hxrTmp;
                }
                // PressDelay is a dwell in milliseconds while the tips stay pressed.
                Thread.Sleep(param.PressDelay);
                if (param.OffsetX != 0f)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisSet.ArmXName }, true);
                    // The X offset is applied relative to the column, not the current position,
                    // and at the slower speed 30.
                    ret = _axesComp.MoveAbs(armAxisSet.ArmXName, (float)param.Col + param.OffsetX, 30, true, 60);
                    if (!ret)
                    {
                        hxrTmp.AlarmInfo = "TransY move fail";
                        return hxrTmp;
                    }
                    if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                    {
                        return hxrTmp;
                    }
                }
                if (param.OffsetY != 0f)
                {
                    SetCurrentMoveTipNames(armAxisSet.TipYNames, true);
                    // The Y offset is added to the base T, or subtracted when IsReverseY is set;
                    // with T 50 and OffsetY 2 the target is 52, or 48 when reversed. Spacing is
                    // kept at the requested distances.
                    ret = _tipsComp.MoveAbsZRelativeDistance(wellPoints[0].T + (IsReverseY ? -1f : 1f) * param.OffsetY, moveDistanceTmps, 30);
                    if (!ret)
                    {
                        hxrTmp.AlarmInfo = "tip move fail.";
                        return hxrTmp;
                    }
                    if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                    {
                        return hxrTmp;
                    }
                }

                #region //抬起吸头
                SetCurrentMoveTipNames(tipZNames, true);
                // Lifts only the selected tips back to StartZ.
                ret = _tipsComp.MoveAbsZ(tipZNames, Enumerable.Repeat(param.StartZ, tipZNames.Count()).ToArray(), 100);
                if (!ret)
                {
                    hxrTmp.AlarmInfo = "MoveAbsZ fail";
                    return hxrTmp;
                }

                if (!CheckAndResponseInterruptSignal(hxrTmp, out hxrTmp))
                {
                    return hxrTmp;
                }
                #endregion

                // Second mount check after the press; failure here returns Fail with the lost-item
                // list.
                ret = _tipsComp.CheckTipMound(tipZNames, true, ref isOk, ref holeLostItemIds);
                if (!ret || !isOk)
                {
                    hxrTmp.AlarmInfo = "CheckTipMound fail" + ",holeLost:" + string.Join(",", holeLostItemIds);
                    return hxrTmp;
                }

                hxrTmp.Result = ResultType.Success;
                return hxrTmp;
                #endregion
            }
            catch (Exception e)
            {
                // Any exception ends the run as Fail, with its full text placed in AlarmInfo.
                hxrTmp.AlarmInfo = e.ToString();
                return hxrTmp;
            }
            finally
            {
                // Cancellation stops the monitor; exceptions from waiting on it, such as a
                // cancelled task, are discarded so the result is still logged and returned.
                cts.Cancel();
                try
                {
                    if (task != null)
                        Task.WaitAll(task);
                }
                catch (Exception) { }
                // Logged on every exit path, including early returns, with the final result.
                logger.Info("退出!ret=" + JsonConvert.SerializeObject(hxrTmp));
            }
        }
    }
}
