// Stand-in for the scheduling host's schedule run: its start date, special parameters, and the
// setup time engine, here computed from plain parameters (seconds per operation and machine, plus
// seconds per production resource).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScheduleDataModel
{
    public class ScheduleData : IScheduleData
    {
        public DateTime StartDate { get; set; }
        public ISpecialParameterList SpecialParameterList { get; set; } = new SpecialParameterList();
        /// <summary>Extra setup seconds when a production resource is used.</summary>
        public readonly Dictionary<string, double> ProdResourceSetupSeconds = new Dictionary<string, double>();

        /// <summary>Setup seconds of the operation on the machine, plus those of its resources.</summary>
        public double CalculateSetUpTime(ISetupTimeParams p)
        {
            SetupTimeParams sp = (SetupTimeParams)p;
            return SetupSeconds(sp.Operation, sp);
        }

        /// <summary>The same for the job's next operation on that machine; 0 for a last operation.</summary>
        public double CalculateSetUpTimeForNextOperation(ISetupTimeParams p)
        {
            SetupTimeParams sp = (SetupTimeParams)p;
            PlantOperation next = sp.Operation.Job == null ? null :
                ((OperationList)sp.Operation.Job.OperationList).Items.Cast<PlantOperation>().FirstOrDefault(x => x.JobIndex == sp.Operation.JobIndex + 1);
            return next == null ? 0 : SetupSeconds(next, sp);
        }

        private double SetupSeconds(PlantOperation pOperation, SetupTimeParams sp)
        {
            double seconds;
            pOperation.SetupSeconds.TryGetValue(sp.MachineCode, out seconds);
            foreach (string code in sp.ProdResourceCodes)
            {
                double resourceSeconds;
                if (ProdResourceSetupSeconds.TryGetValue(code, out resourceSeconds))
                    seconds += resourceSeconds;
            }
            return seconds;
        }
    }

    public class SetupTimeParams : ISetupTimeParams
    {
        public readonly PlantOperation Operation;
        public readonly string MachineCode;
        public readonly DateTime AvailableTime;
        public readonly List<string> ProdResourceCodes = new List<string>();
        public TSetupTimeType SetupTimeType { get; set; }

        public SetupTimeParams(PlantOperation pOperation, string pMachineCode, DateTime pAvailableTime)
        {
            Operation = pOperation; MachineCode = pMachineCode; AvailableTime = pAvailableTime;
        }

        public void AddProdResource(string prodResourceCode) { ProdResourceCodes.Add(prodResourceCode); }
    }

    public class SpecialParameter : ISpecialParameter
    {
        public string Group;
        public string KeyCode;
        public string Value { get; set; }
    }

    public class SpecialParameterList : ItemList<SpecialParameter>, ISpecialParameterList
    {
        /// <summary>Null when the group has no such key.</summary>
        public ISpecialParameter GetSpecialParameterByGroupAndKeyCode(string group, string keyCode)
        {
            return Items.FirstOrDefault(x => x.Group == group && x.KeyCode == keyCode);
        }
    }
}
