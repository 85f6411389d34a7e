/*
 * Static one-line helpers for the nucleic-acid machine's algorithm flow. Each takes untyped object
 * arguments and casts them to a parameter record (dispense, ultrasonic, load-tips, mix,
 * grip-transport), a measuring device, an axis or gripper, or a driver component (axes, grippers,
 * tips). It then reads one field or property, or forwards one driver call and returns that call's
 * result. The resource helpers hand back generated resource values, and the concat and join
 * helpers build strings from such values and component names. No helper keeps state, so call order
 * does not matter, but every cast needs an argument of the exact expected runtime type.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using DriverManager;
using DriverLibrary;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using DataRWDalDrive;

namespace DriverLib.Engine
{
    /// <summary>
    /// 1号核酸仪算法流程
    /// </summary>
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Every helper here is marked NoInlining, so the JIT keeps it as a real call instead of
        /// folding its body into the caller. knockWellxOryAxisVal is one float that serves either
        /// the X or the Y axis. Passing an object of another type throws InvalidCastException, and
        /// a null argument ends in NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockWellXOrYAxisVal(object e){ return ((DispenseMParam)e).knockWellxOryAxisVal; }

        /// <summary>
        /// Returns the generated Resources accessor's value typed as object. A caller that needs
        /// text must cast it back to string, as ConcatStrings3, ConcatStrings4 and JoinStrings do
        /// internally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString01(){ return DriverLib.Engine.Properties.Resources.uwG9rhPbyV(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsSurvey(object e){ return ((DispenseMParam)e).isSurvey; }

        /// <summary>
        /// isCheckDispense and isCheckDispenseEmpty are two separate bool flags on DispenseMParam,
        /// read by separate helpers so each can be fetched on its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsCheckDispense(object e){ return ((DispenseMParam)e).isCheckDispense; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsCheckDispenseEmpty(object e){ return ((DispenseMParam)e).isCheckDispenseEmpty; }

        /// <summary>
        /// Both thresholds are ints and keep the field spelling Threshhold. Renaming an accessor
        /// does not rename the field it reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseEmptyThreshhold(object e){ return ((DispenseMParam)e).dispenseEmptyThreshhold; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseBlockThreshhold(object e){ return ((DispenseMParam)e).dispenseBlockThreshhold; }

        /// <summary>
        /// Arguments go to TipsComp.SetDispenseCheckParam in their given order: the string o, then
        /// the two bools t and u, then the two ints v and w. A null o reaches the driver as a null
        /// string. The bool result is the driver's own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetTipsDispenseCheckParam(object e, object o, bool t, bool u, int v, int w){ return ((DriverManager.TipsComp)e).SetDispenseCheckParam((string)o, t, u, v, w); }

        /// <summary>
        /// Two delays are kept apart, one read before dispensing and one for the dispense itself.
        /// Both are plain ints with no unit conversion here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseBeforeDispenseDelay(object e){ return ((DispenseMParam)e).beforeDispenseDelay; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseDelay(object e){ return ((DispenseMParam)e).dispenseDelay; }

        /// <summary>
        /// isMultiPointMix is returned as a bool. wellDiameter, read next, is a separate float on
        /// the same record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDispenseIsMultiPointMix(object e){ return ((DispenseMParam)e).isMultiPointMix; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseWellDiameter(object e){ return ((DispenseMParam)e).wellDiameter; }

        /// <summary>
        /// The multiPointMix getters return their fields as object instead of a typed value. A
        /// caller must cast each one back to the type DispenseMParam declares, and a value-type
        /// field is boxed on the way out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspirateXAxisOffsetVal(object e){ return ((DispenseMParam)e).multiPointMixAspirateXAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspirateYAxisOffsetVal(object e){ return ((DispenseMParam)e).multiPointMixAspirateYAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspiratePositionValue(object e){ return ((DispenseMParam)e).multiPointMixAspiratePositionValue; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispensePositionValue(object e){ return ((DispenseMParam)e).multiPointMixDispensePositionValue; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspirateDistance(object e){ return ((DispenseMParam)e).multiPointMixAspirateDistance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispenseDistance(object e){ return ((DispenseMParam)e).multiPointMixDispenseDistance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixAspirateSpeed(object e){ return ((DispenseMParam)e).multiPointMixAspirateSpeed; }

        /// <summary>
        /// The single-point mix speed comes back as a float, while the multi-point speeds around it
        /// come back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixAspirateSpeed(object e){ return ((DispenseMParam)e).mixAspirateSpeed; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispenseXAxisOffsetVal(object e){ return ((DispenseMParam)e).multiPointMixDispenseXAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispenseYAxisOffsetVal(object e){ return ((DispenseMParam)e).multiPointMixDispenseYAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispenseMultiPointMixDispenseSpeed(object e){ return ((DispenseMParam)e).multiPointMixDispenseSpeed; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseMixDispenseSpeed(object e){ return ((DispenseMParam)e).mixDispenseSpeed; }

        /// <summary>
        /// multiPointMixCount is a plain int. Nothing here checks it for zero or negative values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseMultiPointMixCount(object e){ return ((DispenseMParam)e).multiPointMixCount; }

        /// <summary>
        /// The knock-well Z value is a float and the knock-wall delay is an int. Both come from the
        /// same DispenseMParam instance the caller passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetDispenseKnockWellZAxisVal(object e){ return ((DispenseMParam)e).knockWellzAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDispenseKnockWallDelay(object e){ return ((DispenseMParam)e).knockWallDelay; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString02() { return DriverLib.Engine.Properties.Resources.bMHC2aQpcA(); }

        /// <summary>
        /// Ultrasonic parameters. The object centre X and Y are floats and the object type is an
        /// int code. The divide-point X and Y and the lattice name, read further down, come back as
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectCenterXVal(object e){ return ((UltrasonicMParam)e).objectCenterXVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectCenterYVal(object e){ return ((UltrasonicMParam)e).objectCenterYVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUltrasonicObjectType(object e){ return ((UltrasonicMParam)e).ultrasonicObjectType; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUltrasonicObjectDividePointXVal(object e){ return ((UltrasonicMParam)e).objectDividePointXVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUltrasonicObjectDividePointYVal(object e){ return ((UltrasonicMParam)e).objectDividePointYVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUltrasonicLatticeName(object e){ return ((UltrasonicMParam)e).latticeName; }

        /// <summary>
        /// Starts a Task that was created but not yet run. Task.Start throws
        /// InvalidOperationException if the task was already started or did not come from a
        /// constructor, so each task instance can pass through here only once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTask(object e){ ((Task)e).Start(); }

        /// <summary>
        /// DelayTimeToMeasureAfterMove is an int property of HXDistaneMeasure. Because it is a
        /// property, any logic in its getter runs on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMeasureDelayTimeAfterMove(object e){ return ((HXDistaneMeasure)e).DelayTimeToMeasureAfterMove; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString03(){ return DriverLib.Engine.Properties.Resources.Q6DC1NnXi3(); }

        /// <summary>
        /// MaxDistanceInVision, HeightTolerance and MaxDistanceInPlate are float properties on the
        /// same measuring object, each read by its own helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMeasureMaxDistanceInVision(object e){ return ((HXDistaneMeasure)e).MaxDistanceInVision; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString04(){ return DriverLib.Engine.Properties.Resources.r8ICxjhk0k(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMeasureHeightTolerance(object e){ return ((HXDistaneMeasure)e).HeightTolerance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString05(){ return DriverLib.Engine.Properties.Resources.nFmCqU37OC(); }

        /// <summary>
        /// Row and column counts come back as floats, not ints. A caller that uses them as loop
        /// bounds or indices must convert them itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDivideRowCount(object e){ return ((UltrasonicMParam)e).objectDivideRowCount; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDivideColumnCount(object e){ return ((UltrasonicMParam)e).objectDivideColumnCount; }

        /// <summary>
        /// These four A1-based distances are floats: A1 to wide, A1 to long, A1 to A2 and A1 to B1.
        /// They are returned exactly as stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToWideVal(object e){ return ((UltrasonicMParam)e).objectDividePointA1ToWideVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToLongVal(object e){ return ((UltrasonicMParam)e).objectDividePointA1ToLongVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToA2Val(object e){ return ((UltrasonicMParam)e).objectDividePointA1ToA2Val; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetUltrasonicObjectDividePointA1ToB1Val(object e){ return ((UltrasonicMParam)e).objectDividePointA1ToB1Val; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMeasureMaxDistanceInPlate(object e){ return ((HXDistaneMeasure)e).MaxDistanceInPlate; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString06(){ return DriverLib.Engine.Properties.Resources.ufPC87KkdA(); }

        /// <summary>
        /// Accepts any object whose runtime type is ComponentBase or derives from it, and returns
        /// its Connected property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsComponentConnected(object e){ return ((ComponentBase)e).Connected; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString07(){ return DriverLib.Engine.Properties.Resources.rcqC7ckm9t(); }

        /// <summary>
        /// The component Name is returned as object, so it can go straight into ConcatStrings3 or
        /// ConcatStrings4, which cast each part to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComponentName(object e){ return ((ComponentBase)e).Name; }

        /// <summary>
        /// string.Concat treats null parts as empty, so a missing name or resource value still
        /// yields a string. A non-string part throws InvalidCastException at its cast. Example:
        /// "A", "B" and "C" give "ABC".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings3(object e, object o, object t){ return string.Concat((string)e, (string)o, (string)t); }

        /// <summary>
        /// Forwards the output key o as a string and the state t as a bool to AxesComp.SetDO, and
        /// returns the driver's bool result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetAxesDO(object e, object o, bool t){ return ((AxesComp)e).SetDO((string)o, t); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString08(){ return DriverLib.Engine.Properties.Resources.bn9C3PvuAM(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString09(){ return DriverLib.Engine.Properties.Resources.zZSTFxuK8Q(); }

        /// <summary>
        /// Same as ConcatStrings3 with four parts. For example, "A", null, "C" and "D" give "ACD".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings4(object e, object o, object t, object u){ return string.Concat((string)e, (string)o, (string)t, (string)u); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString10(){ return DriverLib.Engine.Properties.Resources.LpAC44hDM4(); }

        /// <summary>
        /// ResetAxisAlarm takes no arguments beyond the component itself and returns the driver's
        /// bool result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ResetAxesAlarm(object e){ return ((AxesComp)e).ResetAxisAlarm(); }

        /// <summary>
        /// The three stop helpers each target a different component: StopMoveAll on AxesComp,
        /// StopMoveAll on GrippersComp and Stop on TipsComp. Each returns only its own bool, so
        /// stopping everything takes three separate calls whose results the caller must combine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopAxesMoveAll(object e){ return ((AxesComp)e).StopMoveAll(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopGrippersMoveAll(object e){ return ((GrippersComp)e).StopMoveAll(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopTips(object e){ return ((TipsComp)e).Stop(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString11(){ return DriverLib.Engine.Properties.Resources.QDYT3LpnaR(); }

        /// <summary>
        /// string.Join places separator e between the elements of o. A null separator counts as
        /// empty, null elements become empty, and a null array throws ArgumentNullException.
        /// Example: "," with {"X","Y"} gives "X,Y".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinStrings(object e, object o){ return string.Join((string)e, (string[])o); }

        /// <summary>
        /// AxisSet.Gripper is returned as object. The caller must cast it before using it, for
        /// example as the GrippersComp expected by GetGripperByType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetGripper(object e){ return ((AxisSet)e).Gripper; }

        /// <summary>
        /// Looks up a gripper by its string type key. Whatever GetGripperByType returns for an
        /// unknown key, including null, is passed back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGripperByType(object e, object o){ return ((GrippersComp)e).GetGripperByType((string)o); }

        /// <summary>
        /// Forwards the gripper key o and the int t to GrippersComp.HomeMove in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HomeMoveGripper(object e, object o, int t){ return ((GrippersComp)e).HomeMove((string)o, t); }

        /// <summary>
        /// FsLimit is a float property of HXAxis. The value passed in must be that axis object, not
        /// the AxisSet that holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetAxisFsLimit(object e){ return ((HXAxis)e).FsLimit; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetAxisGrab(object e){ return ((AxisSet)e).AxisGrab; }

        /// <summary>
        /// The arguments go to Grip in their order: string o, float t, int u, float v, int w. Since
        /// t and v are both floats, swapping them at a call site compiles without any warning.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GripWithGripper(object e, object o, float t, int u, float v, int w){ return ((GrippersComp)e).Grip((string)o, t, u, v, w); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString12(){ return DriverLib.Engine.Properties.Resources.IkngNvvAxJ(); }

        /// <summary>
        /// Homes the tips component using the string key o and returns the driver's bool result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HomeMoveTips(object e, object o){ return ((TipsComp)e).HomeMove((string)o); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString13(){ return DriverLib.Engine.Properties.Resources.zZrT8QC8pJ(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString14(){ return DriverLib.Engine.Properties.Resources.ClLT1wQUPw(); }

        /// <summary>
        /// Load-tips parameters: armId is an int, and the base Z, Z, X and Y values are floats read
        /// one field per helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLoadTipsArmId(object e){ return ((LoadTipsMParam)e).armId; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsBaseZAxisVal(object e){ return ((LoadTipsMParam)e).basezAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsZAxisVal(object e){ return ((LoadTipsMParam)e).zAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsXAxisVal(object e){ return ((LoadTipsMParam)e).xAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetLoadTipsYAxisVal(object e){ return ((LoadTipsMParam)e).yAxisVal; }

        /// <summary>
        /// MountTip forwards one string key to TipsComp and returns its bool result. Nothing here
        /// checks whether a tip is already mounted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MountTip(object e, object o){ return ((TipsComp)e).MountTip((string)o); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString15(){ return DriverLib.Engine.Properties.Resources.hTBd3mAM3h(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString16(){ return DriverLib.Engine.Properties.Resources.m2YTq1npry(); }

        /// <summary>
        /// Mix parameters start here. armId is an int, and the base Z and Z values are floats,
        /// matching the load-tips layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixArmId(object e){ return ((MixMParam)e).armId; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixBaseZAxisVal(object e){ return ((MixMParam)e).basezAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixZAxisVal(object e){ return ((MixMParam)e).zAxisVal; }

        /// <summary>
        /// mixCount is an int. mixvolume and tipVolume, which follow, are floats, and nothing here
        /// compares the two volumes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixCount(object e){ return ((MixMParam)e).mixCount; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixVolume(object e){ return ((MixMParam)e).mixvolume; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixTipVolume(object e){ return ((MixMParam)e).tipVolume; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixXAxisVal(object e){ return ((MixMParam)e).xAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixYAxisVal(object e){ return ((MixMParam)e).yAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixBeforeAirpAxisVal(object e){ return ((MixMParam)e).beforeAirpAxisVal; }

        /// <summary>
        /// On the single-point side, mixAspiratePositionValue and mixDispensePositionValue are
        /// ints. The multi-point counterparts further down are returned as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixAspiratePositionValue(object e){ return ((MixMParam)e).mixAspiratePositionValue; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixWellZAxisVal(object e){ return ((MixMParam)e).wellzAxisVal; }

        /// <summary>
        /// The aspirate and dispense distances are floats taken unchanged from MixMParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateDistance(object e){ return ((MixMParam)e).mixAspirateDistance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixDispensePositionValue(object e){ return ((MixMParam)e).mixDispensePositionValue; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseDistance(object e){ return ((MixMParam)e).mixDispenseDistance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixAspirateSpeed(object e){ return ((MixMParam)e).mixAspirateSpeed; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetMixIsSurvey(object e){ return ((MixMParam)e).isSurvey; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetMixIsMultiPointMix(object e){ return ((MixMParam)e).isMultiPointMix; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixWellDiameter(object e){ return ((MixMParam)e).wellDiameter; }

        /// <summary>
        /// These mix multi-point getters mirror the dispense ones above. Each returns its field as
        /// object, and the caller must cast it to the type MixMParam declares.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixAspirateXAxisOffsetVal(object e){ return ((MixMParam)e).multiPointMixAspirateXAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixAspirateYAxisOffsetVal(object e){ return ((MixMParam)e).multiPointMixAspirateYAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixAspiratePositionValue(object e){ return ((MixMParam)e).multiPointMixAspiratePositionValue; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixDispensePositionValue(object e){ return ((MixMParam)e).multiPointMixDispensePositionValue; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixAspirateDistance(object e){ return ((MixMParam)e).multiPointMixAspirateDistance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixDispenseDistance(object e){ return ((MixMParam)e).multiPointMixDispenseDistance; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixAspirateSpeed(object e){ return ((MixMParam)e).multiPointMixAspirateSpeed; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixDispenseXAxisOffsetVal(object e){ return ((MixMParam)e).multiPointMixDispenseXAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixDispenseYAxisOffsetVal(object e){ return ((MixMParam)e).multiPointMixDispenseYAxisOffsetVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMixMultiPointMixDispenseSpeed(object e){ return ((MixMParam)e).multiPointMixDispenseSpeed; }

        /// <summary>
        /// mixDispenseSpeed is a float, like mixAspirateSpeed. multiPointMixCount, read next, is an
        /// int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetMixDispenseSpeed(object e){ return ((MixMParam)e).mixDispenseSpeed; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMixMultiPointMixCount(object e){ return ((MixMParam)e).multiPointMixCount; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceString17(){ return DriverLib.Engine.Properties.Resources.IHPTTrhSLw(); }

        /// <summary>
        /// Grip-transport parameters. The base Z, Z, object width and squeeze value are all floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripTransportBaseZAxisVal(object e){ return ((GripTransportMParam)e).basezAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripTransportZAxisVal(object e){ return ((GripTransportMParam)e).zAxisVal; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripTransportObjectWidth(object e){ return ((GripTransportMParam)e).objectWidth; }

        /// <summary>
        /// BaseWidth comes from the HXGripper device, while objectWidth and squeezeVal come from
        /// the transport parameters. Combining them into a grip width is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripperBaseWidth(object e){ return ((HXGripper)e).BaseWidth; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripTransportSqueezeVal(object e){ return ((GripTransportMParam)e).squeezeVal; }

        /// <summary>
        /// RotateEnable is a bool property of the gripper. AxisGrabRotate (returned as object) and
        /// angleVal (a float) are read by separate helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGripperRotateEnable(object e){ return ((HXGripper)e).RotateEnable; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAxisSetAxisGrabRotate(object e){ return ((AxisSet)e).AxisGrabRotate; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetGripTransportAngleVal(object e){ return ((GripTransportMParam)e).angleVal; }
    }
}
