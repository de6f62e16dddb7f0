/*
 * Exercises the scheduling utilities on the plant built by PlantTest. The areas covered are slot
 * quantities, run and setup times per machine type, unit and time conversions, schedule-record
 * queries, scheduling across working windows, prerequisite checks, lot splitting and the option
 * list. Each test builds its own machines and operations through the base helpers. Many tests
 * schedule with SimpleSchedule and then check the records or flags it leaves. Expected values are
 * worked from the helper defaults of 60 run minutes per 20 units and working windows of
 * 08:00-17:00.
 */
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;
using Xunit;

namespace BaseAlgorithm.Tests
{
    public class UtilsTests : PlantTest
    {
        [Fact]
        public void SlotQuantity_FromRunTimeAndContinuousFlow()
        {
            AvailableTimeClass lSlot = new AvailableTimeClass(At(0, 8), At(0, 9), TScheduleInfoType.sitSchedule, 1);
            // A one-hour slot at 60000 ms per 10 units holds 3600000 / 60000 * 10 = 600 units.
            lSlot.SetQuantity(60000, 10);
            Assert.Equal(600, lSlot.Quantity);
            // The test expects a zero run time to leave the 600 from the previous call in place.
            lSlot.SetQuantity(0, 10);
            Assert.Equal(600, lSlot.Quantity);

            AvailableTimeClass lFlow = new AvailableTimeClass(At(0, 8), At(0, 8).AddSeconds(10), TScheduleInfoType.sitSchedule, 1);
            // For the same 10-second slot and the same numbers, the test expects 8 with the flag
            // set and 13.333 without it; the second value is compared to three decimals.
            lFlow.SetQuantity2(3000, 2000, 4, true, 4000);
            Assert.Equal(8, lFlow.Quantity);
            lFlow.SetQuantity2(3000, 2000, 4, false, 4000);
            Assert.Equal(13.333, lFlow.Quantity, 3);
        }

        /// <summary>
        /// The expected milliseconds match these sums. Single processor: 10 units at 60 min per 20
        /// is 30 min. Oven: 101 units in batches of 50 is 3 batches of 120 min, or 360 min.
        /// Continuous oven: 10 run minutes plus 4 more units at a 1-minute cycle is 14 min.
        /// Multiple processor: 50 units over 4 processors of 10 per 120 min is 50 / 40 * 120 = 150
        /// min.
        /// </summary>
        [Theory]
        [InlineData(TMachineType.mtSingleProcessor, 60, 20, 0, 1, 10, 1800000)]
        [InlineData(TMachineType.mtOven, 120, 50, 0, 1, 101, 21600000)]
        [InlineData(TMachineType.mtContinuousOven, 10, 1, 1, 1, 5, 840000)]
        [InlineData(TMachineType.mtMultipleProcessor, 120, 10, 0, 4, 50, 9000000)]
        [InlineData(TMachineType.mtSubcontractor, 0, 480, 0, 1, 10, 1800000)]
        public void RunTime_ByMachineType(TMachineType pType, double pRunMinutes, double pPerQuantity, double pCycleMinutes, int pProcessors, double pQuantity, double pExpected)
        {
            PlantMachine lMachine = Mach("M1", pType, pRunMinutes, pPerQuantity);
            lMachine.CycleTime = pCycleMinutes;
            lMachine.ProcessorCount = pProcessors;
            PlantOperation lOp = Op(lMachine, pQuantity);
            Assert.Equal(pExpected, Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(lOp.Job, lOp, lMachine, pQuantity));
        }

        [Fact]
        public void SetupTime_FromOperationResourcesAndNextOperation()
        {
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 10, pSetupSeconds: 600);
            NextOp(lOp.Job, lM1, 10, 120);
            ScheduleData lData = Data();
            lData.ProdResourceSetupSeconds["A"] = 300;
            List<string> lCodes = new List<string> { "A", "B" };
            TSetupTimeType lType = TSetupTimeType.sttAttachedJobTime;

