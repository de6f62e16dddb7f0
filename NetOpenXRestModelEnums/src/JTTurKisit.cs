    /*
     * Three constants set to explicit values 0, 1 and 2, so tkHamAmbTicMal is the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTTurKisit
        {
            tkHamAmbTicMal = 0, 
            tkMamYarMamYarUr = 1, 
            tkHepsi = 2
        }
    }
