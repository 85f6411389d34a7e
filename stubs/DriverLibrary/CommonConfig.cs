// Stand-in for the maker's DriverLibrary.CommonConfig: the common settings, read from
// config/<ModelType>/CommonConfig.json for the model named in the software information row.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class CommonConfig
    {
        public int Language { get; set; }
        /// <summary>Axis and sensor names by key (see Constants).</summary>
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        public static CommonConfig GetInstance()
        {
            string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType ?? string.Empty;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model, "CommonConfig.json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<CommonConfig>(File.ReadAllText(file)) : new CommonConfig();
        }
    }
}
