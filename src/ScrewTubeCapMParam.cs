/*
 * Holds a flat set of float, int, float-array and bool settings and tells listeners when any of
 * them is replaced. Each public property reads and writes its own private backing field, and its
 * setter stores the new value first and then raises PropertyChanged with that property's name. No
 * property checks, clamps or relates its value to any other, so keeping the values consistent is
 * left to the code that fills the object.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    public partial class ScrewTubeCapMParam : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers run synchronously inside the setter, on the caller's thread, after the backing
        /// field is updated. A handler that reads the property therefore sees the new value. When
        /// nothing is subscribed, the null check skips the call, so setters work without any
        /// listener.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setter notifies even when the new value equals the old one, so assigning 5 twice
        /// raises two events. The string passed must match the property name exactly: listeners
        /// that match on the name would miss the update if the property were renamed and the string
        /// left as it was.
        /// </summary>
        public float xAxisVal  { get { return _xAxisVal;} set{ _xAxisVal = value;if (PropertyChanged != null) {PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));}}}
        public float yAxisVal  { get { return _yAxisVal; } set { _yAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal")); } } }
        public float zAxisVal  { get { return _zAxisVal; } set { _zAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal")); } } }
        public float basezAxisVal { get { return _basezAxisVal; } set { _basezAxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal")); } } }
        public float x2AxisVal { get { return _x2AxisVal; } set { _x2AxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("x2AxisVal")); } } }
        public float y2AxisVal { get { return _y2AxisVal; } set { _y2AxisVal = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("y2AxisVal")); } } }

        /// <summary>
        /// The int settings accept any int, including zero and negative numbers. No bounds are
        /// checked here.
        /// </summary>
        public int slotNo { get { return _slotNo; } set { _slotNo = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("slotNo")); } } }
        public int tubeRackNo { get { return _tubeRackNo; } set { _tubeRackNo = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubeRackNo")); } } }
        public int tubeRow { get { return _tubeRow; } set { _tubeRow = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubeRow")); } } }
        public int tubeCol { get { return _tubeCol; } set { _tubeCol = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubeCol")); } } }
        public float tubeScrewPitch { get { return _tubeScrewPitch; } set { _tubeScrewPitch = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubeScrewPitch")); } } }
        public float tubeDiameter { get { return _tubeDiameter;} set { _tubeDiameter = value; if (PropertyChanged != null) {PropertyChanged(this, new PropertyChangedEventArgs("tubeDiameter"));} }}
        public float tubeExpandDistance { get { return _tubeExpandDistance; } set { _tubeExpandDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubeExpandDistance")); } } }
        public float tubePushDistance { get { return _tubePushDistance; } set { _tubePushDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubePushDistance")); } } }
        public float tubePushForce { get { return _tubePushForce; } set { _tubePushForce = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("tubePushForce")); } } }
        public float capDiameter { get { return _capDiameter; } set { _capDiameter = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capDiameter"));} }}
        public float capExpandDistance { get { return _capExpandDistance; } set { _capExpandDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capExpandDistance"));} }}
        public float capPushDistance { get { return _capPushDistance; } set { _capPushDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capPushDistance"));} }}
        public float capPushForce { get { return _capPushForce; } set { _capPushForce = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capPushForce"));} }}
        public float capScrewSpeed { get { return _capScrewSpeed; } set { _capScrewSpeed = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capScrewSpeed"));} }}
        /// <summary>
        /// Notification fires only when a new array reference is assigned. Writing capScrewAngle[0]
        /// = 10f changes the stored array in place without raising an event. The caller's array is
        /// kept by reference, so later edits the caller makes to that array also show up here
        /// unannounced.
        /// </summary>
        public float[] capScrewAngle { get { return _capScrewAngle; } set { _capScrewAngle = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capScrewAngle"));} }}
        /// <summary>
        /// Nothing ties the length of this array to capScrewAngle. A caller pairing the two by
        /// index must make sure their lengths match.
        /// </summary>
        public float[] capScrewDistance { get { return _capScrewDistance; } set { _capScrewDistance = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("capScrewDistance"));} }}
        public bool isKeepLowerGripperClamped { get { return _isKeepLowerGripperClamped; } set { _isKeepLowerGripperClamped = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("isKeepLowerGripperClamped"));} }}
        #region 属性
    /// <summary>
    /// Until a setter runs, the backing fields hold the language defaults: 0 for the numbers, false
    /// for the bool, and null for both arrays. So reading capScrewAngle or capScrewDistance on a
    /// fresh instance returns null.
    /// </summary>
    private float _xAxisVal;

	private float _yAxisVal;

	private float _zAxisVal;

	private float _basezAxisVal;

	private float _x2AxisVal;

	private float _y2AxisVal;

	private int _slotNo;

	private int _tubeRackNo;

	private int _tubeRow;

	private int _tubeCol;

	private float _tubeScrewPitch;

	private float _tubeDiameter;

	private float _tubeExpandDistance;

	private float _tubePushDistance;

	private float _tubePushForce;

	private float _capDiameter;

	private float _capExpandDistance;

	private float _capPushDistance;

	private float _capPushForce;

	private float _capScrewSpeed;

	private float[] _capScrewAngle;

	private float[] _capScrewDistance;

	private bool _isKeepLowerGripperClamped;
		#endregion
	}
}
