/*
 * Places an object that the arm's gripper is holding. It first checks connection, machine state,
 * release width and axis ranges, then confirms an object is in hand and brings the tip and pipette
 * axes to fixed positions. Next it moves Z, X/Y, a rotary axis and the gripper axis through one of
 * four sequences. The sequence is chosen by whether the gripper axis is now past SwitchPos and
 * whether the target GXPulse is. It then lowers Z to FinishByPass, releases to a width taken from
 * the open mode, queries the hand again and returns Z to SafeGap. A background task watches for an
 * interrupt command and cancels a shared token source, and after each move
 * CheckAndResponseInterruptSignal may end the call early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this override into its callers, so it keeps its
        /// own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult Place(GripTransportMParam param)
        {
            SetLanguage();

            // The result starts as a failure carrying the interrupt-move text. Each early return
            // in this method only fills AlarmInfo, so Success appears only if the method reaches
            // its last step.
            HxResult result = new HxResult();
            result.Information = MachineCoreResources.InterruptMove;
            result.Result = ResultType.Fail;

            // stepOk takes the outcome of each motion or check call and is tested right after it.
            // objectInHand is filled by reference by CheckObjectInHand, before and after the
            // release.
            bool stepOk = false;
            bool objectInHand = false;
            // It stays null when a check returns before the watcher starts, so the finally block
            // skips NoWaitTask for those early exits.
            Task taskInterrupt = null;
            // One token source is shared by the watcher task, which cancels it on an interrupt
            // command, and by CancelTask in the finally block, which ends the watcher however the
            // method exits.
            var cts = new CancellationTokenSource();
            // The watcher also writes this field, through its out argument. Clearing it here stops
            // a command left from an earlier call from applying to this one.
            currentInterruptCammand = InterruptCammand.None;

            // The whole parameter object is logged as JSON before any check, so rejected calls are
            // recorded as well.
            WriteLog("Place parameter: " + JsonConvert.SerializeObject(param));

            // This is the clearance of the fast intermediate Z stop above FinishByPass, used only
            // when GripDistance is zero. For FinishByPass 50 the arm first goes to 30 at full
            // speed, then on to 50 at half speed.
            float approachGap = 20f;

            // Exceptions below, such as First finding no matching axis or a failed cast to HXAxis,
            // are caught and their text goes into AlarmInfo. The finally block runs on every
            // return, the early ones included.
            try
            {
                #region Check
                // The machine must be connected, initialized, homed and not in emergency stop. The
                // conditions are tested in that order, and the first one that fails returns its
                // own alarm text before any motion.
                if (!Connected)
                {
                    // The connection alarm text comes from GetConnectInfo rather than a fixed
                    // resource string.
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = MachineCoreResources.DevicesNotInitialize;
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = MachineCoreResources.DeviceNotHome;
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = MachineCoreResources.DeviceEMGStoped;
                    return result;
                }
                #endregion

                //Check the axes movement range
                AxisSet armSet = _axesComp[1];
                // Index 1 of the axis component supplies the arm set. Every axis name, gripper
                // name and tip name used below comes from it, so a missing set ends the call.
                if (armSet == null)
                {
                    result.AlarmInfo = MachineCoreResources.NoThisDevice;
                    return result;
                }
                AxisSet axis = _axesComp[2];
                // The axis set at index 2 must also exist, or the call fails with NoThisDevice.
                if (axis == null)
                {
                    result.AlarmInfo = MachineCoreResources.NoThisDevice;
                    return result;
                }

                // The open widths, switch position, safe X/Y window, parking type, MinY and rotary
                // bypass used below all come from this gripper object.
                HXGripper gripper = _grippersComp.FindGripperByName(armSet.GripperName);

                // Picks the gripper axis that has the arm set's axis name and is not a
                // double-gripper axis. Its WZero0Pos caps the release width. First throws if
                // nothing matches, and the catch turns that into an alarm.
                HXAxis openAxis = _grippersComp.Axes.First(x => x.IsEnableDblGripper == false && x.Name == armSet.GripperAxisName);

                // OpenMode below 3 selects the first open width, anything from 3 up selects the
                // second, and OpenOffset counts twice. Example: FfirstOpenW 80, Z0P0 60,
                // OpenOffset 1.5 and OpenMode 1 give 80 - 60 + 3 = 23.
                float openWidth = param.OpenMode < 3f
                    ? (gripper.FfirstOpenW - gripper.Z0P0 + param.OpenOffset * 2f)
                    : (gripper.FsecondOpenW - gripper.Z0P0 + param.OpenOffset * 2f);

                // The release width must lie between 0 and WZero0Pos inclusive. With WZero0Pos 40,
                // a width of 23 passes, while 45 or -2 fail with GripperPosError followed by " M".
                if (openWidth < 0 || openWidth > openAxis.WZero0Pos)
                {
                    result.AlarmInfo = MachineCoreResources.GripperPosError + " M";
                    return result;
                }
                // SafeGap may equal FinishByPass but not exceed it. The steps below move Z back to
                // SafeGap whenever Z reads greater than SafeGap, and finally descend from SafeGap
                // to FinishByPass.
                if (param.SafeGap > param.FinishByPass)
                {
                    result.AlarmInfo = MachineCoreResources.GripperRangeError;
                    return result;
                }

                // GXPulse is range-checked only when the gripper is enabled. With a disabled
                // gripper the list stays empty and the gripper check has nothing to test.
                var axisPos = new List<AxisPos>();
                if (gripper.Enable) axisPos.Add(new AxisPos(armSet.GripperAxisName, param.GXPulse));

                // The helper takes the current result and hands back, through the out argument,
                // the result to return when the position is out of range.
                if (!CheckGripperPosIsInRange(axisPos, result, out result))
                    return result;

                // X is checked at GripDeckGap and Y at InResetOutGap. Z is checked twice, once at
                // the place depth FinishByPass and once at the retreat height SafeGap.
                var axesPos = new List<AxisPos>();
                axesPos.Add(new AxisPos(armSet.XAxisName, param.GripDeckGap));
                axesPos.Add(new AxisPos(armSet.YAxisName, param.InResetOutGap));
                axesPos.Add(new AxisPos(armSet.ZAxisName, param.FinishByPass));
                axesPos.Add(new AxisPos(armSet.ZAxisName, param.SafeGap));

                if (!CheckAxisPosIsInRange(axesPos, result, out result))
                    return result;

                #region Interrupt gripper motion According to CancellationTokenSource
                // The watcher starts only after every static check passes. Because cts.Token is
                // also passed to StartNew, the task does not run at all if the token is already
                // cancelled when it is scheduled.
                taskInterrupt = Task.Factory.StartNew(() =>
                {
                    // When WaitForInterruptCommand returns true, the command it reports is already
                    // in the shared field through the out argument, and cancelling the token
                    // signals the rest of the method.
                    if (WaitForInterruptCommand(cts.Token, out currentInterruptCammand))
                    {
                        cts.Cancel();
                    }
                }, cts.Token);
                #endregion

                //Check the gripper holds the object
                stepOk = _grippersComp.CheckObjectInHand(armSet.GripperName, true, ref objectInHand, true);
                // Placing needs an object in the gripper. The call fails if the query itself fails
                // or reports an empty hand, and at this point no axis has moved yet.
                if (!stepOk || !objectInHand)
                {
                    result.AlarmInfo = MachineCoreResources.ChkObjFail;
                    return result;
                }

                // Resolves every gripper axis the arm set names. The cast throws if an entry is
                // not an HXAxis, which ends the call through the catch.
                List<HXAxis> gripAxes = armSet.GripperAxisNames.Select(name => (HXAxis)_grippersComp[name]).ToList();
                List<HXAxis> zeroGripAxes = gripAxes.FindAll(x => x.ZeroOpenW.Equals(0));
                // When at least one of those axes has ZeroOpenW equal to 0, every tip of the arm
                // set is first driven to Z position 0 at speed 100.
                if (zeroGripAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(armSet.TipNames, true);
                    // One zero target is built per tip name; three tips give {0, 0, 0}.
                    stepOk = _tipsComp.MoveAbsZ(armSet.TipNames, Enumerable.Repeat(0.0f, armSet.TipNames.Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineCoreResources.PipMoveErr;
                        return result;
                    }

                    // After each move the same check runs: if an interrupt has been signalled,
                    // CheckAndResponseInterruptSignal supplies the result to return and the
                    // remaining steps are skipped.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                //To Locked position
                float lockPos = 9.0f;
                // The pipette axis is moved to the fixed lock position 9.0 only when its current
                // reading is more than 0.01 away. A reading of 8.995 causes no move.
                float pipPos = _tipsComp.GetAxis(armSet.PipAxisName).CurPos;
                if (Math.Abs(pipPos - lockPos) > 0.01)
                {
                    stepOk = _tipsComp.MoveAbsZ(lockPos, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineCoreResources.PipMoveErr;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }

                // Unlike openAxis, this lookup has no double-gripper filter and takes the first
                // axis with that name. Its current and safe positions decide the branch and the
                // parking moves.
                HXAxis gripAxis = _grippersComp.Axes.First(x => x.Name == armSet.GripperAxisName);
                // Beyond means past SwitchPos: below it for a horizontal parking axis, above it
                // for any other type. With SwitchPos 50 and a horizontal axis, a reading of 30 is
                // beyond and 70 is not.
                bool curBeyond = gripper.ParkingAxesType == Enums.ParkingAxisType.HorizontalAxis
                    ? gripAxis.CurPos < gripper.SwitchPos
                    : gripAxis.CurPos > gripper.SwitchPos;
                // The same test is applied to the requested gripper position. The pair of current
                // and target flags picks one of the four motion sequences that follow.
                bool targetBeyond = gripper.ParkingAxesType == Enums.ParkingAxisType.HorizontalAxis
                    ? param.GXPulse < gripper.SwitchPos
                    : param.GXPulse > gripper.SwitchPos;

                // First sequence, from the non-beyond side to the beyond side: retreat Z, pull X/Y
                // into the safe window and park the gripper, rotate, pre-position for the offset
                // destination, approach, and set the gripper to GXPulse.
                if (!curBeyond && targetBeyond)
                {
                    // The rotary target is 0 when the destination Y lies past MinY (greater than
                    // it, or smaller with IsReverseY), and WZero0Pos minus 20 otherwise. Example:
                    // IsReverseY false and MinY 100, so InResetOutGap 150 gives 0, while 80 with
                    // WZero0Pos 180 gives 160.
                    HXAxis rotaryAxis = _axesComp.Axes.First(x => x.Name == armSet.RotaryAxisName);
                    float rotaryTargPos = (IsReverseY ? param.InResetOutGap < gripper.MinY : param.InResetOutGap > gripper.MinY) ? 0f : rotaryAxis.WZero0Pos - 20f;
                    // Z is read once, before any move in this sequence, and only that reading
                    // decides the retreat.
                    float zPos = _axesComp.Axes.First(x => x.Name == armSet.ZAxisName).CurPos;

                    //Safe height
                    if (zPos > param.SafeGap && Math.Abs(zPos - param.SafeGap) > 0.01)
                    {
                        // Z moves to SafeGap only when it reads greater than SafeGap by more than
                        // 0.01. A Z already at or below SafeGap stays where it is.
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        // param.Speed is truncated to an integer for every move, so 12.7 becomes
                        // 12.
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.SafeGap, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.SafeHeightMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    //Pre position
                    HXAxis axisX = _axesComp[armSet.XAxisName];
                    HXAxis axisY = _axesComp[armSet.YAxisName];
                    // The current X/Y is tested against the gripper's safe window, with a 0.01
                    // margin on the upper limits. On the lower limits, any reading less than 0.01
                    // above the minimum also counts as under, so sitting exactly on SafeMinX
                    // triggers a move to SafeMinX.
                    bool overMaxX = axisX.CurPos - gripper.SafeMaxX > 0.01f;
                    bool overMaxY = axisY.CurPos - gripper.SafeMaxY > 0.01f;
                    bool underMinX = axisX.CurPos - gripper.SafeMinX < 0.01f;
                    bool underMinY = axisY.CurPos - gripper.SafeMinY < 0.01f;
                    if (overMaxX || overMaxY || underMinX || underMinY)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        // Each axis is clamped on its own, and the max limit takes priority over
                        // the min. With SafeMinX 10, SafeMaxX 200 and X at 250, X goes to 200,
                        // while a Y inside its window keeps its current reading. This pre-move
                        // runs at speed 100, not param.Speed.
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            overMaxX ? gripper.SafeMaxX : underMinX ? gripper.SafeMinX : axisX.CurPos,
                            overMaxY ? gripper.SafeMaxY : underMinY ? gripper.SafeMinY : axisY.CurPos,
                            100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;                         //Interrupt gripper motion X & Y

                        // In this sequence the gripper is parked at SafePos only after a clamp
                        // move, and only when it is more than 0.1 from SafePos.
                        if (Math.Abs(gripAxis.CurPos - gripAxis.SafePos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, gripAxis.SafePos, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperSafeMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }

                    //Rotate
                    if (Math.Abs(rotaryAxis.CurPos - rotaryTargPos) > 0.01)
                    {
                        // Rotation is skipped when the rotary axis already reads within 0.01 of
                        // the computed target.
                        SetCurrentMoveAxisNames(new string[] { armSet.RotaryAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.RotaryAxisName, rotaryTargPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The window is now tested against the destination including the offsets. For
                    // example, GripDeckGap 120 plus GripXPos 5 is compared as 125.
                    overMaxX = param.GripDeckGap + param.GripXPos - gripper.SafeMaxX > 0.01f;
                    overMaxY = param.InResetOutGap + param.GripZPos - gripper.SafeMaxY > 0.01f;
                    underMinX = param.GripDeckGap + param.GripXPos - gripper.SafeMinX < 0.01f;
                    underMinY = param.InResetOutGap + param.GripZPos - gripper.SafeMinY < 0.01f;
                    if (overMaxX || overMaxY || underMinX || underMinY)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        // When the destination falls outside the window, each axis goes to the
                        // limit it breaks or stays at its current reading. The gripper is then
                        // pre-positioned before the approach.
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            overMaxX ? gripper.SafeMaxX : underMinX ? gripper.SafeMinX : axisX.CurPos,
                            overMaxY ? gripper.SafeMaxY : underMinY ? gripper.SafeMinY : axisY.CurPos,
                            100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesPreMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // A non-zero GripWidth sends the gripper to GXPulse + GripWidth, for
                        // example 40 + 6 = 46. With GripWidth 0 it goes straight to GXPulse.
                        if (param.GripWidth != 0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperPreMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperPreMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }

                    // A non-zero GripXPos or GripZPos makes the arm first reach the offset point
                    // (GripDeckGap + GripXPos, InResetOutGap + GripZPos). Otherwise it goes
                    // straight to the nominal X/Y.
                    if (param.GripXPos != 0f || param.GripZPos != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap + param.GripXPos,
                            param.InResetOutGap + param.GripZPos,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap,
                            param.InResetOutGap,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // With a width given, the gripper opens to GXPulse + GripWidth at the
                    // destination. Exact GXPulse is restored two steps later.
                    if (param.GripWidth != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // A non-zero GripDistance stops Z at FinishByPass + GripDistance first:
                    // FinishByPass 50 with GripDistance -10 gives 40. With GripDistance 0, the
                    // approach stop after the four sequences is used instead.
                    if (param.GripDistance != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass + param.GripDistance, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    HXAxis gripperX1 = _grippersComp.Axes.First(x => x.Name == armSet.GripperAxisName);
                    // The gripper is set to GXPulse when it is more than 0.1 off, which undoes
                    // both the GripWidth opening and an earlier park at SafePos.
                    if (Math.Abs(gripperX1.CurPos - param.GXPulse) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // After an offset approach the arm moves back to the nominal X/Y, so the
                    // descent below starts over GripDeckGap and InResetOutGap.
                    if (param.GripXPos != 0f || param.GripZPos != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap,
                            param.InResetOutGap,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                else if (curBeyond && !targetBeyond)
                {
                    // Second sequence, from the beyond side back out: retreat Z, clamp X/Y into
                    // the safe window, and rotate, parking the gripper first if the rotation
                    // crosses the bypass. Then set the gripper, travel, and approach.
                    HXAxis rotaryAxis = _axesComp.Axes.First(x => x.Name == armSet.RotaryAxisName);
                    HXAxis axisYRef = _axesComp.Axes.First(x => x.Name == armSet.YAxisName);
                    // Here the rotary target is chosen from the current Y reading, not the
                    // destination, using the same 0 or WZero0Pos minus 20 rule.
                    float rotaryTargPos = (IsReverseY ? axisYRef.CurPos < gripper.MinY : axisYRef.CurPos > gripper.MinY) ? 0f : rotaryAxis.WZero0Pos - 20f;
                    float zPos = _axesComp.Axes.First(x => x.Name == armSet.ZAxisName).CurPos;

                    //Safe height
                    if (zPos > param.SafeGap && Math.Abs(zPos - param.SafeGap) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.SafeGap, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.SafeHeightMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    //Pre position
                    HXAxis axisX = _axesComp[armSet.XAxisName];
                    HXAxis axisY = _axesComp[armSet.YAxisName];
                    // Same window test and clamp as in the first sequence, but no gripper park
                    // follows it here.
                    bool overMaxX = axisX.CurPos - gripper.SafeMaxX > 0.01f;
                    bool overMaxY = axisY.CurPos - gripper.SafeMaxY > 0.01f;
                    bool underMinX = axisX.CurPos - gripper.SafeMinX < 0.01f;
                    bool underMinY = axisY.CurPos - gripper.SafeMinY < 0.01f;
                    if (overMaxX || overMaxY || underMinX || underMinY)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            overMaxX ? gripper.SafeMaxX : underMinX ? gripper.SafeMinX : axisX.CurPos,
                            overMaxY ? gripper.SafeMaxY : underMinY ? gripper.SafeMinY : axisY.CurPos,
                            100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    //Rotate, passing the bypass position with the gripper in safe position
                    if (Math.Abs(rotaryAxis.CurPos - rotaryTargPos) > 0.01)
                    {
                        // The bypass position is the Y axis HomePos plus the gripper's
                        // RotaryBypass; for example 5 + 90 = 95, and a rotation from 20 to 160
                        // crosses it.
                        float bypassPos = axisYRef.HomePos + gripper.RotaryBypass;
                        // The crossing test is strict. A rotation that starts or ends exactly on
                        // bypassPos does not park the gripper first.
                        if ((rotaryAxis.CurPos < bypassPos && rotaryTargPos > bypassPos)
                            || (rotaryAxis.CurPos > bypassPos && rotaryTargPos < bypassPos))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, gripAxis.SafePos, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperSafeMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNames(new string[] { armSet.RotaryAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.RotaryAxisName, rotaryTargPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // In this sequence the gripper is set to its open width, or to GXPulse, before
                    // the X/Y travel. The first sequence sets it after the travel.
                    if (param.GripWidth != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The travel goes to the offset point when any offset is non-zero, else
                    // straight to the nominal X/Y.
                    if (param.GripXPos != 0f || param.GripZPos != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap + param.GripXPos,
                            param.InResetOutGap + param.GripZPos,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap,
                            param.InResetOutGap,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The intermediate Z stop comes after the X/Y travel and before the return
                    // from the offset point.
                    if (param.GripDistance != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass + param.GripDistance, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // X/Y come back from the offset point to the nominal point at the intermediate
                    // Z height.
                    if (param.GripXPos != 0f || param.GripZPos != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap,
                            param.InResetOutGap,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The gripper is closed back to GXPulse only when an open width was applied.
                    // Without one, the gripper has already been at GXPulse since the step after
                    // the rotation.
                    if (param.GripWidth != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }
                else if (curBeyond && targetBeyond)
                {
                    // Third sequence, staying on the beyond side: retreat Z, rotate to match the
                    // current Y side, then either reroute across MinY or approach directly.
                    HXAxis rotaryAxis = _axesComp.Axes.First(x => x.Name == armSet.RotaryAxisName);
                    HXAxis axisYRef = _axesComp.Axes.First(x => x.Name == armSet.YAxisName);
                    float rotaryTargPos = (IsReverseY ? axisYRef.CurPos < gripper.MinY : axisYRef.CurPos > gripper.MinY) ? 0f : rotaryAxis.WZero0Pos - 20f;
                    // True when the current Y and the destination Y lie on different sides of
                    // MinY. Example: IsReverseY false and MinY 100, current Y 150 and
                    // InResetOutGap 80 give true XOR false, which is true.
                    bool sideChange = IsReverseY
                        ? (axisYRef.CurPos < gripper.MinY) ^ (param.InResetOutGap < gripper.MinY)
                        : (axisYRef.CurPos > gripper.MinY) ^ (param.InResetOutGap > gripper.MinY);
                    // Z is read after the Y side flags are computed, before any motion of this
                    // sequence.
                    float zPos = _axesComp.Axes.First(x => x.Name == armSet.ZAxisName).CurPos;

                    //Safe height
                    if (zPos > param.SafeGap && Math.Abs(zPos - param.SafeGap) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.SafeGap, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.SafeHeightMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    //Rotate, passing the bypass position with the gripper in safe position
                    if (Math.Abs(rotaryAxis.CurPos - rotaryTargPos) > 0.01)
                    {
                        // Same strict bypass crossing test as before; a crossing parks the gripper
                        // at SafePos before the rotary move.
                        float bypassPos = axisYRef.HomePos + gripper.RotaryBypass;
                        if ((rotaryAxis.CurPos < bypassPos && rotaryTargPos > bypassPos)
                            || (rotaryAxis.CurPos > bypassPos && rotaryTargPos < bypassPos))
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, gripAxis.SafePos, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        SetCurrentMoveAxisNames(new string[] { armSet.RotaryAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.RotaryAxisName, rotaryTargPos, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // On a side change the arm is clamped into the safe window and the gripper is
                    // parked. The rotary axis is then turned a second time, for the destination
                    // side, before X/Y travel.
                    if (sideChange)
                    {
                        //Pre position
                        HXAxis axisX = _axesComp[armSet.XAxisName];
                        HXAxis axisY = _axesComp[armSet.YAxisName];
                        bool overMaxX = axisX.CurPos - gripper.SafeMaxX > 0.01f;
                        bool overMaxY = axisY.CurPos - gripper.SafeMaxY > 0.01f;
                        bool underMinX = axisX.CurPos - gripper.SafeMinX < 0.01f;
                        bool underMinY = axisY.CurPos - gripper.SafeMinY < 0.01f;
                        if (overMaxX || overMaxY || underMinX || underMinY)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                overMaxX ? gripper.SafeMaxX : underMinX ? gripper.SafeMinX : axisX.CurPos,
                                overMaxY ? gripper.SafeMaxY : underMinY ? gripper.SafeMinY : axisY.CurPos,
                                100, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The park here has no tolerance check, unlike the 0.1 tolerance on
                        // SafePos moves elsewhere.
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, gripAxis.SafePos, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperSafeMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;

                        // The target is recomputed from the destination Y, so the second rotation
                        // follows InResetOutGap instead of the current Y reading.
                        rotaryTargPos = (IsReverseY ? param.InResetOutGap < gripper.MinY : param.InResetOutGap > gripper.MinY) ? 0f : rotaryAxis.WZero0Pos - 20f;
                        if (Math.Abs(rotaryAxis.CurPos - rotaryTargPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.RotaryAxisName }, true);
                            stepOk = MoveAbsolute(_axesComp, armSet.RotaryAxisName, rotaryTargPos, (int)param.Speed, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxisMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // After the second rotation the arm travels to the offset point or the
                        // nominal point, then opens, stops Z, returns and sets the gripper.
                        if (param.GripXPos != 0f || param.GripZPos != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                param.GripDeckGap + param.GripXPos,
                                param.InResetOutGap + param.GripZPos,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                param.GripDeckGap,
                                param.InResetOutGap,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.GripWidth != 0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.GripDistance != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                            stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass + param.GripDistance, (int)param.Speed, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxisMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.GripXPos != 0f || param.GripZPos != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                param.GripDeckGap,
                                param.InResetOutGap,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The side-change route ends with the gripper at GXPulse if it is more
                        // than 0.1 off.
                        HXAxis gripperX1 = _grippersComp.Axes.First(x => x.Name == armSet.GripperAxisName);
                        if (Math.Abs(gripperX1.CurPos - param.GXPulse) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                    else
                    {
                        // No side change: there is no clamping, parking or second rotation. The
                        // opening, X/Y travel, intermediate Z stop and gripper close follow
                        // straight after the first rotation.
                        if (param.GripWidth != 0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.GripXPos != 0f || param.GripZPos != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                param.GripDeckGap + param.GripXPos,
                                param.InResetOutGap + param.GripZPos,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        else
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                param.GripDeckGap,
                                param.InResetOutGap,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        if (param.GripDistance != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                            stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass + param.GripDistance, (int)param.Speed, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxisMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // Sets the gripper to GXPulse if the earlier opening left it more than 0.1
                        // away.
                        HXAxis gripperX1 = _grippersComp.Axes.First(x => x.Name == armSet.GripperAxisName);
                        if (Math.Abs(gripperX1.CurPos - param.GXPulse) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                            stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.GripperMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }

                        // The return to the nominal X/Y comes after the gripper is back at
                        // GXPulse.
                        if (param.GripXPos != 0f || param.GripZPos != 0f)
                        {
                            SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                            stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                                param.GripDeckGap,
                                param.InResetOutGap,
                                (int)param.Speed, true);
                            if (!stepOk)
                            {
                                result.AlarmInfo = MachineCoreResources.AxesMoveError;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                else
                {
                    // Fourth sequence, with neither current nor target beyond: retreat Z, clamp
                    // X/Y, travel, open, stop Z, then set the gripper. This sequence has no rotary
                    // move.
                    float zPos = _axesComp.Axes.First(x => x.Name == armSet.ZAxisName).CurPos;

                    //Safe height
                    if (zPos > param.SafeGap && Math.Abs(zPos - param.SafeGap) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.SafeGap, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.SafeHeightMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    //Pre position
                    HXAxis axisX = _axesComp[armSet.XAxisName];
                    // Same window test and clamp at speed 100 as the other sequences, run before
                    // any X/Y travel.
                    HXAxis axisY = _axesComp[armSet.YAxisName];
                    bool overMaxX = axisX.CurPos - gripper.SafeMaxX > 0.01f;
                    bool overMaxY = axisY.CurPos - gripper.SafeMaxY > 0.01f;
                    bool underMinX = axisX.CurPos - gripper.SafeMinX < 0.01f;
                    bool underMinY = axisY.CurPos - gripper.SafeMinY < 0.01f;
                    if (overMaxX || overMaxY || underMinX || underMinY)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            overMaxX ? gripper.SafeMaxX : underMinX ? gripper.SafeMinX : axisX.CurPos,
                            overMaxY ? gripper.SafeMaxY : underMinY ? gripper.SafeMinY : axisY.CurPos,
                            100, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    if (param.GripXPos != 0f || param.GripZPos != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap + param.GripXPos,
                            param.InResetOutGap + param.GripZPos,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    else
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap,
                            param.InResetOutGap,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Opening to GXPulse + GripWidth happens after the X/Y travel in this
                    // sequence.
                    if (param.GripWidth != 0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                        stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.GripperMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // Intermediate Z stop at FinishByPass + GripDistance, before the gripper is
                    // closed to GXPulse.
                    if (param.GripDistance != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass + param.GripDistance, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }

                    // The gripper is commanded to GXPulse here with no tolerance check.
                    SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                    stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse, (int)param.Speed, 0f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineCoreResources.GripperMoveError;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;

                    // The nominal X/Y is restored after an offset approach, once the gripper is
                    // set.
                    if (param.GripXPos != 0f || param.GripZPos != 0f)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                        stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                            param.GripDeckGap,
                            param.InResetOutGap,
                            (int)param.Speed, true);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxesMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                }

                //Lower to the place position
                if (param.GripDistance == 0f)
                {
                    // With GripDistance 0, a fast stop at FinishByPass - 20 is made only when that
                    // point is itself greater than 20. FinishByPass 50 gives a stop at 30, while
                    // FinishByPass 35 gives 15, which is not greater than 20, so Z goes straight
                    // to 35.
                    if (param.FinishByPass - approachGap > approachGap)
                    {
                        SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                        stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass - approachGap, (int)param.Speed, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = MachineCoreResources.AxisMoveError;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;                        //Interrupt gripper motion
                    }
                }

                SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                // The last stretch to the place depth runs at half the given speed, truncated to
                // an integer; Speed 45 gives 22.
                stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass, (int)(param.Speed * 0.5f), true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = MachineCoreResources.AxisMoveError;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;                //Interrupt gripper motion

                //Release the object
                SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.ReleaseAxisName }, true);
                // Opens to the width computed and range-checked before any motion, with the
                // release axis registered as the moving gripper axis.
                stepOk = ReleaseGripper(_grippersComp, armSet.GripperName, openWidth, (int)param.Speed, 100f, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = MachineCoreResources.AxisMoveError;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;                //Interrupt gripper motion

                // The hand is queried again after release, with false as the second argument. The
                // call fails unless the query succeeds and sets objectInHand to true.
                stepOk = _grippersComp.CheckObjectInHand(armSet.GripperName, false, ref objectInHand, true);
                if (!stepOk || !objectInHand)
                {
                    result.AlarmInfo = MachineCoreResources.ChkObjFail;
                    return result;
                }

                // With a distance set, Z moves back to FinishByPass + GripDistance after the
                // release.
                if (param.GripDistance != 0f)
                {
                    SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                    stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.FinishByPass + param.GripDistance, (int)param.Speed, true, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineCoreResources.AxisMoveError;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;                        //Interrupt gripper motion
                }

                // When offsets are set, X/Y move out to the offset point after the release, the
                // reverse of the approach.
                if (param.GripXPos != 0f || param.GripZPos != 0f)
                {
                    SetCurrentMoveAxisNames(new string[] { armSet.XAxisName, armSet.YAxisName }, true);
                    stepOk = MoveAxis(_axesComp, armSet.XAxisName, armSet.YAxisName,
                        param.GripDeckGap + param.GripXPos,
                        param.InResetOutGap + param.GripZPos,
                        (int)param.Speed, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineCoreResources.AxesMoveError;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;                        //Interrupt gripper motion X & Y
                }

                // When a width is given, the gripper opens to GXPulse + GripWidth again after the
                // release.
                if (param.GripWidth != 0f)
                {
                    SetCurrentMoveAxisNamesOfGripper(new string[] { armSet.GripperAxisName }, true);
                    stepOk = MoveAbsolute(_grippersComp, armSet.GripperName, param.GXPulse + param.GripWidth, (int)param.Speed, 0f, 60);
                    if (!stepOk)
                    {
                        result.AlarmInfo = MachineCoreResources.GripperMoveError;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;                       //Interrupt gripper motion
                }

                //Back to safe height
                SetCurrentMoveAxisNames(new string[] { armSet.ZAxisName }, true);
                // Z finishes at SafeGap whatever its current reading, with no tolerance check.
                stepOk = MoveAbsolute(_axesComp, armSet.ZAxisName, param.SafeGap, (int)param.Speed, true, 60);
                if (!stepOk)
                {
                    result.AlarmInfo = MachineCoreResources.AxisMoveError;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;                        //Interrupt gripper motion

                // Success is set only once every step above has completed, and isGriped is then
                // cleared.
                result.Result = ResultType.Success;
                isGriped = false;

                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, goes into AlarmInfo. Result is
                // left as it was before the throw.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                //End Interrupt gripper motion
                CancelTask(cts);

                // The token was cancelled just above. The watcher task is not awaited, and any
                // exception from NoWaitTask is swallowed so the result log below still runs.
                try
                {
                    if (taskInterrupt != null)
                        NoWaitTask(taskInterrupt);
                }
                catch (Exception) { }

                // The result is logged on every exit, early returns and caught exceptions
                // included, after the watcher has been cancelled.
                WriteLog("Place result: " + JsonConvert.SerializeObject(result));
            }
        }
    }
}
