// Stand-in for the scheduling host's data model: the interfaces the library is given, with only
// the members it calls. The classes in the other files of this folder implement them in memory.
using System;

namespace ScheduleDataModel
{
    public interface IAvailableTime { DateTime StartTime { get; } DateTime EndTime { get; } }
    public interface IAvailableTimeList { IAvailableTime GetNextAvailableTimeAfterTime(DateTime time); }

    public interface IScheduleData
    {
        DateTime StartDate { get; }
        ISpecialParameterList SpecialParameterList { get; }
        double CalculateSetUpTime(ISetupTimeParams p);
        double CalculateSetUpTimeForNextOperation(ISetupTimeParams p);
    }
    public interface ISpecialParameter { string Value { get; } }
    public interface ISpecialParameterList { ISpecialParameter GetSpecialParameterByGroupAndKeyCode(string group, string keyCode); }
    public interface ISetupTimeParams { TSetupTimeType SetupTimeType { get; set; } void AddProdResource(string prodResourceCode); }

    public interface IProduct
    {
        string Code { get; }
        string ConfigCode { get; }
        string Code1 { get; }
        string Code2 { get; }
        string Code3 { get; }
        string Code4 { get; }
        string Code5 { get; }
        string GroupCode { get; }
        string ProductionGroup { get; }
        double Numerator_1 { get; }
        double Denominator_1 { get; }
        double Numerator_2 { get; }
        double Denominator_2 { get; }
        IInventoryOnhandInfo InventoryOnhandInfo { get; }
        IUserDefinedFieldList UserDefinedFields { get; }
    }
    public interface IInventoryOnhandInfo
    {
        double GetRemainingFreeInventoryOnhandInfoQuantity();
        double GetReservedInventoryOnhandQuantity(string orderNo, int orderControl);
    }
    public interface IUserDefinedField { TUserDefinedValueType ValueType { get; } string Value { get; } }
    public interface IUserDefinedFieldList { IUserDefinedField GetUserDefinedField(int index); }

    public interface IProductionOrder
    {
        string Number { get; }
        DateTime DeliveryDate { get; }
        DateTime Clc_DeliveryDate { get; }
        int Priority { get; }
    }

    public interface IJob
    {
        bool IsScheduled { get; }
        IProduct Product { get; }
        IProductionOrder ProductionOrder { get; }
        IOperationList OperationList { get; }
        IPreRequirementList PreRequirementList { get; }
        IUsedCandidateJobList UsedCandidateJobList { get; }
        IConsumingJobList ConsumingJobList { get; }
    }
    public interface IJobList { int JobCount { get; } IJob GetJob(int index); void Sort(TJobSortCriteria criteria); }

    public interface IOperation
    {
        string Code { get; }
        int JobIndex { get; }
        double OperationQuantity { get; }
        bool IsScheduled { get; set; }
        DateTime CompletionTime { get; }
        double UakUsableQuantityAsCandidate { get; }
        IJobScheduleInfoList ScheduleInfoList { get; }
        IMachineList MachineList { get; }
        IProdResourceSetList ProdResourceSetList { get; }
        IUsedCandidateOperationList UsedCandidateOperationList { get; }
        IConsumingOperationList ConsumingOperationList { get; }
        IJob GetJob();
        IOperation GetPrevOperation();
        IScheduledMachineCodeList GetScheduledMachineCodeList();
        IJobScheduleInfoList GetMachineBasedScheduleInfoList(string machineCode);
        ISetupTimeParams NewSetupTimeParams(string machineCode, DateTime availableTime);
        ISetupTimeParams NewSetupTimeParamsWithProdResource(string machineCode, DateTime availableTime, string prodResourceCode);
    }
    public interface IOperationList { int OperationCount { get; } IOperation GetOperation(int index); }
    public interface IScheduledMachineCodeList { int ScheduledMachineCodeCount { get; } string GetScheduledMachineCode(int index); }

    public interface IJobScheduleInfo
    {
        string MachineCode { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        double OperationQuantity { get; set; }
        TScheduleInfoType ScheduleInfoType { get; set; }
        DateTime StartDateForAvailability { get; }
        DateTime EndDateForAvailability { get; }
        bool UseForAvailability { get; }
        bool ContinuedJobScheduleInfo { get; }
        bool IsUAKRecord { get; }
        bool UakContinues { get; }
        double UsingProcessorCount { get; }
        void AddProductionResourceUsage(string prodResourceCode, int requiredCount, int setNo, double lifetimeConsumption);
        void Save();
    }
    public interface IJobScheduleInfoList
    {
        int JobScheduleInfoCount { get; }
        IJobScheduleInfo GetScheduleInfo(int index);
        IJobScheduleInfo NewJobScheduleInfo();
    }
    public interface IProdResourceUsage { }
    public interface IProdResourceUsageList { int ProdResourceUsageCount { get; } IProdResourceUsage GetProdResourceUsage(int index); }

