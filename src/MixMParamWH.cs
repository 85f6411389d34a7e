/*
 * Holds the parameters for one mixing step: coordinates, arm and channel selection, survey flag,
 * mix count and volume, aspirate and dispense settings, liquid volume type and reference heights.
 * Most setters store the value and then raise PropertyChanged with the property's own name, so a
 * listener reading it back sees the new value. The aspirate and dispense position, distance and
 * speed properties only store. No property checks ranges or ties one value to another.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    /// <summary>
    /// Implements INotifyPropertyChanged so instances can be data-bound: listeners subscribe to
    /// PropertyChanged and read the named property back when it fires.
    /// </summary>
    public class MixMParamWH : INotifyPropertyChanged
    {
		/// <summary>
		/// Null until something subscribes, which is why every notifying setter checks it before
		/// invoking.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		private float _xAxisVal;
		public float xAxisVal
		{
			get {{ return this._xAxisVal; }}
			set {{
				// The field is written before the event fires. The event is raised even when the
				// new value equals the old one, so setting 5 over an existing 5 still notifies.
				this._xAxisVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
				}
			}}
		}
		private float _yAxisVal;
		public float yAxisVal
		{
			get {{ return this._yAxisVal; }}
			set {{
				this._yAxisVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
				}
			}}
		}
		private int _armId;
		public int armId
		{
			get {{ return this._armId; }}
			set {{
				this._armId = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("armId"));
				}
			}}
		}
		private int _channelCount;
		public int channelCount
		{
			get {{ return this._channelCount; }}
			set {{
				this._channelCount = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
				}
			}}
		}
		/// <summary>
		/// Array properties notify only when the whole array reference is replaced; writing
		/// channelId[0] in place raises nothing. Nothing here keeps its length equal to
		/// channelCount.
		/// </summary>
		private int[] _channelId;
		public int[] channelId
		{
			get {{ return this._channelId; }}
			set {{
				this._channelId = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
				}
			}}
		}
		/// <summary>
		/// Same reference-only notification as channelId, and no length link to any count in this
		/// class.
		/// </summary>
		private float[] _zAxisVal;
		public float[] zAxisVal
		{
			get {{ return this._zAxisVal; }}
			set {{
				this._zAxisVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
				}
			}}
		}
		private bool _isSurvey;
		public bool isSurvey
		{
			get {{ return this._isSurvey; }}
			set {{
				this._isSurvey = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("isSurvey"));
				}
			}}
		}
		private float _surveyInitzVal;
		public float surveyInitzVal
		{
			get {{ return this._surveyInitzVal; }}
			set {{
				this._surveyInitzVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("surveyInitzVal"));
				}
			}}
		}
		private int _mixCount;
		public int mixCount
		{
			get {{ return this._mixCount; }}
			set {{
				this._mixCount = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("mixCount"));
				}
			}}
		}
		private float _mixvolume;
		public float mixvolume
		{
			get {{ return this._mixvolume; }}
			set {{
				this._mixvolume = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("mixvolume"));
				}
			}}
		}
		/// <summary>
		/// Starts as an empty string rather than null, but the setter accepts null. This aspirate
		/// and dispense group never raises PropertyChanged.
		/// </summary>
		private string _mixAspiratePositionText = "";
		public string mixAspiratePositionText
		{
			get {{ return this._mixAspiratePositionText; }}
			// Because this setter does not notify, a bound control keeps showing the old text
			// until it rereads the property some other way.
			set {{ this._mixAspiratePositionText = value; }}
		}
		private int _mixAspiratePositionValue = 0;
		public int mixAspiratePositionValue
		{
			get {{ return this._mixAspiratePositionValue; }}
			set {{ this._mixAspiratePositionValue = value; }}
		}
		private float _mixAspirateDistance = 0f;
		public float mixAspirateDistance
		{
			get {{ return this._mixAspirateDistance; }}
			set {{ this._mixAspirateDistance = value; }}
		}
		/// <summary>
		/// Defaults to 100 while the distances default to 0, so a fresh instance has nonzero speeds
		/// and zero distances until they are set.
		/// </summary>
		private float _mixAspirateSpeed = 100f;
		public float mixAspirateSpeed
		{
			get {{ return this._mixAspirateSpeed; }}
			set {{ this._mixAspirateSpeed = value; }}
		}
		private float _beforeAirpAxisVal;
		public float beforeAirpAxisVal
		{
			get {{ return this._beforeAirpAxisVal; }}
			set {{
				this._beforeAirpAxisVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("beforeAirpAxisVal"));
				}
			}}
		}
		private string _mixDispensePositionText = "";
		public string mixDispensePositionText
		{
			get {{ return this._mixDispensePositionText; }}
			set {{ this._mixDispensePositionText = value; }}
		}
		private int _mixDispensePositionValue = 0;
		public int mixDispensePositionValue
		{
			get {{ return this._mixDispensePositionValue; }}
			set {{ this._mixDispensePositionValue = value; }}
		}
		private float _mixDispenseDistance = 0f;
		public float mixDispenseDistance
		{
			get {{ return this._mixDispenseDistance; }}
			set {{ this._mixDispenseDistance = value; }}
		}
		/// <summary>
		/// Same default of 100 as mixAspirateSpeed, and it is likewise silent on change.
		/// </summary>
		private float _mixDispenseSpeed = 100f;
		public float mixDispenseSpeed
		{
			get {{ return this._mixDispenseSpeed; }}
			set {{ this._mixDispenseSpeed = value; }}
		}
		/// <summary>
		/// Stored as a plain int; nothing in this class restricts which values are accepted.
		/// </summary>
		private int _liquidVolumeType;
		public int liquidVolumeType
		{
			get {{ return this._liquidVolumeType; }}
			set {{
				this._liquidVolumeType = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("liquidVolumeType"));
				}
			}}
		}
		private float _wellzAxisVal;
		public float wellzAxisVal
		{
			get {{ return this._wellzAxisVal; }}
			set {{
				this._wellzAxisVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("wellzAxisVal"));
				}
			}}
		}
		/// <summary>
		/// Notifies like the other heights, but no code here relates it to wellzAxisVal or
		/// zAxisVal.
		/// </summary>
		private float _basezAxisVal;
		public float basezAxisVal
		{
			get {{ return this._basezAxisVal; }}
			set {{
				this._basezAxisVal = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
				}
			}}
		}
	}
}
