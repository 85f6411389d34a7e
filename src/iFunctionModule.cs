using System.Collections.Generic;
using System.Linq;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>Axis-name helpers the Lite machine uses to address one arm.</summary>
    public static class iFunctionModule
    {
        /// <summary>The arm's axes in homing order: Z first, then X and Y.</summary>
        public static List<string> GetArmAxisNames(AxesComp comp, int armId)
        {
            var set = comp.GetAxisSet(armId);
            return set == null ? new List<string>() : new[] { set.Z, set.X, set.Y }.Where(n => !string.IsNullOrEmpty(n)).ToList();
        }

        /// <summary>Drops every queued motion command: no axis is left running.</summary>
        public static void ClearBufCommand(AxesComp comp)
        {
            foreach (var axis in comp.Axes) axis.IsRun = false;
        }

        public static string GetXAxisName(AxisSet set) => set.X;
        public static string GetYAxisName(AxisSet set) => set.Y;
        public static string GetZAxisName(AxisSet set) => set.Z;
        /// <summary>The Z axis's own name (the role "ZReal" where the arm's Z is a coupled pair).</summary>
        public static string GetZAxisRealName(AxisSet set) => Role(set, "ZReal") ?? set.Z;
        public static string GetTipAxisName(AxisSet set) => set.Tips.FirstOrDefault();
        /// <summary>The arm's axis of a role named in its config, or null.</summary>
        public static string Role(AxisSet set, string role) => set.Roles != null && set.Roles.TryGetValue(role, out string name) ? name : null;
        public static float GetCurrentPosition(HXAxis axis) => axis.Position;
    }
}
