namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        /// <summary>
        /// Builds and runs the machine's action sequence (the scan of the product under the camera).
        /// The base machine has none; a model with a scan overrides it.
        /// </summary>
        public virtual void ExcuteActions() { }
    }
}
