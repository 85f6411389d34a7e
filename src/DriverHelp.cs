/*
 * Holds axis, arm and channel parameters whose property setters notify listeners through
 * INotifyPropertyChanged, plus plain containers for an operation's result and its alarms. Each
 * setter stores its value and then raises PropertyChanged through the shared propertyChanged
 * delegate, which the event's add and remove accessors update without locks. HxResult and
 * AlarmSummarize only hold data; their constructors create their lists so callers can add to them
 * at once.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DriverLib.Engine
{
	public partial class UnloadTipsMParamWH : INotifyPropertyChanged
	{
		/// <summary>
		/// Backing delegate for the PropertyChanged event; the accessors replace it atomically and
		/// every setter reads it to raise notifications.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PropertyChangedEventHandler propertyChanged;
		private float xAxisValue;
		private float yAxisValue;
		private int armIdValue;
		private int channelCountValue;
		/// <summary>
		/// Arrays are kept by reference, so changing an element in place raises no notification;
		/// only assigning a new array through the property does.
		/// </summary>
		private int[] channelIdValues;
		private float[] zAxisValues;
		private float basezAxisValue;
		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				// Lock-free add: take a snapshot, combine the handler into a new delegate, and
				// publish it only if the field still equals the snapshot. If another thread
				// changed the field first, CompareExchange returns that newer value and the loop
				// retries with it, so no concurrent subscription is lost.
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				while (true)
				{
					PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange(ref propertyChanged, value2, propertyChangedEventHandler2);
					if ((object)propertyChangedEventHandler != propertyChangedEventHandler2)
					{
						continue;
					}
					break;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				// Same retry loop as add; Delegate.Remove returns the list unchanged when the
				// handler is not subscribed, so removing an absent handler is harmless.
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				while (true)
				{
					PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange(ref propertyChanged, value2, propertyChangedEventHandler2);
					if ((object)propertyChangedEventHandler != propertyChangedEventHandler2)
					{
						continue;
					}
					break;
				}
			}
		}

		public float xAxisVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return xAxisValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// The value is stored before notifying, so handlers read the new value. No
				// equality check is made, so assigning the same value still raises the event.
				xAxisValue = value;
				// Copying the delegate to a local means an unsubscribe on another thread between
				// the null check and the call cannot leave a null delegate to invoke.
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		public float yAxisVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return yAxisValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				yAxisValue = value;
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		public int armId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return armIdValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				armIdValue = value;
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		public int channelCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return channelCountValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				channelCountValue = value;
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		public int[] channelId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return channelIdValues;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Stores the caller's array itself, not a copy.
				channelIdValues = value;
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		public float[] zAxisVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return zAxisValues;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				zAxisValues = value;
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		public float basezAxisVal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return basezAxisValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				basezAxisValue = value;
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, new PropertyChangedEventArgs(""));
				}
			}
		}

		/// <summary>
		/// Leaves every field at its default: zero numbers and null arrays until they are assigned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UnloadTipsMParamWH()
		{
		}
	}
	/// <summary>
	/// Result of an operation: its outcome, text information, one alarm code and message, and lists
	/// of details and individual alarms.
	/// </summary>
	public class HxResult
	{
		public ResultType Result;

		public string Information;

		public string AlarmInfo;

		public DriverLibrary.AlarmCodeType AlarmCode;

		public System.Collections.Generic.List<string> Details;

		public System.Collections.Generic.List<AlarmSummarize> AlarmCollection;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HxResult()
		{
			// AlarmCode starts as SioErrCode until a caller sets it, and both lists start empty
			// rather than null.
			AlarmCode = DriverLibrary.AlarmCodeType.SioErrCode;
			Details = new System.Collections.Generic.List<string>();
			AlarmCollection = new System.Collections.Generic.List<AlarmSummarize>();
		}
	}
	/// <summary>
	/// One alarm entry; only Details is initialised, so AlarmCode keeps its enum default unless
	/// set.
	/// </summary>
	public class AlarmSummarize
	{
		public string AlarmInfo;

		public DriverLibrary.AlarmCodeType AlarmCode;

		public System.Collections.Generic.List<string> Details;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AlarmSummarize()
		{
			Details = new System.Collections.Generic.List<string>();
		}
	}


}
