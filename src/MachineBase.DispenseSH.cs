/*
 * Runs one automatic dispensing cycle on a Choice_SH machine. It first validates the machine state
 * and the request, then converts calibrated target coordinates into mechanical Z heights for each
 * tip. It then parks the Z, W and gripper axes, moves XY over the target, lowers the selected tips
 * and dispenses. Optional steps follow: an air-pressure check, a pre-mix loop of repeated aspirate
 * and dispense, and a short stir excursion, before the tips rise back to the safe height. After
 * each motion, CheckAndResponseInterruptSignal can end the run, and a DispenseMonitor task runs
 * alongside until the finally block cancels it and waits for it.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// NoInlining keeps this method as its own call frame; being virtual, a derived machine
        /// class can replace the whole sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual HxResult Dispense(DispenseMParamSH param)
        {
            // Local working copy; it is replaced below by a deserialized clone before any field is
            // written.
            DispenseMParamSH _params = param;
            SetLanguage();
            // Result starts as Fail, so every early return below only needs to set AlarmInfo; only
            // the end of the sequence switches it to Success.
            var ret = new HxResult()
            {
                Information = SH_LanguageHelper.GetStringALanguage(414),//自动取样程序已完成
                Result = ResultType.Fail
            };
            // Reused for every hardware call below; each call overwrites it, and a false value
            // always leads to an early return.
            bool success = false;
            // Filled by CheckTipMound and later by CheckObjectInHand, so its meaning depends on
            // which call wrote it last.
            bool hasObject = false;
            // Receives alarm codes from the Dispense and Aspirate calls; it is not copied into
            // ret.
            AlarmCodeType[] alarmCodes = null;
            // Stays null until validation passes, which tells the finally block whether there is a
            // monitor task to wait for.
            Task monitorTask = null;
            string strParams = string.Empty;
            // Set by each CheckSafeMoveZ call; when true, the requested tips can move straight to
            // the requested heights.
            bool hasObject1 = false;
            List<int> blockedTips = null;
            // Set by CheckSafeMoveZ; when hasObject1 is false, this chooses between the fallback
            // move to safeHeights and an alarm.
            bool isInPlace = false;
            List<string> outMsgs = null;
            // Pressure readings, one per selected tip, filled by GetAirPressureValue during the
            // post-dispense check.
            float[] ADCValue = null;
            // Heights returned by CheckSafeMoveZ that the fallback branches move to instead of the
            // requested heights.
            float[] safeHeights = null;

            // Cancelled in finally on every exit path, which stops the DispenseMonitor task
            // started later.
            CancellationTokenSource innerTokenSource = new CancellationTokenSource();
            // Clears the shared interrupt command before any step can check it through
            // CheckAndResponseInterruptSignal.
            currentInterruptCammand = InterruptCammand.None;
            // The JSON round-trip below yields a separate object, so later writes to TipCount and
            // the Bare fields change the copy and not the caller's param.
            strParams = JsonConvert.SerializeObject(_params);
            OnDebugNotify("自动取样程序参数:" + strParams);

            //JSON反序列化
            _params = JsonConvert.DeserializeObject<DispenseMParamSH>(strParams);

            // Any exception thrown inside, including from First() lookups or array indexing,
            // becomes AlarmInfo text through the catch block.
            try
            {
                // State checks run in a fixed order: model, connection, initialization, homing,
                // emergency stop. The first one that fails decides the alarm.
                if (Model != ModelType.Choice_SH)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(523);//安装机型不匹配
                    return ret;
                }

                if (!Connected)
                {
                    // GetConnectInfo supplies the alarm text for a lost connection.
                    ret.AlarmInfo = GetConnectInfo();
                    return ret;
                }

                if (!isInitialize)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(549);//移液设备未初始化
                    return ret;
                }
                if (!isHome)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(548);//移液设备没有进行复位归零
                    return ret;
                }
                if (isEMGStop)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(523);//设备急停中
                    return ret;
                }
                // FindIndex gives -1 when TargetPos is not in ArmIds, so the arm number becomes 0.
                // Example: ArmIds [5, 7] with TargetPos 7 gives index 1 and arm 2.
                int targetArmID = ArmIds.FindIndex((i) => i == _params.TargetPos) + 1;
                AxisSet _axisSet = _axesComp.GetAxisSetBySN(targetArmID); //已经做校验（加载配置表时做了机械臂号比较）

                // Catches an unknown arm (no axis set for arm 0) as well as an arm number above
                // ArmNum.
                if (_axisSet == null || targetArmID > ArmNum)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(526);//指定移液头应小于整机移液头数
                    return ret;
                }

                // Only the first target value is checked here; the remaining entries are checked
                // only for count, at the length check below.
                if (_params.DestPosTargetValue[0] < 0 || _params.ZOffsetValue < 0 ||
                    _params.TipOffsetHeigh < 0 || _params.PreMixCapcity < 0)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(635);
                    return ret;
                }

                //自动校正打样量
                float correctDosingValue = 0;
                // Sum of the enabled offsets. Added to each target value, it gives the volume sent
                // to Dispense when the edited tip length is not used.
                float realShootCapacity = 0;
                // DestPos holds 1-based tip numbers, so 1 is subtracted to index Tips. The tool
                // length of the first selected tip is the ceiling for the check below.
                var editTipHeight = _tipsComp.GetTip(_axisSet.Tips[_params.DestPos[0] - 1]).Tool.Length;

                // In edited-length mode both values equal the tool length, so the tolerance check
                // below always passes.
                if (_params.IsUseEditTipLength)
                    correctDosingValue = realShootCapacity = editTipHeight;
                else
                {
                    // Example: ZOffsetValue 0.5 and TipOffsetHeigh 0.2 with both flags set give
                    // realShootCapacity 0.7. With a first target of 5, correctDosingValue becomes
                    // 5.7.
                    if (_params.IsZEnableShootOffset)
                        realShootCapacity += _params.ZOffsetValue;

                    if (_params.IsTipOffsetHeightCalibration)
                        realShootCapacity += _params.TipOffsetHeigh;

                    correctDosingValue = realShootCapacity + _params.DestPosTargetValue[0];
                }

                // A value may exceed the tool length by up to 1. With a length of 4.5, a value of
                // 5.4 passes and 5.7 fails (excess 1.2), and the alarm shows both numbers.
                if (correctDosingValue - editTipHeight > 1)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(627) + string.Format("{0}/{1}", correctDosingValue, editTipHeight);
                    return ret;
                }

                // Z grows downward on the tip axes: axes with a position above SafeHeight are
                // treated as low further on. So the safe height may not lie below the first
                // target's Z limit.
                if (_params.SafeHeight > _params.DestPosTargetValueMaxLimt[0])
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(586);
                    return ret;
                }

                // LiftHeight is the plate position used later with MovePlateAbs; values below 9
                // are rejected.
                if (_params.LiftHeight < 9)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(414) + "过低";//{0}{1}过低
                    return ret;
                }

                // DestPos, DestPosTargetValue and DestPosTargetValueMaxLimt are parallel arrays
                // with one entry per selected tip, so their lengths must match.
                if (_params.DestPos.Length != _params.DestPosTargetValue.Length ||
                    _params.DestPos.Length != _params.DestPosTargetValueMaxLimt.Length)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(414) + "错误";//{0}{1}错误
                    return ret;
                }

                // TipCount is derived from DestPos and is not taken from the request.
                _params.TipCount = _params.DestPos.Length;

                // Plunger accelerate, decelerate and steady velocities must all be positive before
                // they are passed to SetVelocity.
                if (_params.IncVelocity <= 0 || _params.DecVelocity <= 0 || _params.UniformVelocity <= 0)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(414) + "速度错误";//{0}{1}速度错误
                    return ret;
                }

                // StirVelocity is checked only when stirring is enabled, because it is used only
                // by the stir step.
                if (_params.ZVelocity <= 0 || _params.ZReturnVelocity <= 0 || (_params.IsNeedStirAfterShooting && _params.StirVelocity <= 0))
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(414) + "不能小于等于0";//{0}{1}不能小于等于0
                    return ret;
                }

                //初始化目标对象坐标
                var destPosTargetXY = new Point3D(_params.DestPosTargetValueOffsetX, _params.DestPosTargetValueOffsetY, _params.DestPosTargetValueMaxLimt[0], 0);

                // For each selected tip, maps the shared calibrated XY and the first Z limit to
                // that tip's mechanical position, so each tip gets its own result.
                Point3D[] bareSecondShootCapacityAryPoints = _params.DestPos.Select(i => _tipsComp.AbsToolCaliPosToAbsToolMechPos(destPosTargetXY, i)).ToArray();

                // Stores the mean and per-tip mechanical Z, and the first tip's mechanical X, on
                // the copy; they show up in the log line that follows.
                _params.BareSecondShootAvgCapacity = bareSecondShootCapacityAryPoints.Select(p => (float)p.Z).Average();
                _params.BareFirstShootSingleCapacity = (float)bareSecondShootCapacityAryPoints[0].X;
                _params.BareSecondShootCapacityAry = bareSecondShootCapacityAryPoints.Select(p => (float)p.Z).ToArray();

                OnDebugNotify("自动取样程序校正参数:" + JsonConvert.SerializeObject(_params));

                // Converts the UV baseline into a mechanical Z per tip; pre-mix heights of type 1
                // are measured from these values.
                var destPosUVXY = new Point3D(_params.DestPosTargetValueOffsetX, _params.DestPosTargetValueOffsetY, _params.UVDosingBaseline, 0.0f);
                Point3D[] destPosUVArry = _params.DestPos.Select(i => _tipsComp.AbsToolCaliPosToAbsToolMechPos(destPosUVXY, i)).ToArray();
                float[] uvHeights = destPosUVArry.Select(p => (float)p.Z).ToArray();

                // Converts the bottom baseline into a mechanical Z per tip; pre-mix heights of
                // type 2 are measured from these values.
                var destPosBottomXY = new Point3D(_params.DestPosTargetValueOffsetX, _params.DestPosTargetValueOffsetY, _params.BottomDosingBaseline, 0.0f);
                Point3D[] destPosBottomArry = _params.DestPos.Select(i => _tipsComp.AbsToolCaliPosToAbsToolMechPos(destPosBottomXY, i)).ToArray();
                float[] bottomHeights = destPosBottomArry.Select(p => (float)p.Z).ToArray();

                // Collects the XY targets, and the stir end point if stirring is on, for a single
                // range check of the gantry axes.
                var checkPositions = new List<AxisPos>();
                checkPositions.Add(new AxisPos(_axisSet.X.Name, _params.DestPosTargetValueOffsetX));
                checkPositions.Add(new AxisPos(_axisSet.Y.Name, _params.DestPosTargetValueOffsetY));

                // Capacity limits apply only when the volume comes from the target values. The sum
                // here matches correctDosingValue: target plus the enabled offsets.
                if (!_params.IsUseEditTipLength)
                {
                    float dosingValue = _params.DestPosTargetValue[0];
                    if (_params.IsZEnableShootOffset) dosingValue += _params.ZOffsetValue;
                    if (_params.IsTipOffsetHeightCalibration) dosingValue += _params.TipOffsetHeigh;
                    HXTip tip = _tipsComp.GetTip(_axisSet.Tips[_params.DestPos[0] - 1]);
                    // Example: target 5 plus offsets 0.7 gives 5.7; with a tip capacity of 5, the
                    // request is rejected and the alarm names the tip and 5.7.
                    if (dosingValue > tip.Capacity)
                    {
                        ret.AlarmInfo = string.Format("{0}:{1}", tip.Name, dosingValue) + SH_LanguageHelper.GetStringALanguage(630);
                        return ret;
                    }
                    if (_params.PreMixCapcity > tip.Capacity)
                    {
                        ret.AlarmInfo = string.Format("{0}:{1}", tip.Name, _params.PreMixCapcity) + SH_LanguageHelper.GetStringALanguage(630);
                        return ret;
                    }
                }

                // StirDirection 1 to 4 means +X, −X, +Y, −Y by ScanOffsetValue. Any other value
                // adds no check here and leads to no stir motion later.
                if (_params.IsNeedStirAfterShooting)
                {
                    float stirPos = 0f;
                    switch (_params.StirDirection)
                    {
                        case 1:
                            stirPos = _params.DestPosTargetValueOffsetX + _params.ScanOffsetValue;
                            checkPositions.Add(new AxisPos(_axisSet.X.Name, stirPos));
                            break;
                        case 2:
                            stirPos = _params.DestPosTargetValueOffsetX - _params.ScanOffsetValue;
                            checkPositions.Add(new AxisPos(_axisSet.X.Name, stirPos));
                            break;
                        case 3:
                            stirPos = _params.DestPosTargetValueOffsetY + _params.ScanOffsetValue;
                            checkPositions.Add(new AxisPos(_axisSet.Y.Name, stirPos));
                            break;
                        case 4:
                            stirPos = _params.DestPosTargetValueOffsetY - _params.ScanOffsetValue;
                            checkPositions.Add(new AxisPos(_axisSet.Y.Name, stirPos));
                            break;
                    }
                }

                // On failure, the range check writes its alarm into ret and returns false.
                if (!CheckAxisPosIsInRange(checkPositions, ret, out ret)) return ret;

                // The list is reused for the Z limits. All these heights are checked on the first
                // selected tip's axis only.
                checkPositions.Clear();
                var tipAxisName = _axisSet.TipAxes[_params.DestPos[0] - 1];
                checkPositions.Add(new AxisPos(tipAxisName, _params.SafeHeight));
                checkPositions.Add(new AxisPos(tipAxisName, _params.DestPosTargetValueMaxLimt[0]));
                // Aspirate heights for type 1 lie TargetDosingX below the UV baseline (larger Z);
                // for type 2 they lie TargetDosingX above the bottom baseline.
                if (_params.AspPosType == 1)
                    checkPositions.Add(new AxisPos(tipAxisName, _params.UVDosingBaseline + _params.TargetDosingX));
                else if (_params.AspPosType == 2)
                    checkPositions.Add(new AxisPos(tipAxisName, _params.BottomDosingBaseline - _params.TargetDosingX));
                if (_params.DispensePosType == 1)
                    checkPositions.Add(new AxisPos(tipAxisName, _params.UVDosingBaseline + _params.TargetDosingY));
                else if (_params.DispensePosType == 2)
                    checkPositions.Add(new AxisPos(tipAxisName, _params.BottomDosingBaseline - _params.TargetDosingY));

                // Checks the safe height, the target limit and both pre-mix heights against the
                // tip axis range before any motion starts.
                if (!CheckTipPosIsInRange(checkPositions, ret, out ret)) return ret;

                // A deferred LINQ query: each use, including every Count(), enumerates DestPos
                // again.
                IEnumerable<string> tipNames = _params.DestPos.Select(i => _axisSet.Tips[i - 1]);
                // Requires every selected tip to report as mounted. Otherwise, the messages
                // CheckTipMound returns are joined into the alarm.
                success = _tipsComp.CheckTipMound(_params.DestPos.Select(i => _axisSet.Tips[i - 1]), true, ref hasObject, ref outMsgs);
                if (!success || !hasObject)
                {
                    ret.AlarmInfo = string.Concat(SH_LanguageHelper.GetStringALanguage(422), ":", string.Join(",", outMsgs));
                    return ret;
                }

                // The monitor starts only after validation passes, so the earlier returns leave
                // nothing for the finally block to wait on.
                monitorTask = Task.Factory.StartNew(() => DispenseMonitor(_params, innerTokenSource.Token), innerTokenSource.Token);

                // Used only to size the volume arrays. Its count always equals the number of
                // selected tips.
                IEnumerable<string> tipAxisNames = _params.DestPos.Select(i => _tipsComp.GetAxis(_axisSet.TipAxes[i - 1])).Select(a => a.Name);
                List<HXAxis> tipAxes = _axisSet.TipAxes.Select(name => _tipsComp.GetAxis(name)).ToList();
                // Looks at every tip axis on the arm, not only the selected ones. Any axis below
                // SafeHeight must be raised before XY travel.
                List<HXAxis> lowTipAxes = tipAxes.FindAll(a => a.Position > _params.SafeHeight);
                // Maps each low axis back to its tip through the matching index in TipAxes.
                IEnumerable<string> lowTipNames = lowTipAxes.Select(a => _axisSet.Tips[Array.IndexOf(_axisSet.TipAxes, a.Name)]);

                if (lowTipAxes.Count > 0)
                {
                    // When CheckSafeMoveZ allows it, only the low tips rise. Otherwise every tip
                    // on the arm is driven to SafeHeight at speed 100.
                    _tipsComp.CheckSafeMoveZ(lowTipNames, Enumerable.Repeat(_params.SafeHeight, lowTipAxes.Count()).ToArray(), ref hasObject1, ref blockedTips, ref isInPlace, ref safeHeights);
                    if (hasObject1)
                    {
                        SetCurrentMoveTipNames(lowTipNames, true);
                        success = _tipsComp.MoveAbsZ(lowTipNames, Enumerable.Repeat(_params.SafeHeight, lowTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(_axisSet.Tips, true);
                        success = _tipsComp.MoveAbsZ(_axisSet.Tips, Enumerable.Repeat(_params.SafeHeight, _axisSet.Tips.Count()).ToArray(), 100);
                    }
                    if (!success)
                    {
                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(532);//目标瓶位垂直移动失败
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }

                // Before XY travel, Z goes to zero, and when the target X is past the gripper's
                // AvoidX, the W axis and the gripper are parked at their avoid positions.
                if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)
                {
                    // First() throws if no gripper axis has the configured name; the catch block
                    // then reports it.
                    HXAxis gripperYAxis = _grippersComp.Axes.First(a => a.Name == _axisSet.GripperY.Name);
                    float gripperYPos = gripperYAxis.Position;
                    float zPos = _axesComp.Axes.First(a => a.Name == _axisSet.Z.Name).Position;
                    // Z is driven to 0 only when it sits above 0 by more than 0.01; zero or
                    // negative positions are left as they are.
                    if (zPos > 0 && Math.Abs(zPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { _axisSet.Z.Name }, true);
                        success = _axesComp.MoveAbs(_axisSet.Z.Name, 0f, 100, true, 60);
                        if (!success)
                        {
                            ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(1189);//移液设备Z轴到零点失败
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }
                    float wPos = _axesComp.Axes.First(a => a.Name == _axisSet.W.Name).Position;
                    HXGripper gripper = _grippersComp.GetGripper(_axisSet.GripperName);
                    // Parking happens only when the target X is beyond the gripper's AvoidX;
                    // nearer targets skip the whole block.
                    if (_params.DestPosTargetValueOffsetX > gripper.AvoidX)
                    {
                        // When isGriped is false, the hand is probed. If something is detected,
                        // gripper Z goes to 0 unless it is already within 0.1 of it.
                        if (!isGriped)
                        {
                            success = _grippersComp.CheckObjectInHand(_axisSet.GripperName, false, ref hasObject, true);
                            if (success & hasObject)
                            {
                                HXAxis gripperZAxis = _grippersComp.Axes.First(a => a.Name == _axisSet.GripperZ.Name);
                                if (Math.Abs(gripperZAxis.Position) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { _axisSet.GripperZ.Name }, true);
                                    success = _grippersComp.MoveZAbs(_axisSet.GripperName, 0f, 100, 30f, 10);
                                    if (!success)
                                    {
                                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(450);
                                        return ret;
                                    }
                                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                                }
                            }
                        }
                        // W moves to AvoidAxisPosition only when it is more than 0.01 away from
                        // it.
                        if (Math.Abs(wPos - gripper.AvoidAxisPosition) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new string[] { _axisSet.W.Name }, true);
                            success = _axesComp.MoveAbs(_axisSet.W.Name, gripper.AvoidAxisPosition, 100, true, 60);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(485);
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }
                        // Gripper Y uses a wider tolerance of 0.1 before it moves to
                        // AvoidGripperPosition.
                        if (Math.Abs(gripperYPos - gripper.AvoidGripperPosition) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { _axisSet.GripperY.Name }, true);
                            success = _grippersComp.MoveYAbs(_axisSet.GripperName, gripper.AvoidGripperPosition, 100, 0f, 60);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(451);
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }
                    }
                }

                float liftHeight = _params.LiftHeight;
                float curLiftHeight = _tipsComp.GetAxis(_axisSet.PlateName).Position;
                // The plate moves only when it is more than 0.01 from LiftHeight.
                if (Math.Abs(curLiftHeight - liftHeight) > 0.01)
                {
                    success = _tipsComp.MovePlateAbs(liftHeight, 100);
                    if (!success)
                    {
                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(448);
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }

                SetCurrentMoveAxisNames(new string[] { _axisSet.X.Name, _axisSet.Y.Name }, true);
                // X and Y move together to the calibrated target offsets, with all tips raised by
                // the steps above.
                success = _axesComp.MoveAbs(_axisSet.X.Name, _axisSet.Y.Name, _params.DestPosTargetValueOffsetX, _params.DestPosTargetValueOffsetY, 100, true);
                if (!success)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(447);//目标瓶位XY轴移动失败
                    return ret;
                }

                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // In the fallback branch, all tips first stop 20 short of the heights
                // CheckSafeMoveZ returned, then the selected tips finish the move at ZVelocity.
                float avoidOffset = 20f;
                // Three outcomes: a direct move to the per-tip Z limits, the two-stage fallback
                // through safeHeights, or an alarm when neither is allowed.
                _tipsComp.CheckSafeMoveZ(tipNames, _params.DestPosTargetValueMaxLimt, ref hasObject1, ref blockedTips, ref isInPlace, ref safeHeights);
                if (hasObject1)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    success = _tipsComp.MoveAbsZ(tipNames, _params.DestPosTargetValueMaxLimt, (int)_params.ZVelocity);
                }
                else if (isInPlace)
                {
                    SetCurrentMoveTipNames(_axisSet.Tips, true);
                    success = _tipsComp.MoveAbsZ(_axisSet.Tips, safeHeights.Select(h => h - avoidOffset).ToArray(), 100);
                    if (!success)
                    {
                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(623);//目标瓶位垂直移动移动失败
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    SetCurrentMoveTipNames(tipNames, true);
                    success = _tipsComp.MoveAbsZ(tipNames, safeHeights, (int)_params.ZVelocity);
                }
                else
                {
                    // Reached when CheckSafeMoveZ reports neither a clear path nor an in-place
                    // fallback.
                    ret.AlarmInfo = string.Concat(SH_LanguageHelper.GetStringALanguage(623), ",", SH_LanguageHelper.GetStringALanguage(414));
                    return ret;
                }

                if (!success)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(623);//目标瓶位垂直移动移动失败
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // Clears the recorded moving axes before plunger operations, which move no named
                // gantry axis.
                SetCurrentMoveAxisNames(null, true);
                // Sets the plunger profile from the request; the pre-mix loop changes it later and
                // restores it afterwards.
                success = _tipsComp.SetVelocity(tipNames, _params.IncVelocity, _params.DecVelocity, _params.UniformVelocity);
                if (!success)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(379); //修改移液速度失败
                    return ret;
                }

                SetCurrentMoveAxisNames(null, true);
                // A pre-discard volume per tip is sent only when pre-mix is off and the extra
                // pre-discard option is on; otherwise null is passed.
                float[] preDiscardAry = (!_params.IsNeedMix && _params.IsUseMorePreDiscardBallConfig) ? Enumerable.Repeat(_params.PreDiscardCapacity, tipAxisNames.Count()).ToArray() : null;
                // The volume per tip is either that tip's own tool length or its target value plus
                // realShootCapacity. Example: targets [5, 6] with 0.7 give [5.7, 6.7].
                if (_params.IsUseEditTipLength)
                    success = _tipsComp.Dispense(ref alarmCodes, tipNames, tipNames.Select(name => _tipsComp.GetTip(name).Tool.Length).ToArray(), preDiscardAry, false);
                else
                    success = _tipsComp.Dispense(ref alarmCodes, tipNames, _params.DestPosTargetValue.Select(v => v + realShootCapacity).ToArray(), preDiscardAry, false);
                if (!success)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(896);//打样时出错
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // Polls pressure every 100 ms for up to 30 s. It passes once every reading is
                // below 1.5 × AspShootTipADCThreshold; with a threshold of 200, each must be under
                // 300.
                if (_params.IsNeedCheckAfterShooting)
                {
                    bool OnePass = false;
                    Stopwatch stopWatch = Stopwatch.StartNew();
                    do
                    {
                        Thread.Sleep(100);
                        success = _tipsComp.GetAirPressureValue(tipNames, ref ADCValue);
                        OnePass = ADCValue.ToList().TrueForAll(value => value < _params.AspShootTipADCThreshold * 1.5);
                    }
                    while (!OnePass && stopWatch.ElapsedMilliseconds < 30000);
                    if (!OnePass)
                    {
                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(896);//打样时出错
                        return ret;
                    }
                }

                // ShootAfterSleepTime is in milliseconds; the wait happens even when no pressure
                // check ran.
                Thread.Sleep(_params.ShootAfterSleepTime);
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // Remembers the last plunger velocity set, so SetVelocity runs only when the
                // pre-mix phase changes speed. It starts at 0, so a non-zero aspirate speed is
                // always set on the first pass.
                float lastVelocity = 0;
                // Pre-mix runs only when enabled with a positive volume and a positive repeat
                // count; each pass aspirates and then dispenses PreMixCapcity per tip.
                if (_params.IsNeedMix && _params.PreMixCapcity > 0f && _params.PreMixTimes > 0)
                {
                    for (int mixIndex = 0; mixIndex < _params.PreMixTimes; mixIndex++)
                    {
                        // A TargetDosingX of 0 skips this move. When the aspirate and dispense
                        // positions are the same, the tips already sit there after the first pass,
                        // so the move happens only on pass 0.
                        if (_params.TargetDosingX != 0 && (!(_params.AspPosType == _params.DispensePosType && _params.TargetDosingX == _params.TargetDosingY) || mixIndex == 0))
                        {
                            // The initial value is always replaced or the run ends: any position
                            // type other than 1 or 2 returns an alarm.
                            float[] aspHeights = _params.DestPosTargetValueMaxLimt;
                            if (_params.AspPosType == 1)
                                aspHeights = uvHeights.Select(h => h + _params.TargetDosingX).ToArray();
                            else if (_params.AspPosType == 2)
                                aspHeights = bottomHeights.Select(h => h - _params.TargetDosingX).ToArray();
                            else
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(523);
                                return ret;
                            }

                            // In the fallback branch, every tip goes to the returned safeHeights
                            // instead of the aspirate heights, and the sequence continues from
                            // there.
                            _tipsComp.CheckSafeMoveZ(tipNames, aspHeights, ref hasObject1, ref blockedTips, ref isInPlace, ref safeHeights);
                            if (hasObject1)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                success = _tipsComp.MoveAbsZ(tipNames, aspHeights, 100);
                            }
                            else if (isInPlace)
                            {
                                SetCurrentMoveTipNames(_axisSet.Tips, true);
                                success = _tipsComp.MoveAbsZ(_axisSet.Tips, safeHeights, 100);
                            }
                            else
                            {
                                ret.AlarmInfo = string.Concat(SH_LanguageHelper.GetStringALanguage(711), ",", SH_LanguageHelper.GetStringALanguage(414));
                                return ret;
                            }
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(711);
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }

                        if (lastVelocity != _params.PreMixAspVelocity)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            success = _tipsComp.SetVelocity(tipNames, _params.PreMixAspVelocity, _params.DecVelocity, _params.UniformVelocity);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(964);
                                return ret;
                            }
                            lastVelocity = _params.PreMixAspVelocity;
                        }

                        SetCurrentMoveAxisNames(tipNames, true);
                        // Aspirates the same PreMixCapcity for every selected tip.
                        success = _tipsComp.Aspirate(ref alarmCodes, tipNames, Enumerable.Repeat(_params.PreMixCapcity, tipAxisNames.Count()).ToArray(), false, true);
                        if (!success)
                        {
                            ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(1156);//可控吸取失败
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                        // The tips move to the dispense height only when it differs from the
                        // aspirate height; otherwise the dispense happens where the tips already
                        // are.
                        if (_params.TargetDosingY != 0 && (_params.AspPosType != _params.DispensePosType || _params.TargetDosingX != _params.TargetDosingY))
                        {
                            float[] dispenseHeights = _params.DestPosTargetValueMaxLimt;
                            if (_params.DispensePosType == 1)
                                dispenseHeights = uvHeights.Select(h => h + _params.TargetDosingY).ToArray();
                            else if (_params.DispensePosType == 2)
                                dispenseHeights = bottomHeights.Select(h => h - _params.TargetDosingY).ToArray();
                            else
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(523);
                                return ret;
                            }

                            _tipsComp.CheckSafeMoveZ(tipNames, dispenseHeights, ref hasObject1, ref blockedTips, ref isInPlace, ref safeHeights);
                            if (hasObject1)
                            {
                                SetCurrentMoveTipNames(tipNames, true);
                                success = _tipsComp.MoveAbsZ(tipNames, dispenseHeights, 100);
                            }
                            else if (isInPlace)
                            {
                                SetCurrentMoveTipNames(_axisSet.Tips, true);
                                success = _tipsComp.MoveAbsZ(_axisSet.Tips, safeHeights, 100);
                            }
                            else
                            {
                                ret.AlarmInfo = string.Concat(SH_LanguageHelper.GetStringALanguage(711), ",", SH_LanguageHelper.GetStringALanguage(414));
                                return ret;
                            }
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(623);//目标瓶位垂直移动移动失败
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }

                        // With different aspirate and dispense speeds, both SetVelocity calls run
                        // on every pass; with equal speeds, only the first call runs.
                        if (lastVelocity != _params.PreMixDispenseVelocity)
                        {
                            SetCurrentMoveAxisNames(null, true);
                            success = _tipsComp.SetVelocity(tipNames, _params.PreMixDispenseVelocity, _params.DecVelocity, _params.UniformVelocity);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(964);
                                return ret;
                            }
                            lastVelocity = _params.PreMixDispenseVelocity;
                        }

                        SetCurrentMoveAxisNames(null, true);
                        // Pre-mix dispenses pass null for pre-discard and return the aspirated
                        // volume.
                        success = _tipsComp.Dispense(ref alarmCodes, tipNames, Enumerable.Repeat(_params.PreMixCapcity, tipAxisNames.Count()).ToArray(), null, false);
                        if (!success)
                        {
                            ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(631);
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }

                    SetCurrentMoveAxisNames(null, true);
                    // Restores the main plunger profile after the last pre-mix pass.
                    success = _tipsComp.SetVelocity(tipNames, _params.IncVelocity, _params.DecVelocity, _params.UniformVelocity);
                    if (!success)
                    {
                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(379); //修改移液速度失败
                        return ret;
                    }
                }

                if (_params.IsNeedStirAfterShooting)
                {
                    // The stir height is each target's Z limit reduced by StirHeightOffset, and
                    // the tips move there at StirVelocity.
                    _tipsComp.CheckSafeMoveZ(tipNames, _params.DestPosTargetValueMaxLimt.Select(h => h - _params.StirHeightOffset).ToArray(), ref hasObject1, ref blockedTips, ref isInPlace, ref safeHeights);
                    if (hasObject1)
                    {
                        SetCurrentMoveTipNames(tipNames, true);
                        success = _tipsComp.MoveAbsZ(tipNames, _params.DestPosTargetValueMaxLimt.Select(h => h - _params.StirHeightOffset).ToArray(), (int)_params.StirVelocity);
                    }
                    else if (isInPlace)
                    {
                        SetCurrentMoveTipNames(_axisSet.Tips, true);
                        success = _tipsComp.MoveAbsZ(_axisSet.Tips, safeHeights, (int)_params.StirVelocity);
                    }
                    else
                    {
                        ret.AlarmInfo = string.Concat(SH_LanguageHelper.GetStringALanguage(704), ",", SH_LanguageHelper.GetStringALanguage(414));
                        return ret;
                    }

                    if (!success)
                    {
                        ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(704);      //进行晃动前吸头来回打样移动错误
                        return ret;
                    }

                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                    // Each direction makes a relative move of ScanOffsetValue, waits StirSleepTime
                    // ms, then moves back by the same amount, so XY ends where it started.
                    switch (_params.StirDirection)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { _axisSet.X.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.X.Name, _params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(442);//目标瓶位X轴移动失败
                                return ret;
                            }
                            Thread.Sleep(_params.StirSleepTime);
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            SetCurrentMoveAxisNames(new string[] { _axisSet.X.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.X.Name, -_params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(443);//目标瓶位X轴位置恢复时失败
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            break;
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { _axisSet.X.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.X.Name, -_params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(442);//目标瓶位X轴移动失败
                                return ret;
                            }
                            Thread.Sleep(_params.StirSleepTime);
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            SetCurrentMoveAxisNames(new string[] { _axisSet.X.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.X.Name, _params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(443);//目标瓶位X轴位置恢复时失败
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            break;
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { _axisSet.Y.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.Y.Name, _params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(444);//目标瓶位Y轴移动失败
                                return ret;
                            }
                            Thread.Sleep(_params.StirSleepTime);
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            SetCurrentMoveAxisNames(new string[] { _axisSet.Y.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.Y.Name, -_params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(445);//目标瓶位Y轴位置恢复时失败
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            break;
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { _axisSet.Y.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.Y.Name, -_params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(444);//目标瓶位Y轴移动失败
                                return ret;
                            }
                            Thread.Sleep(_params.StirSleepTime);
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            SetCurrentMoveAxisNames(new string[] { _axisSet.Y.Name }, true);
                            success = _axesComp.MoveDelta(_axisSet.Y.Name, _params.ScanOffsetValue, (int)_params.StirVelocity, true);
                            if (!success)
                            {
                                ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(445);//目标瓶位Y轴位置恢复时失败
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            break;
                        // A direction outside 1 to 4 leaves the tips at stir height with no XY
                        // motion.
                        default:

                            break;
                    }
                }

                // Final retreat of the selected tips to SafeHeight, using the same three-way
                // CheckSafeMoveZ pattern. The fallback raises every tip on the arm.
                _tipsComp.CheckSafeMoveZ(tipNames, Enumerable.Repeat(_params.SafeHeight, tipNames.Count()).ToArray(), ref hasObject1, ref blockedTips, ref isInPlace, ref safeHeights);
                if (hasObject1)
                {
                    SetCurrentMoveTipNames(tipNames, true);
                    success = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat(_params.SafeHeight, tipNames.Count()).ToArray(), 100);
                }
                else if (isInPlace)
                {
                    SetCurrentMoveTipNames(_axisSet.Tips, true);
                    success = _tipsComp.MoveAbsZ(_axisSet.Tips, Enumerable.Repeat(_params.SafeHeight, _axisSet.Tips.Length).ToArray(), 100);
                }
                else
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(532);//目标瓶位垂直移动失败
                    return ret;
                }

                if (!success)
                {
                    ret.AlarmInfo = SH_LanguageHelper.GetStringALanguage(532);//目标瓶位垂直移动失败
                    return ret;
                }

                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // Every failure has already returned, so success is true here, and the result
                // becomes Success with AlarmCode None.
                ret.Result = success ? ResultType.Success : ResultType.Fail;
                if (success) ret.AlarmCode = AlarmCodeType.None;
                return ret;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the alarm message.
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // Cancels the monitor, then blocks until it finishes; any exception from the wait,
                // such as one caused by the cancellation, is discarded.
                innerTokenSource.Cancel();
                try
                {
                    if (monitorTask != null) monitorTask.Wait();
                }
                catch (Exception) { }
                // Logs the final result on every exit path, including early returns and
                // exceptions.
                OnDebugNotify($"自动取样程序返回结果{JsonConvert.SerializeObject(ret)}");
            }
        }
    }
}
