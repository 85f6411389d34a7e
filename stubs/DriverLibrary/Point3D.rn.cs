// Stand-in for the maker's DriverLibrary.Point3D (mRNA members): a channel point's own Y and the head's first-channel Y.
namespace DriverLibrary
{
    public partial class Point3D
    {
        public float TipY { get; set; }
        public float BaseY { get; set; }
    }
}
