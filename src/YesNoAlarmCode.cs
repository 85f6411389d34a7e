using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>Alarm codes of a yes/no answer: the machine answered yes (no alarm).</summary>
    public static class YesNoAlarmCode
    {
        public const AlarmCodeType MachineYes = AlarmCodeType.NoAlarm;
    }
}
