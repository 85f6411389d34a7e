/*
 * Runs one mixing operation on a multi-channel pipetting arm and reports the outcome in an
 * HxResult. It first checks the machine state and the parameters, then works out per-channel
 * coordinates and lifts low tips. It clears the gripper and curArm.Z1 out of the way, then moves
 * curArm.X1 and the tip axes to the start position. It may then take an air gap and detect the
 * liquid surface, with retries and an error-handling mode for channels that fail, and runs
 * aspirate/dispense cycles per step. Motion calls are generally paired with SetCurrentMove… before
 * and CheckAndResponseInterruptSignal after, and a MixMonitor task runs until the finally block
 * cancels and waits for it.
 */
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// 混匀操作
        /// </summary>
        public override HxResult Mix(MixMParamSH param)
        {
            SetLanguage();
            // The result starts as Fail, so every early return below that only sets AlarmInfo
            // reports failure. Success is written only near the end, after the tips are back at
            // SafeZ.
            var result = new HxResult();
            result.Information = LanguageInfo.E + param.ArmId.ToString();
            result.Result = ResultType.Fail;
            bool isSuccessed = false;
            bool detected = false;
            bool isMoveError = false;
            // alarmCodes is filled by each Aspirate, Dispense and SOPALiqDet call, one code per
            // tip in the order of the tip list passed in. The code reads it right after the call
            // that filled it.
            AlarmCodeType[] alarmCodes = null;
            List<string> noMoundTips = null;
            // monitorTask stays null until every check has passed, so a return before that point
            // leaves the finally block nothing to wait on.
            Task monitorTask = null;
            var cancellation = new CancellationTokenSource();
            // Resets the shared interrupt state at the start of the call, before any
            // CheckAndResponseInterruptSignal call in this method runs.
            currentInterruptCammand = InterruptCammand.None;

            // Serializing and deserializing with JSON yields a separate MixMParamSH instance.
            // PositionX, PositionY, ZPositions and the list fields rewritten below are therefore
            // changed on this copy, not on the object the caller passed in.
            string paramStr = JsonUtility.JsonSerializeObject(param);
            Debug.WriteLine("Start Mix." + paramStr);
            param = JsonConvert.DeserializeObject<MixMParamSH>(paramStr);
            // The list fields are filled from the arrays on the copy, and RunCount is forced to 1
            // whatever the caller sent.
            param.ChannelList = param.Channels.ToList();
            param.TipOffsetList = param.TipOffsets.ToList();
            Debug.WriteLine(param.ZPositions);
            param.RunCount = 1;
            Debug.WriteLine("Mix param:" + JsonUtility.JsonSerializeObject(param));

            // Any exception thrown inside this block, such as a step array shorter than StepCount
            // or a First() lookup that finds no axis, is caught below and returned as a failed
            // result.
            try
            {
                #region Feature parameter check

                // The state guards run in this order: connection, initialization, homing,
                // emergency stop. The first one that fails returns its own message before any axis
                // has moved.
                if (!this.Connected)
                {
                    result.AlarmInfo = this.GetConnectInfo();
                    return result;
                }
                //是否初始化
                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageInfo.Init_tip8;
                    return result;
                }
                //功能模块是否回零
                if (!isHome)
                {
                    result.AlarmInfo = LanguageInfo.Hint_CommandAvailable01;
                    return result;
                }
                //急停
                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageInfo.Input_Hint6;
                    return result;
                }
                //计算当前是第几个机械臂
                int armIndex = ArmIds.FindIndex(a => a == param.ArmId) + 1;
                var curArm = (AxisSet)_axesComp.GetCompItem(armIndex);
                if (curArm == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = LanguageInfo.MachineBase_Mix16;
                    return result;
                }
                //判断摇匀追吸高度是否正确，当Z轴在最低安全高度下
                if (param.SafeZ > param.ZPositions.Min())
                {
                    result.AlarmInfo = LanguageInfo.MachineBase_Mix5;
                    return result;
                }
                // Zero volumes pass this check; a zero AirVolume or MixVolume makes the air and
                // mix phases below skip entirely.
                if (param.AirVolume < 0 || param.MixVolume < 0)
                {
                    result.AlarmInfo = LanguageInfo.MachineBase_Mix8;
                    return result;
                }
                //判断输入反应杯位置列表参数是否合理
                if (param.Channels == null || param.Channels.Length == 0)
                {
                    result.AlarmInfo = LanguageInfo.HintUI7 + LanguageInfo.Mix_Respansecup;
                    return result;
                }
                //判断输入混匀吸头Z轴偏移列表不能有大于0.1偏移
                if (param.TipOffsets.Any(w => w > 0.1f))
                {
                    result.AlarmInfo = LanguageInfo.HintUI7 + LanguageInfo.Mix_Respansecup;
                    return result;
                }
                // ZPositions must hold one entry per channel, in the same order as Channels; later
                // per-channel arrays keep that order.
                if (param.Channels.Length != param.ZPositions.Length)
                {
                    result.AlarmInfo = LanguageInfo.HintUI7 + LanguageInfo.MachineBase_Mix4;
                    return result;
                }
                param.ChannelCount = param.Channels.Length;
                // With detection enabled the search runs from DetectStartZ down to DetectEndZ, so
                // the start must be strictly smaller; equal values are rejected.
                if (param.LiquidDetect && param.DetectStartZ >= param.DetectEndZ)
                {
                    result.AlarmInfo = LanguageInfo.HintUI7 + LanguageInfo.MachineBase_Mix6;
                    return result;
                }
                // In tracking mode every step must use Z mode 0, meaning its heights are relative
                // to the detected surface. AspirateZModes and DispenseZModes must each have at
                // least StepCount entries.
                if (param.LiquidDetect)
                {
                    for (int i = 0; i < param.StepCount; i++)
                    {
                        if (param.IsTracking && (param.AspirateZModes[i] != 0 || param.DispenseZModes[i] != 0))
                        {
                            result.AlarmInfo = LanguageInfo.HintUI7 + "ZModes";
                            return result;
                        }
                    }
                }
                // Tracking needs a detected surface to follow, so IsTracking without LiquidDetect
                // is rejected. Together with the check above, IsTracking implies LiquidDetect and
                // all-zero Z modes.
                if (!param.LiquidDetect && param.IsTracking)
                {
                    result.AlarmInfo = LanguageInfo.HintUI7 + "IsTracking";
                    return result;
                }

                #endregion

                //计算
                param.PositionY = param.PositionY - 27f + GetTipOffsetZ(param.Channels, param.TipOffsets);
                // Each channel gets its own point from the adjusted parameters. The arm X target
                // is the mean of their x values; for example, channel x values 10 and 20 give
                // PositionX 15. Y comes from the first channel, and ZPositions becomes the
                // per-channel z list.
                Point3D[] channelPoints = param.Channels.Select(a => GetChannelPoint(param, a)).ToArray();
                param.PositionX = channelPoints.Average(a => a.x);
                param.PositionY = channelPoints[0].y;
                param.ZPositions = channelPoints.Select(a => a.z).ToArray();
                Debug.WriteLine("Mix calculated param:" + JsonUtility.JsonSerializeObject(param));
                // Three reference heights are expanded into per-channel Z arrays in channel order.
                // aspirateZs (from MixZ) serve Z mode 1 and ErrorHandling 2, heightZs (from the
                // first ZPosition) serve Z mode 2, and bottomZs (from BottomZ) serve liquid height
                // and ErrorHandling 1.
                var aspiratePoint = new Point3D(param.PositionX, param.PositionY, param.MixZ, 0f);
                Point3D[] aspiratePoints = param.Channels.Select(a => GetChannelPoint(aspiratePoint, a)).ToArray();
                float[] aspirateZs = aspiratePoints.Select(a => a.z).ToArray();
                var heightPoint = new Point3D(param.PositionX, param.PositionY, param.ZPositions[0], 0f);
                Point3D[] heightPoints = param.Channels.Select(a => GetChannelPoint(heightPoint, a)).ToArray();
                float[] heightZs = heightPoints.Select(a => a.z).ToArray();
                var bottomPoint = new Point3D(param.PositionX, param.PositionY, param.BottomZ, 0f);
                Point3D[] bottomPoints = param.Channels.Select(a => GetChannelPoint(bottomPoint, a)).ToArray();
                float[] bottomZs = bottomPoints.Select(a => a.z).ToArray();
                // liquidZs stays null unless liquid detection runs, and it is read only inside
                // that branch.
                float[] liquidZs = null;

                //得到吸头ID
                var tip = (HXTip)_tipsComp.GetCompItem(curArm.Tips[param.Channels[0] - 1]);
                var totalVolume = param.MixVolume + param.AirVolume;
                if (totalVolume > tip.MaxVolume)
                {
                    result.AlarmInfo = string.Concat("Tip", tip.Index, totalVolume) + LanguageInfo.Mix_Error;
                    return result;
                }
                //检查吸头位置状态
                List<AxisPos> armAxisPoses = new List<AxisPos>();
                List<AxisPos> tipAxisPoses = new List<AxisPos>();
                // Only the arm X target is checked here. The tip Y and Z targets collected in
                // tipAxisPoses are checked together further down.
                armAxisPoses.Add(new AxisPos(curArm.X1, param.PositionX));
                // Both the first and the last TipYs axis are checked against the same
                // first-channel x target, which bounds the whole tip row.
                tipAxisPoses.Add(new AxisPos(curArm.TipYs[0], channelPoints[0].x));
                tipAxisPoses.Add(new AxisPos(curArm.TipYs[_tipsComp.TipsAll.Length - 1], channelPoints[0].x));
                if (!CheckAxisPosIsInRange(armAxisPoses, result, out result))
                {
                    return result;
                }
                tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.SafeZ));
                tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.ZPositions[0]));
                // Mode 1 targets are MixZ plus the distance, and mode 2 targets are the first
                // ZPosition minus the distance. Mode 0 depends on the surface found later, so it
                // is not checked here; it is covered only by the liquid-shortage check after
                // detection.
                if (param.MixTimes > 0)
                {
                    for (int i = 0; i < param.StepCount; i++)
                    {
                        if (param.AspirateZModes[i] == 1)
                        {
                            //反Z方向
                            tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.MixZ + param.AspirateZDistances[i]));
                        }
                        else if (param.AspirateZModes[i] == 2)
                        {
                            //正Z方向
                            tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.ZPositions[0] - param.AspirateZDistances[i]));
                        }
                        if (param.DispenseZModes[i] == 1)
                        {
                            //反Z方向
                            tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.MixZ + param.DispenseZDistances[i]));
                        }
                        else if (param.DispenseZModes[i] == 2)
                        {
                            //正Z方向
                            tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.ZPositions[0] - param.DispenseZDistances[i]));
                        }
                    }
                }
                if (param.LiquidDetect)
                {
                    tipAxisPoses.Add(new AxisPos(curArm.TipZs[param.Channels[0] - 1], param.DetectEndZ));
                }
                if (!CheckTipPosIsInRange(tipAxisPoses, result, out result))
                {
                    return result;
                }
                //确认吸头已装载
                var tipNames = param.Channels.Select(a => curArm.Tips[a - 1]);
                // The call must succeed and also report detection; otherwise the alarm lists the
                // tips in noMoundTips, translated by ChannelTranslation and joined with "、".
                isSuccessed = _tipsComp.CheckTipMound(tipNames, true, out detected, out noMoundTips);
                if (!isSuccessed || !detected)
                {
                    result.AlarmInfo = LanguageInfo.MachineBase_Mix1 + ":" + string.Join("、", ChannelTranslation.ChannelTransStringForm(noMoundTips));
                    return result;
                }
                // The monitor starts only after all checks pass and runs alongside every motion
                // below. The shared CancellationTokenSource is cancelled in finally, which ends it
                // on every exit path.
                monitorTask = Task.Factory.StartNew(() => MixMonitor(param, cancellation), cancellation.Token);

                // axisNames is used below only through Count(), which equals the number of
                // channels. First() throws if a channel's Z axis name is not among _tipsComp.Axes.
                var axisNames = param.Channels.Select(a => _tipsComp.Axes.First(b => b.AxisName == curArm.TipZs[a - 1])).Select(a => a.AxisName);
                // This covers every tip Z on the arm, not only the selected channels. Any tip
                // whose current Z is greater than SafeZ, that is below it, is raised before
                // horizontal moves. Example: SafeZ 10 and tips at 35 and 5 lift only the tip at
                // 35.
                List<HXAxis> tipAxes = curArm.TipZs.Select(name => _tipsComp.Axes.First(a => a.AxisName == name)).ToList();
                List<HXAxis> lowTipAxes = tipAxes.FindAll(a => a.PositionCurrent() > param.SafeZ);
                // Each axis is mapped back to its tip through its index in TipZs, which relies on
                // TipZs and Tips having the same order.
                var lowTipNames = lowTipAxes.Select(a => curArm.Tips[Array.IndexOf(curArm.TipZs, a.AxisName)]);
                if (lowTipAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(lowTipNames, true);
                    isSuccessed = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(param.SafeZ, lowTipAxes.Count()).ToArray(), 100);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix21;
                        return result;
                    }
                    // 检查中断信号
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //抓手Z轴复位
                var gripZAxis = _grippersComp.Axes.First(a => a.AxisName == curArm.GripperZ);
                // gripCompZ is read once, before any gripper motion, and the gripper Z decisions
                // further down compare against this snapshot.
                float gripCompZ = gripZAxis.PositionCurrent();
                var armZAxis = _axesComp.Axes.First(a => a.AxisName == curArm.Z1);
                // If curArm.Z1 is more than 0.01 from its HomePosition, it is moved to 0;
                // otherwise this step is skipped.
                if (Math.Abs(armZAxis.PositionCurrent() - armZAxis.HomePosition) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { curArm.Z1 }, true);
                    if (!_axesComp.SimpleMove(curArm.Z1, 0f, 100, true, 60))
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix15;
                        return result;
                    }

                    // 检查中断信号
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                // 检查抓手当前位置
                var gripper = (HXGripper)_grippersComp.GetCompItem(curArm.Gripper);
                var gripperZ = _grippersComp.Axes.First(a => a.AxisName == curArm.GripperZ);
                // For GripType 3 the gripper Z counts as out of place when below GripZero in
                // value; for the other types, when above it.
                bool direction = gripper.GripType == 3 ? gripperZ.PositionCurrent() < gripper.GripZero : gripperZ.PositionCurrent() > gripper.GripZero;
                //判断轴和夹爪是否在零点不一致
                var xAxis = (HXAxis)_axesComp.GetCompItem(curArm.X1);
                var yAxis = (HXAxis)_axesComp.GetCompItem(curArm.X2);
                // Each flag is true when a position exceeds its fixed gripper position by more
                // than 0.01. Example: FixGripPosX 100 with PositionX 150 sets targetXOver. The
                // flag stays false when PositionX is smaller, however far away it is.
                var targetXOver = param.PositionX - gripper.FixGripPosX > 0.01f;
                var xOver = xAxis.PositionCurrent() - gripper.FixGripPosX > 0.01f;
                var yOver = yAxis.PositionCurrent() - gripper.FixGripPosY > 0.01f;
                if (direction || targetXOver || xOver || yOver)
                {
                    //抓手手指X轴校准
                    if (!isGriped)
                    {
                        var checkOk = _grippersComp.CheckObjectInHand(curArm.Gripper, false, out detected, true);
                        if (checkOk && detected)
                        {
                            var finger = _grippersComp.Axes.First(a => a.AxisName == curArm.GripperFinger);
                            if (Math.Abs(finger.PositionCurrent()) > 0.1)
                            {
                                SetCurrentMoveAxisNamesOfGripper(new string[] { curArm.GripperFinger }, true);
                                if (!_grippersComp.SimpleMove(curArm.Gripper, 0f, 100, 30f, 10))
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix10;
                                    return result;
                                }

                                // 检查中断信号
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }

                    //同时判断XY轴及zl轴
                    if ((xOver || yOver) && targetXOver && Math.Abs(gripCompZ - gripper.FixGripPosZ) > 0.1)
                    {
                        SetCurrentMoveAxisNames(new string[] { curArm.X1, curArm.X2 }, true);
                        if (!_axesComp.MoveXYZ(curArm.X1, curArm.X2, xOver ? gripper.FixGripPosX : xAxis.PositionCurrent(), yOver ? gripper.FixGripPosY : yAxis.PositionCurrent(), 100, true))
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix11;
                            return result;
                        }

                        // 检查中断信号
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    if (direction || targetXOver)
                    {
                        // The gripper Z goes to FixGripPosZ only when the snapshot taken earlier
                        // differs from it by more than 0.1.
                        if (Math.Abs(gripCompZ - gripper.FixGripPosZ) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { curArm.GripperZ }, true);
                            if (!_grippersComp.SimpleMove(curArm.Gripper, gripper.FixGripPosZ, 100, 0f, 60))
                            {
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix12;
                                return result;
                            }

                            // 检查中断信号
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }

                // tipOffsets refers to the same array as param.TipOffsets, so every tip-row move
                // below uses the requested spacing.
                float[] tipOffsets = param.TipOffsets;
                // X,Y轴运动到初始位置
                if (isXYMoveAsync)
                {
                    SetCurrentMoveAxisNames(new string[] { curArm.X1 }, true);
                    isSuccessed = _axesComp.Move(curArm.X1, param.PositionX, 100);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix7;
                        return result;
                    }
                    var separationDistance = _tipsComp.tips.SeparationDistance;
                    var currentTipPos = _tipsComp.GetAxis(curArm.TipYs[param.Channels[0] - 1]).PositionCurrent();
                    bool isEqule = false;
                    // Compares each requested offset with the current SeparationDistance entry at
                    // the same index, so SeparationDistance must be at least as long as
                    // tipOffsets. Example: offsets [9, 9] against [9, 9.5] differ by 0.5 > 0.1,
                    // which forces a move.
                    for (int i = 0; i < tipOffsets.Length; i++)
                    {
                        if (Math.Abs(tipOffsets[i] - separationDistance[i]) > 0.1)
                        {
                            isEqule = true;
                            break;
                        }
                    }
                    // The tip row moves only if the first channel is more than 0.1 from its x
                    // target or the spacing changed; otherwise the call is skipped.
                    if (Math.Abs(currentTipPos - channelPoints[0].x) > 0.1 || isEqule)
                    {
                        SetCurrentMoveTipNames(curArm.TipYs, true);
                        isSuccessed = _tipsComp.MoveAbsXY(channelPoints[0].x, tipOffsets, 100);
                        if (!isSuccessed)
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix22;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    // An IsMoveStop failure or a reported move error is turned into the Mix9
                    // alarm, with Result set to Fail explicitly.
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetCompItem(curArm.X1) }, out isMoveError, 60, 0, true) || isMoveError)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix9;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    // 检查中断信号
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                else
                {
                    var separationDistance = _tipsComp.tips.SeparationDistance;
                    var currentTipPos = _tipsComp.GetAxis(curArm.TipYs[param.Channels[0] - 1]).PositionCurrent();
                    bool isEqule = false;
                    for (int i = 0; i < tipOffsets.Length; i++)
                    {
                        if (Math.Abs(tipOffsets[i] - separationDistance[i]) > 0.1)
                        {
                            isEqule = true;
                            break;
                        }
                    }
                    if (Math.Abs(currentTipPos - channelPoints[0].x) > 0.1 || isEqule)
                    {
                        SetCurrentMoveTipNames(curArm.TipYs, true);
                        isSuccessed = _tipsComp.MoveAbsXY(channelPoints[0].x, tipOffsets, 100);
                        if (!isSuccessed)
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix22;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    SetCurrentMoveAxisNames(new string[] { curArm.X1 }, true);
                    isSuccessed = _axesComp.SimpleMove(curArm.X1, param.PositionX, 100, true, 60);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix7;
                        return result;
                    }

                    // 检查中断信号
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //吸空气
                if (param.AirVolume > 0)
                {
                    // The air gap is drawn before detection with a volume array sized from the
                    // channel count.
                    SetCurrentMoveAxisNames(null, true);
                    isSuccessed = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.AirVolume, axisNames.Count()).ToArray(), true, false);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                        result.Details = new List<string>();
                        // isAll becomes true if any tip returned AlarmCode0, and the method then
                        // continues with the alarm recorded. It returns only when every code is an
                        // error. Example: codes [0, 5] continue; codes [3, 5] return.
                        bool isAll = false;
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] == AlarmCodeType.AlarmCode0) { isAll = true; }
                            else
                            {
                                int channel = ((HXTip)_tipsComp.GetCompItem(tipNames.ElementAt(i))).Index;
                                result.Details.Add(channel.ToString());
                            }
                        }
                        // Details are channel numbers as strings, so OrderBy sorts them as text:
                        // "10" comes before "2".
                        result.Details = result.Details.OrderBy(a => a).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                        if (!isAll)
                        {
                            return result;
                        }
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                //液面探测
                bool detectOk = false;
                // These lists track which channels failed detection or later lack liquid.
                // failTipZs stays empty unless detection ends not OK.
                List<string> normalTips = new List<string>();
                List<int> normalChannels = new List<int>();
                List<string> failTips = new List<string>();
                List<int> failChannels = new List<int>();
                float[] failTipZs = new float[0];
                if (param.LiquidDetect)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    // The initial approach to DetectStartZ uses DetectSpeed truncated to int;
                    // retries below approach at a fixed speed of 100.
                    isSuccessed = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), (int)param.DetectSpeed);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // detectOk keeps the outcome of the latest detection and later selects the mix
                    // path. Both threshold arguments take DetectSensitivity, and every tip gets
                    // the same start and end Z.
                    detectOk = isSuccessed = _tipsComp.SOPALiqDet(out alarmCodes, tipNames, param.DetectSensitivity, param.DetectSensitivity,
                        Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(),
                        Enumerable.Repeat(param.DetectEndZ, tipNames.Count()).ToArray(),
                        param.TipCapacity < 500f, 200, param.DetectMode, false, null);
                    if (!isSuccessed)
                    {
                        // alarmCodes follows the order of tipNames, so index i gives both the
                        // channel and the tip name. Each non-zero code marks that channel as
                        // failed.
                        for (int i = 0; i < alarmCodes.Length; i++)
                        {
                            if (alarmCodes[i] != AlarmCodeType.AlarmCode0)
                            {
                                failChannels.Add(param.Channels[i]);
                                failTips.Add(tipNames.ElementAt(i));
                            }
                        }
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix17;
                        result.AlarmCode = alarmCodes[0];
                        result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(failChannels.Select(a => a.ToString())));
                        result.Details = result.Details.OrderBy(a => a).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                        Debug.WriteLine("Liquid detect failed:" + string.Join("、", ChannelTranslation.ChannelTransForm(failChannels)) + ".");
                        // With no retries configured, the failed tips are pushed to DetectEndZ
                        // straight away and the retry loop below does not run.
                        if (param.RetryCount < 1)
                        {
                            SetCurrentMoveTipNames(failTips, true);
                            isSuccessed = _tipsComp.MoveAbsZ(failTips, Enumerable.Repeat(param.DetectEndZ, failTips.Count()).ToArray(), 100);
                            if (!isSuccessed)
                            {
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        // Each retry homes only the failed tips, approaches DetectStartZ again,
                        // and takes a fresh air gap when AirVolume > 0 and ReDetect is off. It
                        // then runs detection on the failed tips alone.
                        for (int retry = 0; retry < param.RetryCount; retry++)
                        {
                            isSuccessed = _tipsComp.HomeMove(failTips);
                            SetCurrentMoveTipNames(failTips, true);
                            isSuccessed = _tipsComp.MoveAbsZ(failTips, Enumerable.Repeat(param.DetectStartZ, failTips.Count()).ToArray(), 100);
                            if (!isSuccessed)
                            {
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            if (param.AirVolume > 0 && !param.ReDetect)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                isSuccessed = _tipsComp.Aspirate(out alarmCodes, failTips, Enumerable.Repeat(param.AirVolume, failTips.Count()).ToArray(), true, false);
                                if (!isSuccessed)
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            detectOk = isSuccessed = _tipsComp.SOPALiqDet(out alarmCodes, failTips, param.DetectSensitivity, param.DetectSensitivity,
                                Enumerable.Repeat(param.DetectStartZ, failTips.Count()).ToArray(),
                                Enumerable.Repeat(param.DetectEndZ, failTips.Count()).ToArray(),
                                param.TipCapacity < 500f, 200, param.DetectMode, false, null);
                            // A successful retry clears the failure lists, resets AlarmInfo and
                            // sets AlarmCode1. It removes the first Mix17 entry from
                            // AlarmCollection and leaves the loop with detectOk true.
                            if (isSuccessed)
                            {
                                failChannels.Clear();
                                failTips.Clear();
                                result.AlarmInfo = string.Empty;
                                result.AlarmCode = AlarmCodeType.AlarmCode1;
                                result.Details.Clear();
                                var detectAlarm = result.AlarmCollection.FirstOrDefault(a => a.AlarmInfo == LanguageInfo.MachineBase_Mix17);
                                if (detectAlarm != null)
                                {
                                    result.AlarmCollection.Remove(detectAlarm);
                                }
                                break;
                            }
                            // In a retry, alarmCodes follows failTips rather than Channels, so it
                            // maps through failChannels. Example: failures [2, 5] with retry codes
                            // [0, 3] leave only channel 5 failing.
                            List<int> stillFailChannels = new List<int>();
                            List<string> stillFailTips = new List<string>();
                            for (int i = 0; i < alarmCodes.Length; i++)
                            {
                                if (alarmCodes[i] != AlarmCodeType.AlarmCode0)
                                {
                                    stillFailChannels.Add(failChannels.ElementAt(i));
                                    stillFailTips.Add(failTips.ElementAt(i));
                                }
                            }
                            failChannels = stillFailChannels;
                            failTips = stillFailTips;
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix17;
                            result.AlarmCode = alarmCodes[0];
                            result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(failChannels.Select(a => a.ToString())));
                            result.Details = result.Details.OrderBy(a => a).ToList();
                            result.AlarmCollection.Add(new AlarmSummarize()
                            {
                                AlarmCode = result.AlarmCode,
                                AlarmInfo = result.AlarmInfo,
                                Details = new List<string>(result.Details)
                            });
                            Debug.WriteLine(string.Concat("Liquid detect retry failed:", string.Join("、", ChannelTranslation.ChannelTransForm(failChannels)), retry + 1));
                            // Before the last attempt only an interrupt check runs. After the last
                            // failed attempt the remaining failed tips are pushed to DetectEndZ.
                            if (retry < param.RetryCount - 1)
                            {
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            else
                            {
                                SetCurrentMoveTipNames(failTips, true);
                                isSuccessed = _tipsComp.MoveAbsZ(failTips, Enumerable.Repeat(param.DetectEndZ, failTips.Count()).ToArray(), 100);
                                if (!isSuccessed)
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                        // normal lists are filled only when the first detection failed; after a
                        // first-time success they stay empty until the shortage check fills them.
                        normalChannels = param.Channels.Except(failChannels).ToList();
                        normalTips = tipNames.Except(failTips).ToList();
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // Surface heights are read back from each tip in channel order, including tips
                    // whose detection failed.
                    liquidZs = tipNames.Select(a => ((HXTip)_tipsComp.GetCompItem(a)).LiquidLevelZ).ToArray();
                    float[] liquidHeights = new float[param.Channels.Length];
                    float[] followHeights = new float[param.Channels.Length];
                    for (int i = 0; i < param.Channels.Length; i++)
                    {
                        // Height is bottom minus surface, and the follow height is that times
                        // FollowRatio. Example: bottom 80, surface 60 and ratio 0.5 give 20 and
                        // 10. Both arrays are only logged.
                        liquidHeights[i] = bottomZs[i] - liquidZs[i];
                        followHeights[i] = liquidHeights[i] * param.FollowRatio;
                    }
                    Debug.WriteLine(string.Concat(new string[] { "LiquidZ:", string.Join("、", liquidZs.ToList()), " Height:", string.Join("、", liquidHeights.ToList()), " FollowHeight:", string.Join("、", followHeights.ToList()) }));
                    // With ReDetect, all tips go to 1 above each surface and are homed. If
                    // detection is not OK under ErrorHandling 1, 2 or 5, or 4 with normal channels
                    // left, they go back to DetectStartZ, take the air gap when AirVolume > 0, and
                    // descend to the stored surfaces.
                    if (param.ReDetect)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        isSuccessed = _tipsComp.MoveAbsZ(tipNames, liquidZs.Select(a => a - 1f).ToArray(), 100);
                        if (!isSuccessed)
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                        isSuccessed = _tipsComp.HomeMove(tipNames);
                        if (!detectOk && ((param.ErrorHandling == 1 || param.ErrorHandling == 2 || (param.ErrorHandling == 4 && normalChannels.Count > 0)) || param.ErrorHandling == 5))
                        {
                            SetCurrentMoveTipNames(tipNames, true);
                            isSuccessed = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.DetectStartZ, tipNames.Count()).ToArray(), 100);
                            if (!isSuccessed)
                            {
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                            if (param.AirVolume > 0)
                            {
                                SetCurrentMoveAxisNames(null, true);
                                isSuccessed = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.AirVolume, tipNames.Count()).ToArray(), true, false);
                                if (!isSuccessed)
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                            isSuccessed = _tipsComp.MoveAbsZ(tipNames, liquidZs, 100);
                            if (!isSuccessed)
                            {
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                    //液量不足检查
                    List<int> lackChannels = new List<int>();
                    // For each step with a surface-relative mode (0), a channel lacks liquid when
                    // surface Z plus the step distance lies beyond BottomZ. Example: BottomZ 80,
                    // surface 75 and distance 8 give 83 > 80, so that channel lacks liquid.
                    if (param.MixVolume > 0 && param.MixTimes > 0)
                    {
                        for (int step = 0; step < param.StepCount; step++)
                        {
                            if (param.AspirateZModes[step] == 0 || param.DispenseZModes[step] == 0)
                            {
                                float distance = 0f;
                                // When both the aspirate and the dispense use mode 0, the deeper
                                // of the two distances decides.
                                if (param.AspirateZModes[step] == 0 && param.DispenseZModes[step] == 0)
                                {
                                    distance = Math.Max(param.AspirateZDistances[step], param.DispenseZDistances[step]);
                                }
                                else if (param.AspirateZModes[step] == 0)
                                {
                                    distance = param.AspirateZDistances[step];
                                }
                                else
                                {
                                    distance = param.DispenseZDistances[step];
                                }
                                for (int i = 0; i < param.Channels.Length; i++)
                                {
                                    // Channels already marked failed or already listed are
                                    // skipped, so each channel appears at most once.
                                    if (param.BottomZ < liquidZs[i] + distance && !failChannels.Contains(param.Channels[i]) && !lackChannels.Contains(param.Channels[i]))
                                    {
                                        lackChannels.Add(param.Channels[i]);
                                    }
                                }
                            }
                        }
                    }
                    // Lacking channels join the failures and force detectOk false. failTips is
                    // rebuilt in sorted channel order. The entry uses AlarmCode9, which the final
                    // check ignores when deciding failure.
                    if (lackChannels.Count > 0)
                    {
                        detectOk = false;
                        failChannels.AddRange(lackChannels);
                        failChannels.Sort();
                        failTips = failChannels.Select(a => curArm.Tips[a - 1]).ToList();
                        normalChannels = param.Channels.Except(failChannels).ToList();
                        normalTips = tipNames.Except(failTips).ToList();
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix18 + ":" + string.Join("、", ChannelTranslation.ChannelTransForm(lackChannels));
                        result.AlarmCode = AlarmCodeType.AlarmCode9;
                        result.Details = ChannelTranslation.ChannelTransStringForm(new List<string>(lackChannels.Select(a => a.ToString())));
                        result.Details = result.Details.OrderBy(a => a).ToList();
                        result.AlarmCollection.Add(new AlarmSummarize()
                        {
                            AlarmCode = result.AlarmCode,
                            AlarmInfo = result.AlarmInfo,
                            Details = new List<string>(result.Details)
                        });
                    }
                    if (!detectOk)
                    {
                        // ErrorHandling 0, 3, 4 with no normal channels, and unknown values return
                        // after lifting where shown. Cases 1 and 2 substitute bottom Z minus 1 or
                        // the MixZ-based Z for failed channels, and 4 and 5 substitute DetectEndZ.
                        // Cases 1, 2 and 4 then set AlarmCode1.
                        switch (param.ErrorHandling)
                        {
                            case 0:
                                SetCurrentMoveTipNames(tipNames, true);
                                isSuccessed = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix17;
                                return result;
                            case 1:
                                {
                                    result.AlarmCode = AlarmCodeType.AlarmCode1;
                                    result.Details.Clear();
                                    // Cases 1 and 2 also remove the first Mix17 entry, while case
                                    // 4 keeps it, and case 5 changes no alarm state.
                                    var detectAlarm = result.AlarmCollection.FirstOrDefault(a => a.AlarmInfo == LanguageInfo.MachineBase_Mix17);
                                    if (detectAlarm != null)
                                    {
                                        result.AlarmCollection.Remove(detectAlarm);
                                    }
                                    for (int i = 0; i < param.Channels.Length; i++)
                                    {
                                        if (failChannels.Contains(param.Channels[i]))
                                        {
                                            liquidZs[i] = bottomZs[i] - 1f;
                                        }
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    result.AlarmCode = AlarmCodeType.AlarmCode1;
                                    result.Details.Clear();
                                    var detectAlarm = result.AlarmCollection.FirstOrDefault(a => a.AlarmInfo == LanguageInfo.MachineBase_Mix17);
                                    if (detectAlarm != null)
                                    {
                                        result.AlarmCollection.Remove(detectAlarm);
                                    }
                                    for (int i = 0; i < param.Channels.Length; i++)
                                    {
                                        if (failChannels.Contains(param.Channels[i]))
                                        {
                                            liquidZs[i] = aspirateZs[i];
                                        }
                                    }
                                    break;
                                }
                            case 3:
                                SetCurrentMoveTipNames(tipNames, true);
                                isSuccessed = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix19;
                                return result;
                            case 4:
                                if (normalChannels.Count == 0)
                                {
                                    SetCurrentMoveTipNames(tipNames, true);
                                    isSuccessed = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix17;
                                    return result;
                                }
                                result.AlarmCode = AlarmCodeType.AlarmCode1;
                                result.Details.Clear();
                                for (int i = 0; i < param.Channels.Length; i++)
                                {
                                    if (failChannels.Contains(param.Channels[i]))
                                    {
                                        liquidZs[i] = param.DetectEndZ;
                                    }
                                }
                                break;
                            case 5:
                                for (int i = 0; i < param.Channels.Length; i++)
                                {
                                    if (failChannels.Contains(param.Channels[i]))
                                    {
                                        liquidZs[i] = param.DetectEndZ;
                                    }
                                }
                                break;
                            // Any ErrorHandling value outside 0 to 5 stops here without moving the
                            // tips.
                            default:
                                result.AlarmInfo = LanguageInfo.MachineBase_Mix19;
                                return result;
                        }
                        // failTipZs holds the substituted Z of each failed channel, in the order
                        // of Channels.
                        List<float> failZs = new List<float>();
                        for (int i = 0; i < param.Channels.Length; i++)
                        {
                            if (failChannels.Contains(param.Channels[i]))
                            {
                                failZs.Add(liquidZs[i]);
                            }
                        }
                        failTipZs = failZs.ToArray();
                    }
                    // From here on ZPositions holds the detected or substituted surface per
                    // channel, so mode-0 targets below are measured from it.
                    param.ZPositions = liquidZs;
                }

                //混匀
                if (param.MixVolume > 0 && param.MixTimes > 0)
                {
                    // The X offset is half of ShakeRange scaled by amplitude as a percentage.
                    // Example: ShakeRange 4 with amplitude 50 moves to PositionX + 1, and
                    // amplitude -100 moves to PositionX - 2.
                    bool MoveArmToAmplitude(float amplitude)
                    {
                        SetCurrentMoveAxisNames(new string[] { curArm.X1 }, true);
                        if (!_axesComp.Move(curArm.X1, param.PositionX + param.ShakeRange / 2f * amplitude * 0.01f, 30))
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix2;
                            result.Result = ResultType.Fail;
                            return false;
                        }
                        return CheckAndResponseInterruptSignal(result, out result);
                    }

                    // The same amplitude formula is applied to the first channel's tip-row
                    // position, keeping the requested spacing.
                    bool MoveTipsToAmplitude(float amplitude)
                    {
                        SetCurrentMoveTipNames(curArm.TipYs, true);
                        if (!_tipsComp.MoveAbsXY(channelPoints[0].x + param.ShakeRange / 2f * amplitude * 0.01f, tipOffsets, 30))
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix22;
                            return false;
                        }
                        return CheckAndResponseInterruptSignal(result, out result);
                    }

                    // The arm move is issued before the tip move and waited for only afterwards,
                    // so each shake position lets both axes travel together.
                    bool WaitArmStop()
                    {
                        if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetCompItem(curArm.X1) }, out isMoveError, 60, 0, true) || isMoveError)
                        {
                            result.AlarmInfo = LanguageInfo.MachineBase_Mix9;
                            result.Result = ResultType.Fail;
                            return false;
                        }
                        return true;
                    }

                    for (int step = 0; step < param.StepCount; step++)
                    {
                        for (int times = 0; times < param.MixTimes; times++)
                        {
                            // If the aspirate and dispense amplitudes are equal, the arm and tips
                            // are placed once per step, on the first repetition, and stay put. If
                            // they differ, they move before every aspirate and every dispense.
                            // Example: 50 and -50 move on each half-cycle.
                            bool armChanged = param.ArmAspirateAmplitudes[step] != param.ArmDispenseAmplitudes[step];
                            bool tipChanged = param.TipAspirateAmplitudes[step] != param.TipDispenseAmplitudes[step];
                            if (armChanged || times == 0)
                            {
                                if (!MoveArmToAmplitude(param.ArmAspirateAmplitudes[step]))
                                {
                                    return result;
                                }
                            }
                            if (tipChanged || times == 0)
                            {
                                if (!MoveTipsToAmplitude(param.TipAspirateAmplitudes[step]))
                                {
                                    return result;
                                }
                            }
                            if (armChanged || times == 0)
                            {
                                if (!WaitArmStop())
                                {
                                    return result;
                                }
                            }

                            // The tracking path sets no Z target of its own; tips stay where
                            // detection or ReDetect left them, and Aspirate and Dispense receive
                            // the follow settings.
                            if (param.IsTracking)
                            {
                                if (detectOk)
                                {
                                    SetCurrentMoveAxisNames(null, true);
                                    isSuccessed = _tipsComp.SetVelocity(tipNames, param.AspirateSpeeds[step], 0f, 0f, param.DispenseSpeeds[step], 0f, 0f);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix3;
                                        return result;
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    isSuccessed = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.FollowRatio, false, false);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                    if (armChanged && !MoveArmToAmplitude(param.ArmDispenseAmplitudes[step]))
                                    {
                                        return result;
                                    }
                                    if (tipChanged && !MoveTipsToAmplitude(param.TipDispenseAmplitudes[step]))
                                    {
                                        return result;
                                    }
                                    if (armChanged && !WaitArmStop())
                                    {
                                        return result;
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    isSuccessed = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.FollowRatio, null, false);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                                else
                                {
                                    // Detection not OK while tracking: failed tips first go to
                                    // their substitute Z. ErrorHandling 1 and 5 then follow with
                                    // normal tips and hold failed tips still, 2 follows with every
                                    // tip, and 4 runs normal tips only, leaving failed channels
                                    // untouched.
                                    SetCurrentMoveTipNames(failTips, true);
                                    isSuccessed = _tipsComp.MoveAbsZ(failTips, failTipZs, 100);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                    SetCurrentMoveAxisNames(null, true);
                                    isSuccessed = _tipsComp.SetVelocity(tipNames, param.AspirateSpeeds[step], 0f, 0f, param.DispenseSpeeds[step], 0f, 0f);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix3;
                                        return result;
                                    }
                                    if (param.ErrorHandling == 1 || param.ErrorHandling == 5)
                                    {
                                        SetCurrentMoveTipNames(normalTips, true);
                                        isSuccessed = _tipsComp.Aspirate(out alarmCodes, normalTips, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.FollowRatio, false, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                        SetCurrentMoveTipNames(failTips, true);
                                        isSuccessed = _tipsComp.Aspirate(out alarmCodes, failTips, Enumerable.Repeat(param.MixVolume, failTips.Count()).ToArray(), false, param.FollowMode, param.FollowSpeed, param.FollowRatio, false, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    else if (param.ErrorHandling == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        isSuccessed = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.FollowRatio, false, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    else if (param.ErrorHandling == 4)
                                    {
                                        SetCurrentMoveTipNames(normalTips, true);
                                        isSuccessed = _tipsComp.Aspirate(out alarmCodes, normalTips, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), true, param.FollowMode, param.FollowSpeed, param.FollowRatio, false, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    if (armChanged && !MoveArmToAmplitude(param.ArmDispenseAmplitudes[step]))
                                    {
                                        return result;
                                    }
                                    if (tipChanged && !MoveTipsToAmplitude(param.TipDispenseAmplitudes[step]))
                                    {
                                        return result;
                                    }
                                    if (armChanged && !WaitArmStop())
                                    {
                                        return result;
                                    }
                                    if (param.ErrorHandling == 1 || param.ErrorHandling == 5)
                                    {
                                        SetCurrentMoveTipNames(normalTips, true);
                                        isSuccessed = _tipsComp.Dispense(out alarmCodes, normalTips, Enumerable.Repeat(param.MixVolume, normalTips.Count()).ToArray(), param.IsTracking, param.FollowMode, param.FollowSpeed, param.FollowRatio, null, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                        SetCurrentMoveTipNames(failTips, true);
                                        isSuccessed = _tipsComp.Dispense(out alarmCodes, failTips, Enumerable.Repeat(param.MixVolume, failTips.Count()).ToArray(), false, param.FollowMode, param.FollowSpeed, param.FollowRatio, null, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    else if (param.ErrorHandling == 2)
                                    {
                                        SetCurrentMoveTipNames(tipNames, true);
                                        isSuccessed = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), param.IsTracking, param.FollowMode, param.FollowSpeed, param.FollowRatio, null, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                    else if (param.ErrorHandling == 4)
                                    {
                                        SetCurrentMoveTipNames(normalTips, true);
                                        isSuccessed = _tipsComp.Dispense(out alarmCodes, normalTips, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), param.IsTracking, param.FollowMode, param.FollowSpeed, param.FollowRatio, null, false);
                                        if (!isSuccessed)
                                        {
                                            result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                                            return result;
                                        }
                                        if (!CheckAndResponseInterruptSignal(result, out result))
                                        {
                                            return result;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // sameZ means the aspirate and dispense heights match. The tips
                                // are then positioned once per step, on the first repetition;
                                // otherwise they move between the aspirate and dispense heights on
                                // every cycle.
                                bool sameZ = param.AspirateZModes[step] == param.DispenseZModes[step] && param.AspirateZDistances[step] == param.DispenseZDistances[step];
                                if (!sameZ || times == 0)
                                {
                                    // Mode 1 adds the distance to the MixZ-based Z, and mode 2
                                    // subtracts it from the first-ZPosition Z. Otherwise the
                                    // distance is added to ZPositions. Example: surface 60 with
                                    // distance 3 gives 63, which is 3 below the surface.
                                    float[] aspirateTargets = param.ZPositions;
                                    if (param.AspirateZModes[step] == 1)
                                    {
                                        aspirateTargets = aspirateZs.Select(a => a + param.AspirateZDistances[step]).ToArray();
                                    }
                                    else if (param.AspirateZModes[step] == 2)
                                    {
                                        aspirateTargets = heightZs.Select(a => a - param.AspirateZDistances[step]).ToArray();
                                    }
                                    else
                                    {
                                        aspirateTargets = param.ZPositions.Select(a => a + param.AspirateZDistances[step]).ToArray();
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    isSuccessed = _tipsComp.MoveAbsZ(tipNames, aspirateTargets, 100);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix14;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                                SetCurrentMoveAxisNames(null, true);
                                isSuccessed = _tipsComp.SetVelocity(tipNames, param.AspirateSpeeds[step], 0f, 0f, param.DispenseSpeeds[step], 0f, 0f);
                                if (!isSuccessed)
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix3;
                                    return result;
                                }
                                SetCurrentMoveTipNames(tipNames, true);
                                isSuccessed = _tipsComp.Aspirate(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), false, false);
                                if (!isSuccessed)
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix13;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                                if (!sameZ)
                                {
                                    // For a mode-0 dispense, the distance is added only after a
                                    // successful detection. When detection is not OK, the tips
                                    // dispense at the substitute Z itself.
                                    float[] dispenseTargets = param.ZPositions;
                                    if (param.DispenseZModes[step] == 1)
                                    {
                                        dispenseTargets = aspirateZs.Select(a => a + param.DispenseZDistances[step]).ToArray();
                                    }
                                    else if (param.DispenseZModes[step] == 2)
                                    {
                                        dispenseTargets = heightZs.Select(a => a - param.DispenseZDistances[step]).ToArray();
                                    }
                                    else
                                    {
                                        dispenseTargets = !detectOk ? param.ZPositions : param.ZPositions.Select(a => a + param.DispenseZDistances[step]).ToArray();
                                    }
                                    SetCurrentMoveTipNames(tipNames, true);
                                    isSuccessed = _tipsComp.MoveAbsZ(tipNames, dispenseTargets, 100);
                                    if (!isSuccessed)
                                    {
                                        result.AlarmInfo = LanguageInfo.MachineBase_Mix23;
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                                if (armChanged && !MoveArmToAmplitude(param.ArmDispenseAmplitudes[step]))
                                {
                                    return result;
                                }
                                if (tipChanged && !MoveTipsToAmplitude(param.TipDispenseAmplitudes[step]))
                                {
                                    return result;
                                }
                                if (armChanged && !WaitArmStop())
                                {
                                    return result;
                                }
                                SetCurrentMoveTipNames(null, true);
                                isSuccessed = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.MixVolume, axisNames.Count()).ToArray(), null, false);
                                if (!isSuccessed)
                                {
                                    result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result))
                                {
                                    return result;
                                }
                            }
                        }
                    }
                    //回到混匀起始位置
                    SetCurrentMoveAxisNames(new string[] { curArm.X1 }, true);
                    isSuccessed = _axesComp.Move(curArm.X1, param.PositionX, 30);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix2;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    SetCurrentMoveTipNames(curArm.TipYs, true);
                    isSuccessed = _tipsComp.MoveAbsXY(channelPoints[0].x, tipOffsets, 30);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix22;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    // 等待运动完成
                    if (!_axesComp.IsMoveStop(new HXAxis[] { (HXAxis)_axesComp.GetCompItem(curArm.X1) }, out isMoveError, 60, 0, true) || isMoveError)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix9;
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }
                //排空气
                if (param.AirVolume > 0)
                {
                    SetCurrentMoveAxisNames(null, true);
                    isSuccessed = _tipsComp.Dispense(out alarmCodes, tipNames, Enumerable.Repeat(param.AirVolume, axisNames.Count()).ToArray(), null, false);
                    if (!isSuccessed)
                    {
                        result.AlarmInfo = LanguageInfo.MachineBase_Mix20;
                        return result;
                    }

                    // 检查中断信号
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                //吸头回到安全高度
                SetCurrentMoveTipNames(tipNames, true);
                isSuccessed = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(param.SafeZ, tipNames.Count()).ToArray(), 100);
                if (!isSuccessed)
                {
                    result.AlarmInfo = LanguageInfo.MachineBase_Mix21;
                    return result;
                }

                if (result.AlarmCollection != null && result.AlarmCollection.Count > 0)
                {
                    // The result is Fail if any entry has a code other than AlarmCode9 or
                    // AlarmCode0, or under LiquidDetect with ErrorHandling 4 if any entry has
                    // AlarmCode1. Example: only a liquid-shortage entry with AlarmCode9 still
                    // allows Success.
                    if ((param.LiquidDetect && param.ErrorHandling == 4 && result.AlarmCollection.Exists(h => h.AlarmCode == AlarmCodeType.AlarmCode1)) || result.AlarmCollection.Exists(f => f.AlarmCode != AlarmCodeType.AlarmCode9 && f.AlarmCode != AlarmCodeType.AlarmCode0))
                    {
                        result.Result = ResultType.Fail;
                        return result;
                    }
                }
                result.Result = isSuccessed ? ResultType.Success : ResultType.Fail;
                if (isSuccessed)
                {
                    result.AlarmCode = AlarmCodeType.AlarmCode0;
                }
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm, and Result stays at the value it
                // already holds.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The token is cancelled first so MixMonitor can end, and Wait then blocks until
                // it does. Wait on a cancelled or faulted task throws, so that exception is
                // swallowed to keep the returned result intact.
                cancellation.Cancel();
                try
                {
                    if (monitorTask != null)
                    {
                        monitorTask.Wait();
                    }
                }
                catch (Exception)
                {
                }
                Debug.WriteLine("End Mix." + JsonUtility.JsonSerializeObject(result));
            }
        }
    }

}
