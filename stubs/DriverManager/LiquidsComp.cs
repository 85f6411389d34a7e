// Stand-in for the maker's DriverManager.LiquidsComp: the liquids on the deck, from
// config/<ModelType>/Liquids.json ({ "Wells": [ { "X", "Y", "Level" } ], "Slots": [ { "SlotNum", "Level" } ] }).
// A mix scheme registered on a well is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace DriverManager
{
    public partial class LiquidsComp
    {
        public class Well { public float X { get; set; } public float Y { get; set; } public float Level { get; set; } }
        public class Slot { public int SlotNum { get; set; } public float Level { get; set; } }

        public List<Well> Wells { get; set; } = new List<Well>();
        public List<Slot> Slots { get; set; } = new List<Slot>();
        /// <summary>Mix schemes registered by the dispense: (x axis, y, x, arm, kind, height).</summary>
        public List<(string axis, float y, float x, int armId, string kind, double height)> MixSchemes { get; } = new List<(string, float, float, int, string, double)>();

        public LiquidsComp()
        {
            string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "Liquids.json");
            if (File.Exists(file)) JsonConvert.PopulateObject(File.ReadAllText(file), this);
        }

        private Well Find(float y, float x) => Wells.FirstOrDefault(w => Math.Abs(w.X - x) < 0.01 && Math.Abs(w.Y - y) < 0.01);

        public bool GetWellState(string xAxis, float y, float x) => Find(y, x) != null;
        public float GetWellLiquidLevel(string xAxis, float y, float x) => Find(y, x)?.Level ?? 0f;
        public float GetSlotLiquidLevel(int slotNum) => Slots.FirstOrDefault(s => s.SlotNum == slotNum)?.Level ?? 0f;
        public void OnMixSchemeByPenetration(string xAxis, float y, float x, int armId, double height) => MixSchemes.Add((xAxis, y, x, armId, "Penetration", height));
        public void OnMixSchemeByHeight(string xAxis, float y, float x, int armId, double height) => MixSchemes.Add((xAxis, y, x, armId, "Height", height));
        public void OnMixSchemeByWell(string xAxis, float y, float x, int armId, double height) => MixSchemes.Add((xAxis, y, x, armId, "Well", height));
    }
}
