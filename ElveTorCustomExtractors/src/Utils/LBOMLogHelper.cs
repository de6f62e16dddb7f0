using System;
using System.IO;

namespace ElveTor.Utils
{
    /// <summary>
    /// Writes log lines to ElveTor\ElveTorBOM.log in the user's application data while logging is
    /// on. pHerZaman writes the line even while logging is off: the settings lists are prepared
    /// (with pHerZaman true) before the saved log setting is loaded.
    /// </summary>
    public static class LBOMLogHelper
    {
        /// <summary>Logging switch, driven by the settings screen's log option.</summary>
        public static bool LogAktif { get; set; }

        /// <summary>Built on each call, so a changed application data folder is followed.</summary>
        public static string LogDosyasi
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElveTor", "ElveTorBOM.log");
            }
        }

        public static void WriteLog(string pMesaj, bool pHerZaman = false)
        {
            if (!LogAktif && !pHerZaman)
                return;

            try
            {
                string lDosya = LogDosyasi;
                Directory.CreateDirectory(Path.GetDirectoryName(lDosya));
                File.AppendAllText(lDosya, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + pMesaj + Environment.NewLine);
            }
            catch (Exception)
            {
                // A log that cannot be written never stops the work being logged.
            }
        }

        public static void WriteLog(string pMesaj, string pHataMesaji, bool pHerZaman = false)
        {
            WriteLog(pMesaj + " " + pHataMesaji, pHerZaman);
        }
    }
}
