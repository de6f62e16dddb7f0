using System;
using System.Collections.Generic;
using ElveTor.Models;

namespace ElveTor.Interfaces
{
    /// <summary>
    /// One named setting: its group, title, value (kept as a string) and kind, with the flags that
    /// say where it is shown. The *Imp methods raise the events, so a copy can forward its events
    /// to the original by subscribing the original's *Imp methods.
    /// </summary>
    public interface ILBOMSettingOption
    {
        string GroupCode { get; set; }
        string Name { get; set; }
        string Title { get; set; }
        string Value { get; set; }
        TValueType ValueType { get; set; }
        TSettingOptionType SettingOptionType { get; set; }
        string LabelHint { get; set; }
        bool ShowOnMainScreen { get; set; }
        bool DontShowOnMainScreen { get; set; }
        bool ShowOnCustomPropertiesMatchScreen { get; set; }
        bool Editable { get; set; }
        bool MustField { get; set; }
        bool HasButton { get; set; }
        List<ILBOMSettingOptionValue> OptionValueList { get; }

        event Action<string> OnValueChanged;
        event EventHandler OnLeave;
        event EventHandler OnButtonClick;

        void ValueChangedImp(string pValue);
        void LeaveImp(object sender, EventArgs e);
        void ButtonClickImp(object sender, EventArgs e);
    }
}
