// Stand-in for the maker's ThreadMgr: stopping a worker task waits for it to end.
using System.Threading.Tasks;

namespace DriverLibrary
{
    public static partial class ThreadMgr
    {
        public static void Stop(Task task) => task?.Wait();
    }
}
