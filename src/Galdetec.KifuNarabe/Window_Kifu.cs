/*
 * Turns a game record into a "position <startpos> moves ..." line in two ways. Both classes keep
 * the result of kifu.Clone() taken at construction and write the same prefix. KifuSfenView then
 * appends each Process's own text followed by a space. KifuFugoView instead replays the moves on a
 * fresh Taikyoku and asks View_Fugo for each move's text.
 */
using System.Text;
using System.Windows.Forms;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 棋譜窓
    /// </summary>
    public class KifuFugoView
    {
        /// <summary>
        /// 棋譜
        /// </summary>
        private Kifu kifu = null;
        /// <summary>
        /// 棋譜
        /// </summary>
        public Kifu Kifu
        {
            get { return this.kifu; }
        }

        /// <summary>
        /// 棋譜窓
        /// </summary>
        /// <param name="kifu">棋譜</param>
        public KifuFugoView(Kifu kifu)
        {
            this.kifu = kifu.Clone();
        }

        /// <summary>
        /// テキストに変換
        /// </summary>
        public string ToText()
        {
            var sb = new StringBuilder();
            sb.Append("position ");
            sb.Append(this.Kifu.Startpos);
            sb.Append(" moves ");

            // 汚いけど、棋譜部分を手番を変えながら、再生して、見えるようにした手で文字列に変換してやる。
            var taikyoku = new Taikyoku();
            // The replay board first gets the start position set on its Kifu, then the initial
            // layout, and then the SFEN position, in that order, before any move is applied.
            taikyoku.Kifu.SetStartpos(this.Kifu.Startpos);
            Actions_Kifu.Syokihaichi(taikyoku);
            string restText;
            Translator_SfenStartpos.TranslateSfenStartpos(this.Kifu.Startpos, out restText, taikyoku);
            foreach (var process in this.Kifu.ProcessList)
            {
                View_Fugo fugo_1view;
                Process process1;
                // Moves are applied to the same taikyoku in list order, each yielding a View_Fugo
                // and a second Process that ToText combines with the recorded one; nothing is
                // appended between moves here.
                Actions_Play.AppendKifu_ByStep(process, taikyoku, out fugo_1view, out process1);
                sb.Append(fugo_1view.ToText(true, process, process1));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// 棋譜窓
    /// </summary>
    public class KifuSfenView
    {
        /// <summary>
        /// 棋譜
        /// </summary>
        private Kifu kifu = null;
        /// <summary>
        /// 棋譜
        /// </summary>
        public Kifu Kifu
        {
            get { return this.kifu; }
        }

        /// <summary>
        /// 棋譜窓
        /// </summary>
        /// <param name="kifu">棋譜</param>
        public KifuSfenView(Kifu kifu)
        {
            this.kifu = kifu.Clone();
        }

        /// <summary>
        /// テキストに変換
        /// </summary>
        public string ToText()
        {
            var sb = new StringBuilder();
            sb.Append("position ");
            sb.Append(this.Kifu.Startpos);
            sb.Append(" moves ");

            foreach (var process in this.Kifu.ProcessList)
            {
                sb.Append(process.ToText());
                sb.Append(" ");
            }
            return sb.ToString();
        }
    }
}
