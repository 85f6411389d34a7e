/*
 * Measures distances at a set of points over a plate and checks how even they are. The method runs
 * its steps in order: it checks the machine state, validates the target arm position, starts an
 * interrupt listener, and then retracts the Z axes and gripper in a way that depends on the model.
 * Next it moves the two horizontal arm axes to each point and reads the measuring device there,
 * storing each reading under the culture name in the shared globalCultureDistanceMap. The test
 * passes only when every reading is within limits and the spread between the largest and smallest
 * reading does not exceed Max_Polar.
 */
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>
    /// 激光测距
    /// </summary>
    public partial class MachineBase
    {
        public virtual HxResult DistanceMeasure(UltrasonicMParam param)
        {
            // Sets the language before any BundleKeyInfo.GetString lookup, so all messages below,
            // including the default one, come out in the current language.
            SetLanguage();
            // The result starts out as Fail with a generic retry message. Every early return
            // therefore reports failure unless a later step replaces AlarmInfo. Only the final
            // line sets Success.
            var result = new HxResult
            {
                Information = BundleKeyInfo.GetString("执行_{0}再试"),
                Result = ResultType.Fail
            };
            bool isSuccess = false;
            Task task = null;
            var cts = new CancellationTokenSource();
            // Clears any interrupt command left over from an earlier call before the listener task
            // is started, so a stale command cannot stop this run at its first check.
            currentInterruptCammand = InterruptCammand.None;
            // The JSON round trip logs the request and also builds localParam as a separate object
            // from the caller's param. The MoveType 1 branch still reads its point lists and
            // CultureName from param directly.
            string json = JsonConvert.SerializeObject(param);
            WriteLog(StringHelper.FormatString("{0}", json));
            var localParam = JsonConvert.DeserializeObject<UltrasonicMParam>(json);
            // The reverse flag is read once, so the whole run uses one direction even if
            // IsReverseX changes partway through.
            bool isReverseX = IsReverseX;

            try
            {
                // The checks are tried in order and the first one that fails supplies the alarm.
                // For example, a supported model that is disconnected and not homed reports only
                // the connection message. Null means every check passed.
                result.AlarmInfo = Model switch
                {
                    var m when !(m == ModelType.Choice ||
                                 m == ModelType.Choice_SH ||
                                 m == ModelType.Lite_Choice ||
                                 m == ModelType.T200) => BundleKeyInfo.GetString("不支持的机型类型"),
                    _ when !Connected => GetConnectInfo(),
                    _ when !isInitialize => BundleKeyInfo.GetString("设备未初始化"),
                    _ when !isHome => BundleKeyInfo.GetString("设备E_机械手E_车辆未回零"),
                    _ when isEMGStop => BundleKeyInfo.GetString("设备急停按钮已按下_请先复位"),
                    _ => null
                };
                if (!string.IsNullOrEmpty(result.AlarmInfo))
                {
                    return result;
                }

                //获取机械手
                int index = 1;
                // The arm index is fixed at 1. The lookup is still checked against null and
                // against ArmNum.
                var robot = _axesComp.GetAxisSet(index);
                if (robot == null || index > ArmNum)
                {
                    result.AlarmInfo = BundleKeyInfo.GetString("机械手编号不正确");
                    return result;
                }

                Point3D standard = null;
                Point3D actual = null;

                string distaneMeasureId = "8";
                // The measuring device is looked up by a fixed id and must be an HXDistaneMeasure,
                // otherwise the run stops.
                var distaneMeasure = _distaneMeasuresComp.GetFromId(distaneMeasureId) as HXDistaneMeasure;
                if (distaneMeasure == null)
                {
                    result.AlarmInfo = BundleKeyInfo.GetString("未找到测量设备");
                    return result;
                }
                else
                {
                    // standard is the requested point, and actual shifts it by the device offset
                    // so the sensor, not the arm, ends up over the point. Example: X=100, Y=50,
                    // Offset_X=10, Offset_Y=-5 gives actual (110, 45).
                    standard = new Point3D(localParam.X, localParam.Y);
                    actual = new Point3D(localParam.X + distaneMeasure.Offset_X, localParam.Y + distaneMeasure.Offset_Y);
                }
                var armPoses = new List<AxisPos>
                {
                    new AxisPos(robot.RightArmName, actual.X),
                    new AxisPos(robot.LeftArmName, actual.Y),
                };
                // The offset target is range-checked before any axis moves. The helper writes its
                // own alarm into result through the out parameter.
                if (!CheckAxisPosIsInRange(armPoses, result, out result))
                {
                    return result;
                }

                // The interrupt listener runs for the rest of the call.
                // CheckAndResponseInterruptSignal is called after each motion or reading so that a
                // pending command ends the run between steps, and the finally block waits for this
                // task.
                task = Task.Factory.StartNew(() => ListenInterruptCammand(cts.Token), cts.Token);
                if (Model == ModelType.Choice)
                {
                    // Choice only: every Z axis of the arm whose position is not exactly 0 is
                    // driven to 0 in one synchronous move. Axes already at 0 are skipped, and if
                    // all of them are at 0 no move is issued.
                    var movedTips = robot.ZAxisNames.Select(name => _axesComp.Axes.First(axis => axis.Name == name)).ToList();
                    var movingTips = movedTips.FindAll(axis => axis.CurrentPos != 0);
                    if (movingTips.Count() > 0)
                    {
                        SetCurrentMoveAxisNames(movingTips.Select(axis => axis.Name), true);
                        isSuccess = _axesComp.MoveAbsSingleSync(movingTips.Select(axis => axis.Name), Enumerable.Repeat(0f, movingTips.Count()).ToArray(), 100, fangXiang: true, 60);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("回零机械手轴失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                else if (Model == ModelType.Choice_SH)
                {
                    double safeArmZ = 0;
                    var tipsInGround = false;
                    List<string> mountedTips = null;
                    isSuccess = _tipsComp.CheckTipMound(robot.TipNames, false, ref tipsInGround, ref mountedTips);
                    // Choice_SH: when the tip check succeeds and reports tipsInGround, Z positions
                    // up to 45 are accepted as they are, otherwise any position above 0 counts as
                    // lowered. If the check fails, the threshold falls back to 0.
                    safeArmZ = isSuccess && tipsInGround ? 45 : 0;

                    var movedTips = robot.ZAxisNames.Select(name => _axesComp.Axes.First(axis => axis.Name == name)).ToList();
                    var movingTips = movedTips.FindAll(axis => axis.CurrentPos > safeArmZ);
                    if (movingTips.Count() > 0)
                    {
                        SetCurrentMoveTipNames(robot.TipNames, true);
                        // Once any Z axis is above the threshold, all tips of the arm are sent to
                        // 0, not just the ones that exceeded it.
                        isSuccess = _tipsComp.MoveAbsZ(robot.TipNames, Enumerable.Repeat(0f, robot.TipNames.Length).ToArray(), 100);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("回零机械手轴失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
                else if (Model == ModelType.Lite_Choice ||
                         Model == ModelType.T200)
                {
                    var currentZ = _axesComp.Axes.First(axis => axis.Name == robot.ArmZName).CurrentPos;
                    if (currentZ > 0)
                    {
                        // Lite_Choice and T200 have a single arm Z axis. It is raised to 0 only
                        // when it sits more than 0.01 above 0, so readings that are only slightly
                        // off do not trigger a move.
                        if (Math.Abs(currentZ) > 0.01)
                        {

                            SetCurrentMoveAxisNames(new[] { robot.ArmZName }, true);
                            isSuccess = _axesComp.MoveAbs(robot.ArmZName, 0, 100, true, 60);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = BundleKeyInfo.GetString("回零机械手轴失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }

                }
                if (Model == ModelType.X1 || Model == ModelType.Choice || Model == ModelType.Choice_SH)
                {
                    var gripper = _grippersComp.Axes.First(axis => axis.Name == robot.GripperXName);
                    // The gripper X position is read before the Z move, and it is compared against
                    // XWaitPos further down.
                    double maxGxis = gripper.CurrentPos;
                    var currentZ = _axesComp.Axes.First(axis => axis.Name == robot.ZAxisName).CurrentPos;
                    // The arm Z axis is brought to 0 first, using the same 0.01 tolerance as
                    // above, before any gripper motion.
                    if (currentZ > 0 && Math.Abs(currentZ) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new[] { robot.ZAxisName }, true);
                        isSuccess = _axesComp.MoveAbs(robot.ZAxisName, 0, 100, true, 60);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("回零机械手Z轴失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                    double currentZ1 = _axesComp.Axes.First(axis => axis.Name == robot.GripperZName).CurrentPos;
                    var gripperInfo = _grippersComp.GetFromId(robot.GripperName) as HXGripper;
                    // Gripper parking only happens when the requested X lies beyond the gripper's
                    // XSafePos. Below that, the gripper is left where it is.
                    if (localParam.X > gripperInfo.XSafePos)
                    {
                        if (!isGriped)
                        {
                            bool inHand = false;
                            // When the machine is not marked as gripping, the hand is still
                            // checked for an object. If an object is detected and the claw motor
                            // is more than 0.1 away from 0, the claw is driven back to 0.
                            isSuccess = _grippersComp.CheckObjectInHand(robot.GripperName, false, ref inHand, true);
                            if(isSuccess && inHand)
                            {
                                var reOpenMotor = _grippersComp.Axes.First(axis => axis.Name == robot.GripperClawName);
                                double deviation = Math.Abs(reOpenMotor.CurrentPos);
                                if(deviation >0.1)
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new[] { robot.GripperClawName }, true);
                                    isSuccess = _grippersComp.MoveAbsSingleSync(robot.GripperName, 0, 100, 30, 10);
                                    if (!isSuccess)
                                    {
                                        result.AlarmInfo = BundleKeyInfo.GetString("移动气爪电机失败.");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result))
                                    {
                                        return result;
                                    }
                                }
                               
                            }
                        }
                        // The gripper lift is moved to ZWaitPos unless it is already within 0.01
                        // of it. The gripper's sideways axis is then moved to XWaitPos, with a
                        // looser 0.1 tolerance.
                        if (Math.Abs(currentZ1 - gripperInfo.ZWaitPos) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { robot.GripperZName }, true);
                            isSuccess = _axesComp.MoveAbs(robot.GripperZName, gripperInfo.ZWaitPos, 100, true, 60);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = BundleKeyInfo.GetString("移动气爪升降电机失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                        if (Math.Abs(maxGxis - gripperInfo.XWaitPos) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { robot.GripperXName }, true);
                            isSuccess = _grippersComp.MoveXAbsSync(robot.GripperName, gripperInfo.XWaitPos, 100, 0, 60);
                            if (!isSuccess)
                            {
                                result.AlarmInfo = BundleKeyInfo.GetString("移动气爪平移电机失败");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result))
                            {
                                return result;
                            }
                        }
                    }
                }


                // MoveType 1 measures at explicitly listed points. Any other value generates a
                // grid over a card of fixed size.
                if (localParam.MoveType == 1)
                {
                    // Each point pairs SceneNames[i] with CusordPositions[i], so the two arrays
                    // must be the same length.
                    if (param.SceneNames.Length != param.CusordPositions.Length)
                    {
                        result.AlarmInfo = BundleKeyInfo.GetString("场景编号列表的个数与位置列表的个数不匹配");
                        return result;
                    }
                    // This replaces any earlier readings stored under the same culture name.
                    // Seeding every point with 0 means that a failure midway leaves zeros for the
                    // points not yet measured. Points that repeat share one key, so a later
                    // reading overwrites an earlier one and the statistics count that point only
                    // once.
                    globalCultureDistanceMap[param.CultureName] = new Dictionary<Point, float>();
                    var cultures = new List<Point>();
                    for (int i = 0; i < param.SceneNames.Length; i++)
                    {
                        cultures.Add(new Point { X = param.SceneNames[i], Y = param.CusordPositions[i] });
                    }
                    cultures.ForEach(point => globalCultureDistanceMap[param.CultureName][point] = 0f);
                    // This equals actual, so each listed point is taken as an offset from the
                    // sensor-corrected position. Example: actual (110, 45) and point (20, 30) send
                    // the arm to (130, 75).
                    float standardX = standard.X + distaneMeasure.Offset_X;
                    float standardY = standard.Y + distaneMeasure.Offset_Y;
                    // Called once with an empty list and true before the loop. Inside the loop,
                    // each move passes the two arm axes with false.
                    SetCurrentMoveAxisNames(Array.Empty<string>(), true);
                    for (int i = 0; i < cultures.Count; i++)
                    {
                        SetCurrentMoveAxisNames(new[] { robot.RightArmName, robot.LeftArmName }, false);
                        isSuccess = _axesComp.MoveAbsTwoAxesSync(robot.RightArmName, robot.LeftArmName,
                           cultures[i].X + standardX, cultures[i].Y + standardY, 100, fangXiang: true);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("移动机械手轴失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        if (Model == ModelType.Choice_SH)
                        {
                            // Choice_SH only: MeasureAssistMove is started on its own task and not
                            // awaited, so it runs while this loop waits and reads the distance.
                            // Its HxResult is not inspected here.
                            Task<HxResult> task1 = new Task<HxResult>(() => MeasureAssistMove(robot));
                            task1.Start();
                        }

                        // Pauses for the device's DelayTime in milliseconds after the move and
                        // before the reading.
                        Thread.Sleep(distaneMeasure.DelayTime);
                        float distance = 0;
                        isSuccess = _distaneMeasuresComp.GetDistance(distaneMeasureId, ref distance, 5);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("读取距离失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        // A reading above Max_Distance aborts the whole run. Readings already
                        // taken stay in the shared map.
                        if (distance > distaneMeasure.Max_Distance)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("测高超出量程");
                            return result;
                        }
                        globalCultureDistanceMap[param.CultureName][cultures[i]] = distance;
                    }
                    // These statistics cover every value stored under the culture name. If the
                    // point lists are empty, the loop never runs and Average throws on the empty
                    // sequence, which the catch below turns into the alarm text.
                    float averageDistance = globalCultureDistanceMap[param.CultureName].Values.Average();
                    float minDistance = globalCultureDistanceMap[param.CultureName].Values.Min();
                    float maxDistance = globalCultureDistanceMap[param.CultureName].Values.Max();
                    // The spread is the largest reading minus the smallest. Example: readings 3.2,
                    // 3.5 and 3.1 give 0.4, which is then compared with Max_Polar.
                    float poor = maxDistance - minDistance;
                    WriteLog(StringHelper.FormatString("测量值:_{0}平均值:_{1}最小值:_{2}最大值:_{3}极差:_{4}",
                        JsonConvert.SerializeObject(globalCultureDistanceMap[param.CultureName].Values),
                        averageDistance,
                        minDistance,
                        maxDistance, poor));
                    // Details are filled in before the spread check, so the caller receives the
                    // readings even when the test fails.
                    result.Details = globalCultureDistanceMap[param.CultureName].Values.Select(value => value.ToString()).ToList();
                    if (poor > distaneMeasure.Max_Polar)
                    {
                        result.AlarmInfo = BundleKeyInfo.GetString("测量值太大,测试不通过");
                        return result;
                    }
                }
                else
                {
                    // The grid branch uses fixed card dimensions. GetMeasurePoint turns the layout
                    // values from localParam into point offsets measured from a card corner.
                    float cardWidth = 128.0f;
                    float cardHeight = 85.0f;
                    globalCultureDistanceMap[param.CultureName] = new Dictionary<Point, float>();
                    var cultures = GetMeasurePoint((int)localParam.BL, (int)localParam.BW, localParam.EL, localParam.EW, localParam.WL, localParam.WW, cardWidth, cardHeight);
                    if (cultures == null || cultures.Count == 0)
                    {
                        // An empty or null point list reuses the count-mismatch message.
                        result.AlarmInfo = BundleKeyInfo.GetString("场景编号列表的个数与位置列表的个数不匹配");
                        return result;
                    }
                    cultures.ForEach(point => globalCultureDistanceMap[param.CultureName][point] = 0f);
                    // The reverse factor flips X. Both the card-corner shift and each point's X
                    // are mirrored, so the grid is laid out in the opposite X direction from the
                    // same centre.
                    float reverse = isReverseX ? -1f : 1f;
                    // The arm starts from the card corner: half the card is subtracted from the
                    // requested centre and the sensor offset is added. Example: standard (100,
                    // 50), offset (10, -5), no reversal gives (46, 2.5), and point X=20 lands at
                    // 66. With reversal the corner is 174 and the same point lands at 154.
                    float standardX = standard.X - reverse * cardWidth / 2f + distaneMeasure.Offset_X;
                    float standardY = standard.Y - cardHeight / 2f + distaneMeasure.Offset_Y;

                    for (int i = 0; i < cultures.Count; i++)
                    {
                        // Unlike the MoveType 1 branch, each move here registers the arm axes with
                        // true.
                        SetCurrentMoveAxisNames(new[] { robot.RightArmName, robot.LeftArmName }, true);
                        isSuccess = _axesComp.MoveAbsTwoAxesSync(robot.RightArmName, robot.LeftArmName,
                           reverse * cultures[i].X + standardX, cultures[i].Y + standardY, 100, fangXiang: true);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("移动机械手轴失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        Thread.Sleep(distaneMeasure.DelayTime);
                        float distance = 0;
                        isSuccess = _distaneMeasuresComp.GetDistance(distaneMeasureId, ref distance, 5);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("读取距离失败");
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }

                        // The grid branch limits each reading by Max_Height, while the
                        // listed-point branch uses Max_Distance.
                        if (distance > distaneMeasure.Max_Height)
                        {
                            result.AlarmInfo = BundleKeyInfo.GetString("测高超出量程");
                          
                            return result;
                        }
                        globalCultureDistanceMap[param.CultureName][cultures[i]] = distance;
                    }
                    // Same statistics as the other branch, taken over the grid readings stored
                    // under the culture name.
                    float averageDistance = globalCultureDistanceMap[param.CultureName].Values.Average();
                    float minDistance = globalCultureDistanceMap[param.CultureName].Values.Min();
                    float maxDistance = globalCultureDistanceMap[param.CultureName].Values.Max();
                    float poor = maxDistance - minDistance;
                    WriteLog(StringHelper.FormatString("测量值:_{0}平均值:_{1}最小值:_{2}最大值:_{3}极差:_{4}",
                        JsonConvert.SerializeObject(globalCultureDistanceMap[param.CultureName].Values),
                        averageDistance,
                        minDistance,
                        maxDistance, poor));
                    result.Details = globalCultureDistanceMap[param.CultureName].Values.Select(value => value.ToString()).ToList();
                    // The same spread limit applies here. Exceeding it leaves Result as Fail with
                    // the readings already in Details.
                    if (poor > distaneMeasure.Max_Polar)
                    {
                        result.AlarmInfo = BundleKeyInfo.GetString("测量值太大,测试不通过");
                        return result;
                    }
                }
                // Reached only after every point has been measured within range and the spread has
                // passed.
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the LINQ statistics, ends the run as Fail
                // with the full exception text as the alarm.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // The finally block runs on every return path, including the early ones above, so
                // resources are released and the final result is logged for each call.
                cts.Dispose();
                try
                {
                    // Waits for the interrupt listener and discards any exception it ends with, so
                    // the listener cannot replace the result being returned.
                    task?.Wait();
                }
                catch (Exception)
                {
                }
                // Logs the final result as JSON, whether it succeeded or failed.
                WriteLog(StringHelper.FormatString("{0}", JsonConvert.SerializeObject(result)));
            }
        }
    }
}
