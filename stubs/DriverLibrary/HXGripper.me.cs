// Stand-in pieces for DriverLibrary.HXGripper (Elisa): whether it holds material (its holding state).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        [Newtonsoft.Json.JsonIgnore] public bool HasMaterial => IsHolding;
    }
}
