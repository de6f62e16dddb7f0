    /*
     * Three constants numbered 0 to 2, so sistBitti comes first and is the default value.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTSubIsEmriStateType
        {
            sistBitti,
            sistBasladiBitmedi,
            sistBaslamadi
        }
    }
