// Stand-in pieces for DriverLibrary.ComponentBase (Elisa): named outputs/registers and error clearing over the in-memory IO.
namespace DriverLibrary
{
    public partial class ComponentBase
    {
        public bool WriteIOOutput(string name, bool value) => SetIO(name, value);
        public bool WriteMRegister(string name, bool value) => SetIO(name, value);
        public bool GetDiControlLampStatus(string name, ref bool value) => GetDO(name, ref value);
        public bool GetDiControlFfuStatus(string name, ref bool value) => GetDO(name, ref value);
        public bool ClearAxErr() => ResetAxisAlarm();
        public bool ClearSensorErr() => ResetAxisAlarm();
        public void ClearTipCheckState() { }
        public string GetName() => Name;
    }
}
