namespace DriverLib.Engine
{
    /// <summary>MachineBase01 reads an arm's axis name as <c>axisSet.X.Name</c>: the name of an axis name is itself.</summary>
    internal static class AxisNameExtensions
    {
        extension(string axisName)
        {
            public string Name => axisName;
        }
    }
}
