/*
 * Reports the on/off state of machine peripherals by reading named digital outputs through the
 * axes component, and the FFU alarm through the supports component. Each getter starts from false
 * and returns it unchanged when its component is null, so a machine without that component reads
 * as off instead of throwing. The FFU speed is a constant zero and touches no component.
 */
using System.Runtime.CompilerServices;

namespace DriverLib.Engine {
    public partial class MachineT200 : MachineBase {
        #region 照明灯状态
        /// <summary>
        /// 载板传输区照明
        /// </summary>
        public override bool FloodlightStatus {
            // NoInlining keeps the JIT from inlining this getter, so it stays a separate call, as
            // on every property here.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // Default result; it is passed by ref so GetDO can write the output state into it.
                bool val = false;
                if (_axesComp != null) {
                    _axesComp.GetDO("DO_照明灯", ref val, false);
                }
                return val;
            }
        }
        #endregion
        #region 消毒杀菌灯1状态
        /// <summary>
        /// 消毒杀菌灯1状态
        /// </summary>
        public override bool SterilizingLampStatus {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                bool val = false;
                if (_axesComp != null) {
                    _axesComp.GetDO("DO_消毒杀菌灯", ref val, false);
                }
                return val;
            }
        }
        #endregion
        #region 消毒杀菌灯2状态
        /// <summary>
        /// 消毒杀菌灯2状态
        /// </summary>
        public override bool SterilizingLamp2Status {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                bool val = false;
                if (_axesComp != null) {
                    _axesComp.GetDO("DO_消毒杀菌灯", ref val, false);
                }
                return val;
            }
        }
        #endregion
        #region FFU风机状态
        /// <summary>
        /// FFU风机状态
        /// </summary>
        public override bool FFUStatus {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                bool val = false;
                if (_axesComp != null) {
                    _axesComp.GetDO("DO_FFU", ref val, false);
                }
                return val;
            }
        }
        #endregion
        #region FFU报警
        /// <summary>
        /// FFU报警
        /// </summary>
        public override bool FFUAlarmStatus {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // Stays false when _supportsComp is null, so no alarm is reported.
                bool val = false;
                if (_supportsComp != null) {
                    // Passes 1 as the first argument and receives the alarm flag back through ref
                    // val.
                    _supportsComp.GetFFUAlarmStatus(1, ref val);
                }
                return val;
            }
        }
        #endregion

        /// <summary>
        /// 风机速度
        /// </summary>
        public override int FFUSpeedValue {
            // Returns 0 on every read; no device is queried.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
        }
    }
}
