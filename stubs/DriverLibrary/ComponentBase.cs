// Stand-in for the maker's DriverLibrary.ComponentBase: a named hardware component simulated in memory.
// Its axes, IO names and settings are filled from config/<ModelType>/Components.json by ComponentsManager.
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System;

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
        /// <summary>Status inputs/outputs by name, each naming the output it follows (config/<ModelType>/Components.follows.json).</summary>
        public Dictionary<string, string> Follows { get; set; } = new Dictionary<string, string>();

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
            if (name != null && Follows.TryGetValue(name, out string followed)) name = followed;
            if (Connected && name != null && !IO.ContainsKey(name)) return ReadOtherOutput(name, out value);
            if (!Connected || name == null || !IO.ContainsKey(name)) return false;
            value = IO[name];
            return true;
        }
        /// <summary>A followed name Key.Table.Id that is no output here reads entry Id of another component's state table (e.g. ADPComp.FFUOn.1).</summary>
        private static bool ReadOtherOutput(string name, out bool value)
        {
            value = false;
            string[] parts = name.Split('.');
            if (parts.Length != 3 || !Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.TryGetValue(parts[0], out ComponentBase other)
                || !(other.GetType().GetProperty(parts[1])?.GetValue(other) is IDictionary table)) return false;
            value = table.Keys.Cast<object>().FirstOrDefault(k => k.ToString() == parts[2]) is object key && table[key] is bool on && on;
            return other.Connected;
        }
        public bool SetDO(string name, bool value) => SetIO(name, value);
        public bool SetOutport(string name, bool value) => SetIO(name, value);
        public bool SetOutport(int index, bool value) => SetIO(Name + "." + index, value);
        public bool GetDO(string name, ref bool value, bool isRead = true) { bool ok = GetIO(name, out bool v); value = v; return ok; }
        public bool GetDI(string name, out bool value) => GetIO(name, out value);
    

        public HXAxis GetFirstAxisByName(string name) => FindAxis(name);
    

        /// <summary>True while connected and not in emergency stop; otherwise the message names the fault.</summary>
        public bool IsStatusOk(out string message)
        {
            message = !Connected ? Name + ":Disconnected" : IsEMGStop ? Name + ":EMGStop" : "";
            return Connected && !IsEMGStop;
        }

        public HXAxis ItemByName(string name) => FindAxis(name);
        /// <summary>Sets the status light to "homing"; the component keeps no light state.</summary>
        public bool SetLightHome() => Connected;

        /// <summary>
        /// A part of the component by key: an arm's axis set by id (motion card), a gripper by name
        /// (gripper unit), an axis view by name; otherwise the axis of that name.
        /// </summary>
        public T GetComponentValue<T>(object key) where T : class
        {
            if (typeof(T) == typeof(Axis)) return FindAxis(key as string) is HXAxis a ? (T)(object)new Axis(a) : null;
            if (typeof(T) == typeof(AxisSet) && this is global::DriverManager.AxesComp axes && key is int id) return axes.GetAxisSet(id) as T;
            if (typeof(T) == typeof(HXGripper) && this is global::DriverManager.GrippersComp grippers) return grippers.GetGripper(key as string) as T;
            return FindAxis(key as string) as T;
        }
    

        [OnDeserialized]
        internal void ApplyTipLiquidSettings(StreamingContext context)
        {
            string model = null;
            try { model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType; }
            catch (IOException) { }
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "TipLiquid.json");
            if (model == null || Name == null || !File.Exists(file)) return;
            if (!(JObject.Parse(File.ReadAllText(file))[Name] is JObject section)) return;
            foreach (JProperty setting in section.Properties())
            {
                var property = GetType().GetProperty(setting.Name);
                if (property == null) continue;
                if (setting.Value is JArray items && property.GetValue(this) is IList list && items.All(i => i is JObject))
                    MergeList(list, items, property.PropertyType.GetGenericArguments().FirstOrDefault());
                else
                    property.SetValue(this, setting.Value.ToObject(property.PropertyType));
            }
        }

        private static void MergeList(IList list, JArray items, Type itemType)
        {
            foreach (JObject item in items)
            {
                JToken key = item["Name"] ?? item["Id"];
                object known = list.Cast<object>().FirstOrDefault(o => key != null && Equals(JToken.FromObject(o.GetType().GetProperty(((JProperty)key.Parent).Name).GetValue(o)).ToString(), key.ToString()));
                if (known != null) JsonConvert.PopulateObject(item.ToString(), known);
                else list.Add(item.ToObject(itemType));
            }
        }
    
    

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
