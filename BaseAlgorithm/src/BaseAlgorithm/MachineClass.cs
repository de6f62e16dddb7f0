using ScheduleDataModel;

namespace BaseAlgorithm
{
    /// <summary>The machine side of a candidate, with its priority (1 unless a resource set gives one).</summary>
    public class MachineClass
    {
        public IMachine MachineItem;
        public int Priority;

        public MachineClass(IMachine pMachine, int pPriority)
        {
            MachineItem = pMachine;
            Priority = pPriority;
        }
    }
}
