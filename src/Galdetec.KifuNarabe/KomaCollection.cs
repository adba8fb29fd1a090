/*
 * Holds one Kyokumen whose Items are the Button_Koma pieces and answers queries over them. Pieces
 * can be found by placement (Okiba), side (Sengo) and kind (KomaSyurui), by their Moved and
 * Selected flags, and, above all, by which piece of a side can go to a given destination square.
 * FindKomaByDestination answers that last question by dispatching on the kind to one Lookup
 * method. Each Lookup narrows the board pieces with FindKomaByOkibaSengoSyurui, then tests
 * coordinate offsets from the destination, filtered further by the MigiHidari and AgaruHiku
 * qualifiers. When no board piece qualifies, the search falls back to the moving side's komadai.
 * The Find and Lookup methods assign no piece fields; only the two ClearAll methods write, and
 * they reset flags on every piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.KifuNarabe
{
    /// <summary>
    /// コマそのものが入っている場所。
    /// 实际、可动の駒はこちらのコレクションにいます。
    /// </summary>
    [Serializable]
    public class KomaCollection
    {
        /// <summary>
        /// The single Kyokumen behind every query. It is assigned only in the constructor and has
        /// no setter, so a collection keeps the same board for its whole life. Because the class is
        /// marked Serializable, this field is serialized along with it, and runtime serialization
        /// requires Kyokumen to be serializable too.
        /// </summary>
        private Kyokumen kyokumen;

        /// <summary>
        /// Exposes the Kyokumen without a setter; every Find, Lookup and ClearAll method below
        /// reads Items through this property rather than the field.
        /// </summary>
        public Kyokumen Kyokumen
        {
            get { return kyokumen; }
        }

        /// <summary>
        /// Each collection creates its own Kyokumen here, and this is the only place the field is
        /// set.
        /// </summary>
        public KomaCollection()
        {
            kyokumen = new Kyokumen();
        }

        /*------*/
        /*Reader*/
        /*------*/

        /// <summary>
        /// 置き場に置いてあるコマを検索
        /// </summary>
        /// <param name="okiba">置き場</param>
        /// <returns>コマ</returns>
        public List<Button_Koma> FindKomaByOkiba(Okiba okiba)
        {
            // Linear scan over every piece. The result is a new list in Items order, and it is
            // empty rather than null when nothing sits in that Okiba.
            List<Button_Koma> output = new List<Button_Koma>();

            foreach (Button_Koma koma in Kyokumen.Items)
            {
                // Exact equality on the piece's current Okiba. A piece whose Masu.Okiba is
                // SENTE_KOMADAI or GOTE_KOMADAI is therefore not returned for Okiba.SHOGIBAN.
                if (okiba == koma.Masu.Okiba) output.Add(koma);
            }

            return output;
        }


        /// <summary>
        /// Narrows in three passes: placement over all Items, then side, then exact kind. Each pass
        /// keeps the order, so the result lists matching pieces in Items order. Every Lookup method
        /// calls this with Okiba.SHOGIBAN, so candidates are always board pieces only. An empty
        /// list at any stage simply yields an empty result.
        /// </summary>
        public List<Button_Koma> FindKomaByOkibaSengoSyurui(Okiba okiba, Sengo sengo, KomaSyurui syurui)
        {
            List<Button_Koma> list1 = FindKomaByOkiba(okiba);
            List<Button_Koma> list2 = FindKomaBySengo(sengo, list1);
            List<Button_Koma> list3 = FindKomaBySyurui(syurui, list2);

            return list3;
        }


        /// <summary>
        /// Filters a list handed in rather than Items, so it can be chained after another filter. A
        /// new list is built, and list1 itself is left unchanged.
        /// </summary>
        public List<Button_Koma> FindKomaBySengo(Sengo sengo, List<Button_Koma> list1)
        {
            List<Button_Koma> list2 = new List<Button_Koma>();

            foreach (Button_Koma koma in list1)
            {
                if (sengo == koma.Masu.Sengo) list2.Add(koma);
            }

            return list2;
        }


        /// <summary>
        /// Matches the kind exactly with ==. This differs from FindKomaBySyuruiIgnoreCase, which
        /// first reduces both kinds through the converter, so here every KomaSyurui value is found
        /// only by itself.
        /// </summary>
        public List<Button_Koma> FindKomaBySyurui(KomaSyurui syurui, List<Button_Koma> list1)
        {
            List<Button_Koma> list2 = new List<Button_Koma>();

            foreach (Button_Koma koma in list1)
            {
                if (syurui == koma.Masu.Syurui) list2.Add(koma);
            }

            return list2;
        }


        /// <summary>
        /// Combines the Okiba and kind tests in one pass. Unlike FindKomaByOkibaSengoSyurui it does
        /// not filter by side, so pieces of both sides in that Okiba are returned, in Items order.
        /// </summary>
        public List<Button_Koma> FindKomaBySyuruiAll(Okiba okiba, KomaSyurui syurui)
        {
            List<Button_Koma> output = new List<Button_Koma>();

            foreach (Button_Koma koma in Kyokumen.Items)
            {
                if (koma.Masu.Okiba == okiba && koma.Masu.Syurui == syurui)
                {
                    output.Add(koma);
                }
            }

            return output;
        }

        /// <summary>
        /// 指定した種類の駒を、成り・不成を区別せずに見つけます。
        /// </summary>
        /// <param name="okiba">置き場</param>
        /// <param name="syurui">駒の種類</param>
        /// <returns>コマ</returns>
        public Button_Koma FindKomaBySyuruiIgnoreCase(Okiba okiba, KomaSyurui syurui)
        {
            // Stays null when no piece in the given Okiba reduces to the same kind.
            Button_Koma output = null;

            //成った駒は不成の種類として比較します。
            KomaSyurui fCase = Converter.SyuruiToFunariCase(syurui);


            foreach (Button_Koma koma in Kyokumen.Items)
            {
                // Both sides of the comparison are reduced first: the request by
                // Converter.SyuruiToFunariCase and each piece by its Masu.ToFunariCase. Two kinds
                // that reduce to the same value therefore match each other.
                if (koma.Masu.Okiba == okiba && koma.Masu.ToFunariCase() == fCase)
                {
                    output = koma;
                    // The first match in Items order wins; later pieces are never examined.
                    break;
                }
            }

            return output;
        }


        /// <summary>
        /// 最近動いた駒。
        /// </summary>
        public Button_Koma FindMovedKoma()
        {
            // There is no break, so if several pieces have Moved set, the last one in Items order
            // is returned. The result is null when no piece is flagged.
            Button_Koma output = null;
            foreach (Button_Koma koma in Kyokumen.Items)
            {
                if (koma.Moved) output = koma;
            }
            return output;
        }

        /// <summary>
        /// Classifies exactly two board pieces of one side and kind into the four out parameters by
        /// their coordinates. LookupRyu and LookupUma use it to pick a piece from the MigiHidari
        /// and AgaruHiku qualifiers, passing RYU or UMA as syurui. The labels are mirrored for
        /// GOTE, so the same coordinate comparison names the opposite piece for the two sides.
        /// </summary>
        public void FindRyu(Sengo sengo, KomaSyurui syurui, out Button_Koma migiRyu, out Button_Koma hidariRyu, out Button_Koma agaruRyu, out Button_Koma hikuRyu)
        {
            // All four outs start null. Any pair left unassigned below stays null, and the callers
            // test for null before using a result.
            migiRyu = null;
            hidariRyu = null;
            agaruRyu = null;
            hikuRyu = null;

            List<Button_Koma> list = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, syurui);
            // Only a pair can be told apart. With zero, one, or three or more matching pieces the
            // method returns with every out still null.
            if (2 != list.Count) return;

            //横方向の判定
            if (list[0].Masu.Suji < list[1].Masu.Suji)
            {
                //相手から
                if (Sengo.GOTE == sengo)
                {
                    // For GOTE the piece with the smaller Suji becomes hidari and the larger
                    // becomes migi.
                    migiRyu = list[1];
                    hidariRyu = list[0];
                }
                else
                {
                    // Example for SENTE: list[0] at Suji 2 and list[1] at Suji 8. Since 2 < 8,
                    // migiRyu is the Suji-2 piece and hidariRyu the Suji-8 piece; for GOTE the
                    // same pair gives the reverse.
                    migiRyu = list[0];
                    hidariRyu = list[1];
                }
            }
            else if (list[0].Masu.Suji > list[1].Masu.Suji)
            {
                //相手から
                if (Sengo.GOTE == sengo)
                {
                    // Reached when list[0] has the larger Suji, and the assignments mirror the
                    // branch above. When both Suji are equal neither branch runs, so migiRyu and
                    // hidariRyu both stay null.
                    hidariRyu = list[1];
                    migiRyu = list[0];
                }
                else
                {
                    hidariRyu = list[0];
                    migiRyu = list[1];
                }
            }

            //縦方向の判定
            if (list[0].Masu.Dan < list[1].Masu.Dan)
            {
                //相手から
                if (Sengo.GOTE == sengo)
                {
                    // For GOTE the piece with the smaller Dan becomes agaru and the larger becomes
                    // hiku.
                    hikuRyu = list[1];
                    agaruRyu = list[0];
                }
                else
                {
                    // Example for SENTE: list[0] at Dan 3 and list[1] at Dan 7. Since 3 < 7,
                    // hikuRyu is the Dan-3 piece and agaruRyu the Dan-7 piece; for GOTE the roles
                    // swap.
                    hikuRyu = list[0];
                    agaruRyu = list[1];
                }
            }
            else if (list[0].Masu.Dan > list[1].Masu.Dan)
            {
                //相手から
                if (Sengo.GOTE == sengo)
                {
                    // Reached when list[0] has the larger Dan. Equal Dan leaves agaruRyu and
                    // hikuRyu null, so a pair on one Dan can only be told apart horizontally, and
                    // a pair on one Suji only vertically.
                    agaruRyu = list[1];
                    hikuRyu = list[0];
                }
                else
                {
                    agaruRyu = list[0];
                    hikuRyu = list[1];
                }
            }

        }
        /// <summary>
        /// 選択している駒があれば返す
        /// </summary>
        public Button_Koma FindSelectedKoma()
        {
            // Like FindMovedKoma there is no break, so with several pieces selected the last in
            // Items order is returned. The result is null when none is selected.
            Button_Koma output = null;
            foreach (Button_Koma koma in Kyokumen.Items)
            {
                if (koma.Selected) output = koma;
            }
            return output;
        }

        /// <summary>
        /// Finds the FU standing one Dan behind the destination on the same Suji: Dan ms.Dan - 1
        /// for GOTE and ms.Dan + 1 for SENTE. Example: SENTE with destination Suji 7 Dan 6 matches
        /// a FU at Suji 7 Dan 7. A Sengo value other than GOTE or SENTE enters neither branch and
        /// returns null.
        /// </summary>
        public Button_Koma LookupFu(Sengo sengo, MasuBango ms)
        {
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.FU);

            if (Sengo.GOTE == sengo)
            {
                foreach (Button_Koma koma in l)
                {
                    if (ms.Suji == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
            }
            else if (Sengo.SENTE == sengo)
            {
                foreach (Button_Koma koma in l)
                {
                    // The SENTE test looks at the larger Dan, the mirror of the GOTE test above;
                    // only one square is checked, so at most one FU can fit.
                    if (ms.Suji == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
            }
            return output;
        }

        /*----*/
        /*----*/
        /*----*/
        /* 駒 */
        /*----*/
        /*----*/
        /*----*/

        /*--------*/
        /* 香車 */
        public Button_Koma LookupKyo(Sengo sengo, MasuBango ms)
        {
            // Same-Suji search like LookupFu, but any distance from 1 to 8 Dan behind the
            // destination qualifies. The test uses coordinates alone, and the squares between the
            // KYO and the destination are not consulted. Example: SENTE to Suji 1 Dan 3 matches a
            // KYO at Suji 1 Dan 9, since 3 + 6 = 9.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.KYO);

            if (Sengo.GOTE == sengo)
            {
                foreach (Button_Koma k in l)
                {
                    // For GOTE the KYO must have a smaller Dan than the destination, from ms.Dan -
                    // 1 down to ms.Dan - 8; the SENTE branch below requires a larger Dan instead.
                    if ((ms.Suji == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 2 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 3 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 4 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 5 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 6 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 7 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan - 8 == k.Masu.Dan))
                    {
                        output = k;
                        break;
                    }
                }
            }
            else if (Sengo.SENTE == sengo)
            {
                foreach (Button_Koma k in l)
                {
                    if ((ms.Suji == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 2 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 3 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 4 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 5 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 6 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 7 == k.Masu.Dan) ||
                        (ms.Suji == k.Masu.Suji && ms.Dan + 8 == k.Masu.Dan))
                    {
                        // The first KYO in list order that lines up is returned, and the loop
                        // stops there.
                        output = k;
                        break;
                    }
                }
            }
            return output;
        }

        /*--------*/
        /* 桂馬 */
        public Button_Koma LookupKei(Sengo sengo, MasuBango ms, MigiHidari migiHidari)
        {
            // Finds a KEI two Dan behind the destination and one Suji to either side. parL and
            // parR select which side is tested. Their meaning depends on the side, because each
            // branch below pairs them with different Suji offsets.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.KEI);

            bool parL = false;
            bool parR = false;
            // Migi enables parL and Hidari enables parR. Both, and any value without its own case
            // here such as Sugu, enables both.
            switch (migiHidari)
            {
                case MigiHidari.Migi: parL = true; break;
                case MigiHidari.Hidari: parR = true; break;
                case MigiHidari.Both:
                default:
                    parL = parR = true;
                    break;
            }

            if (Sengo.GOTE == sengo)
            {
                foreach (Button_Koma k in l)
                {
                    // For GOTE, parL tests the KEI at Suji + 1 and parR at Suji - 1, both at Dan -
                    // 2. Example: GOTE to Suji 5 Dan 5 with Migi tests only Suji 6 Dan 3.
                    if (parL && ms.Suji + 1 == k.Masu.Suji && ms.Dan - 2 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                    else if (parR && ms.Suji - 1 == k.Masu.Suji && ms.Dan - 2 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
            }
            else if (Sengo.SENTE == sengo)
            {
                foreach (Button_Koma k in l)
                {
                    // For SENTE the pairing flips: parR tests Suji + 1 and parL tests Suji - 1,
                    // both at Dan + 2. So Migi takes the KEI with the smaller Suji for SENTE and
                    // the larger for GOTE, the same orientation FindRyu uses. Example: SENTE to
                    // Suji 3 Dan 3 with Migi tests only Suji 2 Dan 5.
                    if (parR && ms.Suji + 1 == k.Masu.Suji && ms.Dan + 2 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                    else if (parL && ms.Suji - 1 == k.Masu.Suji && ms.Dan + 2 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
            }
            return output;
        }

        /*--------*/
        /* 銀将 */
        public Button_Koma LookupGin(Sengo sengo, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Finds a GIN on one of five squares around the destination: straight behind (par1) or
            // one of four diagonals. The flags depend only on the arguments but are recomputed for
            // every candidate. Every Suji and Dan offset is negated between the GOTE and SENTE
            // tests, so each flag keeps the same direction relative to the side.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.GIN);

            foreach (Button_Koma k in l)
            {

                bool par0;
                bool par1;
                bool par2;
                bool par4;
                bool par6;

                par0 = false;
                par1 = false;
                par2 = false;
                par4 = false;
                par6 = false;


                // Migi enables par0 and par4, Hidari enables par2 and par6, and Sugu enables only
                // par1. Both and any other value enable all five.
                switch (migiHidari)
                {
                    case MigiHidari.Migi:
                        par0 = true;

                        par4 = true;
                        break;
                    case MigiHidari.Hidari:
                        par2 = true;

                        par6 = true;
                        break;
                    case MigiHidari.Sugu:
                        par1 = true;
                        break;
                    case MigiHidari.Both:
                    default:
                        par0 = true;

                        par4 = true;
                        par1 = true;

                        par2 = true;

                        par6 = true;

                        break;
                }

                // Agaru then removes par0 and par6, and Hiku removes par4, par2 and par1. Yoru has
                // no case here and leaves the flags as set. Example: SENTE to Suji 5 Dan 5 with
                // Migi and Agaru keeps only par4, so only a GIN at Suji 4 Dan 6 matches.
                switch (agaruHiku)
                {
                    case AgaruHiku.Agaru:
                        par0 = false;
                        par6 = false;
                        break;
                    case AgaruHiku.Hiku:
                        par4 = false;
                        par2 = false;
                        par1 = false;
                        break;
                }

                // Each test below checks a single square, and break leaves the foreach, so the
                // first candidate in list order that fits any enabled direction is returned. For
                // GOTE, par1 is the square at Dan - 1 on the same Suji; the SENTE equivalent, Dan
                // + 1, is tested last.
                if (Sengo.GOTE == sengo && par1)
                {
                    if (ms.Suji == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                // Each diagonal test pairs one GOTE flag with one SENTE flag on the same offset.
                // This square, Suji - 1 and Dan - 1, is par2 for GOTE and par0 for SENTE. The next
                // three tests follow the same pattern with the flags swapped accordingly.
                if (Sengo.GOTE == sengo && par2 || Sengo.SENTE == sengo && par0)
                {
                    if (ms.Suji - 1 == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par6 || Sengo.SENTE == sengo && par4)
                {
                    if (ms.Suji - 1 == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par0 || Sengo.SENTE == sengo && par2)
                {
                    if (ms.Suji + 1 == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par4 || Sengo.SENTE == sengo && par6)
                {
                    if (ms.Suji + 1 == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.SENTE == sengo && par1)
                {
                    if (ms.Suji == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
            }
            return output;
        }

        /*-------------------------*/
        /* 金将、と金、成香、成桂、成銀 */
        public Button_Koma LookupKin(Sengo sengo, KomaSyurui komaSyurui, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Serves KIN and the four kinds FindKomaByDestination groups with it, each searched
            // under its own komaSyurui. Instead of comparing Suji and Dan directly, it builds the
            // six squares around the destination with MasuBango.Offset, looks each one up with
            // Kyokumen.AtMasu, and hands them to the candidate's Masu.MatchFirst.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, komaSyurui);
            foreach (Button_Koma k in l)
            {
                MasuBango[] mses;
                MasuBango[] msmi;
                MasuBango[] msua;
                MasuBango[] msshi;
                MasuBango[] msha;
                MasuBango[] msne;

                // GOTE offsets are ses (0, 1), mi (1, 0), ua (1, -1), shi (0, -1), ha (-1, -1) and
                // ne (-1, 0); the SENTE branch negates every pair. Offset also receives sengo
                // along with each pair.
                if (Sengo.GOTE == sengo)
                {
                    mses = new MasuBango[1] { ms.Offset(sengo, 0, 1) };
                    msmi = new MasuBango[1] { ms.Offset(sengo, 1, 0) };
                    msua = new MasuBango[1] { ms.Offset(sengo, 1, -1) };
                    msshi = new MasuBango[1] { ms.Offset(sengo, 0, -1) };
                    msha = new MasuBango[1] { ms.Offset(sengo, -1, -1) };
                    msne = new MasuBango[1] { ms.Offset(sengo, -1, 0) };
                }
                else
                {
                    mses = new MasuBango[1] { ms.Offset(sengo, 0, -1) };
                    msmi = new MasuBango[1] { ms.Offset(sengo, -1, 0) };
                    msua = new MasuBango[1] { ms.Offset(sengo, -1, 1) };
                    msshi = new MasuBango[1] { ms.Offset(sengo, 0, 1) };
                    msha = new MasuBango[1] { ms.Offset(sengo, 1, 1) };
                    msne = new MasuBango[1] { ms.Offset(sengo, 1, 0) };
                }

                // Each lookup is wrapped in a one-element jagged array, the Button_Koma[][] form
                // passed to MatchFirst. The lookups use the candidate's own Masu.Sengo, not the
                // sengo argument.
                Button_Koma[][] dses = new Button_Koma[1][] { 
                    new Button_Koma[1]{ Kyokumen.AtMasu( k.Masu.Sengo, mses[ 0 ] ) }
                };
                Button_Koma[][] dmi = new Button_Koma[1][] { 
                    new Button_Koma[1]{ Kyokumen.AtMasu( k.Masu.Sengo, msmi[ 0 ] ) }
                };
                Button_Koma[][] dua = new Button_Koma[1][] { 
                    new Button_Koma[1]{ Kyokumen.AtMasu( k.Masu.Sengo, msua[ 0 ] ) }
                };
                Button_Koma[][] dshi = new Button_Koma[1][] { 
                    new Button_Koma[1]{ Kyokumen.AtMasu( k.Masu.Sengo, msshi[ 0 ] ) }
                };
                Button_Koma[][] dha = new Button_Koma[1][] { 
                    new Button_Koma[1]{ Kyokumen.AtMasu( k.Masu.Sengo, msha[ 0 ] ) }
                };
                Button_Koma[][] dne = new Button_Koma[1][] { 
                    new Button_Koma[1]{ Kyokumen.AtMasu( k.Masu.Sengo, msne[ 0 ] ) }
                };


                bool ses;
                bool mi;
                bool ua;
                bool shi;
                bool ha;
                bool ne;
                ses = false;
                mi = false;
                ua = false;
                shi = false;
                ha = false;
                ne = false;

                // Migi enables mi and ua, Sugu enables shi, and Hidari enables ha and ne. Both and
                // any other value enable all six.
                switch (migiHidari)
                {
                    case MigiHidari.Migi:
                        mi = true;
                        ua = true;
                        break;
                    case MigiHidari.Sugu:
                        shi = true;
                        break;
                    case MigiHidari.Hidari:
                        ha = true;
                        ne = true;
                        break;
                    case MigiHidari.Both:
                    default:
                        ses = true;
                        mi = true;
                        ua = true;
                        shi = true;
                        ha = true;
                        ne = true;
                        break;
                }

                // Agaru leaves only ua, shi and ha; Yoru leaves only mi and ne; Hiku leaves only
                // ses. Example: Hidari with Agaru keeps only ha, so only the square built from
                // offset (-1, -1) for GOTE or (1, 1) for SENTE is tried.
                switch (agaruHiku)
                {
                    case AgaruHiku.Agaru:
                        ses = false;
                        mi = false;
                        ne = false;
                        break;
                    case AgaruHiku.Yoru:
                        ses = false;
                        ua = false;
                        shi = false;
                        ha = false;
                        break;
                    case AgaruHiku.Hiku:
                        mi = false;
                        ua = false;
                        shi = false;
                        ha = false;
                        ne = false;
                        break;
                }

                Button_Koma buff = null;

                // Directions are tried in the fixed order ses, mi, ua, shi, ha, ne, and only the
                // first that MatchFirst satisfies counts. The piece MatchFirst returns becomes the
                // result, not k itself, unlike the other Lookup methods.
                if (ses && null != (buff = k.Masu.MatchFirst(dses)))
                {
                    output = buff;
                    break;
                }
                else if (mi && null != (buff = k.Masu.MatchFirst(dmi)))
                {
                    output = buff;
                    break;
                }
                else if (ua && null != (buff = k.Masu.MatchFirst(dua)))
                {
                    output = buff;
                    break;
                }
                else if (shi && null != (buff = k.Masu.MatchFirst(dshi)))
                {
                    output = buff;
                    break;
                }
                else if (ha && null != (buff = k.Masu.MatchFirst(dha)))
                {
                    output = buff;
                    break;
                }
                else if (ne && null != (buff = k.Masu.MatchFirst(dne)))
                {
                    output = buff;
                    break;
                }
            }

            return output;
        }

        /*--------*/
        /* 王将 */
        public Button_Koma LookupOh(Sengo sengo, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Finds an OH on any of the eight squares adjacent to the destination. All eight w
            // flags end up true in both branches, so every neighbouring square is tested whatever
            // migiHidari and agaruHiku are.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.OH);
            foreach (Button_Koma k in l)
            {
                bool w0;
                bool w1;
                bool w2;
                bool w3;
                bool w4;
                bool w5;
                bool w6;
                bool w7;

                w0 = false;
                w1 = false;
                w2 = false;
                w3 = false;
                w4 = false;
                w5 = false;
                w6 = false;
                w7 = false;

                if (Sengo.GOTE == sengo)
                {
                    w0 = w1 = w2 = w3 = w4 = w5 = w6 = w7 = true;
                }
                else
                {
                    w0 = w1 = w2 = w3 = w4 = w5 = w6 = w7 = true;
                }



                // The eight tests cover the OH's offsets (0, -1), (-1, -1), (-1, 0), (-1, +1), (0,
                // +1), (+1, +1), (+1, 0) and (+1, -1) from the destination, in that order. Because
                // every flag is true, the GOTE/SENTE pairing only decides which flag is read.
                // Example: destination Suji 5 Dan 8 matches an OH at Suji 4 Dan 9 on the fourth
                // test.
                if (Sengo.GOTE == sengo && w4 || Sengo.SENTE == sengo && w0)
                {
                    if (ms.Suji == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && w3 || Sengo.SENTE == sengo && w1)
                {
                    if (ms.Suji - 1 == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }

                }
                if (Sengo.GOTE == sengo && w6 || Sengo.SENTE == sengo && w2)
                {
                    if (ms.Suji - 1 == k.Masu.Suji && ms.Dan == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && w7 || Sengo.SENTE == sengo && w5)
                {
                    if (ms.Suji - 1 == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && w4 || Sengo.SENTE == sengo && w0)
                {
                    if (ms.Suji == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && w1 || Sengo.SENTE == sengo && w3)
                {
                    if (ms.Suji + 1 == k.Masu.Suji && ms.Dan + 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && w2 || Sengo.SENTE == sengo && w6)
                {
                    if (ms.Suji + 1 == k.Masu.Suji && ms.Dan == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }

                }
                if (Sengo.GOTE == sengo && w5 || Sengo.SENTE == sengo && w7)
                {
                    if (ms.Suji + 1 == k.Masu.Suji && ms.Dan - 1 == k.Masu.Dan)
                    {
                        output = k;
                        break;
                    }


                }
            }

            return output;
        }

        /***-*-*-*-***/
        /* 飛車 */

        public Button_Koma LookupHisya(Sengo sengo, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Finds a HISYA along the four orthogonal lines through the destination. For each
            // candidate it builds four rays of eight squares with Offset and resolves every square
            // with Kyokumen.AtMasu. It returns the candidate itself when k.Masu.ExistsOnaji
            // reports true for an enabled ray.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.HISYA);
            foreach (Button_Koma k in l)
            {

                MasuBango[] mb0;
                MasuBango[] mb1;
                MasuBango[] mb2;
                MasuBango[] mb3;

                // GOTE rays step (0, n), (n, 0), (0, -n) and (-n, 0) for n from 1 to 8, and the
                // SENTE branch negates them. mb0 to mb3 therefore keep the same directions
                // relative to the side.
                if (Sengo.GOTE == sengo)
                {
                    mb0 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb0[i] = ms.Offset(sengo, 0, i + 1); }
                    mb1 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb1[i] = ms.Offset(sengo, i + 1, 0); }
                    mb2 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb2[i] = ms.Offset(sengo, 0, -(i + 1)); }
                    mb3 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb3[i] = ms.Offset(sengo, -(i + 1), 0); }
                }
                else
                {
                    mb0 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb0[i] = ms.Offset(sengo, 0, -(i + 1)); }
                    mb1 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb1[i] = ms.Offset(sengo, -(i + 1), 0); }
                    mb2 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb2[i] = ms.Offset(sengo, 0, i + 1); }
                    mb3 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb3[i] = ms.Offset(sengo, i + 1, 0); }
                }

                // Each ray is resolved square by square against the candidate's own Masu.Sengo.
                // The four arrays d0 to d3 line up with mb0 to mb3 and the flags w0 to w3.
                Button_Koma[] d0 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d0[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb0[i]); }
                Button_Koma[] d1 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d1[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb1[i]); }
                Button_Koma[] d2 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d2[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb2[i]); }
                Button_Koma[] d3 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d3[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb3[i]); }



                bool w0;
                bool w1;
                bool w2;
                bool w3;
                w0 = false;
                w1 = false;
                w2 = false;
                w3 = false;

                // Migi enables only w1 and Hidari only w3. Both, Sugu and any other value enable
                // all four rays.
                switch (migiHidari)
                {
                    case MigiHidari.Migi:
                        w1 = true;
                        break;
                    case MigiHidari.Hidari:
                        w3 = true;
                        break;
                    case MigiHidari.Both:
                    default:
                        w0 = true;
                        w1 = true;
                        w2 = true;
                        w3 = true;
                        break;
                }

                // Agaru leaves only w2, Hiku only w0, and Yoru w1 and w3. Example: Migi with Yoru
                // keeps w1, but Migi with Agaru clears it, so no ray is tried and this candidate
                // is skipped.
                switch (agaruHiku)
                {
                    case AgaruHiku.Agaru:
                        w0 = false;
                        w1 = false;
                        w3 = false;
                        break;
                    case AgaruHiku.Hiku:
                        w1 = false;
                        w2 = false;
                        w3 = false;
                        break;
                    case AgaruHiku.Yoru:
                        w0 = false;
                        w2 = false;
                        break;
                }

                // Rays are tried in the order w0, w1, w2, w3. The first candidate in list order
                // with a match on any enabled ray is returned.
                if (w0 && k.Masu.ExistsOnaji(d0))
                {
                    output = k;
                    break;
                }
                else if (w1 && k.Masu.ExistsOnaji(d1))
                {
                    output = k;
                    break;
                }
                else if (w2 && k.Masu.ExistsOnaji(d2))
                {
                    output = k;
                    break;
                }
                else if (w3 && k.Masu.ExistsOnaji(d3))
                {
                    output = k;
                    break;
                }
            }

            return output;
        }

        /*------*/
        /* 角行駒 */
        public Button_Koma LookupKaku(Sengo sengo, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Diagonal counterpart of LookupHisya: four rays of eight diagonal steps, each square
            // resolved with AtMasu and each ray tested with ExistsOnaji.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.KAKU);
            foreach (Button_Koma k in l)
            {

                MasuBango[] mb0;
                MasuBango[] mb1;
                MasuBango[] mb2;
                MasuBango[] mb3;

                // GOTE rays step (n, n), (n, -n), (-n, -n) and (-n, n) for n from 1 to 8, and
                // SENTE negates each. mb0 to mb3 thus name the same directions relative to the
                // side.
                if (Sengo.GOTE == sengo)
                {
                    mb0 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb0[i] = ms.Offset(sengo, i + 1, i + 1); }
                    mb1 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb1[i] = ms.Offset(sengo, i + 1, -(i + 1)); }
                    mb2 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb2[i] = ms.Offset(sengo, -(i + 1), -(i + 1)); }
                    mb3 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb3[i] = ms.Offset(sengo, -(i + 1), i + 1); }
                }
                else
                {
                    mb0 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb0[i] = ms.Offset(sengo, -(i + 1), -(i + 1)); }
                    mb1 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb1[i] = ms.Offset(sengo, -(i + 1), i + 1); }
                    mb2 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb2[i] = ms.Offset(sengo, i + 1, i + 1); }
                    mb3 = new MasuBango[8];
                    for (int i = 0; i < 8; i++) { mb3[i] = ms.Offset(sengo, i + 1, -(i + 1)); }
                }

                Button_Koma[] d0 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d0[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb0[i]); }
                Button_Koma[] d1 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d1[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb1[i]); }
                Button_Koma[] d2 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d2[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb2[i]); }
                Button_Koma[] d3 = new Button_Koma[8];
                for (int i = 0; i < 8; i++) { d3[i] = Kyokumen.AtMasu(k.Masu.Sengo, mb3[i]); }


                bool w0;
                bool w1;
                bool w2;
                bool w3;
                w0 = false;
                w1 = false;
                w2 = false;
                w3 = false;

                // Migi enables w0 and w1, and Hidari enables w2 and w3. Both and any other value
                // enable all four.
                switch (migiHidari)
                {
                    case MigiHidari.Migi:
                        w0 = true;
                        w1 = true;
                        break;
                    case MigiHidari.Hidari:
                        w2 = true;
                        w3 = true;
                        break;
                    case MigiHidari.Both:
                    default:
                        w0 = true;
                        w1 = true;
                        w2 = true;
                        w3 = true;
                        break;
                }

                // Agaru leaves only w1 and w2 of those, and Hiku leaves only w0 and w3. Yoru has
                // no case and changes nothing. Example: Hidari with Agaru keeps only w2.
                switch (agaruHiku)
                {
                    case AgaruHiku.Agaru:
                        w0 = false;
                        w3 = false;
                        break;
                    case AgaruHiku.Hiku:
                        w1 = false;
                        w2 = false;
                        break;
                }

                // Whichever enabled ray matches first, the candidate k itself is returned, so the
                // ray order w3, w0, w2, w1 does not change the result. Candidates are taken in
                // list order.
                if (w3 && k.Masu.ExistsOnaji(d3))
                {
                    output = k;
                    break;
                }
                else if (w0 && k.Masu.ExistsOnaji(d0))
                {
                    output = k;
                    break;
                }
                else if (w2 && k.Masu.ExistsOnaji(d2))
                {
                    output = k;
                    break;
                }
                else if (w1 && k.Masu.ExistsOnaji(d1))
                {
                    output = k;
                    break;
                }
            }

            return output;
        }

        /*---*/
        /* 龍 駒 */

        public Button_Koma LookupRyu(Sengo sengo, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Works in two modes. With no qualifier it tests the four adjacent diagonal squares
            // and the four straight lines out to eight squares. With any qualifier the destination
            // ms is not consulted at all; it picks one of exactly two RYU through FindRyu.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.RYU);
            foreach (Button_Koma koma in l)
            {


                bool par0;
                bool par1;
                bool par2;
                bool par3;
                bool par4;
                bool par5;
                bool par6;
                bool par7;
                bool par8;
                bool par9;
                bool par10;
                bool par11;
                bool par12;

                par0 = false;
                par1 = false;
                par2 = false;
                par3 = false;
                par4 = false;
                par5 = false;
                par6 = false;
                par7 = false;
                par8 = false;
                par9 = false;
                par10 = false;
                par11 = false;
                par12 = false;


                // The GOTE and SENTE blocks set the same flags: Migi sets par9, Hidari par10, Yoru
                // par8, Agaru par11 and Hiku par12. Both, Sugu and any AgaruHiku value without a
                // case set none of them.
                if (Sengo.GOTE == sengo)
                {

                    switch (migiHidari)
                    {
                        case MigiHidari.Migi: par9 = true; break;
                        case MigiHidari.Hidari: par10 = true; break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru: par8 = true; break;
                        case AgaruHiku.Agaru: par11 = true; break;
                        case AgaruHiku.Hiku: par12 = true; break;
                    }

                    // This test separates the two modes. par0 to par7 come on only when no
                    // qualifier flag is set, so any qualifier suppresses every coordinate test
                    // below.
                    if (false == par8 && false == par9 && false == par10 && false == par11 && false == par12)
                    {
                        par1 = par2 = par3 = par0 = par4 = par5 = par6 = par7 = true;
                    }
                }
                else if (Sengo.SENTE == sengo)
                {

                    switch (migiHidari)
                    {
                        case MigiHidari.Migi: par9 = true; break;
                        case MigiHidari.Hidari: par10 = true; break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru: par8 = true; break;
                        case AgaruHiku.Agaru: par11 = true; break;
                        case AgaruHiku.Hiku: par12 = true; break;
                    }

                    if (false == par8 && false == par9 && false == par10 && false == par11 && false == par12)
                    {
                        par2 = par0 = par1 = par3 = par4 = par5 = par6 = par7 = true;
                    }
                }

                // Four one-step diagonal tests, each square paired with a GOTE flag and a SENTE
                // flag. Since par0 to par3 are always set together, every diagonal is tried in
                // qualifier-free mode. Example: destination Suji 5 Dan 5 matches a RYU at Suji 4
                // Dan 4 on this first test.
                if (Sengo.GOTE == sengo && par2 || Sengo.SENTE == sengo && par0)
                {
                    if (ms.Suji - 1 == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par3 || Sengo.SENTE == sengo && par1)
                {
                    if (ms.Suji - 1 == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par0 || Sengo.SENTE == sengo && par2)
                {
                    if (ms.Suji + 1 == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par1 || Sengo.SENTE == sengo && par3)
                {
                    if (ms.Suji + 1 == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                // The straight-line tests use coordinates only, with the same signs for both
                // sides. par4 covers a Dan 1 to 8 smaller on the same Suji, par7 a larger Dan,
                // par5 a Suji 1 to 8 smaller on the same Dan, and par6 a larger Suji. Example:
                // destination Suji 2 Dan 2 matches a RYU at Suji 2 Dan 8 through par7.
                if (par4)
                {
                    if (ms.Suji == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 2 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 3 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 4 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 5 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 6 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 7 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan - 8 == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }
                if (par7)
                {
                    if (ms.Suji == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 2 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 3 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 4 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 5 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 6 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 7 == koma.Masu.Dan ||
                        ms.Suji == koma.Masu.Suji && ms.Dan + 8 == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }
                if (par5)
                {
                    if (ms.Suji - 1 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 2 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 3 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 4 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 5 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 6 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 7 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji - 8 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }
                if (par6)
                {
                    if (ms.Suji + 1 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 2 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 3 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 4 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 5 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 6 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 7 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan ||
                        ms.Suji + 8 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }

                // The qualifier branches form an else-if chain in the order par8, par10, par9,
                // par11, par12, so only one of them is used. Yoru outranks everything, then
                // Hidari, Migi, Agaru and Hiku. Example: Migi with Agaru sets par9 and par11, and
                // only the migi RYU is considered.
                if (par8)
                {
                    KomaSyurui buffSyu;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    buffSyu = KomaSyurui.RYU;
                    // FindRyu queries the board again on every loop pass and leaves every out null
                    // unless exactly two RYU of this side are on the board, so a qualified lookup
                    // with a single RYU returns null. With Yoru, the candidate matches if it is
                    // either the migi or the hidari piece.
                    FindRyu(sengo, buffSyu, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    // MatchMasu compares the classified piece's Masu with the candidate's Masu; on
                    // a match the candidate is returned.
                    if (null != buffMigiRyu && buffMigiRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                    else if (null != buffHidariRyu && buffHidariRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par10)
                {
                    KomaSyurui buffSyu = KomaSyurui.RYU;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buffSyu, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffHidariRyu && buffHidariRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par9)
                {
                    KomaSyurui buffSyu = KomaSyurui.RYU;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buffSyu, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffMigiRyu && buffMigiRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par11)
                {
                    KomaSyurui buffSyu = KomaSyurui.RYU;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buffSyu, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffAgaru && buffAgaru.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par12)
                {
                    KomaSyurui buffSyu = KomaSyurui.RYU;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buffSyu, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffHiku && buffHiku.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
            }

            return output;
        }
        /*---*/
        /* 馬 */
        public Button_Koma LookupUma(Sengo sengo, MasuBango ms, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            // Mirrors LookupRyu with the move sets swapped. Without a qualifier it tests the
            // one-step orthogonal squares and the diagonal lines out to eight squares. With any
            // qualifier it calls FindRyu with UMA to pick between exactly two pieces.
            Button_Koma output = null;
            List<Button_Koma> l = FindKomaByOkibaSengoSyurui(Okiba.SHOGIBAN, sengo, KomaSyurui.UMA);
            foreach (Button_Koma koma in l)
            {

                bool par0;
                bool par1;
                bool par2;
                bool par3;
                bool par4;
                bool par5;
                bool par6;
                bool par7;
                bool par8;
                bool par9;
                bool par10;
                bool par11;
                bool par12;

                par0 = false;
                par1 = false;
                par2 = false;
                par3 = false;
                par4 = false;
                par5 = false;
                par6 = false;
                par7 = false;
                par8 = false;
                par9 = false;
                par10 = false;
                par11 = false;
                par12 = false;


                // The flag setup matches LookupRyu and is identical for both sides. par0 to par7
                // come on only when no qualifier is given.
                if (Sengo.GOTE == sengo)
                {
                    switch (migiHidari)
                    {
                        case MigiHidari.Migi: par9 = true; break;
                        case MigiHidari.Hidari: par10 = true; break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru: par8 = true; break;
                        case AgaruHiku.Agaru: par11 = true; break;
                        case AgaruHiku.Hiku: par12 = true; break;
                    }

                    if (false == par8 && false == par9 && false == par10 && false == par11 && false == par12)
                    {
                        par0 = par1 = par2 = par3 = par4 = par5 = par6 = par7 = true;
                    }
                }
                else if (Sengo.SENTE == sengo)
                {
                    switch (migiHidari)
                    {
                        case MigiHidari.Migi: par9 = true; break;
                        case MigiHidari.Hidari: par10 = true; break;
                    }

                    switch (agaruHiku)
                    {
                        case AgaruHiku.Yoru: par8 = true; break;
                        case AgaruHiku.Agaru: par11 = true; break;
                        case AgaruHiku.Hiku: par12 = true; break;
                    }

                    if (false == par8 && false == par9 && false == par10 && false == par11 && false == par12)
                    {
                        par0 = par1 = par2 = par3 = par4 = par5 = par6 = par7 = true;
                    }
                }

                // The vertical neighbours, Dan - 1 here and Dan + 1 two tests below, are both
                // gated by par2 for GOTE and par0 for SENTE. The horizontal ones use par3/par1 and
                // par1/par3. Example: destination Suji 5 Dan 5 matches an UMA at Suji 6 Dan 5 on
                // the fourth test.
                if (Sengo.GOTE == sengo && par2 || Sengo.SENTE == sengo && par0)
                {
                    if (ms.Suji == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par3 || Sengo.SENTE == sengo && par1)
                {
                    if (ms.Suji - 1 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par2 || Sengo.SENTE == sengo && par0)
                {
                    if (ms.Suji == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                if (Sengo.GOTE == sengo && par1 || Sengo.SENTE == sengo && par3)
                {
                    if (ms.Suji + 1 == koma.Masu.Suji && ms.Dan == koma.Masu.Dan)
                    {
                        output = koma;
                        break;
                    }
                }
                // Diagonal lines out to eight squares, checked by coordinates alone and with the
                // same signs for both sides. par4 is Suji +n Dan -n, par5 Suji -n Dan -n, par6
                // Suji +n Dan +n, and par7 Suji -n Dan +n. Example: destination Suji 3 Dan 3
                // matches an UMA at Suji 6 Dan 6 through par6 with n = 3.
                if (par4)
                {
                    if (ms.Suji + 1 == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan ||
                        ms.Suji + 2 == koma.Masu.Suji && ms.Dan - 2 == koma.Masu.Dan ||
                        ms.Suji + 3 == koma.Masu.Suji && ms.Dan - 3 == koma.Masu.Dan ||
                        ms.Suji + 4 == koma.Masu.Suji && ms.Dan - 4 == koma.Masu.Dan ||
                        ms.Suji + 5 == koma.Masu.Suji && ms.Dan - 5 == koma.Masu.Dan ||
                        ms.Suji + 6 == koma.Masu.Suji && ms.Dan - 6 == koma.Masu.Dan ||
                        ms.Suji + 7 == koma.Masu.Suji && ms.Dan - 7 == koma.Masu.Dan ||
                        ms.Suji + 8 == koma.Masu.Suji && ms.Dan - 8 == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }
                if (par5)
                {
                    if (ms.Suji - 1 == koma.Masu.Suji && ms.Dan - 1 == koma.Masu.Dan ||
                        ms.Suji - 2 == koma.Masu.Suji && ms.Dan - 2 == koma.Masu.Dan ||
                        ms.Suji - 3 == koma.Masu.Suji && ms.Dan - 3 == koma.Masu.Dan ||
                        ms.Suji - 4 == koma.Masu.Suji && ms.Dan - 4 == koma.Masu.Dan ||
                        ms.Suji - 5 == koma.Masu.Suji && ms.Dan - 5 == koma.Masu.Dan ||
                        ms.Suji - 6 == koma.Masu.Suji && ms.Dan - 6 == koma.Masu.Dan ||
                        ms.Suji - 7 == koma.Masu.Suji && ms.Dan - 7 == koma.Masu.Dan ||
                        ms.Suji - 8 == koma.Masu.Suji && ms.Dan - 8 == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }
                if (par6)
                {
                    if (ms.Suji + 1 == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan ||
                        ms.Suji + 2 == koma.Masu.Suji && ms.Dan + 2 == koma.Masu.Dan ||
                        ms.Suji + 3 == koma.Masu.Suji && ms.Dan + 3 == koma.Masu.Dan ||
                        ms.Suji + 4 == koma.Masu.Suji && ms.Dan + 4 == koma.Masu.Dan ||
                        ms.Suji + 5 == koma.Masu.Suji && ms.Dan + 5 == koma.Masu.Dan ||
                        ms.Suji + 6 == koma.Masu.Suji && ms.Dan + 6 == koma.Masu.Dan ||
                        ms.Suji + 7 == koma.Masu.Suji && ms.Dan + 7 == koma.Masu.Dan ||
                        ms.Suji + 8 == koma.Masu.Suji && ms.Dan + 8 == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }
                if (par7)
                {
                    if (ms.Suji - 1 == koma.Masu.Suji && ms.Dan + 1 == koma.Masu.Dan ||
                        ms.Suji - 2 == koma.Masu.Suji && ms.Dan + 2 == koma.Masu.Dan ||
                        ms.Suji - 3 == koma.Masu.Suji && ms.Dan + 3 == koma.Masu.Dan ||
                        ms.Suji - 4 == koma.Masu.Suji && ms.Dan + 4 == koma.Masu.Dan ||
                        ms.Suji - 5 == koma.Masu.Suji && ms.Dan + 5 == koma.Masu.Dan ||
                        ms.Suji - 6 == koma.Masu.Suji && ms.Dan + 6 == koma.Masu.Dan ||
                        ms.Suji - 7 == koma.Masu.Suji && ms.Dan + 7 == koma.Masu.Dan ||
                        ms.Suji - 8 == koma.Masu.Suji && ms.Dan + 8 == koma.Masu.Dan
                        )
                    {
                        output = koma;
                        break;
                    }
                }

                // Same precedence as in LookupRyu: par8, then par10, par9, par11 and par12.
                // FindRyu is called with UMA, so it classifies this side's two UMA, and every out
                // is null unless there are exactly two.
                if (par8)
                {
                    KomaSyurui buff = KomaSyurui.UMA;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buff, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffMigiRyu && buffMigiRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                    else if (null != buffHidariRyu && buffHidariRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par10)
                {
                    KomaSyurui buff = KomaSyurui.UMA;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buff, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffHidariRyu && buffHidariRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par9)
                {
                    KomaSyurui buff = KomaSyurui.UMA;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buff, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffMigiRyu && buffMigiRyu.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par11)
                {
                    KomaSyurui buff = KomaSyurui.UMA;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buff, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffAgaru && buffAgaru.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
                else if (par12)
                {
                    KomaSyurui buff = KomaSyurui.UMA;
                    Button_Koma buffMigiRyu;
                    Button_Koma buffHidariRyu;
                    Button_Koma buffAgaru;
                    Button_Koma buffHiku;
                    FindRyu(sengo, buff, out buffMigiRyu, out buffHidariRyu, out buffAgaru, out buffHiku);
                    if (null != buffHiku && buffHiku.Masu.MatchMasu(koma.Masu))
                    {
                        output = koma;
                        break;
                    }
                }
            }
            // Null when no UMA fits the enabled directions or the qualifier's classification.
            return output;
        }

        /*---------------*/
        /* 行き先に動ける駒を検索する */
        public Button_Koma FindKomaByDestination(Sengo sengo, MasuBango ms, KomaSyurui syurui, MigiHidari migiHidari, AgaruHiku agaruHiku)
        {
            List<Button_Koma> l = FindKomaByOkiba(Okiba.SHOGIBAN);
            l = FindKomaBySengo(sengo, l);
            l = FindKomaBySyurui(syurui, l);
            Button_Koma output = null;
            // Dispatches on the exact kind. KIN and the four kinds listed with it share LookupKin,
            // which searches under the given syurui. A kind with no case leaves output null and
            // goes straight to the komadai search below.
            switch (syurui)
            {
                case KomaSyurui.FU: output = LookupFu(sengo, ms); break;
                case KomaSyurui.KYO: output = LookupKyo(sengo, ms); break;
                case KomaSyurui.KEI: output = LookupKei(sengo, ms, migiHidari); break;
                case KomaSyurui.GIN: output = LookupGin(sengo, ms, migiHidari, agaruHiku); break;
                case KomaSyurui.KIN:
                case KomaSyurui.TOKIN:
                case KomaSyurui.NARIKYO:
                case KomaSyurui.NARIKEI:
                case KomaSyurui.NARIGIN:
                    output = LookupKin(sengo, syurui, ms, migiHidari, agaruHiku);
                    break;
                case KomaSyurui.OH: output = LookupOh(sengo, ms, migiHidari, agaruHiku); break;
                case KomaSyurui.HISYA: output = LookupHisya(sengo, ms, migiHidari, agaruHiku); break;
                case KomaSyurui.KAKU: output = LookupKaku(sengo, ms, migiHidari, agaruHiku); break;
                case KomaSyurui.RYU: output = LookupRyu(sengo, ms, migiHidari, agaruHiku); break;
                case KomaSyurui.UMA: output = LookupUma(sengo, ms, migiHidari, agaruHiku); break;
            }

            // Runs only when no board piece qualified. Example: SENTE asks for a KIN and no SENTE
            // KIN on the board fits; if a piece whose kind reduces to KIN lies on the SENTE
            // komadai, that piece is returned.
            if (null == output)
            {
                foreach (Button_Koma koma in Kyokumen.Items)
                {
                    // The search fires once for each piece lying on either komadai. If no piece is
                    // on any komadai, output stays null.
                    if (Okiba.SENTE_KOMADAI == koma.Masu.Okiba ||
                        Okiba.GOTE_KOMADAI == koma.Masu.Okiba)
                    {
                        // Every call asks the same question: the moving side's komadai, obtained
                        // through Converter.SengoToKomadaiOkiba, for the first piece whose kind
                        // reduces like syurui. Each call therefore returns the same piece or null,
                        // and the last assignment equals the first.
                        output = FindKomaBySyuruiIgnoreCase(Converter.SengoToKomadaiOkiba(sengo), syurui);
                    }
                }
            }
            // Either a board piece from a Lookup method, a komadai piece, or null when neither
            // search finds one.
            return output;
        }

        /****/
        /* フラグ */
        /****/

        public void ClearAllSelectedFlag()
        {
            // Resets both selection flags on every piece, so FindSelectedKoma returns null
            // afterwards until some piece is selected again.
            foreach (Button_Koma k in Kyokumen.Items)
            {
                k.Selected = false;
                k.SelectFirstTouch = false;
            }
        }

        /// <summary>
        /// Clears Moved on every piece. FindMovedKoma returns the last flagged piece in Items
        /// order, so clearing here before a new piece is flagged keeps its answer down to that one
        /// piece.
        /// </summary>
        public void ClearAllMovedFlag()
        {
            foreach (Button_Koma k in Kyokumen.Items)
            {
                k.Moved = false;
            }
        }
    }
}