            // The four expectations work out as follows. The first is 600 s own setup plus 300 s
            // for resource A (B has no entry), so 900000 ms. With the last flag false only the 600
            // s is counted. With the third argument true, the next operation's 120 s is used. With
            // the seventh argument false the result is zero.
            Assert.Equal(900000, lData.CalculateSetupTimeAsMilliSeconds(lOp, lM1, false, lType, At(0, 8), lCodes, true, true));
            Assert.Equal(600000, lData.CalculateSetupTimeAsMilliSeconds(lOp, lM1, false, lType, At(0, 8), lCodes, true, false));
            Assert.Equal(120000, lData.CalculateSetupTimeAsMilliSeconds(lOp, lM1, true, lType, At(0, 8), null, true, false));
            Assert.Equal(0, lData.CalculateSetupTimeAsMilliSeconds(lOp, lM1, false, lType, At(0, 8), lCodes, false, true));
        }

        [Fact]
        public void Conversions_UnitsAndTimes()
        {
            // 24 in unit 2, with numerator 12 over denominator 1, converts to 24 / 12 = 2 in unit
            // 1.
            Assert.Equal(2, Utils.ConvertQuUnitToQuUnit1(new Product { Numerator_1 = 12, Denominator_1 = 1 }, 24, TQuantityUnit.quQuantityUnit2));
            Assert.Equal(1.5, Utils.ConvertTimeTo(90, TTimeUnit.tuMinute, TTimeUnit.tuHour));
            Assert.Equal(7200, Utils.ConvertTimeTo(2, TTimeUnit.tuHour, TTimeUnit.tuSecond));
            Assert.Equal(90000, Utils.ConvertTimeToMilliSecond(1.5, TTimeUnit.tuMinute));
        }

        [Theory]
        [InlineData(TQuantityUnit.quQuantityUnit2)]
        [InlineData(TQuantityUnit.quQuantityUnit3)]
        public void Conversion_ThrowsOnZeroNumerator(TQuantityUnit pUnit)
        {
            // A new Product is used as the zero-numerator case. The conversion must throw a
            // BaseAlgorithmException that wraps another BaseAlgorithmException, for unit 2 and
            // unit 3 alike.
            BaseAlgorithmException lEx = Assert.Throws<BaseAlgorithmException>(() => Utils.ConvertQuUnitToQuUnit1(new Product(), 5, pUnit));
            Assert.IsType<BaseAlgorithmException>(lEx.InnerException);
        }

        [Fact]
        public void ScheduleRecordQueries()
        {
            JobScheduleInfoList lList = new JobScheduleInfoList();
            Record(lList, "M1", At(0, 10), At(0, 11), 7).Save();
            JobScheduleInfo lM2 = Record(lList, "M2", At(0, 8), At(0, 9), 5);
            lM2.UseForAvailability = false;
            lM2.Save();
            JobScheduleInfo lUak = Record(lList, "M1", At(0, 12), At(0, 13), 4);
            lUak.IsUAKRecord = lUak.UakContinues = true;
            lUak.Save();
            JobScheduleInfo lContinued = Record(lList, "M1", At(0, 14), At(0, 15), 3);
            lContinued.ContinuedJobScheduleInfo = true;
            lContinued.Save();

            // By start time the M2 record at 08:00 comes first. Passing true instead gives the
            // 10:00 record, so the record with UseForAvailability off is passed over.
            Assert.Same(lM2, lList.GetFirstScheduleInfo());
            Assert.Equal(At(0, 10), lList.GetFirstScheduleInfo(true).StartDate);
            Assert.Same(lContinued, lList.GetLastScheduleInfo());
            Assert.Same(lM2, lList.GetLastScheduleInfoOnMachine("M2"));
            // The totals leave out the UAK record's 4 units. The list total is 7 + 5 + 3 = 15, and
            // M1 alone is 7 + 3 = 10.
            Assert.Equal(15, lList.GetScheduledQuantity());
            Assert.Equal(10, lList.GetScheduledQuantityOnMachine(Mach("M1"), "M1"));
            // On an oven the continued pieces of a batch are not counted again.
            Assert.Equal(7, lList.GetScheduledQuantityOnMachine(Mach("M1", TMachineType.mtOven), "M1"));
            Assert.Same(lUak, lList.GetUakContinuesJobScheduleInfoOnMachine("M1"));
            Assert.Null(lList.GetUakContinuesJobScheduleInfoOnMachine("M2"));
        }

