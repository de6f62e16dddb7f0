using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>
    /// One production resource a candidate needs: the resource, how many, its lifetime consumption
    /// per unit produced, and the priority and number of the set it comes from.
    /// </summary>
    public class ProdResourceClass
    {
        public IProdResource ProdResource;
        public string ProdResourceCode;
        public int RequiredProdResourceCount;
        public double LifetimeConsumption;
        public int Priority;
        public int SetNo;

        public ProdResourceClass(IProdResource pProdResource, int pRequiredCount, double pLifetimeConsumption, int pSetPriority, int pSetNo)
        {
            ProdResource = pProdResource;
            ProdResourceCode = pProdResource.ProductionResourceInfo.Code;
            RequiredProdResourceCount = pRequiredCount;
            LifetimeConsumption = pLifetimeConsumption;
            Priority = pSetPriority;
            SetNo = pSetNo;
        }

        /// <summary>
        /// Sets the count. Every caller passes true and the flag changes nothing here: a candidate
        /// whose count goes above the available number is dropped by the check that follows.
        /// </summary>
        public void SetRequiredProdResourceCount(int pCount, bool pFlag)
        {
            RequiredProdResourceCount = pCount;
        }

        /// <summary>A separate object with the same values, so candidates never share counts.</summary>
        internal ProdResourceClass Copy()
        {
            return (ProdResourceClass)MemberwiseClone();
        }
    }
}
