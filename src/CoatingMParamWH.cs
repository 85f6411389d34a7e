/*
 * Holds one set of coating-motion parameters as bindable properties: X and Y positions,
 * per-channel Z values, arm and channel identifiers, shape, range, speed, tip dimensions, gap
 * spacing and a lattice name. Each public property wraps a private backing field, and its setter
 * writes the field and then raises PropertyChanged with that property's own name, so bound views
 * or other listeners can refresh. No setter validates input, compares against the old value, or
 * links one property to another. The event therefore fires on every assignment, and the caller
 * must keep related values consistent.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    public partial class CoatingMParamWH : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by every setter after the backing field is written, so a handler that reads the
        /// property back sees the new value. It stays null until someone subscribes, which is why
        /// each setter checks it before invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private float XAxisVal;
        /// <summary>
        /// x轴数值
        /// </summary>
        public float xAxisVal
        {
            get { return XAxisVal; }
            // The setter has no equality check. Assigning 12.5f to xAxisVal twice raises two
            // notifications, each with PropertyName "xAxisVal".
            set
            {
                XAxisVal = value;
                if (PropertyChanged != null)
                {
                    // The literal must match the public property name exactly, including its
                    // lower-case first letter. Data binding matches on this string, so renaming
                    // the property without changing the literal silently stops updates.
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }
        private float YAxisVal;
        /// <summary>
        /// Y轴数值
        /// </summary>
        public float yAxisVal
        {
            get { return YAxisVal; }
            set
            {
                YAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }
        private int ArmId;
        /// <summary>
        /// 臂ID
        /// </summary>
        public int armId
        {
            get { return ArmId; }
            set
            {
                ArmId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }
        /// <summary>
        /// The count is stored on its own and is not derived from channelId. Assigning one does not
        /// update the other, so callers must keep the count equal to the array length themselves.
        /// </summary>
        private int ChannelCount;
        /// <summary>
        /// 臂通道数量
        /// </summary>
        public int channelCount
        {
            get { return ChannelCount; }
            set
            {
                ChannelCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
        }
        private int[] ChannelId;
        /// <summary>
        /// 臂通道ID
        /// </summary>
        public int[] channelId
        {
            // The getter returns the stored array itself. Changing its elements in place raises no
            // notification, because only assigning a new array through the setter does.
            get { return ChannelId; }
            set
            {
                // The caller's array reference is stored as given, with no null check and no copy.
                // Later changes the caller makes to that array are therefore visible through this
                // property.
                ChannelId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }
        /// <summary>
        /// Same reference semantics as channelId. Only replacing the whole array notifies
        /// listeners, and editing single entries does not.
        /// </summary>
        private float[] ZAxisVal;
        /// <summary>
        /// z轴数值
        /// </summary>
        public float[] zAxisVal
        {
            get { return ZAxisVal; }
            set
            {
                ZAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }
        /// <summary>
        /// A single float offset, separate from the zAxisOffsetCount integer below. Neither setter
        /// reads or adjusts the other.
        /// </summary>
        private float ZAxisOffsetVal;
        public float zAxisOffsetVal
        {
            get { return ZAxisOffsetVal; }
            set
            {
                ZAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisOffsetVal"));
                }
            }

        }
        private int ZAxisOffsetCount;
        /// <summary>
        /// z轴偏置数量
        /// </summary>
        public int zAxisOffsetCount
        {
            get { return ZAxisOffsetCount; }
            set
            {
                ZAxisOffsetCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisOffsetCount"));
                }
            }

        }
        /// <summary>
        /// Another array stored and returned by reference. Nothing here ties its length to
        /// channelCount or to the length of zAxisVal.
        /// </summary>
        private float[] ZChAxisVal;
        /// <summary>
        /// 臂上相应hannel各个Z轴数值
        /// </summary>
        public float[] zChAxisVal
        {
            get { return ZChAxisVal; }
            set
            {
                ZChAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zChAxisVal"));
                }
            }
        }
        /// <summary>
        /// Stored as a plain int with no range check, so the class accepts any value. The meaning
        /// of each number is decided by the code that reads it.
        /// </summary>
        private int CoatingShape;
        /// <summary>
        /// 涂布形状
        /// </summary>
        public int coatingShape
        {
            get { return CoatingShape; }
            set
            {
                CoatingShape = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingShape"));
                }
            }
        }

        private float RangeVal;
        /// <summary>
        /// 涂布范围
        /// </summary>
        public float rangeVal
        {
            get { return RangeVal; }
            set
            {
                RangeVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("rangeVal"));
                }
            }
        }
        /// <summary>
        /// 基底Z轴数值
        /// </summary>
        private float BasezAxisVal;
        /// <summary>
        /// Notifies under "basezAxisVal", which differs from basezChAxisVal below only by "Ch".
        /// Listeners must compare the exact string to tell the two apart.
        /// </summary>
        public float basezAxisVal
        {
            get { return BasezAxisVal; }
            set
            {
                BasezAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }

        }
        private float BaseZChAxisVal;
        /// <summary>
        /// 基底点的臂
        /// </summary>
        public float basezChAxisVal
        {
            // Despite its summary, this is a single float, handled the same way as the other
            // scalar Z values.
            get { return BaseZChAxisVal; }
            set
            {
                BaseZChAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezChAxisVal"));
                }
            }
        }
        /// <summary>
        /// 涂布速度
        /// </summary>
        private float CoatingVelocity;
        /// <summary>
        /// The backing field is named CoatingVelocity, but the event name is the public name
        /// "coatingSpeed", which is what bindings see.
        /// </summary>
        public float coatingSpeed
        {
            get { return CoatingVelocity; }
            set
            {
                CoatingVelocity = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingSpeed"));
                }
            }
        }
        /// <summary>
        /// 是否首次进入超音速区域
        /// </summary>
        private bool IsFirstSupersonic = false;
        /// <summary>
        /// The backing field starts false, so a new instance reports false until something sets it.
        /// It is stored independently of enableSupersonic, and setting one never changes the other.
        /// </summary>
        public bool isFirstSupersonic
        {
            get { return IsFirstSupersonic; }
            set
            {
                IsFirstSupersonic = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isFirstSupersonic"));
                }
            }
        }
        /// <summary>
        /// 是否进入超音速区域
        /// </summary>
        private bool EnableSupersonic;
        /// <summary>
        /// The field has no initializer and so takes the bool default of false. Like every other
        /// flag here, nothing resets it automatically.
        /// </summary>
        public bool enableSupersonic
        {
            get { return EnableSupersonic; }
            set
            {
                EnableSupersonic = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("enableSupersonic"));
                }
            }
        }

        private float CurrentLengthOfTip;
        /// <summary>
        /// 涂布头的长度
        /// </summary>
        public float currentLengthOfTip
        {
            get { return CurrentLengthOfTip; }
            set
            {
                CurrentLengthOfTip = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip"));
                }
            }
        }

        /// <summary>
        /// 涂布的中心点
        /// </summary>
        private string CenterPointVal;
        /// <summary>
        /// The center point is kept as an unparsed string. Any coordinate format is defined by
        /// whoever writes and reads it, and this setter accepts null or any text.
        /// </summary>
        public string centerPointVal
        {
            get { return CenterPointVal; }
            set
            {
                CenterPointVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("centerPointVal"));
                }
            }
        }
        /// <summary>
        /// 涂布头出胶量
        /// </summary>
        private float CoatingTipsOutWidth;
        /// <summary>
        /// The out value and the in value below are separate fields with no relation enforced
        /// between them.
        /// </summary>
        public float coatingTipsOutWidth
        {
            get { return CoatingTipsOutWidth; }
            set
            {
                CoatingTipsOutWidth = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingTipsOutWidth"));
                }
            }
        }

        /// <summary>
        /// 涂布头进胶量
        /// </summary>
        private float CoatingTipsInWidth;
        public float coatingTipsInWidth
        {
            get { return CoatingTipsInWidth; }
            set
            {
                CoatingTipsInWidth = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("coatingTipsInWidth"));
                }
            }
        }
        /// <summary>
        /// x方向间距
        /// </summary>
        private float XLengthOfGap = 0f;
        /// <summary>
        /// Starts at 0f, so an instance whose gaps are never set reports zero spacing in X. The
        /// same applies to yLengthOfGap.
        /// </summary>
        public float xLengthOfGap
        {
            get { return XLengthOfGap; }
            set
            {
                XLengthOfGap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xLengthOfGap"));
                }
            }
        }
        /// <summary>
        /// y方向间距
        /// </summary>
        private float YLengthOfGap = 0f;
        public float yLengthOfGap
        {
            get { return YLengthOfGap; }
            set
            {
                YLengthOfGap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yLengthOfGap"));
                }
            }
        }
        /// <summary>
        /// 显影点阵名称
        /// </summary>
        private string LatticeName = "";
        /// <summary>
        /// The backing field is initialised, so reading this property before any assignment does
        /// not return null. A caller can still set it to null, because the setter performs no
        /// check.
        /// </summary>
        public string latticeName
        {
            get { return LatticeName; }
            set
            {
                LatticeName = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("latticeName"));
                }
            }
        }
    }
}
