/*
 * Loads a game through Yomikomi or plays it by clicks, presses the Kifu or SFEN button and
 * compares the output text. It also covers the output after Clear and reading the Japanese output
 * back in.
 */
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// 棋譜、SFEN ボタン
    /// </summary>
    public class KifuViewTests
    {
        [Fact]
        public void Sfen_ShowsTheMovesMade()
        {
            var uc = new TestUc_Main();
            uc.Yomikomi("▲７六歩△３四歩▲２二角成△同銀▲４五角打");

            uc.ClickAt(uc.Btn_Sfen.Bounds);
            // The recapture 同銀 comes out in SFEN as 3a2b.
            Assert.Equal("position startpos moves 7g7f 3c3d 8h2b+ 3a2b B*4e", uc.TxtOutput.Trim());

            uc.ClickAt(uc.Btn_Clear.Bounds);
            uc.ClickAt(uc.Btn_Sfen.Bounds);
            // After Clear the board is empty and the pieces are on the stands, so a position
            // string replaces startpos and no moves follow.
            Assert.Equal("position 9/9/9/9/9/9/9/9/9 b K1R1B1G2S2N2L2P9k1r1b1g2s2n2l2p9 1 moves", uc.TxtOutput.Trim());
        }

        [Fact]
        public void Kifu_ShowsTheMovesInJapanese_ThatReadBackToTheSamePosition()
        {
            var uc = new TestUc_Main();
            uc.Yomikomi("▲７六歩△３四歩▲２二角成△同銀▲４五角打");

            uc.ClickAt(uc.Btn_Kifu.Bounds);

            // 同銀 is written out with its square as △２二銀, and reading that text back gives the same
            // position.
            Assert.Equal("position startpos moves ▲７六歩△３四歩▲２二角成△２二銀▲４五角打", uc.TxtOutput);
            var uc2 = new TestUc_Main();
            uc2.Yomikomi(uc.TxtOutput.Replace("position startpos moves ", ""));
            Assert.Equal(uc.KyokumenText, uc2.KyokumenText);
        }

        [Fact]
        public void Kifu_AfterClear_ShowsTheMovesFromThatPosition()
        {
            var uc = new TestUc_Main();
            // Clear empties the board. Then each side drops a pawn, and Sente's pawn on 5,5 takes
            // Gote's pawn on 5,4.
            uc.ClickAt(uc.Btn_Clear.Bounds);
            uc.ClickAt(uc.Taikyoku.Kifu.Kyokumen.Btns_ByOkibaSyurui(Okiba.SENTE_KOMADAI, KomaSyurui.FU)[0].Bounds);
            uc.ClickMasu(5, 5);
            uc.ClickAt(uc.Taikyoku.Kifu.Kyokumen.Btns_ByOkibaSyurui(Okiba.GOTE_KOMADAI, KomaSyurui.FU)[0].Bounds);
            uc.ClickMasu(5, 4);
            uc.ClickMasu(5, 5);
            uc.ClickMasu(5, 4);

            uc.ClickAt(uc.Btn_Kifu.Bounds);

            // The drops carry 打; the capture comes from the board and does not.
            Assert.EndsWith(" moves ▲５五歩打△５四歩打▲５四歩", uc.TxtOutput);
        }
    }
}
