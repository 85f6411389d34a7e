/*
 * Drives one arm through a coating pass. It validates the machine state and the heights, asks
 * GetMovePoint for the path from the base point, checks every target coordinate against the axis
 * limits and confirms the tip mound. It then lowers the arm to the port height over the first
 * point and walks the remaining points, either as one merged continuous motion or as separate
 * waited moves, chosen by the raw ArmId. After each waited move, CheckAndResponseInterruptSignal
 * may end the run early. Every exit, including exceptions, passes through the finally block, which
 * stops the helper task and logs the returned HxResult.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// Machine基类
    /// </summary>
    public partial class MachineBase
    {
        #region Coaing
        /// <summary>
        /// NoInlining keeps MethodBase.GetCurrentMethod below reporting this method's own name; if
        /// the JIT inlined the method, the name could be the caller's instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HxResult Coating_old(CoatingMParam param)
        {
            SetLanguage();
            // Information is the method name followed by the request id, so Id 5 gives
            // "Coating_old5". Result starts as Fail and is switched to Success only at the very
            // end, so every early return reports failure.
            HxResult result = new HxResult() { Information = MethodBase.GetCurrentMethod().Name + param.Id.ToString(), Result = ResultType.Fail };
            Task checkInterrupt = null;
            var cts = new CancellationTokenSource();
            // This is a shared field, reset here so the run starts with no pending interrupt
            // command.
            currentInterruptCammand = InterruptCammand.None;
            LOG.Write(eumLogLevel.Info, param.ToString());

            // The ones digit selects the arm and whether ArmId is below 10 picks the path style.
            // ArmId 2 gives armId 2 with the continuous board path; ArmId 12 gives armId 2 with
            // the point-by-point port path. An armId of 0 (from ArmId 0 or 10) skips the path walk
            // further down.
            int armId = (param.ArmId % 10);
            var isColor96 = param.ArmId < 10;

            try
            {
                #region 基础参数合法性检查

                // The checks run in this order, and the first one that fails decides the alarm
                // text.
                if (Model == ModelType.Choice)
                {
                    result.AlarmInfo = ErrorMessage_ChoiceForCoating();
                    return result;
                }
                if (!Connected) { result.AlarmInfo = GetConnectInfo(); return result; }

                if (!isInitialize)
                {
                    result.AlarmInfo = ErrorMessage_NoInitialize();
                    return result;
                }
                if (this.isEMGStop)//如果是急停状态
                {
                    result.AlarmInfo = ErrorMessage_EMGStop();
                    return result;
                }
                // This is the one-based position of armId in ArmIds. An armId not in the list
                // makes FindIndex return -1, so armIndex becomes 0.
                var armIndex = this.ArmIds.FindIndex(item => item == armId) + 1;

                var armAxes = _axesComp.GetAxesByArmId(armIndex);

                // Rejects a missing axis set or an index past the configured arm count.
                if (armAxes == null || armIndex > ArmNum)
                { result.AlarmInfo = ErrorMessage_ArmParamErr(); return result; }

                // Passes only when UseMaxHeight and BaseHeight are both non-zero and BaseHeight <=
                // UseMaxHeight <= LimitHeight. For example, BaseHeight 20, UseMaxHeight 50 and
                // LimitHeight 80 pass, while UseMaxHeight 90 or BaseHeight 0 fails.
                if (!(param.UseMaxHeight != 0 && param.BaseHeight != 0 && param.UseMaxHeight >= param.BaseHeight && param.UseMaxHeight <= param.LimitHeight) || (param.BaseHeight > param.LimitHeight))
                { result.AlarmInfo = ErrorMessage_HeightErr(); return result; }
                // OverPortHeight must not exceed PortHeight; the run returns Y to OverPortHeight
                // before and after working at PortHeight.
                if (param.OverPortHeight > param.PortHeight)
                { result.AlarmInfo = ErrorMessage_ErrTip(); return result; }
                #endregion 基础参数合法性检查
                Point dest = new Point();
                dest.X = param.BasePoint.X; dest.Y = param.BasePoint.Y;//此为排胶起点的点位
                // movePoints[0] is used below as the dispensing start point and the rest as the
                // path. An empty list makes the Max/Min calls below throw
                // InvalidOperationException, which the catch turns into the alarm text.
                var movePoints = GetMovePoint(armId, dest, param.UseMaxHeight, param.BaseHeight, param.LimitHeight, param.LimitHeight);//找出排胶需要经过的点位

                // Collects the commanded coordinates: the base point, both Y heights, and the X
                // and Z extremes of the path. One range check therefore covers them before any
                // axis moves.
                List<AxisPos> limtPos = new List<AxisPos>()
                {
                new AxisPos(armAxes.XCAxis.Name,param.BasePoint.X),//port点的x,z
                new AxisPos(armAxes.ZCAxis.Name,param.BasePoint.Y),
                new AxisPos(armAxes.YCAxis.Name,param.PortHeight),//移动到port时的高度
                new AxisPos(armAxes.YCAxis.Name,param.OverPortHeight),//移动到排胶起点时的高度
                new AxisPos(armAxes.XCAxis.Name,movePoints.Max(p=>p.X)),
                new AxisPos(armAxes.XCAxis.Name, movePoints.Min(p => p.X)),
                new AxisPos(armAxes.ZCAxis.Name, movePoints.Max(p => p.Y)),
                new AxisPos(armAxes.ZCAxis.Name, movePoints.Min(p => p.Y))
                };

                // The helper receives result and hands back the possibly updated object through
                // out, so the alarm it sets is the one returned.
                if (!(CheckAxisPosIsInRange(limtPos, result, out result)))//检查坐标是否超出允许范围
                {
                    return result;
                }

                #region 检查Mounder

                var hasMounder = false;
                // The mound must report a tip and mounderIsHome must be true; both conditions are
                // checked again after the pass.
                hasMounder = _tipsComp.CheckTipMound(armAxes.Name, true, out bool mounderIsHome);

                if (!hasMounder || !mounderIsHome)//检查Tipmound之上是否有Tip
                {
                    result.AlarmInfo = ErrorMessage_CkTipMount();
                    return result;
                }
                #endregion

                #region 安排另一个线程用来检查是否中断命令

                // The loop only sleeps in 10 ms steps until cts is cancelled in the finally block,
                // then calls CheckInterruptSignal once and exits. Interrupts during motion are
                // handled by the CheckAndResponseInterruptSignal calls after each move.
                checkInterrupt = Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        Thread.Sleep(10);
                        if (cts.IsCancellationRequested)//取消标志
                        { CheckInterruptSignal(); break; }
                    }
                }, cts.Token);

                #endregion

                var move = false;

                #region 移动之前，先把Z轴归零，然后Y轴移动到OverPort位置
                #region X1给Tip预留
                // For this branch, Y is driven to 0 if needed, a held tip may be released, and Z
                // and the gripper are moved to the gripper's configured points.
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    // Role lookups take the first axis with that role in the component's list.
                    var gripperXcAxis = _grippersComp.Axes.First(item => item.Role == AxisFunctionRole.XC);//夹爪轴
                    var pipX = gripperXcAxis.CurPoint;
                    var ycStartPos = _axesComp.Axes.First(item => item.Role == AxisFunctionRole.YC).CurPoint;
                    // Only a Y position above 0.01 triggers the move; positions at or below 0 are
                    // left alone.
                    if (ycStartPos > 0 && Math.Abs(ycStartPos) > 0.01)//移动至0
                    {
                        this.SetCurrentMoveAxisNames(new string[] { armAxes.Name }, true);
                        // Moves by the arm's name rather than a single axis name, with target 0 at
                        // speed 100, waiting for completion.
                        move = _axesComp.M(armAxes.Name, 0, 100, true);
                        if (!move)
                        {
                            result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    var zcPos = _axesComp.Axes.First(item => item.Role == AxisFunctionRole.ZC).CurPoint;
                    var armGripper = (HXGripper)_grippersComp.GetGripersByArmName(armAxes.Name);
                    // The gripper work below happens only when the base point's X exceeds the
                    // gripper's NoZFeetingTipZ value.
                    if (param.BasePoint.X > armGripper.NoZFeetingTipZ)
                    {
                        // When isGriped is set, the tip check and release are skipped.
                        if (!isGriped)
                        {
                            move = _grippersComp.CheckObjectInHand(armAxes.Name, false, out var hasObject, true);//检查是否带有Tip
                            if (move && hasObject)
                            {
                                var tipXcAxis = _grippersComp.Axes.First(item => item.Role == AxisFunctionRole.XC);//取出夹爪轴
                                // A gripper X position within 0.1 of 0 counts as already released,
                                // so CloseGripper to 0 runs only when the gripper is further out.
                                if (Math.Abs(tipXcAxis.CurPoint) > 0.1)//需要剔除Tip
                                {
                                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { armAxes.Name }, true);
                                    move = _grippersComp.CloseGripper(armAxes.Name, 0, 100, 30, 10);//松开Tip
                                    if (!move)
                                    {
                                        result.AlarmInfo = ErrorMessage_CkGripperIsOpen();
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                            }
                        }
                        // The 0.01 tolerance skips the move when Z already sits at NoZFeetingTipZ.
                        if (Math.Abs(zcPos - armGripper.NoZFeetingTipZ) > 0.01f)//z轴需要提前移动到安全高度
                        {
                            this.SetCurrentMoveAxisNames(new string[] { armAxes.ZCAxis.Name }, true);
                            move = _axesComp.M(armAxes.ZCAxis.Name, armGripper.NoZFeetingTipZ, 100, true); //移动Z轴安全高度
                            if (!move)
                            {
                                result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // Opens the gripper to XEntreTipPoint unless it is already within 0.1 of
                        // it.
                        if (Math.Abs(gripperXcAxis.CurPoint - armGripper.XEntreTipPoint) > 0.1)//同时去张开夹爪
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { armAxes.Name }, true);
                            move = _grippersComp.M(armAxes.Name, armGripper.XEntreTipPoint, 100);//打开夹爪
                            if (!move)
                            {
                                result.AlarmInfo = ErrorMessage_CkGripperIsOpen();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }
                else if (this.Model == ModelType.Lite_Choice || this.Model == ModelType.T200)
                {
                    // For Lite_Choice and T200, only the Y reset applies, with the same 0.01
                    // threshold.
                    var ycPos = _axesComp.Axes.First(item => item.Role == AxisFunctionRole.YC).CurPoint;
                    if (ycPos > 0 && Math.Abs(ycPos) > 0.01)//移动至0,Y轴
                    {
                        this.SetCurrentMoveAxisNames(new string[] { armAxes.Name }, true);
                        move = _axesComp.M(armAxes.Name, 0, 100, true);
                        if (!move)
                        {
                            result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                #endregion
                var ycHeight = _axesComp.Axes.First(item => item.Role == AxisFunctionRole.YC).CurPoint;
                // Y moves here only when it is above OverPortHeight by more than 0.01; a lower Y
                // is left where it is until the port approach.
                if (ycHeight > param.OverPortHeight && Math.Abs(ycHeight - param.OverPortHeight) > 0.01)//移动至OverPort位置
                {
                    this.SetCurrentMoveAxisNames(new string[] { armAxes.YCAxis.Name }, true);
                    move = _axesComp.M(armAxes.YCAxis.Name, param.OverPortHeight, 100, true);
                    if (!move)
                    {
                        result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                this.SetCurrentMoveAxisNames(new string[] { armAxes.XCAxis.Name, armAxes.ZCAxis.Name, armAxes.YCAxis.Name }, true);
                // X, Z and Y move together to the first path point, with Y stopping 10 short of
                // PortHeight; PortHeight 60 puts Y at 50.
                move = _axesComp.M(armAxes.XCAxis.Name, armAxes.ZCAxis.Name, armAxes.YCAxis.Name, movePoints[0].X, movePoints[0].Y, param.PortHeight - 10, 100, true);
                if (!move)
                {
                    result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                this.SetCurrentMoveAxisNames(new string[] { armAxes.YCAxis.Name }, true);
                // The last 10 units to PortHeight are covered at speed 30 instead of 100, so the
                // port is approached slowly.
                move = _axesComp.M(armAxes.YCAxis.Name, param.PortHeight, 30, true);
                if (!move)
                {
                    result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                if (armId > 0)
                {
                    // The start point has already been reached, so it is dropped and the loops
                    // below cover only the remaining points.
                    movePoints.Remove(movePoints[0]);//去掉排胶起点
                    this.SetCurrentMoveAxisNames(new string[] { armAxes.XCAxis.Name, armAxes.ZCAxis.Name }, true);

                    // XYSpeed is truncated to an int, and 0 falls back to 30. For example, 12.7
                    // gives 12, while 0.5 truncates to 0 and so becomes 30.
                    int speed = (int)param.XYSpeed == 0 ? 30 : (int)param.XYSpeed;//根据排胶需要来设置

                    if (isColor96)//排胶是板子排胶，直接直线运动
                    {

                        var names = new string[] { armAxes.XCAxis.Name, armAxes.ZCAxis.Name, };
                        // Merge mode and the predefined motion parameters are set before any point
                        // is queued. If any of these calls fails, merge is switched back off
                        // before returning.
                        move = _axesComp.SetMerge(names, true);
                        move &= _axesComp.WithPredefineMA(armAxes.XCAxis.Name, 2, speed, 15f, 45, 0.5f, 0.5f);
                        foreach (var name in names)//连续排胶不采取插补，需要采取缓停速度
                        {
                            move &= _axesComp.SetPredefineVs(name, speed);
                        }
                        if (!move)
                        {
                            _axesComp.SetMerge(names, false);
                            result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                            return result;
                        }
                        foreach (var point in movePoints)
                        {
                            // MOA is issued per point without waiting or interrupt checks, so the
                            // path runs as one continuous motion; a failed point disables merge
                            // and aborts.
                            move = _axesComp.MOA(armAxes.XCAxis.Name, armAxes.ZCAxis.Name, point.X, point.Y); //排胶之类的设置缓停速度
                            if (!move)
                            {
                                _axesComp.SetMerge(names, false);
                                result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                                return result;
                            }
                        }
                        // A fixed 300 ms pause comes before IsMoveStop polls both merged axes for
                        // the end of motion.
                        Thread.Sleep(300);
                        bool isError = false;
                        var mergeAxes = names.Select(axisName => _axesComp.Axes.First(item => item.Name == axisName)).ToArray();
                        move &= _axesComp.IsMoveStop(mergeAxes, out isError, 100, 500, true);
                        // The &= operator always evaluates its right side, so merge is switched
                        // off even when the stop wait failed. Any failure or axis error then ends
                        // the run as a move failure.
                        move &= _axesComp.SetMerge(new string[] { armAxes.XCAxis.Name, armAxes.ZCAxis.Name }, false); //连续指令执行完毕之后，最后一个点采取减速到0
                        if (!move || isError)
                        {
                            result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                            return result;
                        }
                        // Interrupts are checked only once for the whole continuous path.
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else//Port排胶，上示教
                    {
                        foreach (var point in movePoints)
                        {

                            // Each point is a waited move followed by an interrupt check, so the
                            // port path can stop between points.
                            move = _axesComp.M(armAxes.XCAxis.Name, armAxes.ZCAxis.Name, point.X, point.Y, speed, true);//点位移动，等待移动完毕
                            if (!move)
                            {
                                result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))//检查是否中断
                            {
                                return result;
                            }
                        }
                    }
                }
                #endregion
                this.SetCurrentMoveAxisNames(new string[] { armAxes.YCAxis.Name }, true);
                // After the path, Y returns to OverPortHeight at speed 100.
                move = _axesComp.M(armAxes.YCAxis.Name, param.OverPortHeight, 100, true);
                if (!move)
                {
                    result.AlarmInfo = ErrorMessage_MachineMoveFailed();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))//检查是否中断
                {
                    return result;
                }
                #region 检查Mounder
                // The mound must still report a tip and be home for the run to succeed.
                hasMounder = _tipsComp.CheckTipMound(armAxes.Name, true, out mounderIsHome);
                if (!hasMounder || !mounderIsHome)//检查Tipmound之上是否有Tip
                {
                    result.AlarmInfo = ErrorMessage_CkTipMount();
                    return result;
                }
                #endregion
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception e)
            {
                // Any exception ends the run with its full text as the alarm, while Result stays
                // Fail.
                result.AlarmInfo = e.ToString();//全局返回
                return result;
            }
            finally
            {
                // The finally block runs on every return, including the early validation returns
                // where checkInterrupt is still null; cancelling lets the helper loop exit.
                cts.Cancel();
                try
                {
                    if (checkInterrupt != null)  //结束查看中断的线程
                    {
                        // If the token was cancelled before the task began, Wait throws. The empty
                        // catch swallows that and any other error from the task so that logging
                        // still happens.
                        checkInterrupt.Wait();
                    }
                }
                catch (Exception)
                {

                }
                // Logs the final result, success or failure, for every exit path.
                LOG.Write(eumLogLevel.Info, result.ToString());//记录错误
            }
        }
        #endregion



    }
}
