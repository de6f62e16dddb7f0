    /*
     * Three constants numbered 0 to 2, so biGetirilmesin is 0 and the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTSaticiKoduBosIhtiyaclar
        {
            biGetirilmesin, 
            biGetirilsin, 
            biBosOlanGetirilsin
        }
    }
