// Stand-in for the maker's DriverLibrary.ComponentBase: a named hardware component simulated in memory.
// Its axes, IO names and settings are filled from config/<ModelType>/Components.json by ComponentsManager.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public partial class ComponentBase
    {
        public string Name { get; set; }
        public bool Connected { get; set; }
        public bool IsMock { get; set; }
        public bool IsEMGStop { get; set; }
        public List<HXAxis> Axes { get; set; } = new List<HXAxis>();
        /// <summary>Digital outputs/inputs by name; only names listed in the config exist.</summary>
        public Dictionary<string, bool> IO { get; set; } = new Dictionary<string, bool>();

        public string CardName => Name;
        public bool IsConnected => Connected;
        public bool IsDead => !Connected;
        public List<string> AxesName => Axes.Select(a => a.Name).ToList();

        public virtual bool Initialize() { Connected = true; return true; }
        public virtual void Dispose() { Connected = false; }
        public string GetConnectInfo() => Name + (Connected ? ":Connected" : ":Disconnected");

        public HXAxis this[string name] => Axes.FirstOrDefault(a => a.Name == name);
        public HXAxis FindAxis(string name) => Axes.FirstOrDefault(a => a.Name == name);

        /// <summary>Moves one axis: fails when not connected, in emergency stop, the axis is unknown or the target is out of range.</summary>
        public bool MoveAxis(string name, float position)
        {
            var axis = FindAxis(name);
            return Connected && !IsEMGStop && axis != null && axis.MoveTo(position);
        }
        public bool MoveAxisRelative(string name, float distance)
        {
            var axis = FindAxis(name);
            return axis != null && MoveAxis(name, axis.Position + distance);
        }
        public bool HomeAxes(IEnumerable<string> names)
        {
            if (!Connected || IsEMGStop || names == null) return false;
            var list = names.ToList();
            if (list.Any(n => FindAxis(n) == null)) return false;
            foreach (var n in list) FindAxis(n).Home();
            return true;
        }
        public bool HomeAll() => HomeAxes(AxesName);
        public bool CheckPosIsInRange(string name, float position)
        {
            var axis = FindAxis(name);
            return axis != null && position >= axis.MinPos && position <= axis.MaxPos;
        }
        public bool StopMove(string name) => FindAxis(name) != null;
        public bool StopMove(IEnumerable<string> names) => names != null && names.All(n => FindAxis(n) != null);
        public bool StopMoveAll() { foreach (var a in Axes) a.IsRun = false; return Connected; }
        public bool StopAll() => StopMoveAll();
        public void ResetInitAxis() { foreach (var a in Axes) a.IsHomed = false; }
        public bool ResetAxisAlarm() { foreach (var a in Axes) a.IsAlarm = false; return Connected; }
        public bool AxisAlarmReset(string name)
        {
            var axis = FindAxis(name);
            if (axis == null || !Connected) return false;
            axis.IsAlarm = false;
            return true;
        }

        /// <summary>Sets an output; fails for a name the config does not list.</summary>
        public bool SetIO(string name, bool value)
        {
            if (!Connected || name == null || !IO.ContainsKey(name)) return false;
            IO[name] = value;
            return true;
        }
        public bool GetIO(string name, out bool value)
        {
            value = false;
            if (!Connected || name == null || !IO.ContainsKey(name)) return false;
            value = IO[name];
            return true;
        }
        public bool SetDO(string name, bool value) => SetIO(name, value);
        public bool SetOutport(string name, bool value) => SetIO(name, value);
        public bool SetOutport(int index, bool value) => SetIO(Name + "." + index, value);
        public bool GetDO(string name, ref bool value, bool isRead = true) { bool ok = GetIO(name, out bool v); value = v; return ok; }
        public bool GetDI(string name, out bool value) => GetIO(name, out value);
    }
}
