    /*
     * Four constants numbered 0 to 3 by position, so nasFusion is 0 and is the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTDorlevelAnaSurum
        {
            nasFusion, 
            nasFusionSt, 
            nasEntegre, 
            nasNetLite
        }
    }
