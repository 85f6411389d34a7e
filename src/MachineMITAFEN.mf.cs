using System.Threading;

namespace DriverLib.Engine
{
    /// <summary>
    /// Members the MITAFEN jobs call that no part of the class declares (mf).
    /// </summary>
    public partial class MachineMITAFEN
    {
        /// <summary>Log keys of Interrupt (message-table keys: each is its own name).</summary>
        internal const string LogCategoryINSTAN = nameof(LogCategoryINSTAN);
        internal const string LogCategoryIndex = nameof(LogCategoryIndex);

        /// <summary>
        /// Watches the long-running axis moves while Interrupt waits for its reply: the interrupt
        /// handler loop acts on the command (stops/pauses the moving axes) and answers it, until
        /// the token passed as state is cancelled.
        /// </summary>
        protected void Monitor(object state) => HandleInterruptCammand((CancellationToken)state);

        /// <summary>Keeps the controls answering while a gripper move runs: answers a pending pause.</summary>
        protected void SetControlEnabled() => WaitPause();

        // Failure texts of the MITAFEN jobs: message keys, each giving its own name (as the message tables do).
        protected string NotInitializedStr() => MessageLookup.Get(nameof(NotInitializedStr));
        protected string EmgStopStr() => MessageLookup.Get(nameof(EmgStopStr));
        protected string AxisSetIsNullInformationStr() => MessageLookup.Get(nameof(AxisSetIsNullInformationStr));
        protected string AxisIsNullInformationStr() => MessageLookup.Get(nameof(AxisIsNullInformationStr));
        protected string waitCommandDoneFailedStr() => MessageLookup.Get(nameof(waitCommandDoneFailedStr));
        protected string GetNotInitializeAlarmInfo() => MessageLookup.Get(nameof(GetNotInitializeAlarmInfo));
        protected string GetNotGoHomeAlarmInfo() => MessageLookup.Get(nameof(GetNotGoHomeAlarmInfo));
        protected string GetIsEMGStopAlarmInfo() => MessageLookup.Get(nameof(GetIsEMGStopAlarmInfo));
        protected string GetCheckTipStateErrorInfo() => MessageLookup.Get(nameof(GetCheckTipStateErrorInfo));
        protected string GetMoveToErrorInfo() => MessageLookup.Get(nameof(GetMoveToErrorInfo));
        protected string GetCombAxisMoveError() => MessageLookup.Get(nameof(GetCombAxisMoveError));
        protected string ParseResult() => MessageLookup.Get(nameof(ParseResult));
        protected string GetParamErrorLZInfo(string upper, string lower) => string.Concat(MessageLookup.Get(nameof(GetParamErrorLZInfo)), " ", upper, " > ", lower);

        /// <summary>Language of the texts: "1" selects English (as the base machine reads it).</summary>
        protected enum ELanguage { Chinese, English }
        protected ELanguage GetLanguage() => LanguageManager.Instance.CurrentLanguage == "1" ? ELanguage.English : ELanguage.Chinese;

        /// <summary>IO names of the tip-loading signals (config/MITAFEN Components.json IO).</summary>
        protected static class AbsComp
        {
            public const string DoSSigPullupDownRelease1 = "DO_PullupDownRelease1";
            public const string DoSSigPullupDownRelease2 = "DO_PullupDownRelease2";
            public const string DiSSigVacuumSensor = "DI_VacuumSensor";
            /// <summary>The vacuum sensor's state when the vacuum is on.</summary>
            public const bool DiSSigVacuumOn = true;
        }

        /// <summary>Failure keys of the tip unloading jobs; GetValue() gives the key's text.</summary>
        internal enum plcConnInfo
        {
            TipNotInitialized, TipNotHomed, EMGStopForAxes, ArmNotFound, ADPTipMountHightLarger,
            UnloadTipSearchMountError, TipSensorBoxStateWrong
        }

        // UnloadTip's points, read from its parameter: the stripper's X/Y, the tip's mount (lift) height
        // (base z), the unload height (z) and, when a second pull is asked for, the pull offsets.
        protected static float ADPPickupPosX(UnloadTipsMParam param) => param.xAxisVal;
        protected static float ADPPickupPosY(UnloadTipsMParam param) => param.yAxisVal;
        protected static float ADPTipsMountChannel(UnloadTipsMParam param) => param.basezAxisVal;
        protected static float TipMountHeight(UnloadTipsMParam param) => param.basezAxisVal;
        protected static float AttachRelativeHeight(UnloadTipsMParam param) => param.zAxisVal;
        protected static bool IsHeightError(UnloadTipsMParam param) => param.isPullTip;
        protected static float TipAttchXPosX(UnloadTipsMParam param) => param.pull_offset_x;
        protected static float TipAttchYPosZ(UnloadTipsMParam param) => param.pull_offset_y;
        protected static float TipAttchXPosZ(UnloadTipsMParam param) => param.pull_offset_z;

        /// <summary>Watches the emergency stop while a tip job runs: a stop raises the EmgStop interrupt.</summary>
        protected void errStopMonitor(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                if (isEMGStop) currentInterruptCammand = InterruptCammand.EmgStop;
                token.WaitHandle.WaitOne(100);
            }
        }

        /// <summary>Numbered texts of the Mix job (a message table: each gives its number).</summary>
        protected readonly NumberedTexts _langDict = new NumberedTexts();
        protected sealed class NumberedTexts
        {
            public string this[int key] => MessageLookup.Get(key.ToString());
        }

        /// <summary>Keeps the interrupt handling running while Mix works, until the token is cancelled.</summary>
        protected void TaskMethodUpdate(CancellationToken token) => HandleInterruptCammand(token);

        protected string MoveCommandFailedStr(string axisName, float distance, string alarmCode)
            => string.Concat(MessageLookup.Get(nameof(MoveCommandFailedStr)), " ", axisName, " ", distance.ToString(), " ", alarmCode);
    }

    internal static class MITAFENMessageExtensions
    {
        public static string GetValue(this MachineMITAFEN.plcConnInfo key) => MessageLookup.Get(key.ToString());
    }
}
