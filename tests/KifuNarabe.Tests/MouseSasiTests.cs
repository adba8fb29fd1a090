/*
 * Drives Uc_Main with clicks on squares and stand pieces. It covers selecting and deselecting a
 * piece, a board move with its turn change and SFEN text, and a drop of a captured bishop.
 */
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// マウスで駒を動かします。
    /// </summary>
    public class MouseSasiTests
    {
        [Fact]
        public void ClickPawnThenSquare_MovesIt_AndASecondClickDeselects()
        {
            var uc = new TestUc_Main();

            // 二度クリックした駒は選択が解ける
            uc.ClickMasu(2, 7);
            Assert.True(uc.Koma(2, 7).Selected);
            uc.ClickMasu(2, 7);
            Assert.False(uc.Koma(2, 7).Selected);
            // With nothing selected, a click on an empty square does nothing.
            uc.ClickMasu(2, 6);
            Assert.Null(uc.Koma(2, 6));

            uc.ClickMasu(7, 7);
            uc.ClickMasu(7, 6);

            Assert.Null(uc.Koma(7, 7));
            Assert.Equal(KomaSyurui.FU, uc.Koma(7, 6).Masu.Syurui);
            Assert.True(uc.Koma(7, 6).Moved);
            // After the move, the label shows Gote to move.
            Assert.Equal("後手", uc.LblSengo.Text);
            Assert.Equal("7g7f", uc.Taikyoku.Kifu.ProcessList[0].ToText());
        }

        [Fact]
        public void ClickStandPieceThenSquare_DropsIt()
        {
            var uc = new TestUc_Main();
            // The clicks play 7六歩 and 3四歩, then the bishop takes on 2,2 without promoting and the
            // silver takes back.
            uc.ClickMasu(7, 7);
            uc.ClickMasu(7, 6);
            uc.ClickMasu(3, 3);
            uc.ClickMasu(3, 4);
            uc.ClickMasu(8, 8);
            uc.ClickMasu(2, 2);
            Assert.Equal(new[] { "SENTE KAKU" }, uc.Komadai(Okiba.SENTE_KOMADAI));
            uc.ClickMasu(3, 1);
            uc.ClickMasu(2, 2);

            Button_Koma kaku = uc.Taikyoku.Kifu.Kyokumen.Btns_ByOkiba(Okiba.SENTE_KOMADAI)[0];
            uc.ClickAt(kaku.Bounds);
            uc.ClickMasu(4, 5);

            // The dropped piece is the same button that sat on the stand.
            Assert.Same(kaku, uc.Koma(4, 5));
            Assert.Empty(uc.Komadai(Okiba.SENTE_KOMADAI));
            // The drop is the fifth recorded step.
            Assert.Equal("B*4e", uc.Taikyoku.Kifu.ProcessList[4].ToText());
            Assert.Equal("後手", uc.LblSengo.Text);
        }
    }
}
