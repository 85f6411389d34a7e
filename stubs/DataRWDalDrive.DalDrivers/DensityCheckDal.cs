// Stand-in for the maker's DataRWDalDrive.DalDrivers.DensityCheckDal: the density-check table, in memory,
// first filled from config/<ModelType>/Settings.json ("DensityCheck": rows). Get hands back a copy; only
// SaveOrUpdate writes a row.
using System.Collections.Generic;
using DataRWDalDrive.Records;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DataRWDalDrive.DalDrivers
{
    public partial class DensityCheckDal
    {
        public static DensityCheckDal Instance { get; } = new DensityCheckDal();
        private Dictionary<int, DensityCheckRecord> rows;

        private Dictionary<int, DensityCheckRecord> Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new Dictionary<int, DensityCheckRecord>();
                    foreach (JToken row in (global::DriverLibrary.ModelSettings.Read()["DensityCheck"] as JArray) ?? new JArray())
                    {
                        var record = row.ToObject<DensityCheckRecord>();
                        rows[record.Id] = record;
                    }
                }
                return rows;
            }
        }

        public DensityCheckRecord Get(int id) => Rows.TryGetValue(id, out var r) ? Copy(r) : null;

        public bool SaveOrUpdate(DensityCheckRecord record)
        {
            if (record == null) return false;
            Rows[record.Id] = Copy(record);
            return true;
        }

        private static DensityCheckRecord Copy(DensityCheckRecord r) => JsonConvert.DeserializeObject<DensityCheckRecord>(JsonConvert.SerializeObject(r));
    }
}
