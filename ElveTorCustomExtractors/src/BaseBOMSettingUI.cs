using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElveTor.CustomExtractors.CustomControls;
using ElveTor.Interfaces;
using ElveTor.Models;
using ElveTor.Utils;
using Newtonsoft.Json;

namespace ElveTor.CustomExtractors
{
    /// <summary>
    /// The settings screen of one ERP variant: general settings, parameters and the custom
    /// property match, saved to and loaded from ElveTor\&lt;type name&gt;.json in the user's
    /// application data. The constructor prepares the options and loads the saved values; the
    /// "Bağlan" button (Baglan) validates the connection, saves, and hands the main options to
    /// LBOMMainUI.SingleInstance.
    /// </summary>
    public abstract class BaseBOMSettingUI : UserControl
    {
        /// <summary>General settings (connection) and parameters.</summary>
        protected List<ILBOMSettingOption> fSettingOptionList = new List<ILBOMSettingOption>();
        /// <summary>The ERP fields a CAD custom property can be matched to, plus the main-screen-only options.</summary>
        protected List<ILBOMSettingOption> fCandidateCustomPropertyMatchSettingOptionList = new List<ILBOMSettingOption>();
        /// <summary>The user's matches: Name is a candidate name, Value the CAD custom property name.</summary>
        protected List<ILBOMSettingOption> fCustomPropertyMatchSettingOptionList = new List<ILBOMSettingOption>();

        private readonly ILBOMBaseExtractorUI fExtractorUI;
        /// <summary>The main screen clears its tree only on the first successful login.</summary>
        private bool fIlkGiris = true;
        /// <summary>Match screen rows by candidate name; each row's Value is the typed CAD property name.</summary>
        private readonly Dictionary<string, ILBOMSettingOption> fEslestirmeSatirlari = new Dictionary<string, ILBOMSettingOption>();

        private TabControl fTabControl;
        private Button fBaglanButton;
        private Button fLogButton;

        protected BaseBOMSettingUI(ILBOMBaseExtractorUI pExtractorUI)
        {
            fExtractorUI = pExtractorUI;
            try
            {
                LBOMLogHelper.WriteLog("Ayar ekranı hazırlanıyor", true);

                PrepareSettingOptionList();
                AyarDosyasi lDosya = AyarDosyasiOku();
                if (lDosya != null && lDosya.Ayarlar != null)
                {
                    foreach (ILBOMSettingOption lSo in fSettingOptionList)
                    {
                        string lDeger;
                        if (lDosya.Ayarlar.TryGetValue(lSo.Name, out lDeger) && lDeger != null)
                            lSo.Value = lDeger;
                    }
                }

                PrepareCandidateCustomPropertyMatchSettingOptionList();
                if (lDosya != null && lDosya.Eslestirmeler != null)
                    fCustomPropertyMatchSettingOptionList.AddRange(lDosya.Eslestirmeler);

                // The check box handlers re-apply the loaded state (log button, material code
                // match); the material code handler needs the matches loaded already.
                foreach (ILBOMSettingOption lSo in fSettingOptionList.Where(x => x.ValueType == TValueType.vtBoolean).ToList())
                    lSo.ValueChangedImp(lSo.Value);

                EkraniOlustur();
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Ayar ekranı hazırlanması sırasında hata:", ex.Message, true);
                throw new Exception("Ayar ekranı hazırlanması sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Ayar ekranı hazırlandı", true);
            }
        }

        #region "Properties"

        /// <summary>The user's matches (never null).</summary>
        public List<ILBOMSettingOption> CustomPropertyMatchSettingOptionList
        {
            get { return fCustomPropertyMatchSettingOptionList; }
        }

