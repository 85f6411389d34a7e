using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    /// <summary>Names the job that is running, for the X5 job messages.</summary>
    public static class Method
    {
        public static string GetCurrentMethodName([CallerMemberName] string name = "") => name;
    }
}
