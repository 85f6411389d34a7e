/*
 * Implements tip unloading, relative Z and S moves and a tip presence check for one arm, plus
 * small static helpers that cast object arguments to concrete types and read fields of an aspirate
 * parameter object. The three motion methods share one sequence. They reset the shared interrupt
 * command, log the request, and reject the call when disconnected, uninitialized or under
 * emergency stop. They then map the arm id to a 1-based index and its axis set, optionally start a
 * pause watcher, and act through the tips component. In finally they cancel the watcher, wait for
 * it and log the result as JSON. Channel ids are 1-based positions into the arm's tip or Z-axis
 * name arrays.
 */
namespace DriverLib.Engine
{
	using System.Runtime.CompilerServices;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using System.Linq;
	using System.Threading;
	using DriverManager;
	using System;
	using DriverLib.Engine.Properties;
	using Newtonsoft.Json;
	using DriverLibrary;

	public partial class MachineX3 : MachineBase
	{
		/// <summary>
		/// Drops the tips of the given channels on one arm. The HxResult starts as Fail and becomes
		/// Success only after DropTip returns true, so every early exit keeps Fail with an
		/// AlarmInfo.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult ADPUnloadTip(int armId, int[] channelId = null)
		{
			SetLanguage();
			HxResult hxResult = new HxResult
			{
				Information = (string)ConcatText(UnloadTipText(), DecodeText(7312), ToJsonText(channelId)),
				Result = ResultType.Fail
			};
			Task task = null;
			CancellationTokenSource cancellation = new CancellationTokenSource();
			// Clears the static interrupt command shared by all MachineBase instances, so a value
			// left by an earlier call does not carry into this one.
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			LogInfo(ConcatText(DecodeText(7338), ToJsonText(channelId)));
			try
			{
				if (!Connected)
				{
					hxResult.AlarmInfo = GetConnectInfo();
					return hxResult;
				}

				if (!isInitialize)
				{
					hxResult.AlarmInfo = (string)NotInitializedText();
					return hxResult;
				}

				if (isEMGStop)
				{
					hxResult.AlarmInfo = (string)EmergencyStopText();
					return hxResult;
				}

				// FindIndex is 0-based but the axis component is indexed from 1, hence the +1: for
				// ArmIds {5, 7} and armId 7 this gives 2, and an unknown armId gives 0.
				int armIndex = ArmIds.FindIndex(value => value == armId) + 1;
				AxisSet axisSet = (AxisSet)GetAxisSetOf(_axesComp, armIndex);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = (string)AxisSetMissingText();
					return hxResult;
				}

				// The watcher is started before the channel check, so the empty-channel return
				// below also passes through the cancel-and-wait cleanup in finally.
				if (IsControlEnableInPause)
				{
					task = Task.Factory.StartNew(() => WatchControlPause(armIndex, cancellation.Token), cancellation.Token);
				}

				if (channelId == null || channelId.Length == 0)
				{
					hxResult.AlarmInfo = (string)ConcatText(ParameterText(), DecodeText(5908));
					return hxResult;
				}

				string[] tipNames = (string[])GetTipNames(axisSet);
				// Channel n maps to tipNames[n - 1]; channel 0 or a channel past the tip count
				// throws IndexOutOfRangeException, which the catch turns into AlarmInfo.
				bool dropped = _tipsComp.DropTip(channelId.Select(value => tipNames[value - 1]));
				if (!dropped)
				{
					hxResult.AlarmInfo = (string)DropTipFailedText();
					return hxResult;
				}

				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception ex)
			{
				hxResult.AlarmInfo = ex.ToString();
				return hxResult;
			}
			finally
			{
				// The token is cancelled before Wait so the watcher sees it end. A task cancelled
				// before it started makes Wait throw, and the empty catch absorbs that so the log
				// line still runs.
				if (cancellation != null)
				{
					cancellation.Cancel();
					cancellation.Dispose();
				}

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

				LogInfo(ConcatText(DecodeText(7406), ToJsonText(hxResult)));
			}
		}

