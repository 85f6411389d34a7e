/*
 * Checks whether tips are present on chosen channels of one arm, and turns the gripper's forward,
 * backward and rotate requests into signed relative moves. The tip check finds the arm's position
 * in ArmIds, maps each channel to an axis, and passes those axes to the tips component in a single
 * call.
 */
using DataRWDalDrive;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace DriverLib.Engine
{
    /// <summary>
    /// X9 machine class
    /// It contains many actions, such as movingï¼Œcheckingï¼Œinitializingï¼Œsettingï¼Œwashingï¼Œscanningï¼Œaspiratingï¼Œdispensingï¼Œetc.
    /// </summary>
    public partial class MachineX9 : MachineBase
    {
        #region ADP Check tip
        #region æ£æ¥æ¯å¦æä¾tip

        /// <summary>
        /// æ£æ¥æ¯ä¸ªæå¤´æ¯å¦æä¾tip
        /// </summary>
        /// <param name="armId">è¦æ£æµçæå°ID,å¦æ«å°å¨IDä¸º-1</param>
        /// <param name="isExist">ææå¤´æ¯å¦åºæ tip</param>
        /// <param name="channelId">è¦æ£æ¥çéé</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            if (channelId != null)
            {
                // Channel ids are translated before logging and lookup, so the log shows the
                // translated values (1-based) used to index AxisChoiceChannelS.
                channelId = ChannelTranslation.ChannelTransForm(channelId);
                LogHelper.Info("ADPCheckTip channelId: " + string.Join<int>(",", channelId));
            }
            isExist = false;
            bool isTipMissing = false;
            List<string> checkedChannels = null;
            // Converts the id to its 1-based position in ArmIds, e.g. ArmIds {5,7} with armId 7
            // gives 2. An unknown id gives 0.
            armId = ArmIds.FindIndex(id => id == armId) + 1;
            AxisSet axisSet = _axesComp.GetAxisSet(armId);
            if (axisSet == null || armId > ArmNum)
            {
                return -1;
            }
            // Null or empty channels return -1 with isExist still false.
            if (channelId == null || channelId.Length == 0)
            {
                return -1;
            }
            // Channel c selects AxisChoiceChannelS[c - 1], so channel 1 maps to element 0.
            bool result = _tipsComp.CheckTipMound(channelId.Select(c => axisSet.AxisChoiceChannelS[c - 1]), true, out isTipMissing, out checkedChannels);
            // True when a tip is reported missing or fewer channels were checked than requested,
            // e.g. 4 requested and 3 checked.
            isExist = isTipMissing || checkedChannels.Count != channelId.Length;
            return result ? 0 : -1;
        }
        #endregion
        #endregion

        public override HxResult GripperYMoveForward(float distance, int armId = 0)
        {
            // IsReverseY2 flips the sign, so a distance of 5 becomes -5.
            return GripperYMoveRelative(distance * (IsReverseY2 ? -1 : 1), armId);
        }

        public override HxResult GripperYMoveBackward(float distance, int armId = 0)
        {
            // Backward negates the distance, so 5 becomes -5, or +5 when IsReverseY2 is set.
            return GripperYMoveRelative(-distance * (IsReverseY2 ? -1 : 1), armId);
        }

        public override HxResult GripperRotateForward(float distance, int armId = 0)
        {
            // Forward rotation is a negative relative move, and reverse rotation is positive.
            return GripperRotateRelative(-distance, armId);
        }

        public override HxResult GripperRotateReverse(float distance, int armId = 0)
        {
            return GripperRotateRelative(distance, armId);
        }
        
    }
}
