/*
 * Turns one Japanese kifu move such as "▲７六歩" into a Process. TranslateFugotextToProcess matches
 * the start of the line with a regex, removes the matched text into restText and passes the nine
 * captured groups to TranslateArgsToProcess, together with baseKifu's Kyokumen and the Taikyoku.
 * TranslateArgsToProcess converts the strings into enums and sets the destination square, taking
 * the previous move's square when 同 is written. It then finds the moving piece: for each piece
 * type it gathers candidate origin Processes from KomanoKidou generators, filtered by agaruHiku
 * and migiHidari, and Hit searches the board for a matching piece. If no board piece is found, it
 * looks for a piece in hand or falls back to drop coordinates, then builds the final Process.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// Abstract with only static members, so it only groups the translation methods and is never
    /// instantiated.
    /// </summary>
    public abstract class Translator_FugotextToProcess
    {
        /// <summary>
        /// 棋譜にある指し手1行を
        /// もう一つの棋譜の状態を遷移させる動力に変換
        /// </summary>
        /// <param name="text">棋譜にある指し手1行</param>
        /// <param name="restText">マッチした部分を取り除いた残りの文字列</param>
        /// <param name="process">変換された動力</param>
        /// <returns>マッチしたか</returns>
        public static bool TranslateFugotextToProcess(
            string text,
            out string restText,
            out Process process,
            Kifu baseKifu,
            Taikyoku taikyoku
            )
        {
            // Values for the no-match path: process stays null, the result is false and restText
            // is the whole input, trimmed before returning.
            process = null;
            bool rt = false;
            restText = text;

            // https://msdn.microsoft.com/ja-jp/library/25f9cd30.aspx
            // .NET Framework の正規表現における文法要素

            // https://msdn.microsoft.com/ja-jp/library/20bw873z.aspx
            // 正規表現の言語要素

            // 【補足】
            // "\s"には全角空白を含まないため、"[\s\u3000]"で代用
            //
            // ^\s*
            // ([▲△]?)
            // ([123456789１２３４５６７８９])([123456789１２３４５６７８９一二三四五六七八九])?
            // (同)?
            // [\s\u3000]*
            // (歩|香|桂|銀|金|飛|角|王|玉|と|成香|成桂|成銀|竜|龍|馬)
            // (右|左|直)?
            // (寄|引|上)?
            // (成|不成)?
            // (打?)
            Regex re = new Regex(
                @"^\s*([▲△]?)" +      // (1
                @"(?:([123456789１２３４５６７８９])" +// (2
                  @"([123456789１２３４５６７８９一二三四五六七八九]))?" +// (3
                @"(同)?" +// (4
                @"[\s\u3000]*" + //　全角空白に対応するためにこうした
                @"(歩|香|桂|銀|金|飛|角|王|玉|と|成香|成桂|成銀|竜|龍|馬)" +// (5
                @"(右|左|直)?" +// (6
                @"(寄|引|上)?" +// (7
                @"(成|不成)?" +// (8
                @"(打?)" +// (9
                @""
                , RegexOptions.Singleline);

            // The pattern is anchored with ^ and has no Multiline option, so there is at most one
            // match and it starts at index 0. For "▲７六歩 △３四歩", groups 1 to 9 are "▲", "７", "六",
            // "", "歩", "", "", "", "".
            MatchCollection matches = re.Matches(text);

            // 一番最初の１件（マッチは連結して複数になります）
            foreach (Match match in matches)
            {
                if (0 >= match.Groups.Count)
                {
                    break;
                }

                rt = true;
                // Cuts the matched span out of the input. In the example above this leaves "
                // △３四歩", which the final Trim turns into "△３四歩" for the next call.
                restText =
                    text.Substring(0, match.Index) +
                    text.Substring(match.Index + match.Length, text.Length - (match.Index + match.Length));

                // Groups that did not take part in the match arrive as empty strings. The
                // file/rank pair is one such group when only 同 is written. The board passed on is
                // baseKifu.Kyokumen, so the origin search runs on that kifu's position, while
                // taikyoku is used only to resolve 同.
                TranslateArgsToProcess(
                    match.Groups[1].Value,
                    match.Groups[2].Value,
                    match.Groups[3].Value,
                    match.Groups[4].Value,
                    match.Groups[5].Value,
                    match.Groups[6].Value,
                    match.Groups[7].Value,
                    match.Groups[8].Value,
                    match.Groups[9].Value,
                    out process,
                    baseKifu.Kyokumen,
                    taikyoku
                    );

                break;
            }

            // Runs on both paths, so an unmatched line comes back trimmed with rt still false.
            restText = restText.Trim();
            return rt;
        }

        /// <param name="process">変換された動力</param>
        /// <param name="kyokumen">盤にある駒だけを対象とする代わりに持ち駒を打つ動作を登録する</param>
        /// <param name="taikyoku">同とある場合に参照する</param>
        public static void TranslateArgsToProcess(
            string strSengo,
            string strSuji,
            string strDan,
            string strDou,
            string strSrcSyurui,
            string strMigiHidari,
            string strAgaruHiku,
            string strNariFunari,
            string strDaHyoji,
            out Process process,
            Kyokumen kyokumen,
            Taikyoku taikyoku
            )
        {
            // Builds the move in three stages. It first decodes the captured strings, then locates
            // the moving piece (on the board through Hit, or in the mover's komadai for 打), and
            // finally picks the origin coordinates and the resulting piece type.
            MigiHidari migiHidari = Converter.StrToMigiHidari(strMigiHidari);
            AgaruHiku agaruHiku = Converter.StrToAgaruHiku(strAgaruHiku);
            NariFunari nariFunari = Converter.StrToNariFunari(strNariFunari);
            DaHyoji daHyoji = Converter.StrToDaHyoji(strDaHyoji);
            KomaSyurui src_syurui = Converter.MojiToSyurui(strSrcSyurui);

            Sengo sengo = Converter.SengoToEnum(strSengo);

            int suji;
            int dan;
            // With 同, the destination comes from taikyoku's previous move and groups 2 and 3 are
            // ignored. Otherwise both the file character and the rank character go through
            // SujiToInt, so the rank kanji in "７六" is read by the same converter as the digit.
            if ("同" == strDou)
            {
                suji = taikyoku.IttemaeSuji;
                dan = taikyoku.IttemaeDan;
            }
            else
            {
                suji = Converter.SujiToInt(strSuji);
                dan = Converter.SujiToInt(strDan);
            }

            // okiba starts as the board and switches to the mover's komadai when 打 is written.
            // GOTE selects GOTE_KOMADAI and any other side selects SENTE_KOMADAI.
            Okiba okiba = Okiba.SHOGIBAN;
            if (DaHyoji.Visible == daHyoji)
            {
                if (Sengo.GOTE == sengo)
                {
                    okiba = Okiba.GOTE_KOMADAI;
                }
                else
                {
                    okiba = Okiba.SENTE_KOMADAI;
                }
            }

            // process_plan holds the side, the destination and the moving type, with the
            // ITTEMAE_KYOKUMEN constants as its From square. Each KomanoKidou generator below
            // derives its list of candidate origin Processes from it.
            Process process_plan = new Process(
                    sengo,//Sengo
                    Okiba.SHOGIBAN,//OkibaFrom,
                    okiba,//OkibaTo,
                    suji,//To.Suji,
                    dan,//To.Dan,
                    Process.ITTEMAE_KYOKUMEN_SUJI,//From.Suji,
                    Process.ITTEMAE_KYOKUMEN_DAN,//From.Dan,
                    src_syurui,//MoveSyurui,
                    KomaSyurui.UNKNOWN//TargetSyurui
                    );

            // あとで値が入る
            Button_Koma src = null;

            // 「持ち駒を打つ」の可能性をこの場に残しておく
            bool bKomaWoUtu = false;

            // With 打, no board search runs and src stays null, which sends control to the komadai
            // lookup further down. Without it, the switch chooses generators by piece type.
            if (DaHyoji.Visible == daHyoji)
            {
                // 駒台から打つ場合は盤上の駒の検出は不要
                bKomaWoUtu = true;
            }
            else
            {
                // Each case starts with its generators enabled and lets agaruHiku and migiHidari
                // switch some of them off. It then collects the remaining candidates into one list
                // and asks Hit for a matching piece. A type with no case, or a case where Hit
                // finds nothing, leaves src null.
                switch (src_syurui)
                {
                    case KomaSyurui.FU:
                        {
                            bool do_SrcE_Oh = true;

                            List<Process> srcAll_Fu = new List<Process>();

                            // A pawn uses only the SrcE_Oh generator and ignores both qualifiers.
                            if (do_SrcE_Oh) { srcAll_Fu.AddRange(KomanoKidou.SrcE_Oh(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Fu, kyokumen, out src))
                            {
                                // On success, src holds the found button, and its square becomes
                                // the From position later. okiba stays SHOGIBAN.
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.HISYA:
                        {
                            bool do_SrcA_Hisya = true;
                            bool do_SrcC_Hisya = true;
                            bool do_SrcE_Hisya = true;
                            bool do_SrcG_Hisya = true;

                            // Example: Hiku leaves only SrcA_Hisya enabled, and Yoru leaves
                            // SrcC_Hisya and SrcG_Hisya.
                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcA_Hisya = false;
                                    do_SrcE_Hisya = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    do_SrcA_Hisya = false;
                                    do_SrcC_Hisya = false;
                                    do_SrcG_Hisya = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcC_Hisya = false;
                                    do_SrcE_Hisya = false;
                                    do_SrcG_Hisya = false;
                                    break;
                            }

                            // migiHidari narrows the set further. Hiku combined with Migi disables
                            // all four rook generators, leaving an empty list.
                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcA_Hisya = false;
                                    do_SrcE_Hisya = false;
                                    do_SrcG_Hisya = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcA_Hisya = false;
                                    do_SrcC_Hisya = false;
                                    do_SrcE_Hisya = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcA_Hisya = false;
                                    do_SrcC_Hisya = false;
                                    do_SrcG_Hisya = false;
                                    break;
                            }

                            // An empty list makes Hit return false with src null, and the move
                            // then takes the drop path below.
                            List<Process> srcAll_Hisya = new List<Process>();

                            if (do_SrcA_Hisya) { srcAll_Hisya.AddRange(KomanoKidou.SrcA_Hisya(sengo, process_plan)); }
                            if (do_SrcC_Hisya) { srcAll_Hisya.AddRange(KomanoKidou.SrcC_Hisya(sengo, process_plan)); }
                            if (do_SrcE_Hisya) { srcAll_Hisya.AddRange(KomanoKidou.SrcE_Hisya(sengo, process_plan)); }
                            if (do_SrcG_Hisya) { srcAll_Hisya.AddRange(KomanoKidou.SrcG_Hisya(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Hisya, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.KAKU:
                        {
                            bool do_SrcB_Kaku = true;
                            bool do_SrcD_Kaku = true;
                            bool do_SrcF_Kaku = true;
                            bool do_SrcH_Kaku = true;

                            // Yoru disables every bishop generator, so a bishop move with that
                            // qualifier never finds a board piece.
                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcB_Kaku = false;
                                    do_SrcD_Kaku = false;
                                    do_SrcF_Kaku = false;
                                    do_SrcH_Kaku = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    do_SrcB_Kaku = false;
                                    do_SrcH_Kaku = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcD_Kaku = false;
                                    do_SrcF_Kaku = false;
                                    break;
                            }

                            // Example: Agaru with Migi disables SrcB_Kaku and SrcH_Kaku, then
                            // SrcF_Kaku, leaving only SrcD_Kaku.
                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcF_Kaku = false;
                                    do_SrcH_Kaku = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcB_Kaku = false;
                                    do_SrcD_Kaku = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcD_Kaku = false;
                                    do_SrcF_Kaku = false;
                                    break;
                            }

                            List<Process> srcAll_Kaku = new List<Process>();

                            if (do_SrcB_Kaku) { srcAll_Kaku.AddRange(KomanoKidou.SrcB_Kaku(sengo, process_plan)); }
                            if (do_SrcD_Kaku) { srcAll_Kaku.AddRange(KomanoKidou.SrcD_Kaku(sengo, process_plan)); }
                            if (do_SrcF_Kaku) { srcAll_Kaku.AddRange(KomanoKidou.SrcF_Kaku(sengo, process_plan)); }
                            if (do_SrcH_Kaku) { srcAll_Kaku.AddRange(KomanoKidou.SrcH_Kaku(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Kaku, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.KYO:
                        {
                            bool do_SrcE_Kyo = true;

                            List<Process> srcAll_Kyo = new List<Process>();

                            // The lance reuses the rook generator SrcE_Hisya and ignores both
                            // qualifiers.
                            if (do_SrcE_Kyo) { srcAll_Kyo.AddRange(KomanoKidou.SrcE_Hisya(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Kyo, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.KEI:
                        {
                            bool do_SrcI_Kei = true;
                            bool do_SrcJ_Kei = true;

                            // Yoru and Hiku each disable both knight generators. Agaru changes
                            // nothing.
                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcI_Kei = false;
                                    do_SrcJ_Kei = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcI_Kei = false;
                                    do_SrcJ_Kei = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    break;
                            }

                            // Migi keeps only SrcI_Kei, Hidari keeps only SrcJ_Kei, and Sugu keeps
                            // neither.
                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcJ_Kei = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcI_Kei = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcI_Kei = false;
                                    do_SrcJ_Kei = false;
                                    break;
                            }

                            List<Process> srcAll_Kei = new List<Process>();

                            if (do_SrcI_Kei) { srcAll_Kei.AddRange(KomanoKidou.SrcI_Kei(sengo, process_plan)); }
                            if (do_SrcJ_Kei) { srcAll_Kei.AddRange(KomanoKidou.SrcJ_Kei(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Kei, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.GIN:
                        {
                            // A silver uses five of the king's generators: B, D, E, F and H.
                            bool do_SrcB_Oh = true;
                            bool do_SrcD_Oh = true;
                            bool do_SrcE_Oh = true;
                            bool do_SrcF_Oh = true;
                            bool do_SrcH_Oh = true;

                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcB_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcH_Oh = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    do_SrcB_Oh = false;
                                    do_SrcH_Oh = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcD_Oh = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Oh = false;
                                    break;
                            }

                            // Example: Agaru removes B and H, and Migi then removes E, F and H,
                            // leaving only SrcD_Oh. Yoru removes all five.
                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcE_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcH_Oh = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcB_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Oh = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcB_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcH_Oh = false;
                                    break;
                            }

                            List<Process> srcAll_Gin = new List<Process>();

                            if (do_SrcB_Oh) { srcAll_Gin.AddRange(KomanoKidou.SrcB_Oh(sengo, process_plan)); }
                            if (do_SrcD_Oh) { srcAll_Gin.AddRange(KomanoKidou.SrcD_Oh(sengo, process_plan)); }
                            if (do_SrcE_Oh) { srcAll_Gin.AddRange(KomanoKidou.SrcE_Oh(sengo, process_plan)); }
                            if (do_SrcF_Oh) { srcAll_Gin.AddRange(KomanoKidou.SrcF_Oh(sengo, process_plan)); }
                            if (do_SrcH_Oh) { srcAll_Gin.AddRange(KomanoKidou.SrcH_Oh(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Gin, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    // Gold and the four promoted minor pieces share the same six king generators,
                    // so the type passed to Hit is what tells them apart.
                    case KomaSyurui.KIN:
                    case KomaSyurui.TOKIN:
                    case KomaSyurui.NARIKYO:
                    case KomaSyurui.NARIKEI:
                    case KomaSyurui.NARIGIN:
                        {
                            bool do_SrcA_Oh = true;
                            bool do_SrcC_Oh = true;
                            bool do_SrcD_Oh = true;
                            bool do_SrcE_Oh = true;
                            bool do_SrcF_Oh = true;
                            bool do_SrcG_Oh = true;

                            // Example: Hiku leaves only SrcA_Oh, and adding Migi leaves no
                            // generator at all.
                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcA_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Oh = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    do_SrcA_Oh = false;
                                    do_SrcC_Oh = false;
                                    do_SrcG_Oh = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcC_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcG_Oh = false;
                                    break;
                            }

                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcA_Oh = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcG_Oh = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcA_Oh = false;
                                    do_SrcC_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Oh = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcA_Oh = false;
                                    do_SrcC_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcG_Oh = false;
                                    break;
                            }

                            List<Process> srcAll_Kin = new List<Process>();

                            if (do_SrcA_Oh) { srcAll_Kin.AddRange(KomanoKidou.SrcA_Oh(sengo, process_plan)); }
                            if (do_SrcC_Oh) { srcAll_Kin.AddRange(KomanoKidou.SrcC_Oh(sengo, process_plan)); }
                            if (do_SrcD_Oh) { srcAll_Kin.AddRange(KomanoKidou.SrcD_Oh(sengo, process_plan)); }
                            if (do_SrcE_Oh) { srcAll_Kin.AddRange(KomanoKidou.SrcE_Oh(sengo, process_plan)); }
                            if (do_SrcF_Oh) { srcAll_Kin.AddRange(KomanoKidou.SrcF_Oh(sengo, process_plan)); }
                            if (do_SrcG_Oh) { srcAll_Kin.AddRange(KomanoKidou.SrcG_Oh(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Kin, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.OH:
                        {
                            // The king enables all eight generators and ignores both qualifiers.
                            bool do_SrcA_Oh = true;
                            bool do_SrcB_Oh = true;
                            bool do_SrcC_Oh = true;
                            bool do_SrcD_Oh = true;
                            bool do_SrcE_Oh = true;
                            bool do_SrcF_Oh = true;
                            bool do_SrcG_Oh = true;
                            bool do_SrcH_Oh = true;

                            List<Process> srcAll_Oh = new List<Process>();

                            if (do_SrcA_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcA_Oh(sengo, process_plan)); }
                            if (do_SrcB_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcB_Oh(sengo, process_plan)); }
                            if (do_SrcC_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcC_Oh(sengo, process_plan)); }
                            if (do_SrcD_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcD_Oh(sengo, process_plan)); }
                            if (do_SrcE_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcE_Oh(sengo, process_plan)); }
                            if (do_SrcF_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcF_Oh(sengo, process_plan)); }
                            if (do_SrcG_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcG_Oh(sengo, process_plan)); }
                            if (do_SrcH_Oh) { srcAll_Oh.AddRange(KomanoKidou.SrcH_Oh(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Oh, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.RYU:
                        {
                            // The dragon combines the four rook generators with the king's B, D, F
                            // and H generators.
                            bool do_SrcA_Hisya = true;
                            bool do_SrcB_Oh = true;
                            bool do_SrcC_Hisya = true;
                            bool do_SrcD_Oh = true;
                            bool do_SrcE_Hisya = true;
                            bool do_SrcF_Oh = true;
                            bool do_SrcG_Hisya = true;
                            bool do_SrcH_Oh = true;

                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcA_Hisya = false;
                                    do_SrcB_Oh = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Hisya = false;
                                    do_SrcF_Oh = false;
                                    do_SrcH_Oh = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    do_SrcA_Hisya = false;
                                    do_SrcB_Oh = false;
                                    do_SrcC_Hisya = false;
                                    do_SrcG_Hisya = false;
                                    do_SrcH_Oh = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcC_Hisya = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Hisya = false;
                                    do_SrcF_Oh = false;
                                    do_SrcG_Hisya = false;
                                    break;
                            }

                            // Example: Sugu alone leaves only SrcE_Hisya, and Yoru alone leaves
                            // SrcC_Hisya and SrcG_Hisya.
                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcA_Hisya = false;
                                    do_SrcE_Hisya = false;
                                    do_SrcF_Oh = false;
                                    do_SrcG_Hisya = false;
                                    do_SrcH_Oh = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcA_Hisya = false;
                                    do_SrcB_Oh = false;
                                    do_SrcC_Hisya = false;
                                    do_SrcD_Oh = false;
                                    do_SrcE_Hisya = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcA_Hisya = false;
                                    do_SrcB_Oh = false;
                                    do_SrcC_Hisya = false;
                                    do_SrcD_Oh = false;
                                    do_SrcF_Oh = false;
                                    do_SrcG_Hisya = false;
                                    do_SrcH_Oh = false;
                                    break;
                            }

                            List<Process> srcAll_Ryu = new List<Process>();

                            if (do_SrcA_Hisya) { srcAll_Ryu.AddRange(KomanoKidou.SrcA_Hisya(sengo, process_plan)); }
                            if (do_SrcB_Oh) { srcAll_Ryu.AddRange(KomanoKidou.SrcB_Oh(sengo, process_plan)); }
                            if (do_SrcC_Hisya) { srcAll_Ryu.AddRange(KomanoKidou.SrcC_Hisya(sengo, process_plan)); }
                            if (do_SrcD_Oh) { srcAll_Ryu.AddRange(KomanoKidou.SrcD_Oh(sengo, process_plan)); }
                            if (do_SrcE_Hisya) { srcAll_Ryu.AddRange(KomanoKidou.SrcE_Hisya(sengo, process_plan)); }
                            if (do_SrcF_Oh) { srcAll_Ryu.AddRange(KomanoKidou.SrcF_Oh(sengo, process_plan)); }
                            if (do_SrcG_Hisya) { srcAll_Ryu.AddRange(KomanoKidou.SrcG_Hisya(sengo, process_plan)); }
                            if (do_SrcH_Oh) { srcAll_Ryu.AddRange(KomanoKidou.SrcH_Oh(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Ryu, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                    case KomaSyurui.UMA:
                        {
                            // The horse combines the four bishop generators with the king's A, C,
                            // E and G generators.
                            bool do_SrcA_Oh = true;
                            bool do_SrcB_Kaku = true;
                            bool do_SrcC_Oh = true;
                            bool do_SrcD_Kaku = true;
                            bool do_SrcE_Oh = true;
                            bool do_SrcF_Kaku = true;
                            bool do_SrcG_Oh = true;
                            bool do_SrcH_Kaku = true;

                            switch (agaruHiku)
                            {
                                case AgaruHiku.Yoru:
                                    do_SrcA_Oh = false;
                                    do_SrcB_Kaku = false;
                                    do_SrcD_Kaku = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Kaku = false;
                                    do_SrcH_Kaku = false;
                                    break;
                                case AgaruHiku.Agaru:
                                    do_SrcA_Oh = false;
                                    do_SrcB_Kaku = false;
                                    do_SrcC_Oh = false;
                                    do_SrcG_Oh = false;
                                    do_SrcH_Kaku = false;
                                    break;
                                case AgaruHiku.Hiku:
                                    do_SrcC_Oh = false;
                                    do_SrcD_Kaku = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Kaku = false;
                                    do_SrcG_Oh = false;
                                    break;
                            }

                            // Example: Sugu alone leaves only SrcE_Oh, and Hiku alone leaves
                            // SrcA_Oh, SrcB_Kaku and SrcH_Kaku.
                            switch (migiHidari)
                            {
                                case MigiHidari.Migi:
                                    do_SrcA_Oh = false;
                                    do_SrcE_Oh = false;
                                    do_SrcF_Kaku = false;
                                    do_SrcG_Oh = false;
                                    do_SrcH_Kaku = false;
                                    break;
                                case MigiHidari.Hidari:
                                    do_SrcA_Oh = false;
                                    do_SrcB_Kaku = false;
                                    do_SrcC_Oh = false;
                                    do_SrcD_Kaku = false;
                                    do_SrcE_Oh = false;
                                    break;
                                case MigiHidari.Sugu:
                                    do_SrcA_Oh = false;
                                    do_SrcB_Kaku = false;
                                    do_SrcC_Oh = false;
                                    do_SrcD_Kaku = false;
                                    do_SrcF_Kaku = false;
                                    do_SrcG_Oh = false;
                                    do_SrcH_Kaku = false;
                                    break;
                            }

                            List<Process> srcAll_Uma = new List<Process>();

                            if (do_SrcA_Oh) { srcAll_Uma.AddRange(KomanoKidou.SrcA_Oh(sengo, process_plan)); }
                            if (do_SrcB_Kaku) { srcAll_Uma.AddRange(KomanoKidou.SrcB_Kaku(sengo, process_plan)); }
                            if (do_SrcC_Oh) { srcAll_Uma.AddRange(KomanoKidou.SrcC_Oh(sengo, process_plan)); }
                            if (do_SrcD_Kaku) { srcAll_Uma.AddRange(KomanoKidou.SrcD_Kaku(sengo, process_plan)); }
                            if (do_SrcE_Oh) { srcAll_Uma.AddRange(KomanoKidou.SrcE_Oh(sengo, process_plan)); }
                            if (do_SrcF_Kaku) { srcAll_Uma.AddRange(KomanoKidou.SrcF_Kaku(sengo, process_plan)); }
                            if (do_SrcG_Oh) { srcAll_Uma.AddRange(KomanoKidou.SrcG_Oh(sengo, process_plan)); }
                            if (do_SrcH_Kaku) { srcAll_Uma.AddRange(KomanoKidou.SrcH_Kaku(sengo, process_plan)); }

                            // 駒の移動で指定された盤上の駒が見つかるか
                            if (Hit(sengo, src_syurui, srcAll_Uma, kyokumen, out src))
                            {
                                okiba = Okiba.SHOGIBAN;
                            }
                        }
                        break;
                }
            }

            // src is still null here either after 打 or after a board search that found nothing.
            // Only the 打 path looks into the komadai.
            if (null == src)
            {
                if (bKomaWoUtu)
                {
                    // okiba already names the mover's komadai at this point, so this lists that
                    // side's pieces of the written type in hand.
                    List<Button_Koma> btns = kyokumen.Btns_ByOkibaSengoSyurui(okiba, sengo, src_syurui);

                    if (0 < btns.Count)
                    {
                        switch (sengo)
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

                        // The first listed piece is used. With an empty list, src stays null and
                        // the move falls to the drop coordinates below.
                        src = btns[0];
                    }
                }
            }

            // 以下は動かす目的なので、from(移動元)が盤上か駒台上かは関係なく「何マス」からかエラー値を設定
            int src_suji;
            int src_dan;
            // A found piece, on the board or in the komadai, supplies its own square as the
            // origin. Otherwise okiba becomes the mover's komadai and the origin becomes
            // DA_SUJI/DA_DAN. This branch also catches a move without 打 whose board piece Hit
            // could not find.
            if (null != src)
            {
                src_suji = src.Masu.Suji;
                src_dan = src.Masu.Dan;
            }
            else
            {
                switch (sengo)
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

                src_suji = Process.DA_SUJI;
                src_dan = Process.DA_DAN;
            }

            KomaSyurui dst_syurui;
            // Only Nari promotes: the moving type becomes SyuruiToNariCase(src_syurui), while the
            // target type keeps the written type. Any other NariFunari value keeps the type as
            // written.
            if (NariFunari.Nari == nariFunari)
            {
                dst_syurui = Converter.SyuruiToNariCase(src_syurui);
            }
            else
            {
                dst_syurui = src_syurui;
            }

            // OkibaFrom is always SHOGIBAN and the resolved okiba goes into the OkibaTo slot. For
            // a drop or an unresolved move, that slot names the mover's komadai.
            process = new Process(
                    sengo,// Sengo
                    Okiba.SHOGIBAN,//OkibaFrom,
                    okiba,//OkibaTo,
                    suji,//To.Suji,
                    dan,//To.Dan,
                    src_suji,//From.Suji,
                    src_dan,//From.Dan,
                    dst_syurui,//MoveSyurui,
                    src_syurui//TargetSyurui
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
            // Tries candidates in list order and, for each one, scans every button in
            // kyokumen.Items.
            bool rt = false;

            found = null;

            foreach (Process move in srcAll)
            {
                foreach (Button_Koma btn in kyokumen.Items)
                {
                    // A piece qualifies only if it belongs to sengo, is exactly syurui and is on
                    // the board. A NARIGIN does not match GIN.
                    if (
                        // 先後
                        sengo == btn.Masu.Sengo
                        // 駒の種類
                        && syurui == btn.Masu.Syurui
                        // 盤上以外に存在する駒には移動指定出来ないものとする
                        && Okiba.SHOGIBAN == btn.Masu.Okiba
                        // 検出した利きのマス番地と動かそうとしている駒の存在場所は一致しているか
                        && move.MatchMasu(btn.Masu)
                        )
                    {
                        rt = true;
                        found = btn;
                        // break leaves only the inner loop. When several candidates match, found
                        // ends as the button for the last matching candidate, and rt is true if
                        // any candidate matched.
                        break;
                    }
                }
            }

            return rt;
        }
    }
}
