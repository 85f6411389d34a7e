/*
 * Runs a wipe sequence for one arm of a Choice_SH machine. It checks machine state and parameters,
 * raises the arm's tips to a safe height and parks the wear, Q and gripper axes. It then places
 * the tips over the wipe point and lowers them to a Z target for each tip. Arm 3 then moves the
 * tips up and down in place, while other arms sweep the arm along a path from GetMovePoint. Each
 * stage returns early with a Fail result carrying an alarm text, and
 * CheckAndResponseInterruptSignal is consulted after each motion. In IsCoatingPr600 mode the Z
 * targets come from a waste-basket distance map, and a background MoveZToAxisSafePosition task
 * started midway is waited for in finally.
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
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 涂布

        /// <summary>
        /// 涂布换针
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Coating(CoatingMParamSH param)
        {
            #region 捕获闭包
            // Local copy of this, captured by the lambda passed to Task.Factory.StartNew further
            // down.
            MachineBase mach = this;
            #endregion // 捕获闭包

            #region 获取参数
            SetLanguage();
            // Result starts as Fail with a generic argument message; every early return only fills
            // AlarmInfo, and Result becomes Success only at the very end of the sequence.
            var result = new HxResult()
            {
                Information = $"{LanguageResource.Result.ArgumentError},{param.armId}",
                Result = ResultType.Fail
            };
            Task task = null;
            // Handed to StartNew for the background task and to StopCheckMoveTimeout in finally.
            var cancelToken = new CancellationTokenSource();
            // Cleared at the start so an interrupt command left over from an earlier call is not
            // read by the checks in this run.
            currentInterruptCammand = InterruptCammand.None;
            // The JSON text is logged and then deserialized into a new object, so the later writes
            // to wipePosX, wipePosY and speedPosZ change this copy and not the caller's instance.
            string argsJson = JsonConvert.SerializeObject(param);
            GlobalCultureLogger.SpecialString($"Machine.Coating.Args : {argsJson}");
            param = JsonConvert.DeserializeObject<CoatingMParamSH>(argsJson);
            // The arm id packs two facts into one number. The last decimal digit selects the arm,
            // and values below 10 select the reversed sweep mode. For example, armId 13 gives
            // armid 3 with isReverse false, and armId 3 gives armid 3 with isReverse true.
            int armid = param.armId % 10;
            bool isReverse = (param.armId < 10);
            // Snapshot of the X-direction flag, used only by the basket offset math in the Pr600
            // branch.
            bool inRev = IsReverseX;
            #endregion // 获取参数

            #region 任务执行
            // Any exception below is turned into a Fail result by the catch, and the finally block
            // always runs the cleanup and the result log.
            try
            {
                #region 区域A
                // The checks in this block run in order, and the first failing one decides the
                // alarm text: model, connection, initialization, homing, then emergency stop.
                if (Model != ModelType.Choice_SH)
                {
                    result.AlarmInfo = LanguageResource.Result.ModelIsWrong;
                    return result;
                }

                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageResource.Result.MachineNotInit;
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = LanguageResource.Result.MachineNotHome;
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageResource.Result.GlobalAlarmExt;
                    return result;
                }
                #endregion // 区域A

                #region 准备工作
                // Gives the 1-based position of armId in ArmIds, used to index _axesComp; an armId
                // not in the list gives -1 + 1 = 0.
                var armIdIndex = ArmIds.FindIndex(a => a == param.armId) + 1;
                var axis = (AxisSet)_axesComp[armIdIndex];

                // Rejects a missing axis set or a position past the configured number of arms.
                if (axis == null || armIdIndex > ArmNum)
                {
                    result.AlarmInfo = LanguageResource.Result.InvalidAxisName;
                    return result;
                }

                #region 参数检查

                // Tip ids must be non-empty, contain at least one positive id and have no
                // duplicates; for example {2,2} and {0} are both rejected.
                if (param.tipIds.Length == 0 || !param.tipIds.Any(a => a > 0) || param.tipIds.Distinct().Count() != param.tipIds.Length)
                {
                    result.AlarmInfo = LanguageResource.Result.NotNullOrIsRepeat;
                    return result;
                }

                // A float default is 0, so both X values must be nonzero, start must be at least
                // stop, and neither may exceed tipStartStopX; start 20, stop 10, limit 30 passes.
                if (param.tipStartX == default || param.tipStopX == default || param.tipStartX < param.tipStopX || param.tipStartX > param.tipStartStopX || param.tipStopX > param.tipStartStopX)
                {
                    result.AlarmInfo = LanguageResource.Result.TipsDistanceIsWrong;
                    return result;
                }

                // A zero wipeTime is rejected; in Pr600 mode this value is later subtracted from
                // each Z target.
                if (param.wipeTime == default)
                {
                    result.AlarmInfo = $"{LanguageResource.Result.ArgumentError},wipeTime";
                    return result;
                }

                // Requires a tip spacing of at least 9; this value later becomes the span target
                // and the Y step between tips.
                if (param.tipDistance < 9)
                {
                    result.AlarmInfo = $"{LanguageResource.Result.ArgumentError},wipeVelocity";
                    return result;
                }
                #endregion // 参数检查

                #region 检查移动参数
                // Keeps the caller's wipe coordinates before they are overwritten below; the Pr600
                // basket offset uses these values.
                float oldWipePosX = param.wipePosX;
                float oldWipePosY = param.wipePosY;
                var wipePosition = new Point3D(param.wipePosX, param.wipePosY, param.speedPosZ[0], 0);
                var tipPos = param.tipIds.Select(id =>
                {
                    var pos = _tipsComp.GetCurrentPosition($"Tip{id}");
                    return pos;
                }).ToArray();
                // The wipe point is replaced by where the selected tips are now: X is their mean
                // (tips at 100 and 110 give 105), Y comes from the first tip, and speedPosZ gets
                // one current Z per tip in tipIds order.
                param.wipePosX = tipPos.Average(a => a.X);
                param.wipePosY = tipPos[0].Y;
                param.speedPosZ = tipPos.Select(a => a.Z).ToArray();

                GlobalCultureLogger.SpecialString($"Coating.Wipe : {JsonConvert.SerializeObject(param)}");
                Point pos0 = new Point() { X = param.wipePosX, Y = param.wipePosY };
                // list_pos is the path the arm follows in the non-arm-3 branch; its first point is
                // the approach position.
                var list_pos = GetMovePoint(armid, pos0, param.tipStartX, param.tipStopX, param.tipStartStopX, param.tipStartStopX);
                var checkPos = new List<AxisPos>();
                checkPos.Add(new AxisPos(axis.XAxisName, param.wipePosX));
                checkPos.Add(new AxisPos(axis.YAxisName, param.wipePosY));
                // Only the extreme X and Y values of the path are range-checked, together with the
                // wipe point itself.
                if (list_pos != null && list_pos.Count() > 0)
                {
                    checkPos.Add(new AxisPos(axis.XAxisName, list_pos.Max(a => a.X)));
                    checkPos.Add(new AxisPos(axis.XAxisName, list_pos.Min(a => a.X)));

                    checkPos.Add(new AxisPos(axis.YAxisName, list_pos.Max(a => a.Y)));
                    checkPos.Add(new AxisPos(axis.YAxisName, list_pos.Min(a => a.Y)));
                }

                // The helper receives the current result and hands back through out the result to
                // return when a position is out of range.
                if (!CheckAxisPosIsInRange(checkPos, result, out result))
                    return result;
                #endregion // 检查移动参数

                #region 移动到安全位置
                checkPos.Clear();
                // The first tip id is used as a 1-based index into the arm's tip names, so this
                // range check is made on that tip's axis for both the safe height and the deepest
                // target.
                checkPos.Add(new AxisPos(axis.TipNames[param.tipIds[0] - 1], param.safePosZ));
                // In Pr600 mode the targets are recomputed later, so only the safe height is
                // checked here; the new targets are checked again before the descent.
                if (!param.IsCoatingPr600)
                    checkPos.Add(new AxisPos(axis.TipNames[param.tipIds[0] - 1], param.speedPosZ.Max()));

                if (!CheckTipPosIsInRange(checkPos, result, out result))
                    return result;

                // Every selected tip must pass the mound check before anything moves; checkInfos
                // supplies the text for the alarm.
                bool isSafeZ = _tipsComp.CheckTipMound(param.tipIds.Select(a => $"Tip{a}"), true, out var isAllOfTipHaveMound, out var checkInfos);

                if (!isSafeZ || !isAllOfTipHaveMound)
                {
                    result.AlarmInfo = $"{LanguageResource.Result.IsWrong1}({string.Join(",", checkInfos)}";
                    return result;
                }

                // Runs MoveZToAxisSafePosition in parallel with the moves below; finally waits for
                // it and ignores any exception it throws.
                task = Task.Factory.StartNew(() => mach.MoveZToAxisSafePosition(param), cancelToken.Token);

                // Tip axis names built as "Tip{id}", in the same order as tipIds and speedPosZ.
                var tipNames = param.tipIds.Select(a => $"Tip{a}");
                var armTips = axis.TipNames.Select(a => _tipsComp[a]).ToList();

                // Only the arm's tips whose Direction is 1 are lifted to safePosZ at this stage.
                var upTips = armTips.FindAll(a => a.Direction == 1);
                var upNames = upTips.Select(a => a.Name);

                bool resultIsSafeZ;
                List<int> resultTipIds;
                bool moveTips;
                float[] resultTips;
                if (upTips.Count > 0)
                {
                    // If lifting only those tips is not reported safe, every tip axis of the arm
                    // is moved to safePosZ together instead.
                    _tipsComp.CheckSafeMoveZ(upNames, Enumerable.Repeat(param.safePosZ, upTips.Count).ToArray(), out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                    if (resultIsSafeZ)
                    {
                        SetCurrentMoveTipNames(upNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(upNames, Enumerable.Repeat(param.safePosZ, upTips.Count).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axis.TipAxisNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, Enumerable.Repeat(param.safePosZ, axis.TipAxisNames.Count()).ToArray(), 100);
                    }
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = LanguageResource.Result.TipMoveZFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                #endregion // 移动到安全位置

                #region Wear Axis to Move up
                // The model check at the start lets only Choice_SH reach this point, so this block
                // runs on every call that gets this far.
                if ((Model == ModelType.X1 || Model == ModelType.Choice) || Model == ModelType.Choice_SH)
                {
                    var gripper = _grippersComp.Axes.First(a => a.Name == "G1");
                    // The G position is read once here and compared further down, after the W,
                    // gripper Q and arm Q moves.
                    var g1_ref = gripper.CurPosition;
                    var w1_cur = _axesComp.Axes.First(a => a.Name == "W1").CurPosition;
                    // The wear axis is reset to 0 only when it sits more than 0.01 above zero;
                    // values at or below zero are left alone.
                    if (w1_cur > 0 && Math.Abs(w1_cur) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axis.WAxisName }, true);
                        isSafeZ = _axesComp.MoveAbs(axis.WAxisName, 0f, 100, true, 60);
                        if (!isSafeZ)
                        {
                            result.AlarmInfo = LanguageResource.Result.ArmPositionIsDangerous;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    var q1_cur = _axesComp.Axes.First(a => a.Name == "Q1").CurPosition;
                    var gripperEntity = (HXGripper)_grippersComp[axis.GripperName];

                    // The Q and gripper adjustments apply only when the wipe X lies beyond the
                    // gripper's RefPosition.
                    if (param.wipePosX > gripperEntity.RefPosition)
                    {
                        if (!isGriped)
                        {
                            // When the grip flag is not set but the check still finds an object in
                            // the hand, the gripper's Q axis is returned to 0 if it is more than
                            // 0.1 away.
                            isSafeZ = _grippersComp.CheckObjectInHand(axis.GripperName, false, out var isInHand, true);
                            if (isSafeZ && isInHand)
                            {
                                var q1 = _grippersComp.Axes.First(a => a.Name == "Q1");
                                if (Math.Abs(q1.CurPosition) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GripperQAxisName }, true);
                                    isSafeZ = _grippersComp.MoveAbsQ(axis.GripperName, 0f, moveVelocity: 100, maxTorque: 30f, waitTime: 10);
                                    if (!isSafeZ)
                                    {
                                        result.AlarmInfo = LanguageResource.Result.GripperMoveQIsFailed;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }

                        // Brings the arm's Q axis to the gripper's CurhandDistance when it differs
                        // by more than 0.01.
                        if (Math.Abs(q1_cur - gripperEntity.CurhandDistance) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { axis.QAxisName }, true);
                            isSafeZ = _axesComp.MoveAbs(axis.QAxisName, gripperEntity.CurhandDistance, 100, true, 60);
                            if (!isSafeZ)
                            {
                                result.AlarmInfo = LanguageResource.Result.ArmPositionIsDangerous;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Brings the gripper's G axis to CurhandGrippers when the earlier reading
                        // differs by more than 0.1.
                        if (Math.Abs(g1_ref - gripperEntity.CurhandGrippers) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axis.GripperGAxisName }, true);
                            isSafeZ = _grippersComp.MoveAbsG(axis.GripperName, gripperEntity.CurhandGrippers, moveVelocity: 100, maxTorque: 0f, waitTime: 60);
                            if (!isSafeZ)
                            {
                                result.AlarmInfo = LanguageResource.Result.GripperMoveGIsFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                #endregion // Wear Axis to Move up

                #region 垃圾桶高度适应不同的瓶子
                if (param.IsCoatingPr600)
                {
                    // Half of this width is used below to move from the basket origin to the
                    // basket edge along X.
                    var butterflyWirdLength = 128f;//sub垃圾桶的(128)x方向内径
                    var butterflyHeight = 85f;//y方向的高度(85)
                    // The waste basket type must be a key in the distance map, because its points
                    // and distances provide the Z targets below.
                    if (!globalCultureDistanceMap.ContainsKey(param.WasterbasketType))
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.ArgumentError}{param.WasterbasketType}";
                        return result;
                    }
                    var entityKey = "EBRS";
                    // The EBRS distance-measure entity supplies SizeZ; if it is missing, the run
                    // fails.
                    var emBasket = (HXDistaneMeasure)_distaneMeasuresComp[entityKey];
                    if (emBasket == null)
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.NotExistObject}";
                        return result;
                    }
                    Point3D basketOrigin = null;
                    // BasketPosition is comma-separated text with two or three numbers; only the
                    // first two are used, so "120,40" and "120,40,5" give the same origin. Text
                    // that is not a number makes float.Parse throw, which the catch reports.
                    var positions = param.BasketPosition.Split(',').Select(a => float.Parse(a)).ToArray();
                    if (positions.Length == 2 || positions.Length == 3)
                    {
                        basketOrigin = new Point3D(positions[0], positions[1], 0, 0);
                    }
                    else
                    {
                        result.AlarmInfo = LanguageResource.Result.InvalidAxisName;
                        return result;
                    }
                    // Offset of the caller's wipe point from the basket edge, mirrored in X when
                    // inRev is set. With origin (180,40), wipe (200,50) and inRev false: X = 200 -
                    // (180 - 64) = 84 and Y = 50 - (40 - 42.5) = 52.5. With inRev true: X = -(200
                    // - 244) = 44.
                    var wipeStart = new Point()
                    {
                        X = (inRev ? -1f : 1f) * (oldWipePosX - (basketOrigin.X - (inRev ? -1f : 1f) * butterflyWirdLength / 2f)),
                        Y = oldWipePosY - (basketOrigin.Y - butterflyHeight / 2f),
                    };
                    Point[] measures = new Point[param.tipIds.Length];
                    float[] dis = new float[param.tipIds.Length];
                    for (int i = 0; i < param.tipIds.Length; i++)
                    {
                        // Each tip shares the X offset; Y moves by tipDistance for each step of id
                        // from the first tip, so tips {1,3} with spacing 9 sit at Y and Y + 18.
                        measures[i] = new Point()
                        {
                            X = wipeStart.X,
                            Y = (param.tipIds[i] - param.tipIds[0]) * param.tipDistance + wipeStart.Y,
                        };
                        // Nearest-neighbour search over the map's points. Because the comparison
                        // is strict, a tie keeps the earlier point, and rounding to 3 decimals
                        // makes near ties count as equal. keyIndex is 1-based and is used only in
                        // the log.
                        var min = float.MaxValue;
                        float pointDistance;
                        var mapPoints = globalCultureDistanceMap[param.WasterbasketType].Keys.ToArray();
                        Point key = mapPoints[0];
                        int keyIndex = 1;
                        for (int j = 0; j < mapPoints.Length; j++)
                        {
                            var mapPoint = mapPoints[j];
                            pointDistance = (float)Math.Round(Math.Sqrt(Math.Pow(measures[i].X - mapPoint.X, 2) + Math.Pow(measures[i].Y - mapPoint.Y, 2)), 3);

                            if (pointDistance < min)
                            {
                                min = pointDistance;
                                key = mapPoint;
                                keyIndex = j + 1;
                            }
                        }
                        // The distance stored for the nearest map point becomes that tip's
                        // measured distance.
                        dis[i] = globalCultureDistanceMap[param.WasterbasketType][key];
                        GlobalCultureLogger.SpecialString($"Artifial.Tip{param.tipIds[i]}({keyIndex}),{JsonConvert.SerializeObject(key)},Distance is {dis[i]}.");
                    }
                    wipePosition = new Point3D(0, 0, -emBasket.SizeZ, 0);
                    // Tip positions are read again because the moves above may have changed them
                    // since the first read.
                    tipPos = param.tipIds.Select(id => _tipsComp.GetCurrentPosition($"Tip{id}")).ToArray();
                    for (int i = 0; i < tipPos.Length; i++)
                    {
                        // New Z target per tip: distance + T - wipeTime. For example, 12 + 5 - 2
                        // gives 15.
                        param.speedPosZ[i] = dis[i] + tipPos[i].T - param.wipeTime;
                    }
                    GlobalCultureLogger.SpecialString($"Tip.Safe.Position : {JsonConvert.SerializeObject(param.speedPosZ)}");
                }
                #endregion // 垃圾桶高度适应不同的瓶子

                #region 移动到擦拭架并检查
                // The final Z targets are returned to the caller as strings in Details.
                result.Details = param.speedPosZ.Select(a => $"{a}").ToList();
                // The deepest target is range-checked on the arm's first tip axis before any
                // descent.
                checkPos = new List<AxisPos>
                {
                    new AxisPos(axis.TipNames[0], param.speedPosZ.Max())
                };
                if (!CheckTipPosIsInRange(checkPos, result, out result))
                    return result;

                // Sets the span axis to the tip spacing, so the physical pitch between tips
                // matches the spacing used above.
                var spanTarget = param.tipDistance;
                var spanPos = _tipsComp[axis.SpanAxisName].CurPosition;
                if (Math.Abs(spanPos - spanTarget) > 0.01)
                {
                    isSafeZ = _tipsComp.MoveAbsX(spanTarget, 100);
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = LanguageResource.Result.TipMoveXFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // Arm 3 wipes by moving the tips up and down at the wipe point; every other arm
                // descends at the path's first point and sweeps along the path.
                if (armid == 3)
                {
                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName, axis.YAxisName }, true);
                    isSafeZ = _axesComp.SetMove(axis.XAxisName, axis.YAxisName, param.wipePosX, param.wipePosY, moveVelocity: 100, IsCheckSafePos: true);
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = LanguageResource.Result.ArmMoveFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Descent in two passes: first at speed 100, then again at speed 30. In each
                    // pass, if the selected tips alone are not safe, the arm-wide targets from
                    // CheckSafeMoveZ are used when moveTips is set, and otherwise the run fails.
                    _tipsComp.CheckSafeMoveZ(tipNames, param.speedPosZ.Select(a => a).ToArray(), out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                    if (resultIsSafeZ)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(tipNames, param.speedPosZ.Select(a => a).ToArray(), 100);
                    }
                    else if (moveTips)
                    {
                        SetCurrentMoveTipNames(axis.TipAxisNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, resultTips, 100);
                    }
                    else
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed},{LanguageResource.Result.ArgumentError}";
                        return result;
                    }
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    _tipsComp.CheckSafeMoveZ(tipNames, param.speedPosZ, out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                    if (resultIsSafeZ)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(tipNames, param.speedPosZ, 30);
                    }
                    else if (moveTips)
                    {
                        SetCurrentMoveTipNames(axis.TipAxisNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, resultTips, 30);
                    }
                    else
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed},{LanguageResource.Result.ArgumentError}";
                        return result;
                    }
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Each cycle lifts the tips 1 unit above their targets and returns them at
                    // speed 30; a wipeNum of 0 or less skips the cycles.
                    for (int i = 0; i < param.wipeNum; i++)
                    {
                        _tipsComp.CheckSafeMoveZ(tipNames, param.speedPosZ, out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                        if (resultIsSafeZ)
                        {
                            SetCurrentMoveTipNames(tipNames, true);
                            isSafeZ = _tipsComp.MoveAbsZ(tipNames, param.speedPosZ.Select(a => a + 1f).ToArray(), 30);
                        }
                        else if (moveTips)
                        {
                            SetCurrentMoveTipNames(axis.TipAxisNames, true);
                            isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, resultTips, 30);
                        }
                        else
                        {
                            result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed},{LanguageResource.Result.ArgumentError}";
                            return result;
                        }
                        if (!isSafeZ)
                        {
                            result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed}";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                        _tipsComp.CheckSafeMoveZ(tipNames, param.speedPosZ, out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                        if (resultIsSafeZ)
                        {
                            SetCurrentMoveTipNames(tipNames, true);
                            isSafeZ = _tipsComp.MoveAbsZ(tipNames, param.speedPosZ, 30);
                        }
                        else if (moveTips)
                        {
                            SetCurrentMoveTipNames(axis.TipAxisNames, true);
                            isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, resultTips, 30);
                        }
                        else
                        {
                            result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed},{LanguageResource.Result.ArgumentError}";
                            return result;
                        }
                        if (!isSafeZ)
                        {
                            result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed}";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                else
                {
                    SetCurrentMoveAxisNames(new string[] { axis.XAxisName, axis.YAxisName }, true);
                    // Moves the arm to the path's first point, which was range-checked together
                    // with the other path points.
                    isSafeZ = _axesComp.SetMove(axis.XAxisName, axis.YAxisName, list_pos[0].X, list_pos[0].Y, moveVelocity: 100, IsCheckSafePos: true);
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = LanguageResource.Result.ArmMoveFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // The safety check is made with targets 1 unit lower than the move that
                    // follows, which goes to the exact targets.
                    _tipsComp.CheckSafeMoveZ(tipNames, param.speedPosZ.Select(a => a - 1f).ToArray(), out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                    if (resultIsSafeZ)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(tipNames, param.speedPosZ.Select(a => a).ToArray(), 100);
                    }
                    else if (moveTips)
                    {
                        SetCurrentMoveTipNames(axis.TipAxisNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, resultTips, 100);
                    }
                    else
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed},{LanguageResource.Result.ArgumentError}";
                        return result;
                    }
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    // Second pass to the same targets at the slower speed 30.
                    _tipsComp.CheckSafeMoveZ(tipNames, param.speedPosZ, out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                    if (resultIsSafeZ)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(tipNames, param.speedPosZ, 30);
                    }
                    else if (moveTips)
                    {
                        SetCurrentMoveTipNames(axis.TipAxisNames, true);
                        isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, resultTips, 30);
                    }
                    else
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed},{LanguageResource.Result.ArgumentError}";
                        return result;
                    }
                    if (!isSafeZ)
                    {
                        result.AlarmInfo = $"{LanguageResource.Result.AxisMoveAbsFailed}";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // The sweep runs only when the arm digit is above 0, for example armId 11 or 2
                    // but not 10.
                    if (armid > 0)
                    {
                        // The first point has already been reached, so it is removed and the sweep
                        // starts from the next one.
                        list_pos.Remove(list_pos[0]);

                        SetCurrentMoveAxisNames(new string[] { axis.XAxisName, axis.YAxisName }, true);
                        // A wipeVelocity that truncates to 0 (for example 0.5) uses 30 instead.
                        int velnew = (int)param.wipeVelocity == 0 ? 30 : (int)param.wipeVelocity;
                        // Reversed mode links X and Y, sets winding and velocity, then sends every
                        // point without a per-point interrupt check and waits once for the motion
                        // to stop. Each failure path unlinks the axes before returning.
                        if (isReverse)
                        {
                            var mergeAxises = new string[] { axis.XAxisName, axis.YAxisName };
                            isSafeZ = _axesComp.SetMerge(mergeAxises, true);
                            isSafeZ &= _axesComp.SetWinding(axis.XAxisName, 2, velnew, 15, 45, 0.5f, 0.5f);
                            foreach (var axisName in mergeAxises)
                                isSafeZ &= _axesComp.SetCurrVelocity(axisName, velnew);
                            if (!isSafeZ)
                            {
                                _axesComp.SetMerge(mergeAxises, false);
                                result.AlarmInfo = LanguageResource.Result.ArmMoveFailed;
                                return result;
                            }

                            foreach (var mp in list_pos)
                            {
                                isSafeZ = _axesComp.SetMove(axis.XAxisName, axis.YAxisName, mp.X, mp.Y);

                                if (!isSafeZ)
                                {
                                    _axesComp.SetMerge(mergeAxises, false);
                                    result.AlarmInfo = LanguageResource.Result.ArmMoveFailed;
                                    return result;
                                }
                            }
                            // Short pause before polling for stop, so the queued moves have
                            // started before IsMoveStop is checked.
                            Thread.Sleep(300);
                            var moveFault = false;
                            var entitys = mergeAxises.Select(a => _axesComp[a]).ToArray();
                            isSafeZ &= _axesComp.IsMoveStop(entitys, out moveFault, 100, 500, true);
                            // Unlinks X and Y whether or not the wait succeeded, before the
                            // combined result is tested.
                            isSafeZ &= _axesComp.SetMerge(new string[] { axis.XAxisName, axis.YAxisName }, false);
                            if (!isSafeZ || moveFault)
                            {
                                result.AlarmInfo = LanguageResource.Result.ArmMoveFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        else
                        {
                            // Normal mode moves point by point at velnew with a safe-position
                            // check and an interrupt check after each point.
                            foreach (var mp in list_pos)
                            {
                                isSafeZ = _axesComp.SetMove(axis.XAxisName, axis.YAxisName, mp.X, mp.Y, moveVelocity: velnew, IsCheckSafePos: true);
                                if (!isSafeZ)
                                {
                                    result.AlarmInfo = LanguageResource.Result.ArmMoveFailed;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                    return result;
                            }
                        }
                    }
                }
                // Lifts the selected tips back to safePosZ. If that alone is not safe, every tip
                // axis of the arm is lifted when moveTips is set, and otherwise the run fails.
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(param.safePosZ, tipNames.Count()).ToArray(), out resultIsSafeZ, out resultTipIds, out moveTips, out resultTips);
                if (resultIsSafeZ)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    isSafeZ = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.safePosZ, tipNames.Count()).ToArray(), 100);
                }
                else if (moveTips)
                {
                    SetCurrentMoveTipNames(axis.TipAxisNames, true);
                    isSafeZ = _tipsComp.MoveAbsZ(axis.TipAxisNames, Enumerable.Repeat(param.safePosZ, axis.TipAxisNames.Length).ToArray(), 100);
                }
                else
                {
                    result.AlarmInfo = LanguageResource.Result.TipMoveZFailed;
                    return result;
                }
                if (!isSafeZ)
                {
                    result.AlarmInfo = LanguageResource.Result.TipMoveZFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;

                // Repeats the mound check made at the start; the run succeeds only if every
                // selected tip still passes.
                isSafeZ = _tipsComp.CheckTipMound(param.tipIds.Select(a => $"Tip{a}"), true, out isAllOfTipHaveMound, out checkInfos);
                if (!isSafeZ || !isAllOfTipHaveMound)
                {
                    result.AlarmInfo = $"{LanguageResource.Result.IsWrong1}({string.Join(",", checkInfos)}";
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
                #endregion // 移动到擦拭架并检查

                #endregion // 准备工作
            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm, and Result stays Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit path, including early returns and exceptions, and is given
                // the same token that was passed to the background task.
                StopCheckMoveTimeout(cancelToken);
                try
                {
                    // Blocks until the background Z task started above has finished; an exception
                    // from it is swallowed so it cannot replace the result being returned.
                    task?.Wait(); //等待正常退出
                }
                catch (Exception)
                {
                }
                // Logs the final result, success or failure, after cleanup.
                GlobalCultureLogger.SpecialString($"Machine.Coating.Result : {JsonConvert.SerializeObject(result)}");
            }
            #endregion // 任务执行
        }

        #endregion // 涂布
    }
}
