/*
 * Exposes the aspirate parameters as properties over private backing fields and implements
 * INotifyPropertyChanged, so bound views and other listeners learn of changes. Most setters first
 * store the value and then raise PropertyChanged with the property's own name, so a handler that
 * reads the property back sees the new value. The mix position, distance and speed properties set
 * their fields without raising anything. No setter compares the old and new values, so assigning
 * the same value still notifies. Array-typed properties notify only when the whole array reference
 * is replaced; writing into an element sends no event.
 */
using System.ComponentModel;
namespace DriverLib.Engine
{
    public partial class AspirateMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until a listener subscribes. Every notifying setter tests for null before invoking,
        /// so setting a value with no subscriber neither throws nor does extra work.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public float xAxisVal
        {
            set
            {
                this._xAxisVal = value;
                if (PropertyChanged != null)
                {
                    // The string in the event args must match the property name exactly, because
                    // binding code matches on that name. If the property is renamed but the
                    // literal is not, updates silently stop reaching listeners.
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
            get
            {
                return this._xAxisVal;
            }
        }
        /// <summary>
        /// Notifies separately from xAxisVal. A caller that sets x and then y raises two events,
        /// and a listener that reads both after the first event sees the new x next to the old y.
        /// </summary>
        public float yAxisVal
        {
            set
            {
                _yAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
            get
            {
                return _yAxisVal;
            }
        }
        
        /// <summary>
        /// Starts at zero from the backing field's default; the setter accepts any integer without
        /// a range check.
        /// </summary>
        public int armId
        {
            set
            {
                this._armId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
            get
            {
                return this._armId;
            }
        }
        /// <summary>
        /// Kept apart from channelId, so nothing forces channelCount to equal channelId.Length. For
        /// example, a count of 4 stays 4 after a two-element array is assigned, and a reader must
        /// choose which of the two bounds its loop.
        /// </summary>
        public int channelCount
        {
            set
            {
                _channelCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
            get
            {
                return _channelCount;
            }
        }


        /// <summary>
        /// Holds the channel ids as an array. It is null until assigned, so readers must guard
        /// before indexing it or reading Length.
        /// </summary>
        public int[] channelId
        {
            set
            {
                _channelId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
            get
            {
                return _channelId;
            }
        }

        /// <summary>
        /// Null until assigned. Nothing ties its length to channelId or channelCount, so a reader
        /// that indexes it by channel position throws IndexOutOfRangeException when the array is
        /// shorter.
        /// </summary>
        public float[] zAxisVal
        {
            set
            {
                _zAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
            get
            {
                return _zAxisVal;
            }
        }
        /// <summary>
        /// Keeps the caller's array reference as given. If the caller later writes into that array,
        /// the values returned here change too, and no notification is raised.
        /// </summary>
        public float[] pAxisVal
        {
            set
            {
                _pAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("pAxisVal"));
                }
            }
            get
            {
                return _pAxisVal;
            }
        }
        /// <summary>
        /// Defaults to false from the backing field. The survey values below are stored whatever
        /// this flag says, so they keep their last values while it is off.
        /// </summary>
        public bool isSurvey
        {
            set
            {
                _isSurvey = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isSurvey"));
                }
            }
            get
            {
                return _isSurvey;
            }
        }

        /// <summary>
        /// surveyInitzVal and surveyMaxzVal are independent setters. Nothing keeps the initial
        /// value at or below the maximum, so code that relies on that order must check it itself.
        /// </summary>
        public float surveyInitzVal
        {
            set
            {
                _surveyInitzVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyInitzVal"));
                }
            }
            get
            {
                return _surveyInitzVal;
            }
        }

        public float surveyMaxzVal
        {
            set
            {
                _surveyMaxzVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyMaxzVal"));
                }
            }
            get
            {
                return _surveyMaxzVal;
            }
        }

       

        /// <summary>
        /// Starts at 0f like the other z positions, so a zero here cannot be told apart from a
        /// position that was never set.
        /// </summary>
        public float wellBottomzAxisVal
        {
            set
            {
                _wellBottomzAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("wellBottomzAxisVal"));
                }
            }
            get
            {
                return _wellBottomzAxisVal;
            }
        }

        
        /// <summary>
        /// A plain float with no lower bound; zero or a negative speed is stored unchanged.
        /// </summary>
        public float surveySpeed
        {
            set
            {
                _surveySpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveySpeed"));
                }
            }
            get
            {
                return _surveySpeed;
            }
        }
        /// <summary>
        /// An int with no range check. Zero or a negative coefficient passes straight through to
        /// whatever reads it.
        /// </summary>
        public int surveyCoefficient
        {
            set
            {
                _surveyCoefficient = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyCoefficient"));
                }
            }
            get
            {
                return _surveyCoefficient;
            }
        }
        /// <summary>
        /// Any integer is accepted, including zero and negatives; this class does not clamp the
        /// retry count.
        /// </summary>
        public int surveyRetryCount
        {
            set
            {
                _surveyRetryCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyRetryCount"));
                }
            }
            get
            {
                return _surveyRetryCount;
            }
        }


        /// <summary>
        /// An integer code with no enum behind it and no range check, so any value is stored and
        /// notified.
        /// </summary>
        public int surveyFailHandleType
        {
            set
            {
                _surveyFailHandleType = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("surveyFailHandleType"));
                }
            }
            get
            {
                return _surveyFailHandleType;
            }
        }
        
        /// <summary>
        /// Defaults to false. It has a backing field and a notifying setter like the other survey
        /// flags.
        /// </summary>
        public bool isEmptyVolumeAfterSurvey
        {
            set
            {
                _isEmptyVolumeAfterSurvey = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isEmptyVolumeAfterSurvey"));
                }
            }
            get
            {
                return _isEmptyVolumeAfterSurvey;
            }
        }

        /// <summary>
        /// Defaults to false and is independent of isMix, so it can be true while isMix is false.
        /// </summary>
        public bool isMixFollowup
        {
            set
            {
                _isMixFollowup = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMixFollowup"));
                }
            }
            get
            {
                return _isMixFollowup;
            }
        }

        /// <summary>
        /// An integer code stored as given; the class defines no allowed set of values.
        /// </summary>
        public int followupType
        {
            set
            {
                _followupType = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("followupType"));
                }
            }
            get
            {
                return _followupType;
            }
        }
        
        /// <summary>
        /// Starts at 0f. Code that moves at this speed without setting it first passes zero along.
        /// </summary>
        public float followupSpeed
        {
            set
            {
                _followupSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("followupSpeed"));
                }
            }
            get
            {
                return _followupSpeed;
            }
        }

        /// <summary>
        /// A float with no sign check, so the stored distance can be negative.
        /// </summary>
        public float followupDistance
        {
            set
            {
                _followupDistance = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("followupDistance"));
                }
            }
            get
            {
                return _followupDistance;
            }
        }

        /// <summary>
        /// Stored with no positivity check. A reader that divides by it must handle zero itself,
        /// because float division by 0f does not throw: 50f / 0f gives positive infinity and 0f /
        /// 0f gives NaN.
        /// </summary>
        public float sectionalArea
        {
            set
            {
                _sectionalArea = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("sectionalArea"));
                }
            }
            get
            {
                return _sectionalArea;
            }
        }


        /// <summary>
        /// Defaults to false. The mix count, volume and z position are stored whatever this flag
        /// says.
        /// </summary>
        public bool isMix
        {
            set
            {
                _isMix = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMix"));
                }
            }
            get
            {
                return _isMix;
            }
        }

        /// <summary>
        /// Stored with no range check, so zero or negative mix counts pass through unchanged.
        /// </summary>
        public int mixCount
        {
            set
            {
                _mixCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("mixCount"));
                }
            }
            get
            {
                return _mixCount;
            }
        }

        /// <summary>
        /// Starts at 0f like the other z values and is set independently of wellzAxisVal.
        /// </summary>
        public float mixzAxisVal
        {
            set
            {
                _mixzAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("mixzAxisVal"));
                }
            }
            get
            {
                return _mixzAxisVal;
            }
        }

        /// <summary>
        /// The property and its event string both use the lower-case "mixvolume" spelling. They
        /// must change together to keep bindings working.
        /// </summary>
        public float mixvolume
        {
            set
            {
                _mixvolume = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("mixvolume"));
                }
            }
            get
            {
                return _mixvolume;
            }
        }


        /// <summary>
        /// From here through mixDispenseSpeed, the setters only assign their field and raise no
        /// PropertyChanged. Listeners get no event when these change and must read them directly.
        /// </summary>
        public string mixAspiratePositionText
        {
            set
            {
                _mixAspiratePositionText = value;
            }
            get
            {
                return _mixAspiratePositionText;
            }
        }
        /// <summary>
        /// Starts at 0 from its backing field. It is an integer code set independently of
        /// mixAspiratePositionText, so the two can disagree.
        /// </summary>
        public int mixAspiratePositionValue
        {
            set
            {
                _mixAspiratePositionValue = value;
            }
            get
            {
                return _mixAspiratePositionValue;
            }
        }
        /// <summary>
        /// Starts at 0f, so with no value set the mix aspirate distance is zero.
        /// </summary>
        public float mixAspirateDistance
        {

            set
            {
                _mixAspirateDistance = value;
            }
            get
            {
                return _mixAspirateDistance;
            }
        }
        /// <summary>
        /// Its backing field starts at 100f, as does mixDispenseSpeed's, whereas the other speeds
        /// in this class start at 0f.
        /// </summary>
        public float mixAspirateSpeed
        {
            set
            {
                _mixAspirateSpeed = value;
            }
            get
            {
                return _mixAspirateSpeed;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so string operations on it work before any
        /// value is set.
        /// </summary>
        public string mixDispensePositionText
        {
            set
            {
                _mixDispensePositionText = value;
            }
            get
            {
                return _mixDispensePositionText;
            }
        }
        /// <summary>
        /// Starts at 0 and is set without notification, separately from the dispense position text.
        /// </summary>
        public int mixDispensePositionValue
        {
            set
            {
                _mixDispensePositionValue = value;
            }
            get
            {
                return _mixDispensePositionValue;
            }
        }
        /// <summary>
        /// Starts at 0f and raises no event when set.
        /// </summary>
        public float mixDispenseDistance
        {
            set
            {
                _mixDispenseDistance = value;
            }
            get
            {
                return _mixDispenseDistance;
            }
        }
        /// <summary>
        /// Starts at 100f from its backing field, matching mixAspirateSpeed.
        /// </summary>
        public float mixDispenseSpeed
        {
            set
            {
                _mixDispenseSpeed = value;
            }
            get
            {
                return _mixDispenseSpeed;
            }
        }
        /// <summary>
        /// An integer code with no range check; notifies like the other notifying setters.
        /// </summary>
        public int liquidVolumeType
        {
            set
            {
                _liquidVolumeType = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("liquidVolumeType"));
                }
            }
            get
            {
                return _liquidVolumeType;
            }
        }

        /// <summary>
        /// aspirateSpeed, aspirateAcceleration and aspirateDeceleration are independent floats that
        /// all start at 0f. Nothing here keeps them positive or consistent with each other.
        /// </summary>
        public float aspirateSpeed
        {
            set
            {
                _aspirateSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateSpeed"));
                }
            }
            get
            {
                return _aspirateSpeed;
            }
        }

        public float aspirateAcceleration
        {
            set
            {
                _aspirateAcceleration = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateAcceleration"));
                }
            }
            get
            {
                return _aspirateAcceleration;
            }
        }
        public float aspirateDeceleration
        {
            set
            {
                _aspirateDeceleration = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateDeceleration"));
                }
            }
            get
            {
                return _aspirateDeceleration;
            }
        }
        /// <summary>
        /// An int delay with no unit and no lower bound enforced here.
        /// </summary>
        public int aspirateDelay
        {
            set
            {
                _aspirateDelay = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateDelay"));
                }
            }
            get
            {
                return _aspirateDelay;
            }
        }
        /// <summary>
        /// The flag, beforeAirpAxisVal and beforeAirDelay are three separate properties. Turning
        /// the flag off leaves the other two unchanged.
        /// </summary>
        public bool isBeforeAir
        {
            set
            {
                _isBeforeAir = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isBeforeAir"));
                }
            }
            get
            {
                return _isBeforeAir;
            }
        }

        /// <summary>
        /// Starts at 0f. Its value is kept even while isBeforeAir is false.
        /// </summary>
        public float beforeAirpAxisVal
        {
            set
            {
                _beforeAirpAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAirpAxisVal"));
                }
            }
            get
            {
                return _beforeAirpAxisVal;
            }
        }
        /// <summary>
        /// An int with no range check. It starts at 0, so without a set value it adds no wait.
        /// </summary>
        public int beforeAirDelay
        {
            set
            {
                _beforeAirDelay = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAirDelay"));
                }
            }
            get
            {
                return _beforeAirDelay;
            }
        }
        /// <summary>
        /// Matches the before-air trio for after air: afterAirpAxisVal and afterAirDelay stay
        /// stored whatever this flag says.
        /// </summary>
        public bool isAfterAir
        {
            set
            {
                _isAfterAir = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isAfterAir"));
                }
            }
            get
            {
                return _isAfterAir;
            }
        }

        /// <summary>
        /// Starts at 0f and is set independently of isAfterAir.
        /// </summary>
        public float afterAirpAxisVal
        {
            set
            {
                _afterAirpAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("afterAirpAxisVal"));
                }
            }
            get
            {
                return _afterAirpAxisVal;
            }
        }
        /// <summary>
        /// An int with no range check, starting at 0.
        /// </summary>
        public int afterAirDelay
        {
            set
            {
                _afterAirDelay = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("afterAirDelay"));
                }
            }
            get
            {
                return _afterAirDelay;
            }
        }

        /// <summary>
        /// A single float for the whole arm, unlike zAxisVal, which holds an array; the two are not
        /// kept in step.
        /// </summary>
        public float wellzAxisVal
        {
            set
            {
                _wellzAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("wellzAxisVal"));
                }
            }
            get
            {
                return _wellzAxisVal;
            }
        }

        /// <summary>
        /// aspirateEnterSpeed and aspirateOutSpeed are separate floats starting at 0f, so entering
        /// and leaving can use different speeds.
        /// </summary>
        public float aspirateEnterSpeed
        {
            set
            {
                _aspirateEnterSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateEnterSpeed"));
                }
            }
            get
            {
                return _aspirateEnterSpeed;
            }
        }
        public float aspirateOutSpeed
        {
            set
            {
                _aspirateOutSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateOutSpeed"));
                }
            }
            get
            {
                return _aspirateOutSpeed;
            }
        }
        /// <summary>
        /// Defaults to false. Its p-axis value is kept whatever this flag says.
        /// </summary>
        public bool isIncLiquidBefore
        {
            set
            {
                _isIncLiquidBefore = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isIncLiquidBefore"));
                }
            }
            get
            {
                return _isIncLiquidBefore;
            }
        }

        public float IncLiquidBeforepAxisVal
        {
            set
            {
                _incLiquidBeforepAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IncLiquidBeforepAxisVal"));
                }
            }
            get
            {
                return _incLiquidBeforepAxisVal;
            }
        }
        /// <summary>
        /// Defaults to false, independent of isIncLiquidBefore, so both can be on at once.
        /// </summary>
        public bool isIncLiquidAfter
        {
            set
            {
                _isIncLiquidAfter = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isIncLiquidAfter"));
                }
            }
            get
            {
                return _isIncLiquidAfter;
            }
        }

        /// <summary>
        /// Same capitalization rule as IncLiquidBeforepAxisVal: the event string matches the
        /// upper-case I, and the backing field starts with a lower-case letter.
        /// </summary>
        public float IncLiquidAfterpAxisVal
        {
            set
            {
                _incLiquidAfterpAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IncLiquidAfterpAxisVal"));
                }
            }
            get
            {
                return _incLiquidAfterpAxisVal;
            }
        }
        /// <summary>
        /// Defaults to false. The knock direction, speed, delay, positions and offsets below keep
        /// their values whatever this flag says.
        /// </summary>
        public bool isKnockWall
        {
            set
            {
                _isKnockWall = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isKnockWall"));
                }
            }
            get
            {
                return _isKnockWall;
            }
        }
        /// <summary>
        /// An integer code stored without a range check.
        /// </summary>
        public int knockDirection
        {
            
            set
            {
                _knockDirection = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockDirection"));
                }
            }
            get
            {
                return _knockDirection;
            }
        }
        /// <summary>
        /// Its backing field starts at 80, so an instance whose knockSpeed was never set reports 80
        /// rather than 0.
        /// </summary>
        public int knockSpeed
        {
            set
            {
                _knockSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockSpeed"));
                }
            }
            get
            {
                return _knockSpeed;
            }
        }
        /// <summary>
        /// An int with no range check, starting at 0.
        /// </summary>
        public int knockWallDelay
        {
            set
            {
                _knockWallDelay = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWallDelay"));
                }
            }
            get
            {
                return _knockWallDelay;
            }
        }
        /// <summary>
        /// Starts at 0f and is set independently of the other z positions.
        /// </summary>
        public float knockWellzAxisVal
        {
            set
            {
                _knockWellzAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWellzAxisVal"));
                }
            }
            get
            {
                return _knockWellzAxisVal;
            }
        }
        /// <summary>
        /// One float holds the knock position for the x or the y axis. The class stores no separate
        /// value for the other axis.
        /// </summary>
        public float knockWellxOryAxisVal
        {
            set
            {
                _knockWellxOryAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("knockWellxOryAxisVal"));
                }
            }
            get
            {
                return _knockWellxOryAxisVal;
            }
        }
        /// <summary>
        /// xAxisKnockOffsetVal and yAxisKnockOffsetVal are separate floats starting at 0f, so
        /// either offset can be set alone.
        /// </summary>
        public float xAxisKnockOffsetVal
        {
            set
            {
                _xAxisKnockOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisKnockOffsetVal"));
                }
            }
            get
            {
                return _xAxisKnockOffsetVal;
            }
        }
        public float yAxisKnockOffsetVal
        {
            set
            {
                _yAxisKnockOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisKnockOffsetVal"));
                }
            }
            get
            {
                return _yAxisKnockOffsetVal;
            }
        }
        /// <summary>
        /// A single base z value starting at 0f. It is not derived from, or kept in step with, the
        /// other z fields.
        /// </summary>
        public float basezAxisVal
        {
            set
            {
                _basezAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
            get
            {
                return _basezAxisVal;
            }
        }
        /// <summary>
        /// An equal gap between channels, stored next to yChannelUnequalGapVal. Neither setter
        /// clears the other, so readers must choose which one applies.
        /// </summary>
        public float yChannelGapVal
        {
            set
            {
                _yChannelGapVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yChannelGapVal"));
                }
            }
            get
            {
                return _yChannelGapVal;
            }
        }

        /// <summary>
        /// Null until assigned. Nothing ties its length to channelCount, so readers must bound
        /// their index by the array's own Length.
        /// </summary>
        public float[] yChannelUnequalGapVal
        {
            set
            {
                _yChannelUnequalGapVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yChannelUnequalGapVal"));
                }
            }
            get
            {
                return _yChannelUnequalGapVal;
            }
        }

        /// <summary>
        /// Defaults to true, as do isCheckAspirateEmpty, isCheckAspirateBlock and
        /// isCheckAspirateFoam, so a fresh instance starts with all four checks switched on.
        /// </summary>
        public bool isCheckAspirate
        {
            set
            {
                _isCheckAspirate = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckAspirate"));
                }
            }
            get
            {
                return _isCheckAspirate;
            }
        }

        /// <summary>
        /// Starts at 0f. A reader comparing a requested volume against it sees zero until it is
        /// set.
        /// </summary>
        public float tipVolume
        {
            set
            {
                _tipVolume = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("tipVolume"));
                }
            }
            get
            {
                return _tipVolume;
            }
        }

        /// <summary>
        /// Starts at 0f explicitly and is set only through this notifying setter.
        /// </summary>
        public float currentLengthOfTip
        {
            set
            {
                _currentLengthOfTip = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip"));
                }
            }
            get
            {
                return _currentLengthOfTip;
            }
        }
    
        /// <summary>
        /// An int with no range check, separate from aspirateDelay and beforeAirDelay.
        /// </summary>
        public int beforeAspirateDelay
        {
            set
            {
                _beforeAspirateDelay = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("beforeAspirateDelay"));
                }
            }
            get
            {
                return _beforeAspirateDelay;
            }
        }

        /// <summary>
        /// Defaults to false. Nothing checks multiPointAspirateCount against the lengths of the
        /// three offset arrays, so a reader looping up to the count must also bound its index by
        /// each array's Length.
        /// </summary>
        public bool isMultiPointAspirate
        {
            set
            {
                _isMultiPointAspirate = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMultiPointAspirate"));
                }
            }
            get
            {
                return _isMultiPointAspirate;
            }
        }
        /// <summary>
        /// Any integer is accepted, including zero or more points than the offset arrays hold.
        /// </summary>
        public int multiPointAspirateCount
        {
            set
            {
                _multiPointAspirateCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointAspirateCount"));
                }
            }
            get
            {
                return _multiPointAspirateCount;
            }
        }

        public float wellDiameter
        {
            set
            {
                _wellDiameter = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("wellDiameter"));
                }
            }
            get
            {
                return _wellDiameter;
            }
        }

        /// <summary>
        /// The x, y and z aspirate offset arrays all start null and are assigned independently, so
        /// some can be set while others are still null.
        /// </summary>
        public float[] xAxisAspirateOffsetVal
        {
            set
            {
                _xAxisAspirateOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisAspirateOffsetVal"));
                }
            }
            get
            {
                return _xAxisAspirateOffsetVal;
            }
        }
        public float[] yAxisAspirateOffsetVal
        {
            set
            {
                _yAxisAspirateOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisAspirateOffsetVal"));
                }
            }
            get
            {
                return _yAxisAspirateOffsetVal;
            }
        }

        public float[] zAxisAspirateOffsetVal
        {
            set
            {
                _zAxisAspirateOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisAspirateOffsetVal"));
                }
            }
            get
            {
                return _zAxisAspirateOffsetVal;
            }
        }

        /// <summary>
        /// Defaults to false. multiPointMixCount and the per-point mix arrays below are stored
        /// separately from this flag.
        /// </summary>
        public bool isMultiPointMix
        {
            set
            {
                _isMultiPointMix = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isMultiPointMix"));
                }
            }
            get
            {
                return _isMultiPointMix;
            }
        }
        /// <summary>
        /// No check ties this count to the lengths of the multi-point mix arrays.
        /// </summary>
        public int multiPointMixCount
        {
            set
            {
                _multiPointMixCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixCount"));
                }
            }
            get
            {
                return _multiPointMixCount;
            }
        }

        /// <summary>
        /// The four multi-point mix offset arrays start null and are replaced only as whole arrays.
        /// Writing into one element sends no event.
        /// </summary>
        public float[] multiPointMixAspirateXAxisOffsetVal
        {
            set
            {
                _multiPointMixAspirateXAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateXAxisOffsetVal"));
                }
            }
            get
            {
                return _multiPointMixAspirateXAxisOffsetVal;
            }
        }
        public float[] multiPointMixAspirateYAxisOffsetVal
        {
            set
            {
                _multiPointMixAspirateYAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateYAxisOffsetVal"));
                }
            }
            get
            {
                return _multiPointMixAspirateYAxisOffsetVal;
            }
        }

        public float[] multiPointMixDispenseXAxisOffsetVal
        {
            set
            {
                _multiPointMixDispenseXAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseXAxisOffsetVal"));
                }
            }
            get
            {
                return _multiPointMixDispenseXAxisOffsetVal;
            }
        }
        public float[] multiPointMixDispenseYAxisOffsetVal
        {
            set
            {
                _multiPointMixDispenseYAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseYAxisOffsetVal"));
                }
            }
            get
            {
                return _multiPointMixDispenseYAxisOffsetVal;
            }
        }

        /// <summary>
        /// Integer position codes per point, held as an array that starts null, separate from the
        /// single mixAspiratePositionValue.
        /// </summary>
        public int[] multiPointMixAspiratePositionValue
        {
            set
            {
                _multiPointMixAspiratePositionValue = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspiratePositionValue"));
                }
            }
            get
            {
                return _multiPointMixAspiratePositionValue;
            }
        }
        /// <summary>
        /// The multi-point distance and speed arrays start null. Unlike the single mix speeds, they
        /// get no 100f default.
        /// </summary>
        public float[] multiPointMixAspirateDistance
        {
            set
            {
                _multiPointMixAspirateDistance = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateDistance"));
                }
            }
            get
            {
                return _multiPointMixAspirateDistance;
            }
        }
        public float[] multiPointMixAspirateSpeed
        {
            set
            {
                _multiPointMixAspirateSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateSpeed"));
                }
            }
            get
            {
                return _multiPointMixAspirateSpeed;
            }
        }

        /// <summary>
        /// Starts null, like its aspirate counterpart, and is assigned as a whole array.
        /// </summary>
        public int[] multiPointMixDispensePositionValue
        {
            set
            {
                _multiPointMixDispensePositionValue = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispensePositionValue"));
                }
            }
            get
            {
                return _multiPointMixDispensePositionValue;
            }
        }
        public float[] multiPointMixDispenseDistance
        {
            set
            {
                _multiPointMixDispenseDistance = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseDistance"));
                }
            }
            get
            {
                return _multiPointMixDispenseDistance;
            }
        }
        public float[] multiPointMixDispenseSpeed
        {
            set
            {
                _multiPointMixDispenseSpeed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseSpeed"));
                }
            }
            get
            {
                return _multiPointMixDispenseSpeed;
            }
        }

        /// <summary>
        /// Starts true from its backing field. Turning it off leaves aspirateEmptyThreshhold
        /// stored.
        /// </summary>
        public bool isCheckAspirateEmpty
        {
            set
            {
                _isCheckAspirateEmpty = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckAspirateEmpty"));
                }
            }
            get
            {
                return _isCheckAspirateEmpty;
            }
        }

        public bool isCheckAspirateBlock
        {
            set
            {
                _isCheckAspirateBlock = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckAspirateBlock"));
                }
            }
            get
            {
                return _isCheckAspirateBlock;
            }
        }

        public bool isCheckAspirateFoam
        {
            set
            {
                _isCheckAspirateFoam = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("isCheckAspirateFoam"));
                }
            }
            get
            {
                return _isCheckAspirateFoam;
            }
        }

        /// <summary>
        /// The three threshold arrays start null while their check flags start true. A reader that
        /// tests a flag before checking the matching array can meet a null array.
        /// </summary>
        public int[] aspirateEmptyThreshhold
        {
            set
            {
                _aspirateEmptyThreshhold = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateEmptyThreshhold"));
                }
            }
            get
            {
                return _aspirateEmptyThreshhold;
            }
        }
        public int[] aspirateBlockThreshhold
        {
            set
            {
                _aspirateBlockThreshhold = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateBlockThreshhold"));
                }
            }
            get
            {
                return _aspirateBlockThreshhold;
            }
        }
        public int[] aspirateFoamThreshhold
        {
            set
            {
                _aspirateFoamThreshhold = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("aspirateFoamThreshhold"));
                }
            }
            get
            {
                return _aspirateFoamThreshhold;
            }
        }
    #region 私有参数
        /// <summary>
        /// Most backing fields take their type's default: 0, 0f, false or null. The exceptions are
        /// the two mix speeds at 100f, _knockSpeed at 80, the four aspirate-check flags at true,
        /// and the two mix position texts at an empty string.
        /// </summary>
        string _mixAspiratePositionText = "";
        int _mixAspiratePositionValue = 0;
        float _mixAspirateDistance = 0f;
        float _mixAspirateSpeed = 100f;
        string _mixDispensePositionText = "";
        int _mixDispensePositionValue = 0;
        float _mixDispenseDistance = 0f;
        float _mixDispenseSpeed = 100f;
        int _beforeAspirateDelay;
        float _currentLengthOfTip = 0f;
        float[] _yAxisAspirateOffsetVal;
        float[] _zAxisAspirateOffsetVal;
        float[] _xAxisAspirateOffsetVal;
        float _wellDiameter;
        int _multiPointAspirateCount;
        bool _isMultiPointAspirate;
        float[] _multiPointMixAspirateDistance;
        float[] _multiPointMixAspirateSpeed;
        int[] _multiPointMixDispensePositionValue;
        float[] _multiPointMixDispenseDistance;
        float[] _multiPointMixDispenseSpeed;
        int[] _multiPointMixAspiratePositionValue;
        int _aspirateDelay;
        float[] _multiPointMixAspirateXAxisOffsetVal;
        float[] _multiPointMixAspirateYAxisOffsetVal;
        float[] _multiPointMixDispenseXAxisOffsetVal;
        float[] _multiPointMixDispenseYAxisOffsetVal;
        float _yChannelGapVal;
        float[] _yChannelUnequalGapVal;
        int _multiPointMixCount;
        int[] _aspirateEmptyThreshhold;
        int[] _aspirateBlockThreshhold;
        int[] _aspirateFoamThreshhold;
        int _knockDirection;
        int _knockSpeed = 80;
        int _knockWallDelay;
        float _knockWellzAxisVal;
        float _knockWellxOryAxisVal;
        float _xAxisKnockOffsetVal;
        float _yAxisKnockOffsetVal;
        float _basezAxisVal;
        float _tipVolume;

        float _xAxisVal;
        float _yAxisVal;
        float _followupDistance;
        float _sectionalArea;
        float _surveyInitzVal;
        float _surveyMaxzVal;
        float _wellBottomzAxisVal;
        float _surveySpeed;
        float _followupSpeed;
        float _mixvolume;
        float _mixzAxisVal;
        float _aspirateSpeed;
        float _aspirateAcceleration;
        float _aspirateDeceleration;
        float _beforeAirpAxisVal;
        float _afterAirpAxisVal;
        float _wellzAxisVal;
        float _aspirateOutSpeed;
        float _aspirateEnterSpeed;
        float _incLiquidBeforepAxisVal;
        float _incLiquidAfterpAxisVal;
        /// <summary>
        /// _pAxisVal, _channelId and _zAxisVal are array references that stay null until their
        /// setters run.
        /// </summary>
        float[] _pAxisVal;
        int _surveyCoefficient;
        int _armId;
        int _channelCount;
        int[] _channelId;
        float[] _zAxisVal;
        int _surveyRetryCount;
        int _mixCount;
        int _followupType;
        int _beforeAirDelay;
        int _afterAirDelay;
        int _liquidVolumeType;
        int _surveyFailHandleType;

        /// <summary>
        /// These four flags start true, so the empty, block and foam checks and the overall check
        /// are all enabled by default.
        /// </summary>
        bool _isCheckAspirateBlock = true;
        bool _isCheckAspirate = true;
        bool _isCheckAspirateEmpty = true;
        bool _isCheckAspirateFoam = true;
        bool _isMultiPointMix;
        bool _isMix;
        bool _isBeforeAir;
        bool _isAfterAir;
        bool _isIncLiquidBefore;
        bool _isIncLiquidAfter;
        bool _isKnockWall;
        bool _isSurvey;
        bool _isEmptyVolumeAfterSurvey;
        bool _isMixFollowup;
    #endregion
    }
}
