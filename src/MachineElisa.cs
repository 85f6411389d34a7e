/*
 * Exposes read-only lamp and FFU states for the machine by polling hardware through _axesComp.
 * Each getter picks its read path from Bios.CSVXML(). On HSCSV boards it reads a digital output
 * whose IO name comes from an XmlDataDal key. On other boards it reads a named MSLC channel, but
 * only when the board-type check on CmdBit is not 1. Every bool getter starts at false and returns
 * false when no read runs.
 */
using DriverManager;
using DataRWDalDrive;

namespace DriverLib.Engine
{
    public partial class MachineElisa : MachineBase
    {

        /// <summary>
        ///  获取层光灯状态
        /// </summary>
        public override bool FloodlightStatus
        {
            get
            {
                bool status = false;
                // The board version is queried on every get, so the result follows the current
                // hardware setting. Any version other than HSCSV and XMLSSV does no read and
                // returns false.
                if (Bios.CSVXML() == (int)HardwareBoardSortVersionEnum.HSCSV)
                {
                    // The key is turned into a machine IO name before reading. If _axesComp is
                    // null, the call is skipped and status stays false.
                    _axesComp?.GetDO(XmlDataDal.Instance().GetMachineDataIOName("DIDEF01_BIT"), ref status);
                }
                else if (Bios.CSVXML() == (int)HardwareBoardSortVersionEnum.XMLSSV)
                {
                    // When CheckBoardType returns 1, no read happens and the getter returns false.
                    if (BoardVersionUtils.CheckBoardType(XmlDataDal.Instance().GetMachineFunctionBite().CmdBit) != 1)//灯带只支持扩展板
                    {
                        _axesComp?.GetDiControlLampStatus("MSLC0",ref status);
                    }
                }
                return status;
            }
        }

        /// <summary>
        /// 杀菌灯状态
        /// </summary>
        public override bool SterilizingLampStatus
        {
            get
            {
                bool status = false;
                // Unlike FloodlightStatus, every version other than HSCSV falls into the else
                // branch, not just XMLSSV.
                if (Bios.CSVXML() == (int)HardwareBoardSortVersionEnum.HSCSV)
                {
                    _axesComp?.GetDO(XmlDataDal.Instance().GetMachineDataIOName("DIDEF02_BIT"), ref status);
                }
                else
                {

                    if(BoardVersionUtils.CheckBoardType(XmlDataDal.Instance().GetMachineFunctionBite().CmdBit) != 1)//灯带只支持扩展板
                    {
                        // The channel string picks which lamp is read: MSLC1 here, MSLC2 for the
                        // second sterilizing lamp.
                        _axesComp?.GetDiControlLampStatus("MSLC1",ref status);
                    }
                }
               
                return status;
            }
        }

        /// <summary>
        /// 杀菌灯2状态
        /// </summary>
        public override bool SterilizingLamp2Status
        {
            get
            {
                bool status = false;
                if (Bios.CSVXML() == (int)HardwareBoardSortVersionEnum.HSCSV)
                {
                    // On HSCSV boards this reads through the same DIDEF02_BIT key as
                    // SterilizingLampStatus.
                    _axesComp?.GetDO(XmlDataDal.Instance().GetMachineDataIOName("DIDEF02_BIT"), ref status);
                }
                else
                {

                    if(BoardVersionUtils.CheckBoardType(XmlDataDal.Instance().GetMachineFunctionBite().CmdBit) != 1)//灯带只支持扩展板
                    {
                        _axesComp?.GetDiControlLampStatus("MSLC2",ref status);
                    }
                }
                
                return status;
            }
        }

        /// <summary>
        /// 获取FFU状态
        /// </summary>
        public override bool FFUStatus
        {
            get
            {
                bool status = false;
                if (Bios.CSVXML() == (int)HardwareBoardSortVersionEnum.HSCSV)
                {
                    _axesComp?.GetDO(XmlDataDal.Instance().GetMachineDataIOName("DIDEF03_BIT"), ref status);
                }
                else
                {
                    if (BoardVersionUtils.CheckBoardType(XmlDataDal.Instance().GetMachineFunctionBite().CmdBit) != 1)//灯带只支持扩展板
                    {
                        // FFU channels are read with GetDiControlFfuStatus rather than the lamp
                        // method.
                        _axesComp?.GetDiControlFfuStatus("MSLC3",ref status);
                    }
                }

                return status;
            }
        }

        /// <summary>
        /// 获取FFU报警状态
        /// </summary>
        public override bool FFUAlarmStatus
        {
            get
            {
                bool status = false;
                if (Bios.CSVXML() == (int)HardwareBoardSortVersionEnum.HSCSV)
                {
                    // On HSCSV boards this reads through the same DIDEF03_BIT key as FFUStatus;
                    // only the channel on other boards differs (MSLC4).
                    _axesComp?.GetDO(XmlDataDal.Instance().GetMachineDataIOName("DIDEF03_BIT"), ref status);
                }
                else
                {
                    if (BoardVersionUtils.CheckBoardType(XmlDataDal.Instance().GetMachineFunctionBite().CmdBit) != 1)//灯带只支持扩展板
                    {
                        _axesComp?.GetDiControlFfuStatus("MSLC4",ref status);
                    }
                }

                return status;
            }
        }

        /// <summary>
        /// 获取FFU转速
        /// </summary>
        public override int FFUSpeedValue
        {
            get
            {
                // No hardware is read, so this property always returns 0.
                int status = 0;

                return status;
            }
        }
    }
}
