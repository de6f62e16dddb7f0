/*
 * Checks the REST variant's login and data paths: a rejected password, a login followed by two
 * lookups, the schema prefix on Oracle, and recipe saving. Each test creates its own host object
 * and unloads the add-in in finally, so a failed assertion still releases it. UI reaches private
 * fields or handlers of the singleton main screen by name. RehberdenSec drives the stock lookup
 * dialog from a timer while its modal loop runs, and Receteler reads RECETE back as pipe-joined
 * strings for exact comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElveTor.CustomExtractors;
using ElveTor.CustomExtractors.NetsisBOM;
using ElveTor.Interfaces;
using ElveTor.Models;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace ElveTorCustomExtractors.Tests
{
    // REST variant against the ERP REST stand-in (MariaDB with stubs/sql/company.sql loaded).
    [Collection("AddIn")]
    public class RestTests : IClassFixture<ErpFixture>
    {
        private readonly ErpFixture fErp;

        public RestTests(ErpFixture pErp)
        {
            fErp = pErp;
        }

        /// <summary>
        /// A non-public instance field with the name wins and its value is returned. Otherwise the
        /// method of that name is invoked with pArgs and its result returned, which is null for
        /// void handlers. Exceptions arrive wrapped in TargetInvocationException.
        /// </summary>
        private static object UI(string pUye, params object[] pArgs)
        {
            var lUI = LBOMMainUI.SingleInstance;
            var lAlan = typeof(LBOMMainUI).GetField(pUye, BindingFlags.NonPublic | BindingFlags.Instance);
            if (lAlan != null)
                return lAlan.GetValue(lUI);
            return typeof(LBOMMainUI).GetMethod(pUye, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lUI, pArgs);
        }

        private static ILBOMSettingOption Ana(string pAd)
        {
            return LBOMMainUI.SingleInstance.MainSettingOptionList.Single(x => x.Name == pAd);
        }

        /// <summary>
        /// Presses the option's "..." button, and once the lookup shows, chooses the row whose
        /// first cell is pKod. Returns the rows the lookup showed, cells joined by "|".
        /// </summary>
        private static List<string> RehberdenSec(ILBOMSettingOption pSo, string pKod)
        {
            var lSatirlar = new List<string>();
            // The 50 ms timer polls until the lookup form exists, then stops itself so the rows
            // are read and accepted only once.
            var lTimer = new Timer { Interval = 50 };
            lTimer.Tick += (s, e) =>
            {
                var lForm = Application.OpenForms.OfType<NetsisBOMStokKoduRhb>().FirstOrDefault();
                if (lForm == null)
                    return;
                lTimer.Stop();
                var lGrid = lForm.Controls.OfType<DataGridView>().Single();
                foreach (DataGridViewRow lRow in lGrid.Rows)
                {
                    // string.Join renders null cell values as empty strings, which is why expected
                    // rows contain runs of "||".
                    string lSatir = string.Join("|", lRow.Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                    lSatirlar.Add(lSatir);
                    // Appending "|" makes the match exact on the first cell. For example, pKod
                    // "PARCA-00" would not select the row "PARCA-002|...".
                    if (lSatir.StartsWith(pKod + "|"))
                        lGrid.CurrentCell = lRow.Cells[0];
                }
                // Accepting closes the dialog with the current row chosen, which lets the modal
                // ButtonClickImp call below return.
                lForm.AcceptButton.PerformClick();
            };
            lTimer.Start();
            try
            {
                // ButtonClickImp shows the lookup modally, and the timer's ticks run inside that
                // modal loop. If no lookup ever opens, the call returns and the list stays empty.
                pSo.ButtonClickImp(null, EventArgs.Empty);
            }
            finally
            {
                lTimer.Dispose();
            }
            return lSatirlar;
        }

        [Fact]
        public void Wrong_password_gives_no_connection()
        {
            var lSw = new SldWorks();
            try
            {
                var lExtractor = fErp.EklentiAc(lSw, "yanlis");
                // A refused login keeps the settings screen up and the main screen hidden, and
                // queries then return null.
                Assert.False(lExtractor.ExtractorSettingUI.Baglan());
                Assert.True(lExtractor.ExtractorSettingUI.Visible);
                Assert.False(LBOMMainUI.SingleInstance.Visible);
                Assert.Null(lExtractor.ExecuteQuery("SELECT STOK_KODU FROM STSABIT", false));
            }
            finally
            {
                lSw.UnloadAddIn();
            }
        }

        [Fact]
        public void Login_reaches_main_screen_and_lookups_fill_the_fields()
        {
            var lSw = new SldWorks();
            try
            {
                var lExtractor = fErp.EklentiAc(lSw, "net1");
                Assert.True(lExtractor.ExtractorSettingUI.Baglan());
                Assert.True(LBOMMainUI.SingleInstance.Visible);
                Assert.False(lExtractor.ExtractorSettingUI.Visible);
                Assert.Equal("dbo.", lExtractor.DBSchema);
                // STOKPARAM.ESNEK_YAPVAR = 'E', so the configuration code is on the main screen.
                Assert.True(lExtractor.EsnekYapVar);

                List<string> lStoklar = RehberdenSec(Ana("NBOMStokKodu"), "PARCA-002");
                Assert.Contains("PARCA-002|Bağlantı Mili|PARCA|MIL|||||URT-02|8690000000042||", lStoklar);
                // Six stock rows come back, and none of them is a KONFIG row.
                Assert.Equal(6, lStoklar.Count);
                Assert.DoesNotContain(lStoklar, x => x.StartsWith("KONFIG|"));
                Assert.Equal("PARCA-002", Ana("NBOMStokKodu").Value);
                Assert.Equal("Bağlantı Mili", Ana("NBOMStokIsmi").Value);

                List<string> lYapKodlar = RehberdenSec(Ana("NBOMYapKod"), "BYZ");
                // The YapKod lookup shows three rows, each as code and a "code - text" title.
                Assert.Equal(3, lYapKodlar.Count);
                Assert.Contains("BYZ|BYZ - Beyaz Boyalı", lYapKodlar);
                Assert.Equal("BYZ", Ana("NBOMYapKod").Value);
            }
            finally
            {
                lSw.UnloadAddIn();
            }
        }

        [Fact]
        public void Oracle_login_puts_the_db_user_before_the_erp_functions()
        {
            var lSw = new SldWorks();
            try
            {
                var lExtractor = fErp.EklentiAc(lSw, "net1");
                ErpFixture.Secenek(lExtractor, "NBOMDBType").Value = "ORACLE";
                ErpFixture.Secenek(lExtractor, "NBOMDBUserName").Value = "TEMELSET";
                Assert.True(lExtractor.ExtractorSettingUI.Baglan());
                Assert.Equal("TEMELSET.", lExtractor.DBSchema);
            }
            finally
            {
                lSw.UnloadAddIn();
            }
        }

        [Fact]
        public void Kaydet_stores_one_recipe_per_sent_assembly_with_its_sent_children()
        {
            var lSw = new SldWorks();
            try
            {
                var lExtractor = fErp.EklentiAc(lSw, "net1");
                ErpFixture.Eslestir(lExtractor, "NBOMStokKodu", "StokKodu");
                ErpFixture.Eslestir(lExtractor, "NBOMStokIsmi", "StokAdi");
                ErpFixture.Eslestir(lExtractor, "NBOMYapKod", "YapKod");
                ErpFixture.Eslestir(lExtractor, "NBOMBilesenAciklama", "Aciklama");
                Assert.True(lExtractor.ExtractorSettingUI.Baglan());
                // RECETE is emptied so the rows compared later come only from this test.
                lExtractor.ExecuteQuery("DELETE FROM RECETE", true);

                string lKlasor = AppDomain.CurrentDomain.BaseDirectory;
                // Climbs parent folders until one contains examples.
                while (!Directory.Exists(Path.Combine(lKlasor, "examples")))
                    lKlasor = Path.GetDirectoryName(lKlasor.TrimEnd('/'));
                lSw.OpenDoc(Path.Combine(lKlasor, "examples", "CadHostExample", "models", "Konveyor.SLDASM.json"));
                UI("btnGetBOM_Click", null, EventArgs.Empty);

                var lTree = (TreeView)UI("twNodes");
                lTree.ExpandAll();
                TreeNode lMamul = lTree.Nodes[0], lYarimam = lMamul.Nodes[0], lMil = lMamul.Nodes[1];
                Assert.Equal("PARCA-002", ((LBONSemiComponent)lMil.Tag).StokKodu);

                // Select the shaft (2 pieces) and send it in its second ERP unit, KG: 2 * 0.8.
                var lOrta = new System.Drawing.Point(lMil.Bounds.X + 2, lMil.Bounds.Y + lMil.Bounds.Height / 2);
                // This left press on the shaft's centre selects it as in MainUITests.
                UI("twNodes_MouseDown", lTree, new MouseEventArgs(MouseButtons.Left, 1, lOrta.X, lOrta.Y, 0));
                // Setting the value and then calling LeaveImp commits ERP unit "1" to the selected
                // shaft. It is stored as OLCU_BR 2, with quantity 2 × 0.8 = 1.6.
                Ana("NBOMNetsisOlcBr").Value = "1";
                Ana("NBOMNetsisOlcBr").LeaveImp(null, EventArgs.Empty);

                // Exclude the frame's children: the frame is sent as a plain item, with no recipe.
                lTree.SelectedNode = lYarimam;
                UI("mniChangeChildComponentStatus_Click", null, EventArgs.Empty);
                UI("btnExtractBOM_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "MAMUL-001||1|YARIMAM-001|BYZ|1|1", "MAMUL-001||2|PARCA-002||1.6|2" }, Receteler(lExtractor));

                // Include them again: the frame gets its recipe, the product's rows are replaced.
                UI("mniChangeChildComponentStatus_Click", null, EventArgs.Empty);
                // With the children included again, the product's two rows are unchanged. The
                // frame gets its own recipe row: plate PARCA-001, quantity 2, unit 1.
                UI("btnExtractBOM_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "MAMUL-001||1|YARIMAM-001|BYZ|1|1", "MAMUL-001||2|PARCA-002||1.6|2", "YARIMAM-001|BYZ|1|PARCA-001||2|1" },
                    Receteler(lExtractor));
            }
            finally
            {
                lSw.UnloadAddIn();
            }
        }

        private static string[] Receteler(NetsisBOMExtractorUI pExtractor)
        {
            // ORDER BY fixes the row order. Each value is converted with the invariant culture, so
            // 1.6 always prints with a dot.
            return pExtractor.ExecuteQuery("SELECT MAMUL_KODU, MAMUL_YAPKOD, SIRA, HAM_KODU, HAM_YAPKOD, MIKTAR, OLCU_BR FROM RECETE ORDER BY MAMUL_KODU, SIRA", true)
                .Select(r => string.Join("|", r.Properties().Select(p => Convert.ToString(((JValue)p.Value).Value, CultureInfo.InvariantCulture)))).ToArray();
        }
    }
}
