// Stand-in for the maker's DriverLibrary.HXTip: one pipetting channel (tip held, tip type, liquid volume).
using Newtonsoft.Json;
using System.Linq;

namespace DriverLibrary
{
    public partial class HXTip
    {
        public string Name { get; set; }
        /// <summary>The Z axis that carries the channel.</summary>
        public string ZAxis { get; set; }
        public bool HasTip { get; set; }
        public int TipType { get; set; }
        public float Volume { get; set; }
        public float MaxVolume { get; set; }
        public float Position { get; set; }
        public float HostAxisPlace { get; set; }
        /// <summary>Depth of the tip rack: a press of the channel's Z axis to it (or deeper) mounts a tip; 0 never does.</summary>
        public float PickZ { get; set; }
        public string TipName => Name;

        /// <summary>The channel's Z axis reached z.</summary>
        public void PressTo(float z)
        {
            if (PickZ > 0 && z >= PickZ) HasTip = true;
        }
        public HXTipState TipState => new HXTipState { Mounted = HasTip, VolumePosTheoretical = Volume };
    

        public int Direction { get; set; }
        [JsonIgnore] public float CurPosition => Position;
    

        /// <summary>The channel's own data (the Lite200 machine reads its name through it).</summary>
        [JsonIgnore] public HXTip TipData => this;
    

        public HXTipTag Tag => new HXTipTag { IsLoaded = HasTip };
        /// <summary>Channel number, from config.</summary>
        public int Id { get; set; }
        /// <summary>Set in config for a channel that collides with a neighbour's tip.</summary>
        public int HasInterbedInterferenceWithTip { get; set; }
        /// <summary>Liquid level found by the last detection (Z of the channel), and the reason code of its last failure.</summary>
        public float LiquidLevel { get; set; }
        public int ReasonCode { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float LiquidZ => LiquidLevel;
        [Newtonsoft.Json.JsonIgnore] public float LiquidLevelZ => LiquidLevel;
        public HXTip() { }
        /// <summary>The channel with this number; AxisZ names the configured channel that has the number.</summary>
        public HXTip(int channel) { Id = channel; }
        [Newtonsoft.Json.JsonIgnore] public string AxisZ => global::DriverLibrary.Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
            .OfType<global::DriverManager.TipsComp>().SelectMany(c => c.Tips).FirstOrDefault(t => t.Id == Id)?.Name;
        [Newtonsoft.Json.JsonIgnore] public float CurrentVolume => Volume;
        [Newtonsoft.Json.JsonIgnore] public float ActualPosition => Position;
        [Newtonsoft.Json.JsonIgnore] public HXTipConfig Config => new HXTipConfig { Index = Id };
    

        [Newtonsoft.Json.JsonIgnore] public int Index => Id;
    

        /// <summary>The channel's offset from the head's reference point, from config.</summary>
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        /// <summary>Z of the channel when the gripper gap is at the part, from config.</summary>
        public float PartZPosition { get; set; }
        [JsonIgnore] public float GetPartZPosition => PartZPosition;
        [JsonIgnore] public HXTip _tip => this;
        [JsonIgnore] public float LiquidVolume => Volume;
        [JsonIgnore] public string name => Name;
        [JsonIgnore] public float curPos => Position;
        [JsonIgnore] public float maxPos => HostAxisPlace;
        /// <summary>The Z axis that carries the tip (same name) on the tip head.</summary>
        public static explicit operator HXAxis(HXTip tip) => tip == null ? null : global::DriverManager.TipsComp.CurrentInstance?.FindAxis(tip.Name);
        public static explicit operator HXTip(HXAxis axis) => axis == null ? null : global::DriverManager.TipsComp.CurrentInstance?.GetTip(axis.Name);
    

        public int TipId { get; set; }
        /// <summary>Code of the channel's last fault (0: none).</summary>
        public int ErrorCode { get; set; }
        /// <summary>Z at which the channel last found liquid.</summary>
        public float DetectedZ { get; set; }
        public float TipVol => MaxVolume;
        /// <summary>Plunger position (the volume held) and its upper limit.</summary>
        public float Pos => Volume;
        public float MaxZPos => MaxVolume;
        public float GetPositionWithDirection() => Position;
        public float GetPos() => Position;
        /// <summary>False for a channel switched off in config; the jobs skip it.</summary>
        public bool Usable { get; set; } = true;
    

        /// <summary>Name of the plunger axis that draws into this channel's tip.</summary>
        public string Plunger { get; set; }
        /// <summary>Lowest Z a mounted tip may reach.</summary>
        public float MinZ { get; set; }
        /// <summary>Longest tip the channel takes.</summary>
        public float MaxLength { get; set; }
        public float PipMountOffset { get; set; }
        public float[] PipMountList { get; set; } = new float[] { 0 };
        [JsonIgnore] public float Capacity => MaxVolume;
        [JsonIgnore] public HXTipTool Tool => new HXTipTool { Length = PipMountList.Max() };
        public float GetCmdPos() => Position;
    
    

        [Newtonsoft.Json.JsonIgnore] public HXAxis PAxis => DriverManager.TipsComp.CurrentInstance?.GetAxis(Plunger);
        public float DropCurrentPos { get; set; }
    

        public float MaxPos { get; set; }
        public float DetectedHeight { get; set; }
        [JsonIgnore] public float CurPos => Position;
        public float GetAxisCurrentPosition() => Position;
        [JsonIgnore] public int ID => Id;
        [JsonIgnore] public HXTip Liquid => this;
    
    

        [Newtonsoft.Json.JsonIgnore] public int TipIndex => Id;
        /// <summary>The channel's state (the Elisa dispense reads its current volume through it).</summary>
        [Newtonsoft.Json.JsonIgnore] public HXTip Status => this;
    

        [Newtonsoft.Json.JsonIgnore] public float AxisLength => MaxVolume;
        [Newtonsoft.Json.JsonIgnore] public int Channel => Index;
    

        public float GetTargetPos() => Position;
        public float GetLimitdistance() => HostAxisPlace;
    

        [Newtonsoft.Json.JsonIgnore] public HXAxis ownAxis => Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
            .OfType<global::DriverManager.TipsComp>().Select(c => c.FindAxis(ZAxis ?? Name)).FirstOrDefault(a => a != null);
        /// <summary>Read as a number, a channel gives its position.</summary>
        public static explicit operator float(HXTip tip) => tip.Position;
    
    }

    public partial class HXTipConfig
    {
        public int Index { get; set; }
    }

    public partial class HXTipTag
    {
        public bool IsLoaded { get; set; }
    }

    public partial class HXTipTool
    {
        public float Length { get; set; }
    }

    public partial class HXTipConfig
    {
        [JsonIgnore] public int Channel => Index;
    }

}

namespace DriverLibrary
{
    public partial class HXTip
    {
        /// <summary>Most a tip on this channel draws in one go (config).</summary>
        public float TipLength { get; set; }
    }
}
