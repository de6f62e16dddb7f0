namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// Outcome of a call: whether the service accepted it and, on failure, why.
    /// </summary>
    public class AuthResult
    {
        public bool IsSuccessStatusCode { get; set; }
        public string error_description { get; set; }
    }
}
