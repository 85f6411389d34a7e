/*
 * Holds one set of mixing parameters as settable properties and tells listeners about changes
 * through INotifyPropertyChanged. Most properties wrap a private backing field, and their setters
 * store the value first and then raise PropertyChanged with the property's own name, so a handler
 * that reads the property back sees the new value. The eight mixAspirate and mixDispense position,
 * distance and speed properties are auto-properties that raise nothing. The constructor sets those
 * eight and the tip length. Every other field keeps its type default, so all arrays stay null
 * until a caller assigns one. No range, length or cross-property rule is enforced here; any such
 * rule is up to the code that fills or reads the object.
 */
using System.ComponentModel;
using DriverLib;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MixMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties below. Each is read and written only through
        /// its property, except _currentLengthOfTip, which the constructor also writes directly.
        /// </summary>
        private float _xAxisVal;
        private float _yAxisVal;
        private int _armId;
        /// <summary>
        /// Stored on its own. Nothing here keeps it equal to the lengths of _channelId or
        /// _zAxisVal, so a reader cannot assume that channelId.Length equals channelCount.
        /// </summary>
        private int _channelCount;
        /// <summary>
        /// Array fields keep the reference the setter was given, so the caller and this object
        /// share one instance. Each stays null until something assigns it.
        /// </summary>
        private int[] _channelId;
        private float[] _zAxisVal;
        private bool _isSurvey;
        private float _surveyInitzVal;
        private float _surveyMaxzVal;
        private float _wellBottomzAxisVal;
        private int _surveyCoefficient;
        private float _surveySpeed;
        private int _surveyRetryCount;
        private int _surveyFailHandleType;
        private bool _isEmptyVolumeAfterSurvey;
        private bool _isMixFollowup;
        private int _followupType;
        private float _followupSpeed;
        private float _followupDistance;
        private float _sectionalArea;
        private int _mixCount;
        private float _mixvolume;
        private float _beforeAirpAxisVal;
        private int _liquidVolumeType;
        private float _wellzAxisVal;
        private float _basezAxisVal;
        private float _yChannelGapVal;
        /// <summary>
        /// Kept alongside the single _yChannelGapVal. This class stores both and does not choose
        /// between them or derive one from the other.
        /// </summary>
        private float[] _yChannelUnequalGapVal;
        private float _tipVolume;
        private float _currentLengthOfTip;
        private float _wellDiameter;
        private bool _isMultiPointMix;
        /// <summary>
        /// Not tied to the lengths of the per-point arrays that follow. Code that loops up to this
        /// count needs every one of those arrays to be at least that long, or it will index past
        /// the end.
        /// </summary>
        private int _multiPointMixCount;
        /// <summary>
        /// Per-point arrays for multi-point mixing, one element per point. They are separate
        /// arrays, so their lengths can differ, and each can be null while the others are set.
        /// </summary>
        private float[] _multiPointMixAspirateXAxisOffsetVal;
        private float[] _multiPointMixAspirateYAxisOffsetVal;
        private float[] _multiPointMixDispenseXAxisOffsetVal;
        private float[] _multiPointMixDispenseYAxisOffsetVal;
        private int[] _multiPointMixAspiratePositionValue;
        private float[] _multiPointMixAspirateDistance;
        private float[] _multiPointMixAspirateSpeed;
        private int[] _multiPointMixDispensePositionValue;
        private float[] _multiPointMixDispenseDistance;
        private float[] _multiPointMixDispenseSpeed;

        /// <summary>
        /// Gives starting values only to the eight mix position, distance and speed auto-properties
        /// and to the tip length. Every other property starts at 0, false or null.
        /// </summary>
        public MixMParamSH()
        {
            // Empty strings rather than null, so both position texts start out non-null.
            mixAspiratePositionText = "";
            mixAspiratePositionValue = 0;
            mixAspirateDistance = 0f;
            // Both speeds start at 100, while the position values and distances start at 0. A new
            // instance therefore has a non-zero aspirate speed and dispense speed, even if nothing
            // else is set.
            mixAspirateSpeed = 100f;
            mixDispensePositionText = "";
            mixDispensePositionValue = 0;
            mixDispenseDistance = 0f;
            mixDispenseSpeed = 100f;
            // Written to the field, not the property, so no PropertyChanged is raised. No handler
            // can be subscribed while the constructor runs, and 0f is already the float default.
            _currentLengthOfTip = 0f;
        }

        /// <summary>
        /// Shared setter pattern: store the value, then raise PropertyChanged. There is no equality
        /// check, so assigning the same value again still notifies. The name string must match the
        /// property name exactly, or bound listeners will not refresh after a rename.
        /// </summary>
        public float xAxisVal
        {
            get { return _xAxisVal; }
            set
            {
                _xAxisVal = value;
                // Skips raising when no handler is subscribed. Invoking the delegate while it is
                // null would throw NullReferenceException.
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }
        public float yAxisVal
        {
            get { return _yAxisVal; }
            set
            {
                _yAxisVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }
        public int armId
        {
            get { return _armId; }
            set
            {
                _armId = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }
        public int channelCount
        {
            get { return _channelCount; }
            set
            {
                _channelCount = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
        }
        /// <summary>
        /// Only replacing the whole array notifies. Writing one element in place, such as
        /// channelId[0] = 3, does not pass through this setter and raises nothing.
        /// </summary>
        public int[] channelId
        {
            get { return _channelId; }
            set
            {
                _channelId = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }
        /// <summary>
        /// Same array behaviour as channelId: element writes are silent, and only assigning a new
        /// array, or null, notifies.
        /// </summary>
        public float[] zAxisVal
        {
            get { return _zAxisVal; }
            set
            {
                _zAxisVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }
        /// <summary>
        /// Turning this flag off does not clear or check the survey values that follow. They keep
        /// their last values whether or not the flag is set.
        /// </summary>
        public bool isSurvey
        {
            get { return _isSurvey; }
            set
            {
                _isSurvey = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("isSurvey"));
                }
            }
        }
        public float surveyInitzVal
        {
            get { return _surveyInitzVal; }
            set
            {
                _surveyInitzVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("surveyInitzVal"));
                }
            }
        }
        /// <summary>
        /// surveyInitzVal and surveyMaxzVal are stored independently, and no ordering between them
        /// is checked here.
        /// </summary>
        public float surveyMaxzVal
        {
            get { return _surveyMaxzVal; }
            set
            {
                _surveyMaxzVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("surveyMaxzVal"));
                }
            }
        }
        public float wellBottomzAxisVal
        {
            get { return _wellBottomzAxisVal; }
            set
            {
                _wellBottomzAxisVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("wellBottomzAxisVal"));
                }
            }
        }
        public int surveyCoefficient
        {
            get { return _surveyCoefficient; }
            set
            {
                _surveyCoefficient = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("surveyCoefficient"));
                }
            }
        }
        public float surveySpeed
        {
            get { return _surveySpeed; }
            set
            {
                _surveySpeed = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("surveySpeed"));
                }
            }
        }
        public int surveyRetryCount
        {
            get { return _surveyRetryCount; }
            set
            {
                _surveyRetryCount = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("surveyRetryCount"));
                }
            }
        }
        /// <summary>
        /// A plain int with no enum or range check, so any int is accepted and stored.
        /// </summary>
        public int surveyFailHandleType
        {
            get { return _surveyFailHandleType; }
            set
            {
                _surveyFailHandleType = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("surveyFailHandleType"));
                }
            }
        }
        /// <summary>
        /// Like the other bools, this changes only when assigned. Nothing in this class sets it
        /// from other properties.
        /// </summary>
        public bool isEmptyVolumeAfterSurvey
        {
            get { return _isEmptyVolumeAfterSurvey; }
            set
            {
                _isEmptyVolumeAfterSurvey = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("isEmptyVolumeAfterSurvey"));
                }
            }
        }
        /// <summary>
        /// The followup settings below keep their values regardless of this flag. Clearing it does
        /// not reset them.
        /// </summary>
        public bool isMixFollowup
        {
            get { return _isMixFollowup; }
            set
            {
                _isMixFollowup = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("isMixFollowup"));
                }
            }
        }

        /// <summary>
        /// A plain int, so any value is accepted. Its meaning depends on the code that reads it.
        /// </summary>
        public int followupType
        {
            get { return _followupType; }
            set
            {
                _followupType = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("followupType"));
                }
            }
        }
        public float followupSpeed
        {
            get { return _followupSpeed; }
            set
            {
                _followupSpeed = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("followupSpeed"));
                }
            }
        }
        public float followupDistance
        {
            get { return _followupDistance; }
            set
            {
                _followupDistance = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("followupDistance"));
                }
            }
        }
        /// <summary>
        /// Stored as given. Nothing here computes it from wellDiameter, so the two can disagree if
        /// only one of them is updated.
        /// </summary>
        public float sectionalArea
        {
            get { return _sectionalArea; }
            set
            {
                _sectionalArea = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("sectionalArea"));
                }
            }
        }
        /// <summary>
        /// Accepts zero or negative counts unchanged. Any limit is left to the reader.
        /// </summary>
        public int mixCount
        {
            get { return _mixCount; }
            set
            {
                _mixCount = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("mixCount"));
                }
            }
        }
        public float mixvolume
        {
            get { return _mixvolume; }
            set
            {
                _mixvolume = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("mixvolume"));
                }
            }
        }
        /// <summary>
        /// Plain auto-properties with no notification. A listener bound to them sees later changes
        /// only when it reads the property again. The constructor gives them their starting values.
        /// </summary>
        public string mixAspiratePositionText { get; set; }
        public int mixAspiratePositionValue { get; set; }
        public float mixAspirateDistance { get; set; }
        public float mixAspirateSpeed { get; set; }
        /// <summary>
        /// Placed between the two auto-property groups, but unlike them it does notify on every
        /// assignment.
        /// </summary>
        public float beforeAirpAxisVal
        {
            get { return _beforeAirpAxisVal; }
            set
            {
                _beforeAirpAxisVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("beforeAirpAxisVal"));
                }
            }
        }
        /// <summary>
        /// Dispense counterparts of the aspirate group. Changing any of these four raises no
        /// PropertyChanged.
        /// </summary>
        public string mixDispensePositionText { get; set; }
        public int mixDispensePositionValue { get; set; }
        public float mixDispenseDistance { get; set; }
        public float mixDispenseSpeed { get; set; }
        /// <summary>
        /// A plain int with no validation, so any value is stored as given.
        /// </summary>
        public int liquidVolumeType
        {
            get { return _liquidVolumeType; }
            set
            {
                _liquidVolumeType = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("liquidVolumeType"));
                }
            }
        }
        public float wellzAxisVal
        {
            get { return _wellzAxisVal; }
            set
            {
                _wellzAxisVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("wellzAxisVal"));
                }
            }
        }
        /// <summary>
        /// Stored independently of wellzAxisVal and wellBottomzAxisVal. No relation among these z
        /// values is checked.
        /// </summary>
        public float basezAxisVal
        {
            get { return _basezAxisVal; }
            set
            {
                _basezAxisVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }
        public float yChannelGapVal
        {
            get { return _yChannelGapVal; }
            set
            {
                _yChannelGapVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yChannelGapVal"));
                }
            }
        }
        /// <summary>
        /// Notifies only when the array reference changes. Its length is not checked against
        /// channelCount.
        /// </summary>
        public float[] yChannelUnequalGapVal
        {
            get { return _yChannelUnequalGapVal; }
            set
            {
                _yChannelUnequalGapVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yChannelUnequalGapVal"));
                }
            }
        }
        public float tipVolume
        {
            get { return _tipVolume; }
            set
            {
                _tipVolume = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("tipVolume"));
                }
            }
        }
        /// <summary>
        /// The only property whose backing field the constructor also sets. Later assignments go
        /// through this setter and notify as usual.
        /// </summary>
        public float currentLengthOfTip
        {
            get { return _currentLengthOfTip; }
            set
            {
                _currentLengthOfTip = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("currentLengthOfTip"));
                }
            }
        }
        /// <summary>
        /// Stored as given. Zero or negative diameters are accepted, and sectionalArea is not
        /// recomputed from it.
        /// </summary>
        public float wellDiameter
        {
            get { return _wellDiameter; }
            set
            {
                _wellDiameter = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("wellDiameter"));
                }
            }
        }
        /// <summary>
        /// Clearing this flag leaves multiPointMixCount and the per-point arrays as they are.
        /// </summary>
        public bool isMultiPointMix
        {
            get { return _isMultiPointMix; }
            set
            {
                _isMultiPointMix = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("isMultiPointMix"));
                }
            }
        }
        /// <summary>
        /// Accepts any int, including 0 or a value larger than the per-point arrays, without
        /// adjusting those arrays.
        /// </summary>
        public int multiPointMixCount
        {
            get { return _multiPointMixCount; }
            set
            {
                _multiPointMixCount = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixCount"));
                }
            }
        }
        /// <summary>
        /// Each per-point array setter notifies only on reassignment. Filling an existing array
        /// element by element raises nothing, so listeners need a new array to see the change.
        /// </summary>
        public float[] multiPointMixAspirateXAxisOffsetVal
        {
            get { return _multiPointMixAspirateXAxisOffsetVal; }
            set
            {
                _multiPointMixAspirateXAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateXAxisOffsetVal"));
                }
            }
        }
        public float[] multiPointMixAspirateYAxisOffsetVal
        {
            get { return _multiPointMixAspirateYAxisOffsetVal; }
            set
            {
                _multiPointMixAspirateYAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateYAxisOffsetVal"));
                }
            }
        }
        public float[] multiPointMixDispenseXAxisOffsetVal
        {
            get { return _multiPointMixDispenseXAxisOffsetVal; }
            set
            {
                _multiPointMixDispenseXAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseXAxisOffsetVal"));
                }
            }
        }
        public float[] multiPointMixDispenseYAxisOffsetVal
        {
            get { return _multiPointMixDispenseYAxisOffsetVal; }
            set
            {
                _multiPointMixDispenseYAxisOffsetVal = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseYAxisOffsetVal"));
                }
            }
        }
        /// <summary>
        /// An int array, unlike the float distance and speed arrays. Each element is a position
        /// value, matching the single mixAspiratePositionValue.
        /// </summary>
        public int[] multiPointMixAspiratePositionValue
        {
            get { return _multiPointMixAspiratePositionValue; }
            set
            {
                _multiPointMixAspiratePositionValue = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspiratePositionValue"));
                }
            }
        }
        public float[] multiPointMixAspirateDistance
        {
            get { return _multiPointMixAspirateDistance; }
            set
            {
                _multiPointMixAspirateDistance = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateDistance"));
                }
            }
        }
        public float[] multiPointMixAspirateSpeed
        {
            get { return _multiPointMixAspirateSpeed; }
            set
            {
                _multiPointMixAspirateSpeed = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixAspirateSpeed"));
                }
            }
        }
        /// <summary>
        /// Dispense counterpart of multiPointMixAspiratePositionValue. Its length is independent of
        /// the aspirate arrays.
        /// </summary>
        public int[] multiPointMixDispensePositionValue
        {
            get { return _multiPointMixDispensePositionValue; }
            set
            {
                _multiPointMixDispensePositionValue = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispensePositionValue"));
                }
            }
        }
        public float[] multiPointMixDispenseDistance
        {
            get { return _multiPointMixDispenseDistance; }
            set
            {
                _multiPointMixDispenseDistance = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseDistance"));
                }
            }
        }
        /// <summary>
        /// The last per-point array. It follows the same rule: notifies on reassignment only, and
        /// may be null.
        /// </summary>
        public float[] multiPointMixDispenseSpeed
        {
            get { return _multiPointMixDispenseSpeed; }
            set
            {
                _multiPointMixDispenseSpeed = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("multiPointMixDispenseSpeed"));
                }
            }
        }



        /// <summary>
        /// A field-like event, so this class can test it for null and invoke it directly, as every
        /// setter does. Handlers run synchronously on the thread that runs the setter, before the
        /// setter returns.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
