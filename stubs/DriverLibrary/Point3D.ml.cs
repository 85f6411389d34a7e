// Stand-in for the maker's DriverLibrary.Point3D: coordinate getters (Lite200).
namespace DriverLibrary
{
    public partial class Point3D
    {
        public float getX() => X;
        public float getY() => Y;
    }
}
