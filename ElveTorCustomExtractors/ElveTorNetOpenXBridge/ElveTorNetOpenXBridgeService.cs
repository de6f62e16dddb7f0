using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOpenX;

namespace ElveTorNetOpenXBridge
{
    /// <summary>
    /// Published by the bridge as a well-known singleton; holds the company connection of the ERP
    /// client library. The lookup dialogs run on a thread of their own in a single-threaded apartment.
    /// </summary>
    public class ElveTorNetOpenXBridgeService : MarshalByRefObject, IElveTorNetOpenXBridgeService
    {
        private SirketBaglantisi fSirket;

        /// <summary>
        /// The singleton lives as long as the bridge process.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void NetsiseBaglan(int pDbType, string pDbName, string pNetsisUser, string pNetsisPassword, int pBranchCode)
        {
            fSirket = null;
            try
            {
                // The library stand-in serves one kind of database, so pDbType and pBranchCode are not passed on.
                SirketBaglantisi lSirket = new SirketBaglantisi(pDbName, pNetsisUser);
                if (lSirket.Baglan(pNetsisPassword))
                    fSirket = lSirket;
                else
                    Console.Error.WriteLine("Netsis kullanıcı adı veya şifresi hatalı: " + pNetsisUser);
            }
            catch (Exception lEx)
            {
                Console.Error.WriteLine("Netsise bağlanırken hata: " + lEx.Message);
            }
        }

        public bool Bagli()
        {
            return fSirket != null && fSirket.Bagli;
        }

        public string StokRehberi()
        {
            return Calistir(() => StaIleCalistir(() => Sirket.StokRehberi()));
        }

        public string YapKodRehberi(string pStokKodu)
        {
            return Calistir(() => StaIleCalistir(() => Sirket.YapKodRehberi(pStokKodu)));
        }

        public string SorguCalistir(string pSql)
        {
            return Calistir(() => JsonConvert.SerializeObject(Sirket.SorguCalistir(pSql)));
        }

        public void ReceteKaydet(string pMamulKodu, string pMamulYapKod, string pBilesenlerJson)
        {
            Calistir(() =>
            {
                List<ReceteSatiri> lSatirlar = new List<ReceteSatiri>();
                foreach (JObject lBilesen in JArray.Parse(pBilesenlerJson))
                {
                    lSatirlar.Add(new ReceteSatiri()
                    {
                        HamKodu = (string)lBilesen["HAM_KODU"],
                        HamYapKod = (string)lBilesen["HAM_YAPKOD"],
                        Miktar = (double)lBilesen["MIKTAR"],
                        OlcuBr = (int)lBilesen["OLCU_BR"],
                        Aciklama = (string)lBilesen["ACIKLAMA"]
                    });
                }
                Sirket.ReceteKaydet(pMamulKodu, pMamulYapKod, lSatirlar);
                return "";
            });
        }

        private SirketBaglantisi Sirket
        {
            get
            {
                if (fSirket == null)
                    throw new InvalidOperationException("Netsise bağlı değil");
                return fSirket;
            }
        }

        /// <summary>
        /// Errors go back to the caller as plain exceptions with the message, since the library's
        /// own exception types are not known to the add-in.
        /// </summary>
        private string Calistir(Func<string> pIs)
        {
            try
            {
                return pIs();
            }
            catch (Exception lEx)
            {
                Console.Error.WriteLine(lEx.Message);
                throw new Exception(lEx.Message);
            }
        }

        private static string StaIleCalistir(Func<string> pIs)
        {
            string lSonuc = null;
            Exception lHata = null;
            Thread lThread = new Thread(() =>
            {
                try
                {
                    lSonuc = pIs();
                }
                catch (Exception lEx)
                {
                    lHata = lEx;
                }
            });
            lThread.SetApartmentState(ApartmentState.STA);
            lThread.Start();
            lThread.Join();
            if (lHata != null)
                throw lHata;
            return lSonuc;
        }
    }
}
