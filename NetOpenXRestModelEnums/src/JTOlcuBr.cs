    /*
     * Three constants, Olcu_Br1 to Olcu_Br3, numbered 0 to 2 rather than 1 to 3.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTOlcuBr
        {
            Olcu_Br1, 
            Olcu_Br2, 
            Olcu_Br3
        }
    }
