// Stand-in for the maker's DataRWDalDrive.Records.CheckCalAlgType: the check algorithm of a density-check row.
namespace DataRWDalDrive.Records
{
    public enum CheckCalAlgType { None = 0, CheckSum = 1 }
}
