    /*
     * Two constants: notTamGoster is 0 and the default value, and notSifirlariGosterme is 1.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTNXNDSOndalikTipi
        {
            notTamGoster, 
            notSifirlariGosterme
        }
    }
