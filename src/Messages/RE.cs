// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>The text interpreter of the MITAFEN AddLiquid: a text is its key.</summary>
    internal static partial class RE
    {
        internal static Interpreter GetInterpreter() => new Interpreter();

        internal sealed partial class Interpreter
        {
            internal string GetText(string key) => MessageLookup.Get(key);
        }
    }
}
