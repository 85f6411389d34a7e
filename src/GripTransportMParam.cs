/*
 * Holds the parameter set for a grip-and-transport move as bindable values: three axis coordinates
 * and an angle, grip settings (state, squeeze, power, spread, speeds and model), a base z value,
 * an object width, four aviod_offset values, two flags and a lattice name. Each public property
 * wraps a private backing field. Its setter stores the new value and then raises PropertyChanged
 * with the property's own name, so any listener, such as a data-bound view, learns of every write.
 * No property checks its value or depends on another, so they can be set in any order.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
   public partial class GripTransportMParam:INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until a listener subscribes; each setter checks it for null before raising,
        /// so writes still work with no subscribers. Handlers run synchronously inside the setter,
        /// on the thread that made the assignment.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each backing field is written only by its own setter within this class; assigning the
        /// field directly would skip the notification and leave bound listeners showing a stale
        /// value.
        /// </summary>
        private float _xAxisVal;
        /// <summary>
        /// Every setter in this class follows the same pattern: the field is overwritten
        /// unconditionally and the event is raised even when the new value equals the old one, so
        /// setting xAxisVal to 5 twice gives two notifications. The string passed to
        /// PropertyChangedEventArgs must match the property name exactly, or bound listeners will
        /// not refresh.
        /// </summary>
        public float xAxisVal
        {
            get { return _xAxisVal; }
            set
            {
                _xAxisVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }

        private float _yAxisVal;
        public float yAxisVal
        {
            get { return _yAxisVal; }
            set
            {
                _yAxisVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }

        private float _zAxisVal;
        public float zAxisVal
        {
            get { return _zAxisVal; }
            set
            {
                _zAxisVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }

        private float _angleVal;
        /// <summary>
        /// Any float is stored and reported as given, including negative values and NaN, since no
        /// range or unit check is made here.
        /// </summary>
        public float angleVal
        {
            get { return _angleVal; }
            set
            {
                _angleVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("angleVal"));
                }
            }
        }

        private float _gripState;
        /// <summary>
        /// gripState is held as a float like the other numeric members, and nothing in this class
        /// limits which values it may take.
        /// </summary>
        public float gripState
        {
            get { return _gripState; }
            set
            {
                _gripState = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("gripState"));
                }
            }
        }

        private float _squeezeVal;
        public float squeezeVal
        {
            get { return _squeezeVal; }
            set
            {
                _squeezeVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("squeezeVal"));
                }
            }
        }

        private float _gripperpowerVal;
        public float gripperpowerVal
        {
            get { return _gripperpowerVal; }
            set
            {
                _gripperpowerVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("gripperpowerVal"));
                }
            }
        }

        private float _spreadVal;
        public float spreadVal
        {
            get { return _spreadVal; }
            set
            {
                _spreadVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("spreadVal"));
                }
            }
        }

        private float _gripSpeed;
        /// <summary>
        /// gripSpeed and gripRotateSpeed are independent values; setting one does not change or
        /// notify the other.
        /// </summary>
        public float gripSpeed
        {
            get { return _gripSpeed; }
            set
            {
                _gripSpeed = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("gripSpeed"));
                }
            }
        }

        private float _gripRotateSpeed;
        public float gripRotateSpeed
        {
            get { return _gripRotateSpeed; }
            set
            {
                _gripRotateSpeed = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("gripRotateSpeed"));
                }
            }
        }

        private float _gripModel;
        public float gripModel
        {
            get { return _gripModel; }
            set
            {
                _gripModel = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("gripModel"));
                }
            }
        }


        /// <summary>
        /// basezAxisVal is kept apart from zAxisVal and the class never relates the two, so each
        /// must be assigned on its own.
        /// </summary>
        private float _basezAxisVal;
        public float basezAxisVal
        {
            get { return _basezAxisVal; }
            set
            {
                _basezAxisVal = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }

        /// <summary>
        /// Like every float field here, objectWidth reads 0 until first assigned.
        /// </summary>
        private float _objectWidth;
        public float objectWidth
        {
            get { return _objectWidth; }
            set
            {
                _objectWidth = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("objectWidth"));
                }
            }
        }

        /// <summary>
        /// The four aviod_offset values are independent floats defaulting to 0; the notification
        /// names use the same spelling, so a binding path must spell them identically.
        /// </summary>
        private float _aviod_offset_x;
        public float aviod_offset_x
        {
            get { return _aviod_offset_x; }
            set
            {
                _aviod_offset_x = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("aviod_offset_x"));
                }
            }
        }

        private float _aviod_offset_y;
        public float aviod_offset_y
        {
            get { return _aviod_offset_y; }
            set
            {
                _aviod_offset_y = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("aviod_offset_y"));
                }
            }
        }

        private float _aviod_offset_z;
        public float aviod_offset_z
        {
            get { return _aviod_offset_z; }
            set
            {
                _aviod_offset_z = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("aviod_offset_z"));
                }
            }
        }

        private float _aviod_offset_angle;
        public float aviod_offset_angle
        {
            get { return _aviod_offset_angle; }
            set
            {
                _aviod_offset_angle = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("aviod_offset_angle"));
                }
            }
        }

        /// <summary>
        /// Unlike the other fields this one starts true, so a new instance reports isRotationFirst
        /// as true before any assignment; the initializer raises no event for that starting value.
        /// </summary>
        private bool _isRotationFirst = true;
        public bool isRotationFirst
        {
            get { return _isRotationFirst; }
            set
            {
                _isRotationFirst = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("isRotationFirst"));
                }
            }
        }
         
        /// <summary>
        /// Initialized to false explicitly, which matches the bool default, so a new instance
        /// reports false until assigned.
        /// </summary>
        private bool _existCheck = false;
        public bool existCheck
        {
            get { return _existCheck; }
            set
            {
                _existCheck = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("existCheck"));
                }
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so readers get a non-null value until
        /// someone assigns null, which the setter accepts and reports like any other value.
        /// </summary>
        private string _latticeName = "";
        public string latticeName
        {
            get { return _latticeName; }
            set
            {
                _latticeName = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("latticeName"));
                }
            }
        }

    }
}
