// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActSetSoftDi: sets a soft digital input of the card.
namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActSetSoftDi : ActionBase
    {
        private readonly global::DriverManager.AxesComp card;
        private readonly string name;
        private readonly bool value;
        public ActSetSoftDi(global::DriverManager.AxesComp card, string name, bool value) { this.card = card; this.name = name; this.value = value; }

        public override ErrCode Execute()
        {
            if (card == null || !card.Connected) return ErrCode.NotConnected;
            card.IO[name] = value;
            return ErrCode.Success;
        }
    }
}
