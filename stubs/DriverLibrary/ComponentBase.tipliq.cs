// Stand-in for the maker's DriverLibrary.ComponentBase: after a component is read from
// config/<ModelType>/Components.json, the settings the tip and liquid jobs need from the same model's
// config/<ModelType>/TipLiquid.json (keyed by component name) are laid over it: list entries (Axes,
// Tips, Grippers, AxisSets) merge by Name or Id, other values replace the component's.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DriverLibrary
{
    public partial class ComponentBase
    {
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
    }
}
