// Stand-in for the maker's DriverLibrary.Point3D (X5 MultiChoice): a channel's point with the Y of the head's first and last channel.
namespace DriverLibrary
{
    public partial class Point3D
    {
        public float FirstTipPos { get; set; }
        public float LastTipPos { get; set; }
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
