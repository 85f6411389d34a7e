using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// Deck geometry the Lite machine's liquid jobs compute with, read from
    /// config/&lt;ModelType&gt;/LiteDeck.json of the running model.
    /// </summary>
    public class LiteDeck
    {
        /// <summary>Height per volume in the deck's wells (ToVolume/ToZPosition); 1 keeps positions as given.</summary>
        public float WellFactor { get; set; } = 1f;
        /// <summary>Height per volume while mixing.</summary>
        public float MixFactor { get; set; } = 1f;
        /// <summary>Height the jet tip sits above the Z it is sent to, in mm.</summary>
        public float JetOffset { get; set; }
        /// <summary>External vessels by id: [id, x for S1, x for S2].</summary>
        public Dictionary<int, float[]> CustomWells { get; set; } = new Dictionary<int, float[]>();

        public static LiteDeck Load()
        {
            string model = DataRWDalDrive.DataBase.SoftwareInformationDB.GetSoftwareInformationLast()?.ModelType;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", model ?? string.Empty, "LiteDeck.json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<LiteDeck>(File.ReadAllText(file)) : new LiteDeck();
        }
    }

    /// <summary>A deck slot as the Lite dispense sees it.</summary>
    public class SlotModel
    {
        public int slotNum { get; set; }
        public string slotType { get; set; }
        public Dictionary<string, object> slotDetail { get; set; }
    }

    /// <summary>The liquid found in one slot.</summary>
    public class LiquidModel
    {
        public int slotNum { get; set; }
        public float liqDepth { get; set; }
        public bool exist { get; set; }
    }

    /// <summary>Named axes of the Lite tip-box loader.</summary>
    public static class AxisNames
    {
        public const string TipX = "TIP_X";
    }
}
