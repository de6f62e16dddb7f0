using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using NetOpenX.Rest.Client.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetOpenX.Rest.Client
{
    /// <summary>
    /// Client of the ERP's REST service. Wire:
    /// POST {url}/api/v2/token  body JLogin            -> 200 JLoginResult, or 401 {error_description}
    /// POST {url}/api/v2/query  body {"Sql": "..."}   -> 200 JSON array of row objects (Bearer token)
    /// POST {url}/api/v2/recipe body JRecete           -> 200 (Bearer token)
    /// </summary>
    public class oAuth2
    {
        private readonly string fUrl;
        private readonly HttpClient fHttpClient;

        /// <param name="pUrl">Base address of the service, e.g. http://localhost:7070</param>
        /// <param name="pTimeout">Seconds a call may take.</param>
        /// <param name="pUseProxy">Whether calls go through the system proxy.</param>
        public oAuth2(string pUrl, int pTimeout, bool pUseProxy)
        {
            fUrl = pUrl.TrimEnd('/');
            fHttpClient = new HttpClient(new HttpClientHandler { UseProxy = pUseProxy });
            fHttpClient.Timeout = TimeSpan.FromSeconds(pTimeout);
        }

        public JLoginResult oAuth2loginResult { get; private set; }

        /// <summary>
        /// The login that was accepted last (database type and user tell the callers the
        /// database's SQL dialect and owner).
        /// </summary>
        public JLogin Session { get; private set; }

        public string AccessToken
        {
            get { return oAuth2loginResult?.access_token; }
        }

        public AuthResult Login(JLogin pLogin)
        {
            oAuth2loginResult = null;
            Session = null;
            string lBody;
            AuthResult lResult = Post("/api/v2/token", pLogin, false, out lBody);
            if (lResult.IsSuccessStatusCode)
            {
                oAuth2loginResult = JsonConvert.DeserializeObject<JLoginResult>(lBody);
                Session = pLogin;
            }
            return lResult;
        }

        /// <summary>
        /// Runs the SQL in the company database of the login and returns its rows, keyed by the
        /// column names as the database gives them.
        /// </summary>
        public JArray Query(string pSql)
        {
            string lBody;
            AuthResult lResult = Post("/api/v2/query", new JObject { ["Sql"] = pSql }, true, out lBody);
            if (!lResult.IsSuccessStatusCode)
                throw new Exception(lResult.error_description);
            return JArray.Parse(lBody);
        }

        /// <summary>
        /// Stores the recipe of one product, replacing its earlier rows.
        /// </summary>
        public void SaveRecipe(JRecete pRecete)
        {
            string lBody;
            AuthResult lResult = Post("/api/v2/recipe", pRecete, true, out lBody);
            if (!lResult.IsSuccessStatusCode)
                throw new Exception(lResult.error_description);
        }

        private AuthResult Post(string pPath, object pContent, bool pWithToken, out string pBody)
        {
            using (var lRequest = new HttpRequestMessage(HttpMethod.Post, fUrl + pPath))
            {
                lRequest.Content = new StringContent(JsonConvert.SerializeObject(pContent), Encoding.UTF8, "application/json");
                if (pWithToken)
                    lRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);

                // Run on the thread pool, so a caller's UI synchronization context cannot block the
                // continuation it waits for.
                using (HttpResponseMessage lResponse = Task.Run(() => fHttpClient.SendAsync(lRequest)).GetAwaiter().GetResult())
                {
                    pBody = Task.Run(() => lResponse.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                    var lResult = new AuthResult { IsSuccessStatusCode = lResponse.IsSuccessStatusCode };
                    if (!lResult.IsSuccessStatusCode)
                    {
                        JObject lError = null;
                        try { lError = JObject.Parse(pBody); } catch (JsonException) { }
                        lResult.error_description = (string)lError?["error_description"] ?? lResponse.ReasonPhrase;
                    }
                    return lResult;
                }
            }
        }
    }
}
