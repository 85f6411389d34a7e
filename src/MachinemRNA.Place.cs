/*
 * Places a held object at a target position for the MachinemRNA machine and then releases it.
 * Place first checks the machine state and the requested positions. It confirms that the target
 * slot's calibration inputs read off and that the gripper reports an object, and it parks the tip
 * head. It then picks one of four travel routes, chosen by which side of the gripper's safe X
 * position the gripper X axis is on now and will be on at the target. After it lowers Z and opens
 * the gripper, it requires those inputs to read on, backs out through the offsets and raises Z. A
 * background AutoCheckPlateHaveObject task runs from the range checks until the finally block
 * cancels it and waits for it. Every move is followed by an interrupt check that can end the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DataRWDalDrive;
using DriverLibrary;
using DriverManager;
using MachineModelType = DriverLib.Engine.ModelType;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机器对象s核酸提取仪
    /// </summary>
    public partial class MachinemRNA : MachineBase
    {    
        /// <summary>
        /// Returns an HxResult that starts as Fail and becomes Success only after the last slot
        /// check passes. Each failed precondition, move or check returns early with AlarmInfo set,
        /// and a thrown exception is caught into AlarmInfo. All early returns sit inside the try,
        /// so the finally block still stops the background task and writes the end log on every
        /// path. Z values grow toward the release depth: fZAxisPosition is the travel height,
        /// fZAxisFinalHostPosition is the release depth, and the offsets define a lead-in point
        /// that is visited before the exact target.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Place(GripTransportMParam param)
        {
            SetLanguage();

            #region 放置逻辑
            HxResult result = new HxResult();
            // The default failure text is the not-connected message, so any path that fails before
            // setting AlarmInfo still reports something. Matrix32 machines use the mRNA_-prefixed
            // keys, while other models use the plain EngineTip keys; every alarm below follows the
            // same pattern.
            result.Information = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_0", "TheMachineIsNotConnected") : LanguageCom.GetLanguageValueByKey("EngineTip_0", "TheMachineIsNotConnected");
            result.Result = ResultType.Fail;

            // currenOpenHandStatus is filled by reference from CheckObjectInHand, both before the
            // move and again after the gripper opens, and each time it must come back true.
            bool checkedSuccessed = false;
            bool currenOpenHandStatus = false;
            Task task = null;
            // This token source is handed to the background check task and is cancelled in the
            // finally block, so the task's lifetime is bounded by this call.
            CancellationTokenSource cts = new CancellationTokenSource();
            // The shared interrupt command is cleared before any motion, so the
            // CheckAndResponseInterruptSignal calls after each move react to commands raised from
            // here on rather than to a leftover value.
            MachineBase.currentInterruptCammand = InterruptCammand.None;

            // Logs the full parameter object as JSON at entry, and the finally block logs the
            // result as JSON at exit, so each call leaves a matched start/end pair.
            this.rsLog.WriteLogAsync(this.rsLog.GetLogContent("start Place", JsonConvert.SerializeObject(param)));

            try
            {
                #region 辅助变量

                // This is the height of the fast first stage of the final descent: when no Z
                // offset is given and the release depth exceeds twice this value, Z first goes to
                // depth minus 20 at full speed and then finishes at half speed.
                float fZDownTrayHeight = 20.0f;

                #endregion

                #region 参数检查
                // The preconditions are tested in this order: connection, initialization, homed
                // state and emergency stop. The first one that fails decides the alarm, and no
                // axis has moved yet.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }

                if (!isInitialize)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_1", "MachineIsNotInitialized") : LanguageCom.GetLanguageValueByKey("EngineTip_1", "MachineIsNotInitialized");
                    return result;
                }

                if (!isHome)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_2", "MachineIsNotHomePosition") : LanguageCom.GetLanguageValueByKey("EngineTip_2", "MachineIsNotHomePosition");
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_3", "MachineIsEMGStop") : LanguageCom.GetLanguageValueByKey("EngineTip_3", "MachineIsEMGStop");
                    return result;
                }

                // Axis sets 1 and 2 must both exist. Set 1 (linewAxis) supplies every axis name
                // used for the moves below: X, Y, Z, the gripper axes and the tip axes.
                var linewAxis = (AxisSet)_axesComp.GetAxisSet(1);
                if (linewAxis == null)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_15", "了解详情请联系管理员") : LanguageCom.GetLanguageValueByKey("EngineTip_15", "了解详情请联系管理员");
                    return result;
                }

                var hoisterAxis = (AxisSet)_axesComp.GetAxisSet(2);
                if (hoisterAxis == null)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_15", "了解详情请联系管理员") : LanguageCom.GetLanguageValueByKey("EngineTip_15", "了解详情请联系管理员");
                    return result;
                }

                // The gripper object is looked up by the name GetAxisNameByGripperType derives
                // from the axis set. The same name is passed to every gripper move and open call,
                // so all of them address this gripper.
                var gripper = (HXGripper)_grippersComp.GetGripper(GetAxisNameByGripperType(linewAxis));
                #endregion

                #region 安全检测

                // The gripper Y axis is matched by alias without regard to case. First throws if
                // there is no match, and the catch below turns that into the alarm text.
                HXAxis gripperY = _grippersComp.Axes.First(r =>
                    string.Compare(r.Alias, linewAxis.GripperYAxisName, true) == 0);
                // The gripper Y open target uses the vertical open position when fPlaceDirection
                // is below 3 and the horizontal one otherwise. It subtracts PlaceFingerDistance
                // and adds twice the opening distance. Example: VerticalOpenPos 40,
                // PlaceFingerDistance 10, fGripperOpeningDis 5 gives 40 - 10 + 10 = 40. The value
                // is computed here so that it can be range-checked before any motion, and it is
                // used later by OpenGripper.
                float fGripperYOrginPos =
                    param.fPlaceDirection < 3f
                        ? gripper.VerticalOpenPos - gripper.PlaceFingerDistance + param.fGripperOpeningDis * 2f
                        :
                        gripper.HorizontalOpenPos - gripper.PlaceFingerDistance + param.fGripperOpeningDis * 2f;

                // The open target must lie within 0..LogicMachineRange of the gripper Y axis. Both
                // ends are inclusive, so 0 and the full range are accepted.
                if (fGripperYOrginPos < 0 || fGripperYOrginPos > gripperY.AxisSetting.LogicMachineRange)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_16", "双臂抓手Y轴打开位置超出运动范围") : LanguageCom.GetLanguageValueByKey("EngineTip_16", "双臂抓手Y轴打开位置超出运动范围");
                    return result;
                }

                // The travel height may not be deeper than the release depth. Equal values are
                // allowed, which means the travel height is the release depth itself.
                if (param.fZAxisPosition > param.fZAxisFinalHostPosition)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_17", "目标位不可以大于最终目标位") : LanguageCom.GetLanguageValueByKey("EngineTip_17", "目标位不可以大于最终目标位");
                    return result;
                }

                //线性模组到目标位置后，抓手抓手没有打开无法行走机构
                List<AxisPos> listGripperX = new List<AxisPos>();
                // The gripper X target is range-checked only for a vertical gripper. Otherwise the
                // list stays empty and CheckGripperPosIsInRange receives nothing to check.
                if (gripper.IsVertical) listGripperX.Add(new AxisPos(linewAxis.GripperXAxisName, param.fGripperAxisXpos));
                if (!CheckGripperPosIsInRange(listGripperX, result, out result)) return result;

                //检查各轴是否在安全行程范围内
                List<AxisPos> checkAxisPos = new List<AxisPos>();
                // Both Z targets go through the range check on the same Z axis name, so both the
                // travel height and the release depth must be reachable.
                checkAxisPos.Add(new AxisPos(linewAxis.XAxisName, param.fAxisXpulseValue));
                checkAxisPos.Add(new AxisPos(linewAxis.YAxisName, param.fAxisYpulseValue));
                checkAxisPos.Add(new AxisPos(linewAxis.ZAxisName, param.fZAxisFinalHostPosition));
                checkAxisPos.Add(new AxisPos(linewAxis.ZAxisName, param.fZAxisPosition));
                if (!CheckAxisPosIsInRange(checkAxisPos, result, out result)) return result;

                // The background plate check starts only after every static check has passed, so
                // the early returns above never leave a task running. Cancelling the token before
                // the task starts also prevents it from running.
                task = Task.Factory.StartNew(() => AutoCheckPlateHaveObject(cts), cts.Token);

                //检测放置位是否空闲
                if (param.SelectedTrays && !string.IsNullOrEmpty(param.strSeletcTrayInfo))
                {
                    // The slot is identified by parsing strSeletcTrayInfo without its first
                    // character. If that text is not an integer, or the id has no entry in
                    // PlateCalibrationInfo, or the entry has no calibration inputs, the free-slot
                    // check is skipped rather than failed.
                    int plateId;
                    if (int.TryParse(param.strSeletcTrayInfo.Substring(1), out plateId))
                    {
                        if (PlateCalibrationInfo.ContainsKey(plateId))
                        {
                            PlateInfo info = PlateCalibrationInfo[plateId];
                            if (info != null && info.DIAllCalibration != null && info.DIAllCalibration.Length > 0)
                            {
                                bool checkSuccessful = true;
                                for (int i = 0; i < info.DIAllCalibration.Length; i++)
                                {
                                    bool diOn = false;
                                    // The &= accumulation means a failed input read and an input
                                    // reading on both fail the check. The loop stops at the first
                                    // failure. For example, inputs [off, on, off] stop at the
                                    // second input, and the call returns before any axis moves.
                                    checkSuccessful &= _axesComp.GetDI(info.DIAllCalibration[i], ref diOn);
                                    checkSuccessful &= !diOn;
                                    if (!checkSuccessful)
                                        break;
                                }
                                if (!checkSuccessful)
                                {
                                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_18", "放置位校准孔位上板有物料") : LanguageCom.GetLanguageValueByKey("EngineTip_18", "放置位校准孔位上板有物料");
                                    return result;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region 抓手检测是否抓取
                // The gripper must report success and give back true in currenOpenHandStatus
                // before the object is carried. Either a failed query or a false status aborts the
                // call.
                checkedSuccessed = _grippersComp.CheckObjectInHand(GetAxisNameByGripperType(linewAxis), true,
                    ref currenOpenHandStatus, true);

                if (!checkedSuccessed || !currenOpenHandStatus)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_19", "抓手没有抓取物体") : LanguageCom.GetLanguageValueByKey("EngineTip_19", "抓手没有抓取物体");
                    return result;
                }

                // Tip axes are resolved by name, and missing ones come back null and are dropped.
                // When at least one exists, every tip Z axis is sent to 0 at speed 100, with one
                // zero per name in TipZAxisNames, before the head travels.
                var tipAxes = linewAxis.TipNames.Select(name => (HXAxis)_tipsComp.GetAxis(name)).ToList();
                var foundTipAxes = tipAxes.FindAll(t => t != null);
                if (foundTipAxes.Count > 0)
                {
                    SetCurrentMoveTipNames(linewAxis.TipZAxisNames, true);
                    checkedSuccessed = _tipsComp.MoveAbsZ(linewAxis.TipZAxisNames, Enumerable.Repeat(0.0f, linewAxis.TipZAxisNames.Length).ToArray(), 100);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_21", "放吸头Z失败") : LanguageCom.GetLanguageValueByKey("EngineTip_21", "放吸头Z失败");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // The target tip spacing is 9 for each gap between tips, so the array length is
                // the tip count minus one. For example, 8 tips give 7 entries of 9.
                // SeparationDistance is read at the same indexes.
                float[] fTargetZ = Enumerable.Repeat(9f, _tipsComp.TipsAll.Count() - 1).ToArray();

                float[] fSeparationDistance = _tipsComp.tips.SeparationDistance;
                // This captures the current position of the first tip Y axis. The spacing move
                // below passes it back as the head position, so only the spacing changes. Route 1
                // later compares against this value rather than a fresh reading.
                float fTipGripperZ = ((HXAxis)_tipsComp.GetAxis(linewAxis.TipYAxisNames[0])).CurrentMachinePos;
                var isChanges = false;
                for (var i = 0; i < fTargetZ.Length; i++)
                {
                    // The spacing move runs only if some gap differs from 9 by more than 0.1. For
                    // example, gaps of 9.05 are left alone, while a gap of 8.8 triggers the move.
                    if (Math.Abs((fTargetZ[i] - fSeparationDistance[i])) > 0.1)
                    {
                        isChanges = true;
                        break;
                    }
                }

                if (isChanges)
                {
                    SetCurrentMoveTipNames(linewAxis.TipYAxisNames, true);
                    checkedSuccessed = _tipsComp.MoveAbsZ(fTipGripperZ, fTargetZ, 100);

                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_21", "放吸头Z失败") : LanguageCom.GetLanguageValueByKey("EngineTip_21", "放吸头Z失败");
                        return result;
                    }
                    
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                #endregion

                // This lookup matches the alias exactly, unlike the case-insensitive match used
                // for the gripper Y axis. No matching gripper X axis makes First throw.
                var gripperX = _grippersComp.Axes.First(r => r.Alias == linewAxis.GripperXAxisName);

                // The gripper X axis is "past" SafeXMachinePos below it when CheckIsVertical
                // returns 3, and above it otherwise. axisXMachinePos applies this test to the
                // current position, and destXMachine applies it to the target. Example:
                // SafeXMachinePos 50 and CheckIsVertical 3, with current 30 and target 70, give
                // true and false.
                var axisXMachinePos = gripper.CheckIsVertical() == 3
                    ? gripperX.CurrentMachinePos < gripper.SafeXMachinePos :
                    gripperX.CurrentMachinePos > gripper.SafeXMachinePos;

                var destXMachine = gripper.CheckIsVertical() == 3
                    ? param.fGripperAxisXpos < gripper.SafeXMachinePos
                    : param.fGripperAxisXpos > gripper.SafeXMachinePos;

                // Route 1 runs when the gripper X is not past the safe position now but will be at
                // the target. Route 2 is the reverse case, route 3 has it past at both ends, and
                // the final else has it past at neither. Each route raises Z first and ends at the
                // exact target X/Y and gripper X with Z still above the release depth.
                if (!axisXMachinePos & destXMachine)
                {
                    var tipAxis = _tipsComp.Axes.First(axis => axis.Alias == linewAxis.TipYAxisNames[0]);
                    var axisY = _axesComp.Axes.First(axis => axis.Alias == linewAxis.YAxisName);

                    // In route 1 the tip head's Y destination is chosen from the target Y. If the
                    // target Y lies beyond ReleaseMachinePos (below it when IsReverseY, above
                    // otherwise), the head goes to 0. Otherwise it goes to the tip axis range
                    // minus 20; for example, a range of 300 gives 280.
                    float destY = (IsReverseY ? param.fAxisYpulseValue < gripper.ReleaseMachinePos : param.fAxisYpulseValue > gripper.ReleaseMachinePos)
                        ? 0 : tipAxis.AxisSetting.LogicMachineRange - 20;

                    var axisZPos = _axesComp.Axes.First(axis => axis.Alias == linewAxis.ZAxisName).CurrentMachinePos;
                    // Z is raised only when it currently sits deeper than the travel height by
                    // more than 0.01. A Z that is already at or above the travel height is left
                    // where it is.
                    if (axisZPos > param.fZAxisPosition && Math.Abs(axisZPos - param.fZAxisPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisPosition,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_22", "升降轴回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_22", "升降轴回原点失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var axisXCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.XAxisName);
                    var axisYCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.YAxisName);
                    // These flags mark X or Y outside the gripper's safe window. The under-minimum
                    // test uses "< 0.01", so a position up to 0.01 above the minimum also counts.
                    // For example, SafeMinX 10 with X at 10.005 is flagged, and X moves to exactly
                    // 10.
                    bool isOverMaxX = axisXCurrent.CurrentMachinePos - gripper.SafeMaxX > 0.01f;
                    bool isOverMaxY = axisYCurrent.CurrentMachinePos - gripper.SafeMaxY > 0.01f;
                    bool isUnderMinX = axisXCurrent.CurrentMachinePos - gripper.SafeMinX < 0.01f;
                    bool isUnderMinY = axisYCurrent.CurrentMachinePos - gripper.SafeMinY < 0.01f;
                    if (isOverMaxX | isOverMaxY | isUnderMinX | isUnderMinY)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        // Each axis outside the window is moved onto the nearer bound, a maximum
                        // overrun taking priority, while an axis inside keeps its current
                        // position. The move runs at the fixed speed 100 instead of the requested
                        // speed.
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            isOverMaxX ? gripper.SafeMaxX : isUnderMinX ? gripper.SafeMinX : axisXCurrent.CurrentMachinePos,
                            isOverMaxY ? gripper.SafeMaxY : isUnderMinY ? gripper.SafeMinY : axisYCurrent.CurrentMachinePos, 100, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // After clamping, the gripper X returns to its origin if it is more than
                        // 0.1 away from it. This happens only when a clamp was needed.
                        if (Math.Abs(gripperX.CurrentMachinePos - gripperX.AxisSetting.OrignPos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                gripperX.AxisSetting.OrignPos, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_26", "抓手返回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_26", "抓手返回原点失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }

                    // The tip head moves to destY only if it is more than 1 away. The spacing
                    // array is passed again, so the 9-unit gaps are kept during the move.
                    if (Math.Abs(fTipGripperZ - destY) > 1f)
                    {
                        SetCurrentMoveTipNames(linewAxis.TipYAxisNames, true);
                        checkedSuccessed = _tipsComp.MoveAbsZ(destY, fTargetZ, 100);

                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_21", "放吸头Z失败") : LanguageCom.GetLanguageValueByKey("EngineTip_21", "放吸头Z失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The same window test is applied to the lead-in target, meaning the target
                    // X/Y plus their offsets. If that point is outside the window, the arm first
                    // goes to the bound on the offending side. The gripper X then moves to its own
                    // lead-in position before the arm leaves the window.
                    isOverMaxX = param.fAxisXpulseValue + param.fAxisXOffset - gripper.SafeMaxX > 0.01f;
                    isOverMaxY = param.fAxisYpulseValue + param.fAxisYOffset - gripper.SafeMaxY > 0.01f;
                    isUnderMinX = param.fAxisXpulseValue + param.fAxisXOffset - gripper.SafeMinX < 0.01f;
                    isUnderMinY = param.fAxisYpulseValue + param.fAxisYOffset - gripper.SafeMinY < 0.01f;
                    if (isOverMaxX | isOverMaxY | isUnderMinX | isUnderMinY)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        // For an axis whose lead-in target is inside the window, the fallback
                        // value is that axis's current position. Only the offending axes are moved
                        // to a bound.
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            isOverMaxX ? gripper.SafeMaxX : isUnderMinX ? gripper.SafeMinX : axisXCurrent.CurrentMachinePos,
                            isOverMaxY ? gripper.SafeMaxY : isUnderMinY ? gripper.SafeMinY : axisYCurrent.CurrentMachinePos, 100, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_31", "水平轴和升降轴回到安全位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_31", "水平轴和升降轴回到安全位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        // The gripper X goes to its target plus offset while X/Y are still on the
                        // window bound, so it has already extended when the arm moves out to the
                        // target.
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_32", "从安全位置抓手偏移到指定位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_32", "从安全位置抓手偏移到指定位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                    // This moves X/Y to the lead-in point, which is the target plus the X and Y
                    // offsets. With zero offsets this is the exact target, and the exact-target
                    // move further down is skipped.
                    checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                        param.fAxisXpulseValue + param.fAxisXOffset,
                        param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // With a nonzero gripper offset, the gripper X is sent to its lead-in
                    // position. Then Z descends to the release depth plus the Z offset, and only
                    // after that do the gripper X and X/Y slide onto their exact targets.
                    if (param.fGripperAxisXOffset != 0.0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.fZAxisOffset != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The gripper X axis is read again before the final check, and the move runs
                    // only if the axis is more than 0.1 from the exact target.
                    var gripperXCheck = _grippersComp.Axes.First(r => r.Alias == linewAxis.GripperXAxisName);
                    if (Math.Abs(gripperXCheck.CurrentMachinePos - param.fGripperAxisXpos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            param.fGripperAxisXpos, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // X/Y move from the lead-in point to the exact target only when an X or Y
                    // offset was used.
                    if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            param.fAxisXpulseValue, param.fAxisYpulseValue, (int)param.fAxisMoveSpeed, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else if (axisXMachinePos && !destXMachine)
                {
                    var tipAxis = _tipsComp.Axes.First(axis => axis.Alias == linewAxis.TipYAxisNames[0]);
                    var axisY = _axesComp.Axes.First(axis => axis.Alias == linewAxis.YAxisName);

                    // In this route destY depends on where the Y axis is now, not on the target Y,
                    // so the head is cleared for the current location before the gripper returns.
                    float destY = (IsReverseY ? axisY.CurrentMachinePos < gripper.ReleaseMachinePos : axisY.CurrentMachinePos > gripper.ReleaseMachinePos)
                        ? 0 : tipAxis.AxisSetting.LogicMachineRange - 20;

                    var axisZPos = _axesComp.Axes.First(axis => axis.Alias == linewAxis.ZAxisName).CurrentMachinePos;
                    if (axisZPos > param.fZAxisPosition && Math.Abs(axisZPos - param.fZAxisPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisPosition,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_22", "升降轴回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_22", "升降轴回原点失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var axisXCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.XAxisName);
                    var axisYCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.YAxisName);
                    bool isOverMaxX = axisXCurrent.CurrentMachinePos - gripper.SafeMaxX > 0.01f;
                    bool isOverMaxY = axisYCurrent.CurrentMachinePos - gripper.SafeMaxY > 0.01f;
                    bool isUnderMinX = axisXCurrent.CurrentMachinePos - gripper.SafeMinX < 0.01f;
                    bool isUnderMinY = axisYCurrent.CurrentMachinePos - gripper.SafeMinY < 0.01f;
                    if (isOverMaxX | isOverMaxY | isUnderMinX | isUnderMinY)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            isOverMaxX ? gripper.SafeMaxX : isUnderMinX ? gripper.SafeMinX : axisXCurrent.CurrentMachinePos,
                            isOverMaxY ? gripper.SafeMaxY : isUnderMinY ? gripper.SafeMinY : axisYCurrent.CurrentMachinePos, 100, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The tip head moves only if it is more than 0.01 from destY. The gripper may
                    // first be retracted, as described in the next step.
                    if (Math.Abs(tipAxis.CurrentMachinePos - destY) > 0.01)
                    {
                        // The avoid line lies AvoidDistance past the Y axis's negative-limit
                        // value. If the tip move would cross it in either direction, the gripper X
                        // is sent to its origin first. Example: LimitNegPosValue -5 and
                        // AvoidDistance 25 put the line at 20, and a tip at 10 heading to 280
                        // crosses it.
                        float fAvoidPos = axisY.AxisSetting.LimitNegPosValue + gripper.AvoidDistance;
                        if (tipAxis.CurrentMachinePos < fAvoidPos && destY > fAvoidPos ||
                            tipAxis.CurrentMachinePos > fAvoidPos && destY < fAvoidPos)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                gripperX.AxisSetting.OrignPos, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_26", "抓手返回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_26", "抓手返回原点失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveTipNames(linewAxis.TipYAxisNames, true);
                        checkedSuccessed = _tipsComp.MoveAbsZ(destY, fTargetZ, 100);

                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_21", "放吸头Z失败") : LanguageCom.GetLanguageValueByKey("EngineTip_21", "放吸头Z失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The gripper X goes to its lead-in position before X/Y move. This is the
                    // reverse of route 1, where X/Y reach the window bound first.
                    SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                    checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                        param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // X/Y go to the lead-in point. Then the Z lead-in, the exact X/Y and the exact
                    // gripper X are applied, each only when its own offset is nonzero.
                    SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                    checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                        param.fAxisXpulseValue + param.fAxisXOffset,
                        param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                    // In route 2 the Z lead-in comes before the X/Y correction and the gripper
                    // correction.
                    if (param.fZAxisOffset != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            param.fAxisXpulseValue, param.fAxisYpulseValue, (int)param.fAxisMoveSpeed, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    if (param.fGripperAxisXOffset != 0.0f)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            param.fGripperAxisXpos, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
                else if (axisXMachinePos & destXMachine)
                {
                    var tipAxis = _tipsComp.Axes.First(axis => axis.Alias == linewAxis.TipYAxisNames[0]);
                    var axisY = _axesComp.Axes.First(axis => axis.Alias == linewAxis.YAxisName);

                    float destY = (IsReverseY ? axisY.CurrentMachinePos < gripper.ReleaseMachinePos : axisY.CurrentMachinePos > gripper.ReleaseMachinePos)
                        ? 0 : tipAxis.AxisSetting.LogicMachineRange - 20;

                    // isCrossY is true when the current Y and the target Y lie on different sides
                    // of ReleaseMachinePos. Example: not reversed, ReleaseMachinePos 150, current
                    // Y 100 and target 200 give false ^ true, which is true.
                    bool isCrossY = IsReverseY
                        ? axisY.CurrentMachinePos < gripper.ReleaseMachinePos ^
                          param.fAxisYpulseValue < gripper.ReleaseMachinePos
                        : axisY.CurrentMachinePos > gripper.ReleaseMachinePos ^
                          param.fAxisYpulseValue > gripper.ReleaseMachinePos;

                    var axisZPos = _axesComp.Axes.First(axis => axis.Alias == linewAxis.ZAxisName).CurrentMachinePos;
                    if (axisZPos > param.fZAxisPosition && Math.Abs(axisZPos - param.fZAxisPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisPosition,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_22", "升降轴回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_22", "升降轴回原点失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // The head first moves to the destY computed from the current Y, using the
                    // same avoid-line rule as route 2. This runs whether or not Y will cross.
                    if (Math.Abs(tipAxis.CurrentMachinePos - destY) > 0.01)
                    {
                        float fAvoidPos = axisY.AxisSetting.LimitNegPosValue + gripper.AvoidDistance;
                        if (tipAxis.CurrentMachinePos < fAvoidPos && destY > fAvoidPos ||
                            tipAxis.CurrentMachinePos > fAvoidPos && destY < fAvoidPos)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                gripperX.AxisSetting.OrignPos, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveTipNames(linewAxis.TipYAxisNames, true);
                        checkedSuccessed = _tipsComp.MoveAbsZ(destY, fTargetZ, 100);

                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_21", "放吸头Z失败") : LanguageCom.GetLanguageValueByKey("EngineTip_21", "放吸头Z失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // When Y crosses, the arm is pulled into the safe window and the gripper X
                    // returns to its origin. The head is then set for the target side before X/Y
                    // travel.
                    if (isCrossY)
                    {
                        var axisXCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.XAxisName);
                        var axisYCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.YAxisName);
                        bool isOverMaxX = axisXCurrent.CurrentMachinePos - gripper.SafeMaxX > 0.01f;
                        bool isOverMaxY = axisYCurrent.CurrentMachinePos - gripper.SafeMaxY > 0.01f;
                        bool isUnderMinX = axisXCurrent.CurrentMachinePos - gripper.SafeMinX < 0.01f;
                        bool isUnderMinY = axisYCurrent.CurrentMachinePos - gripper.SafeMinY < 0.01f;
                        if (isOverMaxX | isOverMaxY | isUnderMinX | isUnderMinY)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                                isOverMaxX ? gripper.SafeMaxX : isUnderMinX ? gripper.SafeMinX : axisXCurrent.CurrentMachinePos,
                                isOverMaxY ? gripper.SafeMaxY : isUnderMinY ? gripper.SafeMinY : axisYCurrent.CurrentMachinePos, 100, true);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            gripperX.AxisSetting.OrignPos, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_26", "抓手返回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_26", "抓手返回原点失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        // destY is recomputed from the target Y, so the head ends on the side that
                        // suits the target. The head moves only if it is more than 0.01 away.
                        destY = (IsReverseY ? param.fAxisYpulseValue < gripper.ReleaseMachinePos : param.fAxisYpulseValue > gripper.ReleaseMachinePos)
                            ? 0 : tipAxis.AxisSetting.LogicMachineRange - 20;

                        if (Math.Abs(tipAxis.CurrentMachinePos - destY) > 0.01)
                        {
                            SetCurrentMoveTipNames(linewAxis.TipYAxisNames, true);
                            checkedSuccessed = _tipsComp.MoveAbsZ(destY, fTargetZ, 100);

                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_21", "放吸头Z失败") : LanguageCom.GetLanguageValueByKey("EngineTip_21", "放吸头Z失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        // After the crossing preparation, X/Y go to the lead-in point. Then the
                        // gripper lead-in, Z lead-in, exact X/Y and exact gripper X steps follow.
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            param.fAxisXpulseValue + param.fAxisXOffset,
                            param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.fGripperAxisXOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.fZAxisOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                                (int)param.fAxisMoveSpeed, true, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                                param.fAxisXpulseValue, param.fAxisYpulseValue, (int)param.fAxisMoveSpeed, true);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        var gripperXCheck = _grippersComp.Axes.First(r => r.Alias == linewAxis.GripperXAxisName);
                        if (Math.Abs(gripperXCheck.CurrentMachinePos - param.fGripperAxisXpos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                param.fGripperAxisXpos, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // Without a Y crossing, the gripper stays out and only the offsets are
                        // applied: gripper lead-in, X/Y lead-in, Z lead-in, exact gripper X, then
                        // exact X/Y.
                        if (param.fGripperAxisXOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            param.fAxisXpulseValue + param.fAxisXOffset,
                            param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.fZAxisOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                                (int)param.fAxisMoveSpeed, true, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        var gripperXCheck = _grippersComp.Axes.First(r => r.Alias == linewAxis.GripperXAxisName);
                        if (Math.Abs(gripperXCheck.CurrentMachinePos - param.fGripperAxisXpos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                param.fGripperAxisXpos, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                                param.fAxisXpulseValue, param.fAxisYpulseValue, (int)param.fAxisMoveSpeed, true);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }
                else
                {
                    // Route 4 handles a gripper that is not beyond the safe position at either
                    // end. The tip head is not moved here; it keeps the Y position and spacing set
                    // before the routes.
                    var axisZPos = _axesComp.Axes.First(axis => axis.Alias == linewAxis.ZAxisName).CurrentMachinePos;
                    if (axisZPos > param.fZAxisPosition && Math.Abs(axisZPos - param.fZAxisPosition) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisPosition,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_22", "升降轴回原点失败") : LanguageCom.GetLanguageValueByKey("EngineTip_22", "升降轴回原点失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    var axisXCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.XAxisName);
                    var axisYCurrent = (HXAxis)_axesComp.GetAxis(linewAxis.YAxisName);
                    bool isOverMaxX = axisXCurrent.CurrentMachinePos - gripper.SafeMaxX > 0.01f;
                    bool isOverMaxY = axisYCurrent.CurrentMachinePos - gripper.SafeMaxY > 0.01f;
                    bool isUnderMinX = axisXCurrent.CurrentMachinePos - gripper.SafeMinX < 0.01f;
                    bool isUnderMinY = axisYCurrent.CurrentMachinePos - gripper.SafeMinY < 0.01f;
                    if (isOverMaxX | isOverMaxY | isUnderMinX | isUnderMinY)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            isOverMaxX ? gripper.SafeMaxX : isUnderMinX ? gripper.SafeMinX : axisXCurrent.CurrentMachinePos,
                            isOverMaxY ? gripper.SafeMaxY : isUnderMinY ? gripper.SafeMinY : axisYCurrent.CurrentMachinePos, 100, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }

                    // HaveVariableOperationParams decides the order of the moves. When it is set,
                    // the gripper X extends to its lead-in before X/Y move. When it is not, X/Y
                    // move first and the gripper X is always driven to its exact target
                    // afterwards.
                    if (param.HaveVariableOperationParams)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            param.fAxisXpulseValue + param.fAxisXOffset,
                            param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.fZAxisOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                                (int)param.fAxisMoveSpeed, true, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                                param.fAxisXpulseValue, param.fAxisYpulseValue, (int)param.fAxisMoveSpeed, true);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.fGripperAxisXOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                param.fGripperAxisXpos, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // In this order the gripper lead-in and Z lead-in come after X/Y reach the
                        // lead-in point. The exact gripper X move then runs without a distance
                        // test.
                        SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                            param.fAxisXpulseValue + param.fAxisXOffset,
                            param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.fGripperAxisXOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                            checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                                param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        if (param.fZAxisOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                                (int)param.fAxisMoveSpeed, true, 60);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }

                        SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                        checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                            param.fGripperAxisXpos, (int)param.fAxisMoveSpeed, 0, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                        if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                        {
                            SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                            checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                                param.fAxisXpulseValue, param.fAxisYpulseValue, (int)param.fAxisMoveSpeed, true);
                            if (!checkedSuccessed)
                            {
                                result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                                return result;
                            }

                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                }

                // The fast stage of the descent is used only when there is no Z offset and the
                // release depth exceeds 40. Example: depth 100 goes to 80 at full speed and then
                // to 100 at half speed. Depth 35 skips the fast stage, because 35 - 20 = 15 is not
                // above 20.
                if (param.fZAxisOffset == 0.0f)
                {
                    if (param.fZAxisFinalHostPosition - fZDownTrayHeight > fZDownTrayHeight)
                    {
                        SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                        checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition - fZDownTrayHeight,
                            (int)param.fAxisMoveSpeed, true, 60);
                        if (!checkedSuccessed)
                        {
                            result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                // The last approach to the release depth runs at half the requested speed,
                // truncated by the int cast. For example, speed 25 becomes 12. With a Z offset, Z
                // is already at depth plus offset from the route and descends directly from there.
                checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition,
                    (int)(param.fAxisMoveSpeed * 0.5f), true, 60);
                if (!checkedSuccessed)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                #region 打开抓手
                // The gripper Y opens to the target computed and range-checked at the start, at
                // the requested speed. The remaining two arguments are fixed values.
                SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperYAxisName }, true);
                checkedSuccessed = _grippersComp.OpenGripper(GetAxisNameByGripperType(linewAxis),
                    fGripperYOrginPos, (int)param.fAxisMoveSpeed, 100, 60);
                if (!checkedSuccessed)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The hand check is repeated with false as its second argument, and the returned
                // status must again be true. A failed query or a false status ends the call with
                // the gripper already open at the release depth.
                checkedSuccessed = _grippersComp.CheckObjectInHand(GetAxisNameByGripperType(linewAxis), false,
                    ref currenOpenHandStatus, true);
                if (!checkedSuccessed || !currenOpenHandStatus)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_19", "抓手没有抓取物体") : LanguageCom.GetLanguageValueByKey("EngineTip_19", "抓手没有抓取物体");
                    return result;
                }
                #endregion

                #region 离板检测
                // The release check parses the slot id and skips missing entries exactly as the
                // free-slot check does.
                if (param.SelectedTrays && !string.IsNullOrEmpty(param.strSeletcTrayInfo))
                {
                    int plateId;
                    if (int.TryParse(param.strSeletcTrayInfo.Substring(1), out plateId))
                    {
                        if (PlateCalibrationInfo.ContainsKey(plateId))
                        {
                            PlateInfo info = PlateCalibrationInfo[plateId];
                            if (info != null && info.DIAllCalibration != null && info.DIAllCalibration.Length > 0)
                            {
                                bool checkSuccessful = true;
                                for (int i = 0; i < info.DIAllCalibration.Length; i++)
                                {
                                    bool diOn = false;
                                    checkSuccessful &= _axesComp.GetDI(info.DIAllCalibration[i], ref diOn);
                                    // After release the test is inverted: every calibration input
                                    // must read on. An input reading off, or a failed read, fails
                                    // the check. For example, inputs [on, on, off] fail at the
                                    // third input.
                                    checkSuccessful &= diOn;
                                    if (!checkSuccessful)
                                        break;
                                }
                                if (!checkSuccessful)
                                {
                                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_18", "放置位校准孔位上板有物料") : LanguageCom.GetLanguageValueByKey("EngineTip_18", "放置位校准孔位上板有物料");
                                    return result;
                                }
                            }
                        }
                    }
                }

                // Backing out retraces the lead-in in reverse. Z returns to depth plus offset,
                // then X/Y to the lead-in point, then the gripper X to its lead-in position; each
                // step runs only when its offset is nonzero.
                if (param.fZAxisOffset != 0.0f)
                {
                    SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                    checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisFinalHostPosition + param.fZAxisOffset,
                        (int)param.fAxisMoveSpeed, true, 60);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                if (param.fAxisXOffset != 0.0f || param.fAxisYOffset != 0.0f)
                {
                    SetCurrentMoveAxisNames(new[] { linewAxis.XAxisName, linewAxis.YAxisName }, true);
                    checkedSuccessed = _axesComp.MoveAbs(linewAxis.XAxisName, linewAxis.YAxisName,
                        param.fAxisXpulseValue + param.fAxisXOffset,
                        param.fAxisYpulseValue + param.fAxisYOffset, (int)param.fAxisMoveSpeed, true);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_23", "移动指定偏移位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_23", "移动指定偏移位置失败");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                if (param.fGripperAxisXOffset != 0.0f)
                {
                    SetCurrentMoveAxisNamesOfGripper(new[] { linewAxis.GripperXAxisName }, true);
                    checkedSuccessed = _grippersComp.MoveAbs(GetAxisNameByGripperType(linewAxis),
                        param.fGripperAxisXpos + param.fGripperAxisXOffset, (int)param.fAxisMoveSpeed, 0, 60);
                    if (!checkedSuccessed)
                    {
                        result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_29", "到达抓手最终位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_29", "到达抓手最终位置失败");
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                // Z always returns to the travel height at the requested speed, even when no
                // offsets were used.
                SetCurrentMoveAxisNames(new[] { linewAxis.ZAxisName }, true);
                checkedSuccessed = _axesComp.MoveAbs(linewAxis.ZAxisName, param.fZAxisPosition,
                    (int)param.fAxisMoveSpeed, true, 60);
                if (!checkedSuccessed)
                {
                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_30", "执行Z移动提高位置失败") : LanguageCom.GetLanguageValueByKey("EngineTip_30", "执行Z移动提高位置失败");
                    return result;
                }

                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                // The calibration inputs are read a third time with the arm raised, and each must
                // still read on for the call to succeed.
                if (param.SelectedTrays && !string.IsNullOrEmpty(param.strSeletcTrayInfo))
                {
                    int plateId;
                    if (int.TryParse(param.strSeletcTrayInfo.Substring(1), out plateId))
                    {
                        if (PlateCalibrationInfo.ContainsKey(plateId))
                        {
                            PlateInfo info = PlateCalibrationInfo[plateId];
                            if (info != null && info.DIAllCalibration != null && info.DIAllCalibration.Length > 0)
                            {
                                bool checkSuccessful = true;
                                for (int i = 0; i < info.DIAllCalibration.Length; i++)
                                {
                                    bool diOn = false;
                                    checkSuccessful &= _axesComp.GetDI(info.DIAllCalibration[i], ref diOn);
                                    checkSuccessful &= diOn;
                                    if (!checkSuccessful)
                                        break;
                                }
                                if (!checkSuccessful)
                                {
                                    result.AlarmInfo = machineModel == MachineModelType.Matrix32 ? LanguageCom.GetLanguageValueByKey("mRNA_EngineTip_18", "放置位校准孔位上板有物料") : LanguageCom.GetLanguageValueByKey("EngineTip_18", "放置位校准孔位上板有物料");
                                    return result;
                                }
                            }
                        }
                    }
                }
                #endregion

                // The result becomes Success only here, and isGriped is cleared so the machine no
                // longer counts the object as held.
                result.Result = ResultType.Success;
                isGriped = false;
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, becomes the alarm, and
                // Result stays Fail.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancelling signals AutoCheckPlateHaveObject through the token it received. The
                // wait then blocks until the task ends, so no check outlives this call.
                cts.Cancel();
                try
                {
                    if (task != null)
                    {
                        // Wait can throw when the task faulted or was cancelled before it started.
                        // That exception is discarded so that it cannot replace the result already
                        // built.
                        task.Wait();
                    }
                }
                catch (Exception)
                {
                }

                // The exit log records the final result, including any alarm text. It is written
                // on success, on every early return and after a caught exception.
                this.rsLog.WriteLogAsync(this.rsLog.GetLogContent("end Place", JsonConvert.SerializeObject(result)));
            }
            #endregion
            return result;
        }
    }
}
