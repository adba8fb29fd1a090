/*
 * Turns one SFEN-style move such as "7g7f" or "P*5e" into a Process. TranslateSfenToProcess
 * matches the start of the line, removes the matched text into restText and hands the five groups
 * to TranslateArgsToProcess. That method decodes the origin and destination, looks up the piece on
 * the origin square of the given Kyokumen, and takes the side to move from taikyoku.Sengo rather
 * than from the text.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// Abstract with only static members; it only groups the translation methods.
    /// </summary>
    public abstract class Translator_SfenToProcess
    {
        /// <summary>
        /// Sfen（連文字）で書かれた指し手1行を
        /// もう一つの棋譜の状態を遷移させる動力に変換
        /// </summary>
        /// <param name="text">Sfen（連文字）で書かれた指し手1行</param>
        /// <param name="restText">マッチした部分を取り除いた残りの文字列</param>
        /// <param name="process">変換された動力</param>
        /// <returns>マッチしたか</returns>
        public static bool TranslateSfenToProcess(
            string text,
            out string restText,
            out Process process,
            Kifu baseKifu,
            Kyokumen kyokumen,
            Taikyoku taikyoku
            )
        {
            process = null;
            bool rt = false;
            restText = text;

            // https://msdn.microsoft.com/ja-jp/library/25f9cd30.aspx
            // .NET Framework の正規表現における文法要素

            // https://msdn.microsoft.com/ja-jp/library/20bw873z.aspx
            // 正規表現の言語要素

            // 移動元の筋（または打つ駒）、移動元の段（または*）、移動先の筋、移動先の段、成る
            Regex re = new Regex(
                @"^\s*([123456789PLNSGKRB])" +// 1
                @"([abcdefghi\*])" + // 2
                @"([123456789])" + // 3
                @"([abcdefghi])" + // 4
                @"(\+)?" + // (5
                @"", RegexOptions.Singleline);

            // The ^ anchor without Multiline allows at most one match, starting at index 0. For
            // "7g7f" the groups are "7", "g", "7", "f", "".
            MatchCollection matches = re.Matches(text);

            // 一番最初の１件（マッチは連結して複数になります）
            foreach (Match match in matches)
            {
                if (0 >= match.Groups.Count)
                {
                    break;
                }

                rt = true;
                // Cuts out the matched span; the final Trim leaves the remainder ready for the
                // next call.
                restText =
                    text.Substring(0, match.Index) +
                    text.Substring(match.Index + match.Length, text.Length - (match.Index + match.Length));

                TranslateArgsToProcess(
                    match.Groups[1].Value,
                    match.Groups[2].Value,
                    match.Groups[3].Value,
                    match.Groups[4].Value,
                    match.Groups[5].Value,
                    out process,
                    kyokumen,
                    taikyoku
                    );

                break;
            }

            restText = restText.Trim();
            return rt;
        }

        /// <param name="strSrcSuji">数字、またはSfen漢字</param>
        /// <param name="strNari">"+"かnull</param>
        /// <param name="taikyoku">手番を参照する</param>
        public static void TranslateArgsToProcess(
            string strSrcSuji,
            string strSrcDan,
            string strDstSuji,
            string strDstDan,
            string strNari,
            out Process process,
            Kyokumen kyokumen,
            Taikyoku taikyoku
            )
        {
            // Only when SfenUttaSyurui yields UNKNOWN is group 1 parsed as the origin file.
            // Otherwise src_suji keeps ERROR_SUJI.
            KomaSyurui src_syurui;
            Converter.SfenUttaSyurui(strSrcSuji, out src_syurui);

            int src_suji = Process.ERROR_SUJI;
            if (KomaSyurui.UNKNOWN == src_syurui)
            {
                int.TryParse(strSrcSuji, out src_suji);
            }

            // A "*" in group 2 marks a drop in SFEN and leaves src_dan at ERROR_DAN.
            int src_dan = Process.ERROR_DAN;
            if ("*" != strSrcDan)
            {
                src_dan = Converter.AlphabetToInt(strSrcDan);
            }
                     
            // The regex limits group 3 to the digits 1 to 9, so this TryParse succeeds.
            int dst_suji;
            int.TryParse(strDstSuji, out dst_suji);
            int dst_dan = Converter.AlphabetToInt(strDstDan);

            // The query Process carries only the origin square; its side and both types are
            // NO_USE_ARG/UNKNOWN.
            Button_Koma src = kyokumen.Btn_AtMasuDokodemo(
                    Okiba.SHOGIBAN,
                    new Process(
                        Sengo.NO_USE_ARG,
                        Okiba.NO_USE,
                        Okiba.NO_USE,
                        src_suji,
                        src_dan,
                        Process.TUKAWANAI_SRCSRC_SUJI,
                        Process.TUKAWANAI_SRCSRC_DAN,
                        KomaSyurui.UNKNOWN,
                        KomaSyurui.UNKNOWN
                        )
                    );

            KomaSyurui dst_syurui;
            KomaSyurui src_masu_syurui;

            Okiba okiba;
            // A board piece found there supplies the moving type (its current Syurui) and the
            // target type (its SrcSyurui). Otherwise both types come from the piece letter and
            // okiba names the komadai of the side to move.
            if (null != src)
            {
                dst_syurui = src.Masu.Syurui;

                src_masu_syurui = src.Masu.SrcSyurui;

                okiba = Okiba.SHOGIBAN;
            }
            else
            {
                dst_syurui = src_syurui;

                src_masu_syurui = src_syurui;

                switch (taikyoku.Sengo)
                {
                    case Sengo.GOTE:
                        okiba = Okiba.GOTE_KOMADAI;
                        break;
                    case Sengo.SENTE:
                        okiba = Okiba.SENTE_KOMADAI;
                        break;
                    default:
                        okiba = Okiba.ERROR;
                        break;
                }
            }
            // An absent group 5 yields an empty string, so only "+" promotes.
            if ("+" == strNari)
            {
                dst_syurui = Converter.SyuruiToNariCase(dst_syurui);
            }

            // The side always comes from taikyoku.Sengo.
            process = new Process(
                    taikyoku.Sengo,
                    Okiba.SHOGIBAN,//OkibaFrom,
                    okiba,//OkibaTo,
                    dst_suji,//To.Suji,
                    dst_dan,//To.Dan,
                    src_suji,//From.Suji,
                    src_dan,//From.Dan,
                    dst_syurui,//MoveSyurui,
                    src_masu_syurui//TargetSyurui
                    );
        }

        /// <summary>
        /// 動かしたい駒（起点）　決定
        /// </summary>
        /// <param name="sengo">先後</param>
        /// <param name="syurui">駒の種類</param>
        /// <param name="srcAll">移動元の候補</param>
        /// <param name="kyokumen">局面</param>
        /// <param name="found">見つかった駒</param>
        /// <returns>見つかったか</returns>
        private static bool Hit(
            Sengo sengo,
            KomaSyurui syurui,
            List<Process> srcAll,
            Kyokumen kyokumen,
            out Button_Koma found
            )
        {
            // Works like the Hit in the other translator but has no Okiba condition. break leaves
            // only the inner loop, so found ends as the button for the last matching candidate.
            bool rt = false;

            found = null;

            foreach (Process move in srcAll)
            {
                foreach (Button_Koma btn in kyokumen.Items)
                {
                    if (
                        // 先後
                        sengo == btn.Masu.Sengo
                        // 駒の種類
                        && syurui == btn.Masu.Syurui
                        // 検出した利きのマス番地と動かそうとしている駒の存在場所は一致しているか
                        && move.MatchMasu(btn.Masu)
                        )
                    {
                        rt = true;
                        found = btn;
                        break;
                    }
                }
            }

            return rt;
        }
    }
}
