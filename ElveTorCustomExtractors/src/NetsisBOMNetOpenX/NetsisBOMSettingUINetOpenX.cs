/*
 * Builds the settings screen for a BOM extractor that reads its data through a separate bridge
 * process, and keeps that screen in step with the selected tree node. The base-class overrides
 * fill three option lists: general settings and parameters, candidate custom-property matches, and
 * a main-screen list made of copies of the candidates. ValidateSettingOptions starts the bridge
 * executable if needed and connects to it over IPC remoting. It stores the process and the proxy
 * on the extractor UI object, where the lookup buttons and the unit-of-measure query find them
 * later. Selecting a node copies its stored values into the main-screen options, and the leave and
 * change handlers send edits back through LBOMMainUI.SingleInstance. fMainUISettingOptionList
 * stays null until PrepareMainUISettingOptionList has run, so the handlers that search it depend
 * on that call coming first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ElveTor.Interfaces;

using ElveTor.Models;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using ElveTor.Utils;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace ElveTor.CustomExtractors.NetsisBOMNetOpenX
{
    /// <summary>
    /// Settings UI for the NetOpenX-based extractor. It keeps a typed reference to its extractor UI
    /// so it can reach BridgeProcess, Bridge, EsnekYapVar and ExecuteQuery, which the base type
    /// does not expose.
    /// </summary>
    public class NetsisBOMSettingUINetOpenX : BaseBOMSettingUI
    {
        /// <summary>
        /// Options shown on the main screen. PrepareMainUISettingOptionList rebuilds this list from
        /// the candidates. The button, leave and quantity handlers read and write values here, not
        /// in the candidate list.
        /// </summary>
        private List<ILBOMSettingOption> fMainUISettingOptionList;
        /// <summary>
        /// The same object passed to the base constructor. It holds the bridge process and remoting
        /// proxy, so they outlive a single validation and are shared with the rest of the
        /// extractor.
        /// </summary>
        private NetsisBOMExtractorUINetOpenX fNetsisBOMExtractorUI;
        /// <summary>
        /// True only while UpdateMainUIComponentsValues copies a node's values into the options.
        /// While it is set, UpdateQuantityLabel returns without recomputing anything.
        /// </summary>
        private bool fFromNodeSelectionChanged;
        /// <summary>
        /// Designer container created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// The base constructor runs first, then the typed reference is stored, then the designer
        /// setup runs.
        /// </summary>
        public NetsisBOMSettingUINetOpenX(NetsisBOMExtractorUINetOpenX pExtractorUI):base(pExtractorUI)
        {
            fNetsisBOMExtractorUI = pExtractorUI;
            InitializeComponent();
        }

        /// <summary>
        /// Adds the general-setting and parameter options in display order. The keys and defaults
        /// used here must match the ones ValidateSettingOptions reads back with
        /// LBOMUtils.GetOptionValue. After each option is added, the returned object is tagged with
        /// its type, which decides the section it belongs to.
        /// </summary>
        protected override void PrepareSettingOptionList()
        {
            try
            {
                LBOMLogHelper.WriteLog("Genel Ayarlar ve Parametreler hazırlanıyor", true);
                ILBOMSettingOption lSo = null;
                //Genel Ayarlar sekmesine ilgili ayar seçeneklerini ekle
                lSo = LBOMUtils.AddTextEditToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                    "NBOMXConnectionPort",LBOMResourceHelper.GetString("NBESettingConnectionPort"),"9090", TValueType.vtString);
                // Each option added to this list gets its SettingOptionType set right after
                // creation. Without it, the option would not be placed in the general or parameter
                // section.
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                // The key and the shown text are the same here. ValidateSettingOptions turns
                // "MSSQL" into 0 and any other stored value into 1.
                List<KeyValuePair<string, string>> lValueList = new List<KeyValuePair<string, string>>();
                lValueList.Add(new KeyValuePair<string, string>("MSSQL", "MSSQL"));
                lValueList.Add(new KeyValuePair<string, string>("ORACLE", "ORACLE"));
                
                lSo = LBOMUtils.AddComboBoxToSettingOptionList(this.fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                    "NBOMXDBType", LBOMResourceHelper.GetString("NBESettingParamterDBType"), "MSSQL",  lValueList,false);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                    "NBOMXDBName", LBOMResourceHelper.GetString("NBESettingParamterDBName"),"", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                // This option is read back under the same "NBOMXBrachCode" key in
                // ValidateSettingOptions, so both places must change together. It is an integer
                // option with default "0".
                lSo = LBOMUtils.AddTextEditToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                    "NBOMXBrachCode", LBOMResourceHelper.GetString("NBESettingParamterBrachCode"), "0", TValueType.vtInteger);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddTextEditToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                    "NBOMXNetsisUserName", LBOMResourceHelper.GetString("NBESettingParamterNetsisUserName"), "NETSIS", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                // Stored as a password-typed string. ValidateSettingOptions treats an empty value
                // as missing connection data.
                lSo = LBOMUtils.AddTextEditToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsBasicSettings"),
                    "NBOMXNetsisUserPassword", LBOMResourceHelper.GetString("NBESettingParamteUserPassword"), "",TValueType.vtPasswordString);
                lSo.SettingOptionType = TSettingOptionType.sotGeneralSetting;

                lSo = LBOMUtils.AddCheckBoxToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsParameters"),
                    "NBOMXGetHiddenComponents", LBOMResourceHelper.GetString("NBESettingParamterGetHiddenComponents"), false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;

                lSo = LBOMUtils.AddCheckBoxToSettingOptionList(this.fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsParameters"),
                    "NBOMXExtractRawMaterialAsSemiProduct", LBOMResourceHelper.GetString("NBESettingParameterExtractRawMaterialAsSemiProduct"), false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;
                // Turning this checkbox on or off adds or removes the NBOMXMalzemeKodu match
                // option at run time, through
                // AddOrDeleteRawAsSemiProductToMaterialCustomPropertyMatch.
                lSo.OnValueChanged += this.AddOrDeleteRawAsSemiProductToMaterialCustomPropertyMatch;

                // A new list is built for the tree-node text combo. The keys "0", "1" and "2" are
                // the stored values, and the resource strings are the texts shown for them.
                lValueList = new List<KeyValuePair<string, string>>();
                lValueList.Add(new KeyValuePair<string, string>("0", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeTextStokKodu")));
                lValueList.Add(new KeyValuePair<string, string>("1", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeTextStokAdi")));
                lValueList.Add(new KeyValuePair<string, string>("2", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeTextStokKoduStokAdi")));

                lSo = LBOMUtils.AddComboBoxToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsParameters"),
                    "NBEXSettingParameterTreeNodeText", LBOMResourceHelper.GetString("NBESettingParameterTreeNodeText"),"0",lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;

                lSo = LBOMUtils.AddCheckBoxToSettingOptionList(this.fSettingOptionList,LBOMResourceHelper.GetString("NBESettingSectionsParameters"),
                    "NBOMXLogs", LBOMResourceHelper.GetString("NBESettingParameterLogs"), false);
                lSo.SettingOptionType = TSettingOptionType.sotParameters;
                // The log checkbox drives the visibility of the log button through
                // ChangeLogButtonVisibility, which parses the value as a bool.
                lSo.OnValueChanged += this.ChangeLogButtonVisibility;
            }
            catch (Exception lEx)
            {
                // Only the message of the original exception goes into the new exception, so its
                // type and stack trace are not passed up to the caller.
                LBOMLogHelper.WriteLog("Genel Ayarlar ve Parametrelerin hazırlanması sırasında hata:", lEx.Message, true);
                throw new Exception("Genel Ayarlar ve Parametrelerin hazırlanması sırasında hata" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                // This runs in the finally block, so the "prepared" entry is logged even when
                // preparation failed and the exception is being rethrown.
                LBOMLogHelper.WriteLog("Genel Ayarlar ve Parametreler hazırlandı", true);
            }
        }

        /// <summary>
        /// Returns true only when the bridge reports a live connection after NetsiseBaglan. Missing
        /// fields, a failed start, a failed connect and any exception all return false, so callers
        /// cannot tell these cases apart.
        /// </summary>
        protected override bool ValidateSettingOptions()
        {
            try
            {
                LBOMLogHelper.WriteLog("Bağlantı doğrulama işlemi başlıyor", false);

                string lServisPort = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMXConnectionPort", "9090");
                // The database type is sent as a number: "MSSQL" gives 0, and "ORACLE" or any
                // other stored value gives 1.
                int lDbType = (LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMXDBType", "MSSQL") == "MSSQL" ? 0 : 1);
                string lDbName = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMXDBName", "");
                string lNetsisUserName = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMXNetsisUserName", "NETSIS");
                string lNetsisUserPassword = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMXNetsisUserPassword", "");
                // The branch code uses the int overload with default 0. It is not part of the
                // emptiness check below, so 0 is accepted.
                int lBranchCode = LBOMUtils.GetOptionValue(fSettingOptionList, "NBOMXBrachCode", 0);


                // Port, database name, user name and password must all be non-empty before any
                // process is started or any connect call is made.
                if (lServisPort != string.Empty && lDbName != string.Empty &&
                    lNetsisUserName != string.Empty && lNetsisUserPassword != string.Empty)
                {
                    // The bridge is started once per extractor UI, and again when it has exited.
                    // Later validations reuse the running process and only repeat the connect
                    // call with the current values.
                    if (fNetsisBOMExtractorUI.BridgeProcess == null || fNetsisBOMExtractorUI.BridgeProcess.HasExited)
                    {
                        ProcessStartInfo lStartInfo = new ProcessStartInfo();
                        lStartInfo.CreateNoWindow = true;
                        lStartInfo.UseShellExecute = false;
                        lStartInfo.RedirectStandardOutput = true;
                        // Arguments are space-separated in the order port, db type, db name, user,
                        // password, branch, with a trailing space. For example: "9090 0 DB NETSIS
                        // pw 0 ".
                        lStartInfo.Arguments = lServisPort + " " + lDbType + " " + lDbName + " " + lNetsisUserName + " " + lNetsisUserPassword + " " + lBranchCode + " ";
                        
                        // The bridge executable is looked up in the folder of the assembly that
                        // holds this class, not in the working directory.
                        string lAssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);                        
                        lStartInfo.FileName = Path.Combine(lAssemblyDirectory, LBOMConsts.NetOpenXBridgeFileName);
                        fNetsisBOMExtractorUI.BridgeProcess = Process.Start(lStartInfo);

                        // Reads the bridge's standard output line by line and blocks until a line
                        // contains "Press" or the stream ends. The remoting proxy is used only
                        // after this wait.
                        string lLine;
                        while ((lLine = fNetsisBOMExtractorUI.BridgeProcess.StandardOutput.ReadLine()) != null)
                        {
                            if (lLine.Contains("Press"))
                            {
                                break;
                            }
                        }
                    }

                    // Process.Start can return null. In that case, neither the proxy nor the
                    // connect call is attempted, and the method ends up at the final return false.
                    if (fNetsisBOMExtractorUI.BridgeProcess != null)
                    {
                        // The proxy is created only when none exists. Its ipc URL therefore keeps
                        // the port from the first creation, even if the port setting is changed
                        // later.
                        if (fNetsisBOMExtractorUI.Bridge == null)
                            fNetsisBOMExtractorUI.Bridge = (ElveTorNetOpenXBridge.IElveTorNetOpenXBridgeService)Activator.GetObject(typeof(ElveTorNetOpenXBridge.IElveTorNetOpenXBridgeService), "ipc://localhost:" + lServisPort + "/ZenvalinRemoteObj");
                        // The connect call is repeated on every validation with the current
                        // values, whether or not the process was just started.
                        fNetsisBOMExtractorUI.Bridge.NetsiseBaglan(lDbType, lDbName, lNetsisUserName, lNetsisUserPassword, lBranchCode);

                        // RefreshNetOpenXBridge on the extractor UI runs only after a confirmed
                        // connection, right before the method returns true.
                        if (fNetsisBOMExtractorUI.Bridge.Bagli())
                        {
                            fNetsisBOMExtractorUI.RefreshNetOpenXBridge();
                            return true;
                        }
                        else
                            return false;
                        
                    }
                    // Reached only when BridgeProcess is still null after the start attempt.
                    return false;
                }
                else
                {
                    LBOMLogHelper.WriteLog("Bağlantı bilgileri eksik olduğundan doğrulama işlemi yapılamadı", false);
                    return false;
                }
            }
            catch (Exception lEx)
            {
                // Exceptions are logged and turned into false, so a failing bridge never
                // propagates out of validation.
                LBOMLogHelper.WriteLog("Bağlantı doğrulama işleminde hata:", lEx.Message, false);
                return false;
            }
            finally
            {
                LBOMLogHelper.WriteLog("Bağlantı doğrulama işlemi bitti", false);
            }
        }

        /// <summary>
        /// Fills the candidate list from which the user picks custom-property matches and from
        /// which the main-screen list is copied. Options marked MustField are always copied to the
        /// main screen. The others are copied only when the user has matched them.
        /// </summary>
        protected override void PrepareCandidateCustomPropertyMatchSettingOptionList()
        {
            try
            {
                LBOMLogHelper.WriteLog("Özel özellik eşleştirme seçenekleri hazırlanıyor", true);

                ILBOMSettingOption lSo = null;
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMXStokKodu",
                    LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchStokKodu"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                // The stock code option is required and has a lookup button. The button opens the
                // bridge's stock lookup, and leaving the field pushes the text to the selected
                // node.
                lSo.MustField = true;
                lSo.HasButton = true;
                lSo.OnButtonClick += RhbStokKoduClick;
                lSo.OnLeave += TxtStokKoduLeave;

                // Not marked MustField, so this option reaches the main screen only when it
                // appears in the user's custom-property match list.
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMXStokIsmi",
                    LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchStokIsmi"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                lSo.OnLeave += TxtStokAdiLeave;

                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMXYapKod",
                    LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchYapKod"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                // Required and has a lookup button, but PrepareMainUISettingOptionList still
                // leaves it out when EsnekYapVar is false.
                lSo.MustField = true;
                lSo.HasButton = true;
                lSo.OnButtonClick += RhbYapKoduClick;
                lSo.OnLeave += TxtYapKoduLeave;

                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMXMalzemeKodu",
                    LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchMalzemeKodu"), "", TValueType.vtString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                // This candidate is hidden from the main screen and is not required, so it appears
                // there only if matched. At run time, the raw-material checkbox handler also adds
                // or removes an option under the same key.
                lSo.DontShowOnMainScreen = true;
                lSo.ShowOnMainScreen = false;

                

                // Keys "0" to "8" are the stored values of the Sw unit combo. UpdateQuantityLabel
                // passes the selected key to the main UI as an index.
                List<KeyValuePair<string, string>> lValueList = new List<KeyValuePair<string, string>>();
                lValueList.Add(new KeyValuePair<string, string>("0", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue0")));
                lValueList.Add(new KeyValuePair<string, string>("1", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue1")));
                lValueList.Add(new KeyValuePair<string, string>("2", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue2")));
                lValueList.Add(new KeyValuePair<string, string>("3", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue3")));
                lValueList.Add(new KeyValuePair<string, string>("4", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue4")));
                lValueList.Add(new KeyValuePair<string, string>("5", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue5")));
                lValueList.Add(new KeyValuePair<string, string>("6", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue6")));
                lValueList.Add(new KeyValuePair<string, string>("7", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue7")));
                lValueList.Add(new KeyValuePair<string, string>("8", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBrValue8")));

                // Belongs to the main-screen group and is hidden on the match screen. It is
                // required, so it is always copied to the main list. Leaving it recomputes both
                // quantity labels.
                lSo = LBOMUtils.AddComboBoxToSettingOptionList(this.fCandidateCustomPropertyMatchSettingOptionList,LBOMResourceHelper.GetString("NBEMainUISettingOpt"),
                    "NBOMXSldWOlcBr", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchSldWOlcBr"), "0", lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotMainUISetting;
                lSo.OnLeave += CbOlcuBrSwChanged;
                lSo.MustField = true;
                lSo.ShowOnCustomPropertiesMatchScreen = false;

                lValueList = new List<KeyValuePair<string, string>>();
                // Three ERP unit choices. For each selected component, UpdateOlcuBrTitles replaces
                // their titles with the unit names read for that stock code.
                lValueList.Add(new KeyValuePair<string, string>("0", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue0")));
                lValueList.Add(new KeyValuePair<string, string>("1", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue1")));
                lValueList.Add(new KeyValuePair<string, string>("2", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue2")));

                lSo = LBOMUtils.AddComboBoxToSettingOptionList(this.fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBEMainUISettingOpt"),
                    "NBOMXNetsisOlcBr", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBr"), "0", lValueList, false);
                lSo.SettingOptionType = TSettingOptionType.sotMainUISetting;
                lSo.OnLeave += CbOlcuBrNetsisChanged;
                lSo.MustField = true;
                lSo.ShowOnCustomPropertiesMatchScreen = false;

                // A read-only label on the main screen. UpdateQuantityLabel overwrites its value
                // with the computed transfer quantity.
                lSo = LBOMUtils.AddLabelToSettingOptionList(this.fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBEMainUISettingOpt"),
                    "NBOMXNetsiseAkMik", LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsiseAkMik"));
                lSo.SettingOptionType = TSettingOptionType.sotMainUISetting;
                lSo.MustField = true;
                lSo.ShowOnCustomPropertiesMatchScreen = false;

                // A rich-string option. Its leave handler casts the sender to TextBox.
                lSo = LBOMUtils.AddSettingOption(fCandidateCustomPropertyMatchSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMXBilesenAciklama",
                    LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchBilAck"), "", TValueType.vtRichString);
                lSo.SettingOptionType = TSettingOptionType.sotCustomPropertyMatch;
                lSo.MustField = true;
                lSo.OnLeave += TxtBilAciklamaLeave;
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Özel özellik eşleştirme seçeneklerinin hazırlanması sırasında hata:", lEx.Message, true);
                throw new Exception("Özel özellik eşleştirme seçeneklerinin hazırlanması sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Özel özellik eşleştirme seçenekleri hazırlandı", true);
            }
        }

        /// <summary>
        /// Rebuilds fMainUISettingOptionList on every call from the candidate list. Each included
        /// candidate becomes a new LBOMSettingOption copy. Where the user has a match with the same
        /// name, that match's title, editability and main-screen flag are applied on top. On
        /// failure, it logs the error and returns whatever was built so far.
        /// </summary>
        protected override List<ILBOMSettingOption> PrepareMainUISettingOptionList()
        {
            try
            {
                LBOMLogHelper.WriteLog("Ana ekran arayüz bileşenleri ayarlanıyor", false);

                fMainUISettingOptionList = new List<ILBOMSettingOption>();
                foreach (ILBOMSettingOption lSo in fCandidateCustomPropertyMatchSettingOptionList)
                {

                    // The yap-kod option is dropped unless the extractor UI reports EsnekYapVar,
                    // even though it is marked MustField.
                    if (lSo.Name == "NBOMXYapKod" && (!fNetsisBOMExtractorUI.EsnekYapVar))
                        continue;

                    // A candidate is included when it is required, or when an option with the same
                    // name exists in the user's custom-property match list.
                    if (lSo.MustField || this.fCustomPropertyMatchSettingOptionList.Any(x => x.Name == lSo.Name))
                    {

                        LBOMSettingOption lOp = new LBOMSettingOption();
                        lOp.GroupCode = lSo.GroupCode;
                        lOp.Name = lSo.Name;
                        lOp.Title = lSo.Title;
                        lOp.Value = lSo.Value;
                        lOp.ValueType = lSo.ValueType;
                        lOp.ShowOnMainScreen = lSo.ShowOnMainScreen;
                        lOp.Editable = lSo.Editable;
                        lOp.MustField = lSo.MustField;
                        lOp.HasButton = lSo.HasButton;
                        lOp.ShowOnCustomPropertiesMatchScreen = lSo.ShowOnCustomPropertiesMatchScreen;
                        // Every copy is typed as a main-UI setting, whatever type the candidate
                        // had.
                        lOp.SettingOptionType = TSettingOptionType.sotMainUISetting;
                        lOp.DontShowOnMainScreen = lSo.DontShowOnMainScreen;

                        // The copy's events are chained to the candidate's ButtonClickImp,
                        // LeaveImp and ValueChangedImp. The on-screen copy thus reaches the
                        // handlers attached during candidate preparation.
                        lOp.OnButtonClick += lSo.ButtonClickImp;
                        lOp.OnLeave += lSo.LeaveImp;
                        lOp.OnValueChanged += lSo.ValueChangedImp;
                        // Combo entries are copied one by one by name, title and value, so titles
                        // changed later on the copy do not go through this loop again.
                        foreach (ILBOMSettingOptionValue sov in lSo.OptionValueList)
                        {
                            lOp.AddOptionValue(sov.Name, sov.Title, sov.Value);
                        }
                        // The second lookup finds the user's matched option. Its title,
                        // editability and visibility replace the values copied from the candidate.
                        ILBOMSettingOption lMatchedSo = fCustomPropertyMatchSettingOptionList.FirstOrDefault(x => x.Name == lSo.Name);
                        if (lMatchedSo != null)
                        {
                            lOp.Title = lMatchedSo.Title;
                            lOp.Editable = lMatchedSo.Editable;
                            lOp.ShowOnMainScreen = lMatchedSo.ShowOnMainScreen;
                        }
                        fMainUISettingOptionList.Add(lOp);
                    }
                }
                return fMainUISettingOptionList;
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Ana ekran arayüz bileşenlerinin ayarlanması sırasında hata:", lEx.Message, false);
                // Returns the partly built list rather than throwing, so the main screen still
                // shows the options copied before the error.
                return fMainUISettingOptionList;
            }
            finally
            {
                LBOMLogHelper.WriteLog("Ana ekran arayüz bileşenleri ayarlandı", false);
            }

        }

        /// <summary>
        /// Writes a component's values to the main-screen options. The flag suppresses quantity
        /// recalculation during the copy. The flag is reset in an inner finally, so it cannot stay
        /// set after an error. Then both quantity labels are computed once from the final values.
        /// </summary>
        public override void UpdateMainUIComponentsValues(LBONSemiComponent pBilesen)
        {
            try
            {
                LBOMLogHelper.WriteLog(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazılıyor", false);
                try
                {
                    fFromNodeSelectionChanged = true;
                    // The component's units are reloaded from the database before the copy, so
                    // UpdateUIValues builds the unit titles from current data.
                    pBilesen.OlcuBr = this.GetNetsisOlcuBrCs(pBilesen.StokKodu);
                    UpdateUIValues(pBilesen);
                }
                finally
                {
                    fFromNodeSelectionChanged = false;
                }
                // The Sw call runs first and the ERP call second. Each call overwrites the same
                // label, so the label ends up with the value computed for the ERP unit.
                this.UpdateQuantityLabel(true);
                this.UpdateQuantityLabel(false);

            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazılması sırasında hata:", lEx.Message, false);
                throw new Exception(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazılması sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog(pBilesen.StokKodu + " stok kodunun bilgileri ekran bileşenlerine yazıldı", false);
            }
        }

        /// <summary>
        /// Sets the first three entries of the ERP unit option to the component's unit names. An
        /// empty name falls back to the default resource title for that position. For example, with
        /// OlcuBr1 "KG" and OlcuBr2 "", entry 0 shows "KG" and entry 1 shows its resource default.
        /// Entries beyond the list's count are skipped.
        /// </summary>
        public override void UpdateOlcuBrTitles(LBONSemiComponent pBilesen, ILBOMSettingOption pSo = null)
        {
            // Without an explicit option, it is looked up in the main-screen list, which must
            // already have been prepared.
            if (pSo == null)
                pSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMXNetsisOlcBr");
            if (pSo != null)
            {
                if (pSo.OptionValueList.Count > 0) pSo.OptionValueList[0].Title = (pBilesen.OlcuBr.OlcuBr1 != "" ? pBilesen.OlcuBr.OlcuBr1 : LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue0"));
                if (pSo.OptionValueList.Count > 1) pSo.OptionValueList[1].Title = (pBilesen.OlcuBr.OlcuBr2 != "" ? pBilesen.OlcuBr.OlcuBr2 : LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue1"));
                if (pSo.OptionValueList.Count > 2) pSo.OptionValueList[2].Title = (pBilesen.OlcuBr.OlcuBr3 != "" ? pBilesen.OlcuBr.OlcuBr3 : LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchNetsisOlcBrValue2"));
            }
        }

        /// <summary>
        /// Each of these getters returns one of the keys used when the option lists were built.
        /// They let base code read a component's values by key, so each string must stay equal to
        /// the matching key above.
        /// </summary>
        public override string GetCustomPropertyNameOfStokKodu()
        {
            return "NBOMXStokKodu";
        }

        public override string GetCustomPropertyNameOfStokAdi()
        {
            return "NBOMXStokIsmi";
        }

        public override string GetCustomPropertyNameOfYapKod()
        {
            return "NBOMXYapKod";
        }

        public override string GetCustomPropertyNameOfBilAciklama()
        {
            return "NBOMXBilesenAciklama";
        }

        public override string GetCustomPropertyNameOfMalzemeKodu()
        {
            return "NBOMXMalzemeKodu";
        }

        public override string GetCustomPropertyNameOfSldWOlcBr()
        {
            return "NBOMXSldWOlcBr";
        }

        public override string GetCustomPropertyNameOfERPOlcBr()
        {
            return "NBOMXNetsisOlcBr";
        }

        /// <summary>
        /// Reads the unit names and factors of one stock code from STSABIT through the extractor
        /// UI's ExecuteQuery and returns them as an LBOMUnitOfMeas. Only the first returned row is
        /// used. Errors are logged and rethrown with the stock code in the message.
        /// </summary>
        public override LBOMUnitOfMeas GetNetsisOlcuBrCs(string pStokKodu)
        {
            try
            {
                LBOMLogHelper.WriteLog(pStokKodu + " stok kodunun ölçü birimleri bulunuyor", false);

                LBOMUnitOfMeas lOlcuBr = new LBOMUnitOfMeas();
                string lSql = "SELECT STOK_KODU, OLCU_BR1,OLCU_BR2,OLCU_BR3,pay_1,payda_1,pay2,payda2 FROM STSABIT" +
                    " WHERE STOK_KODU = " + LBOMUtils.Trnk(pStokKodu);

                List<JObject> lDataList = fNetsisBOMExtractorUI.ExecuteQuery(lSql, false);

                if (lDataList != null && lDataList.Count > 0)
                {

                    // String columns are looked up by their exact names.
                    lOlcuBr.Stok_Kodu = LBOMUtils.GetStringValue(lDataList[0].GetValue("STOK_KODU"));
                    lOlcuBr.OlcuBr1 = LBOMUtils.GetStringValue(lDataList[0].GetValue("OLCU_BR1"));
                    lOlcuBr.OlcuBr2 = LBOMUtils.GetStringValue(lDataList[0].GetValue("OLCU_BR2"));
                    lOlcuBr.OlcuBr3 = LBOMUtils.GetStringValue(lDataList[0].GetValue("OLCU_BR3"));
                    // Numeric columns are looked up case-insensitively. A missing or unparseable
                    // value becomes 0.
                    lOlcuBr.pay_1 = LBOMUtils.StrToDoubleOrDefault(LBOMUtils.GetStringValue(lDataList[0].GetValue("PAY_1", StringComparison.OrdinalIgnoreCase)), 0);
                    lOlcuBr.payda_1 = LBOMUtils.StrToDoubleOrDefault(LBOMUtils.GetStringValue(lDataList[0].GetValue("PAYDA_1", StringComparison.OrdinalIgnoreCase)), 0);
                    lOlcuBr.pay2 = LBOMUtils.StrToDoubleOrDefault(LBOMUtils.GetStringValue(lDataList[0].GetValue("PAY2", StringComparison.OrdinalIgnoreCase)), 0);
                    lOlcuBr.payda2 = LBOMUtils.StrToDoubleOrDefault(LBOMUtils.GetStringValue(lDataList[0].GetValue("PAYDA2", StringComparison.OrdinalIgnoreCase)), 0);
                }
                else
                {
                    // When no row is found, the names are empty and every factor is 1.
                    // UpdateOlcuBrTitles then shows the default resource titles.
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
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog(pStokKodu + " stok kodunun ölçü birimleri bulunması sırasında hata:", lEx.Message, false);
                throw new Exception(pStokKodu + " stok kodunun ölçü birimleri bulunması sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog(pStokKodu + " stok kodunun ölçü birimleri bulundu", false);
            }
        }

        /// <summary>
        /// pvalue is the checkbox value as text, parsed with bool.Parse. When true, the
        /// NBOMXMalzemeKodu option is added once, and a duplicate is never added. When false, the
        /// existing option, if any, is removed through DeleteCustomPropSettingOpt.
        /// </summary>
        private void AddOrDeleteRawAsSemiProductToMaterialCustomPropertyMatch(string pvalue)
        {
            try
            {
                LBOMLogHelper.WriteLog("Malzeme kodu alanını özel özellik eşleştirme bölmesine ekleniyor", false);
                if (bool.Parse(pvalue))
                {
                    if (!CustomPropertyMatchSettingOptionList.Any(x => x.Name == "NBOMXMalzemeKodu"))
                    {
                        // The option is created in the general setting list, tagged as a
                        // custom-property match, then registered through AddCustomPropSettingOpt.
                        // It is hidden, read-only and not required.
                        ILBOMSettingOption lSo = LBOMUtils.AddSettingOption(this.fSettingOptionList, LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatch"), "NBOMXMalzemeKodu",
                            LBOMResourceHelper.GetString("NBESettingSectionsCustomPropertiesMatchMalzemeKodu"), "", TValueType.vtString);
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

                    // Only the removal branch checks the list for null. The add branch queries it
                    // directly.
                    if (CustomPropertyMatchSettingOptionList != null)
                    {
                        ILBOMSettingOption lSo = CustomPropertyMatchSettingOptionList.FirstOrDefault(x => x.Name == "NBOMXMalzemeKodu");
                        if (lSo != null)
                        {
                            DeleteCustomPropSettingOpt(lSo);
                        }
                    }


                }
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Malzeme kodu alanını özel özellik eşleştirme bölmesine eklenmesi sırasında hata:", lEx.Message, false);
                throw new Exception("Malzeme kodu alanını özel özellik eşleştirme bölmesine eklenmesi sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Malzeme kodu alanını özel özellik eşleştirme bölmesine eklendi", false);
            }
        }

        /// <summary>
        /// Parses the log checkbox value and passes the result to ChangeLogStatus. Text other than
        /// a bool literal makes bool.Parse throw.
        /// </summary>
        private void ChangeLogButtonVisibility(string pValue)
        {
            if (bool.Parse(pValue))
            {
                this.ChangeLogStatus(true);
            }
            else
            {
                this.ChangeLogStatus(false);
            }
        }

        /// <summary>
        /// Opens the bridge's stock lookup and writes the returned code into the main-screen stock
        /// code option. Empty, null and the literal "null" are all ignored. The bridge proxy must
        /// already exist, so ValidateSettingOptions must have connected before this button is used.
        /// </summary>
        private void RhbStokKoduClick(object sender, EventArgs e)
        {

            try
            {
                LBOMLogHelper.WriteLog("Stok kodu rehberi açılıyor", false);
                string lStokKodu = fNetsisBOMExtractorUI.Bridge.StokRehberi();

                if (lStokKodu != string.Empty && lStokKodu != "null" && lStokKodu != null)
                {
                    ILBOMSettingOption lSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMXStokKodu");
                    if (lSo != null) lSo.Value = lStokKodu;
                }
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açma işlemine hata:", lEx.Message, false);
                throw new Exception("Yapılandırma Kodu rehberi açma işlemine hata" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Stok kodu rehberi açıldı", false);
            }
        }

        /// <summary>
        /// Passes the current main-screen stock code (empty if the option is missing) to the
        /// bridge's yap-kod lookup. Any non-empty result is written into the NBOMXYapKod option, if
        /// that option is on the main screen.
        /// </summary>
        private void RhbYapKoduClick(object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açılıyor", false);
                string lStokKodu = "";

                ILBOMSettingOption lSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMXStokKodu");
                if (lSo != null)
                {
                    lStokKodu = lSo.Value;
                }

                string lYapKod = fNetsisBOMExtractorUI.Bridge.YapKodRehberi(lStokKodu);
                if (lYapKod != string.Empty)
                {
                    lSo = fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMXYapKod");
                    if (lSo != null) lSo.Value = lYapKod;
                }
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açma işlemine hata:", lEx.Message, false);
                throw new Exception("Yapılandırma Kodu rehberi açma işlemine hata" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Yapılandırma kodu rehberi açıldı", false);
            }
        }

        /// <summary>
        /// A change to the Sw unit affects both quantities, so both labels are recomputed, the Sw
        /// one first.
        /// </summary>
        private void CbOlcuBrSwChanged(object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Solidworks ölçü birimi değiştiriliyor", false);
                this.UpdateQuantityLabel(true);
                this.UpdateQuantityLabel(false);
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Solidworks ölçü birimi değiştirilmesi sırasında hata:", lEx.Message, false);
                throw new Exception("Solidworks ölçü birimi değiştirilmesi sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Solidworks ölçü birimi değiştirildi", false);
            }
        }

        /// <summary>
        /// A change to the ERP unit only needs the ERP-side quantity to be recomputed.
        /// </summary>
        private void CbOlcuBrNetsisChanged(object sender, EventArgs e)
        {
            try
            {
                LBOMLogHelper.WriteLog("Netsis ölçü birimi değiştiriliyor", false);
                this.UpdateQuantityLabel(false);
            }
            catch (Exception lEx)
            {
                LBOMLogHelper.WriteLog("Netsis ölçü birimi değiştirilmesi sırasında hata:", lEx.Message, false);
                throw new Exception("Netsis ölçü birimi değiştirilmesi sırasında hata:" + Environment.NewLine + lEx.Message);
            }
            finally
            {
                LBOMLogHelper.WriteLog("Netsis ölçü birimi değiştirildi", false);
            }

        }

        /// <summary>
        /// Reads the selected unit index from the main-screen list (default 0) and asks the main UI
        /// to recompute the selected node's quantity for that unit. It then writes the formatted
        /// result into the NBOMXNetsiseAkMik label. It does nothing while fFromNodeSelectionChanged
        /// is set.
        /// </summary>
        private void UpdateQuantityLabel(bool pForSw)
        {
            if (!fFromNodeSelectionChanged)
            {
                int lInd = 0;
                if (pForSw)
                    lInd = LBOMUtils.GetOptionValue(fMainUISettingOptionList, "NBOMXSldWOlcBr", 0);
                else
                    lInd = LBOMUtils.GetOptionValue(fMainUISettingOptionList, "NBOMXNetsisOlcBr", 0);
                double lValue = LBOMMainUI.SingleInstance.SelectedNodeOlcuBrDegistir(null, lInd, pForSw);

                ILBOMSettingOption lSo = this.fMainUISettingOptionList.FirstOrDefault(x => x.Name == "NBOMXNetsiseAkMik");
                if (lSo != null) lSo.Value = "Netsise aktarılacak miktar : " + LBOMUtils.OlcuBrStrAyarla(lValue);
            }
        }

        /// <summary>
        /// Each leave handler casts the sender to TextBox and passes its text to the main UI for
        /// the selected node. A sender of any other type throws InvalidCastException.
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
        /// Copies the component's stored value for every main-screen option by option name. The ERP
        /// unit option also gets its titles refreshed from pBilesen.OlcuBr, which
        /// UpdateMainUIComponentsValues has already reloaded.
        /// </summary>
        private void UpdateUIValues(LBONSemiComponent pBilesen)
        {
            foreach (ILBOMSettingOption lSo in fMainUISettingOptionList)
            {
                lSo.Value = pBilesen.SettingOptions[lSo.Name];
                if (lSo.Name == "NBOMXNetsisOlcBr")
                {
                    this.UpdateOlcuBrTitles(pBilesen, lSo);
                }
            }
        }

        /// <summary>
        /// Releases the designer container when disposing, then lets the base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the component container and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }

}
