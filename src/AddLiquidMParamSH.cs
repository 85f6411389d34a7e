/*
 * Holds the settings for one liquid-adding step: an arm id, axis positions, channel ids and
 * volumes, a speed, a base z value and an after-delay. Each setter stores the new value in its
 * backing field and then raises PropertyChanged with the property's name. No setter compares the
 * old and new values, so assigning the same value again still raises the event.
 */
namespace DriverLib.Engine
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    public partial class AddLiquidMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until a handler subscribes, which is why every setter checks it before
        /// invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private int _armId;
        public int armId
        {
            get => _armId;
            set
            {
                _armId = value;
                // Without this check, setting a property while nothing is subscribed would throw a
                // NullReferenceException.
                if (PropertyChanged != null)
                {
                    // This string must match the property name exactly, or listeners that filter
                    // by name will miss the change, so renaming the property means editing this
                    // literal too.
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }

        /// <summary>
        /// The array is kept by reference, so writing an element, as in xAxisVal[0] = 5f, changes
        /// it without passing through the setter and raises nothing. Only assigning a whole array
        /// notifies.
        /// </summary>
        private float[] _xAxisVal;
        public float[] xAxisVal
        {
            get => _xAxisVal;
            set
            {
                _xAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }

        private float[] _yAxisVal;
        public float[] yAxisVal
        {
            get => _yAxisVal;
            set
            {
                _yAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }

        private float _zAxisVal;
        public float zAxisVal
        {
            get => _zAxisVal;
            set
            {
                _zAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }

        /// <summary>
        /// The setter does not compare this count with the lengths of channelId or volume, so
        /// keeping them consistent is left to the caller.
        /// </summary>
        private int _channelCount;
        public int channelCount
        {
            get => _channelCount;
            set
            {
                _channelCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
        }

        private int[] _channelId;
        public int[] channelId
        {
            get => _channelId;
            set
            {
                _channelId = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }

        private float[] _volume;
        public float[] volume
        {
            get => _volume;
            set
            {
                _volume = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("volume"));
                }
            }
        }

        private float _speed;
        public float speed
        {
            get => _speed;
            set
            {
                _speed = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("speed"));
                }
            }
        }

        private float _basezAxisVal;
        public float basezAxisVal
        {
            get => _basezAxisVal;
            set
            {
                _basezAxisVal = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }
        
        /// <summary>
        /// Like the other properties, this takes any int, negative values included, and stores it
        /// unchanged.
        /// </summary>
        private int _addLiquidAfterDelay;

        public int addLiquidAfterDelay
        {
            get => _addLiquidAfterDelay;
            set
            {
                _addLiquidAfterDelay = value;
                if(PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("addLiquidAfterDelay"));
                }
            }
        }
    }
}
