/*
 * Holds a set of editable parameters: axis positions and offsets, arm and channel ids, a mode,
 * delays, tip length, gaps, press-down depth, a center point and a lattice name. It raises
 * PropertyChanged whenever one of them is assigned, so a data-bound view can refresh. Each public
 * property wraps its own private field. Its setter writes the field and then calls
 * OnPropertyChanged, which learns the property's name through CallerMemberName. Setters never
 * compare old and new values, so assigning an unchanged value still raises the event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class ChoiceMParamWH : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until something subscribes, so OnPropertyChanged must check it before
        /// raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing fields are read and written only through their matching properties, so every
        /// change goes out as a notification.
        /// </summary>
        private float xAxis;
        private float xAxisOffset;
        private float yAxis;
        private float yAxisOffset;
        private int arm;
        private int channels;
        private int channel;
        private float zAxis;
        private int mode;
        private float basezAxis;
        private int afterDelay;
        private bool supersonic;
        private float lengthOfTip;
        private string centerPoint;
        private float xGap;
        private float yGap;
        private int timeOnSameplace;
        private float zPressDown;
        private string lattice;

        /// <summary>
        /// Every property below follows this same shape: store the value, then notify. A new
        /// parameter should copy it so bound views see its changes.
        /// </summary>
        public float xAxisVal
        {
            get { return this.xAxis; }
            set
            {
                this.xAxis = value;
                // No name is passed here, so CallerMemberName fills in "xAxisVal" and subscribers
                // receive that exact property name.
                this.OnPropertyChanged();
            }
        }

        public float xAxisOffsetVal
        {
            get { return this.xAxisOffset; }
            set
            {
                this.xAxisOffset = value;
                this.OnPropertyChanged();
            }
        }

        public float yAxisVal
        {
            get { return this.yAxis; }
            set
            {
                this.yAxis = value;
                this.OnPropertyChanged();
            }
        }

        public float yAxisOffsetVal
        {
            get { return this.yAxisOffset; }
            set
            {
                this.yAxisOffset = value;
                this.OnPropertyChanged();
            }
        }

        public int armId
        {
            get { return this.arm; }
            set
            {
                this.arm = value;
                this.OnPropertyChanged();
            }
        }

        public int channelCount
        {
            get { return this.channels; }
            set
            {
                this.channels = value;
                this.OnPropertyChanged();
            }
        }

        public int channelId
        {
            get { return this.channel; }
            set
            {
                this.channel = value;
                this.OnPropertyChanged();
            }
        }

        public float zAxisVal
        {
            get { return this.zAxis; }
            set
            {
                this.zAxis = value;
                this.OnPropertyChanged();
            }
        }

        public int choiceMode
        {
            get { return this.mode; }
            set
            {
                this.mode = value;
                this.OnPropertyChanged();
            }
        }

        public float basezAxisVal
        {
            get { return this.basezAxis; }
            set
            {
                this.basezAxis = value;
                this.OnPropertyChanged();
            }
        }

        public int choiceAfterDelay
        {
            get { return this.afterDelay; }
            set
            {
                this.afterDelay = value;
                this.OnPropertyChanged();
            }
        }

        public bool enableSupersonic
        {
            get { return this.supersonic; }
            set
            {
                this.supersonic = value;
                this.OnPropertyChanged();
            }
        }

        public float currentLengthOfTip
        {
            get { return this.lengthOfTip; }
            set
            {
                this.lengthOfTip = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// A string property with no validation. It can hold null if a caller assigns null, though
        /// the constructor starts it as an empty string.
        /// </summary>
        public string centerPointVal
        {
            get { return this.centerPoint; }
            set
            {
                this.centerPoint = value;
                this.OnPropertyChanged();
            }
        }

        public float xLengthOfGap
        {
            get { return this.xGap; }
            set
            {
                this.xGap = value;
                this.OnPropertyChanged();
            }
        }

        public float yLengthOfGap
        {
            get { return this.yGap; }
            set
            {
                this.yGap = value;
                this.OnPropertyChanged();
            }
        }

        public int choiceTimeOnSameplace
        {
            get { return this.timeOnSameplace; }
            set
            {
                this.timeOnSameplace = value;
                this.OnPropertyChanged();
            }
        }

        public float zPressDownVal
        {
            get { return this.zPressDown; }
            set
            {
                this.zPressDown = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not set by the constructor, so it reads as null until something assigns it.
        /// </summary>
        public string latticeName
        {
            get { return this.lattice; }
            set
            {
                this.lattice = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sets defaults through the properties, so each assignment also goes through
        /// OnPropertyChanged. That call does nothing while no handler is attached. Fields not set
        /// here keep the language defaults: zero for the numeric ones and null for latticeName.
        /// </summary>
        public ChoiceMParamWH()
        {
            // The only non-zero default, so a new instance starts with enableSupersonic set to
            // true.
            this.enableSupersonic = true;
            this.currentLengthOfTip = 0f;
            this.centerPointVal = "";
            this.xLengthOfGap = 0f;
            this.yLengthOfGap = 0f;
            this.zPressDownVal = 0f;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // For example, setting zPressDownVal to 1.5 sends this instance and
                // "zPressDownVal" to every subscriber, after the field already holds 1.5.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
