/*
 * Builds the settings screens for a BOM extractor that logs in to an ERP through the NetOpenX REST
 * client. The base class drives the Prepare* overrides: PrepareSettingOptionList fills
 * fSettingOptionList with connection settings and parameters.
 * PrepareCandidateCustomPropertyMatchSettingOptionList fills the candidate list of per-node
 * options, and PrepareMainUISettingOptionList copies the candidates that are mandatory or matched
 * into fMainUISettingOptionList, which every later handler reads by option name. When a node is
 * shown, UpdateMainUIComponentsValues loads the stock's units with a query and writes the node's
 * stored values into those options. Edits and lookup dialogs push changes back to the selected
 * node through LBOMMainUI.SingleInstance. Most methods log a start and an end line, and rethrow
 * failures as a new Exception that carries only the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElveTor.Utils;
using ElveTor.Models;
using ElveTor.Interfaces;
using System.Net.Http;
using System.Net.Http.Headers;
using NetOpenX.Rest.Client;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Model.Enums;


namespace ElveTor.CustomExtractors.NetsisBOM
{
    public partial class NetsisBOMSettingUI : BaseBOMSettingUI
    {
        /// <summary>
        /// Main-screen copies of the candidate options, created by PrepareMainUISettingOptionList
        /// and replaced on each call; it stays null until then, and the handlers below look options
        /// up in it by Name.
        /// </summary>
        private List<ILBOMSettingOption> fMainUISettingOptionList;
        /// <summary>
        /// The same extractor the base constructor receives, kept as its concrete type for
        /// ExecuteQuery, DBSchema, EsnekYapVar and RefreshRest.
        /// </summary>
        private NetsisBOMExtractorUI fNetsisBOMExtractorUI;
        /// <summary>
        /// True only while UpdateMainUIComponentsValues writes a node's values, so any
        /// UpdateQuantityLabel call reached during that time does nothing; a finally block resets
        /// it, so an exception cannot leave it set.
        /// </summary>
        private bool fFromNodeSelectionChanged = false;

        /// <summary>
        /// The base constructor runs with the extractor before this class stores its own typed
        /// reference and before InitializeComponent creates the components container that Dispose
        /// releases.
        /// </summary>
        public NetsisBOMSettingUI(NetsisBOMExtractorUI pExtractorUI)
            : base(pExtractorUI)
        {
            fNetsisBOMExtractorUI = pExtractorUI;
            InitializeComponent();
        }

        /// <summary>
        /// Registers eight connection settings typed sotGeneralSetting and four parameters typed
        /// sotParameters. The names given here are the keys that ValidateSettingOptions reads back
        /// through LBOMUtils.GetOptionValue. Renaming one means renaming every lookup that uses it.
        /// </summary>
        protected override void PrepareSettingOptionList()
        {
            try
            {
                LBOMLogHelper.WriteLog("Genel Ayarlar ve Parametreler hazırlanıyor", true);



                // Each LBOMUtils.Add* call returns the option it just appended, so lSo is reused
                // to set extra properties on that newest option.
                ILBOMSettingOption lSo = null;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMRestUrl", LBOMResourceHelper.GetString("NBESettingParamterRestUrl"), "http://localhost:7070", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMDBUserName", LBOMResourceHelper.GetString("NBESettingParamterDBUserName"), "TEMELSET", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;
                lSo.LabelHint = LBOMResourceHelper.GetString("NBESettingParamterDBUserNameLabelHint");

                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMDBUserPassword", LBOMResourceHelper.GetString("NBESettingParamterUserPassword"), "", TValueType.vtPasswordString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;
                lSo.LabelHint = LBOMResourceHelper.GetString("NBESettingParamterDBUserPasswordLabelHint");

                // The key is the stored value and the second string is the shown title.
                // ValidateSettingOptions compares the stored key with "MSSQL" only, so "ORACLE"
                // and any other value select the Oracle type.
                var lValueList = new List<KeyValuePair<string, string>>();

                lValueList.Add(new KeyValuePair<string, string>("MSSQL", "MSSQL"));
                lValueList.Add(new KeyValuePair<string, string>("ORACLE", "ORACLE"));
                lSo = LBOMUtils.AddComboBoxToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMDBType", LBOMResourceHelper.GetString("NBESettingParamterDBType"), "MSSQL", lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMDBName", LBOMResourceHelper.GetString("NBESettingParamterDBName"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                // Integer-typed with default "0". The key keeps the spelling NBOMBrachCode, and
                // ValidateSettingOptions reads it by that same spelling.
                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMBrachCode", LBOMResourceHelper.GetString("NBESettingParamterBrachCode"), "0", TValueType.vtInteger);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMNetsisUserName", LBOMResourceHelper.GetString("NBESettingParamterNetsisUserName"), "NETSIS", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"), "NBOMNetsisUserPassword", LBOMResourceHelper.GetString("NBESettingParamteUserPassword"), "", TValueType.vtPasswordString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;



                lSo = LBOMUtils.AddCheckBoxToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsParameters"), "NBOMGetHiddenComponents", LBOMResourceHelper.GetString("NBESettingParamterGetHiddenComponents"), false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;

                // When this checkbox changes,
                // AddOrDeleteRawAsSemiProductToMaterialCustomPropertyMatch receives the new value
                // and adds or removes the NBOMMalzemeKodu match option.
                lSo = LBOMUtils.AddCheckBoxToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsParameters"), "NBOMExtractRawMaterialAsSemiProduct", LBOMResourceHelper.GetString("NBESettingParameterExtractRawMaterialAsSemiProduct"), false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;
                lSo.OnValueChanged += AddOrDeleteRawAsSemiProductToMaterialCustomPropertyMatch;

                // Stored keys are "0", "1" and "2", with titles taken from resources; the default
                // is "0".
                lValueList = new List<KeyValuePair<string, string>>();
                lValueList.Add(new KeyValuePair<string, string>("0", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeTextStokKodu")));
                lValueList.Add(new KeyValuePair<string, string>("1", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeTextStokAdi")));
                lValueList.Add(new KeyValuePair<string, string>("2", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeTextStokKoduStokAdi")));
                lSo = LBOMUtils.AddComboBoxToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsParameters"), "NBESettingParameterTreeNodeText", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeText"), "0", lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;

                // The Logs checkbox drives ChangeLogButtonVisibility, which passes the parsed
                // boolean to ChangeLogStatus.
                lSo = LBOMUtils.AddCheckBoxToSettingOptionList(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsParameters"), "NBOMLogs", LBOMResourceHelper.GetString("NBESettingParameterLogs"), false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;
                lSo.OnValueChanged += ChangeLogButtonVisibility;

            }
            catch (Exception E)
            {
                // The log entry is written, then a new Exception is thrown with a prefix and the
                // original message; the original exception is not attached as InnerException.
                LBOMLogHelper.WriteLog("Genel Ayarlar ve Parametrelerin hazırlanması sırasında hata:", E.Message, true);
                throw (new Exception("Genel Ayarlar ve Parametrelerin hazırlanması sırasında hata" + Environment.NewLine + E.Message));
            }
            finally
            {
                // Written in finally, so the completion line appears even when an exception is
                // propagating.
                LBOMLogHelper.WriteLog("Genel Ayarlar ve Parametreler hazırlandı", true);
            }
        }

        /// <summary>
        /// Returns true only when the required fields are non-empty, the REST login reports
        /// success, and the client holds an access token. Every other path, including an exception,
        /// logs and returns false, so callers get a bool and never an exception from here. On
        /// success the logged-in client is handed to the extractor through RefreshRest.
        /// </summary>
        protected override bool ValidateSettingOptions()
        {
           
            try
            {
                LBOMLogHelper.WriteLog("Bağlantı doğrulama işlemi başlıyor", false);

                // The fallbacks given to GetOptionValue match the defaults registered in
                // PrepareSettingOptionList.
                string lRestUrl = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMRestUrl", "http://localhost:7070");

                // Read with an int fallback of 0, matching the option's vtInteger type.
                int lBranchCode = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMBrachCode", 0);
                string lNetsisUser = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMNetsisUserName", "NETSIS");
                string lNetsisPass = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMNetsisUserPassword", "");
                // Only the exact string "MSSQL" gives JTVTTipi.vtMSSQL. For example, "ORACLE",
                // "mssql" or an empty string all give vtOracle.
                JTVTTipi lDbType = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMDBType", "MSSQL") == "MSSQL" ? JTVTTipi.vtMSSQL : JTVTTipi.vtOracle;
                string lDbName = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMDBName", "");
                string lDbUserPass = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMDBUserPassword", "");
                string lDbUserName = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMDBUserName", "");


                // Five fields must be non-empty: REST URL, database name, database user name, ERP
                // user and ERP password. The database password and branch code are passed on
                // without a check here.
                if ((lRestUrl != string.Empty) &&
                (lDbName != string.Empty) &&
                (lDbUserName != string.Empty) &&
                (lNetsisUser != string.Empty) &&
                (lNetsisPass != string.Empty
                ))
                {
                    // A new client is built on every validation. The extractor's client is
                    // replaced only on the success path below.
                    oAuth2 lRestUtils = new oAuth2(
                    lRestUrl,
                    100,
                    false);


                    // The login payload carries both the ERP user credentials and the database
                    // connection details read above.
                    JLogin lSession = new JLogin();

                    lSession.BranchCode = lBranchCode;
                    lSession.NetsisUser = lNetsisUser;
                    lSession.NetsisPassword = lNetsisPass;
                    lSession.DbType = lDbType;
                    lSession.DbName = lDbName;
                    lSession.DbPassword = lDbUserPass;
                    lSession.DbUser = lDbUserName;

                    // A failed status is logged with the result's error_description before
                    // returning false.
                    AuthResult lAuthResult = lRestUtils.Login(lSession);

                    if (lAuthResult.IsSuccessStatusCode)
                    {
                        // A success status alone is not enough. If AccessToken is null, the method
                        // returns false without a failure log; only the finally line is written.
                        var lAccessToken = lRestUtils.AccessToken;

                        if (lAccessToken !=null)
                        {
                            //restfull bilgileri güncelleniyor
                            fNetsisBOMExtractorUI.RefreshRest(lRestUtils);
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        LBOMLogHelper.WriteLog("Bağlantı doğrulama işlemi başarısız:", lAuthResult.error_description, false);
                        return false;
                    }
                }
                else
                {
                    LBOMLogHelper.WriteLog("Bağlantı bilgileri eksik olduğundan doğrulama işlemi yapılamadı", false);
                    return false;
                }
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Bağlantı doğrulama işleminde hata:", E.Message, false);
                return false;
            }
            finally
            {
                LBOMLogHelper.WriteLog("Bağlantı doğrulama işlemi bitti", false);
            }
        }

        /// <summary>
        /// Fills fCandidateCustomPropertyMatchSettingOptionList with the per-node options in a
        /// fixed order. That order is also the order of the main-screen list, because
        /// PrepareMainUISettingOptionList walks this list in sequence. Options with MustField set
        /// always reach the main screen; the others reach it only when a match entry with the same
        /// Name exists. The three options in the NBEMainUISettingOpt group are typed
        /// sotMainUISetting and hidden from the match screen.
        /// </summary>
        protected override void PrepareCandidateCustomPropertyMatchSettingOptionList()
        {
            try
            {
                LBOMLogHelper.WriteLog("Özel özellik eşleştirme seçenekleri hazırlanıyor", true);

                ILBOMSettingOption lSo = null;
                // Mandatory, with a lookup button. RhbStokKoduClick fills both stock code and
                // stock name, and TxtStokKoduLeave writes the typed code to the selected node.
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMStokKodu", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchStokKodu"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                lSo.MustField = true;
                lSo.HasButton = true;
                lSo.OnButtonClick += RhbStokKoduClick;
                lSo.OnLeave += TxtStokKoduLeave;

                // Not mandatory, so it appears on the main screen only if the user matched it.
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMStokIsmi", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchStokIsmi"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                lSo.OnLeave += TxtStokAdiLeave;

                // Mandatory, but PrepareMainUISettingOptionList still drops it whenever the
                // extractor's EsnekYapVar is false.
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMYapKod", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchYapKod"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                lSo.MustField = true;
                lSo.HasButton = true;
                lSo.OnButtonClick += RhbYapKoduClick;
                lSo.OnLeave += TxtYapKoduLeave;



                // Keys "0" to "8" are the stored values. UpdateQuantityLabel reads this option as
                // an int, so key "3" reaches SelectedNodeOlcuBrDegistir as unit index 3 with
                // pForSw true.
                var lValueList = new List<KeyValuePair<string, string>>();
                lValueList.Add(new KeyValuePair<string, string>("0", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue0")));
                lValueList.Add(new KeyValuePair<string, string>("1", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue1")));
                lValueList.Add(new KeyValuePair<string, string>("2", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue2")));
                lValueList.Add(new KeyValuePair<string, string>("3", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue3")));
                lValueList.Add(new KeyValuePair<string, string>("4", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue4")));
                lValueList.Add(new KeyValuePair<string, string>("5", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue5")));
                lValueList.Add(new KeyValuePair<string, string>("6", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue6")));
                lValueList.Add(new KeyValuePair<string, string>("7", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue7")));
                lValueList.Add(new KeyValuePair<string, string>("8", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue8")));
                lSo = LBOMUtils.AddComboBoxToSettingOptionList(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBEMainUISettingOpt"), "NBOMSldWOlcBr", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBr"), "0", lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotMainUISetting;
                // On leave, CbOlcuBrSwChanged recomputes the quantity for both sides.
                lSo.OnLeave += CbOlcuBrSwChanged;
                lSo.MustField = true;
                lSo.ShowOnCustomPropertiesMatchScreen = false;

                // One key per unit slot, "0" to "2". UpdateOlcuBrTitles replaces these titles with
                // the stock's OLCU_BR1 to OLCU_BR3 names when a node is shown, and falls back to
                // these resource titles for empty names.
                lValueList = new List<KeyValuePair<string, string>>();
                lValueList.Add(new KeyValuePair<string, string>("0", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue0")));
                lValueList.Add(new KeyValuePair<string, string>("1", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue1")));
                lValueList.Add(new KeyValuePair<string, string>("2", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue2")));
                lSo = LBOMUtils.AddComboBoxToSettingOptionList(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBEMainUISettingOpt"), "NBOMNetsisOlcBr", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBr"), "0", lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotMainUISetting;
                // On leave, CbOlcuBrNetsisChanged recomputes only the ERP-side quantity.
                lSo.OnLeave += CbOlcuBrNetsisChanged;
                lSo.MustField = true;
                lSo.ShowOnCustomPropertiesMatchScreen = false;

                // A label whose Value UpdateQuantityLabel overwrites with the computed quantity.
                // It is found by the name NBOMNetsiseAkMik, so both places must use the same
                // spelling.
                lSo = LBOMUtils.AddLabelToSettingOptionList(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBEMainUISettingOpt"), "NBOMNetsiseAkMik", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsiseAkMik"));
                lSo.SettingOptionType = TSettingOptionType.sotMainUISetting;
                lSo.MustField = true;
                lSo.ShowOnCustomPropertiesMatchScreen = false;

                // A rich-string description, mandatory. TxtBilAciklamaLeave writes it back to the
                // selected node on leave.
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMBilesenAciklama", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchBilAck"), "", TValueType.vtRichString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                lSo.MustField = true;
                lSo.OnLeave += TxtBilAciklamaLeave;


            }
            catch (Exception E)
            {
                // As in PrepareSettingOptionList, only the message text of the failure is carried
                // into the rethrown exception.
                LBOMLogHelper.WriteLog("Özel özellik eşleştirme seçeneklerinin hazırlanması sırasında hata:", E.Message, true);
                throw (new Exception("Özel özellik eşleştirme seçeneklerinin hazırlanması sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Özel özellik eşleştirme seçenekleri hazırlandı", true);
            }
        }

        /// <summary>
        /// Builds the main-screen list from the candidates in their order. NBOMYapKod is skipped
        /// when EsnekYapVar is false. A candidate is kept if it is MustField or if
        /// fCustomPropertyMatchSettingOptionList holds an option with the same Name. For example,
        /// an unmatched NBOMStokIsmi is left out, while NBOMSldWOlcBr is kept without a match. Each
        /// kept candidate is copied, and the matched entry's Title, Editable and ShowOnMainScreen
        /// then override the copied ones.
        /// </summary>
        protected override List<ILBOMSettingOption> PrepareMainUISettingOptionList()
        {
            try
            {
                LBOMLogHelper.WriteLog("Ana ekran arayüz bileşenleri ayarlanıyor", false);

                // A fresh list on each call, so options obtained from an earlier call are no
                // longer the ones the handlers look up.
                fMainUISettingOptionList = new List<ILBOMSettingOption>();
                foreach (ILBOMSettingOption so in fCandidateCustomPropertyMatchSettingOptionList)
                {
                    if ((so.Name == "NBOMYapKod") && (!fNetsisBOMExtractorUI.EsnekYapVar))
                        continue;

                    // Matching is by Name only. A match entry whose name has no candidate here is
                    // never added.
                    if ((so.MustField) ||
                        (fCustomPropertyMatchSettingOptionList.Any(x => x.Name == so.Name)))
                    {
                        var soMainUI = new LBOMSettingOption();

                        soMainUI.GroupCode = so.GroupCode;
                        soMainUI.Name = so.Name;
                        soMainUI.Title = so.Title;
                        soMainUI.Value = so.Value;
                        soMainUI.ValueType = so.ValueType;
                        soMainUI.ShowOnMainScreen = so.ShowOnMainScreen;
                        soMainUI.Editable = so.Editable;
                        soMainUI.MustField = so.MustField;
                        soMainUI.HasButton = so.HasButton;
                        soMainUI.ShowOnCustomPropertiesMatchScreen = so.ShowOnCustomPropertiesMatchScreen;
                        // The copy is always typed sotMainUISetting, whatever type the candidate
                        // had.
                        soMainUI.SettingOptionType = TSettingOptionType.sotMainUISetting;
                        soMainUI.DontShowOnMainScreen = so.DontShowOnMainScreen;

                        // Event subscriptions are not carried over by copying properties. The
                        // copy's events are hooked to the candidate's ButtonClickImp, LeaveImp and
                        // ValueChangedImp methods instead.
                        soMainUI.OnButtonClick += so.ButtonClickImp;
                        soMainUI.OnLeave += so.LeaveImp;
                        soMainUI.OnValueChanged += so.ValueChangedImp;

                        // Option values are added one by one, so the copy's combo entries are the
                        // ones that UpdateOlcuBrTitles later retitles.
                        foreach (ILBOMSettingOptionValue sov in so.OptionValueList)
                        {
                            soMainUI.AddOptionValue(sov.Name, sov.Title, sov.Value);
                        }

                        // A user's match entry takes precedence for these three properties. A
                        // MustField candidate with no match keeps its own values.
                        ILBOMSettingOption lTemp = fCustomPropertyMatchSettingOptionList.FirstOrDefault(x => x.Name == so.Name);

                        if (lTemp != null)
                        {
                            soMainUI.Title = lTemp.Title;
                            soMainUI.Editable = lTemp.Editable;
                            soMainUI.ShowOnMainScreen = lTemp.ShowOnMainScreen;
                        }

                        fMainUISettingOptionList.Add(soMainUI);
                    }
                }
                return fMainUISettingOptionList;

            }
            catch (Exception E)
            {
                // Unlike the other Prepare methods, this one logs and returns the list as far as
                // it was built instead of rethrowing.
                LBOMLogHelper.WriteLog("Ana ekran arayüz bileşenlerinin ayarlanması sırasında hata:", E.Message, false);
                return fMainUISettingOptionList;
            }
            finally
            {
                LBOMLogHelper.WriteLog("Ana ekran arayüz bileşenleri ayarlandı", false);
            }
        }

        /// <summary>
        /// Shows a node's data. It sets the guard flag, loads the stock's units into
        /// pBilesen.OlcuBr, writes every main-screen value, and clears the flag. It then recomputes
        /// the quantity label for the SolidWorks side and then for the ERP side. OlcuBr must be
        /// assigned before UpdateUIValues, because UpdateOlcuBrTitles reads it while the values are
        /// written.
        /// </summary>
        public override void UpdateMainUIComponentsValues(LBONSemiComponent pBilesen)
        {
            try
            {
                LBOMLogHelper.WriteLog(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazılıyor", false);
                try
                {

                    // From here until the finally block, UpdateQuantityLabel returns without doing
                    // anything.
                    fFromNodeSelectionChanged = true;

                    // Replaces the node's unit data with a fresh database read on every display.
                    pBilesen.OlcuBr = GetNetsisOlcuBrCs(pBilesen.StokKodu);

                    UpdateUIValues(pBilesen);

                }
                finally
                {
                    fFromNodeSelectionChanged = false;
                }
                // Both calls run after the flag is cleared so that they compute. The ERP-side call
                // runs last, so its quantity is the text left in the label.
                UpdateQuantityLabel(true);
                UpdateQuantityLabel(false);

            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazılması sırasında hata:", E.Message, false);
                throw (new Exception(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazılması sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazıldı", false);
            }
        }

        /// <summary>
        /// Rewrites up to three titles of the ERP unit combo from pBilesen.OlcuBr. Each index is
        /// guarded by the entry count. For example, if OlcuBr1 is "KG" and OlcuBr2 is empty, entry
        /// 0 shows "KG" and entry 1 shows its resource title. With no pSo, it looks up
        /// NBOMNetsisOlcBr in the main-screen list and does nothing if that option is not found.
        /// </summary>
        public override void UpdateOlcuBrTitles(LBONSemiComponent pBilesen, ILBOMSettingOption pSo = null)
        {
            if (pSo == null)
                pSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMNetsisOlcBr");

            if (pSo != null)
            {
                if (pSo.OptionValueList.Count > 0)
                    pSo.OptionValueList[0].Title = pBilesen.OlcuBr.OlcuBr1 != "" ? pBilesen.OlcuBr.OlcuBr1 : LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue0");
                if (pSo.OptionValueList.Count > 1)
                    pSo.OptionValueList[1].Title = pBilesen.OlcuBr.OlcuBr2 != "" ? pBilesen.OlcuBr.OlcuBr2 : LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue1");
                if (pSo.OptionValueList.Count > 2)
                    pSo.OptionValueList[2].Title = pBilesen.OlcuBr.OlcuBr3 != "" ? pBilesen.OlcuBr.OlcuBr3 : LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue2");


            }
        }

        /// <summary>
        /// These getters return the fixed option names registered above, and the strings must stay
        /// identical to those registrations.
        /// </summary>
        public override string GetCustomPropertyNameOfStokKodu()
        {
            return ("NBOMStokKodu");
        }

        public override string GetCustomPropertyNameOfStokAdi()
        {
            return ("NBOMStokIsmi");
        }

        public override string GetCustomPropertyNameOfYapKod()
        {
            return ("NBOMYapKod");
        }

        public override string GetCustomPropertyNameOfBilAciklama()
        {
            return ("NBOMBilesenAciklama");
        }
        /// <summary>
        /// NBOMMalzemeKodu exists as an option only after the raw-material checkbox handler has
        /// added it.
        /// </summary>
        public override string GetCustomPropertyNameOfMalzemeKodu()
        {
            return ("NBOMMalzemeKodu");
        }
        public override string GetCustomPropertyNameOfSldWOlcBr()
        {
            return ("NBOMSldWOlcBr");
        }
        public override string GetCustomPropertyNameOfERPOlcBr()
        {
            return ("NBOMNetsisOlcBr");
        }

        /// <summary>
        /// Reads the first STSABIT row for the stock code: three unit names and two
        /// numerator/denominator pairs. If the query returns null or no rows, it returns empty
        /// names with every ratio set to 1. A ratio value that cannot be parsed becomes 0 through
        /// StrToDoubleOrDefault.
        /// </summary>
        public override LBOMUnitOfMeas GetNetsisOlcuBrCs(string pStokKodu)
        {
            try
            {
                LBOMLogHelper.WriteLog(pStokKodu + " stok kodunun ölçü birimleri bulunuyor", false);

                // These constants are used both in the SELECT list and in the GetValue lookups, so
                // each column name must match in both places.
                const string Pay1FieldName = "pay_1";
                const string Payda1FieldName = "payda_1";
                const string Pay2FieldName = "pay2";
                const string Payda2FieldName = "payda2";

                LBOMUnitOfMeas lOlcuBr = new LBOMUnitOfMeas();
                List<JObject> lDataList;

                // The stock code passes through LBOMUtils.Trnk before it is concatenated into the
                // WHERE clause.
                lDataList = fNetsisBOMExtractorUI.ExecuteQuery("SELECT STOK_KODU, OLCU_BR1,OLCU_BR2,OLCU_BR3," + Pay1FieldName + "," + Payda1FieldName + "," + Pay2FieldName + "," + Payda2FieldName +
                                           " FROM STSABIT WHERE STOK_KODU = " + LBOMUtils.Trnk(pStokKodu), false);


                if ((lDataList != null) && (lDataList.Count > 0))
                {
                    // JObject.GetValue returns null for a property that is absent, and ToString on
                    // that null throws. The catch below logs that error and wraps it.
                    lOlcuBr.Stok_Kodu = lDataList[0].GetValue("STOK_KODU").ToString();
                    lOlcuBr.OlcuBr1 = lDataList[0].GetValue("OLCU_BR1").ToString();
                    lOlcuBr.OlcuBr2 = lDataList[0].GetValue("OLCU_BR2").ToString();
                    lOlcuBr.OlcuBr3 = lDataList[0].GetValue("OLCU_BR3").ToString();
                    lOlcuBr.pay_1 = LBOMUtils.StrToDoubleOrDefault(lDataList[0].GetValue(Pay1FieldName).ToString(), 0);
                    lOlcuBr.payda_1 = LBOMUtils.StrToDoubleOrDefault(lDataList[0].GetValue(Payda1FieldName).ToString(), 0);
                    lOlcuBr.pay2 = LBOMUtils.StrToDoubleOrDefault(lDataList[0].GetValue(Pay2FieldName).ToString(), 0);
                    lOlcuBr.payda2 = LBOMUtils.StrToDoubleOrDefault(lDataList[0].GetValue(Payda2FieldName).ToString(), 0);
                }
                else
                {
                    lOlcuBr.Stok_Kodu = "";
                    lOlcuBr.OlcuBr1 = "";
                    lOlcuBr.OlcuBr2 = "";
                    lOlcuBr.OlcuBr3 = "";
                    lOlcuBr.pay_1 = 1;
                    lOlcuBr.payda_1 = 1;
                    lOlcuBr.pay2 = 1;
                    lOlcuBr.payda2 = 1;
                }
                return lOlcuBr;
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog(pStokKodu + " stok kodunun ölçü birimleri bulunması sırasında hata:", E.Message, false);
                throw (new Exception(pStokKodu + " stok kodunun ölçü birimleri bulunması sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog(pStokKodu + " stok kodunun ölçü birimleri bulundu", false);
            }
        }

        #region Extractor UI deki events

        /// <summary>
        /// Parses pvalue with bool.Parse, which accepts "True" or "False" in any case and throws
        /// FormatException otherwise. On true it creates NBOMMalzemeKodu unless
        /// CustomPropertyMatchSettingOptionList already has one, so toggling on twice adds it once.
        /// On false it removes the option if present.
        /// </summary>
        private void AddOrDeleteRawAsSemiProductToMaterialCustomPropertyMatch(string pvalue)
        {
            try
            {
                LBOMLogHelper.WriteLog("Malzeme kodu alanını özel özellik eşleştirme bölmesine ekleniyor", false);

                if (bool.Parse(pvalue))
                {
                    if (!CustomPropertyMatchSettingOptionList.Any(x => x.Name == "NBOMMalzemeKodu"))
                    {
                        // The new option goes into fSettingOptionList and is then passed to
                        // AddCustomPropSettingOpt. It is hidden on both screens, not editable and
                        // not mandatory.
                        ILBOMSettingOption lSo = LBOMUtils.AddSettingOption(fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMMalzemeKodu", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchMalzemeKodu"), "", TValueType.vtString);
                        lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                        lSo.DontShowOnMainScreen = true;
                        lSo.ShowOnMainScreen = false;
                        lSo.ShowOnCustomPropertiesMatchScreen = false;
                        lSo.Editable = false;
                        lSo.MustField = false;
                        AddCustomPropSettingOpt(lSo);

                    }
                }
                else
                {
                    // Only this branch checks the list for null; the true branch calls Any on it
                    // directly.
                    if (CustomPropertyMatchSettingOptionList != null)
                    {
                        ILBOMSettingOption lSo = CustomPropertyMatchSettingOptionList.FirstOrDefault(x => x.Name == "NBOMMalzemeKodu");
                        if (lSo != null)
                        {
                            DeleteCustomPropSettingOpt(lSo);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Malzeme kodu alanını özel özellik eşleştirme bölmesine eklenmesi sırasında hata:", E.Message, false);
                throw (new Exception("Malzeme kodu alanını özel özellik eşleştirme bölmesine eklenmesi sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Malzeme kodu alanını özel özellik eşleştirme bölmesine eklendi", false);
            }
        }

        /// <summary>
        /// Boolean.Parse throws FormatException for text other than "True" or "False" in any case,
        /// and that exception is not caught here.
        /// </summary>
        private void ChangeLogButtonVisibility(string pValue)
        {
            if (Boolean.Parse(pValue))
            {
                ChangeLogStatus(true);
            }
            else
            {
                ChangeLogStatus(false);
            }
        }

        /// <summary>
        /// Lists every stock except code KONFIG, ordered by name, in a modal lookup dialog. A
        /// non-empty selection writes both code and name into the main-screen options; an empty
        /// SelectedKod leaves them unchanged. A null query result skips the dialog.
        /// </summary>
        private void RhbStokKoduClick(Object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Stok kodu rehberi açılıyor", false);

                List<JObject> lStokList = fNetsisBOMExtractorUI.ExecuteQuery("SELECT STOK_KODU,STOK_ADI, GRUP_KODU, KOD_1, KOD_2, KOD_3, KOD_4, KOD_5, URETICI_KODU, BARKOD1, BARKOD2, BARKOD3 FROM STSABIT WHERE STOK_KODU <> " + LBOMUtils.Trnk("KONFIG") + " ORDER BY STOK_ADI ASC",
                      false);

                if (lStokList != null)
                {
                    NetsisBOMStokKoduRhb lStokKoduRhb = new NetsisBOMStokKoduRhb(lStokList, false);
                    lStokKoduRhb.ShowDialog();
                    if (lStokKoduRhb.SelectedKod != string.Empty)
                    {
                        ILBOMSettingOption lTempSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMStokKodu");
                        if (lTempSo != null)
                            lTempSo.Value = lStokKoduRhb.SelectedKod;

                        lTempSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMStokIsmi");
                        if (lTempSo != null)
                            lTempSo.Value = lStokKoduRhb.SelectedAdi;
                    }
                    // A form shown with ShowDialog is hidden rather than disposed when it closes,
                    // so it is disposed here.
                    lStokKoduRhb.Dispose();
                }

            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Stok kodu rehberi açma işlemine hata:", E.Message, false);
                throw (new Exception("Stok Kodu rehberi açma işlemine hata: " + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Stok kodu rehberi açıldı", false);
            }
        }

        /// <summary>
        /// Lists configuration codes with descriptions from the NSF_YAPACIK function. STOKPARAM is
        /// joined on 1=1 to supply PRM.C_YEDEK8 to every row. DBSchema is placed directly before
        /// the function name, so any separator must be part of its value. The dialog gets true here
        /// and false in the stock lookup, and only NBOMYapKod is written back.
        /// </summary>
        private void RhbYapKoduClick(Object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açılıyor", false);

                List<JObject> lStokList = fNetsisBOMExtractorUI.ExecuteQuery("SELECT YAP.YAPKOD YAPKOD, " + fNetsisBOMExtractorUI.DBSchema +
                                                                                 "NSF_YAPACIK(YAP.YAPKOD, PRM.C_YEDEK8, YAP.YAPACIK) YAPACIK FROM ESNYAPMAS AS YAP LEFT JOIN STOKPARAM PRM ON (1=1)",
                      false);

                if (lStokList != null)
                {
                    NetsisBOMStokKoduRhb lStokKoduRhb = new NetsisBOMStokKoduRhb(lStokList, true);
                    lStokKoduRhb.ShowDialog();
                    if (lStokKoduRhb.SelectedKod != string.Empty)
                    {
                        ILBOMSettingOption lTempSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMYapKod");
                        if (lTempSo != null)
                            lTempSo.Value = lStokKoduRhb.SelectedKod;
                    }
                    lStokKoduRhb.Dispose();
                }
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açma işlemine hata:", E.Message, false);
                throw (new Exception("Yapılandırma Kodu rehberi açma işlemine hata" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açıldı", false);
            }
        }

        /// <summary>
        /// Recomputes the SolidWorks-side quantity and then the ERP-side one, the same order that
        /// UpdateMainUIComponentsValues uses. The label therefore ends with the ERP-side value.
        /// </summary>
        private void CbOlcuBrSwChanged(Object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Solidworks ölçü birimi değiştiriliyor", false);
                UpdateQuantityLabel(true);
                UpdateQuantityLabel(false);
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Solidworks ölçü birimi değiştirilmesi sırasında hata:", E.Message, false);
                throw (new Exception("Solidworks ölçü birimi değiştirilmesi sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Solidworks ölçü birimi değiştirildi", false);
            }
        }

        /// <summary>
        /// Only the ERP-side quantity depends on this choice here, so only that side is recomputed.
        /// </summary>
        private void CbOlcuBrNetsisChanged(Object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Netsis ölçü birimi değiştiriliyor", false);
                UpdateQuantityLabel(false);
            }
            catch (Exception E)
            {
                LBOMLogHelper.WriteLog("Netsis ölçü birimi değiştirilmesi sırasında hata:", E.Message, false);
                throw (new Exception("Netsis ölçü birimi değiştirilmesi sırasında hata:" + Environment.NewLine + E.Message));
            }
            finally
            {
                LBOMLogHelper.WriteLog("Netsis ölçü birimi değiştirildi", false);
            }
        }

        /// <summary>
        /// Recomputes the quantity for the selected node in the unit chosen on the SolidWorks side
        /// (pForSw true) or the ERP side (false), and writes it into the NBOMNetsisAkMik label. It
        /// does nothing while fFromNodeSelectionChanged is set. A missing or unset unit option
        /// reads as 0, the first entry.
        /// </summary>
        private void UpdateQuantityLabel(bool pForSw)
        {
            // Skipped while UpdateMainUIComponentsValues is writing values. That method calls this
            // method again after clearing the flag.
            if (!fFromNodeSelectionChanged)
            {
                int lOlcuBr = 0;
                if (pForSw)
                    lOlcuBr = LBOMUtils.GetOptionValue(fMainUISettingOptionList, "NBOMSldWOlcBr", 0);
                else
                    lOlcuBr = LBOMUtils.GetOptionValue(fMainUISettingOptionList, "NBOMNetsisOlcBr", 0);

                // The chosen unit index and side are passed to the main UI. The returned quantity
                // is what the label shows.
                double lQty = LBOMMainUI.SingleInstance.SelectedNodeOlcuBrDegistir(null, lOlcuBr, pForSw);

                // If the label option is not in the main-screen list, the quantity is still
                // computed but is not displayed.
                ILBOMSettingOption lNetsiseAkMik = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMNetsiseAkMik");
                if (lNetsiseAkMik != null)
                    lNetsiseAkMik.Value = "Netsise aktarılacak miktar : " + LBOMUtils.OlcuBrStrAyarla(lQty);
            }
        }

        /// <summary>
        /// Each Leave handler casts sender to TextBox and passes its text to the main UI for the
        /// selected node. A sender of any other control type raises InvalidCastException.
        /// </summary>
        private void TxtStokKoduLeave(object sender, EventArgs e)
        {
            LBOMMainUI.SingleInstance.SelectedNodeStokKoduDegistir(null, ((TextBox)sender).Text);
        }

        private void TxtStokAdiLeave(object sender, EventArgs e)
        {
            LBOMMainUI.SingleInstance.SelectedNodeStokAdiDegistir(null, ((TextBox)sender).Text);
        }

        private void TxtYapKoduLeave(object sender, EventArgs e)
        {
            LBOMMainUI.SingleInstance.SelectedNodeYapKoduDegistir(null, ((TextBox)sender).Text);
        }

        private void TxtBilAciklamaLeave(object sender, EventArgs e)
        {
            LBOMMainUI.SingleInstance.SelectedNodeBilesenAciklamaDegistir(null, ((TextBox)sender).Text);
        }

        /// <summary>
        /// Assigns every main-screen option its value from the node's SettingOptions, indexed by
        /// the option's Name. The ERP unit combo also gets its titles from pBilesen.OlcuBr, so that
        /// field must already be loaded.
        /// </summary>
        private void UpdateUIValues(LBONSemiComponent pBilesen)
        {
            foreach (ILBOMSettingOption lSettingOption in fMainUISettingOptionList)
            {
                lSettingOption.Value = pBilesen.SettingOptions[lSettingOption.Name];
                if (lSettingOption.Name == "NBOMNetsisOlcBr")
                {
                    UpdateOlcuBrTitles(pBilesen, lSettingOption);
                }
            }
        }

        #endregion


    }
}
