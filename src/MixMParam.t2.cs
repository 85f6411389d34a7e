namespace DriverLib.Engine
{
    // MixTip (MachineT200.11) takes a MixMParam as its MParam.
    public partial class MixMParam : MParam
    {
    }
}