		/// <summary>
		/// Moves the Z axes of the given channels by distance from their current positions, after a
		/// range check and a CheckSafeMoveZ query decide whether and how to move.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HxResult ADPZMoveRelative(int armId, float distance, int[] channelId = null)
		{
			SetLanguage();
			HxResult hxResult = new HxResult
			{
				Information = (string)ConcatText(ZMoveText(), FormatText(DecodeText(7468), distance)),
				Result = ResultType.Fail
			};
			// These four are filled by CheckSafeMoveZ through ref parameters.
			bool allSafe = false;
			List<int> unsafeIndexes = null;
			bool liftSafe = false;
			float[] liftHeights = null;
			Task task = null;
			CancellationTokenSource cancellation = new CancellationTokenSource();
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			LogInfo(FormatText(DecodeText(7766), distance));
			try
			{
				if (!Connected)
				{
					hxResult.AlarmInfo = GetConnectInfo();
					return hxResult;
				}

				if (!isInitialize)
				{
					hxResult.AlarmInfo = (string)NotInitializedText();
					return hxResult;
				}

				if (isEMGStop)
				{
					hxResult.AlarmInfo = (string)EmergencyStopText();
					return hxResult;
				}

				int armIndex = ArmIds.FindIndex(value => value == armId) + 1;
				AxisSet axisSet = (AxisSet)GetAxisSetOf(_axesComp, armIndex);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = (string)AxisSetMissingText();
					return hxResult;
				}

				if (channelId == null || channelId.Length == 0)
				{
					hxResult.AlarmInfo = (string)ConcatText(ParameterText(), DecodeText(5908));
					return hxResult;
				}

				string[] zAxisNames = (string[])GetZAxisNames(axisSet);
				List<AxisPos> axesToVerify = new List<AxisPos>();
				float[] verifyAxisPoss = new float[channelId.Length];
				for (int i = 0; i < channelId.Length; i++)
				{
					HXAxis axis = (HXAxis)GetTipAxis(_tipsComp, zAxisNames[channelId[i] - 1]);
					// Target is current position plus distance: a Z axis at 20 with distance -5 is
					// sent to 15. verifyAxisPoss keeps channel order so it pairs with axisNames
					// below.
					verifyAxisPoss[i] = GetAxisPosition(axis) + distance;
					axesToVerify.Add(new AxisPos(zAxisNames[channelId[i] - 1], verifyAxisPoss[i]));
				}

				// CheckTipPosIsInRange writes its outcome back into hxResult through the out
				// parameter, so a false return already carries its alarm text.
				if (!CheckTipPosIsInRange(axesToVerify, hxResult, out hxResult))
				{
					return hxResult;
				}

				if (IsControlEnableInPause)
				{
					task = Task.Factory.StartNew(() => WatchControlPause(armIndex, cancellation.Token), cancellation.Token);
				}

				string[] tipNames = (string[])GetTipNames(axisSet);
				// Lazy sequence, evaluated again by each call that enumerates it.
				IEnumerable<string> axisNames = channelId.Select(value => tipNames[value - 1]);
				_tipsComp.CheckSafeMoveZ(axisNames, verifyAxisPoss, ref allSafe, ref unsafeIndexes,
					ref liftSafe, ref liftHeights);
				bool moved;
				// When allSafe is true only the requested channels move to their targets;
				// otherwise liftSafe selects the lift heights from the check; if neither holds,
				// the call fails without motion.
				if (allSafe)
				{
					SetCurrentMoveTipNames(axisNames, true);
					moved = _tipsComp.MoveAbsZ(axisNames, verifyAxisPoss, 30);
				}
				else if (liftSafe)
				{
					// This branch moves every tip of the arm, not only the requested channels, to
					// the positions returned in liftHeights.
					SetCurrentMoveTipNames((IEnumerable<string>)GetTipNames(axisSet), true);
					moved = _tipsComp.MoveAbsZ((IEnumerable<string>)GetTipNames(axisSet), liftHeights, 100);
				}
				else
				{
					hxResult.AlarmInfo = (string)ConcatText(MoveZFailedText(), DecodeText(802), ParameterText());
					return hxResult;
				}

				if (!moved)
				{
					hxResult.AlarmInfo = (string)MoveZFailedText();
					return hxResult;
				}

				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception ex)
			{
				hxResult.AlarmInfo = ex.ToString();
				return hxResult;
			}
			finally
			{
				if (cancellation != null)
				{
					cancellation.Cancel();
					cancellation.Dispose();
				}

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

				LogInfo(ConcatText(DecodeText(7848), ToJsonText(hxResult)));
			}
		}

		/// <summary>
		/// Moves each given channel's S axis by distance: a positive distance becomes an aspirate
		/// of that amount and a negative one a dispense of its magnitude.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HxResult ADPSMoveRelative(int armId, float distance, int[] channelId = null)
		{
			SetLanguage();
			HxResult hxResult = new HxResult
			{
				Information = (string)ConcatText(SMoveText(), FormatText(DecodeText(7468), distance)),
				Result = ResultType.Fail
			};
			AlarmCodeType[] alarmCodes = null;
			Task task = null;
			CancellationTokenSource cancellation = new CancellationTokenSource();
			MachineBase.currentInterruptCammand = InterruptCammand.None;
			LogInfo(FormatText(DecodeText(7908), distance));
			try
			{
				if (!Connected)
				{
					hxResult.AlarmInfo = GetConnectInfo();
					return hxResult;
				}

				if (!isInitialize)
				{
					hxResult.AlarmInfo = (string)NotInitializedText();
					return hxResult;
				}

				if (isEMGStop)
				{
					hxResult.AlarmInfo = (string)EmergencyStopText();
					return hxResult;
				}

				int armIndex = ArmIds.FindIndex(value => value == armId) + 1;
				AxisSet axisSet = (AxisSet)GetAxisSetOf(_axesComp, armIndex);
				if (axisSet == null)
				{
					hxResult.AlarmInfo = (string)AxisSetMissingText();
					return hxResult;
				}

				if (channelId == null || channelId.Length == 0)
				{
					hxResult.AlarmInfo = (string)ConcatText(ParameterText(), DecodeText(5908));
					return hxResult;
				}

				string[] tipNames = (string[])GetTipNames(axisSet);
				for (int i = 0; i < channelId.Length; i++)
				{
					HXTip tip = (HXTip)GetTip(_tipsComp, tipNames[channelId[i] - 1]);
					// Target is the tip's current S position plus distance, compared with the
					// tip's maximum; the first channel over it ends the call before the watcher
					// starts or anything moves.
					float targetPosition = GetPosition(GetTipSAxis(tip)) + distance;
					if (targetPosition > GetTipMaxPosition(tip))
					{
						hxResult.AlarmInfo = (string)ConcatText(OutOfRangeText(), DecodeText(7990));
						return hxResult;
					}
				}

				if (IsControlEnableInPause)
				{
					task = Task.Factory.StartNew(() => WatchControlPause(armIndex, cancellation.Token), cancellation.Token);
				}

				// Resolves each channel to its tip and takes the tip name; because the query is
				// lazy, GetTip runs again on every enumeration, including the Count calls below.
				IEnumerable<string> moveNames = channelId
					.Select(value => (HXTip)GetTip(_tipsComp, tipNames[value - 1]))
					.Select(tip => tip.Name);
				SetCurrentMoveAxisNames(moveNames, true);
				bool moved;
				// The sign picks the command: 2.5 aspirates 2.5 on every channel, -2.5 dispenses
				// 2.5, and 0 is rejected as a parameter error.
				if (distance > 0f)
				{
					moved = _tipsComp.Aspirate(ref alarmCodes, moveNames,
						Enumerable.Repeat(distance, moveNames.Count()).ToArray(), false, true);
				}
				else if (distance < 0f)
				{
					moved = _tipsComp.Dispense(ref alarmCodes, moveNames,
						Enumerable.Repeat(-distance, moveNames.Count()).ToArray(), (float[])null, false);
				}
				else
				{
					hxResult.AlarmInfo = (string)ParameterText();
					return hxResult;
				}

				if (!moved)
				{
					hxResult.AlarmInfo = (string)MoveSFailedText();
					return hxResult;
				}

				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception ex)
			{
				hxResult.AlarmInfo = ex.ToString();
				return hxResult;
			}
			finally
			{
				if (cancellation != null)
				{
					cancellation.Cancel();
					cancellation.Dispose();
				}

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

				LogInfo(ConcatText(DecodeText(8012), ToJsonText(hxResult)));
			}
		}

		/// <summary>
		/// Returns 0 when CheckTipMound completes and -1 otherwise, including for an unknown arm,
		/// an arm index above ArmNum or no channels; isExist stays false on those early returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
		{
			bool hasTipAnyOne = false;
			List<string> tipNamesHolded = null;
			isExist = false;
			int armIndex = ArmIds.FindIndex(value => value == armId) + 1;
			AxisSet axisSet = (AxisSet)GetAxisSetOf(_axesComp, armIndex);
			if (axisSet == null || armIndex > ArmNum)
			{
				return -1;
			}

			if (channelId == null || channelId.Length == 0)
			{
				return -1;
			}

			// GetTipNames is called again for each channel inside the selector.
			bool checkDone = _tipsComp.CheckTipMound(channelId.Select(value => ((string[])GetTipNames(axisSet))[value - 1]), true,
				ref hasTipAnyOne, ref tipNamesHolded);
			// isExist is true when any tip is reported, or when the number of held names differs
			// from the number of requested channels.
			isExist = hasTipAnyOne || !(tipNamesHolded.Count == channelId.Length);
			return checkDone ? 0 : -1;
		}

		/// <summary>
		/// Instance setup is delegated to InitializeMachine.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MachineX3()
		{
			InitializeMachine();
		}

		/// <summary>
		/// Runs once for the type before its first use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static MachineX3()
		{
			InitializeStatic();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText1()
		{
			return Resources.Text1();
		}

		/// <summary>
		/// This and the following field readers cast the object argument to AspirateMParamSH; any
		/// other type throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetArmId(object param)
		{
			return ((AspirateMParamSH)param).armId;
		}

		/// <summary>
		/// Both arguments are cast to string before joining; a non-string throws
		/// InvalidCastException and a null string joins as empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatText(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		/// <summary>
		/// Serializes with Json.NET default settings, so a null channel array is logged as the text
		/// null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToJsonText(object value)
		{
			return JsonConvert.SerializeObject(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DecodeText(int id)
		{
			return StringTable.Get(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LogInfo(object value)
		{
			LogHelper.Info((string)value);
		}

		/// <summary>
		/// Unlike its neighbours this helper writes, changing followupType on the passed parameter
		/// object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFollowupType(object param, int value)
		{
			((AspirateMParamSH)param).followupType = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object NotInitializedText()
		{
			return Resources.NotInitialized;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText2()
		{
			return Resources.Text2();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object EmergencyStopText()
		{
			return Resources.EmergencyStop;
		}

		/// <summary>
		/// Casts the component to AxesComp and looks up the 1-based arm index the callers compute
		/// from ArmIds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAxisSetOf(object axesComp, int armIndex)
		{
			return ((AxesComp)axesComp).GetAxisSet(armIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AxisSetMissingText()
		{
			return Resources.AxisSetMissing();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetBaseZAxisVal(object param)
		{
			return ((AspirateMParamSH)param).basezAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetZAxisVal(object param)
		{
			return ((AspirateMParamSH)param).zAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText3()
		{
			return Resources.Text3();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPAxisVal(object param)
		{
			return ((AspirateMParamSH)param).pAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetBeforeAirPAxisVal(object param)
		{
			return ((AspirateMParamSH)param).beforeAirpAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetAfterAirPAxisVal(object param)
		{
			return ((AspirateMParamSH)param).afterAirpAxisVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float GetMixVolume(object param)
		{
			return ((AspirateMParamSH)param).mixvolume;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText4()
		{
			return Resources.Text4();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBeforeAir(object param)
		{
			return ((AspirateMParamSH)param).isBeforeAir;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAfterAir(object param)
		{
			return ((AspirateMParamSH)param).isAfterAir;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsIncLiquidBefore(object param)
		{
			return ((AspirateMParamSH)param).isIncLiquidBefore;
		}
	}
}
