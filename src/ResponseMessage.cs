namespace DriverLib.Engine
{
    /// <summary>
    /// Result of a gripper-head job: whether it finished, its error code (0 when it did) and its
    /// message; Data carries a value the job hands back.
    /// </summary>
    public class ResponseMessage<T>
    {
        public bool Done { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public T Data { get; set; }
    }
}
