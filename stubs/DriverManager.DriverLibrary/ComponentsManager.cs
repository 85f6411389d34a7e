// Stand-in for the maker's DriverManager.DriverLibrary.ComponentsManager: the registry of device components
// by key. It reads config/<ModelType>/Components.json (then any Components.*.json beside it) for the model
// named in the software information row, and reads them again when the row names another model; each entry
// names its key, its type (AxesComp, TipsComp, GrippersComp, SupportsComp, DistaneMeasuresComp) and its
// settings. An axis name listed by two components is one axis.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DriverManager.DriverLibrary
{
    public partial class ComponentsManager
    {
        private readonly Dictionary<string, global::DriverLibrary.ComponentBase> components = new Dictionary<string, global::DriverLibrary.ComponentBase>();
        private string loadedModel;

        public Dictionary<string, global::DriverLibrary.ComponentBase> ComponentDic
        {
            get
            {
                string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType;
                if (model != loadedModel) Load(model);
                return components;
            }
        }

        private void Load(string model)
        {
            components.Clear();
            loadedModel = model;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty);
            string file = Path.Combine(folder, "Components.json");
            if (!File.Exists(file)) return;
            // Components.json first, then each Components.*.json: an entry whose Key is known is laid over that component.
            var files = new[] { file }.Concat(Directory.GetFiles(folder, "Components.*.json").OrderBy(f => f, StringComparer.Ordinal));
            foreach (string f in files)
                foreach (JObject entry in JArray.Parse(File.ReadAllText(f)))
                {
                    string key = (string)entry["Key"];
                    if (components.TryGetValue(key, out var known))
                    {
                        Merge(known, entry);
                        continue;
                    }
                    Type type = typeof(ComponentsManager).Assembly.GetType("DriverManager." + (string)entry["Type"], true);
                    components[key] = (global::DriverLibrary.ComponentBase)entry.ToObject(type);
                }
            // One axis object per name across components.
            var axes = new Dictionary<string, global::DriverLibrary.HXAxis>();
            foreach (var comp in components.Values)
                comp.Axes = comp.Axes.Select(a => axes.TryGetValue(a.Name, out var first) ? first : (axes[a.Name] = a)).Distinct().ToList();
            // The first component of each kind is that kind's current instance.
            AxesComp.CurrentInstance = null; TipsComp.CurrentInstance = null; GrippersComp.CurrentInstance = null;
            SupportsComp.CurrentInstance = null; DistaneMeasuresComp.CurrentInstance = null;
            foreach (var comp in components.Values)
            {
                if (comp is AxesComp a) AxesComp.CurrentInstance ??= a;
                if (comp is TipsComp t) TipsComp.CurrentInstance ??= t;
                if (comp is GrippersComp g) GrippersComp.CurrentInstance ??= g;
                if (comp is SupportsComp s) SupportsComp.CurrentInstance ??= s;
                if (comp is DistaneMeasuresComp d) DistaneMeasuresComp.CurrentInstance ??= d;
            }
            // A channel's tip is pressed on by its Z axis.
            foreach (var tip in components.Values.OfType<TipsComp>().SelectMany(t => t.Tips))
                if (tip.ZAxis != null && axes.TryGetValue(tip.ZAxis, out var z))
                    z.Moved += tip.PressTo;
            var all = axes.Values.ToList();
            foreach (var comp in components.Values.OfType<AxesComp>())
                foreach (var set in comp.AxisSets) set.Members = all;
        }

        /// <summary>
        /// Lays settings over an object: a list element with the same Name (or Id) is merged, a new one
        /// is added; an object value (a dictionary, an axis) is filled in; any other value replaces.
        /// </summary>
        private static void Merge(object target, JObject settings)
        {
            foreach (JProperty setting in settings.Properties())
            {
                var property = target.GetType().GetProperty(setting.Name);
                if (property == null) continue;
                object current = property.GetValue(target);
                if (setting.Value is JArray items && current is IList list && !list.IsFixedSize && items.All(i => i is JObject))
                {
                    Type itemType = property.PropertyType.GetGenericArguments().FirstOrDefault();
                    foreach (JObject item in items)
                    {
                        string key = (string)(item["Name"] ?? item["Id"]);
                        object same = key == null ? null : list.Cast<object>().FirstOrDefault(o => KeyOf(o) == key);
                        if (same != null) Merge(same, item);
                        else list.Add(item.ToObject(itemType));
                    }
                }
                else if (setting.Value is JObject value && current != null)
                    JsonConvert.PopulateObject(value.ToString(), current);
                else if (property.CanWrite)
                    property.SetValue(target, setting.Value.ToObject(property.PropertyType));
            }
        }

        private static string KeyOf(object item)
            => (item.GetType().GetProperty("Name")?.GetValue(item) ?? item.GetType().GetProperty("Id")?.GetValue(item))?.ToString();
    }
}
