using System.Resources;

namespace ElveTor.CustomExtractors
{
    /// <summary>
    /// The add-in's texts, read from the string table LBOMResourceHelper.resx.
    /// </summary>
    public static class LBOMResourceHelper
    {
        private static readonly ResourceManager fResourceManager = new ResourceManager(typeof(LBOMResourceHelper));

        /// <summary>The text of the key.</summary>
        public static string GetString(string pKey)
        {
            return fResourceManager.GetString(pKey);
        }
    }
}
