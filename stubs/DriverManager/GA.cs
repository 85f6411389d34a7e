// Stand-in for the maker's data access root (GA) and its data context: the setting tables of the Lite
// machine, each a list of rows read from config/<ModelType>/LiteData.json
// ({ "AspirateSetting": [...], "MixSetting": [...], "MachinesetsComps": [...], "EmptyTipZAxisVal": [...] }).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace DriverManager
{
    public partial class GA
    {
        private static GA instance;
        public static GA GetIns() => instance ?? (instance = new GA());

        public Dal<AspirateSetting> _AspirateSettingDal { get; } = new Dal<AspirateSetting>("AspirateSetting");
        public Dal<MixSetting> _MixSettingDal { get; } = new Dal<MixSetting>("MixSetting");
        public Dal<MachinesetsComps> _MachinesetsCompsDal { get; } = new Dal<MachinesetsComps>("MachinesetsComps");

        internal static List<T> ReadRows<T>(string table)
        {
            string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "LiteData.json");
            if (File.Exists(file) && JObject.Parse(File.ReadAllText(file))[table] is JArray rows) return rows.ToObject<List<T>>();
            return new List<T>();
        }
    }

    /// <summary>One table's rows.</summary>
    public partial class Dal<T>
    {
        private readonly string table;
        public Dal(string table) { this.table = table; }
        public List<T> GetDataListMark() => GA.ReadRows<T>(table);
    }

    public partial class AspirateSetting
    {
        /// <summary>0: the tip is cleaned with liquid (clean volume applies); 1: dry tip.</summary>
        public int tipState { get; set; }
        public float cleanVol { get; set; }
        public float beforeAirgap { get; set; }
        public float minimumLay { get; set; }
    }

    public partial class MixSetting
    {
        public float mixpresubfillvolume { get; set; }
    }

    public partial class MachinesetsComps
    {
        public int schedulingComponent { get; set; }
    }

    public partial class EmptyTipZAxisVal
    {
        public float defaultZAxisVal { get; set; }
    }

    public partial class CASVc2ViewDataContext : IDisposable
    {
        public List<EmptyTipZAxisVal> EmptyTipZAxisVal { get; } = GA.ReadRows<EmptyTipZAxisVal>("EmptyTipZAxisVal");
        public void Dispose() { }
    }
}
