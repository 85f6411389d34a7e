/*
 * Performs one dispense with an arm's allocated tips, from a copy of the caller's parameters. The
 * flow first checks the machine state, parameter values, axis and tip travel ranges, and that
 * every allocated tip is mounted. It then drives the hardware in order: raise Z axes to the travel
 * height, move the gripper out of the way, position Y and X, detect the liquid surface or move Z
 * to the dispense heights, dispense, optionally check air pressure, optionally mix, optionally
 * touch off, and raise Z again. Each hardware call returns a bool; on false the method fills
 * AlarmInfo and returns, and after most moves CheckAndResponseInterruptSignal may end the call
 * with its own result. A background task runs for the whole call and is cancelled and awaited in
 * the finally block, which also logs the final result.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// MachineT400类
    /// </summary>
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// 排液函数
        /// </summary>
        /// <param name="param">入参</param>
        /// <returns>结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Dispense(DispenseMParamSH param)
        {
            // Runs before the first StringTable lookup, which happens on the next statement when
            // the result's Information text is built.
            SetLanguage();
            // The result starts as Fail with the arm number in Information; an early return that
            // only sets AlarmInfo leaves Result at Fail, and Success can be set only by the last
            // step near the end.
            HxResult res = new HxResult()
            {
                Information = StringTable["Arm"] + param.armID.ToString(),
                Result = ResultType.Fail
            };
            // upAnd holds the outcome of the latest hardware or check call; the final Success or
            // Fail decision reads the value left by the last Z raise.
            bool upAnd = false;
            // exist is filled by reference, first by the tip-mount check and later by the
            // gripper's object-in-hand check; noTipNames receives the names of tips the mount
            // check found missing.
            bool exist = false;
            // alarmCodes is filled by reference by liquid detection, dispense and aspirate calls;
            // the failure handlers read it index by index in step with tipNames to report failing
            // channels.
            AlarmCodeType[] alarmCodes = null;
            List<string> noTipNames = null;
            // Filled by reference on each poll of the air-pressure check, one reading per
            // allocated tip.
            float[] pressures = null;
            // Holds the background task started after the tip check; it stays null if the call
            // returns earlier, which is why the finally block uses a null-conditional Wait.
            Task taskSign = null;
            // Cancelled in the finally block to end the background task's loop.
            CancellationTokenSource cts = new CancellationTokenSource();//超时取消标志
            // This shared static field is reset to None at the start of each call, so a value left
            // from an earlier operation is not carried into this one.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // The parameters are serialized once for the start log and then deserialized into a
            // new object. The fields this method writes (dispenseState, channelCount,
            // averageHeight, tipX, liquidHeights) therefore change the copy and not the object the
            // caller passed in.
            string content = JsonConvert.SerializeObject(param);
            TraceLog.WriteLine("Dispense,Start,Param=" + content);
            param = JsonConvert.DeserializeObject<DispenseMParamSH>(content);
            // dispenseState is set on the copy before validation, so the parameter log written
            // after the coordinate step shows it as 1.
            param.dispenseState = 1;

            try
            {
                #region 机器状态检查

                // Machine state is checked in a fixed order: connection, initialization, homing,
                // then emergency stop. The first failing check ends the call with its own message.
                if (Connected == false)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }

                if (isInitialize == false)
                {
                    res.AlarmInfo = StringTable["NotInitialize"];
                    return res;
                }

                if (isHome == false)
                {
                    res.AlarmInfo = StringTable["NotHome"];
                    return res;
                }

                if (isEMGStop == true)
                {
                    res.AlarmInfo = StringTable["IsEMGStop"];
                    return res;
                }

                #endregion

                #region 参数合规检查

                // Moving while dispensing is refused at this point with a configuration error that
                // names the field.
                if (param.moveDispense == true)
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【moveDispense】";
                    return res;
                }

                // ArmIds is searched for the arm and the index is shifted by one, so the first arm
                // in the list maps to component index 1; an arm missing from ArmIds gives
                // FindIndex -1 and so index 0.
                int iAxisIndex = ArmIds.FindIndex(i => i == param.armID) + 1;
                AxisSet pipetteAxisSet = (AxisSet)_axesComp[iAxisIndex];
                // The cast axis set must exist, and the 1-based index must not exceed ArmNum.
                if (pipetteAxisSet == null || iAxisIndex > ArmNum)
                {
                    res.AlarmInfo = StringTable["ItemError"];
                    return res;
                }

                // Negative values are rejected for the first channel volume and for the air gap,
                // excess and mix volumes, whether or not those options are enabled.
                if (param.volumes[0] < 0 || param.airGapVolume < 0 || param.excessVolume < 0 || param.mixVolume < 0)
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"];
                    return res;
                }

                // totalVolume is the volume the first allocated tip must hold. extraVolume is the
                // amount added to each channel's requested volume when dispensing.
                float totalVolume = 0;
                float extraVolume = 0;
                // tipAllocation values are 1-based channel numbers, hence the -1 when indexing
                // TipNames. tipVolume is the liquid currently recorded in the first allocated tip.
                float tipVolume = _tipsComp.GetTip(pipetteAxisSet.TipNames[param.tipAllocation[0] - 1]).Liquid.Volume;
                if (param.dispenseAll == true)
                {
                    // In dispense-all mode both values equal the held volume, so the overflow test
                    // below cannot fail for that mode.
                    totalVolume = extraVolume = tipVolume;
                }
                else
                {
                    // Only enabled extras count. For example, an air gap of 10 and an excess of 5
                    // give extraVolume 15, and with volumes[0] = 50, totalVolume becomes 65.
                    if (param.useAirGap == true)
                        extraVolume = extraVolume + param.airGapVolume;
                    if (param.useExcessVolume == true)
                        extraVolume = extraVolume + param.excessVolume;
                    totalVolume = extraVolume + param.volumes[0];
                }
                // A tolerance of 1 is allowed. With tipVolume 65, a total of 65.8 passes, while
                // 66.5 is rejected with both numbers shown in the message.
                if (totalVolume - tipVolume > 1)
                {
                    res.AlarmInfo = StringTable["VolumeOverflow"] + string.Format("【{0}>{1}】", totalVolume, tipVolume);
                    return res;
                }
                // The travel height may not be greater than the smallest dispense height. Depth is
                // computed later as bottom minus surface, so larger Z values are treated as
                // deeper, and the travel height must not lie deeper than any dispense height.
                if (param.travelHeight > param.dispenseHeights.Min())
                {
                    res.AlarmInfo = StringTable["ParamMoldValError"];
                    return res;
                }
                // Every spacing must be zero or positive.
                if (param.tipSpacings.Any(i => i < 0f))
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【tipSpacings】";
                    return res;
                }
                // tipAllocation, volumes and dispenseHeights are parallel per-channel arrays and
                // must be the same length; channelCount is then taken from that length.
                if (param.tipAllocation.Length != param.volumes.Length
                    || param.tipAllocation.Length != param.dispenseHeights.Length)
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【tipAllocation】";
                    return res;
                }
                param.channelCount = param.tipAllocation.Length;

                // With liquid detection on, the search must start at a smaller Z than its limit,
                // for example start 20 and max 60.
                if (param.liquidDetect && param.detectStartHeight >= param.detectMaxHeight)
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【detectStartHeight】";
                    return res;
                }

                // Following the liquid while mixing uses surface-relative heights. So when
                // detection, mixing and follow are all enabled, both mix height modes must be 0.
                if (param.liquidDetect && param.mixAfterDispense && param.mixFollowLiquid
                    && (param.mixAspirateHeightMode != 0 || param.mixDispenseHeightMode != 0))
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【mixHeightMode】";
                    return res;
                }

                // Following the liquid requires liquid detection, because the follow path only
                // mixes after a successful detection.
                if (param.liquidDetect == false && param.mixFollowLiquid)
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【mixFollowLiquid】";
                    return res;
                }

                // The dispense speed, acceleration and stop speed must all be greater than zero.
                if (param.dispenseSpeed <= 0 || param.dispenseAcceleration <= 0 || param.stopSpeed <= 0)
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【dispenseSpeed】";
                    return res;
                }

                // The Z speed and acceleration must be positive; touchOffSpeed is checked only
                // when touch-off is enabled.
                if (param.zSpeed <= 0 || param.zAcceleration <= 0 || (param.touchOff && param.touchOffSpeed <= 0))
                {
                    res.AlarmInfo = StringTable["ConfigItemValError"] + "【zSpeed】";
                    return res;
                }

                #endregion

                #region 坐标计算

                // Per-channel target positions are derived from the start X and Y, the first
                // dispense height and the spacings. Later XY moves use only the first position's
                // X, Y and R.
                Point3D startPos = new Point3D(param.tipStart_X, param.tipStart_Y, param.dispenseHeights[0], 0f);
                Point3D[] tipPositions = param.tipAllocation.Select(i =>
                    _tipsComp.GetTipPosition(i, startPos, param.tipSpacings, false)).ToArray();
                // The average and per-channel Z values of these positions are written to the
                // parameter copy and logged. liquidHeights is replaced by the detected surfaces
                // when detection runs.
                param.averageHeight = tipPositions.Select(i => i.Z).Average();
                param.tipX = tipPositions[0].X;
                param.liquidHeights = tipPositions.Select(i => i.Z).ToArray();
                TraceLog.WriteLine("Dispense,Param=" + JsonConvert.SerializeObject(param));

                // Well top heights are translated per channel with the same position function,
                // keeping only Z. Mix height mode 1 adds its offset to these values.
                Point3D topPos = new Point3D(param.tipStart_X, param.tipStart_Y, param.wellTopHeight, 0f);
                float[] topHeights = param.tipAllocation.Select(i =>
                    _tipsComp.GetTipPosition(i, topPos, param.tipSpacings, false)).Select(i => i.Z).ToArray();

                // Well bottom heights are translated per channel in the same way. Mix height mode
                // 2 subtracts its offset from them, and the detection step measures liquid depth
                // from them.
                Point3D bottomPos = new Point3D(param.tipStart_X, param.tipStart_Y, param.wellBottomHeight, 0f);
                float[] bottomHeights = param.tipAllocation.Select(i =>
                    _tipsComp.GetTipPosition(i, bottomPos, param.tipSpacings, false)).Select(i => i.Z).ToArray();

                // Stays null unless liquid detection runs. Mix height mode 0 then falls back to
                // dispenseHeights.
                float[] surfaceHeights = null;

                #endregion

                #region 行程校验

                List<AxisPos> axisPosList = new List<AxisPos>();//各轴单次移动到的总坐标
                List<AxisPos> tipPosList = new List<AxisPos>();//各枪头中心总坐标

                // Range checks cover the start X plus the first and last Y axes. The last Y axis,
                // at index TipsAll.Count - 1, is checked against the R component, the same value
                // later passed to MoveAbsY.
                axisPosList.Add(new AxisPos(pipetteAxisSet.XAxisName, param.tipStart_X));
                tipPosList.Add(new AxisPos(pipetteAxisSet.YAxisNames[0], tipPositions[0].Y));
                tipPosList.Add(new AxisPos(pipetteAxisSet.YAxisNames[_tipsComp.TipsAll.Count - 1], tipPositions[0].R));

                // When not dispensing all, the requested volume plus enabled extras, and
                // separately the mix volume, must each fit the first tip's MaxVolume; the error
                // message names that tip and the volume.
                if (param.dispenseAll == false)
                {
                    float aspVolume = param.volumes[0];
                    if (param.useAirGap) aspVolume += param.airGapVolume;
                    if (param.useExcessVolume) aspVolume += param.excessVolume;
                    HXTip firstTip = _tipsComp.GetTip(pipetteAxisSet.TipNames[param.tipAllocation[0] - 1]);
                    if (aspVolume > firstTip.MaxVolume)
                    {
                        res.AlarmInfo = string.Format("【{0}:{1}】", firstTip.Name, aspVolume) + StringTable["TipCapacityOverflow"];
                        return res;
                    }
                    if (param.mixVolume > firstTip.MaxVolume)
                    {
                        res.AlarmInfo = string.Format("【{0}:{1}】", firstTip.Name, param.mixVolume) + StringTable["TipCapacityOverflow"];
                        return res;
                    }
                }

                // Touch-off targets are added to the range lists before any motion, so a touch-off
                // that would leave the allowed travel fails before the arm moves.
                if (param.touchOff)
                {
                    float touchPos = 0f;
                    Point3D touchTipPos = null;
                    switch (param.touchOffDirection)
                    {
                        // Directions 1 and 2 push along X by adding or subtracting
                        // touchOffDistance from the start X; for example, a start of 100 and a
                        // distance of 2 check X = 102 or X = 98.
                        case 1:
                            touchPos = param.tipStart_X + param.touchOffDistance;
                            axisPosList.Add(new AxisPos(pipetteAxisSet.XAxisName, touchPos));
                            break;
                        case 2:
                            touchPos = param.tipStart_X - param.touchOffDistance;
                            axisPosList.Add(new AxisPos(pipetteAxisSet.XAxisName, touchPos));
                            break;
                        // Directions 3 and 4 shift the start Y and recompute the first tip's
                        // position, so both end Y axes are range-checked at the touched position.
                        // Other direction values add no entry.
                        case 3:
                            touchPos = param.tipStart_Y + param.touchOffDistance;
                            startPos = new Point3D(param.tipStart_X, touchPos, param.dispenseHeights[0], 0f);
                            touchTipPos = _tipsComp.GetTipPosition(param.tipAllocation[0], startPos, param.tipSpacings, false);
                            tipPosList.Add(new AxisPos(pipetteAxisSet.YAxisNames[0], touchTipPos.Y));
                            tipPosList.Add(new AxisPos(pipetteAxisSet.YAxisNames[_tipsComp.TipsAll.Count - 1], touchTipPos.R));
                            break;
                        case 4:
                            touchPos = param.tipStart_Y - param.touchOffDistance;
                            startPos = new Point3D(param.tipStart_X, touchPos, param.dispenseHeights[0], 0f);
                            touchTipPos = _tipsComp.GetTipPosition(param.tipAllocation[0], startPos, param.tipSpacings, false);
                            tipPosList.Add(new AxisPos(pipetteAxisSet.YAxisNames[0], touchTipPos.Y));
                            tipPosList.Add(new AxisPos(pipetteAxisSet.YAxisNames[_tipsComp.TipsAll.Count - 1], touchTipPos.R));
                            break;
                    }
                }

                // Checks the X entries now; on failure the method returns the result as updated by
                // the range check.
                if (CheckAxisPosIsInRange(axisPosList, res, out res) == false) return res;

                // Z checks use only the first allocated channel's axis: the travel height, the
                // first dispense height and, for mix height modes 1 and 2, top + offset or bottom
                // - offset. For example, top 10 with offset 2 gives 12. Mode 0 is checked only
                // after detection, once surfaces are known.
                tipPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[0] - 1], param.travelHeight));
                tipPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[0] - 1], param.dispenseHeights[0]));
                if (param.mixAspirateHeightMode == 1)
                    tipPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[0] - 1], param.wellTopHeight + param.mixAspirateOffset));
                else if (param.mixAspirateHeightMode == 2)
                    tipPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[0] - 1], param.wellBottomHeight - param.mixAspirateOffset));
                if (param.mixDispenseHeightMode == 1)
                    tipPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[0] - 1], param.wellTopHeight + param.mixDispenseOffset));
                else if (param.mixDispenseHeightMode == 2)
                    tipPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[0] - 1], param.wellBottomHeight - param.mixDispenseOffset));

                if (CheckTipPosIsInRange(tipPosList, res, out res) == false) return res;

                #endregion

                #region 枪头检查

                // tipNames is a lazy query, so each later Count, ElementAt or pass re-runs it over
                // tipAllocation. Its order matches tipAllocation, which the failure loops rely on
                // to map an alarm index back to a channel.
                IEnumerable<string> tipNames = param.tipAllocation.Select(i => pipetteAxisSet.TipNames[i - 1]);
                // Every allocated tip must be mounted. On failure the message lists the names
                // reported as missing.
                upAnd = _tipsComp.CheckTipMound(param.tipAllocation.Select(i => pipetteAxisSet.TipNames[i - 1]), true, ref exist, ref noTipNames);
                if (upAnd == false || exist == false)
                {
                    res.AlarmInfo = StringTable["NoTip"] + ":" + string.Join(",", noTipNames);
                    return res;
                }

                #endregion

                // The background task sleeps in Task_DelayMs steps until Driver is null or the
                // token is cancelled. The finally block cancels and waits for it on every exit
                // from the try.
                taskSign = Task.Factory.StartNew(() =>
                {
                    while (Driver != null && cts.IsCancellationRequested == false)//Task终止条件
                        Thread.Sleep(Task_DelayMs);
                }, cts.Token);

                #region Z轴抬升至安全高度

                // zAxisNames has one entry per allocated channel; its count sets the length of the
                // blow-out and mix volume arrays passed to dispense and aspirate.
                IEnumerable<string> zAxisNames = param.tipAllocation.Select(i =>
                    _tipsComp.GetAxis(pipetteAxisSet.ZAxisNames[i - 1])).Select(i => i.Name);
                // Every Z axis of the arm is examined, not just the allocated ones. Axes
                // positioned deeper than travelHeight are raised to it at speed 100 before any
                // gripper or XY motion.
                List<HXAxis> zAxes = pipetteAxisSet.ZAxisNames.Select(i => _tipsComp.GetAxis(i)).ToList();
                List<HXAxis> lowZAxes = zAxes.FindAll(i => i.Position > param.travelHeight);
                // ZAxisNames and TipNames are treated as parallel arrays, so an axis's index in
                // ZAxisNames selects its tip name.
                IEnumerable<string> lowTipNames = lowZAxes.Select(i =>
                    pipetteAxisSet.TipNames[Array.IndexOf(pipetteAxisSet.ZAxisNames, i.Name)]);
                if (lowZAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    upAnd = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.travelHeight, lowZAxes.Count()).ToArray(), 100);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["MoveZTravelError"];
                        return res;
                    }
                    // After each completed move the interrupt signal is checked; a false return
                    // ends the call with the result it produced.
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                }

                #endregion

                #region 夹爪避让

                // The gripper rotation position is read here, before any gripper motion, and is
                // compared with the avoid rotation further down.
                HXAxis gripperRotateAxis = _grippersComp.Axes.First(i => i.Name == pipetteAxisSet.GripperRotateAxisName);
                float gripperRotatePos = gripperRotateAxis.Position;
                float headZPos = _axesComp.Axes.First(i => i.Name == pipetteAxisSet.HeadZAxisName).Position;
                // The head Z axis is moved to 0 only when its position is above 0.01; zero and
                // negative positions are left alone.
                if (headZPos > 0f && Math.Abs(headZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.HeadZAxisName }, true);
                    upAnd = _axesComp.MoveAbs(pipetteAxisSet.HeadZAxisName, 0f, 100, true, 60);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["MoveAbsError"];
                        return res;
                    }
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                }

                float gripperArmPos = _axesComp.Axes.First(i => i.Name == pipetteAxisSet.GripperArmAxisName).Position;
                HXGripper gripper = _grippersComp.GetGripper(pipetteAxisSet.GripperName);
                // Gripper avoidance runs only when the target X is beyond the gripper's AvoidX;
                // smaller or equal X values skip the whole block.
                if (param.tipStart_X > gripper.AvoidX)
                {
                    // When isGriped is false, the hand is still probed. If an object is detected
                    // and gripper Z is more than 0.1 from 0, gripper Z is raised to 0 first.
                    if (isGriped == false)
                    {
                        upAnd = _grippersComp.CheckObjectInHand(pipetteAxisSet.GripperName, false, ref exist, true);
                        if (upAnd & exist)
                        {
                            HXAxis gripperZAxis = _grippersComp.Axes.First(i => i.Name == pipetteAxisSet.GripperZAxisName);
                            if (Math.Abs(gripperZAxis.Position) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { pipetteAxisSet.GripperZAxisName }, true);
                                upAnd = _grippersComp.MoveAbsZ(pipetteAxisSet.GripperName, 0f, 100, 30f, 10);
                                if (upAnd == false)
                                {
                                    res.AlarmInfo = StringTable["GripperMoveError"];
                                    return res;
                                }
                                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            }
                        }
                    }
                    // The gripper arm then moves to AvoidArmPosition if it is more than 0.01 away,
                    // and afterwards the rotation moves to AvoidRotatePosition if it is more than
                    // 0.1 away.
                    if (Math.Abs(gripperArmPos - gripper.AvoidArmPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.GripperArmAxisName }, true);
                        upAnd = _axesComp.MoveAbs(pipetteAxisSet.GripperArmAxisName, gripper.AvoidArmPosition, 100, true, 60);
                        if (upAnd == false)
                        {
                            res.AlarmInfo = StringTable["MoveAbsError"];
                            return res;
                        }
                        if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                    }
                    if (Math.Abs(gripperRotatePos - gripper.AvoidRotatePosition) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { pipetteAxisSet.GripperRotateAxisName }, true);
                        upAnd = _grippersComp.MoveAbsR(pipetteAxisSet.GripperName, gripper.AvoidRotatePosition, 100, 0f, 60);
                        if (upAnd == false)
                        {
                            res.AlarmInfo = StringTable["GripperMoveError"];
                            return res;
                        }
                        if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                    }
                }

                #endregion

                #region XY到位

                // The Y axes move if the first tip's Y is more than 0.1 off target, or if any
                // requested spacing differs from the current SeparationDistance by more than 0.1.
                // For example, spacings 9,9 against a current 9,9.2 trigger a move.
                float[] tipSpacings = param.tipSpacings;
                float[] separation = _tipsComp.tips.SeparationDistance;
                // The current Y is read from the first allocated channel's Y axis, matching
                // tipPositions[0], which is also built from the first allocation.
                float firstTipY = _tipsComp.GetAxis(pipetteAxisSet.YAxisNames[param.tipAllocation[0] - 1]).Position;
                bool spacingChanged = false;
                for (int i = 0; i < tipSpacings.Length; i++)
                {
                    if (Math.Abs(tipSpacings[i] - separation[i]) > 0.1)
                    {
                        spacingChanged = true;
                        break;
                    }
                }
                if (Math.Abs(firstTipY - tipPositions[0].Y) > 0.1 | spacingChanged)
                {
                    SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                    // MoveAbsY takes the first position's R component and the spacings and moves
                    // all Y axes of the arm, so every one is registered as moving.
                    upAnd = _tipsComp.MoveAbsY(tipPositions[0].R, tipSpacings, 100);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["MoveTipsError"];
                        return res;
                    }
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                }

                // X moves after Y, to the start X at speed 100.
                SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                upAnd = _axesComp.MoveAbs(pipetteAxisSet.XAxisName, param.tipStart_X, 100, true, 60);
                if (upAnd == false)
                {
                    res.AlarmInfo = StringTable["MoveXError"];
                    return res;
                }
                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                #endregion

                #region 液面探测或Z到位

                // detectSuccess stays false unless a detection call succeeds; the follow-liquid
                // mix path later depends on it.
                bool detectSuccess = false;
                List<string> failTipNames = new List<string>();
                List<int> failChannels = new List<int>();
                if (param.liquidDetect)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // All allocated tips first move to the detection start height. zSpeed is cast
                    // to int, which truncates it, so 12.7 becomes 12.
                    upAnd = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.detectStartHeight, tipNames.Count()).ToArray(), (int)param.zSpeed);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["MoveToDetectHeightError"];
                        return res;
                    }
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                    // If any channel volume is 500 or more, detection gets 500 and the
                    // large-volume flag; otherwise it gets 200. The flag passed before them tests
                    // whether totalVolume, the first channel's total, is below 500.
                    bool largeVolume = param.volumes.Any(i => i >= 500f);
                    detectSuccess = upAnd = _tipsComp.SOPALiqDet(ref alarmCodes, tipNames, param.zSpeed, param.detectSensitivity,
                        Enumerable.Repeat(param.detectStartHeight, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(param.detectMaxHeight, tipNames.Count()).ToArray(),
                        totalVolume < 500f, largeVolume ? 500 : 200, param.detectParam, largeVolume, (List<Func<object>>)null);
                    // On failure alarmCodes lines up with tipNames, so index i names channel
                    // tipAllocation[i]. The failing channels are copied into Details and logged.
                    if (upAnd == false)
                    {
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] != AlarmCodeType.None)
                            {
                                failChannels.Add(param.tipAllocation[i]);
                                failTipNames.Add(tipNames.ElementAt(i));
                            }
                        }
                        res.Details = new List<string>(failChannels.Select(i => i.ToString()));
                        TraceLog.WriteLine("LiquidDetectFail:" + string.Join(",", failChannels) + ",Retry");

                        // Retries run up to detectRetryTimes times. Only the failing tips move
                        // back to the start height, but detection reruns over all allocated tips.
                        // With detectRetryTimes 0 no retry happens.
                        for (int retry = 0; retry < param.detectRetryTimes; retry++)
                        {
                            SetCurrentMoveTipNames(failTipNames, true);
                            upAnd = _tipsComp.MoveAbsZ(failTipNames, Enumerable.Repeat(param.detectStartHeight, failTipNames.Count()).ToArray(), (int)param.zSpeed);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveToDetectHeightError"];
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                            detectSuccess = upAnd = _tipsComp.SOPALiqDet(ref alarmCodes, tipNames, param.zSpeed, param.detectSensitivity,
                                Enumerable.Repeat(param.detectStartHeight, tipNames.Count()).ToArray(),
                                Enumerable.Repeat(param.detectMaxHeight, tipNames.Count()).ToArray(),
                                totalVolume < 500f, largeVolume ? 500 : 200, param.detectParam, largeVolume, (List<Func<object>>)null);
                            // A successful retry clears the failure lists, AlarmCode and Details
                            // before leaving the loop.
                            if (upAnd)
                            {
                                failChannels.Clear();
                                failTipNames.Clear();
                                res.AlarmCode = AlarmCodeType.None;
                                res.Details.Clear();
                                break;
                            }

                            List<int> retryFailChannels = new List<int>();
                            List<string> retryFailTipNames = new List<string>();
                            // Here alarmCodes comes from a call over all tips, so it is parallel
                            // to tipNames and index j maps back to tipAllocation[j].
                            for (int j = 0; j < alarmCodes.Length; j++)
                            {
                                if (alarmCodes[j] != AlarmCodeType.None)
                                {
                                    retryFailChannels.Add(param.tipAllocation[j]);
                                    retryFailTipNames.Add(tipNames.ElementAt(j));
                                }
                            }
                            // The failure lists are rebuilt from the latest alarm codes, so the
                            // next retry only repositions the tips that are still failing.
                            failChannels = retryFailChannels;
                            failTipNames = retryFailTipNames;
                            res.AlarmInfo = StringTable["LiquidDetectError"];
                            res.Details = new List<string>(failChannels.Select(i => i.ToString()));
                            TraceLog.WriteLine(string.Format("LiquidDetectFail:{0},Retry:{1}", string.Join(",", failChannels), retry + 1));
                            // The interrupt check is skipped after the last retry; the check that
                            // follows the detection block covers that point.
                            if (retry < param.detectRetryTimes - 1)
                                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                        }
                        // If an alarm code is still set after the retries, the alarm code, message
                        // and a copy of Details are stored in AlarmCollection.
                        if (res.AlarmCode != AlarmCodeType.None)
                            res.AlarmCollection.Add(new AlarmSummarize()
                            {
                                AlarmCode = res.AlarmCode,
                                AlarmInfo = res.AlarmInfo,
                                Details = new List<string>(res.Details)
                            });
                    }
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                    // Surfaces come from each tip's DetectedHeight. Depth is bottom minus surface,
                    // and follow is depth times followFactor; for example, bottom 80 and surface
                    // 65 give depth 15, and with factor 0.5, follow 7.5. These values are only
                    // logged.
                    surfaceHeights = tipNames.Select(i => _tipsComp.GetTip(i).DetectedHeight).ToArray();
                    float[] depths = new float[param.tipAllocation.Length];
                    float[] follows = new float[param.tipAllocation.Length];
                    for (int i = 0; i < param.tipAllocation.Length; i++)
                    {
                        depths[i] = bottomHeights[i] - surfaceHeights[i];
                        follows[i] = depths[i] * param.followFactor;
                    }
                    TraceLog.WriteLine(string.Concat(new string[]
                    {
                        "LiquidHeights:", string.Join(",", surfaceHeights),
                        ",Depth:", string.Join(",", depths),
                        ",Follow:", string.Join(",", follows)
                    }));

                    // For mixing without following, surface-relative mix heights are range-checked
                    // now that surfaces are known. Each allocated channel's Z axis is checked at
                    // its surface plus the chosen offset.
                    if (param.mixAfterDispense && param.mixVolume > 0f && param.mixTimes > 0 && param.mixFollowLiquid == false
                        && (param.mixAspirateHeightMode == 0 || param.mixDispenseHeightMode == 0))
                    {
                        float mixOffset = 0f;
                        // When both mix modes are surface-relative the larger offset is checked,
                        // for example 2 and 5 give 5. Otherwise the offset of the single
                        // surface-relative mode is used.
                        if (param.mixAspirateHeightMode == 0 && param.mixDispenseHeightMode == 0)
                            mixOffset = Math.Max(param.mixAspirateOffset, param.mixDispenseOffset);
                        else if (param.mixAspirateHeightMode == 0)
                            mixOffset = param.mixAspirateOffset;
                        else
                            mixOffset = param.mixDispenseOffset;
                        axisPosList.Clear();
                        for (int i = 0; i < param.tipAllocation.Length; i++)
                            axisPosList.Add(new AxisPos(pipetteAxisSet.ZAxisNames[param.tipAllocation[i] - 1], surfaceHeights[i] + mixOffset));
                        if (CheckTipPosIsInRange(axisPosList, res, out res) == false) return res;
                    }
                    param.liquidHeights = surfaceHeights;
                }
                else
                {
                    // Without detection each tip moves straight to its own dispense height.
                    SetCurrentMoveTipNames(tipNames, true);
                    upAnd = _tipsComp.MoveAbsZ(tipNames, param.dispenseHeights, (int)param.zSpeed);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["MoveToDispenseHeightError"];
                        return res;
                    }
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                }

                #endregion

                #region 排液

                // The dispense speed, acceleration and stop speed are set for the allocated tips
                // before dispensing. Mixing changes them, and the end of the mix block sets them
                // back.
                SetCurrentMoveAxisNames(null, true);
                upAnd = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, param.dispenseSpeed, param.dispenseAcceleration, param.stopSpeed);
                if (upAnd == false)
                {
                    res.AlarmInfo = StringTable["SetTipsParameterError"];
                    return res;
                }

                // moveTimes is the number of dispense passes; without moveDispense there is a
                // single pass at the current position.
                int moveTimes = param.moveDispense ? param.moveTimes : 1;
                for (int m = 0; m < moveTimes; m++)
                {
                    if (param.moveDispense)
                    {
                        SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                        upAnd = _axesComp.MoveAbs(pipetteAxisSet.XAxisName,
                            param.tipStart_X + param.moveAmplitude / 2f * param.moveXPercents[m] * 0.01f, 30);
                        if (upAnd == false)
                        {
                            res.AlarmInfo = StringTable["MoveXError"];
                            res.Result = ResultType.Fail;
                            return res;
                        }
                        if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                        SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                        upAnd = _tipsComp.MoveAbsY(tipPositions[0].R + param.moveAmplitude / 2f * param.moveYPercents[m] * 0.01f, tipSpacings, 30);
                        if (upAnd == false)
                        {
                            res.AlarmInfo = StringTable["MoveTipsError"];
                            return res;
                        }
                        if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                    }
                    SetCurrentMoveAxisNames(null, true);
                    // Dispense-all empties each tip's currently held volume; otherwise each
                    // channel dispenses volumes[i] + extraVolume, for example 50 + 15 = 65.
                    // Blow-out volumes are passed only when blowOut is set and mixAfterDispense is
                    // not, and null is passed otherwise.
                    if (param.dispenseAll)
                        upAnd = _tipsComp.Dispense(ref alarmCodes, tipNames, tipNames.Select(i => _tipsComp.GetTip(i).Liquid.Volume).ToArray(),
                            param.liquidDetect, param.submergeDepth, param.followDistance, param.followFactor,
                            !(param.mixAfterDispense || !param.blowOut) ? Enumerable.Repeat(param.blowOutVolume, zAxisNames.Count()).ToArray() : null,
                            !param.moveDispense);
                    else
                        upAnd = _tipsComp.Dispense(ref alarmCodes, tipNames, param.volumes.Select(i => i + extraVolume).ToArray(),
                            param.liquidDetect, param.submergeDepth, param.followDistance, param.followFactor,
                            !(param.mixAfterDispense || !param.blowOut) ? Enumerable.Repeat(param.blowOutVolume, zAxisNames.Count()).ToArray() : null,
                            false);
                    // On failure Details lists the configured channel numbers of the tips whose
                    // alarm code is set.
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["DispenseError"];
                        res.Details = new List<string>();
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] != AlarmCodeType.None)
                                res.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(i)).Config.Channel.ToString());
                        }
                        return res;
                    }
                }

                #endregion

                #region 检查枪头状态

                // Air pressure is polled every 100 ms for up to 30 seconds until every reading is
                // strictly below pressureLimit.
                if (param.checkPressure)
                {
                    bool pressureOk = false;
                    Stopwatch sw = Stopwatch.StartNew();
                    do
                    {
                        Thread.Sleep(100);
                        upAnd = _tipsComp.GetAirPressureValue(tipNames, ref pressures);
                        // TrueForAll returns true for an empty array, so a poll that yields no
                        // readings ends the wait.
                        pressureOk = pressures.ToList().TrueForAll(i => i < param.pressureLimit);
                    } while (pressureOk == false && sw.ElapsedMilliseconds < 30000);
                    // If the limit is not reached in time, the dispense error is returned and
                    // recorded in AlarmCollection together with a copy of Details.
                    if (pressureOk == false)
                    {
                        res.AlarmInfo = StringTable["DispenseError"];
                        res.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = res.AlarmCode,
                            AlarmInfo = res.AlarmInfo,
                            Details = new List<string>(res.Details)
                        });
                        return res;
                    }
                }

                #endregion

                // Waits delayAfterDispense milliseconds before the interrupt check and any mixing.
                Thread.Sleep(param.delayAfterDispense);

                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                #region 混匀

                // mixSpeed remembers the last mix aspirate speed applied, so SetVelocity runs only
                // when the speed changes, in practice on the first cycle.
                float mixSpeed = 0f;
                if (param.mixAfterDispense && param.mixVolume > 0f && param.mixTimes > 0)
                {
                    // With mixWithMove, mixing repeats at moveTimes positions. Each position
                    // offsets X and Y by moveAmplitude / 2 times a percentage; for example, start
                    // X 100, amplitude 4 and 50 percent give X = 101.
                    for (int l = 0; l < (param.mixWithMove ? param.moveTimes : 1); l++)
                    {
                        if (param.mixWithMove)
                        {
                            SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                            upAnd = _axesComp.MoveAbs(pipetteAxisSet.XAxisName,
                                param.tipStart_X + param.moveAmplitude / 2f * param.moveXPercents[l] * 0.01f, 30);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveXError"];
                                res.Result = ResultType.Fail;
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                            upAnd = _tipsComp.MoveAbsY(tipPositions[0].R + param.moveAmplitude / 2f * param.moveYPercents[l] * 0.01f, tipSpacings, 30);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveTipsError"];
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                        }

                        // Each of mixTimes cycles aspirates and then dispenses mixVolume in the
                        // allocated tips.
                        for (int n = 0; n < param.mixTimes; n++)
                        {
                            if (param.mixFollowLiquid)
                            {
                                // The follow path mixes only after a successful detection; when
                                // detectSuccess is false its cycles make no moves.
                                if (detectSuccess)
                                {
                                    if (mixSpeed != param.mixAspirateSpeed)
                                    {
                                        SetCurrentMoveAxisNames(null, true);
                                        // This shorter SetVelocity call applies the mix aspirate
                                        // speed together with the dispense acceleration and stop
                                        // speed.
                                        upAnd = _tipsComp.SetVelocity(tipNames, param.mixAspirateSpeed, param.dispenseAcceleration, param.stopSpeed);
                                        if (upAnd == false)
                                        {
                                            res.AlarmInfo = StringTable["SetTipsParameterError"];
                                            return res;
                                        }
                                        mixSpeed = param.mixAspirateSpeed;
                                    }
                                    SetCurrentMoveAxisNames(tipNames, true);
                                    // Aspirates and dispenses with following enabled, using the
                                    // same submerge depth, follow distance and follow factor as
                                    // the main dispense.
                                    upAnd = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(param.mixVolume, zAxisNames.Count()).ToArray(),
                                        true, param.submergeDepth, param.followDistance, param.followFactor, false, false);
                                    if (upAnd == false)
                                    {
                                        res.AlarmInfo = StringTable["AspirateError"];
                                        res.Details = new List<string>();
                                        for (int i = 0; i < alarmCodes.Length; i++)
                                        {
                                            if (alarmCodes[i] != AlarmCodeType.None)
                                                res.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(i)).Config.Channel.ToString());
                                        }
                                        return res;
                                    }
                                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                                    SetCurrentMoveAxisNames(null, true);
                                    upAnd = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(param.mixVolume, zAxisNames.Count()).ToArray(),
                                        true, param.submergeDepth, param.followDistance, param.followFactor, (float[])null, false);
                                    if (upAnd == false)
                                    {
                                        res.AlarmInfo = StringTable["DispenseError"];
                                        res.Details = new List<string>();
                                        for (int i = 0; i < alarmCodes.Length; i++)
                                        {
                                            if (alarmCodes[i] != AlarmCodeType.None)
                                                res.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(i)).Config.Channel.ToString());
                                        }
                                        return res;
                                    }
                                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                                }
                            }
                            else
                            {
                                // The tips move to the aspirate height on the first cycle, and on
                                // every cycle when the aspirate and dispense modes or offsets
                                // differ, because the dispense step then leaves the tips
                                // elsewhere.
                                if (!(param.mixAspirateHeightMode == param.mixDispenseHeightMode && param.mixAspirateOffset == param.mixDispenseOffset) || n == 0)
                                {
                                    float[] aspirateHeights = param.dispenseHeights;
                                    // Height selection: mode 1 gives top + offset, mode 2 gives
                                    // bottom - offset, any other mode uses surface + offset when
                                    // surfaces were detected, and otherwise dispenseHeights. For
                                    // example, bottom 80 with offset 3 gives 77.
                                    if (param.mixAspirateHeightMode == 1)
                                        aspirateHeights = topHeights.Select(i => i + param.mixAspirateOffset).ToArray();
                                    else if (param.mixAspirateHeightMode == 2)
                                        aspirateHeights = bottomHeights.Select(i => i - param.mixAspirateOffset).ToArray();
                                    else if (surfaceHeights != null)
                                        aspirateHeights = surfaceHeights.Select(i => i + param.mixAspirateOffset).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    upAnd = _tipsComp.MoveAbsZ(tipNames, aspirateHeights, 100);
                                    if (upAnd == false)
                                    {
                                        res.AlarmInfo = StringTable["MoveToDetectHeightError"];
                                        return res;
                                    }
                                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                                }
                                // Sets both the mix aspirate and the mix dispense speed when the
                                // remembered aspirate speed differs.
                                if (mixSpeed != param.mixAspirateSpeed)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    upAnd = _tipsComp.SetVelocity(tipNames, param.mixAspirateSpeed, 0f, 0f, param.mixDispenseSpeed, 0f, 0f);
                                    if (upAnd == false)
                                    {
                                        res.AlarmInfo = StringTable["SetTipsParameterError"];
                                        return res;
                                    }
                                    mixSpeed = param.mixAspirateSpeed;
                                }
                                SetCurrentMoveAxisNames(tipNames, true);
                                // The mix aspirate uses the overload without following; its volume
                                // array has one entry per allocated channel.
                                upAnd = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(param.mixVolume, zAxisNames.Count()).ToArray(), false, true);
                                if (upAnd == false)
                                {
                                    res.AlarmInfo = StringTable["AspirateError"];
                                    res.Details = new List<string>();
                                    for (int i = 0; i < alarmCodes.Length; i++)
                                    {
                                        if (alarmCodes[i] != AlarmCodeType.None)
                                            res.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(i)).Config.Channel.ToString());
                                    }
                                    return res;
                                }
                                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                                // The tips move to a separate dispense height only when its mode
                                // or offset differs from the aspirate one; otherwise they dispense
                                // where they aspirated.
                                if (param.mixAspirateHeightMode != param.mixDispenseHeightMode || param.mixAspirateOffset != param.mixDispenseOffset)
                                {
                                    float[] mixDispenseHeights = param.dispenseHeights;
                                    // The same mode rules as for aspirating, using
                                    // mixDispenseOffset.
                                    if (param.mixDispenseHeightMode == 1)
                                        mixDispenseHeights = topHeights.Select(i => i + param.mixDispenseOffset).ToArray();
                                    else if (param.mixDispenseHeightMode == 2)
                                        mixDispenseHeights = bottomHeights.Select(i => i - param.mixDispenseOffset).ToArray();
                                    else if (surfaceHeights != null)
                                        mixDispenseHeights = surfaceHeights.Select(i => i + param.mixDispenseOffset).ToArray();
                                    SetCurrentMoveTipNames(tipNames, true);
                                    upAnd = _tipsComp.MoveAbsZ(tipNames, mixDispenseHeights, 100);
                                    if (upAnd == false)
                                    {
                                        res.AlarmInfo = StringTable["MoveToDispenseHeightError"];
                                        return res;
                                    }
                                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                // Mix dispense passes null for blow-out, so no blow-out happens
                                // during mixing.
                                upAnd = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(param.mixVolume, zAxisNames.Count()).ToArray(), (float[])null, false);
                                if (upAnd == false)
                                {
                                    res.AlarmInfo = StringTable["DispenseError"];
                                    res.Details = new List<string>();
                                    for (int i = 0; i < alarmCodes.Length; i++)
                                    {
                                        if (alarmCodes[i] != AlarmCodeType.None)
                                            res.Details.Add(_tipsComp.GetTip(tipNames.ElementAt(i)).Config.Channel.ToString());
                                    }
                                    return res;
                                }
                                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            }
                        }
                    }

                    // After moving mixes, X and Y return to the start position at speed 30, so
                    // touch-off and the final raise start from there.
                    if (param.mixWithMove)
                    {
                        SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                        upAnd = _axesComp.MoveAbs(pipetteAxisSet.XAxisName, param.tipStart_X, 30);
                        if (upAnd == false)
                        {
                            res.AlarmInfo = StringTable["MoveXError"];
                            res.Result = ResultType.Fail;
                            return res;
                        }
                        if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                        SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                        upAnd = _tipsComp.MoveAbsY(tipPositions[0].R, tipSpacings, 30);
                        if (upAnd == false)
                        {
                            res.AlarmInfo = StringTable["MoveTipsError"];
                            return res;
                        }
                        if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                    }

                    // Restores the dispense speed settings that the mix steps replaced.
                    SetCurrentMoveAxisNames(null, true);
                    upAnd = _tipsComp.SetVelocity(tipNames, 0f, 0f, 0f, param.dispenseSpeed, param.dispenseAcceleration, param.stopSpeed);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["SetTipsParameterError"];
                        return res;
                    }
                }

                #endregion

                #region 贴壁

                // Touch-off first moves the tips to the well top height at touchOffSpeed, then
                // pushes sideways, waits touchOffDelay milliseconds and moves back.
                if (param.touchOff)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    upAnd = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.wellTopHeight, tipNames.Count()).ToArray(), (int)param.touchOffSpeed);
                    if (upAnd == false)
                    {
                        res.AlarmInfo = StringTable["MoveToTouchOffHeightError"];
                        return res;
                    }
                    if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                    // Directions 1 and 2 use relative X moves of plus or minus touchOffDistance
                    // and then the opposite move, so X ends where it started.
                    switch (param.touchOffDirection)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                            upAnd = _axesComp.MoveRel(pipetteAxisSet.XAxisName, param.touchOffDistance, (int)param.touchOffSpeed, true);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["TouchOffError"];
                                return res;
                            }
                            Thread.Sleep(param.touchOffDelay);
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                            upAnd = _axesComp.MoveRel(pipetteAxisSet.XAxisName, -param.touchOffDistance, (int)param.touchOffSpeed, true);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["TouchOffBackError"];
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                            upAnd = _axesComp.MoveRel(pipetteAxisSet.XAxisName, -param.touchOffDistance, (int)param.touchOffSpeed, true);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["TouchOffError"];
                                return res;
                            }
                            Thread.Sleep(param.touchOffDelay);
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            SetCurrentMoveAxisNames(new string[] { pipetteAxisSet.XAxisName }, true);
                            upAnd = _axesComp.MoveRel(pipetteAxisSet.XAxisName, param.touchOffDistance, (int)param.touchOffSpeed, true);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["TouchOffBackError"];
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            break;
                        // Directions 3 and 4 move Y absolutely to R plus or minus the distance,
                        // with the sign flipped when IsReverseY is set. For example, R 20 and
                        // distance 1.5 in direction 3 give 21.5, or 18.5 when reversed; Y then
                        // returns to R.
                        case 3:
                            SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                            upAnd = _tipsComp.MoveAbsY(tipPositions[0].R + (IsReverseY ? -1f : 1f) * param.touchOffDistance, tipSpacings, 30);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveTipsError"];
                                return res;
                            }
                            Thread.Sleep(param.touchOffDelay);
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                            upAnd = _tipsComp.MoveAbsY(tipPositions[0].R, tipSpacings, 30);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveTipsError"];
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            break;
                        case 4:
                            SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                            upAnd = _tipsComp.MoveAbsY(tipPositions[0].R + (IsReverseY ? 1f : -1f) * param.touchOffDistance, tipSpacings, 30);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveTipsError"];
                                return res;
                            }
                            Thread.Sleep(param.touchOffDelay);
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            SetCurrentMoveTipNames(pipetteAxisSet.YAxisNames, true);
                            upAnd = _tipsComp.MoveAbsY(tipPositions[0].R, tipSpacings, 30);
                            if (upAnd == false)
                            {
                                res.AlarmInfo = StringTable["MoveTipsError"];
                                return res;
                            }
                            if (CheckAndResponseInterruptSignal(res, out res) == false) return res;
                            break;
                    }
                }

                #endregion

                #region Z抬升至安全高度

                // All allocated tips return to the travel height at speed 100; this move's outcome
                // decides the final Result.
                SetCurrentMoveTipNames(tipNames, true);
                upAnd = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.travelHeight, tipNames.Count()).ToArray(), 100);
                if (upAnd == false)
                {
                    res.AlarmInfo = StringTable["MoveZTravelError"];
                    return res;
                }
                if (CheckAndResponseInterruptSignal(res, out res) == false) return res;

                #endregion

                // Success also clears the alarm code; the alarm entries already in AlarmCollection
                // are kept.
                res.Result = upAnd == true ? ResultType.Success : ResultType.Fail;
                if (upAnd == true) res.AlarmCode = AlarmCodeType.None;
                return res;
            }
            catch (Exception ex)
            {
                // Any exception ends the call with its full text in AlarmInfo, and Result keeps
                // its last value.
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // Cancelling stops the background loop. Exceptions from Wait are swallowed, which
                // covers the case where the task was cancelled before it started and Wait throws.
                cts.Cancel();
                try
                {
                    taskSign?.Wait();
                }
                catch (Exception)
                {

                }

                // The final result is logged on every exit path, including early returns and
                // exceptions.
                TraceLog.WriteLine("Dispense,End,HxResult=" + JsonConvert.SerializeObject(res));
            }
        }

    }
}
