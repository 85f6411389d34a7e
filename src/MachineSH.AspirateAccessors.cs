/*
 * Gathers small static helpers for the partial MachineSH class, each of which takes its inputs as
 * object, casts them to one concrete type, and then reads one field or property, writes one, or
 * forwards a single call. The types involved are the aspirate and dispense parameter objects,
 * AxisSet, TipsComp, HXTip, HXTipState, AxesComp, GrippersComp, HXGripper, HXAxis, several lists,
 * and the task and cancellation types. No helper keeps state of its own. The setters change the
 * passed object in place, so the caller's instance holds the new value afterwards. The task
 * helpers fit together by type: the factory from GetTaskFactory and a token from
 * GetCancellationToken feed StartTask, whose task can go to WaitTask, while CancelTokenSource
 * signals that token.
 */
using DriverLibrary;
using DriverManager;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineSH : MachineBase
    {
        /// <summary>
        /// Every helper here is marked NoInlining, so the JIT keeps each one as a separate call
        /// instead of folding its body into callers. The cast throws InvalidCastException when e is
        /// some other type, and a null e ends in NullReferenceException; the same holds for every
        /// casting helper below. The channel id comes back typed as object, so callers must cast it
        /// back to use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAspirateChannelId(object e) => ((AspirateMParamSH)e).channelId;

        /// <summary>
        /// Returns the result of the Resources member unchanged, typed as object, and nothing here
        /// checks or converts it. Each later GetResourceText helper has the same shape but calls a
        /// different Resources member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText01()
        {
            return Resources.wvqd72qa5e();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateYChannelGapVal(object e) => ((AspirateMParamSH)e).yChannelGapVal;

        /// <summary>
        /// Writes channelCount directly into the passed parameter object, so the new count stays on
        /// that instance after the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAspirateChannelCount(object e, int value) => ((AspirateMParamSH)e).channelCount = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateXAxisVal(object e) => ((AspirateMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateYAxisVal(object e) => ((AspirateMParamSH)e).yAxisVal;

        /// <summary>
        /// The X and Y setters write into the same parameter object that GetAspirateXAxisVal and
        /// GetAspirateYAxisVal read. A read, adjust and write sequence therefore updates the
        /// caller's instance in place; for example, reading 10.0, adding 2.5 and writing back
        /// leaves xAxisVal at 12.5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAspirateXAxisVal(object e, float value) => ((AspirateMParamSH)e).xAxisVal = value;

        /// <summary>
        /// Reads Y from a Point3D that is passed as object; any other type fails the cast before
        /// the property is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPointY(object e) => ((Point3D)e).Y;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAspirateYAxisVal(object e, float value) => ((AspirateMParamSH)e).yAxisVal = value;

        /// <summary>
        /// Stores the array reference itself rather than a copy, so later changes the caller makes
        /// to that float[] show up in zAxisVal. A non-array object fails the cast, while a null o
        /// stores null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAspirateZAxisVal(object e, object o) => ((AspirateMParamSH)e).zAxisVal = (float[])o;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateWellzAxisVal(object e) => ((AspirateMParamSH)e).wellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateMixzAxisVal(object e) => ((AspirateMParamSH)e).mixzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetIncLiquidBeforepAxisVal(object e) => ((AspirateMParamSH)e).IncLiquidBeforepAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetIncLiquidAfterpAxisVal(object e) => ((AspirateMParamSH)e).IncLiquidAfterpAxisVal;

        /// <summary>
        /// Returns the property as object; its real type is whatever AxisSet declares, and the
        /// caller must cast it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisChoiceChannelS(object e) => ((AxisSet)e).AxisChoiceChannelS;

        /// <summary>
        /// The string cast on o runs before the call, so a non-string o fails before TipsComp is
        /// reached. What comes back for an unknown type string is decided by GetTipByType, not
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipByType(object e, object o) => ((TipsComp)e).GetTipByType((string)o);

        /// <summary>
        /// Both tip reads take an HXTip passed as object and return one property each without
        /// changing the tip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetTipMaxVolume(object e) => ((HXTip)e).MaxVolume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipName(object e) => ((HXTip)e).Name;

        /// <summary>
        /// Calls string.Format with e as the format and o and t filling {0} and {1}. A null format
        /// throws ArgumentNullException, and a placeholder index above 1 throws FormatException.
        /// Example: "{0}/{1}" with 5 and 10 gives "5/10".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object e, object o, object t)
        {
            return string.Format((string)e, o, t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText02()
        {
            return Resources.q5yd89qCj5();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisX(object e) => ((AxisSet)e).AxisX;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisY(object e) => ((AxisSet)e).AxisY;

        /// <summary>
        /// The knock-wall values are read one field at a time from the same aspirate parameter
        /// object, so each call sees whatever that object holds at that moment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsKnockWall(object e) => ((AspirateMParamSH)e).isKnockWall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockDirection(object e) => ((AspirateMParamSH)e).knockDirection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetKnockWellxOryAxisVal(object e) => ((AspirateMParamSH)e).knockWellxOryAxisVal;

        /// <summary>
        /// Empties the list in place, so every reference to that List&lt;AxisPos&gt; sees a count
        /// of 0 afterwards; the list keeps its capacity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearAxisPosList(object e) => ((List<AxisPos>)e).Clear();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisChoiceChannelZ(object e) => ((AxisSet)e).AxisChoiceChannelZ;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixAspiratePositionValue(object e) => ((AspirateMParamSH)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateDistance(object e) => ((AspirateMParamSH)e).mixAspirateDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixDispensePositionValue(object e) => ((AspirateMParamSH)e).mixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseDistance(object e) => ((AspirateMParamSH)e).mixDispenseDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText03()
        {
            return Resources.bdy9IKaEs8();
        }

        /// <summary>
        /// string.Concat treats a null piece as empty, so "a", null, "b" yields "ab" instead of
        /// throwing. A non-string argument still fails its cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e, object o, object t)
        {
            return string.Concat((string)e, (string)o, (string)t);
        }

        /// <summary>
        /// Returns the default Task.Factory, which is the type StartTask expects as its first
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// Reading the token after the source has been disposed throws ObjectDisposedException.
        /// Every token taken from one source becomes cancelled together when CancelTokenSource runs
        /// on that source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CancellationToken GetCancellationToken(object e) => ((CancellationTokenSource)e).Token;

        /// <summary>
        /// Queues the Action on the factory with the given token. If the token is already
        /// cancelled, the task ends as Canceled without running the action. Once the action has
        /// started, cancelling affects it only if the action itself checks the token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartTask(object e, object o, CancellationToken t) => ((TaskFactory)e).StartNew((Action)o, t);

        /// <summary>
        /// Returns only the number of HXAxis entries; an empty list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAxisListCount(object e) => ((List<HXAxis>)e).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText04()
        {
            return Resources.TiV9NL711f();
        }

        /// <summary>
        /// Reads CurPos from an HXAxis passed as object; the value is returned as it is, without
        /// taking its absolute value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisCurPos(object e) => ((HXAxis)e).CurPos;

        /// <summary>
        /// Math.Abs on a float: -2.5 gives 2.5, NaN stays NaN, and float has no overflow case here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AbsValue(float e)
        {
            return Math.Abs(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabUD(object e) => ((AxisSet)e).AxisGrabUD;

        /// <summary>
        /// Casts o to string, passes t, u, v and w through in the same order, and returns the bool
        /// from MoveAbsSingleSync without checking it. A false result must be handled by the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAxisAbsSingleSync(object e, object o, float t, int u, bool v, int w) => ((AxesComp)e).MoveAbsSingleSync((string)o, t, u, v, w);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText05()
        {
            return Resources.mNb9lJM1OV();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripper(object e) => ((AxisSet)e).Gripper;

        /// <summary>
        /// The string cast on o happens before the lookup, so only a string or null reaches
        /// GetGripperByType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperByType(object e, object o) => ((GrippersComp)e).GetGripperByType((string)o);

        /// <summary>
        /// The HXGripper reads take the gripper as object and return one float each.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldStartAxisxPos(object e) => ((HXGripper)e).YieldStartAxisxPos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrab(object e) => ((AxisSet)e).AxisGrab;

        /// <summary>
        /// Follows the same forwarding pattern as the axis moves: o becomes a string, the four
        /// numeric arguments pass through in order, and the bool from Grip is returned as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperGrip(object e, object o, float t, int u, float v, int w) => ((GrippersComp)e).Grip((string)o, t, u, v, w);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText06()
        {
            return Resources.IkngNvvAxJ();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisYMovetoPos(object e) => ((HXGripper)e).YieldAxisYMovetoPos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabFB(object e) => ((AxisSet)e).AxisGrabFB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText07()
        {
            return Resources.olh91oPceP();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetYieldAxisGrabRotatetoPos(object e) => ((HXGripper)e).YieldAxisGrabRotatetoPos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisGrabRotate(object e) => ((AxisSet)e).AxisGrabRotate;

        /// <summary>
        /// Forwards to Rotate in the same argument order as GripperGrip and returns Rotate's bool
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripperRotate(object e, object o, float t, int u, float v, int w) => ((GrippersComp)e).Rotate((string)o, t, u, v, w);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText08()
        {
            return Resources.DnogodNrOa();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSD(object e) => ((AxisSet)e).AxisSD;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipAxisByType(object e, object o) => ((TipsComp)e).GetAxisByType((string)o);

        /// <summary>
        /// Passes the float and int straight to MoveSeparationDistance and returns its bool;
        /// nothing here checks the range of the distance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveTipSeparationDistance(object e, float o, int t) => ((TipsComp)e).MoveSeparationDistance(o, t);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText09()
        {
            return Resources.i9xdN0Bk67();
        }

        /// <summary>
        /// Both o and t are cast to string before MoveToXY is called, so a non-string in either one
        /// throws before any move is requested. The result is MoveToXY's bool, unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAxesToXY(object e, object o, object t, float u, float v, int w, bool x) => ((AxesComp)e).MoveToXY((string)o, (string)t, u, v, w, x);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText10()
        {
            return Resources.rp19yYjLby();
        }

        /// <summary>
        /// Speed, acceleration and deceleration are three separate field reads and are not checked
        /// against each other here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateSpeed(object e) => ((AspirateMParamSH)e).aspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateAcceleration(object e) => ((AspirateMParamSH)e).aspirateAcceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateDeceleration(object e) => ((AspirateMParamSH)e).aspirateDeceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText11()
        {
            return Resources.NEldoLfROP();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText12()
        {
            return Resources.BwodP5dp9T();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBeforeAirDelay(object e) => ((AspirateMParamSH)e).beforeAirDelay;

        /// <summary>
        /// Blocks the calling thread for e milliseconds. A value of 0 gives up the rest of the time
        /// slice, -1 waits forever, and any other negative value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepFor(int e)
        {
            Thread.Sleep(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsSurvey(object e) => ((AspirateMParamSH)e).isSurvey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText13()
        {
            return Resources.FD1GuUC7re();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsMix(object e) => ((AspirateMParamSH)e).isMix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixCount(object e) => ((AspirateMParamSH)e).mixCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAspirateEnterSpeed(object e) => ((AspirateMParamSH)e).aspirateEnterSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText14()
        {
            return Resources.LGd9E5l87V();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateSpeed(object e) => ((AspirateMParamSH)e).mixAspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText15()
        {
            return Resources.Gx2dtS6QP4();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText16()
        {
            return Resources.nOcdsLquSv();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText17()
        {
            return Resources.I9292Kxtih();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseSpeed(object e) => ((AspirateMParamSH)e).mixDispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText18()
        {
            return Resources.xt4dn2KYyt();
        }

        /// <summary>
        /// Counts the strings in the list; an empty list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringListCount(object e) => ((List<string>)e).Count;

        /// <summary>
        /// ToArray copies the list into a new float[], so later changes to the list do not reach
        /// the array. An empty list gives a zero-length array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FloatListToArray(object e) => ((List<float>)e).ToArray();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAspirateDelay(object e) => ((AspirateMParamSH)e).aspirateDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockSpeed(object e) => ((AspirateMParamSH)e).knockSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText19()
        {
            return Resources.yMN93PuGM4();
        }

        /// <summary>
        /// Has the same shape as MoveAxisAbsSingleSync but takes one fewer int and calls
        /// MoveRelSingleSync; the bool it returns is passed back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveAxisRelSingleSync(object e, object o, float t, int u, bool v) => ((AxesComp)e).MoveRelSingleSync((string)o, t, u, v);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText20()
        {
            return Resources.Fy29uBq5xy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKnockWallDelay(object e) => ((AspirateMParamSH)e).knockWallDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText21()
        {
            return Resources.wTp9ehA4Ur();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText22()
        {
            return Resources.wCa9FrEQKg();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText23()
        {
            return Resources.Ycf9vhDXNq();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText24()
        {
            return Resources.rCxdr0OYrH();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAfterAirDelay(object e) => ((AspirateMParamSH)e).afterAirDelay;

        /// <summary>
        /// Cancel signals every token taken from this source. An action that has already started
        /// through StartTask keeps running unless it checks its token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CancelTokenSource(object e) => ((CancellationTokenSource)e).Cancel();

        /// <summary>
        /// Blocks until the task finishes. If the task faulted or was cancelled, Wait throws an
        /// AggregateException wrapping the cause, so a cancellation that comes before the action
        /// starts shows up here as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WaitTask(object e) => ((Task)e).Wait();

        /// <summary>
        /// These two return fixed values, so callers receive a constant bool through a method call
        /// rather than a literal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() => true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() => false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText25()
        {
            return Resources.P1eCnFoTwm();
        }

        /// <summary>
        /// Dispense parameter reads have the same shape as the aspirate ones but cast to
        /// DispenseMParamSH, so passing an aspirate object here fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseArmId(object e) => ((DispenseMParamSH)e).armId;

        /// <summary>
        /// Returns pAxisVal typed as object, so callers must cast it back to the field's declared
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispensePAxisVal(object e) => ((DispenseMParamSH)e).pAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseBeforeAirpAxisVal(object e) => ((DispenseMParamSH)e).beforeAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseAfterAirpAxisVal(object e) => ((DispenseMParamSH)e).afterAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixVolume(object e) => ((DispenseMParamSH)e).mixvolume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseChannelId(object e) => ((DispenseMParamSH)e).channelId;

        /// <summary>
        /// GetTipState returns the HXTipState typed as object, which is exactly the input that
        /// GetVolumePosTheoretical casts back in order to read VolumePosTheoretical.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTipState(object e) => ((HXTip)e).TipState;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetVolumePosTheoretical(object e) => ((HXTipState)e).VolumePosTheoretical;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseEnableVolumeToNull(object e) => ((DispenseMParamSH)e).enableVolumeToNull;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsBeforeAir(object e) => ((DispenseMParamSH)e).isBeforeAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsAfterAir(object e) => ((DispenseMParamSH)e).isAfterAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceText26()
        {
            return Resources.Gt3TogtGdx();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseBasezAxisVal(object e) => ((DispenseMParamSH)e).basezAxisVal;

        /// <summary>
        /// After SetDispenseZAxisVal has run, this returns that same array reference, so writing
        /// into it changes the data held by the parameter object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseZAxisVal(object e) => ((DispenseMParamSH)e).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseYChannelGapVal(object e) => ((DispenseMParamSH)e).yChannelGapVal;

        /// <summary>
        /// The dispense setters mirror the aspirate ones: each one writes a single field on the
        /// passed DispenseMParamSH, and the change stays on that instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseChannelCount(object e, int value) => ((DispenseMParamSH)e).channelCount = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseXAxisVal(object e) => ((DispenseMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseYAxisVal(object e) => ((DispenseMParamSH)e).yAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseXAxisVal(object e, float value) => ((DispenseMParamSH)e).xAxisVal = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseYAxisVal(object e, float value) => ((DispenseMParamSH)e).yAxisVal = value;

        /// <summary>
        /// Stores the float[] reference without copying it; null stores null, and any other
        /// non-array object fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseZAxisVal(object e, object o) => ((DispenseMParamSH)e).zAxisVal = (float[])o;
    }
}
