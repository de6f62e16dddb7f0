/*
 * Builds and edits a bill-of-materials tree from the active SolidWorks document and hands it to an
 * extractor UI for saving. DoAfterLoadLoginUI stores that extractor UI in fExtractorUI, which then
 * supplies the SolidWorks application, progress display, custom-property names and the export, so
 * it must run before any button is used. Each tree node carries its LBONSemiComponent in Tag.
 * Selecting a node pushes its values to the settings UI, which calls the public SelectedNode…
 * methods back to change that component and refresh its label. Node color, icon and the Tag's Tip
 * and NetsiseGonder fields together record whether a branch's children are sent.
 */
using SolidWorks.Interop.sldworks;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace ElveTor.CustomExtractors
{
    public partial class LBOMMainUI : UserControl
    {
        /// <summary>
        /// Backing field for SingleInstance; once created it is reused for every later access.
        /// </summary>
        private static LBOMMainUI fInstance;
        #region "Properties"

        /// <summary>
        /// Set only by DoAfterLoadLoginUI; every click handler and the tree build dereference it,
        /// so they fail until that call has run.
        /// </summary>
        private Interfaces.ILBOMBaseExtractorUI fExtractorUI;
        /// <summary>
        /// InitializeComponent must run first, because InitializeLanguage writes to the button
        /// controls it creates.
        /// </summary>
        public LBOMMainUI()
        {
            InitializeComponent();
            InitializeLanguage();
        }

        /// <summary>
        /// Creates the control on the first read and returns that same object on every read after,
        /// so setting panels and the tree persist between screens.
        /// </summary>
        public static LBOMMainUI SingleInstance
        {
            get
            {
                // The null check makes creation lazy, so the control is not built until it is
                // first requested.
                if (fInstance == null)
                    fInstance = new LBOMMainUI();

                return fInstance;
            }
        }

        /// <summary>
        /// Setting options shown on this screen and passed to tree building; must be assigned
        /// before DoAfterLoadLoginUI, whose InitializeLBOMMainComponent calls ForEach on it.
        /// </summary>
        private List<Interfaces.ILBOMSettingOption> fMainSettingOptionList;
        public List<Interfaces.ILBOMSettingOption> MainSettingOptionList
        {
            get
            {
                return fMainSettingOptionList;
            }
            set
            {
                fMainSettingOptionList = value;
            }
        }

        private TreeNode fSelectedNode;
        /// <summary>
        /// The node last hit by a mouse press in the tree, which the public edit methods act on; it
        /// can differ from twNodes.SelectedNode, which right-click sets separately.
        /// </summary>
        public TreeNode SelectedNode
        {
            get
            {
                return fSelectedNode;
            }
            set
            {
                fSelectedNode = value;
                // The settings panel is usable only while a node is selected, so clearing the
                // selection (for example on a click in empty space or a new build) disables it.
                pnlMove.Enabled = fSelectedNode != null;
            }
        }
        #endregion

        #region "Private Methods"
        /// <summary>
        /// Replaces the designer's fixed button captions with resource strings looked up by key.
        /// </summary>
        private void InitializeLanguage()
        {
            btnGetBOM.Text = LBOMResourceHelper.GetString("BMGetBOMButton");
            btnSettings.Text = LBOMResourceHelper.GetString("BMSettingsButton");
            btnExtractBOM.Text = LBOMResourceHelper.GetString("BMExtractBOMButton");
        }

        /// <summary>
        /// Rebuilds the setting panels in pnlMove from the option list, keeping only options marked
        /// ShowOnMainScreen.
        /// </summary>
        private void InitializeLBOMMainComponent()
        {
            fMainSettingOptionList.ForEach(settingOption =>
            {
                if (settingOption.ShowOnMainScreen)
                {
                    CustomControls.LBOMSettingOptionPanel pnlSettingOption = new CustomControls.LBOMSettingOptionPanel(settingOption);
                    pnlSettingOption.AddSettingOption(settingOption);
                    // With Dock Top, BringToFront moves each new panel to the front of the
                    // z-order, so it docks after the ones already added and sits below them;
                    // options therefore appear top to bottom in list order.
                    pnlSettingOption.Dock = DockStyle.Top;

                    // pnlMove is AutoSize, so it grows to fit each panel added here.
                    pnlMove.Controls.Add(pnlSettingOption);
                    pnlSettingOption.BringToFront();
                }
            });
        }

        /// <summary>
        /// Only called with true after a tree is built successfully; the designer starts the save
        /// button disabled.
        /// </summary>
        private void ChangeExtractBOMButtonEnabled(bool pEnable)
        {
            btnExtractBOM.Enabled = pEnable;
        }
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Prepares the screen whenever it is shown, either after login or on return from settings,
        /// as told by pLoadUISource.
        /// </summary>
        public void DoAfterLoadLoginUI(Interfaces.ILBOMBaseExtractorUI pExtractorUI, Models.TLoadUISource pLoadUISource)
        {

            // Hidden while panels are removed and rebuilt, so no half-built layout is drawn, and
            // shown again at the end.
            this.Visible = false;
            // Stored before the rebuild so the handlers of the new panels and buttons find it set.
            fExtractorUI = pExtractorUI;
            // Must come before InitializeLBOMMainComponent; otherwise the new setting panels would
            // be added next to the old ones.
            ClearMainUI(pLoadUISource);

            InitializeLBOMMainComponent();

            this.Visible = true;
        }

        private void ClearMainUI(Models.TLoadUISource pLoadUISource)
        {
            // The setting panels are always rebuilt, and the old ones disposed, so they never pile
            // up across loads. The tree is cleared only on a load from login, so coming back from
            // the settings screen keeps the tree already built.
            for (int i = pnlMove.Controls.Count - 1; i >= 0; i--)
                pnlMove.Controls[i].Dispose();
            pnlMove.Controls.Clear();

            // Only a load from login clears the tree; a return from the settings screen keeps the
            // tree and its edits.
            if (pLoadUISource == Models.TLoadUISource.lusLogin)
            {
                twNodes.Nodes.Clear();
            }


        }

        #endregion

        #region "Events"

        /// <summary>
        /// Hands control to the extractor UI to switch to the settings screen, marking the main
        /// screen as the source.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            fExtractorUI.ChangeExtractorUI(Models.TExtractorActiveUIType.eautSetting, Models.TLoadUISource.lusMain);
        }

        /// <summary>
        /// Disables the button and starts the progress display for the whole build; the finally
        /// block undoes both even when ReceteGetir throws, and the exception then carries on to the
        /// caller.
        /// </summary>
        private void btnGetBOM_Click(object sender, EventArgs e)
        {
            try
            {
                fExtractorUI.StartProgress();
                btnGetBOM.Enabled = false;

                ReceteGetir();
            }
            finally
            {
                btnGetBOM.Enabled = true;
                fExtractorUI.StopProgress();
            }
        }

        /// <summary>
        /// Passes the whole tree control to the extractor UI for export; the button is enabled
        /// again afterwards whether or not the export throws.
        /// </summary>
        private void btnExtractBOM_Click(object sender, EventArgs e)
        {
            try
            {
                fExtractorUI.StartProgress();
                btnExtractBOM.Enabled = false;

                fExtractorUI.ExtractToERP(twNodes);
            }
            finally
            {
                btnExtractBOM.Enabled = true;
                fExtractorUI.StopProgress();
            }
        }

        /// <summary>
        /// Runs for any mouse button. A press on empty space gives a null node, which clears the
        /// selection, disables the settings panel and makes StokKoduDoldur do nothing.
        /// </summary>
        private void twNodes_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Utils.LBOMLogHelper.WriteLog("Ürün ağacından bir bileşen seçiliyor");

                // Goes through the property setter so pnlMove's enabled state follows the
                // selection.
                SelectedNode = twNodes.GetNodeAt(e.X, e.Y);


                // Fills the settings UI with the values of the node just selected, so edits made
                // there go to that component.
                StokKoduDoldur();
                // Keeps node labels from being edited in place, because labels are built from
                // component fields by GetTreeNodeText.
                twNodes.LabelEdit = false;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown with a Turkish prefix and the original
                // message; the finally log line is written in both cases.
                Utils.LBOMLogHelper.WriteLog("Ürün ağacından bir bileşen seçilmesi sırasında hata:", ex.Message);
                throw new Exception("Ürün ağacından bir bileşen seçilmesi sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                Utils.LBOMLogHelper.WriteLog("Ürün ağacından bir bileşen seçildi");
            }

        }

        /// <summary>
        /// Right-click both selects the node under the cursor and decides whether the context menu
        /// is offered.
        /// </summary>
        private void twNodes_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Hides any menu already open and the item, so a right-click on a leaf or empty
                // space shows nothing.
                contextMenuStripRightClick.Hide();
                mniChangeChildComponentStatus.Visible = false;

                twNodes.SelectedNode = twNodes.GetNodeAt(e.X, e.Y);


                // ParentNode is true only for nodes built with children, so the menu appears only
                // on assemblies and sub-assemblies. The null check comes first, before the Tag is
                // cast.
                if (twNodes.SelectedNode != null && ((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).ParentNode)
                {
                    mniChangeChildComponentStatus.Visible = true;

                    // The caption reflects the current state: an enabled branch offers to disable
                    // its children, otherwise it offers to enable them.
                    if(IsComponentEnable())
                    {
                        mniChangeChildComponentStatus.Text = LBOMResourceHelper.GetString("BMNodeEnableDisableButtonDisable");
                    }
                    else
                    {
                        mniChangeChildComponentStatus.Text = LBOMResourceHelper.GetString("BMNodeEnableDisableButtonEnable");
                    }

                    contextMenuStripRightClick.Show(twNodes, e.Location);
                }
            }
        }

        /// <summary>
        /// Shows a Turkish prompt to pick a component when the panel is disabled, meaning no node
        /// is selected.
        /// </summary>
        private void pnlMove_Click(object sender, EventArgs e)
        {
            if (!pnlMove.Enabled)
            {
                MessageBox.Show("Lütfen bir bileşen seçiniz!");
            }
        }

        #endregion

        #region "Myown Code Region"

        /// <summary>
        /// Runs the toggle picked from the context menu, logging start, error and end; on error it
        /// rethrows with the original message appended.
        /// </summary>
        private void mniChangeChildComponentStatus_Click(object sender, EventArgs e)
        {
            try
            {
                Utils.LBOMLogHelper.WriteLog("Alt bileşenlerin aktarılıp aktarılmayacağı bilgisi güncelleniyor");

                SelectedNodeEnableDisable();
            }
            catch (Exception ex)
            {
                Utils.LBOMLogHelper.WriteLog("Alt bileşenlerin aktarılıp aktarılmayacağı bilgisi güncellenmesi sırasında hata:", ex.Message);
                throw new Exception("Alt bileşenlerin aktarılıp aktarılmayacağı bilgisi güncellenmesi sırasında hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                Utils.LBOMLogHelper.WriteLog("Alt bileşenlerin aktarılıp aktarılmayacağı bilgisi güncellendi");
            }
        }

        /// <summary>
        /// Builds the whole tree from the active document: it finds the top item and configuration,
        /// loads the component data, adds raw material for a bare part, then draws the nodes.
        /// </summary>
        private void ReceteGetir()
        {
            try
            {
                Utils.LBOMLogHelper.WriteLog("Solidworks çizim dosyasından ürün ağacı oluşturma işlemi başlıyor");

                string ConfigName = "";
                SolidWorks.Interop.sldworks.ModelDoc2 swModel;
                SolidWorks.Interop.sldworks.Configuration swConfig;

                swModel = (SolidWorks.Interop.sldworks.ModelDoc2)(fExtractorUI.SolidWorksApplication.ActiveDoc);
                // Clears the selection before any check, so the settings panel is disabled even if
                // the build then fails.
                SelectedNode = null;

                // A null ActiveDoc means no document is open; the build stops here with a message
                // asking for one.
                if (swModel == null)
                {
                    throw new Exception("Geçerli bir çizim dosyası açınız!");
                }

                // Lies outside the inner try, so its "Geçersiz konfigürasyon!" exception is not
                // wrapped in the tree-building message.
                string TepeMam = getTepeMam(swModel, out swConfig, out ConfigName);
                try
                {
                    // Assemblies have their lightweight components fully resolved before
                    // traversal, so the feature tree walked next holds loaded components.
                    if (getFileExt(swModel) == ".SLDASM")
                    {
                        SolidWorks.Interop.sldworks.AssemblyDoc swAssembly;
                        swAssembly = (SolidWorks.Interop.sldworks.AssemblyDoc)swModel;
                        swAssembly.ResolveAllLightWeightComponents(false);
                    }

                    SolidWorks.Interop.sldworks.FeatureManager swFeatureManager = swModel.FeatureManager;
                    // The FeatureManager tree root is the starting point from which traverse_node
                    // builds the product and its nested component list.
                    SolidWorks.Interop.sldworks.TreeControlItem rfi_Root = (TreeControlItem)swFeatureManager.GetFeatureTreeRootItem();

                    // The property-name getters from the settings UI tell traverse_node which
                    // custom properties hold the code, name, variant code, unit, description and
                    // material of each component.
                    Models.LBOMProduct nm = Utils.LBOMMainUIUtils.traverse_node(rfi_Root, fMainSettingOptionList, fExtractorUI.ExtractorSettingUI.CustomPropertyMatchSettingOptionList,
                                                                                fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfStokKodu(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfStokAdi(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfYapKod(),
                                                                                fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfSldWOlcBr(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfERPOlcBr(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfBilAciklama(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfMalzemeKodu());

                    // Must follow traverse_node: it looks at the component count the traversal
                    // produced and only adds material when that count is zero.
                    addMaterialForPart(nm, swModel, ConfigName, fMainSettingOptionList,
                                                                                fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfStokKodu(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfStokAdi(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfYapKod(),
                                                                                fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfSldWOlcBr(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfERPOlcBr(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfBilAciklama(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfMalzemeKodu());

                    // Cleared right before rebuilding, so a failure earlier in the build leaves
                    // the previous tree in place.
                    twNodes.Nodes.Clear();
                    agacOlustur(swModel, TepeMam, nm, ConfigName, fMainSettingOptionList, fExtractorUI.ExtractorSettingUI.CustomPropertyMatchSettingOptionList,
                                                    fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfStokKodu(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfStokAdi(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfYapKod(),
                                                    fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfSldWOlcBr(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfERPOlcBr(), fExtractorUI.ExtractorSettingUI.GetCustomPropertyNameOfBilAciklama());

                    // Saving is enabled only once a tree has been built without an exception.
                    ChangeExtractBOMButtonEnabled(true);
                }
                catch (Exception ex)
                {
                    // Any failure inside the build is logged and rethrown with a general
                    // tree-building message plus the original text.
                    Utils.LBOMLogHelper.WriteLog("Solidworks çizim dosyasından ürün ağacı oluşturma işleminde hata", ex.Message);
                    throw new Exception("Ağaç oluşturma işleminde hata oluştu! " + Environment.NewLine + ex.Message);
                }
            }
            finally
            {
                Utils.LBOMLogHelper.WriteLog("Solidworks çizim dosyasından ürün ağacı oluşturma işlemi bitti");
            }
        }

        /// <summary>
        /// Chooses between a full tree and a single top node, and draws it into twNodes.
        /// </summary>
        private void agacOlustur(ModelDoc2 swModel, string TepeMam, Models.LBOMProduct nm, string ConfigName,
            List<Interfaces.ILBOMSettingOption> pMainSettingOptionList, List<Interfaces.ILBOMSettingOption> pCustomPropertyMatchSettingOptionList,
            string pCustomPropertyNameStokKodu, string pCustomPropertyNameStokAdi, string pCustomPropertyNameYapKod,
            string pCustomPropertyNameSldWOlcBr, string pCustomPropertyNameERPOlcBr, string pCustomPropertyNameBilAciklama)
        {
            try
            {
                Utils.LBOMLogHelper.WriteLog(ConfigName + "tepe mamulu için ürün ağacı oluşturma işlemi başlıyor");

                // The full tree is drawn for an assembly, and for a part only when the
                // raw-material option is on and the part has exactly one component, such as the
                // material entry addMaterialForPart adds.
                if ((getFileExt(swModel) == ".SLDASM") || ((Utils.LBOMMainUIUtils.HammaddeYarimamDonus) && (getFileExt(swModel) == ".SLDPRT") && (nm.BilesenListesi.Count == 1)))
                {
                    // tepeMamOlustur adds the root node with the assembly icon, then
                    // InternalAddNodes hangs the product's components under it recursively.
                    InternalAddNodes(tepeMamOlustur(TepeMam, swModel, true, ConfigName, pMainSettingOptionList, pCustomPropertyMatchSettingOptionList,
                                                            pCustomPropertyNameStokKodu, pCustomPropertyNameStokAdi, pCustomPropertyNameYapKod, pCustomPropertyNameSldWOlcBr, pCustomPropertyNameERPOlcBr, pCustomPropertyNameBilAciklama), nm);
                    twNodes.ExpandAll();
                }
                else
                {
                    // A part drawn as a single node takes the stock code of its only component as
                    // its name, for example a material entry's code; the code custom property read
                    // inside tepeMamOlustur still wins if it is set.
                    if (nm.BilesenListesi.Count == 1)
                        TepeMam = nm.BilesenListesi[0].StokKodu;

                    tepeMamOlustur(TepeMam, swModel, false, ConfigName, pMainSettingOptionList, pCustomPropertyMatchSettingOptionList,
                                                            pCustomPropertyNameStokKodu, pCustomPropertyNameStokAdi, pCustomPropertyNameYapKod, pCustomPropertyNameSldWOlcBr, pCustomPropertyNameERPOlcBr, pCustomPropertyNameBilAciklama);
                }
            }
            catch (Exception ex)
            {
                Utils.LBOMLogHelper.WriteLog(ConfigName + "tepe mamulu için ürün ağacı oluşturma işleminde hata:", ex.Message);
                throw new Exception("Ağaç oluşturma işleminde hata:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                Utils.LBOMLogHelper.WriteLog(ConfigName + "tepe mamulu için ürün ağacı oluşturma işlemi bitti");
            }
        }

        /// <summary>
        /// Adds one root node for the top item and fills a new LBONSemiComponent for it from the
        /// document's custom properties and mass data.
        /// </summary>
        private TreeNode tepeMamOlustur(string TepeMam, ModelDoc2 swModel, bool Asm, string ConfigName,
            List<Interfaces.ILBOMSettingOption> pMainSettingOptionList, List<Interfaces.ILBOMSettingOption> pCustomPropertyMatchSettingOptionList,
            string pCustomPropertyNameStokKodu, string pCustomPropertyNameStokAdi, string pCustomPropertyNameYapKod, string pCustomPropertyNameSldWOlcBr, string pCustomPropertyNameERPOlcBr, string pCustomPropertyNameBilAciklama)
        {
            string lStokKodu;
            string lStokAdi;
            string lYapKod;
            Models.LBONSemiComponent nab;

            nab = new Models.LBONSemiComponent(pMainSettingOptionList, pCustomPropertyNameStokKodu, pCustomPropertyNameStokAdi, pCustomPropertyNameYapKod, pCustomPropertyNameSldWOlcBr, pCustomPropertyNameERPOlcBr, pCustomPropertyNameBilAciklama);

            // Assigning the image list here makes the icon indexes used below refer to
            // MainUIImageList.
            twNodes.ImageList = MainUIImageList;

            // Each read first maps the configured property name through the match-setting list,
            // then reads that property for the given configuration.
            lStokKodu = Utils.LBOMMainUIUtils.getCustomPropertiesValue(swModel, ConfigName, Utils.LBOMUtils.GetOptionValue(pCustomPropertyMatchSettingOptionList, pCustomPropertyNameStokKodu));
            lStokAdi = Utils.LBOMMainUIUtils.getCustomPropertiesValue(swModel, ConfigName, Utils.LBOMUtils.GetOptionValue(pCustomPropertyMatchSettingOptionList, pCustomPropertyNameStokAdi));
            lYapKod = Utils.LBOMMainUIUtils.getCustomPropertiesValue(swModel, ConfigName, Utils.LBOMUtils.GetOptionValue(pCustomPropertyMatchSettingOptionList, pCustomPropertyNameYapKod));

            // A stock-code property, when present, overrides the name from the model or
            // configuration; with no stock-name property the name falls back to that same value.
            // For example, with code "A100" and no name, both become "A100".
            if (lStokKodu != "")
                TepeMam = lStokKodu;

            if (lStokAdi == "")
                lStokAdi = TepeMam;

            TreeNode RootNode;
            // An assembly root gets icon 0, is marked a parent and takes Tip "M"; a part root gets
            // icon 1, no parent flag and Tip "H". IsComponentEnable and the menu rely on these
            // fields.
            if (Asm == true)
            {
                RootNode = twNodes.Nodes.Add(TepeMam, TepeMam, 0);
                nab.ParentNode = true;
                nab.Tip = "M";
            }
            else
            {
                RootNode = twNodes.Nodes.Add(TepeMam, TepeMam, 1);
                nab.ParentNode = false;
                nab.Tip = "H";
            }


            RootNode.ForeColor = Color.Black;


            // The top item starts as one piece in unit index 0, on both the SolidWorks and ERP
            // sides, and is marked to be sent.
            nab.Miktar = 1;
            nab.StokKodu = TepeMam;
            nab.StokAdi = lStokAdi;
            nab.NetsiseGonder = true;
            nab.OlcuBrSw = 0;
            nab.OlcuBrNet = 0;

            // Unit mass, volume and surface area are stored so olcuBrDegistir can later turn them
            // into a quantity for the chosen unit.
            nab.BirimAgirlik = Utils.LBOMMainUIUtils.GetComponentMass(swModel, Models.TMassType.mtMass);
            nab.BirimHacim = Utils.LBOMMainUIUtils.GetComponentMass(swModel, Models.TMassType.mtVolume);
            nab.BirimYuzeyAlani = Utils.LBOMMainUIUtils.GetComponentMass(swModel, Models.TMassType.mtSurfaceArea);

            nab.Adet = 1;
            nab.BilesenAciklamasi = "";
            nab.YapKod = lYapKod;
            // The label is rebuilt from the filled component, replacing the plain name used when
            // the node was added.
            RootNode.Text = GetTreeNodeText(nab);
            RootNode.Tag = nab;
            return RootNode;
        }

        /// <summary>
        /// Adds each component of nab as a child of RootNode and recurses depth-first into
        /// components that have their own components.
        /// </summary>
        private void InternalAddNodes(TreeNode RootNode, Models.LBONSemiComponent nab)
        {
            TreeNode subRootNode;

            foreach (Models.LBOMComponent bilesen in nab.BilesenListesi)
            {
                // The node's key and first text are the stock code; the text is then replaced by
                // GetTreeNodeText. Each component is cast to LBONSemiComponent.
                subRootNode = RootNode.Nodes.Add(bilesen.StokKodu, bilesen.StokKodu, 0, 0);
                subRootNode.ForeColor = Color.Black;
                subRootNode.Tag = bilesen;
                subRootNode.Text = GetTreeNodeText(bilesen);
                // A component with children becomes an assembly node (icon 0, Tip "M", parent); a
                // leaf becomes a part node (icon 1, Tip "H", not a parent). Every node is marked
                // to be sent, so a rebuild resets all earlier disabling.
                if (((Models.LBONSemiComponent)bilesen).BilesenListesi.Count > 0)
                {
                    InternalAddNodes(subRootNode, (Models.LBONSemiComponent)bilesen);

                    subRootNode.ImageIndex = 0;
                    subRootNode.SelectedImageIndex = 0;
                    ((Models.LBONSemiComponent)subRootNode.Tag).Tip = "M";
                    ((Models.LBONSemiComponent)subRootNode.Tag).NetsiseGonder = true;
                    ((Models.LBONSemiComponent)subRootNode.Tag).ParentNode = true;
                }
                else
                {
                    subRootNode.ImageIndex = 1;
                    subRootNode.SelectedImageIndex = 1;
                    ((Models.LBONSemiComponent)subRootNode.Tag).Tip = "H";
                    ((Models.LBONSemiComponent)subRootNode.Tag).NetsiseGonder = true;
                    ((Models.LBONSemiComponent)subRootNode.Tag).ParentNode = false;
                }
            }
        }

        /// <summary>
        /// Builds a node label from the display setting. With code "A100", variant "01" and name
        /// "Mil": 0 gives "A100 [ 01 ]", 1 gives "Mil", 2 gives "A100 [ 01 ] - Mil", any other
        /// value gives "A100". An empty variant drops the bracket part.
        /// </summary>
        private string GetTreeNodeText(Models.LBOMComponent bilesen)
        {
            string vResult = "";
            switch (Utils.LBOMMainUIUtils.AgactaGosterilecekBilgi)
            {
                case 0://Sadece Stok Kodu
                    if (bilesen.YapKod != "")
                        vResult = bilesen.StokKodu + " [ " + bilesen.YapKod + " ]";
                    else
                        vResult = bilesen.StokKodu;
                    break;
                case 1://Sadece Stok Adı
                    vResult = bilesen.StokAdi;
                    break;
                case 2://Hem Stok Kodu ve Hemde Stok Adı
                    if (bilesen.YapKod != "")
                        vResult = bilesen.StokKodu + " [ " + bilesen.YapKod + " ] - " + bilesen.StokAdi;
                    else
                        vResult = bilesen.StokKodu + " - " + bilesen.StokAdi;
                    break;
                default:
                    vResult = bilesen.StokKodu;
                    break;
            }

            return vResult;
        }

        /// <summary>
        /// Gives a part with no components a single raw-material component, so it can still be sent
        /// as a tree.
        /// </summary>
        private void addMaterialForPart(Models.LBOMProduct nm, ModelDoc2 swModel, string ConfigName, List<Interfaces.ILBOMSettingOption> pMainSettingOptionList,
            string pCustomPropertyNameStokKodu, string pCustomPropertyNameStokAdi, string pCustomPropertyNameYapKod, string pCustomPropertyNameSldWOlcBr, string pCustomPropertyNameERPOlcBr, string pCustomPropertyNameBilAciklama,
            string pCustomPropertyNameMalzemeKodu)
        {
            // Only a product with an empty component list and the raw-material option turned on
            // gets the entry.
            if (nm.BilesenListesi.Count == 0)
            {
                if (Utils.LBOMMainUIUtils.HammaddeYarimamDonus)
                {
                    // Reads the material from the custom property under the name given, without
                    // the match-list lookup that tepeMamOlustur uses; when that property is empty
                    // it falls back to the model's material name.
                    string lMalzeme = Utils.LBOMMainUIUtils.getCustomPropertiesValue(swModel, ConfigName, pCustomPropertyNameMalzemeKodu);
                    if (lMalzeme == "")
                        lMalzeme = Utils.LBOMMainUIUtils.getMaterialName(swModel, ConfigName);

                    // With no material found in either place nothing is added, the count stays
                    // zero, and agacOlustur draws only a top node.
                    if (lMalzeme != "")
                    {
                        double vMass = Utils.LBOMMainUIUtils.GetComponentMass(swModel, Models.TMassType.mtMass);
                        double vVolume = Utils.LBOMMainUIUtils.GetComponentMass(swModel, Models.TMassType.mtVolume);
                        double vSurfaceArea = Utils.LBOMMainUIUtils.GetComponentMass(swModel, Models.TMassType.mtSurfaceArea);

                        // The material's name serves as both stock code and name, carrying the
                        // part's mass, volume and surface area; afterwards the count of 1 is what
                        // agacOlustur checks.
                        Models.LBONSemiComponent nab = Utils.LBOMMainUIUtils.createAraBilesen(lMalzeme, lMalzeme, 1, nm, 1, nm.ReceteID, 1, 0, 0, vMass, vVolume, vSurfaceArea, 1, "", "", pMainSettingOptionList, pCustomPropertyNameStokKodu, pCustomPropertyNameStokAdi,
                                                                                                pCustomPropertyNameYapKod, pCustomPropertyNameSldWOlcBr, pCustomPropertyNameERPOlcBr, pCustomPropertyNameBilAciklama);
                        nm.BilesenListesi.Add(nab);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the top item's name and passes back the active configuration and its name.
        /// </summary>
        private string getTepeMam(ModelDoc2 swModel, out Configuration swConfig, out string ConfigName)
        {
            try
            {
                Utils.LBOMLogHelper.WriteLog("Tepe mamul bulma işlemi başlıyor");

                // "Default" is the configuration name used when the document has no active
                // configuration.
                ConfigName = "Default";
                string TepeName = Utils.LBOMMainUIUtils.getModelName(swModel);
                swConfig = (Configuration)swModel.GetActiveConfiguration();

                if (swConfig != null)
                {
                    ConfigName = swConfig.Name;
                    // A configuration named Default or Varsayilan, in any letter case, uses the
                    // model name; any other configuration gives its own name, so an active "V2"
                    // yields "V2".
                    if (swConfig.Name.ToUpper() == "DEFAULT" || swConfig.Name.ToUpper() == "VARSAYILAN")
                        TepeName = Utils.LBOMMainUIUtils.getModelName(swModel);
                    else
                        TepeName = ConfigName;
                }

                return TepeName;
            }
            catch (Exception ex)
            {
                Utils.LBOMLogHelper.WriteLog("Tepe mamul bulma işleminde hata:", ex.Message);
                // The original error is only logged; the caller gets a fixed message.
                throw new Exception("Geçersiz konfigürasyon!");
            }
            finally
            {
                Utils.LBOMLogHelper.WriteLog("Tepe mamul bulma işlemi bitti");
            }
        }

        private string getFileExt(ModelDoc2 swModel)
        {
            // The extension, upper-cased, so a path ending in "Body.sldasm" gives ".SLDASM" and
            // one ending in "Plate.SLDPRT" gives ".SLDPRT". A new document not yet saved has an
            // empty path and gives "".
            return System.IO.Path.GetExtension(swModel.GetPathName()).ToUpper();
        }

        /// <summary>
        /// Passes the selected node's component to the settings UI so its fields show that
        /// component; an empty label counts as no selection.
        /// </summary>
        private void StokKoduDoldur()
        {
            if (fSelectedNode != null && fSelectedNode.Text.Trim() != "")
            {
                Models.LBONSemiComponent nab = (Models.LBONSemiComponent)fSelectedNode.Tag;
                fExtractorUI.ExtractorSettingUI.UpdateMainUIComponentsValues(nab);
            }
        }

        /// <summary>
        /// Changes the selected component's stock code and updates its unit and node. Nothing
        /// happens when nothing is selected or the code is unchanged.
        /// </summary>
        public void SelectedNodeStokKoduDegistir(TreeNodeCollection nodesCollection, string Yeni_Stok_Kodu)
        {
            if (fSelectedNode != null && fSelectedNode.Text.Trim() != "")
            {
                Models.LBONSemiComponent nab = (Models.LBONSemiComponent)fSelectedNode.Tag;
                
                if (nab.StokKodu != Yeni_Stok_Kodu)
                {
                    // The unit is looked up by the new code and the titles refreshed before the
                    // code itself is stored on the component.
                    nab.OlcuBr = fExtractorUI.ExtractorSettingUI.GetNetsisOlcuBrCs(Yeni_Stok_Kodu);
                    fExtractorUI.ExtractorSettingUI.UpdateOlcuBrTitles(nab, null);

                    nab.StokKodu = Yeni_Stok_Kodu;

                    // The node key is changed as well as the text, so later lookups by key find
                    // the new code.
                    fSelectedNode.Name = Yeni_Stok_Kodu;
                    fSelectedNode.Text = GetTreeNodeText(nab);
                }
            }
        }

        /// <summary>
        /// Stores a new variant code and refreshes the label, which shows the variant in label
        /// modes 0 and 2.
        /// </summary>
        public void SelectedNodeYapKoduDegistir(TreeNodeCollection nodesCollection, string Yeni_Yap_Kodu)
        {
            if (fSelectedNode != null && fSelectedNode.Text.Trim() != "")
            {
                Models.LBONSemiComponent nab = (Models.LBONSemiComponent)fSelectedNode.Tag;
                nab.YapKod = Yeni_Yap_Kodu;

                fSelectedNode.Text = GetTreeNodeText(nab);
            }
        }

        /// <summary>
        /// Recalculates the selected component's quantity for a new unit and returns it; returns 0
        /// when no node is selected. pForSw chooses the SolidWorks unit or the ERP unit.
        /// </summary>
        public double SelectedNodeOlcuBrDegistir(TreeNodeCollection nodesCollection, int pSelectedIndex, bool pForSw)
        {
            if (fSelectedNode != null && fSelectedNode.Text.Trim() != "")
            {
                Models.LBONSemiComponent nab = (Models.LBONSemiComponent)fSelectedNode.Tag;
                if (nodesCollection == null)
                    nodesCollection = twNodes.Nodes;

                olcuBrDegistir(nab, pSelectedIndex, pForSw);

                return nab.Miktar;
            }
            else
                return 0;
        }

        /// <summary>
        /// Stores a new stock name and refreshes the label, which shows the name in modes 1 and 2.
        /// </summary>
        public void SelectedNodeStokAdiDegistir(TreeNodeCollection nodesCollection, string pYeniAciklama)
        {
            if (fSelectedNode != null && fSelectedNode.Text.Trim() != "")
            {
                Models.LBONSemiComponent nab = (Models.LBONSemiComponent)fSelectedNode.Tag;
                nab.StokAdi = pYeniAciklama;

                fSelectedNode.Text = GetTreeNodeText(nab);
            }
        }

        /// <summary>
        /// Stores the description on the component only, since no label mode displays it.
        /// </summary>
        public void SelectedNodeBilesenAciklamaDegistir(TreeNodeCollection nodesCollection, string pYeniAciklama)
        {
            if (fSelectedNode != null && fSelectedNode.Text.Trim() != "")
            {
                Models.LBONSemiComponent nab = (Models.LBONSemiComponent)fSelectedNode.Tag;
                nab.BilesenAciklamasi = pYeniAciklama;
            }
        }

        /// <summary>
        /// Sets the unit index on the SolidWorks or ERP side and recalculates Miktar. Indexes other
        /// than 0 to 8 change nothing, and any exception raised inside leaves the component as far
        /// as it got.
        /// </summary>
        private void olcuBrDegistir(Models.LBONSemiComponent pBilesen, int olcuBr, bool swOlcusu)
        {
            try
            {
                switch (olcuBr)
                {
                    // SolidWorks side: quantity is the piece count Adet, copied to MiktarSw. ERP
                    // side, here and in every case: MiktarSw is converted, so the SolidWorks unit
                    // has to be chosen first.
                    case 0://Ölçü Birimi Adet
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 0;
                            pBilesen.Miktar = pBilesen.Adet;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 0;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 1:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 1;
                            // Unit mass times count times 1000: a mass of 0.25 with Adet 4 gives
                            // 1000.
                            pBilesen.Miktar = pBilesen.BirimAgirlik * pBilesen.Adet * 1000;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 1;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 2:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 2;
                            // Unit mass times count, unscaled: 0.25 with Adet 4 gives 1.
                            pBilesen.Miktar = pBilesen.BirimAgirlik * pBilesen.Adet;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 2;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 3:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 3;
                            // Unit volume times count times 10^9: 0.000002 with Adet 3 gives 6000.
                            pBilesen.Miktar = pBilesen.BirimHacim * pBilesen.Adet * 1000000000;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 3;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 4:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 4;
                            // Unit volume times count times 10^6: 0.000002 with Adet 3 gives 6.
                            pBilesen.Miktar = pBilesen.BirimHacim * pBilesen.Adet * 1000000;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 4;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 5:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 5;
                            // Unit volume times count, unscaled.
                            pBilesen.Miktar = pBilesen.BirimHacim * pBilesen.Adet;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 5;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 6:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 6;
                            // Surface area times count times 10^6: 0.01 with Adet 2 gives 20000.
                            pBilesen.Miktar = pBilesen.BirimYuzeyAlani * pBilesen.Adet * 1000000;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 6;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 7:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 7;
                            // Surface area times count times 10^4: 0.01 with Adet 2 gives 200.
                            pBilesen.Miktar = pBilesen.BirimYuzeyAlani * pBilesen.Adet * 10000;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 7;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;

                    case 8:
                        if (swOlcusu)
                        {
                            pBilesen.OlcuBrSw = 8;
                            // Surface area times count, unscaled.
                            pBilesen.Miktar = pBilesen.BirimYuzeyAlani * pBilesen.Adet;
                            pBilesen.MiktarSw = pBilesen.Miktar;
                        }
                        else
                        {
                            pBilesen.OlcuBrNet = 8;
                            pBilesen.Miktar = NetsisMikCevir(pBilesen.MiktarSw, olcuBr, pBilesen.OlcuBr);
                        }
                        break;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts the SolidWorks quantity for the ERP unit index. Only indexes 1 and 2 apply the
        /// ratio of the second and third unit factors from Olcu; every other index, and a null
        /// Olcu, return the quantity unchanged.
        /// </summary>
        private double NetsisMikCevir(double swMik, int olcuBr, Models.LBOMUnitOfMeas Olcu)
        {
            if (Olcu != null)
            {
                switch (olcuBr)
                {
                    case 0:
                        return swMik;
                    case 1:
                        return swMik * (Olcu.payda_1 / Olcu.pay_1);
                    case 2:
                        return swMik * (Olcu.payda2 / Olcu.pay2);
                    default:
                        return swMik;
                }
            }
            else
            {
                return swMik;
            }
        }

        /// <summary>
        /// Toggles the selected branch: an enabled branch has its children disabled, any other has
        /// them enabled.
        /// </summary>
        private void SelectedNodeEnableDisable()
        {
            if (twNodes.SelectedNode != null)
            {
                if (IsComponentEnable())
                    DisableSubBilesen(twNodes.SelectedNode.Nodes);
                else
                    EnableSubBilesen(twNodes.SelectedNode.Nodes);

            }
        }

        /// <summary>
        /// True only for a node of Tip "M" that is a parent and drawn in black. After
        /// DisableSubBilesen sets the node's Tip to "H", this turns false, which is what flips the
        /// menu caption and the next toggle.
        /// </summary>
        private bool IsComponentEnable()
        {
            if (twNodes.SelectedNode != null)
            {
                if (((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).Tip == "M" && ((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).ParentNode && twNodes.SelectedNode.ForeColor == Color.Black)
                {
                    return true;
                }
                else if (((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).Tip == "H" && ((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).ParentNode || ((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).ParentNode && twNodes.SelectedNode.ForeColor == Color.Gray)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks from the node up to the root, marking every ancestor as an enabled assembly to be
        /// sent, so a branch never sits under a disabled parent. The node itself is left as it is.
        /// </summary>
        private void EnableParentNodes(TreeNode selectedNode)
        {
            while (selectedNode.Parent != null)
            {
                selectedNode = selectedNode.Parent;
                ((Models.LBONSemiComponent)selectedNode.Tag).Tip = "M";
                selectedNode.ImageIndex = 0;
                selectedNode.SelectedImageIndex = 0;
                selectedNode.ForeColor = Color.Black;
                ((Models.LBONSemiComponent)selectedNode.Tag).NetsiseGonder = true;
            }
        }

        /// <summary>
        /// Marks one node as sent and black, setting its Tip and icon from Mam: "M" gives icon 0,
        /// anything else icon 1.
        /// </summary>
        private void EnableComponent(TreeNode Component, string Mam)
        {
            if (Mam == "M")
            {
                Component.ImageIndex = 0;
                Component.SelectedImageIndex = 0;
            }
            else
            {
                Component.ImageIndex = 1;
                Component.SelectedImageIndex = 1;
            }
            ((Models.LBONSemiComponent)Component.Tag).Tip = Mam;
            Component.ForeColor = Color.Black;
            ((Models.LBONSemiComponent)Component.Tag).NetsiseGonder = true;
        }
        /// <summary>
        /// Marks one node as not sent, gray, with the gray part icon 2.
        /// </summary>
        private void DisableComponent(TreeNode Component)
        {
            ((Models.LBONSemiComponent)Component.Tag).NetsiseGonder = false;
            Component.ForeColor = Color.Gray;
            Component.ImageIndex = 2;
            Component.SelectedImageIndex = 2;
        }

        /// <summary>
        /// Disables every descendant of the selected node. The selected node itself stays sent but
        /// becomes a part (Tip "H"), so it is exported without children, and its ancestors are
        /// enabled.
        /// </summary>
        private void DisableSubBilesen(TreeNodeCollection nodes)
        {
            // The ParentNode check and the two calls below always act on twNodes.SelectedNode, not
            // on the nodes argument, so recursive calls repeat them on the same node.
            if (((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).ParentNode)
            {
                EnableComponent(twNodes.SelectedNode, "H");
                EnableParentNodes(twNodes.SelectedNode);

                TreeNode childNode;
                // Children and grandchildren are disabled here, and deeper levels through
                // recursion on each grandchild's own nodes.
                foreach (TreeNode node in nodes)
                {
                    DisableComponent(node);

                    if (node.Nodes.Count > 0)
                    {
                        for (int i = 0; i < node.Nodes.Count; i++)
                        {
                            childNode = node.Nodes[i];
                            DisableComponent(childNode);
                            if (childNode.Nodes.Count > 0)
                            {
                                DisableSubBilesen(childNode.Nodes);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Re-enables the selected branch: the selected node becomes an assembly again, its
        /// ancestors are enabled, and each descendant becomes an assembly if it has children or a
        /// part if not.
        /// </summary>
        private void EnableSubBilesen(TreeNodeCollection nodes)
        {
            if (((Models.LBONSemiComponent)twNodes.SelectedNode.Tag).ParentNode)
            {
                EnableComponent(twNodes.SelectedNode, "M");
                EnableParentNodes(twNodes.SelectedNode);

                TreeNode childNode;
                foreach (TreeNode node in nodes)
                {
                    // Each node is first enabled as a part and changed to an assembly if it has
                    // children, so leaves end up "H" with icon 1 and inner nodes "M" with icon 0.
                    EnableComponent(node, "H");

                    if (node.Nodes.Count > 0)
                    {
                        EnableComponent(node, "M");
                        for (int i = 0; i < node.Nodes.Count; i++)
                        {
                            childNode = node.Nodes[i];
                            EnableComponent(childNode, "H");
                            if (childNode.Nodes.Count > 0)
                            {
                                EnableComponent(childNode, "M");
                                // Recursion handles levels below grandchildren; each call also
                                // re-applies "M" to twNodes.SelectedNode, which leaves it
                                // unchanged.
                                EnableSubBilesen(childNode.Nodes);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
