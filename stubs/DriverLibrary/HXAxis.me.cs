// Stand-in pieces for DriverLibrary.HXAxis (Elisa): its driver index (the axis name) and reference-index distance from config.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        [Newtonsoft.Json.JsonIgnore] public string IndexInDriver => Name;
        public float ReferIndexDistance { get; set; }
    }
}
namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>The grip position of a gripper axis (config).</summary>
        public float JYGRIP { get; set; }
    }
}
