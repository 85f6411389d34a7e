// Stand-in for the maker's motion card inside AxesComp: its alarm events and alarm-reset inputs.
using DriverLibrary;

namespace DriverManager
{
    /// <summary>The motion card inside AxesComp: its alarm events and alarm-reset inputs.</summary>
    public partial class MotionCard : CardBase
    {
        public event AlarmEventHandler AlarmEvent;
        public event AlarmEventHandler AlarmCanceleEvent;
        public bool AlarmReset1 { get; set; } = true;
        public bool AlarmReset2 { get; set; } = true;
        public bool GetAlarmReset1State() => AlarmReset1;
        public bool GetAlarmReset2State() => AlarmReset2;
        public void ResetInsAxis() { }
    }

}
