/*
 * Drives the sterilizing lamp output on the axes component and reports the outcome as an HxResult,
 * logging the request first and the serialized result on every exit through the finally block.
 */
using System;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
	public partial class MachineX3 : MachineBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override HxResult SterilizingLamp(int status, int id = 1)
		{
			HxResult hxResult = default(HxResult);
			if (!IsLanguageSet())
			{
				SetLanguage();
			}
			// Starts as Fail so each early return reports failure with only AlarmInfo set.
			hxResult = new HxResult
			{
				Information = ConcatStrings(GetSterilizingLampText(), status.ToString(), GetString(4802), id.ToString()),
				Result = ResultType.Fail
			};
			WriteLog(ConcatObjects(GetString(4964), status));
			try
			{
				if (_axesComp == null)
				{
					hxResult.AlarmInfo = GetAxesNotInitializedText();
					return hxResult;
				}
				if (_axesComp == null || !IsAxesConnected(_axesComp))
				{
					hxResult.AlarmInfo = (string)FormatAlarm(GetAxesNotConnectedText(), GetString(802), GetAxesName(_axesComp));
					return hxResult;
				}
				bool written = default(bool);
				// Any nonzero status turns the output on; only 0 turns it off, so status 2 writes
				// true.
				if (status == 0)
				{
					written = SetOutput(_axesComp, GetString(2946), false);
				}
				else
				{
					written = SetOutput(_axesComp, GetString(2946), true);
				}
				if (!written)
				{
					hxResult.AlarmInfo = GetSetOutputFailedText();
					return hxResult;
				}
				hxResult.Result = ResultType.Success;
				return hxResult;
			}
			catch (Exception ex)
			{
				// Exceptions become alarm text rather than propagating.
				hxResult.AlarmInfo = ex.ToString();
				return hxResult;
			}
			finally
			{
				WriteLog(ConcatText(GetString(5028), SerializeResult(hxResult)));
			}
		}
	}
}
