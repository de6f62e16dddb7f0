    /*
     * Five constants set to explicit values 0 to 4, so rdYeni is 0 and the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTRezervasyonDurumu
        {
            rdYeni = 0, 
            rdMamulAmbarinaRezerve = 1, 
            rdMalzemeAmbarinaRezerve = 2,
            rdUretimHattinaRezerve = 3, 
            rdYayimlandi = 4
        }
    }
