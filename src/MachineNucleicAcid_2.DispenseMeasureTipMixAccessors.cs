/*
 * Static one-line helpers that read or write fields on motion parameter objects, read sensor and
 * component properties, forward commands to hardware components and fetch entries from the
 * Resources class. None of them keeps state, so they can be called in any order, except that the
 * stopwatch from sw must exist before elapsedMilliseconds can read it. Many getters return object,
 * so values arrive boxed or as references and callers must cast them back. Getters and setters
 * share names and differ only by the extra value argument, and same-named accessors for different
 * parameter types are told apart by the argument's static type.
 */
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        #region 方法参数定义
        //---------------------------------------------------------------------------
        internal static int multiPointDispenseCount(DispenseMParamSH mp) => mp.multiPointDispenseCount;

        /// <summary>
        /// The object return type applies to every object-returning getter here: the caller must
        /// cast to the field's real type, and a wrong cast fails at that point, not here.
        /// </summary>
        internal static object xAxisDispenseOffsetVal(DispenseMParamSH mp) => mp.xAxisDispenseOffsetVal;

        internal static object yAxisDispenseOffsetVal(DispenseMParamSH mp) => mp.yAxisDispenseOffsetVal;

        internal static float followupSpeed(DispenseMParamSH mp) => mp.followupSpeed;

        internal static float followupDistance(DispenseMParamSH mp) => mp.followupDistance;

        internal static bool enableRecycle(DispenseMParamSH mp) => mp.enableRecycle;

        internal static float recycleVolume(DispenseMParamSH mp) => mp.recycleVolume;

        /// <summary>
        /// Takes no parameter object and reads the Resources class instead. Every dispense
        /// therefore gets the same recycle X value whatever its DispenseMParamSH holds.
        /// </summary>
        internal static object recycleXAxisValue() => Resources.WasteRecyclingParkPositionA1X;

        internal static bool existCoagula(DispenseMParamSH mp) => mp.existCoagula;

        /// <summary>
        /// StartNew creates the stopwatch and starts timing in one step. It is returned as object,
        /// so it must be cast back to Stopwatch before it is passed to elapsedMilliseconds.
        /// </summary>
        internal static object sw() => Stopwatch.StartNew();

        /// <summary>
        /// Gives whole milliseconds since the stopwatch started, truncated. For example, after
        /// 1500.7 ms it returns 1500, and it keeps growing while the stopwatch runs.
        /// </summary>
        internal static long elapsedMilliseconds(Stopwatch s) => s.ElapsedMilliseconds;

        internal static int dispenseDelay(DispenseMParamSH mp) => mp.dispenseDelay;

        internal static object multiPointMixAspirateXAxisOffsetVal(DispenseMParamSH mp) => mp.multiPointMixAspirateXAxisOffsetVal;

        internal static object multiPointMixDispenseXAxisOffsetVal(DispenseMParamSH mp) => mp.multiPointMixDispenseXAxisOffsetVal;

        internal static object multiPointMixAspirateYAxisOffsetVal(DispenseMParamSH mp) => mp.multiPointMixAspirateYAxisOffsetVal;

        internal static object multiPointMixDispenseYAxisOffsetVal(DispenseMParamSH mp) => mp.multiPointMixDispenseYAxisOffsetVal;

        internal static object multiPointMixAspirateSpeed(DispenseMParamSH mp) => mp.multiPointMixAspirateSpeed;

        internal static object multiPointMixDispenseSpeed(DispenseMParamSH mp) => mp.multiPointMixDispenseSpeed;

        internal static int knockWallDelay(DispenseMParamSH mp) => mp.knockWallDelay;

        /// <summary>
        /// Like recycleXAxisValue, this comes from Resources and does not depend on any parameter
        /// object.
        /// </summary>
        internal static object lattice1X() => Resources.Lattice1X;

        // 超声定位器
        internal static float objectCenterXVal(UltrasonicMParam mp) => mp.objectCenterXVal;
        internal static float objectCenterYVal(UltrasonicMParam mp) => mp.objectCenterYVal;
        /// <summary>
        /// Returned as a plain int. Any meaning given to particular values is decided by the
        /// callers.
        /// </summary>
        internal static int ultrasonicObjectType(UltrasonicMParam mp) => mp.ultrasonicObjectType;
        internal static object objectDividePointXVal(UltrasonicMParam mp) => mp.objectDividePointXVal;
        internal static object objectDividePointYVal(UltrasonicMParam mp) => mp.objectDividePointYVal;
        internal static float objectDividePointA1ToWideVal(UltrasonicMParam mp) => mp.objectDividePointA1ToWideVal;
        internal static float objectDividePointA1ToLongVal(UltrasonicMParam mp) => mp.objectDividePointA1ToLongVal;
        internal static float objectDividePointA1ToA2Val(UltrasonicMParam mp) => mp.objectDividePointA1ToA2Val;
        internal static float objectDividePointA1ToB1Val(UltrasonicMParam mp) => mp.objectDividePointA1ToB1Val;
        /// <summary>
        /// Row and column counts come back as float, so a caller that uses them as loop bounds or
        /// array sizes must convert them. For example, 8.0f must become 8.
        /// </summary>
        internal static float objectDivideRowCount(UltrasonicMParam mp) => mp.objectDivideRowCount;
        internal static float objectDivideColumnCount(UltrasonicMParam mp) => mp.objectDivideColumnCount;
        internal static object latticeName(UltrasonicMParam mp) => mp.latticeName;
        /// <summary>
        /// Task.Start schedules a task built with a constructor. It throws
        /// InvalidOperationException if the task was already started or came from Task.Run or an
        /// async method, so each task may pass through here at most once.
        /// </summary>
        internal static void start(Task t) => t.Start();

        // 固定测距传感器
        internal static float MaxDistanceInVision(HXDistaneMeasure sensor) => sensor.MaxDistanceInVision;
        /// <summary>
        /// Reads the sensor property directly, with no measurement or validation done here.
        /// </summary>
        internal static float MaxDistanceInPlate(HXDistaneMeasure sensor) => sensor.MaxDistanceInPlate;
        #endregion


        #region

        /// <summary>
        /// This and the other parameterless display-name methods each return one Resources entry
        /// typed as object.
        /// </summary>
        internal static object AXDDisplayName()
        {
            return Resources.GTRAButtonAXDMsg;
        }
        internal static int DelayTimeToMeasureAfterMove(HXDistaneMeasure sensor) => sensor.DelayTimeToMeasureAfterMove;
        internal static float HeightTolerance(HXDistaneMeasure sensor) => sensor.HeightTolerance;
        /// <summary>
        /// Reports the component's Connected flag as it stands and makes no attempt to connect.
        /// </summary>
        internal static bool ComponentConnected(ComponentBase comp) => comp.Connected;

        internal static object BTZDisplayName()
        {
            return Resources.GTRAButtonBTZMsg;
        }

        internal static object MTDDisplayName()
        {
            return Resources.GTRAButtonMTDMsg;
        }

        internal static object AXZDisplayName()
        {
            return Resources.GTRAButtonAXZMsg;
        }

        internal static object KillemDisplayName()
        {
            return Resources.DriverAssistControl_buttonKillem_Click;
        }

        internal static object StateTipAction()
        {
            return Resources.SystemIsBusy;
        }

        internal static object StateTipApplicationExit()
        {
            return Resources.ApplicationIsExiting;
        }
        internal static object sendData()
        {
            return Resources.T0_sendData;
        }

        /// <summary>
        /// Returns the component's Name typed as object, so string callers must cast it.
        /// </summary>
        internal static object DisplayName(ComponentBase comp) => comp.Name;

        /// <summary>
        /// Passes the output name and requested state unchanged to AxesComp.SetDO and returns its
        /// success flag. No check of the name is made here.
        /// </summary>
        internal static bool SetDO(AxesComp axes, string name, bool value) => axes.SetDO(name, value);

        /// <summary>
        /// Index and speed go straight to SupportsComp.SetFFUSpeed with no range check in this
        /// method.
        /// </summary>
        internal static bool SetFFUSpeed(SupportsComp supports, int index, int speed) => supports.SetFFUSpeed(index, speed);

        /// <summary>
        /// Clears axis alarms through ResetAxisAlarm and returns that call's result.
        /// </summary>
        internal static bool Reset(AxesComp comp) => comp.ResetAxisAlarm();

        /// <summary>
        /// StopAll is overloaded by component type. Axes and grippers call StopMoveAll and tips
        /// call Stop, and overload resolution uses the argument's static type.
        /// </summary>
        internal static bool StopAll(AxesComp comp) => comp.StopMoveAll();

        internal static bool StopAll(GrippersComp comp) => comp.StopMoveAll();

        internal static bool StopAll(TipsComp comp) => comp.Stop();

        internal static object TipMsgNMAC()
        {
            return Resources.TipCompositeAction;
        }

        internal static object LoadingTip()
        {
            return Resources.LoadingTip;
        }

        /// <summary>
        /// String.Join throws ArgumentNullException for a null array, returns an empty string for
        /// an empty one and treats null elements as empty. For example, "," with {"A1","B2"} gives
        /// "A1,B2".
        /// </summary>
        internal static object JoinString(string sep, string[] lstS) => String.Join(sep, lstS);

        /// <summary>
        /// Calls TipsComp.HomeAll and returns its bool unchanged.
        /// </summary>
        internal static bool ChoicePipette(TipsComp comp) => comp.HomeAll();

        internal static bool IsRotateInHoming(HXGripper gripper) => gripper.IsRotateInHoming;

        /// <summary>
        /// Homes through GrippersComp.HomeMove with the axes name and offset. MoveHomeZ differs
        /// only by calling HomeMoveSingleAxis with the same arguments.
        /// </summary>
        internal static bool MainHome(GrippersComp comp, string sAxesName, int offset)
        {
            return comp.HomeMove(sAxesName, offset);
        }

        internal static bool MoveHomeZ(GrippersComp comp, string sAxesName, int offset)
        {
            return comp.HomeMoveSingleAxis(sAxesName, offset);
        }

        internal static object sLoadTipsMotion()
        {
            return Resources.T0_LoadTipsMotion;
        }
        /// <summary>
        /// Accessors for LoadTipsMParamSH. The two-argument overloads further down write back into
        /// the same object the getters read.
        /// </summary>
        internal static int armId(LoadTipsMParamSH mp) => mp.armId;
        internal static object channelId(LoadTipsMParamSH mp) => mp.channelId;
        internal static float basezAxisVal(LoadTipsMParamSH mp) => mp.basezAxisVal;
        internal static object zAxisVal(LoadTipsMParamSH mp) => mp.zAxisVal;
        internal static object yChannelUnequalGapVal(LoadTipsMParamSH mp) => mp.yChannelUnequalGapVal;
        internal static int loadModel(LoadTipsMParamSH mp) => mp.loadModel;
        internal static float presstippower(LoadTipsMParamSH mp) => mp.presstippower;
        internal static float xAxisVal(LoadTipsMParamSH mp) => mp.xAxisVal;
        internal static float yAxisVal(LoadTipsMParamSH mp) => mp.yAxisVal;

        internal static void xAxisVal(LoadTipsMParamSH mp, float value) => mp.xAxisVal = value;
        internal static void yAxisVal(LoadTipsMParamSH mp, float value) => mp.yAxisVal = value;
        /// <summary>
        /// Casts the argument to float[], so any other type throws InvalidCastException, while null
        /// is stored as null.
        /// </summary>
        internal static void zAxisVal(LoadTipsMParamSH mp, object o) => mp.zAxisVal = (float[])o;

        internal static object MsgLoadingTip()
        {
            return Resources.MsgLoadingTip;
        }

        internal static object sMixMotion()
        {
            return Resources.T0_MixMotion;
        }
        internal static int armId(MixMParamSH mp) => mp.armId;
        /// <summary>
        /// followupType and channelCount have setters only here, so these helpers write those
        /// fields on MixMParamSH but never read them.
        /// </summary>
        internal static void followupType(MixMParamSH mp, int value) => mp.followupType = value;
        internal static float basezAxisVal(MixMParamSH mp) => mp.basezAxisVal;
        internal static object zAxisVal(MixMParamSH mp) => mp.zAxisVal;
        internal static float beforeAirpAxisVal(MixMParamSH mp) => mp.beforeAirpAxisVal;
        internal static float mixvolume(MixMParamSH mp) => mp.mixvolume;
        internal static object channelId(MixMParamSH mp) => mp.channelId;
        internal static object yChannelUnequalGapVal(MixMParamSH mp) => mp.yChannelUnequalGapVal;
        internal static void channelCount(MixMParamSH mp, int value) => mp.channelCount = value;
        internal static bool isSurvey(MixMParamSH mp) => mp.isSurvey;
        internal static float surveyInitzVal(MixMParamSH mp) => mp.surveyInitzVal;
        internal static float surveyMaxzVal(MixMParamSH mp) => mp.surveyMaxzVal;
        internal static bool isMixFollowup(MixMParamSH mp) => mp.isMixFollowup;
        /// <summary>
        /// Multi-point position, distance and offset fields are returned as object and must be cast
        /// by the caller.
        /// </summary>
        internal static object multiPointMixDispensePositionValue(MixMParamSH mp) => mp.multiPointMixDispensePositionValue;
        internal static int multiPointMixCount(MixMParamSH mp) => mp.multiPointMixCount;
        internal static float xAxisVal(MixMParamSH mp) => mp.xAxisVal;
        internal static float yAxisVal(MixMParamSH mp) => mp.yAxisVal;

        internal static void xAxisVal(MixMParamSH mp, float value) => mp.xAxisVal = value;
        internal static void yAxisVal(MixMParamSH mp, float value) => mp.yAxisVal = value;

        /// <summary>
        /// The same float[] cast rule as the LoadTipsMParamSH zAxisVal setter applies: other types
        /// throw and null is stored.
        /// </summary>
        internal static void zAxisVal(MixMParamSH mp, object o) => mp.zAxisVal = (float[])o;

        internal static float wellzAxisVal(MixMParamSH mp) => mp.wellzAxisVal;
        internal static float wellBottomzAxisVal(MixMParamSH mp) => mp.wellBottomzAxisVal;
        internal static int mixCount(MixMParamSH mp) => mp.mixCount;
        internal static object multiPointMixAspiratePositionValue(MixMParamSH mp) => mp.multiPointMixAspiratePositionValue;
        internal static object multiPointMixAspirateDistance(MixMParamSH mp) => mp.multiPointMixAspirateDistance;
        internal static object multiPointMixDispenseDistance(MixMParamSH mp) => mp.multiPointMixDispenseDistance;

        internal static float mixAspirateSpeed(MixMParamSH mp) => mp.mixAspirateSpeed;
        internal static float surveySpeed(MixMParamSH mp) => mp.surveySpeed;
        internal static float tipVolume(MixMParamSH mp) => mp.tipVolume;
        internal static int surveyCoefficient(MixMParamSH mp) => mp.surveyCoefficient;
        internal static int surveyRetryCount(MixMParamSH mp) => mp.surveyRetryCount;
        internal static bool isEmptyVolumeAfterSurvey(MixMParamSH mp) => mp.isEmptyVolumeAfterSurvey;
        internal static float sectionalArea(MixMParamSH mp) => mp.sectionalArea;
        /// <summary>
        /// The failure handling choice is a plain int. How each value is handled is up to the
        /// callers.
        /// </summary>
        internal static int surveyFailHandleType(MixMParamSH mp) => mp.surveyFailHandleType;
        internal static object multiPointMixAspirateXAxisOffsetVal(MixMParamSH mp) => mp.multiPointMixAspirateXAxisOffsetVal;
        internal static object multiPointMixDispenseXAxisOffsetVal(MixMParamSH mp) => mp.multiPointMixDispenseXAxisOffsetVal;
        internal static float wellDiameter(MixMParamSH mp) => mp.wellDiameter;
        internal static object multiPointMixAspirateYAxisOffsetVal(MixMParamSH mp) => mp.multiPointMixAspirateYAxisOffsetVal;
        internal static object multiPointMixDispenseYAxisOffsetVal(MixMParamSH mp) => mp.multiPointMixDispenseYAxisOffsetVal;
        internal static object multiPointMixAspirateSpeed(MixMParamSH mp) => mp.multiPointMixAspirateSpeed;
        internal static object multiPointMixDispenseSpeed(MixMParamSH mp) => mp.multiPointMixDispenseSpeed;
        internal static float followupSpeed(MixMParamSH mp) => mp.followupSpeed;
        internal static float followupDistance(MixMParamSH mp) => mp.followupDistance;

        #endregion

        #region 其他方法参数

        internal static object sChoiceByArrayTit()
        {
            return Resources.T0_ChoiceByArrayTit;
        }
        /// <summary>
        /// The third armId overload, chosen when the argument is a ChoiceByArrayMParamSH.
        /// </summary>
        internal static int armId(ChoiceByArrayMParamSH mp) => mp.armId;

        /// <summary>
        /// Returns the stored tip length as a float, with no conversion or defaulting.
        /// </summary>
        internal static float currentLengthOfTip(ChoiceByArrayMParamSH mp) => mp.currentLengthOfTip;
        #endregion

    }
}
