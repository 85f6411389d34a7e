// Stand-in for the maker's DriverManager.DBAccessor: data access, reading rows from files under config/.
namespace DriverManager
{
    public static partial class DBAccessor
    {
        public static DataRWDalDrive.Model.SoftwareInformation GetAvailableSoftwareInformation()
        {
            return DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast();
        }
    }
}
