// Stand-in for the maker's DataRWDalDrive.Bios: the control-board version the machine reports.
namespace DataRWDalDrive
{
    public static partial class Bios
    {
        /// <summary>Board version (a HardwareBoardSortVersionEnum value); in memory, set by the host.</summary>
        public static int BoardVersion { get; set; } = (int)HardwareBoardSortVersionEnum.HSCSV;
        public static int CSVXML() => BoardVersion;
    }
}
