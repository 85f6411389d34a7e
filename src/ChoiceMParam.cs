/*
 * Holds one set of motion and selection settings (axis values and offsets, arm and channel ids,
 * mode, delays, gap lengths and similar values) as a bindable object that reports changes through
 * INotifyPropertyChanged. Each public setter writes its backing field and then calls
 * RaisePropertyChanged with an integer id. ResolveString turns that id into the name carried by
 * the event. The constructor writes its defaults straight into the fields and calls the
 * CompleteInitialization hook last. ResolveString also supplies the default for centerPointVal, so
 * notifications and that default both depend on the O19GKiLbghTGXBtX7BZ lookup.
 */
using System.ComponentModel;
using DriverLib.Engine.S4HGQnLQWYHJlNdesNX;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
	public partial class ChoiceMParam : INotifyPropertyChanged
	{
		/// <summary>
		/// Partial hook that runs at the end of the constructor and sees the defaults already in
		/// place; without an implementing part, the call does nothing.
		/// </summary>
		static partial void CompleteInitialization(ChoiceMParam param);
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The backing fields are written only by their own setters and the constructor, and
		/// writing a field directly skips the change notification.
		/// </summary>
		private float _xAxisVal;

		private float _xAxisOffsetVal;

		private float _yAxisVal;

		private float _yAxisOffsetVal;

		private int _armId;

		private int _channelId;

		private float _zAxisVal;

		private int _choiceMode;

		private float _basezAxisVal;

		private int _choiceAfterDelay;

		private bool _enableSupersonic;

		private float _currentLengthOfTip;

		/// <summary>
		/// Unlike latticeName, this string field gets a non-null default in the constructor.
		/// </summary>
		private string _centerPointVal;

		private float _xLengthOfGap;

		private float _yLengthOfGap;

		private int _choiceTimeOnSameplace;

		private float _zPressDownVal;

		private string _latticeName;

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
				// The setter does not compare against the old value, so assigning the same number
				// again still raises PropertyChanged, and listeners have to tolerate repeated
				// notifications.
				_xAxisVal = value;
				// The id passed here has to correspond to this property, because bound listeners
				// use the resolved string to decide which value to read again.
				RaisePropertyChanged(13448);
			}
		}

		public float xAxisOffsetVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _xAxisOffsetVal;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_xAxisOffsetVal = value;
				RaisePropertyChanged(16722);
			}
		}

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
				RaisePropertyChanged(13468);
			}
		}

		public float yAxisOffsetVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _yAxisOffsetVal;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_yAxisOffsetVal = value;
				RaisePropertyChanged(16754);
			}
		}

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
				RaisePropertyChanged(13488);
			}
		}

		public int channelId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _channelId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_channelId = value;
				RaisePropertyChanged(16260);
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
				RaisePropertyChanged(13502);
			}
		}

		public int choiceMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _choiceMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_choiceMode = value;
				RaisePropertyChanged(16786);
			}
		}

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
				RaisePropertyChanged(14968);
			}
		}

		public int choiceAfterDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _choiceAfterDelay;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_choiceAfterDelay = value;
				RaisePropertyChanged(16810);
			}
		}

		public bool enableSupersonic
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _enableSupersonic;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_enableSupersonic = value;
				RaisePropertyChanged(16846);
			}
		}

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
				RaisePropertyChanged(15164);
			}
		}

		public string centerPointVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _centerPointVal;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_centerPointVal = value;
				RaisePropertyChanged(16882);
			}
		}

		public float xLengthOfGap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _xLengthOfGap;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_xLengthOfGap = value;
				RaisePropertyChanged(16914);
			}
		}

		public float yLengthOfGap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _yLengthOfGap;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_yLengthOfGap = value;
				RaisePropertyChanged(16942);
			}
		}

		public int choiceTimeOnSameplace
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _choiceTimeOnSameplace;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_choiceTimeOnSameplace = value;
				RaisePropertyChanged(16970);
			}
		}

		public float zPressDownVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _zPressDownVal;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_zPressDownVal = value;
				RaisePropertyChanged(17016);
			}
		}

		public string latticeName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _latticeName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_latticeName = value;
				RaisePropertyChanged(17046);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ChoiceMParam()
		{
			// Fields are set directly rather than through the properties, so construction raises
			// no PropertyChanged; fields not listed keep their type defaults, which are zero for
			// numbers and null for latticeName.
			_enableSupersonic = true;
			_centerPointVal = ResolveString(17108);
			_xLengthOfGap = 0f;
			_yLengthOfGap = 0f;
			_zPressDownVal = 0f;
			_currentLengthOfTip = 0f;
			// Because the hook runs after every assignment above, any extra setup it does can
			// override these defaults.
			CompleteInitialization(this);
		}

		private void RaisePropertyChanged(int nameId)
		{
			// Copying the delegate into a local before the null check means a subscriber removed
			// on another thread between the check and the call cannot cause a
			// NullReferenceException.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				// The sender is this instance, and each raise builds a new event-args object
				// carrying the string resolved from nameId.
				handler(this, new PropertyChangedEventArgs(ResolveString(nameId)));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ResolveString(int id)
		{
			// Looks the id up through HbQa4VotRen and casts the result to string, so a non-string
			// result throws InvalidCastException while null is returned as null.
			return (string)O19GKiLbghTGXBtX7BZ.HbQa4VotRen(id);
		}
	}
}
