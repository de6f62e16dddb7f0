using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>
    /// The algorithm's side of a host operation. A fixed (sabit) operation has, per machine code,
    /// a start time and the resources it must use there.
    /// </summary>
    public class Operation
    {
        public IOperation OperationItem;
        public bool isFixed;
        public Dictionary<string, System.DateTime> fixMachineStartTime;
        public Dictionary<string, List<ProdResourceClass>> fixMachineProdResourceItemList;
        // The job's operations not yet scheduled when this object was made.
        public int RemainingUnScheduledOperationCount;

        public Operation(IOperation pOperationItem)
        {
            OperationItem = pOperationItem;
            isFixed = false;
            fixMachineStartTime = new Dictionary<string, System.DateTime>();
            fixMachineProdResourceItemList = new Dictionary<string, List<ProdResourceClass>>();
            IJob lJob = pOperationItem.GetJob();
            RemainingUnScheduledOperationCount = lJob != null ? lJob.OperationList.ToList().Count(x => x != null && !x.IsScheduled) : 0;
        }
    }
}
