// Stand-in for the maker's DriverLibrary.HXAxis (X3 members): motion settings from the axis configuration.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        public float MaxSpeed { get; set; }
        public float Acc2 { get; set; }
        public Point3D GrabPoint { get; set; }
    }
}
