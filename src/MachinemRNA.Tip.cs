/*
 * Loads pipette tips onto one arm of the machine and reports the outcome as an HxResult that
 * starts as Fail and only becomes Success at the very end. The caller's parameters are copied and
 * converted, then checked against the machine state (connection, initialisation, homing, emergency
 * stop) and against tip ranges. From them the method computes per-tip target points and moves the
 * hardware in a fixed order: tip Z axes to a safe height, arm Z, gripper preparation, X and tip
 * spacing, and finally the load motion chosen by TipType. A background ObjectIsInHandTest task
 * runs during the moves and is always cancelled and awaited in the finally block before the result
 * is logged.
 */
using DataRWDalDrive;
using DriverLibrary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
	public partial class MachinemRNA
	{
		/// <summary>
		/// Tip加载
		/// </summary>
		/// <param name="param">参数</param>
		/// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override HxResult LoadTip(LoadTipsMParamSH param)
		{
			SetLanguage();
			// Every early return below leaves Result as Fail; only the end of the try block sets
			// Success.
			HxResult result = new HxResult { Information = MethodBase.GetCurrentMethod() + param.LoadTipMode.ToString(), Result = ResultType.Fail };
			bool detected = false;
			bool isBreak = false;
			List<string> errTips = null;
			Task task = null;
			CancellationTokenSource taskCancellationTokenSource = new CancellationTokenSource();
			#region 标志位恢复
			// The shared static interrupt flag is cleared before any step runs.
			MachinemRNA.currentInterruptCammand = InterruptCammand.None;
			#endregion
			// The JSON round trip creates a separate copy of param, so the conversions and
			// reassignments below change the copy, not the caller's object.
			string json = JsonConvert.SerializeObject(param);
			DriverLog.WriteLog(GetLanguageInfo(6198) + json);
			param = JsonConvert.DeserializeObject<LoadTipsMParamSH>(json);
			param.SourceIDs = ConvertTipIDs(param.SourceIDs);
			param.ValueGripperDeckZ = ConvertTipSpacings(param.ValueGripperDeckZ);
			CheckTipHeights(param.LoadTipHeights);
			DriverLog.WriteLog(GetLanguageInfo(12446) + JsonConvert.SerializeObject(param));
			// Target height for every tip Z axis before any horizontal motion.
			float tipSafeHeight = 0f;
			try
			{
				#region 变量
				int[] sources = param.SourceIDs;

				bool stepOk;
				#endregion

				if (!Connected)
				{
					result.AlarmInfo = GetConnectInfo();
					return result;
				}

				if (!isInitialize)
				{
					result.AlarmInfo = GetModeInfo(48);
					return result;
				}

				if (!isHome)
				{
					result.AlarmInfo = GetModeInfo(54);
					return result;
				}

				if (isEMGStop)
				{
					result.AlarmInfo = GetModeInfo(509);
					return result;
				}

				// ArmIds is searched for a zero-based index and 1 is added, so arm IDs are
				// 1-based; an unknown EngineArmID gives 0.
				int armID = ArmIds.FindIndex(s => s == param.EngineArmID) + 1;   // 机械臂ID
				AxisSet armAxes = _axesComp.GetArmAxisSet(armID);  // 机械臂的轴
				//鲁棒性判断
				if (armAxes == null || armID > ArmNum)
				{
					result.AlarmInfo = GetModeInfo(755);
					return result;
				}

				// Sources must be non-empty, each in 1..TipsAll.Count, and unique; for example {1,
				// 1} or {0} is rejected.
				if (sources.Length == 0 || sources.Any(s => s < 1 || s > _tipsComp.TipsAll.Count) || !(sources.Distinct().Count() == sources.Length))
				{
					result.AlarmInfo = GetModeInfo(309);
					return result;
				}
				// Stack height may not exceed the lowest load height; with heights {50, 48} a
				// stack height of 49 fails. An empty LoadTipHeights makes Min throw, which the
				// catch block turns into the alarm text.
				if (param.StackTipsHeight > param.LoadTipHeights.Min())
				{
					result.AlarmInfo = GetModeInfo(9030);
					return result;
				}
				if (param.ValueGripperDeckZ.Any(s => s < 0))
				{
					result.AlarmInfo = GetLanguageInfo(12458) + GetLanguageInfo(12464);
					return result;
				}

				//Tip锥头高度
				if (param.TipType == 1 && param.TipConeHeight == 0)
				{
					result.AlarmInfo = GetLanguageInfo(12458) + GetLanguageInfo(6334);
					return result;
				}

				#region 机械手改动
				// Example: LoadTipZ 100 with a current tips length of 10 becomes 100 - 27 + 10 =
				// 83.
				param.LoadTipZ = param.LoadTipZ - 27f + GetCurrentTipsLength(sources, param.ValueGripperDeckZ);
				#endregion
				Point3D intoPoint = new Point3D(param.LoadTPosition, param.LoadTipZ, param.LoadTipHeights[0], 0);
				// One point per selected tip, all derived from the same entry point through
				// SelectNumber.
				Point3D[] Points = sources.Select(s => SelectNumber(intoPoint, s)).ToArray();

				param.AveragePos = Points.Select(s => s.y).Average();
				param.LoadTipZ = Points[0].z;
				// From here on LoadTipHeights holds the per-tip computed z values, one per source,
				// replacing what the caller sent.
				param.LoadTipHeights = Points.Select(s => s.z).ToArray();
				DriverLog.WriteLog(GetLanguageInfo(6280) + JsonConvert.SerializeObject(param));

				List<AxisPos> axesPos = new List<AxisPos>();
				axesPos.Add(new AxisPos(armAxes.XAxisName, param.LoadTPosition));
				// The X target is range-checked on its own before the tip axes are checked.
				if (!CheckAxisPosIsInRange(axesPos, result, out result)) return result;

				axesPos.Clear();
				// The first point's x is checked on the first tip axis, its y on the last tip
				// axis, and both the highest load height and the stack height on the Z axis of the
				// first selected tip.
				axesPos.Add(new AxisPos(armAxes.TipNames[0], Points[0].x));
				axesPos.Add(new AxisPos(armAxes.TipNames[_tipsComp.TipsAll.Count - 1], Points[0].y));
				axesPos.Add(new AxisPos(armAxes.TipZAxisNames[sources[0] - 1], param.LoadTipHeights.Max()));
				axesPos.Add(new AxisPos(armAxes.TipZAxisNames[sources[0] - 1], param.StackTipsHeight));
				if (!CheckTipPosIsInRange(axesPos, result, out result)) return result;

				// Lazily evaluated sequence of the selected tips' axis names, enumerated again at
				// each later use.
				IEnumerable<string> tipnames = sources.Select(s => armAxes.TipNames[s - 1]);
				//检查Tips是否安放到位
				stepOk = _tipsComp.CheckTipMound(tipnames, false, ref detected, ref errTips);
				// A failed check or a missing detection aborts before anything moves, listing the
				// tips in errTips.
				if (!stepOk || !detected)
				{
					result.AlarmInfo = GetCombinationLanguageInfo(0, 6332, 0, 182, 748, 0, (int)LPStringInfoFrom.Machine_Engine) + GetLanguageInfo(796) + string.Join(GetLanguageInfo(802), errTips);
					return result;
				}

				// Runs alongside the moves until the token is cancelled in the finally block.
				task = Task.Factory.StartNew(ObjectIsInHandTest, taskCancellationTokenSource.Token);

				List<HXAxis> PosAxes = armAxes.TipZAxisNames.Select(SelectAxes).ToList();
				// Only Z axes more than 0.01 away from the safe height are moved.
				List<HXAxis> needMoveZAxes = PosAxes.FindAll(s => Math.Abs(s.GetPosNew() - tipSafeHeight) > 0.01);
				IEnumerable<string> needMoveAxisNames = needMoveZAxes.Select(SelectAxisName);
				if (needMoveZAxes.Count > 0)
				{
					SetCurrentMoveTipNames(needMoveAxisNames, true);
					stepOk = _tipsComp.MoveAbsZ(needMoveAxisNames, Enumerable.Repeat(tipSafeHeight, needMoveZAxes.Count).ToArray(), 100);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(587); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;
				}

				HXAxis gripperFirstAxis = _grippersComp.Axes.First(s => s.Name == armAxes.GripperZAxisName);
				float gripperFirstAxisPos = (float)gripperFirstAxis.GetPosNew();
				HXAxis armFirstAxis = _axesComp.Axes.First(s => s.Name == armAxes.ZAxisName);
				//夹爪收到提放枪头安全高度
				if (Math.Abs(armFirstAxis.GetPosNew() - armFirstAxis.GetUpPoint()) > 0.01)
				{
					SetCurrentMoveAxisNames(new[] { armAxes.ZAxisName }, true);
					stepOk = _axesComp.AbsMove(armAxes.ZAxisName, 0f, 100, true, 60);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(317); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;
				}
				var gripper = (HXGripper)_grippersComp.GetOneComponentByKey(armAxes.GripperName);
				HXAxis xAxis = _grippersComp.Axes.First(s => s.Name == armAxes.GripperClampAxisName);
				// The sense of "opened" depends on gripper type: a TipGripper counts as opened
				// below OpenPos, other types above it.
				var isGriperOpened = gripper.GripType == GripType.TipGripper ? xAxis.GetPosNew() < gripper.OpenPos : xAxis.GetPosNew() > gripper.OpenPos;

				var armAxis = _axesComp.GetFirstAxisByName(armAxes.XAxisName);
				var yAxis = _axesComp.GetFirstAxisByName(armAxes.YAxisName);
				// Each flag is one-sided: true only when the first value exceeds the second by
				// more than 0.01, e.g. 200 vs 150 is true, 150 vs 200 is false.
				bool isArmAbsFlag = param.LoadTPosition - gripper.GetZOnGripperAxis() > 0.01f;
				bool isYAbsFlag = armAxis.GetPosNew() - gripper.GetZOnGripperAxis() > 0.01f;
				bool isZAbsFlag = yAxis.GetPosNew() - gripper.GetYOnGripperAxis() > 0.01f;

				// Non-short-circuit | evaluates all four flags; any true one triggers gripper and
				// arm preparation.
				if (isGriperOpened | isArmAbsFlag | isYAbsFlag | isZAbsFlag)
				{
					#region 夹爪
					// When not already gripping and an object is detected in hand, the wring axis
					// is returned to 0 if it is off by more than 0.1.
					if (!isGriped)
					{
						stepOk = _grippersComp.CheckObjectInHand(armAxes.GripperName, false, ref detected, true);
						if (stepOk & detected)
						{
							HXAxis wringAxis = _grippersComp.Axes.First(s => s.Name == armAxes.GripperWringAxisName);
							if (Math.Abs((float)wringAxis.GetPosNew()) > 0.1)
							{
								SetCurrentMoveAxisNamesOfGripper(new[] { armAxes.GripperWringAxisName }, true);
								stepOk = _grippersComp.Wring(armAxes.GripperName, 0f, 100, 30f, 10);
								if (!stepOk) { result.AlarmInfo = GetModeInfo(21069); return result; }
								if (!CheckAndResponseInterruptSignal(result, out result)) return result;
							}
						}
					}
					#endregion

					#region 机械手动
					// & binds tighter than &&, so this reads ((isYAbsFlag | isZAbsFlag) &
					// isArmAbsFlag) && gripper Z away from its bottom position. Only the flagged
					// axis gets the gripper target; the other keeps its current position.
					if ((isYAbsFlag | isZAbsFlag) & isArmAbsFlag && Math.Abs(gripperFirstAxisPos - gripper.GetBottomZWithTip()) > 0.1)
					{
						SetCurrentMoveAxisNames(new[] { armAxes.XAxisName, armAxes.YAxisName }, true);
						stepOk = _axesComp.AbsMove(armAxes.XAxisName, armAxes.YAxisName, isYAbsFlag ? gripper.GetZOnGripperAxis() : armAxis.GetPosNew(), isZAbsFlag ? gripper.GetYOnGripperAxis() : yAxis.GetPosNew(), 100, true);
						if (!stepOk) { result.AlarmInfo = GetModeInfo(887); return result; }
						if (!CheckAndResponseInterruptSignal(result, out result)) return result;
					}
					#endregion

					#region 夹爪吸头调整
					if (isGriperOpened | isArmAbsFlag)
					{
						// The gripper Z is moved to its bottom-with-tip position only when it is
						// more than 0.1 away.
						if (Math.Abs(gripperFirstAxisPos - gripper.GetBottomZWithTip()) > 0.1)
						{
							SetCurrentMoveAxisNamesOfGripper(new[] { armAxes.GripperZAxisName }, true);
							stepOk = _grippersComp.AbsMove(armAxes.GripperName, gripper.GetBottomZWithTip(), 100, 0f, 60);
							if (!stepOk) { result.AlarmInfo = GetModeInfo(1030); return result; }
							if (!CheckAndResponseInterruptSignal(result, out result)) return result;
						}
					}
					#endregion
				}

				#region XY轴
				// In this branch the X move is issued first, the tip spacing is adjusted, and X
				// completion is awaited afterwards through IsMoveStop.
				if (isXYMoveAsync)
				{
					SetCurrentMoveAxisNames(new[] { armAxes.XAxisName }, false);
					stepOk = _axesComp.AbsMove(armAxes.XAxisName, param.LoadTPosition, 100);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(709); return result; }

					#region 判断是否需要移动
					float[] targetSpacings = param.ValueGripperDeckZ;
					float[] currentSpacings = this._tipsComp.tips.SeparationDistance;
					float p0yPos = (float)_tipsComp.GetFirstAxisByName(armAxes.TipNames[sources[0] - 1]).GetPosNew();
					bool isAxesWindowDrive = false;

					// currentSpacings is indexed with targetSpacings' length, so it must be at
					// least as long.
					for (int ie = 0; ie < targetSpacings.Length; ie++)
					{
						if (Math.Abs(targetSpacings[ie] - currentSpacings[ie]) > 0.1)
						{
							isAxesWindowDrive = true;
							break;
						}
					}
					#endregion

					// Tips move when the first selected tip is more than 0.1 from Points[0].x, or
					// any spacing differs by more than 0.1 (e.g. 9.0 vs 9.2).
					if (Math.Abs(p0yPos - Points[0].x) > 0.1 | isAxesWindowDrive)
					{
						SetCurrentMoveTipNames(armAxes.TipNames, true);
						stepOk = _tipsComp.MoveTip(Points[0].y, targetSpacings, 100);
						if (!stepOk) { result.AlarmInfo = GetModeInfo(46); return result; }
						if (!CheckAndResponseInterruptSignal(result, out result)) return result;
					}
					// Non-short-circuit | ensures isBreak is read after IsMoveStop has set it; a
					// timeout or break fails with the absolute-move error code.
					if (!_axesComp.IsMoveStop(new[] { _axesComp.GetFirstAxisByName(armAxes.XAxisName) }, ref isBreak, 60, 0, true) | isBreak)
					{
						result.AlarmInfo = GetCombinationLanguageInfo(0, 319, DriverLib.Engine.Machine.X5.VMStaticClass.MachineStaticClass.AbsMoveErrorCode);
						result.Result = ResultType.Fail;
						return result;
					}
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;
					// Clears the list of axes currently recorded as moving.
					SetCurrentMoveAxisNames(new string[0], true);
				}
				else
				{
					// Sequential path: tip spacing is set first, then X moves and is waited for,
					// with an interrupt check after each step.
					float[] targetSpacings = param.ValueGripperDeckZ;
					float[] currentSpacings = this._tipsComp.tips.SeparationDistance;
					float p0yPos = (float)_tipsComp.GetFirstAxisByName(armAxes.TipNames[sources[0] - 1]).GetPosNew();
					bool isAxesWindowDrive = false;

					for (int ie = 0; ie < targetSpacings.Length; ie++)
					{
						if (Math.Abs(targetSpacings[ie] - currentSpacings[ie]) > 0.1)
						{
							isAxesWindowDrive = true;
							break;
						}
					}
					if (Math.Abs(p0yPos - Points[0].x) > 0.1 | isAxesWindowDrive)
					{
						SetCurrentMoveTipNames(armAxes.TipNames, true);
						stepOk = _tipsComp.MoveTip(Points[0].y, targetSpacings, 100);
						if (!stepOk) { result.AlarmInfo = GetModeInfo(46); return result; }
						if (!CheckAndResponseInterruptSignal(result, out result)) return result;
					}
					SetCurrentMoveAxisNames(new string[0], true);
					SetCurrentMoveAxisNames(new[] { armAxes.XAxisName }, false);
					stepOk = _axesComp.AbsMove(armAxes.XAxisName, param.LoadTPosition, 100, true, 60);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(709); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;
				}
				#endregion

				// TipType 0 and 1 return here with alarm 50 and Result still Fail, after the
				// positioning but before any tip Z descent.
				if (param.TipType == 0) { result.AlarmInfo = GetModeInfo(50); return result; }
				if (param.TipType == 1) { result.AlarmInfo = GetModeInfo(50); return result; }
				#region QPCR Tips
				// Moves to the per-tip load heights, pauses 3 seconds, then lifts every selected
				// tip to the stack height.
				if (param.TipType == 2)
				{
					SetCurrentMoveTipNames(tipnames, true);
					stepOk = _tipsComp.MoveAbsZ(tipnames, param.LoadTipHeights, 100);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(2215); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;
					Thread.Sleep(3000);
					SetCurrentMoveTipNames(tipnames, true);
					stepOk = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.StackTipsHeight, tipnames.Count()).ToArray(), 100);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(587); return result; }
				}
				#endregion
				#region TECAN Tips
				else if (param.TipType == 3)
				{
					// Example with a load height of 120: the first move goes to 105, then LoadTip
					// receives 120 - 40 = 80 as its last argument.
					float installHeight = 15;
					SetCurrentMoveTipNames(tipnames, true);
					stepOk = _tipsComp.MoveAbsZ(tipnames, param.LoadTipHeights.Select(s => s - installHeight).ToArray(), 100);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(2215); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;

					installHeight = 40;
					SetCurrentMoveTipNames(tipnames, true);
					stepOk = _tipsComp.LoadTip(tipnames, param.LoadTipHeights, 0, 0, param.LoadTipHeights[0] - installHeight);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(2215); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;
					SetCurrentMoveTipNames(tipnames, true);
					stepOk = _tipsComp.MoveAbsZ(tipnames, Enumerable.Repeat(param.StackTipsHeight, tipnames.Count()).ToArray(), 100);
					if (!stepOk) { result.AlarmInfo = GetModeInfo(587); return result; }
					if (!CheckAndResponseInterruptSignal(result, out result)) return result;

					//检查Tips是否安放到位
					SetCurrentMoveTipNames(null, true);
					// Mounting is checked again with the flag set to true; a failure fills
					// AlarmCode, Details and AlarmCollection with the translated channel names.
					stepOk = _tipsComp.CheckTipMound(tipnames, true, ref detected, ref errTips);
					if (!stepOk || !detected)
					{
						List<string> machinetips = errTips.Select(s => tipstrans.TipStringFormat(s)).ToList();
						result.AlarmInfo = GetCombinationLanguageInfo(0, 6332, 0, 182, 748, 0, (int)LPStringInfoFrom.Machine_Engine) + GetLanguageInfo(10632) + string.Join(GetLanguageInfo(802), DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransStringForm(machinetips));
						result.AlarmCode = AlarmCodeType.LoadTipErrInfo;
						result.Details = DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation.ChannelTransStringForm(machinetips);
						result.AlarmCollection.Add(new AlarmSummarize { AlarmCode = result.AlarmCode, AlarmInfo = result.AlarmInfo, Details = new List<string>(result.Details) });
						return result;
					}
				}
				#endregion
				// TipType values other than 0 to 3 also reach this point, with no Z descent
				// performed.
				result.Result = ResultType.Success;
				return result;
			}
			catch (Exception ex)
			{
				// The exception text becomes the alarm while Result stays Fail.
				result.AlarmInfo = ex.ToString();
				return result;
			}
			finally
			{
				// Cancelling and then waiting keeps the background task from outliving this call.
				// Exceptions from Wait are swallowed so the log line below still runs.
				taskCancellationTokenSource.Cancel();

				#region 强制关闭异步任务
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

				#endregion

				// The final result is logged on every path, including early returns and
				// exceptions.
				DriverLog.WriteLog(GetLanguageInfo(6238) + JsonConvert.SerializeObject(result));
			}
		}
	}
}
