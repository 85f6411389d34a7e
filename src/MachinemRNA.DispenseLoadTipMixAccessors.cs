/*
 * Gives the machine's other code one-step, untyped access to parameter objects and hardware
 * components. Most methods take their target as object, cast it to a concrete type, and then read
 * one field, write one field or forward one call. The dispense, tip-loading and mix parameter
 * objects get getters and a few setters. The axes, gripper, tip and support components get stop,
 * home and output calls, and the rest wrap Stopwatch, Task, List, string and resource calls. No
 * state is kept here, so a setter's change is seen by every holder of the object passed in.
 */
using DriverLibrary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// 开启敲壁功能
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool yPIOlXk3TbAa5ZIWN24(object e)
        {
            // Returns the stored flag as is. A null argument passes the cast and then throws
            // NullReferenceException on the field read, and an object of another type throws
            // InvalidCastException.
            return ((DispenseMParamSH)e).isKnockWall;
        }

        /// <summary>
        /// Reads knockSpeed as stored, with no unit conversion or range check, so a zero or
        /// negative value reaches the caller unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float W53JY3kj46SpdXX2KuS(object e)
        {
            return ((DispenseMParamSH)e).knockSpeed;
        }

        /// <summary>
        /// 检查试剂是否存在
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool pET5FNk8ZfdFhswgUEv(object e)
        {
            // Only reads isCheckDispense and runs no check itself; the caller decides what happens
            // when the flag is true.
            return ((DispenseMParamSH)e).isCheckDispense;
        }

        /// <summary>
        /// 检查是否为空
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FPEe4kkbA80ybmAqTV4(object e)
        {
            // Reads isCheckDispenseEmpty without side effects. It is independent of the other
            // check flags, so any combination of them can be set at once.
            return ((DispenseMParamSH)e).isCheckDispenseEmpty;
        }

        /// <summary>
        /// 检查是否被堵住
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Wc2b7pk0oCHUiX8aMbU(object e)
        {
            // Returns isCheckDispenseBlock. Like the flags above, it is read fresh on each call,
            // so a change made to the object between calls is seen.
            return ((DispenseMParamSH)e).isCheckDispenseBlock;
        }

        /// <summary>
        /// Reads yAxisVal, which the setter below can overwrite; after a write of 12.5 through that
        /// setter, this returns 12.5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float i10PWbkl9NmxUYXUlJc(object e)
        {
            return ((DispenseMParamSH)e).yAxisVal;
        }

        /// <summary>
        /// Writes the value straight into the object passed in, with no clamping. Because the
        /// object is shared by reference, every later read through any path sees the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MxZJwIkPvgCVTbkBIYJ(object e, float value)
        {
            ((DispenseMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// Reads xAxisVal and pairs with the setter below, in the same way as the y pair above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float RUDOsBk2RKalId5fSru(object e)
        {
            return ((DispenseMParamSH)e).xAxisVal;
        }

        /// <summary>
        /// Overwrites xAxisVal on the caller's object with no range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void eOQL84k7lVdYpmfMt1L(object e, float value)
        {
            ((DispenseMParamSH)e).xAxisVal = value;
        }

        /// <summary>
        /// Stores the array reference itself, not a copy, so later edits to the caller's array show
        /// through zAxisVal. A null o passes the cast and leaves the field null, while any other
        /// non-float[] object throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AaFTVlkwG3LchUxbvZ5(object e, object o)
        {
            ((DispenseMParamSH)e).zAxisVal = (float[])o;
        }

        /// <summary>
        /// Reads wellzAxisVal. This is kept separate from mixzAxisVal and wellBottomzAxisVal below,
        /// and nothing here enforces any ordering between the three heights.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float L2wCbEkZf4gJMYkqa54(object e)
        {
            return ((DispenseMParamSH)e).wellzAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float hjJHB4kOV12S4WEE0aY(object e)
        {
            return ((DispenseMParamSH)e).mixzAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float xQu5jekFxWt303hdbeJ(object e)
        {
            return ((DispenseMParamSH)e).wellBottomzAxisVal;
        }

        /// <summary>
        /// Returns knockDirection as a raw int, and any meaning given to its values is left to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int mQxLRukWNrTNLjWZW16(object e)
        {
            return ((DispenseMParamSH)e).knockDirection;
        }

        /// <summary>
        /// Returns wellDiameter as stored; a zero diameter is not rejected here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float pylQPNkL45LE9nG21EV(object e)
        {
            return ((DispenseMParamSH)e).wellDiameter;
        }

        /// <summary>
        /// Reads the x knock offset. It is only passed through, together with the y offset below
        /// and knockWellxOryAxisVal, and is not combined with them here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float PRGqNxkyce4Ox1P8JbG(object e)
        {
            return ((DispenseMParamSH)e).xAxisKnockOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ztK7hwk5jvJXG4kboHs(object e)
        {
            return ((DispenseMParamSH)e).yAxisKnockOffsetVal;
        }

        /// <summary>
        /// Returns knockWellxOryAxisVal as a single float rather than as an x/y pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float dnFvfkk97So8lvSf2Sa(object e)
        {
            return ((DispenseMParamSH)e).knockWellxOryAxisVal;
        }

        /// <summary>
        /// Returns mixCount. A zero or negative count comes back unchanged for the caller to
        /// handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int gLLJV7kdGF3ZT0e28N4(object e)
        {
            return ((DispenseMParamSH)e).mixCount;
        }

        /// <summary>
        /// The multi-point mix members are returned typed as object, so callers must cast the
        /// result back to the field's own type before use. A wrong cast fails at the call site, not
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Bo1FWckSyu06lIJ17HN(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixAspiratePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object zgu1GmkuXx36NsF0IOa(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixAspirateDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object vRdGi9kzWCtfbogysgl(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixDispensePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object rJ5sxfXfwNAfEGInrPO(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixDispenseDistance;
        }

        /// <summary>
        /// Returns multiPointMixCount as an int, unlike the multi-point members above, which come
        /// back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int G3nwfYXhbMjb81UqGmj(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float tH5HpMXrHHWC0a9eW2b(object e)
        {
            return ((DispenseMParamSH)e).surveySpeed;
        }

        /// <summary>
        /// Reads surveyCoefficient. It is an int, so no fractional factor can be held in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int yxQ28aXYce2MPbScmVf(object e)
        {
            return ((DispenseMParamSH)e).surveyCoefficient;
        }

        /// <summary>
        /// Returns surveyRetryCount, and a count of zero is passed through as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int SwfGmwX6mnVi4324sTB(object e)
        {
            return ((DispenseMParamSH)e).surveyRetryCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float TwIYxLXBwH7I8QiW3cu(object e)
        {
            return ((DispenseMParamSH)e).sectionalArea;
        }

        /// <summary>
        /// Returns surveyFailHandleType as a raw int code; nothing here gives its values any
        /// meaning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int XDa5hSXAVnW1tseMH4E(object e)
        {
            return ((DispenseMParamSH)e).surveyFailHandleType;
        }

        /// <summary>
        /// Empties the list in place with List&lt;T&gt;.Clear, keeping its capacity, so every
        /// holder of the same list sees it empty. A null e throws NullReferenceException, and an
        /// object that is not a List&lt;AxisPos&gt; throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BW8afEXe8nOjH0PWM1X(object e)
        {
            ((List<AxisPos>)e).Clear();
        }

        /// <summary>
        /// Returns beforeDispenseDelay as an int; nothing here fixes its unit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Ji0rw5XnKmyTTPoX0xI(object e)
        {
            return ((DispenseMParamSH)e).beforeDispenseDelay;
        }

        /// <summary>
        /// 开启多点分液功能
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ucdAIGXJiae0YRg4DHF(object e)
        {
            return ((DispenseMParamSH)e).isMultiPointDispense;
        }

        /// <summary>
        /// 多点分液数量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int zI9BuFXGnsqDrPeqxQS(object e)
        {
            // The count comes back as a plain int, and a zero or negative value is not rejected
            // here.
            return ((DispenseMParamSH)e).multiPointDispenseCount;
        }

        /// <summary>
        /// Returns xAxisDispenseOffsetVal typed as object. Like the y offset below, it must be cast
        /// back to the field's type at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object shbWp7XUIo1yEn2aKxl(object e)
        {
            return ((DispenseMParamSH)e).xAxisDispenseOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object y0oRo7Xi9bDm6BUBVUs(object e)
        {
            return ((DispenseMParamSH)e).yAxisDispenseOffsetVal;
        }

        /// <summary>
        /// Returns followupSpeed. It pairs with followupDistance below, and neither value is
        /// checked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float G4CwQpX4iawZTH9RrgG(object e)
        {
            return ((DispenseMParamSH)e).followupSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float uJ4nVrXDlhKP0cgcQvR(object e)
        {
            return ((DispenseMParamSH)e).followupDistance;
        }

        /// <summary>
        /// Returns enableRecycle. The recycleVolume getter below returns its value whether or not
        /// this flag is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HtauOhXV3nhqLnExIOG(object e)
        {
            return ((DispenseMParamSH)e).enableRecycle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float PnnbLTXNOXevd5rEhCS(object e)
        {
            return ((DispenseMParamSH)e).recycleVolume;
        }

        /// <summary>
        /// Calls the resource method and returns its result typed as object. The call is made anew
        /// on each invocation, and nothing is cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UbMPK7X1djXjKyu4n3w()
        {
            return Properties.Resources.aNodcCts7i();
        }

        /// <summary>
        /// 液面检测到是否有凝结物情况
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool tklTZFXctql93pjG2wv(object e)
        {
            return ((DispenseMParamSH)e).existCoagula;
        }

        /// <summary>
        /// Starts and returns a new running Stopwatch typed as object. Pass it to the elapsed-time
        /// reader below to time a step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TKgUAsXRBGcA2j47bQJ()
        {
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// Reads whole elapsed milliseconds without stopping the Stopwatch, so repeated calls keep
        /// counting from the same start. For example, one call returns 1500 after 1.5 s, and a
        /// later call returns a larger value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long Cs2bOBXv05KVxEGntty(object e)
        {
            return ((Stopwatch)e).ElapsedMilliseconds;
        }

        /// <summary>
        /// 喷射分液后延时
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int R469WkXq3akRpns3Ryh(object e)
        {
            // Returned as a plain int, separately from beforeDispenseDelay above.
            return ((DispenseMParamSH)e).dispenseDelay;
        }

        /// <summary>
        /// These four offset members come back typed as object, with separate x and y values for
        /// the aspirate and dispense sides.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object U8kMIGXssPLLbM82O5o(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixAspirateXAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object xHpxQsXIWEdbP2iXY97(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixDispenseXAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object IUdKd8XTHsace3tVo1X(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixAspirateYAxisOffsetVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object pINBQOXxa0AImLdVUb3(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixDispenseYAxisOffsetVal;
        }

        /// <summary>
        /// The aspirate and dispense speeds for multi-point mixing are also returned as object,
        /// unlike the float speeds elsewhere on this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object aWvEb0XtQ8cL3FkZsFf(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixAspirateSpeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MvsxflXaC769ZTesGJP(object e)
        {
            return ((DispenseMParamSH)e).multiPointMixDispenseSpeed;
        }

        /// <summary>
        /// Returns knockWallDelay as an int. It is read independently of isKnockWall, so a value
        /// comes back even when knocking is off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int UYOE2qXEMn0F7csMXxP(object e)
        {
            return ((DispenseMParamSH)e).knockWallDelay;
        }

        /// <summary>
        /// Another resource call, returned as object and not cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object gvMIqWXKrfWH283Sk5q()
        {
            return Properties.Resources.ufPC87KkdA();
        }

        /// <summary>
        /// Because o is typed object, the compiler binds string.Format(string, object), so o fills
        /// only placeholder {0}. An array passed here is not spread over {0} and {1}, and a format
        /// that names {1} throws FormatException. A null format throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object w3MxLFXQGUFgKbAiuhl(object e, object o)
        {
            return string.Format((string)e, o);
        }
        
        /// <summary>
        /// Reads Connected from any component derived from ComponentBase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool lQb78UXoK75knPEmaFG(object e)
        {
            return ((ComponentBase)e).Connected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DvmZTdXmgv3FPNLMP5W()
        {
            return Properties.Resources.rcqC7ckm9t();
        }

        /// <summary>
        /// Returns the component's Name typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object T6gwBeXpOqnBIwSU8xx(object e)
        {
            return ((ComponentBase)e).Name;
        }

        /// <summary>
        /// Casts o to string and forwards it, with the bool, to AxesComp.SetDO, returning that
        /// call's bool unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool m1T5wxXHxak5exwVofK(object e, object o, bool t)
        {
            return ((DriverManager.AxesComp)e).SetDO((string)o, t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BmHeRaXgjiZj96y9ssI()
        {
            return Properties.Resources.bn9C3PvuAM();
        }

        /// <summary>
        /// Passes both ints to SupportsComp.SetFFUSpeed in the same order and returns its result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool dkq7QuXMVLrNtwZsNR0(object e, int o, int t)
        {
            return ((DriverManager.SupportsComp)e).SetFFUSpeed(o, t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object biGxx0XCatIMT0F9L7a()
        {
            return Properties.Resources.zZSTFxuK8Q();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object naJFFXXkMCB4VyEJ7SM()
        {
            return Properties.Resources.LpAC44hDM4();
        }

        /// <summary>
        /// Forwards to AxesComp.ResetAxisAlarm and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SPgClGXXOkayUh7eliK(object e)
        {
            return ((DriverManager.AxesComp)e).ResetAxisAlarm();
        }

        /// <summary>
        /// This and the next two stop helpers each act on a different component type (axes,
        /// grippers, tips) and return that call's bool. Stopping all three needs a call to each.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool XL9hK7X3EIlqQBruqIe(object e)
        {
            return ((DriverManager.AxesComp)e).StopMoveAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GiubFxXjrRfd42hYem2(object e)
        {
            return ((DriverManager.GrippersComp)e).StopMoveAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool YGxZSCX8gpktKoxyBuT(object e)
        {
            return ((DriverManager.TipsComp)e).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object hJmlG8XbrYFsqgwQS6p()
        {
            return Properties.Resources.QDYT3LpnaR();
        }

        /// <summary>
        /// Joins the string array with e as the separator; for example, "," with {"a","b","c"}
        /// gives "a,b,c". A null separator acts as empty and null elements become empty, but a null
        /// array throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ueNR0TX0yf6FaCJNGEe(object e, object o)
        {
            return string.Join((string)e, (string[])o);
        }

        /// <summary>
        /// Forwards to TipsComp.HomeAll and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool x0DmxFXl5B50fhLiroH(object e)
        {
            return ((DriverManager.TipsComp)e).HomeAll();
        }

        /// <summary>
        /// 正在Hom时状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool YMMIDjXPLZDiFsn6Vtk(object e)
        {
            return ((HXGripper)e).IsRotateInHoming;
        }

        /// <summary>
        /// Passes the name and int straight to GrippersComp.HomeMove. The single-axis variant below
        /// takes the same arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Qe6NgiX2isJ38Nbe3as(object e, object o, int t)
        {
            return ((DriverManager.GrippersComp)e).HomeMove((string)o, t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool wmH6eoX7gnLlKThA5ae(object e, object o, int t)
        {
            return ((DriverManager.GrippersComp)e).HomeMoveSingleAxis((string)o, t);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ioMhqPXw4VxvLmoOLap()
        {
            return Properties.Resources.EQud2mfB2l();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GEPARwXZ9O7dYvynqkR()
        {
            return Properties.Resources.ClLT1wQUPw();
        }
      
        /// <summary>
        /// Tip-loading parameters start here, with armId returned as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int BDT1vVXO5xwxNAHyRxK(object e)
        {
            return ((LoadTipsMParamSH)e).armId;
        }

        /// <summary>
        /// Returns channelId typed as object; the setter below stores an int[] in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object VQXMbjXFZVrGUbPjEp2(object e)
        {
            return ((LoadTipsMParamSH)e).channelId;
        }

        /// <summary>
        /// Stores the int[] reference as given, not a copy. Null is accepted, and a non-int[]
        /// object throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void xDRBwnXWReXOhIrR3sS(object e, object o)
        {
            ((LoadTipsMParamSH)e).channelId = (int[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object XdwoULXLDeC7NcUEcfI(object e)
        {
            return ((LoadTipsMParamSH)e).yChannelUnequalGapVal;
        }

        /// <summary>
        /// Uses the same rule for the float[] gap values: the reference is kept, and null is
        /// accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void KCY3XdXyXZlCWkSCiT3(object e, object o)
        {
            ((LoadTipsMParamSH)e).yChannelUnequalGapVal = (float[])o;
        }

        /// <summary>
        /// Returns the tip-loading zAxisVal as object; the setter further down stores a float[] in
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object YByrGyX5q7sZtVftn1o(object e)
        {
            return ((LoadTipsMParamSH)e).zAxisVal;
        }

        /// <summary>
        /// A resource call that returns its result as object and runs afresh each time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FgEA1nX9hDyjxcJjtm7()
        {
            return Properties.Resources.utRTtTE6rd();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ONDoUpXdYnV0GVf58LF(object e)
        {
            return ((LoadTipsMParamSH)e).basezAxisVal;
        }

        /// <summary>
        /// Returns loadModel as a raw int code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int eZH1MtXSWbpdS2dAaVt(object e)
        {
            return ((LoadTipsMParamSH)e).loadModel;
        }

        /// <summary>
        /// Returns presstippower as stored, without a range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float TUtuCIXuGBeMKOPmB2u(object e)
        {
            return ((LoadTipsMParamSH)e).presstippower;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float tk5RVwXzEhXryXYj0iw(object e)
        {
            return ((LoadTipsMParamSH)e).yAxisVal;
        }

        /// <summary>
        /// Writes yAxisVal on the tip-loading object, and the change is visible to every holder of
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StUkZv3ffWJfMgN777Z(object e, float value)
        {
            ((LoadTipsMParamSH)e).yAxisVal = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float TuF9uN3hA0bVlPNVv6S(object e)
        {
            return ((LoadTipsMParamSH)e).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void oisjGj3r9hiWswmW0Af(object e, float value)
        {
            ((LoadTipsMParamSH)e).xAxisVal = value;
        }

        /// <summary>
        /// Stores the float[] reference itself, so later changes to that array show through the
        /// field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WnM2TM3Y8SGnw4TKh5b(object e, object o)
        {
            ((LoadTipsMParamSH)e).zAxisVal = (float[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NDeusn36hlgfbUasRB9()
        {
            return Properties.Resources.OIv9PuhtxA();
        }

        /// <summary>
        /// Blocks the calling thread until the task ends. A faulted task rethrows its error wrapped
        /// in AggregateException, and a canceled task also throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MrXOQm3Bj7LxduYsveO(object e)
        {
            ((Task)e).Wait();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object gs1RBP3AsnL796nf19w()
        {
            return Properties.Resources.DC198KJ6gg();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object jHLUlw3e1YpXFkdYueD()
        {
            return Properties.Resources.m2YTq1npry();
        }

        /// <summary>
        /// Mix parameters run from here to the end, starting with armId returned as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ahojSS3ntDT4PrL7hHt(object e)
        {
            return ((MixMParamSH)e).armId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object hhBUYF3JgEAcufc4cI1(object e)
        {
            return ((MixMParamSH)e).channelId;
        }

        /// <summary>
        /// Stores the int[] reference for channelId without copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DjGrkm3GSNdE8O24IWW(object e, object o)
        {
            ((MixMParamSH)e).channelId = (int[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NiHs5Y3Uv214OHfVQ2K(object e)
        {
            return ((MixMParamSH)e).yChannelUnequalGapVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void tkuCCq3iL98rmtwr5S4(object e, object o)
        {
            ((MixMParamSH)e).yChannelUnequalGapVal = (float[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object fPpn4V344Z1iDyZ3TFm(object e)
        {
            return ((MixMParamSH)e).zAxisVal;
        }

        /// <summary>
        /// Sets followupType on the mix object, and there is no matching getter here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void gGhL4x3D4hRgL6nacg4(object e, int value)
        {
            ((MixMParamSH)e).followupType = value;
        }

        /// <summary>
        /// Returns basezAxisVal, a single float kept alongside the zAxisVal array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float Tr0r0X3Vxlui7CrnO0d(object e)
        {
            return ((MixMParamSH)e).basezAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float vHGR1R3Npu1bqDV40eQ(object e)
        {
            return ((MixMParamSH)e).beforeAirpAxisVal;
        }

        /// <summary>
        /// Returns mixvolume; a zero volume is not rejected here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float NRlsQQ31WqrqNIZ1gEQ(object e)
        {
            return ((MixMParamSH)e).mixvolume;
        }

        /// <summary>
        /// Sets channelCount directly, and nothing here derives it from the length of channelId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DTGV6f3cH72G45HQDJa(object e, int value)
        {
            ((MixMParamSH)e).channelCount = value;
        }

        /// <summary>
        /// Returns isSurvey. The survey start and end z getters below return their values whether
        /// or not this flag is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool oxJdBr3RTi2kFlvO3hI(object e)
        {
            return ((MixMParamSH)e).isSurvey;
        }

        /// <summary>
        /// 测高起始z
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float CE3gGO3vjWgJgusTsyt(object e)
        {
            return ((MixMParamSH)e).surveyInitzVal;
        }

        /// <summary>
        /// 测高到达z
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float J5vtqT3qOBgIFCA2UF8(object e)
        {
            return ((MixMParamSH)e).surveyMaxzVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool n9O48w3s0HaYLVw3u3j(object e)
        {
            return ((MixMParamSH)e).isMixFollowup;
        }

        /// <summary>
        /// Returns the dispense-side multi-point position typed as object, to be cast back by the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Fb9A2q3Iqs9OhDvQUw5(object e)
        {
            return ((MixMParamSH)e).multiPointMixDispensePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int gnyV3E3Ty4CI7cUqimH(object e)
        {
            return ((MixMParamSH)e).multiPointMixCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float J64S7l3xREeNJ9gWRj9(object e)
        {
            return ((MixMParamSH)e).yAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void zCmOZO3th7Lmw3tf5bx(object e, float value)
        {
            ((MixMParamSH)e).yAxisVal = value;
        }

        /// <summary>
        /// Reads the mix xAxisVal, paired with the setter below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float z21aKb3ainMX1kbj3iZ(object e)
        {
            return ((MixMParamSH)e).xAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void bEkaoM3ENX68O1NyMUr(object e, float value)
        {
            ((MixMParamSH)e).xAxisVal = value;
        }

        /// <summary>
        /// Stores the float[] reference for zAxisVal without copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HVa8bZ3Kf5bb2No51up(object e, object o)
        {
            ((MixMParamSH)e).zAxisVal = (float[])o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float KClupb3Qkm3MBOCFLiN(object e)
        {
            return ((MixMParamSH)e).wellzAxisVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float PbQLhw3olBrCmeWKFZ7(object e)
        {
            return ((MixMParamSH)e).wellBottomzAxisVal;
        }

        /// <summary>
        /// Returns the mix object's own mixCount, separate from the dispense object's mixCount
        /// above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int wL5kqQ3miaMLDKXs0cE(object e)
        {
            return ((MixMParamSH)e).mixCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object kWukrR3pJ0tZH8LOaFL(object e)
        {
            return ((MixMParamSH)e).multiPointMixAspiratePositionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object osYEP73HFcvKeN4bd7Z(object e)
        {
            return ((MixMParamSH)e).multiPointMixAspirateDistance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ouh07C3gebodWKN3yiL(object e)
        {
            return ((MixMParamSH)e).multiPointMixDispenseDistance;
        }

        /// <summary>
        /// Returns mixAspirateSpeed as a float, unlike the multi-point speeds on the dispense
        /// object, which come back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float wXenA13MJMEQUGuRN43(object e)
        {
            return ((MixMParamSH)e).mixAspirateSpeed;
        }
    }
}
