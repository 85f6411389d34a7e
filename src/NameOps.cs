namespace DriverLib.Engine
{
    /// <summary>Operations named in failure messages.</summary>
    public enum NameOps
    {
        HomeMove
    }
}
