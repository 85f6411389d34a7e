/*
 * Holds the settings for one dispense step as a set of mutable properties that a caller fills in
 * and that listeners, such as a data-bound view, can watch. Most setters store the new value first
 * and then raise PropertyChanged with the property's name, so every assignment is announced, even
 * one that repeats the current value. The mix aspirate and dispense text, value, distance and
 * speed properties only store what they are given and raise nothing. No setter checks a range, and
 * nothing ties the counts, flags and arrays to one another, so keeping them consistent is up to
 * whoever sets them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class DispenseMParamWH : INotifyPropertyChanged
    {
        /// <summary>
        /// 组属性改变通知事件  广播出去，所有的监听者将都会收到通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// x轴向
        /// </summary>
        private float _xAxisVal;

        /// <summary>
        /// The setter stores first and notifies afterwards, so a handler that reads xAxisVal inside
        /// PropertyChanged already sees the new value. The string passed in the event args must
        /// match the property name exactly, since bindings look the property up by that text;
        /// renaming the property without changing the string leaves listeners waiting for a name
        /// that is never sent.
        /// </summary>
        public float xAxisVal
        {
            get { return _xAxisVal; }
            set
            {
                this._xAxisVal = value;
                // With no subscribers the setter only stores the value. With subscribers, each
                // assignment raises the event, including one that writes the same value again, so
                // listeners can receive repeated notifications for an unchanged value.
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }

        /// <summary>
        /// y轴向
        /// </summary>
        private float _yAxisVal;

        /// <summary>
        /// Uses the same store-then-notify order as xAxisVal and raises "yAxisVal". There is no
        /// bounds check, so any float, including a negative number or NaN, is kept as given.
        /// </summary>
        public float yAxisVal
        {
            get { return _yAxisVal; }
            set
            {
                this._yAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }

        /// <summary>
        /// 机械臂选择
        /// </summary>
        private int _armId;

        /// <summary>
        /// armId is a plain int with no validation. Zero is both the default and an accepted value,
        /// so reading this property cannot tell an object that was never set from one explicitly
        /// set to 0.
        /// </summary>
        public int armId
        {
            get { return _armId; }
            set
            {
                this._armId = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }

        /// <summary>
        /// 通道选择数目
        /// </summary>
        private int _channelCount;

        /// <summary>
        /// channelCount is independent of the arrays below. Setting it does not resize channelId,
        /// zAxisVal or pAxisVal, and replacing those arrays does not update it. For example,
        /// channelCount = 2 together with a channelId of length 4 is accepted unchanged.
        /// </summary>
        public int channelCount
        {
            get { return _channelCount; }
            set
            {
                this._channelCount = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
        }

        /// <summary>
        /// 通道Idx
        /// </summary>
        private int[] _channelId;

        /// <summary>
        /// The setter keeps the caller's array reference rather than a copy. Later writes to its
        /// elements by the caller therefore change what this object returns. Those element writes
        /// raise no PropertyChanged; only assigning a whole new array notifies. The value is null
        /// until first set.
        /// </summary>
        public int[] channelId
        {
            get { return _channelId; }
            set
            {
                this._channelId = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }

        /// <summary>
        /// z轴向吸液
        /// </summary>
        private float[] _zAxisVal;

        /// <summary>
        /// Follows the same rules as channelId: it is null until assigned, stored without copying,
        /// and announced only when the whole array is replaced. Its length is not checked against
        /// channelCount or channelId.
        /// </summary>
        public float[] zAxisVal
        {
            get { return _zAxisVal; }
            set
            {
                this._zAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }

        /// <summary>
        /// 大注射器位置
        /// </summary>
        private float[] _pAxisVal;

        /// <summary>
        /// This is also an array kept by reference with no length check. Editing pAxisVal[i] in
        /// place raises nothing, so a listener that needs per-element changes has to be told some
        /// other way.
        /// </summary>
        public float[] pAxisVal
        {
            get { return _pAxisVal; }
            set
            {
                this._pAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("pAxisVal"));
                }
            }
        }

        /// <summary>
        /// 使能 加样结束后吸干
        /// </summary>
        private bool _enableVolumeToNull;

        /// <summary>
        /// Defaults to false. The flag is only stored and announced here; it has no effect on any
        /// other property of this object.
        /// </summary>
        public bool enableVolumeToNull
        {
            get { return _enableVolumeToNull; }
            set
            {
                this._enableVolumeToNull = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("enableVolumeToNull"));
                }
            }
        }

        /// <summary>
        /// 是否取反应液
        /// </summary>
        private bool _isSurvey;

        /// <summary>
        /// Defaults to false. Setting it neither clears nor requires surveyInitzVal, because the
        /// two values are stored independently.
        /// </summary>
        public bool isSurvey
        {
            get { return _isSurvey; }
            set
            {
                this._isSurvey = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("isSurvey"));
                }
            }
        }

        /// <summary>
        /// 探寻起始位置
        /// </summary>
        private float _surveyInitzVal;

        /// <summary>
        /// surveyInitzVal is kept whether or not isSurvey is true, so an old start height stays in
        /// place after isSurvey is turned off.
        /// </summary>
        public float surveyInitzVal
        {
            get { return _surveyInitzVal; }
            set
            {
                this._surveyInitzVal = value;
                if (PropertyChanged != null)
                {

                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyInitzVal"));
                }
            }
        }

        /// <summary>
        /// 使能混吸
        /// </summary>
        private bool _isMix;

        /// <summary>
        /// isMix does not gate the mix settings below. mixCount, mixzAxisVal, mixvolume and the mix
        /// position, distance and speed values all keep their values when isMix is false.
        /// </summary>
        public bool isMix
        {
            get { return _isMix; }
            set
            {
                this._isMix = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("isMix"));
                }
            }
        }

        /// <summary>
        /// 混吸次数
        /// </summary>
        private int _mixCount;

        /// <summary>
        /// Accepted without a range check, so a count of zero or a negative count is stored as
        /// given.
        /// </summary>
        public int mixCount
        {
            get { return _mixCount; }
            set
            {
                this._mixCount = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("mixCount"));
                }
            }
        }

        /// <summary>
        /// 混吸高度
        /// </summary>
        private float _mixzAxisVal;

        /// <summary>
        /// Stored and announced like the other mix fields. It stays 0 until set, and it is not
        /// compared with any other height in this object.
        /// </summary>
        public float mixzAxisVal
        {
            get { return _mixzAxisVal; }
            set
            {
                this._mixzAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("mixzAxisVal"));
                }
            }
        }

        /// <summary>
        /// 混吸体积
        /// </summary>
        private float _mixvolume;

        /// <summary>
        /// Stored without validation, so a negative or zero volume is accepted and announced like
        /// any other value.
        /// </summary>
        public float mixvolume
        {
            get { return _mixvolume; }
            set
            {
                this._mixvolume = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("mixvolume"));
                }
            }
        }

        /// <summary>
        /// 吸液状态
        /// </summary>
        private string _mixAspiratePositionText = "";

        /// <summary>
        /// Unlike the properties above, this setter raises no PropertyChanged. A view bound to
        /// mixAspiratePositionText is therefore not refreshed when code assigns it, and shows the
        /// new text only when it reads the property again. It starts as an empty string rather than
        /// null.
        /// </summary>
        public string mixAspiratePositionText
        {
            get { return _mixAspiratePositionText; }
            set
            {
                _mixAspiratePositionText = value;
            }
        }

        /// <summary>
        /// 吸液状态值
        /// </summary>
        private int _mixAspiratePositionValue = 0;

        /// <summary>
        /// Also silent on change. Nothing here links this int to mixAspiratePositionText, so
        /// setting one leaves the other as it was.
        /// </summary>
        public int mixAspiratePositionValue
        {
            get { return _mixAspiratePositionValue; }
            set
            {
                _mixAspiratePositionValue = value;
            }
        }

        /// <summary>
        /// 吸液距离
        /// </summary>
        private float _mixAspirateDistance = 0;

        /// <summary>
        /// A plain stored value with no notification; its default is 0.
        /// </summary>
        public float mixAspirateDistance
        {
            get { return _mixAspirateDistance; }
            set
            {
                _mixAspirateDistance = value;
            }
        }

        /// <summary>
        /// 吸液速度
        /// </summary>
        private float _mixAspirateSpeed = 100;

        /// <summary>
        /// Starts at 100 instead of 0, so an object that never sets this property still reports
        /// 100. The setter raises no event.
        /// </summary>
        public float mixAspirateSpeed
        {
            get { return _mixAspirateSpeed; }
            set
            {
                _mixAspirateSpeed = value;
            }
        }

        /// <summary>
        /// 排液状态
        /// </summary>
        private string _mixDispensePositionText = "";

        /// <summary>
        /// The dispense side mirrors the aspirate side: no notification, an empty string by
        /// default, and no tie to mixDispensePositionValue.
        /// </summary>
        public string mixDispensePositionText
        {
            get { return _mixDispensePositionText; }
            set
            {
                _mixDispensePositionText = value;
            }
        }

        /// <summary>
        /// 排液状态值
        /// </summary>
        private int _mixDispensePositionValue = 0;

        /// <summary>
        /// Silent on change and defaults to 0; it is independent of mixDispensePositionText.
        /// </summary>
        public int mixDispensePositionValue
        {
            get { return _mixDispensePositionValue; }
            set
            {
                _mixDispensePositionValue = value;
            }
        }


        /// <summary>
        /// 排液距离
        /// </summary>
        private float _mixDispenseDistance = 0;

        /// <summary>
        /// Stores the value with no event and no range check; its default is 0.
        /// </summary>
        public float mixDispenseDistance
        {
            get { return _mixDispenseDistance; }
            set
            {
                _mixDispenseDistance = value;
            }
        }

        /// <summary>
        /// 排液速度
        /// </summary>
        private float _mixDispenseSpeed = 100;

        /// <summary>
        /// Defaults to 100, like mixAspirateSpeed, and raises no event when changed.
        /// </summary>
        public float mixDispenseSpeed
        {
            get { return _mixDispenseSpeed; }
            set
            {
                _mixDispenseSpeed = value;
            }
        }

        /// <summary>
        /// 枪头内部体积
        /// </summary>
        private int _liquidVolumeType;

        /// <summary>
        /// An int with default 0 that is announced on each set. No range or mapping of its values
        /// is checked here.
        /// </summary>
        public int liquidVolumeType
        {
            get { return _liquidVolumeType; }
            set
            {
                this._liquidVolumeType = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("liquidVolumeType"));
                }
            }
        }

        /// <summary>
        /// 吐液速度
        /// </summary>
        private float _dispenseSpeed;

        /// <summary>
        /// Speed, acceleration and deceleration are three separate properties with no cross-check.
        /// A zero deceleration or a negative speed is stored and announced as given.
        /// </summary>
        public float dispenseSpeed
        {
            get { return _dispenseSpeed; }
            set
            {
                this._dispenseSpeed = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseSpeed"));
                }
            }
        }


        /// <summary>
        /// 吐液加速度
        /// </summary>
        private float _dispenseAcceleration;

        /// <summary>
        /// Defaults to 0 and is announced on every assignment, like the other dispense motion
        /// values.
        /// </summary>
        public float dispenseAcceleration
        {
            get { return _dispenseAcceleration; }
            set
            {
                this._dispenseAcceleration = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseAcceleration"));
                }
            }
        }


        /// <summary>
        /// 吐液减速度
        /// </summary>
        private float _dispenseDeceleration;

        /// <summary>
        /// Independent of dispenseAcceleration; nothing requires the two to match or keeps them
        /// within any range.
        /// </summary>
        public float dispenseDeceleration
        {
            get { return _dispenseDeceleration; }
            set
            {
                this._dispenseDeceleration = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseDeceleration"));
                }
            }
        }

        /// <summary>
        /// 吐液延迟 ms
        /// </summary>
        private int _dispenseDelay;

        /// <summary>
        /// The summary gives the unit as milliseconds. As an int it can hold up to 2147483647 ms,
        /// which is about 24.86 days, and negative values are not rejected.
        /// </summary>
        public int dispenseDelay
        {
            get { return _dispenseDelay; }
            set
            {
                this._dispenseDelay = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseDelay"));
                }
            }
        }

        /// <summary>
        /// 启用枪头预先吸入空气
        /// </summary>
        private bool _isBeforeAir;

        /// <summary>
        /// isBeforeAir does not clear beforeAirpAxisVal or beforeAirDelay; both keep their values
        /// when the flag is false.
        /// </summary>
        public bool isBeforeAir
        {
            get { return _isBeforeAir; }
            set
            {
                this._isBeforeAir = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("isBeforeAir"));
                }
            }
        }

        /// <summary>
        /// 枪头预先吸入空气量
        /// </summary>
        private float _beforeAirpAxisVal;

        /// <summary>
        /// A float stored without a range check; its default of 0 is indistinguishable from an
        /// explicit 0.
        /// </summary>
        public float beforeAirpAxisVal
        {
            get { return _beforeAirpAxisVal; }
            set
            {
                this._beforeAirpAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAirpAxisVal"));
                }
            }
        }

        /// <summary>
        /// 枪头预先吸入空气延迟 ms
        /// </summary>
        private int _beforeAirDelay;

        /// <summary>
        /// An int, in milliseconds per the summary. It is not checked for sign and is announced on
        /// each set.
        /// </summary>
        public int beforeAirDelay
        {
            get { return _beforeAirDelay; }
            set
            {
                this._beforeAirDelay = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAirDelay"));
                }
            }
        }

        /// <summary>
        /// 启用枪头吐液后吸入空气
        /// </summary>
        private bool _isAfterAir;

        /// <summary>
        /// Like isBeforeAir, this flag does not reset afterAirpAxisVal or afterAirDelay when
        /// switched off.
        /// </summary>
        public bool isAfterAir
        {
            get { return _isAfterAir; }
            set
            {
                this._isAfterAir = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("isAfterAir"));
                }
            }
        }

        /// <summary>
        /// 枪头吐液后吸入空气量
        /// </summary>
        private float _afterAirpAxisVal;

        /// <summary>
        /// Stored independently of beforeAirpAxisVal; nothing sums or compares the two air amounts
        /// here.
        /// </summary>
        public float afterAirpAxisVal
        {
            get { return _afterAirpAxisVal; }
            set
            {
                this._afterAirpAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("afterAirpAxisVal"));
                }
            }
        }

        /// <summary>
        /// 枪头吐液后吸入空气延迟 ms
        /// </summary>
        private int _afterAirDelay;

        /// <summary>
        /// Same int range and lack of sign check as beforeAirDelay.
        /// </summary>
        public int afterAirDelay
        {
            get { return _afterAirDelay; }
            set
            {
                this._afterAirDelay = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("afterAirDelay"));
                }
            }
        }

        /// <summary>
        /// 分液高度
        /// </summary>
        private float _wellzAxisVal;

        /// <summary>
        /// wellzAxisVal and basezAxisVal are separate floats. Nothing orders them or checks one
        /// against the other.
        /// </summary>
        public float wellzAxisVal
        {
            get { return _wellzAxisVal; }
            set
            {
                this._wellzAxisVal = value;
                if (PropertyChanged != null)
                {

                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("wellzAxisVal"));
                }
            }
        }

        /// <summary>
        /// 吐液进入速度 
        /// </summary>
        private float _dispenseEnterSpeed;

        /// <summary>
        /// The enter and out speeds are kept independently; setting one does not change the other.
        /// </summary>
        public float dispenseEnterSpeed
        {
            get { return _dispenseEnterSpeed; }
            set
            {
                this._dispenseEnterSpeed = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseEnterSpeed"));
                }
            }
        }

        /// <summary>
        /// 吐液离开速度 
        /// </summary>
        private float _dispenseOutSpeed;

        /// <summary>
        /// Defaults to 0 until set. A zero value is stored without complaint.
        /// </summary>
        public float dispenseOutSpeed
        {
            get { return _dispenseOutSpeed; }
            set
            {
                this._dispenseOutSpeed = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("dispenseOutSpeed"));
                }
            }
        }

        /// <summary>
        /// 是否撞壁
        /// </summary>
        private bool _isKnockWall;

        /// <summary>
        /// isKnockWall does not gate the knock fields below; knockDirection, knockSpeed,
        /// knockWallDelay and the knock coordinates keep their values when it is false.
        /// </summary>
        public bool isKnockWall
        {
            get { return _isKnockWall; }
            set
            {
                this._isKnockWall = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("isKnockWall"));
                }
            }
        }



        /// <summary>
        /// 撞壁方向方向  1:上 2:下 3:左 4:右
        /// </summary>
        private int _knockDirection;

        /// <summary>
        /// The summary lists the values 1 to 4, but the setter accepts any int, and the default of
        /// 0 lies outside that list. Code reading knockDirection must therefore handle values
        /// outside 1–4.
        /// </summary>
        public int knockDirection
        {
            get { return _knockDirection; }
            set
            {
                this._knockDirection = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("knockDirection"));
                }
            }
        }

        /// <summary>
        /// 撞壁速度
        /// </summary>
        private float _knockSpeed;

        /// <summary>
        /// Stored and announced with no range check, so a zero or negative speed is kept as given.
        /// </summary>
        public float knockSpeed
        {
            get { return _knockSpeed; }
            set
            {
                this._knockSpeed = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("knockSpeed"));
                }
            }
        }

        /// <summary>
        /// 撞壁延迟 ms
        /// </summary>
        private int _knockWallDelay;

        /// <summary>
        /// An int in milliseconds per the summary. It has the same range and sign behaviour as the
        /// other delay properties.
        /// </summary>
        public int knockWallDelay
        {
            get { return _knockWallDelay; }
            set
            {
                this._knockWallDelay = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWallDelay"));
                }

            }
        }

        /// <summary>
        /// 撞壁Z轴高度
        /// </summary>
        private float _knockWellzAxisVal;

        /// <summary>
        /// Independent of wellzAxisVal and basezAxisVal; no relation among these heights is
        /// enforced.
        /// </summary>
        public float knockWellzAxisVal
        {
            get { return _knockWellzAxisVal; }
            set
            {
                this._knockWellzAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWellzAxisVal"));
                }
            }
        }

        /// <summary>
        /// 撞壁坐标x/Y
        /// </summary>
        private float _knockWellxOryAxisVal;

        /// <summary>
        /// One float serves either horizontal axis. This object holds no field stating which axis
        /// the value belongs to.
        /// </summary>
        public float knockWellxOryAxisVal
        {
            get { return _knockWellxOryAxisVal; }
            set
            {
                this._knockWellxOryAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWellxOryAxisVal"));
                }
            }
        }


        /// <summary>
        /// 分液下降高度
        /// </summary>
        private float _basezAxisVal;

        /// <summary>
        /// Defaults to 0 and is announced on each assignment; it is not compared with wellzAxisVal.
        /// </summary>
        public float basezAxisVal
        {
            get { return _basezAxisVal; }
            set
            {
                this._basezAxisVal = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }

        /// <summary>
        /// 是否带凝块
        /// </summary>
        private bool _existCoagula;

        /// <summary>
        /// Defaults to false. It is only stored and announced, and it changes no other property.
        /// </summary>
        public bool existCoagula
        {
            get { return _existCoagula; }
            set
            {
                this._existCoagula = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("existCoagula"));
                }
            }
        }

        /// <summary>
        /// 是否启用回收
        /// </summary>
        private bool _enableRecycle;

        /// <summary>
        /// enableRecycle does not gate recycleVolume, which keeps its value when recycling is
        /// turned off.
        /// </summary>
        public bool enableRecycle
        {
            get { return _enableRecycle; }
            set
            {
                this._enableRecycle = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("enableRecycle"));
                }
            }
        }

        /// <summary>
        /// 回收体积
        /// </summary>
        private float _recycleVolume;

        /// <summary>
        /// The last notifying property: a float with no range check, announced on each set with the
        /// name "recycleVolume".
        /// </summary>
        public float recycleVolume
        {
            get { return _recycleVolume; }
            set
            {
                this._recycleVolume = value;
                if (PropertyChanged != null)
                {
                    // 发送通知
                    PropertyChanged(this, new PropertyChangedEventArgs("recycleVolume"));
                }
            }
        }
    }
}
