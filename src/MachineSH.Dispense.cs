/*
 * Runs one dispense with a single arm. It first checks the machine state, the arm, the volumes,
 * the heights and the axis ranges. It then raises any low tips to SafeZ, moves the gripper out of
 * the way when needed, sets the tip span, moves XY over the well and lowers the selected tips. It
 * dispenses, optionally mixes and optionally touches the well wall, then raises to SafeZ. A
 * background task watches for interrupts while this runs, and CheckAndResponseInterruptSignal
 * follows each motion step. The result stays Fail unless every step succeeds, and the finally
 * block always stops and awaits the monitor task.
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
        /// 分液
        /// </summary>
        public override HxResult Dispense(DispenseMParamSH param)
        {
            // Assigned only after the machine-state checks pass, from the arm position that
            // matches p.ArmId.
            AxisSet axComp;//实例 
            // One-based arm position used to look up the axis set; 0 means the arm id was not
            // found.
            int ArmNo = 0;
            DispenseMParamSH p = param;
            SetLanguage();
            // Starts as Fail, so every early return below reports failure with only AlarmInfo
            // filled in; Success is set only at the very end.
            HxResult _rs = new HxResult() { Information = "Dispense():param : " + param.ToString(), Result = ResultType.Fail };
            // Reused as the success flag of every motion, check and pump call, not only XY moves.
            bool moveXy = false;
            bool isMounted = false;
            // Stays null when the method returns before the monitor is started, which lets the
            // finally block skip waiting.
            Task DispenseTask = null;
            AlarmCodeType[] alarmCodes = null;
            bool canMove = false;
            List<int> blockedIndexes = null;
            bool canLift = false;
            float[] height = null;
            List<string> errorTipNames = null;
            string Test = "";

            #region==========参数==========
            // Cancelled in the finally block to end the interrupt monitor started later.
            CancellationTokenSource cts = new CancellationTokenSource();
            // Clears the shared static command before the monitor starts, so a value set before
            // this call does not carry over into it.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            //把参数复制给自己，不影响外面
            Test = JsonConvert.SerializeObject(p);
            // Logs the incoming parameters as JSON before anything is validated.
            this.log.Debug("Dispense():param = " + Test);
            // Deserializing the JSON builds a new object, so later writes such as TipCount, wellz0
            // and wellPositionZs land only on this copy. Only members that survive JSON
            // serialization are carried over.
            p = JsonConvert.DeserializeObject<DispenseMParamSH>(Test);
            #endregion==========参数==========

            try
            {
                // The state checks run in a fixed order (connected, initialized, homed, not in
                // emergency stop), and only the first failing one is reported.
                if (!Connected)
                {
                    _rs.AlarmInfo = GetConnectInfo();
                    return _rs;
                }
                if (!isInitialize)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetEnginMsg_service_fail();
                    return _rs;
                }
                if (!isHome)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetEnginMsg_not_home();
                    return _rs;
                }
                if (isEMGStop)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetEnginMsg_emg_stop();
                    return _rs;
                }
                // FindIndex gives -1 for an unknown id, so ArmNo becomes 0. For example, ArmIds
                // [7, 9] with ArmId 9 gives ArmNo 2.
                ArmNo = this.ArmIds.FindIndex(q => { return q == p.ArmId; }) + 1;
                axComp = this._axesComp.GetAxisSet(ArmNo);      //通过指定机械位号的ID，在对应的运动轴组中获取 具体某个轴组件实例
                // Rejects a missing axis set or an arm position beyond the configured ArmNum.
                if (axComp == null || ArmNo > ArmNum)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetEnginMsg_arm_no_exist();
                    return _rs;
                }
                // Negative values are rejected for the first volume and for the pre-air, post-air
                // and mix volumes.
                if (p.Volumes[0] < 0 || p.PreAirVolume < 0 || p.PostAirVolume < 0 || p.MixVolume < 0)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetEnginMsg_invalid_volume();         //alarm message
                    return _rs;
                }
                float ALLcurrent = 0f;//当前整体容量
                float extraVolume = 0;

                // TipIds are one-based indexes into axComp.TipNames, and the capacity is taken
                // from the tip of the first listed id.
                float FsetKnownWellsVolume = _tipsComp.GetTip(axComp.TipNames[p.TipIds[0] - 1])._tip.LiquidVolume;//枪头容量

                // In sync mode both totals equal the tip capacity, so the capacity check below
                // cannot fail. extraVolume then carries the capacity rather than air volumes, but
                // the sync dispense call does not use it.
                if (p.IsSyncMode)
                {
                    ALLcurrent = extraVolume = FsetKnownWellsVolume;
                }
                else
                {
                    // Example: pre-air 10 and post-air 5 with a volume of 100 give extraVolume 15
                    // and ALLcurrent 115.
                    if (p.IsPreAir) extraVolume += p.PreAirVolume;
                    if (p.IsPostAir) extraVolume += p.PostAirVolume;
                    ALLcurrent = extraVolume + p.Volumes[0];
                }
                //分液体积合计大于tip容量，则返回错误
                if (ALLcurrent - FsetKnownWellsVolume > 1)
                {
                    _rs.AlarmInfo = AssemblyInfo.GetEnginMsg_over_tip_max_volume() + string.Format("({0}>{1})", ALLcurrent, FsetKnownWellsVolume);    //alarm message
                    return _rs;
                }
                // Larger Z values are treated as lower positions here (see the lift step, where
                // positions above SafeZ count as low). The safe height therefore must not be
                // numerically greater than the first dispense height.
                if (p.SafeZ > p.DispenseZs[0])
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetEnginMsg_exceed_tip_max();       //alarm message
                    return _rs;
                }
                //枪头间距不能小于9
                if (p.TipSpan < 9)
                {
                    _rs.AlarmInfo = AssemblyInfo.GetEnginMsg_invalid_arg_V2() + "移液体积小于9微升";    //alarm message
                    return _rs;
                }
                // TipIds, Volumes and DispenseZs must line up one-to-one, since later calls index
                // them in parallel per tip.
                if (p.TipIds.Length != p.Volumes.Length || p.TipIds.Length != p.DispenseZs.Length)
                {
                    _rs.AlarmInfo = AssemblyInfo.GetEnginMsg_invalid_arg_V2() + "参数个数";  //alarm message
                    return _rs;
                }
                // Written to the private copy only.
                p.TipCount = p.TipIds.Length;

                // GetTipPosition maps the arm's reference point to each selected tip's position.
                // The per-tip Zs, their average and the first tip's Z are stored on the copy and
                // logged below.
                Point3D wellPos = new Point3D(p.PosX, p.PosY, p.DispenseZs[0], 0f);
                Point3D[] wellPoss = p.TipIds.Select(i => GetTipPosition(axComp, i, wellPos)).ToArray();
                p.containerWellsHeight = wellPoss.Select(q => q.Z).Average();
                p.wellz0 = wellPoss[0].Z;
                p.wellPositionZs = wellPoss.Select(q => q.Z).ToArray();
                this.log.Debug("Dispense():wells = " + JsonConvert.SerializeObject(p));

                // Per-tip liquid-surface heights, used as the base for mix mode 1.
                Point3D liquidPos = new Point3D(p.PosX, p.PosY, p.LiquidZ, 0f);
                Point3D[] liquidPoss = p.TipIds.Select(i => GetTipPosition(axComp, i, liquidPos)).ToArray();
                float[] liquidZs = liquidPoss.Select(q => q.Z).ToArray();

                // Per-tip well-bottom heights, used as the base for mix mode 2.
                Point3D bottomPos = new Point3D(p.PosX, p.PosY, p.BottomZ, 0f);
                Point3D[] bottomPoss = p.TipIds.Select(i => GetTipPosition(axComp, i, bottomPos)).ToArray();
                float[] bottomZs = bottomPoss.Select(q => q.Z).ToArray();

                // Collects the XY targets to range-check, starting with the well position itself.
                List<AxisPos> axisPossComp = new List<AxisPos>();
                axisPossComp.Add(new AxisPos(axComp.XAxis, p.PosX));
                axisPossComp.Add(new AxisPos(axComp.YAxis, p.PosY));

                // In non-sync mode the needed volume is checked against the tip's MaxVolume, which
                // is separate from the LiquidVolume check above. The mix volume is checked on its
                // own against the same limit.
                if (!p.IsSyncMode)
                {
                    float needVolume = p.Volumes[0];
                    if (p.IsPreAir) needVolume += p.PreAirVolume;
                    if (p.IsPostAir) needVolume += p.PostAirVolume;
                    HXTip tip = _tipsComp.GetTip(axComp.TipNames[p.TipIds[0] - 1]);
                    if (needVolume > tip.MaxVolume)
                    {
                        _rs.AlarmInfo = string.Format("{0}:{1}", tip.Name, needVolume) + AssemblyInfo.GetEnginMsg_exceed_tip_volume();    //alarm message
                        return _rs;
                    }
                    if (p.MixVolume > tip.MaxVolume)
                    {
                        _rs.AlarmInfo = string.Format("{0}:{1}", tip.Name, p.MixVolume) + AssemblyInfo.GetEnginMsg_exceed_tip_volume();    //alarm message
                        return _rs;
                    }
                }

                // When the wall-touch check is on, the offset XY point is range-checked too.
                // Directions are 1 = +X, 2 = -X, 3 = +Y, 4 = -Y. For example, PosX 100, distance 2
                // and direction 2 give 98. Any other direction adds nothing.
                if (p.IsCheck)
                {
                    float checkPos = 0f;
                    switch (p.CheckDirection)
                    {
                        case 1:
                            checkPos = p.PosX + p.CheckDistance;
                            axisPossComp.Add(new AxisPos(axComp.XAxis, checkPos));
                            break;
                        case 2:
                            checkPos = p.PosX - p.CheckDistance;
                            axisPossComp.Add(new AxisPos(axComp.XAxis, checkPos));
                            break;
                        case 3:
                            checkPos = p.PosY + p.CheckDistance;
                            axisPossComp.Add(new AxisPos(axComp.YAxis, checkPos));
                            break;
                        case 4:
                            checkPos = p.PosY - p.CheckDistance;
                            axisPossComp.Add(new AxisPos(axComp.YAxis, checkPos));
                            break;
                    }
                }

                #region ==========检查行程==========
                // The checker receives _rs and hands back the result object to return, with its
                // alarm filled in on failure.
                if (!this.CheckAxisPosIsInRange(axisPossComp, _rs, out _rs))
                {
                    return _rs;
                }
                // The list is reused for the Z targets. Only the first selected tip's Z axis is
                // checked, against the unadjusted SafeZ, dispense, liquid and bottom values.
                axisPossComp.Clear();
                axisPossComp.Add(new AxisPos(axComp.TipZAxes[p.TipIds[0] - 1], p.SafeZ));
                axisPossComp.Add(new AxisPos(axComp.TipZAxes[p.TipIds[0] - 1], p.DispenseZs[0]));
                // Mix mode 1 measures the offset down from the liquid surface (Z + offset); mode 2
                // measures it up from the bottom (Z - offset).
                if (p.MixAspirateMode == 1)
                {
                    axisPossComp.Add(new AxisPos(axComp.TipZAxes[p.TipIds[0] - 1], p.LiquidZ + p.MixAspirateOffset));
                }
                else if (p.MixAspirateMode == 2)
                {
                    axisPossComp.Add(new AxisPos(axComp.TipZAxes[p.TipIds[0] - 1], p.BottomZ - p.MixAspirateOffset));
                }
                if (p.MixDispenseMode == 1)
                {
                    axisPossComp.Add(new AxisPos(axComp.TipZAxes[p.TipIds[0] - 1], p.LiquidZ + p.MixDispenseOffset));
                }
                else if (p.MixDispenseMode == 2)
                {
                    axisPossComp.Add(new AxisPos(axComp.TipZAxes[p.TipIds[0] - 1], p.BottomZ - p.MixDispenseOffset));
                }
                if (!this.CheckTipPosIsInRange(axisPossComp, _rs, out _rs))
                {
                    return _rs;
                }
                #endregion ==========检查行程==========

                // A deferred LINQ query, re-evaluated on each use below; it stays consistent as
                // long as axComp.TipNames is unchanged.
                var tipNames = p.TipIds.Select(i => axComp.TipNames[i - 1]);
                // Fails unless the check succeeds and reports the selected tips as mounted. The
                // names of the offending tips are appended to the alarm.
                moveXy = _tipsComp.CheckTipMound(p.TipIds.Select(i => axComp.TipNames[i - 1]), true, out isMounted, out errorTipNames);
                if (!moveXy || !isMounted)
                {
                    _rs.AlarmInfo = AssemblyInfo.GetSystemMsg_true_tip_moun() + "返回错误" + string.Join(",", errorTipNames);
                    return _rs;
                }

                // The monitor starts only after all validation passes and before the first motion,
                // so interrupts can be seen during every move. It shares cts with the finally
                // block.
                DispenseTask = Task.Factory.StartNew(() => MonitorInterruptSignal(cts.Token), cts.Token);

                // Only the count of this sequence is used, to size the per-tip mix volume arrays.
                var tipAxisNames = p.TipIds.Select(i => _tipsComp.GetAxis(axComp.TipZAxes[i - 1])).Select(a => a.Name);

                #region==========抬起低于安全高度的枪头==========
                // Looks at every tip axis on the arm, not only the selected ones, and finds those
                // sitting lower than SafeZ.
                List<HXAxis> zAxes = axComp.TipZAxes.Select(n => _tipsComp.GetAxis(n)).ToList();
                List<HXAxis> lowZAxes = zAxes.FindAll(a => a.GetPos() > p.SafeZ);
                // Maps each low axis back to its tip name through its index in TipZAxes.
                var lowTipNames = lowZAxes.Select(a => axComp.TipNames[Array.IndexOf(axComp.TipZAxes, a.Name)]);
                if (lowZAxes.Count > 0)
                {
                    // If the safety check allows it, only the low tips are raised. Otherwise every
                    // tip on the arm is sent to SafeZ together at speed 100.
                    _tipsComp.CheckSafeMoveZ(lowTipNames, Enumerable.Repeat(p.SafeZ, lowZAxes.Count()).ToArray(), out canMove, out blockedIndexes, out canLift, out height);
                    if (canMove)
                    {
                        SetCurrentMoveTipNames(lowTipNames, true);
                        moveXy = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(p.SafeZ, lowZAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axComp.TipNames, true);
                        moveXy = _tipsComp.MoveAbsZ(axComp.TipNames, Enumerable.Repeat(p.SafeZ, axComp.TipNames.Count()).ToArray(), 100);
                    }
                    if (!moveXy)
                    {
                        _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_raise_fail();  //alarm message 移到起始高度失败
                        return _rs;
                    }
                    // Follows each motion step. On false, the returned _rs already describes the
                    // interrupt and is returned unchanged.
                    if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                    {
                        return _rs;
                    }
                }
                #endregion==========抬起低于安全高度的枪头==========

                #region==========机械爪避让==========
                // Both gripper readings are taken before any gripper motion. The rotation value is
                // compared again later, after the gripper Z move.
                HXAxis GripperAxes = _grippersComp.Axes.First(a => a.Name == axComp.GripperRotateAxis);
                float gripperRotatePos = GripperAxes.GetPos();
                float gripperZPos = _axesComp.Axes.First(a => a.Name == axComp.GripperZAxisName).GetPos();//判断z轴是否在原位
                // Effectively true only when Z is above 0.01. For example, 0.005 and negative
                // readings leave Z alone, while 3.2 is driven back to 0.
                if (gripperZPos > 0 && Math.Abs(gripperZPos) > 0.01)//z轴不等于0
                {
                    SetCurrentMoveAxisNames(new string[] { axComp.GripperZAxisName }, true);
                    moveXy = _axesComp.MoveAbs(axComp.GripperZAxisName, 0f, 100, true, 60);
                    if (!moveXy)
                    {
                        _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_z_home_fail();  //alarm message z轴回零失败
                        return _rs;
                    }
                    if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                    {
                        return _rs;
                    }
                }
                float gripperYPos = _axesComp.Axes.First(a => a.Name == axComp.GripperYAxis).GetPos();
                HXGripper gripper = _grippersComp.GetGripper(axComp.GripperName);
                // Gripper avoidance runs only when the target X lies beyond the gripper's AvoidX.
                if (p.PosX > gripper.AvoidX)
                {
                    // When isGriped is false, the hand is probed. If the probe succeeds and
                    // reports isMounted, a claw more than 0.1 away from 0 is released back to 0.
                    if (!isGriped)
                    {
                        moveXy = _grippersComp.CheckObjectInHand(axComp.GripperName, false, out isMounted, true);
                        if (moveXy && isMounted)
                        {
                            HXAxis clawAxis = _grippersComp.Axes.First(a => a.Name == axComp.GripperClawAxis);
                            if (Math.Abs(clawAxis.GetPos()) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { axComp.GripperClawAxis }, true);
                                moveXy = _grippersComp.Release(axComp.GripperName, 0f, 100, 30f, 10);
                                if (!moveXy)
                                {
                                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_gripper_release_fail();
                                    return _rs;
                                }
                                if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                                {
                                    return _rs;
                                }
                            }
                        }
                    }
                    // The gripper Y axis moves to AvoidY only if it is more than 0.01 away from
                    // it.
                    if (Math.Abs(gripperYPos - gripper.AvoidY) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axComp.GripperYAxis }, true);
                        moveXy = _axesComp.MoveAbs(axComp.GripperYAxis, gripper.AvoidY, 100, true, 60);
                        if (!moveXy)
                        {
                            _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_gripper_avoid_fail();
                            return _rs;
                        }
                        if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                        {
                            return _rs;
                        }
                    }
                    // The rotation moves to AvoidRotate only if it is more than 0.1 away, using
                    // the reading taken before the Z move.
                    if (Math.Abs(gripperRotatePos - gripper.AvoidRotate) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axComp.GripperRotateAxis }, true);
                        moveXy = _grippersComp.MoveGripper(axComp.GripperName, gripper.AvoidRotate, 100, 0f, 60);
                        if (!moveXy)
                        {
                            _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_gripper_move_fail();
                            return _rs;
                        }
                        if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                        {
                            return _rs;
                        }
                    }
                }
                #endregion==========机械爪避让==========

                #region ==========设置枪头间距==========
                float tipSpan = p.TipSpan;
                float currentSpan = _tipsComp.GetAxis(axComp.SpanAxis).GetPos();
                // The span is changed only when it differs from the requested value by more than
                // 0.01.
                if (Math.Abs(currentSpan - tipSpan) > 0.01)
                {
                    moveXy = _tipsComp.MoveSpan(tipSpan, 100);
                    if (!moveXy)
                    {
                        _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_tip_span_fail();
                        return _rs;
                    }
                    if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                    {
                        return _rs;
                    }
                }
                #endregion ==========设置枪头间距==========

                #region ==========位置到孔上方==========
                SetCurrentMoveAxisNames(new string[] { axComp.XAxis, axComp.YAxis }, true);
                // X and Y move together to the well position at speed 100. This happens after all
                // Z lifting and gripper avoidance, so the move starts with the tips at or above
                // SafeZ.
                moveXy = this._axesComp.MoveThreeAbs(axComp.XAxis, axComp.YAxis, p.PosX, p.PosY, 100, true);
                if (!moveXy)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_XY_move_fail();  //alarm message xy轴移动到位置失败
                    return _rs;
                }
                if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                {
                    return _rs;
                }
                #endregion ==========位置到孔上方==========

                #region ==========设置枪头到底部==========
                // The clearance used when the safety check only allows a lift: all tips first go
                // 20 units above the reported heights.
                float topSafeHeight = 20f;
                // Fills canMove, canLift and height. These outputs are overwritten by each later
                // CheckSafeMoveZ call, so each branch uses only the values from the call just
                // before it.
                _tipsComp.CheckSafeMoveZ(tipNames, p.DispenseZs, out canMove, out blockedIndexes, out canLift, out height);
                if (canMove)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    moveXy = this._tipsComp.MoveAbsZ(tipNames, p.DispenseZs, (int)p.ZSpeed);
                }
                else if (canLift)
                {
                    SetCurrentMoveTipNames(axComp.TipNames, true);
                    moveXy = this._tipsComp.MoveAbsZ(axComp.TipNames, height.Select(q => q - topSafeHeight).ToArray(), 100);
                    if (!moveXy)
                    {
                        _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Z_move_low_fail();  //alarm message z轴移动至极限位置失败
                        return _rs;
                    }
                    if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                    {
                        return _rs;
                    }
                    SetCurrentMoveTipNames(tipNames, true);
                    moveXy = this._tipsComp.MoveAbsZ(tipNames, height, (int)p.ZSpeed);
                }
                else
                {
                    _rs.AlarmInfo = AssemblyInfo.GetSystemMsg_Z_move_low_fail() + "," + AssemblyInfo.GetEnginMsg_invalid_arg_V2();
                    return _rs;
                }

                // One failure check covers both the direct move and the second move of the lift
                // path.
                if (!moveXy)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Z_move_low_fail(); //alarm message z轴移动至极限位置失败
                    return _rs;
                }
                if (!CheckAndResponseInterruptSignal(_rs, out _rs))
                {
                    return _rs;
                }
                #endregion ==========设置枪头到底部==========

                #region ==========设置速度==========
                this.SetCurrentMoveAxisNames(null, true);
                // The dispense velocity is applied before dispensing. It is applied again after
                // mixing, because the mix cycles change the velocity.
                moveXy = _tipsComp.SetVelocity(tipNames, p.DispenseSpeed, p.StartSpeed, p.StopSpeed);
                if (!moveXy)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_set_tip_speed_fail();  //alarm message 设置枪头速度失败
                    return _rs;
                }
                #endregion ==========设置速度==========

                #region ==========分液==========
                this.SetCurrentMoveAxisNames(null, true);
                // Sync mode dispenses Volumes[0] from every tip. Example: Volumes [50, 70] give
                // [50, 50].
                if (p.IsSyncMode)
                    moveXy = this._tipsComp.Dispense(out alarmCodes, tipNames, tipNames.Select(q => p.Volumes[0]).ToArray(), null, false);
                else
                    moveXy = this._tipsComp.Dispense(out alarmCodes, tipNames, p.Volumes.Select(q => q + extraVolume).ToArray(), null, false);
                if (!moveXy)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_dispense_fail();  //alarm message 分液失败
                    return _rs;
                }
                // Waits DispenseDelay milliseconds before checking for an interrupt.
                Thread.Sleep(p.DispenseDelay);
                if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                {
                    return _rs;
                }
                #endregion ==========分液==========

                #region ==========枪头移动到设定位置并反复吸液、吐液==========
                // Remembers the last pump velocity that was set, so SetVelocity runs only when the
                // speed changes. When aspirate and dispense speeds are equal, it is set once; when
                // they differ, both are set in every cycle.
                float TipAccelerated = 0;
                // Mixing runs only when it is enabled and both the mix volume and the cycle count
                // are positive.
                if (p.IsMix && p.MixVolume > 0 && p.MixCount > 0)
                {
                    for (var mixCycle = 0; mixCycle < p.MixCount; mixCycle++)
                    {
                        // The aspirate height is visited when its offset is non-zero, and either
                        // it differs from the dispense setting or this is the first cycle. When
                        // the two settings match, the tips stay at that height after the first
                        // cycle, so a single move is enough.
                        if (p.MixAspirateOffset != 0 && (!(p.MixAspirateMode == p.MixDispenseMode && p.MixAspirateOffset == p.MixDispenseOffset) || mixCycle == 0))
                        {
                            // DispenseZs is only a placeholder here: modes 1 and 2 replace it, and
                            // any other mode fails.
                            var mixAspirateZs = p.DispenseZs;
                            if (p.MixAspirateMode == 1)
                            {
                                mixAspirateZs = liquidZs.Select(i => i + p.MixAspirateOffset).ToArray();
                            }
                            else if (p.MixAspirateMode == 2)
                            {
                                mixAspirateZs = bottomZs.Select(i => i - p.MixAspirateOffset).ToArray();
                            }
                            else
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_mix_mode_invalid();
                                return _rs;
                            }

                            _tipsComp.CheckSafeMoveZ(tipNames, mixAspirateZs, out canMove, out blockedIndexes, out canLift, out height);
                            if (canMove)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                moveXy = this._tipsComp.MoveAbsZ(tipNames, mixAspirateZs, 100);
                            }
                            else if (canLift)
                            {
                                SetCurrentMoveTipNames(axComp.TipNames, true);
                                moveXy = this._tipsComp.MoveAbsZ(axComp.TipNames, height, 100);
                            }
                            else
                            {
                                _rs.AlarmInfo = AssemblyInfo.GetSystemMsg_mix_move_fail() + "," + AssemblyInfo.GetEnginMsg_invalid_arg_V2();
                                return _rs;
                            }
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_mix_move_fail();
                                return _rs;
                            }
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                        }

                        #region ==========设置吸液速度==========
                        if (TipAccelerated != p.MixAspirateSpeed)
                        {
                            this.SetCurrentMoveAxisNames(null, true);
                            moveXy = _tipsComp.SetVelocity(tipNames, p.MixAspirateSpeed, p.StartSpeed, p.StopSpeed);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_set_aspirate_speed_fail();  //alarm message 设置吸液速度失败
                                return _rs;
                            }
                            TipAccelerated = p.MixAspirateSpeed;
                        }
                        #endregion ==========设置吸液速度==========

                        SetCurrentMoveAxisNames(tipNames, true);
                        // Aspirates MixVolume into each selected tip, with one array entry per
                        // tip.
                        moveXy = this._tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(p.MixVolume, tipAxisNames.Count()).ToArray(), false, true);//吸液
                        if (!moveXy)
                        {
                            _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_aspirate_fail();  //alarm message 吸液失败
                            return _rs;
                        }
                        if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                        {
                            return _rs;
                        }

                        // The dispense height is visited only when its offset is non-zero and it
                        // differs from the aspirate setting. It needs no first-cycle clause,
                        // because matching settings already left the tips there.
                        if (p.MixDispenseOffset != 0 && (p.MixAspirateMode != p.MixDispenseMode || p.MixAspirateOffset != p.MixDispenseOffset))
                        {
                            var mixDispenseZs = p.DispenseZs;
                            if (p.MixDispenseMode == 1)
                            {
                                mixDispenseZs = liquidZs.Select(i => i + p.MixDispenseOffset).ToArray();
                            }
                            else if (p.MixDispenseMode == 2)
                            {
                                mixDispenseZs = bottomZs.Select(i => i - p.MixDispenseOffset).ToArray();
                            }
                            else
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_mix_mode_invalid();
                                return _rs;
                            }
                            _tipsComp.CheckSafeMoveZ(tipNames, mixDispenseZs, out canMove, out blockedIndexes, out canLift, out height);
                            if (canMove)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                moveXy = this._tipsComp.MoveAbsZ(tipNames, mixDispenseZs, 100);
                            }
                            else if (canLift)
                            {
                                SetCurrentMoveTipNames(axComp.TipNames, true);
                                moveXy = this._tipsComp.MoveAbsZ(axComp.TipNames, height, 100);
                            }
                            else
                            {
                                _rs.AlarmInfo = AssemblyInfo.GetSystemMsg_mix_move_fail() + "," + AssemblyInfo.GetEnginMsg_invalid_arg_V2();
                                return _rs;
                            }
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Z_move_low_fail();  //alarm message z轴移动至极限位置失败
                                return _rs;
                            }
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                        }

                        #region ==========设置分液速度==========
                        //设置吐液速度
                        if (TipAccelerated != p.MixDispenseSpeed)
                        {
                            this.SetCurrentMoveAxisNames(null, true);
                            moveXy = _tipsComp.SetVelocity(tipNames, p.MixDispenseSpeed, p.StartSpeed, p.StopSpeed);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_set_aspirate_speed_fail();  //alarm message 设置吐液速度失败
                                return _rs;
                            }
                            TipAccelerated = p.MixDispenseSpeed;
                        }
                        #endregion ==========设置分液速度==========

                        this.SetCurrentMoveAxisNames(null, true);
                        // Pushes back the same MixVolume from each tip that was drawn in this
                        // cycle.
                        moveXy = this._tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(p.MixVolume, tipAxisNames.Count()).ToArray(), null, false);//分液
                        if (!moveXy)
                        {
                            _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_mix_dispense_fail();
                            return _rs;
                        }
                        if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                        {
                            return _rs;
                        }
                    }
                    #region ==========设置速度==========
                    this.SetCurrentMoveAxisNames(null, true);
                    // Restores the normal dispense velocity after the last mix cycle.
                    moveXy = _tipsComp.SetVelocity(tipNames, p.DispenseSpeed, p.StartSpeed, p.StopSpeed);
                    if (!moveXy)
                    {
                        _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_set_tip_speed_fail();  //alarm message 设置枪头速度失败
                        return _rs;
                    }
                    #endregion ==========设置速度==========
                }
                #endregion ==========枪头移动到设定位置并反复吸液、吐液==========

                #region ==========个性化孔检测==========
                if (p.IsCheck)
                {
                    // Moves the tips to their dispense heights plus CheckOffset at CheckSpeed.
                    // When only a lift is allowed, every arm tip goes to the returned heights at
                    // CheckSpeed instead.
                    _tipsComp.CheckSafeMoveZ(tipNames, p.DispenseZs.Select(x => x + p.CheckOffset).ToArray(), out canMove, out blockedIndexes, out canLift, out height);
                    if (canMove)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        moveXy = this._tipsComp.MoveAbsZ(tipNames, p.DispenseZs.Select(x => x + p.CheckOffset).ToArray(), (int)p.CheckSpeed);
                    }
                    else if (canLift)
                    {
                        SetCurrentMoveTipNames(axComp.TipNames, true);
                        moveXy = this._tipsComp.MoveAbsZ(axComp.TipNames, height, (int)p.CheckSpeed);
                    }
                    else
                    {
                        _rs.AlarmInfo = AssemblyInfo.GetSystemMsg_check_raise_fail() + "," + AssemblyInfo.GetEnginMsg_invalid_arg_V2();
                        return _rs;
                    }
                    if (!moveXy)
                    {
                        _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_check_raise_fail();
                        return _rs;
                    }
                    if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                    {
                        return _rs;
                    }

                    // The wall touch is a relative move of CheckDistance, a CheckDelay millisecond
                    // wait, then the same distance back. For example, direction 3 with distance
                    // 1.5 moves Y +1.5 and then -1.5. An unknown direction makes no move and
                    // raises no error.
                    switch (p.CheckDirection)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axComp.XAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.XAxis, p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_X_move_fail();  //alarm message x轴移动至极限位置失败
                                return _rs;
                            }
                            Thread.Sleep(p.CheckDelay);
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            SetCurrentMoveAxisNames(new string[] { axComp.XAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.XAxis, -p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_X_home_fail();  //alarm message x轴回零失败
                                return _rs;
                            }
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axComp.XAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.XAxis, -p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_X_move_fail();  //alarm message x轴移动至极限位置失败
                                return _rs;
                            }
                            Thread.Sleep(p.CheckDelay);
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            SetCurrentMoveAxisNames(new string[] { axComp.XAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.XAxis, p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_X_home_fail();  //alarm message x轴回零失败
                                return _rs;
                            }
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { axComp.YAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.YAxis, p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Y_move_fail();  //alarm message y轴移动至极限位置失败
                                return _rs;
                            }
                            Thread.Sleep(p.CheckDelay);
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            SetCurrentMoveAxisNames(new string[] { axComp.YAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.YAxis, -p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Y_home_fail();  //alarm message y轴回零失败
                                return _rs;
                            }
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { axComp.YAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.YAxis, -p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Y_move_fail();  //alarm message y轴移动至极限位置失败
                                return _rs;
                            }
                            Thread.Sleep(p.CheckDelay);
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            SetCurrentMoveAxisNames(new string[] { axComp.YAxis }, true);
                            moveXy = this._axesComp.MoveReal(axComp.YAxis, p.CheckDistance, (int)p.CheckSpeed, true);
                            if (!moveXy)
                            {
                                _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_Y_home_fail();  //alarm message y轴回零失败
                                return _rs;
                            }
                            if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                            {
                                return _rs;
                            }
                            break;
                    }
                }
                #endregion ==========个性化孔检测==========

                // Final lift of the selected tips to SafeZ. When only a lift is allowed, every tip
                // on the arm is raised to SafeZ instead.
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(p.SafeZ, tipNames.Count()).ToArray(), out canMove, out blockedIndexes, out canLift, out height);
                if (canMove)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    moveXy = this._tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(p.SafeZ, tipNames.Count()).ToArray(), 100);
                }
                else if (canLift)
                {
                    SetCurrentMoveTipNames(axComp.TipNames, true);
                    moveXy = this._tipsComp.MoveAbsZ(axComp.TipNames, Enumerable.Repeat(p.SafeZ, axComp.TipNames.Length).ToArray(), 100);
                }
                else
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_raise_fail();
                    return _rs;
                }
                if (!moveXy)
                {
                    _rs.AlarmInfo = (string)AssemblyInfo.GetSystemMsg_raise_fail();
                    return _rs;
                }
                if (!this.CheckAndResponseInterruptSignal(_rs, out _rs))
                {
                    return _rs;
                }

                // The failure check just above returns on false, so moveXy is true here and the
                // result becomes Success with NO_ALARM.
                _rs.Result = moveXy ? ResultType.Success : ResultType.Fail;
                if (moveXy) _rs.AlarmCode = AlarmCodeType.NO_ALARM;
                return _rs;
            }
            catch (Exception ex)
            {
                // The exception text becomes the alarm, and Result keeps the value it already had.
                _rs.AlarmInfo = ex.ToString();
                return _rs;
            }
            finally
            {
                //取消后台任务
                cts.Cancel();
                // Waits for the cancelled monitor to end. Errors from the wait, such as the
                // cancellation of a task that never started, are swallowed so they do not replace
                // the result.
                try
                {
                    if (DispenseTask != null) DispenseTask.Wait();
                }
                catch (Exception) { }
                // Logs the final result on every path, including early returns and exceptions.
                this.log.Debug("Dispense():result = " + JsonConvert.SerializeObject(_rs));
            }
        }

    }
}
