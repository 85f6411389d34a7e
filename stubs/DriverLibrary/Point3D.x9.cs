// Stand-in for the maker's DriverLibrary.Point3D: w is the fourth value (the head's spacing position).
namespace DriverLibrary
{
    public partial class Point3D
    {
        [Newtonsoft.Json.JsonIgnore] public float w { get => R; set => R = value; }
    }
}
