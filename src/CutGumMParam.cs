using System.ComponentModel;

namespace DriverLib.Engine
{
    // A class representing cutgum parameters, implements the INotifyPropertyChanged interface to support data binding
    public class CutGumMParam : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised from every setter with the property's exact name; handlers run synchronously on
        /// the thread that assigned the value, so a binding UI must marshal if the setter is called
        /// from a worker thread.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;   // Property change event, used to notify subscribers when property values change

        // fields
        private int armIdrt;
        /// <summary>
        /// Backing fields start at zero and false, so a fresh instance reports a zero position,
        /// zero speeds and tail-off disabled until each value is set.
        /// </summary>
        private float xAxisValrt;
        private float yAxisValrt;
        private float zAxisValrt;
        private float basezAxisValrt;
        private float pAxisValrt;
        private float aspirateSpeedrt;
        private float aspirateAccelerationrt;
        private float aspirateDecelerationrt;
        /// <summary>
        /// Stored as a whole number, unlike the float speeds and positions; fractional delays
        /// cannot be held.
        /// </summary>
        private int cutGumDelayrt;
        private float cutGumEnterSpeedrt;
        private float cutGumOutSpeedrt;
        private float cutGumSpeedrt;
        /// <summary>
        /// The X and Y tail-off offsets below keep their values whether or not this flag is on;
        /// clearing the flag does not reset them.
        /// </summary>
        private bool divorcedGumEnablert;
        private float divorcedGumDistanceXAxisrt;
        private float divorcedGumDistanceYAxisrt;

        // properties
        // armId
        public int armId
        {
            get { return armIdrt; }
            set
            {
                // The event fires even when the new value equals the old one, so assigning the
                // same value still triggers a refresh in every subscriber.
                armIdrt = value;
                // The string must match the property name exactly, or bound views keep showing the
                // old value; renaming the property without renaming this literal breaks the
                // binding silently.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("armId"));   // Notify property change events
            }
        }
        // The xvalue of the cutgum pass site
        public float xAxisVal
        {
            get { return xAxisValrt; }
            set
            {
                xAxisValrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("xAxisVal"));
            }
        }
        // Cutgum pass site the Y-value
        public float yAxisVal
        {
            get { return yAxisValrt; }
            set
            {
                yAxisValrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("yAxisVal"));
            }
        }
        // The Z-value of the cutgum pass site
        public float zAxisVal
        {
            get { return zAxisValrt; }
            set
            {
                zAxisValrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("zAxisVal"));
            }
        }
        // Cutgum pass site base zValue
        public float basezAxisVal
        {
            get { return basezAxisValrt; }
            set
            {
                basezAxisValrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("basezAxisVal"));
            }
        }
        // The z-value of the throatpoint
        public float pAxisVal
        {
            get { return pAxisValrt; }
            set
            {
                pAxisValrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("pAxisVal"));
            }
        }
        // The Z-axis speed of the suction needle
        public float aspirateSpeed
        {
            get { return aspirateSpeedrt; }
            set
            {
                // No range check is made here or in the other setters, so negative or zero speeds,
                // accelerations and delays are accepted and announced as given.
                aspirateSpeedrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("aspirateSpeed"));
            }
        }
        // The Z-axis acceleration of the suction needle
        public float aspirateAcceleration
        {
            get { return aspirateAccelerationrt; }
            set
            {
                aspirateAccelerationrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("aspirateAcceleration"));
            }
        }
        // The Z-axis deceleration of the suction needle
        public float aspirateDeceleration
        {
            get { return aspirateDecelerationrt; }
            set
            {
                aspirateDecelerationrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("aspirateDeceleration"));
            }
        }
        // Cut the delay after the gum enters
        public int cutGumDelay
        {
            get { return cutGumDelayrt; }
            set
            {
                cutGumDelayrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("cutGumDelay"));
            }
        }
        // Cutgum enters the speed at the point
        public float cutGumEnterSpeed
        {
            get { return cutGumEnterSpeedrt; }
            set
            {
                cutGumEnterSpeedrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("cutGumEnterSpeed"));
            }
        }

        // Cutgum leaves the speed at the point
        public float cutGumOutSpeed
        {
            get { return cutGumOutSpeedrt; }
            set
            {
                cutGumOutSpeedrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("cutGumOutSpeed"));
            }
        }

        // Speed when cutgum is at a point
        public float cutGumSpeed
        {
            get { return cutGumSpeedrt; }
            set
            {
                cutGumSpeedrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("cutGumSpeed"));
            }
        }

        // Whether to activate tail glue
        public bool divorcedGumEnable
        {
            get { return divorcedGumEnablert; }
            set
            {
                // Changing only the flag notifies only "divorcedGumEnable"; views that enable the
                // offset fields must listen for this name themselves.
                divorcedGumEnablert = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("divorcedGumEnable"));
            }
        }
        // Tail glue x-axis offset distance
        public float divorcedGumDistanceXAxis
        {
            get { return divorcedGumDistanceXAxisrt; }
            set
            {
                divorcedGumDistanceXAxisrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("divorcedGumDistanceXAxis"));
            }
        }
        // Tail glue y-axis offset distance
        public float divorcedGumDistanceYAxis
        {
            get { return divorcedGumDistanceYAxisrt; }
            set
            {
                divorcedGumDistanceYAxisrt = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("divorcedGumDistanceYAxis"));
            }
        }
    } // class end
}
