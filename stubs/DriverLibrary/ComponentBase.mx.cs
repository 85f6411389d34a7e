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

        /// <summary>
        /// A part of the component by key: an arm's axis set by id (motion card), a gripper by name
        /// (gripper unit), an axis view by name; otherwise the axis of that name.
        /// </summary>
        public T GetComponentValue<T>(object key) where T : class
        {
            if (typeof(T) == typeof(Axis)) return FindAxis(key as string) is HXAxis a ? (T)(object)new Axis(a) : null;
            if (typeof(T) == typeof(AxisSet) && this is global::DriverManager.AxesComp axes && key is int id) return axes.GetAxisSet(id) as T;
            if (typeof(T) == typeof(HXGripper) && this is global::DriverManager.GrippersComp grippers) return grippers.GetGripper(key as string) as T;
            return FindAxis(key as string) as T;
        }
    }
}
