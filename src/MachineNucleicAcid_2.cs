namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_2 : MachineBase
    {
        /// <summary>
        /// XY启用异步移动 用于XY最新运动判定
        /// </summary>
        protected bool isXYMoveAsync;
    }
}
