/*
 * Runs one multi-channel tip cycle on the Choice_SH model: it checks machine state and the
 * per-channel arrays, turns each plate point into a work position, then moves tip axes, arm and
 * gripper in a fixed order before lowering each channel onto its target. A background key-response
 * task runs from just before the first move until the finally block cancels and waits for it.
 * Almost every move is followed by CheckAndResponseInterruptSignal, so an interrupt can end the
 * cycle between steps. With two arm ids, ChkAndMillTip runs on a separate task that is awaited
 * before the next channel and again after the loop.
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
    /// <summary>
    /// 移动阵列吸排类
    /// </summary>
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 手滴

        /// <summary>
        /// 多通道吸头
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult MultiChoice(ChoiceByArrayMParamSH param)
        {
            SetLanguage();
            // The result starts as Fail, so every early return below reports failure with only
            // AlarmInfo filled in; Success is set in one place, after the final tip check.
            HxResult result = new HxResult() { Information = "MultiChoice:" + param.Id.ToString(), Result = ResultType.Fail };
            bool ok = false;
            bool exist = false;
            Task task = null;
            // This token source is shared with RespChecksAsync and ChkAndMillTip, and the finally
            // block cancels it however the method exits.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Cleared at the start so the interrupt checks in this call begin from None.
            currentInterruptCammand = InterruptCammand.None;

            // Serializing and deserializing logs the request and yields a fresh copy of param, so
            // the array rewrites below do not reach the caller's object.
            var input = JsonConvert.SerializeObject(param);
            Logger.Debug("ChoiceByArray Request " + input);
            param = JsonConvert.DeserializeObject<ChoiceByArrayMParamSH>(input);
            try
            {
                // 检测机械手是否都存在
                if (Model == ModelType.Choice_SH)
                {
                    // Preconditions are checked in this order: connection, initialization, homing,
                    // then emergency stop; the first one that fails decides the alarm.
                    if (!Connected)
                    {
                        result.AlarmInfo = GetConnectInfo();
                        return result;
                    }
                    if (!isInitialize)
                    {
                        result.AlarmInfo = "ChoiceWarn010".GetLocalString();
                        return result;
                    }
                    if (!isHome)
                    {
                        result.AlarmInfo = "ChoiceWarn007".GetLocalString();
                        return result;
                    }
                    if (isEMGStop)
                    {
                        result.AlarmInfo = "ChoiceArmsInEMGState".GetLocalString();
                        return result;
                    }
                    // Only the first arm id selects the axis set. FindIndex is zero-based and
                    // returns -1 when nothing matches, so the +1 makes the index one-based and
                    // turns not-found into 0; for ArmIds [A, B] and a first id of B this gives 2.
                    var armIndex = ArmIds.FindIndex(p => p == param.ArmIds[0]) + 1;
                    var axes = _axesComp.Get<AxisSet>(armIndex);
                    if (axes == null || armIndex > ArmNum)
                    {
                        result.AlarmInfo = "not find arm";
                        return result;
                    }

                    // ZOffsetBeforeMill is later subtracted from the measured height in the
                    // DropTips path, and a zero value is rejected here.
                    if (param.ZOffsetBeforeMill == 0f)
                    {
                        result.AlarmInfo = "ChoiceZOffsetBeforeMillZero";
                        return result;
                    }

                    //检查参数
                    if (
                        param.ZPoses.Length != param.YPoses.Length ||

                        param.ZPoses.Length != param.TipPoses.Length ||

                        param.ZPoses.Length != param.ZSafeHeights.Length)
                    {
                        result.AlarmInfo = "ChoiceParamError";
                        return result;
                    }

                    // YPoses, ZPoses, TipPoses and ZSafeHeights are indexed in parallel per
                    // channel, so the length check above must pass before ChannelCount is taken
                    // from TipPoses.
                    param.ChannelCount = param.TipPoses.Length;

                    // Any single channel with a safe height under 9 rejects the whole request.
                    if (param.ZSafeHeights.Min() < 9f)
                    {
                        result.AlarmInfo = "ChoiceZSafeHeightsMin";
                        return result;
                    }

                    var platePoints = new Point3D[param.ZPoses.Length];
                    var workPoints = new Point3D[param.ZPoses.Length];
                    // The minimum is taken before the loop because the loop overwrites
                    // ZSafeHeights with work values.
                    var zSafeHeightMin = param.ZSafeHeights.Min();

                    for (int i = 0; i < param.ZPoses.Length; i++)
                    {
                        platePoints[i] = new Point3D(param.YPoses[i], param.ZPoses[i], param.ZSafeHeights[i], 0);
                        workPoints[i] = _tipsComp.GetCulturePlateWorkPos(param.TipPoses[i], platePoints[i], zSafeHeightMin);
                        // From here on YPoses, ZPoses and ZSafeHeights hold work coordinates from
                        // GetCulturePlateWorkPos, not the caller's plate coordinates.
                        param.YPoses[i] = workPoints[i].X;
                        param.ZPoses[i] = workPoints[i].Y;
                        param.ZSafeHeights[i] = workPoints[i].Z;
                    }

                    Logger.Debug(string.Format("ChoiceByArray:{0}", JsonConvert.SerializeObject(param)));
                    // Every channel adds one Y and one Z target, and the whole list is
                    // range-checked before any axis moves.
                    var axePosList = new List<AxisPos>();
                    for (int i = 0; i < param.ZPoses.Length; i++)
                    {
                        axePosList.Add(new AxisPos(axes.YAxis, param.YPoses[i]));
                        axePosList.Add(new AxisPos(axes.ZAxis, param.ZPoses[i]));
                    }

                    // The check takes the current result and hands back a replacement through the
                    // out argument, so AlarmInfo comes from CheckAxisPosIsInRange.
                    if (!CheckAxisPosIsInRange(axePosList, result, out result))
                    {
                        return result;
                    }

                    //检查耗材
                    axePosList.Clear();
                    for (int i = 0; i < param.ZPoses.Length; i++)
                    {
                        // In DropTips mode the per-channel safe heights are not checked here,
                        // because they are replaced by measured values later and checked again
                        // before use.
                        axePosList.Add(new AxisPos(axes.PolygonTAxises[i], param.MoveSafeZPos));
                        if (!param.DropTips)
                            axePosList.Add(new AxisPos(axes.PolygonTAxises[i], param.ZSafeHeights[i]));
                    }
                    if (!CheckTipPosIsInRange(axePosList, result, out result))
                    {
                        return result;
                    }

                    // Tip names are the TipPoses numbers as strings; they are used for mound
                    // checks and group tip moves.
                    var tipNames = param.TipPoses.Select(p => p.ToString());
                    // Tips must already be mounted before anything moves; tipMoundInfo is appended
                    // to the alarm.
                    ok = _tipsComp.CheckTipMound(tipNames, true, out exist, out var tipMoundInfo);
                    if (!ok || !exist)
                    {
                        result.AlarmInfo = "ChoiceWarn015".GetLocalString() + ":" + string.Join(",", tipMoundInfo);
                        return result;
                    }

                    // Started only after all static checks pass; every later return still goes
                    // through finally, which cancels and waits for this task.
                    task = Task.Factory.StartNew(() => { RespChecksAsync(cts); }, cts.Token); // 启动响应按键任务

                    //移动吸头箱到安全位置
                    var tipAxes = axes.PolygonTAxises.Select(p => _tipsComp.GetAxis(p)).ToList();
                    // Only tip axes that sit on the arm are raised first. If CheckSafeMoveZ finds
                    // no safe height for them, every tip axis of the arm set is raised to
                    // MoveSafeZPos instead.
                    var armTipAxes = tipAxes.FindAll(p => p.isOnArm);
                    var tipAxesNames = armTipAxes.Select(p => p.Name);
                    if (armTipAxes.Count() > 0)
                    {
                        _tipsComp.CheckSafeMoveZ(tipAxesNames, Enumerable.Repeat(param.MoveSafeZPos, armTipAxes.Count()).ToArray(), out var hasSafeHeight, out var errorMsgs, out var isInRange, out var cZs);
                        if (hasSafeHeight)
                        {
                            SetCurrentMoveTipNames(tipAxesNames);
                            ok = _tipsComp.MoveAbsZ(tipAxesNames, Enumerable.Repeat(param.MoveSafeZPos, armTipAxes.Count()).ToArray(), 100);
                        }
                        else
                        {
                            SetCurrentMoveTipNames(axes.TipAxises);
                            ok = _tipsComp.MoveAbsZ(axes.TipAxises, Enumerable.Repeat(param.MoveSafeZPos, axes.TipAxises.Length).ToArray(), 100);
                        }
                        if (!ok)
                        {
                            result.AlarmInfo = "ChoiceWarn002";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Inside this branch Model is already Choice_SH, so this condition is always
                    // true here.
                    if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)
                    {
                        //移动Z
                        var armGripperAxis = _grippersComp.Axes.First(p => p.isOnArm);
                        // The gripper position is read before the arm Z move and compared with
                        // ArmZForGripperPos further down.
                        var armGripperPos = armGripperAxis.CurrentPos;
                        var armZPos = _axesComp.Axes.First(p => p.ArmZMoveForGripper).CurrentPos;
                        // Arm Z is sent to 0 only when it is above 0.01; zero and negative
                        // positions are left as they are.
                        if (armZPos > 0 && Math.Abs(armZPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axes.ArmZAxis });
                            ok = _axesComp.MoveAbsNoCheck(axes.ArmZAxis, 0, 100, true);
                            if (!ok)
                            {
                                result.AlarmInfo = "ChoiceGriperMoveInitZFail";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        var armXPos = _axesComp.Axes.First(p => p.Name == axes.XAxis).CurrentPos;
                        var selectedGripper = _grippersComp.Get<HXGripper>(axes.GripperName);

                        // Parking the gripper is only needed when the farthest Y target goes past
                        // the gripper's MaxDeleteID.
                        if (param.YPoses.Max() > selectedGripper.MaxDeleteID)
                        {
                            if (!isGriped)
                            {
                                // When nothing is gripped but an object is sensed in the hand and
                                // the gripper Y is more than 0.1 from zero, the gripper Y is
                                // pulled back to 0 first.
                                ok = _grippersComp.CheckObjectInHand(axes.GripperName, false, out exist, true);
                                if (ok && exist)
                                {
                                    var gripperYAxis = _grippersComp.Axes.First(p => p.ArmYForGripper);
                                    if (Math.Abs(gripperYAxis.CurrentPos) > 0.1)
                                    {
                                        SetCurrentMoveAxisNamesOfGripper(new string[] { axes.GripperYAxis });
                                        ok = _grippersComp.MoveAbsNoCheck(axes.GripperName, 0f, 100, 30, 10);
                                        if (!ok)
                                        {
                                            result.AlarmInfo = "ChoiceGripperMoveInitYFail";
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                            return result;
                                    }
                                }
                            }

                            // X is moved to ArmXForGripperPos only when it is off by more than
                            // 0.01; the gripper Z below uses a looser 0.1 tolerance.
                            if (Math.Abs(armXPos - selectedGripper.ArmXForGripperPos) > 0.01)
                            {
                                SetCurrentMoveAxisNames(new string[] { axes.XAxis });
                                ok = _axesComp.MoveAbsNoCheck(axes.XAxis, selectedGripper.ArmXForGripperPos, 100, true);
                                if (!ok)
                                {
                                    result.AlarmInfo = "ChoiceAxeMoveInitXFail";
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                            if (Math.Abs(armGripperPos - selectedGripper.ArmZForGripperPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axes.GripperZAxis.Name });
                                ok = _grippersComp.MoveAbsNoCheck(axes.GripperName, selectedGripper.ArmZForGripperPos, 100, 0f, 60);
                                if (!ok)
                                {
                                    result.AlarmInfo = "ChoiceGripperMoveInitZFail";
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }

                    //排臂计算吸头箱距离
                    if (param.DropTips)
                    {
                        // Both distances are cleared on every DropTips call so values from an
                        // earlier call are not reused.
                        globalCultureDishDistance = default;
                        localCultureDishDistance = default;
                        // The stored distance map must have an entry for TopTipsXMemRangex;
                        // otherwise the cycle stops before measuring.
                        if (!globalCultureDistanceMap.ContainsKey(param.TopTipsXMemRangex))
                        {
                            result.AlarmInfo = "ChoiceTopCupsNotFountInInCultureDistanceDictofKey:" + param.TopTipsXMemRangex;
                            return result;
                        }
                        var measureInstrumentName = "Laser_distance";
                        var measure = _distaneMeasuresComp.Get<HXDistaneMeasure>(measureInstrumentName);
                        if (measure == null)
                        {
                            result.AlarmInfo = "ChoiceShoudlHaveMeasureInstrument";
                            return result;
                        }

                        // The largest stored value for this key is used as the reference distance.
                        globalCultureDishDistance = globalCultureDistanceMap[param.TopTipsXMemRangex].Values.Max();
                        localCultureDishDistance = globalCultureDishDistance;
                        Logger.Debug($"globalCultureDishDistance id:{localCultureDishDistance}");
                        // Only channel 0 is recomputed: plate Z is the reference distance minus
                        // the current laser reading, so a reference of 120 and a reading of 80
                        // give 40.
                        platePoints[0] = new Point3D(0, 0, localCultureDishDistance - measure.Distance, 0);
                        workPoints[0] = _tipsComp.GetCulturePlateWorkPos(param.TipPoses[0], platePoints[0], param.ZSafeHeights.Min());

                        //减去空跑位置，弹出
                        param.ZSafeHeights[0] = workPoints[0].Z - param.ZOffsetBeforeMill;
                        for (int i = 1; i < param.ZPoses.Length; i++)
                            param.ZSafeHeights[i] = param.ZSafeHeights[0];

                        Logger.Debug($"ChoiceTopCupMeasureList:{string.Join(",", param.ZSafeHeights)}");
                    }

                    //添加Z安全偏置
                    for (int i = 0; i < param.ZPoses.Length; i++)
                        param.ZSafeHeights[i] += param.AddZSafeOffset;
                    // AddZSafeOffset has now been added to each channel's height, so 45 with an
                    // offset of 2 logs 47.
                    Logger.Debug($"ChoiceTopCupMeasure After ZSafeOffset:{string.Join(",", param.ZSafeHeights)}");

                    // Details reports the final heights with two decimals, offset included,
                    // whether or not the later moves succeed.
                    result.Details = param.ZSafeHeights.Select(p => p.ToString("0.00")).ToList();

                    axePosList = new List<AxisPos>();
                    // Only the lowest and highest heights are checked, against the first tip axis,
                    // as the bounds for all channels.
                    axePosList.Add(new AxisPos(axes.PolygonTAxises[0], param.ZSafeHeights.Min()));
                    axePosList.Add(new AxisPos(axes.PolygonTAxises[0], param.ZSafeHeights.Max()));
                    if (!CheckTipPosIsInRange(axePosList, result, out result))
                        return result;


                    // The tool Z goes to the lowest channel height, and only when it is more than
                    // 0.01 away.
                    var toolzHeight = param.ZSafeHeights.Min();
                    var toolzAxisPos = _tipsComp.GetAxis(axes.ToolZAxis).CurrentPos;     //主要根据Z位置修改对应z
                    if (Math.Abs(toolzAxisPos - toolzHeight) > 0.01)
                    {
                        ok = _tipsComp.MovePointZ(toolzHeight, 100);
                        if (!ok)
                        {
                            result.AlarmInfo = "ChoiceMoveZFail";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    //移动XY到培养皿上
                    SetCurrentMoveAxisNames(new string[] { axes.YAxis, axes.ZAxis });
                    // The arm goes to channel 0's Y/Z before any tip is lowered; later channels
                    // are reached inside the loop.
                    ok = _axesComp.MoveAbsNoCheck(axes.YAxis, axes.ZAxis, param.YPoses[0], param.ZPoses[0], 100, true);
                    if (!ok)
                    {
                        result.AlarmInfo = "ChoiceMoveXYFail";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    //检测Z安全位置
                    var SafeZ = false;

                    //检查机械手高度
                    var CheckSafeMoveHeight = 20f;
                    // CheckSafeMoveZ reports whether all heights are safe, messages, whether they
                    // are at least in range, and fallback positions in zCz; SafeZ also decides
                    // which tips are raised at the end.
                    _tipsComp.CheckSafeMoveZ(tipNames, param.ZSafeHeights, out SafeZ, out var zCheckMsgs, out var zRangeCheck, out var zCz); //Z轴已经考虑了偏置


                    if (SafeZ) //小于安全区域
                    {
                        SetCurrentMoveTipNames(tipNames);
                        //仪器绝对安全位置还是需要考虑偏置,由于第一个排臂已经进入这个位置，所以应该是最小位置
                        ok = _tipsComp.MoveAbsZ(tipNames, param.ZSafeHeights.Select(p => p - param.AddZSafeOffset).ToArray(), 100);
                        if (!ok)
                        {
                            result.AlarmInfo = "ChoiceMoveTipsFail";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else if (zRangeCheck) //小于移动范围但大于安全高度
                    {
                        // The heights are in range but not safe, so every tip axis of the arm goes
                        // to the zCz positions; SafeZ stays false so the final retract also moves
                        // every tip axis.
                        SafeZ = false;
                        SetCurrentMoveTipNames(axes.TipAxises);
                        ok = _tipsComp.MoveAbsZ(axes.TipAxises, zCz.Select(p => p).ToArray(), 100);
                        if (!ok)
                        {
                            result.AlarmInfo = "ChoiceMoveTipsFail";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        result.AlarmInfo = ("ChoiceMoveTipsFail".GetLocalString() + ":" + zCheckMsgs);
                        return result;
                    }


                    SetCurrentMoveAxisNames(new string[0]); //设置当前移动组件名字为空
                    // Exactly two arm ids switch the loop to the dual-arm path that runs
                    // ChkAndMillTip on a task.
                    var isArm2 = param.ArmIds.Length == 2; //当前为双机械手，发送多通道插值指令
                    Task<HxResult> task1 = null;
                    for (int i = 0; i < param.ZPoses.Length; i++)
                    {
                        if (i != 0)
                        {
                            SetCurrentMoveAxisNames(new string[] { axes.YAxis, axes.ZAxis }, !isArm2);
                            ok = _axesComp.MoveAbsNoCheck(axes.YAxis, axes.ZAxis, param.YPoses[i], param.ZPoses[i], 100, false);
                            if (!ok)
                            {
                                result.AlarmInfo = "ChoiceMoveXYFail";
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The previous channel's dual-arm task must finish before this channel's
                        // tip is lowered; a non-success result returns the current result.
                        if (task1 != null)
                        {
                            task1.Wait();
                            if (task1.Result.Result != ResultType.Success)
                                return result;
                        }

                        //此处一定需要关注偏置不用检查，针对第一个直接检查这里的偏置，不要导致偏置操作
                        var tipAxisName = axes.TipAxises[param.TipPoses[i] - 1];
                        // Each tip is checked again at its own height, and unlike the group check
                        // there is no in-range fallback: an unsafe height stops the cycle.
                        _tipsComp.CheckSafeMoveZ(new string[] { tipAxisName }, new float[] { param.ZSafeHeights[i] }, out var tipSafeZ, out zCheckMsgs, out zRangeCheck, out zCz);
                        if (tipSafeZ) //小于安全区域
                        {
                            SetCurrentMoveTipNames(new string[] { tipAxisName });
                            ok = _tipsComp.MoveAbsZ(tipAxisName, param.ZSafeHeights[i], 100);
                            if (!ok)
                            {
                                result.AlarmInfo = "ChoiceMoveTipsFail";
                                result.Result = ResultType.Fail;
                                return result;
                            }
                        }
                        else
                        {
                            result.AlarmInfo = ("ChoiceMoveTipsFail".GetLocalString() + ":" + zCheckMsgs);
                            return result;
                        }

                        // The offset move runs only when MillXYDealy or CilXYDelay is positive,
                        // and it moves at speed 30 instead of 100; MillDelayTime is shown in both
                        // branches.
                        var haveXYDealy = param.MillXYDealy > 0 || param.CilXYDelay > 0;
                        if (haveXYDealy)
                        {
                            ShowMessageRt(param.MillDelayTime);
                            SetCurrentMoveAxisNames(new string[] { axes.YAxis, axes.ZAxis });
                            ok = _axesComp.MoveAbsNoCheck(axes.YAxis, axes.ZAxis, param.YPoses[i] + param.MillXYDealy, param.ZPoses[i] + param.CilXYDelay, 30, true);
                            if (!ok)
                            {
                                result.AlarmInfo = "ChoiceMoveXYAgingFail";
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        else
                        {
                            ShowMessageRt(param.MillDelayTime);
                        }
                        if (isArm2) //在获取吸头箱界面进行备案
                        {
                            // The task always uses the first two tip positions, converted to
                            // zero-based, whatever i is, and shares cts so the finally block can
                            // cancel it.
                            task1 = new Task<HxResult>(() => ChkAndMillTip(param.ArmIds[0], param.ArmIds[1], param.TipPoses[0] - 1, param.TipPoses[1] - 1, cts));
                            task1.Start();
                            // The wait scales with global speed: a MultiChoiceMoveXYDealy of 600
                            // at GlobalSpeed 50 gives 600 / 0.5 = 1200; without a setting it is
                            // 300.
                            ShowMessageRt(MultiChoiceMoveXYDealy > 0 ? (int)(MultiChoiceMoveXYDealy / (DeviceBase.GlobalSpeed * 0.01f)) : 300);

                        }
                        else
                        {
                            SetCurrentMoveTipNames(new string[] { tipAxisName });
                            // With a single arm the tip goes CheckSafeMoveHeight (20) below its
                            // safe height, and a mound check then confirms the tip is still held.
                            ok = _tipsComp.MoveAbsZ(tipAxisName, param.ZSafeHeights[i] - CheckSafeMoveHeight, 100);
                            if (!ok)
                            {
                                result.AlarmInfo = "ChoiceMoveTipsFail";
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;

                            ok = _tipsComp.CheckTipMound(tipAxisName, true, out exist);
                            if (!ok || !exist)
                            {
                                result.AlarmInfo = "ChoiceWarn015".GetLocalString();
                                result.Result = ResultType.Fail;
                                return result;
                            }
                        }


                    }

                    // The task started for the last channel is awaited here, since the loop only
                    // waits on the task from the channel before.
                    if (isArm2 && task1 != null)
                    {
                        task1.Wait();
                        if (task1.Result.Result != ResultType.Success)
                            return result;
                    }

                    // The retract mirrors the earlier descent: when all heights were safe only the
                    // requested tips are raised, otherwise every tip axis of the arm is raised.
                    if (SafeZ)
                    {
                        SetCurrentMoveTipNames(tipNames);
                        ok = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.MoveSafeZPos, param.ZPoses.Length).ToArray(), 100);
                        if (!ok)
                        {
                            result.AlarmInfo = "ChoiceMoveTipsFail";
                            result.Result = ResultType.Fail;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else //直接移动到安全高度，不用操作偏置
                    {
                        SetCurrentMoveTipNames(axes.TipAxises);
                        ok = _tipsComp.MoveAbsZ(axes.TipAxises, Enumerable.Repeat(param.MoveSafeZPos, axes.TipAxises.Length).ToArray(), 100);
                        if (!ok)
                        {
                            result.AlarmInfo = "ChoiceWarn002";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                    }
                    // A last mound check after the retract decides between failure and the only
                    // Success in the method.
                    ok = _tipsComp.CheckTipMound(tipNames, true, out exist, out tipMoundInfo);
                    if (!ok || !exist)
                    {
                        result.AlarmInfo = "ChoiceWarn015".GetLocalString() + ":" + string.Join(",", tipMoundInfo);
                        return result;
                    }
                    result.Result = ResultType.Success;
                    return result;
                }
                else
                {
                    // Any other model leaves the result as Fail with this alarm and reaches the
                    // return after finally.
                    result.AlarmInfo = "ChoiceModelError".GetLocalString();
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from a First lookup, ends the cycle with its full
                // text as the alarm.
                result.AlarmInfo = e.ToString();
                return result;
            }
            finally
            {
                // This runs on every exit once the try is entered: it cancels the shared token,
                // waits for the key-response task and ignores its exceptions so the response is
                // still logged.
                cts?.Cancel();
                try
                {
                    if (task != null)
                        task.Wait();
                }
                catch (Exception)
                {
                }
                // The logged response carries whatever AlarmInfo, Details and Result were set
                // last.
                Logger.Debug("ChoiceByArray Response" + JsonConvert.SerializeObject(result));
            }
            return result;
        }

        #endregion
    }
}
