/*
 * Mirrors channel numbers 1–4 (1 and 4 swap, 2 and 3 swap) and swaps four fixed string codes
 * pairwise. Every collection variant also reverses the order of its output. ArrayReversal reverses
 * a gap array in place, and GetSelectedChannelDistance sums the gaps between the first and last
 * selected channel. The methods share no state, so matching mapped ids with a reversed gap array
 * is up to the caller.
 */
#region Using Directives
using System;
using System.Collections.Generic;
#endregion

namespace DriverLib.Engine.Machine.X5.CombinedFunction
{
    public static class ChannelTranslation
    {
        /// <summary>
        /// Each id is mirrored (1→4, 2→3, 3→2, 4→1), and any other value becomes 4. The result
        /// array is then reversed, so {1, 3} maps to {4, 2} and returns as {2, 4}. The input array
        /// is not modified.
        /// </summary>
        public static int[] ChannelTransForm(int[] channelId)
        {
            var mappedChannels = new int[channelId.Length];
            for (var i = 0; i < channelId.Length; i++)
            {
                var channel = channelId[i];
                var channelInt = 4;
                if (channel == 1) channelInt = 4;
                else if (channel == 2) channelInt = 3;
                else if (channel == 3) channelInt = 2;
                else if (channel == 4) channelInt = 1;
                mappedChannels[i] = channelInt;
            }
            Array.Reverse(mappedChannels);
            return mappedChannels;
        }

        /// <summary>
        /// Same mirroring keyed on string codes: "3522" gives 4, "26726" gives 3, "3548" gives 2,
        /// "26732" gives 1, and anything else gives 4. The same reversal follows.
        /// </summary>
        public static int[] ChannelTransForm(string[] channelId)
        {
            var mappedChannels = new int[channelId.Length];
            for (var i = 0; i < channelId.Length; i++)
            {
                var channel = channelId[i];
                var channelInt = 4;
                var isCode3522 = channel == "3522"; 
                var isCode3548 = channel == "3548";
                var isCode26726 = channel == "26726";
                var isCode26732 = channel == "26732";
                if (isCode3522) channelInt = 4;
                else if (isCode26726) channelInt = 3;
                else if (isCode3548) channelInt = 2;
                else if (isCode26732) channelInt = 1;
                mappedChannels[i] = channelInt;
            }
            Array.Reverse(mappedChannels);
            return mappedChannels;
        }
        /// <summary>
        /// Reverses the caller's array in place and returns that same instance, not a copy.
        /// </summary>
        public static float[] ArrayReversal(float[] yChannelUnequalGapVal)
        {
            Array.Reverse(yChannelUnequalGapVal);
            return yChannelUnequalGapVal;
        }

        /// <summary>
        /// List form of the integer mapping; a new list is built and reversed, leaving the input
        /// list untouched.
        /// </summary>
        public static List<int> ChannelTransForm(List<int> channelId)
        {
            var nowOrder = new List<int>();
            for (var i = 0; i < channelId.Count; i++)
            {
                var channel = channelId[i];
                var channelInt = 4;
                if (channel == 1) channelInt = 4;
                else if (channel == 2) channelInt = 3;
                else if (channel == 3) channelInt = 2;
                else if (channel == 4) channelInt = 1;
                nowOrder.Add(channelInt);
            }
            nowOrder.Reverse();
            return nowOrder;
        }

        /// <summary>
        /// Swaps codes pairwise ("3522"↔"26732", "3548"↔"26726"), and unmatched entries become
        /// "26732". The output list is reversed like the other collection variants.
        /// </summary>
        public static List<string> ChannelTransStringForm(List<string> channelId)
        {
            var nowOrder = new List<string>();
            for (var i = 0; i < channelId.Count; i++)
            {
                var channel = channelId[i];
                var mappedCode = "26732";
                if (channel == "3522") mappedCode = "26732";
                else if (channel == "26726") mappedCode = "3548";
                else if (channel == "3548") mappedCode = "26726";
                else if (channel == "26732") mappedCode = "3522";
                nowOrder.Add(mappedCode);
            }
            nowOrder.Reverse();
            return nowOrder;
        }

        /// <summary>
        /// Single-code swap with no reversal; unmatched input, including null, returns "3758".
        /// </summary>
        public static string ChannelTransForm(string channelId)
        {
            string nowOrder;
            var channelOrder = channelId;
            string mappedCode = "3758";
            var isCode3522 = channelOrder == "3522";
            var isCode3548 = channelOrder == "3548";
            var isCode26726 = channelOrder == "26726";
            var isCode26732 = channelOrder == "26732";
            if (isCode3522) mappedCode = "26732";
            else if (isCode26726) mappedCode = "3548";
            else if (isCode3548) mappedCode = "26726";
            else if (isCode26732) mappedCode = "3522";
            nowOrder = mappedCode;
            return nowOrder;

        }

        /// <summary>
        /// Treats ids as 1-based, with gap i-1 lying between channel i and i+1, and reads only the
        /// first and last ids. For {2, 4} the span is 2 and i runs over 2 and 3, summing gaps[1] +
        /// gaps[2]. Fewer than two ids, or a last id not above the first, give 0.
        /// </summary>
        public static float GetSelectedChannelDistance(int[] channelId, float[] yChannelUnequalGapVal)
        {
            var fewerThanTwo = channelId.Length < 2;
            float distance;
            if (fewerThanTwo)
            {
                distance = 0;
            }
            else
            {
                distance = 0;
                var channelSpan = channelId[channelId.Length - 1] - channelId[0];
                for (var i = channelId[0]; i < channelId[0] + channelSpan; i++)
                {
                    distance = distance + yChannelUnequalGapVal[i - 1];
                }
            }
            return distance;
        }


    }
}
