// Stand-in for the maker's DriverLibrary.Motion.WorkCarrierParam: the carrier a shuttle run works on.
namespace DriverLibrary.Motion
{
    public partial class WorkCarrierParam
    {
        public WorkCarrierType WorkType { get; }
        public WorkCarrierParam(WorkCarrierType workType) { WorkType = workType; }
    }
}
