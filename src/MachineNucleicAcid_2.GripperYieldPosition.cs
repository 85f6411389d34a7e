/*
 * Moves one gripper to its yield position in three ordered steps, running each only when its axis
 * is outside tolerance. If the gripper is not marked as holding and an object is detected, the
 * grab axis drives to zero; then the front-back axis moves to the yield Y position; then the
 * rotate axis turns to its yield angle. A failure sets an alarm message and returns the result at
 * once, and only a full pass sets Success.
 */
using DriverLibrary;

using DriverManager;

using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        private HxResult MoveGripperToYieldPosition(AxisSet axisSet, HxResult result)
        {
            bool success;
            bool hasObject = false;

            HXAxis rotateAxis = _grippersComp.Axes.First(e => e.Name == axisSet.AxisGrabRotate);
            // Both positions are sampled once, before any motion, so later tolerance checks
            // compare against where the axes stood on entry.
            float rotatePos = rotateAxis.CurPos;
            float fbPos = _axesComp.Axes.First(e => e.Name == axisSet.AxisGrabFB).CurPos;
            HXGripper gripper = _grippersComp.GetGripperByType(axisSet.Gripper);

            if (!isGriped)
            {
                // A failed check ends the method before any axis moves.
                success = _grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref hasObject, true);
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.GripperReleaseFailed;
                    return result;
                }
                if (success && hasObject)
                {
                    HXAxis grabAxis = _grippersComp.Axes.First(e => e.Name == axisSet.AxisGrab);
                    // Example: a grab position of 0.05 lies inside the 0.1 band, so the grip move
                    // is skipped.
                    if (Math.Abs(grabAxis.CurPos) > 0.1)
                    {
                        SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.AxisGrab }, false);
                        success = _grippersComp.Grip(axisSet.Gripper, 0f, 100, 30f, 10);
                        if (!success)
                        {
                            result.AlarmInfo = Properties.Resources.GripperReleaseFailed;
                            return result;
                        }
                        if (!CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
            }

            // The front-back tolerance of 0.01 is ten times tighter than the 0.1 used for
            // rotation.
            if (Math.Abs(fbPos - gripper.YieldAxisYMovetoPos) > 0.01)
            {
                SetCurrentMoveAxisNames(new string[] { axisSet.AxisGrabFB }, false);
                success = _axesComp.MoveAbsSingleSync(axisSet.AxisGrabFB, gripper.YieldAxisYMovetoPos, 100, true, 60);
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.GripperAxisMoveFailed;
                    return result;
                }
                // Returning here leaves the rotate step undone and Result not set to Success.
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
            }

            if (Math.Abs(rotatePos - gripper.YieldAxisGrabRotatetoPos) > 0.1)
            {
                SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.AxisGrabRotate }, false);
                success = _grippersComp.Rotate(axisSet.Gripper, gripper.YieldAxisGrabRotatetoPos, 100, 0f, 60);
                if (!success)
                {
                    result.AlarmInfo = Properties.Resources.GripperRotateFailed;
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
            }

            result.Result = ResultType.Success;
            return result;
        }
    }
}
