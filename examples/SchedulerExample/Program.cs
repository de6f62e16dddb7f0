// Plays the scheduling host for the BaseAlgorithm library: a small plant (a lathe and an oven,
// three jobs, one with production resources), then the library's own calls: a Machine per
// machine, the candidates of the job operations, the dispatch-rule sort, and the placement of the
// first candidate. Prints the schedule records the placement wrote.
using System;
using System.Collections.Generic;
using System.Linq;
using BaseAlgorithm;
using ScheduleDataModel;

namespace SchedulerExample
{
    internal static class Program
    {
        private static int Main()
        {
            DateTime lMonday = new DateTime(2024, 3, 4);
            // Scheduling starts at 08:00 on lMonday, the same hour the daily shifts of both
            // machines open.
            ScheduleData lScheduleData = new ScheduleData { StartDate = lMonday.AddHours(8) };
            // The value is 600 seconds, which is the 10 minutes of extra setup that the clamp
            // comment below gives KLP-A.
            lScheduleData.ProdResourceSetupSeconds["KLP-A"] = 600;

            // Lathe: 20 pieces an hour; oven: batches of 50 in two hours. Both work 08:00-17:00.
            PlantMachine lLathe = new PlantMachine("TZG-01", "Torna") { RunTime = 60, ProductionQuantity = 20,
                AvailableTimes = AvailableTimeList.Daily(lMonday, 10, TimeSpan.FromHours(8), TimeSpan.FromHours(17)) };
            PlantMachine lOven = new PlantMachine("FRN-01", "Fırın") { Type = TMachineType.mtOven, RunTime = 120, ProductionQuantity = 50,
                AvailableTimes = AvailableTimeList.Daily(lMonday, 10, TimeSpan.FromHours(8), TimeSpan.FromHours(17)) };

            // The due dates are day offsets from lMonday. IE-0002 and IE-0003 share the earlier
            // date, and IE-0001 is due two days later. Their lathe setups are 900, 1200 and 1500
            // seconds, that is 15, 20 and 25 minutes. Only IE-0001 gets a second operation, on the
            // oven.
            List<PlantJob> lJobs = new List<PlantJob>
            {
                NewJob("IE-0001", "MIL-100", 40, lMonday.AddDays(4), 1, lLathe, 900, lOven),
                NewJob("IE-0002", "MIL-200", 200, lMonday.AddDays(2), 2, lLathe, 1200, null),
                NewJob("IE-0003", "FLN-300", 10, lMonday.AddDays(2), 3, lLathe, 1500, null),
            };
            // IE-0002 needs one clamp: KLP-A (2 in stock, 10 min extra setup) or KLP-B (1 in stock).
            ProdResourcePair lPair = new ProdResourcePair { RequiredProdResourceCount = 1, LifetimeConsumption = 0.5 };
            ((ProdResourceList)lPair.ProdResourceList).Add(new ProdResource("KLP-A", "Kalıp A", 2));
            ((ProdResourceList)lPair.ProdResourceList).Add(new ProdResource("KLP-B", "Kalıp B", 1));
            // One set holds the single clamp pair. lJobs[1] is IE-0002, so only its first
            // operation, 010, carries production resources.
            ProdResourceSet lSet = new ProdResourceSet { SetNo = 1, SetPriorityNumber = 1 };
            ((ProdResourcePairList)lSet.ProdResourcePairList).Add(lPair);
            ((ProdResourceSetList)lJobs[1].OperationList.GetOperation(0).ProdResourceSetList).Add(lSet);
            Utility.ProdResourceControl = true;

            // The library's side.
            Dictionary<IMachine, Machine> lMachines = new[] { lLathe, lOven }.ToDictionary(x => (IMachine)x, x => new Machine(lScheduleData, x));
            foreach (PlantJob lJob in lJobs)
            {
                // One Job is built per plant job and shared by all of that job's operations.
                Job lAlgJob = new Job(lJob);
                foreach (PlantOperation lOperation in ((OperationList)lJob.OperationList).Items)
                {
                    // Only the first machine of each list is used, and every list here holds
                    // exactly one. IE-0001's operation 020 therefore goes to the oven's Machine,
                    // and the other three operations go to the lathe's Machine.
                    IMachine lMachine = lOperation.MachineList.GetMachine(0);
                    lMachines[lMachine].AddOperationProdResourceMachineInfoList(lAlgJob, new Operation(lOperation), lMachine);
                }
            }

            Machine lLatheMachine = lMachines[lLathe];
            List<OperationProdResourceMachineInfo> lCandidates = lLatheMachine.OperationProdResourceMachineInfos;
            // The sort keys apply in order: due date first, with setup time only breaking ties.
            // List.Sort is not stable, so candidates that are equal on both keys may come out in
            // either order.
            lCandidates.Sort(new BaseCustomComparer(new List<TAlgorithmSortType> { TAlgorithmSortType.alEDD, TAlgorithmSortType.alMINSETUP }));
            Console.WriteLine("Candidates on " + lLathe.Code + " (earliest due date, then least setup):");
            foreach (OperationProdResourceMachineInfo lItem in lCandidates)
                Console.WriteLine(string.Format("  {0} op {1}  due {2:yyyy-MM-dd}  resources [{3}]  setup {4} min  run {5} min",
                    lItem.Job.ProductionOrder.Number, lItem.Operation.OperationItem.Code, lItem.Job.ProductionOrder.DeliveryDate,
                    string.Join(",", lItem.ProdResourceItems.Select(x => x.ProdResourceCode)), lItem.SetupTimeAsMilliSecond / 60000, lItem.RunTimeAsMilliSecond / 60000));

            // After the sort, the candidate at index 0 is the one placed.
            OperationProdResourceMachineInfo lFirst = lCandidates[0];
            // The placement call takes a list; here that list holds just the one chosen candidate.
            lLatheMachine.ScheduleOperationProdResourceMachineInfoItem(new List<OperationProdResourceMachineInfo> { lFirst });

            Console.WriteLine("Schedule records of " + lFirst.Job.ProductionOrder.Number + " op " + lFirst.Operation.OperationItem.Code + ":");
            // The records are read back from the plant operation that the candidate wraps, which
            // is where the placement left them.
            foreach (JobScheduleInfo lInfo in ((JobScheduleInfoList)lFirst.Operation.OperationItem.ScheduleInfoList).Items)
                Console.WriteLine(string.Format("  {0,-12} {1}  {2:yyyy-MM-dd HH:mm} - {3:HH:mm}  qty {4:0.##}{5}", lInfo.ScheduleInfoType, lInfo.MachineCode,
                    lInfo.StartDate, lInfo.EndDate, lInfo.OperationQuantity,
                    string.Concat(lInfo.ProdResourceUsages.Cast<ProdResourceUsage>().Select(x => string.Format("  {0} x{1} life {2:0.##}", x.ProdResourceCode, x.RequiredCount, x.LifetimeConsumption)))));
            // First compares by reference and skips the placed candidate. It would throw if it
            // were the only one, but the lathe has three.
            Console.WriteLine(string.Format("{0} is free again at {1:yyyy-MM-dd HH:mm}; the next candidate now starts at {2:yyyy-MM-dd HH:mm}.",
                lLathe.Code, lLatheMachine.availableTime, lCandidates.First(x => x != lFirst).StartTime));
            return 0;
        }

