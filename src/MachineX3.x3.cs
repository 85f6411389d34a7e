using System.Collections.Generic;
using System.Threading;
using DriverLibrary;
using DriverLibrary.Device.ZMotionIO;

namespace DriverLib.Engine
{
    /// <summary>Members the X3 scan sequence (ExcuteActions) calls that no part of the class declares.</summary>
    public partial class MachineX3
    {
        /// <summary>The parameter of the scan sequence; the host sets it before ExcuteActions.</summary>
        public DispenseMParamSH Ph3Param { get; set; }

        /// <summary>Axis set of the scan: arm 1, which names the channel axes and the grab axes.</summary>
        protected AxisSet _hotelAxisSet => _axesComp?.GetComponentValue<AxisSet>(1);

        /// <summary>The card whose soft digital inputs trigger the camera: the motion card.</summary>
        protected DriverManager.AxesComp _dipcomp => _axesComp;

        /// <summary>Distance a channel Z is lifted back by before a scan (nothing in the tree gives another value).</summary>
        protected float Z_Rest_Pos = 10f;

        private readonly object _mtx = new object();
        protected CancellationTokenSource _cancellationScanTipSource = new CancellationTokenSource();
        protected CancellationTokenSource _cancellationScanSource = new CancellationTokenSource();

        /// <summary>Set when an interrupt must be handled at the next cancel check of a scan.</summary>
        public bool IsInterrupting { get; set; }

        /// <summary>
        /// Runs the steps of an action list in order; the first step that does not succeed ends the
        /// list, and its code is returned.
        /// </summary>
        protected ErrCode ExecuteActionList(List<ActionBase> actionList)
        {
            for (int i = 0; i < actionList.Count; i++)
            {
                ErrCode code = actionList[i].Execute();
                if (code != ErrCode.Success)
                {
                    WriteLog("ExecuteActionList: step " + (i + 1) + " (" + actionList[i].GetType().Name + ") " + code);
                    return code;
                }
            }
            return ErrCode.Success;
        }
    }
}
