/*
 * Runs one coating pass for a single arm and reports the outcome as an HxResult whose Result stays
 * Fail unless every step succeeds. Coating first checks the machine state, the arm id, the region
 * sizes and the target positions, and confirms the tip state. It then starts a background
 * move2safforTubeBox task and clears the vertical and gripper axes according to the model. If
 * IsUseDisIndex is set, it replaces Hform with a height taken from the per-vessel distance map.
 * Arm 3 then moves up and down on one spot, and other arms trace the path from GetMovePoint. After
 * each motion it calls CheckAndResponseInterruptSignal, and the finally block always cancels and
 * waits for the background task and logs the result.
 */
using DriverLib.Tools;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 点钻功能相关
        public virtual HxResult Coating(CoatingMParam param)
        {
            SetLanguage();
            // Starts as Fail, so every early return reports failure and only the last step of the
            // try block sets Success.
            HxResult hxResult = new HxResult() { Result = ResultType.Fail };
            bool checkRes = false;
            Task move2safforTubeBoxTask = null;
            CancellationTokenSource cancelSource = new CancellationTokenSource();
            // The interrupt command is cleared before any check, so each call begins with no
            // pending interrupt.
            currentInterruptCammand = InterruptCammand.None;
            string paramJson = param.ToJson();
            WriteLog($"Coating param {paramJson}");
            // Param is replaced by a new object built from its own JSON, so later writes such as
            // the new Hform change only this copy and not the caller's object.
            param = JsonConvert.DeserializeObject<CoatingMParam>(paramJson);
            // ArmID holds two values: the last digit is the arm and a value below 10 means tip
            // mode. For example, 3 gives arm 3 with isTip true, and 13 gives arm 3 with isTip
            // false.
            int localArmId = param.ArmID % 10;
            bool isTip = param.ArmID < 10;
            bool isReverseX = IsReverseX;
            try
            {
                // The guards run in a fixed order, and the first one that fails sets AlarmInfo and
                // returns, so only one reason is ever reported.
                if (Model != ModelType.Choice && Model != ModelType.X1 && Model != ModelType.Lite_Choice && Model != ModelType.T200)
                {
                    hxResult.AlarmInfo = "Machine model must be X1 ,Lite_Choice or T200！";
                    return hxResult;
                }
                if (!Connected)
                {
                    hxResult.AlarmInfo = GetConnectInfo();
                    return hxResult;
                }
                if (!isInitialize)
                {
                    hxResult.AlarmInfo = "Machine disconnected or uninitialized！";
                    return hxResult;
                }
                if (!isHome)
                {
                    hxResult.AlarmInfo = "Machine still in working area！";
                    return hxResult;
                }
                if (isEMGStop)
                {
                    hxResult.AlarmInfo = "EMG Stopped！";
                    return hxResult;
                }

                // Converts the arm number to a 1-based position in ArmIds. For example, with
                // ArmIds [1,3] and arm 3 the index is 1, so armId is 2. An arm that is not in the
                // list gives -1 + 1 = 0.
                int armId = ArmIds.FindIndex(a => a == localArmId) + 1;
                var axis = _axesComp.FindAxis(Constants.RaidalAxis + armId);

                #region 进行参数合法性检测

                // Rejects an arm whose radial axis cannot be found, or whose position exceeds
                // ArmNum.
                if (axis == null || armId > ArmNum)
                {
                    hxResult.AlarmInfo = "ArmID error";
                    return hxResult;
                }

                // Both areas must be nonzero and TipBoxArea ≤ WriteArea ≤ ImageCols. For example,
                // WriteArea 8, TipBoxArea 2 and ImageCols 12 pass, while TipBoxArea 9 with
                // WriteArea 8 fails.
                if (!(param.WriteArea != 0 && param.TipBoxArea != 0 && param.WriteArea >= param.TipBoxArea && param.WriteArea <= param.ImageCols) || param.TipBoxArea > param.ImageCols)
                {
                    hxResult.AlarmInfo = "Region distribution error";
                    return hxResult;
                }

                if (param.TubePitch == 0)
                {
                    hxResult.AlarmInfo = "Pitch in sample info  must be larger than zero";
                    return hxResult;
                }

                Point lformPoint = new Point(param.Lform_X, param.Lform_Y);
                List<Point> movePoints = GetMovePoint(localArmId, lformPoint, param.WriteArea, param.TipBoxArea, param.ImageCols, param.ImageCols); //点样区域，包含冲液区域

                //点位安全检查
                List<AxisPos> axisPoss = new List<AxisPos>();
                // Collects every X/Y/Z target the pass can reach so the range check can run before
                // any motion: the start point, both Z heights, and the bounding box of the path.
                axisPoss.Add(new AxisPos(axis.GetXName(), param.Lform_X));
                axisPoss.Add(new AxisPos(axis.GetYName(), param.Lform_Y));
                axisPoss.Add(new AxisPos(axis.GetZName(), param.Hform));
                axisPoss.Add(new AxisPos(axis.GetZName(), param.Fform));

                // A null or empty path adds no bounds here, but the non-arm-3 branch later reads
                // movePoints[0]. That read throws, and the catch block turns the exception into
                // the alarm.
                if (movePoints != null && movePoints.Count() > 0)
                {
                    axisPoss.Add(new AxisPos(axis.GetXName(), movePoints.Max(a => a.X)));
                    axisPoss.Add(new AxisPos(axis.GetXName(), movePoints.Min(a => a.X)));
                    axisPoss.Add(new AxisPos(axis.GetYName(), movePoints.Max(a => a.Y)));
                    axisPoss.Add(new AxisPos(axis.GetYName(), movePoints.Min(a => a.Y)));
                }
                // On failure, CheckAxisPosIsInRange fills in the alarm through its out parameter,
                // and that result is returned as is.
                if (!CheckAxisPosIsInRange(axisPoss, hxResult, out hxResult))
                {
                    return hxResult;
                }

                // The tip check has to succeed and also report checkRes true. Otherwise the alarm
                // text comes from the machine state manager.
                if (!_tipsComp.CheckTipMound(axis.GetName(), true, ref checkRes) || !checkRes)
                {
                    hxResult.AlarmInfo = MachineStateManager.Instance.GetCurrentHxMachineStateMessage();
                    return hxResult;
                }
                #endregion
                // The safe-position move for the tube box runs alongside everything that follows.
                // The finally block waits for it, so Coating does not return while it is still
                // running.
                move2safforTubeBoxTask = Task.Run(() => move2safforTubeBox(), cancelSource.Token);

                #region 爪子操作
                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    var axisZ = _grippersComp.Axes.First(a => a.Name.Contains(Constants.VerticalAxis));
                    float nowZ = axisZ.CurrentPos;
                    var axisP = _axesComp.Axes.First(a => a.Name.Contains(Constants.VerticalAxisPause));
                    // The pause axis is sent back to 0 only when it is above 0 by more than 0.01.
                    if (axisP.CurrentPos > 0 && Math.Abs(axisP.CurrentPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axisP.Name });
                        if (!_axesComp.MoveAbs(axisP.Name, 0))
                        {
                            hxResult.AlarmInfo = "Z axis error 0";
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }

                    var axisY = _axesComp.Axes.First(a => a.Name.Contains(Constants.VerticalAxisGripper));
                    var gripper = (HXGripper)_grippersComp.GetGripper(axis.GetGripperName());
                    // Gripper preparation runs only when Lform_X is greater than the gripper's
                    // UnMountSafeZ.
                    if (param.Lform_X > gripper.UnMountSafeZ)
                    {
                        if (!isGriped)
                        {
                            bool hasOne = false;
                            // When nothing is gripped but an object is detected in the hand, the
                            // gripper's horizontal axis is sent back to 0 if it is more than 0.1
                            // away.
                            if (_grippersComp.CheckObjectInHand(axis.GetName(), false, ref hasOne, true)
                                && hasOne)
                            {
                                var axisX = _grippersComp.Axes.First(a => a.Name.Contains(Constants.HorizontalAxis));
                                if (Math.Abs(axisX.CurrentPos) > 0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new[] { axis.GetXOfGripperName() });
                                    if (!_grippersComp.MoveAbs(axis.GetName(), 0, 100, 30))
                                    {
                                        hxResult.AlarmInfo = "gripper error 1";
                                        return hxResult;
                                    }
                                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                        return hxResult;
                                }
                            }
                        }
                        //夹爪夹槽之前Y轴要回到开爪位
                        if (Math.Abs(axisY.CurrentPos - gripper.OpenPosY) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { axisY.Name });
                            if (!_axesComp.MoveAbs(axisY.Name, gripper.OpenPosY))
                            {
                                hxResult.AlarmInfo = "Z axis error 1";
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }
                        // NowZ was read before the earlier moves, so this compares the gripper Z
                        // from the start of this block with TubePlaceZPos.
                        if (Math.Abs(nowZ - gripper.TubePlaceZPos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axisZ.Name });
                            if (!_grippersComp.MoveAbs(axis.GetName(), gripper.TubePlaceZPos))
                            {
                                hxResult.AlarmInfo = "gripper error 2";
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice || Model == ModelType.T200)
                {
                    var axisP = _axesComp.Axes.First(a => a.Name.Contains(Constants.VerticalAxisPause));
                    if (axisP.CurrentPos > 0 && Math.Abs(axisP.CurrentPos) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { axisP.Name });
                        if (!_axesComp.MoveAbs(axisP.Name, 0))
                        {
                            hxResult.AlarmInfo = "Z axis error 0";
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                }

                #endregion

                float currentZ = _axesComp.Axes.First(a => a.Name == axis.GetZName()).CurrentPos;
                // Z is sent to Fform first, but only when its current value is greater than Fform
                // by more than 0.01.
                if (currentZ > param.Fform && Math.Abs(currentZ - param.Fform) > 0.01)
                {
                    SetCurrentMoveAxisNames(new[] { axis.GetZName() });
                    if (!_axesComp.MoveAbs(axis.GetZName(), param.Fform, 100, true))
                    {
                        hxResult.AlarmInfo = "Z move failed";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                }

                #region 新增的避槽加样功能 ，在加样开始之前
                //通过配置文件控制
                if (param.IsUseDisIndex)
                {
                    // These two sizes are halved below to shift the tube reference point into the
                    // offset frame used by the distance map.
                    var tip_Width = 128f;
                    var tip_Lenth = 85f;
                    if (!globalCultureDistanceMap.ContainsKey(param.CultureVesselName))
                    {
                        hxResult.AlarmInfo = $"Culture_Vessel_Distance_Map.xml 中没有此培养皿的映射文件{param.CultureVesselName}";
                        return hxResult;
                    }
                    var distaneSensorName = Constants.TubeBoxDistanceName;
                    var distaneSensor = _distaneMeasuresComp.FindDistanceMeasure(distaneSensorName);
                    if (distaneSensor == null)
                    {
                        hxResult.AlarmInfo = "找不到此测距模块";
                        return hxResult;
                    }
                    Point3D point3DTip = null;
                    Point3D point3DMe = null;
                    Point3D point3DTube = null;
                    // The reference point is a comma-separated string in millimetres with two or
                    // three numbers, and only the first two are used. For example, "10,20" gives a
                    // tube point of (10,20). Any other count of numbers fails with an alarm, and
                    // text that is not a number throws into the catch block.
                    float[] locations = param.DistanceMapReferencePointInCultureVesselIncoordinate.Split(',').Select(float.Parse).ToArray();// param.DistanceMapReferencePointInCultureVesselIncoordinate 毫米为单位
                    if (locations.Length == 2 || locations.Length == 3)
                    {
                        point3DTube = new Point3D(locations[0], locations[1], 0);
                        point3DTip = new Point3D(locations[0] + distaneSensor.OffsetX, locations[1] + distaneSensor.OffsetZ, 0);
                    }
                    else
                    {
                        hxResult.AlarmInfo = "TubePosAxis error";
                        return hxResult;
                    }
                    //Tibox轴中心相对与测距模块的中心
                    // Tube轴中心相对于参考点（培养皿的中心）
                    Point nowOffsetTube2Tip = new Point((isReverseX ? -1 : 1) * (param.Lform_X - (point3DTube.X - ((isReverseX ? -1 : 1) * tip_Width) / 2)),
                                            param.Lform_Y - (point3DTube.Y - tip_Lenth / 2));

                    //移动到最近的距离
                    float changeDis = 0;
                    // Before this, nowOffsetTube2Tip was computed. For example, with Lform
                    // (70,50), tube (10,20), no reverse: X = 70 − (10 − 64) = 124 and Y = 50 − (20
                    // − 42.5) = 72.5. With reversed X it becomes −(70 − (10 + 64)) = 4.
                    float minDis = float.MaxValue;
                    float currDis = 0f;
                    var recPoint = globalCultureDistanceMap[param.CultureVesselName].Keys.ToArray();
                    // An empty map for this vessel makes recPoint[0] throw, and the catch block
                    // reports the exception.
                    Point nearestPoint = recPoint[0];
                    Point getPoint = null;
                    // The index is 1-based and is used only in the log line.
                    int nearestIndex = 1;
                    for (int i = 0; i < recPoint.Length; i++)
                    {
                        getPoint = recPoint[i];
                        // Straight-line distance from the offset to each map key, rounded to three
                        // decimals. The comparison is strict, so when two points tie the earlier
                        // key is kept.
                        currDis = float.Parse(Math.Round(Math.Sqrt(Math.Pow(nowOffsetTube2Tip.X - getPoint.X, 2) + Math.Pow(nowOffsetTube2Tip.Y - getPoint.Y, 2)), 3).ToString());
                        if (currDis < minDis)
                        {
                            minDis = currDis;
                            nearestPoint = getPoint;
                            nearestIndex = i + 1;
                        }
                    }
                    changeDis = globalCultureDistanceMap[param.CultureVesselName][nearestPoint];
                    // After this log line, Hform is set to the map value minus the sensor's
                    // OffsetY minus TubePitch. For example, 50 − 5 − 2 gives Hform 43.
                    WriteLog(string.Format("MachineBase  Coating current culture name={0}, disIndex={1},distaneX={2},disValue={3}", param.CultureVesselName, nearestIndex, nearestPoint.ToJson(), changeDis));

                    //移动
                    param.Hform = changeDis - distaneSensor.OffsetY - param.TubePitch;

                    // 日志输出信息
                    WriteLog(string.Format("新的位置={0}", param.ToJson()));
                }

                #endregion
                // Details records the final Hform, so it is present even if a later step fails.
                hxResult.Details = new List<string> { param.Hform.ToString() };
                axisPoss = new List<AxisPos>();
                axisPoss.Add(new AxisPos(axis.GetZName(), param.Hform));
                // The range check is repeated because the distance map may have changed Hform.
                if (!CheckAxisPosIsInRange(axisPoss, hxResult, out hxResult))
                {
                    return hxResult;
                }

                // Arm 3 coats at one spot: it moves X/Y to the start, lowers Z, then moves Z up
                // and down Repeats times. A Repeats of 0 or less skips the loop.
                if (localArmId == 3)
                {
                    //移动R Y

                    SetCurrentMoveAxisNames(new[] { axis.GetXName(), axis.GetYName() });
                    if (!_axesComp.MoveAbs(axis.GetXName(), axis.GetYName(), param.Lform_X, param.Lform_Y, 100, true))
                    {
                        hxResult.AlarmInfo = "Raidal move failed";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;

                    #region 旋转轴移动起始加样的孔位置

                    SetCurrentMoveAxisNames(new[] { axis.GetZName() });
                    // Z approaches in two stages: a fast move at speed 100 to 10 short of Hform,
                    // then speed 30 for the rest.
                    if (!_axesComp.MoveAbs(axis.GetZName(), param.Hform - 10, 100, true))
                    {
                        hxResult.AlarmInfo = "Z move failed";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                    SetCurrentMoveAxisNames(new[] { axis.GetZName() });
                    if (!_axesComp.MoveAbs(axis.GetZName(), param.Hform, 30, true))
                    {
                        hxResult.AlarmInfo = "Z move failed";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                    #endregion
                    //加样功能
                    for (int i = 0; i < param.Repeats; i++)
                    {
                        SetCurrentMoveAxisNames(new[] { axis.GetZName() });
                        // Each repeat rises by AddHeight and returns. For example, Hform 43 and
                        // AddHeight 2 go to 45 and then back to 43.
                        if (!_axesComp.MoveAbs(axis.GetZName(), param.Hform + param.AddHeight, 30, true))
                        {
                            hxResult.AlarmInfo = "Z move failed";
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                        if (!_axesComp.MoveAbs(axis.GetZName(), param.Hform, 30, true))
                        {
                            hxResult.AlarmInfo = "Z move failed";
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                }
                else
                {
                    SetCurrentMoveAxisNames(new[] { axis.GetXName(), axis.GetYName(), axis.GetZName() });
                    // The first path point is the approach point. X, Y and Z move together there
                    // at speed 100, with Z at Hform − 10, before Z slows to 30 for the final
                    // descent.
                    if (!_axesComp.D2Move(axis.GetXName(), axis.GetYName(), axis.GetZName(),
                        movePoints[0].X, movePoints[0].Y, param.Hform - 10, 100))
                    {
                        hxResult.AlarmInfo = "Speed move failed";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                    SetCurrentMoveAxisNames(new[] { axis.GetZName() });
                    if (!_axesComp.MoveAbs(axis.GetZName(), param.Hform, 30, true))
                    {
                        hxResult.AlarmInfo = "Z move failed";
                        return hxResult;
                    }
                    if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                        return hxResult;
                    // The approach point is removed, so the loops below trace only the rest of the
                    // path.
                    movePoints.Remove(movePoints[0]);
                    SetCurrentMoveAxisNames(new[] { axis.GetXName(), axis.GetYName() });
                    // A speed of 0 falls back to 30. The cast truncates, so 12.7 becomes 12.
                    int speed = (int)param.Speed == 0 ? 30 : (int)param.Speed;
                    if (isTip)
                    {
                        string[] names = new string[] { axis.GetXName(), axis.GetYName() };
                        // In tip mode X and Y are merged into one coordinated motion, with
                        // acceleration and speed set first. Each step ANDs into stepOk, so any
                        // single failure unmerges the axes and aborts.
                        bool stepOk = _axesComp.SetMerge(names);
                        stepOk &= _axesComp.SetAccAndDecRate(axis.GetXName(), 2, speed, 15, 45, 0.5f, 0.5f); //合并前先设置轴的加减速度，防止有的轴设置的加速度很小
                        foreach (var name in names)
                            stepOk &= _axesComp.SetSpeed(name, speed);
                        if (!stepOk)
                        {
                            _axesComp.SetMerge(names, false);
                            hxResult.AlarmInfo = "Move failed";
                            return hxResult;
                        }
                        foreach (var p in movePoints)
                        {
                            // Each remaining point is handed to the merged X/Y pair. A failure
                            // unmerges the axes before returning, so the axes are not left merged.
                            stepOk = _axesComp.ProcessD2Tip(axis.GetXName(), axis.GetYName(), p.X, p.Y);
                            if (!stepOk)
                            {
                                _axesComp.SetMerge(names, false);
                                hxResult.AlarmInfo = "Move failed";
                                return hxResult;
                            }
                        }

                        //等待所有点完成
                        Thread.Sleep(300);
                        bool isMove = false;

                        // After the short pause, the merged axes are polled until they stop.
                        // IsMoveStop sets isMove if motion is still seen.
                        HXAxis[] hxAxes = names.Select(s => _axesComp.FindAxis(s)).ToArray();
                        stepOk &= _axesComp.IsMoveStop(hxAxes, ref isMove, 100, 500, true);
                        // Unmerging runs whatever the earlier results were, and its result is
                        // folded into stepOk.
                        stepOk &= _axesComp.SetMerge(new string[] { axis.GetXName(), axis.GetYName() }, false);
                        // The pass fails if any call reported an error or the axes are still
                        // moving.
                        if (!stepOk || isMove)
                        {
                            hxResult.AlarmInfo = "Move failed";
                            return hxResult;
                        }
                        if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                            return hxResult;
                    }
                    else
                    {
                        foreach (var p in movePoints)
                        {
                            // Without tip mode, each point is a separate absolute X/Y move at the
                            // chosen speed. The interrupt check after each one lets a pause or
                            // stop act between points.
                            if (!_axesComp.MoveAbs(axis.GetXName(), axis.GetYName(), p.X, p.Y, speed, true))
                            {
                                hxResult.AlarmInfo = "Move failed";
                                return hxResult;
                            }
                            if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                                return hxResult;
                        }
                    }
                }

                // Z is lifted back to Fform before the tip is checked again.
                SetCurrentMoveAxisNames(new[] { axis.GetZName() });
                if (!_axesComp.MoveAbs(axis.GetZName(), param.Fform, 100, true))
                {
                    hxResult.AlarmInfo = "Z move failed";
                    return hxResult;
                }
                if (!CheckAndResponseInterruptSignal(hxResult, out hxResult))
                    return hxResult;
                //判断枪头状态
                if (!_tipsComp.CheckTipMound(axis.GetName(), true, ref checkRes) || !checkRes)
                {
                    // The tip check that ran before motion is repeated, so a tip problem that
                    // appears during coating still fails the pass.
                    hxResult.AlarmInfo = MachineStateManager.Instance.GetCurrentHxMachineStateMessage();
                    return hxResult;
                }
                hxResult.Result = ResultType.Success;       //OK
                return hxResult;
            }
            catch (Exception ex)
            {
                // Any exception, including an empty path or map and bad number text, ends up here
                // as a Fail result carrying the full exception text.
                hxResult.AlarmInfo = ex.ToString();
                return hxResult;
            }
            finally
            {
                // The finally block runs on every return path. It cancels the token and then waits
                // for the background task.
                cancelSource.Cancel();
                try
                {
                    // Errors from the background task are swallowed, so they never replace the
                    // result being returned.
                    if (move2safforTubeBoxTask != null)
                        move2safforTubeBoxTask.Wait();
                }
                catch { }
                // The final result, whether Success or Fail, is always logged as JSON.
                WriteLog($"Coating result {hxResult.ToJson()}");
            }
        }
        #endregion
    }
}
