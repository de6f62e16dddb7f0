using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>
    /// The algorithm's side of a host job. TopProductJob is the job of the top product this job
    /// feeds, null for a top job; the due-date rule walks up this chain on ties.
    /// </summary>
    public class Job
    {
        public IJob JobItem;
        public IProduct Product;
        public IProductionOrder ProductionOrder;
        public Job TopProductJob;

        public Job(IJob pJobItem)
        {
            JobItem = pJobItem;
            Product = pJobItem.Product;
            ProductionOrder = pJobItem.ProductionOrder;
        }
    }
}
