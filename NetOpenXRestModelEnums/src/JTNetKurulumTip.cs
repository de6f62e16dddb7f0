    /*
     * Two constants: nktTekKurulum is 0 and the default value, and nktCokKurulum is 1.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTNetKurulumTip
        {
            nktTekKurulum, 
            nktCokKurulum
        }
    }
