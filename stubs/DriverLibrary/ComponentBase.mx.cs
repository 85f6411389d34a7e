// Stand-in for the maker's DriverLibrary.ComponentBase: the component's status check.
namespace DriverLibrary
{
    public partial class ComponentBase
    {
        /// <summary>True while connected and not in emergency stop; otherwise the message names the fault.</summary>
        public bool IsStatusOk(out string message)
        {
            message = !Connected ? Name + ":Disconnected" : IsEMGStop ? Name + ":EMGStop" : "";
            return Connected && !IsEMGStop;
        }

        public HXAxis ItemByName(string name) => FindAxis(name);
        /// <summary>Sets the status light to "homing"; the component keeps no light state.</summary>
        public bool SetLightHome() => Connected;
    }
}
