/*
 * Holds one setting's value, its editor kind and its display flags, plus the combo entries of a
 * list option. A screen subscribes to PropertyChanged on the option and on its entries to redraw
 * its editor. It forwards its own editor events into the three Imp methods, which re-raise them to
 * handlers on OnValueChanged, OnLeave and OnButtonClick. An event with no subscriber is skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ElveTor.Interfaces;

namespace ElveTor.Models
{
    /// <summary>
    /// A setting option. Setting Value or an entry's Title raises PropertyChanged, which the
    /// editor on screen listens to; OnValueChanged is raised only through ValueChangedImp.
    /// </summary>
    public class LBOMSettingOption : ILBOMSettingOption, INotifyPropertyChanged
    {
        private string fValue = "";

        public string GroupCode { get; set; } = "";
        public string Name { get; set; } = "";
        public string Title { get; set; } = "";
        public string Value
        {
            get { return fValue; }
            set
            {
                // String equality compares content, so setting "A" over "A" returns here and
                // raises no PropertyChanged; only a real change notifies the editor.
                if (fValue == value)
                    return;
                fValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
        public TValueType ValueType { get; set; } = TValueType.vtString;
        public TSettingOptionType SettingOptionType { get; set; } = TSettingOptionType.sotGeneralSetting;
        public string LabelHint { get; set; } = "";
        public bool ShowOnMainScreen { get; set; } = true;
        /// <summary>
        /// Kept separate from ShowOnMainScreen; both flags can be true at once, and neither is read
        /// here.
        /// </summary>
        public bool DontShowOnMainScreen { get; set; }
        public bool ShowOnCustomPropertiesMatchScreen { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool MustField { get; set; }
        public bool HasButton { get; set; }
        /// <summary>
        /// The getter has no setter, so the list instance is fixed and entries are changed in
        /// place. AddOptionValue appends without checking for a duplicate Name.
        /// </summary>
        public List<ILBOMSettingOptionValue> OptionValueList { get; } = new List<ILBOMSettingOptionValue>();

        public event Action<string> OnValueChanged;
        public event EventHandler OnLeave;
        public event EventHandler OnButtonClick;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only raises the event: Value is not changed here, so a caller that wants both must also
        /// set Value.
        /// </summary>
        public void ValueChangedImp(string pValue)
        {
            OnValueChanged?.Invoke(pValue);
        }

        /// <summary>
        /// The sender and arguments of the editor's event are passed on unchanged.
        /// </summary>
        public void LeaveImp(object sender, EventArgs e)
        {
            OnLeave?.Invoke(sender, e);
        }

        public void ButtonClickImp(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke(sender, e);
        }

        public void AddOptionValue(string pName, string pTitle, string pValue)
        {
            OptionValueList.Add(new LBOMSettingOptionValue(pName, pTitle, pValue));
        }
    }

    /// <summary>
    /// One combo entry. Changing Title raises PropertyChanged so the combo redraws the item.
    /// </summary>
    public class LBOMSettingOptionValue : ILBOMSettingOptionValue, INotifyPropertyChanged
    {
        /// <summary>
        /// Title is the only field that can change after construction; Name and Value are fixed by
        /// the constructor.
        /// </summary>
        private string fTitle;

        public LBOMSettingOptionValue(string pName, string pTitle, string pValue)
        {
            Name = pName;
            // Assigned to the field directly, so building an entry raises no PropertyChanged.
            fTitle = pTitle;
            Value = pValue;
        }

        public string Name { get; }
        public string Value { get; }
        public string Title
        {
            get { return fTitle; }
            set
            {
                if (fTitle == value)
                    return;
                fTitle = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A combo box bound without a display member shows ToString, so the entry shows its Title,
        /// and a renamed Title appears after the redraw.
        /// </summary>
        public override string ToString()
        {
            return fTitle;
        }
    }
}
