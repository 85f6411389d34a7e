// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.XMotionManager: the scan motion card. Axes are the
// loaded components' axes, found by id; its output and error code are kept in memory.
using System.Linq;

namespace DriverLibrary.Device.ZMotionIO
{
    public static partial class XMotionManager
    {
        public static ErrCode LastErrCode { get; set; }
        public static int Output { get; private set; }

        public static ActEnableAxis actEnableAxisEx(long mask, ComponentBase comp) => new ActEnableAxis(mask, comp);

        /// <summary>Writes the card output; 0 when the motion card is connected.</summary>
        public static int SetXMotionOutput(int value)
        {
            if (global::DriverManager.AxesComp.CurrentInstance?.Connected != true) return (int)ErrCode.NotConnected;
            Output = value;
            return 0;
        }

        internal static HXAxis FindAxis(int axisId)
            => Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
                .SelectMany(c => c.Axes).FirstOrDefault(a => a.AxisId == axisId);
    }
}
