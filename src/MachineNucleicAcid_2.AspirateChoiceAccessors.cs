/*
 * Provides static one-line accessors that take untyped object arguments, cast them to a concrete
 * type, and read or write one member. Through them, callers holding only object references can
 * reach aspirate parameters (AspirateMParamSH), tip-pick parameters (ChoiceMParamSH), tip and axis
 * objects, resource values, lists and a few framework calls. No accessor checks its input: a wrong
 * runtime type throws InvalidCastException, and a null argument throws NullReferenceException
 * wherever it is dereferenced. C# forbids assigning to a field of an unboxed value, so
 * AspirateMParamSH is a reference type, and SetChannelCount, SetXAxisVal, SetYAxisVal and
 * SetZAxisVal change the same object that later getters read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    #region 核酸机器引擎

    public partial class MachineNucleicAcid_2 : MachineBase
    {
        #region 吸液参数

        /// <summary>
        /// 吸Z轴提升值
        /// </summary>
        internal static float GetBaseZAxisVal(object e) => ((AspirateMParamSH)e).basezAxisVal;
        /// <summary>
        /// 吸Z轴值
        /// </summary>
        internal static object GetZAxisVal(object e) => ((AspirateMParamSH)e).zAxisVal;
        /// <summary>
        /// 吸P轴值
        /// </summary>
        internal static object GetPAxisVal(object e) => ((AspirateMParamSH)e).pAxisVal;
        /// <summary>
        /// 空气前吸空气值
        /// </summary>
        internal static float GetBeforeAirPAxisVal(object e) => ((AspirateMParamSH)e).beforeAirpAxisVal;
        /// <summary>
        /// 空气后吸空气值
        /// </summary>
        internal static float GetAfterAirPAxisVal(object e) => ((AspirateMParamSH)e).afterAirpAxisVal;
        /// <summary>
        /// 混匀体积
        /// </summary>
        internal static float GetMixVolume(object e) => ((AspirateMParamSH)e).mixvolume;
        /// <summary>
        /// Calls a member of the generated Properties.Resources class and returns its result as
        /// object; nothing is cached here, so each call goes back to the resource class, and the
        /// caller must cast the value to its real type.
        /// </summary>
        internal static object GetResourceText01() => Properties.Resources.DsFT4nb0YR();
        /// <summary>
        /// 启用前吸空气
        /// </summary>
        internal static bool GetIsBeforeAir(object e) => ((AspirateMParamSH)e).isBeforeAir;
        /// <summary>
        /// 启用后吸空气
        /// </summary>
        internal static bool GetIsAfterAir(object e) => ((AspirateMParamSH)e).isAfterAir;
        /// <summary>
        /// Plain field read; like the other AspirateMParamSH accessors it recasts e on each call,
        /// so passing a ChoiceMParamSH or any other type throws InvalidCastException instead of
        /// returning false.
        /// </summary>
        internal static bool GetIsIncLiquidBefore(object e) => ((AspirateMParamSH)e).isIncLiquidBefore;
        /// <summary>
        /// Reads the isIncLiquidAfter flag from the same object; it is a separate field from
        /// isIncLiquidBefore, so either, both or neither may be set.
        /// </summary>
        internal static bool GetIsIncLiquidAfter(object e) => ((AspirateMParamSH)e).isIncLiquidAfter;
        /// <summary>
        /// Same pattern as GetResourceText01: forwards to a generated resource member and hands
        /// back its result untyped.
        /// </summary>
        internal static object GetResourceText02() => Properties.Resources.bE0TXdlgMp();
        #endregion

        #region 吸锥参数
        /// <summary>
        /// 通道id
        /// </summary>
        internal static object GetChannelId(object e) => ((AspirateMParamSH)e).channelId;
        /// <summary>
        /// Y轴不等间距值
        /// </summary>
        internal static object GetYChannelUnequalGapVal(object e) => ((AspirateMParamSH)e).yChannelUnequalGapVal;
        /// <summary>
        /// 通道数量重赋值
        /// </summary>
        /// <param name="e"></param>
        /// <param name="value"></param>
        internal static void SetChannelCount(object e, int value) => ((AspirateMParamSH)e).channelCount = value;
        #endregion

        #region 防空吸校验参数
        /// <summary>
        /// Reads isSurvey, grouped with the survey start and maximum Z values below; the bool is
        /// returned exactly as stored.
        /// </summary>
        internal static bool GetIsSurvey(object e) => ((AspirateMParamSH)e).isSurvey;
        /// <summary>
        /// Z轴探测起始Z位置值
        /// </summary>
        internal static float GetSurveyInitZVal(object e) => ((AspirateMParamSH)e).surveyInitzVal;
        /// <summary>
        /// Z轴探测Z轴最大位置下探值
        /// </summary>
        internal static float GetSurveyMaxZVal(object e) => ((AspirateMParamSH)e).surveyMaxzVal;
        #endregion

        #region 多点吸参数
        /// <summary>
        /// 启动混吸
        /// </summary>
        internal static bool GetIsMix(object e) => ((AspirateMParamSH)e).isMix;
        /// <summary>
        /// 启动混匀后续动作
        /// </summary>
        internal static bool GetIsMixFollowup(object e) => ((AspirateMParamSH)e).isMixFollowup;
        /// <summary>
        /// Returns multiPointMixDispensePositionValue boxed as object, which hides the field's
        /// type; callers must cast it back to that exact type, and a mismatched cast throws
        /// InvalidCastException at the caller.
        /// </summary>
        internal static object GetMultiPointMixDispensePositionValue(object e) => ((AspirateMParamSH)e).multiPointMixDispensePositionValue;
        /// <summary>
        /// Returns multiPointMixCount as an int; zero or a negative value passes through unchanged.
        /// </summary>
        internal static int GetMultiPointMixCount(object e) => ((AspirateMParamSH)e).multiPointMixCount;
        #endregion

        #region 运动参数
        /// <summary>
        /// 吸速度
        /// </summary>
        internal static float GetAspirateSpeed(object e) => ((AspirateMParamSH)e).aspirateSpeed;
        /// <summary>
        /// 吸加速度
        /// </summary>
        internal static float GetAspirateAcceleration(object e) => ((AspirateMParamSH)e).aspirateAcceleration;
        /// <summary>
        /// 吸减速度
        /// </summary>
        internal static float GetAspirateDeceleration(object e) => ((AspirateMParamSH)e).aspirateDeceleration;
        /// <summary>
        /// 吸进速度
        /// </summary>
        internal static float GetAspirateEnterSpeed(object e) => ((AspirateMParamSH)e).aspirateEnterSpeed;
        /// <summary>
        /// 吸出速度
        /// </summary>
        internal static float GetAspirateOutSpeed(object e) => ((AspirateMParamSH)e).aspirateOutSpeed;
        /// <summary>
        /// 敲打开关
        /// </summary>
        internal static bool GetIsKnockWall(object e) => ((AspirateMParamSH)e).isKnockWall;
        /// <summary>
        /// 敲壁速度
        /// </summary>
        internal static int GetKnockSpeed(object e) => ((AspirateMParamSH)e).knockSpeed;
        #endregion

        #region 基础参数
        /// <summary>
        /// 吸气检测
        /// </summary>
        internal static bool GetIsCheckAspirate(object e) => ((AspirateMParamSH)e).isCheckAspirate;
        /// <summary>
        /// 吸空检测
        /// </summary>
        internal static bool GetIsCheckAspirateEmpty(object e) => ((AspirateMParamSH)e).isCheckAspirateEmpty;
        /// <summary>
        /// 堵孔检测
        /// </summary>
        internal static bool GetIsCheckAspirateBlock(object e) => ((AspirateMParamSH)e).isCheckAspirateBlock;
        /// <summary>
        /// 气泡检测
        /// </summary>
        internal static bool GetIsCheckAspirateFoam(object e) => ((AspirateMParamSH)e).isCheckAspirateFoam;
        /// <summary>
        /// 吸空电容下限值
        /// </summary>
        internal static object GetAspirateEmptyThreshhold(object e) => ((AspirateMParamSH)e).aspirateEmptyThreshhold;
        /// <summary>
        /// Reads channelCount, which SetChannelCount above can overwrite on the same object, so
        /// after a reassignment this returns the new value.
        /// </summary>
        internal static int GetChannelCount(object e) => ((AspirateMParamSH)e).channelCount;
        /// <summary>
        /// 吸堵孔电容下限值
        /// </summary>
        internal static object GetAspirateBlockThreshhold(object e) => ((AspirateMParamSH)e).aspirateBlockThreshhold;
        /// <summary>
        /// 吸气泡电容下限值
        /// </summary>
        internal static object GetAspirateFoamThreshhold(object e) => ((AspirateMParamSH)e).aspirateFoamThreshhold;
        #endregion

        #region 液机转换参数
        /// <summary>
        /// X坐标
        /// </summary>
        internal static float GetXAxisVal(object e) => ((AspirateMParamSH)e).xAxisVal;
        /// <summary>
        /// Y坐标
        /// </summary>
        internal static float GetYAxisVal(object e) => ((AspirateMParamSH)e).yAxisVal;
        /// <summary>
        /// 机转液X坐标值	
        /// </summary>
        /// <param name="e"></param>
        /// <param name="value"></param>
        internal static void SetXAxisVal(object e, float value) => ((AspirateMParamSH)e).xAxisVal = value;
        /// <summary>
        ///  机转液Y坐标值
        /// </summary>
        /// <param name="e"></param>
        /// <param name="value"></param>
        internal static void SetYAxisVal(object e, float value) => ((AspirateMParamSH)e).yAxisVal = value;
        /// <summary>
        /// 机转液Z坐标值
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        internal static void SetZAxisVal(object e, object o) => ((AspirateMParamSH)e).zAxisVal = (float[])o;
        /// <summary>
        /// Returns wellzAxisVal, a float, by value, so changing the result does not touch the
        /// parameter object.
        /// </summary>
        internal static float GetWellZAxisVal(object e) => ((AspirateMParamSH)e).wellzAxisVal;
        /// <summary>
        /// Reads mixzAxisVal as a single float, distinct from zAxisVal, which SetZAxisVal fills
        /// from a float[].
        /// </summary>
        internal static float GetMixZAxisVal(object e) => ((AspirateMParamSH)e).mixzAxisVal;
        /// <summary>
        /// Reads wellBottomzAxisVal as a float copy.
        /// </summary>
        internal static float GetWellBottomZAxisVal(object e) => ((AspirateMParamSH)e).wellBottomzAxisVal;
        /// <summary>
        /// The field name IncLiquidBeforepAxisVal starts with an upper-case letter, unlike most
        /// fields here, so the exact spelling matters when editing.
        /// </summary>
        internal static float GetIncLiquidBeforePAxisVal(object e) => ((AspirateMParamSH)e).IncLiquidBeforepAxisVal;
        /// <summary>
        /// Reads IncLiquidAfterpAxisVal, which is spelled the same way as its "before" counterpart.
        /// </summary>
        internal static float GetIncLiquidAfterPAxisVal(object e) => ((AspirateMParamSH)e).IncLiquidAfterpAxisVal;
        #endregion

        #region 吸头参数
        /// <summary>
        /// Casts e to DriverLibrary.AxisSet, not AspirateMParamSH, and returns AxisChoiceChannelS
        /// untyped; passing a parameter object here throws InvalidCastException.
        /// </summary>
        internal static object GetAxisChoiceChannelS(object e) => ((DriverLibrary.AxisSet)e).AxisChoiceChannelS;
        /// <summary>
        /// Casts o to string and forwards it as the type key to TipsComp.GetTipByType, returning
        /// whatever that lookup yields as object; a non-string o throws InvalidCastException before
        /// the lookup runs.
        /// </summary>
        internal static object GetTipByType(object e, object o) => ((DriverManager.TipsComp)e).GetTipByType((string)o);
        /// <summary>
        /// Reads MaxVolume from an HXTip; the object passed in must be an HXTip itself, not the
        /// TipsComp that looks tips up.
        /// </summary>
        internal static float GetTipMaxVolume(object e) => ((DriverLibrary.HXTip)e).MaxVolume;
        /// <summary>
        /// Returns Name as object; a caller that joins it through ConcatStrings needs it to be a
        /// string, since that method casts each argument to string.
        /// </summary>
        internal static object GetTipName(object e) => ((DriverLibrary.HXTip)e).Name;
        /// <summary>
        /// Placed among the tip accessors, but it reads from Properties.Resources like the other
        /// GetResourceText methods.
        /// </summary>
        internal static object GetResourceText03() => Properties.Resources.q5yd89qCj5();
        #endregion

        #region 敲壁参数

        /// <summary>
        /// 敲壁方向
        /// </summary>
        internal static int GetKnockDirection(object e) => ((AspirateMParamSH)e).knockDirection;
        /// <summary>
        /// 反应管直径
        /// </summary>
        internal static float GetWellDiameter(object e) => ((AspirateMParamSH)e).wellDiameter;
        /// <summary>
        /// 通道X轴偏移值
        /// </summary>
        internal static float GetXAxisKnockOffsetVal(object e) => ((AspirateMParamSH)e).xAxisKnockOffsetVal;
        /// <summary>
        /// 通道Y轴偏移值
        /// </summary>
        internal static float GetYAxisKnockOffsetVal(object e) => ((AspirateMParamSH)e).yAxisKnockOffsetVal;
        #endregion

        #region 修正通道
        /// <summary>
        /// 考虑偏移量，修正通道下标（0,1...）实际位置
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        /// <param name="t"></param>
        /// <param name="u"></param>
        /// <param name="v"></param>
        internal static object GetCorrectedChannelPos(object e, int o, object t, object u, bool v) => ((DriverManager.TipsComp)e).GetCorrectedChannelPos(o, (DriverLibrary.Point3D)t, (float[])u, v);
        #endregion
        #region 敲壁偏移值
        /// <summary>
        /// Returns knockWellxOryAxisVal as one float, read alongside GetKnockDirection and the
        /// knock offset accessors above.
        /// </summary>
        internal static float GetKnockWellXOrYAxisVal(object e) => ((AspirateMParamSH)e).knockWellxOryAxisVal;
        #endregion

        #region 混匀参数
        /// <summary>
        /// 混匀次数
        /// </summary>
        internal static int GetMixCount(object e) => ((AspirateMParamSH)e).mixCount;
        /// <summary>
        /// Like the dispense position value, this comes back as object and must be cast by the
        /// caller to the field's real type.
        /// </summary>
        internal static object GetMultiPointMixAspiratePositionValue(object e) => ((AspirateMParamSH)e).multiPointMixAspiratePositionValue;
        /// <summary>
        /// Returns multiPointMixAspirateDistance untyped, with the same casting requirement on the
        /// caller.
        /// </summary>
        internal static object GetMultiPointMixAspirateDistance(object e) => ((AspirateMParamSH)e).multiPointMixAspirateDistance;
        /// <summary>
        /// Returns multiPointMixDispenseDistance untyped, with the same casting requirement on the
        /// caller.
        /// </summary>
        internal static object GetMultiPointMixDispenseDistance(object e) => ((AspirateMParamSH)e).multiPointMixDispenseDistance;
        #endregion

        /// <summary>
        /// Another untyped resource value from the generated resource class.
        /// </summary>
        internal static object GetResourceText04() => Properties.Resources.bdy9IKaEs8();
        /// <summary>
        /// Joins three strings in order; string.Concat treats a null argument as empty, so ("a",
        /// null, "c") yields "ac", but a non-string argument throws InvalidCastException.
        /// </summary>
        internal static object ConcatStrings(object e, object o, object t) => string.Concat((string)e, (string)o, (string)t);
        /// <summary>
        /// Untyped resource value; cast it to string before passing it to ConcatStrings.
        /// </summary>
        internal static object GetResourceText05() => Properties.Resources.rp19yYjLby();
        internal static object GetResourceText06() => Properties.Resources.RtidffGRc5();
        internal static object GetResourceText07() => Properties.Resources.NEldoLfROP();
        /// <summary>
        /// Reads the isEmptyVolumeAfterSurvey flag, stored separately from isSurvey.
        /// </summary>
        internal static bool GetIsEmptyVolumeAfterSurvey(object e) => ((AspirateMParamSH)e).isEmptyVolumeAfterSurvey;
        internal static object GetResourceText08() => Properties.Resources.nOcdsLquSv();
        /// <summary>
        /// Reads TipId from an HXTip; like the other tip accessors, it needs the tip object, not a
        /// TipsComp.
        /// </summary>
        internal static int GetTipId(object e) => ((DriverLibrary.HXTip)e).TipId;
        /// <summary>
        /// Forwards the int to UtilityHelper.UnitDigit and returns its result; nothing is added
        /// here.
        /// </summary>
        internal static int GetUnitDigit(int e) => DriverLibrary.UtilityHelper.UnitDigit(e);
        /// <summary>
        /// Returns beforeAirDelay as an int, which matches the millisecond parameter of
        /// SleepMilliseconds.
        /// </summary>
        internal static int GetBeforeAirDelay(object e) => ((AspirateMParamSH)e).beforeAirDelay;
        /// <summary>
        /// Blocks the calling thread for e milliseconds via Thread.Sleep; 0 yields the rest of the
        /// time slice, -1 waits indefinitely, and any other negative value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void SleepMilliseconds(int e) => Thread.Sleep(e);
        /// <summary>
        /// Reads isMultiPointAspirate, a flag held separately from isMix.
        /// </summary>
        internal static bool GetIsMultiPointAspirate(object e) => ((AspirateMParamSH)e).isMultiPointAspirate;
        /// <summary>
        /// Returns multiPointAspirateCount as an int, passed through unchanged.
        /// </summary>
        internal static int GetMultiPointAspirateCount(object e) => ((AspirateMParamSH)e).multiPointAspirateCount;
        internal static object GetResourceText09() => Properties.Resources.LGd9E5l87V();
        /// <summary>
        /// Returns surveySpeed as a float.
        /// </summary>
        internal static float GetSurveySpeed(object e) => ((AspirateMParamSH)e).surveySpeed;
        /// <summary>
        /// surveyCoefficient is an int, unlike the float surveySpeed, so callers doing arithmetic
        /// with both get integer-to-float promotion.
        /// </summary>
        internal static int GetSurveyCoefficient(object e) => ((AspirateMParamSH)e).surveyCoefficient;
        internal static object GetResourceText10() => Properties.Resources.mNbdxQ3wf7();
        #region 混吸误差参数
        /// <summary>
        /// Z轴探测重试次数
        /// </summary>
        internal static int GetSurveyRetryCount(object e) => ((AspirateMParamSH)e).surveyRetryCount;
        #endregion
        /// <summary>
        /// Empties the list in place; because List&lt;int&gt; is a reference type, every holder of
        /// the same list sees Count drop to 0.
        /// </summary>
        internal static void ClearIntList(object e) => ((List<int>)e).Clear();
        /// <summary>
        /// Same as ClearIntList, but for a List&lt;string&gt;.
        /// </summary>
        internal static void ClearStringList(object e) => ((List<string>)e).Clear();
        /// <summary>
        /// Returns sectionalArea as a float.
        /// </summary>
        internal static float GetSectionalArea(object e) => ((AspirateMParamSH)e).sectionalArea;
        /// <summary>
        /// Returns surveyFailHandleType as a raw int.
        /// </summary>
        internal static int GetSurveyFailHandleType(object e) => ((AspirateMParamSH)e).surveyFailHandleType;
        /// <summary>
        /// Returns the element count of a List&lt;int&gt;; 0 after ClearIntList.
        /// </summary>
        internal static int GetIntListCount(object e) => ((List<int>)e).Count;
        /// <summary>
        /// Returns followupDistance as a float; followupSpeed is read separately further down.
        /// </summary>
        internal static float GetFollowupDistance(object e) => ((AspirateMParamSH)e).followupDistance;
        /// <summary>
        /// 最大值
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        internal static float MaxOf(float e, float o) => Math.Max(e, o);
        /// <summary>
        /// Sorts the list in place in ascending order, e.g. {5, 2, 9, 2} becomes {2, 2, 5, 9};
        /// duplicates are kept, and the original order is lost for every holder of the list.
        /// </summary>
        internal static void SortIntList(object e) => ((List<int>)e).Sort();

        #region 动作列表
        /// <summary>
        /// Untyped resource value, like the other GetResourceText accessors.
        /// </summary>
        internal static object GetResourceText11() => Properties.Resources.yFIdqyuUu8();
        internal static object GetResourceText12() => Properties.Resources.FD1GuUC7re();
        /// <summary>
        /// Copies the list into a new float[]; later Add or Clear on the list does not change the
        /// array, and an empty list gives a zero-length array.
        /// </summary>
        internal static object FloatListToArray(object e) => ((List<float>)e).ToArray();
        /// <summary>
        /// Returns the X offset for multi-point mix aspiration as object; the caller casts it back.
        /// </summary>
        internal static object GetMultiPointMixAspirateXAxisOffsetVal(object e) => ((AspirateMParamSH)e).multiPointMixAspirateXAxisOffsetVal;
        /// <summary>
        /// Dispense-side counterpart of the X offset above, also untyped.
        /// </summary>
        internal static object GetMultiPointMixDispenseXAxisOffsetVal(object e) => ((AspirateMParamSH)e).multiPointMixDispenseXAxisOffsetVal;
        /// <summary>
        /// Y offset for multi-point mix aspiration, returned as object.
        /// </summary>
        internal static object GetMultiPointMixAspirateYAxisOffsetVal(object e) => ((AspirateMParamSH)e).multiPointMixAspirateYAxisOffsetVal;
        /// <summary>
        /// Dispense-side Y offset, returned as object.
        /// </summary>
        internal static object GetMultiPointMixDispenseYAxisOffsetVal(object e) => ((AspirateMParamSH)e).multiPointMixDispenseYAxisOffsetVal;
        /// <summary>
        /// Returned as object, unlike aspirateSpeed, which is read as a float.
        /// </summary>
        internal static object GetMultiPointMixAspirateSpeed(object e) => ((AspirateMParamSH)e).multiPointMixAspirateSpeed;
        /// <summary>
        /// Dispense speed for multi-point mix, also untyped.
        /// </summary>
        internal static object GetMultiPointMixDispenseSpeed(object e) => ((AspirateMParamSH)e).multiPointMixDispenseSpeed;
        internal static object GetResourceText13() => Properties.Resources.Gx2dtS6QP4();
        /// <summary>
        /// Returns followupSpeed as a float.
        /// </summary>
        internal static float GetFollowupSpeed(object e) => ((AspirateMParamSH)e).followupSpeed;
        internal static object GetResourceText14() => Properties.Resources.xt4dn2KYyt();
        internal static object GetResourceText15() => Properties.Resources.I9292Kxtih();
        /// <summary>
        /// Returns the Count of a List&lt;string&gt;; CountStrings below does the same, so either
        /// can be used.
        /// </summary>
        internal static int GetStringListCount(object e) => ((List<string>)e).Count;
        /// <summary>
        /// Returns beforeAspirateDelay as an int, matching the SleepMilliseconds parameter.
        /// </summary>
        internal static int GetBeforeAspirateDelay(object e) => ((AspirateMParamSH)e).beforeAspirateDelay;
        /// <summary>
        /// Returns the X aspirate offset as object, unlike the float X coordinate read by
        /// GetXAxisVal.
        /// </summary>
        internal static object GetXAxisAspirateOffsetVal(object e) => ((AspirateMParamSH)e).xAxisAspirateOffsetVal;
        /// <summary>
        /// Returns the Y aspirate offset as object.
        /// </summary>
        internal static object GetYAxisAspirateOffsetVal(object e) => ((AspirateMParamSH)e).yAxisAspirateOffsetVal;
        /// <summary>
        /// Returns aspirateDelay as an int.
        /// </summary>
        internal static int GetAspirateDelay(object e) => ((AspirateMParamSH)e).aspirateDelay;
        /// <summary>
        /// Identical to GetStringListCount: returns the Count of a List&lt;string&gt;.
        /// </summary>
        internal static int CountStrings(object e) => ((List<string>)e).Count;
        internal static object GetResourceText16() => Properties.Resources.yMN93PuGM4();
        /// <summary>
        /// Returns knockWallDelay as an int.
        /// </summary>
        internal static int GetKnockWallDelay(object e) => ((AspirateMParamSH)e).knockWallDelay;
        /// <summary>
        /// Casts e to DriverManager.AxesComp and o to string, then forwards o, t, u and v unchanged
        /// to MoveRelSingleSync and returns its bool result.
        /// </summary>
        internal static bool MoveAxisRelativeSync(object e, object o, float t, int u, bool v) => ((DriverManager.AxesComp)e).MoveRelSingleSync((string)o, t, u, v);
        internal static object GetResourceText17() => Properties.Resources.Fy29uBq5xy();
        internal static object GetResourceText18() => Properties.Resources.wTp9ehA4Ur();
        /// <summary>
        /// Returns afterAirDelay as an int, the counterpart of beforeAirDelay.
        /// </summary>
        internal static int GetAfterAirDelay(object e) => ((AspirateMParamSH)e).afterAirDelay;
        /// <summary>
        /// Returns the number of AlarmSummarize entries in the list; 0 for an empty list.
        /// </summary>
        internal static int GetAlarmCount(object e) => ((List<AlarmSummarize>)e).Count;
        /// <summary>
        /// Untyped resource value from the generated resource class.
        /// </summary>
        internal static object GetResourceText19() => Properties.Resources.X1DCsIBCpl();
        #endregion

        #region 取放枪头参数
        /// <summary>
        /// 机械手id
        /// </summary>
        internal static int GetArmId(object e) => ((ChoiceMParamSH)e).armId;
        /// <summary>
        /// 当前吸头长度
        /// </summary>
        internal static float GetCurrentLengthOfTip(object e) => ((ChoiceMParamSH)e).currentLengthOfTip;
        /// <summary>
        /// Y轴不等间距值
        /// </summary>
        internal static object GetChoiceYChannelUnequalGapVal(object e) => ((ChoiceMParamSH)e).yChannelUnequalGapVal;
        /// <summary>
        /// X坐标
        /// </summary>
        internal static float GetChoiceXAxisVal(object e) => ((ChoiceMParamSH)e).xAxisVal;
        /// <summary>
        /// Y坐标
        /// </summary>
        internal static float GetChoiceYAxisVal(object e) => ((ChoiceMParamSH)e).yAxisVal;
        #endregion
    }
    #endregion
}
