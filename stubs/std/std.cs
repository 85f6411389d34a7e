// Stand-in for the maker's debug print helper std.std: Printf writes the line to the trace output.
namespace std
{
    public static partial class std
    {
        public static void Printf(string text) => System.Diagnostics.Trace.WriteLine(text);
    }
}
