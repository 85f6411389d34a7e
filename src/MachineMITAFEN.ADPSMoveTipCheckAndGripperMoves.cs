/*
 * Relative motion commands for a MITAFEN machine: moving the S axis of a pipetting arm, checking
 * for a tip, and opening, closing, rotating and lifting grippers. The paired public methods
 * (open/close, forward/reverse, up/down) only set the sign of the distance and pass it to one
 * shared relative method. Each relative method follows the same path: it builds a failing HxResult
 * and logs the request. It then rejects the call if the machine is disconnected, uninitialized or
 * emergency-stopped, maps armId to a 1-based index, checks that current position plus distance is
 * in range, and moves. A finally block cancels the monitoring token, waits for the optional
 * logging task and logs the result as JSON.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
	public partial class MachineMITAFEN : MachineBase
	{
		/// <summary>
		/// Moves the S axis of a pipetting arm by a relative distance through the tip component's
		/// Aspirate call; the result starts as Fail and becomes Success only when Aspirate returns
		/// true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
		{
			HxResult hxResult;
			Task task = null;
			// Runs before any HxString text is read into the result or log.
			base.SetLanguage();
			hxResult = new HxResult()
			{
				Information = string.Concat(HxString.HXs000_0_0, " distance = ", distance.ToString()),
				Result = ResultType.Fail
			};
			CancellationTokenSource cancellationToken = new CancellationTokenSource();
			// Clears the static interrupt command shared through MachineBase before this move
			// starts.
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			std.std.Printf(string.Concat(HxString.HXs000_0_0, " distance = ", distance.ToString()));
			try
			{
				if (!base.Connected)
				{
					hxResult.AlarmInfo = base.GetConnectInfo();
					return hxResult;
				}
				if (!base.isInitialize)
				{
					hxResult.AlarmInfo = NotInitializedStr();
					return hxResult;
				}
				if (base.isEMGStop)
				{
					hxResult.AlarmInfo = EmgStopStr();
					return hxResult;
				}
				// FindIndex gives -1 for an unknown armId, so num is 0 in that case; with ArmIds
				// [5, 7], armId 7 gives num 2.
				int num = this.ArmIds.FindIndex((int m) => m == armId) + 1;
				// Index 1 selects the first tip component; every other value, including 0 for an
				// unknown arm, selects the second.
				TipsComp tipsComp = (num == 1 ? this._tipsComp : this._tipsComp2);
				AxisSet axisSet = this._axesComp.GetAxisSet(num);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = AxisSetIsNullInformationStr();
					return hxResult;
				}
				// Arm 1 is range-checked against the main axes component, while other arms use the
				// second tip component's own axis position. For example, a position of 10 and a
				// distance of 2.5 give a target of 12.5.
				if (num == 1)
				{
					if (!base.CheckAxisPosIsInRange(new List<AxisPos>()
					{
						new AxisPos(axisSet.SAxis, (float)this._axesComp.GetAxis(axisSet.SAxis).GetPosi() + distance)
					}, hxResult, out hxResult))
					{
						// On a failed range check, the result filled in by the checker through its
						// out parameter is returned as it is.
						return hxResult;
					}
				}
				else if (!base.CheckTipPosIsInRange(new List<AxisPos>()
				{
					new AxisPos(axisSet.SAxis, (float)this._tipsComp2.AxesComp.GetAxis(axisSet.SAxis).GetPosi() + distance)
				}, hxResult, out hxResult, tipsComp))
				{
					return hxResult;
				}
				if (base.IsControlEnableInPause)
				{
					// The background task only prints a start message naming the arm index; the
					// token only keeps it from starting if cancellation comes first.
					task = Task.Factory.StartNew(() => std.std.Printf($"开始ADPS机械手{num}监控！\n"), cancellationToken.Token);
				}
				base.SetCurrentMoveAxisNames(new string[] { axisSet.SAxis }, true);
				AlarmCodeType tipFailure = default(AlarmCodeType);
				// Aspirate receives the relative distance, not the computed target, and reports
				// the failure reason through tipFailure.
				bool moveOk = tipsComp.Aspirate(ref tipFailure, axisSet.SAxis, distance, true, false);
				if (moveOk)
				{
					hxResult.Result = ResultType.Success;
					return hxResult;
				}
				hxResult.AlarmInfo = this.MoveCommandFailedStr(axisSet.SAxis, distance, tipFailure.ToString());
			}
			catch (Exception exception)
			{
				// Exceptions do not return here: control falls through the finally block to the
				// closing return, still with Fail.
				hxResult.AlarmInfo = exception.ToString();
			}
			finally
			{
				// Cancelling and waiting in finally means that every exit path, including the
				// early returns, waits for the logging task before the result is logged.
				cancellationToken.Cancel();
				try
				{
					if (task != null)
					{
						Task.WaitAll(new Task[] { task });
					}
				}
				catch (Exception exception1)
				{
				}
				std.std.Printf(string.Concat(HxString.HXs000_0_0, " ", hxResult.ToJson()));
			}
			return hxResult;
		}

		/// <summary>
		/// Returns 0 when the tip check succeeds and -1 otherwise; isExist carries the detected tip
		/// state and stays false on the early -1 path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
		{
			isExist = false;
			bool tipExists = false;
			int armIndex = this.ArmIds.FindIndex((int m) => m == armId) + 1;
			TipsComp tipsComp = (armIndex == 1 ? this._tipsComp : this._tipsComp2);
			DriverLibrary.AxisSet axisSet = this._axesComp.GetAxisSet(armIndex);
			// Indexes above the configured arm count are rejected, but index 0 from an unknown
			// armId is not caught by the second test.
			if (axisSet == null || armIndex > base.ArmNum)
			{
				return -1;
			}
			bool result = tipsComp.CheckTipMound(axisSet.SAxis, true, ref tipExists);
			isExist = tipExists;
			return (result ? 0 : -1);
		}

		/// <summary>
		/// Opening uses a positive distance and closing negates it; GripperClose(5) asks
		/// GripperMoveRelative for -5.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperOpen(float distance, int armId = 0)
		{
			return this.GripperMoveRelative(distance, armId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperClose(float distance, int armId = 0)
		{
			return this.GripperMoveRelative(-distance, armId);
		}

		/// <summary>
		/// Forward passes the distance as given and reverse negates it before
		/// GripperRotateRelative.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperRotateForward(float distance, int armId = 0)
		{
			return this.GripperRotateRelative(distance, armId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperRotateReverse(float distance, int armId = 0)
		{
			return this.GripperRotateRelative(-distance, armId);
		}

		/// <summary>
		/// Converts a relative gripper move into an absolute target, current position plus
		/// distance, and sends it to the gripper component.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HxResult GripperMoveRelative(float distance, int armId = 0)
		{
			HxResult hxResult;
			Task task = null;
			base.SetLanguage();
			hxResult = new HxResult()
			{
				Information = string.Concat(HxString.HXs000_0_01, " distance = ", distance.ToString()),
				Result = ResultType.Fail
			};
			CancellationTokenSource cancellationToken = new CancellationTokenSource();
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			std.std.Printf(string.Concat(HxString.HXs000_0_01, " distance = ", distance.ToString()));
			DriverLibrary.AxisSet axisSet;
			try
			{
				if (!this.Connected)
				{
					hxResult.AlarmInfo = base.GetConnectInfo();
					return hxResult;
				}
				if (!this.isInitialize)
				{
					hxResult.AlarmInfo = NotInitializedStr();
					return hxResult;
				}
				if (this.isEMGStop)
				{
					hxResult.AlarmInfo = EmgStopStr();
					return hxResult;
				}
				int gripperIndex = this.ArmIds.FindIndex((int m) => m == armId) + 1;
				// Index 4 selects the first gripper component; any other index selects the second.
				GrippersComp grippersComp = (gripperIndex == 4 ? this._grippersComp : this._grippersComp2);
				axisSet = this._axesComp.GetAxisSet(gripperIndex);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = AxisSetIsNullInformationStr();
					return hxResult;
				}
				// First throws when no gripper axis matches the axis set's Id; the catch below
				// turns that into AlarmInfo.
				HXAxis axisUsingComponent = grippersComp.Axes.First<HXAxis>((HXAxis hxaxis) => hxaxis.Id == axisSet.Id);
				List<AxisPos> axisPoss = new List<AxisPos>()
				{
					new AxisPos(axisSet.SAxis, (float)axisUsingComponent.GetPosi() + distance)
				};
				// Unlike the arm move, the range check is given the chosen gripper component.
				if (!this.CheckGripperPosIsInRange(axisPoss, hxResult, out hxResult, grippersComp))
				{
					return hxResult;
				}
				if (base.IsControlEnableInPause)
				{
					task = Task.Factory.StartNew(() => std.std.Printf(string.Concat(HxString.HXs000_0_01, " 开始夹爪", gripperIndex.ToString(), "监控！\n")), cancellationToken.Token);
				}
				base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.SAxis }, true);
				// The target is recomputed from a fresh position read. The fourth argument is 100
				// for a positive (opening) distance and 30 otherwise; the other numeric arguments
				// are fixed.
				bool moveOk = grippersComp.MoveGripperAbsolute(axisSet.Id, (float)axisUsingComponent.GetPosi() + distance, 30, distance > 0f ? 100f : 30f, 60);
				if (!moveOk)
				{
					hxResult.AlarmInfo = waitCommandDoneFailedStr();
					return hxResult;
				}
				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				hxResult.AlarmInfo = exception.ToString();
				return hxResult;
			}
			finally
			{
				cancellationToken.Cancel();
				try
				{
					if (task != null)
					{
						Task.WaitAll(new Task[] { task });
					}
				}
				catch (Exception exception2)
				{
				}
				std.std.Printf($"{HxString.HXs000_0_01} {hxResult.ToJson()}");
			}
		}

		/// <summary>
		/// Rotates the gripper D axis by converting the relative distance into an absolute target
		/// on the gripper component.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HxResult GripperRotateRelative(float distance, int armId = 0)
		{
			HxResult hxResult;
			Task task = null;
			base.SetLanguage();
			hxResult = new HxResult()
			{
				Information = string.Concat(HxString.HXs000_0_02, " distance = ", distance.ToString()),
				Result = ResultType.Fail
			};
			CancellationTokenSource cancellationToken = new CancellationTokenSource();
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			std.std.Printf(string.Concat(HxString.HXs000_0_02, " distance = ", distance.ToString()));
			DriverLibrary.AxisSet axisSet;
			try
			{
				if (!base.Connected)
				{
					hxResult.AlarmInfo = base.GetConnectInfo();
					return hxResult;
				}
				if (!base.isInitialize)
				{
					hxResult.AlarmInfo = NotInitializedStr();
					return hxResult;
				}
				if (base.isEMGStop)
				{
					hxResult.AlarmInfo = EmgStopStr();
					return hxResult;
				}
				int gripperIndex = this.ArmIds.FindIndex((int m) => m == armId) + 1;
				GrippersComp grippersComp = (gripperIndex == 4 ? this._grippersComp : this._grippersComp2);
				axisSet = this._axesComp.GetAxisSet(gripperIndex);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = AxisSetIsNullInformationStr();
					return hxResult;
				}
				// The rotation axis is looked up by the D axis name; a missing name throws from
				// First and ends in the catch block.
				HXAxis gripperAxis = grippersComp.Axes.First<HXAxis>((HXAxis hxAxis) => hxAxis.Name == axisSet.DAxis);
				if (gripperAxis == null)
				{
					hxResult.AlarmInfo = AxisIsNullInformationStr();
					return hxResult;
				}
				List<AxisPos> axisPoss = new List<AxisPos>();
				axisPoss.Add(new AxisPos(axisSet.DAxis, (float)gripperAxis.GetPosi() + distance));
				if (!this.CheckGripperPosIsInRange(axisPoss, hxResult, out hxResult, grippersComp))
				{
					return hxResult;
				}
				if (base.IsControlEnableInPause)
				{
					task = Task.Factory.StartNew(() => std.std.Printf(string.Concat(HxString.HXs000_0_02, " 开始夹爪", gripperIndex.ToString(), "监控！\n")), cancellationToken.Token);
				}
				base.SetCurrentMoveAxisNamesOfGripper(new string[] { axisSet.DAxis }, true);
				// The fourth argument is fixed at 0 here, whereas the open/close move chooses it
				// by direction.
				bool rotateOk = grippersComp.RotateGripperAbsolute(axisSet.Id, (float)gripperAxis.GetPosi() + distance, 30, 0f, 60);
				if (!rotateOk)
				{
					hxResult.AlarmInfo = waitCommandDoneFailedStr();
					return hxResult;
				}
				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception exception1)
			{
				Exception exception = exception1;
				hxResult.AlarmInfo = exception.ToString();
				return hxResult;
			}
			finally
			{
				cancellationToken.Cancel();
				try
				{
					if (task != null)
					{
						Task.WaitAll(new Task[] { task });
					}
				}
				catch (Exception exception2)
				{
				}
				std.std.Printf(string.Concat(HxString.HXs000_0_02, " ", hxResult.ToJson()));
			}
		}

		/// <summary>
		/// Forward passes the distance unchanged and backward negates it; both use
		/// GripperYMoveRelative.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperYMoveForward(float distance, int armId = 0)
		{
			return this.GripperYMoveRelative(distance, armId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperYMoveBackward(float distance, int armId = 0)
		{
			return this.GripperYMoveRelative(-distance, armId);
		}

		/// <summary>
		/// Up negates the distance and down keeps it, so GripperZUp(3) moves the D axis by -3 and
		/// GripperZDown(3) by +3.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperZUp(float distance, int armId = 0)
		{
			return this.GripperZMoveRelative(-distance, armId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult GripperZDown(float distance, int armId = 0)
		{
			return this.GripperZMoveRelative(distance, armId);
		}

		/// <summary>
		/// Moves the arm's D axis through the main axes component with a relative command, not
		/// through a gripper component.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HxResult GripperZMoveRelative(float distance, int armId = 0)
		{
			HxResult hxResult;
			Task task = null;
			base.SetLanguage();
			hxResult = new HxResult()
			{
				Information = string.Concat(HxString.HXs000_0_03, " distance = ", distance.ToString()),
				Result = ResultType.Fail
			};
			CancellationTokenSource cancellationToken = new CancellationTokenSource();
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			std.std.Printf(string.Concat(HxString.HXs000_0_03, " distance = ", distance.ToString()));
			DriverLibrary.AxisSet axisSet;
			HXAxis dAxis;
			List<AxisPos> axisPoss;
			try
			{
				if (!Connected)
				{
					hxResult.AlarmInfo = GetConnectInfo();
					return hxResult;
				}
				if (!isInitialize)
				{
					hxResult.AlarmInfo = NotInitializedStr();
					return hxResult;
				}
				if (isEMGStop)
				{
					hxResult.AlarmInfo = EmgStopStr();
					return hxResult;
				}
				int armIndex = ArmIds.FindIndex((int m) => m == armId) + 1;
				axisSet = _axesComp.GetAxisSet(armIndex);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = AxisSetIsNullInformationStr();
					return hxResult;
				}
				// The D axis comes from the main axes component, not the gripper list; a null axis
				// yields AlarmInfo before any range check.
				dAxis = (HXAxis)this._axesComp.GetAxis(axisSet.DAxis);
				if (dAxis == null)
				{
					hxResult.AlarmInfo = AxisIsNullInformationStr();
					return hxResult;
				}
				axisPoss = new List<AxisPos>()
				{
					new AxisPos(axisSet.DAxis, (float)dAxis.GetPosi() + distance)
				};
				// The range check uses the main axis limits, with the target set to the current D
				// position plus distance.
				if (!CheckAxisPosIsInRange(axisPoss, hxResult, out hxResult))
				{
					return hxResult;
				}
				if (IsControlEnableInPause)
				{
					// Like the other methods, this only prints a start message, here naming the
					// axes component.
					task = Task.Factory.StartNew(() => std.std.Printf(string.Concat(HxString.HXs000_0_03, " 开始Y轴", _axesComp.Name, "监控！\n")), cancellationToken.Token);
				}
				SetCurrentMoveAxisNames(new string[] { axisSet.DAxis }, true);
				// Unlike the gripper methods, the relative distance is passed directly; no
				// absolute target is computed for the command itself.
				bool moveOk = this._axesComp.axisMoveRelative(axisSet.DAxis, distance, 30, true);
				if (!moveOk)
				{
					hxResult.AlarmInfo = waitCommandDoneFailedStr();
					return hxResult;
				}
				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception exception)
			{
				hxResult.AlarmInfo = exception.ToString();
				return hxResult;
			}
			finally
			{
				// Runs on every return path, so the logging task is finished before the final JSON
				// result is printed.
				cancellationToken.Cancel();
				try
				{
					if (task != null)
					{
						Task.WaitAll(new Task[] { task });
					}
				}
				catch (Exception exception1)
				{
				}
				std.std.Printf(string.Concat(HxString.HXs000_0_03, " ", hxResult.ToJson()));
			}
		}
	}
}
