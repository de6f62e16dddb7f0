    /*
     * Nine constants with explicit values 0 to 8 in declaration order, so reordering the lines
     * leaves each member's number unchanged.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTPosTipi
        {
            ptIBMGenius = 0, 
            ptIBMSPS = 1, 
            ptInterpos = 2, 
            ptIBMPos = 3, 
            ptNCR7400 = 4, 
            ptSiemensMarket = 5, 
            ptSiemensTera = 6, 
            ptEscortPos = 7, 
            ptBBCPos = 8
        }
    }
