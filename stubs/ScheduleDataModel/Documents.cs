// Stand-in for the scheduling host's documents: a document (type and number) a job may take
// material from, and a job's lists of candidate documents and of the documents it used.
namespace ScheduleDataModel
{
    public class Document : IDocument, ICandidateDocument, IUsedCandidateDocument
    {
        public string DocumentType { get; set; }
        public string DocNumber { get; set; }
    }

    public class CandidateDocumentList : ItemList<ICandidateDocument>, ICandidateDocumentList
    {
        public int CandidateDocumentCount { get { return Items.Count; } }
        public ICandidateDocument GetCandidateDocument(int index) { return Get(index); }
    }

    public class UsedCandidateDocumentList : ItemList<IUsedCandidateDocument>, IUsedCandidateDocumentList
    {
        public int UsedCandidateDocumentCount { get { return Items.Count; } }
        public IUsedCandidateDocument GetUsedCandidateDocument(int index) { return Get(index); }
    }
}
