/*
 * Holds the settings for one dispense run as mutable state, exposed as properties so that a bound
 * view or any other listener can watch for changes through PropertyChanged. Most setters store the
 * new value only when it differs from the current one, then raise PropertyChanged with the
 * property's name either way, so listeners hear every assignment, even a repeated one. The eight
 * single-point mix properties (position text, position value, distance and speed, for both
 * aspirate and dispense) store their value without raising any event. No setter validates, clamps
 * or cross-checks another property, so callers may set values in any order and must keep related
 * values consistent themselves.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    //仅用于dispense算法，不涉及存储和dispense_edit_param统一
    public partial class DispenseMParam : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised synchronously from inside the setters, with this object as sender and the
        /// property name as a literal string. Renaming a property without updating its string
        /// leaves listeners looking for the old name. Handlers run on whatever thread made the
        /// assignment.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //坐标轴
        //x
        private float _xAxisVal;
        //y
        private float _yAxisVal;

        //机械臂id
        private int _armId;
        //z，点总量
        private float _zAxisVal;

        /// <summary>
        /// Set to false explicitly in the constructor, which matches the default for a bool field,
        /// so a new instance starts with this option off.
        /// </summary>
        private bool _enableVolumeToNull;//总量/浓度填入的情况
        //p，容量输入
        private float _pAxisVal;

        //dispense速度
        private float _dispenseSpeed;

        //dispense acc
        private float _dispenseAcceleration;
        //dispense dec
        private float _dispenseDeceleration;

        //dispense delay
        private int _dispenseDelay;

        //是否是先空气
        private bool _isBeforeAir;
        //开始Dispense之前的空气
        private float _beforeAirpAxisVal;
        //空气操作完成后的等待时长
        private int _beforeAirDelay;

        //是否是后空气
        private bool _isAfterAir;
        //结束Dispense之前的空气
        private float _afterAirpAxisVal;
        //空气操作完成后的等待时长
        private int _afterAirDelay;

        /// <summary>
        /// Backs wellzAxisVal and starts at 0, because the constructor does not assign it.
        /// </summary>
        private float _wellzAxisVal;
        //进枪速度
        private float _dispenseEnterSpeed;
        //出枪t速度
        private float _dispenseOutSpeed;
        //是否碰壁
        private bool _isKnockWall;
        //碰壁方向
        private int _knockDirection;

        //碰壁速度
        private float _knockSpeed;
        //碰壁等待时长
        private int _knockWallDelay;
        //碰壁绝对位置
        private float _knockWellzAxisVal;
        //碰壁偏移值
        private float _knockWellxOryAxisVal;
        //承接盘高度
        private float _basezAxisVal;

        //是否混液
        private bool _isMix;
        //混液次数
        private int _mixCount;
        //混液高度
        private float _mixzAxisVal;
        //混液体积
        private float _mixvolume;

        //混合Aspirate处
        private string _mixAspiratePositionText;
        /// <summary>
        /// Starts at 0 from the constructor. Its property stores values silently, so bound controls
        /// are not told when it changes.
        /// </summary>
        private int _mixAspiratePositionValue;
        //混液距离
        private float _mixAspirateDistance;
        //混液速度
        private float _mixAspirateSpeed;

        //混合Dispense处
        private string _mixDispensePositionText;
        /// <summary>
        /// Starts at 0 from the constructor. Like its aspirate counterpart, its property stores
        /// values without raising PropertyChanged.
        /// </summary>
        private int _mixDispensePositionValue;
        //混液距离
        private float _mixDispenseDistance;
        //混液速度
        private float _mixDispenseSpeed;

        //是否开启surve
        private bool _isSurvey;
        //探测起点高度，频率Z
        private float _surveyInitzVal;
        //探测终点高度
        private float _surveyMaxzVal;
        //wellBottomAxis
        private float _wellBottomzAxisVal;
        //探测速度
        private float _surveySpeed;
        //探测精度
        private int _surveyCoefficient;
        //探测重试次数
        private int _surveyRetryCount;
        //探测失败处理
        private int _surveyFailHandleType;
        //是否吸液之后要着提示
        private bool _isMixFollowup;
        //吸液之后要混液的类型
        private int _followupType;
        //吸液之后要混液她速度
        private float _followupSpeed;
        //吸液之后要混液之后撤回距离
        private float _followupDistance;
        //线面加样
        private float _sectionalArea;
        //well的直径
        private float _wellDiameter;

        //p枪击碰壁的xaxis偏移值
        private float _xAxisKnockOffsetVal;
        //p枪击碰壁的yaxis偏移值
        private float _yAxisKnockOffsetVal;

        /// <summary>
        /// Starts at false from the field default, but the constructor sets it to true, so every
        /// new instance begins with this check enabled.
        /// </summary>
        private bool _isCheckDispense;

        //弹出空气的毫升数
        private float _tipVolume;
        //吸液后距离tip底部的高度
        private float _currentLengthOfTip;
        //先吐空气后需等待指定时长后再dispense
        private int _beforeDispenseDelay;

        //指定混动点
        private bool _isMultiPointMix;
        //指定混动点数量
        private int _multiPointMixCount;
        /// <summary>
        /// Each per-point array below starts as null and stays null until a caller assigns one.
        /// Nothing ties its length to multiPointMixCount, so code that indexes it by point must
        /// check the length itself.
        /// </summary>
        private float[] _multiPointMixAspirateXAxisOffsetVal;
        private float[] _multiPointMixAspirateYAxisOffsetVal;
        private float[] _multiPointMixDispenseXAxisOffsetVal;
        private float[] _multiPointMixDispenseYAxisOffsetVal;

        /// <summary>
        /// An int array, unlike its neighbours, and the one per-point array whose setter assigns
        /// without first testing for a different reference.
        /// </summary>
        private int[] _multiPointMixAspiratePositionValue;
        private float[] _multiPointMixAspirateDistance;
        private float[] _multiPointMixAspirateSpeed;

        /// <summary>
        /// A parallel array to the aspirate arrays above, for the dispense side of each point. Like
        /// them, it is null until it is assigned.
        /// </summary>
        private int[] _multiPointMixDispensePositionValue;
        private float[] _multiPointMixDispenseDistance;
        private float[] _multiPointMixDispenseSpeed;

        //是否开启死枪识别，for testing only
        private bool _isCheckDispenseEmpty = true;
        //是否开启活枪识别，for testing only
        private bool _isCheckDispenseBlock = true;

        //死枪识别，临界点判定阈值，dispenseTuneValue < emptyThreshhold
        private int _dispenseEmptyThreshhold;
        //活枪识别，临界点判定阈值，dispenseTuneValue > dispenseBlockThreshhold
        private int _dispenseBlockThreshhold;

        /// <summary>
        /// Field initializers run before this body, so _isCheckDispenseEmpty and
        /// _isCheckDispenseBlock are already true here. Every field that is not named in this body
        /// or in an initializer keeps its type default: 0 for numbers, false for flags and null for
        /// arrays. That includes both thresholds and every speed except the two mix speeds.
        /// </summary>
        public DispenseMParam()
        {
            _dispenseDelay = 0;
            _enableVolumeToNull = false;
            _currentLengthOfTip = 0;
            _isCheckDispenseBlock = true;
            // A bool field defaults to false, so without this line isCheckDispense would start
            // disabled on a new instance.
            _isCheckDispense = true;
            _mixAspiratePositionValue = 0;
            _mixAspirateDistance = 0;
            // The mix speeds are the only speeds given a non-zero start. dispenseSpeed,
            // surveySpeed, knockSpeed and the others all start at 0 unless a caller sets them.
            _mixAspirateSpeed = 100;
            _mixDispensePositionValue = 0;
            _mixDispenseDistance = 0;
            _mixDispenseSpeed = 100;
            // Both text fields start as non-null strings, so code that reads them right after
            // construction gets a string and not null. Their setters still accept null later.
            _mixAspiratePositionText = "";
            _mixDispensePositionText = "";
        }

        //坐标轴
        //x
        public float xAxisVal
        {
            // Returns the stored field directly; no value is computed or cached.
            get
            {
                return this._xAxisVal;
            }
            // Uses exact float comparison. For example, if the current value is 10.0 and the
            // caller assigns 10.0, the field is left alone, but PropertyChanged("xAxisVal") is
            // still raised below.
            set
            {
                if (this._xAxisVal != value)
                {
                    this._xAxisVal = value;
                }

                // The null check means nothing is raised when no handler is attached. Otherwise,
                // every assignment reaches the handlers, whether or not the value changed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }
        //y
        public float yAxisVal
        {
            get
            {
                return this._yAxisVal;
            }
            // Stored independently of xAxisVal, so a caller that moves to a new point must set
            // both values. Listeners get two separate notifications, one for each.
            set
            {
                if (this._yAxisVal != value)
                {
                    this._yAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }

        //机械臂id
        public int armId
        {
            get
            {
                return this._armId;
            }
            // Any int is stored, including zero and negative values. The class does not check it
            // against any list of arms.
            set
            {
                if (this._armId != value)
                {
                    this._armId = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }
        //z，点总量
        public float zAxisVal
        {
            get
            {
                return this._zAxisVal;
            }
            // A plain float with no range check. Its value has no effect on pAxisVal or on any
            // other property.
            set
            {
                if (this._zAxisVal != value)
                {
                    this._zAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }

        public bool enableVolumeToNull
        {
            get
            {
                return this._enableVolumeToNull;
            }
            // Only stores the flag. No other property's value changes or is cleared when this flag
            // flips.
            set
            {
                if (this._enableVolumeToNull != value)
                {
                    this._enableVolumeToNull = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("enableVolumeToNull"));
                }
            }
        }

        //p，容量输入
        public float pAxisVal
        {
            get
            {
                return this._pAxisVal;
            }
            // Stored exactly as given. Zero and negative values are accepted, and nothing compares
            // it with tipVolume or mixvolume.
            set
            {
                if (this._pAxisVal != value)
                {
                    this._pAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("pAxisVal"));
                }
            }
        }

        //dispense速度
        public float dispenseSpeed
        {
            get
            {
                return this._dispenseSpeed;
            }
            // Starts at 0 because the constructor does not set it. A caller that never assigns it
            // passes a zero speed to whatever consumes this object.
            set
            {
                if (this._dispenseSpeed != value)
                {
                    this._dispenseSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseSpeed"));
                }
            }
        }

        //dispenseAcceleration
        public float dispenseAcceleration
        {
            get
            {
                return this._dispenseAcceleration;
            }
            // Kept separate from dispenseDeceleration. Setting one leaves the other unchanged, so
            // a caller that wants a symmetric profile must set both.
            set
            {
                if (this._dispenseAcceleration != value)
                {
                    this._dispenseAcceleration = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseAcceleration"));
                }
            }
        }

        //dispenseDeceleration
        public float dispenseDeceleration
        {
            get
            {
                return this._dispenseDeceleration;
            }
            // Same pattern as dispenseAcceleration: stored after an exact comparison and announced
            // on every assignment.
            set
            {
                if (this._dispenseDeceleration != value)
                {
                    this._dispenseDeceleration = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseDeceleration"));
                }
            }
        }
        //dispenseDelay
        public int dispenseDelay
        {
            get
            {
                return this._dispenseDelay;
            }
            // The constructor sets this to 0. Negative values are stored as given, because no
            // lower bound is checked.
            set
            {
                if (this._dispenseDelay != value)
                {
                    this._dispenseDelay = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseDelay"));
                }
            }
        }

        //是否是dispense前的Air操作
        public bool isBeforeAir
        {
            get
            {
                return this._isBeforeAir;
            }
            // Turning this flag off does not reset beforeAirpAxisVal or beforeAirDelay. Those keep
            // their last values and take effect again if the flag is turned back on.
            set
            {
                if (this._isBeforeAir != value)
                {
                    this._isBeforeAir = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isBeforeAir"));
                }
            }
        }

        //开始Dispense之前的airzAxis位置
        public float beforeAirpAxisVal
        {
            get
            {
                return this._beforeAirpAxisVal;
            }
            // A float stored without checks. Its meaning does not depend on whether isBeforeAir is
            // currently set.
            set
            {
                if (this._beforeAirpAxisVal != value)
                {
                    this._beforeAirpAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAirpAxisVal"));
                }
            }
        }

        //空气操作完成后的等待时长
        public int beforeAirDelay
        {
            get
            {
                return this._beforeAirDelay;
            }
            // An int delay with a starting value of 0. Any value is stored, including negative
            // ones.
            set
            {
                if (this._beforeAirDelay != value)
                {
                    this._beforeAirDelay = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAirDelay"));
                }
            }
        }

        //是否是dispense后的Air操作
        public bool isAfterAir
        {
            get
            {
                return this._isAfterAir;
            }
            // Works like isBeforeAir for the after-dispense air step. Clearing this flag leaves
            // afterAirpAxisVal and afterAirDelay in place.
            set
            {
                if (this._isAfterAir != value)
                {
                    this._isAfterAir = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isAfterAir"));
                }
            }
        }

        //结束Dispense之前的airzAxis位置
        public float afterAirpAxisVal
        {
            get
            {
                return this._afterAirpAxisVal;
            }
            // Stored independently of beforeAirpAxisVal. The two air volumes are never combined or
            // compared here.
            set
            {
                if (this._afterAirpAxisVal != value)
                {
                    this._afterAirpAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("afterAirpAxisVal"));
                }
            }
        }

        //空气操作完成后的等待时长
        public int afterAirDelay
        {
            get
            {
                return this._afterAirDelay;
            }
            // Starts at 0. It is kept separate from beforeAirDelay and from beforeDispenseDelay.
            set
            {
                if (this._afterAirDelay != value)
                {
                    this._afterAirDelay = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("afterAirDelay"));
                }
            }
        }

        //solid液面定位
        public float wellzAxisVal
        {
            get
            {
                return this._wellzAxisVal;
            }
            // A float Z value stored as given. Nothing orders it against wellBottomzAxisVal,
            // basezAxisVal or the survey heights.
            set
            {
                if (this._wellzAxisVal != value)
                {
                    this._wellzAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("wellzAxisVal"));
                }
            }
        }

        //dispense的进枪速度
        public float dispenseEnterSpeed
        {
            get
            {
                return this._dispenseEnterSpeed;
            }
            // Starts at 0 and is set separately from dispenseOutSpeed. Setting one never copies
            // its value into the other.
            set
            {
                if (this._dispenseEnterSpeed != value)
                {
                    this._dispenseEnterSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseEnterSpeed"));
                }
            }
        }

        //dispense的出枪速度
        public float dispenseOutSpeed
        {
            get
            {
                return this._dispenseOutSpeed;
            }
            // Stored after an exact comparison, and announced whether or not the value changed.
            set
            {
                if (this._dispenseOutSpeed != value)
                {
                    this._dispenseOutSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseOutSpeed"));
                }
            }
        }

        //dispense过程是否碰壁
        public bool isKnockWall
        {
            get
            {
                return this._isKnockWall;
            }
            // Only the flag is stored. When it is false, knockDirection, knockSpeed,
            // knockWallDelay and the knock positions keep their values for later use.
            set
            {
                if (this._isKnockWall != value)
                {
                    this._isKnockWall = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isKnockWall"));
                }
            }
        }

        //碰壁方向
        public int knockDirection
        {
            get
            {
                return this._knockDirection;
            }
            // An int code with no range check. Any value, including ones that no consumer
            // recognises, is stored and announced.
            set
            {
                if (this._knockDirection != value)
                {
                    this._knockDirection = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockDirection"));
                }
            }
        }

        //碰壁速度
        public float knockSpeed
        {
            get
            {
                return this._knockSpeed;
            }
            // Starts at 0 because the constructor does not set it. A knock move that reads it
            // before any assignment gets a zero speed.
            set
            {
                if (this._knockSpeed != value)
                {
                    this._knockSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockSpeed"));
                }
            }
        }

        //碰壁等待时长
        public int knockWallDelay
        {
            get
            {
                return this._knockWallDelay;
            }
            // An int delay that starts at 0. Negative values are stored as given.
            set
            {
                if (this._knockWallDelay != value)
                {
                    this._knockWallDelay = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWallDelay"));
                }
            }
        }

        //碰壁绝对位置
        public float knockWellzAxisVal
        {
            get
            {
                return this._knockWellzAxisVal;
            }
            // Stored as a single float with no link to wellzAxisVal or basezAxisVal.
            set
            {
                if (this._knockWellzAxisVal != value)
                {
                    this._knockWellzAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWellzAxisVal"));
                }
            }
        }

        //碰壁偏移值
        public float knockWellxOryAxisVal
        {
            get
            {
                return this._knockWellxOryAxisVal;
            }
            // One float for both axes. It is stored apart from xAxisKnockOffsetVal and
            // yAxisKnockOffsetVal, and nothing keeps it consistent with those two.
            set
            {
                if (this._knockWellxOryAxisVal != value)
                {
                    this._knockWellxOryAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWellxOryAxisVal"));
                }
            }
        }

        //承接盘高度
        public float basezAxisVal
        {
            get
            {
                return this._basezAxisVal;
            }
            // Stored as given. No other Z value is checked against it.
            set
            {
                if (this._basezAxisVal != value)
                {
                    this._basezAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }

        //是否开启混液
        public bool isMix
        {
            get
            {
                return this._isMix;
            }
            // The flag alone. mixCount, mixzAxisVal, mixvolume and the mix position fields keep
            // their values when it is cleared.
            set
            {
                if (this._isMix != value)
                {
                    this._isMix = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMix"));
                }
            }
        }

        //混合次数
        public int mixCount
        {
            get
            {
                return this._mixCount;
            }
            // Zero and negative counts are stored as given. Any loop that runs mixCount times has
            // to deal with those cases itself.
            set
            {
                if (this._mixCount != value)
                {
                    this._mixCount = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("mixCount"));
                }
            }
        }

        //混合液面定位
        public float mixzAxisVal
        {
            get
            {
                return this._mixzAxisVal;
            }
            // A float Z value that starts at 0. No ordering against the other Z values is
            // enforced.
            set
            {
                if (this._mixzAxisVal != value)
                {
                    this._mixzAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("mixzAxisVal"));
                }
            }
        }

        //mixvolume
        public float mixvolume
        {
            get
            {
                return this._mixvolume;
            }
            // Stored without comparing it with pAxisVal or tipVolume, so a mix volume larger than
            // the dispensed volume is accepted.
            set
            {
                if (this._mixvolume != value)
                {
                    this._mixvolume = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("mixvolume"));
                }
            }
        }

        //混合Aspirate处
        public string mixAspiratePositionText
        {
            get
            {
                return this._mixAspiratePositionText;
            }
            // Unlike most setters, this one assigns with no comparison and raises no
            // PropertyChanged, so a bound control keeps showing the old text until it reads the
            // property again. Assigning null replaces the non-null value set by the constructor.
            set
            {
                this._mixAspiratePositionText = value;
            }
        }

        //混合Aspirate处
        public int mixAspiratePositionValue
        {
            get
            {
                return this._mixAspiratePositionValue;
            }
            // Assigns silently. There is no inequality test and no event, so listeners are never
            // told about a change.
            set
            {
                this._mixAspiratePositionValue = value;
            }
        }

        //混液距离
        public float mixAspirateDistance
        {
            get
            {
                return this._mixAspirateDistance;
            }
            // Stores the value silently, starting from the constructor's 0. Negative distances are
            // accepted.
            set
            {
                this._mixAspirateDistance = value;
            }
        }

        //混液速度
        public float mixAspirateSpeed
        {
            get
            {
                return this._mixAspirateSpeed;
            }
            // Silent assignment that overwrites the constructor's default of 100. Assigning 0
            // stores 0, because there is no check.
            set
            {
                this._mixAspirateSpeed = value;
            }
        }

        //混合Dispense处
        public string mixDispensePositionText
        {
            get
            {
                return this._mixDispensePositionText;
            }
            // Same silent pattern as mixAspiratePositionText, and null is accepted here too.
            set
            {
                this._mixDispensePositionText = value;
            }
        }

        //混合Dispense处
        public int mixDispensePositionValue
        {
            get
            {
                return this._mixDispensePositionValue;
            }
            // Stores the value without raising an event. It does not check that the value matches
            // mixDispensePositionText.
            set
            {
                this._mixDispensePositionValue = value;
            }
        }

        //混液距离
        public float mixDispenseDistance
        {
            get
            {
                return this._mixDispenseDistance;
            }
            // Silent assignment starting from 0. It is independent of mixAspirateDistance.
            set
            {
                this._mixDispenseDistance = value;
            }
        }

        //混液速度
        public float mixDispenseSpeed
        {
            get
            {
                return this._mixDispenseSpeed;
            }
            // Silent assignment that replaces the default of 100, with no range check.
            set
            {
                this._mixDispenseSpeed = value;
            }
        }

        //是否开启surve
        public bool isSurvey
        {
            get
            {
                return this._isSurvey;
            }
            // Only the flag is stored. The survey heights, speed, precision and retry settings
            // keep their values when it is turned off.
            set
            {
                if (this._isSurvey != value)
                {
                    this._isSurvey = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isSurvey"));
                }
            }
        }

        //探测起点高度，频率Z
        public float surveyInitzVal
        {
            get
            {
                return this._surveyInitzVal;
            }
            // No ordering against surveyMaxzVal is enforced. A start height above or below the end
            // height is stored exactly as given.
            set
            {
                if (this._surveyInitzVal != value)
                {
                    this._surveyInitzVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyInitzVal"));
                }
            }
        }

        //探测终点高度
        public float surveyMaxzVal
        {
            get
            {
                return this._surveyMaxzVal;
            }
            // Stored independently of surveyInitzVal. Changing one value never adjusts the other.
            set
            {
                if (this._surveyMaxzVal != value)
                {
                    this._surveyMaxzVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyMaxzVal"));
                }
            }
        }

        //wellBottomAxis
        public float wellBottomzAxisVal
        {
            get
            {
                return this._wellBottomzAxisVal;
            }
            // A float that starts at 0. No check ties it to wellzAxisVal or to the survey range.
            set
            {
                if (this._wellBottomzAxisVal != value)
                {
                    this._wellBottomzAxisVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("wellBottomzAxisVal"));
                }
            }
        }

        //探测速度
        public float surveySpeed
        {
            get
            {
                return this._surveySpeed;
            }
            // Starts at 0 unless it is assigned, because the constructor leaves it at its default.
            set
            {
                if (this._surveySpeed != value)
                {
                    this._surveySpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveySpeed"));
                }
            }
        }

        //探测精度
        public int surveyCoefficient
        {
            get
            {
                return this._surveyCoefficient;
            }
            // An int value accepted without bounds. Zero and negative values are stored as given.
            set
            {
                if (this._surveyCoefficient != value)
                {
                    this._surveyCoefficient = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyCoefficient"));
                }
            }
        }

        //探测重试次数
        public int surveyRetryCount
        {
            get
            {
                return this._surveyRetryCount;
            }
            // Any int is stored. Whether 0 means no retries is decided by the consumer, not here.
            set
            {
                if (this._surveyRetryCount != value)
                {
                    this._surveyRetryCount = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyRetryCount"));
                }
            }
        }

        //探测失败处理
        public int surveyFailHandleType
        {
            get
            {
                return this._surveyFailHandleType;
            }
            // An int code stored without validation. Unknown codes are accepted and announced like
            // any other value.
            set
            {
                if (this._surveyFailHandleType != value)
                {
                    this._surveyFailHandleType = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyFailHandleType"));
                }
            }
        }

        //是否吸液完之后要着提示
        public bool isMixFollowup
        {
            get
            {
                return this._isMixFollowup;
            }
            // The flag alone. followupType, followupSpeed and followupDistance keep their last
            // values when it is false.
            set
            {
                if (this._isMixFollowup != value)
                {
                    this._isMixFollowup = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMixFollowup"));
                }
            }
        }

        //吸液之后要混液之后撤回种类
        public int followupType
        {
            get
            {
                return this._followupType;
            }
            // An int code with no range check, stored after an exact comparison.
            set
            {
                if (this._followupType != value)
                {
                    this._followupType = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("followupType"));
                }
            }
        }

        //吸液之后要混液之后撤回速度
        public float followupSpeed
        {
            get
            {
                return this._followupSpeed;
            }
            // Starts at 0 because it is not set in the constructor.
            set
            {
                if (this._followupSpeed != value)
                {
                    this._followupSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("followupSpeed"));
                }
            }
        }

        //吸液之后要混液之后撤回距离
        public float followupDistance
        {
            get
            {
                return this._followupDistance;
            }
            // Stored as given. Negative distances are accepted.
            set
            {
                if (this._followupDistance != value)
                {
                    this._followupDistance = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("followupDistance"));
                }
            }
        }


        //线面加样
        public float sectionalArea
        {
            get
            {
                return this._sectionalArea;
            }
            // Stored independently of wellDiameter. The class never derives one from the other, so
            // a caller that changes the well must update both values.
            set
            {
                if (this._sectionalArea != value)
                {
                    this._sectionalArea = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("sectionalArea"));
                }
            }
        }


        //well的直径
        public float wellDiameter
        {
            get
            {
                return this._wellDiameter;
            }
            // A plain float with no check against zero or negative values.
            set
            {
                if (this._wellDiameter != value)
                {
                    this._wellDiameter = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("wellDiameter"));
                }
            }
        }

        //xAxisKnockOffsetVal
        public float xAxisKnockOffsetVal
        {
            get
            {
                return this._xAxisKnockOffsetVal;
            }
            // Kept separate from knockWellxOryAxisVal and from yAxisKnockOffsetVal. Each offset
            // has to be assigned on its own.
            set
            {
                if (this._xAxisKnockOffsetVal != value)
                {
                    this._xAxisKnockOffsetVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisKnockOffsetVal"));
                }
            }
        }

        //yAxisKnockOffsetVal
        public float yAxisKnockOffsetVal
        {
            get
            {
                return this._yAxisKnockOffsetVal;
            }
            // The Y counterpart of xAxisKnockOffsetVal, following the same compare, store and
            // announce pattern.
            set
            {
                if (this._yAxisKnockOffsetVal != value)
                {
                    this._yAxisKnockOffsetVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisKnockOffsetVal"));
                }
            }
        }

        //isCheckDispense
        public bool isCheckDispense
        {
            get
            {
                return this._isCheckDispense;
            }
            // Starts at true because of the constructor. Assigning false here does not change
            // isCheckDispenseEmpty or isCheckDispenseBlock.
            set
            {
                if (this._isCheckDispense != value)
                {
                    this._isCheckDispense = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckDispense"));
                }
            }
        }

        //弹出气体的毫升数
        public float tipVolume
        {
            get
            {
                return this._tipVolume;
            }
            // A float stored without comparing it with pAxisVal or the air volumes.
            set
            {
                if (this._tipVolume != value)
                {
                    this._tipVolume = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("tipVolume"));
                }
            }
        }

        //吸液后距离tip底部的高度
        public float currentLengthOfTip
        {
            get
            {
                return this._currentLengthOfTip;
            }
            // The constructor sets this to 0. It is a stored value and is not computed from
            // pAxisVal or any other property.
            set
            {
                if (this._currentLengthOfTip != value)
                {
                    this._currentLengthOfTip = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip"));
                }
            }
        }

        //先吐空气需等待指定时长后才dispense
        public int beforeDispenseDelay
        {
            get
            {
                return this._beforeDispenseDelay;
            }
            // Kept separate from beforeAirDelay and dispenseDelay. All three are set and read
            // independently.
            set
            {
                if (this._beforeDispenseDelay != value)
                {
                    this._beforeDispenseDelay = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeDispenseDelay"));
                }
            }
        }

        //是否开启指定混动点
        public bool isMultiPointMix
        {
            get
            {
                return this._isMultiPointMix;
            }
            // Only the flag is stored. The per-point arrays and multiPointMixCount are left as
            // they are when it is turned off.
            set
            {
                if (this._isMultiPointMix != value)
                {
                    this._isMultiPointMix = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMultiPointMix"));
                }
            }
        }

        //指定混动点数量
        public int multiPointMixCount
        {
            get
            {
                return this._multiPointMixCount;
            }
            // Changing the count does not create, resize or trim any of the per-point arrays. For
            // example, setting it to 3 while the arrays hold 2 entries leaves them at length 2.
            set
            {
                if (this._multiPointMixCount != value)
                {
                    this._multiPointMixCount = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixCount"));
                }
            }
        }

        //指定混液点
        public float[] multiPointMixAspirateXAxisOffsetVal
        {
            get
            {
                return this._multiPointMixAspirateXAxisOffsetVal;
            }
            // Compares array references, not contents. Assigning the same array instance skips the
            // store but still raises the event. Only the reference is stored, so the caller and
            // this object share one array. Changing elements through the getter updates this
            // object silently, with no PropertyChanged.
            set
            {
                if (this._multiPointMixAspirateXAxisOffsetVal != value)
                {
                    this._multiPointMixAspirateXAxisOffsetVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateXAxisOffsetVal"));
                }
            }
        }
        //指定混液点
        public float[] multiPointMixAspirateYAxisOffsetVal
        {
            get
            {
                return this._multiPointMixAspirateYAxisOffsetVal;
            }
            // Reference comparison and shared storage, as for the X aspirate offsets. Its length
            // is not checked against the X array or against multiPointMixCount.
            set
            {
                if (this._multiPointMixAspirateYAxisOffsetVal != value)
                {
                    this._multiPointMixAspirateYAxisOffsetVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateYAxisOffsetVal"));
                }
            }
        }

        //指定混液点
        public float[] multiPointMixDispenseXAxisOffsetVal
        {
            get
            {
                return this._multiPointMixDispenseXAxisOffsetVal;
            }
            // Same reference-based store. Element edits made after assignment are visible here
            // without any notification.
            set
            {
                if (this._multiPointMixDispenseXAxisOffsetVal != value)
                {
                    this._multiPointMixDispenseXAxisOffsetVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseXAxisOffsetVal"));
                }
            }
        }
        //指定混液点
        public float[] multiPointMixDispenseYAxisOffsetVal
        {
            get
            {
                return this._multiPointMixDispenseYAxisOffsetVal;
            }
            // Pairs with the X dispense offsets by position, but nothing checks that the two
            // arrays have the same length.
            set
            {
                if (this._multiPointMixDispenseYAxisOffsetVal != value)
                {
                    this._multiPointMixDispenseYAxisOffsetVal = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseYAxisOffsetVal"));
                }
            }
        }

        //指定吸液层深度
        public int[] multiPointMixAspiratePositionValue
        {
            get
            {
                return this._multiPointMixAspiratePositionValue;
            }
            // Assigns the reference with no inequality test. Because storing the same reference
            // again changes nothing, the result matches the other array setters: the event is
            // raised on every assignment.
            set
            {
                this._multiPointMixAspiratePositionValue = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspiratePositionValue"));
                }
            }
        }

        //指定吸液距离
        public float[] multiPointMixAspirateDistance
        {
            get
            {
                return this._multiPointMixAspirateDistance;
            }
            // A reference is stored and shared with the caller. A null assignment is accepted and
            // announced.
            set
            {
                if (this._multiPointMixAspirateDistance != value)
                {
                    this._multiPointMixAspirateDistance = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateDistance"));
                }
            }
        }

        //指定吸液速度
        public float[] multiPointMixAspirateSpeed
        {
            get
            {
                return this._multiPointMixAspirateSpeed;
            }
            // Same shared-reference behaviour. Changing an element in place raises no event.
            set
            {
                if (this._multiPointMixAspirateSpeed != value)
                {
                    this._multiPointMixAspirateSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateSpeed"));
                }
            }
        }

        //指定dispense层深度
        public int[] multiPointMixDispensePositionValue
        {
            get
            {
                return this._multiPointMixDispensePositionValue;
            }
            // An int array stored by reference after a reference comparison, then announced.
            set
            {
                if (this._multiPointMixDispensePositionValue != value)
                {
                    this._multiPointMixDispensePositionValue = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispensePositionValue"));
                }
            }
        }

        //指定Dispense距离
        public float[] multiPointMixDispenseDistance
        {
            get
            {
                return this._multiPointMixDispenseDistance;
            }
            // Stored by reference. Its length is independent of the other dispense arrays.
            set
            {
                if (this._multiPointMixDispenseDistance != value)
                {
                    this._multiPointMixDispenseDistance = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseDistance"));
                }
            }
        }

        //指定Dispense速度
        public float[] multiPointMixDispenseSpeed
        {
            get
            {
                return this._multiPointMixDispenseSpeed;
            }
            // Same pattern as the other per-point arrays: reference comparison, shared storage and
            // an event on every assignment.
            set
            {
                if (this._multiPointMixDispenseSpeed != value)
                {
                    this._multiPointMixDispenseSpeed = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseSpeed"));
                }
            }
        }

        //isCheckDispenseEmpty
        public bool isCheckDispenseEmpty
        {
            get
            {
                return this._isCheckDispenseEmpty;
            }
            // Starts at true because of the field initializer, even though the constructor does
            // not mention it. Assigning false stores false and raises the event.
            set
            {
                if (this._isCheckDispenseEmpty != value)
                {
                    this._isCheckDispenseEmpty = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckDispenseEmpty"));
                }
            }
        }

        //isCheckDispenseBlock
        public bool isCheckDispenseBlock
        {
            get
            {
                return this._isCheckDispenseBlock;
            }
            // Starts at true from both the field initializer and the constructor. Setting it
            // changes only this flag.
            set
            {
                if (this._isCheckDispenseBlock != value)
                {
                    this._isCheckDispenseBlock = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckDispenseBlock"));
                }
            }
        }

        //dispenseEmptyThreshhold
        public int dispenseEmptyThreshhold
        {
            get
            {
                return this._dispenseEmptyThreshhold;
            }
            // Starts at 0 because no initializer or constructor line sets it. The value is only
            // stored here; no comparison against it happens in this class.
            set
            {
                if (this._dispenseEmptyThreshhold != value)
                {
                    this._dispenseEmptyThreshhold = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseEmptyThreshhold"));
                }
            }
        }

        //dispenseBlockThreshhold
        public int dispenseBlockThreshhold
        {
            get
            {
                return this._dispenseBlockThreshhold;
            }
            // Also starts at 0. Nothing checks it against dispenseEmptyThreshhold, so the two
            // thresholds may be set in any order or relation.
            set
            {
                if (this._dispenseBlockThreshhold != value)
                {
                    this._dispenseBlockThreshhold = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseBlockThreshhold"));
                }
            }
        }
    }
}
