/*
 * Holds the parameters for the step that unloads from a base: base origin X/Y, arm ID, channel
 * count and IDs, per-channel Z values, base surface Z, channel spacing, and an optional pull with
 * X/Y/Z offsets. Each value sits in a private field behind a public property. Every setter stores
 * the new value first and then raises PropertyChanged with the property's name, so bound listeners
 * always read the updated value. Setters do no validation or equality check, so assigning an
 * unchanged value still raises the event.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    public partial class UnloadTipsMParamSH : INotifyPropertyChanged
    {
        #region 玻璃板脱离基座过程(m_eProcUnloadTo_Seg_UnloadAxisAction)

        //基座数据
        private float _xAxisVal = 0.0f; //原点坐标X
        private float _yAxisVal = 0.0f; //原点坐标Y
        /// <summary>
        /// Defaults to arm 1 until a caller assigns another ID.
        /// </summary>
        private int _armId = 1; //profile下面的机械手ID
        private int _channelCount = 2; //通道数 
        /// <summary>
        /// Defaults to four IDs while channelCount defaults to 2; nothing in this class ties the
        /// array length to channelCount.
        /// </summary>
        private int[] _channelId = { 1, 2, 3, 4 };  //通道ID
        /// <summary>
        /// Defaults to a one-element array, so with the default of two channels only index 0
        /// exists.
        /// </summary>
        private float[] _zAxisVal = {0.0f}; //通道吸盘坐标Z
        private float _basezAxisVal = 0.0f; //基座表面Z值
        private float _yChannelGapVal = 0.0f; //通道相邻间距
        /// <summary>
        /// Starts as null, so any reader must check for null before indexing it.
        /// </summary>
        private float[] _yChannelUnequalGapVal = null; //通道相邻间距,不相同的情况

        //设置拔盘数据
        private bool _isPullTip = false; //是否执行拔盘

        /// <summary>
        /// These three offsets sit beside the isPullTip flag; nothing in this class reads them.
        /// </summary>
        private float _pull_offset_x = 0.0f;            //X偏移
        private float _pull_offset_y = 0.0f;            //Y偏移
        private float _pull_offset_z = 0.0f;             //Z偏移

        public float xAxisVal
        {
            get => _xAxisVal;
            set
            {
                _xAxisVal = value;
                // The string passed here must match the property name exactly, because a mismatch
                // leaves bindings on xAxisVal without notification.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("xAxisVal"));
            }
        }

        public float yAxisVal
        {
            get => _yAxisVal;
            set
            {
                _yAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("yAxisVal"));
            }
        }

        public int armId
        {
            get => _armId;
            set
            {
                _armId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("armId"));
            }
        }

        public int channelCount
        {
            get => _channelCount;
            set
            {
                _channelCount = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("channelCount"));
            }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so changing an element through it leaves
        /// the field altered without raising PropertyChanged; only assigning a new array notifies.
        /// </summary>
        public int[] channelId
        {
            get => _channelId;
            set
            {
                _channelId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("channelId"));
            }
        }

        public float[] zAxisVal
        {
            get => _zAxisVal;
            set
            {
                _zAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("zAxisVal"));
            }
        }

        public float basezAxisVal
        {
            get => _basezAxisVal;
            set
            {
                _basezAxisVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("basezAxisVal"));
            }
        }

        public float yChannelGapVal
        {
            get => _yChannelGapVal;
            set
            {
                _yChannelGapVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("yChannelGapVal"));
            }
        }

        /// <summary>
        /// Same as the other array properties: assigning null or a new array notifies, but changing
        /// elements in place does not.
        /// </summary>
        public float[] yChannelUnequalGapVal
        {
            get => _yChannelUnequalGapVal;
            set
            {
                _yChannelUnequalGapVal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("yChannelUnequalGapVal"));
            }
        }

        public bool isPullTip
        {
            get => _isPullTip;
            set
            {
                _isPullTip = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isPullTip"));
            }
        }

        public float pull_offset_x
        {
            get => _pull_offset_x;
            set
            {
                _pull_offset_x = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("pull_offset_x"));
            }
        }

        public float pull_offset_y
        {
            get => _pull_offset_y;
            set
            {
                _pull_offset_y = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("pull_offset_y"));
            }
        }

        public float pull_offset_z
        {
            get => _pull_offset_z;
            set
            {
                _pull_offset_z = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("pull_offset_z"));
            }
        }
        /// <summary>
        /// The event stays null until someone subscribes, and the setters' ?.Invoke then only
        /// stores the value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
