// Stand-in for the ERP's REST service: login against the company's users, SQL queries on the
// company database and recipe saving, over HTTP, backed by MariaDB (stubs/sql/company.sql).
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using MySqlConnector;
using Newtonsoft.Json.Linq;

namespace ErpRestServer
{
    public class ErpRestSunucu
    {
        private readonly HttpListener fListener = new HttpListener();
        // token -> company database name
        private readonly ConcurrentDictionary<string, string> fOturumlar = new ConcurrentDictionary<string, string>();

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

        private static string BaglantiCumlesi(string pDbName)
        {
            string lBaglanti = Environment.GetEnvironmentVariable("ERP_DB_BAGLANTI");
            if (string.IsNullOrEmpty(lBaglanti))
                lBaglanti = "Server=localhost;Port=3306;User ID=netsis;Password=netsis";
            return new MySqlConnectionStringBuilder(lBaglanti) { Database = pDbName }.ConnectionString;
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
                JObject lIstek = lGovde.Trim() == "" ? new JObject() : JObject.Parse(lGovde);
                string lYol = pContext.Request.Url.AbsolutePath.TrimEnd('/');

                if (pContext.Request.HttpMethod != "POST")
                    throw new HataliIstek(405, "invalid_request", "Yalnızca POST desteklenir");

                if (lYol == "/api/v2/token")
                    lCevap = Giris(lIstek);
                else
                {
                    string lDbName = OturumBul(pContext.Request.Headers["Authorization"]);
                    if (lYol == "/api/v2/query")
                        lCevap = Sorgu(lDbName, (string)lIstek["Sql"]);
                    else if (lYol == "/api/v2/recipe")
                        lCevap = ReceteKaydet(lDbName, lIstek);
                    else
                        throw new HataliIstek(404, "not_found", "Bilinmeyen adres: " + lYol);
                }
            }
            catch (HataliIstek E)
            {
                lStatus = E.Status;
                lCevap = new JObject { ["error"] = E.Hata, ["error_description"] = E.Message };
            }
            catch (Exception E)
            {
                lStatus = 400;
                lCevap = new JObject { ["error"] = "invalid_request", ["error_description"] = E.Message };
            }

            try
            {
                byte[] lBytes = Encoding.UTF8.GetBytes(lCevap.ToString(Newtonsoft.Json.Formatting.None));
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
            string lDbName = (string)pLogin["DbName"];
            if (string.IsNullOrEmpty(lDbName))
                throw new HataliIstek(401, "invalid_grant", "Şirket adı boş");

            int lSayi;
            try
            {
                using (var lConn = new MySqlConnection(BaglantiCumlesi(lDbName)))
                {
                    lConn.Open();
                    using (var lCmd = new MySqlCommand("SELECT COUNT(*) FROM KULLANICI WHERE KULLANICI_ADI = @ad AND SIFRE = @sifre", lConn))
                    {
                        lCmd.Parameters.AddWithValue("@ad", (string)pLogin["NetsisUser"] ?? "");
                        lCmd.Parameters.AddWithValue("@sifre", (string)pLogin["NetsisPassword"] ?? "");
                        lSayi = Convert.ToInt32(lCmd.ExecuteScalar());
                    }
                }
            }
            catch (DbException E)
            {
                throw new HataliIstek(401, "invalid_grant", "Şirkete bağlanılamadı: " + E.Message);
            }
            if (lSayi == 0)
                throw new HataliIstek(401, "invalid_grant", "Kullanıcı adı veya şifre hatalı");

            string lToken = Guid.NewGuid().ToString("N");
            fOturumlar[lToken] = lDbName;
            return new JObject { ["access_token"] = lToken, ["token_type"] = "Bearer", ["expires_in"] = 3600 };
        }

        private string OturumBul(string pAuthorization)
        {
            string lDbName;
            if (pAuthorization == null || !pAuthorization.StartsWith("Bearer ") ||
                !fOturumlar.TryGetValue(pAuthorization.Substring(7).Trim(), out lDbName))
                throw new HataliIstek(401, "invalid_token", "Geçersiz oturum");
            return lDbName;
        }

