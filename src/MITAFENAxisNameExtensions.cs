using System;

namespace DriverLib.Engine
{
    /// <summary>Axis-name helper of the MITAFEN Dispense.</summary>
    internal static class MITAFENAxisNameExtensions
    {
        /// <summary>The axis name itself; an arm whose role has no axis configured fails here.</summary>
        public static string NoEmpty(this string name)
            => string.IsNullOrEmpty(name) ? throw new ArgumentException("Axis name is empty") : name;
    }
}
