namespace DriverLib.Engine
{
    /// <summary>MachineT200.11 reads an arm's axis name as an axis (<c>axisSet.AxisGrab.CurPos</c>): the current position of the axis of that name.</summary>
    internal static class AxisPositionExtensions
    {
        extension(string axisName)
        {
            public float CurPos => DriverManager.AxesComp.CurrentInstance?.FindAxis(axisName)?.Position ?? 0f;
        }
    }
}
