using System;
using System.Net;
using System.Net.Sockets;
using ErpRestServer;
using NetOpenX.Rest.Client;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Model.Enums;
using Xunit;

namespace NetOpenXRestModelEnums.Tests
{
    // Needs MariaDB with stubs/sql/company.sql loaded.
    public class ClientTests : IDisposable
    {
        private readonly string fUrl;
        private readonly ErpRestSunucu fSunucu;

        public ClientTests()
        {
            // Port 0 lets the system pick a free port. The listener only borrows it and is stopped
            // before the server binds the same number.
            var lPort = new TcpListener(IPAddress.Loopback, 0);
            lPort.Start();
            fUrl = "http://localhost:" + ((IPEndPoint)lPort.LocalEndpoint).Port + "/";
            lPort.Stop();
            fSunucu = new ErpRestSunucu(fUrl);
            fSunucu.Baslat();
        }

        public void Dispose()
        {
            fSunucu.Durdur();
        }

        private static JLogin Giris(string pSifre)
        {
            // The server's login reads only DbName, NetsisUser and NetsisPassword, so in these
            // tests only the password changes the outcome.
            return new JLogin { BranchCode = 0, NetsisUser = "NETSIS", NetsisPassword = pSifre, DbType = JTVTTipi.vtMSSQL, DbName = "SIRKET01", DbUser = "TEMELSET", DbPassword = "" };
        }

        [Fact]
        public void Login_and_query_rows_keep_the_column_names()
        {
            var lClient = new oAuth2(fUrl, 100, false);

            AuthResult lHatali = lClient.Login(Giris("yanlis"));
            Assert.False(lHatali.IsSuccessStatusCode);
            Assert.False(string.IsNullOrEmpty(lHatali.error_description));
            Assert.Null(lClient.AccessToken);

            Assert.True(lClient.Login(Giris("net1")).IsSuccessStatusCode);
            Assert.NotNull(lClient.oAuth2loginResult.access_token);

            var lRows = lClient.Query("SELECT STOK_KODU, OLCU_BR2, pay_1, payda_1 FROM STSABIT WHERE STOK_KODU = 'PARCA-001'");
            Assert.Single(lRows);
            Assert.Equal("KG", (string)lRows[0]["OLCU_BR2"]);
            Assert.Equal(2.4, (double)lRows[0]["payda_1"]);
        }

        [Fact]
        public void Query_error_carries_the_database_message_and_needs_a_token()
        {
            var lClient = new oAuth2(fUrl, 100, false);
            // Before any login the client holds no token. Assert.Throws demands exactly Exception,
            // not a subclass of it.
            Assert.Throws<Exception>(() => lClient.Query("SELECT 1"));

            lClient.Login(Giris("net1"));
            // The server answers a failing query with status 400 and the database's message in
            // error_description, and the test checks that this message reaches the exception text.
            var lHata = Assert.Throws<Exception>(() => lClient.Query("SELECT YOK_ALAN FROM STSABIT"));
            Assert.Contains("YOK_ALAN", lHata.Message);
        }
    }
}
