// Stand-in for the maker's DriverManager.SuckerComp: the suction unit; it keeps its reserve setting.
namespace DriverManager
{
    public partial class SuckerComp : global::DriverLibrary.ComponentBase
    {
        public float Reserve { get; private set; }
        public bool YasukiehowiReserveSet(float reserve) { Reserve = reserve; return Connected; }
    }
}
