// Stand-in pieces for DriverLibrary.HXTip (Elisa): the plunger axis of the channel and its drop position from config.
namespace DriverLibrary
{
    public partial class HXTip
    {
        [Newtonsoft.Json.JsonIgnore] public HXAxis PAxis => DriverManager.TipsComp.CurrentInstance?.GetAxis(Plunger);
        public float DropCurrentPos { get; set; }
    }
}
