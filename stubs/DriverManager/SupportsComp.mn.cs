// Stand-in for the maker's DriverManager.SupportsComp: the FFU speed written as a controller variable,
// as the NucleicAcid_2/mRNA machines do it.
namespace DriverManager
{
    public partial class SupportsComp
    {
        /// <summary>Variable n holds the speed of FFU n.</summary>
        public bool WriteVariableInt(int index, int value) => SetFFUSpeed(index, value);
    }
}