        [Fact]
        public void SimpleSchedule_CutsSlotsAndLinksPreviousOperation()
        {
            PlantMachine lM1 = Mach("M1"), lM2 = Mach("M2");
            PlantOperation lOp = Op(lM1, 40);
            // A 30-minute setup runs from 15:30 to 16:00. The 40 units at 20 an hour then need two
            // hours: 16:00-17:00 on Monday, and 08:00-09:00 on Tuesday after the window closes.
            lOp.SimpleSchedule(lM1, At(0, 15.5), 1800000);

            Assert.Equal(new[] { "sitSetupTime 0 15:30-16:00", "sitSchedule 20 16:00-17:00", "sitSchedule 20 08:00-09:00" },
                lOp.ScheduleInfoList.ToList().Select(x => x.ScheduleInfoType + " " + x.OperationQuantity + " " + x.StartDate.ToString("HH:mm") + "-" + x.EndDate.ToString("HH:mm")));
            Assert.True(lOp.IsScheduled);

            PlantOperation lNext = NextOp(lOp.Job, lM2, 40);
            // Scheduling the second operation on M2 records a material use of all 40 units from M1
            // to M2. It also registers the second operation as a consumer of the first.
            lNext.SimpleSchedule(lM2, At(1, 9));
            MaterialUse lUse = (MaterialUse)lNext.UsedCandidateOperationList.GetUsedCandidateOperation(0);
            Assert.Equal(new object[] { 40d, "M1", "M2" }, new object[] { lUse.Quantitiy, lUse.MachineCode, lUse.ConsumerMachineCode });
            Assert.Equal(1, lOp.ConsumingOperationList.ConsumingOperationCount);
        }

        [Theory]
        [InlineData(100, 100, false, true)]
        [InlineData(30, 45, true, false)]
        [InlineData(30, 55, true, true)]
        [InlineData(30, 55, false, false)]
        public void PreRequirements_FromReservedStockCandidateJobsAndFreeStock(double pReserved, double pOnhand, bool pSupplierScheduled, bool pExpected)
        {
            // Need 100: reserved stock first, then the 50 of a scheduled supplier job, then free
            // stock (on hand minus reserved) up to 40.
            PlantMachine lM1 = Mach("M1");
            Product lRaw = new Product { Code = "HAM" };
            ((InventoryOnhandInfo)lRaw.InventoryOnhandInfo).OnhandQuantity = pOnhand;
            ((InventoryOnhandInfo)lRaw.InventoryOnhandInfo).Reserved["IE-9"] = pReserved;
            PlantOperation lSupplier = Op(lM1, 50, "IE-SUP", "HAM");
            if (pSupplierScheduled)
                lSupplier.SimpleSchedule(lM1, At(0, 8));
            PreRequirement lPre = new PreRequirement { RequirementQuantity = 100, UnitPreRequirementQuantity = 1, UsableMaxInventoryOnhandQuantity = 40, Product = lRaw };
            ((CandidateJobList)lPre.CandidateJobList).Add(new PlantCandidateJob { Job = lSupplier.Job, UsableQuantity = 50 });
            PlantOperation lOp = Op(lM1, 100);
            ((PreRequirementList)lOp.Job.PreRequirementList).Add(lPre);

            // Traced against a need of 100, with the free stock cap at 40. Row 1: 100 reserved
            // covers it. Row 2: 30 reserved + 50 supplier + (45 - 30) free = 95, which falls
            // short. Row 3: 30 + 50 + 25 = 105, which is enough. Row 4: with the supplier
            // unscheduled, 30 + 25 = 55 falls short.
            Assert.Equal(pExpected, lOp.PreRequrimentsDoneControl());
        }

