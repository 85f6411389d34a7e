/*
 * Runs a pull-and-press cycle on one arm of the nucleic-acid machine. It checks the connection,
 * initialisation and emergency-stop state, then resolves the arm's drive axis. Every target
 * position is range-checked before anything moves, and LockArmTask is started in the background.
 * The arm then lifts Z to the safe height, returns X to zero, moves X/Y to the safe point with Z
 * at the pull position, shifts by the rack offset, presses Z down slowly and lifts back to the
 * safe height. After each move the interrupt signal is checked, and any failed step returns the
 * pre-filled failure result.
 */
using DriverLibrary;
using Newtonsoft.Json.Linq;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
	public partial class MachineNucleicAcid_1
	{
		public override HxResult PullAndPress(PullAndPressMParam param)
		{
			SetLanguage();
			// The result starts as Fail, so every early return and any caught exception reports
			// failure; only the last step sets Success.
			HxResult result = new HxResult {Information = $"{ttt_method_fail}{param.RackName}" ,Result = ResultType.Fail};

			CancellationTokenSource cts = new CancellationTokenSource();
			Task task = null;
			bool moveOk = false;
			// Clears the static shared interrupt command before this run starts.
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			Log.MyLog("PullAndPress start, param: " + param.ToString());
			try
			{
				if (!Connected)
				{
					result.AlarmInfo = GetConnectInfo();
					return result;
				}
				if (!isInitialize)
				{
					result.AlarmInfo = nc_Need_InitProduct;
					return result;
				}
				if (isEMGStop)
				{
					result.AlarmInfo = tip_NoDoThisForStop;
					return result;
				}

				MachineNucAcid_ArmDevPairInfo armInfo = new MachineNucAcid_ArmDevPairInfo();
				// FindIndex gives -1 when the arm id is unknown, so armIndex becomes 0; ids are
				// counted from 1, e.g. the third entry in ArmIds gives 3.
				int armIndex = this.ArmIds.FindIndex(s => s == param.ArmId) + 1;
				armInfo.ArmDriveAxis = _axesComp.Find(armIndex);
				// Rejects an unknown axis and an index beyond the configured arm count.
				if (armInfo.ArmDriveAxis == null || armIndex > this.ArmNum)
				{
					result.AlarmInfo = NaA_ttt_Buquancshixiao;
					return result;
				}
				_axesComp.SetDriverCmdStateMachine(armIndex);
				_axesComp.SetLockDriver(1);
				// The safe Z height must not be larger than the pull position. Step 1 treats a
				// larger Z as lower on the rail, so this keeps the safe height above the pull
				// height.
				if (param.PullPosition_Safe > param.PullPosition)
				{
					result.AlarmInfo = ParamConfig_Error;
					return result;
				}
				List<AxisPos> axesPos = new List<AxisPos>();
				// Collects every target the sequence will use, so one out-of-range value aborts
				// the call before any axis moves.
				axesPos.Add(new AxisPos(AxisChange.AxisChange_X(armInfo.ArmDriveAxis), param.SafePosition_X));//安全位置
				axesPos.Add(new AxisPos(AxisChange.AxisChange_Y(armInfo.ArmDriveAxis), param.SafePosition_Y));//安全位置
				axesPos.Add(new AxisPos(AxisChange.AxisChange_Z(armInfo.ArmDriveAxis), param.PullPosition));
				axesPos.Add(new AxisPos(AxisChange.AxisChange_X(armInfo.ArmDriveAxis), param.SafePosition_X + param.RackDeltaPos_X));
				axesPos.Add(new AxisPos(AxisChange.AxisChange_Y(armInfo.ArmDriveAxis), param.SafePosition_Y + param.RackDeltaPos_Y));
				axesPos.Add(new AxisPos(AxisChange.AxisChange_Z(armInfo.ArmDriveAxis), param.PullPosition + param.Press_extrusionHeight));
				axesPos.Add(new AxisPos(AxisChange.AxisChange_Z(armInfo.ArmDriveAxis), param.PullPosition_Safe));
				if (!CheckAxisPosIsInRange(axesPos, result, out result)) return result;
				task = Task.Factory.StartNew(new Action(LockArmTask), cts.Token);

                //1.判断Z轴是否在轨道最上面，不在，移动Z轴到顶部
                float currentZ = _axesComp.Axes.First(m => m.Dgn.Name == AxisChange.AxisChange_Z(armInfo.ArmDriveAxis)).Position;
                // Z is only lifted when it sits below the safe height by more than 0.01. For
                // example, a Z of 5.005 against a safe height of 5 is left where it is.
                if (currentZ > param.PullPosition_Safe)
                {
                    if (Math.Abs(currentZ - param.PullPosition_Safe) > 0.01)
                    {
                        SetCurrentMoveAxisNames(new string[] { AxisChange.AxisChange_Z(armInfo.ArmDriveAxis) }, true);
                        moveOk = _axesComp.MoveWithInRange(AxisChange.AxisChange_Z(armInfo.ArmDriveAxis), param.PullPosition_Safe, 100, true, 60);
                        if (moveOk == false) { result.AlarmInfo = Move_error; return result; }
                        if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    }
                }

                //2.判断X轴是否在轨道零位，不在，移动X轴到零位
                float currentOpenX = _axesComp.Axes.First(m => m.Dgn.Name == AxisChange.AxisChange_X(armInfo.ArmDriveAxis)).Position;//清零位置X
                // Only a positive X more than 0.01 from zero triggers the homing move; a negative
                // X is left as is.
                if (currentOpenX > 0 && Math.Abs(currentOpenX) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { AxisChange.AxisChange_X(armInfo.ArmDriveAxis) }, true);
                    moveOk = _axesComp.MoveWithInRange(AxisChange.AxisChange_X(armInfo.ArmDriveAxis), 0, 100, true, 60);
                    if (!moveOk) { result.AlarmInfo = Move_error; return result; }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }

                //3.X轴Y轴移动到安全位置上方
                SetCurrentMoveAxisNames(new string[] { AxisChange.AxisChange_X(armInfo.ArmDriveAxis),AxisChange.AxisChange_Y(armInfo.ArmDriveAxis),AxisChange.AxisChange_Z(armInfo.ArmDriveAxis) }, true);
                // Moves all three axes together at speed 100, with Z going to the pull position
                // rather than the safe height.
                moveOk = _axesComp.MoveWithInRange(AxisChange.AxisChange_X(armInfo.ArmDriveAxis), AxisChange.AxisChange_Y(armInfo.ArmDriveAxis), AxisChange.AxisChange_Z(armInfo.ArmDriveAxis),
                    param.SafePosition_X, param.SafePosition_Y, param.PullPosition, 100, true);
                if (!moveOk) { result.AlarmInfo = Move_error; return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //测试工装去盖子
                SetCurrentMoveAxisNames(new string[] { AxisChange.AxisChange_X(armInfo.ArmDriveAxis), AxisChange.AxisChange_Y(armInfo.ArmDriveAxis) }, true);
                // Shifts X/Y by the rack offset. For example, a safe X of 100 with a delta of 20
                // targets 120.
                moveOk = _axesComp.MoveWithInRange(AxisChange.AxisChange_X(armInfo.ArmDriveAxis), AxisChange.AxisChange_Y(armInfo.ArmDriveAxis),
                    param.SafePosition_X + param.RackDeltaPos_X, param.SafePosition_Y + param.RackDeltaPos_Y, 100, true);
                if (!moveOk) { result.AlarmInfo = Move_error; return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //4.Z轴下压上料
                SetCurrentMoveAxisNames(new string[] { AxisChange.AxisChange_Z(armInfo.ArmDriveAxis) }, true);
                // Presses at speed 20 instead of 100, down to the pull position plus the extrusion
                // height. For example, 50 + 3 gives 53.
                moveOk = _axesComp.MoveWithInRange(AxisChange.AxisChange_Z(armInfo.ArmDriveAxis), param.PullPosition + param.Press_extrusionHeight, 20, true, 60);
                if (!moveOk) { result.AlarmInfo = Move_error; return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;

                //5.回退安全高度
                SetCurrentMoveAxisNames(new string[] { AxisChange.AxisChange_Z(armInfo.ArmDriveAxis) }, true);
                moveOk = _axesComp.MoveWithInRange(AxisChange.AxisChange_Z(armInfo.ArmDriveAxis), param.PullPosition_Safe, 100, true, 60);
                if (!moveOk) { result.AlarmInfo = Move_error; return result; }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                result.Result = ResultType.Success;
			}
			catch (Exception ex)
			{
				// The exception text becomes the alarm and Result stays Fail.
				result.AlarmInfo = ex.ToString();
			}
			finally
			{
				// Cancels the token handed to StartNew, then waits for the lock task, ignoring any
				// exception it throws.
				cts.Cancel();
				try
				{
					if (task != null)
					{
						task.Wait();
					}
				}
				catch (Exception)
				{
				}
				// Logs the finished result with the fixed identifier 12895.
				Log.MyLog(ttt_method_finish_id + (12894 + 1) + ttt_method_fail_result + result.ToString());
			}
			return result;
		}
	}
}