        /// <summary>
        /// Builds a job whose operation 010 runs pQuantity on pMachine, with its setup given in
        /// seconds. A non-null pNextMachine adds operation 020 for the same quantity, without a
        /// setup entry.
        /// </summary>
        private static PlantJob NewJob(string pNumber, string pProduct, double pQuantity, DateTime pDue, int pPriority, PlantMachine pMachine, double pSetupSeconds, PlantMachine pNextMachine)
        {
            PlantJob lJob = new PlantJob
            {
                Product = new Product { Code = pProduct },
                ProductionOrder = new ProductionOrder { Number = pNumber, DeliveryDate = pDue, Priority = pPriority },
            };
            PlantOperation lOperation = lJob.AddOperation(new PlantOperation { Code = "010", OperationQuantity = pQuantity });
            ((MachineList)lOperation.MachineList).Add(pMachine);
            // Setup is keyed by machine code and set only for the first machine. Operation 020 has
            // none.
            lOperation.SetupSeconds[pMachine.Code] = pSetupSeconds;
            if (pNextMachine != null)
            {
                PlantOperation lNext = lJob.AddOperation(new PlantOperation { Code = "020", OperationQuantity = pQuantity });
                ((MachineList)lNext.MachineList).Add(pNextMachine);
            }
            return lJob;
        }
    }
}
