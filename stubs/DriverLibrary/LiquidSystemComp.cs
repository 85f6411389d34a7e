// Stand-in for the maker's DriverLibrary.LiquidSystemComp: the liquid system (pump, light chart IO).
namespace DriverLibrary
{
    public partial class LiquidSystemComp
    {
        public bool Connected { get; set; }
        public string LightChartState { get; private set; }

        /// <summary>Sets the light chart output to the given state.</summary>
        public bool LightChartOperationCmd4IO(int state, string counter)
        {
            if (!Connected) return false;
            LightChartState = counter + ":" + state;
            return true;
        }
    }
}
