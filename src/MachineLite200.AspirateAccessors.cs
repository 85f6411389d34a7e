/*
 * Checks whether a tip is mounted on an arm, and provides many static helpers that take loosely
 * typed object arguments, cast them to their concrete types, and then either read one field or
 * forward one call. Most helpers read a single setting from an AspirateMParam, such as positions,
 * speeds, delays, mix and air options or check thresholds. Others expose an axis from an AxisSet,
 * forward a motion or tip-setting call to AxesComp or TipsComp, or wrap a framework call such as
 * Task.Factory.StartNew, Thread.Sleep, string.Format or JsonConvert.SerializeObject. The helpers
 * keep no state of their own; the only writes are the two setters that change fields on the
 * AxesComp passed in. Because the casts are direct casts, an argument of the wrong type throws
 * InvalidCastException at the cast instead of yielding a default.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineLite200 : MachineBase
    {
        /// <summary>
        /// Returns 0 when the tip check call succeeds and -1 otherwise, reporting the mounted state
        /// through isExist; channelId is accepted but the check runs on the arm's S axis as a
        /// whole.
        /// </summary>
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            // The caller's arm id is not used as an index directly: it is looked up in ArmIds and
            // turned into a one-based position, so with ArmIds = [3, 5] an armId of 5 gives index
            // 1 and nextArmid 2. An id missing from ArmIds gives FindIndex -1 and so nextArmid 0.
            int nextArmid = armId;
            isExist = false;
            bool tipMounted = false;
            nextArmid = ArmIds.FindIndex(id => id == nextArmid) + 1;
            AxisSet axisSet = _axesComp.GetAxisSet(nextArmid);

            // The axis set is fetched before this range test, so both a null set and a position
            // past ArmNum end here; isExist was already set to false, so the out value is false on
            // this path.
            if (axisSet == null || nextArmid > ArmNum)
            {
                return -1;
            }
            // The tip check is made on the S axis of the arm's axis set. checkOk is the call's own
            // success flag, and tipMounted carries the mounted state back through the ref argument. A
            // failed call still leaves isExist holding whatever tipMounted was set to.
            bool checkOk = _tipsComp.CheckTipMound(axisSet.AxisS, true, ref tipMounted);
            isExist = tipMounted;
            // Only checkOk decides the return code; a successful check that finds no tip still
            // returns 0 with isExist false.
            return checkOk ? 0 : -1;
        }

        public MachineLite200()
        {
        }

        static MachineLite200()
        {
        }

        /// <summary>
        /// Each numbered GetResource helper forwards to the Resources method with the same number
        /// and hands back its result as object for the caller to cast.
        /// </summary>
        internal static object GetResource01()
        {
            return Resources.Resource01();
        }

        /// <summary>
        /// A null argument throws NullReferenceException, and any object that is not an
        /// AspirateMParam throws InvalidCastException; the same holds for every AspirateMParam
        /// getter below.
        /// </summary>
        internal static int GetArmId(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).armId;
        }

        /// <summary>
        /// Both arguments must be strings or null; string.Concat treats null as empty, so null and
        /// "ab" give "ab", while a boxed number throws InvalidCastException.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Serializes with Newtonsoft's default settings; a null value yields the four-character
        /// text null rather than an empty string.
        /// </summary>
        internal static object SerializeToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// The message is cast to string before logging, so a non-string argument throws and
        /// nothing is written to the log.
        /// </summary>
        internal static void LogInfo(object message)
        {
            LogHelper.Info((string)message);
        }

        internal static object GetResource02()
        {
            return Resources.Resource02();
        }

        internal static object GetResource03()
        {
            return Resources.Resource03();
        }

        internal static object GetResource04()
        {
            return Resources.Resource04();
        }

        /// <summary>
        /// The armId goes straight to GetAxisSet; unlike ADPCheckTip, no mapping through ArmIds is
        /// done, so callers must pass the value GetAxisSet expects.
        /// </summary>
        internal static object GetArmAxisSet(object axesComp, int armId)
        {
            return ((AxesComp)axesComp).GetAxisSet(armId);
        }

        internal static object GetResource05()
        {
            return Resources.Resource05();
        }

        /// <summary>
        /// Writes onto the AxesComp instance passed in, so any other code holding that same
        /// instance sees the new arm id from then on.
        /// </summary>
        internal static void SetCurrentMoveArmId(object axesComp, int armId)
        {
            ((AxesComp)axesComp).CurrentMoveArmID = armId;
        }

        /// <summary>
        /// Like SetCurrentMoveArmId, this changes shared state on the given AxesComp rather than
        /// returning a value.
        /// </summary>
        internal static void SetCurrentActionType(object axesComp, int actionType)
        {
            ((AxesComp)axesComp).CurrentActionType = actionType;
        }

        internal static float GetBaseZAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).basezAxisVal;
        }

        internal static float GetZAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).zAxisVal;
        }

        internal static object GetResource06()
        {
            return Resources.Resource06();
        }

        internal static float GetPAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).pAxisVal;
        }

        /// <summary>
        /// The before and after air values are separate fields, read independently of the
        /// isBeforeAir and isAfterAir flags below; pairing flag and value is left to the caller.
        /// </summary>
        internal static float GetBeforeAirPAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).beforeAirpAxisVal;
        }

        internal static float GetAfterAirPAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).afterAirpAxisVal;
        }

        internal static float GetMixVolume(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixvolume;
        }

        internal static object GetResource07()
        {
            return Resources.Resource07();
        }

        internal static bool GetIsBeforeAir(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isBeforeAir;
        }

        internal static bool GetIsAfterAir(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isAfterAir;
        }

        internal static bool GetIsIncLiquidBefore(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isIncLiquidBefore;
        }

        internal static bool GetIsIncLiquidAfter(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isIncLiquidAfter;
        }

        internal static object GetResource08()
        {
            return Resources.Resource08();
        }

        internal static float GetAspirateSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateSpeed;
        }

        internal static float GetAspirateAcceleration(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateAcceleration;
        }

        internal static float GetAspirateDeceleration(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateDeceleration;
        }

        internal static object GetResource09()
        {
            return Resources.Resource09();
        }

        internal static float GetAspirateEnterSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateEnterSpeed;
        }

        internal static float GetAspirateOutSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateOutSpeed;
        }

        internal static bool GetIsKnockWall(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isKnockWall;
        }

        internal static float GetKnockSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).knockSpeed;
        }

        /// <summary>
        /// The axis getters return the axis object as object; callers cast it back, for example to
        /// pass into GetCurPos.
        /// </summary>
        internal static object GetAxisX(object axisSet)
        {
            return ((AxisSet)axisSet).AxisX;
        }

        internal static float GetXAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).xAxisVal;
        }

        internal static object GetAxisY(object axisSet)
        {
            return ((AxisSet)axisSet).AxisY;
        }

        internal static float GetYAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).yAxisVal;
        }

        internal static object GetAxisZ(object axisSet)
        {
            return ((AxisSet)axisSet).AxisZ;
        }

        internal static object GetAxisS(object axisSet)
        {
            return ((AxisSet)axisSet).AxisS;
        }

        /// <summary>
        /// The mix settings come as separate fields: flag, count, positions, distances, Z values
        /// and speeds, each read by its own getter.
        /// </summary>
        internal static bool GetIsMix(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isMix;
        }

        internal static int GetMixCount(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixCount;
        }

        internal static int GetMixAspiratePositionValue(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixAspiratePositionValue;
        }

        internal static float GetWellZAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).wellzAxisVal;
        }

        internal static float GetMixAspirateDistance(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixAspirateDistance;
        }

        internal static float GetMixZAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixzAxisVal;
        }

        internal static int GetMixDispensePositionValue(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixDispensePositionValue;
        }

        internal static float GetMixDispenseDistance(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixDispenseDistance;
        }

        /// <summary>
        /// These liquid values pair with the isIncLiquidBefore and isIncLiquidAfter flags read
        /// earlier; each getter only returns its own field.
        /// </summary>
        internal static float GetIncLiquidBeforePAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).IncLiquidBeforepAxisVal;
        }

        internal static float GetIncLiquidAfterPAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).IncLiquidAfterpAxisVal;
        }

        internal static float GetTipVolume(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).tipVolume;
        }

        internal static object GetResource10()
        {
            return Resources.Resource10();
        }

        /// <summary>
        /// Formats with two arguments, so "{0}-{1}" with 3 and "a" gives "3-a"; a format naming {2}
        /// throws FormatException and a null format throws ArgumentNullException.
        /// </summary>
        internal static object FormatString(object format, object arg0, object arg1)
        {
            return string.Format((string)format, arg0, arg1);
        }

        internal static int GetKnockDirection(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).knockDirection;
        }

        internal static float GetKnockWellXOrYAxisVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).knockWellxOryAxisVal;
        }

        internal static object GetResource11()
        {
            return Resources.Resource11();
        }

        /// <summary>
        /// Returns the shared default TaskFactory, boxed as object, for use with StartTask.
        /// </summary>
        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// Reading Token does not cancel anything; the token only reflects later Cancel calls on
        /// the same source.
        /// </summary>
        internal static CancellationToken GetToken(object tokenSource)
        {
            return ((CancellationTokenSource)tokenSource).Token;
        }

        /// <summary>
        /// The action must be an Action delegate. If the token is already cancelled before the task
        /// starts, StartNew returns a cancelled task and the action never runs; cancelling after it
        /// starts is seen only if the action itself checks the token.
        /// </summary>
        internal static object StartTask(object taskFactory, object action, CancellationToken token)
        {
            return ((TaskFactory)taskFactory).StartNew((Action)action, token);
        }

        /// <summary>
        /// Reads the axis's current position as a float.
        /// </summary>
        internal static float GetCurPos(object axis)
        {
            return ((HXAxis)axis).CurPos;
        }

        /// <summary>
        /// Math.Abs on float, so -2.5 gives 2.5 and NaN stays NaN.
        /// </summary>
        internal static float AbsValue(float value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// The axis name must be a string; position, acceleration time, multi-move flag and arm id
        /// pass through unchanged, and the bool result from MoveAbsSingleSync is returned as is.
        /// </summary>
        internal static bool MoveAxisAbsSingleSync(object axesComp, object axisName, float position, int accTime, bool isMultiMove, int armId)
        {
            return ((AxesComp)axesComp).MoveAbsSingleSync((string)axisName, position, accTime, isMultiMove, armId);
        }

        internal static object GetResource12()
        {
            return Resources.Resource12();
        }

        internal static object GetAxisGrabUD(object axisSet)
        {
            return ((AxisSet)axisSet).AxisGrabUD;
        }

        internal static object GetResource13()
        {
            return Resources.Resource13();
        }

        /// <summary>
        /// X and Y names and values are positional, so swapping xAxisVal and yAxisVal is not caught
        /// here because both are floats.
        /// </summary>
        internal static bool MoveAxesToXY(object axesComp, object axisNameX, object axisNameY, float xAxisVal, float yAxisVal, int accTime, bool isMultiMove)
        {
            return ((AxesComp)axesComp).MoveToXY((string)axisNameX, (string)axisNameY, xAxisVal, yAxisVal, accTime, isMultiMove);
        }

        internal static object GetResource14()
        {
            return Resources.Resource14();
        }

        internal static bool GetIsCheckAspirate(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isCheckAspirate;
        }

        internal static bool GetIsCheckAspirateEmpty(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isCheckAspirateEmpty;
        }

        internal static bool GetIsCheckAspirateBlock(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isCheckAspirateBlock;
        }

        internal static bool GetIsCheckAspirateFoam(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isCheckAspirateFoam;
        }

        /// <summary>
        /// The three thresholds are ints and the three check flags are bools, matching the
        /// parameter types of SetTipAspirateCheckParam.
        /// </summary>
        internal static int GetAspirateEmptyThreshhold(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateEmptyThreshhold;
        }

        internal static int GetAspirateBlockThreshhold(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateBlockThreshhold;
        }

        internal static int GetAspirateFoamThreshhold(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateFoamThreshhold;
        }

        /// <summary>
        /// All arguments pass through in the same order; the three thresholds are all ints, so a
        /// misordered call compiles and silently sends the wrong limit. The foam flag read by
        /// GetIsCheckAspirateFoam is not a parameter here.
        /// </summary>
        internal static bool SetTipAspirateCheckParam(object tipsComp, object axisName, bool isCheckAspirate, bool isCheckAspirateEmpty, bool isCheckAspirateBlock, int aspirateEmptyThreshhold, int aspirateBlockThreshhold, int aspirateFoamThreshhold)
        {
            return ((TipsComp)tipsComp).SetAspirateCheckParam((string)axisName, isCheckAspirate, isCheckAspirateEmpty, isCheckAspirateBlock, aspirateEmptyThreshhold, aspirateBlockThreshhold, aspirateFoamThreshhold);
        }

        internal static object GetResource15()
        {
            return Resources.Resource15();
        }

        /// <summary>
        /// The three float values are positional and of the same type, so their order at the call
        /// site is not checked.
        /// </summary>
        internal static bool SetTipVelocity(object tipsComp, object axisName, float fastVal, float smoothVal, float speedVal)
        {
            return ((TipsComp)tipsComp).SetVelocity((string)axisName, fastVal, smoothVal, speedVal);
        }

        internal static object GetResource16()
        {
            return Resources.Resource16();
        }

        internal static object GetResource17()
        {
            return Resources.Resource17();
        }

        internal static int GetBeforeAirDelay(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).beforeAirDelay;
        }

        /// <summary>
        /// Blocks the calling thread for the given time; 0 gives up the rest of the time slice, -1
        /// waits forever, and other negative values throw ArgumentOutOfRangeException.
        /// </summary>
        internal static void SleepFor(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Returns the isSurvey flag as stored; nothing here acts on it.
        /// </summary>
        internal static bool GetIsSurvey(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isSurvey;
        }

        internal static object GetResource18()
        {
            return Resources.Resource18();
        }

        internal static bool GetIsMultiPointMix(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).isMultiPointMix;
        }

        internal static float GetWellDiameter(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).wellDiameter;
        }

        /// <summary>
        /// The multi-point mix getters return their field typed as object rather than float or int,
        /// so callers must cast back to the field's own type.
        /// </summary>
        internal static object GetMultiPointMixAspirateXAxisOffsetVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixAspirateXAxisOffsetVal;
        }

        internal static object GetMultiPointMixAspirateYAxisOffsetVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixAspirateYAxisOffsetVal;
        }

        internal static object GetResource19()
        {
            return Resources.Resource19();
        }

        internal static object GetMultiPointMixAspiratePositionValue(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixAspiratePositionValue;
        }

        internal static object GetMultiPointMixDispensePositionValue(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixDispensePositionValue;
        }

        internal static object GetMultiPointMixAspirateDistance(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixAspirateDistance;
        }

        internal static object GetMultiPointMixDispenseDistance(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixDispenseDistance;
        }

        internal static object GetResource20()
        {
            return Resources.Resource20();
        }

        internal static object GetMultiPointMixAspirateSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixAspirateSpeed;
        }

        internal static object GetResource21()
        {
            return Resources.Resource21();
        }

        /// <summary>
        /// The single-point mix speeds are returned as float, unlike the multi-point speeds, which
        /// come back as object.
        /// </summary>
        internal static float GetMixAspirateSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixAspirateSpeed;
        }

        internal static object GetResource22()
        {
            return Resources.Resource22();
        }

        internal static object GetResource23()
        {
            return Resources.Resource23();
        }

        internal static object GetMultiPointMixDispenseXAxisOffsetVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixDispenseXAxisOffsetVal;
        }

        internal static object GetMultiPointMixDispenseYAxisOffsetVal(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixDispenseYAxisOffsetVal;
        }

        internal static object GetMultiPointMixDispenseSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixDispenseSpeed;
        }

        internal static float GetMixDispenseSpeed(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).mixDispenseSpeed;
        }

        internal static object GetResource24()
        {
            return Resources.Resource24();
        }

        /// <summary>
        /// The multi-point count is returned as int, unlike most other multi-point fields, so it
        /// can be used as a loop bound without a cast.
        /// </summary>
        internal static int GetMultiPointMixCount(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).multiPointMixCount;
        }

        /// <summary>
        /// The delays are returned as int, the same type SleepFor takes, so they can be passed on
        /// without conversion.
        /// </summary>
        internal static int GetBeforeAspirateDelay(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).beforeAspirateDelay;
        }

        internal static int GetAspirateDelay(object aspirateParam)
        {
            return ((AspirateMParam)aspirateParam).aspirateDelay;
        }

        internal static object GetResource25()
        {
            return Resources.Resource25();
        }
    }
}
