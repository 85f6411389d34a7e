// Stand-in for the maker's DataRWDalDrive.MachineFunctionBite: the machine's function bits.
namespace DataRWDalDrive
{
    public partial class MachineFunctionBite
    {
        public int CmdBit { get; set; }
    }
}
