/*
 * Checks whether tips are mounted on an arm's requested channels, and turns gripper Y moves and
 * rotations into signed relative moves. The tip check translates the channel numbers, maps the arm
 * id to a 1-based position in ArmIds and then queries the tips component. The move methods only
 * set the sign of the distance before passing it to the relative-move methods.
 */
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;

namespace DriverLib.Engine
{
    public partial class MachineX5 : MachineBase
    {
        #region 枪头判断
        /// <summary>
        /// 枪头判断
        /// </summary>
        /// <param name="armId"></param>
        /// <param name="isExist"></param>
        /// <param name="channelId"></param>
        /// <returns></returns>
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            if (channelId != null)
            {
                // Translation happens before the checks below, so the count compared when setting
                // isExist is the length of the translated array.
                channelId = ChannelTranslation.ChannelTransForm(channelId);
            }

            // The out parameter is set first so that every early return of -1 leaves isExist
            // false.
            isExist = false;
            bool checkChannel = false;//false
            List<string> errChannelIds;

            // The id becomes a 1-based position in ArmIds; an id not in the list makes FindIndex
            // return -1, so armId becomes 0.
            armId = ArmIds.FindIndex(o => o == armId) + 1;
            AxisSet axisSet = _axesComp.GetAxisSet(armId);
            if (axisSet == null || armId > ArmNum)
            {
                return -1;
            }

            if (channelId == null || channelId.Length == 0)
            {
                return -1;
            }

            bool result = _tipsComp.CheckTipMound(channelId.Select(o => o.ToString()), true, out checkChannel, out errChannelIds);

            // A tip counts as present if the check flags it or if fewer channels failed than were
            // asked for; for example, asking for 2 channels with 1 in errChannelIds gives true.
            isExist = checkChannel || !(errChannelIds.Count == channelId.Length);
            return result ? 0 : -1;
        }
        #endregion

        #region GX X5 Gripper移动指令

        #region Move Forward
        /// <summary>
        /// Y2向前移动可以根据IsReverseY2数值正反取值
        /// </summary>
        /// <returns></returns>
        public override HxResult GripperYMoveForward(float distance, int armId = 0)
        {
            // With IsReverseY2 set, a distance of 5 becomes -5; the backward move gives the
            // opposite sign for the same input.
            return GripperYMoveRelative(distance * (IsReverseY2 ? -1 : 1), armId);
        }
        #endregion

        #region Move Backward
        /// <summary>
        /// Y2向后移动可以根据IsReverseY2数值正反取值
        /// </summary>
        /// <returns></returns>
        public override HxResult GripperYMoveBackward(float distance, int armId = 0)
        {
            return GripperYMoveRelative(-distance * (IsReverseY2 ? -1 : 1), armId);
        }
      
        #endregion

        #region Rotate Forward
        /// <summary>
        /// 模块旋转向前旋转(锁位不锁停)
        /// </summary>
        /// <param name="distance">-19度旋转预设角度</param>
        /// <param name="armId"></param>
        /// <returns></returns>
        public override HxResult GripperRotateForward(float distance, int armId = 0)
        {
            // The forward rotation passes the distance negated and the reverse rotation passes it
            // unchanged, so the same value turns the two ways by equal amounts.
            return GripperRotateRelative(-distance, armId);
        }

      
        #endregion

        #region Rotate Reverse
        /// <summary>
        /// 模块旋转向后旋转(不锁位不锁停)
        /// </summary>
        /// <param name="distance">65度旋转预设角度</param>
        /// <param name="armId"></param>
        /// <returns></returns>
        public override HxResult GripperRotateReverse(float distance, int armId = 0)
        {
            return GripperRotateRelative(distance, armId);
        }

       
        #endregion

        #endregion
    }

    

}
