// Stand-in for the maker's tip position record (TipsComp.GetCurrentPosition): X, Y, Z and the channel travel T.
namespace DriverLibrary
{
    public partial class TipPosition
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float T { get; set; }
    }
}
