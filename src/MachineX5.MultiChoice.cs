/*
 * Runs a multi-tip mixing command on one pipetting arm. It refuses to start unless the machine is
 * connected, initialized, homed and not in emergency stop. It then validates the per-tip position
 * arrays, converts each bottle position into tip-head coordinates and range-checks every axis
 * target. Next it parks any erroring tip Z axes, lifts the gripper Z, and moves the gripper aside
 * when an X target is far, before setting tip spacing, moving X and bringing the selected tips to
 * 20 units short of their depths. Each tip is then lowered, held, optionally shifted in X and Y,
 * and raised, either inline with a tip check or on a task that overlaps the next X move when
 * MoveMode is 2. A background ERRRelease task runs from the first tip check until the finally
 * block cancels and awaits it.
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
    /// 移液器命令
    /// </summary>
    public partial class MachineX5 : MachineBase
    {
        /// <summary>
        /// The returned HxResult starts as Fail and only the last step sets Success. Failure
        /// reasons go into AlarmInfo, and any exception is caught and its text stored there rather
        /// than thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult MultiChoice(ChoiceByArrayMParamSH param)
        {
            SetLanguage();

            var rtnResult = new HxResult();
            rtnResult.Information = "MultiChoice:" + param.CommandIndex.ToString();
            rtnResult.Result = ResultType.Fail;

            bool isHaveObjectInhand = false;
            bool isExistMound = false;
            List<string> tipnames = null;

            // Stays null on every exit taken before the first tip check passes; the finally block
            // tests for this before waiting.
            Task tERRRelease = null;

            // The token is shared with the ERRRelease task and is cancelled in finally on every
            // exit path, so that task can end.
            CancellationTokenSource cts = new CancellationTokenSource();
            currentInterruptCammand = InterruptCammand.None;

            // The log round trip also yields a separate ChoiceByArrayMParamSH instance. Later code
            // overwrites its position arrays and TipCount without touching the caller's object.
            string paramJson = JsonConvert.SerializeObject(param);
            LogToFile("MultiChoice param:" + paramJson);
            param = JsonConvert.DeserializeObject<ChoiceByArrayMParamSH>(paramJson);

            try
            {
                // Four guards run in order: connection, initialization, homing, emergency stop.
                // Each returns before anything moves or the background task starts.
                if (!Connected)
                {
                    rtnResult.AlarmInfo = GetConnectInfo();
                    return rtnResult;
                }

                if (!isInitialize)
                {
                    rtnResult.AlarmInfo = "机械臂未初始化！";
                    return rtnResult;
                }

                if (!isHome)
                {
                    rtnResult.AlarmInfo = "机械臂未回零,请先回零！";
                    return rtnResult;
                }

                if (isEMGStop)
                {
                    rtnResult.AlarmInfo = "设备急停中，无法操作，请先解除急停";
                    return rtnResult;
                }

                // The internal arm number is the 1-based position of ArmId in ArmIds, so the
                // second entry maps to 2. An id missing from the list makes FindIndex return -1,
                // which gives 0.
                int armId = ArmIds.FindIndex(t => t == param.ArmId) + 1;
                AxisSet axis = _axesComp.GetAxisSet(armId);
                // Either a null axis set or a number above ArmNum rejects the command.
                if (axis == null || armId > ArmNum)
                {
                    rtnResult.AlarmInfo = "混液参数错误，请修改或联系开发人员！";
                    return rtnResult;
                }

                // TipMaxLength must be nonzero; in culture-dish mode it is subtracted from the
                // computed dish tip Z.
                if (param.TipMaxLength == 0)
                {
                    rtnResult.AlarmInfo = "枪头每次最大吸液量不能为0";
                    return rtnResult;
                }

                // X, Y, Z and TipNames are parallel arrays indexed by tip slot, and each must
                // match X's length. Every later per-slot loop relies on this.
                if (param.SampleBottlePosX.Length != param.SampleBottlePosY.Length
                    || param.SampleBottlePosX.Length != param.SampleBottlePosZ.Length
            || param.SampleBottlePosX.Length != param.TipNames.Length)
                {
                    rtnResult.AlarmInfo = "参数数组长度不一致";
                    return rtnResult;
                }

                // TipCount is recomputed from TipNames, so any value sent in the request is
                // replaced.
                param.TipCount = param.TipNames.Length;
                // Every spacing entry must be positive; one zero or negative value rejects the
                // command.
                if (param.SeparationDistance.Any((t) => { return t <= 0; }))
                {
                    rtnResult.AlarmInfo = $"混合吸液量不能为0";
                    return rtnResult;
                }

                // p1 holds the requested bottle positions, and p2 the head positions returned by
                // GetTipInfoFromPos for the requested spacing. p2 also carries FirstTipPos and
                // LastTipPos, which are used later as Y targets.
                Point3D[] p1 = new Point3D[param.TipCount];
                Point3D[] p2 = new Point3D[param.TipCount];
                for (int i = 0; i < param.TipCount; i++)
                {
                    p1[i] = new Point3D(param.SampleBottlePosX[i], param.SampleBottlePosY[i], param.SampleBottlePosZ[i], 0);
                    p2[i] = (Point3D)_tipsComp.GetTipInfoFromPos(param.TipNames[i], p1[i], param.SeparationDistance, false);

                    // From here on, the param X, Y and Z arrays hold converted coordinates; every
                    // later move and range check reads these.
                    param.SampleBottlePosX[i] = p2[i].X;
                    param.SampleBottlePosY[i] = p2[i].Y;
                    param.SampleBottlePosZ[i] = p2[i].Z;
                }

                LogToFile("Tips位置是否翻转" + JsonConvert.SerializeObject(param));

                List<AxisPos> axisPositions = new List<AxisPos>();
                for (int i = 0; i < param.TipCount; i++)
                {
                    axisPositions.Add(new AxisPos(axis.XName, param.SampleBottlePosX[i]));
                }
                // CheckAxisPosIsInRange reports through its out argument, which replaces
                // rtnResult, and it must pass for every slot's X before anything moves.
                if (!CheckAxisPosIsInRange(axisPositions, rtnResult, out rtnResult)) return rtnResult;

                axisPositions.Clear();
                // Y limits are checked only for slot 0's spread: the first Y axis at FirstTipPos,
                // and the head's last Y axis at LastTipPos. Z is checked per slot at the safe
                // height, plus at the bottle depth outside culture-dish mode. Culture-dish depths
                // are checked later, once they are known.
                axisPositions.Add(new AxisPos(axis.TipYNames[0], p2[0].FirstTipPos));
                axisPositions.Add(new AxisPos(axis.TipYNames[_tipsComp.TipsAll.Count - 1], p2[0].LastTipPos));
                for (int i = 0; i < param.TipCount; i++)
                {
                    axisPositions.Add(new AxisPos(axis.TipZNames[i], param.Z_SafePos));
                    if (!param.UseCultureDish) axisPositions.Add(new AxisPos(axis.TipZNames[i], param.SampleBottlePosZ[i]));
                }
                if (!CheckTipPosIsInRange(axisPositions, rtnResult, out rtnResult)) return rtnResult;

                // TipNames entries are 1-based, so tip 1 maps to axis.TipNames[0]. The query is
                // lazy and is re-evaluated at each use.
                IEnumerable<String> tips = param.TipNames.Select(t => axis.TipNames[t - 1]);
                // The call must succeed and also report isExistMound. On failure, the names it
                // returns in tipnames are joined into the alarm.
                isHaveObjectInhand = _tipsComp.CheckTipMound(tips, true, ref isExistMound, ref tipnames);
                if (!isHaveObjectInhand || !isExistMound)
                {
                    rtnResult.AlarmInfo = "机械臂夹爪附着枪头检测失败" + "：" + string.Join(",", tipnames);
                    return rtnResult;
                }

                // ERRRelease runs alongside the rest of the command with the shared token; the
                // finally block cancels it and waits for it on any exit.
                tERRRelease = Task.Factory.StartNew(() => ERRRelease(cts.Token), cts.Token);

                // Every tip Z axis of the arm is scanned, not only the selected ones. Any axis
                // whose ERR flag is raised is sent to Z_SafePos before the command continues.
                var lstTipAxes = axis.TipZNames.Select(t => _tipsComp.GetAxis(t)).ToList();
                var lstErr = lstTipAxes.FindAll(t => t.ERR == true);
                var lstAxisErrNames = lstErr.Select(t => t.Name);
                if (lstErr.Count > 0)
                {
                    SetCurrentMoveTipNames(lstAxisErrNames, true);
                    isHaveObjectInhand = _tipsComp.MoveAbsZ(lstAxisErrNames, Enumerable.Repeat(param.Z_SafePos, lstErr.Count()).ToArray(), 100);
                    if (!isHaveObjectInhand)
                    {
                        rtnResult.AlarmInfo = "Z轴移动不成功";
                        return rtnResult;
                    }

                    if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                    {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                        return rtnResult;
                    }
                }
                //判断是否带有吸枪
                var armGrip = _grippersComp.Axes.First(a => a.Name == axis.GripperClampAxisName);
                // The clamp position is read here, before any gripper move, and is compared with
                // ClampPos further down.
                var armGripPos = armGrip.CurPos;
                var armPos = _axesComp.Axes.First(a => a.Name == axis.GripperZName).CurPos;

                // The two conditions together mean the gripper Z is above 0.01. At 0, or at any
                // negative value, it is left where it is.
                if (armPos > 0 && Math.Abs(armPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.GripperZName }, true);
                    isHaveObjectInhand = _axesComp.MoveAbsOne(axis.GripperZName, 0, 100, true, 60);
                    if (!isHaveObjectInhand)
                    {
                        rtnResult.AlarmInfo = "No clip failed";
                        return rtnResult;
                    }

                    if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                    { //根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                        return rtnResult;
                    }
                }

                // zPos is the arm Z read before any Z move in this method; it is compared with
                // gripper.SpaceHeight below.
                var zPos = _axesComp.Axes.First(a => a.Name == axis.ZName).CurPos;
                var gripper = (HXGripper)_grippersComp.GetModule(axis.GripperName);
                // The gripper steps run only when the farthest converted X target exceeds the
                // gripper's Range.
                if (param.SampleBottlePosX.Max() > gripper.Range)
                {
                    //升降夹爪一点点，防止和吸头相撞，同时为吸头弹出预热
                    if (!isGriped)
                    {
                        // The small gripper move needs all three conditions: nothing held
                        // (isGriped false), an object reported with isExistMound, and the gripper
                        // axis more than 0.1 from 0.
                        isHaveObjectInhand = _grippersComp.CheckObjectInHand(axis.GripperName, false, ref isExistMound, true);
                        if (isHaveObjectInhand & isExistMound)  //先打开，后升降夹爪，减小对夹爪的污染
                        {
                            var armGripper = _grippersComp.Axes.First(a => a.Name == axis.GripperAxisName);
                            if (Math.Abs(armGripper.CurPos) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GripperAxisName }, true);
                                isHaveObjectInhand = _grippersComp.MoveAbsOne(axis.GripperName, 0, 100, 30f, 10); //打开前先稍微升降一点点
                                if (!isHaveObjectInhand)
                                {
                                    rtnResult.AlarmInfo = "failed to make a gripper run up  and down";
                                    return rtnResult;
                                }

                                if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                                {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                                    return rtnResult;
                                }
                            }
                        }
                    }

                    // The arm Z is brought to SpaceHeight unless it is already within 0.01 of it.
                    if (Math.Abs(zPos - gripper.SpaceHeight) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axis.ZName }, true);
                        isHaveObjectInhand = _axesComp.MoveAbsOne(axis.ZName, gripper.SpaceHeight, 100, true, 60);
                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "No clip failed";
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }
                    }

                    // armGripPos is the clamp position from before these moves, compared with
                    // ClampPos using a 0.1 tolerance.
                    if (Math.Abs(armGripPos - gripper.ClampPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GripperClampAxisName }, true);
                        isHaveObjectInhand = _grippersComp.MoveAbsOne(axis.GripperName, gripper.ClampPos, 100, 0f, 60);
                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "夹紧枪头失败";
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }
                    }
                }

                if (param.UseCultureDish)
                {
                    // Both distances are cleared first, so a failed lookup below leaves them at 0
                    // rather than at a value from an earlier dish.
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;

                    // The dish must already have stored distances under CultureDishName; nothing
                    // is measured here.
                    if (!globalCultureDistanceMap.ContainsKey(param.CultureDishName))
                    {
                        rtnResult.AlarmInfo = "未计算培养皿距离尝试继续，命名" + param.CultureDishName;
                        return rtnResult;
                    }

                    // The module found under the fixed name CalibrateTip supplies the
                    // DistanceOffset that is subtracted from the dish distance.
                    string name = "CalibrateTip";
                    var dist = (HXDistaneMeasure)_distaneMeasuresComp.GetModule(name);
                    if (dist == null)
                    {
                        rtnResult.AlarmInfo = "未设置标定枪头!";
                        return rtnResult;
                    }

                    //获取最大的值，备用Tip使用
                    globalCultureDishDistance = globalCultureDistanceMap[param.CultureDishName].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;

                    LogToFile("globalCultureDishDistance=" + globalCultureDishDistance);

                    // Only slot 0 is converted, using DishSeparation as spacing, and TipMaxLength
                    // is then subtracted. Example: a max distance of 50 and DistanceOffset 2 give
                    // a source Z of 48. If the conversion returns 60 and TipMaxLength is 10, slot
                    // 0 gets 50, and the loop copies 50 to every slot.
                    p1[0] = new Point3D(0, 0, localCultureDishDistance - dist.DistanceOffset, 0);
                    var dishTipPos = (Point3D)_tipsComp.GetTipInfoFromPos(param.TipNames[0], p1[0], param.DishSeparation);
                    param.SampleBottlePosZ[0] = dishTipPos.Z - param.TipMaxLength;

                    for (int i = 1; i < param.TipCount; i++)
                        param.SampleBottlePosZ[i] = param.SampleBottlePosZ[0];

                    LogToFile("Z_SafePos=" + string.Join(",", param.SampleBottlePosZ));
                }

                // TailUpDeltaZ is added to every depth in both modes, after the culture-dish
                // overwrite; a depth of 50 with delta 3 becomes 53.
                for (int i = 0; i < param.TipCount; i++)
                    param.SampleBottlePosZ[i] += param.TailUpDeltaZ;

                LogToFile("Z_SafePosAddTailUpDeltaZ=" + string.Join(",", param.SampleBottlePosZ));

                axisPositions = new List<AxisPos>();
                // Only the smallest and largest depths are checked, both against the first tip Z
                // axis's limits. This covers the culture-dish depths that were skipped earlier.
                axisPositions.Add(new AxisPos(axis.TipZNames[0], param.SampleBottlePosZ.Min()));
                axisPositions.Add(new AxisPos(axis.TipZNames[0], param.SampleBottlePosZ.Max()));
                if (!CheckTipPosIsInRange(axisPositions, rtnResult, out rtnResult)) return rtnResult;

                // Spacing is compared index by index over the requested array's length, with a 0.1
                // tolerance. currentSpacings must be at least that long, or the indexing throws
                // and the catch returns Fail.
                var separation = param.SeparationDistance;
                var currentSpacings = _tipsComp.tips.SeparationDistance;
                // This reads the current Y of the first selected tip's axis, again using the
                // 1-based TipNames[0].
                var firstTipPos = _tipsComp.GetAxis(axis.TipYNames[param.TipNames[0] - 1]).CurPos;
                bool isChangeSeparationDistance = false;
                for (int j = 0; j < separation.Length; j++)
                {
                    if (Math.Abs(separation[j] - currentSpacings[j]) > 0.1) { isChangeSeparationDistance = true; break; }
                }

                // The Y head moves if the first tip is more than 0.1 off or if any spacing
                // differs. The target is given as slot 0's LastTipPos together with the spacing
                // array.
                if (Math.Abs(firstTipPos - p2[0].FirstTipPos) > 0.1 | isChangeSeparationDistance)
                {
                    SetCurrentMoveTipNames(axis.TipYNames, true);
                    isHaveObjectInhand = _tipsComp.MoveAbsOne(p2[0].LastTipPos, separation, 100);
                    if (!isHaveObjectInhand)
                    {
                        rtnResult.AlarmInfo = "移动取样位点失败";
                        return rtnResult;
                    }

                    if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                    {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                        return rtnResult;
                    }
                }

                SetCurrentMoveAxisNames(new string[] { axis.XName }, true);
                // X goes to slot 0 at speed 100, while the per-slot X moves in the loop use speed
                // 30.
                isHaveObjectInhand = _axesComp.MoveAbsOne(axis.XName, param.SampleBottlePosX[0], 100, true, 60);
                if (!isHaveObjectInhand)
                {
                    rtnResult.AlarmInfo = "移动到取样位安全高度失败";
                    return rtnResult;
                }

                if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                    return rtnResult;
                }

                // moveWill_Z is the 20-unit approach gap. All selected tips stop at depth minus
                // 20, each one then covers the last 20 alone, and is raised back to that same
                // level afterwards.
                float moveWill_Z = 20;
                SetCurrentMoveTipNames(tips, true);
                isHaveObjectInhand = _tipsComp.MoveAbsZ(tips, param.SampleBottlePosZ.Select((f) => f - moveWill_Z).ToArray(), 100);
                if (!isHaveObjectInhand)
                {
                    rtnResult.AlarmInfo = "移动到SampleBottle位置不成功,Z轴不成功";
                    return rtnResult;
                }

                if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                    return rtnResult;
                }

                SetCurrentMoveAxisNames(new string[] { }, true);

                // With MoveMode 2, each slot's rise runs on a task while the head already moves to
                // the next slot. Any other value raises each tip inline and checks it afterwards.
                bool isAllTipsFinished = param.MoveMode == 2;
                // Holds the previous slot's rise task. At most one runs at a time, because it is
                // awaited before the next descent.
                Task<HxResult> rtnResult2Worker = null;

                for (int i = 0; i < param.TipCount; i++)
                {
                    // Slot 0 is already in place from the moves above. Later slots move X at speed
                    // 30, then shift the Y head to that slot's LastTipPos.
                    if (i != 0)
                    {
                        // In MoveMode 2 this flag is false, and the previous slot's rise task may
                        // still be running during this X move.
                        SetCurrentMoveAxisNames(new string[] { axis.XName }, !isAllTipsFinished);
                        isHaveObjectInhand = _axesComp.MoveAbsOne(axis.XName, param.SampleBottlePosX[i], 30, false, 60);
                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "移动到取样位安全高度失败";
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }

                        SetCurrentMoveTipNames(axis.TipYNames, true);
                        isHaveObjectInhand = _tipsComp.MoveAbsOne(p2[i].LastTipPos, separation, 100);
                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "移动取样位点失败";
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }
                    }

                    if(rtnResult2Worker != null)
                    {
                        // The previous slot's rise must finish before this slot descends. If it
                        // did not report Success, rtnResult is returned without having been set to
                        // Success.
                        WaitTaskDone(rtnResult2Worker);

                        if(rtnResult2Worker.Result.Result != ResultType.Success)
                        {
                            return rtnResult;
                        }
                    }

                    SetCurrentMoveTipNames(new string[] { axis.TipNames[param.TipNames[i] - 1] }, true);
                    // The slot's own tip descends the final 20 units to its depth, then the thread
                    // sleeps for DelayTime.
                    isHaveObjectInhand = _tipsComp.MoveAbsOne(axis.TipNames[param.TipNames[i] - 1], param.SampleBottlePosZ[i], 100);
                    if (!isHaveObjectInhand)
                    {
                        rtnResult.AlarmInfo = "移动到SampleBottle位置不成功,Z轴不成功";
                        rtnResult.Result = ResultType.Fail;
                        return rtnResult;
                    }

                    Thread.Sleep(param.DelayTime);

                    // A nonzero MixOffsetX moves X to the slot's X plus the offset; it is not
                    // moved back, and the next slot's absolute X move replaces it.
                    if (param.MixOffsetX != 0)
                    {
                        SetCurrentMoveAxisNames(new string[] { axis.XName }, true);
                        isHaveObjectInhand = _axesComp.MoveAbsOne(axis.XName, param.SampleBottlePosX[i] + param.MixOffsetX, 30, true, 60);

                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "移动到取样位安全高度失败";
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }
                    }

                    // A nonzero MixOffsetY shifts the whole Y head by adding the offset to
                    // LastTipPos, keeping the same spacing.
                    if (param.MixOffsetY != 0)
                    {
                        SetCurrentMoveTipNames(axis.TipYNames, true);
                        isHaveObjectInhand = _tipsComp.MoveAbsOne(p2[i].LastTipPos + param.MixOffsetY, separation, 30);
                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "移动取样位点失败";
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }
                    }

                    if (isAllTipsFinished)
                    {
                        // The lambda captures a copy of the loop index, so later changes to i do
                        // not affect it. The task is started at once and is awaited either in the
                        // next iteration or after the loop.
                        int workerIndex = i;
                        rtnResult2Worker = new Task<HxResult>(() => { return MoveZToP0(axis, workerIndex, moveWill_Z); });
                        rtnResult2Worker.Start();
                        // The pause before the next slot's X move scales inversely with global
                        // speed. A MultiChoiceMoveXYDealy of 500 at GlobalSpeed 50 gives 500 / 0.5
                        // = 1000 ms, and 500 ms at 100. A delay of 0 or less falls back to 300 ms.
                        int mstime = MultiChoiceMoveXYDealy > 0 ? (int)(MultiChoiceMoveXYDealy / (DeviceBase.GlobalSpeed * 0.01f)) : 300;
                        Thread.Sleep(mstime);
                    }
                    else
                    {
                        // In inline mode the tip is raised by the 20-unit gap and the interrupt
                        // check runs. Then this one tip is checked before the loop moves on.
                        SetCurrentMoveTipNames(new string[] { axis.TipNames[param.TipNames[i] - 1] }, true);
                        isHaveObjectInhand = _tipsComp.MoveAbsOne(axis.TipNames[param.TipNames[i] - 1], param.SampleBottlePosZ[i] - moveWill_Z, 100);
                        if (!isHaveObjectInhand)
                        {
                            rtnResult.AlarmInfo = "移动到SampleBottle位置不成功,Z轴不成功";
                            rtnResult.Result = ResultType.Fail;
                            return rtnResult;
                        }

                        if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                        {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                            return rtnResult;
                        }

                        isHaveObjectInhand = _tipsComp.CheckTipMound(axis.TipNames[param.TipNames[i] - 1], true, ref isExistMound);
                        if (!isHaveObjectInhand || !isExistMound)
                        {
                            rtnResult.AlarmInfo = "机械臂夹爪附着枪头检测失败";
                            rtnResult.Result = ResultType.Fail;
                            return rtnResult;
                        }
                    }
                }

                // The last slot's rise task is awaited here, because the loop waits for a task
                // only at the start of the following slot.
                if (isAllTipsFinished && rtnResult2Worker != null)
                {
                    WaitTaskDone(rtnResult2Worker);

                    if (rtnResult2Worker.Result.Result != ResultType.Success)
                    {
                        return rtnResult;
                    }
                }

                SetCurrentMoveTipNames(axis.TipNames, true);
                // Every tip of the arm goes to Z_SafePos, not only the selected ones.
                isHaveObjectInhand = _tipsComp.MoveAbsZ(axis.TipNames, Enumerable.Repeat(param.Z_SafePos, axis.TipNames.Length).ToArray(), 100);
                if (!isHaveObjectInhand)
                {
                    rtnResult.AlarmInfo = "Z轴移动不成功";
                    return rtnResult;
                }

                if (!CheckAndResponseInterruptSignal(rtnResult, out rtnResult))
                {//根据中断信号的相关状态进行操作，如果返回false表示被中断了，直接退出
                    return rtnResult;
                }

                // The tip check from before the moves is repeated, so a tip lost during mixing
                // fails the command even when every motion succeeded.
                isHaveObjectInhand = _tipsComp.CheckTipMound(tips, true, ref isExistMound, ref tipnames);
                if (!isHaveObjectInhand || !isExistMound)
                {
                    rtnResult.AlarmInfo = "机械臂夹爪附着枪头检测失败" + "：" + string.Join(",", tipnames);
                    return rtnResult;
                }

                //执行成功退出
                rtnResult.Result = ResultType.Success; //成功返回
                return rtnResult;
            }
            catch (Exception ex)
            {
                // An exception from any move or lookup becomes a Fail result carrying the full
                // exception text.
                rtnResult.AlarmInfo = ex.ToString();
                return rtnResult;
            }
            finally
            {
                // Cancel runs on every exit, including the early guards, where the task was never
                // started and tERRRelease is null.
                cts.Cancel();

                // Errors from waiting on ERRRelease are swallowed, so they cannot replace the
                // result being returned.
                try
                {
                    if (tERRRelease != null)
                        WaitTaskDone(tERRRelease);
                }
                catch (Exception) { }

                // The final result is logged on every exit path.
                LogToFile("Final:" + Newtonsoft.Json.JsonConvert.SerializeObject(rtnResult));
            }
        }
    }
}
