/*
 * Provides the base class for the scheduling tests: it builds machines, jobs, operations, resource
 * sets and schedule records on one calendar that starts from a fixed Monday. The constructor
 * resets the static Utility options. xUnit makes a new test class instance per test, so each test
 * starts from the same settings, and parallel runs are turned off so no two tests share those
 * statics at once. Op creates a job and calls NextOp for its first operation, Pair and AddSet
 * attach resource alternatives to an operation, and Candidates then Schedule drive a Machine's
 * candidate list.
 */
using System;
using System.Collections.Generic;
using BaseAlgorithm;
using ScheduleDataModel;
using Xunit;

// The algorithm options are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BaseAlgorithm.Tests
{
    /// <summary>A small plant on the stand-in data model: machines work 08:00-17:00 from Monday.</summary>
    public abstract class PlantTest
    {
        /// <summary>
        /// Every test time is an offset from this Monday. At measures from it and the machines'
        /// working windows start on it.
        /// </summary>
        protected static readonly DateTime Mon = new DateTime(2024, 3, 4);

        protected PlantTest()
        {
            // These assignments run before each test, so an option a test changes cannot carry
            // into the next one.
            Utility.ProdResourceControl = false;
            Utility.ProdResourcePolicy = EProdResourcePolicy.H;
            Utility.IsemrindenOncelikOkunsun = Utility.SiparistenOncelikOkunsun = Utility.PlanKayitlarindanOncelikOkunsun = false;
        }

        /// <summary>
        /// Fractional hours give minutes. For example, At(0, 15.5) is Monday 15:30 and At(1, 9) is
        /// Tuesday 09:00.
        /// </summary>
        protected static DateTime At(int pDay, double pHour) { return Mon.AddDays(pDay).AddHours(pHour); }

        /// <summary>
        /// The schedule starts at 08:00 on day 0, which is when the first working window opens.
        /// </summary>
        protected static ScheduleData Data() { return new ScheduleData { StartDate = At(0, 8) }; }

        /// <summary>Default: a single processor making 20 units an hour.</summary>
        protected static PlantMachine Mach(string pCode, TMachineType pType = TMachineType.mtSingleProcessor, double pRunMinutes = 60, double pPerQuantity = 20)
        {
            // Run time is pRunMinutes per pPerQuantity units, so the defaults give 20 units an
            // hour. Availability comes from AvailableTimeList.Daily with 08:00-17:00 windows from
            // Monday.
            return new PlantMachine(pCode) { Type = pType, RunTime = pRunMinutes, ProductionQuantity = pPerQuantity,
                AvailableTimes = AvailableTimeList.Daily(Mon, 10, TimeSpan.FromHours(8), TimeSpan.FromHours(17)) };
        }

        /// <summary>The first operation of a new job.</summary>
        protected static PlantOperation Op(PlantMachine pMachine, double pQuantity, string pOrder = "IE-1", string pProduct = "P",
            int pDueDay = 2, double pSetupSeconds = 0, int pPriority = 1)
        {
            // Each call builds a separate job with its own product and production order. The
            // delivery date is midnight at the start of day pDueDay, so the default 2 means
            // Wednesday 00:00.
            PlantJob lJob = new PlantJob { Product = new Product { Code = pProduct },
                ProductionOrder = new ProductionOrder { Number = pOrder, DeliveryDate = At(pDueDay, 0), Priority = pPriority } };
            return NextOp(lJob, pMachine, pQuantity, pSetupSeconds);
        }

        protected static PlantOperation NextOp(PlantJob pJob, PlantMachine pMachine, double pQuantity, double pSetupSeconds = 0)
        {
            // The code is built from the job's operation count before the add. With one operation
            // already on the job, the new code is "010".
            PlantOperation lOperation = pJob.AddOperation(new PlantOperation { Code = "0" + pJob.OperationList.OperationCount + "0", OperationQuantity = pQuantity });
            ((MachineList)lOperation.MachineList).Add(pMachine);
            // Setup seconds are keyed by machine code, so one operation can carry a different
            // setup on each of its machines.
            lOperation.SetupSeconds[pMachine.Code] = pSetupSeconds;
            return lOperation;
        }

        protected static ProdResource R(string pCode, double pAvailable) { return new ProdResource(pCode, pCode + " kalıbı", pAvailable); }

        protected static ProdResourcePair Pair(int pRequired, params ProdResource[] pResources)
        {
            // pRequired is stored as RequiredProdResourceCount and the lifetime consumption is
            // fixed at 1. Each resource passed is added as an alternative in the pair.
            ProdResourcePair lPair = new ProdResourcePair { RequiredProdResourceCount = pRequired, LifetimeConsumption = 1 };
            foreach (ProdResource lResource in pResources)
                ((ProdResourceList)lPair.ProdResourceList).Add(lResource);
            return lPair;
        }

        protected static void AddSet(PlantOperation pOperation, int pSetNo, params ProdResourcePair[] pPairs)
        {
            // The set number is also used as its priority number, so the order in which callers
            // number sets decides their priority.
            ProdResourceSet lSet = new ProdResourceSet { SetNo = pSetNo, SetPriorityNumber = pSetNo };
            foreach (ProdResourcePair lPair in pPairs)
                ((ProdResourcePairList)lSet.ProdResourcePairList).Add(lPair);
            ((ProdResourceSetList)pOperation.ProdResourceSetList).Add(lSet);
        }

        /// <summary>Adds the operations' candidates to the machine, as the algorithm does.</summary>
        protected static List<OperationProdResourceMachineInfo> Candidates(Machine pMachine, params PlantOperation[] pOperations)
        {
            // Each plant operation is wrapped in new Job and Operation objects and offered to the
            // machine together with its SampleMachine. The method then returns the machine's
            // OperationProdResourceMachineInfos list.
            foreach (PlantOperation lOperation in pOperations)
                pMachine.AddOperationProdResourceMachineInfoList(new Job(lOperation.Job), new Operation(lOperation), pMachine.SampleMachine);
            return pMachine.OperationProdResourceMachineInfos;
        }

        protected static void Schedule(Machine pMachine, OperationProdResourceMachineInfo pItem)
        {
            // The single candidate is wrapped in a list because the scheduling call takes a list.
            pMachine.ScheduleOperationProdResourceMachineInfoItem(new List<OperationProdResourceMachineInfo> { pItem });
        }

        protected static JobScheduleInfo Record(IJobScheduleInfoList pList, string pMachine, DateTime pStart, DateTime pEnd, double pQuantity)
        {
            // The record is made by the list but not saved here. Callers set extra flags first and
            // then call Save, as ScheduleRecordQueries does.
            JobScheduleInfo lInfo = (JobScheduleInfo)pList.NewJobScheduleInfo();
            lInfo.MachineCode = pMachine; lInfo.StartDate = pStart; lInfo.EndDate = pEnd; lInfo.OperationQuantity = pQuantity;
            return lInfo;
        }
    }
}
