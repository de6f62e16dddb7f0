/*
 * Machine wraps one IMachine for the scheduler. It keeps the candidate operation-machine-resource
 * entries that may run on the machine, the entries already scheduled on it, the fixed entries, and
 * the time from which the machine is next free. AddOperationProdResourceMachineInfoList builds
 * candidates: it picks a start time and, when production-resource control applies, expands the
 * resource sets through PrepareCombinations, DistinctOfCombination and
 * findAllProdResourceCartesians into one entry per usable resource mix. Each write to
 * availableTime pushes the new time into every candidate's MinStartTimeForMachineAvailablity. On
 * boiler machines that time is first moved to a matching window from BoilerStartEndDateList, which
 * AddBoilerStartEndDatesList and RemoveBoilerStartEndDatesList keep up to date as entries are
 * scheduled and unscheduled. Many methods run inside Utility profiler start/stop pairs and rethrow
 * failures as BaseAlgorithmException with machine, order or operation context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;
using DMInputParser;


namespace BaseAlgorithm
{
    /// <summary>
    /// Each instance is bound to the IMachine given to its constructor, and that machine's Type
    /// (boiler, subcontractor, manual assembly) picks the special paths below. All list fields are
    /// created in the constructor, so a Machine is usable as soon as it is built.
    /// </summary>
    public class Machine
    {
        //Bu makinede planlanabilecek olan is operasyonlari
        public List<OperationProdResourceMachineInfo> OperationProdResourceMachineInfos;
        /// <summary>
        /// Entries are appended here, in call order, by
        /// ScheduleOperationProdResourceMachineInfoItem, and
        /// GetScheduledOperationProdResourceMachineInfoAt searches them in that order.
        /// </summary>
        public List<OperationProdResourceMachineInfo> ScheduledOperationProdResourceMachineInfos;
        /// <summary>
        /// A fixed entry is added here and also to OperationProdResourceMachineInfos, so every
        /// fixed entry built by this class sits in both lists.
        /// </summary>
        public List<OperationProdResourceMachineInfo> FixOperationProdResourceMachineInfos;
        /// <summary>
        /// The machine definition this wrapper stands for; its Type, MachineInfo and boiler
        /// settings are read throughout.
        /// </summary>
        public IMachine SampleMachine;
        /// <summary>
        /// Backing field for availableTime. The constructor writes it directly so that no
        /// notification runs before the candidate list exists.
        /// </summary>
        private DateTime fAvailableTime;

        public IScheduleData ScheduleData;
        /// <summary>
        /// Copied from the IMachine's Code when the object is built.
        /// </summary>
        public string code;
        /// <summary>
        /// Taken from the IMachine's AvailableTimes. It sets the first free time in the constructor
        /// and every later free time in UpdateMachineAvailableTimeAfterSchedule.
        /// </summary>
        public IAvailableTimeList AvailableTimeList;

        /// <summary>
        /// Reading returns the stored time. Writing also recomputes the machine-availability lower
        /// bound of every candidate entry.
        /// </summary>
        public DateTime availableTime
        {
            get { return fAvailableTime; }
            set
            {
                fAvailableTime = value;
                // The setter notifies on every write, even when the value is unchanged, so each
                // assignment costs one pass over all candidates.
                NotifyBaseMachine();
            }
        }

        /// <summary>
        /// For a non-boiler machine every candidate gets availableTime as its bound. For a boiler
        /// machine each candidate gets its own bound from FindNextAvailableTimeForBoiler, because
        /// two products may need different windows.
        /// </summary>
        private void NotifyBaseMachine()
        {
            foreach (OperationProdResourceMachineInfo item in OperationProdResourceMachineInfos)
            {
                DateTime machMinRequiredTime = availableTime;
                if (SampleMachine.Type == TMachineType.mtBoiler)
                {
                    machMinRequiredTime = FindNextAvailableTimeForBoiler(availableTime, item);
                }
                item.MinStartTimeForMachineAvailablity.UpdateValue(machMinRequiredTime, true);
            }
        }
        /// <summary>
        /// Looks for a window the candidate can join. It takes the first window, in list order,
        /// that starts at or after pAvailableTime, holds the same product code and config code
        /// (unless the machine allows mixed products), and has the same run time for quantity 1.
        /// Example: one window 08:00-10:00 holding product A, and pAvailableTime is 07:00. A
        /// candidate for A with an equal unit run time gets 08:00. A candidate for B on a machine
        /// without WorkDifferentProductOnBoiler finds no match and gets 10:00, the end of the last
        /// window.
        /// </summary>
        private DateTime FindNextAvailableTimeForBoiler(DateTime pAvailableTime, OperationProdResourceMachineInfo pOprmi)
        {
            // The run-time comparison uses CalculateRunTimeAsMilliSecond(1d) on both sides, so
            // only entries with equal per-unit duration share a window.
            var machMinDateBoiler = BoilerStartEndDateList.Where(x => x.StartDate >= pAvailableTime)
                    .Where(x => (SampleMachine.WorkDifferentProductOnBoiler || 
                        (x.Oprmi.Job.Product.Code == pOprmi.Job.Product.Code && x.Oprmi.Job.Product.ConfigCode == pOprmi.Job.Product.ConfigCode)) && 
                        x.Oprmi.CalculateRunTimeAsMilliSecond(1d) == pOprmi.CalculateRunTimeAsMilliSecond(1d)).FirstOrDefault();
                    
            if (machMinDateBoiler != null)
            {
                return machMinDateBoiler.StartDate;
            }
            else
            {
                // With no joinable window, the candidate is placed after the last window in
                // insertion order by returning that window's EndDate.
                machMinDateBoiler = BoilerStartEndDateList.LastOrDefault();
                if (machMinDateBoiler != null)
                {
                    return machMinDateBoiler.EndDate;
                }
                else
                {
                    return pAvailableTime; //avt de hiç bir boiler gun bulunamadıysa available timedan devam et.
                }
            }
        }

        /// <summary>
        /// Sets the starting free time from the schedule start, then creates the three entry lists.
        /// </summary>
        public Machine(IScheduleData pScheduleData, IMachine pMachine)
        {
            ScheduleData = pScheduleData;
            this.SampleMachine = pMachine;
            this.AvailableTimeList = pMachine.AvailableTimes;
            BoilerStartEndDateList = new List<BoilerStartEndDate>();
            this.code = pMachine.Code;
            
            // A subcontractor with limited capacity starts at the next departure date that
            // Utility.GetNextDepartureDateOfSubContractor computes from the schedule start.
            if (pMachine.Type == TMachineType.mtSubcontractor && pMachine.InfinityCapacity == false)
            {
                fAvailableTime = Utility.GetNextDepartureDateOfSubContractor(pMachine, AvailableTimeList, ScheduleData.StartDate);
            }
            else
            {
                // Every other machine starts at the first available period after the schedule
                // start. If no such period exists, it falls back to the schedule start itself.
                var machMin = AvailableTimeList.GetNextAvailableTimeAfterTime(ScheduleData.StartDate);
                if (machMin != null)
                {
                    fAvailableTime = machMin.StartTime;
                }
                else
                {
                    fAvailableTime = ScheduleData.StartDate;
                }
            }
            
            // The entry lists are created only after the free time is set. This is why the field,
            // not the notifying property, is written above: notifying would walk a list that does
            // not exist yet.
            OperationProdResourceMachineInfos = new List<OperationProdResourceMachineInfo>();
            ScheduledOperationProdResourceMachineInfos = new List<OperationProdResourceMachineInfo>();
            FixOperationProdResourceMachineInfos = new List<OperationProdResourceMachineInfo>();
        }

        /// <summary>
        /// Processes the given entries in list order. Each one is recorded on this machine before
        /// its own Schedule(true) call. If a later entry fails, the earlier ones stay in
        /// ScheduledOperationProdResourceMachineInfos, and the failure is rethrown wrapped.
        /// </summary>
        public void ScheduleOperationProdResourceMachineInfoItem(List<OperationProdResourceMachineInfo> SimultaneouslyProductJobOperationList)
        {
            try
            {
                Utility.ProfilerStart("ScheduleOperationProdResourceMachineInfoItem", false);
                //Sırasıyla aktif operasyon ile aynı makinede çizelgelenmiş olanları seçilen kaynaklarla güncelenyor
                foreach (OperationProdResourceMachineInfo oprmiToBeSimulSch in SimultaneouslyProductJobOperationList)
                {
                    //Her oprmiToBeSimulSch itemi ScheduledOperationProdResourceMachineInfos listesine ekleneruyor, önemli
                    AddToScheduledOprmiList(oprmiToBeSimulSch);
                    oprmiToBeSimulSch.Schedule(true);
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgelenecek iş olarak seçilen işin makiye yerleştirimi sırasında hata", "ScheduleOperationProdResourceMachineInfoItem", ex);
            }
            finally { Utility.ProfilerStop("ScheduleOperationProdResourceMachineInfoItem"); }
        }

        /// <summary>
        /// Plain append with no duplicate check, so an entry passed twice is listed twice.
        /// </summary>
        private void AddToScheduledOprmiList(OperationProdResourceMachineInfo oprmi)
        {
            ScheduledOperationProdResourceMachineInfos.Add(oprmi);
        }

        #region Üretim kaynaklarını planlamaya dahil etmek için eklenen methodlar
        /// <summary>
        /// Turns a resource set list into candidate entries. Each set is treated as an alternative,
        /// and each set's resource pairs are combined into every resource mix that meets the
        /// required counts. New entries go into the OperationProdResourceMachineInfos parameter,
        /// not necessarily the field of the same name; AddOperationProdResourceMachineInfoList
        /// passes the field itself. The ScheduleData parameter likewise shadows the field.
        /// </summary>
        public void AddToOperationProdResourceMachineInfosWithProdResources(IScheduleData ScheduleData, Job pJobItem, Operation pOperationItem, IMachine activeJobOperationMachine, 
            List<OperationProdResourceMachineInfo> OperationProdResourceMachineInfos, DateTime StartTime, IProdResourceSetList eprsl)
        {
            try
            {
                Utility.ProfilerStart("AddToOperationProdResourceMachineInfosWithProdResources", false);
                // With no sets at all, the operation gets a single entry on this machine with
                // priority 1 and no resources from here.
                if (eprsl.ProdResourceSetCount > 0)
                {
                    // Becomes false when any pair lists no resources. That makes the method throw
                    // after every set is processed, even if other sets produced entries.
                    bool allProdResCountSufficient = true;
                    // Records whether any set produced at least one entry; this decides whether
                    // the collected shortage errors are thrown.
                    bool operationAddedToUnscheduled = false;
                    // Collects shortage errors from every set and pair, and from the per-entry
                    // checks in findAllProdResourceCartesians. Only the first error is ever
                    // thrown.
                    List<BaseAlgorithmException> TmpErrorList = new List<BaseAlgorithmException>();
                    //prpGroupOnly kuralı uygulandığında, o operasyonla eşleştirilmiş operasyonlar geriye çizelgeleme yapılırken encMachineOperationProdResourcePairList üzerinden Onefiti yapılıyordu,ancak
                    //bu eşdeğer operasyonların makinelerde de bu prpGroupOnly kuralı uygulandığında Onefit y'de tarih güncellendiği için ilgili makinenin
                    //AvailableTimeList'indeki tarihleri hatalı geliyordu ve düzeltmek için ilgili operasyon-makine eşleştirmesi
                    //eğer eşzamanlı eşdeğer işlerin işlendiğiği ve
                    //makinelerde çizelgemeye başlanacağı tarihin belirlendiği safhada methodun geldiği ilk aşzamadan itibaren
                    //geriye düzgün tarih verilmesini sağlamak için jobMachineOperationProdResourcePairList
                    //değiştrilip OperationProdResourceMachineInfoList'deki mergelenmiş değeri atatacak şekilde
                    //düzenlendi.
                    //IProdResourceSetList üzerinden gidilmesi yeterlidir
                    for (int j = 0; j < eprsl.ProdResourceSetCount; j ++)
                    {
                        // Reset for each set. Once a pair in the set is short, the set's remaining
                        // pairs are skipped and the set adds no entries.
                        bool hasMoreRequiredCountThanAvailable = false;
                        IProdResourceSet encProdResourceSet = eprsl.GetProdResourceSet(j);
                        if (encProdResourceSet != null)
                        {
                            IProdResourcePairList encProdResourcePairList = encProdResourceSet.ProdResourcePairList;
                            if (encProdResourcePairList != null)
                            {
                                //3 altlı kaynak kartezyeni
                                List<List<List<ProdResourceClass>>> allProdResCartesians = new List<List<List<ProdResourceClass>>>();
                                for (int k = 0, count = encProdResourcePairList.ProdResourcePairCount; k < count; k++)
                                {
                                    IProdResourcePair encProdResourcePair = encProdResourcePairList.GetProdResourcePair(k);

                                    if (encProdResourcePair != null)
                                    {
                                        IProdResourceList encProdResourceList = encProdResourcePair.ProdResourceList;
                                        if (encProdResourceList != null)
                                        {
                                            List<IProdResource> encProdResList = new List<IProdResource>();
                                            int c = encProdResourceList.ProdResourceCount;
                                            if (c > 0)
                                            {
                                                for (int p = 0; p < c; p++)
                                                {
                                                    //Gerekli üretim kaynağının güncel sayısal bilgisi çekiliyor
                                                    //performans için repository'ler atanıyor
                                                    IProdResource encProdRes = encProdResourceList.GetProdResource(p);
                                                    // The current available count is read live from
                                                    // ProductionResourceInfo, so entries built at
                                                    // different moments can see different counts.
                                                    double availableProdResCount = encProdRes.ProductionResourceInfo.AvailableProductionResourceCount;
                                                    // A resource takes part only when its available
                                                    // count reaches the pair's required count;
                                                    // Utils.CompareValue returning 0 or more means it
                                                    // does.
                                                    if (Utils.CompareValue( availableProdResCount, encProdResourcePair.RequiredProdResourceCount) >= 0)
                                                    {
                                                        // The resource is added once per available unit, so
                                                        // combinations can pick it several times. The loop
                                                        // counter is compared with a double: available 3
                                                        // gives 3 copies, and 2.5 also gives 3 (q = 0, 1,
                                                        // 2).
                                                        for (int q = 0; q < availableProdResCount; q++)
                                                        {
                                                            encProdResList.Add(encProdRes);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A single short resource rejects the whole pair
                                                        // and, through the flag, the whole set. The break
                                                        // stops scanning the pair's other resources.
                                                        hasMoreRequiredCountThanAvailable = true;
                                                        TmpErrorList.Add(new BaseAlgorithmException(encProdRes.ProductionResourceInfo.Name +
                                                                        " kaynağının miktarı ihtiyaç miktarından azdır. Kaynak miktarı: " +
                                                                        encProdRes.ProductionResourceInfo.AvailableProductionResourceCount +
                                                                        ", İhtiyaç miktarı: " + encProdResourcePair.RequiredProdResourceCount, "AddToOperationProdResourceMachineInfosWithProdResources"));
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A pair with no resources leaves encProdResList
                                                // empty. PrepareCombinations then adds nothing, so
                                                // the set yields no entries, and the method throws
                                                // at the end.
                                                allProdResCountSufficient = false;
                                            }

                                            if (hasMoreRequiredCountThanAvailable)
                                                break;
                                            else
                                            {
                                                List<List<ProdResourceClass>> tmpCombinations = new List<List<ProdResourceClass>>();
                                                // The list is registered before PrepareCombinations
                                                // fills it; the later cartesian step reads the
                                                // filled list through this same reference.
                                                allProdResCartesians.Add(tmpCombinations);
                                                // The required count, converted with Convert.ToInt32
                                                // (round to nearest), is the number of picks per
                                                // combination; recursiveCount is one less. Example:
                                                // X available 2 and Y available 1, required 2. The
                                                // list is [X, X, Y], and the result is [X,X], [Y,X],
                                                // [Y,X] before de-duplication.
                                                PrepareCombinations(encProdResList, Convert.ToInt32(encProdResourcePair.RequiredProdResourceCount) - 1, 0,
                                                    encProdResourcePair.LifetimeConsumption, encProdResourceSet.SetPriorityNumber, encProdResourceSet.SetNo,
                                                    tmpCombinations);
                                                // Drops repeats that differ only in which copy of a
                                                // resource was picked. In the example above, the
                                                // second [Y,X] goes and [X,X], [Y,X] remain.
                                                DistinctOfCombination(tmpCombinations);
                                            }
                                        }
                                    }
                                } //for k
                                // Only a set whose every pair passed the count test is crossed
                                // into entries.
                                if (!hasMoreRequiredCountThanAvailable)
                                {
                                    //oprmi listesini almak üzere üretim kaynaklarının kartezyeni alınıyor
                                    foreach (OperationProdResourceMachineInfo item in findAllProdResourceCartesians(allProdResCartesians, pJobItem, pOperationItem, activeJobOperationMachine, ScheduleData, StartTime, TmpErrorList))
                                    {
                                        // Set even when later sets fail, so one productive set is
                                        // enough to suppress the collected shortage errors.
                                        operationAddedToUnscheduled = true;
                                        OperationProdResourceMachineInfos.Add(item);
                                    }
                                }
                            }
                        }
                    } //for j
                    if (!allProdResCountSufficient)
                    {
                        // Entries already added before this throw stay in the target list.
                        throw new BaseAlgorithmException("Eşleştirilen kaynak silinmiş veya durumu pasif yapılmış", "AddToOperationProdResourceMachineInfosWithProdResources");
                    }
                    if (!operationAddedToUnscheduled && TmpErrorList.Count > 0)
                    {
                        // Reached only when no set produced an entry. The first shortage recorded
                        // stands for all of them.
                        throw TmpErrorList.ElementAt(0);
                    }

                }
                else
                {
                    // The resource-free entry gets a MachineClass with priority 1.
                    OperationProdResourceMachineInfo item = YeniOprmiOlustur(pJobItem, pOperationItem, new MachineClass(activeJobOperationMachine,1), ScheduleData, StartTime, this);
                    OperationProdResourceMachineInfos.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the two thrown above, is wrapped with the order number,
                // operation code and machine code.
                throw new BaseAlgorithmException(pJobItem.ProductionOrder.Number + 
                                                 " numaralı işemrinin " + pOperationItem.OperationItem.Code + 
                                                 " kodlu operasyonuyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve " +
                                                 activeJobOperationMachine.MachineInfo.Code + " kodlu makinede çizelgelenebilecek işler listesine eklenmesi sırasında hata", "AddToOperationProdResourceMachineInfosWithProdResources", ex);
            }
            finally { Utility.ProfilerStop("AddToOperationProdResourceMachineInfosWithProdResources"); }
        }

        /// <summary>
        /// Utility.ProdResourcePolicy chooses the source. prpMachineProdResourcePairs uses the
        /// machine's own sets, and prpMergedPairs uses the machine's sets merged with the
        /// operation's. Every other case, including the default, uses the operation's sets. There
        /// is no catch, so errors pass through unwrapped.
        /// </summary>
        public IProdResourceSetList GetProdResourceSetList(IMachine activeJobOperationMachine, IOperation activeJobOperation)
        {
            try
            {
                Utility.ProfilerStart("GetProdResourceSetList", false);
                switch (Utility.ProdResourcePolicy)
                {
                    case EProdResourcePolicy.H:
                        return activeJobOperation.ProdResourceSetList;
                    case EProdResourcePolicy.E:
                        return activeJobOperation.ProdResourceSetList;
                    case EProdResourcePolicy.prpMachineProdResourcePairs:
                        return activeJobOperationMachine.ProdResourceSetList;
                    case EProdResourcePolicy.prpMergedPairs:
                        return activeJobOperationMachine.ProdResourceSetListMergedWithOperation();
                    default:
                        return activeJobOperation.ProdResourceSetList;
                }

            }
            finally { Utility.ProfilerStop("GetProdResourceSetList"); }
        }
        /// <summary>
        /// Every entry this class builds is created through this factory, and each call here passes
        /// this Machine as the owning machine.
        /// </summary>
        public OperationProdResourceMachineInfo YeniOprmiOlustur(Job pJobItem, Operation pOperationItem, MachineClass pMachineClass, IScheduleData ScheduleData, DateTime StartTime, Machine pAvailableMachine)
        {
            return new OperationProdResourceMachineInfo(pJobItem, pOperationItem, pMachineClass, ScheduleData, StartTime, pAvailableMachine);
        }

        //ornek: 1 set - 3 satir - [x,y,z] ve [a,b,c] ve [r,s,t] = (3 nck 1) * 3 satir
        //bunun altinda 2 set oldugunu varsayin. Buradaki 3lu sayilarin kac set oldugu ve kac satir oldugu onemli degil. Istenilen her seyi yapabiliriz.
        //Bu durumda caln biter ve 3 * 2 = 6 adet operasyon-makine-kaynak kartezyeni elde edilmis olur
        public void PrepareCombinations(List<IProdResource> prodResList, int recursiveCount, int index, double pLifetimeConsumption, int setPriority, int setNo, List<List<ProdResourceClass>> tmpCombinations)
        {
            // Every ProdResourceClass created here has a required count of 1 and carries the
            // pair's lifetime consumption and the set's priority and number. Duplicates within one
            // combination are merged into counts later in findAllProdResourceCartesians.
            try
            {
                Utility.ProfilerStart("PrepareCombinations", false);
                // This builds every index-increasing choice of recursiveCount + 1 items from
                // prodResList, starting at index, which gives C(n, k) lists in all; for example, 3 items
                // choose 2 gives 3. The bound leaves enough items after i for the deeper levels.
                // When prodResList has too few items, nothing is added. Each list is filled
                // deepest-first, so the item chosen at this level ends up last.
                for (int i = index; i < prodResList.Count - recursiveCount; i++)
                {
                    IProdResource encItem = prodResList[i];

                    // Above the last level, the deeper levels are built from the items after i.
                    // The current item is then added to each of the lists they return.
                    if (recursiveCount > 0)
                    {
                        // A fresh list is made for each i, so every combination is a separate list
                        // and none is shared between branches.
                        List<List<ProdResourceClass>> stepCombinations = new List<List<ProdResourceClass>>();
                        PrepareCombinations(prodResList, recursiveCount - 1, i + 1, pLifetimeConsumption, setPriority, setNo, stepCombinations);

                        for (int n = 0; n < stepCombinations.Count; n++)
                        {
                            List<ProdResourceClass> step = stepCombinations[n];
                            tmpCombinations.Add(step);
                            // A new ProdResourceClass is made for each combination, so the same
                            // resource in two combinations is two separate objects.
                            ProdResourceClass prc = new ProdResourceClass(encItem,1, pLifetimeConsumption, setPriority, setNo);
                            step.Add(prc);
                        }
                    }
                    else
                    {
                        List<ProdResourceClass> step = new List<ProdResourceClass>();
                        tmpCombinations.Add(step);
                        ProdResourceClass prc = new ProdResourceClass(encItem,1,
                             pLifetimeConsumption, setPriority, setNo);
                        step.Add(prc);
                    }
                }
            }
            finally { Utility.ProfilerStop("PrepareCombinations"); }
        }

        /// <summary>
        /// Removes combinations that hold the same resources in the same counts, keeping the first
        /// one in list order. Matches found for item i are removed after i's inner scan, so they
        /// are never used as outer items later.
        /// </summary>
        private void DistinctOfCombination(List<List<ProdResourceClass>> combinations)
        {
            try
            {
                Utility.ProfilerStart("DistinctOfCombination", false);
                List<List<ProdResourceClass>> removedList = new List<List<ProdResourceClass>>();
                for (int i = 0; i < combinations.Count; i++)
                {
                    List<ProdResourceClass> item1 = combinations[i];
                    for (int j = i + 1; j < combinations.Count; j++)
                    {
                        List<ProdResourceClass> item2 = combinations[j];
                        // Each combination is reduced to (code, count) pairs, and anonymous types
                        // compare by value. Combinations from one PrepareCombinations call have
                        // equal length, so finding all of item1's pairs in item2 means both hold
                        // the same resources. Example: [Y,X] and [Y,X] both give {X:1, Y:1}; the
                        // intersection has 2 and item1 has 2 groups, so the second is dropped.
                        // [X,X] gives {X:2} and shares nothing with {X:1, Y:1}, so it is kept.
                        if ((from x in item1
                                 group x by x.ProdResource.ProductionResourceInfo.Code into group1
                                 select new { Key=group1.Key, Cnt = group1.Count<ProdResourceClass>() }).Intersect(
                                 from y in item2
                                 group y by y.ProdResource.ProductionResourceInfo.Code into group2
                                 select new { Key=group2.Key, Cnt = group2.Count<ProdResourceClass>() }).Count() ==
                                 (from z in item1
                                 group z by z.ProdResource.ProductionResourceInfo.Code into group3
                                 select new { Key=group3.Key, Cnt = group3.Count<ProdResourceClass>() }).Count())
                        {
                            removedList.Add(item2);
                        }
                    }
                    foreach (List<ProdResourceClass> rt in removedList)
                    {
                        combinations.Remove(rt);
                    }
                }
            }
            finally { Utility.ProfilerStop("DistinctOfCombination"); }
        }
        #endregion

        #region GetJobSplittingPolicy
        /// <summary>
        /// The result depends only on this machine's type. Automatic and manual machines follow the
        /// global Utility.JobSplittingPolicy, and every other type gets jsDisable.
        /// </summary>
        public EJobSplittingPolicy GetJobSplittingPolicy(List<OperationProdResourceMachineInfo> operationProdResourceMachineInfoList)
        {
            //Sadece aşağıdaki tipdeki makinelerde yapılmasına izin verilebilir
            if (SampleMachine.MachineInfo.MachineType == MachineType.mtAutomaticMachine
                || SampleMachine.MachineInfo.MachineType == MachineType.mtManuelMachine)
            {
                return Utility.JobSplittingPolicy;
            }
            else return EJobSplittingPolicy.jsDisable;
        }
        #endregion

        /// <summary>
        /// Builds the cross product of the pairs' combination lists, making one new entry for each
        /// pick of one combination per pair. Entry counts multiply: 2 combinations times 3
        /// combinations gives at most 6 entries. Entries whose merged resource counts exceed
        /// availability are dropped and recorded in pTmpErrorList.
        /// </summary>
        private List<OperationProdResourceMachineInfo> findAllProdResourceCartesians(
            List<List<List<ProdResourceClass>>> allProdResCartesians, Job pJobItem, Operation pOperationItem, IMachine Machine, IScheduleData ScheduleData, DateTime StartTime
            , List<BaseAlgorithmException> pTmpErrorList)
        {
            Utility.ProfilerStart("findAllProdResourceCartesians", false);
            try
            {
                List<OperationProdResourceMachineInfo> currentOprmiList = new List<OperationProdResourceMachineInfo>();
                List<OperationProdResourceMachineInfo> newOprmiItemList = new List<OperationProdResourceMachineInfo>();
                try
                {
                    // The first element is found by reference. Each pair's list is a separate
                    // object, so only the first iteration takes the seeding branch.
                    foreach (List<List<ProdResourceClass>> item in allProdResCartesians)
                    {

                        // The first pair seeds the candidates; a later round that keeps none
                        // leaves none. An empty allProdResCartesians returns an empty list.
                        if (item == allProdResCartesians[0])
                        {
                            foreach (List<ProdResourceClass> tmpProdResList in item)
                            {
                                OperationProdResourceMachineInfo newOpr = YeniOprmiOlustur(pJobItem, pOperationItem, new MachineClass(Machine, 1), ScheduleData, StartTime, this);
                                foreach (ProdResourceClass pr in tmpProdResList)
                                {
                                    // The same resource picked more than once becomes one item
                                    // with a larger count. For example, [X,X] becomes X with count
                                    // 2, since each pick starts at 1.
                                    ProdResourceClass existingProdRes = newOpr.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                    if (existingProdRes != null)
                                        existingProdRes.SetRequiredProdResourceCount(existingProdRes.RequiredProdResourceCount + 1, true);
                                    else
                                        newOpr.AddToProdResourceItems(pr);
                                    //en kuçuk makina onceligi prodResourceSet icindeki onceliktir
                                    newOpr.MachineItem.Priority = pr.Priority;
                                }
                                //hata tespitinde liste sizintisi olmamasi icin ekledim
                                if (CheckAvailableProductionResourceCount(newOpr, pTmpErrorList))
                                {
                                    currentOprmiList.Add(newOpr);
                                }
                            }
                        }
                        else
                        {
                            // The candidates from the previous rounds are copied aside, and
                            // currentOprmiList is rebuilt as each of them crossed with every
                            // combination of this pair.
                            newOprmiItemList.Clear();
                            foreach (OperationProdResourceMachineInfo prevOpr in currentOprmiList)
                            {
                                newOprmiItemList.Add(prevOpr);
                            }
                            currentOprmiList.Clear();
                            foreach (OperationProdResourceMachineInfo prevOpr in newOprmiItemList)
                            {
                                foreach (List<ProdResourceClass> tmpProdResList in item)
                                {
                                    OperationProdResourceMachineInfo currentOpr = YeniOprmiOlustur(pJobItem, pOperationItem, new MachineClass(Machine, 1), ScheduleData, StartTime, this);

                                    // The new entry gets the earlier pairs' resources first. This
                                    // pair's picks are then merged into them by resource code.
                                    foreach (ProdResourceClass ptp in prevOpr.ProdResourceItems)
                                    {
                                        currentOpr.AddToProdResourceItems(ptp);
                                        //en kuçuk makina onceligi prodResourceSet icindeki onceliktir
                                        currentOpr.MachineItem.Priority = ptp.Priority;
                                    }
                                    foreach (ProdResourceClass pr in tmpProdResList)
                                    {
                                        // Merging across pairs can push one resource's count above
                                        // what a single pair needed. Example: X appears in two
                                        // pairs that each need 1, and X has 1 available. Merged, X
                                        // needs 2, and the check below rejects the entry.
                                        ProdResourceClass existingProdRes = currentOpr.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                        if (existingProdRes != null)
                                            existingProdRes.SetRequiredProdResourceCount(existingProdRes.RequiredProdResourceCount + 1, true);
                                        else
                                            currentOpr.AddToProdResourceItems(pr);
                                        //en kuçuk makina onceligi prodResourceSet icindeki job priority'dir diyoruz buna gore sirali gelcek data
                                        currentOpr.MachineItem.Priority = pr.Priority;
                                    }
                                    //hata tespitinde liste sizintisi olmamasi icin ekledim
                                    if (CheckAvailableProductionResourceCount(currentOpr, pTmpErrorList))
                                    {
                                        currentOprmiList.Add(currentOpr);
                                    }
                                }
                            }
                        }

                    } //for
                }
                catch (Exception ex)
                {
                    throw new BaseAlgorithmException(pJobItem.ProductionOrder.Number + " işemrinin " + pOperationItem.OperationItem.Code + " operasyonunun " + Machine.MachineInfo.Code + " makinesine ait kartezyenlerinin oluşturulması işleminde hata", "findAllProdResourceCartesians", ex);
                }

                // An empty list here means no mix passed, and the caller then relies on the
                // collected errors.
                return currentOprmiList;
            }
            finally { Utility.ProfilerStop("findAllProdResourceCartesians"); }
        }

        //Verilen listede herhangi bir üretim kaynağına ait adetin ihtiyaç duyulan seviyenin altında kalmadığını kontrol ediyor
        private bool CheckAvailableProductionResourceCount(OperationProdResourceMachineInfo newOpr, List<BaseAlgorithmException> pTmpErrorList)
        {
            bool allProdResCountSufficient = true;
            foreach (ProdResourceClass item in newOpr.ProdResourceItems)
            {
                IProdResource encProdRes = item.ProdResource;
                if (encProdRes.ProductionResourceInfo.AvailableProductionResourceCount < item.RequiredProdResourceCount)
                {
                    allProdResCountSufficient = false;
                    pTmpErrorList.Add(new BaseAlgorithmException(encProdRes.ProductionResourceInfo.Name +
                                                     " kaynağının miktarı ihtiyaç miktarından azdır. Kaynak miktarı: " + encProdRes.ProductionResourceInfo.AvailableProductionResourceCount + ", İhtiyaç miktarı: " + item.RequiredProdResourceCount,
                                                     "findAllProdResourceCartesians"));
                    break;
                }
            }
            return allProdResCountSufficient;
        }

        /// <summary>
        /// Finds the first scheduled entry whose span contains the time, treating the start as
        /// included and the completion as excluded. Example: an entry from 08:00 to 10:00 matches
        /// 08:00 and 09:59 but not 10:00. Returns null when none matches.
        /// </summary>
        public OperationProdResourceMachineInfo GetScheduledOperationProdResourceMachineInfoAt(DateTime dateTime)
        {
            return ScheduledOperationProdResourceMachineInfos.Where(x => DateTime.Compare(x.StartTime, dateTime) < 1 && DateTime.Compare(x.CompletionTime, dateTime) == 1).FirstOrDefault();
        }

        /// <summary>
        /// Seçilmiş stok koda ait ve seçilen makineye tüm operasyonların ekleniyor
        /// </summary>
        /// <param name="pJobItem">Koda ait iş</param>
        /// <param name="pOperationItem">Seçilen operasyon</param>
        public void AddOperationProdResourceMachineInfoList(Job pJobItem, Operation pOperationItem, IMachine tmpMachine)
        {
            // A null machine adds nothing. Otherwise exactly one path below adds entries for the
            // operation on this machine.
            try
            {
                Utility.ProfilerStart("AddOperationProdResourceMachineInfoList", false);
                if (tmpMachine != null)
                {
                    DateTime StartTime;
                    if (pOperationItem.isFixed)
                    {
                        // A fixed operation must have a start time stored under this machine's
                        // code. The dictionary indexer throws when the key is absent.
                        StartTime = pOperationItem.fixMachineStartTime[tmpMachine.Code];
                    }
                    else
                    {
                        // A non-fixed operation starts from the machine's current free time as
                        // read at this call.
                        StartTime = availableTime;
                    }

                    //manuel montaj + operasyon - makine - kaynak eslemesi varsa devam et yoksa hata firlat!
                    if (tmpMachine.Type == TMachineType.mtManuelAssembly)
                    {
                        
                        // A manual assembly machine is usable only with resource control switched
                        // on and at least one resource set; otherwise the method throws.
                        if (!Utility.ProdResourceControl)
                            throw new BaseAlgorithmException(pOperationItem.OperationItem.Code + " operasyonunun çizelgelenebileceği Manuel Montaj tipi " +
                            tmpMachine.MachineInfo.Code + " makinesinin kullanılabilmesi için Algoritma Opsiyonlarından Kaynaklar Dikkate Alınsın opsiyonu seçilmelidir", "AddOperationProdResourceMachineInfoList");
                        else
                        {
                            IProdResourceSetList pprsl = GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem);
                            if (pprsl == null || pprsl.ProdResourceSetCount == 0)
                                throw new BaseAlgorithmException(pOperationItem.OperationItem.Code + " operasyonunun çizelgelenebileceği Manuel Montaj tipi " + tmpMachine.MachineInfo.Code + " makinesi en az bir kaynak ile eşleştirilmelidir", "AddOperationProdResourceMachineInfoList");
                        }
                    }

                    // Subcontractor machines skip resource handling entirely and fall through to
                    // the plain entry.
                    if (Utility.ProdResourceControl && tmpMachine.Type != TMachineType.mtSubcontractor) //taseron makinesi icin uretim kaynagina degmeyelim...
                    {
                        IProdResourceSetList eprsl = GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem);
                        if (eprsl != null)
                        {
                          
                            if (eprsl.ProdResourceSetCount > 0)
                            {
                                if (pOperationItem.isFixed) //sabit ise kaynak eslestigi takdirde normal kaynak eslesmesi, eslesmediginde default kaynak atanacak...
                                {
                                    // A fixed operation with resource sets gets exactly one entry
                                    // at its fixed start, instead of the combination expansion.
                                    OperationProdResourceMachineInfo item = YeniOprmiOlustur(pJobItem, pOperationItem, 
                                        new MachineClass(tmpMachine, getMachinePriorty()), ScheduleData, pOperationItem.fixMachineStartTime[tmpMachine.Code], this);
                                    OperationProdResourceMachineInfos.Add(item);
                                    AddFixOperationProdResourceMachineInfoList(item);
                                    // Fixed resources are applied only when stored for this
                                    // machine's code; otherwise this block adds no resources to
                                    // the entry.
                                    if (pOperationItem.fixMachineProdResourceItemList.ContainsKey(tmpMachine.Code))
                                    {
                                        foreach (ProdResourceClass pr in pOperationItem.fixMachineProdResourceItemList[tmpMachine.Code])
                                        {
                                            ProdResourceClass existingProdRes = item.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                            if (existingProdRes != null)
                                                existingProdRes.SetRequiredProdResourceCount(existingProdRes.RequiredProdResourceCount + pr.RequiredProdResourceCount, true);
                                            else
                                            {
                                                // A new fixed resource takes its lifetime
                                                // consumption and set number from the first matching
                                                // resource in the set list before it is added.
                                                FindLifeTimeConsumptionAndSetNo(pr, eprsl);
                                                item.AddToProdResourceItems(pr);
                                                
                                            }
                                            // As in the cartesian path, the entry ends with the
                                            // Priority of the last resource applied.
                                            item.MachineItem.Priority = pr.Priority;
                                        }
                                    }
                                }
                                else
                                {
                                    // The field itself is passed as the target list, so the
                                    // generated entries land in this machine's candidates.
                                    AddToOperationProdResourceMachineInfosWithProdResources(ScheduleData, pJobItem, pOperationItem, tmpMachine, OperationProdResourceMachineInfos, StartTime, eprsl);
                                }
                            }
                            else
                            {
                                // Resource control is on but the list has no sets, so one plain
                                // entry is added, and it is also marked fixed when the operation
                                // is fixed.
                                OperationProdResourceMachineInfo item = YeniOprmiOlustur(pJobItem, pOperationItem, new MachineClass(tmpMachine,getMachinePriorty()), ScheduleData, StartTime, this);
                                OperationProdResourceMachineInfos.Add(item);
                                if (pOperationItem.isFixed) //sabit ise
                                {
                                    AddFixOperationProdResourceMachineInfoList(item);
                                }
                            }
                        }
                        else
                        {
                            // Resource control is on and the machine and policy yield no set list
                            // at all, which is treated as an error.
                            throw new BaseAlgorithmException("GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem)", "AddOperationProdResourceMachineInfoList");
                        }
                    }
                    else
                    {
                        // Taken when resource control is off or the machine is a subcontractor.
                        OperationProdResourceMachineInfo item = YeniOprmiOlustur(pJobItem, pOperationItem, new MachineClass(tmpMachine,getMachinePriorty()), ScheduleData, StartTime, this);
                        OperationProdResourceMachineInfos.Add(item);
                        if (pOperationItem.isFixed) //sabit ise
                        {
                            AddFixOperationProdResourceMachineInfoList(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure with this machine's code.
                throw new BaseAlgorithmException(tmpMachine.MachineInfo.Code + " makinesine ilişkin operasyon-makine-kaynak kartezyenlerinin oluşturulması ve " +
                    " çizelgelenebilecek işler listesine eklenmesi işleminde hata", "AddOperationProdResourceMachineInfoList", ex);
            }
            finally { Utility.ProfilerStop("AddOperationProdResourceMachineInfoList"); }
        }

        /// <summary>
        /// Scans sets, then pairs, then resources in order, and copies LifetimeConsumption and
        /// SetNo from the first resource whose code matches pr. When nothing matches, pr is left
        /// unchanged.
        /// </summary>
        private void FindLifeTimeConsumptionAndSetNo(ProdResourceClass pr, IProdResourceSetList eprsl)
        {
            if (eprsl.ProdResourceSetCount > 0)
            {
                for (int i = 0; i < eprsl.ProdResourceSetCount; i++)
                {
                    IProdResourceSet encProdResourceSet = eprsl.GetProdResourceSet(i);
                    if (encProdResourceSet != null)
                    {
                        IProdResourcePairList encProdResourcePairList = encProdResourceSet.ProdResourcePairList;
                        if (encProdResourcePairList != null)
                        {
                            for (int k = 0; k < encProdResourcePairList.ProdResourcePairCount; k++)
                            {
                                IProdResourcePair encProdResourcePair = encProdResourcePairList.GetProdResourcePair(k);
                                if (encProdResourcePair != null)
                                {
                                    IProdResourceList encProdResourceList = encProdResourcePair.ProdResourceList;
                                    if (encProdResourceList != null)
                                    {
                                        if (encProdResourceList.ProdResourceCount > 0)
                                        {
                                            for (int l = 0; l < encProdResourceList.ProdResourceCount; l++)
                                            {
                                                IProdResource encProdRes = encProdResourceList.GetProdResource(l);
                                                if (encProdRes.ProductionResourceInfo.Code == pr.ProdResourceCode)
                                                {
                                                    pr.LifetimeConsumption = encProdResourcePair.LifetimeConsumption;
                                                    pr.SetNo = encProdResourceSet.SetNo;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
            }

        }
        public int getMachinePriorty()
        {
            //tum makinelerin esit onceligi var bu nedenle 1 veriliyor
            return 1;
        }
        /// <summary>
        /// No duplicate check is made; each fixed entry is added once by
        /// AddOperationProdResourceMachineInfoList.
        /// </summary>
        public void AddFixOperationProdResourceMachineInfoList(OperationProdResourceMachineInfo pOperationProdResourceMachineInfoItem)
        {
            FixOperationProdResourceMachineInfos.Add(pOperationProdResourceMachineInfoItem);
        }
        #region UpdateMachineAvailableTimeAfterSchedule

        /// <summary>
        /// Moves availableTime to the start of the next available period after ControlTime, which
        /// also refreshes every candidate's bound. When there is no list or no later period,
        /// availableTime stays as it was.
        /// </summary>
        internal void UpdateMachineAvailableTimeAfterSchedule(DateTime ControlTime)
        {
            try
            {
                Utility.ProfilerStart("UpdateMachineAvailableTimeAfterSchedule", false);
                if (AvailableTimeList != null)
                {
                    IAvailableTime machMin = null;
                    try
                    {
                        // A lookup failure is wrapped with the machine code and the control time
                        // before the outer wrap adds its own message.
                        machMin = AvailableTimeList.GetNextAvailableTimeAfterTime(ControlTime);
                    }
                    catch (Exception ex)
                    {
                        throw new BaseAlgorithmException(SampleMachine.MachineInfo.Code + " makinesi için " + ControlTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "UpdateMachineAvailableTimeAfterSchedule", ex);
                    }
                    if (machMin != null)
                    {
                        // On manual assembly machines a period counts as free only when no
                        // scheduled job occupies it or falls inside it.
                        if (SampleMachine.Type == TMachineType.mtManuelAssembly)
                        {
                            DateTime StartTime = ControlTime;
                            // When either Utility check finds a clash, it moves StartTime through
                            // the ref parameter. The method then calls itself from that time and
                            // repeats until it finds a clear period or runs out of periods. Each
                            // nested call adds another layer of exception wrapping.
                            if (Utility.IsItInScheduledJob(SampleMachine, null, machMin.StartTime, machMin.EndTime, ref StartTime))
                            {
                                UpdateMachineAvailableTimeAfterSchedule(StartTime);
                            }
                            else if (Utility.AnyScheduledJobBeetwenDatetimes(SampleMachine, null, machMin.StartTime, machMin.EndTime, ref StartTime))
                            {
                                UpdateMachineAvailableTimeAfterSchedule(StartTime);
                            }
                            else
                            {
                                this.availableTime = machMin.StartTime;
                            }
                        }
                        else
                        {
                            this.availableTime = machMin.StartTime;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgeleme sonrası makinenin uygunluk zamanının güncellenmesinde hata", "UpdateMachineAvailableTimeAfterSchedule", ex);
            }
            finally { Utility.ProfilerStop("UpdateMachineAvailableTimeAfterSchedule"); }

        }

        #endregion

        #region Mükerrer Makinelerdeki kazanları çizelgelemede kullanmak amacıyla

        /// <summary>
        /// Records, for a boiler machine only, the exact start-end windows listed in the entry's
        /// MyList. An existing window is matched by equal start and end and its Counter is raised.
        /// A new window stores this entry, which FindNextAvailableTimeForBoiler later compares by
        /// product and unit run time.
        /// </summary>
        public void AddBoilerStartEndDatesList(OperationProdResourceMachineInfo pOprmi)
        {
            try
            {
                Utility.ProfilerStart("AddBoilerStartEndDatesList", false);
                if (SampleMachine.Type == TMachineType.mtBoiler)
                {
                    foreach (var scheduleInfo in pOprmi.MyList)
                    {
                        BoilerStartEndDate boilerWindow = BoilerStartEndDateList.FirstOrDefault(x => x.StartDate == scheduleInfo.StartDate && x.EndDate == scheduleInfo.EndDate);
                        if (boilerWindow != null)
                            boilerWindow.Counter = boilerWindow.Counter + 1;
                        else
                            BoilerStartEndDateList.Add(new BoilerStartEndDate(scheduleInfo.StartDate, scheduleInfo.EndDate, pOprmi));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Kazan tipili " + SampleMachine.Description + " makinesinde planlanan son işin başlangıç - bitiş zamanlarının güncellenmesinde hata", "AddBoilerStartEndDatesList", ex);
            }
            finally { Utility.ProfilerStop("AddBoilerStartEndDatesList"); }
        }

        /// <summary>
        /// Reverses AddBoilerStartEndDatesList on a boiler machine. Each matching window's Counter
        /// is lowered, the window is dropped when it reaches 0, and a window with no match is
        /// ignored. Failures are wrapped like the add path, without profiling.
        /// </summary>
        public void RemoveBoilerStartEndDatesList(OperationProdResourceMachineInfo pOprmi)
        {
            try
            {
                if (SampleMachine.Type == TMachineType.mtBoiler)
                {
                    foreach (var scheduleInfo in pOprmi.MyList)
                    {
                        BoilerStartEndDate boilerWindow = BoilerStartEndDateList.FirstOrDefault(x => x.StartDate == scheduleInfo.StartDate && x.EndDate == scheduleInfo.EndDate);
                        if (boilerWindow != null)
                        {
                            boilerWindow.Counter = boilerWindow.Counter - 1;
                            if (boilerWindow.Counter == 0)
                            {
                                BoilerStartEndDateList.Remove(boilerWindow);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Kazan tipili " + SampleMachine.Description + " makinesinde planlanan son işin başlangıç - bitiş zamanlarının güncellenmesinde hata", "RemoveBoilerStartEndDatesList", ex);
            }
        }

        /// <summary>
        /// This list is created in the constructor. Its order is insertion order, which
        /// FindNextAvailableTimeForBoiler relies on.
        /// </summary>
        public List<BoilerStartEndDate> BoilerStartEndDateList;
        #endregion
    }
}
