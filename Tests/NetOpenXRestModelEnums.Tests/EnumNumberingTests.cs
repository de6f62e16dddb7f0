/*
 * Pins the integer value of a sample of enum members, one InlineData row per member with the
 * number it must have, so renumbering or reordering a member fails its row.
 */
using System;
using NetOpenX.Rest.Model.Enums;
using Xunit;

namespace NetOpenXRestModelEnums.Tests
{
    /// <summary>
    /// The enum values travel over the wire as numbers, so each number the comments state is pinned.
    /// </summary>
    public class EnumNumberingTests
    {
        /// <summary>
        /// xUnit runs the theory once for each row. It passes the member boxed as object, next to
        /// the number the member must convert to.
        /// </summary>
        [Theory]
        [InlineData(JTDorlevelAltSurum.naltNone, 0)]
        [InlineData(JTDorlevelAltSurum.naltGenMuh, 4)]
        [InlineData(JTDorlevelAnaSurum.nasFusion, 0)]
        [InlineData(JTNetProductVersion.npFusion, 2)]
        [InlineData(JTNXLoginResult.lrOK, 0)]
        [InlineData(JTNXLoginResult.lrPasswordCannotBeEmpty, 20)]
        [InlineData(JTNXNDSOndalikTipi.notSifirlariGosterme, 1)]
        [InlineData(JTNetKurulumTip.nktCokKurulum, 1)]
        [InlineData(JTOkumaTipi.otIlk, 0)]
        [InlineData(JTOlcuBr.Olcu_Br1, 0)]
        [InlineData(JTOlcuBr.Olcu_Br3, 2)]
        [InlineData(JTOperatorType.otEquals, 0)]
        [InlineData(JTOperatorType.otNone, 9)]
        [InlineData(JTPosTipi.ptBBCPos, 8)]
        [InlineData(JTRezervasyonDurumu.rdYayimlandi, 4)]
        [InlineData(JTSaticiKoduBosIhtiyaclar.biBosOlanGetirilsin, 2)]
        [InlineData(JTSifreDegisimSonuc.sdOK, 0)]
        [InlineData(JTSifreDegisimSonuc.sdBuyukKucukHarfYok, 15)]
        [InlineData(JTSifrelemeTipi.tsSifreCoz, 1)]
        [InlineData(JTSubIsEmriStateType.sistBitti, 0)]
        [InlineData(JTTransactionTipi.ttGeriAl, 2)]
        [InlineData(JTTurKisit.tkHepsi, 2)]
        [InlineData(JTUAKDepoOncelik.dponUAKDepo, 3)]
        [InlineData(JTUpdateKodu.ukHepsi, 0)]
        [InlineData(JTUretSonDepo.usdAktif, 0)]
        [InlineData(JTUskDurumu.uskIptalEdildi, 4)]
        [InlineData(JTUskSonucDurum.usdOnemsizHata, 4)]
        [InlineData(JTVTTipi.vtMSSQL, 0)]
        [InlineData(JTVTTipi.vtOracle, 2)]
        [InlineData(JTVTTipi.vtAS400, 3)]
        public void EnumKeepsItsNumber(object pValue, int pExpected)
        {
            // Convert.ToInt32 reads the boxed enum's underlying value. For example,
            // JTVTTipi.vtAS400 has to give 3; if a member were inserted before it, it would give 4
            // and its row would fail.
            Assert.Equal(pExpected, Convert.ToInt32(pValue));
        }
    }
}
