// Stand-in for the maker's DriverLibrary.PublicTaskScheduler: the shared task factory background monitors start on.
using System.Threading.Tasks;

namespace DriverLibrary
{
    public static partial class PublicTaskScheduler
    {
        public static TaskFactory Factory => Task.Factory;
    }
}
