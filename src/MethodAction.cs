/*
 * Resolves one device driver object, a MachineBase, and caches it for the process. The static
 * constructor creates the lock, then calls GetInstance and stores the result in the public
 * Instance field. GetInstance reads the available software information from the database. Device
 * numbers in a fixed list get the shared Singleton MachineBase; any other device gets a class from
 * the DriverLib assembly, created by reflection, with a serial-specific class name preferred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DriverLibrary;
using DriverManager;
using System.Runtime.CompilerServices;
using DataRWDalDrive;
using DataRWDalDrive.Model;

namespace DriverLib.Engine
{
    public class MethodAction
    {
        private static readonly object _locker;
        private static volatile MachineBase _instance;
        /// <summary>
        /// 初始化设备句柄——如果没有实例化，默认实例化一个空的
        /// </summary>
        public static volatile MachineBase Instance;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MethodAction()
        {

        }
        /// <summary>
        /// 获得设备实例
        /// </summary>
        /// <returns>设备基类</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MachineBase GetInstance()
        {
            // Double-checked locking: the outer check skips the lock once the instance is set, and
            // the inner check stops a thread that waited on the lock from building a second
            // instance.
            if (_instance == null)
            {
                //锁住后续线程
                lock (_locker)
                {
                    //判断是否已经被初始化
                    if (_instance == null)
                    {
                        // Matching against this list is exact and case-sensitive on the device
                        // number.
                        List<string> prefix = new List<string>
                        {
                            "ASPIPETTES",
                            "TOUCH",
                            "CAL_GRIPLi",
                            "HGPL_200"
                        };
                        SoftwareInformation softwareInfo = DriverManager.DBAccessor.GetAvailableSoftwareInformation();

                        if (prefix.Contains(softwareInfo.software_device_number))
                        {
                            _instance = DriverLibrary.Singleton<MachineBase>.Instance;
                        }
                        else
                        {
                            Assembly ass = Assembly.Load("DriverLib");
                            string target;
                            if (string.IsNullOrEmpty(softwareInfo.serial_number))
                            {
                                target = "DriverLib." + softwareInfo.software_device_number;
                            }
                            else
                            {
                                // For example, device number "X" with serial "7" gives
                                // "DriverLib.X_7"; if that type is absent the name falls back to
                                // "DriverLib.X".
                                target = "DriverLib." + softwareInfo.software_device_number + "_" + softwareInfo.serial_number;
                                if (!IsClassExist(ass, target))
                                {
                                    target = "DriverLib." + softwareInfo.software_device_number;
                                }
                            }
                            // CreateInstance returns null when no type has that name, so _instance
                            // stays null and a later call tries again.
                            _instance = (MachineBase)ass.CreateInstance(target);
                        }
                    }
                }
            }
            return _instance;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsClassExist(Assembly assembly, string className)
        {
            // Any exception from GetTypes counts as "not found", so the caller uses the plain
            // device-number name.
            try
            {
                Type[] allClasses = assembly.GetTypes();
                for (int i = 0; i < allClasses.Length; i++)
                {
                    Type classType = allClasses[i];
                    // FullName includes the namespace, as the names passed in do.
                    if (classType.FullName == className)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static MethodAction()
        {
            // The lock object must exist before GetInstance runs on the next line, because
            // GetInstance locks on it.
            _locker = new object();
            Instance = (MachineBase)MethodAction.GetInstance();
        }
    }

}
