/*
 * Formats a move as notation from process1: an optional ▲ or △ mark, the column digit, the row
 * kanji and the piece name from Converter, followed by 成 and 打 when they apply.
 */
using System.Text;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// 指した手の符号（▲７六歩 など）
    /// </summary>
    public class View_Fugo
    {
        /// <summary>
        /// テキストに変換
        /// </summary>
        /// <param name="sengoHyoji">▲△を付けるか</param>
        /// <param name="process">読んだ指し手</param>
        /// <param name="process1">指した手。null なら空文字列</param>
        public string ToText(bool sengoHyoji, Process process, Process process1)
        {
            if (null == process1)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            if (sengoHyoji)
            {
                sb.Append(Sengo.GOTE == process1.Sengo ? "△" : "▲");
            }
            // Suji and dan each index one of two nine-character strings, so suji 7 and dan 6 give
            // ７六. Values outside 1 to 9 make Substring throw.
            sb.Append("１２３４５６７８９".Substring(process1.Suji - 1, 1));
            sb.Append("一二三四五六七八九".Substring(process1.Dan - 1, 1));
            sb.Append(Converter.SyuruiToFugo(process1.SrcSyurui));
            // 成 is added only when Nari is set and PreNari is not.
            if (process1.Nari && !process1.PreNari)
            {
                sb.Append("成");
            }
            if (process1.IsDaAction)
            {
                sb.Append("打");
            }
            return sb.ToString();
        }
    }
}
