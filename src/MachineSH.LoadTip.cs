/*
 * Picks up tips from one row of a tip rack with one arm, using a parameter object that names the
 * arm, the row, the columns and the heights. It first checks machine state and the parameters,
 * then works out the pickup XY and the per-column container heights and range-checks them before
 * any axis moves. It then starts UnInterruptableMove as a background task and brings the tips, arm
 * Z, gripper and tip carrier to their safe positions. Next it moves the arm in XY, optionally
 * alongside a polling task that waits for the arm to come near the target, and runs one of three
 * pickup modes chosen by TipCountPerColumn. Any failing step returns early with Result still Fail
 * and AlarmInfo set, and the finally block always cancels the shared token, waits for the
 * background task and logs the result.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        /// <summary>
        /// The result starts as Fail and is set to Success only after a pickup mode completes.
        /// Every other exit, including a caught exception, returns Fail with AlarmInfo describing
        /// why.
        /// </summary>
        public override HxResult LoadTip(LoadTipsMParamSH param)
        {
            SetLanguage();
            var result = new HxResult { Information = Translate(0074) + param.ToString(), Result = ResultType.Fail };
            bool hasTip = false;
            Task driverInterlockResetTask = null;
            // tokenSource is shared by both background tasks and is cancelled only in finally, so
            // for them it marks the end of this call.
            var tokenSource = new CancellationTokenSource();
            // Resets the shared interrupt field so that the XY polling task below reacts only to
            // commands raised during this run. That task keeps waiting on None or Pause and stops
            // on any other value.
            currentInterruptCammand = InterruptCammand.None;

            // Serializing and then deserializing produces a new LoadTipsMParamSH instance. The
            // XPos, YPos and Container rewrites below therefore change only this local copy and
            // not the caller's object, and the JSON text is logged on the way.
            string paramStr = JsonConvert.SerializeObject(param);
            WriteLog(Translate(6198) + paramStr);
            param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(paramStr);

            // Height that tips are parked at before the arm moves, used only in the safe-position
            // block.
            float preMoveTipZ = 45f;
            // These five values are filled by reference by _tipsComp.CheckSafeMoveZ and
            // CheckTipMound and reused by every later call, so each one holds only the outcome of
            // the most recent call.
            bool needCalc = false;
            List<int> conflictTips = null;
            bool needMoveAll = false;
            float[] allTipsZ = null;
            List<string> noTip = null;

            try
            {
                #region 检查是否满足执行条件
                // The four state gates run in this order and each returns before any motion, so
                // only the first failing condition is reported.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = Translate(0111);
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = Translate(0220);
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = Translate(6304);
                    return result;
                }

                //获取本次作业的机械手
                int armId = ArmIds.FindIndex(_ => _ == param.ArmId) + 1;
                // FindIndex is zero-based and gives -1 when ArmIds lacks param.ArmId, so armId is
                // one-based and an unknown arm yields 0. The axis set is looked up before the null
                // and ArmNum checks below.
                var armAxisset = _axesComp[armId];

                if (armAxisset == null || armId > ArmNum)
                {
                    result.AlarmInfo = Translate(3302);
                    return result;
                }

                // Columns are one-based indexes into TipAxes (each is used as column - 1 below),
                // so the list must be non-empty, every entry must be at least 1 and no entry may
                // repeat. For example, {1, 3} passes, while {0} or {2, 2} is refused.
                if (param.TipPickUpColumn.Length <= 0 || param.TipPickUpColumn.Any(_ => _ <= 0)
                    || param.TipPickUpColumn.Distinct().Count() != param.TipPickUpColumn.Length)
                {
                    result.AlarmInfo = Translate(6333);
                    return result;
                }

                // The travel height may not be greater than the lowest container height, so
                // ZTravel 50 with Container {40, 60} is refused. Min() throws on an empty array,
                // and the catch block turns that exception into the alarm text.
                if (param.ZTravel > param.Container.Min())
                {
                    result.AlarmInfo = Translate(6337);
                    return result;
                }

                // ZSafety, which later becomes the target height of the tip carrier, must be at
                // least 9.
                if (param.ZSafety < 9f)
                {
                    result.AlarmInfo = Translate(0094) + Translate(700);
                    return result;
                }

                // With one tip per column, TipOffsetInColumn must be nonzero, because mode 1
                // passes it to _tipsComp.LoadTip as the column offset.
                if (param.TipCountPerColumn == 1 && param.TipOffsetInColumn == 0)
                {
                    result.AlarmInfo = Translate(0094) + Translate(6334);
                    return result;
                }
                #endregion

                #region 计算多吸头取物的偏移量
                //辅助计算的吸头坐标列表（吸头坐标+数量偏移+间距偏移）
                var tipPickupPosList = new Point3D(param.XPos, param.YPos,
                            param.Container[0], 0);

                // Builds one point per requested column. X depends only on the row, so every point
                // shares the same X, while Y steps by TipSpacingY per column. Example: XPos 100,
                // YPos 50, both spacings 9, row 2 and columns {1, 3} give points (109, 50) and
                // (109, 68), each with Z equal to Container[0].
                var cumulativePointList = param.TipPickUpColumn.Select(_ =>
                 {
                     float _xPos = tipPickupPosList.X + _tipsComp.TipSpacingX * (param.TipPickUpRow - 1);
                     float _yPos = tipPickupPosList.Y + _tipsComp.TipSpacingY
                                                         * (_ - 1);

                     Point3D returnPoint = new Point3D(_xPos, _yPos,
                         tipPickupPosList.Z, 0);

                     return returnPoint;
                 }
                ).ToArray();

                //指定的取物列，位于列表内的最中间位置
                param.XPos = cumulativePointList.Average(_ => _.X);
                // The average of identical X values is that same X (109 in the example), and YPos
                // takes the Y of the first listed column (50), so the order of TipPickUpColumn
                // decides the Y target.
                param.YPos = cumulativePointList[0].Y;

                //将所有容器的Z坐标都设定为取物点的Z坐标，以确保所有的容器都会一起移动
                param.Container = cumulativePointList.Select(_ => _.Z)
                    .ToArray();
                #endregion

                // After the rewrite above, Container holds one entry per requested column, each
                // equal to the old Container[0]. The adjusted parameters are logged before the
                // range checks.
                WriteLog(Translate(6280) + JsonConvert.SerializeObject(param));

                // The XY target is range-checked first. The list is then cleared and reused for
                // the Z check of the first requested column's tip axis, at both the highest
                // container height and ZTravel.
                List<AxisPos> moveZPosList = new List<AxisPos>();
                moveZPosList.Add(new AxisPos(armAxisset.X, param.XPos));
                moveZPosList.Add(new AxisPos(armAxisset.Y, param.YPos));
                if (!CheckAxisPosIsInRange(moveZPosList, result, out result)) return result;
                moveZPosList.Clear();

                moveZPosList.Add(new AxisPos(armAxisset.TipAxes[param.TipPickUpColumn[0] - 1],
                    param.Container.Max()));
                moveZPosList.Add(new AxisPos(armAxisset.TipAxes[param.TipPickUpColumn[0] - 1],
                    param.ZTravel));

                // Only the first listed column's axis is range-checked here. Because every
                // Container entry is now equal, Max() is simply Container[0].
                if (!CheckTipPosIsInRange(moveZPosList, result, out result)) return result;
                #region 检查是否需要预吸头
                // tipName maps each column to its TipAxes entry. It is a lazy sequence that is
                // re-evaluated at each use, and it serves every later move, check and LoadTip
                // call.
                IEnumerable<string> tipName = param.TipPickUpColumn.Select(
                    _ => armAxisset.TipAxes[_ - 1]);

                // CheckTipMound is called with false here and with true after pickup. The step
                // fails if the call returns false or leaves hasTip false, and the alarm joins the
                // names collected in noTip using the Translate(802) text as separator.
                if (!_tipsComp.CheckTipMound(tipName, false, ref hasTip, ref noTip)
                    || !hasTip)
                {
                    result.AlarmInfo = Translate(0795) + Translate(796) + string.Join(Translate(802),
                        noTip);
                    return result;
                }
                #endregion

                #region 执行在抓取过程中的中断检测线程
                // Starts UnInterruptableMove at once. The finally block cancels tokenSource and
                // then waits for this task, so it never outlives this call's finally.
                driverInterlockResetTask = new Task(UnInterruptableMove, tokenSource.Token);
                driverInterlockResetTask.Start();
                #endregion

                #region 调整吸头及夹爪到安全位置
                // Casts each of the arm's tip axes to HXAxis; an element of another type makes the
                // cast throw, which the catch block reports.
                List<HXAxis> tipAxes = armAxisset.TipAxes.Select(_ => (HXAxis)_tipsComp[_]).ToList();
                // checkTipAxes is the subset whose names contain the Translate(6376) text. Tips
                // are parked, and the XY polling task is considered later, only when this subset
                // is non-empty.
                var checkTipAxes = tipAxes.FindAll(_ => _.Name.Contains(Translate(6376)));
                IEnumerable<string> checkTipNames = checkTipAxes.Select(_ => _.Name);

                if (checkTipAxes.Count > 0)
                {
                    // CheckSafeMoveZ is asked about sending the filtered axes to preMoveTipZ. If
                    // needCalc comes back set, only those axes move; otherwise every tip of the
                    // arm goes to 45 together. Unlike the later uses, neither outcome here is a
                    // failure.
                    _tipsComp.CheckSafeMoveZ(checkTipNames,
                        Enumerable.Repeat(preMoveTipZ, checkTipAxes.Count()).ToArray(), ref needCalc, ref conflictTips,
                        ref needMoveAll, ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(checkTipNames, true);
                        if (!_tipsComp.MoveAbsZ(checkTipNames, Enumerable.Repeat(preMoveTipZ, checkTipAxes.Count()).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            Enumerable.Repeat(preMoveTipZ, armAxisset.Tips.Count()).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                //先使夹爪调制自身安全位置
                var gripperJawAxis = _grippersComp.Axes.First(_ => _.Name.Contains(armAxisset.Gripper));

                float nowGripperPos = gripperJawAxis.Position;
                float nowAZ = _axesComp.Axes.First(_ => _.Name.Contains(armAxisset.Z)).Position;

                // Arm Z is sent to 0 only when it reads above 0 by more than 0.01. For example,
                // 12.5 is moved to 0, while -3 or 0.005 is left as it is.
                if (nowAZ > 0f && Math.Abs(nowAZ) > 0.01d)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxisset.Z }, true);
                    if (!_axesComp.MoveAbs(armAxisset.Z, 0f, 100, true, 60))
                    {
                        result.AlarmInfo = Translate(6320);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Z is read again so that the SafeZ comparison below sees the position after the
                // possible move to 0.
                float nowZ = _axesComp.Axes.First(_ => _.Name.Contains(armAxisset.Z)).Position;

                //检索本次取物使用的夹爪
                var mGrip = (HXGripper)_grippersComp[armAxisset.Gripper];

                // The gripper and arm-Z safe moves in this block run only when the pickup X lies
                // beyond mGrip.ObjectToClampDistance. When X is at or below that distance, the
                // whole block is skipped.
                if (param.XPos > mGrip.ObjectToClampDistance)
                {
                    //如果夹爪还没有夹持container，就需要移动到指定的夹取位置
                    if (!isGriped)
                    {
                        // When nothing is gripped, the jaw is driven to 0 only if
                        // CheckObjectInHand succeeds and sets hasTip. hasTip is shared with the
                        // tip checks, so this call overwrites the value left by the earlier
                        // CheckTipMound.
                        bool checkResult = _grippersComp.CheckObjectInHand(armAxisset.Gripper, false, ref hasTip, true);
                        if (checkResult && hasTip)
                        {
                            var jawAxis = _grippersComp.Axes.First(_ => _.Name.Contains(armAxisset.Gripper));

                            // The jaw moves only if it is more than 0.1 away from 0.
                            if (Math.Abs(jawAxis.Position) > 0.1d)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { armAxisset.Gripper }, true);
                                if (!_grippersComp.MoveAbs(armAxisset.Gripper,
                        0f, 100, 30f, 10))
                                {
                                    result.AlarmInfo = Translate(6309);
                                    return result;
                                }

                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                    }

                    //调整夹爪高度
                    if (Math.Abs(nowZ - mGrip.SafeZ) > 0.01d)
                    {
                        // Arm Z goes to the gripper's SafeZ when it is off by more than 0.01, for
                        // example from 0 to a SafeZ of 30.
                        SetCurrentMoveAxisNames(new string[] { armAxisset.Z }, true);
                        if (!_axesComp.MoveAbs(armAxisset.Z, mGrip.SafeZ,
                            100, true, 60))
                        {
                            result.AlarmInfo = Translate(6286);
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //调整夹爪的Y
                    nowGripperPos = _grippersComp.Axes.First(_ => _.Name.Contains(armAxisset.Gripper)).Position;
                    // The gripper position is read again here because the jaw move above may have
                    // changed it. The tolerance for this check is 0.1.
                    if (Math.Abs(nowGripperPos - mGrip.SafeY) > 0.1d)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armAxisset.Gripper }, true);
                        if (!_grippersComp.MoveAbs(armAxisset.Gripper, mGrip.SafeY,
                            100, 0f, 60))
                        {
                            result.AlarmInfo = Translate(6308);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                #endregion

                #region 检查是否需要预调整吸头支架Z坐标
                // The tip carrier, whose height is read from the axis named armAxisset.Tip, is
                // driven to ZSafety when it differs by more than 0.01. The earlier check
                // guarantees that ZSafety is at least 9.
                float needTipContainerZ = param.ZSafety;
                float nowTipContainerZ = _tipsComp[armAxisset.Tip].Position;

                if (Math.Abs(nowTipContainerZ - needTipContainerZ) > 0.01d)
                {
                    if (!_tipsComp.MoveTipContainerZ(needTipContainerZ, 100))
                    {
                        result.AlarmInfo = Translate(5594);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                #region 取物
                // Called with an empty name list before the optional polling task is set up; the
                // XY move sets its own names further down.
                SetCurrentMoveAxisNames(new string[0], true);
                Task<bool> checkXYMoveCompleteTask = null;

                //检查是否启动轴移动检查线程
                checkTipAxes = tipAxes.FindAll(_ => _.Name.Contains(Translate(6376)));
                // The same filter is applied again to the unchanged tipAxes, so it yields the same
                // subset as before.
                if (checkTipAxes.Count() > 0)
                {
                    float nowX = _axesComp[armAxisset.X].Position;
                    float nowY = _axesComp[armAxisset.Y].Position;
                    // Polling starts only if the arm is more than 100 from the target in X or in
                    // Y. Otherwise checkXYMoveCompleteTask stays null and the wait after the move
                    // is skipped.
                    if (Math.Abs(nowX -
                        param.XPos) > 100f
                        ||
                        Math.Abs(nowY -
                        param.YPos) > 100f)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, false);
                        // Polls every 10 ms and returns true once both X and Y are within 100 of
                        // the target. It returns false if an interrupt other than None or Pause
                        // appears, or once tokenSource is cancelled. Example: starting at X 0 with
                        // target 250, it returns true as soon as X reaches 150, provided Y is also
                        // within 100.
                        checkXYMoveCompleteTask = new Task<bool>(() =>
                        {
                            while (!tokenSource.IsCancellationRequested)
                            {
                                float curX = _axesComp[armAxisset.X].Position;
                                float curY = _axesComp[armAxisset.Y].Position;

                                //取物坐标点在 X、Y 方向上的坐标误差阈值
                                float aThreshold = 100;
                                float bThreshold = 100;

                                // The comparison is inclusive, so a distance of exactly 100 counts
                                // as arrived.
                                if (Math.Abs(curX -
                                    param.XPos) <= aThreshold
                                    &&
                                    Math.Abs(curY -
                                    param.YPos) <= bThreshold)
                                {
                                    return true;
                                }
                                //检查是否有出现了中断信号
                                if (currentInterruptCammand != InterruptCammand.None
                                    && currentInterruptCammand != InterruptCammand.Pause)
                                {
                                    // Pause keeps the loop waiting, while any other command ends
                                    // it with false.
                                    return false;
                                }
                                Thread.Sleep(10);
                            }
                            // This line is reached only after cancellation, which the finally
                            // block performs on every exit. A return after a failed XY move or an
                            // interrupt therefore still ends this loop.
                            return false;
                        }, tokenSource.Token);

                        //启动协同线程
                        checkXYMoveCompleteTask.Start();
                    }
                }
                #endregion

                #region 移动机械手到取物位置
                SetCurrentMoveAxisNames(new[] { armAxisset.X, armAxisset.Y }, false);
                // The XY move runs on this thread while the polling task watches positions.
                // Interrupts are checked right after the move, before waiting on that task.
                if (!_axesComp.MoveAbs(armAxisset.X, armAxisset.Y,
                    param.XPos, param.YPos, 100, true))
                {
                    result.AlarmInfo = Translate(6326);
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                if (checkXYMoveCompleteTask != null)
                {
                    // Blocks until the polling task returns. A false result, caused by an
                    // interrupt or by cancellation, fails the call with Translate(3540).
                    checkXYMoveCompleteTask.Wait();
                    if (!checkXYMoveCompleteTask.Result)
                    {
                        result.AlarmInfo = Translate(3540);
                        return result;
                    }
                }
                #endregion

                #region 取物
                // Each of three modes handles tips differently. A count of 0 is refused here, and
                // any count above 3 is refused after the last mode.
                if (param.TipCountPerColumn == 0)
                {
                    result.AlarmInfo = Translate(006);
                    return result;
                }
                else if (param.TipCountPerColumn == 1)
                {
                    // Mode 1 first brings the requested tips to Container - 10, then calls LoadTip
                    // with the column offset and Container[0] - 20, then lifts to ZTravel and
                    // verifies the tips. For a container height of 120, these heights are 110 and
                    // 100.
                    float zOffset = 10f;

                    // CheckSafeMoveZ decides the move. needCalc moves only tipName to the offset
                    // heights, and needMoveAll moves every arm tip to the allTipsZ it returned. If
                    // neither flag is set, the step fails.
                    _tipsComp.CheckSafeMoveZ(tipName, param.Container.Select(_ =>
                        _ - zOffset
                        ).ToArray(), ref needCalc, ref conflictTips,
                        ref needMoveAll, ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(tipName, true);
                        if (!_tipsComp.MoveAbsZ(tipName,
                            param.Container.Select(_ =>
                                _ - zOffset
                                ).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3607);
                            return result;
                        }
                    }
                    else if (needMoveAll)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            allTipsZ, 100))
                        {
                            result.AlarmInfo = Translate(3607);
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = Translate(3607) + Translate(802) + Translate(0094);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    zOffset = 20f;
                    SetCurrentMoveTipNames(tipName, true);
                    // This call is _tipsComp's LoadTip, not this override. It receives the names,
                    // two zeros, TipOffsetInColumn truncated to int and a single height.
                    if (!_tipsComp.LoadTip(tipName, 0, 0,
                        (int)param.TipOffsetInColumn, param.Container[0] - zOffset))
                    {
                        result.AlarmInfo = Translate(3607);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    //取完吸头之后要把需要最后一步 把整个吸头支架又放回吸头槽以下的安全高度
                    _tipsComp.CheckSafeMoveZ(tipName, Enumerable.Repeat(param.ZTravel,
                        tipName.Count()).ToArray(), ref needCalc,
                        ref conflictTips, ref needMoveAll,
                        ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(tipName, true);
                        if (!_tipsComp.MoveAbsZ(tipName, Enumerable.Repeat(param.ZTravel,
                            tipName.Count()).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else if (needMoveAll)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            Enumerable.Repeat(param.ZTravel, armAxisset.Tips.Length).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = Translate(3540);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Null is passed once the tips are at ZTravel, before the final mount check
                    // with true.
                    SetCurrentMoveTipNames(null, true);

                    //检查是否取到所有吸头
                    if (!_tipsComp.CheckTipMound(tipName, true, ref hasTip, ref noTip)
                        || !hasTip)
                    {
                        result.AlarmInfo = Translate(0795) + Translate(796) + string.Join(Translate(802), noTip);
                        return result;
                    }
                }
                else if (param.TipCountPerColumn == 2)
                {
                    // Mode 2 sends the requested tips straight to the container heights with no
                    // offset and makes no LoadTip call. It holds there for a fixed 3 s on this
                    // thread, and no interrupt check runs during that wait.
                    float zOffset = 0f;

                    _tipsComp.CheckSafeMoveZ(tipName, param.Container.Select(_ =>
                        _ - zOffset
                        ).ToArray(), ref needCalc, ref conflictTips,
                        ref needMoveAll, ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(tipName, true);
                        if (!_tipsComp.MoveAbsZ(tipName,
                            param.Container.Select(_ =>
                                _ - zOffset
                                ).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3607);
                            return result;
                        }
                    }
                    else if (needMoveAll)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            allTipsZ, 100))
                        {
                            result.AlarmInfo = Translate(3607);
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = Translate(3607) + Translate(802) + Translate(0094);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    Thread.Sleep(3000);

                    //抬起吸头到安全高度
                    _tipsComp.CheckSafeMoveZ(tipName, Enumerable.Repeat(param.ZTravel,
                        tipName.Count()).ToArray(), ref needCalc,
                        ref conflictTips, ref needMoveAll,
                        ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(tipName, true);
                        if (!_tipsComp.MoveAbsZ(tipName, Enumerable.Repeat(param.ZTravel,
                            tipName.Count()).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else if (needMoveAll)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            Enumerable.Repeat(param.ZTravel, armAxisset.Tips.Length).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = Translate(3540);
                        return result;
                    }
                }
                else if (param.TipCountPerColumn == 3)
                {
                    // Mode 3 pre-positions at Container - 15, then passes the whole Container
                    // array to LoadTip with Container[0] - 20 as the last argument. For a
                    // container height of 120, these are 105 and 100.
                    float zOffset = 15f;

                    _tipsComp.CheckSafeMoveZ(tipName, param.Container.Select(_ =>
                        _ - zOffset
                        ).ToArray(), ref needCalc, ref conflictTips,
                        ref needMoveAll, ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(tipName, true);
                        if (!_tipsComp.MoveAbsZ(tipName,
                            param.Container.Select(_ =>
                                _ - zOffset
                                ).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3607);
                            return result;
                        }
                    }
                    else if (needMoveAll)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            allTipsZ, 100))
                        {
                            result.AlarmInfo = Translate(3607);
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = Translate(3607) + Translate(802) + Translate(0094);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    //执行取物
                    zOffset = 20f;
                    SetCurrentMoveTipNames(tipName, true);
                    if (!_tipsComp.LoadTip(tipName, param.Container,
                        0, 0, param.Container[0] - zOffset))
                    {
                        result.AlarmInfo = Translate(3607);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Lifts to ZTravel with the same three-way decision; a result with neither
                    // flag set fails with Translate(3540).
                    _tipsComp.CheckSafeMoveZ(tipName, Enumerable.Repeat(param.ZTravel,
                        tipName.Count()).ToArray(), ref needCalc,
                        ref conflictTips, ref needMoveAll,
                        ref allTipsZ);

                    if (needCalc)
                    {
                        SetCurrentMoveTipNames(tipName, true);
                        if (!_tipsComp.MoveAbsZ(tipName, Enumerable.Repeat(param.ZTravel,
                            tipName.Count()).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else if (needMoveAll)
                    {
                        SetCurrentMoveTipNames(armAxisset.Tips, true);
                        if (!_tipsComp.MoveAbsZ(armAxisset.Tips,
                            Enumerable.Repeat(param.ZTravel, armAxisset.Tips.Length).ToArray(), 100))
                        {
                            result.AlarmInfo = Translate(3540);
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = Translate(3540);
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    SetCurrentMoveTipNames(null, true);

                    // With true, the mount check confirms that every requested tip now holds a
                    // tip; any names in noTip are listed in the alarm.
                    if (!_tipsComp.CheckTipMound(tipName, true,
                        ref hasTip, ref noTip) || !hasTip)
                    {
                        result.AlarmInfo = Translate(0795) + Translate(796) + string.Join(Translate(802), noTip);
                        return result;
                    }
                }
                else
                {
                    // Counts not matched by the modes above end here with the same alarm as a
                    // count of 0.
                    result.AlarmInfo = Translate(006);
                    return result;
                }
                #endregion

                // Success is set only here, after one of the three modes has completed.
                result.Result = ResultType.Success;

                return result;
            }
            catch (Exception ex)
            {
                // The full exception text becomes AlarmInfo while Result stays Fail. Exceptions
                // from Min on an empty Container, from First finding no matching axis or from a
                // column beyond the TipAxes bounds all end here.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling first lets the polling loop exit. Wait then blocks until
                // UnInterruptableMove finishes, and any exception it surfaces is swallowed so the
                // final log still runs.
                tokenSource.Cancel();
                try
                {
                    if (driverInterlockResetTask != null)
                    {
                        driverInterlockResetTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the outcome on every exit path: early return, success or exception.
                WriteLog(Translate(6238) + JsonConvert.SerializeObject(result));
            }
        }
    }
}
