/*
 * Reports lamp and fan filter unit states for this machine: four getters read named digital
 * outputs through the axes component, the alarm getter asks the supports component, and the speed
 * getter returns a constant. Each getter starts from false and lets the component overwrite it by
 * ref, so a missing component reads as off or no alarm.
 */
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN : MachineBase
    {
        /// <summary>
        /// 照明灯状态
        /// </summary>
        public override bool FloodlightStatus
        {
            // NoInlining keeps this getter a real call that the JIT does not fold into its
            // callers.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                // Reading the field once into a local means the null check and the call use the
                // same reference, even if the field is reassigned meanwhile.
                DriverManager.AxesComp axesComp = _axesComp;
                if (axesComp != null)
                {
                    // The output name string selects which digital output is read; the floodlight
                    // getter uses the floodlight output.
                    axesComp.GetDO("DO_Floodlight", ref status, false);
                }
                return status;
            }
        }
        /// <summary>
        /// 杀菌灯是否开启
        /// </summary>
        public override bool SterilizingLampStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                DriverManager.AxesComp axesComp = _axesComp;
                if (axesComp != null)
                {
                    axesComp.GetDO("DO_SterilizingLamp", ref status, false);
                }
                return status;
            }
        }
        /// <summary>
        /// 第二个杀菌灯是否开启
        /// </summary>
        public override bool SterilizingLamp2Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                DriverManager.AxesComp axesComp = _axesComp;
                if (axesComp != null)
                {
                    // This getter reads the second sterilizing lamp's output, separate from the
                    // first lamp's.
                    axesComp.GetDO("DO_SterilizingLamp2", ref status, false);
                }
                return status;
            }
        }
        /// <summary>
        /// 风机状态
        /// </summary>
        public override bool FFUStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                DriverManager.AxesComp axesComp = _axesComp;
                if (axesComp != null)
                {
                    axesComp.GetDO("DO_FFU", ref status, false);
                }
                return status;
            }
        }
        /// <summary>
        /// 风机报警状态
        /// </summary>
        public override bool FFUAlarmStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                bool status = false;
                DriverManager.SupportsComp supportsComp = _supportsComp;
                if (supportsComp != null)
                {
                    // Unlike the lamp and fan getters, the alarm comes from the supports component
                    // rather than from a digital output on the axes component.
                    supportsComp.GetFFUAlarmStatus(1, ref status);
                }
                return status;
            }
        }
        /// <summary>
        /// 风机转速
        /// </summary>
        public override int FFUSpeedValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // No hardware is queried, so callers always get 0 regardless of the actual fan
                // speed.
                return 0;
            }
        }
    }
}
