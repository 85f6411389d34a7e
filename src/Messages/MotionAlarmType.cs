// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal enum MotionAlarmType
    {
        Busy,
    }
}
