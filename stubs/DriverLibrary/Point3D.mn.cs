// Stand-in for the maker's DriverLibrary.Point3D: the form with a fourth (rotation) coordinate.
namespace DriverLibrary
{
    public partial class Point3D
    {
        public float R { get; set; }
        /// <summary>The same point under the names the channel head uses: W and th are Y, DriverZ and DriverTipZ are Z.</summary>
        [Newtonsoft.Json.JsonIgnore] public float W { get => Y; set => Y = value; }
        [Newtonsoft.Json.JsonIgnore] public float th { get => Y; set => Y = value; }
        [Newtonsoft.Json.JsonIgnore] public float DriverZ { get => Z; set => Z = value; }
        [Newtonsoft.Json.JsonIgnore] public float DriverTipZ { get => Z; set => Z = value; }
        public Point3D(float x, float y, float z, float r) : this(x, y, z) { R = r; }
    }
}
