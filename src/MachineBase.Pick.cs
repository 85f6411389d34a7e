/*
 * Runs one pick. It checks the machine state and the requested positions, then starts a background
 * interrupt watcher. After that it drives a fixed sequence of blocking axis, tip and gripper moves
 * chosen by Model: park axes, open the gripper, bring Z back to YusGoDownPos, place Y/Y2 and the
 * option axis, lower Z to XusAngle, close to a computed thickness and raise Z again. Nearly every
 * move is followed by CheckAndResponseInterruptSignal, and a failed move or an interrupt returns
 * the shared result early. The result starts as Fail and becomes Success only at the end of the
 * try, where isGriped is also set. The finally block cancels and joins the watcher and logs the
 * outcome on every exit.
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

        /// <summary>
        /// 取料
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Pick(GripTransportMParam param)
        {
            // Runs before the default result is built, because that result and every alarm text
            // below go through DevelopCaption.
            SetLanguage();
            // The result starts as Fail with a cancel caption. Each early return keeps Fail and
            // only adds AlarmInfo, and Success is assigned in one place at the end of the try. Any
            // path that leaves the try some other way therefore reports failure. Interrupt and
            // range checks can swap in their own result object through their out parameter.
            HxResult result = new HxResult() { Information = DevelopCaption("操作被取消"), Result = ResultType.Fail };
            // Holds the outcome of the most recent blocking move. Every step overwrites it and
            // tests it at once, so it never carries a stale value from an earlier step into a
            // later decision.
            bool isMoveOk = false;
            // Passed by ref to each CheckObjectInHand call. A sensor check counts as passed only
            // when both the call's return value and this flag are true; either one false ends the
            // pick.
            bool isOn = false;
            // Stays null until all validation has passed and the watcher is started. Validation
            // failures therefore reach the finally block with nothing to wait on, which is why the
            // null test there is needed.
            Task waitInterruptSignalTask = null;
            // One token source per call. The finally block cancels it on every exit, which is the
            // only stop signal handed to the watcher task started after the range checks.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            // Shared class field, reset to None at the start of each pick before the watcher task
            // is created.
            currentInterruptCammand = InterruptCammand.None;
            // The full request is serialized to JSON on entry; the matching leave entry with the
            // final result is written in the finally block, so each call leaves a paired log
            // record.
            WriteLog("Pick enter = " + JsonConvert.SerializeObject(param));
            // Decides how Z comes back after the gripper closes. If XusAngle - 20 > 20 (XusAngle
            // above 40), Z first moves 20 back from the pick depth at half speed, then returns to
            // YusGoDownPos at full speed. Otherwise it makes a single half-speed move straight to
            // YusGoDownPos. Example: XusAngle 50 gives a stop at 30, then YusGoDownPos; XusAngle
            // 35 gives 15, not above 20, so one slow move.
            float offsetParam = 20f;
            try
            {
                // The Lite model has no pick sequence here. It returns Fail at once, before any
                // connection or homing gate is checked.
                if (this.Model == ModelType.Lite)
                {
                    result.AlarmInfo = DevelopCaption("Lite机型不执行取料");
                    return result;
                }
                // The gates run in a fixed order: connection, initialization, homing, emergency
                // stop. The first one that fails sets its message and returns before any axis set
                // or gripper is looked up.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = DevelopCaption("初始化失败") + GetUnInitializedMessage();
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = DevelopCaption("没有回零") + GetNotHomedMessage();
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = DevelopCaption("急停") + GetAlarmEmergencyStopMessage();
                    return result;
                }
                // Axis component 1 supplies the axis set whose names are used by every branch
                // below. The null check covers only a missing component; an object of another type
                // would make the cast throw, and the catch block would report that.
                var yusAxisSet = (AxisSet)this._axesComp.Componet(1);
                if (yusAxisSet == null)
                {
                    result.AlarmInfo = DevelopCaption("Yus轴集为空") + GetGripTransportConfigMessage();
                    return result;
                }
                // Axis component 2 is read only by the X1 branch, which parks this set's X axis as
                // well as the first set's.
                var yus音AxisSet = (AxisSet)this._axesComp.Componet(2);
                if (yus音AxisSet == null)
                {
                    result.AlarmInfo = DevelopCaption("Yus轴集为空") + GetGripTransportConfigMessage();
                    return result;
                }
                // Requires YusGoDownPos not to exceed XusAngle, because every branch moves Z from
                // YusGoDownPos to XusAngle to pick and back again; equal values pass. Example:
                // YusGoDownPos 10 with XusAngle 60 passes, while 70 with 60 is rejected.
                if (param.YusGoDownPos > param.XusAngle)
                {
                    result.AlarmInfo = DevelopCaption("Yus步进量大于Xus角度") + GetGripTransportConfigMessage();
                    return result;
                }
                // Gripper-side targets: the closing position and, for option grippers, the option
                // axis position. They are range-checked before anything moves.
                List<AxisPos> axisPoses = new List<AxisPos>();
                // The gripper is looked up by the axis set's GripperName. Its Thickness, offsets,
                // switch positions and max positions feed every target computed below.
                var gripper = (HXGripper)_grippersComp.Componet(yusAxisSet.GripperName);
                // The closing target. OpenClip below 3 bases it on Thickness; 3 or more bases it
                // on MaxBladingPosition. GripperOpenClipOffset and twice ThicknessOffset are then
                // subtracted. Example: Thickness 10, GripperOpenClipOffset 1, ThicknessOffset 0.5
                // gives 10 - 1 - 1 = 8.
                float yusSafePos = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset - param.ThicknessOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset - param.ThicknessOffset * 2;
                axisPoses.Add(new AxisPos(yusAxisSet.GripperAxisName, yusSafePos));
                if (gripper.IsOptionGripTransport)
                {
                    // QusMoveSpace is range-checked only when IsOptionGripTransport is set on the
                    // gripper.
                    axisPoses.Add(new AxisPos(yusAxisSet.OptionAxisName, param.QusMoveSpace));
                }
                // On failure the checker's out value replaces result and is returned as it stands;
                // on success result carries on into the motion steps.
                if (!CheckGripperPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }
                // Y, Y2 and both Z targets (the pick depth XusAngle and the travel height
                // YusGoDownPos) are checked together, the two Z entries sharing the same axis
                // name.
                var axisPoses2 = new List<AxisPos>();
                axisPoses2.Add(new AxisPos(yusAxisSet.Y_AxisName, param.YusMoveSpace));
                axisPoses2.Add(new AxisPos(yusAxisSet.Y2_AxisName, param.Yus音MoveSpace));
                axisPoses2.Add(new AxisPos(yusAxisSet.Z_AxisName, param.XusAngle));
                axisPoses2.Add(new AxisPos(yusAxisSet.Z_AxisName, param.YusGoDownPos));
                if (!CheckAxisPosIsInRange(axisPoses2, result, out result))
                {
                    return result;
                }
                //等待中断信号
                waitInterruptSignalTask = Task.Factory.StartNew(() => WaitInterruptSignal(tokenSource.Token), tokenSource.Token);
                // The interrupt watcher is running from here on, and each model branch below is a
                // self-contained sequence. X1 parks both X axes, opens, brings Z back, places Y/Y2
                // and the option axis, lowers, closes and raises. X1 makes no object-in-hand
                // sensor checks.
                if (this.Model == ModelType.X1)
                {
                    // X is sent to 0 only when its reading is positive and passes the 0.01 DAbs
                    // check; a zero or negative reading leaves it where it is. First throws if the
                    // set's X axis name is not among Axes, which ends in the catch block.
                    float curX = this._axesComp.Axes.First(t => t.Name == yusAxisSet.X_AxisName).GetActualPosition();
                    if (curX > 0 && curX.DAbs() > 0.01)
                    {
                        // Each axis move is announced with SetCurrentMoveAxisNames naming exactly
                        // the axes about to move. Gripper axes use
                        // SetCurrentMoveAxisNamesOfGripper and tips use SetCurrentMoveTipNames; a
                        // new step should keep this pairing.
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.X_AxisName }, true);
                        // A blocking absolute move to 0. Velocity is cast to int, so a value such
                        // as 12.9 is truncated to 12; false from the call fails the pick with the
                        // stored alarm.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.X_AxisName, 0, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Yus轴运动失败");
                            return result;
                        }
                        // After every successful move, the interrupt check may replace result with
                        // its own and end the pick here. The finally block still cancels the
                        // watcher and writes the log.
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // The second axis set's X axis gets the same positive-reading rule and the
                    // same blocking move to 0.
                    float curX2 = this._axesComp.Axes.First(t => t.Name == yus音AxisSet.X_AxisName).GetActualPosition();
                    if (curX2 > 0 && curX2.DAbs() > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { yus音AxisSet.X_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yus音AxisSet.X_AxisName, 0, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Yus轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    //张开取料器
                    var gripperAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                    float curThickness = gripperAxis.GetActualPosition();
                    // The opening target uses the same base as the closing target but adds twice
                    // ThicknessOpenOffset. Example: Thickness 10, GripperOpenClipOffset 1,
                    // ThicknessOpenOffset 2 gives 10 - 1 + 4 = 13, against a closing target of 8,
                    // so the gripper opens 5 wider than it will close.
                    float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                    // The open move is skipped when the clamp already reads within 0.1 of the
                    // target, so repeated picks with an open gripper make no extra move.
                    if ((curThickness - thicknessMve).DAbs() > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                        // The open uses 100 in the fourth argument slot; the closing move later
                        // fills the same slot with ReferenceAxisPosition.
                        isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("张开机械手失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // Z is brought to YusGoDownPos only when it reads greater than it by more than
                    // 0.01. A reading at or below YusGoDownPos is left untouched, so the Y moves
                    // start with Z no further toward XusAngle than YusGoDownPos.
                    float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                    if (curYus > param.YusGoDownPos)
                    {
                        if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    // Y and Y2 go to YusMoveSpace and Yus音MoveSpace in one blocking call, so both
                    // are in place before the option axis moves.
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // The option axis uses QusVelocity, not Velocity. It moves after Y/Y2 in this
                    // model, whichever side of the switch position it starts on.
                    SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                    isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("移动gripper失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //下降
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                    // Z goes to XusAngle, the pick depth, only after the gripper is open and Y/Y2
                    // and the option axis are in place.
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle, (int)param.Velocity, true, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //关gripper
                    SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                    // Closes to the target computed at the start, passing ReferenceAxisPosition in
                    // the slot where the open step passes 100. X1 does not reject a zero
                    // ReferenceAxisPosition here.
                    isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, yusSafePos, (int)param.Velocity, param.ReferenceAxisPosition, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // The two-stage raise, taken when XusAngle exceeds twice offsetParam; both
                    // stages are followed by an interrupt check.
                    if (param.XusAngle - offsetParam > offsetParam)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle - offsetParam, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // The single-stage raise goes straight to YusGoDownPos at half speed; for
                        // example, Velocity 30 becomes (int)15.0 = 15.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                else if (this.Model == ModelType.Choice)
                {
                    //设置偏移量不小于0
                    if (param.ReferenceAxisPosition == 0)
                    {
                        // Only exactly zero is rejected; a negative ReferenceAxisPosition passes
                        // this check and reaches the closing move.
                        result.AlarmInfo = DevelopCaption("设置偏移量必须大于0，无法执行取料。" + ConfigureInformationModificationRuleMessage());
                        return result;
                    }
                    // Sensor check before motion, with false as the second argument; the check
                    // after the pick passes true. The pick fails here unless both the return value
                    // and isOn are true.
                    bool is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, false, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                    // Every name in AllAxisNames is resolved to an axis; First throws for a
                    // missing name and the pick ends in the catch block with that exception's
                    // text.
                    var noneAxisNames = yusAxisSet.AllAxisNames.Select(e => this._axesComp.Axes.First(t => t.Name == e)).ToList();
                    // Only homed axes are sent to 0, together in one call with one zero per axis.
                    // Unhomed axes are left in place, and if none is homed the park step is
                    // skipped entirely.
                    var haveAxisNames = noneAxisNames.FindAll(t => t.IsHomed == true);
                    if (haveAxisNames.Count > 0)
                    {
                        SetCurrentMoveAxisNames(haveAxisNames.Select(t => t.Name), true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(haveAxisNames.Select(t => t.Name), Enumerable.Repeat(0f, haveAxisNames.Count).ToArray(), (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Yus轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    //检测爪子是开或者合
                    var gripperAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.OptionAxisName);
                    // Tells whether the option axis currently sits on the out side of
                    // OptionSwitchPosition. For GripperType.Out that side is below the switch
                    // position, for other types above it. Example: type Out, switch 50, reading 30
                    // gives true; type other with the same numbers gives false.
                    bool isClipTymAxisOut = gripper.Type == GripperType.Out ? gripperAxis.GetActualPosition() < gripper.OptionSwitchPosition : gripperAxis.GetActualPosition() > gripper.OptionSwitchPosition;
                    // The same side test applied to the target QusMoveSpace. Current and target
                    // together select one of four orders: entering the out side, leaving it,
                    // staying on it, or never on it.
                    bool isClipTymAxisOut2 = gripper.Type == GripperType.Out ? param.QusMoveSpace < gripper.OptionSwitchPosition : param.QusMoveSpace > gripper.OptionSwitchPosition;
                    // Entering the out side. Z2 is placed for Y2's target side, the gripper opens,
                    // Z comes back, Y/Y2 move first and the option axis last.
                    if (!isClipTymAxisOut && isClipTymAxisOut2)
                    {
                        // Yus音MoveSpace above MvAxisMaxPosition is rejected before any Z2 or
                        // gripper motion; equal values pass.
                        if (param.Yus音MoveSpace > gripper.MvAxisMaxPosition)
                        {
                            result.AlarmInfo = DevelopCaption("取料位置超出范围");
                            return result;
                        }
                        var z2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Z2_AxisName);
                        // Z2's target depends on which side of Y2SwitchPosition the Y2 target
                        // lies. Above it, Z2 goes to 0; at or below it, Z2 goes to 20 short of its
                        // SoftLimitMax. Example: SoftLimitMax 120 gives 100.
                        float z2Pos = param.Yus音MoveSpace > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                        // Z2 is moved only when it is more than 0.01 from that target.
                        if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // Z returns to YusGoDownPos only when it reads more than 0.01 beyond it,
                        // before Y/Y2 travel.
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // In this case Y/Y2 reach their targets before the option axis crosses
                        // onto the out side.
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // The option axis moves last in this case, after Y/Y2 are already in
                        // place.
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                        isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("移动gripper失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else if (isClipTymAxisOut && !isClipTymAxisOut2)
                    {
                        // The same MvAxisMaxPosition limit on Yus音MoveSpace as in the entering
                        // case, checked before any motion.
                        if (param.Yus音MoveSpace > gripper.MvAxisMaxPosition)
                        {
                            result.AlarmInfo = DevelopCaption("取料位置超出范围");
                            return result;
                        }
                        var z2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Z2_AxisName);
                        var y2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Y2_AxisName);
                        // Example: Y2SwitchPosition 200, Y2 reading 250 gives a Z2 target of 0; a
                        // reading of 150 gives SoftLimitMax - 20.
                        float z2Pos = y2Axis.GetActualPosition() > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                        if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // The option axis leaves the out side here, while Y/Y2 are still at their
                        // old positions.
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                        isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("移动gripper失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // Y/Y2 move only after the option axis has reached QusMoveSpace.
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else if (isClipTymAxisOut && isClipTymAxisOut2)
                    {
                        var z2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Z2_AxisName);
                        var y2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Y2_AxisName);
                        // Z2 is first placed for Y2's current side; if Y2 crosses, it is placed
                        // again after Y/Y2 arrive.
                        float z2Pos = y2Axis.GetActualPosition() > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                        // Example with Y2SwitchPosition 200: reading 250 and target 150 give true
                        // XOR false, so true; reading 250 and target 260 give false.
                        bool isY2SideChange = y2Axis.GetActualPosition() > gripper.Y2SwitchPosition ^ param.Yus音MoveSpace > gripper.Y2SwitchPosition;
                        if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        // The gripper opens as in the other cases before Z comes back and anything
                        // crosses.
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // Z comes back to YusGoDownPos only when it reads more than 0.01 beyond
                        // it.
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // When Y2 crosses sides, the option axis first goes to its SoftLimitMin.
                        // Then Y/Y2 move, Z2 is placed again for the new side, and finally the
                        // option axis goes to QusMoveSpace.
                        if (isY2SideChange)
                        {
                            // The MvAxisMaxPosition limit is checked only inside the side-change
                            // path of this case.
                            if (param.Yus音MoveSpace > gripper.MvAxisMaxPosition)
                            {
                                result.AlarmInfo = DevelopCaption("取料位置超出范围");
                                return result;
                            }
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                            // gripperAxis is the option axis found before the side tests, so this
                            // target is that axis's own soft lower limit.
                            isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, gripperAxis.SoftLimitMin, (int)param.QusVelocity, 0, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("移动gripper失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            // Y/Y2 move while the option axis is held at SoftLimitMin.
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            // Recomputed from the Y2 target now that Y2 has arrived on its new
                            // side. Example: Y2SwitchPosition 200 and Yus音MoveSpace 250 give 0.
                            z2Pos = param.Yus音MoveSpace > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                            if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            // Only after Z2 is placed for the new side does the option axis return
                            // to QusMoveSpace.
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                            isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("移动gripper失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        else
                        {
                            // Without a side change, the option axis goes straight to
                            // QusMoveSpace, then Y/Y2 move, with no second Z2 move.
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                            isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("移动gripper失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    else
                    {
                        // Neither on the out side now nor at the target. The pick is rejected only
                        // when both YusMoveSpace exceeds YAxisMaxPosition and Yus音MoveSpace
                        // exceeds MvAxisMaxPosition; one alone passes. This case makes no Z2 move.
                        if (param.YusMoveSpace > gripper.YAxisMaxPosition && param.Yus音MoveSpace > gripper.MvAxisMaxPosition)
                        {
                            result.AlarmInfo = DevelopCaption("取料位置超出范围");
                            return result;
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // Z comes back to YusGoDownPos when it reads past it by more than 0.01.
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // The option axis moves before Y/Y2 in this case.
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                        isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("移动gripper失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // Y/Y2 move last before the descent.
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    //Z轴下降
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                    // All four cases join here. Z descends to XusAngle only after Y/Y2 and the
                    // option axis are in place.
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle, (int)param.Velocity, true, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    //夹爪关闭厚度
                    SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                    // The close passes ReferenceAxisPosition, which was required to be nonzero at
                    // the start of this branch.
                    isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, yusSafePos, (int)param.Velocity, param.ReferenceAxisPosition, 60);

                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("爪子关闭失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // The raise uses the same offsetParam rule as the other models.
                    if (param.XusAngle - offsetParam > offsetParam)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle - offsetParam, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // The second stage returns Z to YusGoDownPos at full speed.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // The single-stage raise to YusGoDownPos runs at half speed.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y轴运动失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // The post-pick sensor check passes true as its second argument. A pick whose
                    // every move succeeded still fails here unless both the return value and isOn
                    // are true.
                    is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, true, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                }
                else if (this.Model == ModelType.Choice_SH)
                {
                    //设置偏移量不小于0
                    if (param.ReferenceAxisPosition == 0)
                    {
                        // As in Choice, only an exact zero ReferenceAxisPosition is rejected.
                        result.AlarmInfo = DevelopCaption("设置偏移量必须大于0，无法执行取料。" + ConfigureInformationModificationRuleMessage());
                        return result;
                    }
                    // Sensor check before motion, with false as the second argument and both
                    // outcomes required true.
                    bool is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, false, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                    var noneAxisNames = yusAxisSet.AllAxisNames.Select(e => this._axesComp.Axes.First(t => t.Name == e)).ToList();
                    var haveAxisNames = noneAxisNames.FindAll(t => t.IsHomed == true);
                    // If any axis of the set is homed, every tip in TipAxis is sent to 0 through
                    // the tips component, one zero per entry and 100 as the last argument. The
                    // homed axes themselves are not moved in this model.
                    if (haveAxisNames.Count > 0)
                    {
                        SetCurrentMoveTipNames(new[] { yusAxisSet.TipAxis }, true);
                        isMoveOk = this._tipsComp.MoveAbsZ(yusAxisSet.TipAxis, Enumerable.Repeat(0f, yusAxisSet.TipAxis.Length).ToArray(), 100);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Yus轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    float currentYynAngle = 9;//专案座开始抓取角度
                    // The DyyTip tip's reading is compared with the fixed value above; a move is
                    // made only when they differ by more than 0.01.
                    float currentYnAngle = this._tipsComp.Tip(yusAxisSet.DyyTip).GetActualPosition();
                    if ((currentYnAngle - currentYynAngle).DAbs() > 0.01)
                    {
                        // This MoveAbsZ overload takes a single value and 100, without a list of
                        // tip names.
                        isMoveOk = this._tipsComp.MoveAbsZ(currentYynAngle, 100);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    //检测爪子是开或者合
                    var gripperAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.OptionAxisName);
                    // The same option-axis side test as in Choice, reading the option axis found
                    // just above.
                    bool isClipTymAxisOut = gripper.Type == GripperType.Out ? gripperAxis.GetActualPosition() < gripper.OptionSwitchPosition : gripperAxis.GetActualPosition() > gripper.OptionSwitchPosition;
                    bool isClipTymAxisOut2 = gripper.Type == GripperType.Out ? param.QusMoveSpace < gripper.OptionSwitchPosition : param.QusMoveSpace > gripper.OptionSwitchPosition;
                    // Entering the out side. Unlike Choice there is no MvAxisMaxPosition
                    // rejection; instead Y and Y2 are pulled back to their max positions if beyond
                    // them, and the option axis moves before the final Y/Y2 move.
                    if (!isClipTymAxisOut && isClipTymAxisOut2)
                    {
                        var z2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Z2_AxisName);
                        // Z2's target follows Y2's target side: 0 above Y2SwitchPosition,
                        // otherwise SoftLimitMax - 20.
                        float z2Pos = param.Yus音MoveSpace > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                        if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        // The gripper opens unless it already reads within 0.1 of the opening
                        // target.
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // Z comes back to YusGoDownPos when it reads past it by more than 0.01.
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        var yAxis = this._axesComp.Axis(yusAxisSet.Y_AxisName);
                        var y2Axis = this._axesComp.Axis(yusAxisSet.Y2_AxisName);
                        // An axis counts as over only when it reads more than 0.01 past its max
                        // position. Example: YAxisMaxPosition 300 with reading 300.005 is not
                        // over; 300.5 is.
                        bool isYOver = yAxis.GetActualPosition() - gripper.YAxisMaxPosition > 0.01f;
                        bool isY2Over = y2Axis.GetActualPosition() - gripper.Y2AxisMaxPosition > 0.01f;
                        if (isYOver || isY2Over)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            // Only an over axis moves, to its max; the other axis gets its own
                            // current reading as target and so stays put. The speed argument is
                            // 100, not Velocity.
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, isYOver ? gripper.YAxisMaxPosition : yAxis.GetActualPosition(), isY2Over ? gripper.Y2AxisMaxPosition : y2Axis.GetActualPosition(), 100, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // The option axis moves after any pull-back and before Y/Y2 travel to
                        // their targets.
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                        isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("移动gripper失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        // Y/Y2 reach YusMoveSpace and Yus音MoveSpace last, after the option axis is
                        // in place.
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else if (isClipTymAxisOut && !isClipTymAxisOut2)
                    {
                        var z2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Z2_AxisName);
                        var y2AxisNow = _axesComp.Axes.First(t => t.Name == yusAxisSet.Y2_AxisName);
                        float z2Pos = y2AxisNow.GetActualPosition() > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                        if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // The same pull-back to YAxisMaxPosition and Y2AxisMaxPosition, moving
                        // only the axis that is more than 0.01 over.
                        var yAxis = this._axesComp.Axis(yusAxisSet.Y_AxisName);
                        var y2Axis = this._axesComp.Axis(yusAxisSet.Y2_AxisName);
                        bool isYOver = yAxis.GetActualPosition() - gripper.YAxisMaxPosition > 0.01f;
                        bool isY2Over = y2Axis.GetActualPosition() - gripper.Y2AxisMaxPosition > 0.01f;
                        if (isYOver || isY2Over)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, isYOver ? gripper.YAxisMaxPosition : yAxis.GetActualPosition(), isY2Over ? gripper.Y2AxisMaxPosition : y2Axis.GetActualPosition(), 100, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // The option axis moves to QusMoveSpace with QusVelocity.
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                        isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("移动gripper失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else if (isClipTymAxisOut && isClipTymAxisOut2)
                    {
                        var z2Axis = _axesComp.Axes.First(t => t.Name == yusAxisSet.Z2_AxisName);
                        var y2AxisNow = _axesComp.Axes.First(t => t.Name == yusAxisSet.Y2_AxisName);
                        float z2Pos = y2AxisNow.GetActualPosition() > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                        // Example with Y2SwitchPosition 200: reading 150 and target 250 give false
                        // XOR true, so true.
                        bool isY2SideChange = y2AxisNow.GetActualPosition() > gripper.Y2SwitchPosition ^ param.Yus音MoveSpace > gripper.Y2SwitchPosition;
                        if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // On a side change the order is: pull Y/Y2 back if over, move the option
                        // axis to its SoftLimitMin, move Y/Y2, place Z2 again for the new side,
                        // then move the option axis to QusMoveSpace.
                        if (isY2SideChange)
                        {
                            var yAxis = this._axesComp.Axis(yusAxisSet.Y_AxisName);
                            var y2Axis = this._axesComp.Axis(yusAxisSet.Y2_AxisName);
                            bool isYOver = yAxis.GetActualPosition() - gripper.YAxisMaxPosition > 0.01f;
                            bool isY2Over = y2Axis.GetActualPosition() - gripper.Y2AxisMaxPosition > 0.01f;
                            if (isYOver || isY2Over)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, isYOver ? gripper.YAxisMaxPosition : yAxis.GetActualPosition(), isY2Over ? gripper.Y2AxisMaxPosition : y2Axis.GetActualPosition(), 100, true);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                            // gripperAxis is still the option axis from the side test, so this
                            // target is its soft lower limit.
                            isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, gripperAxis.SoftLimitMin, (int)param.QusVelocity, 0, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("移动gripper失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            // Recomputed from the Y2 target now that Y2 stands on its new side.
                            z2Pos = param.Yus音MoveSpace > gripper.Y2SwitchPosition ? 0 : z2Axis.SoftLimitMax - 20f;
                            if ((z2Axis.GetActualPosition() - z2Pos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z2_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z2_AxisName, z2Pos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                            isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("移动gripper失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        else
                        {
                            // Without a side change: option axis first, then Y/Y2, with no
                            // pull-back and no second Z2 move.
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                            isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("移动gripper失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    else
                    {
                        //张开取料器
                        var clipAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                        // Neither on the out side now nor at the target. This case has no range
                        // rejection; the gripper opens, Z comes back, Y/Y2 are pulled back if
                        // over, then the option axis and Y/Y2 move.
                        float curThickness = clipAxis.GetActualPosition();
                        float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                        if ((curThickness - thicknessMve).DAbs() > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                            isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("张开机械手失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                        if (curYus > param.YusGoDownPos)
                        {
                            if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                            {
                                SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                                isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                                if (!isMoveOk)
                                {
                                    result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        var yAxis = this._axesComp.Axis(yusAxisSet.Y_AxisName);
                        var y2Axis = this._axesComp.Axis(yusAxisSet.Y2_AxisName);
                        // The same over test: more than 0.01 past the gripper's max position for
                        // that axis.
                        bool isYOver = yAxis.GetActualPosition() - gripper.YAxisMaxPosition > 0.01f;
                        bool isY2Over = y2Axis.GetActualPosition() - gripper.Y2AxisMaxPosition > 0.01f;
                        if (isYOver || isY2Over)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, isYOver ? gripper.YAxisMaxPosition : yAxis.GetActualPosition(), isY2Over ? gripper.Y2AxisMaxPosition : y2Axis.GetActualPosition(), 100, true);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.OptionAxisName }, true);
                        isMoveOk = this._grippersComp.MoveOptionAbsSync(yusAxisSet.GripperName, param.QusMoveSpace, (int)param.QusVelocity, 0, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("移动gripper失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    //Z轴下降
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                    // All cases join here for the descent to XusAngle.
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle, (int)param.Velocity, true, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    //夹爪关闭厚度
                    SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                    // Closes to the computed thickness, passing the nonzero ReferenceAxisPosition.
                    isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, yusSafePos, (int)param.Velocity, param.ReferenceAxisPosition, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("爪子关闭失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    // The raise follows the same offsetParam rule as the other models.
                    if (param.XusAngle - offsetParam > offsetParam)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle - offsetParam, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // A single half-speed move when XusAngle is 40 or less.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Y轴运动失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // The post-pick sensor check passes true and requires both the return value
                    // and isOn.
                    is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, true, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                }
                else if (this.Model == ModelType.Lite_Choice)
                {
                    // Lite_Choice has no ReferenceAxisPosition gate, but the sensor check before
                    // motion is made and must pass.
                    bool is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, false, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                    // Only the first axis set's X axis is parked, under the same positive-reading
                    // rule as X1.
                    float curX = this._axesComp.Axes.First(t => t.Name == yusAxisSet.X_AxisName).GetActualPosition();
                    if (curX > 0 && curX.DAbs() > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.X_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.X_AxisName, 0, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Yus轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    //张开取料器
                    var gripperAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                    // The gripper opens unless it already reads within 0.1 of the opening target.
                    float curThickness = gripperAxis.GetActualPosition();
                    float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                    if ((curThickness - thicknessMve).DAbs() > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                        isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("张开机械手失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // Z comes back to YusGoDownPos when it reads past it by more than 0.01.
                    float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                    if (curYus > param.YusGoDownPos)
                    {
                        if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    // This model moves no option axis; Y/Y2 go straight to their targets.
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //下降
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                    // Descent to the pick depth XusAngle.
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle, (int)param.Velocity, true, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //关gripper
                    SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                    // Closes to the computed thickness with ReferenceAxisPosition in the fourth
                    // slot.
                    isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, yusSafePos, (int)param.Velocity, param.ReferenceAxisPosition, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // In the two-stage raise, the final move to YusGoDownPos goes straight on to
                    // the post-pick sensor check.
                    if (param.XusAngle - offsetParam > offsetParam)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle - offsetParam, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                    }
                    else
                    {
                        // The single-stage raise runs at half speed.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // The post-pick sensor check, second argument true; it must pass for the pick
                    // to succeed.
                    is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, true, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                }
                else if (this.Model == ModelType.T200)
                {
                    // T200 follows the same sequence as Lite_Choice: sensor check, park X, open,
                    // bring Z back, place Y/Y2, lower, close, raise and sensor check, with no
                    // option axis.
                    bool is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, false, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                    // X is parked only when its reading is positive and passes the 0.01 DAbs
                    // check.
                    float curX = this._axesComp.Axes.First(t => t.Name == yusAxisSet.X_AxisName).GetActualPosition();
                    if (curX > 0 && curX.DAbs() > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.X_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.X_AxisName, 0, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("Yus轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    //张开取料器
                    var gripperAxis = _grippersComp.Axes.First(t => t.Name == yusAxisSet.GripperAxisName);
                    float curThickness = gripperAxis.GetActualPosition();
                    // Opening target from OpenClip, Thickness or MaxBladingPosition and
                    // ThicknessOpenOffset, as in the other models.
                    float thicknessMve = param.OpenClip < 3 ? gripper.Thickness - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2 : gripper.MaxBladingPosition - gripper.GripperOpenClipOffset + param.ThicknessOpenOffset * 2;
                    if ((curThickness - thicknessMve).DAbs() > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                        isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, thicknessMve, (int)param.Velocity, 100, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("张开机械手失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // Z comes back to YusGoDownPos when it reads past it by more than 0.01.
                    float curYus = this._axesComp.Axes.First(t => t.Name == yusAxisSet.Z_AxisName).GetActualPosition();
                    if (curYus > param.YusGoDownPos)
                    {
                        if ((curYus - param.YusGoDownPos).DAbs() > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                            isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                            if (!isMoveOk)
                            {
                                result.AlarmInfo = DevelopCaption("Y轴运动失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName }, true);
                    // Y/Y2 move together in one blocking call.
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Y_AxisName, yusAxisSet.Y2_AxisName, param.YusMoveSpace, param.Yus音MoveSpace, (int)param.Velocity, true);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("Y、Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                    // Descent to XusAngle.
                    isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle, (int)param.Velocity, true, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveAxisNamesOfGripper(new[] { yusAxisSet.GripperAxisName }, true);
                    // Closes to the computed thickness.
                    isMoveOk = this._grippersComp.MoveSingleAbsSync(yusAxisSet.GripperName, yusSafePos, (int)param.Velocity, param.ReferenceAxisPosition, 60);
                    if (!isMoveOk)
                    {
                        result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // The raise follows the offsetParam rule.
                    if (param.XusAngle - offsetParam > offsetParam)
                    {
                        SetCurrentMoveAxisNames(new[] { yusAxisSet.Z_AxisName }, true);
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.XusAngle - offsetParam, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)param.Velocity, true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }
                    }
                    else
                    {
                        // Half-speed single raise.
                        isMoveOk = this._axesComp.MoveAbsSingleSync(yusAxisSet.Z_AxisName, param.YusGoDownPos, (int)(param.Velocity * 0.5f), true, 60);
                        if (!isMoveOk)
                        {
                            result.AlarmInfo = DevelopCaption("取料Z轴运动失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // The post-pick sensor check must pass before Success is set.
                    is取料 = this._grippersComp.CheckObjectInHand(yusAxisSet.GripperName, true, ref isOn, true);
                    if (!is取料 || !isOn)
                    {
                        result.AlarmInfo = DevelopCaption("取料检测传感器未ON");
                        return result;
                    }
                }
                // Reached after a model branch finishes, and also when Model matches none of the
                // branches above, in which case no motion has been made.
                result.Result = ResultType.Success;
                // isGriped is set only here, on success; failure paths leave it unchanged.
                this.isGriped = true;
                return result;
            }
            catch (Exception er)
            {
                // The whole exception text, stack trace included, becomes AlarmInfo. Result stays
                // Fail, since Success is only set at the end of the try.
                result.AlarmInfo = er.ToString();
                return result;
            }
            finally
            {
                // Cancelled before the wait so the watcher is signalled to stop. Without this, the
                // wait below could block for as long as the watcher keeps running.
                tokenSource.Cancel();
                // Wait rethrows a faulted or cancelled task as an AggregateException. If the token
                // is cancelled before the task starts, the task is cancelled and Wait throws. The
                // empty catch keeps any such error from replacing the method's return value and
                // lets the leave log be written.
                try
                {
                    // Null when the method returned during validation, before the watcher was
                    // created.
                    if (waitInterruptSignalTask != null)
                    {
                        //等待Task执行完毕
                        waitInterruptSignalTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                // Logs the result as it stands at exit, including any result swapped in by an
                // interrupt or range check, or the exception text from the catch.
                WriteLog("Pick leave = " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
