// Stand-in for the ERP's REST service: login against the company's users, SQL queries on the
// company database and recipe saving, over HTTP. Like the real service it sits on the ERP's
// client library, here its stand-in (stubs/NetOpenX, backed by MariaDB: stubs/sql/company.sql).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using NetOpenX;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ErpRestServer
{
    public class ErpRestSunucu
    {
        private readonly HttpListener fListener = new HttpListener();
        // token -> the logged-in company connection
        private readonly ConcurrentDictionary<string, SirketBaglantisi> fOturumlar = new ConcurrentDictionary<string, SirketBaglantisi>();

        public ErpRestSunucu(string pUrl)
        {
            fListener.Prefixes.Add(pUrl.EndsWith("/") ? pUrl : pUrl + "/");
        }

        public void Baslat()
        {
            fListener.Start();
            var lThread = new Thread(() =>
            {
                while (fListener.IsListening)
                {
                    HttpListenerContext lContext;
                    try { lContext = fListener.GetContext(); }
                    catch (Exception) { break; }
                    ThreadPool.QueueUserWorkItem(_ => Isle(lContext));
                }
            });
            lThread.IsBackground = true;
            lThread.Start();
        }

        public void Durdur()
        {
            fListener.Close();
        }

        private void Isle(HttpListenerContext pContext)
        {
            int lStatus = 200;
            JToken lCevap;
            try
            {
                string lGovde;
                using (var lReader = new StreamReader(pContext.Request.InputStream, Encoding.UTF8))
                    lGovde = lReader.ReadToEnd();
                JObject lIstek = JObject.Parse(lGovde);
                string lYol = pContext.Request.Url.AbsolutePath.TrimEnd('/');

                if (lYol == "/api/v2/token")
                    lCevap = Giris(lIstek);
                else
                {
                    SirketBaglantisi lSirket = OturumBul(pContext.Request.Headers["Authorization"]);
                    if (lYol == "/api/v2/query")
                        lCevap = JArray.FromObject(lSirket.SorguCalistir((string)lIstek["Sql"]));
                    else if (lYol == "/api/v2/recipe")
                        lCevap = ReceteKaydet(lSirket, lIstek);
                    else
                        throw new HataliIstek(404, "Bilinmeyen adres: " + lYol);
                }
            }
            catch (HataliIstek E)
            {
                lStatus = E.Status;
                lCevap = new JObject { ["error_description"] = E.Message };
            }
            catch (Exception E)
            {
                lStatus = 400;
                lCevap = new JObject { ["error_description"] = E.Message };
            }

            try
            {
                byte[] lBytes = Encoding.UTF8.GetBytes(lCevap.ToString(Formatting.None));
                pContext.Response.StatusCode = lStatus;
                pContext.Response.ContentType = "application/json; charset=utf-8";
                pContext.Response.ContentLength64 = lBytes.Length;
                pContext.Response.OutputStream.Write(lBytes, 0, lBytes.Length);
                pContext.Response.Close();
            }
            catch (Exception E)
            {
                Console.Error.WriteLine("Cevap yazılamadı: " + E.Message);
            }
        }

        /// <summary>
        /// Checks the ERP user in the company database named in the login and hands out a token.
        /// </summary>
        private JToken Giris(JObject pLogin)
        {
            var lSirket = new SirketBaglantisi((string)pLogin["DbName"], (string)pLogin["NetsisUser"]);
            if (!lSirket.Baglan((string)pLogin["NetsisPassword"]))
                throw new HataliIstek(401, "Kullanıcı adı veya şifre hatalı");

            string lToken = Guid.NewGuid().ToString("N");
            fOturumlar[lToken] = lSirket;
            return new JObject { ["access_token"] = lToken };
        }

        private SirketBaglantisi OturumBul(string pAuthorization)
        {
            SirketBaglantisi lSirket;
            if (pAuthorization == null || !pAuthorization.StartsWith("Bearer ") ||
                !fOturumlar.TryGetValue(pAuthorization.Substring(7).Trim(), out lSirket))
                throw new HataliIstek(401, "Geçersiz oturum");
            return lSirket;
        }

        /// <summary>
        /// Replaces the product's (code + configuration code) recipe with the sent lines, in the
        /// order they are sent.
        /// </summary>
        private JToken ReceteKaydet(SirketBaglantisi pSirket, JObject pRecete)
        {
            List<ReceteSatiri> lSatirlar = pRecete["Kalemler"].Select(x => new ReceteSatiri
            {
                HamKodu = (string)x["HamKodu"],
                HamYapKod = (string)x["HamYapKod"],
                Miktar = (double)x["Miktar"],
                OlcuBr = (int)x["OlcuBr"],
                Aciklama = (string)x["Aciklama"]
            }).ToList();
            pSirket.ReceteKaydet((string)pRecete["MamulKodu"], (string)pRecete["MamulYapKod"], lSatirlar);
            return new JObject();
        }

        private class HataliIstek : Exception
        {
            public readonly int Status;

            public HataliIstek(int pStatus, string pMesaj) : base(pMesaj)
            {
                Status = pStatus;
            }
        }
    }
}