        /// <summary>Path of the settings file, built on each use.</summary>
        private string AyarDosyasiYolu
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElveTor", GetType().Name + ".json");
            }
        }

        #endregion

        #region "Abstract Methods"

        protected abstract void PrepareSettingOptionList();
        protected abstract bool ValidateSettingOptions();
        protected abstract void PrepareCandidateCustomPropertyMatchSettingOptionList();
        protected abstract List<ILBOMSettingOption> PrepareMainUISettingOptionList();
        public abstract void UpdateMainUIComponentsValues(LBONSemiComponent pBilesen);
        public abstract void UpdateOlcuBrTitles(LBONSemiComponent pBilesen, ILBOMSettingOption pSo = null);
        public abstract string GetCustomPropertyNameOfStokKodu();
        public abstract string GetCustomPropertyNameOfStokAdi();
        public abstract string GetCustomPropertyNameOfYapKod();
        public abstract string GetCustomPropertyNameOfBilAciklama();
        public abstract string GetCustomPropertyNameOfMalzemeKodu();
        public abstract string GetCustomPropertyNameOfSldWOlcBr();
        public abstract string GetCustomPropertyNameOfERPOlcBr();
        public abstract LBOMUnitOfMeas GetNetsisOlcuBrCs(string pStokKodu);

        #endregion

        #region "Public Methods"

        /// <summary>
        /// The work of the "Bağlan" button. Validates the connection; on success saves the
        /// settings, copies the parameters into LBOMMainUIUtils, hands the main options to
        /// LBOMMainUI.SingleInstance and shows the main screen. Returns the validation result.
        /// </summary>
        public bool Baglan()
        {
            try
            {
                LBOMLogHelper.WriteLog("Bağlantı kuruluyor");

                if (!ValidateSettingOptions())
                {
                    LBOMLogHelper.WriteLog("Bağlantı kurulamadı");
                    return false;
                }

                AyarlariKaydet();
                ParametreleriAktar();

                LBOMMainUI.SingleInstance.MainSettingOptionList = PrepareMainUISettingOptionList();
                fExtractorUI.ChangeExtractorUI(TExtractorActiveUIType.eautMain, fIlkGiris ? TLoadUISource.lusLogin : TLoadUISource.lusSetting);
                fIlkGiris = false;
                return true;
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Bağlantı kurulması sırasında hata:", ex.Message);
                throw new Exception("Bağlantı kurulması sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Bağlantı kurma işlemi bitti");
            }
        }

        /// <summary>Shows or hides the log button and switches logging on or off.</summary>
        public void ChangeLogStatus(bool pLogAcik)
        {
            LBOMLogHelper.LogAktif = pLogAcik;
            if (fLogButton != null)
                fLogButton.Visible = pLogAcik;
        }

        /// <summary>Adds a match and shows its property name on the match screen.</summary>
        public void AddCustomPropSettingOpt(ILBOMSettingOption pSo)
        {
            fCustomPropertyMatchSettingOptionList.Add(pSo);
            ILBOMSettingOption lSatir;
            if (fEslestirmeSatirlari.TryGetValue(pSo.Name, out lSatir))
                lSatir.Value = pSo.Value;
        }

        /// <summary>Removes a match and clears its row on the match screen.</summary>
        public void DeleteCustomPropSettingOpt(ILBOMSettingOption pSo)
        {
            fCustomPropertyMatchSettingOptionList.Remove(pSo);
            ILBOMSettingOption lSatir;
            if (fEslestirmeSatirlari.TryGetValue(pSo.Name, out lSatir) && !fCustomPropertyMatchSettingOptionList.Any(x => x.Name == pSo.Name))
                lSatir.Value = "";
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Three tab pages built from option rows, with the "Bağlan" and "Log" buttons below.
        /// </summary>
        private void EkraniOlustur()
        {
            SuspendLayout();

            fTabControl = new TabControl();
            fTabControl.Dock = DockStyle.Fill;
            fTabControl.TabPages.Add(SayfaOlustur(LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                fSettingOptionList.Where(x => x.SettingOptionType == TSettingOptionType.sotGeneralSetting)));
            fTabControl.TabPages.Add(SayfaOlustur(LBOMResourceHelper.GetString("NBESettingSectionsParameters"),
                fSettingOptionList.Where(x => x.SettingOptionType == TSettingOptionType.sotParameters)));

            List<ILBOMSettingOption> lSatirlar = new List<ILBOMSettingOption>();
            foreach (ILBOMSettingOption lAday in fCandidateCustomPropertyMatchSettingOptionList.Where(x => x.ShowOnCustomPropertiesMatchScreen))
            {
                ILBOMSettingOption lSatir = LBOMUtils.AddSettingOption(lSatirlar, lAday.GroupCode, lAday.Name, lAday.Title,
                    LBOMUtils.GetOptionValue(fCustomPropertyMatchSettingOptionList, lAday.Name), TValueType.vtString);
                lSatir.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                ILBOMSettingOption lAdayKopya = lAday;
                lSatir.OnValueChanged += pDeger => EslestirmeGuncelle(lAdayKopya, pDeger);
                fEslestirmeSatirlari[lAday.Name] = lSatir;
            }
            fTabControl.TabPages.Add(SayfaOlustur(LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), lSatirlar));

            Panel lAlt = new Panel();
            lAlt.Dock = DockStyle.Bottom;
            lAlt.Height = 30;

            fBaglanButton = new Button();
            fBaglanButton.Name = "btnBaglan";
            fBaglanButton.Text = "Bağlan";
            fBaglanButton.Width = 80;
            fBaglanButton.Location = new System.Drawing.Point(3, 3);
            fBaglanButton.Click += btnBaglan_Click;
            lAlt.Controls.Add(fBaglanButton);

            fLogButton = new Button();
            fLogButton.Name = "btnLog";
            fLogButton.Text = "Log";
            fLogButton.Width = 60;
            fLogButton.Location = new System.Drawing.Point(89, 3);
            fLogButton.Visible = LBOMLogHelper.LogAktif;
            fLogButton.Click += btnLog_Click;
            lAlt.Controls.Add(fLogButton);

            Controls.Add(fTabControl);
            Controls.Add(lAlt);

            ResumeLayout(false);
        }

        private TabPage SayfaOlustur(string pBaslik, IEnumerable<ILBOMSettingOption> pSecenekler)
        {
            TabPage lSayfa = new TabPage(pBaslik);
            lSayfa.AutoScroll = true;
            foreach (ILBOMSettingOption lSo in pSecenekler)
            {
                LBOMSettingOptionPanel lPanel = new LBOMSettingOptionPanel(lSo);
                lPanel.AddSettingOption(lSo);
                lPanel.Dock = DockStyle.Top;
                lSayfa.Controls.Add(lPanel);
                // Bringing each new row to the front stacks the rows top to bottom in list order.
                lPanel.BringToFront();
            }
            return lSayfa;
        }

        /// <summary>
        /// A non-empty name typed on a match row makes (or updates) the candidate's match; an
        /// emptied row removes a match that had a name.
        /// </summary>
        private void EslestirmeGuncelle(ILBOMSettingOption pAday, string pOzellikAdi)
        {
            ILBOMSettingOption lEs = fCustomPropertyMatchSettingOptionList.FirstOrDefault(x => x.Name == pAday.Name);
            if (!string.IsNullOrWhiteSpace(pOzellikAdi))
            {
                if (lEs == null)
                {
                    lEs = LBOMUtils.AddSettingOption(fCustomPropertyMatchSettingOptionList, pAday.GroupCode, pAday.Name, pAday.Title, "", TValueType.vtString);
                    lEs.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                    lEs.ShowOnMainScreen = pAday.ShowOnMainScreen;
                    lEs.DontShowOnMainScreen = pAday.DontShowOnMainScreen;
                    lEs.ShowOnCustomPropertiesMatchScreen = pAday.ShowOnCustomPropertiesMatchScreen;
                    lEs.Editable = pAday.Editable;
                    lEs.MustField = pAday.MustField;
                }
                lEs.Value = pOzellikAdi.Trim();
            }
            else if (lEs != null && !string.IsNullOrEmpty(lEs.Value))
            {
                fCustomPropertyMatchSettingOptionList.Remove(lEs);
            }
        }

        /// <summary>
        /// Copies the parameters the tree building reads into LBOMMainUIUtils. Both variants name
        /// them with the same endings.
        /// </summary>
        private void ParametreleriAktar()
        {
            LBOMMainUIUtils.HammaddeYarimamDonus = ParametreDegeri("ExtractRawMaterialAsSemiProduct") == bool.TrueString;
            LBOMMainUIUtils.GizliBilesenleriGetir = ParametreDegeri("GetHiddenComponents") == bool.TrueString;
            int lAgac;
            LBOMMainUIUtils.AgactaGosterilecekBilgi = int.TryParse(ParametreDegeri("SettingParameterTreeNodeText"), out lAgac) ? lAgac : 0;
        }

        private string ParametreDegeri(string pAdSonu)
        {
            ILBOMSettingOption lSo = fSettingOptionList.FirstOrDefault(x => x.SettingOptionType == TSettingOptionType.sotParameters && x.Name.EndsWith(pAdSonu));
            return lSo == null ? "" : lSo.Value;
        }

        private AyarDosyasi AyarDosyasiOku()
        {
            string lYol = AyarDosyasiYolu;
            if (!File.Exists(lYol))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<AyarDosyasi>(File.ReadAllText(lYol));
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Ayar dosyası okunamadı:", ex.Message, true);
                return null;
            }
        }

        /// <summary>Writes the general settings, parameters and matches to the settings file.</summary>
        private void AyarlariKaydet()
        {
            AyarDosyasi lDosya = new AyarDosyasi();
            foreach (ILBOMSettingOption lSo in fSettingOptionList.Where(x => x.SettingOptionType == TSettingOptionType.sotGeneralSetting || x.SettingOptionType == TSettingOptionType.sotParameters))
                lDosya.Ayarlar[lSo.Name] = lSo.Value;
            // Every match is an LBOMSettingOption (made by LBOMUtils.AddSettingOption or read from this file).
            lDosya.Eslestirmeler = fCustomPropertyMatchSettingOptionList.Cast<LBOMSettingOption>().ToList();

            string lYol = AyarDosyasiYolu;
            Directory.CreateDirectory(Path.GetDirectoryName(lYol));
            File.WriteAllText(lYol, JsonConvert.SerializeObject(lDosya, Formatting.Indented));
        }

        private void btnBaglan_Click(object sender, EventArgs e)
        {
            try
            {
                UseWaitCursor = true;
                if (!Baglan())
                    MessageBox.Show("Bağlantı kurulamadı");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>Shows the log file's text in a simple dialog.</summary>
        private void btnLog_Click(object sender, EventArgs e)
        {
            string lYol = LBOMLogHelper.LogDosyasi;
            using (Form lForm = new Form())
            {
                TextBox lText = new TextBox();
                lText.Multiline = true;
                lText.ReadOnly = true;
                lText.ScrollBars = ScrollBars.Both;
                lText.Dock = DockStyle.Fill;
                lText.Text = File.Exists(lYol) ? File.ReadAllText(lYol) : "";
                lForm.Text = "Log - " + lYol;
                lForm.Width = 700;
                lForm.Height = 500;
                lForm.Controls.Add(lText);
                lForm.ShowDialog(this);
            }
        }

        #endregion

        #region "Settings file"

        private class AyarDosyasi
        {
            public Dictionary<string, string> Ayarlar { get; set; } = new Dictionary<string, string>();
            public List<LBOMSettingOption> Eslestirmeler { get; set; } = new List<LBOMSettingOption>();
        }

        #endregion
    }
}
