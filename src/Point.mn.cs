using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Lower-case names the NucleicAcid_1 distance measure writes; they read and write X and Y.
    public partial class Point
    {
        [JsonIgnore] public float x { get => X; set => X = value; }
        [JsonIgnore] public float y { get => Y; set => Y = value; }
    }
}
