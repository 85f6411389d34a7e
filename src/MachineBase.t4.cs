namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        /// <summary>True when the mix parameters can't be run: no channel enabled, or fewer Z
        /// positions than enabled channels (MachineT400.Mix reads zpos[c] for each enabled channel).</summary>
        protected bool Check_Mix(MixMParamSH param)
            => param == null || param.desenable == null || param.desenable.Length == 0
               || param.zpos == null || param.zpos.Length < param.desenable.Length;
    }
}
