/*
 * Reports the workstation's lamp and FFU fan states to the base machine class. Lamp and fan states
 * are read as digital outputs from _axesComp, the fan alarm comes from _supportsComp, and the fan
 * speed is a constant. Each getter starts from false; when its component is null, the
 * null-conditional call is skipped and false is returned.
 */
namespace DriverLib.Engine
{
    using System.Threading;
    using DriverLibrary;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using ThreadState = System.Threading.ThreadState;

    /// <summary>
    ///  核酸工作站设备类
    /// </summary>
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        #region 属性
        /// <summary>
        /// 正面检测灯状态
        /// </summary>
        public override bool FloodlightStatus
        {
            get
            {
                bool status = false;
                _axesComp?.GetDO("DO_002_CCD_Switch", out status, false);

                return status;
            }
        }

        /// <summary>
        /// 紫外灯状态
        /// </summary>
        public override bool SterilizingLampStatus
        {
            get
            {
                bool status = false;
                // The UV lamp state is the on/off state of its switch output.
                _axesComp?.GetDO("DO_004_Uv_Lamp_Switch", out status, false);
                return status;
            }
        }

        /// <summary>
        /// 紫外二号灯状态
        /// </summary>
        public override bool SterilizingLamp2Status
        {
            get
            {
                bool status = false;
                // Reads the same output as SterilizingLampStatus, so both properties report the
                // same value.
                _axesComp?.GetDO("DO_004_Uv_Lamp_Switch", out status, false);

                return status;
            }
        }

        /// <summary>
        /// FFU风机状态
        /// </summary>
        public override bool FFUStatus
        {
            get
            {
                bool isRunning = false;
                // A true value means the FFU switch output is on.
                _axesComp?.GetDO("DO_008_FFU_Switch", out isRunning, false);
                return isRunning;
            }
        }

        /// <summary>
        /// FFU报警状态
        /// </summary>
        public override bool FFUAlarmStatus
        {
            get
            {
                bool status = false;
                // The alarm flag comes from the support component rather than from a digital
                // output.
                _supportsComp?.GetFFUAlarmStatus(1, out status);
                return status;
            }
        }

        /// <summary>
        /// FFU转速-默认值0
        /// </summary>
        public override int FFUSpeedValue
        {
            get
            {
                // No hardware is read here; the value is always 0.
                return 0;
            }
        }
        #endregion 属性
    }
}
