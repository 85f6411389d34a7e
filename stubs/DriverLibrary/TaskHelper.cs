// Stand-in for the maker's DriverLibrary.TaskHelper: starts a background task (the first argument, a
// priority/affinity hint, is not used).
using System;
using System.Threading.Tasks;

namespace DriverLibrary
{
    public static partial class TaskHelper
    {
        public static Task StartNew(int priority, Action action) => Task.Run(action);
    }
}
