/*
 * A bindable parameter set of floats, ints, strings and arrays. Each property keeps its value in a
 * private backing field, and its setter raises PropertyChanged with the property's own name
 * through nameof. Setters do no validation and no equality check, so listeners are notified on
 * every assignment, even when the value is unchanged. The properties are independent of each
 * other: no setter reads or adjusts another field.
 */
using Newtonsoft.Json;
using System.ComponentModel;
namespace DriverLib.Engine
{
    public partial class ChoiceMParamSH : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by each setter below only after the backing field is written, so a handler that
        /// reads the property sees the new value. The null-conditional invoke makes assignment
        /// harmless when no one has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private float xAxisVal_a;
        /// <summary>
        /// Assigning the same value twice, for example 1.5f then 1.5f, still raises two
        /// notifications, because the setter never compares old and new.
        /// </summary>
        public float xAxisVal { get => xAxisVal_a;set { xAxisVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(xAxisVal))); } }
        private float xAxisOffsetVal_a;
        public float xAxisOffsetVal { get => xAxisOffsetVal_a;set { xAxisOffsetVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(xAxisOffsetVal))); } }
        private float yAxisVal_a;
        public float yAxisVal { get => yAxisVal_a;set { yAxisVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(yAxisVal))); } }
        private float yAxisOffsetVal_a;
        public float yAxisOffsetVal { get => yAxisOffsetVal_a;set { yAxisOffsetVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(yAxisOffsetVal))); } }

        private int armId_a;
        /// <summary>机械手ID</summary>
        public int armId { get => armId_a; set { armId_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(armId))); } }

        /// <summary>
        /// Nothing here ties channelCount to channelId.Length, so the two can disagree unless
        /// callers keep them in step.
        /// </summary>
        private int channelCount_a;
        public int channelCount { get => channelCount_a;set { channelCount_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(channelCount))); } }
        /// <summary>
        /// channelId starts as null, so readers must check for null before indexing.
        /// </summary>
        private int[] channelId_a;
        /// <summary>
        /// Notification fires only when the array reference is replaced. Writing an element in
        /// place, such as channelId[0] = 3, raises nothing, so assign a new array if listeners must
        /// react.
        /// </summary>
        public int[] channelId { get => channelId_a;set { channelId_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(channelId))); } }

        /// <summary>Z轴值集</summary>
        private float[] zAxisVal_a;
        /// <summary>
        /// The same rule applies to zAxisVal: in-place element edits are silent, and the array is
        /// null until it is assigned.
        /// </summary>
        public float[] zAxisVal { get => zAxisVal_a;set { zAxisVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(zAxisVal))); } }
        private int choiceMode_a;
        public int choiceMode { get => choiceMode_a;set { choiceMode_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(choiceMode))); } }

        private float basezAxisVal_a;
        public float basezAxisVal { get => basezAxisVal_a;set { basezAxisVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(basezAxisVal))); } }
        private int choiceAfterDelay_a;
        public int choiceAfterDelay { get => choiceAfterDelay_a; set { choiceAfterDelay_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(choiceAfterDelay))); } }
        /// <summary>
        /// enableSupersonic is the one flag that defaults to true. The other numeric fields start
        /// at zero.
        /// </summary>
        private bool enableSupersonic_a = true;
        public bool enableSupersonic { get => enableSupersonic_a; set { enableSupersonic_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(enableSupersonic))); } }
        private float currentLengthOfTip_a = 0f;
        public float currentLengthOfTip { get => currentLengthOfTip_a; set { currentLengthOfTip_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(currentLengthOfTip))); } }
        /// <summary>
        /// centerPointVal starts as an empty string rather than null, unlike latticeName below.
        /// </summary>
        private string centerPointVal_a = "";
        public string centerPointVal { get => centerPointVal_a; set { centerPointVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(centerPointVal))); } }
        private float xLengthOfGap_a = 0f;
        public float xLengthOfGap { get => xLengthOfGap_a; set { xLengthOfGap_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(xLengthOfGap))); } }
        private float yLengthOfGap_a = 0f;
        public float yLengthOfGap { get => yLengthOfGap_a; set { yLengthOfGap_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(yLengthOfGap))); } }
        private int choiceTimeOnSameplace_a;
        public int choiceTimeOnSameplace { get => choiceTimeOnSameplace_a; set { choiceTimeOnSameplace_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(choiceTimeOnSameplace))); } }
        private float yChannelGapVal_a;
        public float yChannelGapVal { get => yChannelGapVal_a; set { yChannelGapVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(yChannelGapVal))); } }
        private float zPressDownVal_a = 0f;
        public float zPressDownVal { get => zPressDownVal_a; set { zPressDownVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(zPressDownVal))); } }
        /// <summary>
        /// latticeName stays null until it is set.
        /// </summary>
        private string latticeName_a;
        public string latticeName{ get => latticeName_a; set { latticeName_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(latticeName))); } }
        /// <summary>
        /// yChannelUnequalGapVal also starts as null. No code here links it to yChannelGapVal or to
        /// channelCount.
        /// </summary>
        private float[] yChannelUnequalGapVal_a;
        public float[] yChannelUnequalGapVal { get => yChannelUnequalGapVal_a; set { yChannelUnequalGapVal_a = value;PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(yChannelUnequalGapVal))); } }


    }

}
