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
    

        public Point3D(float x, float y) : this(x, y, 0) { }
    

        public float getX() => X;
        public float getY() => Y;
    

        public float R { get; set; }
        /// <summary>The same point under the names the channel head uses: W and th are Y, DriverZ and DriverTipZ are Z.</summary>
        [Newtonsoft.Json.JsonIgnore] public float W { get => Y; set => Y = value; }
        [Newtonsoft.Json.JsonIgnore] public float th { get => Y; set => Y = value; }
        [Newtonsoft.Json.JsonIgnore] public float DriverZ { get => Z; set => Z = value; }
        [Newtonsoft.Json.JsonIgnore] public float DriverTipZ { get => Z; set => Z = value; }
        public Point3D(float x, float y, float z, float r) : this(x, y, z) { R = r; }
    

        public static Point3D operator +(Point3D point, float height) => new Point3D(point.X, point.Y, point.Z + height, point.R);
    
    

        /// <summary>The fourth coordinate (the head's Y for a channel point).</summary>
        [Newtonsoft.Json.JsonIgnore] public float Extend { get => R; set => R = value; }
        [Newtonsoft.Json.JsonIgnore] public float T { get => R; set => R = value; }
        public float StartZ { get; set; }
        public float EndZ { get; set; }
        public float MaxZ { get; set; }
        public Point3D Clone() => new Point3D(X, Y, Z, R) { StartZ = StartZ, EndZ = EndZ, MaxZ = MaxZ };
    
    

        public float TipY { get; set; }
        public float BaseY { get; set; }
    

        public float FirstTipPos { get; set; }
        public float LastTipPos { get; set; }
    

        [Newtonsoft.Json.JsonIgnore] public float w { get => R; set => R = value; }
    
    }

}

namespace DriverLibrary
{
    public partial class Point3D
    {
        /// <summary>X5 Coating: the Y of the head's last channel.</summary>
        public float D { get; set; }
    }
}
