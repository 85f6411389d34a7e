// Stand-in for the maker's DriverLibrary.TimeCost: a stopwatch started on creation.
namespace DriverLibrary
{
    public partial class TimeCost
    {
        private readonly System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        public long ElapsedMilliseconds => watch.ElapsedMilliseconds;
    }
}
