/*
 * Checks BaseCustomComparer, which orders a machine's candidate operations by a list of dispatch
 * rules. One theory sorts the same three candidates under each single rule and reads the resulting
 * order from their production order numbers. A fact then shows how a tie under the first rule is
 * settled, first by the top products' due dates and then by the next rule in the list.
 */
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;
using Xunit;

namespace BaseAlgorithm.Tests
{
    public class ComparerTests : PlantTest
    {
        /// <summary>
        /// The pDueDay, pSetupSeconds and pPriority values differ across the three operations on
        /// M1, and so do the product codes and numeric field set below, so every rule gives a full
        /// order with no ties.
        /// </summary>
        private static List<OperationProdResourceMachineInfo> ThreeCandidates()
        {
            PlantMachine lM1 = Mach("M1");
            PlantOperation[] lOps =
            {
                Op(lM1, 10, "IE-1", pDueDay: 3, pSetupSeconds: 600, pPriority: 2),
                Op(lM1, 40, "IE-2", pDueDay: 2, pSetupSeconds: 1200, pPriority: 3),
                Op(lM1, 20, "IE-3", pDueDay: 4, pSetupSeconds: 300, pPriority: 1),
            };
            // The field values are numeric, so descending order is 10, 9, 2, which gives IE-2,
            // IE-3, IE-1. Compared as text, "9" would sort first instead.
            string[] lCode1 = { "B", "A", "C" }, lCode5 = { "Z", "X", "Y" }, lField1 = { "2", "10", "9" };
            for (int i = 0; i < 3; i++)
            {
                ((Product)lOps[i].Job.Product).Code1 = lCode1[i];
                ((Product)lOps[i].Job.Product).Code5 = lCode5[i];
                ((UserDefinedFieldList)lOps[i].Job.Product.UserDefinedFields).Add(new UserDefinedField { ValueType = TUserDefinedValueType.uvtNumeric, Value = lField1[i] });
            }
            return Candidates(new Machine(Data(), lM1), lOps);
        }

        /// <summary>
        /// Worked case for alEDD: pDueDay values 3, 2, 4 sort to IE-2, IE-1, IE-3, and alLDD is the
        /// reverse. For alItemCode5ASC, the codes Z, X, Y sort to X, Y, Z, which gives IE-2, IE-3,
        /// IE-1.
        /// </summary>
        [Theory]
        [InlineData(TAlgorithmSortType.alEDD, "IE-2 IE-1 IE-3")]
        [InlineData(TAlgorithmSortType.alLDD, "IE-3 IE-1 IE-2")]
        [InlineData(TAlgorithmSortType.alMINSETUP, "IE-3 IE-1 IE-2")]
        [InlineData(TAlgorithmSortType.alMAXSETUP, "IE-2 IE-1 IE-3")]
        [InlineData(TAlgorithmSortType.alSPT, "IE-1 IE-3 IE-2")]
        [InlineData(TAlgorithmSortType.alLPT, "IE-2 IE-3 IE-1")]
        [InlineData(TAlgorithmSortType.alPRODORPRIASC, "IE-3 IE-1 IE-2")]
        [InlineData(TAlgorithmSortType.alItemCode1ASC, "IE-2 IE-1 IE-3")]
        [InlineData(TAlgorithmSortType.alItemCode5ASC, "IE-2 IE-3 IE-1")]
        [InlineData(TAlgorithmSortType.alItemUserDefField1DESC, "IE-2 IE-3 IE-1")]
        public void Sort_ByDispatchRule(TAlgorithmSortType pRule, string pExpected)
        {
            var lItems = ThreeCandidates();
            lItems.Sort(new BaseCustomComparer(new List<TAlgorithmSortType> { pRule }));
            Assert.Equal(pExpected, string.Join(" ", lItems.Select(x => x.Job.ProductionOrder.Number)));
        }

        [Fact]
        public void Tie_PassesToTopProductJobThenNextCriterion()
        {
            PlantMachine lM1 = Mach("M1");
            var lItems = Candidates(new Machine(Data(), lM1), Op(lM1, 10, "IE-1", pSetupSeconds: 1200), Op(lM1, 10, "IE-2", pSetupSeconds: 300));
            OperationProdResourceMachineInfo x = lItems[0], y = lItems[1];

            // Only pSetupSeconds differs (1200 against 300), so alEDD alone reports a tie.
            Assert.Equal(0, new BaseCustomComparer(new List<TAlgorithmSortType> { TAlgorithmSortType.alEDD }).Compare(x, y));
            BaseCustomComparer lComparer = new BaseCustomComparer(new List<TAlgorithmSortType> { TAlgorithmSortType.alEDD, TAlgorithmSortType.alMINSETUP });
            // Adding alMINSETUP breaks the tie by setup, so x, with 1200, sorts after y.
            Assert.Equal(1, lComparer.Compare(x, y));
            Assert.Equal(-1, lComparer.Compare(y, x));

            // Equal due dates are settled first by the top products' due dates.
            x.Job.TopProductJob = new Job(Op(lM1, 1, "UST-1", pDueDay: 1).Job);
            y.Job.TopProductJob = new Job(Op(lM1, 1, "UST-2", pDueDay: 5).Job);
            // Top product due days 1 and 5 decide before alMINSETUP is reached, so x now sorts
            // first despite its larger setup.
            Assert.Equal(-1, lComparer.Compare(x, y));
        }
    }
}
