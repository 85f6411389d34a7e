/*
 * Unloads the tips from one arm and returns the outcome as an HxResult that starts as Fail. The
 * call is refused when the machine is disconnected, not initialised or emergency-stopped, or when
 * the tips, heights or spacing fail their checks. It then computes one target per selected tip and
 * checks the axis ranges. Next it clears the tip Z axes, arm Z and gripper, places X and the tip
 * spacing, lowers and drops the tips, raises them, and checks the mound. After each motion step
 * CheckAndResponseInterruptSignal can end the call with the result it fills. A background task
 * started midway is cancelled in the finally block.
 */
using DriverLib.Engine.Machine.X9.CombinedFunction;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
	public partial class MachineX9 : MachineBase
	{
		#region 吐取枪头
		/// <summary>
		/// 机械手对象吐取枪头接口
		/// </summary>
		/// <param name="param">吐取枪头参数对象结构体</param>
		/// <returns>操作信息结构体</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult UnloadTip(UnloadTipsMParamSH param)
		{
			SetLanguage();
			HxResult res = new HxResult()
			{ Information = GetErrorInfo(56) + param.ArmId.ToString(),
				Result = ResultType.Fail
			};
			bool stepOk = true;
			Task unloadTipTask = null;
			CancellationTokenSource cancelSource = new CancellationTokenSource();
			// Resets the static interrupt command on MachineBase before any motion, so the
			// interrupt checks after each step start from None.
			MachineBase.currentInterruptCammand = InterruptCammand.None;

			string paramStr = JsonConvert.SerializeObject(param);
			Tools.ExecLog($"{GetErrorInfo(106)}{paramStr}");

			// The JSON round trip yields a new object, so the formatting below changes this copy
			// and not the caller's instance.
			param = JsonConvert.DeserializeObject<UnloadTipsMParamSH>(paramStr);
			param.SeparationDistance = X9Tools.FormatSeparationDistance(param.SeparationDistance);
			param.TipsPosInDisk = X9Tools.FormatTipsPosInDisk(param.TipsPosInDisk);
			X9Tools.FormatZPos(param.ZPos);
			Tools.ExecLog(JsonConvert.SerializeObject(param));

			try
			{
				if (!Connected)
				{
					res.AlarmInfo = GetConnectInfo();
					return res;
				}
				if (!isInitialize)
				{
					res.AlarmInfo = GetIsInitializeInfo();
					return res;
				}
				if (isEMGStop)
				{
					res.AlarmInfo = GetIsEMGStopInfo();
					return res;
				}

				// FindIndex is zero-based, so adding 1 gives a one-based arm number for GetSC; an
				// ArmId missing from ArmIds gives -1 + 1 = 0.
				int armNoIndex = ArmIds.FindIndex(n => n == param.ArmId) + 1;
				AxisSet axisSc = _axesComp.GetSC(armNoIndex);

				// 参数NULL 或 轴驱动NULL 报错返回
				if (axisSc == null || armNoIndex > ArmNum)
				{
					res.AlarmInfo = GetErrorInfo(62);
					return res;
				}

				// Tip positions are one-based because each is later used as n - 1 into
				// TipMoundList and TipZNames. The list is refused when it is empty, when any
				// position is below 1, or when it has duplicates: for {2, 2}, Distinct gives 1
				// entry against a length of 2.
				if ((param.TipsPosInDisk.Length < 1) || (param.TipsPosInDisk.Any(n => n < 1)) || param.TipsPosInDisk.Distinct().Count() != param.TipsPosInDisk.Length)
				{
					res.AlarmInfo = GetErrorInfo(59);
					return res;
				}
				// The safe height must not be above the lowest drop height: for ZPos {50, 60} with
				// SafeZPos 55, 55 > 50 and the call fails.
				if (param.SafeZPos > param.ZPos.Min())
				{
					res.AlarmInfo = GetErrorInfo(58);
					return res;
				}
				if (param.SeparationDistance.Any(n => n < X9Tools.GetSafeZPos()))
				{
					res.AlarmInfo = GetErrorInfo(110, Tools.GetAlarmMsg(CalibMsg00013));
					return res;
				}

				param.YPos = param.YPos - 63f + X9Tools.GetTipsYOffset(param.TipsPosInDisk, param.SeparationDistance);

				Point3D _axisArmSafePoint = new Point3D(param.XPos, param.YPos, param.ZPos[0], 0);

				// Builds one Point3D per selected tip, with the third value read from the tip
				// model by that tip's TipMoundList name. Later steps use only the first point: its
				// X as the tip Y-axis target and its Z as the base for the spacing move.
				Point3D[] _tipPoints = param.TipsPosInDisk.Select(n => new Point3D(X9Tools.GetTipPosX(n), X9Tools.GetTipPosY(n), Tools.ReadTipInModel($"{TipMoundList[n - 1]}", $"Origin[{n}]Y"), X9Tools.GetTipPosZ(n))).ToArray();
				// For example, tips whose third values are 10 and 12 give a TipsAverageZ of 11.
				param.TipsAverageZ = _tipPoints.Average(n => n.Z);
				param.YPos = _tipPoints[0].Y;
				param.TipsYPos = _tipPoints.Select(n => n.Y).ToArray();
				Tools.ExecLog($"{Tools.GetAlarmMsg(CalibMsg00014)}: {JsonConvert.SerializeObject(param)}");

				List<AxisPos> axisPosList = new List<AxisPos>();
				// 添加坐标到轴位置集合（X轴 + 防碰撞 + 枪头轴）
				axisPosList.Add(new AxisPos(axisSc.Name, param.XPos));
				// X alone is checked before the X9Tools entries are appended; the out parameter
				// replaces res with whatever alarm the check filled.
				if (!CheckAxisPosIsInRange(axisPosList, res, out res))
					return res;
				X9Tools.AddSafeFallArmNearTipToAxesPos(axisPosList);

				axisPosList.Add(new AxisPos(axisSc.TipYNames[0], _tipPoints[0].X));
				axisPosList.Add(new AxisPos(axisSc.TipYNames[_tipsComp.TipsAll.Count - 1], _tipPoints[0].Z));
				// Both the deepest target, ZPos.Max(), and SafeZPos are range-checked on the first
				// selected tip's Z axis.
				axisPosList.Add(new AxisPos(axisSc.TipZNames[param.TipsPosInDisk[0] - 1], param.ZPos.Max()));
				axisPosList.Add(new AxisPos(axisSc.TipZNames[param.TipsPosInDisk[0] - 1], param.SafeZPos));
				if (!CheckTipPosIsInRange(axisPosList, res, out res))
					return res;

				// Runs ExecSafeFallArmToTipPosAction alongside the motion below. Nothing here
				// waits for it; it only receives the token that the finally block cancels.
				unloadTipTask = Task.Factory.StartNew(() => { ExecSafeFallArmToTipPosAction(param.ArmId, param.TipsPosInDisk, cancelSource.Token); }, cancelSource.Token);

				string[] tipNames = param.TipsPosInDisk.Select(n => $"{TipMoundList[n - 1]}").ToArray();

				// 机械手Z轴到安全高度
				List<HXAxis> tipZAxisList = axisSc.TipZNames.Select(n => _tipsComp.GetAxis(n)).ToList();
				// Only tip Z axes above SafeZPos are raised: with SafeZPos 20 and axes at 35 and
				// 10, only the first moves, and with none above, the step is skipped.
				List<HXAxis> fallAxisList = tipZAxisList.FindAll(n => n.Position > param.SafeZPos);
				IEnumerable<string> fallTipNames = fallAxisList.Select(n => n.Name);
				if (fallAxisList.Count > 0)
				{
					SetCurrentMoveTipNames(fallTipNames, true);
					stepOk = _tipsComp.MoveAbsZ(fallTipNames, Enumerable.Repeat<float>(param.SafeZPos, fallAxisList.Count()).ToArray(), 100);
					if (!stepOk)
					{
						res.AlarmInfo = GetErrorInfo(355);
						return res;
					}

					stepOk = CheckAndResponseInterruptSignal(res, out res);
					if (!stepOk) return res;
				}

				HXAxis gripperZAxis = _grippersComp.Axes.First(n => n.Name == axisSc.GripperZName);
				float gripperZPos = gripperZAxis.Position;
				float armZPos = _axesComp.Axes.First(n => n.Name == axisSc.ZName).Position;
				// Arm Z is driven to 0 only when it is positive and more than 0.01 from 0, so
				// 0.005 is left as it is.
				if (armZPos > 0f && Math.Abs(armZPos) > 0.01)
				{
					SetCurrentMoveAxisNames(new string[] { axisSc.ZName }, true);
					stepOk = _axesComp.MoveAbs(axisSc.ZName, 0f, 100, true, 60);
					if (!stepOk)
					{
						res.AlarmInfo = GetErrorInfo(361);
						return res;
					}

					stepOk = CheckAndResponseInterruptSignal(res, out res);
					if (!stepOk) return res;
				}

				HXGripper gripper = (HXGripper)_grippersComp.GetGripper(axisSc.GripperName);
				HXAxis gripperAxis = _grippersComp.Axes.First(n => n.Name == axisSc.GripperYName);
				// A Direction of 3 reverses the comparison with SafePos that decides whether the
				// gripper's Y axis is outside its safe side.
				bool isGripperOutSafe = gripper.Direction == 3 ? gripperAxis.Position < gripper.SafePos : gripperAxis.Position > gripper.SafePos;
				HXAxis xAxis = _axesComp.GetAxis(axisSc.Name);
				HXAxis yAxis = _axesComp.GetAxis(axisSc.YName);
				// Each flag needs a margin of more than 0.01: with SafeXPos 100, a target of
				// 100.005 does not count as outside.
				bool isTargetXOutSafe = param.XPos - gripper.SafeXPos > 0.01f;
				bool isArmXOutSafe = xAxis.Position - gripper.SafeXPos > 0.01f;
				bool isArmYOutSafe = yAxis.Position - gripper.SafeYPos > 0.01f;
				// The non-short-circuit | evaluates all four flags, and any one of them starts the
				// gripper clearing sequence.
				if (isGripperOutSafe | isTargetXOutSafe | isArmXOutSafe | isArmYOutSafe)
				{
					// When isGriped is false but the hand check succeeds and reports an object,
					// the clamp is returned to 0 if it is more than 0.1 away.
					if (!isGriped)
					{
						stepOk = _grippersComp.CheckObjectInHand(axisSc.GripperName, false, out bool isObjectInHand, true);
						if (stepOk & isObjectInHand)
						{
							HXAxis clampAxis = _grippersComp.Axes.First(n => n.Name == axisSc.GripperClampName);
							if (Math.Abs(clampAxis.Position) > 0.1)
							{
								SetCurrentMoveAxisNamesOfGripper(new string[] { axisSc.GripperClampName }, true);
								stepOk = _grippersComp.MoveAbsClamp(axisSc.GripperName, 0f, 100, 30f, 10);
								if (!stepOk)
								{
									res.AlarmInfo = GetErrorInfo(362);
									return res;
								}

								stepOk = CheckAndResponseInterruptSignal(res, out res);
								if (!stepOk) return res;
							}
						}
					}
					// & binds tighter than &&, so this reads ((X or Y out) and target X out) and
					// gripper Z off its safe height. Each axis goes to the safe coordinate only if
					// it is outside; otherwise it keeps its current position.
					if ((isArmXOutSafe | isArmYOutSafe) & isTargetXOutSafe && Math.Abs(gripperZPos - gripper.SafeZPos) > 0.1)
					{
						SetCurrentMoveAxisNames(new string[] { axisSc.Name, axisSc.YName }, true);
						stepOk = _axesComp.MoveAbsXY(axisSc.Name, axisSc.YName, isArmXOutSafe ? gripper.SafeXPos : xAxis.Position, isArmYOutSafe ? gripper.SafeYPos : yAxis.Position, 100, true);
						if (!stepOk)
						{
							res.AlarmInfo = GetErrorInfo(363);
							return res;
						}

						stepOk = CheckAndResponseInterruptSignal(res, out res);
						if (!stepOk) return res;
					}
					if (isGripperOutSafe | isTargetXOutSafe)
					{
						// The gripper Z retreat compares the position read before any arm motion
						// with SafeZPos, using a tolerance of 0.1.
						if (Math.Abs(gripperZPos - gripper.SafeZPos) > 0.1)
						{
							SetCurrentMoveAxisNamesOfGripper(new string[] { axisSc.GripperZName }, true);
							stepOk = _grippersComp.MoveAbsZ(axisSc.GripperName, gripper.SafeZPos, 100, 0f, 60);
							if (!stepOk)
							{
								res.AlarmInfo = GetErrorInfo(364);
								return res;
							}

							stepOk = CheckAndResponseInterruptSignal(res, out res);
							if (!stepOk) return res;
						}
					}
				}

				// Two step orders reach the same state. Here X is commanded first, without the
				// wait arguments, and the spacing is adjusted; then IsMoveStop confirms that X
				// stopped without an alarm. The else branch sets the spacing first and passes the
				// wait arguments to MoveAbs instead.
				if (isXYMoveAsync)
				{
					SetCurrentMoveAxisNames(new string[] { axisSc.Name }, false);
					stepOk = _axesComp.MoveAbs(axisSc.Name, param.XPos, 100);
					if (!stepOk)
					{
						res.AlarmInfo = GetErrorInfo(365);
						return res;
					}

					float[] separations = param.SeparationDistance;
					float[] currentSeparations = _tipsComp.tips.SeparationDistance;
					float currentTipPos = _tipsComp.GetAxis(axisSc.TipYNames[param.TipsPosInDisk[0] - 1]).Position;
					bool isSeparationChanged = false;
					// Compares each requested separation with the current one at a tolerance of
					// 0.1 and stops at the first difference. The current array must be at least as
					// long as the requested one.
					for (int i = 0; i < separations.Length; i++)
					{
						if (Math.Abs(separations[i] - currentSeparations[i]) > 0.1)
						{
							isSeparationChanged = true;
							break;
						}
					}
					// The spacing move is skipped only when both hold: the first tip's Y axis is
					// within 0.1 of the target (50.05 against 50 is close enough) and no
					// separation changed.
					if (Math.Abs(currentTipPos - _tipPoints[0].X) > 0.1 | isSeparationChanged)
					{
						SetCurrentMoveTipNames(axisSc.TipYNames, true);
						stepOk = _tipsComp.MoveAbsY(_tipPoints[0].Z, separations, 100);
						if (!stepOk)
						{
							res.AlarmInfo = GetErrorInfo(366);
							return res;
						}

						stepOk = CheckAndResponseInterruptSignal(res, out res);
						if (!stepOk) return res;
					}

					// 检查运动状态
					bool isWaitMoveOk = _axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axisSc.Name) }, out bool isAlarmed, millSecond: 60);
					if (!isWaitMoveOk | isAlarmed)
					{
						res.AlarmInfo = GetErrorInfo(360);
						res.Result = ResultType.Fail;
						return res;
					}

					stepOk = CheckAndResponseInterruptSignal(res, out res);
					if (!stepOk) return res;
				}
				else
				{
					float[] separations = param.SeparationDistance;
					float[] currentSeparations = _tipsComp.tips.SeparationDistance;
					float currentTipPos = _tipsComp.GetAxis(axisSc.TipYNames[param.TipsPosInDisk[0] - 1]).Position;
					bool isSeparationChanged = false;
					for (int i = 0; i < separations.Length; i++)
					{
						if (Math.Abs(separations[i] - currentSeparations[i]) > 0.1)
						{
							isSeparationChanged = true;
							break;
						}
					}
					if (Math.Abs(currentTipPos - _tipPoints[0].X) > 0.1 | isSeparationChanged)
					{
						SetCurrentMoveTipNames(axisSc.TipYNames, true);
						stepOk = _tipsComp.MoveAbsY(_tipPoints[0].Z, separations, 100);
						if (!stepOk)
						{
							res.AlarmInfo = GetErrorInfo(366);
							return res;
						}

						stepOk = CheckAndResponseInterruptSignal(res, out res);
						if (!stepOk) return res;
					}

					SetCurrentMoveAxisNames(new string[] { axisSc.Name }, false);
					stepOk = _axesComp.MoveAbs(axisSc.Name, param.XPos, 100, true, 60);
					if (!stepOk)
					{
						res.AlarmInfo = GetErrorInfo(365);
						return res;
					}

					stepOk = CheckAndResponseInterruptSignal(res, out res);
					if (!stepOk) return res;
				}

				SetCurrentMoveTipNames(tipNames, true);
				// Each selected tip goes to the ZPos entry at the same index, so ZPos must be
				// ordered like TipsPosInDisk.
				stepOk = _tipsComp.MoveAbsZ(tipNames, param.ZPos, 100);
				if (!stepOk)
				{
					res.AlarmInfo = GetErrorInfo(359);
					return res;
				}

				stepOk = CheckAndResponseInterruptSignal(res, out res);
				if (!stepOk) return res;

				stepOk = _tipsComp.DropTip(param.TipsPosInDisk.Select(n => $"{TipMoundList[n - 1]}").ToArray());
				if (!stepOk)
				{
					res.AlarmInfo = GetErrorInfo(356);
					return res;
				}

				stepOk = CheckAndResponseInterruptSignal(res, out res);
				if (!stepOk) return res;

				// Optional follow-up after the drop: X shifts by PosIterOffset at speed 30, and
				// each tip target is reduced by GetTipsDropOffsetHeight, so ZPos 80 with an offset
				// of 2 becomes 78.
				if (param.IsPosIterPerform)
				{
					SetCurrentMoveAxisNames(new string[] { axisSc.Name }, true);
					stepOk = _axesComp.MoveAbs(axisSc.Name, param.XPos + param.PosIterOffset, 30);
					if (!stepOk)
					{
						res.AlarmInfo = GetErrorInfo(360);
						res.Result = ResultType.Fail;
						return res;
					}

					stepOk = CheckAndResponseInterruptSignal(res, out res);
					if (!stepOk) return res;

					SetCurrentMoveTipNames(tipNames, true);
					stepOk = _tipsComp.MoveAbsZ(tipNames, param.ZPos.Select(n => n - X9Tools.GetTipsDropOffsetHeight()).ToArray(), 30);
					if (!stepOk)
					{
						res.AlarmInfo = GetErrorInfo(358);
						return res;
					}
					// 检查运动状态
					bool isWaitMoveOk = _axesComp.IsMoveStop(new HXAxis[] { _axesComp.GetAxis(axisSc.Name) }, out bool isAlarmed, millSecond: 60);
					if (!isWaitMoveOk | isAlarmed)
					{
						res.AlarmInfo = GetErrorInfo(360);
						res.Result = ResultType.Fail;
						return res;
					}

					stepOk = CheckAndResponseInterruptSignal(res, out res);
					if (!stepOk) return res;
				}

				// 机械手Z轴到安全高度
				SetCurrentMoveTipNames(tipNames, true);
				// All selected tips return to SafeZPos, including any that the earlier raise step
				// skipped.
				stepOk = _tipsComp.MoveAbsZ(tipNames, Enumerable.Repeat<float>(param.SafeZPos, tipNames.Count()).ToArray(), 100);
				if (!stepOk)
				{
					res.AlarmInfo = GetErrorInfo(355);
					return res;
				}

				stepOk = CheckAndResponseInterruptSignal(res, out res);
				if (!stepOk) return res;

				#region 检查枪头脱掉了
				SetCurrentMoveTipNames(null, true);
				// When the mound check fails or reports a bad state, tipNamesInMound supplies the
				// channels. Their translated names fill the message, Details and one
				// AlarmSummarize entry, with AlarmCode ExecuteTimeout.
				stepOk = _tipsComp.CheckTipMound(param.TipsPosInDisk.Select(n => $"{TipMoundList[n - 1]}").ToArray(), false, out bool isTipMoundOk, out List<string> tipNamesInMound);
				if (!stepOk || !isTipMoundOk)
				{
					var tipNamesInDiskList = tipNamesInMound.Select(n => n).ToList();
					var nameList = ChannelTranslation.ChannelTransStringForm(tipNamesInDiskList);
					res.AlarmInfo = ($"{Tools.GetAlarmMsg(MachineMsg01020)}{Tools.GetAlarmMsg(MsgX9Comb00011)}:{string.Join(",", nameList)}");
					res.AlarmCode = AlarmCodeType.ExecuteTimeout;
					res.Details = ChannelTranslation.ChannelTransStringForm(tipNamesInDiskList);
					res.AlarmCollection.Add(new AlarmSummarize() { AlarmCode = res.AlarmCode, AlarmInfo = res.AlarmInfo, Details = new List<string>(res.Details) });
					return res;
				}
				#endregion

				res.Result = ResultType.Success;
				return res;
			}
			catch (Exception ex)
			{
				// The exception text becomes AlarmInfo, and Result stays Fail as initialised.
				res.AlarmInfo = ex.ToString();
				return res;
			}
			finally
			{
				// The finally block runs on every return, including the early refusals. Cancel
				// only signals the token. Task.Dispose throws when the task has not completed,
				// which the empty catch absorbs, and the final result is then logged.
				cancelSource.Cancel();
				try
				{
					if (unloadTipTask != null)
						unloadTipTask.Dispose();
				}
				catch (Exception) { }
				Tools.ExecLog($"{GetErrorInfo(107)}{JsonConvert.SerializeObject(res)}");
			}
		}
		#endregion
	}
}
