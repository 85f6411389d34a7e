// Stand-in for the maker's DriverLibrary.ParameterManager.SystemBasicParamManager: the system's basic settings
// (config/<ModelType>/Settings.json, "SystemBasicParam").
namespace DriverLibrary.ParameterManager
{
    public partial class SystemBasicParamManager
    {
        public static SystemBasicParamManager Instance { get; } = new SystemBasicParamManager();
        public int DeviceType => (int)ModelSettings.Get("SystemBasicParam", nameof(DeviceType));
    }
}
