namespace DriverLib.Engine
{
    // LoadTipHead (MachineT200.11) takes a LoadTipsMParam as its MParam.
    public partial class LoadTipsMParam : MParam
    {
    }
}
