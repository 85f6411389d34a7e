/*
 * Runs the desk tip-loading sequence for the Choice_SH model on one arm and returns an HxResult
 * that stays Fail unless the whole sequence completes. It first rejects bad machine states and
 * parameters, then converts the source position into one point per deck and derives the working
 * heights from those points. Next it checks axis and tip ranges and the current tip state, lifts
 * the Z channels, sets up the gripper axes, moves the tip axis, and travels in XY. StepNum then
 * picks the descend, load and raise pattern. CheckAndResponseInterruptSignal follows each motion,
 * and the finally block always cancels and waits on the GetAttr task before logging the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;
using System.Threading;

#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        /// <summary>
        /// 装针
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult LoadTip(LoadTipsMParamSH param)
        {
            // Runs before any this[...] lookup below, including the one that builds the initial
            // Information text on the next line.
            SetLanguage();
            // Result starts as Fail and only the line just before the normal return sets Success,
            // so every early return and the catch block report failure.
            HxResult result = new HxResult() { Information = this["PUSHCHOICEBLECHFILERD"] + param.SH_LoadTipAreaType.ToString(), Result = ResultType.Fail };
            // attrTask and cts are shared with the finally block, which cancels the token and
            // waits on the task whichever path leaves the method; attrTask stays null until the
            // GetAttr task is created.
            Task attrTask = null;
            CancellationTokenSource cts = new CancellationTokenSource();
            // Cleared at the start of each run; the CheckAndResponseInterruptSignal calls after
            // each motion step are the points where the method can stop early.
            currentInterruptCammand = InterruptCammand.None;
            string paramsJson = JsonConvert.SerializeObject(param);
            Log.AddLog(LogInfoType.SYS, "开启LoadTip-desk " + paramsJson);
            // Deserializing builds a new LoadTipsMParamSH, so the height fields written to param
            // later change this copy and not the caller's object.
            param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(paramsJson);
            // Fixed Z target used only for the first lift of the channels; it is separate from
            // param.IntilizationHeigh, which is derived from the deck points.
            float IntilizationHeigh = 45;
            bool isOk;
            try
            {
                #region form parameters.
                // Only the Choice_SH model may run this sequence; every other model fails here.
                if (Model !=  ModelType.Choice_SH)
                {
                    result.AlarmInfo = this["CHOICEEACHDECKSTARTLOADTIP"]; ;
                    return result;
                }
                // The state checks run in this order: connection, initialization, homing,
                // emergency stop. The first one that fails supplies the alarm.
                if (!this.Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = this["INURPAUSEMODE"];
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = this["HOMEERROR"];
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = this["EMGSTOPPED"];
                    return result;
                }

                //机械手手索引
                int iArmIndex = this.ArmIds.FindIndex(axis => axis == param.atArmId) + 1;
                // FindIndex gives -1 for an unknown arm id, which makes iArmIndex 0; a match at
                // list index 1 gives 2, so the index used here is one-based.
                AxisSet axisSet = this._axesComp[iArmIndex];
                // Rejects a missing axis set or an index past ArmNum; the index is applied to
                // _axesComp on the line above, before this bound check.
                if (axisSet == null || iArmIndex > this.ArmNum)
                {
                    result.AlarmInfo = this["ARMERROR"];
                    return result;
                }
                // Decks must be non-empty, each between 1 and 89, and without duplicates. {1,3}
                // passes, while {0}, {90} and {2,2} fail. Deck numbers are later used as one-based
                // indexes into ZAxisNames and TipNames.
                if (param.SH_AtDecks.Length == 0 || param.SH_AtDecks.Any(x => x <= 0 || x >= 90) || param.SH_AtDecks.Distinct().Count() != param.SH_AtDecks.Length)
                {
                    result.AlarmInfo = this["SYSSEWORONGSH"];
                    return result;
                }
                // Compares the caller's initialization height with the lowest source Z. With
                // Position0Z {30,25}, a value of 28 is above 25 and fails. This value is
                // overwritten below once the deck points are known.
                if (param.IntilizationHeigh > param.Position0Z.Min())
                {
                    result.AlarmInfo = this["INITMUSTUP"];
                    return result;
                }
                // The caller-supplied SH initialization height must be at least 9; it is also
                // replaced by a derived value below.
                if (param.SH_IntilizationHeigh < 9)
                {
                    result.AlarmInfo = GetAlarmhead() + this["INITUPLOWTHAN700"];
                    return result;
                }
                // Step 1 passes the press depth, cast to int, into LoadTip, so a zero depth is
                // refused before any motion.
                if (param.StepNum == 1 && param.SH_PressDepth == 0)
                {
                    result.AlarmInfo = GetAlarmhead() + this["INITUPLOWTHAN6334"];
                    return result;
                }
                //源头吸嘴坐标
                Point3D point0 = new Point3D(param.Position0X, param.Position0Y, param.Position0Z[0], 0);
                //转换按道箱吸嘴位置
                Point3D[] points = param.SH_AtDecks.Select(setindex => ConvertSHTipPos(param.atArmId, param.SH_LoadTipStartArea, param.SH_LoadTipAreaType, param.SH_ResultTipArea, setindex, param.Position0Z, point0)).ToArray();
                // Derived heights: the average Z of all deck points, for example points at Z 20
                // and 30 give 25. The first deck's Z becomes the SH height, and each deck's Z goes
                // into SH_SafeSetZ. The later moves use these values.
                param.IntilizationHeigh = points.Select(x => x.Z).Average();
                param.SH_IntilizationHeigh = points[0].Z;
                param.SH_SafeSetZ = points.Select(x => x.Z).ToArray();
                Log.AddLog(LogInfoType.SYS, this["SYSPOS"] + JsonConvert.SerializeObject(param));
                #endregion

                // The list grows in two stages: X and Y are checked against axis ranges first,
                // then two Z entries are added and the whole list is checked against tip ranges.
                List<AxisPos> checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(axisSet.XAxisName, param.Position0X));//X
                checkPositions.Add(new AxisPos(axisSet.YAxisName, param.Position0Y));//Y

                //检查轴坐标是否超范围
                if (!this.CheckAxisPosIsInRange(checkPositions, result, out result)) return result;

                //避免X,Y轴碰撞
                MoveArmToInitial(checkPositions);

                //取第一个通道高度
                checkPositions.Add(new AxisPos(axisSet.ZAxisNames[param.SH_AtDecks[0] - 1], param.Position0Z.Max()));//Z

                checkPositions.Add(new AxisPos(axisSet.ZAxisNames[param.SH_AtDecks[0] - 1], param.IntilizationHeigh));//Z1

                //检查取针地址是否超范围
                if (!this.CheckTipPosIsInRange(checkPositions, result, out result)) return result;

                //未安装枪头提示
                var deckTipNames = param.SH_AtDecks.Select(index => axisSet.TipNames[index - 1]);
                bool isExist = false;
                List<string> infos = new List<string>();
                // Called with false before any loading; both the call result and isExist must be
                // true, and infos supplies the detail appended to the alarm.
                bool tipCheckOk = this._tipsComp.CheckTipMound(deckTipNames, false, out isExist, out infos);

                if (!tipCheckOk || !isExist)
                {
                    result.AlarmInfo = this["ENERGYNOINSTALLED"] + this["tips"] + string.Join(";", infos);
                    return result;
                }
                // The token passed to the Task constructor can only stop a task that has not
                // started yet. GetAttr itself gets no token, so the finally block waits for it to
                // finish.
                attrTask = new Task(param.GetAttr, cts.Token);
                attrTask.Start();
                List<HXAxis> axes = axisSet.ZAxisNames.Select(name => _axesComp.FindAxis(name)).ToList();
                // Only axes whose Id is a positive multiple of 3 count here; Ids 3 and 6 are kept,
                // while 0 and 4 are dropped.
                List<HXAxis> zAxes = axes.FindAll(x => x.Id % 3 == 0 && x.Id > 0);
                var zAxisNames = zAxes.Select(x => x.Name);
                if (zAxes.Count() > 0)
                {
                    // Only the all-safe flag is used. When every selected Z axis can go to 45
                    // together, just those axes move. Otherwise every tip channel of the arm is
                    // sent to 45.
                    _tipsComp.CheckSafeMoveZ(zAxisNames, Enumerable.Repeat(IntilizationHeigh, zAxes.Count()).ToArray(), out bool bsafeh, out List<int> safenum, out bool bsafel, out float[] samesafepos);
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(zAxisNames, true);
                        isOk = _tipsComp.MoveAbsZ(zAxisNames, Enumerable.Repeat(IntilizationHeigh, zAxes.Count()).ToArray());
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(IntilizationHeigh, axisSet.TipNames.Length).ToArray());
                    }

                    if (!isOk)
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Because of the model check at the top, this condition always holds when
                // execution reaches it.
                if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)
                {
                    // First throws when no axis name contains the given name; the catch block then
                    // reports the exception text as the alarm.
                    HXAxis gpAxis = _grippersComp.Axes.First(a => a.Name.Contains(axisSet.GripperAxisName));


                    //移动夹爪轴到装接位置
                    float startAngle = gpAxis.GetCmdPos();
                    float angle = _axesComp.Axes.First(a => a.Name.Contains(axisSet.GripperAngleAxisName)).GetCmdPos();

                    // Only a positive angle above 0.01 is driven back to 0; a negative angle is
                    // left where it is.
                    if (angle > 0 && Math.Abs(angle) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axisSet.GripperAngleAxisName }, true);
                        isOk = _axesComp.SinglyCoordinateMove(axisSet.GripperAngleAxisName, 0, 100, true);
                        if (!isOk)
                        {
                            result.AlarmInfo = this["ZBACKFAILLED"];
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    //移动夹爪角度到取针位置
                    float gpAngle = _axesComp.Axes.First(axis => axis.Name.Contains(axisSet.GripperRotateAxisName)).GetCmdPos();

                    HXGripper hXGripper = _grippersComp[axisSet.GripperName];
                    // Gripper preparation runs only when Position0X exceeds
                    // GripperTipShakeMinHeight; otherwise the gripper axes are not touched.
                    if (param.Position0X > hXGripper.GripperTipShakeMinHeight)
                    {
                        // When not already gripping and the hand check reports an object, the
                        // motor axis is closed only if its position is more than 0.1 from zero.
                        if (!isGriped)
                        {
                            isOk = _grippersComp.CheckObjectInHand(axisSet.GripperName, false, out bool exists, withWarning: true);//检查是否安装枪头,设置收紧夹爪电机电流
                            if (isOk && exists)
                            {
                                HXAxis motorAxis = _grippersComp.Axes.First(a => a.Name.Contains(axisSet.GripperMotorName)); //电机
                                if (Math.Abs(motorAxis.GetCmdPos()) > 0.1f)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperMotorName }, true);
                                    isOk = _grippersComp.CloseGripper(axisSet.GripperName, 0, 100, 30, 10);
                                    if (!isOk)
                                    {
                                        result.AlarmInfo = this["CLOSEERRFAIL"];
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                            }
                        }
                        // Rotates to GripperTipAngle only when the rotate axis differs from it by
                        // more than 0.01, which avoids a needless move.
                        if (Math.Abs(gpAngle - hXGripper.GripperTipAngle) > 0.01f)
                        {
                            SetCurrentMoveAxisNames(new string[] { axisSet.GripperRotateAxisName }, true);
                            isOk = _axesComp.SinglyCoordinateMove(axisSet.GripperRotateAxisName, hXGripper.GripperTipAngle, 100, true);
                            if (!isOk)
                            {
                                result.AlarmInfo = this["CRXZBACKFAIL"];
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // Uses a looser 0.1 tolerance; the gripper is driven to GripperTipMinAngle
                        // with velocity 100 and flag 60.
                        if (Math.Abs(startAngle - hXGripper.GripperTipMinAngle) > 0.1f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperAxisName }, true);
                            isOk = _grippersComp.GripperCoordinateMove(axisSet.GripperName, hXGripper.GripperTipMinAngle, velocity: 100, acc: 0, flag: 60);
                            if (!isOk)
                            {
                                result.AlarmInfo = this["GRIPPERSADJUSTFAIL"];
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                //移到取针点,并将夹紧器光到可取针位置
                float targetTipsHeight = param.SH_IntilizationHeigh;
                // The target is the first deck's converted Z. The move is skipped when the tip
                // axis is already within 0.01 of it.
                float curTipsHeight = _tipsComp[axisSet.TipAxisName].GetCmdPos();
                if (Math.Abs(curTipsHeight - targetTipsHeight) > 0.01)
                {
                    isOk = _tipsComp.MoveAbsZCurrent(targetTipsHeight, 100);
                    if (!isOk)
                    {
                        result.AlarmInfo = "MoveAbsZ sReturn Failed,BC1002";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                //所有移动枪头取针通道名称数组
                SetCurrentMoveAxisNames(new string[] { }, true);


                //桌面取针如果安全高度和XY坐标与取针通道坐标不匹配，则移动到指定XY上方
                Task<bool> waitTask = null;
                // Uses the same Id filter as the earlier lift, so it selects the same axes as
                // zAxes.
                List<HXAxis> tipZAxes = axes.FindAll(x => x.Id % 3 == 0 && x.Id > 0);
                if (tipZAxes.Count() > 0)
                {
                    float initx = _axesComp[axisSet.XAxisName].GetCmdPos();
                    float inity = _axesComp[axisSet.YAxisName].GetCmdPos();
                    // When X or Y is more than 100 away from the source, the tips are lifted on a
                    // background task while the XY move runs. For example, X at 300 with a target
                    // of 150 differs by 150 and starts the lift.
                    if (Math.Abs(initx - param.Position0X) > 100 || Math.Abs(inity - param.Position0Y) > 100)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, false);
                        waitTask = new Task<bool>(() => { return _tipsComp.LiftTipByZero(2, 10000, false); }, cts.Token);
                        waitTask.Start();
                    }

                }

                //移动XY轴
                SetCurrentMoveAxisNames(new string[] { axisSet.XAxisName, axisSet.YAxisName }, false);
                // Moves X and Y together to the source point at speed 100; the arm has already
                // been checked in range and sent to its initial position.
                isOk = _axesComp.ImmediateMovexyz(axisSet.XAxisName, axisSet.YAxisName, param.Position0X, param.Position0Y, 100);
                if (!isOk)
                {
                    result.AlarmInfo = this["sMachinebase_Tips"];
                    return result;
                }
                //是否中断                
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The lift task is only waited on after the XY move and its interrupt check; a
                // false result from LiftTipByZero fails the operation.
                if (waitTask != null)
                {
                    waitTask.Wait();
                    if (!waitTask.Result)
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                }



                // Step 0 stops after positioning over the source. Result is still Fail, and this
                // alarm text is returned with it.
                if (param.StepNum == 0)
                {
                    result.AlarmInfo = this["CHOICEEACHDECKSTARTLOADTIP"];
                    return result;
                }


                // Step 1 lowers each deck channel to its source Z minus 10; Z {40,42} gives
                // targets {30,32}. If not all can move safely but the looser flag holds, every
                // channel moves to samesafepos; otherwise it fails.
                if (param.StepNum == 1)
                {
                    float tipOffset = 10;

                    _tipsComp.CheckSafeMoveZ(deckTipNames, param.Position0Z.Select(x => x - tipOffset).ToArray(), out bool bsafeh, out List<int> safenum, out bool bsafel, out float[] samesafepos);
                    //1.XBOT上所有取针通道都安全，同一移动，2.XBOT上单个取针通道安全，单个移动，3.XBOT上所有取针通道都不安全，枪头高度10mm，试吸能吸到枪头就安全
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(deckTipNames, true);
                        isOk = _tipsComp.MoveAbsZ(deckTipNames, param.Position0Z.Select(x => x - tipOffset).ToArray());
                    }
                    else if (bsafel)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, samesafepos);
                    }
                    else
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001" + ";" + GetAlarmhead();
                        return result;
                    }
                    if (!isOk)
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    //工位装口
                    tipOffset = 20;
                    SetCurrentMoveTipNames(deckTipNames, true);
                    isOk = _tipsComp.LoadTip(deckTipNames, 0, 0, (int)param.SH_PressDepth, param.Position0Z[0] - tipOffset);
                    if (!isOk)
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // After loading, the channels rise to the derived average height using the
                    // same all-safe, partly-safe or fail choice as the descent.
                    _tipsComp.CheckSafeMoveZ(deckTipNames, Enumerable.Repeat(param.IntilizationHeigh, deckTipNames.Count()).ToArray(), out bsafeh, out safenum, out bsafel, out samesafepos);
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(deckTipNames, true);
                        isOk = _tipsComp.MoveAbsZ(deckTipNames, Enumerable.Repeat(param.IntilizationHeigh, deckTipNames.Count()).ToArray());
                    }
                    else if (bsafel)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(param.IntilizationHeigh, axisSet.TipNames.Length).ToArray());
                    }
                    else
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                    if (!isOk)
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;



                    SetCurrentMoveTipNames(null, true);
                    //判断是否装载到枪头 (XBOT枚举 /Desk空气枪头传感器/弹偏酶标仪是和桌子XBOT集成一体)
                    isOk = _tipsComp.CheckTipMound(deckTipNames, true, out isExist, out infos);
                    if (!isOk || !isExist)
                    {
                        result.AlarmInfo = this["ENERGYNOINSTALLED"] + this["tips"] + string.Join(";", infos);
                        return result;
                    }
                }
                else if (param.StepNum == 2)
                {
                    // Step 2 uses no offset, so the channels go straight to their source Z values
                    // and no LoadTip call is made.
                    float tipOffset = 0;
                    _tipsComp.CheckSafeMoveZ(deckTipNames, param.Position0Z.Select(x => x - tipOffset).ToArray(), out bool bsafeh, out List<int> safenum, out bool bsafel, out float[] samesafepos);
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(deckTipNames, true);
                        isOk = _tipsComp.MoveAbsZ(deckTipNames, param.Position0Z.Select(x => x - tipOffset).ToArray());
                    }
                    else if(bsafel)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, samesafepos);
                    }
                    else
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001" + ";" + GetAlarmhead();
                        return result;
                    }
                    if (!isOk)
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Blocks the calling thread for 3 seconds at the source height before the
                    // channels are raised again.
                    Thread.Sleep(3000);
                    // Raises to the derived average height. This step ends without an interrupt
                    // check or a tip-mount check after the raise.
                    _tipsComp.CheckSafeMoveZ(deckTipNames, Enumerable.Repeat(param.IntilizationHeigh, deckTipNames.Count()).ToArray(), out bsafeh, out safenum, out bsafel, out samesafepos);
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(deckTipNames, true);
                        isOk = _tipsComp.MoveAbsZ(deckTipNames, Enumerable.Repeat(param.IntilizationHeigh, deckTipNames.Count()).ToArray());
                    }
                    else if (bsafel)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(param.IntilizationHeigh, axisSet.TipNames.Length).ToArray());
                    }
                    else
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                    if (!isOk)
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                }
                else if (param.StepNum == 3)
                {
                    // Step 3 lowers the channels to 15 below each source Z, for example 40 gives
                    // 25, before loading.
                    float tipOffset = 15;
                    _tipsComp.CheckSafeMoveZ(deckTipNames, param.Position0Z.Select(x => x - tipOffset).ToArray(), out bool bsafeh, out List<int> safenum, out bool bsafel, out float[] samesafepos);
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(deckTipNames, true);
                        isOk = _tipsComp.MoveAbsZ(deckTipNames, param.Position0Z.Select(x => x - tipOffset).ToArray());
                    }
                    else if (bsafel)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, samesafepos);
                    }                    
                    else
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001" + ";" + GetAlarmhead();
                        return result;
                    }
                    if (!isOk)
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    //工位装口
                    tipOffset = 20;
                    SetCurrentMoveTipNames(deckTipNames, true);
                    // Unlike step 1, the full source Z array is passed to LoadTip and the press
                    // depth argument is 0.
                    isOk = _tipsComp.LoadTip(deckTipNames, param.Position0Z, 0, 0, param.Position0Z[0] - tipOffset);
                    if (!isOk)
                    {
                        result.AlarmInfo = "8MoveAbsZ sReturn Failed,BSH1001";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Reuses the out variables from the descent check to choose how the channels
                    // are raised to the derived average height.
                    _tipsComp.CheckSafeMoveZ(deckTipNames, Enumerable.Repeat(param.IntilizationHeigh, deckTipNames.Count()).ToArray(), out  bsafeh, out  safenum, out  bsafel, out  samesafepos);
                    if (bsafeh)
                    {
                        SetCurrentMoveTipNames(deckTipNames, true);
                        isOk = _tipsComp.MoveAbsZ(deckTipNames, Enumerable.Repeat(param.IntilizationHeigh, deckTipNames.Count()).ToArray());
                    }
                    else if (bsafel)
                    {
                        SetCurrentMoveTipNames(axisSet.TipNames, true);
                        isOk = _tipsComp.MoveAbsZ(axisSet.TipNames, Enumerable.Repeat(param.IntilizationHeigh, axisSet.TipNames.Length).ToArray());
                    }
                    else
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                    if (!isOk)
                    {
                        result.AlarmInfo = this["SENDORDERFAILED"];
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;



                    SetCurrentMoveTipNames(null, true);
                    //判断是否装载到枪头 (XBOT枚举 /Desk空气枪头传感器/弹偏酶标仪是和桌子XBOT集成一体)
                    isOk = _tipsComp.CheckTipMound(deckTipNames, true, out isExist, out infos);
                    if (!isOk || !isExist)
                    {
                        result.AlarmInfo = this["ENERGYNOINSTALLED"] + this["tips"] + string.Join(";", infos);
                        return result;
                    }
                }
                // Reached after step 1, 2 or 3 completes, and also for StepNum values above 3,
                // which skip all step blocks after the XY move.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, becomes the alarm, and result
                // keeps its Fail state.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every return, including the early validation returns where attrTask is
                // still null and the wait is skipped. Exceptions from the wait are swallowed so
                // that the final log line is always written.
                cts.Cancel();
                try
                {
                    if (attrTask != null)
                        attrTask.Wait();
                }
                catch (Exception) { }
                Log.AddLog(LogInfoType.SYS, this["OVERLIFTTIP"] + JsonConvert.SerializeObject(result));
            }
        }
    }
}
