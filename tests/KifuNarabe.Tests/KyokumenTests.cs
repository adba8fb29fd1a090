/*
 * Tests Kyokumen.Clone and the search for the piece meant by 右, 左, 上 and 引, on positions loaded
 * from SFEN.
 */
using System.Linq;
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// 局面：写しと、右・左・上・引 で動かす駒を探すこと
    /// </summary>
    public class KyokumenTests
    {
        [Fact]
        public void Clone_CopiesEveryPieceIntoNewButtons()
        {
            var uc = new TestUc_Main();
            Kyokumen kyokumen = uc.Taikyoku.Kifu.Kyokumen;

            Kyokumen clone = kyokumen.Clone();

            // The clone has the same squares in the same order, yet none of its buttons is one of
            // the original's.
            Assert.Equal(kyokumen.Items.Select(k => k.Masu), clone.Items.Select(k => k.Masu));
            Assert.DoesNotContain(clone.Items, k => kyokumen.Items.Contains(k));
        }

        [Fact]
        public void Btns_Ryu_CountsOnlyTheMoversDragons()
        {
            var uc = new TestUc_Main();
            // Sente's dragon on 7,5 and Gote's dragon on 3,5 share a rank.
            uc.Yomikomi("4k4/9/9/9/2+R3+r2/9/9/9/4K4 b - 1");
            Button_Koma migi;
            Button_Koma hidari;
            Button_Koma agaru;
            Button_Koma hiku;

            // 先手の竜は一枚だけ。後手の竜と組にしない
            uc.Taikyoku.Kifu.Kyokumen.Btns_Ryu(Sengo.SENTE, KomaSyurui.RYU, out migi, out hidari, out agaru, out hiku);

            // With only one Sente dragon, there is no right or left dragon to tell apart.
            Assert.Null(migi);
            Assert.Null(hidari);
        }

        [Fact]
        public void Btn_Gin_MigiAgaru_FindsTheRightSilver()
        {
            var uc = new TestUc_Main();
            // Sente's silvers on 5,7 and 3,7 can both reach 4,6.
            uc.Yomikomi("4k4/9/9/9/9/9/4S1S2/9/4K4 b - 1");
            var ms = new Process(Sengo.SENTE, Okiba.SHOGIBAN, Okiba.SHOGIBAN, 4, 6, 0, 0, KomaSyurui.GIN, KomaSyurui.GIN);

            // Seen from Sente's side, right is the lower file, so the silver on 3,7 is meant.
            Button_Koma gin = uc.Taikyoku.Kifu.Kyokumen.Btn_Gin(Sengo.SENTE, ms, MigiHidari.Migi, AgaruHiku.Agaru);

            Assert.Same(uc.Koma(3, 7), gin);
        }
    }
}
