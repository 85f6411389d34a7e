/*
 * Returns a gripper to the front-back and rotate positions stored on its gripper object, reporting
 * the outcome through the HxResult passed in. When isGriped is false and the hand check reports an
 * object, the grab axis is first driven to 0. The front-back axis then moves, then the gripper
 * rotates. Each step is skipped when already within tolerance. After each move the interrupt
 * signal is checked, and any failure returns at once.
 */
using System;
using System.Linq;
using System.Windows;

using DriverLibrary;
using DriverManager;
using DataRWDalDrive.Model;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机台具体实现
    /// </summary>
    public partial class MachineT400 : MachineBase
    {
        /// <summary>
        /// 夹爪回到其记录的位置：必要时先松开夹爪，再移动前后轴并旋转
        /// </summary>
        private HxResult RecoverGripperPosition(AxisSet axisSet, HxResult result)
        {
            bool isSuccess;
            bool objectGriped = false;
            // Rotate and front-back positions are read once here, before any move; First throws if
            // no axis has the configured name.
            HXAxis rotateAxis = _grippersComp.Axes.First((HXAxis e) => e.Name == axisSet.AxisGrabRotate);
            float rotatePos = rotateAxis.CurPos;
            float fbPos = _axesComp.Axes.First((HXAxis e) => e.Name == axisSet.AxisGrabFB).CurPos;
            HXGripper grabDrive = (HXGripper)_grippersComp.GetGripperByType(axisSet.Gripper);
            if (!isGriped)
            {
                isSuccess = _grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref objectGriped, true);
                // If the hand check fails or finds no object, the grab axis is left alone.
                if (isSuccess && objectGriped)
                {
                    HXAxis grabAxis = _grippersComp.Axes.First((HXAxis e) => e.Name == axisSet.AxisGrab);
                    // Grab axis at 0.05 counts as already at 0 and is not moved; at 0.2 it is
                    // driven to 0.
                    if (System.Math.Abs(grabAxis.CurPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.AxisGrab }, false);
                        isSuccess = _grippersComp.Grip(axisSet.Gripper, 0f, 100, 30f, 10);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = "Gipper move to Tip error!";
                            return result;
                        }
                        // A false return means the interrupt handling stopped the sequence, so the
                        // later moves are skipped.
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
            }
            // Front-back tolerance is 0.01: current 10.005 against stored 10.0 differs by 0.005,
            // so no move.
            if (System.Math.Abs(fbPos - grabDrive.FBPos) > 0.01)
            {
                SetCurrentMoveAxisNames(new string[] { axisSet.AxisGrabFB }, false);
                isSuccess = _axesComp.GoToAbsolutePosition(axisSet.AxisGrabFB, grabDrive.FBPos, 100, true, 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = "Gipper move to Tip error !";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
            }
            if (System.Math.Abs(rotatePos - grabDrive.RotatePos) > 0.1)
            {
                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.AxisGrabRotate }, false);
                isSuccess = _grippersComp.Rotate(axisSet.Gripper, grabDrive.RotatePos, 100, 0f, 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = "Gipper rotate to Tip error !";
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
            }
            // Success is set only here; every early return leaves Result as the caller passed it.
            result.Result = ResultType.Success;
            return result;
        }
    }
}
