// Message keys the X9 machine hands to Tools.GetAlarmMsg; each key is its own name.
namespace DriverLib.Engine
{
    public partial class MachineX9
    {
        private const string CalibMsg00013 = nameof(CalibMsg00013);
        private const string CalibMsg00014 = nameof(CalibMsg00014);
        private const string MachineMsg01020 = nameof(MachineMsg01020);
        private const string MsgX9Comb00011 = nameof(MsgX9Comb00011);
    }
}
