    /*
     * Five constants numbered 0 to 4 by declaration order, so naltNone is the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTDorlevelAltSurum
        {
            naltNone, 
            naltDorlevelII, 
            naltDorlevelIII, 
            naltMuhPak, 
            naltGenMuh
        }
    }
