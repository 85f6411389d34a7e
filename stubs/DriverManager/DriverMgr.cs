// Stand-in for the maker's DriverManager.DriverMgr: the driver manager; the equipment id is the serial
// number of the host's software information row.
namespace DriverManager
{
    public partial class DriverMgr
    {
        private static readonly DriverMgr Shared = new DriverMgr();
        public static DriverMgr GetInstance() => Shared;
        public string EquipmentID => DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.serial_number;
    }
}
