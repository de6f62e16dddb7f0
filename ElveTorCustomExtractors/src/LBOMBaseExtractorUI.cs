using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElveTor.Interfaces;
using ElveTor.Models;
using ElveTor.Utils;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.sldworks;

namespace ElveTor.CustomExtractors
{
    /// <summary>
    /// The part both extractors share: it holds the variant's settings screen and
    /// LBOMMainUI.SingleInstance, switches between them, shows progress and walks the tree to save
    /// the recipes. The derived constructor creates its settings screen and calls
    /// SetExtractorSettingUI.
    /// </summary>
    public abstract class LBOMBaseExtractorUI : UserControl, ILBOMBaseExtractorUI
    {
        private readonly SldWorks fSolidWorksApplication;
        private BaseBOMSettingUI fExtractorSettingUI;
        private readonly ProgressBar fProgressBar;
        private bool fEsnekYapVar;

        protected LBOMBaseExtractorUI(SldWorks pSolidWorksApplication)
        {
            fSolidWorksApplication = pSolidWorksApplication;
            fProgressBar = new ProgressBar();
            fProgressBar.Style = ProgressBarStyle.Marquee;
            fProgressBar.Dock = DockStyle.Bottom;
            fProgressBar.Height = 8;
            fProgressBar.Visible = false;
            Controls.Add(fProgressBar);
        }

        public SldWorks SolidWorksApplication
        {
            get { return fSolidWorksApplication; }
        }

        public BaseBOMSettingUI ExtractorSettingUI
        {
            get { return fExtractorSettingUI; }
        }

        /// <summary>
        /// Whether the company works with configuration codes (STOKPARAM.ESNEK_YAPVAR = 'E'); read
        /// once connected.
        /// </summary>
        public bool EsnekYapVar
        {
            get { return fEsnekYapVar; }
        }

        /// <summary>
        /// Runs the SQL in the company database and returns its rows keyed by column name. On
        /// failure it returns null, or throws when pHataFirlat is true.
        /// </summary>
        public List<JObject> ExecuteQuery(string pSql, bool pHataFirlat)
        {
            try
            {
                LBOMLogHelper.WriteLog("Sorgu çalıştırılıyor: " + pSql, false);
                return SorguCalistir(pSql).Children<JObject>().ToList();
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Sorgu çalıştırılması sırasında hata:", ex.Message, false);
                if (pHataFirlat)
                    throw new Exception("Sorgu çalıştırılması sırasında hata:" + Environment.NewLine + ex.Message);
                return null;
            }
            finally
            {
                LBOMLogHelper.WriteLog("Sorgu çalıştırıldı", false);
            }
        }

        /// <summary>
        /// Reads the values that depend on the connection; the variant calls it once connected.
        /// </summary>
        protected void EsnekYapVarOku()
        {
            List<JObject> lParam = ExecuteQuery("SELECT ESNEK_YAPVAR FROM STOKPARAM", true);
            fEsnekYapVar = lParam.Count > 0 && LBOMUtils.GetStringValue(lParam[0].GetValue("ESNEK_YAPVAR")) == "E";
        }

        /// <summary>
        /// Docks the settings screen and the main screen in this control and shows the settings
        /// screen first.
        /// </summary>
        protected void SetExtractorSettingUI(BaseBOMSettingUI pSettingUI)
        {
            fExtractorSettingUI = pSettingUI;
            fExtractorSettingUI.Dock = DockStyle.Fill;
            Controls.Add(fExtractorSettingUI);

            LBOMMainUI lMainUI = LBOMMainUI.SingleInstance;
            lMainUI.Dock = DockStyle.Fill;
            Controls.Add(lMainUI);
            fProgressBar.SendToBack();

            ChangeExtractorUI(TExtractorActiveUIType.eautSetting, TLoadUISource.lusLogin);
        }

