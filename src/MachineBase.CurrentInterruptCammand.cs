/*
 * Holds one static interrupt command shared by every machine instance; Dispense resets it.
 */
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        public static InterruptCammand currentInterruptCammand = InterruptCammand.None;
    }
}
