using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;

namespace ElveTorNetOpenXBridge
{
    /// <summary>
    /// The bridge process: started by the add-in with "port dbType dbName user password branch",
    /// it publishes the service on ipc://localhost:port/ZenvalinRemoteObj, connects to the company,
    /// prints the line the add-in waits for ("Press") and serves until Enter, or until it is killed.
    /// Nothing else is written to standard output, which the add-in reads only up to that line.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            int lPort;
            if (args.Length < 1 || !int.TryParse(args[0], out lPort))
            {
                Console.Error.WriteLine("Kullanım: ElveTorNetOpenXBridge port dbType dbName user password branch");
                return 1;
            }

            IpcServerChannel lKanal = new IpcServerChannel("localhost:" + lPort);
            ChannelServices.RegisterChannel(lKanal, false);
            ElveTorNetOpenXBridgeService lServis = new ElveTorNetOpenXBridgeService();
            RemotingServices.Marshal(lServis, "ZenvalinRemoteObj", typeof(IElveTorNetOpenXBridgeService));

            // A failed first login is only reported: the add-in logs in again through the service.
            int lDbType, lSube;
            if (args.Length >= 6 && int.TryParse(args[1], out lDbType) && int.TryParse(args[5], out lSube))
                lServis.NetsiseBaglan(lDbType, args[2], args[3], args[4], lSube);
            else
                Console.Error.WriteLine("Bağlantı bilgileri eksik, bağlantı kurulmadı");
            Console.Error.WriteLine(lServis.Bagli() ? "Netsise bağlandı" : "Netsise bağlanılamadı");

            Console.WriteLine("Press Enter to stop the bridge (Köprüyü kapatmak için Enter'a basın)");
            Console.Out.Flush();
            // Without a console (input closed or empty) the bridge serves until it is killed.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);

            ChannelServices.UnregisterChannel(lKanal);
            return 0;
        }
    }
}
