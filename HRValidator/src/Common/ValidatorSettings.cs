namespace HR.Validator.Common
{
    /// <summary>
    /// Settings the validators read when they are constructed.
    /// </summary>
    public static class ValidatorSettings
    {
        public static bool HasLogoIntegration { get; set; }
    }
}
