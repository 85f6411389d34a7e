/*
 * Reports the state of several machine outputs by reading digital bits through the axes component,
 * plus a fixed fan speed. Each boolean property follows the same path: it returns false unless
 * isGrating is true and _axesComp is not null, then builds a "port.bit" address string from
 * Output.X0 and an index value and lets GetDO fill in the bit state. The properties share only
 * isGrating and _axesComp and need no call order.
 */
namespace DriverLib.Engine
{
    /// <summary>
    /// Left single side rail
    /// </summary>
    public partial class MachineX3 : MachineBase
    {
        /// <summary>
        /// 照灘令靉嬙
        /// </summary>
        public override bool FloodlightStatus
        {
            get
            {
                // Starts false, so any path that skips the hardware read yields false.
                bool outputOn = false;
                bool isOk = false;
                // When isGrating is false the hardware is not queried and the output is reported
                // off.
                if (isGrating)
                {
                    // A missing axes component is reported as off rather than raising an
                    // exception.
                    if (_axesComp == null)
                        return false;
                    // GetDO writes the bit state into outputOn through ref. If it leaves outputOn
                    // untouched, the false it was set to above is returned.
                    _axesComp.GetDO($"{Output.X0}.{OutIndex.Bit23}", ref outputOn, false);
                }
                else
                {
                    outputOn = false;
                }
                // isOk only mirrors outputOn and adds no further check.
                isOk = outputOn;
                return isOk;
            }
        }

        /// <summary>
        /// 蝕堂菜忒
        /// </summary>
        public override bool SterilizingLampStatus
        {
            get
            {
                bool outputOn = false;
                bool isOk = false;
                if (isGrating)
                {
                    // Copying the field into a local means the null check and the GetDO call use
                    // the same reference, even if _axesComp is reassigned in between.
                    DriverManager.AxesComp axesComp = _axesComp;
                    if (axesComp == null)
                        return false;
                    axesComp.GetDO($"{Output.X0}.{OutIndex.Bit00}", ref outputOn, false);
                }
                else
                {
                    outputOn = false;
                }
                isOk = outputOn;
                return isOk;
            }
        }

        /// <summary>
        /// 蝕遊2菜忒
        /// </summary>
        public override bool SterilizingLamp2Status
        {
            get
            {
                bool outputOn = false;
                bool isOk = false;
                if (isGrating)
                {
                    if (_axesComp == null)
                        return false;
                    _axesComp.GetDO($"{Output.X0}.{OutIndex.Bit00}", ref outputOn, false);
                }
                else
                {
                    outputOn = false;
                }
                isOk = outputOn;
                return isOk;
            }
        }

        /// <summary>
        /// FFU忒
        /// </summary>
        public override bool FFUStatus
        {
            get
            {
                bool outputOn = false;
                bool isOk = false;
                if (isGrating)
                {
                    DriverManager.AxesComp axesComp = _axesComp;
                    if (axesComp == null)
                        return false;
                    // The interpolated address joins the two values with a dot, so this read
                    // differs from the floodlight read only in its index value.
                    axesComp.GetDO($"{Output.X0}.{OutIndex.Bit26}", ref outputOn, false);
                }
                else
                {
                    outputOn = false;
                }
                isOk = outputOn;
                return isOk;
            }
        }

        /// <summary>
        /// FFU脹呴
        /// </summary>
        public override bool FFUAlarmStatus
        {
            get
            {
                bool outputOn = false;
                bool isOk = false;
                if (isGrating)
                {
                    if (_axesComp == null)
                        return false;
                    _axesComp.GetDO($"{Output.X0}.{InputIndex.Bit10}", ref outputOn, false);
                }
                else
                {
                    outputOn = false;
                }
                isOk = outputOn;
                return isOk;
            }
        }

        /// <summary>
        /// FFU俴懔
        /// </summary>
        public override int FFUSpeedValue
        {
            get
            {
                // No hardware is read, so the speed is always 0 whatever isGrating or the axes
                // component hold.
                int speed = 0;
                return speed;
            }
        }
    }
}
