/*
 * Moves one arm through a tip pick cycle and reports the outcome as an HxResult whose Result stays
 * Fail unless every step passes. It checks connection, initialisation, homing, emergency stop,
 * arm, hole count, Z offset, axis ranges and the tip box first. It then lifts Z and returns R1 to
 * zero if needed, and when Is_Head is set it recomputes Z from a dish measurement. The arm moves
 * over XY, lowers Z, optionally nudges by the arm offsets, lifts again and re-checks the tip box.
 * A background task runs alongside the moves and is always stopped and awaited in the finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineLite200
    {
        /// <summary>
        /// 夹取吸头的移动
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Choice(ChoiceMParam param)
        {
            SetLanguage();
            HxResult result = new HxResult()
            {
                Information = LanguageInfo.成功.ToString(),
                Result = ResultType.Fail
            };
            bool success = false;
            bool checkTipMoundFlag = false;
            Task reSetTask = null;

            CancellationTokenSource cts = new CancellationTokenSource();
            // Cleared so that an interrupt value left by an earlier call is not carried into this
            // one.
            currentInterruptCammand = InterruptCammand.None;

            string param_str = param.ToString();
            WriteLog("Choice：" + param_str);
            // Parsing the logged JSON back gives the method its own instance to work on, so later
            // changes such as the recomputed Z apply to that instance.
            param = JsonConvert.DeserializeObject<ChoiceMParam>(param_str);
            try
            {
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = LanguageInfo.当前模块未初始化.ToString();
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = LanguageInfo.当前模块未回机械原点.ToString();
                    return result;
                }

                if (isEMGStop)
                {
                    result.AlarmInfo = LanguageInfo.当前模块处于急停状态.ToString();
                    return result;
                }

                // arm_id is the 1-based position of Arm_Id in ArmIds; for ArmIds [A, B] and Arm_Id
                // B it is 2, and an unknown id gives 0.
                int arm_id = ArmIds.FindIndex(_ => _ == param.Arm_Id) + 1;
                var armAxes = _axesComp.Arms[arm_id];
                if (armAxes == null || arm_id > ArmNum)
                {
                    result.AlarmInfo = LanguageInfo.参数错误请检查.ToString();
                    return result;
                }

                //当前孔排需要大于 0 不能大于最大的孔排数
                if (param.PitchHoleCount < 1 || param.PitchHoleCount > 8)
                {
                    result.AlarmInfo = LanguageInfo.当前孔排数量超出可用范围.ToString();
                    return result;
                }

                // This is true only when Z_OffSet is negative, so negative lift offsets are
                // rejected (Z 40, offset -5 gives 45 > 40).
                if (param.Z - param.Z_OffSet > param.Z)
                {
                    result.AlarmInfo = LanguageInfo.当前Z轴数值超出可用范围.ToString();
                    return result;
                }

                if (param.Z_OffSet == 0)
                {
                    // The alarm joins two messages with a comma, while Result is still Fail.
                    result.AlarmInfo = $"{LanguageInfo.Has_the_tip_been_placed_or_whether_the_tip_sensor_signal_is_abnormal.ToString()}," + $"{LanguageInfo.成功.ToString()}";
                    return result;
                }

                List<AxisPos> axisPoses = new List<AxisPos>();
                axisPoses.Add(new AxisPos(armAxes.YAxisName, param.Y - param.Y_OffSet));
                axisPoses.Add(new AxisPos(armAxes.XAxisName, param.X - param.X_OffSet));
                axisPoses.Add(new AxisPos(armAxes.ZAxisName, param.Z));
                axisPoses.Add(new AxisPos(armAxes.ZAxisName, param.Z - param.Z_OffSet));
                // The two Z entries cover both the descent height Z and the lift height Z -
                // Z_OffSet, with the caller's Z as given at this point.
                if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }

                // The tip box must pass before any motion: both the call's success and the flag it
                // sets through ref must be true.
                success = this._tipsComp.CheckTipMound(armAxes.XAxisName, true, ref checkTipMoundFlag);
                if (!success || !checkTipMoundFlag)
                {
                    result.AlarmInfo = LanguageInfo.吸头盒检测异常.ToString();
                    result.Result = ResultType.Fail;
                    return result;
                }

                // Started before the first move with the token of cts; the finally block signals
                // cts and waits for this task on every exit path after this point.
                reSetTask = Task.Factory.StartNew(驱动复位, cts.Token);

                SetCurrentMoveAxisNames(new string[] { armAxes.ZAxisName }, true);

                // First throws if no axis has this name; the catch block then turns the exception
                // into the alarm text.
                HXAxis zAxis = _axesComp.Axes.First(_ => _.AxisName == armAxes.ZAxisName);

                //检查 Z轴是否安全
                var currentZ = GetCurrentPhysicalPositionbyAxisName(zAxis);
                // Z is lifted to Z - Z_OffSet only when it is above that height by more than 0.01;
                // for current 50, Z 40 and offset 10 the target is 30, so Z moves.
                if (currentZ > param.Z - param.Z_OffSet && Math.Abs(currentZ - (param.Z - param.Z_OffSet)) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxes.ZAxisName }, true);
                    success = _axesComp.MoveAbsolute(armAxes.ZAxisName, param.Z - param.Z_OffSet, 100, true, 60);
                    if (!success)
                    {

                        result.AlarmInfo = LanguageInfo.Z轴移动出现异常.ToString();
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                //检查 R1轴是否安全
                HXAxis r1Axis = _axesComp.Axes.First(_ => _.AxisName == armAxes.R1AxisName);
                float currentR1 = GetCurrentPhysicalPositionbyAxisName(r1Axis);
                // R1 is driven back to 0 only when it sits above 0.01; zero or negative positions
                // are left as they are.
                if (currentR1 > 0 && Math.Abs(currentR1) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { armAxes.R1AxisName }, true);
                    success = _axesComp.MoveAbsolute(armAxes.R1AxisName, 0, 100, true, 60);
                    if (!success)
                    {
                        result.AlarmInfo = LanguageInfo.R1轴移动出现异常.ToString();
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }

                if (param.Is_Head)
                {
                    // Both distances are reset first, so a failed lookup below leaves them at 0
                    // rather than at a value from an earlier call.
                    globalCultureDishDistance = 0;
                    localCultureDishDistance = 0;
                    // The map is keyed by the hole count as text, so PitchHoleCount 8 needs the
                    // key "8".
                    if (!globalCultureDistanceMap.ContainsKey(param.PitchHoleCount.ToString()))
                    {
                        result.AlarmInfo = LanguageInfo.当前没有找到与当前孔排相匹配的液面检测数据.ToString() + param.PitchHoleCount.ToString();
                        return result;
                    }
                    var distaMeasureName = "培养皿检测";
                    var distaMeasure = _distaneMeasuresComp.Measures.Get(distaMeasureName);
                    if (distaMeasure == null)
                    {
                        result.AlarmInfo = LanguageInfo.当前连接缺少培养皿液面高度检测所必需的配置.ToString();
                        return result;
                    }
                    // The largest value stored for this hole count is used as the dish distance.
                    globalCultureDishDistance = globalCultureDistanceMap[param.PitchHoleCount.ToString()].Values.Max();
                    localCultureDishDistance = globalCultureDishDistance;
                    WriteLog(LanguageInfo.底物距离计算 + $"：{globalCultureDishDistance}");
                    // For a distance of 120, a DistanceOutput of 20.5 and Z_OffSet 10, Z becomes
                    // 89.5 and the lift height becomes 79.5.
                    param.Z = localCultureDishDistance - (float)distaMeasure.DistanceOutput - param.Z_OffSet;
                    WriteLog(LanguageInfo.执行完培养皿探测.ToString() + param.ToString());
                }

                // Z may have been recomputed from the dish measurement, so both the descent height
                // Z and the lift height Z - Z_OffSet are range-checked again before any XY move.
                axisPoses = new List<AxisPos>();

                axisPoses.Add(new AxisPos(armAxes.ZAxisName, param.Z));
                axisPoses.Add(new AxisPos(armAxes.ZAxisName, param.Z - param.Z_OffSet));
                if (!CheckAxisPosIsInRange(axisPoses, result, out result))
                {
                    return result;
                }

                SetCurrentMoveAxisNames(new string[] { armAxes.YAxisName, armAxes.XAxisName }, true);
                // XY travel happens only after Z is at or below the lift height and R1 is not
                // above zero.
                success = _axesComp.MoveAbsolute(armAxes.YAxisName, armAxes.XAxisName,
                    param.Y - param.Y_OffSet,
                    param.X - param.X_OffSet
                    , 100
                    , true);
                if (!success)
                {
                    result.AlarmInfo = LanguageInfo.底物XY平面移动出现异常.ToString();
                    result.Result = ResultType.Fail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                SetCurrentMoveAxisNames(new string[] { armAxes.ZAxisName }, true);
                // Lowers to Z, either as passed in or as recomputed in the Is_Head branch.
                success = _axesComp.MoveAbsolute(armAxes.ZAxisName, param.Z, 100, true, 60);
                if (!success)
                {
                    result.AlarmInfo = LanguageInfo.Z轴下降出现异常.ToString();
                    result.Result = ResultType.Fail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }

                // The correcting move runs at speed 30 and only when at least one arm offset is
                // positive; offsets that are zero or negative cause no XY move.
                if (param.Arm_OffSet_Y > 0 || param.Arm_OffSet_X > 0)
                {
                    // KpIDAction is called with the converted arm id in both branches; here it
                    // comes before the correcting move.
                    KpIDAction(ConvertToArmID(param.Arm_Id));
                    SetCurrentMoveAxisNames(new string[] { armAxes.YAxisName, armAxes.XAxisName }, true);
                    success = _axesComp.MoveAbsolute(armAxes.YAxisName, armAxes.XAxisName,
                        param.Y - param.Y_OffSet + param.Arm_OffSet_Y,
                        param.X - param.X_OffSet + param.Arm_OffSet_X
                        , 30
                        , true);
                    if (!success)
                    {
                        result.AlarmInfo = LanguageInfo.执行完清理误差出现异常.ToString();
                        result.Result = ResultType.Fail;
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                else
                {
                    KpIDAction(ConvertToArmID(param.Arm_Id));
                }

                SetCurrentMoveAxisNames(new string[] { armAxes.ZAxisName }, true);
                // Lifts back to Z - Z_OffSet before the final tip box check.
                success = _axesComp.MoveAbsolute(armAxes.ZAxisName, param.Z - param.Z_OffSet, 100, true, 60);
                if (!success)
                {
                    result.AlarmInfo = LanguageInfo.Z轴移动出现异常.ToString();
                    result.Result = ResultType.Fail;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
                // The same flag variable is passed again, so the value left by the first check is
                // what this call sees on entry.
                success = _tipsComp.CheckTipMound(armAxes.XAxisName, true, ref checkTipMoundFlag);
                if (!success || !checkTipMoundFlag)
                {
                    result.AlarmInfo = LanguageInfo.吸头盒检测异常.ToString();
                    result.Result = ResultType.Fail;
                    return result;
                }
                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text becomes the alarm, and Result keeps whatever the current
                // result object holds.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including the early returns made before the background task
                // exists, in which case only the signal is sent.
                ExitWaitResponseSignal(cts);
                try
                {
                    if (reSetTask != null)
                    {
                        // Any exception from waiting is swallowed so that the final log line is
                        // still written.
                        Task.WaitAny(reSetTask);
                    }
                }
                catch (Exception)
                {
                }
                // Logs the final result for every path, whether it succeeded, failed early or
                // threw.
                WriteLog(LanguageInfo.移动完成.ToString() + result.ToString());
            }
        }
    }
}
