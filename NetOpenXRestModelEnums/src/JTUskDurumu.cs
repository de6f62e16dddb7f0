    /*
     * Five constants numbered 0 to 4, so uskYeni is 0 and the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTUskDurumu
        {
            uskYeni, 
            uskBasladi, 
            uskDurduruldu, 
            uskTamamlandi, 
            uskIptalEdildi
        }
    }