        /// <summary>
        /// Runs the SQL as sent; rows come back keyed by the column names the database gives.
        /// </summary>
        private JToken Sorgu(string pDbName, string pSql)
        {
            var lSatirlar = new JArray();
            using (var lConn = new MySqlConnection(BaglantiCumlesi(pDbName)))
            {
                lConn.Open();
                using (var lCmd = new MySqlCommand(pSql, lConn))
                using (var lReader = lCmd.ExecuteReader())
                {
                    while (lReader.Read())
                    {
                        var lSatir = new JObject();
                        for (int i = 0; i < lReader.FieldCount; i++)
                            lSatir[lReader.GetName(i)] = lReader.IsDBNull(i) ? JValue.CreateNull() : JToken.FromObject(lReader.GetValue(i));
                        lSatirlar.Add(lSatir);
                    }
                }
            }
            return lSatirlar;
        }

        /// <summary>
        /// Replaces the product's (code + configuration code) rows in RECETE with the sent lines.
        /// </summary>
        private JToken ReceteKaydet(string pDbName, JObject pRecete)
        {
            string lMamulKodu = (string)pRecete["MamulKodu"];
            string lMamulYapKod = (string)pRecete["MamulYapKod"] ?? "";
            if (string.IsNullOrEmpty(lMamulKodu))
                throw new HataliIstek(400, "invalid_request", "Mamul kodu boş");

            int lSayi = 0;
            using (var lConn = new MySqlConnection(BaglantiCumlesi(pDbName)))
            {
                lConn.Open();
                using (var lTran = lConn.BeginTransaction())
                {
                    using (var lCmd = new MySqlCommand("DELETE FROM RECETE WHERE MAMUL_KODU = @kod AND IFNULL(MAMUL_YAPKOD, '') = @yapkod", lConn, lTran))
                    {
                        lCmd.Parameters.AddWithValue("@kod", lMamulKodu);
                        lCmd.Parameters.AddWithValue("@yapkod", lMamulYapKod);
                        lCmd.ExecuteNonQuery();
                    }
                    foreach (JObject lKalem in (JArray)pRecete["Kalemler"] ?? new JArray())
                    {
                        using (var lCmd = new MySqlCommand("INSERT INTO RECETE (MAMUL_KODU, MAMUL_YAPKOD, SIRA, HAM_KODU, HAM_YAPKOD, MIKTAR, OLCU_BR, ACIKLAMA) " +
                                                           "VALUES (@kod, @yapkod, @sira, @ham, @hamyapkod, @miktar, @olcubr, @aciklama)", lConn, lTran))
                        {
                            lCmd.Parameters.AddWithValue("@kod", lMamulKodu);
                            lCmd.Parameters.AddWithValue("@yapkod", lMamulYapKod);
                            lCmd.Parameters.AddWithValue("@sira", (int?)lKalem["Sira"] ?? 0);
                            lCmd.Parameters.AddWithValue("@ham", (string)lKalem["HamKodu"]);
                            lCmd.Parameters.AddWithValue("@hamyapkod", (string)lKalem["HamYapKod"] ?? "");
                            lCmd.Parameters.AddWithValue("@miktar", (double?)lKalem["Miktar"] ?? 0);
                            lCmd.Parameters.AddWithValue("@olcubr", (int?)lKalem["OlcuBr"] ?? 1);
                            lCmd.Parameters.AddWithValue("@aciklama", (string)lKalem["Aciklama"] ?? "");
                            lSayi += lCmd.ExecuteNonQuery();
                        }
                    }
                    lTran.Commit();
                }
            }
            return new JObject { ["Kaydedilen"] = lSayi };
        }

        private class HataliIstek : Exception
        {
            public readonly int Status;
            public readonly string Hata;

            public HataliIstek(int pStatus, string pHata, string pMesaj) : base(pMesaj)
            {
                Status = pStatus;
                Hata = pHata;
            }
        }
    }
}
