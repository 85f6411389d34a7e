
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class Point
    {
        public Point() { }
        public Point(float x, float y) { X = x; Y = y; }
        public void SetX(float x) => X = x;
        public void SetY(float y) => Y = y;
    

        public float Y1 { get; set; }
        public float Velocity { get; set; }
    

        [JsonIgnore] public float x { get => X; set => X = value; }
        [JsonIgnore] public float y { get => Y; set => Y = value; }
    
    

        public float Distance { get; set; }
    
    }

    // The forms of Point the Coating jobs (MachineBase.10/.11.cs) use.

    // A distance-measurement point of the Lite200 machine also carries its probe height and speed.

    // Lower-case names the NucleicAcid_1 distance measure writes; they read and write X and Y.

    // MachineT200.DistanceMeasure notes each measuring point's distance from the scope start.
}
