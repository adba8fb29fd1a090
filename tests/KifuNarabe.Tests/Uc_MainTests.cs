/*
 * Each test builds a fresh control, presses its buttons with simulated clicks, and then checks the
 * pieces, the side-to-move label and the output text.
 */
using System.Linq;
using System.Windows.Forms;
using Galdetec.KifuNarabe;
using Xunit;

namespace KifuNarabe.Tests
{
    /// <summary>
    /// 起動、初期配置、クリアー、HTML
    /// </summary>
    public class Uc_MainTests
    {
        [Fact]
        public void Start_ShowsInitialPosition()
        {
            var uc = new TestUc_Main();

            // All 40 pieces start on the board.
            Assert.Equal(40, uc.Taikyoku.Kifu.Kyokumen.Btns_ByOkiba(Okiba.SHOGIBAN).Count);
            Assert.Equal("先手", uc.LblSengo.Text);
            Assert.Equal(Sengo.SENTE, uc.Koma(5, 9).Masu.Sengo);
            Assert.Equal(KomaSyurui.OH, uc.Koma(5, 9).Masu.Syurui);
            Assert.Equal(KomaSyurui.KAKU, uc.Koma(8, 8).Masu.Syurui);
            Assert.Equal(KomaSyurui.HISYA, uc.Koma(8, 2).Masu.Syurui);
            Assert.Equal(Sengo.GOTE, uc.Koma(8, 2).Masu.Sengo);
            // 駒は自分のマスに描かれる
            Assert.Equal(uc.Taikyoku.Shogiban.MasuBounds(7, 7), uc.Koma(7, 7).Bounds);
        }

        [Fact]
        public void Clear_PutsEveryPieceOnTheStands()
        {
            var uc = new TestUc_Main();
            // Text is put in the box first so the check below can show that Clear empties it.
            uc.SetTxtOutput("7g7f");

            uc.ClickAt(uc.Btn_Clear.Bounds);

            // Komadai strings begin with the side's name, so this counts 20 pieces belonging to
            // that side on its stand.
            Assert.Equal(20, uc.Komadai(Okiba.SENTE_KOMADAI).Count(s => s.StartsWith("SENTE")));
            Assert.Equal(20, uc.Komadai(Okiba.GOTE_KOMADAI).Count(s => s.StartsWith("GOTE")));
            Assert.Empty(uc.Taikyoku.Kifu.Kyokumen.Btns_ByOkiba(Okiba.SHOGIBAN));
            Assert.Equal("", uc.TxtOutput);
            // 駒台の 20 駒はそれぞれ別のマスに
            Assert.Equal(40, uc.Taikyoku.Kifu.Kyokumen.Items.Select(k => k.Bounds).Distinct().Count());
        }

        [Fact]
        public void Syokihaichi_BringsBackTheInitialPosition()
        {
            var uc = new TestUc_Main();
            // The starting position is captured as text before anything changes, to compare after
            // the reset.
            string initial = uc.KyokumenText;
            // The moves, the square click and Clear leave the board far from the start, so the
            // reset has real work to undo.
            uc.Yomikomi("▲７六歩△３四歩▲２二角成");
            uc.ClickMasu(3, 1);
            uc.ClickAt(uc.Btn_Clear.Bounds);

            uc.ClickAt(uc.Btn_Syokihaichi.Bounds);

            Assert.Equal(initial, uc.KyokumenText);
            // 動いた駒、選んだ駒の印は残らない
            Assert.DoesNotContain(uc.Taikyoku.Kifu.Kyokumen.Items, k => k.Moved || k.Selected);
            Assert.Equal("先手", uc.LblSengo.Text);
            // Resetting also empties the recorded moves.
            Assert.Empty(uc.Taikyoku.Kifu.ProcessList);
        }

        [Fact]
        public void Html_WritesTheBoardAsATable()
        {
            var uc = new TestUc_Main();
            uc.Yomikomi("▲７六歩△３四歩▲２二角成");

            uc.ClickAt(uc.Btn_Html.Bounds);

            // Line endings are normalised so splitting on '\n' counts lines the same with or
            // without CR.
            string html = uc.TxtOutput.Replace("\r\n", "\n");
            Assert.Contains("<table>", html);
            // Exactly nine lines begin with eight spaces and <tr>, one per rank.
            Assert.Equal(9, html.Split('\n').Count(line => line.StartsWith("        <tr>")));
            // The first rank's row opens with lance then knight in koma2x spans, and the promoted
            // bishop appears in a koma1x span.
            Assert.Contains("<tr><td><span class=\"koma2x\">香</span></td><td><span class=\"koma2x\">桂</span></td>", html);
            Assert.Contains("<td><span class=\"koma1x\">馬</span></td>", html);
            // 先手の駒台に取った角
            Assert.Matches("▲先手\\s*<div[^>]*>\\s*角\\s*</div>", html);
        }

        [Fact]
        public void Buttons_WriteTheTextBox_WhileItsTextIsSelected()
        {
            var uc = new TestUc_Main();
            // The control is placed on a shown form, because Focus only succeeds on a visible
            // control with a handle.
            var form = new Form();
            form.Controls.Add(uc);
            form.Show();
            TextBox txtOutput = uc.Controls.OfType<TextBox>().Single();

            // HTML を全選択したまま、SFEN、クリアー を押す
            uc.ClickAt(uc.Btn_Html.Bounds);
            // Focus plus SelectAll leaves the HTML text selected in the box while the next button
            // is pressed.
            txtOutput.Focus();
            txtOutput.SelectAll();
            uc.ClickAt(uc.Btn_Sfen.Bounds);
            // No moves were played, so the SFEN output has an empty move list, and Trim drops
            // trailing whitespace.
            Assert.Equal("position startpos moves", uc.TxtOutput.Trim());

            uc.ClickAt(uc.Btn_Html.Bounds);
            txtOutput.Focus();
            txtOutput.SelectAll();
            uc.ClickAt(uc.Btn_Clear.Bounds);
            // Clear empties both the box and the board even though its text was selected.
            Assert.Equal("", uc.TxtOutput);
            Assert.Empty(uc.Taikyoku.Kifu.Kyokumen.Btns_ByOkiba(Okiba.SHOGIBAN));
            form.Close();
        }
    }
}
