    /*
     * Three constants numbered 0 to 2, so ttBaslat is 0 and the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTTransactionTipi
        {
            ttBaslat, 
            ttBitir, 
            ttGeriAl
        }
    }
