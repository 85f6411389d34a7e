/*
 * Adapts the parameter-object form of Pick for this machine by unpacking the gripper settings and
 * handing them to the positional Pick overload, which performs the pick itself.
 */
using DriverLib;

namespace DriverLib.Engine
{
    public partial class MachineT200 : MachineBase
    {
        /// <summary>
        /// 抓取料
        /// </summary>
        public override HxResult Pick(GripTransportMParam param) 
        {
            // Eleven values come from GripObjDetail and the last, GriperComp, comes from param
            // itself; they are passed by position, so their order must match the overload's
            // parameter list.
            return Pick( param.GripObjDetail.GriperClearHeigth, 
                         param.GripObjDetail.GriperSlowSpeed,
                         param.GripObjDetail.GriperSlowUp,
                         param.GripObjDetail.GriperSlowDown,
                         param.GripObjDetail.GriperSlowDl,
                         param.GripObjDetail.GriperSlowDy,
                         param.GripObjDetail.GriperSlowUl,
                         param.GripObjDetail.GriperSlowUy,
                         param.GripObjDetail.GriperSlowSpeedOut,
                         param.GripObjDetail.ToUFFUPos,
                         param.GripObjDetail.ToUFFSlowUp,
                         param.GriperComp);
        }

    }
}
