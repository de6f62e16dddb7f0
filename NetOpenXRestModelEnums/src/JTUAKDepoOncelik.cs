    /*
     * Four constants numbered 0 to 3, so dponHicbiri is 0 and the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTUAKDepoOncelik
        {
            dponHicbiri, 
            dponStokDepo, 
            dponIsEmriDepo, 
            dponUAKDepo
        }
    }
