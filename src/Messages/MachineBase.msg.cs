// Message members of MachineBase that its machines read (base.LanguageInformation("key"), MachineBase.checkInfo); each returns its key.
namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        protected string LanguageInformation(string key) => MessageLookup.Get(key);
        protected static string checkInfo => MessageLookup.Get(nameof(checkInfo));
    }
}
