// Stand-in for the maker's DataRWDalDrive.Model.SoftwareInformation: the host's software information row.
namespace DataRWDalDrive.Model
{
    public partial class SoftwareInformation
    {
        public string software_device_number { get; set; }
        public string serial_number { get; set; }
        public string ModelType { get; set; }
        public string SoftwareConfigFile { get; set; }
    }
}
