// Stand-in for the maker's DataRWDalDrive.BoardVersionUtils: board type from the function bits (bit 0 set = main board only).
namespace DataRWDalDrive
{
    public static partial class BoardVersionUtils
    {
        public static int CheckBoardType(int cmdBit) => cmdBit & 1;
    }
}
