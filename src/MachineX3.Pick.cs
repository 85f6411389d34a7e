/*
 * Runs one complete pick cycle for a gripper transport. It first refuses to run unless the machine
 * is connected, initialized, homed and not in emergency stop, range-checks the requested gripper
 * and W/T/Z targets, and confirms the gripper starts empty. The tips go to Z 0 when any tip axis
 * has its Magnet flag, then to a safe height of 9. One of four fixed move orders then brings the
 * X, gripper, Z, W, T and up-down axes over the material, chosen by where the up-down axis is now
 * and where TongsPos sends it relative to GripperClampPos. Z then descends to LowestPos, the
 * gripper moves to its grip position, Z returns to HeightPos, and the gripper must report material
 * in hand; a background logTask runs from after the range checks until the finally block cancels
 * and awaits it.
 */
using System;
using System.Collections.Generic;
using DriverLibrary;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        #region 功能接口

        /// <summary>
        /// 取放料
        /// </summary>
        /// <param name="param">取放料参数</param>
        /// <returns>信息</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Pick(GripTransportMParam param)
        {
            // Runs before result is built, so it precedes the first read of the message fields
            // such as hx000043 and every alarm text assigned below.
            SetLanguage();
            // The result starts as Fail, and only the success path at the end sets Success. Every
            // early return and the catch block therefore report Fail, with this Information text
            // and a step-specific AlarmInfo.
            HxResult result = new HxResult { Information = hx000043, Result = ResultType.Fail };
            Task tTemp = null;
            CancellationTokenSource moveCts = new CancellationTokenSource();
            // Resets the interrupt command to None at entry. The field is static on MachineBase,
            // so it is shared by every MachineBase instance rather than belonging to this machine
            // alone.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            Logger.Info("【2】Enter  " + param.LogInfor());
            // Sets the size of the re-seat lift after gripping. Z rises by this amount from
            // LowestPos at half speed before returning to HeightPos. The same value is also the
            // threshold that decides whether that extra lift happens.
            float reseatLift = 20f;
            try
            {
                #region 参数验证

                // The state gates run in a fixed order: connection, initialization, homing, then
                // emergency stop. Only the first failing gate is reported, with its own alarm
                // text, and no axis has moved yet.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                else if (!isInitialize)
                {
                    result.AlarmInfo = hx000044;
                    return result;
                }
                else if (!isHome)
                {
                    result.AlarmInfo = hx000068;
                    return result;
                }
                else if (isEMGStop)
                {
                    result.AlarmInfo = hx000045;
                    return result;
                }

                // Both axis sets must resolve from _axesComp, by component index 1 and 2. If
                // either is null, the same str000002 alarm is returned before any motion.
                AxisSet Xset = _axesComp.GetComponentValue<DriverLibrary.AxisSet>(1); //开关夹爪轴所在的轴
                if (Xset == null)
                {
                    result.AlarmInfo = str000002;
                    return result;
                }
                AxisSet Zset =_axesComp.GetComponentValue<DriverLibrary.AxisSet>(2); //Z轴
                if (Zset == null)
                {
                    result.AlarmInfo = str000002;
                    return result;
                }

                //检测取放料容错
                if (param.HeightPos > param.LowestPos)
                {
                    // HeightPos may equal LowestPos but never exceed it, because the sequence
                    // below goes down to LowestPos and then returns toward HeightPos by
                    // subtracting. For example, LowestPos 50 with HeightPos 10 passes, while
                    // HeightPos 60 is rejected here.
                    result.AlarmInfo = hx000069;
                    return result;
                }

                #endregion 参数验证

                #region 开始取料

                #region 移动到取料位置

                List<AxisPos> posList = new List<AxisPos>();
                var gripper = _grippersComp.GetComponentValue<HXGripper>(Xset.GripperName);
                // targetPos is the gripper-axis position used later for the grip move, so it is
                // range-checked now, before anything moves. The base is SafeZMovePos for
                // LinearTransportMode below 3 and HighestPos otherwise, minus SafeZMoveRange and
                // twice SafeHeight. For example, SafeZMovePos 100, SafeZMoveRange 10 and
                // SafeHeight 5 give 100 - 10 - 10 = 80.
                float targetPos = param.LinearTransportMode < 3 ? (gripper.SafeZMovePos - gripper.SafeZMoveRange - param.SafeHeight * 2f) : (gripper.HighestPos - gripper.SafeZMoveRange - param.SafeHeight * 2f);
                posList.Add(new AxisPos(Xset.GripperAxisName, targetPos));
                // The up-down axis target TongsPos joins this range check only when the gripper
                // has an up-and-down module.
                if (gripper.UpAndDownModule) posList.Add(new AxisPos(Xset.GripperUpDownAxisName, param.TongsPos));
                // CheckGripperPosIsInRange takes result and hands back a possibly updated result
                // through out. On false, that result and its alarm are returned directly.
                if (!this.CheckGripperPosIsInRange(posList, result, out result)) return result;

                // Starts a fresh list for the motion axes: W must accept StartPos, T must accept
                // EndPos, and Z must accept both LowestPos and HeightPos, since Z travels between
                // the two during the pick.
                posList = new List<AxisPos>();
                posList.Add(new AxisPos(Xset.WAxisName, param.StartPos));
                posList.Add(new AxisPos(Xset.TAxisName, param.EndPos));
                posList.Add(new AxisPos(Xset.ZAxisName, param.LowestPos));
                posList.Add(new AxisPos(Xset.ZAxisName, param.HeightPos));
                if (!this.CheckAxisPosIsInRange(posList, result, out result)) return result;

                // The log task starts only after all range checks pass. Any earlier return leaves
                // tTemp null, so the finally block skips the wait; its token is cancelled in
                // finally to end the task.
                tTemp = Task.Factory.StartNew(logTask, moveCts.Token);

                #endregion 移动到取料位置

                // A zero PickMaterialSize is refused because it is the fourth argument of the grip
                // move below. This check sits after the task start, so the finally block still
                // cancels and waits for logTask on this return.
                if (param.PickMaterialSize == 0f)
                {
                    // Joins two message fields into one alarm text for the zero-size case.
                    result.AlarmInfo = hx000046 + str000003;
                    return result;
                }

                #region 检测夹爪内是否已有物料

                bool stepOk = false, stateMatched = false;
                // Passing false asks for the empty-hand state. The call's return value and the ref
                // flag must both be true, otherwise the pick stops with hx000053 before any axis
                // moves.
                stepOk = _grippersComp.CheckObjectInHand(Xset.GripperName, false, ref stateMatched, true);

                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = hx000053;
                    return result;
                }

                #endregion 检测夹爪内是否已有物料

                #region 判断是否开电磁铁

                // Resolves every tip axis of the set from _tipsComp. The next line keeps those
                // whose AxisTValue has the Magnet flag set.
                List<DriverLibrary.HXAxis> magnetList = Xset.TipAxisNames.Select(name => (DriverLibrary.HXAxis)_tipsComp.GetComponentValue<Axis>(name)).ToList();
                var magnetList2 = magnetList.FindAll(x => (x as AxisTValue).Magnet);

                // If even one tip has the Magnet flag, all tips of the set are registered and
                // moved, not only the magnet ones.
                if (magnetList2.Count() > 0)
                {
                    this.SetCurrentMoveTipNames(Xset.TipNames, true);
                    // Moves all tips of the set together to absolute Z 0 at speed 100. One zero is
                    // built per tip name so the position array matches the name array in length.
                    stepOk = _tipsComp.MoveAbsZ(Xset.TipNames, Enumerable.Repeat(0F, Xset.TipNames.Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000050;
                        return result;
                    }
                    // As with every interrupt check here, a false return hands back the updated
                    // result through out, and the cycle ends with it.
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion 判断是否开电磁铁

                #region 移动到安全高度

                // Fixed safe tip height, compared against the main tip only with a 0.01 tolerance.
                // A main tip at 9.005 skips the move, while one at 9.5 triggers it.
                float safeZPos = 9f;
                float curTipZPos = _tipsComp.GetTipValue(Xset.MainTipName).GetPos();
                if (Math.Abs(curTipZPos - safeZPos) > 0.01)
                {
                    // The move is skipped entirely when the main tip is already at the safe
                    // height, and then no interrupt check runs for this step.
                    stepOk = _tipsComp.MoveAbsZ(safeZPos, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000050;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion 移动到安全高度

                #region 按顺序移动

                // Read once here; its current position sets the branch below, and its HomePos is
                // reused when both positions are in the clamp area.
                var gripperUpDownAxis = _grippersComp.Axes.First(x => x.Name == Xset.GripperUpDownAxisName);
                // This flag reads the gripper up-down axis, not the X axis. It is true when that
                // axis currently sits below GripperClampPos.
                bool xPosInClampArea = gripperUpDownAxis.GetPos() < gripper.GripperClampPos;
                // This flag compares the requested up-down target TongsPos, not a Z position.
                // Together the two flags pick one of four move orders: entering the clamp area,
                // leaving it, staying in it, or staying out.
                bool zPosInClampArea = param.TongsPos < gripper.GripperClampPos;

                // Entering the clamp area: X moves first, then the gripper axis, Z and a W/T park.
                // Only after that does the up-down axis go to TongsPos, and W/T go to
                // StartPos/EndPos last.
                if (!xPosInClampArea && zPosInClampArea)
                {
                    var xAxis = _axesComp.Axes.First(x => x.Name == Xset.XAxisName);
                    var zAxis = _axesComp.Axes.First(x => x.Name == Xset.ZAxisName);
                    // The X target depends on which side of XClampPos the destination T position
                    // lies. Above it, X goes to 0; otherwise it goes to 20 below its SafePos, so
                    // SafePos 150 gives 130.
                    var targetXPos = param.EndPos > gripper.XClampPos ? 0F : xAxis.SafePos - 20f;
                    // Each move here is skipped when the axis is already within 0.01 of its
                    // target, and a skipped move also skips its interrupt check.
                    if (Math.Abs(xAxis.GetPos() - targetXPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.XAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.XAxisName.ToString(), targetXPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000054;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var gripperAxis = _grippersComp.Axes.First(x => x.Name == Xset.GripperAxisName);
                    var curDIFFPos = gripperAxis.GetPos();
                    // The intermediate gripper-axis target uses the same mode-dependent base as
                    // targetPos, but adds twice TongsBackLash instead of subtracting twice
                    // SafeHeight. For example, base 100, SafeZMoveRange 10 and TongsBackLash 1
                    // give 92. The tolerance on the next line is 0.1 rather than 0.01.
                    var targetDIFFPos = param.LinearTransportMode < 3 ? (gripper.SafeZMovePos - gripper.SafeZMoveRange + param.TongsBackLash * 2f) : (gripper.HighestPos - gripper.SafeZMoveRange + param.TongsBackLash * 2f);
                    if (Math.Abs(curDIFFPos - targetDIFFPos) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperAxisName }, true);

                        // The gripper moves by gripper name with 100F as its fourth argument,
                        // unlike the up-down moves, which pass 0F, and the grip move, which passes
                        // PickMaterialSize.
                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, targetDIFFPos, (int)param.Speed, 100F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000055;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    float curZPos = _axesComp.Axes.First(x => x.Name == Xset.ZAxisName).GetPos();
                    // Z is brought to HeightPos only when its current value is greater than
                    // HeightPos by more than 0.01. A Z already at or below HeightPos is left where
                    // it is.
                    if (curZPos > param.HeightPos && Math.Abs(curZPos - param.HeightPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.ZAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.ZAxisName, param.HeightPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000056;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var tmpWAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.WAxisName));
                    var tmpTAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.TAxisName));
                    // The W/T park is one-sided. An axis moves to its park value (ZMovePos for W,
                    // SafeTongsPos for T) only when it is currently more than 0.01 above that
                    // value; an axis below it stays put.
                    bool needWMove = tmpWAxis.GetPos() - gripper.ZMovePos > 0.01f;
                    bool needTMove = tmpTAxis.GetPos() - gripper.SafeTongsPos > 0.01f;
                    if (needWMove || needTMove)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                        // Both axes go in one call at speed 100. An axis that does not need to
                        // move is given its current position, so only the other one travels.
                        stepOk = _axesComp.MoveAbs(Xset.WAxisName, Xset.TAxisName, needWMove ? gripper.ZMovePos : tmpWAxis.GetPos(), needTMove ? gripper.SafeTongsPos : tmpTAxis.GetPos(), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000058;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperUpDownAxisName }, true);

                    // The up-down axis goes to TongsPos only after X, the gripper axis, Z and W/T
                    // are in their clear positions.
                    stepOk = _grippersComp.MoveAbs(Xset.GripperName, param.TongsPos, (int)param.Speed, 0F, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000063;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                    this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                    // The final W/T move to the requested StartPos/EndPos completes the approach
                    // above the material.
                    stepOk = _axesComp.MoveAbs(Xset.WAxisName,
                                                      Xset.TAxisName,
                                                      param.StartPos,
                                                      param.EndPos,
                                                      (int)param.Speed,
                                                      true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000058;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else if (xPosInClampArea && (!zPosInClampArea))
                {
                    var xAxis = _axesComp.Axes.First(x => x.Name == Xset.XAxisName);
                    var tAxis = _axesComp.Axes.First(x => x.Name == Xset.TAxisName);
                    // Leaving the clamp area follows the same order as entering, but X is chosen
                    // from the current T position rather than EndPos, because T has not moved yet.
                    var targetXPos = tAxis.GetPos() > gripper.XClampPos ? 0F : xAxis.SafePos - 20f;
                    if (Math.Abs(xAxis.GetPos() - targetXPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.XAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.XAxisName.ToString(), targetXPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000054;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var gripperAxis = _grippersComp.Axes.First(x => x.Name == Xset.GripperAxisName);
                    var curDIFFPos = gripperAxis.GetPos();
                    var targetDIFFPos = param.LinearTransportMode < 3 ? (gripper.SafeZMovePos - gripper.SafeZMoveRange + param.TongsBackLash * 2f) : (gripper.HighestPos - gripper.SafeZMoveRange + param.TongsBackLash * 2f);
                    if (Math.Abs(curDIFFPos - targetDIFFPos) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperAxisName }, true);

                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, targetDIFFPos, (int)param.Speed, 100F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000055;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    float curZPos = _axesComp.Axes.First(x => x.Name == Xset.ZAxisName).GetPos();
                    if (curZPos > param.HeightPos && Math.Abs(curZPos - param.HeightPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.ZAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.ZAxisName, param.HeightPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000056;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    var tmpWAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.WAxisName));
                    var tmpTAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.TAxisName));
                    bool needWMove = tmpWAxis.GetPos() - gripper.ZMovePos > 0.01f;
                    bool needTMove = tmpTAxis.GetPos() - gripper.SafeTongsPos > 0.01f;
                    if (needWMove || needTMove)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.WAxisName, Xset.TAxisName, needWMove ? gripper.ZMovePos : tmpWAxis.GetPos(), needTMove ? gripper.SafeTongsPos : tmpTAxis.GetPos(), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000058;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperUpDownAxisName }, true);

                    stepOk = _grippersComp.MoveAbs(Xset.GripperName, param.TongsPos, (int)param.Speed, 0F, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000063;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                    this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                    stepOk = _axesComp.MoveAbs(Xset.WAxisName,
                                                      Xset.TAxisName,
                                                      param.StartPos,
                                                      param.EndPos,
                                                      (int)param.Speed,
                                                      true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000058;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else if (xPosInClampArea && zPosInClampArea)
                {
                    var xAxis = _axesComp.Axes.First(x => x.Name == Xset.XAxisName);
                    var tAxis = _axesComp.Axes.First(x => x.Name == Xset.TAxisName);
                    var targetXPos = tAxis.GetPos() > gripper.XClampPos ? 0F : xAxis.SafePos - 20f;
                    // True when the current T and the target EndPos lie on opposite sides of
                    // XClampPos, meaning X must change sides while the up-down axis is inside the
                    // clamp area. For example, XClampPos 200, T at 250 and EndPos 150 give true.
                    var isOtherUnPos = (tAxis.GetPos() > gripper.XClampPos) ^ (param.EndPos > gripper.XClampPos);
                    if (Math.Abs(xAxis.GetPos() - targetXPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.XAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.XAxisName.ToString(), targetXPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000054;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var gripperAxis = _grippersComp.Axes.First(x => x.Name == Xset.GripperAxisName);
                    var curDIFFPos = gripperAxis.GetPos();
                    var targetDIFFPos = param.LinearTransportMode < 3 ? (gripper.SafeZMovePos - gripper.SafeZMoveRange + param.TongsBackLash * 2f) : (gripper.HighestPos - gripper.SafeZMoveRange + param.TongsBackLash * 2f);
                    if (Math.Abs(curDIFFPos - targetDIFFPos) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperAxisName }, true);

                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, targetDIFFPos, (int)param.Speed, 100F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000055;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    float curZPos = _axesComp.Axes.First(x => x.Name == Xset.ZAxisName).GetPos();
                    if (curZPos > param.HeightPos && Math.Abs(curZPos - param.HeightPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.ZAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.ZAxisName, param.HeightPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000056;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // Crossing sides: park W/T, raise the up-down axis to its HomePos, move W/T to
                    // target, reposition X for the EndPos side, then lower the up-down axis to
                    // TongsPos.
                    if (isOtherUnPos)
                    {
                        var tmpWAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.WAxisName));
                        var tmpTAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.TAxisName));
                        bool needWMove = tmpWAxis.GetPos() - gripper.ZMovePos > 0.01f;
                        bool needTMove = tmpTAxis.GetPos() - gripper.SafeTongsPos > 0.01f;
                        if (needWMove || needTMove)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                            stepOk = _axesComp.MoveAbs(Xset.WAxisName, Xset.TAxisName, needWMove ? gripper.ZMovePos : tmpWAxis.GetPos(), needTMove ? gripper.SafeTongsPos : tmpTAxis.GetPos(), 100, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = hx000058;
                                return result;
                            }
                            if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperUpDownAxisName }, true);

                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, gripperUpDownAxis.HomePos, (int)param.Speed, 0F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000063;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                        this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.WAxisName,
                                                          Xset.TAxisName,
                                                          param.StartPos,
                                                          param.EndPos,
                                                          (int)param.Speed,
                                                          true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000058;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                        // X is re-targeted from EndPos now that T has reached it; the earlier X
                        // move used the side of the old T position.
                        targetXPos = param.EndPos > gripper.XClampPos ? 0F : xAxis.SafePos - 20f;
                        if (Math.Abs(xAxis.GetPos() - targetXPos) > 0.01)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { Xset.XAxisName }, true);

                            stepOk = _axesComp.MoveAbs(Xset.XAxisName.ToString(), targetXPos, (int)param.Speed, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = hx000054;
                                return result;
                            }
                            if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperUpDownAxisName }, true);

                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, param.TongsPos, (int)param.Speed, 0F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000063;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    else
                    {
                        // Same side: X already suits EndPos, so the up-down axis goes straight to
                        // TongsPos and W/T follow without a park.
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperUpDownAxisName }, true);

                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, param.TongsPos, (int)param.Speed, 0F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000063;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                        this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);
                        stepOk = _axesComp.MoveAbs(Xset.WAxisName,
                                                          Xset.TAxisName,
                                                          param.StartPos,
                                                          param.EndPos,
                                                          (int)param.Speed,
                                                          true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000058;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else
                {
                    // 先运动夹爪到取料位置在运动XZ轴会碰撞
                    var gripperAxis = _grippersComp.Axes.First(x => x.Name == Xset.GripperAxisName);
                    // Both outside the clamp area: there is no X move. The gripper axis, Z, the
                    // W/T park, the up-down axis and the W/T target follow in the same order as in
                    // the other branches.
                    var curDIFFPos = gripperAxis.GetPos();
                    var targetDIFFPos = param.LinearTransportMode < 3 ? (gripper.SafeZMovePos - gripper.SafeZMoveRange + param.TongsBackLash * 2f) : (gripper.HighestPos - gripper.SafeZMoveRange + param.TongsBackLash * 2f);
                    if (Math.Abs(curDIFFPos - targetDIFFPos) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperAxisName }, true);

                        stepOk = _grippersComp.MoveAbs(Xset.GripperName, targetDIFFPos, (int)param.Speed, 100F, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000055;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    float curZPos = _axesComp.Axes.First(x => x.Name == Xset.ZAxisName).GetPos();
                    if (curZPos > param.HeightPos && Math.Abs(curZPos - param.HeightPos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.ZAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.ZAxisName, param.HeightPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000056;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var tmpWAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.WAxisName));
                    var tmpTAxis = ((DriverLibrary.HXAxis)_axesComp.GetComponentValue<Axis>(Xset.TAxisName));
                    bool needWMove = tmpWAxis.GetPos() - gripper.ZMovePos > 0.01f;
                    bool needTMove = tmpTAxis.GetPos() - gripper.SafeTongsPos > 0.01f;
                    if (needWMove || needTMove)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                        stepOk = _axesComp.MoveAbs(Xset.WAxisName, Xset.TAxisName, needWMove ? gripper.ZMovePos : tmpWAxis.GetPos(), needTMove ? gripper.SafeTongsPos : tmpTAxis.GetPos(), 100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = hx000058;
                            return result;
                        }
                        if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperUpDownAxisName }, true);

                    stepOk = _grippersComp.MoveAbs(Xset.GripperName, param.TongsPos, (int)param.Speed, 0F, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000063;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                    this.SetCurrentMoveAxisNames(new string[] { Xset.WAxisName, Xset.TAxisName }, true);

                    stepOk = _axesComp.MoveAbs(Xset.WAxisName,
                                                      Xset.TAxisName,
                                                      param.StartPos,
                                                      param.EndPos,
                                                      (int)param.Speed,
                                                      true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000058;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion 按顺序移动
                // After every branch, Z descends to LowestPos at full speed; a failure here
                // reports hx000054.
                this.SetCurrentMoveAxisNames(new string[] { Xset.ZAxisName }, true);

                stepOk = _axesComp.MoveAbs(Xset.ZAxisName.ToString(), param.LowestPos, (int)param.Speed, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = hx000054;
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                #region 打开夹爪去取料

                this.SetCurrentMoveAxisNamesOfGripper(new string[] { Xset.GripperAxisName }, true);

                // Drives the gripper axis to targetPos, which was range-checked at the start, with
                // PickMaterialSize as the fourth argument. A failure gives hx000067.
                stepOk = _grippersComp.MoveAbs(Xset.GripperName,
                                                          targetPos,
                                                          (int)param.Speed,
                                                          param.PickMaterialSize,
                                                          60);
                if (!stepOk)
                {
                    result.AlarmInfo = hx000067;
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                #endregion 打开夹爪去取料

                #region Z轴带着物料重复取取一次

                if ((float)(param.LowestPos - reseatLift) > reseatLift)
                {
                    // Only re-seats when the lowest position is more than twice reseatLift (over 40 with reseatLift
                    // = 20), so the lift by reseatLift still leaves the Z target above reseatLift; for example
                    // LowestPos 50 lifts to 30, while LowestPos 35 goes straight up to HeightPos.
                    this.SetCurrentMoveAxisNames(new string[] { Xset.ZAxisName }, true);

                    // The lift with material runs at half speed, and the (int) cast truncates, so
                    // Speed 25 becomes 12.
                    stepOk = _axesComp.MoveAbs(Xset.ZAxisName.ToString(), param.LowestPos - reseatLift, (int)(param.Speed * 0.5F), true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000056;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;

                    // The second leg returns to HeightPos at full speed.
                    stepOk = _axesComp.MoveAbs(Xset.ZAxisName.ToString(), param.HeightPos, (int)param.Speed, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000056;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    // Without room for the re-seat lift, Z goes directly to HeightPos, still at
                    // half speed.
                    stepOk = _axesComp.MoveAbs(Xset.ZAxisName.ToString(), param.HeightPos, (int)(param.Speed * 0.5F), true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = hx000056;
                        return result;
                    }
                    if (!this.CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion Z轴带着物料重复取取一次

                #region 检测夹爪内是否已有物料

                // Now true is passed, so material must be in hand. A mismatch after lifting fails
                // with the same hx000053 alarm as the empty-hand check.
                stepOk = _grippersComp.CheckObjectInHand(Xset.GripperName, true, ref stateMatched, true);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = hx000053;
                    return result;
                }

                #endregion 检测夹爪内是否已有物料

                #endregion 开始取料

                // Only here does the result become Success.
                result.Result = ResultType.Success;
                // isGriped is set only on success; every failure path leaves it unchanged.
                isGriped = true;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception ends the cycle as Fail, with the full exception text, including
                // its stack trace, in AlarmInfo. No axis is moved back.
                result.AlarmInfo = ex.ToString();
                return result;              
            }
            finally
            {
                // Runs on every exit, early returns included. It cancels the token given to
                // logTask, then waits for the task and ignores any exception from that wait, such
                // as one raised when the task was cancelled before it started.
                moveCts.Cancel();
                try
                {
                    if (tTemp != null)
                    {
                        tTemp.Wait();
                    }
                }
                catch (Exception){ }
                // The leave log records the final result, whichever path produced it.
                Logger.Info("【2】Leave  " + result.LogInfor());
            }
        }
        #endregion
    }
}
