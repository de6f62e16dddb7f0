    /*
     * Five constants numbered 0 to 4, so usdHicbiri is 0 and the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTUskSonucDurum
        {
            usdHicbiri, 
            usdOnceHata, 
            usdUretim, 
            usdUretimHata, 
            usdOnemsizHata
        }
    }
