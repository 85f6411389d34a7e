/*
 * Drives an X3 machine through placing an object its gripper is already holding. First it checks
 * connection, initialisation, homing and emergency-stop state, and validates every target
 * coordinate. It then starts a background interrupt listener and confirms the gripper reports an
 * object in hand. Next it brings tip axes and gripper axes to safe heights and picks one of four
 * travel sequences, depending on whether the gripper Z1 axis is above ZHomePos now and at the
 * target. Finally it lowers Z2, moves the gripper to the release position, confirms the hand is
 * empty and raises Z2 again. Each motion step is followed by an interrupt check that can end the
 * call early.
 */
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        #region IMachinable Members

        /// <summary>
        /// X3 机台放物
        /// </summary>
        /// <param name="param">放物参数</param>
        /// <returns></returns>
        public override HxResult Place(GripTransportMParam param)
        {
            // The result starts as Fail and stays Fail on every early return; only the final
            // success path flips it to Success.
            HxResult result = new HxResult() { Result = ResultType.Fail };
            bool stepOk;
            bool stateMatched = false;
            System.Threading.Tasks.Task t1 = null;
            // Offset above VHeight used for the two-stage descent of Z2 near the end.
            float safeZ = 20;

            SetLanguage();
            LogHelper.Log("Place" + KeyValuePairToString(param));

            // Clears any interrupt left over from an earlier command, so a stale value cannot
            // abort this call at its first interrupt check.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            // Cancelled in the finally block to stop the listener task started later with its
            // token.
            System.Threading.CancellationTokenSource cancelToken = new System.Threading.CancellationTokenSource();
            try
            {
                //开始
                // 各种条件检测
                #region
                if (this.Connected == false)
                {
                    // The precondition checks run in order: not connected, not initialised, not
                    // homed, then emergency stop, and the first that fails decides the alarm text.
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (this.isInitialize == false)
                {
                    result.AlarmInfo = Engine.Properties.Resources.PleaseInitilizeFirst;
                    return result;
                }
                if (this.isHome == false)
                {
                    result.AlarmInfo = Engine.Properties.Resources.MachineIsNotHome;
                    return result;
                }
                if (this.isEMGStop == true)
                {
                    result.AlarmInfo = Engine.Properties.Resources.EMGStop;
                    return result;
                }
                #endregion



                // Axis set 1 supplies the names of the X, Y, Z2 and Z1 axes and the name used to
                // look up the gripper; a missing set fails with AxisCountNotMatch.
                DriverLibrary.AxisSet machine = this._axesComp.GetAxisSetByIndex(1);
                if (machine == null)
                {
                    result.AlarmInfo = Engine.Properties.Resources.AxisCountNotMatch;
                    return result;
                }

                // Axis set 2 must also exist, or the call fails with the same AxisCountNotMatch
                // alarm.
                DriverLibrary.AxisSet gripAxises = this._axesComp.GetAxisSetByIndex(2);
                if (gripAxises == null)
                {
                    result.AlarmInfo = Engine.Properties.Resources.AxisCountNotMatch;
                    return result;
                }

                // The gripper is found under the same name as axis set 1, so the two
                // configurations must share that name.
                DriverLibrary.HXGripper gripper = _grippersComp.GetGripperByName(machine.Name);
                // First throws if no enabled gripper axis has Direction 1; the catch block then
                // returns the exception text as the alarm.
                HXAxis dirAxis = _grippersComp.Axes.First(p => p.Enabled && p.Direction == 1);


                // Release position for the gripper: modes below 3 use the full XMax–XMin span,
                // others the XMid–XMin span, each widened by twice ClipSpace. Example: XMaxPos 80,
                // XMinPos 20, ClipSpace 5, mode 1 gives 80 - 20 + 10 = 70.
                float targetPos = param.GripMode < 3 ? (gripper.XMaxPos - gripper.XMinPos + param.ClipSpace * 2) : (gripper.XMidPos - gripper.XMinPos + param.ClipSpace * 2);
                // The release position must lie within 0 to the MaxPos of the Direction-1 gripper
                // axis; otherwise the alarm names both the machine and the gripper.
                if (targetPos < 0 || targetPos > dirAxis.MaxPos)
                {
                    result.AlarmInfo = Engine.Properties.Resources.MoveAxisOverLimit + this.TakeAxisNameMappingAsChinese(new string[] { machine.Name, gripper.name });
                    return result;
                }


                // 各种条件检测



                if (param.HHeight > param.VHeight)
                {
                    // HHeight must not exceed VHeight: Z2 travels at HHeight and descends to
                    // VHeight, so larger values are lower positions. Equal values are accepted.
                    result.AlarmInfo = Engine.Properties.Resources.TakeHDroping;
                    return result;
                }

                //检测搬运结束后夹爪Z轴是否放在时候的位置上
                List<AxisPos> queryAP = new List<AxisPos>();
                // The Z1 height is range-checked only when the gripper has a Z1 axis index above
                // 0.
                if (gripper._Z1Axis > 0)
                    queryAP.Add(new AxisPos(machine.Z1AxisName, param.GripperHeight));

                // CheckGripperPosIsInRange reports failure by returning false and writes its alarm
                // into the result it hands back through out.
                if (!CheckGripperPosIsInRange(queryAP, result, out result)) return result;

                //将吸嘴位置平移至搬运位置
                #region
                List<AxisPos> queryP = new List<AxisPos>();
                // X, Y and both Z2 heights are all checked before any motion, so an out-of-range
                // value fails before the machine moves.
                queryP.Add(new AxisPos(machine.XAxisName, param.Xpos));
                queryP.Add(new AxisPos(machine.YAxisName, param.Ypos));
                queryP.Add(new AxisPos(machine.Z2AxisName, param.VHeight));
                queryP.Add(new AxisPos(machine.Z2AxisName, param.HHeight));
                if (!CheckAxisPosIsInRange(queryP, result, out result)) return result;
                #endregion


                #region 将两个轴都移至安全高度
                // The interrupt listener starts only here, so early returns above leave t1 null;
                // the finally block allows for that.
                t1 = AcceptInterruptSignal(this.GetType(), a_GrippingInterrupt, cancelToken.Token);

                // Expects the gripper to report an object in hand (true). A failed check, or a
                // state that does not match, aborts with GripperHasObj before anything moves.
                stepOk = _grippersComp.CheckObjectInHand(machine.Name, true, ref stateMatched, true);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = Engine.Properties.Resources.GripperHasObj;
                    return result;
                }

                // Maps each of the gripper's axis names to a tip axis; the transparent ones among
                // them decide whether tip Z must be cleared first.
                List<HXAxis> tipAxisList = gripper.Axes.Select(p => _tipsComp.GetAxisByName(p)).ToList();

                List<HXAxis> allTransparentTip = tipAxisList.FindAll(p => p.IsTransparent == true);

                // When any tip axis is transparent, every tip listed for this gripper is moved to
                // Z 0 at speed 100, not just the transparent ones.
                if (allTransparentTip.Count() > 0)
                {
                    SetCurrentMoveTipNames(gripper.TipNames, true);
                    // Enumerable.Repeat builds one 0 target per tip name, so targets and names
                    // stay the same length.
                    stepOk = _tipsComp.MoveAbsZ(gripper.TipNames, Enumerable.Repeat(0f, gripper.TipNames.Length).ToArray(), 100);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                        return result;
                    }
                    // CheckAndResponseInterruptSignal returns false when an interrupt has arrived;
                    // the result it returns through out is handed straight back to the caller.
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                }

                // Required home height for the gripper's tip axes; homing is skipped when their
                // lowest home position is already within 0.01 of 9.
                float axisSafeH = 9f;
                // Example: a lowest home position of 8.5 differs from 9 by 0.5, so HomeRun(9, 100)
                // runs; 9.005 differs by only 0.005 and skips it.
                float realSafeZ = _tipsComp.GetMinZHomePosOfGripper(gripper.Axes.ToList());
                if (Math.Abs(realSafeZ - axisSafeH) > 0.01)
                {
                    stepOk = _tipsComp.HomeRun(axisSafeH, 100);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.GripperAxisHomeRunFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                }




                // Z1's position is read now, before any move, so the branch below reflects where
                // Z1 was when the call began.
                HXAxis z1GripperAxis = this._grippersComp.Axes.First(p => p.AxisName == machine.Z1AxisName);
                // True when Z1 currently sits above the gripper's ZHomePos.
                bool jugadaZ2HomeRun = z1GripperAxis.CurPos > gripper.ZHomePos;
                // True when the requested GripperHeight is above ZHomePos. These two flags select
                // one of the four travel sequences below.
                bool mustJudgeHomeRun = param.GripperHeight > gripper.ZHomePos;
                // Z1 is at or below home now but must end above it. _X is parked on the side of
                // the target Y first, then Z2 is raised to HHeight, then X/Y travel to the target.
                // Z1 extends last.
                if (jugadaZ2HomeRun == false && mustJudgeHomeRun == true)
                {
                    HXAxis _x = this._axesComp.Axes.First(p => p.Name == machine._X);
                    HXAxis currentYAxis = this._axesComp.Axes.First(p => p.Name == machine.YAxisName);

                    // _X goes to 0 when the target Y is past YMidPos, otherwise to 20 short of its
                    // MaxPos. Example: MaxPos 300 and Ypos below YMidPos give 280.
                    float xpos = (param.Ypos > gripper.YMidPos ? 0 : (_x.MaxPos - 20));

                    if (Math.Abs(_x.CurPos - xpos) > 0.01)
                    {

                        this.SetCurrentMoveAxisNames(new string[] { machine._X }, true);
                        stepOk = this._axesComp.MoveAbs(machine._X.ToString(), xpos, (int)param.Speed, true, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;


                    }

                    // Z2 is only ever raised here: it moves to HHeight only when its current
                    // position is larger, meaning lower, than HHeight.
                    float Z2SafePos = this._axesComp.Axes.First(p => p.Name == machine.Z2AxisName).CurPos;
                    if (Z2SafePos > param.HHeight)
                    {
                        if (Math.Abs(Z2SafePos - param.HHeight) > 0.01)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { machine.Z2AxisName }, true);
                            stepOk = this._axesComp.MoveAbs(machine.Z2AxisName, param.HHeight, (int)param.Speed, true, 60);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                    // Two-axis move of X and Y together to the target coordinates.
                    stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, param.Xpos, param.Ypos, (int)param.Speed, true);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    HXAxis x1 = this._grippersComp.Axes.First(p => p.AxisName == machine.Z1AxisName);
                    // Z1 uses a 0.1 tolerance, while machine axes use 0.01.
                    if (Math.Abs(x1.CurPos - param.GripperHeight) > 0.1)
                    {

                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                        // Moves the gripper's Z1 to GripperHeight; 0 and 60 are passed as the last
                        // two arguments, unlike the release move later, which passes 100.
                        stepOk = this._grippersComp.MoveAbs(machine.Name, param.GripperHeight, (int)param.Speed, 0, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplacedArmUp;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }


                }
                else if (jugadaZ2HomeRun == true && mustJudgeHomeRun == false)
                {
                    HXAxis _x = this._axesComp.Axes.First(p => p.Name == machine._X);
                    HXAxis currentYAxis = this._axesComp.Axes.First(p => p.Name == machine.YAxisName);

                    // Z1 is above home now but must end at or below it, so _X is placed by the
                    // current Y rather than the target Y.
                    float xpos = (currentYAxis.CurPos > gripper.YMidPos ? 0 : (_x.MaxPos - 20));

                    if (Math.Abs(_x.CurPos - xpos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { machine._X }, true);
                        stepOk = this._axesComp.MoveAbs(machine._X.ToString(), xpos, (int)param.Speed, true, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    float Z2SafePos = this._axesComp.Axes.First(p => p.Name == machine.Z2AxisName).CurPos;
                    if (Z2SafePos > param.HHeight && Math.Abs(Z2SafePos - param.HHeight) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { machine.Z2AxisName }, true);
                        stepOk = this._axesComp.MoveAbs(machine.Z2AxisName, param.HHeight, (int)param.Speed, true, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    HXAxis xAxis = _axesComp.GetAxisByName(machine.XAxisName);
                    HXAxis yAxis = _axesComp.GetAxisByName(machine.YAxisName);
                    // X and Y move to the gripper's extreme positions only if they are more than
                    // 0.01 beyond them; Y is compared against ZZeroExtremePos.
                    bool xIsExcute = xAxis.CurPos - gripper.XZeroExtremePos > 0.01f;
                    bool yIsExcute = yAxis.CurPos - gripper.ZZeroExtremePos > 0.01f;

                    if (xIsExcute || yIsExcute)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                        // An axis that is already within range keeps its current position as its
                        // target, so only the offending axis actually moves.
                        stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, xIsExcute ? gripper.XZeroExtremePos : xAxis.CurPos, yIsExcute ? gripper.ZZeroExtremePos : yAxis.CurPos, 100, true);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    HXAxis x1 = this._grippersComp.Axes.First(p => p.AxisName == machine.Z1AxisName);
                    if (Math.Abs(x1.CurPos - param.GripperHeight) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                        // Z1 goes to GripperHeight here, before X/Y travel to the target, so it is
                        // already at or below home during that travel.
                        stepOk = this._grippersComp.MoveAbs(machine.Name, param.GripperHeight, (int)param.Speed, 0, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplacedArmUp;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                    // Only after Z1 has been placed do X and Y travel to the target.
                    stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, param.Xpos, param.Ypos, (int)param.Speed, true);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                }
                else if (jugadaZ2HomeRun == true && mustJudgeHomeRun == true)
                {

                    HXAxis _x = this._axesComp.Axes.First(p => p.Name == machine._X);
                    HXAxis currentYAxis = this._axesComp.Axes.First(p => p.Name == machine.YAxisName);

                    // Z1 is above home both now and at the target. _X is first placed by the
                    // current Y.
                    float xpos = (currentYAxis.CurPos > gripper.YMidPos ? 0 : (_x.MaxPos - 20));
                    // XOR: true only when the current Y and the target Y lie on opposite sides of
                    // YMidPos. Example: current above, target below gives true; both above gives
                    // false.
                    bool xIsExcute = currentYAxis.CurPos > gripper.YMidPos ^ param.Ypos > gripper.YMidPos;


                    #region 先将Zlong移动至安全高度
                    if (Math.Abs(_x.CurPos - xpos) > 0.01)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { machine._X }, true);
                        stepOk = this._axesComp.MoveAbs(machine._X.ToString(), xpos, (int)param.Speed, true, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                    #endregion

                    float Z2SafePos = this._axesComp.Axes.First(p => p.Name == machine.Z2AxisName).CurPos;
                    if (Z2SafePos > param.HHeight)
                    {
                        if (Math.Abs(Z2SafePos - param.HHeight) > 0.01)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { machine.Z2AxisName }, true);
                            stepOk = this._axesComp.MoveAbs(machine.Z2AxisName, param.HHeight, (int)param.Speed, true, 60);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    // Crossing sides: X/Y go to the extremes and Z1 retracts to its HomePos. X/Y
                    // then travel, and _X is re-placed for the target side before Z1 extends to
                    // GripperHeight.
                    if (xIsExcute)
                    {

                        //将X和Y移至极限位置
                        HXAxis xAxis = this._axesComp.GetAxisByName(machine.XAxisName);
                        HXAxis yAxis = this._axesComp.GetAxisByName(machine.YAxisName);
                        bool xAxisIsExcute = xAxis.CurPos - gripper.XZeroExtremePos > 0.01f ? true : false;
                        bool yIsExcute = yAxis.CurPos - gripper.ZZeroExtremePos > 0.01f ? true : false;
                        if (xAxisIsExcute || yIsExcute)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                            stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, xAxisIsExcute ? gripper.XZeroExtremePos : xAxis.CurPos, yIsExcute ? gripper.ZZeroExtremePos : yAxis.CurPos, 100, true);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        //将夹爪Z轴缩回搬运前的状态
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                        // Z1 target here is the axis's own HomePos, not the gripper's ZHomePos
                        // used in the branch tests.
                        stepOk = this._grippersComp.MoveAbs(machine.Name, z1GripperAxis.HomePos, (int)param.Speed, 0, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplacedArmUp;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        //将machine的X,Y轴移至搬运位置
                        this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                        stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, param.Xpos, param.Ypos, (int)param.Speed, true);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // xpos is recomputed from the target Y, because the earlier value was
                        // based on the side Y has just left.
                        xpos = (param.Ypos > gripper.YMidPos ? 0 : (_x.MaxPos - 20));
                        if (Math.Abs(_x.CurPos - xpos) > 0.01)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { machine._X }, true);
                            stepOk = this._axesComp.MoveAbs(machine._X.ToString(), xpos, (int)param.Speed, true, 60);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        HXAxis gripAxis1 = this._grippersComp.Axes.First(p => p.AxisName == machine.Z1AxisName);
                        if (Math.Abs(gripAxis1.CurPos - param.GripperHeight) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                            stepOk = this._grippersComp.MoveAbs(machine.Name, param.GripperHeight, (int)param.Speed, 0, 60);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }


                    }
                    else
                    {
                        // Same side: Z1 can go straight to GripperHeight before X/Y travel, with
                        // no retraction and no second _X move.
                        HXAxis gripAxis1 = this._grippersComp.Axes.First(p => p.AxisName == machine.Z1AxisName);
                        if (Math.Abs(gripAxis1.CurPos - param.GripperHeight) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                            stepOk = this._grippersComp.MoveAbs(machine.Name, param.GripperHeight, (int)param.Speed, 0, 60);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                        stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, param.Xpos, param.Ypos, (int)param.Speed, true);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }


                }
                else
                {
                    // Z1 is at or below home both now and at the target. _X is not moved; Z2 is
                    // raised, X/Y go to the extremes, Z1 is set, and X/Y travel to the target.
                    float Z2SafePos = this._axesComp.Axes.First(p => p.Name == machine.Z2AxisName).CurPos;
                    if (Z2SafePos > param.HHeight)
                    {
                        if (Math.Abs(Z2SafePos - param.HHeight) > 0.01)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { machine.Z2AxisName }, true);
                            stepOk = this._axesComp.MoveAbs(machine.Z2AxisName, param.HHeight, (int)param.Speed, true, 60);
                            if (stepOk == false)
                            {
                                result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                    HXAxis xAxis = _axesComp.GetAxisByName(machine.XAxisName);
                    HXAxis z2Axis = _axesComp.GetAxisByName(machine.YAxisName);
                    // z2Axis actually holds the Y axis here, and it is compared against
                    // ZZeroExtremePos as in the other branches.
                    bool xIsExcute = xAxis.CurPos - gripper.XZeroExtremePos > 0.01f;
                    bool z2IsExcute = z2Axis.CurPos - gripper.ZZeroExtremePos > 0.01f;

                    if (xIsExcute || z2IsExcute)
                    {
                        this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                        stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, xIsExcute ? gripper.XZeroExtremePos : xAxis.CurPos, z2IsExcute ? gripper.ZZeroExtremePos : z2Axis.CurPos, 100, true);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    HXAxis gripAxis1 = this._grippersComp.Axes.First(p => p.AxisName == machine.Z1AxisName);
                    if (Math.Abs(gripAxis1.CurPos - param.GripperHeight) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                        stepOk = this._grippersComp.MoveAbs(machine.Name, param.GripperHeight, (int)param.Speed, 0, 60);
                        if (stepOk == false)
                        {
                            result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    this.SetCurrentMoveAxisNames(new string[] { machine.XAxisName, machine.YAxisName }, true);
                    stepOk = this._axesComp.MoveAbs(machine.XAxisName, machine.YAxisName, param.Xpos, param.Ypos, (int)param.Speed, true);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                #endregion

                #region 将夹爪放下
                // The descent splits in two only when VHeight exceeds 40 (twice safeZ). Example:
                // VHeight 100, Speed 50 moves Z2 to 80 at speed 50, then to 100 at speed 25.
                // VHeight 30 goes straight down at speed 25.
                if (param.VHeight - safeZ > safeZ)
                {
                    this.SetCurrentMoveAxisNames(new string[] { machine.Z2AxisName }, true);

                    stepOk = this._axesComp.MoveAbs(machine.Z2AxisName.ToString(), param.VHeight - safeZ, (int)param.Speed, true, 60);

                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // Half speed is cast to int, so odd speeds round down; for example, a Speed of
                    // 25 becomes 12.
                    stepOk = this._axesComp.MoveAbs(machine.Z2AxisName.ToString(), param.VHeight, (int)(param.Speed * 0.5), true, 60);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                else
                {
                    // Short descent: a single move at half speed. No SetCurrentMoveAxisNames call
                    // precedes it in this branch.
                    stepOk = this._axesComp.MoveAbs(machine.Z2AxisName.ToString(), param.VHeight, (int)(param.Speed * 0.5), true, 60);
                    if (stepOk == false)
                    {
                        result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }


                this.SetCurrentMoveAxisNamesOfGripper(new string[] { machine.Z1AxisName }, true);
                // Moves the gripper to the release position targetPos computed and range-checked
                // at the start, passing 100 where the Z1 moves passed 0.
                stepOk = this._grippersComp.MoveAbs(machine.Name, targetPos, (int)param.Speed, 100, 60);
                if (stepOk == false)
                {
                    result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // Now expects an empty hand (false); if the gripper still reports an object, the
                // call fails with GripperHasObj and Z2 is left lowered.
                stepOk = this._grippersComp.CheckObjectInHand(machine.Name, false, ref stateMatched, true);
                if (!stepOk || !stateMatched)
                {
                    result.AlarmInfo = Engine.Properties.Resources.GripperHasObj;
                    return result;
                }

                #endregion

                #region 退回安全位置
                this.SetCurrentMoveAxisNames(new string[] { machine.Z2AxisName }, true);
                // Z2 retracts to HHeight at full speed; if this fails, the object has already been
                // released but the call still returns Fail.
                stepOk = this._axesComp.MoveAbs(machine.Z2AxisName.ToString(), param.HHeight, (int)param.Speed, true, 60);
                if (stepOk == false)
                {
                    result.AlarmInfo = Engine.Properties.Resources.ReplaceLineFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                #endregion








                // isGriped is cleared only after every step, including the final retract, has
                // succeeded.
                result.Result = ResultType.Success;
                this.isGriped = false;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including First finding no matching axis, becomes the alarm text
                // with the result still Fail.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including early returns, and stops the interrupt listener
                // through its token.
                cancelToken.Cancel();
                try
                {
                    // t1 is null when the call returned before the listener started. Exceptions
                    // from waiting, such as cancellation surfacing from the task, are swallowed.
                    if (t1 != null) t1.Wait();
                }
                catch (Exception ex)
                {

                }
                // The final result is logged on every path, matching the parameter log written on
                // entry.
                LogHelper.Log("Place" + KeyValuePairToString(result));
            }


        }

        

        #endregion

    }
}
