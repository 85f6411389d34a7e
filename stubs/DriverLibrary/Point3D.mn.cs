// Stand-in for the maker's DriverLibrary.Point3D: the form with a fourth (rotation) coordinate.
namespace DriverLibrary
{
    public partial class Point3D
    {
        public float R { get; set; }
        public Point3D(float x, float y, float z, float r) : this(x, y, z) { R = r; }
    }
}
