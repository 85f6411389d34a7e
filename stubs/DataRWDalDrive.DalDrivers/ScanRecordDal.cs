// Stand-in for the maker's DataRWDalDrive.DalDrivers.ScanRecordDal: decodes a product code by its row in the
// stand-in database (config/<ModelType>/Settings.json, "ScanRecords"); an unknown code decodes to null. The
// short form gives only the tip type and tip serial.
using System.Linq;
using DataRWDalDrive.Records;
using Newtonsoft.Json.Linq;

namespace DataRWDalDrive.DalDrivers
{
    public partial class ScanRecordDal
    {
        public static ScanRecordDal Instance { get; } = new ScanRecordDal();

        public bool DecodeScanRecord(string code, out ScanRecord record, bool shortCode = false)
        {
            JToken row = ((global::DriverLibrary.ModelSettings.Read()["ScanRecords"] as JArray) ?? new JArray())
                .FirstOrDefault(r => (string)r["Code"] == code);
            record = row?.ToObject<ScanRecord>();
            if (record != null && shortCode)
                record = new ScanRecord { Code = record.Code, TipType = record.TipType, TipSN = record.TipSN };
            return record != null;
        }
    }
}
