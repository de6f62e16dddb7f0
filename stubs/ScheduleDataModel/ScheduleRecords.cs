// Stand-in for the scheduling host's schedule records: the pieces of an operation placed on a
// machine, kept in the operation's list once saved, with the production resources they use.
using System;

namespace ScheduleDataModel
{
    public class JobScheduleInfo : IJobScheduleInfo
    {
        private readonly JobScheduleInfoList fOwner;

        public string MachineCode { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double OperationQuantity { get; set; }
        public TScheduleInfoType ScheduleInfoType { get; set; }
        // The availability dates follow the record's own dates unless set otherwise before Save.
        public DateTime StartDateForAvailability { get; set; }
        public DateTime EndDateForAvailability { get; set; }
        public bool UseForAvailability { get; set; } = true;
        public bool ContinuedJobScheduleInfo { get; set; }
        public bool IsUAKRecord { get; set; }
        public bool UakContinues { get; set; }
        public double UsingProcessorCount { get; set; } = 1;
        public readonly ProdResourceUsageList ProdResourceUsages = new ProdResourceUsageList();

        public JobScheduleInfo(JobScheduleInfoList pOwner) { fOwner = pOwner; }

        public void AddProductionResourceUsage(string prodResourceCode, int requiredCount, int setNo, double lifetimeConsumption)
        {
            ProdResourceUsages.Add(new ProdResourceUsage { ProdResourceCode = prodResourceCode, RequiredCount = requiredCount, SetNo = setNo, LifetimeConsumption = lifetimeConsumption });
        }

        /// <summary>Keeps the record in the list that created it; saving twice keeps it once.</summary>
        public void Save()
        {
            if (StartDateForAvailability == default(DateTime))
                StartDateForAvailability = StartDate;
            if (EndDateForAvailability == default(DateTime))
                EndDateForAvailability = EndDate;
            if (fOwner != null && !fOwner.Items.Contains(this))
                fOwner.Add(this);
        }
    }

    public class JobScheduleInfoList : ItemList<IJobScheduleInfo>, IJobScheduleInfoList
    {
        public int JobScheduleInfoCount { get { return Items.Count; } }
        public IJobScheduleInfo GetScheduleInfo(int index) { return Get(index); }
        public IJobScheduleInfo NewJobScheduleInfo() { return new JobScheduleInfo(this); }
    }

    public class ProdResourceUsage : IProdResourceUsage
    {
        public string ProdResourceCode;
        public int RequiredCount;
        public int SetNo;
        public double LifetimeConsumption;
    }

    public class ProdResourceUsageList : ItemList<IProdResourceUsage>, IProdResourceUsageList
    {
        public int ProdResourceUsageCount { get { return Items.Count; } }
        public IProdResourceUsage GetProdResourceUsage(int index) { return Get(index); }
    }
}
