    /*
     * Five constants numbered 0 to 4, so otIlk is 0 and is the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTOkumaTipi
        {
            otIlk, 
            otSonraki, 
            otOnceki, 
            otSon, 
            otAc
        }
    }
