// Stand-in for the maker's DriverManager.SupportsComp: the members the T400 machine (MachineT400) calls.
namespace DriverManager
{
    public partial class SupportsComp
    {
        public string ConfigName => Name;
        /// <summary>Sets the FFU's speed percent (0 stops it), as FFUDO does.</summary>
        public bool SetAxisFFUHZ(int id, int speed) => FFUDO(id, speed);
    }
}
