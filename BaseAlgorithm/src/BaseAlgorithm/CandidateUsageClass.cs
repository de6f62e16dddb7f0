/*
 * Records one source a slot can draw from: a job operation on a machine, product inventory on
 * hand, or a candidate document, with CandidateType set by the constructor used. Each constructor
 * starts the usage as unused with nothing consumed. Only the job form takes a machine code and
 * processor count; the others use an empty code and 1.
 */
using System;
using System.Linq;
using ScheduleDataModel;

namespace BaseAlgorithm
{
    public class CandidateUsageClass
    {
        public IJob CandidateJob;
        public IOperation CandidateJobOperation;
        public IProduct UsedProduct;
        public DateTime StartDate;
        public DateTime EndDate;
        /// <summary>
        /// No constructor sets this, so it stays 0 until a caller assigns it.
        /// </summary>
        public double Quantity;
        public double UsedQuantity;
        public TCandidateType CandidateType;
        public bool ReservedInventoryUsage;
        public bool Used;
        public double UsingProcessorCount;
        public ICandidateDocument CandidateDocument;

        public double RemainingQuantity
        {
            // Never negative: a Quantity of 5 with 7 used gives 0, not -2.
            get { return Math.Max(Quantity - UsedQuantity, 0); }
        }

        public string MachineCode { get; set; }

        public CandidateUsageClass(IJob pCandidateJob, IOperation pCandidateJobOperation, string pMachineCode, double pUsingProcessorCount)
        {
            CandidateJobOperation = pCandidateJobOperation;
            CandidateJob = pCandidateJob;
            CandidateType = TCandidateType.ctJob;
            ReservedInventoryUsage = false;
            Used = false;
            UsedQuantity = 0;
            MachineCode = pMachineCode;
            UsingProcessorCount = pUsingProcessorCount;
        }

        public CandidateUsageClass(IProduct pUsedProduct)
        {
            UsedProduct = pUsedProduct;
            CandidateType = TCandidateType.ctInventoryOnHand;
            Used = false;
            UsedQuantity = 0;
            MachineCode = "";
            UsingProcessorCount = 1;
        }

        public CandidateUsageClass(ICandidateDocument pCandidateDocument)
        {
            CandidateDocument = pCandidateDocument;
            CandidateType = TCandidateType.ctDocument;
            Used = false;
            UsedQuantity = 0;
            MachineCode = "";
            UsingProcessorCount = 1;
        }
    }
}
