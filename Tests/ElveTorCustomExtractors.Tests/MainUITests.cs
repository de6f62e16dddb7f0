/*
 * Drives the add-in's main screen end to end. Each test opens a model JSON in a new host object,
 * loads the add-in through the shared ERP fixture, maps four custom properties, applies three
 * settings and connects. It then calls the screen's private click and mouse handlers by reflection
 * and inspects the tree nodes and the LBONSemiComponent in each node's Tag. Baslat must run before
 * the other helpers, because Ana and Agac read the singleton main screen that loading and
 * connecting prepare. Dispose unloads the add-in, and the "AddIn" collection keeps these tests
 * from running alongside other classes that share that singleton.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElveTor.CustomExtractors;
using ElveTor.CustomExtractors.NetsisBOM;
using ElveTor.Interfaces;
using ElveTor.Models;
using ElveTor.Utils;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace ElveTorCustomExtractors.Tests
{
    /// <summary>
    /// The main screen as the host runs it: the model is opened in the host stand-in, the add-in
    /// is loaded, the REST extractor logs in to the ERP stand-in, and the screen's private
    /// handlers are invoked as the buttons and the tree would.
    /// </summary>
    [Collection("AddIn")]
    public class MainUITests : IClassFixture<ErpFixture>, IDisposable
    {
        /// <summary>
        /// Every reflective lookup here uses this binding, so it finds only non-public instance
        /// members. A public or static name makes GetField or GetMethod return null, and the next
        /// call then throws NullReferenceException.
        /// </summary>
        private const BindingFlags Gizli = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly ErpFixture fErp;
        /// <summary>
        /// Baslat replaces this host, and Dispose unloads only the latest one. A test that calls
        /// Baslat twice therefore unloads the first host itself beforehand.
        /// </summary>
        private SldWorks fApp;
        private NetsisBOMExtractorUI fExtractor;

        public MainUITests(ErpFixture pErp)
        {
            fErp = pErp;
        }

        public void Dispose()
        {
            // The null-conditional covers a test that fails before Baslat has assigned a host.
            fApp?.UnloadAddIn();
        }

        /// <summary>
        /// The singleton is read on every use rather than stored, so it always reflects the add-in
        /// loaded last.
        /// </summary>
        private static LBOMMainUI Ana => LBOMMainUI.SingleInstance;
        private static TreeView Agac => (TreeView)Alan(Ana, "twNodes");
        /// <summary>
        /// Every node built by the screen is expected to carry an LBONSemiComponent in its Tag; any
        /// other tag makes this cast throw InvalidCastException.
        /// </summary>
        private static LBONSemiComponent Bilesen(TreeNode pNode) => (LBONSemiComponent)pNode.Tag;

        private static object Alan(object pNesne, string pAd) => pNesne.GetType().GetField(pAd, Gizli).GetValue(pNesne);

        /// <summary>
        /// Reflection wraps whatever the handler throws in TargetInvocationException. Rethrowing
        /// the inner exception lets a test fail with the handler's own exception type and message.
        /// </summary>
        private static void Cagir(object pNesne, string pAd, params object[] pArgs)
        {
            try
            {
                pNesne.GetType().GetMethod(pAd, Gizli).Invoke(pNesne, pArgs);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Walks up from the test binary's folder until an ancestor holds
        /// examples/CadHostExample/models, then returns the named file inside it. If no ancestor
        /// matches, Parent becomes null at the drive root and the next FullName throws.
        /// </summary>
        private static string ModelYolu(string pDosya)
        {
            DirectoryInfo lDizin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(lDizin.FullName, "examples", "CadHostExample", "models")))
                lDizin = lDizin.Parent;
            return Path.Combine(lDizin.FullName, "examples", "CadHostExample", "models", pDosya);
        }

        /// <summary>Opens the model in the host stand-in, loads the add-in and logs in with the parameters.</summary>
        private void Baslat(string pModel, bool pHammadde = false, string pAgacMetni = "0", bool pGizli = false)
        {
            // The document is opened before the add-in loads, so the add-in starts with that model
            // as the active one.
            fApp = new SldWorks();
            fApp.OpenDoc(ModelYolu(pModel));
            fExtractor = fErp.EklentiAc(fApp, "net1");
            // Each pair maps a main-screen option (first) to a custom property name of the model
            // (second) before connecting. The tree built later reads the stock code, stock name,
            // YapKod and description from those four properties.
            foreach (string[] lEs in new[] { new[] { "NBOMStokKodu", "StokKodu" }, new[] { "NBOMStokIsmi", "StokAdi" }, new[] { "NBOMYapKod", "YapKod" }, new[] { "NBOMBilesenAciklama", "Aciklama" } })
                ErpFixture.Eslestir(fExtractor, lEs[0], lEs[1]);
            Baglan(pHammadde, pAgacMetni, pGizli);
        }

        /// <summary>Sets the parameters as their editors would and presses "Bağlan".</summary>
        private void Baglan(bool pHammadde, string pAgacMetni, bool pGizli)
        {
            // Each setting gets both its Value and an explicit call to its change handler, as its
            // editor would do. bool.ToString turns the flags into "True" or "False".
            foreach (string[] lAyar in new[] { new[] { "NBOMGetHiddenComponents", pGizli.ToString() }, new[] { "NBOMExtractRawMaterialAsSemiProduct", pHammadde.ToString() }, new[] { "NBESettingParameterTreeNodeText", pAgacMetni } })
            {
                ILBOMSettingOption lSo = ErpFixture.Secenek(fExtractor, lAyar[0]);
                lSo.Value = lAyar[1];
                lSo.ValueChangedImp(lAyar[1]);
            }
            // A refused login fails the test here rather than later at a confusing tree lookup.
            Assert.True(fExtractor.ExtractorSettingUI.Baglan());
        }

        private static void ReceteGetir()
        {
            // Both arguments match the handler's (sender, EventArgs) signature. DoEvents then
            // processes the messages queued while the tree was built, before any node is
            // inspected.
            Cagir(Ana, "btnGetBOM_Click", null, EventArgs.Empty);
            Application.DoEvents();
        }

        private static void Sec(TreeNode pNode, MouseButtons pTus = MouseButtons.Left)
        {
            // The click point lies two pixels inside the node's left edge and at its vertical
            // centre, so the tree's hit test lands on that node. A left click goes to the
            // MouseDown handler; every other button goes to MouseUp.
            var lKonum = new MouseEventArgs(pTus, 1, pNode.Bounds.X + 2, pNode.Bounds.Y + pNode.Bounds.Height / 2, 0);
            Cagir(Ana, pTus == MouseButtons.Left ? "twNodes_MouseDown" : "twNodes_MouseUp", Agac, lKonum);
        }

        /// <summary>
        /// First throws InvalidOperationException when no main option has that name.
        /// </summary>
        private static ILBOMSettingOption Secenek(string pAd) => Ana.MainSettingOptionList.First(x => x.Name == pAd);

        /// <summary>Types a value into a main screen field and leaves it.</summary>
        private static void Yaz(string pAd, string pDeger)
        {
            // The value is set first. The leave handler then receives a throwaway TextBox with the
            // same text, which commits the edit to the selected node as leaving a real field
            // would.
            ILBOMSettingOption lSo = Secenek(pAd);
            lSo.Value = pDeger;
            lSo.LeaveImp(new TextBox { Text = pDeger }, EventArgs.Empty);
        }

        private static string[] Metinler(TreeNodeCollection pNodes) => pNodes.Cast<TreeNode>().Select(x => x.Text).ToArray();

        /// <summary>
        /// Default settings: tree text "0" shows codes only, and hidden components and raw
        /// materials stay off.
        /// </summary>
        [Fact]
        public void ReceteGetir_MontajAgaciniKurar_GizliBilesenParametreyleGelir()
        {
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();

            TreeNode lKok = Agac.Nodes[0];
            Assert.Equal("MAMUL-001", lKok.Text);
            // A component with a non-empty YapKod shows it after its code in square brackets.
            Assert.Equal(new[] { "YARIMAM-001 [ BYZ ]", "PARCA-002" }, Metinler(lKok.Nodes));
            Assert.Equal("M", Bilesen(lKok.Nodes[0]).Tip);
            // The two side plates of the frame and the two shafts are one line each.
            Assert.Equal(new[] { "PARCA-001" }, Metinler(lKok.Nodes[0].Nodes));
            // The two identical plates collapse to one line with Adet 2, while the shaft directly
            // under the root carries Miktar 2.
            Assert.Equal(2, Bilesen(lKok.Nodes[0].Nodes[0]).Adet);
            Assert.Equal(2, Bilesen(lKok.Nodes[1]).Miktar);
            Assert.Equal("H", Bilesen(lKok.Nodes[1]).Tip);
            // The extract button is only checked after a tree exists.
            Assert.True(((Button)Alan(Ana, "btnExtractBOM")).Enabled);

            Cagir(Ana, "btnSettings_Click", null, EventArgs.Empty);
            Baglan(false, "0", true);
            // Coming back from the settings screen keeps the tree until it is built again.
            Assert.Same(lKok, Agac.Nodes[0]);
            ReceteGetir();
            // After reconnecting with hidden components switched on, the rebuilt root gains a
            // third child, CIVATA-M8.
            Assert.Equal(new[] { "YARIMAM-001 [ BYZ ]", "PARCA-002", "CIVATA-M8" }, Metinler(Agac.Nodes[0].Nodes));
        }

        [Fact]
        public void ReceteGetir_Parca_TekDugumOlur()
        {
            // A part document becomes the single root with no children and Tip "H".
            Baslat("YanLevha.SLDPRT.json");
            ReceteGetir();

            Assert.Single(Agac.Nodes);
            Assert.Equal("PARCA-001", Agac.Nodes[0].Text);
            Assert.Empty(Agac.Nodes[0].Nodes);
            Assert.Equal("H", Bilesen(Agac.Nodes[0]).Tip);

            // A new part not yet saved has an empty path.
            fApp.UnloadAddIn();
            // The copy goes to a unique temp file with its "Path" entry removed, so the opened
            // document has an empty path. The file is deleted once Baslat has opened it, and the
            // tree is then built from the open document.
            string lYeni = Path.Combine(Path.GetTempPath(), "YeniParca-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(lYeni, File.ReadAllText(ModelYolu("YanLevha.SLDPRT.json")).Replace("\"Path\": \"YanLevha.SLDPRT\",", ""));
            Baslat(lYeni);
            File.Delete(lYeni);
            ReceteGetir();
            Assert.Equal("PARCA-001", Agac.Nodes.Cast<TreeNode>().Single().Text);
        }

        [Fact]
        public void ReceteGetir_HammaddeYarimamulAcik_ParcaMalzemesiyleYarimamulOlur()
        {
            // With the raw-material option on, a part becomes Tip "M" with its material as the
            // only child, which carries BirimAgirlik 2.4.
            Baslat("YanLevha.SLDPRT.json", pHammadde: true);
            ReceteGetir();

            TreeNode lKok = Agac.Nodes[0];
            Assert.Equal("PARCA-001", lKok.Text);
            Assert.Equal("M", Bilesen(lKok).Tip);
            Assert.Equal(new[] { "HAMMADDE-ST37" }, Metinler(lKok.Nodes));
            Assert.Equal(2.4, Bilesen(lKok.Nodes[0]).BirimAgirlik);

            // In an assembly every part gets its material.
            fApp.UnloadAddIn();
            Baslat("Konveyor.SLDASM.json", pHammadde: true);
            ReceteGetir();
            // The shaft is the root's second child. It is a part, so it gains the material child
            // and switches to Tip "M".
            Assert.Equal(new[] { "HAMMADDE-ST37" }, Metinler(Agac.Nodes[0].Nodes[1].Nodes));
            Assert.Equal("M", Bilesen(Agac.Nodes[0].Nodes[1]).Tip);
        }

        [Fact]
        public void AgacMetni_AdVeKodAdGosterir()
        {
            // Tree text "1" shows the name alone. Setting "2" shows code, " - ", then name, with
            // the bracketed YapKod kept after the code.
            Baslat("Konveyor.SLDASM.json", pAgacMetni: "1");
            ReceteGetir();
            Assert.Equal("Taşıyıcı Şase", Agac.Nodes[0].Nodes[0].Text);

            Cagir(Ana, "btnSettings_Click", null, EventArgs.Empty);
            Baglan(false, "2", false);
            ReceteGetir();
            Assert.Equal("MAMUL-001 - Konveyör Montajı", Agac.Nodes[0].Text);
            Assert.Equal("YARIMAM-001 [ BYZ ] - Taşıyıcı Şase", Agac.Nodes[0].Nodes[0].Text);
        }

        [Fact]
        public void DugumSecimi_DegerleriVeErpBirimleriniGosterir()
        {
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();
            // Selecting the frame node fills the main fields from its component. It also loads
            // that stock's ERP units into the unit list, where the first two titles are AD and KG.
            Sec(Agac.Nodes[0].Nodes[0]);

            Assert.Same(Agac.Nodes[0].Nodes[0], Ana.SelectedNode);
            Assert.Equal("YARIMAM-001", Secenek("NBOMStokKodu").Value);
            Assert.Equal("Taşıyıcı Şase", Secenek("NBOMStokIsmi").Value);
            Assert.Equal("BYZ", Secenek("NBOMYapKod").Value);
            Assert.Equal(new[] { "AD", "KG" }, Secenek("NBOMNetsisOlcBr").OptionValueList.Take(2).Select(x => x.Title));
            // For quantity 1 the label is the fixed prefix followed by whatever
            // LBOMUtils.OlcuBrStrAyarla(1) returns, so the expected text follows that formatter.
            Assert.Equal("Netsise aktarılacak miktar : " + LBOMUtils.OlcuBrStrAyarla(1), Secenek("NBOMNetsiseAkMik").Value);
        }

        [Fact]
        public void AyarlardanDonus_SeciliDugumunKodunuGosterir_AlandanAyrilmakKoduKorur()
        {
            // The shaft is selected, then the test goes to the settings screen and reconnects. On
            // the return the stock code editor shows the selected node's code, and leaving that
            // editor writes the same code back without changing the component.
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();
            TreeNode lMil = Agac.Nodes[0].Nodes[1];
            Sec(lMil);

            Cagir(Ana, "btnSettings_Click", null, EventArgs.Empty);
            Baglan(false, "0", false);
            TextBox lKod = ErpFixture.Editor<TextBox>(Ana, "NBOMStokKodu");
            Assert.Equal("PARCA-002", lKod.Text);
            ErpFixture.Ayril(lKod);
            Assert.Equal("PARCA-002", Bilesen(lMil).StokKodu);
        }

        [Fact]
        public void DugumDuzenleme_KodAdYapKodAciklamaDegisir()
        {
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();
            TreeNode lMil = Agac.Nodes[0].Nodes[1];
            Sec(lMil);

            // Typing another existing stock code renames both the node's Text and Name. It also
            // reloads the units of that stock, whose third unit M2 appears on the component and in
            // the unit list.
            Yaz("NBOMStokKodu", "PARCA-001");
            Assert.Equal("PARCA-001", lMil.Text);
            Assert.Equal("PARCA-001", lMil.Name);
            Assert.Equal("M2", Bilesen(lMil).OlcuBr.OlcuBr3);
            Assert.Equal("M2", Secenek("NBOMNetsisOlcBr").OptionValueList[2].Title);

            Yaz("NBOMStokIsmi", "Uzun Levha");
            Yaz("NBOMYapKod", "PASLMZ");
            Yaz("NBOMBilesenAciklama", "kaynaklı");
            // Only YapKod changes the node text, shown in brackets. The name and the description
            // are stored on the component alone.
            Assert.Equal("PARCA-001 [ PASLMZ ]", lMil.Text);
            Assert.Equal("Uzun Levha", Bilesen(lMil).StokAdi);
            Assert.Equal("kaynaklı", Bilesen(lMil).BilesenAciklamasi);
        }

        [Fact]
        public void OlcuBirimi_CadVeErpBirimiyleMiktarHesaplanir()
        {
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();
            TreeNode lLevha = Agac.Nodes[0].Nodes[0].Nodes[0];
            LBONSemiComponent lBilesen = Bilesen(lLevha);
            Sec(lLevha);

            // Two plates of 2.4 kg in kg; then in the stock's second unit (PAY_1 1, PAYDA_1 2.4).
            Yaz("NBOMSldWOlcBr", "2");
            // CAD unit "2" gives 2 plates × 2.4 kg = 4.8. ERP unit "1" then multiplies by 2.4 / 1,
            // giving 11.52.
            Assert.Equal(4.8, lBilesen.Miktar, 6);
            Yaz("NBOMNetsisOlcBr", "1");
            Assert.Equal(4.8 * 2.4, lBilesen.Miktar, 6);
            Assert.Equal("Netsise aktarılacak miktar : " + LBOMUtils.OlcuBrStrAyarla(lBilesen.Miktar), Secenek("NBOMNetsiseAkMik").Value);

            // mm²: the chosen unit is kept on the node, so selecting it again shows it.
            Yaz("NBOMSldWOlcBr", "6");
            // CAD unit "6" gives 2 plates × 0.3 m² = 0.6 m², which becomes 600000 mm² at 1000000
            // mm² per m².
            Assert.Equal(2 * 0.3 * 1000000, lBilesen.MiktarSw, 6);
            // Selecting another node and then the plate again proves the unit and quantity come
            // back from the component, not from the last screen values.
            Sec(Agac.Nodes[0]);
            Sec(lLevha);
            Assert.Equal("6", Secenek("NBOMSldWOlcBr").Value);
            Assert.Equal(2 * 0.3 * 1000000, lBilesen.MiktarSw, 6);
        }

        [Fact]
        public void SagTik_AltBilesenleriHaricTutarVeGeriAlir()
        {
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();
            TreeNode lSase = Agac.Nodes[0].Nodes[0];
            // The same menu item serves both directions; its Text tells which action the next
            // click will perform.
            var lMenu = (ToolStripMenuItem)Alan(Ana, "mniChangeChildComponentStatus");

            Sec(lSase, MouseButtons.Right);
            Assert.Equal(LBOMResourceHelper.GetString("BMNodeEnableDisableButtonDisable"), lMenu.Text);
            // Excluding the children turns the frame into Tip "H" and clears NetsiseGonder on its
            // child. A second click restores Tip "M" and sets NetsiseGonder back to true.
            Cagir(Ana, "mniChangeChildComponentStatus_Click", lMenu, EventArgs.Empty);
            Assert.Equal("H", Bilesen(lSase).Tip);
            Assert.False(Bilesen(lSase.Nodes[0]).NetsiseGonder);

            Sec(lSase, MouseButtons.Right);
            Assert.Equal(LBOMResourceHelper.GetString("BMNodeEnableDisableButtonEnable"), lMenu.Text);
            // The context menu opened by the right clicks is closed after this click, before the
            // leaf is tried.
            Cagir(Ana, "mniChangeChildComponentStatus_Click", lMenu, EventArgs.Empty);
            ((ContextMenuStrip)Alan(Ana, "contextMenuStripRightClick")).Hide();
            Assert.Equal("M", Bilesen(lSase).Tip);
            Assert.True(Bilesen(lSase.Nodes[0]).NetsiseGonder);

            // A leaf offers no menu.
            Sec(Agac.Nodes[0].Nodes[1], MouseButtons.Right);
            // For a leaf the item is not offered, so Available reads false.
            Assert.False(lMenu.Available);
        }

        [Fact]
        public void BosPanel_BilesenSecilmeden_BilesenSorar()
        {
            Baslat("Konveyor.SLDASM.json");
            ReceteGetir();
            string lMesaj = null;
            // The message box runs its own loop on this thread; a timer of this thread closes it.
            var lZamanlayici = new Timer { Interval = 200 };
            lZamanlayici.Tick += (s, e) =>
            {
                // The first modal open form is taken as the box and read through its non-public
                // msgbox_text field. The box must therefore be a Form with that field; a native
                // MessageBox would not appear in Application.OpenForms.
                Form lKutu = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (lKutu != null)
                {
                    lMesaj = Alan(lKutu, "msgbox_text") as string;
                    lKutu.Close();
                }
            };
            lZamanlayici.Start();
            // No node is selected at this point. If no box opens, the handler returns, lMesaj
            // stays null and the assertion fails.
            Cagir(Ana, "pnlMove_Click", null, EventArgs.Empty);
            lZamanlayici.Dispose();
            Assert.Equal("Lütfen bir bileşen seçiniz!", lMesaj);
        }
    }
}
