/*
 * Holds one set of aspirate, dispense, liquid-level survey, follow-up and multi-point mixing
 * settings as a bindable data object with no behaviour of its own. Each public property reads and
 * writes one private field declared at the end of the class. Most setters raise PropertyChanged
 * with the property's own name so bound views can refresh; the aspirate and dispense position,
 * distance and speed setters store silently. No setter validates, clamps or relates values to each
 * other. The constructor seeds the two speeds with 100 and the position texts with empty strings;
 * everything else starts at its language default.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
	/// <summary>
	/// 吸液参数、吹液参数实体
	/// </summary>
	public partial class MixMParam : INotifyPropertyChanged
	{
		#region "吸液参数和吹液参数属性"

		/// <param name="xAxisVal">X轴坐标值</param>
		public float xAxisVal
		{
			get{ return this._xAxisVal; }
			// Every setter in this style stores the value first and then raises PropertyChanged.
			// It raises on each assignment, even when the new value equals the old one. The null
			// check skips raising while nobody has subscribed. The literal name must match the
			// property name exactly, or bindings will not see the change.
			set { this._xAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal")); }}
		}

		/// <param name="yAxisVal">Y轴坐标值</param>
		public float yAxisVal
		{
			get { return this._yAxisVal; }
			// Same store-then-notify pattern as xAxisVal; X and Y are independent fields, and
			// setting one never touches the other.
			set { this._yAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal")); }}
		}

		/// <summary>
		/// 对应枪id（1-8，0代表所有枪）
		/// </summary>
		public int armId
		{
			get { return this._armId; }
			// The documented range is 1-8, with 0 meaning all arms, but nothing here enforces it:
			// negatives and values above 8 are stored as given, and a new instance starts at 0.
			set { this._armId = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("armId")); }}
		}

		/// <param name="zAxisVal">Z轴坐标值</param>
		public float zAxisVal
		{
			get { return this._zAxisVal; }
			// Plain Z coordinate with notification; the survey and well Z properties below are
			// separate fields and are not derived from it.
			set { this._zAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal")); }}
		}


		/// <param name="isSurvey">是否智能高度探测</param>
		public bool isSurvey
		{
			get { return this._isSurvey; }
			// Turning the survey flag off leaves the survey start, max, speed, coefficient, retry
			// and failure fields untouched, so they keep their last values for the next time it is
			// turned on.
			set { this._isSurvey = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("isSurvey")); }}
		}

		/// <param name="surveyInitzVal">智能高度探测初始Z轴坐标值</param>
		public float surveyInitzVal
		{
			get { return this._surveyInitzVal; }
			// No ordering is checked between this start value and surveyMaxzVal; for example, a
			// start of 50 with a max of 20 is stored exactly as given.
			set { this._surveyInitzVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("surveyInitzVal")); }}
		}

		/// <param name="surveyMaxzVal">智能高度探测最大Z轴坐标值</param>
		public float surveyMaxzVal
		{
			get { return this._surveyMaxzVal; }
			set { this._surveyMaxzVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("surveyMaxzVal")); }}
		}
		/// <param name="surveySpeed">智能高度探测速度</param>
		public float surveySpeed
		{
			get { return this._surveySpeed; }
			// Survey speed is a float with no lower bound; zero or negative values are accepted.
			set { this._surveySpeed = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("surveySpeed")); }}
		}

		/// <param name="surveyCoefficient">智能高度探测系数</param>
		public int surveyCoefficient
		{
			get { return this._surveyCoefficient; }
			// The coefficient is an int, unlike the float speeds and coordinates around it, so
			// fractional values cannot be stored here.
			set { this._surveyCoefficient = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("surveyCoefficient")); }}
		}

		/// <param name="surveyRetryCount">智能高度探测重试次数</param>
		public int surveyRetryCount
		{
			get { return this._surveyRetryCount; }
			// The retry count is stored without bounds; 0 and negative values pass through
			// unchanged.
			set { this._surveyRetryCount = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("surveyRetryCount")); }}
		}

		/// <param name="surveyFailHandleType">智能高度探测失败处理方式枚举[1.暂停流程，2.跳过流程，3.停止稀释流程，4.退出方案]</param>
		public int surveyFailHandleType
		{
			get { return this._surveyFailHandleType; }
			// Stored as a plain int rather than an enum, so values outside the listed 1-4 are
			// accepted; a fresh instance holds 0, which is not one of the listed options.
			set { this._surveyFailHandleType = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("surveyFailHandleType")); } }
		}

		/// <param name="isMixFollowup">是否进行稀释流程</param>
		public bool isMixFollowup
		{
			get { return this._isMixFollowup; }
			// This flag and the follow-up type, speed, distance and area below are stored
			// independently; clearing the flag does not reset them.
			set { this._isMixFollowup = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("isMixFollowup")); }}
		}
		/// <param name="followupType">稀释流程类型枚举[1.取液混匀液体到井位，2.井位混匀液体到井位]</param>
		public int followupType
		{
			get { return this._followupType; }
			// Also a raw int: the listed options are 1 and 2, but the field starts at 0 and any
			// int is accepted.
			set { this._followupType = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("followupType")); }}
		}

		/// <param name="followupSpeed">稀释速度</param>
		public float followupSpeed
		{
			get { return this._followupSpeed; }
			set { this._followupSpeed = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("followupSpeed")); }}
		}

		/// <param name="followupDistance">稀释行程体积</param>
		public float followupDistance
		{
			get { return this._followupDistance; }
			// Despite the word distance in the name, the documented meaning is a stroke volume;
			// the setter stores the float as given.
			set { this._followupDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("followupDistance")); }}
		}

		/// <param name="sectionalArea">稀释井截面积</param>
		public float sectionalArea
		{
			get { return this._sectionalArea; }
			// The cross-sectional area is stored unchecked, including zero or negative values.
			set { this._sectionalArea = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("sectionalArea")); }}
		}

		///<param name="mixCount">吸液混匀次数</param>
		public int mixCount
		{
			get { return this._mixCount; }
			set { this._mixCount = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("mixCount")); }}
		}

		/// <param name="mixvolume">吸液混匀液量</param>
		public float mixvolume
		{
			get { return this._mixvolume; }
			// The notification name is the lowercase "mixvolume", matching this property's
			// spelling, so binding paths must use the same casing.
			set { this._mixvolume = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("mixvolume")); }}
		}

		/// <param name="mixAspiratePositionText">吸液位置</param>
		public string mixAspiratePositionText
		{
			get { return this._mixAspiratePositionText; }
			// Unlike most setters in this class, this one only stores the value and raises no
			// PropertyChanged, so a bound view will not refresh after an assignment through it.
			// The same holds for the aspirate and dispense position value, distance and speed
			// setters.
			set { this._mixAspiratePositionText = value; }
		}

		/// <param name="mixAspiratePositionValue">吸液位置枚举值</param>
		public int mixAspiratePositionValue
		{
			get { return this._mixAspiratePositionValue; }
			// The position text and this numeric value are separate fields; assigning one never
			// updates the other, so callers must keep them consistent.
			set { this._mixAspiratePositionValue = value; }
		}

		/// <param name="mixAspirateDistance">吸液离底高度</param>
		public float mixAspirateDistance
		{
			get { return this._mixAspirateDistance; }
			// Stores silently like the other aspirate position setters; a new instance starts at
			// 0.
			set { this._mixAspirateDistance = value; }
		}

		/// <summary>
		/// 吸液速度
		/// </summary>
		public float mixAspirateSpeed
		{
			get { return this._mixAspirateSpeed; }
			// Starts at 100 from the constructor rather than 0, and no PropertyChanged is raised
			// on change.
			set { this._mixAspirateSpeed = value; }
		}

		/// <param name="beforeAirpAxisVal">前空气量</param>
		public float beforeAirpAxisVal
		{
			get { return this._beforeAirpAxisVal; }
			// Notification resumes here: this setter raises PropertyChanged like the survey and
			// follow-up setters.
			set { this._beforeAirpAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("beforeAirpAxisVal")); }}
		}

		/// <param name="mixDispensePositionText">吹液位置</param>
		public string mixDispensePositionText
		{
			get { return this._mixDispensePositionText; }
			// The dispense position text starts as an empty string, not null, and changes raise no
			// event.
			set { this._mixDispensePositionText = value; }
		}

		/// <param name="mixDispensePositionValue">吹液位置枚举值</param>
		public int mixDispensePositionValue
		{
			get { return this._mixDispensePositionValue; }
			// The dispense counterpart of the aspirate position value, with the same split between
			// text and number and the same silent setter.
			set { this._mixDispensePositionValue = value; }
		}

		/// <param name="mixDispenseDistance">吹液离底高度</param>
		public float mixDispenseDistance
		{
			get { return this._mixDispenseDistance; }
			// A new instance starts at 0, and the setter raises no PropertyChanged.
			set { this._mixDispenseDistance = value; }
		}

		/// <param name="mixDispenseSpeed">吹液速度</param>
		public float mixDispenseSpeed
		{
			get { return this._mixDispenseSpeed; }
			// Starts at 100 from the constructor; the setter stores without notifying.
			set { this._mixDispenseSpeed = value; }
		}

		/// <summary>
		/// 液量模式枚举[1.总体积模式，2.顶体积模式]
		/// </summary>
		public int liquidVolumeType
		{
			get { return this._liquidVolumeType; }
			// A raw int with listed options 1 and 2; the default 0 is outside them and no check
			// rejects other values.
			set { this._liquidVolumeType = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("liquidVolumeType")); }}
		}

		#endregion

		#region "新增属性"
		
		/// <summary>
		/// 当前井Z点坐标
		/// </summary>
		public float wellzAxisVal
		{
			get { return this._wellzAxisVal; }
			// The well Z, base Z and well bottom Z values are three unrelated fields; nothing
			// keeps them ordered or derives one from another.
			set { this._wellzAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("wellzAxisVal")); }}
		}

		/// <summary>
		/// 当前井底部Z点坐标
		/// </summary>
		public float basezAxisVal
		{
			get { return this._basezAxisVal; }
			set { this._basezAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal")); }}
		}

		/// <summary>
		/// 井底部Z点坐标
		/// </summary>
		public float wellBottomzAxisVal
		{
			get { return this._wellBottomzAxisVal; }
			set { this._wellBottomzAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("wellBottomzAxisVal")); }}
		}

		/// <summary>
		/// 井直径
		/// </summary>
		public float wellDiameter
		{
			get { return this._wellDiameter; }
			// The diameter is stored as given; sectionalArea is not computed from it.
			set { this._wellDiameter = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("wellDiameter")); }}
		}

		/// <summary>
		/// 顶体积（穿戴）
		/// </summary>
		public float tipVolume
		{
			get { return this._tipVolume; }
			set { this._tipVolume = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tipVolume")); }}
		}

		/// <summary>
		/// 当前吸头长度
		/// </summary>
		public float currentLengthOfTip
		{
			get { return this._currentLengthOfTip; }
			// The constructor sets this to 0f explicitly, which equals the language default for a
			// float field.
			set { this._currentLengthOfTip = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip")); }}
		}

		/// <summary>
		/// 是否多点吹吸打螺旋混匀
		/// </summary>
		public bool isMultiPointMix
		{
			get { return this._isMultiPointMix; }
			// Enabling multi-point mixing does not allocate or check the offset, position,
			// distance or speed arrays below; they stay null until assigned.
			set { this._isMultiPointMix = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("isMultiPointMix")); }}
		}

		/// <summary>
		/// 吸头着底点组数量
		/// </summary>
		public int multiPointMixCount
		{
			get { return this._multiPointMixCount; }
			// Nothing ties this count to the lengths of the multi-point arrays; for example, a
			// count of 4 can sit beside arrays of 2 elements, or beside null.
			set { this._multiPointMixCount = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixCount")); }}
		}

		/// <summary>
		/// 吸液未完成部分时螺线轨迹X轴偏差
		/// </summary>
		public float[] multiPointMixAspirateXAxisOffsetVal
		{
			// The getter hands out the stored array itself, so writing to its elements changes
			// this object's state with no PropertyChanged; only assigning a new array through the
			// setter notifies.
			get { return this._multiPointMixAspirateXAxisOffsetVal; }
			// Null is accepted and stored; the event still fires with this property's name.
			set { this._multiPointMixAspirateXAxisOffsetVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateXAxisOffsetVal")); }}
		}

		/// <summary>
		/// 吸液未完成部分时螺线轨迹Y轴偏差
		/// </summary>
		public float[] multiPointMixAspirateYAxisOffsetVal
		{
			get { return this._multiPointMixAspirateYAxisOffsetVal; }
			// The Y offsets are kept in a separate array from the X offsets, and their lengths are
			// not required to match.
			set { this._multiPointMixAspirateYAxisOffsetVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateYAxisOffsetVal")); }}
		}

		/// <summary>
		/// 吹液未完成部分时螺线轨迹X轴偏差
		/// </summary>
		public float[] multiPointMixDispenseXAxisOffsetVal
		{
			get { return this._multiPointMixDispenseXAxisOffsetVal; }
			// The dispense offsets are independent of the aspirate offsets, with the same array
			// sharing and notification rules.
			set { this._multiPointMixDispenseXAxisOffsetVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseXAxisOffsetVal")); }}
		}

		/// <summary>
		/// 吹液未完成部分时螺线轨迹Y轴偏差
		/// </summary>
		public float[] multiPointMixDispenseYAxisOffsetVal
		{
			get { return this._multiPointMixDispenseYAxisOffsetVal; }
			set { this._multiPointMixDispenseYAxisOffsetVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseYAxisOffsetVal")); }}
		}

		/// <summary>
		/// （对吸头体积）吸液位置值集
		/// </summary>
		public int[] multiPointMixAspiratePositionValue
		{
			get { return this._multiPointMixAspiratePositionValue; }
			// An int array, unlike the float arrays around it; each element is kept as given with
			// no range check.
			set { this._multiPointMixAspiratePositionValue = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspiratePositionValue")); }}
		}

		/// <summary>
		/// （对液面距离）吸液距离值集
		/// </summary>
		public float[] multiPointMixAspirateDistance
		{
			get { return this._multiPointMixAspirateDistance; }
			// Element count and order are not checked against the position or speed arrays of the
			// same phase.
			set { this._multiPointMixAspirateDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateDistance")); }}
		}

		/// <summary>
		/// （对吸头体积）吸液速度值集
		/// </summary>
		public float[] multiPointMixAspirateSpeed
		{
			get { return this._multiPointMixAspirateSpeed; }
			set { this._multiPointMixAspirateSpeed = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateSpeed")); }}
		}

		/// <summary>
		/// （对吸头体积）吹液位置值集
		/// </summary>
		public int[] multiPointMixDispensePositionValue
		{
			get { return this._multiPointMixDispensePositionValue; }
			// The dispense position array is independent of the aspirate one; it starts as null.
			set { this._multiPointMixDispensePositionValue = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispensePositionValue")); }}
		}

		/// <summary>
		/// （对液面距离）吹液距离值集
		/// </summary>
		public float[] multiPointMixDispenseDistance
		{
			get { return this._multiPointMixDispenseDistance; }
			set { this._multiPointMixDispenseDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseDistance")); }}
		}

		/// <summary>
		/// （对吸头体积）吹液速度值集
		/// </summary>
		public float[] multiPointMixDispenseSpeed
		{
			get { return this._multiPointMixDispenseSpeed; }
			// Replacing the array notifies, but changing one element in place does not.
			set { this._multiPointMixDispenseSpeed = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseSpeed")); }}
		}

		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		public MixMParam()
		{
            // The constructor assigns backing fields directly, so no PropertyChanged fires while
            // the object is built. The arrays are never assigned here and start as null.
            this._mixAspirateDistance = 0f;
            this._mixDispenseDistance = 0f;
            // Both speeds start at 100 instead of 0; every other numeric field keeps its language
            // default.
            this._mixDispenseSpeed = 100f;
            this._mixAspirateSpeed = 100f;
            // Empty strings here mean the position text getters return "" rather than null on a
            // fresh instance.
            this._mixDispensePositionText = "";
            this._mixDispensePositionValue = 0;
            this._mixAspiratePositionText = "";
            this._mixAspiratePositionValue = 0;
            this._currentLengthOfTip = 0f;
		}

		/// <summary>
		/// 实体PropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region "吸液参数和吹液参数属性变量"
		/// <summary>
		/// Each field below backs exactly one property above; the trailing comments repeat the
		/// property names.
		/// </summary>
		private float _xAxisVal; //xAxisVal
		private float _yAxisVal; //yAxisVal
		private int _armId; //armId
		private float _zAxisVal; //zAxisVal
		private bool _isSurvey; //isSurvey
		private float _surveyInitzVal; //surveyInitzVal
		private float _surveyMaxzVal; //surveyMaxzVal
		private float _surveySpeed; //surveySpeed
		private int _surveyCoefficient; //surveyCoefficient
		private int _surveyRetryCount; //surveyRetryCount
		private int _surveyFailHandleType; //surveyFailHandleType
		private bool _isMixFollowup; //isMixFollowup
		private int _followupType; //followupType
		private float _followupSpeed; //followupSpeed
		private float _followupDistance; //followupDistance
		private float _sectionalArea; //sectionalArea
		private int _mixCount; //mixCount
		private float _mixvolume; //mixvolume
		private string _mixAspiratePositionText; //mixAspiratePositionText
		private int _mixAspiratePositionValue; //mixAspiratePositionValue
		private float _mixAspirateDistance; //mixAspirateDistance
		private float _mixAspirateSpeed; //mixAspirateSpeed
		private float _beforeAirpAxisVal; //beforeAirpAxisVal
		private string _mixDispensePositionText; //mixDispensePositionText
		private int _mixDispensePositionValue; //mixDispensePositionValue
		private float _mixDispenseDistance; //mixDispenseDistance
		private float _mixDispenseSpeed; //mixDispenseSpeed
		private int _liquidVolumeType; //liquidVolumeType
		#endregion

		#region "新增属性变量"
		private float _wellzAxisVal; //wellzAxisVal
		private float _basezAxisVal; //basezAxisVal
		private float _wellBottomzAxisVal; //wellBottomzAxisVal
		private float _wellDiameter; //wellDiameter
		private float _tipVolume; //tipVolume
		private float _currentLengthOfTip; //currentLengthOfTip
		private bool _isMultiPointMix; //isMultiPointMix
		private int _multiPointMixCount; //multiPointMixCount
        /// <summary>
        /// The multi-point array fields default to null, and any caller using the getters directly
        /// must expect null until a setter has run.
        /// </summary>
        private float[] _multiPointMixAspirateXAxisOffsetVal; //multiPointMixAspirateXAxisOffsetVal
        private float[] _multiPointMixAspirateYAxisOffsetVal; //multiPointMixAspirateYAxisOffsetVal
        private float[] _multiPointMixDispenseXAxisOffsetVal; //multiPointMixDispenseXAxisOffsetVal
        private float[] _multiPointMixDispenseYAxisOffsetVal; //multiPointMixDispenseYAxisOffsetVal
        private int[] _multiPointMixAspiratePositionValue; //multiPointMixAspiratePositionValue
        private float[] _multiPointMixAspirateDistance; //multiPointMixAspirateDistance
        private float[] _multiPointMixAspirateSpeed; //multiPointMixAspirateSpeed
        private int[] _multiPointMixDispensePositionValue; //multiPointMixDispensePositionValue
        private float[] _multiPointMixDispenseDistance; //multiPointMixDispenseDistance
        private float[] _multiPointMixDispenseSpeed; //multiPointMixDispenseSpeed
		#endregion

	}
}
