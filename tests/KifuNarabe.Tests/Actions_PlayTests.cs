/*
 * Plays moves from Japanese notation by calling Actions_Play.AppendKifu_ByStep directly, with the
 * same turn change as Uc_Main.Sasu. It then checks the board, stands, SFEN text, Moved flags and
 * move list after a promotion with capture, a recapture with 同, a drop and a move with no piece.
 */
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// 一手指す。日本語の符号を読んで指します。
    /// </summary>
    public class Actions_PlayTests
    {
        private static Process Play(TestUc_Main uc, string fugo)
        {
            string rest;
            Process process;
            // The text must parse, so a notation failure fails the test here; whether a piece can
            // move is left to AppendKifu_ByStep.
            Assert.True(Translator_FugotextToProcess.TranslateFugotextToProcess(fugo, out rest, out process, uc.Taikyoku.Kifu, uc.Taikyoku));
            View_Fugo view;
            Process process1;
            Actions_Play.AppendKifu_ByStep(process, uc.Taikyoku, out view, out process1);
            // As in Uc_Main.Sasu, the turn changes only when a step was made.
            if (null != process1)
            {
                uc.Taikyoku.ChangeTurn(process1.Suji, process1.Dan, uc);
            }
            return process1;
        }

        [Fact]
        public void AppendKifu_ByStep_CapturesAndDrops()
        {
            var uc = new TestUc_Main();
            Play(uc, "▲７六歩");
            Play(uc, "△３四歩");

            Process kakunari = Play(uc, "▲２二角成");
            // The bishop on 8,8 has taken Gote's bishop on 2,2 and promoted: UMA stands on 2,2,
            // 8,8 is empty and the captured bishop is on Sente's stand.
            Assert.Equal(KomaSyurui.UMA, uc.Koma(2, 2).Masu.Syurui);
            Assert.Null(uc.Koma(8, 8));
            Assert.Equal(new[] { "SENTE KAKU" }, uc.Komadai(Okiba.SENTE_KOMADAI));
            // Source 8h, target 2b, and + for the promotion.
            Assert.Equal("8h2b+", kakunari.ToText());

            // 同銀：一手前のマスで取り返す。成っていた角は生駒で後手の駒台へ
            Play(uc, "△同銀");
            Assert.Equal(KomaSyurui.GIN, uc.Koma(2, 2).Masu.Syurui);
            Assert.Null(uc.Koma(3, 1));
            Assert.Equal(new[] { "GOTE KAKU" }, uc.Komadai(Okiba.GOTE_KOMADAI));

            Process da = Play(uc, "▲４五角打");
            Assert.Equal(Sengo.SENTE, uc.Koma(4, 5).Masu.Sengo);
            Assert.Empty(uc.Komadai(Okiba.SENTE_KOMADAI));
            // A drop has no source square; the piece letter and * come first.
            Assert.Equal("B*4e", da.ToText());
            Assert.True(uc.Koma(4, 5).Moved);
            // Only the last piece played keeps its Moved flag; the silver on 2,2 moved one step
            // earlier.
            Assert.False(uc.Koma(2, 2).Moved);
            // Five moves were played and each one was recorded.
            Assert.Equal(5, uc.Taikyoku.Kifu.ProcessList.Count);
        }

        [Fact]
        public void AppendKifu_ByStep_WithNoPieceToMove_ChangesNothing()
        {
            var uc = new TestUc_Main();
            string before = uc.KyokumenText;

            // ５五へ行ける歩は無く、駒台にも歩は無い
            Assert.Null(Play(uc, "▲５五歩"));

            // Nothing moved, so the position text, the empty move list and Sente's turn are all
            // unchanged.
            Assert.Equal(before, uc.KyokumenText);
            Assert.Empty(uc.Taikyoku.Kifu.ProcessList);
            Assert.Equal(Sengo.SENTE, uc.Taikyoku.Sengo);
        }
    }
}
