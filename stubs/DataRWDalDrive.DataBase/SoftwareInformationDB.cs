// Stand-in for the maker's DataRWDalDrive.DataBase.SoftwareInformationDB: reads the software information
// row from config/db/SoftwareInformation.json in the program folder (written by the host's setup).
using System;
using System.IO;
using Newtonsoft.Json;

namespace DataRWDalDrive.DataBase
{
    public static partial class SoftwareInformationDB
    {
        public static string RowFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "db", "SoftwareInformation.json");

        public static DataRWDalDrive.Model.SoftwareInformation GetSoftwareInformationLast()
        {
            return JsonConvert.DeserializeObject<DataRWDalDrive.Model.SoftwareInformation>(File.ReadAllText(RowFile));
        }

        public static void Save(DataRWDalDrive.Model.SoftwareInformation info)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(RowFile));
            File.WriteAllText(RowFile, JsonConvert.SerializeObject(info, Formatting.Indented));
        }
    }
}
