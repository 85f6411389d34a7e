/*
 * Holds one set of aspirate settings as a mutable object whose changes listeners such as data
 * bindings can observe. It stores positions, delays, surveying, follow-up, mixing, air gaps, wall
 * knocking, multi-point mixing and aspirate checks, each in a field behind a property. Most
 * setters store the value and then raise PropertyChanged, with the changed-property name obtained
 * by passing a numeric id to GetString. The eight mixAspirate/mixDispense position, distance,
 * speed and text setters store without raising anything. Construction runs the static
 * InitializeModule once for the type, then InitializeRuntime per instance, writes a few defaults
 * directly to fields, and finally calls the CompleteInitialization hook.
 */
namespace DriverLib.Engine
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Threading;

  public partial class AspirateMParam : INotifyPropertyChanged
  {
    /// <summary>
    /// Hook called as the last step of the public constructor, after every explicit default has
    /// been written, so an implementation can override those defaults or read a fully defaulted
    /// instance. Because it is a void partial method with no access modifier, the language lets it
    /// have no implementing declaration, in which case the call and its argument evaluation are
    /// dropped.
    /// </summary>
    static partial void CompleteInitialization(AspirateMParam param);
    /// <summary>
    /// Keeps the handler field out of debugger variable views. It holds null while nobody is
    /// subscribed and the combined invocation list otherwise, and it is only ever replaced as a
    /// whole by the compare-and-swap loops in the event accessors below.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PropertyChangedEventHandler _propertyChanged;

    /// <summary>
    /// Backing fields for the public properties: setters write them, and the constructor writes a
    /// handful of values directly. Every field the constructor does not touch starts at the
    /// language default of 0, 0f, false or null.
    /// </summary>
    private float _xAxisVal;

    private float _yAxisVal;

    private int _armId;

    private float _zAxisVal;

    private float _pAxisVal;

    private int _beforeAspirateDelay;

    private int _afterAspirateDelay;

    private bool _isSurvey;

    private float _surveyInitzVal;

    private float _surveyMaxzVal;

    private float _wellBottomzAxisVal;

    private float _surveySpeed;

    private int _surveyCoefficient;

    private int _surveyRetryCount;

    private int _surveyFailHandleType;

    private bool _isMixFollowup;

    private int _followupType;

    private float _followupSpeed;

    private float _followupDistance;

    private float _sectionalArea;

    private bool _isMix;

    private int _mixCount;

    private float _mixzAxisVal;

    private float _mixvolume;

    /// <summary>
    /// Set to an empty string by the constructor instead of being left null. A later set can still
    /// store null, because the setter does not check the value.
    /// </summary>
    private string _mixAspiratePositionText;

    private int _mixAspiratePositionValue;

    private float _mixAspirateDistance;

    private float _mixAspirateSpeed;

    private string _mixDispensePositionText;

    private int _mixDispensePositionValue;

    private float _mixDispenseDistance;

    private float _mixDispenseSpeed;

    private int _liquidVolumeType;

    private float _aspirateSpeed;

    private float _aspirateAcceleration;

    private float _aspirateDeceleration;

    private int _aspirateDelay;

    private bool _isBeforeAir;

    private float _beforeAirpAxisVal;

    private int _beforeAirDelay;

    private bool _isAfterAir;

    private float _afterAirpAxisVal;

    private int _afterAirDelay;

    private float _wellzAxisVal;

    private float _aspirateEnterSpeed;

    private float _aspirateOutSpeed;

    private bool _isIncLiquidBefore;

    private float _incLiquidBeforepAxisVal;

    private bool _isIncLiquidAfter;

    private float _incLiquidAfterpAxisVal;

    private bool _isKnockWall;

    private int _knockDirection;

    private float _knockSpeed;

    private int _knockWallDelay;

    private float _knockWellzAxisVal;

    private float _knockWellxOryAxisVal;

    private float _basezAxisVal;

    private float _wellDiameter;

    private float _xAxisKnockOffsetVal;

    private float _yAxisKnockOffsetVal;

    /// <summary>
    /// Defaults to true in the constructor, as do the three specific aspirate-check flags further
    /// down. Their thresholds are not set there, so they start at 0.
    /// </summary>
    private bool _isCheckAspirate;

    private float _tipVolume;

    private float _currentLengthOfTip;

    private bool _isMultiPointMix;

    private int _multiPointMixCount;

    /// <summary>
    /// The multi-point mix arrays start as null because the constructor leaves them alone. A
    /// consumer must assign them before indexing into them.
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

    private bool _isCheckAspirateEmpty;

    private bool _isCheckAspirateBlock;

    private bool _isCheckAspirateFoam;

    private int _aspirateEmptyThreshhold;

    private int _aspirateBlockThreshhold;

    private int _aspirateFoamThreshhold;

    /// <summary>
    /// Explicit add and remove accessors over _propertyChanged. Both update the field with the same
    /// lock-free retry loop, so concurrent subscribe and unsubscribe calls never overwrite each
    /// other's changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      // NoInlining keeps this accessor as a separate call instead of letting the JIT merge it into
      // its callers. The same attribute sits on every accessor and every method with a body in
      // this class.
      [MethodImpl(MethodImplOptions.NoInlining)]
      add
      {
        // Snapshot of the current list. Delegates are immutable, so the new list is built from
        // this snapshot without touching the field.
        PropertyChangedEventHandler propertyChangedEventHandler = _propertyChanged;
        PropertyChangedEventHandler propertyChangedEventHandler2;
        // Worked case with two threads adding A and B to an empty event. Both snapshot null, and
        // thread 1 swaps in A. Thread 2's swap fails because CompareExchange returns A instead of
        // null, so it loops, snapshots A, builds A+B and succeeds on the second pass.
        do
        {
          propertyChangedEventHandler2 = propertyChangedEventHandler;
          // Delegate.Combine returns the other operand when one side is null. So the first
          // subscriber becomes the list itself, and adding a null handler leaves the list
          // unchanged.
          PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
          // Writes value2 only if the field still holds the snapshot, and returns whatever the
          // field held. A different return means another thread changed the list first, so the
          // work is redone from that fresh value.
          propertyChangedEventHandler = Interlocked.CompareExchange(ref _propertyChanged, value2, propertyChangedEventHandler2);
        }
        while (propertyChangedEventHandler != propertyChangedEventHandler2);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      remove
      {
        // Same retry pattern as add, with removal in place of combination.
        PropertyChangedEventHandler propertyChangedEventHandler = _propertyChanged;
        PropertyChangedEventHandler propertyChangedEventHandler2;
        do
        {
          propertyChangedEventHandler2 = propertyChangedEventHandler;
          // Delegate.Remove takes out only the last matching occurrence and returns the list
          // unchanged when the handler is not subscribed. It returns null when the last handler
          // goes, which puts the field back into its no-subscriber state.
          PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
          propertyChangedEventHandler = Interlocked.CompareExchange(ref _propertyChanged, value2, propertyChangedEventHandler2);
        }
        while (propertyChangedEventHandler != propertyChangedEventHandler2);
      }
    }

    /// <summary>
    /// Pattern shared by every notifying property: the setter writes the field, then raises
    /// PropertyChanged if anyone is subscribed. There is no equality check, so assigning 5 twice
    /// raises two events. There is no range check either, so any float, including negative values
    /// or NaN, is stored.
    /// </summary>
    public float xAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _xAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The field is written before the event fires, so a handler that reads xAxisVal back sees
        // the new value.
        _xAxisVal = value;
        // Skipping the call when nobody is subscribed also skips allocating the event arguments
        // and calling GetString.
        if (_propertyChanged != null)
        {
          // Handlers run synchronously on the setter's thread. If one throws, the exception leaves
          // the setter with the new value already stored, and any later handlers in the list are
          // not called.
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13448)));
        }
      }
    }

    /// <summary>
    /// Same store-then-notify behaviour as xAxisVal, with its own id passed to GetString.
    /// </summary>
    public float yAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _yAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _yAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13468)));
        }
      }
    }

    /// <summary>
    /// An int with no bounds check in this class; whatever value is assigned is kept and announced.
    /// </summary>
    public int armId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _armId;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _armId = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13488)));
        }
      }
    }

    public float zAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _zAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _zAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13502)));
        }
      }
    }

    public float pAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _pAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _pAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13522)));
        }
      }
    }

    /// <summary>
    /// Delay values are plain ints: negative numbers are accepted and stored as given. Nothing here
    /// links this value to afterAspirateDelay or to the other delay fields.
    /// </summary>
    public int beforeAspirateDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _beforeAspirateDelay;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _beforeAspirateDelay = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13542)));
        }
      }
    }

    public int afterAspirateDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _afterAspirateDelay;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _afterAspirateDelay = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13584)));
        }
      }
    }

    /// <summary>
    /// Setting this flag does not clear or change the survey fields below. Those are stored and
    /// announced independently, whether the flag is true or false.
    /// </summary>
    public bool isSurvey
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isSurvey;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isSurvey = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13624)));
        }
      }
    }

    public float surveyInitzVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _surveyInitzVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _surveyInitzVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13644)));
        }
      }
    }

    public float surveyMaxzVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _surveyMaxzVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _surveyMaxzVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13676)));
        }
      }
    }

    public float wellBottomzAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _wellBottomzAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _wellBottomzAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13706)));
        }
      }
    }

    /// <summary>
    /// Stored as given; zero is not rejected here, so any check against a zero speed has to happen
    /// in the code that reads it.
    /// </summary>
    public float surveySpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _surveySpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _surveySpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13746)));
        }
      }
    }

    public int surveyCoefficient
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _surveyCoefficient;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _surveyCoefficient = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13772)));
        }
      }
    }

    /// <summary>
    /// A count held as an int; zero and negative values are not rejected here.
    /// </summary>
    public int surveyRetryCount
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _surveyRetryCount;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _surveyRetryCount = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13810)));
        }
      }
    }

    /// <summary>
    /// An int selector with no enumeration type to restrict it, so any int value is accepted and
    /// announced.
    /// </summary>
    public int surveyFailHandleType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _surveyFailHandleType;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _surveyFailHandleType = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13846)));
        }
      }
    }

    /// <summary>
    /// Independent of isMix: each flag is stored on its own, and neither setter changes the other.
    /// </summary>
    public bool isMixFollowup
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isMixFollowup;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isMixFollowup = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13890)));
        }
      }
    }

    public int followupType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _followupType;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _followupType = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13920)));
        }
      }
    }

    /// <summary>
    /// Like the other follow-up settings, stored regardless of isMixFollowup and followupType.
    /// </summary>
    public float followupSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _followupSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _followupSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13948)));
        }
      }
    }

    public float followupDistance
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _followupDistance;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _followupDistance = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(13978)));
        }
      }
    }

    /// <summary>
    /// A float stored as given; a value of 0 is not rejected here.
    /// </summary>
    public float sectionalArea
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _sectionalArea;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _sectionalArea = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14014)));
        }
      }
    }

    /// <summary>
    /// Toggling isMix leaves mixCount, mixzAxisVal and mixvolume as they were.
    /// </summary>
    public bool isMix
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isMix;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isMix = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14044)));
        }
      }
    }

    /// <summary>
    /// An int with no lower bound here, so 0 or a negative count is stored unchanged.
    /// </summary>
    public int mixCount
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixCount;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixCount = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14058)));
        }
      }
    }

    public float mixzAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixzAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixzAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14078)));
        }
      }
    }

    public float mixvolume
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixvolume;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixvolume = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14104)));
        }
      }
    }

    /// <summary>
    /// First of eight mix aspirate/dispense settings whose setters only store the value. They raise
    /// no PropertyChanged, so a subscriber never learns of changes to them and must read them back
    /// itself.
    /// </summary>
    public string mixAspiratePositionText
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixAspiratePositionText;
      }
      // Can replace the empty-string default with null, since nothing checks the assigned value.
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixAspiratePositionText = value;
      }
    }

    /// <summary>
    /// The int value and the text above are separate fields; setting one does not update the other.
    /// </summary>
    public int mixAspiratePositionValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixAspiratePositionValue;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixAspiratePositionValue = value;
      }
    }

    public float mixAspirateDistance
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixAspirateDistance;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixAspirateDistance = value;
      }
    }

    /// <summary>
    /// Defaults to 100f from the constructor, as does mixDispenseSpeed; the two mix distances
    /// default to 0f.
    /// </summary>
    public float mixAspirateSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixAspirateSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixAspirateSpeed = value;
      }
    }

    public string mixDispensePositionText
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixDispensePositionText;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixDispensePositionText = value;
      }
    }

    public int mixDispensePositionValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixDispensePositionValue;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixDispensePositionValue = value;
      }
    }

    public float mixDispenseDistance
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixDispenseDistance;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixDispenseDistance = value;
      }
    }

    /// <summary>
    /// Last of the eight silent setters; the properties that follow notify again.
    /// </summary>
    public float mixDispenseSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _mixDispenseSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _mixDispenseSpeed = value;
      }
    }

    /// <summary>
    /// An int selector accepted as is; no set of allowed values is enforced here.
    /// </summary>
    public int liquidVolumeType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _liquidVolumeType;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _liquidVolumeType = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14126)));
        }
      }
    }

    /// <summary>
    /// The speed, acceleration and deceleration values are independent floats. No ordering or ratio
    /// between them is checked in this class.
    /// </summary>
    public float aspirateSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14162)));
        }
      }
    }

    public float aspirateAcceleration
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateAcceleration;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateAcceleration = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14192)));
        }
      }
    }

    public float aspirateDeceleration
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateDeceleration;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateDeceleration = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14236)));
        }
      }
    }

    public int aspirateDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateDelay;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateDelay = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14280)));
        }
      }
    }

    /// <summary>
    /// Stored separately from beforeAirpAxisVal and beforeAirDelay; turning the flag off does not
    /// reset them.
    /// </summary>
    public bool isBeforeAir
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isBeforeAir;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isBeforeAir = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14310)));
        }
      }
    }

    public float beforeAirpAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _beforeAirpAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _beforeAirpAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14336)));
        }
      }
    }

    public int beforeAirDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _beforeAirDelay;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _beforeAirDelay = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14374)));
        }
      }
    }

    /// <summary>
    /// Same independence as isBeforeAir: afterAirpAxisVal and afterAirDelay keep their values
    /// whatever this flag holds.
    /// </summary>
    public bool isAfterAir
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isAfterAir;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isAfterAir = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14406)));
        }
      }
    }

    public float afterAirpAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _afterAirpAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _afterAirpAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14430)));
        }
      }
    }

    public int afterAirDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _afterAirDelay;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _afterAirDelay = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14466)));
        }
      }
    }

    /// <summary>
    /// A float stored without comparison to zAxisVal or the other z values; any relation between
    /// them is left to the code that uses this object.
    /// </summary>
    public float wellzAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _wellzAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _wellzAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14496)));
        }
      }
    }

    public float aspirateEnterSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateEnterSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateEnterSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14524)));
        }
      }
    }

    public float aspirateOutSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateOutSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateOutSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14564)));
        }
      }
    }

    /// <summary>
    /// The flag and IncLiquidBeforepAxisVal are separate properties, each announced on its own set.
    /// </summary>
    public bool isIncLiquidBefore
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isIncLiquidBefore;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isIncLiquidBefore = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14600)));
        }
      }
    }

    public float IncLiquidBeforepAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _incLiquidBeforepAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _incLiquidBeforepAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14638)));
        }
      }
    }

    public bool isIncLiquidAfter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isIncLiquidAfter;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isIncLiquidAfter = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14688)));
        }
      }
    }

    public float IncLiquidAfterpAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _incLiquidAfterpAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _incLiquidAfterpAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14724)));
        }
      }
    }

    /// <summary>
    /// Clearing this flag leaves every knock setting below untouched.
    /// </summary>
    public bool isKnockWall
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isKnockWall;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isKnockWall = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14772)));
        }
      }
    }

    /// <summary>
    /// An int selector with no enumeration type, so any int value is accepted.
    /// </summary>
    public int knockDirection
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _knockDirection;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _knockDirection = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14798)));
        }
      }
    }

    public float knockSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _knockSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _knockSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14830)));
        }
      }
    }

    public int knockWallDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _knockWallDelay;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _knockWallDelay = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14854)));
        }
      }
    }

    /// <summary>
    /// The two knock position values are plain floats, stored and announced like the others with no
    /// range check.
    /// </summary>
    public float knockWellzAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _knockWellzAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _knockWellzAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14886)));
        }
      }
    }

    public float knockWellxOryAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _knockWellxOryAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _knockWellxOryAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14924)));
        }
      }
    }

    /// <summary>
    /// Stored as given; nothing here derives it from, or checks it against, the well values.
    /// </summary>
    public float basezAxisVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _basezAxisVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _basezAxisVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14968)));
        }
      }
    }

    /// <summary>
    /// A diameter of 0 or a negative value is accepted here unchanged.
    /// </summary>
    public float wellDiameter
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _wellDiameter;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _wellDiameter = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(14996)));
        }
      }
    }

    /// <summary>
    /// The x and y knock offsets are separate floats; setting one does not touch the other.
    /// </summary>
    public float xAxisKnockOffsetVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _xAxisKnockOffsetVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _xAxisKnockOffsetVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15024)));
        }
      }
    }

    public float yAxisKnockOffsetVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _yAxisKnockOffsetVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _yAxisKnockOffsetVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15066)));
        }
      }
    }

    /// <summary>
    /// Defaults to true from the constructor, so a fresh instance reports true here until it is
    /// cleared.
    /// </summary>
    public bool isCheckAspirate
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isCheckAspirate;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isCheckAspirate = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15108)));
        }
      }
    }

    /// <summary>
    /// Starts at 0f because the constructor does not set it.
    /// </summary>
    public float tipVolume
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _tipVolume;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _tipVolume = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15142)));
        }
      }
    }

    /// <summary>
    /// The constructor writes 0f here explicitly, which matches the language default.
    /// </summary>
    public float currentLengthOfTip
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _currentLengthOfTip;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _currentLengthOfTip = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15164)));
        }
      }
    }

    /// <summary>
    /// Does not create, clear or resize the multi-point arrays that follow; it is stored on its
    /// own.
    /// </summary>
    public bool isMultiPointMix
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isMultiPointMix;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isMultiPointMix = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15204)));
        }
      }
    }

    /// <summary>
    /// Nothing here ties this count to the lengths of the multi-point arrays that follow. A count
    /// of 3 with arrays of length 2, or with null arrays, is stored without complaint.
    /// </summary>
    public int multiPointMixCount
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixCount;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixCount = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15238)));
        }
      }
    }

    /// <summary>
    /// The setter keeps the caller's array reference, not a copy. Later writes to its elements
    /// therefore change this object's data without raising PropertyChanged; only assigning a new
    /// array, or null, raises it.
    /// </summary>
    public float[] multiPointMixAspirateXAxisOffsetVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixAspirateXAxisOffsetVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixAspirateXAxisOffsetVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15278)));
        }
      }
    }

    /// <summary>
    /// Same reference semantics as the aspirate x offsets; the x and y arrays are separate and need
    /// not have equal lengths.
    /// </summary>
    public float[] multiPointMixAspirateYAxisOffsetVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixAspirateYAxisOffsetVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixAspirateYAxisOffsetVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15352)));
        }
      }
    }

    public float[] multiPointMixDispenseXAxisOffsetVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixDispenseXAxisOffsetVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixDispenseXAxisOffsetVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15426)));
        }
      }
    }

    public float[] multiPointMixDispenseYAxisOffsetVal
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixDispenseYAxisOffsetVal;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixDispenseYAxisOffsetVal = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15500)));
        }
      }
    }

    /// <summary>
    /// Int-array counterpart of the float arrays: stored by reference, null allowed, and announced
    /// only when the array reference itself is assigned.
    /// </summary>
    public int[] multiPointMixAspiratePositionValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixAspiratePositionValue;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixAspiratePositionValue = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15574)));
        }
      }
    }

    public float[] multiPointMixAspirateDistance
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixAspirateDistance;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixAspirateDistance = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15646)));
        }
      }
    }

    public float[] multiPointMixAspirateSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixAspirateSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixAspirateSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15708)));
        }
      }
    }

    public int[] multiPointMixDispensePositionValue
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixDispensePositionValue;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixDispensePositionValue = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15764)));
        }
      }
    }

    public float[] multiPointMixDispenseDistance
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixDispenseDistance;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixDispenseDistance = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15836)));
        }
      }
    }

    public float[] multiPointMixDispenseSpeed
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _multiPointMixDispenseSpeed;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _multiPointMixDispenseSpeed = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15898)));
        }
      }
    }

    /// <summary>
    /// Starts true, as do isCheckAspirateBlock and isCheckAspirateFoam; clearing it leaves
    /// aspirateEmptyThreshhold unchanged.
    /// </summary>
    public bool isCheckAspirateEmpty
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isCheckAspirateEmpty;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isCheckAspirateEmpty = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15954)));
        }
      }
    }

    public bool isCheckAspirateBlock
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isCheckAspirateBlock;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isCheckAspirateBlock = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(15998)));
        }
      }
    }

    public bool isCheckAspirateFoam
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _isCheckAspirateFoam;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _isCheckAspirateFoam = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(16042)));
        }
      }
    }

    /// <summary>
    /// Starts at 0 because the constructor does not set it; any int, including a negative one, is
    /// stored.
    /// </summary>
    public int aspirateEmptyThreshhold
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateEmptyThreshhold;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateEmptyThreshhold = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(16084)));
        }
      }
    }

    public int aspirateBlockThreshhold
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateBlockThreshhold;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateBlockThreshhold = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(16134)));
        }
      }
    }

    public int aspirateFoamThreshhold
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _aspirateFoamThreshhold;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        _aspirateFoamThreshhold = value;
        if (_propertyChanged != null)
        {
          _propertyChanged(this, new PropertyChangedEventArgs(GetString(16184)));
        }
      }
    }

    /// <summary>
    /// Runs once per type, before the first instance is built or any static member such as
    /// GetString is used. So InitializeModule always precedes InitializeRuntime and every GetString
    /// call.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static AspirateMParam()
    {
      InitializeModule();
    }

    /// <summary>
    /// Builds an instance whose fields hold the language defaults, except for the values written
    /// below.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public AspirateMParam()
    {
      // Runs on every construction, before any of the field writes that follow.
      InitializeRuntime();
      // Fields are set directly rather than through the properties, so construction raises no
      // PropertyChanged; no subscriber could exist yet in any case.
      _mixAspiratePositionText = "";
      _mixAspiratePositionValue = 0;
      _mixAspirateDistance = 0f;
      // The two mix speeds default to 100f, while both distances and both position values default
      // to 0. A fresh instance therefore reports mixAspirateSpeed 100 and mixAspirateDistance 0.
      _mixAspirateSpeed = 100f;
      _mixDispensePositionText = "";
      _mixDispensePositionValue = 0;
      _mixDispenseDistance = 0f;
      _mixDispenseSpeed = 100f;
      // All four aspirate-check flags start true, while their three thresholds stay at 0.
      _isCheckAspirate = true;
      // Same as the language default for a float field; the write does not change the value.
      _currentLengthOfTip = 0f;
      _isCheckAspirateEmpty = true;
      _isCheckAspirateBlock = true;
      _isCheckAspirateFoam = true;
      // Runs last so an implementation sees, and can override, every default set above.
      CompleteInitialization(this);
    }

    /// <summary>
    /// Returns the result of the lookup for id, cast to string. If that lookup returns a non-string
    /// object, the cast throws InvalidCastException, which leaves the calling setter with its field
    /// already written.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string GetString(int id)
    {
      return (string)S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(id);
    }

    /// <summary>
    /// Static and internal, yet called from the public constructor on every construction. It takes
    /// no arguments, so it is not handed the instance being built.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeRuntime()
    {
      vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();
    }

    /// <summary>
    /// Invoked by the static constructor, which the runtime runs at most once for this type.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InitializeModule()
    {
      iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
    }
  }
}
