/*
 * Records when a machine, known by its code and group code, becomes available; the full
 * constructor starts MachineCodeNotUnique as an empty string.
 */
using System;

namespace BaseAlgorithm
{
  public class AvailableMachine
  {
      public DateTime AvailableTime;
      public string MachineCode;
      public string MachineGroupCode;
      public string MachineCodeNotUnique;
      
      public AvailableMachine() { }

      public AvailableMachine(DateTime pAvailableTime, string pMachineCode, string pMachineGroupCode)
      {
          AvailableTime = pAvailableTime;
          MachineCode = pMachineCode;
          MachineGroupCode = pMachineGroupCode;
          MachineCodeNotUnique = "";
      }
  }
}
