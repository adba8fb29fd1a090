/*
 * Lets tests drive the main control like a user and read its state back. Every click becomes a
 * left-button mouse down and then up at one point, and the rectangle and square overloads narrow
 * down to that point. The reading helpers look into Taikyoku.Kifu.Kyokumen and the single text
 * box, so tests can compare whole positions as strings.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galdetec.KifuNarabe;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KifuNarabe.Tests
{
    /// <summary>
    /// マウスのイベントを起こせる Uc_Main
    /// </summary>
    public class TestUc_Main : Uc_Main
    {
        public void ClickAt(int x, int y)
        {
            this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public void ClickAt(Rectangle bounds)
        {
            // Clicks the centre using integer division: bounds at (10, 20) sized 40 by 30 give the
            // point (30, 35).
            this.ClickAt(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }

        public void ClickMasu(int suji, int dan)
        {
            this.ClickAt(this.Taikyoku.Shogiban.MasuBounds(suji, dan));
        }

        /// <summary>
        /// 出力欄を書き換えて 読込 を押します。
        /// </summary>
        public void Yomikomi(string text)
        {
            this.SetTxtOutput(text);
            this.ClickAt(this.Btn_Yomikomi.Bounds);
        }

        public string TxtOutput
        {
            // Single throws unless the control holds exactly one TextBox.
            get { return this.Controls.OfType<TextBox>().Single().Text; }
        }

        /// <summary>
        /// 盤上のマスにある駒。無ければ null
        /// </summary>
        public Button_Koma Koma(int suji, int dan)
        {
            // SingleOrDefault gives null for an empty square and throws if two board pieces report
            // the same square.
            return this.Taikyoku.Kifu.Kyokumen.Items.SingleOrDefault(k => k.Masu.MatchOkiba(Okiba.SHOGIBAN) && k.Masu.MatchSuji(suji) && k.Masu.MatchDan(dan));
        }

        public string[] Komadai(Okiba okiba)
        {
            return this.Taikyoku.Kifu.Kyokumen.Btns_ByOkiba(okiba).Select(k => k.Masu.Sengo + " " + k.Masu.Syurui).ToArray();
        }

        /// <summary>
        /// 局面（盤上の駒のマスと、駒台の駒）を一つの文字列にします。
        /// </summary>
        public string KyokumenText
        {
            get
            {
                // Pieces in the piece bag are left out, and only board pieces get suji and dan
                // appended. The strings are sorted before joining, so equal positions give equal
                // text whatever the order of Items.
                return string.Join(",", this.Taikyoku.Kifu.Kyokumen.Items
                    .Where(k => !k.Masu.MatchOkiba(Okiba.KOMABUKURO))
                    .Select(k => k.Masu.Okiba + " " + k.Masu.Sengo + " " + k.Masu.Syurui + (k.Masu.MatchOkiba(Okiba.SHOGIBAN) ? " " + k.Masu.Suji + k.Masu.Dan : ""))
                    .OrderBy(s => s));
            }
        }
    }
}
