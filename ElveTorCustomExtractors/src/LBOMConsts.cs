namespace ElveTor.CustomExtractors
{
    public static class LBOMConsts
    {
        /// <summary>File name of the bridge executable, looked up next to the add-in assembly.</summary>
        public const string NetOpenXBridgeFileName = "ElveTorNetOpenXBridge.exe";
    }
}
