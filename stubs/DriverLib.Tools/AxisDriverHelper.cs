// Stand-in for the maker's DriverLib.Tools.AxisDriverHelper: point-to-point moves and GPIO writes on a
// component's simulated axes and outputs.
using System.Threading;
using DriverLibrary;

namespace DriverLib.Tools
{
    public static partial class AxisDriverHelper
    {
        /// <summary>Sets the named output on (any value but 0) or off.</summary>
        public static bool SetGpioIoOutPut(ComponentBase comp, string name, int value, int delay) => comp != null && comp.SetIO(name, value != 0);

        public static bool CurAxePtp(ComponentBase comp, string axisName, float position, decimal speed, bool wait, int axisStopTime = 60)
            => comp != null && comp.MoveAxis(axisName, position);

        /// <summary>All three targets are checked before any axis moves.</summary>
        public static bool CurAxesPtpBlend(ComponentBase comp, string x, string y, string z, float xPos, float yPos, float zPos, decimal speed, bool wait)
            => comp != null && comp.CheckPosIsInRange(x, xPos) && comp.CheckPosIsInRange(y, yPos) && comp.CheckPosIsInRange(z, zPos)
               && comp.MoveAxis(x, xPos) && comp.MoveAxis(y, yPos) && comp.MoveAxis(z, zPos);

        public static void SafeCancel(CancellationTokenSource cts)
        {
            try { cts?.Cancel(); } catch (System.ObjectDisposedException) { }
        }
    }
}
