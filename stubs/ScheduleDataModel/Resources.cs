// Stand-in for the scheduling host's production resources (tools, moulds, crews): the resource
// sets an operation or machine may use, with their pairs and available counts.
namespace ScheduleDataModel
{
    public class ProductionResourceInfo : IProductionResourceInfo
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public double AvailableProductionResourceCount { get; set; }
    }

    public class ProdResource : IProdResource
    {
        public IProductionResourceInfo ProductionResourceInfo { get; set; }

        public ProdResource(string pCode, string pName, double pAvailableCount)
        {
            ProductionResourceInfo = new ProductionResourceInfo { Code = pCode, Name = pName, AvailableProductionResourceCount = pAvailableCount };
        }
    }

    public class ProdResourceList : ItemList<IProdResource>, IProdResourceList
    {
        public int ProdResourceCount { get { return Items.Count; } }
        public IProdResource GetProdResource(int index) { return Get(index); }
    }

    /// <summary>One requirement: RequiredProdResourceCount of any of the resources in the list.</summary>
    public class ProdResourcePair : IProdResourcePair
    {
        public int RequiredProdResourceCount { get; set; }
        public double LifetimeConsumption { get; set; }
        public IProdResourceList ProdResourceList { get; set; } = new ProdResourceList();
    }

    public class ProdResourcePairList : ItemList<IProdResourcePair>, IProdResourcePairList
    {
        public int ProdResourcePairCount { get { return Items.Count; } }
        public IProdResourcePair GetProdResourcePair(int index) { return Get(index); }
    }

    public class ProdResourceSet : IProdResourceSet
    {
        public int SetNo { get; set; }
        public int SetPriorityNumber { get; set; }
        public IProdResourcePairList ProdResourcePairList { get; set; } = new ProdResourcePairList();
    }

    public class ProdResourceSetList : ItemList<IProdResourceSet>, IProdResourceSetList
    {
        public int ProdResourceSetCount { get { return Items.Count; } }
        public IProdResourceSet GetProdResourceSet(int index) { return Get(index); }
    }
}
