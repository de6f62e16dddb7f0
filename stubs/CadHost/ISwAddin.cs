// Stand-in for the CAD host's interop (SolidWorks.Interop.swpublished): the add-in interface the host calls on load and unload.
namespace SolidWorks.Interop.swpublished
{
    public interface ISwAddin
    {
        bool ConnectToSW(object ThisSW, int Cookie);
        bool DisconnectFromSW();
    }
}
