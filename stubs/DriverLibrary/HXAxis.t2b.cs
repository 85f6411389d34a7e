// Stand-in for the maker's DriverLibrary.HXAxis: the position reading the T200 machine calls.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        public float ToptionalPosition() => Position;
        public float CurrentAxisPosition() => Position;
        [Newtonsoft.Json.JsonIgnore] public string m_name => Name;
        [Newtonsoft.Json.JsonIgnore] public float ActualPos => Position;
    }
}
