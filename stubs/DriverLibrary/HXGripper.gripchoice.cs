// Stand-in for the maker's DriverLibrary.HXGripper: the axis names and positions the base machine's gripper,
// Choice, Coating and DistanceMeasure jobs read, from config/<ModelType>/Components*.json.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXGripper
    {
        public string RotateAxisName { get; set; }
        public string OptionAxisName { get; set; }
        public string AxisXName { get; set; }
        public string AxisYName { get; set; }
        public string AxisNAName { get; set; }
        [JsonIgnore] public string AxisZName => ZAxisName;
        [JsonIgnore] public string ClampOpenAxisName => AxisName;
        public GripperType Type { get; set; }
        public bool IsNA { get; set; }
        public bool IsOptionGripTransport { get; set; }
        public GripperTips Tips { get; set; } = new GripperTips();

        public float GripperOpenClipOffset { get; set; }
        public float MaxBladingPosition { get; set; }
        public float OptionSwitchPosition { get; set; }
        public float MvAxisMaxPosition { get; set; }
        public float YAxisMaxPosition { get; set; }
        public float Y2AxisMaxPosition { get; set; }
        public float Y2SwitchPosition { get; set; }
        public float ClampWidth { get; set; }
        public float LargeClampWidth { get; set; }
        public float OpenWidth { get; set; }
        public float LargeOpenWidth { get; set; }
        public float KeepDistance { get; set; }
        public int AxisSpeed { get; set; } = 100;
        public float BasketHeight { get; set; }
        public float BasketPosiNA { get; set; }
        public float BasketPosiX { get; set; }
        public float CatchHeight { get; set; }
        public float DeckHeight { get; set; }
        public int ZGripDirection { get; set; }
        public float GripperRetractSpacePos { get; set; }
        public float ReleaseTipPos { get; set; }
        public float ToZero { get; set; }
        public float UnMountSafeZ { get; set; }
        public float OpenPosY { get; set; }
        public float TubePlaceZPos { get; set; }
        public float ActionPos { get; set; }
        public float CatchBarPos { get; set; }
        public float ApplyPresureAngle { get; set; }
        public float AvoidAngle { get; set; }
        public float AvoidHeight { get; set; }
        public float SafeRadius { get; set; }
        public float CaisAfterDispensePosition { get; set; }
        public float GriperReadyPosition { get; set; }
        public float CurhandDistance { get; set; }
        public float CurhandGrippers { get; set; }
        public float RefPosition { get; set; }
        public float GripperPickupZPosition { get; set; }
        public float GripperSafePos { get; set; }
        public float LowLimit { get; set; }
        public float MaxInnerRedius { get; set; }
        public float NoZFeetingTipZ { get; set; }
        public float XEntreTipPoint { get; set; }
        public float ObjBaseDiameter { get; set; }
        public float TipBaseDiameter { get; set; }
        public float SafeXPosition { get; set; }
        public float ObjectHeigth { get; set; }
        public float SafeGripperHeight { get; set; }
        public float SafeAreaX { get; set; }
        public float SafePosition { get; set; }
        public float XSafePos { get; set; }
        public float XWaitPos { get; set; }
        public float ZWaitPos { get; set; }
        public float MaxDeleteID { get; set; }
        public float ArmXForGripperPos { get; set; }
        public float ArmZForGripperPos { get; set; }
        public float DishGripperPos { get; set; }
        public float DishHeight { get; set; }
        public float DishReadyPos { get; set; }

        [JsonIgnore] public float GetBasketHeight => BasketHeight;
        [JsonIgnore] public float GetBasketPosiNA => BasketPosiNA;
        [JsonIgnore] public float GetBasketPosiX => BasketPosiX;
        [JsonIgnore] public float GetCatchHeight => CatchHeight;
        [JsonIgnore] public float GetDeckHeight => DeckHeight;
        [JsonIgnore] public int GetZGripDirection => ZGripDirection;
        public int GetAxisSpeed() => AxisSpeed;
        public float GetAxisKeepDistance(HXAxis axis) => KeepDistance;
        public float GetClampWidth(bool large) => large ? LargeClampWidth : ClampWidth;
        public float GetOpenWidth(bool large) => large ? LargeOpenWidth : OpenWidth;
        public float PARA_LDZ_POS_DISHGRYPPER() => DishGripperPos;
        public float PARA_LDZ_POS_DISHHEIGHT() => DishHeight;
        public float PARA_LDZ_POS_DISHREADY() => DishReadyPos;
    }
}
