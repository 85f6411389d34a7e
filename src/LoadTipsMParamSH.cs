/*
 * A bindable holder of axis positions, an arm id, a model number, channel ids, a power value and
 * channel gaps. Each property setter stores its value first and then raises PropertyChanged with
 * the property's own public name. Callers and bindings interact only through these setters and the
 * event, with no ordering between properties.
 */
using System.ComponentModel;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until a handler subscribes, so every setter checks it before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private float xAxis;
        public float xAxisVal
        {
            get { return xAxis; }
            set
            {
                // The value is stored before the event fires, so handlers that read xAxisVal see
                // the new value. The event fires even when the new value equals the old one.
                xAxis = value;

                if (this.PropertyChanged != null)
                {
                    // The string must match the property name exactly for bindings to refresh, so
                    // renaming the property means renaming this literal too.
                    PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }

        private float yAxis;
        public float yAxisVal
        {
            get { return yAxis; }
            set
            {
                yAxis = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }
        private int arm_id;
        /// <summary>
        /// arm_id, load_model and channel_count follow the same store-then-notify pattern.
        /// </summary>
        public int armId
        {
            get { return arm_id; }
            set
            {
                arm_id = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }
         
        private int load_model;
        public int loadModel
        {
            get { return load_model; }
            set
            {
                load_model = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("loadModel"));
                }
            }
        }
        /// <summary>
        /// Nothing in this class ties channelCount to the length of channelId or zAxisVal, so
        /// callers set each one separately.
        /// </summary>
        private int channel_count;
        public int channelCount
        {
            get { return channel_count; }
            set
            {
                channel_count = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
        }
        private int[] channel_id;
        public int[] channelId
        {
            get { return channel_id; }
            set
            {
                // Only replacing the whole array raises the event. Writing channelId[i] in place
                // changes the shared array without any notification.
                channel_id = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }
        /// <summary>
        /// zAxis backs the array zAxisVal, while the similarly named z_axis backs the scalar
        /// basezAxisVal.
        /// </summary>
        private float[] zAxis;

        public float[] zAxisVal
        {
            get { return zAxis; }
            set
            {
                zAxis = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }
        /// <summary>
        /// The backing field name differs from the public name, and the event carries the public
        /// name presstippower.
        /// </summary>
        private float pswitchpower;
        public float presstippower
        {
            get { return pswitchpower; }
            set
            {
                pswitchpower = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("presstippower"));
                }
            }
        }
        private float z_axis;
        public float basezAxisVal
        {
            get { return z_axis; }
            set
            {
                z_axis = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }
        private float y_channel_gap;
        public float yChannelGapVal
        {
            get { return y_channel_gap; }
            set
            {
                y_channel_gap = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yChannelGapVal"));
                }
            }
        }
        /// <summary>
        /// This per-channel array sits alongside the scalar yChannelGapVal, and the class keeps
        /// both independently.
        /// </summary>
        private float[] y_channel_unequal_gap;
        public float[] yChannelUnequalGapVal
        {
            get { return y_channel_unequal_gap; }
            set
            {
                y_channel_unequal_gap = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("yChannelUnequalGapVal"));
                }
            }
        }
    }
}
