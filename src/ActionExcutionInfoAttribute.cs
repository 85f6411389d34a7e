using System;

namespace DriverLib.Engine
{
    /// <summary>
    /// Describes a machine job; UI is the text the job reports as its Information.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionExcutionInfoAttribute : Attribute
    {
        public string UI { get; set; }
    }
}
