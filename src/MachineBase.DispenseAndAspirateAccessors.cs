/*
 * Exposes static, object-typed entry points that read fields of four parameter types used for
 * dispense and aspirate moves: DispenseMParamWH, DispenseMParamSH, AspirateMParam and
 * AspirateMParamWH. A few of these entry points also write fields. Alongside them sit a start/read
 * stopwatch pair and three resource fetchers. Each parameter accessor casts its argument to one
 * fixed type and touches exactly one field, so the caller must pass an object of the matching
 * kind: another type throws InvalidCastException and null throws NullReferenceException. No state
 * is held here; every value lives in the object the caller passes, and every member is marked
 * NoInlining, so the JIT keeps each one as a separate call.
 */
namespace DriverLib.Engine
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public partial class MachineBase : DriverLibrary.Singleton<MachineBase>, IDisposable
    {
        /// <summary>
        /// Every accessor from here down to DispenseWhKnockWallDelay casts to DispenseMParamWH,
        /// while the DispenseSh ones below cast to DispenseMParamSH, so choose the accessor whose
        /// prefix matches the object actually held. The flag is returned exactly as stored; nothing
        /// here combines it with mixCount or the mix distances.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseWhIsMix(object e) => ((DispenseMParamWH)e).isMix;

        /// <summary>
        /// The count comes back unchanged, with no clamping, so zero or a negative value reaches
        /// the caller as stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseWhMixCount(object e) => ((DispenseMParamWH)e).mixCount;

        /// <summary>
        /// The position value is an int and its companion distance below is a float; the two are
        /// separate fields, and neither accessor converts or combines them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseWhMixAspiratePositionValue(object e) => ((DispenseMParamWH)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseWhMixAspirateDistance(object e) => ((DispenseMParamWH)e).mixAspirateDistance;

        /// <summary>
        /// This is the dispense-side counterpart of the aspirate position and distance pair above,
        /// again read as an int plus a float.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseWhMixDispensePositionValue(object e) => ((DispenseMParamWH)e).mixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseWhMixDispenseDistance(object e) => ((DispenseMParamWH)e).mixDispenseDistance;

        /// <summary>
        /// No range check is made, so any int held in knockDirection, including values no caller
        /// expects, is passed through.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseWhKnockDirection(object e) => ((DispenseMParamWH)e).knockDirection;

        /// <summary>
        /// The field name is used as it stands; the value is a float read straight from the object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseWhKnockWellxOryAxisVal(object e) => ((DispenseMParamWH)e).knockWellxOryAxisVal;

        /// <summary>
        /// The flag and the volume below are independent reads: a recycleVolume is returned even
        /// when enableRecycle is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseWhEnableRecycle(object e) => ((DispenseMParamWH)e).enableRecycle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseWhRecycleVolume(object e) => ((DispenseMParamWH)e).recycleVolume;

        /// <summary>
        /// The delay is returned as the stored int; its unit is fixed by whatever code consumes it,
        /// not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseWhDispenseDelay(object e) => ((DispenseMParamWH)e).dispenseDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseWhMixAspirateSpeed(object e) => ((DispenseMParamWH)e).mixAspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseWhMixDispenseSpeed(object e) => ((DispenseMParamWH)e).mixDispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseWhKnockWallDelay(object e) => ((DispenseMParamWH)e).knockWallDelay;

        /// <summary>
        /// The DispenseMParamSH run starts here and runs down to DispenseShKnockWallDelay, broken
        /// only by the stopwatch pair; it includes the only setters for this type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShArmId(object e) => ((DispenseMParamSH)e).armId;

        /// <summary>
        /// pAxisVal is handed out typed as object, so the caller must cast it back to the field's
        /// real type. If that type is a value type, each call boxes a fresh object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispenseShPAxisVal(object e) => ((DispenseMParamSH)e).pAxisVal;

        /// <summary>
        /// The before-air and after-air values are read regardless of whether isBeforeAir or
        /// isAfterAir is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShBeforeAirpAxisVal(object e) => ((DispenseMParamSH)e).beforeAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShAfterAirpAxisVal(object e) => ((DispenseMParamSH)e).afterAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShMixvolume(object e) => ((DispenseMParamSH)e).mixvolume;

        /// <summary>
        /// Like pAxisVal, channelId leaves as object; the caller decides how to cast and index it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispenseShChannelId(object e) => ((DispenseMParamSH)e).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShEnableVolumeToNull(object e) => ((DispenseMParamSH)e).enableVolumeToNull;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShIsBeforeAir(object e) => ((DispenseMParamSH)e).isBeforeAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShIsAfterAir(object e) => ((DispenseMParamSH)e).isAfterAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShBasezAxisVal(object e) => ((DispenseMParamSH)e).basezAxisVal;

        /// <summary>
        /// Once SetDispenseShZAxisVal has stored an array, this returns that same array reference
        /// rather than a copy. Writing to its elements therefore changes what the parameter object
        /// holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispenseShZAxisVal(object e) => ((DispenseMParamSH)e).zAxisVal;

        /// <summary>
        /// The gap value is returned as stored; no per-channel offset is computed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShYChannelGapVal(object e) => ((DispenseMParamSH)e).yChannelGapVal;

        /// <summary>
        /// C# refuses to assign a field through an unboxed value type, so the fact that this
        /// compiles means DispenseMParamSH is a class and the write lands on the caller's own
        /// instance. Nothing checks the count against channelId or zAxisVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseShChannelCount(object e, int value) => ((DispenseMParamSH)e).channelCount = value;

        /// <summary>
        /// The speed, acceleration, deceleration, enter and out speed accessors are separate reads;
        /// no ordering or consistency between them is enforced here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShDispenseSpeed(object e) => ((DispenseMParamSH)e).dispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShDispenseAcceleration(object e) => ((DispenseMParamSH)e).dispenseAcceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShDispenseDeceleration(object e) => ((DispenseMParamSH)e).dispenseDeceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShDispenseEnterSpeed(object e) => ((DispenseMParamSH)e).dispenseEnterSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShDispenseOutSpeed(object e) => ((DispenseMParamSH)e).dispenseOutSpeed;

        /// <summary>
        /// isKnockWall and knockSpeed are read independently, so a speed is returned even when
        /// knocking is off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShIsKnockWall(object e) => ((DispenseMParamSH)e).isKnockWall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShKnockSpeed(object e) => ((DispenseMParamSH)e).knockSpeed;

        /// <summary>
        /// This returns whatever was last stored, including a value written by
        /// SetDispenseShXAxisVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShXAxisVal(object e) => ((DispenseMParamSH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShYAxisVal(object e) => ((DispenseMParamSH)e).yAxisVal;

        /// <summary>
        /// The write mutates the passed instance in place. For example, SetDispenseShXAxisVal(p,
        /// 12.5f) followed by DispenseShXAxisVal(p) returns 12.5, and every other holder of p sees
        /// the change too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseShXAxisVal(object e, float value) => ((DispenseMParamSH)e).xAxisVal = value;

        /// <summary>
        /// Same in-place behaviour as the X setter, for the Y field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseShYAxisVal(object e, float value) => ((DispenseMParamSH)e).yAxisVal = value;

        /// <summary>
        /// o is cast to float[] before the assignment. Any other type throws InvalidCastException
        /// and leaves zAxisVal untouched, while null passes the cast and is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDispenseShZAxisVal(object e, object o) => ((DispenseMParamSH)e).zAxisVal = (float[]) o;

        /// <summary>
        /// The well, mix and base Z values are three distinct fields, each read as a float with no
        /// offset applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShWellzAxisVal(object e) => ((DispenseMParamSH)e).wellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShMixzAxisVal(object e) => ((DispenseMParamSH)e).mixzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShKnockDirection(object e) => ((DispenseMParamSH)e).knockDirection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShKnockWellxOryAxisVal(object e) => ((DispenseMParamSH)e).knockWellxOryAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShMixAspiratePositionValue(object e) => ((DispenseMParamSH)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShMixAspirateDistance(object e) => ((DispenseMParamSH)e).mixAspirateDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShMixDispensePositionValue(object e) => ((DispenseMParamSH)e).mixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShMixDispenseDistance(object e) => ((DispenseMParamSH)e).mixDispenseDistance;

        /// <summary>
        /// For this type, the mix settings read by the accessors further down are returned whether
        /// or not isMix is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShIsMix(object e) => ((DispenseMParamSH)e).isMix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShEnableRecycle(object e) => ((DispenseMParamSH)e).enableRecycle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShRecycleVolume(object e) => ((DispenseMParamSH)e).recycleVolume;

        /// <summary>
        /// The flag is read as stored; this accessor does not evaluate it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DispenseShExistCoagula(object e) => ((DispenseMParamSH)e).existCoagula;

        /// <summary>
        /// Each call creates and starts a new Stopwatch and returns it as object. The caller must
        /// keep that object and pass it to GetElapsedMilliseconds, because nothing here keeps a
        /// reference to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartStopwatch()
        {
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// The stopwatch keeps running, so repeated calls return growing values.
        /// ElapsedMilliseconds drops the fractional part, so 1.7 ms reads as 1. The cast throws
        /// InvalidCastException for anything that is not a Stopwatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetElapsedMilliseconds(object e) => ((Stopwatch)e).ElapsedMilliseconds;

        /// <summary>
        /// The remaining DispenseMParamSH reads mirror the WH set above, field for field, for the
        /// delay, mix count, mix speeds and knock delay.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShDispenseDelay(object e) => ((DispenseMParamSH)e).dispenseDelay;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShMixCount(object e) => ((DispenseMParamSH)e).mixCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShMixAspirateSpeed(object e) => ((DispenseMParamSH)e).mixAspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DispenseShMixDispenseSpeed(object e) => ((DispenseMParamSH)e).mixDispenseSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DispenseShKnockWallDelay(object e) => ((DispenseMParamSH)e).knockWallDelay;

        /// <summary>
        /// This calls the resources method named kaiCPUotKI and returns its result typed as object.
        /// Nothing is cached here, so every call invokes that method again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirstResource() => Properties.Resources.kaiCPUotKI();

        /// <summary>
        /// The AspirateMParam run starts here. Unlike the WH variant further down, this type's
        /// zAxisVal and pAxisVal are read as plain floats rather than as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMArmId(object e) => ((AspirateMParam)e).armId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMBasezAxisVal(object e) => ((AspirateMParam)e).basezAxisVal;

        /// <summary>
        /// This returns a float, while AspirateWhZAxisVal returns object, so callers cannot swap
        /// the two accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMZAxisVal(object e) => ((AspirateMParam)e).zAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMPAxisVal(object e) => ((AspirateMParam)e).pAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMBeforeAirpAxisVal(object e) => ((AspirateMParam)e).beforeAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMAfterAirpAxisVal(object e) => ((AspirateMParam)e).afterAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMMixvolume(object e) => ((AspirateMParam)e).mixvolume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsBeforeAir(object e) => ((AspirateMParam)e).isBeforeAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsAfterAir(object e) => ((AspirateMParam)e).isAfterAir;

        /// <summary>
        /// This flag pairs with the IncLiquidBeforepAxisVal accessor further down. Both are
        /// returned independently, so the volume value is available even when the flag is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsIncLiquidBefore(object e) => ((AspirateMParam)e).isIncLiquidBefore;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsIncLiquidAfter(object e) => ((AspirateMParam)e).isIncLiquidAfter;

        /// <summary>
        /// This returns the result of the resources method named bE0TXdlgMp, typed as object and
        /// fetched again on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondResource() => Properties.Resources.bE0TXdlgMp();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMAspirateSpeed(object e) => ((AspirateMParam)e).aspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMAspirateAcceleration(object e) => ((AspirateMParam)e).aspirateAcceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMAspirateDeceleration(object e) => ((AspirateMParam)e).aspirateDeceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMAspirateEnterSpeed(object e) => ((AspirateMParam)e).aspirateEnterSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMAspirateOutSpeed(object e) => ((AspirateMParam)e).aspirateOutSpeed;

        /// <summary>
        /// As with the dispense types, isKnockWall does not gate the knock speed, direction or
        /// delay reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsKnockWall(object e) => ((AspirateMParam)e).isKnockWall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMKnockSpeed(object e) => ((AspirateMParam)e).knockSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMXAxisVal(object e) => ((AspirateMParam)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMYAxisVal(object e) => ((AspirateMParam)e).yAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsMix(object e) => ((AspirateMParam)e).isMix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMMixCount(object e) => ((AspirateMParam)e).mixCount;

        /// <summary>
        /// Mix position values are ints and mix distances are floats, so keep the pair together
        /// when adding or renaming accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMMixAspiratePositionValue(object e) => ((AspirateMParam)e).mixAspiratePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMWellzAxisVal(object e) => ((AspirateMParam)e).wellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMMixAspirateDistance(object e) => ((AspirateMParam)e).mixAspirateDistance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMMixzAxisVal(object e) => ((AspirateMParam)e).mixzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMMixDispensePositionValue(object e) => ((AspirateMParam)e).mixDispensePositionValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMMixDispenseDistance(object e) => ((AspirateMParam)e).mixDispenseDistance;

        /// <summary>
        /// The field name starts with an uppercase I, unlike its neighbours, and the accessor must
        /// use it exactly as declared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMIncLiquidBeforepAxisVal(object e) => ((AspirateMParam)e).IncLiquidBeforepAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMIncLiquidAfterpAxisVal(object e) => ((AspirateMParam)e).IncLiquidAfterpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMKnockDirection(object e) => ((AspirateMParam)e).knockDirection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMKnockWellxOryAxisVal(object e) => ((AspirateMParam)e).knockWellxOryAxisVal;

        /// <summary>
        /// The before-air and after-air delays are ints read independently of the isBeforeAir and
        /// isAfterAir flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMBeforeAirDelay(object e) => ((AspirateMParam)e).beforeAirDelay;

        /// <summary>
        /// The flag is returned as stored; nothing here acts on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateMIsSurvey(object e) => ((AspirateMParam)e).isSurvey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMMixAspirateSpeed(object e) => ((AspirateMParam)e).mixAspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMMixDispenseSpeed(object e) => ((AspirateMParam)e).mixDispenseSpeed;

        /// <summary>
        /// aspirateDelay is distinct from beforeAirDelay and afterAirDelay; each is a separate int
        /// field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMAspirateDelay(object e) => ((AspirateMParam)e).aspirateDelay;

        /// <summary>
        /// The knock Z value is read as a float, separately from wellzAxisVal and the knock X-or-Y
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateMKnockWellzAxisVal(object e) => ((AspirateMParam)e).knockWellzAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMKnockWallDelay(object e) => ((AspirateMParam)e).knockWallDelay;

        /// <summary>
        /// This returns the result of the resources method named rCxdr0OYrH, typed as object and
        /// fetched again on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetThirdResource() => Properties.Resources.rCxdr0OYrH();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateMAfterAirDelay(object e) => ((AspirateMParam)e).afterAirDelay;

        /// <summary>
        /// The AspirateMParamWH run starts here and continues to the end of the class, including
        /// the only setters for this type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AspirateWhArmId(object e) => ((AspirateMParamWH)e).armId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhBasezAxisVal(object e) => ((AspirateMParamWH)e).basezAxisVal;

        /// <summary>
        /// zAxisVal leaves as object for this type, so the caller must cast it to the field's real
        /// type before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AspirateWhZAxisVal(object e) => ((AspirateMParamWH)e).zAxisVal;

        /// <summary>
        /// pAxisVal is also typed as object here, unlike the float returned by AspirateMPAxisVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AspirateWhPAxisVal(object e) => ((AspirateMParamWH)e).pAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhBeforeAirpAxisVal(object e) => ((AspirateMParamWH)e).beforeAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhAfterAirpAxisVal(object e) => ((AspirateMParamWH)e).afterAirpAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhMixvolume(object e) => ((AspirateMParamWH)e).mixvolume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateWhIsBeforeAir(object e) => ((AspirateMParamWH)e).isBeforeAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateWhIsAfterAir(object e) => ((AspirateMParamWH)e).isAfterAir;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateWhIsIncLiquidBefore(object e) => ((AspirateMParamWH)e).isIncLiquidBefore;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateWhIsIncLiquidAfter(object e) => ((AspirateMParamWH)e).isIncLiquidAfter;

        /// <summary>
        /// channelId is returned as object, matching DispenseShChannelId, so callers can handle the
        /// channel identifiers of both WH and SH types the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AspirateWhChannelId(object e) => ((AspirateMParamWH)e).channelId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhAspirateSpeed(object e) => ((AspirateMParamWH)e).aspirateSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhAspirateAcceleration(object e) => ((AspirateMParamWH)e).aspirateAcceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhAspirateDeceleration(object e) => ((AspirateMParamWH)e).aspirateDeceleration;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhAspirateEnterSpeed(object e) => ((AspirateMParamWH)e).aspirateEnterSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhAspirateOutSpeed(object e) => ((AspirateMParamWH)e).aspirateOutSpeed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AspirateWhIsKnockWall(object e) => ((AspirateMParamWH)e).isKnockWall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhKnockSpeed(object e) => ((AspirateMParamWH)e).knockSpeed;

        /// <summary>
        /// This returns the value most recently stored, including one written through
        /// SetAspirateWhXAxisVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhXAxisVal(object e) => ((AspirateMParamWH)e).xAxisVal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float AspirateWhYAxisVal(object e) => ((AspirateMParamWH)e).yAxisVal;

        /// <summary>
        /// As with the dispense setters, this compiles only because AspirateMParamWH is a class, so
        /// the new X value is written onto the caller's instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAspirateWhXAxisVal(object e, float value) => ((AspirateMParamWH)e).xAxisVal = value;

        /// <summary>
        /// The Y field is written in place in the same way, and AspirateWhYAxisVal reads the new
        /// value back on its next call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAspirateWhYAxisVal(object e, float value) => ((AspirateMParamWH)e).yAxisVal = value;
    }
}
