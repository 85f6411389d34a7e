/*
 * Holds one coating parameter set as mutable properties that raise PropertyChanged, so a bound
 * view or other listener sees each assignment. Every setter stores the value and then raises the
 * event with a name obtained from DecodeString; no setter compares against the old value or
 * validates its input. The instance constructor first runs InitializeModule, then sets a few
 * defaults, then calls the InitializeInstance partial hook. The static constructor runs
 * InitializeType before the type is first used.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DriverLibrary;

namespace DriverLib.Engine
{
	public partial class CoatingMParamSH : INotifyPropertyChanged
	{
		/// <summary>
		/// Partial hook called last in the constructor, after the defaults are set; if no part of
		/// the class implements it, the C# compiler removes the call.
		/// </summary>
		static partial void InitializeInstance(CoatingMParamSH param);
		private float _xAxisVal;

		private float _yAxisVal;

		private int _armId;

		private int _channelCount;

		/// <summary>
		/// Six channel ids, all zero until set; the length is not enforced, because the channelId
		/// setter accepts any array, including null.
		/// </summary>
		private int[] _channelId = new int[6] { 0, 0, 0, 0, 0, 0 };

		/// <summary>
		/// Two hundred z values, all 0 by default; the getter returns this same array, so writing
		/// one of its elements changes the stored data without raising PropertyChanged.
		/// </summary>
		private float[] _zAxisVal = new float[200];

		private float _zAxisOffsetVal;

		private int _zAxisOffsetCount;

		/// <summary>
		/// Same 200-element default and shared-array behaviour as _zAxisVal.
		/// </summary>
		private float[] _zChAxisVal = new float[200];

		private int _coatingShape;

		private float _rangeVal;

		private float _basezAxisVal;

		private float _basezChAxisVal;

		private float _coatingSpeed;

		private bool _isFirstSupersonic;

		private bool _enableSupersonic;

		private float _currentLengthOfTip;

		private string _centerPointVal;

		private float _coatingTipsOutWidth;

		private float _coatingTipsInWidth;

		private float _xLengthOfGap;

		private float _yLengthOfGap;

		private string _latticeName;

		private float _yChannelGapVal;

		/// <summary>
		/// Six gaps, all 0 by default; as with the other arrays, only assigning a new array through
		/// the setter raises a notification.
		/// </summary>
		private float[] _yChannelUnequalGapVal = new float[6];

		public event PropertyChangedEventHandler PropertyChanged;

		public float xAxisVal
		{
			get
			{
				return _xAxisVal;
			}
			set
			{
				_xAxisVal = value;
				// The event fires on every assignment, even when the new value equals the old one,
				// and the ?. operator skips the call when nothing is subscribed; every setter
				// below follows this pattern with its own DecodeString id.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(13448)));
			}
		}

		public float yAxisVal
		{
			get
			{
				return _yAxisVal;
			}
			set
			{
				_yAxisVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(13468)));
			}
		}

		public int armId
		{
			get
			{
				return _armId;
			}
			set
			{
				_armId = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(13488)));
			}
		}

		public int channelCount
		{
			get
			{
				return _channelCount;
			}
			set
			{
				_channelCount = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16232)));
			}
		}

		public int[] channelId
		{
			get
			{
				return _channelId;
			}
			set
			{
				_channelId = value;
				// Replaces the array reference; listeners are notified only here, not when
				// elements of the array returned by the getter are changed.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16260)));
			}
		}

		public float[] zAxisVal
		{
			get
			{
				return _zAxisVal;
			}
			set
			{
				_zAxisVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(13502)));
			}
		}

		public float zAxisOffsetVal
		{
			get
			{
				return _zAxisOffsetVal;
			}
			set
			{
				_zAxisOffsetVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17122)));
			}
		}

		public int zAxisOffsetCount
		{
			get
			{
				return _zAxisOffsetCount;
			}
			set
			{
				_zAxisOffsetCount = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17154)));
			}
		}

		public float[] zChAxisVal
		{
			get
			{
				return _zChAxisVal;
			}
			set
			{
				_zChAxisVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17190)));
			}
		}

		public int coatingShape
		{
			get
			{
				return _coatingShape;
			}
			set
			{
				_coatingShape = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17214)));
			}
		}

		public float rangeVal
		{
			get
			{
				return _rangeVal;
			}
			set
			{
				_rangeVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17242)));
			}
		}

		public float basezAxisVal
		{
			get
			{
				return _basezAxisVal;
			}
			set
			{
				_basezAxisVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(14968)));
			}
		}

		public float basezChAxisVal
		{
			get
			{
				return _basezChAxisVal;
			}
			set
			{
				_basezChAxisVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17262)));
			}
		}

		public float coatingSpeed
		{
			get
			{
				return _coatingSpeed;
			}
			set
			{
				_coatingSpeed = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17294)));
			}
		}

		public bool isFirstSupersonic
		{
			get
			{
				return _isFirstSupersonic;
			}
			set
			{
				_isFirstSupersonic = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17404)));
			}
		}

		public bool enableSupersonic
		{
			get
			{
				return _enableSupersonic;
			}
			set
			{
				_enableSupersonic = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16846)));
			}
		}

		public float currentLengthOfTip
		{
			get
			{
				return _currentLengthOfTip;
			}
			set
			{
				_currentLengthOfTip = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(15164)));
			}
		}

		public string centerPointVal
		{
			get
			{
				return _centerPointVal;
			}
			set
			{
				_centerPointVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16882)));
			}
		}

		public float coatingTipsOutWidth
		{
			get
			{
				return _coatingTipsOutWidth;
			}
			set
			{
				_coatingTipsOutWidth = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17322)));
			}
		}

		public float coatingTipsInWidth
		{
			get
			{
				return _coatingTipsInWidth;
			}
			set
			{
				_coatingTipsInWidth = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17364)));
			}
		}

		public float xLengthOfGap
		{
			get
			{
				return _xLengthOfGap;
			}
			set
			{
				_xLengthOfGap = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16914)));
			}
		}

		public float yLengthOfGap
		{
			get
			{
				return _yLengthOfGap;
			}
			set
			{
				_yLengthOfGap = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16942)));
			}
		}

		public string latticeName
		{
			get
			{
				return _latticeName;
			}
			set
			{
				_latticeName = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(17046)));
			}
		}

		public float yChannelGapVal
		{
			get
			{
				return _yChannelGapVal;
			}
			set
			{
				_yChannelGapVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16334)));
			}
		}

		public float[] yChannelUnequalGapVal
		{
			get
			{
				return _yChannelUnequalGapVal;
			}
			set
			{
				_yChannelUnequalGapVal = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs((string)DecodeString(16366)));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CoatingMParamSH()
		{
			// Runs first, before any of the defaults below are assigned.
			InitializeModule();
			// These statements assign backing fields directly, so construction raises no
			// PropertyChanged events; numeric and bool fields not set here keep 0 or false.
			_isFirstSupersonic = false;
			_centerPointVal = (string)DecodeString(17108);
			_xLengthOfGap = 0f;
			_yLengthOfGap = 0f;
			_latticeName = "";
			// Runs last, so a partial implementation sees the defaults above and can override
			// them.
			InitializeInstance(this);
		}

		/// <summary>
		/// The runtime runs a static constructor once, before the first instance is created or any
		/// static member is used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static CoatingMParamSH()
			=> InitializeType();

		/// <summary>
		/// Returns an object that callers cast to string; the setters pass the result as the
		/// PropertyChangedEventArgs name, so an id that yields a non-string object makes that cast
		/// throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DecodeString(int id)
			=> S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(id);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeModule()
			=> vkeisfLXpQ6Qy9ug83k.T67xShLq0RrOCOe8kh1.g2YyIMRzSIsZ0();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeType()
			=> iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
	}
}
