/*
 * Holds a group of float, int and array settings as public properties that announce every
 * assignment through PropertyChanged, so a bound listener learns of each edit. Every property
 * follows one pattern: the setter stores into a private backing field named with a trailing
 * underscore, then raises the event with the property's name as a literal string. Construction
 * runs only the partial reset hook, so initial values are whatever that hook assigns, or the field
 * defaults (zero for numbers, null for arrays) if it has no body.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class PullAndPressMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// A static partial method with no access modifier must return void; when no declaration
        /// gives it a body, C# drops it together with every call to it, and the constructor then
        /// leaves all fields at their defaults. Assignments it makes through the properties pass
        /// through the same null check on PropertyChanged as any other set.
        /// </summary>
        static partial void ResetPullAndPressMParamSH(PullAndPressMParamSH param);
        /// <summary>
        /// Raised after a setter has stored its value; the args carry only the property name, so a
        /// handler reads the new value back through the getter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private float xAxisVal_;
        public float xAxisVal
        {
            // NoInlining keeps each accessor a real call that the JIT will not fold into its
            // callers; the same attribute sits on every accessor below and on the constructor.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.xAxisVal_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.xAxisVal_ = value;
                // Setters never compare against the old value, so assigning the same number again
                // still raises the event; the null check only skips the raise when no handler is
                // subscribed.
                if (this.PropertyChanged != null)
                {
                    // The name passed is a hand-written string that must match the property name
                    // exactly, since listeners filter on it; renaming the property means updating
                    // this literal too.
                    this.PropertyChanged(this, new PropertyChangedEventArgs("xAxisVal"));
                }
            }
        }
        private float yAxisVal_;
        public float yAxisVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.yAxisVal_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.yAxisVal_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yAxisVal"));
                }
            }
        }
        private int armId_;
        public int armId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.armId_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.armId_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("armId"));
                }
            }
        }
        private int channelCount_;
        public int channelCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.channelCount_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.channelCount_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("channelCount"));
                }
            }
        }
        /// <summary>
        /// Nothing here keeps channelCount equal to the length of this array; any such agreement is
        /// left to the code that fills them.
        /// </summary>
        private int[] channelId_;
        public int[] channelId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.channelId_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only replacing the whole array raises the event; writing an element, as in
                // channelId[0] = 5, changes the stored array with no notification, and every
                // holder of the getter's result sees that change.
                this.channelId_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("channelId"));
                }
            }
        }
        private float[] zAxisVal_;
        public float[] zAxisVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.zAxisVal_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // As with channelId, the getter hands out the stored array itself, so element
                // writes by any holder bypass this event.
                this.zAxisVal_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("zAxisVal"));
                }
            }
        }
        private float basezAxisVal_;
        public float basezAxisVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.basezAxisVal_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.basezAxisVal_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("basezAxisVal"));
                }
            }
        }
        private float yChannelGapVal_;
        public float yChannelGapVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.yChannelGapVal_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.yChannelGapVal_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yChannelGapVal"));
                }
            }
        }
        /// <summary>
        /// Stored apart from the single yChannelGapVal float; setting one neither changes nor
        /// notifies the other.
        /// </summary>
        private float[] yChannelUnequalGapVal_;
        public float[] yChannelUnequalGapVal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.yChannelUnequalGapVal_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.yChannelUnequalGapVal_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("yChannelUnequalGapVal"));
                }
            }
        }
        /// <summary>
        /// Like the other floats, any value, including negatives or NaN, is stored without a range
        /// check.
        /// </summary>
        private float pull_offset_x_;
        public float pull_offset_x
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pull_offset_x_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pull_offset_x_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("pull_offset_x"));
                }
            }
        }
        private float pull_offset_y_;
        public float pull_offset_y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pull_offset_y_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pull_offset_y_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("pull_offset_y"));
                }
            }
        }
        private float press_offset_z_;
        public float press_offset_z
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.press_offset_z_;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.press_offset_z_ = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("press_offset_z"));
                }
            }
        }
        /// <summary>
        /// Takes no arguments and sets no field directly; all initial state comes from the reset
        /// hook.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PullAndPressMParamSH()
        {
            // Passes the new instance so the static hook can assign its properties; without a body
            // for the hook, this call does nothing.
            ResetPullAndPressMParamSH(this);
        }
    }
}
