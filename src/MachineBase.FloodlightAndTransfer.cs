/*
 * Switches a board backlight output and dispatches material-transport actions, reporting both
 * through an HxResult. Floodlight picks one of two controller components by Model, checks that it
 * exists and is connected, then sets a single output. It logs the request on entry and the outcome
 * in a finally block. Transfer rejects the Lite model, then routes param.Type 1 to HandSwing and 2
 * to HandUpOrDown.
 */
#region

using System;
using DriverLibrary;
using DriverManager;

#endregion

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        ///     板卡背光
        /// </summary>
        /// <param name="status">状态</param>
        /// <param name="id">背光ID</param>
        /// <returns></returns>
        public virtual HxResult Floodlight(int status, int id = 1)
        {
            SetLanguage();
            // Result starts as Fail, so every early return reports failure; only the end of the
            // try block sets Success.
            var result = new HxResult
            {
                Information = HxResources.GetText("BoardLighting") + status +
                              HxResources.GetText("FloodlightId") + id,
                Result = ResultType.Fail
            };

            LogManager.WriteAlarm(string.Format("Set floodlight {0}", status));

            try
            {
                // Lite_Choice and T200 address the backlight through _axesComp by a named output,
                // while every other model uses output index 1 on _supportsComp.
                if ((Model == ModelType.Lite_Choice) || (Model == ModelType.T200))
                {
                    if (_axesComp == null)
                    {
                        result.AlarmInfo = HxResources.GetText("MotionControlBoardObjectisNull");
                        return result;
                    }
                    if ((_axesComp != null && !_axesComp.IsConnected))
                    {
                        // The combined Operation and Message802 text is used as the format string,
                        // with the board's CardName filling its placeholder.
                        result.AlarmInfo = string.Format(HxResources.GetText("Operation") +
                                                         HxResources.GetText("Message802"),
                            _axesComp.CardName);
                        return result;
                    }
                    bool state;
                    // Only 0 switches the output off; any other value, such as 2 or -1, switches
                    // it on.
                    if (status == 0)
                        state = _axesComp.SetOutport(HxResources.GetText("BackLight"), false);
                    else
                    {
                        state = _axesComp.SetOutport(HxResources.GetText("BackLight"), true);
                    }
                    // A false return from SetOutport becomes an OperationFailed alarm, and Result
                    // stays Fail.
                    if (!state)
                    {
                        result.AlarmInfo = HxResources.GetText("OperationFailed");
                        return result;
                    }
                }
                else
                {
                    if (_supportsComp == null)
                    {
                        result.AlarmInfo = HxResources.GetText("MotionControlBoardObjectisNull");
                        return result;
                    }
                    if ((_supportsComp != null && !_supportsComp.IsConnected))
                    {
                        result.AlarmInfo = string.Format(HxResources.GetText("Operation") +
                                                         HxResources.GetText("Message802"),
                            _supportsComp.CardName);
                        return result;
                    }
                    bool state;
                    // The same on/off rule as the other branch applies here: only status 0 turns
                    // output 1 off.
                    if (status == 0)
                        state = _supportsComp.SetOutport(1, false);
                    else
                    {
                        state = _supportsComp.SetOutport(1, true);
                    }
                    if (!state)
                    {
                        result.AlarmInfo = HxResources.GetText("OperationFailed");
                        return result;
                    }
                }

                result.Result = ResultType.Success;
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions from the component calls are caught and not rethrown, so callers get
                // a Fail result whose AlarmInfo holds the full exception text.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // Runs on every exit, including early returns and the catch path, so each call
                // logs its final result once.
                LogManager.WriteAlarm(
                    HxResources.GetText("BoardLighting") + @" > result: " + GetLogMessage(result)
                );
            }
        }

        /// <summary>
        ///     物料运送动作
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>操作结果</returns>
        public virtual HxResult Transfer(GripTransportMParam param)
        {
            // An unrecognized Type falls through and returns this Fail result.
            var result = new HxResult
            {
                Result = ResultType.Fail
            };

            // The Lite check comes before param is read, so for that model param is never
            // dereferenced.
            if (Model == ModelType.Lite)
            {
                result.AlarmInfo = HxResources.GetText("DuslyTypeMismatch");
                return result;
            }

            var type = param.Type;
            if (type == 1)
            {
                // Type 1 is refused while isGriped is set; type 2 has no such check.
                if (isGriped)
                {
                    result.AlarmInfo = HxResources.GetText("MachineTypeMismatch");
                    return result;
                }
                // The HandSwing result replaces the local Fail result entirely, including its
                // AlarmInfo.
                result = HandSwing(param);
                return result;
            }

            if (type == 2)
            {
                result = HandUpOrDown(param);
                return result;
            }

            result.AlarmInfo = HxResources.GetText("ParameterError");
            return result;
        }
    }
}
