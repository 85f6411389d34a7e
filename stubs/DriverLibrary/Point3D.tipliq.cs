// Stand-in for the maker's DriverLibrary.Point3D: a height added to a point raises its Z.
namespace DriverLibrary
{
    public partial class Point3D
    {
        public static Point3D operator +(Point3D point, float height) => new Point3D(point.X, point.Y, point.Z + height, point.R);
    }
}
