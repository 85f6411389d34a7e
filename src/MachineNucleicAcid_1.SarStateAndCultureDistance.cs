/*
 * Brings one gripper side to a known starting state, and records grid positions in a per-lattice
 * distance table. CheckSarState reads the current axis positions first. If isGriped is false and
 * an object is detected in hand, it closes the gripper. It then moves the front-back axis and then
 * the rotation axis to the gripper's yield positions, each only when off by more than a tolerance.
 * A failed move returns early with an alarm; an interrupt returns the result it produced.
 */
using System;
using System.Linq;
using DriverManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1
        : MachineBase
    {
        #region 公共方法
        /// <summary>
        /// 检查手上一侧状态和位置，初始化位置
        /// </summary>
        /// <param name="eeAxes"></param>
        /// <param name="result"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        private HxResult CheckSarState(AxisSet eeAxes, HxResult result, ref bool success)
        {
            // Positions are read once before any motion, so the tolerance checks below compare
            // against where the axes stood on entry.
            float prePos = _grippersComp.Axes.First(e => e.Name == eeAxes.AxisGrabRotate).CurPos;
            float preFBPos = _axesComp.Axes.First(e => e.Name == eeAxes.AxisGrabFB).CurPos;
            HXGripper gripper = _grippersComp.GetGripperByType(eeAxes.Gripper);
            bool pressOK = !isGriped;
            if (pressOK)
            {
                bool hasObj = false;
                success = _grippersComp.CheckObjectInHand(eeAxes.Gripper, false, ref hasObj, true);
                // Both the in-hand check must succeed and an object must be reported before the
                // grab axis is closed.
                if (success & hasObj)
                {
                    float prePressR = _grippersComp.Axes.First(e => e.Name == eeAxes.AxisGrab).CurPos;
                    // Example: a grab axis at 0.05 is left alone, while one at 0.5 is gripped to
                    // 0.
                    if (Math.Abs(prePressR) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { eeAxes.AxisGrab }, false);
                        success = _grippersComp.Grip(eeAxes.Gripper, 0.0f, 100, 30.0f, 10);//夹紧
                        if (!success)
                        {
                            result.AlarmInfo = Properties.Resources.IkngNvvAxJ();
                            return result;
                        }
                        // After each motion a false interrupt check means result was replaced, and
                        // it is returned as is.
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }
            }
            // The front-back tolerance is 0.01 here, tighter than the 0.1 used for the rotation
            // axis below.
            if (Math.Abs(preFBPos - gripper.YieldAxisYMovetoPos) > 0.01)
            {
                SetCurrentMoveAxisNames(new string[] { eeAxes.AxisGrabFB }, false);
                success = _axesComp.MoveAbsSingleSync(eeAxes.AxisGrabFB, gripper.YieldAxisYMovetoPos, 100, true, 60);
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.olh91oPceP();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
            }
            if (Math.Abs(prePos - gripper.YieldAxisGrabRotatetoPos) > 0.1)
            {
                SetCurrentMoveAxisNamesOfGripper(new string[] { eeAxes.AxisGrabRotate }, false);
                success = _grippersComp.Rotate(eeAxes.Gripper, gripper.YieldAxisGrabRotatetoPos, 100, 0.0f, 60);//旋转到实际定位
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.DnogodNrOa();
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
            }
            result.Result = ResultType.Success;
            return result;
        }

        #endregion


        #region 公共方法 Machine Chrosma Control Method
        /// <summary>
        /// 记录定位到格子的距离表
        /// </summary>
        /// <param name="msParam"></param>
        /// <param name="pos"></param>
        private void AddCultureDistance(UltrasonicMParam msParam, Point pos)
        {
            // The position is stored under the lattice's name with an initial distance of 0.
            globalCultureDistanceMap[msParam.latticeName].Add(pos, 0f);
        }

        #endregion
    }
}
