/*
 * Reports machine status by reading named digital outputs through _axesComp. Each boolean getter
 * starts from false, lets GetDO overwrite the value by reference when the component exists, and
 * returns it, so a missing component reads as off.
 */
using DriverManager;
using DriverLib;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <remarks>
    /// 设备控制类
    /// </remarks>
    public partial class MachineX5 : MachineBase
    {
        #region WaferEngine 规格对应
        /// <summary>
        /// 照明灯状态
        /// </summary>
        public override bool FloodlightStatus
        {
            // NoInlining stops the JIT from inlining this getter, so it stays a separate call in
            // stack traces and profiles.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // False is the result whenever _axesComp is null or GetDO leaves the value
                // unchanged.
                bool value = false;

                // This explicit null check does the same as the null-conditional calls in the
                // other getters.
                if (_axesComp != null)
                {
                    _axesComp.GetDO("Floodlight Status", ref value);
                }
                return value;
            }
        }
        /// <summary>
        /// 杀菌灯1状态
        /// </summary>
        public override bool SterilizingLampStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;

                _axesComp?.GetDO("Sterilizing Lamp Status", ref value);
                return value;
            }
        }
        /// <summary>
        /// 杀菌灯2状态
        /// </summary>
        public override bool SterilizingLamp2Status
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                bool value = false;

                _axesComp?.GetDO("Sterilizing Lamp Status", ref value);
                return value;
            }
        }

        /// <summary>
        /// FFU状态
        /// </summary>
        public override bool FFUStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                bool isEnabled = false;

                // The enabled state comes from the "FFU Control" output, so true means that
                // control output is set, not that a separate status signal has been read back.
                _axesComp?.GetDO("FFU Control", ref isEnabled);

                return isEnabled;
            }
        }


        /// <summary>
        /// FFU调整量
        /// </summary>
        public override int FFUSpeedValue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                int ffuSpeed = 0;
                return ffuSpeed;
            }
        }

        /// <summary>
        /// FFU故障状态获取
        /// </summary>
        public override bool FFUAlarmStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                bool alarmOn = false;
                // When _axesComp is null, this reports no alarm rather than an unknown state.
                _axesComp?.GetDO("FFU Alarm Status", ref alarmOn);
                return alarmOn;
            }
        }
        #endregion
    }
}
