/*
 * Resolves one move notation, already split into string fields, into a MasuBango that names the
 * destination square, where the moving piece comes from and its type. TranslateTextToProcess turns
 * the fields into enums and takes the destination from the text, or from gameState when 同 was
 * parsed. For a board move it builds candidate source squares per piece type, narrows them by the
 * 右/左/直 and 寄/引/上 modifiers, and lets Hit find a matching piece of the mover's side in komas. For
 * a drop it skips that search and takes the first matching piece from the mover's komadai. Nothing
 * is kept between calls: komas and gameState are only read.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// Convert text into kifu.
    /// </summary>
    public abstract class Translator_TextToProcess
    {
        /// <summary>
        /// Finds a piece on komas.Kyokumen whose side and type equal sengo and syurui and whose
        /// square matches one of the candidates in srcAll. Returns true and sets found when any
        /// candidate matches; an empty srcAll gives false and a null found.
        /// </summary>
        private static bool Hit(
              Sengo sengo
            , KomaSyurui syurui
            , List<MasuBango> srcAll
            , KomaCollection komas
            , out Button_Koma found
        )
        {
            bool ret = false;
            // found must be assigned before any return, so it starts as null and keeps that value
            // when nothing matches.
            found = null;
            // Candidates are tried in list order and the outer loop is never left early, so when
            // two candidate squares each hold a matching piece, found ends as the piece for the
            // later square in srcAll.
            foreach(MasuBango bg in srcAll)
            {
                // Every piece in the position is compared against the current candidate square, so
                // the cost is the number of candidates times the number of pieces.
                foreach(Button_Koma koma in komas.Kyokumen.Items)
                {
                    // All three tests must pass: same side, same type as parsed, and MatchMasu
                    // agreeing that the piece stands on candidate bg.
                    if(      sengo == koma.Masu.Sengo
                          && syurui == koma.Masu.Syurui
                          && bg.MatchMasu(koma.Masu)
                    )
                    {
                        ret = true;
                        found = koma;
                        // Leaves only the inner loop, ending the scan for this candidate at its
                        // first matching piece.
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds the move for one parsed line: each str argument is a raw regex group, empty when
        /// that part was absent. srcSyurui gets the parsed piece type and process gets the full
        /// move. When no source piece can be found, process still gets built, with
        /// MasuBango.DA_SUJI and MasuBango.DA_DAN as its source coordinates.
        /// </summary>
        public static void TranslateTextToProcess(
              string          strSengo          // Sente or Gote
            , string          strSuji           // Parsed number of suji  (1-9)
            , string          strDan            // Parsed number of dan   (1-9,i-ix)
            , string          strDou            // Flag of the same place
            , string          strSrcSyurui      // Fu, Kin, Gin, ...
            , string          strMigiHidari     // right or left
            , string          strAgaruHiku      // forward or back
            , string          strNariFunari     // to be promoted flag
            , string          strDaHyoji        // to be appeared on the board
            , out KomaSyurui  srcSyurui         // Fu, Kin, Gin, ...
            , out MasuBango   process
            , KomaCollection  komas
            , Kifu            baseKifu
            , GameState       gameState
        )
        {
            // Modifiers are turned into enums first, because every later switch tests the enum
            // values and not the text. How an empty string converts is left to Converter.
            MigiHidari   migiHidari = Converter.StrToMigiHidari(strMigiHidari);
            AgaruHiku    agaruHiku  = Converter.StrToAgaruHiku(strAgaruHiku);
            NariFunari   nariFunari = Converter.StrToNariFunari(strNariFunari);
            DaHyoji      daHyoji    = Converter.StrToDaHyoji(strDaHyoji);
            // Ido sakikoma
            srcSyurui = Converter.MojiToSyurui(strSrcSyurui);
            // dstSengo is the side that moves; it selects the komadai for drops, the side filter
            // in Hit and the KomanoKidou candidate sets.
            Sengo dstSengo = Converter.SengoToEnum(strSengo);
            // suji and dan always hold the destination square, never the source square.
            int suji;
            int dan;
            // With 同 the destination is the square of the previous move kept in gameState, and any
            // digits parsed in strSuji and strDan are ignored.
            if("同" == strDou)
            {
                suji = gameState.IttemaeSuji;
                dan  = gameState.IttemaeDan;
            }
            else
            {
                // Both the suji and the dan text go through the same SujiToInt converter.
                suji = Converter.SujiToInt(strSuji);
                dan  = Converter.SujiToInt(strDan);
            }
            // okiba records where the moving piece is taken from: the board by default, or the
            // mover's komadai for a drop.
            Okiba okiba = Okiba.SHOGIBAN;
            // A drop of the GOTE side takes the piece from GOTE_KOMADAI; any other side value,
            // SENTE included, gets SENTE_KOMADAI here.
            if(DaHyoji.yes == daHyoji)
            {
                if(Sengo.GOTE == dstSengo)
                {
                    okiba = Okiba.GOTE_KOMADAI;
                }
                else
                {
                    okiba = Okiba.SENTE_KOMADAI;
                }
            }
            // dst carries only what is known so far: the side, the destination and the parsed
            // type. Its source coordinates are MasuBango.ITTEMAE_KYOKUMEN_SUJI and
            // ITTEMAE_KYOKUMEN_DAN, and its last type is UNKNOWN. The KomanoKidou calls use it to
            // build candidate source squares.
            MasuBango dst = new MasuBango(dstSengo, Okiba.SHOGIBAN, okiba, suji, dan, MasuBango.ITTEMAE_KYOKUMEN_SUJI, MasuBango.ITTEMAE_KYOKUMEN_DAN, srcSyurui, KomaSyurui.UNKNOWN);
            // src stays null until either the board search or the komadai lookup finds a piece. A
            // null src later selects the DA coordinates.
            Button_Koma src = null;
            // When the information of a computer's book's source does not have a berth number, it asks with 0-0.
            bool is00 = false;
            // ido-moto
            if(DaHyoji.yes == daHyoji)
            {
                // A drop skips the board search; is00 routes it to the komadai lookup after the
                // switch.
                is00 = true;
            }
            else
            {
                // Each case collects candidate source squares for one piece type and calls Hit
                // once. A type with no case, such as UNKNOWN from an unrecognised character,
                // leaves src null.
                switch(srcSyurui)
                {
                    case KomaSyurui.FU: // Fu
                    {
                        // Fu has no modifiers to apply, so its single candidate set is always
                        // used.
                        bool src_fu1 = true;            // ❘
                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_fu1)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Oh(dstSengo, dst));
                        }
                        // In every case below, okiba is still SHOGIBAN at this point, because only
                        // a drop changes it, and drops never reach this switch. The assignment
                        // keeps it SHOGIBAN.
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.HISYA: // Hisya
                    {
                        // ==========
                        bool src_hisya1_u      = true;
                        // Each flag enables one KomanoKidou candidate set; the two switches below
                        // only ever clear flags, so a set is used only when neither modifier rules
                        // it out.
                        bool src_hisya2_ue     = true;
                        bool src_hisya3_nana_m = true;
                        bool src_hisya1_d      = true;
                        // Traced: 寄 leaves SrcC and SrcG, 上 leaves SrcE only, and 引 leaves SrcA
                        // only. Any other value leaves all four sets enabled.
                        switch(agaruHiku)
                        {
                            case AgaruHiku.Yoru: // hold
                                src_hisya1_u = false;
                                src_hisya3_nana_m = false;
                                break;

                            case AgaruHiku.Agaru: // rise
                                src_hisya1_u = false;
                                src_hisya2_ue = false;
                                src_hisya1_d = false;
                                break;

                            case AgaruHiku.Hiku: // lowering
                                src_hisya2_ue = false;
                                src_hisya3_nana_m = false;
                                src_hisya1_d = false;
                                break;
                        }
                        // Traced: 右 leaves SrcC, 左 leaves SrcG and 直 leaves SrcE. Combined with
                        // the vertical switch, e.g. 上 together with 右 clears all four, so src_all
                        // is empty and Hit returns false.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi:
                                src_hisya1_u = false;
                                src_hisya3_nana_m = false;
                                src_hisya1_d = false;
                                break;

                            case MigiHidari.Hidari:
                                src_hisya1_u = false;
                                src_hisya2_ue = false;
                                src_hisya3_nana_m = false;
                                break;

                            case MigiHidari.Sugu:
                                src_hisya1_u = false;
                                src_hisya2_ue = false;
                                src_hisya1_d = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        // The sets are appended in a fixed A, C, E, G order; if two of them hold a
                        // matching piece, Hit keeps the one from the later set.
                        if(src_hisya1_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcA_Hisya(dstSengo, dst));
                        }
                        if(src_hisya2_ue)
                        {
                            src_all.AddRange(KomanoKidou.SrcC_Hisya(dstSengo, dst));
                        }
                        if(src_hisya3_nana_m)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Hisya(dstSengo, dst));
                        }
                        if(src_hisya1_d)
                        {
                            src_all.AddRange(KomanoKidou.SrcG_Hisya(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.KAKU: // Kaku
                    {
                        // ==========
                        bool src_kaku1_ue_h   = true;
                        // Same scheme as Hisya, with the SrcB, SrcD, SrcF and SrcH Kaku sets.
                        bool src_kaku2_ue_s   = true;
                        bool src_kaku3_nana_m = true;
                        bool src_kaku1_sh_y   = true;
                        // Traced: 寄 clears all four sets, 上 leaves SrcD and SrcF, and 引 leaves
                        // SrcB and SrcH.
                        switch(agaruHiku)
                        {
                            case AgaruHiku.Yoru: // 寄る
                                src_kaku1_ue_h = false;
                                src_kaku2_ue_s = false;
                                src_kaku3_nana_m = false;
                                src_kaku1_sh_y = false;
                                break;
                            case AgaruHiku.Agaru: // rise
                                src_kaku1_ue_h = false;
                                src_kaku1_sh_y = false;
                                break;
                            case AgaruHiku.Hiku: // lowering
                                src_kaku2_ue_s = false;
                                src_kaku3_nana_m = false;
                                break;
                        }
                        // Traced: 右 leaves SrcB and SrcD, 左 leaves SrcF and SrcH, and 直 leaves
                        // SrcB and SrcH. Example: 上 with 右 leaves SrcD_Kaku alone.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi: // right
                                src_kaku3_nana_m = false;
                                src_kaku1_sh_y = false;
                                break;
                            case MigiHidari.Hidari: // left
                                src_kaku1_ue_h = false;
                                src_kaku2_ue_s = false;
                                break;
                            case MigiHidari.Sugu: // straight
                                src_kaku2_ue_s = false;
                                src_kaku3_nana_m = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_kaku1_ue_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcB_Kaku(dstSengo, dst));
                        }
                        if(src_kaku2_ue_s)
                        {
                            src_all.AddRange(KomanoKidou.SrcD_Kaku(dstSengo, dst));
                        }
                        if(src_kaku3_nana_m)
                        {
                            src_all.AddRange(KomanoKidou.SrcF_Kaku(dstSengo, dst));
                        }
                        if(src_kaku1_sh_y)
                        {
                            src_all.AddRange(KomanoKidou.SrcH_Kaku(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.KYO: // Kyo
                    {
                        // Kyo ignores every modifier and always searches the SrcE_Hisya set.
                        bool src_kyo1m = true;
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_kyo1m)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Hisya(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.KEI: // Kei
                    {
                        // Only the two Kei sets, SrcI and SrcJ, are candidates.
                        bool src_kei_sh = true; // ▲
                        bool src_kei_ue = true; // 　▲
                        // 寄 and 引 clear both Kei sets, so such a line never finds a source. 上
                        // clears nothing.
                        switch(agaruHiku)
                        {
                            case AgaruHiku.Yoru:
                                src_kei_sh = false;
                                src_kei_ue = false;
                                break;
                            case AgaruHiku.Hiku:
                                src_kei_sh = false;
                                src_kei_ue = false;
                                break;
                            case AgaruHiku.Agaru: // rise
                                break;
                        }
                        // 右 keeps only SrcI and 左 keeps only SrcJ. 直 clears both, giving an empty
                        // candidate list.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi:
                                src_kei_ue = false;
                                break;
                            case MigiHidari.Hidari:
                                src_kei_sh = false;
                                break;
                            case MigiHidari.Sugu:
                                src_kei_sh = false;
                                src_kei_ue = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_kei_sh)
                        {
                            src_all.AddRange(KomanoKidou.SrcI_Kei(dstSengo, dst));
                        }
                        if(src_kei_ue)
                        {
                            src_all.AddRange(KomanoKidou.SrcJ_Kei(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.GIN: // Gin
                    {
                        // ==========
                        bool src_gin_u  = true;
                        // Five Gin candidate sets, all taken from the Oh family: SrcB, SrcD, SrcE,
                        // SrcF and SrcH.
                        bool src_gin_m  = true;
                        bool src_gin_sa = true;
                        bool src_gin_sh = true;
                        bool src_gin_s  = true;
                        // Traced: 寄 clears all five, 上 leaves SrcD, SrcE and SrcF, and 引 leaves
                        // SrcB and SrcH.
                        switch(agaruHiku)
                        {
                            case AgaruHiku.Yoru:
                                src_gin_u = false;
                                src_gin_m = false;
                                src_gin_sa = false;
                                src_gin_sh = false;
                                src_gin_s = false;
                                break;
                            case AgaruHiku.Agaru: // rise
                                src_gin_u = false;
                                src_gin_s = false;
                                break;
                            case AgaruHiku.Hiku:
                                src_gin_m = false;
                                src_gin_sa = false;
                                src_gin_sh = false;
                                break;
                        }
                        // Traced: 右 leaves SrcB and SrcD, 左 leaves SrcF and SrcH, and 直 leaves
                        // SrcE alone. Example: 上 with 右 leaves only SrcD_Oh, a single set searched
                        // by Hit.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi:
                                src_gin_sa = false;
                                src_gin_sh = false;
                                src_gin_s = false;
                                break;
                            case MigiHidari.Hidari:
                                src_gin_u = false;
                                src_gin_m = false;
                                src_gin_sa = false;
                                break;
                            case MigiHidari.Sugu:
                                src_gin_u = false;
                                src_gin_m = false;
                                src_gin_sh = false;
                                src_gin_s = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_gin_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcB_Oh(dstSengo, dst));
                        }
                        if(src_gin_m)
                        {
                            src_all.AddRange(KomanoKidou.SrcD_Oh(dstSengo, dst));
                        }
                        if(src_gin_sa)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Oh(dstSengo, dst));
                        }
                        if(src_gin_sh)
                        {
                            src_all.AddRange(KomanoKidou.SrcF_Oh(dstSengo, dst));
                        }
                        if(src_gin_s)
                        {
                            src_all.AddRange(KomanoKidou.SrcH_Oh(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    // Kin and the four promoted types listed with it share one candidate scheme.
                    // Hit still compares against the parsed type, so a Tokin line only finds a
                    // TOKIN piece.
                    case KomaSyurui.KIN: // Kin
                    case KomaSyurui.TOKIN: // To
                    case KomaSyurui.NARIKYO: // Narikyo
                    case KomaSyurui.NARIKEI: // Narikei
                    case KomaSyurui.NARIGIN: // Narigin
                    {
                        // ==========
                        bool src_kin_sh  = true;
                        // Six Oh-family sets apply here: SrcA, SrcC, SrcD, SrcE, SrcF and SrcG.
                        bool src_kin_m   = true;
                        bool src_kin_u   = true;
                        bool src_kin_srh = true;
                        bool src_kin_sl  = true;
                        bool src_kin_sr  = true;

                        // ==========
                        switch(agaruHiku)
                        {
                            // Traced: 寄 leaves SrcC and SrcG, 上 leaves SrcD, SrcE and SrcF, and 引
                            // leaves SrcA alone.
                            case AgaruHiku.Yoru:
                                src_kin_sh = false;
                                src_kin_u = false;
                                src_kin_srh = false;
                                src_kin_sl = false;
                                break;
                            case AgaruHiku.Agaru:
                                src_kin_sh = false;
                                src_kin_m = false;
                                src_kin_sr = false;
                                break;
                            case AgaruHiku.Hiku:
                                src_kin_m = false;
                                src_kin_u = false;
                                src_kin_srh = false;
                                src_kin_sl = false;
                                src_kin_sr = false;
                                break;
                        }
                        // Traced: 右 leaves SrcC and SrcD, 左 leaves SrcF and SrcG, and 直 leaves
                        // SrcE alone. Example: 上 with 左 leaves only SrcF_Oh.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi:
                                src_kin_sh = false;
                                src_kin_srh = false;
                                src_kin_sl = false;
                                src_kin_sr = false;
                                break;
                            case MigiHidari.Hidari:
                                src_kin_sh = false;
                                src_kin_m = false;
                                src_kin_u = false;
                                src_kin_srh = false;
                                break;
                            case MigiHidari.Sugu:
                                src_kin_sh = false;
                                src_kin_m = false;
                                src_kin_u = false;
                                src_kin_sl = false;
                                src_kin_sr = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_kin_sh)
                        {
                            src_all.AddRange(KomanoKidou.SrcA_Oh(dstSengo, dst));
                        }
                        if(src_kin_m)
                        {
                            src_all.AddRange(KomanoKidou.SrcC_Oh(dstSengo, dst));
                        }
                        if(src_kin_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcD_Oh(dstSengo, dst));
                        }
                        if(src_kin_srh)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Oh(dstSengo, dst));
                        }
                        if(src_kin_sl)
                        {
                            src_all.AddRange(KomanoKidou.SrcF_Oh(dstSengo, dst));
                        }
                        if(src_kin_sr)
                        {
                            src_all.AddRange(KomanoKidou.SrcG_Oh(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.OH: // Oh
                    {
                        // ==========
                        bool src_oh_sh  = true;
                        // Oh applies no modifier; all eight Oh sets, SrcA through SrcH, are always
                        // searched.
                        bool src_oh_m   = true;
                        bool src_oh_u   = true;
                        bool src_oh_sa  = true;
                        bool src_oh_hi  = true;
                        bool src_oh_usa = true;
                        bool src_oh_m2  = true;
                        bool src_oh_s   = true;

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_oh_sh)
                        {
                            src_all.AddRange(KomanoKidou.SrcA_Oh(dstSengo, dst));
                        }
                        if(src_oh_m)
                        {
                            src_all.AddRange(KomanoKidou.SrcB_Oh(dstSengo, dst));
                        }
                        if(src_oh_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcC_Oh(dstSengo, dst));
                        }
                        if(src_oh_sa)
                        {
                            src_all.AddRange(KomanoKidou.SrcD_Oh(dstSengo, dst));
                        }
                        if(src_oh_hi)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Oh(dstSengo, dst));
                        }
                        if(src_oh_usa)
                        {
                            src_all.AddRange(KomanoKidou.SrcF_Oh(dstSengo, dst));
                        }
                        if(src_oh_m2)
                        {
                            src_all.AddRange(KomanoKidou.SrcG_Oh(dstSengo, dst));
                        }
                        if(src_oh_s)
                        {
                            src_all.AddRange(KomanoKidou.SrcH_Oh(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.RYU: // Ryu
                    {
                        // ==========
                        bool src_ryu_sh    = true;
                        // Ryu mixes Hisya sets (SrcA, SrcC, SrcE, SrcG) with Oh sets (SrcB, SrcD,
                        // SrcF, SrcH), one per flag.
                        bool src_ryu_ue_h  = true;
                        bool src_ryu_ue_u  = true;
                        bool src_ryu_sh_s  = true;
                        bool src_ryu_sh_h  = true;
                        bool src_ryu_s     = true;
                        bool src_ryu_usa_h = true;
                        bool src_ryu_usa_u = true;
                        // Traced: 寄 leaves SrcC_Hisya and SrcG_Hisya, 上 leaves SrcD_Oh, SrcE_Hisya
                        // and SrcF_Oh, and 引 leaves SrcA_Hisya, SrcB_Oh and SrcH_Oh.
                        switch(agaruHiku)
                        {
                            case AgaruHiku.Yoru: // 寄る
                                src_ryu_sh = false;
                                src_ryu_ue_h = false;
                                src_ryu_sh_s = false;
                                src_ryu_sh_h = false;
                                src_ryu_s = false;
                                src_ryu_usa_u = false;
                                break;

                            case AgaruHiku.Agaru: // rise
                                src_ryu_sh = false;
                                src_ryu_ue_h = false;
                                src_ryu_ue_u = false;
                                src_ryu_usa_h = false;
                                src_ryu_usa_u = false;
                                break;

                            case AgaruHiku.Hiku: // lowering
                                src_ryu_ue_u = false;
                                src_ryu_sh_s = false;
                                src_ryu_sh_h = false;
                                src_ryu_s = false;
                                src_ryu_usa_h = false;
                                break;
                        }
                        // Traced: 右 leaves SrcB_Oh, SrcC_Hisya and SrcD_Oh, 左 leaves SrcF_Oh,
                        // SrcG_Hisya and SrcH_Oh, and 直 leaves SrcE_Hisya alone. Example: 引 with 右
                        // leaves only SrcB_Oh.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi:
                                src_ryu_sh = false;
                                src_ryu_sh_h = false;
                                src_ryu_s = false;
                                src_ryu_usa_h = false;
                                src_ryu_usa_u = false;
                                break;
                            case MigiHidari.Hidari:
                                src_ryu_sh = false;
                                src_ryu_ue_h = false;
                                src_ryu_ue_u = false;
                                src_ryu_sh_s = false;
                                src_ryu_sh_h = false;
                                break;
                            case MigiHidari.Sugu:
                                src_ryu_sh = false;
                                src_ryu_ue_h = false;
                                src_ryu_ue_u = false;
                                src_ryu_sh_s = false;
                                src_ryu_s = false;
                                src_ryu_usa_h = false;
                                src_ryu_usa_u = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_ryu_sh)
                        {
                            src_all.AddRange(KomanoKidou.SrcA_Hisya(dstSengo, dst));
                        }
                        if(src_ryu_ue_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcB_Oh(dstSengo, dst));
                        }
                        if(src_ryu_ue_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcC_Hisya(dstSengo, dst));
                        }
                        if(src_ryu_sh_s)
                        {
                            src_all.AddRange(KomanoKidou.SrcD_Oh(dstSengo, dst));
                        }
                        if(src_ryu_sh_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Hisya(dstSengo, dst));
                        }
                        if(src_ryu_s)
                        {
                            src_all.AddRange(KomanoKidou.SrcF_Oh(dstSengo, dst));
                        }
                        if(src_ryu_usa_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcG_Hisya(dstSengo, dst));
                        }
                        if(src_ryu_usa_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcH_Oh(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                    case KomaSyurui.UMA: // Uma
                    {
                        // ==========
                        bool src_uma_usa_u = true;  // ／▲
                        // Uma alternates Oh sets (SrcA, SrcC, SrcE, SrcG) with Kaku sets (SrcB,
                        // SrcD, SrcF, SrcH), one per flag.
                        bool src_uma_usa_h = true;  // ▲＼
                        bool src_uma_sh_s = true;   // 　▲／
                        bool src_uma_sh_h = true;   // 　▲＼
                        bool src_uma_ue_u = true;   // ／▲
                        bool src_uma_ue_h = true;   // ＼▲
                        bool src_uma_sh_u = true;   // ▲／
                        bool src_uma_sh_hu = true;  // ▲＼

                        // Traced: 寄 leaves SrcC_Oh and SrcG_Oh, 上 leaves SrcD_Kaku, SrcE_Oh and
                        // SrcF_Kaku, and 引 leaves SrcA_Oh, SrcB_Kaku and SrcH_Kaku.
                        switch(agaruHiku)
                        {
                            case AgaruHiku.Yoru: // 寄る
                                src_uma_usa_u = false;
                                src_uma_usa_h = false;
                                src_uma_sh_h = false;
                                src_uma_ue_u = false;
                                src_uma_ue_h = false;
                                src_uma_sh_hu = false;
                                break;
                            case AgaruHiku.Agaru: // rise
                                src_uma_usa_u = false;
                                src_uma_usa_h = false;
                                src_uma_sh_s = false;
                                src_uma_sh_u = false;
                                src_uma_sh_hu = false;
                                break;
                            case AgaruHiku.Hiku: // lowering
                                src_uma_sh_s = false;
                                src_uma_sh_h = false;
                                src_uma_ue_u = false;
                                src_uma_ue_h = false;
                                src_uma_sh_u = false;
                                break;
                        }
                        // Traced: 右 leaves SrcB_Kaku, SrcC_Oh and SrcD_Kaku, 左 leaves SrcF_Kaku,
                        // SrcG_Oh and SrcH_Kaku, and 直 leaves SrcE_Oh alone. Example: 上 with 左
                        // leaves only SrcF_Kaku.
                        switch(migiHidari)
                        {
                            case MigiHidari.Migi:
                                src_uma_usa_u = false;
                                src_uma_ue_u = false;
                                src_uma_ue_h = false;
                                src_uma_sh_u = false;
                                src_uma_sh_hu = false;
                                break;
                            case MigiHidari.Hidari:
                                src_uma_usa_u = false;
                                src_uma_usa_h = false;
                                src_uma_sh_s = false;
                                src_uma_sh_h = false;
                                src_uma_ue_u = false;
                                break;
                            case MigiHidari.Sugu:
                                src_uma_usa_u = false;
                                src_uma_usa_h = false;
                                src_uma_sh_s = false;
                                src_uma_sh_h = false;
                                src_uma_ue_h = false;
                                src_uma_sh_u = false;
                                src_uma_sh_hu = false;
                                break;
                        }

                        // ==========
                        List<MasuBango> src_all = new List<MasuBango>();
                        if(src_uma_usa_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcA_Oh(dstSengo, dst));
                        }
                        if(src_uma_usa_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcB_Kaku(dstSengo, dst));
                        }
                        if(src_uma_sh_s)
                        {
                            src_all.AddRange(KomanoKidou.SrcC_Oh(dstSengo, dst));
                        }
                        if(src_uma_sh_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcD_Kaku(dstSengo, dst));
                        }
                        if(src_uma_ue_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcE_Oh(dstSengo, dst));
                        }
                        if(src_uma_ue_h)
                        {
                            src_all.AddRange(KomanoKidou.SrcF_Kaku(dstSengo, dst));
                        }
                        if(src_uma_sh_u)
                        {
                            src_all.AddRange(KomanoKidou.SrcG_Oh(dstSengo, dst));
                        }
                        if(src_uma_sh_hu)
                        {
                            src_all.AddRange(KomanoKidou.SrcH_Kaku(dstSengo, dst));
                        }
                        if(Hit(dstSengo, srcSyurui, src_all, komas, out src))
                        {
                            okiba = Okiba.SHOGIBAN;
                            break;
                        }
                        break;
                    }
                }
            }
            // The komadai lookup runs only for drops that have no source yet; a board move with no
            // hit keeps a null src and okiba SHOGIBAN.
            if(null == src)
            {
                if(is00)
                {
                    // okiba here is still the komadai chosen from dstSengo, so the search covers
                    // only pieces in the mover's hand of the parsed type.
                    List<Button_Koma> found = komas.FindKomaByOkibaSengoSyurui(okiba, dstSengo, srcSyurui);
                    if(0 < found.Count)
                    {
                        // okiba is chosen again from the side. For GOTE and SENTE the result is
                        // the same komadai as before; any other side value, which earlier fell to
                        // SENTE_KOMADAI, becomes ERROR here.
                        switch(dstSengo)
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
                        // Any in-hand piece of that type will do, so the first one in the returned
                        // list is taken.
                        src = found[0];
                    }
                }
            }
            int masu_suji;
            int masu_dan;
            // The source coordinates are copied from the found piece's Masu; for a piece in hand
            // they are whatever that Masu holds.
            if(null != src)
            {
                masu_suji = src.Masu.Suji;
                masu_dan  = src.Masu.Dan;
            }
            else
            {
                // No source was found, either because no candidate held a matching piece or
                // because the mover had none in hand, so the DA coordinates are used instead.
                masu_suji = MasuBango.DA_SUJI;
                masu_dan  = MasuBango.DA_DAN;
            }
            KomaSyurui srcSyuruiReal;
            // When 成 was parsed, the type passed next to last is the promoted form from
            // SyuruiToNariCase; otherwise it equals the parsed type. 不成 and an empty flag both
            // leave it unchanged, as far as StrToNariFunari does not map them to yes.
            if(NariFunari.yes == nariFunari)
            {
                srcSyuruiReal = Converter.SyuruiToNariCase(srcSyurui);
            }
            else
            {
                srcSyuruiReal = srcSyurui;
            }
            // The result keeps the destination from suji and dan and the source place in okiba.
            // The source coordinates come from the found piece or the DA values. The type after
            // any promotion comes before the type as parsed, while dst passed the parsed type and
            // UNKNOWN in those two slots.
            process = new MasuBango(dstSengo, Okiba.SHOGIBAN, okiba, suji, dan, masu_suji, masu_dan, srcSyuruiReal, srcSyurui);
        }

    }
}
