/*
 * Holds the settings for one dispense operation in plain fields behind public properties. The
 * settings cover axis positions, liquid surveying, follow-up, mixing, air gaps, wall knocking,
 * multi-point offsets and dispense checks. Most setters store the value and then raise
 * INotifyPropertyChanged.PropertyChanged through OnPropertyChanged, so bound listeners learn of
 * each assignment. The eight single-point mix aspirate and dispense position, distance and speed
 * setters store silently instead. The constructor seeds a few defaults and leaves every other
 * field at its CLR default. Nothing here validates, clamps or cross-checks values, so callers must
 * keep counts and array lengths consistent.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace DriverLib.Engine
{
    /// <summary>
    /// 分液参数（SH）
    /// </summary>
    public partial class DispenseMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// x轴值
        /// </summary>
        private float xAxisValField;
        /// <summary>
        /// y轴值
        /// </summary>
        private float yAxisValField;
        /// <summary>
        /// 轴的数量（从x轴开始往后加,得到轴的名称）
        /// </summary>
        private int armIdField;
        /// <summary>
        /// 通道数
        /// </summary>
        private int channelCountField;
        /// <summary>
        /// 通道号
        /// </summary>
        private int[] channelIdField;

        /// <summary>
        /// z轴值
        /// </summary>
        private float[] zAxisValField;
        /// <summary>
        /// p轴值
        /// </summary>
        private float[] pAxisValField;
        /// <summary>
        /// 开关：[器械归零]执行后open out执行部分容量
        /// </summary>
        private bool enableVolumeToNullField;

        /// <summary>
        /// 开关：检液
        /// </summary>
        private bool isSurveyField;
        /// <summary>
        /// 探查z轴初值
        /// </summary>
        private float surveyInitzValField;
        /// <summary>
        /// 探查z轴最大值
        /// </summary>
        private float surveyMaxzValField;
        /// <summary>
        /// 底部z轴值
        /// </summary>
        private float wellBottomzAxisValField;
        /// <summary>
        /// 探查速度
        /// </summary>
        private float surveySpeedField;
        /// <summary>
        /// 探查系数：探查信号强度
        /// </summary>
        private int surveyCoefficientField;

        /// <summary>
        /// 探查失败系数
        /// </summary>
        private int surveyRetryCountField;
        /// <summary>
        /// 探查失败处理方式
        /// </summary>
        private int surveyFailHandleTypeField;

        /// <summary>
        /// 开关：混合吸液阶段追踪
        /// </summary>
        private bool isMixFollowupField;
        /// <summary>
        /// 追踪类型
        /// </summary>
        private int followupTypeField;
        /// <summary>
        /// 追踪速度
        /// </summary>
        private float followupSpeedField;
        /// <summary>
        /// 追踪距离
        /// </summary>
        private float followupDistanceField;
        /// <summary>
        /// 追踪截面面积
        /// </summary>
        private float sectionalAreaField;

        /// <summary>
        /// 开关：[Dispense Mix] Mix
        /// </summary>
        private bool isMixField;
        /// <summary>
        /// 混合次数
        /// </summary>
        private int mixCountField;
        /// <summary>
        /// 混吸的z轴值
        /// </summary>
        private float mixzAxisValField;
        /// <summary>
        /// 混合体积
        /// </summary>
        private float mixvolumeField;

        /// <summary>
        /// 混合吸液位置描述
        /// </summary>
        private string mixAspiratePositionTextField;
        /// <summary>
        /// 混合吸液位置值
        /// </summary>
        private int mixAspiratePositionValueField;
        /// <summary>
        /// 混合吸液起始距离
        /// </summary>
        private float mixAspirateDistanceField;
        /// <summary>
        /// 混合吸液速度
        /// </summary>
        private float mixAspirateSpeedField;

        /// <summary>
        /// 混合分液位置描述
        /// </summary>
        private string mixDispensePositionTextField;
        /// <summary>
        /// 混合分液位置值
        /// </summary>
        private int mixDispensePositionValueField;
        /// <summary>
        /// 混合分液起始距离
        /// </summary>
        private float mixDispenseDistanceField;
        /// <summary>
        /// 混合分液速度
        /// </summary>
        private float mixDispenseSpeedField;

        /// <summary>
        /// 液量类型
        /// </summary>
        private int liquidVolumeTypeField;

        /// <summary>
        /// 分液速度
        /// </summary>
        private float dispenseSpeedField;
        /// <summary>
        /// 分液加速度
        /// </summary>
        private float dispenseAccelerationField;
        /// <summary>
        /// 分液减速度
        /// </summary>
        private float dispenseDecelerationField;
        /// <summary>
        /// 分液延迟（ms）
        /// </summary>
        private int dispenseDelayField;

        /// <summary>
        /// 开关：Before Air
        /// </summary>
        private bool isBeforeAirField;
        /// <summary>
        /// BeforeAir的p轴值
        /// </summary>
        private float beforeAirpAxisValField;
        /// <summary>
        /// BeforeAir的延迟（ms）
        /// </summary>
        private int beforeAirDelayField;

        /// <summary>
        /// 开关：After Air
        /// </summary>
        private bool isAfterAirField;
        /// <summary>
        /// AfterAir的p轴值
        /// </summary>
        private float afterAirpAxisValField;
        /// <summary>
        /// AfterAir的延迟（ms）
        /// </summary>
        private int afterAirDelayField;

        /// <summary>
        /// 分液井底z轴起始加速位置
        /// </summary>
        private float wellzAxisValField;
        /// <summary>
        /// 预分液速度
        /// </summary>
        private float dispenseEnterSpeedField;
        /// <summary>
        /// 分液出口Z轴（分液井底Z轴起始加速位置 + 10mm）下的速度设置
        /// </summary>
        private float dispenseOutSpeedField;

        /// <summary>
        /// 开关：撞壁
        /// </summary>
        private bool isKnockWallField;
        /// <summary>
        /// 撞壁方向
        /// </summary>
        private int knockDirectionField;
        /// <summary>
        /// 撞壁速度
        /// </summary>
        private float knockSpeedField;
        /// <summary>
        /// 撞壁延迟
        /// </summary>
        private int knockWallDelayField;

        /// <summary>
        /// 撞壁井底Z轴（ z 值为350以内数字）
        /// </summary>
        private float knockWellzAxisValField;
        /// <summary>
        /// 撞壁井底Y轴(x0 y0 为坐标原点）
        /// </summary>
        private float knockWellxOryAxisValField;

        /// <summary>
        /// Q：撞壁2轴向偏移值
        /// </summary>
        private float xAxisKnockOffsetValField;
        /// <summary>
        /// R：撞壁1轴向偏移值
        /// </summary>
        private float yAxisKnockOffsetValField;
        /// <summary>
        /// 基地z轴值
        /// </summary>
        private float basezAxisValField;

        /// <summary>
        /// 通道之间等间距Y轴值（>0）
        /// </summary>
        private float yChannelGapValField;
        /// <summary>
        /// 开关：存在凝血块
        /// </summary>
        private bool existCoagulaField;

        /// <summary>
        /// 开关：回吸功能使用
        /// </summary>
        private bool enableRecycleField;
        /// <summary>
        /// 回吸功能使用体积
        /// </summary>
        private float recycleVolumeField;
        /// <summary>
        /// 通道之间不等间距值（>=0）
        /// </summary>
        private float[] yChannelUnequalGapValField;
        /// <summary>
        /// 开关：确认分液
        /// </summary>
        private bool isCheckDispenseField;
        /// <summary>
        /// Tip极限容量
        /// </summary>
        private float tipVolumeField;
        /// <summary>
        /// Tip当前长度
        /// </summary>
        private float currentLengthOfTipField;
        /// <summary>
        /// 分液前延时（ms）
        /// </summary>
        private int beforeDispenseDelayField;

        /// <summary>
        /// 开关：多点分液
        /// </summary>
        private bool isMultiPointDispenseField;
        /// <summary>
        /// 多点分液次数
        /// </summary>
        private int multiPointDispenseCountField;
        /// <summary>
        /// 孔直径（z移动快时要用到）
        /// </summary>
        private float wellDiameterField;

        /// <summary>
        /// 轴向分液偏移值
        /// </summary>
        private float[] xAxisDispenseOffsetValField;
        /// <summary>
        /// Y轴向分液偏移值
        /// </summary>
        private float[] yAxisDispenseOffsetValField;
        /// <summary>
        /// z轴向分液偏移值
        /// </summary>
        private float[] zAxisDispenseOffsetValField;

        /// <summary>
        /// 开关：多点混合
        /// </summary>
        private bool isMultiPointMixField;

        /// <summary>
        /// 多点混合次数
        /// </summary>
        private int multiPointMixCountField;

        /// <summary>
        /// 多点混合吸液轴向偏移值
        /// </summary>
        private float[] multiPointMixAspirateXAxisOffsetValField;
        /// <summary>
        /// 多点混合吸液Y轴向偏移值
        /// </summary>
        private float[] multiPointMixAspirateYAxisOffsetValField;
        /// <summary>
        /// 多点混合分液轴向偏移值
        /// </summary>
        private float[] multiPointMixDispenseXAxisOffsetValField;
        /// <summary>
        /// 多点混合分液Y轴向偏移值
        /// </summary>
        private float[] multiPointMixDispenseYAxisOffsetValField;

        /// <summary>
        /// 多点混合吸液位置值
        /// </summary>
        private int[] multiPointMixAspiratePositionValueField;
        /// <summary>
        /// 多点混合吸液起始距离
        /// </summary>
        private float[] multiPointMixAspirateDistanceField;
        /// <summary>
        /// 多点混合吸液速度
        /// </summary>
        private float[] multiPointMixAspirateSpeedField;
        /// <summary>
        /// 多点混合分液位置值
        /// </summary>
        private int[] multiPointMixDispensePositionValueField;
        /// <summary>
        /// 多点混合分液起始距离
        /// </summary>
        private float[] multiPointMixDispenseDistanceField;
        /// <summary>
        /// 多点混合分液速度
        /// </summary>
        private float[] multiPointMixDispenseSpeedField;

        /// <summary>
        /// 开关：确认分液空管检查
        /// </summary>
        private bool isCheckDispenseEmptyField;

        /// <summary>
        /// 开关：确认分液堵头检查
        /// </summary>
        private bool isCheckDispenseBlockField;

        /// <summary>
        /// 分液空管检查阈值
        /// </summary>
        private int[] dispenseEmptyThreshholdField;

        /// <summary>
        /// 分液堵头检查阈值
        /// </summary>
        private int[] dispenseBlockThreshholdField;

        /// <summary>
        /// Param constructor.
        /// </summary>
        public DispenseMParamSH()
        {
            // The two mix position text fields start as empty strings rather than null, so reading
            // them after construction gives a usable string. Every field not set in this
            // constructor keeps its CLR default: zero for numbers, false for switches and null for
            // every array.
            this.mixAspiratePositionTextField = "";
            // The constructor writes fields rather than properties, so no PropertyChanged event is
            // raised while the object is being built.
            this.mixAspiratePositionValueField = 0;
            this.mixAspirateDistanceField = 0;
            // Both single-point mix speeds start at 100, while every other speed field starts at 0
            // until a caller assigns it.
            this.mixAspirateSpeedField = 100;
            this.mixDispensePositionTextField = "";
            this.mixDispensePositionValueField = 0;
            this.mixDispenseDistanceField = 0;
            this.mixDispenseSpeedField = 100;
            // The dispense-check switch and its empty-tube and blocked-tip sub-switches all start
            // true, while every other switch starts false. A caller who wants any of these checks
            // off must clear it explicitly.
            this.isCheckDispenseField = true;
            // currentLengthOfTip is set to 0 here, which is the same value it would hold by
            // default.
            this.currentLengthOfTipField = 0;

            // The two sub-check switches are independent of isCheckDispense: clearing the main
            // switch later does not change either of them.
            this.isCheckDispenseBlockField = true;
            this.isCheckDispenseEmptyField = true;
        }

        /// <summary>
        /// The PropertyChanged event occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null test. A handler removed on another
            // thread between the test and the call therefore cannot turn the invocation into a
            // NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            // With no subscribers the event field is null and nothing is raised. Each setter's
            // lookup call that builds the argument still runs before this method is entered.
            if (handler != null)
            {
                // Handlers run synchronously on the setter's thread, in subscription order, before
                // the setter returns. The sender is this instance. An exception thrown by a
                // handler escapes from the property setter after the backing field has already
                // changed.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// x轴值
        /// </summary>
        public float xAxisVal
        {
            // Every getter in this class returns its backing field directly, with no computation,
            // caching or locking, so a read reflects the last assignment made on that thread.
            get
            {
                return this.xAxisValField;
            }
            set
            {
                // The field is written before the notification, so a handler that reads xAxisVal
                // inside its callback already sees the new value.
                this.xAxisValField = value;
                // Each notifying setter passes its own integer to the same static lookup call.
                // Whatever string that call returns is what listeners receive as
                // PropertyChangedEventArgs.PropertyName.
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13448));
            }
        }

        /// <summary>
        /// y轴值
        /// </summary>
        public float yAxisVal
        {
            get
            {
                return this.yAxisValField;
            }
            set
            {
                this.yAxisValField = value;
                // No equality check precedes the event. Assigning 12.5 to yAxisVal twice raises
                // PropertyChanged twice, even though the stored value does not change the second
                // time.
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13468));
            }
        }

        /// <summary>
        /// 轴的数量（从x轴开始往后加,得到轴的名称）
        /// </summary>
        public int armId
        {
            get
            {
                return this.armIdField;
            }
            set
            {
                // Any int is stored, including zero and negative values. Nothing in this class
                // turns armId into an axis name.
                this.armIdField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13488));
            }
        }

        /// <summary>
        /// 通道数
        /// </summary>
        public int channelCount
        {
            get
            {
                return this.channelCountField;
            }
            set
            {
                // channelCount and the channelId array are stored independently. A count of 4
                // alongside a two-element channelId array is accepted without complaint.
                this.channelCountField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(16232));
            }
        }

        /// <summary>
        /// 通道号
        /// </summary>
        public int[] channelId
        {
            get
            {
                return this.channelIdField;
            }
            set
            {
                // The setter keeps the caller's array reference, not a copy. Writing elements
                // through that reference later changes this object's data without raising
                // PropertyChanged; only assigning a new array fires the event.
                this.channelIdField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(16260));
            }
        }

        /// <summary>
        /// z轴值
        /// </summary>
        public float[] zAxisVal
        {
            get
            {
                // The stored array itself is returned, or null if zAxisVal was never assigned,
                // because the constructor leaves all array fields null. Indexing the result
                // without a null check can throw.
                return this.zAxisValField;
            }
            set
            {
                this.zAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13502));
            }
        }

        /// <summary>
        /// p轴值
        /// </summary>
        public float[] pAxisVal
        {
            get
            {
                return this.pAxisValField;
            }
            set
            {
                // pAxisVal is stored separately from zAxisVal and channelId. Matching element i of
                // one array to element i of another is up to the caller, since the lengths are
                // never compared here.
                this.pAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13522));
            }
        }

        /// <summary>
        /// 开关：[器械归零]执行后open out执行部分容量
        /// </summary>
        public bool enableVolumeToNull
        {
            get
            {
                return this.enableVolumeToNullField;
            }
            set
            {
                // This switch starts false and keeps whatever value is last assigned. No other
                // property reads or changes it.
                this.enableVolumeToNullField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(17890));
            }
        }

        /// <summary>
        /// 开关：检液
        /// </summary>
        public bool isSurvey
        {
            get
            {
                return this.isSurveyField;
            }
            set
            {
                // Clearing isSurvey does not reset surveyInitzVal, surveyMaxzVal or the other
                // survey fields. They keep their stored values and are still serialized and
                // readable.
                this.isSurveyField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13624));
            }
        }

        /// <summary>
        /// 探查z轴初值
        /// </summary>
        public float surveyInitzVal
        {
            get
            {
                return this.surveyInitzValField;
            }
            set
            {
                // The initial and maximum survey z values are not compared. An initial value of 50
                // with a maximum of 30 is stored as given.
                this.surveyInitzValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13644));
            }
        }

        /// <summary>
        /// 探查z轴最大值
        /// </summary>
        public float surveyMaxzVal
        {
            get
            {
                return this.surveyMaxzValField;
            }
            set
            {
                // Like the other float setters, this accepts NaN and infinities, because a float
                // field takes any value assigned to it.
                this.surveyMaxzValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13676));
            }
        }

        /// <summary>
        /// 底部z轴值
        /// </summary>
        public float wellBottomzAxisVal
        {
            get
            {
                return this.wellBottomzAxisValField;
            }
            set
            {
                // wellBottomzAxisVal is a single value shared by all channels, unlike the
                // per-element zAxisVal array.
                this.wellBottomzAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13706));
            }
        }

        /// <summary>
        /// 探查速度
        /// </summary>
        public float surveySpeed
        {
            get
            {
                return this.surveySpeedField;
            }
            set
            {
                // The survey speed stays at 0 until assigned. No default speed is supplied for it,
                // unlike the two mix speeds.
                this.surveySpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13746));
            }
        }

        /// <summary>
        /// 探查系数：探查信号强度
        /// </summary>
        public int surveyCoefficient
        {
            get
            {
                return this.surveyCoefficientField;
            }
            set
            {
                // The signal-strength coefficient is an int and may hold any value, including zero
                // or a negative number.
                this.surveyCoefficientField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13772));
            }
        }

        /// <summary>
        /// 探查失败系数
        /// </summary>
        public int surveyRetryCount
        {
            get
            {
                return this.surveyRetryCountField;
            }
            set
            {
                // surveyRetryCount is stored without bounds, so a negative count is kept as given.
                this.surveyRetryCountField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13810));
            }
        }

        /// <summary>
        /// 探查失败处理方式
        /// </summary>
        public int surveyFailHandleType
        {
            get
            {
                return this.surveyFailHandleTypeField;
            }
            set
            {
                // The failure handling type is a raw int, with no enum or range mapping applied in
                // this class.
                this.surveyFailHandleTypeField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13846));
            }
        }

        /// <summary>
        /// 开关：混合吸液阶段追踪
        /// </summary>
        public bool isMixFollowup
        {
            get
            {
                return this.isMixFollowupField;
            }
            set
            {
                // isMixFollowup is independent of isMix. Either can be true while the other is
                // false.
                this.isMixFollowupField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13890));
            }
        }

        /// <summary>
        /// 追踪类型
        /// </summary>
        public int followupType
        {
            get
            {
                return this.followupTypeField;
            }
            set
            {
                // followupType is a plain int; nothing here restricts which codes are allowed.
                this.followupTypeField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13920));
            }
        }

        /// <summary>
        /// 追踪速度
        /// </summary>
        public float followupSpeed
        {
            get
            {
                return this.followupSpeedField;
            }
            set
            {
                // followupSpeed has no link to dispenseSpeed or surveySpeed; each speed field is
                // set on its own.
                this.followupSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13948));
            }
        }

        /// <summary>
        /// 追踪距离
        /// </summary>
        public float followupDistance
        {
            get
            {
                return this.followupDistanceField;
            }
            set
            {
                // The follow-up distance is stored as-is. A value of 0 is not replaced by any
                // fallback here.
                this.followupDistanceField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(13978));
            }
        }

        /// <summary>
        /// 追踪截面面积
        /// </summary>
        public float sectionalArea
        {
            get
            {
                return this.sectionalAreaField;
            }
            set
            {
                // The cross-sectional area defaults to 0 and is not derived from wellDiameter.
                // Setting one does not recompute the other.
                this.sectionalAreaField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14014));
            }
        }

        /// <summary>
        /// 开关：[Dispense Mix] Mix
        /// </summary>
        public bool isMix
        {
            get
            {
                return this.isMixField;
            }
            set
            {
                // Turning isMix off leaves mixCount, mixzAxisVal, mixvolume and the mix position
                // fields untouched.
                this.isMixField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14044));
            }
        }

        /// <summary>
        /// 混合次数
        /// </summary>
        public int mixCount
        {
            get
            {
                return this.mixCountField;
            }
            set
            {
                // mixCount is an int with no lower bound enforced, so 0 or a negative count is
                // accepted.
                this.mixCountField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14058));
            }
        }

        /// <summary>
        /// 混吸的z轴值
        /// </summary>
        public float mixzAxisVal
        {
            get
            {
                return this.mixzAxisValField;
            }
            set
            {
                // mixzAxisVal is one value, not a per-channel array, so all channels share it.
                this.mixzAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14078));
            }
        }

        /// <summary>
        /// 混合体积
        /// </summary>
        public float mixvolume
        {
            get
            {
                return this.mixvolumeField;
            }
            set
            {
                // The mix volume is a float stored without comparison against tipVolume.
                this.mixvolumeField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14104));
            }
        }

        /// <summary>
        /// 混合吸液位置描述
        /// </summary>
        public string mixAspiratePositionText
        {
            get
            {
                return this.mixAspiratePositionTextField;
            }
            set
            {
                // This setter and the seven mix position, distance and speed setters after it
                // store the value without calling OnPropertyChanged. Listeners bound through
                // PropertyChanged are not told when these eight properties change. Assigning null
                // replaces the empty-string default.
                this.mixAspiratePositionTextField = value;
            }
        }

        /// <summary>
        /// 混合吸液位置值
        /// </summary>
        public int mixAspiratePositionValue
        {
            get
            {
                return this.mixAspiratePositionValueField;
            }
            set
            {
                // The text and value for the mix aspirate position are separate fields; setting
                // one does not update the other.
                this.mixAspiratePositionValueField = value;
            }
        }

        /// <summary>
        /// 混合吸液起始距离
        /// </summary>
        public float mixAspirateDistance
        {
            get
            {
                return this.mixAspirateDistanceField;
            }
            set
            {
                // The aspirate start distance starts at 0 from the constructor and is stored as
                // given, with no sign check.
                this.mixAspirateDistanceField = value;
            }
        }

        /// <summary>
        /// 混合吸液速度
        /// </summary>
        public float mixAspirateSpeed
        {
            get
            {
                return this.mixAspirateSpeedField;
            }
            set
            {
                // Reading mixAspirateSpeed before any assignment yields 100, the constructor
                // default, not 0.
                this.mixAspirateSpeedField = value;
            }
        }

        /// <summary>
        /// 混合分液位置描述
        /// </summary>
        public string mixDispensePositionText
        {
            get
            {
                return this.mixDispensePositionTextField;
            }
            set
            {
                // Like the aspirate text, this field starts empty and can be set to null, since
                // nothing guards the assignment.
                this.mixDispensePositionTextField = value;
            }
        }

        /// <summary>
        /// 混合分液位置值
        /// </summary>
        public int mixDispensePositionValue
        {
            get
            {
                return this.mixDispensePositionValueField;
            }
            set
            {
                // mixDispensePositionValue and mixDispensePositionText are kept independently, so
                // they can disagree.
                this.mixDispensePositionValueField = value;
            }
        }

        /// <summary>
        /// 混合分液起始距离
        /// </summary>
        public float mixDispenseDistance
        {
            get
            {
                return this.mixDispenseDistanceField;
            }
            set
            {
                // The dispense start distance starts at 0 and is stored as given.
                this.mixDispenseDistanceField = value;
            }
        }

        /// <summary>
        /// 混合分液速度
        /// </summary>
        public float mixDispenseSpeed
        {
            get
            {
                return this.mixDispenseSpeedField;
            }
            set
            {
                // mixDispenseSpeed starts at 100 and can be changed here without raising any
                // notification.
                this.mixDispenseSpeedField = value;
            }
        }

        /// <summary>
        /// 液量类型
        /// </summary>
        public int liquidVolumeType
        {
            get
            {
                return this.liquidVolumeTypeField;
            }
            set
            {
                this.liquidVolumeTypeField = value;
                // From this property on, every setter raises PropertyChanged again after storing
                // its value.
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14126));
            }
        }

        /// <summary>
        /// 分液速度
        /// </summary>
        public float dispenseSpeed
        {
            get
            {
                return this.dispenseSpeedField;
            }
            set
            {
                // dispenseSpeed, dispenseAcceleration and dispenseDeceleration are three
                // independent floats, and no relation between them is checked.
                this.dispenseSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(17442));
            }
        }

        /// <summary>
        /// 分液加速度
        /// </summary>
        public float dispenseAcceleration
        {
            get
            {
                return this.dispenseAccelerationField;
            }
            set
            {
                // An acceleration of 0, which is the default, is stored and returned as 0. No
                // substitute value is applied here.
                this.dispenseAccelerationField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(17472));
            }
        }

        /// <summary>
        /// 分液减速度
        /// </summary>
        public float dispenseDeceleration
        {
            get
            {
                return this.dispenseDecelerationField;
            }
            set
            {
                // The deceleration setter mirrors the acceleration setter: store, then notify,
                // with no clamping.
                this.dispenseDecelerationField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(17516));
            }
        }

        /// <summary>
        /// 分液延迟（ms）
        /// </summary>
        public int dispenseDelay
        {
            get
            {
                return this.dispenseDelayField;
            }
            set
            {
                // The delay is an int counted in milliseconds according to its doc comment. A
                // negative value is stored unchanged.
                this.dispenseDelayField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(17930));
            }
        }

        /// <summary>
        /// 开关：Before Air
        /// </summary>
        public bool isBeforeAir
        {
            get
            {
                return this.isBeforeAirField;
            }
            set
            {
                // isBeforeAir only records the switch state; beforeAirpAxisVal and beforeAirDelay
                // stay as set when it is false.
                this.isBeforeAirField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14310));
            }
        }

        /// <summary>
        /// BeforeAir的p轴值
        /// </summary>
        public float beforeAirpAxisVal
        {
            get
            {
                return this.beforeAirpAxisValField;
            }
            set
            {
                // The before-air p value is a single float, unlike the per-element pAxisVal array.
                this.beforeAirpAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14336));
            }
        }

        /// <summary>
        /// BeforeAir的延迟（ms）
        /// </summary>
        public int beforeAirDelay
        {
            get
            {
                return this.beforeAirDelayField;
            }
            set
            {
                // beforeAirDelay accepts any int, so a value of 0 means no delay only if the
                // consumer treats it that way.
                this.beforeAirDelayField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14374));
            }
        }

        /// <summary>
        /// 开关：After Air
        /// </summary>
        public bool isAfterAir
        {
            get
            {
                return this.isAfterAirField;
            }
            set
            {
                // isAfterAir and isBeforeAir are separate switches and can both be true at once.
                this.isAfterAirField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14406));
            }
        }

        /// <summary>
        /// AfterAir的p轴值
        /// </summary>
        public float afterAirpAxisVal
        {
            get
            {
                return this.afterAirpAxisValField;
            }
            set
            {
                // afterAirpAxisVal is independent of beforeAirpAxisVal. Equal or unequal values
                // are both accepted.
                this.afterAirpAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14430));
            }
        }

        /// <summary>
        /// AfterAir的延迟（ms）
        /// </summary>
        public int afterAirDelay
        {
            get
            {
                return this.afterAirDelayField;
            }
            set
            {
                // The after-air delay is stored like the before-air delay, as a raw int.
                this.afterAirDelayField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14466));
            }
        }

        /// <summary>
        /// 分液井底z轴起始加速位置
        /// </summary>
        public float wellzAxisVal
        {
            get
            {
                return this.wellzAxisValField;
            }
            set
            {
                // wellzAxisVal is kept separate from wellBottomzAxisVal and knockWellzAxisVal, and
                // no ordering among them is checked.
                this.wellzAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14496));
            }
        }

        /// <summary>
        /// 预分液速度
        /// </summary>
        public float dispenseEnterSpeed
        {
            get
            {
                return this.dispenseEnterSpeedField;
            }
            set
            {
                // The pre-dispense entry speed defaults to 0 like the other speeds that the
                // constructor does not seed.
                this.dispenseEnterSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(17960));
            }
        }

        /// <summary>
        /// 分液出口Z轴（分液井底Z轴起始加速位置 + 10mm）下的速度设置
        /// </summary>
        public float dispenseOutSpeed
        {
            get
            {
                return this.dispenseOutSpeedField;
            }
            set
            {
                // Only the speed is stored here. Nothing in this class computes the wellzAxisVal
                // plus 10 mm position that its doc comment describes.
                this.dispenseOutSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18000));
            }
        }

        /// <summary>
        /// 开关：撞壁
        /// </summary>
        public bool isKnockWall
        {
            get
            {
                return this.isKnockWallField;
            }
            set
            {
                // isKnockWall does not clear or reset the knock direction, speed, delay or offsets
                // when it is turned off.
                this.isKnockWallField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14772));
            }
        }

        /// <summary>
        /// 撞壁方向
        /// </summary>
        public int knockDirection
        {
            get
            {
                return this.knockDirectionField;
            }
            set
            {
                // knockDirection is a raw int; this class defines no mapping from its values to
                // directions.
                this.knockDirectionField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14798));
            }
        }

        /// <summary>
        /// 撞壁速度
        /// </summary>
        public float knockSpeed
        {
            get
            {
                return this.knockSpeedField;
            }
            set
            {
                // knockSpeed accepts any float, including zero or negative values.
                this.knockSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14830));
            }
        }

        /// <summary>
        /// 撞壁延迟
        /// </summary>
        public int knockWallDelay
        {
            get
            {
                return this.knockWallDelayField;
            }
            set
            {
                // Unlike the other delay fields, this delay's doc comment gives no unit. It is
                // stored as a plain int.
                this.knockWallDelayField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14854));
            }
        }

        /// <summary>
        /// 撞壁井底Z轴（ z 值为350以内数字）
        /// </summary>
        public float knockWellzAxisVal
        {
            get
            {
                return this.knockWellzAxisValField;
            }
            set
            {
                // The limit of 350 in the doc comment is not checked. A z value of 400 is stored
                // and notified like any other.
                this.knockWellzAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14886));
            }
        }

        /// <summary>
        /// 撞壁井底Y轴(x0 y0 为坐标原点）
        /// </summary>
        public float knockWellxOryAxisVal
        {
            get
            {
                return this.knockWellxOryAxisValField;
            }
            set
            {
                // One float holds the knock wall coordinate for whichever axis is meant; nothing
                // here records which axis that is.
                this.knockWellxOryAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14924));
            }
        }

        /// <summary>
        /// Q：撞壁2轴向偏移值
        /// </summary>
        public float xAxisKnockOffsetVal
        {
            get
            {
                return this.xAxisKnockOffsetValField;
            }
            set
            {
                // xAxisKnockOffsetVal and yAxisKnockOffsetVal are separate floats and are not
                // combined or validated here.
                this.xAxisKnockOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15024));
            }
        }

        /// <summary>
        /// R：撞壁1轴向偏移值
        /// </summary>
        public float yAxisKnockOffsetVal
        {
            get
            {
                return this.yAxisKnockOffsetValField;
            }
            set
            {
                // The R offset follows the same store-then-notify pattern as the Q offset above.
                this.yAxisKnockOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15066));
            }
        }

        /// <summary>
        /// 基地z轴值
        /// </summary>
        public float basezAxisVal
        {
            get
            {
                return this.basezAxisValField;
            }
            set
            {
                // basezAxisVal is stored with no relation to the other z values in this class.
                this.basezAxisValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14968));
            }
        }

        /// <summary>
        /// 通道之间等间距Y轴值（>0）
        /// </summary>
        public float yChannelGapVal
        {
            get
            {
                return this.yChannelGapValField;
            }
            set
            {
                // The greater-than-zero range in the doc comment is not checked, so 0 or a
                // negative gap is stored as given.
                this.yChannelGapValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(16334));
            }
        }

        /// <summary>
        /// 开关：存在凝血块
        /// </summary>
        public bool existCoagula
        {
            get
            {
                return this.existCoagulaField;
            }
            set
            {
                // existCoagula starts false and is only recorded here; no other property reacts to
                // it.
                this.existCoagulaField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18300));
            }
        }

        /// <summary>
        /// 开关：回吸功能使用
        /// </summary>
        public bool enableRecycle
        {
            get
            {
                return this.enableRecycleField;
            }
            set
            {
                // enableRecycle and recycleVolume are stored separately. A nonzero volume with the
                // switch off is accepted.
                this.enableRecycleField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18328));
            }
        }

        /// <summary>
        /// 回吸功能使用体积
        /// </summary>
        public float recycleVolume
        {
            get
            {
                return this.recycleVolumeField;
            }
            set
            {
                // recycleVolume is not compared with tipVolume or mixvolume.
                this.recycleVolumeField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18358));
            }
        }

        /// <summary>
        /// 通道之间不等间距值（>=0）
        /// </summary>
        public float[] yChannelUnequalGapVal
        {
            get
            {
                return this.yChannelUnequalGapValField;
            }
            set
            {
                // The unequal gap array and yChannelGapVal can both be set at once. Nothing here
                // chooses between them or checks the array length against channelCount.
                this.yChannelUnequalGapValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(16366));
            }
        }

        /// <summary>
        /// 开关：确认分液
        /// </summary>
        public bool isCheckDispense
        {
            get
            {
                return this.isCheckDispenseField;
            }
            set
            {
                // isCheckDispense starts true from the constructor, so a new instance has dispense
                // checking on until a caller clears it.
                this.isCheckDispenseField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18036));
            }
        }

        /// <summary>
        /// Tip极限容量
        /// </summary>
        public float tipVolume
        {
            get
            {
                return this.tipVolumeField;
            }
            set
            {
                // tipVolume defaults to 0 and is stored without comparison against any volume
                // field.
                this.tipVolumeField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15142));
            }
        }

        /// <summary>
        /// Tip当前长度
        /// </summary>
        public float currentLengthOfTip
        {
            get
            {
                return this.currentLengthOfTipField;
            }
            set
            {
                // The current tip length starts at 0, set explicitly in the constructor, and
                // accepts any float.
                this.currentLengthOfTipField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15164));
            }
        }

        /// <summary>
        /// 分液前延时（ms）
        /// </summary>
        public int beforeDispenseDelay
        {
            get
            {
                return this.beforeDispenseDelayField;
            }
            set
            {
                // beforeDispenseDelay is distinct from dispenseDelay; each is set and notified on
                // its own.
                this.beforeDispenseDelayField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18070));
            }
        }

        /// <summary>
        /// 开关：多点分液
        /// </summary>
        public bool isMultiPointDispense
        {
            get
            {
                return this.isMultiPointDispenseField;
            }
            set
            {
                // Turning on multi-point dispensing does not create or resize the x, y and z
                // offset arrays, which remain null until assigned.
                this.isMultiPointDispenseField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18388));
            }
        }

        /// <summary>
        /// 多点分液次数
        /// </summary>
        public int multiPointDispenseCount
        {
            get
            {
                return this.multiPointDispenseCountField;
            }
            set
            {
                // The count is not tied to the offset array lengths. A count of 3 with two-element
                // offset arrays is accepted here.
                this.multiPointDispenseCountField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18432));
            }
        }

        /// <summary>
        /// 孔直径（z移动快时要用到）
        /// </summary>
        public float wellDiameter
        {
            get
            {
                return this.wellDiameterField;
            }
            set
            {
                // wellDiameter is stored independently of sectionalArea, and no formula links them
                // in this class.
                this.wellDiameterField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(14996));
            }
        }

        /// <summary>
        /// 轴向分液偏移值
        /// </summary>
        public float[] xAxisDispenseOffsetVal
        {
            get
            {
                return this.xAxisDispenseOffsetValField;
            }
            set
            {
                // Like every array setter, this one stores the caller's reference. Later element
                // changes are shared with the caller and raise no event.
                this.xAxisDispenseOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18482));
            }
        }

        /// <summary>
        /// Y轴向分液偏移值
        /// </summary>
        public float[] yAxisDispenseOffsetVal
        {
            get
            {
                return this.yAxisDispenseOffsetValField;
            }
            set
            {
                // The y dispense offsets are kept in a separate array from the x offsets; equal
                // lengths are not enforced.
                this.yAxisDispenseOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18530));
            }
        }

        /// <summary>
        /// z轴向分液偏移值
        /// </summary>
        public float[] zAxisDispenseOffsetVal
        {
            get
            {
                return this.zAxisDispenseOffsetValField;
            }
            set
            {
                // The z dispense offsets complete the three parallel arrays. Any of the three may
                // be null while the others are set.
                this.zAxisDispenseOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18578));
            }
        }

        /// <summary>
        /// 开关：多点混合
        /// </summary>
        public bool isMultiPointMix
        {
            get
            {
                return this.isMultiPointMixField;
            }
            set
            {
                // isMultiPointMix is independent of isMix and isMultiPointDispense, so any
                // combination of the three switches can be stored.
                this.isMultiPointMixField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15204));
            }
        }

        /// <summary>
        /// 多点混合次数
        /// </summary>
        public int multiPointMixCount
        {
            get
            {
                return this.multiPointMixCountField;
            }
            set
            {
                // multiPointMixCount is not checked against the lengths of the multi-point mix
                // arrays below.
                this.multiPointMixCountField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15238));
            }
        }

        /// <summary>
        /// 多点混合吸液轴向偏移值
        /// </summary>
        public float[] multiPointMixAspirateXAxisOffsetVal
        {
            get
            {
                return this.multiPointMixAspirateXAxisOffsetValField;
            }
            set
            {
                // The aspirate x offsets are stored by reference, and a null assignment is
                // accepted.
                this.multiPointMixAspirateXAxisOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15278));
            }
        }

        /// <summary>
        /// 多点混合吸液Y轴向偏移值
        /// </summary>
        public float[] multiPointMixAspirateYAxisOffsetVal
        {
            get
            {
                return this.multiPointMixAspirateYAxisOffsetValField;
            }
            set
            {
                // The aspirate y offsets array has no enforced length relation to the x offsets
                // array.
                this.multiPointMixAspirateYAxisOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15352));
            }
        }

        /// <summary>
        /// 多点混合分液轴向偏移值
        /// </summary>
        public float[] multiPointMixDispenseXAxisOffsetVal
        {
            get
            {
                return this.multiPointMixDispenseXAxisOffsetValField;
            }
            set
            {
                // The multi-point dispense x offsets are separate from the single-point mix fields
                // above, which remain in effect independently.
                this.multiPointMixDispenseXAxisOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15426));
            }
        }

        /// <summary>
        /// 多点混合分液Y轴向偏移值
        /// </summary>
        public float[] multiPointMixDispenseYAxisOffsetVal
        {
            get
            {
                return this.multiPointMixDispenseYAxisOffsetValField;
            }
            set
            {
                // The dispense y offsets follow the same store-by-reference, then notify, pattern
                // as the other arrays.
                this.multiPointMixDispenseYAxisOffsetValField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15500));
            }
        }

        /// <summary>
        /// 多点混合吸液位置值
        /// </summary>
        public int[] multiPointMixAspiratePositionValue
        {
            get
            {
                return this.multiPointMixAspiratePositionValueField;
            }
            set
            {
                // Unlike the single-point mixAspiratePositionValue, this array setter raises
                // PropertyChanged on assignment.
                this.multiPointMixAspiratePositionValueField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15574));
            }
        }

        /// <summary>
        /// 多点混合吸液起始距离
        /// </summary>
        public float[] multiPointMixAspirateDistance
        {
            get
            {
                return this.multiPointMixAspirateDistanceField;
            }
            set
            {
                // Element changes to this distance array made through a held reference raise no
                // PropertyChanged; only assigning a new array does.
                this.multiPointMixAspirateDistanceField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15646));
            }
        }

        /// <summary>
        /// 多点混合吸液速度
        /// </summary>
        public float[] multiPointMixAspirateSpeed
        {
            get
            {
                return this.multiPointMixAspirateSpeedField;
            }
            set
            {
                // No default speeds are filled into this array. It stays null until assigned,
                // unlike the single-point mix speeds that start at 100.
                this.multiPointMixAspirateSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15708));
            }
        }

        /// <summary>
        /// 多点混合分液位置值
        /// </summary>
        public int[] multiPointMixDispensePositionValue
        {
            get
            {
                return this.multiPointMixDispensePositionValueField;
            }
            set
            {
                // The dispense position values are ints, one per element. Their meaning is not
                // interpreted in this class.
                this.multiPointMixDispensePositionValueField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15764));
            }
        }

        /// <summary>
        /// 多点混合分液起始距离
        /// </summary>
        public float[] multiPointMixDispenseDistance
        {
            get
            {
                return this.multiPointMixDispenseDistanceField;
            }
            set
            {
                // The dispense distance array is independent of the aspirate distance array, so
                // their lengths may differ.
                this.multiPointMixDispenseDistanceField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15836));
            }
        }

        /// <summary>
        /// 多点混合分液速度
        /// </summary>
        public float[] multiPointMixDispenseSpeed
        {
            get
            {
                return this.multiPointMixDispenseSpeedField;
            }
            set
            {
                // As with the aspirate speeds, this array is null until assigned and gets no
                // default of 100.
                this.multiPointMixDispenseSpeedField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(15898));
            }
        }

        /// <summary>
        /// 开关：确认分液空管检查
        /// </summary>
        public bool isCheckDispenseEmpty
        {
            get
            {
                return this.isCheckDispenseEmptyField;
            }
            set
            {
                // The empty-tube check starts true and is stored independently of isCheckDispense
                // and isCheckDispenseBlock.
                this.isCheckDispenseEmptyField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18112));
            }
        }

        /// <summary>
        /// 开关：确认分液堵头检查
        /// </summary>
        public bool isCheckDispenseBlock
        {
            get
            {
                return this.isCheckDispenseBlockField;
            }
            set
            {
                // The blocked-tip check also starts true, so a new instance has all three dispense
                // checks enabled.
                this.isCheckDispenseBlockField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18156));
            }
        }

        /// <summary>
        /// 分液空管检查阈值
        /// </summary>
        public int[] dispenseEmptyThreshhold
        {
            get
            {
                return this.dispenseEmptyThreshholdField;
            }
            set
            {
                // The empty-tube thresholds are stored as an int array by reference, null until
                // assigned and not checked against channelCount.
                this.dispenseEmptyThreshholdField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18200));
            }
        }

        /// <summary>
        /// 分液堵头检查阈值
        /// </summary>
        public int[] dispenseBlockThreshhold
        {
            get
            {
                return this.dispenseBlockThreshholdField;
            }
            set
            {
                // The blocked-tip thresholds behave like the empty-tube thresholds: stored by
                // reference, notified on assignment and never validated here.
                this.dispenseBlockThreshholdField = value;
                this.OnPropertyChanged(DriverLib.Engine.S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(18250));
            }
        }
    }
}
