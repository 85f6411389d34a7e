/*
 * Mirrors the channels of an eight-channel set: number k becomes 9 − k, each looked-up label
 * becomes its mirrored number or its partner label, and multi-channel results are then reversed in
 * order. Array overloads reverse through ReverseArray and list overloads through List.Reverse.
 * Every label compared or returned comes from GetString by numeric id. GetSelectedChannelDistance
 * sums per-gap distances from the first to the last channel of a selection. The static constructor
 * runs InitializeRuntime once, before any member is used.
 */
using System.Collections.Generic;

namespace DriverLib.Engine.Machine.X9.CombinedFunction
{
    /// <summary>
    /// 通道出液换算
    /// </summary>
    public static partial class ChannelTranslation
    {
        /// <summary>
        /// Runs before the first access to any member, so the runtime setup comes before every
        /// GetString lookup.
        /// </summary>
        static ChannelTranslation()
        {
            InitializeRuntime();
        }

        /// <summary>
        /// 通道出液换算
        /// [1,2,3,4,5,6,7,8] -> [8,7,6,5,4,3,2,1]
        /// </summary>
        /// <param name="channelId"></param>
        /// <returns></returns>
        public static int[] ChannelTransForm(int[] channelId)
        {
            int[] res = new int[channelId.Length];
            for (var i = 0; i < channelId.Length; i++)
            {
                var chan = channelId[i];
                int channel = 8; // 初始化变量有必要，以防止 channel 出现异常
                // Values 1 to 8 map to 9 minus the value, and anything else, including 0 or
                // negatives, keeps 8. Example: [1,2,3] becomes [8,7,6] here and [6,7,8] after the
                // reversal below.
                if (chan == 1) channel = 8;
                else if (chan == 2) channel = 7;
                else if (chan == 3) channel = 6;
                else if (chan == 4) channel = 5;
                else if (chan == 5) channel = 4;
                else if (chan == 6) channel = 3;
                else if (chan == 7) channel = 2;
                else if (chan == 8) channel = 1;
                res[i] = channel;
            }
            // Reversed in place, so output position i holds the mirror of input position
            // Length-1-i.
            ReverseArray(res);
            return res;
        }

        /// <summary>
        /// 通道出液换算
        /// [A,B,C,D,E,F,G,H] -> [H,G,F,E,D,C,B,A]
        /// </summary>
        /// <param name="channelId"></param>
        /// <returns></returns>
        public static int[] ChannelTransForm(string[] channelId)
        {
            int[] res = new int[channelId.Length];
            for (var i = 0; i < channelId.Length; i++)
            {
                string c = channelId[i];
                int channel = 8; // 初始化变量有必要，以防止 channel 出现异常
                // The eight looked-up strings map to 8 down to 1 in order, using ordinal string
                // equality. A string that matches none of them, or null, leaves 8.
                if (c == GetString(3522)) channel = 8;
                else if (c == GetString(26726)) channel = 7;
                else if (c == GetString(3548)) channel = 6;
                else if (c == GetString(26732)) channel = 5;
                else if (c == GetString(26738)) channel = 4;
                else if (c == GetString(26744)) channel = 3;
                else if (c == GetString(26750)) channel = 2;
                else if (c == GetString(26756)) channel = 1;
                res[i] = channel;
            }
            ReverseArray(res);
            return res;
        }

        /// <summary>
        /// 转换单列
        /// </summary>
        /// <param name="yChannelUnequalGapVal"></param>
        /// <returns></returns>
        public static float[] ArrayReversal(float[] yChannelUnequalGapVal)
        {
            // Array.Reverse works in place, so the caller's array is changed and that same
            // instance is returned, not a copy.
            ReverseArray(yChannelUnequalGapVal);
            return yChannelUnequalGapVal;
        }

