/*
 * Reports the machine's lamp and FFU states by reading digital outputs through _axesComp, and the
 * FFU alarm through _supportsComp. Each status starts as false and stays false when the gating
 * flag is off or the component is null. The flags are usingIO for most outputs and PcStatusMonitor
 * for the alarm.
 */
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    public partial class MachineLite200 : MachineBase
    {
        public override bool FloodlightStatus
        {
            get
            {
                // Stays false unless usingIO is set and _axesComp exists, so a disabled or absent
                // IO layer reads as off instead of throwing.
                bool status = false;
                if (usingIO)
                {
                    if (_axesComp != null)
                    {
                        _axesComp.GetDO(Constant.WorkCellVariable.FLOODLIGHT_SWITCH, out status, false);
                    }
                }
                return status;
            }
        }

        public override bool SterilizingLampStatus
        {
            get
            {
                bool data = false;
                // This read is not gated by usingIO. Whenever _axesComp is non-null it is queried;
                // otherwise false is returned.
                _axesComp?.GetDO(Constant.WorkCellVariable.STEARILIZING_LAMP1_SWITCH, out data, false);
                return data;
            }
        }

        public override bool SterilizingLamp2Status
        {
            get
            {
                bool data = false;
                if (usingIO)
                {
                    _axesComp?.GetDO(Constant.WorkCellVariable.STEARILIZING_LAMP1_SWITCH, out data, false);
                }
                return data;
            }
        }

        public override bool FFUStatus
        {
            get
            {
                bool status = false;
                if (usingIO)
                {
                    if (_axesComp != null)
                    {
                        _axesComp.GetDO(Constant.WorkCellVariable.FFU_STATUS, out status, false);
                    }
                }
                return status;
            }
        }

        public override bool FFUAlarmStatus
        {
            get
            {
                bool status = false;
                // When PC status monitoring is off, the alarm reads as not raised without querying
                // _supportsComp.
                if (!PcStatusMonitor) return status;
                _supportsComp?.GetFFUAlarmStatus(1, out status);
                return status;
            }
        }

        /// <summary>
        /// FFU转速
        /// </summary>
        public override int FFUSpeedValue => 0;

        /// <summary>
        /// 获取手臂设定值
        /// </summary>
        public AxisSet GetAxisSet(int armId)
        {
            // armId is not used, so every call returns the same four names taken from the AxisType
            // enum's ToString.
            AxisSet axisSet = new AxisSet()
            {
                BigKawasaki = AxisType.BigKawasaki.ToString(),
                Denso = AxisType.Denso.ToString(),
                Epson = AxisType.Epson.ToString(),
                Yamaha = AxisType.Yamaha.ToString()
            };
            return axisSet;
        }

    }
}
