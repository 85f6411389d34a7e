/*
 * Unloads tips from chosen channels of one arm on the Choice model and returns an HxResult that
 * stays Fail, with an AlarmInfo reason, unless every step succeeds. The request is validated and
 * its tip positions are turned into per-channel board coordinates, and all targets are
 * range-checked before any motion. The sequence then lifts the low Z axes, parks the scan axis
 * and, past the gripper stroke, prepares the gripper and tray. It then moves XY, lowers the chosen
 * channels, drops the tips, raises them and checks tip state, with an interrupt check after each
 * motion. A background history insert and JSON logging of request and result run alongside.
 */
using DriverLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using DataRWDalDrive;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        public virtual HxResult UnloadTip(UnloadTipsMParamWH param)
        {
            HxResult res;
            bool stepOk;
            bool isExist;
            Task historyTask = null;
            string strParam;
            List<string> lstNoTip = null;
            CancellationTokenSource cts;

            this.SetLanguage();

            // Result starts as Fail so every early return and the catch report failure without
            // setting it again.
            res = new HxResult() { Information = resource.GetString("Strings.UnloadTip") + param.ArmId.ToString(), Result = ResultType.Fail };
            stepOk = true;
            isExist = false;
            cts = new CancellationTokenSource();
            // Clears any pending interrupt command before the motion sequence begins.
            currentInterruptCammand = InterruptCammand.None;

            strParam = JsonConvert.SerializeObject(param);
            Info("UnloadTip" + strParam);
            // The serialize/deserialize round trip yields a new object, so the later rewrites of
            // OffsetX, OffsetY and OffsetGripObjectThickness do not touch the caller's instance.
            param = JsonConvert.DeserializeObject<UnloadTipsMParamWH>(strParam);

            try
            {
                AxisSet axisSet;
                if (this.Model != ModelType.Choice)
                {
                    res.AlarmInfo = this.GetAlarmInfo_EquipmentUnSupportFunc();
                    return res;
                }
                if (!Connected)
                {
                    res.AlarmInfo = GetConnectInfo();
                    return res;
                }
                if (!isInitialize)
                {
                    res.AlarmInfo = resource.GetString("Strings.EquipmentNoInitialization");
                    return res;
                }
                if (isEMGStop)
                {
                    res.AlarmInfo = resource.GetString("Strings.EquipmentInEMGStop");
                    return res;
                }
                // Arm ids map to 1-based slots of AxisSetList: the id at index 0 of ArmIds uses
                // slot 1, and an id absent from ArmIds gives FindIndex -1, hence slot 0.
                int armIndex = ArmIds.FindIndex(t => t == param.ArmId) + 1;
                axisSet = this._axesComp.AxisSetList[armIndex];
                if (axisSet == null || armIndex > ArmNum)
                {
                    res.AlarmInfo = resource.GetString("Strings.ArmIDError");
                    return res;
                }
                // Positions must be non-empty, each within 1..TipsBoardCap, and free of
                // duplicates; for example [1,3,3] is rejected because Distinct leaves two items
                // for three entries.
                if (param.Positions.Length == 0 || param.Positions.Any(t => t < 1 || t > InstrumentConst.TipsBoardCap)
                    || param.Positions.Distinct().Count() != param.Positions.Length)
                {
                    res.AlarmInfo = resource.GetString("Strings.PositionError");
                    return res;
                }

                // Compares SafeZ with the first grip-thickness value as sent by the caller, before
                // board conversion.
                if (param.SafeZ > param.OffsetGripObjectThickness[0])
                {
                    res.AlarmInfo = resource.GetString("Strings.OffsetYError");
                    return res;
                }

                // GetABoardPoint3D turns the request offsets plus each position into that
                // channel's board point. XY is taken from the first position because one head move
                // serves all channels. The Z values keep the order of Positions, so index j pairs
                // with Positions[j].
                Point3D p3D = new Point3D(param.OffsetX, param.OffsetY, param.OffsetGripObjectThickness[0], 0f);
                var point3ds = param.Positions.Select(p => GetABoardPoint3D(p3D, p)).ToArray();
                param.OffsetX = point3ds[0].X;
                param.OffsetY = point3ds[0].Y;
                param.OffsetGripObjectThickness = point3ds.Select(p => p.Z).ToArray();

                Info("Parse:UnloadTip" + JsonConvert.SerializeObject(param));

                // Range-checks the XY target, safe Z on the first channel's axis, and each chosen
                // channel's lowered Z. Position p always drives AxisZs[p - 1].
                List<AxisPos> axisPos = new List<AxisPos>();
                axisPos.Add(new AxisPos(axisSet.AxisX, param.OffsetX));
                axisPos.Add(new AxisPos(axisSet.AxisY, param.OffsetY));
                axisPos.Add(new AxisPos(axisSet.AxisZs[param.Positions[0] - 1], param.SafeZ));
                for (int j = 0; j < param.Positions.Length; j++)
                {
                    axisPos.Add(new AxisPos(axisSet.AxisZs[param.Positions[j] - 1], param.OffsetGripObjectThickness[j]));
                }
                if (!this.CheckAxisPosIsInRange(axisPos, res, out res))
                    return res;

                // The history insert runs on a background task and is awaited in finally, so it
                // overlaps the motion without outliving the call.
                historyTask = Task.Factory.StartNew(() => History.Instance.Bad_Insert_NoThrow(currentHXLab, "UnloadTip"), cts.Token);

                //托盘和上下料，运动前，抬升至安全高度
                IEnumerable<string> axisNames = param.Positions.Select(p => isAxisByName(axisSet.AxisZs[p - 1])).Select(t => t.AxisName);
                // Every Z axis of the arm is considered, not only the chosen channels, so no
                // channel stays below SafeZ during the following horizontal moves.
                var axisZs = axisSet.AxisZs.Select(n => isAxisByName(n)).ToList<HXAxis>();
                var lifts = axisZs.FindAll(t => t.CurrentPos < param.SafeZ);
                if (lifts.Count() > 0)
                {
                    this.SetCurrentMoveAxisNames(lifts.Select(t => t.AxisName), true);
                    // All lifted axes get the same SafeZ target, one entry per axis.
                    stepOk = this._axesComp.MoveAbsSingleSync(lifts.Select(t => t.AxisName), Enumerable.Repeat(param.SafeZ, lifts.Count()).ToArray(), 100, true, 60);
                    if (!stepOk)
                    {
                        res.AlarmInfo = GetAlarmInfo_ZSafePosMoveFail();
                        return res;
                    }
                    if (!this.CheckAndResponseInterruptSignal(res, out res))
                        return res;
                }


                if (this.Model == ModelType.X1 || this.Model == ModelType.Choice)
                {
                    var gripperXAxis = this._grippersComp.Axes.First(t => t.AxisName == axisSet.GripperXName);
                    float gx_cur_pos = gripperXAxis.CurrentPos;
                    float xPos_cur_pos = this._axesComp.Axes.First(t => t.AxisName == axisSet.ScanAxisName).CurrentPos;
                    // The scan axis is homed only when it sits at a positive position beyond 0.01;
                    // at zero or negative positions it is left where it is.
                    if (xPos_cur_pos > 0f && Math.Abs(xPos_cur_pos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.ScanAxisName }, true);
                        stepOk = _axesComp.MoveAbsSingleSync(axisSet.ScanAxisName, 0f, 100, true, 60);
                        if (!stepOk)
                        {
                            res.AlarmInfo = GetAlarmInfo_ScanAxisInZeroFail();
                            return res;
                        }
                        if (!this.CheckAndResponseInterruptSignal(res, out res))
                            return res;
                    }
                   

                    var tz_cur_pos = this._axesComp.Axes.First(t => t.AxisName == axisSet.FullTrayZName).CurrentPos;
                    var loadGripper = _grippersComp.GetGripper(axisSet.LoadGripperName);
                    // When the X target is beyond the load gripper's full stroke, the gripper and
                    // full-tray preparation below runs; otherwise the head moves straight to XY.
                    if (param.OffsetX > loadGripper.StrokeFull)//如果是下料
                    {
                        // Only when isGriped is false: if an object is detected in the load
                        // gripper and gripper X is more than 0.1 from zero, the gripper is first
                        // driven to 0.
                        if (!this.isGriped)
                        {
                            stepOk = this._grippersComp.CheckObjectInHand(axisSet.LoadGripperName, false, ref isExist, true);
                            if (stepOk & isExist)
                            {
                                var gripperXAxisCheck = this._grippersComp.Axes.First(t => t.AxisName == axisSet.GripperXName);
                                if (Math.Abs(gripperXAxisCheck.CurrentPos) > 0.1)
                                {
                                    this.SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperXName }, true);
                                    stepOk = this._grippersComp.MoveAbsSingleSync(axisSet.LoadGripperName, 0f, 100, 30, 10);//放托板抓开手爪在0位
                                    if (!stepOk)
                                    {
                                        res.AlarmInfo = this.GetAlarmInfo_GripperExecuteFail();
                                        return res;
                                    }
                                    if (!this.CheckAndResponseInterruptSignal(res, out res))
                                        return res;
                                }
                            }
                        }


                        // Full-tray Z is moved to the gripper thickness only when it is more than
                        // 0.01 away, which avoids a redundant move.
                        if (Math.Abs(tz_cur_pos - loadGripper.GripperThickness) > 0.01)
                        {
                            this.SetCurrentMoveAxisNames(new string[] { axisSet.FullTrayZName }, true);
                            stepOk = this._axesComp.MoveAbsSingleSync(axisSet.FullTrayZName, loadGripper.GripperThickness, 100, true, 60);
                            if (!stepOk)
                            {
                                res.AlarmInfo = GetAlarmInfo_FullTrayZPosMoveFail();
                                return res;
                            }
                            if (!this.CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }

                        // Gripper X is moved to the board size only when more than 0.1 off.
                        if (Math.Abs(gripperXAxis.CurrentPos - loadGripper.BoardSize) > 0.1)
                        {
                            this.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.GripperXName }, true);
                            stepOk = this._grippersComp.MoveAbsSingleSync(axisSet.LoadGripperName, loadGripper.BoardSize, 100, 0, 60);   //移动托板到新位置
                            if (!stepOk)
                            {
                                res.AlarmInfo = GetAlarmInfo_GripperExecuteFail();
                                return res;
                            }
                            if (!this.CheckAndResponseInterruptSignal(res, out res))
                                return res;
                        }
                    }
                }


                //行架头的 XY 运动
                this.SetCurrentMoveAxisNames(new string[] { axisSet.AxisX, axisSet.AxisY }, true);
                // XY comes from the first position's converted point, set at the top of the
                // method.
                stepOk = this._axesComp.MoveAbsSXY(axisSet.AxisX, axisSet.AxisY, param.OffsetX, param.OffsetY, 100, true);//行架头移动到相应的坐标
                if (!stepOk)
                {
                    res.AlarmInfo = GetAlarmInfo_SelectArmMoveFail();
                    return res;
                }
                if (!this.CheckAndResponseInterruptSignal(res, out res))
                    return res;

                //托xyz运动 
                this.SetCurrentMoveAxisNames(axisNames, true);
                // axisNames is a lazy query in Positions order, so each name lines up with its
                // OffsetGripObjectThickness entry; it is re-evaluated on every enumeration.
                stepOk = this._axesComp.MoveAbsSingleSync(axisNames, param.OffsetGripObjectThickness, 100, true, 60);
                if (!stepOk)
                {
                    res.AlarmInfo = GetAlarmInfo_UnloadTipActionFail();
                    return res;
                }
                if (!this.CheckAndResponseInterruptSignal(res, out res))
                    return res;

                //因机型定义为首次脱枪头使用吹气，后续脱吸头可以只用夹爪顶起，故此函数不用机型判断吹气
                stepOk = this._tipsComp.DropTip(param.Positions.Select(t => axisSet.AxisZs[t - 1]));
                if (!stepOk)
                {
                    res.AlarmInfo = GetAlarmInfo_DropTipFail();
                    return res;
                }
                if (!this.CheckAndResponseInterruptSignal(res, out res))
                    return res;

                this.SetCurrentMoveAxisNames(axisNames, true);
                // Only the chosen channels return to SafeZ; the others were already raised before
                // the XY move.
                stepOk = this._axesComp.MoveAbsSingleSync(axisNames, Enumerable.Repeat(param.SafeZ, axisNames.Count()).ToArray(), 100, true, 60);//回到安全Z位
                if (!stepOk)
                {
                    res.AlarmInfo = GetAlarmInfo_ZSafePosMoveFail();
                    return res;
                }
                if (!this.CheckAndResponseInterruptSignal(res, out res))
                    return res;

                // lstNoTip is filled by CheckTipMound and joined into the alarm text when the
                // check fails or isExist is false.
                stepOk = this._tipsComp.CheckTipMound(param.Positions.Select(t => axisSet.AxisZs[t - 1]), false, ref isExist, ref lstNoTip);
                if (!stepOk || !isExist)
                {
                    res.AlarmInfo = string.Format(resource.GetString("Strings.BoX1DropTipFail3"), "#", string.Join(",", lstNoTip));
                    return res;
                }
                res.Result = ResultType.Success;
                return res;
            }
            catch (Exception ex)
            {
                // The whole exception text, including the stack trace, becomes the alarm; Result
                // stays Fail.
                res.AlarmInfo = ex.ToString();
                return res;
            }
            finally
            {
                // Cancelling the token only stops the history task from starting if it has not
                // begun. The Wait below still blocks on a running insert, and any exception it
                // throws, including cancellation, is swallowed so the final log line always runs.
                cts.Cancel();
                try
                {
                    if (historyTask != null)
                        historyTask.Wait();
                }
                catch (Exception) { }
                // Logs the final result on every exit path, early returns and exceptions included.
                Info("UnloadTip" + JsonConvert.SerializeObject(res));
            }
        }
    }
}
