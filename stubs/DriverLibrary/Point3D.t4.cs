// Stand-in for the maker's DriverLibrary.Point3D: the members the T400 machine (MachineT400) reads.
namespace DriverLibrary
{
    public partial class Point3D
    {
        /// <summary>The fourth coordinate (the head's Y for a channel point).</summary>
        [Newtonsoft.Json.JsonIgnore] public float Extend { get => R; set => R = value; }
        [Newtonsoft.Json.JsonIgnore] public float T { get => R; set => R = value; }
        public float StartZ { get; set; }
        public float EndZ { get; set; }
        public float MaxZ { get; set; }
        public Point3D Clone() => new Point3D(X, Y, Z, R) { StartZ = StartZ, EndZ = EndZ, MaxZ = MaxZ };
    }
}
