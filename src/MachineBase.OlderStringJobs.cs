/*
 * Sends aspirate, tip-loading, speed, cancel and parameter-read jobs to the driver over three
 * command sets: DGCmdType, DGCmdTypeWH and DGCmdTypeSH. Each send job fills its parameter object
 * with WriteParam and then calls Communication with the matching command. Each read job works in a
 * fixed order: atranPass.PassTxt sends, CheckException tests the result, HandleReceiveBuf fetches
 * the reply, CheckException tests it again, and the parameter class's ReadParam parses it. Results
 * are strings, either a failing step's own string or one built by Result. The axis, floodlight and
 * grip members pass work to component singletons.
 */
using System;
using System.Timers;
using DriverLib.Engine.Properties;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json.Linq;

namespace DriverLib.Engine
{
    public partial class MachineBase : Singleton<MachineBase>, IDisposable
    {
        public MachineBase()
        {
            
        }


        #region aspirate
        #region without wellhouse
        /// <summary>
        /// Aspirates without the wellhouse. The range checks only post a notification through
        /// NotifyMgr, and the method goes on to write the parameters and send the command in every
        /// case.
        /// </summary>
        public string Aspirate(AspirateMParam param)
        {
            // Allocates a fresh array of channelCount floats, so zAxisVal never shares storage
            // with zAxisTempVal. For example, channelCount 8 gives an 8-element array holding the
            // first 8 temp values. Array.Copy throws if zAxisTempVal has fewer than channelCount
            // elements.
            param.zAxisVal = new float[param.channelCount];

            Array.Copy(param.zAxisTempVal, param.zAxisVal, param.channelCount);

            // In mix mode only the well z value is checked. Otherwise both incremental liquid
            // values are checked. For example, wellzAxisVal of -0.5 with isMix true posts
            // belowWellzaxiszero.
            if (param.isMix)
            {
                if (param.wellzAxisVal < 0.0f)
                {
                    NotifyMgr.Instance.PostError(Resources.belowWellzaxiszero);
                }
            }
            else
            {
                if (param.IncLiquidBeforepAxisVal < 0.0f || param.IncLiquidAfterpAxisVal < 0.0f)
                {
                    NotifyMgr.Instance.PostError(Resources.belowwellzaxiszero);
                }
            }

            // The parameters must be written before Communication, because the command is sent
            // after them and carries no data of its own.
            param.WriteParam();

            return Communication(command: DGCmdType.DGCommand_Aspirate);
        }
        #endregion
        #region with wellbox
        /// <summary>
        /// Wellhouse variant of Aspirate. It runs the same mix and non-mix checks but does not
        /// rebuild zAxisVal from zAxisTempVal before writing.
        /// </summary>
        public string AspriateWH(AspirateMParamWH param)
        {
            if (param.isMix)
            {
                if (param.wellzAxisVal < 0.0f)
                {
                    NotifyMgr.Instance.PostError(Resources.belowWellzaxiszero);
                }
            }
            else
            {
                if (param.IncLiquidBeforepAxisVal < 0.0f || param.IncLiquidAfterpAxisVal < 0.0f)
                {
                    NotifyMgr.Instance.PostError(Resources.belowwellzaxiszero);
                }
            }

            param.WriteParam();

            return Communication(command: DGCmdTypeWH.DGCommand_Aspirate);
        }

