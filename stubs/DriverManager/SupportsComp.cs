// Stand-in for the maker's DriverManager.SupportsComp: the support unit (FFU fans, sterilizing and flood
// lamps, anemograph, outputs). Each unit keeps the state it was set to; the anemograph reads the wind
// the running FFU makes (config AnemographPerSpeed m/s per speed percent).
using DriverLibrary;
using System.Collections.Generic;

namespace DriverManager
{
    public partial class SupportsComp : global::DriverLibrary.ComponentBase
    {
        public static SupportsComp CurrentInstance { get; set; }

        public HXSupport support { get; set; } = new HXSupport();
        /// <summary>How many FFUs and lamps the unit has (ids 1..count).</summary>
        public int FFUCount { get; set; } = 1;
        public int LampCount { get; set; } = 1;
        public float AnemographPerSpeed { get; set; } = 0.01f;
        public Dictionary<int, bool> FFUOn { get; } = new Dictionary<int, bool>();
        public Dictionary<int, int> FFUSpeedPercent { get; } = new Dictionary<int, int>();
        public Dictionary<int, bool> SterilizingLampOn { get; } = new Dictionary<int, bool>();
        public Dictionary<int, bool> FloodlightOn { get; } = new Dictionary<int, bool>();

        private bool Ffu(int id) => Connected && id >= 1 && id <= FFUCount;
        private bool Lamp(int id) => Connected && id >= 1 && id <= LampCount;

        public bool IsRun() => Connected;
        public bool OpenFFU(int id) { if (!Ffu(id)) return false; FFUOn[id] = true; if (!FFUSpeedPercent.ContainsKey(id)) FFUSpeedPercent[id] = 100; return true; }
        public bool CloseFFU(int id) { if (!Ffu(id)) return false; FFUOn[id] = false; return true; }
        public bool SetFfuOn(int id) => OpenFFU(id);
        public bool SetFfuOff(int id) => CloseFFU(id);
        public bool SetFFUSpeed(int id, int speed) { if (!Ffu(id) || speed < 0 || speed > 100) return false; FFUSpeedPercent[id] = speed; return true; }
        /// <summary>Sets the FFU output speed; 0 turns it off, anything else on.</summary>
        public bool FFUDO(int id, int speed) { if (!SetFFUSpeed(id, speed)) return false; FFUOn[id] = speed > 0; return true; }
        public bool GetFFUStatus(int id, ref bool on) { if (!Ffu(id)) return false; on = FFUOn.TryGetValue(id, out bool v) && v; return true; }
        public bool GetFFUSpeed(int id, ref int speed) { if (!Ffu(id)) return false; speed = FFUSpeedPercent.TryGetValue(id, out int v) ? v : 0; return true; }
        public bool GetFFUAlarmStatus(int id, ref bool alarm) { if (!Ffu(id)) return false; alarm = false; return true; }
        public bool GetAnemograph(int id, ref float speed)
        {
            if (!Ffu(id)) return false;
            bool on = FFUOn.TryGetValue(id, out bool v) && v;
            speed = on ? (FFUSpeedPercent.TryGetValue(id, out int s) ? s : 0) * AnemographPerSpeed : 0f;
            return true;
        }
        public bool OpenSterilizingLamp(int id) { if (!Lamp(id)) return false; SterilizingLampOn[id] = true; return true; }
        public bool CloseSterilizingLamp(int id) { if (!Lamp(id)) return false; SterilizingLampOn[id] = false; return true; }
        public bool SetSterilizingLampOn(int id) => OpenSterilizingLamp(id);
        public bool SetSterilizingLampOff(int id) => CloseSterilizingLamp(id);
        public bool GetSterilizingLampStatus(int id, ref bool on) { if (!Lamp(id)) return false; on = SterilizingLampOn.TryGetValue(id, out bool v) && v; return true; }
        public bool GetFloodlightStatus(int id, ref bool on) { if (!Lamp(id)) return false; on = FloodlightOn.TryGetValue(id, out bool v) && v; return true; }
        /// <summary>Output id is the floodlight of that id.</summary>
        public new bool SetOutport(int id, bool value) { if (!Lamp(id)) return false; FloodlightOn[id] = value; return true; }
    

        /// <summary>Variable n holds the speed of FFU n.</summary>
        public bool WriteVariableInt(int index, int value) => SetFFUSpeed(index, value);
    

        public bool IsConnect => Connected;
        public bool SetSpeed(int id, int speed) => SetFFUSpeed(id, speed);
    

        public bool Enabled => Connected;
        public string FFUDeviceName { get; set; } = "FFU_DEVICE";
        public bool SetFFUSpeed(string name, int speed) => name == FFUDeviceName && SetFFUSpeed(1, speed);
    

        public Dictionary<int, int> Analog { get; } = new Dictionary<int, int>();
        public AnalogWriter WriteAnalog() => new AnalogWriter(this);
        /// <summary>Runs FFU <paramref name="id"/> at <paramref name="speed"/> percent.</summary>
        public bool set_Mode(int id, int speed) => SetFFUSpeed(id, speed);
        /// <summary>Sets the PWM duty (percent) that drives FFU <paramref name="id"/>.</summary>
        public bool SetPWMWidth(int id, int speed) => SetFFUSpeed(id, speed);
    
    

        public string ConfigName => Name;
        /// <summary>Sets the FFU's speed percent (0 stops it), as FFUDO does.</summary>
        public bool SetAxisFFUHZ(int id, int speed) => FFUDO(id, speed);
    
    }
}
