/*
 * Reports the state of the machine's lamps and fan filter unit (FFU) by reading named digital
 * outputs through _axesComp. Each boolean getter starts from false and keeps that value when
 * _axesComp is null; otherwise it asks GetDO to write the output's state into the result by
 * reference. FFUSpeedValue reads no device and always returns 0.
 */
using DriverManager;
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// 手送灯状态
        /// </summary>
        public override bool FloodlightStatus
        {
            // NoInlining keeps this getter as its own call rather than letting it be inlined at
            // call sites; every getter in this class carries the same attribute.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // false is the answer when no axes component exists, so callers see "off" instead
                // of a null reference exception.
                bool result = false;
                if (_axesComp != null)
                {
                    // GetDO fills result through ref; the third argument is false in every getter
                    // here.
                    _axesComp.GetDO("LightDoor", ref result, false);
                }
                return result;
            }
        }

        /// <summary>
        /// 灭菌灯状态
        /// </summary>
        public override bool SterilizingLampStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool result = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("M5500", ref result, false);
                }
                return result;
            }
        }

        /// <summary>
        /// 双头抓臂灭菌灯状态
        /// </summary>
        public override bool SterilizingLamp2Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool result = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("M5500", ref result, false);
                }
                return result;
            }
        }

        /// <summary>
        /// FFU状态
        /// </summary>
        public override bool FFUStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool result = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("M5510", ref result, false);
                }
                return result;
            }
        }

        /// <summary>
        /// FFU高速警报
        /// </summary>
        public override bool FFUAlarmStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool result = false;
                if (_axesComp != null)
                {
                    _axesComp.GetDO("IOM11000", ref result, false);
                }
                return result;
            }
        }

        /// <summary>
        /// FFU速度状态
        /// </summary>
        public override int FFUSpeedValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Fixed at 0 with no hardware read.
                int value = 0;
                return value;
            }
        }
    }
}