        public static List<int> ChannelTransForm(List<int> channelId)
        {
            List<int> res = new List<int>();
            for (var i = 0; i < channelId.Count; i++)
            {
                var chan = channelId[i];
                var channel = 8;
                // Uses the same mapping as the int[] overload, and List.Reverse then flips the
                // order, so [2,5] gives [7,4] and then [4,7].
                if (chan == 1) channel = 8;
                else if (chan == 2) channel = 7;
                else if (chan == 3) channel = 6;
                else if (chan == 4) channel = 5;
                else if (chan == 5) channel = 4;
                else if (chan == 6) channel = 3;
                else if (chan == 7) channel = 2;
                else if (chan == 8) channel = 1;
                res.Add(channel);
            }
            res.Reverse();
            return res;
        }

        public static List<string> ChannelTransStringForm(List<string> channelId)
        {
            List<string> res = new List<string>();
            for (var i = 0; i < channelId.Count; i++)
            {
                var chan = channelId[i];
                // An unmatched entry defaults to the same string that the first key maps to.
                var channel = GetString(26756);
                // The eight keys pair off symmetrically: first with last, second with seventh, and
                // so on. Mapping a matched entry twice gives it back.
                if (chan == GetString(3522)) channel = GetString(26756);
                else if (chan == GetString(26726)) channel = GetString(26750);
                else if (chan == GetString(3548)) channel = GetString(26744);
                else if (chan == GetString(26732)) channel = GetString(26738);
                else if (chan == GetString(26738)) channel = GetString(26732);
                else if (chan == GetString(26744)) channel = GetString(3548);
                else if (chan == GetString(26750)) channel = GetString(26726);
                else if (chan == GetString(26756)) channel = GetString(3522);

                res.Add(channel);
            }
            res.Reverse();
            return res;
        }

        public static string ChannelTransForm(string channelId)
        {
            var channel = GetString(3758);
            var c = channelId;
            // Mirrors one label with the same pairing as ChannelTransStringForm, without any
            // reversal. Input that matches no key returns the string for id 3758.
            var trans = GetString(3758);
            if (c == GetString(3522)) trans = GetString(26756);
            else if (c == GetString(26726)) trans = GetString(26750);
            else if (c == GetString(3548)) trans = GetString(26744);
            else if (c == GetString(26732)) trans = GetString(26738);
            else if (c == GetString(26738)) trans = GetString(26732);
            else if (c == GetString(26744)) trans = GetString(3548);
            else if (c == GetString(26750)) trans = GetString(26726);
            else if (c == GetString(26756)) trans = GetString(3522);
            channel = trans;
            return channel;
        }

        /// <summary>
        /// 取出所有通道之间的距离
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="yChannelUnequalGapVal"></param>
        /// <returns></returns>
        public static float GetSelectedChannelDistance(int[] channelId, float[] yChannelUnequalGapVal)
        {
            float channelDistance;
            // With fewer than two channels there is no gap to span, so the result is 0.
            if (channelId.Length >= 2)
            {
                // Only the first and last entries are read, so channelId is expected in ascending
                // order. A zero or negative span skips the loop and returns 0.
                int channelSpan = channelId[channelId.Length - 1] - channelId[0];
                channelDistance = 0f;

                int firstChannel = channelId[0];
                for (int j = firstChannel; j < channelId[0] + channelSpan; j++)
                {
                    // Example: channels [2,3,5] give a span of 3 and sum the gaps at indexes 1, 2
                    // and 3. The first channel must be at least 1, and the gap array needs at
                    // least last-1 entries.
                    channelDistance += yChannelUnequalGapVal[j - 1];
                }
            }
            else
            {
                channelDistance = 0f;
            }

            return channelDistance;
        }

        internal static void ReverseArray(object arr)
        {
            // The cast accepts any array type, which lets int[] and float[] share this helper. A
            // non-array argument throws InvalidCastException.
            System.Array.Reverse((System.Array)arr);
        }

        internal static string GetString(int id)
        {
            // Label matching throughout this class depends on the string this lookup returns for
            // each numeric id.
            return S4HGQnLQWYHJlNdesNX.O19GKiLbghTGXBtX7BZ.HbQa4VotRen(id);
        }

        internal static void InitializeRuntime()
        {
            // Called only from the static constructor, so it runs once before other members are
            // used.
            iFTEDLLAFIqmf5XUN4N.OE06XILiEvNBeyT2ScC.kLjw4iIsCLsZtxc4lksN0j();
        }
    }
}
