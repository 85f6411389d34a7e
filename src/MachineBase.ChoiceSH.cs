/*
 * Runs one tip-pick cycle on a Choice_SH machine and reports the outcome as an HxResult. The steps
 * go in order: check machine state, arm and parameters; shift the target through the
 * anti-interference safety point; confirm a tip is mounted; move tips to CleanPlatePort; position
 * X, Y and the gripper; descend, optionally nudge sideways; retract; then check the mount again. A
 * background task polls for interrupt signals the whole time, and the finally block stops it. Each
 * motion step is followed by CheckAndResponseInterruptSignal, and any failure returns at once with
 * AlarmInfo set.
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
    public partial class MachineBase : Singleton<MachineBase>,IDisposable
    {
        /// <summary>
        /// Returns a result that starts as Fail, so each early return only needs to fill AlarmInfo.
        /// Result becomes Success only at the end, after the second mount check passes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual HxResult Choice(ChoiceMParamSH param)
        {
            SetLanguage();
            // The default Information text, with the serialized input, stays on every result that
            // does not reach the success line.
            HxResult result = new HxResult
            {
                Information = "Error:The mechine type is not correct:" + JsonConvert.SerializeObject(param).ToString(),
                Result = ResultType.Fail
            };
            bool stepOk = false;
            bool isOccupied = false;
            Task monitorTask = null;
            var ct = new CancellationTokenSource();
            // Clears the shared interrupt command before this run starts, so an old command is not
            // acted on.
            currentInterruptCammand = InterruptCammand.None;
            string strParam = JsonConvert.SerializeObject(param);
            WriteLog("param = " + strParam);
            // The JSON round trip gives a new ChoiceMParamSH instance. The later writes to XAxis,
            // YAxis and ZAxis[0] change this copy, not the caller's object.
            param = JsonConvert.DeserializeObject<ChoiceMParamSH>(strParam);

            // Outputs of CheckSafeMoveZ, filled by ref. The clearing pass and the descent reuse
            // them, and the second call overwrites the first.
            bool isSafe = false;
            List<int> unsafeIndexs = null;
            bool hasAntiMovePoints = false;
            float[] antiMove = null;

            try
            {
                // 判断输入是否合法
                if (Model != ModelType.Choice_SH)
                {
                    result.AlarmInfo = "Error:The mechine type is not correct,expected value is ModelType.Choice_SH !";
                    return result;
                }
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = "Error:Mechine is not Initialized,please Initialize mechine first!";
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = "Error:Please Reset Mechine or Restart Mechine first!";
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = "Error:Please reseted the EMG stop state of Machine first!";
                    return result;
                }
                // FindIndex is zero-based and gives -1 when ArmId is absent, so intArmID is
                // 1-based or 0. With ArmIds [5, 7] and ArmId 7, intArmID is 2.
                int intArmID = ArmIds.FindIndex(f => f == param.ArmId) + 1;
                AxisSet axis = _axesComp.GetAxisSet(intArmID);
                if (axis == null || intArmID > ArmNum)
                {
                    result.AlarmInfo = "Error:The input Arm ID is not correct,not in the range of configed Arm IDs!";
                    return result;
                }
                if (param.StepLength == 0)
                {
                    result.AlarmInfo = "Error:StepLength is zero,Moving is ignored!";
                    return result;
                }
                // Any TipBaseHeight under 9 is rejected; 8.5 fails here and 9 passes.
                if (param.TipBaseHeight < 9)
                {
                    result.AlarmInfo = "Error:StepLength is incorrect,StepLength should be larger than 9 nl!";
                    return result;
                }

                // The requested X, Y and first Z are replaced by the safety point for the first
                // selected tip, with the W component set to 0. Every later move and range check
                // uses these adjusted values.
                Point3D dest = new Point3D(param.XAxis, param.YAxis, param.ZAxis[0], 0);
                Point3D destPoint = _tipsComp.GetAntiInterferenceSafetyPoint(param.TipIndexs[0], dest, param.TipBaseHeight);
                param.XAxis = destPoint.X;
                param.YAxis = destPoint.Y;
                param.ZAxis[0] = destPoint.Z;
                WriteLog(@"Set Point:" + JsonConvert.SerializeObject(param));

                List<AxisPos> posList = new List<AxisPos>();
                posList.Add(new AxisPos(axis.X_Axis, param.XAxis));
                posList.Add(new AxisPos(axis.Y_Axis, param.YAxis));
                // These range checks take result and may hand back a different one through out.
                // False means stop, and the returned result carries the reason.
                if (!CheckAxisPosIsInRange(posList, result, out result))
                    return result;
                posList.Clear();

                // TipIndexs is 1-based, so index 1 selects Tip_Axis[0]. When IgnorePickCheck is
                // set, ZAxis[0] is skipped here because it is recomputed later and checked then.
                posList.Add(new AxisPos(axis.Tip_Axis[param.TipIndexs[0] - 1], param.CleanPlatePort));
                if (!param.IgnorePickCheck)
                    posList.Add(new AxisPos(axis.Tip_Axis[param.TipIndexs[0] - 1], param.ZAxis[0]));

                if (!CheckTipPosIsInRange(posList, result, out result))
                    return result;
                // Fails if the query fails or reports no tip on the selected axis. The same test
                // repeats after the retract.
                stepOk = _tipsComp.CheckTipMound(axis.Tip_Axis[param.TipIndexs[0] - 1], true, ref isOccupied);
                if (!stepOk || !isOccupied)
                {
                    result.AlarmInfo = "Error:排枪枪头未挂载!";
                    result.Result = ResultType.Fail;
                    return result;
                }
                // Polls interrupt signals without pausing until the token is cancelled or a check
                // returns false. The finally block cancels the token and waits for this task.
                monitorTask = Task.Factory.StartNew(() =>
                {
                    var monitorResult = new HxResult();
                    do
                    {
                        if (!CheckAndResponseInterruptSignal(monitorResult, out monitorResult, false))
                        {
                            return;
                        }
                    }
                    while (!ct.IsCancellationRequested);
                }, ct.Token);

                var tipAxes = axis.Tip_Axis.Select(f => _tipsComp.GetAxis(f)).ToList();
                // Picks out tip axes currently above CleanPlatePort, for example at 60 when the
                // port is 40. unsafeTipNames is a lazy query over this list and is reused below.
                var unsafeTipAxes = tipAxes.FindAll(f => f.GetCurPosition() > param.CleanPlatePort);
                var unsafeTipNames = unsafeTipAxes.Select(f => f.Name);
                if (unsafeTipAxes.Count > 0)
                {
                    // If moving just those tips is reported safe, only they go to CleanPlatePort.
                    // Otherwise every tip axis of the arm is sent there.
                    _tipsComp.CheckSafeMoveZ(unsafeTipNames, Enumerable.Repeat(param.CleanPlatePort, unsafeTipAxes.Count()).ToArray(), ref isSafe, ref unsafeIndexs, ref hasAntiMovePoints, ref antiMove);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(unsafeTipNames, true);
                        stepOk = _tipsComp.MoveAbsZ(unsafeTipNames, Enumerable.Repeat(param.CleanPlatePort, unsafeTipAxes.Count()).ToArray(), 100);
                    }
                    else
                    {
                        SetCurrentMoveTipNames(axis.Tip_Axis, true);
                        stepOk = _tipsComp.MoveAbsZ(axis.Tip_Axis, Enumerable.Repeat(param.CleanPlatePort, axis.Tip_Axis.Count()).ToArray(), 100);
                    }
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move CleanPlatePort failed,Tip ZAxis hit the limited position!";
                        return result;
                    }
                    //响应可能有碰撞的信号
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // Model was already required to be Choice_SH, so this block always runs in this
                // method.
                if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)//夹子到CMP/OMP位置，夹子位置微调
                {
                    // First throws when no axis has the name. The outer catch then turns that into
                    // an AlarmInfo.
                    var pipeAxis = _grippersComp.Axes.First(f => f.Name == axis.Gripper_Axis);
                    float gripperCurPos = pipeAxis.GetCurPosition();
                    //先移动CMP水平方向以后贴近排枪,避免非法抢占水平方向
                    float curXAxis = _axesComp.Axes.First(f => f.Name == axis.X_Axis).GetCurPosition();
                    // Only a positive X reading more than 0.01 away from 0 is moved to 0. A
                    // reading of 12 moves, while 0.005 or -3 stays.
                    if (curXAxis > 0.0 && Math.Abs(curXAxis) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { axis.X_Axis }, true);
                        stepOk = _axesComp.MoveAbsAll(axis.X_Axis, 0, 100, true, 60);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Error:CMP move to Safefy X-Axis position failed!";
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                            return result;
                    }
                    float curY = _axesComp.Axes.First(f => f.Name == axis.Y_Axis).GetCurPosition();
                    HXGripper curGripper = _grippersComp.GetGripper(axis.Gripper_Axis);
                    // The gripper steps below run only when the target X is past this gripper's
                    // SafeXPosition.
                    if (param.XAxis > curGripper.SafeXPosition)
                    {
                        // When the isGriped flag is clear but the sensor reports an object in
                        // hand, the gripper is first moved to 0 if it is more than 0.1 away.
                        if (!isGriped)
                        {
                            stepOk = _grippersComp.CheckObjectInHand(axis.Gripper_Axis, false, ref isOccupied, true);
                            if (stepOk && isOccupied)
                            {
                                var gripAxis = _grippersComp.Axes.First(f => f.Name == axis.Gripper_Axis);
                                float curGripExtend = gripAxis.GetCurPosition();
                                if (Math.Abs(curGripExtend) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new string[] { axis.Gripper_Axis }, true);
                                    stepOk = _grippersComp.MoveAbs(axis.Gripper_Axis, 0, 100, 30f, 10);
                                    if (!stepOk)
                                    {
                                        result.AlarmInfo = "Error:CMP Extend move to sefty position failed!";
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                        return result;
                                }
                            }
                        }
                        // Y is set to the gripper's TipBaseDiameter value when it differs by more
                        // than 0.01.
                        if (Math.Abs(curY - curGripper.TipBaseDiameter) > 0.01)//夹子移动到位
                        {
                            SetCurrentMoveAxisNames(new string[] { axis.Y_Axis }, true);
                            stepOk = _axesComp.MoveAbsAll(axis.Y_Axis, curGripper.TipBaseDiameter, 100, true, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Error:CMP move to position failed!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                        // Compares against gripperCurPos, the value read at the start of this
                        // block.
                        if (Math.Abs(gripperCurPos - (float)curGripper.ObjBaseDiameter) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new string[] { axis.Gripper_Axis }, true);
                            stepOk = _grippersComp.MoveAbs(axis.Gripper_Axis, (float)curGripper.ObjBaseDiameter, 100, 0, 60);
                            if (!stepOk)
                            {
                                result.AlarmInfo = "Error:Gripper move to position failed!";
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                                return result;
                        }
                    }
                }
                // In this mode the pick depth comes from the stored culture dish distances rather
                // than the supplied Z. The dish must be in globalCultureDistanceMap and the fixed
                // distance measure must exist.
                if (param.IgnorePickCheck)
                {
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    if (!globalCultureDistanceMap.ContainsKey(param.CultureDish))
                    {
                        result.AlarmInfo = "Error:Can not find CultureDish:" + param.CultureDish;
                        return result;
                    }
                    string distanceMeasureName = "Carrier0_DistanceMeasure";
                    HXDistaneMeasure distaneMeasure = _distaneMeasuresComp.GetDistaneMeasure(distanceMeasureName);
                    if (distaneMeasure == null)
                    {
                        result.AlarmInfo = "Error:Can not find DistaneMeasure!";
                        return result;
                    }
                    // Uses the largest distance stored for the dish and copies it into both the
                    // global and local fields.
                    globalCultureDishDistance = globalCultureDistanceMap[param.CultureDish].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    WriteLog($"GlobalCultureDishDistance: {globalCultureDishDistance}");

                    //加入补偿的向上的移动量
                    dest = new Point3D(0, 0, localCultureDishDistance - distaneMeasure.HoraceShortRangeLS, 0);
                    // With a maximum of 50, HoraceShortRangeLS 10 and a safety point that keeps Z
                    // at 40, a StepLength of 5 gives ZAxis[0] = 35.
                    destPoint = _tipsComp.GetAntiInterferenceSafetyPoint(param.TipIndexs[0], dest, param.TipBaseHeight);
                    param.ZAxis[0] = destPoint.Z - param.StepLength;
                    WriteLog($"Zaxis :{param.ZAxis[0]}");
                }
                // Z_Compensate is added in both modes. With 35 above and a compensation of 2, the
                // tip target becomes 37.
                param.ZAxis[0] += param.Z_Compensate;
                WriteLog("Zaxis" + param.ZAxis[0]);

                // Details carries the final Z target, also on later failures.
                result.Details = new List<string>() { param.ZAxis[0].ToString() };
                posList = new List<AxisPos>();
                // The final Z target is range-checked against the first tip axis of the arm.
                posList.Add(new AxisPos(axis.Tip_Axis[0], param.ZAxis[0]));
                if (!CheckTipPosIsInRange(posList, result, out result))
                    return result;
                float tipBaseHeight = param.TipBaseHeight;
                float curTipBaseHeight = _tipsComp.GetAxis(axis.TipBase_Axis).GetCurPosition();
                // The tip base is repositioned only when it is more than 0.01 away from
                // TipBaseHeight.
                if (Math.Abs(curTipBaseHeight - tipBaseHeight) > 0.01)
                {
                    stepOk = _tipsComp.StepDestToTipBasePos(tipBaseHeight, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move CMP to beging position failed,Arguments:StepLength may be error!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                SetCurrentMoveAxisNames(new string[] { axis.X_Axis, axis.Y_Axis }, true);
                // X and Y go to the adjusted target only after the tips are at CleanPlatePort and
                // the gripper is set.
                stepOk = _axesComp.MoveAbsAll(axis.X_Axis, axis.Y_Axis, param.XAxis, param.YAxis, 100, true);
                if (!stepOk)
                {
                    result.AlarmInfo = "Error:Move To StepItemPos Failed!";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                    return result;
                //下探Y、X
                bool hasTipDown = false;
                // Offset subtracted from the anti-move points when tips must first be shifted
                // before the selected tip can descend.
                float antiSinkHeight = 20;
                // Descent has three cases. If safe, the selected tip goes straight to ZAxis[0] and
                // hasTipDown is set. If anti-move points are given, all tips go to those points
                // minus 20, the check runs again, and the tip descends only if now safe. Otherwise
                // the move fails.
                _tipsComp.CheckSafeMoveZ(new string[] { axis.Tip_Axis[param.TipIndexs[0] - 1] }, new float[] { param.ZAxis[0] }, ref isSafe, ref unsafeIndexs, ref hasAntiMovePoints, ref antiMove);
                if (isSafe)
                {
                    hasTipDown = true;
                    SetCurrentMoveTipNames(new string[] { axis.Tip_Axis[param.TipIndexs[0] - 1] }, true);
                    stepOk = _tipsComp.MoveAbsTip(axis.Tip_Axis[param.TipIndexs[0] - 1], param.ZAxis[0], 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else if (hasAntiMovePoints)
                {
                    hasTipDown = false;
                    SetCurrentMoveTipNames(axis.Tip_Axis, true);
                    // Each anti-move point is shifted by antiSinkHeight; a point of 100 becomes
                    // 80.
                    stepOk = _tipsComp.MoveAbsZ(axis.Tip_Axis, antiMove.Select(f => f - antiSinkHeight).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                    _tipsComp.CheckSafeMoveZ(new string[] { axis.Tip_Axis[param.TipIndexs[0] - 1] }, new float[] { param.ZAxis[0] }, ref isSafe, ref unsafeIndexs, ref hasAntiMovePoints, ref antiMove);
                    if (isSafe)
                    {
                        SetCurrentMoveTipNames(new string[] { axis.Tip_Axis[param.TipIndexs[0] - 1] }, true);
                        stepOk = _tipsComp.MoveAbsTip(axis.Tip_Axis[param.TipIndexs[0] - 1], param.ZAxis[0], 100);
                        if (!stepOk)
                        {
                            result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed";
                            return result;
                        }
                    }
                    else
                    {
                        result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed" + "StepItemTipPos:" + ",limitDown<>:";
                        return result;
                    }
                }
                else
                {
                    result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed" + "StepItemTipPos:" + ",limitDown<>:";
                    return result;
                }
                // The sideways nudge runs when either offset is positive, at speed 30 instead of
                // 100, after WaitTime milliseconds. With InX 0.5 and InY 0, the target becomes
                // XAxis + 0.5. If neither offset is positive, the method only waits.
                if (param.InX > 0 || param.InY > 0)
                {
                    Thread.Sleep(param.WaitTime);
                    SetCurrentMoveAxisNames(new string[] { axis.X_Axis, axis.Y_Axis }, true);
                    stepOk = _axesComp.MoveAbsAll(axis.X_Axis, axis.Y_Axis,
                        param.XAxis + param.InX, param.YAxis + param.InY, 30, true);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Feed and Stick tips in Failed!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    Thread.Sleep(param.WaitTime);
                }
                // The retract mirrors the descent. A direct descent returns the tip to
                // CleanPlatePort. After an anti-move, the tip is first set to ZAxis[0] minus 20,
                // and then all tips go to CleanPlatePort.
                if (hasTipDown)
                {
                    SetCurrentMoveTipNames(new string[] { axis.Tip_Axis[param.TipIndexs[0] - 1] }, true);
                    stepOk = _tipsComp.MoveAbsTip(axis.Tip_Axis[param.TipIndexs[0] - 1], param.CleanPlatePort, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                else
                {
                    SetCurrentMoveTipNames(new string[] { axis.Tip_Axis[param.TipIndexs[0] - 1] }, true);
                    stepOk = _tipsComp.MoveAbsTip(axis.Tip_Axis[param.TipIndexs[0] - 1], param.ZAxis[0] - antiSinkHeight, 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move Tip_Axis not safe with Tips Mound,Move failed";
                        return result;
                    }
                    SetCurrentMoveTipNames(axis.Tip_Axis, true);
                    stepOk = _tipsComp.MoveAbsZ(axis.Tip_Axis, Enumerable.Repeat(param.CleanPlatePort, axis.Tip_Axis.Length).ToArray(), 100);
                    if (!stepOk)
                    {
                        result.AlarmInfo = "Error:Move CleanPlatePort failed,Tip ZAxis hit the limited position!";
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                        return result;
                }
                // Second mount check; a tip lost during the pick fails the call.
                stepOk = _tipsComp.CheckTipMound(axis.Tip_Axis[param.TipIndexs[0] - 1], true, ref isOccupied);
                if (!stepOk || !isOccupied)
                {
                    result.AlarmInfo = "Error:排枪枪头未挂载!";
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The exception text replaces AlarmInfo, and the result is returned without
                // reaching Success.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Cancelling ends the monitor loop. Wait blocks until the task finishes, so no
                // polling outlives this call. Exceptions from Wait, such as one for a task
                // cancelled before it started, are discarded.
                ct.Cancel();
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
                // Runs after the return value is fixed, so the logged result is the one the caller
                // receives.
                WriteLog(@"Result:" + JsonConvert.SerializeObject(result));
            }
        }
    }
}
