/*
 * Keeps one setting option and its editor in step in both directions. AddSettingOption builds the
 * controls and hooks the editor's change and Leave events to EditorDegisti, and the option's
 * PropertyChanged to EditoruGuncelle. Editor to option goes through EditorDegisti, which writes
 * Value and then calls ValueChangedImp. Option to editor goes through EditoruGuncelle. The shared
 * flag fGuncelleniyor stops each direction from feeding back into the other, so a refresh never
 * raises ValueChangedImp and a write never re-renders the editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElveTor.Interfaces;
using ElveTor.Models;

namespace ElveTor.CustomExtractors.CustomControls
{
    /// <summary>
    /// Shows one option: its caption and an editor chosen from the value kind (text, password,
    /// multiline text, combo of OptionValueList, check box or label), with a "..." button when
    /// HasButton is set. The editor writes into Value and raises ValueChangedImp as it changes;
    /// Leave is forwarded to LeaveImp with the editor (for text kinds the TextBox) as sender, after
    /// Value is written. Setting Value or an entry's Title in code refreshes the editor.
    /// </summary>
    public class LBOMSettingOptionPanel : Panel
    {
        /// <summary>
        /// Set by the constructor and replaced by AddSettingOption; all handlers read it when they
        /// run.
        /// </summary>
        private ILBOMSettingOption fSettingOption;
        private Control fEditor;
        /// <summary>
        /// Owned by the panel and disposed in Dispose.
        /// </summary>
        private readonly ToolTip fToolTip = new ToolTip();
        /// <summary>Set while the editor is refreshed from Value, so the refresh raises nothing.</summary>
        private bool fGuncelleniyor;

        /// <summary>
        /// Only stores the option and a one-line height; no controls exist until AddSettingOption
        /// is called.
        /// </summary>
        public LBOMSettingOptionPanel(ILBOMSettingOption pSettingOption)
        {
            fSettingOption = pSettingOption;
            Height = 26;
        }

        /// <summary>
        /// Builds the caption and editor of the option.
        /// </summary>
        public void AddSettingOption(ILBOMSettingOption pSettingOption)
        {
            fSettingOption = pSettingOption;
            Name = pSettingOption.Name;

            // Boolean options get no caption because the check box shows the title itself.
            Label lCaption = null;
            if (pSettingOption.ValueType != TValueType.vtBoolean)
            {
                lCaption = new Label();
                lCaption.Text = pSettingOption.Title;
                lCaption.Dock = DockStyle.Left;
                lCaption.Width = 130;
                lCaption.TextAlign = ContentAlignment.MiddleLeft;
                if (!string.IsNullOrEmpty(pSettingOption.LabelHint))
                    fToolTip.SetToolTip(lCaption, pSettingOption.LabelHint);
                Controls.Add(lCaption);
            }

            switch (pSettingOption.ValueType)
            {
                case TValueType.vtList:
                    ComboBox lCombo = new ComboBox();
                    // DropDownList lets the user pick only the listed entries, so the selection
                    // always maps back to an entry's key.
                    lCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                    foreach (ILBOMSettingOptionValue lSov in pSettingOption.OptionValueList)
                    {
                        lCombo.Items.Add(lSov);
                        // The entries that report changes are watched so that a new Title redraws
                        // the combo text.
                        INotifyPropertyChanged lBildiren = lSov as INotifyPropertyChanged;
                        if (lBildiren != null)
                            lBildiren.PropertyChanged += SecenekBasligiDegisti;
                    }
                    lCombo.SelectedIndexChanged += EditorDegisti;
                    fEditor = lCombo;
                    break;
                case TValueType.vtBoolean:
                    CheckBox lCheck = new CheckBox();
                    lCheck.Text = pSettingOption.Title;
                    lCheck.CheckedChanged += EditorDegisti;
                    fEditor = lCheck;
                    break;
                case TValueType.vtLabel:
                    fEditor = new Label();
                    ((Label)fEditor).TextAlign = ContentAlignment.MiddleLeft;
                    break;
                default:
                    TextBox lText = new TextBox();
                    if (pSettingOption.ValueType == TValueType.vtPasswordString)
                        lText.UseSystemPasswordChar = true;
                    if (pSettingOption.ValueType == TValueType.vtRichString)
                    {
                        lText.Multiline = true;
                        lText.ScrollBars = ScrollBars.Vertical;
                        // A multiline editor needs a taller panel than the default 26.
                        Height = 60;
                    }
                    if (pSettingOption.ValueType == TValueType.vtInteger)
                        lText.KeyPress += SadeceRakam;
                    lText.ReadOnly = !pSettingOption.Editable;
                    lText.TextChanged += EditorDegisti;
                    fEditor = lText;
                    break;
            }

            // Combo boxes and check boxes have no ReadOnly, so a non-editable option disables them
            // instead.
            if (!pSettingOption.Editable && (fEditor is ComboBox || fEditor is CheckBox))
                fEditor.Enabled = false;

            fEditor.Dock = DockStyle.Fill;
            fEditor.Leave += EditordenAyrildi;

            if (pSettingOption.HasButton)
            {
                Button lButton = new Button();
                lButton.Text = "...";
                lButton.Width = 26;
                lButton.Dock = DockStyle.Right;
                // The lambda reads the field at click time, so it calls whichever option the panel
                // holds then.
                lButton.Click += (s, e) => fSettingOption.ButtonClickImp(s, e);
                Controls.Add(lButton);
            }

            Controls.Add(fEditor);
            // Docking is laid out from the back of the z-order: the caption and button take their
            // sides first and the editor fills the rest.
            fEditor.BringToFront();

            // The first fill runs under the guard, so building the panel raises no
            // ValueChangedImp.
            EditoruGuncelle();
            INotifyPropertyChanged lSecenek = pSettingOption as INotifyPropertyChanged;
            if (lSecenek != null)
                lSecenek.PropertyChanged += SecenekDegisti;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                fToolTip.Dispose();
            base.Dispose(disposing);
        }

        private void SadeceRakam(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>The value the editor shows: the chosen entry's key, "True"/"False" or the text.</summary>
        private string EditorDegeri()
        {
            ComboBox lCombo = fEditor as ComboBox;
            if (lCombo != null)
                return lCombo.SelectedItem is ILBOMSettingOptionValue ? ((ILBOMSettingOptionValue)lCombo.SelectedItem).Value : fSettingOption.Value;
            CheckBox lCheck = fEditor as CheckBox;
            // Gives "True"/"False", which bool.TryParse in EditoruGuncelle reads back.
            if (lCheck != null)
                return lCheck.Checked.ToString();
            if (fEditor is Label)
                return fSettingOption.Value;
            return fEditor.Text;
        }

        private void EditorDegisti(object sender, EventArgs e)
        {
            if (fGuncelleniyor)
                return;
            string lDeger = EditorDegeri();
            // An equal value raises nothing. For example, Leave after typing finds Value already
            // written by TextChanged.
            if (fSettingOption.Value == lDeger)
                return;
            // The guard makes SecenekDegisti skip the refresh the Value setter may trigger, so the
            // editor is not rewritten while the user types.
            fGuncelleniyor = true;
            try
            {
                fSettingOption.Value = lDeger;
            }
            finally
            {
                fGuncelleniyor = false;
            }
            // Called after the guard is cleared, so handlers that change this option's Value still
            // refresh the editor.
            fSettingOption.ValueChangedImp(lDeger);
        }

        private void EditordenAyrildi(object sender, EventArgs e)
        {
            // The editor's value is committed first, so LeaveImp handlers see the new Value.
            EditorDegisti(sender, e);
            fSettingOption.LeaveImp(sender, e);
        }

        private void SecenekDegisti(object sender, PropertyChangedEventArgs e)
        {
            if (!fGuncelleniyor)
                EditoruGuncelle();
        }

        private void SecenekBasligiDegisti(object sender, PropertyChangedEventArgs e)
        {
            ComboBox lCombo = fEditor as ComboBox;
            if (lCombo == null)
                return;
            // sender is the entry whose property changed; an entry not in the combo gives -1 and
            // is ignored.
            int lIndex = lCombo.Items.IndexOf(sender);
            if (lIndex < 0)
                return;
            // Selection events raised while the item is replaced are ignored by EditorDegisti.
            fGuncelleniyor = true;
            try
            {
                // Assigning the item again makes the combo read its text anew.
                lCombo.Items[lIndex] = sender;
                // Restores the selection to the entry matching Value.
                EditoruGuncelle();
            }
            finally
            {
                fGuncelleniyor = false;
            }
        }

        /// <summary>Shows the option's current Value in the editor.</summary>
        private void EditoruGuncelle()
        {
            // The previous flag is kept, so a call nested in SecenekBasligiDegisti leaves the
            // guard set for its caller.
            bool lOnceki = fGuncelleniyor;
            fGuncelleniyor = true;
            try
            {
                // A null Value is shown as empty.
                string lDeger = fSettingOption.Value ?? "";
                ComboBox lCombo = fEditor as ComboBox;
                CheckBox lCheck = fEditor as CheckBox;
                if (lCombo != null)
                {
                    // The combo items were added in OptionValueList order, so the list index is
                    // the combo index. No match gives -1, which clears the selection.
                    int lIndex = fSettingOption.OptionValueList.FindIndex(x => x.Value == lDeger);
                    if (lCombo.SelectedIndex != lIndex)
                        lCombo.SelectedIndex = lIndex;
                }
                else if (lCheck != null)
                {
                    bool lChecked;
                    // Anything that is not "True"/"False", for example "" or "E", unchecks the
                    // box.
                    lCheck.Checked = bool.TryParse(lDeger, out lChecked) && lChecked;
                }
                else if (fEditor.Text != lDeger)
                {
                    // Only a differing text is assigned, so an unchanged value leaves the text box
                    // untouched.
                    fEditor.Text = lDeger;
                }
            }
            finally
            {
                fGuncelleniyor = lOnceki;
            }
        }
    }
}
