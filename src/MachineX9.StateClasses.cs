/*
 * Nested helper types for MachineX9 that carry shared state and small predicates, so methods such
 * as First can be handed a method plus the values it needs. UltrasonicState holds the machine, a
 * cancellation source, the ultrasonic parameters and a running success flag and result.
 * GripperYieldState points back to an UltrasonicState through outer and writes its success and
 * result there. Its main routine moves the gripper's front-back and rotate axes to the gripper's
 * yield positions, first gripping to zero if the gripper is not marked as gripped and an object is
 * detected in hand.
 */
using DriverLibrary;
using System;
using System.Linq;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineX9 : MachineBase
    {
        private sealed partial class MixDistanceAccessors
        {
            /// <summary>
            /// Casts the boxed argument to DispenseMParamSH, so any other type throws
            /// InvalidCastException, and returns the float field boxed as object.
            /// </summary>
            internal static object GetMixAspirateDistance(object e)
            {
                return ((DispenseMParamSH)e).multiPointMixAspirateDistance;
            }

            internal static object GetMixDispenseDistance(object e)
            {
                return ((DispenseMParamSH)e).multiPointMixDispenseDistance;
            }
        }

        private sealed class UltrasonicState
        {
            public MachineX9 machine;

            public CancellationTokenSource cancellationSource;

            public UltrasonicMParam ultrasonicParam;

            public bool success;

            public HxResult result;

            internal void HandleInterrupt()
            {
                // Uses the token of cancellationSource, so that field must be set before this is
                // called.
                machine.HandleInterruptCammand(cancellationSource.Token);
            }

            internal HXAxis FindTipAxis(string e)
            {
                AxisNameMatcher matcher = new AxisNameMatcher();
                matcher.axisName = e;
                // First throws InvalidOperationException when no tip axis has the name e.
                return machine._tipsComp.Axes.First(matcher.IsMatch);
            }

            internal void AddPointToLattice(Point e)
            {
                // Records point e in the map entry for this lattice with a distance of 0.0f;
                // AddPointToLatticeAgain below does exactly the same.
                machine.globalCultureDistanceMap[ultrasonicParam.latticeName].Add(e, 0.0f);
            }

            internal void AddPointToLatticeAgain(Point e)
            {
                machine.globalCultureDistanceMap[ultrasonicParam.latticeName].Add(e, 0.0f);
            }
        }

        private sealed class GripperYieldState
        {
            public float targetPos;

            public AxisSet axisSet;

            public HXAxis rotateAxis;

            public float rotatePos;

            public float frontBackPos;

            public HXGripper gripper;

            public bool hasObject;

            public UltrasonicState outer;

            internal bool IsBeyondTarget(HXAxis e)
            {
                // True only when the axis is above targetPos by more than 0.01. For example, with
                // target 10, 10.005 gives false and 10.02 gives true.
                return e.CurPos > targetPos && Math.Abs(e.CurPos - targetPos) > 0.01;
            }

            internal bool IsGrabRotateAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrabRotate;
            }

            internal bool IsGrabUDAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrabUD;
            }

            internal bool IsGrabFBAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrabFB;
            }

            internal bool IsGrabAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrab;
            }

            /// <summary>
            /// Both current positions are read before any move, so the later tolerance checks
            /// compare against where the axes started. Each step returns outer.result at once on a
            /// failed move or an interrupt, so later steps are skipped.
            /// </summary>
            internal HxResult MoveGripperToYieldPosition()
            {
                rotateAxis = outer.machine._grippersComp.Axes.First(MatchesGrabRotateAxis);
                rotatePos = rotateAxis.CurPos;
                frontBackPos = outer.machine._axesComp.Axes.First(MatchesGrabFBAxis).CurPos;
                gripper = (HXGripper)outer.machine._grippersComp.GetGripperByType(axisSet.Gripper);

                if (!outer.machine.isGriped)
                {
                    // Done only when the machine does not already record a grip; hasObject is
                    // filled by reference.
                    outer.success = outer.machine._grippersComp.CheckObjectInHand(axisSet.Gripper, false, ref hasObject, true);
                    // The non-short-circuit & still evaluates hasObject, which CheckObjectInHand
                    // has already set.
                    if (outer.success & hasObject)
                    {
                        HXAxis grabAxis = outer.machine._grippersComp.Axes.First(MatchesGrabAxis);
                        // Grips to 0.0 only if the grab axis is more than 0.1 away from zero. At
                        // 0.05 no move is made.
                        if (Math.Abs(grabAxis.CurPos) > 0.1)
                        {
                            outer.machine.SetCurrentMoveAxisNamesOfGripper(new string[1] { axisSet.AxisGrab }, false);
                            outer.success = outer.machine._grippersComp.Grip(axisSet.Gripper, 0.0f, 100, 30.0f, 10);
                            if (!outer.success)
                            {
                                outer.result.AlarmInfo = Properties.Resources.IkngNvvAxJ();
                                return outer.result;
                            }
                            // A false return means an interrupt was handled; the out parameter
                            // replaces outer.result with the result to return.
                            if (!outer.machine.CheckAndResponseInterruptSignal(outer.result, out outer.result))
                            {
                                return outer.result;
                            }
                        }
                    }
                }

                // The front-back tolerance is 0.01, tighter than the 0.1 used for rotation below.
                if (Math.Abs(frontBackPos - gripper.YieldAxisYMovetoPos) > 0.01)
                {
                    outer.machine.SetCurrentMoveAxisNames(new string[1] { axisSet.AxisGrabFB }, false);
                    outer.success = outer.machine._axesComp.MoveAbsSingleSync(axisSet.AxisGrabFB, gripper.YieldAxisYMovetoPos, 100, true, 60);
                    if (!outer.success)
                    {
                        outer.result.AlarmInfo = Properties.Resources.olh91oPceP();
                        return outer.result;
                    }
                    if (!outer.machine.CheckAndResponseInterruptSignal(outer.result, out outer.result))
                    {
                        return outer.result;
                    }
                }

                if (Math.Abs(rotatePos - gripper.YieldAxisGrabRotatetoPos) > 0.1)
                {
                    outer.machine.SetCurrentMoveAxisNamesOfGripper(new string[1] { axisSet.AxisGrabRotate }, false);
                    outer.success = outer.machine._grippersComp.Rotate(axisSet.Gripper, gripper.YieldAxisGrabRotatetoPos, 100, 0.0f, 60);
                    if (!outer.success)
                    {
                        outer.result.AlarmInfo = Properties.Resources.DnogodNrOa();
                        return outer.result;
                    }
                    if (!outer.machine.CheckAndResponseInterruptSignal(outer.result, out outer.result))
                    {
                        return outer.result;
                    }
                }

                // Reached only when every needed move succeeded without an interrupt, including
                // when no move was needed.
                outer.result.Result = ResultType.Success;
                return outer.result;
            }

            /// <summary>
            /// Same tests as IsGrabRotateAxis, IsGrabFBAxis and IsGrabAxis; these are the ones
            /// MoveGripperToYieldPosition uses.
            /// </summary>
            internal bool MatchesGrabRotateAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrabRotate;
            }

            internal bool MatchesGrabFBAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrabFB;
            }

            internal bool MatchesGrabAxis(HXAxis e)
            {
                return e.Name == axisSet.AxisGrab;
            }
        }

        private sealed class AxisNameMatcher
        {
            public string axisName;

            /// <summary>
            /// Ordinal string equality, so case and spacing must match the axis name exactly.
            /// </summary>
            internal bool IsMatch(HXAxis e)
            {
                return e.Name == axisName;
            }
        }

        private sealed partial class ChoiceSHState
        {
            /// <summary>
            /// State shared by a choice operation: its parameters, the machine and the cancellation
            /// source.
            /// </summary>
            public ChoiceMParamSH choiceParam;

            public MachineX9 machine;

            public CancellationTokenSource cancellationSource;
        }
    }
}
