using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using ElveTor.CustomExtractors;
using ElveTor.CustomExtractors.CustomControls;
using ElveTor.CustomExtractors.NetsisBOM;
using ElveTor.Interfaces;
using ErpRestServer;
using SolidWorks.Interop.sldworks;

namespace ElveTorCustomExtractors.Tests
{
    /// <summary>
    /// Starts the ERP REST stand-in on a free localhost port (MariaDB with stubs/sql/company.sql
    /// must be running) and keeps the settings file in a temporary folder.
    /// </summary>
    public class ErpFixture : IDisposable
    {
        private readonly ErpRestSunucu fSunucu;
        private readonly string fEskiXdg;
        private readonly string fAyarKlasoru;

        public ErpFixture()
        {
            var lPort = new TcpListener(IPAddress.Loopback, 0);
            lPort.Start();
            Url = "http://localhost:" + ((IPEndPoint)lPort.LocalEndpoint).Port;
            lPort.Stop();
            fSunucu = new ErpRestSunucu(Url);
            fSunucu.Baslat();

            fEskiXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            fAyarKlasoru = Path.Combine(Path.GetTempPath(), "elvetor-rest-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", fAyarKlasoru);
        }

        public string Url { get; }

        public void Dispose()
        {
            fSunucu.Durdur();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", fEskiXdg);
            if (Directory.Exists(fAyarKlasoru))
                Directory.Delete(fAyarKlasoru, true);
        }

        /// <summary>
        /// Loads the add-in into the host (REST variant) and fills the connection settings for the
        /// stand-in's company SIRKET01 with the given ERP password.
        /// </summary>
        public NetsisBOMExtractorUI EklentiAc(SldWorks pSw, string pSifre)
        {
            Environment.SetEnvironmentVariable("ELVETOR_ERP_BAGLANTI", null);
            pSw.LoadAddIn(new ElveTorBOMAddin());
            var lExtractor = pSw.ActiveTaskpaneView.Window.Controls.OfType<NetsisBOMExtractorUI>().Single();
            Secenek(lExtractor, "NBOMRestUrl").Value = Url;
            Secenek(lExtractor, "NBOMDBType").Value = "MSSQL";
            Secenek(lExtractor, "NBOMDBName").Value = "SIRKET01";
            Secenek(lExtractor, "NBOMNetsisUserName").Value = "NETSIS";
            Secenek(lExtractor, "NBOMNetsisUserPassword").Value = pSifre;
            return lExtractor;
        }

        public static ILBOMSettingOption Secenek(NetsisBOMExtractorUI pExtractor, string pAd)
        {
            var lListe = (List<ILBOMSettingOption>)typeof(BaseBOMSettingUI)
                .GetField("fSettingOptionList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pExtractor.ExtractorSettingUI);
            return lListe.Single(x => x.Name == pAd);
        }

        /// <summary>The editor of an option (or of a match row) on a screen.</summary>
        public static T Editor<T>(Control pUI, string pAd) where T : Control
        {
            return pUI.Controls.Find(pAd, true).OfType<LBOMSettingOptionPanel>().Single().Controls.OfType<T>().Single();
        }

        /// <summary>Leaves the editor as the focus moving away would.</summary>
        public static void Ayril(Control pEditor)
        {
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pEditor, new object[] { EventArgs.Empty });
        }

        /// <summary>Types a CAD property name on the match screen row of a candidate.</summary>
        public static void Eslestir(NetsisBOMExtractorUI pExtractor, string pAday, string pOzellik)
        {
            var lSatirlar = (Dictionary<string, ILBOMSettingOption>)typeof(BaseBOMSettingUI)
                .GetField("fEslestirmeSatirlari", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pExtractor.ExtractorSettingUI);
            lSatirlar[pAday].Value = pOzellik;
            lSatirlar[pAday].ValueChangedImp(pOzellik);
        }
    }
}
