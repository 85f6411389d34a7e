namespace DriverLib.Engine
{
    /// <summary>How the X5 LoadTip seats the tips after reaching the rack: not at all, with a pen, by pressing down and up, or by a shake.</summary>
    public enum PrewetTipMode
    {
        None,
        Pen,
        UpAndDown,
        Shake,
    }
}
