/*
 * Homes the Z axes of one arm, mapping the caller's arm id to a 1-based position in ArmIds, and
 * returns an HxResult that starts as a failure and becomes a success only at the very end. After
 * the connection, initialization and emergency-stop checks, it raises an interrupt, releases any
 * pending home move and homes the tip Z axes. Positions 1 and 2 stop there. Higher positions then
 * drop mounted tips, move the Psc pin, home the two tip axes one at a time, and reset and
 * re-initialize the Psc gripper before a final pin move. Each motion is followed by
 * CheckAndResponseInterruptSignal, which can replace the result and end the sequence early, and
 * every exit is logged from the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Timers;
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        #region  各模组初始化回Home点与归位

        /// <summary>
        /// 归位Z轴.
        /// </summary>
        /// <param name="armId">The arm id.</param>
        /// <returns>动作是否成功与报警信息.</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public override HxResult HomeZ(int armId)
        {
            SetLanguage();
            // Result starts as Fail, so every early return and the catch path report failure
            // without setting it again. Information is built from the caller's id, before that id
            // is remapped below.
            var result = new HxResult { Information = LibraryLocalization.GetText(549, armId), Result = ResultType.Fail };
            //Start-preProcess
            try
            {
                //End-preProcess
                if (!Connected) { result.AlarmInfo = GetConnectInfo(); return result; }
                // An uninitialized machine and an unknown arm both report alarm text 173.
                if (!isInitialize) { result.AlarmInfo = LibraryLocalization.GetText(173); return result; }
                if (isEMGStop) { result.AlarmInfo = LibraryLocalization.GetText(550); return result; }

                //begin-methodbody
                armId = ArmIds.FindIndex(e => e == armId) + 1;
                // FindIndex returns -1 for an id not in ArmIds, so such an id becomes position 0
                // here. From this line on, armId holds a 1-based position, not the caller's value.
                var axis = _axesComp.GetAxis(armId);
                // Positions above ArmNum are rejected even when GetAxis returns an axis.
                if (axis is null || armId > ArmNum)
                {
                    result.AlarmInfo = LibraryLocalization.GetText(173);
                    result.Result = ResultType.Fail;
                    return result;
                }

                Interrupt(3, true, 30d);
                // AxNames starts empty and is reassigned to whichever axes the current step moves,
                // so a HomeMove failure can name them in its alarm.
                string[] AxNames = new string[0];
                _axesComp.ReleaseHomeMove();
                // Only positions 1 and 2 take this branch. Every position from 3 up runs the full
                // arm C sequence with tip drop and gripper reset.
                if (armId < 3)//行程A、B自行
                {
                    if (!_tipsComp.HomeZ(AxNames = _tipsComp.GetAxisNames(axis)))
                    {
                        // The alarm keeps only the characters of text 490 up to its first
                        // non-digit. This gives an empty string if that text starts with a
                        // non-digit.
                        result.AlarmInfo = LibraryLocalization.GetText(551, new string(LibraryLocalization.GetText(490).TakeWhile(char.IsNumber).ToArray()), LibraryLocalization.GetText(552, _tipsComp.Id));
                        return result;
                    }

                    // The helper takes the current result and writes back through out, so on an
                    // interrupt the result returned is the one it produced.
                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                }
                else//行程C同时要处理Psc,psc Z轴会伤到移液管，所以一定要最后动psc的Z归位
                {
                    if (!_tipsComp.HomeZ(AxNames = _tipsComp.GetAxisNames(axis)))
                    {
                        result.AlarmInfo = LibraryLocalization.GetText(551, new string(LibraryLocalization.GetText(490).TakeWhile(char.IsNumber).ToArray()), LibraryLocalization.GetText(552, _tipsComp.Id));
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //自动丢弃存在的枪头，否则容易产生Psc单独上下运动时碰撞问题
                    bool stateMatched = false;
                    List<string> names = null;
                    // Tips are dropped whenever the mount check fails or stateMatched stays false. The
                    // names list comes back through the ref parameter and is passed straight to
                    // DropTip.
                    if (!_tipsComp.CheckTipMound(_tipsComp.GetAxisNames(axis), false, ref stateMatched, ref names) || !stateMatched)
                    {
                        // A failed drop ends the sequence before any Psc axis moves.
                        if (!_tipsComp.DropTip(names))
                        {
                            result.AlarmInfo = LibraryLocalization.GetText(553);
                            return result;
                        }

                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }

                    //先自动抬Psc的吸嘴Z轴和夹爪的C轴.
                    var pscAxis = _grippersComp.Axes.First(e => e.Enabled && _tipsComp.GetAxisNames(axis).Contains(e.Name));
                    //防止夹爪超行程，夹Psc的时候降低的Z轴
                    var pscDropZ = pscAxis.CurrentPos + 3;
                    //设置当前运动的夹爪轴Z轴
                    SetCurrentMoveAxisNamesOfGripper(new[] { _grippersComp.GetGripper(_tipsComp.GetAxisNames(axis)).Axes.First(e => e.Name == _grippersComp.Axes[0].Name).Name }, true);
                    // pscDropZ is 3 above the pin axis position read just before, so a reading of
                    // 20 gives a target of 23. The First lookup for that axis throws if no enabled
                    // gripper axis matches a tip axis name, and the catch then handles it.
                    if (!_grippersComp.PinMove(_tipsComp.GetAxisNames(axis), pscDropZ, speed: 100, Acc: 100, 10))
                    {
                        result.AlarmInfo = LibraryLocalization.GetText(551, LibraryLocalization.GetText(499), _tipsComp.GetAxisNames(axis));
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //机械手归c\a轴零点
                    AxNames = new[] { _tipsComp.GetAxisNames(axis)[0] };
                    // The two tip axes are homed separately, index 0 then index 1, each with its
                    // own interrupt check. GetAxisNames must return at least two names, or the
                    // indexing throws.
                    if (!_axesComp.HomeMove(AxNames))
                    {
                        // The alarm text removes every '[', ']', '1' and '0' character from text
                        // 490 before naming the axis.
                        result.AlarmInfo = LibraryLocalization.GetText(551, new string(LibraryLocalization.GetText(490).Where(e => !new char[] { '[', ']', '1', '0', '1', } .Contains(e)).ToArray()), LibraryLocalization.GetText(552, AxNames));
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    AxNames = new[] { _tipsComp.GetAxisNames(axis)[1] };
                    if (!_axesComp.HomeMove(AxNames))
                    {
                        result.AlarmInfo = LibraryLocalization.GetText(551, new string(LibraryLocalization.GetText(490).Where(e => !new char[] { '[', ']', '1', '0', '1', } .Contains(e)).ToArray()), LibraryLocalization.GetText(552, AxNames));
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }

                    //复位Psc夹爪
                    var pscGripperZAxis = _grippersComp.Axes.First(e => e.Enabled && e.Type == AxisType.Gripper && e.Name != pscAxis.Name || e.Name.Contains("Gripper"));
                    // The axis lookup above groups as (enabled, gripper type and not the Psc axis)
                    // or (any name containing "Gripper"), so the name match alone can select it.
                    // The cast throws if the gripper is not an HXGripper.
                    var pscGripper = (HXGripper)_grippersComp.GetGripper(_tipsComp.GetAxisNames(axis));
                    // The gripper is reset through Cx1 before Init re-initializes it at speed 60.
                    pscGripper.Cx1(isReset: true);

                    if (!_grippersComp.Init(_tipsComp.GetAxisNames(axis), speed: 60))
                    {
                        result.AlarmInfo = LibraryLocalization.GetText(330, _tipsComp.GetAxisNames(axis));
                        return result;
                    }

                    if (!CheckAndResponseInterruptSignal(result, out result))
                    {
                        return result;
                    }
                    //自动抬Psc的吸嘴Z轴和夹爪
                    SetCurrentMoveAxisNamesOfGripper(new[] { _grippersComp.GetGripper(_tipsComp.GetAxisNames(axis)).Axes.First(e => e.Name != pscAxis.Name).Name }, true);
                    //强行设置Psc夹爪高度  
                    if (!_grippersComp.PinMove(_tipsComp.GetAxisNames(axis), pscGripperZAxis.CurrentPos, speed: 100, Acc: 0, 60))
                    {
                        // The final move sends the pin to whatever position the selected gripper
                        // axis reports at this point. Its failure reuses alarm text 553 from the
                        // tip drop.
                        result.AlarmInfo = LibraryLocalization.GetText(553);
                        return result;
                    }
                }

                // Success is reached only after every step of the chosen branch has passed.
                result.Result = ResultType.Success;
                return result;
                //End-methodbody
                //Start-postProcess
            }
            catch (Exception ex)
            {
                // Any exception, including one from a First lookup or the cast, leaves Result as
                // Fail and stores the full exception text.
                result.AlarmInfo = ex.ToString();
                return result;
            }
            finally
            {
                // finally runs after every return, so each call writes exactly one log entry,
                // carrying the hash of the final ResultType value.
                Logger.Write(LibraryLocalization.GetText(554, result.Result.GetHashCode()));
            }
            //End-postProcess
        }
        #endregion

        #region  Sbs Ssh接驳相关

        #region Sbs

        #endregion

        #region Ssh

        #endregion
        #region ContinueSsh

        #endregion

        #region  自动接驳

        #region 桌面 Ssh
        #endregion

        #region 桌面Sbs

        #endregion
        #endregion

        #endregion
    }
}
