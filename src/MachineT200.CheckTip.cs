/*
 * Holds the tip-presence check for one arm of this machine, plus a set of static one-line helpers.
 * ADPCheckTip maps an arm id to an axis set through ArmIds and _axesComp, then asks _tipsComp to
 * check the tip on that set's S axis. The result comes back as a 0/-1 code, with the finding in an
 * out flag. The helpers take object arguments, cast them to AspirateMParam, ChoiceMParam, axis,
 * component, task or string types, and pass through one field read or one library call each. Both
 * constructors hand their work to a single method call.
 */
using DriverLib.Tools;
using DriverLib.Engine;
using DriverManager;
using DriverLibrary;
using System;
using System.Threading.Tasks;
using System.Threading;
using DriverLib;
using DataRWDalDrive;
using System.Runtime.CompilerServices;
namespace DriverLib.Engine
{
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// Returns 0 when the tip check ran and reported success, and -1 otherwise; isExist carries
        /// the tip finding separately, so callers must check the return code before trusting the
        /// flag. The arm's axis set is found by the arm id's position in ArmIds, not by the id's
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            // The out parameter is assigned first so that it is already false when the method
            // leaves early with -1.
            isExist = false;
            // Starts false because it is passed by ref, and C# requires a ref argument to be
            // assigned before the call.
            bool tipExist = false;
            // Axis sets are numbered from 1, so the zero-based index is shifted up by one. For
            // example, with ArmIds = [3, 5] and armId 5, FindIndex gives 1 and axisSetId is 2. An
            // armId missing from the list makes FindIndex return -1, so axisSetId becomes 0.
            int axisSetId = ArmIds.FindIndex(id => id == armId) + 1;
            DriverLibrary.AxisSet axisSet = _axesComp.GetAxisSet(axisSetId);
            // Rejects both an axis set that _axesComp did not supply and an index above ArmNum.
            // For example, axisSetId 2 with ArmNum 1 fails here even when ArmIds contains the arm
            // and an axis set exists for it.
            if (axisSet == null || axisSetId > ArmNum)
            {
                return -1;
            }
            // Only the S axis of the set is handed to the check. Its boolean result and its tip
            // finding are kept apart: the first decides the return code, the second fills isExist.
            bool checkResult = _tipsComp.CheckTipMound(axisSet.AxisS, true, ref tipExist);
            // Copied even when checkResult is false, so on failure isExist holds whatever
            // CheckTipMound left in tipExist.
            isExist = tipExist;
            // Maps the boolean to the integer codes used by the override: true becomes 0 and false
            // becomes -1.
            return checkResult ? 0 : -1;
        }

        /// <summary>
        /// All instance setup is delegated to this single call; nothing else runs in the
        /// constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public MachineT200() => CPLHCPh6qgT6AnlFwJYj();

        /// <summary>
        /// The static constructor runs once, before the type is first used, and its only work is
        /// this call. An exception thrown there makes the type unusable for the rest of the
        /// process.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] static MachineT200() => xa0rmdh6sBTOaq3oKpqE();

        /// <summary>
        /// Each GetResourceNN helper returns one member of the project's Resources class typed as
        /// object, so callers must cast the value back. No value is interpreted here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetResource01() => DriverLib.Engine.Properties.Resources.kaiCPUotKI();
        /// <summary>
        /// The AspirateMParam accessors below all cast their object argument and read one field. An
        /// argument of another type throws InvalidCastException, and a null argument throws when
        /// the field is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetAspirateArmId(object param) => ((AspirateMParam)param).armId;
        /// <summary>
        /// Both arguments must be strings or null. C# concatenation treats null as empty, so ("a",
        /// null) gives "a" and (null, null) gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ConcatText(object first, object second) => (string)first + (string)second;
        /// <summary>
        /// The id is passed straight through, and the returned object is handed back without a
        /// cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTextById(int id) => S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(id);
        /// <summary>
        /// Uses Newtonsoft.Json with default settings; a null value yields the text "null", not an
        /// empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object SerializeToJson(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
        /// <summary>
        /// The message must be a string or null, because it is cast before being passed to
        /// LogHelper.Info.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void LogInfo(object message) => DriverManager.LogHelper.Info((string)message);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetResource02() => DriverLib.Engine.Properties.Resources.bVadGd7UhJ();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetResource03() => DriverLib.Engine.Properties.Resources.u4DdTeIIOT();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetResource04() => DriverLib.Engine.Properties.Resources.s3YCe7FeCY();
        /// <summary>
        /// Same lookup as the one ADPCheckTip performs on _axesComp, but through an object-typed
        /// component; the axis set may come back null, so callers need to check it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetAxisSetById(object axesComp, int axisSetId) => ((DriverManager.AxesComp)axesComp).GetAxisSet(axisSetId);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource05() => DriverLib.Engine.Properties.Resources.TsZTVW9QHn();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateBaseZ(object param) => ((AspirateMParam)param).basezAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateZ(object param) => ((AspirateMParam)param).zAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource06() => DriverLib.Engine.Properties.Resources.q00TfmUHag();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateP(object param) => ((AspirateMParam)param).pAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetBeforeAirP(object param) => ((AspirateMParam)param).beforeAirpAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAfterAirP(object param) => ((AspirateMParam)param).afterAirpAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetMixVolume(object param) => ((AspirateMParam)param).mixvolume;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource07() => DriverLib.Engine.Properties.Resources.DsFT4nb0YR();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsBeforeAir(object param) => ((AspirateMParam)param).isBeforeAir;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsAfterAir(object param) => ((AspirateMParam)param).isAfterAir;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsIncLiquidBefore(object param) => ((AspirateMParam)param).isIncLiquidBefore;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsIncLiquidAfter(object param) => ((AspirateMParam)param).isIncLiquidAfter;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource08() => DriverLib.Engine.Properties.Resources.bE0TXdlgMp();
        /// <summary>
        /// The value is the position property the axis object reports when read; no motion is
        /// started here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAxisCurPos(object axis) => ((DriverLibrary.HXAxis)axis).CurPos;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource09() => DriverLib.Engine.Properties.Resources.MRhdymVicE();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateSpeed(object param) => ((AspirateMParam)param).aspirateSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateAcceleration(object param) => ((AspirateMParam)param).aspirateAcceleration;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateDeceleration(object param) => ((AspirateMParam)param).aspirateDeceleration;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource10() => DriverLib.Engine.Properties.Resources.wvqd72qa5e();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateEnterSpeed(object param) => ((AspirateMParam)param).aspirateEnterSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateOutSpeed(object param) => ((AspirateMParam)param).aspirateOutSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsKnockWall(object param) => ((AspirateMParam)param).isKnockWall;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetKnockSpeed(object param) => ((AspirateMParam)param).knockSpeed;
        /// <summary>
        /// The axis getters return the AxisSet's axis objects as object, and these objects are what
        /// the motion helpers below expect to receive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetAxisX(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisX;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateX(object param) => ((AspirateMParam)param).xAxisVal;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetAxisY(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisY;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetAspirateY(object param) => ((AspirateMParam)param).yAxisVal;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetAxisZ(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisZ;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetAxisS(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisS;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool IsMix(object param) => ((AspirateMParam)param).isMix;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static int GetMixCount(object param) => ((AspirateMParam)param).mixCount;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetMixAspiratePositionValue(object param) => ((AspirateMParam)param).mixAspiratePositionValue;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetWellZ(object param) => ((AspirateMParam)param).wellzAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetMixAspirateDistance(object param) => ((AspirateMParam)param).mixAspirateDistance;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetMixZ(object param) => ((AspirateMParam)param).mixzAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetMixDispensePositionValue(object param) => ((AspirateMParam)param).mixDispensePositionValue;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetMixDispenseDistance(object param) => ((AspirateMParam)param).mixDispenseDistance;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetIncLiquidBeforeP(object param) => ((AspirateMParam)param).IncLiquidBeforepAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetIncLiquidAfterP(object param) => ((AspirateMParam)param).IncLiquidAfterpAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetKnockDirection(object param) => ((AspirateMParam)param).knockDirection;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetKnockWellXOrY(object param) => ((AspirateMParam)param).knockWellxOryAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource11() => DriverLib.Engine.Properties.Resources.bdy9IKaEs8();
        /// <summary>
        /// Returns the default TaskFactory shared by the process, so tasks started through it use
        /// the default scheduler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTaskFactory() => Task.Factory;
        /// <summary>
        /// The token stays tied to its source, so a later CancelSource on the same source is seen
        /// through every copy of this token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static CancellationToken GetCancellationToken(object tokenSource) => ((CancellationTokenSource)tokenSource).Token;
        /// <summary>
        /// If the token is already cancelled when StartNew is called, the task ends as cancelled
        /// and the action does not run. Once the action has started, cancelling only has an effect
        /// if the action itself checks the token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object StartTask(object factory, object action, CancellationToken token) => ((TaskFactory)factory).StartNew((System.Action)action, token);
        /// <summary>
        /// Float Math.Abs: -2.5 gives 2.5, and NaN stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float AbsValue(float value) => Math.Abs(value);
        /// <summary>
        /// The axis name must be a string, and position is absolute, not an offset. The wait flag
        /// and the timeout are passed unchanged to MoveAbsSingleSync, and its boolean result is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool MoveAxisAbs(object axesComp, object axisName, float position, int speed, bool wait, int timeout) => ((DriverManager.AxesComp)axesComp).MoveAbsSingleSync((string)axisName, position, speed, wait, timeout);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource12() => DriverLib.Engine.Properties.Resources.TiV9NL711f();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static object GetAxisGrabUD(object axisSet) => ((DriverLibrary.AxisSet)axisSet).AxisGrabUD;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource13() => DriverLib.Engine.Properties.Resources.mNb9lJM1OV();
        /// <summary>
        /// Both axis names are cast to string, and the two target positions go together in one
        /// MoveToXY call with a single speed and wait flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool MoveAxesToXY(object axesComp, object axisXName, object axisYName, float xPosition, float yPosition, int speed, bool wait) => ((DriverManager.AxesComp)axesComp).MoveToXY((string)axisXName, (string)axisYName, xPosition, yPosition, speed, wait);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource14() => DriverLib.Engine.Properties.Resources.rp19yYjLby();
        /// <summary>
        /// The speed, acceleration and deceleration set here go to the tips component for the named
        /// axis; no movement is started by this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool SetTipVelocity(object tipsComp, object axisName, float speed, float acceleration, float deceleration) => ((DriverManager.TipsComp)tipsComp).SetVelocity((string)axisName, speed, acceleration, deceleration);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource15() => DriverLib.Engine.Properties.Resources.NEldoLfROP();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource16() => DriverLib.Engine.Properties.Resources.BwodP5dp9T();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetBeforeAirDelay(object param) => ((AspirateMParam)param).beforeAirDelay;
        /// <summary>
        /// Blocks the calling thread. Zero gives up the rest of the time slice, -1 waits forever,
        /// and any other negative value throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SleepMs(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsSurvey(object param) => ((AspirateMParam)param).isSurvey;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource17() => DriverLib.Engine.Properties.Resources.FD1GuUC7re();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource18() => DriverLib.Engine.Properties.Resources.LGd9E5l87V();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetMixAspirateSpeed(object param) => ((AspirateMParam)param).mixAspirateSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource19() => DriverLib.Engine.Properties.Resources.Gx2dtS6QP4();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource20() => DriverLib.Engine.Properties.Resources.z9IdENOYc5();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource21() => DriverLib.Engine.Properties.Resources.I9292Kxtih();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetMixDispenseSpeed(object param) => ((AspirateMParam)param).mixDispenseSpeed;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource22() => DriverLib.Engine.Properties.Resources.xt4dn2KYyt();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetBeforeAspirateDelay(object param) => ((AspirateMParam)param).beforeAspirateDelay;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource23() => DriverLib.Engine.Properties.Resources.nOcdsLquSv();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetAspirateDelay(object param) => ((AspirateMParam)param).aspirateDelay;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetKnockWellZ(object param) => ((AspirateMParam)param).knockWellzAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource24() => DriverLib.Engine.Properties.Resources.yMN93PuGM4();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource25() => DriverLib.Engine.Properties.Resources.aNodcCts7i();
        /// <summary>
        /// Unlike MoveAxisAbs, the value is an offset from the current position and no timeout is
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool MoveAxisRel(object axesComp, object axisName, float distance, int speed, bool wait) => ((DriverManager.AxesComp)axesComp).MoveRelSingleSync((string)axisName, distance, speed, wait);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource26() => DriverLib.Engine.Properties.Resources.Fy29uBq5xy();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetKnockWallDelay(object param) => ((AspirateMParam)param).knockWallDelay;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource27() => DriverLib.Engine.Properties.Resources.wTp9ehA4Ur();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource28() => DriverLib.Engine.Properties.Resources.wCa9FrEQKg();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource29() => DriverLib.Engine.Properties.Resources.Ycf9vhDXNq();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource30() => DriverLib.Engine.Properties.Resources.rCxdr0OYrH();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetAfterAirDelay(object param) => ((AspirateMParam)param).afterAirDelay;
        /// <summary>
        /// Cancel only signals the token; a task already running keeps going unless its action
        /// observes the token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void CancelSource(object tokenSource) => ((CancellationTokenSource)tokenSource).Cancel();
        /// <summary>
        /// Blocks until the task finishes. If the task faulted or was cancelled, Wait throws an
        /// AggregateException, so a CancelSource followed by WaitTask can surface as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void WaitTask(object task) => ((Task)task).Wait();
        /// <summary>
        /// Takes no input and always returns the constant, whatever the program's state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsAlwaysTrue() => true;
        /// <summary>
        /// Takes no input and always returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal static bool IsAlwaysFalse() => false;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource31() => DriverLib.Engine.Properties.Resources.X1DCsIBCpl();
        /// <summary>
        /// The ChoiceMParam accessors follow the same cast-and-read pattern as the AspirateMParam
        /// ones and throw in the same way on a wrong type or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetChoiceArmId(object param) => ((ChoiceMParam)param).armId;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetChoiceChannelId(object param) => ((ChoiceMParam)param).channelId;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource32() => DriverLib.Engine.Properties.Resources.utRTtTE6rd();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetChoiceBaseZ(object param) => ((ChoiceMParam)param).basezAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetChoiceZ(object param) => ((ChoiceMParam)param).zAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetChoiceTipLength(object param) => ((ChoiceMParam)param).currentLengthOfTip;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetChoiceX(object param) => ((ChoiceMParam)param).xAxisVal;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static float GetChoiceY(object param) => ((ChoiceMParam)param).yAxisVal;
        /// <summary>
        /// Reads only the enableSupersonic field; no hardware is queried.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsSupersonicEnabled(object param) => ((ChoiceMParam)param).enableSupersonic;
        /// <summary>
        /// The lattice name is returned as object; callers must cast it to use it as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetLatticeName(object param) => ((ChoiceMParam)param).latticeName;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetResource33() => DriverLib.Engine.Properties.Resources.amvd9EOs8r();
        /// <summary>
        /// The measure type must be a string, and whatever GetDistanceMeasureByType returns for
        /// that type is handed back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDistanceMeasure(object distanceMeasuresComp, object measureType) => ((DriverManager.DistaneMeasuresComp)distanceMeasuresComp).GetDistanceMeasureByType((string)measureType);
    }
}
