namespace ElveTor.Models
{
    /// <summary>
    /// Where the main screen is loaded from. Only a load from login clears the tree.
    /// </summary>
    public enum TLoadUISource { lusLogin, lusMain, lusSetting }

    /// <summary>
    /// The screen an extractor shows: the main (tree) screen or the settings screen.
    /// </summary>
    public enum TExtractorActiveUIType { eautMain, eautSetting }

    /// <summary>
    /// What GetComponentMass returns: mass (kg), volume (m³) or surface area (m²).
    /// </summary>
    public enum TMassType { mtMass, mtVolume, mtSurfaceArea }

    /// <summary>
    /// Kind of an option's value, which also decides its editor: text, password, whole number,
    /// multiline text, combo (vtList), check box (vtBoolean) or a read-only label (vtLabel).
    /// </summary>
    public enum TValueType { vtString, vtPasswordString, vtInteger, vtRichString, vtList, vtBoolean, vtLabel }

    /// <summary>
    /// The screen an option belongs to.
    /// </summary>
    public enum TSettingOptionType { sotGeneralSetting, sotParameters, sotCustomPropertyMatch, sotMainUISetting }
}
