namespace DriverLibrary
{
    public partial class Point3D
    {
        public float getX() => X;
        public float getY() => Y;
    }
}
