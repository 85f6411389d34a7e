/*
 * Runs a multi-tip pick on one arm of the machine and reports the outcome as an HxResult. The
 * request is copied, checked and converted into axis targets by the tip component. Tip, X and TEC
 * ranges are checked, and tip presence is checked. Then tips are raised to safe height, the XY
 * axis is parked and, when needed, the gripper is cleared. Each tip is then driven to its X and
 * TEC position and picked in order, with its presence checked inline or on a background task.
 * Every step reports through MachineAlarm and the interrupt check, and any failure returns early.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        /// <summary>
        /// Every exit except the final one returns HxRet with Result still Fail and AlarmInfo
        /// describing the cause; Success is set only after the closing tip-presence check passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult MultiChoice(ChoiceByArrayMParamSH param)
        {
            var client_param = param;

            // HxRet starts as Fail, so each early return below reports failure without setting
            // Result again.
            SetLanguage();
            HxResult HxRet = new HxResult();
            HxRet.Information = Strings.CurrentArm + client_param.ArmId.ToString();
            HxRet.Result = ResultType.Fail;
            bool MachineAlarm = false;
            bool enough = false;
            List<string> lackTips = null;
            Task Task_Initialize = null;
            var cancelationToken = new CancellationTokenSource();
            // Clears the shared interrupt command so that a request left over from an earlier call
            // does not stop this run's interrupt checks.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // The JSON round trip yields a separate object, so the later overwrites of X, Y, Z and
            // Count change only this copy, not the caller's parameter.
            string sParam = JsonConvert.SerializeObject(client_param);
            Log("MultiChoice param:" + sParam);
            client_param = JsonConvert.DeserializeObject<ChoiceByArrayMParamSH>(sParam);
            try
            {
                #region 转换参数

                // Machine-state preconditions are checked in order: connection, initialization,
                // homing, then emergency-stop reset; the first one that fails decides the alarm
                // text.
                if (!Connected)
                {
                    HxRet.AlarmInfo = GetConnectInfo();
                    return HxRet;
                }
                if (!isInitialize)
                {
                    HxRet.AlarmInfo = Strings.MachineNotInitialize;
                    return HxRet;
                }
                if (!isHome)
                {
                    HxRet.AlarmInfo = Strings.MachineNotHome;
                    return HxRet;
                }
                if (isEMGStop)
                {
                    HxRet.AlarmInfo = Strings.MachineNotResetEMG;
                    return HxRet;
                }


                // 用当前机器人对应的TipComponents
                var armId = ArmIds.FindIndex(a => a == client_param.ArmId) + 1;
                // ArmIds is searched for the requested id and the index is made 1-based: with
                // ArmIds [3, 7] and ArmId 7, armId is 2. An unknown id gives 0.
                var axes = _axesComp.AxesSet(armId) as AxisSet;
                if (axes == null || armId > ArmNum)
                {
                    HxRet.AlarmInfo = Strings.ArmsNumError;
                    return HxRet;
                }

                // TipLen must be non-zero because distance-measure mode subtracts it from the
                // measured Z.
                if (client_param.TipLen == 0)
                {
                    HxRet.AlarmInfo = $"{Strings.ParamError}, {nameof(client_param.TipLen)}";
                    return HxRet;
                }

                // X, Y, Z and TipIds must all have the same length, because each index describes
                // one tip and its pick point.
                if (client_param.X.Length != client_param.Y.Length || client_param.X.Length != client_param.Z.Length || client_param.X.Length != client_param.TipIds.Length)
                {
                    HxRet.AlarmInfo = $"{Strings.ParamError}, {nameof(client_param.X)}，{nameof(client_param.Y)}, {nameof(client_param.Z)}";
                    return HxRet;
                }

                // Count is always taken from TipIds, whatever the caller sent.
                client_param.Count = client_param.TipIds.Length;
                // Every separation distance must be positive; an empty array passes this check.
                if (client_param.TipSeparationDistance.Any(height => height <= 0))
                {
                    HxRet.AlarmInfo = $"{Strings.ParamError}, {nameof(client_param.TipSeparationDistance)} ";
                    return HxRet;
                }

                var all_pos = new Point3D[client_param.Count];
                var all_Target = new Point3D[client_param.Count];

                // Each operator-space point is converted into machine coordinates for its tip. X,
                // Y and Z are replaced by the converted values, while the w component stays only
                // in all_Target and later drives the TEC axes.
                for (int i = 0; i < client_param.Count; i++)
                {
                    all_pos[i] = new Point3D(client_param.X[i], client_param.Y[i], client_param.Z[i], 0);
                    all_Target[i] = _tipsComp.TransferFromOP(client_param.TipIds[i],
                            all_pos[i], client_param.TipSeparationDistance, false) as Point3D;
                    client_param.X[i] = all_Target[i].x;
                    client_param.Y[i] = all_Target[i].y;
                    client_param.Z[i] = all_Target[i].z;
                }
                #endregion

                

                #region 加载xyz配置
                Log($"TransferFromOP:{JsonConvert.SerializeObject(client_param)}");

                List<AxisPos> apList = new List<AxisPos>();

                // Every converted X target is range-checked on the arm's X axis before anything
                // moves.
                for (int i = 0; i < client_param.Count; i++)
                    apList.Add(new AxisPos(axes.x, client_param.X[i]));
               
                if (!CheckAxisPosIsInRange(apList, HxRet, out HxRet)) return HxRet;

                apList.Clear();

                // The first and last TEC axes are checked at the first target's w, because later
                // TEC moves use that value as their base.
                apList.Add(new AxisPos(axes.tec[0], all_Target[0].w));
                apList.Add(new AxisPos(axes.tec[_tipsComp.TipsAll.Count() - 1], all_Target[0].w));
                for (int i = 0; i < client_param.Count; i++)
                {
                    apList.Add(new AxisPos(axes.tip[i], client_param.Safeheight));
                    // In distance-measure mode, Z is recalculated later and range-checked at that
                    // point, so only the safe height is checked here.
                    if (!client_param.UseDistanceMeasure)
                        apList.Add(new AxisPos(axes.tip[i], client_param.Z[i]));
                }
                if (!CheckTipPosIsInRange(apList, HxRet, out HxRet)) return HxRet;
                #endregion

                #region Check Tip Mound

                // TipIds are 1-based indexes into axes.tips. The Select is deferred, so it is
                // evaluated again each time tipnames_selected is used.
                var tipnames_selected = client_param.TipIds.Select(t => axes.tips[t - 1]);
                // The tip-presence check must both succeed and set enough; lackTips supplies the
                // names shown in the alarm.
                MachineAlarm = _tipsComp.CheckTipMound(tipnames_selected, true, ref enough, ref lackTips);
                if (!MachineAlarm || !enough)
                {
                    HxRet.AlarmInfo = $"{BaseString("LackOFTip")}: {String.Join(",", lackTips)}";
                    return HxRet;
                }
                #endregion

                #region 四轴运动
                // MachineInitialize runs on a separate task alongside the moves; the finally block
                // cancels its token and disposes it.
                Task_Initialize = Task.Factory.StartNew(() => MachineInitialize(), cancelationToken.Token);

                // First throws when a tip name has no matching axis, and the catch block turns
                // that into the alarm text.
                var robots_axes_list = axes.tip.Select(x => _axesComp.Axes.First(axis => axis.Name == x)).ToList();
                // Tip axes still moving (non-zero velocity) or standing below safe height are sent
                // to safe height.
                var robots_axes_works = robots_axes_list.FindAll(a => a.MotionState.currentVelocity != 0 || a.CurrentPosition > client_param.Safeheight);
                var robots_axes_works_names = robots_axes_works.Select(a => a.Name);
                // Tips are moved only when at least one needs it, so an arm that is already idle
                // and at safe height skips this move.
                if (robots_axes_works.Count() > 0)
                {
                    SetCurrentMoveTipNames(robots_axes_works_names, true);
                    // All the selected axes get the same target, the safe height, repeated once
                    // for each moving tip.
                    MachineAlarm = _tipsComp.MoveAbsZ(robots_axes_works_names, Enumerable.Repeat(client_param.Safeheight, robots_axes_works.Count()).ToArray(), 100);
                    if (!MachineAlarm)
                    {
                        HxRet.AlarmInfo = BaseString("SafesHightRunFail");
                        return HxRet;
                    }

                    if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                }

                #region 拾取枪头一定要先把夹爪松开, 否则夹爪挡道会撞头插头
                var grippersAxis = _grippersComp.Axes.First(a => a.Name == axes.gripper);
                var gripper_now = grippersAxis.CurrentPosition;
                var xy_now = _axesComp.Axes.First(a => a.Name == axes.xy).CurrentPosition;
                // The XY axis is returned to 0 only when it stands more than 0.01 above it; zero
                // and negative positions are left as they are.
                if (xy_now > 0f && Math.Abs(xy_now) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.xy }, true);
                    MachineAlarm = _axesComp.Move(axes.xy, 0f, 100, true, 60);
                    if (!MachineAlarm)
                    {
                        HxRet.AlarmInfo = BaseString("XYRunFail");
                        return HxRet;
                    }
                    if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                }
                // The ZTEC position and the gripper's configured limits decide, below, whether the
                // gripper has to be cleared.
                var ztec_now = _axesComp.Axes.First(a => a.Name == axes.ztec).CurrentPosition;
                var gripper_ins = (HXGripper)_grippersComp.AxesSet(axes.gripper);

                // Only a target X beyond the gripper's SafeLength needs the clearing steps. With
                // SafeLength 200, X targets of 150 and 180 skip them, while 150 and 220 run them.
                if (client_param.X.Max() > gripper_ins.SafeLength)  // 说明枪头放的位置需要松开夹爪
                {
                    // The head is brought back to 0 only when nothing is being gripped and the
                    // in-hand check both succeeds and sets enough.
                    if (!isGriped)
                    {
                        MachineAlarm = _grippersComp.CheckObjectInHand(axes.gripper, false, ref enough, true);
                        if (MachineAlarm && enough)
                        {
                            var _1head = _grippersComp.Axes.First(a => a.Name == axes.gripperHead);
                            if (Math.Abs(_1head.CurrentPosition) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axes.gripperHead }, true);
                                MachineAlarm = _grippersComp.Move(axes.gripper, 0f, 100, synType: 30, Timeout: 10);
                                if (!MachineAlarm)
                                {
                                    HxRet.AlarmInfo = BaseString("GripperHeadRunFail");
                                    return HxRet;
                                }
                                if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                            }
                        }
                    }
                    // ZTEC is moved to the gripper's safe position only when it is more than 0.01
                    // away from it.
                    if (Math.Abs(ztec_now - gripper_ins.SafePosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axes.ztec }, true);
                        MachineAlarm = _axesComp.Move(axes.ztec, gripper_ins.SafePosition, 100, true, 60);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("SafeLengthOfGripper");
                            return HxRet;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                    }
                    // The gripper is opened only when its position, read before the moves above,
                    // is more than 0.1 from OpenPosition.
                    if (Math.Abs(gripper_now - gripper_ins.OpenPosition) > 0.1)
                    {
                        // 打开夹爪
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axes.gripperAxis }, true);
                        MachineAlarm = _grippersComp.Move(axes.gripper, gripper_ins.OpenPosition, 100, synType: 0, Timeout: 60);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("GripperRunFail");
                            return HxRet;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                    }
                }
                #endregion

                #endregion

                #region Z->XY->Gripper->Z
                // 吸头高度做个补偿
                if (client_param.UseDistanceMeasure)
                {
                    // Both distances are reset first, so a failed lookup below leaves them at zero
                    // rather than at a previous dish's value.
                    globalCultureDishDistance = 0.0f;
                    localCultureDishDistance = 0.0f;
                    if (!globalCultureDistanceMap.ContainsKey(client_param.CultureDish))
                    {
                        HxRet.AlarmInfo = BaseString("UnknownCultureDistance") + client_param.CultureDish;
                        return HxRet;
                    }
                    // The distance sensor component is fetched by this fixed name; if none is
                    // found, the call fails.
                    string distance_comp_name = "0";
                    var distance_comp = _distaneMeasuresComp.AxesSet(distance_comp_name) as HXDistaneMeasure;
                    if (distance_comp == null)
                    {
                        HxRet.AlarmInfo = Strings.NoDistanceComponentName;
                        return HxRet;
                    }

                    // The largest recorded distance for the dish is used. For example, values 12.0
                    // and 12.5 give 12.5, and with a sensor distance of 2.0 the point passed in
                    // has z = 10.5.
                    globalCultureDishDistance = globalCultureDistanceMap[client_param.CultureDish].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    Log($"CultureDish distance is {globalCultureDishDistance}");

                    all_pos[0] = new Point3D(0, 0, localCultureDishDistance - distance_comp.distance, 0);
                    all_Target[0] = _tipsComp.TransferFromOP(client_param.TipIds[0], all_pos[0], client_param.CultureDish) as Point3D; // 只能侧1个吸头， 重新计算Target.z
                    // Only the first tip is measured. Z[0] is its converted z minus TipLen, and
                    // every other tip copies Z[0]: a converted z of 40 with TipLen 30 gives Z = 10
                    // for all tips.
                    client_param.Z[0] = all_Target[0].z - client_param.TipLen;
                    for (int i = 1; i < client_param.Count; i++)
                        client_param.Z[i] = client_param.Z[0];
                    Log($"XY确定后重新计算Z值： {string.Join(",", client_param.Z)}");
                }
                // TipDelta is added to every tip's Z, whether or not the Z was measured.
                for (int i = 0; i < client_param.Count; i++)
                    client_param.Z[i] += client_param.TipDelta;
                Log($"Velocitys = {string.Join(",", client_param.Z)}");
                #region 重新加载枪头Z轴参数
                apList.Clear();

                // Only the lowest and highest Z are checked, both against the first tip axis,
                // because together they bound every tip's final target.
                apList.Add(new AxisPos(axes.tip[0], client_param.Z.Min()));
                apList.Add(new AxisPos(axes.tip[0], client_param.Z.Max()));
                if (!CheckTipPosIsInRange(apList, HxRet, out HxRet)) return HxRet;
                #endregion

                float[] test_TipSeparationDistance = client_param.TipSeparationDistance;
                float[] separationDistance = _tipsComp.tips.SeparationDistance;

                // 先看当前部吸头情况如何, 判断是否安全高度
                float utc_now = _tipsComp.UTC(axes.tec[client_param.TipIds[0] - 1]).CurrentPosition;

                // Requested and current separation distances are compared index by index with a
                // 0.1 tolerance. separationDistance must have at least as many entries as the
                // requested array.
                var diff_utcs = test_TipSeparationDistance.Where((t, i) => Math.Abs(t - separationDistance[i]) > 0.1);
                bool sepaDifferent = diff_utcs.Any();
                // 需要调整高度
                if (Math.Abs(utc_now - all_Target[0].w) > 0.1 || sepaDifferent)
                {
                    SetCurrentMoveTipNames(axes.tec, true);
                    MachineAlarm = _tipsComp.MoveAbsTEC(all_Target[0].w, test_TipSeparationDistance, 100);
                    if (!MachineAlarm)
                    {
                        HxRet.AlarmInfo = BaseString("TecRunFail");
                        return HxRet;
                    }

                    if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                }
                #region X轴运动
                SetCurrentMoveAxisNames(new string[] { axes.x }, true);
                // X goes to the first tip's target; later tips move X inside the loop.
                MachineAlarm = _axesComp.Move(axes.x, client_param.X[0], 100, true, 60);
                if (!MachineAlarm)
                {
                    HxRet.AlarmInfo = BaseString("XRunFail");
                    return HxRet;
                }

                if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                #endregion

                // defaultVelocity is used as a Z offset: a tip whose pick Z is 50 is first sent to
                // 30, before the per-tip pick.
                float defaultVelocity = 20;
                SetCurrentMoveTipNames(tipnames_selected, true);
                MachineAlarm = _tipsComp.MoveAbsZ(tipnames_selected, client_param.Z.Select(z => z - defaultVelocity).ToArray(), 100);
                if (!MachineAlarm)
                {
                    HxRet.AlarmInfo = BaseString("TipRunFail");
                    return HxRet;
                }

                if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;

                // Clears the current move-axis names before the pick loop.
                SetCurrentMoveAxisNames(new string[] { }, true);
                // PickMode 2 selects the overlapped mode, in which each tip's presence check runs
                // in the background while the next tip is positioned.
                var isMuilt = client_param.PickMode == 2;
                Task<HxResult> task = null;

                for (int i = 0; i < client_param.Count; i++)
                {
                    if (i != 0)
                    {
                        // In overlapped mode the second argument is false. The X move here uses
                        // speed 30 with false as its fourth argument, while the other X moves pass
                        // true.
                        SetCurrentMoveAxisNames(new string[] { axes.x }, !isMuilt);
                        MachineAlarm = _axesComp.Move(axes.x, client_param.X[i], 30, false, 60);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("XRunFail");
                            return HxRet;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;

                        SetCurrentMoveTipNames(axes.tec, true);
                        MachineAlarm = _tipsComp.MoveAbsTEC(all_Target[i].w, test_TipSeparationDistance, 100);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("TecRunFail");
                            return HxRet;
                        }
                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                    }

                    // The previous tip's background check must finish and succeed before the next
                    // tip is picked; a failure returns without any further moves.
                    if (task != null)
                    {
                        task.Wait();
                        if (task.Result.Result != ResultType.Success) return HxRet;
                    }

                    SetCurrentMoveTipNames(new string[] { axes.tips[client_param.TipIds[i] - 1] }, true);
                    // The pick goes to the tip's full Z, while the approach before the loop
                    // stopped defaultVelocity short of it.
                    MachineAlarm = _tipsComp.PickTip(axes.tips[client_param.TipIds[i] - 1], client_param.Z[i], 100);
                    if (!MachineAlarm)
                    {
                        HxRet.AlarmInfo = BaseString("TipRunFail");
                        HxRet.Result = ResultType.Fail;
                        return HxRet;
                    }

                    // PickTipDelayTime is a pause in milliseconds after the pick; 0 continues at
                    // once.
                    Thread.Sleep(client_param.PickTipDelayTime);

                    // An optional X nudge relative to this tip's target; 0 skips it.
                    if (client_param.PickTipXAxisForward != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { axes.x }, true);
                        MachineAlarm = _axesComp.Move(axes.x, client_param.X[i] + client_param.PickTipXAxisForward, 30, true, 60);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("PickTipXRunFail");
                            return HxRet;
                        }

                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                    }
                    // An optional TEC nudge added to this tip's w, run at speed 30; 0 skips it.
                    if (client_param.PickTipTecForward != 0f)
                    {
                        SetCurrentMoveTipNames(axes.tec, true);
                        MachineAlarm = _tipsComp.MoveAbsTEC(all_Target[i].w + client_param.PickTipTecForward, test_TipSeparationDistance, 30);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("TecRunFail");
                            return HxRet;
                        }

                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;
                    }

                    if (isMuilt)
                    {
                        // The tip name is copied into a loop-local variable, so the task's closure
                        // checks this iteration's tip.
                        var checkTipName = axes.tips[client_param.TipIds[i] - 1];
                        task = new Task<HxResult>(() =>
                        {
                            var ret = new HxResult();
                            ret.Result = _tipsComp.CheckTipMound(checkTipName) ? ResultType.Success : ResultType.Fail;
                            return ret;
                        });
                        task.Start();
                        // The wait is scaled by GlobalSpeed percent: a delay of 600 at GlobalSpeed
                        // 50 gives 600 / 0.5 = 1200 ms. A delay of 0 or less falls back to 300 ms.
                        Thread.Sleep(MultiChoiceMoveXYDealy > 0 ? (int)(MultiChoiceMoveXYDealy / (DeviceBase.GlobalSpeed * 0.01f)) : 300);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(new string[] { axes.tips[client_param.TipIds[i] - 1] }, true);
                        // In sequential mode the tip is pulled back to Z minus defaultVelocity and
                        // checked at once, before the next tip is positioned.
                        MachineAlarm = _tipsComp.PickTip(axes.tips[client_param.TipIds[i] - 1], client_param.Z[i] - defaultVelocity, 100);
                        if (!MachineAlarm)
                        {
                            HxRet.AlarmInfo = BaseString("TipRunFail");
                            HxRet.Result = ResultType.Fail;
                            return HxRet;
                        }

                        if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;

                        MachineAlarm = _tipsComp.CheckTipMound(axes.tips[client_param.TipIds[i] - 1], true, ref enough);
                        if (!MachineAlarm || !enough)
                        {
                            HxRet.AlarmInfo = BaseString("LackOFTip");
                            HxRet.Result = ResultType.Fail;
                            return HxRet;
                        }
                    }
                }
                if (isMuilt)
                {
                    // The last tip's background check is still pending after the loop and must be
                    // waited for here.
                    if (task != null)
                    {
                        task.Wait();
                        if (task.Result.Result != ResultType.Success) return HxRet;
                    }
                }

                // All of the arm's tips, not only the selected ones, are sent to safe height
                // before the final check.
                SetCurrentMoveTipNames(axes.tips, true);
                MachineAlarm = _tipsComp.MoveAbsZ(axes.tips, Enumerable.Repeat(client_param.Safeheight, axes.tips.Length).ToArray(), 100);
                if (!MachineAlarm)
                {
                    HxRet.AlarmInfo = BaseString("SafesHightRunFail");
                    return HxRet;
                }

                if (!CheckAndResponseInterruptSignal(HxRet, out HxRet)) return HxRet;

                #endregion

                #region Check Tip Mound

                // A final presence check on the selected tips confirms that every pick held.
                MachineAlarm = _tipsComp.CheckTipMound(tipnames_selected, true, ref enough, ref lackTips);
                if (!MachineAlarm || !enough)
                {
                    HxRet.AlarmInfo = $"{BaseString("LackOFTip")}: {String.Join(",", lackTips)}";
                    return HxRet;
                }
                #endregion
                HxRet.Result = ResultType.Success;
                return HxRet;
            }
            catch (Exception ex)
            {
                // Any exception, including First finding no match, becomes the alarm text, and
                // Result stays Fail.
                HxRet.AlarmInfo = ex.ToString();
                return HxRet;
            }
            finally
            {
                // Cancels the token given to the initialization task. Disposing a task that has
                // not finished throws, and the empty catch below absorbs that.
                cancelationToken.Cancel();
                try
                {
                    if (Task_Initialize != null) Task_Initialize.Dispose();
                }
                catch (Exception)
                {

                }
                // The final result is logged on every exit path, including the early returns and
                // exceptions.
                Log("MultiChoice,result:" + JsonConvert.SerializeObject(HxRet));
            }
        }
    }
}
