    /*
     * Ten constants numbered 0 to 9. otEquals is 0 and the default value, while otNone sits last
     * at 9 rather than 0.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTOperatorType
        {
            otEquals, 
            otLess, 
            otLessEqual, 
            otGreater, 
            otGreaterEqual, 
            otLike, 
            otBetween, 
            otIn, 
            otNotEquals, 
            otNone
        }
    }
