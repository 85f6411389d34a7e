using System.Linq;

namespace DriverLib.Engine
{
    /// <summary>
    /// How a NucleicAcid_2 tip load mounts its channels, as LoadTip reads the mode: 0 when none is
    /// asked, 3 when the channels asked for are neighbours (mounted side by side at once), 1 when they
    /// leave gaps (mounted offset, which needs a direction); the direction comes from the sign of the
    /// spacing (0 when no spacing is given).
    /// </summary>
    public static class MachineLoadTipParam
    {
        public static int TipMountMode(int[] channels)
            => channels == null || channels.Length == 0 ? 0 : channels.Zip(channels.Skip(1), (a, b) => b - a).All(d => d == 1) ? 3 : 1;

        public static int TipMountDirection(float directAndSpacing) => directAndSpacing > 0 ? 1 : directAndSpacing < 0 ? -1 : 0;
    }
}
