/*
 * Gives a production scheduler its shared calculations: unit and time conversions, run time per
 * machine type, searches and sums over an operation's schedule records, a simple scheduler that
 * fills machine availability windows, prerequirement checks, schedule-option helpers, and
 * splitting scheduled output into lots. SimpleSchedule gets a duration from
 * GetJobOperationRunTimeForQuantityAsMilliSeconds and spreads it over the machine's windows
 * through AddNewScheduleInfo. It then calls GetLotValueList to record which lots the operation
 * consumes. GetLotValueList hands each machine type to a GetLotValueListFor* helper, then sorts
 * the lots and passes them through ReduceConsuming. The prerequirement path runs from
 * PreRequrimentsDoneControl to CheckPreRequirementDone to FindUsableCandidateJobList, which also
 * calls GetLotValueList. The only shared state is the two public static tolerance fields read by
 * CompareValue and its callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>
    /// Every member is static, and most are extension methods on the scheduling data model's list
    /// and entity interfaces. Nearly all failures are rethrown as BaseAlgorithmException with a
    /// method name and the caught exception as the inner cause, so one fault can surface as several
    /// nested layers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Sorts the list in place through its own Sort; the ordering each criterion produces is
        /// decided by the list implementation. The two methods below do the same with the other
        /// criteria.
        /// </summary>
        public static void SortJobsByDeliveryDate(this IJobList JobList)
        {
            JobList.Sort(TJobSortCriteria.jscDeliveryDate);
        }

        public static void SortJobsByRunTime(this IJobList JobList)
        {
            JobList.Sort(TJobSortCriteria.jscRuntime);
        }

        public static void SortJobsByWeightedRunTime(this IJobList JobList)
        {
            JobList.Sort(TJobSortCriteria.jscWeightedRunTime);
        }
        /// <summary>
        /// Walks the jobs by index and returns true at the first non-null job whose IsScheduled is
        /// false. Null slots are skipped, so an empty list, or one holding only nulls and scheduled
        /// jobs, gives false.
        /// </summary>
        public static bool ContainsUnScheduledJob(this IJobList JobList)
        {
            for (int i = 0; i < JobList.JobCount; i++)
            {
                IJob Job = JobList.GetJob(i);

                if (Job != null && !Job.IsScheduled) {
                    return true ;
                }
            }

            return false;
        }

        /// <summary>
        /// Brings a quantity into the product's first quantity unit using the product's numerator
        /// and denominator pairs. For example, with Numerator_1 = 2 and Denominator_1 = 1, 10 in
        /// the second unit becomes 10 * 1 / 2 = 5 in the first unit. Any exception, including the
        /// ones thrown on purpose below, is caught and rethrown wrapped, so callers see an outer
        /// conversion error around the specific message.
        /// </summary>
        public static double ConvertQuUnitToQuUnit1(IProduct ep, double Quantity, TQuantityUnit QuantityUnit)
        {
            try
            {
                switch (QuantityUnit)
                {
                    case TQuantityUnit.quQuantityUnit1:
                        return Quantity;
                    case TQuantityUnit.quQuantityUnit2:
                        // A numerator greater than zero is required because it is the divisor.
                        // Zero or a negative value throws instead of producing infinity or a
                        // negative quantity.
                        if (ep.Numerator_1 > 0)
                            return Quantity * ep.Denominator_1 / ep.Numerator_1;
                        else
                            throw new BaseAlgorithmException("ep.Numerator_1 nesnesinin değeri 0 dan büyük olmalı", "ConvertQuUnitToQuUnit1");
                    case TQuantityUnit.quQuantityUnit3:
                        if (ep.Numerator_2 > 0)
                            return Quantity * ep.Denominator_2 / ep.Numerator_2;
                        else
                            throw new BaseAlgorithmException("ep.Numerator_1 nesnesinin değeri 0 dan büyük olmalı", "ConvertQuUnitToQuUnit1");
                    // Any other unit value is treated as if it were already in the first unit and
                    // returned unchanged. ep is not touched on this path or on the first-unit
                    // path, so a null product only fails for the second and third units.
                    default:
                        return Quantity;
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("1. Ölçü birimine dönüştürme işleminde hata", "ConvertQuUnitToQuUnit1", e);
            }
        }

        /// <summary>
        /// Divides down from minutes or seconds, so 90 minutes gives 1.5 hours and 5400 seconds
        /// also gives 1.5 hours. An unrecognised unit is returned unchanged.
        /// </summary>
        public static double ConvertTimeToHour(double Time, TTimeUnit TimeUnit)
        {
            switch (TimeUnit)
            {
                case TTimeUnit.tuHour:
                    return Time;
                case TTimeUnit.tuMinute:
                    return Time / 60;
                case TTimeUnit.tuSecond:
                    return Time / 60 / 60;
                default:
                    return Time;
            }
        }

        /// <summary>
        /// Hours are multiplied and seconds divided by 60. For example, 2 hours gives 120 minutes
        /// and 30 seconds gives 0.5 minutes.
        /// </summary>
        public static double ConvertTimeToMinute(double Time, TTimeUnit TimeUnit)
        {
            switch (TimeUnit)
            {
                case TTimeUnit.tuHour:
                    return Time * 60;
                case TTimeUnit.tuMinute:
                    return Time;
                case TTimeUnit.tuSecond:
                    return Time / 60;
                default:
                    return Time;
            }
        }


        /// <summary>
        /// Scales up to seconds, so 1.5 hours gives 5400 seconds and 2 minutes gives 120 seconds.
        /// An unknown unit passes through unchanged.
        /// </summary>
        public static double ConvertTimeToSecond(double Time, TTimeUnit TimeUnit)
        {
            switch (TimeUnit)
            {
                case TTimeUnit.tuHour:
                    return Time * 60 * 60;
                case TTimeUnit.tuMinute:
                    return Time * 60;
                case TTimeUnit.tuSecond:
                    return Time;
                default:
                    return Time;
            }
        }

        /// <summary>
        /// Converts to seconds first, then scales by Utility.MSecsPerSec and rounds to a whole
        /// number. Fractional milliseconds are therefore lost, and every run-time calculation below
        /// inherits this rounding.
        /// </summary>
        public static double ConvertTimeToMilliSecond(double Time, TTimeUnit TimeUnit)
        {
            return Math.Round(ConvertTimeToSecond(Time, TimeUnit) * Utility.MSecsPerSec);
        }

        /// <summary>
        /// Chooses the helper by the target unit, and that helper reads the source unit. For
        /// example, converting 3 hours to minutes calls ConvertTimeToMinute(3, tuHour) and gives
        /// 180. If the target is not hour, minute or second, the value comes back unchanged
        /// whatever the source unit is.
        /// </summary>
        public static double ConvertTimeTo(double Time, TTimeUnit fromTimeUnit, TTimeUnit toTimeUnit)
        {
            switch (toTimeUnit)
            {
                case TTimeUnit.tuHour:
                    return ConvertTimeToHour(Time, fromTimeUnit);
                case TTimeUnit.tuMinute:
                    return ConvertTimeToMinute(Time, fromTimeUnit);
                case TTimeUnit.tuSecond:
                    return ConvertTimeToSecond(Time, fromTimeUnit);
                default:
                    return Time;
            }
        }


        /// <summary>
        /// The result is quantity times the machine cycle time in milliseconds, so it depends only
        /// on those two values and not on the job, operation or product. For example, a 2-second
        /// cycle and 50 units give 100 seconds' worth of milliseconds.
        /// </summary>
        public static double GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(IJob Job, IOperation jobOperation, IMachine machine, double quantity)
        {
            IProduct product = GetProduct(Job);

            return quantity * ConvertTimeToMilliSecond(machine.CycleTime, machine.CycleTimeUnit);
        }

        /// <summary>
        /// Convenience overload that takes the product from the job and defers to the five-argument
        /// version.
        /// </summary>
        public static double GetJobOperationRunTimeForQuantityAsMilliSeconds(IJob Job, IOperation jobOperation, IMachine machine, double quantity)
        {

            IProduct product = GetProduct(Job);

            return GetJobOperationRunTimeForQuantityAsMilliSeconds(Job, jobOperation, machine, product, quantity);

        }

        /// <summary>
        /// Returns the time, in milliseconds, that the machine needs for the given quantity,
        /// choosing a formula by machine type. Most branches read ProductionQuantity after
        /// converting it to the first quantity unit, and throw when that is not positive. A null
        /// product throws before any branch is taken. Every exception, including these deliberate
        /// ones, is caught and rethrown wrapped at the bottom.
        /// </summary>
        public static double GetJobOperationRunTimeForQuantityAsMilliSeconds(IJob Job, IOperation jobOperation, IMachine machine, IProduct product, double quantity)
        {

   

            try
            {
                double productionQuantityAsQuUnit1;
                double runTime;

                if (product != null)
                {

                    switch (machine.Type)
                    {
                        case TMachineType.mtSubcontractor:

                            #region Alternatif Parça veya Tesise Gönderimli
                            // An infinite-capacity subcontractor takes a fixed duration whatever
                            // the quantity, either the machine's RunTime or a span derived from
                            // its logistic schedule.
                            if (machine.InfinityCapacity)
                            {
                                // With no RunTime set, the duration is taken from the gap between
                                // the first departure entry and the first entry of that
                                // departure's reverse list. If either list is missing or empty,
                                // control falls through to the RunTime return below, which then
                                // yields zero.
                                if (machine.RunTime == 0)
                                {
                                    // eğer süre belli değilse ve tesise gönderimli ise
                                    ISubcontractorLogisticList departureSubcontractorLogisticList = machine.GetDepatureSubcontractorLogisticList();
                                    if (departureSubcontractorLogisticList != null)
                                    {
                                        if (departureSubcontractorLogisticList.SubcontractorLogisticCount > 0)
                                        {
                                            ISubcontractorLogistic deptSubContLogisticItem = departureSubcontractorLogisticList.GetSubcontractorLogistic(0);

                                            ISubcontractorLogisticList reverseSubContLogisticItemList = deptSubContLogisticItem.ReverseSubcontractorLogisticList;
                                            if (reverseSubContLogisticItemList.SubcontractorLogisticCount > 0)
                                            {
                                                ISubcontractorLogistic revSubContLogisticItem = reverseSubContLogisticItemList.GetSubcontractorLogistic(0);


                                                int addWeekDay = 0;

                                                // When the return falls earlier in the week than the
                                                // departure, or on the same day at an earlier time,
                                                // it is treated as belonging to the next week. Seven
                                                // days are added so the span stays positive.
                                                if (revSubContLogisticItem.DayOfWeek < deptSubContLogisticItem.DayOfWeek || (revSubContLogisticItem.DayOfWeek == deptSubContLogisticItem.DayOfWeek && revSubContLogisticItem.Time < deptSubContLogisticItem.Time))
                                                {
                                                    addWeekDay = 7;
                                                }

                                                // Whole days become hours and then milliseconds, and
                                                // the time-of-day difference is added, which may be
                                                // negative. For example, departure on day 5 at 10:00
                                                // and return on day 1 at 08:00 gives (1 - 5 + 7) *
                                                // 24 = 72 hours plus -2 hours, so 70 hours.
                                                return ConvertTimeToMilliSecond((revSubContLogisticItem.DayOfWeek - deptSubContLogisticItem.DayOfWeek + addWeekDay) * 24, TTimeUnit.tuHour) + (revSubContLogisticItem.Time - deptSubContLogisticItem.Time).TotalMilliseconds;
                                            }
                                        }
                                    }
                                }

                                // Used both when RunTime is set and when no logistic pair could be
                                // found.
                                return ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit);

                            }
                            #endregion


                            // For a finite subcontractor, ProductionQuantity is treated as output
                            // per 24 hours, and each unit gets an equal share of the day. For
                            // example, 1000 units a day gives 86.4 seconds per unit, so 50 units
                            // take 4320 seconds.
                            productionQuantityAsQuUnit1 = ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                            if (productionQuantityAsQuUnit1 > 0)
                            {
                                runTime = 24 * 60 * 60 / productionQuantityAsQuUnit1;
                                return Math.Round(ConvertTimeToMilliSecond(runTime, TTimeUnit.tuSecond) * quantity);
                            }
                            else
                                throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");

                        // Modelled as a line: the first unit needs the full RunTime and each
                        // further unit adds one CycleTime. For example, a 30-minute run time, a
                        // 1-minute cycle and 10 units give 30 + 9 = 39 minutes. Quantity is used
                        // as given, without unit conversion.
                        case TMachineType.mtContinuousOven:
                        case TMachineType.mtAssemblyLine:
                            // Bu makine tipleri de sınırlı kapasite tipleri olduğu için Operation'ın yolladığının aksine
                            // birim cinsimiz üzerinden hesaplama yapıyoruz.

                            return ((Utils.ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit)) + ((quantity - 1) * (Utils.ConvertTimeToMilliSecond(machine.CycleTime, machine.CycleTimeUnit))));
                        // Ovens and boilers run in whole batches of ProductionQuantity, and each
                        // batch takes the full RunTime even if only partly filled. For example,
                        // 250 units with a capacity of 100 give ceiling(2.5) = 3 batches, so three
                        // times RunTime.
                        case TMachineType.mtOven:
                        case TMachineType.mtBoiler:
                            {
                                productionQuantityAsQuUnit1 = Utils.ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                                if (productionQuantityAsQuUnit1 > 0)
                                {
                                    double batchCount = Math.Ceiling(quantity / productionQuantityAsQuUnit1);

                                    runTime = Utils.ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit) * batchCount ;

                                    return runTime;
                                }
                                else
                                    throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                            }
                            

                        // RunTime covers ProductionQuantity units, and the work is divided evenly
                        // across the processors. For example, RunTime 60 minutes for 120 units
                        // gives 0.5 minutes per unit, so 240 units on 2 processors take 60
                        // minutes. A processor count of zero or less throws.
                        case TMachineType.mtMultipleProcessor:
                            productionQuantityAsQuUnit1 = Utils.ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                            if (productionQuantityAsQuUnit1 > 0)
                            {
                                runTime = (machine.RunTime / productionQuantityAsQuUnit1);
                                if (machine.ProcessorCount > 0)
                                    return Math.Round(ConvertTimeToMilliSecond(runTime, machine.RunTimeUnit) * quantity / machine.ProcessorCount);
                                else
                                    throw new BaseAlgorithmException(machine.MachineInfo.Code + " makinesinin işlemci sayısı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                            }
                            else
                                throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                        // Same formula as the multiple-processor case, with ProcessorCount read as
                        // the number of resources in use; only the error message differs.
                        case TMachineType.mtManuelAssembly:
                            {

                                productionQuantityAsQuUnit1 = Utils.ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                                if (productionQuantityAsQuUnit1 > 0)
                                {
                                    runTime = (machine.RunTime / productionQuantityAsQuUnit1);
                                    if (machine.ProcessorCount > 0)
                                        return Math.Round(ConvertTimeToMilliSecond(runTime, machine.RunTimeUnit) * quantity / machine.ProcessorCount);
                                    else
                                        throw new BaseAlgorithmException(machine.MachineInfo.Code + " makinesinin kullanılan kaynak sayısı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                                }
                                else
                                    throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                            }
                        // Every other machine type, including single processors, scales linearly.
                        // For example, RunTime 1 hour for 20 units means 3 minutes per unit, so 5
                        // units take 15 minutes, rounded to whole milliseconds.
                        default:
                            productionQuantityAsQuUnit1 = Utils.ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                            if (productionQuantityAsQuUnit1 > 0)
                            {
                                runTime = (machine.RunTime / productionQuantityAsQuUnit1);
                                return Math.Round(ConvertTimeToMilliSecond(runTime, machine.RunTimeUnit) * quantity);
                            }
                            else
                                throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!", "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                    }
                }
                else
                    throw new BaseAlgorithmException("GetProduct(Job) nesnesine erişilemiyor", "GetJobOperationRunTimeForQuantityAsMilliSeconds");





            }
            catch (Exception e)
            {
                // Wraps every failure from the branches above, so a capacity error reaches the
                // caller nested inside this outer message.
                throw new BaseAlgorithmException("İşlem süresinin hesaplanmasında hata", "GetJobOperationRunTimeForQuantityAsMilliSeconds", e);
            }



        }

        private static IProduct GetProduct(IJob Job)
        {
            return Job.Product;
        }


        /// <summary>
        /// Estimates milliseconds per unit from what is already scheduled, with no machine data. It
        /// adds up the durations and quantities of the sitSchedule records only. For example, 1
        /// hour for 30 units plus 30 minutes for 10 units gives 5,400,000 ms / 40 = 135,000 ms per
        /// unit.
        /// </summary>
        public static double GetUnitRunTimeWithOutMachine(IOperation Operation)
        {
            IJobScheduleInfo scheduleInfo;
            double totalRunTime = 0;
            double totalRunQuantity = 0;
            for (int i = 0; i < Operation.ScheduleInfoList.JobScheduleInfoCount; i++)
            {
                scheduleInfo = Operation.ScheduleInfoList.GetScheduleInfo(i);
                if (scheduleInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                {
                    totalRunTime += (scheduleInfo.EndDate - scheduleInfo.StartDate).TotalMilliseconds;
                    totalRunQuantity += scheduleInfo.OperationQuantity;
                }
            }

            // The fractional millisecond is dropped by truncation rather than rounding.
            return Math.Truncate(totalRunTime / totalRunQuantity); 
        }
        
        /// <summary>
        /// Returns the record with the earliest StartDateForAvailability, or null when the list is
        /// empty or no record passes the filter. A null entry in the list throws, and that
        /// exception is rewrapped by the catch.
        /// </summary>
        public static IJobScheduleInfo GetFirstScheduleInfo(this IJobScheduleInfoList list, bool pJustUsedForAvailability = false)
        {
            IJobScheduleInfo result = null;
            try
            {
                DateTime minTime = DateTime.MaxValue;


                for (int i = 0; i < list.JobScheduleInfoCount; i++)
                {
                    IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                    if (scheduleInfo != null)
                    {
                        // The comparison is strict, so when several records share the earliest
                        // time, the one with the lowest index is kept.
                        if (DateTime.Compare(scheduleInfo.StartDateForAvailability, minTime) == -1)
                        {
                            // With the flag false every record is eligible; with it true, only
                            // records whose UseForAvailability is set can become the result.
                            if ((pJustUsedForAvailability == false) ||
                                (pJustUsedForAvailability && scheduleInfo.UseForAvailability))
                            {
                                minTime = scheduleInfo.StartDateForAvailability;
                                result = scheduleInfo;
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetFirstScheduleInfo");
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata", "GetFirstScheduleInfo", e);
            }

            return result;
        }
        /// <summary>
        /// Mirror of GetFirstScheduleInfo on EndDateForAvailability. It walks backwards with a
        /// strict greater-than, so among equal latest end times the record with the highest index
        /// wins. An empty or fully filtered list gives null.
        /// </summary>
        public static IJobScheduleInfo GetLastScheduleInfo(this IJobScheduleInfoList list, bool pJustUsedForAvailability = false)
        {
            IJobScheduleInfo result = null;
            try
            {
                DateTime maxTime = DateTime.MinValue;

                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                    if (scheduleInfo != null)
                    {
                        if (DateTime.Compare(scheduleInfo.EndDateForAvailability, maxTime) == 1)
                        {
                            if ((pJustUsedForAvailability == false) ||
                                (pJustUsedForAvailability && scheduleInfo.UseForAvailability))
                            {
                                maxTime = scheduleInfo.EndDateForAvailability;
                                result = scheduleInfo;
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetLastScheduleInfo");
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata", "GetLastScheduleInfo", e);
            }

            return result;
        }

        /// <summary>
        /// Same search as GetFirstScheduleInfo, limited to records whose MachineCode equals
        /// machineCode, compared as ordinal strings. An unknown code just gives null.
        /// </summary>
        public static IJobScheduleInfo GetFirstScheduleInfoOnMachine(this IJobScheduleInfoList list, string machineCode, bool pJustUsedForAvailability = false)
        {
            IJobScheduleInfo result = null;
            try
            {
                DateTime minTime = DateTime.MaxValue;


                for (int i = 0; i < list.JobScheduleInfoCount; i++)
                {
                    IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                    if (scheduleInfo != null)
                    {
                        if ((scheduleInfo.MachineCode == machineCode) && (DateTime.Compare(scheduleInfo.StartDateForAvailability, minTime) == -1))
                        {
                            if ((pJustUsedForAvailability == false) ||
                                (pJustUsedForAvailability && scheduleInfo.UseForAvailability))
                            {
                                minTime = scheduleInfo.StartDateForAvailability;
                                result = scheduleInfo;
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetFirstScheduleInfoOnMachine");
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata", "GetFirstScheduleInfoOnMachine", e);
            }

            return result;
        }

        /// <summary>
        /// Latest-ending record on one machine, with ties going to the highest index because the
        /// walk is backward and the test strict. The availability flag filters the same way as in
        /// the other searches.
        /// </summary>
        public static IJobScheduleInfo GetLastScheduleInfoOnMachine(this IJobScheduleInfoList list, string machineCode, bool pJustUsedForAvailability = false)
        {
            IJobScheduleInfo result = null;
            try
            {
                DateTime maxTime = DateTime.MinValue;

                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                    if (scheduleInfo != null)
                    {
                        if ((scheduleInfo.MachineCode == machineCode) && (DateTime.Compare(scheduleInfo.EndDateForAvailability, maxTime) == 1))
                        {
                            if ((pJustUsedForAvailability == false) ||
                                (pJustUsedForAvailability && scheduleInfo.UseForAvailability))
                            {

                                maxTime = scheduleInfo.EndDateForAvailability;
                                result = scheduleInfo;
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetLastScheduleInfoOnMachine");
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata", "GetLastScheduleInfoOnMachine", e);
            }

            return result;
        }


         /// <summary>
         /// Sums OperationQuantity over the records for machineCode, leaving out UAK records. The
         /// activeMachine argument decides whether the oven and boiler rule below applies; its own
         /// Code is not compared, only the machineCode string.
         /// </summary>
         public static double GetScheduledQuantityOnMachine(this IJobScheduleInfoList list, IMachine activeMachine, string machineCode)
        {
            double quantity = 0;
            try
            {
                if (activeMachine != null)
                {
                    for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                    {
                        IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                        if (scheduleInfo != null)
                        {
                            // Eğer sabit kapasitesli bir makine ise
                            if ((((activeMachine.Type == TMachineType.mtOven || activeMachine.Type == TMachineType.mtBoiler) && !scheduleInfo.ContinuedJobScheduleInfo) || (activeMachine.Type != TMachineType.mtOven && activeMachine.Type != TMachineType.mtBoiler)) &&
                                (scheduleInfo.MachineCode == machineCode) && (!scheduleInfo.IsUAKRecord))
                            {
                                // Reached for non-UAK records on the machine. When the active
                                // machine is an oven or boiler, records flagged
                                // ContinuedJobScheduleInfo are also left out; for other machine
                                // types they are counted.
                                quantity = quantity + scheduleInfo.OperationQuantity;
                            }
                        }
                        else
                            throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetScheduledQuantityOnMachine");
                    }
                }
                else
                {
                    // A null machine skips the machine-type rule, so only the machine code and the
                    // UAK flag filter the records. GetLotValueList relies on this when a scheduled
                    // machine code has no matching machine.
                    for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                    {
                        IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                        if (scheduleInfo != null)
                        {
                            if (scheduleInfo.MachineCode == machineCode && !scheduleInfo.IsUAKRecord)
                            {
                                quantity = quantity + scheduleInfo.OperationQuantity;
                            }

                        }
                        else
                            throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetScheduledQuantityOnMachine");
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerinde çizelgelenen iş parçacıklarının miktarını bulma işleminde hata", "GetScheduledQuantityOnMachine", e);
            }

            return quantity;
        }

        /// <summary>
        /// Sums OperationQuantity over all non-UAK records on every machine and of every record
        /// type. Setup records written by AddNewScheduleInfo carry quantity 0, so they add nothing.
        /// </summary>
        public static double GetScheduledQuantity(this IJobScheduleInfoList list)
        {
            double quantity = 0;
            try
            {

                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                    if (scheduleInfo != null)
                    {
                        if (!scheduleInfo.IsUAKRecord)
                        {
                            quantity = quantity + scheduleInfo.OperationQuantity;
                        }
                    }
                    else
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "GetLastScheduleInfo");
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerinde çizelgelenen iş parçacıklarının miktarını bulma işleminde hata", "GetLastScheduleInfo", e);
            }

            return quantity;
        }
        /// <summary>
        /// MessageBox.Show is modal, so this blocks the calling thread until the user closes the
        /// dialog.
        /// </summary>
        public static void ShowMessage(string pMessage)
        {
            MessageBox.Show(pMessage);
        }

        /// <summary>
        /// A job's key is its production order number alone, so two jobs on the same order get the
        /// same key.
        /// </summary>
        public static string GetListKey(this IJob pJob)
        {
            return pJob.ProductionOrder.Number;
        }
        /// <summary>
        /// Joins the document type and number with '#' separators into one string.
        /// </summary>
        public static string GetListKey(this IDocument pDocument)
        {
            return pDocument.DocumentType + "#" + pDocument.DocNumber + "#" + pDocument.DocNumber;
        }
        /// <summary>
        /// For example, Code "A100" with ConfigCode "X" gives "A100#X"; an empty config code still
        /// leaves the trailing '#'.
        /// </summary>
        public static string GetListKey(this IProduct pItem)
        {
            return pItem.Code + "#" + pItem.ConfigCode;
        }



        /// <summary>
        /// Reads an integer special parameter. Any failure, such as a missing parameter, a null
        /// value or text that is not an integer, falls back to 30.
        /// </summary>
        public static int GetEndLessLoopDayRange(this IScheduleData ScheduleData)
        {
            try
            {
                return Int32.Parse(ScheduleData.SpecialParameterList.GetSpecialParameterByGroupAndKeyCode("GENEL", "SONSUZDONGUDENCIKISGUNSAYISI").Value);
            }
            catch
            {
                return 30;
            }
           
        }

        /// <summary>
        /// Public static and writable, so changing it alters every CompareValue call that uses the
        /// default tolerance, across all callers.
        /// </summary>
        public static double cnsCompareEpsilonValue = 0.000001;
        /// <summary>
        /// A one-second tolerance for millisecond values; CompareValue only uses it when a caller
        /// passes it explicitly.
        /// </summary>
        public static double cnsCompareMillisecondsEpsilonValue = 1000;

        /// <summary>
        /// Uses the shared default tolerance. For example, CompareValue(1.0000005, 1) is 0, while
        /// CompareValue(1.00001, 1) is 1.
        /// </summary>
        public static int CompareValue(double x, double y)
        {
            return CompareValue(x, y, cnsCompareEpsilonValue);
        }

        /// <summary>
        /// Returns 1, 0 or -1 like a comparer, but treats values closer than acceptableVariance as
        /// equal. Equal inputs take the else branch and give 0. A difference exactly equal to the
        /// variance is not below it, so it counts as different. For example, x = 5, y = 4.5,
        /// variance 0.5 gives 1.
        /// </summary>
        public static int CompareValue(double x, double y, double acceptableVariance)
        {
            if (x > y)
            {
                if (x - y < acceptableVariance)
                    return 0;
                else
                    return 1;
            }
            else
            {
                if (y - x < acceptableVariance)
                    return 0;
                else
                    return -1;
            }
        }


        /// <summary>
        /// Turns a production quantity into a prerequirement quantity by dividing by
        /// UnitPreRequirementQuantity. For example, 60 units with a unit value of 3 gives 20. A
        /// unit value of zero or less leaves the quantity unchanged and avoids division by zero.
        /// </summary>
        public static double GetPreRequirementQuantityForQuantity(this IPreRequirement preq, double ProductionOperationQuantity)
        {
            if (preq.UnitPreRequirementQuantity > 0)
            {
                return ProductionOperationQuantity / preq.UnitPreRequirementQuantity;
            }
            else
            {
                return ProductionOperationQuantity;
            }
        }

        /// <summary>
        /// True only when a work center is found, it is a flow-shop center, and its
        /// FlowShopStartMachineCode text equals the machine code exactly. When no center is passed,
        /// the machine's own WorkCenter is used; a null center gives false.
        /// </summary>
        public static bool IsFirstMachineOfWorkCenter(this IMachine machine, IWorkCenter mwc = null) {

            try
            {
                if (mwc == null)
                {
                    mwc = machine.WorkCenter;
                }

                return mwc != null ? ((mwc.FlowShopWorkCenter ? string.Compare(mwc.FlowShopStartMachineCode.ToString(), machine.Code) == 0 : false)) : false;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(machine.MachineInfo.Code + " makinesinin bulunduğu istasyonun ilk istasyon olup olmadığının kontrolu sırasında hata", "IsFirstMachineOfWorkCenter", e);
            } 
        }

        /// <summary>
        /// Null list or empty list gives null, otherwise the machine at index 0. Index order is
        /// whatever the list holds, not any availability order.
        /// </summary>
        public static IMachine GetFirstMachine(this IMachineList MachineList)
        {
            try
            {
                return MachineList != null ? ((MachineList.MachineCount > 0) ? MachineList.GetMachine(0) : null) : null;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine Listesinin İlk Makinesinin Bulunması Sırasında Hata", "GetFirstMachine", e);
            }
            
        }




        /// <summary>
        /// Operation indices start at 1, so index 1 marks the job's first operation. The
        /// prerequirement and consumption logic branch on this.
        /// </summary>
        public static bool IsFirstOperation(this IOperation JobOperation) {


            return JobOperation.JobIndex == 1;
        }

  


        /// <summary>
        /// Asks each machine for its next availability window after pMinStartTime and keeps the
        /// machine whose window starts earliest. The comparison is strict, so on a tie the machine
        /// earlier in the list wins. Null machines, machines without an availability list, and
        /// machines with no further window are skipped, and null comes back if none qualifies.
        /// </summary>
        public static IMachine GetFirstAvailableMachineAfterTime(this IMachineList pMachineList, DateTime pMinStartTime)
        {

            DateTime freeTime = DateTime.MaxValue;
            IMachine foundMachine = null;


            for (int i = 0; i < pMachineList.MachineCount; i++)
            {
                IMachine machine = pMachineList.GetMachine(i);
                if (machine != null)
                {
                    IAvailableTimeList availableTimeList = machine.AvailableTimes;
                    if (availableTimeList != null)
                    {
                        IAvailableTime availableTime = availableTimeList.GetNextAvailableTimeAfterTime(pMinStartTime);
                        if (availableTime != null && DateTime.Compare(availableTime.StartTime, freeTime) == -1)
                        {
                            freeTime = availableTime.StartTime;
                            foundMachine = machine;
                        }
                    }
                }
            }



            return foundMachine;
        }

        /// <summary>
        /// Passes a setup time of -1, which CompareValue treats as not positive, so no setup slices
        /// are written. The resource set number 0 is passed through.
        /// </summary>
        public static void SimpleSchedule(this IOperation JobOperation, IMachine Machine, DateTime StartDate)
        {
           SimpleSchedule(JobOperation, Machine, StartDate, -1, 0);
        }
        /// <summary>
        /// Passes resource set number -1, so AddNewScheduleInfo records no production resource
        /// usage.
        /// </summary>
        public static void SimpleSchedule(this IOperation JobOperation, IMachine Machine, DateTime StartDate, double SetupTimeAsMilliSeconds)
        {
            SimpleSchedule(JobOperation, Machine, StartDate, SetupTimeAsMilliSeconds, -1);
        }

        /// <summary>
        /// Places the whole operation on one machine from StartDate onward. Setup time is laid over
        /// availability windows first, then run time, and each window used becomes a schedule
        /// record. Afterwards it records which upstream lots the operation consumes. If the machine
        /// has no availability list, nothing is scheduled and IsScheduled is left untouched.
        /// </summary>
        public static void SimpleSchedule(this IOperation JobOperation, IMachine Machine, DateTime StartDate, double SetupTimeAsMilliSeconds, int ProdResourceSetNo)
        {
            try
            {
                IJob Job = JobOperation.GetJob();

                double remainingRunTimeAsMilliSeconds;
                double totalRunTimeAsMilliSeconds;


                // This is the run time for the whole operation quantity in milliseconds. The copy
                // in totalRunTimeAsMilliSeconds keeps the total so quantity can be split across
                // slots.
                remainingRunTimeAsMilliSeconds = GetJobOperationRunTimeForQuantityAsMilliSeconds(Job, JobOperation, Machine, JobOperation.OperationQuantity);

                totalRunTimeAsMilliSeconds = remainingRunTimeAsMilliSeconds;


                IAvailableTimeList availableTimeList = Machine.AvailableTimes;
                if (availableTimeList != null) {
                    



                    // CompareValue stops the loop once the remaining setup time is within the
                    // tolerance of zero, so leftover fractions of a millisecond do not create
                    // extra records. If the machine runs out of windows, the loop exits early.
                    while (Utils.CompareValue(SetupTimeAsMilliSeconds, 0) == 1)
                    {
                        IAvailableTime availableTime = availableTimeList.GetNextAvailableTimeAfterTime(StartDate);
                        if (availableTime != null)
                        {
                            DateTime avaStartTime = availableTime.StartTime;
                            DateTime avaEndTime = availableTime.EndTime;
                            // A window longer than what remains is cut short at the needed length
                            // and finishes the setup. A window that is equal or shorter is used in
                            // full, and the rest goes to the next window.
                            if ((avaEndTime - avaStartTime).TotalMilliseconds > SetupTimeAsMilliSeconds)
                            {
                                avaEndTime = avaStartTime.AddMilliseconds(SetupTimeAsMilliSeconds);
                                SetupTimeAsMilliSeconds = 0;
                            }
                            else
                            {
                                SetupTimeAsMilliSeconds -= ((avaEndTime - avaStartTime).TotalMilliseconds);
                            }

                            // Moving StartDate to the end of the used part makes the next lookup
                            // begin after it, so windows are used in time order without overlap.
                            StartDate = avaEndTime;
                            // Setup slices are written with quantity 0, so they add nothing to
                            // scheduled quantities and their lifetime resource consumption is
                            // zero.
                            AddNewScheduleInfo(JobOperation, Machine.Code, ProdResourceSetNo, avaStartTime, avaEndTime, 0, TScheduleInfoType.sitSetupTime);
                       }
                        else
                            break;
                    }





                    // Run time is spread over windows the same way, starting right after the last
                    // setup slice.
                    while (Utils.CompareValue(remainingRunTimeAsMilliSeconds, 0) == 1)
                    {
                        IAvailableTime availableTime = availableTimeList.GetNextAvailableTimeAfterTime(StartDate);
                        if (availableTime != null)
                        {
                            DateTime avaStartTime = availableTime.StartTime;
                            DateTime avaEndTime = availableTime.EndTime;

                            if ((avaEndTime - avaStartTime).TotalMilliseconds > remainingRunTimeAsMilliSeconds)
                            {
                                avaEndTime = avaStartTime.AddMilliseconds(remainingRunTimeAsMilliSeconds);
                                remainingRunTimeAsMilliSeconds = 0;

                            }
                            else
                            {
                                remainingRunTimeAsMilliSeconds -= (avaEndTime - avaStartTime).TotalMilliseconds;
                            }

                            StartDate = avaEndTime;

                            // Each slice's quantity is its share of the total run time. For
                            // example, 100 units needing 10 hours, placed into windows of 4 and 8
                            // hours, give slices of 4 hours (40 units) and 6 hours (60 units).
                            AddNewScheduleInfo(JobOperation, Machine.Code, ProdResourceSetNo, avaStartTime, avaEndTime, JobOperation.OperationQuantity * (avaEndTime - avaStartTime).TotalMilliseconds / totalRunTimeAsMilliSeconds, TScheduleInfoType.sitSchedule);
                        }
                        else
                            break;
                    }

                    // For a job's first operation, consumption is linked to the last operation of
                    // each candidate job listed under the job's prerequirements. Later operations
                    // link to the previous operation of the same job instead.
                    if (JobOperation.IsFirstOperation())
                    {
                        IPreRequirementList preReqList = Job.PreRequirementList;
                        if (preReqList != null) {
                            for (int i = 0; i < preReqList.PreRequirementCount; i++)
                            {
                                IPreRequirement preReq = preReqList.GetPreRequirement(i);
                                if (preReq != null)
                                {
                                    ICandidateJobList cajList = preReq.CandidateJobList;
                                    if (cajList != null) {
                                        for (int c = 0; c < cajList.CandidateJobCount; c++)
                                        {
                                            ICandidateJob cj = cajList.GetCandidateJob(c);
                                            if (cj != null)
                                            {
                                                IJob cajJob = cj.Job;
                                                IOperationList opList = cajJob.OperationList;
                                                if (opList != null && opList.OperationCount > 0)
                                                {
                                                    IOperation lastOp = opList.GetOperation(opList.OperationCount - 1);

                                                    // With forPrevOpr false, lots already recorded on
                                                    // the candidate job's ConsumingJobList are removed
                                                    // first. With lvDisable, the lots are one item per
                                                    // scheduled machine rather than split into transfer
                                                    // lots.
                                                    List<CandidateUsageClass> lotlist = GetLotValueList(cajJob, lastOp, cajJob.Product, false, ELotValuePolicy.lvDisable);

                                                    foreach (CandidateUsageClass lvalue in lotlist)
                                                    {
                                                        // The link is written on both sides, as used
                                                        // candidate on this job and as consumer on the
                                                        // candidate job. Later ReduceConsuming calls read
                                                        // the consumer side to keep these lots from being
                                                        // promised twice.
                                                        Job.UsedCandidateJobList.AddUsedCandidateJob(lvalue.CandidateJob.ProductionOrder.Number, lvalue.StartDate, lvalue.EndDate, lvalue.Quantity, lvalue.MachineCode, Machine.Code, lvalue.CandidateJobOperation.Code, JobOperation.Code);
                                                        cajJob.ConsumingJobList.AddConsumingJob(Job.ProductionOrder.Number, lvalue.StartDate, lvalue.EndDate, lvalue.Quantity, lvalue.MachineCode, Machine.Code, lvalue.CandidateJobOperation.Code, JobOperation.Code);
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With forPrevOpr true, ReduceConsuming leaves the previous operation's
                        // lots untouched, so the whole scheduled output of the previous operation
                        // is linked here.
                        IOperation prevOpr = JobOperation.GetPrevOperation();
                        List<CandidateUsageClass> lotlist = GetLotValueList(Job, prevOpr, Job.Product, true, ELotValuePolicy.lvDisable);
                        foreach (CandidateUsageClass lvalue in lotlist)
                        {
                            JobOperation.UsedCandidateOperationList.AddUsedCandidateOperation(lvalue.CandidateJob.ProductionOrder.Number, lvalue.StartDate, lvalue.EndDate, lvalue.Quantity, lvalue.MachineCode, Machine.Code, lvalue.CandidateJobOperation.Code, JobOperation.Code);
                            prevOpr.ConsumingOperationList.AddConsumingOperation(Job.ProductionOrder.Number, lvalue.StartDate, lvalue.EndDate, lvalue.Quantity, lvalue.MachineCode, Machine.Code, lvalue.CandidateJobOperation.Code, JobOperation.Code);
                           
                        }

                    }

                    // Set after both loops and the consumption linking, inside the
                    // availability-list check.
                    JobOperation.IsScheduled = true;
                }
            }
            catch (Exception e)
            {
                // Rebuilds the context message from the operation and machine; if GetJob or
                // MachineInfo themselves fail here, that new exception replaces the original one.
                throw new BaseAlgorithmException(JobOperation.GetJob().ProductionOrder.Number + " Numaralı İş Emrinin " + JobOperation.Code + " Operasyonun " + Machine.MachineInfo.Code + " Makinesine Planlanması Sırasında Hata", "SimpleSchedule", e);
            }
        }

        /// <summary>
        /// Creates a new record on the operation's schedule list, fills machine, times, quantity
        /// and type, optionally attaches resource usage, and saves it. Save is called last, so all
        /// fields and usages are in place before it.
        /// </summary>
        private static void AddNewScheduleInfo(IOperation Operation, String MachineCode, int ProdResourceSetNo, DateTime StartDate, DateTime EndDate, double Quantity, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                IJobScheduleInfo info = Operation.ScheduleInfoList.NewJobScheduleInfo();
                info.MachineCode = MachineCode;
                info.StartDate = StartDate;
                info.EndDate = EndDate;
                info.OperationQuantity = Quantity;
                info.ScheduleInfoType = ScheduleInfoType;

                // A set number of -1 or less means no resource set, which is what the overloads
                // without one pass. Otherwise every set with that number contributes its
                // resources.
                if (ProdResourceSetNo > -1)
                {
                    IProdResourceSetList prodResourceSetList = Operation.ProdResourceSetList;
                    for (int i = 0; i < prodResourceSetList.ProdResourceSetCount; i++)
                    {
                        IProdResourceSet prodResourceSet = prodResourceSetList.GetProdResourceSet(i);
                        if (prodResourceSet != null && prodResourceSet.SetNo == ProdResourceSetNo)
                        {
                            IProdResourcePairList prList = prodResourceSet.ProdResourcePairList;
                            if (prList != null)
                            {
                                for (int x = 0; x < prList.ProdResourcePairCount; x++)
                                {
                                    IProdResourcePair pr = prList.GetProdResourcePair(x);

                                    IProdResourceList lifeTimePrList = pr.ProdResourceList;
                                    if (lifeTimePrList != null)
                                    {
                                        for (int j = 0; j < lifeTimePrList.ProdResourceCount; j++)
                                        {
                                            IProdResource prodResource = lifeTimePrList.GetProdResource(j);
                                            if (prodResource != null)
                                            {
                                                // One usage entry is written per production resource
                                                // of each pair, with lifetime consumption scaled by
                                                // the slice quantity. Setup slices, with quantity 0,
                                                // record zero consumption.
                                                info.AddProductionResourceUsage(prodResource.ProductionResourceInfo.Code, pr.RequiredProdResourceCount, prodResourceSet.SetNo, pr.LifetimeConsumption * Quantity);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                info.Save();
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(Operation.Code + " Operasyonuna ait çizelgelenen iş parçacıklarının makinelere yerleştirilmesi sırasında hata", "AddNewScheduleInfoInternal", e);
            }
        }


        /// <summary>
        /// Returns the setup time in milliseconds for putting the operation on the machine at
        /// AvailableTime. The calculation is done by ScheduleData from a parameter object the
        /// operation builds. With SetuptimeControl false, the result is 0 without calling anything.
        /// </summary>
        public static double CalculateSetupTimeAsMilliSeconds(this IScheduleData ScheduleData, IOperation Operation, IMachine Machine, bool forNextOperation, TSetupTimeType tSetupTimeType, DateTime AvailableTime, List<string> ProdResourceCodes, bool SetuptimeControl, bool ProdResourceControl)
        {
            try
            {
                double result = 0;

                if (SetuptimeControl == true)
                {
                    // With resource control on and at least one code given, the first code is used
                    // to create the parameters and the rest are added one by one. An empty or null
                    // list falls to the branch without resources.
                    if (ProdResourceControl && ProdResourceCodes != null && ProdResourceCodes.Count > 0)
                    {
                        string prodResourceCode = ProdResourceCodes[0];
                        ISetupTimeParams setupTimeParams = Operation.NewSetupTimeParamsWithProdResource(Machine.Code, AvailableTime, prodResourceCode);
                        if (setupTimeParams != null)
                        {
                            setupTimeParams.SetupTimeType = tSetupTimeType;
                            for (int sti = 1; sti < ProdResourceCodes.Count; sti++)
                            {
                                prodResourceCode = ProdResourceCodes[sti];
                                setupTimeParams.AddProdResource(prodResourceCode);
                            }

                            // ScheduleData's result is read as seconds and converted.
                            // forNextOperation selects the calculation used when the operation
                            // that follows is considered.
                            if (forNextOperation)
                                result = ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTimeForNextOperation(setupTimeParams), TTimeUnit.tuSecond);
                            else
                                result = ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTime(setupTimeParams), TTimeUnit.tuSecond);
                        }
                    }
                    else
                    {
                        ISetupTimeParams setupTimeParams = Operation.NewSetupTimeParams(Machine.Code, AvailableTime);
                        if (setupTimeParams != null)
                        {
                            setupTimeParams.SetupTimeType = tSetupTimeType;

                            if (forNextOperation)
                                result = ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTimeForNextOperation(setupTimeParams), TTimeUnit.tuSecond);
                            else
                                result = ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTime(setupTimeParams), TTimeUnit.tuSecond);
                        }
                    }

                }
                // Also 0 when the operation returns null parameters.
                return result;
            }
            catch (Exception e)
            {
                // The message is chosen by direction, this operation or the next one, and by setup
                // type, attached or detached. Only the text differs; the inner exception is the
                // same.
                if (!forNextOperation)
                {
                    if (tSetupTimeType == TSetupTimeType.sttAttachedJobTime)
                        throw new BaseAlgorithmException(Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanı için işe bağlı(attached) hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", e);
                    else
                        throw new BaseAlgorithmException(Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanı için işe bağlı olmayan(detached) hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", e);
                }
                else
                {
                    if (tSetupTimeType == TSetupTimeType.sttAttachedJobTime)
                        throw new BaseAlgorithmException(Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanından sonraki operasyonun için işe bağlı(attached) yeni hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", e);
                    else
                        throw new BaseAlgorithmException(Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanından sonraki operasyonun için işe bağlı olmayan(detached) yeni hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", e);
                }
                    
            }
        }

        /// <summary>
        /// For a first operation, done means all of the job's prerequirements are covered. For
        /// later operations it means the previous operation is already scheduled, and a missing
        /// previous operation counts as not done.
        /// </summary>
        public static bool PreRequrimentsDoneControl(this IOperation JobOperation)
        {

            IJob Job = null;
            bool result;
            try
            {
                // Eğer bu operasyon ilk operasyon ise ön ihtiyaçlarının durumuna bakalım

                if (JobOperation.IsFirstOperation())
                {
                    Job = JobOperation.GetJob();
                    result = PreRequrimentsDoneControl(Job.PreRequirementList);

                }
                else
                {
                    IOperation PreviousOpr = JobOperation.GetPrevOperation();
                    if (PreviousOpr != null)
                        result = PreviousOpr.IsScheduled;
                    else
                        result = false;
                }
            }
            catch (Exception e)
            {
                // Job is only set on the first-operation path, so the handler tries to fetch it
                // for the message. If that also fails, it throws a shorter message without the
                // order number.
                if (Job == null)
                {
                    try
                    {
                        Job = JobOperation.GetJob();
                    }
                    catch
                    {
                        throw new BaseAlgorithmException(JobOperation.Code + " kodlu operasyonuna ait ön ihtiyacının karşılanıp karşılanmadığının kontrolu işleminde hata", "PreRequrimentsDoneControl", e);
                    }

                }

                throw new BaseAlgorithmException(Job.ProductionOrder.Number + " nolu işemrinin " + JobOperation.Code + " kodlu operasyonuna ait ön ihtiyacının karşılanıp karşılanmadığının kontrolu işleminde hata", "PreRequrimentsDoneControl", e);
            }

            return result;

        }


        /// <summary>
        /// Returns false at the first prerequirement that is not covered and true when all are
        /// covered, including for an empty list. A null entry makes the property read throw, and
        /// the wrapper below reports it.
        /// </summary>
        public static bool PreRequrimentsDoneControl(this IPreRequirementList PreRequirementList)
        {
            try
            {
                for (int i = 0; i < PreRequirementList.PreRequirementCount; i++)
                {
                    IPreRequirement iPreRequirement = PreRequirementList.GetPreRequirement(i);
                    double requirementQuantity = iPreRequirement.RequirementQuantity;
                    // Checks each prerequirement with its full RequirementQuantity, an empty order
                    // number and order control 0, so reservations are looked up with those values.
                    if (!CheckPreRequirementDone(iPreRequirement, iPreRequirement.Product, requirementQuantity, "", 0))
                    {
                        return false;
                    }
                }

                // Hiç bir şarta takılmadıysa true dönecek
                return true;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Ön ihtiyaçların karşılanıp karşılanmadığının kontrolu işleminde hata", "PreRequrimentsDoneControl", e);
            }
        }

        /// <summary>
        /// True when the requirement is at most the reserved on-hand quantity, within the default
        /// tolerance.
        /// </summary>
        private static bool ReservedInventoryOnhandQuantityEnough(double RequirementQuantityOrg, IProduct Product, string OrderNo, int OrderControl)
        {
            return CompareValue(RequirementQuantityOrg, ReservedInventoryOnhandQuantity(Product, OrderNo, OrderControl)) < 1;
        }

        /// <summary>
        /// Bu Malzemede ayırtılmış HAM miktarını bul
        /// </summary>
        /// <param name="Product"></param>
        /// <param name="OrderNo"></param>
        /// <param name="OrderControl"></param>
        /// <returns></returns>
        private static double ReservedInventoryOnhandQuantity(IProduct Product, string OrderNo, int OrderControl)
        {
            // Delegates entirely to the product's on-hand information for the given order number
            // and control value.
            return Product.InventoryOnhandInfo.GetReservedInventoryOnhandQuantity(OrderNo, OrderControl);
        }

        /// <summary>
        /// Hammadenin maxlenmiş HAM miktarından fazla, mevcut HAM ile az olarak hangisi en azına göre değer bul
        /// 
        /// </summary>
        /// <param name="RequirementQuantityOrg"></param>
        /// <param name="PreRequirementItem"></param>
        /// <returns></returns>
        private static double UsableFreeInventoryOnhandQuantity(double pRequirementQuantityOrg, IPreRequirement PreRequirementItem, string pOrderNumber, int pOrderControl)
        {

            // Caps the part of the requirement not already met by reservations at the
            // prerequirement's UsableMaxInventoryOnhandQuantity, and never goes below zero. For
            // example, requirement 100, reserved 30 and usable max 50 give min(50, 70) = 50.
            return Math.Max(0, Math.Min(PreRequirementItem.UsableMaxInventoryOnhandQuantity, pRequirementQuantityOrg - ReservedInventoryOnhandQuantity(PreRequirementItem.Product, pOrderNumber, pOrderControl)));
        }

        /// <summary>
        /// Aday iş emri listesinden, verilen istenilen miktar kadar uygun olanını bul. CandidateJobList içindeki iş emri miktarları, aynı makinede arka arkaya çizelgelenmiş olanlar, minimum ve maksimum zamanları dikkate alarak miktarları toplanıp eklenir.
        /// Ama sırayla başkasına tüketilmiş miktarlar tüketileceğe güvenilmemesi için düşülür
        /// </summary>
        /// <param name="CandidateJobList"></param>
        /// <param name="RequirementQuantity"></param>
        private static void FindUsableCandidateJobList(ICandidateJobList CandidateJobList, ref double RequirementQuantity)
        {

            // Reduces RequirementQuantity in place by what scheduled candidate jobs can supply,
            // taking candidates in list order. For example, a requirement of 80 with candidates
            // offering 50 and 40 becomes 30 after the first candidate. Then 30 < 40, so it becomes
            // 0 and the loop stops.
            try
            {

                for (int i = 0; i < CandidateJobList.CandidateJobCount; i++)
                {
                    ICandidateJob CandidateJob = CandidateJobList.GetCandidateJob(i);
                    IJob cjob = CandidateJob.Job;
                    // Candidates whose job is not yet scheduled are skipped, because they have no
                    // schedule records to offer.
                    if (cjob.IsScheduled == true)
                    {

                        IOperationList opList = cjob.OperationList;
                        if (opList != null && opList.OperationCount > 0)
                        {

                            IOperation lastOp = opList.GetOperation(opList.OperationCount - 1);


                            // The lots come from the candidate's last operation with forPrevOpr
                            // false, so quantities already claimed by consumers are removed before
                            // counting.
                            List<CandidateUsageClass> lotlist = GetLotValueList(cjob, lastOp, CandidateJob.Job.Product, false, ELotValuePolicy.lvDisable);
                            
                            double valToBeReduced = 0;

                            if (lotlist.Count > 0)
                                {
                                    // What the candidate offers is the sum of its remaining lot
                                    // quantities; with no lots it offers nothing and the
                                    // requirement stays the same.
                                    valToBeReduced = lotlist.Sum(x => x.Quantity) ;
                                }


                            // Gereklilik miktarı ile eldeki candidate miktarını kıyasla. Candidate miktarı daha fazla ise ihtiyacı karşıla, değilse eldeki kadarını kullan
                            if (Utils.CompareValue(RequirementQuantity , valToBeReduced , cnsCompareEpsilonValue) < 0)
                            {
                                // Aldığı miktarı bütün havuzdan düş
                                RequirementQuantity = 0;
                                // Only reached when the remaining requirement is clearly below the
                                // offer. When they are equal within the tolerance, the else branch
                                // subtracts instead and leaves a value near zero.
                                break;
                            }
                            else
                            {
                                // Aday iş emrinde düşülecek olanı düş
                                RequirementQuantity = RequirementQuantity - valToBeReduced;

                            }

                        }

                    }



                    

                }

            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Aday iş emirlerinden kullanılabilir miktarın bulunması işleminde hata", "FindUsableCandidateJobList", e);
            }
        }

        /// <summary>
        /// Decides in stages whether a prerequirement is covered: reserved stock, then scheduled
        /// candidate jobs, then free stock. It returns true as soon as the remaining requirement
        /// reaches zero within the tolerance. For example, a need of 20 with 5 reserved leaves 15;
        /// candidates offering 10 leave 5; free stock of 8 with a usable limit of 15 takes min(15,
        /// 8) = 8, so the need ends at 0 and the result is true.
        /// </summary>
        private static bool CheckPreRequirementDone(this IPreRequirement preq, IProduct Product, double pProductionOperationQuantity, string pOrderNumber, int pOrderControl)
        {
            // 1. Miktar SFT miktarının 3 kat ise, 3*2 ihtiyaç var. 


            double requirementQuantityOrg = preq.GetPreRequirementQuantityForQuantity(pProductionOperationQuantity);

            // 2. Eldeki HAM miktarını düş.
            double requirementQuantity = requirementQuantityOrg;

            // When reservations alone cover the need, nothing else is checked.
            double reservedQuantity = ReservedInventoryOnhandQuantity(Product, pOrderNumber, pOrderControl);
            if (Utils.CompareValue(requirementQuantity, reservedQuantity) < 1)
            {
                return true;
            }

            // Reservations are subtracted only when clearly positive; a zero or negative reserve
            // leaves the requirement as it was.
            if (Utils.CompareValue(reservedQuantity, 0) == 1)
            {
                requirementQuantity = requirementQuantityOrg - reservedQuantity;
            }


            // 3. Bu Aday İş Emrini Dene
            FindUsableCandidateJobList(preq.CandidateJobList, ref requirementQuantity);
            // Candidate jobs were enough when the remaining requirement is zero or below within
            // the tolerance.
            if (Utils.CompareValue(requirementQuantity, 0,  cnsCompareEpsilonValue) < 1)
            {
                return true ;
            }



            if (Utils.CompareValue(requirementQuantity, 0,  cnsCompareEpsilonValue) < 1)
            {
                return true;
            }



            // 4. Rezerv İhtiyacının dolup dolmadığına bak

            double usableInQuantity = Product.InventoryOnhandInfo.GetRemainingFreeInventoryOnhandInfoQuantity(); // Candidateje tüketilenden okundu, Rezerv İhtiyaç, yarı mamul

            // Usable stock is worked out from the original requirement, not from what candidates
            // left, and is then limited by the product's remaining free stock.
            double usableQ = UsableFreeInventoryOnhandQuantity(requirementQuantityOrg, preq, pOrderNumber, pOrderControl);
            if (Utils.CompareValue(usableQ, 0) == 1 && Utils.CompareValue(usableInQuantity, 0) == 1)
            {

                // The smaller of the two limits is taken from the remaining requirement, which is
                // never taken below zero.
                double reservedQ = Math.Min(usableQ, usableInQuantity);

                requirementQuantity = Math.Max(0, requirementQuantity - reservedQ);
            }

 

            // Free stock covered the remaining requirement; anything left above the tolerance
            // means false.
            if (Utils.CompareValue(requirementQuantity, 0,  cnsCompareEpsilonValue) < 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies the jobs into a new List in index order, null entries included. Changes to the
        /// returned list do not affect the source list. The overloads below do the same for each of
        /// the other model list types.
        /// </summary>
        public static List<IJob> ToList(this IJobList pList)
        {

            List<IJob> result = new List<IJob>();

            for (int i = 0; i < pList.JobCount; i++)
            {
                result.Add(pList.GetJob(i));
            }
            return result;
        }
        public static List<IOperation> ToList(this IOperationList pList)
        {

            List<IOperation> result = new List<IOperation>();

            for (int i = 0; i < pList.OperationCount; i++)
            {
                result.Add(pList.GetOperation(i));
            }
            return result;
        }

        public static List<IMachine> ToList(this IMachineList pList)
        {

            List<IMachine> result = new List<IMachine>();

            for (int i = 0; i < pList.MachineCount; i++)
            {
                result.Add(pList.GetMachine(i));
            }
            return result;
        }
        /// <summary>
        /// Order follows the list's indices, not time; callers that need time order must sort the
        /// result.
        /// </summary>
        public static List<IJobScheduleInfo> ToList(this IJobScheduleInfoList pList)
        {

            List<IJobScheduleInfo> result = new List<IJobScheduleInfo>();

            for (int i = 0; i < pList.JobScheduleInfoCount; i++)
            {
                result.Add(pList.GetScheduleInfo(i));
            }
            return result;
        }

        public static List<IPreRequirement> ToList(this IPreRequirementList pList)
        {

            List<IPreRequirement> result = new List<IPreRequirement>();

            for (int i = 0; i < pList.PreRequirementCount; i++)
            {
                result.Add(pList.GetPreRequirement(i));
            }
            return result;
        }


        public static List<IProdResource> ToList(this IProdResourceList pList)
        {

            List<IProdResource> result = new List<IProdResource>();

            for (int i = 0; i < pList.ProdResourceCount; i++)
            {
                result.Add(pList.GetProdResource(i));
            }
            return result;
        }


        public static List<IProdResourcePair> ToList(this IProdResourcePairList pList)
        {

            List<IProdResourcePair> result = new List<IProdResourcePair>();

            for (int i = 0; i < pList.ProdResourcePairCount; i++)
            {
                result.Add(pList.GetProdResourcePair(i));
            }
            return result;
        }


        public static List<IProdResourceSet> ToList(this IProdResourceSetList pList)
        {

            List<IProdResourceSet> result = new List<IProdResourceSet>();

            for (int i = 0; i < pList.ProdResourceSetCount; i++)
            {
                result.Add(pList.GetProdResourceSet(i));
            }
            return result;
        }


        public static List<IProdResourceUsage> ToList(this IProdResourceUsageList pList)
        {

            List<IProdResourceUsage> result = new List<IProdResourceUsage>();

            for (int i = 0; i < pList.ProdResourceUsageCount; i++)
            {
                result.Add(pList.GetProdResourceUsage(i));
            }
            return result;
        }

        /// <summary>
        /// Returns the machine codes as plain strings, in the order the list holds them.
        /// </summary>
        public static List<string> ToList(this IScheduledMachineCodeList pList)
        {

            List<string> result = new List<string>();

            for (int i = 0; i < pList.ScheduledMachineCodeCount; i++)
            {
                result.Add(pList.GetScheduledMachineCode(i));
            }
            return result;
        }


        public static List<ICandidateJob> ToList(this ICandidateJobList pList)
        {

            List<ICandidateJob> result = new List<ICandidateJob>();

            for (int i = 0; i < pList.CandidateJobCount; i++)
            {
                result.Add(pList.GetCandidateJob(i));
            }
            return result;
        }

        public static List<IUsedCandidateJob> ToList(this IUsedCandidateJobList pList)
        {

            List<IUsedCandidateJob> result = new List<IUsedCandidateJob>();

            for (int i = 0; i < pList.UsedCadidateJobCount; i++)
            {
                result.Add(pList.GetUsedCandidateJob(i));
            }
            return result;
        }

        public static List<ICandidateDocument> ToList(this ICandidateDocumentList pList)
        {

            List<ICandidateDocument> result = new List<ICandidateDocument>();

            for (int i = 0; i < pList.CandidateDocumentCount; i++)
            {
                result.Add(pList.GetCandidateDocument(i));
            }
            return result;
        }

        public static List<IUsedCandidateDocument> ToList(this IUsedCandidateDocumentList pList)
        {

            List<IUsedCandidateDocument> result = new List<IUsedCandidateDocument>();

            for (int i = 0; i < pList.UsedCandidateDocumentCount; i++)
            {
                result.Add(pList.GetUsedCandidateDocument(i));
            }
            return result;
        }

        public static List<IConsumingJob> ToList(this IConsumingJobList pList)
        {

            List<IConsumingJob> result = new List<IConsumingJob>();

            for (int i = 0; i < pList.ConsumingJobCount; i++)
            {
                result.Add(pList.GetConsumingJob(i));
            }
            return result;
        }

        public static List<IConsumingOperation> ToList(this IConsumingOperationList pList)
        {

            List<IConsumingOperation> result = new List<IConsumingOperation>();

            for (int i = 0; i < pList.ConsumingOperationCount; i++)
            {
                result.Add(pList.GetConsumingOperation(i));
            }
            return result;
        }


        public static List<IUsedCandidateOperation> ToList(this IUsedCandidateOperationList pList)
        {

            List<IUsedCandidateOperation> result = new List<IUsedCandidateOperation>();

            for (int i = 0; i < pList.UsedCandidateOperationCount; i++)
            {
                result.Add(pList.GetUsedCandidateOperation(i));
            }
            return result;
        }


        public static List<IEditedOperation> ToList(this IEditedOperationList pList)
        {

            List<IEditedOperation> result = new List<IEditedOperation>();

            for (int i = 0; i < pList.EditedOperationCount; i++)
            {
                result.Add(pList.GetEditedOperation(i));
            }
            return result;
        }


        public static List<IScheduleOption> ToList(this IScheduleOptionList pList)
        {

            List<IScheduleOption> result = new List<IScheduleOption>();

            for (int i = 0; i < pList.ScheduleOptionCount; i++)
            {
                result.Add(pList.GetScheduleOption(i));
            }
            return result;
        }

        public static List<IScheduleOptionValue> ToList(this IScheduleOptionValueList pList)
        {

            List<IScheduleOptionValue> result = new List<IScheduleOptionValue>();

            for (int i = 0; i < pList.ScheduleOptionValueCount; i++)
            {
                result.Add(pList.GetScheduleOptionValue(i));
            }
            return result;
        }

        /// <summary>
        /// True when at least one record is a UAK record with UakContinues set, on any machine.
        /// </summary>
        public static bool HasUakContinuesJobScheduleInfo(this IJobScheduleInfoList pJobScheduleInfoList)
        {
            return pJobScheduleInfoList.GetUakContinuesJobScheduleInfo() != null;
        }

        /// <summary>
        /// A null schedule list counts as having no such record instead of throwing.
        /// </summary>
        public static bool HasUakContinuesJobScheduleInfo(this IOperation pJobOperation)
        {
            IJobScheduleInfoList jsilist = pJobOperation.ScheduleInfoList;
            return jsilist != null && jsilist.HasUakContinuesJobScheduleInfo();
        }

        public static bool HasUakContinuesJobScheduleInfoOnMachine(this IJobScheduleInfoList pJobScheduleInfoList, string pMachineCode)
        {
            return pJobScheduleInfoList.GetUakContinuesJobScheduleInfoOnMachine(pMachineCode) != null;
        }

        public static bool HasUakContinuesJobScheduleInfoOnMachine(this IOperation pJobOperation, string pMachineCode)
        {
            IJobScheduleInfoList jsilist = pJobOperation.ScheduleInfoList;
            return jsilist != null && jsilist.HasUakContinuesJobScheduleInfoOnMachine(pMachineCode);
        }

        /// <summary>
        /// Searches from the end, so when several records qualify the one with the highest index is
        /// returned. Null entries are skipped, and null is returned when none match.
        /// </summary>
        public static IJobScheduleInfo GetUakContinuesJobScheduleInfo(this IJobScheduleInfoList pJobScheduleInfoList)
        {
            for (int i = pJobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
            {
                IJobScheduleInfo jsi = pJobScheduleInfoList.GetScheduleInfo(i);
                if (jsi != null && jsi.IsUAKRecord && jsi.UakContinues)
                {
                    return jsi;
                }
            }
            return null;
        }

        public static IJobScheduleInfo GetUakContinuesJobScheduleInfo(this IOperation pJobOperation)
        {
            IJobScheduleInfoList jsilist = pJobOperation.ScheduleInfoList;
            if (jsilist != null)
            {
                return jsilist.GetUakContinuesJobScheduleInfo();
            }
            return null;
        }

        /// <summary>
        /// Same backward search, with the extra condition that the record's MachineCode equals
        /// pMachineCode.
        /// </summary>
        public static IJobScheduleInfo GetUakContinuesJobScheduleInfoOnMachine(this IJobScheduleInfoList pJobScheduleInfoList, string pMachineCode)
        {
            for (int i = pJobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
            {
                IJobScheduleInfo jsi = pJobScheduleInfoList.GetScheduleInfo(i);
                if (jsi != null && jsi.IsUAKRecord && jsi.UakContinues && jsi.MachineCode == pMachineCode)
                {
                    return jsi;
                }
            }
            return null;
        }

        public static IJobScheduleInfo GetUakContinuesJobScheduleInfoOnMachine(this IOperation pJobOperation, string pMachineCode)
        {
            IJobScheduleInfoList jsilist = pJobOperation.ScheduleInfoList;
            if (jsilist != null)
            {
                return jsilist.GetUakContinuesJobScheduleInfoOnMachine(pMachineCode);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the operation has no machine list; otherwise whatever GetMachineByCode
        /// finds, which may also be null.
        /// </summary>
        public static IMachine GetOperationMachine(this IOperation pJobOperation, string pMachineCode)
        {
            IMachineList machineList = pJobOperation.MachineList;
            if (machineList != null)
            {
                return machineList.GetMachineByCode(pMachineCode);
            }
            return null;
        }

        /// <summary>
        /// Goes through every pair of every resource set and returns the SetNo of the pair that
        /// needs the fewest resources. It returns -1 when there are no sets or no pairs. A later
        /// pair only replaces the current minimum when it is smaller by more than the tolerance, so
        /// the earliest set wins a tie.
        /// </summary>
        public static int GetMinProdResourceRequirementProdResourceSetNo(this IOperation pOperation)
        {
            double minProdResourceRequiredCount = Double.MaxValue;
            int minProdResourceSetNo = -1;

            IProdResourceSetList prodResourceSetList = pOperation.ProdResourceSetList;
            for (int j = 0; j < prodResourceSetList.ProdResourceSetCount; j++)
            {
                IProdResourceSet prodResourceSet = prodResourceSetList.GetProdResourceSet(j);
                if (prodResourceSet != null)
                {
                    IProdResourcePairList prodResourcePairList = prodResourceSet.ProdResourcePairList;
                    if (prodResourcePairList != null)
                    {
                        for (int k = 0; k < prodResourcePairList.ProdResourcePairCount; k++)
                        {
                            IProdResourcePair prodResourcePair = prodResourcePairList.GetProdResourcePair(k);


                            // For example, pairs needing 3 in set 1, 2 in set 2 and 2 in set 3
                            // give set 2.
                            if (CompareValue(minProdResourceRequiredCount, prodResourcePair.RequiredProdResourceCount) == 1)
                            {
                                minProdResourceRequiredCount = prodResourcePair.RequiredProdResourceCount;
                                minProdResourceSetNo = prodResourceSet.SetNo;
                            }
                        }
                    }
                }
            }

            return minProdResourceSetNo;
        }



        /// <summary>
        /// Registers a combo-box option, then adds one value per key and title pair, with the key
        /// as both value and name. Values are added after the option exists because they are
        /// attached to the option fetched back by name. A null option list throws a
        /// BaseAlgorithmException wrapping a NullReferenceException rather than failing inside the
        /// try.
        /// </summary>
        public static void AddComboBoxToScheduleOptionList(this IScheduleOptionList ScheduleOptionList, string name, string title, string defaultValue, List<KeyValuePair<String, String>> ValueAndTitles, bool AddEmpty = false)
        {
            if (ScheduleOptionList != null)
            {
                try
                {
                    ScheduleOptionList.AddScheduleOption(name, title, defaultValue, TValueType.vtComboBox);

                    IScheduleOption scheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                    if (scheduleOption != null)
                    {
                        if (AddEmpty)
                        {
                            // The optional empty choice is added before the real values, so it
                            // appears first.
                            scheduleOption.ScheduleOptionValueList.AddScheduleOptionValue("NONE", "", "NONE");
                        }

                        foreach (KeyValuePair<String, String> vt in ValueAndTitles)
                        {
                            scheduleOption.ScheduleOptionValueList.AddScheduleOptionValue(vt.Key, vt.Value, vt.Key);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new ScheduleOptionAddGetException("'" + name + "' değeri için " + "AddComboBoxToScheduleOptionList" + " işleminde hata bulunmuştur", e);
                }
            }
            else
                throw new BaseAlgorithmException( "ScheduleOptionList nesnesine erişilemiyor", "AddComboBoxToScheduleOptionList",new NullReferenceException("ScheduleOptionList"));
            
        }

        /// <summary>
        /// Booleans are stored as the strings "E" and "H". GetOptionValue's boolean overload reads
        /// "E" back as true.
        /// </summary>
        public static void AddCheckBoxToScheduleOptionList(this IScheduleOptionList ScheduleOptionList, string name, string title, bool defaultValue)
        {
            try
            {
                ScheduleOptionList.AddScheduleOption(name, title, (defaultValue == true ? "E" : "H"), TValueType.vtCheckBox);
            }
            catch (Exception e)
            {
                throw new ScheduleOptionAddGetException(name, e);
            }
        }

        /// <summary>
        /// Same as the combo box but without an empty choice, and the default is passed as the
        /// selected key. GetOptionValue later returns the first value's Name for this option type.
        /// </summary>
        public static void AddRadioGrupToScheduleOptionList(this IScheduleOptionList ScheduleOptionList, string name, string title, List<KeyValuePair<String, String>> ValueAndTitles, string defaultSelected )
        {
            try
            {
                ScheduleOptionList.AddScheduleOption(name, title, defaultSelected, TValueType.vtRadioButton);

                IScheduleOption scheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                if (scheduleOption != null)
                {
                    foreach (KeyValuePair<String, String> vt in ValueAndTitles)
                    {
                        scheduleOption.ScheduleOptionValueList.AddScheduleOptionValue(vt.Key, vt.Value, vt.Key);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ScheduleOptionAddGetException(name , e);
            }
        }

        /// <summary>
        /// The caller supplies the value type, so one method covers every text-like option.
        /// </summary>
        public static void AddTextEditToScheduleOptionList(this IScheduleOptionList ScheduleOptionList, TValueType valueType, string name, string title, string defaultValue)
        {
            try
            {
                ScheduleOptionList.AddScheduleOption(name, title, defaultValue, valueType);
            }
            catch (Exception e)
            {
                throw new ScheduleOptionAddGetException(name, e);
            }
        }



        /// <summary>
        ///  Scheduler ekranında erişilen, ScheduleOption t'iplerine göre değer çevirimi fonksiyonları
        /// </summary>
        /// <param name="OptionName"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public static string GetOptionValue(this IScheduleOptionList ScheduleOptionList, string OptionName, string Default)
        {
            // Only the first value of an option is read. A missing option, a missing or empty
            // value list, or a null first value all return Default.
            IScheduleOption aScheduleOption = ScheduleOptionList.GetScheduleOptionByName(OptionName);
            if (aScheduleOption != null)
            {
                IScheduleOptionValueList aScheduleOptionValueList = aScheduleOption.ScheduleOptionValueList;
                if (aScheduleOptionValueList != null && aScheduleOptionValueList.ScheduleOptionValueCount > 0)
                {
                    IScheduleOptionValue aScheduleOptionValue = aScheduleOption.ScheduleOptionValueList.GetScheduleOptionValue(0);
                    if (aScheduleOptionValue != null)
                    {
                        // Radio button tipinde name özelliği seçili dğeri tutmakta.
                        // Daha sonra tekrar seçenekleri doldurduğumuzda boş olacağı için ( DB'ye boş yolluyordu )
                        // value değerlerine name atıyoruz
                        if (aScheduleOption.ValueType == TValueType.vtRadioButton)
                        {
                            return aScheduleOptionValue.Name;
                        }
                        else
                        {
                            return aScheduleOptionValue.Value;
                        }
                    }

                    return Default;
                }
                else
                {
                    return Default;
                }

            }
            else
            {
                return Default;
            }
        }

        /// <summary>
        /// The default becomes "E" or "H" before the lookup, and the result is true only when the
        /// stored text is exactly "E". Any other text reads as false.
        /// </summary>
        public static bool GetOptionValue(this IScheduleOptionList ScheduleOptionList, string OptionName, bool Default)
        {

            return (GetOptionValue(ScheduleOptionList, OptionName, Default ? "E" : "H") == "E");
        }

        /// <summary>
        /// The default is turned into text and passed down, so a missing option gives back the
        /// default's text, which is then parsed again.
        /// </summary>
        public static double GetOptionValue(this IScheduleOptionList ScheduleOptionList, string OptionName, double Default)
        {
            double result = Default;
            Double.TryParse(GetOptionValue(ScheduleOptionList, OptionName, Default.ToString()), out result);
            return result;
        }
        /// <summary>
        /// Same lookup-then-parse pattern as the double overload, using integer parsing.
        /// </summary>
        public static int GetOptionValue(this IScheduleOptionList ScheduleOptionList, string OptionName, int Default)
        {
            int result = Default;
            Int32.TryParse(GetOptionValue(ScheduleOptionList, OptionName, Default.ToString()), out result);
            return result;
        }

        /// <summary>
        /// Same pattern for dates, passing Default.ToString() as the fallback text.
        /// </summary>
        public static DateTime GetOptionValue(this IScheduleOptionList ScheduleOptionList, string OptionName, DateTime Default)
        {
            DateTime result = Default;
            DateTime.TryParse(GetOptionValue(ScheduleOptionList, OptionName, Default.ToString()), out result);
            return result;
        }



        #region getLotValue
        /// <summary>
        /// Lists the lots an operation's scheduled output can supply, each with machine, time span
        /// and quantity. With lot control, output is split per machine type into lots of the
        /// transfer size. Without it, there is one item per machine or one for the whole operation.
        /// Operation-level UAK quantity is appended, lots are sorted by start, and quantities
        /// already recorded as consumed are removed unless forPrevOpr is true.
        /// </summary>
        public static List<CandidateUsageClass> GetLotValueList(IJob activeJob, IOperation activeJobOperation, IProduct activeProduct, bool forPrevOpr, ELotValuePolicy pLotValuePolicy)
        {
            List<CandidateUsageClass> resultList;

            // Lot control is on for the enable and auto policies.
            if (canLotSizeControl(pLotValuePolicy))
            {
                resultList = new List<CandidateUsageClass>();
                CandidateUsageClass item;
                List<string> unknownMachineCodes = new List<string>();

                // Each machine the operation is scheduled on is handled separately. Codes with no
                // matching machine are collected and turned into whole-span items afterwards.
                IScheduledMachineCodeList scheduledMachineCodeList = activeJobOperation.GetScheduledMachineCodeList();
                if (scheduledMachineCodeList != null && scheduledMachineCodeList.ScheduledMachineCodeCount > 0)
                {
                    IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
                    for (int machInd = 0; machInd < scheduledMachineCodeList.ScheduledMachineCodeCount; machInd++)
                    {
                        string machineCode = scheduledMachineCodeList.GetScheduledMachineCode(machInd);

                        IMachine machineInfo = activeJobOperation.MachineList.GetMachineByCode(machineCode);

                        // Computed before the null check, so an unknown code calls
                        // GetScheduledQuantityOnMachine with a null machine and is filtered by
                        // code only.
                        double availableQuantityOfCandidateJob = list.GetScheduledQuantityOnMachine(machineInfo, machineCode);

                        if (machineInfo != null)
                        {
                            // The lot size depends on the machine: its own transfer quantity, or a
                            // size derived from the operation quantity under the auto policy.
                            double QuantityToNextOperationAsQuUnit1 = GetQuantityToNextOperationAsQuUnit1(activeJob, activeJobOperation, machineInfo, pLotValuePolicy);

                            switch (machineInfo.Type)
                            {
                                
                                // Single processors, manual assembly and unlisted types share the
                                // single-machine splitter. Multiple processors go to the same
                                // splitter through a wrapper. Ovens and boilers use batch
                                // grouping, continuous ovens and assembly lines use cycle-time
                                // splitting, and subcontractors always give one whole-span item.
                                case TMachineType.mtSingleProcessor:
                                   

                                    resultList.AddRange(GetLotValueListForSingleMachine(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                                    break;

                                case TMachineType.mtMultipleProcessor:
                                    resultList.AddRange(GetLotValueListForMultipleProcessorMachine(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                                    break;

                                case TMachineType.mtOven:
                                    resultList.AddRange(GetLotValueListForOven(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                                    break;
                                case TMachineType.mtContinuousOven:
                                case TMachineType.mtAssemblyLine:
                                    resultList.AddRange(GetLotValueListForContinuousOven(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                                    break;
                                // Finite and infinite subcontractors both produce one item from
                                // the machine's first record to its last, with all of the
                                // machine's non-UAK quantity.
                                case TMachineType.mtSubcontractor:

                                    if (!machineInfo.InfinityCapacity)
                                    {
                                        resultList.AddRange(GetLotValueListForNotInfinitySubcontractor(activeJob, activeJobOperation, machineInfo, availableQuantityOfCandidateJob));
                                    }
                                    else
                                    {
                                        resultList.AddRange(GetLotValueListForInfinitySubcontractor(activeJob, activeJobOperation, machineInfo, availableQuantityOfCandidateJob));
                                    }

                                    break;
                                case TMachineType.mtManuelAssembly:
                                    resultList.AddRange(GetLotValueListForSingleMachine(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                                    break;

                                case TMachineType.mtBoiler:
                                    resultList.AddRange(GetLotValueListForBoiler(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                                    break;
                                default:
                                    resultList.AddRange(GetLotValueListForSingleMachine(activeJob, activeJobOperation, machineInfo, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1));

                            
                                    break;
                            }                            
                        }
                        else
                        {
                            // Kept unique so each unknown code yields at most one item.
                            if (!unknownMachineCodes.Contains(machineCode))
                            {
                                unknownMachineCodes.Add(machineCode);
                            }
                        }
                    }

                    // Each unknown code becomes one item from its earliest-starting record to its
                    // latest-ending record. That needs both records and a positive quantity.
                    if (list != null)
                    {
                        foreach (string machineCode in unknownMachineCodes)
                        {
                            IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfoOnMachine(machineCode);
                            IJobScheduleInfo lastScheduleInfo = list.GetLastScheduleInfoOnMachine(machineCode);
                            double quantity = list.GetScheduledQuantityOnMachine(null, machineCode);

                            if (scheduleInfo != null && lastScheduleInfo != null && Utils.CompareValue(quantity, 0) == 1)
                            {
                                item = new CandidateUsageClass(activeJob, activeJobOperation, lastScheduleInfo.MachineCode, lastScheduleInfo.UsingProcessorCount);
                                item.StartDate = scheduleInfo.StartDate;
                                item.EndDate = lastScheduleInfo.EndDate;
                                item.Quantity = quantity;

                                resultList.Add(item);

                            }
                        }
                    }
                }
                else
                {
                    // With no scheduled machine codes, one item covers the whole list: the
                    // earliest start, the latest end, and the total non-UAK quantity. The loop
                    // only repeats this lookup and stops at the first success, so at most one item
                    // is added.
                    IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
                    if (list != null)
                    {
                        for (int i = 0; i < list.JobScheduleInfoCount; i++)
                        {

                            IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfo();
                            IJobScheduleInfo lastScheduleInfo = list.GetLastScheduleInfo();
                            double quantity = list.GetScheduledQuantity();

                            if (scheduleInfo != null && lastScheduleInfo != null && Utils.CompareValue(quantity, 0) == 1)
                            {
                                item = new CandidateUsageClass(activeJob, activeJobOperation, lastScheduleInfo.MachineCode, lastScheduleInfo.UsingProcessorCount);
                                item.StartDate = scheduleInfo.StartDate;
                                item.EndDate = lastScheduleInfo.EndDate;
                                item.Quantity = quantity;

                                resultList.Add(item);
                                break;

                            }
                        }
                    }

                }

                AddUakUsableQuantityAsCandidateItems(resultList, activeJob, activeJobOperation);
            }
            else
            {
                // Without lot control, each machine gets one whole-span item built from its
                // machine-based record list.
                resultList = new List<CandidateUsageClass>();
                CandidateUsageClass item;

                bool bSucceed = true;

                IScheduledMachineCodeList scheduledMachineCodeList = activeJobOperation.GetScheduledMachineCodeList();
                if (scheduledMachineCodeList != null && scheduledMachineCodeList.ScheduledMachineCodeCount > 0)
                {
                    for (int machInd = 0; machInd < scheduledMachineCodeList.ScheduledMachineCodeCount; machInd++)
                    {
                        string machineCode = scheduledMachineCodeList.GetScheduledMachineCode(machInd);
                        

                        IMachine machineInfo = activeJobOperation.MachineList.GetMachineByCode(machineCode);
                        if (machineInfo != null)
                        {
                            // The per-machine list comes from the operation; the first and last
                            // records are then looked up on it, filtered to the same code.
                            IJobScheduleInfoList list = activeJobOperation.GetMachineBasedScheduleInfoList(machineCode);
                            if (list != null)
                            {
                                IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfoOnMachine(machineCode);
                                IJobScheduleInfo lastScheduleInfo = list.GetLastScheduleInfoOnMachine(machineCode);
                                double quantity = list.GetScheduledQuantityOnMachine(machineInfo, machineCode);

                                if (list != null && Utils.CompareValue(quantity, 0) == 1)
                                {
                                    item = new CandidateUsageClass(activeJob, activeJobOperation, machineCode, scheduleInfo.UsingProcessorCount);
                                    item.StartDate = scheduleInfo.StartDate;
                                    item.EndDate = lastScheduleInfo.EndDate;
                                    item.Quantity = quantity;

                                    resultList.Add(item);

                                }
                            }

                        }
                        else
                        {
                            // A single unknown machine code discards every per-machine item and
                            // switches to the whole-operation item below.
                            bSucceed = false;
                            resultList.Clear();
                            break;
                        }

                    }
                }
                else
                {
                    bSucceed = false;

                }

                // Reached when there were no scheduled machine codes or an unknown code was met.
                // It builds one item over the whole list, as in the lot-control branch.
                if (!bSucceed)
                {
                    IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
                    if (list != null)
                    {
                        for (int i = 0; i < list.JobScheduleInfoCount; i++)
                        {

                            IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfo();
                            IJobScheduleInfo lastScheduleInfo = list.GetLastScheduleInfo();
                            double quantity = list.GetScheduledQuantity();

                            if (scheduleInfo != null && lastScheduleInfo != null && Utils.CompareValue(quantity, 0) == 1)
                            {
                                item = new CandidateUsageClass(activeJob, activeJobOperation, lastScheduleInfo.MachineCode, lastScheduleInfo.UsingProcessorCount);
                                item.StartDate = scheduleInfo.StartDate;
                                item.EndDate = lastScheduleInfo.EndDate;
                                item.Quantity = quantity;

                                resultList.Add(item);
                                break;

                            }
                        }
                    }

                }

                // UAK quantity is added on both paths, before sorting, so it takes part in
                // ordering and consumption reduction.
                AddUakUsableQuantityAsCandidateItems(resultList, activeJob, activeJobOperation);
            }

            if (resultList.Count > 0)
            {
                // Sorting by start puts the lots in time order, which the ReduceConsuming walk
                // below works through, consuming from the earliest lots first.
                resultList = resultList.OrderBy(x => x.StartDate).ToList();
            }

            // With forPrevOpr false, lots already claimed through the job's ConsumingJobList are
            // removed or reduced.
            ReduceConsuming(resultList, activeJob, forPrevOpr);

            return resultList;
        }

        #region GetLotValueListForMultipleProcessorMachine
        /// <summary>
        /// Multiple-processor machines are split exactly like single machines.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForMultipleProcessorMachine(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, IProduct activeProduct, double availableQuantityOfCandidateJob, double QuantityToNextOperationAsQuUnit1)
        {
            return GetLotValueListForSingleMachine(activeJob, activeJobOperation, activeJobOperationMachine, activeProduct, availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1);
        }
        #endregion
        #region GetLotValueListForOven
        /// <summary>
        /// Groups the oven's schedule records into lots whose quantities reach the lot size. A
        /// record is never split, so a lot can hold more than the lot size. Records that
        /// FindRelatedJsiForOven marks as followers of another record are not counted separately;
        /// they only extend that record's end time.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForOven(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, IProduct activeProduct, double availableQuantityOfCandidateJob, double QuantityToNextOperationAsQuUnit1)
        {
            List<CandidateUsageClass> lotValueList = new List<CandidateUsageClass>();

            double nextOpeOperationQuantity = 0;

            CandidateUsageClass item;

            IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
            if (list != null)
            {

                // Splitting is only done when the lot size is positive and the available quantity
                // exceeds it. Otherwise the else-if below makes one item when anything is
                // available.
                if (Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0) == 1 && Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1) == 1)
                {
                    // The run time for one unit is the threshold FindRelatedJsiForOven uses to
                    // decide which short records belong together.
                    double unitRunTimeAsMilliseconds = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, activeJobOperationMachine, activeProduct, 1);


                    if (Utils.CompareValue(unitRunTimeAsMilliseconds, 0) == 1)
                    {
                        // The keys are anchor record indices, and each value lists the indices of
                        // later records treated as part of that anchor.
                        Dictionary <int, List<int> > relatedJsiList = FindRelatedJsiForOven(list, activeJobOperation, activeJobOperationMachine, unitRunTimeAsMilliseconds);

                        List<int> targetSiIndex = new List<int>();
                        for (int jsiIndex = 0; jsiIndex < list.JobScheduleInfoCount; jsiIndex++)
                        {
                            var targetSiIndexInfo = list.GetScheduleInfo(jsiIndex);
                            if (targetSiIndexInfo != null &&
                                targetSiIndexInfo.MachineCode == activeJobOperationMachine.Code &&
                                targetSiIndexInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule &&
                                !targetSiIndexInfo.IsUAKRecord)
                            {
                                // A record already listed as a follower is left out, so its
                                // quantity is not counted twice.
                                if (!relatedJsiList.Values.Any(x => x.Contains(jsiIndex)))
                                    targetSiIndex.Add(jsiIndex);
                            }
                        }
                        // The indices were collected in ascending order already; the sort keeps
                        // that order explicit.
                        targetSiIndex = targetSiIndex.OrderBy(x => x).ToList();

                        nextOpeOperationQuantity = 0;
                        DateTime temporaryStartTime = DateTime.MinValue;
                        for (int targetIndex = 0; targetIndex < targetSiIndex.Count; targetIndex++)
                        {
                            var infoIndex = targetSiIndex.ElementAt(targetIndex);
                            IJobScheduleInfo info = list.GetScheduleInfo(infoIndex);

                            if (info != null)
                            {
                                // A running total of zero marks the start of a new lot, which
                                // takes the current record's start time.
                                if (Utils.CompareValue(nextOpeOperationQuantity, 0) == 0)
                                    temporaryStartTime = info.StartDate;

                                nextOpeOperationQuantity += info.OperationQuantity;
                                // A lot closes when the total reaches the lot size, or at the last
                                // target record with anything left. For example, lot size 100 and
                                // records of 60, 50 and 30 give lots of 110 and 30.
                                if (Utils.CompareValue(nextOpeOperationQuantity, QuantityToNextOperationAsQuUnit1) > -1 || (targetIndex == targetSiIndex.Count - 1 && Utils.CompareValue(nextOpeOperationQuantity, 0) == 1))
                                {
                                    item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, info.UsingProcessorCount);
                                    item.StartDate = temporaryStartTime;
                                    // When the closing record is an anchor, the lot ends at its
                                    // last follower's end rather than at the anchor's own end.
                                    if (relatedJsiList.ContainsKey(infoIndex))
                                    {
                                        var slist = relatedJsiList[infoIndex];
                                        if (slist.Count > 0)
                                        {
                                            info = list.GetScheduleInfo(slist.Last());
                                        }
                                    }
                                    item.EndDate = info.EndDate;
                                    // Also updated here, although the next lot takes its start
                                    // time from its own first record.
                                    temporaryStartTime = item.EndDate;
                                    item.Quantity = nextOpeOperationQuantity;

                                    lotValueList.Add(item);
                                    nextOpeOperationQuantity = 0;

                                }
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır", "GetLotValueListForSingleMachine");
                }
                else if (Utils.CompareValue(availableQuantityOfCandidateJob, 0) == 1)
                {
                    // Without splitting, one item runs from the first sitSchedule record's start
                    // to the operation's CompletionTime and carries the whole available quantity.
                    for (int i = 0; i < list.JobScheduleInfoCount; i++)
                    {

                        var scheduleInfo = list.GetScheduleInfo(i);
                        if (scheduleInfo != null && scheduleInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                        {
                            item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, scheduleInfo.UsingProcessorCount);
                            item.StartDate = scheduleInfo.StartDate;
                            item.EndDate = activeJobOperation.CompletionTime;
                            item.Quantity = availableQuantityOfCandidateJob;
                            lotValueList.Add(item);
                            break;
                        }
                    }
                }
            }

            return lotValueList;
        }
        #endregion

        #region GetLotValueListForBoiler
        /// <summary>
        /// Same batch grouping as the oven version, applied to boilers, with the same follower
        /// handling and fallback item.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForBoiler(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, IProduct activeProduct, double availableQuantityOfCandidateJob, double QuantityToNextOperationAsQuUnit1)
        {
            List<CandidateUsageClass> lotValueList = new List<CandidateUsageClass>();

            double nextOpeOperationQuantity = 0;

            CandidateUsageClass item;

            IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
            if (list != null)
            {

                if (Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0) == 1 && Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1) == 1)
                {
                    double unitRunTimeAsMilliseconds = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, activeJobOperationMachine, activeProduct, 1);


                    if (Utils.CompareValue(unitRunTimeAsMilliseconds, 0) == 1)
                    {
                        Dictionary<int, List<int>> relatedJsiList = FindRelatedJsiForOven(list, activeJobOperation, activeJobOperationMachine, unitRunTimeAsMilliseconds);

                        List<int> targetSiIndex = new List<int>();
                        for (int jsiIndex = 0; jsiIndex < list.JobScheduleInfoCount; jsiIndex++)
                        {
                            var targetSiIndexInfo = list.GetScheduleInfo(jsiIndex);
                            if (targetSiIndexInfo != null &&
                                targetSiIndexInfo.MachineCode == activeJobOperationMachine.Code &&
                                targetSiIndexInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule &&
                                !targetSiIndexInfo.IsUAKRecord)
                            {
                                if (!relatedJsiList.Values.Any(x => x.Contains(jsiIndex)))
                                    targetSiIndex.Add(jsiIndex);
                            }
                        }
                        targetSiIndex = targetSiIndex.OrderBy(x => x).ToList();

                        nextOpeOperationQuantity = 0;
                        DateTime temporaryStartTime = DateTime.MinValue;
                        for (int targetIndex = 0; targetIndex < targetSiIndex.Count; targetIndex++)
                        {
                            var infoIndex = targetSiIndex.ElementAt(targetIndex);
                            IJobScheduleInfo info = list.GetScheduleInfo(infoIndex);

                            if (info != null)
                            {
                                if (Utils.CompareValue(nextOpeOperationQuantity, 0) == 0)
                                    temporaryStartTime = info.StartDate;

                                nextOpeOperationQuantity += info.OperationQuantity;
                                if (Utils.CompareValue(nextOpeOperationQuantity, QuantityToNextOperationAsQuUnit1) > -1 || (targetIndex == targetSiIndex.Count - 1 && Utils.CompareValue(nextOpeOperationQuantity, 0) == 1))
                                {
                                    item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, info.UsingProcessorCount);
                                    item.StartDate = temporaryStartTime;
                                    if (relatedJsiList.ContainsKey(infoIndex))
                                    {
                                        var slist = relatedJsiList[infoIndex];
                                        if (slist.Count > 0)
                                        {
                                            info = list.GetScheduleInfo(slist.Last());
                                        }
                                    }
                                    item.EndDate = info.EndDate;
                                    temporaryStartTime = item.EndDate;
                                    item.Quantity = nextOpeOperationQuantity;

                                    lotValueList.Add(item);
                                    nextOpeOperationQuantity = 0;

                                }
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır", "GetLotValueListForSingleMachine");
                }
                else if (Utils.CompareValue(availableQuantityOfCandidateJob, 0) == 1)
                {
                    for (int i = 0; i < list.JobScheduleInfoCount; i++)
                    {

                        var scheduleInfo = list.GetScheduleInfo(i);
                        if (scheduleInfo != null && scheduleInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                        {
                            item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, scheduleInfo.UsingProcessorCount);
                            item.StartDate = scheduleInfo.StartDate;
                            item.EndDate = activeJobOperation.CompletionTime;
                            item.Quantity = availableQuantityOfCandidateJob;
                            lotValueList.Add(item);
                            break;
                        }
                    }
                }
            }

            return lotValueList;
        }
        #endregion
        #region CJU Search Method
        /// <summary>
        /// Finds the first lot on the same machine with exactly the same start time whose quantity
        /// the consumer covers fully, within the tolerance. For example, a consumer of 100 matches
        /// a lot of 100 or of 80 starting at the same moment, but not one of 120.
        /// </summary>
        private static CandidateUsageClass FindExactConsumedLot(List<CandidateUsageClass> cjuListResult, IConsumingJob consumingJob)
        {
            return cjuListResult.FirstOrDefault(lvalue => consumingJob.MachineCode == lvalue.MachineCode && DateTime.Compare(consumingJob.StartDate, lvalue.StartDate) == 0 && Utils.CompareValue(consumingJob.Quantitiy, lvalue.Quantity) >= 0);
        }



        /// <summary>
        /// Finds short records that together make up one unit's run time. Each anchor record
        /// lasting at most the unit run time collects later records of the same quantity that start
        /// at or after the previous one's end. Collection stops once their combined duration
        /// reaches the unit run time. For example, with a 60-minute unit time, a 40-minute record
        /// followed by a 20-minute record of equal quantity becomes an anchor with one follower.
        /// </summary>
        private static Dictionary<int, List<int>> FindRelatedJsiForOven(IJobScheduleInfoList activeJsiList, IOperation operation, IMachine activeJobOperationMachine, double unitRunTimeAsMilliseconds)
        {
            try
            {
                Dictionary<int, List<int>> relatedJsiList = new Dictionary<int, List<int>>();

                List<int> findedSi = new List<int>();// peşpeşe aynı operasyondan var mı

                double totalScheduledQuantity = 0;

                int index = 0;
                double scheduledQuantity = activeJsiList.GetScheduledQuantity();
                // The walk stops once the quantities counted on this machine reach the total
                // non-UAK quantity of the list, or at the end of the list.
                while (totalScheduledQuantity < scheduledQuantity && index < activeJsiList.JobScheduleInfoCount)
                {
                    var tmp = activeJsiList.GetScheduleInfo(index);

                    if (tmp != null && tmp.MachineCode == activeJobOperationMachine.Code && tmp.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                    {
                        totalScheduledQuantity += tmp.OperationQuantity;
                        double runTime = (tmp.EndDate - tmp.StartDate).TotalMilliseconds;
                        // Only a record no longer than one unit's run time can start a group;
                        // longer records are counted but never grouped.
                        if (runTime <= unitRunTimeAsMilliseconds)//birim calisma zamanindan daha kisa bir surede biten is parcasi olma ihtimali olan durum
                        {
                            var lastFindedSiEndingTime = tmp.EndDate;
                            for (int internalIndex = index + 1; internalIndex < activeJsiList.JobScheduleInfoCount; internalIndex++)
                            {
                                var internalSi = activeJsiList.GetScheduleInfo(internalIndex);
                                if (internalSi != null)
                                {
                                    double internalSiruntime = (internalSi.EndDate - internalSi.StartDate).TotalMilliseconds;
                                    // A candidate must match the anchor's quantity within the
                                    // tolerance, start no earlier than the last collected end, and
                                    // keep the combined duration within the unit run time.
                                    if (Utils.CompareValue(tmp.OperationQuantity, internalSi.OperationQuantity) == 0 && internalSi.StartDate >= lastFindedSiEndingTime && runTime + internalSiruntime <= unitRunTimeAsMilliseconds)
                                    {

                                        runTime += internalSiruntime;
                                        lastFindedSiEndingTime = internalSi.EndDate;
                                        findedSi.Add(internalIndex);
                                        if (relatedJsiList.Keys.Contains(index))
                                        {
                                            relatedJsiList[index].Add(internalIndex);
                                        }
                                        else
                                        {
                                            List<int> tlist = new List<int>();
                                            tlist.Add(internalIndex);
                                            relatedJsiList.Add(index, tlist);
                                        }

                                    }
                                    // Stops collecting once the combined duration equals the unit
                                    // run time within the tolerance.
                                    if (Utils.CompareValue(runTime, unitRunTimeAsMilliseconds) == 0)
                                        break;
                                }
                            }

                        }
                    }
                    index++;
                    // Skips indices already taken as followers, so they can never start a group of
                    // their own.
                    for (; (findedSi.Contains(index)) && index < activeJsiList.JobScheduleInfoCount; index++) ;
                }

                return relatedJsiList;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Fırın tipli makinede çizelgelenmiş ilişkili iş parçacıklarının bulunması sırasında hata", "FindRelatedJsiForOven", e);
            }
        }
        #endregion
        #region GetLotValueListForContinuousOven
        /// <summary>
        /// Splits a continuous oven's or assembly line's output into lots of the transfer size,
        /// timing each lot end from the cycle time. Only the very first lot on the machine also
        /// pays the start-up RunTime. A remainder lot is emitted when the last list entry is
        /// processed.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForContinuousOven(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, IProduct activeProduct, double availableQuantityOfCandidateJob, double QuantityToNextOperationAsQuUnit1)
        {
            List<CandidateUsageClass> lotValueList = new List<CandidateUsageClass>();

            bool isFirstLotOnMachine = true;
            bool isFirstLotOfRecord = true;

            double CycleTime;
            double RunTime;

            double nextOpeOperationQuantity = 0;

            CandidateUsageClass item;

            IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
            if (list != null)
            {

                // Same entry condition as the oven version; both times must be positive or an
                // exception is thrown.
                if (Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0) == 1 && Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1) == 1)
                {


                    CycleTime = Utils.ConvertTimeToMilliSecond(activeJobOperationMachine.CycleTime, activeJobOperationMachine.CycleTimeUnit);
                    RunTime = Utils.ConvertTimeToMilliSecond(activeJobOperationMachine.RunTime, activeJobOperationMachine.RunTimeUnit);
                    if (Utils.CompareValue(RunTime, 0) == 1 && Utils.CompareValue(CycleTime, 0) == 1)
                    {
                        //bu method suanki operasyonun makinesinde planlanan bütün list.GetScheduleInfo ları içeriyor. aday isemrini bu isemrinden alacagımız için bu list scheduledjobascendingquantity değil sadece zaman sırasında her bir geçiş anını ele alıyor.
                        IJobScheduleInfo firstJobScheduleInfo = list.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                        // With no record on this machine, nothing is produced.
                        if (firstJobScheduleInfo != null)
                        {
                            DateTime currentStartTime = firstJobScheduleInfo.StartDate;

                            for (int ind = 0; ind < list.JobScheduleInfoCount; ind++)
                            {
                                isFirstLotOfRecord = true;
                                IJobScheduleInfo tmp = list.GetScheduleInfo(ind);
                                if (tmp != null && tmp.MachineCode == activeJobOperationMachine.Code && tmp.ScheduleInfoType == TScheduleInfoType.sitSchedule && !tmp.IsUAKRecord)
                                {
                                    // A running total of zero means the next lot starts at this
                                    // record's start time.
                                    if (Utils.CompareValue(nextOpeOperationQuantity, 0) == 0)
                                        currentStartTime = tmp.StartDate;

                                    if (activeJobOperationMachine.Code != tmp.MachineCode)
                                    {


                                        var otherMachineInfo = activeJobOperation.MachineList.GetMachineByCode(tmp.MachineCode);
                                        if (otherMachineInfo != null)
                                        {
                                            RunTime = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, otherMachineInfo, activeProduct, 1);
                                            CycleTime = Utils.ConvertTimeToMilliSecond(otherMachineInfo.CycleTime, otherMachineInfo.CycleTimeUnit);
                                        }
                                        else
                                            RunTime = GetUnitRunTimeWithOutMachine(activeJobOperation);



                                        if (Utils.CompareValue(RunTime, 0) < 1 || Utils.CompareValue(CycleTime, 0) < 1)
                                        {
                                            throw new BaseAlgorithmException("Operasyonun birim üretim süresive ya çevrim süresi 0 olarak hesaplanmıştır", "GetLotValueListForContinuousOven");
                                        }
                                    }


                                    // tmpNextOpeOperationQuantity is the carry left over from
                                    // earlier records; it shifts where in this record the first
                                    // lot ends.
                                    var tmpNextOpeOperationQuantity = nextOpeOperationQuantity;
                                    nextOpeOperationQuantity += tmp.OperationQuantity;

                                    // Emits as many full lots as the running total allows; each
                                    // lot removes one lot size from it.
                                    while (Utils.CompareValue(nextOpeOperationQuantity, QuantityToNextOperationAsQuUnit1) > -1)
                                    {
                                        item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, tmp.UsingProcessorCount);
                                        item.StartDate = currentStartTime;

                                        // isFirstLotOnMachine starts true and is cleared after the
                                        // first lot, so the RunTime start-up only ever applies to
                                        // the very first lot on this machine.
                                        if (isFirstLotOnMachine == true)
                                        {
                                            if (isFirstLotOfRecord == true)
                                            {
                                                if (tmpNextOpeOperationQuantity >= 1)
                                                {
                                                    // With a carry of at least one unit, the lot ends
                                                    // after producing the units still missing. For
                                                    // example, a lot size of 10 and a carry of 4 with a
                                                    // 1-minute cycle end 10 - 3 - 1 = 6 minutes after
                                                    // this record starts.
                                                    item.EndDate = tmp.StartDate.AddMilliseconds(CycleTime * (QuantityToNextOperationAsQuUnit1 - (tmpNextOpeOperationQuantity - 1) - 1));
                                                }
                                                else
                                                {
                                                    // With no carry, the first unit needs RunTime and
                                                    // the rest one cycle each. For example, a lot size
                                                    // of 10, a 1-minute cycle and a 30-minute run time
                                                    // end 9 + 30 = 39 minutes after the record starts,
                                                    // matching the run-time formula for continuous
                                                    // ovens.
                                                    item.EndDate = tmp.StartDate.AddMilliseconds(((CycleTime * (QuantityToNextOperationAsQuUnit1 - 1)) + (RunTime * (1 - tmpNextOpeOperationQuantity))));
                                                }
                                                isFirstLotOfRecord = false;
                                            }
                                            else
                                                item.EndDate = tmp.StartDate.AddMilliseconds(CycleTime * (QuantityToNextOperationAsQuUnit1 - tmpNextOpeOperationQuantity));

                                            isFirstLotOnMachine = false;

                                        }
                                        else
                                        {
                                            // After the first lot, each lot ends exactly lot size
                                            // times cycle time after its start.
                                            item.EndDate = item.StartDate.AddMilliseconds(CycleTime * (QuantityToNextOperationAsQuUnit1));
                                        }

                                        currentStartTime = item.EndDate;
                                        item.Quantity = QuantityToNextOperationAsQuUnit1;

                                        lotValueList.Add(item);
                                        nextOpeOperationQuantity -= QuantityToNextOperationAsQuUnit1;
                                    }

                                    // The remainder lot is only produced when the current record
                                    // is the last entry of the whole list.
                                    if (ind == list.JobScheduleInfoCount - 1 && Utils.CompareValue(nextOpeOperationQuantity, 0) == 1)
                                    {
                                        item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, tmp.UsingProcessorCount);
                                        item.StartDate = currentStartTime;

                                        // When the remainder covers the whole record, the end is
                                        // measured from the record's start; otherwise it is
                                        // measured from the lot's start.
                                        if (Utils.CompareValue(nextOpeOperationQuantity, tmp.OperationQuantity) > -1)
                                            item.EndDate = tmp.StartDate.AddMilliseconds(CycleTime * tmp.OperationQuantity);
                                        else
                                            item.EndDate = item.StartDate.AddMilliseconds(CycleTime * (nextOpeOperationQuantity));

                                        currentStartTime = item.EndDate;
                                        item.Quantity = nextOpeOperationQuantity;
                                        lotValueList.Add(item);
                                        nextOpeOperationQuantity = 0;
                                    }
                                }
                            }
                        }
                    }
                    else
                        throw new BaseAlgorithmException("Operasyonun birim üretim süresive ya çevrim süresi 0 olarak hesaplanmıştır", "GetLotValueListForContinuousOven");
                    
                }
                else if (Utils.CompareValue(availableQuantityOfCandidateJob, 0) == 1)
                {
                    // Fallback item from the first sitSchedule record to the operation's
                    // CompletionTime with the whole available quantity.
                    for (int i = 0; i < list.JobScheduleInfoCount; i++)
                    {

                        var scheduleInfo = list.GetScheduleInfo(i);
                        if (scheduleInfo != null && scheduleInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                        {
                            item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, scheduleInfo.UsingProcessorCount);
                            item.StartDate = scheduleInfo.StartDate;
                            item.EndDate = activeJobOperation.CompletionTime;
                            item.Quantity = availableQuantityOfCandidateJob;
                            lotValueList.Add(item);
                            break;
                        }
                    }
                }
            }

            return lotValueList;

        }
        #endregion
        #region GetLotValueListForNotInfinitySubcontractor
        /// <summary>
        /// A finite subcontractor's output is one item from its earliest-starting to its
        /// latest-ending record on this machine, with the machine's non-UAK quantity. Nothing is
        /// returned when no quantity is available.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForNotInfinitySubcontractor(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, double availableQuantityOfCandidateJob)
        {


            List<CandidateUsageClass> lotValueList = new List<CandidateUsageClass>();

            CandidateUsageClass item;
            IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
            if (list != null)
            {
                if (Utils.CompareValue(availableQuantityOfCandidateJob, 0) == 1)
                {
                    IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    IJobScheduleInfo lastScheduleInfo = list.GetLastScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    double quantity = list.GetScheduledQuantityOnMachine(activeJobOperationMachine, activeJobOperationMachine.Code);

                    if (scheduleInfo != null && lastScheduleInfo != null && Utils.CompareValue(quantity, 0) == 1)
                    {
                        item = new CandidateUsageClass(activeJob, activeJobOperation, lastScheduleInfo.MachineCode, lastScheduleInfo.UsingProcessorCount);
                        item.StartDate = scheduleInfo.StartDate;
                        item.EndDate = lastScheduleInfo.EndDate;
                        item.Quantity = quantity;

                        lotValueList.Add(item);

                    }
                }
            }
            return lotValueList;


        }
        #endregion

        #region GetLotValueListForInfinitySubcontractor
        /// <summary>
        /// Same single whole-span item as the finite subcontractor; lot size is not used.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForInfinitySubcontractor(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, double availableQuantityOfCandidateJob)
        {


            List<CandidateUsageClass> lotValueList = new List<CandidateUsageClass>();

            CandidateUsageClass item;
            IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
            if (list != null)
            {
                if (Utils.CompareValue(availableQuantityOfCandidateJob, 0) == 1)
                {
                    IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    IJobScheduleInfo lastScheduleInfo = list.GetLastScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    double quantity = list.GetScheduledQuantityOnMachine(activeJobOperationMachine, activeJobOperationMachine.Code);

                    if (scheduleInfo != null && lastScheduleInfo != null && Utils.CompareValue(quantity, 0) == 1)
                    {
                        item = new CandidateUsageClass(activeJob, activeJobOperation, lastScheduleInfo.MachineCode, lastScheduleInfo.UsingProcessorCount);
                        item.StartDate = scheduleInfo.StartDate;
                        item.EndDate = lastScheduleInfo.EndDate;
                        item.Quantity = quantity;

                        lotValueList.Add(item);

                    }
                }
            }
            return lotValueList;


        }
        #endregion
        #region GetLotValueListForSingleMachine
        /// <summary>
        /// Splits a single machine's output into lots of the transfer size, assuming a constant run
        /// time per unit. Records are taken from the operation's machine-based list and filtered to
        /// sitSchedule, non-UAK records on this machine. Lots carry over from one record to the
        /// next, and a remainder lot is made at the last list entry.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForSingleMachine(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, IProduct activeProduct, double availableQuantityOfCandidateJob, double QuantityToNextOperationAsQuUnit1)
        {
            try
            {
                List<CandidateUsageClass> lotValueList = new List<CandidateUsageClass>();

                bool isFirstLotOfRecord;

                double nextOpeOperationQuantity = 0;

                CandidateUsageClass item;

                // Unlike the oven and continuous-oven splitters, this reads the list the operation
                // keeps for the one machine code.
                IJobScheduleInfoList list = activeJobOperation.GetMachineBasedScheduleInfoList(activeJobOperationMachine.Code);

                if (list != null)
                {
                    // Splitting is only done when the lot size is positive and the available
                    // quantity exceeds it; otherwise one whole-span item is built below.
                    if (Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0) == 1 && Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1) == 1)
                    {
                        double unitRunTimeAsMilliseconds = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, activeJobOperationMachine, activeProduct, 1);

                        if (Utils.CompareValue(unitRunTimeAsMilliseconds, 0) == 1)
                        {
                            IJobScheduleInfo scheduleInfo = list.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);

                            if (scheduleInfo != null)
                            {
                                // Initial lot start; replaced by the first matching record's
                                // start, since the running total is zero then.
                                DateTime temporaryStartTime = scheduleInfo.StartDate;

                                for (int i = 0; i < list.JobScheduleInfoCount; i++)
                                {
                                    isFirstLotOfRecord = true;
                                    IJobScheduleInfo tmp = list.GetScheduleInfo(i);
                                    if (tmp != null && tmp.MachineCode == activeJobOperationMachine.Code && tmp.ScheduleInfoType == TScheduleInfoType.sitSchedule && !tmp.IsUAKRecord)
                                    {

                                        // A new lot begins at the current record whenever the
                                        // running total is zero.
                                        if (Utils.CompareValue(nextOpeOperationQuantity, 0) == 0)
                                            temporaryStartTime = tmp.StartDate;

                                        if (activeJobOperationMachine.Code != tmp.MachineCode)
                                        {


                                            var otherMachineInfo = activeJobOperation.MachineList.GetMachineByCode(tmp.MachineCode);
                                            if (otherMachineInfo != null)
                                            {
                                                unitRunTimeAsMilliseconds = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, otherMachineInfo, activeProduct, 1);
                                            }
                                            else
                                                unitRunTimeAsMilliseconds = GetUnitRunTimeWithOutMachine(activeJobOperation);



                                            if (Utils.CompareValue(unitRunTimeAsMilliseconds, 0) < 1)
                                            {
                                                throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır", "GetLotValueListForSingleMachine");
                                            }
                                        }


                                        // The carry from earlier records decides how much of the
                                        // first lot in this record is still missing.
                                        var tmpNextOpeOperationQuantity = nextOpeOperationQuantity;
                                        nextOpeOperationQuantity += tmp.OperationQuantity;
                                        while (Utils.CompareValue(nextOpeOperationQuantity, QuantityToNextOperationAsQuUnit1) > -1)
                                        {
                                            item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, tmp.UsingProcessorCount);
                                            item.StartDate = temporaryStartTime;
                                            if (isFirstLotOfRecord == true)
                                            {
                                                // The first lot in a record ends once the missing
                                                // units are produced. For example, with 2 minutes
                                                // per unit, a lot size of 10 and a carry of 6, it
                                                // ends 8 minutes after this record starts. Its start
                                                // stays at the earlier record where the lot began.
                                                item.EndDate = tmp.StartDate.AddMilliseconds(unitRunTimeAsMilliseconds * (QuantityToNextOperationAsQuUnit1 - tmpNextOpeOperationQuantity));
                                                isFirstLotOfRecord = false;
                                            }
                                            else
                                                item.EndDate = item.StartDate.AddMilliseconds(unitRunTimeAsMilliseconds * (QuantityToNextOperationAsQuUnit1));

                                            temporaryStartTime = item.EndDate;
                                            item.Quantity = QuantityToNextOperationAsQuUnit1;

                                            lotValueList.Add(item);
                                            nextOpeOperationQuantity -= QuantityToNextOperationAsQuUnit1;
                                        }

                                        // Emits what remains as a smaller lot, but only when this
                                        // record is the last entry of the list.
                                        if (i == list.JobScheduleInfoCount - 1 && Utils.CompareValue(nextOpeOperationQuantity, 0) == 1)
                                        {
                                            item = new CandidateUsageClass(activeJob, activeJobOperation, activeJobOperationMachine.Code, tmp.UsingProcessorCount);
                                            item.StartDate = temporaryStartTime;

                                            // If the remainder is at least the record's quantity,
                                            // it is timed from the record's start for the record's
                                            // quantity; otherwise from the lot's start for the
                                            // remainder.
                                            if (Utils.CompareValue(nextOpeOperationQuantity, tmp.OperationQuantity) > -1)
                                                item.EndDate = tmp.StartDate.AddMilliseconds(unitRunTimeAsMilliseconds * tmp.OperationQuantity);
                                            else
                                                item.EndDate = item.StartDate.AddMilliseconds(unitRunTimeAsMilliseconds * (nextOpeOperationQuantity));

                                            temporaryStartTime = item.EndDate;
                                            item.Quantity = nextOpeOperationQuantity;
                                            lotValueList.Add(item);
                                            nextOpeOperationQuantity = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else
                            throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır", "GetLotValueListForSingleMachine");
                    }
                    else if (Utils.CompareValue(availableQuantityOfCandidateJob, 0) == 1)
                    {
                        // Without splitting, one item covers the machine's earliest start to
                        // latest end and carries the whole available quantity.
                        var scheduleInfo = list.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                        var lastScheduleInfo = list.GetLastScheduleInfoOnMachine(activeJobOperationMachine.Code);

                        
                        if (scheduleInfo != null && lastScheduleInfo != null)
                        {
                            item = new CandidateUsageClass(activeJob, activeJobOperation, lastScheduleInfo.MachineCode, lastScheduleInfo.UsingProcessorCount);
                            item.StartDate = scheduleInfo.StartDate;
                            item.EndDate = lastScheduleInfo.EndDate;
                            item.Quantity = availableQuantityOfCandidateJob;
                            lotValueList.Add(item);
                        }
                    }
                }

                return lotValueList;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Normal(Single processor) makinede çizelgelenmiş işin geçiş anlarının bulunması sırasında hata", "GetLotValueListForSingleMachine", e);
            }
        }
        #endregion


        /// <summary>
        /// When the operation offers UAK quantity, one extra item is added covering the span of all
        /// its UAK sitSchedule records. Its quantity is the operation's
        /// UakUsableQuantityAsCandidate, not the sum of those records.
        /// </summary>
        private static void AddUakUsableQuantityAsCandidateItems(List<CandidateUsageClass> cjuList, IJob activeJob, IOperation activeJobOperation)
        {
            if (Utils.CompareValue(activeJobOperation.UakUsableQuantityAsCandidate, 0) == 1)
            {
                IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
                if (list != null)
                {
                    CandidateUsageClass item = null;
                    for (int i = 0; i < list.JobScheduleInfoCount; i++)
                    {
                        IJobScheduleInfo scheduleInfo = list.GetScheduleInfo(i);
                        if (scheduleInfo != null && scheduleInfo.ScheduleInfoType == TScheduleInfoType.sitSchedule && scheduleInfo.IsUAKRecord)
                        {
                            if (item == null)
                            {
                                item = new CandidateUsageClass(activeJob, activeJobOperation, scheduleInfo.MachineCode, scheduleInfo.UsingProcessorCount);
                                item.StartDate = scheduleInfo.StartDate;
                                item.EndDate = scheduleInfo.EndDate;
                                // Set once from the operation, not summed per record. Later UAK
                                // records only widen the time span.
                                item.Quantity = activeJobOperation.UakUsableQuantityAsCandidate;
                                cjuList.Add(item);
                            }
                            else
                            {
                                // Widens the item to the earliest start and latest end of the UAK records.
                                item.StartDate = item.StartDate > scheduleInfo.StartDate ? scheduleInfo.StartDate : item.StartDate;
                                item.EndDate = item.EndDate < scheduleInfo.EndDate ? scheduleInfo.EndDate : item.EndDate;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Takes quantities already recorded as consumed from the job off the lot list, working
        /// through the job's ConsumingJobList in order. An exact match removes one lot. Otherwise
        /// lots on the same machine are used up in list order until the consumed quantity is
        /// covered. Nothing happens when forPrevOpr is true.
        /// </summary>
        private static void ReduceConsuming(List<CandidateUsageClass> cjuListResult, IJob activeJob, bool forPrevOpr)
        {
            #region Reduce Consumings
            try
            {
                // A missing or empty consumer list leaves the lots as they are.
                if (forPrevOpr == false && activeJob.ConsumingJobList != null && activeJob.ConsumingJobList.ConsumingJobCount > 0)
                {
                    for (int i = 0; i < activeJob.ConsumingJobList.ConsumingJobCount; i++)
                    {
                        IConsumingJob consumingJob = activeJob.ConsumingJobList.GetConsumingJob(i);
                        if (consumingJob != null)
                        {
                            // eğer tam satıri bulduysa usablequantitylistten çıkartma ve döngüyü durdur.
                            CandidateUsageClass lvalueRemoved = FindExactConsumedLot(cjuListResult, consumingJob);
                            // An exact match removes that one lot, and that consumer is done.
                            if (lvalueRemoved != null)
                            {
                                cjuListResult.Remove(lvalueRemoved);
                            }
                            else
                            {
                                //her seferinde bir usablecandidatte yok ise bir satır kaydıyordu düzeltilmesi için aşağıdaki kod yazıldı
                                int index = 0;
                                // Without an exact match, lots on the consumer's machine are used
                                // up in order. For example, a consumption of 150 against lots of
                                // 100 and 100 removes the first lot and cuts the second to 50.
                                double remainConsumingquantity = consumingJob.Quantitiy;
                                while (index < cjuListResult.Count)
                                {
                                    lvalueRemoved = cjuListResult[index];
                                    if (consumingJob.MachineCode == lvalueRemoved.MachineCode)
                                    {
                                        if (Utils.CompareValue(remainConsumingquantity, lvalueRemoved.Quantity) >= 0)
                                        {
                                            remainConsumingquantity -= lvalueRemoved.Quantity;
                                            cjuListResult.Remove(lvalueRemoved);
                                            // Removing shifts later lots down by one; the
                                            // decrement cancels the increment below, so the next
                                            // lot is not skipped.
                                            index--;
                                        }
                                        else
                                        {
                                            // A lot larger than what remains is reduced rather
                                            // than removed, and the consumer is then fully
                                            // covered.
                                            lvalueRemoved.Quantity = lvalueRemoved.Quantity - remainConsumingquantity;
                                            remainConsumingquantity = 0;
                                        }

                                    }

                                    index++;
                                    // Stops as soon as the consumer's quantity is covered within
                                    // the tolerance, leaving later lots untouched.
                                    if (Utils.CompareValue(remainConsumingquantity, 0) <= 0)
                                    {
                                        break;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(activeJob.ProductionOrder.Number + " işemri numaralı işemrinin son operasyonunun kullanılmayan işemri parcacıklarının bulunması işleminde hata", "ReduceConsuming", e);
            }
            #endregion
        }

        /// <summary>
        /// Both the enable and auto policies turn on lot splitting; any other policy value turns it
        /// off.
        /// </summary>
        public static bool canLotSizeControl( ELotValuePolicy LotValuePolicy) {

            return (LotValuePolicy == ELotValuePolicy.lvEnable || LotValuePolicy == ELotValuePolicy.lvAuto);
        }

        public static bool canLotSizeControlAuto( ELotValuePolicy LotValuePolicy)
        {

            return (LotValuePolicy == ELotValuePolicy.lvAuto);
        }

        /// <summary>
        /// Automatic sizing applies only under the auto policy and only when the machine's
        /// QuantityToNextOperation is -1.
        /// </summary>
        public static bool GetAutoLotSizeCalculate(IMachine machine, ELotValuePolicy LotValuePolicy)
        {
            return canLotSizeControlAuto(LotValuePolicy) && machine.QuantityToNextOperation == -1;
        }

        /// <summary>
        /// Aday İş Emri ve Aday Doküman Ortak kullandığı için burada yapıldı
        /// </summary>
        /// <param name="activeJob"></param>
        /// <param name="activeJobOperation"></param>
        /// <param name="activeJobOperationMachine"></param>
        /// <param name="LotValuePolicy"></param>
        /// <returns></returns>
        public static double GetQuantityToNextOperationAsQuUnit1(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine, ELotValuePolicy LotValuePolicy)
        {
            
            // With automatic sizing, the lot size comes from the size of the operation quantity;
            // otherwise it is the machine's configured transfer quantity.
            if (GetAutoLotSizeCalculate(activeJobOperationMachine, LotValuePolicy) == true)
            {
                

                // Below 10 gives 1, below 100 gives 10, below 1000 and below 10000 give 100, below
                // 100000 gives 500, and anything larger gives 1000. For example, an operation of
                // 2500 units gets lots of 100.
                if (activeJobOperation.OperationQuantity < 10)
                {
                    return 1;
                }
                else if (activeJobOperation.OperationQuantity < 100)
                {
                    return 10;
                }
                else if (activeJobOperation.OperationQuantity < 1000)
                {
                    return 100;
                }
                else if (activeJobOperation.OperationQuantity < 10000)
                {
                    return 100;
                }
                else if (activeJobOperation.OperationQuantity < 100000)
                {
                    return 500;
                }
                else
                {
                    return 1000;
                }

            }
            else
            {
                // The machine's transfer quantity is converted into the product's first quantity
                // unit, so unit-conversion errors surface here as BaseAlgorithmException.
                return Utils.ConvertQuUnitToQuUnit1(activeJob.Product, activeJobOperationMachine.QuantityToNextOperation, activeJobOperationMachine.QuantityToNextOperationUnit);
            }
        }


 

        #endregion
    }
}
