// Stand-in for the host's input parser layer: the machine kind its machine info carries.
namespace DMInputParser
{
    public enum MachineType { mtAutomaticMachine, mtManuelMachine, mtOtherMachine }
}
