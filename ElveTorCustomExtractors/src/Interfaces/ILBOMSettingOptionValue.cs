namespace ElveTor.Interfaces
{
    /// <summary>
    /// One entry of a combo option: the stored key (Name and Value) and the visible Title.
    /// </summary>
    public interface ILBOMSettingOptionValue
    {
        string Name { get; }
        string Title { get; set; }
        string Value { get; }
    }
}
