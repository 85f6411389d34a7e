/*
 * Runs one dispensing pass for an arm with a set of tips. It first validates machine state and
 * parameters, then moves the tool, Z3, Z1 and gripper axes to safe positions, optionally measures
 * surface heights with the "ZU" distance sensor, lowers the tips, traces an X/Y path and lifts the
 * tips again. Measurement readings are cached per CultureKey in globalCultureDistanceMap, so a
 * later call with the same key and Remeasure unset reuses them to compute tip heights. Each motion
 * step is followed by CheckAndResponseInterruptSignal, and any failed step returns ret with an
 * alarm text while Result stays Fail. The finally block stops the helper task and logs the final
 * result on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        #region 涂胶


        /// <summary>
        /// Returns an HxResult that starts as Fail and becomes Success only after the final
        /// tip-mount check passes; every early return and every caught exception leaves Result at
        /// Fail, with AlarmInfo describing the step that stopped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HxResult Coating_old2(CoatingMParamWH param)
        {
            SetLanguage();

            // Information carries the arm id so the logged result can be matched to the call;
            // Result stays Fail until the end of the try block.
            var ret = new HxResult()
            {
                Information = "点胶" + param.armId.ToString(),
                Result = ResultType.Fail
            };

            #region 参数定义

            bool tipsMount = false;
            Task idleTask = null;
            // Created before the try so the finally block can always cancel it and end idleTask.
            var cancellation = new CancellationTokenSource();

            #endregion

            // Clears any interrupt command left from an earlier run before the first
            // CheckAndResponseInterruptSignal call in this method.
            currentInterruptCammand = InterruptCammand.None;

            // The JSON round trip logs the input and replaces param with a new object, so the
            // later writes to PositionX, PositionY and TipHeights change this copy and not the
            // caller's instance.
            var paramJson = JsonConvert.SerializeObject(param);
            WriteLog($"点胶数据组:{paramJson}");
            param = JsonConvert.DeserializeObject<CoatingMParamWH>(paramJson);

            // armId carries two values: the last digit selects the path mode passed to
            // GetMovePoint, and ids below 10 choose merged X/Y motion. For example, armId 13 gives
            // pathMode 3 with point-by-point motion, and armId 5 gives pathMode 5 with merged
            // motion.
            int pathMode = param.armId % 10;
            var coatingByRight = param.armId < 10;
            // reverse is set to true here, so every (reverse ? -1f : 1f) factor below evaluates to
            // -1 and mirrors X in the measuring coordinates.
            bool reverse = true;

            try
            {
                #region 工艺参数检查

                // The checks run in a fixed order (mode, connection, initialization, homing,
                // emergency stop), and the first failure returns with its own alarm text.
                if (Model != ModelType.Choice)
                {
                    ret.AlarmInfo = "【工艺安全检查】设备非平台模式！";
                    return ret;
                }

                if (!Connected)
                {
                    ret.AlarmInfo = GetConnectInfo();           // 设备轴和相机不在线状态！
                    return ret;
                }
                if (!isInitialize)
                {
                    ret.AlarmInfo = "【工艺安全检查】设备初始化失败！";               // 设备未初始化
                    return ret;
                }
                if (!isHome)
                {
                    ret.AlarmInfo = "【工艺安全检查】请先执行回零动作！";   // 设备未回零
                    return ret;
                }
                if (isEMGStop)
                {
                    ret.AlarmInfo = "【工艺安全检查】设备急停！";          // 设备急停
                    return ret;
                }

                // ArmIds holds the valid arm ids; the found position is made one-based, so an
                // unknown id gives 0. The lookup result is rejected if it is null or the index
                // exceeds ArmNum.
                int armIndex = ArmIds.FindIndex(A => A == param.armId) + 1;
                var axisSet = _axesComp[armIndex];
                if (axisSet == null || armIndex > ArmNum)
                {
                    ret.AlarmInfo = "【工艺安全检查】机械手ID不存在！";          // 机械手ID错误
                    return ret;
                }

                // Tips are one-based tool numbers: there must be at least one, each in 1..ToolNum,
                // with no repeats, because they index axisSet.Tool[A - 1] later.
                if (param.Tips.Length == 0 || param.Tips.Any(A => A < 1 || A > ToolNum) ||
                                 param.Tips.Distinct().Count() != param.Tips.Length)
                {
                    ret.AlarmInfo = "【工艺安全检查】检查是否选择了针头！";         // 没选针头
                    return ret;
                }

                // Speeds must be non-zero with StartSpeed <= RunSpeed <= MaxSpeed; Start 10, Run
                // 50, Max 100 passes, while Start 60, Run 50 is rejected.
                if (param.RunSpeed == 0 || param.StartSpeed == 0 ||
                      param.RunSpeed < param.StartSpeed || param.RunSpeed > param.MaxSpeed ||
                      param.StartSpeed > param.MaxSpeed)
                {
                    ret.AlarmInfo = "【工艺安全检查】点胶速度参数错误！";        // 点胶速度参数错误
                    return ret;
                }
                // CoatingHeight is subtracted from the measured height when NeedMeasure is set,
                // and a value of exactly 0 is refused.
                if (param.CoatingHeight == 0f)
                {
                    ret.AlarmInfo = "【工艺安全检查】点胶Z高度不能为0！";
                    return ret;
                }

                #endregion

                Point3D culture = null, center = null, bottomLeftCorner = null;
                string distanceMeasureId = "ZU";

                // The sensor must exist even when NeedMeasure is false, because its XOffset and
                // YOffset are read below to build bottomLeftCorner.
                HXDistaneMeasure distanceMeasure = _distaneMeasuresComp[distanceMeasureId];
                if (distanceMeasure == null)
                {
                    ret.AlarmInfo = "【工艺安全检查】高度传感器执行轴不存在！";
                    return ret;
                }

                // CulturePosition is a comma-separated list; float.Parse throws on a non-numeric
                // entry, which lands in the catch block with the exception text as AlarmInfo. Two
                // or three values are accepted, and only the first two are used.
                float[] temp = param.CulturePosition.Split(new char[] { ',' }).Select(A => float.Parse(A)).ToArray();

                if (temp.Length == 2 || temp.Length == 3)
                {
                    culture = new Point3D(temp[0], temp[1], 0, 0);
                    // bottomLeftCorner is used only in the range check, and only when a
                    // measurement will run.
                    bottomLeftCorner = new Point3D(temp[0] + distanceMeasure.XOffset, temp[1] + distanceMeasure.YOffset, 0, 0);
                }
                else
                {
                    ret.AlarmInfo = "【工艺安全检查】机械手ID不存在！";
                    return ret;
                }
                // The caller's target X/Y are saved here before PositionX/PositionY are shifted to
                // the tip-group center; the measurement mapping later starts from these saved
                // values.
                float X = param.PositionX;
                float Y = param.PositionY;

                // 视觉测量起点
                var measureStart = new Point3D(param.PositionX, param.PositionY, param.TipHeights[0], 0);
                // Builds one Point3D per tip at the measuring start, each carrying the tip number
                // as its fourth value and the Z of TipHeights[0], so TipHeights must have at least
                // one entry.
                var tipsMountPosition = param.Tips.Select(A => new Point3D(measureStart.X, measureStart.Y, measureStart.Z, A)).ToArray();
                float offsetX = 0;
                float offsetY = 0;
                // Averages the X offsets of the tips relative to the first tip at 18 per tool
                // number. Tips {2, 3, 4} give offsets 0, 18 and 36, sum 54; divided by 3 this
                // gives 18, so PositionX moves 18 from the saved X. offsetY is never added to, so
                // PositionY keeps its value.
                param.Tips.ToList().ForEach(T1 =>
                {
                    offsetX += (T1 - param.Tips[0]) * 18f;
                });
                param.PositionX = tipsMountPosition[0].X + offsetX / param.Tips.Length;
                param.PositionY = tipsMountPosition[0].Y + offsetY / param.Tips.Length;

                // TipHeights is rebuilt with one entry per tip, each equal to the previous
                // TipHeights[0], which sizes it for the per-tip writes further down.
                param.TipHeights = tipsMountPosition.Select(A => A.Z).ToArray();                 // 针头Z轴高度
                WriteLog($"调整后点胶数据：{JsonConvert.SerializeObject(param)}");

                var bottomPos = new Point();
                bottomPos.X = param.PositionX;
                bottomPos.Y = param.PositionY;
                // centerTips refers to the same Point object as bottomPos.
                var centerTips = bottomPos;

                // The first point of the returned list is where X/Y go before the tips are
                // lowered; the remaining points form the coating path when pathMode is above 0.
                var testPointList = GetMovePoint(pathMode, centerTips, param.RunSpeed,
                             param.StartSpeed, param.MaxSpeed, param.MaxSpeed);

                #region 坐标范围检查

                // Every position the X, Y and first selected tip axis will reach is checked before
                // any motion: the tip-group center, the safe height, the sensor corner when a
                // measurement will run, and the min/max X and Y of the path.
                var testAxisPos = new List<AxisPos>();       //  包含的坐标轴
                testAxisPos.Add(new AxisPos(axisSet.Xaios, param.PositionX));
                testAxisPos.Add(new AxisPos(axisSet.Yaios, param.PositionY));
                testAxisPos.Add(new AxisPos(axisSet.Tool[param.Tips[0] - 1], param.SafeHeight));
                if (param.NeedMeasure && (param.Remeasure || !globalCultureDistanceMap.ContainsKey(param.CultureKey)))
                {
                    testAxisPos.Add(new AxisPos(axisSet.Xaios, bottomLeftCorner.X));
                    testAxisPos.Add(new AxisPos(axisSet.Yaios, bottomLeftCorner.Y));
                }
                testAxisPos.Add(new AxisPos(axisSet.Xaios, testPointList.Max(A => A.X)));
                testAxisPos.Add(new AxisPos(axisSet.Xaios, testPointList.Min(A => A.X)));
                testAxisPos.Add(new AxisPos(axisSet.Yaios, testPointList.Max(A => A.Y)));
                testAxisPos.Add(new AxisPos(axisSet.Yaios, testPointList.Min(A => A.Y)));

                if (!CheckAxisPosIsInRange(testAxisPos, ret, out ret)) return ret;

                #endregion

                List<string> tipMounArms;
                // Tips are mapped to their tool axes; both the call result and tipsMount must be
                // true, otherwise the returned axis names are listed in the alarm. The same check
                // repeats after coating.
                bool ok = _tipsComp.CheckTipMound(param.Tips.Select(A => axisSet.Tool[A - 1]), true, out tipsMount, out tipMounArms);
                if (!ok || !tipsMount)
                {
                    ret.AlarmInfo = "【针头装配异常】" + "夹爪状态异常，请检查：" + string.Join(",", tipMounArms);
                    return ret;
                }

                #region 其他响应

                // The task only polls every 10 ms until the token is cancelled in finally, where
                // it is then waited on.
                idleTask = Task.Factory.StartNew(() =>
                {
                    while (!cancellation.IsCancellationRequested)
                    {
                        Thread.Sleep(10);
                    }
                }, cancellation.Token);

                #endregion

                // This is a deferred query, so it is evaluated again each time it is used for a
                // tip move or counted.
                var tipAxisNames = param.Tips.Select(A => _axesComp[axisSet.Tool[A - 1]] as HXAxis).Select(A => A.Name);

                // 移动到安全点
                var axisList = axisSet.Tool.Select(A => _axesComp[A] as HXAxis).ToList();       //  获取对应轴列表

                // All tool axes of the arm are checked, not only the selected tips; those whose
                // position exceeds SafeHeight are moved to SafeHeight in one synchronous call.
                var safeMoveAxis = axisList.FindAll(A => A.CurrentPosValue > param.SafeHeight);
                if (safeMoveAxis.Count > 0)
                {
                    SetCurrentMoveAxisNames(safeMoveAxis.Select(A => A.Name), true);
                    ok = _axesComp.MoveAbsSingleSync(safeMoveAxis.Select(A => A.Name), Enumerable.Repeat(param.SafeHeight, safeMoveAxis.Count).ToArray(), 100, true, 60);
                    if (!ok)
                    {
                        ret.AlarmInfo = "【机械手运动异常】上模组回退安全点指令发送失败！";        // 模组运动指令异常	
                        return ret;
                    }
                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                }

                if (Model == ModelType.X1 || Model == ModelType.Choice)
                {
                    // First throws if the configured axis name is missing, which ends in the catch
                    // block. The gripper height is read once here, before any later move, and
                    // compared further down.
                    var fixedHeightGripper = _grippersComp.Axes.First(A => A.Name == axisSet.GripperHeightAxis);
                    var gripperFixCurrentPositon = fixedHeightGripper.CurrentPosValue;
                    var Z3Position = _axesComp.Axes.First(A => A.Name == axisSet.Z3Axis).CurrentPosValue;
                    // Z3 is returned to 0 only when it sits more than 0.01 above 0.
                    if (Z3Position > 0 && Math.Abs(Z3Position) > 0.01)          // 判断Z3轴高度
                    {
                        SetCurrentMoveAxisNames(new[] { axisSet.Z3Axis }, true);
                        ok = _axesComp.MoveAbsSingleSync(axisSet.Z3Axis, 0f, 100, true, 60);
                        if (!ok)
                        {
                            ret.AlarmInfo = "【机械手运动异常】上模组回退到安全点指令发送失败！";        // 模组运动指令异常	
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }

                    var qzjH = _axesComp.Axes.First(A => A.Name == axisSet.Z1Axis).CurrentPosValue;       // 当前安全高度
                    var blenderInstance = _grippersComp[axisSet.GripperId];

                    // The whole gripper/Z1 safety block runs only when PositionX lies past the
                    // gripper's SafeAreaX.
                    if (param.PositionX > blenderInstance.SafeAreaX)
                    {
                        // When isGriped is false and the gripper reports an object in hand, the
                        // gripper axis is returned to 0 if it is more than 0.1 away from it.
                        if (!isGriped)
                        {
                            ok = _grippersComp.CheckObjectInHand(axisSet.GripperId, false, out var inHand, true);      // 没有动作时才执行检查
                            if (ok & inHand)
                            {
                                var fixedGripper = _grippersComp.Axes.First(A => A.Name == axisSet.GripperAxisName);
                                var fixedGripperPosition = fixedGripper.CurrentPosValue;
                                if (Math.Abs(fixedGripperPosition) > 0.1)       // 判断夹爪当前是否为0
                                {
                                    SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperAxisName }, true);
                                    ok = _grippersComp.GripperAction(axisSet.GripperId, 0f, 100, 30f, 10);
                                    if (!ok)
                                    {
                                        ret.AlarmInfo = "【机械手Z高度不安全】：夹爪归位失败！";            // 涂胶高度不安全
                                        return ret;
                                    }
                                    if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                                }

                            }
                        }

                        // Z1 is moved to SafeZ only when it differs by more than 0.01; its
                        // position was read before the Z3 and gripper moves.
                        if (Math.Abs(qzjH - blenderInstance.SafeZ) > 0.01)
                        {
                            SetCurrentMoveAxisNames(new[] { axisSet.Z1Axis }, true);
                            ok = _axesComp.MoveAbsSingleSync(axisSet.Z1Axis, blenderInstance.SafeZ, 100, true, 60);
                            if (!ok)
                            {
                                ret.AlarmInfo = "【机械手Z高度不安全】指令发送失败！";            // 涂胶高度不安全
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }

                        // Uses the gripper height read at the start of this block; a difference
                        // above 0.1 moves it to SafeGripperHeight.
                        if (Math.Abs(gripperFixCurrentPositon - blenderInstance.SafeGripperHeight) > 0.1)
                        {
                            SetCurrentMoveAxisNamesOfGripper(new[] { axisSet.GripperHeightAxis }, true);
                            ok = _grippersComp.GripperAction(axisSet.GripperId, blenderInstance.SafeGripperHeight, 100, 0f, 60);
                            if (!ok)
                            {
                                ret.AlarmInfo = "【机械手Z高度不安全】夹爪高度指令发送失败！";
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }
                    }
                }


                if (param.NeedMeasure)
                {
                    // 对镜头
                    var height = 124f;
                    // height and lengh place the measuring grid relative to the culture center:
                    // with reverse true, the grid reference is culture.X + height / 2 and
                    // culture.Y - lengh / 2, that is, 62 and 41 from the center.
                    var lengh = 82f;


                    // Measurements are cached per CultureKey. A new measurement runs only when
                    // Remeasure is set or no entry exists yet. The readings are collected in a new
                    // map, which replaces the entry only after every read and the flatness check
                    // have passed.
                    if (param.Remeasure || !globalCultureDistanceMap.ContainsKey(param.CultureKey))
                    {
                        var measuredMap = new Dictionary<Point, float>();
                        // GetMeasurePoint returns the grid points in local coordinates, and each
                        // is logged before any motion.
                        var allCultureList = GetMeasurePoint(distanceMeasure.Width, distanceMeasure.Height, distanceMeasure.Spacing, distanceMeasure.mode, height, lengh);
                        allCultureList.ForEach(A => WriteLog($"识别坐标{A.X},{A.Y}"));
                        // Converts local grid points to machine coordinates. With reverse true,
                        // culturedzu = culture.X + 62 + XOffset and local X is negated: culture.X
                        // 200 with XOffset 10 gives 272, so a point at local X 20 is measured at X
                        // 252. BottomYzu with culture.Y 100 and YOffset 5 is 64, so local Y 10 is
                        // measured at 74.
                        float culturedzu = culture.X - (reverse ? -1f : 1f) * height / 2f + distanceMeasure.XOffset;
                        float BottomYzu = culture.Y - lengh / 2f + distanceMeasure.YOffset;
                        for (int i = 0; i < allCultureList.Count; i++)
                        {
                            SetCurrentMoveAxisNames(new[] { axisSet.Xaios, axisSet.Yaios }, true);

                            ok = _axesComp.MoveAbsDoubleSync(axisSet.Xaios, axisSet.Yaios, (reverse ? -1f : 1f) * allCultureList[i].X + culturedzu, allCultureList[i].Y + BottomYzu, 100, true);
                            if (!ok)
                            {
                                ret.AlarmInfo = "【对镜头】上模组移动指令异常标准！";        // 模组运动指令异常	
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                            float distance = 0;
                            // A failed read aborts, and so does a reading above TestCenterZ,
                            // before it is stored.
                            ok = _distaneMeasuresComp.GetDistance(distanceMeasureId, ref distance, 5);
                            if (!ok)
                            {
                                ret.AlarmInfo = "【对镜头】高度传感器获取值异常！";        // 高度传感器异常
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                            if (distance > distanceMeasure.TestCenterZ)
                            {
                                ret.AlarmInfo = "【对镜头】识别执行中止失败！";
                                return ret;
                            }
                            // Readings are keyed by the local grid point, the same coordinates
                            // used for the nearest-point search below.
                            measuredMap[allCultureList[i]] = distance;
                        }

                        // Average, Min and Max throw on an empty map, so a grid with no points
                        // ends in the catch block. The spread is max minus min: readings 3.00,
                        // 3.20 and 3.05 give 0.20, which fails against an AllowableError of 0.1.
                        float dsingleAve = measuredMap.Values.Average();
                        var dsingleMin = measuredMap.Values.Min();
                        var dsingleMax = measuredMap.Values.Max();
                        var dsingle = dsingleMax - dsingleMin;
                        WriteLog(string.Format("各点高度值{0}平均高度为{1}，最小高度{2}，最大高度{3}，高差为{4}",
                            JsonConvert.SerializeObject(measuredMap.Values), dsingleAve, dsingleMin, dsingleMax, dsingle));

                        if (dsingle > distanceMeasure.AllowableError)
                        {
                            ret.AlarmInfo = "【对镜头】校准失败！";        // 对焦失败						
                            return ret;
                        }
                        // Reached only after all readings and the spread check pass; a failed
                        // measurement leaves any earlier entry for the key in place.
                        globalCultureDistanceMap[param.CultureKey] = measuredMap;
                    }

                    var culturePoint = new Point();       // 识别坐标修正
                    // Maps the saved target X/Y into the grid's local coordinates using the same
                    // reference as above: culture (200, 100) with target (210, 120) gives X = 200
                    // + 62 - 210 = 52 and Y = 120 - 100 + 41 = 61. The sensor offsets are not part
                    // of this mapping.
                    culturePoint.X = (reverse ? -1f : 1f) * (X - (culture.X - (reverse ? -1f : 1f) * height / 2f));
                    culturePoint.Y = Y - (culture.Y - lengh / 2f);

                    var tempPositions = new Point[param.Tips.Length];

                    var tempPostures = new float[param.Tips.Length];

                    // Each tip is placed 18 per tool number from the first tip in local X, then
                    // takes the height of the nearest grid point by Euclidean distance rounded to
                    // three decimals; the strict less-than keeps the first of equally near points
                    // in key order.
                    for (int i = 0; i < param.Tips.Length; i++)
                    {
                        var position = new Point();
                        position.X = (param.Tips[i] - param.Tips[0]) * 18f + culturePoint.X;
                        position.Y = culturePoint.Y;
                        tempPositions[i] = position;

                        var minDis = float.MaxValue;
                        float dis = 0;
                        // The keys may come from a measurement made in an earlier call when
                        // Remeasure was false.
                        var keys = globalCultureDistanceMap[param.CultureKey].Keys.ToArray();
                        Point key = keys[0], desKey = null;

                        // inRange is the one-based position of the chosen key and is used only in
                        // the log line.
                        int inRange = 1;


                        for (int j = 0; j < keys.Length; j++)
                        {
                            desKey = keys[j];
                            dis = float.Parse(Math.Round(Math.Sqrt(Math.Pow(tempPositions[i].X - desKey.X, 2) + Math.Pow(tempPositions[i].Y - desKey.Y, 2)), 3).ToString());
                            if (dis < minDis)
                            {
                                minDis = dis;
                                key = desKey;
                                inRange = j + 1;
                            }
                        }

                        tempPostures[i] = globalCultureDistanceMap[param.CultureKey][key];
                        WriteLog(string.Format("使用{0}针头，采用第{1}点{2}的值，高度值{3}", param.Tips[i], inRange, JsonConvert.SerializeObject(key), tempPostures[i]));
                    }

                    // Each tip height becomes its reading minus
                    // ReducedHeightOfTheTipRelativeToTheMeasuringPoint minus CoatingHeight: a
                    // reading of 40 with a reduction of 5 and a CoatingHeight of 2 gives 33.
                    measureStart = new Point3D(0, 0, -distanceMeasure.ReducedHeightOfTheTipRelativeToTheMeasuringPoint, 0);
                    tipsMountPosition = param.Tips.Select(A => new Point3D(measureStart.X, measureStart.Y, measureStart.Z, A)).ToArray();
                    for (int i = 0; i < tipsMountPosition.Length; i++)
                    {
                        param.TipHeights[i] = tempPostures[i] + tipsMountPosition[i].Z - param.CoatingHeight;
                    }
                    WriteLog($"针头识别自适应调整Z升降轴高度{JsonConvert.SerializeObject(param)}");
                }

                // Only the largest tip height is checked, against the range of the arm's first
                // tool axis.
                testAxisPos = new List<AxisPos>();       //  包含的坐标轴
                testAxisPos.Add(new AxisPos(axisSet.Tool[0], param.TipHeights.Max()));        // 升降轴
                if (!CheckAxisPosIsInRange(testAxisPos, ret, out ret)) return ret;

                SetCurrentMoveAxisNames(new[] { axisSet.Xaios, axisSet.Yaios }, true);                    // 设置模组运动凭状态
                // X/Y reach the path start at speed 100 before the tips are lowered.
                ok = _axesComp.MoveAbsDoubleSync(axisSet.Xaios, axisSet.Yaios, testPointList[0].X, testPointList[0].Y, 100, true);
                if (!ok)
                {
                    ret.AlarmInfo = "【机械手运动异常】上模组移动到起始点指令发送失败！";        // 模组运动指令异常	
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                SetCurrentMoveAxisNames(tipAxisNames, true);             // 针头升到最高位
                // The tips approach 10 above their target heights at full speed; the second move
                // covers the last 10 at speed 30.
                ok = _axesComp.MoveAbsSingleSync(tipAxisNames, param.TipHeights.Select(A => A - 10f).ToArray(), 100, true, 60);
                if (!ok)
                {
                    ret.AlarmInfo = "【机械手运动异常】针头升降轴移动到扎胶高度指令发送失败！";        // 模组运动指令异常	
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;


                ok = _axesComp.MoveAbsSingleSync(tipAxisNames, param.TipHeights, 30, true, 60);             // 针头降到扎胶高度
                if (!ok)
                {
                    ret.AlarmInfo = "【机械手运动异常】针头升降轴移动到扎胶高度指令发送失败！";        // 模组运动指令异常	
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // pathMode 0 skips the X/Y path, so the tips are lowered and raised at the start
                // point only; otherwise the start point, already reached, is removed from the
                // list.
                if (pathMode > 0)
                {
                    testPointList.Remove(testPointList[0]);

                    SetCurrentMoveAxisNames(new[] { axisSet.Xaios, axisSet.Yaios }, true);                    // 设置模组运动凭状态
                    // CoatingSpeed is truncated to int, and 0 falls back to 30: 12.7 gives 12,
                    // while 0.5 truncates to 0 and so gives 30.
                    var speed = (int)param.CoatingSpeed == 0 ? 30 : (int)param.CoatingSpeed;
                    // Merged mode sets X as the major axis and calls MoveAbsDoubleSync for each
                    // point with positions only. After a 300 ms pause it checks that both axes
                    // have stopped and turns merging off; the interrupt check runs once, after the
                    // whole path, and any earlier failure turns merging off before returning.
                    if (coatingByRight)
                    {
                        // 轴是否合并运动
                        var mergeAxis = new[] { axisSet.Xaios, axisSet.Yaios };
                        ok = _axesComp.SetMerge(mergeAxis, true);                                                 // 设置合并运动
                        ok &= _axesComp.SetMergeMajorAxis(axisSet.Xaios, 2, speed, 15f, 45, 0.5f, 0.5f);     // 设置合并运动的主控轴
                        foreach (var axis in mergeAxis) ok &= _axesComp.SetMoveSpeed(axis, speed);
                        if (!ok)
                        {
                            _axesComp.SetMerge(mergeAxis, false);
                            ret.AlarmInfo = "【机械手运动异常】上模组移动到起始点指令发送失败！";        // 模组运动指令异常
                            return ret;
                        }
                        foreach (var pos in testPointList)
                        {
                            ok = _axesComp.MoveAbsDoubleSync(axisSet.Xaios, axisSet.Yaios, pos.X, pos.Y);
                            if (!ok)
                            {
                                _axesComp.SetMerge(mergeAxis, false);
                                ret.AlarmInfo = "【机械手运动异常】上模组移动到起始点指令发送失败！";        // 模组运动指令异常
                                return ret;
                            }
                        }
                        Thread.Sleep(300);
                        bool isBusy = false;
                        var tempAxis = mergeAxis.Select(A => _axesComp[A] as HXAxis).ToArray();
                        ok &= _axesComp.IsMoveStop(tempAxis, out isBusy, 100, 500, true);
                        ok &= _axesComp.SetMerge(new[] { axisSet.Xaios, axisSet.Yaios }, false);  // 取消合并运动
                        // Non-short-circuit OR: this fails when any merge call or the stop check
                        // failed, or when the axes still report busy.
                        if (!ok | isBusy)
                        {
                            ret.AlarmInfo = "【机械手运动异常】上模组移动到起始点指令发送失败！";        // 模组运动指令异常
                            return ret;
                        }
                        if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                    }
                    else
                    {
                        // Point-by-point mode moves to each point at the coating speed and checks
                        // for an interrupt after every point.
                        foreach (var pos in testPointList)
                        {
                            ok = _axesComp.MoveAbsDoubleSync(axisSet.Xaios, axisSet.Yaios, pos.X, pos.Y, speed, true);
                            if (!ok)
                            {
                                ret.AlarmInfo = "【机械手运动异常】上模组移动到起始点指令发送失败！";        // 模组运动指令异常
                                return ret;
                            }
                            if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;
                        }
                    }
                }

                // Tips return to SafeHeight at speed 100 whichever path branch ran.
                SetCurrentMoveAxisNames(tipAxisNames, true);             // 提升针头
                ok = _axesComp.MoveAbsSingleSync(tipAxisNames, Enumerable.Repeat(param.SafeHeight, tipAxisNames.Count()).ToArray(), 100, true, 60);
                if (!ok)
                {
                    ret.AlarmInfo = "【机械手运动异常】上模组回退安全点指令发送失败！";          // 模组运动指令异常	
                    return ret;
                }
                if (!CheckAndResponseInterruptSignal(ret, out ret)) return ret;

                // The same mount check as before motion, repeated after coating and lifting.
                ok = _tipsComp.CheckTipMound(param.Tips.Select(A => axisSet.Tool[A - 1]), true, out tipsMount, out tipMounArms);
                if (!ok || !tipsMount)
                {
                    ret.AlarmInfo = "【针头装配异常】" + "夹爪状态异常，请检查：" + string.Join(",", tipMounArms);
                    return ret;
                }

                ret.Result = ResultType.Success;
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception, including parse and lookup failures, is reported as its full text
                // while Result stays Fail.
                ret.AlarmInfo = ex.ToString();
                return ret;
            }
            finally
            {
                // Runs on every exit: the cancel ends the polling loop and the wait lets it
                // finish. Exceptions from the wait, such as a task cancelled before it started,
                // are ignored.
                cancellation.Cancel();

                try
                {
                    if (idleTask != null) idleTask.Wait();
                }
                catch (Exception)
                { }

                // The result is logged after the helper task has stopped, for success, alarm and
                // exception alike.
                WriteLog($"点胶结果:{JsonConvert.SerializeObject(ret)}");
            }
        }

        #endregion
    }
}
