/*
 * Each test puts kifu text in the output box and presses the read button. It then checks the
 * board, both stands, the side-to-move label and whatever text is left unread. The covered inputs
 * are Japanese move text, SFEN move lists, and SFEN positions with or without following moves.
 */
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// 読込：出力欄の棋譜を読んで指します。
    /// </summary>
    public class YomikomiTests
    {
        [Fact]
        public void Fugotext_PlaysTheSampleGame()
        {
            var uc = new TestUc_Main();

            // The game is 7六 pawn, 3四 pawn, bishop takes on 2,2 promoting, silver recaptures (同銀),
            // then a bishop drop on 4,5.
            uc.Yomikomi("▲７六歩△３四歩▲２二角成△同銀▲４五角打");

            Assert.Equal(KomaSyurui.FU, uc.Koma(7, 6).Masu.Syurui);
            Assert.Equal(Sengo.GOTE, uc.Koma(3, 4).Masu.Sengo);
            Assert.Equal(KomaSyurui.GIN, uc.Koma(2, 2).Masu.Syurui);
            Assert.Equal(Sengo.SENTE, uc.Koma(4, 5).Masu.Sengo);
            // Gote holds the bishop it recaptured, and sente's stand is empty because its captured
            // bishop was dropped again.
            Assert.Equal(new[] { "GOTE KAKU" }, uc.Komadai(Okiba.GOTE_KOMADAI));
            Assert.Empty(uc.Komadai(Okiba.SENTE_KOMADAI));
            Assert.Equal("後手", uc.LblSengo.Text);
            // Every move was read, so nothing is left in the box.
            Assert.Equal("", uc.TxtOutput);
        }

        [Fact]
        public void SfenMoves_GiveTheSamePositionAsTheFugotext()
        {
            var fugotext = new TestUc_Main();
            fugotext.Yomikomi("▲７六歩△３四歩▲２二角成△同銀▲４五角打");
            var uc = new TestUc_Main();

            // This is the same game in SFEN moves: + marks the promotion and B*4e the drop.
            uc.Yomikomi("7g7f 3c3d 8h2b+ 3a2b B*4e");

            Assert.Equal(fugotext.KyokumenText, uc.KyokumenText);
            Assert.Equal("後手", uc.LblSengo.Text);
            Assert.Equal("", uc.TxtOutput);
        }

        [Fact]
        public void SfenPosition_SetsTheBoardTheHandsAndTheSideToMove()
        {
            var initial = new TestUc_Main();
            var uc = new TestUc_Main();
            // 取った駒も、駒袋から元の先後の駒として並べ直す
            uc.Yomikomi("▲７六歩△３四歩▲２二角成");

            // Here w gives gote the move and - means empty hands. The earlier moves, captures and
            // Moved flags are all replaced by the new position.
            uc.Yomikomi("lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL w - 1");
            Assert.Equal(initial.KyokumenText, uc.KyokumenText);
            Assert.Equal("後手", uc.LblSengo.Text);
            Assert.DoesNotContain(uc.Taikyoku.Kifu.Kyokumen.Items, k => k.Moved);

            // 持ち駒は 駒の文字、枚数 の順。局面の後に指し手を続けられる
            uc.Yomikomi("4k4/9/9/9/9/9/9/9/4K4 b P2p1 1 P*5e");
            Assert.Equal(new[] { "SENTE FU" }, uc.Komadai(Okiba.SENTE_KOMADAI));
            Assert.Equal(new[] { "GOTE FU" }, uc.Komadai(Okiba.GOTE_KOMADAI));
            Assert.Equal(KomaSyurui.OH, uc.Koma(5, 1).Masu.Syurui);
            Assert.Equal(Sengo.SENTE, uc.Koma(5, 5).Masu.Sengo);
            Assert.Equal("後手", uc.LblSengo.Text);

            // 標準の形：枚数、駒の文字 の順。1枚なら枚数なし
            uc.Yomikomi("4k4/9/9/9/9/9/9/9/4K4 b 2Pp 1");
            Assert.Equal(new[] { "SENTE FU", "SENTE FU" }, uc.Komadai(Okiba.SENTE_KOMADAI));
            Assert.Equal(new[] { "GOTE FU" }, uc.Komadai(Okiba.GOTE_KOMADAI));
            Assert.Equal("", uc.TxtOutput);
        }

        [Fact]
        public void Fugotext_Hiku_MovesThePieceThatGoesBack()
        {
            var uc = new TestUc_Main();

            // ３三の角は引いて、７七の角は上がって５五へ行ける
            uc.Yomikomi("4k4/9/6B2/9/9/9/2B6/9/4K4 b - 1 ▲５五角引");

            Assert.Null(uc.Koma(3, 3));
            Assert.Equal(KomaSyurui.KAKU, uc.Koma(7, 7).Masu.Syurui);
            Assert.Equal(KomaSyurui.KAKU, uc.Koma(5, 5).Masu.Syurui);
        }

        [Fact]
        public void StopsAtAMoveThatCannotBeMade_AndLeavesTheRest()
        {
            var uc = new TestUc_Main();

            // The second move cannot be played because no gote pawn reaches 5,5, so reading stops
            // there.
            uc.Yomikomi("▲７六歩 △５五歩 △３四歩");

            Assert.Equal(KomaSyurui.FU, uc.Koma(7, 6).Masu.Syurui);
            Assert.Null(uc.Koma(5, 5));
            Assert.Equal(KomaSyurui.FU, uc.Koma(3, 3).Masu.Syurui);
            // The unread part stays in the box, including the playable 3四 pawn, and gote is still
            // to move after the single move made.
            Assert.Equal("△５五歩 △３四歩", uc.TxtOutput);
            Assert.Equal("後手", uc.LblSengo.Text);
        }
    }
}
