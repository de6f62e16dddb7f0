using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>
    /// One candidate placement: a job operation on one machine with one choice of production
    /// resources. Before Schedule, StartTime is the earliest start the machine allows and the
    /// setup time is computed for it; Schedule places the candidate and keeps the pieces in MyList.
    /// </summary>
    public class OperationProdResourceMachineInfo
    {
        public Job Job;
        public Operation Operation;
        public MachineClass MachineItem;
        // One entry per resource code; each is this candidate's own copy.
        public List<ProdResourceClass> ProdResourceItems;
        public double SetupTimeAsMilliSecond;
        public double RunTimeAsMilliSecond;
        public DateTime StartTime;
        public DateTime CompletionTime;
        public List<IJobScheduleInfo> MyList;
        public MinStartTimeValue MinStartTimeForMachineAvailablity;
        private IScheduleData fScheduleData;
        private Machine fAvailableMachine;
        private bool fScheduled;

        public OperationProdResourceMachineInfo(Job pJob, Operation pOperation, MachineClass pMachineClass, IScheduleData pScheduleData, DateTime pStartTime, Machine pAvailableMachine)
        {
            Job = pJob;
            Operation = pOperation;
            MachineItem = pMachineClass;
            fScheduleData = pScheduleData;
            fAvailableMachine = pAvailableMachine;
            ProdResourceItems = new List<ProdResourceClass>();
            MyList = new List<IJobScheduleInfo>();
            fScheduled = false;
            try
            {
                RunTimeAsMilliSecond = CalculateRunTimeAsMilliSecond(pOperation.OperationItem.OperationQuantity);
                MinStartTimeForMachineAvailablity = new MinStartTimeValue(this, pStartTime);
                UpdateStartTime();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pJob.ProductionOrder.Number + " işemrinin " + pOperation.OperationItem.Code + " operasyonu için " +
                    pMachineClass.MachineItem.MachineInfo.Code + " makinesinde aday oluşturulmasında hata", "OperationProdResourceMachineInfo", ex);
            }
        }

        /// <summary>Stores a copy, so that raising a count later touches only this candidate.</summary>
        public void AddToProdResourceItems(ProdResourceClass pProdResource)
        {
            ProdResourceItems.Add(pProdResource.Copy());
            // The resources take part in the setup time.
            if (!fScheduled)
                SetupTimeAsMilliSecond = CalculateSetupTime();
        }

        public double CalculateRunTimeAsMilliSecond(double pQuantity)
        {
            return Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(Job.JobItem, Operation.OperationItem, MachineItem.MachineItem, pQuantity);
        }

        /// <summary>Follows the earliest start; a scheduled candidate keeps its placement.</summary>
        internal void UpdateStartTime()
        {
            if (fScheduled)
                return;
            StartTime = MinStartTimeForMachineAvailablity.Value;
            // A fixed operation does not start before its fixed time on this machine.
            if (Operation.isFixed && StartTime < Operation.fixMachineStartTime[MachineItem.MachineItem.Code])
                StartTime = Operation.fixMachineStartTime[MachineItem.MachineItem.Code];
            SetupTimeAsMilliSecond = CalculateSetupTime();
        }

        private double CalculateSetupTime()
        {
            return fScheduleData.CalculateSetupTimeAsMilliSeconds(Operation.OperationItem, MachineItem.MachineItem, false, TSetupTimeType.sttAttachedJobTime,
                StartTime, ProdResourceItems.Select(x => x.ProdResourceCode).ToList(), true, Utility.ProdResourceControl);
        }

        /// <summary>
        /// Places setup and run time into the machine's free time from StartTime on (through
        /// Utils.SimpleSchedule), keeps the new records in MyList with the chosen resources' usage,
        /// and takes StartTime and CompletionTime from them. With pMoveMachine the machine
        /// records its boiler windows and moves its available time to the next free time after
        /// CompletionTime, which also moves its other candidates.
        /// </summary>
        public void Schedule(bool pMoveMachine)
        {
            IOperation lOperation = Operation.OperationItem;
            IMachine lMachine = MachineItem.MachineItem;
            try
            {
                List<IJobScheduleInfo> lBefore = lOperation.ScheduleInfoList.ToList();
                lOperation.SimpleSchedule(lMachine, StartTime, SetupTimeAsMilliSecond);
                MyList = lOperation.ScheduleInfoList.ToList().Except(lBefore).ToList();
                if (MyList.Count == 0)
                    throw new BaseAlgorithmException(lMachine.MachineInfo.Code + " makinesinde " + StartTime.ToString() + " zamanından sonra uygun zaman bulunamadı", "Schedule");
                // Each record uses the resources this candidate chose, not every alternative of their set.
                foreach (IJobScheduleInfo lInfo in MyList)
                {
                    foreach (ProdResourceClass lItem in ProdResourceItems)
                        lInfo.AddProductionResourceUsage(lItem.ProdResourceCode, lItem.RequiredProdResourceCount, lItem.SetNo, lItem.LifetimeConsumption * lInfo.OperationQuantity);
                    lInfo.Save();
                }
                StartTime = MyList.Min(x => x.StartDate);
                CompletionTime = MyList.Max(x => x.EndDate);
                // A boiler's windows are its batch runs, so it keeps only the run records.
                if (lMachine.Type == TMachineType.mtBoiler)
                    MyList = MyList.Where(x => x.ScheduleInfoType == TScheduleInfoType.sitSchedule).ToList();
                fScheduled = true;
                if (fAvailableMachine != null)
                {
                    Utility.RegisterScheduledMachine(fAvailableMachine);
                    if (pMoveMachine)
                    {
                        fAvailableMachine.AddBoilerStartEndDatesList(this);
                        fAvailableMachine.UpdateMachineAvailableTimeAfterSchedule(CompletionTime);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(Job.ProductionOrder.Number + " işemrinin " + lOperation.Code + " operasyonunun " +
                    lMachine.MachineInfo.Code + " makinesine yerleştirilmesinde hata", "Schedule", ex);
            }
        }
    }

    /// <summary>
    /// The earliest start a candidate's machine allows. A new value replaces the old one, even an
    /// earlier one (a boiler candidate may be sent back to a matching batch window).
    /// </summary>
    public class MinStartTimeValue
    {
        private readonly OperationProdResourceMachineInfo fOwner;
        public DateTime Value { get; private set; }

        public MinStartTimeValue(OperationProdResourceMachineInfo pOwner, DateTime pValue)
        {
            fOwner = pOwner;
            Value = pValue;
        }

        /// <summary>With pRecalculate, the candidate's StartTime and setup time follow the new value.</summary>
        public void UpdateValue(DateTime pValue, bool pRecalculate)
        {
            Value = pValue;
            if (pRecalculate)
                fOwner.UpdateStartTime();
        }
    }
}
