// Stand-in for the maker's DriverManager.DriveDeal.ScanActionInfo: what one scan read (code, decoded record, time).
using DataRWDalDrive.Records;

namespace DriverManager.DriveDeal
{
    public partial class ScanActionInfo
    {
        public string code;
        public ScanRecord sr;
        public float msretdist;
    }
}
