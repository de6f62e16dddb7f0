    namespace NetOpenX.Rest.Model.Enums
    {
        /// <summary>
        /// Same-named editions sit in another order than JTDorlevelAnaSurum, so numeric casts
        /// between them mismatch.
        /// </summary>
        public enum JTNetProductVersion
        {
            npEntegre, 
            npFusionSt, 
            npFusion, 
            npNetLite
        }
    }
