using System;
using System.Collections.Generic;
using System.Linq;
using DriverLib.Engine.Machine.X9.CombinedFunction;
using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// The X9 channel head's conversions and settings: its channels are numbered the other way round
    /// from the caller's (1 is the head's 8), and its drop positions and limits come from the section
    /// "X9Tools" of config/X9/Settings.json.
    /// </summary>
    public static class X9Tools
    {
        private const string Section = nameof(X9Tools);

        /// <summary>The gaps between neighbouring channels, in the head's order.</summary>
        public static float[] FormatSeparationDistance(float[] separations) => ChannelTranslation.ArrayReversal(separations);

        /// <summary>The channels in the head's numbering (ascending).</summary>
        public static int[] FormatTipsPosInDisk(int[] tips) => ChannelTranslation.ChannelTransForm(tips);

        /// <summary>Reorders the per-channel heights in place to follow the head's channel order.</summary>
        public static void FormatZPos(float[] zPos) => ChannelTranslation.VolumeTrans(zPos);

        /// <summary>The smallest gap allowed between neighbouring channels.</summary>
        public static float GetSafeZPos() => ModelSettings.Get(Section, "MinSeparationDistance");

        /// <summary>Y of the first given channel from channel 1: the gaps before it.</summary>
        public static float GetTipsYOffset(int[] tips, float[] separations)
            => separations.Take(Math.Max(0, tips[0] - 1)).Sum();

        /// <summary>Drop position of channel n in the tip disk.</summary>
        public static float GetTipPosX(int n) => ModelSettings.Get(Section, $"TipPosX{n}");
        public static float GetTipPosY(int n) => ModelSettings.Get(Section, $"TipPosY{n}");
        public static float GetTipPosZ(int n) => ModelSettings.Get(Section, $"TipPosZ{n}");

        /// <summary>How far the second press lowers the channels below their drop height.</summary>
        public static float GetTipsDropOffsetHeight() => ModelSettings.Get(Section, "TipsDropOffsetHeight");

        /// <summary>
        /// Turns the list of arm positions (already checked on the arm) into the positions the channel
        /// head's axes take for the safe fall near the tip disk (section "SafeFallArm": axis name to
        /// position); the job then adds the channel targets and checks them all on the head.
        /// </summary>
        public static void AddSafeFallArmNearTipToAxesPos(List<AxisPos> axesPos)
        {
            axesPos.Clear();
            if (ModelSettings.Read()["SafeFallArm"] is Newtonsoft.Json.Linq.JObject arm)
                foreach (var p in arm.Properties())
                    axesPos.Add(new AxisPos(p.Name, (float)p.Value));
        }
    }
}
