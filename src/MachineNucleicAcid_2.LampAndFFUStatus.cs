/*
 * Reports the state of the floodlight, sterilizing lamps and fan-filter unit by reading named
 * output channels through the shared _axesComp component. Each boolean getter starts from false
 * and keeps that value when _axesComp is null, so a missing component reads as off rather than
 * throwing. The getters depend on no call order.
 */
using Newtonsoft.Json;
using DriverManager;
using System.Data.OleDb;
using DataRWDalDrive;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        public override bool FloodlightStatus
        {
            // NoInlining makes the JIT keep this getter as its own call instead of folding it into
            // callers.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // GetDO receives this by ref, so its value after the call is the result.
                bool status = false;
                // A null component skips the read and leaves the value false.
                if (_axesComp != null)
                {
                    _axesComp.GetDO("D0_2", ref status, false);
                }
                return status;
            }
        }
        public override bool SterilizingLampStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("D0_4", ref status, false);
                }
                    return status;
            }
        }
        public override bool SterilizingLamp2Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("D0_4", ref status, false);
                }
                return status;
            }
        }
        public override bool FFUStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same pattern as the lamp getters, only the channel name differs.
                bool status = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("D14_7", ref status, false);
                }
                return status;             
            }
        }
        public override bool FFUAlarmStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("D1_0", ref status, false);
                }
                return status;
            }
        }

        public override int FFUSpeedValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int speed = 0;
                return speed;
            }
        }
    }
}
