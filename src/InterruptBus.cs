namespace DriverLib.Engine
{
    /// <summary>Signals sent on the interrupt bus: Powerdown is the PowerOff interrupt command.</summary>
    public enum InterruptBus
    {
        Powerdown = InterruptCammand.PowerOff,
        HomeState
    }
}
