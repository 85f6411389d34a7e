namespace DriverLib.Engine
{
    // The forms of Point the Coating jobs (MachineBase.10/.11.cs) use.
    public partial class Point
    {
        public Point() { }
        public Point(float x, float y) { X = x; Y = y; }
        public void SetX(float x) => X = x;
        public void SetY(float y) => Y = y;
    }
}
