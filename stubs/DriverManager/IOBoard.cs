// Stand-in for the maker's DriverManager.IOBoard: an IO board with its UV lamps (config Components.json).
using System.Collections.Generic;
using DriverLibrary;

namespace DriverManager
{
    public partial class IOBoard : ComponentBase
    {
        /// <summary>The board kind (UVLamp, ...); in config "BoardType", as "Type" names the component class.</summary>
        [Newtonsoft.Json.JsonProperty("BoardType")] public string Type { get; set; }
        public List<IOUVLamp> IOUVLamps { get; set; } = new List<IOUVLamp>();
    }
}
