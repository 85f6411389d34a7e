// Stand-in for the maker's DriverLibrary.Point3D: the form with X and Y only (Z is 0).
namespace DriverLibrary
{
    public partial class Point3D
    {
        public Point3D(float x, float y) : this(x, y, 0) { }
    }
}
