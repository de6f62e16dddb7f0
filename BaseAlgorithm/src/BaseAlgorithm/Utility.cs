using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>
    /// The algorithm options every machine reads (set from the option screen before a run), timing
    /// hooks, and the look-ups that need more than one machine's state.
    /// </summary>
    public static class Utility
    {
        public const double MSecsPerSec = 1000;
        // Decimals a slot quantity is rounded to (0 to 15).
        public static int floatingPointDecimal = 4;
        // Priority read from the work order / the sales order / the plan records: the due-date
        // rules then compare Clc_DeliveryDate.
        public static bool IsemrindenOncelikOkunsun = false;
        public static bool SiparistenOncelikOkunsun = false;
        public static bool PlanKayitlarindanOncelikOkunsun = false;
        // "Kaynaklar Dikkate Alınsın": candidates are built with production resources.
        public static bool ProdResourceControl = false;
        public static EProdResourcePolicy ProdResourcePolicy = EProdResourcePolicy.H;
        public static EJobSplittingPolicy JobSplittingPolicy = EJobSplittingPolicy.jsDisable;

        // Timing hooks around Machine's steps. Every caller passes false (no trace), so nothing is
        // measured.
        public static void ProfilerStart(string pName, bool pTrace) { }

        public static void ProfilerStop(string pName) { }

        /// <summary>
        /// The first departure of a finite subcontractor at or after pStartDate that falls in a
        /// free period, searched over five weeks. Departures are weekly (day 1 is Monday). Without
        /// one, the machine starts like any other: at the next free period, or at pStartDate.
        /// </summary>
        public static DateTime GetNextDepartureDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pStartDate)
        {
            try
            {
                ISubcontractorLogisticList lDepartures = pMachine.GetDepatureSubcontractorLogisticList();
                if (lDepartures != null && lDepartures.SubcontractorLogisticCount > 0)
                {
                    for (int lDay = 0; lDay < 35; lDay++)
                    {
                        DateTime lDate = pStartDate.Date.AddDays(lDay);
                        int lDayOfWeek = ((int)lDate.DayOfWeek + 6) % 7 + 1;
                        DateTime? lFound = null;
                        for (int i = 0; i < lDepartures.SubcontractorLogisticCount; i++)
                        {
                            ISubcontractorLogistic lDeparture = lDepartures.GetSubcontractorLogistic(i);
                            if (lDeparture == null || lDeparture.DayOfWeek != lDayOfWeek)
                                continue;
                            DateTime lTime = lDate + lDeparture.Time;
                            if (lTime >= pStartDate && IsFree(pAvailableTimeList, lTime) && (lFound == null || lTime < lFound.Value))
                                lFound = lTime;
                        }
                        if (lFound != null)
                            return lFound.Value;
                    }
                }
                IAvailableTime lNext = pAvailableTimeList != null ? pAvailableTimeList.GetNextAvailableTimeAfterTime(pStartDate) : null;
                return lNext != null ? lNext.StartTime : pStartDate;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pMachine.Code + " fason makinesinin " + pStartDate.ToString() + " zamanından sonraki ilk sevk zamanının bulunmasında hata", "GetNextDepartureDateOfSubContractor", ex);
            }
        }

        private static bool IsFree(IAvailableTimeList pAvailableTimeList, DateTime pTime)
        {
            if (pAvailableTimeList == null)
                return true;
            IAvailableTime lFree = pAvailableTimeList.GetNextAvailableTimeAfterTime(pTime);
            return lFree != null && lFree.StartTime == pTime;
        }

        #region Scheduled jobs of a machine
        // The Machine objects that scheduled something, by their host machine, so that the static
        // checks below can see a machine's scheduled candidates.
        private static readonly ConditionalWeakTable<IMachine, Machine> fScheduledMachines = new ConditionalWeakTable<IMachine, Machine>();

        internal static void RegisterScheduledMachine(Machine pMachine)
        {
            fScheduledMachines.Remove(pMachine.SampleMachine);
            fScheduledMachines.Add(pMachine.SampleMachine, pMachine);
        }

        private static List<OperationProdResourceMachineInfo> ScheduledItems(IMachine pMachine, OperationProdResourceMachineInfo pExclude)
        {
            Machine lMachine;
            if (pMachine == null || !fScheduledMachines.TryGetValue(pMachine, out lMachine))
                return new List<OperationProdResourceMachineInfo>();
            return lMachine.ScheduledOperationProdResourceMachineInfos.Where(x => x != pExclude && x.CompletionTime > x.StartTime).ToList();
        }

        /// <summary>
        /// True when pStartTime lies inside a job scheduled on the machine (its start included, its
        /// end not); pNextStartTime then becomes that job's end.
        /// </summary>
        public static bool IsItInScheduledJob(IMachine pMachine, OperationProdResourceMachineInfo pExclude, DateTime pStartTime, DateTime pEndTime, ref DateTime pNextStartTime)
        {
            OperationProdResourceMachineInfo lJob = ScheduledItems(pMachine, pExclude)
                .Where(x => x.StartTime <= pStartTime && pStartTime < x.CompletionTime).OrderByDescending(x => x.CompletionTime).FirstOrDefault();
            if (lJob == null)
                return false;
            pNextStartTime = lJob.CompletionTime;
            return true;
        }

        /// <summary>
        /// True when a job scheduled on the machine starts after pStartTime and before pEndTime;
        /// pNextStartTime then becomes the end of the first such job.
        /// </summary>
        public static bool AnyScheduledJobBeetwenDatetimes(IMachine pMachine, OperationProdResourceMachineInfo pExclude, DateTime pStartTime, DateTime pEndTime, ref DateTime pNextStartTime)
        {
            OperationProdResourceMachineInfo lJob = ScheduledItems(pMachine, pExclude)
                .Where(x => pStartTime < x.StartTime && x.StartTime < pEndTime).OrderBy(x => x.StartTime).FirstOrDefault();
            if (lJob == null)
                return false;
            pNextStartTime = lJob.CompletionTime;
            return true;
        }
        #endregion
    }
}
