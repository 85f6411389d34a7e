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
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// On success it sets isGriped; every other exit returns the failure result built below,
        /// with AlarmInfo naming the step or axis that failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult CloseTubeCap(ScrewTubeCapMParam param)
        {
            SetLanguage();
            // Starts as a failure, so each early return only has to fill AlarmInfo; only the end
            // of the try block sets Success.
            HxResult res = new HxResult { Information = MachineMsg.CLOSE_CAP_FAILED, Result = ResultType.Fail };
            bool executResult = false;
            bool hasObjInHand = false;
            Task task = null;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Clears any interrupt command left from an earlier call before the
            // CheckAndResponseInterruptSignal checks further down read the interrupt state.
            currentInterruptCammand = InterruptCammand.None;
            WriteLog("CloseTubeCap param: " + JsonConvert.SerializeObject(param));

            // When a calibrated plate has the same name, its height replaces the caller's
            // PlateHeight; when none matches, the caller's value is kept.
            PlateInfo plateInfo = PlateCalibrationInfo.Values.FirstOrDefault(t => t.Name == param.PlateName);
            if (plateInfo != null)
                param.PlateHeight = plateInfo.Height;

            // The tube target is shifted by the X/Y offset of the SolenoidGripper102 gripper; this
            // runs before the try block, so an exception here skips the catch and the result log.
            HXGripper offsetGripper = (HXGripper)_grippersComp2.GetAxis(AxisType.SolenoidGripper102.ToString());
            param.TubeX = param.TubeX + offsetGripper.OffsetX;
            param.TubeY = param.TubeY + offsetGripper.OffsetY;

            try
            {
                #region Check params

                // Machine-state checks run in a fixed order (connected, initialised, homed, no
                // emergency stop), and the first one that fails sets the alarm.
                if (Connected == false)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }

                if (isInitialize == false)
                {
                    res.AlarmInfo = MachineMsg.MACHINE_NOT_INITIALIZED;
                    return res;
                }

                if (isHome == false)
                {
                    res.AlarmInfo = MachineMsg.PLEASE_MACHINE_HOME_BEFORE;
                    return res;
                }

                if (isEMGStop == true)
                {
                    res.AlarmInfo = MachineMsg.MACHINE_EMERGENCY_STOP;
                    return res;
                }


                // Each required axis set is looked up by ID, and a missing set ends the call with
                // PARAM_ERROR before any motion starts.
                AxisSet xAxisSet = _axesComp.GetAxisSet(AxisMemberID.XAxisSet);
                if (xAxisSet == null)
                {
                    res.AlarmInfo = MachineMsg.PARAM_ERROR;
                    return res;
                }

                AxisSet yAxisSet = _axesComp.GetAxisSet(AxisMemberID.YAxisSet);
                if (yAxisSet == null)
                {
                    res.AlarmInfo = MachineMsg.PARAM_ERROR;
                    return res;
                }

                AxisSet zAxisSet = _axesComp.GetAxisSet(AxisMemberID.ZAxisSet);
                if (zAxisSet == null)
                {
                    res.AlarmInfo = MachineMsg.PARAM_ERROR;
                    return res;
                }

                AxisSet clipAxisSet = _axesComp.GetAxisSet(AxisMemberID.ClipAxisSet);
                if (clipAxisSet == null)
                {
                    res.AlarmInfo = MachineMsg.PARAM_ERROR;
                    return res;
                }

                AxisSet gripAxisSet = _axesComp.GetAxisSet(AxisMemberID.GripAxisSet);
                if (gripAxisSet == null)
                {
                    res.AlarmInfo = MachineMsg.PARAM_ERROR;
                    return res;
                }

                // SafeZ may equal CapZ but may not exceed it; for example SafeZ 10 with CapZ 50
                // passes, while SafeZ 60 is rejected.
                if (param.SafeZ > param.CapZ)
                {
                    res.AlarmInfo = MachineMsg.ERR_TUBE_CAP_ARGS;
                    return res;
                }


                // With AutoMove the cap gripper is expected to already hold the cap at CapX/CapY
                // (within 0.1) for the same slot and column, because the cap-gripping block below
                // is skipped.
                if (param.AutoMove == true)
                {
                    //check cap rack
                    if ((Math.Abs(currentX2_gripper2 - param.CapX) > 0.1f ||
                        Math.Abs(currentY2_gripper2 - param.CapY) > 0.1f ||
                        param.TubeIndex != currentSlotNo_gripper2 ||
                        param.TubeColIndex != currentTubeCol_gripper2))
                    {
                        res.AlarmInfo = MachineMsg.THE_CAP_RACK_POS_IS_CHANGED_REINIT_MACHINE + " [AutoMove]";
                        return res;
                    }
                }


                #endregion

                #region move axset to safety pos

                List<AxisPos> waitPoss1 = new List<AxisPos>();

                HXGripper tubeGripper = (HXGripper)_grippersComp.GetAxis(clipAxisSet.Gripper);

                // The grip width depends on whether the tube is wider than the gripper's WidthMm:
                // with diameter 16, WidthMm 12 and TubeGripSpace 1 it is 16-12-2=2; with diameter
                // 10 and MinWidthMm 5 it is 10-5-2=3.
                float gripperXPosLeft = param.TubeDiameter > tubeGripper.WidthMm ? param.TubeDiameter - tubeGripper.WidthMm - param.TubeGripSpace * 2f :
                    param.TubeDiameter - tubeGripper.MinWidthMm - param.TubeGripSpace * 2f;
                // The release width uses the same base but adds twice TubeReleaseSpace; with
                // diameter 16, WidthMm 12 and release space 1.5 it is 16-12+3=7.
                float gripperXPosRight = param.TubeDiameter > tubeGripper.WidthMm ? param.TubeDiameter - tubeGripper.WidthMm + param.TubeReleaseSpace * 2f :
                    param.TubeDiameter - tubeGripper.MinWidthMm + param.TubeReleaseSpace * 2f;

                waitPoss1.Add(new AxisPos(clipAxisSet.GripperAxis, gripperXPosLeft));
                waitPoss1.Add(new AxisPos(clipAxisSet.GripperAxis, gripperXPosRight));

                // A grip or release width outside the clip gripper's range ends the call here with
                // the alarm written by the check.
                if (!CheckGripperPosIsInRange(waitPoss1, res, out res)) return res;
                CheckAxisPosIsOutOfRange(waitPoss1);

                HXGripper capGripper = (HXGripper)_grippersComp2.GetAxis(gripAxisSet.Gripper);

                // Cap gripper widths are measured the other way round, from WidthMm: with WidthMm
                // 40, CapDiameter 20 and CapGripSpace 1 the grip width is 40-20+2=22, and with
                // CapReleaseSpace 1 the release width is 40-20-2=18.
                float gripperXPos2Left = capGripper.WidthMm - param.CapDiameter + param.CapGripSpace * 2f;
                float gripperXPos2Right = capGripper.WidthMm - param.CapDiameter - param.CapReleaseSpace * 2f;

                waitPoss1.Add(new AxisPos(gripAxisSet.GripperAxis, gripperXPos2Left));
                waitPoss1.Add(new AxisPos(gripAxisSet.GripperAxis, gripperXPos2Right));

                // At this point the list holds the clip-gripper pair and the cap-gripper pair, and
                // it is checked against _grippersComp2.
                if (!CheckGripperPosIsInRange(waitPoss1, res, out res, _grippersComp2)) return res;


                // CapZ and SafeZ are both listed for the clip Z axis so that both heights the
                // method will use are range-checked before anything moves.
                List<AxisPos> wait = new List<AxisPos>
                {
                    new AxisPos(clipAxisSet.X, param.TubeX),
                    new AxisPos(clipAxisSet.Y, param.TubeY),
                    new AxisPos(clipAxisSet.Z, param.CapZ),
                    new AxisPos(clipAxisSet.Z, param.SafeZ),

                    new AxisPos(gripAxisSet.X, param.CapX),
                    new AxisPos(gripAxisSet.Y, param.CapY),
                };

                if (!CheckAxisPosIsInRange(wait, res, out res)) return res;

                #endregion

                // The monitor runs in parallel for the whole sequence; its token is cancelled in
                // the finally block on every exit path.
                task = Task.Factory.StartNew(() => MonitorCloseTubeCap(param, cancellationTokenSource.Token), cancellationTokenSource.Token);

                #region move axes to top

                // The clip gripper must already report an object in hand before any motion;
                // otherwise the call fails.
                executResult = _grippersComp.CheckObjectInHand(clipAxisSet.Gripper, true, ref hasObjInHand, true);
                if (!executResult || !hasObjInHand)
                {
                    res.AlarmInfo = MachineMsg.CHECK_OBJECT_IN_HAND_FAILED + " " + clipAxisSet.Gripper;
                    return res;
                }

                var tubeGripperAxis = _grippersComp.Axes.First(t => t.Name == clipAxisSet.Gripper);
                // The clip gripper is driven to the grip width only when it is more than 0.1 off
                // that width.
                if (Math.Abs(HXAxis.UnitToMillimeter(tubeGripperAxis) - gripperXPosLeft) > 0.1)
                {
                    SetCurrentMoveAxisNamesOfGripper(new[] { clipAxisSet.GripperAxis }, true);
                    executResult = _grippersComp.BackZero(clipAxisSet.Gripper, gripperXPosLeft, 100, 100f, 10);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + clipAxisSet.GripperAxis;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                var capGripperAxis = _grippersComp2.Axes.First(t => t.Name == gripAxisSet.Gripper);
                // Without AutoMove the cap gripper is first brought back to zero: a screw-type
                // motor is only waited on to reach origin, while other types are commanded to 0.
                if (!param.AutoMove)
                {
                    if (Math.Abs(HXAxis.UnitToMillimeter(capGripperAxis)) > 0.1)
                    {
                        if (IsScrew(capGripperAxis.MotorType))
                        {
                            executResult = _grippersComp2.WaitAxisInOrigin(gripAxisSet.Gripper, 60);
                            if (executResult == false)
                            {
                                res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + gripAxisSet.GripperAxis;
                                return res;
                            }
                        }
                        else
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { gripAxisSet.GripperAxis }, true);
                            executResult = _grippersComp2.BackZero(gripAxisSet.Gripper, 0f, 100, 0f, 10);
                            if (executResult == false)
                            {
                                res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + gripAxisSet.GripperAxis;
                                return res;
                            }
                        }

                        if (!CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }
                }

                float xGantryPos = HXAxis.UnitToMillimeter(_axesComp.Axes.First(t => t.Name == xAxisSet.Name));
                // Together the two conditions mean the gantry X is parked at 0 only when its
                // position is above 0.01; zero and negative positions are left as they are.
                if (xGantryPos > 0f && Math.Abs(xGantryPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { xAxisSet.Name }, true);
                    executResult = _axesComp.SingleMove(xAxisSet.Name, 0f, 100, true, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_TO_SAFETY_POSITION_FAILED + " " + xAxisSet.Name;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                // The Y gantry follows the same rule as X: it is moved to 0 only when its position
                // is above 0.01.
                float yGantryPos = HXAxis.UnitToMillimeter(_axesComp.Axes.First(t => t.Name == yAxisSet.Name));
                if (yGantryPos > 0f && Math.Abs(yGantryPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { yAxisSet.Name }, true);
                    executResult = _axesComp.SingleMove(yAxisSet.Name, 0f, 100, true, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_TO_SAFETY_POSITION_FAILED + " " + yAxisSet.Name;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                bool capRackUpOn = false;
                bool capRackDownOn = false;
                _axesComp.GetDO("CapRackUD", ref capRackUpOn, true);
                _axesComp.GetDO("CapRackDU", ref capRackDownOn, true);
                // The non-short-circuit | reads both outputs, and the outputs are rewritten when
                // CapRackUD is off or CapRackDU is on; &= still makes both SetDO calls, and either
                // failure fails the step.
                if (!capRackUpOn | capRackDownOn)
                {
                    executResult = _axesComp.SetDO("CapRackUD", true);
                    executResult &= _axesComp.SetDO("CapRackDU", false);

                    if (!executResult)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_TO_SAFETY_POSITION_FAILED + " CapRackUD|CapRackDU";
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                // The clip Z is lifted to 0 before any XY travel over the racks, under the same
                // above-0.01 rule.
                float zGantryPos = HXAxis.UnitToMillimeter(_axesComp.Axes.First(t => t.Name == clipAxisSet.Z));
                if (zGantryPos > 0f && Math.Abs(zGantryPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { clipAxisSet.Z }, true);
                    executResult = _axesComp.SingleMove(clipAxisSet.Z, 0f, 100, true, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_TO_SAFETY_POSITION_FAILED + " " + clipAxisSet.Z;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }
                #endregion


                #region move clip axes to cap pos

                if (!param.AutoMove)
                {
                    // If the requested slot or column differs from the one recorded for the cap
                    // gripper, its Y is first parked at 0. Otherwise its X must already be within
                    // half the cap diameter of CapX (10 mm for a 20 mm cap), or the rack is
                    // treated as changed.
                    if (param.TubeIndex != currentSlotNo_gripper2 || param.TubeColIndex != currentTubeCol_gripper2)
                    {
                        float ycur = HXAxis.UnitToMillimeter(_axesComp.Axes.First(t => t.Name == gripAxisSet.Y));
                        if (Math.Abs(ycur) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { gripAxisSet.Y }, true);
                            executResult = _axesComp.SingleMove(gripAxisSet.Y, 0f, 100, true, 60);
                            if (executResult == false)
                            {
                                res.AlarmInfo = MachineMsg.MOVE_TO_CAP_FAILED + " " + gripAxisSet.Y;
                                return res;
                            }
                            if (!CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }
                    }
                    else
                    {
                        var capGripperX = _axesComp.GetAxis(gripAxisSet.X);
                        if (Math.Abs(HXAxis.UnitToMillimeter(capGripperX) - param.CapX) > param.CapDiameter / 2f)
                        {
                            res.AlarmInfo = MachineMsg.THE_CAP_RACK_POS_IS_CHANGED_REINIT_MACHINE + " [cap gripper]";
                            return res;
                        }
                    }

                    // X is moved before Y, one axis at a time, to reach the cap position.
                    SetCurrentMoveAxisNames(new[] { gripAxisSet.X }, true);
                    executResult = _axesComp.SingleMove(gripAxisSet.X, param.CapX, 100, true, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_TO_CAP_FAILED + " " + gripAxisSet.X;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    SetCurrentMoveAxisNames(new[] { gripAxisSet.Y }, true);
                    executResult = _axesComp.SingleMove(gripAxisSet.Y, param.CapY, 100, true, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_TO_CAP_FAILED + " " + gripAxisSet.Y;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    // These recorded positions are what the AutoMove check and the slot comparison
                    // above rely on in later calls.
                    currentSlotNo_gripper2 = param.TubeIndex;
                    currentTubeRackNo_gripper2 = param.TubeRackIndex;
                    currentTubeCol_gripper2 = param.TubeColIndex;

                    if (IsScrew(capGripperAxis.MotorType))
                    {
                        executResult = _grippersComp2.WaitAxisInOrigin(gripAxisSet.Gripper, 60);
                        if (executResult == false)
                        {
                            res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + gripAxisSet.GripperAxis;
                            return res;
                        }
                    }

                    SetCurrentMoveAxisNamesOfGripper(new[] { gripAxisSet.GripperAxis }, true);
                    // Closes the cap gripper to the grip width computed earlier, passing
                    // CapGripForce.
                    executResult = _grippersComp2.BackZero(gripAxisSet.Gripper, gripperXPos2Left, 100, param.CapGripForce, 10);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + gripAxisSet.GripperAxis;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    // There is a 200 ms pause between closing the cap gripper and reading its
                    // in-hand sensor.
                    Thread.Sleep(200);

                    executResult = _grippersComp2.CheckObjectInHand(gripAxisSet.Gripper, true, ref hasObjInHand, true);
                    if (!executResult || !hasObjInHand)
                    {
                        res.AlarmInfo = MachineMsg.CHECK_OBJECT_IN_HAND_FAILED + " " + gripAxisSet.Gripper;
                        return res;
                    }
                }

                SetCurrentMoveAxisNames(new[] { clipAxisSet.X, clipAxisSet.Y }, true);
                // The clip X and Y move together in one LineMove to the offset-corrected tube
                // position.
                executResult = _axesComp.LineMove(clipAxisSet.X, clipAxisSet.Y, param.TubeX, param.TubeY, 100, true);
                if (!executResult)
                {
                    res.AlarmInfo = MachineMsg.MOVE_TO_CAP_FAILED + " " + clipAxisSet.X + "|" + clipAxisSet.Y;
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                #endregion

                #region grip cap

                // The current rotate-axis reading is the starting point that each screw step
                // subtracts from.
                float curGripPos = HXAxis.UnitToMillimeter((HXAxis)_grippersComp.GetAxis(clipAxisSet.Rotate));
                // Start height is CapZ minus the summed Z travel, so the sum of the steps brings Z
                // back to CapZ; each TravelList entry in degrees is turned into Z travel with
                // ZTravel.
                float zPos = param.CapZ - param.TravelList.Select(t => t / 360f * param.ZTravel).Sum();

                // Worked case: CapZ 50, TravelList [360, 360], ZTravel 3 gives zPos 44. Because 44
                // > 20, Z first moves at speed 100 to 39 and then at speed 30 to 44; when zPos is
                // 20 or less, only the slow move runs.
                if (zPos > 20f)
                {
                    SetCurrentMoveAxisNames(new[] { clipAxisSet.Z }, true);
                    executResult = _axesComp.SingleMove(clipAxisSet.Z, zPos - 5f, 100, true, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.POS_REST_SCREWERROR;
                        return res;
                    }
                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                SetCurrentMoveAxisNames(new[] { clipAxisSet.Z }, true);
                executResult = _axesComp.SingleMove(clipAxisSet.Z, zPos, 30, true, 60);
                if (executResult == false)
                {
                    res.AlarmInfo = MachineMsg.POS_REST_SCREWERROR;
                    return res;
                }
                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                var sensorX = _grippersComp.Axes.First(t => t.Name == clipAxisSet.Rotate);
                // ScrewAngle is capped at the rotate axis's Sps converted to an int, and it then
                // sets the rotation time of each step.
                if (param.ScrewAngle > Convert.ToInt32(sensorX.Sps))
                    param.ScrewAngle = Convert.ToInt32(sensorX.Sps);

                bool hasTest = false;
                // In the worked case, step one takes Z from 44 to 47 and the rotate axis from r to
                // r-360, and step two takes Z to 50, which is CapZ. With an empty TravelList the
                // loop does nothing and hasTest stays false.
                for (int i = 0; i < param.TravelList.Length; i++)
                {
                    float travelDisEveryScrew = param.TravelList[i] / 360f;
                    float travelActualDis = travelDisEveryScrew * param.ZTravel;
                    // The rotate target is taken from curGripPos before it is updated, and both
                    // subtract the step, so each step continues the turn.
                    float screwTargetPos = curGripPos - param.TravelList[i];
                    curGripPos -= param.TravelList[i];
                    float zTargetPos = zPos + travelActualDis;
                    zPos += travelActualDis;

                    // The step time comes from the rotation and the speeds: a travel of 360 with
                    // ScrewAngle 50 and GlobalSpeed 100 gives 360/(2160*0.5*1)≈0.333 s.
                    float zScrewTime = param.TravelList[i] / (2160f * param.ScrewAngle * 0.01f * DriverLibrary.DeviceBase.GlobalSpeed * 0.01f);
                    // Z speed is the step's Z travel divided by that time, scaled back by the
                    // GlobalSpeed fraction: 3 mm / 0.333 s / 1 = 9, so acceleration and
                    // deceleration are set to 90.
                    float zVel = travelActualDis / zScrewTime / (DriverLibrary.DeviceBase.GlobalSpeed * 0.01f);
                    Task<bool> sensorTask = null;
                    // The rotate move is started on its own task so that it runs while the Z move
                    // below is in progress.
                    sensorTask = new Task<bool>(() => MoveScrewAxis(clipAxisSet, screwTargetPos), cancellationTokenSource.Token);
                    sensorTask.Start();

                    executResult = _axesComp.SetAxisSpeed(clipAxisSet.Z, zVel, zVel * 10f, zVel * 10f);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.POS_REST_SCREWERROR;
                        return res;
                    }

                    SetCurrentMoveAxisNamesOfGripper(new[] { clipAxisSet.Z }, true);
                    // The speed argument is 0 here, unlike the 100 used elsewhere, after the Z
                    // speed was set to zVel just above.
                    executResult = _axesComp.SingleMove(clipAxisSet.Z, zTargetPos, 0, true, 60);
                    if (!executResult)
                    {
                        res.AlarmInfo = MachineMsg.POS_REST_SCREWERROR;
                        return res;
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;

                    // The rotate task is joined only after the Z move and the interrupt check, so
                    // both motions overlap for each step.
                    sensorTask.Wait();

                    if (!sensorTask.Result)
                    {
                        // When the rotate task reports false and the rotate axis MotorType is 2,
                        // the loop stops with hasTest false and the sensor wait after lifting
                        // takes over; any other motor type fails with IO_SIGNAL_ERROR.
                        if (Convert.ToInt32(sensorX.MotorType) == 2)
                        {
                            hasTest = false;
                            SetCurrentMoveInfo("I/O lost at XXX,YYY,ZZZ \n");
                            break;
                        }

                        res.AlarmInfo = MachineMsg.IO_SIGNAL_ERROR;
                        return res;
                    }

                    // hasTest is true only after a step whose rotate task succeeded; a break
                    // resets it to false.
                    hasTest = true;
                }

                SetCurrentMoveAxisNamesOfGripper(new[] { clipAxisSet.GripperAxis }, true);
                // Opens the clip gripper to the release width computed at the start.
                executResult = _grippersComp.BackZero(clipAxisSet.Gripper, gripperXPosRight, 100, 100f, 10);
                if (executResult == false)
                {
                    res.AlarmInfo = MachineMsg.POS_REST_SCREWERROR + " " + clipAxisSet.GripperAxis;
                    return res;
                }

                if (!CheckAndResponseInterruptSignal(res, out res))
                    return res;

                SetCurrentMoveAxisNames(new[] { clipAxisSet.Z }, true);
                // Z is raised to SafeZ before the sensor wait and before the cap gripper is
                // returned.
                executResult = _axesComp.SingleMove(clipAxisSet.Z, param.SafeZ, 100, true, 60);
                if (executResult == false)
                {
                    res.AlarmInfo = MachineMsg.MOVE_CAP_FAILED;
                    return res;
                }

                // The sensor wait applies when the loop broke on a lost signal or ran no steps,
                // and it allows up to 60 for the rotate sensor.
                if (!hasTest)
                {
                    SetCurrentMoveInfo("I/O lost at XXX,YYY,ZZZ \n");
                    executResult = _grippersComp.WaitSensorSignal(clipAxisSet.Rotate, 60);
                    if (executResult == false)
                    {
                        res.AlarmInfo = MachineMsg.WAIT_SENSOR_SIGNAL_FAILED + " " + clipAxisSet.Rotate;
                        return res;
                    }
                }

                // The cap gripper is returned to zero with the same screw/non-screw split used
                // before gripping, but this time regardless of AutoMove.
                if (Math.Abs(HXAxis.UnitToMillimeter(capGripperAxis)) > 0.1)
                {
                    if (IsScrew(capGripperAxis.MotorType))
                    {
                        executResult = _grippersComp2.WaitAxisInOrigin(gripAxisSet.Gripper, 60);
                        if (executResult == false)
                        {
                            res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + gripAxisSet.GripperAxis;
                            return res;
                        }
                    }
                    else
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { gripAxisSet.GripperAxis }, true);
                        executResult = _grippersComp2.BackZero(gripAxisSet.Gripper, 0f, 100, 0f, 10);
                        if (executResult == false)
                        {
                            res.AlarmInfo = MachineMsg.MOVE_GRIPPER_FAILED + " " + gripAxisSet.GripperAxis;
                            return res;
                        }
                    }

                    if (!CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }

                Thread.Sleep(200);

                // After both grippers have opened, each in-hand check is called with false and
                // must still return success with hasObjInHand set.
                executResult = _grippersComp.CheckObjectInHand(clipAxisSet.Gripper, false, ref hasObjInHand, true);
                if (!executResult || !hasObjInHand)
                {
                    res.AlarmInfo = MachineMsg.CHECK_OBJECT_IN_HAND_FAILED + " " + clipAxisSet.Gripper;
                    return res;
                }

                executResult = _grippersComp2.CheckObjectInHand(gripAxisSet.Gripper, false, ref hasObjInHand, true);
                if (!executResult || !hasObjInHand)
                {
                    res.AlarmInfo = MachineMsg.CHECK_OBJECT_IN_HAND_FAILED + " " + gripAxisSet.Gripper;
                    return res;
                }

                #endregion

                res.Result = ResultType.Success;
                // isGriped is set only on this success path; failures leave it unchanged.
                isGriped = true;
                return res;
            }
            catch (Exception e)
            {
                // The full exception text becomes the alarm, and Result stays Fail.
                res.AlarmInfo = e.ToString();
                return res;
            }
            finally
            {
                // Cancelling here reaches the monitor task and the rotate tasks, which share this
                // token, on every exit from the try block.
                cancellationTokenSource.Cancel();
                try
                {
                    // Task.Dispose throws if the monitor has not finished yet, so the empty catch
                    // keeps the finally block running through to the log line.
                    if (task != null)
                        task.Dispose();
                }
                catch (Exception)
                {
                }
                // The final result, success or failure, is logged as JSON on every exit that
                // reaches the try block.
                WriteLog("CloseTubeCap result: " + JsonConvert.SerializeObject(res));
            }
        }
    }
}
