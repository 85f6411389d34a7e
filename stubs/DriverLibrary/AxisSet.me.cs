// Stand-in piece for DriverLibrary.AxisSet (Elisa): the arm's key as shown in alarms.
namespace DriverLibrary
{
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string Key => Id.ToString();
    }
}
