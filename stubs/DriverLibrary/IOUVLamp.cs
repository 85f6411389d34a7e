// Stand-in for the maker's DriverLibrary.IOUVLamp: one UV lamp channel; Open records that it is lit.
namespace DriverLibrary
{
    public partial class IOUVLamp
    {
        public bool Available { get; set; }
        public bool IsOpen { get; private set; }
        public int OpenCount { get; private set; }
        public void Open(int a, int b, int c, int d, int e, int f) { IsOpen = true; OpenCount++; }
    }
}
