/*
 * Moves a gripper to its yield position in up to three steps: drive the grab axis to 0 when an
 * object is reported in hand while not gripped, move the front-back axis to the gripper's yield
 * position, then rotate to its yield angle. A step is skipped when its axis is already within
 * tolerance. Any failed move sets AlarmInfo and returns without marking success, and after each
 * move the interrupt check may end the sequence early.
 */
using DriverLibrary;
using System;
using System.Linq;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {

        private HxResult MoveGripperToYieldPosition(AxisSet axisS, HxResult result)
        {
            bool isSuccess;
            HXAxis rotateAxis = this._grippersComp.Axes.First((HXAxis e) => e.Name == axisS.AxisGrabRotate);
            // Both positions are read once here, before any move, so the later tolerance checks
            // compare against the starting positions.
            float rotatePos = rotateAxis.CurPos;
            float fbPos = this._axesComp.Axes.First((HXAxis e) => e.Name == axisS.AxisGrabFB).CurPos;
            HXGripper gripperByType = this._grippersComp.GetGripperByType(axisS.Gripper);

            if (!this.isGriped)
            {
                bool inHand = false;
                isSuccess = this._grippersComp.CheckObjectInHand(axisS.Gripper, false, ref inHand, true);
                if (isSuccess && inHand)
                {
                    HXAxis grabAxis = this._grippersComp.Axes.First((HXAxis e) => e.Name == axisS.AxisGrab);
                    // Tolerance is 0.1, so a grab position of 0.05 skips this step.
                    if (Math.Abs(grabAxis.CurPos) > 0.1)
                    {
                        this.SetCurrentMoveAxisNamesOfGripper(new string[]
                        {
                            axisS.AxisGrab
                        }, false);
                        isSuccess = this._grippersComp.Grip(axisS.Gripper, 0f, 100, 30f, 10);
                        if (!isSuccess)
                        {
                            result.AlarmInfo = Properties.Resources.GPOpenError;
                            return result;
                        }
                        // The returned result replaces the caller's, so a stop response leaves
                        // here with whatever the interrupt check filled in.
                        if (!this.CheckAndResponseInterruptSignal(result, out result))
                        {
                            return result;
                        }
                    }
                }
            }

            // A tighter 0.01 tolerance applies here; with a yield position of 10, a position of
            // 10.005 skips the move, but 10.02 triggers it.
            if (Math.Abs(fbPos - gripperByType.YieldAxisYMovetoPos) > 0.01)
            {
                this.SetCurrentMoveAxisNames(new string[]
                {
                    axisS.AxisGrabFB
                }, false);
                isSuccess = this._axesComp.MoveAbsSingleSync(axisS.AxisGrabFB, gripperByType.YieldAxisYMovetoPos, 100, true, 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = Properties.Resources.GPFB_MoveError;
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
            }

            if (Math.Abs(rotatePos - gripperByType.YieldAxisGrabRotatetoPos) > 0.1)
            {
                this.SetCurrentMoveAxisNamesOfGripper(new string[]
                {
                    axisS.AxisGrabRotate
                }, false);
                isSuccess = this._grippersComp.Rotate(axisS.Gripper, gripperByType.YieldAxisGrabRotatetoPos, 100, 0f, 60);
                if (!isSuccess)
                {
                    result.AlarmInfo = Properties.Resources.GPGrabRotateError;
                    return result;
                }
                if (!this.CheckAndResponseInterruptSignal(result, out result))
                {
                    return result;
                }
            }

            // Success is set only once every needed step has finished and passed its interrupt
            // check.
            result.Result = ResultType.Success;
            return result;
        }
    }
}
