/*
 * Drives the add-in's bridge variant end to end. Each test loads the add-in into the host, points
 * its settings at a folder of its own and a free loopback port, and validates the connection. It
 * then works the main screen by invoking its private handlers through reflection. The environment
 * variables a test changes are captured in fields at construction and restored in Dispose. Dispose
 * also unloads the add-in and deletes the settings folder. The AddIn collection keeps these tests
 * from running alongside others in that collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using ElveTor.CustomExtractors;
using ElveTor.CustomExtractors.NetsisBOMNetOpenX;
using ElveTor.Interfaces;
using ElveTor.Models;
using ElveTor.Utils;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace ElveTorCustomExtractors.Tests
{
    /// <summary>
    /// The bridge variant as the host runs it: the add-in is loaded with ELVETOR_ERP_BAGLANTI
    /// "NetOpenX", the settings screen's validation starts the bridge process beside the add-in
    /// (MariaDB with stubs/sql/company.sql must be running) and every ERP call goes through it.
    /// The bridge's lookup dialogs are answered by the ERP library stand-in's NETOPENX_REHBER_SECIM.
    /// </summary>
    [Collection("AddIn")]
    public class BridgeTests : IDisposable
    {
        /// <summary>
        /// Every reflective lookup here uses these flags. A handler or field that is renamed or
        /// made static yields null, and the following call throws.
        /// </summary>
        private const BindingFlags Gizli = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// These are read when xUnit constructs the class for a test, before Ac changes anything.
        /// Dispose restores them, even when they were null.
        /// </summary>
        private readonly string fEskiBaglanti = Environment.GetEnvironmentVariable("ELVETOR_ERP_BAGLANTI");
        private readonly string fEskiSecim = Environment.GetEnvironmentVariable("NETOPENX_REHBER_SECIM");
        private readonly string fEskiXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// A new GUID per test instance keeps each test's settings file apart from every other
        /// test's.
        /// </summary>
        private readonly string fAyarKlasoru = Path.Combine(Path.GetTempPath(), "elvetor-kopru-" + Guid.NewGuid().ToString("N"));
        private SldWorks fApp;
        private NetsisBOMExtractorUINetOpenX fExtractor;

        public void Dispose()
        {
            // fApp is null when Ac never ran or when the test already unloaded the add-in itself.
            fApp?.UnloadAddIn();
            Environment.SetEnvironmentVariable("ELVETOR_ERP_BAGLANTI", fEskiBaglanti);
            Environment.SetEnvironmentVariable("NETOPENX_REHBER_SECIM", fEskiSecim);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", fEskiXdg);
            if (Directory.Exists(fAyarKlasoru))
                Directory.Delete(fAyarKlasoru, true);
        }

        private static LBOMMainUI Ana => LBOMMainUI.SingleInstance;
        /// <summary>
        /// The main screen's tree is a private field, so it is read by reflection.
        /// </summary>
        private static TreeView Agac => (TreeView)Ana.GetType().GetField("twNodes", Gizli).GetValue(Ana);
        private static LBONSemiComponent Bilesen(TreeNode pNode) => (LBONSemiComponent)pNode.Tag;
        private static ILBOMSettingOption Secenek(string pAd) => Ana.MainSettingOptionList.First(x => x.Name == pAd);

        private static void Cagir(object pNesne, string pAd, params object[] pArgs)
        {
            try
            {
                // Invoke wraps any exception from the handler in a TargetInvocationException.
                pNesne.GetType().GetMethod(pAd, Gizli).Invoke(pNesne, pArgs);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrowing the inner exception lets the test see the handler's own exception
                // type. This throw replaces its stack trace.
                throw ex.InnerException;
            }
        }

        private static int BosPort()
        {
            // Port 0 lets the operating system pick a free loopback port. The listener is stopped
            // right away, and only the number is used.
            var lDinleyici = new TcpListener(IPAddress.Loopback, 0);
            lDinleyici.Start();
            int lPort = ((IPEndPoint)lDinleyici.LocalEndpoint).Port;
            lDinleyici.Stop();
            return lPort;
        }

        /// <summary>Opens the assembly model, loads the add-in (bridge variant) and fills the connection settings.</summary>
        private void Ac()
        {
            DirectoryInfo lDizin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The search climbs from the test binary folder and ends only when it finds the
            // examples folder.
            while (!Directory.Exists(Path.Combine(lDizin.FullName, "examples", "CadHostExample", "models")))
                lDizin = lDizin.Parent;
            fApp = new SldWorks();
            fApp.OpenDoc(Path.Combine(lDizin.FullName, "examples", "CadHostExample", "models", "Konveyor.SLDASM.json"));
            Environment.SetEnvironmentVariable("ELVETOR_ERP_BAGLANTI", "NetOpenX");
            // The settings file goes to a folder of this test.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", fAyarKlasoru);
            Assert.True(fApp.LoadAddIn(new ElveTorBOMAddin()));
            // Single throws unless exactly one bridge extractor sits in the task pane.
            fExtractor = fApp.ActiveTaskpaneView.Window.Controls.OfType<NetsisBOMExtractorUINetOpenX>().Single();

            Ayarla("NBOMXConnectionPort", BosPort().ToString());
            Ayarla("NBOMXDBName", "SIRKET01");
            Ayarla("NBOMXNetsisUserName", "NETSIS");
            Ayarla("NBOMXExtractRawMaterialAsSemiProduct", "False");
            Ayarla("NBOMXGetHiddenComponents", "False");
            BaseBOMSettingUI lAyar = fExtractor.ExtractorSettingUI;
            // Each pair maps a setting name to a CAD custom property name. Rows that already exist
            // are left alone, so the list gets no duplicates.
            foreach (string[] lEs in new[] { new[] { "NBOMXStokKodu", "StokKodu" }, new[] { "NBOMXStokIsmi", "StokAdi" }, new[] { "NBOMXYapKod", "YapKod" }, new[] { "NBOMXBilesenAciklama", "Aciklama" } })
                if (!lAyar.CustomPropertyMatchSettingOptionList.Any(x => x.Name == lEs[0]))
                    lAyar.AddCustomPropSettingOpt(new LBOMSettingOption { Name = lEs[0], Value = lEs[1], SettingOptionType = TSettingOptionType.sotCustomPropertyMatch });
        }

        /// <summary>Opens, connects with the right password and builds the tree.</summary>
        private void AcVeReceteGetir()
        {
            Ac();
            Ayarla("NBOMXNetsisUserPassword", "net1");
            // The connection must succeed before the BOM button handler runs. DoEvents then
            // processes pending window messages before a test reads the tree.
            Assert.True(fExtractor.ExtractorSettingUI.Baglan());
            Cagir(Ana, "btnGetBOM_Click", null, EventArgs.Empty);
            Application.DoEvents();
        }

        private void Ayarla(string pAd, string pDeger)
        {
            // This writes into the base class's private option list and calls ValueChangedImp, so
            // the option reacts as if edited without any editor control.
            var lListe = (List<ILBOMSettingOption>)typeof(BaseBOMSettingUI).GetField("fSettingOptionList", Gizli).GetValue(fExtractor.ExtractorSettingUI);
            ILBOMSettingOption lSo = lListe.First(x => x.Name == pAd);
            lSo.Value = pDeger;
            lSo.ValueChangedImp(pDeger);
        }

        private static void Sec(TreeNode pNode)
        {
            // The click point is two pixels inside the node's left edge and at half its height, so
            // it lands within the node's bounds.
            var lKonum = new MouseEventArgs(MouseButtons.Left, 1, pNode.Bounds.X + 2, pNode.Bounds.Y + pNode.Bounds.Height / 2, 0);
            Cagir(Ana, "twNodes_MouseDown", Agac, lKonum);
        }

        private static void Yaz(string pAd, string pDeger)
        {
            ILBOMSettingOption lSo = Secenek(pAd);
            lSo.Value = pDeger;
            // LeaveImp is given a TextBox carrying the same text, as the editor's leave event
            // would pass it.
            lSo.LeaveImp(new TextBox { Text = pDeger }, EventArgs.Empty);
        }

        [Fact]
        public void Dogrulama_KopruyuBirKezBaslatir_YanlisSifreBaglanmaz_KapanincaKopruBiter()
        {
            Ac();
            Ayarla("NBOMXNetsisUserPassword", "yanlis");
            Assert.False(fExtractor.ExtractorSettingUI.Baglan());
            // With the wrong password, validation fails but still starts the bridge process. The
            // test expects the process to keep running while the bridge reports no connection.
            Process lKopru = fExtractor.BridgeProcess;
            Assert.NotNull(lKopru);
            Assert.False(lKopru.HasExited);
            Assert.False(fExtractor.Bridge.Bagli());

            Ayarla("NBOMXNetsisUserPassword", "net1");
            Assert.True(fExtractor.ExtractorSettingUI.Baglan());
            // The second validation must reuse the running bridge process instead of starting
            // another.
            Assert.Same(lKopru, fExtractor.BridgeProcess);
            Assert.True(fExtractor.EsnekYapVar);
            // The main screen comes up in this extractor, with the configuration-code field.
            Assert.Same(fExtractor, Ana.Parent);
            Assert.True(Ana.Visible);
            Assert.Contains(Ana.MainSettingOptionList, x => x.Name == "NBOMXYapKod");

            // Closing the pane disposes the extractor, which ends the bridge.
            int lPid = lKopru.Id;
            // The process id was read before unloading. Setting fApp to null keeps Dispose from
            // unloading a second time.
            fApp.UnloadAddIn();
            fApp = null;
            Assert.DoesNotContain(Process.GetProcesses(), x => x.Id == lPid);
        }

        [Fact]
        public void DugumSecimi_ErpBirimleriVeMiktarKoprudenGelir()
        {
            AcVeReceteGetir();
            // This is the first grandchild of the first child of the first root node.
            TreeNode lLevha = Agac.Nodes[0].Nodes[0].Nodes[0];
            Sec(lLevha);

            Assert.Equal("PARCA-001", Secenek("NBOMXStokKodu").Value);
            Assert.Equal(new[] { "AD", "KG", "M2" }, Secenek("NBOMXNetsisOlcBr").OptionValueList.Select(x => x.Title));
            // The ratios come under the select list's lower-case names: two plates, in kg (pay_1 1, payda_1 2.4).
            Yaz("NBOMXNetsisOlcBr", "1");
            Assert.Equal(2 * 2.4, Bilesen(lLevha).Miktar, 6);
            // The transfer field shows the same 4.8, formatted by LBOMUtils.OlcuBrStrAyarla after
            // the fixed label.
            Assert.Equal("Netsise aktarılacak miktar : " + LBOMUtils.OlcuBrStrAyarla(4.8), Secenek("NBOMXNetsiseAkMik").Value);
        }

        [Fact]
        public void Rehberler_BridgeDialoglarindanSecilenKoduYazar()
        {
            // This is set before validation starts the bridge, so the child process inherits it.
            // The stock code dialog takes the first code and the configuration dialog the second.
            Environment.SetEnvironmentVariable("NETOPENX_REHBER_SECIM", "PARCA-002;PASLMZ");
            AcVeReceteGetir();
            Sec(Agac.Nodes[0].Nodes[0]);

            // A null sender is enough; the option's button handler opens the bridge lookup and
            // writes back the chosen code.
            Secenek("NBOMXStokKodu").ButtonClickImp(null, EventArgs.Empty);
            Assert.Equal("PARCA-002", Secenek("NBOMXStokKodu").Value);
            Secenek("NBOMXYapKod").ButtonClickImp(null, EventArgs.Empty);
            Assert.Equal("PASLMZ", Secenek("NBOMXYapKod").Value);
        }

        [Fact]
        public void Kaydet_ReceteleriKopruyleSaklar()
        {
            AcVeReceteGetir();
            // Saving twice must still leave one copy of each recipe row.
            for (int i = 0; i < 2; i++)
                Cagir(Ana, "btnExtractBOM_Click", null, EventArgs.Empty);

            // Saving again replaces each product's recipe.
            List<JObject> lSatirlar = fExtractor.ExecuteQuery("SELECT MAMUL_KODU, HAM_KODU, MIKTAR, OLCU_BR FROM RECETE" +
                " WHERE MAMUL_KODU IN ('MAMUL-001', 'YARIMAM-001') ORDER BY MAMUL_KODU, SIRA", true);
            // Three rows come back, ordered by product and then sequence, so the second save did
            // not add a duplicate set.
            Assert.Equal(new[] { "MAMUL-001 YARIMAM-001 1 1", "MAMUL-001 PARCA-002 2 1", "YARIMAM-001 PARCA-001 2 1" },
                lSatirlar.Select(x => x["MAMUL_KODU"] + " " + x["HAM_KODU"] + " " + x["MIKTAR"] + " " + x["OLCU_BR"]));
        }
    }
}
