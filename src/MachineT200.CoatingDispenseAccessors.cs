/*
 * Extends MachineT200 with a flat set of static helpers. Each helper does one thing and returns
 * the result: it reads or writes a member, makes a math or string call, calls a resource member,
 * or forwards to a device component. Arguments arrive typed as object and are cast inside the
 * helper to ChoiceMParam, CoatingMParam, DispenseMParam, UltrasonicMParam, HXDistaneMeasure,
 * Point, Point3D, AxesComp, ComponentBase or string. A wrong type therefore throws
 * InvalidCastException at the cast. No helper holds state of its own; only the objects passed in
 * are read or changed. Each carries MethodImplOptions.NoInlining, so the JIT keeps it as a
 * separate call frame instead of folding it into the caller.
 */
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// Returns whatever Properties.Resources.yMOCuXXaR6 yields, typed as object; if the caller
        /// casts it to the wrong type, that later cast fails, not this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LKy1HZhhrgaNEytWs6TU() { return Properties.Resources.yMOCuXXaR6(); }
        /// <summary>
        /// Reads centerPointVal from a ChoiceMParam; since the return type is object, a value-type
        /// field comes back boxed and must be unboxed to its exact type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object IObnD0hhYXt5NIgKJKcF(object e) { return ((ChoiceMParam)e).centerPointVal; }
        /// <summary>
        /// Splits string e on every character in char array o. If o is null or empty, String.Split
        /// splits on white space instead. Empty entries are kept, so "1,,2" split on ',' yields
        /// three parts, the middle one empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object lc0FxIhh6MXMhJVdkAdh(object e, object o) { return ((string)e).Split((Char[])o); }
        /// <summary>
        /// Reads X of a Point3D; the setter that follows writes X of a Point, a separate type, so
        /// the two do not form a get/set pair on one object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float Tx5i4vhhBeaUW51UfjOj(object e) { return ((Point3D)e).X; }
        /// <summary>
        /// Assigning a member through a cast compiles only when Point is a reference type, so this
        /// change lands on the caller's own object rather than a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void NeLlVIhhAQJ3ePFhupLs(object e, float value) { ((Point)e).X = value; }
        /// <summary>
        /// Y counterpart of the Point3D X reader above, also returned as float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float YFAZ83hheyXFrbPenJtS(object e) { return ((Point3D)e).Y; }
        /// <summary>
        /// Y counterpart of the Point X setter; the caller's Point is changed in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void vKTHkGhhn2q3Z1aXoveV(object e, float value) { ((Point)e).Y = value; }
        /// <summary>
        /// Reads X of a Point; passing a Point3D here fails at the cast unless Point3D derives from
        /// Point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float m9DLwvhhJRJB1YXWs701(object e) { return ((Point)e).X; }
        /// <summary>
        /// Math.Pow without range checks: Pow(2, 3) is 8, a negative base with a fractional
        /// exponent gives NaN, and overflow gives positive infinity instead of an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double HK5endhhGToHYgC81qum(double e, double o) { return Math.Pow(e, o); }
        /// <summary>
        /// Y counterpart of the Point X reader above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float tTCiMshhUUc7FuRWrclL(object e) { return ((Point)e).Y; }
        /// <summary>
        /// A negative argument returns NaN rather than throwing. Combined with the Pow helper it
        /// gives a planar distance: dx 3 and dy 4 give Sqrt(9 + 16) = 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double aVLVDehhi8AIqXZ1D1mv(double e) { return Math.Sqrt(e); }
        /// <summary>
        /// Rounds to o decimal places with midpoint-to-even rounding, so Round(0.125, 2) gives
        /// 0.12, not 0.13; an o outside 0 to 15 throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double gnH7fehh4V851EaRwASF(double e, Int32 o) { return Math.Round(e, o); }
        /// <summary>
        /// float.Parse uses the current thread culture, so "1.5" can parse as 15 where the period
        /// is a group separator. Null input throws ArgumentNullException and non-numeric text
        /// throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float EKMucdhhDN0nKM1LwbpR(object e) { return float.Parse((string)e); }
        /// <summary>
        /// o must be an object array; a placeholder index past its last element throws
        /// FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object YKEgvWhhVIfWlIPGwLvp(object e, object o) { return string.Format((string)e, (object[])o); }
        /// <summary>
        /// o has static type object, so the one-argument overload is chosen: even an array passed
        /// here fills only {0} and is shown as its type name. Use the array helper above for
        /// several values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object B5kk5EhhNFmkaDE6MpBL(object e, object o) { return string.Format((string)e, o); }
        /// <summary>
        /// Z part of the channel position offset; together with the X and Y readers further down it
        /// gives the three axis offsets of an HXDistaneMeasure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MvYKcThh1PEvB37As1rY(object e) { return ((HXDistaneMeasure)e).ChannelPosOffsetZ; }
        /// <summary>
        /// Writes zAxisVal straight into the caller's ChoiceMParam; the reference-type rule noted
        /// for the Point setter applies here too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void zAvpsthhcVboiTkPWGPM(object e, float value) { ((ChoiceMParam)e).zAxisVal = value; }
        /// <summary>
        /// Same shape as the other Properties.Resources helpers: calls the member and returns its
        /// result untyped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object uXxxxChhRZfQEJV1uIRc() { return Properties.Resources.hqE99Mgs34(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object a5Ewiwhhv88wEL4cnUPZ() { return Properties.Resources.YFN9cFYOB7(); }
        /// <summary>
        /// X offset of a ChoiceMParam; the next helper reads the matching Y offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float c55pJ8hhqjGGTq6R7aar(object e) { return ((ChoiceMParam)e).xAxisOffsetVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float WyPUiZhhsXXFrqpSBYMm(object e) { return ((ChoiceMParam)e).yAxisOffsetVal; }
        /// <summary>
        /// choiceAfterDelay comes back as a plain Int32; no unit or range is applied here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 Dt0dwuhhIkywk7MooGGC(object e) { return ((ChoiceMParam)e).choiceAfterDelay; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object d9pNG8hhTMKWTG9cfgCa() { return Properties.Resources.r229KiRXRZ(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StbUG3hhxSaoSPSfbGpS() { return Properties.Resources.l4iCv7Uda4(); }
        /// <summary>
        /// First of the CoatingMParam readers; each one casts e and returns a single field, so
        /// passing a DispenseMParam or any other type fails at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 hs9QRShhtxb0c2x5K7xZ(object e) { return ((CoatingMParam)e).armId; }
        /// <summary>
        /// coatingShape is returned as a raw Int32 with no check against a set of allowed values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 r9CPBOhhaJNhbrBMRjv1(object e) { return ((CoatingMParam)e).coatingShape; }
        /// <summary>
        /// Outer tip width; the next helper reads the inner width from the same object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float EiJTH3hhEduoP4Eh5mLh(object e) { return ((CoatingMParam)e).coatingTipsOutWidth; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float zpDwM5hhK0pQJjdbbmNb(object e) { return ((CoatingMParam)e).coatingTipsInWidth; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float apWGq0hhQ7OKhxxCyCbQ(object e) { return ((CoatingMParam)e).rangeVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object b7PrVFhhogJXKeN3kI0j() { return Properties.Resources.Cr4d1GgohL(); }
        /// <summary>
        /// currentLengthOfTip is returned as stored; nothing here adjusts it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float vxnFy5hhmxHU2rrc8H3b(object e) { return ((CoatingMParam)e).currentLengthOfTip; }
        /// <summary>
        /// X, Y, Z and base Z readers follow in order, each a separate helper on CoatingMParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float QPw1Johhpy6YjUh56Aak(object e) { return ((CoatingMParam)e).xAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float HClELvhhH1wPyiRGVA4q(object e) { return ((CoatingMParam)e).yAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float kprqxahhgI3snXgPT7pp(object e) { return ((CoatingMParam)e).zAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float CnAkkNhhMv2EbZLDxpxY(object e) { return ((CoatingMParam)e).basezAxisVal; }
        /// <summary>
        /// Count of a List of Point; an empty list gives 0 and a null reference throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 byog07hhCQTddAOlHAd7(object e) { return ((System.Collections.Generic.List<Point>)e).Count; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UPt8Dfhhk2B2XlyltoJa(object e) { return ((CoatingMParam)e).enableSupersonic; }
        /// <summary>
        /// latticeName goes back as object, so the caller casts it to its real type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Pw1oPfhhXVBrhOfedHn1(object e) { return ((CoatingMParam)e).latticeName; }
        /// <summary>
        /// Reads a field that has the same name as the ChoiceMParam one above; it needs its own
        /// helper because the cast target differs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object j4odf6hh3eiBI25FGYRU(object e) { return ((CoatingMParam)e).centerPointVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ee7SQJhhj5lImplkh9Sa(object e) { return ((HXDistaneMeasure)e).ChannelPosOffsetX; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float FMeDd1hh8Jp5YcXU4ZMQ(object e) { return ((HXDistaneMeasure)e).ChannelPosOffsetY; }
        /// <summary>
        /// channelId as Int32; it can be combined with the HXDistaneMeasure channel offsets read
        /// above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 LdFlUjhhbDSU8xP9d98Y(object e) { return ((CoatingMParam)e).channelId; }
        /// <summary>
        /// Overwrites zAxisVal on the caller's CoatingMParam in place, so later reads through the Z
        /// reader above see the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void xeHSWEhh0onXcBykvqhp(object e, float value) { ((CoatingMParam)e).zAxisVal = value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OYFuQrhhlZrrwRsMvpnF() { return Properties.Resources.wQF9TPoHFQ(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Qgf1r0hhPUOv3HSswpPW() { return Properties.Resources.CMb9ncO7Av(); }
        /// <summary>
        /// zAxisOffsetVal and, next, zAxisOffsetCount are read independently; nothing here ties the
        /// count to the offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float o5uBe4hh2FgroGnYkwIf(object e) { return ((CoatingMParam)e).zAxisOffsetVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 lj3vSohh7WDax1MLfQON(object e) { return ((CoatingMParam)e).zAxisOffsetCount; }
        /// <summary>
        /// Forwards to AxesComp.MoveToXYZ in the same argument order. The three object arguments
        /// are cast to string, so a non-string fails here; the three floats, the Int32 and the bool
        /// pass through unchanged, and the bool result is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Cl7TgqhhwEfy2MxnITuc(object e, object o, object t, object u, float v, float w, float x, Int32 y, bool z) { return ((AxesComp)e).MoveToXYZ((string)o, (string)t, (string)u, v, w, x, y, z); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float IqrJguhhZtklrFFqniBB(object e) { return ((CoatingMParam)e).coatingSpeed; }
        /// <summary>
        /// Forwards seven arguments to SetMergeParam in their given order: one string, two Int32, a
        /// float, an Int32, then two floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool pZsLluhhOc9uCkQjgsrT(object e, object o, Int32 t, Int32 u, float v, Int32 w, float x, float y) { return ((AxesComp)e).SetMergeParam((string)o, t, u, v, w, x, y); }
        /// <summary>
        /// Forwards an axis string and an Int32 to SetVelocity and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlcD1shhFpOb9mGbJ3ku(object e, object o, Int32 t) { return ((AxesComp)e).SetVelocity((string)o, t); }
        /// <summary>
        /// MergeMoveToXYAsync is declared here as returning bool, not a Task, so callers get only
        /// its immediate result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool m9B6UfhhWH3Ms9TQW3tP(object e, object o, object t, float u, float v) { return ((AxesComp)e).MergeMoveToXYAsync((string)o, (string)t, u, v); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object sEEi5mhhL4VkxLR1ip8a() { return Properties.Resources.P1eCnFoTwm(); }
        /// <summary>
        /// First of the DispenseMParam readers; like the coating set, each returns one field after
        /// casting e.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 qLJa8HhhyaOkMRspfHlc(object e) { return ((DispenseMParam)e).armId; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Ih0LgJhh5nDJ6pVvWtMy(object e) { return ((DispenseMParam)e).enableVolumeToNull; }
        /// <summary>
        /// The isBeforeAir flag pairs with beforeAirpAxisVal two helpers below; isAfterAir pairs
        /// with afterAirpAxisVal in the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FI1Daqhh9p6dvyY5kAof(object e) { return ((DispenseMParam)e).isBeforeAir; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float tbqvqEhhdsovxXZCRfK4(object e) { return ((DispenseMParam)e).beforeAirpAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool emwpSHhhSGvRRD45bbgv(object e) { return ((DispenseMParam)e).isAfterAir; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MttQ4ShhuSthwiK7off0(object e) { return ((DispenseMParam)e).afterAirpAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float zO6JFZhhzEuZ2xAf0M2F(object e) { return ((DispenseMParam)e).pAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EuCeQAhrfntyUKBuoLAV() { return Properties.Resources.Gt3TogtGdx(); }
        /// <summary>
        /// Two-argument format: a placeholder above {1} throws FormatException, and an argument
        /// with no placeholder is simply left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object oI1t3KhrhBVKmSpnVOgK(object e, object o, object t) { return string.Format((string)e, o, t); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float cxgXS3hrrrPLwJ7fms0r(object e) { return ((DispenseMParam)e).basezAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float l2MJhrhrYYLRnHxfV1MJ(object e) { return ((DispenseMParam)e).zAxisVal; }
        /// <summary>
        /// Speed, acceleration, deceleration, enter speed and out speed follow as separate float
        /// readers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float PDPv9Ohr636CaMrvySOk(object e) { return ((DispenseMParam)e).dispenseSpeed; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ybALK6hrBe56icXXVplu(object e) { return ((DispenseMParam)e).dispenseAcceleration; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float hYA9wchrAGIDSZfmOAAN(object e) { return ((DispenseMParam)e).dispenseDeceleration; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AgbZ3bhre2jJtsfZF5jN(object e) { return ((DispenseMParam)e).dispenseEnterSpeed; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float Gmvii7hrnnmkQ1OU1LWx(object e) { return ((DispenseMParam)e).dispenseOutSpeed; }
        /// <summary>
        /// isKnockWall gates the knock readers that come after it; this helper only returns the
        /// flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool mkkHbChrJSVJQl1xVg5y(object e) { return ((DispenseMParam)e).isKnockWall; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float iJPMMYhrG7O4iosqES3m(object e) { return ((DispenseMParam)e).knockSpeed; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float A8EvshhrUTgqEWifcGrc(object e) { return ((DispenseMParam)e).xAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float nSKabNhriX9W99Ci7CGU(object e) { return ((DispenseMParam)e).yAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float dcDcTJhr45j4VksjQBrs(object e) { return ((DispenseMParam)e).mixvolume; }
        /// <summary>
        /// The isMix flag, mixCount, and the aspirate and dispense position, distance and speed
        /// readers make up the mix settings of a DispenseMParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool pTPdKThrD1O3caJ5MbLj(object e) { return ((DispenseMParam)e).isMix; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 Ws1shVhrVys4M6nwopDe(object e) { return ((DispenseMParam)e).mixCount; }
        /// <summary>
        /// mixAspiratePositionValue and mixDispensePositionValue are Int32, unlike the float
        /// distances next to them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 KeqHLahrNEh6RBZrWqIk(object e) { return ((DispenseMParam)e).mixAspiratePositionValue; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float bFlni0hr1BF0YWgJTMNO(object e) { return ((DispenseMParam)e).wellzAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float mwf26ShrckTvqvhklr5X(object e) { return ((DispenseMParam)e).mixAspirateDistance; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float QXj3l0hrRu5MYGk0S0gP(object e) { return ((DispenseMParam)e).mixzAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 MNCq3whrv2cORX4iQin1(object e) { return ((DispenseMParam)e).mixDispensePositionValue; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float TyJJbehrqLUYM0OINtEn(object e) { return ((DispenseMParam)e).mixDispenseDistance; }
        /// <summary>
        /// knockDirection is returned as a raw Int32; no mapping to an axis happens here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 rqIGYfhrsaeTNmkUm1pQ(object e) { return ((DispenseMParam)e).knockDirection; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float PWCSGZhrIBdfXEMBIC0E(object e) { return ((DispenseMParam)e).knockWellxOryAxisVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object POa6OZhrTfwM19xu0xWN() { return Properties.Resources.uwG9rhPbyV(); }
        /// <summary>
        /// Both dispense delays are Int32 values returned without scaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 B7XQJBhrxD7Qufkl7S8k(object e) { return ((DispenseMParam)e).beforeDispenseDelay; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 fuoxYIhrtuPjBHk07IYO(object e) { return ((DispenseMParam)e).dispenseDelay; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float Ki0kd3hrapn68WVOmWd3(object e) { return ((DispenseMParam)e).mixAspirateSpeed; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float k1RXRPhrEtllNonwcUPv(object e) { return ((DispenseMParam)e).mixDispenseSpeed; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float kXQ6LChrKQgm9j4ptLAg(object e) { return ((DispenseMParam)e).knockWellzAxisVal; }
        /// <summary>
        /// knockWallDelay as Int32, read in the same way as the dispense delays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 oM7hDfhrQrlKRW7KQGkv(object e) { return ((DispenseMParam)e).knockWallDelay; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object jGck4MhroxGcDQKpf6VC() { return Properties.Resources.bMHC2aQpcA(); }
        /// <summary>
        /// First of the UltrasonicMParam readers: object centre X, then Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float d1tf8rhrmpisXEKZaWFq(object e) { return ((UltrasonicMParam)e).objectCenterXVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float pQ79iChrpt4ZbF2dVYPy(object e) { return ((UltrasonicMParam)e).objectCenterYVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 zcL9wahrHTpQ7ZX9YMy1(object e) { return ((UltrasonicMParam)e).ultrasonicObjectType; }
        /// <summary>
        /// The divide-point X and Y fields go back as object, so the caller must know and cast
        /// their real types.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object X0hD7DhrgewwXM4WlJb7(object e) { return ((UltrasonicMParam)e).objectDividePointXVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object cysjlHhrMLb6C6HMLDZy(object e) { return ((UltrasonicMParam)e).objectDividePointYVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CayXEbhrCKdg9ra5nV4v(object e) { return ((UltrasonicMParam)e).latticeName; }
        /// <summary>
        /// Task.Start schedules the task on the current TaskScheduler; it throws
        /// InvalidOperationException if the task was already started or has already finished.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void kr9WCnhrkgMgVtcmeSCf(object e) { ((System.Threading.Tasks.Task)e).Start(); }
        /// <summary>
        /// Delay an HXDistaneMeasure sets between a move and its measurement, as Int32.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 tjXXrlhrX0lJDVA0bXfe(object e) { return ((HXDistaneMeasure)e).DelayTimeToMeasureAfterMove; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object asIMD1hr3dl2DvVMB06Y() { return Properties.Resources.Q6DC1NnXi3(); }
        /// <summary>
        /// MaxDistanceInVision, HeightTolerance and MaxDistanceInPlate are read by separate helpers
        /// further down, each returned as float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float YFjAYmhrjZsCmVJna79j(object e) { return ((HXDistaneMeasure)e).MaxDistanceInVision; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EsiqFxhr8KBsq2RyBpDE() { return Properties.Resources.r8ICxjhk0k(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AFmSxrhrbOfn72IoeQ0Z(object e) { return ((HXDistaneMeasure)e).HeightTolerance; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object tClAq4hr0J9VPyffpyOe() { return Properties.Resources.nFmCqU37OC(); }
        /// <summary>
        /// The row and column counts are returned as float; if the underlying fields are integers,
        /// they widen implicitly without loss for ordinary counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float zP4UaxhrlxjBEaZ0UnoX(object e) { return ((UltrasonicMParam)e).objectDivideRowCount; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ExVq6ThrPoh09gR18bE2(object e) { return ((UltrasonicMParam)e).objectDivideColumnCount; }
        /// <summary>
        /// The A1-to-wide, A1-to-long, A1-to-A2 and A1-to-B1 values follow as separate float
        /// readers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float VkCSRIhr2mQn3RZYaiZp(object e) { return ((UltrasonicMParam)e).objectDividePointA1ToWideVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float EhOKXVhr7KExwW0VmV1W(object e) { return ((UltrasonicMParam)e).objectDividePointA1ToLongVal; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ledGofhrwB17h0Yt7h2J(object e) { return ((UltrasonicMParam)e).objectDividePointA1ToA2Val; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float PJKja3hrZLBqwriTZYxq(object e) { return ((UltrasonicMParam)e).objectDividePointA1ToB1Val; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float x8xvWAhrOxR4QV54Pwp3(object e) { return ((HXDistaneMeasure)e).MaxDistanceInPlate; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UmiT2yhrFnaBpL6Ns7BY() { return Properties.Resources.ufPC87KkdA(); }
        /// <summary>
        /// Any type deriving from ComponentBase passes this cast; the Connected value is returned
        /// as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool NYng1fhrWEMO1dLcVVcU(object e) { return ((ComponentBase)e).Connected; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object qI2GZihrLj8PemCTwGDp() { return Properties.Resources.rcqC7ckm9t(); }
        /// <summary>
        /// Name goes back as object, ready to be cast to string for the Concat helpers below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AxaS8ohrypiCNMhnjDJO(object e) { return ((ComponentBase)e).Name; }
        /// <summary>
        /// string.Concat treats a null part as empty, so "a", null, "b" gives "ab"; a non-string
        /// argument fails at its cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QV7bWwhr5yyQgo2GfgM7(object e, object o, object t) { return string.Concat((string)e, (string)o, (string)t); }
        /// <summary>
        /// Forwards a digital output name and a bool state to AxesComp.SetDO and returns its bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ItsxnKhr9HeeYhvvRLlY(object e, object o, bool t) { return ((AxesComp)e).SetDO((string)o, t); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object S4INNfhrdf6HlWxIUbJa() { return Properties.Resources.bn9C3PvuAM(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UpdsGphrSsdJ2DdLYd3d() { return Properties.Resources.zZSTFxuK8Q(); }
        /// <summary>
        /// Four-part version of the Concat helper above, with the same null and cast behaviour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EAGnbEhruLkDeD2rVOxM(object e, object o, object t, object u) { return string.Concat((string)e, (string)o, (string)t, (string)u); }
    }
}
