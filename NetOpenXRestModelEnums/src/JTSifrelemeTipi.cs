    /*
     * Two constants: tsSifrele is 0 and the default value, and tsSifreCoz is 1.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTSifrelemeTipi
        {
            tsSifrele, 
            tsSifreCoz
        }
    }
