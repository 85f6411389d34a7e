namespace DriverLib.Engine
{
    /// <summary>Turns a job's result into the line the Lite machine logs for it.</summary>
    public static class AlarmCodeList
    {
        public static string GetErrInfo(HxResult result)
            => result == null ? "" : result.Result + (string.IsNullOrEmpty(result.AlarmInfo) ? "" : ": " + result.AlarmInfo);
    }
}
