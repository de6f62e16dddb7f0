// Stand-in for the scheduling host's machines: type, run and cycle times, batch size, calendar,
// resource sets, the weekly departures of a subcontractor, and their work centers.
using System;
using System.Linq;
using DMInputParser;

namespace ScheduleDataModel
{
    public class PlantMachine : IMachine
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public TMachineType Type { get; set; } = TMachineType.mtSingleProcessor;
        public bool InfinityCapacity { get; set; }
        public bool WorkDifferentProductOnBoiler { get; set; }
        // RunTime is the time for ProductionQuantity units (for a batch on ovens and boilers).
        public double RunTime { get; set; }
        public TTimeUnit RunTimeUnit { get; set; } = TTimeUnit.tuMinute;
        public double CycleTime { get; set; }
        public TTimeUnit CycleTimeUnit { get; set; } = TTimeUnit.tuMinute;
        public double ProductionQuantity { get; set; } = 1;
        public TQuantityUnit ProductionQuantityUnit { get; set; }
        public double QuantityToNextOperation { get; set; }
        public TQuantityUnit QuantityToNextOperationUnit { get; set; }
        public int ProcessorCount { get; set; } = 1;
        public IAvailableTimeList AvailableTimes { get; set; } = new AvailableTimeList();
        public IMachineInfo MachineInfo { get; set; }
        public IWorkCenter WorkCenter { get; set; }
        public IProdResourceSetList ProdResourceSetList { get; set; } = new ProdResourceSetList();
        /// <summary>The operation whose sets ProdResourceSetListMergedWithOperation adds.</summary>
        public IOperation MergeOperation { get; set; }
        public SubcontractorLogisticList DepartureLogistics = new SubcontractorLogisticList();

        public PlantMachine(string pCode, string pDescription = null)
        {
            Code = pCode;
            Description = pDescription ?? pCode;
            MachineInfo = new MachineInfo { Code = pCode, MachineType = MachineType.mtAutomaticMachine };
        }

        /// <summary>
        /// The machine's sets, where a set of MergeOperation with the same SetNo adds its pairs,
        /// and the operation's other sets follow.
        /// </summary>
        public IProdResourceSetList ProdResourceSetListMergedWithOperation()
        {
            ProdResourceSetList result = new ProdResourceSetList();
            IProdResourceSetList opSets = MergeOperation != null ? MergeOperation.ProdResourceSetList : null;
            foreach (IProdResourceSet set in ((ProdResourceSetList)ProdResourceSetList).Items)
            {
                ProdResourceSet merged = new ProdResourceSet { SetNo = set.SetNo, SetPriorityNumber = set.SetPriorityNumber };
                AddPairs(merged, set);
                for (int i = 0; opSets != null && i < opSets.ProdResourceSetCount; i++)
                    if (opSets.GetProdResourceSet(i).SetNo == set.SetNo)
                        AddPairs(merged, opSets.GetProdResourceSet(i));
                result.Add(merged);
            }
            for (int i = 0; opSets != null && i < opSets.ProdResourceSetCount; i++)
                if (!result.Items.Any(x => x.SetNo == opSets.GetProdResourceSet(i).SetNo))
                    result.Add(opSets.GetProdResourceSet(i));
            return result;
        }

        private static void AddPairs(ProdResourceSet target, IProdResourceSet source)
        {
            for (int k = 0; k < source.ProdResourcePairList.ProdResourcePairCount; k++)
                ((ProdResourcePairList)target.ProdResourcePairList).Add(source.ProdResourcePairList.GetProdResourcePair(k));
        }

        public ISubcontractorLogisticList GetDepatureSubcontractorLogisticList() { return DepartureLogistics; }
    }

    public class MachineInfo : IMachineInfo
    {
        public string Code { get; set; }
        public MachineType MachineType { get; set; }
    }

    /// <summary>A work center; a flow-shop one names the machine its flow starts on.</summary>
    public class WorkCenter : IWorkCenter
    {
        public bool FlowShopWorkCenter { get; set; }
        public string FlowShopStartMachineCode { get; set; }
    }

    public class MachineList : ItemList<IMachine>, IMachineList
    {
        public int MachineCount { get { return Items.Count; } }
        public IMachine GetMachine(int index) { return Get(index); }
        public IMachine GetMachineByCode(string code) { return Items.FirstOrDefault(x => x.Code == code); }
    }

    /// <summary>A weekly trip: DayOfWeek 1 is Monday and 7 is Sunday, Time is the time of day.</summary>
    public class SubcontractorLogistic : ISubcontractorLogistic
    {
        public int DayOfWeek { get; set; }
        public TimeSpan Time { get; set; }
        /// <summary>For a departure, the returns that bring the goods back.</summary>
        public ISubcontractorLogisticList ReverseSubcontractorLogisticList { get; set; } = new SubcontractorLogisticList();
    }

    public class SubcontractorLogisticList : ItemList<ISubcontractorLogistic>, ISubcontractorLogisticList
    {
        public int SubcontractorLogisticCount { get { return Items.Count; } }
        public ISubcontractorLogistic GetSubcontractorLogistic(int index) { return Get(index); }
    }
}
