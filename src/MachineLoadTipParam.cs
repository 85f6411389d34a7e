using System.Linq;

namespace DriverLib.Engine
{
    /// <summary>
    /// How a NucleicAcid_2 tip load mounts its channels: all at once (mode 0, the channels asked for
    /// are neighbours) or one group after another (mode 1); the direction comes from the sign of the
    /// spacing (0 when no spacing is given).
    /// </summary>
    public static class MachineLoadTipParam
    {
        public static int TipMountMode(int[] channels)
            => channels == null || channels.Length == 0 || channels.Zip(channels.Skip(1), (a, b) => b - a).All(d => d == 1) ? 0 : 1;

        public static int TipMountDirection(float directAndSpacing) => directAndSpacing > 0 ? 1 : directAndSpacing < 0 ? -1 : 0;
    }
}
