// Stand-in for the maker's DriverManager slot component: the deck's slot rows, read from the named list
// in config/<ModelType>/Slots.json ({ "Slots": [ ... ], "DKindSlots": [ ... ] }).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace DriverManager
{
    public partial class SlotComp
    {
        public class SlotRow
        {
            public int slotNum { get; set; }
            public string slotType { get; set; }
            public float slotData1 { get; set; }
            public float slotData2 { get; set; }
            public float slotData3 { get; set; }
        }

        private readonly List<SlotRow> rows = new List<SlotRow>();

        public SlotComp(string listName)
        {
            string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "Slots.json");
            if (File.Exists(file) && JObject.Parse(File.ReadAllText(file))[listName] is JArray list)
                rows.AddRange(list.ToObject<List<SlotRow>>());
        }

        public List<SlotRow> getAllData() => rows;
    }
}
