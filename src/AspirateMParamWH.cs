/*
 * Holds a set of aspiration parameters as a data object that views and listeners can bind to. Each
 * public property wraps its own private field. Most setters store the value and then raise
 * PropertyChanged with the property's name. The eight mix position, distance and speed properties
 * store the value and raise no event. Subscriptions go through custom event accessors that update
 * the handler list with a compare-and-swap loop, so concurrent adds and removes don't overwrite
 * each other. The constructor seeds only the mix fields; every other value keeps its type default
 * until a caller sets it.
 */
namespace DriverLib.Engine
{
    using System.ComponentModel;

    /// <summary>
    /// 吸液参数
    /// </summary>
    public partial class AspirateMParamWH : INotifyPropertyChanged
    {
        /// <summary>
        /// 绑定的委托对象
        /// </summary>
        private PropertyChangedEventHandler pCEH;

        /// <summary>
        /// Custom accessors replace the compiler's default field-backed event, so subscriptions
        /// land in pCEH, the field that every notifying setter below checks and invokes directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Adds value to the invocation list without a lock. It builds a combined delegate from
            // a snapshot, then publishes it only if pCEH still holds that snapshot.
            add
            {
                // Snapshot of the current list. It is null when nobody has subscribed yet, and in
                // that case Combine simply returns value.
                var oldHandler = this.pCEH;
                PropertyChangedEventHandler lastHandler;
                do
                {
                    // lastHandler records which list this attempt was built from, so the loop
                    // condition can tell whether the swap took effect.
                    lastHandler = oldHandler;
                    // Delegates are immutable, so Combine creates a new list and leaves the
                    // snapshot untouched. Threads reading pCEH never see a half-built list.
                    var newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(oldHandler, value);
                    // CompareExchange writes newHandler only if pCEH still equals oldHandler, and
                    // it always returns what pCEH held. Example: thread A snapshots list L, then
                    // thread B swaps in L+b first. A's exchange returns L+b, which differs from L,
                    // so A loops and recombines onto L+b, keeping b.
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref this.pCEH, newHandler, oldHandler);
                }
                while (oldHandler != lastHandler);
            }
            // Mirror of add. It removes value with the same compare-and-swap retry, so a
            // concurrent add or remove is not lost.
            remove
            {
                var oldHandler = this.pCEH;
                PropertyChangedEventHandler lastHandler;
                do
                {
                    lastHandler = oldHandler;
                    // Remove drops the last occurrence of value from the list. If value was never
                    // subscribed, it returns the list unchanged. Removing the only handler yields
                    // null, which the setters' null checks then skip.
                    var newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(oldHandler, value);
                    // Same retry test as in add: the loop exits only when the returned value
                    // equals the snapshot this attempt started from.
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref this.pCEH, newHandler, oldHandler);
                }
                while (oldHandler != lastHandler);
            }
        }

        /// <summary>
        /// X轴坐标测试
        /// </summary>
        private float xAxisValInt;

        /// <summary>
        /// Y轴坐标测试
        /// </summary>
        private float yAxisValInt;

        /// <summary>
        /// 加液工位号
        /// </summary>
        private int armIdInt;

        /// <summary>
        /// 加液通道数量
        /// </summary>
        private int channelCountInt;

        /// <summary>
        /// 加液通道ID
        /// </summary>
        private int[] channelIdInt;

        /// <summary>
        /// Z轴坐标测试
        /// </summary>
        private float[] zAxisValInt;

        /// <summary>
        /// p轴坐标测试
        /// </summary>
        private float[] pAxisValInt;

        /// <summary>
        /// 是否勘定
        /// </summary>
        private bool isSurveyInt;

        /// <summary>
        /// 勘定初始值
        /// </summary>
        private float surveyInitzValInt;

        /// <summary>
        /// 是否开启混吸
        /// </summary>
        private bool isMixInt;

        /// <summary>
        /// 混吸次数
        /// </summary>
        private int mixCountInt;

        /// <summary>
        /// Z轴坐标测试(混吸)
        /// </summary>
        private float mixzAxisValInt;

        /// <summary>
        /// 每孔加样量(混吸)
        /// </summary>
        private float mixvolumeInt;

        /// <summary>
        /// 混吸吸液位置(文本)
        /// </summary>
        private string mixAspiratePositionTextStr;

        /// <summary>
        /// 混吸吸液位置(选择)
        /// </summary>
        private int mixAspiratePositionValueInt;

        /// <summary>
        /// 混吸吸液距底距离(单位10nm)
        /// </summary>
        private float mixAspirateDistanceInt;

        /// <summary>
        /// 混吸吸液速度(单位ul/s)
        /// </summary>
        private float mixAspirateSpeedInt;

        /// <summary>
        /// 混吸加液位置(文本)
        /// </summary>
        private string mixDispensePositionTextStr;

        /// <summary>
        /// 混吸加液位置(选择)
        /// </summary>
        private int mixDispensePositionValueInt;
        /// <summary>
        /// 混吸加液距底距离(单位10nm)
        /// </summary>
        private float mixDispenseDistanceInt;

        /// <summary>
        /// 混吸加液速度(单位ul/s)
        /// </summary>
        private float mixDispenseSpeedInt;

        /// <summary>
        /// 吸液液体类型
        /// </summary>
        private int liquidVolumeTypeInt;

        /// <summary>
        /// 吸液速度
        /// </summary>
        private float aspirateSpeedInt;

        /// <summary>
        /// 吸液加速度
        /// </summary>
        private float aspirateAccelerationInt;

        /// <summary>
        /// 吸液减速度
        /// </summary>
        private float aspirateDecelerationInt;

        /// <summary>
        /// 吸液后延时
        /// </summary>
        private int aspirateDelayInt;

        /// <summary>
        /// 是否在吸液前吸气
        /// </summary>
        private bool isBeforeAirInt;

        /// <summary>
        /// 吸前气坐标
        /// </summary>
        private float beforeAirpAxisValInt;

        /// <summary>
        /// 吸前气后延时
        /// </summary>
        private int beforeAirDelayInt;

        /// <summary>
        /// 是否在吸液后吸气
        /// </summary>
        private bool isAfterAirInt;

        /// <summary>
        /// 吸后气坐标
        /// </summary>
        private float afterAirpAxisValInt;

        /// <summary>
        /// 吸后气后延时
        /// </summary>
        private int afterAirDelayInt;

        /// <summary>
        /// 盘底坐标
        /// </summary>
        private float wellzAxisValInt;

        /// <summary>
        /// 进液速度
        /// </summary>
        private float aspirateEnterSpeedInt;

        /// <summary>
        /// 出液速度
        /// </summary>
        private float aspirateOutSpeedInt;

        /// <summary>
        /// 液前是否添加空气
        /// </summary>
        private bool isIncLiquidBeforeInt;

        /// <summary>
        /// 液前体积
        /// </summary>
        private float incLiquidBeforepAxisValInt;

        /// <summary>
        /// 液后是否添加空气
        /// </summary>
        private bool isIncLiquidAfterInt;

        /// <summary>
        /// 液后体积
        /// </summary>
        private float incLiquidAfterpAxisValInt;

        /// <summary>
        /// 是否上壁敲吸头
        /// </summary>
        private bool isKnockWallInt;

        /// <summary>
        /// 敲吸头方向
        /// </summary>
        private int knockDirectionInt;

        /// <summary>
        /// 敲吸头速度
        /// </summary>
        private float knockSpeedInt;

        /// <summary>
        /// 敲吸头触壁后延时
        /// </summary>
        private int knockWallDelayInt;

        /// <summary>
        /// 敲吸头触壁后盘底中心点Z轴偏移值
        /// </summary>
        private float knockWellzAxisValInt;

        /// <summary>
        /// 敲吸头触壁后盘底中心点xOry轴偏移值
        /// </summary>
        private float knockWellxOryAxisValInt;

        /// <summary>
        /// 容器底部值(见安全高度)
        /// </summary>
        private float basezAxisValInt;

        /// <summary>
        /// Seeds only the mix aspirate and dispense fields. All other fields keep type defaults:
        /// the three arrays start null, numbers start at zero and flags start false until a caller
        /// sets them.
        /// </summary>
        public AspirateMParamWH()
        {
            // Empty strings rather than null, so the two position text properties can be read
            // without a null check right after construction.
            this.mixAspiratePositionTextStr = "";
            this.mixAspiratePositionValueInt = 0;
            this.mixAspirateDistanceInt = 0f;
            // Both mix speeds start at 100, while the mix positions and distances start at zero.
            // These assignments go straight to fields, so no PropertyChanged is raised during
            // construction.
            this.mixAspirateSpeedInt = 100f;
            this.mixDispensePositionTextStr = "";
            this.mixDispensePositionValueInt = 0;
            this.mixDispenseDistanceInt = 0f;
            this.mixDispenseSpeedInt = 100f;
        }

        /// <summary>
        /// Same pattern as every notifying property here: store the value, then raise
        /// PropertyChanged if anyone has subscribed.
        /// </summary>
        public float xAxisVal
        {
            get
            {
                return this.xAxisValInt;
            }
            set
            {
                // The value is stored before notifying, so a handler that reads xAxisVal from the
                // sender sees the new value.
                this.xAxisValInt = value;
                // No equality check comes first, so assigning the same value again still raises
                // the event.
                if ((this.pCEH != null))
                {
                    // The sender is this object. The name string must match the property name
                    // exactly, because binding code matches on it.
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }

        /// <summary>
        /// Has its own field and raises its own event, so setting both coordinates fires two
        /// separate notifications.
        /// </summary>
        public float yAxisVal
        {
            get
            {
                return this.yAxisValInt;
            }
            set
            {
                this.yAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }

        public int armId
        {
            get
            {
                return this.armIdInt;
            }
            set
            {
                this.armIdInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("armId"));
                }
            }
        }

        /// <summary>
        /// channelCount and channelId are stored independently; nothing here checks that the count
        /// matches the array length.
        /// </summary>
        public int channelCount
        {
            get
            {
                return this.channelCountInt;
            }
            set
            {
                this.channelCountInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("channelCount"));
                }
            }
        }

        /// <summary>
        /// Stores the array reference as given. Writing into its elements later changes what the
        /// getter returns but raises no event; only assigning a new array notifies. Null is
        /// accepted and is also the initial value.
        /// </summary>
        public int[] channelId
        {
            get
            {
                return this.channelIdInt;
            }
            set
            {
                this.channelIdInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("channelId"));
                }
            }
        }

        /// <summary>
        /// Like channelId, this holds a reference. Element writes go unnotified, and the array is
        /// null until assigned.
        /// </summary>
        public float[] zAxisVal
        {
            get
            {
                return this.zAxisValInt;
            }
            set
            {
                this.zAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }

        /// <summary>
        /// Same as zAxisVal: assigning a whole array notifies, while element changes do not.
        /// </summary>
        public float[] pAxisVal
        {
            get
            {
                return this.pAxisValInt;
            }
            set
            {
                this.pAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("pAxisVal"));
                }
            }
        }

        /// <summary>
        /// The flag and surveyInitzVal are independent fields; setting one neither sets nor checks
        /// the other.
        /// </summary>
        public bool isSurvey
        {
            get
            {
                return this.isSurveyInt;
            }
            set
            {
                this.isSurveyInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isSurvey"));
                }
            }
        }

        public float surveyInitzVal
        {
            get
            {
                return this.surveyInitzValInt;
            }
            set
            {
                this.surveyInitzValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("surveyInitzVal"));
                }
            }
        }

        /// <summary>
        /// Toggling isMix does not clear mixCount, mixzAxisVal, mixvolume or the mix position
        /// fields. They keep their values whichever way the flag is set.
        /// </summary>
        public bool isMix
        {
            get
            {
                return this.isMixInt;
            }
            set
            {
                this.isMixInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isMix"));
                }
            }
        }

        /// <summary>
        /// Any int is accepted, including zero and negative values; there is no range check.
        /// </summary>
        public int mixCount
        {
            get
            {
                return this.mixCountInt;
            }
            set
            {
                this.mixCountInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("mixCount"));
                }
            }
        }

        /// <summary>
        /// Unlike the mix position and speed properties further down, mixzAxisVal and mixvolume do
        /// raise PropertyChanged.
        /// </summary>
        public float mixzAxisVal
        {
            get
            {
                return this.mixzAxisValInt;
            }
            set
            {
                this.mixzAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("mixzAxisVal"));
                }
            }
        }

        public float mixvolume
        {
            get
            {
                return this.mixvolumeInt;
            }
            set
            {
                this.mixvolumeInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("mixvolume"));
                }
            }
        }

        /// <summary>
        /// First of eight mix position, distance and speed properties whose setters only store the
        /// field and raise no PropertyChanged. A listener is therefore not told when these change.
        /// </summary>
        public string mixAspiratePositionText
        {
            get
            {
                return this.mixAspiratePositionTextStr;
            }
            set
            {
                this.mixAspiratePositionTextStr = value;
            }
        }

        /// <summary>
        /// The text and the value of a position are separate fields; setting one does not update
        /// the other.
        /// </summary>
        public int mixAspiratePositionValue
        {
            get
            {
                return this.mixAspiratePositionValueInt;
            }
            set
            {
                this.mixAspiratePositionValueInt = value;
            }
        }

        public float mixAspirateDistance
        {
            get
            {
                return this.mixAspirateDistanceInt;
            }
            set
            {
                this.mixAspirateDistanceInt = value;
            }
        }

        /// <summary>
        /// Returns 100 until changed, as set by the constructor.
        /// </summary>
        public float mixAspirateSpeed
        {
            get
            {
                return this.mixAspirateSpeedInt;
            }
            set
            {
                this.mixAspirateSpeedInt = value;
            }
        }

        /// <summary>
        /// Starts as an empty string. Null may be assigned, since the setter does no check.
        /// </summary>
        public string mixDispensePositionText
        {
            get
            {
                return this.mixDispensePositionTextStr;
            }
            set
            {
                this.mixDispensePositionTextStr = value;
            }
        }

        public int mixDispensePositionValue
        {
            get
            {
                return this.mixDispensePositionValueInt;
            }
            set
            {
                this.mixDispensePositionValueInt = value;
            }
        }

        public float mixDispenseDistance
        {
            get
            {
                return this.mixDispenseDistanceInt;
            }
            set
            {
                this.mixDispenseDistanceInt = value;
            }
        }

        /// <summary>
        /// Last of the non-notifying mix properties; returns 100 until changed.
        /// </summary>
        public float mixDispenseSpeed
        {
            get
            {
                return this.mixDispenseSpeedInt;
            }
            set
            {
                this.mixDispenseSpeedInt = value;
            }
        }

        /// <summary>
        /// Notification resumes here: each remaining setter raises PropertyChanged with its own
        /// name.
        /// </summary>
        public int liquidVolumeType
        {
            get
            {
                return this.liquidVolumeTypeInt;
            }
            set
            {
                this.liquidVolumeTypeInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("liquidVolumeType"));
                }
            }
        }

        /// <summary>
        /// Speed, acceleration and deceleration each accept any float, including zero or negative
        /// values; no check ties them together.
        /// </summary>
        public float aspirateSpeed
        {
            get
            {
                return this.aspirateSpeedInt;
            }
            set
            {
                this.aspirateSpeedInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("aspirateSpeed"));
                }
            }
        }

        public float aspirateAcceleration
        {
            get
            {
                return this.aspirateAccelerationInt;
            }
            set
            {
                this.aspirateAccelerationInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("aspirateAcceleration"));
                }
            }
        }

        public float aspirateDeceleration
        {
            get
            {
                return this.aspirateDecelerationInt;
            }
            set
            {
                this.aspirateDecelerationInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("aspirateDeceleration"));
                }
            }
        }

        /// <summary>
        /// Stored as an int. This and the other delay properties pass values straight through with
        /// no clamping of negatives.
        /// </summary>
        public int aspirateDelay
        {
            get
            {
                return this.aspirateDelayInt;
            }
            set
            {
                this.aspirateDelayInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("aspirateDelay"));
                }
            }
        }

        /// <summary>
        /// The on/off flags for the air and liquid extras are separate from their amounts and
        /// delays. Turning a flag off leaves those values in place.
        /// </summary>
        public bool isBeforeAir
        {
            get
            {
                return this.isBeforeAirInt;
            }
            set
            {
                this.isBeforeAirInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isBeforeAir"));
                }
            }
        }

        public float beforeAirpAxisVal
        {
            get
            {
                return this.beforeAirpAxisValInt;
            }
            set
            {
                this.beforeAirpAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("beforeAirpAxisVal"));
                }
            }
        }

        public int beforeAirDelay
        {
            get
            {
                return this.beforeAirDelayInt;
            }
            set
            {
                this.beforeAirDelayInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("beforeAirDelay"));
                }
            }
        }

        public bool isAfterAir
        {
            get
            {
                return this.isAfterAirInt;
            }
            set
            {
                this.isAfterAirInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isAfterAir"));
                }
            }
        }

        public float afterAirpAxisVal
        {
            get
            {
                return this.afterAirpAxisValInt;
            }
            set
            {
                this.afterAirpAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("afterAirpAxisVal"));
                }
            }
        }

        public int afterAirDelay
        {
            get
            {
                return this.afterAirDelayInt;
            }
            set
            {
                this.afterAirDelayInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("afterAirDelay"));
                }
            }
        }

        /// <summary>
        /// wellzAxisVal and basezAxisVal are separate fields; nothing here keeps one above or below
        /// the other.
        /// </summary>
        public float wellzAxisVal
        {
            get
            {
                return this.wellzAxisValInt;
            }
            set
            {
                this.wellzAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("wellzAxisVal"));
                }
            }
        }

        public float aspirateEnterSpeed
        {
            get
            {
                return this.aspirateEnterSpeedInt;
            }
            set
            {
                this.aspirateEnterSpeedInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("aspirateEnterSpeed"));
                }
            }
        }

        public float aspirateOutSpeed
        {
            get
            {
                return this.aspirateOutSpeedInt;
            }
            set
            {
                this.aspirateOutSpeedInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("aspirateOutSpeed"));
                }
            }
        }

        public bool isIncLiquidBefore
        {
            get
            {
                return this.isIncLiquidBeforeInt;
            }
            set
            {
                this.isIncLiquidBeforeInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isIncLiquidBefore"));
                }
            }
        }

        public float IncLiquidBeforepAxisVal
        {
            get
            {
                return this.incLiquidBeforepAxisValInt;
            }
            set
            {
                this.incLiquidBeforepAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("IncLiquidBeforepAxisVal"));
                }
            }
        }

        public bool isIncLiquidAfter
        {
            get
            {
                return this.isIncLiquidAfterInt;
            }
            set
            {
                this.isIncLiquidAfterInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isIncLiquidAfter"));
                }
            }
        }

        /// <summary>
        /// Uses the same capitalised naming as IncLiquidBeforepAxisVal, and the event string below
        /// follows it.
        /// </summary>
        public float IncLiquidAfterpAxisVal
        {
            get
            {
                return this.incLiquidAfterpAxisValInt;
            }
            set
            {
                this.incLiquidAfterpAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("IncLiquidAfterpAxisVal"));
                }
            }
        }

        public bool isKnockWall
        {
            get
            {
                return this.isKnockWallInt;
            }
            set
            {
                this.isKnockWallInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("isKnockWall"));
                }
            }
        }

        /// <summary>
        /// Stored as a plain int with no range check; the setter accepts any value.
        /// </summary>
        public int knockDirection
        {
            get
            {
                return this.knockDirectionInt;
            }
            set
            {
                this.knockDirectionInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("knockDirection"));
                }
            }
        }

        public float knockSpeed
        {
            get
            {
                return this.knockSpeedInt;
            }
            set
            {
                this.knockSpeedInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("knockSpeed"));
                }
            }
        }

        public int knockWallDelay
        {
            get
            {
                return this.knockWallDelayInt;
            }
            set
            {
                this.knockWallDelayInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("knockWallDelay"));
                }
            }
        }

        public float knockWellzAxisVal
        {
            get
            {
                return this.knockWellzAxisValInt;
            }
            set
            {
                this.knockWellzAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("knockWellzAxisVal"));
                }
            }
        }

        /// <summary>
        /// Raises its own event independently of knockWellzAxisVal, so updating both offsets
        /// produces two notifications.
        /// </summary>
        public float knockWellxOryAxisVal
        {
            get
            {
                return this.knockWellxOryAxisValInt;
            }
            set
            {
                this.knockWellxOryAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("knockWellxOryAxisVal"));
                }
            }
        }

        /// <summary>
        /// Last property; it follows the same store-then-notify pattern, with no validation of the
        /// value.
        /// </summary>
        public float basezAxisVal
        {
            get
            {
                return this.basezAxisValInt;
            }
            set
            {
                this.basezAxisValInt = value;
                if ((this.pCEH != null))
                {
                    this.pCEH(this, new System.ComponentModel.PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }
    }
}
