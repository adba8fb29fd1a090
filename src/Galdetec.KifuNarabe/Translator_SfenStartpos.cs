/*
 * Reads an SFEN position (nine ranks, side to move, pieces in hand, move number) from the start of
 * a text and lays it out on a Taikyoku. TranslateSfenStartpos first rewrites the hand part into
 * letter-then-count form, matches the text with one regex and hands the 27 captured groups to
 * TranslateArgs. TranslateArgs resets the position and moves pieces out of Okiba.KOMABUKURO onto
 * the board rank by rank. It then sets the side to move and calls Mochigoma once per hand kind to
 * move pieces onto the matching komadai. Hit is a separate lookup of a piece by side, kind and a
 * list of squares.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Galdetec.KifuNarabe
{
    public abstract class Translator_SfenStartpos
    {
        /// <summary>
        /// SFENの局面構造
        /// </summary>
        public static bool TranslateSfenStartpos(string text, out string restText, Taikyoku taikyoku)
        {
            Console.WriteLine("TranslateSfenStartpos: text=" + text);

            var startposFlag = false;
            restText = text;
            // 持ち駒を 枚数、駒の文字 の順（1枚なら枚数なし。例 2Pp）に書いた標準の形は、駒の文字、枚数 の順（P2p1）に直して読む
            text = Regex.Replace(text, @"^(\s*\S+ [bw] )([\dKRBGSNLPkrbgsnlp]*[KRBGSNLPkrbgsnlp])(?= )", m => m.Groups[1].Value + Regex.Replace(m.Groups[2].Value, @"(\d*)(\D)", h => h.Groups[2].Value + ("" == h.Groups[1].Value ? "1" : h.Groups[1].Value)));
            // Groups 1-9 are the ranks, 10 is the side (b or w), 11-26 are the hand counts for K R
            // B G S N L P and then k r b g s n l p, and 27 is the move number. Hand kinds must
            // appear in exactly that order or the whole match fails; "-" is accepted for an empty
            // hand.
            var regex = new Regex(@"^\s*([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+)/([123456789KRBGSNLPkrbgsnlp\+]+) (b|w) \-?(?:K(\d+))?(?:R(\d+))?(?:B(\d+))?(?:G(\d+))?(?:S(\d+))?(?:N(\d+))?(?:L(\d+))?(?:P(\d+))?(?:k(\d+))?(?:r(\d+))?(?:b(\d+))?(?:g(\d+))?(?:s(\d+))?(?:n(\d+))?(?:l(\d+))?(?:p(\d+))? (\d+)", RegexOptions.Singleline);
            var matches = regex.Matches(text);
            foreach (Match match in matches)
            {
                if (0 >= match.Groups.Count)
                {
                    break;
                }

                startposFlag = true;
                // restText is the rewritten text with the matched SFEN cut out, so any hand count
                // left in it reads in letter-count form; only the first match is used because of
                // the break below.
                restText = text.Substring(0, match.Index) + text.Substring(match.Index + match.Length, text.Length - (match.Index + match.Length));
                TranslateArgs(
                    match.Groups[1].Value,
                    match.Groups[2].Value,
                    match.Groups[3].Value,
                    match.Groups[4].Value,
                    match.Groups[5].Value,
                    match.Groups[6].Value,
                    match.Groups[7].Value,
                    match.Groups[8].Value,
                    match.Groups[9].Value,
                    match.Groups[10].Value,
                    match.Groups[11].Value,
                    match.Groups[12].Value,
                    match.Groups[13].Value,
                    match.Groups[14].Value,
                    match.Groups[15].Value,
                    match.Groups[16].Value,
                    match.Groups[17].Value,
                    match.Groups[18].Value,
                    match.Groups[19].Value,
                    match.Groups[20].Value,
                    match.Groups[21].Value,
                    match.Groups[22].Value,
                    match.Groups[23].Value,
                    match.Groups[24].Value,
                    match.Groups[25].Value,
                    match.Groups[26].Value,
                    match.Groups[27].Value,
                    taikyoku
                );
                break;
            }

            // When nothing matched, restText is the original text, trimmed, and false is returned
            // without TranslateArgs touching taikyoku.
            restText = restText.Trim();

            return startposFlag;
        }

        private static void TranslateArgs(string dan1, string dan2, string dan3, string dan4, string dan5, string dan6, string dan7, string dan8, string dan9, string strSengo, string mK, string mR, string mB, string mG, string mS, string mN, string mL, string mP, string mk, string mr, string mb, string mg, string ms, string mn, string ml, string mp, string teme, Taikyoku taikyoku)
        {
            //局面をリセット
            taikyoku.ClearToKomabukuro();

            // Index 0 is a placeholder so that dans[dan] lines up with dan 1..9.
            var dans = new string[]{
                "",
                dan1,
                dan2,
                dan3,
                dan4,
                dan5,
                dan6,
                dan7,
                dan8,
                dan9
            };
            for (var dan = 1; dan <= 9; dan++)
            {
                // Columns run from suji 9 down to 1, and the loop ends when suji drops below 1 or
                // the rank string runs out. Example: rank "4k4" gives 9-4=5, the king goes to suji
                // 5, then 4-4=0 and the loop exits.
                for (var suji = 9; 1 <= suji;)
                {
                    if (dans[dan].Length < 1)
                    {
                        break;
                    }

                    // 1文字読取
                    var moji = dans[dan].Substring(0, 1);
                    if (1 <= dans[dan].Length)
                    {
                        dans[dan] = dans[dan].Substring(1, dans[dan].Length - 1);
                    }
                    else
                    {
                        dans[dan] = "";
                    }

                    // 成りマークなら２文字読取。
                    if ("+" == moji && 1 <= dans[dan].Length)
                    {
                        // A "+" at the very end of a rank has no following character and stays a
                        // lone "+" token.
                        moji = moji + dans[dan].Substring(0, 1);
                        dans[dan] = dans[dan].Substring(1, dans[dan].Length - 1);
                    }
                    Console.WriteLine("　　　　moji=" + moji);

                    // 空白の数値ならスキップ
                    int spaceCount;
                    // A digit is a run of empty squares and skips that many columns without
                    // placing anything.
                    if (int.TryParse(moji, out spaceCount))
                    {
                        Console.WriteLine("　　　　spaceCount=" + spaceCount);
                        suji -= spaceCount;
                    }
                    // 空白の数値ではなかったなら
                    else
                    {
                        Sengo sengo;
                        KomaSyurui syurui;
                        Converter.SfenSyokihaichiToSyurui(moji, out sengo, out syurui);

                        // Candidates are pieces still in the komabukuro whose kind is the
                        // unpromoted form of syurui. The break below moves only the first one, and
                        // if none are left the square stays empty but suji still advances.
                        var komas = taikyoku.Kifu.Kyokumen.Btns_ByOkibaSyurui(
                                Okiba.KOMABUKURO,
                                Converter.SyuruiToFunariCase(syurui));
                        Console.WriteLine("　　　　komas.Count=" + komas.Count);
                        // 駒
                        foreach (var koma in komas)
                        {
                            // The original suji and dan are set to the INITIALIZED constants
                            // rather than the piece's previous square, and the piece's old kind is
                            // kept as the 成り元 kind.
                            koma.Masu = new Process(
                                    sengo, //先後
                                    Okiba.SHOGIBAN, //置場
                                    koma.Masu.Okiba, //元の置き場
                                    suji, //行
                                    dan, //段
                                    Process.INITIALIZED_SUJI, //元の行
                                    Process.INITIALIZED_DAN, //元の段
                                    syurui, //駒種類
                                    koma.Masu.Syurui //成り元 駒種類
                                    );
                            Actions_Koma.RefreshKomaLocation(koma, taikyoku);
                            break;
                        }

                        suji--;
                    }
                }
            }

            Console.WriteLine("strSengo=" + strSengo);
            // Only "w" gives GOTE; "b", the only other value the regex allows, gives SENTE.
            if ("w" == strSengo)
            {
                taikyoku.SetSengo(Sengo.GOTE);
            }
            else
            {
                taikyoku.SetSengo(Sengo.SENTE);
            }

            int total;
            // Hand groups that were absent are empty strings, so TryParse fails and that kind is
            // skipped; sente's hand is filled before gote's, in the regex's kind order.
            if (int.TryParse(mK, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.OH, total, taikyoku);
            }
            Console.WriteLine("mK=" + mK);

            if (int.TryParse(mR, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.HISYA, total, taikyoku);
            }
            Console.WriteLine("mR=" + mR);

            if (int.TryParse(mB, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.KAKU, total, taikyoku);
            }
            Console.WriteLine("mB=" + mB);

            if (int.TryParse(mG, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.KIN, total, taikyoku);
            }
            Console.WriteLine("mG=" + mG);

            if (int.TryParse(mS, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.GIN, total, taikyoku);
            }
            Console.WriteLine("mS=" + mS);

            if (int.TryParse(mN, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.KEI, total, taikyoku);
            }
            Console.WriteLine("mN=" + mN);

            if (int.TryParse(mL, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.KYO, total, taikyoku);
            }
            Console.WriteLine("mL=" + mL);

            if (int.TryParse(mP, out total))
            {
                Mochigoma(Sengo.SENTE, Okiba.SENTE_KOMADAI, KomaSyurui.FU, total, taikyoku);
            }
            Console.WriteLine("mP=" + mP);

            if (int.TryParse(mk, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.OH, total, taikyoku);
            }
            Console.WriteLine("mk=" + mk);

            if (int.TryParse(mr, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.HISYA, total, taikyoku);
            }
            Console.WriteLine("mr=" + mr);

            if (int.TryParse(mb, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.KAKU, total, taikyoku);
            }
            Console.WriteLine("mb=" + mb);

            if (int.TryParse(mg, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.KIN, total, taikyoku);
            }
            Console.WriteLine("mg=" + mg);

            if (int.TryParse(ms, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.GIN, total, taikyoku);
            }
            Console.WriteLine("ms=" + ms);

            if (int.TryParse(mn, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.KEI, total, taikyoku);
            }
            Console.WriteLine("mn=" + mn);

            if (int.TryParse(ml, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.KYO, total, taikyoku);
            }
            Console.WriteLine("ml=" + ml);

            if (int.TryParse(mp, out total))
            {
                Mochigoma(Sengo.GOTE, Okiba.GOTE_KOMADAI, KomaSyurui.FU, total, taikyoku);
            }
            Console.WriteLine("mp=" + mp);

            Console.WriteLine("teme=" + teme);
        }

        private static void Mochigoma(Sengo mSengo, Okiba mOkiba, KomaSyurui mSyurui, int total, Taikyoku taikyoku)
        {
            // Pieces are taken from the komabukuro by the exact kind given, in the order the list
            // returns them.
            var list = taikyoku.Kifu.Kyokumen.Btns_ByOkibaSyurui(
                    Okiba.KOMABUKURO,
                    mSyurui);
            var i = 0;
            foreach (var koma in list)
            {
                // The komadai slot is requested inside the loop, after the previous piece has
                // already been moved and refreshed.
                Process space = Actions_Koma.GetKomadaiSpace(mOkiba, taikyoku);

                // 駒
                koma.Masu = new Process(
                        mSengo, //先後
                        mOkiba, //置場
                        koma.Masu.Okiba, //元の置き場
                        space.Suji, //行
                        space.Dan, //段
                        koma.Masu.Suji, //元の行
                        koma.Masu.Dan, //元の段
                        mSyurui, //駒種類
                        koma.Masu.Syurui //成り元 駒種類
                        );
                Actions_Koma.RefreshKomaLocation(koma, taikyoku);

                i += 1;
                // Counts the pieces moved and stops at total. Example: total 2 with three pawns in
                // the bag moves two and leaves one.
                if (total <= i)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true if any piece in kyokumen.Items has the given side and kind and stands on a
        /// square that one of srcAll matches via MatchMasu. The break leaves only the inner loop,
        /// so the scan continues over the rest of srcAll and found ends as the match for the last
        /// matching square.
        /// </summary>
        private static bool Hit(Sengo sengo, KomaSyurui syurui, List<Process> srcAll, Kyokumen kyokumen, out Button_Koma found)
        {
            found = null;
            var hit = false;
            foreach (var src in srcAll)
            {
                // 駒
                foreach (var koma in kyokumen.Items)
                {
                    if (sengo == koma.Masu.Sengo
                            && syurui == koma.Masu.Syurui
                            && src.MatchMasu(koma.Masu)
                       )
                    {
                        hit = true;
                        found = koma;
                        break;
                    }
                }
            }
            return hit;
        }
    }
}
