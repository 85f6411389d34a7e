using DataRWDalDrive.DataBase;
using DataRWDalDrive.Model;
using Xunit;

// The tests share one software information row (the file the stand-in database reads), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DriverLib.Tests
{
    /// <summary>Writes the host's software information row, as the host's setup does.</summary>
    public static class SoftwareRow
    {
        public static void Write(string softwareNumber, string modelType)
        {
            SoftwareInformationDB.Save(new SoftwareInformation { software_device_number = softwareNumber, ModelType = modelType });
        }

        /// <summary>Writes the row and lets MethodAction create the machine for it anew, as a host started
        /// with that row would get it (one test process joins several models in turn).</summary>
        public static DriverLib.Engine.MachineBase Join(string softwareNumber, string modelType)
        {
            Write(softwareNumber, modelType);
            typeof(DriverLib.Engine.MethodAction).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            return DriverLib.Engine.MethodAction.Instance = DriverLib.Engine.MethodAction.GetInstance();
        }
    }
}

namespace DriverLib.Tests
{
    /// <summary>Reads the stand-in devices the machine was given, to check what a job did.</summary>
    public static class Stand
    {
        public static T Comp<T>(string key) where T : class
            => DriverLibrary.Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic[key] as T;

        public static DriverLibrary.HXAxis Axis(string name) => Comp<DriverManager.AxesComp>("MotionCard").FindAxis(name);
    }
}
