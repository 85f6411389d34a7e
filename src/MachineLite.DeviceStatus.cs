
/*
 * Reports the on/off state of machine outputs, such as lights, lamps and the FFU, by reading named
 * digital outputs through _axesComp, and reads an FFU alarm flag through _supportsComp. Each
 * getter starts from false and returns false when its component is null, so reading a status
 * before the components are set up gives false instead of throwing.
 */
namespace DriverLib.Engine
{
    public partial class MachineLite : MachineBase
    {
        public override bool FloodlightStatus
        {
            get
            {
                // GetDO takes the variable by ref and writes the output state into it, so the
                // false start value is what comes back if GetDO leaves it unchanged.
                var result = false;
                if (_axesComp != null)
                    _axesComp.GetDO("OUTPUT_LIGHT", ref result, false);
                else
                    result = false;
                return result;
            }
        }

        public override bool SterilizingLampStatus
        {
            get
            {
                var result = false;
                if (_axesComp != null)
                    _axesComp.GetDO("ISONZY101_LAMP", ref result, false);
                else
                    result = false;
                return result;
            }
        }

        public override bool SterilizingLamp2Status
        {
            get
            {
                var result = false;
                if (_axesComp != null)
                    _axesComp.GetDO("ISONZY101_LAMP", ref result, false);
                else
                    result = false;
                return result;
            }
        }

        public override bool FFUStatus
        {
            get
            {
                var result = false;
                if (_axesComp != null)
                    _axesComp.GetDO("OUTPUT_FFU", ref result, false);
                else
                    result = false;
                return result;
            }
        }

        public override bool FFUAlarmStatus
        {
            get
            {
                // The alarm comes from the supports component rather than the axes component, and
                // is filled in through a ref variable in the same way as the output states.
                if (_supportsComp != null)
                {
                    bool result = false;
                    _supportsComp.GetFFUAlarmStatus(1, ref result);
                    return result;
                }
                else
                {
                    return false;
                }
               
            }
        }

        public override int FFUSpeedValue
        {
            get
            {
                var result = 0;
                return result;
            }
        }
    }
}
