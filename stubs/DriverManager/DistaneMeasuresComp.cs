// Stand-in for the maker's DriverManager.DistaneMeasuresComp: the distance sensors, with settings from
// config/<ModelType>/Components.json.
using DriverLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DriverManager
{
    public partial class DistaneMeasuresComp : global::DriverLibrary.ComponentBase
    {
        public static DistaneMeasuresComp CurrentInstance { get; set; }

        public List<HXDistaneMeasure> Measures { get; set; } = new List<HXDistaneMeasure>();

        public HXDistaneMeasure GetDistanceMeasureByType(string type) => Measures.FirstOrDefault(m => m.Name == type);
    

        public bool IsValid => Connected;
        public Dictionary<string, HXDistaneMeasure> HXdistaneMeasures => Measures.ToDictionary(m => m.Name);
        public HXDistaneMeasure DistaneMeasures(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure FindDistanceMeasure(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure GetDistaneMeasure(string name) => GetDistanceMeasureByType(name);
        public T Get<T>(string name) where T : class => GetDistanceMeasureByType(name) as T;
        public object GetAxisSet(string name) => GetDistanceMeasureByType(name);
        public object GetDevice(string name) => GetDistanceMeasureByType(name);
        public object GetTag(string name) => GetDistanceMeasureByType(name);
        public object SelectedObject(string name) => GetDistanceMeasureByType(name);
        public object GetFromId(string id) => Measures.FirstOrDefault(m => m.Id == id);
        public bool GetDistance(string name, ref float distance) => GetDistance(name, ref distance, 1);
    

        public global::DriverLibrary.HXDistaneMeasure GetDistanceMeasureByName(string name) => GetDistanceMeasureByType(name);
    

        public HXDistaneMeasure getObj(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure Find(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure GetHXDistaneMeasure(string name) => GetDistanceMeasureByType(name);
        public new HXDistaneMeasure this[string name] => GetDistanceMeasureByType(name);

        /// <summary>Fails for an unknown sensor or when disconnected; the reading follows the motion card's axis positions.</summary>
        public bool GetDistance(string name, ref float distance, int retry)
        {
            var m = GetDistanceMeasureByType(name);
            if (m == null || !Connected) return false;
            distance = m.ReadDistance();
            return true;
        }
    
    

        public HXDistaneMeasure GetAxisByName(string name) => GetDistanceMeasureByType(name);
    
    

        public HXDistaneMeasure GetArm(string key) => Measures.FirstOrDefault(m => m.Name == key);
    

        public global::DriverLibrary.HXDistaneMeasure GetAnchorByName(string name) => GetDistanceMeasureByType(name);
    

        public global::DriverLibrary.HXDistaneMeasure GetDistance(string name) => GetDistanceMeasureByType(name);
        public object GetComponent(string name) => GetDistanceMeasureByType(name);
        /// <summary>A sensor by its id, else by its name.</summary>
        public object AxesSet(string id) => (object)System.Linq.Enumerable.FirstOrDefault(Measures, m => m.Id == id) ?? GetDistanceMeasureByType(id);
        public global::DriverLibrary.HXDistaneMeasure GetUnit(string name) => GetDistanceMeasureByType(name);
    
    }

}

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public object GetModule(string name) => GetDistanceMeasureByType(name);
    }
}

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public object GetAll(string name) => GetDistanceMeasureByType(name);
    }
}
