// Stand-in for the maker's driver settings file: config/<ModelType>/Settings.json of the model named
// in the software information row, read by Setting and DriverCFGHelper.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace DriverLibrary
{
    public static partial class ModelSettings
    {
        public static JObject Read()
        {
            string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "Settings.json");
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }
        public static float Get(string section, string name) => (float?)Read()[section]?[name] ?? 0f;
    }
}
