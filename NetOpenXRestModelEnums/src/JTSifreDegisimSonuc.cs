    /*
     * Sixteen constants numbered implicitly from 0 to 15. sdOK is 0 and the default value, so a
     * field that is never assigned reads as sdOK.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTSifreDegisimSonuc
        {
            sdOK, 
            sdEskiSifre, 
            sdBirOncekiSifre, 
            sdMinUzunluk, 
            sdYanlisOnaySifre, 
            sdYanlisEskiSifre, 
            sdBoslukVar, 
            sdIsimVar, 
            sdSoyadVar, 
            sdKullaniciAdiVar, 
            sdTekrarlayan, 
            sdBaslangicIsaret, 
            sdTekrarlayanKul, 
            sdRakamHarfYok, 
            sdOzelKarakterYok, 
            /// <summary>
            /// As the last member, sdBuyukKucukHarfYok has the value 15.
            /// </summary>
            sdBuyukKucukHarfYok
        }
    }
