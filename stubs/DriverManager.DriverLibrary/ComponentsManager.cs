// Stand-in for the maker's DriverManager.DriverLibrary.ComponentsManager: the registry of device components
// by key. It reads config/<ModelType>/Components.json for the model named in the software information row
// (and reads it again when the row names another model); each entry names its key, its type (AxesComp,
// TipsComp, GrippersComp, SupportsComp, DistaneMeasuresComp) and its settings. An axis name listed by two
// components is one axis.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "Components.json");
            if (!File.Exists(file)) return;
            var axes = new Dictionary<string, global::DriverLibrary.HXAxis>();
            foreach (JObject entry in JArray.Parse(File.ReadAllText(file)))
            {
                Type type = typeof(ComponentsManager).Assembly.GetType("DriverManager." + (string)entry["Type"], true);
                var comp = (global::DriverLibrary.ComponentBase)entry.ToObject(type);
                // One axis object per name across components.
                comp.Axes = comp.Axes.Select(a => axes.TryGetValue(a.Name, out var known) ? known : (axes[a.Name] = a)).ToList();
                components[(string)entry["Key"]] = comp;
            }
            var all = axes.Values.ToList();
            foreach (var comp in components.Values.OfType<AxesComp>())
                foreach (var set in comp.AxisSets) set.Members = all;
        }
    }
}
