/*
 * Reports whether the floodlight, sterilizing lamps and FFU outputs are on, plus FFU alarm and fan
 * speed, by reading digital outputs through _axesComp. In simulation mode only the floodlight
 * reads simulated data; every other getter returns false, and the fan speed is 0 in all modes.
 */
using DriverLib;
using DriverManager;
using Newtonsoft.Json.Linq;

namespace DriverLib.Engine
{
    public partial class MachineT400 : MachineBase
    {
        public override bool FloodlightStatus 
        {
            get
            {
                bool status = false;
                if (SimulationData.IsTest)
                {
                    // In simulation the floodlight comes from simulated output 6 rather than
                    // DOMap.Floodlight, and that value is returned as is.
                    SimulationData.GetDOStatus(6, out status);
                    return status;
                }
                // If _axesComp is null the call is skipped and status keeps its false default, so
                // a missing component reads as off; the getters below rely on the same default.
                _axesComp?.GetDO(DOMap.Floodlight, ref status, false);

                return status;
            }
        }

        public override bool SterilizingLampStatus
        {
            get 
            {
                if (SimulationData.IsTest)
                {
                    // Unlike the floodlight, simulation mode reports this lamp off without
                    // consulting SimulationData.
                    return false;
                }

                bool status = false;
                _axesComp?.GetDO(DOMap.SterilizingLamp, ref status, false);
                return status;
            }
        }

        public override bool SterilizingLamp2Status
        {
            get
            {
                if (SimulationData.IsTest)
                {
                    return false;
                }

                bool status = false;
                _axesComp?.GetDO(DOMap.SterilizingLamp2, ref status, false);
                return status;
            }
        }

        /// <summary>
        /// FFU
        /// </summary>
        public override bool FFUStatus 
        {
            get
            {
                if (SimulationData.IsTest)
                {
                    return false;
                }

                bool status = false;
                _axesComp?.GetDO(DOMap.FFU, ref status, false);
                return status;
            }
        }

        /// <summary>
        /// FFU报警
        /// </summary>
        public override bool FFUAlarmStatus
        {
            get
            {
                if (SimulationData.IsTest)
                {
                    return false;
                }

                bool status = false;
                _axesComp?.GetDO(DOMap.FFUAlarm, ref status, false);
                return status;
            }
            
        }

        /// <summary>
        /// fan转速
        /// </summary>
        public override int FFUSpeedValue 
        {
            get 
            {
                // Nothing is read from hardware; callers always get 0.
                return 0;
            }
        }


    }
}
