/*
 * Checks the settings screen of the REST variant: settings saved on connect return in a new add-in
 * instance, an empty password is refused before any request, the log option switches logging and
 * its button, and a main-screen selector writes its value before its leave event. xUnit creates
 * the class per test, so each test gets a new host. Dispose unloads the add-in and switches the
 * static log flag off so it does not leak into other tests. Editor and Ayril delegate to the
 * fixture, which finds an option's editor control by option name and simulates leaving it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElveTor.CustomExtractors;
using ElveTor.CustomExtractors.NetsisBOM;
using ElveTor.Interfaces;
using ElveTor.Utils;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace ElveTorCustomExtractors.Tests
{
    // The settings screen of the REST variant, loaded through the add-in into the host stand-in,
    // against the ERP REST stand-in (MariaDB with stubs/sql/company.sql loaded).
    [Collection("AddIn")]
    public class SettingsTests : IClassFixture<ErpFixture>, IDisposable
    {
        private readonly ErpFixture fErp;
        private readonly SldWorks fApp = new SldWorks();

        public SettingsTests(ErpFixture pErp)
        {
            fErp = pErp;
        }

        public void Dispose()
        {
            fApp.UnloadAddIn();
            LBOMLogHelper.LogAktif = false;
        }

        private static T Editor<T>(Control pUI, string pAd) where T : Control => ErpFixture.Editor<T>(pUI, pAd);
        private static void Ayril(Control pEditor) => ErpFixture.Ayril(pEditor);

        [Fact]
        public void Ayarlar_ve_eslestirmeler_yeniden_acilista_geri_gelir()
        {
            BaseBOMSettingUI lAyar = fErp.EklentiAc(fApp, "net1").ExtractorSettingUI;
            Editor<ComboBox>(lAyar, "NBESettingParameterTreeNodeText").SelectedIndex = 2;
            Editor<CheckBox>(lAyar, "NBOMExtractRawMaterialAsSemiProduct").Checked = true;
            // A typed name makes a match; a row typed and emptied again leaves none.
            Editor<TextBox>(lAyar, "NBOMStokKodu").Text = "ParcaNo";
            // Typing a name and then clearing it leaves the stock-name match empty after the
            // restart.
            Editor<TextBox>(lAyar, "NBOMStokIsmi").Text = "Tanim";
            Editor<TextBox>(lAyar, "NBOMStokIsmi").Text = "";

            Assert.True(lAyar.Baglan());
            Assert.Equal(2, LBOMMainUIUtils.AgactaGosterilecekBilgi);
            Assert.True(LBOMMainUIUtils.HammaddeYarimamDonus);

            // Restart: a new add-in instance reads the saved file.
            fApp.UnloadAddIn();
            // A fresh add-in instance in the same host is found as the single NetsisBOMExtractorUI
            // in the task pane window. Its settings screen shows what the earlier Baglan saved.
            fApp.LoadAddIn(new ElveTorBOMAddin());
            lAyar = fApp.ActiveTaskpaneView.Window.Controls.OfType<NetsisBOMExtractorUI>().Single().ExtractorSettingUI;

            // The database name and the URL that the fixture filled in are restored as well.
            Assert.Equal("SIRKET01", Editor<TextBox>(lAyar, "NBOMDBName").Text);
            Assert.Equal(fErp.Url, Editor<TextBox>(lAyar, "NBOMRestUrl").Text);
            Assert.Equal(2, Editor<ComboBox>(lAyar, "NBESettingParameterTreeNodeText").SelectedIndex);
            Assert.True(Editor<CheckBox>(lAyar, "NBOMExtractRawMaterialAsSemiProduct").Checked);
            Assert.Equal("ParcaNo", Editor<TextBox>(lAyar, "NBOMStokKodu").Text);
            Assert.Equal("", Editor<TextBox>(lAyar, "NBOMStokIsmi").Text);
            // The saved material-code match and the re-applied raw material tick give one match.
            Assert.Equal(new[] { "NBOMMalzemeKodu=", "NBOMStokKodu=ParcaNo" },
                lAyar.CustomPropertyMatchSettingOptionList.Select(x => x.Name + "=" + x.Value).ToArray());

            // Clearing the raw-material tick removes the material-code match again.
            Editor<CheckBox>(lAyar, "NBOMExtractRawMaterialAsSemiProduct").Checked = false;
            Assert.DoesNotContain(lAyar.CustomPropertyMatchSettingOptionList, x => x.Name == "NBOMMalzemeKodu");
        }

        [Fact]
        public void Bos_zorunlu_alan_sunucuya_gitmeden_reddedilir()
        {
            // The empty second argument is the password; with it Baglan returns false. The log
            // line shows the check stopped on missing connection data.
            BaseBOMSettingUI lAyar = fErp.EklentiAc(fApp, "").ExtractorSettingUI;
            // Logging is switched on before Baglan so the refusal is written to the log file.
            LBOMLogHelper.LogAktif = true;

            Assert.False(lAyar.Baglan());

            Assert.Contains("Bağlantı bilgileri eksik olduğundan doğrulama işlemi yapılamadı", File.ReadAllText(LBOMLogHelper.LogDosyasi));
            Assert.True(lAyar.Visible);
            Assert.False(LBOMMainUI.SingleInstance.Visible);
        }

        [Fact]
        public void Log_secenegi_log_yazar_ve_log_dugmesini_gosterir()
        {
            BaseBOMSettingUI lAyar = fErp.EklentiAc(fApp, "net1").ExtractorSettingUI;
            Button lLog = (Button)lAyar.Controls.Find("btnLog", true).Single();
            CheckBox lLogSecenegi = Editor<CheckBox>(lAyar, "NBOMLogs");
            // Starting from unchecked gives a known state for the button.
            lLogSecenegi.Checked = false;
            Assert.False(lLog.Visible);

            lLogSecenegi.Checked = true;
            // Pending messages are processed before the button's visibility is read.
            Application.DoEvents();
            Assert.True(lLog.Visible);
            Assert.True(LBOMLogHelper.LogAktif);
            LBOMLogHelper.WriteLog("SettingsTests log denemesi");

            // The log button shows the file's text in a dialog; a timer of this thread reads and closes it.
            string lGosterilen = null;
            var lZamanlayici = new Timer { Interval = 100 };
            lZamanlayici.Tick += (s, e) =>
            {
                Form lPencere = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (lPencere == null)
                    return;
                // The log dialog must hold exactly one TextBox; Single throws otherwise.
                lGosterilen = lPencere.Controls.OfType<TextBox>().Single().Text;
                lPencere.Close();
            };
            lZamanlayici.Start();
            lLog.PerformClick();
            lZamanlayici.Dispose();
            Assert.Contains("SettingsTests log denemesi", lGosterilen);

            lLogSecenegi.Checked = false;
            Assert.False(lLog.Visible);
            Assert.False(LBOMLogHelper.LogAktif);
        }

        [Fact]
        public void Ana_ekran_secici_degeri_ayrilmadan_once_yazar_ve_basligi_yeniler()
        {
            BaseBOMSettingUI lAyar = fErp.EklentiAc(fApp, "net1").ExtractorSettingUI;
            Assert.True(lAyar.Baglan());
            ILBOMSettingOption lBirim = LBOMMainUI.SingleInstance.MainSettingOptionList.Single(x => x.Name == "NBOMNetsisOlcBr");
            ComboBox lCombo = Editor<ComboBox>(LBOMMainUI.SingleInstance, "NBOMNetsisOlcBr");
            TextBox lKod = Editor<TextBox>(LBOMMainUI.SingleInstance, "NBOMStokKodu");

            // Renaming an option value's title updates the combo's item text in place. Setting
            // Value "2" selects index 2, so the value is the item index as a string.
            lBirim.OptionValueList[1].Title = "KG";
            Assert.Equal("KG", lCombo.GetItemText(lCombo.Items[1]));
            lBirim.Value = "2";
            Assert.Equal(2, lCombo.SelectedIndex);

            string lAyrilirkenDeger = null;
            object lGonderen = null;
            // The OnLeave handlers record what each option holds, and who sent the event, at the
            // moment of leaving.
            lBirim.OnLeave += (s, e) => lAyrilirkenDeger = lBirim.Value;
            LBOMMainUI.SingleInstance.MainSettingOptionList.Single(x => x.Name == "NBOMStokKodu").OnLeave += (s, e) => lGonderen = s;
            lCombo.SelectedIndex = 1;
            Ayril(lCombo);
            lKod.Text = "PARCA-001";
            Ayril(lKod);

            // The combo's selection is already written to Value when it is left. The stock code's
            // leave is raised with the TextBox editor as sender.
            Assert.Equal("1", lAyrilirkenDeger);
            Assert.Same(lKod, lGonderen);
        }
    }
}