        /// <summary>
        /// Reads the wellhouse aspirate parameters into AspirateMParamWH's static state. A parse
        /// failure throws a plain Exception rather than going through ExceptionMgr as the other
        /// readers do.
        /// </summary>
        public string GetAspriateWHParam()
        {
            // If either CheckException call fails, the method returns that step's string straight
            // away, and the later steps never run.
            var str = atranPass.PassTxt(false, DGCmdTypeWH.DGCommand_GetAspirateParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            str = HandleReceiveBuf((int)DGCmdTypeWH.DGCommand_GetAspirateParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            if (AspirateMParamWH.ReadParam(str) == false)
            {
                throw new Exception("ERROR : AspirateMWHParam ReadParam failed");
            }

            return Result.success();
        }
        public string CancelAspirateWH(AspirateMParamWH param)
        {
            return Communication(command: DGCmdTypeWH.DGCommand_CancelAspirate);
        }

        public string SetAspirateSpeedWH(AspirateMParamWH param)
        {
            // The wellhouse speed setting sends the wellhouse command set, as the other WH jobs do.
            param.WriteParam();

            return Communication(command: DGCmdTypeWH.DGCommand_SetAspirateSpeed);
        }
        #endregion
        #region without wellhouse
        /// <summary>
        /// isread is passed on to Communication, so a caller can send the speed setting without
        /// waiting for the reply to be read.
        /// </summary>
        public string SetAspirateSpeed(AspirateMParam param, bool isread = true)
        {
            param.WriteParam();

            return Communication(command: DGCmdType.DGCommand_SetAspirateSpeed, isread: isread);
        }

        /// <summary>
        /// Fills the given param from the device reply. With isread false, the command is still
        /// sent and checked, but the method returns success before any reply is read or parsed.
        /// </summary>
        public string GetAspirateParam(AspirateMParam param, bool isread = true)
        {
            var str = atranPass.PassTxt(false, command: DGCmdType.DGCommand_GetAspirateParam);

            if (CheckException(str: str, isread: isread) == false)
            {
                return str;
            }
            if (isread == false)
            {
                return Result.success();
            }

            str = HandleReceiveBuf((int)DGCmdType.DGCommand_GetAspirateParam);

            if (CheckException(str: str, isread: isread) == false)
            {
                return str;
            }

            // ReadParam writes into the caller's param object. If it fails, the error goes to
            // ExceptionMgr.Raise and the method then still returns success.
            if (AspirateMParam.ReadParam(buf: str, param: param) == false)
            {
                ExceptionMgr.Instance.Raise("ERROR : AspirateMParam ReadParam failed");
            }

            return Result.success();
        }

        public string CancelAspirate(AspirateMParam param)
        {
            return Communication(command: DGCmdType.DGCommand_CancelAspirate);
        }
        #endregion
        #endregion

        #region SH
        #region aspirateSH without wellhouse
        /// <summary>
        /// Plain-command SH aspirate. Like Aspirate, it copies the z values into a new
        /// channelCount-sized array, posts the range checks as notifications only, and then writes
        /// and sends.
        /// </summary>
        public string AspirateSH(AspirateMParamSH param)
        {
            param.zAxisVal = new float[param.channelCount];

            System.Array.Copy(param.zAxisTempVal, param.zAxisVal, param.channelCount);


            if (param.isMix)
            {
                if (param.wellzAxisVal < 0.0f)
                {
                    NotifyMgr.Instance.PostError(Resources.belowWellzaxiszero);
                }
            }
            else
            {
                for (int i = 0; i < param.channelCount; i++)
                {
                    if (param.IncLiquidBeforepAxisVal < 0.0f || param.IncLiquidAfterpAxisVal < 0.0f)
                    {
                        NotifyMgr.Instance.PostError(Resources.belowwellzaxiszero);
                    }
                }
                
            }

            param.WriteParam();

            return Communication(command: DGCmdTypeSH.DGCommand_Aspirate);
        }
        #endregion

        #region aspirateSH with wellhouse
        /// <summary>
        /// Overload resolution picks SetAspirateSpeed(AspirateMParamSH, bool) with isread true, so
        /// this sends DGCmdTypeSH.DGCommand_SetAspirateSpeed and waits for the reply.
        /// </summary>
        public string SetAspirateSpeedSH(AspirateMParamSH param)
        {
            return SetAspirateSpeed(param);
        }

        #endregion

        #region without wellhouse
        public string SetAspirateSpeed(AspirateMParamSH param, bool isread = true)
        {
            param.WriteParam();

            return Communication(command: DGCmdTypeSH.DGCommand_SetAspirateSpeed, isread: isread);
        }

        /// <summary>
        /// Same send, check, read and parse sequence as GetAspirateParam, using SH commands and
        /// AspirateMParamSH.ReadParam.
        /// </summary>
        public string GetAspirateSHParam(AspirateMParamSH param, bool isread = true)
        {
            var str = atranPass.PassTxt(false, command: DGCmdTypeSH.DGCommand_GetAspirateParam);

            if (CheckException(str: str, isread: isread) == false)
            {
                return str;
            }
            if (isread == false)
            {
                return Result.success();
            }

            str = HandleReceiveBuf((int)DGCmdTypeSH.DGCommand_GetAspirateParam);

            if (CheckException(str: str, isread: isread) == false)
            {
                return str;
            }

            if (AspirateMParamSH.ReadParam(buf: str, param: param) == false)
            {
                ExceptionMgr.Instance.Raise("ERROR : AspirateMSHParam ReadParam failed");
            }

            return Result.success();
        }

        public string CancelAspirateSH(AspirateMParamSH param)
        {
            return Communication(command: DGCmdTypeSH.DGCommand_CancelAspirate);
        }
        #endregion
        #endregion
        #region load tips
        #region without wellhouse
        /// <summary>
        /// Loads tips and then records a mount of the blank1000 tip type in TipsComp.
        /// </summary>
        public string LoadTips(LoadTipsMParam param)
        {
            param.WriteParam();

            var str = Communication(command: DGCmdType.DGCommand_LoadTips);
            // The string from Communication is replaced here, so the return value reflects only
            // whether MountTip succeeded. If MountTip fails, the result is Result.info carrying
            // mountTipBlankFirst.
            if (DriverManager.TipsComp.Instance().MountTip(Resources.blank1000))
            {
                str = Result.success();
            }
            else
            {
                str = Result.info(Resources.mountTipBlankFirst);
            }

            return str;
        }

        /// <summary>
        /// Parses into LoadTipsMParam's static state, since no param object is passed in. Both
        /// CheckException calls use their default isread.
        /// </summary>
        public string GetLoadTipsParam()
        {
            var str = atranPass.PassTxt(false, command: DGCmdType.DGCommand_GetLoadTipsParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            str = HandleReceiveBuf((int)DGCmdType.DGCommand_GetLoadTipsParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            if (LoadTipsMParam.ReadParam(str) == false)
            {
                ExceptionMgr.Instance.Raise("ERROR : LoadTipsMParam ReadParam failed");
            }

            return Result.success();
        }
        #endregion
        #region with wellhouse
        /// <summary>
        /// Wellhouse variant of LoadTips, with the same override of the communication result by the
        /// MountTip outcome.
        /// </summary>
        public string LoadTipsWH(LoadTipsMParamWH param)
        {
            param.WriteParam();
            var str = Communication(command: DGCmdTypeWH.DGCommand_LoadTips);
            if (DriverManager.TipsComp.Instance().MountTip(Resources.blank1000))
            {
                str = Result.success();
            }
            else
            {
                str = Result.info(Resources.mountTipBlankFirst);
            }

            return str;
        }

        public string GetLoadTipsWHParam()
        {
            var str = atranPass.PassTxt(false, command: DGCmdTypeWH.DGCommand_GetLoadTipsParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            str = HandleReceiveBuf((int)DGCmdTypeWH.DGCommand_GetLoadTipsParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            if (LoadTipsMParamWH.ReadParam(str) == false)
            {
                ExceptionMgr.Instance.Raise("ERROR : LoadTipsMParamWH ReadParam failed");
            }

            return Result.success();
        }
        #endregion
        #endregion
        #region load tips SH
        #region with wellhouse
        /// <summary>
        /// Unlike LoadTips and LoadTipsWH, this returns the Communication result. The MountTip
        /// outcome does not change what is returned.
        /// </summary>
        public string LoadTipsSH(LoadTipsMParamSH param)
        {
            param.WriteParam();

            var str = Communication(command: DGCmdTypeSH.DGCommand_LoadTips);

            DriverManager.TipsComp.Instance().MountTip(Resources.blank1000);

            return str;
        }

        public string GetLoadTipsSHParam()
        {
            var str = atranPass.PassTxt(false, command: DGCmdTypeSH.DGCommand_GetLoadTipsParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            str = HandleReceiveBuf((int)DGCmdTypeSH.DGCommand_GetLoadTipsParam);

            if (CheckException(str) == false)
            {
                return str;
            }

            if (LoadTipsMParamSH.ReadParam(str) == false)
            {
                ExceptionMgr.Instance.Raise("ERROR : LoadTipsMParamSH ReadParam failed");
            }

            return Result.success();
        }
        #endregion
        #endregion

        #region axis
        /// <summary>
        /// Enables the drivers of the X and Y axes only, looked up by type name. It returns true
        /// whatever happens, so any failure shows only if GetAxisByType or DriverEnable throws.
        /// </summary>
        public bool AxesEnable()
        {
            AxesComp.Instance().GetAxisByType("X").DriverEnable();
            AxesComp.Instance().GetAxisByType("Y").DriverEnable();

            return true;
        }
        #endregion

        #region floodlight
        /// <summary>
        /// Only numbers 1 and 2 reach SupportsComp. Any other number does nothing, yet the method
        /// still returns true.
        /// </summary>
        public bool OpenFloodlight(int number)
        {
            if (number == 1)
            {
                SupportsComp.Instance().OpenFloodlight(number);
            }
            else if (number == 2)
            {
                SupportsComp.Instance().OpenFloodlight(number);
            }

            return true;
        }

        /// <summary>
        /// Passes any number straight to SupportsComp with no range check.
        /// </summary>
        public bool CloseFloodlight(int number)
        {
            SupportsComp.Instance().CloseFloodlight(number);

            return true;
        }
        #endregion
        #region grip
        /// <summary>
        /// Writes the grip parameters only. No command is sent here, and the result is always
        /// success.
        /// </summary>
        public string Pick(GripTransportMParam param)
        {
            param.WriteParam();

            return Result.success();
        }

        public string Place(GripTransportMParam param)
        {
            param.WriteParam();

            return Result.success();
        }

        /// <summary>
        /// Asks the driver for the grip state and compares it with gripState on a newly created
        /// GripTransportMParam.
        /// </summary>
        public string GetGripParam()
        {
            var param = new GripTransportMParam();

            var str = atranPass.PassTxt(false, command: DGCmdType.DGCommand_GetGripParam);
            if (CheckException(str) == false)
            {
                return str;
            }

            str = HandleReceiveBuf((int)DGCmdType.DGCommand_GetGripParam);
            if (CheckException(str) == false)
            {
                return str;
            }

            // Reads a signed 16-bit value at AxisCmd.Axis1PosAbsTPoffset in the receive buffer and
            // converts it to float. For example, raw bytes decoding to 1 give 1.0f.
            float ret = BitConverter.ToInt16(FrmDriverMgr.Instance().GetReceiveBuf(), AxisCmd.Axis1PosAbsTPoffset) / 1.0f;

            // The comparison uses exact float equality against the default gripState of the new
            // param. A mismatch is raised through ExceptionMgr, but success is still returned
            // afterwards.
            if (ret != param.gripState)
            {
                ExceptionMgr.Instance.Raise("GetGripState failed");
            }

            return Result.success();
        }

        /// <summary>
        /// Sends command 0 and handles the reply as MSG_WRITE_PARAMETERS. Once both checks pass, it
        /// reads the gripper's base size, reference panel size and rotate flag from the HXGripper
        /// singleton.
        /// </summary>
        public string GetGripHXParam()
        {
            var param = new GripTransportMParam();

            var str = atranPass.PassTxt(false, command: 0);
            if (CheckException(str) == false)
            {
                return str;
            }

            str = HandleReceiveBuf((int)MsgCmd.MSG_WRITE_PARAMETERS);
            if (CheckException(str) == false)
            {
                return str;
            }

            float BaseWidth = HXGripper.Instance().BaseWidth;
            float BaseLength = HXGripper.Instance().BaseHeight;
            float ReferencePanelWidth = HXGripper.Instance().ReferencePanelWidth;
            float ReferencePanelLength = HXGripper.Instance().ReferencePanelLength;
            bool RotateEnable = HXGripper.Instance().RotateEnable;

            return Result.success();
        }
        #endregion

        public void Dispose()
        {
            
        }
    }
}
