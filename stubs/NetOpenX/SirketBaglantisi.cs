// Stand-in for the ERP client library's company connection: logs the ERP user in to a company,
// runs queries, saves recipes and opens the stock and configuration-code lookups (the REST stand-in
// runs on it too). It works on the MariaDB company database (stubs/sql/company.sql); the server comes
// from the connection string in the environment variable ERP_DB_BAGLANTI, the database is the company name.
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace NetOpenX
{
    public class SirketBaglantisi
    {
        private const string VarsayilanBaglanti = "Server=localhost;Port=3306;User ID=netsis;Password=netsis";

        private readonly string fBaglantiCumlesi;

        private readonly string fSirket;
        private readonly string fKullanici;

        public bool Bagli { get; private set; }

        public SirketBaglantisi(string pSirket, string pKullanici)
        {
            fSirket = pSirket;
            fKullanici = pKullanici;
            string lBaglanti = Environment.GetEnvironmentVariable("ERP_DB_BAGLANTI");
            MySqlConnectionStringBuilder lSb = new MySqlConnectionStringBuilder(string.IsNullOrEmpty(lBaglanti) ? VarsayilanBaglanti : lBaglanti);
            lSb.Database = pSirket;
            fBaglantiCumlesi = lSb.ConnectionString;
        }

        /// <summary>
        /// Logs the user in: true when KULLANICI of the company database holds the user with this password.
        /// </summary>
        public bool Baglan(string pSifre)
        {
            Bagli = false;
            using (MySqlConnection lCon = BaglantiAc())
            using (MySqlCommand lCmd = new MySqlCommand("SELECT COUNT(*) FROM KULLANICI WHERE KULLANICI_ADI = @ad AND BINARY SIFRE = @sifre", lCon))
            {
                lCmd.Parameters.AddWithValue("@ad", fKullanici);
                lCmd.Parameters.AddWithValue("@sifre", pSifre);
                Bagli = Convert.ToInt32(lCmd.ExecuteScalar()) > 0;
            }
            return Bagli;
        }

        public DataTable SorguCalistir(string pSql)
        {
            BagliMi();
            using (MySqlConnection lCon = BaglantiAc())
            using (MySqlCommand lCmd = new MySqlCommand(pSql, lCon))
            using (MySqlDataReader lRd = lCmd.ExecuteReader())
            {
                DataTable lTablo = new DataTable();
                lTablo.Load(lRd);
                return lTablo;
            }
        }

        /// <summary>
        /// Replaces the recipe of the product (code + configuration code) with the given lines.
        /// </summary>
        public void ReceteKaydet(string pMamulKodu, string pMamulYapKod, IList<ReceteSatiri> pSatirlar)
        {
            BagliMi();
            string lYapKod = pMamulYapKod ?? "";
            using (MySqlConnection lCon = BaglantiAc())
            using (MySqlTransaction lTr = lCon.BeginTransaction())
            {
                using (MySqlCommand lCmd = new MySqlCommand("DELETE FROM RECETE WHERE MAMUL_KODU = @mamul AND COALESCE(MAMUL_YAPKOD, '') = @yapkod", lCon, lTr))
                {
                    lCmd.Parameters.AddWithValue("@mamul", pMamulKodu);
                    lCmd.Parameters.AddWithValue("@yapkod", lYapKod);
                    lCmd.ExecuteNonQuery();
                }
                int lSira = 0;
                foreach (ReceteSatiri lSatir in pSatirlar)
                {
                    using (MySqlCommand lCmd = new MySqlCommand("INSERT INTO RECETE (MAMUL_KODU, MAMUL_YAPKOD, SIRA, HAM_KODU, HAM_YAPKOD, MIKTAR, OLCU_BR, ACIKLAMA) " +
                        "VALUES (@mamul, @yapkod, @sira, @ham, @hamyapkod, @miktar, @olcubr, @aciklama)", lCon, lTr))
                    {
                        lCmd.Parameters.AddWithValue("@mamul", pMamulKodu);
                        lCmd.Parameters.AddWithValue("@yapkod", lYapKod);
                        lCmd.Parameters.AddWithValue("@sira", ++lSira);
                        lCmd.Parameters.AddWithValue("@ham", lSatir.HamKodu);
                        lCmd.Parameters.AddWithValue("@hamyapkod", lSatir.HamYapKod ?? "");
                        lCmd.Parameters.AddWithValue("@miktar", lSatir.Miktar);
                        lCmd.Parameters.AddWithValue("@olcubr", lSatir.OlcuBr);
                        lCmd.Parameters.AddWithValue("@aciklama", lSatir.Aciklama ?? "");
                        lCmd.ExecuteNonQuery();
                    }
                }
                lTr.Commit();
            }
        }

        /// <summary>
        /// The stock lookup: a list of STSABIT; returns the chosen stock code, or "" when cancelled.
        /// Shows a modal dialog, so call it on an STA thread.
        /// </summary>
        public string StokRehberi()
        {
            DataTable lTablo = SorguCalistir("SELECT STOK_KODU, STOK_ADI FROM STSABIT ORDER BY STOK_KODU");
            return RehberForm.Sec("Stok Kodu Rehberi", lTablo);
        }

        /// <summary>
        /// The configuration-code lookup for a stock: a list of ESNYAPMAS; returns the chosen code, or "" when cancelled.
        /// </summary>
        public string YapKodRehberi(string pStokKodu)
        {
            DataTable lTablo = SorguCalistir("SELECT YAPKOD, YAPACIK FROM ESNYAPMAS ORDER BY YAPKOD");
            return RehberForm.Sec("Yapılandırma Kodu Rehberi - " + pStokKodu, lTablo);
        }

        private void BagliMi()
        {
            if (!Bagli)
                throw new InvalidOperationException("Şirkete bağlı değil: " + fSirket);
        }

        private MySqlConnection BaglantiAc()
        {
            MySqlConnection lCon = new MySqlConnection(fBaglantiCumlesi);
            lCon.Open();
            return lCon;
        }
    }
}
