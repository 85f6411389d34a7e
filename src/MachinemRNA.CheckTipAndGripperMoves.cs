using System.Linq;
using System.Collections.Generic;
using DriverLibrary;
using DriverManager;
using DriverLib.Engine.Machine.X5.CombinedFunction;
using DriverLib.Engine.Properties;


namespace DriverLib.Engine
{
    public partial class MachinemRNA : MachineBase
    {
        /// <summary>
        /// 检查枪头安装在对应位置
        /// </summary>
        /// <param name="armId">需要检查枪头的位置 0 1 2 3</param>
        /// <param name="isExist">[out] 是否检查到枪头 true 有枪头 false 没有枪头</param>
        /// <param name="channelId">需要检查枪头通道 为空时返回失败 example: new int[] {1,2,3,4,8}</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int ADPCheckTip(int armId, out bool isExist, int[] channelId = null)
        {
            int res = -1;

            if (channelId != null)
            {
                // Channel numbers are converted before any lookup, so the callers pass numbers in
                // their own numbering.
                channelId = ChannelTranslation.ChannelTransForm(channelId);
            }

            isExist = false;

            bool checkOk = false;
            bool allMounted = false;
            List<string> unmountedTips = null;

            do
            {
                // The caller's arm id is replaced by its 1-based position in ArmIds; an id not in
                // ArmIds becomes 0, and the checks below reject it only if GetAxisSet(0) returns
                // null.
                armId = ArmIds.FindIndex(id => id == armId) + 1;

                AxisSet axes = _axesComp.GetAxisSet(armId);

                if (axes == null || armId > ArmNum)
                {
                    break;
                }

                // A null or empty channel list returns -1 with isExist false.
                if (channelId == null || channelId.Length == 0)
                {
                    break;
                }

                // Each requested channel (1-based) is looked up in the arm's AxisChoiceChannelZ names.
                checkOk = _tipsComp.CheckTipMound(channelId.Select(i => axes.AxisChoiceChannelZ[i - 1]), true,
                    ref allMounted, ref unmountedTips);

                // Tips count as present if the check reports mounted or if fewer channels come
                // back in unmountedTips than were requested; unmountedTips must be non-null here whenever the
                // check returns.
                isExist = allMounted || unmountedTips.Count != channelId.Length;

                res = checkOk ? 0 : -1;

            } while (false);

            return res;
        }

        /// <summary>
        /// 重写 Y 轴前移
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperYMoveForward(float distance, int armId = 0)
        {
            // When IsReverseY2 is set the sign flips, so forward 5 becomes a relative move of -5.
            return GripperYMoveRelative(distance * (IsReverseY2 ? -1 : 1), armId);
        }

        /// <summary>
        /// 重写 Y 轴后移
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperYMoveBackward(float distance, int armId = 0)
        {
            return GripperYMoveRelative(-distance * (IsReverseY2 ? -1 : 1), armId);
        }

        /// <summary>
        /// 模块转Z轴正转
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperRotateForward(float distance, int armId = 0)
        {
            // Forward rotation is a negative relative move; reverse rotation passes the distance
            // unchanged.
            return GripperRotateRelative(-distance, armId);
        }

        /// <summary>
        /// 模块转Z轴反转
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="armId"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override HxResult GripperRotateReverse(float distance, int armId = 0)
        {
            return GripperRotateRelative(distance, armId);
        }
    }
}
