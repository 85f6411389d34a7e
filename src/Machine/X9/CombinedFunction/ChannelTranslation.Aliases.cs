namespace DriverLib.Engine.Machine.X9.CombinedFunction
{
    /// <summary>The conversions under the names the X9 LoadTip calls them by.</summary>
    public static partial class ChannelTranslation
    {
        public static int[] ChannelTrans(int[] channelId) => ChannelTransForm(channelId);
        public static float[] SpacingTrans(float[] spacings) => ArrayReversal(spacings);
        /// <summary>Per-channel values (heights, volumes) reordered in place to the head's channel order.</summary>
        public static void VolumeTrans(float[] values) { if (values != null) System.Array.Reverse(values); }
    }
}
