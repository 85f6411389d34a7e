// Stand-in for the maker's DriverLibrary.StopSignal: the process-wide stop request; IsWaiting gives the
// index of the waiting stop, or -1 when none is pending.
namespace DriverLibrary
{
    public static partial class StopSignal
    {
        private static int waiting = -1;
        public static int IsWaiting() => waiting;
        public static void Set(int index) { waiting = index; }
        public static void Reset() { waiting = -1; }
    }
}
