// Stand-in for the maker's DriverLibrary.Point3D: a deck position in millimetres.
namespace DriverLibrary
{
    public partial class Point3D
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float x { get => X; set => X = value; }
        public float y { get => Y; set => Y = value; }
        public float z { get => Z; set => Z = value; }

        public Point3D() { }
        public Point3D(float x, float y, float z) { X = x; Y = y; Z = z; }
    }
}
