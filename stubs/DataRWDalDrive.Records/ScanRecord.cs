// Stand-in for the maker's DataRWDalDrive.Records.ScanRecord: the fields a product code decodes into.
namespace DataRWDalDrive.Records
{
    public partial class ScanRecord
    {
        public string Code { get; set; }
        public string TipType { get; set; }
        public string TipSN { get; set; }
        public string Check { get; set; }
        public string BoxSN { get; set; }
        public string ProductSN { get; set; }
    }
}