    public interface IMachine
    {
        string Code { get; }
        string Description { get; }
        TMachineType Type { get; }
        bool InfinityCapacity { get; }
        bool WorkDifferentProductOnBoiler { get; }
        double RunTime { get; }
        TTimeUnit RunTimeUnit { get; }
        double CycleTime { get; }
        TTimeUnit CycleTimeUnit { get; }
        double ProductionQuantity { get; }
        TQuantityUnit ProductionQuantityUnit { get; }
        double QuantityToNextOperation { get; }
        TQuantityUnit QuantityToNextOperationUnit { get; }
        int ProcessorCount { get; }
        IAvailableTimeList AvailableTimes { get; }
        IMachineInfo MachineInfo { get; }
        IWorkCenter WorkCenter { get; }
        IProdResourceSetList ProdResourceSetList { get; }
        IProdResourceSetList ProdResourceSetListMergedWithOperation();
        ISubcontractorLogisticList GetDepatureSubcontractorLogisticList();
    }
    public interface IMachineInfo { string Code { get; } DMInputParser.MachineType MachineType { get; } }
    public interface IMachineList { int MachineCount { get; } IMachine GetMachine(int index); IMachine GetMachineByCode(string code); }
    public interface IWorkCenter { bool FlowShopWorkCenter { get; } string FlowShopStartMachineCode { get; } }
    public interface ISubcontractorLogistic
    {
        int DayOfWeek { get; }
        TimeSpan Time { get; }
        ISubcontractorLogisticList ReverseSubcontractorLogisticList { get; }
    }
    public interface ISubcontractorLogisticList { int SubcontractorLogisticCount { get; } ISubcontractorLogistic GetSubcontractorLogistic(int index); }

    public interface IProductionResourceInfo { string Code { get; } string Name { get; } double AvailableProductionResourceCount { get; } }
    public interface IProdResource { IProductionResourceInfo ProductionResourceInfo { get; } }
    public interface IProdResourceList { int ProdResourceCount { get; } IProdResource GetProdResource(int index); }
    public interface IProdResourcePair { int RequiredProdResourceCount { get; } double LifetimeConsumption { get; } IProdResourceList ProdResourceList { get; } }
    public interface IProdResourcePairList { int ProdResourcePairCount { get; } IProdResourcePair GetProdResourcePair(int index); }
    public interface IProdResourceSet { int SetNo { get; } int SetPriorityNumber { get; } IProdResourcePairList ProdResourcePairList { get; } }
    public interface IProdResourceSetList { int ProdResourceSetCount { get; } IProdResourceSet GetProdResourceSet(int index); }

    public interface IPreRequirement
    {
        double RequirementQuantity { get; }
        double UnitPreRequirementQuantity { get; }
        double UsableMaxInventoryOnhandQuantity { get; }
        IProduct Product { get; }
        ICandidateJobList CandidateJobList { get; }
    }
    public interface IPreRequirementList { int PreRequirementCount { get; } IPreRequirement GetPreRequirement(int index); }
    public interface ICandidateJob { IJob Job { get; } double UsableQuantity { get; } }
    public interface ICandidateJobList { int CandidateJobCount { get; } ICandidateJob GetCandidateJob(int index); }
    public interface ICandidateDocument { }
    public interface ICandidateDocumentList { int CandidateDocumentCount { get; } ICandidateDocument GetCandidateDocument(int index); }
    public interface IUsedCandidateDocument { }
    public interface IUsedCandidateDocumentList { int UsedCandidateDocumentCount { get; } IUsedCandidateDocument GetUsedCandidateDocument(int index); }
    public interface IDocument { string DocumentType { get; } string DocNumber { get; } }

    public interface IUsedCandidateJob { }
    public interface IUsedCandidateJobList
    {
        int UsedCadidateJobCount { get; }
        IUsedCandidateJob GetUsedCandidateJob(int index);
        void AddUsedCandidateJob(string candidateOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IUsedCandidateOperation { }
    public interface IUsedCandidateOperationList
    {
        int UsedCandidateOperationCount { get; }
        IUsedCandidateOperation GetUsedCandidateOperation(int index);
        void AddUsedCandidateOperation(string candidateOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IConsumingJob { DateTime StartDate { get; } double Quantitiy { get; } string MachineCode { get; } }
    public interface IConsumingJobList
    {
        int ConsumingJobCount { get; }
        IConsumingJob GetConsumingJob(int index);
        void AddConsumingJob(string consumerOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IConsumingOperation { }
    public interface IConsumingOperationList
    {
        int ConsumingOperationCount { get; }
        IConsumingOperation GetConsumingOperation(int index);
        void AddConsumingOperation(string consumerOrderNumber, DateTime startDate, DateTime endDate, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IEditedOperation { }
    public interface IEditedOperationList { int EditedOperationCount { get; } IEditedOperation GetEditedOperation(int index); }

    public interface IScheduleOptionValue { string Name { get; } string Value { get; } }
    public interface IScheduleOptionValueList
    {
        int ScheduleOptionValueCount { get; }
        IScheduleOptionValue GetScheduleOptionValue(int index);
        void AddScheduleOptionValue(string name, string value, string title);
    }
    public interface IScheduleOption { TValueType ValueType { get; } IScheduleOptionValueList ScheduleOptionValueList { get; } }
    public interface IScheduleOptionList
    {
        int ScheduleOptionCount { get; }
        IScheduleOption GetScheduleOption(int index);
        IScheduleOption GetScheduleOptionByName(string name);
        void AddScheduleOption(string name, string title, string defaultValue, TValueType valueType);
    }
}
