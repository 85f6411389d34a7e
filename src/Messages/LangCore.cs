// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class LangCore
    {
        private static readonly LangCore Shared = new LangCore();
        private LangCore() { }
        public static LangCore Inst => Shared;
        public string GetLang(int key) => MessageLookup.Get(key.ToString());
    }
}
