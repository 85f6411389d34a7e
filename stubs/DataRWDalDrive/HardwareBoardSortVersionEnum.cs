// Stand-in for the maker's DataRWDalDrive.HardwareBoardSortVersionEnum: control-board kinds.
namespace DataRWDalDrive
{
    public enum HardwareBoardSortVersionEnum { HSCSV = 0, XMLSSV = 1 }
}
