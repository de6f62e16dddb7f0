/*
 * Checks how Machine turns operations into candidates and schedules them. The assertions cover the
 * candidates' start and completion times, their production resource items, and the machine's
 * availableTime. Resource sets act as alternatives: each candidate counts resources on its own,
 * and a shortage fails only when no set fits. Other tests cover fixed start times, boiler batch
 * windows, manual assembly machines, and subcontractor departures. Several tests set the static
 * Utility.ProdResourceControl to true before building candidates.
 */
using System;
using System.Linq;
using ScheduleDataModel;
using Xunit;

namespace BaseAlgorithm.Tests
{
    public class MachineTests : PlantTest
    {
        /// <summary>
        /// The same operation is turned into candidates twice. The first time, with resource
        /// control as it stands, it gives one candidate with no resource items. The second time,
        /// with resource control on, it gives one candidate per usable resource in the pair.
        /// </summary>
        [Fact]
        public void Candidates_WithoutAndWithProdResources()
        {
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 20);
            AddSet(lOp, 1, Pair(1, R("A", 2), R("B", 1)));

            Machine lMachine = new Machine(Data(), lM1);
            Assert.Empty(Candidates(lMachine, lOp).Single().ProdResourceItems);

            // The fixed operation test shows that Candidates returns the machine's whole list, so
            // the list is emptied here to keep only the candidates built with resource control on.
            lMachine.OperationProdResourceMachineInfos.Clear();
            Utility.ProdResourceControl = true;
            var lItems = Candidates(lMachine, lOp);
            // A is listed twice (two available) but gives one candidate.
            Assert.Equal(new[] { "A", "B" }, lItems.Select(x => x.ProdResourceItems.Single().ProdResourceCode));
            // Choosing a resource changes neither candidate's start, since both expect At(0, 8).
            Assert.All(lItems, x => Assert.Equal(At(0, 8), x.StartTime));

            // The records use the chosen resource only, not the other one of its pair.
            Schedule(lMachine, lItems[1]);
            Assert.All(lItems[1].MyList, x => Assert.Equal("B", ((JobScheduleInfo)x).ProdResourceUsages.Cast<ProdResourceUsage>().Single().ProdResourceCode));
        }

        [Fact]
        public void Candidates_DoNotShareResourceCounts()
        {
            // Pair 1 chooses A or C; pairs 2 and 3 each add one B (two available).
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 20);
            AddSet(lOp, 1, Pair(1, R("A", 1), R("C", 1)), Pair(1, R("B", 2)), Pair(1, R("B", 2)));
            Utility.ProdResourceControl = true;

