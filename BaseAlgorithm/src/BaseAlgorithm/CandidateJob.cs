/*
 * Wraps a candidate job item and keeps the original item, a Job built from its job, and its usable
 * quantity.
 */
using ScheduleDataModel;

//Rakip parçacıkların yerleşimini hakkındaki bilgileri tutar.
namespace BaseAlgorithm
{
    public class CandidateJob
    {
        public ICandidateJob CandidateJobItem;
        public Job Job;
        public double UsableQuantity;

        public CandidateJob(ICandidateJob pCandidateJobItem)
        {
            CandidateJobItem = pCandidateJobItem;
            Job = new Job(pCandidateJobItem.Job);
            UsableQuantity = pCandidateJobItem.UsableQuantity;
        }
    }
}
