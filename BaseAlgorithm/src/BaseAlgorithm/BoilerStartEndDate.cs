/*
 * Pairs a start and end date with the operation-machine entry they belong to, and keeps a counter
 * that starts at 1.
 */
using System;

namespace BaseAlgorithm
{
    public class BoilerStartEndDate
    {
        public DateTime StartDate;
        public DateTime EndDate;
        public OperationProdResourceMachineInfo Oprmi;
        public int Counter;

        public BoilerStartEndDate(DateTime pStartDate, DateTime pEndDate, OperationProdResourceMachineInfo pOprmi)
        {
            StartDate = pStartDate;
            EndDate = pEndDate;
            Oprmi = pOprmi;
            Counter = 1;
        }
    }
}
