/*
 * Holds the parameter set for one motor-run controller job as a bindable object: per-axis station
 * coordinate arrays and offsets, controller axis and channel ids, Z heights, cutting modes,
 * delays, gaps and the lattice name. Every property is a backing field behind a getter and a
 * setter, and each setter first stores the value and then raises PropertyChanged with the
 * property's name, so any attached listener learns of every assignment. No setter validates ranges
 * or checks one property against another; values are kept exactly as given.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;

namespace DriverLib.Engine
{
    //  电机运行控制器参数
    public partial class ChoiceByArrayMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by every setter after its backing field is written. It fires on each assignment,
        /// even when the new value equals the old one, and is skipped when no handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //传入主轴视野下X轴各工位坐标数组，非偏移值
        private float[] _xAxisVal;
        /// <summary>
        /// The setter keeps the array reference itself, so editing elements of that array later
        /// changes what this property returns but raises no PropertyChanged; only assigning a new
        /// array (or null) notifies listeners.
        /// </summary>
        public float[] xAxisVal
        {
            get { return _xAxisVal; }
            set
            {
                _xAxisVal = value;
                if (PropertyChanged != null)
                {
                    // The name passed here is a literal string, so if the property is renamed this
                    // string must change with it, or listeners will be told about a property that
                    // no longer exists.
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }
        //传入X轴的偏移值（此处不是加工时的偏移值，为了隔离效果，作者还预先设计了停止位之前的偏移值）
        private float _xAxisOffsetVal;
        /// <summary>
        /// A single offset kept apart from the xAxisVal coordinates; nothing in this class adds the
        /// two together.
        /// </summary>
        public float xAxisOffsetVal
        {
            get { return _xAxisOffsetVal; }
            set
            {
                _xAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisOffsetVal"));
                }
            }
        }

        //传入辅轴视野下Y轴各工位坐标数组，非偏移值
        private float[] _yAxisVal;
        /// <summary>
        /// Same reference behaviour as xAxisVal: element edits are shared with whoever supplied the
        /// array and are not announced.
        /// </summary>
        public float[] yAxisVal
        {
            get { return _yAxisVal; }
            set
            {
                _yAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }
        //传入Y轴的偏移值（此处不是加工时的偏移值，为了隔离效果，作者还预先设计了停止位之前的偏移值）
        private float _yAxisOffsetVal;
        /// <summary>
        /// Paired with yAxisVal the way xAxisOffsetVal is paired with xAxisVal, and stored with no
        /// sign or range check.
        /// </summary>
        public float yAxisOffsetVal
        {
            get { return _yAxisOffsetVal; }
            set
            {
                _yAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisOffsetVal"));
                }
            }
        }

        //传入运动控制器轴号
        private int _armId;
        public  int armId
        {
            set
            {
                _armId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }

            }
            get { return _armId; }

        }

        //传入X轴通道数量，默认为1
        private int _channelCount;
        /// <summary>
        /// Starts at 0 until assigned, and nothing here ties it to the length of channelId, so
        /// callers must keep the count and the array in agreement.
        /// </summary>
        public  int channelCount
        {
            set
            {
                _channelCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
            get { return _channelCount; }
        }

        //传入X轴通道在运动控制器中的通道好数组，默认为1，如果 channelCount  = 1，必须传 1个 int[] 数据
        private int[] _channelId;
        /// <summary>
        /// The array reference is stored as given; when channelCount is 1, the comment above
        /// expects exactly one element.
        /// </summary>
        public  int[] channelId {
            get { return _channelId; }
            set{
                _channelId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }

        //传入运动控制器时使用的 plane ，设置Z轴z时使用的 channel，应和 zAxisVal 数组相匹配
        private float[] _zAxisVal ;
        /// <summary>
        /// The class does not check that this array's length matches the channel data it is meant
        /// to pair with.
        /// </summary>
        public  float[] zAxisVal {
            set
            {
                _zAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
            get { return _zAxisVal; }
        }

        //传入处理模式，有1、2两个值可选，1为传统扫描模式，2为新的去履带刀
        int _choiceMode;
        /// <summary>
        /// Stored without checking that it is 1 or 2; an instance that was never assigned reports
        /// 0.
        /// </summary>
        public  int choiceMode {
            set
            {
                _choiceMode = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("choiceMode"));
                }
            }
            get { return _choiceMode; }
        }

        /// <summary>
    /// 基础的Z轴高度，作为匹配X的基础参数，此项很关键
    /// </summary>
        private float _basezAxisVal;
        public  float basezAxisVal {
            get { return _basezAxisVal; }
            set{
                _basezAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }


        //传入确定好的 Z 轴文件对应的压下时延速度
        private int _choiceAfterDelay;
        /// <summary>
        /// A plain int delay that reads 0 until a caller sets it.
        /// </summary>
        public  int choiceAfterDelay { set{
                _choiceAfterDelay = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("choiceAfterDelay"));
                }
            } get { return _choiceAfterDelay; } }

        //传入是否启用超声                值为 1、0 对应 true，false
        private bool _enableSupersonic = true;
        /// <summary>
        /// Unlike the other fields, this one starts as true, so a fresh instance has ultrasound
        /// enabled until it is set to false.
        /// </summary>
        public  bool enableSupersonic
        {
            get { return _enableSupersonic; }
            set{
                _enableSupersonic = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("enableSupersonic"));
                }
            }
        }

        //刀当前长度，后续需要根据这个参数作换算工程的逻辑处理，才能获取精确的 Z 轴压刀深度
        private float _currentLengthOfTip = 0f;
        /// <summary>
        /// Defaults to 0f; the conversion into an exact Z press depth is not done in this class.
        /// </summary>
        public  float currentLengthOfTip
        {
            get { return _currentLengthOfTip; }
            set{
                _currentLengthOfTip = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip"));
                }
            }
        }

        //根据切割路径规划的中心点坐标
        private string _centerPointVal = "";
        /// <summary>
        /// Initialised to an empty string rather than null, so a fresh instance returns "" here;
        /// assigning null is still accepted by the setter.
        /// </summary>
        public string centerPointVal
        {
            get { return _centerPointVal; }
            set{
                _centerPointVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("centerPointVal"));
                }
            }
        }

        //晶格之间X方向留空区间的距离
        private float _xLengthOfGap = 0f;
        /// <summary>
        /// The X and Y gap widths are independent floats, both 0f by default, with no relation
        /// enforced between them.
        /// </summary>
        public  float xLengthOfGap {
            get { return _xLengthOfGap; }
            set{
                _xLengthOfGap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xLengthOfGap"));
                }
            }
        }

        //晶格之间Y方向留空区间的距离
        private float _yLengthOfGap = 0f;
        public  float yLengthOfGap {
            get { return _yLengthOfGap; }
            set{
                _yLengthOfGap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yLengthOfGap"));
                }
            }
        }


        //单点切割等待刀具散热时间，如果速度快，temp值不高的可以设为0，温度传感器值高的可以 > 0
        private int _choiceTimeOnSameplace;
        /// <summary>
        /// Zero means no wait at a single cut point, per the comment above; negative values are not
        /// rejected.
        /// </summary>
        public  int choiceTimeOnSameplace { get { return _choiceTimeOnSameplace; } set{
                _choiceTimeOnSameplace = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("choiceTimeOnSameplace"));
                }
            } }

        //切割路径设置的行间距
        private float _yChannelGapVal;
        /// <summary>
        /// A single uniform row spacing; yChannelUnequalGapVal holds the per-row alternative, and
        /// this class stores both without choosing between them.
        /// </summary>
        public  float yChannelGapVal {
            get { return _yChannelGapVal; }
            set{
                _yChannelGapVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yChannelGapVal"));
                }
            }
        }

        //刀刃压下基础的Z轴深度，不含补偿
        private float _zPressDownVal = 0f;
        /// <summary>
        /// Base press depth without compensation, 0f by default; it is not combined here with
        /// basezAxisVal or currentLengthOfTip.
        /// </summary>
        public  float zPressDownVal {
            set
            {
                _zPressDownVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zPressDownVal"));
                }
            }
            get { return _zPressDownVal; }
        }

        //晶格唯一表示名称，根据硬盘中的路径进行匹配，传入的晶格名称
        private string _latticeName;
        /// <summary>
        /// Null until assigned; per the comment above, it is the key matched against paths on disk.
        /// </summary>
        public  string latticeName { get { return _latticeName; }
            set{
                _latticeName = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("latticeName"));
                }
            } }

        //行间隔trigger点切割的模式， 0 为使用群组交替均匀的方式，  1 使用最均分的方式，将所有点都均分处理，Y数值不同时可以判断，
        // 2 强制均分， Y数值相等时也可以判断， 将最左行的替换为最右行的，再不合理情况下仍然会被 vector vert 紊乱， 
        // 3 无需判断自动均分，在选择 2 处理不合理时可以使用，实现原理是 偏移 trigger点（战术性偏移）， 未经验证    
        // 4 强制指定的单行或首尾指定的多行，被认为调整某些点，可以处理超声与常规切割，点数量不一致时的 Y 向一点，或首末两个点，利用此项需有其他技术搭配
        // 5 强制为 指定行顺序的序列，组群的情况下，此项不生效
        private int _choiceActionMode;
        /// <summary>
        /// The documented values run from 0 to 5, but the setter stores any int; an unset instance
        /// reads 0, which is the group-alternating mode.
        /// </summary>
        public  int choiceActionMode { 
            get { return _choiceActionMode; }
            set{
                _choiceActionMode = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("choiceActionMode"));
                }
            }
               }

        //不等行间隔点切割，自定义行距离，设定间隔数值准则：宏观为 1/4 区域划定，内细密，外稀疏；
        // 或 1/3 区域划定，内细密，外稀疏，后续需要根据trigger点差距调优整定，最终目的：避免同一轨迹处理的危险的交错引起缺齿缺口等瑕疵；
        // 例如，有32行，按照 上文所加值 8或者11 行作为区隔
        private float[] _yChannelUnequalGapVal;
        /// <summary>
        /// For example, with 32 rows the comment suggests boundaries at 8 or 11 rows; the array is
        /// stored by reference, and its length is not checked against any row count.
        /// </summary>
        public  float[] yChannelUnequalGapVal {
            get { return _yChannelUnequalGapVal; }
            set{
                _yChannelUnequalGapVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yChannelUnequalGapVal"));
                }
            }
        }
    }
}
