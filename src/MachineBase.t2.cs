using System.IO;

namespace DriverLib.Engine
{
    // Base virtuals that MachineT200.11 overrides (no other MachineBase file declares them).
    // The base machine has no settings loader and no gripper head: Load only checks that the
    // settings file it is given exists, Reset drops the home state, and the gripper-head jobs
    // answer that the machine lacks them.
    public partial class MachineBase
    {
        public virtual bool Load(string plcDllPath, string equipment, string visionName = null)
        {
            return !string.IsNullOrEmpty(plcDllPath) && File.Exists(plcDllPath);
        }

        public virtual bool Reset()
        {
            isHome = false;
            return true;
        }

        public virtual ResponseMessage<int> Gripper_OutToHome(MParam param) => NoGripperHead(nameof(Gripper_OutToHome));

        public virtual ResponseMessage<int> ResetGripPosition(MParam param) => NoGripperHead(nameof(ResetGripPosition));

        public virtual ResponseMessage<int> MixTip(MParam param) => NoGripperHead(nameof(MixTip));

        public virtual ResponseMessage<int> LoadTipHead(MParam param) => NoGripperHead(nameof(LoadTipHead));

        private static ResponseMessage<int> NoGripperHead(string job) =>
            new ResponseMessage<int>() { Done = false, ErrorCode = -1, ErrorMessage = $"{job} error,this machine has no gripper head" };
    }
}
