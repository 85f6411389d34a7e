// Stand-in for the maker's DriverLibrary.HXTip: the further views of one tip channel the base machine's
// Coating jobs read: its mounting direction (config) and its Z position.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXTip
    {
        public int Direction { get; set; }
        [JsonIgnore] public float CurPosition => Position;
    }
}
