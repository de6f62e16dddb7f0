namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// Body of a successful token call.
    /// </summary>
    public class JLoginResult
    {
        public string access_token { get; set; }
    }
}
