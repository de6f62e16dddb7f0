// Stand-in for the ERP's REST service: the program that serves it.
// Usage: mono ErpRestServer.exe [url]   (default http://localhost:7070/)
using System;
using System.Threading;

namespace ErpRestServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string lUrl = args.Length > 0 ? args[0] : "http://localhost:7070/";
            var lSunucu = new ErpRestSunucu(lUrl);
            lSunucu.Baslat();
            Console.WriteLine("ERP REST hizmeti dinleniyor: " + lUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
