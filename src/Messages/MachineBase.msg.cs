// Message members of MachineBase that its machines read (base.LanguageInformation("key"), MachineBase.checkInfo, Res("key")); each returns its key.
namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        protected string LanguageInformation(string key) => MessageLookup.Get(key);
        /// <summary>Private so that the machines keep reading the table Res (Res.AlarmResource.X) by that name.</summary>
        private string Res(string key) => MessageLookup.Get(key);
        protected static string checkInfo => MessageLookup.Get(nameof(checkInfo));
    }
}