            var lItems = Candidates(new Machine(Data(), lM1), lOp);
            // Each expected text joins a resource code with its required count. B, from pairs 2
            // and 3, appears once with count 2 in both candidates, so the second candidate is not
            // refused the B that the first one already counted.
            Assert.Equal(new[] { "A1B2", "C1B2" }, lItems.Select(x => string.Concat(x.ProdResourceItems.Select(p => p.ProdResourceCode + p.RequiredProdResourceCount))));
        }

        [Fact]
        public void ResourceShortage_InMiddlePair_LeavesNoCandidate()
        {
            // Pairs 1 and 2 together need two B of one; pair 3 must not start the candidates again.
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 20);
            AddSet(lOp, 1, Pair(1, R("B", 1)), Pair(1, R("B", 1)), Pair(1, R("A", 1)));
            Utility.ProdResourceControl = true;

            // The shortage surfaces two exceptions deep, so the message is checked on the inner
            // exception of the inner exception.
            BaseAlgorithmException lEx = Assert.Throws<BaseAlgorithmException>(() => Candidates(new Machine(Data(), lM1), lOp));
            Assert.Contains("kaynağının miktarı ihtiyaç miktarından azdır", lEx.InnerException.InnerException.Message);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ResourceShortage_FailsOnlyWhenNoSetFits(bool pSecondSet)
        {
            PlantMachine lM1 = Mach("M1");
            PlantOperation lOp = Op(lM1, 20);
            AddSet(lOp, 1, Pair(3, R("A", 2)));
            if (pSecondSet)
                AddSet(lOp, 2, Pair(1, R("B", 1)));
            Utility.ProdResourceControl = true;
            Machine lMachine = new Machine(Data(), lM1);

            // Sets are alternatives: set 1 cannot be met and is passed over, and the single
            // candidate uses B from set 2. Without set 2 the same shortage throws.
            if (pSecondSet)
                Assert.Equal("B", Candidates(lMachine, lOp).Single().ProdResourceItems.Single().ProdResourceCode);
            else
            {
                BaseAlgorithmException lEx = Assert.Throws<BaseAlgorithmException>(() => Candidates(lMachine, lOp));
                Assert.Contains("kaynağının miktarı ihtiyaç miktarından azdır", lEx.InnerException.InnerException.Message);
            }
        }

        [Fact]
        public void ManualAssembly_NeedsResourceControl()
        {
            PlantMachine lM1 = Mach("MM1", TMachineType.mtManuelAssembly);
            BaseAlgorithmException lEx = Assert.Throws<BaseAlgorithmException>(() => Candidates(new Machine(Data(), lM1), Op(lM1, 10)));
            // Unlike the shortage tests, this failure's message sits on the first inner exception.
            Assert.Contains("Kaynaklar Dikkate Alınsın", lEx.InnerException.Message);
        }

        [Fact]
        public void Schedule_PlacesCandidateAndMovesMachineOn()
        {
            PlantMachine lM1 = Mach("M1");
            Machine lMachine = new Machine(Data(), lM1);
            var lItems = Candidates(lMachine, Op(lM1, 20, "IE-1", pSetupSeconds: 600), Op(lM1, 10, "IE-2"));
            var lFirst = lItems[0];
            // Setup and run are kept in milliseconds: 600000 corresponds to the 600 passed as
            // pSetupSeconds.
            Assert.Equal(600000, lFirst.SetupTimeAsMilliSecond);
            Assert.Equal(3600000, lFirst.RunTimeAsMilliSecond);

            Schedule(lMachine, lFirst);

            // Scheduling writes two records with different starts, and the first one starts at the
            // candidate's StartTime.
            Assert.Equal(new[] { At(0, 8), At(0, 8 + 1 / 6.0) }, lFirst.MyList.Select(x => x.StartDate));
            Assert.Equal(At(0, 8), lFirst.StartTime);
            Assert.Equal(At(0, 9 + 1 / 6.0), lFirst.CompletionTime);
            Assert.True(lFirst.Operation.OperationItem.IsScheduled);
            // Scheduling moves availableTime to the completion time, and the other candidate's
            // StartTime follows it, so StartTime comes from the machine's current state rather
            // than from a stored value.
            Assert.Equal(lFirst.CompletionTime, lMachine.availableTime);
            Assert.Equal(lFirst.CompletionTime, lItems[1].StartTime);
            Assert.Same(lFirst, lMachine.GetScheduledOperationProdResourceMachineInfoAt(At(0, 9)));
            // The lookup excludes the completion instant, so a job that ends at a given time does
            // not hold that time.
            Assert.Null(lMachine.GetScheduledOperationProdResourceMachineInfoAt(lFirst.CompletionTime));
        }

        [Fact]
        public void FixedOperation_DoesNotStartBeforeItsFixedTime()
        {
            PlantMachine lM1 = Mach("M1");
            Machine lMachine = new Machine(Data(), lM1);
            PlantOperation lOp = Op(lM1, 20, "IE-1");
            // isFixed, together with the fixMachineStartTime entry keyed by the machine code "M1",
            // pins this operation's start on that machine.
            Operation lFixed = new Operation(lOp) { isFixed = true };
            lFixed.fixMachineStartTime["M1"] = At(3, 8);
            lMachine.AddOperationProdResourceMachineInfoList(new Job(lOp.Job), lFixed, lM1);
            var lItems = Candidates(lMachine, Op(lM1, 10, "IE-2"));
            Schedule(lMachine, lItems[1]);
            // Scheduling the other candidate first does not pull the fixed one earlier than its
            // pinned start.
            Assert.Equal(At(3, 8), lItems[0].StartTime);
        }

        [Fact]
        public void Boiler_WindowIsTheBatchRunNotItsSetup()
        {
            PlantMachine lB1 = Mach("B1", TMachineType.mtBoiler, 120, 50);
            Machine lMachine = new Machine(Data(), lB1);
            var lItems = Candidates(lMachine, Op(lB1, 30, "IE-1", pSetupSeconds: 600), Op(lB1, 40, "IE-2"));

            Schedule(lMachine, lItems[0]);
            var lWindow = lMachine.BoilerStartEndDateList.Single();
            // The boiler window covers only the batch run: it opens after the first candidate's
            // setup, while that candidate's own StartTime still includes the setup.
            Assert.Equal(new[] { At(0, 8 + 1 / 6.0), At(0, 10 + 1 / 6.0) }, new[] { lWindow.StartDate, lWindow.EndDate });
            Assert.Equal(new[] { At(0, 8), At(0, 10 + 1 / 6.0) }, new[] { lItems[0].StartTime, lItems[0].CompletionTime });
            lMachine.availableTime = At(0, 8);
            // With the machine sent back to its start, a later candidate joins at the window's
            // start rather than at the earlier setup start.
            Assert.Equal(lWindow.StartDate, lItems[1].StartTime);
        }

        [Theory]
        [InlineData(false, 10)]
        [InlineData(true, 8)]
        public void Boiler_CandidateJoinsMatchingWindow(bool pMixProducts, double pOtherProductHour)
        {
            // Batches of 50 take two hours.
            PlantMachine lB1 = Mach("B1", TMachineType.mtBoiler, 120, 50);
            // WorkDifferentProductOnBoiler decides whether IE-3 (product Q) may share the window
            // opened for P. The InlineData pairs false with 10, the window's end, and true with 8,
            // its start.
            lB1.WorkDifferentProductOnBoiler = pMixProducts;
            Machine lMachine = new Machine(Data(), lB1);
            var lItems = Candidates(lMachine, Op(lB1, 30, "IE-1", "P"), Op(lB1, 40, "IE-2", "P"), Op(lB1, 20, "IE-3", "Q"));

            Schedule(lMachine, lItems[0]);
            Assert.Equal(At(0, 10), lItems[1].StartTime);
            var lWindow = lMachine.BoilerStartEndDateList.Single();
            Assert.Equal(new[] { At(0, 8), At(0, 10) }, new[] { lWindow.StartDate, lWindow.EndDate });

            // Sent back to the morning, the same product joins the window; another product waits
            // for its end unless the boiler may mix products.
            lMachine.availableTime = At(0, 8);
            Assert.Equal(At(0, 8), lItems[1].StartTime);
            Assert.Equal(At(0, pOtherProductHour), lItems[2].StartTime);

            // Removing the first candidate's window leaves the list empty, because it was the only
            // window.
            lMachine.RemoveBoilerStartEndDatesList(lItems[0]);
            Assert.Empty(lMachine.BoilerStartEndDateList);
        }

        [Theory]
        [InlineData(TMachineType.mtManuelAssembly, 11)]
        [InlineData(TMachineType.mtSingleProcessor, 10)]
        public void ManualAssembly_SkipsTimeHeldByScheduledJob(TMachineType pType, double pFreeHour)
        {
            PlantMachine lM1 = Mach("MM1", pType);
            PlantOperation lLong = Op(lM1, 40, "IE-1"), lShort = Op(lM1, 20, "IE-2");
            AddSet(lLong, 1, Pair(1, R("A", 1)));
            AddSet(lShort, 1, Pair(1, R("A", 1)));
            Utility.ProdResourceControl = true;
            Machine lMachine = new Machine(Data(), lM1);
            // Both operations get a set with A, so they compete for the same resource.
            var lItems = Candidates(lMachine, lLong, lShort);

            lMachine.availableTime = At(0, 10);
            Schedule(lMachine, lItems[1]);          // 10:00-11:00
            lMachine.availableTime = At(0, 8);
            Schedule(lMachine, lItems[0]);          // 08:00-10:00

            // After the long job ends where the short job starts, a manual assembly machine moves
            // past the time the short job holds, to 11, while a single processor stays at 10.
            Assert.Equal(At(0, pFreeHour), lMachine.availableTime);
        }

        [Fact]
        public void Subcontractor_StartsAtFirstDepartureInWorkingTime()
        {
            PlantMachine lS1 = Mach("F1", TMachineType.mtSubcontractor);
            // Monday 07:00 is outside working time; Wednesday 14:00 is the first usable departure.
            lS1.DepartureLogistics.Add(new SubcontractorLogistic { DayOfWeek = 1, Time = TimeSpan.FromHours(7) });
            lS1.DepartureLogistics.Add(new SubcontractorLogistic { DayOfWeek = 3, Time = TimeSpan.FromHours(14) });

            // The Monday departure is skipped because it falls outside working time, so on
            // construction availableTime is already the Wednesday departure, At(2, 14).
            Assert.Equal(At(2, 14), new Machine(Data(), lS1).availableTime);
        }
    }
}
