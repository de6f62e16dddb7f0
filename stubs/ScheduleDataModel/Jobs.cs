// Stand-in for the scheduling host's jobs: the job list of a run, work orders with their
// operations, prerequisites, candidate supplier jobs, the records of material one job takes from
// another, and the operations edited by hand.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScheduleDataModel
{
    /// <summary>
    /// The jobs of a run. Sort orders them by delivery date, by run time (each operation's quantity
    /// at its first machine's RunTime per ProductionQuantity), or by run time times the order's
    /// priority number (priority 1 weighs most).
    /// </summary>
    public class JobList : ItemList<IJob>, IJobList
    {
        public int JobCount { get { return Items.Count; } }
        public IJob GetJob(int index) { return Get(index); }

        public void Sort(TJobSortCriteria criteria)
        {
            List<IJob> sorted = criteria == TJobSortCriteria.jscDeliveryDate ? Items.OrderBy(x => x.ProductionOrder.DeliveryDate).ToList()
                : Items.OrderBy(x => RunSeconds(x) * (criteria == TJobSortCriteria.jscWeightedRunTime ? x.ProductionOrder.Priority : 1)).ToList();
            Items.Clear();
            Items.AddRange(sorted);
        }

        private static double RunSeconds(IJob job)
        {
            double seconds = 0;
            foreach (IOperation o in ((OperationList)job.OperationList).Items)
            {
                IMachine m = o.MachineList.GetMachine(0);
                if (m != null)
                    seconds += o.OperationQuantity / m.ProductionQuantity * m.RunTime * (m.RunTimeUnit == TTimeUnit.tuHour ? 3600 : m.RunTimeUnit == TTimeUnit.tuMinute ? 60 : 1);
            }
            return seconds;
        }
    }

    public class PlantJob : IJob
    {
        public IProduct Product { get; set; }
        public IProductionOrder ProductionOrder { get; set; }
        public IOperationList OperationList { get; set; } = new OperationList();
        public IPreRequirementList PreRequirementList { get; set; } = new PreRequirementList();
        public IUsedCandidateJobList UsedCandidateJobList { get; set; } = new UsedCandidateJobList();
        public IConsumingJobList ConsumingJobList { get; set; } = new ConsumingJobList();

        /// <summary>A job is scheduled when all of its operations are.</summary>
        public bool IsScheduled
        {
            get { return ((OperationList)OperationList).Items.Count > 0 && ((OperationList)OperationList).Items.All(x => x.IsScheduled); }
        }

        /// <summary>Adds the operation as the job's next one (JobIndex counts from 1).</summary>
        public PlantOperation AddOperation(PlantOperation pOperation)
        {
            OperationList list = (OperationList)OperationList;
            pOperation.Job = this;
            pOperation.JobIndex = list.Items.Count + 1;
            list.Add(pOperation);
            return pOperation;
        }
    }

    public class PlantOperation : IOperation, IEditedOperation
    {
        public string Code { get; set; }
        public int JobIndex { get; set; }
        public double OperationQuantity { get; set; }
        public bool IsScheduled { get; set; }
        public double UakUsableQuantityAsCandidate { get; set; }
        public IJobScheduleInfoList ScheduleInfoList { get; set; } = new JobScheduleInfoList();
        public IMachineList MachineList { get; set; } = new MachineList();
        public IProdResourceSetList ProdResourceSetList { get; set; } = new ProdResourceSetList();
        public IUsedCandidateOperationList UsedCandidateOperationList { get; set; } = new UsedCandidateOperationList();
        public IConsumingOperationList ConsumingOperationList { get; set; } = new ConsumingOperationList();
        public PlantJob Job;
        /// <summary>Setup time in seconds per machine code.</summary>
        public readonly Dictionary<string, double> SetupSeconds = new Dictionary<string, double>();

        private IEnumerable<IJobScheduleInfo> Records { get { return ((JobScheduleInfoList)ScheduleInfoList).Items; } }

        /// <summary>The end of the last saved record, or DateTime.MinValue without records.</summary>
        public DateTime CompletionTime
        {
            get { return Records.Any() ? Records.Max(x => x.EndDate) : DateTime.MinValue; }
        }

        public IJob GetJob() { return Job; }

        public IOperation GetPrevOperation()
        {
            return Job == null ? null : ((OperationList)Job.OperationList).Items.FirstOrDefault(x => x.JobIndex == JobIndex - 1);
        }

        public IScheduledMachineCodeList GetScheduledMachineCodeList()
        {
            ScheduledMachineCodeList list = new ScheduledMachineCodeList();
            foreach (string code in Records.Select(x => x.MachineCode).Distinct())
                list.Add(code);
            return list;
        }

        public IJobScheduleInfoList GetMachineBasedScheduleInfoList(string machineCode)
        {
            JobScheduleInfoList list = new JobScheduleInfoList();
            foreach (IJobScheduleInfo info in Records.Where(x => x.MachineCode == machineCode))
                list.Add(info);
            return list;
        }

        public ISetupTimeParams NewSetupTimeParams(string machineCode, DateTime availableTime)
        {
            return new SetupTimeParams(this, machineCode, availableTime);
        }

        public ISetupTimeParams NewSetupTimeParamsWithProdResource(string machineCode, DateTime availableTime, string prodResourceCode)
        {
            SetupTimeParams p = new SetupTimeParams(this, machineCode, availableTime);
            p.AddProdResource(prodResourceCode);
            return p;
        }
    }

    public class OperationList : ItemList<IOperation>, IOperationList
    {
        public int OperationCount { get { return Items.Count; } }
        public IOperation GetOperation(int index) { return Get(index); }
    }

    public class EditedOperationList : ItemList<IEditedOperation>, IEditedOperationList
    {
        public int EditedOperationCount { get { return Items.Count; } }
        public IEditedOperation GetEditedOperation(int index) { return Get(index); }
    }

    public class ScheduledMachineCodeList : ItemList<string>, IScheduledMachineCodeList
    {
        public int ScheduledMachineCodeCount { get { return Items.Count; } }
        public string GetScheduledMachineCode(int index) { return Get(index); }
    }

    /// <summary>RequirementQuantity of Product, of which UnitPreRequirementQuantity makes one unit.</summary>
    public class PreRequirement : IPreRequirement
    {
        public double RequirementQuantity { get; set; }
        public double UnitPreRequirementQuantity { get; set; }
        public double UsableMaxInventoryOnhandQuantity { get; set; }
        public IProduct Product { get; set; }
        public ICandidateJobList CandidateJobList { get; set; } = new CandidateJobList();
    }

    public class PreRequirementList : ItemList<IPreRequirement>, IPreRequirementList
    {
        public int PreRequirementCount { get { return Items.Count; } }
        public IPreRequirement GetPreRequirement(int index) { return Get(index); }
    }

    public class PlantCandidateJob : ICandidateJob
    {
        public IJob Job { get; set; }
        public double UsableQuantity { get; set; }
    }

    public class CandidateJobList : ItemList<ICandidateJob>, ICandidateJobList
    {
        public int CandidateJobCount { get { return Items.Count; } }
        public ICandidateJob GetCandidateJob(int index) { return Get(index); }
    }

    /// <summary>
    /// One take of material: kept on the taking side as used and on the supplying side as
    /// consuming. MachineCode is the supplying (candidate) machine.
    /// </summary>
    public class MaterialUse : IUsedCandidateJob, IUsedCandidateOperation, IConsumingJob, IConsumingOperation
    {
        public DateTime StartDate { get; set; }
        public double Quantitiy { get; set; }
        public string MachineCode { get; set; }
        public string ConsumerMachineCode;

        public MaterialUse(DateTime pStartDate, double pQuantity, string pCandidateMachineCode, string pMachineCode)
        {
            StartDate = pStartDate; Quantitiy = pQuantity; MachineCode = pCandidateMachineCode; ConsumerMachineCode = pMachineCode;
        }
    }

    public class UsedCandidateJobList : ItemList<IUsedCandidateJob>, IUsedCandidateJobList
    {
        public int UsedCadidateJobCount { get { return Items.Count; } }
        public IUsedCandidateJob GetUsedCandidateJob(int index) { return Get(index); }
        public void AddUsedCandidateJob(string candidateOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode)
        {
            Add(new MaterialUse(startDate, quantity, candidateMachineCode, machineCode));
        }
    }

    public class UsedCandidateOperationList : ItemList<IUsedCandidateOperation>, IUsedCandidateOperationList
    {
        public int UsedCandidateOperationCount { get { return Items.Count; } }
        public IUsedCandidateOperation GetUsedCandidateOperation(int index) { return Get(index); }
        public void AddUsedCandidateOperation(string candidateOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode)
        {
            Add(new MaterialUse(startDate, quantity, candidateMachineCode, machineCode));
        }
    }

    public class ConsumingJobList : ItemList<IConsumingJob>, IConsumingJobList
    {
        public int ConsumingJobCount { get { return Items.Count; } }
        public IConsumingJob GetConsumingJob(int index) { return Get(index); }
        public void AddConsumingJob(string consumerOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode)
        {
            Add(new MaterialUse(startDate, quantity, candidateMachineCode, machineCode));
        }
    }

    public class ConsumingOperationList : ItemList<IConsumingOperation>, IConsumingOperationList
    {
        public int ConsumingOperationCount { get { return Items.Count; } }
        public IConsumingOperation GetConsumingOperation(int index) { return Get(index); }
        public void AddConsumingOperation(string consumerOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode)
        {
            Add(new MaterialUse(startDate, quantity, candidateMachineCode, machineCode));
        }
    }
}
