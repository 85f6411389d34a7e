/*
 * Holds one coating head's settings: axis positions, arm and channel numbers, shape, speed, tip
 * extension, ultrasonic flags and a few spare fields, so a bound view can show and edit them. Each
 * public property wraps a private backing field, and its setter stores the new value and then
 * raises PropertyChanged with the property's own name as a literal string. There is no validation
 * or equality check, so any float, int, bool or string is accepted and each assignment notifies
 * listeners. The constructor sets the fields directly, giving the string fields non-null starting
 * values.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace DriverLib.Engine
{
    /// <summary>
    /// 涂布头参数类，用于存储涂布头的各种参数，并实现了INotifyPropertyChanged接口，以便在属性值发生变化时通知UI更新。
    /// </summary>

    public partial class CoatingMParam : INotifyPropertyChanged
    {
        //property changed事件
        public event PropertyChangedEventHandler PropertyChanged;

        // X轴值
        private float _xAxisVal;
        /// <summary>
        /// The getter returns the backing field unchanged; the setter follows the same
        /// store-then-notify pattern used by every property below.
        /// </summary>
        public float xAxisVal
        {
            get
            {
                return _xAxisVal;
            }
            set
            {
                // The field is written before the event fires, so a handler that reads xAxisVal
                // during the notification already sees the new value.
                _xAxisVal = value;
                // PropertyChanged is null while nothing has subscribed, and invoking it then would
                // throw a NullReferenceException; the check skips notification instead.
                if (PropertyChanged != null)
                {
                    // The name string must match the property name exactly, because bindings look
                    // properties up by this text; renaming the property without changing the
                    // string would stop that property's updates from reaching the view.
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }
        // 喷涂头Y轴值
        private float _yAxisVal;
        /// <summary>
        /// Same pattern as xAxisVal; setting the same value twice still raises two notifications,
        /// since nothing compares old and new values.
        /// </summary>
        public float yAxisVal
        {
            get
            {
                return _yAxisVal;
            }
            set
            {
                _yAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }
        // 涂布机械手编号
        private int _armId;
        /// <summary>
        /// An int identifier with no range check, so zero or negative numbers are stored as given.
        /// </summary>
        public int armId
        {
            get
            {
                return _armId;
            }
            set
            {
                _armId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }
        // 涂布头编号
        private int _channelId;
        /// <summary>
        /// Stored and announced like armId; the two numbers are independent and nothing here checks
        /// that they fit together.
        /// </summary>
        public int channelId
        {
            get
            {
                return _channelId;
            }
            set
            {
                _channelId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }
        // Z轴值
        private float _zAxisVal;
        public float zAxisVal
        {
            get
            {
                return _zAxisVal;
            }
            set
            {
                _zAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }
        // Z轴出入片Offset
        private float _zAxisOffsetVal;
        /// <summary>
        /// A plain float; nothing here combines it with zAxisVal or zAxisOffsetCount, so any
        /// arithmetic between them happens in the code that reads them.
        /// </summary>
        public float zAxisOffsetVal
        {
            get
            {
                return _zAxisOffsetVal;
            }
            set
            {
                _zAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisOffsetVal"));
                }
            }
        }
        // Z轴出入片Offset喷涂头数量取值
        private int _zAxisOffsetCount;
        /// <summary>
        /// An int count with no lower bound, so zero or negative values pass through unchanged.
        /// </summary>
        public int zAxisOffsetCount
        {
            get
            {
                return _zAxisOffsetCount;
            }
            set
            {
                _zAxisOffsetCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisOffsetCount"));
                }
            }
        }
        // 超声吸嘴Z轴值
        private float _zChAxisVal;
        /// <summary>
        /// Kept separately from zAxisVal and basezChAxisVal; each has its own field and its own
        /// notification name.
        /// </summary>
        public float zChAxisVal
        {
            get
            {
                return _zChAxisVal;
            }
            set
            {
                _zChAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zChAxisVal"));
                }
            }
        }
        // 涂布形状
        private int _coatingShape;
        /// <summary>
        /// The shape is kept as a raw int, so any integer is accepted and it is up to readers to
        /// interpret it.
        /// </summary>
        public int coatingShape
        {
            get
            {
                return _coatingShape;
            }
            set
            {
                _coatingShape = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingShape"));
                }
            }
        }
        // 范围值
        private float _rangeVal;
        /// <summary>
        /// Float accepted as given, including negative values or NaN, since the setter does no
        /// checking.
        /// </summary>
        public float rangeVal
        {
            get
            {
                return _rangeVal;
            }
            set
            {
                _rangeVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("rangeVal"));
                }
            }
        }
        // 拔片高度
        private float _basezAxisVal;
        /// <summary>
        /// Kept apart from zAxisVal; changing one raises no notification for the other.
        /// </summary>
        public float basezAxisVal
        {
            get
            {
                return _basezAxisVal;
            }
            set
            {
                _basezAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }
        // 涂布姿态固定值
        private float _basezChAxisVal;
        /// <summary>
        /// Despite the fixed-value wording in its comment, this is an ordinary settable property
        /// that raises a notification on every write.
        /// </summary>
        public float basezChAxisVal
        {
            get
            {
                return _basezChAxisVal;
            }
            set
            {
                _basezChAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezChAxisVal"));
                }
            }
        }
        // 涂布速度
        private float _coatingSpeed;
        /// <summary>
        /// No minimum is enforced, so a speed of zero or below is stored like any other value.
        /// </summary>
        public float coatingSpeed
        {
            get
            {
                return _coatingSpeed;
            }
            set
            {
                _coatingSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingSpeed"));
                }
            }
        }
        // 涂布区域外枪头伸出量
        private float _coatingTipsOutWidth;
        public float coatingTipsOutWidth
        {
            get
            {
                return _coatingTipsOutWidth;
            }
            set
            {
                _coatingTipsOutWidth = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingTipsOutWidth"));
                }
            }
        }
        // 涂布区域内枪头伸出量
        private float _coatingTipsInWidth;
        /// <summary>
        /// The inside-area extension is a separate field from coatingTipsOutWidth; setting one
        /// leaves the other unchanged.
        /// </summary>
        public float coatingTipsInWidth
        {
            get
            {
                return _coatingTipsInWidth;
            }
            set
            {
                _coatingTipsInWidth = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingTipsInWidth"));
                }
            }
        }
        // 是否首次打开超声波设备
        private bool _isFirstSupersonic;
        /// <summary>
        /// Starts false from the constructor and changes only when something assigns the property.
        /// </summary>
        public bool isFirstSupersonic
        {
            get
            {
                return _isFirstSupersonic;
            }
            set
            {
                _isFirstSupersonic = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isFirstSupersonic"));
                }
            }
        }
        // 超声波开关状态
        private bool _enableSupersonic;
        /// <summary>
        /// A bool flag that is notified like the other properties, so a bound toggle tracks it.
        /// </summary>
        public bool enableSupersonic
        {
            get
            {
                return _enableSupersonic;
            }
            set
            {
                _enableSupersonic = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("enableSupersonic"));
                }
            }
        }

        // 预留字段
        private float _currentLengthOfTip;//当前枪头长度
        /// <summary>
        /// Not set in the constructor, so it starts at the float default of 0.
        /// </summary>
        public float currentLengthOfTip
        {
            get
            {
                return _currentLengthOfTip;
            }
            set
            {
                _currentLengthOfTip = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip"));
                }
            }
        }
        private string _centerPointVal; //中心点
        /// <summary>
        /// The centre point is held as text, not numbers; the constructor starts it at "0", so it
        /// is not null before the first assignment.
        /// </summary>
        public string centerPointVal
        {
            get
            {
                return _centerPointVal;
            }
            set
            {
                _centerPointVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("centerPointVal"));
                }
            }
        }
        private float _xLengthOfGap;
        /// <summary>
        /// Starts at 0 from the constructor and is stored as given, so negative gaps are not
        /// rejected.
        /// </summary>
        public float xLengthOfGap
        {
            get
            {
                return _xLengthOfGap;
            }
            set
            {
                _xLengthOfGap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xLengthOfGap"));
                }
            }
        }
        private float _yLengthOfGap;
        /// <summary>
        /// Counterpart of xLengthOfGap with its own field and notification name; the two are not
        /// kept in step.
        /// </summary>
        public float yLengthOfGap
        {
            get
            {
                return _yLengthOfGap;
            }
            set
            {
                _yLengthOfGap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yLengthOfGap"));
                }
            }
        }
        private string _latticeName;//图形名称
        /// <summary>
        /// The constructor starts this at an empty string, so callers reading it before any
        /// assignment get empty text, not null.
        /// </summary>
        public string latticeName
        {
            get
            {
                return _latticeName;
            }
            set
            {
                _latticeName = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("latticeName"));
                }
            }
        }

        /// <summary>
        /// Fills the backing fields directly, not through the setters, so building the object
        /// raises no PropertyChanged events; any property not set here keeps the type default of 0
        /// or false.
        /// </summary>
        public CoatingMParam()
        {
            _isFirstSupersonic = false;
            // Stored as the string "0", matching the text type of centerPointVal.
            _centerPointVal = "0";
            _xLengthOfGap = 0.0f;
            _yLengthOfGap = 0.0f;
            _latticeName = "";
        }
    }
}
