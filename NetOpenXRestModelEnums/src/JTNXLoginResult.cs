    /*
     * Twenty-one constants numbered implicitly by position, starting with lrOK at 0, which is also
     * the type's default value. Inserting or reordering members renumbers every later one, which
     * changes the member that any stored integer maps to.
     */
    namespace NetOpenX.Rest.Model.Enums
    {
        public enum JTNXLoginResult
        {
            lrOK, 
            lrDBFailed, 
            lrInvalidUser, 
            lrInvalidPassword, 
            lrLoginExpire, 
            lrBlocked, 
            lrBlocking, 
            lrChangePassword, 
            lrNullPassword, 
            lrBlockedOfChange, 
            lrInvalidPINCode, 
            lrPINCodeRequired, 
            lrLocalUserNotMappedtoSso, 
            lrSsoError, 
            lrSsoBranchAccessFailed, 
            lrSsoAppAccessError, 
            lrSsoDisabledUser, 
            lrSsoRemoteSessionViolation, 
            lrSsoLoggedinFromDifferentUid, 
            lrSsoMaxUserCountExceeded, 
            /// <summary>
            /// As the last member, lrPasswordCannotBeEmpty has the value 20.
            /// </summary>
            lrPasswordCannotBeEmpty
        }
    }
