// Stand-in for the scheduling host's data model: the enums the library reads.
namespace ScheduleDataModel
{
    public enum TJobSortCriteria { jscDeliveryDate, jscRuntime, jscWeightedRunTime }

    public enum TMachineType
    {
        mtSingleProcessor, mtMultipleProcessor, mtOven, mtContinuousOven, mtAssemblyLine,
        mtSubcontractor, mtManuelAssembly, mtBoiler
    }

    public enum TQuantityUnit { quQuantityUnit1, quQuantityUnit2, quQuantityUnit3 }

    public enum TScheduleInfoType { sitSchedule, sitSetupTime }

    public enum TSetupTimeType { sttAttachedJobTime, sttDetachedJobTime }

    public enum TTimeUnit { tuHour, tuMinute, tuSecond }

    public enum TUserDefinedValueType { uvtNumeric, uvtText }

    public enum TValueType { vtTextEdit, vtCheckBox, vtComboBox, vtRadioButton }
}