        [Fact]
        public void JobList_ContainsUnScheduledJob()
        {
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 10);
            JobList lJobs = new JobList();
            lJobs.Add(lOp.Job);
            // The job's only operation is unscheduled until the SimpleSchedule call, so the flag
            // flips once it is placed.
            Assert.True(lJobs.ContainsUnScheduledJob());
            lOp.SimpleSchedule(lM1, At(0, 8));
            Assert.False(lJobs.ContainsUnScheduledJob());
        }

        [Fact]
        public void PreRequirements_LaterOperationWaitsForPrevious()
        {
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 10);
            PlantOperation lNext = NextOp(lOp.Job, lM1, 10);
            // The second operation reports its prerequisites unmet until the first operation of
            // the same job is scheduled.
            Assert.False(lNext.PreRequrimentsDoneControl());
            lOp.SimpleSchedule(lM1, At(0, 8));
            Assert.True(lNext.PreRequrimentsDoneControl());
        }

        [Theory]
        [InlineData(ELotValuePolicy.lvDisable, 10, 0, "25@08:00-09:15")]
        [InlineData(ELotValuePolicy.lvEnable, 10, 0, "10@08:00-08:30 10@08:30-09:00 5@09:00-09:15")]
        [InlineData(ELotValuePolicy.lvAuto, -1, 0, "10@08:00-08:30 10@08:30-09:00 5@09:00-09:15")]
        [InlineData(ELotValuePolicy.lvEnable, 10, 15, "5@08:30-09:00 5@09:00-09:15")]
        public void LotValues_ByPolicyLessConsumed(ELotValuePolicy pPolicy, double pMachineLot, double pConsumed, string pExpected)
        {
            PlantMachine lM1 = Mach("M1");
            lM1.QuantityToNextOperation = pMachineLot;
            PlantOperation lOp = Op(lM1, 25);
            // 25 units at 20 an hour fill 08:00-09:15. The expected lots split this at 10 units
            // per 30 minutes, except when lots are disabled. With 15 units consumed, the first lot
            // and half the second are gone, leaving 5 in 08:30-09:00 and 5 in 09:15.
            lOp.SimpleSchedule(lM1, At(0, 8));
            if (pConsumed > 0)
                lOp.Job.ConsumingJobList.AddConsumingJob("IE-2", At(1, 0), At(1, 1), pConsumed, "M1", "M2", "010", "010");

            var lLots = Utils.GetLotValueList(lOp.Job, lOp, lOp.Job.Product, false, pPolicy);
            Assert.Equal(pExpected, string.Join(" ", lLots.Select(x => x.Quantity + "@" + x.StartDate.ToString("HH:mm") + "-" + x.EndDate.ToString("HH:mm"))));
        }

        [Fact]
        public void OptionList_AddAndReadValues()
        {
            ScheduleOptionList lList = new ScheduleOptionList();
            lList.AddCheckBoxToScheduleOptionList("KAYNAK", "Kaynaklar Dikkate Alınsın", true);
            lList.AddCheckBoxToScheduleOptionList("BOLME", "İş Bölünsün", false);
            lList.AddComboBoxToScheduleOptionList("KURAL", "Sıralama", "alEDD",
                new List<KeyValuePair<string, string>> { new("alEDD", "En erken teslim"), new("alSPT", "En kısa süre") }, true);
            lList.AddRadioGrupToScheduleOptionList("LOT", "Lot", new List<KeyValuePair<string, string>> { new("0", "Kapalı"), new("1", "Açık") }, "1");
            lList.AddTextEditToScheduleOptionList(TValueType.vtTextEdit, "GUN", "Gün", "45");

            Assert.True(lList.GetOptionValue("KAYNAK", false));
            Assert.False(lList.GetOptionValue("BOLME", true));
            Assert.Equal("alEDD", lList.GetOptionValue("KURAL", ""));
            // The expected value list starts with the default, then "NONE", then the given keys in
            // order.
            Assert.Equal(new[] { "alEDD", "NONE", "alEDD", "alSPT" }, lList.GetScheduleOptionByName("KURAL").ScheduleOptionValueList.ToList().Select(x => x.Name));
            // The radio group stores the string "1", and reading it with an int default returns 1.
            // A missing name gives back the supplied default.
            Assert.Equal(1, lList.GetOptionValue("LOT", 0));
            Assert.Equal(45, lList.GetOptionValue("GUN", 30));
            Assert.Equal(30, lList.GetOptionValue("YOK", 30));
        }

        [Fact]
        public void OptionList_Errors()
        {
            ScheduleOptionList lList = new ScheduleOptionList();
            lList.AddCheckBoxToScheduleOptionList("KAYNAK", "Kaynaklar", false);
            // A second option with an existing name must throw ScheduleOptionAddGetException.
            Assert.Throws<ScheduleOptionAddGetException>(() => lList.AddCheckBoxToScheduleOptionList("KAYNAK", "Kaynaklar", true));
            // This is a call on a null list that still reaches the method, so it is an extension
            // method; the test expects it to report BaseAlgorithmException.
            Assert.Throws<BaseAlgorithmException>(() => ((IScheduleOptionList)null).AddComboBoxToScheduleOptionList("X", "X", "", new List<KeyValuePair<string, string>>()));
        }
    }
}