        public void ChangeExtractorUI(TExtractorActiveUIType pType, TLoadUISource pSource)
        {
            try
            {
                LBOMLogHelper.WriteLog("Ekran değiştiriliyor: " + pType);

                if (pType == TExtractorActiveUIType.eautSetting)
                {
                    LBOMMainUI.SingleInstance.Visible = false;
                    fExtractorSettingUI.Visible = true;
                    fExtractorSettingUI.BringToFront();
                }
                else
                {
                    fExtractorSettingUI.Visible = false;
                    LBOMMainUI.SingleInstance.BringToFront();
                    LBOMMainUI.SingleInstance.DoAfterLoadLoginUI(this, pSource);
                    // The main screen's options are made anew on each load, so they are filled
                    // from the node that is still selected.
                    if (LBOMMainUI.SingleInstance.SelectedNode != null)
                        fExtractorSettingUI.UpdateMainUIComponentsValues((LBONSemiComponent)LBOMMainUI.SingleInstance.SelectedNode.Tag);
                }
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Ekran değiştirilmesi sırasında hata:", ex.Message);
                throw new Exception("Ekran değiştirilmesi sırasında hata:" + Environment.NewLine + ex.Message);
            }
        }

        public void StartProgress()
        {
            Cursor.Current = Cursors.WaitCursor;
            UseWaitCursor = true;
            fProgressBar.Visible = true;
            fProgressBar.BringToFront();
            Application.DoEvents();
        }

        public void StopProgress()
        {
            fProgressBar.Visible = false;
            UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Every sent "M" node becomes one recipe of its sent children, each with its Miktar
        /// (already in the ERP unit) and OlcuBrNet. Nodes are visited top down.
        /// </summary>
        public void ExtractToERP(TreeView pTreeView)
        {
            try
            {
                LBOMLogHelper.WriteLog("Ürün ağacı ERP'ye aktarılıyor");
                foreach (TreeNode lNode in pTreeView.Nodes)
                    ReceteleriKaydet(lNode);
            }
            catch (Exception ex)
            {
                LBOMLogHelper.WriteLog("Ürün ağacının ERP'ye aktarılması sırasında hata:", ex.Message);
                throw new Exception("Ürün ağacının ERP'ye aktarılması sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Ürün ağacı ERP'ye aktarıldı");
            }
        }

        private void ReceteleriKaydet(TreeNode pNode)
        {
            LBONSemiComponent lMamul = pNode.Tag as LBONSemiComponent;
            if (lMamul != null && lMamul.Tip == "M" && lMamul.NetsiseGonder)
            {
                List<LBONSemiComponent> lBilesenler = new List<LBONSemiComponent>();
                foreach (TreeNode lAltNode in pNode.Nodes)
                {
                    LBONSemiComponent lBilesen = lAltNode.Tag as LBONSemiComponent;
                    if (lBilesen != null && lBilesen.NetsiseGonder)
                        lBilesenler.Add(lBilesen);
                }
                if (lBilesenler.Count > 0)
                    ReceteKaydet(lMamul, lBilesenler);
            }

            foreach (TreeNode lAltNode in pNode.Nodes)
                ReceteleriKaydet(lAltNode);
        }

        protected override void Dispose(bool disposing)
        {
            // The main screen is a single instance that outlives this extractor, so it is taken
            // out before the child controls are disposed.
            if (disposing)
                foreach (LBOMMainUI lMainUI in Controls.OfType<LBOMMainUI>().ToList())
                    Controls.Remove(lMainUI);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Saves one recipe: the product and its sent children (quantity Miktar in unit
        /// OlcuBrNet: 0, 1, 2 = OLCU_BR1..3).
        /// </summary>
        protected abstract void ReceteKaydet(LBONSemiComponent pMamul, List<LBONSemiComponent> pBilesenler);
   
        /// <summary>
        /// Runs the SQL through the variant's ERP connection and returns its rows.
        /// </summary>
        protected abstract JArray SorguCalistir(string pSql);
    }
}
