/*
 * Reports whether a tip is mounted on an arm's S axis, returning 0 when the check succeeds and -1
 * otherwise.
 */
using System.IO.Ports;
using System.Xml.Serialization;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// 创建一个类并继承“MachineBase”类
    /// </summary>
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            isExist = false;
            bool isExit = false;
            // Turns the id into its one-based position in ArmIds, e.g. ids {5,7} and 7 give 2; an
            // unknown id gives 0.
            armId = ArmIds.FindIndex((armidd) => armidd == armId) + 1;

            AxisSet axsset = _axesComp.GetAxisSet(armId);
            int result;
            // Fails without checking when no axis set exists or the position exceeds ArmNum.
            if (axsset != null && !(armId > ArmNum))
            {
                bool tipCheckOk = _tipsComp.CheckTipMound(axsset.AxisS, true, ref isExit);
                isExist = isExit;
                result = ((tipCheckOk == true) ? 0 : -1);
            }
            else
            {
                result = -1;
            }

            return result;
        }
    }
}
