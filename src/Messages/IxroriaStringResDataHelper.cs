// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class IxroriaStringResDataHelper
    {
        private static readonly IxroriaStringResDataHelper Shared = new IxroriaStringResDataHelper();
        private IxroriaStringResDataHelper() { }
        public static IxroriaStringResDataHelper Current => Shared;
        public string FindIdString(string key, string defaultText) => MessageLookup.Get(key);
    }
}
