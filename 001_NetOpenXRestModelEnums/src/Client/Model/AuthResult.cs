namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// Outcome of a call: the HTTP status and, on failure, the error the service sent.
    /// </summary>
    public class AuthResult
    {
        public bool IsSuccessStatusCode { get; set; }
        public int StatusCode { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
