// Stand-in for the maker's DriverLibrary.CyclicExecutionDeviceHelper: waits for a background task.
using System.Threading.Tasks;

namespace DriverLibrary
{
    public static partial class CyclicExecutionDeviceHelper
    {
        public static void WaitTaskEnd(Task task) => task?.Wait();
    }
}
